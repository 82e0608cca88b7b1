/*
 * Fetches SEBI MTF enrichment status rows for a transaction date, its previous date and an
 * exchange operation, then sends them back to the caller in two forms at once. The calling thread
 * maps the rows to model objects, serializes them in chunks into zip data and returns that data
 * together with a per-call file key. A background worker gets a copy of the same table and writes
 * it to a CSV named by that key, then zips it. The key and the copied table are the only things
 * the two paths share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL.DayToDay.General_Deductions;

namespace BLL.DayToDay.General_Deductions
{
    public class bllSebiMTFEnrichmentStatus : BllDisposable
    {
        public bllSebiMTFEnrichmentStatus(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        modUser CurrUserObj { get; set; }
        /// <summary>
        /// Returns a container whose first item is the serialized zip bytes and whose second is the
        /// UTF-8 file key, so readers must take the items in that order.
        /// </summary>
        public clsZipFile GetSebiMtfEnrichmentStatus(DateTime dTransactionDate, DateTime dTminus1Date, string cExchangeOperation)
        {
            DataTable dtSebiMtfEnrichmentStatus = new DataTable();

            List<ListContainer> ltContainer = new List<ListContainer>();

            bllBase.WriteLog("[GETSEBIMTFENRICHMENTSTATUS]", "BLL=CLICKED", cLogDateHeader: true, cNormalTextOnNewLine: true);
            dtSebiMtfEnrichmentStatus = new dalSebiMTFEnrichmentStatus(CurrUserObj).GetSebiMtfEnrichmentStatus(dTransactionDate, dTminus1Date, cExchangeOperation);

            // A new GUID per call keeps concurrent requests from writing to the same CSV and zip
            // names in the shared download folder.
            string cFileKey = "SEBI_MTF_ENRICHMENT_STATUS" + Guid.NewGuid().ToString();
            bllBase.WriteLog("[GETSEBIMTFENRICHMENTSTATUS]", "WORKER START", cLogDateHeader: true, cNormalTextOnNewLine: true);
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

            System.ComponentModel.DoWorkEventHandler workHandler = null;
            // After writing the file, the handler unsubscribes itself and disposes its worker, so
            // each worker runs exactly one job.
            workHandler = delegate (object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                CreateEachSchemeFile((DataTable)e.Argument, cFileKey);

                (sender as System.ComponentModel.BackgroundWorker).DoWork -= workHandler;
                (sender as System.ComponentModel.BackgroundWorker).Dispose();
                sender = null;
            };
            bw.DoWork += workHandler;

            // The worker gets a copy, so it never reads the table this thread goes on to map; if
            // the query returned null, no CSV is made, but the key is still returned.
            if (dtSebiMtfEnrichmentStatus != null)
                bw.RunWorkerAsync(dtSebiMtfEnrichmentStatus.Copy());
            // Logged right after the worker starts, not when it finishes, so this does not mark
            // the end of the CSV export.
            bllBase.WriteLog("[GETSEBIMTFENRICHMENTSTATUS]", "WORKER END", cLogDateHeader: true, cNormalTextOnNewLine: true);
            List<modSebiMTFEnrichStatus> ltSebiMTFEnrichStatus = GetSebiMTFEnrichStatus(dtSebiMtfEnrichmentStatus);
            
            // 50,000 is the chunk size given to the splitter before each chunk is serialized into
            // the download directory.
            List<List<modSebiMTFEnrichStatus>> chunks = Compressor.SplitIntoChunks(ltSebiMTFEnrichStatus, 50000);
            List<clsZipFile> ltZipFiles = Compressor.SerializeLargeData(ref chunks, File_Paths.GetDownloadDirectory(), true);
            ltContainer.Add(new ListContainer() { ListItem = Compressor.ExeByte(ltZipFiles,"") });
            ltContainer.Add(new ListContainer() { ListItem = System.Text.Encoding.UTF8.GetBytes(cFileKey)});
            bllBase.WriteLog("[GETSEBIMTFENRICHMENTSTATUS]", "FINISH", cLogDateHeader: true, cNormalTextOnNewLine: true);
            return Compressor.Execute(ltContainer, true, false);
        }
        private List<modSebiMTFEnrichStatus> GetSebiMTFEnrichStatus(DataTable vSebiMtfEnrichmentStatus)
        {
            List<modSebiMTFEnrichStatus> ltSebiMTFEnrichStatus = null;
            // An empty table gives null, not an empty list, and that null goes on to the chunking
            // step.
            if (vSebiMtfEnrichmentStatus.Rows.Count == 0)
                return null;

            // AsOrdered keeps the results in the table's row order even though rows are mapped in
            // parallel.
            ltSebiMTFEnrichStatus = vSebiMtfEnrichmentStatus.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(row => new modSebiMTFEnrichStatus()
            {
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CSCRIPCODE = BLLConverter.GetString(row, "CSCRIPCODE"),
                NPURQTY = BLLConverter.GetInt32(row, "NPURQTY"),
                NSELLQTY = BLLConverter.GetInt32(row, "NSELLQTY"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                CSUBCODE = BLLConverter.GetString(row, "CSUBCODE"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                CSCRIPNAME = BLLConverter.GetString(row, "CSCRIPNAME"),
                CBSECODE = BLLConverter.GetString(row, "CBSECODE"),
                CNSESYMBOL = BLLConverter.GetString(row, "CNSESYMBOL"),
                CNSESERIES = BLLConverter.GetString(row, "CNSESERIES"),
                NMTFQTY = BLLConverter.GetInt32(row, "NMTFQTY"),
                CREMARK = BLLConverter.GetString(row, "CREMARK"),
            }).ToList();

            return ltSebiMTFEnrichStatus;
        }
        /// <summary>
        /// Runs only on the worker thread, writing the CSV to download path plus key plus ".csv"
        /// and then zipping that file under the key.
        /// </summary>
        private void CreateEachSchemeFile(DataTable dtSebiMtfEnrichmentStatus, string cFileKey)
        {
            string cExportPath = bllBase.getDownloadPath("", false);

            string cFileName = string.Empty;

            string cFileExtension = string.Empty;

            string cFileTitle = string.Empty;

            cFileName = "SEBI_MTF_ENRICHMENT_STATUS";
            cFileExtension = "csv";
            cFileTitle = "SEBI MTF ENRCHMENT STATUS";

            string cExportedPath = bllCommon.CreateCSVFile(dtSebiMtfEnrichmentStatus,
                "",
                cExportPath + cFileKey + ".csv",
                cFileName,
                cFileExtension,
                cFileTitle, "", "", true, string.Empty, string.Empty, string.Empty);
            Compressor.createZip(cFileKey, new string[] { cExportPath + cFileKey + ".csv" });
        }
    }
}
