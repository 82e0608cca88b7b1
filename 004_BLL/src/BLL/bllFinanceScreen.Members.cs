using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    // The state of the DP confirmation batch loader of bllFinanceScreen.ReportChunkLoader.cs, which no piece
    // declares, taken from its use there: the screen's filter (the FilterContext of
    // bllFinanceScreen.ClientFiltersAndReport.cs: owner, criteria, grid filter), the table slots each batch fills,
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

        // Its value is not in the source and was written for this build: the client segments'
        // column BuildVoucherFiles sorts them by first, ClientCode as Model.ClientSegmentSC names it.
        private const string tcBranchDPIDColumn = "ClientCode";

        // The work of one segment of the finance demat report (GetFinanceDematReport of
        // bllFinanceScreen.DematReport.cs), which no piece holds: the segment's batch of the DP confirmation
        // loader of bllFinanceScreen.ReportChunkLoader.cs, which builds the same lettered segments (A, D, G ...,
        // nine at most) over the state the report sets before its parallel loop.
        private ReportLoadContext segmentLoad;

        private void Division(int segment)
        {
            segmentLoad.ProcessChunk(segment);
        }

        // The background write of WriteDataSetInBackground (bllFinanceScreen.WeeklyLedger.cs): the data set
        // and the file it goes to, written with its schema.
        private sealed class DataSetWriteState
        {
            public DataSet DataSet;

            public string FilePath;

            public void WriteSchemaToFile(object state)
            {
                DataSet.WriteXml(FilePath, XmlWriteMode.WriteSchema);
            }
        }
    }
}
