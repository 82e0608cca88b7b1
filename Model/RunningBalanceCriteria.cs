using System;

namespace Model
{
    /// <summary>RunningBalanceCriteria: the values DAL and BLL set and read on it.</summary>
    public class RunningBalanceCriteria
    {
        public string AngleSelection { get; set; }
        public string Intstartdate { get; set; }
        public string Intenddate { get; set; }
        public string Includemargin { get; set; }
        public string Excludefo { get; set; }
        public string Setoff { get; set; }
        public string Exchange { get; set; }
        public string Chargeabove { get; set; }
        public string CreditInterest { get; set; }
        public string Productwise { get; set; }
        public string ClearBalance { get; set; }
        public string Ignoremutualfund { get; set; }
        public string Receiptonrealized { get; set; }
        public string tnMarkettype { get; set; }
        public int PageSkipPerClient { get; set; }
    }
}
