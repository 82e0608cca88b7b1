namespace Model
{
    /// <summary>DataCategory: the values the BLL sets and reads on it.</summary>
    public class DataCategory
    {
        public string STR1 { get; set; }
    }
}
