/*
 * Imports exchange data by routing each request to one of several stored procedures, always
 * tagging the call with the current user's firm number and financial year. SettleMastImport first
 * writes an audit-trail entry. It then picks a procedure from the operation code, the mutual-fund
 * flag, the SLBM option and, for "MFST", the file type and operation type. BFTrans runs a single
 * procedure with its own parameters. Both public methods return an empty string on success and a
 * message string on failure, and dispose their command in a finally block. GetExistingPath turns
 * the first cell of a result table into a GetDirPath, the shape SettleMastImport reads its output
 * folder from.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

using Model;

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        /// <summary>
        /// Wraps the first column of the first row as the directory path; an empty table makes
        /// Rows[0] throw, and a DBNull cell becomes an empty path because DBNull.ToString() returns
        /// "".
        /// </summary>
        private GetDirPath GetExistingPath(DataTable dt)
        {
            GetDirPath objGetDirPath = new GetDirPath() { DirPath = dt.Rows[0][0].ToString() };
            return objGetDirPath;
        }

        /// <summary>
        /// Returns the same fixed string on every call; nothing in this method depends on state or
        /// input.
        /// </summary>
        private string GetBrokFromDate()
        {
            return "D59AC338F8024D0CAFFD7CF0F9DADF14";
        }

        /// <summary>
        /// Runs USP_BF_TRANS with the firm and year of the current user plus the given exchange,
        /// group, Vallan, previous settlement number and method type; returns "" on success or the
        /// text produced by ErrorHelper.HasError from the exception message.
        /// </summary>
        public string BFTrans(string Exch, string GroupCode, Int32 Vallan, Double PrevSett, Int32 nMethodType, Int32 UseIntCode)
        {
            // Reassigns the shared DB member from the current user, so the command below targets
            // that user's database even if another method in this class changed DB before.
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            string sReturn = string.Empty;
            try
            {
                cmd = DB.GetStoredProcCommand("USP_BF_TRANS");
                DB.AddInParameter(cmd, "@cFirmNumber", DbType.String, CurrUserObj.FirmNumber);
                DB.AddInParameter(cmd, "@cFYear", DbType.String, CurrUserObj.FinancialYear);
                DB.AddInParameter(cmd, "@cExch", DbType.String, Exch);
                DB.AddInParameter(cmd, "@cGroupCode", DbType.String, GroupCode);
                DB.AddInParameter(cmd, "@VALLAN", DbType.Int32, Vallan);
                // PrevSett goes in as DbType.Double, so a settlement number like 12 is sent as
                // 12.0.
                DB.AddInParameter(cmd, "@nPrevSetNo", DbType.Double, PrevSett);
                DB.AddInParameter(cmd, "@nMethodType", DbType.Int32, nMethodType);
                int rowsAffected = DB.ExecuteNonQuery(cmd);
                // Reaching this line means ExecuteNonQuery did not throw; the affected-row count
                // is not checked, so zero rows still counts as success.
                sReturn = "";
            }
            catch (Exception ex)
            {                
                string message = ex.Message;
                // The raw exception text is passed through ErrorHelper.HasError, which sets
                // sReturn through its out parameter; a non-empty result tells the caller the call
                // failed.
                ErrorHelper.HasError(message, out sReturn);
            }
            finally
            {
                // Runs whether or not execution threw; cmd is still null if GetStoredProcCommand
                // itself failed, hence the check.
                if (cmd != null) { cmd.Dispose(); }
            }
            return sReturn;
        }

        /// <summary>
        /// Chooses and runs one import procedure. Routing order: "Tbsmup"/"SLBM" go to the NSE
        /// procedure, "NTB" to the NIFTY one, then tnMutualFund == 1 wins over tnSlbmopt == 1, and
        /// only when both are off are "Contracts" and "MFST" examined. Any other combination runs
        /// no procedure and returns "".
        /// </summary>
        public string SettleMastImport(string tcExchCode, string tcOperation, int tnMutualFund, string tcFileType, string tcOperationType, string tcFileName, string tcmainfilename, GetDirPath tcOutputlocation, int tnSlbmopt)
        {
            string sReturn = string.Empty;
            int nOperationKey = 0;

            // The audit entry is written before the try block, so a failure while logging is not
            // caught here and propagates to the caller before any import starts.
            dalLDClassLibrary objAuditTrail = new dalLDClassLibrary(CurrUserObj);
            objAuditTrail.OptionHistory("Settlement", "ImportExchangeFile", 2341, "", "", "", 0, true, 1);

            // Reassigns the shared DB member for the current user, as BFTrans does, before any
            // command is built.
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;            
            try
            {
                // Only this branch passes @cFileType and @cOperationType; the other procedures
                // receive neither.
                if (tcOperation == "Tbsmup" || tcOperation == "SLBM")
                {
                    cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_NSE");
                    DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                    DB.AddInParameter(cmd, "@cFileType", DbType.String, tcFileType);
                    DB.AddInParameter(cmd, "@cOperationType", DbType.String, tcOperationType);
                    DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                    DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                    DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                    // Every branch reads tcOutputlocation.DirPath, so a null tcOutputlocation
                    // throws inside the try and comes back as an error message rather than
                    // escaping.
                    DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                    var rowsAffected = DB.ExecuteNonQuery(cmd);
                }
                else if (tcOperation == "NTB")
                {
                    cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_NIFTY");
                    DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                    DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                    DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                    DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                    DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                    DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                    DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                    var rowsAffected = DB.ExecuteNonQuery(cmd);
                }
                else
                {                    
                    // The mutual-fund flag is tested before the SLBM option, so with both set to 1
                    // a mutual-fund procedure runs and tnSlbmopt is ignored.
                    if (tnMutualFund == 1)
                    {
                        // Within mutual-fund imports, "MFST" uses the MSEI/CSEI procedure and
                        // every other operation code uses USP_IMPORT_MF.
                        if (tcOperation == "MFST")
                        {
                            cmd = DB.GetStoredProcCommand("USP_IMPORT_MF_MSEI_CSEI");
                            DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                            DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                            DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                            DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);                            
                            DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                            var rowsAffected = DB.ExecuteNonQuery(cmd);
                        }
                        else
                        {
                            cmd = DB.GetStoredProcCommand("USP_IMPORT_MF");
                            DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                            DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                            DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                            DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                            DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                            var rowsAffected = DB.ExecuteNonQuery(cmd);
                        }
                    }
                    else if (tnSlbmopt == 1)
                    {
                        cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_NEW");
                        DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                        DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                        DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                        DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                        DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                        DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                        DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                        var rowsAffected = DB.ExecuteNonQuery(cmd);
                    }
                    else
                    {
                        // Reached only when both flags are off; "Contracts" uses the same
                        // procedure as the SLBM option.
                        if (tcOperation == "Contracts")
                        {
                            cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_NEW");
                            DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                            DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                            DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                            DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                            DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                            DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                            DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                            var rowsAffected = DB.ExecuteNonQuery(cmd);
                        }
                        else if (tcOperation == "MFST")
                        {
                            // Maps the operation type to a numeric key: "DEL" gives 0, "UPD" 1,
                            // "NEW" 2. An unrecognised value keeps the initial 0, so it is sent
                            // the same way as "DEL".
                            if (tcOperationType == "DEL")
                            {
                                nOperationKey = 0;
                            }
                            else if (tcOperationType == "UPD")
                            {
                                nOperationKey = 1;
                            }
                            else if (tcOperationType == "NEW")
                            {
                                nOperationKey = 2;
                            }

                            // Only the FO and CM procedures receive @nOperationKey. For example,
                            // tcOperationType "UPD" with tcFileType "Delivery" runs
                            // USP_IMPORT_TRADE_CM with key 1, while any file type other than
                            // "Contract" or "Delivery" falls to USP_IMPORT_TRADE_NEW without the
                            // key.
                            if (tcFileType == "Contract")
                            {
                                cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_FO");
                                DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                                DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                                DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                                DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                                DB.AddInParameter(cmd, "@nOperationKey", DbType.Int32, nOperationKey);                                
                                DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                                DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                                DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                                var rowsAffected = DB.ExecuteNonQuery(cmd);
                            }
                            else if (tcFileType == "Delivery")
                            {
                                cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_CM");
                                DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                                DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                                DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                                DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                                DB.AddInParameter(cmd, "@nOperationKey", DbType.Int32, nOperationKey);
                                DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                                DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                                DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                                var rowsAffected = DB.ExecuteNonQuery(cmd);
                            }
                            else
                            {
                                cmd = DB.GetStoredProcCommand("USP_IMPORT_TRADE_NEW");
                                DB.AddInParameter(cmd, "@FMNO", DbType.String, CurrUserObj.FirmNumber);
                                DB.AddInParameter(cmd, "@FYEAR", DbType.String, CurrUserObj.FinancialYear);
                                DB.AddInParameter(cmd, "@cExch", DbType.String, tcExchCode);
                                DB.AddInParameter(cmd, "@cOperation", DbType.String, tcOperation);
                                DB.AddInParameter(cmd, "@cFileName", DbType.String, tcFileName);
                                DB.AddInParameter(cmd, "@cMainFileName", DbType.String, tcmainfilename);
                                DB.AddInParameter(cmd, "@cOutputlocation", DbType.String, tcOutputlocation.DirPath);
                                var rowsAffected = DB.ExecuteNonQuery(cmd);
                            }
                        }
                    }
                }
                // Empty string signals success to the caller; it is also returned when no branch
                // matched and nothing was executed.
                sReturn = "";               
            }
            catch (Exception ex)
            {
                // Unlike BFTrans, the exception text is returned directly rather than passed
                // through ErrorHelper.
                sReturn = ex.Message;
                // When the message contains the SQL Server trailer "The statement has been
                // terminated", only the text before it is kept.
                if (sReturn.Contains("The statement has been terminated"))
                {
                    string[] strMsg = sReturn.Split(new string[] { "The statement has been terminated" }, StringSplitOptions.None);
                    // From the kept part, the unique-key violation prefix for
                    // PK_Trade_Transaction_nTrno is removed, leaving whatever detail follows it.
                    // For example, "Some error. The statement has been terminated." becomes "Some
                    // error. ", and a message with nothing but that prefix before the trailer
                    // becomes just the whitespace left between them.
                    sReturn = strMsg[0].Replace("Violation of UNIQUE KEY constraint 'PK_Trade_Transaction_nTrno'.", "");
                }
            }
            finally
            {
                // Disposes whichever branch's command was created; cmd stays null when no branch
                // ran or the command could not be created.
                if (cmd != null) { cmd.Dispose(); }
            }
            return sReturn;
        }
    }
}
