/*
 * Builds a client AGTS-family report in several modes, chosen by tcMainString, and hands it back
 * as a clsZipFile. The AGTS mode makes one synchronous DAL call and zips a data file. Every other
 * mode first looks for an already-built file and returns it if found. Otherwise it starts one
 * background task, or 27 for unfiltered ESR/ESG, each running GenerateClientAgtsReport. Each task
 * fills its own slot of a shared DataSet list and a shared list of email-log lists, and the caller
 * then zips the merged result. The remaining methods turn DataTable rows into typed lists.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using DAL;
using Model;
#endregion
namespace BLL
{
    public partial class BLLDebitCreditNote : BllDisposable
    {
        #region Public Methods

        /// <summary>
        /// Entry point for every report mode. The out parameter always receives the name that the
        /// returned zip is built from. Either an exception text containing "CheckStatusPath" is
        /// swallowed after the tasks finish, or the combined task errors are rethrown as one
        /// exception.
        /// </summary>
        public clsZipFile getClientAGTSReport(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleSelection, string tcMainString, string tcSubString, int tnIgnoreexchange, string tcHavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, string tcScripfilter, out string tcXMLFileNameRef, int tnNonemailclientonly, string tcStartclientcode = "", string tcEndclientcode = "", string tcStartclientname = "", string tcEndclientname = "")
        {
            try
            {
                // Slot i holds the DataSet of task i. Slots are added before each task starts, so
                // a worker only ever assigns by index and never grows the list while other tasks
                // run.
                List<DataSet> GetDs = new List<DataSet>();
                // This fresh Guid is the default base name for output. It is reported through
                // tcXMLFileNameRef at once, so the out value is set even when a later branch
                // replaces it.
                string lcXmlFileName = Guid.NewGuid().ToString();
                tcXMLFileNameRef = lcXmlFileName;
                List<EmailLogGrid> _lstEmaillog = new List<EmailLogGrid>();
                // One inner list per task index, so each worker writes its email-status rows into
                // its own slot and no list is shared between threads.
                var _lstEmailLogUseForAddAllThread = new List<List<EmailLogGrid>>();
                List<ListContainer> ClientAgtssReport = new List<ListContainer>();
                // Logs the start time under the code "I20", using the DVEncrypt format string,
                // which takes the time and a newline.
                string DVMessage = "I20";
                string DVEncrypt= "Start time : {0}{1}";
                bllBase.WriteLog(DVMessage,
                                 string.Format(DVEncrypt,
                                               DateTime.Now.ToLongTimeString(),
                                               Environment.NewLine));
                // ReportType is the module passed to the workers as tcModule. It is empty for
                // AGTS, ESR, ESG, ESB and ESBG, so the DAL receives no module for those modes.
                string ReportType = tcMainString == "AGTS" || tcMainString == "ESR" || tcMainString == "ESG" ||
                                    tcMainString == "ESB" || tcMainString == "ESBG" ? string.Empty : tcMainString;
                // DR and CR are cleared before reaching the DAL. The raw tcSubString is still used
                // later to pick Debit or Credit for ESB/ESBG.
                string tcSubStringNew = (tcSubString == "DR" || (tcSubString == "CR"))? string.Empty : tcSubString;
                string PeriodOrderby = string.Empty;

                // AGTS runs on the calling thread with one DAL call and never starts tasks.
                if (tcMainString == "AGTS")
                {
                    string CreateDefaultdownloadonlyfile = string.Empty;
                    dalInstitutionalsummary _dalInstitutionalsummary = new dalInstitutionalsummary(CurrUserObj);
                    // When getdefaultdownload returns a table, its first cell is a folder prefix
                    // for an extra copy of the output. A non-null table is expected to hold at
                    // least one row.
                    DataTable dt = _dalInstitutionalsummary.getdefaultdownload();
                    _dalInstitutionalsummary.Dispose();
                    _dalInstitutionalsummary = null;
                    if (dt != null)
                        CreateDefaultdownloadonlyfile = dt.Rows[0][0].ToString().Trim();

                    // Slot 0 is added and then overwritten by the DAL result. The AGTS call passes
                    // an empty PeriodOrderby and the default-download prefix as its last argument.
                    GetDs.Add(new DataSet());
                    GetDs[0] = new dalDebitCreditNote(CurrUserObj).getClientAGTSReport(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                                                                       tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                                                       tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                                                                       tnAngleSelection, tcMainString, tcSubStringNew,
                                                                                       tnIgnoreexchange, tcHavingfilter, tcTransactiontype, tlIgnorebroughtforward,
                                                                                       tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate,
                                                                                       tcProductfilter, tcScripfilter, tnNonemailclientonly,
                                                                                       tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                                                                                       PeriodOrderby,
                                                                                       CreateDefaultdownloadonlyfile);
                    // If the DAL gave no DataSet, control falls through to the final Execute call
                    // with an empty ClientAgtssReport list.
                    if (GetDs?[0] != null)
                    {
                        // The data file goes under the downloadfiles folder with a Guid name and
                        // the DVEncrypt1 suffix. This name is separate from lcXmlFileName.
                        string _LcXmlFileName = @"\downloadfiles\" + Guid.NewGuid().ToString() + DVEncrypt1;
                        string lcFilePath = bllBase.getDownloadPath() + _LcXmlFileName;
                        // Only the first table of the result is written out, by DigitalDatFile.
                        new bllContracts(CurrUserObj).DigitalDatFile(GetDs[0].Tables[0], lcFilePath);

                        // The extra copy is made only when a default-download folder is configured
                        // and no file of that name exists there yet. The prefix is joined by plain
                        // string concatenation, so whether the configured value ends with a
                        // separator decides where the copy lands.
                        if (!string.IsNullOrWhiteSpace(CreateDefaultdownloadonlyfile))
                        {
                            if (!(File.Exists(CreateDefaultdownloadonlyfile + Path.GetFileName(_LcXmlFileName))))
                                File.Copy(lcFilePath,
                                          CreateDefaultdownloadonlyfile + Path.GetFileName(_LcXmlFileName),
                                          true);
                        }
                        // The zip name comes from the current time formatted with DVEncrypt4. It
                        // holds only the data file written above.
                        return Compressor.createZip(@"\downloadfiles\" + DateTime.Now.ToString(DVEncrypt4), new[] { lcFilePath });
                    }
                }
                else
                {
                    // The download-folder lookup name starts from the "filedateFormat" config
                    // value and is logged under "D10" before the check.
                    string FileDate = bllBase.WebConfigDirectVal("filedateFormat");
                    bllBase.WriteLog("D10",
                                     bllBase.getDownloadPath() + @"\downloadfiles\" +
                                     FileDate + DVEncrypt5);
                    // When tnAngleSelection is not 1, the DVEncrypt7 value replaces the configured
                    // name. The config value is then used only in the log line above.
                    if (tnAngleSelection != 1) FileDate = DVEncrypt7;
                    // If a prebuilt file already exists, it is returned directly and no DAL work
                    // is done. The out name becomes FileDate rather than the Guid.
                    if (File.Exists(bllBase.getDownloadPath() + (@"\downloadfiles\" + FileDate + DVEncrypt5)))
                    {
                        bllBase.WriteLog("D10",
                                         @"\downloadfiles\" + FileDate + DVEncrypt5);
                        tcXMLFileNameRef = lcXmlFileName = FileDate;
                        return
                            Compressor.FiletoClszip(bllBase.getDownloadPath() +
                                                    @"\downloadfiles\" + lcXmlFileName +
                                                    DVEncrypt5);
                    }
                    // lnOptions is the highest task index. It is 26 only for ESR or ESG with no
                    // client filter and no code or name range, which starts tasks 0 through 26, 27
                    // in all. Any other mode starts just task 0.
                    int lnOptions = 0;
                    if ((tcMainString == "ESR" || tcMainString == "ESG") && String.IsNullOrWhiteSpace(tcClientfilter) && String.IsNullOrWhiteSpace(tcStartclientcode) &&
                        String.IsNullOrWhiteSpace(tcEndclientcode) && String.IsNullOrWhiteSpace(tcStartclientname) && String.IsNullOrWhiteSpace(tcEndclientname))
                        lnOptions = 26;
                    // The name range is moved into PeriodOrderby only when start and end names are
                    // equal and the name contains DVEncrypt6 or is exactly "Firm ))". Both names
                    // are then cleared so the DAL gets no name range.
                    if (!String.IsNullOrWhiteSpace(tcStartclientname) && !String.IsNullOrWhiteSpace(tcEndclientname))
                        if (tcStartclientname == tcEndclientname)
                            if (tcStartclientname.Contains(DVEncrypt6) || tcStartclientname == "Firm ))")
                            {
                                PeriodOrderby = "Clientname or Order By C.ClientCode,GG.LEDGFOLIONO" + tcStartclientname + "','";
                                // For "Firm ))" the ordering text set on the line above is
                                // replaced with a fixed one, so the client name is not carried
                                // along.
                                if (tcStartclientname == "Firm ))") PeriodOrderby = "Exchange,' Order By C.ClientCode,GG.LEDGFOLIONO";
                                tcEndclientname = tcStartclientname = string.Empty;
                            }
                    var taskList = new List<Task>();
                    for (int i = 0; i <= lnOptions; i++)
                    {
                        _lstEmailLogUseForAddAllThread.Add(new List<EmailLogGrid>());
                        GetDs.Add(new DataSet());
                        // The index is handed over as the task state, not captured from the loop
                        // variable. A C# for-loop variable is shared across iterations, so a
                        // captured i could show a later value by the time the task runs.
                        taskList.Add(Task.Factory.StartNew(x =>
                        GenerateClientAgtsReport(
                        x,
                        tnEntireexchange,
                        tcExchangecode,
                        tnEntirebooktype,
                        tcBooktypecode,
                        tnStartsettlement,
                        tnEndSettlement,
                        tdStartdate,
                        tdEnddate,
                        tnIgnorefirmnumber,
                        tnAngleSelection,
                        ReportType,
                        tcMainString,
                        tcSubStringNew,
                        tnIgnoreexchange,
                        tcHavingfilter,
                        tcTransactiontype,
                        tlIgnorebroughtforward,
                        tcClientfilter,
                        tnIgnoreExtra,
                        tnMarkethistory,
                        tdMarketdate,
                        tcProductfilter,
                        tcScripfilter,
                        tnNonemailclientonly,
                        lcXmlFileName,
                        PeriodOrderby,
                        GetDs, _lstEmailLogUseForAddAllThread, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname), i));
                    }
                    try
                    {
                        // Blocks until every task ends. A failure in one task does not stop the
                        // others, so all slots are as complete as they will get before the results
                        // are read.
                        Task.WaitAll(taskList.ToArray());

                    }
                    catch (AggregateException ae)
                    {
                        string messages = string.Empty;
                        foreach (var notUsed in ae.InnerExceptions)
                        {
                            // Joins each inner exception's message and stack trace with "00" into
                            // one string. This text is both the filter below and the body of the
                            // rethrown exception.
                            messages += notUsed.Message + "00" + notUsed.StackTrace;
                        }
                        // If any inner error mentions "CheckStatusPath", every failure is ignored
                        // and the slots are used as they stand. Slots whose task failed keep the
                        // empty DataSet added by the loop.
                        if (!messages.Contains("CheckStatusPath"))
                            throw new Exception(messages);
                    }
                    // ESB and ESBG use only GetDs[0], which is enough because lnOptions is 0 for
                    // these modes. The DAL result must already hold at least two tables, since the
                    // added tables are addressed as indexes 2 and 3.
                    if (tcMainString == "ESB" || tcMainString == "ESBG")
                    {
                        // The raw sub-string picks the parameter side. "DR" gives Debit, and
                        // anything else, including an empty string, gives Credit.
                        string lcSubString = tcSubString == "DR" ? "Debit" : "Credit";
                        DataTable GetExchangeParameter = new evviLorClassLibrary(CurrUserObj).getExchangeparameter(1, 0, lcSubString, string.Empty, "1=2",
                                                                                                                 "GetDataTable", "", "");
                        DataTable GetsetupparaMeter = new evviLorClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                        GetDs[0].Tables.Add(GetExchangeParameter);
                        GetDs[0].Tables.Add(GetsetupparaMeter);
                        // Tables are renamed by position: 2 and 3 are the two parameter tables
                        // just added, and 1 becomes "dtAGTS". The XML written next carries these
                        // names.
                        GetDs[0].Tables[2].TableName = "GetExchangeParameter";
                        GetDs[0].Tables[3].TableName = "Getsetupparameters";
                        GetDs[0].Tables[1].TableName = "dtAGTS";
                        // lcXmlFileName is replaced here with a relative downloadfiles path with
                        // the DVEncrypt2 suffix. It is written with its schema so it can be read
                        // back with its types.
                        lcXmlFileName = @"downloadfiles\" + Guid.NewGuid().ToString() +
                                        DVEncrypt2;
                        GetDs[0].WriteXml(bllBase.getDownloadPath() + lcXmlFileName, XmlWriteMode.WriteSchema);

                        // ESB returns a zip of the XML alone. ESBG goes on to add a serialized row
                        // list.
                        if (tcMainString == "ESB") { return ServerZip.fnZipData(lcXmlFileName); }

                        // ESBG turns table 0 into typed rows, serializes them with
                        // Compressor.ExeByte and stores them next to the XML under the same base
                        // name plus DVEncrypt5.
                        List<ClientAGTSReportSC> ClientAGTSReportSC = FillClAGTSReport(GetDs[0].Tables[0]);
                        byte[] fileBytess = Compressor.ExeByte(ClientAGTSReportSC);
                        string _LcXmlFileName = @"\downloadfiles\" + Path.GetFileName(lcXmlFileName) + DVEncrypt5;
                        File.WriteAllBytes(bllBase.getDownloadPath() + _LcXmlFileName, fileBytess);
                        // Both file paths are joined with DetailedVersion1 into one string, and
                        // fnZipData receives that string.
                        lcXmlFileName = lcXmlFileName + DetailedVersion1 + _LcXmlFileName;
                        return ServerZip.fnZipData(lcXmlFileName);
                    }

                    // Per-task email logs are merged in task-index order, so the merged list
                    // follows slot order and not the order in which tasks finished.
                    foreach (var _lstEmailLog in _lstEmailLogUseForAddAllThread)
                    {
                        _lstEmaillog.AddRange(_lstEmailLog);
                    }
                    // The merged email log is serialized and wrapped into the collection that
                    // Execute packages. When no worker filled a log, an empty list is serialized.
                    ClientAgtssReport = Compressor.AddCollection(null, Compressor.ExeByte(_lstEmaillog));
                }
                // lcXmlFileName still holds the Guid at this point, because only the ESB/ESBG and
                // cached-file branches replace it and both return earlier.
                tcXMLFileNameRef = lcXmlFileName;
                return Compressor.Execute(ClientAgtssReport, false, true, lcXmlFileName);
            }
            catch (Exception ex)
            {
                // Any failure from the branches above is rethrown to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Maps each row of the DataTable to a ClientAGTSReportSC. AsOrdered keeps the original row
        /// order even though rows are converted in parallel. Several fields take their values from
        /// columns with other names: TrDate from BillDate, NetAmount from Amount, Cheque from
        /// ChequeNo and CltDpId from BankAcc.
        /// </summary>
        public List<ClientAGTSReportSC> FillClAGTSReport(DataTable vDataTable)
        {
            List<ClientAGTSReportSC> _lstclAGTSReport = null;
            try
            {
                // BALVALUE, Amount and BillDate go through Convert, so a DBNull in any of them
                // throws InvalidCastException. The exception reaches the caller through the bare
                // rethrow. The other fields use ToString, so a null value becomes an empty string.
                _lstclAGTSReport = vDataTable.Rows
                                                           .AsParallel().AsOrdered().Cast<DataRow>()
                                                           .Select(dataRow => new ClientAGTSReportSC
                                                           {
                                                               ClientCode = dataRow["ClientCode"].ToString().Trim(),
                                                               BALVALUE = Convert.ToDouble(dataRow["BALVALUE"]),
                                                               Settno = dataRow["Settno"].ToString(),
                                                               TrDate = Convert.ToDateTime(dataRow["BillDate"]),
                                                               NetAmount = Convert.ToDouble(dataRow["Amount"]),
                                                               DocNo = dataRow["DocNo"].ToString(),
                                                               Particulars = dataRow["Particulars"].ToString(),
                                                               Cheque = dataRow["ChequeNo"].ToString(),
                                                               ChqDishonouredDate = dataRow["ChqDishonouredDate"].ToString(),
                                                               ChqClearanceStatus = dataRow["ChqClearanceStatus"].ToString(),
                                                               ChqClearenceDate = dataRow["ChqClearenceDate"].ToString(),
                                                               CltDpId = dataRow["BankAcc"].ToString(),
                                                               ToClient = dataRow["ToClient"].ToString(),
                                                           }).ToList();
            }
            catch
            {
                throw;
            }
            return _lstclAGTSReport;
        }

        /// <summary>
        /// Turns the email-status table of one task into EmailLogGrid rows. Every field is read
        /// with ToString, so a DBNull gives an empty string. A missing column throws, because the
        /// row indexer demands each name to exist.
        /// </summary>
        public List<EmailLogGrid> fnEmailStatus(DataTable dataTable)
        {
            // The initial empty list is replaced by the query result, so an empty table yields an
            // empty list and never null.
            List<EmailLogGrid> _lstclAGTSReport = new List<EmailLogGrid>();
            try
            {
                _lstclAGTSReport = dataTable.Rows
                                                           .Cast<DataRow>()
                                                           .Select(dataRow => new EmailLogGrid
                                                           {
                                                               freezestatus = dataRow["freezestatus"].ToString(),
                                                               Companyname = dataRow["Companyname"].ToString(),
                                                               Menucode = dataRow["Menucode"].ToString(),
                                                               Settlementno = dataRow["Settlementno"].ToString(),
                                                               Firm = dataRow["Firm"].ToString(),
                                                               EmailID = dataRow["emailid"].ToString(),
                                                               TransactionDate = dataRow["TransactionDate"].ToString(),
                                                               Emailent = dataRow["Emailent"].ToString(),
                                                           }).ToList();
            }
            catch
            {
                throw;
            }
            return _lstclAGTSReport;
        }

        /// <summary>
        /// Maps ledger rows to getNBFCLedgerDtl. The firm name and the four address lines are
        /// trimmed, and the other text fields are kept as they are.
        /// </summary>
        private List<getNBFCLedgerDtl> BuildNbfcLedgerList(DataTable dtLedgerdetails)
        {
            List<getNBFCLedgerDtl> _lstclLedger = null;
            try
            {
                // The five dates and the three amounts go through Convert, so a DBNull in any of
                // them throws and the exception reaches the caller unchanged.
                _lstclLedger = dtLedgerdetails.Rows.Cast<DataRow>().Select(dataRow => new getNBFCLedgerDtl
                {
                    FIRMNAME = dataRow["FIRMNAME"].ToString().Trim(),
                    ADD1 = dataRow["ADD1"].ToString().Trim(),
                    ADD2 = dataRow["ADD2"].ToString().Trim(),
                    ADD3 = dataRow["ADD3"].ToString().Trim(),
                    ADD4 = dataRow["ADD4"].ToString().Trim(),
                    PANACNO = dataRow["PANACNO"].ToString(),
                    CLTACNO = dataRow["CLTACNO"].ToString(),
                    SETTNO = dataRow["SETTNO"].ToString(),
                    CLTACNAME = dataRow["CLTACNAME"].ToString(),
                    DESCRIPTION = dataRow["DESCRIPTION"].ToString(),
                    NSEPSET = dataRow["NSEPSET"].ToString(),
                    FROMPERIOD = Convert.ToDateTime(dataRow["FROMPERIOD"]),
                    TOPERIOD = Convert.ToDateTime(dataRow["TOPERIOD"]),
                    TRANSDATE = Convert.ToDateTime(dataRow["TRANSDATE"]),
                    INVEST = Convert.ToDouble(dataRow["INVEST"]),
                    WITHDRAWAL = Convert.ToDouble(dataRow["WITHDRAWAL"]),
                    BALVALUE = Convert.ToDouble(dataRow["BALVALUE"]),
                    SEBITURNONO = dataRow["SEBITURNONO"].ToString(),
                    INTCONTRATE = dataRow["INTCONTRATE"].ToString(),
                    SERVICERATE = dataRow["SERVICERATE"].ToString(),
                    CLTTYPE = dataRow["CLTTYPE"].ToString(),
                    REFCODE = dataRow["REFCODE"].ToString(),
                    REFBRANCH = dataRow["REFBRANCH"].ToString(),
                    INTCONTRATE1 = dataRow["INTCONTRATE1"].ToString(),
                    SERVICERATE1 = dataRow["SERVICERATE1"].ToString(),
                    CLIENTREFNO = dataRow["CLIENTREFNO"].ToString(),
                    ISNRIFLAG = dataRow["ISNRIFLAG"].ToString(),
                    COUNTRY = dataRow["COUNTRY"].ToString(),
                    CONFDATE = Convert.ToDateTime(dataRow["CONFDATE"]),
                    PAODATE = Convert.ToDateTime(dataRow["PAODATE"]),
                }).ToList();
            }
            catch
            {
                throw;
            }
            return _lstclLedger;
        }

        #endregion

        #region ParallelProcess
        /// <summary>
        /// Runs one task of the report. obj is the task index boxed by Task.Factory.StartNew, and
        /// the result goes into GetDs and _lstEmailLogUseForAddAllThread at that index only. The
        /// index also picks the sub-string for ESR/ESG, and only index 0 removes columns from its
        /// table.
        /// </summary>
        private void GenerateClientAgtsReport(object obj, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleSelection, string tcModule, string tcMainString, string tcSubString, int tnIgnoreexchange, string tcHavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, string tcScripfilter, int tnNonemailclientonly, string lcXmlFileName, string PeriodOrderby, List<DataSet> GetDs, List<List<EmailLogGrid>> _lstEmailLogUseForAddAllThread, string tcStartclientcode = "", string tcEndclientcode = "", string tcStartclientname = "", string tcEndclientname = "")
        {
            // The boxed int is turned back into a number through its text. Convert.ToInt16 covers
            // the indexes used here, which run from 0 to 26.
            string checknum = obj.ToString();
            int iCount = Convert.ToInt16(checknum);
            Guid guid = Guid.NewGuid();
            // Each task gets its own base name, made from the caller's base,
            // cls_Security.ColumnCharecter and the index. For example, index 3 ends the name with
            // that character followed by "3".
            lcXmlFileName = lcXmlFileName + cls_Security.ColumnCharecter + checknum;
            bllBase.WriteLog("D10",
                             bllBase.getDownloadPath() + @"\downloadfiles\" +
                             String.Concat(lcXmlFileName, guid.ToString(), DVEncrypt3));
            // If a file with this per-task name plus a fresh Guid and DVEncrypt3 exists, the task
            // logs and returns at once. Its slot then keeps the empty DataSet the caller added.
            if (File.Exists(bllBase.getDownloadPath() + @"\downloadfiles\" + String.Concat(lcXmlFileName, guid.ToString(), DVEncrypt3)))
            {
                bllBase.WriteLog("D10",
                                     bllBase.getDownloadPath() + @"\downloadfiles\" +
                                     String.Concat(lcXmlFileName, guid.ToString()) + DVEncrypt9);
                return;
            }
            if (tcMainString == "AGTSByClient" || tcMainString == "AGTSDetailsByClient" || tcMainString == "ESR" || tcMainString == "ESG" || tcMainString == "DirV4" || tcMainString == DVEncrypt10)
            {
                // For DirV4 and DVEncrypt10, task 0 gets "DR" and any other task gets "CR". With
                // lnOptions at 0 for these modes, only the "DR" case runs.
                if (tcMainString == "DirV4" || tcMainString == DVEncrypt10) { tcSubString = iCount == 0 ? "DR" : "CR"; }

                if (tcMainString == DVEncrypt11 || tcMainString == "ESR" || (tcMainString == "ESG"))
                {
                    // The index picks the sub-string. For example, 26 gives DVEncrypt12, 5 gives
                    // DVEncrypt13 and 20 gives DVEncrypt14. The next line then overrides index 0
                    // to DVEncrypt12 and index 13 to "API".
                    if (iCount == 26) tcSubString = DVEncrypt12;
                    else
                        tcSubString = iCount < 14 ? DVEncrypt13 : DVEncrypt14;
                    if (iCount == 0 || iCount == 13) tcSubString = iCount == 0 || iCount == 26 ? DVEncrypt12 : "API";
                }
                // When tnMarkethistory is 2, the end date serves as the market date.
                tdMarketdate = tnMarkethistory == 2 ? tdEnddate : tdMarketdate;
                // Every task except index 26 in the DVEncrypt10, DirV4, AGTSByClient and
                // AGTSDetailsByClient modes starts from DetailedVersion5 as its ordering text.
                if (!(iCount == 26 && (tcMainString == DVEncrypt10 || tcMainString == "DirV4" || tcMainString == "AGTSByClient" || tcMainString == "AGTSDetailsByClient")))
                {
                    PeriodOrderby = DetailedVersion5;

                    if (!String.IsNullOrWhiteSpace(tcClientfilter))
                    {
                        // Client filters in these listed forms, or equal to the Group, Family or
                        // Firm markers, are moved into PeriodOrderby and the filter is cleared.
                        // The DAL then gets the filter through the ordering argument, not the
                        // filter argument.
                        if (tcClientfilter.Contains("C.CLTCODE IN")
                            || tcClientfilter.Contains("A.Accode IN")
                            || tcClientfilter.Contains("A.Accode NOT IN")
                            || tcClientfilter == "Group ))"
                            || tcClientfilter == "Family ))"
                        || tcClientfilter == "Firm ))")
                        {
                            PeriodOrderby = "Accode or Order By A.accode,I.INSTRUMENTDESCR,HH.DESCRIPTION" + tcClientfilter + "','";
                            tcClientfilter = string.Empty;
                        }
                    }
                }
                // The default-download prefix is read again inside each task and passed as the
                // DAL's last argument. The same first-row rule applies: a non-null table must hold
                // a row.
                string DefaultPdfdownloadfile = string.Empty;
                dalInstitutionalsummary _dalInstitutionalsummary = new dalInstitutionalsummary(CurrUserObj);
                DataTable dtDefalutPdfInsisnts = _dalInstitutionalsummary.getdefaultdownload();
                _dalInstitutionalsummary.Dispose();
                _dalInstitutionalsummary = null;
                if (dtDefalutPdfInsisnts != null) DefaultPdfdownloadfile = dtDefalutPdfInsisnts.Rows[0][0].ToString().Trim();
                // tcModule, not tcMainString, is sent as the module, so ESR and ESG reach the DAL
                // with an empty module and tell their tasks apart only by sub-string.
                GetDs[iCount] = new dalDebitCreditNote(CurrUserObj).getClientAGTSReport(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleSelection, tcModule, tcSubString, tnIgnoreexchange, tcHavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcProductfilter, tcScripfilter, tnNonemailclientonly, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, PeriodOrderby, DefaultPdfdownloadfile);

                // Email-status rows are built only when tnNonemailclientonly is 3 or 5, and only
                // from table 0 of this task's result.
                if (tnNonemailclientonly == 3 || tnNonemailclientonly == 5)
                {
                    _lstEmailLogUseForAddAllThread[iCount] = fnEmailStatus(GetDs[iCount].Tables[0]);
                }
            }
            else if (tcMainString != "ClientWise Netting" && tcMainString != "Capital Market Ledger" && tcMainString != "ClientWise Netting & Obligation" && tcMainString != "FO Ledger" && tcMainString != "FO Ledger Details" && tcMainString != "FO Ledger Obligation & Netting" && tcMainString != "Securities Ledger" && tcMainString != "Securities Ledger Details" && tcMainString != "Securities Ledger Obligation & Netting" && tcMainString != "DirV3" && tcMainString != DVEncrypt15)
            {
                // All other modes not on the exclusion list send tcMainString itself, an empty
                // last argument and the caller's PeriodOrderby.
                GetDs[iCount] = new dalDebitCreditNote(CurrUserObj).getClientAGTSReport(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                                                                                       tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                                                                       tnAngleSelection, tcMainString, tcSubString,
                                                                                       tnIgnoreexchange, tcHavingfilter, tcTransactiontype,
                                                                                       tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra,
                                                                                       tnMarkethistory, tdMarketdate, tcProductfilter,
                                                                                       tcScripfilter, tnNonemailclientonly,
                                                                                       tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                                                                                       PeriodOrderby, string.Empty);

                if (tnNonemailclientonly == 3 || tnNonemailclientonly == 5)
                {
                    _lstEmailLogUseForAddAllThread[iCount] = fnEmailStatus(GetDs[iCount].Tables[0]);
                }
            }
            else if (tcMainString == "DirV3" || tcMainString == DVEncrypt15)
            {
                // Client details are looked up with the client filter. Their first row is copied
                // into every report row further down.
                dalInstitutionalsummary _dalInstitutionalsummary = new dalInstitutionalsummary(CurrUserObj);
                DataTable dtclientdet = _dalInstitutionalsummary.getclientdet(tcClientfilter);
                _dalInstitutionalsummary.Dispose();
                _dalInstitutionalsummary = null;
                // When no having-filter is given, "order by A.ACCODE" is sent in its place.
                string Filterclient = String.IsNullOrWhiteSpace(tcHavingfilter) ? "order by A.ACCODE" : tcHavingfilter;
                GetDs[iCount] = new dalDebitCreditNote(CurrUserObj).getClientAGTSReport(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                                                                       tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                                                       tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                                                                       tnAngleSelection, tcMainString, tcSubString,
                                                                                       tnIgnoreexchange, Filterclient,
                                                                                       tcTransactiontype, tlIgnorebroughtforward,
                                                                                       tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate,
                                                                                       tcProductfilter, tcScripfilter, tnNonemailclientonly,
                                                                                       tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, string.Empty, string.Empty);
                if (tnNonemailclientonly == 3 || tnNonemailclientonly == 5)
                {
                    _lstEmailLogUseForAddAllThread[iCount] = fnEmailStatus(GetDs[iCount].Tables[0]);
                }

                // The null-conditional makes the comparison false when the slot is null, so the
                // columns are only added when the first table has rows.
                if (GetDs[iCount]?.Tables[0].Rows.Count > 0)
                {
                    dalInstitutionalsummary _dalinstitution = new dalInstitutionalsummary(CurrUserObj);
                    DataTable dt_Institutional = _dalinstitution.getCompanyDetails();
                    // The extra columns are added before the company data is checked, so they
                    // exist, empty, even when no company details come back.
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt16);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt17);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt18);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt19);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt20);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt21);

                    // Company details are copied only into the first report row. Some target
                    // columns take values from a differently named source column, such as
                    // DVEncrypt19 from DVEncrypt20.
                    if (dt_Institutional?.Rows.Count > 0)
                    {
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt17] = dt_Institutional.Rows[0][DVEncrypt17].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt18] = dt_Institutional.Rows[0][DVEncrypt18].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt19] = dt_Institutional.Rows[0][DVEncrypt20].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt21] = dt_Institutional.Rows[0][DVEncrypt21].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt22] = dt_Institutional.Rows[0][DVEncrypt23].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt24] = dt_Institutional.Rows[0][DVEncrypt24].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt25] = dt_Institutional.Rows[0][DVEncrypt25].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt26] = dt_Institutional.Rows[0][DVEncrypt27].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt28] = dt_Institutional.Rows[0][DVEncrypt28].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt29] = dt_Institutional.Rows[0][DVEncrypt30].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt31] = dt_Institutional.Rows[0][DVEncrypt31].ToString();
                    }
                    // The company-details DAL object is disposed only after its table has been
                    // copied.
                    _dalinstitution.Dispose();
                    _dalinstitution = null;

                    // Every report row takes its values from the first row of the client details.
                    if (dtclientdet?.Rows.Count > 0)
                    {
                        foreach (DataRow dr in GetDs[iCount].Tables[0].Rows)
                        {
                            dr[DVEncrypt32] = dtclientdet.Rows[0][DVEncrypt33].ToString();
                            dr[DVEncrypt32] = dtclientdet.Rows[0][DVEncrypt34].ToString();
                            dr[DVEncrypt34] = dtclientdet.Rows[0][DVEncrypt35].ToString();
                        }
                    }
                }
            }
            else
            {
                dalInstitutionalsummary _dalInstitutionalsummary = new dalInstitutionalsummary(CurrUserObj);
                // The exchange list is filtered by Region='N' for DVEncrypt36 and "Capital Market
                // Ledger", and by Region='F' for every other ledger mode that reaches this branch.
                DataTable dt_Firmname = tcMainString == DVEncrypt36 || tcMainString == "Capital Market Ledger" ? _dalInstitutionalsummary.getExxchangeName("Region='N'", string.Empty) : _dalInstitutionalsummary.getExxchangeName("Region='F'", string.Empty);
                _dalInstitutionalsummary.Dispose();
                _dalInstitutionalsummary = null;
                // As in the DirV3 branch, a blank having-filter is replaced by ordering on
                // A.ACCODE before the DAL call.
                string Filterclient = String.IsNullOrWhiteSpace(tcHavingfilter) ? "order by A.ACCODE" : tcHavingfilter;
                GetDs[iCount] = new dalDebitCreditNote(CurrUserObj).getClientAGTSReport(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                                                                       tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                                                       tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                                                                       tnAngleSelection, tcMainString, tcSubString,
                                                                                       tnIgnoreexchange, Filterclient,
                                                                                       tcTransactiontype, tlIgnorebroughtforward,
                                                                                       tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate,
                                                                                       tcProductfilter, tcScripfilter, tnNonemailclientonly,
                                                                                       tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, string.Empty, string.Empty);
                if (tnNonemailclientonly == 3 || tnNonemailclientonly == 5)
                {
                    _lstEmailLogUseForAddAllThread[iCount] = fnEmailStatus(GetDs[iCount].Tables[0]);
                }
                if (GetDs[iCount]?.Tables[0].Rows.Count > 0)
                {
                    dalInstitutionalsummary _dalinstitution = new dalInstitutionalsummary(CurrUserObj);
                    DataTable dt_Institutional = _dalinstitution.getCompanyDetails();
                    // The DAL object is disposed right after fetching, since only the returned
                    // table is used below.
                    _dalinstitution.Dispose();
                    _dalinstitution = null;

                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt16);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt31);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt17);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt18);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt19);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt20);
                    GetDs[iCount].Tables[0].Columns.Add(DVEncrypt21);
                    // Company data fills the first report row only, and a few columns again take
                    // values from differently named source columns.
                    if (dt_Institutional?.Rows.Count > 0)
                    {
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt16] = dt_Institutional.Rows[0][DVEncrypt16].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt17] = dt_Institutional.Rows[0][DVEncrypt17].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt18] = dt_Institutional.Rows[0][DVEncrypt18].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt19] = dt_Institutional.Rows[0][DVEncrypt20].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt21] = dt_Institutional.Rows[0][DVEncrypt21].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt22] = dt_Institutional.Rows[0][DVEncrypt23].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt24] = dt_Institutional.Rows[0][DVEncrypt24].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt25] = dt_Institutional.Rows[0][DVEncrypt25].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt26] = dt_Institutional.Rows[0][DVEncrypt27].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt28] = dt_Institutional.Rows[0][DVEncrypt28].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt29] = dt_Institutional.Rows[0][DVEncrypt30].ToString();
                        GetDs[iCount].Tables[0].Rows[0][DVEncrypt31] = dt_Institutional.Rows[0][DVEncrypt31].ToString();
                    }

                    // The first exchange row supplies the DVEncrypt38 value, which is written into
                    // DVEncrypt37 on every report row.
                    if (dt_Firmname?.Rows.Count > 0)
                    {
                        foreach (DataRow dr in GetDs[iCount].Tables[0].Rows)
                        {
                            dr[DVEncrypt37] = dt_Firmname.Rows[0][DVEncrypt38].ToString();
                        }
                    }

                }
            }
            // Only task 0 trims columns. Other slots keep the full column set, and only slot 0
            // feeds the ESB/ESBG output.
            if (iCount == 0)
            {
                // DataColumnCollection.Remove by name throws when a column is absent, so every
                // non-ledger mode relies on the DAL returning all five of these columns.
                if (tcMainString != "ClientWise Netting" && tcMainString != "Capital Market Ledger" && tcMainString != "ClientWise Netting & Obligation" && tcMainString != "FO Ledger" && tcMainString != "FO Ledger Details" && tcMainString != "Securities Ledger Details" && tcMainString != "FO Ledger Obligation & Netting" && tcMainString != "Securities Ledger" && tcMainString != "Securities Ledger Obligation & Netting")
                {
                    GetDs[iCount].Tables[0].Columns.Remove(DVEncrypt2);
                    GetDs[iCount].Tables[0].Columns.Remove(DVEncrypt3);
                    GetDs[iCount].Tables[0].Columns.Remove(DVEncrypt4);
                    GetDs[iCount].Tables[0].Columns.Remove("CashBalance");
                    GetDs[iCount].Tables[0].Columns.Remove("FOBalance");
                }
                if (tcMainString == "ESR" || tcMainString == "ESG")
                {
                    // This column is checked before removal because it may be absent, which keeps
                    // Remove from throwing.
                    if (GetDs[iCount].Tables[0].Columns.Contains(DVEncrypt39))

                        GetDs[iCount].Tables[0].Columns.Remove(DVEncrypt39);
                }
            }
        }
        #endregion
    }
}
