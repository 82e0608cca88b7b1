namespace Model
{
    /// <summary>modYesBankAccountNumber: the values the BLL sets and reads on it.</summary>
    public class modYesBankAccountNumber
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
    }
}
