using System;

namespace Model
{
    /// <summary>BrokerageSharingMasterParam: the values DAL and BLL set and read on it.</summary>
    public class BrokerageSharingMasterParam
    {
        public string icbrokcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icbrokname { get; set; }
        public string icchargesinterval { get; set; }
        public string icbrokschemetype { get; set; }
        public string icbrokdetail { get; set; }
    }
}
