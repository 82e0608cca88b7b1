namespace Model
{
    /// <summary>tblfinance: the values the BLL sets and reads on it.</summary>
    public class tblfinance
    {
        public string CCLIENTCODE { get; set; }
        public double NUNRELAMT { get; set; }
        public double NFINAMT { get; set; }
        public double NFOAMT { get; set; }
        public double NTILLUNRELAMT { get; set; }
        public double NTILLFINAMT { get; set; }
        public double NTILLFOAMT { get; set; }
    }
}
