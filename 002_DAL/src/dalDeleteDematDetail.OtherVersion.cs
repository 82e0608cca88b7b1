/*
 * Runs delete stored procedures and lock/unlock reads and updates on behalf of the user passed to
 * the constructor. The constructor stores that user and opens a connection through DBConnection,
 * using the shared ldclasslibrary instance. The three delete methods each fetch a Database from
 * DBHelper, build one stored-procedure command and return "Success" or the caught exception's
 * message instead of throwing. The two lock/unlock methods log an option-history entry, delegate
 * to lockunlock with the shared ldclasslibrary and raise its error message as an exception. They
 * kill that connection in finally, and nothing in this class opens it again.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalDeleteDematDetail : DalDispose
    {
        /// <summary>
        /// Reassigned at the start of every delete method, so it only holds the Database of the
        /// most recent call.
        /// </summary>
        Database objDB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        modUser VCurrUserObj;
        /// <summary>
        /// Holds the last error text read from oldclasslibrary after a lock/unlock call.
        /// </summary>
        string sErr;
        /// <summary>
        /// Shared between the constructor's connection setup and both lock/unlock methods, which
        /// read its gcErrormessage and pass it to DBConnection.Kill.
        /// </summary>
        ldclasslibrary oldclasslibrary = null;
        public dalDeleteDematDetail(modUser vCurrUserObj)
        {
            oldclasslibrary = new ldclasslibrary();
            // The user must be stored before Initconnection, which receives it through the
            // property.
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, oldclasslibrary, "");
        }
        private modUser CurrUserObj
        {
            get
            {
                return VCurrUserObj;
            }
            set
            {
                VCurrUserObj = value;
            }
        }

        /// <summary>
        /// Maps the parameter object onto PROC_DELETE_DEMAT_ENTRY: book type and its code go to
        /// GROUPNAME and GROUPCODE, and the settlement number goes to EFFECTIVEDATE as an Int32.
        /// Callers must compare the returned string with "Success", because any failure comes back
        /// only as the exception message.
        /// </summary>
        public String ExProcDelDemEntry(DelDemaEntyExParm vDelDemaEntyExParm)
        {
            String vReturn = null;
            objDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCmd = null;
            try
            {

                dbCmd = objDB.GetStoredProcCommand("PROC_DELETE_DEMAT_ENTRY");

                objDB.AddInParameter(dbCmd, "FIRMNUMBER", DbType.String, vDelDemaEntyExParm.icfirmnumber);
                objDB.AddInParameter(dbCmd, "EXCHANGECODE", DbType.String, vDelDemaEntyExParm.icexchcode);
                objDB.AddInParameter(dbCmd, "GROUPNAME", DbType.String, vDelDemaEntyExParm.icbooktype);
                objDB.AddInParameter(dbCmd, "GROUPCODE", DbType.String, vDelDemaEntyExParm.icbooktypecode);
                objDB.AddInParameter(dbCmd, "EFFECTIVEDATE", DbType.Int32, vDelDemaEntyExParm.insettlement);
                objDB.AddInParameter(dbCmd, "STARTDATE", DbType.String, vDelDemaEntyExParm.idstartdate);
                objDB.AddInParameter(dbCmd, "ENDDATE", DbType.String, vDelDemaEntyExParm.idenddate);
                objDB.AddInParameter(dbCmd, "CLTTYPE", DbType.String, vDelDemaEntyExParm.ictransactiontype);
                int result = objDB.ExecuteNonQuery(dbCmd);
                objDB.ExecuteNonQuery(dbCmd);
                vReturn = "Success";
            }
            catch (Exception ex)
            {
                vReturn = ex.Message;
            }
            finally
            {
                // Disposes the command on both success and failure; dbCmd stays null if
                // GetStoredProcCommand threw.
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return vReturn;
        }

        /// <summary>
        /// OptionName selects the procedure by exact, case-sensitive match. Firm number and the
        /// first four characters of the user's financial year come from the user object, not the
        /// parameter. A null OptionName or a financial year shorter than four characters throws
        /// inside try, so the method returns that message.
        /// </summary>
        public String ExProcDeleteDet(ExchSpanMarginSC vDelDemaEntyExParm, String OptionName)
        {
            String strReturn = null;
            objDB = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCmd = null;

            try
            {
                if (OptionName.Equals("Automatic Posting"))
                {
                    dbCmd = objDB.GetStoredProcCommand("Proc_DeleteAutoPosting");
                }
                else if (OptionName.Equals("Valuation Rate Updation"))
                {
                    dbCmd = objDB.GetStoredProcCommand("proc_deletevaluationrate");

                }
                else if (OptionName.Equals("Closing Rate Updation"))
                {
                    dbCmd = objDB.GetStoredProcCommand("proc_deleteclosingrate");
                }

                objDB.AddInParameter(dbCmd, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                objDB.AddInParameter(dbCmd, "FINYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                objDB.AddInParameter(dbCmd, "EXCHANGECODE", DbType.String, vDelDemaEntyExParm.EXCHCODE);
                objDB.AddInParameter(dbCmd, "GROUPNAME", DbType.String, vDelDemaEntyExParm.GROUPNAME);
                objDB.AddInParameter(dbCmd, "GROUPCODE", DbType.String, vDelDemaEntyExParm.GROUPCODE);
                objDB.AddInParameter(dbCmd, "EFFECTIVEDATE", DbType.Int32, vDelDemaEntyExParm.VALLAN);
                // Extra parameters depend on the option. "Valuation Rate Updation" adds
                // SETTLEMENTEFFECTIVEDATE and EFFECTIVEDATEORG, "Closing Rate Updation" adds only
                // EFFECTIVEDATEORG, and "Automatic Posting" sends just the six common ones.
                if (OptionName.Equals("Valuation Rate Updation") || OptionName.Equals("Closing Rate Updation"))
                {
                    if (!OptionName.Equals("Closing Rate Updation"))
                        objDB.AddInParameter(dbCmd, "SETTLEMENTEFFECTIVEDATE", DbType.Int32, vDelDemaEntyExParm.SETTLEVALLAN);
                    objDB.AddInParameter(dbCmd, "EFFECTIVEDATEORG", DbType.DateTime, vDelDemaEntyExParm.DOPDATE);

                }
                int result = objDB.ExecuteNonQuery(dbCmd);
                objDB.ExecuteNonQuery(dbCmd);
                strReturn = "Success";
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return strReturn;
        }


        //Opening
        public String ExProcDeleteOpeningDet()
        {
            // Sends only the firm number and the four-character financial year, so the procedure
            // works on the user's whole opening data for that year.
            String strReturn = null;
            objDB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCmd = null;
            try
            {
                dbCmd = objDB.GetStoredProcCommand("PROC_DELETE_OPENING_ENTRY");

                objDB.AddInParameter(dbCmd, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                objDB.AddInParameter(dbCmd, "FINYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                int result = objDB.ExecuteNonQuery(dbCmd);
                int res = objDB.ExecuteNonQuery(dbCmd);
                strReturn = "Success";
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;

            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return strReturn;
        }


        /// <summary>
        /// Unlike the delete methods, failures propagate to the caller here. The finally kills the
        /// shared connection whether the fetch succeeds or not.
        /// </summary>
        public DataTable getlockunlockDetails(DateTime tdFrom, DateTime tdTo)
        {
            try
            {
                DataTable _tblLogDetails = new DataTable();
                dalLDClassLibrary vLDClassLibraryObj = new dalLDClassLibrary(CurrUserObj);
                // Records the requested range with both dates formatted dd-MMM-yyyy before the
                // fetch runs.
                vLDClassLibraryObj.OptionHistory("Defaults", "From Datee " + tdFrom.ToString("dd-MMM-yyyy") + " To Datee " + tdTo.ToString("dd-MMM-yyyy"), 634, "FETCH", "", "", 0, true, 1);

                lockunlock objlockunlock = new lockunlock();

                _tblLogDetails = objlockunlock.getlockunlockDetails(oldclasslibrary, tdFrom, tdTo);
                sErr = oldclasslibrary.gcErrormessage;
                // lockunlock reports failure through gcErrormessage rather than by throwing, so
                // this check converts it into an exception.
                if (ErrorHelper.HasError(sErr)) throw new Exception(sErr);
                return _tblLogDetails;

            }
            finally
            {
                DBConnection.Kill(oldclasslibrary);
            }
        }

        /// <summary>
        /// Logs an option-history entry built from the receipt and payment dates, then passes all
        /// arguments to lockunlock. It returns that call's string, or throws when the library sets
        /// an error message.
        /// </summary>
        public String updateLockUnlock(String tcxmlFilename, Int32 chkDinCrit, DateTime dtCBRec, DateTime dtCBPay, DateTime DtJouEntry)
        {
            String sReturn = null;
            try
            {
                dalLDClassLibrary vLDClassLibraryObj = new dalLDClassLibrary(CurrUserObj);
                vLDClassLibraryObj.OptionHistory("EOD in Files", "CB Rec " + dtCBRec.ToString("dd-MMM-yyyy") + " To Datee " + dtCBPay.ToString("dd-MMM-yyyy"), 634, "FETCH", "", "", 0, true, 1);

                lockunlock objlockunlock = new lockunlock();

                sReturn = objlockunlock.updateLockUnlock(oldclasslibrary, tcxmlFilename, chkDinCrit, dtCBRec, dtCBPay, DtJouEntry);
                sErr = oldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(sErr))
                    throw new Exception(sErr);
                return sReturn;
            }
            finally
            {
                // The connection is killed even after a successful update.
                DBConnection.Kill(oldclasslibrary);
            }
        }


    }
}
