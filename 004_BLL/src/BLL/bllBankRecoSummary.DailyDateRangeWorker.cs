/*
 * Builds one day's bank reconciliation summary for a range of dates. ProcessDate takes an index as
 * an object, so it fits callbacks that pass an object argument. It writes that day's date and
 * table into the shared Dates and Tables arrays at the same index. Every setting comes from
 * Context.Parameters. On failure it writes an error file and rethrows.
 */
using System;
using System.IO;
using DAL;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        private sealed partial class DailyDateRangeWorker
        {
            internal void ProcessDate(object state)
            {
                // The state must be a boxed int; any other type throws here, before the try, so no
                // error file is written.
                int i = (int)state;
                try
                {
                    // The day is the start date plus i days, so index 0 is tdRecouptodate itself
                    // and index 3 is three days later.
                    Dates[i] = Context.Parameters.tdRecouptodate.AddDays(i);
                    // Tables[i] is only assigned if the data call returns, so after an exception
                    // that slot keeps its earlier value while Dates[i] is already set.
                    Tables[i] = new dalBankRecoSummary(Context.Owner.CurrUserObj).BankrecoSummary(Dates[i],
                Convert.ToInt32(Context.Parameters.tnRecomade),
                Context.Parameters.tcOption,
                1,
                Convert.ToInt32(Context.Parameters.tnIncludemarginaccount),
                Convert.ToInt32(Context.Parameters.tnReconciledbalanceonly),
                Convert.ToInt32(Context.Parameters.tnIncludebenmarginaccount),
                Convert.ToDateTime(Context.Parameters.tdMarketdate),
                Convert.ToInt32(Context.Parameters.tnInExAsVal),
                Context.Parameters.tcOperation,
                Context.Parameters.tcReportingexchangecode,
                Convert.ToInt32(Context.Parameters.tnExcludecustodian),
                Context.Parameters.tcReportingexchangesegment,
                Convert.ToInt32(Context.Parameters.tnIncludebentopoolstk),
                Convert.ToDateTime(Context.Parameters.tdBentopoolstartdate),
                Convert.ToDateTime(Context.Parameters.tdBentopoolenddate),
                Convert.ToInt32(Context.Parameters.tnIncludecashcollateral),
                Convert.ToInt32(Context.Parameters.tnIncludeInstclient),
                Convert.ToInt32(Context.Parameters.tnExcludebill),
                Convert.ToInt32(Context.Parameters.tnExcludePro),
                Context.Parameters.tcOtherchargecode,
                Context.Parameters.tcClearingcode,
                Context.Parameters.tcTurnovercode,
                Context.Parameters.tcExchangefilter,
                Convert.ToInt32(Context.Parameters.tnDaytodaypledge),
                Context.Parameters.tcCommodityfirmnumber,
                Context.Parameters.PreFinancialYear,
                Convert.ToInt32(Context.Parameters.tnMg13varfile),
                Convert.ToInt32(Context.Parameters.tnOnlyUccRegistered),
                Convert.ToInt32(Context.Parameters.tnGrossDebtorsCreditors),
                Convert.ToInt32(Context.Parameters.tnIncludeccpledgestocks),
                Convert.ToInt32(Context.Parameters.tnUsevaluedate),
                Convert.ToInt32(Context.Parameters.tnIncludefdbg));
                }
                catch (Exception ex)
                {
                    // The path joins the download folder, the fixed text, the index and
                    // bllBase.getFileName(). For index 2 that is the folder, then
                    // TTErrorBankreco2, then that name and .txt.
                    string msg = string.Format(@"{0}TTErrorBankreco{1}{2}.txt", bllBase.getDownloadPath("", false), i, bllBase.getFileName());
                    // WriteAllText replaces any file already at that path. The file holds the
                    // index and the exception message.
                    File.WriteAllText(msg, string.Format("{0} \r\n{1}", i, ex.Message));
                    // Rethrowing after the file is written lets the caller see the failure too.
                    throw ex;
                }
            }
        }
    }
}
