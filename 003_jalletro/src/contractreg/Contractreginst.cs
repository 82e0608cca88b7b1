/*
 * Runs the contract-register database procedures through the session object it is given and
 * returns their results. Both register methods send the same five arguments by name to procedures
 * that differ only in name, and return a detached copy of the first result table. The update
 * method sends one XML string and reports success from the session's error message, not from the
 * returned data set.
 */
using System;
using System.Data;
using Ldcommon;

namespace contractreg
{
    /// <summary>
    /// The Contractreginst jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Contractreginst : IDisposable
    {
        /// <summary>
        /// Releases nothing and only suppresses finalization, so disposing early has no effect on
        /// later calls.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Contractregister(ldclasslibrary loLdcommon, DateTime tdDate, DateTime tdDate2,
            int tnFortyMarker, int tnFortyAccountType, bool tlOntheflycalculation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Contractregister", new string[0], "tdDate", tdDate,
                "tdDate2", tdDate2, "tnFortyMarker", tnFortyMarker, "tnFortyAccountType", tnFortyAccountType,
                "tlOntheflycalculation", tlOntheflycalculation);
            // Copy() gives the caller a table with the same rows and schema, separate from the
            // returned data set; a result with no tables makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        public DataTable ContractregisterInterop(ldclasslibrary loLdcommon, DateTime tdDate, DateTime tdDate2,
            int tnFortyMarker, int tnFortyAccountType, bool tlOntheflycalculation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ContractregisterInterop", new string[0],
                "tdDate", tdDate, "tdDate2", tdDate2, "tnFortyMarker", tnFortyMarker,
                "tnFortyAccountType", tnFortyAccountType, "tlOntheflycalculation", tlOntheflycalculation);
            return loResult.Tables[0].Copy();
        }

        public bool UpdateContractdetails(ldclasslibrary loLdcommon, string tcXmlFile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateContractdetails", new string[0],
                "tcXmlFile", tcXmlFile);
            // The returned data set is never read; the call counts as done only when the session's
            // gcErrormessage equals gcProcedureDone afterwards.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
