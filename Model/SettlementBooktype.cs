namespace Model
{
    /// <summary>SettlementBooktype: the values the BLL sets and reads on it.</summary>
    public class SettlementBooktype
    {
        public string BookType { get; set; }
        public string Code { get; set; }
        public string GroupCode { get; set; }
    }
}
