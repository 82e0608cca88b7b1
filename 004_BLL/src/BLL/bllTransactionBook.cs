/*
 * Builds a cash-equivalent balance export and returns it as a compressed zip, choosing a path by
 * matching the option string against StringTable entries. Some options query the data layer
 * directly or reload a saved XML file and add one column from a generated text file. Another
 * option has the data layer write the export, then either sends member-PAN files through a
 * beneficiary-holding API call under numbered names or zips the listed files. The default path
 * runs one balance task and one summary task per day in parallel, merges the results, serializes
 * them in chunks and writes XML on a background worker.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// User context handed to every data-layer and beneficiary-holding object created in this
        /// class.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Given a new instance right before each data-layer call, so no call reuses one made
        /// earlier.
        /// </summary>
        private DAL.dalTransactionBook transactionBookDal;
        public bllTransactionBook(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// XMLFileName and ExpFileName are outputs naming the generated files. The option matching
        /// entry 505879 or 505924 always returns null and reports its result only through
        /// ExpFileName and the files it writes; every other path returns the zip from
        /// Compressor.Execute.
        /// </summary>
        public Model.clsZipFile getCashEquivalentBalance(DateTime tdStartdate, DateTime tdEnddate, int tnMargin,
             int tnCustodian, out string XMLFileName, out string ExpFileName, int tnNewformat, int tnSummaryfile, string tcCommodityfirmnumber,
             int tnExcludepro, string tcOption, int tnIncludefdrandepi, int tnOnlcommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors,
             int tnEPN80,int tnExcludedvptrades, int tnIncludeMTFcashmargin)
        {
            // Out parameters must be set on every path, so both start empty until a branch assigns
            // them.
            XMLFileName = "";
            ExpFileName = "";
            List<Model.ListContainer> arrFinalzip = new List<Model.ListContainer>();
            // Whole days between the dates; start on the 1st and end on the 3rd gives 2, and the
            // loops below run i = 0..2, covering three dates. If the end date is before the start
            // date the result is negative and those loops do not run.
            int totaldays = Convert.ToInt32((tdEnddate- tdStartdate).Days);
            // These two tables start empty; they are either replaced by a data-layer result or
            // filled by merging per-day results, and the same references go into the job context.
            DataTable BalanceTable = new DataTable();
            DataTable BalanceSummaryTable = new DataTable();

            try
            {
                if (tcOption == StringTable.Get(505739))
                {
                    XMLFileName = bllBase.getFileName();
                    // Runs the summary query for categories 2 through 5, passing i as the category
                    // argument, so each pass adds one zip entry and one XML file.
                    for (int i = 2; i <= 5; i++)
                    {
                        
                        transactionBookDal = new dalTransactionBook(CurrUserObj);
                        BalanceSummaryTable = transactionBookDal.CashequivalentSummary(tdStartdate, tnMargin,
                        tnCustodian, tnExcludepro, i, tnIncludefdrandepi, tcCommodityfirmnumber,tnGrossDebtorsCreditors,
                        tnEPN80,tnExcludedvptrades);

                        // Summary rows carry today's date and an empty third argument.
                        List<Model.CashEquivalentBalance> arr = FillCashEquivalentBalance(BalanceSummaryTable, DateTime.Today, "");
                        arrFinalzip.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(arr, "") });

                        // The loop index is prefixed to the shared file name, giving four separate
                        // XML files.
                        XmlFileWriter.DataTableToXml(BalanceSummaryTable, i + StringTable.Get(31326) + XMLFileName, true);
                    }
                    // Returns at once, so the per-day block below never runs for this option.
                    return Compressor.Execute(arrFinalzip, true, false, "");
                }
                else if (tcOption == StringTable.Get(505780))
                {
                    // Has no return of its own: it skips the later branches and the per-day block
                    // guarded below, and reaches the final Execute call.
                    XMLFileName = bllBase.getFileName();
                    transactionBookDal = new dalTransactionBook(CurrUserObj);
                    BalanceTable = transactionBookDal.Cashequivalentsebimtfzoom(tdStartdate);

                    List<Model.Cashequivalentsebimtfzoom> arr = FillCashequivalentsebimtfzoom(BalanceTable);
                    arrFinalzip.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(arr, "") });

                    XmlFileWriter.DataTableToXml(BalanceTable, XMLFileName, true);
                }
                else if (tcOption.Contains(StringTable.Get(505831)))
                {
                    // Strips the marker and the suffix from entry 14615, then appends that suffix
                    // once, so the name ends with it whether or not the option already had it.
                    XMLFileName = tcOption.Replace(StringTable.Get(505831), "").Replace(StringTable.Get(14615), "") + StringTable.Get(14615);
                    // Throws when the name has a directory part, so the reads below only combine a
                    // bare name with the download path.
                    EnsurePlainFileName(XMLFileName);
                    DataTable dsFinalLogicData = new DataTable();
                    DataTable dtUccData = new DataTable();

                    // The UCC table is read only when the summary flag is 1; otherwise it is
                    // passed on empty.
                    if (tnSummaryfile == 1)
                    {
                        dtUccData.ReadXml(bllBase.getDownloadPath("", false) + StringTable.Get(505870) + XMLFileName);
                    }
                    dsFinalLogicData.ReadXml(bllBase.getDownloadPath("", false) + XMLFileName);
                    var arrcshdata = AddColumntodataRowwise(dsFinalLogicData, tdEnddate, dtUccData);
                    // The string returned above is a path; swapping one StringTable fragment for
                    // another gives the file that is read line by line next.
                    var datanew = arrcshdata.Replace(StringTable.Get(35049), StringTable.Get(467748));

                    var arrCSH = File.ReadLines(datanew);
                    var columnToAdd = dsFinalLogicData.Columns.Add(StringTable.Get(12143), typeof(string));
                    int rowcount = 0;
                    foreach (var arrCSHtemp in arrCSH)
                    {
                        if (rowcount != 0 && rowcount <= dsFinalLogicData.Rows.Count)
                        {
                            var col = arrCSHtemp.Split(',');
                            dsFinalLogicData.Rows[rowcount - 1][StringTable.Get(12143)] = col[col.Length - 1];
                        }
                        rowcount++;
                    }
                    List<Model.CashEquivalentBalance> listCashEquivalantBalance = FillCashEquivalentBalance(dsFinalLogicData, DateTime.Today, "");
                    arrFinalzip.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(listCashEquivalantBalance, "") });
                    return Compressor.Execute(arrFinalzip, true, false, "");
                }
                else if (tcOption.Contains(StringTable.Get(505879)) || tcOption.Contains(StringTable.Get(505924)))
                {
                    // Both markers are removed but no suffix is added; the suffix is appended only
                    // where the summary path is built.
                    XMLFileName = tcOption.Replace(StringTable.Get(505879), "").Replace(StringTable.Get(505924), "");
                    EnsurePlainFileName(XMLFileName);
                    DataTable dtUcccData = new DataTable();
                    DataTable dsSummaryData = new DataTable();
                    string strSummaryFilePath = string.Empty;

                    // When the flag is not 1, the data layer gets an empty summary path.
                    if (tnSummaryfile == 1)
                        strSummaryFilePath = bllBase.getDownloadPath("", false) + StringTable.Get(505870) + XMLFileName + StringTable.Get(14615);

                    transactionBookDal = new dalTransactionBook(CurrUserObj);

                    // The data layer sets ExpFileName and the UCC table through out parameters;
                    // the returned path is not used after this.
                    string arrExportFilePath = transactionBookDal.getExportCashequivalent(
                                bllBase.getDownloadPath("",false), XMLFileName, tdEnddate, out ExpFileName, out dtUcccData,
                                strSummaryFilePath,tnOnlcommodityclients, tcExchangeOperation, tnGrossDebtorsCreditors);

                    // If Data exists in file then continue
                    // else retunr with null data
                    if (dtUcccData != null && dtUcccData.Rows.Count > 0)
                    {
                        // For the second marker the export is sent to the API instead of being
                        // zipped.
                        if (tcOption.Contains(StringTable.Get(505924)))
                        {
                            string MemberPan = new bllBeneficiaryHolding(CurrUserObj).getMemberPAN();
                            int loopCount = 1;
                            // Names are download path + PAN + fragment + end date + separator +
                            // two-digit counter + extension; loopCount 1 gives "01".
                            string oldMemberPanFileName = bllBase.getDownloadPath("", false) +
                                MemberPan + StringTable.Get(505969) + tdEnddate.ToString(StringTable.Get(231191)) + StringTable.Get(31326) + loopCount.ToString().PadLeft(2, '0') + StringTable.Get(35049);

                            while (true)
                            {
                                string currentMemberPanFileName = bllBase.getDownloadPath("", false) +
                                    MemberPan + StringTable.Get(505969) + tdEnddate.ToString(StringTable.Get(231191)) + StringTable.Get(31326) + loopCount.ToString().PadLeft(2, '0') + StringTable.Get(35049);
                                // After a failed attempt the first file is copied to the next
                                // counter name, for example 01 to 02, and that copy is sent.
                                if (loopCount != 1)
                                    File.Copy(oldMemberPanFileName, currentMemberPanFileName);

                                // If the file under the current name is missing, the loop ends
                                // without sending anything.
                                if (!File.Exists(currentMemberPanFileName))
                                    break;
                                try
                                {
                                    // A call that does not throw ends the loop.
                                    new bllBeneficiaryHolding(CurrUserObj).getBSEApiCall(currentMemberPanFileName, tdEnddate, StringTable.Get(505978));
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    // Every failure is logged before deciding whether to retry.
                                    bllBase.WriteLog(StringTable.Get(506027), ex.Message + StringTable.Get(31481) + ex.StackTrace, StringTable.Get(14588), true, true);

                                    // Only errors whose message contains entry 506046 move on to
                                    // the next counter; any other error is rethrown.
                                    if (ex.Message.Contains(StringTable.Get(506046)))
                                    {
                                        loopCount++;
                                        continue;
                                    }
                                    else
                                    {
                                        throw ex;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Collects file paths from the UCC table column whose name cLog.des
                            // returns for "T", and zips them under a newly generated name.
                            string[] arrExportFilepath = dtUcccData.AsEnumerable().Select(row => row.Field<string>(cLog.des("T"))).ToArray();
                            ExpFileName = bllBase.getFileName();
                            Compressor.createZip(ExpFileName, arrExportFilepath);
                            // The caller receives the zip's base name joined to the fragment from
                            // entry 40848, not the name the zip was created with.
                            ExpFileName = Path.GetFileNameWithoutExtension(ExpFileName) + StringTable.Get(40848);
                        }
                    }
                    // Null is returned whether or not any rows were found.
                    return null;
                }
                // Reached only by the entry 505780 option or by an option that matched no branch;
                // this check excludes the former.
                if (tcOption != StringTable.Get(505780))
                {
                    // Parallel lists indexed by day offset: index i holds one date and the two
                    // data sets its tasks fill.
                    List<DateTime> Dates = new List<DateTime>();
                    List<DataSet> BalanceSets = new List<DataSet>();
                    List<DataSet> SummarySets = new List<DataSet>();
                    List<Task> t1 = new List<Task>();
                    List<Task> t2 = new List<Task>();

                    //Dates & BalanceSets are created to add dates between tdStartdate & tdEnddate
                    //to perform for each date
                    for (int i = 0; i <= totaldays; i++)
                    {
                        Dates.Add(tdStartdate.AddDays(i));
                        BalanceSets.Add(new DataSet());
                        SummarySets.Add(new DataSet());
                    }
                    bllBase.WriteLog(StringTable.Get(506184), StringTable.Get(506197) + DateTime.Now.ToString(), StringTable.Get(14588), true, true);
                    // The job holds the shared lists and every filter, so each task needs only its
                    // day index to find its date and output sets.
                    var job = new BalanceExportJob { Dates = Dates, BalanceSets = BalanceSets, SummarySets = SummarySets, Context = new ExportScope { PeriodCount = totaldays, Export = new CashEquivalentRequest { BaseDate = tdStartdate, Owner = this, FilterCodeOne = tnMargin, FilterCodeTwo = tnCustodian, FilterCodeThree = tnNewformat, FilterText = tcCommodityfirmnumber, ExportMode = tnSummaryfile, FilterCodeFour = tnExcludepro, FilterCodeFive = tnIncludefdrandepi, FilterCodeSix = tnOnlcommodityclients, FilterName = tcExchangeOperation, FilterCodeSeven = tnGrossDebtorsCreditors, FilterCodeEight = tnEPN80, FilterCodeNine = tnExcludedvptrades, FilterCodeTen = tnIncludeMTFcashmargin, BalanceTable = BalanceTable, BalanceSummaryTable = BalanceSummaryTable } } };
                    // Code to run as many as date for which we need to run the report
                    for (int i = 0; i <= totaldays; i++)
                    {
                        // Index i is passed as task state; all balance tasks start before the
                        // summary tasks, and both groups run at once.
                        t1.Add(Task.Factory.StartNew(job.ComputeBalance, i));
                    }
                    for (int i = 0; i <= totaldays; i++)
                    {
                        t2.Add(Task.Factory.StartNew(job.ComputeSummary, i));
                    }

                    try
                    {
                        // WaitAll throws AggregateException if any task faulted, and only after
                        // the group has finished.
                        Task.WaitAll(t1.ToArray());
                        Task.WaitAll(t2.ToArray());
                    }
                    catch (AggregateException ex)
                    {
                        string errorMsg = string.Empty;
                        // Joins each inner exception's message and stack trace, then logs and
                        // rethrows them as one exception.
                        foreach (Exception innerEx in ex.InnerExceptions)
                        {
                            errorMsg = errorMsg + innerEx.Message + StringTable.Get(8730) + innerEx.StackTrace;
                        }
                        bllBase.WriteLog(StringTable.Get(506184), StringTable.Get(506214) + errorMsg + DateTime.Now.ToString(), StringTable.Get(14588), true, true);

                        throw new Exception(errorMsg);
                    }
                    bllBase.WriteLog(StringTable.Get(506184), StringTable.Get(506229) + DateTime.Now.ToString(), StringTable.Get(14588), true, true);

                    // When the commodity-clients flag is 1, parts 0, 1 and 2 of the
                    // semicolon-separated text label the first, second and third tables; "A;B;C"
                    // gives A, B and C.
                    string[] strarr = tcExchangeOperation.Split(';');
                    string strUCC = tnOnlcommodityclients == 1 ? strarr[0] : "";

                    // Collect the second and third tables across all days for the background XML
                    // writer.
                    DataTable DetailTable = new DataTable();
                    DataTable ClientTable = new DataTable();

                    for (int cnt = 0; cnt <= totaldays; cnt++)
                    {
                        if (BalanceSets[cnt] != null)
                        {
                            // Merging into the tables that were given to the job context makes the
                            // combined rows visible to the job's XML writer.
                            BalanceTable.Merge(BalanceSets[cnt].Tables[0]);
                            BalanceSummaryTable.Merge(SummarySets[cnt].Tables[0]);
                            // Each day's rows are converted with that day's date, and the chunk
                            // size passed is 50000.
                            List<Model.CashEquivalentBalance> listCashEquivalantBalance1 = FillCashEquivalentBalance(BalanceSets[cnt].Tables[0], Dates[cnt], strUCC);
                            List<List<Model.CashEquivalentBalance>> chunkCashEquivalentBalance1 = Compressor.SplitIntoChunks(listCashEquivalantBalance1, 50000);
                            List<Model.clsZipFile> finalCashEquivalentBalance1 = Compressor.SerializeLargeData(ref chunkCashEquivalentBalance1, StringTable.Get(217042), true);
                            arrFinalzip.Add(new Model.ListContainer() { ListItem = Compressor.ExeByte(finalCashEquivalentBalance1, "") });

                            // Extra tables are used only when the flag is 1 and the day's data set
                            // actually returned them.
                            if (tnOnlcommodityclients == 1 && BalanceSets[cnt].Tables.Count > 1)
                            {
 
                                DetailTable.Merge(BalanceSets[cnt].Tables[1]);

                                List<Model.CashEquivalentBalance> listCashEquivalantBalance2 = FillCashEquivalentBalance(BalanceSets[cnt].Tables[1], Dates[cnt], strarr[1]);
                                List<List<Model.CashEquivalentBalance>> chunkCashEquivalentBalance2 = Compressor.SplitIntoChunks(listCashEquivalantBalance2, 50000);
                                List<Model.clsZipFile> finalCashEquivalentBalance2 = Compressor.SerializeLargeData(ref chunkCashEquivalentBalance2, StringTable.Get(217042), true);
                                arrFinalzip.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(finalCashEquivalentBalance2, "") });
                            }

                            if (tnOnlcommodityclients == 1 && BalanceSets[cnt].Tables.Count > 2)
                            {
                                    ClientTable.Merge(BalanceSets[cnt].Tables[2]);

                                List<Model.CashEquivalentBalance> listCashEquivalantBalance3 = FillCashEquivalentBalance(BalanceSets[cnt].Tables[2], Dates[cnt], strarr[2]);
                                List<List<Model.CashEquivalentBalance>> chunkCashEquivalentBalance3 = Compressor.SplitIntoChunks(listCashEquivalantBalance3, 50000);
                                List<Model.clsZipFile> finalCashEquivalentBalance3 = Compressor.SerializeLargeData(ref chunkCashEquivalentBalance3, StringTable.Get(217042), true);
                                arrFinalzip.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(finalCashEquivalentBalance3, "") });
                            }
                        }
                    }

                    // Summary rows are added once, after all days, dated today.
                    if (BalanceSummaryTable != null && BalanceSummaryTable.Rows.Count > 0)
                    {
                        List<Model.CashEquivalentBalance> listCashEquivalantBalance = FillCashEquivalentBalance(BalanceSummaryTable, DateTime.Today, "");
                        List<List<Model.CashEquivalentBalance>> chunkCashEquivalentBalance = Compressor.SplitIntoChunks(listCashEquivalantBalance, 50000);
                        List<Model.clsZipFile> finalCashEquivalentBalance = Compressor.SerializeLargeData(ref chunkCashEquivalentBalance, StringTable.Get(217042), true);
                        arrFinalzip.Add(new Model.ListContainer { ListItem = Compressor.ExeByte(finalCashEquivalentBalance, "") });
                    }
                    // The same generated name goes to XMLFileName and to the job, so the caller
                    // can find the files the worker writes.
                    string FileKey = XMLFileName = bllBase.getFileName();

                    BackgroundWorker bw1 = new BackgroundWorker();
                    // These fields must be set before RunWorkerAsync, because WriteXmlFiles runs
                    // on another thread.
                    job.FileKey = FileKey; job.DetailTable = DetailTable; job.ClientTable = ClientTable;
                    bw1.DoWork += job.WriteXmlFiles;
                    // Nothing waits for the worker, so XML files may still be in progress after
                    // the zip is returned.
                    bw1.RunWorkerAsync();
                }
                
                // Return point for the entry 505780 option and for the per-day path.
                return Compressor.Execute(arrFinalzip, true, false, "");
            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after every return and every exception, so each call ends by disposing this
                // object.
                Dispose();
            }
        }

        /// <summary>
        /// Returns entry 506242 joined to the firm number when oplogic equals entry 9230, and entry
        /// 506255 otherwise.
        /// </summary>
        private string ComposeOutputName(string oplogic, string curargument, string tcCommodityfirmnumberlis1)
        {
            if (oplogic == StringTable.Get(9230))
            {
                return StringTable.Get(506242) + tcCommodityfirmnumberlis1;
            }
            else
            {
                return StringTable.Get(506255);
            }

        }

        private string ConvertVal(Object lcVal)
        {
            // The dynamic cast makes Convert.ToString pick its overload from the value's runtime
            // type instead of the object overload.
            return Convert.ToString((dynamic)lcVal);
        }

        private static void EnsurePlainFileName(string fileName)
        {
            // Null or empty names pass; "dir/a.xml" throws because GetFileName gives "a.xml",
            // while "a.xml" passes.
            if (!string.IsNullOrEmpty(fileName) && Path.GetFileName(fileName) != fileName)
                throw new ArgumentException("Invalid file name.");
        }
    }


}
