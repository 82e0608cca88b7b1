/*
 * Converts one row of a branch-wise turnover result table into a Model.getTurnOver object. The
 * scope holds the DataTable whose schema is checked, and MapTurnOver is called with rows of that
 * table, so Table has to be assigned before any mapping. Text columns and a set of rank and
 * brokerage columns are optional and fall back to empty strings or zero. The gross, volume and
 * brokerage amounts are read without any schema check. All values pass through bllBase conversion
 * helpers.
 */
using System;
using System.Linq;
using System.Data;
using DAL;

namespace BLL
{
    public partial class BLLGetTurnOver:BllDisposable
    {
        /// <summary>
        /// Pairs a table with its row mapper, so the column-presence checks are made against the
        /// same table the rows come from.
        /// </summary>
        private sealed class BranchwiseTurnOverScope
        {
            /// <summary>
            /// Schema source for MapTurnOver. If it is left null, the first Columns.Contains call
            /// throws NullReferenceException. Rows passed in are expected to belong to this table,
            /// since column names are looked up here but read from the row.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds the result field by field. Each ...Item local is just another reference to
            /// the same turnOver instance, so every assignment lands on the one returned object.
            /// </summary>
            internal Model.getTurnOver MapTurnOver(DataRow row)
            {
                Model.getTurnOver turnOver = new Model.getTurnOver();
                Model.getTurnOver ownCodeItem = turnOver;
                string ownCode;
                // A missing GenCode column gives OOWNCODE an empty string rather than failing. For
                // example, a result set without codes still maps, with OOWNCODE set to "".
                if (!Table.Columns.Contains("GenCode"))
                {
                    ownCode = "";
                }
                else
                {
                    DataColumn column = Table.Columns["GenCode"];
                    // Unlike the other text fields, this one uses StringWithoutTrim. The ?? ""
                    // turns a null from the helper into an empty string, so OOWNCODE never holds
                    // null.
                    ownCode= bllBase.StringWithoutTrim(row[column.ColumnName], true) ?? "";
                }
                ownCodeItem.OOWNCODE = ownCode;
                Model.getTurnOver clientNameItem = turnOver;
                string clientName;
                if (!Table.Columns.Contains("ClientName"))
                {
                    clientName = "";
                }
                else
                {
                    DataColumn column = Table.Columns["ClientName"];
                    // Follows the same pattern as the code column. The column is found in Table,
                    // the row is indexed by that column's own name, and a null from bllBase.String
                    // becomes "".
                    clientName= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                clientNameItem.CLIENTNAME = clientName;
                Model.getTurnOver exchLevelItem = turnOver;
                string exchLevel;
                if (!Table.Columns.Contains("ExchLevel"))
                {
                    exchLevel = "";
                }
                else
                {
                    DataColumn column = Table.Columns["ExchLevel"];
                    exchLevel= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                exchLevelItem.CEXCHLEVEL = exchLevel;
                Model.getTurnOver roCodeItem = turnOver;
                string roCode;
                if (!Table.Columns.Contains("SecCode"))
                {
                    roCode = "";
                }
                else
                {
                    DataColumn column = Table.Columns["SecCode"];
                    roCode= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                roCodeItem.CROCODE = roCode;
                Model.getTurnOver roNameItem = turnOver;
                string roName;
                if (!Table.Columns.Contains("SecName"))
                {
                    roName = "";
                }
                else
                {
                    DataColumn column = Table.Columns["SecName"];
                    roName= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                roNameItem.CRONAME = roName;
                Model.getTurnOver zoneCodeItem = turnOver;
                string zoneCode;
                if (!Table.Columns.Contains("ZoneCode"))
                {
                    zoneCode = "";
                }
                else
                {
                    DataColumn column = Table.Columns["ZoneCode"];
                    zoneCode= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                zoneCodeItem.CZOCODE = zoneCode;
                Model.getTurnOver zoneNameItem = turnOver;
                string zoneName;
                if (!Table.Columns.Contains("ZoneName"))
                {
                    zoneName = "";
                }
                else
                {
                    DataColumn column = Table.Columns["ZoneName"];
                    zoneName= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                zoneNameItem.CZONAME = zoneName;
                Model.getTurnOver uccCategoryItem = turnOver;
                string uccCategory;
                if (!Table.Columns.Contains("Category"))
                {
                    uccCategory = "";
                }
                else
                {
                    DataColumn column = Table.Columns["Category"];
                    uccCategory= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                uccCategoryItem.CUCCCLIENTCATEGORY = uccCategory;
                Model.getTurnOver clientCategoryItem = turnOver;
                string clientCategory;
                if (!Table.Columns.Contains("ccClientCategory"))
                {
                    clientCategory = "";
                }
                else
                {
                    DataColumn column = Table.Columns["ccClientCategory"];
                    clientCategory= bllBase.String(row[column.ColumnName], true) ?? "";
                }
                clientCategoryItem.CCLIENTCATEGORY = clientCategory;
                // OtherIncome is optional and defaults to 0.0 when the table has no such column.
                turnOver.NOTHERINCOME = (Table.Columns.Contains("OtherIncome") ? bllBase.Double(row["OtherIncome"]) : 0.0);
                // From here on, the amount columns are indexed without a Contains check. A table
                // missing any of them makes the DataRow indexer throw ArgumentException, and no
                // object is returned.
                turnOver.GROSSPURCH = bllBase.Double(row["GrossBuy"]);
                turnOver.GROSSSALES = bllBase.Double(row["GrossSell"]);
                turnOver.TOTALVOL = bllBase.Double(row["TotalVol"]);
                turnOver.NETPSVALUE = bllBase.Double(row["NetPSValue"]);
                turnOver.BROKERAGE = bllBase.Double(row["Brokerage"]);
                turnOver.VOLPER = bllBase.Double(row["VolPer"]);
                turnOver.NETBROKERAGE = bllBase.Double(row["NetBrokerage"]);
                turnOver.NETVOLPER = bllBase.Double(row["NetVolPer"]);
                turnOver.NTURNPIE = bllBase.Double(row["nTurnpie"]);
                turnOver.NGROSSBRKPIE = bllBase.Double(row["nGrossBrkpie"]);
                turnOver.NNETBRKPIE = bllBase.Double(row["nNetBrkpie"]);
                turnOver.NINCLBROK = bllBase.Double(row["nIncludeBrok"]);
                turnOver.NREFUND = bllBase.Double(row["nNRecTypeRefund"]);
                turnOver.NCURGROSSPURCH = bllBase.Double(row["nCURGrossPurch"]);
                turnOver.NDERGROSSPURCH = bllBase.Double(row["nDERSGrossPurch"]);
                turnOver.NCURGROSSSALES = bllBase.Double(row["nCURGrossSales"]);
                turnOver.NDERGROSSSALES = bllBase.Double(row["nDERSGrossSales"]);
                turnOver.NCURTOTALVOL = bllBase.Double(row["nCURTotalVol"]);
                turnOver.NDERTOTALVOL = bllBase.Double(row["nDERTotalVol"]);
                turnOver.NCURNETPSVALUE = bllBase.Double(row["nCURNetPSValue"]);
                turnOver.NDERNETPSVALUE = bllBase.Double(row["nDERNetPSValue"]);
                turnOver.NCURRBROKERAGE = bllBase.Double(row["nCURRBrokerage"]);
                // Rank columns are optional, are read through bllBase.Int64 and default to 0 when
                // absent. For example, a table that has nTurnrank but no nGrossBrokrank yields
                // nTurnrank from the row and nGrossBrokrank as 0.
                turnOver.nGrossBrokrank = (Table.Columns.Contains("nGrossBrokrank") ? bllBase.Int64(row["nGrossBrokrank"]) : 0L);
                turnOver.nNetBrokrank = (Table.Columns.Contains("nNetBrokrank") ? bllBase.Int64(row["nNetBrokrank"]) : 0L);
                turnOver.nTurnrank = (Table.Columns.Contains("nTurnrank") ? bllBase.Int64(row["nTurnrank"]) : 0L);
                // nDERRBrokerage sits among the optional columns but is read unconditionally, like
                // the amounts above, so its absence throws.
                turnOver.NDERBROKERAGE = bllBase.Double(row["nDERRBrokerage"]);
                // The Cash, Fo and Total buy and sell brokerage columns are likewise optional and
                // read as Int64, so absent columns leave these fields at 0.
                turnOver.nCashbuybrokerage = (Table.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0L);
                turnOver.nCashSellbrokerage = (Table.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0L);
                turnOver.nFobuybrokerage = (Table.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0L);
                turnOver.nFoSellbrokerage = (Table.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0L);
                turnOver.nTotalbuybrokerage = (Table.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0L);
                turnOver.nTotalsellbrokerage = (Table.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0L);
                // Every text field on the returned object is a non-null string, and every optional
                // numeric field holds either the row value or zero.
                return turnOver;
            }
        }
    }
}
