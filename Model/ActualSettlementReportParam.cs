/*
 * Carries one settlement report's inputs and totals as plain settable properties, with no checks
 * and no computed members.
 */
using System;

namespace Model
{
    /// <summary>ActualSettlementReportParam: the values DAL and BLL set and read on it.</summary>
    public class ActualSettlementReportParam
    {
        /// <summary>
        /// The date and the first two deposit values are strings, so using them in arithmetic with
        /// the double totals needs parsing first.
        /// </summary>
        public string DTRANDATE { get; set; }
        public string NDEPOSITEFUND { get; set; }
        public string NDEPOSITEEXCHANGE { get; set; }
        public double NTEMPDEPOSITEEXCHANGE { get; set; }
        public double NTEMPDEPOSITEFUND { get; set; }
        public double NCLRCLIENTBANKBAL { get; set; }
        public double NTOTALCREDITOR { get; set; }
        public double NBENVALUE { get; set; }
        public double NCLRSETTLEBANKBAL { get; set; }
        public double NTOTAL1 { get; set; }
        public double NTOTAL2 { get; set; }
    }
}
