/*
 * Builds the stock limit risk monitoring view for a transaction date and a selection value, and
 * provides that date from the data layer. A request loads one DataTable through the data layer and
 * starts a background worker on a copy of it. That worker writes a CSV file and a zip named by a
 * fresh GUID. Meanwhile the calling thread maps the same rows to model objects, chunks and
 * compresses them, and returns them packed together with that GUID. The two paths share only the
 * GUID string and their separate table copies, so the method can return before the file export
 * finishes.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public class bllMFRiskMonitoringView : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to every data layer object created here, so each
        /// query runs for the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllMFRiskMonitoringView(modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
        /// <summary>
        /// Delegates to the data layer, which sets dTransdate through its own out parameter; the
        /// table it returns is not used, and the returned message is always the empty string.
        /// </summary>
        public string getTransDateDt(out DateTime dTransdate)
        {
            string sMsg = string.Empty;
            dTransdate = default(DateTime);
            DataTable dt = new DataTable();
            dt = new dalMFRiskMonitoringView(CurrUserObj).getTransDateDt(out dTransdate);
            return sMsg;
        }
        /// <summary>
        /// The returned package carries two byte entries: entry 0 is the compressed serialized row
        /// data and entry 1 is the UTF-8 GUID string. That GUID also names the CSV and zip that the
        /// background export writes.
        /// </summary>
        public clsZipFile GetStocklimitViewdetails( DateTime dTransactionDate, int nAngleSelection)
        {
            bllBase.WriteLog("bllGetStocklimitViewdetails", "Data Request Started", "_IsShowDebug", true);
            DataTable dt = new DataTable();
            List<ListContainer> objListContainer = new List<ListContainer>();
            string fileGuid = "";
            dt = new dalMFRiskMonitoringView(CurrUserObj).GetStocklimitViewdetails(dTransactionDate, nAngleSelection);
            bllBase.WriteLog("bllGetStocklimitViewdetails", "Data Request Cmp", "_IsShowDebug", true);
            // Guid.ToString() gives 36 characters in the hyphenated form, so fileGuid is 37
            // characters, for example "_" followed by that text. The CSV is then named download
            // path + fileGuid + ".csv".
            fileGuid = "_" + System.Guid.NewGuid().ToString();
            {
                BackgroundWorker bkgndWorker_MrgnDataDownload = new BackgroundWorker();
                DoWorkEventHandler workHandler = null;
                // The handler removes itself and disposes its worker after the export, so each
                // call's worker lives for exactly one run. An exception from the export stays on
                // the worker thread and does not reach this method's caller.
                workHandler = (sender, ev) =>
                {
                    Exportstocklimit(ev.Argument as DataTable, fileGuid);
                    (sender as BackgroundWorker).DoWork -= workHandler;
                    (sender as BackgroundWorker).Dispose();
                };
                bkgndWorker_MrgnDataDownload.DoWork += workHandler;
                // The worker gets dt.Copy() rather than dt, so the CSV writer and the row mapping
                // below each read their own table while running at the same time.
                bkgndWorker_MrgnDataDownload.RunWorkerAsync(dt.Copy());
            }
            bllBase.WriteLog("bllGetStocklimitViewdetails", "Conversion started", "_IsShowDebug", true);
            // The mapping runs on the calling thread while the export may still be running, so the
            // returned data never waits on the file being written.
            List<modMrgnRiskMonitoringView> mylist = CreateChildDataTable(dt);
            bllBase.WriteLog("bllGetStocklimitViewdetails", "data is copied", "_IsShowDebug", true);
            // The list is passed with 50000 as the chunk size before serialization.
            List<List<modMrgnRiskMonitoringView>> yy = Compressor.SplitIntoChunks(mylist, 50000);
            bllBase.WriteLog("bllGetStocklimitViewdetails", "data request chunks request completed", "_IsShowDebug", true);
            // The chunk list is passed by reference together with the "Compress_" prefix, and one
            // clsZipFile per serialized part comes back.
            List<clsZipFile> parentZip = Compressor.SerializeLargeData(ref yy, "Compress_");
            bllBase.WriteLog("bllGetStocklimitViewdetails", "Zip file data gathered done", "_IsShowDebug", true);
            objListContainer.Add(new ListContainer() { ListItem = Compressor.ExeByte(parentZip) });
            // The GUID is plain ASCII, so its 37 characters encode to 37 bytes.
            objListContainer.Add(new ListContainer() { ListItem = Encoding.UTF8.GetBytes(fileGuid) });
            bllBase.WriteLog("bllGetStocklimitViewdetails", "Downloding file data shared", "_IsShowDebug", true);

            return Compressor.Execute(objListContainer);
        }

        /// <summary>
        /// Runs only on the background worker. It writes the copied table to a CSV with report
        /// header, title and footer text, then zips that CSV under the same GUID name. Nothing is
        /// returned to the request, so the files are the only output.
        /// </summary>
        private void Exportstocklimit(DataTable dtCopy, string fileGuid)
        {
            string strHeaderText = "Morning Risk Limits Monitoring";
            string sFooterText = "Realtime Risk Monitoring";
            // The path is joined to the file name by plain string concatenation, so any directory
            // separator must already be part of the returned value.
            string sExportPath = bllBase.getDownloadPath("", false);

            string reportName = "";
            string reportTitle = "";
            string LogoName = "";
            string columnHeadersHide = "";
            reportName = "C#Draveria PVT. LTD. Client Business";
            reportTitle = "Stock Limit Report";
            LogoName = "Draveria";

            // The output path built here must stay identical to the one passed to createZip on the
            // next line, or the zip would not find the CSV.
            bllCommon.CreateCSVFile(dtCopy, "", sExportPath + fileGuid + ".csv", reportName, reportTitle, LogoName, strHeaderText, sFooterText, true, columnHeadersHide, "", "", true, false, "", false);
            // The zip is named by fileGuid alone and contains the single CSV file just written.
            clsZipFile vZip = Compressor.createZip(fileGuid, new string[] { sExportPath + fileGuid + ".csv" });
        }

        /// <summary>
        /// Turns each row into a modMrgnRiskMonitoringView by reading columns by name through
        /// BLLConverter: text columns as strings, two flag-like columns as Int16 and the rest as
        /// doubles. An empty table gives an empty list.
        /// </summary>
        private List<modMrgnRiskMonitoringView> CreateChildDataTable(DataTable dtCopy)
        {
            List<modMrgnRiskMonitoringView> vlist = null;

            try
            {
                {
                    // The rows are mapped in parallel, and AsOrdered keeps the results in table
                    // row order, so row 0 of the table becomes element 0 of the list. Any column
                    // name here must exist in the data layer result, or the converter call for
                    // that column decides what happens.
                    vlist = dtCopy.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                    .Select(dr => new modMrgnRiskMonitoringView
                    {
                        CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                        CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                        BRCODE = BLLConverter.GetString(dr, "BRCODE"),
                        CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                        CSTATUS = BLLConverter.GetString(dr, "CSTATUS"),
                        NINTERNETSOFTWARE = BLLConverter.GetInt16(dr, "NINTERNETSOFTWARE"),
                        NLEDBAL = BLLConverter.GetDouble(dr, "NLEDBAL"),
                        NUNREALIZEDBAL = BLLConverter.GetDouble(dr, "NUNREALIZEDBAL"),
                        NBENSTOCKS = BLLConverter.GetDouble(dr, "NBENSTOCKS"),
                        NBENBSTOCKS = BLLConverter.GetDouble(dr, "NBENBSTOCKS"),
                        NPOASTOCKS = BLLConverter.GetDouble(dr, "NPOASTOCKS"),
                        NFREEPOASTOCKS = BLLConverter.GetDouble(dr, "NFREEPOASTOCKS"),
                        NPOABSTOCKS = BLLConverter.GetDouble(dr, "NPOABSTOCKS"),
                        NFREEPOABSTOCKS = BLLConverter.GetDouble(dr, "NFREEPOABSTOCKS"),
                        NMFBSTOCKS = BLLConverter.GetDouble(dr, "NMFBSTOCKS"),
                        NMFPOASTOCKS = BLLConverter.GetDouble(dr, "NMFPOASTOCKS"),
                        NMFPOABSTOCKS = BLLConverter.GetDouble(dr, "NMFPOABSTOCKS"),
                        NFDEXPOSURE = BLLConverter.GetDouble(dr, "NFDEXPOSURE"),
                        NCASHMARGIN = BLLConverter.GetDouble(dr, "NCASHMARGIN"),
                        NBILLMARGIN = BLLConverter.GetDouble(dr, "NBILLMARGIN"),
                        NFONOTIONAL = BLLConverter.GetDouble(dr, "NFONOTIONAL"),
                        NFOEXPOSURE = BLLConverter.GetDouble(dr, "NFOEXPOSURE"),
                        NOSSALES = BLLConverter.GetDouble(dr, "NOSSALES"),
                        NTILLDATEBAL = BLLConverter.GetDouble(dr, "NTILLDATEBAL"),
                        NOPTPROLOSS = BLLConverter.GetDouble(dr, "NOPTPROLOSS"),
                        NADHOCCHARGES = BLLConverter.GetDouble(dr, "NADHOCCHARGES"),
                        NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                        CSEBIMTFCLIENT = BLLConverter.GetString(dr, "CSEBIMTFCLIENT"),
                        NCUSASTOCKS = BLLConverter.GetDouble(dr, "NCUSASTOCKS"),
                        NCUSABSTOCKS = BLLConverter.GetDouble(dr, "NCUSABSTOCKS"),
                        NEARLYCREDIT = BLLConverter.GetDouble(dr, "NEARLYCREDIT"),
                        NTODAYDRCR = BLLConverter.GetDouble(dr, "NTODAYDRCR"),
                        NOPTEXPOSURE = BLLConverter.GetDouble(dr, "NOPTEXPOSURE"),
                        NSEBIMTFFUNDEDSTOCK = BLLConverter.GetDouble(dr, "NSEBIMTFFUNDEDSTOCK"),
                        NFUTBILLDRCR = BLLConverter.GetDouble(dr, "NFUTBILLDRCR"),
                        NSIMPLEFINBALANCE = BLLConverter.GetDouble(dr, "NSIMPLEFINBALANCE"),
                        NFUNDEDMARKETVALUE = BLLConverter.GetDouble(dr, "NFUNDEDMARKETVALUE"),
                        NNONMFPOASTOCKS = BLLConverter.GetDouble(dr, "NNONMFPOASTOCKS"),
                        NNONMFPOABSTOCKS = BLLConverter.GetDouble(dr, "NNONMFPOABSTOCKS"),
                        NPOASCRIPVALVALUE = BLLConverter.GetDouble(dr, "NPOASCRIPVALVALUE"),
                        NMAXPOSSTOCKVALLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSSTOCKVALLIMIT"),
                        NMTFVARMARGIN = BLLConverter.GetDouble(dr, "NMTFVARMARGIN"),
                        NMTFSCRIPVARMARGIN = BLLConverter.GetDouble(dr, "NMTFSCRIPVARMARGIN"),
                        NMTFPOAVALVALUE = BLLConverter.GetDouble(dr, "NMTFPOAVALVALUE"),
                        NMAXMTFPOAVALVALUE = BLLConverter.GetDouble(dr, "NMAXMTFPOAVALVALUE"),
                        NMAXNONMTFPOAVALVALUE = BLLConverter.GetDouble(dr, "NMAXNONMTFPOAVALVALUE"),
                        NNONMTFPOAVALVALUE = BLLConverter.GetDouble(dr, "NNONMTFPOAVALVALUE"),
                        NNONMFPOASCRIPSTOCKS = BLLConverter.GetDouble(dr, "NNONMFPOASCRIPSTOCKS"),
                        NMTFLEDGERBALANCE = BLLConverter.GetDouble(dr, "NMTFLEDGERBALANCE"),
                        NNORMALLEDGERBALANCE = BLLConverter.GetDouble(dr, "NNORMALLEDGERBALANCE"),
                        NNONMTFPOASCRIPVALVALUE = BLLConverter.GetDouble(dr, "NNONMTFPOASCRIPVALVALUE"),
                        NLEDBALNONMTF = BLLConverter.GetDouble(dr, "NLEDBALNONMTF"),
                        NKSNETMARBPAYOUT = BLLConverter.GetDouble(dr, "NKSNETMARBPAYOUT"),
                        NKSNETMARAPAYOUT = BLLConverter.GetDouble(dr, "NKSNETMARAPAYOUT"),
                        NFINALKSNETMAR = BLLConverter.GetDouble(dr, "NFINALKSNETMAR"),
                        NCASH2EXTRA = BLLConverter.GetDouble(dr, "NCASH2EXTRA"),
                        NMTFLOSSFIGURE = BLLConverter.GetDouble(dr, "NMTFLOSSFIGURE"),
                        CLOCATIONCODE = BLLConverter.GetString(dr, "CLOCATIONCODE"),
                        NEXCHKSNETMAR = BLLConverter.GetDouble(dr, "NEXCHKSNETMAR"),
                        NMAXPOSSTOCKLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSSTOCKLIMIT"),
                        NMAXPOSBHCUTLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSBHCUTLIMIT"),
                        NMFNOTIONAL = BLLConverter.GetDouble(dr, "NMFNOTIONAL"),
                        CCTCLBRANCHCODE = BLLConverter.GetString(dr, "CCTCLBRANCHCODE"),
                        NNRICLIENT = BLLConverter.GetInt16(dr, "NNRICLIENT"),
                        NPROFITLOSSFIGURE = BLLConverter.GetDouble(dr, "NPROFITLOSSFIGURE"),
                        NODINMTF = BLLConverter.GetDouble(dr, "NODINMTF"),
                        NODINMTM = BLLConverter.GetDouble(dr, "NODINMTM"),
                        NSEBIMTFNETLEDGER = BLLConverter.GetDouble(dr, "NSEBIMTFNETLEDGER"),
                        NNEOLIMIT = BLLConverter.GetDouble(dr, "NNEOLIMIT"),
                        NNEOOTHERS = BLLConverter.GetDouble(dr, "NNEOOTHERS"),
                        NGREEKMTM = BLLConverter.GetDouble(dr, "NGREEKMTM"),
                        NNEONROLIMIT = BLLConverter.GetDouble(dr, "NNEONROLIMIT"),
                        NNEONRILIMIT = BLLConverter.GetDouble(dr, "NNEONRILIMIT"),
                        NODINNRILIMIT = BLLConverter.GetDouble(dr, "NODINNRILIMIT"),
                        NFULLVALUEPER = BLLConverter.GetDouble(dr, "NFULLVALUEPER"),
                        NKSMARGINPER = BLLConverter.GetDouble(dr, "NKSMARGINPER"),
                        NKSEXMARGINPER = BLLConverter.GetDouble(dr, "NKSEXMARGINPER"),
                        NTOTALASSET = BLLConverter.GetDouble(dr, "NTOTALASSET"),
                        cReferredby = BLLConverter.GetString(dr, "cReferredby"),
                    }).ToList();
                }
            }
            finally
            {

            }
            // vlist is either the mapped list or the method has thrown, so a normal return gives a
            // list.
            return vlist;
        }
    }

}
