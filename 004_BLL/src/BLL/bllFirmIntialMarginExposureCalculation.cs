/*
 * Builds client margin-exposure exports and files from data that the DAL returns, and packs each
 * result as a Model.clsZipFile. derpossummary takes the position summary as a DataTable, saves it
 * as XML with its schema, maps each row to Model.FONOPLDER and compresses the list.
 * DosFONOPLFileCreation reads a compressed FONOPLDER list back from the download folder and prints
 * it to a .dos report through ClientReportPrinter. OmnenowRisklimitfile has the DAL write a risk
 * limit file and zips only that file. The DAL-calling methods share one DAL field, which each
 * creates at the start and releases in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public class bllFirmIntialMarginExposureCalculation : BllDisposable
    {
        /// <summary>
        /// The user passed to the constructor. It is handed to every DAL and report printer this
        /// class creates, and its FinancialYear goes into the printed report.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get;
            set;
        }  = null;

        /// <summary>
        /// Holds the DAL only while derpossummary or OmnenowRisklimitfile is running. Each of those
        /// methods assigns a new instance here and releases it in its finally block.
        /// </summary>
        private DAL.dalFirmIntialMarginExposureCalculation dalFirmIntialMarginExposureCalculationObj = null;
        public bllFirmIntialMarginExposureCalculation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #region Dispose Control

        /// <summary>
        /// Disposes the current DAL and clears the field, so a second call does nothing. The next
        /// public call builds a new DAL.
        /// </summary>
        void disposeAllDisposableInLocalDal()
        {
            if (dalFirmIntialMarginExposureCalculationObj != null)
            {
                dalFirmIntialMarginExposureCalculationObj.Dispose();
                dalFirmIntialMarginExposureCalculationObj = null;
            }
        }

        #endregion

        #region Firm Based FONOPLDER File Export
        /// <summary>
        /// Gets the summary rows from the DAL, saves them as an XML file and returns the same rows
        /// as a compressed FONOPLDER list. The XML path goes back through vXmlFileName, which is
        /// set to an empty string first because an out parameter must be assigned.
        /// </summary>
        public Model.clsZipFile derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock, string tcSettlementfilter, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, out string vXmlFileName, int tnPickupltp, DateTime tdMarketdate)
        {
            vXmlFileName = string.Empty;
            List<Model.FONOPLDER> vFonopllist = null;
            DataTable vdttemp = null;
            try
            {
                dalFirmIntialMarginExposureCalculationObj = new DAL.dalFirmIntialMarginExposureCalculation(CurrUserObj);
                vdttemp = dalFirmIntialMarginExposureCalculationObj.derpossummary(tnDatasessionid, tcExchangecode, tcBooktypecode, tnVallan, tdTransactiondate, tcDbfalias, tnAngleselection, tcBackend, tnOnlyfofa, tdFinancedate, tnExcludebillspan, tlFamily, tnOnlyviolation, tnViolationamount, tcOrderdataby, tnIgnoresubbroker, tnClienttrades, tnFoStocks, tnMarginstock, tcSettlementfilter, tnIlliquidpickup, tdIlliquiddate, tnAllSms, tnCorporateCollateralfactor, tnPickupltp, tdMarketdate);
                // The XML path joins the download path with a generated file name and ".xml".
                // Nothing here checks whether a file with that name already exists.
                vXmlFileName = $"{bllBase.getDownloadPath("", false)}{bllBase.getFileName()}.xml";
                // The table name becomes the root element name in the XML, so a reader of this
                // file expects "DERPOSSUMMARY".
                vdttemp.TableName = "DERPOSSUMMARY";
                // WriteSchema stores the column types together with the data, so the file can be
                // read back into a DataTable with its types kept. The file is written before the
                // row conversion, so it exists even if a later step throws.
                vdttemp.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                vFonopllist = convertToGeneric(vdttemp);
                // The finally block runs after Compressor.Execute returns, so the DataTable and
                // the list are released only after compression is complete.
                return Compressor.Execute(vFonopllist, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Cleanup runs on success and on failure, so the DAL and the table are released
                // even when the DAL query or the XML write throws.
                disposeAllDisposableInLocalDal();
                DisposeDataTable(ref vdttemp);
                this.DisposeGenericList(ref vFonopllist);
            }
        }

        /// <summary>
        /// Maps each DataRow to a FONOPLDER. Any of the fixed columns read without a
        /// Columns.Contains check must be in the table, because the DataRow indexer throws
        /// ArgumentException for an unknown column name. An empty table gives an empty list.
        /// </summary>
        List<Model.FONOPLDER> convertToGeneric(DataTable vdtTemp)
        {
            double? nulldbl = null;
            List<Model.FONOPLDER> vReturnList = null;
            try
            {
                // Most numeric amounts are read twice: once for the zero test and once for the
                // value. A zero becomes null. For example, NTOTCASH 0 maps to null and 1500.5 maps
                // to 1500.5. NCASHPERCENTAGE is the only numeric field that keeps a zero as 0.
                vReturnList = (from DataRow vrow in vdtTemp.Rows
                               select new Model.FONOPLDER
                               {
                                   // Fields from CBRANCHNAME onward come from optional columns and
                                   // fall back to an empty string when the column is missing. The
                                   // branch, family, team leader, introducer, relationship, dealer
                                   // and RO/ZO fields also apply ?? string.Empty to the value. The
                                   // head and manager code and name fields use bllBase.String's
                                   // result as it is.
                                   CCLIENTCODE = bllBase.String(vrow["CCLIENTCODE"]),
                                   CCLIENTNAME = bllBase.String(vrow["CCLIENTNAME"]),
                                   CBRANCHCODE = bllBase.String(vrow["CBRANCHCODE"]),
                                   CDEALERCODE = bllBase.String(vrow["CDEALERCODE"]),
                                   CFAMILYCODE = bllBase.String(vrow["CFAMILYCODE"]),
                                   CSUBCODE = bllBase.String(vrow["CSUBCODE"]),
                                   CTEAMLEADERCODE = bllBase.String(vrow["CTEAMLEADERCODE"]),
                                   CINTRODUCERCODE = bllBase.String(vrow["CINTRODUCERCODE"]),
                                   CLASCLIENT = bllBase.String(vrow["CLASCLIENT"]),
                                   CINTERNETTRADINGCLIENT = bllBase.String(vrow["CINTERNETTRADINGCLIENT"]),
                                   CCLIENTPAYCATEGORY = bllBase.String(vrow["CCLIENTPAYCATEGORY"]),
                                   CENABLEEXCHANGEMARGINRULES = bllBase.String(vrow["CENABLEEXCHANGEMARGINRULES"]),
                                   NCASHPERCENTAGE = bllBase.Double(vrow["NCASHPERCENTAGE"]),
                                   NTOTCASH = bllBase.Double(vrow["NTOTCASH"]) == 0 ? nulldbl : bllBase.Double(vrow["NTOTCASH"]),
                                   NCOLLAT1 = bllBase.Double(vrow["NCOLLAT1"]) == 0 ? nulldbl : bllBase.Double(vrow["NCOLLAT1"]),
                                   NCOLLAT2 = bllBase.Double(vrow["NCOLLAT2"]) == 0 ? nulldbl : bllBase.Double(vrow["NCOLLAT2"]),
                                   NPERSONALPOA = bllBase.Double(vrow["NPERSONALPOA"]) == 0 ? nulldbl : bllBase.Double(vrow["NPERSONALPOA"]),
                                   NSPANMAR = bllBase.Double(vrow["NSPANMAR"]) == 0 ? nulldbl : bllBase.Double(vrow["NSPANMAR"]),
                                   NMTMLOSS = bllBase.Double(vrow["NMTMLOSS"]) == 0 ? nulldbl : bllBase.Double(vrow["NMTMLOSS"]),
                                   NETFIG = bllBase.Double(vrow["NETFIG"]) == 0 ? nulldbl : bllBase.Double(vrow["NETFIG"]),
                                   NFINPOSDR = bllBase.Double(vrow["NFINPOSDR"]) == 0 ? nulldbl : bllBase.Double(vrow["NFINPOSDR"]),
                                   NFINPOSCR = bllBase.Double(vrow["NFINPOSCR"]) == 0 ? nulldbl : bllBase.Double(vrow["NFINPOSCR"]),
                                   NACTUALSPANMAR = bllBase.Double(vrow["NACTUALSPANMAR"]) == 0 ? nulldbl : bllBase.Double(vrow["NACTUALSPANMAR"]),
                                   NCASHSHORT = bllBase.Double(vrow["NCASHSHORT"]) == 0 ? nulldbl : bllBase.Double(vrow["NCASHSHORT"]),
                                   NCOLLSHORT = bllBase.Double(vrow["NCOLLSHORT"]) == 0 ? nulldbl : bllBase.Double(vrow["NCOLLSHORT"]),
                                   NTOTALMAR = bllBase.Double(vrow["NTOTALMAR"]) == 0 ? nulldbl : bllBase.Double(vrow["NTOTALMAR"]),
                                   NMARVIOLAT = bllBase.Double(vrow["NMARVIOLAT"]) == 0 ? nulldbl : bllBase.Double(vrow["NMARVIOLAT"]),
                                   NFCOLLCASH = bllBase.Double(vrow["NFCOLLCASH"]) == 0 ? nulldbl : bllBase.Double(vrow["NFCOLLCASH"]),
                                   NFNETRECPAY = bllBase.Double(vrow["NFNETRECPAY"]) == 0 ? nulldbl : bllBase.Double(vrow["NFNETRECPAY"]),
                                   CMOBILE = bllBase.String(vrow["CMOBILE"]),
                                   NMCXSPANACTUAL = bllBase.Double(vrow["NMCXSPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NMCXSPANACTUAL"]),
                                   NNCDXSPANACTUAL = bllBase.Double(vrow["NNCDXSPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NNCDXSPANACTUAL"]),
                                   NMCXCURSPANACTUAL = bllBase.Double(vrow["NMCXCURSPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NMCXCURSPANACTUAL"]),
                                   NNSECURSPANACTUAL = bllBase.Double(vrow["NNSECURSPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NNSECURSPANACTUAL"]),
                                   NNSESPANACTUAL = bllBase.Double(vrow["NNSESPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NNSESPANACTUAL"]),
                                   NOTHERSPANACTUAL = bllBase.Double(vrow["NOTHERSPANACTUAL"]) == 0 ? nulldbl : bllBase.Double(vrow["NOTHERSPANACTUAL"]),
                                   CSENDSMS = bllBase.String(vrow["CSENDSMS"]),
                                   CINDICATOR = bllBase.String(vrow["CINDICATOR"]),
                                   NVALUE = bllBase.Double(vrow["NVALUE"]) == 0 ? nulldbl : bllBase.Double(vrow["NVALUE"]),
                                   CSMSMESSAGE = bllBase.String(vrow["CSMSMESSAGE"]),
                                   Cbranchname = vdtTemp.Columns.Contains("CBRANCHNAME") ? bllBase.String(vrow["CBRANCHNAME"]) ?? string.Empty : string.Empty,
                                   Cfamilyname = vdtTemp.Columns.Contains("CFAMILYNAME") ? bllBase.String(vrow["CFAMILYNAME"]) ?? string.Empty : string.Empty,
                                   Csubfamilyname = vdtTemp.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(vrow["CSUBFAMILYNAME"]) ?? string.Empty : string.Empty,
                                   Cteamleadername = vdtTemp.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(vrow["CTEAMLEADERNAME"]) ?? string.Empty : string.Empty,
                                   Cintroducername = vdtTemp.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(vrow["CINTRODUCERNAME"]) ?? string.Empty : string.Empty,
                                   Crelationshipname = vdtTemp.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(vrow["CRELATIONSHIPNAME"]) ?? string.Empty : string.Empty,
                                   Cdealername = vdtTemp.Columns.Contains("CDEALERNAME") ? bllBase.String(vrow["CDEALERNAME"]) ?? string.Empty : string.Empty,
                                   Cnationalheadcode = vdtTemp.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(vrow["CNATIONALHEADCODE"]) : "",
                                   Cnationalheadname = vdtTemp.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(vrow["CNATIONALHEADNAME"]) : "",
                                   Cregionalheadcode = vdtTemp.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(vrow["CREGIONALHEADCODE"]) : "",
                                   Cregionalheadname = vdtTemp.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(vrow["CREGIONALHEADNAME"]) : "",
                                   Cregionalmanagercode = vdtTemp.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(vrow["CREGIONALMANAGERCODE"]) : "",
                                   Cregionalmanagername = vdtTemp.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(vrow["CREGIONALMANAGERNAME"]) : "",
                                   Careamanagercode = vdtTemp.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(vrow["CAREAMANAGERCODE"]) : "",
                                   Careamanagername = vdtTemp.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(vrow["CAREAMANAGERNAME"]) : "",
                                   Cbranchmanagercode = vdtTemp.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(vrow["CBRANCHMANAGERCODE"]) : "",
                                   Cbranchmanagername = vdtTemp.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(vrow["CBRANCHMANAGERNAME"]) : "",
                                   Cclusterheadcode = vdtTemp.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(vrow["CCLUSTERHEADCODE"]) : "",
                                   Cclusterheadname = vdtTemp.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(vrow["CCLUSTERHEADNAME"]) : "",
                                   Cteammanagercode = vdtTemp.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(vrow["CTEAMMANAGERCODE"]) : "",
                                   Cteammanagername = vdtTemp.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(vrow["CTEAMMANAGERNAME"]) : "",
                                   Crocode = vdtTemp.Columns.Contains("CROCODE") ? bllBase.String(vrow["CROCODE"]) ?? string.Empty : string.Empty,
                                   Czocode = vdtTemp.Columns.Contains("CZOCODE") ? bllBase.String(vrow["CZOCODE"]) ?? string.Empty : string.Empty,
                                   Croname = vdtTemp.Columns.Contains("CRONAME") ? bllBase.String(vrow["CRONAME"]) ?? string.Empty : string.Empty,
                                   Czoname = vdtTemp.Columns.Contains("CZONAME") ? bllBase.String(vrow["CZONAME"]) ?? string.Empty : string.Empty
                               }).ToList();
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller. No partial list is returned.
                throw ex;
            }
            return vReturnList;
        }
        #endregion

        #region FONOPFILE FILE Creation From DERPOS DATA Summary FXML
        /// <summary>
        /// Turns a compressed FONOPLDER list kept in the download folder into a printed .dos report
        /// and returns it zipped. The input name is validated before any file is read. Both folder
        /// checks throw ArgumentException before any I/O happens.
        /// </summary>
        public Model.clsZipFile DosFONOPLFileCreation(string cFileName, string calledFor, int tnCopies, string companyName, string TransactionDate, string LedgerDate, string Exchange, string OutputFileName)
        {
            // This empty table is replaced by the table built from the decompressed list.
            DataTable vDtSortedData = new DataTable();
            string vFilefullpath = bllBase.getDownloadPath(cFileName);
            // Stops cFileName from reaching outside the download folder, for example with a name
            // such as "..\\other.bin", which resolves to a path outside the root.
            if (!isInsideFolder(bllBase.getDownloadPath(string.Empty), vFilefullpath))
            {
                throw new ArgumentException("File name must refer to a file inside the download folder.", nameof(cFileName));
            }
            // A blank OutputFileName is allowed and means a generated name is used. A name with
            // any folder part is rejected. For example, "sub\\RISK" has the file name "RISK",
            // which does not equal the input, so it fails the check.
            if (!string.IsNullOrWhiteSpace(OutputFileName) && Path.GetFileName(OutputFileName) != OutputFileName)
            {
                throw new ArgumentException("Output file name must not contain a folder.", nameof(OutputFileName));
            }
            byte[] byteArr = File.ReadAllBytes(vFilefullpath);
            // The file is expected to hold the same List<Model.FONOPLDER> type that derpossummary
            // passes to Compressor.Execute. The list is then turned back into a DataTable for the
            // printer.
            List<Model.FONOPLDER> DecompVdtDerposGeneratedData = Compressor.DecompExecute<List<Model.FONOPLDER>>(byteArr);
            vDtSortedData = XmlFileWriter.ListToDataTable<Model.FONOPLDER>(DecompVdtDerposGeneratedData);

            Reports.ClientReports.ClientReportPrinter dalFONOPLDERObj = new Reports.ClientReports.ClientReportPrinter(CurrUserObj);
            dalFONOPLDERObj.tcReportselect = calledFor;
            // ".dos" is always added to the name. For example, "RISK" becomes "RISK.dos", and
            // "RISK.txt" becomes "RISK.txt.dos".
            dalFONOPLDERObj.tcOutputfile = $"{ (string.IsNullOrWhiteSpace(OutputFileName)? bllBase.getFileName() : OutputFileName)}.dos";
            dalFONOPLDERObj.tnTotcopies = tnCopies;
            dalFONOPLDERObj.gcFinancialyear = CurrUserObj.FinancialYear;
            dalFONOPLDERObj.gcFirmname = companyName;
            // The printer settings must all be assigned before PrintReport, which writes the file
            // named by tcOutputfile. That same name is then passed to the zip step.
            dalFONOPLDERObj.PrintReport(vDtSortedData, TransactionDate, LedgerDate, Exchange);
            return ServerZip.fnZipData(dalFONOPLDERObj.tcOutputfile);
        }

        /// <summary>
        /// Returns true when vPath resolves to a location under vBaseFolder. An empty base means
        /// the current directory. Both paths are made absolute with Path.GetFullPath, so relative
        /// parts and ".." segments are resolved before the comparison.
        /// </summary>
        private static bool isInsideFolder(string vBaseFolder, string vPath)
        {
            string vRoot = Path.GetFullPath(string.IsNullOrEmpty(vBaseFolder) ? "." : vBaseFolder);
            // A trailing separator is added so that a sibling folder with the same prefix does not
            // match. For example, with the root "C:\\dl\\", the path "C:\\dl2\\x" is rejected, but
            // it would pass a check against "C:\\dl".
            if (!vRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                vRoot += Path.DirectorySeparatorChar;
            }
            // The comparison ignores case, so "C:\\DL\\a" counts as being inside "c:\\dl\\".
            return Path.GetFullPath(vPath).StartsWith(vRoot, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region NOW OMNE RISK FILE EXPORT

        /// <summary>
        /// The caller's tcFilepath is replaced by the download path before it is used. The DAL then
        /// writes a risk limit file there and returns its path in tcRiskfile, and only that one
        /// file is zipped.
        /// </summary>
        public Model.clsZipFile OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, bool tlPriderenfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {

            tcFilepath = bllBase.getDownloadPath("", false);
            List<string> files = new List<string>();
            Model.clsZipFile vclsZipFileobj = null;
            DataTable vtempDt = null;
            try
            {
                dalFirmIntialMarginExposureCalculationObj = new DAL.dalFirmIntialMarginExposureCalculation(CurrUserObj);
                // tcRiskfile is assigned here by the DAL. If the DAL throws, the exception is
                // rethrown before the file is zipped.
                vtempDt = dalFirmIntialMarginExposureCalculationObj.OmnenowRisklimitfile(tcFilepath, tcDeposxmlfile, tcVersionnumber, tlPriderenfile, tcExchangeoperation, tnIgnoreProvider,out tcRiskfile);
                files.Add(tcRiskfile);

                // The zip is named with a newly generated file name, which is separate from the
                // name used for the risk file.
                vclsZipFileobj = Compressor.createZip(bllBase.getFileName(), files.ToArray());

                // Only the stream and the name are copied into a new clsZipFile, so the object
                // from createZip is not returned itself.
                return new Model.clsZipFile
                {
                    ZipStream = vclsZipFileobj.ZipStream,
                    ZipName = vclsZipFileobj.ZipName
                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Cleanup runs after the return value is built, so the ZipStream already placed in
                // the returned object is not affected by clearing vclsZipFileobj.
                disposeAllDisposableInLocalDal();
                files.Clear();
                files = null;
                DisposeDataTable(ref vtempDt);
                vclsZipFileobj = null;
            }
        }
        #endregion
    }
}
