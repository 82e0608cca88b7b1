/*
 * Carries a date range, an exchange code, transaction type, depository, and scrip, client, branch,
 * region and zone filters, plus output settings. All are plain mutable auto-properties with no
 * validation or defaults beyond those of their types.
 */
using System;

namespace Model
{
    /// <summary>PoolDetailsparam: the values DAL and BLL set and read on it.</summary>
    public class PoolDetailsparam
    {
        /// <summary>
        /// Startdate and Enddate are DateTime.MinValue when not set, and nothing here checks that
        /// Startdate is not after Enddate.
        /// </summary>
        public DateTime Startdate { get; set; }
        public DateTime Enddate { get; set; }
        public string cExchangecode { get; set; }
        /// <summary>
        /// Each nEntire* int sits beside a matching *filter string, and nothing here keeps the two
        /// values of a pair consistent.
        /// </summary>
        public int nEntireexchange { get; set; }
        public string cTransactiontype { get; set; }
        public string cDepository { get; set; }
        public int nIncludedirectpayout { get; set; }
        public string cScripfilter { get; set; }
        public string cClientfilter { get; set; }
        public int nEntirebranch { get; set; }
        public string cBranchfilter { get; set; }
        public int nEntireregion { get; set; }
        public string cRegionfilter { get; set; }
        public int nEntirezone { get; set; }
        public string cZonefilter { get; set; }
        public string OutputType { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// NoofCopies is held as a string, not a number, and nothing here checks that it is
        /// numeric.
        /// </summary>
        public string NoofCopies { get; set; }
        public string tcOptionType { get; set; }
    }
}
