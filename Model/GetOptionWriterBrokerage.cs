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
        public string FLDBROKCODE { get; set; }
        public string FLDBROKDEFAULT { get; set; }
        public string FLDBROKNAME { get; set; }
        public string FLDBROKRATE { get; set; }
        public string FLDBROKRS { get; set; }
        public string FLDENDRS { get; set; }
        public string FLDMINBROK { get; set; }
        public string FLDROWID { get; set; }
        public string FLDROWNUMBER { get; set; }
        public string FLDSTARTS { get; set; }
    }
}
