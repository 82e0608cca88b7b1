/*
 * Produces margin status reports and their supporting lists through the margin and library
 * data-access classes. Each call writes text, CSV, PDF or ZIP output into the download path, and
 * results come back either as file paths or packed with Compressor. The PDF path either runs one
 * report per initial letter in parallel, or a single run when a client filter is given. The batch
 * path groups three letters per database call. The declaration path reloads a saved XML dataset,
 * normalises its client columns and prints it through DosMarginDeclaration.Ledger. Every
 * data-access object is built from the user captured in the constructor. Marker files in the
 * download path (Warpup.pdf, PDFFailure.txt) change which path runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Microsoft.Win32;
using Model;
using System.Reflection;
using System.Threading.Tasks;
using DAL;
namespace BLL
{
    /// <summary>
    /// Business-layer entry point for margin status output; each public method builds its own
    /// data-access objects, so one instance keeps no state between calls apart from the user.
    /// </summary>
    public class bllMarginStatus : BllDisposable
    {
        /// <summary>
        /// User context handed to every dalMarginStatus, dalLDClassLibrary and bllContracts created
        /// here; firm number, financial year, company name and user name are read from it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Stores the user for all later calls; no database work happens until a method runs.
        /// </summary>
        public bllMarginStatus(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Returns up to 28 output paths. In the letter-by-letter modes, slots 0 to 26 hold one
        /// path each for character codes 65 to 91, and slot 27 is never filled. In the filtered
        /// mode only slot 0 is set, to the file name the data layer reports. Any failure is written
        /// to a failure text file and rethrown as a new Exception.
        /// </summary>
        public string[] GetDataMarginexcircallPDF(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, string reportTypeName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            // Assigned only in the filtered branch; the finally block disposes it with a
            // null-conditional call, so the early-return and per-letter paths leave it null.
            DAL.dalMarginStatus loDatabase = null;
            string[] lcPath = new string[28];
            // Copies of the two filters that the task lambda captures; they are never reassigned,
            // so every branch test below sees the caller's values.
            var tcClientfilterInternal = tcClientfilter;
            var tcClientnamefilterInternal = tcClientNameFilter;
            try
            {
                int i = 1;
                // reportTypeName is split on underscores; the reads of index 8 here and index 13
                // below mean it needs at least 14 parts, otherwise an IndexOutOfRangeException is
                // caught by the outer handler and rethrown.
                string[] loFileTypeNames = reportTypeName.Split('_');
                string loSaveType = loFileTypeNames[8];
                // Lowercases the whole path and then restores the casing of one segment, e.g.
                // "D:\SERVER\Out\" becomes "d:\server\out\" and then "d:\Server\out\".
                string fileSaveToPath = bllBase.getDownloadPath().ToLower().Replace("server", "Server");
                List<Model.ListContainer> serializeContainer = new List<Model.ListContainer>();
                string[] FilePath = new string[28];
                // Fetched once and passed to every Marginexcircall call below, including those in
                // parallel tasks, so it must not be altered while they run.
                DataTable exchParamDataset = (new dalLDClassLibrary(CurrUserObj).getExchangeparameter(tnAngleselection, 0, "", "", "V_Exchangeparameter", "TABLE"));
                // 65 is the character code of 'A'; the loops run from 65 to 91 inclusive, which is
                // 27 codes, and a code minus 65 gives the array slot, so 'A' maps to slot 0 and 91
                // to slot 26.
                const short alfabet = 65;
                var clsMarginStatus = new bllMarginStatus(CurrUserObj);
                // Runs before the Warpup.pdf check, so this digital-list database call happens on
                // every invocation, including the early-return one.
                Model.clsZipFile DegialtoZip = clsMarginStatus.Marginclientdigitallist(tdTodaydate, tdEnddate, tnAngleselection, 0, tcClientfilterInternal, "", tnExcludeeconfirm, Reports.StringTable.Get(501120), bllBase.getDownloadPath(), "", tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);
                string FinalString = string.Empty;
                string DataSetPath = Convert.ToString(loFileTypeNames[13]);//get the dataset file path from the file name.
                string tcOutFileName = string.Empty;// this variable contains the pdf file name , this value need to get from the subsequent function calls.
                int letterStep = 1;
                // When a Warpup.pdf marker sits in the save folder, no report is generated; the
                // method only returns the 27 expected file names built with the fixed
                // "_WAPUPContractPrint" middle name.
                if (File.Exists(fileSaveToPath + "Warpup.pdf"))
                {
                    FileMiddleName = "_WAPUPContractPrint";
                    for (int li = alfabet; li < 92; li++)
                    {
                        // Code 91, the character after 'Z', uses its own format string without a
                        // letter; each other code inserts its letter, e.g. 66 gives 'B' in slot 1.
                        // The path argument falls back to the download path when the save path is
                        // blank.
                        if (li == 91)
                            lcPath[li - alfabet] = string.Format(Reports.StringTable.Get(501160) + FileMiddleName + Reports.StringTable.Get(14615), !string.IsNullOrWhiteSpace(fileSaveToPath) ? fileSaveToPath : bllBase.getDownloadPath());
                        else
                            lcPath[li - alfabet] = string.Format(Reports.StringTable.Get(501191) + ((char)li).ToString() + Reports.StringTable.Get(31326) + FileMiddleName + Reports.StringTable.Get(14615), !string.IsNullOrWhiteSpace(fileSaveToPath) ? fileSaveToPath : bllBase.getDownloadPath());
                    }
                    return lcPath;
                }
                // Unfiltered mode: the whole parameter set is logged, then one report task is
                // started per character code.
                if (string.IsNullOrWhiteSpace(tcClientfilterInternal) && string.IsNullOrWhiteSpace(tcClientnamefilterInternal))
                {
                    // Pipe-separated record of all inputs, in a fixed order, for the log entry.
                    bllBase.WriteLog(Reports.StringTable.Get(501218), tdEnddate.ToString() + "|" + tcMainstring + "|" + tcSubstring + "|" + tcClispecfilter + "|" +
                    tdTodaydate.ToString() + "|" + tdBentopooldate.ToString() + "|" + tnAngleselection.ToString() + "|" + tcClientfilterInternal + "|" +
                    tnIncludePoastocks.ToString() + "|" + tnScripvarmargin.ToString() + "|" + tnPersonalstocks.ToString() + "|" + tdT1receiptsdate.ToString() + "|" +
                    tnClearbalance.ToString() + "|" + tnEntireexchange.ToString() + "|" + tcExchangetype + "|" + tdMarketdate.ToString() + "|" +
                    tdVardate.ToString() + "|" + tnMasterstock.ToString() + "|" + tcClientnamefilterInternal + "|" + tnExcludeeconfirm.ToString() + "|" +
                    tnPrintonlybounced.ToString() + "|" + tnPrintonlyFailures.ToString() + "|" + tnIgnoreinstitution.ToString() + "|" + tnMasterAsAddition.ToString() + "|" +
                    tnBenToPoolActual.ToString() + "|" + tnLatestcircular.ToString() + "|" + tnIgnorecusaaccount.ToString() + "|" + tdBentopoolenddate.ToString() + "|" +
                    tnIncludelasclientstock.ToString() + "|" + tnSegment.ToString() + "|" + tnPersonalvalfactor.ToString() + "|" + tnUseAgreementNumber.ToString() + "|" +
                    tnExcludecommodityclients.ToString() + "|" + tnIgnoreSEBIMTF.ToString());

                    // Body of each per-letter task; the state object is the boxed character code
                    // passed to StartNew.
                    Action<object> runLetterReport = letterState =>
                    {
                        int letter = (int)letterState;
                        try
                        {
                            // Within this branch both filters are blank, so each task always
                            // stores its letter-specific filter text in FilePath before calling
                            // the data layer.
                            if (string.IsNullOrWhiteSpace(tcClientfilterInternal) && string.IsNullOrWhiteSpace(tcClientnamefilterInternal))
                            {
                                // The letter fragment built here is passed to Marginexcircall in
                                // the client-name-filter position; code 91 overwrites it with a
                                // separate string.
                                FilePath[letter - alfabet] = Reports.StringTable.Get(478939) + ((char)letter).ToString() + "]'";
                                if (letter == 91)
                                    FilePath[letter - alfabet] = Reports.StringTable.Get(491885);
                            }
                            // Each task creates and disposes its own data-access object, so no
                            // dalMarginStatus instance is used by two threads.
                            DAL.dalMarginStatus loLetterDatabase = new dalMarginStatus(CurrUserObj);
                            // Every letter gets a distinct middle name (letter, a table string,
                            // then FileMiddleName), and output goes to fileSaveToPath rather than
                            // an empty folder argument.
                            DataSet marginexcircall = loLetterDatabase.Marginexcircall(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilterInternal, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, new DataTable(), exchParamDataset, FilePath[letter - alfabet], tnExcludeeconfirm, ((char)letter).ToString() + Reports.StringTable.Get(31326) + FileMiddleName, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, out tcOutFileName, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, fileSaveToPath, tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);
                            loLetterDatabase.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Writes a per-letter error file named from the download path, the
                            // letter and the session file name. Exceptions whose message contains
                            // the looked-up text are swallowed, so that letter simply yields no
                            // report.
                            File.WriteAllText(string.Format(Reports.StringTable.Get(1151414), bllBase.getDownloadPath(), (char)letter, bllBase.getFileName()), string.Format(Reports.StringTable.Get(456194), (char)letter, ex.Message));
                            if (!ex.Message.Contains(Reports.StringTable.Get(383845)))
                                throw ex;
                        }
                    };

                    // letterStep is 1, so this starts 27 tasks, one per code from 65 to 91, each
                    // on the default task scheduler.
                    List<Task> letterTasks = new List<Task>();
                    for (int letter = alfabet; letter < 92; letter += letterStep)
                    {
                        bllBase.WriteLog(Reports.StringTable.Get(501241), ((char)letter).ToString());
                        letterTasks.Add(Task.Factory.StartNew(runLetterReport, letter));
                    }
                    try
                    {
                        // WaitAll blocks until every task ends and throws one AggregateException
                        // if any task faulted.
                        Task.WaitAll(letterTasks.ToArray());
                    }
                    catch (AggregateException aggregateException)
                    {
                        // All inner messages and stack traces are concatenated. If the looked-up
                        // text appears anywhere in the combined string, the whole batch is treated
                        // as acceptable and no exception escapes.
                        string lcErrors = string.Empty;
                        foreach (Exception innerException in aggregateException.InnerExceptions)
                        {
                            lcErrors = lcErrors + innerException.Message + "" + innerException.StackTrace;
                        }
                        if (!lcErrors.Contains(Reports.StringTable.Get(383845)))
                            throw new Exception(lcErrors);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(tcClientfilterInternal) || !string.IsNullOrWhiteSpace(tcClientnamefilterInternal))
                {
                    // Filtered mode: one synchronous report covering the caller's code and name
                    // filters, using the caller's FileMiddleName and an empty output folder
                    // argument.
                    loDatabase = new dalMarginStatus(CurrUserObj);
                    DataSet marginexcircall = loDatabase.Marginexcircall(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilterInternal, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, new DataTable(), exchParamDataset, tcClientnamefilterInternal, tnExcludeeconfirm, FileMiddleName, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, out tcOutFileName, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, "", tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);
                    // The only path returned in this mode is the file name the data layer passes
                    // back through its out parameter.
                    lcPath[0] = tcOutFileName;
                }
                // After the parallel run, the returned paths are the expected per-letter names
                // built from the caller's FileMiddleName. Unlike the Warpup branch, code 91 uses
                // the same letter-based format here.
                if (string.IsNullOrWhiteSpace(tcClientfilterInternal) && string.IsNullOrWhiteSpace(tcClientnamefilterInternal))
                {
                    for (int li = alfabet; li < 92; li++)
                    {
                        lcPath[li - alfabet] = string.Format(Reports.StringTable.Get(501191) + ((char)li).ToString() + Reports.StringTable.Get(31326) + FileMiddleName + Reports.StringTable.Get(14615), !string.IsNullOrWhiteSpace(fileSaveToPath) ? fileSaveToPath : bllBase.getDownloadPath());
                    }
                }
            }
            catch (Exception ex)
            {
                // The same error text is both saved as a failure file and used as the new
                // exception message, so callers can read it from either place.
                string lcErrorDetails = Reports.StringTable.Get(31809) + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + MethodInfo.GetCurrentMethod().Name;
                File.WriteAllText(bllBase.getDownloadPath() + bllBase.getFileName() + "_LD_FAILURE.TXT", lcErrorDetails);
                throw new Exception(Reports.StringTable.Get(31809) + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                ((DAL.DalDispose)loDatabase)?.Dispose();
                loDatabase = null;
            }
            return lcPath;
        }

        /// <summary>
        /// Batch version of the margin report. It records an option-history entry and loads the
        /// company logo details. It writes the client list to a text file zipped into ClientDet,
        /// then calls the data layer once per group of letters and collects each returned XML
        /// content string in vXmlFileName. It throws when no clients or no output are found.
        /// </summary>
        public Model.clsZipFile Marginexcircall(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, out List<string> vXmlFileName, out Model.clsZipFile ClientDet, out string loCompanyDetails, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            DAL.dalMarginStatus loDatabase = new dalMarginStatus(CurrUserObj);
            List<Model.ListContainer> serializeContainer = new List<Model.ListContainer>();
            try
            {
                string ParameterName = Reports.StringTable.Get(501315);
                string ParameterValue = Reports.StringTable.Get(194090);
                int SortOrder = 1541;
                dalLDClassLibrary BLLDta = new dalLDClassLibrary(CurrUserObj);
                // Stores an option-history entry with the looked-up name and value and the fixed
                // sort order 1541 before any report data is read.
                BLLDta.OptionHistory(ParameterValue, ParameterName, SortOrder);
                bllContracts BLoContract = new bllContracts(CurrUserObj);
                // Company details come back only through the out parameter and are passed straight
                // to the caller.
                BLoContract.GetContractLogo(CurrUserObj.FirmNumber, CurrUserObj.FinancialYear, out loCompanyDetails);
                DataTable dtbl = null;
                ClientDet = new Model.clsZipFile();
                int i = 1;
                vXmlFileName = new List<string>();
                DataTable exchParamDataset = (new dalLDClassLibrary(CurrUserObj).getExchangeparameter(tnAngleselection, 0, "", "", "V_Exchangeparameter", "TABLE"));
                int counter = 0;
                // Only when no code filter, no name filter and no e-confirm exclusion are given
                // does the loop below run letter groups; counter 24 yields passes 0, 3, 6 … 24,
                // nine in all, while 0 yields a single pass.
                if (string.IsNullOrWhiteSpace(tcClientNameFilter) && string.IsNullOrWhiteSpace(tcClientfilter) && tnExcludeeconfirm == 0)
                    counter = 24;
                bllBase.WriteLog(Reports.StringTable.Get(501388), tdTodaydate.ToString() + "|" + tdEnddate.ToString() + "|" + i.ToString() + "|" + tcClientfilter + "|" +
                tcClientNameFilter + "|" + tnExcludeeconfirm.ToString() + "|" + FileMiddleName + "|" + tnPrintonlybounced.ToString() + "|" +
                tnPrintonlyFailures.ToString() + "|" + tnIgnoreinstitution.ToString() + "|" + tdVardate.ToString() + "|" + tnSegment.ToString());

                // First client-list read using the caller's filters; it serves the zipped client
                // file and the emptiness check, and the loop reads the list again per group.
                dtbl = loDatabase.MarginClientList(tdTodaydate, tdEnddate, i, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);

                // An empty or missing list stops the whole run before any file is written.
                if (dtbl == null || !(dtbl.Rows.Count > 0))
                    throw new Exception("No Clients Found / Process(es) Are Running In Background..Try Again Later Later.");
                string FinalMarginExeContract = string.Empty;
                foreach (DataRow row in dtbl.Rows)
                {
                    // One record per client, fields joined by '>' and ended by '|', e.g.
                    // "C01>RAM>I>B1>T1>IC1>CL1>2|"; nSegment is read as int and the other columns
                    // as strings.
                    FinalMarginExeContract += string.Format("{0}>{1}>{2}>{3}>{4}>{5}>{6}>{7}|",
                    row.Field<string>("CCLIENTCODE"),
                    row.Field<string>("CCLIENTNAME"),
                    row.Field<string>("CCLIENTTYPE"),
                    row.Field<string>("CBRANCHCODE"),
                    row.Field<string>("CTERMCODE"),
                    row.Field<string>("CINTERNALCODE"),
                    row.Field<string>("CCLASSCODE"),
                    row.Field<int>("nSegment"));
                }
                // The text file lands in the download path under the session file name and is
                // zipped under its own base name into ClientDet.
                string digitalMarginExeFile = bllBase.getDownloadPath() + bllBase.getFileName() + "_DigitalMarginLDDb.Txt";
                File.WriteAllText(digitalMarginExeFile, FinalMarginExeContract);
                ClientDet = Compressor.createZip(Path.GetFileNameWithoutExtension(digitalMarginExeFile), new string[] { digitalMarginExeFile });

                // Steps by three so each pass covers three consecutive letters; with counter 0 it
                // runs once with the caller's filters.
                for (int clientLoop = 0; clientLoop <= counter; clientLoop += 3)
                {
                    if (string.IsNullOrWhiteSpace(tcClientNameFilter) && string.IsNullOrWhiteSpace(tcClientfilter) && tnExcludeeconfirm == 0)
                    {
                        FileMiddleName = Reports.StringTable.Get(501617);
                        // Builds a SQL fragment for three first letters: pass 0 gives A, B and C,
                        // pass 21 gives V, W and X. The data layer receives this text in the
                        // name-filter position.
                        tcClientNameFilter = "AND CASE WHEN LEFT(M.CCLIENTNAME,1) LIKE '[" + ((char)(clientLoop + 65)).ToString() + "]'";
                        tcClientNameFilter = tcClientNameFilter + " OR LEFT(M.CCLIENTNAME,1) LIKE '[" + ((char)(clientLoop + 66)).ToString() + "]'";
                        // On the last pass, 24, only Y and Z are letters and the third test is
                        // LIKE '_' instead of a third letter.
                        tcClientNameFilter = (clientLoop == 24) ? tcClientNameFilter + " OR LEFT(M.CCLIENTNAME,1) LIKE '_'" : tcClientNameFilter + " OR LEFT(M.CCLIENTNAME,1) LIKE '[" + ((char)(clientLoop + 67)).ToString() + "]' ";
                    }
                    // Bounced-only or failures-only runs drop the name filter, and the break below
                    // then ends the loop after this first pass.
                    if (tnPrintonlybounced == 1 || tnPrintonlyFailures == 1)
                        tcClientNameFilter = string.Empty;
                    string MarginxmlContents = string.Empty;
                    loDatabase = new dalMarginStatus(CurrUserObj);
                    dtbl = loDatabase.MarginClientList(tdTodaydate, tdEnddate, i, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);
                    // Groups with no clients are skipped, so vXmlFileName only holds entries for
                    // groups that produced content.
                    if (dtbl != null && dtbl.Rows.Count > 0)
                    {
                        loDatabase = new dalMarginStatus(CurrUserObj);
                        DataSet marginexcircall = loDatabase.Marginexcircall(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, dtbl, exchParamDataset, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, out MarginxmlContents, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, "", tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);
                        vXmlFileName.Add(MarginxmlContents);
                    }
                    // Cleared so the next pass starts from an empty filter; in the unfiltered case
                    // it is rebuilt at the top of the loop.
                    tcClientNameFilter = string.Empty;
                    if (tnPrintonlybounced == 1 || tnPrintonlyFailures == 1)
                        break;
                }
                // Throws when every pass found no clients, even though the first check passed.
                if (vXmlFileName.Count() == 0)
                {
                    throw new Exception("No Clients Found / Process In Background.. Try Later again.");
                }
                DisposeDataTable(ref dtbl);
            }
            catch (Exception ex)
            {
                // Logs under the method name with the stack trace, then rethrows to the caller.
                bllBase.WriteLog("Marginexcircall", ex.Message + Environment.NewLine + ex.StackTrace);
                throw ex;
            }
            finally
            {
                // Disposes only the data-access object the variable last points at when the method
                // ends.
                loDatabase.Dispose();
                loDatabase = null;
            }
            return Compressor.Execute(serializeContainer);
        }

        /// <summary>
        /// Exports the margin data as a CSV. It records an option-history entry under "V_MARGIN",
        /// lets the data layer write the CSV, zips that file and maps the returned rows to
        /// entities. It packs the list and the zip together.
        /// </summary>
        public Model.clsZipFile Margincsvexport(Int32 tnDatasessionid, String tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate, DateTime tdVardate, String tcFilepath, out String tcCsvfile, int tnScripvarmargin, int tnIgnoreSEBIMTF)
        {
            string AuditSaveType = "V_MARGIN";
            String ParameterValue = Reports.StringTable.Get(194090);
            int SortOrder = 1541;
            dalLDClassLibrary BLLDta = new dalLDClassLibrary(CurrUserObj);
            BLLDta.OptionHistory(ParameterValue, AuditSaveType, SortOrder);
            DataTable loTable = null;
            // The caller's tcFilepath is replaced with the download path before use, so the value
            // passed in has no effect.
            tcFilepath = bllBase.getDownloadPath();
            loTable = new dalMarginStatus(CurrUserObj).Margincsvexport(tnDatasessionid, tcBackend, tdEnddate, tdTodaydate, tdBentopooldate, tdMarketdate, tdVardate, tcFilepath, out tcCsvfile, tnScripvarmargin, tnIgnoreSEBIMTF);
            Model.clsZipFile ObjZipFile = Compressor.createZip(bllBase.getFileName(), new string[] { tcCsvfile });
            List<Model.ListContainer> serializeContainer = new List<Model.ListContainer>();
            List<Model.getMargincsvexport> getList;
            getList = GetMargincsvexport(loTable);
            // The entity list is packed first and the CSV zip second; a consumer must unpack them
            // in that order.
            serializeContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getList), Compressor.ExeByte(ObjZipFile) });
            return Compressor.Execute(serializeContainer);
        }


        /// <summary>
        /// Single-run variant that returns the raw DataSet. With no clients it returns an empty
        /// DataSet and an empty vXmlFileName. Any exception yields null, with the message placed in
        /// vXmlFileName instead of being thrown.
        /// </summary>
        public DataSet MarginexcircallPDF(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, out string vXmlFileName, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            try
            {
                DataTable dtbl = null;
                int i = 1;
                string vcFileName = string.Empty;
                vXmlFileName = "";
                List<Model.ListContainer> serializeContainer = new List<Model.ListContainer>();
                DataTable exchParamDataset = (new dalLDClassLibrary(CurrUserObj).getExchangeparameter(tnAngleselection, 0, "", "", "V_Exchangeparameter", "TABLE"));
                DataSet dataset = new DataSet();
                dtbl = new dalMarginStatus(CurrUserObj).MarginClientList(tdTodaydate, tdEnddate, i, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);
                // The report is requested only when the client list has rows; otherwise the new
                // empty DataSet is returned.
                if (dtbl != null && dtbl.Rows.Count > 0)
                    dataset = new dalMarginStatus(CurrUserObj).Marginexcircall(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, dtbl, exchParamDataset, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, out vXmlFileName, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, "", tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);
                // Both helper tables are disposed before returning; the returned DataSet is left
                // to the caller.
                DisposeDataTable(ref exchParamDataset);
                DisposeDataTable(ref dtbl);
                return dataset;
            }
            catch (Exception ex)
            {
                vXmlFileName = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Returns the client list as packed entities. When PDFFailure.txt exists in the download
        /// path, the list is read from that XML file instead of the database. Passing MaxCount as 1
        /// turns the call into a count request: MaxCount is set to the row count and null is
        /// returned.
        /// </summary>
        public Model.clsZipFile MarginClientList(DateTime tdTodaydate, DateTime tdTranlessdate, int tnAngleNumber, string tcClientfilter, string tcClientNameFilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, ref int MaxCount, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            DataTable dtbl = new DataTable();
            var tcPath = bllBase.getDownloadPath();
            if (File.Exists(tcPath + "PDFFailure.txt"))
            {
                XmlReadMode rs = dtbl.ReadXml(tcPath + "PDFFailure.txt");
            }
            else
                dtbl = new dalMarginStatus(CurrUserObj).MarginClientList(tdTodaydate, tdTranlessdate, tnAngleNumber, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, "", tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);
            // Any MaxCount other than 1 is left unchanged and the full list is serialized.
            if (MaxCount == 1)
            {
                MaxCount = dtbl.Rows.Count;
                return null;
            }
            // The helper disposes dtbl in its finally block, so the table must not be read after
            // this call.
            List<Model.getMarginClientMaster> getList = GetMarginClientList(dtbl);
            Model.clsZipFile ObjZipFile = Compressor.Execute(getList);
            DisposeDataTable(ref dtbl);
            getList.Clear();
            getList = null;
            return ObjZipFile;
        }
        /// <summary>
        /// Fetches the digital-delivery client list, which also produces a file; its location comes
        /// back through the out string. That value is then either appended to an existing zip or
        /// stored as the ZipName of a new zip object. The returned table itself is only disposed.
        /// </summary>
        public Model.clsZipFile Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath, string ExistingZipFileName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            string loexceptiondetails = "";
            DataTable dtbl = null;
            dtbl = new dalMarginStatus(CurrUserObj).Marginclientdigitallist(tdTransactiondate, tdTranlessdate, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientnamefilter, tnExcludeeconfirm, tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, out loexceptiondetails, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);
            Model.clsZipFile objLDZipFile = new Model.clsZipFile();
            // An existing zip name selects append mode; otherwise no compression happens and only
            // the name is set.
            if (!string.IsNullOrWhiteSpace(ExistingZipFileName))
                objLDZipFile = Compressor.AppendZip(ExistingZipFileName, new string[] { loexceptiondetails });
            else
                objLDZipFile.ZipName = loexceptiondetails;
            DisposeDataTable(ref dtbl);
            return objLDZipFile;
        }


        //Convert Data row to Entity
        /// <summary>
        /// Linq Query to Convert Data row(Table) to Entity
        /// </summary>
        /// <param name="TL"> Data Table which we passes</param>
        /// <returns>Entity</returns>
        private List<Model.getMarginClientMaster> GetMarginClientList(DataTable TL)
        {
            // Missing columns and null values both become empty strings, so every string property
            // of the result is non-null.
            List<Model.getMarginClientMaster> resultList = null;
            try
            {
                resultList = (from DataRow row in TL.Rows
                              select new Model.getMarginClientMaster()
                              {
                                  CCLIENTCODE = TL.Columns.Contains("CCLIENTCODE") ? (bllBase.String(row["CCLIENTCODE"], true) ?? "") : "",
                                  CCLIENTNAME = TL.Columns.Contains("CCLIENTNAME") ? (bllBase.String(row["CCLIENTNAME"], true) ?? "") : "",
                                  CBRANCHCODE = TL.Columns.Contains("CBRANCHCODE") ? (bllBase.String(row["CBRANCHCODE"], true) ?? "") : "",
                                  CTERMCODE = TL.Columns.Contains("CTERMCODE") ? (bllBase.String(row["CTERMCODE"], true) ?? "") : "",
                                  CINTERNALCODE = TL.Columns.Contains("CINTERNALCODE") ? (bllBase.String(row["CINTERNALCODE"], true) ?? "") : "",
                                  CFAMILY = TL.Columns.Contains("CFAMILY") ? (bllBase.String(row["CFAMILY"], true) ?? "") : "",
                                  CSUBCODE = TL.Columns.Contains("CSUBCODE") ? (bllBase.String(row["CSUBCODE"], true) ?? "") : "",
                                  CGROUPCODE = TL.Columns.Contains("CGROUPCODE") ? (bllBase.String(row["CGROUPCODE"], true) ?? "") : "",
                                  CSUBFAMILY = TL.Columns.Contains("CSUBFAMILY") ? (bllBase.String(row["CSUBFAMILY"], true) ?? "") : ""
                              }
                                  ).ToList();
            }
            finally
            {
                // Runs even when mapping throws, so the caller's table is always disposed by this
                // method.
                DisposeDataTable(ref TL);
            }
            return resultList;
        }
        //Convert DataRow to Entity
        private List<Model.getMargincsvexport> GetMargincsvexport(DataTable TL)
        {
            // String columns are guarded by a Contains check. The date and number columns are read
            // directly, so a table without them makes the row indexer throw.
            List<Model.getMargincsvexport> resultList = null;
            try
            {
                resultList = (from DataRow row in TL.Rows
                              select new Model.getMargincsvexport()
                              {
                                  CCLIENTCODE = TL.Columns.Contains("CCLIENTCODE") ? (bllBase.String(row["CCLIENTCODE"], true) ?? "") : "",
                                  CCLIENTNAME = TL.Columns.Contains("CCLIENTNAME") ? (bllBase.String(row["CCLIENTNAME"], true) ?? "") : "",
                                  CFAMILY = TL.Columns.Contains("CFAMILY") ? (bllBase.String(row["CFAMILY"], true) ?? "") : "",
                                  CBRANCHCODE = TL.Columns.Contains("CBRANCHCODE") ? (bllBase.String(row["CBRANCHCODE"], true) ?? "") : "",
                                  CSUBFAMILY = TL.Columns.Contains("CSUBFAMILY") ? (bllBase.String(row["CSUBFAMILY"], true) ?? "") : "",
                                  CDEALERCODE = TL.Columns.Contains("CDEALERCODE") ? (bllBase.String(row["CDEALERCODE"], true) ?? "") : "",
                                  CTEAMLEADER = TL.Columns.Contains("CTEAMLEADER") ? (bllBase.String(row["CTEAMLEADER"], true) ?? "") : "",
                                  CINTRODUCERCODE = TL.Columns.Contains("CINTRODUCERCODE") ? (bllBase.String(row["CINTRODUCERCODE"], true) ?? "") : "",
                                  CRELATIONSHIPCODE = TL.Columns.Contains("CRELATIONSHIPCODE") ? (bllBase.String(row["CRELATIONSHIPCODE"], true) ?? "") : "",
                                  CEXCHCODE = TL.Columns.Contains("CEXCHCODE") ? (bllBase.String(row["CEXCHCODE"], true) ?? "") : "",
                                  DTRADEDATE = bllBase.DateTime(row["DTRADEDATE"]),
                                  NLEDGERBALANCE = bllBase.Double(row["NLEDGERBALANCE"]),
                                  NSTOCKVALUE = bllBase.Double(row["NSTOCKVALUE"]),
                                  NADHOCVALUE = bllBase.Double(row["NADHOCVALUE"]),
                                  NINITIALMARGIN = bllBase.Double(row["NINITIALMARGIN"]),
                                  NEXPOSUREMARGIN = bllBase.Double(row["NEXPOSUREMARGIN"]),
                                  NRMSMARGIN = bllBase.Double(row["NRMSMARGIN"]),
                              }
                ).ToList();
            }
            finally
            {
                // Disposes the input table whether or not mapping succeeded.
                DisposeDataTable(ref TL);
            }
            return resultList;
        }

        /// <summary>
        /// Looks up the download location from the most recent margin output log entry for this
        /// firm and user. The result comes back only through DownLoadLocation, and the method
        /// always returns null. With no matching row the location stays empty.
        /// </summary>
        public Model.clsZipFile MarginStatusDeclarationDet(out string DownLoadLocation)
        {
            // The correlated subquery keeps only the row with the highest NCOUNT for the same
            // firm, user and exchange. Apostrophes in the user name are doubled so the name stays
            // inside the SQL string literal.
            var lcSQL = "SELECT CDOWNLOADLOCATION FROM V_OUTPUTDOWNLOADLOGDET WHERE NFIRMNO=" + CurrUserObj.FirmNumber + " AND CUSER='" + (CurrUserObj.UserName ?? "").Replace("'", "''") + "' AND CEXCHANGE = 'MARGIN' AND NCOUNT = (SELECT MAX(L.NCOUNT) FROM V_OUTPUTDOWNLOADLOGDET L WHERE L.NFIRMNO = V_OUTPUTDOWNLOADLOGDET.NFIRMNO AND L.CUSER = V_OUTPUTDOWNLOADLOGDET.CUSER AND L.CEXCHANGE = V_OUTPUTDOWNLOADLOGDET.CEXCHANGE)";
            DownLoadLocation = "";
            DataTable dtbl = null;
            dtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSQL);
            if (dtbl != null && dtbl.Rows.Count > 0)
            {
                DownLoadLocation = dtbl.Rows[0][0].ToString();
            }

            DisposeDataTable(ref dtbl);
            return null;
        }

        /// <summary>
        /// Reads the email log for one transaction date and returns it as a single packed
        /// collection.
        /// </summary>
        public Model.clsZipFile GetMarginEmailDetails(DateTime tdTransDate)
        {
            DataTable dtbl = null;
            dtbl = new dalMarginStatus(CurrUserObj).GetMarginEmailDetails(tdTransDate);
            List<Model.ListContainer> serializeContainer = new List<Model.ListContainer>();
            var getList = GetMarginEmailDetails(dtbl);
            serializeContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(getList) });
            DisposeDataTable(ref dtbl);
            getList.Clear();
            getList = null;
            return Compressor.Execute(serializeContainer);
        }

        /// <summary>
        /// Unlike the other mappers, columns here are read without a Contains check and string
        /// values get no empty-string fallback, so a missing column throws and a null value stays
        /// null.
        /// </summary>
        private List<Model.getMarginEmailDetails> GetMarginEmailDetails(DataTable TL)
        {
            List<Model.getMarginEmailDetails> resultList = null;
            try
            {
                resultList = (from DataRow row in TL.Rows
                              select new Model.getMarginEmailDetails()
                              {
                                  DTRANDT = bllBase.DateTime(row["DTRANDT"]),
                                  CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                                  CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                                  CFILENAME = bllBase.String(row["CFILENAME"], true),
                                  CEMAIL = bllBase.String(row["CEMAIL"], true),
                                  NSTATUS = bllBase.Double(row["NSTATUS"]),
                                  NERRORCODE = bllBase.Double(row["NERRORCODE"]),
                                  CERRDESC = bllBase.String(row["CERRDESC"], true),
                                  CSENDER = bllBase.String(row["CSENDER"], true),
                                  CUSER = bllBase.String(row["CUSER"], true),
                                  DEMAILSENDDATE = bllBase.DateTime(row["DEMAILSENDDATE"]),
                                  NBONUSSTATUS = bllBase.Double(row["NBONUSSTATUS"]),
                                  CSUBJECT = bllBase.String(row["CSUBJECT"], true),
                                  CRESEND = bllBase.String(row["CRESEND"], true),
                                  CDIGITALSIGNATURE = bllBase.String(row["CDIGITALSIGNATURE"], true),
                                  CATTACHMENT1 = bllBase.String(row["CATTACHMENT1"], true),
                              }).ToList();
            }
            finally
            {
                // Disposes the caller's table in every case.
                DisposeDataTable(ref TL);
            }
            return resultList;
        }

        /// <summary>
        /// Prints a margin declaration from a saved XML dataset through DosMarginDeclaration.Ledger
        /// and zips the output file. If the dataset file is missing, PrintBody receives an empty
        /// DataSet.
        /// </summary>
        public Model.clsZipFile GetMarginDosDeclaration(string tcDatasetFilenm, string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, DateTime tdTransactionDate, int tnCustomFormat, int tnHairCutApply, int tnPOA_Value, int tnPPOA_Value, int tnExposureMargin_Value, int tnMasterAsAddition, string tcOutputFormat, int tnSortingOrder, string tcSpecialMessage, int tnLatestCirculars, out string p_OutputType)
        {
            DataSet loDataSet = new DataSet();
            if (File.Exists(tcDatasetFilenm))
            {
                loDataSet.ReadXml(tcDatasetFilenm);

                // Renaming happens only when the main table still has client_short_name. The
                // column is then renamed in every listed table to CCLIENTCODE and CCLIENTNAME, so
                // the print code sees one naming scheme. Each listed table and column must exist,
                // otherwise the indexer returns null and the rename throws.
                if (loDataSet.Tables["getMarginExeContract"].Columns.Contains("client_short_name"))
                {
                    loDataSet.Tables["getMarginExeContract"].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables["getMarginExeContract"].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables["getMarginExeContractBounced"].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables["getMarginExeContractBounced"].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables["getMarginExeDDMFDA"].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables["getMarginExeDDMFDADuplicate"].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables["getMarginExeDDMFDADuplicate"].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables["getMarginExeInstitutional"].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502160)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502160)].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502183)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502216)].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502216)].Columns["CCLIENTNAME"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502239)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502239)].Columns[Reports.StringTable.Get(502268)].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502295)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502318)].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502318)].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502345)].Columns["client_short_name"].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502345)].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502372)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502372)].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                    loDataSet.Tables[Reports.StringTable.Get(502393)].Columns[Reports.StringTable.Get(502110)].ColumnName = "CCLIENTCODE";
                    loDataSet.Tables[Reports.StringTable.Get(502393)].Columns["cclientname"].ColumnName = "CCLIENTNAME";
                }
            }

            p_OutputType = "";

            string lcCompanyDetails = "";
            bllContracts BLoContract = new bllContracts(CurrUserObj);
            BLoContract.GetContractLogo(CurrUserObj.FirmNumber, CurrUserObj.FinancialYear, out lcCompanyDetails);

            DosMarginDeclaration.Ledger marginDeclarationObj = new DosMarginDeclaration.Ledger(CurrUserObj);
            // File type 0 selects PDF, 1 selects XLS, and any other value, for example 2 or -1,
            // selects DOCX.
            marginDeclarationObj.tcReportselect = ((tnFileType == 0) ? "PDF" : ((tnFileType == 1) ? "XLS" : "DOCX"));
            // A blank tcfilename falls back to the session file name; ".txt" is always appended,
            // so "MARG" becomes "MARG.txt".
            marginDeclarationObj.tcOutputfile = (string.IsNullOrWhiteSpace(tcfilename) ? bllBase.getFileName() : tcfilename) + ".txt";
            marginDeclarationObj.tnTotcopies = tncopies;
            // Always forced to 0 here, whatever the caller's options.
            marginDeclarationObj.tnEntireexchange = 0;
            marginDeclarationObj.gcFinancialyear = CurrUserObj.FinancialYear;
            marginDeclarationObj.gcFirmname = CurrUserObj.CompanyName;
            marginDeclarationObj.tdTransactionDate = tdTransactionDate;
            marginDeclarationObj.tnCustomFormat = tnCustomFormat;
            marginDeclarationObj.tnHairCutApply = tnHairCutApply;
            marginDeclarationObj.tnPOA_Value = tnPOA_Value;
            marginDeclarationObj.tnPPOA_Value = tnPPOA_Value;
            marginDeclarationObj.tnExposureMargin_Value = tnExposureMargin_Value;
            marginDeclarationObj.tnMasterAsAddition = tnMasterAsAddition;
            marginDeclarationObj.tcOutputFormat = tcOutputFormat;
            marginDeclarationObj.tnSortingOrder = tnSortingOrder;
            marginDeclarationObj.lcCompanyDetails = lcCompanyDetails;
            marginDeclarationObj.tcSpecialMessage = tcSpecialMessage;
            marginDeclarationObj.tnLatestCircular = tnLatestCirculars;

            #region "Print Body"
            // Must run before the dataset is disposed below, since the printer reads the loaded
            // tables.
            marginDeclarationObj.PrintBody(loDataSet);
            #endregion

            #region "Print Document"
            DisposeDataSet(ref loDataSet);
            #endregion

            // Zips the file named by tcOutputfile as set above.
            Model.clsZipFile objLDZipFile = ServerZip.fnZipData(marginDeclarationObj.tcOutputfile);
            return objLDZipFile;
        }


    }
}
