/*
 * Builds the bank-account list for one firm, or for a firm filter, and splits it against a
 * comma-separated response file into an Include file and an Exclude file. It first checks the open
 * connection, the 64-bit process, the response file and the output folder. It then queries the
 * customer table for three kinds of bank account and loads the response file's CONSUMER lines into
 * a keyed table. Database rows with no key match go to the Include file, and response entries that
 * no database row matched go to the Exclude file. The shared connection in loLdcommon is closed on
 * every exit except when it was not open to begin with, and gcErrormessage carries the outcome
 * message either way.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;

namespace Veldevio
{
    public partial class clientdetail
    {
        /// <summary>
        /// Returns the database client list, and through tblFilename the file-name rows plus the
        /// two paths written; on any failure both are null and the reason is in
        /// loLdcommon.gcErrormessage. tnEntireclients 0 limits the query to tcClientcode,
        /// tnIncludedormant 1 and tnOnlymodified 1 add their own conditions, and tnTimeselection 1
        /// adds the date range again on the outer query.
        /// </summary>
        public DataTable Bankmapping(int tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename, Ldcommon.ldclasslibrary loLdcommon, out System.Data.DataTable tblFilename, string tcFirmfilter, string tcOdinResponsefile, int tnIncludedormant, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnTimeselection)
        {
            // The connection is not closed here because it is not open, but tblFilename must still
            // be assigned because it is an out parameter.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database connection not open";
                tblFilename = null;

                return null;
            }

            // A 32-bit process on a 64-bit OS is refused before any work is done, and the
            // connection is closed on the way out.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Program should be built as x64 under 64-bit OS to access AccountMate DB. Please check.";

                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                    tblFilename = null;

                    return null;
                }
            }

            // The writers are declared outside the try so that the catch block can close whichever
            // of them was opened.
            StreamWriter tsInclude = null;
            StreamWriter tsExclude = null;
            DataTable tblClientList = new System.Data.DataTable();
            tblFilename = new System.Data.DataTable();

            string tcSQLStmt = string.Empty;
            string tcClient;
            string tcFilter;
            string tcBankcode;
            DataTable tblBankdetails;
            StreamReader loTextFile;
            int tnDummy;


            string[] tcPart;
            DataRow tblFind, tblNewrow;
            string tcOdinfilename = string.Empty;
            string tcOdinfilename_exclude = string.Empty;
            long tnClientCount = 0;
            long tnIncludedclient = 0;
            long tnExcludedClient = 0;
            DataRow tblFile;

            int tnCnt;
            int tnLen = 0;
            try
            {
                // The response file is checked before any query runs, so a missing file costs no
                // database work.
                if (System.IO.File.Exists(tcOdinResponsefile) == false)
                {
                    loLdcommon.gcErrormessage = "Not found file name" + tcOdinResponsefile.Trim() + ".Please check.";

                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                    tblFilename = null;

                    return null;
                }


                // An empty or blank tcFilepath sends the output files to the user's temp folder.
                if (tcFilepath.Trim() == string.Empty)
                    tcClient = System.IO.Path.GetTempPath();
                else
                    tcClient = tcFilepath.Trim();

                // CreateDirectory also builds any missing parent folders; if it fails, the error
                // is logged with the still-empty tcSQLStmt and the method returns null.
                if (System.IO.Directory.Exists(tcClient) == false)
                {
                    try
                    {
                        System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(tcClient);
                    }
                    catch (Exception e)
                    {
                        loLdcommon.gcErrormessage = "Not found file path " + tcClient + " and failed to create folder for your system";

                        loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, string.Empty, "Exception", tcSQLStmt);

                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                        tblFilename = null;

                        return null;
                    }
                }

                // tblFilename is filled with the ECFIRMQ rows of type LFN, so its first column is
                // EC_FILENAME. EC_FILECOUNT is appended as the second column, which is why the two
                // file rows added later can write by index 0 and 1.
                tcSQLStmt = "SELECT ECMISCTXT as EC_FILENAME ";
                tcSQLStmt += "FROM ECFIRMQ ";
                tcSQLStmt += "WHERE ECRECTYPE = 'LFN'";

                loLdcommon.moDataadapter = new OracleDataAdapter(tcSQLStmt, loLdcommon.gcConn);
                tnDummy = loLdcommon.moDataadapter.Fill(tblFilename);
                tblFilename.Columns.Add("EC_FILECOUNT", typeof(int));

                // tcFilter repeats the firm condition on the outer query; when a filter is
                // supplied, every ECFIRM in it is rewritten to REMITID.ECFIRM so that it names the
                // subquery's column.
                tcFilter = string.IsNullOrEmpty(tcFirmfilter) ? "and ECFIRM = :tcFirmnumber" : "and " + tcFirmfilter.Replace("ECFIRM", "REMITID.ECFIRM");

                tcBankcode = string.Empty;

                // tcBankcode holds the optional outer date range and is appended after tcFilter,
                // with dates written as yyyy-MM-dd text literals.
                if (tnTimeselection == 1)
                {
                    tcBankcode += "and EFEDATE >= '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                    tcBankcode += "and EFEDATE <= '" + tdEnddate.ToString("yyyy-MM-dd") + "' ";
                }

                tcSQLStmt = string.Empty;

                // The inner query unions three account kinds per customer: ECBACCT as RECEIVABLE,
                // ECRACCT as REMITTANCE and EC1099ACC as PAYABLE. Each branch has a fixed
                // ECBANKCODE and ECPMTMETH and zero-filled placeholder columns, so all branches
                // share one shape. Each branch needs ECBACCACT '01' and a non-zero account, and
                // UNION drops rows that are identical across branches.
                tcSQLStmt += "SELECT * FROM ( ";
                tcSQLStmt += "SELECT DISTINCT 0 as ECENTCLIENTS,ECFIRM, ECCUST,ECBACCT as ECBANKACCT, 'RECEIVABLE' as ECBANKCODE,'PWRCHOICE' as ECPMTMETH,'' as ECODINRESPON ";
                tcSQLStmt += ",0 as ECREMNAMOUNT,0 as ECCRHISTAMT,0 as ECUSEFLAG  ";
                if (string.IsNullOrEmpty(tcFirmfilter))
                    tcSQLStmt += "from fthpcust where ECFIRM = :tcFirmnumber ";
                else
                    tcSQLStmt += "from fthpcust where " + tcFirmfilter + " ";

                // The receivable branch keeps only rows whose EFEDATE lies in the inclusive
                // start-to-end range and whose ECDSTCLR, read as 0 when null, does not exceed
                // tnOnlymodified. With tnOnlymodified 0, values up to 0 pass; with 1, rows with 1
                // pass as well.
                tcSQLStmt += "and EFEDATE >= '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                tcSQLStmt += "and EFEDATE <= '" + tdEnddate.ToString("yyyy-MM-dd") + "' ";
                tcSQLStmt += string.Format("AND nvl(ECDSTCLR,0) <= {0} ", tnOnlymodified);
                tcSQLStmt += "and ECBACCACT = '01' and ECBACCT <> 0 ";
                tcSQLStmt += "UNION ";
                tcSQLStmt += "SELECT DISTINCT 0 as ECENTCLIENTS,ECFIRM, ECCUST, ECRACCT as ECBANKACCT, 'REMITTANCE' as ECBANKCODE,'REMITADV' as ECPMTMETH,'' as ECODINRESPON ";
                tcSQLStmt += ",0 as ECREMNAMOUNT,0 as ECCRHISTAMT,0 as ECUSEFLAG  ";
                if (string.IsNullOrEmpty(tcFirmfilter))
                    tcSQLStmt += "from fthpcust where ECFIRM = :tcFirmnumber ";
                else
                    tcSQLStmt += "from fthpcust where " + tcFirmfilter + " ";

                // The remittance branch applies the same date range and ECDSTCLR limit.
                tcSQLStmt += "and EFEDATE >= '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                tcSQLStmt += "and EFEDATE <= '" + tdEnddate.ToString("yyyy-MM-dd") + "' ";
                tcSQLStmt += string.Format("and nvl(ECDSTCLR,0) <= {0} ", tnOnlymodified);
                tcSQLStmt += "and ECBACCACT = '01' and ECRACCT <> 0 ";
                tcSQLStmt += "UNION ";
                tcSQLStmt += "SELECT DISTINCT 0 as ECENTCLIENTS,ECFIRM, ECCUST, EC1099ACC as ECBANKACCT, 'PAYABLE' as ECBANKCODE,'CREDIT' as ECPMTMETH,'' as ECODINRESPON ";
                tcSQLStmt += ",0 as ECREMNAMOUNT,0 as ECCRHISTAMT,0 as ECUSEFLAG  ";
                // The payable branch has no EFEDATE or ECDSTCLR condition of its own, so only the
                // outer range added by tnTimeselection 1 can limit it by date.
                tcSQLStmt += "from fthpcust where " + (string.IsNullOrEmpty(tcFirmfilter) ? "ECFIRM = :tcFirmnumber " : tcFirmfilter + " ");
                tcSQLStmt += "and ECBACCACT = '01' and EC1099ACC <> 0  ";
                // "where 1 = 1" lets every following condition begin with "and", whatever
                // combination of options is chosen.
                tcSQLStmt += ") REMITID where 1 = 1 ";

                if (tnEntireclients == 0)
                {
                    tcSQLStmt += "and REMITID.ECCUST = :tcClientcode ";
                }

                if (tnIncludedormant == 1)
                {
                    // With tnIncludedormant 1, only customers whose code appears in acctcode under
                    // any of the three listed conditions are kept.
                    tcSQLStmt += " and REMITID.ECCUST in (select codeacct FROM acctcode where nvl(CODESTS,' ')  in ('INA') or nvl(CODEACCTGP,' ') in ('50000') or nvl(CODEADD1,' ') <> ' ') ";
                }

                if (tnOnlymodified == 1)
                {
                    tcSQLStmt += "and (TRIM(EFERSN) = 'MODIFY' AND TRIM(EFEOTYPE) ='RCA') ";
                }

                tcSQLStmt += tcFilter;
                tcSQLStmt += tcBankcode;

                // Ordering by firm, account and payment method sets the order in which lines are
                // written to the Include file.
                tcSQLStmt += string.Format(" ORDER BY  {0} ", "ECFIRM,ECBANKACCT,ECPMTMETH");

                loLdcommon.moDataadapter = new OracleDataAdapter(tcSQLStmt, loLdcommon.gcConn);
                // BindByName makes the single tcFirmnumber parameter bind to every :tcFirmnumber
                // placeholder across the branches and the outer filter. Each parameter is added
                // only when its placeholder was written into the text, and a null value is bound
                // as an empty string.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                if (string.IsNullOrEmpty(tcFirmfilter))
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcFirmnumber", loLdcommon.gcFirmnumber ?? string.Empty));
                if (tnEntireclients == 0)
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcClientcode", tcClientcode ?? string.Empty));
                tnDummy = loLdcommon.moDataadapter.Fill(tblClientList);

                // No matching rows ends the run with a message, and no files are written.
                if (tblClientList.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    loLdcommon.gcErrormessage = "No data for creating VELDEVIO";
                    tblFilename = null;

                    return null;
                }

                // Compare tblBankdetails to prevent duplicated bank account.  
                tblClientList.Columns.Add("ECDSTCLR", typeof(string));
                // The three added columns start as null in every database row, and tblBankdetails
                // gets this widened schema without any rows.
                tblClientList.Columns.Add("ECODINCONDITION", typeof(int));
                tblClientList.Columns.Add("ECAUTOID", typeof(int));
                tblBankdetails = tblClientList.Clone();
                // The six-column primary key lets Rows.Find locate a response entry by firm,
                // account, response, use flag, customer and ECDSTCLR. Key values passed to Find
                // must follow this column order.
                tblBankdetails.PrimaryKey = new DataColumn[] { tblBankdetails.Columns["ECFIRM"], tblBankdetails.Columns["ECBANKACCT"], tblBankdetails.Columns["ECODINRESPON"], tblBankdetails.Columns["ECUSEFLAG"], tblBankdetails.Columns["ECCUST"], tblBankdetails.Columns["ECDSTCLR"] };


                int tnAcctno;

                loTextFile = null;
                loTextFile = File.OpenText(tcOdinResponsefile);
                tnAcctno = 0;

                // Every line must split into exactly 11 comma fields; a single bad line abandons
                // the whole run after the reader is closed, so a field that contains a comma fails
                // the file.
                while (loTextFile.Peek() != -1)
                {
                    tcPart = loTextFile.ReadLine().Split(',');
                    if (tcPart.Length != 11)
                    {
                        loTextFile.Close();
                        loLdcommon.gcErrormessage = "Unknown response file from Odin System";
                        // file record layout error
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        tblFilename = null;

                        return null;
                    }


                    // Only lines whose eleventh field trims to CONSUMER are kept, but the
                    // untrimmed field goes into the key and ECDSTCLR, so a padded value forms a
                    // separate key.
                    if (Convert.ToString(tcPart[10]).Trim() == "CONSUMER")
                    {
                        // The ninth field becomes ECUSEFLAG when it parses as an integer, and 0
                        // otherwise. For example, the line F1,C9,5001,B,M,Y,x,0,1,3,CONSUMER is
                        // looked up as (F1, 5001, Y, 1, C9, CONSUMER) and added only if that key
                        // is not yet present, so a repeated line keeps its first occurrence.
                        tblFind = tblBankdetails.Rows.Find(new object[] { tcPart[0], tcPart[2], tcPart[5], (Int32.TryParse(Convert.ToString(tcPart[8]), out tnAcctno) ? Convert.ToInt32(tcPart[8]) : 0), tcPart[1], tcPart[10] });

                        if (tblFind == null)
                        {
                            // The seventh field is not stored, and ECAUTOID starts at 0 to mark
                            // the entry as not yet matched by a database row.
                            tblNewrow = tblBankdetails.NewRow();
                            tblNewrow["ECFIRM"] = tcPart[0];
                            tblNewrow["ECCUST"] = tcPart[1];
                            tblNewrow["ECODINCONDITION"] = 0;
                            tblNewrow["ECBANKACCT"] = tcPart[2];
                            tblNewrow["ECBANKCODE"] = tcPart[3];
                            tblNewrow["ECPMTMETH"] = tcPart[4];
                            tblNewrow["ECODINRESPON"] = tcPart[5];
                            tblNewrow["ECREMNAMOUNT"] = tcPart[7];
                            tblNewrow["ECUSEFLAG"] = (Int32.TryParse(Convert.ToString(tcPart[8]), out tnAcctno) ? Convert.ToInt32(tcPart[8]) : 0);
                            // ECCRHISTAMT takes the tenth field, parsed the same way and set to 0
                            // when it is not an integer.
                            tblNewrow["ECCRHISTAMT"] = (Int32.TryParse(Convert.ToString(tcPart[9]), out tnAcctno) ? Convert.ToInt32(tcPart[9]) : 0);
                            tblNewrow["ECDSTCLR"] = tcPart[10];
                            tblNewrow["ECAUTOID"] = 0;
                            tblBankdetails.Rows.Add(tblNewrow);
                        }
                    }
                }
                loTextFile.Close();

                // Each output name is the folder, Include_ or Exclude_, the first three characters
                // of gcFirmnumber, a timestamp to ten-thousandths of a second, and tcFilename. A
                // firm number shorter than three characters makes Substring throw, ending the run
                // in the catch block. The two timestamps are read separately, so they can differ.
                tcOdinfilename = tcClient + "\\" + "Include_" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + "_" + tcFilename;
                tsInclude = new StreamWriter(tcOdinfilename);
                // Both files start with the same ten-name header line.
                tsInclude.WriteLine("ECFIRM,ECCUST,ECBANKACCT,ECBANKCODE,ECPMTMETH,ECODINRESPON,ECENTCLIENTS,ECREMNAMOUNT,ECRECNTADJAMT,ECODINCONDITION");

                tcOdinfilename_exclude = tcClient + "\\" + "Exclude_" + loLdcommon.gcFirmnumber.Substring(0, 3) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + "_" + tcFilename;
                tsExclude = new StreamWriter(tcOdinfilename_exclude);
                tsExclude.WriteLine("ECFIRM,ECCUST,ECBANKACCT,ECBANKCODE,ECPMTMETH,ECODINRESPON,ECENTCLIENTS,ECREMNAMOUNT,ECRECNTADJAMT,ECODINCONDITION");

                tnClientCount = tblClientList.Rows.Count;
                tnIncludedclient = 0;
                tnExcludedClient = 0;


                // The Include path is added to tblFilename first and the Exclude path second, each
                // after the ECFIRMQ rows and each with a count of 0.
                tblFile = tblFilename.NewRow();
                tblFile[0] = tcOdinfilename;
                tblFile[1] = 0;
                tblFilename.Rows.Add(tblFile);

                tblFile = tblFilename.NewRow();
                tblFile[0] = tcOdinfilename_exclude;
                tblFile[1] = 0;
                tblFilename.Rows.Add(tblFile);


                // Excluded bank details must be included within Exclude file to prevent dropping of records
                for (tnCnt = 0; tnCnt <= tblClientList.Rows.Count - 1; tnCnt++)
                {
                    // Each database row is looked up in tblBankdetails by the same six key
                    // columns. A row without a match goes to the Include file as ten trimmed
                    // values, while a match instead sets ECAUTOID to 1 on the response entry so
                    // that entry is kept out of the Exclude file.
                    tblFind = tblBankdetails.Rows.Find(new object[] { tblClientList.Rows[tnCnt]["ECFIRM"], tblClientList.Rows[tnCnt]["ECBANKACCT"], tblClientList.Rows[tnCnt]["ECODINRESPON"], tblClientList.Rows[tnCnt]["ECUSEFLAG"], tblClientList.Rows[tnCnt]["ECCUST"], tblClientList.Rows[tnCnt]["ECDSTCLR"] });

                    if (tblFind == null)
                    {
                        tsInclude.WriteLine(Convert.ToString(tblClientList.Rows[tnCnt]["ECFIRM"]).Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECCUST"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECBANKACCT"].ToString().Trim() + ","
                                            + Convert.ToString(tblClientList.Rows[tnCnt]["ECBANKCODE"]).Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECPMTMETH"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECODINRESPON"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECENTCLIENTS"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECUSEFLAG"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECCRHISTAMT"].ToString().Trim() + ","
                                            + tblClientList.Rows[tnCnt]["ECDSTCLR"].ToString().Trim());
                        tnIncludedclient += 1;
                    }
                    else
                    {
                        tblFind["ECAUTOID"] = 1;
                    }
                }

                // The Include file's statistics are recorded with the total database row count,
                // the included count, its length and its last write time.
                loLdcommon.setUserImportFilesstat(DateTime.Now, "ODIN Condition", tcOdinfilename, string.Empty, string.Empty, 0, tnClientCount, tnIncludedclient, new System.IO.FileInfo(tcOdinfilename).Length, System.IO.File.GetLastWriteTime(tcOdinfilename));

                // Response entries whose ECAUTOID is still 0 were matched by no database row, and
                // they are written to the Exclude file.
                for (tnCnt = 0; tnCnt <= tblBankdetails.Rows.Count - 1; tnCnt++)
                {
                    if (Convert.ToInt16(tblBankdetails.Rows[tnCnt]["ECAUTOID"]) == 0)
                    {
                        tsExclude.WriteLine(Convert.ToString(tblBankdetails.Rows[tnCnt]["ECFIRM"]).Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECCUST"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECBANKACCT"].ToString().Trim() + ","
                                       + Convert.ToString(tblBankdetails.Rows[tnCnt]["ECBANKCODE"]).Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECPMTMETH"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECODINRESPON"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECENTCLIENTS"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECUSEFLAG"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECCRHISTAMT"].ToString().Trim() + ","
                                       + tblBankdetails.Rows[tnCnt]["ECDSTCLR"].ToString().Trim());
                        tnExcludedClient += 1;
                    }
                }

                // Closing flushes both writers, and the Exclude file's length and write time are
                // read only after this point.
                if (tsInclude != null)
                    tsInclude.Close();
                if (tsExclude != null)
                    tsExclude.Close();

                tcOdinfilename = loLdcommon.setUserImportFilesstat(DateTime.Now, "Exclude File", tcOdinfilename_exclude, string.Empty, string.Empty, 0, tnClientCount, tnIncludedclient, new System.IO.FileInfo(tcOdinfilename_exclude).Length, System.IO.File.GetLastWriteTime(tcOdinfilename_exclude));


                // On success gcErrormessage carries the total row count rather than an error, so
                // callers read it as a status line.
                loLdcommon.gcErrormessage = "Total number of records in database is :" + tblClientList.Rows.Count.ToString();

                // The connection is closed even on success, so the caller must reopen it before
                // its next database call.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }

                return tblClientList;
            }
            catch (Exception e)
            {
                // The reported line number is taken from the first "line n" in the stack trace,
                // which is present only when line information is available; otherwise 0 is
                // reported.
                tnLen = 0;
                if (Regex.IsMatch(e.StackTrace, "line ") == true)
                {
                    if (Regex.Match(e.StackTrace, "line ").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(e.StackTrace, @"line (\d+)").Groups[1].Value, out tnLen);
                    }
                }

                loLdcommon.gcErrormessage = "Error- Msg: " + e.Message + Environment.NewLine + " Source: " + MethodBase.GetCurrentMethod().Name + " Line :" + tnLen;

                loLdcommon.WriteToErrorLog("Veldevio.cs", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, tcSQLStmt);

                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // Any open writer is closed so the partly written file is released, and
                // tblFilename and the client list are then returned as null.
                if (tsInclude != null)
                    tsInclude.Close();
                if (tsExclude != null)
                    tsExclude.Close();

                tblFilename = null;
                tblClientList = null;
                return null;
            }
        }
    }
}
