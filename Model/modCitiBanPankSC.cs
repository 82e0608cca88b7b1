/*
 * Carries one record whose fields are almost all strings, including quantities such as TRFQLTY and
 * TRDQTY, as public auto-properties with no logic.
 */
namespace Model
{
    /// <summary>modCitiBanPankSC: the values the BLL sets and reads on it.</summary>
    public class modCitiBanPankSC
    {
        public string ClientCode { get; set; }
        public string CRemark { get; set; }
        public string lcpanstatus { get; set; }
        public string lcsegment { get; set; }
        /// <summary>
        /// dcreatedate is the only non-string field, a DateTime that reads DateTime.MinValue until
        /// set.
        /// </summary>
        public System.DateTime dcreatedate { get; set; }
        public string DRCRFLAG { get; set; }
        /// <summary>
        /// UNIQUEREFNO is a plain string, and the class does not enforce uniqueness.
        /// </summary>
        public string UNIQUEREFNO { get; set; }
        public string BENDOR { get; set; }
        public string FROMBOID { get; set; }
        public string TOBOID { get; set; }
        /// <summary>
        /// TRFQLTY, TRDQTY, NOOFCERTIFICATE and NOOFDELVRYDONE are strings, so arithmetic on them
        /// would need parsing, and no numeric check happens here.
        /// </summary>
        public string TRFQLTY { get; set; }
        public string BROKERSETNO { get; set; }
        public string CLRGORG { get; set; }
        public string CLRGCODE { get; set; }
        public string BENACCTNO { get; set; }
        public string BRANCHCODE { get; set; }
        /// <summary>
        /// TRDDTIME is text, unlike dcreatedate, so its format is not checked.
        /// </summary>
        public string TRDDTIME { get; set; }
        public string ISIN { get; set; }
        public string TRADETYPE { get; set; }
        public string ORDERNO { get; set; }
        public string TRADENO { get; set; }
        public string TRDQTY { get; set; }
        public string TRFSOURCE { get; set; }
        public string TRFREASON { get; set; }
        public string TRFTYPE { get; set; }
        public string DELVRYTYPE { get; set; }
        public string TRTYPE { get; set; }
        public string PAYBY { get; set; }
        public string PAYOPT { get; set; }
        public string ACCTYPE { get; set; }
        public string PAYBNK { get; set; }
        public string TOSTTBOID { get; set; }
        public string TOSTTBROKERID { get; set; }
        public string NSECLRMEMID { get; set; }
        public string BOTOBOTRDTYPE { get; set; }
        public string ALLOCID { get; set; }
        public string PERSONALISEDNAME { get; set; }
        public string NOOFCERTIFICATE { get; set; }
        public string NOOFDELVRYDONE { get; set; }
        public string TYPOFTRANS { get; set; }
        public string ISSUECOMMENT { get; set; }
        /// <summary>
        /// FREE1 is a plain string with no rule attached.
        /// </summary>
        public string FREE1 { get; set; }
    }
}
