/*
 * Builds a NEFT bank-mapping export for clients whose receipt mappings are pending. Bankmapping
 * checks the session connection and the process bitness, then picks or creates the output folder.
 * It queries Oracle for one caption row plus one row per qualifying client, writes selected
 * columns of each row to a comma-separated file and records the file's statistics through the
 * session. The session object loLdcommon carries the connection, firm number, adapter and error
 * text through the call. Every exit path closes gcConn, so the caller must reopen it before the
 * next export. Failures return null, with the reason left in gcErrormessage.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Oracle.ManagedDataAccess.Types;
using System.Data.SqlClient;
namespace brilarix
{
    public partial class brilarix
    {

        /// <summary>
        /// Returns the queried rows, and through tblFilename a one-row table naming the file
        /// written; on any failure both are null. tnEntireclients of 0 restricts the caption part
        /// of the query to tcClientcode. A non-empty tcFirmfilter replaces the default restriction
        /// to the session firm. tnIncludedormant of 1 admits accounts with status 'X' as well as
        /// 'O'.
        /// </summary>
        public DataTable Bankmapping(int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblFilename, string tcFirmfilter, int tnIncludedormant)
        {
            // The connection must already be open; nothing here opens it, and the error text goes
            // to the caller through gcErrormessage.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Unable to connect to source database. Please contact Contoso helpdesk.";
                tblFilename = null;
                return null;
            }
            // Only a 32-bit process on a 64-bit OS is turned away. A 64-bit process, or any
            // process on a 32-bit OS, carries on.
            if (Environment.Is64BitOperatingSystem) // 64-bit OS?
            {
                if (!Environment.Is64BitProcess) // 32-bit application running on 64-bit OS?
                {
                    loLdcommon.gcErrormessage = "Unable to run on 64-bit Operating System. Please switch to 32-bit and try again.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    tblFilename = null;
                    return null;
                }
            }
            
            StreamWriter sw = null;
            tblFilename = new DataTable();
            DataTable ltblleaporphan = new DataTable();
            String lcSqlstmt = string.Empty;
            String pcfname;
            String tcFilename1;
            Int64 nrows;
            Int64 rowcount;
            DataRow tblrow;

            
            try
            {
                // A blank path falls back to the user's temp folder. A null tcFilepath throws on
                // Trim and ends in the outer catch, which returns null.
                if (tcFilepath.Trim() == "")
                    pcfname = System.IO.Path.GetTempPath();
                else
                    pcfname = tcFilepath.Trim();

                // A missing folder is created together with any missing parents. If that fails,
                // the error is logged, the connection is closed and the method returns null before
                // any query runs.
                if (!(System.IO.Directory.Exists(pcfname)))
                {

                    try
                    {
                        System.IO.Directory.CreateDirectory(pcfname);
                    }
                    catch (Exception ex)
                    {
                        string lcErrlinenumber = string.Empty;
                        if (Regex.IsMatch(ex.StackTrace, @"line\s[0-9]+."))
                        {
                            if (Regex.Match(ex.StackTrace, @"line\s[0-9]+.").Index > 0)
                            {
                                string lcRegexstr = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                            }
                        }
                        loLdcommon.gcErrormessage = "Unable to find the path:'" + pcfname + "' since this path no longer exists in system. Please check the path selected and try again.";
                        loLdcommon.WriteToErrorLog("cIntegrityattachdownload",
                        ex.StackTrace, loLdcommon.gcErrormessage, "",
                        "ldattachmentdownload", lcSqlstmt);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                        tblFilename = null;
                        return null;
                    }
                }

                lcSqlstmt = " select  xfirmmst.cfirmname , xfirmmst.cfirmaddr , ";
                lcSqlstmt += " xfirmmst.cfirmcity , xfirmmst.cfirmpin , xfirmmst.cfirmstate ";
                lcSqlstmt += "  from source.xfirmmst ";
                lcSqlstmt += " where 1 = 1 ";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstmt, loLdcommon.gcConn);
                int nrowscount = loLdcommon.moDataadapter.Fill(new DataTable());
                // The file table's schema is set up before any query result is known; its single
                // row is added only once there is something to write.
                tblFilename.Columns.Add("Filename", typeof(string));
                tblFilename.Columns.Add("Count", typeof(Int64));



                string lcFilter = string.Empty;
                // Without a firm filter, client rows are limited to the session's gcFirmnumber.
                // Otherwise the filter text is expected to contain "IN (" in upper case, because
                // String.Replace is case-sensitive. That text is widened into a subquery over
                // xfirmclient, so the listed firms select client codes, and two closing
                // parentheses are appended.
                if (string.IsNullOrEmpty(tcFirmfilter))
                    lcFilter = " and xclients2.cfirmid = " + loLdcommon.gcFirmnumber + "  ";
                else
                    lcFilter = "  and xclients2.cclientcode " + tcFirmfilter.Replace("IN (", "In (select cclientcode from xfirmclient where cfirmid in (") + " ))  ";

                // The statement is a UNION ALL. The first select returns column captions as
                // literals from a single xclients2 row (rownum = 1); the second returns the data,
                // so the caption row travels through the same table and file as the data. Result
                // column names come from the aliases of the first select, which is why the write
                // loop can read srn, beneficiary_id_1, IFSC_Code and Bank_Name by name.
                lcSqlstmt = string.Empty;
                lcSqlstmt += "   Select 'SRN' as srn    ";
                lcSqlstmt += "  ,'Beneficiary Account Number'   ";
                lcSqlstmt += "  , 'Beneficiary Account Type' as bank_account_type_code ";
                lcSqlstmt += "  , 'Bank Account Number'       as beneficiary_banking_acc_no ";
                lcSqlstmt += "  , 'Bank IFSC Code'            as IFSC_Code ";
                lcSqlstmt += "  , 'Bank Name'                 as Bank_Name ";
                lcSqlstmt += "  , 'Company Code'              as Company_Code ";
                lcSqlstmt += "  , 'Beneficiary ID 1'          as Beneficiary_ID_1 ";
                lcSqlstmt += "  , 'Beneficiary ID 2'          as Beneficiary_ID_2 ";
                lcSqlstmt += "  , 'Beneficiary Name'          as Beneficiary_Name ";
                lcSqlstmt += "  , 'Beneficiary Address 1'     as Beneficiary_Addr1 ";
                lcSqlstmt += "  , 'Beneficiary Address 2'     as Beneficiary_Addr2 ";
                lcSqlstmt += "  , 'Beneficiary Address 3'     as Beneficiary_Addr3 ";
                lcSqlstmt += "  , 'Beneficiary email ID'      as Beneficiary_email_id ";
                lcSqlstmt += "  , 'Phone Number'              as Beneficiary_phone ";
                lcSqlstmt += "  from xclients2 where rownum = 1  ";
                // The placeholder is appended only when tnEntireclients is 0. The parameter is
                // added under the same test further down, and the two must stay in step because
                // the command binds this one value to this one placeholder.
                if (tnEntireclients == 0)
                {
                    lcSqlstmt += "  and cclientcode = :tcClientcode ";
                }
                lcSqlstmt += "    union all ";
                lcSqlstmt += "    select to_char(rownum) as srn  ";
                lcSqlstmt += "    ,xclients2.cclientcode  ";
                lcSqlstmt += "    , xclients2.caccounttype as bank_account_type_code ";
                lcSqlstmt += "    , xreceiptmap.baccountno as beneficiary_banking_acc_no ";
                lcSqlstmt += "    , xreceiptmap.cifsccode as IFSC_Code ";
                lcSqlstmt += "    , xreceiptmap.cbankname as Bank_Name ";
                // Every data row carries the fixed company code '0003', and Beneficiary_ID_1 is
                // the first 12 characters of the client code. The address is taken by substr from
                // characters 1, 51 and 101, each piece trimmed.
                lcSqlstmt += "    ,'0003' as Company_Code ";
                lcSqlstmt += "    , substr(xclients2.cclientcode,1,12) as Beneficiary_ID_1 ";
                lcSqlstmt += "    , xclients2.cpancardno as Beneficiary_ID_2 ";
                lcSqlstmt += "    , xreceiptmap.cname as Beneficiary_Name ";
                lcSqlstmt += "    , trim(substr(xreceiptmap.caddress,1,50)) as Beneficiary_Addr1 ";
                lcSqlstmt += "    , trim(substr(xreceiptmap.caddress,51,100)) as Beneficiary_Addr2 ";
                lcSqlstmt += "    , trim(substr(xreceiptmap.caddress,101,150)) as Beneficiary_Addr3 ";
                // With dormant accounts included, status 'O' with a phone string longer than four
                // characters puts the whole string in the email column and the part up to the
                // first space in the phone column. 'O' without such a phone uses cemail in both
                // columns. For status 'X', ctelnos "AAAA BBBB" gives "BBBB" as email and "AAAA "
                // as phone; anything else gives a blank.
                if (tnIncludedormant == 1)
                {

                    lcSqlstmt += "  , (case when xclients2.caccstatus = 'O' and length(trim(xclients2.ctelnos)) > 4 then xclients2.ctelnos " +
                                 "          when xclients2.caccstatus = 'O' then xclients2.cemail " +
                                 "          when xclients2.caccstatus = 'X' and length(trim(xclients2.ctelnos)) > 4 then substr(xclients2.ctelnos,instr(trim(xclients2.ctelnos),' ',1)+1,99)  " +
                                 "          else ' ' end  " +
                                 "   ) as Beneficiary_email_id " +
                                 "  , (case when xclients2.caccstatus = 'O' and length(trim(xclients2.ctelnos)) > 4 then substr(xclients2.ctelnos,1,instr(trim(xclients2.ctelnos),' ',1)) " +
                                 "          when xclients2.caccstatus = 'O' then xclients2.cemail " +
                                 "          when xclients2.caccstatus = 'X' and length(trim(xclients2.ctelnos)) > 4 then substr(xclients2.ctelnos, 1, instr(trim(xclients2.ctelnos),' ', 1))  " +
                                 "          else ' ' end " +
                                 "    ) as Beneficiary_phone  ";
                }
                else
                {
                    // Without dormant accounts, only status 'O' can reach these expressions,
                    // because the status filter below admits only 'O'.
                    lcSqlstmt += "  , (case when xclients2.caccstatus = 'O' and length(trim(xclients2.ctelnos)) > 4 then xclients2.ctelnos  " +
                                 "          when xclients2.caccstatus = 'O' then xclients2.cemail  else ' ' end " +
                                 "   ) as Beneficiary_email_id  " +
                                 "  , (case when xclients2.caccstatus = 'O' and length(trim(xclients2.ctelnos)) > 4 then substr(xclients2.ctelnos,1,instr(trim(xclients2.ctelnos),' ',1)) " +
                                 "          when xclients2.caccstatus = 'O' then xclients2.cemail end " +
                                 "    ) as Beneficiary_phone  ";
                }
                lcSqlstmt += "    from source.xreceiptmap ";
                lcSqlstmt += "    join xclients2 on(xreceiptmap.cclientcode = xclients2.cclientcode) ";
                lcSqlstmt += "    where 1 = 1";
                // The firm or client-list filter built above is spliced in after "where 1 = 1",
                // which is why that filter starts with "and".
                lcSqlstmt = lcSqlstmt + "   " + lcFilter;
                lcSqlstmt += "    and xreceiptmap.cpaymtmode in ('Others')  ";
                lcSqlstmt += "    and xreceiptmap.cstatus in ('Pending','P')  ";
                // The doubled percent signs are ordinary LIKE wildcards, so any faddon value
                // containing NEFT qualifies.
                lcSqlstmt += "    and xclients2.faddon like '%%NEFT%%' ";
                // The status test follows tnIncludedormant: ('O','X') when it is 1, only 'O'
                // otherwise. PAN and IFSC must both be present and the client must be active.
                lcSqlstmt += "    and xclients2.cpancardno is not null  and xclients2.caccstatus " + (tnIncludedormant == 1 ? "in ('O','X')" : "= 'O'") + " and xclients2.cactive = 'Y'  ";
                lcSqlstmt += "    and xreceiptmap.cifsccode is not null   order by xclients2.cclientcode";

                OracleCommand loCommand = new OracleCommand(lcSqlstmt, loLdcommon.gcConn);
                // A null tcClientcode is sent as DBNull, and an equality test against SQL NULL
                // matches no row.
                if (tnEntireclients == 0)
                    loCommand.Parameters.Add(new OracleParameter("tcClientcode", (object)tcClientcode ?? DBNull.Value));
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                int Rsframetable = loLdcommon.moDataadapter.Fill(ltblleaporphan);

                // The count includes the caption row produced by the first select. With nothing to
                // export, the connection is closed and both outputs are null.
                if (ltblleaporphan.Rows.Count == 0)
                {
                    if (((System.Data.IDbConnection)loLdcommon.gcConn).State == ConnectionState.Open)
                        ((System.Data.IDbConnection)loLdcommon.gcConn).Close();
                    loLdcommon.gcErrormessage = "No records found for export. ";
                    tblFilename = null;
                    return null;
                }
                else
                {


                    // File name = folder + "\NEFT_" + first three characters of gcFirmnumber + "_"
                    // + today as ddMMyyyy + "_" + tcFilename. A firm number shorter than three
                    // characters throws here and ends in the catch.
                    tcFilename1 = pcfname + @"\NEFT_" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + (System.DateTime.Now.ToString("ddMMyyyy")) + "_" + tcFilename;

                    // StreamWriter opened on a path replaces any existing file of that name.
                    sw = new System.IO.StreamWriter(tcFilename1);

                    nrows = ltblleaporphan.Rows.Count;
                    rowcount = 0;
                    // The single file row records the path, and its Count is stored as 0.
                    tblrow = tblFilename.NewRow();
                    tblrow["Filename"] = tcFilename1;
                    tblrow["Count"] = 0;
                    tblFilename.Rows.Add(tblrow);
                    for (int i = 0; i <= ltblleaporphan.Rows.Count - 1; i++)
                    {
                        sw.WriteLine((i + 1) + "," + Convert.ToString(ltblleaporphan.Rows[i]["srn"]).Trim() + "," + Convert.ToString(ltblleaporphan.Rows[i]["beneficiary_id_1"]).Trim()
                        + "," + ltblleaporphan.Rows[i]["IFSC_Code"].ToString().Trim() + "," + ltblleaporphan.Rows[i]["Bank_Name"].ToString().Trim()
                        + ",");

                        rowcount += 1;
                    }

                    // Flushing before the statistics call makes FileInfo.Length and the last write
                    // time reflect every line written.
                    sw.Flush();

                    // nrows and rowcount are equal here, since the loop counts once per row of the
                    // same table. Both are passed along with the file's size and last write time.
                    loLdcommon.setUserImportFilesstat(DateTime.Now, "", tcFilename1, "", "", 0, nrows, rowcount, (new System.IO.FileInfo(tcFilename1)).Length,
                        System.IO.File.GetLastWriteTime(tcFilename1));

                    if (sw != null)
                        sw.Close();

                    // The success message ends with the number of rows written, caption row
                    // included.
                    loLdcommon.gcErrormessage = " File exported successfully." + ltblleaporphan.Rows.Count;
                    if (((System.Data.IDbConnection)loLdcommon.gcConn).State == ConnectionState.Open)
                        ((System.Data.IDbConnection)loLdcommon.gcConn).Close();
                    // The query table itself is returned, not a copy; tblFilename keeps the one
                    // row naming the file.
                    return ltblleaporphan;
                }
            }


            catch (System.Exception ex)
            {

                // The failing line is taken from the digits after the first "line " in the stack
                // trace. It stays 0 when the trace carries no line numbers, as happens when no
                // debug symbols are deployed.
                int lcErrlinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line\s[0-9]+."))
                {
                    if (Regex.Match(ex.StackTrace, @"line\s[0-9]+.").Index > 0)
                    {
                        string lcRegexstr = Regex.Match(ex.StackTrace, @"line\s([0-9]+)").Groups[1].Value;
                        lcErrlinenumber = System.Convert.ToInt32(lcRegexstr);
                    }
                }
                loLdcommon.gcErrormessage = @"Error found " + @"'" +
                                            ex.Message + System.Environment.NewLine +
                                            "' while running " + MethodInfo.GetCurrentMethod().Name + " in ALDERIA module at line:" + lcErrlinenumber;
                // The log entry gets the ALDERIA tag, the session firm and user, and the last SQL
                // text built, so the failing statement can be traced.
                loLdcommon.WriteToErrorLog("ALDERIA",
                ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                loLdcommon.gcUserid, lcSqlstmt);

                // The connection and the writer are both closed here, because the exception may
                // have been thrown after either was opened.
                if (((System.Data.IDbConnection)loLdcommon.gcConn).State == ConnectionState.Open)
                    ((System.Data.IDbConnection)loLdcommon.gcConn).Close();
                if (sw != null)
                    sw.Close();

                // Both outputs are cleared so the caller sees the same null result as on every
                // other failure path.
                tblFilename = null; ltblleaporphan = null;
                return null;
            }
        }
    }
}
