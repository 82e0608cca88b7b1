using System;

namespace Model
{
    /// <summary>ShortFallMasterSC: the values DAL and BLL set and read on it.</summary>
    public class ShortFallMasterSC
    {
        public string cChargeCode { get; set; }
        public double nCashPercent { get; set; }
        public double nCollatralPercent { get; set; }
        public double nIncludePOAStock { get; set; }
        public string ShortFallCode { get; set; }
        public string ShortFallName { get; set; }
        public string cDescription { get; set; }
    }
}
