namespace DAL
{
    // Values not in the source, written for this build: the log files dalExchangeSpanMargin writes through bllBase.FileWrite, each named after the member.
    public static class SearchKeyWord
    {
        public const string INTERRORTABLE = "INTERRORTABLE";
        public const string MARGINTABLE = "MARGINTABLE";
    }
}
