namespace Model
{
    // Values not in the source, written for this build: the kinds of mailing job the job master's jobtype
    // column names (read by name, ignoring case), one for each report JobReportBll makes, numbered in order.
    public enum JobType
    {
        EMAILCONTRACT = 0,
        CONTRACTFII = 1,
        ORDERREPORT = 2,
        UKUSREPORT = 3,
        STATEMENT = 4,
        PETRAREPORT = 5
    }
}
