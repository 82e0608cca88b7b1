using System;
using System.Data;
using Ldcommon;

namespace Ucc
{
    /// <summary>
    /// The UCC jobs DAL asks Uccacrossexchange for. Each runs the procedure of its name through
    /// the session (ldclasslibrary.Ld_Procedure) with the caller's values; the status is left in
    /// the session's gcErrormessage.
    /// </summary>
    public class Uccacrossexchange : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>Updates the clients' six UCC attributes from the file; returns the session's status.</summary>
        public string SixAttrubutesupdate(string tcFilename, ldclasslibrary loLdcommon)
        {
            loLdcommon.Ld_Procedure("SixAttrubutesupdate", new string[0], "tcFilename", tcFilename);
            return loLdcommon.gcErrormessage;
        }

        /// <summary>The weekly UCC reconciliation of the file for an exchange and segment: pending rows and error rows.</summary>
        public DataSet weeklyUccdatareco(ldclasslibrary loLdcommon, string tcFilename, string tcExchange, string tcSegment)
        {
            return loLdcommon.Ld_Procedure("weeklyUccdatareco", new string[0], "tcFilename", tcFilename, "tcExchange", tcExchange,
                "tcSegment", tcSegment);
        }
    }
}
