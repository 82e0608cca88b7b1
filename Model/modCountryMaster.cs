namespace Model
{
    /// <summary>modCountryMaster: the values the BLL sets and reads on it.</summary>
    public class modCountryMaster
    {
        public string cCountryName { get; set; }
    }
}
