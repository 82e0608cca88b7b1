/*
 * Turns the turnover table from the data layer into a list of getTurnOver objects, one per row, in
 * table order. The text columns and the later rank and brokerage-split columns are optional: if
 * the table lacks one, that field gets an empty string or zero. The money and volume columns from
 * GROSSPURCH to NDERBROKERAGE are read without that check, so the table must carry every one of
 * them.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Passes dt to the data layer unchanged, including the null default. An empty table yields
        /// an empty list. ToList runs the lazy projection before returning, so every row is read
        /// inside this call.
        /// </summary>
        public List<getTurnOver> GetTurnOvers(DateTime? dt = null)
        {
            DataTable dataTable = new DataTable();
            // The table returned here replaces the one created above, and its set of columns
            // decides which optional fields below get real values.
            dataTable = dal.dalGetTurnOver.GetTurnOvers(dt);

            return dataTable.AsEnumerable().Select<DataRow, getTurnOver>(row =>
            {
                getTurnOver getTurnOver = new getTurnOver();
                // Columns.Contains is checked again for each field on each row. A missing column
                // gives "", and the ?? also turns a null conversion result into "".
                getTurnOver.CROCODE = !dataTable.Columns.Contains("CROCODE") ? "" : (bllBase.StringWithoutTrim(row["CROCODE"], true) ?? "");
                getTurnOver.CRONAME = !dataTable.Columns.Contains("CRONAME") ? "" : (bllBase.StringWithoutTrim(row["CRONAME"], true) ?? "");
                // CLIENTNAME is read from the CRONAME column, so here it always holds the same
                // value as CRONAME.
                getTurnOver.CLIENTNAME = !dataTable.Columns.Contains("CRONAME") ? "" : (bllBase.StringWithoutTrim(row["CRONAME"], true) ?? "");
                getTurnOver.CZOCODE = !dataTable.Columns.Contains("CZOCODE") ? "" : (bllBase.String(row["CZOCODE"], true) ?? "");
                getTurnOver.CZONAME = !dataTable.Columns.Contains("CZONAME") ? "" : (bllBase.String(row["CZONAME"], true) ?? "");
                getTurnOver.CEXCHLEVEL = !dataTable.Columns.Contains("CEXCHLEVEL") ? "" : (bllBase.String(row["CEXCHLEVEL"], true) ?? "");
                getTurnOver.CUCCCLIENTCATEGORY = !dataTable.Columns.Contains("CUCCCLIENTCATEGORY") ? "" : (bllBase.String(row["CUCCCLIENTCATEGORY"], true) ?? "");
                getTurnOver.CCLIENTCATEGORY = !dataTable.Columns.Contains("CCLIENTCATEGORY") ? "" : (bllBase.String(row["CCLIENTCATEGORY"], true) ?? "");
                // From here through NDERBROKERAGE the row indexer is used with no column check. If
                // any of these columns is absent, DataRow throws ArgumentException and the whole
                // call fails with no partial list.
                getTurnOver.GROSSPURCH = bllBase.Double(row["GROSSPURCH"]);
                getTurnOver.GROSSSALES = bllBase.Double(row["GROSSSALES"]);
                getTurnOver.TOTALVOL = bllBase.Double(row["TOTALVOL"]);
                getTurnOver.BROKERAGE = bllBase.Double(row["BROKERAGE"]);
                getTurnOver.VOLPER = bllBase.Double(row["VOLPER"]);
                getTurnOver.NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]);
                getTurnOver.NETVOLPER = bllBase.Double(row["NETVOLPER"]);
                getTurnOver.NETPSVALUE = bllBase.Double(row["NETPSVALUE"]);
                getTurnOver.NTURNPIE = bllBase.Double(row["NTURNPIE"]);
                getTurnOver.NGROSSBRKPIE = bllBase.Double(row["NGROSSBRKPIE"]);
                getTurnOver.NNETBRKPIE = bllBase.Double(row["NNETBRKPIE"]);
                getTurnOver.NINCLBROK = bllBase.Double(row["NINCLBROK"]);
                getTurnOver.NREFUND = bllBase.Double(row["NREFUND"]);
                getTurnOver.NCURGROSSPURCH = bllBase.Double(row["NCURGROSSPURCH"]);
                getTurnOver.NDERGROSSPURCH = bllBase.Double(row["NDERGROSSPURCH"]);
                getTurnOver.NCURGROSSSALES = bllBase.Double(row["NCURGROSSSALES"]);
                getTurnOver.NDERGROSSSALES = bllBase.Double(row["NDERGROSSSALES"]);
                getTurnOver.NCURTOTALVOL = bllBase.Double(row["NCURTOTALVOL"]);
                getTurnOver.NDERTOTALVOL = bllBase.Double(row["NDERTOTALVOL"]);
                getTurnOver.NCURNETPSVALUE = bllBase.Double(row["NCURNETPSVALUE"]);
                getTurnOver.NDERNETPSVALUE = bllBase.Double(row["NDERNETPSVALUE"]);
                getTurnOver.NCURRBROKERAGE = bllBase.Double(row["NCURRBROKERAGE"]);
                getTurnOver.NDERBROKERAGE = bllBase.Double(row["NDERBROKERAGE"]);
                // A rank column that is absent falls back to 0L, so a zero rank can mean either a
                // stored zero or a missing column.
                getTurnOver.nGrossBrokrank = dataTable.Columns.Contains("nGrossBrokrank") ? bllBase.Int64(row["nGrossBrokrank"]) : 0L;
                getTurnOver.nNetBrokrank = dataTable.Columns.Contains("nNetBrokrank") ? bllBase.Int64(row["nNetBrokrank"]) : 0L;
                getTurnOver.nTurnrank = dataTable.Columns.Contains("nTurnrank") ? bllBase.Int64(row["nTurnrank"]) : 0L;
                getTurnOver.NOTHERINCOME = dataTable.Columns.Contains("NOTHERINCOME") ? bllBase.Double(row["NOTHERINCOME"]) : 0.0;
                // The cash, F&O and total buy and sell brokerage values are converted with Int64,
                // unlike the Double brokerage fields above, and each defaults to 0L when its
                // column is absent.
                getTurnOver.nCashbuybrokerage = dataTable.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0L;
                getTurnOver.nCashSellbrokerage = dataTable.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0L;
                getTurnOver.nFobuybrokerage = dataTable.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0L;
                getTurnOver.nFoSellbrokerage = dataTable.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0L;
                getTurnOver.nTotalbuybrokerage = dataTable.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0L;
                getTurnOver.nTotalsellbrokerage = dataTable.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0L;
                // A new object is built for each row, so no state is shared between list entries.
                return getTurnOver;
            }).ToList<getTurnOver>();
        }

    }
}
