using System;

namespace Model
{
    /// <summary>CarryForwardBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class CarryForwardBrokerageParam
    {
        public string icbrokcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icbrokname { get; set; }
        public string icbrokdefault { get; set; }
        public string incontractbrok { get; set; }
        public string icbrokdetail { get; set; }
    }
}
