using System;

namespace Model
{
    /// <summary>ISINMasterParam: the values DAL and BLL set and read on it.</summary>
    public class ISINMasterParam
    {
        public string icfirmnumber { get; set; }
        public string icuseraction { get; set; }
        public string icscripcode { get; set; }
        public string icisincode { get; set; }
        public string icnewisincode { get; set; }
        public string icisintype { get; set; }
        public string icisindefault { get; set; }
        public string ICINSTRUMENTTYPE { get; set; }
    }
}
