namespace Model
{
    /// <summary>tblExspantotal: the values the BLL sets and reads on it.</summary>
    public class tblExspantotal
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public double NSPANMARGIN { get; set; }
        public double NMVMMARGIN { get; set; }
        public double NCURRMARGIN { get; set; }
    }
}
