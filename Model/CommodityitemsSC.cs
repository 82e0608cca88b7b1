using System;

namespace Model
{
    /// <summary>CommodityitemsSC: the values DAL and BLL set and read on it.</summary>
    public class CommodityitemsSC
    {
        public string cCommitem { get; set; }
        public string cFlag { get; set; }
        public string cClienCode { get; set; }
        public string cCommCode { get; set; }
        public string cCommDesc { get; set; }
        public string cDeactFlag { get; set; }
        public string iDeactFlagYear { get; set; }
        public string cExchangecode { get; set; }
        public string Str1 { get; set; }
    }
}
