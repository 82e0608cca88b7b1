/*
 * Writes pledge export text files from rows selected out of FILEACCT.DP_PARAM, then records the
 * exported rows in an addon history table. The method first checks that the connection is open and
 * that the process is 64-bit. It then resolves and creates the output folder, loads exchange
 * parameters through loAldeRia, and selects the export rows for one exchange operation, firm,
 * execution date and pledgor DP id, with an optional transaction number range. Rows are written in
 * order, and a new file with its own header line is started whenever the filetype changes or a
 * file reaches 10000 records. Each file is registered through setUserImportFilesstat and is also
 * added as a row of the returned table. Finally, one transaction array-binds an INSERT…SELECT into
 * FILEACCT.ADDON_EXPORT_HISTORY and a DELETE from POCABINET.RDT_ROWCOLOR_HAPY, with status
 * reported through loLdcommon.gcErrormessage.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace exportdemat
{

    public partial class expodem
    {

        /// <summary>
        /// On success this returns the DP_PARAM table with one appended row per written file, sets
        /// tblOutExportpledge to the selected export rows, and leaves gcErrormessage as "OK". On
        /// every failure it returns null and the out table stays null. tnEntireseries equal to 1
        /// disables the serial range filter. tnDirectexport equal to 0 ends lines with WriteLine,
        /// which uses the platform newline; any other value writes a bare "\n".
        /// </summary>
        public DataTable CdslPledgeExport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdExecutiondate, int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, string tcPledgordpid, out DataTable tblOutExportpledge)
        {
            // Declared outside the try so that the catch block can close a file that is still open
            // when an exception occurs.
            StreamWriter loFilewriter = null;
            // A single command object is reused for both the history INSERT and the staging
            // DELETE, so both run in the same transaction.
            OracleCommand loOracmd = loLdcommon.gcConn.CreateCommand();
            // Stays null until the history write begins, so Commit and Rollback only run when a
            // transaction actually exists.
            OracleTransaction loOratran = null;
            // Always holds the last SQL text that was built, so the error log records the
            // statement that was in progress when a failure happened.
            string lcSqlq = "";
            // The out parameter is cleared first, so every early return and the catch path leave
            // it null.
            tblOutExportpledge = null;
            string lcFilepath;
            DataTable ltblExchangeparams;
            DataTable ltblDpparam;
            DataTable ltblFilepath;
            List<long> laddonserialnumber, latrannumber, lanwserialnumber;
            string lcpiscompany;
            int lnRows, lnLoop;
            DataRow ldrFiledesc;
            DataTable ltbladdonserialnumberrange;
            int lnadserialno, lnfileno;
            string lcAddonstartno, lcFilename, lcaddonendno;
            int i;
            string lcIsintype;
            DateTime tdExecdate;
            OracleParameter addonserial, aanwserialnumber, atransnumber;
            // Filled in the catch block from the exception stack trace; it stays 0 when the trace
            // carries no line information.
            int lnErrLine = 0;

            try
            {
                // A closed connection stops the export at once; there is nothing to close, so the
                // method only sets the message.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "ERROR: Oops! No server connection available !!!";
                    return null;
                }

                // On a 64-bit operating system a 32-bit process is rejected. On a 32-bit operating
                // system this check is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    bool x64Plat = Environment.Is64BitProcess;
                    if (!x64Plat)
                    {
                        loLdcommon.gcErrormessage = "Application not running in x64 plateform";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                // A blank path falls back to the user temp folder. A null tcFilePath makes Trim
                // throw, which is handled by the outer catch.
                if (tcFilePath.Trim() == "")
                {
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilePath.Trim();
                }

                try
                {
                    // CreateDirectory does nothing when the folder already exists. Any failure,
                    // such as a bad path or denied access, is reported as a missing path, and the
                    // method returns null.
                    var createdDir = Directory.CreateDirectory(lcFilepath);
                }
                catch (System.Exception x)
                {
                    loLdcommon.gcErrormessage = "Hmm...  Something is wrong !!" + " File Path : " + lcFilepath + " " + " does not exist " + " " + "Check with administrator !!!";
                    loLdcommon.WriteToErrorLog("ldexport", x.StackTrace, loLdcommon.gcErrormessage, "", "", lcSqlq);

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                ltblExchangeparams = new DataTable();
                string lcParamq;
                // Builds a quoted argument list for getExchangeparameter, doubling single quotes
                // in the exchange code. For example, A'B becomes 'A''B'. The financial year is
                // inserted as it stands.
                lcParamq = "'BSESIGNONID', '" + tcExchangecode.Replace("'", "''") + "', " + "'" + loLdcommon.gcFinancialyear + "', '03" +
                           "'";

                ltblExchangeparams = loAldeRia.getExchangeparameter(1, 1, lcParamq, "", tcBackend, "TYPE", tcExchangecode, tcExchangeoperation, loLdcommon);
                // getExchangeparameter reports success through gcErrormessage, whose first two
                // characters must be "OK". A message shorter than two characters makes Substring
                // throw, which is handled by the outer catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                ltblDpparam = new DataTable();

                // This table becomes the method's return value. Later, one row per written file is
                // appended to it, holding the file path.
                lcSqlq = "SELECT DESCRIPTION, ITEMACTIVE, ITEMNO,ITEMTYPE,OTHERTABLENAME FROM" +
                " " + "FILEACCT.DP_PARAM WHERE SEGMENT = 'CDSLLIB' AND INSTANCENO = 1 AND ITEMNO = 2 ";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlq, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ltblDpparam);

                ltblFilepath = new DataTable();
                lcSqlq = string.Empty;
                // The filter values are sent as bind variables rather than concatenated into the
                // SQL text.
                lcSqlq += "SELECT DESCRIPTION, ITEMACTIVE, ITEMNO,ITEMTYPE,OTHERTABLENAME FROM FILEACCT.DP_PARAM WHERE SEGMENT = 'EXPORTLIB' AND ITEMNO = 1 ";
                lcSqlq += "AND EXCHANGEOPERATION = :exchangeoperation ";
                lcSqlq += "AND FIRMNUMBER = :firmnumber ";
                lcSqlq += "AND TRUNC(EXECDATE) = :executiondate ";
                lcSqlq += "AND PLEDGORDPID = :pledgordpid ";

                // The range filter is only added for a partial series, and BETWEEN includes both
                // ends. The matching binds are added under the same condition further down, so the
                // SQL text and the parameter list must change together.
                if (tnEntireseries != 1)
                {
                    lcSqlq += "AND TRANSNUMBER BETWEEN :startserialno AND :endserialno ";
                }

                OracleCommand loSelectcmd = loLdcommon.gcConn.CreateCommand();
                loSelectcmd.CommandText = lcSqlq;
                // BindByName matches parameters by name, so the order in which they are added does
                // not have to follow their order in the SQL.
                loSelectcmd.BindByName = true;
                loSelectcmd.Parameters.Add("exchangeoperation", OracleDbType.Varchar2).Value = tcExchangeoperation;
                loSelectcmd.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = Convert.ToString(loLdcommon.gcFirmnumber);
                // Only the date part is bound, to match TRUNC(EXECDATE). Any time of day passed in
                // tdExecutiondate is ignored.
                loSelectcmd.Parameters.Add("executiondate", OracleDbType.Date).Value = tdExecutiondate.Date;
                loSelectcmd.Parameters.Add("pledgordpid", OracleDbType.Varchar2).Value = tcPledgordpid;
                if (tnEntireseries != 1)
                {
                    loSelectcmd.Parameters.Add("startserialno", OracleDbType.Int64).Value = tnStartserialno;
                    loSelectcmd.Parameters.Add("endserialno", OracleDbType.Int64).Value = tnEndserialno;
                }

                loLdcommon.moDataadapter = new OracleDataAdapter(loSelectcmd);
                var rows = loLdcommon.moDataadapter.Fill(ltblFilepath);

                // With no matching rows, no file is created and no history is written.
                if (ltblFilepath.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    loLdcommon.gcErrormessage = "Unable to get File path!!";
                    return null;
                }

                laddonserialnumber = new List<long>();
                latrannumber = new List<long>();
                lanwserialnumber = new List<long>();
                lcpiscompany = string.Empty;
                lnRows = 0;
                lnLoop = 0;

                // Collects addonserial and transnumber into parallel lists, one entry per row and
                // in row order. lcpiscompany is overwritten on each pass, so it ends up holding
                // the last row's CDSLDPID when that row's filetype is 0, or its dpid otherwise.
                // That value is used in every file name and every header.
                while (lnLoop <= ltblFilepath.Rows.Count - 1)
                {
                    laddonserialnumber.Add(Convert.ToInt64(ltblFilepath.Rows[lnLoop]["addonserial"]));
                    latrannumber.Add(Convert.ToInt64(ltblFilepath.Rows[lnLoop]["transnumber"]));

                    lnRows += 1;
                    if (Convert.ToInt16(ltblFilepath.Rows[lnLoop]["filetype"]) == 0)
                    {
                        lcpiscompany = Convert.ToString(ltblFilepath.Rows[lnLoop]["CDSLDPID"]);
                    }
                    else
                    {
                        lcpiscompany = Convert.ToString(ltblFilepath.Rows[lnLoop]["dpid"]);
                    }

                    lnLoop += 1;
                }

                ldrFiledesc = null;

                // lnRows equals the row count here, which is never zero because an empty result
                // has already returned.
                if (lnRows != 0)
                {
                    lcSqlq = string.Empty;
                    ltbladdonserialnumberrange = new DataTable();

                    // serialEnd from the ADDON_SERIALNO row numbered 1 supplies the file number.
                    // This query is read again for each new file.
                    lcSqlq = "SELECT  serialStart, serialEnd FROM " + "FILEACCT.ADDON_SERIALNO WHERE ADDONSERIALNO = 1 ";

                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlq, loLdcommon.gcConn);
                    var rows1 = loLdcommon.moDataadapter.Fill(ltbladdonserialnumberrange);

                    // The header record count starts from the first row's transcount, capped at
                    // 10000. For example, a transcount of 12500 produces the header count 010000.
                    lnRows = Convert.ToInt32(ltblFilepath.Rows[0]["transcount"]);
                    lnadserialno = lnRows;

                    if (lnRows > 10000)
                    {
                        lnadserialno = 10000;
                    }

                    // The file number is zero-padded to five digits, so 37 becomes 00037. A longer
                    // number is kept in full, not cut.
                    lnfileno = Convert.ToInt32(ltbladdonserialnumberrange.Rows[0]["serialEnd"]);
                    lcAddonstartno = lnfileno.ToString().Trim().PadLeft(5, '0');
                    // The file name is the folder, a backslash, the literal 02, the trimmed
                    // lcpiscompany, an underscore, today's date as yyyyMMdd, an underscore and the
                    // padded file number. It has no extension.
                    lcFilename = lcFilepath + "\\02" + lcpiscompany.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + lcAddonstartno;
                    try
                    {
                        // A failed delete only sets gcWarningmessage. Opening the writer follows
                        // regardless.
                        if (File.Exists(lcFilename))
                        {
                            File.Delete(lcFilename);
                        }
                    }
                    catch (System.Exception)
                    {
                        loLdcommon.gcWarningmessage = "Unable to delete file :" + lcFilename + "";
                    }

                    loFilewriter = new StreamWriter(lcFilename);
                    // Records the new file's path as a row of the table returned to the caller.
                    ldrFiledesc = ltblDpparam.NewRow();
                    ldrFiledesc["filepath"] = lcFilename;
                    ltblDpparam.Rows.Add(ldrFiledesc);

                    // The header joins characters 2 to 7 of lcpiscompany, the literal 02, the
                    // six-digit count, the five-digit file number and today's date. If
                    // lcpiscompany is shorter than eight characters, Substring throws and the
                    // outer catch handles it.
                    lcaddonendno = lnadserialno.ToString().Trim().PadLeft(6, '0');
                    if (tnDirectexport == 0)
                    {
                        loFilewriter.WriteLine(lcpiscompany.Substring(2, 6) + "02" + lcaddonendno + lcAddonstartno + DateTime.Now.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        loFilewriter.Write(lcpiscompany.Substring(2, 6) + "02" + lcaddonendno + lcAddonstartno + DateTime.Now.ToString("yyyyMMdd") + "\n");
                    }

                    // lnFilecnt is the total number of rows across all files. lnRrings counts
                    // records written across all files and is not reset when a new file starts.
                    // Both values are passed to every setUserImportFilesstat call.
                    int lnFilecnt, lnRrings;
                    lnFilecnt = ltblFilepath.Rows.Count;
                    lnRrings = 0;
                    int lnlastfiletype;
                    int lnbatchcount;
                    // Starting at -1 means the first row never triggers a file switch.
                    lnlastfiletype = -1;
                    lnbatchcount = 0;

                    for (i = 0; i <= ltblFilepath.Rows.Count - 1; i++)
                    {
                        // A new file starts when the filetype differs from the previous row, or
                        // after 10000 records in the current file. For example, rows with
                        // filetypes 0, 0, 1 switch files before the third row.
                        if ((lnlastfiletype != -1 && lnlastfiletype != Convert.ToInt16(ltblFilepath.Rows[i]["filetype"])) || lnbatchcount == 10000)
                        {
                            // The writer is closed before the stats call so that the file length
                            // and last write time read from disk are final.
                            if (loFilewriter != null) loFilewriter.Close();
                            string SSS = loLdcommon.setUserImportFilesstat(tdExecutiondate, "PLEDGE", lcFilename, tcExchangecode, "", 0, lnFilecnt, lnRrings, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));

                            lcSqlq = string.Empty;
                            ltbladdonserialnumberrange = new DataTable();
                            lcSqlq = "SELECT  serialStart, serialEnd FROM " + "FILEACCT.ADDON_SERIALNO WHERE ADDONSERIALNO = 1 ";

                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlq, loLdcommon.gcConn);
                            int rows2 = loLdcommon.moDataadapter.Fill(ltbladdonserialnumberrange);
                            // The next file number comes from rereading serialEnd. This method
                            // does not change that value itself.
                            lnfileno = Convert.ToInt32(ltbladdonserialnumberrange.Rows[0]["serialEnd"]);
                            lcAddonstartno = lnfileno.ToString().Trim().PadLeft(5, '0');
                            lcFilename = lcFilepath + "\\02" + lcpiscompany.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + lcAddonstartno;
                            try
                            {
                                if (File.Exists(lcFilename))
                                {
                                    File.Delete(lcFilename);
                                }
                            }
                            catch (System.Exception)
                            {
                                loLdcommon.gcWarningmessage = "Unable to delete file :" + lcFilename + "";
                            }

                            loFilewriter = new StreamWriter(lcFilename);
                            ldrFiledesc = ltblDpparam.NewRow();
                            ldrFiledesc["filepath"] = lcFilename;
                            ltblDpparam.Rows.Add(ldrFiledesc);

                            // Subtracting the records already written leaves the remaining count
                            // for the same filetype. For a transcount of 25000, the first header
                            // shows 010000. After the first switch lnRows is 15000, so the header
                            // shows 000000. After the second switch lnRows is 5000, so the header
                            // shows 005000.
                            lnRows -= lnbatchcount;
                            lnbatchcount = 0;
                            // When the filetype changes, the count is taken from the new row's
                            // transcount. Any value above 10000 is written as 000000 rather than
                            // being capped.
                            if (lnlastfiletype != Convert.ToInt16(ltblFilepath.Rows[i]["filetype"]))
                            {
                                lnRows = Convert.ToInt32(ltblFilepath.Rows[i]["transcount"]);
                                if (Convert.ToInt32(ltblFilepath.Rows[i]["transcount"]) > 10000)
                                {

                                    lcaddonendno = "000000".PadLeft(6, '0');
                                }
                                else
                                {
                                    lcaddonendno = Convert.ToInt32(ltblFilepath.Rows[i]["transcount"]).ToString().Trim().PadLeft(6, '0');
                                }
                            }
                            else if (lnRows > 10000)
                            {
                                lcaddonendno = "000000".PadLeft(6, '0');

                            }
                            else
                            {
                                lcaddonendno = lnRows.ToString().Trim().PadLeft(6, '0');
                            }

                            if (tnDirectexport == 0)
                            {
                                loFilewriter.WriteLine(lcpiscompany.Substring(2, 6) + "02" + lcaddonendno + lcAddonstartno + DateTime.Now.ToString("yyyyMMdd"));
                            }
                            else
                            {
                                loFilewriter.Write(lcpiscompany.Substring(2, 6) + "02" + lcaddonendno + lcAddonstartno + DateTime.Now.ToString("yyyyMMdd") + "\n");
                            }
                        }

                        // Remembers this row's filetype so the next iteration can detect a change.
                        lnlastfiletype = Convert.ToInt16(ltblFilepath.Rows[i]["filetype"]);
                        // Quantity is formatted as a 13-digit zero-padded number with no decimal
                        // places kept. For example, 150 becomes 0000000000150.
                        lcIsintype = string.Format("{0:0000000000000}", Convert.ToDouble(ltblFilepath.Rows[i]["quantity"])).Trim();
                        // Adds the current file number once per written row. This keeps
                        // lanwserialnumber the same length and order as the other two lists, and
                        // it is later bound as UNIQPARAM.
                        lanwserialnumber.Add(Convert.ToInt64(lcAddonstartno));
                        // The row's own execdate and the tdExecutiondate parameter are both
                        // written into each record, as separate fields.
                        tdExecdate = Convert.ToDateTime(ltblFilepath.Rows[i]["execdate"]);
                        // Fields are joined with the literal 02. For filetype 0, an extra IP
                        // segment is written, followed by either seven zeros or 02, depending on
                        // whether othercharges is zero. Remarks are wrapped in double quotes. The
                        // time uses the hhmm format, which is a 12-hour clock.
                        if (tnDirectexport == 0)
                        {
                            loFilewriter.WriteLine("02" + Convert.ToString(ltblFilepath.Rows[i]["cdsldpid"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["dpid"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["clientid"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["CDSLDPID"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["CDSLCLIENTID"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["isintype"]) + "02" + lcIsintype + "02" + Convert.ToString(ltblFilepath.Rows[i]["pledgno"]) + "02" + tdExecdate.ToString("yyyyMMdd") + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + tdExecutiondate.ToString("yyyyMMdd") + "02" + DateTime.Now.ToString("hhmm") + "02" + (Convert.ToInt16(ltblFilepath.Rows[i]["filetype"]) == 0 ? "IP" + (Convert.ToInt64(ltblFilepath.Rows[i]["othercharges"]) == 0 ? "0000000" : "02") + "02" : "") + "\"" + Convert.ToString(ltblFilepath.Rows[i]["remarks"]) + "\"" + "02" + Convert.ToString(ltblFilepath.Rows[i]["flags"]).Trim() + "0000000000000000000000000000000000000002" + Convert.ToString(ltblFilepath.Rows[i]["DESCRIPTION"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["narration"]) + "02" + (Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]) == "CP 7.4" ? Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]).Trim() : Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]).Trim()) + "02" + Convert.ToString(ltblExchangeparams.Rows[0]["BROKERNO"]).Trim() + "02" + (Convert.ToInt64(ltblFilepath.Rows[i]["othercharges"]) == 0 ? "" : "" + Convert.ToString(ltblFilepath.Rows[i]["othercharges"]) + ""));
                        }
                        else
                        {
                            // In direct export, filetype 0 rows use the long layout, but without
                            // quotes around remarks and without the IP segment. Other filetypes
                            // end right after the time field with a trailing 02.
                            if (Convert.ToInt16(ltblFilepath.Rows[i]["filetype"]) == 0)
                            {
                                loFilewriter.Write("02" + Convert.ToString(ltblFilepath.Rows[i]["cdsldpid"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["dpid"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["clientid"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["CDSLDPID"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["CDSLCLIENTID"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["isintype"]) + "02" + lcIsintype + "02" + Convert.ToString(ltblFilepath.Rows[i]["pledgno"]) + "02" + tdExecdate.ToString("yyyyMMdd") + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + tdExecutiondate.ToString("yyyyMMdd") + "02" + DateTime.Now.ToString("hhmm") + "02" + (Convert.ToInt64(ltblFilepath.Rows[i]["othercharges"]) == 0 ? "0000000" : "02") + "02" + Convert.ToString(ltblFilepath.Rows[i]["remarks"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["flags"]).Trim() + "0000000000000000000000000000000000000002" + Convert.ToString(ltblFilepath.Rows[i]["DESCRIPTION"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["narration"]) + "02" + (Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]) == "CP 7.4" ? Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]).Trim() : Convert.ToString(ltblExchangeparams.Rows[0]["PROGRAMVERSION"]).Trim()) + "02" + Convert.ToString(ltblExchangeparams.Rows[0]["BROKERNO"]).Trim() + "02" + (Convert.ToInt64(ltblFilepath.Rows[i]["othercharges"]) == 0 ? "" : "" + Convert.ToString(ltblFilepath.Rows[i]["othercharges"]) + "") + "\n");
                            }
                            else
                            {
                                loFilewriter.Write("02" + Convert.ToString(ltblFilepath.Rows[i]["cdsldpid"]) + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["dpid"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["clientid"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["CDSLDPID"]).Trim() + Convert.ToString(ltblFilepath.Rows[i]["CDSLCLIENTID"]).Trim() + "02" + Convert.ToString(ltblFilepath.Rows[i]["isintype"]) + "02" + lcIsintype + "02" + Convert.ToString(ltblFilepath.Rows[i]["pledgno"]) + "02" + tdExecdate.ToString("yyyyMMdd") + "02" + Convert.ToString(ltblFilepath.Rows[i]["transnumber"]).Trim() + "02" + tdExecutiondate.ToString("yyyyMMdd") + "02" + DateTime.Now.ToString("hhmm") + "02\n");
                            }
                        }

                        // Both counters advance only after the record has been written.
                        // lnbatchcount drives the 10000-record file switch.
                        lnRrings += 1;
                        lnbatchcount += 1;
                    }

                    // Closes the last open file and registers it the same way as files closed
                    // during the loop.
                    if (loFilewriter != null)
                    {
                        loFilewriter.Close();
                        string SSS = loLdcommon.setUserImportFilesstat(tdExecutiondate, "PLEDGE", lcFilename, tcExchangecode, "", 0, lnFilecnt, lnRrings, new FileInfo(lcFilename).Length, File.GetLastWriteTime(lcFilename));
                    }

                    loLdcommon.gcErrormessage = "OK";
                }

                // There is one list entry per selected row, so this block runs whenever any row
                // was exported. The INSERT and the DELETE share one transaction, so they either
                // commit together or roll back together in the catch.
                if (laddonserialnumber.Count > 0)
                {
                    loOratran = loLdcommon.gcConn.BeginTransaction();
                    loOracmd.Transaction = loOratran;
                    loOracmd.BindByName = true;
                    // These parameter objects are created once and added again to each command
                    // after Parameters.Clear.
                    addonserial = new OracleParameter("addonserial", OracleDbType.NChar);
                    atransnumber = new OracleParameter("atransnumber", OracleDbType.NChar);
                    aanwserialnumber = new OracleParameter("aanwserialnumber", OracleDbType.NChar);
                    OracleParameter auserid = new OracleParameter("auserid", OracleDbType.Varchar2);
                    OracleParameter afirmnumber = new OracleParameter("afirmnumber", OracleDbType.Varchar2);

                    // Array binding needs every bound parameter to supply ArrayBindCount values.
                    // The user id and firm number are therefore repeated once per element.
                    string[] laUserid = new string[laddonserialnumber.Count];
                    string[] laFirmnumber = new string[laddonserialnumber.Count];
                    for (int lnIdx = 0; lnIdx < laddonserialnumber.Count; lnIdx++)
                    {
                        laUserid[lnIdx] = loLdcommon.gcUserid;
                        laFirmnumber[lnIdx] = Convert.ToString(loLdcommon.gcFirmnumber);
                    }

                    // For each array element, this copies the RDT_ROWCOLOR_HAPY rows matching that
                    // element's file number, user and firm, and inserts them with that element's
                    // addon serial and transaction number. The :auserid parameter is bound twice
                    // by name. PICCODE takes CDSLDPID when FILETYPE is 0 and DPID otherwise.
                    lcSqlq = "INSERT INTO " + "FILEACCT.ADDON_EXPORT_HISTORY(ADDONSERIALNO,TRANSNUMBER";

                    lcSqlq = lcSqlq + ",SERIESNO,BATCHNO,BATCHTYPE,ADDONNUMBER,ADDONTYPE,SAVEDATE,COMPLETEDATE,EXPORTDATE ";
                    lcSqlq = lcSqlq + ",USERID,FIRMNUMBER,MACHINEID,PICCODE) ";
                    lcSqlq = lcSqlq + "SELECT :addonserial, :atransnumber,1,FILENO,(BACKUP+FILETYPE)BATCHTYPE,'',:auserid,";
                    lcSqlq = lcSqlq + "0,0, " + "SYSDATE, SYSDATE, ";
                    lcSqlq = lcSqlq + ":auserid,:afirmnumber,'', ";
                    lcSqlq = lcSqlq + "CASE WHEN FILETYPE = 0 THEN CDSLDPID ELSE DPID END PICCODE ";
                    lcSqlq = lcSqlq + " FROM POCABINET.RDT_ROWCOLOR_HAPY WHERE UNIQPARAM = :aanwserialnumber AND USERID = :auserid AND FIRMNUMBER = :afirmnumber ";
                    lcSqlq = lcSqlq + "ORDER BY DPID,FILETYPE,CDSLDPID,TRANSNUMBER";

                    loOracmd.CommandText = lcSqlq;
                    // ArrayBindCount makes ExecuteNonQuery run the statement once per list element
                    // in a single call. lnRet receives the total number of affected rows.
                    loOracmd.ArrayBindCount = Convert.ToInt32(laddonserialnumber.Count);
                    loOracmd.Parameters.Clear();

                    loOracmd.Parameters.Add(aanwserialnumber).Value = lanwserialnumber.ToArray();
                    loOracmd.Parameters.Add(addonserial).Value = laddonserialnumber.ToArray();
                    loOracmd.Parameters.Add(atransnumber).Value = latrannumber.ToArray();
                    loOracmd.Parameters.Add(auserid).Value = laUserid;
                    loOracmd.Parameters.Add(afirmnumber).Value = laFirmnumber;
                    int lnRet;
                    lnRet = loOracmd.ExecuteNonQuery();

                    // Removes the staging rows for each bound file number, user and firm, using
                    // the same array binding as the insert.
                    lcSqlq = "DELETE POCABINET.RDT_ROWCOLOR_HAPY";
                    lcSqlq = lcSqlq + " WHERE UNIQPARAM = :aanwserialnumber AND USERID = :auserid AND FIRMNUMBER = :afirmnumber ";
                    loOracmd.CommandText = lcSqlq;
                    loOracmd.ArrayBindCount = Convert.ToInt32(laddonserialnumber.Count);
                    loOracmd.Parameters.Clear();

                    loOracmd.Parameters.Add(aanwserialnumber).Value = lanwserialnumber.ToArray();
                    loOracmd.Parameters.Add(addonserial).Value = laddonserialnumber.ToArray();
                    loOracmd.Parameters.Add(atransnumber).Value = latrannumber.ToArray();
                    loOracmd.Parameters.Add(auserid).Value = laUserid;
                    loOracmd.Parameters.Add(afirmnumber).Value = laFirmnumber;

                    loOracmd.ExecuteNonQuery();
                }

                // The transaction exists only when history rows were written, so the insert and
                // delete are committed together here.
                if (loOratran != null)
                {
                    loOratran.Commit();
                }

                // The message is set to OK again for the path where no file was written. The out
                // table exposes the selected rows, and the return value lists the written files.
                loLdcommon.gcErrormessage = "OK";
                tblOutExportpledge = ltblFilepath;
                return ltblDpparam;
            }
            catch (System.Exception x)
            {
                lnErrLine = 0;
                if (Regex.IsMatch(x.StackTrace, @":line [0-9]+$"))
                {
                    if (Regex.Match(x.StackTrace, @":line [0-9]+$").Index > 0)
                    {
                        int.TryParse(Regex.Match(x.StackTrace, @":line (\d+)").Groups[1].Value, out lnErrLine);
                    }
                }
                // The logged SQL is whatever lcSqlq held when the exception was thrown.
                loLdcommon.gcErrormessage = "Oops! Something is wrong !!" + x.Message + System.Environment.NewLine + " Execution Failed " + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ERLINE " + lnErrLine;
                loLdcommon.WriteToErrorLog("ldexport", x.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlq);
                // A rollback only undoes the history insert and delete. Files already written stay
                // on disk.
                if (loOratran != null)
                {
                    loOratran.Rollback();
                }

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Closes a file left open mid-write so its handle is released before returning
                // null.
                if (loFilewriter != null)
                {
                    loFilewriter.Close();
                }

                return null;
            }
        }
    }
}
