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
        public double NNETBROKERAGE { get; set; }
        public string AsondateTime { get; set; }
        public string scripcode { get; set; }
        public string stockcode { get; set; }
        public string scripstatus { get; set; }
        public string productype { get; set; }
        public string cf_instrument { get; set; }
        public string symbol { get; set; }
        public string exp_date { get; set; }
        public string option_type { get; set; }
        public string strike_price { get; set; }
        public string open_int { get; set; }
        public string Last_trading_price { get; set; }
        public string Duration { get; set; }
        public string quoteval { get; set; }
        public string closeval { get; set; }
        public string Percentchang { get; set; }
        public string V_20Day { get; set; }
        public string opens { get; set; }
        public string highs { get; set; }
        public string lows { get; set; }
        public string prevoid { get; set; }
        public string Avg { get; set; }
        public string totqty_traded { get; set; }
        public string totval_traded { get; set; }
        public string best_buyqty { get; set; }
        public string best_buyrate { get; set; }
        public string best_sellqty { get; set; }
        public string best_sellrate { get; set; }
    }
}
