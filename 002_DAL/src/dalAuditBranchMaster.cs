using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;




namespace DAL
{
    /// <summary>
    /// Fetches audit reports. Each request is recorded in option history before its report runs.
    /// </summary>
    public partial class dalAuditBranchMaster
    {
        //Variables
        Database objdb;
        string mErrorMessage;


        ldclasslibrary cls = null;

        private modUser uobj = null;

        /// <summary>
        /// Each report method sets these just before calling OptionHistory. Together they identify
        /// which report was requested.
        /// </summary>
        string tcFunctionCode = string.Empty;
        string tcFunctionName = string.Empty;
        int tnFunctionLevel = 0;

        /// <summary>
        /// Initializes a new instance of the Class.
        /// </summary>
        /// <param name="currUser"></param>
        public dalAuditBranchMaster(modUser currUser)
        {
            cls = new Ldcommon.ldclasslibrary();
            uobj = currUser;
            string Strerr = DBConnection.Initconnection(currUser, cls, "");
        }
        
       /// <summary>
       /// This function is to get the AuditBranchMaster data.
       /// </summary>
       /// <param name="tdStartdate"></param>
       /// <param name="tdEnddate"></param>
       /// <param name="tcOperator"></param>
       /// <param name="tnSelectioncriteria"></param>
       /// <returns></returns>
        public DataTable getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {
            DataTable loData_dt = new DataTable();

            try
            {
                // Each report uses its own code, name and level triple to identify itself in
                // option history.
                tcFunctionCode = "726";
                tcFunctionName = "Audit Branch Master";
                tnFunctionLevel = 2061;

                // to update option history based on function called.
                dalLDClassLibrary dalld = new dalLDClassLibrary(uobj);
                // History is written before the report runs, so a request is recorded even if the
                // report then fails.
                dalld.OptionHistory(tcFunctionCode, tcFunctionName, tnFunctionLevel, "P", "", "", 0, true);


                Auditreports.Audit loaudit = new Auditreports.Audit();

                loData_dt = loaudit.AuditBranch(tdStartdate, tdEnddate, tnSelectioncriteria, tcOperator, cls);

                // The report signals errors through cls.gcErrormessage rather than by throwing. A
                // message found here is raised as an exception.
                mErrorMessage = cls.gcErrormessage;
                if (ErrorHelper.HasError(mErrorMessage))
                {
                    throw new Exception(mErrorMessage);
                }
            }
            finally
            {
                // The connection held by cls is killed whether the report succeeded or threw; on
                // success the filled table is still returned.
                DBConnection.Kill(cls);
            }
            return loData_dt;

        }
        /// <summary>
        /// This function is to get the AuditReceiptRequest data.
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcOperator"></param>
        /// <param name="tnEntireOperator"></param>
        /// <returns></returns>
        public DataTable getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            DataTable loData_dt = new DataTable();

            try
            {
                tcFunctionCode = "856";
                tcFunctionName = "Audit Receipt Request";
                tnFunctionLevel = 2219;

                // to update option history based on function called.
                dalLDClassLibrary dalld = new dalLDClassLibrary(uobj);
                dalld.OptionHistory(tcFunctionCode, tcFunctionName, tnFunctionLevel, "P", "", "", 0, true);


                Auditreports.Audit loaudit = new Auditreports.Audit();

                // Argument order differs from AuditBranch: cls comes first here and last there.
                loData_dt = loaudit.AuditReceiptRequest(cls, tdStartdate, tdEnddate, tcOperator, tnEntireOperator);
                mErrorMessage = cls.gcErrormessage;
                if (ErrorHelper.HasError(mErrorMessage))
                {
                    throw new Exception(mErrorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(cls);
            }
            return loData_dt;

        }

        /// <summary>
        /// This method is used to change the Audit Transaction Changes
        /// </summary>
        /// <param name="vAuditStartDate"></param>
        /// <param name="vAuditEndDate"></param>
        /// <param name="vOperator"></param>
        /// <param name="vAccountFilter"></param>
        /// <param name="vIgnoreAcctOpnName"></param>
        /// <param name="vAcctorOperator"></param>
        /// <param name="vExchangeFilter"></param>
        /// <param name="vBookTypeFilter"></param>
        /// <param name="vSettlementFilter"></param>
        /// <param name="vOperation"></param>
        /// <returns></returns>
        ///

        public DataSet getAuditTransactionChanges(DateTime vAuditStartDate, DateTime vAuditEndDate, int vOperator, string vAccountFilter, int vIgnoreAcctOpnName, int vAcctorOperator, string vExchangeFilter, string vBookTypeFilter, string vSettlementFilter, string vOperation)
        {
            DataSet loData_dt = new DataSet();
            try
            {

            // This report's function code is text, unlike the numeric codes used by the other
            // reports.
            tcFunctionCode = "Trnx_Aurnbn";
            tcFunctionName = "Audit Transaction Changes";
            tnFunctionLevel = 595;
            // to update option history based on function called.
            dalLDClassLibrary dalld = new dalLDClassLibrary(uobj);
            dalld.OptionHistory(tcFunctionCode, tcFunctionName, tnFunctionLevel, "P", "", "", 0, true);



            Auditreports.Audit loaudit = new Auditreports.Audit();

            loData_dt = loaudit.getAuditTransaction(cls, vAuditStartDate, vAuditEndDate, vOperator, vAccountFilter, vIgnoreAcctOpnName, vAcctorOperator, vExchangeFilter, vBookTypeFilter, vSettlementFilter, vOperation);
            mErrorMessage = cls.gcErrormessage;
            if (ErrorHelper.HasError(mErrorMessage))
            {
                throw new Exception(mErrorMessage);
            }
            }
            finally
            {
                DBConnection.Kill(cls);
            }
            return loData_dt;

        }

    }

}
