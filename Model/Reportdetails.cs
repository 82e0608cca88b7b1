/*
 * Pairs a report code and name with a selection flag that defaults to false.
 */
namespace Model
{
    public class Reportdetails
    {
        public string ReportCode { get; set; }
        public string ReportName { get; set; }
        public bool CheckSelctn { get; set; }
    }
}
