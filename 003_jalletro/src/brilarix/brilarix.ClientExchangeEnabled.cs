/*
 * Exports one firm's client product rows from an Oracle view to a '#'-delimited CSV file and
 * returns those rows as a DataTable. It first checks that the shared connection is open and that
 * the process bitness matches the OS. It then picks an output folder, builds and runs the query,
 * writes one line per row, and records file statistics. Every exit after the first check closes
 * the shared connection, and all results and errors go back through gcErrormessage and the out
 * parameter.
 */
namespace brilarix
{
    using Ldcommon;
    using System;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Text.RegularExpressions;

    public partial class brilarix
    {
        /// <summary>
        /// On success it returns the filled table and sets tcProductfile to the CSV path. On
        /// failure it returns null, sets tcProductfile to null and leaves the reason in
        /// gcErrormessage.
        /// </summary>
        public System.Data.DataTable Clientexchangeenabled(string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, string tcVersionnumber, out string tcProductfile)
        {
            // The connection is left alone here because it is not open.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "LD_NOCONN";
                tcProductfile = null;
                return null;
            }
            // A 32-bit process on a 64-bit OS is refused before any folder, query or file work is
            // done.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "LD_64BITPROBLEM";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tcProductfile = null;
                return null;
            }
            // The writer is declared outside the try so the catch can close a file that was opened
            // before the failure.
            StreamWriter writer = null;
            // This is kept outside the try so the error log receives whatever SQL had been built
            // when the failure happened.
            string tcCommand = "";
            try
            {
                string directoryPath;
                // A blank or whitespace-only path falls back to the temp folder. A null path
                // throws here and is handled by the outer catch.
                if (tcFilepath.Trim() == "")
                {
                    directoryPath = Path.GetTempPath();
                }
                else
                {
                    directoryPath = tcFilepath.Trim();
                }
                // If the folder cannot be created, the error is logged and the method returns
                // without querying.
                if (!Directory.Exists(directoryPath))
                {
                    try
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    catch (System.Exception ex)
                    {
                        // This takes the stack trace text that follows the LDLine marker, but only
                        // when the marker appears after position 0.
                        string lineInfo = string.Empty;
                        if (Regex.IsMatch(ex.StackTrace, "LDLine: "))
                        {
                            if (Regex.Match(ex.StackTrace, "LDLine: ").Index > 0)
                            {
                                lineInfo = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("LDLine: ") + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "unable to create data file  " + directoryPath + " Directory does not exist.";
                        loLdcommon.WriteToErrorLog("vfpxwwtocsv", ex.StackTrace, loLdcommon.gcErrormessage, "", "AldeRia_export", tcCommand);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        tcProductfile = null;
                        return null;
                    }
                }
                string path = string.Empty;
                // The name joins the user id and the current time. For example, user "abc" gives
                // LD7355_DOWNLOAD_abc_<time>.csv in the chosen folder.
                path = directoryPath + @"\" + "LD7355_DOWNLOAD_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyy-MM-dd_hh-mm-ss") + ".csv";
                DataTable table = new DataTable();
                long recordcount = 0L;
                long recordsexported = 0L;
                tcCommand = tcCommand + "SELECT distinct tcname,tcPassword,tcdbName,tcDataPath,";
                tcCommand = tcCommand + " tnSubscrbid,tcHost,tcServer,tcHostTag,tcSubscrber, ";
                tcCommand = tcCommand + " tcTradertype,tcClearername,tcClearerippaddress,tcClearertcpport,";
                tcCommand = tcCommand + " tcFRBusinessName,tcClearerLoginname,tcClearerLoginPwd,tcPrepname,";
                tcCommand = tcCommand + " tcPrepippaddress,tcPreptcpport,tcPrepLoginNAme,tcPrepLoginpwd";
                tcCommand = tcCommand + "  FROM products_view_exp ";
                // Without a filter, the session's firm number goes straight into the SQL. With a
                // filter, a named placeholder is used instead.
                if (string.IsNullOrEmpty(tcFirmfilter))
                {
                    tcCommand = tcCommand + "WHERE tnSubscrbid=" + loLdcommon.gcFirmnumber;
                }
                else
                {
                    tcCommand = tcCommand + "WHERE tnSubscrbid=:firmfilter";
                }
                // Comparing against UPPER(tcname) removes names that contain these words in any
                // letter case.
                tcCommand = tcCommand + "  and UPPER(tcname)  not like '%PREMIUM%'";
                tcCommand = tcCommand + " and UPPER(tcname)  not like '%MODULE%'";
                tcCommand = tcCommand + " and UPPER(tcname)  not like '%BILLING%'";
                tcCommand = tcCommand + " and UPPER(tcname)  not like '%GLL%'";
                if (string.IsNullOrEmpty(tcFirmfilter))
                {
                    tcCommand = tcCommand + " AND tnSubscrbid = " + loLdcommon.gcFirmnumber + "";
                }
                else
                {
                    tcCommand = tcCommand + " AND tnSubscrbid = :firmfilter";
                }
                tcCommand = tcCommand + " ORDER BY tcname";
                tcCommand = tcCommand + "";
                Oracle.ManagedDataAccess.Client.OracleCommand selectCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(tcCommand, loLdcommon.gcConn);
                // Binding by name lets both :firmfilter occurrences take the single parameter
                // added below.
                selectCommand.BindByName = true;
                if (!string.IsNullOrEmpty(tcFirmfilter))
                {
                    // Any '@' characters are stripped before binding, so "@123" is sent as "123".
                    selectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmfilter", tcFirmfilter.Replace("@", string.Empty)));
                }
                // The adapter is stored on the shared object and replaces any previous one.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(selectCommand);
                loLdcommon.moDataadapter.Fill(table);
                // This creates the file, or overwrites a file with the same name.
                writer = new StreamWriter(path);
                recordcount = table.Rows.Count;
                recordsexported = 0L;
                for (int i = 0; i <= (table.Rows.Count - 1); i++)
                {
                    // Each row becomes name#name#tradertype with every value trimmed. For example,
                    // "Alpha " with "X" gives "Alpha#Alpha#X".
                    writer.WriteLine(Convert.ToString(table.Rows[i]["tcname"]).Trim() + "#" + Convert.ToString(table.Rows[i]["tcname"]).Trim() + "#" + Convert.ToString(table.Rows[i]["tcTradertype"]).Trim() + "");
                    recordsexported += 1L;
                }
                if (writer != null)
                {
                    writer.Close();
                }
                tcProductfile = path;
                // The writer is already closed, so the file length and last write time cover the
                // whole file.
                string statResult = loLdcommon.setUserImportFilesstat(DateTime.Now, "CLIENT_ACCESS", path.Trim() + "AldeRia_export" + tcVersionnumber.Trim(), "AldeRia_export", "AldeRia_export", 0, recordcount, recordsexported, new FileInfo(path).Length, File.GetLastWriteTime(path));
                // On success, gcErrormessage holds the row count rather than an error.
                loLdcommon.gcErrormessage = "Record Count: " + table.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The DataTable stays readable after the connection closes because it holds its
                // own copy of the rows.
                return table;
            }
            catch (System.Exception ex)
            {
                // This stays 0 when the marker is missing or sits at the very start of the trace.
                int lineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, "LDLine: "))
                {
                    if (Regex.Match(ex.StackTrace, "LDLine: ").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("LDLine: ") + 6));
                    }
                }
                // The message reads, for example, "ADDONFUNCTERR:<message>", then a new line, then
                // " Error in :Clientexchangeenabled, Line No. 0".
                loLdcommon.gcErrormessage = "ADDONFUNCTERR:" + ex.Message + Environment.NewLine + " Error in :" + MethodBase.GetCurrentMethod().Name + ", Line No. " + lineNumber;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, tcCommand);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Closing the writer releases the file handle. A partly written file stays on
                // disk.
                if (writer != null)
                {
                    writer.Close();
                }
                tcProductfile = null;
                return null;
            }
        }
    }
}
