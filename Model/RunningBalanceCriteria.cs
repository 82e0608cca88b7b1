/*
 * Bundles the options for one run, namely a date range, integer switches, an exchange, a threshold
 * and output settings, into a single object that is passed as a whole.
 */
using System;

namespace Model
{
    /// <summary>RunningBalanceCriteria: the values DAL and BLL set and read on it.</summary>
    public class RunningBalanceCriteria
    {
        public int AngleSelection { get; set; }
        /// <summary>
        /// No check keeps Intstartdate on or before Intenddate; an unset date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Intstartdate { get; set; }
        public DateTime Intenddate { get; set; }
        /// <summary>
        /// The switches are int rather than bool, so the accepted values are whatever callers agree
        /// on; all default to 0.
        /// </summary>
        public int Includemargin { get; set; }
        public int Excludefo { get; set; }
        public int Setoff { get; set; }
        public string Exchange { get; set; }
        public double Chargeabove { get; set; }
        public int CreditInterest { get; set; }
        public int Productwise { get; set; }
        public int ClearBalance { get; set; }
        public int Ignoremutualfund { get; set; }
        public int Receiptonrealized { get; set; }
        public int tnMarkettype { get; set; }
        public int PageSkipPerClient { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// NoOfCopies defaults to 0 when not set, and nothing here rejects a negative count.
        /// </summary>
        public int NoOfCopies { get; set; }
        public string SelectionCriteria { get; set; }
        public string SortingBy { get; set; }
        public string ReportType { get; set; }
    }
}
