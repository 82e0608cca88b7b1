/*
 * Wraps three export procedures on the database side. Each method passes its arguments to
 * loLdcommon.Ld_Procedure as pairs of a name string and a value, returns a copy of the first
 * result table and hands out the second through tblFilename. The methods share no state; the only
 * thing they work through is the session object passed in on every call.
 */
using System;
using System.Data;
using Ldcommon;

namespace Intellect
{
    /// <summary>
    /// The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Intellectfilexport : IDisposable
    {
        /// <summary>
        /// Dispose releases nothing itself; it only asks the runtime not to run a finalizer for
        /// this instance, so a second call has no further effect.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Branchcreation(string tcFilepath, string tcFilename1, ldclasslibrary loLdcommon,
            out DataTable tblFilename, string tcFirmfilter)
        {
            // The procedure's parameter names travel as plain strings beside their values, so a
            // parameter renamed on the database side has to be renamed in these pairs as well; an
            // empty string array is passed as the second argument.
            DataSet loResult = loLdcommon.Ld_Procedure("Branchcreation", new string[0],
                "tcFilepath", tcFilepath, "tcFilename1", tcFilename1, "tcFirmfilter", tcFirmfilter);
            // tblFilename is taken from result table index 1 through the static Ld_Table helper
            // rather than by indexing Tables directly.
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            // Tables[0] is indexed directly, so a result without tables throws here. Copy returns
            // a new table with the same rows that belongs to no DataSet, so the caller may add it
            // to another one.
            return loResult.Tables[0].Copy();
        }

        public DataTable Clientbankcreation(string tcFilepath, string tcFilename1, ldclasslibrary loLdcommon,
            out DataTable tblFilename, string tcFirmfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientbankcreation", new string[0],
                "tcFilepath", tcFilepath, "tcFilename1", tcFilename1, "tcFirmfilter", tcFirmfilter);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        public DataTable Clientexport(int tnValue, int tnEntireclient, string tcStartdealercode,
            string tcIgnoreinternetclients, string tcIgnorefirm, int tnEntiredate, string tcExportcriteria,
            DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename1,
            ldclasslibrary loLdcommon, out DataTable tblFilename, string tcFirmfilter, int tnActiveclient,
            string tcVersionnumber, int tnEntiredealer, string tcValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientexport", new string[0],
                "tnValue", tnValue, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tcIgnoreinternetclients", tcIgnoreinternetclients, "tcIgnorefirm", tcIgnorefirm,
                "tnEntiredate", tnEntiredate, "tcExportcriteria", tcExportcriteria, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcFilepath", tcFilepath, "tcFilename1", tcFilename1,
                "tcFirmfilter", tcFirmfilter, "tnActiveclient", tnActiveclient, "tcVersionnumber", tcVersionnumber,
                "tnEntiredealer", tnEntiredealer, "tcValue", tcValue);
            tblFilename = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
    }
}
