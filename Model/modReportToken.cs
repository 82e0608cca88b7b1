namespace Model
{
    /// <summary>modReportToken: the values the BLL sets and reads on it.</summary>
    public class modReportToken
    {
        public string cReportName { get; set; }
        public string cRequestToken { get; set; }
        public string cFirmNumber { get; set; }
        public string cClientCode { get; set; }
        public string cSoftwareType { get; set; }
        public string cToken { get; set; }
    }
}
