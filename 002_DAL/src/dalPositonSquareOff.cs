/*
 * Gives callers DataTables from Sydalia's utinew square-off, reconcile and date routines, saves
 * and uploads a square-off file, and uploads and imports a transit-fund file. The constructor
 * binds a Database and a per-instance ldclasslibrary to the user and runs
 * DBConnection.Initconnection on it. Each of the four utinew wrappers creates its own utinew and
 * passes it the shared ldclasslibrary. It throws when gcErrormessage holds error text, and in a
 * finally block it calls DBConnection.Kill and disposes the utinew. AutoPositionSquareOffSave
 * reports failure as a returned message, while InsertTransitFunds throws and uses FaultException
 * for database errors.
 */
#region using directives

using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Model;

#endregion

namespace DAL
{
    public class dalPositonSquareOff : DalDispose
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        /// <summary>
        /// Hides the field from the debugger's variable view; the CurrUserObj property shows the
        /// same value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// Scratch copy of the last error text, overwritten by each method before it is checked.
        /// </summary>
        string gcErrorMessage;
        /// <summary>
        /// Initialised in the constructor and handed to every utinew call and upload; the methods
        /// that use it call DBConnection.Kill on it in a finally block.
        /// </summary>
        Ldcommon.ldclasslibrary ldc = null;
        List<GetBeneficiaryToPool> o_clientcommonSel = new List<GetBeneficiaryToPool>();
        public dalPositonSquareOff(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            ldc = new Ldcommon.ldclasslibrary();

            // The returned message is kept in a local and not checked, so construction goes ahead
            // whatever it says.
            string connectionErrorMessage = DBConnection.Initconnection(CurrUserObj, ldc, "");
        }
        public Model.modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }
        /// <summary>
        /// The method shares its name with the GetDirPath type it returns. It takes the first cell
        /// of the first row and throws IndexOutOfRangeException on an empty table.
        /// </summary>
        private GetDirPath GetDirPath(DataTable o_dtPath)
        {
            GetDirPath o_dirPath = new GetDirPath
            {
                DirPath = o_dtPath.Rows[0][0].ToString()
            };
            return o_dirPath;
        }
        /// <summary>
        /// A fixed relative folder name ending in a slash, so appending a file name such as a.csv
        /// gives ftpdownload/a.csv.
        /// </summary>
        public string DirPath()
        {
            return "ftpdownload/";
        }
        public DataTable Autopossqoffreconcile(DateTime tdTrandate)
        {
            DataTable o_dttable = null;

            // Created before the try so the finally block can dispose it on both exit paths.
            Sydalia.utinew utinew = new Sydalia.utinew();
            try
            {
                o_dttable = utinew.Autopostionsqoffreconcile(ldc, tdTrandate);

                // Errors from utinew are read from ldc after the call, and the table is returned
                // only when HasError finds none.
                gcErrorMessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))

                    throw new Exception(gcErrorMessage);
                return o_dttable;
            }
            finally
            {
                // Kill runs before Dispose on both the return path and the throw path.
                DBConnection.Kill(ldc);
                 utinew.Dispose();
                utinew=null;
            }
        }
        /// <summary>
        /// The eleven arguments are forwarded unchanged and in order, after ldc, to
        /// utinew.AutoPositionSquareoff.
        /// </summary>
        public DataTable AutoPositionSquareoff(DateTime tdTrandate,
                                                DateTime tdMarketdate,
                                                double tnMinbrokerage,
                                                double tnBrokpercent, 
                                                double tnBelowmktpercent, 
                                                string tcSqoffmethod, 
                                                int tnMinSquareoffdebit, 
                                                int tnAngleselection,
                                                int tnPreviousyear,
                                                int tnIgnoresebimtf, 
                                                int tnSebimtfproductcode)
        {
            DataTable o_dttable = null;
            Sydalia.utinew utinew = new Sydalia.utinew();
            try
            {
                o_dttable = utinew.AutoPositionSquareoff(ldc, tdTrandate, tdMarketdate, tnMinbrokerage, tnBrokpercent, tnBelowmktpercent, tcSqoffmethod, tnMinSquareoffdebit, tnAngleselection, tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode);

                gcErrorMessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                return o_dttable;
            }
            finally
            {
                DBConnection.Kill(ldc);
                 utinew.Dispose();
                utinew=null;
            }
        }
        /// <summary>
        /// The eight date and number arguments go to utinew.PositionSquareoff in the same order,
        /// after ldc.
        /// </summary>
        public DataTable PositionSquareOff(DateTime tdCurrentDate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode, int tnOnlySebimtf)
        {
            DataTable o_dttable = null;
            Sydalia.utinew utinew = new Sydalia.utinew();
            try
            {
                o_dttable = utinew.PositionSquareoff(ldc, tdCurrentDate, tdMarketdate, tdIlliquiddate, tdPoadate, tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode, tnOnlySebimtf);

                gcErrorMessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                return o_dttable;
            }
            finally
            {
                DBConnection.Kill(ldc);
                 utinew.Dispose();
                utinew=null;
            }
        }
        public DataTable PositionSquareOffDates(DateTime tdCurrentDate, int tnPreviousyear)
        {
            DataTable o_dttable = null;
            Sydalia.utinew utinew = new Sydalia.utinew();

            try
            {
                o_dttable = utinew.PositionSquareoffdates(ldc, tdCurrentDate, tnPreviousyear);

                gcErrorMessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))

                    throw new Exception(gcErrorMessage);
                return o_dttable;
            }
            finally
            {
                DBConnection.Kill(ldc);
                 utinew.Dispose();
                utinew=null;
            }
        }
        /// <summary>
        /// The save procedure runs first, then the upload, then the file record. A failure at any
        /// step stops the later steps, and its message becomes the return value.
        /// </summary>
        public string AutoPositionSquareOffSave(DateTime tdDfTranDate,
                                               double MinBrok,
                                               double BrokPercentage,
                                               double SquareOFFValue,
                                               double BelowMktPercentage,
                                               string SquareOFFMethod,
                                               int IgnoreAmount,
                                               string tcfilename,
                                               GetDirPath tcOutputlocation)
        {  // result returned is null if ok, otherwise error message

            string result = null;
            string locDir = string.Empty;
            string downloadPath = string.Empty;
            System.Data.Common.DbCommand dbCommand = null;
            try
            {

                // Values pass through unvalidated to dfatomaticprssqoffsave.
                dbCommand = db.GetStoredProcCommand("dfatomaticprssqoffsave");

                db.AddInParameter(dbCommand, "p_dftrandate", DbType.Date, tdDfTranDate);
                db.AddInParameter(dbCommand, "p_minbrokerage", DbType.Double, MinBrok);
                db.AddInParameter(dbCommand, "p_brokpercent", DbType.Double, BrokPercentage);
                db.AddInParameter(dbCommand, "p_sqoffvalue", DbType.Double, SquareOFFValue);
                db.AddInParameter(dbCommand, "p_belowmktpercent", DbType.Double, BelowMktPercentage);
                db.AddInParameter(dbCommand, "p_sqoffmethod", DbType.String, SquareOFFMethod);
                db.AddInParameter(dbCommand, "p_ignoreamount", DbType.Int32, IgnoreAmount);


                db.ExecuteNonQuery(dbCommand);
                // ldc is initialised again after the procedure and before the upload, and the
                // returned message is not checked.
                string connectionErrorMessage = DBConnection.Initconnection(CurrUserObj, ldc, "");
                locDir = tcOutputlocation.DirPath;
                downloadPath = bllBase.getDownloadPath();
                // A getDownloadPath of "dl/" and a tcfilename of "a.csv" give the upload source
                // "dl/a.csv"; no separator is added.
                ftpservertransfer.WebRequestput.Serverfileupload("", downloadPath + tcfilename, tcfilename, ldc);
                 string gcErrormessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // Reached only when the upload leaves no error text in ldc.
                try
                {
                    dbCommand = db.GetStoredProcCommand("dfarprssqofffilesave");

                    // The file record carries the user's FirmNumber, the transaction date and the
                    // file name.
                    db.AddInParameter(dbCommand, "p_insti_id", DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(dbCommand, "p_dftrandate", DbType.DateTime, tdDfTranDate);
                    db.AddInParameter(dbCommand, "p_filename", DbType.String, tcfilename);
                    
                    int recordcount = db.ExecuteNonQuery(dbCommand);
                }
                catch (Exception ex)
                {
                    // Rewraps with the message only, and the outer catch turns it into the
                    // returned result.
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                // Disposes the command dbCommand holds when the try ends, then releases ldc.
                if (dbCommand != null) dbCommand.Dispose();
                DBConnection.Kill(ldc);
            }
            return result;
        }

        /// <summary>
        /// Uploads first and imports second, returning a fixed success text or throwing.
        /// </summary>
        public string InsertTransitFunds(string filePath, string fileName, GetDirPath tcOutputlocation, DateTime fundDate)
        {
            // A filePath of "ftp/" and a fileName of "f.csv" give the upload source
            // "ftp/upload/f.csv", so filePath must end with a separator.
            ftpservertransfer.WebRequestput.Serverfileupload("", filePath + "upload/" + fileName, fileName, ldc);
            gcErrorMessage = ldc.gcErrormessage;
            // This throw happens before the try, so it reaches the caller as a plain Exception and
            // the finally block below does not run for it.
            if (ErrorHelper.HasError(gcErrorMessage))
                throw new Exception(gcErrorMessage);
            // This local hides the db field and is filled from DBHelper inside the try.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            System.Data.Common.DbCommand dbCommand = null;
            Oracle.ManagedDataAccess.Client.OracleConnection lrOraOutSideAccess = new Oracle.ManagedDataAccess.Client.OracleConnection();
            string o_result = null;

            try
            {
                db = DBHelper.GetDatabase(CurrUserObj);
                dbCommand = db.GetStoredProcCommand("sif.automaticfundprocess");
                db.AddInParameter(dbCommand, "p_insti_id", DbType.String, CurrUserObj.FirmNumber);
                db.AddInParameter(dbCommand, "p_date", DbType.Date, fundDate);
                // p_filepath receives the bare file name, while p_outputlocation carries the
                // directory from tcOutputlocation.
                db.AddInParameter(dbCommand, "p_filepath", DbType.String, fileName);
                db.AddInParameter(dbCommand, "p_outputlocation", DbType.String, tcOutputlocation.DirPath);


                int rowsAffected = db.ExecuteNonQuery(dbCommand);
                // The fixed text is returned whatever row count ExecuteNonQuery reports.
                o_result = "Successfully Imported Records";
                return o_result;
            }
            catch (Exception ex)
            {
                // Database errors are rethrown as a System.ServiceModel FaultException that
                // carries only the message text.
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            finally
            {
                // Disposes the command, closes the Oracle connection only if its state is Open,
                // and releases ldc.
                if (dbCommand != null) dbCommand.Dispose();
                if (lrOraOutSideAccess.State == ConnectionState.Open) lrOraOutSideAccess.Close();
                DBConnection.Kill(ldc);
            }
        }





    }
}
