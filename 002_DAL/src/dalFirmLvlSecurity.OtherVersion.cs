/*
 * Handles firm-level security imports and related data pulls over one database connection that the
 * constructor opens on a shared ldclasslibrary object. Each data method first writes an
 * option-history entry and then hands that shared object to an external library that does the
 * work. It then copies the library's error text and throws if an error is flagged. In a finally
 * block it passes the shared object to DBConnection.Kill, which runs even when an exception is
 * thrown. FrmLvlSecQuiry only builds SQL text, and ExProcFirmLvlSec uploads a file before running
 * a stored procedure in a transaction.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalFirmLvlSecurity : DalDispose
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj;
        public dalFirmLvlSecurity(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            cldDll = new ldclasslibrary ();
            // The user must be stored before this call because the connection is initialised from
            // it.
            DBConnection.Initconnection(this.CurrUserObj, cldDll, "");

        }
        /// <summary>
        /// Holds the most recent error text copied from cldDll after each library call.
        /// </summary>
        string gcErrormessage = "";
        /// <summary>
        /// Shared by all methods; the external libraries receive it both to reach the database and
        /// to report errors through its gcErrormessage.
        /// </summary>
        ldclasslibrary cldDll = null;
        /// <summary>
        /// Returns the SQL only, for the caller to run: the distinct uploaded file names, each with
        /// its upload date cut to the day and formatted as dd/mm/yyyy, with no filter on rows.
        /// </summary>
        public string FrmLvlSecQuiry() {
            string lcSQLRow = "";
            lcSQLRow = "select distinct icfilename name, to_char(trunc(dtdateuploaded), 'dd/mm/yyyy') updatedate ";
            lcSQLRow += " from FIRMLVLSEC_EXPORT arc ";
            return lcSQLRow; 
        }
        public System.Data.DataTable getMasterLabelidentifier()
        {
            System.Data.DataTable ldtMasterLabelidentifier = null;
            masterclass.masterclass cmasterclassDll = new masterclass.masterclass();
            try
            {
                string fcsourcefilepath = "MASTERLABELIDENTIFIER_IMPORT" + '\\';
                new dalLDClassLibrary(CurrUserObj ).OptionHistory("Master",fcsourcefilepath ,835,"I","","",0,true);
                // The library reports failure through cldDll.gcErrormessage instead of throwing,
                // so the check below turns a flagged message into an exception.
                ldtMasterLabelidentifier  = cmasterclassDll.getMasterLabelidentifier(cldDll);
                gcErrormessage = cldDll.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);

                return ldtMasterLabelidentifier;
            }
            finally
            {
                // The connection is released and the masterclass object is disposed on both
                // success and failure.
                DBConnection.Kill(cldDll);
                cmasterclassDll.Dispose();
                cmasterclassDll = null;
            }
        }

        public string updateMasterlabel(string tcxmlFilename)
        {
            string lcfileName = null;
            masterclass.masterclass cmasterclassDll = new masterclass.masterclass();
            try
            {
                string fcsourcefilepath = "MASTERLABELIDENTIFIER_EXPORT" + '\\';
                new dalLDClassLibrary(CurrUserObj ).OptionHistory("Master", fcsourcefilepath, 835, "GFE", "", "", 0, true);
                // Returns the file name that the library produces from the given XML file name.
                lcfileName = cmasterclassDll.updateMasterlabel(cldDll ,tcxmlFilename);
                gcErrormessage = cldDll.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);

                return lcfileName;
            }
            finally
            {
                DBConnection.Kill(cldDll);
                cmasterclassDll.Dispose();
                cmasterclassDll = null;
            }
        }
        public System.Data.DataTable getFirmrights(int tnAngleselection, string tcOperator, string tcCalledFor)
        {
            DataTable ldtFirmRights = null;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("FirmRights", "Bse NSE Csv File Data Downloading for " + tcCalledFor + " Calling AldeRia ", 672, "IEN", "", "", 0, true);
                // A separate ldclasslibrary instance makes the call, but the connection-holding
                // cldDll is passed in, and only its error text is checked.
                Ldcommon.ldclasslibrary ldaDll = new Ldcommon.ldclasslibrary();
                
                ldtFirmRights = ldaDll.getFirmrights(tnAngleselection, tcOperator, cldDll);
                gcErrormessage = cldDll.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                
                return ldtFirmRights;

            }
            finally
            {
                
              DBConnection.Kill(cldDll);
            }
        }

        public DataTable getInternetTradingvolume(int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, int tnStrikepriceplusprem, string tcClientCode = "")
        {
            DataTable ldtInternetTradingvolume = null;
            try
            {
                // A non-blank client code sends the query to the client dashboard library;
                // otherwise the inspection library handles all clients.
                if (!string.IsNullOrWhiteSpace(tcClientCode) )
                {
                    // Only the first comma-separated code goes into the history text, so
                    // "C001,C002" is logged as C001.
                    new dalLDClassLibrary(CurrUserObj ).OptionHistory("SERVICEREGISTER", "Service register FTP Client wise Technology selected Client " + tcClientCode.Split(',').GetValue(0), 2775, "I", "", "", 0, true);
                    clientdashboard.clientdashboard clientdashboardDll = new clientdashboard.clientdashboard();
                    ldtInternetTradingvolume = clientdashboardDll.getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, cldDll,tnStrikepriceplusprem, tcClientCode);
                }
                else
                {
                    String temp = "InternetDataExtraction for Period from " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy") + " Started";
                    new dalLDClassLibrary(CurrUserObj ).OptionHistory("InternetData", temp, 1699, "I", "", "", 0, true);
                    Inspection.Inspectionofbooksofaccounts InspectionofbooksofaccountsDLL = new Inspection.Inspectionofbooksofaccounts();
                    ldtInternetTradingvolume = InspectionofbooksofaccountsDLL.getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, cldDll, tnStrikepriceplusprem);
                    // This branch disposes its library object as soon as the result is in hand.
                    InspectionofbooksofaccountsDLL.Dispose();
                    InspectionofbooksofaccountsDLL = null;
                }

                // This one error check covers whichever branch ran.
                gcErrormessage = cldDll.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);

                return ldtInternetTradingvolume;

            }
            finally
            {
                DBConnection.Kill(cldDll);
            }
        }
        public string ExProcFirmLvlSec(FirmLvlSecurityParam vGetFirmLvlParam,string FilePath, string FileName)
        {
            string qString = null;
            OracleTransaction l_Oratxn = null;
            // The history entry is written before the try block, ahead of the upload.
            new dalLDClassLibrary(CurrUserObj ).OptionHistory("FirmRights", "IDataImport for Firm Level Security", 672, "I", "", "", 0, true);
            try
            {
                // The upload runs first, and the stored procedure is reached only when the upload
                // reports no error.
                ftpservertransfer.WebRequestput.Serverfileupload("", FilePath, FileName, cldDll);
                gcErrormessage = cldDll.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);

                // The transaction is opened on the shared connection, so the procedure's changes
                // are kept only when Commit is reached.
                l_Oratxn = cldDll.gcConn.BeginTransaction();
                OracleCommand l_cmd = cldDll.gcConn.CreateCommand();
                l_cmd.CommandText = "sp_firmlvlsec";
                l_cmd.CommandType = CommandType.StoredProcedure;
                l_cmd.Transaction = l_Oratxn;
                // Both procedure arguments come from the parameter object, not from FilePath and
                // FileName, and each is declared as Varchar2 of size 20.
                l_cmd.Parameters.Add(new OracleParameter("vicfilename", OracleDbType.Varchar2, 20)).Value = vGetFirmLvlParam.icfilename;
                l_cmd.Parameters.Add(new OracleParameter("vicfilederectory", OracleDbType.Varchar2, 20)).Value = vGetFirmLvlParam.icfilederectory;
                int rows_added = l_cmd.ExecuteNonQuery();
                l_Oratxn.Commit();
                qString = "Success";
            }
            catch (Exception ex)
            {
                // A failed upload reaches this point before any transaction exists, so rollback is
                // attempted only when one was started.
                if (l_Oratxn != null)
                {
                    l_Oratxn.Rollback();
                }
                // A connection-pool message becomes a retry request; any other error is thrown
                // again as a new exception that carries only the original message.
                if (ex.Message.Contains("Connection in LDConnectionPool"))
                {
                    throw new System.Exception("Please Upload file again after some time ");
                }
                else
                {
                    throw new System.Exception(ex.Message);
                }
            }
            finally
            {
                DBConnection.Kill(cldDll);
            }
            // Reached only after Commit, so the return value is always "Success" and every failure
            // surfaces as an exception.
            return qString;
        }
    }
}
