namespace BLL
{
    // Its values are not in the source and were written for this build: the trading types the screens pass as option and file names, each its own member name.
    public static class TradingType
    {
        public const string Equity = "Equity";
        public const string Futures = "Futures";
    }
}
