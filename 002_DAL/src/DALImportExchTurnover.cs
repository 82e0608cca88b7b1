/*
 * Uploads an import file from the local download folder to the server and has a stored procedure
 * load it, either as exchange turnover data or as script data, then writes an option history
 * entry. The constructor sets up the user, the ldclasslibrary and the Database. ImportExchTurnover
 * first checks that the file name resolves inside the download folder using IsInsideFolder, then
 * uploads it, checks the upload's error text, runs the chosen procedure and records history.
 * Command and connection cleanup happens in the finally block.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using Model;
using System.Data.Common;
using System.Dynamic;
using Ldcommon;
using System.Data.SqlClient;
using System.IO;

namespace DAL
{
    /// <summary>
    /// Derives from DalDispose. The fields below hold one user's database, helper object and
    /// current command across calls.
    /// </summary>
    public class DALImportExchTurnover : DalDispose
    {
        private Database database;
        private modUser currUserObj;
        private string returnString = string.Empty;
        private DbCommand dalCommand = null;
        private ldclasslibrary clsLib = null;
        
        public DALImportExchTurnover(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            clsLib = new ldclasslibrary();
            database = DBHelper.GetDatabase(CurrUserObj);
            string dbConnectionResult = DBConnection.Initconnection(CurrUserObj, clsLib, "");      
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
        /// Returns "Suucessfull" on success, and also when ErrorHelper.HasError does not treat a
        /// caught exception's message as an error. Returns the processed message when it does.
        /// File-name and upload errors are thrown instead.
        /// </summary>
        public string ImportExchTurnover(string tcExchange, string tcFileName, DateTime tdDwnldDate,int tnFileType,string tcOperation,bool tcScriptFile,GetDirPath tcOutputlocation)
        {
            dalCommand = null;
            database = DBHelper.GetDatabase(CurrUserObj);
            
            string serverpath = tcOutputlocation.DirPath;
            string downloadPath = bllBase.getDownloadPath();
            // The file name is joined to the download path with no separator added. For example,
            // "C:\dl" plus "a.txt" becomes "C:\dla.txt", which fails the folder check below.
            // "C:\dl\" plus "a.txt" passes.
            string filename = downloadPath + tcFileName;
            // This rejects empty names and names such as "..\x.txt" that resolve outside the
            // download folder, before anything is uploaded.
            if (string.IsNullOrEmpty(tcFileName) || !IsInsideFolder(downloadPath, filename))
                throw new System.Exception("Invalid file name " + tcFileName);
            ftpservertransfer.WebRequestput.Serverfileupload("", filename, tcFileName, clsLib);
            string errMsg = clsLib.gcErrormessage;
            // The upload reports failure through gcErrormessage. The throw happens outside the
            // try, so the caller receives it and the finally block does not run.
            if (ErrorHelper.HasError(errMsg)) throw new System.Exception(errMsg);
            try
            {
                // The turnover procedure takes the file type, and the script procedure takes the
                // operation instead.
                if (tcScriptFile == false)
                {
                    dalCommand = database.GetStoredProcCommand("ProcExchTurnOverFileDwnld");
                    database.AddInParameter(dalCommand, "piexecutionfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    database.AddInParameter(dalCommand, "piFinyear", DbType.String, CurrUserObj.FinancialYear);
                    database.AddInParameter(dalCommand, "piexchange", DbType.String, tcExchange);
                    database.AddInParameter(dalCommand, "piFilename", DbType.String, tcFileName);
                    database.AddInParameter(dalCommand, "piserverpath", DbType.String, serverpath);
                    database.AddInParameter(dalCommand, "piDwnLdDt", DbType.Date, tdDwnldDate);
                    database.AddInParameter(dalCommand, "piFiletype", DbType.Int32, tnFileType);
                }
                else if (tcScriptFile == true)
                {
                    dalCommand = database.GetStoredProcCommand("ProcscriptExchfiledownld");
                    database.AddInParameter(dalCommand, "piexecutionfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    database.AddInParameter(dalCommand, "piFinyear", DbType.String, CurrUserObj.FinancialYear);
                    database.AddInParameter(dalCommand, "piexchange", DbType.String, tcExchange);
                    database.AddInParameter(dalCommand, "piOperation", DbType.String, tcOperation);
                    database.AddInParameter(dalCommand, "piFilename", DbType.String, tcFileName);
                    database.AddInParameter(dalCommand, "piserverpath", DbType.String, serverpath);
                    database.AddInParameter(dalCommand, "piDwnLdDt", DbType.Date, tdDwnldDate);
                }

                int rowsAffected = database.ExecuteNonQuery(dalCommand);

                // The custom format gives a two-digit day, a two-digit month and a four-digit
                // year. In .NET, "/" in a custom format is replaced by the current culture's date
                // separator.
                string auditDesc = "Filename " + tcExchange + " for the date " + tdDwnldDate.ToString("dd/MM/yyyy");
                dalLDClassLibrary LDComman = new dalLDClassLibrary(CurrUserObj);
                LDComman.OptionHistory("LOGIN", auditDesc, 1348, "EXCHTURNOVER", "", "", 0, true, 1);
            }
            catch (System.Exception exp)
            {
                string msgToProcess = exp.Message;
                string processingMsg;
                // When HasError returns false, the exception is swallowed and the method still
                // returns the success text.
                if (ErrorHelper.HasError(msgToProcess, out processingMsg))
                {
                    return processingMsg;
                }
            }
            finally
            {
                // Runs after the return in the catch as well, so the command is disposed and the
                // connection killed on every path that enters the try.
                if (dalCommand != null)
                    dalCommand.Dispose();
                DBConnection.Kill(clsLib);

            }
            return "Suucessfull";
        }

        /// <summary>
        /// Resolves both paths and checks that the file lies strictly below the base folder. An
        /// empty base is treated as the current directory. A separator is appended so that base
        /// "C:\dl" becomes "C:\dl\" and "C:\dl2\a.txt" does not match. The comparison ignores case.
        /// The length test rejects the folder itself: "C:\dl\" resolves to a string equal to the
        /// base, so it fails.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string filePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string fileFull = Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase) && fileFull.Length > baseFull.Length;
        }
    }
}
