using bonanza;
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
    /// <summary>
    /// Management reports for arbitrage interest and institutional turnover brokerage; each call
    /// logs an audit history entry before running.
    /// </summary>
    public partial class dalArbitrageInterest : DalDispose
    {
        string lcErrorMessage;
        private ldclasslibrary ld = null;
        private modUser currUser = null;

        public dalArbitrageInterest(modUser currUser)
        {
            ld = new ldclasslibrary();
            this.currUser = currUser;
            string lcErrorMessage = DBConnection.Initconnection(currUser, ld, "");
        }

        public DataTable Arbitrageinterest(int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo,
                                           int tnSetoff, string tcExchangecode, int tnIncludemargin, string tcFirmFilter, string tcClientfilter)
        {
            bpl objbpl = new bpl();
            try
            {
                // Dates are formatted as dd-MMM-yyyy, e.g. 5 March 2024 becomes 05-Mar-2024, and
                // the text is stored only as the audit record of the run.
                string query = "select * from ldaudit..parameter7_instturnover where tdrundate between '" + tdIntstartdate.ToString("dd-MMM-yyyy") +
                     "' and '" + tdIntenddate.ToString("dd-MMM-yyyy") + "'";
                dalLDClassLibrary _dalldc = new dalLDClassLibrary(currUser);
                // The history entry is written before the report runs, so a failed report still
                // leaves an audit row under option 2092.
                _dalldc.OptionHistory(ConfigurationManager.AppSettings["LoginQuery"], query, 2092, "SP", "", "", 0, true, 1);
                DataTable dtable = new DataTable();
                dtable = objbpl.Arbitrageinterest(tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tcFirmFilter, tcClientfilter, ld);
                // Errors come back through ld.gcErrormessage, not as exceptions, and must be
                // checked after the call.
                lcErrorMessage = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);
                return dtable;
            }
            finally
            {
                // Kill runs in finally, so the connection opened in the constructor is gone after
                // the first call on this instance.
                DBConnection.Kill(ld);
                objbpl.Dispose();
                objbpl = null;
            }
        }

        public DataTable getInstturnbrokerage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            bpl objbpl = new bpl();
            try
            {
                string query = "select * from ldaudit..parameter7_ARBInsTurnover where tdrundate between '" + tdStartdate.ToString("dd-MMM-yyyy") +
                     "' and '" + tdEnddate.ToString("dd-MMM-yyyy") + "'";
                dalLDClassLibrary _dalldc = new dalLDClassLibrary(currUser);
                _dalldc.OptionHistory(ConfigurationManager.AppSettings["LoginQuery"], query, 2093, "SP", "", "", 0, true, 1);

                DataTable dtable = new DataTable();
                dtable = objbpl.getInstturnbrokerage(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice, ld);
                lcErrorMessage = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                // A new GUID per run keeps each XML file name unique in the download folder, e.g.
                // arbitrage<guid>.xml.
                var path = string.Format(@"{0}\arbitrage" + System.Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                // WriteSchema stores column types with the data so the file can be read back into
                // a DataTable with the same shape.
                dtable.WriteXml(path, XmlWriteMode.WriteSchema);
                return dtable;
            }
            finally
            {
                DBConnection.Kill(ld);
                objbpl.Dispose();
                objbpl = null;
            }
        }
    }
}
