namespace Model
{
    /// <summary>Booktype: the values the BLL sets and reads on it.</summary>
    public class Booktype
    {
        public string Code { get; set; }
        public string GroupCode { get; set; }
        public string BookType { get; set; }
        public string CdslBook { get; set; }
        public string DEMPRINT { get; set; }
        public string ExchSeg { get; set; }
        public string Booktype1 { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
    }
}
