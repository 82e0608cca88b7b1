using System;

namespace Model
{
    /// <summary>ShortFallMasterSC: the values DAL and BLL set and read on it.</summary>
    public class ShortFallMasterSC
    {
        public string cChargeCode { get; set; }
        public string nCashPercent { get; set; }
        public string nCollatralPercent { get; set; }
        public string nIncludePOAStock { get; set; }
        public string ShortFallCode { get; set; }
        public string ShortFallName { get; set; }
        public string cDescription { get; set; }
    }
}
