/*
 * Bundles the inputs for one report run: a DateTime, filter strings, two int selectors, a file
 * name, a copy count and a report type. Nothing is validated here.
 */
using System;

namespace Model
{
    public class BrokTallyCriteria
    {
        public DateTime TransactionDate { get; set; }
        public string BillFilter { get; set; }
        public string LedgerFilter { get; set; }
        public string BranchFilter { get; set; }
        public int tnAngleselection { get; set; }
        public string tcCashfilter { get; set; }
        public string tcFofilter { get; set; }
        public int tnIncludecustodian { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// NoOfCopies defaults to 0 when the caller does not set it.
        /// </summary>
        public int NoOfCopies { get; set; }
        public string ReportType { get; set; }
    }
}
