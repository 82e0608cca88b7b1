/*
 * Handles scrip-specific valuation for the current user: it fetches a client's valuation rows,
 * saves valuation data passed as an XML string, and imports an uploaded client-scrip file through
 * a stored procedure. The constructor stores the user, gets a Database and opens the shared
 * ldclassLibrary connection. Fetch and save hand that same ldclassLibrary to a scripbookactive
 * worker and read any failure back from its gcErrormessage. Import first uploads the file to the
 * server and then runs SPAB_CLIENTSCRIP_UPLOAD against it. Every public method kills the
 * ldclassLibrary connection in its finally block, so an instance is built for one operation.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using scripbookactivation;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.ServiceModel;
using System.Text;
using ftpservertransfer;
namespace DAL
{
    public class dalScripSpecificValuation : DalDispose
    {
        /// <summary>
        /// Set from DBHelper in the constructor; ImportScripFile replaces it with a database from
        /// DBConnection before building its command.
        /// </summary>
        Database _dataBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _currUserObj;
        /// <summary>
        /// Shared by every method: it is passed to Initconnection, to the valuation worker, to the
        /// file upload and to DBConnection.Kill, and it carries the error text of the last call in
        /// gcErrormessage.
        /// </summary>
        ldclasslibrary ldclassLibrary = null;
        /// <summary>
        /// Created with the instance and released after the first fetch or save.
        /// </summary>
        scripbookactive objscripvaluation = new scripbookactive();
        /// <summary>
        /// Reset at the start of fetch and save, then filled from ldclassLibrary.gcErrormessage
        /// after each call that can fail.
        /// </summary>
        string gsErrorMessage = string.Empty;

        /// <summary>
        /// Property CurrUser
        /// </summary>
        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        #region Constructor
        /// <summary>
        /// Runs the connection setup on ldclassLibrary, which the methods below use until they kill
        /// it.
        /// </summary>
        public dalScripSpecificValuation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _dataBase = DBHelper.GetDatabase(CurrUserObj);
            ldclassLibrary = new ldclasslibrary();
            string sRetStatus = DBConnection.Initconnection(CurrUserObj, ldclassLibrary, "");
        }
        #endregion Constructor

        /// <summary>
        /// This function is for Fetching data for scrip valuation
        /// </summary>
        public DataTable getScripvaluation(ScripSpecificValuationParam param)
        {
            // The history screen mode is "Fetch" alone, or "FetchScrips(With Both Angle)" when
            // AngleSelcn is 1.
            string sScreenmode = "Fetch" + ((param.AngleSelcn == 1) ? "Scrips(With Both Angle)" : "");
            // The history entry is written before the try block, so it is recorded even when the
            // fetch then fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("InstClient", sScreenmode, 1426, "ScripSpecificValuation", "", "", 0, true, 1);
            gsErrorMessage = string.Empty;
            DataTable dtscrip = new DataTable();
            try
            {
                // The angle selection is passed through unchanged, together with the client code
                // and the shared library object.
                dtscrip = objscripvaluation.Clispecificvaluation(param.ClientCode, ldclassLibrary, param.AngleSelcn);
                // Errors come back through ldclassLibrary.gcErrormessage rather than as
                // exceptions, so it must be read right after the call and before the connection is
                // killed.
                gsErrorMessage = ldclassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gsErrorMessage))
                    throw new Exception(gsErrorMessage);
            }
            finally
            {
                // Each public method releases the connection and disposes objscripvaluation, so
                // one instance serves a single fetch or save; a second call on the same object
                // dereferences a null objscripvaluation.
                DBConnection.Kill(ldclassLibrary);
                objscripvaluation.Dispose();
                objscripvaluation = null;
            }
            // Reached only when no error text was reported, so callers never receive a table from
            // a failed fetch.
            return dtscrip;
        }

        /// <summary>
        /// This function is used for saving the client scrip valuation data.
        /// </summary>
        /// <param name="tcXmlfile"></param>
        /// <returns></returns>
        public string Saveclientscripval(string tcXmlfile)
        {
            string sRetStatus = string.Empty;
            gsErrorMessage = string.Empty;
            try
            {
                // The XML string goes to the worker as-is; the status it returns is what the
                // caller gets on success.
                sRetStatus = objscripvaluation.Saveclientscripval(ldclassLibrary,tcXmlfile);
                gsErrorMessage = ldclassLibrary.gcErrormessage;
                // Unlike the fetch, a save failure returns the error text to the caller instead of
                // throwing, so callers must inspect the returned string.
                if (ErrorHelper.HasError(gsErrorMessage))
                    return gsErrorMessage;
            }
            finally
            {
                DBConnection.Kill(ldclassLibrary);
                objscripvaluation.Dispose();
                objscripvaluation = null;
            }
            // On success this is the worker's own status text, not a fixed value.
            return sRetStatus;
        }

        /// <summary>
        /// This function is used for file upload in server and insert clients scrips in database 
        /// For scrip specific valuation 
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string ImportScripFile(string filePath, string fileName, GetDirPath tcOutputlocation)
        {
            // The file is uploaded before any history entry or database work, so a failed upload
            // throws here and nothing is logged or imported.
            WebRequestput.Serverfileupload("",  filePath + fileName, fileName, ldclassLibrary);
            gsErrorMessage = ldclassLibrary.gcErrormessage;
            if (ErrorHelper.HasError(gsErrorMessage))
                throw new Exception(gsErrorMessage);
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();

            DbCommand dbCommand = null;
            String Data = null;

            try
            {
                string sScreenmode = "Import";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("InstClient", sScreenmode, 1426, "ScripSpecificValuation", "", "", 0, true, 1);
                // Keeps the first four characters of the financial year, e.g. "2023-24" becomes
                // "2023"; a value shorter than four characters throws.
                string fiscalYear = CurrUserObj.FinancialYear.Remove(4);

                // Replaces the database obtained in the constructor with one from DBConnection for
                // the import procedure.
                _dataBase = DBConnection.GetDatabase(CurrUserObj);
                // Uses the database assigned just above, not the one from the constructor.
                dbCommand = _dataBase.GetStoredProcCommand("SPAB_CLIENTSCRIP_UPLOAD");
                // The firm number is trimmed here because it is passed to a fixed-length
                // parameter.
                _dataBase.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, CurrUserObj.FirmNumber.Trim());

                _dataBase.AddInParameter(dbCommand, "TCFINYEAR", DbType.String, fiscalYear);
                _dataBase.AddInParameter(dbCommand, "TCFILENAME", DbType.String, fileName);
                // The procedure receives only the file name and a server directory, so it reads
                // the file already placed on the server by the upload.
                _dataBase.AddInParameter(dbCommand, "TCPATHNAME", DbType.String, tcOutputlocation.DirPath);

                // The row count is not examined: any run without an exception gives "SUCCESS".
                int iRecord = _dataBase.ExecuteNonQuery(dbCommand);

                Data = "SUCCESS";

                return Data;


            }
            catch (Exception ex)
            {
                // Exceptions are rewrapped as FaultException carrying only the message so the WCF
                // caller receives the error text.
                throw new FaultException(ex.Message.ToString());
            }
            finally
            {
                // Only the connection and the command are released here; objscripvaluation is left
                // as it was.
                DBConnection.Kill(ldclassLibrary);
                if (dbCommand != null) dbCommand.Dispose();
            }
        }
    }
}
