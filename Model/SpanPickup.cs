using System;

namespace Model
{
    /// <summary>SpanPickup: the values DAL and BLL set and read on it.</summary>
    public class SpanPickup
    {
        public bool nInitialMargin { get; set; }
        public bool nMTMMargin { get; set; }
        public string cChargeCode { get; set; }
        public string EXCHCODE { get; set; }
        public string cInitialMargin { get; set; }
        public string cMTMMargin { get; set; }
        public long NROWNUMBER { get; set; }
    }
}
