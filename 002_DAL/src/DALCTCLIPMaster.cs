/*
 * Reads and saves CTCLIP master settings for the current user's firm by building SQL command text
 * that calls stored procedures through an Enterprise Library Database. The constructor resolves
 * the Database from the user once. Both methods then reuse the instance fields for the command,
 * the query text and the result, so one instance should not run calls in parallel. Saving first
 * writes an option history entry through dalLDClassLibrary and then runs the command chosen by
 * option name and action. Errors go through ErrorHelper.HasError, which decides whether the
 * exception is rethrown with its message or dropped.
 */
using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class DALCTCLIPMaster
    {
        private  modUser _CurrentUser;
        private Database Db;
        /// <summary>
        /// Shared by both methods: each call overwrites these fields rather than using locals.
        /// </summary>
        DbCommand DbCmd = null;
        DataSet DsCTCLipMaster = null;
        string strQry =string.Empty;
        string strErrorMessage = string.Empty;

        public DALCTCLIPMaster(modUser currUser)
        {
            _CurrentUser = currUser;
            Db = DBHelper.GetDatabase(_CurrentUser);
        }

        /// <summary>
        /// Returns the first table of the result for option names optCtcLipMast or
        /// optCTCLIPSelRecPeti, which differ only in the filter description passed. Any other
        /// option name leaves strQry holding whatever the last call assigned, or empty on a new
        /// instance.
        /// </summary>
        public DataTable getCTCLIPMaster(string tcOptionName)
        {

            DbCmd = null;
            try
            {
                if (tcOptionName == "optCtcLipMast")
                {
                    strQry = "Procld_getCTCLIPMaster @pcFilterControlDescription='LDCPMAST";
                    // The firm number is concatenated unquoted, so it is sent as a numeric
                    // literal.
                    strQry = strQry + "',@pcFirmNumber=" + _CurrentUser.FirmNumber + ",";

                }

                else if (tcOptionName == "optCTCLIPSelRecPeti")
                {
                    strQry = "Procld_getCTCLIPMaster @pcFilterControlDescription='LDPERSELMAST";
                    strQry = strQry + "',@pcFirmNumber=" + _CurrentUser.FirmNumber + ",";

                }

                DbCmd = Db.GetSqlStringCommand(strQry);

                DsCTCLipMaster = Db.ExecuteDataSet(DbCmd);
            }
            catch (Exception ex)
            {
                // When HasError returns false the exception is dropped, and the return below reads
                // whatever data set the field still holds from this or an earlier call.
                if (ErrorHelper.HasError(ex.Message, out strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }
            }
            finally
            {
                // Disposal runs even when the query fails. DbCmd is reset at the top of the method
                // so that a command left from an earlier call is not disposed again.
                if (DbCmd != null)
                    DbCmd.Dispose();
            }
            return DsCTCLipMaster.Tables[0];
        }

        /// <summary>
        /// Writes an option history entry and then runs the save or delete command for the given
        /// option. In the history text, tcAction E reads as Edited, D as Deleted and any other
        /// value as Inserted. The returned string is fixed, so a failure that HasError does not
        /// flag still reports success.
        /// </summary>
        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {

            DbCmd = null;
            string strComment = "";
            string strControlDesc;
            int strDataEntryID;

            try
            {
                if (tcOptionName == "optCtcLipMast")
                {
                    tcIpAddr = tcIpAddr == "" ? "" : tcIpAddr;
                    tcBranchCode = tcBranchCode != "" ? tcBranchCode : "";
                    // For tcIpAddr X and tcAction E the comment reads "Modified By: X, With
                    // Action: Edited".
                    strComment = "Modified By: " + tcIpAddr + ", With Action: " + (tcAction == "E" ? "Edited" : (tcAction == "D" ? "Deleted" : "Inserted"));
                    strControlDesc = "CTCLIPMAST";
                    strDataEntryID = 1954;
                    dalLDClassLibrary obrdal = new dalLDClassLibrary(this._CurrentUser);
                    // History is recorded before the save command runs, so an entry exists even if
                    // that command later fails.
                    obrdal.OptionHistory(strControlDesc, strComment, strDataEntryID);
                    // Any action other than D builds the insert/update call; D builds its own text.
                    if (tcAction != "D")
                    {
                        tcIpAddr = tcIpAddr == "" ? "" : tcIpAddr;
                        strQry = "Procld_Insupd_CtcLipMaster ";
                        strQry = strQry + "@pcFirmNumber=" + _CurrentUser.FirmNumber+ ",";
                        // Single quotes are doubled so the value stays inside its SQL literal, so
                        // a'b becomes a''b. A null address is sent as an empty string.
                        strQry = strQry + "@pcIpAddress='" + (tcIpAddr ?? string.Empty).Replace("'", "''") + "'";

                    }
                    else if (tcAction == "D")
                    {
                        strQry = "Procld_Insupd_CtcLipMaster ";
                        strQry = strQry + "@pcFirmNumber=" + _CurrentUser.FirmNumber + ",";
                        // Here a null or whitespace-only address becomes an empty literal instead
                        // of being quoted as typed.
                        strQry = strQry + "@pcIpAddress='" + (string.IsNullOrWhiteSpace(tcIpAddr)?"":tcIpAddr.Replace("'", "''")) + "'";
                    }
                }
                else if (tcOptionName == "optCTCLIPSelRecPeti")
                {
                     tcIpAddr = tcIpAddr == "" ? "" : tcIpAddr;
                     tcBranchCode = tcBranchCode != "" ? tcBranchCode : "";
                     // This option's history comment also carries the branch code, and it uses
                     // data entry id 1958 instead of 1954.
                     strComment = "Modified By: " + tcIpAddr+",Branchcode:"+tcBranchCode+", With Action: " + (tcAction == "E" ? "Edited" : (tcAction == "D" ? "Deleted" : "Inserted"));
                    strControlDesc = "CTCLIPMAST";
                    strDataEntryID = 1958;
                    dalLDClassLibrary obrdal = new dalLDClassLibrary(this._CurrentUser);
                    obrdal.OptionHistory(strControlDesc, strComment, strDataEntryID);                                                            
                    if (tcAction != "D")
                    {
                        // Both branches of this option call Procld_getCTCLIPMaster. The non-delete
                        // text passes the address as @pcFilterCTCSELTBTC together with the branch
                        // code.
                        strQry = "Procld_getCTCLIPMaster @pcFileTable = 'CTCLIPMAST',";
                        strQry = strQry + "@pcFirmNumber=" + _CurrentUser.FirmNumber + ",@pcFilterCTCSELTBTC=";
                        strQry = strQry + "'" + (tcIpAddr ?? string.Empty).Replace("'", "''") + "',@pcFilterBranchCode=";
                        strQry = strQry + "'" + (tcBranchCode ?? string.Empty).Replace("'", "''") + "'";

                    }
                    else if (tcAction == "D")
                    {
                        // The delete text names the table through @pcFilterTableName and the
                        // address through @pcIpAddress, blanking null or whitespace-only values.
                        strQry = "Procld_getCTCLIPMaster @pcFilterTableName = 'CTCLIPMAST',";
                        strQry = strQry + "@pcFirmNumber=" + _CurrentUser.FirmNumber + ",";
                        strQry = strQry + "@pcIpAddress='" + (string.IsNullOrWhiteSpace(tcIpAddr) ? "" : tcIpAddr.Replace("'", "''")) + "'";
                        strQry = strQry + ",@pcFilterBranchCode='" + (string.IsNullOrWhiteSpace(tcBranchCode) ? "" : tcBranchCode.Replace("'", "''")) + "'";
                    }
                }
                DbCmd = Db.GetSqlStringCommand(strQry);
                // Runs as a non-query, so any rows the procedure returns are ignored.
                Db.ExecuteNonQuery(DbCmd);
            }
            catch (Exception ex)
            {
                if (ErrorHelper.HasError(ex.Message, out strErrorMessage))
                {
                    throw new Exception(strErrorMessage);
                }
            }
            finally
            {
                if (DbCmd != null)
                    DbCmd.Dispose();
            }
            return "Saved Successfully";
        }
    }
}
