/*
 * Exports one client's effective ledger balance. A stored procedure writes a CSV on the server,
 * and the code then copies that file into the local download folder and returns the local file
 * name. The constructor sets up the shared ldclasslibrary connection state and the Database
 * object. GetEffectiveLedgerBal uses tcOption to choose the file name and input type, and
 * lnSegment to choose the single-segment or multi-segment procedure. It then calls the transfer.
 * The connection state is released by DBConnection.Kill when the export call ends, whether it
 * succeeds or fails.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;


using Model;


namespace DAL
{
    #region class clsEffLedgerBal
    public partial class dalEffLedgerBal
    {
        /// <summary>
        /// Holds the error text read back from the library object after the file transfer.
        /// </summary>
        string gcErrormessage;
        /// <summary>
        /// Shared state object: it supplies the firm number and financial year to the procedures
        /// and carries error text back. It is passed to Initconnection, Serverfiledownload and
        /// Kill.
        /// </summary>
        Ldcommon.ldclasslibrary objldClassLibrary = null;

        Database appDataBase = null;
        modUser currUserObj = null;
        DbCommand dbCommand = null;

        #region Initialising
        /// <summary>
        /// The library object must exist before Initconnection, because the connection is set up on
        /// it. GetDatabase then resolves the Database for the same user.
        /// </summary>
        public dalEffLedgerBal(modUser currUser)
        {
            this.objldClassLibrary = new Ldcommon.ldclasslibrary();
            this.currUserObj = currUser;

            string gcErrormessage = DBConnection.Initconnection(currUser, objldClassLibrary, "");


            this.appDataBase = DBHelper.GetDatabase(this.currUserObj);

        }
        #endregion

        #region General Functions

        /// <summary>
        /// Takes the folder from the first cell of the first row, so an empty table throws when
        /// Rows[0] is read.
        /// </summary>
        private GetDirPath GetReportFolder(DataTable dtblAcDetail)
        {
            GetDirPath objGetDirPath = new GetDirPath();
            objGetDirPath.DirPath = dtblAcDetail.Rows[0][0].ToString();

            return objGetDirPath;
        }

        public string DirPath()
        {
            return bllBase.getOutputPath();
        }

        #endregion
        #region method for Effective ledger bal
        /// <summary>
        /// Returns lcPath, the local file name relative to the download path; the out parameter
        /// tcFilename is only ever set to empty. The connection is killed in finally, so later
        /// calls on the same instance run after Kill.
        /// </summary>
        public string GetEffectiveLedgerBal(string tcClientcode, int lnSegment, string tcSegment, DateTime tdDate, int lnExportclearbalance, int lnForthadddr, string tcOption, string tcMainstring, int tnEntirecompanies, out string tcFilename, GetDirPath tcOutputlocation)
        {
            tcFilename = string.Empty;
            try
            {
                //For Base Option history
                string lcOperationIdentifier = "$" + tcClientcode + "$" + tdDate.ToString("dd/MMM/yyyy") + "$";

                // The option history entry, code 1611, is written before any export work, so it is
                // recorded even if the export later fails.
                new dalLDClassLibrary(this.currUserObj).OptionHistory("*", lcOperationIdentifier, 1611, "General Option", "", "", 0, true);

                string fromNodePath = string.Empty;
                string toNodePath = string.Empty;

                string tcpath = tcOutputlocation.DirPath;
                // Fixed value, sent as @tcCalledfrom only by the multi-segment procedure.
                string tcRefreshDate = "01/Jan/1900";
                string lcFilename = "";
                string lcDatefolder = "";
                int lnType = 0;
                // Both "effective" options give an "Effective Ledger Balances_" file with no date
                // folder. Any other option gives a "Backoffice Ledger Balance_" file and the
                // folder "ldrefresh".
                if (((tcOption == "Effective_Ledger_Bal")) || (tcOption == "FO_Effective_Ledger_Bal"))
                {
                    lcFilename = "Effective Ledger Balances_" + System.DateTime.Now.ToString("dd-MMM-yyyy_HH-mm-ss") + ".csv";
                    lcDatefolder = "";
                }
                else
                {
                    lcFilename = "Backoffice Ledger Balance_" + System.DateTime.Now.ToString("dd-MMM-yyyy_HH-mm-ss") + ".csv";
                    lcDatefolder = "ldrefresh";
                }

                // lnType is 5 for the FO option, 1 for the plain option and stays 0 otherwise;
                // only the single-segment procedure receives it.
                if ((tcOption == "FO_Effective_Ledger_Bal"))
                {
                    lnType = 5;
                }
                else if (((tcOption == "Effective_Ledger_Bal")))
                {
                    lnType = 1;
                }
                dbCommand = null;

                // lnSegment equal to 1 selects the single procedure, which gets the client code as
                // @lcSFTPHomeFolder. Any other value selects the multi procedure with the extra
                // filter parameters.
                if (lnSegment == 1)
                {
                    dbCommand = appDataBase.GetStoredProcCommand("usp_effectiveledger_bal");
                    appDataBase.AddInParameter(dbCommand, "@tcFirmid", DbType.String, objldClassLibrary.gcFirmnumber);
                    appDataBase.AddInParameter(dbCommand, "@tcFinyear", DbType.String, objldClassLibrary.gcFinancialyear);
                    appDataBase.AddInParameter(dbCommand, "@tcLedgerout", DbType.String, tcOutputlocation.DirPath);
                    appDataBase.AddInParameter(dbCommand, "@tcOutputfile", DbType.String, lcFilename);
                    appDataBase.AddInParameter(dbCommand, "@lcSFTPHomeFolder", DbType.String, tcClientcode);
                    appDataBase.AddInParameter(dbCommand, "@tdDate", DbType.Date, tdDate);
                    appDataBase.AddInParameter(dbCommand, "@lnInputType", DbType.Int16, lnType);
                    appDataBase.AddInParameter(dbCommand, "@lcTransDate", DbType.String, lcDatefolder);
                    Int32 retVal = appDataBase.ExecuteNonQuery(dbCommand);
                }
                else
                {
                    dbCommand = appDataBase.GetStoredProcCommand("usp_effectiveledger_bal_multi");
                    appDataBase.AddInParameter(dbCommand, "@tcFirmid", DbType.String, this.objldClassLibrary.gcFirmnumber);
                    appDataBase.AddInParameter(dbCommand, "@tcFinyear", DbType.String, this.objldClassLibrary.gcFinancialyear);
                    appDataBase.AddInParameter(dbCommand, "@tcLedgerout", DbType.String, tcOutputlocation.DirPath);
                    appDataBase.AddInParameter(dbCommand, "@tcOutputfile", DbType.String, lcFilename);
                    appDataBase.AddInParameter(dbCommand, "@tcClientcode", DbType.String, tcClientcode);
                    appDataBase.AddInParameter(dbCommand, "@tnEntirecompanies", DbType.Int16, tnEntirecompanies);

                    appDataBase.AddInParameter(dbCommand, "@tnExportclearbalance", DbType.Int16, lnExportclearbalance);
                    appDataBase.AddInParameter(dbCommand, "@tcCalledfrom", DbType.String, tcRefreshDate);
                    appDataBase.AddInParameter(dbCommand, "@tcMainstring", DbType.String, tcMainstring);
                    appDataBase.AddInParameter(dbCommand, "@tdDate", DbType.Date, tdDate);
                    // @tnUser is always sent as 1.
                    appDataBase.AddInParameter(dbCommand, "@tnUser", DbType.Int16, 1);
                    appDataBase.AddInParameter(dbCommand, "@tnforthadddr", DbType.Int16, lnForthadddr);
                    appDataBase.AddInParameter(dbCommand, "@tcSegment", DbType.String, tcSegment);
                    appDataBase.AddInParameter(dbCommand, "@lcTransDate", DbType.String, lcDatefolder);
                    appDataBase.ExecuteNonQuery(dbCommand);
                }
                string lcDownloadPath = bllBase.getDownloadPath();
                string lcPath = "";
                if (lnSegment == 1)
                {
                    // This timestamp comes from a second read of the clock, so its seconds can
                    // differ from the server file name built earlier.
                    lcPath = "Effective Ledger Balances_" + System.DateTime.Now.ToString("dd-MMM-yyyy_HH-mm-ss") + "_one.csv";
                }
                else
                {
                    // A segment of " NSE FO " becomes "NSEFO", giving
                    // "EffectiveLedgerInfo_<tdDate>_NSEFOone.csv". A null tcSegment throws at
                    // Trim.
                    lcPath = "EffectiveLedgerInfo_" + tdDate.ToString("dd-MMM-yyyy_HH-mm-ss") + "_" + tcSegment.Trim().Replace(" ", "") + "one.csv";
                }

                // Copies the server file lcFilename to download path + lcPath. Failures are
                // reported through the library's error text, which is why the check below is
                // needed.
                ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename, "", lcDownloadPath + lcPath, objldClassLibrary);

                gcErrormessage = objldClassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return lcPath;
            }
            catch (Exception ex)
            {
                // Every failure, including the library error above, reaches the caller with the
                // "Error on Server:" prefix on its message.
                throw new Exception("Error on Server:" + ex.Message);
            }
            finally
            {
                DBConnection.Kill(objldClassLibrary);
            }

        }
        #endregion
    }
    #endregion
}
