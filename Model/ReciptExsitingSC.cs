namespace Model
{
    /// <summary>ReciptExsitingSC: the values the BLL sets and reads on it.</summary>
    public class ReciptExsitingSC
    {
        public string CDESCCODE { get; set; }
        public string CDESCRIPTION { get; set; }
        public int NHOREPROCESS { get; set; }
        public int NREPROCESS { get; set; }
    }
}
