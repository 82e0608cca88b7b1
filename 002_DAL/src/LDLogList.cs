namespace DAL
{
    // Values not in the source, written for this build: history event codes, distinct numbers in declaration order.
    public enum LDLogList
    {
        ParticipantChanged = 1,
        BranchCodeChanged = 2,
        ScripCodeChanged = 3,
        UCICChanged = 4,
    }
}
