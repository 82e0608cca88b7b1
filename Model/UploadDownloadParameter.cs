/*
 * Carries ten settings that are all strings, including BusinessDate and cFirstrow. Parsing,
 * defaults and checks are left to the code that reads them, and any unset property is null.
 */
namespace Model
{
    /// <summary>UploadDownloadParameter: the values the BLL sets and reads on it.</summary>
    public class UploadDownloadParameter
    {

        public string BusinessDate { get; set; }
        public string CCSVMANDATORY { get; set; }
        public string CEXCHTABLENAME { get; set; }
        public string Delimiter { get; set; }
        public string FilePath { get; set; }
        public string FormatName { get; set; }
        public string HostName { get; set; }
        public string MsgOutParam { get; set; }
        public string QualifiedValues { get; set; }
        public string cFirstrow { get; set; }
    }
}
