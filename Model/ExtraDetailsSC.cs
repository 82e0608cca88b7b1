/*
 * Holds a wide set of extra values for one record as plain auto-properties with no logic. Types
 * vary: several flags are bools that default to false, several dates are nullable while
 * DMainDataDt is not, and many values whose names look numeric are stored as strings. Nothing here
 * parses, validates or derives any value, so every field is only what the filling code assigns.
 */
using System;

namespace Model
{
    /// <summary>ExtraDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class ExtraDetailsSC
    {
        /// <summary>
        /// Nspaninterest and Nifyspanbenifit are doubles defaulting to zero.
        /// </summary>
        public double Nspaninterest { get; set; }
        public double Nifyspanbenifit { get; set; }
        public string Oracleefinancialcode { get; set; }
        public string Clientmapping { get; set; }
        public string Cdomicile { get; set; }
        public string Atlasid { get; set; }
        public string Stateoforigin { get; set; }
        public string Spanintereston { get; set; }
        /// <summary>
        /// Nsebi10000 and Externalinvac are ints, not bools, so any value beyond 0 and 1 is
        /// allowed.
        /// </summary>
        public int Nsebi10000 { get; set; }
        public int Externalinvac { get; set; }
        public string Positionheld { get; set; }
        /// <summary>
        /// ActiveClient defaults to false, so an object never filled reads as inactive.
        /// </summary>
        public bool ActiveClient { get; set; }
        public string Nameofnonindclient { get; set; }
        public string Nameofcontactperson { get; set; }
        /// <summary>
        /// These three dates are nullable and stay null until assigned.
        /// </summary>
        public DateTime? Agreementdate { get; set; }
        public DateTime? closuredate { get; set; }
        public DateTime? dateofbirth { get; set; }
        /// <summary>
        /// The N-prefixed flags are bools defaulting to false, so a flag never set is
        /// indistinguishable from one set to false.
        /// </summary>
        public bool NIbtdiet { get; set; }
        public bool NIbtWebportal { get; set; }
        public bool NIbtmobile { get; set; }
        public bool NIbtablet { get; set; }
        public bool NAgeingclient { get; set; }
        public bool NMargin { get; set; }
        public bool NMarginplus { get; set; }
        public bool NPtst { get; set; }
        public bool NOmegoAuto { get; set; }
        /// <summary>
        /// Id is an int and reads zero until assigned.
        /// </summary>
        public int Id { get; set; }
        public string VcExchCoor { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// From here on, many values named like amounts or numbers, such as TransactionNo,
        /// Brokerage and StampDuty, are strings, so no numeric format is checked.
        /// </summary>
        public string TransactionNo { get; set; }
        public string Pl { get; set; }
        public string OtherUtilization { get; set; }
        public string StampDuty { get; set; }
        public string Brokerage { get; set; }
        public string ExchangeTranFees { get; set; }
        public string ServiceTax { get; set; }
        public string SebiSerTax { get; set; }
        public string IncomeTax { get; set; }
        public string Cesstax { get; set; }
        public string ProvHigherTax { get; set; }
        public string BrokerNote { get; set; }
        public string ServieTaxId { get; set; }
        public string VcRate { get; set; }
        public string VcDPTxn { get; set; }
        public string VcSgstAmt { get; set; }
        public string VcBgs { get; set; }
        public string VcTds { get; set; }
        public string VcInt { get; set; }
        public string VcStdy { get; set; }
        public string VcStamp { get; set; }
        public string NMode { get; set; }
        public string NeftNo { get; set; }
        public string VcCoorType { get; set; }
        public string VcStax { get; set; }
        public string VcExtD1 { get; set; }
        public string VcExtD2 { get; set; }
        public string VcExtD3 { get; set; }
        /// <summary>
        /// NExtD1 to NExtD3 are strings despite the N prefix, mirroring the string VcExtD1 to
        /// VcExtD3 above.
        /// </summary>
        public string NExtD1 { get; set; }
        public string NExtD2 { get; set; }
        public string NExtD3 { get; set; }
        /// <summary>
        /// DMainDataDt is non-nullable and reads as DateTime.MinValue when unset, unlike the
        /// nullable dates around it.
        /// </summary>
        public DateTime DMainDataDt { get; set; }
        public string NDealCount { get; set; }
        public string Cgstsgst { get; set; }
        public string Nmodeid { get; set; }
        public string BnStt { get; set; }
        public string BnReceiptNo { get; set; }
        /// <summary>
        /// ChequeDate is stored as a string, not a date.
        /// </summary>
        public string ChequeDate { get; set; }
        public string Cheqno { get; set; }
        public string Flag { get; set; }
        public string PaymentMode { get; set; }
        public string DocumentNo { get; set; }
        public string StatusFlag { get; set; }
        /// <summary>
        /// StatusResaon keeps its spelling as declared and must be referenced that way.
        /// </summary>
        public string StatusResaon { get; set; }
        /// <summary>
        /// These three dates are nullable and may stay null.
        /// </summary>
        public DateTime? reactivationdate { get; set; }
        public DateTime? Dpoadatefunds { get; set; }
        public DateTime? Dpoadatesecs { get; set; }
        /// <summary>
        /// Nstockholddr and nSpanShortFallPer are doubles that read zero when unset.
        /// </summary>
        public double Nstockholddr { get; set; }
        public double nSpanShortFallPer { get; set; }
        public string cChargeCode { get; set; }
        public string cFinityFisdomflag { get; set; }
        /// <summary>
        /// dPanvalidationdt is nullable, so no validation date is represented by null.
        /// </summary>
        public DateTime? dPanvalidationdt { get; set; }
        public string cVartemplatecode { get; set; }
    }
}
