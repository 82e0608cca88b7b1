using System;

namespace Model
{
    /// <summary>DirectClientMParam: the values DAL and BLL set and read on it.</summary>
    public class DirectClientMParam
    {
        public string icclientcode { get; set; }
        public string icclientname { get; set; }
        public string icfirmnumber { get; set; }
        public string icdpcode { get; set; }
        public string icdpid { get; set; }
        public string icmainclientcode { get; set; }
        public string icuseraction { get; set; }
    }
}
