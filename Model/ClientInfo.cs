namespace Model
{
    /// <summary>ClientInfo: the values the BLL sets and reads on it.</summary>
    public class ClientInfo
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
    }
}
