/*
 * Carries filter settings with no checks on any of them: OSDetails, NoOfCopies, ExchTurn and
 * PageSkipPerClient as ints, plus a FileName, a SendOptionTo and a TransactionDate.
 */
using System;

namespace Model
{
    public class ConfirmStateFilterCriteria
    {
        public int OSDetails { get; set; }
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
        public string SendOptionTo { get; set; }
        public DateTime TransactionDate { get; set; }
        public int ExchTurn { get; set; }
        public int PageSkipPerClient { get; set; }
    }
}
