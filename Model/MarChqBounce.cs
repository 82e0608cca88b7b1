namespace Model
{
    /// <summary>MarChqBounce: the values the BLL sets and reads on it.</summary>
    public class MarChqBounce
    {
        public string ClientName { get; set; }
        public string CreditMargin { get; set; }
        public string DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public string lcClientCode { get; set; }
        public string lcMainCl { get; set; }
        public string TransactionDate { get; set; }
    }
}
