/*
 * Serves client lists and stock register data by delegating to commonregister.Register, passing
 * the Ldcommon library object whose connection the constructor opens. After each call the
 * library's error text is checked and any error is thrown as an exception, while the finally kills
 * the connection. StockRegisterData logs the requested date range before querying. A private
 * helper appends status messages to a text file in the download folder.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using AldeRia;
using System.Web;
using System.IO;
using commonregister;



namespace DAL
{
    public class dalStockReg
    {
        #region Basic
        /// <summary>
        /// Shared by both public methods: Register runs its queries through this object and leaves
        /// any error text in its gcErrormessage.
        /// </summary>
        Ldcommon.ldclasslibrary llib = null;
        modUser modusr = null;

        public dalStockReg(modUser currUser)
        {
            llib = new Ldcommon.ldclasslibrary();
            modusr = currUser;
            //Initconnection needs to be done for every constructor because Kill() is
            //being called inside a finally regularly.
            string errmessage = DBConnection.Initconnection(currUser, llib, "");
        }
        #endregion

        public DataTable getClientlisttable(int tnAngleselection,
                                           int tnDatasessionid,
                                           string tcDbfalias,
                                           string tcOrdercriteria,
                                           string tcMainstring,
                                           string tcSubstring,
                                           string tcBackend)
        {
            DataTable retuTable = null;
            
            try
            {
                retuTable = new DataTable();
                string lcErrmessage = string.Empty;
                string getresult = string.Empty;
                // The Register object is created per call and is not disposed here.
                commonregister.Register renderobj = new commonregister.Register();

                retuTable = renderobj.getClientlisttable(tnAngleselection,
                                                      tnDatasessionid,
                                                      tcDbfalias,
                                                      tcOrdercriteria,
                                                      tcMainstring,
                                                      tcSubstring,
                                                      tcBackend,
                                                      llib);


                // The library reports errors through gcErrormessage instead of throwing, so the
                // text is checked and turned into an exception.
                getresult = llib.gcErrormessage;
                if (ErrorHelper.HasError(getresult))
                    throw new Exception(getresult);
                return retuTable;

            }
            finally
            {
                DBConnection.Kill(llib);
            }
        }

        /// <summary>
        /// Opens the status file in append mode, so each message is added at the end and the file
        /// is created if it is absent.
        /// </summary>
        private void StockRegisterStatusToDownload(string message)
        {
            string fileProcessStatus = bllBase.getDownloadPath()+ "StockRegisterDwnldStatus.txt";
            StreamWriter sw = new StreamWriter(fileProcessStatus, true);
            try
            {
                sw.WriteLine(message);                
            }
            finally
            {
                // The finally disposes the writer even when WriteLine throws, which flushes and
                // closes the file.
                if (sw != null) sw.Dispose();
            }
        }

        public DataTable StockRegisterData(int tnEntireClient, int tnEntireBranch, int tnEntireDP, string tcClientCode,
            string tcBranchFilter, string tcDpCode, string tcDPID, string tcPoolTransaction,
            DateTime tdStartdate, DateTime tdEnddate, int tnCorporateAction, int tnEntirescrip, string tcScripfilter)
        {
            DataTable retuTable = null;
            string lcErrormessage = string.Empty;
            Ldcommon.ldclasslibrary lldClassLibrary = new Ldcommon.ldclasslibrary();
            #region Basic Declaration
            commonregister.Register renderobj = new commonregister.Register();
            #endregion
            try
            {

                #region Log History
                // Both dates are written day first as dd/MM/yyyy, and the text always marks EXPORT
                // = Y.
                string tcOptionfunctionality = "FROM_DATE=" + tdStartdate.ToString("dd/MM/yyyy") + " TO_DATE=" + tdEnddate.ToString("dd/MM/yyyy") + " EXPORT = Y ";
                Int16 optioncode = 1702;
                dalLDClassLibrary loDallib = new dalLDClassLibrary(modusr);
                // The log entry carries the user's client code as its first argument, option code
                // 1702 and type code P.
                loDallib.OptionHistory(modusr.ClientCode,
                                       tcOptionfunctionality,
                                       optioncode,
                                       "P",
                                       string.Empty,
                                       string.Empty,
                                       0, true);
                #endregion
                // The firm comes from the current user, not from a parameter, and llib supplies
                // the connection opened in the constructor.
                retuTable = renderobj.getStockregister(modusr.FirmNumber , tnEntireClient, tnEntireBranch, tnEntireDP, tcClientCode,
                                                       tcBranchFilter, tcDpCode, tcDPID, tcPoolTransaction, tdStartdate, tdEnddate,
                                                       llib, tnCorporateAction, tnEntirescrip, tcScripfilter);
                


                 lcErrormessage = llib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return retuTable;
            }
            catch (Exception Ex)
            {
                // Rethrowing as a new Exception keeps only the message, dropping the original
                // exception type and stack trace.
                throw new Exception(Ex.Message);
            }
            finally
            {
                DBConnection.Kill(llib);
            }
        }

    }
}
