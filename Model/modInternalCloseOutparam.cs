using System;

namespace Model
{
    /// <summary>modInternalCloseOutparam: the values DAL and BLL set and read on it.</summary>
    public class modInternalCloseOutparam
    {
        public string Trasdt { get; set; }
        public string nDratleastavg { get; set; }
        public string cInternalfilter { get; set; }
        public string cCashsettlementfilter { get; set; }
        public string nMarkuppercentage { get; set; }
        public string cmbCloseout { get; set; }
        public string Closeoutdt { get; set; }
        public string nOnMarketRate { get; set; }
    }
}
