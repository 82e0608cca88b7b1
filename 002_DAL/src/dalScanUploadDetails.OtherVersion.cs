/*
 * Reads and saves scanned client document records for the current user's firm.
 * GetScanDocumentDetails runs a stored query key, and GetScanUploadDetails builds an Oracle join
 * of uploads, user names and client details. SaveScanUpload first pushes the file to the server,
 * then calls the SAVESCANUPLOAD procedure. All three methods rely on the user, the _Database
 * handle and objclslib that the constructor sets up, so the constructor must run first.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using Model;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalScanUploadDetails
    {
        /// <summary>
        /// Enterprise Library database picked for the current user; SaveScanUpload replaces it with
        /// a fresh one from DBHelper.GetDatabase before saving.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database _Database;
        string _strPassword;
        Model.modUser _objCurrUser;
        /// <summary>
        /// Created in the constructor and reused by SaveScanUpload when it calls the server file
        /// upload.
        /// </summary>
        Ldcommon.ldclasslibrary objclslib = null;

        /// <summary>
        /// The library object and the user are assigned before GetDatabase and Initconnection,
        /// because both calls take them as input.
        /// </summary>
        public dalScanUploadDetails(Model.modUser currUser)
        {
            objclslib = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            _Database = DBHelper.GetDatabase(CurrUserObj);
            string strMyconn = DAL.DBConnection.Initconnection(currUser, objclslib, "");
        }


        Model.modUser CurrUserObj
        {
            get
            {
                return _objCurrUser;
            }
            set
            {
                _objCurrUser = value;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; Convert.ToString turns null into an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Builds the command from the text DBHelper.QueryCreator returns for the key QRY131_0,
        /// attaches the cursor named by bllBase._strCursorName, and returns whatever DataSet
        /// ExecuteDataSet fills.
        /// </summary>
        public DataSet GetScanDocumentDetails()
        {
            System.Data.Common.DbCommand _dbCmd = null;
            System.Data.DataSet dst = null;

            string _QRYScanUploadProc = string.Empty;
            string _strQuery = string.Empty;
            _QRYScanUploadProc = "QRY131_0";
            _strQuery = DBHelper.QueryCreator(_QRYScanUploadProc);
            _dbCmd = _Database.GetSqlStringCommand(_strQuery);
            DBHelper.AddCursor(ref _dbCmd, bllBase._strCursorName);
            dst = _Database.ExecuteDataSet(_dbCmd);
            return dst;
        }
        /// <summary>
        /// Lists one client's uploaded documents, newest first, and writes an OptionHistory record
        /// before the query runs. The command is disposed in finally even when execution throws.
        /// </summary>
        public DataSet GetScanUploadDetails(Model.getClientListCrietria objGetClientListCrietria)
        {
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand _dbCmd = null;

            string _QRYScanUploadDetails = string.Empty;
            string _strQuery = string.Empty;
            // Local library object and connection setup, separate from the ones made in the
            // constructor.
            Ldcommon.ldclasslibrary objclslib1 = new Ldcommon.ldclasslibrary();
            string strMyconn = DAL.DBConnection.Initconnection(CurrUserObj, objclslib1, "");
            try
            {

                _QRYScanUploadDetails = "select A.*,(B.LNAME || ' ' || B.FNAMES) DOWNLOADEDBY, D.LNAME || ' ' || D.FNAMES WITHDRAWNBY,  "; ;
                _QRYScanUploadDetails += "E.LNAME || ' ' || E.FNAMES INACTIVEBY,c.PAN,  C.MEM_NAME, (C.ADDR1 || ' ' || C.ADDR2 || ' ' || C.ADDR3 || ' ' || C.CITY)ADDRESS, ";
                _QRYScanUploadDetails += "C.EMAIL, C.MOBILE_NO, C.PIN from TBL_DOC_UPLOAD_DTLS a,";
                _QRYScanUploadDetails += "bkacc_users b,bkacc_users d,bkacc_users e,client_master c ";
                // The (+) outer joins keep an upload row even when its downloader, withdrawer or
                // inactivating user code has no match in bkacc_users; the name columns are then
                // blank.
                _QRYScanUploadDetails += "where a.DOWNL_CODE=b.code(+) ";
                _QRYScanUploadDetails += "and C.CLIENT_CODE=A.CLIENT_CODE ";
                // The client_master join is inner, so an upload is listed only when its client
                // code and holder type both match a client row.
                _QRYScanUploadDetails += "and C.DUMMY2=A.HOLDER_TYPE ";
                _QRYScanUploadDetails += "and d.code(+)=a.WITHDRAWN_BY  ";
                _QRYScanUploadDetails += "and e.code(+)=a.INACTIVE_BY ";
                // Both filter values go through SqlLiteral so a quote in them cannot end the
                // literal.
                _QRYScanUploadDetails += "and a.CLIENT_CODE='" + SqlLiteral(objGetClientListCrietria.OOWNCODE) + "' ";
                _QRYScanUploadDetails += "and C.FIRMCODE='" + SqlLiteral(CurrUserObj.FirmNumber) + "' ";
                // MIS_DATE is parsed as DD/MM/YY so rows sort by date, not text: 05/01/24 comes
                // before 28/12/23 in this descending order.
                _QRYScanUploadDetails += "ORDER BY TO_DATE(A.MIS_DATE,'DD/MM/YY') DESC";
                _strQuery = DBHelper.QueryCreator(_QRYScanUploadDetails);
                _dbCmd = _Database.GetSqlStringCommand(_strQuery);
                DBHelper.AddCursor(ref _dbCmd, bllBase._strCursorName);
                String QueryString = "SELECT * FROM clientMultiDp WHERE Client_Code ='";
                Int16 _Holder = 1381;
                // Runs before ExecuteDataSet, so the history call happens even if the query then
                // fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SCANUPLOAD", QueryString, _Holder, "Scan Upload Details", "", "", 0, true);
                ds = _Database.ExecuteDataSet(_dbCmd);
            }
            finally
            {
                if (_dbCmd != null)
                {
                    _dbCmd.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Sends the file at bllBase.getDownloadPath() plus FILENAME to the server, then runs
        /// SAVESCANUPLOAD with the given action. It returns an empty string on success or the
        /// exception message plus "::". The upload and the connection opening sit before the try,
        /// so their exceptions reach the caller instead of the message.
        /// </summary>
        public string SaveScanUpload(string lcFileDirectory,Model.getClientListCrietria objGetClientListCrietria, string UserAction)
        {
            string msg = string.Empty;
            DataSet ds = new DataSet();
            System.Data.Common.DbCommand _dbCmd = null;
            _Database = DBHelper.GetDatabase(CurrUserObj);
            string mconn = DAL.DBHelper.GetMyconn(CurrUserObj);
            ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + objGetClientListCrietria.FILENAME, objGetClientListCrietria.FILENAME, objclslib);
            OracleConnection myconn = new OracleConnection(mconn);
            myconn.Open();
            OracleTransaction ts = null;
            ts = myconn.BeginTransaction();
            string _Database2 = bllBase.getDownloadPath();
            DataTable dt = new DataTable();
            OracleCommand objOraCommand = new OracleCommand();
            objOraCommand.Connection = myconn;
            objOraCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objOraCommand.Transaction = ts;
            try
            {
           

                _dbCmd = _Database.GetStoredProcCommand("SAVESCANUPLOAD");
                _Database.AddInParameter(_dbCmd, "PACTION", DbType.String, UserAction);
                _Database.AddInParameter(_dbCmd, "POWNCODE", DbType.String, objGetClientListCrietria.OOWNCODE);
                _Database.AddInParameter(_dbCmd, "PFIRMCODE", DbType.String, CurrUserObj.FirmNumber);
                _Database.AddInParameter(_dbCmd, "PDOCUMENTID1", DbType.String, objGetClientListCrietria.DOCUMENTID);
                _Database.AddInParameter(_dbCmd, "PFILENAME1", DbType.String, objGetClientListCrietria.FILENAME);
                // Two holder parameters are sent: pholdertype is always "0", while PHOLDER_TYPE
                // carries the criteria's HolderType as Int16.
                _Database.AddInParameter(_dbCmd, "pholdertype", DbType.String, "0");
                _Database.AddInParameter(_dbCmd, "PHOLDER_TYPE", DbType.Int16, objGetClientListCrietria.HolderType);
                int Value = _Database.ExecuteNonQuery(_dbCmd);
                ts.Commit();
                myconn.Close();
            }
            catch (Exception ex)
            {

                // The commit is skipped on failure, and the error comes back as text rather than
                // being thrown.
                msg = ex.Message + "::";
            }
            finally
            {
                if (_dbCmd != null)
                {
                    _dbCmd.Dispose();
                }
                // Runs on both paths and disposes the transaction and connection opened above.
                ts.Dispose();
                myconn.Dispose();
            }
            return msg;
        }

    }
}
