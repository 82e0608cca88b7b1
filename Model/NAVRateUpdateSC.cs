using System;

namespace Model
{
    /// <summary>NAVRateUpdateSC: the values DAL and BLL set and read on it (DNAVDATE a date and NNAVVALUE a number, as both set and read them).</summary>
    public class NAVRateUpdateSC
    {
        public string CFIRMNUMBER { get; set; }
        public string CEXCHCODE { get; set; }
        public DateTime DNAVDATE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CISINCODE { get; set; }
        public double NNAVVALUE { get; set; }
        public string CUSERACTION { get; set; }
    }
}
