namespace Model
{
    /// <summary>FiiFormats: the values the BLL sets and reads on it.</summary>
    public class FiiFormats
    {
        public string ClientCode { get; set; }
        public string Formats { get; set; }
        public string Segment { get; set; }
    }
}
