/*
 * Runs three portfolio-export procedures on the ldclasslibrary session that each caller passes in,
 * and shapes each answer for that caller. The export returns its first result table and also
 * rewrites the caller's output-file name from the procedure's output. The update reports success
 * as a flag read from the session's message, and the client list returns its first table. No
 * method keeps state between calls.
 */
using System;
using System.Data;
using Ldcommon;

namespace portexport
{
    /// <summary>
    /// The portexport jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class portexport : IDisposable
    {
        /// <summary>
        /// Releases nothing itself and only stops finalization, so any session passed to the
        /// methods stays as it was.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Portfolioexport(DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, string tcClientFilter, string tcSegment, ref string tcOutputFile,
            int tnAngleSelection, string tcFilePath, int tnEntireProduct, string tcProduct,
            int tnExportTerminal, int tnOnlynbfc, int tnEntirebranch, string tcBranchfilter, int tnIncludebf)
        {
            // The string array names tcOutputFile as the one value read back after the call. Every
            // other name/value pair is only passed in.
            DataSet loResult = loLdcommon.Ld_Procedure("Portfolioexport", new string[] { "tcOutputFile" },
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcClientFilter", tcClientFilter,
                "tcSegment", tcSegment, "tcOutputFile", tcOutputFile, "tnAngleSelection", tnAngleSelection,
                "tcFilePath", tcFilePath, "tnEntireProduct", tnEntireProduct, "tcProduct", tcProduct,
                "tnExportTerminal", tnExportTerminal, "tnOnlynbfc", tnOnlynbfc,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter, "tnIncludebf", tnIncludebf);
            // The ref argument is overwritten with the procedure's output value, so the name sent
            // in may differ from the one returned.
            tcOutputFile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputFile");
            // Copy gives a table that belongs to no DataSet, so the caller may change it or add it
            // to another set.
            return loResult.Tables[0].Copy();
        }

        public bool UpdatePortfoliodetails(ldclasslibrary loLdcommon, string tcClientFilter, bool tlIstextfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdatePortfoliodetails", new string[0],
                "tcClientFilter", tcClientFilter, "tlIstextfile", tlIstextfile);
            // The returned DataSet is not read. True means only that the session's message equals
            // gcProcedureDone after the call.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public DataTable getClientlisttable(int tnAngleselection, int tnValue, string tcValue,
            string tcOrdercriteria, string tcMainString, string tcValue2, string tcValue3,
            ldclasslibrary loLdcommon, string tcTcFirmFilter, int tnOnlynbfc)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnValue", tnValue, "tcValue", tcValue,
                "tcOrdercriteria", tcOrdercriteria, "tcMainString", tcMainString, "tcValue2", tcValue2,
                "tcValue3", tcValue3, "tcTcFirmFilter", tcTcFirmFilter, "tnOnlynbfc", tnOnlynbfc);
            return loResult.Tables[0].Copy();
        }
    }
}
