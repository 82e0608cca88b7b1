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

        /// <summary>The clients whose income is to be sent to the exchange in bulk, by client and branch range and date.</summary>
        public DataTable getIncomeClientList(ldclasslibrary loLdcommon, string tcExchcode, int tnEntireclient, string tcStartClient,
            string tcEndclient, int tnentirebranch, string tcStartBranch, string tcOpeningDatecriteria, bool tlEntireDate,
            bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate, string tcfirmnumber)
        {
            return loLdcommon.Ld_Procedure("getIncomeClientList", new string[0], "tcExchcode", tcExchcode, "tnEntireclient", tnEntireclient,
                "tcStartClient", tcStartClient, "tcEndclient", tcEndclient, "tnentirebranch", tnentirebranch, "tcStartBranch", tcStartBranch,
                "tcOpeningDatecriteria", tcOpeningDatecriteria, "tlEntireDate", tlEntireDate, "tlModifiedDate", tlModifiedDate,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcfirmnumber", tcfirmnumber).Tables[0].Copy();
        }

        /// <summary>The clients whose accounts are to be closed at the exchange, by client and branch range and date.</summary>
        public DataTable getCloseClientList(ldclasslibrary loLdcommon, string tcExchcode, int tnEntireclient, string tcStartClient,
            string tcEndclient, int tnentirebranch, string tcStartBranch, string tcfirmnumber, DateTime tdStartdate, DateTime tdEnddate,
            bool tlEntireDate)
        {
            return loLdcommon.Ld_Procedure("getCloseClientList", new string[0], "tcExchcode", tcExchcode, "tnEntireclient", tnEntireclient,
                "tcStartClient", tcStartClient, "tcEndclient", tcEndclient, "tnentirebranch", tnentirebranch, "tcStartBranch", tcStartBranch,
                "tcfirmnumber", tcfirmnumber, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tlEntireDate", tlEntireDate).Tables[0].Copy();
        }

        /// <summary>The clients to register with the exchange (UCC), by the screen's choices.</summary>
        public DataTable getUCCclientList(ldclasslibrary loLdcommon, string tcExchcode, int tnCompulsoryBank, int tnOnlyUnexportedClients,
            int tnIgnoreInActiveclient, int tnExportOnlyPan, int tnEntireclient, string tcStartClient, string tcEndclient,
            int tnentirebranch, string tcStartBranch, string tcOpeningDatecriteria, bool tlEntireDate, bool tlModifiedDate,
            DateTime tdStartdate, DateTime tdEnddate, string tcfirmnumber, string tcOperationCode, bool tlCashsegment, bool tlFatca)
        {
            return loLdcommon.Ld_Procedure("getUCCclientList", new string[0], "tcExchcode", tcExchcode, "tnCompulsoryBank", tnCompulsoryBank,
                "tnOnlyUnexportedClients", tnOnlyUnexportedClients, "tnIgnoreInActiveclient", tnIgnoreInActiveclient,
                "tnExportOnlyPan", tnExportOnlyPan, "tnEntireclient", tnEntireclient, "tcStartClient", tcStartClient,
                "tcEndclient", tcEndclient, "tnentirebranch", tnentirebranch, "tcStartBranch", tcStartBranch,
                "tcOpeningDatecriteria", tcOpeningDatecriteria, "tlEntireDate", tlEntireDate, "tlModifiedDate", tlModifiedDate,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcfirmnumber", tcfirmnumber, "tcOperationCode", tcOperationCode,
                "tlCashsegment", tlCashsegment, "tlFatca", tlFatca).Tables[0].Copy();
        }
    }
}
