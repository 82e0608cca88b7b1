namespace Model
{
    /// <summary>GetFirmBank: the values the BLL sets and reads on it.</summary>
    public class GetFirmBank
    {
        public string BankCode { get; set; }
        public string BankName { get; set; }
    }
}
