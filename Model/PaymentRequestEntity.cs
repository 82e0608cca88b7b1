namespace Model
{
    /// <summary>PaymentRequestEntity: the values the BLL sets and reads on it.</summary>
    public class PaymentRequestEntity
    {
        public int Token { get; set; }
        public string Clientcode { get; set; }
        public string ClientName { get; set; }
        public double MaxPayout { get; set; }
        public double LedgerBal { get; set; }
        public double ClearBalance { get; set; }
        public string PanNumber { get; set; }
    }
}
