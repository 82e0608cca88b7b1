namespace BLL.DosReports
{
    // Its values are not in the source and were written for this build: the DOS reports' numbers, distinct numbers in the order declared (a report prints the member's name, decoded).
    public static class ManagementInformationReport
    {
        public enum DosReportNo
        {
            Ultimate_Status__DeliveyReport_BC10_Dos = 1,
        }
    }
}
