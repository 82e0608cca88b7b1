using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace subbrokerageposting
{
    /// <summary>
    /// The sub-brokerage posting library, which no file holds: the posting hands the text of the
    /// brokerage and sub-broker XML files and the caller's values to the database procedure of its
    /// own name through the session (ldclasslibrary.Ld_Procedure); the posted rows come back, the
    /// journal import status as its second table, and the status in the session's gcErrormessage.
    /// </summary>
    public class subbrokpost : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable SaveSubBrokPosting(ldclasslibrary loLdcommon, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker,
            string tnFileposition, string tcBrokPostingxmlFile, string tcSubBrokxmlFile, int tnUseselectedSeries, double tnTdspercentage,
            string tcTdsperaccount, bool tlGlobaldtposting, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst,
            string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode,
            out DataTable tbltempJourImportStatus, int tnUseStoreddata)
        {
            tbltempJourImportStatus = new DataTable();
            string lcBrokposting = oraprocedure.Xmldata(loLdcommon, tcBrokPostingxmlFile);
            string lcSubbrok = lcBrokposting == null ? null : oraprocedure.Xmldata(loLdcommon, tcSubBrokxmlFile);
            if (lcSubbrok == null)
                return null;
            DataSet loResult = loLdcommon.Ld_Procedure("SaveSubBrokPosting", new string[0], "tnEntirebranch", tnEntirebranch,
                "tcBranchcode", tcBranchcode, "tnRegisteredsubroker", tnRegisteredsubroker, "tnFileposition", tnFileposition,
                "tcBrokPostingxmlFile", lcBrokposting, "tcSubBrokxmlFile", lcSubbrok, "tnUseselectedSeries", tnUseselectedSeries,
                "tnTdspercentage", tnTdspercentage, "tcTdsperaccount", tcTdsperaccount, "tlGlobaldtposting", tlGlobaldtposting,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnApplygst", tnApplygst, "tcCgstAccountcode", tcCgstAccountcode,
                "tcSgstAccountcode", tcSgstAccountcode, "tcIgstAccountcode", tcIgstAccountcode, "tcUgstAccountcode", tcUgstAccountcode,
                "tnUseStoreddata", tnUseStoreddata);
            tbltempJourImportStatus = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }
    }
}
