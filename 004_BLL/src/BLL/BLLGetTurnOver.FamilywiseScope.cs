/*
 * Turns one row of a familywise turnover DataTable into a Model.getTurnOver object. MapRow checks
 * the scope's Table schema for each optional column and fills in an empty string or zero when that
 * column is missing. Columns it reads without a check must exist in every table passed in.
 * TableHolder only carries a DataTable reference.
 */
using System;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {

        private sealed partial class FamilywiseTurnOverScope
        {
            /// <summary>
            /// Builds a fresh object for each row. Column-presence checks run against the scope's
            /// Table, not against row.Table, so the row must come from a table with the same
            /// schema. The checks are repeated on every call. Text columns go through
            /// bllBase.StringWithoutTrim or bllBase.String, and any null result is turned into ""
            /// with ??, so text fields are never null. For example, a table with no NOTHERINCOME
            /// column gives NOTHERINCOME = 0 instead of an indexer error. The three PIE columns are
            /// also passed through Format4Number with 4. The rank and per-segment brokerage columns
            /// are read through bllBase.Int64.
            /// </summary>
            internal Model.getTurnOver MapRow(DataRow row)
            {
                // GROSSPURCH through NDERBROKERAGE, plus NINCLBROK and NREFUND, are indexed
                // directly with no Columns.Contains check. If any of them is missing, the DataRow
                // indexer throws ArgumentException and the whole mapping fails.
                return new Model.getTurnOver()
                {
                    OOWNCODE = Table.Columns.Contains("OWNCODE") ? bllBase.StringWithoutTrim(row["OWNCODE"], true) ?? "" : "",
                    CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) ?? "" : "",
                    CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) ?? "" : "",
                    CEXCHLEVEL = Table.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "",
                    CUCCCLIENTCATEGORY = Table.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(row["CUCCCLIENTCATEGORY"], true) ?? "" : "",
                    CCLIENTCATEGORY = Table.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(row["CCLIENTCATEGORY"], true) ?? "" : "",
                    GROSSPURCH = bllBase.Double(row["GROSSPURCH"]),
                    GROSSSALES = bllBase.Double(row["GROSSSALES"]),
                    TOTALVOL = bllBase.Double(row["TOTALVOL"]),
                    NETPSVALUE = bllBase.Double(row["NETPSVALUE"]),
                    BROKERAGE = bllBase.Double(row["BROKERAGE"]),
                    VOLPER = bllBase.Double(row["VOLPER"]),
                    NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]),
                    NETVOLPER = bllBase.Double(row["NETVOLPER"]),
                    NTURNPIE = Table.Columns.Contains("NTURNPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NTURNPIE"]), 4) : 0,
                    NGROSSBRKPIE = Table.Columns.Contains("NGROSSBRKPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NGROSSBRKPIE"]), 4) : 0,
                    NNETBRKPIE = Table.Columns.Contains("NNETBRKPIE") ? BLLGetTurnOver.Format4Number(bllBase.Double(row["NNETBRKPIE"]), 4) : 0,
                    NINCLBROK = bllBase.Double(row["NINCLBROK"]),
                    NREFUND = bllBase.Double(row["NREFUND"]),
                    NCURGROSSPURCH = bllBase.Double(row["NCURGROSSPURCH"]),
                    NDERGROSSPURCH = bllBase.Double(row["NDERGROSSPURCH"]),
                    NCURGROSSSALES = bllBase.Double(row["NCURGROSSSALES"]),
                    NDERGROSSSALES = bllBase.Double(row["NDERGROSSSALES"]),
                    NCURTOTALVOL = bllBase.Double(row["NCURTOTALVOL"]),
                    NDERTOTALVOL = bllBase.Double(row["NDERTOTALVOL"]),
                    NCURNETPSVALUE = bllBase.Double(row["NCURNETPSVALUE"]),
                    NDERNETPSVALUE = bllBase.Double(row["NDERNETPSVALUE"]),
                    NCURRBROKERAGE = bllBase.Double(row["NCURRBROKERAGE"]),
                    NDERBROKERAGE = bllBase.Double(row["NDERBROKERAGE"]),
                    NOTHERINCOME = Table.Columns.Contains("NOTHERINCOME") ? bllBase.Double(row["NOTHERINCOME"]) : 0,
                    nGrossBrokrank = Table.Columns.Contains("nGrossBrokrank") ? bllBase.Int64(row["nGrossBrokrank"]) : 0,
                    nNetBrokrank = Table.Columns.Contains("nNetBrokrank") ? bllBase.Int64(row["nNetBrokrank"]) : 0,
                    nTurnrank = Table.Columns.Contains("nTurnrank") ? bllBase.Int64(row["nTurnrank"]) : 0,
                    nCashbuybrokerage = Table.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0,
                    nCashSellbrokerage = Table.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0,
                    nFobuybrokerage = Table.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0,
                    nFoSellbrokerage = Table.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0,
                    nTotalbuybrokerage = Table.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0,
                    nTotalsellbrokerage = Table.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0
                };
            }
        }

        private sealed partial class TableHolder
        {
            /// <summary>
            /// A public field with no initializer. It stays null until a caller assigns it, so it
            /// must be set before anything reads it.
            /// </summary>
            public DataTable Table;
        }
    }
}
