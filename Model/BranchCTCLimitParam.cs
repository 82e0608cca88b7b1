using System;

namespace Model
{
    /// <summary>BranchCTCLimitParam: the values DAL and BLL set and read on it.</summary>
    public class BranchCTCLimitParam
    {
        public string icbranchcode { get; set; }
        public int inproductcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public long indebitupto { get; set; }
        public decimal indrnetavailablemargin { get; set; }
        public long increditupto { get; set; }
        public decimal incrnetavailablemargin { get; set; }
    }
}
