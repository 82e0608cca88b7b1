/*
 * Builds weekly finance and ledger outputs for the finance screen and packs them into a zip
 * result. getSubFinClientlisttable chooses a path from the product filter. Each path fetches
 * datasets through DAL.dalFinanceScreen, then either maps tables to model lists with the Fill
 * helpers and serializes them through Compressor, or writes XML files and zips them with ServerZip
 * or Compressor.createZip. getWeeklyLedgerPDF builds the seven-table exchange set that the e-mail
 * path reuses, and WriteDataSetInBackground writes it. The paths share the financeScreenDal
 * member, which each one reassigns before use, and the CurrUserObj user context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Picks one of five paths from tcProductfilter: weekly ledger, exchange ledger, client
        /// valuation download, digital signature files, or the default client list. Every path
        /// returns a clsZipFile. p_OutputType receives the path or name of the XML written by the
        /// branches that write one and stays empty in the others. p_SEBINo is set only by the
        /// exchange branch.
        /// </summary>
        public Model.clsZipFile getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate,  string tcClientCode, string tcClientcodefilter, List<Model.getSubFinClientlisttable> lstCliImp, string PreFinancialYear,  string tcProductfilter, int tnVirtualLedger, out string p_OutputType, out string p_SEBINo, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, string lcDownloadDir, int tnEPN80, int tnIncludemarginacc, int tnIncludeinstitution, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            // Out parameters must be assigned before any return, so both start empty and only some
            // branches overwrite them.
            p_OutputType = "";
            p_SEBINo = "";
            DataTable lcReturnTable = new DataTable();
            DataSet dsLedgerStock = new DataSet();
            DataSet WeeklyFinTable = new DataSet();
            List<Model.ListContainer> containers = new List<Model.ListContainer>();
            int tnFinancialyear = 0;
            string lcYear = string.Empty;
            string[] tcFinancialyears = null;

            // Three filters share this branch: the plain weekly ledger with optional e-mail, and
            // the two download variants that return account lists.
            if (tcProductfilter == Model.Constant.FINANCE_WEEKLY_LEDGER || tcProductfilter == Model.Constant.FINANCE_WEEKLY_LEDGER_Download || tcProductfilter == Model.Constant.FINANCE_WEEKLY_CLI_LEDGER)
            {
                tnFinancialyear = 0;
                lcYear = string.Empty;
                // PreFinancialYear can pack several values joined by "|##|". For example,
                // "A|##|B|##|5" splits into three parts, leaving PreFinancialYear as "A" and
                // tnFinancialyear as 5.
                tcFinancialyears = PreFinancialYear.Split(new string[] { "|##|" }, StringSplitOptions.None);
                string lcEmailOption = string.Empty;
                string lcEmailFilePath = string.Empty;
                // Once any separator is present, index 2 is read and converted, so at least three
                // parts are expected. Without a separator the whole string stays as the year and
                // tnFinancialyear stays 0.
                if (tcFinancialyears != null && tcFinancialyears.Length > 1)
                {
                    PreFinancialYear = tcFinancialyears[0];
                    lcYear = "Yes";
                    tnFinancialyear = Convert.ToInt32(tcFinancialyears[2]);
                    // When more than seven parts are present, index 8 is also read, so the e-mail
                    // option and e-mail file name need nine parts in total.
                    if (tcFinancialyears.Length > 7)
                    {
                        lcEmailOption = tcFinancialyears[7];
                        lcEmailFilePath = tcFinancialyears[8];
                    }
                }

                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                // A WeeklyFinTable.xml already sitting in the download folder replaces the
                // database query, and its tables are read in place of a fresh fetch.
                if (File.Exists(bllBase.getDownloadPath("", false) + "WeeklyFinTable.xml"))
                {
                    dsLedgerStock.Tables.Clear();
                    dsLedgerStock.ReadXml(bllBase.getDownloadPath("", false) + "WeeklyFinTable.xml");
                }
                else
                {
                    dsLedgerStock = financeScreenDal.getWeeklyLedgerStock(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tcProductfilter, tnFinancialyear, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);
                }

                // The GUID keeps each run's XML file name distinct in the shared download folder.
                // Only the first table of the dataset is written here.
                string lcFile = string.Format("DailyBhavcopy_{0}.xml", Guid.NewGuid());
                string lcOutputFile = string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), lcFile);
                dsLedgerStock.Tables[0].WriteXml(lcOutputFile, XmlWriteMode.WriteSchema);
                p_OutputType = bllBase.getDownloadPath("", false) + lcFile;
                // The two download filters return only the account list built from the first table
                // and never reach the e-mail step.
                if (tcProductfilter == Model.Constant.FINANCE_WEEKLY_LEDGER_Download || tcProductfilter == Model.Constant.FINANCE_WEEKLY_CLI_LEDGER)
                {
                    List<Model.getClientlisttable> costacc = new List<Model.getClientlisttable>();
                    costacc = FillWeeklyAccounts(dsLedgerStock.Tables[0]);
                    containers = Compressor.AddCollection(new[] { Compressor.ExeByte(costacc, "") });
                    return Compressor.Execute(containers, true, false, "");
                }
                else
                {
                    List<Model.EmailLogGrid> costacc = new List<Model.EmailLogGrid>();
                    // The first table is mapped to e-mail log rows, one per client with code,
                    // name, contact, address and subject.
                    costacc = FillSubWeeklyClient(dsLedgerStock.Tables[0], CurrUserObj.FirmNumber);
                    containers = Compressor.AddCollection(new[] { Compressor.ExeByte(costacc, "") });

                    // The e-mail bundle is built only when the eighth packed value is "YES",
                    // compared case-insensitively through ToUpper.
                    if (lcEmailOption.ToUpper() == "YES")
                    {
                        string p_SEBINo2 = string.Empty, tcOutputfile = string.Empty;
                        // The temp folder is the download path, upper-cased, with "TEXTFILE"
                        // replaced by "NSETEMP". Upper-casing first lets the replacement match
                        // regardless of the original casing.
                        string lcOutputFiles = string.Format(@"{0}{1}.xml", bllBase.getDownloadPath("", false).ToUpper().Replace("TEXTFILE", "NSETEMP"), lcEmailFilePath);
                        // Each file name that will be written or copied is checked against its
                        // folder before any file is touched. A name that escapes its folder throws
                        // here, and nothing is written.
                        EnsureInsideFolder(bllBase.getDownloadPath("", false).ToUpper().Replace("TEXTFILE", "NSETEMP"), lcEmailFilePath + ".xml");
                        EnsureInsideFolder(bllBase.getDownloadPath("", false).ToUpper().Replace("TEXTFILE", "NSETEMP"), lcEmailFilePath + ".zip");
                        EnsureInsideFolder(bllBase.getDownloadPath("", false), lcEmailFilePath + ".zip");
                        // getWeeklyLedgerPDF returns the seven-table exchange set. Its own out
                        // values go into local variables so that this method's out parameters keep
                        // the values already set.
                        DataSet WeeklyLedgerTable = getWeeklyLedgerPDF(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tnVirtualLedger, out p_SEBINo2, out tcOutputfile, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);
                        DataSet lcCompany = new bllFinanceScreen(CurrUserObj).getCompanyDetails();
                        // Merge adds the firm details tables to the ledger set, so the written XML
                        // carries both.
                        WeeklyLedgerTable.Merge(lcCompany);
                        WeeklyLedgerTable.WriteXml(lcOutputFiles, XmlWriteMode.WriteSchema);
                        Model.clsZipFile zipFile = Compressor.createZip(lcEmailFilePath, new[] { lcOutputFiles });
                        // The copy expects the zip named after lcEmailFilePath in the download
                        // folder. File.Copy without the overwrite flag throws if the same name
                        // already exists in the temp folder.
                        File.Copy(bllBase.getDownloadPath("", false) + lcEmailFilePath + ".zip", bllBase.getDownloadPath("", false).ToUpper().Replace("TEXTFILE", "NSETEMP") + lcEmailFilePath + ".zip");
                    }
                    // The e-mail bundle is a side effect only. The returned zip still holds just
                    // the client list built above.
                    return Compressor.Execute(containers, true, false, "");
                }
            }
            else if (tcProductfilter == Model.Constant.FINANCE_WEEKLY_Exchange)
            {
                tnFinancialyear = 0;
                lcYear = string.Empty;
                // Same packed format as the ledger branch, except that index 1 is kept as lcYear.
                // That value later decides between a server-side zip and a list result.
                tcFinancialyears = PreFinancialYear.Split(new string[] { "|##|" }, StringSplitOptions.None);
                if (tcFinancialyears != null && tcFinancialyears.Length > 1)
                {
                    PreFinancialYear = tcFinancialyears[0];
                    lcYear = tcFinancialyears[1];
                    tnFinancialyear = Convert.ToInt32(tcFinancialyears[2]);
                }
                DataTable lcExchange = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "", "BSECM", "", "");
                List<Model.getExchangemaster> lstExchange = FillExchangemaster(lcExchange);
                // Only the first NSECM entry supplies the SEBI number. If there is none, p_SEBINo
                // stays empty.
                var vExc = lstExchange.Where(x => x.Exchange == Model.Constant.EXCHANGE_NSECM).ToList();
                if (vExc.Count() > 0)
                {
                    Model.getExchangemaster vEntity = vExc[0];
                    p_SEBINo = vEntity.SEBINO;
                }
                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                dsLedgerStock = financeScreenDal.getWeeklyLedgerStock(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tcProductfilter, tnFinancialyear, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);
                DataTable companymast, setuppara, FInVouchTable, FinRejVouchTable, FinClearingMInTable;
                DataSet FinNSECMStockTable;

                companymast = new evviLorClassLibrary(CurrUserObj).getFirmCreationMaster();
                setuppara = new evviLorClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                // Tables are renamed to the names the report layout expects. Tables 0 to 2 are
                // always read, so the query must return at least five tables.
                FInVouchTable = dsLedgerStock.Tables[0];
                FInVouchTable.TableName = "FINVOUCHTABLE";
                FinRejVouchTable = dsLedgerStock.Tables[1];
                FinRejVouchTable.TableName = "FINREJVOUCHTABLE";
                FinClearingMInTable = dsLedgerStock.Tables[2];
                FinClearingMInTable.TableName = "FINCLEARINGMINTABLE";
                companymast.TableName = "COMPANYMAST";
                setuppara.TableName = "SETUPPARA";
                FinNSECMStockTable = new DataSet();
                // Copies are added because a DataTable still owned by dsLedgerStock cannot be
                // added to a second DataSet.
                FinNSECMStockTable.Tables.Add(FInVouchTable.Copy());
                FinNSECMStockTable.Tables.Add(FinRejVouchTable.Copy());
                FinNSECMStockTable.Tables.Add(FinClearingMInTable.Copy());
                FinNSECMStockTable.Tables.Add(companymast.Copy());
                FinNSECMStockTable.Tables.Add(setuppara.Copy());
                FinNSECMStockTable.Tables.Add(dsLedgerStock.Tables[3].Copy());
                FinNSECMStockTable.Tables.Add(dsLedgerStock.Tables[4].Copy());
                string lcFile = string.Format("DailyBhavcopy_{0}.xml", Guid.NewGuid());
                string lcOutputFile = string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), lcFile);
                // This XML holds six tables. The company details table is added only afterwards,
                // in the server-zip case, so this file never contains it.
                FinNSECMStockTable.WriteXml(lcOutputFile, XmlWriteMode.WriteSchema);
                p_OutputType = bllBase.getDownloadPath("", false) + lcFile;
                // "Yes" and "YesServerDir" in the packed year field choose a server-side zip. In
                // that case p_OutputType is overwritten with the GUID name used by XmlFileWriter.
                if (lcYear == "Yes" || lcYear == "YesServerDir")
                {
                    DataSet lcCompany = new bllFinanceScreen(CurrUserObj).getCompanyDetails();
                    FinNSECMStockTable.Tables.Add(lcCompany.Tables[0].Copy());

                    string outputFilename = "";
                    outputFilename = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataSetToXml(FinNSECMStockTable, outputFilename);
                    p_OutputType = outputFilename;
                    return ServerZip.fnZipData(outputFilename);
                }
                else
                {
                    // Otherwise the result is an account list built from lcReturnTable, which this
                    // branch never fills from the query.
                    List<Model.getSubFinClientlisttable> costacc = new List<Model.getSubFinClientlisttable>();
                    costacc = FillSubFinAccounts(lcReturnTable);
                    containers = Compressor.AddCollection(new[] { Compressor.ExeByte(costacc, "") });
                    return Compressor.Execute(containers, true, false, "");
                }
            }
            else if (tcProductfilter == Model.Constant.FINANCE_WEEKLY_Download_Clivaldtd)
            {
                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);

                // Two queries run here: the finance set supplies the valuation and top tables, and
                // the ledger set supplies the cleared and uncleared stock tables.
                WeeklyFinTable = financeScreenDal.getWeeklyFinanceStock(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tcProductfilter, tnVirtualLedger, tnEPN80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, tcImportedfile);

                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                dsLedgerStock = financeScreenDal.getWeeklyLedgerStock(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tcProductfilter, tnVirtualLedger, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);


                // Each list stays null when its source table is absent. For example, a finance set
                // with only one table leaves FinclivaltdTopTable null.
                List<Model.getSubFinClientlisttable> FinDaltdclivalTable = null;
                if (WeeklyFinTable != null && WeeklyFinTable.Tables.Count >= 1)
                {
                    FinDaltdclivalTable = FillSubFinAccounts(WeeklyFinTable.Tables[0]);
                }

                List<Model.getSubFinClientlisttable> FinclivaltdTopTable = null;
                if (WeeklyFinTable != null && WeeklyFinTable.Tables.Count >= 2)
                {
                    FinclivaltdTopTable = FillSubFinAccounts(WeeklyFinTable.Tables[1]);
                }

                List<Model.getWeeklyLedgerClearStk> FinClearTable = null;
                if (dsLedgerStock != null && dsLedgerStock.Tables.Count >= 1)
                {
                    FinClearTable = FillWeekClearStk(dsLedgerStock.Tables[0]);
                }

                List<Model.getWeeklyLedgerUNClearStk> FinUNClearTable = null;
                if (dsLedgerStock != null && dsLedgerStock.Tables.Count >= 2)
                {
                    FinUNClearTable = FillWeekUNClearStk(dsLedgerStock.Tables[1]);
                }

                // The four lists are packed in a fixed order: valuation, top, cleared, uncleared.
                // The reader of the zip depends on that position, and null lists are passed as
                // they are.
                containers = Compressor.AddCollection(new[] { Compressor.ExeByte(FinDaltdclivalTable, ""), Compressor.ExeByte(FinclivaltdTopTable, ""), Compressor.ExeByte(FinClearTable, ""), Compressor.ExeByte(FinUNClearTable, "") });
                return Compressor.Execute(containers, true, false, "");
            }
            else if (tcProductfilter == Model.Constant.FINANCE_WEEKLY_FINDIGITAL)
            {
                int chunksize = 0;
                // A virtual ledger value of 1 drops the single client code, so only the filter
                // string selects clients.
                if(tnVirtualLedger == 1)
                {
                    tcClientCode = "";
                }
                // The chunk size of 10000 is passed to Financedigitalclifilter, which returns the
                // list of file names it produced.
                chunksize = 10000;
                List<Model.ListContainer> data_ret = new List<Model.ListContainer>();
                // Replace is case-sensitive here, so only a lower-case "client" segment of the
                // download path is swapped for "NSEDigital".
                string lcFileName = bllBase.getDownloadPath("", false).Replace("client", "NSEDigital") + "DigitalSignature" + bllBase.getFileName() + "_.txt";
                List<string> filenames =
                new bllFinanceScreen(CurrUserObj).Financedigitalclifilter
                  (tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, lcFileName, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, chunksize, lcDownloadDir, tnIncludeinstitution, tnImportedfile, tcImportedfile);
                // The zip is named after the text file without its "_.txt" tail. For example,
                // "DigitalSignatureX_.txt" becomes "DigitalSignatureX".
                return Compressor.createZip(Path.GetFileName(lcFileName).Replace("_.txt", ""), filenames.ToArray());
            }
            else
            {
                // An imported client list replaces both single-client inputs. For example, codes A
                // and B become the filter "A|#|B|#|" with an empty client code.
                if (lstCliImp != null && lstCliImp.Count > 0)
                {
                    tcClientcodefilter = tcClientCode = string.Empty;
                    foreach (var item in lstCliImp)
                    {
                        tcClientcodefilter = tcClientcodefilter + item.CCLIENTCODE + "|#|";
                    }
                }

                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                lcReturnTable = financeScreenDal.getSubFinClientlisttable(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, tcProductfilter, tnVirtualLedger, tnEPN80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, tcImportedfile);

                // "YesServerDir" writes output on the server and returns a ServerZip of it. Any
                // other value returns the rows as a serialized list.
                if (lcDownloadDir == "YesServerDir")
                {
                    // tnIgnoreeconfirm set to 3 selects the margin view, which is written as XML
                    // under a fresh GUID.
                    if (tnIgnoreeconfirm == 3)
                    {
                        lcReturnTable.TableName = "MarginReportTemp";

                        if (lcReturnTable != null && lcReturnTable.Rows.Count == 0)
                        {
                            // An empty margin result stops here with an exception instead of
                            // producing an empty file.
                            throw new Exception("No Data Found For View");
                        }
                        string outputFilename = "";
                        outputFilename = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(lcReturnTable.DefaultView.ToTable(), outputFilename, true);
                        p_OutputType = outputFilename;
                        DisposeDataTable(ref lcReturnTable);
                        return ServerZip.fnZipData(outputFilename);
                    }
                    else
                    {
                    DosNormalBrokerageMaster.Ledger _PostTable = new DosNormalBrokerageMaster.Ledger(CurrUserObj);
                    // Report type from tnIgnoreeconfirm: 0 gives Ledger, 1 gives Trading, and any
                    // other value except 3, which was handled above, gives Margin.
                    _PostTable.tcReportselect = (tnIgnoreeconfirm == 0 ? "Ledger" : (tnIgnoreeconfirm == 1 ? "Trading" : "Margin"));
                    // The output name is the client code, or a generated name when no code is set,
                    // followed by "_". The same name is then handed to ServerZip.
                    _PostTable.tcOutputfile = (string.IsNullOrWhiteSpace(tcClientCode) ? bllBase.getFileName() : tcClientCode) + "_";
                    _PostTable.tnTotcopies = 1;
                    _PostTable.tnEntireexchange = 0;
                    _PostTable.gcFinancialyear = CurrUserObj.FinancialYear;
                    _PostTable.gcFirmname = CurrUserObj.CompanyName;
                    _PostTable.PrintBody(lcReturnTable, "YesServerDir");
                       return ServerZip.fnZipData(_PostTable.tcOutputfile);
                    }

                }
                else
                {
                    List<Model.getSubFinClientlisttable> costacc = new List<Model.getSubFinClientlisttable>();
                    costacc = FillSubFinAccounts(lcReturnTable);
                    containers = Compressor.AddCollection(new[] { Compressor.ExeByte(costacc, "") });
                    // The source table and the list are released once the containers have been
                    // built, before Execute produces the zip.
                    DisposeDataTable(ref lcReturnTable);
                    costacc.Clear();
                    costacc = null;
                    return Compressor.Execute(containers, true, false, "");
                }

            }
        }

        /// <summary>
        /// Returns the firm details dataset from DAL.dalContracts. It is merged or added as the
        /// company table in the e-mail and server-zip outputs.
        /// </summary>
        public DataSet getCompanyDetails()
        {
            return new DAL.dalContracts(CurrUserObj).GetFirmDetails();
        }

        /// <summary>
        /// Builds the seven-table exchange ledger set, and for non-virtual ledgers also writes it
        /// to a GUID-named XML before returning.
        /// </summary>
        public DataSet getWeeklyLedgerPDF(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear, int tnVirtualLedger, out string p_OutputType, out string p_SEBINo, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int tnEPN80 , int tnIncludemarginacc, int tnIncludeinstitution, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            DataTable lcReturnTable = new DataTable();
            DataSet dsLedgerStock = new DataSet();
            DataTable companymast = new DataTable();
            DataTable setuppara = new DataTable();
            DataTable finHeaderTable = new DataTable();
            DataTable finBodyTable = new DataTable();
            DataTable finFooterTable = new DataTable();

            try
            {
                p_OutputType = "";
                p_SEBINo = "";
                // The exchange lookup uses the same first-NSECM rule as the exchange branch of
                // getSubFinClientlisttable.
                DataTable lcExchange = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "", "BSECM", "", "");
                List<Model.getExchangemaster> lstExchange = FillExchangemaster(lcExchange);
                var vExc = lstExchange.Where(x => x.Exchange == Model.Constant.EXCHANGE_NSECM).ToList();
                if (vExc != null && vExc.Count() > 0)
                {
                    Model.getExchangemaster vEntity = vExc[0];
                    p_SEBINo = vEntity.SEBINO;
                    vEntity = null;
                }
                vExc.Clear();
                vExc = null;
                lstExchange.Clear();
                lstExchange = null;
                DisposeDataTable(ref lcExchange);

                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                // The product filter is fixed to the exchange value whatever the caller asked for,
                // so the e-mail path always gets exchange-shaped tables.
                dsLedgerStock = financeScreenDal.getWeeklyLedgerStock(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, PreFinancialYear, Model.Constant.FINANCE_WEEKLY_Exchange, tnVirtualLedger, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);
                companymast = new evviLorClassLibrary(CurrUserObj).getFirmCreationMaster();
                setuppara = new evviLorClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                finHeaderTable = dsLedgerStock.Tables[0];
                finHeaderTable.TableName = "FINVOUCHTABLE";
                finBodyTable = dsLedgerStock.Tables[1];
                finBodyTable.TableName = "FINREJVOUCHTABLE";
                finFooterTable = dsLedgerStock.Tables[2];
                finFooterTable.TableName = "FINCLEARINGMINTABLE";
                companymast.TableName = "COMPANYMAST";
                setuppara.TableName = "SETUPPARA";
                DataSet FinNSECMStockTable = new DataSet();
                // Copies let the finally block dispose the original tables without touching the
                // set being returned.
                FinNSECMStockTable.Tables.Add(finHeaderTable.Copy());
                FinNSECMStockTable.Tables.Add(finBodyTable.Copy());
                FinNSECMStockTable.Tables.Add(finFooterTable.Copy());
                FinNSECMStockTable.Tables.Add(companymast.Copy());
                FinNSECMStockTable.Tables.Add(setuppara.Copy());
                FinNSECMStockTable.Tables.Add(dsLedgerStock.Tables[3].Copy());
                FinNSECMStockTable.Tables.Add(dsLedgerStock.Tables[4].Copy());
                // A virtual ledger value of 1 skips the file, and p_OutputType stays empty.
                if (tnVirtualLedger != 1)
                {
                    string lcFile = string.Format("DailyBhavcopy_{0}.xml", Guid.NewGuid());
                    string lcOutputFile = string.Format(@"{0}{1}", bllBase.getDownloadPath("", false), lcFile);
                    p_OutputType = bllBase.getDownloadPath("", false) + lcFile;
                    // The write runs on a thread-pool task that is waited on, so the file is
                    // complete when this returns.
                    WriteDataSetInBackground(lcOutputFile, FinNSECMStockTable);
                }
                return FinNSECMStockTable;
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace, and the
                // finally block still runs before the exception leaves.
                throw;
            }
            finally
            {
                // Only the working tables and the fetched set are disposed here.
                // FinNSECMStockTable, built from copies, is returned untouched.
                DisposeDataSet(ref dsLedgerStock);
                DisposeDataTable(ref lcReturnTable);
                DisposeDataTable(ref companymast);
                DisposeDataTable(ref setuppara);
                DisposeDataTable(ref finHeaderTable);
                DisposeDataTable(ref finBodyTable);
                DisposeDataTable(ref finFooterTable);
            }
        }

        /// <summary>
        /// Throws unless folder plus fileName resolves to a path inside folder. The file name is
        /// appended directly, so folder should end with a separator. For example, "C:\out\" with
        /// "..\x.zip" resolves to "C:\x.zip" and throws. "C:\out" with "x" gives "C:\outx", which
        /// also fails the check.
        /// </summary>
        private static void EnsureInsideFolder(string folder, string fileName)
        {
            // Trimming and then re-adding one separator makes "C:\out" and "C:\out\" both become
            // "C:\out\". A sibling folder such as "C:\outside" therefore cannot pass as a prefix
            // match. A null or empty folder falls back to the current directory.
            string lcBase = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath((folder ?? string.Empty) + fileName);
            // The comparison ignores case, which matches how Windows paths are compared.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name: " + fileName);
            }
        }

        /// <summary>
        /// Starts the schema-included write on a background task and waits for it to finish.
        /// </summary>
        private void WriteDataSetInBackground(string filename, DataSet flDataset)
        {
            // DataSetWriteState carries the dataset and target path to the task. The 0 passed to
            // StartNew is only the task's state argument.
            DataSetWriteState writeState = new DataSetWriteState();
            writeState.DataSet = flDataset;
            writeState.FilePath = filename;
            List<Task> tasks = new List<Task>();
            tasks.Add(Task.Factory.StartNew(new Action<object>(writeState.WriteSchemaToFile), 0));
            // WaitAll blocks until the write ends and rethrows any failure wrapped in an
            // AggregateException.
            Task.WaitAll(tasks.ToArray());
        }
        /// <summary>
        /// Maps each row to an e-mail log entry and returns an empty list for a null table.
        /// Convert.ToString turns DBNull into an empty string, but a missing column throws.
        /// </summary>
        public static List<Model.EmailLogGrid> FillSubWeeklyClient(DataTable vDataTable, string tcFirmNumber)
        {
            List<Model.EmailLogGrid> vlstTable = new List<Model.EmailLogGrid>();
            try
            {
                if (vDataTable != null)
                {
                    vlstTable = (from DataRow rowTable in vDataTable.Rows
                                 select new Model.EmailLogGrid
                                 {
                                     CCLIENTCODE = Convert.ToString(rowTable["CCLIENTCODE"]),
                                     CNAME1 = Convert.ToString(rowTable["CNAME1"]),
                                     CCONTACTPERSON1 = Convert.ToString(rowTable["CCONTACTPERSON1"]),
                                     CEMAILID1 = Convert.ToString(rowTable["CEMAILID1"]),
                                     Subject = Convert.ToString(rowTable["SUBJECT"])
                                 }).ToList();
                }
            }
            finally
            {
            }
            return vlstTable;
        }
        /// <summary>
        /// Maps cleared stock rows one to one and returns an empty list for a null table. Text
        /// columns use ToString, so DBNull becomes empty.
        /// </summary>
        public static List<Model.getWeeklyLedgerClearStk> FillWeekClearStk(DataTable vDataTable)
        {
            List<Model.getWeeklyLedgerClearStk> vlstTable = new List<Model.getWeeklyLedgerClearStk>();
            try
            {
                if (vDataTable != null)
                {
                    vlstTable = (from DataRow rowTable in vDataTable.Rows
                                 select new Model.getWeeklyLedgerClearStk
                                 {
                                     CCLIENTNAME1 = rowTable["CCLIENTNAME1"].ToString(),
                                     CCLIENTNAME2 = rowTable["CCLIENTNAME2"].ToString(),
                                     CCLIENTNAME3 = rowTable["CCLIENTNAME3"].ToString(),
                                     CMAILINGADDRESS1 = rowTable["CMAILINGADDRESS1"].ToString(),
                                     CMAILINGADDRESS2 = rowTable["CMAILINGADDRESS2"].ToString(),
                                     CMAILINGADDRESS3 = rowTable["CMAILINGADDRESS3"].ToString(),
                                     CPHYSICALADDRESS1 = rowTable["CPHYSICALADDRESS1"].ToString(),
                                     CPHYSICALADDRESS2 = rowTable["CPHYSICALADDRESS2"].ToString(),
                                     CPHYSICALADDRESS3 = rowTable["CPHYSICALADDRESS3"].ToString(),
                                     ALIAS_NAME1 = rowTable["ALIAS_NAME1"].ToString(),
                                     ALIAS_NAME2 = rowTable["ALIAS_NAME2"].ToString(),
                                     ALIAS_NAME3 = rowTable["ALIAS_NAME3"].ToString(),
                                     MAIL_ADDR1 = rowTable["MAIL_ADDR1"].ToString(),
                                     MAIL_ADDR2 = rowTable["MAIL_ADDR2"].ToString(),
                                     MAIL_ADDR3 = rowTable["MAIL_ADDR3"].ToString(),
                                     PCS_ADDR1 = rowTable["PCS_ADDR1"].ToString(),
                                     PCS_ADDR2 = rowTable["PCS_ADDR2"].ToString(),
                                     PCS_ADDR3 = rowTable["PCS_ADDR3"].ToString(),
                                     DTRANSDATE = Convert.ToDateTime(rowTable["DTRANSDATE"]),
                                     CBOOKTYPE = rowTable["CBOOKTYPE"].ToString(),
                                     CMIR = rowTable["CMIR"].ToString(),
                                     CISIN = rowTable["CISIN"].ToString(),
                                     CNOTES = rowTable["CNOTES"].ToString(),
                                     CSCRIP = rowTable["CSCRIP"].ToString(),
                                     CSERIES = rowTable["CSERIES"].ToString(),
                                     CVALUE = rowTable["CVALUE"].ToString(),
                                     OPENQTY = Convert.ToDecimal(rowTable["OPENQTY"]),
                                     QTYRECEIPT = Convert.ToDecimal(rowTable["QTYRECEIPT"]),
                                     QTYTRANSIN = Convert.ToDecimal(rowTable["QTYTRANSIN"]),
                                     QTYISSUE = Convert.ToDecimal(rowTable["QTYISSUE"]),
                                     QTYTRANSOUT = Convert.ToDecimal(rowTable["QTYTRANSOUT"]),
                                     CSETT_NO = rowTable["CSETT_NO"].ToString(),
                                     CSETT_TYPE = rowTable["CSETT_TYPE"].ToString(),
                                     CPROCLEVEL = rowTable["CPROCLEVEL"].ToString(),
                                     CPROCCODE = rowTable["CPROCCODE"].ToString(),
                                     CPROCDESCRIPTION = rowTable["CPROCDESCRIPTION"].ToString(),
                                     CNOTESCODE = rowTable["CNOTESCODE"].ToString(),
                                     CNOTEDESCRPTION = rowTable["CNOTEDESCRPTION"].ToString(),
                                     CPROCFLAG = rowTable["CPROCFLAG"].ToString(),
                                     CPERIPURPOSE = rowTable["CPERIPURPOSE"].ToString()
                                 }).ToList();
                }
            }
            finally
            {
            }
            // The caller receives either the complete list or an exception, never a partly filled
            // list.
            return vlstTable;
        }
    }
}
