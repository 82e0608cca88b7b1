/*
 * Three exchange-specific methods each upload an input file from the local download path to the
 * file server, then run a booktype-transfer stored procedure on the shared Oracle connection
 * inside one transaction. Each fills a DataTable from the procedure's ref cursor, downloads the
 * status files it names, and packs their names and a count into mResult. lcLDCommon is shared
 * state: it carries the connection, the financial year, and gcErrormessage, which the
 * file-transfer calls use to report errors and which is checked after each one. The order is begin
 * transaction, upload, execute, read outputs, download, check the error text, then commit; any
 * exception rolls back and is rethrown with only its message.
 */
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Shared context for every method here: gcConn is the connection the transaction and
        /// commands use, gcFinancialyear feeds pnFinyear, and gcErrormessage is read after each
        /// upload or download and after reconnecting to decide whether to throw.
        /// </summary>
        private Ldcommon.ldclasslibrary lcLDCommon;
        /// <summary>
        /// Current user; its FirmNumber becomes pnFirmno, and it is passed to
        /// DBConnection.Initconnection and dalLDClassLibrary.
        /// </summary>
        private modUser loUser;

        #region Bse exchange pan status 

        /// <summary>
        /// Uploads lcBsePermittedFile, runs Proc_Booktype_Transfer_Download with a file-type code
        /// derived from lnfiletype, and returns the ref-cursor rows. lcBseResponseFile is not read
        /// in the body. mResult carries the downloaded out-file name, the file count and the status
        /// file name, one per line.
        /// </summary>
        public DataTable getBSEExchangePanStatus(string lcBsePermittedFile, string lcBseResponseFile, int lnfiletype, GetDirPath tcOutputlocation, out string mResult)
        {
            string strMessage = string.Empty;
            string strFileName = string.Empty;
            string lcMessage = string.Empty;
            string lcSpRefCurName = string.Empty;
            string lcSql = string.Empty;
            OracleTransaction trans = null;
            // The transaction is begun before the try block, so a failure here propagates without
            // the rollback in the catch.
            trans = lcLDCommon.gcConn.BeginTransaction();
            DataTable dt = new DataTable();
            mResult = string.Empty;
            try
            {
                // Local folder that holds the file to upload and receives the downloaded result
                // files.
                string localFilePath = bllBase.getDownloadPath();
                lcMessage = DBConnection.Initconnection(loUser, lcLDCommon, "");
                string lcBhavcopyFilePath = tcOutputlocation.DirPath;
                OracleCommand cmd = new OracleCommand();
                OracleParameter opFirmno = new OracleParameter("pnFirmno", OracleDbType.Char, 10);
                OracleParameter opFinyear = new OracleParameter("pnFinyear", OracleDbType.Char);
                OracleParameter opInFileName = new OracleParameter("pcInFilename", OracleDbType.Char);
                OracleParameter opOutfileLocation = new OracleParameter("pcOutfileLocation", OracleDbType.Char);
                OracleParameter opFileType = new OracleParameter("pnFiletype", OracleDbType.NChar);
                //BSE NSE Permitted
                ftpservertransfer.WebRequestput.Serverfileupload("", localFilePath + lcBsePermittedFile, lcBsePermittedFile, lcLDCommon);
                // Serverfileupload reports failure through gcErrormessage rather than a return
                // value, so the shared field is read right after the call.
                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                {
                    throw new Exception(lcMessage);
                }
                cmd.Parameters.Clear();
                cmd.Connection = this.lcLDCommon.gcConn;
                lcSql = "Proc_Booktype_Transfer_Download";
                cmd.CommandText = lcSql;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = trans;
                lcSpRefCurName = "pcRefCurName";
                opFirmno.Value = loUser.FirmNumber;
                opFinyear.Value = lcLDCommon.gcFinancialyear;
                opInFileName.Value = lcBsePermittedFile;
                opOutfileLocation.Value = lcBhavcopyFilePath;
                // Maps the caller's code to the procedure's pnFiletype: 11 gives 0, 13 gives 4,
                // and any other value, such as 12, gives 3.
                if (lnfiletype == 11)
                    opFileType.Value = 0;
                else if (lnfiletype == 13)
                    opFileType.Value = 4;
                else
                    opFileType.Value = 3;

                // The inputs are added in the procedure's parameter order, ahead of the outputs,
                // because the parameters are matched by position unless BindByName is set.
                cmd.Parameters.Add(opFirmno);
                cmd.Parameters.Add(opFinyear);
                cmd.Parameters.Add(opInFileName);
                cmd.Parameters.Add(opOutfileLocation);
                cmd.Parameters.Add(opFileType);

                // Output buffers are sized 2000 so the fixed-length Char results are not
                // truncated; they come back space-padded, which is why they are trimmed after
                // execution.
                OracleParameter opOutMessage = new OracleParameter("pcOutMessage", OracleDbType.Char, 2000);
                opOutMessage.Direction = ParameterDirection.Output;
                OracleParameter tOpOutMessage = cmd.Parameters.Add(opOutMessage);
                OracleParameter opFilesReturned = new OracleParameter("pcFilesReturned", OracleDbType.Int32, 2000);
                opFilesReturned.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesReturned = cmd.Parameters.Add(opFilesReturned);
                OracleParameter opFilesStatus = new OracleParameter("pcFilesStatus", OracleDbType.Char, 2000);
                opFilesStatus.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesStatus = cmd.Parameters.Add(opFilesStatus);

                string lcStatusFilePath;
                int filesReturned;
                string lcStatus;

                if (!string.IsNullOrWhiteSpace(lcSpRefCurName))
                {
                    // The ref cursor is declared as an output parameter so that OracleDataAdapter
                    // can read the rows it returns.
                    OracleParameter rwRefCur = new OracleParameter(lcSpRefCurName, OracleDbType.RefCursor);
                    rwRefCur.Direction = ParameterDirection.Output;
                    OracleParameter tOpCustBillRefCur = cmd.Parameters.Add(rwRefCur);

                    DataSet ds = new DataSet();
                    OracleDataAdapter da = new OracleDataAdapter(cmd);
                    // Fill runs the procedure within trans because cmd.Transaction was set, so its
                    // writes are committed or rolled back together with the rest of this method.
                    int i = da.Fill(ds);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                    {
                        dt = ds.Tables[0];
                    }
                }
                else
                    cmd.ExecuteNonQuery();

                // The procedure returns the result file name in pcOutMessage, the number of files
                // in pcFilesReturned and a second file name in pcFilesStatus.
                lcStatusFilePath = Convert.ToString(opOutMessage.Value).Trim();
                filesReturned = 0;
                // If the count is null or not numeric, TryParse sets filesReturned to 0 and no
                // exception is raised.
                int.TryParse(Convert.ToString(opFilesReturned.Value), out filesReturned);
                lcStatus = Convert.ToString(opFilesStatus.Value).Trim();

                // Downloads happen only when a file name came back and it is not that fixed code;
                // otherwise mResult reports the raw values and gcErrormessage is left as it was.
                if (!string.IsNullOrWhiteSpace(lcStatusFilePath) && lcStatusFilePath != "A002000102")
                {
                    // ServerfiledownloadReturn returns a message whose first two characters are
                    // "00" on success; only then is the status file fetched as well.
                    lcMessage = new dalLDClassLibrary(loUser).ServerfiledownloadReturn("", lcStatusFilePath, "", bllBase.getDownloadPath() + lcStatusFilePath);
                    if (!string.IsNullOrWhiteSpace(lcMessage) && lcMessage.Substring(0, 2) == "00")
                    {
                        // The status file is downloaded into the same local folder under its own
                        // name, with any failure surfacing through gcErrormessage.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcStatus, "", bllBase.getDownloadPath() + lcStatus, lcLDCommon);
                        lcMessage = lcLDCommon.gcErrormessage;
                        if (ErrorHelper.HasError(lcMessage))
                            throw new Exception(lcMessage);
                    }
                    else
                    {
                        // Clears the name when the first download does not return "00", so mResult
                        // shows an empty out-file instead of a file that is not in the local
                        // folder.
                        lcStatusFilePath = "";
                    }

                    // Overwrites any earlier text in gcErrormessage, so the check before the
                    // commit reads this value instead.
                    lcLDCommon.gcErrormessage = "Successful.";
                }

                // Example: out file R1.txt, count 2 and status S1.txt produce " Outfile: R1.txt",
                // "2" and "S1.txt" on three lines.
                mResult = " Outfile: " + lcStatusFilePath + System.Environment.NewLine + filesReturned.ToString() + System.Environment.NewLine + lcStatus;

                // Reopens the connection if it is no longer open, then uses gcErrormessage to
                // decide whether the work can be committed.
                if (!(lcLDCommon.gcConn.State == ConnectionState.Open))
                    DBConnection.Initconnection(loUser, lcLDCommon, "");
                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw new Exception(lcMessage);
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Rollback errors are swallowed so the original failure's message is the one
                // rethrown; the new exception keeps only the message, not the type or the stack
                // trace.
                try { trans.Rollback(); } catch { }
                trans.Dispose();
                throw new Exception(ex.Message);
            }
            return dt;
        }

        #endregion Bse exchange pan status

        #region Nse exchange pan status 

        /// <summary>
        /// Same flow as the BSE method but calls Proc_Booktype_Transfer_Download_New and maps a
        /// wider range of file types. The status file is downloaded only when its name is not
        /// blank.
        /// </summary>
        public DataTable getNSEExchangePanStatus(string lcNsePermittedFile, int lnfiletype, GetDirPath tcOutputlocation, out string mResult)
        {
            string strMessage = string.Empty;
            string strFileName = string.Empty;
            string lcMessage = string.Empty;
            string lcSpRefCurName = string.Empty;
            string lcSql = string.Empty;
            OracleTransaction trans = null;
            trans = lcLDCommon.gcConn.BeginTransaction();
            DataTable dt = new DataTable();
            mResult = string.Empty;
            try
            {
                string localFilePath = bllBase.getDownloadPath();
                lcMessage = DBConnection.Initconnection(loUser, lcLDCommon, "");
                string lcBhavcopyFilePath = tcOutputlocation.DirPath;
                OracleCommand cmd = new OracleCommand();
                OracleParameter opFirmno = new OracleParameter("pnFirmno", OracleDbType.Char, 10);
                OracleParameter opFinyear = new OracleParameter("pnFinyear", OracleDbType.Char);
                OracleParameter opInFileName = new OracleParameter("pcInFilename", OracleDbType.Char);
                OracleParameter opOutfileLocation = new OracleParameter("pcOutfileLocation", OracleDbType.Char);
                OracleParameter opFileType = new OracleParameter("pnFiletype", OracleDbType.NChar);
                //BSE NSE Permitted
                ftpservertransfer.WebRequestput.Serverfileupload("", localFilePath + lcNsePermittedFile, lcNsePermittedFile, lcLDCommon);
                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                {
                    throw new Exception(lcMessage);
                }
                cmd.Parameters.Clear();
                cmd.Connection = this.lcLDCommon.gcConn;
                // This method's procedure has a different name from the one the BSE method calls.
                lcSql = "Proc_Booktype_Transfer_Download_New";
                cmd.CommandText = lcSql;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = trans;
                lcSpRefCurName = "pcRefCurName";
                opFirmno.Value = loUser.FirmNumber;
                opFinyear.Value = lcLDCommon.gcFinancialyear;
                opInFileName.Value = lcNsePermittedFile;
                opOutfileLocation.Value = lcBhavcopyFilePath;
                // Maps codes 0 to 10 to the procedure's values. For example, 3 gives 10 and 9
                // gives 12. Any other code leaves opFileType without a value.
                if (lnfiletype == 0)
                    opFileType.Value = 0;
                else if (lnfiletype == 1)
                    opFileType.Value = 4;
                else if (lnfiletype == 2)
                    opFileType.Value = 6;
                else if (lnfiletype == 3)
                    opFileType.Value = 10;
                else if (lnfiletype == 4)
                    opFileType.Value = 8;
                else if (lnfiletype == 5)
                    opFileType.Value = 3;
                else if (lnfiletype == 6)
                    opFileType.Value = 5;
                else if (lnfiletype == 7)
                    opFileType.Value = 9;
                else if (lnfiletype == 8)
                    opFileType.Value = 7;
                else if (lnfiletype == 9)
                    opFileType.Value = 12;
                else if (lnfiletype == 10)
                    opFileType.Value = 11;

                cmd.Parameters.Add(opFirmno);
                cmd.Parameters.Add(opFinyear);
                cmd.Parameters.Add(opInFileName);
                cmd.Parameters.Add(opOutfileLocation);
                // The file-type parameter is bound only for codes 0 to 10. For any other code the
                // procedure is called with the four other inputs followed by the outputs.
                if (lnfiletype >= 0 && lnfiletype <= 10)
                    cmd.Parameters.Add(opFileType);

                // Same output set as the BSE method, so mResult is built the same way.
                OracleParameter opOutMessage = new OracleParameter("pcOutMessage", OracleDbType.Char, 2000);
                opOutMessage.Direction = ParameterDirection.Output;
                OracleParameter tOpOutMessage = cmd.Parameters.Add(opOutMessage);
                OracleParameter opFilesReturned = new OracleParameter("pcFilesReturned", OracleDbType.Int32, 2000);
                opFilesReturned.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesReturned = cmd.Parameters.Add(opFilesReturned);
                OracleParameter opFilesStatus = new OracleParameter("pcFilesStatus", OracleDbType.Char, 2000);
                opFilesStatus.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesStatus = cmd.Parameters.Add(opFilesStatus);

                string lcStatusFilePath;
                int filesReturned;
                string lcStatus;

                if (!string.IsNullOrWhiteSpace(lcSpRefCurName))
                {
                    OracleParameter rwRefCur = new OracleParameter(lcSpRefCurName, OracleDbType.RefCursor);
                    rwRefCur.Direction = ParameterDirection.Output;
                    OracleParameter tOpCustBillRefCur = cmd.Parameters.Add(rwRefCur);

                    DataSet ds = new DataSet();
                    OracleDataAdapter da = new OracleDataAdapter(cmd);
                    int i = da.Fill(ds);
                    // With no result table the method returns the empty DataTable created before
                    // the try block.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                        dt = ds.Tables[0];
                }
                else
                {
                    int i = cmd.ExecuteNonQuery();
                }

                lcStatusFilePath = Convert.ToString(opOutMessage.Value).Trim();
                filesReturned = 0;
                int.TryParse(Convert.ToString(opFilesReturned.Value), out filesReturned);
                lcStatus = Convert.ToString(opFilesStatus.Value).Trim();

                // A blank name or the fixed code skips both downloads and leaves gcErrormessage
                // unchanged.
                if (!string.IsNullOrWhiteSpace(lcStatusFilePath) && lcStatusFilePath != "A002000102")
                {
                    lcMessage = new dalLDClassLibrary(loUser).ServerfiledownloadReturn("", lcStatusFilePath, "", bllBase.getDownloadPath() + lcStatusFilePath);
                    if (!string.IsNullOrWhiteSpace(lcMessage) && lcMessage.Substring(0, 2) == "00")
                    {
                        // A blank status name skips the second download, so a procedure that
                        // returns only one file still succeeds.
                        if (!string.IsNullOrWhiteSpace(lcStatus))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcStatus, "", bllBase.getDownloadPath() + lcStatus, lcLDCommon);
                            lcMessage = lcLDCommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcMessage))
                                throw new Exception(lcMessage);
                        }
                    }
                    else
                    {
                        // Blanked so mResult does not name a file whose download did not return
                        // "00".
                        lcStatusFilePath = "";
                    }

                    lcLDCommon.gcErrormessage = "Successful.";
                }

                // The mResult layout matches the BSE method, so callers can split it by line in
                // the same way.
                mResult = " Outfile: " + lcStatusFilePath + System.Environment.NewLine + filesReturned.ToString() + System.Environment.NewLine + lcStatus;

                if (!(lcLDCommon.gcConn.State == ConnectionState.Open))
                {
                    lcMessage = DBConnection.Initconnection(loUser, lcLDCommon, "");
                }

                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw new Exception(lcMessage);

                // Commits only after every file transfer and the final error check have passed.
                trans.Commit();
            }
            catch (Exception excpError)
            {
                try { trans.Rollback(); } catch { }
                trans.Dispose();
                // The catch rolls back and rethrows the message alone, as in the BSE method.
                throw new Exception(excpError.Message);
            }
            return dt;
        }

        #endregion Nse exchange pan status

        #region MCX exchange pan status 

        /// <summary>
        /// Same flow for MCX with Proc_Booktype_Transfer_Download_MCX. The upload is optional, and
        /// the procedure receives only firm, year, file name and output location, with no file-type
        /// parameter.
        /// </summary>
        public DataTable getMCXExchangePanStatus(string lcMCXFile, GetDirPath tcOutputlocation, out string mResult)
        {
            string strMessage = string.Empty;
            string strFileName = string.Empty;
            string lcMessage = string.Empty;
            string lcSpRefCurName = string.Empty;
            string lcSql = string.Empty;

            OracleTransaction trans = null;
            trans = lcLDCommon.gcConn.BeginTransaction();
            DataTable dt = new DataTable();
            mResult = string.Empty;

            try
            {
                string localFilePath = bllBase.getDownloadPath();
                lcMessage = DBConnection.Initconnection(loUser, lcLDCommon, "");
                string lcBhavcopyFilePath = tcOutputlocation.DirPath;
                OracleCommand cmd = new OracleCommand();
                OracleParameter opFirmno = new OracleParameter("pnFirmno", OracleDbType.Char, 10);
                OracleParameter opFinyear = new OracleParameter("pnFinyear", OracleDbType.Char);
                OracleParameter opInFileName = new OracleParameter("pcInFilename", OracleDbType.Char);
                OracleParameter opOutfileLocation = new OracleParameter("pcOutfileLocation", OracleDbType.Char);
                // With a blank lcMCXFile nothing is uploaded, but the procedure still runs with
                // that blank name as pcInFilename.
                if (!string.IsNullOrWhiteSpace(lcMCXFile))
                    ftpservertransfer.WebRequestput.Serverfileupload("", localFilePath + lcMCXFile, lcMCXFile, lcLDCommon);

                // Reached even when no upload ran, so gcErrormessage then holds whatever value it
                // already had.
                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                {
                    throw new Exception(lcMessage);
                }

                cmd.Parameters.Clear();
                cmd.Connection = this.lcLDCommon.gcConn;
                lcSql = "Proc_Booktype_Transfer_Download_MCX";
                cmd.CommandText = lcSql;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = trans;
                lcSpRefCurName = "pcRefCurName";
                opFirmno.Value = loUser.FirmNumber;
                opFinyear.Value = lcLDCommon.gcFinancialyear;
                opInFileName.Value = lcMCXFile;
                opOutfileLocation.Value = lcBhavcopyFilePath;

                // Only four inputs are added, with no pnFiletype, ahead of the three outputs and
                // the cursor.
                cmd.Parameters.Add(opFirmno);
                cmd.Parameters.Add(opFinyear);
                cmd.Parameters.Add(opInFileName);
                cmd.Parameters.Add(opOutfileLocation);

                OracleParameter opOutMessage = new OracleParameter("pcOutMessage", OracleDbType.Char, 2000);
                opOutMessage.Direction = ParameterDirection.Output;
                OracleParameter tOpOutMessage = cmd.Parameters.Add(opOutMessage);
                OracleParameter opFilesReturned = new OracleParameter("pcFilesReturned", OracleDbType.Int32, 2000);
                opFilesReturned.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesReturned = cmd.Parameters.Add(opFilesReturned);
                OracleParameter opFilesStatus = new OracleParameter("pcFilesStatus", OracleDbType.Char, 2000);
                opFilesStatus.Direction = ParameterDirection.Output;
                OracleParameter tOpFilesStatus = cmd.Parameters.Add(opFilesStatus);

                string lcStatusFilePath;
                int filesReturned;
                string lcStatus;
                if (!string.IsNullOrWhiteSpace(lcSpRefCurName))
                {
                    OracleParameter rwRefCur = new OracleParameter(lcSpRefCurName, OracleDbType.RefCursor);
                    rwRefCur.Direction = ParameterDirection.Output;
                    OracleParameter tOpCustBillRefCur = cmd.Parameters.Add(rwRefCur);

                    DataSet ds = new DataSet();
                    OracleDataAdapter da = new OracleDataAdapter(cmd);
                    // The procedure runs here, inside trans, and its cursor rows become the
                    // returned table.
                    int i = da.Fill(ds);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                        dt = ds.Tables[0];
                }
                else
                {
                    int i = cmd.ExecuteNonQuery();
                }

                lcStatusFilePath = Convert.ToString(opOutMessage.Value).Trim();
                filesReturned = 0;
                int.TryParse(Convert.ToString(opFilesReturned.Value), out filesReturned);
                lcStatus = Convert.ToString(opFilesStatus.Value).Trim();

                // Same download gate as the other methods: a blank name or the fixed code skips
                // both downloads.
                if (!string.IsNullOrWhiteSpace(lcStatusFilePath) && lcStatusFilePath != "A002000102")
                {
                    lcMessage = new dalLDClassLibrary(loUser).ServerfiledownloadReturn("", lcStatusFilePath, "", bllBase.getDownloadPath() + lcStatusFilePath);
                    if (!string.IsNullOrWhiteSpace(lcMessage) && lcMessage.Substring(0, 2) == "00")
                    {
                        // As in the NSE method, a blank status name skips the second download.
                        if (!string.IsNullOrWhiteSpace(lcStatus))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcStatus, "", bllBase.getDownloadPath() + lcStatus, lcLDCommon);
                            lcMessage = lcLDCommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcMessage))
                                throw new Exception(lcMessage);
                        }
                    }
                    else
                    {
                        lcStatusFilePath = "";
                    }

                    // Set only when the download block ran; the final check reads this value.
                    lcLDCommon.gcErrormessage = "Successful.";
                }

                // The three-line layout is the same as in the other two methods.
                mResult = " Outfile: " + lcStatusFilePath + System.Environment.NewLine + filesReturned.ToString() + System.Environment.NewLine + lcStatus;

                // Reconnects if the procedure or a download left the connection closed, before the
                // final error check.
                if (!(lcLDCommon.gcConn.State == ConnectionState.Open))
                {
                    lcMessage = DBConnection.Initconnection(loUser, lcLDCommon, "");
                }

                lcMessage = lcLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw new Exception(lcMessage);

                // The commit is the last step, so a download failure thrown earlier rolls back the
                // procedure's work.
                trans.Commit();
            }
            catch (Exception excpError)
            {
                // A failing rollback is ignored, then the transaction is disposed and the original
                // message is rethrown.
                try { trans.Rollback(); } catch { }
                trans.Dispose();
                throw new Exception(excpError.Message);
            }
            return dt;
        }

        #endregion Mcx exchange pan status
    }
}
