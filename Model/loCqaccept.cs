namespace Model
{
    /// <summary>loCqaccept: the values the BLL sets and reads on it.</summary>
    public class loCqaccept
    {
        public string CCLIENTCODE { get; set; }
        public string CVOUCHER { get; set; }
        public string CCHEQUE { get; set; }
        public double NAMOUNT { get; set; }
        public double NRUNAMT { get; set; }
    }
}
