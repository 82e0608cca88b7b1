using System;

namespace Model
{
    /// <summary>CommodityTurnOverParam: the values DAL and BLL set and read on it.</summary>
    public class CommodityTurnOverParam
    {
        public string iccturnovercode { get; set; }
        public string icscripcode { get; set; }
        public string icuseraction { get; set; }
        public string icfirmnumber { get; set; }
        public string iccommoditydesc { get; set; }
        public string icchargeon { get; set; }
        public string iccomturndetails { get; set; }
    }
}
