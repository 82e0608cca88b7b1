using System;

namespace Model
{
    /// <summary>ShortMarginClientSC: the values the BLL sets and reads on it.</summary>
    public class ShortMarginClientSC
    {
        public DateTime DTRDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public double NFINAMT { get; set; }
        public string CSCHEMETYPE { get; set; }
    }
}
