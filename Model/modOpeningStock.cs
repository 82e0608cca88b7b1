using System;

namespace Model
{
    /// <summary>modOpeningStock: the values DAL and BLL set and read on it.</summary>
    public class modOpeningStock
    {
        public double? NTRANSACTION { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public DateTime? DOPDATE { get; set; }
        public double? NQUANTITY { get; set; }
        public double NVALUATION { get; set; }
        public string CSTOCKCATEGORY { get; set; }
        public string CBRANCHCODE { get; set; }
    }
}
