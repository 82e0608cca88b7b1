/*
 * Serves client lists and stock register data through commonregister.Register, using the Ldcommon
 * library connection that the constructor opens. Each public method checks the library's error
 * text, throws it as an exception, and in its finally kills the connection and disposes the
 * Register objects it created. StockRegisterData writes a history entry with the date range before
 * it queries.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
namespace DAL
{
    public class dalStockReg : DalDispose
    {
        #region Private Variable
        /// <summary>
        /// Opened by the constructor and killed in the finally of each public method; both methods
        /// pass it to Register as the connection.
        /// </summary>
        private Ldcommon.ldclasslibrary clscom = null;
        private Model.modUser currUser = null;

        #endregion

        #region Constructor
        // Constructor Default
        public dalStockReg(Model.modUser currUser)
        {
            clscom = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;
            // The Initconnection result is stored in a local and not checked.
            string lcResult = DBConnection.Initconnection(currUser, clscom, "");
        }
        #endregion

        #region Method
        public System.Data.DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            System.Data.DataTable userlist2 = null;
            commonregister.Register clsregobj = new commonregister.Register();
            try
            {
                userlist2 = new System.Data.DataTable();
                string lcResults = string.Empty;

                userlist2 = clsregobj.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, clscom);
                // Register reports failures through clscom's error text, which is turned into an
                // exception here.
                lcResults = clscom.gcErrormessage;
                if (ErrorHelper.HasError(lcResults))
                {
                    throw new System.Exception(lcResults);
                }
                return userlist2;
            }
            finally
            {
                // The connection is killed before the Register object is disposed, and both steps
                // run even when the call throws.
                DBConnection.Kill(clscom);
                clsregobj.Dispose();
                clsregobj = null;
            }
        }
        private void WriteLine(string tcString)
        {
            // The path is the download folder plus a backslash and Test.Txt, opened in append
            // mode.
            string fxPath = bllBase.getDownloadPath() + @"\" + "Test.Txt";
            using (StreamWriter writer = new StreamWriter(fxPath, true))
            {
                writer.WriteLine(tcString);
            }
            //End Using
        }

        public System.Data.DataTable StockRegisterData(int tnEntireClient, int tnEntireBranch, int tnEntireDP, string tcClientCode, string tcBranchFilter, string tcDpCode, string tcDPID, string tcPoolTransaction, DateTime tdStartdate, DateTime tdEnddate, int tnCorporateAction, int tnEntirescrip, string tcScripfilter)
        {
            DataTable dt = null;
            string lcResult = string.Empty;
            Ldcommon.ldclasslibrary ClsAddon = new Ldcommon.ldclasslibrary();
            commonregister.Register clsregobj = new commonregister.Register();
            try
            {
                // The log text names the start date cBranchFilter and the end date CompareDate,
                // both formatted dd/MM/yyyy.
                string cvar = "cBranchFilter = " + "'" + tdStartdate.ToString("dd/MM/yyyy") + "'" + " " + "CompareDate = " + "'" + tdEnddate.ToString("dd/MM/yyyy") + "'" + ";";
                string Title = "1702";

                // The title string is parsed to the option code 1702 on each call and logged under
                // the name "ProcName".
                new dalLDClassLibrary(currUser).OptionHistory("ProcName", cvar, int.Parse(Title), "", "", "", 0, true, 1);
                dt = clsregobj.getStockregister(currUser.FirmNumber, tnEntireClient, tnEntireBranch, tnEntireDP, tcClientCode, tcBranchFilter, tcDpCode, tcDPID, tcPoolTransaction, tdStartdate, tdEnddate, clscom, tnCorporateAction, tnEntirescrip, tcScripfilter);

                lcResult = clscom.gcErrormessage;
                if (ErrorHelper.HasError(lcResult))
                    throw new Exception(lcResult);

                return dt;
            }
            catch (Exception e)
            {
                // Rethrowing as a new Exception keeps only the message, dropping the original type
                // and stack trace.
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(clscom);
                clsregobj.Dispose();
                clsregobj = null;
                ClsAddon.Dispose();
                ClsAddon = null;
            }
        }

        #endregion
    }
}
