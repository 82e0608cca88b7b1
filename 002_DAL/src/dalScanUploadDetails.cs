/*
 * Reads and saves scanned client document records for the current user's firm.
 * GetScanDocumentDetails lists active document types, and GetScanUploadDetails joins a client's
 * scanned files with company and client names. SaveScanUpload checks the file name with
 * ResolveUploadPath, sends the file to the server, then calls PRC_UPDATECOROPRATESCANFILE. The
 * list query and the save each write an OptionHistory record before touching the data. The
 * constructor sets the user, adminDB and objclasslibrary that the later methods use, so it must
 * run first.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;

using System.Web;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalScanUploadDetails : DalDispose
    {
        #region Constructor
        Microsoft.Practices.EnterpriseLibrary.Data.Database adminDB;
        Model.modUser _CurrUserObj;
        string _connectStringNew = string.Empty;

        Ldcommon.ldclasslibrary objclasslibrary = null;

        /// <summary>
        /// The library object and the user are assigned before GetDatabase and Initconnection,
        /// because both calls use them.
        /// </summary>
        public dalScanUploadDetails(Model.modUser currUser)
        {
            objclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            adminDB = DBHelper.GetDatabase(CurrUserObj);
            string strRes = DBConnection.Initconnection(currUser, objclasslibrary, "");
        }
        #endregion

        #region "private Properties"


        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion


        #region Scan Upload Details
        /// <summary>
        /// Returns only rows with isactive=1 whose UsesdFor is 'L' or 'A', passed through
        /// DBHelper.QueryCreator and read through the cursor named by DBHelper.CURSORNAME.
        /// </summary>
        public DataSet GetScanDocumentDetails()
        {
            DbCommand cmd = null;
            string strSQL;

            DataSet objDataset = null;
            string myQuery = string.Empty;


            myQuery = "Select Name,IsActive,DocumentID from DocumentPersonalInfoMaster where UsesdFor in ('L','A') AND isactive=1";
            strSQL = DBHelper.QueryCreator(myQuery).ToString();
            cmd = adminDB.GetSqlStringCommand(strSQL);
            DBHelper.AddCursor(ref cmd, DBHelper.CURSORNAME);
            objDataset = adminDB.ExecuteDataSet(cmd);
            return objDataset;
        }


        /// <summary>
        /// Lists scanned files for one client code within the user's firm, keeping only
        /// ClientFilesScan rows whose Ownercode is null. The command is disposed in finally even
        /// when execution throws.
        /// </summary>
        public DataSet GetScanUploadDetails(Model.getClientListCrietria objGetClientListCrietria)
        {

            DataSet objDataset = new DataSet();
            DbCommand cmd = null;
            string strSQL = string.Empty;
            // This local hides the objclasslibrary field, so the connection setup here uses a new
            // instance, not the constructor's.
            Ldcommon.ldclasslibrary objclasslibrary = new Ldcommon.ldclasslibrary();
            string strRes = DBConnection.Initconnection(CurrUserObj, objclasslibrary, "");

            try
            {

                strSQL = "Select ";
                strSQL = strSQL + " COL.OWNCODE OWNCODE";
                strSQL = strSQL + " ,COL.OCLTCD OCLTCD ";
                strSQL = strSQL + " ,CML.OCOMPANYNAME OCOMPANYNAME";
                strSQL = strSQL + " ,COL.Name GroupName";
                // The stored path is returned under the column name FILENAME.
                strSQL = strSQL + " ,COL.filestoragepath FILENAME";
                strSQL = strSQL + " ,MA.Clientname ACTUALCLIENT";
                strSQL = strSQL + " ,COL.DocumentID DOCUMENTID";
                strSQL = strSQL + " ,COL.finalfilestoragepath ";
                    
                strSQL = strSQL + " from ClientFilesScan COL,MainCLient CML ,MAINETABLE MA";
                strSQL = strSQL + " WHERE";
                strSQL = strSQL + " COL.Ownercode is null";
                strSQL = strSQL + " and CML.OOWNCODE=COL.OOWNCODE";
                strSQL = strSQL + " and MA.ID=CML.OCLTCD";
                // Quotes in the client code are doubled, and a null code becomes '' so the filter
                // matches an empty code.
                strSQL = strSQL + " and CML.OOWNCODE='" + (objGetClientListCrietria.OOWNCODE ?? string.Empty).Replace("'", "''") + "'";
                strSQL = strSQL + " and CML.firmnumber='" + CurrUserObj.FirmNumber + "'";
                strSQL = DBHelper.QueryCreator(strSQL).ToString();
                cmd = adminDB.GetSqlStringCommand(strSQL);
                DBHelper.AddCursor(ref cmd, DBHelper.CURSORNAME);
                string tcstatus = "View ScanUpload Screen dataset";
                short necessary = 2567;
                dalLDClassLibrary objdal = new dalLDClassLibrary(CurrUserObj);
                // Logged before ExecuteDataSet, so the history call runs even if the query fails.
                objdal.OptionHistory("20", tcstatus, necessary, "", "", "", 0, true, 1);
                objDataset = adminDB.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return objDataset;
        }




        

        /// <summary>
        /// Returns an empty string on success or the exception message on failure.
        /// ResolveUploadPath, the server upload and the connection opening all run before the try,
        /// so their exceptions reach the caller instead of the message.
        /// </summary>
        public string SaveScanUpload(string lcFileDirectory, Model.getClientListCrietria objGetClientListCrietria, string UserAction)
        {

            
            string ErrorMessage = string.Empty;
            DataSet objTMPExlSet = new DataSet();
            adminDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            // The path is checked before the upload starts, so an out-of-directory file name stops
            // the save with ArgumentException.
            ftpservertransfer.WebRequestput.Serverfileupload("", ResolveUploadPath(bllBase.getDownloadPath(), objGetClientListCrietria.FILENAME), objGetClientListCrietria.FILENAME, objclasslibrary);
            string strConn = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection adminConnection = new OracleConnection(strConn);
            adminConnection.Open();
            OracleTransaction TSQL = null;
            TSQL = adminConnection.BeginTransaction();

            string lcFilenamenew = bllBase.getDownloadPath();
            DataTable dt = new DataTable();
            OracleCommand adminCommand = new OracleCommand();
            adminCommand.Connection = adminConnection;
            adminCommand.CommandType = CommandType.StoredProcedure;
            adminCommand.Transaction = TSQL;

            try
            {



                string tcstatus = "View ClientFilescan Stored Procedure " + "PRC_UPDATECOROPRATESCANFILE";
                short necessary = 2567;
                dalLDClassLibrary objdal = new dalLDClassLibrary(CurrUserObj);
                // The history record is written inside the try, before the procedure runs, so a
                // failing procedure still follows a logged call.
                objdal.OptionHistory("20", tcstatus, necessary, "", "", "", 0, true, 1);
                cmd = adminDB.GetStoredProcCommand("PRC_UPDATECOROPRATESCANFILE");
                adminDB.AddInParameter(cmd, "IN_USERACTION", DbType.String, UserAction);
                adminDB.AddInParameter(cmd, "IN_OWNCODE", DbType.String, objGetClientListCrietria.OOWNCODE);
                adminDB.AddInParameter(cmd, "IN_FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                adminDB.AddInParameter(cmd, "IN_DOCUMENTID", DbType.String, objGetClientListCrietria.DOCUMENTID);
                adminDB.AddInParameter(cmd, "IN_FILENAME", DbType.String, objGetClientListCrietria.FILENAME);
                adminDB.AddInParameter(cmd, "IN_LOGINID", DbType.String, "LOGINID");
                adminDB.AddInParameter(cmd, "IN_HOLDERTYPE", DbType.Int16, objGetClientListCrietria.HolderType);
               
                adminDB.ExecuteNonQuery(cmd);
                TSQL.Commit();
                adminConnection.Close();
            }
            catch (Exception ex)
            {

                // A procedure or commit failure skips TSQL.Commit and is returned as text rather
                // than thrown.
                ErrorMessage = ex.Message + "\n\n" + _connectStringNew;
            }
            finally
            {


                if (cmd != null)
                {
                    cmd.Dispose();
                }
                // Runs on both paths and disposes the transaction and connection opened before the
                // try.
                TSQL.Dispose();
                adminConnection.Dispose();

            }
            return ErrorMessage;

        }

        /// <summary>
        /// Throws when basePath plus fileName resolves outside basePath's directory. With C:\dl\
        /// and a.pdf, the check base is C:\dl\ and C:\dl\a.pdf passes; ..\x.pdf resolves to
        /// C:\x.pdf and throws. The unnormalized joined string is returned.
        /// </summary>
        private static string ResolveUploadPath(string basePath, string fileName)
        {
            string localPath = basePath + fileName;
            // Appending "_" makes GetDirectoryName give the directory itself when basePath ends in
            // a separator (C:\dl\_ gives C:\dl), and the parent when it does not.
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"));
            // The trailing separator keeps C:\dl from matching C:\dlx\file as a prefix.
            string fullBase = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(localPath);
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "fileName");
            }
            return localPath;
        }


        #endregion
    }
}
