/*
 * Turns one row of a turnover result table into a getTurnOver object, setting one property per
 * source column. The caller assigns Table first and then calls MapRow for each row of that table.
 * The mapper reads Table only to check which optional columns exist, and it reads the values from
 * the row passed in. Text columns and a set of numeric columns are optional and fall back to an
 * empty string or zero, while the core volume, brokerage and refund columns are read without a
 * check. The nested FamilySegmentwiseTurnOverScope class also declares a Table field.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Holds no state beyond Table, so one instance can map every row of the same table in any
        /// order. Table must be reassigned if rows come from a table with a different column
        /// layout.
        /// </summary>
        private sealed class TurnOverRowMapper
        {
            /// <summary>
            /// Must be assigned before MapRow runs, because each optional column is checked through
            /// Table.Columns and a null Table makes the first check throw. It should be the table
            /// the mapped rows belong to, or the checks describe the wrong layout.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds the whole object in one initializer, so a missing required column throws
            /// before anything is returned and no half-filled object escapes. For example, a row
            /// that has every required numeric column but lacks CLIENTNAME and nCurGrossPurch
            /// yields CLIENTNAME and CZONAME as empty strings and NCURGROSSPURCH as 0.
            /// </summary>
            internal getTurnOver MapRow(DataRow dataRow)
            {
                // Each text property is guarded by Contains, and any null from bllBase.String
                // becomes an empty string, so no text property is ever null. Some properties share
                // a source column: OOWNCODE and CZOCODE both read OOWNCODE, CLIENTNAME and CZONAME
                // both read CLIENTNAME, and since column lookups ignore case, CRONAME and
                // CBRANCHNAME both read the branch name. The unguarded numeric columns from
                // CASHGROSSPURCH to NDERREFUND make the DataRow indexer throw ArgumentException
                // when absent, while the trailing n-prefixed ones default to 0, with six read as
                // Int64.
                getTurnOver _objgetTurnovers = new getTurnOver()
                {
                    OOWNCODE = Table.Columns.Contains("OOWNCODE") ? bllBase.String(dataRow["OOWNCODE"], true) ?? string.Empty : string.Empty,
                    CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.String(dataRow["CLIENTNAME"], true) ?? string.Empty : string.Empty,

                    CEXCHLEVEL = Table.Columns.Contains("CHIERARCHYLEVEL") ? bllBase.String(dataRow["CHIERARCHYLEVEL"], true) ?? string.Empty : string.Empty,
                    CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(dataRow["CBRANCHCODE"], true) ?? string.Empty : string.Empty,
                    CFAMILYCODE = Table.Columns.Contains("CFAMILYCODE") ? bllBase.String(dataRow["CFAMILYCODE"], true) ?? string.Empty : string.Empty,

                    CROCODE = Table.Columns.Contains("CHOCODE") ? bllBase.String(dataRow["CHOCODE"], true) ?? string.Empty : string.Empty,
                    CZOCODE = Table.Columns.Contains("OOWNCODE") ? bllBase.String(dataRow["OOWNCODE"], true) ?? string.Empty : string.Empty,
                    CRONAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(dataRow["CBRANCHNAME"], true) ?? string.Empty : string.Empty,
                    CZONAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.String(dataRow["CLIENTNAME"], true) ?? string.Empty : string.Empty,
                    CBRANCHNAME = Table.Columns.Contains("cBranchName") ? bllBase.String(dataRow["cBranchName"], true) ?? string.Empty : string.Empty,
                    CSUBGROUPCODE = Table.Columns.Contains("SUBBROKERCODE") ? bllBase.String(dataRow["SUBBROKERCODE"], true) ?? string.Empty : string.Empty,
                    CTERMINALCODE = Table.Columns.Contains("CTERMINALCODE") ? bllBase.String(dataRow["CTERMINALCODE"], true) ?? string.Empty : string.Empty,
                    CSUBFAMILY = Table.Columns.Contains("CSUBFAMILYCODE") ? bllBase.String(dataRow["CSUBFAMILYCODE"], true) ?? string.Empty : string.Empty,
                    CDEALERCODE = Table.Columns.Contains("DEALERCODE") ? bllBase.String(dataRow["DEALERCODE"], true) ?? string.Empty : string.Empty,
                    CTEAMLEADERCODE = Table.Columns.Contains("TEAMLEADERCODE") ? bllBase.String(dataRow["TEAMLEADERCODE"], true) ?? string.Empty : string.Empty,
                    CINTRODUCERCODE = Table.Columns.Contains("INTRODUCERCODE") ? bllBase.String(dataRow["INTRODUCERCODE"], true) ?? string.Empty : string.Empty,
                    CRELATIONSHIPCODE = Table.Columns.Contains("RELATIONSHIPCODE") ? bllBase.String(dataRow["RELATIONSHIPCODE"], true) ?? string.Empty : string.Empty,
                    CUCCCLIENTCATEGORY = Table.Columns.Contains("UCCCLIENTCATEGORY") ? bllBase.String(dataRow["UCCCLIENTCATEGORY"], true) ?? string.Empty : string.Empty,
                    CCLIENTCATEGORY = Table.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(dataRow["CCLIENTCATEGORY"], true) ?? string.Empty : string.Empty,
                    CASHGROSSPURCH = bllBase.Double(dataRow["CASHGROSSPURCH"]),
                    DERGROSSPURCH = bllBase.Double(dataRow["DERGROSSPURCH"]),
                    CASHGROSSSALES = bllBase.Double(dataRow["CASHGROSSSALES"]),
                    DERGROSSSALES = bllBase.Double(dataRow["DERGROSSSALES"]),
                    CASHTOTALVOL = bllBase.Double(dataRow["CASHTOTALVOL"]),
                    DERTOTALVOL = bllBase.Double(dataRow["DERTOTALVOL"]),
                    TOTALVOL = bllBase.Double(dataRow["TOTALVOL"]),
                    CASHBROKERAGE = bllBase.Double(dataRow["CASHBROKERAGE"]),
                    DERBROKERAGE = bllBase.Double(dataRow["DERBROKERAGE"]),
                    BROKERAGE = bllBase.Double(dataRow["BROKERAGE"]),
                    CASHVOLPER = bllBase.Double(dataRow["CASHVOLPER"]),
                    DERVOLPER = bllBase.Double(dataRow["DERVOLPER"]),
                    VOLPER = bllBase.Double(dataRow["VOLPER"]),

                    CASHNETBROKERAGE = bllBase.Double(dataRow["CASHNETBROKERAGE"]),
                    CASHNETVOLPER = bllBase.Double(dataRow["CASHNETVOLPER"]),
                    DERNETBROKERAGE = bllBase.Double(dataRow["DERNETBROKERAGE"]),
                    DERNETVOLPER = bllBase.Double(dataRow["DERNETVOLPER"]),
                    NETBROKERAGE = bllBase.Double(dataRow["NETBROKERAGE"]),
                    NETVOLPER = bllBase.Double(dataRow["NETVOLPER"]),
                    NINCLBROK = bllBase.Double(dataRow["NINCLBROK"]),
                    NCASHINCLBROK = bllBase.Double(dataRow["NCASHINCLBROK"]),
                    NDERINCLBROK = bllBase.Double(dataRow["NDERINCLBROK"]),
                    NREFUND = bllBase.Double(dataRow["NREFUND"]),
                    NCASHREFUND = bllBase.Double(dataRow["NCASHREFUND"]),
                    NDERREFUND = bllBase.Double(dataRow["NDERREFUND"]),
                    NCURGROSSPURCH = Table.Columns.Contains("nCurGrossPurch")
                                  ? bllBase.Double(dataRow["nCurGrossPurch"])
                                  : 0,
                    NDERGROSSPURCH = Table.Columns.Contains("nDerGrossPurch")
                        ? bllBase.Double(dataRow["nDerGrossPurch"])
                        : 0,
                    NCURGROSSSALES = Table.Columns.Contains("nCurGrossSales")
                        ? bllBase.Double(dataRow["nCurGrossSales"])
                        : 0,
                    NDERGROSSSALES = Table.Columns.Contains("nDerGrossSales")
                        ? bllBase.Double(dataRow["nDerGrossSales"])
                        : 0,
                    nCashbuybrokerage = Table.Columns.Contains("nCashbuybrokerage")
                        ? bllBase.Int64(dataRow["nCashbuybrokerage"])
                        : 0,
                    nCashSellbrokerage = Table.Columns.Contains("nCashSellbrokerage")
                        ? bllBase.Int64(dataRow["nCashSellbrokerage"])
                        : 0,
                    nFobuybrokerage = Table.Columns.Contains("nFobuybrokerage")
                        ? bllBase.Int64(dataRow["nFobuybrokerage"])
                        : 0,
                    nFoSellbrokerage = Table.Columns.Contains("nFoSellbrokerage")
                        ? bllBase.Int64(dataRow["nFoSellbrokerage"])
                        : 0,
                    nTotalbuybrokerage = Table.Columns.Contains("nTotalbuybrokerage")
                        ? bllBase.Int64(dataRow["nTotalbuybrokerage"])
                        : 0,
                    nTotalsellbrokerage = Table.Columns.Contains("nTotalsellbrokerage")
                        ? bllBase.Int64(dataRow["nTotalsellbrokerage"])
                        : 0,
                };
                // A new instance is built on every call, so a caller can keep or change the result
                // without affecting other mapped rows.
                return _objgetTurnovers;
            }
        }

        private sealed partial class FamilySegmentwiseTurnOverScope
        {
            /// <summary>
            /// Public and settable by the enclosing class, in the same way as
            /// TurnOverRowMapper.Table.
            /// </summary>
            public DataTable Table;
        }
    }
}
