using System;

namespace Model
{
    /// <summary>ModOfflineOrderEntry: the values DAL and BLL set and read on it.</summary>
    public class ModOfflineOrderEntry
    {
        public DateTime TransactionDate { get; set; }
        public string Exchcode { get; set; }
        public string BookType { get; set; }
        public string Settlement { get; set; }
        public string BatchNumber { get; set; }
        public DateTime PreviousTransactionDtae { get; set; }
    }
}
