/*
 * Wraps four stored procedures of pkg_external_file_process that turn uploaded Spice POA and
 * non-POA files into server-side output and fetch the results back. The three copy methods follow
 * the same path: record the call through OptionHistory, open the connection into gobjConn, upload
 * the local file from the download path, run the procedure with the firm number and financial year
 * from guwell, then read its outputs. getPOARegistration instead runs its procedure inside a
 * transaction, reads result file names from a log table and downloads each file into a local
 * folder. Every method kills the connection in its finally block. A caught exception is thrown
 * again only when ErrorHelper.HasError accepts its message; otherwise the method returns the value
 * it already held.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
 using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;


namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {



        /// <summary>
        /// Connection wrapper shared by every method on this instance: Initconnection fills it,
        /// each FTP helper reports through its gcErrormessage, and DBConnection.Kill ends it in
        /// each finally block.
        /// </summary>
        private Ldcommon.ldclasslibrary gobjConn;
        /// <summary>
        /// User context that supplies FirmNumber and FinancialYear to every procedure call and is
        /// passed to Initconnection and OptionHistory, so it must be set before any method runs.
        /// </summary>
        private Model.modUser guwell;


        /// <summary>
        /// Returns "!~~" + client file name + "~" + error code + "~" + error text; for example, a
        /// file "out.txt", code 0 and text "Done" give "!~~out.txt~0~Done". loResponse gets the
        /// procedure's cursor rows, or stays an empty table. If HasError rejects an exception's
        /// message, the result is an empty string.
        /// </summary>
        public string copySpicePOARev(string tcFilename, string tcExchange, GetDirPath tcOutputlocation, out DataTable loResponse)
        {
            string lcFileName = string.Empty;
            loResponse = new DataTable();
            try
            {

                String lcPram1 = "copySpicePOARev(tcFilename, tcExchange, tcOutputlocation)";
                String lcclass = "dalImportHairCut";
                int lcMenuSrno = 1841;
                new dalLDClassLibrary(guwell).OptionHistory(lcclass, lcPram1, lcMenuSrno, "", "", "", 0, true, 1);

                string lcOutputFilename = "";
                string lcCommand = "";
                string GetDownloadPath = bllBase.getDownloadPath();
                string lcRetValue = DBConnection.Initconnection(guwell, this.gobjConn, "");
                // Convert.ToInt16 throws for a non-numeric or out-of-range exchange such as
                // "40000"; the connection is already open by then, and the finally block still
                // kills it.
                short lcExchageCode = Convert.ToInt16(tcExchange);

                // The file is uploaded under its local name, and that same name is sent as
                // XFILENAME below.
                ftpservertransfer.WebRequestput.Serverfileupload("", GetDownloadPath + tcFilename, tcFilename, gobjConn);
                // The FTP helper reports failure through gcErrormessage rather than by throwing,
                // so the message has to be read and checked here.
                lcRetValue = gobjConn.gcErrormessage;

                if (ErrorHelper.HasError(lcRetValue))
                    throw new Exception(lcRetValue);

                lcOutputFilename = tcOutputlocation.DirPath;
                lcCommand = "pkg_external_file_process.copySpicePOARev";

                var oraComm = gobjConn.gcConn.CreateCommand();
                oraComm.CommandText = lcCommand;
                oraComm.CommandType = CommandType.StoredProcedure;
                // ODP.NET binds parameters by position unless BindByName is set, so this order,
                // including Xexchange after the cursor, must match the procedure's parameter list.
                oraComm.Parameters.Add(new OracleParameter("XPARTICIPANT_CODE", OracleDbType.Char)).Value = guwell.FirmNumber;
                oraComm.Parameters.Add(new OracleParameter("XFINYEAR", OracleDbType.Char)).Value = guwell.FinancialYear;
                oraComm.Parameters.Add(new OracleParameter("XFILENAME", OracleDbType.Char)).Value = tcFilename;
                oraComm.Parameters.Add(new OracleParameter("XOUTPUT_LOCATION", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                // Fixed-length Char outputs of up to 2000 characters can come back padded, which
                // is why the values are trimmed after the call.
                var lcClientFileName = new OracleParameter("XCLIENTFILENAME", OracleDbType.Char, 2000); lcClientFileName.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcClientFileName);
                var lcErrorCode = new OracleParameter("XERRORCODE", OracleDbType.Int32, 2000); lcErrorCode.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcErrorCode);
                var lcErrorNar = new OracleParameter("XERRORNAR", OracleDbType.Char, 2000); lcErrorNar.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcErrorNar);
                var lcCursor = new OracleParameter("XREFCURSOR", OracleDbType.RefCursor); lcCursor.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcCursor);

                oraComm.Parameters.Add(new OracleParameter("Xexchange", OracleDbType.Int16)).Value = lcExchageCode;

                DataSet OracleResultSet = new DataSet();
                OracleDataAdapter lcAdapter = new OracleDataAdapter(oraComm);
                // Fill runs the procedure and loads the rows of the returned ref cursor into the
                // DataSet; the scalar outputs are readable once it returns.
                var xx1 = lcAdapter.Fill(OracleResultSet);

                // Only the first table is used; if the cursor yields no table, loResponse keeps
                // the empty table created at the start.
                if (OracleResultSet != null && OracleResultSet.Tables.Count > 0 && OracleResultSet.Tables[0] != null)
                    loResponse = OracleResultSet.Tables[0];

                string dirName = Convert.ToString(lcClientFileName.Value).Trim();
                int nErr = 0;
                // When the error code does not parse, TryParse leaves nErr at 0, so the result
                // string then shows 0.
                Int32.TryParse(Convert.ToString(lcErrorCode.Value), out nErr);
                string sMessage = Convert.ToString(lcErrorNar.Value).Trim();

                // Files are fetched only when the procedure names a client file; otherwise dirName
                // stays empty in the result.
                if (!string.IsNullOrWhiteSpace(dirName))
                {
                    ftpservertransfer.WebRequestput.Serverfiledownload("", dirName, "", bllBase.getDownloadPath() + dirName, gobjConn);
                    lcRetValue = gobjConn.gcErrormessage;

                    // A download message starting with "!~" also triggers a download of the file
                    // named by XERRORNAR. Any other message, including an empty one, clears
                    // dirName, so the result then carries no file name.
                    if (!string.IsNullOrWhiteSpace(lcRetValue) && lcRetValue.Substring(0, 2) == "!~")
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", sMessage, "", bllBase.getDownloadPath() + sMessage, gobjConn);
                        lcRetValue = gobjConn.gcErrormessage;
                        if (ErrorHelper.HasError(lcRetValue))
                            throw new Exception(lcRetValue);
                    }
                    else
                        dirName = "";
                }

                // The fields are joined with "~" after a "!~~" prefix, so callers can split the
                // string back into name, code and text.
                lcFileName = "!~~" + dirName + "~" + nErr.ToString() + "~" + sMessage;

            }
            catch (Exception ex)
            {
                string lcError = ex.Message;

                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
            }
            finally
            {
                // Runs after success as well as failure, so gobjConn is closed again before this
                // method returns.
                DBConnection.Kill(gobjConn);
            }

            return lcFileName;
        }

        /// <summary>
        /// Uploads the file and runs the procedure for its effect only, with no outputs read. It
        /// returns an empty string on success, and also when HasError rejects an exception's
        /// message.
        /// </summary>
        public string copySpiceNonPOAClient(string tcFilename, GetDirPath tcOutputlocation)
        {
            string lcMsg = string.Empty;

            try
            {

                String lcPram1 = "copySpiceNonPOAClient(tcFilename, tcOutputlocation)";
                String lcclass = "dalImportHairCut";
                int lcMenuSrno = 1841;
                new dalLDClassLibrary(guwell).OptionHistory(lcclass, lcPram1, lcMenuSrno, "", "", "", 0, true, 1);

                string lcOutputFilename = "";
                string lcCommand = "";
                string GetDownloadPath = bllBase.getDownloadPath();
                string lcRetValue = DBConnection.Initconnection(guwell, this.gobjConn, "");

                ftpservertransfer.WebRequestput.Serverfileupload("", GetDownloadPath + tcFilename, tcFilename, gobjConn);
                lcRetValue = gobjConn.gcErrormessage;

                if (ErrorHelper.HasError(lcRetValue))
                    throw new Exception(lcRetValue);

                lcOutputFilename = tcOutputlocation.DirPath;
                lcCommand = "pkg_external_file_process.copySpiceNonPOAClient";

                var oraComm = gobjConn.gcConn.CreateCommand();
                oraComm.CommandText = lcCommand;
                oraComm.CommandType = CommandType.StoredProcedure;
                // The same file name is sent both as XFILENAME and XINFILENAME; as above, the
                // binding is positional.
                oraComm.Parameters.Add(new OracleParameter("XFILENAME", OracleDbType.Char)).Value = tcFilename;
                oraComm.Parameters.Add(new OracleParameter("XINFILENAME", OracleDbType.Char)).Value = tcFilename;
                oraComm.Parameters.Add(new OracleParameter("XOUTPUT_LOCATION", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                oraComm.Parameters.Add(new OracleParameter("XPARTICIPANTCODE", OracleDbType.Char)).Value = guwell.FirmNumber;
                oraComm.Parameters.Add(new OracleParameter("XFINYEAR", OracleDbType.Char)).Value = guwell.FinancialYear;

                // ExecuteNonQuery is enough here because this procedure declares no output or
                // cursor parameters.
                int xx1 = oraComm.ExecuteNonQuery();

                lcMsg = "";
            }
            catch (Exception ex)
            {
                string lcError = ex.Message;

                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
            }
            finally
            {
                DBConnection.Kill(gobjConn);
            }

            return lcMsg;
        }

        /// <summary>
        /// Same flow and result format as copySpicePOARev, but it sends no exchange code and
        /// records the call under its own menu number.
        /// </summary>
        public string copySpiceNonPOARev(string tcFilename, GetDirPath tcOutputlocation, out DataTable loResponse)
        {
            string lcFileName = string.Empty;
            loResponse = new DataTable();
            try
            {

                String lcPram1 = "copySpiceNonPOARev(tcFilename, tcOutputlocation, out  loResponse)";
                String lcclass = "dalImportHairCut";
                int lcMenuSrno = 2876;
                new dalLDClassLibrary(guwell).OptionHistory(lcclass, lcPram1, lcMenuSrno, "", "", "", 0, true, 1);

                string lcOutputFilename = "";
                string lcCommand = "";
                string GetDownloadPath = bllBase.getDownloadPath();
                string lcRetValue = DBConnection.Initconnection(guwell, this.gobjConn, "");

                ftpservertransfer.WebRequestput.Serverfileupload("", GetDownloadPath + tcFilename, tcFilename, gobjConn);
                lcRetValue = gobjConn.gcErrormessage;

                if (ErrorHelper.HasError(lcRetValue))
                    throw new Exception(lcRetValue);

                lcOutputFilename = tcOutputlocation.DirPath;
                lcCommand = "pkg_external_file_process.copySpiceNonPOARev";

                var oraComm = gobjConn.gcConn.CreateCommand();
                oraComm.CommandText = lcCommand;
                oraComm.CommandType = CommandType.StoredProcedure;
                oraComm.Parameters.Add(new OracleParameter("XPARTICIPANT_CODE", OracleDbType.Char)).Value = guwell.FirmNumber;
                oraComm.Parameters.Add(new OracleParameter("XFINYEAR", OracleDbType.Char)).Value = guwell.FinancialYear;
                oraComm.Parameters.Add(new OracleParameter("XFILENAME", OracleDbType.Char)).Value = tcFilename;
                oraComm.Parameters.Add(new OracleParameter("XOUTPUT_LOCATION", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                var lcClientFileName = new OracleParameter("XCLIENTFILENAME", OracleDbType.Char, 2000); lcClientFileName.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcClientFileName);
                var lcErrorCode = new OracleParameter("XERRORCODE", OracleDbType.Int32, 2000); lcErrorCode.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcErrorCode);
                var lcErrorNar = new OracleParameter("XERRORNAR", OracleDbType.Char, 2000); lcErrorNar.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcErrorNar);
                var lcCursor = new OracleParameter("XREFCURSOR", OracleDbType.RefCursor); lcCursor.Direction = ParameterDirection.Output; oraComm.Parameters.Add(lcCursor);

                DataSet OracleResultSet = new DataSet();
                OracleDataAdapter lcAdapter = new OracleDataAdapter(oraComm);
                var xx1 = lcAdapter.Fill(OracleResultSet);

                if (OracleResultSet != null && OracleResultSet.Tables.Count > 0 && OracleResultSet.Tables[0] != null)
                    loResponse = OracleResultSet.Tables[0];

                string dirName = Convert.ToString(lcClientFileName.Value).Trim();
                int nErr = 0;

                bool ret0 = Int32.TryParse(Convert.ToString(lcErrorCode.Value), out nErr);
                string sMessage = Convert.ToString(lcErrorNar.Value).Trim();

                if (!string.IsNullOrWhiteSpace(dirName))
                {
                    // This download helper returns its message directly instead of leaving it in
                    // gobjConn.gcErrormessage, so the check below reads its return value.
                    lcRetValue = new dalLDClassLibrary(guwell).ServerfiledownloadReturn("", dirName, "", bllBase.getDownloadPath() + dirName);
                    if (!string.IsNullOrWhiteSpace(lcRetValue) && lcRetValue.Substring(0, 2) == "!~")
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", sMessage, "", bllBase.getDownloadPath() + sMessage, gobjConn);
                        lcRetValue = gobjConn.gcErrormessage;
                        if (ErrorHelper.HasError(lcRetValue))
                            throw new Exception(lcRetValue);
                    }
                    else
                        dirName = "";
                    // Resets the wrapper's message after either branch, so that a message left by
                    // the fallback download is not kept.
                    gobjConn.gcErrormessage = "";
                }

                // Result fields follow the same order as in copySpicePOARev: name, code, text.
                lcFileName = "!~~" + dirName + "~" + nErr.ToString() + "~" + sMessage;

            }
            catch (Exception ex)
            {
                string lcError = ex.Message;

                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
            }
            finally
            {
                DBConnection.Kill(gobjConn);
            }

            return lcFileName;
        }

        /// <summary>
        /// ************************************************
        /// get POA RegistrationDetails by ParticipantCode 
        /// ************************************************
        /// </summary>
        public string getPOARegistration(string tcExchange, string tcDpId, string tcPOAId,
            out string tcSpicePOAFile, GetDirPath tcOutputlocation, string tcDDPIclient, out List<string> lcOutfile)
        {
            // Always returns an empty string. The useful results are the out parameters: the
            // generated POA file name and the list of local paths of the downloaded reports. Both
            // are assigned before the try block.
            tcSpicePOAFile = null;
            string lcCommand = string.Empty;
            string query = string.Empty;
            DataTable dt = new DataTable();
            lcOutfile = new List<string>();
            string fileLocation = string.Empty;
            string outFile_SpostE = string.Empty;
            try
            {
                string GetDownloadPath = bllBase.getDownloadPath();
                string lcRetValue = DBConnection.Initconnection(guwell, this.gobjConn, "");

                OracleTransaction lcTransaction = null;

                // The transaction is committed only after the procedure and every download
                // succeed; any exception skips the Commit and goes straight to the finally block.
                lcTransaction = this.gobjConn.gcConn.BeginTransaction();

                // A new GUID makes the file name unique on each call, in the form "Spice_POA"
                // followed by the GUID and ".txt". The name is sent to the procedure as Xfname.
                string lcspiceSPOAfilename = "Spice_POA" + Guid.NewGuid().ToString() + ".txt";
                tcSpicePOAFile = lcspiceSPOAfilename;

                // Local folder under the application base directory; every report is downloaded
                // into it.
                fileLocation = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"POA_OUTPUT\";

                lcCommand = "pkg_external_file_process.getPOARegistration";
                var oraComm = this.gobjConn.gcConn.CreateCommand();
                oraComm.CommandText = lcCommand;
                oraComm.CommandType = CommandType.StoredProcedure;
                oraComm.Parameters.Add(new OracleParameter("XPARTICIPANT_CODE", OracleDbType.Char)).Value = guwell.FirmNumber;
                oraComm.Parameters.Add(new OracleParameter("XFINYEAR", OracleDbType.Char)).Value = guwell.FinancialYear;
                oraComm.Parameters.Add(new OracleParameter("Xexchange", OracleDbType.Char)).Value = tcExchange;
                oraComm.Parameters.Add(new OracleParameter("XDP_ID", OracleDbType.Char)).Value = tcDpId;
                oraComm.Parameters.Add(new OracleParameter("Xfname", OracleDbType.Char)).Value = tcSpicePOAFile;
                oraComm.Parameters.Add(new OracleParameter("Xoutput_location", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                oraComm.Parameters.Add(new OracleParameter("XPOA_ID", OracleDbType.Char)).Value = tcPOAId;
                oraComm.Parameters.Add(new OracleParameter("XCLIENT", OracleDbType.Char)).Value = tcDDPIclient;

                int xx1 = oraComm.ExecuteNonQuery();

                try
                {
                    // The query has no WHERE clause, so every row in the log table is treated as a
                    // remote file name to download.
                    query = "Select RESULT from MIIL_EDM_BSECOMMON.EXTERNAL_FILE_PROCESS_LOG";
                    this.gobjConn.moDataadapter = new OracleDataAdapter(query, this.gobjConn.gcConn);
                    this.gobjConn.moDataadapter.Fill(dt);

                    lcRetValue = gobjConn.gcErrormessage;

                    if (ErrorHelper.HasError(lcRetValue))
                        throw new Exception(lcRetValue);

                }
                catch (Exception ex)
                {
                    // Only the message is carried forward; the outer catch then decides through
                    // HasError whether to throw it again.
                    throw new Exception(ex.Message);
                }

                // With no rows, nothing is downloaded, lcOutfile stays empty and the transaction
                // is still committed.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        // Local names are numbered by row index, so two rows give
                        // spice_spoast_report0.txt and spice_spoast_report1.txt.
                        outFile_SpostE = "spice_spoast_report" + i + ".txt";

                        // The path is added before its download, so if HasError rejects a later
                        // failure message, the list still holds that file's path.
                        lcOutfile.Add(fileLocation + outFile_SpostE);

                        ftpservertransfer.WebRequestput.Serverfiledownload("", Convert.ToString(dt.Rows[i]["RESULT"]), "", fileLocation + outFile_SpostE, gobjConn);
                        lcRetValue = gobjConn.gcErrormessage;
                        if (ErrorHelper.HasError(lcRetValue))
                        { throw new Exception(lcRetValue); }
                    }
                }

                // Commit is reached only if no step above threw an exception.
                lcTransaction.Commit();
            }
            catch (Exception ex)
            {
                string lcError = ex.Message;

                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
            }
            finally
            {
                DBConnection.Kill(gobjConn);
            }

            return "";
        }
    }
}
