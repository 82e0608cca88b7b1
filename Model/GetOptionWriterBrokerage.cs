namespace Model
{
    /// <summary>GetOptionWriterBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string BROKDEFAULT { get; set; }
        public string NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
