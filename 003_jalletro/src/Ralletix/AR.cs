/*
 * This runs the GST margin-interest call and hands back two things: the first result table and an
 * output file name. Unlike the calls that pass an empty array, this one names tcOutputfile in the
 * output-name array, sends null under that key, and after the call reads tcOutputfile back from
 * the same DataSet with Ld_Output. The numeric inputs keep their C# types: most are ints and
 * tnInterestAmt is a double.
 */
using System;
using System.Data;
using Ldcommon;

namespace Ralletix
{
    /// <summary>
    /// The AR jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class AR : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable MarginInterestcalculation_gst(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, string tcSeriesCode, string tcClients,
            string tcExchCode, string tcNarr1, string tcNarr2, string tcNarr3, string tcNarr4,
            string tcBranchs, string tcAccountCode, DateTime tdJournal, string tcSatutsoring,
            int tnPreviosdays, int tnClosed, out string tcOutputfile, int tnIgnoreInactive,
            string tcTccgstaccount, string tcTcsgstaccount, string tcTcigstaccount, string tcTcugstaccount,
            int tnTnapplygst, double tnInterestAmt, string tcServicestate, string tcIncomeIntoffsetaccount,
            int tnIncludePeak, string tcInterestFreq)
        {
            // The string tcOutputfile is written three times: in the output-name array, as the key
            // whose value is null, and in the Ld_Output lookup. All three must stay identical, so
            // renaming it in one place means renaming it in all of them.
            DataSet loResult = loLdcommon.Ld_Procedure("MarginInterestcalculation_gst",
                new string[] { "tcOutputfile" }, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tnValue", tnValue, "tcValue", tcValue, "tcSeriesCode", tcSeriesCode, "tcClients", tcClients,
                "tcExchCode", tcExchCode, "tcNarr1", tcNarr1, "tcNarr2", tcNarr2, "tcNarr3", tcNarr3,
                "tcNarr4", tcNarr4, "tcBranchs", tcBranchs, "tcAccountCode", tcAccountCode,
                "tdJournal", tdJournal, "tcSatutsoring", tcSatutsoring, "tnPreviosdays", tnPreviosdays,
                "tnClosed", tnClosed, "tcOutputfile", null, "tnIgnoreInactive", tnIgnoreInactive,
                "tcTccgstaccount", tcTccgstaccount, "tcTcsgstaccount", tcTcsgstaccount,
                "tcTcigstaccount", tcTcigstaccount, "tcTcugstaccount", tcTcugstaccount,
                "tnTnapplygst", tnTnapplygst, "tnInterestAmt", tnInterestAmt,
                "tcServicestate", tcServicestate, "tcIncomeIntoffsetaccount", tcIncomeIntoffsetaccount,
                "tnIncludePeak", tnIncludePeak, "tcInterestFreq", tcInterestFreq);
            // C# requires an out parameter to be set before the method returns normally. Here it
            // is read from loResult, the same DataSet the returned table comes from.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // A detached copy is returned, so the caller gets both the table and tcOutputfile
            // without keeping loResult.
            return loResult.Tables[0].Copy();
        }
    }
}
