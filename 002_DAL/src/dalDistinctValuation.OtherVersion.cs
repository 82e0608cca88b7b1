/*
 * Reads and updates distinct-valuation data for the current user's firm through an Enterprise
 * Library Database resolved from that user. The constructor creates two library objects and the
 * database handle that both methods use. GetDistinctValuation writes an option-history entry, then
 * runs a two-branch UNION ALL query and returns the rows as a DataSet. UpDelDistinctValuation
 * writes history, initialises a connection on objLib, and uploads a local file. Only if the upload
 * reports no error does it run the PRO_UD_GEN procedure with the file name, returning
 * Information.OK or the exception message, and it always calls DBConnection.Kill on objLib at the
 * end.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using DAL;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using ldclasslibrary = Ldcommon.ldclasslibrary;


namespace DAL
{
    public class dalDistinctValuation : DalDispose
    {
        /// <summary>
        /// Hidden from the debugger's variable views; the CurrUserObj property is the only way this
        /// class reads or sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        private Database _Database;
        /// <summary>
        /// objLib is the object used for the connection, the upload and the final Kill in
        /// UpDelDistinctValuation, while objInitLib is only passed to the constructor's
        /// Initconnection call.
        /// </summary>
        ldclasslibrary objLib = null;
        ldclasslibrary objInitLib = null;

        public dalDistinctValuation(modUser vCurrUserObj)
        {
                objLib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            objInitLib = new ldclasslibrary();
            // Both methods build their commands from _Database, so it has to be resolved here
            // before either one is called.
            _Database = DBHelper.GetDatabase(CurrUserObj);
            string Initconnection = DBConnection.Initconnection(CurrUserObj, objInitLib, "");
        }
        public modUser CurrUserObj { get { return _CurrUserObj; } set { _CurrUserObj = value; } }
        public DataSet GetDistinctValuation()
        {
            DataSet tdsOutput = new DataSet();
            DbCommand dbcmd = null;
            string tcCmdTxt = string.Empty;
            try
            {
                int nYearCode = 2017;
                string tcProjectPath = ldclasslibrary.SolutionName;

                dalLDClassLibrary objLDLib = new dalLDClassLibrary(CurrUserObj);
                // The history entry is written before the query text is built, so it is recorded
                // even if the query later fails.
                objLDLib.OptionHistory(ProjectSetup.ModuleName, tcProjectPath, nYearCode, Cursor, "", "", 0, true, 1);
                tcCmdTxt = "SELECT 2003 AS COPTION,DISTVAL_ID AS CPRIMARYID,B.TRN_DATE AS TRN_DATE,";
                tcCmdTxt += "B.SECURITY_CD AS SECURITY_CD,B.SERIES AS SERIES,DATEFROM AS DATEFROM,DATETO AS DATETO,";
                tcCmdTxt += "DISTVALUE_FL AS DISTVALUE_FL,VALUATION AS VALUATION,B.FIRM_NO AS FIRM_NO,BROKERTYPE AS BROKERTYPE  ";
                // The first branch of the UNION ALL joins the F&O price file; both branches
                // are limited to the current user's firm.
                tcCmdTxt += " FROM CONMST_DIS_VAL A,EXMST_BOLT_BHAV_FO B ";
                tcCmdTxt += " WHERE A.SERIES = B.SERIES AND A.SECURITY_CD = B.SECURITY_CD";
                tcCmdTxt = tcCmdTxt + " AND B.FIRM_NO='" + CurrUserObj.FirmNumber + "'";
                // UNION ALL keeps duplicate rows, so a valuation whose series and security code
                // match rows in both price tables comes back once from each branch.
                tcCmdTxt += " UNION ALL SELECT 2003 AS COPTION,DISTVAL_ID AS CPRIMARYID,B.TRN_DATE AS TRN_DATE,";
                tcCmdTxt += "B.SECURITY_CD AS SECURITY_CD,B.SERIES AS SERIES,DATEFROM AS DATEFROM,DATETO AS DATETO,";
                tcCmdTxt += "DISTVALUE_FL AS DISTVALUE_FL,VALUATION AS VALUATION,B.FIRM_NO AS FIRM_NO,BROKERTYPE AS BROKERTYPE  ";
                tcCmdTxt += " FROM CONMST_DIS_VAL A,EXMST_BOLT_BHAV B ";
                tcCmdTxt = tcCmdTxt + " WHERE B.FIRM_NO='" + CurrUserObj.FirmNumber + "'";
                tcCmdTxt += " AND A.SERIES = B.SERIES";
                tcCmdTxt += " AND A.SECURITY_CD = B.SECURITY_CD";
                dbcmd = _Database.GetSqlStringCommand(tcCmdTxt);
                DBHelper.AddCursor(ref dbcmd, "CURSOR");
                tdsOutput = _Database.ExecuteDataSet(dbcmd);
            }
            finally
            {
                // No catch block is present, so query errors reach the caller, but the command is
                // still disposed.
                if (dbcmd != null) dbcmd.Dispose();
            }
            return tdsOutput;
        }
        public string UpDelDistinctValuation(string tcFilePath, string tcFileName, string tcServerLdOutput)
        {
            string tcOutput = null;
            DbCommand dbcmd = null;
            try
            {
                int nYearCode = 2017;
                string tcProjectPath = ldclasslibrary.SolutionName;

                dalLDClassLibrary objLDLib = new dalLDClassLibrary(CurrUserObj);
                objLDLib.OptionHistory(ProjectSetup.ModuleName, tcProjectPath, nYearCode, Cursor, "", "", 0, true, 1);
                // This connection on objLib is the one the upload uses and the one the finally
                // block kills.
                string Initconnection = DBConnection.Initconnection(CurrUserObj, objLib, "");

                // The upload reports failure through objLib.gcErrormessage rather than by
                // throwing. The message is read straight away and turned into an exception, so the
                // procedure never runs after a failed upload.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcFilePath + tcFileName, tcFileName, objLib);
                string lcError = objLib.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }
                // Every argument, including the financial year, is passed as a string parameter.
                dbcmd = _Database.GetStoredProcCommand("PRO_UD_GEN");
                _Database.AddInParameter(dbcmd, "@LNFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                _Database.AddInParameter(dbcmd, "@LNYEAR", DbType.String, CurrUserObj.FinancialYear);
                _Database.AddInParameter(dbcmd, "@LCFILENAME", DbType.String, tcFileName);
                _Database.AddInParameter(dbcmd, "@LCSERVER", DbType.String, tcServerLdOutput);
                int nAffact = _Database.ExecuteNonQuery(dbcmd);
                // The finally block still runs before this return, so the command is disposed and
                // objLib is killed on success too.
                tcOutput = Information.OK;
                return tcOutput;
            }
            catch (Exception ex)
            {
                // Any failure in history, upload or procedure becomes the return value instead of
                // propagating, so callers must compare the result with Information.OK.
                tcOutput = ex.Message;
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
                DBConnection.Kill(objLib);
            }
            return tcOutput;
        }
    }
}
