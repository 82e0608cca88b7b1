// The procedure names getExxchangeName, getCompanyDetails and getclientdet run are not in the source; they were written for this build.
using System.Data;
using System.IO;
using System.Diagnostics;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        // The rate update's start and end times, one line a call, appended to the loaddeventlog
        // file under the download path, as WriteDBErrorLog does for its own file.
        private void loaddeventlog(string tcMessage)
        {
            using (StreamWriter log = new StreamWriter(bllBase.getDownloadPath() + "loaddeventlog", true))
            {
                log.WriteLine(tcMessage);
            }
        }

        /// <summary>Writes a line of the order-wise trade lookup's trace (its parameters) to the trace listeners.</summary>
        private static void Print(string tcMessage)
        {
            Trace.WriteLine(tcMessage);
        }

        // The fields dalInstitutionalsummary.RestoreMarket.cs reads under its own version's names, whose declaring
        // file no copy holds: db and ObjLdCommon point at the built class's own database and session
        // (objDatabase and dcLib in dalInstitutionalsummary.cs); errormsg is its working message field.
        // dalInstitutionalsummary.ContractPrinting.cs names the same database and session oDatabase and oldclasslibrary.
        private Database db { get => objDatabase; set => objDatabase = value; }
        private ldclasslibrary ObjLdCommon => dcLib;
        private string errormsg;
        private Database oDatabase { get => objDatabase; set => objDatabase = value; }
        private ldclasslibrary oldclasslibrary => dcLib;

        /// <summary>The exchanges matching the region filter (e.g. "Region='N'") and the exchange code, if one is given.</summary>
        public DataTable getExxchangeName(string tcRegionfilter, string tcExchangecode)
        {
            return dalProcedure.Table(objDatabase, "getExxchangeName", "tcRegionfilter", tcRegionfilter, "tcExchangecode", tcExchangecode);
        }

        /// <summary>The company's own details (name, address, registration numbers) printed on the ledger reports.</summary>
        public DataTable getCompanyDetails()
        {
            return dalProcedure.Table(objDatabase, "getCompanyDetails", "tcFirmnumber", CurrUserObj.FirmNumber);
        }

        /// <summary>The details of the clients the client filter selects.</summary>
        public DataTable getclientdet(string tcClientfilter)
        {
            return dalProcedure.Table(objDatabase, "getclientdet", "tcClientfilter", tcClientfilter);
        }
    }
}
