namespace BLL
{
    // Its values are not in the source and were written for this build: the pay-in types, as the number of trading days to the pay-in that LastTradedDate counts (futures: the next trading day).
    public static class PayInType
    {
        public const int FuturesPayIn = 1;
    }
}
