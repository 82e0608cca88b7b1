namespace Model
{
    /// <summary>modSpanUtiSC: the values the BLL sets and reads on it.</summary>
    public class modSpanUtiSC
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public double NMARGINAMOUNT { get; set; }
        public double NSPANMARGIN { get; set; }
        public double NSPANREQUIREMENT { get; set; }
        public double NTOTALCOLLATERAL { get; set; }
        public double NFINAMT { get; set; }
        public double NNETFINBALANCE { get; set; }
    }
}
