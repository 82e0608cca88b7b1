/*
 * Wraps three billing and finance procedures the same way: each call passes its arguments as
 * name-value pairs to Ld_Procedure on the caller's session and declares no output names.
 */
using System;
using System.Data;
using Ldcommon;

namespace billplusfinanceplustran
{
    /// <summary>
    /// The billfintran jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class billfintran : IDisposable
    {
        /// <summary>
        /// Nothing is released here; the method only calls GC.SuppressFinalize, so a using block
        /// around billfintran does no cleanup of its own.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Success is true only when gcErrormessage equals gcProcedureDone after the call; the
        /// returned DataSet is dropped.
        /// </summary>
        public bool Tranplusbill(int tnValue, string tcValue, string tcOPERATION, string tcGROUPNAME,
            string tcGROUPCODE, string tcVALLAN, ldclasslibrary loLdcommon, int tnRunRoundoff,
            string tcOP_DATE)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Tranplusbill", new string[0], "tnValue", tnValue,
                "tcValue", tcValue, "tcOPERATION", tcOPERATION, "tcGROUPNAME", tcGROUPNAME,
                "tcGROUPCODE", tcGROUPCODE, "tcVALLAN", tcVALLAN, "tnRunRoundoff", tnRunRoundoff,
                "tcOP_DATE", tcOP_DATE);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Sends the same nine arguments as Tranplusbill to a different procedure and returns the
        /// raw DataSet without checking gcErrormessage.
        /// </summary>
        public DataSet Tranplusbillprocessed(int tnValue, string tcValue, string tcOPERATION,
            string tcGROUPNAME, string tcGROUPCODE, string tcVALLAN, ldclasslibrary loLdcommon,
            int tnRunRoundoff, string tcOP_DATE)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Tranplusbillprocessed", new string[0],
                "tnValue", tnValue, "tcValue", tcValue, "tcOPERATION", tcOPERATION,
                "tcGROUPNAME", tcGROUPNAME, "tcGROUPCODE", tcGROUPCODE, "tcVALLAN", tcVALLAN,
                "tnRunRoundoff", tnRunRoundoff, "tcOP_DATE", tcOP_DATE);
            return loResult;
        }

        /// <summary>
        /// Returns a copy of the first table that is detached from its DataSet; a result with no
        /// tables makes Tables[0] throw.
        /// </summary>
        public DataTable billplusfinance(int tnAngleSeletion, DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("billplusfinance", new string[0],
                "tnAngleSeletion", tnAngleSeletion, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }
    }
}
