namespace BLL
{
    public partial class bllService1
    {
        // The state ExportRowContext (bllService1.ExportRowContext.cs) reads, declared as its sibling contexts
        // declare theirs (ExportContext, ExportWorkerState in bllService1.RiskMonitorExport.cs): no piece holds it.
        private sealed partial class ExportRowContext
        {
            /// <summary>The result table the rows come from; optional columns are checked on it.</summary>
            public System.Data.DataTable Table;
            /// <summary>The broker account number a SELL row takes.</summary>
            public string ClientCode;
            /// <summary>The broker account number any other row takes.</summary>
            public string Note;
            /// <summary>The bank name every row takes.</summary>
            public string BankName;
            public bllService1 Owner;
        }

        /// <summary>
        /// Matches the licence entries (FindMatchingEntry, bllService1.FirmRights.cs) against the values of
        /// the firm number: an entry matches when one of the values is its Str2. No piece holds it.
        /// </summary>
        private sealed class EntryMatcher
        {
            public string[] Values;

            public bool MatchesStr2(Model.ChargeLabelPair vEntry)
            {
                return vEntry != null && Values != null && System.Array.IndexOf(Values, vEntry.Str2) >= 0;
            }
        }
    }
}
