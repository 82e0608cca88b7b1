namespace BLL
{
    // Its values are not in the source and were written for this build: the document types written as option-history captions, each its own member name.
    public static class DOCType
    {
        public const string Equity = "Equity";
        public const string Futures = "Futures";
    }
}
