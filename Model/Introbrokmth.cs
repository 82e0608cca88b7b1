/*
 * Holds two unrelated groups of values in one auto-property class. The first is zone-level
 * introducer, client, turnover and brokerage totals; the second is scrip quote fields such as
 * strike price, open interest, open, high and low, and best buy and sell levels. Nothing links the
 * groups, and no value is derived inside the class.
 */
namespace Model
{
    /// <summary>Introbrokmth: the values the BLL sets and reads on it.</summary>
    public class Introbrokmth
    {
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public double NTOTALINTRODUCER { get; set; }
        public double NTOTALCLIENTS { get; set; }
        public double NTOTALTRADEDCLIENTS { get; set; }
        public double NGROSSTURNOVER { get; set; }
        public double NGROSSBROK { get; set; }
        public double NSUBBROKERAGE { get; set; }
        /// <summary>
        /// NNETBROKERAGE is stored as given; the class does not compute it from NGROSSBROK and
        /// NSUBBROKERAGE.
        /// </summary>
        public double NNETBROKERAGE { get; set; }
        public string scripname { get; set; }
        /// <summary>
        /// AsondateTime and exp_date are strings, so any date parsing or comparison happens in the
        /// caller.
        /// </summary>
        public string AsondateTime { get; set; }
        public string scripcode { get; set; }
        public string stockcode { get; set; }
        public string scripstatus { get; set; }
        public string productype { get; set; }
        public string cf_instrument { get; set; }
        public string symbol { get; set; }
        public string exp_date { get; set; }
        public string option_type { get; set; }
        public double strike_price { get; set; }
        public double open_int { get; set; }
        public double Last_trading_price { get; set; }
        public double Duration { get; set; }
        public double quoteval { get; set; }
        public double closeval { get; set; }
        public double Percentchang { get; set; }
        public string V_20Day { get; set; }
        public double opens { get; set; }
        public double highs { get; set; }
        public double lows { get; set; }
        public double prevoid { get; set; }
        public double Avg { get; set; }
        public double totqty_traded { get; set; }
        public double totval_traded { get; set; }
        /// <summary>
        /// best_buyqty and best_sellqty are int, while the matching rates are double.
        /// </summary>
        public int best_buyqty { get; set; }
        public double best_buyrate { get; set; }
        public int best_sellqty { get; set; }
        public double best_sellrate { get; set; }
    }
}
