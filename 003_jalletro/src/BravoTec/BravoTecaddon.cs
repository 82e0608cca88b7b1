/*
 * Wraps two interest procedures. Each packs its arguments into one Ld_Procedure call on the
 * session given and reads back any output parameter named in the array. It returns the first
 * answer table as a detached copy, and Interestcalculation_gst also hands out the second table
 * through an out parameter. The class keeps no state, so calls are independent.
 */
using System;
using System.Data;
using Ldcommon;

namespace BravoTec
{
    /// <summary>
    /// The BravoTecaddon jobs DAL runs (DALInterestCalc's sub-broker interest run): each hands its values to
    /// the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class BravoTecaddon : IDisposable
    {
        /// <summary>
        /// Releases nothing itself and only suppresses finalization. Sessions are supplied per call
        /// and are not owned by the instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls a procedure under the same name that Belrera.Interestcalculation_gst uses, but
        /// with a different list of parameter names, so the two must not be treated as
        /// interchangeable. tcOutputfile is out and unassigned on entry, which is why its slot
        /// below carries null.
        /// </summary>
        public DataTable Interestcalculation_gst(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, string tcSeriesCode, string tcClients,
            string tcExchCode, string tcNarr1, string tcNarr2, string tcNarr3, string tcNarr4,
            string tcBranchs, string tcAccountCode, DateTime tdJournal, string tcSatutsoring,
            int tnPreviosdays, int tnClosed, out string tcOutputfile, int tnIgnoreInactive,
            string tcTccgstaccount, string tcTcsgstaccount, string tcTcigstaccount, string tcTcugstaccount,
            int tnTnapplygst, double tnInterestAmt, string tcServicestate, string tcIncomeIntoffsetaccount,
            int tnIncludePeak, out DataTable toTblClient)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Interestcalculation_gst",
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
                "tnIncludePeak", tnIncludePeak);
            // Reads the output value by the name declared in the array. C# requires this
            // assignment before the method returns normally.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // Picks the second answer table by position for toTblClient, so the procedure must
            // answer with the client set at index 1.
            toTblClient = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Declares no output parameters: the arguments go out under their own names, with tnValue9
        /// and tnValue10 as doubles. Only the first answer table returns, copied free of its
        /// DataSet.
        /// </summary>
        public DataTable Interestdigitalclifilter(DateTime tdStartDate, ldclasslibrary loLdcommon,
            int tnValue, int tnValue2, string tcValue, string tcValue2, string tcValue3, string tcValue4,
            int tnValue3, int tnValue4, ldclasslibrary loLdcommon2, string tcValue5, string tcValue6,
            int tnValue5, int tnValue6, int tnValue7, int tnValue8, double tnValue9, double tnValue10,
            string tcValue7, int tnValue11, string tcValue8)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Interestdigitalclifilter", new string[0],
                "tdStartDate", tdStartDate, "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue,
                "tcValue2", tcValue2, "tcValue3", tcValue3, "tcValue4", tcValue4, "tnValue3", tnValue3,
                "tnValue4", tnValue4, "tcValue5", tcValue5, "tcValue6", tcValue6, "tnValue5", tnValue5,
                "tnValue6", tnValue6, "tnValue7", tnValue7, "tnValue8", tnValue8, "tnValue9", tnValue9,
                "tnValue10", tnValue10, "tcValue7", tcValue7, "tnValue11", tnValue11, "tcValue8", tcValue8);
            return loResult.Tables[0].Copy();
        }
    }
}
