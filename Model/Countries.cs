namespace Model
{
    /// <summary>A country of the domicile lookup: its code and its name.</summary>
    public class Countries
    {
        public string CountryName { get; set; }
        public string Description { get; set; }
    }
}
