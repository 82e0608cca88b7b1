namespace DAL
{
    /// <summary>
    /// The main-menu names the demat screens write their option history under, as the screens'
    /// older versions pass them to OptionHistory.
    /// </summary>
    public static class blloptions
    {
        public const string DematInstructions = "DEMAT";
        public const string BulkDematMarginPledgeMove = "PLEDGE";
    }
}
