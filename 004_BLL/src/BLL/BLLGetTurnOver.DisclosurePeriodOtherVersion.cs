/*
 * Turns the rows of a disclosure-period result table into a list of ClientBiFurcationSC items. The
 * method hands all of its filter and layout arguments to the query call unchanged, then maps each
 * row by column name. Every field is guarded by a check that its column exists, so a table
 * carrying only some of the columns still maps, and absent fields get a default. Text fields end
 * up as empty strings rather than null, amounts as doubles, and the buy and sell brokerage totals
 * as 64-bit integers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Returns one item per row of the query result, in the table's row order; an empty table
        /// gives an empty list, not null. The arguments are not checked or altered here, so any
        /// meaning they carry is decided by the query call.
        /// </summary>
        public List<Model.ClientBiFurcationSC> GetDisclosurePeriod(DateTime? dtFrom, DateTime? dtTo, object nIntBranch, string sSortName, string nReportType, bool bParentsShow, string sGroupby, bool isEquity)
        {
            // The result is used as a DataTable below: its rows are enumerated and its Columns
            // collection is consulted. The whole report therefore depends on the column names this
            // call returns.
            var _dt = this.get.GetDisclosurePeriod(dtFrom, dtTo, nIntBranch, sSortName, nReportType, bParentsShow, sGroupby, isEquity);
            // Each field first checks that its column is present. If a column such as NJOBREFUND
            // is missing, every item gets 0 for it. If CLIENTNAME is missing, every item gets an
            // empty string. When a column exists but the helper returns null, the ?? also yields
            // an empty string, so text fields are never null. OOWNCODE and CLIENTNAME go through
            // StringWithoutTrim, while the other text fields use String. Swapping one helper for
            // the other can change the text those fields carry. The six brokerage fields with buy
            // or sell in their names use Int64 rather than Double, so they default to a 0 of that
            // type. ToList runs the mapping at once, so rows are read before the method returns.
            return _dt.AsEnumerable().Select(x => new Model.ClientBiFurcationSC()
            {
                OOWNCODE = _dt.Columns.Contains("OOWNCODE") ? (bllBase.StringWithoutTrim(x["OOWNCODE"], true) ?? "") : "",
                CLIENTNAME = _dt.Columns.Contains("CLIENTNAME") ? (bllBase.StringWithoutTrim(x["CLIENTNAME"], true) ?? "") : "",
                CEXCHLEVEL = _dt.Columns.Contains("CEXCHLEVEL") ? (bllBase.String(x["CEXCHLEVEL"], true) ?? "") : "",
                CBRANCHCODE = _dt.Columns.Contains("CBRANCHCODE") ? (bllBase.String(x["CBRANCHCODE"], true) ?? "") : "",
                NDELVOL = _dt.Columns.Contains("NDELVOL") ? bllBase.Double(x["NDELVOL"]) : 0,
                NTOTALVOL = _dt.Columns.Contains("NTOTALVOL") ? bllBase.Double(x["NTOTALVOL"]) : 0,
                NBROKERAGE = _dt.Columns.Contains("NBROKERAGE") ? bllBase.Double(x["NBROKERAGE"]) : 0,
                NDELBROK = _dt.Columns.Contains("NDELBROK") ? bllBase.Double(x["NDELBROK"]) : 0,
                NJOBVOL = _dt.Columns.Contains("NJOBVOL") ? bllBase.Double(x["NJOBVOL"]) : 0,
                NFUTVOL = _dt.Columns.Contains("NFUTVOL") ? bllBase.Double(x["NFUTVOL"]) : 0,
                NOPTVOL = _dt.Columns.Contains("NOPTVOL") ? bllBase.Double(x["NOPTVOL"]) : 0,
                NCURFUTVOL = _dt.Columns.Contains("NCURFUTVOL") ? bllBase.Double(x["NCURFUTVOL"]) : 0,
                NCUROPTVOL = _dt.Columns.Contains("NCUROPTVOL") ? bllBase.Double(x["NCUROPTVOL"]) : 0,
                NCURFUTBROK = _dt.Columns.Contains("NCURFUTBROK") ? bllBase.Double(x["NCURFUTBROK"]) : 0,
                NCUROPTBROK = _dt.Columns.Contains("NCUROPTBROK") ? bllBase.Double(x["NCUROPTBROK"]) : 0,
                NFUTBROK = _dt.Columns.Contains("NFUTBROK") ? bllBase.Double(x["NFUTBROK"]) : 0,
                NOPTBROK = _dt.Columns.Contains("NOPTBROK") ? bllBase.Double(x["NOPTBROK"]) : 0,
                NJOBBROK = _dt.Columns.Contains("NJOBBROK") ? bllBase.Double(x["NJOBBROK"]) : 0,
                NCURFUTNETBROK = _dt.Columns.Contains("NCURFUTNETBROK") ? bllBase.Double(x["NCURFUTNETBROK"]) : 0,
                NCUROPTNETBROK = _dt.Columns.Contains("NCUROPTNETBROK") ? bllBase.Double(x["NCUROPTNETBROK"]) : 0,
                NFUTNETBROK = _dt.Columns.Contains("NFUTNETBROK") ? bllBase.Double(x["NFUTNETBROK"]) : 0,
                NOPTNETBROK = _dt.Columns.Contains("NOPTNETBROK") ? bllBase.Double(x["NOPTNETBROK"]) : 0,
                NJOBNETBROK = _dt.Columns.Contains("NJOBNETBROK") ? bllBase.Double(x["NJOBNETBROK"]) : 0,
                NDELNETBROK = _dt.Columns.Contains("NDELNETBROK") ? bllBase.Double(x["NDELNETBROK"]) : 0,
                NJOBPER = _dt.Columns.Contains("NJOBPER") ? bllBase.Double(x["NJOBPER"]) : 0,
                NDELPER = _dt.Columns.Contains("NDELPER") ? bllBase.Double(x["NDELPER"]) : 0,
                NFUTPER = _dt.Columns.Contains("NFUTPER") ? bllBase.Double(x["NFUTPER"]) : 0,
                NOPTPER = _dt.Columns.Contains("NOPTPER") ? bllBase.Double(x["NOPTPER"]) : 0,
                NTOTPER = _dt.Columns.Contains("NTOTPER") ? bllBase.Double(x["NTOTPER"]) : 0,
                NCURFUTPER = _dt.Columns.Contains("NCURFUTPER") ? bllBase.Double(x["NCURFUTPER"]) : 0,
                NCUROPTPER = _dt.Columns.Contains("NCUROPTPER") ? bllBase.Double(x["NCUROPTPER"]) : 0,
                NINCLBROK = _dt.Columns.Contains("NINCLBROK") ? bllBase.Double(x["NINCLBROK"]) : 0,
                NREFUND = _dt.Columns.Contains("NREFUND") ? bllBase.Double(x["NREFUND"]) : 0,
                NJOBREFUND = _dt.Columns.Contains("NJOBREFUND") ? bllBase.Double(x["NJOBREFUND"]) : 0,
                NDELREFUND = _dt.Columns.Contains("NDELREFUND") ? bllBase.Double(x["NDELREFUND"]) : 0,
                NFUTREFUND = _dt.Columns.Contains("NFUTREFUND") ? bllBase.Double(x["NFUTREFUND"]) : 0,
                NOPTREFUND = _dt.Columns.Contains("NOPTREFUND") ? bllBase.Double(x["NOPTREFUND"]) : 0,
                NCURFUTREFUND = _dt.Columns.Contains("NCURFUTREFUND") ? bllBase.Double(x["NCURFUTREFUND"]) : 0,
                NCUROPTREFUND = _dt.Columns.Contains("NCUROPTREFUND") ? bllBase.Double(x["NCUROPTREFUND"]) : 0,
                NNETBROKERAGE = _dt.Columns.Contains("NNETBROKERAGE") ? bllBase.Double(x["NNETBROKERAGE"]) : 0,
                CROCODE = _dt.Columns.Contains("CROCODE") ? (bllBase.String(x["CROCODE"], true) ?? "") : "",
                CZOCODE = _dt.Columns.Contains("CZOCODE") ? (bllBase.String(x["CZOCODE"], true) ?? "") : "",
                CRONAME = _dt.Columns.Contains("CRONAME") ? (bllBase.String(x["CRONAME"], true) ?? "") : "",
                CZONAME = _dt.Columns.Contains("CZONAME") ? (bllBase.String(x["CZONAME"], true) ?? "") : "",
                CBRANCHNAME = _dt.Columns.Contains("CBRANCHNAME") ? (bllBase.String(x["CBRANCHNAME"], true) ?? "") : "",
                nCashbuybrokerage = _dt.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(x["nCashbuybrokerage"]) : 0,
                nCashSellbrokerage = _dt.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(x["nCashSellbrokerage"]) : 0,
                nFobuybrokerage = _dt.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(x["nFobuybrokerage"]) : 0,
                nFoSellbrokerage = _dt.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(x["nFoSellbrokerage"]) : 0,
                nTotalbuybrokerage = _dt.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(x["nTotalbuybrokerage"]) : 0,
                nTotalsellbrokerage = _dt.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(x["nTotalsellbrokerage"]) : 0,
            }).ToList();
        }
    }

}
