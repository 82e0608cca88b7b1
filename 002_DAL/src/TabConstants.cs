namespace DAL
{
    // Values not in the source, written for this build: the tab names the browse compares its filter with hold their own name.
    public static class TabConstants
    {
        public const string ConsolidatedScripBrkBuy = "ConsolidatedScripBrkBuy";
        public const string ConsolidatedScripBrkSell = "ConsolidatedScripBrkSell";
    }
}
