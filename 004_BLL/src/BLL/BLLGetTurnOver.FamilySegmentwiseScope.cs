/*
 * Converts one data row of a family-segment turnover result into a getTurnOver object. MapRow
 * looks up each column name in StringTable by an integer key and fills the object's text, double
 * and long fields through three different read paths. ReadText and ReadLong first check the
 * scope's shared Table for the column and return a fallback when it is absent, while the double
 * fields read the row directly. Table must therefore describe the same columns as the rows passed
 * in.
 */
using System;
using System.Data;
using Model;
using System.Linq;
using Reports;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class FamilySegmentwiseTurnOverScope
        {
            internal getTurnOver MapRow(DataRow row)
            {
                // Resolved once per row and used as the fallback for most text fields; branch,
                // subgroup, terminal, sub-family, dealer, team leader, introducer and relationship
                // codes fall back to an empty string instead.
                string defaultText = StringTable.Get(8730);
                getTurnOver turnOver = new getTurnOver();

                // Only the owner code and client name pass keepSpaces as true, so they keep
                // surrounding whitespace; every other text field goes through the trimming
                // conversion.
                turnOver.OOWNCODE = ReadText(row, 193469, defaultText, true);
                turnOver.CLIENTNAME = ReadText(row, 719050, defaultText, true);
                turnOver.CEXCHLEVEL = ReadText(row, 204031, defaultText, false);
                turnOver.CBRANCHCODE = ReadText(row, 107871, "", false);
                turnOver.CROCODE = ReadText(row, 716597, defaultText, false);
                turnOver.CZOCODE = ReadText(row, 717161, defaultText, false);
                turnOver.CRONAME = ReadText(row, 716620, defaultText, false);
                turnOver.CZONAME = ReadText(row, 717213, defaultText, false);
                turnOver.CBRANCHNAME = ReadText(row, 306172, defaultText, false);
                turnOver.CSUBGROUPCODE = ReadText(row, 1164133, "", false);
                turnOver.CTERMINALCODE = ReadText(row, 205875, "", false);
                turnOver.CSUBFAMILY = ReadText(row, 193492, "", false);
                turnOver.CDEALERCODE = ReadText(row, 193145, "", false);
                turnOver.CTEAMLEADERCODE = ReadText(row, 716643, "", false);
                turnOver.CINTRODUCERCODE = ReadText(row, 193536, "", false);
                turnOver.CRELATIONSHIPCODE = ReadText(row, 193567, "", false);
                turnOver.CUCCCLIENTCATEGORY = ReadText(row, 228206, defaultText, false);
                turnOver.CCLIENTCATEGORY = ReadText(row, 1147392, defaultText, false);

                // These double fields have no column-presence check or fallback, so each of these
                // columns must exist in the row or the indexer throws.
                turnOver.CASHGROSSPURCH = bllBase.Double(row[StringTable.Get(915927)]);
                turnOver.DERGROSSPURCH = bllBase.Double(row[StringTable.Get(923377)]);
                turnOver.CASHGROSSSALES = bllBase.Double(row[StringTable.Get(915956)]);
                turnOver.DERGROSSSALES = bllBase.Double(row[StringTable.Get(923404)]);
                turnOver.CASHTOTALVOL = bllBase.Double(row[StringTable.Get(718750)]);
                turnOver.DERTOTALVOL = bllBase.Double(row[StringTable.Get(923431)]);
                turnOver.TOTALVOL = bllBase.Double(row[StringTable.Get(716422)]);
                turnOver.CASHBROKERAGE = bllBase.Double(row[StringTable.Get(923323)]);
                turnOver.DERBROKERAGE = bllBase.Double(row[StringTable.Get(923454)]);
                turnOver.BROKERAGE = bllBase.Double(row[StringTable.Get(716491)]);
                turnOver.CASHVOLPER = bllBase.Double(row[StringTable.Get(923504)]);
                turnOver.DERVOLPER = bllBase.Double(row[StringTable.Get(923558)]);
                turnOver.VOLPER = bllBase.Double(row[StringTable.Get(916011)]);
                turnOver.CASHNETBROKERAGE = bllBase.Double(row[StringTable.Get(923525)]);
                turnOver.CASHNETVOLPER = bllBase.Double(row[StringTable.Get(923350)]);
                turnOver.DERNETBROKERAGE = bllBase.Double(row[StringTable.Get(923577)]);
                turnOver.DERNETVOLPER = bllBase.Double(row[StringTable.Get(923479)]);
                turnOver.NETBROKERAGE = bllBase.Double(row[StringTable.Get(716510)]);
                turnOver.NETVOLPER = bllBase.Double(row[StringTable.Get(717363)]);
                turnOver.NINCLBROK = bllBase.Double(row[StringTable.Get(1153839)]);
                turnOver.NCASHINCLBROK = bllBase.Double(row[StringTable.Get(1370872)]);
                turnOver.NDERINCLBROK = bllBase.Double(row[StringTable.Get(1370899)]);
                turnOver.NREFUND = bllBase.Double(row[StringTable.Get(291256)]);
                turnOver.NCASHREFUND = bllBase.Double(row[StringTable.Get(1370924)]);
                turnOver.NDERREFUND = bllBase.Double(row[StringTable.Get(1370947)]);

                // The buy and sell brokerage fields become 0 when their column is absent, so
                // results without that breakdown still map.
                turnOver.nCashbuybrokerage = ReadLong(row, 1370635);
                turnOver.nCashSellbrokerage = ReadLong(row, 1370670);
                turnOver.nFobuybrokerage = ReadLong(row, 1370707);
                turnOver.nFoSellbrokerage = ReadLong(row, 1370738);
                turnOver.nTotalbuybrokerage = ReadLong(row, 1370771);
                turnOver.nTotalsellbrokerage = ReadLong(row, 1370808);
                return turnOver;
            }

            /// <summary>
            /// The presence check runs against the scope's Table, but the value is read from row,
            /// so both need matching column names. With keepSpaces false, a column that is missing,
            /// or a conversion that returns null, yields fallback.
            /// </summary>
            private string ReadText(DataRow row, int columnKey, string fallback, bool keepSpaces)
            {
                string column = StringTable.Get(columnKey);
                if (!Table.Columns.Contains(column))
                    return fallback;
                string value = keepSpaces
                    ? bllBase.StringWithoutTrim(row[column], true)
                    : bllBase.String(row[column], true);
                return value ?? fallback;
            }

            private long ReadLong(DataRow row, int columnKey)
            {
                string column = StringTable.Get(columnKey);
                // For example, a key whose column is not in Table returns 0 without touching the
                // row; otherwise the cell is converted with bllBase.Int64.
                return Table.Columns.Contains(column) ? bllBase.Int64(row[column]) : 0L;
            }
        }

        private sealed partial class BranchSegmentwiseTurnOverScope
        {
            /// <summary>
            /// Public field holding the branch-segment scope's table; any code with the scope
            /// instance can read or replace it.
            /// </summary>
            public DataTable Table;
        }
    }
}
