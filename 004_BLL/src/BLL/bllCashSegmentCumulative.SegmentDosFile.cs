/*
 * Produces a zipped DOS-style print file for cash-segment and related bill reports, driven
 * entirely by the OptionType string on the criteria. getCashSegmentDosFile first gets a compressed
 * data file, either regenerated through getCashCumulativeDetails for bill types or named by the
 * caller in FileName, and decompresses it into one of four entity lists. It then copies client
 * names and branch codes from the client master read through the DAL. Finally it hands the list to
 * one of three Ledger printers and zips the printer's output. The same OptionType literals recur
 * in several branch tests, so adding a type means updating each test that should accept it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Model;
using DAL;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Reports whether path resolves to a location under basePath, comparing full paths
        /// case-insensitively. Both sides go through GetFullPath first, so ".." segments are
        /// collapsed before the prefix test.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string path)
        {
            // An empty or null base means the process's current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // Ending the root with a separator stops sibling folders from matching. Without it,
            // root C:\dl would accept C:\dlx\a.bin, because that string starts with C:\dl.
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            string target = System.IO.Path.GetFullPath(path);
            // A path equal to the folder itself is rejected, since C:\dl lacks the trailing
            // separator that the root C:\dl\ now has.
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns the zipped report for one request. FileName on the criteria is a pipe-separated
        /// pair, data file first and output name second; for bill types the data part is replaced
        /// here before use. _ClientList, loaded from vClientListFileName when it is not passed in,
        /// goes straight to the printer.
        /// </summary>
        public clsZipFile getCashSegmentDosFile(string ClientCode, CashSegmentClientEntitySC objCashSegCriteria, CashSegListParam _listParam, List<getClientlisttable> _ClientList, string vClientListFileName)
        {
            // A list passed in by the caller takes precedence. The file is read only when no list
            // was given and a file name was.
            if (!string.IsNullOrWhiteSpace(vClientListFileName)&&_ClientList==null)
            {
                string filepath = bllBase.getDownloadPath("", false);
                // The bare name is appended to the download folder and then checked. A name such
                // as ..\x.bin that resolves outside the folder is refused before any read.
                string clientListPath = filepath + vClientListFileName;
                if (!IsInsideFolder(filepath, clientListPath))
                    throw new UnauthorizedAccessException("File name is outside the download folder.");
                byte[] byArray = Compressor.ConvertFileToByteArr(clientListPath);

                byte[] lstcompressbyt = Compressor.getUncompressByteArray(byArray, "");
                // The file is decompressed and then deserialized. The as cast leaves _ClientList
                // null if the payload is not a List<getClientlisttable>, and that null is passed
                // on to the printer.
                _ClientList = Serialization.Server.Deserialize(lstcompressbyt) as List<getClientlisttable>;
            }
            XmlFileWriter.FileWrite("DosDownloadPath", FilePath.CurrentPath);
            DataTable dtbl = new DataTable();
            DataTable dtClientList = new DataTable();
            try
            {
                // xls receives ClientCode for bill-style types and is passed to every printer.
                // vclientcode is used only by the NSE confirmation branch, which stamps that one
                // client's name on all rows. For other types both stay empty.
                string xls = string.Empty, vclientcode = string.Empty;

                if (objCashSegCriteria.OptionType == "cash_transaction_applicable_STT" || objCashSegCriteria.OptionType == "cash_transaction_IPFT" || objCashSegCriteria.OptionType == "cash_transaction_bill" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_nsdl" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_cdsl" || objCashSegCriteria.OptionType == "cash_transaction_BSE_segment" || objCashSegCriteria.OptionType == "cash_transaction_bill_BSE" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSE" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSENSDL" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSECDSL" || objCashSegCriteria.OptionType == "cash_transaction_bill_arbitrage" || objCashSegCriteria.OptionType == "trade_bill_brok_sd_BSE" || objCashSegCriteria.OptionType == "cash_transaction_bill_register" || objCashSegCriteria.OptionType == "arbitrage-observation-conf-bill" || objCashSegCriteria.OptionType == "dervbillbrok_dos_print" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE_NSDL" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE_CDSL")
                    xls = ClientCode;
                else if (objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE_NSDL" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE_CDSL" || objCashSegCriteria.OptionType == "cash_transaction_segment" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE")
                {
                    vclientcode = ClientCode;
                }
                string[] filepaths = null;
                string Filepath = string.Empty;
                byte[] lstByteArray = null;
                clsZipFile objDownloadFile = new clsZipFile();
                // Bill types regenerate their data: getCashCumulativeDetails produces a zip, and
                // FileName becomes that zip's name without the zipped extension, then a pipe, then
                // tcFileName. With a ZipName of abc plus the extension and a tcFileName of out,
                // FileName becomes abc|out, so the data path is built from abc and the output name
                // is out.
                if (objCashSegCriteria.OptionType == "cash_transaction_bill" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_nsdl" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_cdsl" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSE" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSENSDL"|| objCashSegCriteria.OptionType == "CashTransactionBillBenposBSECDSL" || objCashSegCriteria.OptionType == "cash_transaction_bill_register" || objCashSegCriteria.OptionType == "arbitrage-observation-conf-bill" || objCashSegCriteria.OptionType == "cash_transaction_bill_arbitrage")
                {
                    string _tcDownloadfile = string.Empty;
                    objDownloadFile = getCashCumulativeDetails(_listParam.tnEntireExchange, _listParam.tcEXchangeCode, _listParam.tnEntirebooktype, _listParam.tcBooktypeCode, _listParam.tnStartsettlement, _listParam.tnEndsettlement, _listParam.tdStartdate, _listParam.tdEnddate, _listParam.tnIgnorefirmnumber, _listParam.tnAngleselection, _listParam.tnDatasessionid, _listParam.tcBackend, _listParam.tcMainstring, _listParam.tcSubstring, _listParam.tnIgnoreexchange, _listParam.tchavingfilter, _listParam.tcCashTransactiontype, _listParam.tlIgnorebroughtforward, _listParam.tcClientfilter, _listParam.tnIgnoreExtra, _listParam.tnMarkethistory, _listParam.tdMarketDate, _listParam.tcFirmFilter, _listParam.tcProductfilter, _listParam.tcScripFilter, _listParam.OptType, objCashSegCriteria.EntireAccounts, objCashSegCriteria.ReportType, false, _listParam.tnExcludeOptionsbf, out _tcDownloadfile);
                    objCashSegCriteria.FileName = objDownloadFile.ZipName.ToString().Replace(FileExtension.ZippedFileExt, "") + "|" + objCashSegCriteria.tcFileName;
                    filepaths = objCashSegCriteria.FileName.Split(new[] { "|" }, StringSplitOptions.None);
                    Filepath = bllBase.getDownloadPath(filepaths[0]);
                    lstByteArray = System.IO.File.ReadAllBytes(Filepath);
                }
                else
                {
                    // Other types take FileName from the caller as data|output. If it holds no
                    // pipe, filepaths has one element, and the later read of filepaths[1] throws
                    // IndexOutOfRangeException.
                    filepaths = objCashSegCriteria.FileName.Split(new[] { "|" }, StringSplitOptions.None);
                    Filepath = bllBase.getDownloadPath(filepaths[0]); ;
                    // Only the data part is checked against the download folder before it is read.
                    if (!IsInsideFolder(bllBase.getDownloadPath(""), Filepath))
                        throw new UnauthorizedAccessException("File name is outside the download folder.");
                    lstByteArray = System.IO.File.ReadAllBytes(Filepath);
                }
                // Exactly one of these lists is filled below, chosen by OptionType. The enrichment
                // and printing branches that follow must pick the same list for the same type.
                List<CashSegmentCumulativeSC> lstsegcumulative = null;
                List<CashTransactionSegSC> lstsegCashTrans = null;
                List<getArbitrageCashDerivative> lstarbitrage = null;
                List<NotionalProfitLossDerEntity> lstdbill = null;
                // The two segment types store their entities compressed in one piece. The other
                // types store a list of clsZipFile chunks, which DeSerializeLarge turns into one
                // entity list.
                if (objCashSegCriteria.OptionType == "cash_transaction_BSE_segment" || objCashSegCriteria.OptionType == "cash_transaction_segment")
                {
                    lstsegCashTrans = Compressor.DecompExecute<List<CashTransactionSegSC>>(lstByteArray, "");
                }
                else if (objCashSegCriteria.OptionType == "trade_bill_brok_sd_BSE")
                {
                    List<clsZipFile> lstcompressbyt = Compressor.DecompExecute<List<clsZipFile>>(lstByteArray, "");
                    lstarbitrage = Compressor.DeSerializeLarge<getArbitrageCashDerivative>(lstcompressbyt, "");
                }
                else if (objCashSegCriteria.OptionType == "dervbillbrok_dos_print")
                {
                    List<clsZipFile> lstcompressbyt = Compressor.DecompExecute<List<clsZipFile>>(lstByteArray, "");
                    lstdbill = Compressor.DeSerializeLarge<NotionalProfitLossDerEntity>(lstcompressbyt,"");
                }
                else
                {
                    List<clsZipFile> lstcompressbyt = Compressor.DecompExecute<List<clsZipFile>>(lstByteArray, "");
                    lstsegcumulative = Compressor.DeSerializeLarge<CashSegmentCumulativeSC>(lstcompressbyt, "");
                }
                List<getClientlisttable> objlist = new List<getClientlisttable>();
                // Assigns the shared cashSegmentDal field, which ReleaseDal in the finally block
                // releases. The client master it returns is filtered by angle selection, main
                // string and firm filter. FillAccounts, called on a fresh business object, turns
                // it into the lookup list used below.
                cashSegmentDal =new dalCashSegmentCumulative(CurrUserObj);
                dtClientList = cashSegmentDal.getClientList(objCashSegCriteria.ClientAngleSelection, "", _listParam.tcMainstring, _listParam.tcFirmFilter);
                objlist = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(dtClientList);

                // These types are matched by account. Each row with a non-blank client code takes
                // its name and branch from the entry whose TRADEACCNT equals that code, trimmed
                // and compared in upper case. Rows with no match keep what they had.
                // cash_transaction_BSE_segment works on the transaction list, and the rest work on
                // the cumulative list.
                if (objCashSegCriteria.OptionType == "CashTransactionBillBenposBSE" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSENSDL" || objCashSegCriteria.OptionType == "CashTransactionBillBenposBSECDSL" || objCashSegCriteria.OptionType == "cash_transaction_bill_register" || objCashSegCriteria.OptionType == "cash_transaction_bill" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_nsdl" || objCashSegCriteria.OptionType == "cash_transaction_bill_BSE" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE_NSDL" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE_CDSL" || objCashSegCriteria.OptionType == "arbitrage-observation-conf-bill" || objCashSegCriteria.OptionType == "cash_transaction_bill_benpos_cdsl" || objCashSegCriteria.OptionType == "cash_transaction_bill_arbitrage" || objCashSegCriteria.OptionType == "cash_transaction_BSE_segment")
                {
                    if (objCashSegCriteria.OptionType == "cash_transaction_BSE_segment")
                    {
                        foreach (var transEnt in lstsegCashTrans)
                        {
                            if (!string.IsNullOrWhiteSpace(transEnt.CCLIENTCODE))
                            {
                                // Example: a row code " ab12 " becomes AB12 and matches a
                                // TRADEACCNT of ab12. Each row scans the whole client list, so the
                                // cost grows with rows times clients.
                                var lstClFound = objlist.Where(t => t.TRADEACCNT.ToUpper() == transEnt.CCLIENTCODE.ToString().Trim().ToUpper()).FirstOrDefault();
                                if (lstClFound != null)
                                {
                                    transEnt.CCLIENTNAME = lstClFound.FIBSACCT;
                                    transEnt.CBRANCHCODE = lstClFound.BRCODE;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var segcumEnt in lstsegcumulative)
                        {
                            if (!string.IsNullOrWhiteSpace(segcumEnt.CCLIENTCODE))
                            {
                                var lstClFound = objlist.Where(t => t.TRADEACCNT.ToUpper() == segcumEnt.CCLIENTCODE.ToString().Trim().ToUpper()).FirstOrDefault();
                                if (lstClFound != null)
                                {
                                    segcumEnt.CCLIENTNAME = lstClFound.FIBSACCT;
                                    segcumEnt.CBRANCHCODE = lstClFound.BRCODE;
                                }
                            }
                        }
                    }
                }
                else if (objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE_NSDL" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_NSE_CDSL" || objCashSegCriteria.OptionType == "trade_observation_conf_cash_BSE")
                {
                    if (objCashSegCriteria.OptionType == "cash_transaction_segment")
                    {
                        foreach (var transEnt in lstsegCashTrans)
                        {
                            if (!string.IsNullOrWhiteSpace(transEnt.CSCRIPCODE))
                            {
                                var lscript = objlist.Where(tt => tt.SCRIP_CD == transEnt.CSCRIPCODE.ToString().Trim()).First();
                                transEnt.CSCRIPNAME = lscript.FIBSACCT;
                                transEnt.CBRANCHCODE = lscript.BRCODE;
                            }
                        }
                    }
                    else
                    {
                        // Every row gets the name and branch of the single client in vclientcode,
                        // whatever its own code. First throws InvalidOperationException if that
                        // client is absent from the list.
                        lstsegcumulative.ForEach(transEnt =>
                        {
                            var lstClFoundd = objlist.Where(t => t.TRADEACCNT.ToUpper() == vclientcode.ToString().Trim().ToUpper()).First();
                            transEnt.CCLIENTNAME = lstClFoundd.FIBSACCT;
                            transEnt.CBRANCHCODE = lstClFoundd.BRCODE;
                        });
                    }
                }
                else if (objCashSegCriteria.OptionType == "trade_bill_brok_sd_BSE" || objCashSegCriteria.OptionType == "arbitrage-observation-conf-bill")
                {
                    // Unlike the branches above, an unmatched client code makes First throw
                    // InvalidOperationException, and a row with a null code throws
                    // NullReferenceException.
                    foreach (var filEnt in lstarbitrage)
                    {
                        var lstClFoundd = objlist.Where(t => t.TRADEACCNT.ToUpper() == filEnt.CCLIENTCODE.ToString().Trim().ToUpper()).First();
                        filEnt.CCLIENTNAME = lstClFoundd.FIBSACCT;
                        filEnt.CBRANCHCODE = lstClFoundd.BRCODE;
                    }
                }
                else if (objCashSegCriteria.OptionType == "dervbillbrok_dos_print")
                {
                    foreach (var filEnt in lstdbill)
                    {
                        // Here an unmatched code skips the row. The branch code goes to BrCode
                        // rather than CBRANCHCODE.
                        var lstClFoundd = objlist.Where(t => t.TRADEACCNT.ToUpper() == filEnt.CCLIENTCODE.ToString().Trim().ToUpper()).FirstOrDefault();
                        if (lstClFoundd == null) continue;
                        filEnt.CCLIENTNAME = lstClFoundd.FIBSACCT;
                        filEnt.BrCode = lstClFoundd.BRCODE;
                    }
                }
                // Each printer takes its output name from the second part of FileName, or from
                // bllBase.getFileName() when that part is blank, with the zipped extension added.
                // fnZipData is given that same name to build the result.
                if (objCashSegCriteria.OptionType == "trade_bill_brok_sd_BSE")
                {
                    BLL.DosReports.ArbitrageCashDerivativesDos.Ledger objledger = new BLL.DosReports.ArbitrageCashDerivativesDos.Ledger(CurrUserObj);
                    objledger.tcOutputfile = (string.IsNullOrWhiteSpace(filepaths[1]) ? bllBase.getFileName() : filepaths[1]) + FileExtension.ZippedFileExt;
                    objledger.tnTotcopies = objCashSegCriteria.NoOfCopies;
                    objledger.gcFinancialyear = CurrUserObj.FinancialYear;
                    objledger.tcReportselect = objCashSegCriteria.ReportType;

                    objledger.tdStartdate = _listParam.tdStartdate;
                    objledger.tdEnddate = _listParam.tdEnddate;
                    objledger.tdMarketdate = _listParam.tdMarketDate;
                    objledger.gcFirmname = CurrUserObj.CompanyName;
                    objledger.PrintBody(lstarbitrage, objCashSegCriteria, xls, _ClientList);
                    return ServerZip.fnZipData(objledger.tcOutputfile);
                }
                else if (objCashSegCriteria.OptionType == "dervbillbrok_dos_print")
                {
                    // The derivative printer also receives the company address lines, which the
                    // arbitrage printer does not.
                    BLL.DosReports.DervBillBrokDosPrint.Ledger objledger = new BLL.DosReports.DervBillBrokDosPrint.Ledger(CurrUserObj);
                    objledger.tcOutputfile = (string.IsNullOrWhiteSpace(filepaths[1]) ? bllBase.getFileName() : filepaths[1]) + FileExtension.ZippedFileExt;
                    objledger.tnTotcopies = objCashSegCriteria.NoOfCopies;
                    objledger.gcFinancialyear = CurrUserObj.FinancialYear;
                    objledger.tcReportselect = objCashSegCriteria.ReportType;

                    objledger.tdStartdate = _listParam.tdStartdate;
                    objledger.tdEnddate = _listParam.tdEnddate;
                    objledger.tdMarketdate = _listParam.tdMarketDate;
                    objledger.gcFirmname = CurrUserObj.CompanyName;
                    objledger.gcCompanyAdd1 = CurrUserObj.CompanyAddress1;
                    objledger.gcCompanyAdd2 = CurrUserObj.CompanyAddress2;
                    objledger.PrintBody(lstdbill, objCashSegCriteria, xls, _ClientList);
                    return ServerZip.fnZipData(objledger.tcOutputfile);
                }
                else
                {
                    BLL.DosReports.CashSegmentDosPrint.Ledger objledger = new BLL.DosReports.CashSegmentDosPrint.Ledger(CurrUserObj);
                    objledger.tcOutputfile = (string.IsNullOrWhiteSpace(filepaths[1]) ? bllBase.getFileName() : filepaths[1]) + FileExtension.ZippedFileExt;
                    objledger.tnTotcopies = objCashSegCriteria.NoOfCopies;
                    objledger.gcFinancialyear = CurrUserObj.FinancialYear;
                    objledger.tcReportselect = objCashSegCriteria.ReportType;

                    objledger.tdStartdate = _listParam.tdStartdate;
                    objledger.tdEnddate = _listParam.tdEnddate;
                    objledger.tdMarketdate = _listParam.tdMarketDate;
                    objledger.gcFirmname = CurrUserObj.CompanyName;
                    objledger.gcCompanyAdd1 = CurrUserObj.CompanyAddress1;
                    objledger.gcCompanyAdd2 = CurrUserObj.CompanyAddress2;
                    // Both segment types print the transaction list through PrintBodyBill. All
                    // other types print the cumulative list together with tcSpecialMessage.
                    if (objCashSegCriteria.OptionType == "cash_transaction_segment" || objCashSegCriteria.OptionType == "cash_transaction_BSE_segment")
                        objledger.PrintBodyBill(lstsegCashTrans, objCashSegCriteria, xls, _ClientList);
                    else
                        objledger.PrintBody(lstsegcumulative, objCashSegCriteria, xls, _ClientList, _listParam.tcSpecialMessage);
                    return ServerZip.fnZipData(objledger.tcOutputfile);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                // Runs on return and on exception alike, so the two tables and the DAL created
                // above are released either way.
                DisposeDataTable(ref dtbl);
                DisposeDataTable(ref dtClientList);
                ReleaseDal();
            }
        }
    }
}
