/*
 * Builds a client fund export table from a batch of client fund rows and returns it through an out
 * parameter. The rows come from an XML file or, in the fast method, from a table the caller passes
 * in. They are split by the value of lcAdddel into five tables held in class fields: DEL, NEW,
 * UPD, CC and NO. Each non-empty table gets its own worker thread, and the method polls until the
 * workers finish or an error message stops the wait. It then merges five result fields into the
 * rows fetched from Cmncassigndetails and writes a timestamped progress log into the chosen
 * folder.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Win32;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;

namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {
        
        /// <summary>
        /// Returns true only on the success path, and sets tblExportfile only there. Each false
        /// return leaves the out table null and leaves a reason in loLdcommon.gcErrormessage. Once
        /// the open-connection check has passed, every exit closes loLdcommon.gcConn, so the caller
        /// gets the connection back closed.
        /// </summary>
        public Boolean Clientfundexport(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcFilename, out DataTable tblExportfile, int tnNewformat, int tnFastmethod, DataTable tblClifundfastexp)
        {
            string lcSysdate = string.Empty;
            StreamWriter sw = null;
            DataTable tblSetupparameters = null;
            DataTable tblClifund = null;
            DataTable tblClifundfastexport = null;
            String lcSQl = string.Empty;

            // The out parameter must be assigned before any return, so it starts as null and is
            // replaced only after the merge succeeds.
            tblExportfile = null;
            string lcImptextname = string.Empty;

            try
            {
                // This runs before any file, folder or log work, so a closed connection fails fast
                // without side effects. It is the one failure exit that does not try to close the
                // connection.
                if (!(loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = ErrorMsg.GetMessage(2486025);
                    return false;
                }

                // A 32-bit process on a 64-bit operating system is refused here, before any file
                // is read or written.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = ErrorMsg.GetMessage(1519);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // Only the file-based path needs tcFilename to exist. The fast method never opens
                // it, so this check is skipped in that case.
                if (tnFastmethod == 0)
                {
                    if (!File.Exists(tcFilename))
                    {
                        loLdcommon.gcErrormessage = ErrorMsg.GetMessage(1823270) + tcFilename.Trim() + ErrorMsg.GetMessage(1823287);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                }

                string tempPath;

                // A blank or whitespace-only tcFilepath falls back to the system temp folder. Any
                // other value is trimmed and used as the log folder.
                if (tcFilepath.Trim() == "")
                {
                    tempPath = System.IO.Path.GetTempPath();

                }
                else
                {
                    tempPath = tcFilepath.Trim();
                }

                // A missing folder is created, including any missing parent folders. If creation
                // fails, the method logs the stack trace under code 100047, closes the connection
                // and returns false.
                if (!Directory.Exists(tempPath))
                {
                    //create new directory with folder path provided by user
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(tempPath);
                    }
                    catch (Exception ex)
                    {

                        string compbfirm = string.Empty;
                        if (Regex.IsMatch(ex.StackTrace, @"line..."))
                        {
                            if (Regex.Match(ex.StackTrace, @"line...").Index > 0)
                            {
                                compbfirm = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line...", 0) + 6));
                            }
                        }

                        // The error text wraps the folder path in two message fragments, so the
                        // user sees which path could not be created.
                        loLdcommon.gcErrormessage = ErrorMsg.GetMessage(2116406) + tempPath + ErrorMsg.GetMessage(1823287);

                        loLdcommon.WriteToErrorLog("100047", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "userid...", lcSQl);

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;

                    }


                }

                // A backslash is appended by hand, so the log path is always built with Windows
                // separators.
                lcImptextname = tempPath + "\\";

                // The log name joins "Clientfundlog", the time and the trimmed user id. The "hh"
                // format is a 12-hour clock, so 14:05:09 and 02:05:09 on the same day both give
                // "020509" and produce the same name for the same user.
                sw = new StreamWriter(lcImptextname + "Clientfundlog" + DateTime.Now.ToString("ddMMyyyyhhmmss") + loLdcommon.gcUserid.Trim() + ".txt");

                sw.WriteLine("Start Time : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));



                // This table is replaced on the fast path. It only stays in use when ReadXml fills
                // it from the file.
                tblClifund = new DataTable();

                // When tnFastmethod is 0, ReadXml loads both schema and rows from the file. Any
                // other value takes the caller's table as it is, and only that path writes a
                // "Dataset Completed" log line.
                if (tnFastmethod == 0)
                {
                    tblClifund.ReadXml(tcFilename);

                }
                else
                {
                    // The caller's table is used by reference, not copied. The RowFilter changes
                    // below therefore act on the caller's own DefaultView.
                    tblClifund = tblClifundfastexp;
                    sw.WriteLine("Dataset Completed : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));

                }


                // An input with no rows ends the export with a message naming tcFilename. On the
                // fast path a null table throws here instead, and the outer catch handles it.
                if (tblClifund.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = ErrorMsg.GetMessage(1823270) + tcFilename.Trim() + ErrorMsg.GetMessage(2486307);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // Setup parameters are loaded only once the input has rows, so an empty input
                // never reaches the database.
                tblSetupparameters = loLdcommon.getsetupparameters(1, 5);

                // getsetupparameters reports success through gcErrormessage: a text beginning with
                // "OK" means carry on, and anything else ends the export here. A message shorter
                // than two characters makes Substring throw, and the outer catch handles it.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // This table serves three purposes. It receives the Cmncassigndetails rows, acts
                // as the schema template for the five result clones, and becomes the returned
                // export.
                tblClifundfastexport = new DataTable();
                // The integer 0 is concatenated into the text, so the filter compares Firmnumber
                // with the string '0'.
                lcSQl = "select * from Cmncassigndetails where Firmnumber='" + 0 + "' and Assigncd='CLFUNDONE'";

                // The adapter is stored on loLdcommon rather than in a local, so it stays
                // reachable through that shared object after this call.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQl, loLdcommon.gcConn);
                int rows = loLdcommon.moDataadapter.Fill(tblClifundfastexport);

                // Clone copies only the columns and constraints, so all five result tables start
                // empty with the same schema as the fetched rows. This method adds no rows to them
                // itself. Whatever they hold when merged below is what gets exported.
                tblCfunddel = tblClifundfastexport.Clone();
                tblCfundcc = tblClifundfastexport.Clone();
                tblCfundnew = tblClifundfastexport.Clone();
                tblCfundupd = tblClifundfastexport.Clone();
                tblCfundundone = tblClifundfastexport.Clone();

                // All five splits share one DefaultView. Each RowFilter must be set immediately
                // before its ToTable call, because the next filter replaces it.
                tblClifund.DefaultView.RowFilter = "lcAdddel='DEL'";

                // ToTable with distinct set to false keeps duplicate rows. It also projects the
                // listed columns into a new, independent table, so a worker thread can read it
                // after the shared view's filter has moved on.
                tblDel = tblClifund.DefaultView.ToTable("CLFUNDDEL", false, new string[] { "firmnumber", "clientid", "clientname", "settlementtype", "ledgerbalance", "mrktoratecode",
                    "segmentcode", "accountnumber", "acflag", "accountbal", "bankclear", "foramalt", "rmsmarginvalue", "haircutvalue", "adhocsup", "othsupvalue", "adhoccoll", 
                    "othcollval", "exposureval", "limtovalue", "Tradesec", "OTHSUPVAL", "collatval", "MTFTOLCASH","drcr", "totalamount", "adjustedamount", "exposurenet", "undoneamt", 
                    "marginamt", "totadj", "nfextmargin","uriclpos","uriclneg", "cmppos","cmpneg", "othamt", "adjamt", "urwithdraw)", "diwithdraw", "URIForAED",
                    "UsrWiMargin", "UsrWiPayout", "UsrWiRef", "UsrWiTrans", "UsrWiCMll", "UsrWiCustody", "UsrWiCoLend", "UsrWiIPO", "WCNRMargin", "WCNRPayout",
                    "WCNRRef", "WCNRTrans", "WCNRCMll", "WCNRCustody", "WCNRColend", "WCNRIPO", "RestMargin", "RestPayout", "RestRef", "RestTrans", "RestCMll",
                    "RestCustody", "RestColend", "RestIpo", "LHPOSTCurr" });

                // The thread object is created even when it will not be started. This lets the
                // wait loop test every thread's state without null checks.
                Thread thr1 = null;
                ThreadStart mThrStart1 = new ThreadStart(Saveinsert);
                thr1 = new Thread(mThrStart1);
                thr1.Name = "SaveinsertCDEL";

                // A thread starts only when its split has rows. An empty split leaves the thread
                // Unstarted, and the wait loop treats that the same as finished.
                if (tblDel.Rows.Count != 0)
                {
                   
                    thr1.Start();


                }

                // These counts are logged right after each split, before or while its worker runs.
                // They show input sizes, not how much each worker completed.
                sw.WriteLine("Delete : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " counts :" + tblDel.Rows.Count.ToString());


                Thread thr2 = null;
                ThreadStart mThrStart2 = new ThreadStart(Saveinsert1);
                thr2 = new Thread(mThrStart2);
                thr2.Name = "SaveinsertCNEW";


                // Each later split repeats the DEL pattern with its own lcAdddel value: NEW, then
                // UPD, CC and NO, each handed to its own worker. Rows whose lcAdddel matches none
                // of the five values are never copied anywhere.
                tblClifund.DefaultView.RowFilter = "lcAdddel='NEW'";


                tblNew = tblClifund.DefaultView.ToTable("CLFUNDNEW", false, new string[] { "firmnumber", "clientid", "clientname", "settlementtype", "ledgerbalance", "mrktoratecode",
                    "segmentcode", "accountnumber", "acflag", "accountbal", "bankclear", "foramalt", "rmsmarginvalue", "haircutvalue", "adhocsup", "othsupvalue", "adhoccoll", 
                    "othcollval", "exposureval", "limtovalue", "Tradesec", "OTHSUPVAL", "collatval", "MTFTOLCASH", "drcr", "totalamount", "adjustedamount", "exposurenet", "undoneamt", 
                    "marginamt", "totadj", "nfextmargin","uriclpos","uriclneg", "cmppos","cmpneg", "othamt", "adjamt", "urwithdraw)", "diwithdraw", "URIForAED",
                    "UsrWiMargin", "UsrWiPayout", "UsrWiRef", "UsrWiTrans", "UsrWiCMll", "UsrWiCustody", "UsrWiCoLend", "UsrWiIPO", "WCNRMargin", "WCNRPayout",
                    "WCNRRef", "WCNRTrans", "WCNRCMll", "WCNRCustody", "WCNRColend", "WCNRIPO", "RestMargin", "RestPayout", "RestRef", "RestTrans", "RestCMll",
                    "RestCustody", "RestColend", "RestIpo", "LHPOSTCurr" });

                if (tblNew.Rows.Count != 0)
                {
                   
                    thr2.Start();
                }

                sw.WriteLine("New : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " counts :" + tblNew.Rows.Count.ToString());

                Thread thr3 = null;
                ThreadStart mThrStart3 = new ThreadStart(Saveinsert2);
                thr3 = new Thread(mThrStart3);
                thr3.Name = "SaveinsertCUPD";

                tblClifund.DefaultView.RowFilter = "lcAdddel='UPD'";



                tblUpd = tblClifund.DefaultView.ToTable("CLFUNDNEW", false, new string[] { "firmnumber", "clientid", "clientname", "settlementtype", "ledgerbalance", "mrktoratecode",
                    "segmentcode", "accountnumber", "acflag", "accountbal", "bankclear", "foramalt", "rmsmarginvalue", "haircutvalue", "adhocsup", "othsupvalue", "adhoccoll", 
                    "othcollval", "exposureval", "limtovalue", "Tradesec", "OTHSUPVAL", "collatval", "MTFTOLCASH", "drcr", "totalamount", "adjustedamount", "exposurenet", "undoneamt", 
                    "marginamt", "totadj", "nfextmargin","uriclpos","uriclneg", "cmppos","cmpneg", "othamt", "adjamt", "urwithdraw)", "diwithdraw", "URIForAED",
                    "UsrWiMargin", "UsrWiPayout", "UsrWiRef", "UsrWiTrans", "UsrWiCMll", "UsrWiCustody", "UsrWiCoLend", "UsrWiIPO", "WCNRMargin", "WCNRPayout",
                    "WCNRRef", "WCNRTrans", "WCNRCMll", "WCNRCustody", "WCNRColend", "WCNRIPO", "RestMargin", "RestPayout", "RestRef", "RestTrans", "RestCMll",
                    "RestCustody", "RestColend", "RestIpo", "LHPOSTCurr" });

                if (tblUpd.Rows.Count != 0)
                {
                   
                    thr3.Start();
                }

                sw.WriteLine("Update: " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " counts :" + tblUpd.Rows.Count.ToString());

                Thread thr4 = null;
                ThreadStart mThrStart4 = new ThreadStart(Saveinsert3);
                thr4 = new Thread(mThrStart4);
                thr4.Name = "SaveinsertCCC";

                tblClifund.DefaultView.RowFilter = "lcAdddel='CC'";

                tblCC = tblClifund.DefaultView.ToTable("CLFUNDNEW", false, new string[] { "firmnumber", "clientid", "clientname", "settlementtype", "ledgerbalance", "mrktoratecode",
                    "segmentcode", "accountnumber", "acflag", "accountbal", "bankclear", "foramalt", "rmsmarginvalue", "haircutvalue", "adhocsup", "othsupvalue", "adhoccoll", 
                    "othcollval", "exposureval", "limtovalue", "Tradesec", "OTHSUPVAL", "collatval", "MTFTOLCASH", "drcr", "totalamount", "adjustedamount", "exposurenet", "undoneamt", 
                    "marginamt", "totadj", "nfextmargin","uriclpos","uriclneg", "cmppos","cmpneg", "othamt", "adjamt", "urwithdraw)", "diwithdraw", "URIForAED",
                    "UsrWiMargin", "UsrWiPayout", "UsrWiRef", "UsrWiTrans", "UsrWiCMll", "UsrWiCustody", "UsrWiCoLend", "UsrWiIPO", "WCNRMargin", "WCNRPayout",
                    "WCNRRef", "WCNRTrans", "WCNRCMll", "WCNRCustody", "WCNRColend", "WCNRIPO", "RestMargin", "RestPayout", "RestRef", "RestTrans", "RestCMll",
                    "RestCustody", "RestColend", "RestIpo", "LHPOSTCurr" });

                if (tblCC.Rows.Count != 0)
                {
                    
                    thr4.Start();
                }

                sw.WriteLine("CC    : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " counts :" + tblCC.Rows.Count.ToString());

                Thread thr5 = null;
                ThreadStart mThrStart5 = new ThreadStart(Saveinsert4);
                thr5 = new Thread(mThrStart5);
                thr5.Name = "SaveinsertCUNDONE";

                tblClifund.DefaultView.RowFilter = "lcAdddel='NO'";

                tblCUNDONE = tblClifund.DefaultView.ToTable("CLFUNDNEW", false, new string[] { "firmnumber", "clientid", "clientname", "settlementtype", "ledgerbalance", "mrktoratecode",
                    "segmentcode", "accountnumber", "acflag", "accountbal", "bankclear", "foramalt", "rmsmarginvalue", "haircutvalue", "adhocsup", "othsupvalue", "adhoccoll", 
                    "othcollval", "exposureval", "limtovalue", "Tradesec", "OTHSUPVAL", "collatval", "MTFTOLCASH", "drcr", "totalamount", "adjustedamount", "exposurenet", "undoneamt", 
                   "marginamt", "totadj", "nfextmargin","uriclpos","uriclneg", "cmppos","cmpneg", "othamt", "adjamt", "urwithdraw)", "diwithdraw", "URIForAED",
                    "UsrWiMargin", "UsrWiPayout", "UsrWiRef", "UsrWiTrans", "UsrWiCMll", "UsrWiCustody", "UsrWiCoLend", "UsrWiIPO", "WCNRMargin", "WCNRPayout",
                    "WCNRRef", "WCNRTrans", "WCNRCMll", "WCNRCustody", "WCNRColend", "WCNRIPO", "RestMargin", "RestPayout", "RestRef", "RestTrans", "RestCMll",
                    "RestCustody", "RestColend", "RestIpo", "LHPOSTCurr" });


                if (tblCUNDONE.Rows.Count != 0)
                {
                   
                    thr5.Start();
                }

                sw.WriteLine("N0    : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss") + " counts :" + tblCUNDONE.Rows.Count.ToString());

                sw.Close();

                // The wait ends when every thread is either Stopped or Unstarted. For example,
                // with only NEW and UPD rows, threads 1, 4 and 5 stay Unstarted, so the loop waits
                // on threads 2 and 3 alone.
                while (!((thr1.ThreadState == System.Threading.ThreadState.Stopped || thr1.ThreadState == System.Threading.ThreadState.Unstarted)
                       && (thr2.ThreadState == System.Threading.ThreadState.Stopped || thr2.ThreadState == System.Threading.ThreadState.Unstarted)
                       && (thr3.ThreadState == System.Threading.ThreadState.Stopped || thr3.ThreadState == System.Threading.ThreadState.Unstarted)
                       && (thr4.ThreadState == System.Threading.ThreadState.Stopped || thr4.ThreadState == System.Threading.ThreadState.Unstarted)
                       && (thr5.ThreadState == System.Threading.ThreadState.Stopped || thr5.ThreadState == System.Threading.ThreadState.Unstarted)))
                {
                    // A non-empty gcErrormessage that does not begin with "HO" ends the wait
                    // early, even if a worker is still running. Messages that begin with "HO",
                    // such as the "HO0001-" text the catch below writes, do not stop the wait.
                    if (!string.IsNullOrEmpty(loLdcommon.gcErrormessage) && loLdcommon.gcErrormessage.Substring(0, 2) != "HO")
                    {
                        break;
                    }

                    // The threads are polled every five seconds rather than joined. The method can
                    // therefore return up to five seconds after the last worker stops.
                    Thread.Sleep(5000);

                }

                // Merge appends each result table's rows after the fetched Cmncassigndetails rows.
                // The order is DEL, NEW, UPD, CC and then NO, which differs from the order the
                // threads were started in.
                tblClifundfastexport.Merge(tblCfunddel);
                tblClifundfastexport.Merge(tblCfundnew);
                tblClifundfastexport.Merge(tblCfundupd);
                tblClifundfastexport.Merge(tblCfundcc);
                tblClifundfastexport.Merge(tblCfundundone);

              
              

                // The connection is closed before the result is handed back, keeping the rule that
                // the method exits with gcConn closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }


                // The out parameter receives the same table object that was filled and merged. No
                // copy is made.
                tblExportfile = tblClifundfastexport;


                return true;
            }
            catch (Exception ex)
            {
                // The line number stays at 0 unless the stack trace contains the line marker after
                // its first character.
                int errorline = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line..."))
                {
                    if (Regex.Match(ex.StackTrace, @"line...").Index > 0)
                    {
                        // Takes the text after the line marker in the stack trace as the line
                        // number. If that text is not a plain integer, the line number is left as
                        // 0.
                        int.TryParse(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line...", 0) + 6), out errorline);
                    }
                }
                // The message starts with "HO0001-", followed by the exception text, the current
                // method name, code 200047 and the extracted line number.
                loLdcommon.gcErrormessage = "HO0001-" + ex.Message + Environment.NewLine + "Line : Method :" + MethodBase.GetCurrentMethod().Name + "... 200047" + errorline.ToString();

                // The log writer may already be closed by the normal path. Closing it again here
                // only ensures it is released when the failure happened before that point.
                if (sw != null) sw.Close();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Two entries are written with the same message, user and IP details, and the last
                // SQL text. The first carries the batch label and the second carries the full
                // stack trace.
                loLdcommon.WriteToErrorLog("100047", "batch..." + lcSysdate, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSQl);
                loLdcommon.WriteToErrorLog("100047", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSQl);

                return false;
            }
        }
    }
}
