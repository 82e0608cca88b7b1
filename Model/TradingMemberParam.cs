using System;

namespace Model
{
    /// <summary>TradingMemberParam: the values DAL and BLL set and read on it.</summary>
    public class TradingMemberParam
    {
        public string icExchcode { get; set; }
        public string icTmcode { get; set; }
        public string icTmclicode { get; set; }
        public string icuact { get; set; }
        public string icfirmnumber { get; set; }
        public string inFinancialyear { get; set; }
        public string icClientcode { get; set; }
    }
}
