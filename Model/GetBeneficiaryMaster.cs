/*
 * Holds a beneficiary master row that pairs numeric codes with description strings for margin,
 * pledge, CM and NBFC accounts, plus product, segment and record number values.
 */
namespace Model
{
    public class GetBeneficiaryMaster
    {
        public string CBENDPID { get; set; }
        public string CBENDPCODE { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CMARGINACCOUNT { get; set; }
        /// <summary>
        /// NMARGINACCOUNT (int) and CMARGINACCOUNT (string) are independent, and nothing keeps them
        /// consistent.
        /// </summary>
        public int NMARGINACCOUNT { get; set; }
        public string CSEGMENT { get; set; }
        public double NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public double NNBFCAPPROVEDSCRIPS { get; set; }
        public string CNBFCAPPROVEDSCRIPS { get; set; }
        public string CODE { get; set; }
        public double NPLEDGEACCOUNT { get; set; }
        public string CPLEDGEACCOUNT { get; set; }
        /// <summary>
        /// NCMACCOUNT is a string, unlike the double NPLEDGEACCOUNT and NNBFCAPPROVEDSCRIPS.
        /// </summary>
        public string NCMACCOUNT { get; set; }
        public string CCMACCOUNT { get; set; }
        public int NRECORDNO { get; set; }
    }
}
