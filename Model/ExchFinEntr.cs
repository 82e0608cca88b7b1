/*
 * Holds one entry's values as plain properties: the two numbers are long, the amount is a double
 * and the rest are strings.
 */
namespace Model
{
    public class ExchFinEntr
    {
        public long NTRANSACTIONNO { get; set; }
        public string CDESCRIPTION { get; set; }
        public long NTRANSACTIONCODE { get; set; }
        /// <summary>
        /// CDRCR is free text; nothing in this class limits it to any fixed set of values.
        /// </summary>
        public string CDRCR { get; set; }
        public string CFROMACCOUNTNO { get; set; }
        public string CTOACCOUNTNO { get; set; }
        public double NAMOUNT { get; set; }
        public string CBANKACCOUNTCODE { get; set; }
        public string CBANKACCOUNTNAME { get; set; }
        public string CGENACCOUNTCODE { get; set; }
        public string CGENACCOUNTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CMESSAGE { get; set; }
    }
}
