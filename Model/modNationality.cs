namespace Model
{
    /// <summary>modNationality: the values the BLL sets and reads on it.</summary>
    public class modNationality
    {
        public string Desc { get; set; }
        public string Code { get; set; }
    }
}
