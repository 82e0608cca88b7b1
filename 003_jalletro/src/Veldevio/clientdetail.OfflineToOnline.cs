/*
 * Exports rows from the entire table, filtered by firm and optionally by edit date, into five CSV
 * files in a given or temporary folder, and returns the rows it queried. OfflinetoOnline first
 * checks the shared connection, the process bitness, the three user-defined field numbers and the
 * output folder. It then fills the out table with a first query and runs a second, three-branch
 * union whose firm values are bound as :firmN parameters built by GetFirmfilterValues. Each file
 * is written in turn, given a row in the out table and recorded through setUserImportFilesstat.
 * State is shared through loLdcommon (connection, adapter, error message), and each exit after the
 * first check closes the connection if it is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Veldevio
{
    public partial class clientdetail
    {
        /// <summary>
        /// Returns the queried rows on success, or null after setting loLdcommon.gcErrormessage and
        /// nulling tblFilename on any failure. The caller must open loLdcommon.gcConn first,
        /// because this method never opens it and closes it before returning. tblFilename ends up
        /// holding the first query's rows plus one row per written file.
        /// </summary>
        public DataTable OfflinetoOnline(
            int tnEntireclients,
            string tcClientcode,
            string tcFilepath,
            string tcFilename,
            Ldcommon.ldclasslibrary loLdcommon,
            out System.Data.DataTable tblFilename,
            string tcFirmfilter,
            int tnEntiredate,
            DateTime tdStartdate,
            DateTime tdEnddate,
            string tcVersioncontrol,
            int tnUserdefinedfield,
            int tnUserdefinedfield1,
            int tnUserdefinedfield2
        )
        { 
            // Precondition: without an open connection nothing is checked or written, and the
            // connection is left as it was.
            if (loLdcommon.gcConn.State != (ConnectionState.Open))
            {
                loLdcommon.gcErrormessage = "Check connection! Unable to connect to database...";
                tblFilename = null;
                return null;
            }
            // The bitness check only applies on a 64-bit OS. There, a 32-bit process is refused;
            // on a 32-bit OS this block is skipped.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "64 bit windows detected! Please start the 64 bit VFP application and not the 32 bit..";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    tblFilename = null;
                    return null;
                }
            }
            // The writer is declared outside the try so the catch below can close whichever file
            // was open when an exception occurred.
            StreamWriter loStreamwriter = null;
            DataTable loDatatable = new DataTable();
            tblFilename = new DataTable();
            string lcQuery = string.Empty;
            string lcFolderpath;
            string lcFirmfilter;
            string lcFilenamefull;
            long Recordstoprocess;
            long Rowsprocessed;
            DataRow dtRow;
            Int32 i;
            Int32 j;
            Int32 k;
            Int32 li;
            Int32 lcStartrow;
            Int32 lnErrline;
            DataTable t_tblFilename;
            try
            {
                // Each of the three field numbers must lie in 1..30 inclusive, so 0 or 31 in any
                // of them rejects the call. They are later spliced into the SQL text as numeric
                // literals.
                if ((tnUserdefinedfield < 1 || tnUserdefinedfield > 30) || (tnUserdefinedfield1 < 1 || tnUserdefinedfield1 > 30) || (tnUserdefinedfield2 < 1 || tnUserdefinedfield2 > 30))
                {
                    loLdcommon.gcErrormessage = "Retrieving user defined fields failed... Please select a value for User defined field from 1-30 inclusive. ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    tblFilename = null;
                    t_tblFilename = null;
                    return t_tblFilename;
                }
                // An empty or whitespace-only path falls back to the user's temp folder. Otherwise
                // the trimmed path is used.
                if (tcFilepath.Trim() == "") { lcFolderpath = Path.GetTempPath(); } else { lcFolderpath = tcFilepath.Trim(); }
                if (Directory.Exists(lcFolderpath) == false)
                {
                    // CreateDirectory also creates any missing parent folders. A failure here
                    // returns null before any query runs.
                    try { DirectoryInfo di = Directory.CreateDirectory(lcFolderpath); }
                    catch (System.Exception excep)
                    {
                        string lcErrline = string.Empty;
                        if (Regex.IsMatch(excep.StackTrace, "line [0-9]* "))
                        {
                            if (Regex.Match(excep.StackTrace, "line [0-9]* ").Index > 0)
                            {
                                lcErrline = Convert.ToString(excep.StackTrace.Substring((excep.StackTrace.IndexOf("line ", 0)) + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "Exception in creating directory " + lcFolderpath + "\n";
                        // Firm and user are passed as empty strings here, and lcQuery is still
                        // empty at this point.
                        loLdcommon.WriteToErrorLog(this.GetType().Name, excep.StackTrace.ToString(), loLdcommon.gcErrormessage, "", "", lcQuery);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        tblFilename = null;
                        t_tblFilename = null;
                        return t_tblFilename;
                    }
                }
                // First query: every entire row, each joined to the single mapping config value.
                // Fill adds its columns and rows to the out table tblFilename.
                lcQuery = "select A.cname entireno,emconfigcodes.cvalue clientcode,A.cclientno,A.cname_status lcstatus,A.cclientid   ";
                lcQuery = lcQuery + ",A.edited,A.entered,A.uusername,A.cbillable,A.cchargestatus,A.cstatus  ";
                lcQuery = lcQuery + "from entire A ";
                lcQuery = lcQuery + "left join emconfigcodes on (emconfigcodes.cname = 'MUL_RSEAM' and emconfigcodes.cuserid = 'SYSADD' and emconfigcodes.ctype = 'MAPPING') ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblFilename);
                // With no filter, two values are bound: a single space and the current firm
                // number. The space lets nvl(A.cclientid,' ') match a blank client id.
                List<string> laFirmfilter = string.IsNullOrEmpty(tcFirmfilter) == true ? new List<string> { " ", loLdcommon.gcFirmnumber } : GetFirmfilterValues(tcFirmfilter);
                // Builds numbered placeholders, e.g. three values give "(:firm0,:firm1,:firm2)".
                // The values themselves are only bound at the parameter loop below, never
                // concatenated into the SQL.
                lcFirmfilter = "(" + string.Join(",", laFirmfilter.Select((lcValue, lnIndex) => ":firm" + lnIndex.ToString())) + ")";
                lcQuery = string.Empty;
                // First union branch: entire rows whose client id matches an active firm with a
                // non-blank name, that have no affiliate_hdr row, for which mail_log returns null,
                // and that meet one of the status conditions. Because null client ids are
                // excluded, errorcode is 8 when cclientno is null and 0 otherwise.
                lcQuery = lcQuery + "select A.cname entiredesc,emconfigcodes.cValue entireno,ffirmmst.cFirmname firmaccno ";
                lcQuery = lcQuery + ",ffirmmst.entered firmentered ,ffirmmst.edited firmedited,decode(nvl(A.cclientid,'*'),'*', null, ffirmmst.cFirmname) cclientid ";
                lcQuery = lcQuery + ",A.cfirmno,A.cclientno,A.cname_status lcstatus,A.edited,A.entered,A.uusername,A.cemailadd,A.cpass,A.cbillable,A.cchargestatus ";
                lcQuery = lcQuery + ",decode(nvl(A.cclientid,'*'),'*', 0,(case when nvl(A.cclientno,'*')='*' then 8 else 0 end)) errorcode ";
                lcQuery = lcQuery + "from entire A left join emconfigcodes on (emconfigcodes.cname = 'MUL_RSEAM' and emconfigcodes.cuserid = 'SYSADD' and emconfigcodes.ctype = 'MAPPING') left join affiliate on (A.cfirmNO =affiliate.cfirmNO AND ltrim(A.cClientno)=ltrim(affiliate.cCODE)) left join ffirmmst on (nvl(A.cclientid,'*')=ffirmmst.cfirmnameC ) where nvl(A.cclientid,'*')<>'*' ";
                // The date range is applied only when tnEntiredate is 0. Both dates are sent as
                // MM/dd/yyyy strings, so to_date yields midnight of each day and any time of day
                // is dropped.
                if (tnEntiredate == 0)
                {
                    lcQuery = lcQuery + "and A.edited >= to_date('" + tdStartdate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                    lcQuery = lcQuery + "and A.edited <= to_date('" + tdEnddate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                }
                lcQuery = lcQuery + "and nvl(A.cclientid,' ') in " + lcFirmfilter;
                lcQuery = lcQuery + "and ((instr(A.cManfilno,'check')>0) or (A.cname_status='C' and A.cClientno is not null) or (A.cname_status='N')) ";
                lcQuery = lcQuery + "and mail_log(ffirmmst.cFirmname,null,'ENTIRE',A.cname,'MAIL_LOG',(select cascode from mailsetup ) ,'2') is null ";
                lcQuery = lcQuery + "and ffirmmst.cFirmname<>' ' and ffirmmst.status='A' ";
                lcQuery = lcQuery + "and not exists (select A.cname,A.cfirmno,A.edited,A.cclientid from affiliate_hdr B where A.cname=B.cname and A.cfirmno=B.cfirmno) ";
                lcQuery = lcQuery + "UNION ";
                // Second branch: entire rows paired with affiliate rows on firm number and client
                // code. nvl maps nulls to a space on both sides, so two nulls match. Status,
                // entered, user and billing columns come from the affiliate row, and status 'N' is
                // excluded.
                lcQuery = lcQuery + "select A.cname entiredesc,emconfigcodes.cValue entireno,ffirmmst.cFirmname firmaccno ";
                lcQuery = lcQuery + ",ffirmmst.entered firmentered ,ffirmmst.edited firmedited,decode(nvl(A.cclientid,'*'),'*', null, ffirmmst.cFirmname) cclientid ";
                lcQuery = lcQuery + ",A.cfirmno,A.cclientno,B.cname_status lcstatus,A.edited,B.entered,B.uusername,A.cemailadd,A.cpass,B.cbillable,B.cchargestatus ";
                lcQuery = lcQuery + ",decode(nvl(A.cclientid,'*'),'*', 0,(case when nvl(A.cclientno,'*')='*' then 8 else 0 end)) errorcode ";
                lcQuery = lcQuery + "from entire A ";
                lcQuery = lcQuery + ",affiliate B ";
                lcQuery = lcQuery + "left join af_links on (af_links.cfirmcode='ENTIRE' and af_links.copt_num='LOCAL ID' and af_links.cfolder='INFO' and af_links.cfkey=A.cname) ";
                lcQuery = lcQuery + "left join emconfigcodes on (emconfigcodes.cname = 'MUL_RSEAM' and emconfigcodes.cuserid = 'SYSADD' and emconfigcodes.ctype = 'MAPPING') ";
                lcQuery = lcQuery + ",ffirmmst  ";
                lcQuery = lcQuery + "where nvl(A.cfirmno,' ')=nvl(B.cfirmno,' ') ";
                lcQuery = lcQuery + "and nvl(A.cclientno,' ')=nvl(B.ccode,' ') ";
                lcQuery = lcQuery + "and nvl(A.cclientid,'*')<>'*' ";
                lcQuery = lcQuery + "and A.cname_status<>'N' ";
                lcQuery = lcQuery + "and mail_log(ffirmmst.cFirmname,null,'ENTIRE',A.cname,'MAIL_LOG',(select cascode from mailsetup ) ,'2') is null ";
                lcQuery = lcQuery + "and ffirmmst.cFirmname<>' ' and ffirmmst.status='A' ";
                lcQuery = lcQuery + "and ffirmmst.cFirmname = A.cclientid ";
                lcQuery = lcQuery + "and not exists (select A.cname,A.cfirmno,A.edited,A.cclientid from affiliate_hdr C where A.cname=C.cname and A.cfirmno=C.cfirmno) ";
                // The three validated field numbers are inserted here as literals.
                lcQuery = lcQuery + ") qrytypeosql where nvl(qrytypeosql.posid,0)=0  and " + tnUserdefinedfield.ToString().Trim() + " =1 ";
                lcQuery = lcQuery + ") qrytypeosql where nvl(qrytypeosql.posid,0)=0  and " + tnUserdefinedfield1.ToString().Trim() + " in (1,2) ";
                lcQuery = lcQuery + ") qrytypeosql where nvl(qrytypeosql.posid,0)=0  and " + tnUserdefinedfield2.ToString().Trim() + " =1 ";
                lcQuery = lcQuery + "UNION ";
                // Third branch wraps a subquery. A non-null client id is replaced by
                // mailsetup.cascode unless that code is null or a space, in which case the row's
                // own client id is kept.
                lcQuery = lcQuery + "select qrytypeevsql.entiredesc entiredesc, qrytypeevsql.entireno,qrytypeevsql.firmaccno ";
                lcQuery = lcQuery + ",qrytypeevsql.firmentered firmentered ,qrytypeevsql.firmedited firmedited, ";
                lcQuery = lcQuery + "decode(nvl(qrytypeevsql.cclientid,'*'),'*',null,(select decode(nvl(cascode,' '),' ',qrytypeevsql.cclientid,cascode) from mailsetup )) cclientid ";
                lcQuery = lcQuery + ",qrytypeevsql.cfirmno,qrytypeevsql.cclientno,qrytypeevsql.lcstatus,qrytypeevsql.edited,qrytypeevsql.entered,qrytypeevsql.uusername,qrytypeevsql.cemailadd,qrytypeevsql.cpass,qrytypeevsql.cbillable,qrytypeevsql.cchargestatus,qrytypeevsql.errorcode ";
                lcQuery = lcQuery + "from (";
                lcQuery = lcQuery + "select A.cname entiredesc,emconfigcodes.cValue entireno,ffirmmst.cFirmname firmaccno ";
                lcQuery = lcQuery + ",ffirmmst.entered firmentered ,ffirmmst.edited firmedited,decode(nvl(A.cclientid,'*'),'*', null, ffirmmst.cFirmname) cclientid ";
                lcQuery = lcQuery + ",A.cfirmno,A.cclientno,A.cname_status lcstatus,A.edited,A.entered,A.uusername,A.cemailadd,A.cpass,A.cbillable,A.cchargestatus ";
                lcQuery = lcQuery + ",decode(nvl(A.cclientid,'*'),'*', 0,(case when nvl(A.cclientno,'*')='*' then 8 else 0 end)) errorcode ";
                lcQuery = lcQuery + "from entire A ";
                lcQuery = lcQuery + "left join emconfigcodes on (emconfigcodes.cname = 'MUL_RSEAM' and emconfigcodes.cuserid = 'SYSADD' and emconfigcodes.ctype = 'MAPPING') ";
                lcQuery = lcQuery + "left join affiliate on (A.cfirmNO =affiliate.cfirmNO AND ltrim(A.cClientno)=ltrim(affiliate.cCODE)) ";
                lcQuery = lcQuery + "left join ffirmmst on (nvl(A.cclientid,'*')=ffirmmst.cfirmnameC ) ";
                lcQuery = lcQuery + "where nvl(A.cclientid,'*')<>'*' ";
                lcQuery = lcQuery + "and nvl(A.cclientid,' ') in " + lcFirmfilter + " ";
                lcQuery = lcQuery + "and A.cname_status<>'N' ";
                lcQuery = lcQuery + ") qrytypeevsql ";
                // BindByName is needed because the :firmN placeholders appear in more than one
                // branch. Binding by name lets each value be added once and fill every occurrence;
                // positional binding would need one parameter per occurrence.
                OracleCommand loCommand = new OracleCommand(lcQuery, loLdcommon.gcConn);
                loCommand.BindByName = true;
                for (int lnParam = 0; lnParam < laFirmfilter.Count; lnParam++)
                {
                    loCommand.Parameters.Add("firm" + lnParam.ToString(), OracleDbType.Varchar2).Value = laFirmfilter[lnParam];
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loDatatable);
                // An empty result writes no files and returns null, with the connection closed.
                if (loDatatable.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    loLdcommon.gcErrormessage = "No records retrieved! Please check selection criteria and try again.";
                    tblFilename = null;
                    t_tblFilename = null;
                    return t_tblFilename;
                }

                // The name is folder, backslash, prefix, the first three characters of
                // gcFirmnumber, a timestamp, tcFilename and a suffix. A firm number shorter than
                // three characters throws here and lands in the catch.
                lcFilenamefull = lcFolderpath + @"\_CIM_ENTIRE" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("mmddyyyyhhss") + "_" + tcFilename + "_UNIQUE.csv";
                loStreamwriter = new StreamWriter(lcFilenamefull);
                Recordstoprocess = loDatatable.Rows.Count;
                Rowsprocessed = 0;
                // Every file gets a row in tblFilename with its full path and a filecount of 0.
                dtRow = tblFilename.NewRow();
                dtRow["filename"] = lcFilenamefull;
                dtRow["filecount"] = 0;
                tblFilename.Rows.Add(dtRow);

                // One line per row: an empty first field, then entireno and entiredesc, both
                // trimmed and unquoted.
                for (i = 0; i <= loDatatable.Rows.Count - 1; i++)
                {
                    loStreamwriter.WriteLine("," + loDatatable.Rows[i]["entireno"].ToString().Trim() + "," + loDatatable.Rows[i]["entiredesc"].ToString().Trim());
                    Rowsprocessed = Rowsprocessed + 1;
                }

                // Records the file under category "Entire" with the row total, the lines written
                // and the file's current length and write time. The writer is closed only after
                // this call.
                string res = loLdcommon.setUserImportFilesstat(DateTime.Now, "Entire", lcFilenamefull, string.Empty, String.Empty, 0, Recordstoprocess, Rowsprocessed, new FileInfo(lcFilenamefull).Length, File.GetLastWriteTime(lcFilenamefull));
                if (loStreamwriter != null) loStreamwriter.Close();

                // Second file: one line per row with entiredesc, entireno and firmaccno.
                // Recordstoprocess and Rowsprocessed are reset for each file.
                lcFilenamefull = lcFolderpath + @"\_CIM_ENTIREDESCRIPTION" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("mmddyyyyhhss") + "_" + tcFilename + "_UNIQUE.csv";
                loStreamwriter = new StreamWriter(lcFilenamefull);
                Recordstoprocess = loDatatable.Rows.Count;
                Rowsprocessed = 0;
                dtRow = tblFilename.NewRow();
                dtRow["filename"] = lcFilenamefull;
                dtRow["filecount"] = 0;
                tblFilename.Rows.Add(dtRow);
                for (j = 0; j <= loDatatable.Rows.Count - 1; j++)
                {
                    loStreamwriter.WriteLine("\"" + loDatatable.Rows[j]["entiredesc"].ToString().Trim() + "," + loDatatable.Rows[j]["entireno"].ToString().Trim() + "," + loDatatable.Rows[j]["firmaccno"].ToString().Trim() + ",");
                    Rowsprocessed = Rowsprocessed + 1;
                }
                string resa = loLdcommon.setUserImportFilesstat(DateTime.Now, "Entire", lcFilenamefull, string.Empty, String.Empty, 0, Recordstoprocess, Rowsprocessed, new FileInfo(lcFilenamefull).Length, File.GetLastWriteTime(lcFilenamefull));
                if (loStreamwriter != null) loStreamwriter.Close();

                // Third file: each field is wrapped in double quotes, and its stats are recorded
                // under category "Entiresend" rather than "Entire".
                lcFilenamefull = lcFolderpath + @"\_CIM_ENTIREFIRM" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("mmddyyyyhhss") + "_" + tcFilename + "_UNIQUE.csv";
                loStreamwriter = new StreamWriter(lcFilenamefull);
                Recordstoprocess = loDatatable.Rows.Count;
                Rowsprocessed = 0;
                dtRow = tblFilename.NewRow();
                dtRow["filename"] = lcFilenamefull;
                dtRow["filecount"] = 0;
                tblFilename.Rows.Add(dtRow);
                for (k = 0; k <= loDatatable.Rows.Count - 1; k++)
                {
                    loStreamwriter.WriteLine("\"" + loDatatable.Rows[k]["entireno"].ToString().Trim() + "\",\"" + loDatatable.Rows[k]["entiredesc"].ToString().Trim() + "\",\"" + loDatatable.Rows[k]["firmaccno"].ToString().Trim() + "\"");
                    loStreamwriter.WriteLine("\"" + loDatatable.Rows[k]["entireno"].ToString().Trim() + "\",\"" + loDatatable.Rows[k]["entiredesc"].ToString().Trim() + "\",\"" + loDatatable.Rows[k]["firmaccno"].ToString().Trim() + "\"");
                    Rowsprocessed = Rowsprocessed + 1;
                }
                loLdcommon.setUserImportFilesstat(DateTime.Now, "Entiresend", lcFilenamefull, string.Empty, String.Empty, 0, Recordstoprocess, Rowsprocessed, new FileInfo(lcFilenamefull).Length, File.GetLastWriteTime(lcFilenamefull));
                if (loStreamwriter != null) loStreamwriter.Close();

                // Fourth file starts with a quoted header line. Rowsprocessed counts only data
                // rows, so the header is not included in the recorded count.
                lcFilenamefull = lcFolderpath + @"\_CIM_ENTIREFIRMDESC" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("mmddyyyyhhss") + "_" + tcFilename + "_UNIQUE.csv";
                loStreamwriter = new StreamWriter(lcFilenamefull);
                loStreamwriter.WriteLine("\"ENTIRE_DESCRIPTION\",\"CLIENTFIRM_ACCNO\"");
                Recordstoprocess = loDatatable.Rows.Count;
                Rowsprocessed = 0;
                dtRow = tblFilename.NewRow();
                dtRow["filename"] = lcFilenamefull;
                dtRow["filecount"] = 0;
                tblFilename.Rows.Add(dtRow);
                for (li = 0; li <= loDatatable.Rows.Count - 1; li++)
                {
                    // Data rows pair entiredesc with firmaccno, trimmed and unquoted.
                    loStreamwriter.WriteLine(loDatatable.Rows[li]["entiredesc"].ToString().Trim() + "," + loDatatable.Rows[li]["firmaccno"].ToString().Trim());
                    Rowsprocessed = Rowsprocessed + 1;
                }
                loLdcommon.setUserImportFilesstat(DateTime.Now, "Entire", lcFilenamefull, string.Empty, String.Empty, 0, Recordstoprocess, Rowsprocessed, new FileInfo(lcFilenamefull).Length, File.GetLastWriteTime(lcFilenamefull));
                if (loStreamwriter != null) loStreamwriter.Close();

                // Fifth file also starts with a header line written before the loop.
                lcFilenamefull = lcFolderpath + @"\_CIM_CLIENTGROUPDESCRIPTION" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("mmddyyyyhhss") + "_" + tcFilename + "_UNIQUE.csv";
                loStreamwriter = new StreamWriter(lcFilenamefull);
                loStreamwriter.WriteLine("\"CLIENTFIRMID\",\"ENTIRE_DESCRIPTION\"");
                Recordstoprocess = loDatatable.Rows.Count;
                Rowsprocessed = 0;
                dtRow = tblFilename.NewRow();
                dtRow["filename"] = lcFilenamefull;
                dtRow["filecount"] = 0;
                tblFilename.Rows.Add(dtRow);
                for (lcStartrow = 0; lcStartrow <= loDatatable.Rows.Count - 1; lcStartrow++)
                {
                    loStreamwriter.WriteLine(loDatatable.Rows[lcStartrow]["entiredesc"].ToString().Trim() + "," + loDatatable.Rows[lcStartrow]["entireno"].ToString().Trim() + "\"");
                    loStreamwriter.WriteLine(loDatatable.Rows[lcStartrow]["entiredesc"].ToString().Trim() + "," + loDatatable.Rows[lcStartrow]["entireno"].ToString().Trim() + "\"");
                    Rowsprocessed = Rowsprocessed + 1;
                }
                loLdcommon.setUserImportFilesstat(DateTime.Now, "Entire", lcFilenamefull, string.Empty, String.Empty, 0, Recordstoprocess, Rowsprocessed, new FileInfo(lcFilenamefull).Length, File.GetLastWriteTime(lcFilenamefull));
                if (loStreamwriter != null) loStreamwriter.Close();
                // On success the message reports the row count, and the full query result is
                // returned while tblFilename keeps the file rows.
                loLdcommon.gcErrormessage = "Done with processing " + loDatatable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                t_tblFilename = loDatatable;
            }
            catch (System.Exception excep)
            {
                // The line number is parsed from the stack trace text that follows "line ", and it
                // stays 0 when no such text is found.
                lnErrline = 0;
                if (Regex.IsMatch(excep.StackTrace, "line [0-9]* "))
                {
                    if (Regex.Match(excep.StackTrace, "line [0-9]* ").Index > 0)
                    {
                        lnErrline = Convert.ToInt32(excep.StackTrace.Substring((excep.StackTrace.IndexOf("line ", 0)) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error: " + excep.Message + Environment.NewLine;
                loLdcommon.gcErrormessage += "Process: " + MethodBase.GetCurrentMethod().Name + ", Line Number: " + lnErrline;
                // The log entry carries firm, user and the last query built, which is empty if the
                // failure happened before the first query was assembled.
                loLdcommon.WriteToErrorLog(this.GetType().Name, excep.StackTrace.ToString(), loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuery);
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // A file that was being written is closed as it stands and remains on disk. Both
                // outputs are then nulled, so the method returns null.
                if (loStreamwriter != null) loStreamwriter.Close();
                tblFilename = null;
                loDatatable = null;
                t_tblFilename = null;
            }
            return t_tblFilename;
        }

        /// <summary>
        /// Turns a firm filter string into the values bound as :firmN. If the string holds
        /// single-quoted items, each item's contents are returned with doubled quotes collapsed and
        /// text outside the quotes is ignored, e.g. "'A1','O''B'" gives A1 and O'B. Otherwise the
        /// string is split on commas, trimmed and blanks dropped, e.g. "A1, B2,," gives A1 and B2.
        /// Input of only commas and spaces returns an empty list.
        /// </summary>
        private static List<string> GetFirmfilterValues(string tcFirmfilter)
        {
            List<string> laValues = new List<string>();
            MatchCollection loMatches = Regex.Matches(tcFirmfilter, "'((?:[^']|'')*)'");
            if (loMatches.Count > 0)
            {
                foreach (Match loMatch in loMatches) { laValues.Add(loMatch.Groups[1].Value.Replace("''", "'")); }
            }
            else
            {
                foreach (string lcValue in tcFirmfilter.Split(',')) { if (lcValue.Trim() != "") { laValues.Add(lcValue.Trim()); } }
            }
            return laValues;
        }
    }
}
