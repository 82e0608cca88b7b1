namespace Model
{
    /// <summary>Top25Span: the values the BLL sets and reads on it.</summary>
    public class Top25Span
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NRANK { get; set; }
    }
}
