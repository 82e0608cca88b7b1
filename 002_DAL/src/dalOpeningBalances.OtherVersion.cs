/*
 * Carries out opening-balance work for one user through a shared ldclasslibrary and an Enterprise
 * Library Database. getOpeningBalances, checklockstatus and ClientSecurity forward to library or
 * helper routines, turn any text HasError flags in gcErrormessage into an exception, and pass the
 * library to DBConnection.Kill in finally. UploadDataServer sends a file through
 * ftpservertransfer, and ExProcOpBalMast runs the p_opbalupload stored procedure. ExProcOpBalMast
 * returns a success text or the exception message instead of throwing.
 */
using Ldcommon;
using LDDataAccessLayer;
using LDRakshakDll;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;


namespace DAL
{
    public class dalOpeningBalances
    {
        #region private variables
        /// <summary>
        /// The Database is used only by ExProcOpBalMast, which fetches it again on every call.
        /// </summary>
        private Database _objDB;
        private string lcerrmsg;
        private Model.modUser _currUserObj;
        Ldcommon.ldclasslibrary loLdClassLibrary = null;
        #endregion

        #region Constructor

        public dalOpeningBalances(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.loLdClassLibrary = new Ldcommon.ldclasslibrary();
            this._objDB = DBHelper.GetDatabase(this.CurrUserObj);
            // Both the Database and the library connection are prepared here; the string returned
            // by Initconnection goes no further.
            string lcReturnValue = DAL.DBConnection.Initconnection(this.CurrUserObj, loLdClassLibrary, "");
                      
        }
        #endregion

        #region Private property

        private Model.modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }

        #endregion

        #region getopeningBalances

        public DataTable getOpeningBalances(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            try
            {            
                DataTable dtOpeningBalances = null;  //Data table is used to get all the Opening balances.
                getOpeningbalance modGetopeningBalance = new getOpeningbalance();
                // The history entry is written before the read, so it is logged even when the read
                // fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", "getOpeningBalances call  :", 61, "SYSTEM", "", "", 0, true);
                // The library is passed in, and its gcErrormessage is read afterwards as the
                // routine's status.
                dtOpeningBalances = modGetopeningBalance.getOpeningBalances(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, tcBranchcode, tcExchangecode, tcProductCode, loLdClassLibrary);
                this.lcerrmsg = this.loLdClassLibrary.gcErrormessage;         
                // Callers receive either the returned table, which may be null, or an exception
                // carrying the library's message.
                if (ErrorHelper.HasError(lcerrmsg))
                    throw new Exception(lcerrmsg);

                return dtOpeningBalances;                              
            }
            finally
            {
                // Runs on success and on failure, so any later call on this instance uses a
                // library that has already been passed to Kill.
                DBConnection.Kill(loLdClassLibrary);
            }
        }

        public int checklockstatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, System.DateTime tdFinancedate, bool tlFinance)
        {
            try
            {
                int retunvalue = 0;
                retunvalue = this.loLdClassLibrary.checklockstatus(tcFieldname,tcExchange,tcBooktypecode,tnVallan,tcDbfalias,tdFinancedate,tlFinance);
                this.lcerrmsg = this.loLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcerrmsg))
                    throw new Exception(lcerrmsg);

                return retunvalue;
            }
            finally
            {
                DBConnection.Kill(loLdClassLibrary);
            }
        }

        #endregion

        #region ClientSecurity
        public DataTable ClientSecurity(DataTable tcCurdbfalias, int tnDatasessionid, int tnOperationtype, string tcCallingprogram, int tnAngleselection, string tcfieldname, bool tlJustdownload, int tnSeclevel, string tcAdditionalfilter)
        {
            try
            {
                DataTable dtClientSecurity = null;

                dtClientSecurity = this.loLdClassLibrary.ClientSecurity(tcCurdbfalias, tnDatasessionid, tnOperationtype, tcCallingprogram, tnAngleselection, tcfieldname, tlJustdownload, tnSeclevel, tcAdditionalfilter);
                this.lcerrmsg = this.loLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcerrmsg))
                    throw new Exception(lcerrmsg);

                return dtClientSecurity;
            }
            finally
            {
                DBConnection.Kill(loLdClassLibrary);
            }
        }
        #endregion

        #region UploadDataServer
        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, loLdClassLibrary);
                string lcerrmsg = this.loLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcerrmsg))
                    throw new Exception(lcerrmsg);              

            }
            catch (Exception ex)
            {
                // Rethrows only the message in a new Exception, so the original type and stack
                // trace do not reach callers.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region Execute Procedure of Opening Balances
        public string ExProcOpBalMast(Model.OpeningBalParam vGetProcsOpBalParam)
        {
            String vReturn = null;

            // Replaces the Database set in the constructor with a fresh one for this call.
            _objDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand objProcCmd = null;

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", "IN Procedure of UploadOB :", 61, "IT", "", "", 0, true);
                objProcCmd = _objDB.GetStoredProcCommand("p_opbalupload");

                // All eight inputs are sent as strings, including firm and branch; the financial
                // year comes from the current user, not from the parameter object.
                _objDB.AddInParameter(objProcCmd, "tnFirmno", DbType.String, vGetProcsOpBalParam.icFirmnum);
                _objDB.AddInParameter(objProcCmd, "tnFinyear", DbType.String, CurrUserObj.FinancialYear);
                _objDB.AddInParameter(objProcCmd, "tcFilename1", DbType.String, vGetProcsOpBalParam.icOpBalFile);
                _objDB.AddInParameter(objProcCmd, "tcFilename2", DbType.String, vGetProcsOpBalParam.icLedgerFile);
                _objDB.AddInParameter(objProcCmd, "tcFilename3", DbType.String, vGetProcsOpBalParam.icFaleddescrFile);
                _objDB.AddInParameter(objProcCmd, "tcexchangecode", DbType.String, vGetProcsOpBalParam.icExchange);
                _objDB.AddInParameter(objProcCmd, "tnBranchcode", DbType.String, vGetProcsOpBalParam.icBranch);
                _objDB.AddInParameter(objProcCmd, "tcFilepath", DbType.String, vGetProcsOpBalParam.icFiledirectory);
                
                _objDB.ExecuteNonQuery(objProcCmd);
                vReturn = Resources.LanguageResources.OperationSuccessfulMsg;
            }
            catch (Exception ex)
            {
                // Any failure, whether in the history write or in the procedure, comes back as
                // text, so callers must compare the result with the success message.
                vReturn = ex.Message;
            }
            finally
            {
                // The command is disposed whether or not the procedure succeeded.
                if (objProcCmd != null)
                    objProcCmd.Dispose();
            }
            return vReturn;
        }
        #endregion
    }
}
