namespace DAL
{
    // Its values are not in the source and were written for this build: the error codes tbllog_dematinstruction's errcode holds, distinct numbers in the order they are declared.
    public static class DematInserterrorCode
    {
        public const int EmailMobilechange = 1;
    }
}
