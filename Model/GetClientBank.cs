namespace Model
{
    /// <summary>GetClientBank: the values the BLL sets and reads on it.</summary>
    public class GetClientBank
    {
        public string BankCode { get; set; }
        public string ClientBankName { get; set; }
        public string AccountNo { get; set; }
        public string IFSCCode { get; set; }
        public string BankcdAcNo { get; set; }
    }
}
