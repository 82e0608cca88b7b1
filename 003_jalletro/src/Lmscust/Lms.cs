using System;
using System.Data;
using Ldcommon;

namespace Lmscust
{
    /// <summary>
    /// The journal reports DAL asks Lms for. Each runs the procedure of its name through the
    /// session (ldclasslibrary.Ld_Procedure) with the caller's filters and returns what it gives;
    /// the status is left in the session's gcErrormessage.
    /// </summary>
    public class Lms
    {
        /// <summary>The journal entries of the period split by account and branch, for the group and firms given.</summary>
        public DataSet getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcFirmfilter, ldclasslibrary loLdcommon, string tcGroupcode)
        {
            return loLdcommon.Ld_Procedure("getJournalacctbifur", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcFirmfilter", tcFirmfilter, "tcGroupcode", tcGroupcode);
        }
    }
}
