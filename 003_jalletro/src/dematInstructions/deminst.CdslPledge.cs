/*
 * Writes one fixed-layout instruction file from the selected rows and returns a table naming it.
 * It first reads DP details for the first row's mdpcode and the company master on the caller's
 * connection, sorts the rows by mbenfclioent, then takes the next sequence number from
 * poatonbfcben. The file gets one header line and one detail line per row, and the file's counts,
 * size and write time are then recorded through setUserImportFilesstat. Every failure path returns
 * null, leaves a reason in gcErrormessage and closes gcConn, so the caller must reopen the
 * connection before further use.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client; //For ODAC 12c Copy Oracle.ManagedDataAccess.dll file from product Install path
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace dematInstructions
{
    public partial class deminst
    {
        /// <summary>
        /// This function generates pledge instruction file for exporting pledge instructions
        /// tcBackend - CDSL or NSDL
        /// tblPoatonbfcben - Pledge details selected for creating instructions
        /// tdExecutiondate - Date indicating when instructions are created
        /// tcFilepath - Location for the file on hard drive
        /// tcDpcode - DP Code of Internal Repository of an authorised Depository Participant
        /// loLDCommon - Class library based on Ldcommonclasslib
        /// </summary>
        /// <param name="tcBackend"></param>
        /// <param name="tblPoatonbfcben"></param>
        /// <param name="tdExecutiondate"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcDpcode"></param>
        /// <param name="loLdcommon"></param>
        /// <param name="tnDirectexport"></param>
        /// <param name="loAldeRia"></param>
        /// <returns></returns>
        public DataTable cdslpledge(string tcBackend, DataTable tblPoatonbfcben, DateTime tdExecutiondate,
           string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon, int tnDirectexport,
           Ldcommon.ldclasslibrary loAldeRia)
        {
            // Becomes the return value: it is filled from the company master query, then gains an
            // EXPORTFILENAME column and one extra row holding the file path, with that row's other
            // columns left null.
            DataTable lblexecute = new DataTable();
            // Declared outside the try so the catch can close a writer that was opened before the
            // failure.
            StreamWriter loOutput = null;

            try
            {
                // An empty selection is rejected before any query runs, and the caller gets null
                // with the message set here.
                if (tblPoatonbfcben.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage =
                       "No Records Selected for creating Execution instructions.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                string cSQLCommand;
                DataTable ltbl = new DataTable();

                // Only the first row's mdpcode picks the DP details, so one call serves a single
                // DP code. gcFinancialyear is read by to_date as dd/mm/yyyy, so it must be in that
                // form.
                string lcSQLString =
                    "select dpseqno,dpcode,dpname,ACCOUNT,custodian,isinno from CL_DPINFO_VW where dpcode='" +
                    Convert.ToString(tblPoatonbfcben.Rows[0]["mdpcode"]) + "' and ((dpftpenable = 1) or (dpftpenable = 2)) and " +
                    " tradingdate=to_date('" + loLdcommon.gcFinancialyear + "','dd/mm/yyyy')";

                ltbl = loAldeRia.getExchangeparameter(1, 1, lcSQLString, "", tcBackend, "N", Convert.ToString(tblPoatonbfcben.Rows[0]["mdpcode"]), "", loLdcommon);
                // getExchangeparameter reports through the first two characters of gcErrormessage,
                // and anything but "OK" returns null with the message as it stands. A message
                // shorter than two characters makes Substring throw, and the catch returns null
                // instead.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                cSQLCommand =
                   "SELECT CM_COMPANY_CODE COMPANY_CODE,CM_ISIN_CODE ISIN_CODE,CM_FACEVALUE FACE_VALUE FROM CM_COMPANY_MASTER";

                // The adapter is kept on the session object and replaced before each query in this
                // method.
                loLdcommon.moDataadapter = new OracleDataAdapter(cSQLCommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lblexecute);
                tblPoatonbfcben.DefaultView.Sort = "mbenfclioent";
                // ToTable copies the rows in DefaultView order, so from here on the first row
                // holds the lowest mbenfclioent, and that row supplies the file name and the
                // header. Example: codes B2 and A1 put A1 first.
                tblPoatonbfcben = tblPoatonbfcben.DefaultView.ToTable();
                Int64 lnRownum = 0;
                String lcinpath = "";
                if (tcFilepath.Trim() == "")
                {
                    lcinpath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcinpath = tcFilepath.Trim();
                }

                //Check directory exists
                try
                {
                    // CreateDirectory returns without error when the folder already exists, so
                    // this only fails when the folder is missing and cannot be made.
                    DirectoryInfo lDir = Directory.CreateDirectory(lcinpath);
                }
                catch (Exception err)
                {
                    string top = string.Empty;
                    if (Regex.IsMatch(err.StackTrace, @"line \d+"))
                    {
                        if (Regex.Match(err.StackTrace, @"line \d+").Index > 0)
                        {
                            top = Convert.ToString(err.StackTrace.Substring(err.StackTrace.IndexOf("line", 0) + 6));
                        }
                    }
                    // The log entry carries the last query text, which at this point is the
                    // company master select.
                    loLdcommon.gcErrormessage =
                       "Specified directory path: " + lcinpath + " does not exist or directory cannot be created";
                    loLdcommon.WriteToErrorLog("Poastats", err.StackTrace, loLdcommon.gcErrormessage, "", "", cSQLCommand);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                //Calculate number of rows within input instructions table
                for (int i = 0; i <= (tblPoatonbfcben.Rows.Count - 1); i++)
                {
                    // The loop only counts, so lnRownum ends equal to Rows.Count, the row total
                    // written into the header.
                    lnRownum += 1;
                }

                cSQLCommand = String.Empty;
                DataTable lblseq = new DataTable();

                // The next number is one above the highest FOLIONUMBER, and nvl turns an empty
                // table's null into 0, not 1. Example: a highest value of 41 gives 42.
                cSQLCommand = "select nvl(max(FOLIONUMBER)+1,0) SEQNO from poatonbfcben";

                loLdcommon.moDataadapter = new OracleDataAdapter(cSQLCommand, loLdcommon.gcConn);

                int lnupdcnt = loLdcommon.moDataadapter.Fill(lblseq);

                Int64 lnStrSeqnoRown = 0;
                lnStrSeqnoRown = lnRownum;
                Int64 lnstrSeqno = Convert.ToInt32(lblseq.Rows[0]["SEQNO"]);
                Int64 lnSeqout = lnstrSeqno;
                // Padded to at least five digits for the file name and the header. Example: 42
                // gives "00042", and longer values are not cut.
                string lcSeqno = (lnSeqout.ToString()).Trim().PadLeft(5, '0');

                //Create output file
                string lcoutfile = lcinpath + @"\3468_" + (Convert.ToString(tblPoatonbfcben.Rows[0]["mbenfclioent"])).Trim() + "_" + DateTime.Now.ToString("ddMMyyHHmmss") + "_" + lcSeqno;

                // The name just built joins the folder, a backslash, the fixed 3468_ prefix, the
                // first row's trimmed mbenfclioent, the current time to the second and the
                // sequence. Two calls in the same second for the same client and sequence
                // therefore share a name.
                try
                {
                    // A failed delete only leaves a warning. The writer below still opens the same
                    // path, which truncates an existing file or throws into the catch.
                    if (File.Exists(lcoutfile))
                    {
                        File.Delete(lcoutfile);
                    }
                }
                catch (Exception)
                {
                    loLdcommon.gcWarningmessage = "Error deleting file: " + lcoutfile + "N";
                }

                loOutput = new StreamWriter(lcoutfile);
                // The column is added after Fill, so only the new row has it set.
                lblexecute.Columns.Add("EXPORTFILENAME", typeof(string));
                DataRow ldrExport = lblexecute.NewRow();
                ldrExport["EXPORTFILENAME"] = lcoutfile;
                lblexecute.Rows.Add(ldrExport);

                // The row count is padded to six digits for the header. Example: 12 rows give
                // "000012".
                string lcSeqnoraw = (lnStrSeqnoRown.ToString()).Trim().PadLeft(6, '0');

                //Output file header record
                if (tnDirectexport == 0)
                {
                    // Header: characters three to eight of the first client code, "01", the row
                    // count, the sequence and the current clock time. Example: a code of
                    // 1203320000012345 gives 033200. A code shorter than eight characters makes
                    // Substring throw into the catch.
                    loOutput.WriteLine((Convert.ToString(tblPoatonbfcben.Rows[0]["mbenfclioent"])).Trim().Substring(2, 6) + "01" +
                        lcSeqnoraw + lcSeqno + DateTime.Now.ToString("ddMMyyHHmmss"));
                }
                else
                {
                    // Same text as the WriteLine branch, but ended by a bare '\n' instead of
                    // Environment.NewLine. The detail lines follow the same switch.
                    loOutput.Write((Convert.ToString(tblPoatonbfcben.Rows[0]["mbenfclioent"])).Trim().Substring(2, 6) + "01" +
                        lcSeqnoraw + lcSeqno + DateTime.Now.ToString("ddMMyyHHmmss") + '\n');
                }


                Int64 lnRowsinput = tblPoatonbfcben.Rows.Count;
                Int64 lnRownumber = 0;

                for (int j = 0; j <= (tblPoatonbfcben.Rows.Count - 1); j++)
                {

                    // An empty DP result makes this Rows[0] read throw on the first row, so the
                    // catch returns null after the header is already on disk.
                    string cboexecutor = Convert.ToString(ltbl.Rows[0]["DPNAME"]).PadRight(8, ' ');

                    // The quantity is printed as at least eight digits with no decimals, and a
                    // fraction is rounded. Example: 150 gives "00000150" and 150.6 gives
                    // "00000151".
                    string lcQuantity = String.Format("{0:00000000}", (Convert.ToDouble(tblPoatonbfcben.Rows[j]["TRANSACTIONDP"]))).Trim();
                    string lcaccount = tblPoatonbfcben.Rows[j]["VERIFIERACCTNO"].ToString().Trim().PadRight(16, ' ');
                    if (tnDirectexport == 0)
                    {
                        // Detail line: the fixed "67", then fields that are trimmed but not
                        // padded, so their widths come from the data. The quantity is the only
                        // zero-filled field, and both tdExecutiondate and the current date are
                        // stamped on each line.
                        loOutput.WriteLine("67" + Convert.ToString(tblPoatonbfcben.Rows[j]["transactiondate"]) +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["VERIFIERACCTNO"]).Trim() +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["benfdpid"]).Trim() +
                        Convert.ToString(tblPoatonbfcben.Rows[j]["verifieracctno"]).Trim() +
                        "0" + Convert.ToString(tblPoatonbfcben.Rows[j]["SLIPNO"]).Trim() +
                        Convert.ToString(tblPoatonbfcben.Rows[j]["isin"]).Trim() +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["rowno"]) + "00" +
                        lcQuantity + "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["benfdpid"]) +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["verifieracctno"]).Trim() +
                        "00C" + tdExecutiondate.ToString("ddMMyyhhmmss") +
                        "003" + "11111111111111" + DateTime.Now.ToString("yyyyMMdd") + "000000000000000000000000000000000000000000000000000000000000000");
                    }
                    else
                    {
                        loOutput.Write("67" + Convert.ToString(tblPoatonbfcben.Rows[j]["transactiondate"]) +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["VERIFIERACCTNO"]).Trim() +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["benfdpid"]).Trim() +
                        Convert.ToString(tblPoatonbfcben.Rows[j]["verifieracctno"]).Trim() +
                        "0" + Convert.ToString(tblPoatonbfcben.Rows[j]["SLIPNO"]).Trim() +
                        Convert.ToString(tblPoatonbfcben.Rows[j]["isin"]).Trim() +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["rowno"]) + "00" +
                        lcQuantity + "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["benfdpid"]) +
                        "00" + Convert.ToString(tblPoatonbfcben.Rows[j]["verifieracctno"]).Trim() +
                        "00C" + tdExecutiondate.ToString("ddMMyyhhmmss") +
                        "003" + "11111111111111" + DateTime.Now.ToString("yyyyMMdd") + "000000000000000000000000000000000000000000000000000000000000000" + '\n');
                    }
                    // Counts the lines written. It reaches lnRowsinput unless an exception ends
                    // the loop, and in that case the statistics call is skipped.
                    lnRownumber += 1;

                }

                if (loOutput != null)
                {
                    // Closed before the statistics call so the data is flushed, and the size and
                    // write time read next describe the finished file.
                    loOutput.Close();
                }

                // Records the file with its input row count, its written line count, and the byte
                // length and last write time read back from disk.
                string lcresult = loLdcommon.setUserImportFilesstat(tdExecutiondate,
                               "Execution/PSR File", lcoutfile, "", "N", 0, Convert.ToInt32(lnRowsinput),
                               Convert.ToInt32(lnRownumber), (new System.IO.FileInfo(lcoutfile)).Length,
                               System.IO.File.GetLastWriteTime(lcoutfile));
                // Success is reported in gcErrormessage for the caller to test.
                loLdcommon.gcErrormessage = "Ok";

                return lblexecute;
            }
            catch (Exception err)
            {
                int lnerrorline = 0;
                if (Regex.IsMatch(err.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(err.StackTrace, @"line \d+").Index > 0)
                    {
                        // The first digits after "line " in the stack trace become the reported
                        // line number. It stays 0 when the trace carries none.
                        lnerrorline = Convert.ToInt32(Regex.Match(err.StackTrace, @"line (\d+)").Groups[1].Value);
                    }
                }


                loLdcommon.gcErrormessage = "Error Description: " + err.Message + Environment.NewLine +
                "Error Number: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                " Line number: " + lnerrorline;
                // Unlike the directory failure, this log entry carries firm and user but no query
                // text.
                loLdcommon.WriteToErrorLog("Poastats", err.StackTrace, loLdcommon.gcErrormessage,
                loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closing releases the file. What was written so far stays on disk, and the path
                // row never reaches the caller because null is returned.
                if (loOutput != null)
                {
                    loOutput.Close();
                }

                // Every failure path closes gcConn, so the caller must reopen it before the next
                // call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
