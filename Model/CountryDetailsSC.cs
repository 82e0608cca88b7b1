namespace Model
{
    /// <summary>CountryDetailsSC: the values the BLL sets and reads on it.</summary>
    public class CountryDetailsSC
    {
        public string CountryCode { get; set; }
        public string CountryDesc { get; set; }
    }
}
