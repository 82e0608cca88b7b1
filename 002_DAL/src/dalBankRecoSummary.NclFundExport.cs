/*
 * Writes tilde-separated fund export text files from a table of payout rows, one file per escrow
 * bank code. The rows are first sorted by bank code and then by client id. A new file is started
 * each time the bank code changes, and each new file's full path is added to the caller's filename
 * table. Progress goes back through a ref percentage and, when one is supplied, a
 * BackgroundWorker. After the last row, file statistics are recorded for the last file written.
 * Errors are written to the shared ldclasslibrary log, and the shared connection is closed.
 */
namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {
        /// <summary>
        /// The caller receives results through two ref parameters. tblNclFilename gains one
        /// FILE_NAME row per file and must already have that column. tnPercentageComplte holds the
        /// integer percentage of rows written. Failures do not propagate to the caller; they
        /// surface in loLdcommon.gcErrormessage.
        /// </summary>
        public void Nclfundexport(System.DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, System.Data.DataTable tblNcldetails, string tcFilepath, ref System.Data.DataTable tblNclFilename, ref int tnPercentageComplte, System.ComponentModel.BackgroundWorker m_oWorker = null)
        {
			// This is passed unchanged to every WriteToErrorLog call in this method.
			string lcSqlstatement = string.Empty;
            System.IO.StreamWriter oFsNclFundExport = null;
            // Despite its name, this holds the ESCROW_BANK_CLIENT_ID of the row being written, so
            // the catch block can log which row failed.
            string lcOldbankcode = string.Empty;

            try
            {
                string lcInpath;
                // A blank or whitespace path falls back to the temp folder. GetTempPath already
                // ends in a directory separator. File names are appended to lcInpath directly at
                // the file-name step, so a caller-supplied path must also end with a separator.
                if (tcFilepath.Trim() == "")
                {
                    lcInpath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcInpath = tcFilepath.Trim();
                }

                if (!System.IO.Directory.Exists(lcInpath))
                {
                    // A failure here is logged and the connection is closed, but the method
                    // carries on. Opening the StreamWriter later then fails for the missing
                    // folder, and the outer catch handles it.
                    try
                    {
                        System.IO.Directory.CreateDirectory(lcInpath);
                    }
                    catch (System.Exception excep)
                    {
                        string lcColumnName = string.Empty;
                        if (System.Text.RegularExpressions.Regex.IsMatch(excep.StackTrace, "\\d:\\n"))
                        {
                            if (System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "\\d:\\n").Index > 0)
                            {
                                lcColumnName = System.Convert.ToString(excep.StackTrace.Substring((excep.StackTrace.IndexOf("d:\n", 0) + 6)));
                            }
                        }
                        loLdcommon.gcErrormessage = "Unable to create folder " + lcInpath + ". Please close all files if open ";
                        loLdcommon.WriteToErrorLog("Bank Reconciliation Summary", excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstatement);
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    }
                }
                // The grouping loop only works if rows with the same bank code sit next to each
                // other. Without this sort, a bank code that appeared in two separate runs would
                // reopen its file. That deletes the file and adds its name to tblNclFilename a
                // second time. ToTable gives a sorted copy, and this method reads only that copy.
                tblNcldetails.DefaultView.Sort = "ESCROW_BANK_CODE asc, ESCROW_BANK_CLIENT_ID asc";
                tblNcldetails = tblNcldetails.DefaultView.ToTable();
                // Row 0 of this setup table supplies the T10_PAN value that goes into every file
                // name, so the lookup must return at least one row.
                System.Data.DataTable loTax = loLdcommon.getsetupparameters(1, 5);
                // The setup lookup reports through gcErrormessage. Any result not starting with
                // "OK" closes the shared connection. The message must be at least two characters
                // long for Substring(0, 2).
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK") if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                string lcfile = string.Empty;
                string lcOldfile = string.Empty;
                // This serves as the divisor for the progress percentage and as the total-records
                // figure in the final statistics call. It counts all files, not only the last one.
                int lnTotalrecords = tblNcldetails.Rows.Count;
                // Counts the rows written to the current file only. It is reset whenever a new
                // file is opened.
                int lnampwrite = 0;
                for (int x = 0; x <= (tblNcldetails.Rows.Count - 1); x++)
                {
                    // When a worker is attached, each row adds a 100 ms pause. For example, 50
                    // rows add at least five seconds.
                    if (m_oWorker != null) System.Threading.Thread.Sleep(100);
                    // A new file starts on the first row and on each change of ESCROW_BANK_CODE.
                    // The record builder later reads the first two characters of the code, so
                    // every bank code must be at least two characters long. If a code is empty,
                    // lcOldfile stays empty and every such row opens a new file.
                    if ((string.IsNullOrEmpty(lcOldfile)) || lcOldfile != System.Convert.ToString(tblNcldetails.Rows[x]["ESCROW_BANK_CODE"]))
                    {
                        lcOldfile = System.Convert.ToString(tblNcldetails.Rows[x]["ESCROW_BANK_CODE"]);
                        // The previous writer is closed before the next one opens so that its
                        // buffered lines reach the disk.
                        if (oFsNclFundExport != null) oFsNclFundExport.Close();
                        // The name is the folder, then the trimmed bank code, the setup PAN and
                        // the transaction date as yyyyMMdd, joined by underscores. For example,
                        // bank code d_kmb gives d_kmb_<PAN>_<yyyyMMdd>.txt.
                        lcfile = lcInpath + lcOldfile.Trim() + "_" + System.Convert.ToString(loTax.Rows[0]["T10_PAN"]).Trim() + "_" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
                        // Any earlier export for the same bank, PAN and date is replaced rather
                        // than appended to.
                        if (System.IO.File.Exists(lcfile))
                        {
                            System.IO.File.Delete(lcfile);
                        }
                        lnampwrite = 0;
                        System.Data.DataRow loDR = tblNclFilename.NewRow();
                        loDR["FILE_NAME"] = lcfile;
                        tblNclFilename.Rows.Add(loDR);
                        oFsNclFundExport = new System.IO.StreamWriter(lcfile);
                        // Five specific bank codes get a one-line header ending in a tilde. Every
                        // other code starts directly with data rows.
                        if (lcOldfile.Trim() == "d_idbi")
                        {
                            oFsNclFundExport.WriteLine("AYCUST_TYPE_CD~");
                        }
                        else if (lcOldfile.Trim() == "d_hsbc")
                        {
                            oFsNclFundExport.WriteLine("FILLER~");
                        }
                        else if (lcOldfile.Trim() == "d_ccb")
                        {
                            oFsNclFundExport.WriteLine("transaction type~");
                        }
                        else if (lcOldfile.Trim() == "d_indus")
                        {
                            oFsNclFundExport.WriteLine("GARYEAR~");
                        }
                        else if (lcOldfile.Trim() == "d_kmb")
                        {
                            oFsNclFundExport.WriteLine("TXT_BEN_AC_TYPE~");
                        }
                    }
                    // Recorded before the write so that, if the write throws, the catch log shows
                    // the client id of the failing row.
                    lcOldbankcode = System.Convert.ToString(tblNcldetails.Rows[x]["ESCROW_BANK_CLIENT_ID"]).Trim();
                    // Each row becomes one tilde-joined line, with every value trimmed. A bank
                    // code starting with "d_" changes the layout. In that case, CLNT_CTGRY,
                    // CNTC_ADD3, CNTC_CITY, Pincode and CNTC_TYPE move into the slots otherwise
                    // used by USRDF_UDFS15–19. The LPAN/FPAN/OTHER_PAN slots and the later address
                    // and phone slots are then left blank, and CNTC_PHONE1/2 replace the alternate
                    // phones. If the code also starts with "d_" and BEN_BANK_CITY is "NEFT",
                    // CLNT_CTGRY fills the three slots after the client id. The last field is
                    // blank when PAYOUT_ORDER_AMOUNT converts to zero.
                    oFsNclFundExport.WriteLine(System.Convert.ToString(tblNcldetails.Rows[x]["SLNO"]) +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BENEFICIARY_NAME"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_NAME"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_ADD1"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_ADD2"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["T10_PAN"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_CITY"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BANK_IFSC_CODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["ESCROW_BANK_CLIENT_ID"]).Trim() +
                                                '~' + (((System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_CITY"]).Trim() == "NEFT") && (lcOldfile.Substring(0, 2) == "d_")) ? System.Convert.ToString(tblNcldetails.Rows[x]["CLNT_CTGRY"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["CMCLNT_ID"]).Trim()) +
                                                '~' + (((System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_CITY"]).Trim() == "NEFT") && (lcOldfile.Substring(0, 2) == "d_")) ? System.Convert.ToString(tblNcldetails.Rows[x]["CLNT_CTGRY"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["BENEFICIARY_ACCOUNTNO"]).Trim()) +
                                                '~' + (((System.Convert.ToString(tblNcldetails.Rows[x]["BEN_BANK_CITY"]).Trim() == "NEFT") && (lcOldfile.Substring(0, 2) == "d_")) ? System.Convert.ToString(tblNcldetails.Rows[x]["CLNT_CTGRY"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_NAME"]).Trim()) +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BEN_ACC_TYPE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["RMRK_RMRK"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["StrikeNarration"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS01"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS02"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS03"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS04"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS05"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS06"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS07"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS08"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS09"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS10"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS11"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS12"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS13"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS14"]).Trim() +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CLNT_CTGRY"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS15"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ADD3"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS16"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_CITY"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS17"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["Pincode"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS18"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_TYPE"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS19"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["LPAN"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["FPAN"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["OTHER_PAN"]).Trim()) +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CLBACNTYPE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["MICR_CODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["PROFILE_CODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["IB_BANKCODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["RTGS_BANKCODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["BENEFICIARY_CODE"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ADD1"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ADD2"]).Trim() +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CLNT_CTGRY"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ADD3"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_CITY"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["Pincode"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_TYPE"]).Trim()) +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS03"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_MNO"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_EMAIL"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_FAX"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS20"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS21"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS22"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["USRDF_UDFS23"]).Trim() +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_PHONE1"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ALT_PHONE1"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_PHONE2"]).Trim() : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_ALT_PHONE2"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_PHONE1"]).Trim()) +
                                                '~' + ((lcOldfile.Substring(0, 2) == "d_") ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["CNTC_PHONE2"]).Trim()) +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["PAYOUT_CHARGE_AMOUNT"]).Trim() +
                                                '~' + System.Convert.ToString(tblNcldetails.Rows[x]["PAYOUT_GST_AMOUNT"]).Trim() +
                                                '~' +
                                                (System.Convert.ToDouble(tblNcldetails.Rows[x]["PAYOUT_ORDER_AMOUNT"]) == 0 ? "" : System.Convert.ToString(tblNcldetails.Rows[x]["PAYOUT_ORDER_AMOUNT"]).Trim()));
                    // This per-file count becomes the written-records figure in the statistics
                    // call after the loop.
                    lnampwrite += 1;
                    // Integer division rounds down. For example, after row index 2 of 8 the value
                    // is (3 × 100) / 8 = 37, and the final row always gives 100.
                    tnPercentageComplte = ((x + 1) * 100) / lnTotalrecords;
                    // The row index is reported here, not the percentage; 100 is reported once the
                    // loop ends. The worker must have WorkerReportsProgress enabled, or
                    // ReportProgress throws InvalidOperationException.
                    if (m_oWorker != null) m_oWorker.ReportProgress(x);
                }
                if (m_oWorker != null) m_oWorker.ReportProgress(100);
                // The last file is closed before its FileInfo length and write time are read
                // below, so those figures include every buffered line.
                oFsNclFundExport.Close();
                oFsNclFundExport = null;
                // Setting the parameter to null only drops this method's reference to the sorted
                // copy.
                tblNcldetails = null;
                // lcfile and lnampwrite refer only to the last bank file, while lnTotalrecords
                // covers the rows of all files.
                string lcsetUserImportFilesstat = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "NCL_BANK_FILE_EXPORT", lcfile, loLdcommon.gcUserid, loLdcommon.gcUserid, 0, lnTotalrecords, lnampwrite, new System.IO.FileInfo(lcfile).Length, System.IO.File.GetLastWriteTime(lcfile), 0, 0);
            } //End Try
            catch (System.Exception excep)
            {
                // Falls back to 0 when no line number can be pulled from the stack trace.
                int lnReturn = 0;
                // When the stack trace contains a digit followed by a colon and a newline, the
                // text from six characters past the first "d:\n" onward is converted to an integer
                // and reported as the line number.
                if (System.Text.RegularExpressions.Regex.IsMatch(excep.StackTrace, "\\d:\\n"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "\\d:\\n").Index > 0)
                    {
                        lnReturn = System.Convert.ToInt32(excep.StackTrace.Substring((excep.StackTrace.IndexOf("d:\n", 0) + 6)));
                    }
                }
                // This overwrites any earlier message, so the caller sees the exception text, this
                // method's name and the line number taken above.
                loLdcommon.gcErrormessage = "ERROR(s):" + excep.Message + System.Environment.NewLine + "FUNCTION : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line no. : " + lnReturn.ToString();
                // Releases the file handle of the file being written, keeping whatever lines were
                // already flushed.
                if (oFsNclFundExport != null) oFsNclFundExport.Close();
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
				// Two log entries are written. The first names the client id being exported, and
				// the second carries the full stack trace. Both pass the user id joined directly
				// to the login IP address.
				loLdcommon.WriteToErrorLog("Bank Reconciliation Summary", "File Name -" + lcOldbankcode, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber ,loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstatement);
				loLdcommon.WriteToErrorLog("Bank Reconciliation Summary", excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstatement);
            } //End Catch
        }
    }
}
