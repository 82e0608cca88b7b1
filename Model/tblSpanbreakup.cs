namespace Model
{
    /// <summary>tblSpanbreakup: the values the BLL sets and reads on it.</summary>
    public class tblSpanbreakup
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSPANMARGIN { get; set; }
        public double NMVMMARGIN { get; set; }
        public double NCURRMARGIN { get; set; }
    }
}
