/*
 * Uploads a named file to the server and runs USP_Updatemaxposlmt on it, and fetches
 * mobile-trading and offline-to-online tables through Veldevio.clientdetail. The constructor picks
 * the user's database and opens a connection on one ldclasslibrary, which all three methods share.
 * After each external call, a method reads that instance's gcErrormessage and throws when
 * ErrorHelper.HasError flags it. Every method calls DBConnection.Kill on the shared instance in a
 * finally block, and updateMaxposlmt calls Initconnection again before its upload.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalMaxPosLmt : DalDispose
    {

        /// <summary>
        /// Only updateMaxposlmt uses this database, to build and run the stored procedure.
        /// </summary>
        private Database _db = null;
        Ldcommon.ldclasslibrary objlib = null;
        modUser _currUser = null;

        /// <summary>
        /// Constructure for initalize Default data
        /// </summary>
        public dalMaxPosLmt(modUser currUser)
        {
            objlib = new ldclasslibrary();

            _currUser = currUser;

            _db = DBHelper.GetDatabase(_currUser);
            DBConnection.Initconnection(currUser, objlib, "");
        }

        /// <summary>
        /// tnValuebased is sent as the Int32 parameter pnValueBased. The method returns the fixed
        /// success text, or, when HasError does not flag a caught exception, whatever it wrote to
        /// lcResult.
        /// </summary>
        public string updateMaxposlmt(string tcFilename, string tcFirmcode, GetDirPath tcOutputlocation, int tnValuebased)
        {
            string lcResult = string.Empty;

            try
            {
                string lcOutputLocation = string.Empty;
                DbCommand command = null;

                string lcMirrorPath = "MirrorPath";
                // OptionHistory runs first, with 22018 and a trailing 1, so it happens even if the
                // upload fails. lcMirrorPath holds only the literal "MirrorPath".
                new dalLDClassLibrary(_currUser).OptionHistory("Net Maxpos Limit Updation", lcMirrorPath, 22018, "OPTION 82 - NET Maxpos Limit Updation ..!  Please Wait", "", "", 0, true, 1);

                string gcDownLoadPath = bllBase.getDownloadPath();
                // The connection result is replaced by gcErrormessage after the upload, so only
                // the upload outcome decides whether to throw.
                lcResult = DBConnection.Initconnection(_currUser, objlib, "");
                // Path and file name are joined with no separator, e.g. "D:\Out\" plus "a.txt"
                // gives "D:\Out\a.txt".
                ftpservertransfer.WebRequestput.Serverfileupload("", gcDownLoadPath + tcFilename, tcFilename, objlib);

                lcResult = objlib.gcErrormessage;
                if (ErrorHelper.HasError(lcResult))
                {
                    throw new Exception(lcResult);
                }

                lcOutputLocation = tcOutputlocation.DirPath;

                command = _db.GetStoredProcCommand("USP_Updatemaxposlmt");
                _db.AddInParameter(command, "pcFirmcode", DbType.String, tcFirmcode);
                // The financial year is sent, as a string, in the parameter named pcStartDate.
                _db.AddInParameter(command, "pcStartDate", DbType.String, _currUser.FinancialYear);
                _db.AddInParameter(command, "pcFilename", DbType.String, tcFilename);
                _db.AddInParameter(command, "pcOutputPath", DbType.String, tcOutputlocation.DirPath);
                _db.AddInParameter(command, "pnValueBased", DbType.Int32, tnValuebased);

                // The row count is not inspected. Reaching the next line sets the success text.
                int liMaker = _db.ExecuteNonQuery(command);
                lcResult = "Data Uploaded Successfully";
            }
            catch (Exception Ex)
            {
                // A flagged message is rethrown with HasError's text; an unflagged one is
                // swallowed and lcResult returned.
                if (ErrorHelper.HasError(Ex.Message, out lcResult))
                {
                   
                    throw new Exception(lcResult);
                }
            }
            finally
            {
                DBConnection.Kill(objlib);
            }

            return lcResult;
        }

        /// <summary>
        /// Passes the firm filter, date range and flags straight to getFtMobiletradingdet and
        /// returns its table.
        /// </summary>
        public DataTable FTMobileTrading(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified )
        {
            string lcResult = string.Empty;
            string lcErrorMsg = string.Empty;
            DateTime starttime = System.DateTime.Now;
            #region Declaration
            String gcDownLoadPath = bllBase.getDownloadPath();
            long Lp1 = 0;
            long Lp2 = 0;
            DataTable dt = new DataTable();
            long rownumber = 0;
            #endregion
            Veldevio.clientdetail BLLData = new Veldevio.clientdetail();
            try
            {
            
                // Called before the fetch, so it runs even when getFtMobiletradingdet fails.
                new dalLDClassLibrary(_currUser).OptionHistory("Net FT Eligibility Report - MobileTrading", "OPTION -  NET FT Eligibility Report - MobileTrading ..! Please Wait", 2715, "", "", "", 0, true, 1);


                dt = BLLData.getFtMobiletradingdet
                   ( tcFirmfilter,  objlib,  tnEntiredate,  tdStartdate,  tdEnddate,
                   tcVersioncontrol,  tnConverttoonline, tnOnlymodified);
                lcErrorMsg = objlib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

            }
            catch (Exception Ex)
            {
                // Rewraps every failure as a plain Exception with only the message, dropping the
                // original type and stack trace.
                throw new Exception(Ex.Message.ToString());
            }
            finally
            {
                DBConnection.Kill(objlib);
                // The clientdetail is disposed on every path, after the connection is killed.
                BLLData.Dispose();
                BLLData = null;
            }

            return dt;
        }

        /// <summary>
        /// Calls OfflinetoOnline with a fixed 1 and an empty string plus the download path and file
        /// name, returning its table and the tblFilename it fills.
        /// </summary>
        public DataTable Offlinenettoonline(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified,int tcTempid,string tcFilename,int tcTempid2,int tcTempid3,out DataTable tblFilename)
        {
            Veldevio.clientdetail BLLData = new Veldevio.clientdetail();
            try
            {

                string lcResult = string.Empty;
                DataTable dt = new DataTable();

                string lCofflineonlinetext = bllBase.getDownloadPath();
                dt =BLLData.OfflinetoOnline(1, "",  lCofflineonlinetext,  tcFilename ,  objlib,
            out tblFilename, tcFirmfilter, tnEntiredate,  tdStartdate,  tdEnddate, tcVersioncontrol,tcTempid, tcTempid2, tcTempid3);
                // gcErrormessage is checked only after OfflinetoOnline returns, so tblFilename is
                // already set when this throws.
                lcResult = objlib.gcErrormessage;
                if (ErrorHelper.HasError(lcResult))
                {
                    throw new Exception(lcResult);
                }
                return dt;
            }
            finally
            {
                // There is no catch, so exceptions reach the caller unchanged after Kill runs.
                DBConnection.Kill(objlib);
            }

         }
        }
}
