/*
 * Uploads an import file from the local download folder to the server, then runs one of two stored
 * procedures so the database loads it as exchange turnover data or as script data, and finally
 * writes an option history entry. The constructor binds the instance to a user, creates the
 * ldclasslibrary object and gets the Database. ImportExchTurnover then reuses those fields: the
 * same ldclasslibrary is passed to the upload, read for its error text and handed to
 * DBConnection.Kill at the end.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class DALImportExchTurnover
    {
        Database objDatabase;
        modUser currUserObj;
        string _strFileName = string.Empty;
        /// <summary>
        /// Reset to null at the start of each import so the finally block only disposes a command
        /// created by that call.
        /// </summary>
        System.Data.Common.DbCommand objCommand = null;
        ldclasslibrary objLDClass = null;
        /// <summary>
        /// The ldclasslibrary created here is the one whose gcErrormessage ImportExchTurnover reads
        /// after the upload and whose connection it releases through DBConnection.Kill.
        /// </summary>
        public DALImportExchTurnover(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objLDClass = new ldclasslibrary();
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            string conn = DBConnection.Initconnection(CurrUserObj, objLDClass, "");
        }
        private modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }

        /// <summary>
        /// Returns an empty string on success, and also when a caught exception's message is not
        /// treated as an error by ErrorHelper.HasError. Returns the processed message when it is.
        /// </summary>
        public string ImportExchTurnover(string tcExchange, string tcFileName, DateTime tdDwnldDate, int tnFileType,
                                          String tcOperation, Boolean tcScriptFile, GetDirPath tcOutputlocation)
        {
            objCommand = null;
            objDatabase = DBHelper.GetDatabase(this.CurrUserObj);
            string strexportpath = tcOutputlocation.DirPath;
            string clientPath = bllBase.getDownloadPath();
            // The local source path is the download path joined to tcFileName with no separator
            // added, so the download path must end with one. Upload failures are reported through
            // gcErrormessage rather than thrown, which is why the next lines check it.
            ftpservertransfer.WebRequestput.Serverfileupload("", clientPath + tcFileName, tcFileName, objLDClass);
            string errStr = objLDClass.gcErrormessage;
            // This throw comes before the try, so it reaches the caller directly and the finally
            // cleanup does not run for it.
            if (ErrorHelper.HasError(errStr)) throw new System.Exception(errStr);
            try
            {
                // The turnover procedure takes the file type, and the script procedure takes the
                // operation instead.
                if (!tcScriptFile)
                {
                    objCommand = objDatabase.GetStoredProcCommand("procimport.ldproc_insert_exchturnover");
                    objDatabase.AddInParameter(objCommand, "@firmnumber", DbType.String, this.CurrUserObj.FirmNumber);
                    objDatabase.AddInParameter(objCommand, "@financialyear", DbType.String, this.CurrUserObj.FinancialYear);
                    objDatabase.AddInParameter(objCommand, "@exchange", DbType.String, tcExchange);
                    objDatabase.AddInParameter(objCommand, "@filename", DbType.String, tcFileName);
                    objDatabase.AddInParameter(objCommand, "@inpath", DbType.String, strexportpath);
                    objDatabase.AddInParameter(objCommand, "@dwnlddate", DbType.Date, tdDwnldDate);
                    objDatabase.AddInParameter(objCommand, "@filetype", DbType.Int32, tnFileType);
                }
                else
                {
                    // The flag is always true in this branch, so this check never skips the script
                    // command.
                    if (tcScriptFile)
                    {
                        objCommand = objDatabase.GetStoredProcCommand("procimport.ldproc_insert_exchscript");
                        objDatabase.AddInParameter(objCommand, "@firmnumber", DbType.String, CurrUserObj.FirmNumber);
                        objDatabase.AddInParameter(objCommand, "@financialyear", DbType.String, CurrUserObj.FinancialYear);
                        objDatabase.AddInParameter(objCommand, "@exchange", DbType.String, tcExchange);
                        objDatabase.AddInParameter(objCommand, "@operation", DbType.String, tcOperation);
                        objDatabase.AddInParameter(objCommand, "@filename", DbType.String, tcFileName);
                        objDatabase.AddInParameter(objCommand, "@inpath", DbType.String, strexportpath);
                        objDatabase.AddInParameter(objCommand, "@dwnlddate", DbType.Date, tdDwnldDate);
                    }
                }
                objDatabase.ExecuteNonQuery(objCommand);
                int desoptionno = 1348;
                // The date is formatted with outputDateFormat.dateFormat, so the history text
                // follows that shared setting.
                string strhistory = "Exchange " + tcExchange + " imported from tradeinfo for the date " + tdDwnldDate.ToString(outputDateFormat.dateFormat);
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Import", strhistory, desoptionno, "LDReport", "", "", 0, true);
            }
            catch (System.Exception r)
            {
                errStr = r.Message;
                // The out argument overwrites errStr with the processed text. When HasError
                // returns false, control falls through to the empty-string return.
                if (ErrorHelper.HasError(errStr, out errStr))
                {
                    return errStr;
                }
            }
            finally
            {
                // Runs even after the return in the catch, so the command and connection are
                // released on both paths.
                if (objCommand != null) objCommand.Dispose();
                DBConnection.Kill(objLDClass);
            }
            return "";
        }
    }
}
