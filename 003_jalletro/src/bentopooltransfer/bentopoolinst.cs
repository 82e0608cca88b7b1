/*
 * Exports pool rows as Medicom interface text files. The rows are sorted by sline and read once. A
 * new file opens whenever the key set of end date, previous date, sales number, t_fovn and t_fcnt
 * changes. Each file starts with an "I" header holding the row count for its key set, followed by
 * one "T" line per row. After each file is closed, its statistics are recorded through the
 * ldclasslibrary instance, which also supplies the Oracle connection, the financial year values
 * and the message fields read by the caller. The method returns a table of the written paths, or
 * null after logging any exception.
 */
using System;
using System.Linq;
using Ldcommon;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace bentopooltransfer
{
    public partial class bentopoolinst
    {

        #region Pool Export to Medicom
        /// <summary>
        /// Write pool interface files that are ready for import into Medicom
        /// </summary>
        /// <param name="tdExecutiondate">Execution date of transfer 2010-04-01</param>
        /// <param name="tblbentopool">Pool table from bentomdc_pooltable</param>
        /// <param name="tcFilepath">Directory to save the files into, the temp directory when empty</param>
        /// <returns>Table of the written files, null on error</returns>
        public DataTable dpcusaexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, ldclasslibrary loLdcommon)
        {
            // Return value: one row per file opened, in the order the files were started.
            DataTable spublicFilePath = new DataTable();
            StreamWriter oWrite = null;
            
            string lcMedicomfincialyear, lcSql, lcEddate, lcContact, lcFullpath, lcSpublic, lcPreddate;
            int lnPoolcount, lnTransferqty;
            string lcPooltype;
            // lnMax holds the login of the current run of rows, and lnRecordsused is the two-digit
            // sequence within that run.
            int lnSalesno, lnRecordsused, lnMax;
            string lcFilenodetl;
            DataRow[] foundRows;
            int lnRowcurrent;
            string lcWrittenfiles;
            DataRow drWriteRow;

            string lcAmount, lcDocdate, lcAccount, lcAccountpart;
            try
            {
                string EditedDate = tdExecutiondate.ToString("yyyy-MM-dd");
                DateTime loDateTime = DateTime.Now;
                string lcUsrTime = loDateTime.ToString("HH:mm:ss");

                lcMedicomfincialyear = string.Empty;
                lcSql = string.Empty;
                lcSql = @"SELECT t_year as year,t_year||t_ribnr as code,t_ytxt as narrative,t_yead as startdate,t_yeae as enddate,t_year||t_ribnr as keyfield,t_yebi as endingdate FROM baan.fttaad300760 ORDER BY keyfield";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnFillresult = loLdcommon.moDataadapter.Fill(spublicFilePath);
                // Reset drops the schema and rows that Fill loaded, so the returned table holds
                // only the two columns added next.
                spublicFilePath.Reset();
                spublicFilePath.Columns.Add("outputfile", typeof(string));
                spublicFilePath.Columns.Add("directorywarning", typeof(string));
                tblbentopool.DefaultView.Sort = "sline ASC";
                // The sorted copy replaces the local reference, so every index i below refers to
                // sline order, not to the caller's row order.
                tblbentopool = tblbentopool.DefaultView.ToTable();
                lcEddate = string.Empty;
                lcContact = string.Empty;
                lcFullpath = string.Empty;
                lcSpublic = string.Empty;
                lcPreddate = string.Empty;

                // Total rows in the whole table, passed unchanged into every statistics call.
                // lnTransferqty, by contrast, counts only the lines of one file.
                lnPoolcount = tblbentopool.Rows.Count;
                lnTransferqty = 0;//Medicom used this value to insert into headers
                lcPooltype = string.Empty;
                lnSalesno = -1;
                lnRecordsused = 1;
                // An empty pool table throws here; the catch block then logs the error and returns
                // null.
                lnMax = System.Convert.ToInt32(tblbentopool.Rows[0]["login"]);
                for (int i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                {
                    // A new file starts on the first row (no writer open yet) or
                    // whenever end date, previous date, sales number, t_fovn or t_fcnt differ from
                    // the open file. Rows sharing these keys must be adjacent after the sort, or
                    // one key set is split across several files and the later one overwrites the
                    // earlier.
                    if (oWrite == null || lcEddate != System.Convert.ToString(tblbentopool.Rows[i]["EDDATE"]) || lcPreddate != System.Convert.ToString(tblbentopool.Rows[i]["PREDATE"]) || lnSalesno != System.Convert.ToInt32(tblbentopool.Rows[i]["panr"]) || lcSpublic != System.Convert.ToString(tblbentopool.Rows[i]["t_fovn"]) || lcContact != System.Convert.ToString(tblbentopool.Rows[i]["t_fcnt"]))
                    {
                        if (oWrite != null)
                        {
                            oWrite.Close();
                            // Statistics are taken after Close, so the length and last write time
                            // reflect the flushed file.
                            String hashvalue = loLdcommon.setUserImportFilesstat(tdExecutiondate, clsTransporterConstant.const_AppCode_MedicomPooltransfer, lcFullpath, lcEddate, lcPreddate, lnSalesno, lnPoolcount, lnTransferqty, new FileInfo(lcFullpath).Length, File.GetLastWriteTime(lcFullpath));
                        }
                        // The per-file line count restarts for each new key set.
                        lnTransferqty = 0;
                        lcContact = System.Convert.ToString(tblbentopool.Rows[i]["t_fcnt"]);
                        lcSpublic = System.Convert.ToString(tblbentopool.Rows[i]["t_fovn"]);
                        lcEddate = System.Convert.ToString(tblbentopool.Rows[i]["EDDATE"]);
                        lcPreddate = System.Convert.ToString(tblbentopool.Rows[i]["PREDATE"]);
                        lnSalesno = System.Convert.ToInt32(tblbentopool.Rows[i]["panr"]);
                        lcPooltype = System.Convert.ToString(tblbentopool.Rows[i]["pooltype"]);

                        if (System.Convert.ToString(tblbentopool.Rows[i]["t_cpac"]).Trim() == "ML")
                        {
                            // Sales numbers of six or more digits keep only the three characters
                            // from index 4; a six-digit value has just two there, which are
                            // padded to three. Shorter values are padded to three, e.g. 42 gives "042".
                            if (lnSalesno.ToString().Trim().Length >= 6)
                            {
                                // For example, 2010567 keeps "567", while 201056 keeps "56", which
                                // later becomes "056".
                                lcFilenodetl = lnSalesno.ToString().Trim().Substring(4, Math.Min(3, lnSalesno.ToString().Trim().Length - 4));
                                int nfilenodetl = System.Convert.ToInt32(lcFilenodetl);
                                lcFilenodetl = lcFilenodetl.Trim();
                                lcFilenodetl = lcFilenodetl.PadLeft(3, '0');
                                // gcFinancialyear must be at least nine characters long, or
                                // Substring throws and the export returns null. A value like
                                // "2023-2024" gives "23" + "24", so a sales number of 42 yields
                                // "2324042".
                                lcMedicomfincialyear = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2)
                                    + lcFilenodetl;
                            }
                            else
                            {
                                lcFilenodetl = lnSalesno.ToString().Trim();
                                lcFilenodetl = lcFilenodetl.PadLeft(3, '0');
                                lcMedicomfincialyear = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2)
                                    + lcFilenodetl;
                            }
                        }
                        else
                        {
                            // For any currency other than ML, the sales number is used as it
                            // stands, with no year prefix or padding.
                            lcMedicomfincialyear = lnSalesno.ToString();
                        }
                        DataTable dt = tblbentopool;
                        // foundRows counts every row with this key set, so the header total is
                        // known before any transaction line is written. Single quotes in the
                        // values are doubled before they are quoted into the filter.
                        foundRows = dt.Select("t_fovn = '" + lcSpublic.Replace("'", "''") + "' AND t_fcnt = '" + lcContact.Replace("'", "''") + "' AND EDDATE = '" + lcEddate.Replace("'", "''") +
                            "' AND PREDATE = '" + lcPreddate.Replace("'", "''") + "' AND panr = " + lnSalesno.ToString());
                        // This count is written twice into the header, so it must equal the number
                        // of "T" lines only if the key set's rows are adjacent.
                        lnRowcurrent = foundRows.Length;

                        lcWrittenfiles = string.Empty;
                        bool lcDirect = loLdcommon.Createdirectory(tcFilepath);
                        // An empty path falls back to the user's temp directory.
                        if (tcFilepath.Trim() == "")
                        {
                            lcWrittenfiles = System.IO.Path.GetTempPath();
                        }
                        else
                        {
                            lcWrittenfiles = tcFilepath.Trim();
                        }

                        // Layout is base\EDDATE\PREDATE\panr\ followed by t_fovn and the execution
                        // date as yyyyMMdd, then "-Interface.txt". EDDATE and t_fovn are trimmed,
                        // but PREDATE is not.
                        lcFullpath = lcWrittenfiles + @"\" + lcEddate.Trim() + @"\" + lcPreddate + @"\" + lnSalesno + @"\" + lcSpublic.Trim() + tdExecutiondate.ToString("yyyyMMdd") + @"-Interface.txt";

                        //************************** creat new file ***************************
                        try
                        {
                            // A failed delete only sets gcWarningmessage and the export continues.
                            // The StreamWriter below truncates an existing file anyway, and throws
                            // if the file is locked.
                            if (File.Exists(lcFullpath))
                            {
                                File.Delete(lcFullpath);
                            }
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Deletion of file at path:" + lcFullpath + "";
                        }
                        //********************* Add into datatable *************************
                        drWriteRow = spublicFilePath.NewRow();
                        drWriteRow["outputfile"] = lcFullpath;
                        // The warning column is set empty on every row added here.
                        drWriteRow["directorywarning"] = "";
                        spublicFilePath.Rows.Add(drWriteRow);

                        // This creates the nested date and sales-number folders, which may not
                        // exist yet.
                        Directory.CreateDirectory(Path.GetDirectoryName(lcFullpath));
                        oWrite = new StreamWriter(lcFullpath);

                        // Header layout: "I", trimmed t_fovn, the count padded to 8 digits, 32
                        // zeros, the count again, and the execution date as yyyy-MM-dd. For 5 rows
                        // the count field reads "00000005".
                        oWrite.WriteLine("I" + @"" + lcSpublic.Trim() + lnRowcurrent.ToString().PadLeft(8, '0') + "0".PadLeft(32, '0')
                            + lnRowcurrent.ToString().PadLeft(8, '0') + tdExecutiondate.ToString("yyyy-MM-dd"));// Header record
                    }
                    // The sequence resets only when the login changes, not when a new file starts.
                    // A file that continues the same login carries on the previous file's
                    // numbering.
                    if (lnMax != System.Convert.ToInt32(tblbentopool.Rows[i]["login"]))
                    {
                        lnRecordsused = 1;
                        lnMax = System.Convert.ToInt32(tblbentopool.Rows[i]["login"]);
                    }
                    lcAmount = string.Empty;
                    // Amounts are scaled by 1000 (12.5 becomes "12500", padded to 15). For NGN the
                    // rate is applied too and the field pads to 18, so the record width differs by
                    // currency. Decimals left after scaling the NGN amount print after a dot, in
                    // any culture.
                    if (System.Convert.ToString(tblbentopool.Rows[i]["t_cpac"]) != "NGN")
                    {
                        double dAmount = System.Convert.ToDouble(tblbentopool.Rows[i]["t_amnt"]) * 1000;
                        // Format "0" rounds to a whole number, so 12.3456 becomes 12345.6 and then
                        // "12346".
                        lcAmount = dAmount.ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim();
                        lcAmount = lcAmount.PadLeft(15, '0');
                    }
                    else
                    {
                        double dAmount2 = (System.Convert.ToDouble(tblbentopool.Rows[i]["t_amnt"]) * 1000) * System.Convert.ToDouble(tblbentopool.Rows[i]["rate"]);
                        // With no format string, fractional results keep their digits. For
                        // example, 12.5 at rate 0.5 gives "6250", padded to 18 characters.
                        lcAmount = dAmount2.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
                        lcAmount = lcAmount.PadLeft(18, '0');
                    }
                    // The document date is written as Convert.ToString returns it, so a DateTime
                    // column follows the current culture's format.
                    lcDocdate = System.Convert.ToString(tblbentopool.Rows[i]["docdate"]);
                    lcAccount = string.Empty;
                    if (System.Convert.ToString(tblbentopool.Rows[i]["t_cpac"]).Trim() == "ML")
                    {
                        int nkey = System.Convert.ToInt32(tblbentopool.Rows[i]["t_fxac"]);
                        // For long ML accounts, the same index-4 slice is used as for sales
                        // numbers. The year prefix is applied only when the first four digits
                        // equal gnFinancialyear. With gnFinancialyear 2010, t_fxac 2010123 becomes
                        // the year prefix plus "123".
                        if (nkey.ToString().Trim().Length >= 6)
                        {
                            int lnTopfour = System.Convert.ToInt32(tblbentopool.Rows[i]["t_fxac"]);
                            lcAccountpart = lnTopfour.ToString().Trim().Substring(4, Math.Min(3, lnTopfour.ToString().Trim().Length - 4));
                            int finfy = System.Convert.ToInt32(lcAccountpart);
                            lcAccountpart = lcAccountpart.Trim();
                            lcAccountpart = lcAccountpart.PadLeft(3, '0');
                            if (System.Convert.ToInt32(tblbentopool.Rows[i]["t_fxac"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                            {
                                lcAccount = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcAccountpart;
                            }
                            else
                            {
                                // An account from another year is written unchanged, so its width
                                // differs from the prefixed form.
                                lcAccount = System.Convert.ToString(tblbentopool.Rows[i]["t_fxac"]);
                            }
                        }
                        else
                        {
                            var tmpint = System.Convert.ToInt32(tblbentopool.Rows[i]["t_fxac"]);
                            var acNumbersString = tmpint.ToString().Trim();
                            acNumbersString = acNumbersString.PadLeft(3, '0');
                            // Short ML accounts are padded to three digits and always get the
                            // current year prefix, e.g. 7 becomes the prefix plus "007".
                            lcAccount = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + acNumbersString;
                        }
                    }
                    else
                    {
                        // The round trip through double drops leading zeros, so "00123" is written
                        // as "123". The output also follows the current culture.
                        lcAccount = System.Convert.ToString(System.Convert.ToDouble(tblbentopool.Rows[i]["t_fxac"]));
                    }

                    // Transaction layout: "T", the login padded to 12, the sequence padded to 2,
                    // the account, docdate, the Medicom year value, pooltype, t_pstt, t_ptyp,
                    // untrimmed t_dscb, the amount, the execution date and 13 spaces. Only some
                    // fields are fixed width.
                    oWrite.WriteLine("T" + @"" + lnMax.ToString().PadLeft(12, '0') + lnRecordsused.ToString().PadLeft(2, '0') + ""
                        + lcAccount
                        + lcDocdate + "" + lcMedicomfincialyear + lcPooltype + System.Convert.ToString(tblbentopool.Rows[i]["t_pstt"]).Trim()
                        + System.Convert.ToString(tblbentopool.Rows[i]["t_ptyp"]).Trim() + System.Convert.ToString(tblbentopool.Rows[i]["t_dscb"])
                        + lcAmount
                        + tdExecutiondate.ToString("yyyy-MM-dd") + "".PadRight(13, ' '));//Transaction
                    lnRecordsused += 1;
                    // The sequence wraps from 99 back to 1, keeping it at two digits.
                    if (lnRecordsused > 99)
                    {
                        lnRecordsused = 1;
                    }
                    // This count feeds the statistics of the file now open.
                    lnTransferqty += 1;
                }//for Loop ends here
                if (oWrite != null)
                {
                    // Closes the last file, which has no following key change to close it inside
                    // the loop.
                    oWrite.Close();

                }
                // Statistics for the last file. lcFullpath is set here because a non-empty table
                // always opened at least one file.
                loLdcommon.setUserImportFilesstat(tdExecutiondate, clsTransporterConstant.const_AppCode_MedicomPooltransfer, lcFullpath, lcEddate, lcPreddate, lnSalesno, lnPoolcount, lnTransferqty, new FileInfo(lcFullpath).Length, File.GetLastWriteTime(lcFullpath));
                // Success is reported through gcErrormessage, the same field that carries
                // failures.
                loLdcommon.gcErrormessage = "The pool file is succesfully(dpcusaexport) completed!";


                return spublicFilePath;
            }
            catch (Exception oErr)
            {
                int errorCode = 0;
                ////====get the line number
                if (Regex.IsMatch(oErr.StackTrace, @":line (.*)"))
                {
                    // The first ":line N" in the trace is the frame where the exception was
                    // thrown, which may be inside a called method. Without debug symbols no line
                    // appears and errorCode stays 0.
                    Match match = Regex.Match(oErr.StackTrace, @":line (.*)");
                    if (match.Index > 0)
                    {
                        int.TryParse(Regex.Match(oErr.StackTrace, @":line (\d+)").Groups[1].Value, out errorCode);
                    }
                }
                // This produces, for example, "Error:<message>", a new line, then "Error
                // code:dpcusaexportErrorline42".
                loLdcommon.gcErrormessage = "Error:" + oErr.Message + Environment.NewLine + "Error code:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Errorline" + errorCode;
                loLdcommon.WriteToErrorLog(clsTransporterConstant.const_AppCode_MedicomPooltransfer, oErr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (oWrite != null)
                {
                    // Closing releases the file handle. The partly written file stays on disk and
                    // is not listed, since null is returned.
                    oWrite.Close();
                }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    // The shared connection on loLdcommon is closed here only on failure, so later
                    // callers must reopen it.
                    loLdcommon.gcConn.Close();
                }
                // Null signals failure; the reason is in gcErrormessage and the error log.
                return null;
            }
        }

        #endregion

    }
}
