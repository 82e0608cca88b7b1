/*
 * Runs three duplicate lookups. Each one passes named values to the stored procedure of the same
 * name through the caller's ldclasslibrary session, then returns a copy of the first result table.
 * The session is passed into every call rather than stored, so the class keeps no state and the
 * calls may come in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace duplicatedetails
{
    /// <summary>
    /// The duplicate jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class duplicate : IDisposable
    {
        /// <summary>
        /// Nothing is held to release, so disposing only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable getDuplicateemail(string tcFirmfilter, int tnEntireFirm, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDuplicateemail", new string[0],
                "tcFirmfilter", tcFirmfilter, "tnEntireFirm", tnEntireFirm);
            // Copy gives the caller a table independent of loResult, and Tables[0] throws if the
            // procedure returns no table.
            return loResult.Tables[0].Copy();
        }

        public DataTable getDuplicateid(int tnAngleselection, int tnEntireBranch, string tcBranchcode,
            int tnEntireFamily, string tcFamily, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDuplicateid", new string[0],
                "tnAngleselection", tnAngleselection, "tnEntireBranch", tnEntireBranch,
                "tcBranchcode", tcBranchcode, "tnEntireFamily", tnEntireFamily, "tcFamily", tcFamily);
            return loResult.Tables[0].Copy();
        }

        public DataTable getDuplicatemobile(string tcFirmfilter, int tnEntireFirm, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDuplicatemobile", new string[0],
                "tcFirmfilter", tcFirmfilter, "tnEntireFirm", tnEntireFirm);
            return loResult.Tables[0].Copy();
        }
    }
}
