/*
 * Runs an interest calculation for the user's firm, with the instance's lifetime managed through
 * DalDispose instead of a finalizer. The constructor opens a session on objldclasslibrary and
 * resolves a Database, and Dispose(true) ends that session, so callers dispose the instance once
 * InterestCalc returns. InterestCalc sends three licence values to Interestcalculation.Interest,
 * choosing a mode number from the licence and the interest-on-interest flag. Every other licence
 * runs a stored procedure that writes a CSV on the server, which is then downloaded. Library
 * errors arrive through gcErrormessage and are turned into exceptions.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;


namespace DAL
{
    public partial class DALInterestCalc : DalDispose
    {
        #region Collections of Instance Variables
        public modUser currUserObj;
        /// <summary>
        /// Session created in the constructor and released in Dispose. The calculator and the file
        /// transfer also report their errors through it.
        /// </summary>
        ldclasslibrary objldclasslibrary;
        Database dtDatabase = null;
        /// <summary>
        /// Reset to null at the start of the stored-procedure path so the finally block disposes
        /// only this call's command.
        /// </summary>
        DbCommand dtComm = null;
        string errMsg = string.Empty;
        /// <summary>
        /// Local folder that receives the downloaded CSV, set on each stored-procedure run.
        /// </summary>
        string filePath = string.Empty;


        #endregion

        public DALInterestCalc(modUser currUser)
        {
            this.currUserObj = currUser;
            this.objldclasslibrary = new ldclasslibrary();
            dtDatabase = DBHelper.GetDatabase(currUserObj);
            DBConnection.Initconnection(currUserObj, objldclasslibrary, "");
        }

        /// <summary>
        /// Releases the session only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DBConnection.Kill(objldclasslibrary);
            base.Dispose(disposing);
        }

        public string InterestCalc(DateTime dtJournal, DateTime dtStartDate, DateTime dtEndDate, double lnInterestAmt, string lcSeriesCode, string lcAccountCode, int lnEntireBranch, string lcBranchCode, int lnSetOffExch, string lcExchCode, int lnExcludeDerivative, int lnEntireFirm, string lcFirmNum, int lnSetOffCashAcc, int lnEntireProduct, int lnProductCode, int lnCreditInterest, string lcNarr1, string lcNarr2, string lcNarr3, string lcNarr4, int lnIgnoreFamily, int lnFileGen, int lnProductInterest, string lcProductString, string lcInterestFreq, int lnIgnoreInactive, int lnclearbalance, int lnIgnoreMutualfund, out string tcBlockomge, string tccgstaccount, string tcsgstaccount, string tcigstaccount, string tcugstaccount, int tnapplygst, string tcProductcode, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcServicestate, string tcIncomeIntoffsetaccount, out DataTable IntDet ,out string tcOutputfile,int tnreceiptonrealized, int tnMarkettype,GetDirPath tcOutputlocation,int tnUsePaymentstop,int tnInterstonInt )
        {

            tcBlockomge = tcOutputfile = "";
            IntDet = new DataTable();
            // Only these three licence values use the in-process calculator.
            if (currUserObj.lcLicVal == "1948778" || currUserObj.lcLicVal == "3957077" || currUserObj.lcLicVal == "1948589")
            {
                string exchange = "";
                string typename = "";
                string tradecode = "";
                int consoli = 0;
                int analflag = 2;

                // The mode starts at 2, then 1 or 3 for the other two licences, and 21 whenever
                // tnInterstonInt is 1. Later assignments win, so licence "3957077" with
                // tnInterstonInt 1 gives 21.
                if (currUserObj.lcLicVal == "3957077") analflag = 1;
                if (currUserObj.lcLicVal == "1948589") analflag = 3;
                if (tnInterstonInt == 1) analflag = 21;

                

                tcOutputfile = "";

                    Interestcalculation.Interest iobj = new Interestcalculation.Interest();

                    // Exchange, type name and trade code go in empty and the consolidation flag
                    // goes in as 0. tcOutputfile receives the file the calculator writes, and
                    // tnUsePaymentstop is not passed on this path.
                    IntDet = iobj.Interestcalculation_gst(dtStartDate,
                       dtEndDate, this.objldclasslibrary, 0, bllBase.getDownloadPath(), lcSeriesCode, exchange,
                       lcExchCode,
                       lcNarr1, lcNarr2, lcNarr3, lcNarr4, typename, lcAccountCode, dtJournal, tradecode, consoli
                       , analflag
                       , out tcOutputfile, lnIgnoreInactive, tccgstaccount,
                       tcsgstaccount, tcigstaccount, tcugstaccount, lnProductInterest
                       , lnEntireProduct, tcProductcode, lnclearbalance, tcClientFilter, tcStartclientcode,
                       tcEndclientcode, tcStartclientname, tcEndclientname, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount, lnExcludeDerivative, tnreceiptonrealized);
                
                
                errMsg = objldclasslibrary.gcErrormessage;
                // Turns a reported error into an exception. With no try block here, it reaches the
                // caller unchanged.
                if (ErrorHelper.HasError(errMsg)) { throw new Exception(errMsg); }

            }
            else
            {
                dtComm = null;
                string fileGenPath = tcOutputlocation.DirPath;
                // The CSV is downloaded into the Sample folder under the application base
                // directory.
                filePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Sample\\";
                string fileName = "";
                // The name is a timestamp to ten-thousandths of a second plus ".csv", with no
                // prefix.
                string tokenNumber =  DateTime.Now.ToString("yyyyMMddHHmmssffff")+".csv";
                fileName = fileName + tokenNumber;
                // The generated name goes back to the caller through tcBlockomge.
                tcBlockomge = fileName;


                try
                {
                    dtComm = dtDatabase.GetStoredProcCommand("alderia_i11.Sp_Dcsl_interestcalculation_gst_dal");

                    dtDatabase.AddInParameter(dtComm, "@lcFirmNum", DbType.String, currUserObj.FirmNumber);
                    dtDatabase.AddInParameter(dtComm, "@lcFinYear", DbType.String, currUserObj.FinancialYear);
                    dtDatabase.AddInParameter(dtComm, "@ldJournalDate", DbType.Date, dtJournal);
                    dtDatabase.AddInParameter(dtComm, "@ldStartDate", DbType.Date, dtStartDate);
                    dtDatabase.AddInParameter(dtComm, "@ldEndDate", DbType.Date, dtEndDate);
                    dtDatabase.AddInParameter(dtComm, "@lnInterestAmt", DbType.Double, lnInterestAmt);
                    // Short series codes are padded with spaces to five characters, and longer
                    // codes pass through unchanged.
                    dtDatabase.AddInParameter(dtComm, "@lcSeriesCode", DbType.String, lcSeriesCode.PadRight(5, ' '));
                    dtDatabase.AddInParameter(dtComm, "@lcAccountCode", DbType.String, lcAccountCode);
                    dtDatabase.AddInParameter(dtComm, "@lnEntireBranch", DbType.Int32, lnEntireBranch);
                    dtDatabase.AddInParameter(dtComm, "@lcBranchCode", DbType.String, lcBranchCode);
                    dtDatabase.AddInParameter(dtComm, "@lnSetOffExch", DbType.Int32, lnSetOffExch);
                    dtDatabase.AddInParameter(dtComm, "@lcExchCode", DbType.String, lcExchCode);
                    dtDatabase.AddInParameter(dtComm, "@lnExcludeDerivative", DbType.Int32, lnExcludeDerivative);
                    dtDatabase.AddInParameter(dtComm, "@lnEntireFirm", DbType.Int32, lnEntireFirm);
                    dtDatabase.AddInParameter(dtComm, "@lcFirmNum", DbType.String, lcFirmNum);
                    dtDatabase.AddInParameter(dtComm, "@lnSetOffCashAcc", DbType.Int32, lnSetOffCashAcc);
                    dtDatabase.AddInParameter(dtComm, "@lnEntireProduct", DbType.Int32, lnEntireProduct);
                    dtDatabase.AddInParameter(dtComm, "@lnProductCode", DbType.Int32, lnProductCode);
                    dtDatabase.AddInParameter(dtComm, "@lnCreditInterest", DbType.Int32, lnCreditInterest);
                    dtDatabase.AddInParameter(dtComm, "@lcFileGenPath", DbType.String, fileGenPath);
                    // The server directory is sent as @lcFileGenPath and the bare file name as
                    // @lcFilePath.
                    dtDatabase.AddInParameter(dtComm, "@lcFilePath", DbType.String, fileName);
                    // Each narration is forced to exactly 45 characters: shorter text is
                    // space-padded and longer text is cut. A null narration throws
                    // NullReferenceException.
                    dtDatabase.AddInParameter(dtComm, "@lcNarr1", DbType.String, lcNarr1.PadRight(45).Substring(0, 45));
                    dtDatabase.AddInParameter(dtComm, "@lcNarr2", DbType.String, lcNarr2.PadRight(45).Substring(0, 45));
                    dtDatabase.AddInParameter(dtComm, "@lcNarr3", DbType.String, lcNarr3.PadRight(45).Substring(0, 45));
                    dtDatabase.AddInParameter(dtComm, "@lcNarr4", DbType.String, lcNarr4.PadRight(45).Substring(0, 45));
                    dtDatabase.AddInParameter(dtComm, "@lnIgnoreFamily", DbType.Int32, lnIgnoreFamily);
                    dtDatabase.AddInParameter(dtComm, "@lnFileGen", DbType.Int32, lnFileGen);
                    dtDatabase.AddInParameter(dtComm, "@lnProductInterest", DbType.Int32, lnProductInterest);
                    dtDatabase.AddInParameter(dtComm, "@lcProductString", DbType.String, lcProductString);
                    dtDatabase.AddInParameter(dtComm, "@lcInterestFreq", DbType.String, lcInterestFreq);
                    dtDatabase.AddInParameter(dtComm, "@lnIgnoreInactive", DbType.Int32, lnIgnoreInactive);
                    dtDatabase.AddInParameter(dtComm, "@lnclearbalance", DbType.Int32, lnclearbalance);
                    dtDatabase.AddInParameter(dtComm, "@lnIgnoreMutualfund", DbType.Int32, lnIgnoreMutualfund);

                    dtDatabase.AddInParameter(dtComm, "@tccgstaccount", DbType.String, tccgstaccount);
                    dtDatabase.AddInParameter(dtComm, "@tcsgstaccount", DbType.String, tcsgstaccount);
                    dtDatabase.AddInParameter(dtComm, "@tcigstaccount", DbType.String, tcigstaccount);
                    dtDatabase.AddInParameter(dtComm, "@tcugstaccount", DbType.String, tcugstaccount);
                    dtDatabase.AddInParameter(dtComm, "@tnapplygst", DbType.Int32, tnapplygst);
                    dtDatabase.AddInParameter(dtComm, "@tnreceiptonrealized", DbType.Int32, tnreceiptonrealized);
                    dtDatabase.AddInParameter(dtComm, "@tnMarkettype", DbType.Int32, tnMarkettype);

                    // Only this path uses the payment-stop flag.
                    dtDatabase.AddInParameter(dtComm, "@tnUsePaymentstop", DbType.Int32, tnUsePaymentstop);

                    int lnVal = dtDatabase.ExecuteNonQuery(dtComm);

                    // Fetches the file the procedure wrote and saves it as filePath plus fileName.
                    // Any failure is reported through gcErrormessage.
                    ftpservertransfer.WebRequestput.Serverfiledownload("", fileName, "", filePath + fileName, objldclasslibrary);

                errMsg = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }
               
            }
                catch (Exception ex)
                {
                    string errstr = string.Empty;
                    // Logs every exception with its stack trace under "InterestCalc" before
                    // deciding whether to rethrow.
                    bllBase.FileWrite("InterestCalc", ex.Message + "\n" + ex.StackTrace + Environment.NewLine);
                    // Rethrows only when HasError reports an error, using the message it returns.
                    // Otherwise the method returns "" with tcBlockomge still holding the file
                    // name.
                    if (ErrorHelper.HasError(ex.Message, out errstr)) throw new Exception(errstr);

                }
                finally
                {

                    // Disposes the command on both success and failure.
                    if (dtComm != null)
                        dtComm.Dispose();
                }
            }
            // Results travel only through the out parameters, so the return value is always empty.
            return "";
        }





    }



}
