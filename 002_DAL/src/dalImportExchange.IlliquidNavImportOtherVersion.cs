/*
 * Data-access methods that start server-side import, update and brought-forward jobs, plus an FTP
 * upload helper. Each database method first rebinds the shared DB field from DBHelper for
 * CurrUserObj, then picks a stored procedure from its option or operation flags. It adds firm and
 * financial year from CurrUserObj, then the call's arguments, and runs the procedure with
 * ExecuteNonQuery. Failures are caught and returned as a message string instead of being thrown;
 * on success the method returns ErrorHelper.SuccessState. The command is disposed in a finally
 * block on both paths.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using Model;
using System.Data.SqlClient;

namespace DAL
{
    public partial class dalImportExchange
    {
        /// <summary>
        /// Returns ErrorHelper.SuccessState when the procedure completes, otherwise the raw
        /// exception message, so callers must compare the result rather than catch.
        /// </summary>
        public string ImportIlliquid(string lcfirmnum,string lcfy,string lcExchCode,string lcFilename,string Directorypath,DateTime ldTransactiondate,int lnApprovedscrip,int NCOLLSCRIPS,string OptionName,string lcmainfilename)
        {
            string stResult = null;

            DB = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCmd = null;

            try
            {
                string str = "File import for Exchange for the date of  :" + ldTransactiondate.ToString("dd/MM/yyyy") + " Completed ";
                // The history entry is written before the procedure runs, and an exception from
                // this call is caught like a procedure failure.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ImportIlliquid", str, 12542, "S", lcExchCode, "", 0, true);


                // NCOLLSCRIPS equal to 1 selects the NSDL procedure, and any other value selects
                // the illiquid one, so the parameter list below must match whichever was chosen.
                if (NCOLLSCRIPS == 1)
                    dbCmd = DB.GetStoredProcCommand("pr_import_files_NSDL");
                else
                    dbCmd = DB.GetStoredProcCommand("pr_import_files_Illiquid");


                DB.AddInParameter(dbCmd, "lcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(dbCmd, "lcfy", DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(dbCmd, "lcExchCode", DbType.String, lcExchCode);
                DB.AddInParameter(dbCmd, "lcFilename", DbType.String, lcFilename);
                // Only the illiquid procedure receives lcmainfilename, so adding it for the NSDL
                // procedure would change that procedure's parameter set.
                if (NCOLLSCRIPS != 1)
                {
                    DB.AddInParameter(dbCmd, "lcmainfilename", DbType.String, lcmainfilename);
                }
                DB.AddInParameter(dbCmd, "lcpath", DbType.String, Directorypath);
                DB.AddInParameter(dbCmd, "ldTransactiondate", DbType.Date, ldTransactiondate);

                // lnApprovedscrip is passed to the procedure under the name lnFileType.
                DB.AddInParameter(dbCmd, "lnFileType", DbType.Int32, lnApprovedscrip);


                int ao = DB.ExecuteNonQuery(dbCmd);
                stResult = ErrorHelper.SuccessState;
            }
            catch (Exception ex)
            {
                stResult = ex.Message;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return stResult;
        }
        /// <summary>
        /// Uploads through the FTP helper, which reports problems through
        /// m_DALInitconnection.gcErrormessage rather than by throwing.
        /// </summary>
        public string UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {

                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, m_DALInitconnection);

                // The message is read after the upload returns, so it reflects only this
                // transfer's outcome as set by the helper.
                lcErrormessage = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // This point is reached only when HasError found no error, so the returned text is
                // the non-error message.
                return lcErrormessage;
            }
            catch (Exception h)
            {
                // Any failure, including the one thrown just above, is rethrown as a new Exception
                // that carries only the message.
                throw new Exception(h.Message);
            }
        }
        public string ImportNavDetails(string lstexcode, string lcFilename,string Directorypath,string OptionName,string tcExchOperation,string lcmainfilename)
        {
            string stResult = null;

              DB = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCmd = null;

            try
            {
                string str = "Nav import for Exchange Completed";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ImportIlliquid", str, 2338, "S", lstexcode, "", 0, true);


                // Only an exact "B" picks the BSE procedure; every other value, including
                // lowercase "b", falls through to the NSE procedure.
                if (tcExchOperation.Equals("B"))
                {
                    dbCmd = DB.GetStoredProcCommand("PR_BSENavDetails");
                }
                else
                {
                    dbCmd = DB.GetStoredProcCommand("PR_NSENavDetails");
                }

                DB.AddInParameter(dbCmd, "firmnum", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(dbCmd, "lcfy", DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(dbCmd, "lcExchCode", DbType.String, lstexcode);
                DB.AddInParameter(dbCmd, "lcFilename", DbType.String, lcFilename);
                DB.AddInParameter(dbCmd, "lcmainfilename", DbType.String, lcmainfilename);
                DB.AddInParameter(dbCmd, "lcpath", DbType.String,Directorypath);

                int ap = DB.ExecuteNonQuery(dbCmd);
                stResult = ErrorHelper.SuccessState;
            }
            catch (Exception ex)
            {
                stResult = ex.Message;
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return stResult;
        }
        /// <summary>
        /// The ErrorSheet file is uploaded before the try block, so an upload exception reaches the
        /// caller, while database errors are turned into a returned message.
        /// </summary>
        public string prodCodeUpdate(string lcExch, string lcGroupCode, string lcVallan, string lcOperation, string lcNewFile,
            int lnFileType,string OptionName,string lcmainfilename,GetDirPath tcOutputlocation)
        {
            var dt = tcOutputlocation.DirPath;

            // The base directory and "ErrorSheet" are joined with lcNewFile with no separator
            // added, so lcNewFile is appended exactly as given.
            var Dirpath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "ErrorSheet";
            ftpservertransfer.WebRequestput.Serverfileupload("", Dirpath + lcNewFile, lcNewFile, m_DALInitconnection);
              DB = DBHelper.GetDatabase(CurrUserObj);

            DbCommand dbCmd = null;
            string lm = string.Empty;

            try
            {
                 // BOIncentiveUser only writes its own history entry here; its procedure is still
                 // chosen in the else branch below, by lcOperation.
                 if (OptionName == "BOIncentiveUser")
                {
                    int lnoptcode = 1786;
                    string str = "CommCal for Group code Completed";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ProCodeUpdate", str, lnoptcode, "Z", "", "", 0, true);
                }
                if (OptionName == "ProCodeUpd")
                {
                    string str = "Group code Update Completed";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("ProCodeUpdate", str, 22018, "S", "", "", 0, true);


                    if (lcOperation == "B")
                        dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE");
                    else
                        dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE_GROUPCODE");
                }
                else
                {
                    // Outside ProCodeUpd, lcOperation chooses the procedure family and lcGroupCode
                    // "ALL" chooses the all-groups variant. For example, "OMU" with "SEG1" gives
                    // Pr_upd_HoldingLimitOmu_Segment, and "XYZ" gives PR_UPD_PRODCODE_LTP.
                    if (lcOperation == "B")
                    {
                        if (lcGroupCode == "ALL")
                            dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE_ALL");
                        else
                            dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE_SEG");
                    }
                    else
                    {
                        if (lcOperation == "OMU")
                        {
                            if (lcGroupCode == "ALL")
                                dbCmd = DB.GetStoredProcCommand("Pr_upd_HoldingLimitOmu_All");
                            else
                                dbCmd = DB.GetStoredProcCommand("Pr_upd_HoldingLimitOmu_Segment");
                        }
                        else
                        {
                            if (lcOperation == "SKU")
                                dbCmd = DB.GetStoredProcCommand("PR_PRODCODE_SKU");
                            else
                            {
                                if (lcOperation == "RATE")
                                    dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE_RATE");
                                else
                                    dbCmd = DB.GetStoredProcCommand("PR_UPD_PRODCODE_LTP");
                            }
                        }
                    }
                }

                DB.AddInParameter(dbCmd, "lcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(dbCmd, "lcfy", DbType.String, CurrUserObj.FinancialYear);

                DB.AddInParameter(dbCmd, "lcExchCode", DbType.String, lcExch);
                DB.AddInParameter(dbCmd, "lcGroupCode", DbType.String, lcGroupCode);
                DB.AddInParameter(dbCmd, "lcVallan", DbType.String, lcVallan);
                DB.AddInParameter(dbCmd, "lcFilename", DbType.String, lcNewFile);
                if (OptionName == "BOIncentiveUser")
                {
                    DB.AddInParameter(dbCmd, "lcmainfilename", DbType.String, lcmainfilename);
                }
                // The path comes from the GetDirPath argument, not from the local ErrorSheet
                // directory used for the upload.
                DB.AddInParameter(dbCmd, "lcpath", DbType.String, dt);

                // lnFileType must be added exactly when the chosen procedure expects it. Under
                // ProCodeUpd, "B" selects PR_UPD_PRODCODE and needs it. Otherwise only the segment
                // variants of "B" and "OMU" take it, so "OMU" with "ALL" is sent without it.
                if (OptionName == "ProCodeUpd")
                {
                    if (lcOperation == "B")
                        DB.AddInParameter(dbCmd, "lnFileType", DbType.Int32, lnFileType);
                }
                else
                {
                    if ((lcOperation == "B" || lcOperation == "OMU") && lcGroupCode != "ALL")
                        DB.AddInParameter(dbCmd, "lnFileType", DbType.Int32, lnFileType);
                }


                int dn = DB.ExecuteNonQuery(dbCmd);
                lm = ErrorHelper.SuccessState;
            }
            catch (Exception ex)
            {
                string lstmessage = ex.Message;
                // The exception text goes through ErrorHelper.HasError, which sets the returned
                // value through its out parameter.
                ErrorHelper.HasError(lstmessage, out lm);
            }
            finally
            {
                if (dbCmd != null) dbCmd.Dispose();
            }
            return lm;
        }
        /// <summary>
        /// Reads the first column of the first row as the directory path, so an empty table throws
        /// when row zero is indexed.
        /// </summary>
        private GetDirPath MapDataRowToGetDirPath(DataTable dataTable)
        {
            GetDirPath dt = new GetDirPath();
            dt.DirPath = dataTable.Rows[0][0].ToString();
            return dt;
        }
        /// <summary>
        /// Returns a fixed name and touches no database.
        /// </summary>
        private string GetErrorSheetPath()
        {
            return "CSDL_ERFILES_GET";
        }
        /// <summary>
        /// Runs PR_TRAN_BF with the group, vallan, previous settlement value and method type,
        /// reporting failure through ErrorHelper like prodCodeUpdate.
        /// </summary>
        public string BFTrans(string Exch, string GroupCode, int Vallan, double PrevSett, int nMethodType, int UseIntCode)
        {
            DB = DBHelper.GetDatabase(CurrUserObj);

            DbCommand storeProc = null;

            string result = string.Empty;
            try
            {
                storeProc = DB.GetStoredProcCommand("PR_TRAN_BF");

                DB.AddInParameter(storeProc, "lcfirmnum", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(storeProc, "lcfy", DbType.String, CurrUserObj.FinancialYear);

                DB.AddInParameter(storeProc, "lcExchCode", DbType.String, Exch);
                DB.AddInParameter(storeProc, "lcGroupCode", DbType.String, GroupCode);
                // Vallan is sent as Int32 here, whereas prodCodeUpdate sends its lcVallan argument
                // as a string.
                DB.AddInParameter(storeProc, "lcVallan", DbType.Int32, Vallan);
                DB.AddInParameter(storeProc, "PrevSett", DbType.Double, PrevSett);
                DB.AddInParameter(storeProc, "MethodType", DbType.Int32, nMethodType);

                DB.ExecuteNonQuery(storeProc);
                result = ErrorHelper.SuccessState;
            }
            catch (System.Exception ex)
            {
                var _err = ex.Message;
                ErrorHelper.HasError(_err, out result);
            }
            finally
            {
                if (storeProc != null) storeProc.Dispose();
            }
            return result;
        }
    }
}
