using System;

namespace Model
{
    /// <summary>GetBankPledgeScrip: the values DAL and BLL set and read on it.</summary>
    public class GetBankPledgeScrip
    {
        public string CPLEDGEECODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLDEGEENAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NVALFACTOR { get; set; }
        public int NELIGIBLE { get; set; }
        public double NMAXLIMIT { get; set; }
        public string cIsincode { get; set; }
    }
}
