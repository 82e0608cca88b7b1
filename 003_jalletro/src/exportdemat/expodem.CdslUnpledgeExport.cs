/*
 * Exports the un-pledge requests for one firm, execution date and request id into text files, then
 * records the exported rows in the database. The method first checks that the shared connection is
 * open and that the process bitness suits the OS, and makes sure the output directory exists. It
 * reads the exchange parameters, then writes the Pledgrtype 0 rows into LockinPledgeInvoke files,
 * starting a new file for each Feanaltbit group. Next it writes PledgorConfirmation and
 * PledgeeConfirmation files from the rows with Pledgrtype other than 0. Finally, in one
 * transaction, it copies the exported rows into dpmcd.gntbanallog and marks them. Status passes
 * through loLdcommon.gcErrormessage, and the caller gets back a table that lists every file path
 * written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Returns the mvnsdlirexp-shaped table with one added Exportfiles row for each file
        /// written, or null on any failure. The out table receives the Pledgrtype 0 rows, but only
        /// on success. tnEntireseries 1 turns off the Shareholderid range filter. tnDirectexport
        /// chooses how the invoke header line ends.
        /// </summary>
        public DataTable CdslUnPledgeExport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdExecutiondate, int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, string tcPledgordpid, out DataTable tblOutExportpledge)
        {
            string remoteFilePath = string.Empty;
            StreamWriter sw = null;
            // The command is created before the try block. Later it carries the array-bound insert
            // and update inside the transaction.
            OracleCommand gobjcmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction transaction = null;
            // Cleared first, so that every early return leaves the out table null.
            tblOutExportpledge = null;
            try
            {
                // The method does not open the connection itself; it must already be open. Most of
                // the failure paths below close it, so the caller has to reopen it after a null
                // return.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is not open";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is rejected. On a 32-bit OS this check passes.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "x64 Microsoft ODBC Drivers for Oracle is required to process this file";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                string localFilePath;
                // A blank or whitespace-only path falls back to the user temp directory. Otherwise
                // the trimmed path is used.
                if (tcFilePath.Trim() == "")
                    localFilePath = Path.GetTempPath();
                else
                    localFilePath = tcFilePath.Trim();
                try
                {
                    // CreateDirectory does nothing if the directory already exists. It only throws
                    // when the path cannot be created, for example when a path segment is invalid.
                    DirectoryInfo dir = Directory.CreateDirectory(localFilePath);
                }
                catch (Exception loError)
                {
                    // Takes everything after the first ":line" in the stack trace, skipping the
                    // six characters of ":line ".
                    string lcCulpritLine = string.Empty;
                    if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, @":line \d+"))
                        if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @":line \d+").Index > 0)
                            lcCulpritLine = Convert.ToString(loError.StackTrace.Substring(loError.StackTrace.IndexOf(":line", 0) + 6));
                    loLdcommon.gcErrormessage = "Error creating directory " + localFilePath + " please check if path is correct";
                    // Logged without firm or user, unlike the outer catch.
                    loLdcommon.WriteToErrorLog("CdslUnPledgeExport", loError.StackTrace, loLdcommon.gcErrormessage, "", "", remoteFilePath);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // Doubling single quotes lets these values sit inside the single-quoted literals
                // of the SQL built below; for example, ab'c becomes ab''c. A null becomes an empty
                // string.
                string lcSafeExchangecode = (tcExchangecode ?? string.Empty).Replace("'", "''");
                string lcSafeFinancialyear = (loLdcommon.gcFinancialyear ?? string.Empty).Replace("'", "''");
                string lcSafeExchangeoperation = (tcExchangeoperation ?? string.Empty).Replace("'", "''");
                string lcSafeFirmnumber = (loLdcommon.gcFirmnumber ?? string.Empty).Replace("'", "''");
                string lcSafePledgordpid = (tcPledgordpid ?? string.Empty).Replace("'", "''");
                string lcSafeUserid = (loLdcommon.gcUserid ?? string.Empty).Replace("'", "''");

                //Get parameter export
                DataTable dtbParameterexport = new DataTable();
                string lcExchange;
                // Filters exchangeparameter on the exchange code and on a trimmed settno equal to
                // the financial year. The row shape actually used later comes from
                // getExchangeparameter: row 0 must have the columns "fieldname" and "fieldtype".
                lcExchange = " Select oututputvalue, Outagginputvalue from exchangeparameter " + " where exchangecode = '" + lcSafeExchangecode +
                         "' and trim(settno) = '" + lcSafeFinancialyear + "'";
                dtbParameterexport = loAldeRia.getExchangeparameter(1, 1, lcExchange, "", tcBackend, " ", tcExchangecode, tcExchangeoperation, loLdcommon);
                // The helper reports success through gcErrormessage. Any message that does not
                // start with the uppercase letters OK stops the export before any file is written.
                if (loLdcommon.gcErrormessage.Substring(0,2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                DataTable dtbWorkSpac = new DataTable();
                string lcSql = "";
                // dtbWorkSpac takes its schema, including the Exportfiles column, from
                // mvnsdlirexp. Any rows already in that table stay in the returned table ahead of
                // the new file paths.
                lcSql = "Select * from mvnsdlirexp";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int loToExport = loLdcommon.moDataadapter.Fill(dtbWorkSpac);

                DataTable dtbExportpledge = new DataTable();
                lcSql = string.Empty;
                // The first branch of the union reads the current-schema tables. The CASE
                // expression, aliased Cltdpid, picks CMBPID when Opertype starts with BP. The
                // plain h.cltdpid is selected as well, so two result columns share that name.
                // exrdpid is aliased cmbpid and read later as Cmbpid.
                lcSql += " Select substr(feanaltbit,1,5) , H.Reqid, H.Featuretype ,H.Feanaltbit, H.Reqdtfrom,H.Reqdtto, H.Reqduration, H.Dptid, H.Exgcode,";
                lcSql = lcSql + " '" + lcSafeExchangeoperation + "' Exchangeoperation,";
                lcSql += " h.Pledgmode, case when H.Opertype like 'BP%' then h.CMBPID else h.Cltdpid end Cltdpid, h.cltdpid, h.Pledgrtype, h.Clientid, H.Clsbal, H.Execdt, H.Filename, H.Filedate, ";
                lcSql += " H.Nsdlexecid, H.Nsdlsettexecdate,h.filler,h.depmarid,h.depfeapledgorcmbpid, h.exrdpid cmbpid,h.plgrcmbpid, H.execbroid,H.create_by, H.CREATE_DT, H.Lst_Upd_By, H.Lst_Upd_Dt , H.Opertype, H.Qty, H.Ethque, H.Rejreascode, ";
                lcSql += " h.Reasondescription, H.Pledgorcmbpid, H.Plgcmbpid, H.Plgdpid, h.Segval,H.Opertype Imp_Opertype, a.Shareholderid from gntbanal H left join mvbenbalance a on a.clientid = h.Clientid inner join dptbdp c on h.Dptid = c.Dptid";
                lcSql = lcSql + " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                // Reqdtfrom is compared as text against the execution date formatted as eight
                // digits: year, month, day.
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                lcSql += " and H.Pledgrtype = 0";
                // The range is inclusive. Because mvbenbalance is left-joined, a request with no
                // matching balance row has a null Shareholderid and drops out whenever the range
                // filter applies.
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                // The second branch reads the same columns from the dpmcd schema. Its Pledgrtype
                // and range clauses come in the other order, which does not change the result.
                lcSql += " Union all ";
                lcSql += " Select substr(feanaltbit,1,5) , H.Reqid, H.Featuretype ,H.Feanaltbit, H.Reqdtfrom,H.Reqdtto, H.Reqduration, H.Dptid, H.Exgcode,";
                lcSql = lcSql + " '" + lcSafeExchangeoperation + "' Exchangeoperation,";
                lcSql += " h.Pledgmode, case when H.Opertype like 'BP%' then h.CMBPID else h.Cltdpid end Cltdpid, h.cltdpid, h.Pledgrtype, h.Clientid, H.Clsbal, H.Execdt, H.Filename, H.Filedate, ";
                lcSql += " H.Nsdlexecid, H.Nsdlsettexecdate,h.filler,h.depmarid,h.depfeapledgorcmbpid, h.exrdpid cmbpid,h.plgrcmbpid, H.execbroid,H.create_by, H.CREATE_DT, H.Lst_Upd_By, H.Lst_Upd_Dt , H.Opertype, H.Qty, H.Ethque, H.Rejreascode, ";
                lcSql += " h.Reasondescription, H.Pledgorcmbpid, H.Plgcmbpid, H.Plgdpid, h.Segval,H.Opertype Imp_Opertype, a.Shareholderid from dpmcd.gntbanal H left join dpmcd.mvbenbalance a on a.clientid = h.Clientid join dpmcd.dptbdp c on h.Dptid = c.Dptid";
                lcSql = lcSql + " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                lcSql += " and H.Pledgrtype = 0";
                // The ORDER BY sorts the whole union. Rows with the same Feanaltbit therefore
                // arrive together, which the writer loop relies on to open one file per group.
                lcSql += " order by Feanaltbit, Reqid";

                loLdcommon.moDataadapter = new OracleDataAdapter(@lcSql, loLdcommon.gcConn);
                int loException = loLdcommon.moDataadapter.Fill(dtbExportpledge);

                // With no Pledgrtype 0 rows, neither the confirmation files nor the log rows are
                // produced.
                if (dtbExportpledge.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    loLdcommon.gcErrormessage = "No record to export";
                    return null;
                }
                List<long> arr1Id = new List<long>();
                List<long> arrSerial = new List<long>();
                List<long> arrLoga = new List<long>();
                string lcIsin = string.Empty;
                int lnRowCount = 0;
                int lnRow2 = 0;

                // Builds the Reqid and Shareholderid key lists in table row order, one entry per
                // row. The writer loop adds the matching file number in the same order, so index i
                // of all three lists refers to row i. A null Shareholderid fails the Int64
                // conversion and ends the method through the outer catch.
                while (lnRow2 <= dtbExportpledge.Rows.Count - 1)
                {
                    arr1Id.Add(Convert.ToInt64(dtbExportpledge.Rows[lnRow2]["Reqid"]));
                    arrSerial.Add(Convert.ToInt64(dtbExportpledge.Rows[lnRow2]["Shareholderid"]));
                    lnRowCount++;
                    // Both query branches filter Pledgrtype = 0, so the first branch is taken each
                    // time. After the loop, lcIsin holds the Cltdpid of the last row, and every
                    // file name and header below uses that value.
                    if (Convert.ToInt16(dtbExportpledge.Rows[lnRow2]["Pledgrtype"]) == 0)
                        lcIsin = Convert.ToString(dtbExportpledge.Rows[lnRow2]["Cltdpid"]);
                    else
                        lcIsin = Convert.ToString(dtbExportpledge.Rows[lnRow2]["Cmbpid"]);

                    lnRow2++;
                }
                DataRow dtrWrkspac = null;
                int lnRow = dtbExportpledge.Rows.Count;
                int lnstep = 0;
                string lcDestfile = string.Empty;
                // At this point lnRowCount equals the row count, which is above zero.
                if (lnRowCount != 0)
                {
                    lcSql = string.Empty;
                    DataTable dtbSeq = new DataTable();
                    // Each file gets its own number from seq_process, padded to five digits; 42
                    // becomes "00042". A value of more than five digits is kept in full.
                    lcSql = "select seq_process.nextval from dual";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(dtbSeq);
                    int lnNo = Convert.ToInt32(dtbSeq.Rows[0]["nextval"]);
                    string lcNo = lnNo.ToString().Trim().PadLeft(5, '0');
                    // The name has no extension and joins the directory with a literal backslash,
                    // for example <dir>\LockinPledgeInvoke<lcIsin>_<yyyyMMdd>_00042.
                    lcDestfile = localFilePath + @"\" + "LockinPledgeInvoke" + lcIsin.Trim() + @"_" + tdExecutiondate.ToString("yyyyMMdd") + @"_" + lcNo;

                    try
                    {
                        // A failed delete only sets a warning; the export goes on and the
                        // StreamWriter opens the same path.
                        if (File.Exists(lcDestfile))
                            File.Delete(lcDestfile);
                    }
                    catch (Exception)
                    {
                        loLdcommon.gcWarningmessage = "Error in delete process file" + lcDestfile + " ";
                    }
                    sw = new StreamWriter(lcDestfile);
                    // Each file written is listed as a new Exportfiles row in the returned table.
                    dtrWrkspac = dtbWorkSpac.NewRow();
                    dtrWrkspac["Exportfiles"] = lcDestfile;
                    dtbWorkSpac.Rows.Add(dtrWrkspac);
                    short lnTradetype = Convert.ToInt16(dtbExportpledge.Rows[0]["pledgrtype"]);
                    string lcMarketType = Convert.ToString(dtbExportpledge.Rows[0]["Feanaltbit"]);
                    // The control number comes from Pledgrtype, which is 0 here, so lcCtrln is
                    // "000000".
                    int lnCtrlno = Convert.ToInt32(dtbExportpledge.Rows[0]["Pledgrtype"]);
                    string lcCtrln = lnCtrlno.ToString().Trim().PadLeft(6, '0');
                    if (tnDirectexport == 0)
                    {
                        // The header uses the six characters of lcIsin that start at index 2, so
                        // lcIsin needs at least eight characters or the Substring throws. After
                        // them come eight zeros, the six-digit control number, the five-digit file
                        // number and the date. With tnDirectexport 0 the line ends with
                        // Environment.NewLine; otherwise it ends with '\n'.
                        sw.WriteLine(lcIsin.Substring(2, 6) + "00000000" + lcCtrln + lcNo + tdExecutiondate.ToString("yyyyMMdd"));
                    }
                    else
                        sw.Write(lcIsin.Substring(2, 6) + "00000000" + lcCtrln + lcNo + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                    int lnChk = 0;
                    string lcCheck = string.Empty;
                    // Writes one detail line per row. When Feanaltbit differs from the current
                    // group, the method closes the current file and starts a new one with a fresh
                    // sequence number and header.
                    while (lnChk <= dtbExportpledge.Rows.Count - 1)
                    {
                        if (lcMarketType != Convert.ToString(dtbExportpledge.Rows[lnChk]["Feanaltbit"]))
                        {
                            if (sw != null)
                            {
                                // The closed file is registered under LOCKPLDGEOUT with its size
                                // and write time. lnRow is the total row count, and lnstep is the
                                // running count of detail lines across all files so far, since it
                                // is not reset per file.
                                sw.Close();
                                string lcLogfile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGEOUT", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                            }
                            lcSql = string.Empty;
                            DataTable dtbSeq1 = new DataTable();
                            lcSql = "select seq_process.nextval from dual";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                            int lnException = loLdcommon.moDataadapter.Fill(dtbSeq1);
                            lnNo = Convert.ToInt32(dtbSeq1.Rows[0]["nextval"]);
                            lcNo = lnNo.ToString().Trim().PadLeft(5, '0');
                            // The name is built from the same lcIsin and date as before, so files
                            // written in one run differ only by their sequence number.
                            lcDestfile = localFilePath + @"\" + "LockinPledgeInvoke" + lcIsin.Trim() + @"_" + tdExecutiondate.ToString("yyyyMMdd") + @"_" + lcNo;
                           
                            try
                            {
                                if (File.Exists(lcDestfile))
                                    File.Delete(lcDestfile);
                            }
                            catch (Exception)
                            {
                                loLdcommon.gcWarningmessage = "Error in delete process file" + lcDestfile + " ";
                            }
                            sw = new StreamWriter(lcDestfile);
                            dtrWrkspac = dtbWorkSpac.NewRow();
                            dtrWrkspac["Exportfiles"] = lcDestfile;
                            dtbWorkSpac.Rows.Add(dtrWrkspac);
                            int lnctrlno = Convert.ToInt32(dtbExportpledge.Rows[lnChk]["Pledgrtype"]);
                            lcCtrln = lnctrlno.ToString().Trim().PadLeft(6, '0');
                            if (tnDirectexport == 0)
                            {
                                // The header is rebuilt from the current row's Pledgrtype, which
                                // is again 0.
                                sw.WriteLine(lcIsin.Substring(2, 6) + "00000000" + lcCtrln + lcNo + tdExecutiondate.ToString("yyyyMMdd"));
                            }
                            else
                                sw.Write(lcIsin.Substring(2, 6) + "00000000" + lcCtrln + lcNo + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                            lnTradetype = Convert.ToInt16(dtbExportpledge.Rows[lnChk]["pledgrtype"]);
                            lcMarketType = Convert.ToString(dtbExportpledge.Rows[lnChk]["Feanaltbit"]);
                        }
                        string lcRemisor = Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]).PadRight(8, ' ');
                        // Clsbal is rounded to a whole number and zero-padded to 18 digits; for
                        // example, 1234.6 becomes 000000000000001235.
                        string lcRecord = (string.Format("{0:000000000000000000}", (Convert.ToDouble(dtbExportpledge.Rows[lnChk]["Clsbal"])))).Trim();
                        string lcTranstype = dtbExportpledge.Rows[lnChk]["Featuretype"].ToString().Trim().PadRight(16, ' ');
                        // Records which file number this row went into. dpid1 is matched against
                        // this value when the log insert and update run.
                        arrLoga.Add(Convert.ToInt64(lcNo));
                        if (tnDirectexport == 0)
                        {
                            // Both branches write the same detail line ending in '\n', so
                            // tnDirectexport affects only the header. Row fields are trimmed
                            // except Qty and Featuretype. The timestamp is the time of writing,
                            // not the execution date.
                            sw.Write("0000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Shareholderid"]).Trim() + @"00" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Clientid"]).Trim() + @"  " + Convert.ToString(dtbExportpledge.Rows[lnChk]["Cmbpid"]).Trim() + Convert.ToString(dtbExportpledge.Rows[lnChk]["Plgdpid"]).Trim() + @"             0000000000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Cltdpid"]).Trim() + Convert.ToString(dtbExportpledge.Rows[lnChk]["Feanaltbit"]).Trim() +
                            "000000000000000000000000000000000000000000000000000000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Qty"]) + "                                        " + Convert.ToString(dtbExportpledge.Rows[lnChk]["Featuretype"]) + "                 0000000101000000                                0    " + lcRecord + "0   " + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + @"            " + '\n');
                        }
                        else
                        {
                            sw.Write("0000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Shareholderid"]).Trim() + @"00" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Clientid"]).Trim() + @"  " + Convert.ToString(dtbExportpledge.Rows[lnChk]["Cmbpid"]).Trim() + Convert.ToString(dtbExportpledge.Rows[lnChk]["Plgdpid"]).Trim() + @"             0000000000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Cltdpid"]).Trim() + Convert.ToString(dtbExportpledge.Rows[lnChk]["Feanaltbit"]).Trim() +
                            "000000000000000000000000000000000000000000000000000000000000" + Convert.ToString(dtbExportpledge.Rows[lnChk]["Qty"]) + "                                        " + Convert.ToString(dtbExportpledge.Rows[lnChk]["Featuretype"]) + "                 0000000101000000                                0    " + lcRecord + "0   " + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + @"            " + '\n');
                        }
                        lnstep++;
                        lnChk++;
                    }
                    // Closes and registers the last invoke file, which the group-change branch
                    // never reaches.
                    if (sw != null)
                    {
                        sw.Close();
                        string lcLogfile = loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGEOUT", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                    }
                }
                DataTable dtbPledgorconfim = new DataTable();
                lcSql = string.Empty;
                // The confirmation phase reads only rows with Pledgrtype other than 0, under the
                // same firm, date, request and range filters. These rows add nothing to the key
                // lists, so they are never logged or marked.
                lcSql += "Select substr(feanaltbit,1,5) , h.*, h.exrdpid cmbpid from gntbanal H left join mvbenbalance a on a.clientid = h.Clientid inner join dptbdp c on h.Dptid = c.Dptid";
                lcSql = lcSql + " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                lcSql += " and H.Pledgrtype != 0";
                lcSql += " Union all Select substr(feanaltbit,1,5) , h.*, h.exrdpid cmbpid from dpmcd.gntbanal H left join dpmcd.mvbenbalance a on a.clientid = h.Clientid inner join dpmcd.dptbdp c on h.Dptid = c.Dptid";
                lcSql += " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                // Sorting by Feanaltbit keeps each group together, so each distinct value gets
                // exactly one file.
                lcSql += " and H.Pledgrtype != 0 order by Feanaltbit";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnOthelawe = loLdcommon.moDataadapter.Fill(dtbPledgorconfim);
                // lnRow and lnstep are reset, so the registrations for the confirmation files
                // count only these rows.
                lnRow = dtbPledgorconfim.Rows.Count;
                lnstep = 0;
                string lcLastledger = string.Empty;
                // Opens one PledgorConfirmation<Feanaltbit>_<date>.txt file per group. Because the
                // name has no sequence number, a rerun for the same date deletes and replaces the
                // earlier file.
                for (int lnConf = 0; lnConf <= dtbPledgorconfim.Rows.Count - 1; lnConf++)
                {
                    if (lcLastledger != Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]))
                    {
                        // For the first group there is nothing from this loop to close, since
                        // lcLastledger starts empty. sw still points at the invoke writer, which
                        // was already closed.
                        if (!string.IsNullOrEmpty(lcLastledger))
                        {
                            sw.Close();
                            string lcLogfile1 = loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGCONFIRM", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                        }
                        lcLastledger = Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]);
                       
                        lcDestfile = localFilePath + @"\" + "PledgorConfirmation" + lcLastledger + @"_" + tdExecutiondate.ToString("yyyyMMdd") + ".txt";
                        try
                        {
                            if (File.Exists(lcDestfile))
                                File.Delete(lcDestfile);
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Error in delete process file" + lcDestfile + " ";
                        }
                        sw = new StreamWriter(lcDestfile);
                        dtrWrkspac = dtbWorkSpac.NewRow();
                        dtrWrkspac["Exportfiles"] = lcDestfile;
                        dtbWorkSpac.Rows.Add(dtrWrkspac);
                    }
                    // Both fieldname values are trimmed unless a condition keeps the padding: the
                    // first is kept as is when Feanaltbit equals LOCKDERIVA, and the second when
                    // fieldtype is "1".
                    sw.WriteLine(Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]) + @" " + (Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]) == "LOCKDERIVA" ? Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]) : Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]).Trim()) + "                        033P" + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["cltdpid"]).Trim() + @" " + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Clsbal"]).Trim()
                    + "                                                               0000000000000000" + @" " + @"1 NEXT DATE OF MATURITY AT CLOSE OF BUSINESS 99999999  F" + "                                " + (Convert.ToString(dtbParameterexport.Rows[0]["fieldtype"]) == "1" ? Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]) : Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]).Trim()) + @" " + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Reqid"]).Trim() + " ");
                    lnstep++;
                }
                // Closes and registers the last pledgor file, which the group-change branch never
                // reaches.
                if (sw != null)
                {
                    sw.Close();
                    string lcLogfile2 = loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGCONFIRM", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                }

                dtbPledgorconfim = new DataTable();
                lcSql = string.Empty;
                // This query is the same as the pledgor query except that cmbpid comes from
                // plgrcmbpid and the rows are also ordered by Reqid within each Feanaltbit.
                lcSql += "Select substr(feanaltbit,1,5) , h.*, h.plgrcmbpid cmbpid from gntbanal H left join mvbenbalance a on a.clientid = h.Clientid inner join dptbdp c on h.Dptid = c.Dptid";
                lcSql = lcSql + " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                lcSql += " and H.Pledgrtype != 0";
                lcSql += " Union all Select substr(feanaltbit,1,5) , h.*, h.plgrcmbpid cmbpid from dpmcd.gntbanal H left join dpmcd.mvbenbalance a on a.clientid = h.Clientid inner join dpmcd.dptbdp c on h.Dptid = c.Dptid";
                lcSql += " where H.Firmnumber = '" + lcSafeFirmnumber + "'";
                lcSql = lcSql + " and H.Reqdtfrom = '" + tdExecutiondate.ToString("yyyyMMdd") + "' ";
                lcSql = lcSql + " and H.reqid = '" + lcSafePledgordpid + "'";
                if (tnEntireseries != 1)
                    lcSql = @lcSql + " and a.Shareholderid between " + tnStartserialno + " and " + tnEndserialno + " ";
                lcSql += " and H.Pledgrtype != 0 order by Feanaltbit, Reqid";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                lnOthelawe = loLdcommon.moDataadapter.Fill(dtbPledgorconfim);
                lnRow = dtbPledgorconfim.Rows.Count;
                lnstep = 0;
                lcLastledger = string.Empty;
                for (int lnConf = 0; lnConf <= dtbPledgorconfim.Rows.Count - 1; lnConf++)
                {
                    if (lcLastledger != Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]))
                    {
                        if (!string.IsNullOrEmpty(lcLastledger))
                        {
                            sw.Close();
                            loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGCONFIRM", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                        }
                        lcLastledger = Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Feanaltbit"]);

                        // The pledgee file name also includes the untrimmed fieldname, so any
                        // padding in that value appears in the name.
                        lcDestfile = localFilePath + @"\" + "PledgeeConfirmation" + lcLastledger + @"_" + Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]) + @"_" + tdExecutiondate.ToString("yyyyMMdd") + ".txt";
                        try
                        {
                            if (File.Exists(lcDestfile))
                                File.Delete(lcDestfile);
                        }
                        catch (Exception)
                        {
                            loLdcommon.gcWarningmessage = "Error in delete process file" + lcDestfile + " ";
                        }
                        sw = new StreamWriter(lcDestfile);
                        dtrWrkspac = dtbWorkSpac.NewRow();
                        dtrWrkspac["Exportfiles"] = lcDestfile;
                        dtbWorkSpac.Rows.Add(dtrWrkspac);
                    }
                    // Each line carries fieldname twice, then Reqid, the trimmed Qty and the
                    // trimmed Clsbal.
                    sw.WriteLine(Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]) + @" " + Convert.ToString(dtbParameterexport.Rows[0]["fieldname"]) + @" " + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Reqid"]) + "  " + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Qty"]).Trim() + @" " + Convert.ToString(dtbPledgorconfim.Rows[lnConf]["Clsbal"]).Trim() + " ");
                    lnstep++;
                }
                if (sw != null)
                {
                    sw.Close();
                    string lcLogfile3 = loLdcommon.setUserImportFilesstat(tdExecutiondate, "LOCKPLDGCONFIRM", lcDestfile, tcExchangecode, " ", 0, lnRow, lnstep, new FileInfo(lcDestfile).Length, File.GetLastWriteTime(lcDestfile));
                }
                // Replaced by "OK" once the database writes commit. If they throw, the catch
                // overwrites it with the error text.
                loLdcommon.gcErrormessage = "Ok";
                // Every row added one key, and an empty export returned earlier, so this branch
                // runs whenever execution reaches it.
                if (arr1Id.Count > 0)
                {
                    // The insert and update share one transaction. It is committed below or rolled
                    // back in the catch, but the files already on disk stay either way.
                    transaction = loLdcommon.gcConn.BeginTransaction();
                    gobjcmd.Transaction = transaction;
                    // All three parameters are typed NChar, while the values bound to them are
                    // arrays of long.
                    OracleParameter larr1id = new OracleParameter("uarrpleid", OracleDbType.NChar);
                    OracleParameter larrserial = new OracleParameter("uarrserialno", OracleDbType.NChar);
                    OracleParameter larrlog = new OracleParameter("uarrlog", OracleDbType.NChar);

                    // Copies the matching dpmcd.gntbanal rows into the log table. The values are
                    // mapped by position: Logtime gets '', Logby the user id, Filename '', and
                    // Filedate sysdate. The remaining columns come from the source row, including
                    // its current analstatus.
                    lcSql = @"Insert /*+Append*/ into dpmcd.gntbanallog (Reqid, Featuretype, Feanaltbit, Reqdtfrom, Reqdtto , Reqduration, Dptid, Exgcode, " +
                            @" Pledgmode, cltdpid, pledgrtype, clientid, Clsbal, Execdt, Nsdlexecid, Nsdlsettexecdate, Filler, depmarid, depfeapledgorcmbpid, exrdpid, plgrcmbpid, " +
                            @" execbroid, Qty, Ethque, Rejreascode, Pledgorcmbpid, Plgcmbpid, Plgdpid, Segval,Imp_Opertype," +
                            @" Logtime, Logby, Filename, Filedate, Analstatus, Report, Create_dt, Lst_upd_by, Lst_upd_dt, UPITranRefNo) ";
                    lcSql += @" Select Reqid,Featuretype,Feanaltbit,Reqdtfrom,Reqdtto,Reqduration, Dptid, Exgcode, Pledgmode, cltdpid, pledgrtype, clientid, clsbal, " +
                             @" execdt, nsdlexecid, nsdlsettexecdate, filler, depmarid, depfeapledgorcmbpid, exrdpid, plgrcmbpid, execbroid, qty, ethque, rejreascode, " +
                             @" pledgorcmbpid, plgcmbpid, plgdpid, segval, imp_opertype, ";
                    lcSql = lcSql + @"'', '" + lcSafeUserid + @"', '', sysdate, ";
                    lcSql += @" analstatus, report, create_dt, lst_upd_by, lst_upd_dt, UPITranRefNo";
                    lcSql += @" from dpmcd.gntbanal ";
                    lcSql = lcSql + @" where firmnumber = '" + lcSafeFirmnumber + "'";
                    // dpid1 is matched against the invoke file sequence number recorded for each
                    // row.
                    lcSql += @" and dpid1=:uarrlog";
                    lcSql += @" and reqid=:uarrpleid and shareholderid=:uarrserialno";

                    gobjcmd.CommandText = lcSql;
                    // With array binding, the statement runs once per index and binds element i of
                    // each array. The three lists have the same length because each exported row
                    // added one entry to each.
                    gobjcmd.ArrayBindCount = Convert.ToInt32(arr1Id.Count);
                    gobjcmd.Parameters.Clear();
                    // ODP.NET binds by position by default. The parameters are therefore added in
                    // the order the placeholders appear: uarrlog, uarrpleid, uarrserialno.
                    gobjcmd.Parameters.Add(larrlog).Value = arrLoga.ToArray();
                    gobjcmd.Parameters.Add(larr1id).Value = arr1Id.ToArray();
                    gobjcmd.Parameters.Add(larrserial).Value = arrSerial.ToArray();
                    int lnResult = gobjcmd.ExecuteNonQuery();
                    // Runs after the insert, so each log row holds the analstatus from before it
                    // is set to 5.
                    lcSql = @"Update dpmcd.gntbanal set analstatus = 5, ";
                    lcSql = lcSql + @" lst_upd_by = '" + lcSafeUserid + @"', lst_upd_dt = sysdate";
                    lcSql = lcSql + @" where firmnumber = '" + lcSafeFirmnumber + "'";
                    lcSql += @" and dpid1=:uarrlog";
                    lcSql += @" and reqid=:uarrpleid and shareholderid=:uarrserialno";
                    gobjcmd.CommandText = lcSql;
                    gobjcmd.ArrayBindCount = Convert.ToInt32(arr1Id.Count);
                    // The same parameter objects are cleared and added again so that the update
                    // binds the same key arrays in placeholder order.
                    gobjcmd.Parameters.Clear();
                    gobjcmd.Parameters.Add(larrlog).Value = arrLoga.ToArray();
                    gobjcmd.Parameters.Add(larr1id).Value = arr1Id.ToArray();
                    gobjcmd.Parameters.Add(larrserial).Value = arrSerial.ToArray();
                    lnResult = gobjcmd.ExecuteNonQuery();
                }
                if (transaction != null)
                    transaction.Commit();
                loLdcommon.gcErrormessage = "OK";
                // The out table is set only on this successful path.
                tblOutExportpledge = dtbExportpledge;
                return dtbWorkSpac;
            }
            catch (Exception loError)
            {
                // The line number is taken from the digits after the first ":line " in the stack
                // trace.
                int lnlineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, @":line \d+"))
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @":line \d+").Index > 0)
                        lnlineNo = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @":line \d+").Value.Substring(6));
                // The message combines the exception text, the method name from reflection, and
                // the line number taken from the trace, which is 0 when none is found.
                loLdcommon.gcErrormessage = "Error " + loError.Message + System.Environment.NewLine + " In function " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line number " + lnlineNo;
                loLdcommon.WriteToErrorLog("CdslUnPledgeExport", loError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, remoteFilePath);
                // Rolls back the log insert and status update if the transaction was started.
                if (transaction != null)
                    transaction.Rollback();
                // The connection is closed on failure, so the caller must reopen it before the
                // next call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // Closes whichever writer sw currently holds, so that an open file is released.
                if (sw != null)
                    sw.Close();
                return null;
            }
        }
    }
}
