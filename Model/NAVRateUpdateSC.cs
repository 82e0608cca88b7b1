using System;

namespace Model
{
    /// <summary>NAVRateUpdateSC: the values DAL and BLL set and read on it.</summary>
    public class NAVRateUpdateSC
    {
        public string CFIRMNUMBER { get; set; }
        public string CEXCHCODE { get; set; }
        public string DNAVDATE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CISINCODE { get; set; }
        public string NNAVVALUE { get; set; }
        public string CUSERACTION { get; set; }
    }
}
