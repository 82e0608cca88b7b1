namespace Model
{
    /// <summary>PayClientBank: the values the BLL sets and reads on it.</summary>
    public class PayClientBank
    {
        public string ClientCode { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }
        public string PaymentMode { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankAccNumberName { get; set; }
        public string IFSCCode { get; set; }
    }
}
