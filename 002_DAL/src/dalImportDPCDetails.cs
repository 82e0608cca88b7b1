/*
 * Uploads a DPC details file to the server and loads it with an Oracle stored procedure chosen by
 * option name, inside a transaction on the connection held by the shared ldclasslibrary object.
 * CopytoServer logs an option-history entry and uploads the file. It then maps the trimmed option
 * name to a procedure, binds that procedure's parameters, executes and commits. For
 * Proc_Transupl_Adharnumber it also reads two output parameters: one may abort with a message, and
 * the other names a file of rejects to download. Failures roll back any open transaction and are
 * rethrown, and the finally block always passes the shared object to DBConnection.Kill.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess;
using System.Data.OleDb;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalImportDPCDetails
    {
        ldclasslibrary loLdCommon = null;
        modUser mloUser = null;
        /// <summary>
        /// Initconnection fills loLdCommon, which later supplies both gcConn for the transaction
        /// and gcErrormessage for the upload and download checks.
        /// </summary>
        public dalImportDPCDetails(modUser currUser)
        {
            loLdCommon = new ldclasslibrary();
            mloUser = currUser;
            string res = DBConnection.Initconnection(currUser, loLdCommon, "");
        }

        /// <summary>
        /// Returns the same fixed prefix that CopytoServer puts in front of the option name for its
        /// history entry.
        /// </summary>
        public string DirPath()
        {
            return "DPCDETAILS";
        }

        /// <summary>
        /// Reads the first column of the first row. An empty table makes the Rows[0] access throw.
        /// </summary>
        private GetDirPath GetDirPath(DataTable SqlDp)
        {
            GetDirPath GetDirPathval = new GetDirPath();
            GetDirPathval.DirPath = SqlDp.Rows[0][0].ToString();
            return GetDirPathval;
        }

        ///ImportDpcDetails
        public string CopytoServer(string tcFilename, string tcOptionName, string tcExch, DateTime tdDateTime, out string oBadFileName, string tcMainFileName, GetDirPath tcOutputlocation)
        {
            string lcValidated = string.Empty;
            // Assigned at the start because an out parameter must be set before any path can throw
            // or return.
            oBadFileName = string.Empty;
            OracleTransaction lotransact = null;
            try
            {
                string lcStoredProc;
                string lcDirPath;
                string lcDownloadpath;
                string lcIndividualOption;
                string lcErrorMessage;
                lcStoredProc = string.Empty;
                lcDirPath = string.Empty;
                lcDownloadpath = bllBase.getDownloadPath();
                // For example, tcOptionName "TRANSFER" gives "DPCDETAILSTRANSFER.txt". The name is
                // used untrimmed here, although it is trimmed for the procedure match below.
                lcIndividualOption = "DPCDETAILS" + tcOptionName + ".txt";
                dalLDClassLibrary loHistory = new dalLDClassLibrary(mloUser);
                loHistory.OptionHistory("Server_Side", lcIndividualOption, 2099, "SYSTEM", "", "", 0, true);
                lcErrorMessage = string.Empty;
                // The upload reports failure through gcErrormessage rather than by throwing, so
                // the check after it is what stops the import.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcDownloadpath + tcFilename, tcFilename, loLdCommon);
                lcErrorMessage = loLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                lcDirPath = tcOutputlocation.DirPath;
                // Matching is on the trimmed, case-sensitive name, so " TRANSFER " selects
                // Proc_Transupl_Transfer but "transfer" matches no branch.
                if (tcOptionName.Trim() == "INVESTORMASTER")
                {
                    lcStoredProc = "Proc_Transupl_investormaster";
                }
                else if (tcOptionName.Trim() == "CLIENTMASTER")
                {
                    lcStoredProc = "Proc_Transupl_Clientmaster";
                }
                else if (tcOptionName.Trim() == "TRANSFER")
                {
                    lcStoredProc = "Proc_Transupl_Transfer";
                }
                else if (tcOptionName.Trim() == "CREDITORS")
                {
                    lcStoredProc = "Proc_Transupl_Creditors";
                }
                else if (tcOptionName.Trim() == "EARLIERLIEN")
                {
                    lcStoredProc = "Proc_Transupl_Earlierlien";
                }
                else if (tcOptionName.Trim() == "DEMATREVALIDATE")
                {
                    lcStoredProc = "Proc_Transupl_Dprevalidate";
                }
                else if (tcOptionName.Trim() == "COMPLETIONOFPENDINGDPC")
                {
                    lcStoredProc = "Proc_Transupl_Completionofpendingdpc";
                }
                else if (tcOptionName.Trim() == "EXTERNALTRANSFER")
                {
                    lcStoredProc = "Proc_Transupl_Externaltransfer";
                }
                else if (tcOptionName.Trim() == "SHARETYPE")
                {
                    lcStoredProc = "Proc_Transupl_sharetype";
                }
                else if (tcOptionName.Trim() == "BENADDRESSCHANGE")
                {
                    lcStoredProc = "Proc_Transupl_benaddresschange";
                }
                else if (tcOptionName.Trim() == "CORPACTION")
                {
                    lcStoredProc = "Proc_Transupl_Corpaction";
                }
                else if (tcOptionName.Trim() == "ADHARDETAILS")
                {
                    lcStoredProc = "Proc_Transupl_Adharnumber";
                }

                OracleConnection loConn = loLdCommon.gcConn;
                // Opened on the shared connection. If anything before this line fails, lotransact
                // stays null and the catch block skips the rollback.
                lotransact = loConn.BeginTransaction();
                OracleCommand loCmd = loConn.CreateCommand();
                loCmd.CommandText = lcStoredProc;
                loCmd.CommandType = CommandType.StoredProcedure;
                loCmd.Transaction = lotransact;
                OracleParameter lparam_badfilename = null;
                OracleParameter lparam_orifilename = null;
                // ODP.NET binds parameters by position by default, so the order of each Add must
                // follow the procedure's parameter order rather than these names.
                if (lcStoredProc == "Proc_Transupl_investormaster")
                {
                    loCmd.Parameters.Add(new OracleParameter("i_firm_no", OracleDbType.Char, 10)).Value = mloUser.FirmNumber;
                    loCmd.Parameters.Add(new OracleParameter("i_exchange_sid", OracleDbType.Char, 4)).Value = tcExch;
                    loCmd.Parameters.Add(new OracleParameter("i_filename", OracleDbType.Char, 100)).Value = tcFilename;
                    loCmd.Parameters.Add(new OracleParameter("i_dppath", OracleDbType.Char, 20)).Value = tcOutputlocation.DirPath;
                }
                else if (lcStoredProc == "Proc_Transupl_Earlierlien")
                {
                    loCmd.Parameters.Add(new OracleParameter("dpam", OracleDbType.Char, 10)).Value = mloUser.FirmNumber;
                    loCmd.Parameters.Add(new OracleParameter("filename", OracleDbType.Char, 100)).Value = tcFilename;
                    loCmd.Parameters.Add(new OracleParameter("i_ori_filename", OracleDbType.Char, 500)).Value = tcMainFileName;
                    loCmd.Parameters.Add(new OracleParameter("dppath", OracleDbType.Char, 20)).Value = tcOutputlocation.DirPath;
                }
                else if (lcStoredProc == "Proc_Transupl_Adharnumber")
                {
                    // Both output parameters come first for this procedure. They are kept in
                    // locals so their values can be read after execution.
                    lparam_badfilename = new OracleParameter("o_badfilename", OracleDbType.Char, 2000);
                    lparam_badfilename.Direction = ParameterDirection.Output;
                    OracleParameter lparam_badrowno = loCmd.Parameters.Add(lparam_badfilename);
                    lparam_orifilename = new OracleParameter("o_ori_filename", OracleDbType.Char, 2000);
                    lparam_orifilename.Direction = ParameterDirection.Output;
                    loCmd.Parameters.Add(lparam_orifilename);
                    loCmd.Parameters.Add(new OracleParameter("batch_num", OracleDbType.Char)).Value = tcFilename;
                    // For this procedure tcFilename is passed as the batch number and tdDateTime
                    // as the file receive time. No firm number or directory path is sent.
                    loCmd.Parameters.Add(new OracleParameter("p_file_recv_time", OracleDbType.Date, 10)).Value = tdDateTime;
                }
                else
                {
                    // Each remaining procedure gets the same four inputs, and only this branch
                    // also sends the user's financial year.
                    loCmd.Parameters.Add(new OracleParameter("dpam", OracleDbType.Char)).Value = mloUser.FirmNumber;
                    loCmd.Parameters.Add(new OracleParameter("fin_year", OracleDbType.Char)).Value = mloUser.FinancialYear;
                    loCmd.Parameters.Add(new OracleParameter("filename", OracleDbType.Char)).Value = tcFilename;
                    loCmd.Parameters.Add(new OracleParameter("dppath", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                }



                int rowsaffected = loCmd.ExecuteNonQuery();
                // The commit comes before the output values are inspected, so a message raised
                // below reports a file problem after the load has already been committed.
                lotransact.Commit();

                if (lcStoredProc == "Proc_Transupl_Adharnumber")
                {
                    // o_badfilename carries a message. Only text containing the "File not exist"
                    // phrase aborts; any other non-empty text is returned to the caller as the
                    // result.
                    lcValidated = Convert.ToString(lparam_badfilename.Value).Trim();

                    if (!string.IsNullOrWhiteSpace(lcValidated))
                    {
                        if (lcValidated.Contains("File not exist or wrong file file"))
                        {
                            throw new Exception(lcValidated);
                        }
                    }

                    // When o_ori_filename names a file, it is downloaded into the download path
                    // and the out value becomes the local path, for example lcDownloadpath +
                    // "x.txt".
                    oBadFileName = Convert.ToString(lparam_orifilename.Value).Trim();
                    if (!string.IsNullOrWhiteSpace(oBadFileName))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", oBadFileName, "", lcDownloadpath, loLdCommon);
                        lcErrorMessage = loLdCommon.gcErrormessage;
                        oBadFileName = lcDownloadpath + oBadFileName;
                        if (ErrorHelper.HasError(lcErrorMessage))
                        {
                            throw new Exception(lcErrorMessage);
                        }
                    }
                }
                // For every procedure except Proc_Transupl_Adharnumber, lcValidated is still empty
                // here, so the result is always "Successfully Inserted".
                if (lcValidated.Trim() == string.Empty)
                {
                    lcValidated = "Successfully Inserted";
                }

                return lcValidated;
            }
            catch (Exception ex)
            {
                // Rolls back only when a transaction was begun and still reports a connection,
                // covering failures during parameter binding or execution.
                if (lotransact != null && lotransact.Connection != null) { lotransact.Rollback(); }
                // Only the message is kept, so callers see a plain Exception without the original
                // type or stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value is set or the exception is rethrown, so every call
                // ends with Kill on the shared object.
                DBConnection.Kill(loLdCommon);
            }
        }
    }
}
