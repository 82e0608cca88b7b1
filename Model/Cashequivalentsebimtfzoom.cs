namespace Model
{
    /// <summary>Cashequivalentsebimtfzoom: a row of the cash-equivalent SEBI MTF zoom. Its members are not in the source and were written for this build, from the MTF columns of the cash-equivalent balance.</summary>
    public class Cashequivalentsebimtfzoom
    {
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CMTFFG { get; set; }
        public double NMTFCASHCOLL { get; set; }
        public double NBALANCE { get; set; }
    }
}
