using System;

namespace Model
{
    /// <summary>ClientScripBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class ClientScripBrokerageParam
    {
        public string icclientcode { get; set; }
        public string icscripcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icdescription { get; set; }
        public string icbrokdetail { get; set; }
        public string icdevice { get; set; }
    }
}
