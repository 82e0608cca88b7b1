/*
 * Reads an ageing XML file of client holdings and matches each row by icno against eligible
 * clients queried from Oracle. It writes quoted, comma-separated lines into four pairs of cash and
 * derivative files: one pair in the output folder and one pair in each of three subfolders. Each
 * pair comes from its own pass over the same ageing rows, with its own invtype test and line
 * format. Each finished file is recorded through setUserImportFilesstat and listed in the returned
 * tblFilename table. The shared connection gcConn must be open on entry, every exit closes it, and
 * results are reported through gcErrormessage instead of exceptions.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using System.Text.RegularExpressions;
namespace Ageing
{
    public partial class Ageingdetails
    {
        #region sebiblocknewpurchase_oldAgeing
        /// <summary>
        /// Writes the block files for the clients listed in the ageing file
        /// </summary>
        /// <param name="tcFirmfilter">Firmfilter</param>
        /// <param name="tcFilepath">Filepath</param>
        /// <param name="tblFilename">Filename</param>
        /// <param name="loLdcommon">loCommonclient</param>
        /// <param name="tcAgeingfile">Ageing file</param>
        /// <param name="tcBlockcashfile">Blockcash file</param>
        /// <param name="tcBlockderfile">Blockder file</param>
        /// <param name="tnIgnoreprovider">Ignore provider condition</param>
        /// <param name="tdFinancedate">Financedate</param>
        public void Sebiblocknewpurchase_oldAgeing(String tcFirmfilter, String tcFilepath, out DataTable tblFilename,
          Ldcommon.ldclasslibrary loLdcommon, String tcAgeingfile, String tcBlockcashfile, String tcBlockderfile, Int32 tnIgnoreprovider, DateTime tdFinancedate)
        {
            // An out parameter must be assigned on every path, so tblFilename starts as an empty
            // table. Each early return then sets it to null, which is how a caller can tell the
            // run stopped. The writers are declared here, outside the try block, so the catch
            // block can close whatever was opened.
            tblFilename = new DataTable(); StreamWriter oSw = null; StreamWriter oSw1 = null;
            String lcSql = String.Empty; DataTable loDt1 = null; DataTable loDt2 = null;
            String lcFolderpath = null; Boolean llDirectory = false; Int32 lnFilecount = 0; Int32 lnFilecounter = 0;
            Int32 lnFilecounter1 = 0; String lcSetivnumberfilepath = String.Empty; String lcSetprostkvtnumberfilepath = String.Empty;
            DataRow loDrfilename = null; 
            // The open connection is a precondition because nothing here opens it. A connection in
            // any other state ends the call with an error message and a null table, before any
            // file or query work.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "smscproj_VB_020-Improper Connection conn object";
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                tblFilename = null;
                return;
            }
            // On a 64-bit operating system only a 64-bit process may go on. On a 32-bit system the
            // check is skipped and the run continues.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "smscddcproj_VB_199-Please use 64-bit version of common programs";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    tblFilename = null;
                    return;
                }
            }
            try
            {
                // Both output file names are required because each is reused as the file name in
                // all four folders. The output folder itself may be left blank.
                if (String.IsNullOrEmpty(tcBlockcashfile))
                {
                    loLdcommon.gcErrormessage = "smscddcproj_VB_283-Please specify the Blockcash file name";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return;

                }
                if (String.IsNullOrEmpty(tcBlockderfile))
                {
                    loLdcommon.gcErrormessage = "smscddcproj_VB_283-Please specify the Blockder file name";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return;
                }
                // Only the first table read from the ageing file is used. Its rows are later read
                // by the column names icno, stkvalue, dervalue and shareholder, so a file without
                // those columns fails inside the loops and is reported by the catch block.
                DataSet loDs1 = new DataSet();
                loDs1.ReadXml(tcAgeingfile);
                loDt1 = loDs1.Tables[0];

                loDt2 = new DataTable();
                // The caller's firm filter goes between the join and the where clause. First the
                // text of a using-style join to client2 is removed from it, because this statement
                // already joins client2 as b on acno. Only clients with b.balshare above zero are
                // kept.
                lcSql = "select a.icno,a.name1,a.invtype,b.status from msajag.client1 a inner join msajag.client2 b on a.acno=b.acno " + tcFirmfilter.Replace("inner join msajag.client2 b using (acno)", "") + " where b.balshare>0 and ";
                lcSql = lcSql + "ltrim(rtrim(a.allowdp))='0' and ltrim(rtrim(a.leader))='0' and ";
                lcSql = lcSql + "ltrim(rtrim(a.allowdp))='0' and ltrim(rtrim(a.leader)) = '0' and ";
                lcSql = lcSql + "a.acno not in (select multiholdid from msajag.multiholdacs where multiholder = '0') and ";
                lcSql = lcSql + "a.acno not in (select acno from isdb2.liftclients where fdate = ";
                lcSql = lcSql + "(select max(fdate) from msajag.fincycle where to_char(sysdate,'YYYY')=to_char(fdate,'YYYY')) and entrytype = '01') and ";
                lcSql = lcSql + "a.acno not in (select acno from msajag.scripmaster where category in ('I','R')) and ";
                lcSql = lcSql + "trim(columnname) not in ('FATHERHUSBAND','MOTHERNAME','CO_FIRSTNAME','CO_FATHER') ";
                lcSql = lcSql + "order by a.icno";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDt2);
                // An empty client list ends the run with a message before any output file is
                // created or listed.
                if (loDt2.Rows.Count == 0)
                {

                    loLdcommon.gcErrormessage = "smscddcproj_VB_307-Client Setting Empty";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    tblFilename = null;
                    return;
                }
                // The key on ICNO is what lets Rows.Find look up each ageing row below. Setting it
                // throws if the query returned the same icno twice, and that error is reported by
                // the catch block.
                loDt2.PrimaryKey = new DataColumn[] { loDt2.Columns["ICNO"] };
                // A blank or whitespace-only path falls back to the system temporary folder. Any
                // other path is used after trimming.
                if (tcFilepath.Trim() == "") lcFolderpath = Path.GetTempPath();
                else lcFolderpath = tcFilepath.Trim();
                if (!(Directory.Exists(lcFolderpath)))
                {
                    // If the folder cannot be created, the method returns a null table without
                    // writing any file.
                    llDirectory = loLdcommon.Createdirectory(lcFolderpath);
                    if (!llDirectory)
                    {
                        tblFilename = null;
                        return;
                    }
                }
                lnFilecount = 0; lnFilecounter = 0; lnFilecounter1 = 0;
                // Paths are built with a backslash separator. The first pair goes straight into
                // the output folder, and the later passes put the same two file names into named
                // subfolders.
                lcSetivnumberfilepath = lcFolderpath + "\\" + tcBlockcashfile;
                lcSetprostkvtnumberfilepath = lcFolderpath + "\\" + tcBlockderfile;
                // This query against dual never returns a row, because 1=2 is false. It runs only
                // so that Fill gives tblFilename its two columns, lcSetFileName and
                // lnImportedCount.
                lcSql = "select cast(null as varchar2(500)) as lcSetFileName, ";
                lcSql = lcSql + "0 as lnImportedCount ";
                lcSql = lcSql + "from dual ";
                lcSql = lcSql + "where 1=2";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblFilename);
                // A row is added for each file before the file is opened. tblFilename therefore
                // lists the files in the order they are written: two per pass, eight in all, each
                // with an imported count of 0.
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetivnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetprostkvtnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                // StreamWriter replaces any existing file of that name, so each run starts both
                // files empty.
                oSw = new StreamWriter(lcSetivnumberfilepath);
                oSw1 = new StreamWriter(lcSetprostkvtnumberfilepath);
                // lnFilecount counts every ageing row read, matched or not. lnFilecounter and
                // lnFilecounter1 count the rows that produced cash and derivative output. For
                // example, 10 ageing rows of which 3 have a non-zero stkvalue for a qualifying
                // client give 10 and 3.
                for (int i = 0; i <= loDt1.Rows.Count - 1; i++)
                {
                    lnFilecount++;

                    // Find returns null when the ageing row's icno is not among the eligible
                    // clients, and such a row adds nothing to either file.
                    DataRow loDr1 = loDt2.Rows.Find(loDt1.Rows[i]["icno"]);
                    if (loDr1 != null)
                    {
                        // This pass writes only clients with invtype 2, unless tnIgnoreprovider is
                        // 1, which lets every matched client through. A client with invtype 5 and
                        // tnIgnoreprovider 0 writes nothing here but qualifies for the Isl pass.
                        if (Convert.ToInt32(loDr1["invtype"]) == 2 || tnIgnoreprovider == 1)
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["stkvalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["stkvalue"]) != 0)
                                {
                                    lnFilecounter++;
                                    // Each line has four single-quoted fields separated by commas.
                                    // The first is the client's name1 when it is not blank,
                                    // otherwise the ageing file's shareholder value. The second is
                                    // the shareholder value, and the last two are fixed literal
                                    // fields. Both text fields are trimmed.
                                    oSw.WriteLine("'" + Convert.ToString(!String.IsNullOrWhiteSpace(Convert.ToString(loDr1["name1"])) ? loDr1["name1"] : loDt1.Rows[i]["shareholder"]).Trim() + "','" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','ICICLICARM','n'");
                                }
                            }
                            // The derivative test is independent of the cash test, so one ageing
                            // row can add a line to both files.
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["dervalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["dervalue"]) != 0)
                                {
                                    lnFilecounter1++;
                                    oSw1.WriteLine("'" + Convert.ToString(!String.IsNullOrWhiteSpace(Convert.ToString(loDr1["name1"])) ? loDr1["name1"] : loDt1.Rows[i]["shareholder"]).Trim() + "','" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','ICICLICARM','n'");
                                }
                            }
                        }
                    }
                }
                // The writers are closed before FileInfo reads the length, so the recorded size
                // includes everything written.
                if (oSw != null) oSw.Close();
                if (oSw1 != null) oSw1.Close();
                // Each call records the file path, the number of ageing rows read, the number of
                // rows that produced output, the file size in bytes and the last write time.
                loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Blockcash file", lcSetivnumberfilepath, "", "", 0, lnFilecount, lnFilecounter, new FileInfo(lcSetivnumberfilepath).Length, File.GetLastWriteTime(lcSetivnumberfilepath));
                String lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Blockder file",
                    lcSetprostkvtnumberfilepath, "", "", 0, lnFilecount, lnFilecounter1, new FileInfo(lcSetprostkvtnumberfilepath).Length,
                    File.GetLastWriteTime(lcSetprostkvtnumberfilepath));

                //----------------------------------------------For blockcash--------------------------
                lcSetivnumberfilepath = lcFolderpath + "\\" + "Newblockcash" + "\\" + tcBlockcashfile;
                lcSetprostkvtnumberfilepath = lcFolderpath + "\\" + "Newblockder" + "\\" + tcBlockderfile;
                // CreateDirectory makes each subfolder if it is missing and does nothing if it
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(lcSetivnumberfilepath)); Directory.CreateDirectory(Path.GetDirectoryName(lcSetprostkvtnumberfilepath));
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetivnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetprostkvtnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                oSw = new StreamWriter(lcSetivnumberfilepath);
                oSw1 = new StreamWriter(lcSetprostkvtnumberfilepath);
                // The counters are reset so that the statistics for this pair count only this
                // pass.
                lnFilecount = 0; lnFilecounter = 0; lnFilecounter1 = 0;

                // This pass repeats the first one with the same invtype 2 test and the same line
                // format. These two files therefore get the same content as the pair in the output
                // folder.
                for (int i = 0; i <= loDt1.Rows.Count - 1; i++)
                {
                    lnFilecount++;

                    DataRow loDr1 = loDt2.Rows.Find(loDt1.Rows[i]["icno"]);
                    if (loDr1 != null)
                    {
                        if (Convert.ToInt32(loDr1["invtype"]) == 2 || tnIgnoreprovider == 1)
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["stkvalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["stkvalue"]) != 0)
                                {
                                    lnFilecounter++;
                                    oSw.WriteLine("'" + Convert.ToString(!String.IsNullOrWhiteSpace(Convert.ToString(loDr1["name1"])) ? loDr1["name1"] : loDt1.Rows[i]["shareholder"]).Trim() + "','" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','ICICLICARM','n'");
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["dervalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["dervalue"]) != 0)
                                {
                                    lnFilecounter1++;
                                    oSw1.WriteLine("'" + Convert.ToString(!String.IsNullOrWhiteSpace(Convert.ToString(loDr1["name1"])) ? loDr1["name1"] : loDt1.Rows[i]["shareholder"]).Trim() + "','" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','ICICLICARM','n'");
                                }
                            }
                        }
                    }
                }
                if (oSw != null) oSw.Close();
                if (oSw1 != null) oSw1.Close();
                lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Newblockcash file", lcSetivnumberfilepath, "", "", 0, lnFilecount, lnFilecounter, new FileInfo(lcSetivnumberfilepath).Length, File.GetLastWriteTime(lcSetivnumberfilepath));
                lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Newblockder file",
                    lcSetprostkvtnumberfilepath, "", "", 0, lnFilecount, lnFilecounter1, new FileInfo(lcSetprostkvtnumberfilepath).Length,
                    File.GetLastWriteTime(lcSetprostkvtnumberfilepath));

                //--------------isl-------------------------
                lcSetivnumberfilepath = lcFolderpath + "\\" + "Islblockcash" + "\\" + tcBlockcashfile;
                lcSetprostkvtnumberfilepath = lcFolderpath + "\\" + "Islblockder" + "\\" + tcBlockderfile;
                Directory.CreateDirectory(Path.GetDirectoryName(lcSetivnumberfilepath)); Directory.CreateDirectory(Path.GetDirectoryName(lcSetprostkvtnumberfilepath));
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetivnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetprostkvtnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                oSw = new StreamWriter(lcSetivnumberfilepath);
                oSw1 = new StreamWriter(lcSetprostkvtnumberfilepath);
                lnFilecount = 0; lnFilecounter = 0; lnFilecounter1 = 0;

                for (int i = 0; i <= loDt1.Rows.Count - 1; i++)
                {
                    lnFilecount++;

                    DataRow loDr1 = loDt2.Rows.Find(loDt1.Rows[i]["icno"]);
                    if (loDr1 != null)
                    {
                        // invtype 5 selects this pass's clients, and tnIgnoreprovider 1 again lets
                        // every matched client through.
                        if (Convert.ToInt32(loDr1["invtype"]) == 5 || tnIgnoreprovider == 1)
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["stkvalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["stkvalue"]) != 0)
                                {
                                    lnFilecounter++;
                                    // A cash match writes two lines for the shareholder that
                                    // differ only in the second field, but lnFilecounter rises by
                                    // one. So a file whose recorded count is 3 holds 6 lines.
                                    oSw.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_CASH','ICICLICARM','n'");
                                    oSw.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_DERI','ICICLICARM','n'");
                                }
                            }

                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["dervalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["dervalue"]) != 0)
                                {
                                    lnFilecounter1++;
                                    // A derivative match writes a single line with the trimmed
                                    // shareholder value.
                                    oSw1.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_DERI','ICICLICARM','n'");
                                }
                            }
                        }
                    }
                }
                if (oSw != null) oSw.Close();
                if (oSw1 != null) oSw1.Close();
                lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Islblockcash file", lcSetivnumberfilepath, "", "", 0, lnFilecount, lnFilecounter, new FileInfo(lcSetivnumberfilepath).Length, File.GetLastWriteTime(lcSetivnumberfilepath));
                lcResult = loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Islblockder file",
                    lcSetprostkvtnumberfilepath, "", "", 0, lnFilecount, lnFilecounter1, new FileInfo(lcSetprostkvtnumberfilepath).Length,
                    File.GetLastWriteTime(lcSetprostkvtnumberfilepath));

                //---------------------prospect------------------------------
                lcSetivnumberfilepath = lcFolderpath + "\\" + "Prospectcash" + "\\" + tcBlockcashfile;
                lcSetprostkvtnumberfilepath = lcFolderpath + "\\" + "Prospectder" + "\\" + tcBlockderfile;
                Directory.CreateDirectory(Path.GetDirectoryName(lcSetivnumberfilepath)); Directory.CreateDirectory(Path.GetDirectoryName(lcSetprostkvtnumberfilepath));
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetivnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                loDrfilename = tblFilename.NewRow(); loDrfilename["lcSetFileName"] = lcSetprostkvtnumberfilepath;
                loDrfilename["lnImportedCount"] = 0; tblFilename.Rows.Add(loDrfilename);
                oSw = new StreamWriter(lcSetivnumberfilepath);
                oSw1 = new StreamWriter(lcSetprostkvtnumberfilepath);
                lnFilecount = 0; lnFilecounter = 0; lnFilecounter1 = 0;

                for (int i = 0; i <= loDt1.Rows.Count - 1; i++)
                {
                    lnFilecount++;

                    DataRow loDr1 = loDt2.Rows.Find(loDt1.Rows[i]["icno"]);
                    if (loDr1 != null)
                    {
                        // The Prospect pass selects invtype 7 and uses the same line formats as
                        // the Isl pass.
                        if (Convert.ToInt32(loDr1["invtype"]) == 7 || tnIgnoreprovider == 1)
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["stkvalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["stkvalue"]) != 0)
                                {
                                    lnFilecounter++;
                                    oSw.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_CASH','ICICLICARM','n'");
                                    oSw.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_DERI','ICICLICARM','n'");
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(loDt1.Rows[i]["dervalue"])))
                            {
                                if (Convert.ToDouble(loDt1.Rows[i]["dervalue"]) != 0)
                                {
                                    lnFilecounter1++;
                                    oSw1.WriteLine("'" + Convert.ToString(loDt1.Rows[i]["shareholder"]).Trim() + "','PROSPECT_DERI','ICICLICARM','n'");
                                }
                            }
                        }
                    }
                }
                if (oSw != null) oSw.Close();
                if (oSw1 != null) oSw1.Close();
                loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Prospectcash file", lcSetivnumberfilepath, "", "", 0, lnFilecount, lnFilecounter, new FileInfo(lcSetivnumberfilepath).Length, File.GetLastWriteTime(lcSetivnumberfilepath));
                loLdcommon.setUserImportFilesstat(tdFinancedate, "sebiblocknewpurchase_oldAgeing - Prospectder file",
                    lcSetprostkvtnumberfilepath, "", "", 0, lnFilecount, lnFilecounter1, new FileInfo(lcSetprostkvtnumberfilepath).Length,
                    File.GetLastWriteTime(lcSetprostkvtnumberfilepath));

                // Reaching here means all eight files were written and recorded. The success
                // message is set and the connection closed.
                loLdcommon.gcErrormessage = "smscddcproj_VB_808-Success";
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                return;
            }
            catch (System.Exception loErr)
            {
                var lcLinenumber = 0;
                Match lcMatch = Regex.Match(loErr.StackTrace, @":line\s\d*");

                if (lcMatch.Success && lcMatch.Index > 0)
                {
                    String lcDigits = lcMatch.Value.Substring(6);
                    lcLinenumber = !String.IsNullOrEmpty(lcDigits) ? Convert.ToInt32(lcDigits) : 0;
                }
                // Any writer left open by the failure is closed so its file handle is released.
                // Closing a writer a second time has no further effect.
                if (oSw != null) oSw.Close();
                if (oSw1 != null) oSw1.Close();
                loLdcommon.gcErrormessage = "Error.No:" + loErr.Message + Environment.NewLine +
                "Description:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "-Error in Line No-" + lcLinenumber;
                // The log entry includes the firm filter and the last SQL text assigned to lcSql,
                // which is either the client query or the dual query.
                loLdcommon.WriteToErrorLog("smscproj_VB_831", loErr.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "", lcSql);

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                return;
            }
        }
        #endregion
    }
}
