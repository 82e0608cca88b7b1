namespace Model
{
    /// <summary>MarLedger: the values the BLL sets and reads on it.</summary>
    public class MarLedger
    {
        public string ClientName { get; set; }
        public string CreditMargin { get; set; }
        public string DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public string LastPaidAmt { get; set; }
        public string TransactionDate { get; set; }
        public string lnmarginnotpaidamt { get; set; }
        public string lnmarginpaidamt { get; set; }
    }
}
