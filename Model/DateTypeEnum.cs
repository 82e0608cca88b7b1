namespace Model
{
    // Values not in the source, written for this build: the kinds of date the bank reconciliation summary's list is read for; no member is named by any caller.
    public enum DateTypeEnum
    {
    }
}
