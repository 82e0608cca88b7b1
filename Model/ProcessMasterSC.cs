using System;

namespace Model
{
    /// <summary>ProcessMasterSC: the values DAL and BLL set and read on it.</summary>
    public class ProcessMasterSC
    {
        public decimal lnminleg { get; set; }
        public decimal lnadddebitper { get; set; }
        public decimal lnnetmargin { get; set; }
        public decimal lnnetmarbhaircut { get; set; }
        public decimal lnossaleper { get; set; }
        public decimal lnaddspanper { get; set; }
        public decimal lnaddstockper { get; set; }
        public decimal lnaddinterper { get; set; }
    }
}
