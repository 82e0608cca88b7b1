/*
 * Holds one transfer line from a giving depository and DP to a receiving one, with ISIN, scrip,
 * client, quantity and booking fields.
 */
namespace Model
{
    public class getPOAtoNBFCBeneficiary
    {
        public string CISINCODE { get; set; }
        public string CCOMPANYNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        /// <summary>
        /// NGIVQTY is an int, so a quantity above 2,147,483,647 cannot be held.
        /// </summary>
        public int NGIVQTY { get; set; }
        public int NTRANSACTION { get; set; }
        public int NSERIAL { get; set; }
        public int NCDSLUSN { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CTODPCODE { get; set; }
        public string CTODPID { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFROMDPCODE { get; set; }
        public string CFROMDPID { get; set; }
        public int NSUBTRANS { get; set; }
        public int NVALLAN { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string COPERATION { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CPREFIX { get; set; }
        /// <summary>
        /// NUSNNO and NREQUESTVALUE are doubles, while the other serial numbers such as NCDSLUSN
        /// are ints.
        /// </summary>
        public double NUSNNO { get; set; }
        public double NREQUESTVALUE { get; set; }
    }
}
