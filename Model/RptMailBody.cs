namespace Model
{
    /// <summary>RptMailBody: the values the BLL sets and reads on it.</summary>
    public class RptMailBody
    {
        public string cReportCode { get; set; }
        public string cReportBody { get; set; }
    }
}
