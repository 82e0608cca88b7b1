namespace Model
{
    /// <summary>ClientLstEntity: the values the BLL sets and reads on it.</summary>
    public class ClientLstEntity
    {
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string BranchCode { get; set; }
        public string TerminalCode { get; set; }
        public string AccountType { get; set; }
    }
}
