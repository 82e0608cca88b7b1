/*
 * Holds the fields of one client search result, all as strings.
 */
namespace Model
{
    public class getSearchData
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALID { get; set; }
        public string CCOMMONBRANCHCODE { get; set; }
        public string CPANNUMBER { get; set; }
        public string CEMAILADDRESS { get; set; }
        public string CMOBILENUMBER { get; set; }
        /// <summary>
        /// DACCOUNTOPENDON is a string, so its date format is whatever the setter writes.
        /// </summary>
        public string DACCOUNTOPENDON { get; set; }
        /// <summary>
        /// clientcode, longname and pan_no are separate from CCLIENTCODE, CCLIENTNAME and
        /// CPANNUMBER, so a caller must fill whichever set it reads.
        /// </summary>
        public string clientcode { get; set; }
        public string longname { get; set; }
        public string pan_no { get; set; }
        public string familypan { get; set; }
        public string UAckNo { get; set; }
        public string BseCode { get; set; }
        public string Address { get; set; }
    }
}
