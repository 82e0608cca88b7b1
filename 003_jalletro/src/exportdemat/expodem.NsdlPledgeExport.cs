/*
 * Exports pending pledge adjustments for one exchange, execution date and pledge DP id into
 * fixed-width text files, and returns a table listing the files written. It reads exchange
 * parameters and the alldp_system rows, selects unsent adjustment rows, and takes each file's slip
 * number from the slip book, committing the new counter before that file is written. Each file
 * holds a 01 header, one 03 detail line per row and a 02 trailer carrying the total quantity; a
 * new file starts after 5000 detail lines or when privateclient changes. All exported rows are
 * then marked as sent in one transaction. Failures return null and set loLdcommon.gcErrormessage.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// On success it returns the alldp_system rows plus one row per written file (only fullpath
        /// set), and tblOutExportpledge receives the selected adjustment rows; on any failure it
        /// returns null and tblOutExportpledge stays null.
        /// </summary>
        public DataTable NsdlPledgeExport(int tnEntireseries, Int64 tnStartserialno, Int64 tnEndserialno, int tnTransnet, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdExecutiondate ,int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, string tcPledgordpid, out DataTable tblOutExportpledge)
        {
            string lctmpfolder = string.Empty, lcSql, tmpfileloc, lcSlipexchange = string.Empty;
            StreamWriter sw = null;
            DataTable tmpdt;
            // The one command serves both the slip-book counter updates and the final sent-flag
            // updates, each time under its own transaction.
            OracleCommand oCmd = loLdcommon.gcConn.CreateCommand();
            // Set back to null after each commit, so the outer catch rolls back only a transaction
            // still open.
            OracleTransaction oTrnsact = null;

            // Assigned first so every early return leaves the out table null.
            tblOutExportpledge = null;

            try
            {
                // The caller must pass an already open connection; this method never opens one.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "070 : Connection to database failed" ;
                    return null;
                }

                // Environment Variable Check for Oracle 64Bit
                if (Environment.Is64BitOperatingSystem)
                {
                    // A 32-bit process on a 64-bit OS is rejected before any database work.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "205:Oracle Managed Data Access Dll's are not Properly Installed. Contact Selrirel Support";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                        return null;
                    }
                }

                // A blank path falls back to the user's temp folder; a null path throws on Trim
                // and is handled by the outer catch.
                if (tcFilePath.Trim()=="")
                {
                    tmpfileloc = System.IO.Path.GetTempPath();
                }
                else
                {
                    tmpfileloc = tcFilePath.Trim();
                }
                DirectoryInfo diFolder;

                // Check destination folder, create if required

                try
                {
                    // CreateDirectory returns the existing folder without error, so this fails
                    // only when the folder cannot be created.
                    diFolder = System.IO.Directory.CreateDirectory(tmpfileloc);
                }

                catch (Exception ex)
                {
                    string lcErrLineNo = string.Empty;
                    if (Regex.IsMatch(ex.StackTrace, "line"))
                    {
                        if (Regex.Match(ex.StackTrace, "line").Index > 0)
                        { string currLineNo = Convert.ToString(ex.StackTrace.Substring((ex.StackTrace.IndexOf("line", 0) + 6))); }
                    }
                    // The failure goes to the error log with the method name and stack trace; firm
                    // number and user are passed as empty strings here.
                    loLdcommon.gcErrormessage = "435:log File directory does not exist and cannot be reated :" + tmpfileloc + ". Contact Selrirel Support";
                    loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "","",lctmpfolder);
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                    return null;
                }

                tmpdt = new DataTable();

                lcSql = "";
                // Single quotes in the exchange code are doubled so the value stays inside its SQL
                // literal; the financial year is concatenated as is.
                lcSql = "select upper(nsdlexchtype) as nsdlexchtype,brokerid,dpid,exchcalclbalpledge,exchcalclbalpledgeout,exchcalclbalpledgein,exchcalclbalpledgedisciplinaryout,exchcalclbalpledgedisciplinaryin from nsdl_exchangemst where exchangecode='" + tcExchangecode.Replace("'", "''") + "' and finyear=" + loLdcommon.gcFinancialyear + "";
                // Only row 0 of this table is read later (excsmasdpidint, nsdldpid, excsmasdpid,
                // hostname, tramcdsl, staffcode), so it must contain those columns or the header
                // and detail lines throw.
                tmpdt = loAldeRia.getExchangeparameter(1, 1, lcSql, "", tcBackend, "", tcExchangecode, tcExchangeoperation, loLdcommon);
                // The callee reports failure through gcErrormessage. Any message whose first two
                // characters are not "OK" aborts the export.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                    return null;
                }

                DataTable tmpbackendpath1;
                tmpbackendpath1 = new DataTable();
                lcSql = "";

                // Besides supplying its rows, this table's schema is reused as the return table:
                // every file written is appended as a new row with fullpath set.
                lcSql = "select fullpath,hostname from alldp_system";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int _1 = loLdcommon.moDataadapter.Fill(tmpbackendpath1);

                DataTable stkccmgldspldgre;

                stkccmgldspldgre = new DataTable();
                lcSql = String.Empty;
                // Old-style Oracle joins; the (+) marks the outer side, so a missing exchange
                // master or balance row still yields a row with nulls in those columns.
                lcSql += "select a.clientadjustmentid,a.transqty,a.transdate,a.exchangecode,d.loanagreement as obligation, ";
                lcSql += "g.isinnumber,g.scripcode,g.scripname,g.beccid,upper(h.nsdlexchtype) as nsdlexchtype,i.dpid as exch_dpid,i.brokerid as exch_brokerid, ";
                lcSql += "e.dpid,e.clientid,j.boid,";
                lcSql += "d.clientid as ldclient_id,e.clientname,k.parentdepository,k.excsmforslip,k.cmbpid,d.cmbpid as cmbpidrequest,";
                lcSql += "k.systembranch,k.privateclient,k.staffcode,d.empcode,d.scheme,e.activitystatus,d.autoallocreleasetransfer ";
                lcSql += "from clientadjustment a,";
                lcSql += " clientadjustmenthdr d,";
                lcSql += " alldpaccount e,";
                lcSql += " accountledger f, ";
                lcSql += " nsdl_isinmst g,";
                lcSql += " nsdl_exchangemst h,";
                lcSql += " alldp_system i,";
                lcSql += " securitiesbalances j,";
                lcSql += " boacctmst k";
                lcSql += " where a.clientadjustmentid=d.clientadjustmentid";
                lcSql += " and d.cmbpid=e.cmbpid";
                lcSql += " and d.clientid=e.clientid";
                lcSql += " and d.cmbpid=f.cmbpid";
                lcSql += " and d.clientid=f.clientid";
                lcSql += " and a.isin=g.isinnumber(+)";
                lcSql += " and a.exchangecode=h.exchangecode(+)";
                // The first branch filters on the requested exchange operation. The second branch
                // of the UNION ALL takes only the other operations, so no row appears in both.
                lcSql += " and a.exchangeoperation=:exchangeoperation";
                // Only rows not yet exported are taken; the final updates set exchangesent to 1,
                // so a second run does not pick the same rows again.
                lcSql += " and d.exchangesent=0";
                lcSql += " and g.scripcode is not null";
                lcSql += " and d.exchangecode=h.exchangecode(+)";
                lcSql += " and j.exchangecode(+)=d.exchangecode";
                lcSql += " and j.isin(+)=d.isin";
                lcSql += " and d.execdate=f.vdt";
                lcSql += " and d.finyear=" + loLdcommon.gcFinancialyear + "";
                lcSql += " and d.execdate=to_date('" + tdExecutiondate.ToString("dd-MMM-yyyy") + "','dd-MM-yyyy')";
                lcSql += " and d.cmbpid=:pledgordpid";
                // When tnEntireseries is 1 the whole date is exported; otherwise only ids in the
                // inclusive range, added to both UNION branches so the two halves agree.
                if (tnEntireseries != 1)
                {
                    lcSql += " and a.clientadjustmentid between " + tnStartserialno + " and " + tnEndserialno;
                }
                lcSql += " union ALL ";
                lcSql += " select a.clientadjustmentid,a.transqty,a.transdate,a.exchangecode,d.loanagreement as obligation, ";
                lcSql += " g.isinnumber,g.scripcode,g.scripname,g.beccid,upper(h.nsdlexchtype) as nsdlexchtype,i.dpid as exch_dpid,i.brokerid as exch_brokerid, ";
                lcSql += " e.dpid,e.clientid,j.boid,";
                lcSql += " d.clientid as ldclient_id,e.clientname,k.parentdepository,k.excsmforslip,k.cmbpid,d.cmbpid as cmbpidrequest,";
                lcSql += " k.systembranch,k.privateclient,k.staffcode,d.empcode,d.scheme,e.activitystatus,d.autoallocreleasetransfer ";
                lcSql += "from clientadjustment a,";
                lcSql += " clientadjustmenthdr d,";
                lcSql += " alldpaccount e,";
                lcSql += " accountledger f, ";
                lcSql += " nsdl_isinmst g,";
                lcSql += " nsdl_exchangemst h,";
                lcSql += " alldp_system i,";
                lcSql += " securitiesbalances j,";
                lcSql += " boacctmst k";
                lcSql += " where a.clientadjustmentid=d.clientadjustmentid";
                lcSql += " and d.cmbpid=e.cmbpid";
                lcSql += " and d.clientid=e.clientid";
                lcSql += " and d.cmbpid=f.cmbpid";
                lcSql += " and d.clientid=f.clientid";
                lcSql += " and a.isin=g.isinnumber(+)";
                lcSql += " and a.exchangecode=h.exchangecode(+)";
                lcSql += " and (a.exchangeoperation is null or a.exchangeoperation!=:exchangeoperation)";
                lcSql += " and d.exchangesent=0";
                lcSql += " and g.scripcode is not null";
                lcSql += " and d.exchangecode=h.exchangecode(+)";
                lcSql += " and j.exchangecode(+)=d.exchangecode";
                lcSql += " and j.isin(+)=d.isin";
                lcSql += " and d.execdate=f.vdt";
                lcSql += " and d.finyear=" + loLdcommon.gcFinancialyear + "";
                lcSql += " and d.execdate=to_date('" + tdExecutiondate.ToString("dd-MMM-yyyy") + "','dd-MM-yyyy')";
                lcSql += " and d.cmbpid=:pledgordpid";
                if (tnEntireseries != 1)
                {
                    lcSql += " and a.clientadjustmentid between " + tnStartserialno + " and " + tnEndserialno;
                }

                // The ORDER BY sorts the combined UNION result; privateclient is not a sort key,
                // so rows alternating between 0 and 1 each force a new file.
                lcSql += " order by cmbpidrequest,obligation,ldclient_id";
                OracleCommand oSelCmd = loLdcommon.gcConn.CreateCommand();
                // Each placeholder appears once in each UNION branch; binding by name lets one
                // parameter fill both, where ODP.NET's default positional binding would not.
                oSelCmd.BindByName = true;
                oSelCmd.CommandText = lcSql;
                oSelCmd.Parameters.Add("exchangeoperation", OracleDbType.Varchar2).Value = tcExchangeoperation;
                oSelCmd.Parameters.Add("pledgordpid", OracleDbType.Varchar2).Value = tcPledgordpid;
                loLdcommon.moDataadapter = new OracleDataAdapter(oSelCmd);
                int _2 = loLdcommon.moDataadapter.Fill(stkccmgldspldgre);

                // No matching rows is an error result, not an empty export.
                if (stkccmgldspldgre.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                    loLdcommon.gcErrormessage = "004 : There Are No Records For This Selection Criterion";
                    return null;
                }

                // Parallel per-row lists: ou_pk holds the adjustment ids to mark as sent,
                // ou_clientadjustid the client ids, and ou_seqno (filled later) the slip number of
                // each row's file.
                List<long> ou_pk = new List<long> { };
                List<long> ou_clientadjustid = new List<long> { };
                List<long> ou_seqno = new List<long> { };

                lcSlipexchange = string.Empty;
                Int32 prow = 0;

                // lcSlipexchange is overwritten on each pass, so the header uses the value from
                // the last row; prow ends equal to the row count.
                for (Int32 uCnt = 0; uCnt <= stkccmgldspldgre.Rows.Count - 1; uCnt++)
                {
                    ou_pk.Add(Convert.ToInt64(stkccmgldspldgre.Rows[uCnt]["clientadjustmentid"]));
                    ou_clientadjustid.Add(Convert.ToInt64(stkccmgldspldgre.Rows[uCnt]["ldclient_id"]));
                    prow = prow + 1;

                    // autoallocreleasetransfer 0 takes the requesting cmbpid, any other value the
                    // parent depository; a null in this column makes Convert.ToInt16 throw.
                    if (Convert.ToInt16(stkccmgldspldgre.Rows[uCnt]["autoallocreleasetransfer"]) == 0)
                    {
                        lcSlipexchange = Convert.ToString(stkccmgldspldgre.Rows[uCnt]["cmbpidrequest"]);
                    }
                    else
                    {
                        lcSlipexchange = Convert.ToString(stkccmgldspldgre.Rows[uCnt]["parentdepository"]);
                    }
                }

                DataRow winrow = null;

                // prow equals the non-zero row count here, so this block runs for every export
                // that got past the empty check.
                if (prow != 0)
                {
                    Int32 tnnsdlslipnum = 1;

                    // The slip book is filtered by a fixed DP id and the exchange code; only its
                    // first row is used.
                    DataTable stmslipbookmst = loAldeRia.getslipbook(1, 1, "", "dpid='IN301814' and exchcode='" + tcExchangecode.Replace("'", "''") + "'", "", loLdcommon);
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                        return null;
                    }

                    if (stmslipbookmst.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Nsdl Slips are not available.Kindly Reject all the Exchange Obligation.";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                        return null;
                    }

                    // Slip number is base plus used count, then the count is incremented, e.g.
                    // slipno 1000 and lastslipused 4 give slip 1004 and store 5, so the next file
                    // gets 1005.
                    tnnsdlslipnum = Convert.ToInt32(stmslipbookmst.Rows[0]["slipno"]) + Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]);
                    stmslipbookmst.Rows[0]["lastslipused"] = Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]) + 1;

                    oCmd.CommandType = System.Data.CommandType.Text;
                    // The counter is committed in its own short transaction before the file is
                    // written, so the slip number stays consumed even if the export fails
                    // afterwards.
                    oTrnsact = loLdcommon.gcConn.BeginTransaction();
                    oCmd.Transaction = oTrnsact;
                    oCmd.CommandText = "";
                    oCmd.CommandText += "update slipbookmst set ";
                    oCmd.CommandText += " lastslipused =:lastslipused ";
                    oCmd.CommandText += " where firmnumber=:firmnumber  and apcode=:apcode and cmbpid=:cmbpid ";
                    // oCmd does not set BindByName, so parameters bind by position and are added
                    // in the same order as the placeholders in the UPDATE.
                    oCmd.Parameters.Clear();
                    OracleParameter oraparalastslipused = oCmd.Parameters.Add("lastslipused", Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]));
                    OracleParameter oraparafirmnumber = oCmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    OracleParameter oraparaapcode = oCmd.Parameters.Add("apcode", stmslipbookmst.Rows[0]["apcode"]);
                    oCmd.Parameters.Add("cmbpid", stmslipbookmst.Rows[0]["cmbpid"]);
                    OracleParameter oranncdsl = new OracleParameter("nsdlcdsl", stmslipbookmst.Rows[0]["nsdlcdsl"]);
                    OracleParameter oraparaexchcode = new OracleParameter("exchcode", stmslipbookmst.Rows[0]["exchcode"]);
                    int upd4 = oCmd.ExecuteNonQuery();

                    oTrnsact.Commit();
                    oTrnsact = null;

                    // Files go to a subfolder named after the exchange code, under a random name
                    // with a .fil extension; the path is joined with backslashes.
                    string tmpfileloc1 = tmpfileloc + @"\" + tcExchangecode.Trim() + @"\" + Path.GetRandomFileName() + ".fil";
                    System.IO.Directory.CreateDirectory(tmpfileloc + @"\" + tcExchangecode.Trim());

                    try
                    {
                        // A failed delete only sets a warning; the StreamWriter below then
                        // overwrites the file.
                        if (File.Exists(tmpfileloc1)) { File.Delete(tmpfileloc1); }
                    }
                    catch (System.Exception excep)
                    {
                        loLdcommon.gcWarningmessage="Unable to Delete File in Temporary Folder - "+ tmpfileloc1 +"";
                    }

                    sw = new StreamWriter(tmpfileloc1);

                    // The new row carries only fullpath; hostname and any other columns stay null.
                    winrow = tmpbackendpath1.NewRow();
                    winrow["fullpath"] = tmpfileloc1;
                    tmpbackendpath1.Rows.Add(winrow);

                    Int32 reccnt;
                    // The header's record count is capped at 5000, matching the split size, e.g.
                    // 7200 rows of one privateclient value give headers of 5000 and 2200.
                    if (prow > 5000)
                    {
                        reccnt = 5000;
                    }
                    else
                    {
                        reccnt = prow;
                    }

                    // Header: 8-digit slip number, 01, a fixed DP id, the slip exchange, 6-digit
                    // record count, today's date, the user id cut or padded to 8, then an 8-char
                    // id taken from nsdldpid when autoallocreleasetransfer is 1, from excsmasdpid
                    // for a private client, otherwise from hostname. Row 0 decides these choices.
                    sw.WriteLine(tnnsdlslipnum.ToString().Trim().PadLeft(8, '0') + "01IN301814" + lcSlipexchange.Trim().ToUpper() + (Convert.ToInt16(stkccmgldspldgre.Rows[0]["privateclient"]) == 1 ? "" : Convert.ToInt16(tmpdt.Rows[0]["excsmasdpidint"]) == 1 ? "" : "") + reccnt.ToString().Trim().PadLeft(6, '0') + DateTime.Now.ToString("yyyyMMdd") + loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8) + "" + (Convert.ToInt16(stkccmgldspldgre.Rows[0]["autoallocreleasetransfer"]) == 1 ? Convert.ToString(tmpdt.Rows[0]["nsdldpid"]).Trim().PadRight(8, ' ') : Convert.ToInt16(stkccmgldspldgre.Rows[0]["privateclient"]) == 1 ? Convert.ToString(tmpdt.Rows[0]["excsmasdpid"]).Trim().PadRight(8, ' ') : Convert.ToString(tmpdt.Rows[0]["hostname"]).Trim().PadRight(8, ' ')) + "  ");

                    // _reccount is the total across all files and _recprocess a running count over
                    // all files, both passed to the import-stat call for each file.
                    Int32 _reccount = stkccmgldspldgre.Rows.Count;
                    Int32 _recprocess = 0;
                    string lcPrvobligation = string.Empty;
                    double lnDrqty = 0;
                    Int32 reccntmax = 0;
                    Int32 _seqno = 1;
                    // -1 means no row handled yet, so the first row never triggers a split.
                    Int16 lnpvtclt = -1;
                    string cstransqty = string.Empty;
                    for (Int32 loop = 0; loop <= stkccmgldspldgre.Rows.Count - 1; loop++)
                    {
                        // && binds tighter than ||: split when privateclient differs from the
                        // previous row, or when the current file already holds 5000 detail lines.
                        if (lnpvtclt != -1 && lnpvtclt != Convert.ToInt16(stkccmgldspldgre.Rows[loop]["privateclient"]) || (reccntmax) == 5000)
                        {
                            // The trailer quantity is the file's summed quantity times 1000,
                            // zero-padded to 18, e.g. 12.5 becomes 12500 and then
                            // "000000000000012500".
                            double cstransqty_conv = lnDrqty * 1000;
                            cstransqty = cstransqty_conv.ToString().Trim();
                            cstransqty = cstransqty.PadLeft(18, '0');
                            sw.WriteLine(tnnsdlslipnum.ToString().Trim().PadLeft(8, '0') + "02" + "".PadLeft(36, '0') + "".PadLeft(15, ' ') + "".PadLeft(72, '0') + cstransqty + "".PadLeft(54, '0') + "".PadLeft(144, '0') + "".PadRight(90, '0') + "".PadLeft(30, ' ') + cstransqty);

                            // The file is closed before its size and last write time are read and
                            // recorded by setUserImportFilesstat.
                            if (sw != null) { sw.Close(); string lcmulfyimport = loLdcommon.setUserImportFilesstat(tdExecutiondate, "PL", tmpfileloc1, tcExchangecode,"", 0, _reccount, _recprocess, new System.IO.FileInfo(tmpfileloc1).Length, File.GetLastWriteTime(tmpfileloc1)); }
                            // Per-file counters restart so the next file's sequence numbers and
                            // total begin fresh.
                            reccntmax = 0;

                            _seqno = 1;

                            lnDrqty = 0;

                            tmpfileloc1 = tmpfileloc + @"\" + tcExchangecode.Trim() + @"\" + Path.GetRandomFileName() + ".fil";

                            try
                            {
                                if (File.Exists(tmpfileloc1)) { File.Delete(tmpfileloc1); }
                            }
                            catch
                            {
                                loLdcommon.gcWarningmessage="Unable to Delete File in Temporary Folder - "+ tmpfileloc1 +"";
                            }
                            sw = new StreamWriter(tmpfileloc1);

                            winrow = tmpbackendpath1.NewRow();
                            winrow["fullpath"] = tmpfileloc1;
                            tmpbackendpath1.Rows.Add(winrow);

                            // On a privateclient change the next header counts all rows still
                            // ahead; otherwise 5000 is subtracted, e.g. 12000 rows of one value
                            // give headers 5000, 5000, then 2000. When both conditions hold, the
                            // first branch wins.
                            if (lnpvtclt != Convert.ToInt16(stkccmgldspldgre.Rows[loop]["privateclient"]))
                            {
                                prow = stkccmgldspldgre.Rows.Count - loop;
                            }
                            else
                            {
                                prow = prow - 5000;
                            }

                            if (prow > 5000) { reccnt = 5000; } else { reccnt = prow; }

                            // Each new file consumes the next slip number and commits the counter,
                            // the same way as the first file.
                            tnnsdlslipnum = Convert.ToInt32(stmslipbookmst.Rows[0]["slipno"]) + Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]);
                            stmslipbookmst.Rows[0]["lastslipused"] = Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]) + 1;

                            oCmd.CommandType = System.Data.CommandType.Text;
                            oTrnsact = loLdcommon.gcConn.BeginTransaction();
                            oCmd.Transaction = oTrnsact;
                            oCmd.CommandText = "";

                            oCmd.CommandText += "update slipbookmst set ";
                            oCmd.CommandText += " lastslipused =:lastslipused ";
                            oCmd.CommandText += " where firmnumber=:firmnumber  and apcode=:apcode and cmbpid=:cmbpid";

                            oCmd.Parameters.Clear();
                            OracleParameter oraparalastslipused1 = oCmd.Parameters.Add("lastslipused", Convert.ToInt32(stmslipbookmst.Rows[0]["lastslipused"]));
                            OracleParameter oraparafirmnumber1 = oCmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                            oCmd.Parameters.Add("apcode", stmslipbookmst.Rows[0]["apcode"]);
                            OracleParameter oraparacmbpid = oCmd.Parameters.Add("cmbpid", stmslipbookmst.Rows[0]["cmbpid"]);
                            OracleParameter oranncdsl1 = new OracleParameter("nsdlcdsl", stmslipbookmst.Rows[0]["nsdlcdsl"]);
                            OracleParameter oraparaexchcode1 = new OracleParameter("exchcode", stmslipbookmst.Rows[0]["exchcode"]);
                            int upd31 = oCmd.ExecuteNonQuery();

                            oTrnsact.Commit();
                            oTrnsact = null;

                            // This header takes its privateclient and autoallocreleasetransfer
                            // choices from the row that opens the file, not from row 0.
                            sw.WriteLine(tnnsdlslipnum.ToString().Trim().PadLeft(8, '0') + "01IN301814" + lcSlipexchange.Trim().ToUpper() + (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["privateclient"]) == 1 ? "" : Convert.ToInt16(tmpdt.Rows[0]["excsmasdpidint"]) == 1 ? "" : "") + reccnt.ToString().Trim().PadLeft(6, '0') + DateTime.Now.ToString("yyyyMMdd") + loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8) + "" + (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 1 ? Convert.ToString(tmpdt.Rows[0]["nsdldpid"]).Trim().PadRight(8, ' ') : Convert.ToInt16(stkccmgldspldgre.Rows[loop]["privateclient"]) == 1 ? Convert.ToString(tmpdt.Rows[0]["excsmasdpid"]).Trim().PadRight(8, ' ') : Convert.ToString(tmpdt.Rows[0]["hostname"]).Trim().PadRight(8, ' ')) + "  ");
                        }

                        // The row's loan agreement, trimmed, is written into the detail line
                        // padded to 35 characters.
                        lcPrvobligation = stkccmgldspldgre.Rows[loop]["obligation"].ToString().Trim();

                        // One entry per row, in the same order as ou_pk, recording which slip the
                        // row went into.
                        ou_seqno.Add(tnnsdlslipnum);
                        lnpvtclt = Convert.ToInt16(stkccmgldspldgre.Rows[loop]["privateclient"]);

                        // Detail quantity uses the same ×1000, 18-digit zero-padded form as the
                        // trailer.
                        double cstransqty_conv1 = Convert.ToDouble(stkccmgldspldgre.Rows[loop]["transqty"]) * 1000;
                        cstransqty = cstransqty_conv1.ToString().Trim();
                        cstransqty = cstransqty.PadLeft(18, '0');

                        // Detail line: slip number, 03, 6-digit sequence within the file, a fixed
                        // id, beccid (zero-padded to 14 when autoallocreleasetransfer is nonzero,
                        // else 14 spaces), ISIN, exchange type, quantity, execution date, boid,
                        // broker id, obligation and fixed fillers; the tail fields depend on
                        // autoallocreleasetransfer, privateclient and tramcdsl/excsmasdpidint from
                        // tmpdt, and 03 is added only for CA-PLDG-SET.
                        sw.WriteLine(tnnsdlslipnum.ToString().Trim().PadLeft(8, '0') +  "03" + _seqno.ToString().Trim().PadLeft(6, '0') + "IN300850" + (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 0 ? "".PadLeft(14, ' ') : Convert.ToString(stkccmgldspldgre.Rows[loop]["beccid"]).PadLeft(14, '0')) + Convert.ToString(stkccmgldspldgre.Rows[loop]["isinnumber"]).Trim() + Convert.ToString(stkccmgldspldgre.Rows[loop]["nsdlexchtype"]) + cstransqty + "2601" +"".PadRight(8, ' ') +"".PadRight(16, ' ') + tdExecutiondate.ToString("yyyyMMdd") + "".PadRight(6, ' ') + Convert.ToString(stkccmgldspldgre.Rows[loop]["boid"]).Trim() + Convert.ToString(stkccmgldspldgre.Rows[loop]["exch_brokerid"]).Trim() + "".PadLeft(2, ' ') + "".PadLeft(8, ' ') + "".PadRight(17, ' ') + lcPrvobligation.PadRight(35, ' ') + "".PadLeft(50, ' ') + "".PadLeft(50, ' ') + "".PadLeft(35, ' ') + "TRANSFER IN BO  A/C                           " + "".PadLeft(16, ' ') +
                        (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 1 && Convert.ToString(tmpdt.Rows[0]["tramcdsl"]) == "0" ? "".PadRight(8, ' ') : Convert.ToString(stkccmgldspldgre.Rows[loop]["parentdepository"]).Trim()) +
                        (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 0 || lnpvtclt == 1 ? "" : Convert.ToString(tmpdt.Rows[0]["tramcdsl"]) == "0" ? "" : "03") +
                        ((Convert.ToInt16(tmpdt.Rows[0]["excsmasdpidint"]) == 1 && Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 0 && lnpvtclt != 1) || (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 1 && Convert.ToString(tmpdt.Rows[0]["tramcdsl"]) == "0") ? "".PadRight(8, ' ') : Convert.ToString(tmpdt.Rows[0]["excsmasdpid"]).Trim().PadRight(8, ' ')) +
                        (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) != 1 && Convert.ToString(tmpdt.Rows[0]["tramcdsl"]) == "0" ? Convert.ToString(tmpdt.Rows[0]["hostname"]).Trim().PadRight(8, ' ') : Convert.ToString(tmpdt.Rows[0]["staffcode"]).Trim().PadRight(8, ' ')) +
                        (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) != 0 && Convert.ToString(tmpdt.Rows[0]["tramcdsl"]) == "0" ? Convert.ToString(stkccmgldspldgre.Rows[loop]["systembranch"]) : "".PadRight(8, ' ')) + Convert.ToString(stkccmgldspldgre.Rows[loop]["empcode"]) + (tcExchangeoperation.Trim() =="DEPLEDGE" ? "" : tcExchangeoperation.Trim() =="CA-PLDG-SET" ? "03" : tcExchangeoperation.Trim() =="CA-PLDG-CREATE" ? "" : tcExchangeoperation.Trim() =="CA-PLDG-RELEASE" ? "" : tcExchangeoperation.Trim() =="" ? "" : "") + (lnpvtclt == 1 ? "" : Convert.ToString(stkccmgldspldgre.Rows[loop]["activitystatus"]).Trim().PadLeft(2, '0')) + "".PadLeft(12, ' ') + "11" + (Convert.ToInt16(stkccmgldspldgre.Rows[loop]["autoallocreleasetransfer"]) == 0 ? Convert.ToString(stkccmgldspldgre.Rows[loop]["cmbpidrequest"]).Trim() : Convert.ToString(stkccmgldspldgre.Rows[loop]["parentdepository"]).Trim()) + "".PadRight(338, ' '));
                        _recprocess = _recprocess + 1;

                        _seqno = _seqno + 1;
                        // Running total for this file's trailer; it is reset whenever a new file
                        // starts.
                        lnDrqty = lnDrqty + Convert.ToDouble(stkccmgldspldgre.Rows[loop]["transqty"]);
                        reccntmax = reccntmax + 1;

                    }

                    // After the loop the last open file still needs its trailer, built from the
                    // remaining total.
                    double cstransqty_conv2 = lnDrqty * 1000;
                    cstransqty = cstransqty_conv2.ToString().Trim();
                    cstransqty = cstransqty.PadLeft(18, '0');

                    sw.WriteLine(tnnsdlslipnum.ToString().Trim().PadLeft(8, '0') + "02" + "".PadLeft(36, '0') + "".PadLeft(15, ' ') + "".PadLeft(72, '0') + cstransqty + "".PadLeft(54, '0') + "".PadLeft(144, '0') + "".PadRight(90, '0') + "".PadLeft(30, ' ') + cstransqty);

                    if (sw != null)
                    {
                        sw.Close();
                        // The last file is recorded the same way as the files closed inside the
                        // loop.
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "PL", tmpfileloc1, tcExchangecode, "", 0, _reccount, _recprocess, new System.IO.FileInfo(tmpfileloc1).Length, File.GetLastWriteTime(tmpfileloc1));
                    }

                    // Overwritten by the final message below once the rows are marked as sent.
                    loLdcommon.gcErrormessage = "000:Done";
                }

                if (ou_pk.Count > 0)
                {
                    // Both sent-flag updates share one transaction, so they commit or roll back
                    // together.
                    oTrnsact = loLdcommon.gcConn.BeginTransaction();
                    oCmd.Transaction = oTrnsact;

                    OracleParameter oraparaph = new OracleParameter("ph", OracleDbType.NChar);
                    OracleParameter oraparacph = new OracleParameter("cph", OracleDbType.NChar);
                    OracleParameter oraparaslip = new OracleParameter("sliphh", OracleDbType.NChar);

                    lcSql = "";
                    lcSql += "update clientadjustmenthdr set ";
                    // The user id is embedded as a literal and senton takes the database clock;
                    // the exchangesent=0 guard leaves rows already marked untouched.
                    lcSql += "exchangesent=1,sentby='" + loLdcommon.gcUserid + "',senton=sysdate where ";
                    lcSql += " clientadjustmentid=:ph and exchangesent=0 and finyear=" + loLdcommon.gcFinancialyear + "";

                    oCmd.CommandText = lcSql;

                    // Array binding runs the statement once per element of the bound array, here
                    // once per exported adjustment id.
                    oCmd.ArrayBindCount = Convert.ToInt32(ou_pk.Count);
                    // Clearing first lets the same :ph parameter object be added again, now with
                    // the id array as its value.
                    oCmd.Parameters.Clear();
                    oraparaslip.Value = ou_seqno.ToArray();
                    oCmd.Parameters.Add(oraparaph).Value = ou_pk.ToArray();
                    oraparacph.Value = ou_clientadjustid.ToArray();

                    int upd = oCmd.ExecuteNonQuery();

                    lcSql = "";
                    lcSql += "update clientadjustment set ";
                    lcSql += "exchangesent=1,sentby='" + loLdcommon.gcUserid + "',senton=sysdate where ";
                    // The detail table is marked only where exchanstatus is 'P'; other rows that
                    // went into the file keep exchangesent=0.
                    lcSql += " clientadjustmentid=:ph and exchanstatus='P' and exchangesent=0 and finyear=" + loLdcommon.gcFinancialyear + "";

                    oCmd.CommandText = lcSql;


                    oCmd.ArrayBindCount = Convert.ToInt32(ou_pk.Count);
                    oCmd.Parameters.Clear();
                    oraparaslip.Value = ou_seqno.ToArray();
                    oCmd.Parameters.Add(oraparaph).Value = ou_pk.ToArray();
                    oraparacph.Value = ou_clientadjustid.ToArray();

                    int upd1 = oCmd.ExecuteNonQuery();
                }

                // A transaction is still open here only when the sent-flag updates ran; the
                // slip-book transactions were already committed and nulled.
                if (oTrnsact != null) { oTrnsact.Commit(); };

                loLdcommon.gcErrormessage = "000:Pledge Exported to NSDL";
                // The out table hands the exported rows back to the caller.
                tblOutExportpledge = stkccmgldspldgre;
                return tmpbackendpath1;
            }

            catch (Exception ex)
            {
                // The line number is parsed from the "line N" text of the stack trace and stays 0
                // when the trace has none.
                int currLineNo = 0;
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    { int.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out currLineNo); }
                }
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "000:Method :" + MethodBase.GetCurrentMethod().Name + ":Line#:" + currLineNo;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lctmpfolder);
                // Only the open transaction is rolled back; slip numbers already committed stay
                // consumed.
                if (oTrnsact != null) { oTrnsact.Rollback(); }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) { loLdcommon.gcConn.Close(); };
                // The writer is closed so a partly written file is released; the file itself
                // remains on disk.
                if (sw != null) { sw.Close(); }
                return null;
            }

        }
    }
}
