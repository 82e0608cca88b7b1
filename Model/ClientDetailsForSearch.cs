/*
 * Holds the fields of one result row as string auto-properties. Two naming styles sit together,
 * such as ClientName and CLIENT_NAME; these are separate properties and are never kept in step
 * here.
 */
namespace Model
{
    public class ClientDetailsForSearch
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string TermCode { get; set; }
        public string FIRM_NUMBER { get; set; }
        public string CL_TRD_ACCOUNT { get; set; }
        public string CLIENT_NAME { get; set; }
        public string PAN_NO { get; set; }
        public string TRD_ACCOUNT_TYPE { get; set; }
        public string CO_LOCATION { get; set; }
        public string DEALER { get; set; }
        public string UPLOADING_USER { get; set; }
        /// <summary>
        /// CRE_DATE is a string rather than a DateTime, so parsing and formatting the date are left
        /// to its readers.
        /// </summary>
        public string CRE_DATE { get; set; }
        public string LD_GRP_ACCESS { get; set; }
        public string LD_ENQ_ACCESS { get; set; }
        public string LD_ORD_ACCESS { get; set; }
        public string LDOROW { get; set; }
        public string LDEROW { get; set; }
        public string BranchCode { get; set; }
        public string Family { get; set; }
    }
}
