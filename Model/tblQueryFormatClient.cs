namespace Model
{
    /// <summary>tblQueryFormatClient: the values the BLL sets and reads on it.</summary>
    public class tblQueryFormatClient
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string TermCode { get; set; }
        public string BrCode { get; set; }
    }
}
