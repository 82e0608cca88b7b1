/*
 * Exports investor accounts whose managing branch differs from their default branch and which show
 * switch activity in a date range, as a pipe-delimited file plus the filled table. One method
 * checks the shared connection and process bitness, builds an Oracle query with bound firm
 * parameters, fills a table through the shared adapter, writes the rows to a dated file and
 * records file statistics. It returns null with tcProductfile set to null on any failure, leaving
 * the reason in gcErrormessage. The shared connection is closed on every path after the opening
 * state check.
 */
using System;

namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {
        public System.Data.DataTable Investorbranchchange(string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, System.DateTime tdStartdate, System.DateTime tdEnddate, int tnInvestorclient)
        {
            // The connection must already be open when this is called; nothing here opens it.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection is not open";
                tcProductfile = null;
                return null;
            }
            // Only a 32-bit process on a 64-bit OS is rejected; a 32-bit OS, or 64-bit on both,
            // continues.
            if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "X64 ADD ON CAN PUT AS LOAD ON 64BIT OUTPUT DIRECTORY";
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                tcProductfile = null;
                return null;
            }

            // StreamWriter and file variables
            System.IO.StreamWriter loFile = null;

            // parameters and settings
            var lcSqlstatement = string.Empty;
            System.Data.DataTable ldttest;
            System.Int64 lnTotalrecords;
            System.Int64 lnTotalbytes = 0;
            try
            {
                string lcFilepath;

                // A blank or whitespace-only path falls back to the user's temp directory.
                if (tcFilepath.Trim() == "")
                    lcFilepath = System.IO.Path.GetTempPath();
                else
                    lcFilepath = tcFilepath.Trim();

                // check if directory is exist
                if (!System.IO.Directory.Exists(lcFilepath))
                {
                    try
                    {
                        System.IO.DirectoryInfo iDirInfo = System.IO.Directory.CreateDirectory(lcFilepath);
                    }
                    catch (Exception ex)
                    {
                        //  log error
                        loLdcommon.gcErrormessage = "Creating Local Data Directory " + lcFilepath + " Failed. Please Contact Soltevel Support.";
                        // The SQL text is still empty at this point, so the log gets an empty
                        // statement.
                        loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", "|", lcSqlstatement);
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        tcProductfile = null;

                        return null;
                    }
                }


                //
                // here code start
                //

                var lcFileName = string.Empty;
                // The flag picks the file prefix, and later the header line, the mtch_tradenoc
                // filter and the statistics tag. The name is userid plus the current date, so a
                // second run on the same day by the same user overwrites the file.
                if (tlPriderenfile)
                    lcFileName = lcFilepath + @"\CTCLCLIENTUPDATED" + loLdcommon.gcUserid.Trim() + @"" + DateTime.Now.ToString("MMM-dd-yyyy") + ".csv";
                else
                    lcFileName = lcFilepath + @"\CTCLactivitiesupdated" + loLdcommon.gcUserid.Trim() + @"" + DateTime.Now.ToString("MMM-dd-yyyy") + ".csv";

                ldttest = new System.Data.DataTable();

                // firm list for the IN clauses: default firms or bound values from the filter
                var loFirmparams = new System.Collections.Generic.List<Oracle.ManagedDataAccess.Client.OracleParameter>();
                string lcFirmlist;
                // With no filter the session's firm is bound as :firm0.
                if (string.IsNullOrEmpty(tcFirmfilter))
                {
                    lcFirmlist = ":firm0";
                    loFirmparams.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firm0", loLdcommon.gcFirmnumber));
                }
                else
                {
                    // Quotes are stripped before splitting, so "'A', 'B'" gives A and B, bound as
                    // :firm0 and :firm1, and the list becomes ":firm0,:firm1". An empty entry, as
                    // from a trailing comma, is still bound as an empty value.
                    var laFirms = tcFirmfilter.Replace("'", "").Split(',');
                    var laFirmnames = new System.Collections.Generic.List<string>();
                    for (int j = 0; j < laFirms.Length; j++)
                    {
                        laFirmnames.Add(":firm" + j);
                        loFirmparams.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firm" + j, laFirms[j].Trim()));
                    }
                    lcFirmlist = string.Join(",", laFirmnames);
                }

                lcSqlstatement += "SELECT DISTINCT l$investor.rectype, l$investor.acctno, icustno, acctname, branchc, branchm, idefbranch, ";
                lcSqlstatement += "       (select max(l$switch.upd_date) ";
                lcSqlstatement += "        from l$switch ";
                // The nested max reads the latest audit date of rectype 0 for the account within
                // the firms and dates, so last_switch is the latest switch on or after that date,
                // or null when none exists.
                lcSqlstatement += "        where l$switch.acctno=l$investor.acctno and l$switch.upd_date>= (select max(l$auditlog.upd_date) from l$auditlog where l$auditlog.acctno=l$investor.acctno and l$auditlog.rectype=0 and ";

                lcSqlstatement = lcSqlstatement + "(l$auditlog.firmno in (" + lcFirmlist + ")) ";

                // The column is truncated to the day, so both ends of the range are inclusive
                // whole days.
                lcSqlstatement = lcSqlstatement + " and trunc(upd_date) >= TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy") + "', 'MM/DD/YYYY') ";
                lcSqlstatement = lcSqlstatement + " and trunc(upd_date) <= TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy") + "', 'MM/DD/YYYY') ";
                lcSqlstatement += ")) last_switch ";
                lcSqlstatement += " FROM l$investor, l$account ";
                lcSqlstatement += " where (l$investor.acctno=l$account.acctno) ";
                lcSqlstatement += " and (l$investor.rectype=l$account.rectype) ";
                lcSqlstatement += " and (l$investor.firmno=l$account.firmno) ";
                // Only accounts whose managing branch differs from the default branch are kept.
                lcSqlstatement += " and branchm!=idefbranch ";
                lcSqlstatement += " and deceased != 1 ";
                lcSqlstatement += " and l$investor.acctno in ";
                // The account must have a rectype 0 audit entry and also a switch in the date
                // range for these firms.
                lcSqlstatement += "   (select l$auditlog.acctno from l$auditlog where ";

                lcSqlstatement = lcSqlstatement + "(l$auditlog.firmno in (" + lcFirmlist + ")) ";

                lcSqlstatement += " and l$auditlog.rectype = 0 ";
                lcSqlstatement += " and l$auditlog.acctno in ";
                lcSqlstatement += "   (select l$switch.acctno from l$switch where ";

                lcSqlstatement = lcSqlstatement + "(l$switch.firmno in (" + lcFirmlist + ")) ";

                lcSqlstatement = lcSqlstatement + " and trunc(upd_date) >= TO_DATE('" + tdStartdate.ToString("MM/dd/yyyy") + "', 'MM/DD/YYYY') ";
                lcSqlstatement = lcSqlstatement + " and trunc(upd_date) <= TO_DATE('" + tdEnddate.ToString("MM/dd/yyyy") + "', 'MM/DD/YYYY') ";
                lcSqlstatement += ")) ";
                lcSqlstatement += " and ";

                lcSqlstatement = lcSqlstatement + "(l$investor.firmno in (" + lcFirmlist + ")) ";

                lcSqlstatement += " and l$account.acctno is not null ";
                lcSqlstatement += " and ";

                lcSqlstatement = lcSqlstatement + "(l$account.firmno in (" + lcFirmlist + ")) ";

                lcSqlstatement += " and inactive = 0 ";

                // A value of 1 limits rows to rectype 0; any other value also takes rectype 7.
                if (tnInvestorclient == 1)
                    lcSqlstatement += " and l$investor.rectype in (0) ";
                else
                    lcSqlstatement += " and l$investor.rectype in (0,7) ";

                // check if the file requirement is First file / second file sending
                if (tlPriderenfile)
                    lcSqlstatement += " and l$account.mtch_tradenoc in ('-1') ";
                else
                    lcSqlstatement += " and l$account.mtch_tradenoc != '-1' ";

                lcSqlstatement += " order by icustno, ";
                lcSqlstatement += "l$investor.rectype ";

                //
                // here code End
                //

                var loCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(lcSqlstatement, loLdcommon.gcConn);
                // Binding by name lets the same :firmN names appear in all four IN clauses while
                // each parameter is added only once.
                loCommand.BindByName = true;
                foreach (var loFirmparam in loFirmparams)
                    loCommand.Parameters.Add(loFirmparam);
                // The adapter is stored on the shared object, so a later call replaces it.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loCommand);

                // fill it to data table
                loLdcommon.moDataadapter.Fill(ldttest);
                // The file is opened only after the query has succeeded, so a query failure leaves
                // no new file.
                loFile = new System.IO.StreamWriter(lcFileName);
                if (tlPriderenfile){
                    // The header line is not counted in lnTotalrecords or lnTotalbytes.
                    loFile.WriteLine("icustno");
                }
                lnTotalrecords = ldttest.Rows.Count;
                lnTotalbytes = 0;
                for (int i = 0, loopTo = ldttest.Rows.Count - 1; i <= loopTo; i++)
                {
                    // Each line holds customer number, account number, name and branchc with a
                    // trailing pipe, for example "123|456|SMITH|01|". DBNull values become empty
                    // fields.
                    loFile.WriteLine(Convert.ToString(ldttest.Rows[i]["icustno"]).Trim()
                        + "|" + Convert.ToString(ldttest.Rows[i]["acctno"]).Trim()
                        + "|" + Convert.ToString(ldttest.Rows[i]["acctname"]).Trim()
                        + "|" + Convert.ToString(ldttest.Rows[i]["branchc"]).Trim()
                        + "|");
                    // This adds one per line written, so it ends equal to the row count.
                    lnTotalbytes += 1;
                }
                // Closing here flushes the writer before the length and write time below are read;
                // otherwise buffered data would be missing from the reported size.
                if (loFile != null)
                    loFile.Close();

                tcProductfile = lcFileName;

                if (tlPriderenfile) {
                    // The two calls differ only in the tag string; the file name and version are
                    // joined with a pipe into one field.
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "alderia-now-prideren", lcFileName.Trim() + "|" + tcVersionnumber.Trim(), "|", "|", 0, lnTotalrecords, lnTotalbytes, new System.IO.FileInfo(lcFileName).Length, System.IO.File.GetLastWriteTime(lcFileName));
                } else {
                    var lcFilestatus = loLdcommon.setUserImportFilesstat(DateTime.Now, "alderia-now-prideren-csv", lcFileName.Trim() + "|" + tcVersionnumber.Trim(), "|", "|", 0, lnTotalrecords, lnTotalbytes, new System.IO.FileInfo(lcFileName).Length, System.IO.File.GetLastWriteTime(lcFileName));
                }

                // The row count reported here excludes the header line.
                loLdcommon.gcErrormessage = "Successfully Completed. Row Count : " + ldttest.Rows.Count.ToString();

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return ldttest;
            }
            catch (Exception ex)
            {
                // The line number stays 0 unless the stack trace has ":line" followed by
                // whitespace and a word character after the start of the text.
                int line = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line+\s\w"))
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line+\s\w").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6), @"^\d+").Value, out line);

                // close connections
                loLdcommon.gcErrormessage = "ERRORS: " + ex.Message + System.Environment.NewLine + "IN MODULE :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " @Line:" + line;
                // Unlike the directory failure log, this one passes the firm, the user and
                // whatever SQL had been built so far.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstatement);
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // The writer is closed here too, so a failure while writing rows does not leave
                // the file open.
                if (loFile != null)
                    loFile.Close();
                tcProductfile = null;

                return null;
            }
        }
    }
}
