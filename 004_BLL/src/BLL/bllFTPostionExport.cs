/*
 * Builds position-export packages for a user by calling data-layer procedures that return
 * DataSets, mapping their tables into model lists, and zipping the files those procedures write.
 * SEBIMTFposition and Ftderivativesposition split semicolon-separated exchange and operation
 * strings and run one worker per exchange, inline for NSECM and NSEEQF and on separate threads
 * otherwise. Each worker appends to shared instance lists under one lock and, when threaded,
 * signals its own ManualResetEvent so the caller can wait for all of them. The caller then zips
 * every collected file into one archive and returns it with the serialized row lists, compressed,
 * as a single clsZipFile.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Model;
using DAL;
using AldeRia.Branch;
namespace BLL
{
    /// <summary>
    /// Holds per-export state in instance fields that are only ever appended to, so results from an
    /// earlier call on the same instance stay in the lists and appear again in the next package.
    /// </summary>
    public class bllFTPostionExport : BllDisposable
    {
        /// <summary>
        /// User context passed to every data-layer and helper object this class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// One event per exchange, created only on the threaded paths; worker index i sets element
        /// i when it finishes.
        /// </summary>
        private ManualResetEvent[] manualEventsArray = null;
        /// <summary>
        /// Exchange codes from the request, split on ';'; a worker's counter indexes this array and
        /// the next two.
        /// </summary>
        private string[] ExchangeArray = null;
        /// <summary>
        /// Operation codes split on ';' and read at the same index as ExchangeArray, so it needs at
        /// least as many entries as there are exchanges or the lookup goes out of range.
        /// </summary>
        private string[] OptnArray = null;
        /// <summary>
        /// Optional segment names split on ';'; stays null when the request has no segment type,
        /// and then segmentList gets no entries.
        /// </summary>
        private string[] segmentArray = null;
        /// <summary>
        /// One array of generated file names per exchange that produced files; it is returned to
        /// the caller as FileListNew.
        /// </summary>
        private List<string[]> FilesList = new List<string[]>();
        /// <summary>
        /// Request parameters shared by all workers; workers take their exchange and operation from
        /// the arrays by counter rather than from this object.
        /// </summary>
        Model.FTPositionExportParam vParamDetails = new Model.FTPositionExportParam();
        /// <summary>
        /// Collects each worker's zip stream, including the empty stream of a fresh clsZipFile when
        /// a worker produced no files or failed.
        /// </summary>
        private List<ListContainer> zipStreamList = new List<ListContainer>();
        /// <summary>
        /// Serialized row lists, one entry per worker or per mapped table, added in the order the
        /// workers take the lock.
        /// </summary>
        private List<ListContainer> dataList_new = new List<ListContainer>();
        /// <summary>
        /// Top-level container that is compressed and returned; its entries are positional, with
        /// the combined zip first.
        /// </summary>
        private List<ListContainer> finalList = new List<ListContainer>();
        /// <summary>
        /// Secondary per-worker grid or status rows; on the SEBI paths a successful worker adds an
        /// empty list here.
        /// </summary>
        private List<ListContainer> outputList = new List<ListContainer>();
        /// <summary>
        /// Flat list of every file path to put into the combined archive, gathered across all
        /// workers.
        /// </summary>
        private List<string> FilesSourceList = new List<string>();
        /// <summary>
        /// Guards all shared lists so concurrent workers do not add to them at the same time.
        /// </summary>
        private object forLock = new object();
        /// <summary>
        /// Segment names added in step with FilesList, so position n of each refers to the same
        /// exchange.
        /// </summary>
        private List<string> segmentList = new List<string>();

        public bllFTPostionExport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Writes all equity exchange codes to ExchangeDetails.xml and returns a compressed, empty
        /// ListContainerObj; neither parameter is read.
        /// </summary>
        public Model.clsZipFile getFtPositionDetails(string tcExchangecode, DateTime tdTransactionDate)
        {
            List<Model.getExchangemaster> Objresult = new List<Model.getExchangemaster>();
            // A null DataSet or one with no tables leaves Objresult as an empty list, so an empty
            // XML list is written instead of failing.
            DataSet vDs = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);//Selecting all exchanges with segment type = Equity (Option Type is not required)                                              
            Model.ListContainerObj emptyContainer = new Model.ListContainerObj();
            if (vDs != null && vDs.Tables.Count > 0)
                Objresult = FillgetExchangemaster(vDs.Tables[0]);

            XmlFileWriter.ListToXml<Model.getExchangemaster>(Objresult, "ExchangeDetails.xml");
            return Compressor.Execute<Model.ListContainerObj>(emptyContainer, true, false);
        }

        /// <summary>
        /// Maps every row to an exchange entry holding only CODE; any exception, such as a missing
        /// CODE column, reaches the caller.
        /// </summary>
        private List<Model.getExchangemaster> FillgetExchangemaster(DataTable vDataTable)
        {
            List<Model.getExchangemaster> list = null;
            try
            {
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.getExchangemaster
                        {
                            CODE = bllBase.String(dr["CODE"], true),
                            SegmentType = ""
                        }
                         ).ToList();
            }
            finally { }
            return list;
        }

        /// <summary>
        /// Chooses a path by OptionName: MTF positions, exchange spot price, or a per-exchange run
        /// for every other option, and returns a compressed list of the combined zip and serialized
        /// rows.
        /// </summary>
        public Model.clsZipFile SEBIMTFposition(Model.FTPositionExportParam vParam, out List<string[]> FileListNew, out List<string> segmentName, out Model.clsZipFile vSingleFile)
        {
            String oFileName_eodcash = string.Empty, oFileName_mrgncash = string.Empty, oFileName_elm = string.Empty, oFileName_indemn = string.Empty, oFileName_Temp = string.Empty;
            if (vParam.OptionName == "SEBIMTFPOSITION" || vParam.OptionName == "SEBIMAITF")
            {
                List<Model.ModSMFTPosition> objModpos = new List<Model.ModSMFTPosition>();
                Model.clsZipFile aZipfile_eodcash = new Model.clsZipFile();

                // The MTF data procedure receives this directory and file name and returns, in
                // table 0, the names of the files it wrote.
                string pcPath = bllBase.getDownloadPath("", false);
                string pcFilename = string.Format("{0}MTFPOSITION.txt", bllBase.getFileName());

                DataSet aDs_eodcash = new DataSet();
                vParamDetails = vParam;
                aDs_eodcash = new dalFTPositionExport(CurrUserObj).FtMTFPosition(vParamDetails.OptionName, pcPath, pcFilename, vParamDetails.tnProductclassification, vParamDetails.tdTransactiondate, vParamDetails.tcVersioncontrol, vParamDetails.tnIgnoreprovider, vParamDetails.tnIpaddress
                                                                                   , vParamDetails.tnVarmargin, vParamDetails.tnHasindicator, vParamDetails.tcExchangecode, vParamDetails.tcBooktypecode, vParamDetails.tcOperation,
                                                                                 vParamDetails.tnDealermaster, vParamDetails.tnDealerfrontendcode, vParamDetails.tnLowestdealer, vParamDetails.tnUsecommonscripmaster, vParamDetails.tnPartialSquareOff);
                // Taken even on this single-threaded path because the lists it fills are the ones
                // the worker methods share.
                lock (forLock)
                {
                    if (aDs_eodcash != null && aDs_eodcash.Tables.Count > 0)
                    {
                        if (aDs_eodcash.Tables[0] != null && aDs_eodcash.Tables[0].Rows.Count > 0)
                        {
                            // Every row of table 0 must carry a string in FILENAME; the cast fails
                            // on any other value.
                            string[] pcFileName_Temp = aDs_eodcash.Tables[0].AsEnumerable().Select(aRow => (string)aRow["FILENAME"]).ToArray();
                            FilesList.Add(pcFileName_Temp);
                            string pcZipName = bllBase.getFileName();
                            FilesSourceList.AddRange(pcFileName_Temp);
                            // Zips only this call's files; when table 0 is empty, aZipfile_eodcash
                            // stays a new clsZipFile and its stream is still recorded below.
                            aZipfile_eodcash = Compressor.createZip(pcZipName, pcFileName_Temp);
                        }
                        zipStreamList.Add(new Model.ListContainer { ListItem = aZipfile_eodcash.ZipStream });

                        // A missing or empty table 1 throws and, since nothing here catches it,
                        // ends the whole call with "No records found".
                        if (aDs_eodcash.Tables[1] != null && aDs_eodcash.Tables[1].Rows.Count > 0)
                        {
                            objModpos = FillMTFPosition(aDs_eodcash.Tables[1]);
                        }
                        else
                            throw new Exception("No records found");
                    }
                }

                // Packs every collected path into one archive; with no paths the slot becomes null
                // rather than an empty zip.
                Model.clsZipFile aZipfile1 = FilesSourceList.Count == 0 ? null : Compressor.createZip(
                   bllBase.getFileName(), FilesSourceList.ToArray());

                FileListNew = FilesList;
                segmentName = segmentList;
                string mcMTFSavePath = bllBase.getDownloadPath("", false);
                {
                    // On this path the single file is the per-call zip, which is an empty
                    // clsZipFile when no file names came back.
                    vSingleFile = aZipfile_eodcash;
                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSMFTPosition>>(objModpos) });
                    // finalList ends up as [combined zip bytes or null, serialized dataList_new];
                    // readers depend on this position order.
                    finalList.Add(new Model.ListContainer { ListItem = aZipfile1 == null ? null : Compressor.ExeByte<Model.clsZipFile>(aZipfile1) });
                    finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(dataList_new) });
                }
                return Compressor.Execute<List<Model.ListContainer>>(finalList, true, false);
            }
            else if (vParam.OptionName == "SPOT PRICE") //Done For Exchange Spot Price
            {
                List<Model.ModSEBIMFTPosition> obj_oFtPosition_spot = new List<Model.ModSEBIMFTPosition>();
                Model.clsZipFile oZipfile_eodcash = new Model.clsZipFile();
                // Split here so FillOmneysysAnciliary can read the first exchange code at index 0
                // below.
                ExchangeArray = vParam.tcExchangecode.Split(';');

                String pcPath_spot = bllBase.getDownloadPath("", false);
                String pcFilename_spot = string.Format("{0}EODSpotPrice.txt", bllBase.getFileName());
                DataSet vFTpos_spot = new DataSet();
                vParamDetails = vParam;
                // Exchange and operation are passed as empty strings, so this query is not limited
                // to one exchange; only the eod-cash file name output is used afterwards.
                vFTpos_spot = new dalFTPositionExport(CurrUserObj).SEBIMTFPosition(
                                                             vParamDetails.tnOptionselected, vParamDetails.tnEntireclients, vParamDetails.tcClientcode, pcPath_spot, pcFilename_spot,
                                                              vParamDetails.tnProductclassification, vParamDetails.tcOptionwriterexposure, string.Empty,
                                                              vParamDetails.tdTransactiondate, string.Empty, vParamDetails.tcExportdatafor, vParamDetails.tnDealermaster, vParamDetails.tnDealerfrontendcode, vParamDetails.tnDealerexchangeselection,
                                                            vParamDetails.tcVersioncontrol, vParamDetails.tnLowestDealer, vParamDetails.tnIgnoreprovider, vParamDetails.OptionName,
                                                              out oFileName_eodcash, out oFileName_mrgncash, out oFileName_elm, out oFileName_indemn, true, out oFileName_Temp);

                lock (forLock)
                {
                    if (!string.IsNullOrWhiteSpace(oFileName_eodcash))
                        FilesSourceList.Add(oFileName_eodcash);

                    // oZipfile_eodcash is never filled on this path, so the stream recorded is
                    // that of a new clsZipFile.
                    zipStreamList.Add(new Model.ListContainer { ListItem = oZipfile_eodcash.ZipStream });

                    // Spot prices are mapped with the option name as the optn tag and the first
                    // exchange code; an empty result throws to the caller.
                    if (vFTpos_spot.Tables[0] != null && vFTpos_spot.Tables[0].Rows.Count > 0)
                        obj_oFtPosition_spot = FillOmneysysAnciliary(vFTpos_spot.Tables[0], 0, vParam.OptionName);
                    else
                        throw new Exception("No spot price values found");

                }

                Model.clsZipFile aZipfile1 = FilesSourceList.Count == 0 ? null : Compressor.createZip(
                 bllBase.getFileName(), FilesSourceList.ToArray());

                FileListNew = FilesList;
                segmentName = segmentList;
                string mcMTFSavePath = bllBase.getDownloadPath("", false);
                {
                    vSingleFile = oZipfile_eodcash;
                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(obj_oFtPosition_spot) });
                    finalList.Add(new Model.ListContainer { ListItem = aZipfile1 == null ? null : Compressor.ExeByte<Model.clsZipFile>(aZipfile1) });
                    finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(dataList_new) });
                }
                return Compressor.Execute<List<Model.ListContainer>>(finalList, true, false);
            }
            else
            {
                // Replaced at the end by FilesList, so this empty list is what a caller sees only
                // if something throws before then.
                FileListNew = new List<string[]>();
                ExchangeArray = vParam.tcExchangecode.Split(';');
                OptnArray = vParam.tcOperation.Split(';');
                // Without a segment type the workers skip segmentList, and segmentName comes back
                // empty.
                if (vParam.segmentType != null)
                    segmentArray = vParam.segmentType.Split(';');

                vParamDetails=vParam;

                // NSECM and NSEEQF run the worker inline for each exchange in turn; their workers
                // do not signal events, since manualEventsArray is not created on this path.
                if (vParamDetails.OptionName == "NSECM" || vParamDetails.OptionName == "NSEEQF")
                {

                // Example: exchange "NSE;BSE" with operation "A;B" gives workers 0 and 1, run one
                // after the other, with vParamDetails ending on BSE and B.
                for(int i=0;i< ExchangeArray.Length; i++)
                {
                vParamDetails.tcExchangecode = ExchangeArray[i];
                vParamDetails.tcOperation = OptnArray[i];
                    SEBIMTFpositionUsingThread(i);
                }

                String pcPath = bllBase.getDownloadPath("", false);
                String pcFilename = string.Format("{0}NSETMPOSITION.txt", bllBase.getFileName());
                    // Only NSECM makes an extra call that returns a fourth table; NSEEQF goes
                    // straight to packaging.
                    if (vParamDetails.OptionName == "NSECM")
                    {
                        List<Model.ModSEBIMFTPosition> objModpos_nsecm = new List<Model.ModSEBIMFTPosition>();
                        DataSet vFTpos = new DataSet();
                        // Like the spot-price call, this passes empty exchange and operation
                        // strings and true as the last flag, unlike the workers, which pass false.
                        vFTpos = new dalFTPositionExport(CurrUserObj).SEBIMTFPosition(
                                                                     vParamDetails.tnOptionselected, vParamDetails.tnEntireclients, vParamDetails.tcClientcode, pcPath, pcFilename,
                                                                      vParamDetails.tnProductclassification, vParamDetails.tcOptionwriterexposure, string.Empty,
                                                                      vParamDetails.tdTransactiondate, string.Empty, vParamDetails.tcExportdatafor, vParamDetails.tnDealermaster, vParamDetails.tnDealerfrontendcode, vParamDetails.tnDealerexchangeselection,
                                                                    vParamDetails.tcVersioncontrol, vParamDetails.tnLowestDealer, vParamDetails.tnIgnoreprovider, vParamDetails.OptionName,
                                                                      out oFileName_eodcash, out oFileName_mrgncash, out oFileName_elm, out oFileName_indemn, true, out oFileName_Temp);
                        // Reads table 3 directly, so the result needs at least four tables; its
                        // rows are tagged "10271" and use the first exchange code.
                        if (vFTpos.Tables[3] != null && vFTpos.Tables[3].Rows.Count > 0)
                        {
                            objModpos_nsecm = FillOmneysysAnciliary(vFTpos.Tables[3], 0, "10271");
                            dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_nsecm) });
                        }
                        // Only the indemnity file name from this call goes into the combined
                        // archive; the other output names are ignored here.
                        if (!string.IsNullOrWhiteSpace(oFileName_indemn))
                            FilesSourceList.Add(oFileName_indemn);
                    }
                }
                else
                {

                // One event per exchange; WaitHandle.WaitAll accepts at most 64 handles, so a
                // longer exchange list cannot be waited on this way.
                manualEventsArray = new ManualResetEvent[ExchangeArray.Length];

                Thread aThread;
                for (int nCount = 0; nCount < ExchangeArray.Length; nCount++)
                {
                    vParamDetails.tcExchangecode = ExchangeArray[nCount];
                    vParamDetails.tcOperation = OptnArray[nCount];
                    // Each thread gets its loop index as the boxed counter, which is how it finds
                    // its exchange, operation and event.
                    aThread = new Thread(SEBIMTFpositionUsingThread);
                    manualEventsArray[nCount] = new ManualResetEvent(false);
                    aThread.Start(nCount);
                }

                // Blocks until every worker has set its event; workers report their own failures
                // as error rows, so this returns even when exchanges fail.
                WaitHandle.WaitAll(manualEventsArray);
                }
                FileListNew = FilesList;
                segmentName = segmentList;

                String mcSavePath = bllBase.getDownloadPath("", false);
                // Example: FilesList [["x.txt"]] yields that file, fetched by name from the
                // download folder; [["x.txt","y.txt"]] or two exchanges yield null.
                if (FileListNew.Count == 1 && FileListNew[0].Count() == 1)
                    vSingleFile = bllCommon.getZipData(System.IO.Path.GetFileName(FileListNew[0][0].ToString()), mcSavePath, "");
                else
                    vSingleFile = null;

                // Built only after every worker is done, so the archive holds files from all
                // exchanges.
                Model.clsZipFile aZipfile1 = FilesSourceList.Count == 0 ? null : Compressor.createZip(
                     bllBase.getFileName(), FilesSourceList.ToArray());
                finalList.Add(new Model.ListContainer { ListItem = aZipfile1 == null ? null : Compressor.ExeByte<Model.clsZipFile>(aZipfile1) });
                finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(dataList_new) });
                // This path adds a third slot, outputList, after the combined zip and the row
                // lists.
                finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(outputList) });
                return Compressor.Execute<List<Model.ListContainer>>(finalList, true, false);
            }
        }
        /// <summary>
        /// Runs the SEBI MTF export for one exchange index, called inline or as a thread start with
        /// a boxed int, and reports its results or any failure into the shared lists.
        /// </summary>
        public void SEBIMTFpositionUsingThread(Object counter)
        {
            // Casting an unboxed object that is not an int throws here, before the try block, so
            // such a failure is not reported as an error row.
            int nCounter = (int)counter;
            List<Model.ModSEBIMFTPosition> objModpos = new List<Model.ModSEBIMFTPosition>();
            List<Model.ModSEBIMFTPosition> objModpos_NEW = new List<Model.ModSEBIMFTPosition>();
            List<Model.ModSEBIMFTPosition> objModpos_output = new List<ModSEBIMFTPosition>();
            List<Model.ModSEBIMFTPosition> objModpos_output_HAIRCUT = new List<ModSEBIMFTPosition>();
            // Stays an empty clsZipFile unless this exchange returns file names, so the stream
            // added later may be empty.
            Model.clsZipFile zipFile = new Model.clsZipFile();
            String oFileName_eodcash = string.Empty, oFileName_mrgncash = string.Empty, oFileName_elm = string.Empty, oFileName_indemn = string.Empty, oFileName_Temp = string.Empty;
            try
            {
                String pcPath = bllBase.getDownloadPath("", false);
                String pcFilename = string.Format("{0}SEBIMTF.txt", bllBase.getFileName());
                DataSet aDs_eodcash = new DataSet();
                // The data call runs outside the lock so exchanges can query in parallel; only the
                // list updates are serialized.
                aDs_eodcash = new dalFTPositionExport(CurrUserObj).SEBIMTFPosition(
                                                    vParamDetails.tnOptionselected, vParamDetails.tnEntireclients, vParamDetails.tcClientcode, pcPath, pcFilename,
                                                     vParamDetails.tnProductclassification, vParamDetails.tcOptionwriterexposure, ExchangeArray[nCounter],
                                                     vParamDetails.tdTransactiondate, OptnArray[nCounter], vParamDetails.tcExportdatafor, vParamDetails.tnDealermaster, vParamDetails.tnDealerfrontendcode, vParamDetails.tnDealerexchangeselection,
                                                   vParamDetails.tcVersioncontrol, vParamDetails.tnLowestDealer, vParamDetails.tnIgnoreprovider, vParamDetails.OptionName,
                                                     out oFileName_eodcash, out oFileName_mrgncash, out oFileName_elm, out oFileName_indemn, false, out oFileName_Temp);
                // An exception thrown inside this block releases the lock before the catch below
                // takes it again for the error rows.
                lock (forLock)
                {
                    if (aDs_eodcash != null && aDs_eodcash.Tables.Count > 0)
                    {
                        // NSECM and NSEEQF collect up to four output files and up to three mapped
                        // tables, none of which is required; other options need table 1.
                        if ((vParamDetails.OptionName) == "NSECM" || (vParamDetails.OptionName) == "NSEEQF")
                        {
                            // Blank or null output names are skipped so the combined archive gets
                            // only real paths.
                            if (!string.IsNullOrWhiteSpace(oFileName_eodcash))
                                FilesSourceList.Add(oFileName_eodcash);
                            if (!string.IsNullOrWhiteSpace(oFileName_mrgncash))
                                FilesSourceList.Add(oFileName_mrgncash);
                            if (!string.IsNullOrWhiteSpace(oFileName_elm))
                                FilesSourceList.Add(oFileName_elm);
                            if (!string.IsNullOrWhiteSpace(oFileName_Temp))
                                FilesSourceList.Add(oFileName_Temp);

                            if (aDs_eodcash != null && aDs_eodcash.Tables.Count > 0)
                            {
                                if (aDs_eodcash.Tables[0] != null && aDs_eodcash.Tables[0].Rows.Count > 0)
                                {
                                    // Tables 0, 1 and 2 are mapped the same way but tagged
                                    // "10273", "10267" and "10268", and each adds its own entry to
                                    // dataList_new.
                                    objModpos = FillOmneysysAnciliary(aDs_eodcash.Tables[0], nCounter, "10273");
                                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos) });
                                }
                                if (aDs_eodcash.Tables[1] != null && aDs_eodcash.Tables[1].Rows.Count > 0)
                                {
                                    objModpos_output = FillOmneysysAnciliary(aDs_eodcash.Tables[1], nCounter, "10267");
                                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_output) });
                                }
                                if (aDs_eodcash.Tables[2] != null && aDs_eodcash.Tables[2].Rows.Count > 0)
                                {
                                    objModpos_output_HAIRCUT = FillOmneysysAnciliary(aDs_eodcash.Tables[2], nCounter, "10268");
                                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_output_HAIRCUT) });
                                }
                            }
                            // No zip is built on this path, so the recorded stream is that of the
                            // new clsZipFile.
                            zipStreamList.Add(new Model.ListContainer { ListItem = zipFile.ZipStream });
                            // objModpos_NEW is still empty here, so each successful exchange adds
                            // an empty list to outputList.
                            outputList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_NEW) });
                        }
                        else
                        {
                            // Table 0 lists the files this exchange wrote; they are zipped per
                            // exchange and also added to the combined source list.
                            if (aDs_eodcash.Tables[0] != null && aDs_eodcash.Tables[0].Rows.Count > 0)
                            {
                                String[] pcFileName_Temp = aDs_eodcash.Tables[0].AsEnumerable().Select(aRow => (string)aRow["FILENAME"]).ToArray();
                                FilesList.Add(pcFileName_Temp);
                                // Added right after FilesList so both lists keep matching
                                // positions.
                                if (segmentArray != null)
                                    segmentList.Add(segmentArray[nCounter]);
                                // Appending the lower-cased exchange code keeps the per-exchange
                                // zip names apart, e.g. a base name plus "nse".
                                String pcZipName = bllBase.getFileName() + ExchangeArray[nCounter].ToLower();
                                FilesSourceList.AddRange(pcFileName_Temp);
                                zipFile = Compressor.createZip(pcZipName, pcFileName_Temp);
                            }

                            // For options other than NSECM and NSEEQF an empty table 1 is an
                            // error, handled by the catch below as an error row for this exchange.
                            if (aDs_eodcash.Tables[1] != null && aDs_eodcash.Tables[1].Rows.Count > 0)
                            {
                                objModpos = FillSEBIMFTPosition(aDs_eodcash.Tables[1], nCounter);
                            }
                            else
                                throw new Exception("No records found");

                            // Stream, rows and the empty output list are added together, so every
                            // successful exchange adds one entry to each list.
                            zipStreamList.Add(new Model.ListContainer { ListItem = zipFile.ZipStream });
                            dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos) });
                            outputList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_NEW) });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failed exchange still adds one entry to each list, keeping the counts in line
                // with successful exchanges.
                lock (forLock)
                {
                    zipStreamList.Add(new Model.ListContainer { ListItem = zipFile.ZipStream });
                    // Error rows carry the message and exchange code, and CREMARKS "Error" marks
                    // them in the detail list.
                    objModpos.Add(new Model.ModSEBIMFTPosition { ERROR = e.Message.ToString(), EXCHANGE = ExchangeArray[nCounter], CREMARKS = "Error" });
                    objModpos_NEW.Add(new Model.ModSEBIMFTPosition { ERROR = e.Message.ToString(), EXCHANGE = ExchangeArray[nCounter] });
                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos) });
                    outputList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModSEBIMFTPosition>>(objModpos_NEW) });
                }
            }

            // Signals only on the threaded path; the inline NSECM and NSEEQF calls have no event
            // array to set.
            if (vParamDetails.OptionName != "NSECM" && vParamDetails.OptionName != "NSEEQF")
                manualEventsArray[nCounter].Set();
        }

        // Done For Ftderivatives
        public Model.clsZipFile Ftderivativesposition(Model.FTPositionExportParam vParam, out List<string[]> FileListNew, out List<string> segmentName, out Model.clsZipFile vSingleFile)
        {
            // Overwritten by FilesList after the wait; it is set first because out parameters must
            // be assigned on every path.
            FileListNew = new List<string[]>();
            ExchangeArray = vParam.tcExchangecode.Split(';');
            OptnArray = vParam.tcOperation.Split(';');
            if (vParam.segmentType != null)
                segmentArray = vParam.segmentType.Split(';');

            vParamDetails = vParam;

            // Same 64-handle limit as the threaded SEBI path, since all events are waited on
            // together.
            manualEventsArray = new ManualResetEvent[ExchangeArray.Length];

            Thread aThread;
            for (int nCount = 0; nCount < ExchangeArray.Length; nCount++)
            {

                vParamDetails.tcExchangecode = ExchangeArray[nCount];
                vParamDetails.tcOperation = OptnArray[nCount];

                // Each worker reads ExchangeArray and OptnArray at its own index, so every worker
                // gets its own exchange and operation.
                aThread = new Thread(FtderivativespositionUsingThread);
                manualEventsArray[nCount] = new ManualResetEvent(false);
                aThread.Start(nCount);
            }

            // Workers turn their own failures into error rows, so every event is set and this wait
            // ends even when exchanges fail.
            WaitHandle.WaitAll(manualEventsArray);

            FileListNew = FilesList;
            segmentName = segmentList;

            String mcSavePath = bllBase.getDownloadPath("", false);
            // A single exchange with exactly one file is also returned on its own as vSingleFile;
            // any other case gives null.
            if (FileListNew.Count == 1 && FileListNew[0].Count() == 1)
                vSingleFile = bllCommon.getZipData(System.IO.Path.GetFileName(FileListNew[0][0].ToString()), mcSavePath, "");
            else
                vSingleFile = null;

            Model.clsZipFile aZipfile1 = FilesSourceList.Count == 0 ? null : Compressor.createZip(
                                            bllBase.getFileName(), FilesSourceList.ToArray());
            // Slot order is combined zip or null, detail rows, then grid rows, matching the SEBI
            // threaded path.
            finalList.Add(new Model.ListContainer { ListItem = aZipfile1 == null ? null : Compressor.ExeByte<Model.clsZipFile>(aZipfile1) });
            finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(dataList_new) });
            finalList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ListContainer>>(outputList) });
            return Compressor.Execute<List<Model.ListContainer>>(finalList, true, false);
        }

        /// <summary>
        /// Runs one exchange of the derivatives export and, on success or failure, adds exactly one
        /// entry each to zipStreamList, dataList_new and outputList.
        /// </summary>
        public void FtderivativespositionUsingThread(Object counter)
        {
            int nCounter = (int)counter;
            List<Model.ModFTPositionExport> objModpos = new List<Model.ModFTPositionExport>();
            List<Model.FTPositionExportGrid> objModpos_output = new List<Model.FTPositionExportGrid>();
            Model.clsZipFile zipFile = new Model.clsZipFile();
            try
            {
                String pcPath = bllBase.getDownloadPath("", false);
                String pcFilename = string.Format("{0}FTDERIVATIVE.txt", bllBase.getFileName());

                DataSet aDs = new DataSet();
                // Uses the derivative-specific parameters as well, such as the RBI reference date
                // and the NSE and BSE stock code options.
                aDs = new dalFTPositionExport(CurrUserObj).Ftderivativesposition(
                                                    vParamDetails.tnOptionselected, vParamDetails.tnEntireclients, vParamDetails.tcClientcode, pcPath, pcFilename,
                                                     vParamDetails.tnProductclassification, vParamDetails.tcOptionwriterexposure, ExchangeArray[nCounter],
                                                     vParamDetails.tdTransactiondate, OptnArray[nCounter], vParamDetails.tcExportdatafor, vParamDetails.tnDealermaster, vParamDetails.tnDealerfrontendcode, vParamDetails.tnDealerexchangeselection,
                                                    vParamDetails.tcVersioncontrol, vParamDetails.tnLowestDealer, vParamDetails.tnIgnoreprovider, vParamDetails.tnCommoninternetdealer, vParamDetails.tnGlobalnetaverage, vParamDetails.tdRbirefdate, vParamDetails.tnNsesymbol, vParamDetails.tnBSEStkCode);
                lock (forLock)
                {
                    if (aDs != null && aDs.Tables.Count > 0)
                    {
                        // When table 0 is empty no per-exchange zip is built and no file names or
                        // segment are added, but tables 1 and 2 are still required.
                        if (aDs.Tables[0] != null && aDs.Tables[0].Rows.Count > 0)
                        {
                            String[] pcFileName_Temp = aDs.Tables[0].AsEnumerable().Select(aRow => (string)aRow["FILENAME"]).ToArray();
                            FilesList.Add(pcFileName_Temp);
                            // Added in step with FilesList so segmentName lines up with
                            // FileListNew.
                            if(segmentArray!=null)
                            segmentList.Add(segmentArray[nCounter]);
                            String pcZipName = bllBase.getFileName() + ExchangeArray[nCounter].ToLower();
                            FilesSourceList.AddRange(pcFileName_Temp);
                            zipFile = Compressor.createZip(pcZipName, pcFileName_Temp);
                        }

                        // Table 1 becomes detail rows and table 2 grid rows; either one empty
                        // makes this exchange an error row instead of a result.
                        if (aDs.Tables[1] != null && aDs.Tables[1].Rows.Count > 0)
                        {
                            objModpos = FillFTPositionExport(aDs.Tables[1], nCounter);
                        }
                        else
                            throw new Exception("No records found");

                        if (aDs.Tables[2] != null && aDs.Tables[2].Rows.Count > 0)
                        {
                            objModpos_output = FillFTPositionExport1(aDs.Tables[2], nCounter);
                        }
                        else
                            throw new Exception("No records found");

                        // Reached only when both tables had rows, so a successful exchange adds
                        // one stream, one detail list and one grid list.
                        zipStreamList.Add(new Model.ListContainer { ListItem = zipFile.ZipStream });
                        dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModFTPositionExport>>(objModpos) });
                        outputList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.FTPositionExportGrid>>(objModpos_output) });
                    }
                }
            }
            catch (Exception e)
            {
                // The error path mirrors the success path with a single error row in each list, so
                // every exchange gets entries.
                lock (forLock)
                {
                    zipStreamList.Add(new Model.ListContainer { ListItem = zipFile.ZipStream });
                    objModpos.Add(new Model.ModFTPositionExport { ERROR = e.Message.ToString(), EXCHANGE = ExchangeArray[nCounter], CREMARKS = "Error" });
                    objModpos_output.Add(new Model.FTPositionExportGrid { ERROR = e.Message.ToString(), EXCHANGE = ExchangeArray[nCounter] });
                    dataList_new.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.ModFTPositionExport>>(objModpos) });
                    outputList.Add(new Model.ListContainer { ListItem = Compressor.ExeByte<List<Model.FTPositionExportGrid>>(objModpos_output) });
                }
            }

            // Always reached because the catch handles every exception from the body, so the
            // waiting caller gets released.
            manualEventsArray[nCounter].Set();
        }

        /// <summary>
        /// Returns the equity exchange list, the derivative product list, book types and, for some
        /// option types, default benchmark settings, serialized in that order.
        /// </summary>
        public Model.clsZipFile getExchangeDetails(string tcOptionType)
        {
            DataSet vDs = null;
            // Segment type 2 limits the exchange query to equity.
            Int32 tnSegmentType = 2;// passing segment type as two to get only equity (for future exchange details no need)
            String pcTemp_benf;
            // Both branches assign the same value, so the segment filter applied in
            // FillgetExchangemaster is the same for every option type.
            if (tcOptionType == "NSECD" || tcOptionType == "CURRENCY" || tcOptionType == "SEBIMTFPOSITION" || tcOptionType == "SEBIMAITF" || tcOptionType == "NSECM" || tcOptionType == "NSEEQF")
                pcTemp_benf = "";
            else
                pcTemp_benf = "";

            // The DataSet is read without a null check and must hold exchanges in table 0 and book
            // types in table 1.
            vDs = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, tnSegmentType);


            Int32 ProductClassification = 2;//Selecting Derivative product classification , product type is ALL producttype
            // Classification 2 selects derivative products and "ALL" keeps every product type.
            List<Model.GetProductMaster> allproductdetail = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(CurrUserObj).GetProductMaster(ProductClassification, 0, "ALL", "", ""));

            // Keeps only rows whose SEGMENTTYPE matches pcTemp_benf.
            List<Model.getExchangemaster> Objresult = FillgetExchangemaster(vDs.Tables[0], pcTemp_benf);
            List<Model.Booktype> ObjBookType = bllCommon.FillBooktypeSC(vDs.Tables[1]);

            byte[] Benchamark = null;
            // Only CURRENCY, NSECD and SPOT PRICE fetch default settings for today's date; for
            // other options the fourth slot is null.
            if ((tcOptionType == "CURRENCY") || (tcOptionType == "NSECD") || (tcOptionType == "SPOT PRICE"))
            {
                Benchamark = new bllBenToClient(CurrUserObj).getDefaultSetting(tcOptionType, DateTime.Now);
            }
            List<Model.ListContainer> aContainer = new List<Model.ListContainer>();
            // The positions in the container are what readers rely on: exchanges, products, book
            // types, then the benchmark bytes.
            aContainer = Compressor.AddCollection(Compressor.ExeByte<List<Model.getExchangemaster>>(Objresult),
                                                  Compressor.ExeByte<List<Model.GetProductMaster>>(allproductdetail),
                                                 Compressor.ExeByte<List<Model.Booktype>>(ObjBookType), Benchamark
                                                      );
            return Compressor.Execute<List<Model.ListContainer>>(aContainer, true, false);

        }

        /// <summary>
        /// Maps each position row to the SEBI MTF model and stamps the exchange code at index i; a
        /// row list of zero rows yields an empty list.
        /// </summary>
        public List<Model.ModSEBIMFTPosition> FillSEBIMFTPosition(DataTable vDataTable, int i)
        {
            List<Model.ModSEBIMFTPosition> list = null;
            try
            {
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.ModSEBIMFTPosition
                        {
                            // Columns read through the DataRow indexer must exist in the table,
                            // and several differ from the property names, such as CLIENTNAME
                            // filling CCLIENTNAME.
                            CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                            CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                            CCLIENTNAME = bllBase.String(dr["CLIENTNAME"], true),
                            CSCRIPNAME = bllBase.String(dr["SCRIPNAME"], true),
                            CBRCODE = bllBase.String(dr["BRCODE"], true),
                            CFAMILY = bllBase.String(dr["CFAMILY"], true),
                            CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                            CSUBCODE = bllBase.String(dr["CSUBCODE"], true),
                            CTERMCODE = bllBase.String(dr["TERMCODE"], true),
                            CDEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                            CINTRODUCERCODE = bllBase.String(dr["INTRODUCER"], true),
                            CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                            CRELATIONSHIPCODE = bllBase.String(dr["RELATIONSHIPCODE"], true),
                            CSCRIPDOWNLOADCODE = "",
                            NTOTQUANTITY = (bllBase.Double(dr["TOTQUANTITY"])),
                            NTOTVALUE = (bllBase.Double(dr["TOTVALUE"])),
                            EXCHANGE = ExchangeArray[i],
                            cSymbol = BLLConverter.GetString(dr, "cSymbol"),
                            cSeries = BLLConverter.GetString(dr, "cSeries"),
                            cIsincode = BLLConverter.GetString(dr, "cIsincode"),
                            nHaircut = BLLConverter.GetDouble(dr, "nHaircut"),
                            nNiftyscrip = BLLConverter.GetDouble(dr, "nNiftyscrip"),
                            nCompanyhaircut = BLLConverter.GetDouble(dr, "nCompanyhaircut"),
                            nAdditionalmargin = BLLConverter.GetDouble(dr, "nAdditionalmargin"),
                            nElmmargin = BLLConverter.GetDouble(dr, "nElmmargin"),
                            nExchvalfactor = BLLConverter.GetDouble(dr, "nExchvalfactor"),
                            nExchhcut = BLLConverter.GetDouble(dr, "nExchhcut"),
                            nExchelm = BLLConverter.GetDouble(dr, "nExchelm")
                        }
                       ).ToList();
            }
            finally { }
            // Returns null only if the query throws, but then the exception propagates, so callers
            // get either a list or an exception.
            return list;
        }

        /// <summary>
        /// Maps rows to the SEBI model using only haircut and margin columns, and tags each row
        /// with the exchange at index i and the given optn value.
        /// </summary>
        public List<Model.ModSEBIMFTPosition> FillOmneysysAnciliary(DataTable vDataTable, int i, String optn)
        {
            List<Model.ModSEBIMFTPosition> list = null;
            try
            {
                // Callers pass either a tag such as "10273" or the option name itself as optn, and
                // every row from one table gets the same tag.
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.ModSEBIMFTPosition
                        {
                            EXCHANGE = ExchangeArray[i] != null ? ExchangeArray[i] : "",
                            cSymbol = BLLConverter.GetString(dr, "cSymbol"),
                            cSeries = BLLConverter.GetString(dr, "cSeries"),
                            cIsincode = BLLConverter.GetString(dr, "cIsincode"),
                            nHaircut = BLLConverter.GetDouble(dr, "nHaircut"),
                            nNiftyscrip = BLLConverter.GetDouble(dr, "nNiftyscrip"),
                            nCompanyhaircut = BLLConverter.GetDouble(dr, "nCompanyhaircut"),
                            nAdditionalmargin = BLLConverter.GetDouble(dr, "nAdditionalmargin"),   
                            nElmmargin = BLLConverter.GetDouble(dr, "nElmmargin"),
                            nExchvalfactor = BLLConverter.GetDouble(dr, "nExchvalfactor"),
                            nExchhcut = BLLConverter.GetDouble(dr, "nExchhcut"),
                            nExchelm = BLLConverter.GetDouble(dr, "nExchelm"),
                            optn=optn,
                            cInternalscripcode = BLLConverter.GetString(dr, "cInternalscripcode"),
                            nWohaircut = BLLConverter.GetDouble(dr, "nWohaircut"),
                            nMTfhaircut = BLLConverter.GetDouble(dr, "nMTfhaircut"),
                            nSplmtfhaircut = BLLConverter.GetDouble(dr, "nSplmtfhaircut"),
                        }).ToList();
            }
            finally { }
            return list;
        }

        /// <summary>
        /// Maps the MTF position table to ModSMFTPosition without an exchange code, since this path
        /// is not split by exchange.
        /// </summary>
        public List<Model.ModSMFTPosition> FillMTFPosition(DataTable vDataTable)
        {
            List<Model.ModSMFTPosition> list = null;
            try
            {
                // Columns read with the DataRow indexer must be present; the later BLLConverter
                // calls are used for the front-end, BSE, NSE and CTCL fields.
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.ModSMFTPosition
                        {


                            CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                            CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),

                            CCLIENTNAME = bllBase.String(dr["CLIENTNAME"], true),
                            CSCRIPNAME = bllBase.String(dr["SCRIPNAME"], true),

                            CBRCODE = bllBase.String(dr["BRCODE"], true),
                            CFAMILY = bllBase.String(dr["CFAMILY"], true),
                            CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                            CSUBCODE = bllBase.String(dr["CSUBCODE"], true),
                            CTERMCODE = bllBase.String(dr["TERMCODE"], true),
                            CDEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                            CINTRODUCERCODE = bllBase.String(dr["INTRODUCER"], true),
                            CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                            CRELATIONSHIPCODE = bllBase.String(dr["RELATIONSHIPCODE"], true),

                            CISINCODE = bllBase.String(dr["CISINCODE"], true),

                            NHAIRCUT = (bllBase.Double(dr["NHAIRCUT"])),
                            CCTCLBRANCHCODE = bllBase.String(dr["CCTCLBRANCHCODE"], true),
                            CCTCLIPADDRESS = bllBase.String(dr["CCTCLIPADDRESS"], true),
                            NTOTQUANTITY = (bllBase.Double(dr["TOTQUANTITY"])),
                            NMARKETRATE = (bllBase.Double(dr["MARKETRATE"])),
                            NCOSTPRICE = (bllBase.Double(dr["NCOSTPRICE"])),
                            NTOTVALUE = (bllBase.Double(dr["TOTVALUE"])),
                            NEQUATEFRONTENDCODE = BLLConverter.GetDouble(dr, "NEQUATEFRONTENDCODE"),
                            CBSECODE = BLLConverter.GetString(dr, "CBSECODE"),
                            CNSESYMBOL = BLLConverter.GetString(dr, "CNSESYMBOL"),
                            CNSESERIES = BLLConverter.GetString(dr, "CNSESERIES"),
                            CCTCLDEALERCODE = BLLConverter.GetString(dr, "CCTCLDEALERCODE")

                        }
                      ).ToList();
            }
            finally { }
            return list;
        }

        /// <summary>
        /// Maps the derivatives detail table, reading buy and sell quantities as Int32 and values
        /// as Double, and stamps the exchange at index i.
        /// </summary>
        public List<Model.ModFTPositionExport> FillFTPositionExport(DataTable vDataTable, int i)
        {
            List<Model.ModFTPositionExport> list = null;
            try
            {
                // Each row becomes one detail record; CREMARKS comes from the data here, whereas
                // error rows set it to "Error".
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.ModFTPositionExport
                        {
                            CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                            CCLINAME = bllBase.String(dr["CCLINAME"], true),
                            CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),

                            CEXPIRYDATE = bllBase.String(dr["CEXPIRYDATE"], true),
                            COPTIONTYPE = bllBase.String(dr["COPTIONTYPE"], true),
                            CREMARKS = bllBase.String(dr["CREMARKS"], true),
                            CSYMBOL = bllBase.String(dr["CSYMBOL"], true),
                            CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                            NBUYQTY = (bllBase.Int32(dr["NBUYQTY"])),
                            NBUYVALUE = (bllBase.Double(dr["NBUYVALUE"])),
                            NERRORCODE = (bllBase.Double(dr["NERRORCODE"])),
                            NSELLQTY = (bllBase.Int32(dr["NSELLQTY"])),
                            NSELLVALUE = (bllBase.Double(dr["NSELLVALUE"])),
                            NSTRIKEPRICE = (bllBase.Double(dr["NSTRIKEPRICE"])),
                            EXCHANGE = ExchangeArray[i] 
                        }
                      ).ToList();
            }
            finally { }
            return list;
        }
        /// <summary>
        /// Maps the derivatives grid table, accepting either spelling of the price-denominator
        /// column.
        /// </summary>
        public List<Model.FTPositionExportGrid> FillFTPositionExport1(DataTable vDataTable, int i)
        {
            List<Model.FTPositionExportGrid> list = null;
            try
            {
                // Every column except the denominator is read by indexer, so the table must supply
                // all of them.
                list = (from DataRow dr in vDataTable.Rows
                        select new Model.FTPositionExportGrid
                        {
                            CLIENTCODE = bllBase.String(dr["CLIENTCODE"], true),
                            COMPCODE = bllBase.String(dr["COMPCODE"], true),
                            MULTIPLIER = bllBase.Int32(dr["MULTIPLIER"]),
                            NSTRIKEPRICE = (bllBase.Double(dr["NSTRIKEPRICE"])),
                            CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                            CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                            CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                            CEXPIRYDATE = bllBase.String(dr["CEXPIRYDATE"], true),
                            COPTIONTYPE = bllBase.String(dr["COPTIONTYPE"], true),
                            NEXCHANGEID = bllBase.Double(dr["NEXCHANGEID"]),
                            CCTCLIPADDRESS = bllBase.String(dr["CCTCLIPADDRESS"], true),
                            NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                            CINSTRUTYP = bllBase.String(dr["CINSTRUTYP"], true),                           
                            NBASEUNIT = bllBase.Int32(dr["NBASEUNIT"]),
                            CUNITOFMEASUREMENT = bllBase.String(dr["CUNITOFMEASUREMENT"], true),
                            CUNITOFTRADING = bllBase.String(dr["CUNITOFTRADING"], true),                            
                            NTRADEABLELOT = bllBase.Double(dr["NTRADEABLELOT"]),
                            NPRICENUMERATOR = bllBase.Double(dr["NPRICENUMERATOR"]),
                            NPRICDENOMINATOR = vDataTable.Columns.Contains("NPRICEDENOMINATOR") == true ? bllBase.Double(dr["NPRICEDENOMINATOR"]) : (vDataTable.Columns.Contains("NPRICDENOMINATOR") == true ? bllBase.Double(dr["NPRICDENOMINATOR"]) : 0),
                            NGENERALNUMERATOR = bllBase.Double(dr["NGENERALNUMERATOR"]),
                            NGENERALDENOMINATOR = bllBase.Double(dr["NGENERALDENOMINATOR"]),
                            CSYMBOL = bllBase.String(dr["CSYMBOL"], true),
                            CSTKCODE = bllBase.String(dr["CSTKCODE"], true),
                            NGLOBPURCHQTY = bllBase.Double(dr["NGLOBPURCHQTY"]),
                            NGLOBPURCHVALUE = bllBase.Double(dr["NGLOBPURCHVALUE"]),
                            NGLOBSALESQTY = bllBase.Double(dr["NGLOBSALESQTY"]),
                            NGLOBSALESVALUE = bllBase.Double(dr["NGLOBSALESVALUE"]),
                            BRCODE = bllBase.String(dr["BRCODE"], true),
                            CTCLBRANCHCODE = bllBase.String(dr["CTCLBRANCHCODE"], true),
                            CTCLDEALERCODE = bllBase.String(dr["CTCLDEALERCODE"], true),
                            DEALERCODE = bllBase.String(dr["DEALERCODE"], true),
                            CFOFRONTCODE = bllBase.String(dr["CFOFRONTCODE"], true),
                            OOWNAC = bllBase.String(dr["OOWNAC"], true),
                            CEXFOFRONTCODE = bllBase.String(dr["CEXFOFRONTCODE"], true),
                            NNETQTY = (bllBase.Double(dr["NNETQTY"])),
                            NETVALUE = (bllBase.Double(dr["NETVALUE"])),
                            MARKET = (bllBase.Double(dr["MARKET"])),
                            PriceDenominatorVisible = vDataTable.Columns.Contains("NPRICDENOMINATOR") == true ? true : false,
                            EXCHANGE = ExchangeArray[i]
                        }
                      ).ToList();
            }
            finally { }
            // Example: a table with only NPRICEDENOMINATOR fills the value from it and sets
            // PriceDenominatorVisible false; with only NPRICDENOMINATOR it sets visible true; with
            // neither the value is 0.
            return list;
        }

        /// <summary>
        /// Filters exchange rows by segment type and returns codes with empty OPERATION and
        /// SegmentType; no matching rows gives an empty list.
        /// </summary>
        public List<Model.getExchangemaster> FillgetExchangemaster(DataTable vDataTable, String tcSegment)
        {
            List<Model.getExchangemaster> list = null;
            try
            {
                // The comparison is an exact, case-sensitive string match after bllBase.String
                // converts the cell.
                list = (from DataRow dr in vDataTable.Rows
                        where bllBase.String(dr["SEGMENTTYPE"], true) == tcSegment
                        select new Model.getExchangemaster
                        {
                            CODE = bllBase.String(dr["CODE"], true),
                            OPERATION = "",
                            SegmentType = ""

                        }
                         ).ToList();
            }
            finally { }
            return list;
        }
    }
}
