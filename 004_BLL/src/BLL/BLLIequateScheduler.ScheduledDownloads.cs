/*
 * Turns one downloaded quote snapshot XML into several timestamped text files per exchange, and
 * also maps database rows to model lists and returns a compressed scheduler job log.
 * RunScheduledDownloads chooses a branch from the script name and loads the XML from the first
 * input element. It then fills a shared SpanSplit object with the parsed document, the first
 * UpdateID value, the output file names and one open StreamWriter per file. For most exchanges it
 * starts one worker thread per file on that object and waits on the object's ManualResetEvent
 * array before returning the names; the NCDX branch instead makes a single synchronous call. The
 * Fill methods convert DataTable rows column by column, and getScheduledJobLog reads recent rows
 * from a per-firm log table and compresses them.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using Model;

namespace BLL
{
    public partial class BLLIequateScheduler : BLL.BllDisposable
    {
        #region IEquate
        /// <summary>
        /// Returns the bare output file names, in the order FUTPF, OOPPF, CCDEF, Spread (plus
        /// Spread_New for MCX), or null if the script name matches no branch. The first element of
        /// vDeSerializeProducts must be something XmlDocument.Load accepts, such as a file path;
        /// the NCDX branch also needs a second element. Because WaitHandle.WaitAll returns only
        /// after every event in _doneEvent is set, each worker started here must set its own slot,
        /// or this call never returns.
        /// </summary>
        private string[] RunScheduledDownloads(string[] vDeSerializeProducts, string pcScriptName)
        {
            // Any failure in any branch is logged to the error log by the catch below and then
            // rethrown to the caller.
            try
            {
                // The log line is written before validation, so an empty script name still logs
                // the prefix with nothing after it.
                AppendLogLine(Constants.C_AccessingIEquateService + pcScriptName);
                // A null or empty name is turned into an exception here, which the catch logs and
                // rethrows.
                if (string.IsNullOrEmpty(pcScriptName))
                {
                    throw new Exception(Constants.C_ExchangeNotProvided);
                }
                // objSplit is the state shared with the worker threads. Every field a worker reads
                // (document, date, file name, writer, event slot) is assigned before that worker's
                // Start call, and Thread.Start makes those writes visible to the new thread.
                SpanSplit objSplit = new SpanSplit();
                // Stays null when no branch below matches, and that null is what the caller
                // receives.
                string[] vFileName = null;

                #region NSE FO
                // The exchange branches are separate if blocks, not else-if. Each compares the
                // whole script name for exact, case-sensitive equality against one constant.
                if (pcScriptName == Constants.C_NSEODIN)
                {
                    // Four slots, one per output file; the index order here is the order of the
                    // returned array.
                    vFileName = new string[4];

                    objSplit.moXmlDocument_NSE = new System.Xml.XmlDocument();
                    // The snapshot XML is parsed once here, and all four workers share this one
                    // XmlDocument through objSplit.
                    objSplit.moXmlDocument_NSE.Load(vDeSerializeProducts[0]);
                    // Only the first ROOT/SNAP_QUOTE_RESPONSE/UpdateID node is used. If none
                    // exists, XmlNodeList.Item(0) returns null and reading InnerText throws
                    // NullReferenceException, which ends up in the catch.
                    objSplit.mcTranDate_NSE = objSplit.moXmlDocument_NSE.SelectNodes("ROOT/SNAP_QUOTE_RESPONSE/UpdateID").Item(0).InnerText;

                    // The stamp uses hh, a 12-hour hour with no AM/PM marker, so 14:05:09 gives
                    // "02-05-09". Each name reads DateTime.Now separately, so the four stamps can
                    // differ when a second boundary passes between these lines.
                    objSplit.mcFutpfThread_NSE = vFileName[0] = string.Format("FUTPF_NSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcOoppfThread_NSE = vFileName[1] = string.Format("OOPPF_NSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcCcdefThread_NSE = vFileName[2] = string.Format("CCDEF_NSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcSpreadThread_NSE = vFileName[3] = string.Format("Spread_NSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);

                    // The path is plain concatenation with no separator added, so the file lands
                    // inside the download folder only if the returned prefix ends with one. The
                    // StreamWriter constructor creates the file, or overwrites a file of the same
                    // name.
                    objSplit.moFUTPFThread_NSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_NSE));
                    objSplit.moOOPPFThread_NSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_NSE));
                    objSplit.moCCDEFThread_NSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_NSE));
                    objSplit.moSpreadThread_NSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_NSE));

                    // One event per worker; slot i belongs to the i-th thread started below.
                    objSplit._doneEvent = new ManualResetEvent[4];

                    // Each event is created before its thread starts, so the worker never finds an
                    // empty slot when it goes to signal.
                    Thread moFUTPFThread_NSE = new Thread(objSplit.FUTPFThread_NSE);
                    objSplit._doneEvent[0] = new ManualResetEvent(false);
                    moFUTPFThread_NSE.Start();

                    // The start of each thread is logged with a timestamp so its timing can be
                    // traced in the log.
                    AppendLogLine("Started OOPPFThread_NSE Thread " + DateTime.Now.ToString());
                    Thread moOOPPFThread_NSE = new Thread(objSplit.OOPPFThread_NSE);
                    objSplit._doneEvent[1] = new ManualResetEvent(false);
                    moOOPPFThread_NSE.Start();

                    AppendLogLine("Started CCDEFThread_NSE Thread " + DateTime.Now.ToString());
                    Thread moCCDEFThread_NSE = new Thread(objSplit.CCDEFThread_NSE);
                    objSplit._doneEvent[2] = new ManualResetEvent(false);
                    moCCDEFThread_NSE.Start();

                    AppendLogLine("Started SpreadThread_NSE Thread " + DateTime.Now.ToString());
                    Thread moSpreadThread_NSE = new Thread(objSplit.SpreadThread_NSE);
                    objSplit._doneEvent[3] = new ManualResetEvent(false);
                    moSpreadThread_NSE.Start();

                    AppendLogLine("Waiting for all threads " + DateTime.Now.ToString());
                    // This thread blocks here until all four events are set. The writers were
                    // opened by this method but are handed to the workers through objSplit.
                    WaitHandle.WaitAll(objSplit._doneEvent);

                    AppendLogLine("Stopped all thread " + DateTime.Now.ToString());
                }
                #endregion


                #region NCDX
                // NCDXFut and NCDXOPT share one branch. No threads are started here, and no
                // UpdateID is read into a date field.
                if (pcScriptName == Constants.C_NCDXFut || pcScriptName == Constants.C_NCDXOPT)
                {
                    vFileName = new string[4];

                    objSplit._doneEvent = new ManualResetEvent[4];

                    objSplit.moXmlDocument_NCDX = new System.Xml.XmlDocument();
                    // As in the other branches, the first element of the input must name a
                    // loadable XML document.
                    objSplit.moXmlDocument_NCDX.Load(vDeSerializeProducts[0]);

                    // The NCDX names are lower-cased, unlike every other branch, so the first one
                    // becomes "futpf_ncdx..." followed by the stamp; the same lower-case names are
                    // used for the files and returned to the caller.
                    objSplit.mcFutpfThread_NCDX = vFileName[0] = string.Format("FUTPF_NCDX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now).ToLower();
                    objSplit.mcOoppfThread_NCDX = vFileName[1] = string.Format("OOPPF_NCDX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now).ToLower();
                    objSplit.mcCcdefThread_NCDX = vFileName[2] = string.Format("CCDEF_NCDX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now).ToLower();
                    objSplit.mcSpreadThread_NCDX = vFileName[3] = string.Format("Spread_NCDX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now).ToLower();

                    // All four writers are opened before the processing call below, so those files
                    // exist even if that call throws.
                    objSplit.moFUTPFThread_NCDX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_NCDX));
                    objSplit.moOOPPFThread_NCDX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_NCDX));
                    objSplit.moCCDEFThread_NCDX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_NCDX));
                    objSplit.moSpreadThread_NCDX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_NCDX));

                    // Runs synchronously on this thread. It passes the second input element first
                    // and the loaded document's source second, so a one-element input throws
                    // IndexOutOfRangeException here.
                    objSplit.NCDX(vDeSerializeProducts[1], vDeSerializeProducts[0]);
                }
                #endregion

                #region MCX FO
                // MCX produces five files: the usual four plus Spread_New, each written by its own
                // worker.
                if (pcScriptName == Constants.C_MCXODIN)
                {
                    // The event array and the name array both have five slots here, matching the
                    // five threads started below.
                    objSplit._doneEvent = new ManualResetEvent[5];
                    vFileName = new string[5];

                    objSplit.moXmlDocument_MCX = new System.Xml.XmlDocument();
                    objSplit.moXmlDocument_MCX.Load(vDeSerializeProducts[0]);
                    // If no UpdateID node exists, the same null Item(0) failure as in the NSE
                    // branch occurs.
                    objSplit.mcTranDate_MCX = objSplit.moXmlDocument_MCX.SelectNodes("ROOT/SNAP_QUOTE_RESPONSE/UpdateID").Item(0).InnerText;

                    objSplit.mcFutpfThread_MCX = vFileName[0] = string.Format("FUTPF_MCX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcOoppfThread_MCX = vFileName[1] = string.Format("OOPPF_MCX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcCcdefThread_MCX = vFileName[2] = string.Format("CCDEF_MCX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcSpreadThread_MCX = vFileName[3] = string.Format("Spread_MCX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);

                    // The fifth name takes index 4, so the MCX caller receives a five-element
                    // array.
                    objSplit.mcSpreadThread_New_MCX = vFileName[4] = string.Format("Spread_New_MCX{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);


                    objSplit.moFUTPFThread_MCX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_MCX));
                    objSplit.moOOPPFThread_MCX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_MCX));
                    objSplit.moCCDEFThread_MCX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_MCX));
                    objSplit.moSpreadThread_MCX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_MCX));
                    // Each of the five writers goes to a distinct file in the same download
                    // folder.
                    objSplit.moSpreadThread_New_MCX_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_New_MCX));

                    Thread moFUTPFThread_MCX = new Thread(objSplit.FUTPFThread_MCX);
                    objSplit._doneEvent[0] = new ManualResetEvent(false);
                    moFUTPFThread_MCX.Start();

                    Thread moOOPPFThread_MCX = new Thread(objSplit.OOPPFThread_MCX);
                    objSplit._doneEvent[1] = new ManualResetEvent(false);
                    moOOPPFThread_MCX.Start();

                    Thread moCCDEFThread_MCX = new Thread(objSplit.CCDEFThread_MCX);
                    objSplit._doneEvent[2] = new ManualResetEvent(false);
                    moCCDEFThread_MCX.Start();

                    Thread moSpreadThread_MCX = new Thread(objSplit.SpreadThread_MCX);
                    objSplit._doneEvent[3] = new ManualResetEvent(false);
                    moSpreadThread_MCX.Start();

                    // The extra worker for Spread_New uses the fifth event slot, which the
                    // five-slot array above allows.
                    Thread moSpreadThread_New_MCX = new Thread(objSplit.SpreadThread_New_MCX);
                    objSplit._doneEvent[4] = new ManualResetEvent(false);
                    moSpreadThread_New_MCX.Start();

                    // Returns only after all five workers have set their events.
                    WaitHandle.WaitAll(objSplit._doneEvent);
                }

                #endregion


                #region MCXCDS


                // MCXCDS follows the same four-thread pattern, using the fields with the MCXC
                // suffix.
                if (pcScriptName == Constants.C_MCXCDS)
                {
                    objSplit._doneEvent = new ManualResetEvent[4];
                    vFileName = new string[4];

                    objSplit.moXmlDocument_MCXC = new System.Xml.XmlDocument();
                    objSplit.moXmlDocument_MCXC.Load(vDeSerializeProducts[0]);
                    // If no UpdateID node exists, the same null Item(0) failure as in the NSE
                    // branch occurs.
                    objSplit.mcTranDate_MCXC = objSplit.moXmlDocument_MCXC.SelectNodes("ROOT/SNAP_QUOTE_RESPONSE/UpdateID").Item(0).InnerText;

                    objSplit.mcFutpfThread_MCXC = vFileName[0] = string.Format("FUTPF_MCXC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcOoppfThread_MCXC = vFileName[1] = string.Format("OOPPF_MCXC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcCcdefThread_MCXC = vFileName[2] = string.Format("CCDEF_MCXC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcSpreadThread_MCXC = vFileName[3] = string.Format("Spread_MCXC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);

                    objSplit.moFUTPFThread_MCXC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_MCXC));
                    objSplit.moOOPPFThread_MCXC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_MCXC));
                    objSplit.moCCDEFThread_MCXC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_MCXC));
                    objSplit.moSpreadThread_MCXC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_MCXC));

                    // Threads start in slot order 0 to 3, and each event is created just before
                    // its thread.
                    Thread moFUTPFThread_MCXC = new Thread(objSplit.FUTPFThread_MCXC);
                    objSplit._doneEvent[0] = new ManualResetEvent(false);
                    moFUTPFThread_MCXC.Start();

                    Thread moOOPPFThread_MCXC = new Thread(objSplit.OOPPFThread_MCXC);
                    objSplit._doneEvent[1] = new ManualResetEvent(false);
                    moOOPPFThread_MCXC.Start();

                    Thread moCCDEFThread_MCXC = new Thread(objSplit.CCDEFThread_MCXC);
                    objSplit._doneEvent[2] = new ManualResetEvent(false);
                    moCCDEFThread_MCXC.Start();

                    Thread moSpreadThread_MCXC = new Thread(objSplit.SpreadThread_MCXC);
                    objSplit._doneEvent[3] = new ManualResetEvent(false);
                    moSpreadThread_MCXC.Start();

                    // Blocks until the four MCXC workers have set their events.
                    WaitHandle.WaitAll(objSplit._doneEvent);

                }

                #endregion

                #region NSEC
                // The NSEC script name uses the four-thread pattern with the NSEC fields.
                if (pcScriptName == Constants.C_NSEC)
                {
                    objSplit._doneEvent = new ManualResetEvent[4];
                    vFileName = new string[4];

                    objSplit.moXmlDocument_NSEC = new System.Xml.XmlDocument();
                    objSplit.moXmlDocument_NSEC.Load(vDeSerializeProducts[0]);
                    // If no UpdateID node exists, the same null Item(0) failure as in the NSE
                    // branch occurs.
                    objSplit.mcTranDate_NSEC = objSplit.moXmlDocument_NSEC.SelectNodes("ROOT/SNAP_QUOTE_RESPONSE/UpdateID").Item(0).InnerText;

                    objSplit.mcFutpfThread_NSEC = vFileName[0] = string.Format("FUTPF_NSEC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcOoppfThread_NSEC = vFileName[1] = string.Format("OOPPF_NSEC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcCcdefThread_NSEC = vFileName[2] = string.Format("CCDEF_NSEC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcSpreadThread_NSEC = vFileName[3] = string.Format("Spread_NSEC{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);

                    objSplit.moFUTPFThread_NSEC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_NSEC));
                    objSplit.moOOPPFThread_NSEC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_NSEC));
                    objSplit.moCCDEFThread_NSEC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_NSEC));
                    objSplit.moSpreadThread_NSEC_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_NSEC));

                    // Each worker writes through the matching writer opened above and signals its
                    // own slot.
                    Thread moFUTPFThread_NSEC = new Thread(objSplit.FUTPFThread_NSEC);
                    objSplit._doneEvent[0] = new ManualResetEvent(false);
                    moFUTPFThread_NSEC.Start();

                    Thread moOOPPFThread_NSEC = new Thread(objSplit.OOPPFThread_NSEC);
                    objSplit._doneEvent[1] = new ManualResetEvent(false);
                    moOOPPFThread_NSEC.Start();

                    Thread moCCDEFThread_NSEC = new Thread(objSplit.CCDEFThread_NSEC);
                    objSplit._doneEvent[2] = new ManualResetEvent(false);
                    moCCDEFThread_NSEC.Start();

                    Thread moSpreadThread_NSEC = new Thread(objSplit.SpreadThread_NSEC);
                    objSplit._doneEvent[3] = new ManualResetEvent(false);
                    moSpreadThread_NSEC.Start();

                    // Blocks until the four NSEC workers have set their events.
                    WaitHandle.WaitAll(objSplit._doneEvent);
                }
                #endregion


                #region BSE FO
                // The BSE script name uses the four-thread pattern with the BSE fields.
                if (pcScriptName == Constants.C_BSEODIN)
                {
                    vFileName = new string[4];
                    objSplit._doneEvent = new ManualResetEvent[4];
                    objSplit.moXmlDocument_BSE = new System.Xml.XmlDocument();
                    objSplit.moXmlDocument_BSE.Load(vDeSerializeProducts[0]);
                    // If no UpdateID node exists, the same null Item(0) failure as in the NSE
                    // branch occurs.
                    objSplit.mcTranDate_BSE = objSplit.moXmlDocument_BSE.SelectNodes("ROOT/SNAP_QUOTE_RESPONSE/UpdateID").Item(0).InnerText;

                    objSplit.mcFutpfThread_BSE = vFileName[0] = string.Format("FUTPF_BSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcOoppfThread_BSE = vFileName[1] = string.Format("OOPPF_BSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcCcdefThread_BSE = vFileName[2] = string.Format("CCDEF_BSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);
                    objSplit.mcSpreadThread_BSE = vFileName[3] = string.Format("Spread_BSE{0:yyyy-MM-dd_hh-mm-ss}.txt", DateTime.Now);

                    objSplit.moFUTPFThread_BSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcFutpfThread_BSE));
                    objSplit.moOOPPFThread_BSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcOoppfThread_BSE));
                    objSplit.moCCDEFThread_BSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcCcdefThread_BSE));
                    objSplit.moSpreadThread_BSE_StreamWriter = new System.IO.StreamWriter(string.Format("{0}{1}", bllBase.getDownloadPath("", false), objSplit.mcSpreadThread_BSE));

                    // Threads start in slot order 0 to 3, and each event is created just before
                    // its thread.
                    Thread moFUTPFThread_BSE = new Thread(objSplit.FUTPFThread_BSE);
                    objSplit._doneEvent[0] = new ManualResetEvent(false);
                    moFUTPFThread_BSE.Start();

                    Thread moOOPPFThread_BSE = new Thread(objSplit.OOPPFThread_BSE);
                    objSplit._doneEvent[1] = new ManualResetEvent(false);
                    moOOPPFThread_BSE.Start();

                    Thread moCCDEFThread_BSE = new Thread(objSplit.CCDEFThread_BSE);
                    objSplit._doneEvent[2] = new ManualResetEvent(false);
                    moCCDEFThread_BSE.Start();

                    Thread moSpreadThread_BSE = new Thread(objSplit.SpreadThread_BSE);
                    objSplit._doneEvent[3] = new ManualResetEvent(false);
                    moSpreadThread_BSE.Start();

                    // Blocks until the four BSE workers have set their events.
                    WaitHandle.WaitAll(objSplit._doneEvent);

                }

                #endregion


                // Written after any branch finishes, and also when no branch matched, so the entry
                // alone does not prove that files were produced.
                WriteToErrorLog(DateTime.Today.ToString(Constants.C_DateFormatDDMMYYYY), "", "All thread Get File Complete on SERVICE:: " + DateTime.Now, "", "");
                // Only file names are returned, not full paths; the caller has to prefix the
                // download path to find the files.
                return vFileName;
            }
            catch (Exception ex)
            {
                // The whole exception, including its message and stack trace, is written to the
                // error log under today's date.
                WriteToErrorLog(DateTime.Today.ToString(Constants.C_DateFormatDDMMYYYY), "", "SERVICE:: " + ex, "", "");
                // `throw ex` restarts the exception's stack trace at this line, so the full
                // original trace is available only in the log entry written above.
                throw ex;
            }
        }

        #endregion

        #region IEquateReplay
        /// <summary>
        /// Fill function for the "Introbrokmth" collection
        /// </summary>
        public List<Introbrokmth> FillIntrobrokmth(DataTable vDataTable)
        {
            // Reaches the return only if the query completes; any exception, including a null
            // table, leaves the method before that.
            List<Introbrokmth> vlstProduct = null;
            // The finally block does nothing, so exceptions from the query reach the caller
            // unchanged.
            try
            {
                // Produces one Introbrokmth per row, in row order; ToList runs the query
                // immediately. Every named column must exist in the table, or the DataRow indexer
                // throws.
                vlstProduct =
                                (from DataRow _DataRow in vDataTable.Rows
                                 select new Introbrokmth()
                                 {
                                     // Each field maps DBNull to "" or 0 and otherwise casts the
                                     // cell to string, so the columns must hold strings or the
                                     // cast throws InvalidCastException. Numbers are parsed after
                                     // Trim with the current culture, so " 1234.50 " gives 1234.5,
                                     // while a blank string throws FormatException. The int fields
                                     // (best_buyqty, best_sellqty) reject text such as "12.0".
                                     // Several properties read columns with other names: quoteval
                                     // from quote_value, closeval from close_value, Percentchang
                                     // from Percentchange, and V_20Day from V_20day.
                                     scripname = _DataRow["scripname"] == DBNull.Value ? "" : ((string)_DataRow["scripname"]).Trim(),
                                     AsondateTime = _DataRow["AsondateTime"] == DBNull.Value ? "" : ((string)_DataRow["AsondateTime"]).Trim(),
                                     scripcode = _DataRow["scripcode"] == DBNull.Value ? "" : ((string)_DataRow["scripcode"]).Trim(),
                                     stockcode = _DataRow["stockcode"] == DBNull.Value ? "" : ((string)_DataRow["stockcode"]).Trim(),
                                     scripstatus = _DataRow["scripstatus"] == DBNull.Value ? "" : ((string)_DataRow["scripstatus"]).Trim(),
                                     productype = _DataRow["productype"] == DBNull.Value ? "" : ((string)_DataRow["productype"]).Trim(),
                                     cf_instrument = _DataRow["cf_instrument"] == DBNull.Value ? "" : ((string)_DataRow["cf_instrument"]).Trim(),
                                     symbol = _DataRow["symbol"] == DBNull.Value ? "" : ((string)_DataRow["symbol"]).Trim(),
                                     exp_date = _DataRow["exp_date"] == DBNull.Value ? "" : ((string)_DataRow["exp_date"]).Trim(),
                                     option_type = _DataRow["option_type"] == DBNull.Value ? "" : ((string)_DataRow["option_type"]).Trim(),
                                     strike_price = _DataRow["strike_price"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["strike_price"]).Trim()),
                                     open_int = _DataRow["open_int"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["open_int"]).Trim()),
                                     Last_trading_price = _DataRow["Last_trading_price"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["Last_trading_price"]).Trim()),
                                     Duration = _DataRow["Duration"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["Duration"]).Trim()),
                                     quoteval = _DataRow["quote_value"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["quote_value"]).Trim()),
                                     closeval = _DataRow["close_value"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["close_value"]).Trim()),
                                     Percentchang = _DataRow["Percentchange"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["Percentchange"]).Trim()),
                                     V_20Day = _DataRow["V_20day"] == DBNull.Value ? "" : ((string)_DataRow["V_20day"]).Trim(),
                                     opens = _DataRow["opens"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["opens"]).Trim()),
                                     highs = _DataRow["highs"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["highs"]).Trim()),
                                     lows = _DataRow["lows"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["lows"]).Trim()),
                                     prevoid = _DataRow["prevoid"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["prevoid"]).Trim()),
                                     Avg = _DataRow["Avg"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["Avg"]).Trim()),
                                     totqty_traded = _DataRow["totqty_traded"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["totqty_traded"]).Trim()),
                                     totval_traded = _DataRow["totval_traded"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["totval_traded"]).Trim()),
                                     best_buyqty = _DataRow["best_buyqty"] == DBNull.Value ? 0 : int.Parse(((string)_DataRow["best_buyqty"]).Trim()),
                                     best_buyrate = _DataRow["best_buyrate"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["best_buyrate"]).Trim()),
                                     best_sellqty = _DataRow["best_sellqty"] == DBNull.Value ? 0 : int.Parse(((string)_DataRow["best_sellqty"]).Trim()),
                                     best_sellrate = _DataRow["best_sellrate"] == DBNull.Value ? 0.0 : double.Parse(((string)_DataRow["best_sellrate"]).Trim())

                                }).ToList();
            }
            finally
            {

            }

            return vlstProduct;
        }
        #endregion

        #region IEquate Live Daily Rates
        /// <summary>
        /// Maps each row to a ModelIequateScheduler in row order. DBNull becomes "" (or 0 for
        /// ITYPE), and every other cell must be a string, because each one is cast before Trim;
        /// ITYPE is then parsed with int.Parse.
        /// </summary>
        private List<Model.ModelIequateScheduler> FillModelIequateScheduler(DataTable pDataTable)
        {
            List<Model.ModelIequateScheduler> list = null;
            // The query runs at once through ToList, so a missing column or a bad value throws
            // inside this call, not later.
            list = (from DataRow _DataRow in pDataTable.Rows
                    select new Model.ModelIequateScheduler()
                    {
                        PLANT_ID = _DataRow["PLANT_ID"] == DBNull.Value ? "" : ((string)_DataRow["PLANT_ID"]).Trim(),
                        FIRMNO = _DataRow["FIRMNO"] == DBNull.Value ? "" : ((string)_DataRow["FIRMNO"]).Trim(),
                        CLIENT_CODE = _DataRow["CLIENT_CODE"] == DBNull.Value ? "" : ((string)_DataRow["CLIENT_CODE"]).Trim(),
                        DELETE_FLAG = _DataRow["DELETE_FLAG"] == DBNull.Value ? "" : ((string)_DataRow["DELETE_FLAG"]).Trim(),
                        ITYPE = _DataRow["ITYPE"] == DBNull.Value ? 0 : int.Parse(((string)_DataRow["ITYPE"]).Trim()),
                        NSEODIN = _DataRow["NSEODIN"] == DBNull.Value ? "" : ((string)_DataRow["NSEODIN"]).Trim(),
                        NCDXFut = _DataRow["NCDXFut"] == DBNull.Value ? "" : ((string)_DataRow["NCDXFut"]).Trim(),
                        MCX = _DataRow["MCX"] == DBNull.Value ? "" : ((string)_DataRow["MCX"]).Trim(),
                        MCXCDS = _DataRow["MCXCDS"] == DBNull.Value ? "" : ((string)_DataRow["MCXCDS"]).Trim(),
                        NSECUR = _DataRow["NSECUR"] == DBNull.Value ? "" : ((string)_DataRow["NSECUR"]).Trim(),
                        BSEODIN = _DataRow["BSEODIN"] == DBNull.Value ? "" : ((string)_DataRow["BSEODIN"]).Trim(),
                        IDOWNLOAD_PATH_NSE = _DataRow["IDOWNLOAD_PATH_NSE"] == DBNull.Value ? "" : ((string)_DataRow["IDOWNLOAD_PATH_NSE"]).Trim(),
                        IDOWNLOAD_PATH_BSE = _DataRow["IDOWNLOAD_PATH_BSE"] == DBNull.Value ? "" : ((string)_DataRow["IDOWNLOAD_PATH_BSE"]).Trim(),
                        IDOWNLOAD_PATH_NCDX = _DataRow["IDOWNLOAD_PATH_NCDX"] == DBNull.Value ? "" : ((string)_DataRow["IDOWNLOAD_PATH_NCDX"]).Trim(),
                        IDOWNLOAD_PATH_MCX = _DataRow["IDOWNLOAD_PATH_MCX"] == DBNull.Value ? "" : ((string)_DataRow["IDOWNLOAD_PATH_MCX"]).Trim()
                    }

                                    ).ToList();

            // A table with no rows gives an empty list, not null.
            return list;
        }

        #endregion


        #region Iequate Scheduler Log

        /// <summary>
        /// Returns at most the last 100 days of this firm's scheduler log rows, newest first,
        /// compressed into a clsZipFile.
        /// </summary>
        public Model.clsZipFile getScheduledJobLog()
        {

            // The table name is built from the firm number with every "LD_" removed, so "LD_123"
            // reads from TEMP_IEQUATEJOB_LOG_123. dateadd and getdate are SQL Server functions,
            // and the ORDER BY uses the LogDate alias given to TriggerDate.
            string vsql = "SELECT TaskName, TaskStatus, TriggerDate AS LogDate, LogTime, TriggerDescription, LogLocation"
                + " FROM TEMP_IEQUATEJOB_LOG_" + CurrUserObj.FirmNumber.Replace("LD_", "")
                + " WHERE TriggerDate > dateadd(d,-100,getdate()) ORDER BY LogDate DESC";

            DataTable vDataTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(vsql, true);
            // Starts as an empty list, so a null or empty result still passes an empty list to the
            // compressor.
            List<Model.IequateJobSchedulerLog> lstIequateJobSchedulerLog = new List<Model.IequateJobSchedulerLog>();
            if (vDataTable != null && vDataTable.Rows.Count > 0)
            {
                // Rows are converted only when at least one row came back.
                lstIequateJobSchedulerLog = ConvertRowsToJobLogs(vDataTable);
            }

            // The option-history record is written on every call, whether or not any log rows were
            // found.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Iequate Scheduler", "Fill Iequate Scheduler Log List", 2087, "Download", "", "", 0, true, 1);

            // The list, empty or not, is compressed and returned as a clsZipFile.
            return Compressor.Execute(lstIequateJobSchedulerLog, true, false, "");
        }
        #endregion



    }
}
