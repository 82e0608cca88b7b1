using System;
using System.Data;
using Ldcommon;

namespace Pelrovel
{
    /// <summary>
    /// The brokerage detail DAL asks Aansaddon for. It runs the procedure of its name through the
    /// session (ldclasslibrary.Ld_Procedure) and returns the rows it gives; the status is left in
    /// the session's gcErrormessage.
    /// </summary>
    public class Aansaddon : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The brokerage of the branches, exchanges and book types from the start date.</summary>
        public DataTable getBrokDetail(string tcBranchfilter, string tdStartdt, ldclasslibrary loLdcommon, string tcExchangefilter, string tcBooktypefilter, string tnVallan)
        {
            return loLdcommon.Ld_Procedure("getBrokDetail", new string[0], "tcBranchfilter", tcBranchfilter, "tdStartdt", tdStartdt,
                "tcExchangefilter", tcExchangefilter, "tcBooktypefilter", tcBooktypefilter, "tnVallan", tnVallan).Tables[0].Copy();
        }
    }
}
