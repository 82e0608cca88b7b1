/*
 * Holds one statement line as public auto-properties: dates and codes as strings, and amounts and
 * NBANKRECO as double.
 */
namespace Model
{
    public class CashBankStatementSC
    {
        /// <summary>
        /// DTRANDATE and the other date fields here are strings, so sorting them sorts text, not
        /// dates, unless callers parse them first.
        /// </summary>
        public string DTRANDATE { get; set; }
        public string CBANKCODE { get; set; }
        public string CCHEQUENO { get; set; }
        public string CPARTICULARS { get; set; }
        public double NDEBITAMOUNT { get; set; }
        public double NCREDITAMOUNT { get; set; }
        public string CDEPOSITBRANCH { get; set; }
        public double NRUNNINGBALANCE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string DVALUEDATE { get; set; }
        public string DVOUCHERDATE { get; set; }
        public string DRECODATE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CCHEQUE { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public double NVOUCHERAMOUNT { get; set; }
        /// <summary>
        /// NENTRYNUMBER is a double, not an integer type, so reading it as a whole number needs a
        /// cast.
        /// </summary>
        public double NENTRYNUMBER { get; set; }
        public string CBANKNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CLOCATION { get; set; }
        public string CPIFNO { get; set; }
        public string CREMARK { get; set; }
        public string CREMARK1 { get; set; }
        public double NBANKRECO { get; set; }
        public string CUTRNUMBER { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// cbankname1 is a separate property from CBANKNAME, and each is set on its own.
        /// </summary>
        public string cbankname1 { get; set; }
        public string COURUTRNUMBER { get; set; }
    }
}
