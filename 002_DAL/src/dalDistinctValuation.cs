/*
 * Data access for distinct valuation records of the current user's firm, with one query that lists
 * them per file and one upload that sends a file to a server and records it through a stored
 * procedure. The constructor resolves the database from the user, and both methods run their
 * commands through it. Each method first records an option history entry through
 * dalLDClassLibrary.OptionHistory before touching the data. The read lets exceptions reach the
 * caller, while the upload turns any failure into a returned message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public class dalDistinctValuation
    {
        /// <summary>
        /// Resolved from the current user in the constructor and shared by both methods for
        /// building and executing commands.
        /// </summary>
        Database DBHelper;
        modUser _CurrUserObj;
        /// <summary>
        /// Passed to the upload call, whose error text is read back from gcErrormessage afterwards.
        /// </summary>
        ldclasslibrary _errorHelper = null;
        ldclasslibrary ldLib = null;
        /// <summary>
        /// CurrUserObj is assigned before GetDatabase because the database lookup reads it.
        /// </summary>
        public dalDistinctValuation(modUser vCurrUserObj)
        {
            _errorHelper = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            ldLib = new ldclasslibrary();
            DBHelper = DAL.DBHelper.GetDatabase(CurrUserObj);
            string sDBConnString = DBConnection.Initconnection(CurrUserObj, ldLib, "");
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Has no catch block, so query or connection errors propagate to the caller after the
        /// command is disposed.
        /// </summary>
        public DataSet GetDistinctValuation()
        {
            DataSet dsInf = new DataSet();
            System.Data.Common.DbCommand Dbcmd = null;
            String mQry = string.Empty;
            try
            {
                int nYear = 2017;
                string tcAppId = Convert.ToString("DistinctValuation");
                dalLDClassLibrary objldclass = new dalLDClassLibrary(CurrUserObj);
                var resultyear = objldclass.OptionHistory("dbo.LDDistinctValuation", tcAppId, nYear, "Update", "", "", 0, true);
                // Rows are grouped per file name, firm and year, and each other column is reduced
                // with min or max to one value per group.
                mQry = "Select distinct p.filename, min(logtime) logtime, min(serverldoutput) ServerldOutput,p.cFirmnumber FirmNumber, p.FinancialYear ";
                // The correlated subquery picks the smallest customer code among derivative orders
                // of the same firm and year with segment 0 and the distinct valuation flag set.
                mQry = mQry + " ,(select min(cCustcode) from dbo.ldpunchorder where cexchange in ('NF','AF') and cinstname in ('FUTIDX','FUTSTK','OPTIDX','OPTSTK') and cfirmnumber=a.cfirmnumber and financialyear=a.financialyear and nsegment=0 and lDistinctValuationauto=1) cCustcode ";
                // Neighbouring serials are computed as integers and then converted back to text;
                // for serial "105" this gives "104" and "106". Because min runs on varchar values,
                // the comparison is textual.
                mQry = mQry + " ,min(convert(varchar(10),cserialno)) cserialno ,min(convert(varchar(10),(cast(cserialno as int)-1))) lastorderserial  ";
                mQry = mQry + " ,min(convert(varchar(10),(cast(cserialno as int)+1))) nextorderserial ";
                mQry = mQry + " ,min(cBranchcode) cBranchcode, min(crestserialno) crestserialno, ";
                mQry = mQry + " max(convert(datetime,ctime)) ctime, min(cBou) cBou ,min(cAppName) cAppName  ";
                mQry = mQry + " from dbo.LDDistinctValuation p INNER JOIN ldpunchorder a ";
                mQry = mQry + " ON a.NSEGMENT=P.NSEGMENT and a.cFirmNumber = p.cFirmnumber and a.FinancialYear=p.FinancialYear ";
                mQry = mQry + " and a.cinstname in ('FUTIDX','FUTSTK','OPTIDX','OPTSTK') and a.lDistinctValuationauto=1 ";
                // The firm number is bound as a parameter rather than concatenated into the SQL
                // text.
                mQry = mQry + "where p.cfirmnumber = @tcFirmnumber ";
                mQry = mQry + " group by p.filename,p.cfirmnumber,p.financialyear,a.cfirmnumber,a.financialyear ";
                Dbcmd = DBHelper.GetSqlStringCommand(mQry);
                DBHelper.AddInParameter(Dbcmd, "tcFirmnumber", System.Data.DbType.String, Convert.ToString(CurrUserObj.FirmNumber));

                DAL.DBHelper.AddCursor(ref Dbcmd, "RefCursor");
                dsInf = DBHelper.ExecuteDataSet(Dbcmd);

            }
            finally
            {
                if (Dbcmd != null) Dbcmd.Dispose();
            }

            return dsInf;
        }
        /// <summary>
        /// Uploads the file, then calls the stored procedure with firm, financial year, file name
        /// and output path. It returns "success", or the exception message instead of throwing.
        /// </summary>
        public string UpDelDistinctValuation(string tcFilePath, string tcFileName, string tcServerLdOutput)
        {
            string mRes = null;
            System.Data.Common.DbCommand Dbcmd = null;
            try
            {
                int nYear = 2017;
                string tcAppId = Convert.ToString("DistinctValuation Upload");
                dalLDClassLibrary objldclass = new dalLDClassLibrary(CurrUserObj);
                var resultyear = objldclass.OptionHistory("dbo.LDDistinctValuation", tcAppId, nYear, "Update", "", "", 0, true);
                String mResult = DBConnection.Initconnection(CurrUserObj, _errorHelper, "");
                // The local path is tcFilePath + tcFileName joined directly, so tcFilePath must
                // already end with a separator.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcFilePath + tcFileName, tcFileName, _errorHelper);
                string mError = _errorHelper.gcErrormessage;
                // An upload error becomes an exception here so the stored procedure is skipped and
                // the error text is returned to the caller.
                if (ErrorHelper.HasError(mError)) throw new Exception(mError);

                Dbcmd = DBHelper.GetStoredProcCommand("LDDistinctValuation_Updelbyfirm_SP");
                DBHelper.AddInParameter(Dbcmd, "tcFirmnumber", System.Data.DbType.String, Convert.ToString(CurrUserObj.FirmNumber));
                DBHelper.AddInParameter(Dbcmd, "tcFinancialYear", System.Data.DbType.String, Convert.ToString(CurrUserObj.FinancialYear));
                DBHelper.AddInParameter(Dbcmd, "tcFileName", System.Data.DbType.String, Convert.ToString(tcFileName));
                DBHelper.AddInParameter(Dbcmd, "tcServerldOutput", System.Data.DbType.String, Convert.ToString(tcServerLdOutput));
                DBHelper.ExecuteNonQuery(Dbcmd);

                mRes = "success";
                return mRes;
            }
            catch (Exception dle)
            {
                mRes = dle.Message;
            }
            finally
            {
                if (Dbcmd != null) Dbcmd.Dispose();
            }
            return mRes;
        }
    }
}
