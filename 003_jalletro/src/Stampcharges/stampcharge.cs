/*
 * Wraps four stampcharge database procedures as DataTable calls on a caller-supplied
 * ldclasslibrary session. Each method packs its arguments as alternating name and value pairs and
 * runs them through Ld_Procedure. It then returns a detached copy of the first table of the reply.
 * Only statestampchargesjv also reads an output value back.
 */
using System;
using System.Data;
using Ldcommon;

namespace Stampcharges
{
    /// <summary>
    /// The stampcharge jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class stampcharge : IDisposable
    {
        /// <summary>
        /// Dispose only suppresses finalization for this object and releases no resource of its
        /// own.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable StampVerification(int tnValue, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            // Arguments go as name, value pairs in this order. The empty string array is the slot
            // where statestampchargesjv names its output value, so nothing is read back here.
            DataSet loResult = loLdcommon.Ld_Procedure("StampVerification", new string[0], "tnValue", tnValue,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            // Tables[0] is the first result table. Copy gives the caller a new DataTable with the
            // same columns and rows, detached from loResult. A reply with no table at all makes
            // Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        public DataTable Stampcharges(int tnAngleSelection, int tnEntireExchange, string tcExchange,
            string tcStateselection, DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            int tnBondstampcharges, int tnIncludeauction)
        {
            // loLdcommon is the session the call runs on and is not sent as a value. Every other
            // argument is sent under the string placed before it.
            DataSet loResult = loLdcommon.Ld_Procedure("Stampcharges", new string[0],
                "tnAngleSelection", tnAngleSelection, "tnEntireExchange", tnEntireExchange,
                "tcExchange", tcExchange, "tcStateselection", tcStateselection, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnBondstampcharges", tnBondstampcharges,
                "tnIncludeauction", tnIncludeauction);
            return loResult.Tables[0].Copy();
        }

        public DataTable StateStampduty(string tcExchCode, ldclasslibrary loLdcommon)
        {
            // Only the exchange code is sent.
            DataSet loResult = loLdcommon.Ld_Procedure("StateStampduty", new string[0],
                "tcExchCode", tcExchCode);
            return loResult.Tables[0].Copy();
        }

        public DataTable statestampchargesjv(DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon, int tnDatasessionid, string tcValue, string tcSeriescode,
            string tcSeriestag, int tnEntireexchange, string tcExchcode, string tcExchangeoperation,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, DateTime tdJournaldate, out string tcOutputfile, int tnAngleselection,
            int tnBondstampcharges, int tnIncludeauction)
        {
            // tcOutputfile appears both in the name array and among the pairs, where its value is
            // null. After the call, its value is taken from loResult by Ld_Output.
            DataSet loResult = loLdcommon.Ld_Procedure("statestampchargesjv", new string[] { "tcOutputfile" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnDatasessionid", tnDatasessionid,
                "tcValue", tcValue, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tnEntireexchange", tnEntireexchange, "tcExchcode", tcExchcode,
                "tcExchangeoperation", tcExchangeoperation, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tdJournaldate", tdJournaldate, "tcOutputfile", null,
                "tnAngleselection", tnAngleselection, "tnBondstampcharges", tnBondstampcharges,
                "tnIncludeauction", tnIncludeauction);
            // C# requires the out parameter to be assigned before returning, so it is read before
            // the table copy. If reading it throws, no table is returned.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }
    }
}
