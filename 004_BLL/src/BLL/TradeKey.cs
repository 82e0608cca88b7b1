namespace Reports
{
    /// <summary>
    /// The key bllContracts groups trade rows by (client, order, trade, scrip, rate, buy/sell,
    /// series, strike, option type): two keys are equal when all nine parts are.
    /// </summary>
    public sealed class TradeKey<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        private readonly (T1, T2, T3, T4, T5, T6, T7, T8, T9) key;

        public TradeKey(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7, T8 item8, T9 item9)
        {
            key = (item1, item2, item3, item4, item5, item6, item7, item8, item9);
        }

        public override bool Equals(object obj) => obj is TradeKey<T1, T2, T3, T4, T5, T6, T7, T8, T9> other && key.Equals(other.key);

        public override int GetHashCode() => key.GetHashCode();
    }
}
