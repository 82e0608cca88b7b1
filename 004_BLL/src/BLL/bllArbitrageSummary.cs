/*
 * Builds arbitrage summary reports for the current user. Most public methods ask a DAL class for a
 * DataTable and then either map its rows into ArbitrageSummEntity lists that Compressor.Execute
 * packs into a clsZipFile, or write an XML or .prn print file that ServerZip.fnZipData zips. Each
 * method that uses dalArbitrageSummary creates it in the shared field at the start, and disposes
 * it and the table in finally, whether the call returns or throws. The row mappers differ in
 * strictness: FillAccounts tolerates missing columns, while the global and scrip-level mappers
 * read every column directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using DAL;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// Holds one user context and one DAL slot; the data methods use the slot one call at a time.
    /// </summary>
    public class bllArbitrageSummary : BllDisposable
    {
        #region "Class level variable"
        /// <summary>
        /// Only live during a call: created at the start of getArbitrageSummary,
        /// getDosArbitrageSmry and GlobalArbitrage, then disposed and cleared in their finally
        /// blocks, so two calls on one instance at the same time would share and dispose the same
        /// object.
        /// </summary>
        private DAL.dalArbitrageSummary objArbitrageSummaryDAL = null;
        /// <summary>
        /// Set once by the constructor and handed to every DAL and print object; CompanyName and
        /// FinancialYear are also read from it for report headers.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        #endregion "Class level variable"

        #region "Constructor"
        public bllArbitrageSummary(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Returns a one-element list whose FOPAYINDATE is the last traded date for futures pay-in
        /// relative to tdTransactiondate, compressed for the caller.
        /// </summary>
        public Model.clsZipFile GetDates(DateTime tdTransactiondate)
        {
            List<tblDates> lst = new List<tblDates>();
            var _pay = new DAL.dalLDClassLibrary(CurrUserObj).LastTradedDate(tdTransactiondate, PayInType.FuturesPayIn);
            lst.Add(new tblDates { FOPAYINDATE = _pay });
            return Compressor.Execute(lst);
        }
        /// <summary>
        /// Screen version of the arbitrage summary: the DAL query takes both the trading period and
        /// the profit period with their close-price dates, and the rows are mapped by FillAccounts
        /// before compression.
        /// </summary>
        public clsZipFile getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection)
        {
            DataTable dataTable = null;
            try
            {
                objArbitrageSummaryDAL = new DAL.dalArbitrageSummary(CurrUserObj);
                dataTable = objArbitrageSummaryDAL.getArbitrageSummary(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, tnAngleselection);
                clsZipFile _obj = Compressor.Execute(FillAccounts(dataTable));
                return _obj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the return value is built, so the table is released only once
                // compression has finished with the mapped list.
                objArbitrageSummaryDAL.Dispose();
                objArbitrageSummaryDAL = null;
                DisposeDataTable(ref dataTable);
            }
        }




        /// <summary>
        /// Maps summary rows to entities, checking each column first so that a result set lacking a
        /// column yields "" or 0 for that property instead of an exception.
        /// </summary>
        public List<ArbitrageSummEntity> FillAccounts(DataTable vDataTable)
        {
            var _InitilizeApDetails = default(List<ArbitrageSummEntity>);
            // A null table returns null, not an empty list. Several properties read differently
            // named columns (NCUR_TOTALPROLOSS from NCURNETPROLOSS, NPREVIOUS_TOTALPROLOSS from
            // NPREVIOUSMARKET, the futures and options market values from the TOTALPROLOSS
            // columns), so keep these pairs when changing the query. Client and hierarchy codes go
            // through StringWithoutTrim, while name, exchange and operation go through String.
            if (vDataTable != null)
                _InitilizeApDetails = vDataTable.Rows.Cast<DataRow>().Select(InitilizeTunorOver => new ArbitrageSummEntity
                {
                    CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? StringWithoutTrim(InitilizeTunorOver["CCLIENTCODE"], true) : "",
                    CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? String(InitilizeTunorOver["CCLIENTNAME"], true) : "",
                    CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? StringWithoutTrim(InitilizeTunorOver["CTERMCODE"], true) : "",
                    CFAMILY = vDataTable.Columns.Contains("CFAMILY") ? StringWithoutTrim(InitilizeTunorOver["CFAMILY"], true) : "",
                    CBRANCHCODE = vDataTable.Columns.Contains("CBRANCHCODE") ? StringWithoutTrim(InitilizeTunorOver["CBRANCHCODE"], true) : "",
                    CSUBFAMILY = vDataTable.Columns.Contains("CSUBFAMILY") ? StringWithoutTrim(InitilizeTunorOver["CSUBFAMILY"], true) : "",
                    CDEALERCODE = vDataTable.Columns.Contains("CDEALERCODE") ? StringWithoutTrim(InitilizeTunorOver["CDEALERCODE"], true) : "",
                    CTEAMLEADER = vDataTable.Columns.Contains("CTEAMLEADER") ? StringWithoutTrim(InitilizeTunorOver["CTEAMLEADER"], true) : "",
                    CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? StringWithoutTrim(InitilizeTunorOver["CINTRODUCERCODE"], true) : "",
                    CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? StringWithoutTrim(InitilizeTunorOver["CRELATIONSHIPCODE"], true) : "",
                    CEXCHCODE = vDataTable.Columns.Contains("CEXCHCODE") ? String(InitilizeTunorOver["CEXCHCODE"], true) : "",
                    COPERATION = vDataTable.Columns.Contains("COPERATION") ? String(InitilizeTunorOver["COPERATION"], true) : "",
                    NPREMIUMVALUE = vDataTable.Columns.Contains("NPREMIUMVALUE") ? Double(InitilizeTunorOver["NPREMIUMVALUE"]) : 0,
                    NMARKETVALUE_CUR = vDataTable.Columns.Contains("NMARKETVALUE_CUR") ? Double(InitilizeTunorOver["NMARKETVALUE_CUR"]) : 0,
                    NMARKETVALUE_PROLOSS_CUR = vDataTable.Columns.Contains("NMARKETVALUE_PROLOSS_CUR") ? Double(InitilizeTunorOver["NMARKETVALUE_PROLOSS_CUR"]) : 0,
                    NCUR_TOTALPROLOSS = vDataTable.Columns.Contains("NCURNETPROLOSS") ? Double(InitilizeTunorOver["NCURNETPROLOSS"]) : 0,
                    NPREVIOUS_TOTALPROLOSS = vDataTable.Columns.Contains("NPREVIOUSMARKET") ? Double(InitilizeTunorOver["NPREVIOUSMARKET"]) : 0,
                    NCHARGES_CUR = vDataTable.Columns.Contains("NCHARGES_CUR") ? Double(InitilizeTunorOver["NCHARGES_CUR"]) : 0,
                    NCHARGES_PREVIOUS = vDataTable.Columns.Contains("NCHARGES_PREVIOUS") ? Double(InitilizeTunorOver["NCHARGES_PREVIOUS"]) : 0,
                    NTODAYNETPROLOSS = vDataTable.Columns.Contains("NTODAYNETPROLOSS") ? Double(InitilizeTunorOver["NTODAYNETPROLOSS"]) : 0,
                    NPREVNETPROLOSS = vDataTable.Columns.Contains("NPREVNETPROLOSS") ? Double(InitilizeTunorOver["NPREVNETPROLOSS"]) : 0,
                    NTILLDATENETPROLOSS = vDataTable.Columns.Contains("NTILLDATENETPROLOSS") ? Double(InitilizeTunorOver["NTILLDATENETPROLOSS"]) : 0,
                    NFUTURESMARKETVALUE_CUR = vDataTable.Columns.Contains("NFUTURESTOTALPROLOSS") ? Double(InitilizeTunorOver["NFUTURESTOTALPROLOSS"]) : 0,
                    NOPTIONSMARKETVALUE_CUR = vDataTable.Columns.Contains("NOPTIONSTOTALPROLOSS") ? Double(InitilizeTunorOver["NOPTIONSTOTALPROLOSS"]) : 0
                }).ToList();
            return _InitilizeApDetails;
        }
        /// <summary>
        /// Print or export version of the same query. tnFileType 2 writes XML and returns its path
        /// through p_OutputType. Any other value builds a .prn report through ArbitrageSummaryDOS,
        /// and p_OutputType is left empty.
        /// </summary>
        public clsZipFile getDosArbitrageSmry(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate,
            int tnAngleselection, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {
            DataTable _DataTable = null;
            try
            {
                objArbitrageSummaryDAL = new DAL.dalArbitrageSummary(CurrUserObj);
                _DataTable = objArbitrageSummaryDAL.getArbitrageSummary(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, tnAngleselection);


                // XML export skips the print object entirely; the file name is generated, so
                // tcfilename and tncopies are ignored on this path.
                if (tnFileType == 2)
                {
                    if (_DataTable.Rows.Count > 0)
                    {
                        string filepath = string.Empty;
                        // A fresh GUID string serves as the file path, so repeated exports never
                        // collide; the caller needs p_OutputType to locate it.
                        filepath = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(_DataTable.DefaultView.ToTable(), filepath, true);
                        // The source table is released before zipping because only the written
                        // file is needed from here on; finally calls DisposeDataTable again with
                        // the same reference.
                        DisposeDataTable(ref _DataTable);
                        p_OutputType = filepath;
                        return ServerZip.fnZipData(filepath);

                    }
                }
                else
                {
                    if (_DataTable.Rows.Count > 0)
                    {
                        bool runDate = true;
                        bool runTime = true;
                        ArbitrageSummaryDOS _dosArbitragesummary = new ArbitrageSummaryDOS(CurrUserObj);
                        // Maps the file type to a report letter: 0 gives "A", 1 gives "B", 3 gives
                        // "C", and any other value reaching this branch gives an empty selector.
                        _dosArbitragesummary.tcReportselect = tnFileType == 0 ? "A" : tnFileType == 1 ? "B" : tnFileType == 3 ? "C" : "";
                        _dosArbitragesummary.gcFinancialyear = CurrUserObj.FinancialYear;
                        // An empty file name gets a generated file name; otherwise only
                        // the file part of the given path is kept, so a supplied directory is
                        // discarded before ".prn" is appended.
                        _dosArbitragesummary.tcOutputfile = (tcfilename == string.Empty ? bllBase.getFileName() : Path.GetFileName(tcfilename)) + ".prn";
                        _dosArbitragesummary.tnTotcopies = tncopies;
                        // Header text lists both periods and their close-price dates, each
                        // formatted as two-digit day and month plus four-digit year, joined by
                        // hyphens.
                        _dosArbitragesummary.tcSpecialmessage = "Trading Dates " + tdStartdate.ToString("dd-MM-yyyy") + " To " + tdEnddate.ToString("dd-MM-yyyy") + " Close Prices " + tdMarketdate.ToString("dd-MM-yyyy") +
                            " Profit Period Statement From Date " + tdProfitStartdate.ToString("dd-MM-yyyy") + " To Date " + tdProfitEnddate.ToString("dd-MM-yyyy") + " Close Prices " + tdProfitmarketdate.ToString("dd-MM-yyyy");
                        _dosArbitragesummary.gcFirmname = CurrUserObj.CompanyName;
                        // Both run stamps are always switched on here; there is no parameter to
                        // turn them off.
                        _dosArbitragesummary.gcSetUpRunDate = runDate;
                        _dosArbitragesummary.gcSetUpRunTime = runTime;
                        // The print object receives a copy taken through the default view, and the
                        // zip step then reads the file named by tcOutputfile.
                        _dosArbitragesummary.PrintBody(_DataTable.DefaultView.ToTable(),OptionType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(_dosArbitragesummary.tcOutputfile);

                    }
                }
                // Reached when the query returns no rows in either branch; the caller gets null
                // with an empty p_OutputType and no file is written.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objArbitrageSummaryDAL.Dispose();
                objArbitrageSummaryDAL = null;
                DisposeDataTable(ref _DataTable);
            }
        }
        /// <summary>
        /// OptionName chooses the query: equity uses both dates and returns cash and F&amp;O
        /// figures per client, while any other value calls Arbitragesummary with tdUptodate only
        /// and returns scrip-level purchase and sales rows. OptionName must not be null, because
        /// Equals is called on it.
        /// </summary>
        public clsZipFile GlobalArbitrage(DateTime tdUptodate, DateTime tdMarketdate, String OptionName)
        {
            DataTable _DataTable = null;
            try
            {
                objArbitrageSummaryDAL = new DAL.dalArbitrageSummary(CurrUserObj);
                if (OptionName.Equals(TradingType.Equity))
                {
                    _DataTable = objArbitrageSummaryDAL.GlobalArbitrage(tdUptodate, tdMarketdate);
                    return Compressor.Execute(GetGlobalArbitrageInfo(_DataTable));
                }
                else
                {
                    // tdMarketdate is not passed on this path.
                    _DataTable = objArbitrageSummaryDAL.Arbitragesummary(tdUptodate);
                    return Compressor.Execute(getListFromDataTable(_DataTable));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objArbitrageSummaryDAL.Dispose();
                objArbitrageSummaryDAL = null;
                DisposeDataTable(ref _DataTable);
            }
        }

        /// <summary>
        /// Reads every column without checking, so a result set missing any of these columns makes
        /// the DataRow indexer throw an ArgumentException, which GlobalArbitrage rethrows after its
        /// cleanup.
        /// </summary>
        private List<ArbitrageSummEntity> GetGlobalArbitrageInfo(DataTable dataTable)
        {
            var _InitilizeApDetails = default(List<ArbitrageSummEntity>);
            _InitilizeApDetails = dataTable.Rows.Cast<DataRow>().Select(InitilizeTunorOver => new ArbitrageSummEntity
            {
                CCLIENTCODE = String(InitilizeTunorOver["CCLIENTCODE"], true),
                CCLIENTNAME = String(InitilizeTunorOver["CCLIENTNAME"], true),
                CTERMCODE = String(InitilizeTunorOver["CTERMCODE"], true),
                CFAMILY = String(InitilizeTunorOver["CFAMILY"], true),
                CBRANCHCODE = String(InitilizeTunorOver["CBRANCHCODE"], true),
                CSUBFAMILY = String(InitilizeTunorOver["CSUBFAMILY"], true),
                CDEALERCODE = String(InitilizeTunorOver["CDEALERCODE"], true),
                CTEAMLEADER = String(InitilizeTunorOver["CTEAMLEADER"], true),
                CINTRODUCERCODE = String(InitilizeTunorOver["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = String(InitilizeTunorOver["CRELATIONSHIPCODE"], true),
                NCASHNETQTY = Double(InitilizeTunorOver["NCASHNETQTY"]),
                NCASHNETVALUE = Double(InitilizeTunorOver["NCASHNETVALUE"]),
                NCASHNETAVG = Double(InitilizeTunorOver["NCASHNETAVG"]),
                NCASHPROLOSS = Double(InitilizeTunorOver["NCASHPROLOSS"]),
                NFONETQTY = Double(InitilizeTunorOver["NFONETQTY"]),
                NFONETVALUE = Double(InitilizeTunorOver["NFONETVALUE"]),
                NFONETAVG = Double(InitilizeTunorOver["NFONETAVG"]),
                NFOPROLOSS = Double(InitilizeTunorOver["NFOPROLOSS"]),
                NFINALNETQTY = Double(InitilizeTunorOver["NFINALNETQTY"]),
                NFINALPROLOSS = Double(InitilizeTunorOver["NFINALPROLOSS"]),
                NOTHERCHARGES = Double(InitilizeTunorOver["NOTHERCHARGES"])
            }).ToList();
            return _InitilizeApDetails;
        }
        /// <summary>
        /// Prints the global arbitrage report to a .prn file and zips it. It queries nothing itself
        /// and passes only dates, firm details and run stamps to dosArbitrageCashDerivative, which
        /// fetches and formats the data.
        /// </summary>
        public clsZipFile GlobalArbitrageDos(string FileName, DateTime dtUpdateDate, DateTime dtMarketDate, string ctxtFileName, string tcAction, int tnNoOfCopies, string RunDate, string RunTime, string OptionName)
        {
            // FileName decides which download history entry is logged before printing; both
            // entries use the equity module. A FileName matching neither trading type logs nothing
            // but still prints.
            if (FileName == TradingType.Equity)
            {
                int salesId = 2481;
                string fileType = DOCType.Equity;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CommonConstants.Operation.Download, fileType, salesId, eModule.Equity, string.Empty, string.Empty);
            }
            else if (FileName == TradingType.Futures) //FUTURES TYPE of FILE FOR OPTION HISTORY
            {
                int salesId = 1425;
                string fileType = DOCType.Futures;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CommonConstants.Operation.Download, fileType, salesId, eModule.Equity, string.Empty, string.Empty);
            }
            dosArbitrageCashDerivative _obj = new dosArbitrageCashDerivative();
            _obj.tcReportselect = tcAction;
            _obj.tnTotcopies = tnNoOfCopies;
            // Always zero here, so the print object is never asked to cover the entire exchange.
            _obj.tnEntireexchange = 0;
            // Unlike getDosArbitrageSmry, a blank or whitespace-only name also gets a generated
            // name; otherwise any directory is dropped, so "C:\out\report" becomes "report.prn".
            _obj.tcOutputfile = ((string.IsNullOrWhiteSpace(ctxtFileName) ? bllBase.getFileName() : Path.GetFileName(ctxtFileName)) + ".prn");

            // OptionName picks the layout independently of FileName: equity uses PrintBody and
            // every other value uses PrintBodyFunds.
            if (OptionName.Equals(TradingType.Equity))
                _obj.PrintBody(FileName, CurrUserObj.CompanyName, CurrUserObj.FinancialYear, dtUpdateDate, dtMarketDate, tnNoOfCopies, RunDate, RunTime);
            else
                _obj.PrintBodyFunds(FileName, CurrUserObj.CompanyName, CurrUserObj.FinancialYear, dtUpdateDate, dtMarketDate, tnNoOfCopies, RunDate, RunTime);
            return ServerZip.fnZipData(_obj.tcOutputfile);
        }
        #endregion

        #region getList
        /// <summary>
        /// Maps scrip-level summary rows, including scrip code and name plus net purchase and sales
        /// quantities and values, the market rate and a total amount. Like GetGlobalArbitrageInfo
        /// it reads every column directly, so the query must return all of them.
        /// </summary>
        private List<ArbitrageSummEntity> getListFromDataTable(DataTable dataTable)
        {
            var _lstStatement = default(List<ArbitrageSummEntity>);
            _lstStatement = dataTable.Rows.Cast<DataRow>().Select(objDataRow => new ArbitrageSummEntity
            {
                CCLIENTCODE = String(objDataRow["CCLIENTCODE"], true),
                CCLIENTNAME = String(objDataRow["CCLIENTNAME"], true),
                CSCRIPCODE = String(objDataRow["CSCRIPCODE"], true),
                CSCRIPNAME = String(objDataRow["CSCRIPNAME"], true),
                CTERMCODE = String(objDataRow["CTERMCODE"], true),
                CFAMILY = String(objDataRow["CFAMILY"], true),
                CBRANCHCODE = String(objDataRow["CBRANCHCODE"], true),
                CSUBFAMILY = String(objDataRow["CSUBFAMILY"], true),
                CDEALERCODE = String(objDataRow["CDEALERCODE"], true),
                CTEAMLEADER = String(objDataRow["CTEAMLEADER"], true),
                CINTRODUCERCODE = String(objDataRow["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = String(objDataRow["CRELATIONSHIPCODE"], true),
                NPURCHNETQTY = Double(objDataRow["NPURCHNETQTY"]),
                NPURCHNETVALUE = Double(objDataRow["NPURCHNETVALUE"]),
                NSALESNETQTY = Double(objDataRow["NSALESNETQTY"]),
                NSALESNETVALUE = Double(objDataRow["NSALESNETVALUE"]),
                NMARKETRATE = Double(objDataRow["NMARKETRATE"]),
                NTOTALAMOUNT = Double(objDataRow["NTOTALAMOUNT"])
            }).ToList();
            return _lstStatement;
        }
        #endregion
    }
}
