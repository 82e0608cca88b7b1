using System;

namespace Model
{
    /// <summary>CommoditySpecificParam: the values DAL and BLL set and read on it.</summary>
    public class CommoditySpecificParam
    {
        public string icuseraction { get; set; }
        public string icfirmnumber { get; set; }
        public string icstampcode { get; set; }
        public string iccompcode { get; set; }
        public string iccommoditydesc { get; set; }
        public string icchargeon { get; set; }
        public string iccomstampdetails { get; set; }
    }
}
