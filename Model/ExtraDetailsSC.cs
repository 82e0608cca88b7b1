using System;

namespace Model
{
    /// <summary>ExtraDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class ExtraDetailsSC
    {
        public string Nspaninterest { get; set; }
        public string Nifyspanbenifit { get; set; }
        public string Oracleefinancialcode { get; set; }
        public string Clientmapping { get; set; }
        public string Cdomicile { get; set; }
        public string Atlasid { get; set; }
        public string Stateoforigin { get; set; }
        public string Spanintereston { get; set; }
        public string Nsebi10000 { get; set; }
        public string Externalinvac { get; set; }
        public string Positionheld { get; set; }
        public string ActiveClient { get; set; }
        public string Nameofnonindclient { get; set; }
        public string Nameofcontactperson { get; set; }
        public string Agreementdate { get; set; }
        public string closuredate { get; set; }
        public string dateofbirth { get; set; }
        public string NIbtdiet { get; set; }
        public string NIbtWebportal { get; set; }
        public string NIbtmobile { get; set; }
        public string NIbtablet { get; set; }
        public string NAgeingclient { get; set; }
        public string NMargin { get; set; }
        public string NMarginplus { get; set; }
        public string NPtst { get; set; }
        public string NOmegoAuto { get; set; }
        public int Id { get; set; }
        public string VcExchCoor { get; set; }
        public string Email { get; set; }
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
        public string NExtD1 { get; set; }
        public string NExtD2 { get; set; }
        public string NExtD3 { get; set; }
        public DateTime DMainDataDt { get; set; }
        public string NDealCount { get; set; }
        public string Cgstsgst { get; set; }
        public string Nmodeid { get; set; }
        public string BnStt { get; set; }
        public string BnReceiptNo { get; set; }
        public string ChequeDate { get; set; }
        public string Cheqno { get; set; }
        public string Flag { get; set; }
        public string PaymentMode { get; set; }
        public string DocumentNo { get; set; }
        public string StatusFlag { get; set; }
        public string StatusResaon { get; set; }
        public string reactivationdate { get; set; }
        public string Dpoadatefunds { get; set; }
        public string Dpoadatesecs { get; set; }
        public string Nstockholddr { get; set; }
        public string nSpanShortFallPer { get; set; }
        public string cChargeCode { get; set; }
        public string cFinityFisdomflag { get; set; }
        public string dPanvalidationdt { get; set; }
        public string cVartemplatecode { get; set; }
    }
}
