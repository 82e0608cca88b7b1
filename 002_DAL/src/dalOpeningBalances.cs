/*
 * Carries out opening-balance work for one user as a DalDispose subclass. The constructor prepares
 * an Enterprise Library Database and an ldclasslibrary connection. getOpeningBalances,
 * checklockstatus and ClientSecurity turn any gcErrormessage text HasError flags into an exception
 * and call DBConnection.Kill in finally. ExProcOpBalMast runs LD_Proc_opBalMast with @-prefixed
 * parameters and returns "Y" or the exception message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Ldcommon;
using global::Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    public class dalOpeningBalances : DalDispose
    {
        /// <summary>
        /// The Database is used only by ExProcOpBalMast, which fetches it again on every call.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database gcDB;

        private Model.modUser CurrUserObj { get; set; }
        private string gcErrormessage;
        /// <summary>
        /// Inside this class the simple name Ldcommon refers to this field, so
        /// Ldcommon.gcErrormessage and Ldcommon.checklockstatus act on the instance.
        /// </summary>
        private Ldcommon.ldclasslibrary Ldcommon = null;
        public dalOpeningBalances(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Ldcommon = new ldclasslibrary();
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            var vlRetVal = DBConnection.Initconnection(CurrUserObj, Ldcommon, "");
        }

        public DataTable getOpeningBalances(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            try
            {
                DataTable loDatatable = null; getOpeningbalance loOpeningbalance = new getOpeningbalance();
                // The history entry carries the ADD_OPTION tag and a trailing argument of 1, and
                // it is written before the read, so it exists even when the read fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ADD_OPTION", "OPENING BALANCE CALLED FOR OPENING", 61, "", "", "", 0, true, 1);
                loDatatable = loOpeningbalance.getOpeningBalances(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, tcBranchcode, tcExchangecode, tcProductCode, Ldcommon);
                gcErrormessage = Ldcommon.gcErrormessage;
                // Callers receive either the table, which may be null, or an exception carrying
                // the library's message.
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                return loDatatable;
            }
            finally
            {
                // Runs on success and on failure, so any later call on this instance uses a
                // library already passed to Kill.
                DBConnection.Kill(Ldcommon);
            }
        }

        public int checklockstatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            try
            {
                int lnRetval = 0;
                lnRetval = Ldcommon.checklockstatus(tcFieldname, tcExchange, tcBooktypecode, tnVallan, tcDbfalias, tdFinancedate, tlFinance);
                gcErrormessage = Ldcommon.gcErrormessage;
               if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                return lnRetval;
            }
            finally
            {
                DBConnection.Kill(Ldcommon);
            }
        }
        public DataTable ClientSecurity(System.Data.DataTable tcCurdbfalias, int tnDatasessionid, int tnOperationtype, string tcCallingprogram, int tnAngleselection, string tcfieldname, bool tlJustdownload, int tnSeclevel, string tcAdditionalfilter)
        {
            try
            {
                DataTable loDatatable = null;
                loDatatable = Ldcommon.ClientSecurity(tcCurdbfalias, tnDatasessionid, tnOperationtype, tcCallingprogram, tnAngleselection, tcfieldname, tlJustdownload, tnSeclevel, tcAdditionalfilter);
                gcErrormessage = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new System.Exception(gcErrormessage);
                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(Ldcommon);
            }
        }

        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, Ldcommon);
                string lcRetVal = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcRetVal))
                    throw new System.Exception(lcRetVal);
            }
            catch (Exception errr)
            {
                // Only the message survives the rethrow; the original type and stack trace are
                // dropped.
                throw new Exception(errr.Message);
            }
        }
        public string ExProcOpBalMast(Model.OpeningBalParam vGetProcsOpBalParam)
        {
            string vcMessage = null;
            // Replaces the Database set in the constructor with a fresh one for this call.
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand moCommand = null;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("LOGINMESSAGE", "OPENING BALANCE ", 61, "", "", "", 0, true, 1);
                moCommand = gcDB.GetStoredProcCommand("LD_Proc_opBalMast");
                gcDB.AddInParameter(moCommand, "@cFirmnum", DbType.String, vGetProcsOpBalParam.icFirmnum);
                gcDB.AddInParameter(moCommand, "@cFinyear", DbType.String, CurrUserObj.FinancialYear);
                gcDB.AddInParameter(moCommand, "@cOpBalFile", DbType.String, vGetProcsOpBalParam.icOpBalFile);
                gcDB.AddInParameter(moCommand, "@cLedgerFile", DbType.String, vGetProcsOpBalParam.icLedgerFile);
                gcDB.AddInParameter(moCommand, "@cFaleddescrFile", DbType.String, vGetProcsOpBalParam.icFaleddescrFile);
                gcDB.AddInParameter(moCommand, "@cExchange", DbType.String, vGetProcsOpBalParam.icExchange);
                gcDB.AddInParameter(moCommand, "@cBranch", DbType.String, vGetProcsOpBalParam.icBranch);
                gcDB.AddInParameter(moCommand, "@cFiledirectory", DbType.String, vGetProcsOpBalParam.icFiledirectory);
                // The product code is the only parameter sent as Int32; the rest are strings.
                gcDB.AddInParameter(moCommand, "@ntempProductcode", DbType.Int32, vGetProcsOpBalParam.inProductcode);
                int nCount = gcDB.ExecuteNonQuery(moCommand);
                // Success is reported as the literal "Y". Any exception, including one from the
                // history write, is returned as its message instead of being thrown.
                vcMessage = "Y";
            }
            catch (Exception err)
            {
                vcMessage = err.Message;
            }
            finally
            {
                // The command is disposed whether or not the procedure succeeded.
                if (moCommand != null)
                {
                    moCommand.Dispose();
                }
            }
            return vcMessage;
        }
    }
}
