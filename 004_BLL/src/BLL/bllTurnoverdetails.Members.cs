using System.Data;

namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {
        /// <summary>The table whose rows MapRow maps, and the value it gives a volume the row holds as zero.</summary>
        private sealed partial class TotalsHolder
        {
            public DataTable totalsTable;
            public double? totalValue;
        }

        /// <summary>The e-mail status line of a client of the turnover client table, read as its mapper reads that table.</summary>
        private sealed partial class ClientRowMapper
        {
            internal Model.EmailLogGrid ToEmailLogGrid(DataRow row)
            {
                return new Model.EmailLogGrid
                {
                    CCLIENTCODE = BLLConverter.GetString(row, "CLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                    CSENDSTATUS = "P"
                };
            }

            // The join keys of the level-I export (the bill-plus-finance row's client and the
            // client list's client, both under the client list's client code column) and the
            // product the SEBI MTF report picks when none is selected.
            internal string ReadClientCode(DataRow row)
            {
                return BLLConverter.GetString(row, _TUR_857);
            }

            internal string ReadClientKey(DataRow row)
            {
                return BLLConverter.GetString(row, _TUR_857);
            }

            internal bool MatchesProductDescription(Model.GetProductMaster product)
            {
                return product.CPRODUCTDESCRIPTION == SebiMtfProductDescription;
            }
        }

        /// <summary>
        /// The state getDosClientTurnplusbrok shares with its workers: the screen, its criteria, the
        /// client table and the SEBI MTF report's tables.
        /// </summary>
        private sealed class ReportContext
        {
            public bllTurnoverdetails owner;
            public Model.ModTurnoverSC criteria;
            public DataTable clientTable;
            public DataSet reportData;

            /// <summary>The SEBI MTF client report's tables for the criteria.</summary>
            internal void RunSebiClientReport(object state)
            {
                reportData = new DAL.dalTurnoverdetails(owner.CurrUserObj).Sebimtfclientreport(criteria);
            }
        }

        /// <summary>The client list of the level-II report, filtered by the client code or name range given.</summary>
        private sealed class ClientListLoader
        {
            public ReportContext context;
            public string clientCode;

            internal void LoadClientList(object state)
            {
                context.clientTable = new DAL.dalCashSegmentCumulative(context.owner.CurrUserObj).getClientList(5, string.Empty, clientCode, context.criteria.tcFirmFilter).Copy();
            }
        }

        /// <summary>
        /// The level-I export table and its rows: each joined pair gives one row, every column
        /// taken from the bill-plus-finance row's column of the same name, else the client's.
        /// </summary>
        private sealed class ExportTables
        {
            public DataTable targetTable;

            internal DataRow AppendRow(DataRow source, DataRow client)
            {
                DataRow loRow = targetTable.NewRow();
                foreach (DataColumn loColumn in targetTable.Columns)
                {
                    if (source.Table.Columns.Contains(loColumn.ColumnName))
                        loRow[loColumn] = source[loColumn.ColumnName];
                    else if (client.Table.Columns.Contains(loColumn.ColumnName))
                        loRow[loColumn] = client[loColumn.ColumnName];
                }
                return loRow;
            }
        }
    }
}
