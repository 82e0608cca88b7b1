/*
 * Uploads a named file to the server and runs the stored procedure named by
 * LDConstant.updatemaxposlmt for it, and fetches mobile-trading and offline-to-online tables
 * through Veldevio.clientdetail. All three methods share the one ldclasslibrary created in the
 * constructor. The upload and Veldevio routines report failure through its gcErrormessage field,
 * which each method reads right after the call and turns into an exception when
 * ErrorHelper.HasError flags it. updateMaxposlmt and Offlinenettoonline call DBConnection.Kill on
 * that instance in a finally block, and updateMaxposlmt calls Initconnection again before its own
 * upload.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using Model;
using System.Data.Common;
using System.Data;
using FTApiCall;
using Veldevio;

namespace DAL
{
    public class dalMaxPosLmt
    {
        /// <summary>
        /// Database chosen for the current user. Only updateMaxposlmt uses it, to build and run its
        /// stored procedure command.
        /// </summary>
        Database _DataBase;
        /// <summary>
        /// Shared by every method and passed into the connection, upload and Veldevio calls, which
        /// leave any error text in its gcErrormessage field.
        /// </summary>
        ldclasslibrary Ldcommon = null;
        modUser gsCurrUser = null;
        public dalMaxPosLmt(modUser currUser)
        {
            Ldcommon = new ldclasslibrary();
            gsCurrUser = currUser;
            _DataBase = DBHelper.GetDatabase(gsCurrUser);
            string StrError = DBConnection.Initconnection(gsCurrUser, Ldcommon, "");
        }
        #region Trialbalance
        /// <summary>
        /// Runs OptionHistory, uploads the file from the download path, then runs the procedure
        /// with firm, financial year, file name and output directory. On success it returns the
        /// NETADDON constant.
        /// </summary>
        public string updateMaxposlmt(string tcFilename, string tcFirmcode, GetDirPath tcOutputlocation)
        {
            string lcWhatreturn = string.Empty;
            string lcOutputlocation = string.Empty;
            string lcErrMessage = string.Empty;
            string lcDbProc = string.Empty;
            System.Data.Common.DbCommand dbCommandWrapper = null;
            string lcFilePath = string.Empty;
            
            dalLDClassLibrary Ld = new dalLDClassLibrary(gsCurrUser);
            try
            {

                lcDbProc = Utility.GetConstant(LDConstant.updatemaxposlmt);
                // OptionHistory is called before any work (number 22018, procedure name from the
                // constant), so it runs even if the upload later fails.
                Ld.OptionHistory("DWSETTINGS", lcDbProc, 22018, "NETADDON", "", "", 0, true);
                lcFilePath = bllBase.getDownloadPath();
                // The connection result in lcErrMessage is overwritten by gcErrormessage after the
                // upload, so only the upload outcome is tested.
                lcErrMessage = DBConnection.Initconnection(gsCurrUser, Ldcommon, "");
                // The file name is appended with no separator inserted, e.g. download path
                // "D:\Out\" plus "a.txt" gives "D:\Out\a.txt".
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, lcFilePath + tcFilename, tcFilename, Ldcommon);
                lcErrMessage = Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMessage))
                    throw new Exception(lcErrMessage);
                lcOutputlocation = tcOutputlocation.DirPath;
               
                dbCommandWrapper = _DataBase.GetStoredProcCommand(lcDbProc);
                _DataBase.AddInParameter(dbCommandWrapper, "lcFirmcode", System.Data.DbType.String, tcFirmcode);
                // The user's financial year goes in as lcFino. These parameter names must match
                // the procedure's own.
                _DataBase.AddInParameter(dbCommandWrapper, "lcFino", System.Data.DbType.String, gsCurrUser.FinancialYear);
                _DataBase.AddInParameter(dbCommandWrapper, "lcFilename", System.Data.DbType.String, tcFilename);
                _DataBase.AddInParameter(dbCommandWrapper, "lcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                // The affected-row count is not inspected; reaching the next line is what counts
                // as success.
                int rowsAffected = _DataBase.ExecuteNonQuery(dbCommandWrapper);

                lcWhatreturn = Utility.GetConstant(LDConstant.NETADDON);

            }


            catch (Exception ex)
            {

                // If HasError flags the message, the method rethrows with the text it wrote to
                // lcWhatreturn. Otherwise the exception is swallowed and that out value is
                // returned to the caller.
                if (ErrorHelper.HasError(ex.Message, out lcWhatreturn))
                    throw new Exception(lcWhatreturn);
            }
            finally
            {
                // Runs on success and failure alike.
                DBConnection.Kill(Ldcommon);

            }
            return lcWhatreturn;
        }
        #endregion

        #region Offline to Online Update
        /// <summary>
        /// Runs OptionHistory under number 2715 and returns the table from getFtMobiletradingdet
        /// for the firm filter, date range and flags. Unlike the other two methods, it does not
        /// call DBConnection.Kill.
        /// </summary>
        public DataTable FTMobileTrading(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified)
        {
            string lcWhatreturn = string.Empty;
            string lcErrMessage = string.Empty;
            DateTime lcTimestamp = System.DateTime.Now;
            string tcLocalFilePath = bllBase.getDownloadPath();
            Int64 lnSqlConnectionIndex = 0;
            Int64 lnSqlConnectionpreIndex = 0;
            DataTable lsDt2 = new DataTable();
          Int64 lnPaggingTo = 0;
            try
            {
                dalLDClassLibrary Ld = new dalLDClassLibrary(gsCurrUser);
                Ld.OptionHistory(Utility.GetConstant(LDConstant.FTMobileTradingOption), Utility.GetConstant(LDConstant.FTMobileTradingProcess), 2715, Utility.GetConstant(LDConstant.FTMobileTradingModule), "", "", 0, true);

                      Veldevio.clientdetail _clientdetail = new Veldevio.clientdetail();
                    lsDt2 = _clientdetail.getFtMobiletradingdet(tcFirmfilter, Ldcommon, tnEntiredate, tdStartdate, tdEnddate, tcVersioncontrol, tnConverttoonline, tnOnlymodified);
                    lcErrMessage = Ldcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrMessage))
                        throw new Exception(lcErrMessage);
                }
            
            catch (Exception ex)
            {
                // Every failure, including a gcErrormessage one, is rewrapped in a plain Exception
                // carrying only the message. The original type and stack trace are not passed on.
                throw new Exception(ex.Message.ToString());
            }
            return lsDt2;
        }
        #endregion


        #region Offline Zip Conversion online
        /// <summary>
        /// Calls OfflinetoOnline with a fixed 1 and an empty string, plus the download path and
        /// file name. It returns that call's table and hands back the tblFilename table the call
        /// fills.
        /// </summary>
        public DataTable Offlinenettoonline(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified, int tcTempid, string tcFilename, int tcTempid2, int tcTempid3, out DataTable tblFilename)
        {
            try
            {
                string lcOutputlocation = string.Empty;
                DataTable dt1 = new DataTable();
                Veldevio.clientdetail _clientdetail = new Veldevio.clientdetail();
                     dt1 = _clientdetail.OfflinetoOnline(1, "", bllBase.getDownloadPath(), tcFilename, Ldcommon, out tblFilename,tcFirmfilter, tnEntiredate, tdStartdate, tdEnddate, tcVersioncontrol, tcTempid, tcTempid2, tcTempid3);
                    // lcOutputlocation is reused here to hold error text, not a location.
                    lcOutputlocation = Ldcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcOutputlocation))
                        throw new Exception(lcOutputlocation);
                    
                return dt1;
            }
            finally
            {
                // There is no catch, so exceptions reach the caller unchanged once Kill has run.
                DBConnection.Kill(Ldcommon);
            }
        }
        #endregion
    }
}
