/*
 * Gives callers DataTables from Sydalia's utinew square-off, reconcile and date routines, and
 * saves and uploads square-off and transit-fund files. Four wrapper methods pass the instance's
 * ldclasslibrary to utinew and read gcErrormessage afterwards. Each throws when HasError finds
 * text and calls DBConnection.Kill in a finally block. AutoPositionSquareOffSave runs a save
 * procedure, uploads the output file through WebRequestput.Serverfileupload and records the file
 * with a second procedure, returning an error message instead of throwing. InsertTransitFunds
 * uploads a file and then registers it with a stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using alderia;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Sydalia;
using System.Data.Common;
using ftpservertransfer;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using ldclasslibrary = Ldcommon.ldclasslibrary;

namespace DAL
{
    public class dalPositonSquareOff
    {
        private Database _db;
        /// <summary>
        /// Holds the last error text read from objldclasslibrary; each method overwrites it before
        /// checking it.
        /// </summary>
        private string lcErrormessage;
        private modUser _CurrUserObj;
        /// <summary>
        /// Prepared by Initconnection in the constructor and passed to every utinew call and
        /// upload; each public method except DirPath ends by calling DBConnection.Kill on it.
        /// </summary>
        private ldclasslibrary objldclasslibrary = null;
        private List<GetBeneficiaryToPool> lstBeneficiaries = new List<GetBeneficiaryToPool>();
        #region Constructor
        public dalPositonSquareOff(modUser vCurrUserObj)       // Constructor        
        {
            CurrUserObj = vCurrUserObj;
            _db = DBHelper.GetDatabase(CurrUserObj);
            objldclasslibrary = new ldclasslibrary();
            // This local hides the lcErrormessage field, so the field stays unset after
            // construction and the returned text is not checked.
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }

        #endregion

        #region properties
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Reads the first column of the first row; a table with no rows makes Rows[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        private GetDirPath FillDirPath(DataTable dt)
        {
            GetDirPath dirPath = new GetDirPath();
            dirPath.DirPath = dt.Rows[0][0].ToString();
            return dirPath;
        }
        /// <summary>
        /// Returns SQL text only, without running it. The query picks Dir_path rows whose trimmed
        /// field_name is POAP and whose Record_type is OIACCESS, and nvl makes a null deleted flag
        /// count as N, so such rows are kept.
        /// </summary>
        public string DirPath()
        {
            return "Select Dir_path from ft_t_dldm where Trim(field_name) = 'POAP' and Record_type = 'OIACCESS' and nvl(deleted,'N') = 'N'";
        }

        /// <summary>
        /// The result is returned only when objldclasslibrary carries no error text after the
        /// utinew call; the wrappers below follow the same steps.
        /// </summary>
        public DataTable Autopossqoffreconcile(DateTime tdTrandate)  //Calls Model Method
        {
            DataTable dt = null;
            try
            {
                utinew objSydalia = new utinew();
                dt = objSydalia.Autopostionsqoffreconcile(objldclasslibrary, tdTrandate);

                lcErrormessage = objldclasslibrary.gcErrormessage;
                
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }            
        }
        /// <summary>
        /// All eleven arguments are forwarded in order, after objldclasslibrary, to
        /// utinew.AutoPositionSquareoff.
        /// </summary>
        public DataTable AutoPositionSquareoff(DateTime tdTrandate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent, string tcSqoffmethod, int tnMinSquareoffdebit, int tnAngleselection, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)  //Calls Model Method
        {
            DataTable dt = null;
            try
            {
                utinew objSydalia = new utinew();
                dt = objSydalia.AutoPositionSquareoff(objldclasslibrary, tdTrandate, tdMarketdate, tnMinbrokerage, tnBrokpercent, tnBelowmktpercent, tcSqoffmethod, tnMinSquareoffdebit, tnAngleselection, tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode);

                lcErrormessage = objldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// The eight date and number arguments go to utinew.PositionSquareoff in the same order,
        /// after objldclasslibrary.
        /// </summary>
        public DataTable PositionSquareOff(DateTime tdCurrentDate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode, int tnOnlySebimtf)  //Calls Model Method
        {
            DataTable dt = null;
            try
            {
                utinew objSydalia = new utinew();
                dt = objSydalia.PositionSquareoff(objldclasslibrary, tdCurrentDate, tdMarketdate, tdIlliquiddate, tdPoadate, tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode, tnOnlySebimtf);

                lcErrormessage = objldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }

        public DataTable PositionSquareOffDates(DateTime tdCurrentDate, int tnPreviousyear)  //Calls Model Method
        {
            DataTable dt = null;
            try
            {
                utinew objSydalia = new utinew();
                dt = objSydalia.PositionSquareoffdates(objldclasslibrary, tdCurrentDate, tnPreviousyear);

                lcErrormessage = objldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dt;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// Returns null on success and the exception message on any failure, because the outer
        /// catch absorbs errors from both procedures and from the upload.
        /// </summary>
        public string AutoPositionSquareOffSave(DateTime tdDfTranDate,  double MinBrok, double BrokPercentage, double SquareOFFValue, double BelowMktPercentage, string SquareOFFMethod,
                                                                      int IgnoreAmount, string tcfilename, GetDirPath tcOutputlocation)
        {
            string strError = null;
            string tcFilePath = string.Empty;
            string lcDownloadurl = string.Empty;
            DbCommand Cmd = null;
            try
            {
                // Each parameter value passes straight through to Usp_autoposisqoffsave, with no
                // checks made here.
                Cmd = _db.GetStoredProcCommand("Usp_autoposisqoffsave");
                _db.AddInParameter(Cmd, "Pdftrandate", DbType.Date, tdDfTranDate);
                _db.AddInParameter(Cmd, "Minbrok", DbType.Double, MinBrok);
                _db.AddInParameter(Cmd, "Brokpercentage", DbType.Double, BrokPercentage);
                _db.AddInParameter(Cmd, "Squareoffvalue", DbType.Double, SquareOFFValue);
                _db.AddInParameter(Cmd, "Belowmktpercentage", DbType.Double, BelowMktPercentage);
                _db.AddInParameter(Cmd, "Squareoffmethod", DbType.String, SquareOFFMethod);
                _db.AddInParameter(Cmd, "Ignoreamount", DbType.Int32, IgnoreAmount);
                _db.ExecuteNonQuery(Cmd);

                // objldclasslibrary is initialised again here, after the procedure and before it
                // is handed to the upload.
                lcErrormessage = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                tcFilePath = tcOutputlocation.DirPath;
                lcDownloadurl = bllBase.getDownloadPath();
                // No separator is added between the download path and the file name: a download
                // path of "dl/" and a tcfilename of "a.txt" give "dl/a.txt".
                WebRequestput.Serverfileupload("", lcDownloadurl + tcfilename, tcfilename, objldclasslibrary);

                lcErrormessage = objldclasslibrary.gcErrormessage;
                // An upload error jumps to the outer catch, so the file record below is written
                // only after an upload that leaves no error text.
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                #region update filedetails
                try
                {
                    Cmd = _db.GetStoredProcCommand("Usp_ftackupdownload");
                    _db.AddInParameter(Cmd, "Pcfirmlogincode", DbType.String, CurrUserObj.FirmNumber);
                    _db.AddInParameter(Cmd, "Pdftrandate", DbType.DateTime, tdDfTranDate);
                    _db.AddInParameter(Cmd, "Pcfilename", DbType.String, tcfilename);
                    int lnResult = _db.ExecuteNonQuery(Cmd);
                }
                catch (Exception ex)
                {
                    // Only the message is kept, and the outer catch then turns it into the return
                    // value.
                    throw new Exception(ex.Message);
                }
                #endregion
            }
            catch (Exception ex)
            {
                strError = ex.Message;
            }
            finally
            {
                // Disposes whichever command Cmd holds when the try ends, then releases
                // objldclasslibrary.
                if (Cmd != null)
                {
                    Cmd.Dispose();
                }
                DBConnection.Kill(objldclasslibrary);
            }
            return strError;
        }

        /// <summary>
        /// Uploads first and registers second. An upload failure throws a plain Exception before
        /// any database work, so only the procedure's failures become FaultException.
        /// </summary>
        public string InsertTransitFunds(string filePath, string fileName, GetDirPath tcOutputlocation, DateTime fundDate)
        {
            // A filePath of C:\in and a fileName of f.txt give the upload source C:\in\f.txt.
            WebRequestput.Serverfileupload("", filePath + @"\" + fileName, fileName, objldclasslibrary);
            lcErrormessage = objldclasslibrary.gcErrormessage;
            // The connection is released right after the upload; the procedure below uses a
            // Database from DBHelper rather than objldclasslibrary.
            DBConnection.Kill(objldclasslibrary);
            if (ErrorHelper.HasError(lcErrormessage))
                throw new Exception(lcErrormessage);
            ASCIIEncoding ascii = new ASCIIEncoding();
            DbCommand Cmd = null;
            OracleConnection Conn = new OracleConnection();
            string errmsg = null;

            try
            {
                // This local hides the _db field and fetches a fresh Database for the current
                // user.
                Database _db = DBHelper.GetDatabase(CurrUserObj);
                Cmd = _db.GetStoredProcCommand("USP_INSTRANSITFUNDS");
                _db.AddInParameter(Cmd, "Pcfirmlogincode", DbType.String, CurrUserObj.FirmNumber);
                _db.AddInParameter(Cmd, "Pdfundtrandate", DbType.Date, fundDate);
                _db.AddInParameter(Cmd, "pcFileName", DbType.String, fileName);
                _db.AddInParameter(Cmd, "pcUploadPath", DbType.String, tcOutputlocation.DirPath);
                int lnResult = _db.ExecuteNonQuery(Cmd);
                // The fixed success text is returned whatever row count ExecuteNonQuery reports.
                errmsg = "File is inserted";
                return errmsg;
            }
            catch (Exception tePsqe)
            {
                // Database errors are rethrown as a System.ServiceModel FaultException that
                // carries only the message text.
                throw new FaultException(tePsqe.Message.ToString());
            }
            finally
            {
                if (Cmd != null)
                    Cmd.Dispose();
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }
        #endregion
    }
}
