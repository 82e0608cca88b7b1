/*
 * Exports one firm's combined RMS limits to a semicolon-separated .csv file and returns the rows
 * it read. The method first requires an open connection and, on a 64-bit OS, a 64-bit process. It
 * then resolves or creates the output folder and runs two Oracle queries through the adapter and
 * connection held on loLdcommon. Rows of the first query are written in a line layout chosen by
 * tnAngleselection, a statistics record is stored through setUserImportFilesstat, and the
 * connection is closed. On failure gcErrormessage is set, tcProductfile is null and the method
 * returns null.
 */
using System;

namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {
        /// <summary>
        /// tlPriderenfile decides the file name prefix, the row filter, whether a header is written
        /// and the statistics type. tnUserdefined8 filters rows and controls the loss column.
        /// tnAngleselection picks the line layout. On success tcProductfile receives the full path
        /// of the written file.
        /// </summary>
        public System.Data.DataTable RMSlimitscombinedlimits(string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, out string tcProductfile, string tcVersionnumber, bool tlPriderenfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnBranchcode, int tnUserdefined8, int tnAngleselection)
        {
            // An open connection is a precondition. When it is not open, the method returns here
            // before touching the file system and leaves the connection as it is.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database is closed";
                tcProductfile = null;
                return null;
            }
            // SCR917499
            if (Environment.Is64BitOperatingSystem)
            {
                // Only a 64-bit process may export on a 64-bit OS, while a 32-bit OS passes this
                // check. The connection is closed before returning, so the caller must reopen it.
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Export operations must run in 64 bit mode";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tcProductfile = null;
                    return null;
                }
            }
            System.IO.StreamWriter OutputFile = null;
            string lcCmd = string.Empty;
            try
            {
                string lcFullpath;
                // SCR858362 check if path is valid	
                if (tcFilepath.Trim() == "")
                {
                    // SCR858369 if client library goes back to windows temp
                    lcFullpath = System.IO.Path.GetTempPath();
                }
                else
                {
                    // The folder is joined to the file name by plain concatenation, so a
                    // caller-supplied path needs its own trailing separator. GetTempPath already
                    // ends with one.
                    lcFullpath = tcFilepath.Trim();
                }
                if (!System.IO.Directory.Exists(lcFullpath))
                {
                    try
                    {
                        // CreateDirectory also creates any missing parent folders.
                        System.IO.DirectoryInfo DirectoryInfo = System.IO.Directory.CreateDirectory(lcFullpath);
                    }
                    catch (System.Exception ex)
                    {
                        string laErrLinenum = string.Empty;
                        if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [0-9]{1,}"))// SCR 858362 include linenumbers in error
                        {
                            if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]{1,}").Index > 0)
                            {
                                string lcErrline = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                            }

                        }
                        // lcCmd is still empty at this point, so the error log gets the stack
                        // trace and message but no SQL text.
                        loLdcommon.gcErrormessage = "Error trying to create " + lcFullpath + " to host generated requested files. Exiting export... ";
                        loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", ";", lcCmd);

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();

                        }
                        tcProductfile = null;
                        return null;
                    }
                }

                string lcCuskey = string.Empty;
                string lcFilename; // SCR851667 change Filename to tcProductfile
                if (tlPriderenfile)
                {
                    // The timestamp has one-second resolution. A user id " ab " gives a name such
                    // as LS2_ab_yyyy_MM_dd_HH_mm_ss.csv inside lcFullpath.
                    lcFilename = lcFullpath + @"LS2_" + loLdcommon.gcUserid.Trim() + "_" + System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv";
                }
                else
                {
                    lcFilename = lcFullpath + @"RMSL_" + loLdcommon.gcUserid.Trim() + "_" + System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv";
                }

                System.Data.DataTable RMSlimitscombinedlimitsDataTable = new System.Data.DataTable();

                // Single quotes are doubled so the firm number can sit inside the SQL string
                // literals below, and a null firm number becomes an empty string.
                string lcFirmnumber = (loLdcommon.gcFirmnumber ?? string.Empty).Replace("'", "''");
                lcCmd = string.Empty;
                lcCmd = lcCmd + "select   ";
                lcCmd = lcCmd + "   chandisc as CUST_NUMBR ";
                lcCmd = lcCmd + "  ,to_char(branchcode) as PLAN_BRNCH ";
                lcCmd = lcCmd + "  ,fm.tcompno as FIRM_NUMBR ";
                lcCmd = lcCmd + "  ,to_char(sysdate, 'yyyy/mm/dd') as EFCT_DT ";
                lcCmd = lcCmd + "  ,m.tacctno  ";
                lcCmd = lcCmd + "  ,'STK' as ACCT_TYPE ";
                lcCmd = lcCmd + "  ,'RMS' as PLAN_ACCT_TYPE ";
                lcCmd = lcCmd + "  ,m.tsubacctno ";
                lcCmd = lcCmd + "  ,m.tsessiono ";
                lcCmd = lcCmd + "  ,cd.texchcd ";
                lcCmd = lcCmd + "  ,cd.tcurrcd ";
                lcCmd = lcCmd + "  ,cd.tsecno ";
                lcCmd = lcCmd + "  ,cd.tunitcd ";
                lcCmd = lcCmd + "  ,isu.tisuercd as isuer ";
                lcCmd = lcCmd + "  ,isu.tregstrcustid as db ";
                // The summed accumulated gross exposure is used when positive, otherwise the
                // summed gross limit. For example, exposures summing to 0 with gross limits 500
                // and 300 give 800.
                lcCmd = lcCmd + "  ,(case when sum(m.ttaccumgrossexpos) > 0 then sum(m.ttaccumgrossexpos) else sum(m.tgrosslimit)  end) AS LIMIT_VALUE ";
                lcCmd = lcCmd + "  ,m.ttrecuraccumnetexp AS NET_EXPOS ";
                lcCmd = lcCmd + "  ,'USD' as LMT_CRCY_CD ";
                lcCmd = lcCmd + "  ,'0' as DELETE_IND ";
                // tnUserdefined8 is inlined as a number, so the CASE compares two constants. For
                // 12238 the column is the TTRCLXC total from rmsloss2 for the row's branch and
                // user, otherwise 0.
                lcCmd = lcCmd + "   ,(case when " + tnUserdefined8 + " = 12238 then (Select SUM(TTRCLXC) from rmsloss2 R1 where R1.tbranchcode=m.tbranchcode and R1.tuserno=m.tuserno) else 0 end)  AS XCSPRD_LOSS_AMT ";
                lcCmd = lcCmd + "   ,to_char(max(m.ttlstupdatedt), 'yyyy/mm/dd HH:mi:ss') as UPDT ";
                lcCmd = lcCmd + "  from xvfm fm, ";
                lcCmd = lcCmd + "       xrmsuserrmslimits m , ";
                lcCmd = lcCmd + "       xrmssubaccounts s , ";
                lcCmd = lcCmd + "       currrkdesc cd , xchan c, xisu isu ";
                // Only firms with trmsflag '1' qualify. Limits are joined to STK subaccounts on
                // firm, user, branch, account and subaccount, then to currrkdesc on exchange,
                // security, currency and the subaccount's unit code, then to the issuer.
                lcCmd = lcCmd + " where fm.trmsflag='1'";
                // SCR851178
                lcCmd = lcCmd + "  and m.tfirmno = fm.tfirmno  ";
                lcCmd = lcCmd + "  and m.tfirmno = s.tfirmno  ";
                lcCmd = lcCmd + "  and m.tuserno = s.tuserno  ";
                lcCmd = lcCmd + "  and m.tbranchcode = s.tbranchcode  ";
                lcCmd = lcCmd + "  and m.tuserno = s.tuserno  ";
                lcCmd = lcCmd + "  and m.tbranchcode = s.tbranchcode  ";
                lcCmd = lcCmd + "  and s.tsubacctno = m.tsubacctno  ";
                lcCmd = lcCmd + "  and s.tacctno = m.tacctno  ";
                lcCmd = lcCmd + "  and s.tasstype = 'STK' ";
                lcCmd = lcCmd + "  and cd.texchcd = m.texchcd  ";
                lcCmd = lcCmd + "  and cd.tsecno  = m.tsecno ";
                lcCmd = lcCmd + "  and cd.tcurrcd = m.tcurrcd ";
                lcCmd = lcCmd + "  and cd.tunitcd = s.tunitcd ";
                lcCmd = lcCmd + "  and isu.tisuercd = cd.tissuercd ";
                lcCmd = lcCmd + "  and m.tfirmno = '" + lcFirmnumber + "' ";
                lcCmd = lcCmd + "  and m.tfirmno = fm.tfirmno ";
                // The number is compared as a quoted string literal.
                lcCmd = lcCmd + "  and m.tuserdefined8 = '" + tnUserdefined8 + "' ";
                lcCmd = lcCmd + "  and s.tfirmno = '" + lcFirmnumber + "' ";
                // The two layouts select different rows. The Prideren file keeps subaccounts with
                // limits enabled, and the other file keeps only positive gross limits.
                if (tlPriderenfile)
                {
                    // check limits are enabled either by Account or User Level
                    lcCmd = lcCmd + "  and s.TLIMITS = '1'";
                }
                else
                {
                    // Here rows with a zero or negative gross limit are dropped before grouping.
                    lcCmd = lcCmd + "  and m.tgrosslimit > 0 ";
                }
                // lcCuskey is empty here, so this appends nothing.
                lcCmd = lcCmd + lcCuskey;
                // Every non-aggregated select column must appear here. Grouping on
                // ttrecuraccumnetexp keeps rows with different net exposure apart, and UPDT takes
                // the latest update time within each group.
                lcCmd = lcCmd + "  group by cd.temeditorderlmt, cd.texchcd, cd.tissuercd, cd.tisuernmadded, cd.tsecnm, cd.tcurrcd, cd.tunitcd , m.texchcd , m.tsecno, m.tcurrcd , substr(s.tcontrolacctcd,1,3), ";
                lcCmd = lcCmd + "  m.talltaccthnosiperunit , m.tuserno, m.tfirmno, m.tacctno, m.tsubacctno,  m.tbranchcode,  m.tsessiono, ttrecuraccumnetexp ";
                lcCmd = lcCmd + "  ,chandisc, branchcode, fm.tcompno, isu.tisuercd, isu.tregstrcustid, cd.tsecno ";

                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCmd, loLdcommon.gcConn);
                // Fill opens no connection of its own here, because it is already open. It returns
                // the number of rows added.
                System.Int32 lnRow = loLdcommon.moDataadapter.Fill(RMSlimitscombinedlimitsDataTable);

                System.Data.DataTable RMSlimitscombinedlimitsFirmsDataTable = new System.Data.DataTable();

                lcCmd = string.Empty;
                lcCmd = lcCmd + " select TFIRMNO, ";
                lcCmd = lcCmd + "        TCOMPNOQRY, ";
                lcCmd = lcCmd + "        TLMTUPDTEDATE, ";
                lcCmd = lcCmd + "        TLMTUPDTETIME ";
                // Lists RMS-flagged firms that have at least one limits row, one row per distinct
                // firm, query company number and limit update date and time.
                lcCmd = lcCmd + " from XVFM where TFIRMNO in (Select TFIRMNO from xrmsuserrmslimits) AND TRMSFLAG = '1' ";
                lcCmd = lcCmd + "  group by TFIRMNO,TCOMPNOQRY,TLMTUPDTEDATE,TLMTUPDTETIME ";

                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCmd, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(RMSlimitscombinedlimitsFirmsDataTable);

                // StreamWriter creates the file or overwrites an existing one with the same name.
                OutputFile = new System.IO.StreamWriter(lcFilename);

                // Only the Prideren file gets a header line. The other file starts directly with
                // data rows.
                if (tlPriderenfile)
                {
                    // Each header matches the data layout of the same case below, and other
                    // selection values write no header.
                    switch (tnAngleselection)
                    {
                        case 1:
                            // SCR872832
                            OutputFile.WriteLine("CUST_NUMBR;ISUER;SOURCE_SYSTEM;LIMIT_TYP;COMBINATION;LIMIT_VALUE;LMT_CRCY_CD;DELETE_IND");
                            break;
                        case 2:
                            // SCR872832
                            OutputFile.WriteLine("CUST_NUMBR;DB;NET_EXPOS;LMT_CRCY_CD;DELETE_IND");
                            break;
                    }
                }
                Int64 RMSlimitscombinedlimitsDataTableCount = RMSlimitscombinedlimitsDataTable.Rows.Count;
                long lnRmsctrr = 0;
                for (int i = 0; i <= RMSlimitscombinedlimitsDataTable.Rows.Count - 1; i++)
                {
                    // SCR 827593
                    switch (tnAngleselection)
                    {
                        case 1:
                            // Layout 1, for example: CUST_NUMBR "C1 ", ISUER "X" and LIMIT_VALUE
                            // 800 give "C1;X;OS;1;COMBINED;800;USD;0". LIMIT_VALUE is not trimmed
                            // and is formatted with the current culture.
                            OutputFile.WriteLine(System.Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["CUST_NUMBR"]).Trim() + ";" + System.Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["ISUER"]).Trim() + ";OS;1;COMBINED;" + Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["LIMIT_VALUE"]) + ";USD;0");
                            break;
                        case 2:
                            // Layout 2 writes customer, DB and net exposure. The currency and
                            // delete indicator are literals, not read from the row's columns.
                            OutputFile.WriteLine(System.Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["CUST_NUMBR"]).Trim() + ";" + System.Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["DB"]).Trim() + ";" + System.Convert.ToString(RMSlimitscombinedlimitsDataTable.Rows[i]["NET_EXPOS"]).Trim() + ";USD;0");
                            break;
                    }
                    // The counter rises for every row, including when tnAngleselection matched
                    // neither layout and nothing was written.
                    lnRmsctrr += 1;
                }
                if (OutputFile != null)
                {
                    // Closing flushes the buffer, which the FileInfo length and last write time
                    // read below depend on.
                    OutputFile.Close();
                }

                // SCR862374
                tcProductfile = lcFilename;
                // lcType stays empty for the Prideren file when tnAngleselection is neither 1 nor
                // 2.
                string lcType;
                lcType = string.Empty;
                if (tlPriderenfile)
                {
                    switch (tnAngleselection)
                    {
                        case 1:
                            lcType = "MARGINEXPOS LIMITS PRIDEREN";
                            break;
                        case 2:
                            lcType = "MARGINEXPOS STAT PRIDEREN";
                            break;
                    }
                }

                if (tlPriderenfile)
                {
                    // The statistics entry gets the type, the file name and version joined by ';',
                    // rows read, rows counted while writing, and the finished file's size and last
                    // write time.
                    string lcResult = loLdcommon.setUserImportFilesstat(System.DateTime.Now, lcType, lcFilename.Trim() + ";" + tcVersionnumber.Trim(), ";", ";", 0, RMSlimitscombinedlimitsDataTableCount, lnRmsctrr, (new System.IO.FileInfo(lcFilename).Length), (System.IO.File.GetLastWriteTime(lcFilename)));
                }
                else
                {
                    // The non-Prideren export always records the fixed type "RMS LIMITS"
                    // regardless of tnAngleselection.
                    string lcResult = loLdcommon.setUserImportFilesstat(System.DateTime.Now, @"RMS LIMITS", lcFilename.Trim() + ";" + tcVersionnumber.Trim(), ";", ";", 0, RMSlimitscombinedlimitsDataTableCount, lnRmsctrr, (new System.IO.FileInfo(lcFilename).Length), (System.IO.File.GetLastWriteTime(lcFilename)));
                }
                // On success gcErrormessage carries the row count, for example "Rows  read: 42",
                // so callers read it in both outcomes.
                loLdcommon.gcErrormessage = "Rows  read: " + RMSlimitscombinedlimitsDataTable.Rows.Count;

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    // The connection is closed after a successful export as well. A later export
                    // needs it reopened because of the check at the start.
                    loLdcommon.gcConn.Close();
                }
                return RMSlimitscombinedlimitsDataTable;

            }
            catch (Exception ex)
            {
                // SCR 858362 include linenumbers in error
                int errline = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [0-9]{1,}"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]{1,}").Index > 0)
                    {
                        errline = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [0-9]{1,}").Value.Substring(5));
                    }
                }
                // The message combines the exception text, the method name from reflection and the
                // parsed line number.
                loLdcommon.gcErrormessage = "Method: " + ex.Message + System.Environment.NewLine + "Source: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line: " + errline;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcCmd);
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                if (OutputFile != null)
                {
                    // Closing releases the file handle. Any partly written file remains on disk.
                    OutputFile.Close();
                }
                tcProductfile = null;
                // Callers detect failure by the null return and read the cause from
                // gcErrormessage.
                return null;
            }

        }
    }
}
