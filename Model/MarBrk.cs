namespace Model
{
    /// <summary>MarBrk: the values the BLL sets and reads on it.</summary>
    public class MarBrk
    {
        public string ClientName { get; set; }
        public string CreditMargin { get; set; }
        public string DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public string LastPaidAmt { get; set; }
        public string TransactionDate { get; set; }
        public string lcOldBranchCode { get; set; }
        public string lcOldMainCl { get; set; }
        public string lcOldOurClCode { get; set; }
    }
}
