/*
 * Turns a turnover result table into a list of Model.getTurnOver objects, one per row and in the
 * table's row order. Values are converted through the bllBase helpers. Optional columns are looked
 * up with Columns.Contains first and fall back to 0 or an empty string when absent. Required
 * columns are read straight from the row, so the table must carry them. The whole list is built at
 * once, and the table is not kept afterwards.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Returns a new list on each call. An empty table yields an empty list without any column
        /// being checked or read, since both the Contains tests and the row reads run only inside
        /// the per-row projection.
        /// </summary>
        public List<Model.getTurnOver> GetTurnOver(DataTable TurnOverData)
        {
            // ToList runs the query at once, so a missing required column, such as NGROSSPURCH or
            // NBROKERAGE, throws from the DataRow indexer here rather than later when the caller
            // walks the list.
            return (from r in TurnOverData.AsEnumerable()
                    select new Model.getTurnOver
                    {
                        // Each Contains test repeats for every row. The Int64 fields, including
                        // the buy and sell brokerage splits further down, default to 0 when their
                        // column is absent. For string fields, a null from the helper also becomes
                        // an empty string through ??. CZONAME and CLIENTNAME are both filled from
                        // the same C_GENERATEDBY value.
                        nGrossBrokrank = TurnOverData.Columns.Contains("NGROSSBRKRANK") ? bllBase.Int64(r["NGROSSBRKRANK"]) : 0,
                        nNetBrokrank = TurnOverData.Columns.Contains("NETBROKRANK") ? bllBase.Int64(r["NETBROKRANK"]) : 0,
                        nTurnrank = TurnOverData.Columns.Contains("NTURNRANK") ? bllBase.Int64(r["NTURNRANK"]) : 0,
                        CZOCODE = TurnOverData.Columns.Contains("C_ZONECODE") ? (bllBase.StringWithoutTrim(r["C_ZONECODE"], true) ?? "") : "",
                        CZONAME = (TurnOverData.Columns.Contains("C_GENERATEDBY") ? (bllBase.StringWithoutTrim(r["C_GENERATEDBY"], true) ?? "") : ""),
                        CLIENTNAME = (TurnOverData.Columns.Contains("C_GENERATEDBY") ? (bllBase.StringWithoutTrim(r["C_GENERATEDBY"], true) ?? "") : ""),
                        CEXCHLEVEL = (TurnOverData.Columns.Contains("CEXCHLEVEL") ? (bllBase.String(r["CEXCHLEVEL"], true) ?? "") : ""),
                        CUCCCLIENTCATEGORY = (TurnOverData.Columns.Contains("CUCCCLIENTCATEGORY") ? (bllBase.String(r["CUCCCLIENTCATEGORY"], true) ?? "") : ""),
                        CCLIENTCATEGORY = (TurnOverData.Columns.Contains("CCLIENTCATEGORY") ? (bllBase.String(r["CCLIENTCATEGORY"], true) ?? "") : ""),
                        GROSSPURCH = bllBase.Double(r["NGROSSPURCH"]),
                        GROSSSALES = bllBase.Double(r["NGROSSSALES"]),
                        TOTALVOL = bllBase.Double(r["NTOTALVOL"]),
                        BROKERAGE = bllBase.Double(r["NBROKERAGE"]),
                        VOLPER = bllBase.Double(r["NVOLPER"]),
                        NETBROKERAGE = bllBase.Double(r["NNETBROKERAGE"]),
                        NETVOLPER = bllBase.Double(r["NNETVOLPER"]),
                        NETPSVALUE = bllBase.Double(r["NNETPSVALUE"]),
                        NTURNPIE = bllBase.Double(r["NTURNPIE"]),
                        NGROSSBRKPIE = bllBase.Double(r["NGROSSBRKPIE"]),
                        NNETBRKPIE = bllBase.Double(r["NNETBRKPIE"]),
                        NINCLBROK = bllBase.Double(r["NINCLBROK"]),
                        NREFUND = bllBase.Double(r["NREFUND"]),
                        NCURGROSSPURCH = bllBase.Double(r["NCURGROSSPURCH"]),
                        NDERGROSSPURCH = bllBase.Double(r["NDERGROSSPURCH"]),
                        NCURGROSSSALES = bllBase.Double(r["NCURGROSSSALES"]),
                        NDERGROSSSALES = bllBase.Double(r["NDERGROSSSALES"]),
                        NCURTOTALVOL = bllBase.Double(r["NCURTOTALVOL"]),
                        NDERTOTALVOL = bllBase.Double(r["NDERTOTALVOL"]),
                        NCURNETPSVALUE = bllBase.Double(r["NCURNETPSVALUE"]),
                        NDERNETPSVALUE = bllBase.Double(r["NDERNETPSVALUE"]),
                        NCURRBROKERAGE = bllBase.Double(r["NCURRBROKERAGE"]),
                        NOTHERINCOME = TurnOverData.Columns.Contains("NOTHERINCOME") ? bllBase.Double(r["NOTHERINCOME"]) : 0,
                        NDERBROKERAGE = bllBase.Double(r["NDERBROKERAGE"]),
                        nCashbuybrokerage = TurnOverData.Columns.Contains("NCASHBUYBROKERAGE") ? bllBase.Int64(r["NCASHBUYBROKERAGE"]) : 0,
                        nCashSellbrokerage = TurnOverData.Columns.Contains("NCASHSELLBROKERAGE") ? bllBase.Int64(r["NCASHSELLBROKERAGE"]) : 0,
                        nFobuybrokerage = TurnOverData.Columns.Contains("NFOBUYBROKERAGE") ? bllBase.Int64(r["NFOBUYBROKERAGE"]) : 0,
                        nFoSellbrokerage = TurnOverData.Columns.Contains("NFOSELLBROKERAGE") ? bllBase.Int64(r["NFOSELLBROKERAGE"]) : 0,
                        nTotalbuybrokerage = TurnOverData.Columns.Contains("NTOTALBUYBROKERAGE") ? bllBase.Int64(r["NTOTALBUYBROKERAGE"]) : 0,
                        nTotalsellbrokerage = TurnOverData.Columns.Contains("NTOTALSELLBROKERAGE") ? bllBase.Int64(r["NTOTALSELLBROKERAGE"]) : 0,

                    }).ToList();
        }
    }
}
