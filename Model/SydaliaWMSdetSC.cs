/*
 * Holds one client account row with its depository, bank and product details as plain properties,
 * with no logic.
 */
namespace Model
{
    /// <summary>SydaliaWMSdetSC: the values the BLL sets and reads on it.</summary>
    public class SydaliaWMSdetSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CCLIDPCODE { get; set; }
        public string CCLIDPID { get; set; }
        public string CBENIFICIARYACCTNAME { get; set; }
        public string CEXCHANGE { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public string CRESTRICTOUTGOING { get; set; }
        public string CWMSFLAG { get; set; }
        public string CINTERNALCODE { get; set; }
        public double NDPTRANSACTIONNO { get; set; }
        /// <summary>
        /// NPRODUCTCODE is an int here but a double in StockPickup and SpecialTermsCursor, so
        /// copying from either of those needs an explicit cast.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CBANKACCOUNTTYPE { get; set; }
        public string CBANKBRANCHCODE { get; set; }
        public string CMICRBANKCODE { get; set; }
        /// <summary>
        /// C2OR3INONE is a string, so any test on it is a string comparison.
        /// </summary>
        public string C2OR3INONE { get; set; }
        /// <summary>
        /// tnFreezeaccount is a bool and tcFreezeaccstatus is a separate string. Nothing in this
        /// class keeps the two in agreement.
        /// </summary>
        public bool tnFreezeaccount { get; set; }
        public string tcFreezeaccstatus { get; set; }
    }
}
