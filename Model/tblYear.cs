namespace Model
{
    /// <summary>tblYear: the values the BLL sets and reads on it.</summary>
    public class tblYear
    {
        public string Year { get; set; }
    }
}
