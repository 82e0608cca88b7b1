/*
 * Holds document submission lookup values as three code and description pairs, all strings, with
 * no checks on content.
 */
namespace Model
{
    public class getKraDocSubmissionSC
    {
        public string Cdocsubmissioncode { get; set; }
        public string Cdocsubmissiondesc { get; set; }
        public string DocSubmissionID { get; set; }
        public string DocSubmission { get; set; }
        public string cDocType { get; set; }
        public string cDocDesc { get; set; }
    }
}
