/*
 * Maps one row of a turnover result table into a Model.getTurnOver, resolving every column name
 * from an integer key through Reports.StringTable. SourceTable must be set before MapRow is
 * called, because the read helpers check it for each column. Text and Int64 fields tolerate a
 * missing column by returning a fallback or zero, but Double fields are read directly, so their
 * columns must be present.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed class RegionSegmentwiseTurnOverScope
        {
            /// <summary>
            /// Must be assigned before MapRow runs. Column presence is checked here but values are
            /// read from the row, so rows passed in should belong to this table.
            /// </summary>
            public DataTable SourceTable;

            internal Model.getTurnOver MapRow(DataRow row)
            {
                Model.getTurnOver turnOver = new Model.getTurnOver();
                // missing is the fallback for most identity, name and category fields. Codes such
                // as branch, family, dealer and terminal fall back to an empty string instead.
                string missing = Text(8730);

                // OOWNCODE and CLIENTNAME use the same column keys as CROCODE and CRONAME below,
                // but they are converted through StringWithoutTrim rather than String.
                turnOver.OOWNCODE = ReadStringWithoutTrim(row, 716597, missing);
                turnOver.CLIENTNAME = ReadStringWithoutTrim(row, 716620, missing);
                turnOver.CEXCHLEVEL = ReadString(row, 204031, missing);
                turnOver.CBRANCHCODE = ReadString(row, 107871, "");
                turnOver.CFAMILYCODE = ReadString(row, 193469, "");
                turnOver.CROCODE = ReadString(row, 716597, missing);
                turnOver.CZOCODE = ReadString(row, 717161, missing);
                turnOver.CRONAME = ReadString(row, 716620, missing);
                turnOver.CZONAME = ReadString(row, 717213, missing);
                turnOver.CBRANCHNAME = ReadString(row, 306172, missing);
                turnOver.CSUBGROUPCODE = ReadString(row, 1164133, "");
                turnOver.CTERMINALCODE = ReadString(row, 205875, "");
                turnOver.CSUBFAMILY = ReadString(row, 193492, "");
                turnOver.CDEALERCODE = ReadString(row, 193145, "");
                turnOver.CTEAMLEADERCODE = ReadString(row, 716643, "");
                turnOver.CINTRODUCERCODE = ReadString(row, 193536, "");
                turnOver.CRELATIONSHIPCODE = ReadString(row, 193567, "");
                turnOver.CUCCCLIENTCATEGORY = ReadString(row, 228206, missing);
                turnOver.CCLIENTCATEGORY = ReadString(row, 1147392, missing);

                // These Double fields are indexed without a column check. Every one of these
                // columns must exist, because a missing name makes the DataRow indexer throw
                // ArgumentException and aborts the whole mapping.
                turnOver.CASHGROSSPURCH = bllBase.Double(row[Text(915927)]);
                turnOver.DERGROSSPURCH = bllBase.Double(row[Text(923377)]);
                turnOver.CASHGROSSSALES = bllBase.Double(row[Text(915956)]);
                turnOver.DERGROSSSALES = bllBase.Double(row[Text(923404)]);
                turnOver.CASHTOTALVOL = bllBase.Double(row[Text(718750)]);
                turnOver.DERTOTALVOL = bllBase.Double(row[Text(923431)]);
                turnOver.TOTALVOL = bllBase.Double(row[Text(716422)]);
                turnOver.CASHBROKERAGE = bllBase.Double(row[Text(923323)]);
                turnOver.DERBROKERAGE = bllBase.Double(row[Text(923454)]);
                turnOver.BROKERAGE = bllBase.Double(row[Text(716491)]);
                turnOver.CASHVOLPER = bllBase.Double(row[Text(923504)]);
                turnOver.DERVOLPER = bllBase.Double(row[Text(923558)]);
                turnOver.VOLPER = bllBase.Double(row[Text(916011)]);
                turnOver.CASHNETBROKERAGE = bllBase.Double(row[Text(923525)]);
                turnOver.CASHNETVOLPER = bllBase.Double(row[Text(923350)]);
                turnOver.DERNETBROKERAGE = bllBase.Double(row[Text(923577)]);
                turnOver.DERNETVOLPER = bllBase.Double(row[Text(923479)]);
                turnOver.NETBROKERAGE = bllBase.Double(row[Text(716510)]);
                turnOver.NETVOLPER = bllBase.Double(row[Text(717363)]);
                turnOver.NINCLBROK = bllBase.Double(row[Text(1153839)]);
                turnOver.NCASHINCLBROK = bllBase.Double(row[Text(1370872)]);
                turnOver.NDERINCLBROK = bllBase.Double(row[Text(1370899)]);
                turnOver.NREFUND = bllBase.Double(row[Text(291256)]);
                turnOver.NCASHREFUND = bllBase.Double(row[Text(1370924)]);
                turnOver.NDERREFUND = bllBase.Double(row[Text(1370947)]);

                // Int64 fields are optional. For example, if the table has no column for key
                // 1370635, ReadInt64 returns 0 and nCashbuybrokerage stays 0.
                turnOver.nCashbuybrokerage = ReadInt64(row, 1370635);
                turnOver.nCashSellbrokerage = ReadInt64(row, 1370670);
                turnOver.nFobuybrokerage = ReadInt64(row, 1370707);
                turnOver.nFoSellbrokerage = ReadInt64(row, 1370738);
                turnOver.nTotalbuybrokerage = ReadInt64(row, 1370771);
                turnOver.nTotalsellbrokerage = ReadInt64(row, 1370808);
                return turnOver;
            }

            /// <summary>
            /// Returns fallback when the column is absent or when bllBase.String yields null. Any
            /// non-null result, including an empty string, is returned as is and does not fall
            /// back.
            /// </summary>
            private string ReadString(DataRow row, int columnKey, string fallback)
            {
                string column = Text(columnKey);
                if (!SourceTable.Columns.Contains(column))
                    return fallback;
                return bllBase.String(row[column], true) ?? fallback;
            }

            /// <summary>
            /// Follows the same fallback rule as ReadString, but converts the value through
            /// StringWithoutTrim.
            /// </summary>
            private string ReadStringWithoutTrim(DataRow row, int columnKey, string fallback)
            {
                string column = Text(columnKey);
                if (!SourceTable.Columns.Contains(column))
                    return fallback;
                return bllBase.StringWithoutTrim(row[column], true) ?? fallback;
            }

            private long ReadInt64(DataRow row, int columnKey)
            {
                string column = Text(columnKey);
                return SourceTable.Columns.Contains(column) ? bllBase.Int64(row[column]) : 0L;
            }

            /// <summary>
            /// Looks the key up in the shared string table on every call. Nothing is cached here,
            /// so each field lookup repeats the query.
            /// </summary>
            private static string Text(int key)
            {
                return global::Reports.StringTable.Get(key);
            }
        }

        private sealed partial class ClearingmemberTurnOverScope
        {
            /// <summary>
            /// Holds the source table for the clearing-member scope, like the field of the same
            /// name in the region-segmentwise scope.
            /// </summary>
            public DataTable SourceTable;
        }
    }
}
