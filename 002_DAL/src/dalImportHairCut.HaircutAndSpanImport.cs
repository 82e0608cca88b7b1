/*
 * Imports exchange haircut files and span-margin snapshot files. Each method uploads a local file
 * from the download path to the server and runs an Oracle stored procedure over it on the
 * connection held by vobjldclasslibrary. It then fills loResponse from the procedure's first
 * result set. When the procedure reports a result file, that file and a line-number file are
 * pulled back into the download path, and the method returns an underscore-joined "Output_" string
 * built from three output parameters. Transfer helpers report failure through
 * vobjldclasslibrary.gcErrormessage, which is read after each call and turned into an exception.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        #region Copy To Server
        /// <summary>
        /// Chooses the stored procedure from the flags in priority order: tnImpTZScrip, then
        /// tnISINimport, then the exchange name. The BSE, NSE and MCX procedures (MCX only when
        /// tnmutualver is 1) and the ISIN procedure fill loResponse from a cursor and return the
        /// "Output_" string. Any other procedure is only executed, and the method returns an empty
        /// string. An exception whose message contains ORA-20100 is replaced by a fixed message;
        /// any other exception is rethrown carrying only its message.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcExchange, DateTime tdTransactionDate, int tnImpTZScrip,
            string lcmainfilename, GetDirPath tcOutputlocation, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips, double inMinimumPercentage, out DataTable loResponse, int tnISINimport, string tcupdatehaircut, int tnUpdateELM)
        {
            loResponse = new DataTable();
            try
            {
				dalLDClassLibrary Obj = new dalLDClassLibrary(vCurrUser);
                // Records the option run in history before any file or database work starts.
                Obj.OptionHistory("dalImportHairCut.CopytoServer", "Import Haircut -- Option Executed.", 2070, "", "", "", 0, true, 1);
                string SqlOutputparam = string.Empty;
                string SqlNumber = string.Empty;
                string goProcWithparam = string.Empty;
                string outputfilename = string.Empty;
                var DownaloadPath = bllBase.getDownloadPath();
                // Sends the file from the local download path to the server under the same name.
                // The helper signals failure through gcErrormessage rather than throwing, so the
                // HasError check below is what stops the import.
                ftpservertransfer.WebRequestput.Serverfileupload("", DownaloadPath + tcFilename, tcFilename, vobjldclasslibrary);

                string lcErrorMessage = vobjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                outputfilename = tcOutputlocation.DirPath;

                // Because the flags are tested in this order, a TZ import wins over an ISIN import
                // when both flags are 1.
                if (tnImpTZScrip == 1)
                {
                    SqlNumber = "p_copytoserver_to_impsegtz";
                }
                else if (tnISINimport == 1)
                { SqlNumber = "p_copytoserver_to_impisin"; }
                else
                {
                    // The exchange name is compared after Trim, so "NSE " still matches, but the
                    // comparison is case-sensitive. If no branch matches, SqlNumber stays empty.
                    if (tcExchange.Trim() == "BSE")
                    {
                        SqlNumber = "p_copytoserver_to_impscripbse";
                    }
                    else if (tcExchange.Trim() == "NSE")
                    {
                        SqlNumber = "p_copytoserver_to_impscripnse";
                    }
                    else if (tcExchange.Trim() == "MCX" && tnmutualver == 1)
                    {
                        SqlNumber = "p_copytoserver_to_impscripmcx";
                    }
                }

                // The command runs on the shared connection gcConn, the same connection that the
                // finally block releases.
                OracleCommand lOraCmd = vobjldclasslibrary.gcConn.CreateCommand();
                lOraCmd.CommandText = SqlNumber;
                lOraCmd.CommandType = CommandType.StoredProcedure;

                // Parameters are added in the order the procedure declares them. ODP.NET binds by
                // position unless BindByName is set, so reordering or inserting an Add shifts
                // every later value.
                if (tnISINimport == 1)
                {
                    lOraCmd.Parameters.Add(new OracleParameter("inFirmnumber", OracleDbType.Char)).Value = vCurrUser.FirmNumber;
                    lOraCmd.Parameters.Add(new OracleParameter("innCPScripFileName", OracleDbType.Char)).Value = tcFilename;
                    lOraCmd.Parameters.Add(new OracleParameter("inlcCPOutputPath", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                    lOraCmd.Parameters.Add(new OracleParameter("inupdatehaircut", OracleDbType.Char)).Value = tcupdatehaircut;
                }
                else
                {
                    lOraCmd.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = vCurrUser.FirmNumber;
                    lOraCmd.Parameters.Add(new OracleParameter("f_year", OracleDbType.Char)).Value = vCurrUser.FinancialYear;
                    // For a TZ import, the exchange, main file name and transaction date are left
                    // out. That procedure receives firm, year, file and output location, plus
                    // MUTUALVERSION only for MCX with tnmutualver 1.
                    if (tnImpTZScrip == 0)
                        lOraCmd.Parameters.Add(new OracleParameter("p_exchange", OracleDbType.Char)).Value = tcExchange;
                    lOraCmd.Parameters.Add(new OracleParameter("l_tscripfile", OracleDbType.Char)).Value = tcFilename;
                    if (tnImpTZScrip == 0)
                        lOraCmd.Parameters.Add(new OracleParameter("lc_mainfilename", OracleDbType.Char)).Value = lcmainfilename;
                    lOraCmd.Parameters.Add(new OracleParameter("lc_outputlocation", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                    if (tnImpTZScrip == 0)
                        lOraCmd.Parameters.Add(new OracleParameter("p_transactiondate", OracleDbType.Date)).Value = tdTransactionDate;
                    if (tcExchange.Trim() == "NSE" && tnImpTZScrip == 0)
                        lOraCmd.Parameters.Add(new OracleParameter("nippled_pledgescrip", OracleDbType.Int32)).Value = tnApprovedScrip;
                    // MUTUALVERSION is always sent as 0, not as the value of tnmutualver.
                    if (tcExchange.Trim() == "MCX" && tnmutualver == 1)
                        lOraCmd.Parameters.Add(new OracleParameter("MUTUALVERSION", OracleDbType.Int32)).Value = 0;
                    // This test is keyed on the chosen procedure name, so the pledge flag goes
                    // only to the BSE and NSE procedures.
                    if (SqlNumber == "p_copytoserver_to_impscripbse" || SqlNumber == "p_copytoserver_to_impscripnse")
                        lOraCmd.Parameters.Add(new OracleParameter("applytopledgescrips", OracleDbType.Int32)).Value = inapplytopledgescrips;
                    if (SqlNumber == "p_copytoserver_to_impscripnse")
                        lOraCmd.Parameters.Add(new OracleParameter("updateelm", OracleDbType.Int32)).Value = tnUpdateELM;
                }
                
                // The three exchange procedures share the same trailing outputs, in this order:
                // the result file name, errfilename, the line-number file name, and then the
                // nppscripfilename cursor.
                if (SqlNumber == "p_copytoserver_to_impscripbse" || SqlNumber == "p_copytoserver_to_impscripnse" || SqlNumber == "p_copytoserver_to_impscripmcx")
                {
                    SqlOutputparam = "nppscripfilename";
                    // The size of 2000 reserves buffer room for the returned file name.
                    OracleParameter outfilename = lOraCmd.Parameters.Add(new OracleParameter("outputfilename", OracleDbType.Char, 2000));
                    outfilename.Direction = ParameterDirection.Output;
                    OracleParameter outerror = lOraCmd.Parameters.Add(new OracleParameter("errfilename", OracleDbType.Int32, 2000));
                    outerror.Direction = ParameterDirection.Output;
                    OracleParameter outLinenumber = lOraCmd.Parameters.Add(new OracleParameter("sLineNumber", OracleDbType.Char, 2000));
                    outLinenumber.Direction = ParameterDirection.Output;
                    if (!string.IsNullOrWhiteSpace(SqlOutputparam))
                    {
                        OracleParameter Output = lOraCmd.Parameters.Add(new OracleParameter(SqlOutputparam, OracleDbType.RefCursor));
                        Output.Direction = ParameterDirection.Output;
                        if (SqlNumber == "p_copytoserver_to_impscripnse")
                            lOraCmd.Parameters.Add(new OracleParameter("inMinimumPercentage", OracleDbType.Int32)).Value = inMinimumPercentage;

                        DataSet dsnsebse = new DataSet();
                        // Fill executes the procedure and reads the ref cursor into the DataSet.
                        // The output parameter values can be read only after this call.
                        OracleDataAdapter oda = new OracleDataAdapter(lOraCmd);
                        var dsin = oda.Fill(dsnsebse);

                        if (dsnsebse != null && dsnsebse.Tables.Count > 0 && dsnsebse.Tables[0] != null)
                        {
                            // Only the first table is kept. If none comes back, loResponse stays
                            // the empty table created at the start.
                            loResponse = dsnsebse.Tables[0];
                        }
                    }
                    else
                        lOraCmd.ExecuteNonQuery();
                    outputfilename = System.Convert.ToString(outfilename.Value).Trim();
                    int errfilename = 0;
                    // If errfilename is null or not numeric, TryParse fails and errfilename stays
                    // 0.
                    var out11 = int.TryParse(System.Convert.ToString(outerror.Value), out errfilename);
                    string stlinenumber = System.Convert.ToString(outLinenumber.Value).Trim();
                    if (!string.IsNullOrWhiteSpace(outputfilename))
                    {
                        // Brings the result file back into the download path. A return text
                        // starting with "00" counts as success, and only then is the line-number
                        // file fetched as well.
                        lcErrorMessage = new dalLDClassLibrary(vCurrUser).ServerfiledownloadReturn("", outputfilename, "", bllBase.getDownloadPath() + outputfilename);
                        if (!string.IsNullOrWhiteSpace(lcErrorMessage) && lcErrorMessage.Substring(0, 2) == "00")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", stlinenumber, "", bllBase.getDownloadPath() + stlinenumber, vobjldclasslibrary);
                            lcErrorMessage = vobjldclasslibrary.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                        }
                        else
                        {
                            // After a failed download the file name is blanked, so the caller
                            // receives an empty segment, for example "Output__3_ln.txt".
                            outputfilename = "";
                        }
                        // Clears the shared error text so that later calls on vobjldclasslibrary
                        // don't read a stale message.
                        vobjldclasslibrary.gcErrormessage = "";
                    }
                    // Joins the parts with underscores. For example, file "out.txt", errfilename 2
                    // and line file "ln.txt" give "Output_out.txt_2_ln.txt".
                    goProcWithparam = "Output" + "_" + outputfilename + "_" + errfilename.ToString() + "_" + stlinenumber;
                }
                else if (tnISINimport == 1)
                {
                    // The ISIN procedure orders its outputs differently: the line-number file
                    // first, then the result file name, then errfilename (here bound as Char),
                    // then the p_cprecord cursor. The transaction date input comes last.
                    SqlOutputparam = "p_cprecord";
                    OracleParameter outLinenumber = lOraCmd.Parameters.Add(new OracleParameter("sLineNumber", OracleDbType.Char, 2000));
                    outLinenumber.Direction = ParameterDirection.Output;
                    OracleParameter outfilename = lOraCmd.Parameters.Add(new OracleParameter("outputfilename", OracleDbType.Char, 2000));
                    outfilename.Direction = ParameterDirection.Output;
                    OracleParameter outerror = lOraCmd.Parameters.Add(new OracleParameter("errfilename", OracleDbType.Char, 2000));
                    outerror.Direction = ParameterDirection.Output;
                    if (!string.IsNullOrWhiteSpace(SqlOutputparam))
                    {
                        OracleParameter Output = lOraCmd.Parameters.Add(new OracleParameter(SqlOutputparam, OracleDbType.RefCursor));
                        Output.Direction = ParameterDirection.Output;

                        // The transaction date is bound after the cursor to match the positional
                        // order of the ISIN procedure's parameters.
                        lOraCmd.Parameters.Add(new OracleParameter("p_transactiondate", OracleDbType.Date)).Value = tdTransactionDate;

                        DataSet dsnsebse = new DataSet();
                        OracleDataAdapter oda = new OracleDataAdapter(lOraCmd);
                        var dsin = oda.Fill(dsnsebse);

                        if (dsnsebse != null && dsnsebse.Tables.Count > 0 && dsnsebse.Tables[0] != null)
                        {
                            loResponse = dsnsebse.Tables[0];
                        }
                    }
                    else
                    {
                        lOraCmd.Parameters.Add(new OracleParameter("p_transactiondate", OracleDbType.Date)).Value = tdTransactionDate;
                        int InCrows = lOraCmd.ExecuteNonQuery();
                    }
                    string outputfilename1 = System.Convert.ToString(outfilename.Value).Trim();
                    int errfilename = 0;
                    var out11 = int.TryParse(System.Convert.ToString(outerror.Value), out errfilename);
                    string stlinenumber = System.Convert.ToString(outLinenumber.Value).Trim();
                    if (!string.IsNullOrWhiteSpace(outputfilename1))
                    {
                        // Performs the same download-and-verify sequence as the exchange branch. A
                        // non-"00" result blanks outputfilename1 before the return string is
                        // built.
                        lcErrorMessage = new dalLDClassLibrary(vCurrUser).ServerfiledownloadReturn("", outputfilename1, "", bllBase.getDownloadPath() + outputfilename1);
                        if (!string.IsNullOrWhiteSpace(lcErrorMessage) && lcErrorMessage.Substring(0, 2) == "00")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", stlinenumber, "", bllBase.getDownloadPath() + stlinenumber, vobjldclasslibrary);
                            lcErrorMessage = vobjldclasslibrary.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                        }
                        else
                        {
                            outputfilename1 = "";
                        }
                        vobjldclasslibrary.gcErrormessage = "";


                    }
                    // Uses the same "Output_file_err_line" format as the exchange branch, so
                    // callers can parse both results the same way.
                    goProcWithparam = "Output" + "_" + outputfilename1 + "_" + errfilename.ToString() + "_" + stlinenumber;
                }
                else
                {
                    // A procedure with no output parameters, such as the TZ import, is simply
                    // executed. The empty return tells the caller there are no result files.
                    int InCrows = lOraCmd.ExecuteNonQuery();
                    goProcWithparam = "";
                }
                return goProcWithparam;

            }
            catch (Exception ex)
            {
                // When the procedure raises ORA-20100, the message is swapped for a fixed
                // user-facing text, which must be kept exactly as it is.
                if (ex.Message.Contains("ORA-20100:") == true)
                {
                    throw new Exception("NSE have a scrip with 0 MTM Value. Copy and inform NSE to take action. Underlying asset with 0 MTM value can not be processed by ProWIN File Transfer. >12>1 NSE Member>CLEAR LOCAL RISK_R_No to CC_Approved_06634_06634 - E :>0");
                }
                else
                {
                    throw new Exception(ex.Message);
                }

            }
            finally
            {
                // Runs on every path, including the early returns and throws above, so the
                // connection held in vobjldclasslibrary is always released.
                DBConnection.Kill(vobjldclasslibrary);
            }
        }
        #endregion

        #region Snap Short Exposure

        /// <summary>
        /// Uploads the file and runs p_copytoserver_to_impsnapexp with firm, year, exchange,
        /// snapshot flag and transaction date. It fills loResponse from the p_spanheader cursor,
        /// then downloads the result file and the line-number file and returns the same "Output_"
        /// string format as CopytoServer. On an exception, the message is rethrown only when
        /// ErrorHelper.HasError treats it as an error; otherwise the method returns an empty
        /// string.
        /// </summary>
        public string SnapShortSpanMargin(string tcFilename, GetDirPath tcOutputlocation, string tcExchange, string tcOperation, string tcSegmentPer,
                                           Int64 tnSpanShot, DateTime tdTransDt, out DataTable loResponse)
        {

            string lcreturnparam = string.Empty;
            loResponse = new DataTable();

            try
            {

                string lcremote = "dalImportHairCut.SnapShortSpanMargin";
                string lcOption = "Snap Short Span Margin -- Option Executed.";
                int lnLogNumber = 2920;

                dalLDClassLibrary Obj = new dalLDClassLibrary(vCurrUser);
                Obj.OptionHistory(lcOption, lcremote, lnLogNumber, "", "", "", 0, true, 1);

                string SqlNumber = string.Empty;
                string SqlProcedure = string.Empty;
                string DownaloadPath = bllBase.getDownloadPath();

                // Initialises the connection on vobjldclasslibrary before the upload and before
                // CreateCommand reads gcConn. The message it returns is overwritten by the
                // upload's result.
                string lcErrorMessage = DBConnection.Initconnection(vCurrUser, vobjldclasslibrary, "");

                ftpservertransfer.WebRequestput.Serverfileupload("", DownaloadPath + tcFilename, tcFilename, vobjldclasslibrary);

                lcErrorMessage = vobjldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                SqlProcedure = tcOutputlocation.DirPath;

                OracleCommand lOraCmd = vobjldclasslibrary.gcConn.CreateCommand();

                SqlNumber = "p_copytoserver_to_impsnapexp";
                lOraCmd.CommandText = SqlNumber;
                lOraCmd.CommandType = CommandType.StoredProcedure;
                lOraCmd.Parameters.Add(new OracleParameter("l_tscripfile", OracleDbType.Char)).Value = tcFilename;
                // The same file name is passed as both the scrip file and the main file.
                lOraCmd.Parameters.Add(new OracleParameter("lc_mainfilename", OracleDbType.Char)).Value = tcFilename;
                lOraCmd.Parameters.Add(new OracleParameter("lc_outputlocation", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                lOraCmd.Parameters.Add(new OracleParameter("firmnumber", OracleDbType.Char)).Value = vCurrUser.FirmNumber;
                lOraCmd.Parameters.Add(new OracleParameter("f_year", OracleDbType.Char)).Value = vCurrUser.FinancialYear;
                lOraCmd.Parameters.Add(new OracleParameter("exchange_name", OracleDbType.Char)).Value = tcExchange;
                lOraCmd.Parameters.Add(new OracleParameter("TnSpansnapshot", OracleDbType.Int32)).Value = tnSpanShot;
                lOraCmd.Parameters.Add(new OracleParameter("p_transactiondate", OracleDbType.Date)).Value = tdTransDt;

                lcreturnparam = "";
                // The outputs are added after all inputs, in the order the procedure declares
                // them, with the p_spanheader cursor last.
                OracleParameter ocmparamout = new OracleParameter("outputfilename", OracleDbType.Char, 2000);
                ocmparamout.Direction = ParameterDirection.Output;
                lOraCmd.Parameters.Add(ocmparamout);

                OracleParameter ocmparamout1 = new OracleParameter("errfilename", OracleDbType.Int32, 2000);
                ocmparamout1.Direction = ParameterDirection.Output;
                var out2 = lOraCmd.Parameters.Add(ocmparamout1);

                OracleParameter ocmparamout2 = new OracleParameter("sLineNumber", OracleDbType.Char, 2000);
                ocmparamout2.Direction = ParameterDirection.Output;
                lOraCmd.Parameters.Add(ocmparamout2);

                OracleParameter ocmparamH = new OracleParameter("p_spanheader", OracleDbType.RefCursor);
                ocmparamH.Direction = ParameterDirection.Output;
                var spanheader = lOraCmd.Parameters.Add(ocmparamH);

                DataSet dsnsebse = new DataSet();
                OracleDataAdapter oda = new OracleDataAdapter(lOraCmd);

                // Fill runs the procedure and reads the p_spanheader cursor. The output parameters
                // hold their values only after this call.
                var dsin = oda.Fill(dsnsebse);

                if (dsnsebse != null && dsnsebse.Tables.Count > 0 && dsnsebse.Tables[0] != null)
                    loResponse = dsnsebse.Tables[0];

                string OutputFile = System.Convert.ToString(ocmparamout.Value).Trim();
                int spanheader1 = 0;
                // out2 is the errfilename parameter. Its parsed value, or 0 when it is absent or
                // not numeric, becomes the third segment of the result.
                bool spanheader2 = int.TryParse(System.Convert.ToString(out2.Value), out spanheader1);
                string stlinenumber = System.Convert.ToString(ocmparamout2.Value).Trim();

                if (!string.IsNullOrWhiteSpace(OutputFile))
                {

                    // Unlike CopytoServer, this method fetches the result file with
                    // Serverfiledownload and judges success by a "00" prefix on gcErrormessage.
                    ftpservertransfer.WebRequestput.Serverfiledownload("", OutputFile, "", bllBase.getDownloadPath() + OutputFile, vobjldclasslibrary);
                    lcErrorMessage = vobjldclasslibrary.gcErrormessage;

                    if (!string.IsNullOrWhiteSpace(lcErrorMessage) && lcErrorMessage.Substring(0, 2) == ("00"))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", stlinenumber, "", bllBase.getDownloadPath() + stlinenumber, vobjldclasslibrary);

                        lcErrorMessage = vobjldclasslibrary.gcErrormessage;

                        if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);
                    }
                    else
                    {
                        // After a failed download the file name is blanked, which yields
                        // "Output__<n>_<line file>".
                        OutputFile = "";
                    }

                }

                lcreturnparam = "Output" + "_" + OutputFile + "_" + spanheader1.ToString() + "_" + stlinenumber;

            }
            catch (Exception ex)
            {
                // lcreturnparam is assigned only after every step succeeds, so a swallowed
                // exception leaves it as the empty string set earlier.
                string lcExMSes = ex.Message;

                if (ErrorHelper.HasError(lcExMSes)) throw new Exception(lcExMSes);
            }

            return lcreturnparam;
        }
        #endregion
    }

}
