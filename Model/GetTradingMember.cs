namespace Model
{
    /// <summary>GetTradingMember: the values the BLL sets and reads on it.</summary>
    public class GetTradingMember
    {
        public string Exchcode { get; set; }
        public string Tmcode { get; set; }
        public string Tmclicode { get; set; }
        public string Clientcode { get; set; }
        public string ClientName { get; set; }
    }
}
