/*
 * Handles Oracle data access for journal vouchers: it counts vouchers for the current firm and
 * year, and it re-initialises journal vouchers by type. The constructor binds two connections to
 * the current user. The first is ldclassobj's gcConn, which carries transactions and
 * stored-procedure calls. The second is dbConn, an Enterprise Library Database that runs plain SQL
 * text. ReinJournalVoucher runs a procedure inside a transaction on gcConn, reads a setup table
 * through dbConn and logs the option through dalLDClassLibrary. It commits only when ldclassobj
 * reports no error message.
 */
using System;
using System.Text;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    public class dalJournalVoucher : DalDispose
    {
        /// <summary>
        /// Runs the SQL-text commands; its commands are never assigned the transactions begun on
        /// gcConn.
        /// </summary>
        Database dbConn;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        string errormessage;
        /// <summary>
        /// Supplies gcConn, gcFinancialyear and gcErrormessage; it is prepared by
        /// DBConnection.Initconnection and handed to DBConnection.Kill at the end of
        /// ReinJournalVoucher.
        /// </summary>
        Ldcommon.ldclasslibrary ldclassobj = null;

        public dalJournalVoucher(Model.modUser vCurrUserObj)
        {
            ldclassobj = new Ldcommon.ldclasslibrary();
            // The user must be assigned first, because both following calls read CurrUserObj.
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, ldclassobj, "");
            dbConn = DBHelper.GetDatabase(CurrUserObj);
        }

        #region Property
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        private Model.GetDirPath ObjDirPath(DataTable dt1)
        {
            // Only the first cell of the first row is read, so an empty dt1 throws rather than
            // returning an empty path.
            Model.GetDirPath varDirPath = new Model.GetDirPath { DirPath = dt1.Rows[0][0].ToString() };
            return varDirPath;
        }
        public string DirPath()
        {
            return Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.DirectoryPath);
        }
        #endregion

        #region JournalVoucher
        /// <summary>
        /// Builds the statement from the spGetnVocherNo text, the Insertinto text, the firm number,
        /// the separator, the first four characters of FinancialYear and a closing bracket. It
        /// returns the query's scalar as an int. The statement runs through dbConn, not LDCommand,
        /// and the transaction opened here is disposed without a commit.
        /// </summary>
        public int FillTotal()
        {
            int nTotalCnt = 0;
            OracleCommand LDCommand = new OracleCommand();
            DbCommand dcmd = null;
            DataSet dsFetchData = new DataSet();
            DataTable dtFetchData = new DataTable();
            OracleTransaction orTransaction = null;
            string tcErr = string.Empty;
            DataTable dtCount = new DataTable();



            DataTable dtparameter = new DataTable();
            string lcSQLStmt = string.Empty;

            StringBuilder strParameterNames = new StringBuilder();
            string loConStr = string.Empty;
            try
            {
            orTransaction = ldclassobj.gcConn.BeginTransaction();
            LDCommand.Parameters.Clear();
            LDCommand.CommandType = CommandType.StoredProcedure;
            LDCommand.Connection = ldclassobj.gcConn;
            LDCommand.Transaction = orTransaction;

            lcSQLStmt = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spGetnVocherNo);

            lcSQLStmt = lcSQLStmt + Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.Insertinto) + CurrUserObj.FirmNumber + Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.seperator);
            // A FinancialYear shorter than four characters makes Substring throw
            // ArgumentOutOfRangeException.
            lcSQLStmt = lcSQLStmt + CurrUserObj.FinancialYear.Substring(0, 4) + Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.closebracket);

            dcmd = dbConn.GetSqlStringCommand(lcSQLStmt);
            // A null scalar, as returned when there are no rows, converts to 0, while DBNull.Value
            // makes Convert.ToInt32 throw InvalidCastException.
            nTotalCnt = Convert.ToInt32(dbConn.ExecuteScalar(dcmd));
            return nTotalCnt;
            }
            finally
            {
                if (orTransaction != null)
                {
                    orTransaction.Dispose();
                }
                LDCommand.Dispose();
            }

        }
        /// <summary>
        /// Runs the re-initialisation procedure for VoucherType, logs the option and returns the
        /// first table of the setup query. VoucherType "G" and "P" have their own branches, and any
        /// other value, including null or lowercase, takes the 'R' branch.
        /// </summary>
        public DataTable ReinJournalVoucher(string VoucherType, string tnReInitilization)
        {
            OracleCommand LDCommand = new OracleCommand();
            DbCommand dcmd = null;
            DataSet dsFetchData = new DataSet();
            DataTable dtFetchData = new DataTable();
            OracleTransaction orTransaction = null;
            string tcErr = string.Empty;
            DataTable dtReInitialization = new DataTable();
            DataTable dtparameter = new DataTable();
            try
            {
                orTransaction = ldclassobj.gcConn.BeginTransaction();
                LDCommand.Parameters.Clear();
                LDCommand.CommandType = CommandType.StoredProcedure;
                LDCommand.Connection = ldclassobj.gcConn;
                LDCommand.Transaction = orTransaction;

                OracleParameter OracleParameter1 = new OracleParameter(Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.tcFirmNo), OracleDbType.Varchar2);
                OracleParameter OracleParameter2 = new OracleParameter(Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.tcFinYearEff), OracleDbType.Varchar2);
                OracleParameter OracleParameter3 = new OracleParameter(Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.tnReInitilization), OracleDbType.Varchar2);
                OracleParameter OracleParameter4 = new OracleParameter(Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.tcOperMode), OracleDbType.Varchar2);
                // The tnReInitilization argument goes into the parameter named by tcOperMode
                // (OracleParameter4). The parameter named tnReInitilization (OracleParameter3)
                // carries only the 'P' or 'R' char set below.
                LDCommand.Parameters.Add(OracleParameter1).Value = CurrUserObj.FirmNumber;
                LDCommand.Parameters.Add(OracleParameter2).Value = ldclassobj.gcFinancialyear;
                LDCommand.Parameters.Add(OracleParameter4).Value = tnReInitilization;

                string loConStr = string.Empty;
                string oElement = string.Empty;
                string smOptionText = string.Empty;
                int imOptionno = 0;

                if (VoucherType == "G")
                {
                    // The "G" branch never adds OracleParameter3, so its procedure receives three
                    // parameters.
                    LDCommand.CommandText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spReinlgenjournalvoucher1);
                    smOptionText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spReinjrnvrchrcrdr);
                    // Each branch pairs its option text with a fixed option number, and both are
                    // passed to OptionHistory after the procedure runs.
                    imOptionno = 772;
                }
                else if (VoucherType == "P")
                {
                    LDCommand.Parameters.Add(OracleParameter3).Value = 'P';
                    LDCommand.CommandText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.Reinlgenjournalvoucher);
                    smOptionText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spPREINLGENJRNVRCHR);
                    imOptionno = 774;
                }
                else
                {
                    LDCommand.Parameters.Add(OracleParameter3).Value = 'R';
                    LDCommand.CommandText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.Reinlgenjournalvoucher);
                    smOptionText = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spRREINLGENJRNVRCHR);
                    imOptionno = 776;
                }

                // The row count is not used later; the procedure must finish before the setup
                // query and the history entry.
                int Result = LDCommand.ExecuteNonQuery();

                dsFetchData = new DataSet();
                loConStr = string.Empty;
                loConStr = Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.spFetchsetupia);
                loConStr += Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.IndividualWhere);
                loConStr += Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.gcFirmno);
                dcmd = dbConn.GetSqlStringCommand(loConStr);
                // The query runs on dbConn, outside orTransaction, so a later rollback does not
                // undo this read.
                dsFetchData = dbConn.ExecuteDataSet(dcmd);

                dalLDClassLibrary parObjLDClassLibrary = new dalLDClassLibrary(CurrUserObj);

                parObjLDClassLibrary.OptionHistory(Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.ApplicationName), smOptionText, imOptionno, Common.LDCommon.Enumareted(Common.LDCommon.GlobalEnumTypes.applicationno), "", "", 0, true, 1);

                // The error is read from ldclassobj after both the procedure and OptionHistory.
                // When ErrorHelper reports an error, the throw routes to the catch, which rolls
                // back.
                errormessage = ldclassobj.gcErrormessage;
                if (ErrorHelper.HasError(errormessage)) throw new System.Exception(errormessage);
                orTransaction.Commit();
            }
            catch (Exception ex)
            {
                tcErr = ex.Message;
                if (orTransaction != null)
                {
                    orTransaction.Rollback();
                }
                // A bare throw rethrows the original exception with its stack, after the rollback.
                throw;
            }
            finally
            {
                // Kill runs on both success and failure, so this instance's ldclassobj connection
                // has been released once the method ends.
                DBConnection.Kill(ldclassobj);
            }
            // This line is reached only after a commit, and it throws if the setup query returned
            // no tables.
            return dsFetchData.Tables[0];

        }
        #endregion  

    }

}
