using System;

namespace Model
{
    /// <summary>tblCqAcceptexport: the values the BLL sets and reads on it.</summary>
    public class tblCqAcceptexport
    {
        public string CCLIENTCODE { get; set; }
        public string CVOUCHER { get; set; }
        public string CCHEQUE { get; set; }
        public double NAMOUNT { get; set; }
        public DateTime DDTOFTRAN { get; set; }
    }
}
