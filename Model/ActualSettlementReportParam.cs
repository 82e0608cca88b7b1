using System;

namespace Model
{
    /// <summary>ActualSettlementReportParam: the values DAL and BLL set and read on it.</summary>
    public class ActualSettlementReportParam
    {
        public string DTRANDATE { get; set; }
        public string NDEPOSITEFUND { get; set; }
        public string NDEPOSITEEXCHANGE { get; set; }
        public string NTEMPDEPOSITEEXCHANGE { get; set; }
        public string NTEMPDEPOSITEFUND { get; set; }
        public string NCLRCLIENTBANKBAL { get; set; }
        public string NTOTALCREDITOR { get; set; }
        public string NBENVALUE { get; set; }
        public string NCLRSETTLEBANKBAL { get; set; }
        public string NTOTAL1 { get; set; }
        public string NTOTAL2 { get; set; }
    }
}
