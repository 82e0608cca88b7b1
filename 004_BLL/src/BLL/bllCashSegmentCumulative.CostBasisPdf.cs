/*
 * Builds cash segment cost basis output from tables returned by DAL.dalCashSegmentCumulative in
 * four forms: a compressed result, a raw table, lists of Model.CashSegmentCostPriceSC for PDF
 * reports, and paths to XML files. Each method that queries first stores a new DAL object in the
 * shared cashSegmentDal field, and every method calls ReleaseDal in its finally block, so the
 * field is released on success and on failure. Rows become model objects through
 * FillCashSegmentCostPrice or FillCashSegmentCostPrice40. With no client filter, the report method
 * splits the work across nine tasks that share one CostBasisRequest. The file path method without
 * a client filter runs one query per starting letter and writes each result to its own file.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;

namespace BLL
{
	public partial class bllCashSegmentCumulative : DummyBllDisposable
	{
		/// <summary>
		/// Queries the cost basis once with access mode 1 and keeps a schema-bearing XML copy of
		/// the raw table in the download folder. It then converts the rows and compresses the
		/// result, so callers get a zip model rather than the table.
		/// </summary>
		public Model.clsZipFile getCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, int tnShowpendingtrades)
		{
			DataTable dtOutputFromBefore = new DataTable();
			try
			{
				cashSegmentDal = new DAL.dalCashSegmentCumulative(this.CurrUserObj);
                dtOutputFromBefore = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate, tcProductfilter, tnShowpendingtrades, 1);
				// The table is renamed and its columns swapped before the XML write, so the saved
				// copy shows the swapped column names. Each call writes a fresh file whose name
				// comes from bllBase.getFileName.
				dtOutputFromBefore.TableName = "Table";
				this.SwapColumnNames(ref dtOutputFromBefore);
				dtOutputFromBefore.WriteXml(bllBase.getDownloadPath("", false) + "//CashSegmentCostBasis_Out" + bllBase.getFileName() + ".xml", XmlWriteMode.WriteSchema);
				// Angle selection 40 or 4000 uses the separate FillCashSegmentCostPrice40
				// conversion. Any other value uses the default conversion.
				if (tnAngleselection == 40 || tnAngleselection == 4000)
				{
					return Compressor.Execute(this.FillCashSegmentCostPrice40(dtOutputFromBefore), true, false, "");
				}
				return Compressor.Execute(this.FillCashSegmentCostPrice(dtOutputFromBefore), true, false, "");
			}
			catch (Exception ex)
			{
				// Rethrowing with "throw ex" resets the stack trace to this frame.
				throw ex;
			}
			finally
			{
				// Runs after the return value is computed or an exception is thrown, so the DAL
				// created above is released on every path.
				this.ReleaseDal();
			}
		}

        /// <summary>
        /// Returns the raw cost basis table for a date range without writing any file or converting
        /// rows. Only dates, angle selection, client and firm filters and the access mode come from
        /// the caller; the other query arguments are fixed.
        /// </summary>
        public DataTable getWAGlobalProfitLoss(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcFirmFilter, int nAccessFrom = 1)
        {
            // Captured once and passed as the market date argument, so the query uses the moment
            // of the call.
            DateTime dateTime = DateTime.Now;
            DataTable dtOutputFromBefore = new DataTable();
            try
            {
                cashSegmentDal = new DAL.dalCashSegmentCumulative(this.CurrUserObj);
                // The fixed 1 and 9999999 fill the start and end settlement slots, which asks for
                // the widest settlement range this call allows. Market history 0 and show pending
                // trades 0 are also fixed.
                dtOutputFromBefore = cashSegmentDal.getCashSegmentCostBasis(1, "", 1, "", 1, 9999999, tdStartdate, tdEnddate, 0, tnAngleselection, 0, "G", tcClientfilter, "", "", tcFirmFilter, 0, dateTime, "", 0, nAccessFrom);
                dtOutputFromBefore.TableName = "Table";
                return dtOutputFromBefore;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }
        /// <summary>
        /// Returns cost basis rows as model objects for a PDF report. A non-blank client filter
        /// triggers one direct query, and a blank filter runs nine parallel tasks whose tables are
        /// converted in index order.
        /// </summary>
        public List<Model.CashSegmentCostPriceSC> getCashSegmentCostBasisReportPDF(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, int EntireClients, string FileExt, string OptType, string tcProductfilter, int tnShowpendingtrades)
        {
            // The loops below run from 0 through sizeOfQueue inclusive, so a value of 8 gives nine
            // tables and nine tasks.
            int sizeOfQueue = 8;
            // The request carries the query parameters under its own field names, plus Owner, so
            // tasks running ComputeCostBasis can reach this object and the same settings.
            CostBasisRequest request = new CostBasisRequest();
            request.Owner = this;
            request.CompanyId = tnEntireExchange;
            request.ClientCode = tcEXchangeCode;
            request.SegmentId = tnEntirebooktype;
            request.TermCode = tcBooktypeCode;
            request.BookTypeId = tnStartsettlement;
            request.ExchangeId = tnEndsettlement;
            request.FromDate = tdStartdate;
            request.ToDate = tdEnddate;
            request.PeriodStart = tnIgnorefirmnumber;
            request.PeriodEnd = tnAngleselection;
            request.ProductId = tnDatasessionid;
            request.DealerCode = tcBackend;
            request.FamilyCode = tcClientfilter;
            request.SettlementCode = tchavingfilter;
            request.PortfolioType = tcFirmFilter;
            request.LedgerId = tnMarkethistory;
            request.OpeningDate = tdMarketdate;
            request.RemarksText = tcProductfilter;
            request.ExtraFlag = tnShowpendingtrades;
            request.ResultTables = new List<DataTable>();
            // lstDataTable is the same list object as request.ResultTables, so tables the tasks
            // place there are the ones read back after WaitAll.
            List<DataTable> lstDataTable = request.ResultTables;
            List<Model.CashSegmentCostPriceSC> lstCLSC = new List<Model.CashSegmentCostPriceSC>();
            try
            {
                // Pre-filling nine empty tables makes indexes 0 to 8 valid before any task or the
                // direct query assigns into them; an indexed assignment on a shorter list would
                // throw.
                for (int j = 0; j <= sizeOfQueue; j++)
                {
                    lstDataTable.Add(new DataTable());
                }

                if (!string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    cashSegmentDal = new DAL.dalCashSegmentCumulative(this.CurrUserObj);
                    // With a client filter only slot 0 is filled and converted. The substring
                    // argument is forced to an empty string and access mode to 1.
                    lstDataTable[0] = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, "", tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate, tcProductfilter, tnShowpendingtrades, 1);
                    lstCLSC.AddRange(this.FillCashSegmentCostPrice(lstDataTable[0]));

                }
                else
                {
                    XmlFileWriter.FileWrite("JalvotiaDMApi/BLL/logFile.txt", DateTime.Now.ToString() + "----------------------What exactly the system is going to do----------------------");
                    List<Task> lstQueue = new List<Task>();
                    for (int k = 0; k <= sizeOfQueue; k++)
                    {
                        // Each task receives its index k, 0 to 8, as the state object handed to
                        // ComputeCostBasis. The shared request is how the tasks find their inputs
                        // and result list.
                        lstQueue.Add(Task.Factory.StartNew(new Action<object>(request.ComputeCostBasis), k));
                    }
                    try
                    {
                        // WaitAll blocks until every task has finished, even when some fail, and
                        // then raises a single AggregateException that holds all the failures.
                        Task.WaitAll(lstQueue.ToArray<Task>());
                    }
                    catch (AggregateException aEx)
                    {
                        // The message and stack trace of every inner exception are joined into one
                        // string, so the thrown exception reports all failed tasks at once.
                        string errorMsg = string.Empty;
                        foreach (var exception in aEx.InnerExceptions)
                        {
                            errorMsg += exception.Message + System.Environment.NewLine + exception.StackTrace;
                        }
                        throw new Exception(errorMsg);
                    }
                    XmlFileWriter.FileWrite("JalvotiaDMApi/BLL/logFile.txt", DateTime.Now.ToString() + "------------------Queue processing has been completed------------------");
                    // Conversion starts only after all tasks are done, and results are appended in
                    // slot order 0 to 8, so the output order follows the slot index rather than
                    // task finish time.
                    for (int i = 0; i <= sizeOfQueue; i++)
                    {
                        lstCLSC.AddRange(this.FillCashSegmentCostPrice(lstDataTable[i]));
                    }
                }
                XmlFileWriter.FileWrite("JalvotiaDMApi/BLL/logFile.txt", DateTime.Now.ToString() + "------------------Proceed to get Grouping------------------");
                return lstCLSC;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.ReleaseDal();
            }
        }

        /// <summary>
        /// Returns paths to XML or zip output instead of the data. A client filter gives one
        /// uniquely named file. Otherwise an existing alphabetical zip or marker file is reused,
        /// and failing both, the method writes one file per starting letter.
        /// </summary>
        public List<string> getShortLongDataPDF(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, int EntireClients, string FileExt, string OptType, string tcProductfilter, int tnShowpendingtrades)
        {
            DataTable dtOutputFromBefore = new DataTable();
            List<string> lstPath = new List<string>();
            try
            {
                if (!string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                    dtOutputFromBefore = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, "", tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate, tcProductfilter, tnShowpendingtrades, 1);
                    // Only this single-client branch swaps column names; the per-letter files
                    // below are written with the table as the DAL returns it.
                    dtOutputFromBefore.TableName = "TableFromDT";
                    this.SwapColumnNames(ref dtOutputFromBefore);

                    // Each single-client output gets its own name, so calls do not overwrite one
                    // another.
                    string sFileName = string.Format("cashSegmentCostBasis_single_Out{0}.xml", new object[] { Guid.NewGuid().ToString() });
                    string sFilePath = bllBase.getDownloadPath("", false) + sFileName;
                    dtOutputFromBefore.WriteXml(sFilePath, XmlWriteMode.WriteSchema);
                    lstPath.Add(sFilePath);
                }
                else
                {
                    // When the alphabetical zip already exists, its path is the only one returned
                    // and no query runs.
                    if (File.Exists(bllBase.getDownloadPath("", false) + "cashSegmentCostBasis_Out_alphabetical.zip"))
                    {
                        lstPath.Add(bllBase.getDownloadPath("", false) + "cashSegmentCostBasis_Out_alphabetical.zip");
                        return lstPath;
                    }
                    else if (File.Exists(bllBase.getDownloadPath("", false) + "cashSegmentCostBasis_single_Out147898.xml")) 
                    {
                        // Checks the fixed names cashSegmentCostBasis_Out_0 through _Out_26 and
                        // returns only those that exist, with no query.
                        for (int i = 0; i <= 26; i++)
                        {
                            if (File.Exists(bllBase.getDownloadPath("", false) + "cashSegmentCostBasis_Out_" + i.ToString() + ".xml"))
                                lstPath.Add(bllBase.getDownloadPath("", false) + "cashSegmentCostBasis_Out_" + i.ToString() + ".xml");
                        }
                        return lstPath;
                    }
                    else
                    {
                        // One GUID is shared by every file of this run, so files from one call
                        // share a suffix and differ only by index.
                        string guId = Guid.NewGuid().ToString();
                        XmlFileWriter.FileWrite("JalvotiaDMApi/BLL/logFile.txt", DateTime.Now.ToString() + "----------------------What exactly the system is going to do----------------------");
                        List<Task> lstQueue = new List<Task>();
                        string sNameFilter = "";
                        // Codes 65 through 90 cast to the characters A through Z and form one name
                        // filter each; code 91 takes the "%" filter instead. The loop therefore
                        // runs 27 times.
                        int code = 65;
                        int k = 0;
                        while (code < 92)
                        {
                            try
                            {
                                code = Convert.ToInt32(code);
                                if (code == 91)
                                    sNameFilter = "%";
                                else
                                    sNameFilter = "'" + ((char)code).ToString() + "%";
                                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                                // Each pass uses getCashSegmentCostBasisDB with the letter filter
                                // in the substring slot, so each file holds only the rows that
                                // filter matches.
                                dtOutputFromBefore = cashSegmentDal.getCashSegmentCostBasisDB(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, sNameFilter, tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate, tcProductfilter, tnShowpendingtrades, 1);
                                dtOutputFromBefore.TableName = "Table1";

                                // The index k, not the letter, names the file, for example
                                // cashSegmentCostBasis_Out_0 followed by the GUID for the first
                                // successful pass.
                                string sFileName = string.Format("cashSegmentCostBasis_Out_{0}{1}.xml", new object[]
                                {
                             k,
                             guId
                                });
                                string sFilePath = bllBase.getDownloadPath("", false) + sFileName;
                                dtOutputFromBefore.WriteXml(sFilePath, XmlWriteMode.WriteSchema);

                                // Get Assigned To
                                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                                // A client list for the same letter filter and firm filter is
                                // saved next to each cost basis file.
                                DataTable assignedTo = cashSegmentDal.getClientListDB(20, "", sNameFilter, tcFirmFilter);
                                // The two replacements turn cashSegmentCostBasis_Out_0 plus the
                                // GUID plus .xml into the same name ending in _assignedTo with no
                                // extension, which is then passed to DataTableToXml.
                                XmlFileWriter.DataTableToXml(assignedTo, sFileName.Replace(".xml", "_assignedTo.xml").Replace(".xml", ""), true);
                                lstPath.Add(sFilePath);

                                // k advances only after both files are written, so the file
                                // indexes stay contiguous. If B fails, C is written with index 1.
                                k++;
                            }
                            catch (Exception ex)
                            {
                                // A failure for one letter is written to a text file in the
                                // download folder and does not stop the loop, so later letters are
                                // still processed.
                                System.IO.File.WriteAllText(string.Format("{0}//cashSegmentCostBasis_Out_{1}{2}.txt", new object[]
                                {
                             bllBase.getDownloadPath("", false),
                             Convert.ToChar(k),
                             bllBase.getFileName()
                                }), string.Format("{0}\n{1}", new object[]
                                {
                             Convert.ToChar(k),
                             ex.Message + System.Environment.NewLine + ex.StackTrace
                                }));
                            }
                            // code advances on success and on failure alike, so each filter is
                            // tried exactly once.
                            code++;
                        }

                        XmlFileWriter.FileWrite("JalvotiaDMApi/BLL/logFile.txt", DateTime.Now.ToString() + "------------------Proceed to get Grouping------------------");
                    }
                }
                return lstPath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.ReleaseDal();
            }
        }


        /// <summary>
        /// Queries once with the caller's nAccessFrom, unlike the report method above, which fixes
        /// it at 1, and returns the converted rows. The client filter is passed even when blank.
        /// </summary>
        public List<Model.CashSegmentCostPriceSC> getWACashSegmentCostBasisReportPDF(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, int EntireClients, string FileExt, string OptType, string tcProductfilter, int tnShowpendingtrades, int nAccessFrom = 1)
        {
            DataTable dtOutputFromBefore = new DataTable();
            List<Model.CashSegmentCostPriceSC> lstCLSC = new List<Model.CashSegmentCostPriceSC>();

            try
            {
                string sFileName = string.Format("cashSegmentCostBasis_Out_{0}_assignedTo.xml", tcClientfilter);
                cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                dtOutputFromBefore = cashSegmentDal.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, "", tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate, tcProductfilter, tnShowpendingtrades, nAccessFrom);

                // Only the default conversion is used here, whatever the angle selection.
                lstCLSC.AddRange(this.FillCashSegmentCostPrice(dtOutputFromBefore));
                return lstCLSC;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.ReleaseDal();
            }
        }
    }
}
