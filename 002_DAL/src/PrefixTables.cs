namespace DAL
{
    /// <summary>
    /// The results dalEltalioTerminalMaster's mapping save hands back. Its values are not in the
    /// source and were written for this build, as the same save's 4-argument form words them.
    /// </summary>
    public static class PrefixTables
    {
        public const string None = "NA";
        public const string Success = "Record Successfully Saved";
        public const string DuplicateCode = "You are trying to update a already available record";
        public const string ErrorMessage = "Problem in updating details ";
    }
}
