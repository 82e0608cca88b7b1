using System;

namespace Model
{
    /// <summary>loInterest: the values the BLL sets and reads on it.</summary>
    public class loInterest
    {
        public string CCLIENTCODE { get; set; }
        public DateTime DTRANDATE { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NNOOFDAYS { get; set; }
        public double NDEBITINTEREST { get; set; }
        public double NCREDITINTEREST { get; set; }
        public double NINTEREST { get; set; }
    }
}
