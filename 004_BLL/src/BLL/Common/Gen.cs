namespace BLL.Common
{
    /// <summary>
    /// The form and sequence names bllPledgeCharges passes to the role check and the series
    /// look-up. No file shows their values; as names they hold their own member name (the build's
    /// names convention, README).
    /// </summary>
    public static class Gen
    {
        public const string Form24 = "Form24";
        public const string Form459 = "Form459";
        public const string FolioSequence = "FolioSequence";
    }
}
