namespace Model
{
    /// <summary>WhatsApp: the values the BLL sets and reads on it.</summary>
    public class WhatsApp
    {
        public int SNO { get; set; }
        public string ProviderNo { get; set; }
        public string Contact { get; set; }
    }
}
