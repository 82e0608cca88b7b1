/*
 * Writes the rows of tblbentopool, sorted by ISIN, into fixed-layout text files and returns a
 * table listing every path it opened. Before each ISIN group's records it writes a header line
 * that carries a six-digit row count. After each group it closes the writer and calls
 * setUserImportFilesstat with the file's size and record counts. tcTransfercriteria chooses the
 * BULK or the BENTOLIST record layout, and a summary pass then walks the same rows again in a
 * third layout. All passes share the writer bw, the path fileloc and the current-ISIN state, so
 * each file must be closed and logged before the next is opened. On success gcErrormessage becomes
 * ProcessDone; any exception is logged and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Reflection;


namespace bentopooltransfer
{
    public partial class bentopoolinst
    {
        /// <summary>
        /// Returns uploadedFiles, or null when the criteria is unknown or anything throws. tcDpcode
        /// must hold at least eight characters, since its chars 2 to 7 start every header and most
        /// file names. tnPrefixformat 0 selects the short record layouts; any other value appends
        /// reason, physical-transfer, user and value fields. tnEasiformat 1 changes only the name
        /// of the first file each branch opens.
        /// </summary>
        public DataTable cdslcusaexport(string tcBackend, DataTable tblbentopool, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnEasiformat)
        {
            // Filled from the setup table first so that it carries the FILENAME and FILELOCATION
            // columns the added rows write into; assigning a column the table lacks would throw.
            // This table is the method's return value.
            DataTable uploadedFiles = new DataTable();
            // Declared outside the try block so the catch can close whatever file is still open
            // when an exception is thrown.
            StreamWriter bw = null;
            try
            {
            #region system Variables and setup
                string lcTransferno = string.Empty;
                string lcQuery = $@"select * from frontiersetup.uploadedfile a where upper(a.FILE_ALIAS)='BULK' order by FILE_SEQUENCE";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                // Fill adds the setup rows for the BULK alias in FILE_SEQUENCE order to
                // uploadedFiles.
                loLdcommon.moDataadapter.Fill(uploadedFiles);


                // Sorting by isincode makes equal ISINs adjacent, which every group-change test
                // below relies on, because a group ends at the first row whose isincode differs.
                // ToTable copies the sorted view into a new table, so later reads by index follow
                // the sorted order.
                tblbentopool.DefaultView.Sort="isincode";
                tblbentopool = tblbentopool.DefaultView.ToTable();

            // Reading row 0 throws on an empty table, which lands in the catch and returns null.
            string tempIsin = Convert.ToString(tblbentopool.Rows[0]["isincode"]);


                double lnQty;

                lnQty = 0;
            int filecount;
            filecount=0;
            // Counts the leading run of rows that share the first ISIN; the loop condition stops
            // at the first different isincode. With ISINs A, A, B, filecount ends at 2, which the
            // header prints as 000002.
            for (int h = 0; h <= tblbentopool.Rows.Count - 1 && tempIsin == Convert.ToString(tblbentopool.Rows[h]["isincode"]); h++)
            {
                filecount++;

                // SRT rows weigh HOLDING by CONFACTOR, and all other reasons add HOLDING
                // unchanged. For HOLDING 100 and CONFACTOR 0.5, an SRT row adds 50.
                if (Convert.ToString(tblbentopool.Rows[h]["TRANSFERREASON"]).Trim() != "SRT")
                    lnQty += Convert.ToDouble(tblbentopool.Rows[h]["HOLDING"]);
                else
                    lnQty += Convert.ToDouble(tblbentopool.Rows[h]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[h]["CONFACTOR"]);
            }
            // The whole table's row count. It is passed as the row-count argument of every stats
            // call in both branch loops, whatever the group size.
            int lnRowcount = tblbentopool.Rows.Count;
            // tried counts the records written into the current file. It is reset on each ISIN
            // change and passed to that file's stats call.
            int tried;
            // lcFilename and lnFilename1 stay empty and 0 until the first ISIN change, so the
            // first group's stats call passes these starting values.
            string lcFilename = string.Empty;
            int lnFilename1 = 0;
            string filepath;
            DataTable dtfiletype = new DataTable();
            string zfilepath = string.Empty, lcHolderaction = string.Empty;
            DataRow drnewrowholder = null;
            string fileloc = string.Empty;

            tried=0;

            #endregion
            filepath="";
            string lcSetquery;


                // Only BULK and BENTOLIST are accepted after trimming, and the comparison is
                // case-sensitive. Any other value sets an error message and returns before the
                // summary pass runs.
                if (tcTransfercriteria.Trim() == "BULK")
                {
                    lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(dtfiletype);
                    // Rows[0] needs at least one active BULK row. The integer is zero-padded to
                    // five digits, so 42 becomes 00042, and that code ends both the file name and
                    // the header.
                    lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');

                    // Createdirectory gets the raw tcFilepath. When that path is blank, the files
                    // go to the system temp folder instead.
                    bool file = loLdcommon.Createdirectory(tcFilepath);

                    if (tcFilepath.Trim() == "")
                        zfilepath = Path.GetTempPath();
                    else
                        zfilepath = tcFilepath.Trim();

                    fileloc = string.Empty;
                    // With tnEasiformat 1, the first file is named from row 0 as
                    // ACCOUNTNO_ISINCODE_date_holderaction. Otherwise the name is chars 2 to 7 of
                    // tcDpcode, the yyyyMMdd execution date and the holder action code. Neither
                    // form adds an extension.
                    if (tnEasiformat == 1)
                        fileloc = zfilepath + '/' + Convert.ToString(tblbentopool.Rows[0]["ACCOUNTNO"]).Trim() + '_' + Convert.ToString(tblbentopool.Rows[0]["ISINCODE"]).Trim() + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                    else
                        fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;

                    // A file left from an earlier run is removed first. If deletion fails, only a
                    // warning is recorded and processing continues, so a locked file then makes
                    // the StreamWriter constructor throw into the outer catch.
                    try
                    {
                        if (File.Exists(fileloc))
                            File.Delete(fileloc);
                    }
                    catch (System.Exception ex)
                    {
                        loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                    }
                    // Each opened file gets one row in the returned table, added before anything
                    // is written to it.
                    drnewrowholder = uploadedFiles.NewRow();
                    drnewrowholder["FILENAME"] = fileloc;
                    drnewrowholder["FILELOCATION"] = "Bentopool Files";
                    uploadedFiles.Rows.Add(drnewrowholder);

                    bw = new StreamWriter(fileloc);
                    // The header holds dpcode chars 2 to 7, the literal IN3BTP, the group's row
                    // count padded to six digits, the holder action code and the execution date.
                    // With a count of 3 and code 00042, the middle reads 00000300042.
                    filepath = Convert.ToString(filecount).PadLeft(6, '0');
                    // tnDirectexport 0 ends the header through WriteLine, which uses
                    // Environment.NewLine; any other value forces a bare LF. Records in this
                    // branch always end in LF, so only the header's line ending varies.
                    if (tnDirectexport == 0)
                       bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                    else
                        bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');

                    // Walks every row once. When isincode differs from tempIsin, a new group
                    // starts, and the finished file is closed and logged before the next one
                    // opens.
                    for (int i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                    {
                        if (tempIsin != Convert.ToString(tblbentopool.Rows[i]["isincode"]))
                        {
                            // Closing flushes the writer's buffer, so the FileInfo length and
                            // last-write time read in the stats call below describe the complete
                            // file.
                            if (bw != null)
                                bw.Close();
                            // Logs the finished group under the old tempIsin. lcFilename and
                            // lnFilename1 still hold the previous group's values (empty and 0 for
                            // the first group), together with the table's total row count and
                            // tried records.
                            loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, tempIsin, lcFilename, lnFilename1, lnRowcount, tried, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));

                            tried = 0;
                            // The new group's identity comes from its first row. Its COMPANYNAME
                            // and BENTOPOOLTRANSFERNO are kept for its later stats call.
                            tempIsin = Convert.ToString(tblbentopool.Rows[i]["isincode"]);
                            lcFilename = Convert.ToString(tblbentopool.Rows[i]["COMPANYNAME"]);
                            lnFilename1 = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                            // Fill appends to a table, so Clear is needed for Rows[0] to be the
                            // fresh query result rather than the row read earlier.
                            dtfiletype.Clear();
                            lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.Fill(dtfiletype);
                            lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');
                            fileloc = string.Empty;
                            // Files opened after an ISIN change always use the dpcode-based name,
                            // even when tnEasiformat is 1.
                            fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                            try
                            {
                                if (File.Exists(fileloc))
                                    File.Delete(fileloc);
                            }
                            catch (System.Exception ex)
                            {
                                loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                            }
                                drnewrowholder = uploadedFiles.NewRow();
                                drnewrowholder["FILENAME"] = fileloc;
                                drnewrowholder["FILELOCATION"] = "Bentopool Files";
                                uploadedFiles.Rows.Add(drnewrowholder);
                            lnQty = 0;
                            filecount = 0;
                            // Counts the new group's rows from i onward and stops at the first
                            // different ISIN. filecount feeds the six-digit count in the new
                            // header.
                            for (int q = i; q <= tblbentopool.Rows.Count - 1; q++)
                            {
                                if (tempIsin == Convert.ToString(tblbentopool.Rows[q]["isincode"]))
                                {
                                    filecount++;

                                    if (Convert.ToString(tblbentopool.Rows[q]["TRANSFERREASON"]).Trim() != "SRT")
                                        lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]);
                                    else
                                        lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[q]["CONFACTOR"]);
                                }
                                else
                                    break;
                            }
                            // Opens the new group's writer. Its header is written before row i's
                            // own record further down.
                            bw = new StreamWriter(fileloc);
                            filepath = Convert.ToString(filecount).PadLeft(6, '0');
                            if (tnDirectexport == 0)
                                bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                            else
                                bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                        }
                        #region formating
                        // txndate starts as 13 spaces, which Trim turns into an empty field for
                        // reasons other than SRT, Y and TRF. temphandlingnousaformat stays empty
                        // for those other reasons.
                        string temphandlingnousaformat = string.Empty;
                        string txndate = string.Empty.PadLeft(13, ' ');
                        string temphandlingnoformat = string.Empty;
                        string lcReason = Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim();
                        if (lcReason == "SRT")
                        {
                            string lctmpBENTOPOOLTRANSFERNO = string.Empty;
                            // Transfer numbers of seven or more digits are read as a four-digit year
                            // followed by a serial. For example, 2024123 gives year 2024 and
                            // serial "123". Substring(4, 3) needs at least seven digits.
                            if (Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Length >= 7)
                            {
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Substring(4, 3);
                                // Only when the first four digits equal gnFinancialyear is the
                                // number rebuilt from gcFinancialyear chars 2-3 and 7-8 plus the
                                // serial. For a value such as 2024-2025 and serial 123, that gives
                                // 2425123. Numbers from other years keep the raw value.
                                if (Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                                    lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                else
                                    lcTransferno = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                            }
                            else
                            {
                                // Numbers shorter than seven digits are zero-padded to three, so 7
                                // becomes 007, which yields 2425007 with the prefix from the
                                // example above.
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim();
                                lctmpBENTOPOOLTRANSFERNO = lctmpBENTOPOOLTRANSFERNO.PadLeft(3, '0');
                                lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                            }
                            // The two handling strings differ only in the participant column. The
                            // first uses DEPOSITORYPARTICIPANTNO; the second uses
                            // TRANSFERDEPOSITORYPARTICIPANTNO and fills the record's last section.
                            temphandlingnoformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]);
                            temphandlingnousaformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["TRANSFERDEPOSITORYPARTICIPANTNO"]);
                            // txndate is built from the year prefix and serial in every SRT case,
                            // independent of the year test above.
                            txndate = temphandlingnoformat + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                        }
                        else if (lcReason == "Y" || lcReason == "TRF")
                        {
                            // Y and TRF use the transfer number unchanged, appended to the unique
                            // number, account and participant.
                            temphandlingnousaformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["TRANSFERDEPOSITORYPARTICIPANTNO"]);
                            lcTransferno = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"])).Trim();
                            txndate = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"])).Trim();
                        }
                        string tempqty = string.Empty;
                        string lcQty = string.Empty;
                        // tempqty has 13 integer digits and 3 decimals, and lcQty has 13 and 6.
                        // HOLDING 150 with FACEVALUE 10 gives 0000000000150.000 and
                        // 0000000001500.000000. The point in a custom format string is the current
                        // culture's decimal separator.
                        if (Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim() != "SRT")
                        {
                            tempqty = string.Format("{0:0000000000000.000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"])));
                            lcQty = string.Format("{0:0000000000000.000000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"])));
                        }
                        else
                        {
                            // SRT scales by CONFACTOR before formatting, the same weighting the
                            // group totals use.
                            tempqty = string.Format("{0:0000000000000.000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"])));
                            lcQty = string.Format("{0:0000000000000.000000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"])));
                        }
                        string tempholdernum = string.Empty;
                        // Prefix format 0 uses the bare holder number; Trim removes its right
                        // padding to 16 when it is written. Otherwise HOLDERPREFIX precedes the
                        // number zero-padded to 12, so AB and 345 give AB000000000345.
                        if (tnPrefixformat == 0)
                            tempholdernum = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadRight(16, ' ');
                        else
                            tempholdernum = Convert.ToString(tblbentopool.Rows[i]["HOLDERPREFIX"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadLeft(12, '0');
                        #endregion
                        #region BulkUpdFMT
                        // Fields up to the quantity are concatenated with no separators, and
                        // apostrophes separate the rest. HOLDERNAME needs at least eight
                        // characters or Substring throws into the catch. A non-zero tnPrefixformat
                        // appends the reason code, a Y or N physical flag, the holder number
                        // again, a user id cut to 12 characters, lcQty, and Y when
                        // tcTransferreasoncode is SRT.
                        if (tnPrefixformat == 0)
                            bw.Write("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "00" + tdExecutiondate.ToString("yyyyMMdd") + "00" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]).Trim() + Convert.ToString(tblbentopool.Rows[i]["ISINCODE"]).Trim() + "001" +
                                     Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + tempqty + "'" + Convert.ToString(tblbentopool.Rows[i]["HOLDERNAME"]).Substring(0, 8) + "'" + txndate.Trim() + "'" + tempholdernum.Trim() + "'" + temphandlingnousaformat + Convert.ToString(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]) + "000" + '\n');
                        else
                            bw.Write("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "00" + tdExecutiondate.ToString("yyyyMMdd") + "00" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]).Trim() + Convert.ToString(tblbentopool.Rows[i]["ISINCODE"]).Trim() + "001" +
                                   Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + tempqty + "'" + Convert.ToString(tblbentopool.Rows[i]["HOLDERNAME"]).Substring(0, 8) + "'" + txndate.Trim() + "'" + tempholdernum.Trim() + "'" + temphandlingnousaformat + Convert.ToString(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]) + "000" + tcTransferreasoncode + '\'' + (tnPhysicaltransfer == 1 ? "Y" : "N") + "'" + tempholdernum.Trim() + "'     " + '\'' + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) + "'            '" +
                                lcQty + "'" + (tcTransferreasoncode == "SRT" ? "Y" : "") + "'" + '\n');
                        #endregion
                        // Counts the records in the current file for its stats call.
                        tried++;
                    }
                    // Closes and logs the last group, which the in-loop ISIN test never reaches.
                    // Closing first flushes the file before its size is read.
                    if (bw !=null)
                        bw.Close();

                    lcSetquery = loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, tempIsin, lcFilename, lnFilename1, lnRowcount, tried, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));

                }

                #region Get Bento List
                else if (tcTransfercriteria.Trim() == "BENTOLIST")
                {
                    // Sets up the first file as the BULK branch does: holder action code,
                    // temp-folder fallback, easi or dpcode name, deletion, a listing row and the
                    // header.
                    lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(dtfiletype);
                    lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');
                    zfilepath = string.Empty;
                    loLdcommon.Createdirectory(tcFilepath);
                    if (tcFilepath.Trim() == "")
                        zfilepath = Path.GetTempPath();
                    else
                        zfilepath = tcFilepath.Trim();

                    if (tnEasiformat == 1)
                        fileloc = zfilepath + '/' + Convert.ToString(tblbentopool.Rows[0]["ACCOUNTNO"]).Trim() + '_' + Convert.ToString(tblbentopool.Rows[0]["ISINCODE"]).Trim() + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                    else
                        fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;

                    try
                    {
                        if (File.Exists(fileloc))
                            File.Delete(fileloc);
                    }
                    catch (System.Exception ex)
                    {
                        loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                    }
                        drnewrowholder = uploadedFiles.NewRow();
                        drnewrowholder["FILENAME"] = fileloc;
                        drnewrowholder["FILELOCATION"] = "Bentopool Files";
                        uploadedFiles.Rows.Add(drnewrowholder);
                    bw = new StreamWriter(fileloc);
                    // filecount still holds the first group's count, computed before the branch.
                    filepath = Convert.ToString(filecount).PadLeft(6, '0');
                    if (tnDirectexport == 0)
                        bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                    else
                        bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');

                    // Uses the same grouping walk as BULK, closing, logging and reopening at each
                    // ISIN change. Only the per-row record layout differs.
                    for (int i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                    {
                        if (tempIsin != Convert.ToString(tblbentopool.Rows[i]["isincode"]))
                        {
                            if (bw != null)
                                bw.Close();

                            // Logs the previous group before its state is replaced, passing the
                            // values kept at that group's start.
                            loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, tempIsin, lcFilename, lnFilename1, lnRowcount, tried, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));
                            tried = 0;
                            tempIsin = Convert.ToString(tblbentopool.Rows[i]["isincode"]);
                            lcFilename = Convert.ToString(tblbentopool.Rows[i]["COMPANYNAME"]);
                            lnFilename1 = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                            // Clears the rows so that Rows[0] comes from this fresh query.
                            dtfiletype.Clear();
                            lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.Fill(dtfiletype);
                            lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');
                            fileloc = string.Empty;
                            fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                            try
                            {
                                if (File.Exists(fileloc))
                                    File.Delete(fileloc);
                            }
                            catch (System.Exception ex)
                            {
                                loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                            }

                                drnewrowholder = uploadedFiles.NewRow();
                                drnewrowholder["FILENAME"] = fileloc;
                                drnewrowholder["FILELOCATION"] = "Bentopool Files";
                                uploadedFiles.Rows.Add(drnewrowholder);
                            lnQty = 0;
                            filecount = 0;
                            // Recounts rows for the new group's header and stops at the first
                            // different ISIN.
                            for (int q = i; q <= tblbentopool.Rows.Count - 1; q++)
                            {
                                if (tempIsin == Convert.ToString(tblbentopool.Rows[q]["isincode"]))
                                {
                                    filecount++;

                                    if (Convert.ToString(tblbentopool.Rows[q]["TRANSFERREASON"]).Trim() != "SRT")
                                        lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]);
                                    else
                                        lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[q]["CONFACTOR"]);
                                }
                                else
                                    break;
                            }
                            bw = new StreamWriter(fileloc);
                            filepath = Convert.ToString(filecount).PadLeft(6, '0');
                            if (tnDirectexport == 0)
                                bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                            else
                                bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                        }

                        #region formating
                        // Here the handling string defaults to 01, and lcTransact is an extra
                        // field built from the receiving side's transfer number. For reasons other
                        // than SRT, Y and TRF, txndate and lcTransact stay blank.
                        string temphandlingnoformat = "01";
                        string temphandlingnousaformat = string.Empty;
                        string txndate = string.Empty.PadLeft(13, ' ');
                        string lcTransact = string.Empty;
                        string lcReason = Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim();
                        if (lcReason == "SRT")
                        {
                            temphandlingnoformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]);
                            temphandlingnousaformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["TRANSFERDEPOSITORYPARTICIPANTNO"]);
                            string lctmpBENTOPOOLTRANSFERNO = string.Empty;
                            // Unlike BULK, txndate here follows the year test. The same year gives
                            // handling, year prefix and serial; another year gives handling plus
                            // the raw transfer number.
                            if (Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Length >= 7)
                            {
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Substring(4, 3);
                                if (Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                                {
                                    lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                    txndate = temphandlingnoformat + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                }
                                else
                                {
                                    lcTransferno = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                                    txndate = temphandlingnoformat + Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                                }
                            }
                            else
                            {
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim();
                                lctmpBENTOPOOLTRANSFERNO = lctmpBENTOPOOLTRANSFERNO.PadLeft(3, '0');
                                lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                txndate = temphandlingnoformat + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                            }
                            // The same rule is applied to TRANSFERBENTOPOOLTRANSFERNO to build
                            // lcTransact, prefixed by the transfer-side handling string.
                            // lcTransferno is overwritten with this second result.
                            lctmpBENTOPOOLTRANSFERNO = string.Empty;
                            if (Convert.ToInt32(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]).ToString().Trim().Length >= 7)
                            {
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]).ToString().Trim().Substring(4, 3);
                                if (Convert.ToInt32(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"].ToString().Trim().Substring(0, 4)) == loLdcommon.gnFinancialyear)
                                {
                                    lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                    lcTransact = temphandlingnousaformat + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                }
                                else
                                {
                                    lcTransferno = Convert.ToString(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]);
                                    lcTransact = temphandlingnousaformat + lcTransferno;
                                }
                            }
                            else
                            {
                                // Short transfer numbers are padded to three digits, so 45 becomes
                                // 045.
                                lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"]).ToString().Trim();
                                lctmpBENTOPOOLTRANSFERNO = lctmpBENTOPOOLTRANSFERNO.PadLeft(3, '0');
                                lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                                lcTransact = temphandlingnousaformat + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                            }
                        }
                        else if (lcReason == "Y" || lcReason == "TRF")
                        {
                            temphandlingnoformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]);
                            temphandlingnousaformat = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["TRANSFERDEPOSITORYPARTICIPANTNO"]);
                            lcTransferno = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"])).Trim();
                            txndate = temphandlingnoformat + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"])).Trim();
                            // For Y and TRF, lcTransact appends TRANSFERBENTOPOOLTRANSFERNO as
                            // stored, and the whole string is trimmed.
                            lcTransact = (temphandlingnousaformat + Convert.ToString(tblbentopool.Rows[i]["TRANSFERBENTOPOOLTRANSFERNO"])).Trim();
                        }
                        // Quantities are formatted exactly as in the BULK branch, with CONFACTOR
                        // applied for SRT.
                        string tempqty = string.Empty;
                        string lcQty = string.Empty;
                        if (Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim() != "SRT")
                        {
                            tempqty = string.Format("{0:0000000000000.000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"])));
                            lcQty = string.Format("{0:0000000000000.000000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"])));
                        }
                        else
                        {
                            tempqty = string.Format("{0:0000000000000.000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"])));
                            lcQty = string.Format("{0:0000000000000.000000}", Convert.ToDouble(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"])));
                        }
                        string tempholdernum = string.Empty;
                        if (tnPrefixformat == 0)
                            tempholdernum = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadRight(16, ' ');
                        else
                            tempholdernum = Convert.ToString(tblbentopool.Rows[i]["HOLDERPREFIX"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadLeft(12, '0');
                        #endregion
                        #region EasiNsdlFMT
                        // This layout differs from BULK. ACCOUNTNO and ISINCODE are not trimmed,
                        // COMPANYISIN and the literal 001CORD follow, HOLDERNAME is not used, and
                        // lcTransact sits between the holder number and txndate. The prefix layout
                        // puts tcTransferreasoncode right after the quantity and has no trailing
                        // 000.
                        if (tnPrefixformat == 0)
                            bw.Write("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "00" + tdExecutiondate.ToString("yyyyMMdd") + "00" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["ISINCODE"]) + "001" +
                                     Convert.ToString(tblbentopool.Rows[i]["COMPANYISIN"]) + "001CORD" + Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + tempqty + "'" + tempholdernum.Trim() + "'" + lcTransact + "'" + txndate.Trim() + "000" + '\n');
                        else
                            bw.Write("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "00" + tdExecutiondate.ToString("yyyyMMdd") + "00" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["ISINCODE"]) + "001" +
                                   Convert.ToString(tblbentopool.Rows[i]["COMPANYISIN"]) + "001CORD" + Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + tempqty + "'" + tcTransferreasoncode + "'" + tempholdernum.Trim() + "'" + lcTransact + "'" + txndate.Trim() + '\'' + (tnPhysicaltransfer == 1 ? "Y" : "N") + "'" + tempholdernum.Trim() + "'     " + '\'' + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) + "'            '" +
                                lcQty + "'" + (tcTransferreasoncode == "SRT" ? "Y" : "") + "'" + '\n');
                        #endregion
                        // Counts the records in the current file for its stats call.
                        tried++;
                    }
                    // Closes and logs the final BENTOLIST group after the loop.
                    if (bw !=null)
                        bw.Close();
                    loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, tempIsin, lcFilename, lnFilename1, lnRowcount, tried, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));
                }
                #endregion
                else
                {
                    // Both this case and an exception return null, so callers tell them apart only
                    // through gcErrormessage.
                    loLdcommon.gcErrormessage = "Invalid Transfer Criteria !";
                    return null;
                }

                #region Summary File
                // The summary pass runs after either branch. It rebuilds the group state from the
                // top of the sorted table and starts a new file at each ISIN change.
                lcTransferno = string.Empty;
                lcQuery = $@"select * from frontiersetup.uploadedfile a where upper(a.FILE_ALIAS)='BULK' order by FILE_SEQUENCE";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(uploadedFiles);
                tblbentopool.DefaultView.Sort = "isincode";
                tblbentopool = tblbentopool.DefaultView.ToTable();
                lnQty = 0;
                filecount = 0;
                // lcIsin tracks the current group here as tempIsin did in the branches. This loop
                // counts the first group's rows for the header.
                string lcIsin = Convert.ToString(tblbentopool.Rows[0]["isincode"]);
                for (int p = 0; p <= tblbentopool.Rows.Count - 1; p++)
                {
                    if (lcIsin != Convert.ToString(tblbentopool.Rows[p]["isincode"]))
                        break;
                    filecount++;

                    if (Convert.ToString(tblbentopool.Rows[p]["TRANSFERREASON"]).Trim() != "SRT")
                        lnQty += Convert.ToDouble(tblbentopool.Rows[p]["HOLDING"]);
                    else
                        lnQty += Convert.ToDouble(tblbentopool.Rows[p]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[p]["CONFACTOR"]);
                }
                dtfiletype = new DataTable();
                lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtfiletype);
                lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');
                zfilepath = string.Empty;
                loLdcommon.Createdirectory(tcFilepath);
                if (tcFilepath.Trim() == "")
                    zfilepath = Path.GetTempPath();
                else
                    zfilepath = tcFilepath.Trim();
                fileloc = string.Empty;
                // Summary files always use the dpcode-based name, whatever tnEasiformat is.
                fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                try
                {
                    if (File.Exists(fileloc))
                        File.Delete(fileloc);
                }
                catch (System.Exception ex)
                {
                    loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                }
                drnewrowholder = uploadedFiles.NewRow();
                drnewrowholder["FILENAME"] = fileloc;
                drnewrowholder["FILELOCATION"] = "Bentopool Files";
                uploadedFiles.Rows.Add(drnewrowholder);
                bw = new StreamWriter(fileloc);
                filepath = Convert.ToString(filecount).PadLeft(6, '0');
                // lnFilerows is the whole table's row count and lnRecords the number of records
                // written to the current file. Both go to the stats calls inside the loop.
                int lnFilerows = tblbentopool.Rows.Count;
                int lnRecords = 0;
                if (tnDirectexport == 0)
                    bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                else
                    bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                // Stats for the first group use row 0's COMPANYNAME and its accountnumber column.
                // Later groups take BENTOPOOLTRANSFERNO instead.
                string lcCompanyname = Convert.ToString(tblbentopool.Rows[0]["COMPANYNAME"]);
                int lnAccountnumber = Convert.ToInt32(tblbentopool.Rows[0]["accountnumber"]);

                for (int i = 0; i <= tblbentopool.Rows.Count - 1; i++)
                {
                    if (lcIsin != Convert.ToString(tblbentopool.Rows[i]["isincode"]))
                    {
                        if (bw != null)
                            bw.Close();
                        // Logs the finished summary group with lcCompanyname and lnFilerows, after
                        // the close above has flushed the file.
                        lcSetquery = loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, lcIsin, lcCompanyname, lnAccountnumber, lnFilerows, lnRecords, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));
                        lnRecords = 0;
                        lnQty = 0;
                        filecount = 0;
                        lcIsin = Convert.ToString(tblbentopool.Rows[i]["isincode"]);
                        lcCompanyname = Convert.ToString(tblbentopool.Rows[i]["COMPANYNAME"]);
                        lnAccountnumber = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]);
                        // Recounts the new group's rows for its header and stops at the first
                        // different ISIN.
                        for (int q = i; q <= tblbentopool.Rows.Count - 1; q++)
                        {
                            if (lcIsin != Convert.ToString(tblbentopool.Rows[q]["isincode"]))
                                break;
                            filecount++;

                            if (Convert.ToString(tblbentopool.Rows[q]["TRANSFERREASON"]).Trim() != "SRT")
                                lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]);
                            else
                                lnQty += Convert.ToDouble(tblbentopool.Rows[q]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[q]["CONFACTOR"]);
                        }
                        // A new DataTable replaces dtfiletype, so Rows[0] is this query's first
                        // row.
                        dtfiletype = new DataTable();
                        lcQuery = @"select FOLDER_PATH,FILE_ALIAS,nvl(filename_directimport,' ')filename_directimport,nvl(filename_nonimport,' ')filename_nonimport from FRONTIERSETUP.uploadedfile  where upper(file_alias)='BULK' and nvl(deactiveon,' ')=' '";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(dtfiletype);
                        lcHolderaction = Convert.ToString(Convert.ToInt32(dtfiletype.Rows[0]["FILE_ALIAS"])).PadLeft(5, '0');
                        fileloc = string.Empty;
                        fileloc = zfilepath + '/' + tcDpcode.Substring(2, 6) + "_" + tdExecutiondate.ToString("yyyyMMdd") + "_" + lcHolderaction;
                        try
                        {
                            if (File.Exists(fileloc))
                                File.Delete(fileloc);
                        }
                        catch (System.Exception ex)
                        {
                            loLdcommon.gcWarningmessage = "Bulk File Creation Failed for " + fileloc + " !";
                        }
                        drnewrowholder = uploadedFiles.NewRow();
                        drnewrowholder["FILENAME"] = fileloc;
                        drnewrowholder["FILELOCATION"] = "Bentopool Files";
                        uploadedFiles.Rows.Add(drnewrowholder);
                        bw = new StreamWriter(fileloc);
                        filepath = Convert.ToString(filecount).PadLeft(6, '0');
                        if (tnDirectexport == 0)
                            bw.WriteLine(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd"));
                        else
                            bw.Write(tcDpcode.Substring(2, 6) + "IN3BTP" + filepath + lcHolderaction + tdExecutiondate.ToString("yyyyMMdd") + '\n');
                    }

                    // lcHandlingno defaults to 01 and lcTxnno to 13 spaces. Unlike the branches,
                    // this layout writes lcTxnno untrimmed, so other reasons put 13 spaces in that
                    // field.
                    string lcHandlingno = "01";
                    string lcTxnno = string.Empty.PadLeft(13, ' ');
                    string lcReason = Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim();
                    if (lcReason == "SRT")
                    {
                        lcHandlingno = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]);
                        string lctmpBENTOPOOLTRANSFERNO = string.Empty;
                        // SRT numbers of seven or more digits always take the serial from digits 4
                        // to 6 with the year prefix. No comparison with gnFinancialyear is made
                        // here.
                        if (Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Length >= 7)
                        {
                            lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim().Substring(4, 3);
                            lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                        }
                        else
                        {
                            lctmpBENTOPOOLTRANSFERNO = Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"]).ToString().Trim();
                            lctmpBENTOPOOLTRANSFERNO = lctmpBENTOPOOLTRANSFERNO.PadLeft(3, '0');
                            lcTransferno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                        }
                        // The transaction number is the handling string plus the year prefix plus
                        // the serial, as in 2425123 after the handling digits.
                        lcTxnno = lcHandlingno + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lctmpBENTOPOOLTRANSFERNO;
                    }
                    else if (lcReason == "Y" || lcReason == "TRF")
                    {
                        lcHandlingno = Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + Convert.ToString(tblbentopool.Rows[i]["DEPOSITORYPARTICIPANTNO"]);
                        lcTxnno = lcHandlingno + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["BENTOPOOLTRANSFERNO"])).Trim();
                    }
                    // Holding and value go through default double-to-string conversion, with no
                    // fixed width or padding. 150 prints as 150 and 12.5 as 12.5 under a culture
                    // that uses a dot.
                    string lcHolding = string.Empty;
                    string lcQtyvalue = string.Empty;
                    if (Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASON"]).Trim() != "SRT")
                    {
                        lcHolding = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]));
                        lcQtyvalue = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"]));
                    }
                    else
                    {
                        lcHolding = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"]));
                        lcQtyvalue = Convert.ToString(Convert.ToDouble(tblbentopool.Rows[i]["HOLDING"]) * Convert.ToDouble(tblbentopool.Rows[i]["CONFACTOR"]) * Convert.ToDouble(tblbentopool.Rows[i]["FACEVALUE"]));
                    }
                    string lcHoldernum = string.Empty;
                    if (tnPrefixformat == 0)
                        lcHoldernum = Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadRight(16, ' ');
                    else
                        lcHoldernum = Convert.ToString(tblbentopool.Rows[i]["HOLDERPREFIX"]) + Convert.ToString(Convert.ToInt32(tblbentopool.Rows[i]["HOLDERNUM"])).PadLeft(12, '0');
                    // NEWISINCODE is used when non-empty. A DBNull converts to an empty string and
                    // falls back to ISINCODE. Trim undoes the padding to eight when the value is
                    // written.
                    string lcIsincode = !string.IsNullOrEmpty(Convert.ToString(tblbentopool.Rows[i]["NEWISINCODE"])) ? Convert.ToString(tblbentopool.Rows[i]["NEWISINCODE"]) : Convert.ToString(tblbentopool.Rows[i]["ISINCODE"]);
                    lcIsincode = lcIsincode.PadRight(8, ' ');
                    // Prefix 0 ends the record through WriteLine, so its line ending is
                    // Environment.NewLine; the other layout ends in LF. Fields are
                    // apostrophe-separated from the start, and the reason code comes from the
                    // row's TRANSFERREASONCODE column. tcTransferreasoncode only sets the final Y
                    // flag.
                    if (tnPrefixformat == 0)
                        bw.WriteLine("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "'" + Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + "'" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + "'" + lcIsincode.Trim() + "'" + lcTxnno + "'" + Convert.ToString(tblbentopool.Rows[i]["HOLDERTYPE"]).Trim() + "001" +
                                     Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + lcHolding + "'" + Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASONCODE"]) + "'" + lcHoldernum.Trim() + "'" + tdExecutiondate.ToString("yyyyMMdd") + "'");
                    else
                        bw.Write("30S0" + Convert.ToString(tblbentopool.Rows[i]["HOLDERACTIONNO"]).Trim() + "'" + Convert.ToString(tblbentopool.Rows[i]["BENTOPOOLUNIQUENO"]) + "'" + Convert.ToString(tblbentopool.Rows[i]["ACCOUNTNO"]) + "'" + lcIsincode.Trim() + "'" + lcTxnno + "'" + Convert.ToString(tblbentopool.Rows[i]["HOLDERTYPE"]).Trim() + "001" +
                                 Convert.ToString(tblbentopool.Rows[i]["CLIENTACCOUNTNO"]) + "+" + lcHolding + "'" + Convert.ToString(tblbentopool.Rows[i]["TRANSFERREASONCODE"]) + "'" + lcHoldernum.Trim() + "'" + tdExecutiondate.ToString("yyyyMMdd") + "'" + lcHoldernum.Trim() + "'     " + '\'' + (loLdcommon.gcUserid.Trim().Length >= 12 ? loLdcommon.gcUserid.Trim().Substring(0, 12) : loLdcommon.gcUserid.Trim()) + "'            '" +
                                 lcQtyvalue + "'" + (tcTransferreasoncode == "SRT" ? "Y" : "") + "'" + '\n');
                    // Counts the records in the current summary file.
                    lnRecords++;
                }
                if (bw != null)
                    bw.Close();
                // Logs the last summary group. This call passes lcFilename and lnRowcount left by
                // the branch loop, while the calls inside the loop pass lcCompanyname and
                // lnFilerows.
                loLdcommon.setUserImportFilesstat(tdExecutiondate, "BENTOPOOL", fileloc, lcIsin, lcFilename, lnAccountnumber, lnRowcount, lnRecords, new FileInfo(fileloc).Length, File.GetLastWriteTime(fileloc));
                #endregion

                // ProcessDone in gcErrormessage marks success alongside the non-null return.
                loLdcommon.gcErrormessage = "ProcessDone";

                return uploadedFiles;
            }
            catch (Exception ex)
            {
                // Pulls the first line number from the stack trace, which carries line numbers
                // only when debug symbols are available. Without a match, lnLine stays 0.
                int lnLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnLine);
                }

                // The message joins the exception text, this method's name obtained through
                // reflection and the parsed line number.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Error in Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line Number : " + lnLine;
                loLdcommon.WriteToErrorLog("Bentopool Transfer", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                
                // Closes any writer still open so that the partial file is released.
                // DataAdapter.Fill opens and closes a closed connection by itself, so the
                // connection close below matters only when it was already open.
                if (bw != null)
                    bw.Close();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // A null return tells the caller to read gcErrormessage for the cause.
                return null;
            }

        }
    }
}
