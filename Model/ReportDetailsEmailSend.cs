namespace Model
{
    /// <summary>ReportDetailsEmailSend: the values the BLL sets and reads on it.</summary>
    public class ReportDetailsEmailSend
    {
        public string cReportCode { get; set; }
        public string cReportName { get; set; }
        public string cRights { get; set; }
        public string cStatus { get; set; }
        public string RowState { get; set; }
        public int urowhandle { get; set; }
    }
}
