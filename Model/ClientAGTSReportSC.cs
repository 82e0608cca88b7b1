/*
 * Holds one client-scrip row for a client report. It carries client identity and PAN, permanent
 * and correspondence addresses, and purchase and sales quantities and values. It also holds
 * contract details such as expiry, strike and lot terms, email addresses, and a trailing group of
 * ledger and cheque fields. The class has no logic, and each member is an independent
 * auto-property.
 */
using System;

namespace Model
{
    public class ClientAGTSReportSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CPANNUMBER { get; set; }
        public string CPREFIX { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE and NCORRPINCODE are doubles, so a pin code with leading zeros loses them.
        /// </summary>
        public double NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CSTATE { get; set; }
        public string CPANGIR { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCORRCITY { get; set; }
        public double NCORRPINCODE { get; set; }
        public string CCORRCOUNTRY { get; set; }
        public string CCORRSTATE { get; set; }
        public double NPURCHQTY { get; set; }
        public double NPURCHVALUE { get; set; }
        public double NSALESQTY { get; set; }
        public double NSALESVALUE { get; set; }
        public double NMULTIPLIER { get; set; }
        public double NSTRIKEPRICE { get; set; }
        /// <summary>
        /// CEXCHCODE1 is a separate property from CEXCHCODE, and the two can hold different values.
        /// </summary>
        public string CEXCHCODE1 { get; set; }
        /// <summary>
        /// DEXPIRYDATE cannot be null, so when it is not set it reads as DateTime.MinValue.
        /// </summary>
        public DateTime DEXPIRYDATE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string COPERATION { get; set; }
        public string CINSTRUTYP { get; set; }
        public double NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public double NTRADEABLELOT { get; set; }
        /// <summary>
        /// The numerator and denominator pairs are stored exactly as given. No division happens
        /// here, so this class does not catch a zero denominator.
        /// </summary>
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public string CEMAILID { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBC { get; set; }
        public string CFINITYFISDOMFLAG { get; set; }
        /// <summary>
        /// ClientCode is distinct from CCLIENTCODE above; both exist, and neither is derived from
        /// the other.
        /// </summary>
        public string ClientCode { get; set; }
        public double BALVALUE { get; set; }
        public string Settno { get; set; }
        public DateTime TrDate { get; set; }
        public double NetAmount { get; set; }
        public string DocNo { get; set; }
        public string Particulars { get; set; }
        public string Cheque { get; set; }
        /// <summary>
        /// The cheque date fields are strings, unlike TrDate, so no date format is enforced for
        /// them.
        /// </summary>
        public string ChqDishonouredDate { get; set; }
        public string ChqClearanceStatus { get; set; }
        public string ChqClearenceDate { get; set; }
        public string CltDpId { get; set; }
        public string ToClient { get; set; }
    }
}
