using System.Collections.Generic;
using System.Data;

namespace BLL
{
    // The state of the DP confirmation batch loader of bllFinanceScreen.15.cs, which no piece
    // declares, taken from its use there: the screen's filter (the FilterContext of
    // bllFinanceScreen.14.cs: owner, criteria, grid filter), the table slots each batch fills,
    // the two tables every batch copies, the files written and the output keys gathered.
    public partial class bllFinanceScreen
    {
        private sealed partial class ReportLoadContext
        {
            public FilterContext ScreenState;

            public DataTable[] FinanceTables;

            public DataTable[] LedgerTables;

            public DataTable[] ResultTables;

            public DataTable[] SummaryTables;

            public DataTable[] ExtraTables;

            public DataTable SummaryTable;

            public DataTable DetailTable;

            public string ReportTitle;

            public string ReportCode;

            public List<string> ColumnNames;

            public List<string> RowKeys;
        }
    }
}
