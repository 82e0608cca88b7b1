namespace DAL
{
    // Its values are not in the source and were written for this build.
    public enum ReportPageIdEnum
    {
        ProbableShortageDelivery = 1,
        ProbExchBreak = 2,
        ProbPledgeBreakUp = 3,
        ShortageAndObligations = 4,
    }
}
