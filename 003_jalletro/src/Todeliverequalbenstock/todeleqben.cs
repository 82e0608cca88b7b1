/*
 * Each method runs the database procedure named like itself through the ldclasslibrary session
 * passed in, sending its arguments as quoted name and value pairs. It returns either a detached
 * copy of the first result table or, for the save, a single value. The class keeps no state of its
 * own, so the calls may come in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace Todeliverequalbenstock
{
    /// <summary>
    /// The todeleqben jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class todeleqben : IDisposable
    {
        /// <summary>
        /// Nothing is released here; it only asks the runtime to skip finalization of this object.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Clistockreco(DateTime tdPayindate, int tnAngleselection, ldclasslibrary loLdcommon,
            string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate,
            DateTime tdCloseoutdate)
        {
            // Only the quoted strings go to the procedure, not the C# parameter names, so renaming
            // or reordering this method's parameters changes nothing in the call as long as each
            // string stays paired with its value.
            DataSet loResult = loLdcommon.Ld_Procedure("Clistockreco", new string[0],
                "tdPayindate", tdPayindate, "tnAngleselection", tnAngleselection,
                "tcClientcode", tcClientcode, "tcBranchcode", tcBranchcode, "tcScripcode", tcScripcode,
                "tdAuctionPayindate", tdAuctionPayindate, "tdCloseoutdate", tdCloseoutdate);
            return loResult.Tables[0].Copy();
        }

        public string SaveSlbmRollover(ldclasslibrary loLdcommon, string tcFile, DateTime tdReversaldt,
            DateTime tdPayoutdt, int tnSettlement, string tcLodelc)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SaveSlbmRollover", new string[0], "tcFile", tcFile,
                "tdReversaldt", tdReversaldt, "tdPayoutdt", tdPayoutdt, "tnSettlement", tnSettlement,
                "tcLodelc", tcLodelc);
            // The save answers with one value, which ldclasslibrary.Ld_Firstvalue draws from the
            // returned DataSet and this method passes back as a string.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable SlbmLetter(int tnValue, ldclasslibrary loLdcommon, string tcOperation,
            DateTime tdDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SlbmLetter", new string[0], "tnValue", tnValue,
                "tcOperation", tcOperation, "tdDate", tdDate);
            return loResult.Tables[0].Copy();
        }

        public DataTable SlbmRollover(int tnValue, ldclasslibrary loLdcommon, string tcExchange,
            DateTime tdReversaldt)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SlbmRollover", new string[0], "tnValue", tnValue,
                "tcExchange", tcExchange, "tdReversaldt", tdReversaldt);
            return loResult.Tables[0].Copy();
        }

        public DataTable Stockreco(DateTime tdPayindate, int tnAngleselection, ldclasslibrary loLdcommon,
            DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Stockreco", new string[0], "tdPayindate", tdPayindate,
                "tnAngleselection", tnAngleselection, "tdAuctionPayindate", tdAuctionPayindate,
                "tdCloseoutdate", tdCloseoutdate);
            // Copy gives the caller a table of its own to edit; Tables[0] throws
            // IndexOutOfRangeException if the procedure returns no result set.
            return loResult.Tables[0].Copy();
        }
    }
}
