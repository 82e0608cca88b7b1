namespace Model
{
    /// <summary>tblMarfinance: the values the BLL sets and reads on it.</summary>
    public class tblMarfinance
    {
        public string CCLIENTCODE { get; set; }
        public double NUNRELAMT { get; set; }
        public double NMARGINBALANCE { get; set; }
        public double NTILLMARBAL { get; set; }
    }
}
