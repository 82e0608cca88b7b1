/*
 * Exports two-factor passcode records from the Oracle database to a pipe-delimited text file and
 * returns the queried rows as a DataTable. The single method first checks that the shared
 * connection on loLdcommon is open and that the process is not 32-bit on a 64-bit system. It then
 * resolves and creates the output folder, builds the SELECT against one of two table-name sets,
 * fills a DataTable and writes one line per row. On success it records file statistics through
 * loLdcommon, reports the row count in gcErrormessage and closes the shared connection. Every
 * failure path sets gcErrormessage, closes the connection and returns null.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;


namespace nowprideren
{
    public partial class now_prideren_ctclexport
    {
        /// <summary>
        /// Results go back in three ways: the returned DataTable, the written file's path in
        /// tcdealerfile, and a status or error text in loLdcommon.gcErrormessage. tcdealerfile is
        /// null whenever the return value is null.
        /// </summary>
        public DataTable Dealer2fapassword(ldclasslibrary loLdcommon, string tcFilepath, DateTime tdStartdate,
                    DateTime tdEnddate, int tnOnlyactiveclient, out string tcdealerfile, string tcVersionnumber, bool tlPriderenfile)
        {
            // The connection is owned by the caller and must already be open, because the adapter
            // below runs on it directly.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection needs to be open to run this Export.";
                tcdealerfile = null;
                return null;
            }
            // A 32-bit process on a 64-bit OS is refused before any file or query work starts.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "Error:  LawDocs must not run in WOW64.";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tcdealerfile = null;
                return null;
            }
            // Declared outside the try so the catch block can close a writer that was opened
            // before the failure.
            StreamWriter sw = null;
            int lnIndex;
            string lcSqlStatement = string.Empty;
            try
            {
                string lcFilepath;
                // A blank or whitespace-only path falls back to the user's temp folder; a null
                // tcFilepath throws here and is handled by the outer catch.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }
                if (!Directory.Exists(lcFilepath))
                {
                    try
                    {
                        Directory.CreateDirectory(lcFilepath);
                    }
                    catch (Exception loErr)
                    {
                        string lcErrorSqlStatement = string.Empty;
                        // Only the error message and stack trace reach the log from this catch;
                        // lcErrorSqlStatement stays empty because no query has been built yet.
                        if (Regex.IsMatch(loErr.StackTrace, "line"))
                        {
                            if (Regex.Match(loErr.StackTrace, "line").Index > 0)
                            {
                                string lcErrLine = Convert.ToString(loErr.StackTrace.Substring(loErr.StackTrace.IndexOf("line", 0) + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "Error:" + lcFilepath + " Not able to Create Directory.";
                        loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loErr.StackTrace, loLdcommon.gcErrormessage, "", "", lcErrorSqlStatement);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tcdealerfile = null;
                        return null;
                    }
                }
                string lcDealerfile = String.Empty;
                // Example: folder C:\out and user id "ab " give C:\out.\2fapassword_ab_ followed
                // by a timestamp with two fractional-second digits and .txt.
                lcDealerfile = lcFilepath + ".\\" + "2fapassword" + "_" + loLdcommon.gcUserid.Trim()
                                + "_" + DateTime.Now.ToString("yyyyMMddhhmmssff") + ".txt";

                DataTable loDt = new DataTable();
                lcSqlStatement = "SELECT ";
                lcSqlStatement = lcSqlStatement + " pi.pi_ext_cltid   AS INITIALS ";
                lcSqlStatement = lcSqlStatement + " ,zjhmhpsw.pi_lastmod AS DATACHANGEDATE ";
                lcSqlStatement = lcSqlStatement + " ,'Y' as HASLEDEROBILLING ";
                lcSqlStatement = lcSqlStatement + " ,zjhmhpsw.pi_pass AS PASSCODE ";
                lcSqlStatement = lcSqlStatement + " ,zjscrt.cm_master_name AS FIRMNAME ";
                lcSqlStatement = lcSqlStatement + " ,zjstart.ctl_value AS STARTDATED ";
                lcSqlStatement = lcSqlStatement + " ,zjend.ctl_value AS ENDDATED ";
                lcSqlStatement = lcSqlStatement + " ,zjfirmnumber.ctl_value AS CMFIRM ";
                // tlPriderenfile only chooses which set of table names the same aliases point at.
                // The columns and conditions are shared.
                if (tlPriderenfile)
                {
                    lcSqlStatement = lcSqlStatement + " FROM dode0601p pi, cmde0500p zjscrt, jhde0300p zjhmhpsw ";
                    lcSqlStatement = lcSqlStatement + " , dode0400P zjstart, dode0400P zjend, dode0400P zjfirmnumber ";
                }
                else
                {
                    lcSqlStatement = lcSqlStatement + " FROM pidata pi, cmscrt zjscrt, zjhmhpsw ";
                    lcSqlStatement = lcSqlStatement + " , zjstart, zjend, zjfirmnumber ";
                }
                // Only the FIRMNUMBER placeholder gets a value bound below.
                lcSqlStatement = lcSqlStatement + " WHERE pi.pi_type = :PTYPE ";
                // Only the value 1 adds the active-client filter; any other number leaves it out.
                if (tnOnlyactiveclient == 1)
                {
                    lcSqlStatement = lcSqlStatement + " and pi.pi_active = :pi_active ";
                }
                lcSqlStatement = lcSqlStatement + " and zjscrt.cm_type = :CMTYPE ";
                lcSqlStatement = lcSqlStatement + " and zjhmhpsw.pi_type = :HMTYPE ";
                lcSqlStatement = lcSqlStatement + " and zjstart.ctl_code = :CTCODES " ;
                lcSqlStatement = lcSqlStatement + " AND zjstart.ctl_grouptype = :CTGROUPTYPE " ;
                lcSqlStatement = lcSqlStatement + " AND zjend.ctl_code = :CTCODEE " ;
                lcSqlStatement = lcSqlStatement + " AND zjend.ctl_grouptype = :CTGROUPTYPEE " ;
                lcSqlStatement = lcSqlStatement + " AND zjfirmnumber.ctl_code = :CTCODEF " ;
                lcSqlStatement = lcSqlStatement + " AND zjfirmnumber.ctl_grouptype = :CTGROUPTYPEF " ;
                lcSqlStatement = lcSqlStatement + " and zjhmhpsw.pi_code = pi.pi_code ";
                lcSqlStatement = lcSqlStatement + " and zjhmhpsw.pi_datatype = 'jhdb0300' ";
                lcSqlStatement = lcSqlStatement + " and zjscrt.cm_master_code = pi.pi_cmcode ";
                lcSqlStatement = lcSqlStatement + " and zjfirmnumber.ctl_value = :FIRMNUMBER ";
                // Both dates are cut to whole days and compared inclusively, so the upper bound is
                // midnight at the start of tdEnddate.
                lcSqlStatement = lcSqlStatement + " and zjhmhpsw.pi_lastmod >= TO_DATE('" + tdStartdate.ToString("yyyyMMdd") + "','YYYYMMDD') ";
                lcSqlStatement = lcSqlStatement + " and zjhmhpsw.pi_lastmod <= TO_DATE('" + tdEnddate.ToString("yyyyMMdd") + "','YYYYMMDD') ";
                lcSqlStatement = lcSqlStatement + " ORDER BY zjscrt.cm_master_name";

                // The adapter is stored on loLdcommon, replacing any adapter kept there before.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                // With BindByName, parameters match the :NAME placeholders by name rather than by
                // the order they were added.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRMNUMBER", loLdcommon.gcFirmnumber));
                int lnRow = loLdcommon.moDataadapter.Fill(loDt);
                int FileTotalRecords = 0;
                int FileTotalFirms = 0;
                // The file is created or overwritten before any row is written, so a query that
                // returns nothing still yields a file holding only the header line.
                sw = new StreamWriter(lcDealerfile);
                sw.WriteLine("INITIALS|DATA_CHANGE_DATE | FIRM_IS_LIVE_OR_IN_TRAINING | PASSCODE | FIRMNAME | STARTMONTHYYYY | ENDMONTHYYYY | FIRM_NUMBER");
                for (int lnX = 0; lnX <= loDt.Rows.Count - 1; lnX++)
                {
                    // Each line keeps three fields: trimmed initials, the change date as yyyyMMdd,
                    // and the trimmed passcode. A DBNull date prints as empty, so a row with
                    // initials AB, no date and passcode xyz becomes AB||xyz.
                    sw.WriteLine(
                        Convert.ToString(loDt.Rows[lnX]["INITIALS"]).Trim() + "|"
                        + (String.IsNullOrEmpty(loDt.Rows[lnX]["DATACHANGEDATE"].ToString()) ? ""
                          : Convert.ToDateTime(loDt.Rows[lnX]["DATACHANGEDATE"]).ToString("yyyyMMdd")) + "|"
                        + Convert.ToString(loDt.Rows[lnX]["PASSCODE"]).Trim()
                        );
                    // FileTotalRecords ends equal to the DataTable row count and is passed to the
                    // statistics call below; FileTotalFirms is passed as 0.
                    FileTotalRecords++;
                }

                // The writer is closed before the file is measured, so the length and last-write
                // time below reflect the fully flushed file.
                if (sw != null)
                {
                    sw.Close();
                }
                tcdealerfile = lcDealerfile;

                // Both branches send identical arguments.
                if (tlPriderenfile)
                {
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "2FAPASSWORD", lcDealerfile.Trim() + "", "", "", 0,
                        FileTotalFirms, FileTotalRecords, (new System.IO.FileInfo(lcDealerfile).Length), File.GetLastWriteTime(lcDealerfile));
                }
                else
                {
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "2FAPASSWORD", lcDealerfile.Trim() + "", "", "", 0,
                        FileTotalFirms, FileTotalRecords, (new System.IO.FileInfo(lcDealerfile).Length), File.GetLastWriteTime(lcDealerfile));
                }
                // On success, gcErrormessage carries this status text rather than an error.
                loLdcommon.gcErrormessage = "Total Records in export to Dealer: " + loDt.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The connection is closed before returning, so a caller running another export
                // must reopen it first.
                return loDt;
            }
            catch (Exception loError1)
            {
                lnIndex = 0;
                if (Regex.IsMatch(loError1.StackTrace, "line"))
                {
                    if (Regex.Match(loError1.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(loError1.StackTrace, @"line (\d+)").Groups[1].Value, out lnIndex);
                    }
                }
                // The reported number comes from the .NET stack trace, so it points to the source
                // line that threw rather than to a line of the SQL text.
                loLdcommon.gcErrormessage = "Error in execution: " + loError1.Message + Environment.NewLine +
                    "In Method/Event:" + MethodBase.GetCurrentMethod().Name + " SQL line number:" + lnIndex;
                // lcSqlStatement holds whatever part of the query was built before the exception,
                // which is empty if the failure came earlier.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loError1.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlStatement);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Closing here releases the partly written file; that file stays on disk while
                // tcdealerfile comes back as null.
                if (sw != null)
                {
                    sw.Close();
                }
                tcdealerfile = null;
                return null;
            }
        }

    }
}
