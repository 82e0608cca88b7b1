using System;

namespace Model
{
    /// <summary>ProcessMasterSC: the values DAL and BLL set and read on it.</summary>
    public class ProcessMasterSC
    {
        public double lnminleg { get; set; }
        public double lnadddebitper { get; set; }
        public double lnnetmargin { get; set; }
        public double lnnetmarbhaircut { get; set; }
        public double lnossaleper { get; set; }
        public double lnaddspanper { get; set; }
        public double lnaddstockper { get; set; }
        public double lnaddinterper { get; set; }
    }
}
