/*
 * Builds compressed payloads for margin settings, imports uploaded zip archives, and turns an
 * uploaded settings file into exported margin data spread over chunked files.
 * getOdinMarginUploadExport is the main path. It records an option history entry, reads,
 * decompresses and deserializes the uploaded file, and may replace its dates from the database. It
 * then calls a DAL export and converts each returned table into model lists that are chunked,
 * serialized and reported by name through zipFileNames. Every DAL and library object is created
 * fresh with the user held by the instance. GetPathInFolder checks file names against the download
 * folder before they are read, copied or extracted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.ServiceModel;



using System.Data.SqlTypes;
using System.Data.Sql;
using DAL;
using BLL;
using Model;
using Microsoft.VisualBasic;
using System.Security.Cryptography;

namespace BLL
{
    public partial class BLLFTOdinMarginUpload : BllDisposable
    {
        /// <summary>
        /// Set only by the constructor and handed to every DAL and library object this class
        /// creates, so all queries run for this one user; its FirmNumber also goes into the query
        /// text built by LastTradedDate.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Stores the user as given; no null check is made, so a null user reaches every later DAL
        /// call.
        /// </summary>
        public BLLFTOdinMarginUpload(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }




        

        /// <summary>
        /// Packs exchange, firm and periodicity settings for the given eltalioSoftware into one zip
        /// payload. The layout stream is added only when eltalioSoftware is 2 and stays null
        /// otherwise, so the collection always holds four entries with the fourth possibly null.
        /// </summary>
        public Model.clsZipFile getFtOdinMarginDetails(int eltalioSoftware)
        {
            List<Model.MarginParameterLimits> lstPeriodicity = new List<Model.MarginParameterLimits>();
            
            // The lists start empty rather than null, so when a query returns nothing the
            // compressor below still receives an empty list in that slot.
            List<getExchangemaster> lstgetExchangemaster = new List<getExchangemaster>();
            List<Model.GetFirmMaster> lstFirmMaster = new List<Model.GetFirmMaster>();
            // A new DAL object is created for each query here, each built from the same user.
            DataSet dsGetexchangemaster = (new DAL.dalLDClassLibrary(CurrUserObj)).GetExchangeDetails(0, 02);
            List<Model.ListContainer> listContainer = new List<Model.ListContainer>();

            // A null result or a DataSet with no tables leaves the exchange list empty; only the
            // first table is converted.
            if (dsGetexchangemaster != null && dsGetexchangemaster.Tables.Count > 0)
                lstgetExchangemaster = bllCommon.FillgetExchangemasterSC(dsGetexchangemaster.Tables[0]);

            DataTable dtFirmMaster = (new DAL.dalLDClassLibrary(CurrUserObj)).GetFirmMaster("");

            // A table with zero rows is treated like null, so the firm list stays empty instead of
            // being filled from an empty table.
            if (dtFirmMaster != null && dtFirmMaster.Rows.Count > 0)
                lstFirmMaster = bllCommon.FillGetFirmMasterSC(dtFirmMaster);

            // The dtFirmMaster variable is reused for the periodicity table, so the cleanup
            // further down disposes the periodicity table, not the firm master table read above.
            dtFirmMaster = (new DAL.dalLDClassLibrary(CurrUserObj)).GetPeriodicity(eltalioSoftware);            
            lstPeriodicity = bllCommon.FillMarginParametersLimit(dtFirmMaster);
            byte[] mStream = null;


            // Only the value 2 fetches layout bytes; for any other value mStream stays null and is
            // still placed as the fourth entry.
            if (eltalioSoftware == 2)
            {
                mStream = (new evviLorClassLibrary(CurrUserObj)).GetLayoutStream(Reports.StringTable.GetString(14894), Reports.StringTable.GetString(867195), Reports.StringTable.GetString(35230));
            }

            // The array order is fixed: exchange list, firm list, periodicity list, then layout
            // bytes or null, so the position of each entry tells which data it holds.
            listContainer = Compressor.AddCollection(new[] {
                                    Compressor.ExeByte(lstgetExchangemaster, "")
                                    , Compressor.ExeByte(lstFirmMaster, "")
                                    , Compressor.ExeByte(lstPeriodicity,"") 
                                    , mStream
            });            

            // Once the lists have gone through Compressor.ExeByte they are not needed here, so
            // they are emptied and dropped before the final compression.
            lstPeriodicity.Clear();
            lstPeriodicity = null;
            lstgetExchangemaster.Clear();
            lstgetExchangemaster = null;
            lstFirmMaster.Clear();
            lstFirmMaster = null;


            // Rows and columns are cleared before Dispose; the null check covers a periodicity
            // query that returned nothing.
            if (dtFirmMaster != null)
            {
                dtFirmMaster.Rows.Clear();
                dtFirmMaster.Columns.Clear();
                dtFirmMaster.Dispose();
            }
            dtFirmMaster = null;

            if (dsGetexchangemaster != null)
            {
                dsGetexchangemaster.Clear();
                dsGetexchangemaster.Dispose();
            }
            dsGetexchangemaster = null;



            // The container built above is compressed into the returned clsZipFile.
            return Compressor.Execute(listContainer, true, false, "");
        }

        /// <summary>
        /// Extracts the named zip from the download folder and imports each extracted file in turn.
        /// Each file is first sent through Serverfileupload and then passed to the DAL import with
        /// the shared directory path. The third argument marks the first file: with three extracted
        /// files the calls receive 1, 0 and 0.
        /// </summary>
        public void Sp_EquateMarginImport(string ZipFileName)
        {
            string path = bllBase.getDownloadPath("", false);
            // GetPathInFolder throws UnauthorizedAccessException before extraction if ZipFileName
            // resolves outside the download folder.
            List<String> zipFilesNames = Compressor.ExtractZipFile(GetPathInFolder(path, ZipFileName), "", "");

            // The directory path is read once, and the same value goes to every import call.
            Model.GetDirPath GetDirPathObj = bllCommon.filedirectory(CurrUserObj);

            // count starts at 1 and rises after each file, so only the first iteration sees count
            // == 1.
            var count = 1;
            foreach (var file in zipFilesNames)
            {
                (new DAL.dalLDClassLibrary(CurrUserObj)).Serverfileupload(file);
                (new DAL.DALFtOdinMarginUpload(CurrUserObj)).Sp_EquateMarginImport(file, GetDirPathObj.DirPath, (count == 1 ? 1 : 0));
                count++;
            }
        }

        /// <summary>
        /// Returns basePath + fileName unchanged, but only after checking that its resolved full
        /// path lies strictly inside the folder of basePath. A null basePath counts as empty and so
        /// resolves against the current directory.
        /// </summary>
        private static string GetPathInFolder(string basePath, string fileName)
        {
            string combined = (basePath ?? "") + fileName;
            // Appending "_" and taking the directory name turns basePath into its folder. For
            // C:\dl\ the path C:\dl\_ gives C:\dl. A basePath without a trailing separator, such
            // as C:\dl, gives C:\, so its last segment acts as a file name prefix.
            string folder = Path.GetDirectoryName(Path.GetFullPath((basePath ?? "") + "_"));
            string full = Path.GetFullPath(combined);
            // The separator is added so that a sibling folder sharing the prefix, such as C:\dl2
            // tested against C:\dl, fails the StartsWith test.
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;
            // The comparison ignores case. A name such as ..\x.zip resolves to C:\x.zip and fails
            // the prefix test. An empty name resolves to the folder itself and fails the length
            // test, so both throw.
            if (!full.StartsWith(folder, StringComparison.OrdinalIgnoreCase) || full.Length == folder.Length)
                throw new UnauthorizedAccessException("File name is outside the download folder.");
            // The unresolved string is returned, so callers use the same text that was checked,
            // not the normalized full path.
            return combined;
        }

        /// <summary>
        /// Builds query text from string-table fragments around the user's FirmNumber, the date in
        /// a string-table format and NoofDays. It runs the query through LD_DataTable and returns
        /// the first column of the first row as a string.
        /// </summary>
        public string LastTradedDate(DateTime date, int NoofDays)
        {
            DataTable dt = null;
            dt = (new DAL.dalLDClassLibrary(CurrUserObj)).LD_DataTable(Reports.StringTable.GetString(694954) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(60791) + date.ToString(Reports.StringTable.GetString(54143)) + Reports.StringTable.GetString(61925) + NoofDays.ToString()+ Reports.StringTable.GetString(867228), true);

            // A result with no rows throws IndexOutOfRangeException here and a null table throws
            // NullReferenceException; a DBNull cell becomes an empty string.
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// Runs the whole export and returns the zip built from the chunk table, or an empty
        /// clsZipFile. The per-table files it writes reach the caller only by name, grouped per
        /// table in zipFileNames.
        /// </summary>
        public Model.clsZipFile getOdinMarginUploadExport(string fileName, string loadedForm, out List<List<string>> zipFileNames)
        {
            // The form name picks one of two OptionHistory parameter sets; any form other than the
            // first named one takes the second set.
            if (loadedForm.Equals(Reports.StringTable.GetString(622754)))
                (new DAL.dalLDClassLibrary(CurrUserObj)).OptionHistory(Reports.StringTable.GetString(64298), Reports.StringTable.GetString(867287), 1169, Reports.StringTable.GetString(11423), "", "", 0, true, 1);
            else
                (new DAL.dalLDClassLibrary(CurrUserObj)).OptionHistory(Reports.StringTable.GetString(64298), Reports.StringTable.GetString(867423), 2098, Reports.StringTable.GetString(11423), "", "", 0, true, 1);

            string path = bllBase.getDownloadPath("", false);            
            // When the upper-cased download path contains a string-table marker, the uploaded file
            // is first copied in from a sibling path made by replacing that marker; that sibling
            // path is upper-cased because it is built from ToUpper.
            if (path.ToUpper().Contains(Reports.StringTable.GetString(820244)))
            {
                string styleSouPath = path.ToUpper().Replace(Reports.StringTable.GetString(820244), Reports.StringTable.GetString(366043)) as string;
                // File.Copy without overwrite throws IOException if the file already exists in the
                // download folder; both paths pass through GetPathInFolder first.
                File.Copy(GetPathInFolder(styleSouPath, fileName), GetPathInFolder(path, fileName));
            }
            
            // The file is read whole into memory and uncompressed before it can be deserialized.
            var zipfile = Compressor.ConvertFileToByteArr(GetPathInFolder(path, fileName));
            byte[] expDe = Compressor.getUncompressByteArray(zipfile, "");
            // The out list is assigned before any branch, so callers receive an empty list when no
            // grid files are produced.
            zipFileNames = new List<List<string>>(); 

            // The as cast yields null when the payload is another type, and the first member
            // access below then throws NullReferenceException.
            OdinMarginUpload OdinMarginUploadObj = Serialization.Server.Deserialize(expDe) as OdinMarginUpload;



            // Only this form replaces the uploaded dates with ones read from the database.
            if (loadedForm.Equals(Reports.StringTable.GetString(867573)))
            {
                int date = 1;
                // The last traded date is looked up from the current time with a day count of 1.
                // Its text must match the string-table format used by ParseExact below, or a
                // FormatException is thrown.
                string tranDate = LastTradedDate(DateTime.Now, date);
                bllBase.WriteLog(Reports.StringTable.GetString(867588) + bllBase.getFileName(), tranDate, Reports.StringTable.GetString(14588), true, true);
                DateTime transactionDate = DateTime.ParseExact(tranDate, Reports.StringTable.GetString(8791), System.Globalization.CultureInfo.InvariantCulture);
                OdinMarginUploadObj.transactionDate = transactionDate;
                // The transaction, tdPoadate and tdSpandate fields all receive the same parsed
                // date.
                OdinMarginUploadObj.tdPoadate = OdinMarginUploadObj.tdSpandate = transactionDate;

                // Settlement rows for that transaction date are also written to an XML file before
                // use.
                DataTable dtSettlement = (new DAL.dalLDClassLibrary(CurrUserObj)).getSettlementmaster(0, 9, "", "", 0, OdinMarginUploadObj.transactionDate, true);
                XmlFileWriter.DataTableToXml(dtSettlement, Reports.StringTable.GetString(867601), true);
                if (dtSettlement.Rows.Count > 0)
                {
                    // Both dates start from the first row's date column, so they keep that value
                    // when no row matches. When several rows match a pair, the last one wins, and
                    // a DBNull date makes the cast throw InvalidCastException.
                    OdinMarginUploadObj.cashPayinDate = OdinMarginUploadObj.financialDate = (DateTime)dtSettlement.Rows[0][Reports.StringTable.GetString(867614)];
                    foreach (DataRow dr in dtSettlement.Rows)
                    {
                        if (Convert.ToString(dr[Reports.StringTable.GetString(477256)]).Trim() == Reports.StringTable.GetString(384387) && Convert.ToString(dr[Reports.StringTable.GetString(477273)]).Trim() == Reports.StringTable.GetString(221777))
                            OdinMarginUploadObj.cashPayinDate = (DateTime)dr[Reports.StringTable.GetString(867614)];
                        if (Convert.ToString(dr[Reports.StringTable.GetString(477256)]).Trim() == Reports.StringTable.GetString(384394) && Convert.ToString(dr[Reports.StringTable.GetString(477273)]).Trim() == Reports.StringTable.GetString(198984))
                            OdinMarginUploadObj.financialDate = (DateTime)dr[Reports.StringTable.GetString(867614)];
                    }
                }

                DisposeDataTable(ref dtSettlement);

            }

            // Only entries whose disable is 0 join the periodicity string, separated by a
            // string-table separator: entries A (0), B (1), C (0) give A, separator, C.
            string periodicity = string.Join(Reports.StringTable.GetString(12527), (from Model.MarginParameterLimits pl in OdinMarginUploadObj.toPeriodicity where pl.disable == 0 select pl.Periodicity).ToList());
            // Unlike the string above, every periodicity entry, disabled or not, becomes one
            // front-end limit row.
            List<Model.OdinFrontEndLimits> lstOdinFrontEndLimits = (
                                                                            from Model.MarginParameterLimits pl in OdinMarginUploadObj.toPeriodicity
                                                                            select
                                                                            new Model.OdinFrontEndLimits
                                                                            {
                                                                                // periodicityStatus takes one of two encoded
                                                                                // strings, depending on whether the text of disable
                                                                                // equals a third encoded value.
                                                                                Periodicity = pl.Periodicity,
                                                                                validFrom = pl.ValidFrom,
                                                                                validTo = pl.ValidTo,
                                                                                periodicityStatus = Convert.ToString(pl.disable) == ArabicEncoding.Getstring("46") ? ArabicEncoding.Getstring("116114117101") : ArabicEncoding.Getstring("115571081101211081316565")
                                                                                ,
                                                                                minimumProcessingFee = pl.minimumProcessingFee
                                                                                ,
                                                                                minimumProcessingFeeMCX = pl.minimumProcessingFeeMCX
                                                                                ,
                                                                                PFMCXmMarginLimit = pl.PFMCXmMarginLimit,
                                                                                PFMCXmMarginLimitExceedFlat = pl.PFMCXmMarginLimitExceedFlat,
                                                                                PFMCXmMarginLimitExceedPer = pl.PFMCXmMarginLimitExceedPer
                                                                            }

                                                                    ).ToList();

            DataTable lstdtOdinFrontEndLimits = XmlFileWriter.ListToDataTable(lstOdinFrontEndLimits);
            // The limits go both into the DataTable passed to the DAL export and into an XML file.
            XmlFileWriter.DataTableToXml(lstdtOdinFrontEndLimits, Reports.StringTable.GetString(867639), true);

            // If loadedForm matches neither export branch below, this empty DataSet is kept; its
            // table count is 0, so every conversion step is skipped.
            DataSet dsOdinMarginUpload = new DataSet();


            // path1 is a log file in the download folder. Each writer opens it in append mode and
            // closes it before the next step, so lines from every run accumulate.
            string path1 = bllBase.getDownloadPath("", false) + Reports.StringTable.GetString(867674);

            using (StreamWriter sw = new StreamWriter(path1, true))
            {
                sw.WriteLine(Reports.StringTable.GetString(867707) + OdinMarginUploadObj.ageingLimit.ToString());
                sw.WriteLine(Reports.StringTable.GetString(867752) + OdinMarginUploadObj.grossExposerMultiplier.ToString());
            }

            // The first form uses exportOdinMargin, while the second form and the date-replacing
            // form use exportEquateMargin; both receive the same limits table, periodicity string
            // and download path.
            if (loadedForm == Reports.StringTable.GetString(622754))
                dsOdinMarginUpload = new DAL.DALFtOdinMarginUpload(CurrUserObj).exportOdinMargin(OdinMarginUploadObj, lstdtOdinFrontEndLimits, periodicity, bllBase.getDownloadPath("", false), Reports.StringTable.GetString(867805));
            else if (loadedForm == Reports.StringTable.GetString(867834) || loadedForm.Equals(Reports.StringTable.GetString(867573)))
                dsOdinMarginUpload = new DAL.DALFtOdinMarginUpload(CurrUserObj).exportEquateMargin(OdinMarginUploadObj, lstdtOdinFrontEndLimits, periodicity, bllBase.getDownloadPath("", false), Reports.StringTable.GetString(867847));

            List<Model.ModelRelRiskFact> lstModelRelRiskFact = new List<ModelRelRiskFact>();
            List<Model.ModelMarRiskMonitor> lstModelMarRiskMonitor = new List<ModelMarRiskMonitor>();
            List<Model.OdinMarginClientDetails> lstOdinMarginClientDetails = new List<OdinMarginClientDetails>();

            List<Model.Ageing> lstAgeing = new List<Ageing>();
            List<Model.OdinExportError> lstOdinExportError = new List<OdinExportError>();


            // Returned as this empty object unless the chunk table has rows.
            Model.clsZipFile clszip = new clsZipFile();

            using (StreamWriter sw = new StreamWriter(path1, true))
            {
                sw.WriteLine(Reports.StringTable.GetString(867884) + DateTime.Now.ToString());
            }


            if (dsOdinMarginUpload != null && dsOdinMarginUpload.Tables.Count > 0)
            {
                if (dsOdinMarginUpload.Tables[Reports.StringTable.GetString(65817)] != null && dsOdinMarginUpload.Tables[Reports.StringTable.GetString(65817)].Rows.Count > 0)
                {
                    // Each row of the chunk table contributes the string in one encoded column,
                    // and a DBNull cell makes the cast throw InvalidCastException.
                    var chunks = (from DataRow dr in dsOdinMarginUpload.Tables[Reports.StringTable.GetString(65817)].AsEnumerable() select (string)dr[ArabicEncoding.Getstring("100011119104999761009911410101949175108107103")]).ToArray();
                    clszip = Compressor.createZip(bllBase.getFileName(), chunks);

                    using (StreamWriter sw = new StreamWriter(path1, true))
                    {
                        sw.WriteLine(Reports.StringTable.GetString(867931) + DateTime.Now.ToString());
                    }
                }

                // Per-table files are produced only when the uploaded settings ask for grid data;
                // otherwise zipFileNames stays empty.
                if (OdinMarginUploadObj.isDataShowInGrid)
                {

                    if (dsOdinMarginUpload.Tables[Reports.StringTable.GetString(373697)] != null && dsOdinMarginUpload.Tables[Reports.StringTable.GetString(373697)].Rows.Count > 0)
                    {
                        // The converter depends on the form. For the date-replacing form neither
                        // branch matches, so the client list stays empty but is still chunked and
                        // serialized below.
                        if (loadedForm == Reports.StringTable.GetString(622754))
                            lstOdinMarginClientDetails = ConvertToClientDetailsParallel(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(373697)]);
                        else if (loadedForm == Reports.StringTable.GetString(867834))
                            lstOdinMarginClientDetails = ConvertToClientDetailsParallelAlt(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(373697)]);

                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(867997) + DateTime.Now.ToString());
                        }
                    }
                    // Client details are split with a chunk size of 200000 and serialized as a
                    // task; the oModelClientDetails name of each result forms the first inner list
                    // of zipFileNames.
                    var ClientdetailsList = Compressor.SplitIntoChunks(lstOdinMarginClientDetails, 200000);
                    var stOdinMarginClientDetails = Compressor.SerializeLargeDataTsk(ClientdetailsList, "", true);
                    List<string> clientDetailsofFiles = (from Model.clsZipFile cz in stOdinMarginClientDetails select cz.oModelClientDetails).ToList();
                    zipFileNames.Add(clientDetailsofFiles);
                    ClientdetailsList.Clear();
                    ClientdetailsList = null;

                    List<List<ModelMarRiskMonitor>> ListmodelMarRiskMonitor = new List<List<ModelMarRiskMonitor>>();
                    List<List<ModelRelRiskFact>> ListmodelRelRiskFact = new List<List<ModelRelRiskFact>>();
                    if (dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793836)] != null && dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793836)].Rows.Count > 0)
                    {
                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868068) + DateTime.Now.ToString());
                        }
                        // ignoreMaxFlag equal to 1 selects the market risk monitor mapping, and
                        // any other value selects the relative risk fact mapping. The same test is
                        // repeated below so that the chunked list is the one filled here.
                        if (OdinMarginUploadObj.ignoreMaxFlag == 1)
                            lstModelMarRiskMonitor = new BLLFTOdinMarginUpload(CurrUserObj).ConvertToMarRiskMonitors(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793836)]);
                        else
                            lstModelRelRiskFact = ConvertToRelRiskFacts(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793836)]);

                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868119) + DateTime.Now.ToString());
                        }
                    }
                    // Both risk lists use a chunk size of 30000, and only the list chosen by the
                    // flag is serialized.
                    if (OdinMarginUploadObj.ignoreMaxFlag == 1)
                    {
                        ListmodelMarRiskMonitor = Compressor.SplitIntoChunks(lstModelMarRiskMonitor, 30000);
                        stOdinMarginClientDetails = Compressor.SerializeLargeData(ref ListmodelMarRiskMonitor, "", true);
                    }
                    else
                    {
                        ListmodelRelRiskFact = Compressor.SplitIntoChunks(lstModelRelRiskFact, 30000);
                        stOdinMarginClientDetails = Compressor.SerializeLargeData(ref ListmodelRelRiskFact, "", true);

                    }

                    ListmodelMarRiskMonitor.Clear();
                    ListmodelMarRiskMonitor = null;
                    ListmodelRelRiskFact.Clear();
                    ListmodelRelRiskFact = null;
                    lstModelRelRiskFact.Clear();
                    lstModelRelRiskFact = null;
                    // The oModelClientMargin names form the second inner list, whichever risk
                    // mapping ran.
                    clientDetailsofFiles = (from Model.clsZipFile cz in stOdinMarginClientDetails select cz.oModelClientMargin).ToList();
                    zipFileNames.Add(clientDetailsofFiles);


                    var ListAgeing = new List<List<Ageing>>();
                    if (dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793849)] != null && dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793849)].Rows.Count > 0)
                    {
                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868190) + DateTime.Now.ToString());
                        }
                        lstAgeing = ConvertToAgeings(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793849)]);
                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868243) + DateTime.Now.ToString());
                        }
                    }
                    // Ageing rows are chunked at 30000 even when the table was absent, and their
                    // oModelAgeing names form the third inner list.
                    ListAgeing = Compressor.SplitIntoChunks(lstAgeing, 30000);
                    stOdinMarginClientDetails = Compressor.SerializeLargeData(ref ListAgeing, "", true);
                    clientDetailsofFiles = (from Model.clsZipFile cz in stOdinMarginClientDetails select cz.oModelAgeing).ToList();
                    zipFileNames.Add(clientDetailsofFiles);


                    // Export errors go into a single zip without chunking. The fourth inner list
                    // is added only when the error table has rows, so zipFileNames holds three or
                    // four lists when grid data is requested.
                    if (dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793862)] != null && dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793862)].Rows.Count > 0)
                    {
                        List<Model.clsZipFile> lstclsZipFile;
                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868314) + DateTime.Now.ToString());
                        }
                        lstclsZipFile = new List<clsZipFile>();
                        lstOdinExportError = ConvertToExportErrors(dsOdinMarginUpload.Tables[Reports.StringTable.GetString(793862)]);
                        lstclsZipFile.Add(Compressor.Execute(lstOdinExportError, true, false, ""));
                        using (StreamWriter sw = new StreamWriter(path1, true))
                        {
                            sw.WriteLine(Reports.StringTable.GetString(868367) + DateTime.Now.ToString());
                        }
                        stOdinMarginClientDetails = lstclsZipFile;
                        clientDetailsofFiles = (from Model.clsZipFile cz in stOdinMarginClientDetails select cz.oModelExportErrorList).ToList();
                        zipFileNames.Add(clientDetailsofFiles);
                        DisposeGenericList(ref lstclsZipFile);

                    }
                    DisposeGenericList(ref clientDetailsofFiles);
                    DisposeGenericList(ref stOdinMarginClientDetails);


                    ListAgeing.Clear();
                    ListAgeing = null;
                }
            }

            using (StreamWriter sw = new StreamWriter(path1, true))
            {
                sw.WriteLine(Reports.StringTable.GetString(868438) + DateTime.Now.ToString());
            }

            // With the same marker as at the start, every produced file and its companion are
            // copied back to the sibling path. The companion name comes from replacing one
            // string-table fragment in the file name, and copies do not overwrite, so an existing
            // target throws IOException.
            if (path.ToUpper().Contains(Reports.StringTable.GetString(820244)))
            {
                string styleSouPath = path.ToUpper().Replace(Reports.StringTable.GetString(820244), Reports.StringTable.GetString(366043)) as string;
                foreach (var listfilename in zipFileNames)
                {
                    foreach (var fileName1 in listfilename)
                    {
                        File.Copy(path + fileName1, styleSouPath + fileName1);
                        string clientDetailsMargintxtFile = fileName1.Replace(Reports.StringTable.GetString(8733), Reports.StringTable.GetString(40848)) as string;
                        File.Copy(path + clientDetailsMargintxtFile, styleSouPath + clientDetailsMargintxtFile);
                    }
                }
            }
            using (StreamWriter sw = new StreamWriter(path1, true))
            {
                sw.WriteLine(Reports.StringTable.GetString(868507) + DateTime.Now.ToString());
            }

            // Working lists are released first, then the limits table and the export DataSet.
            DisposeGenericList(ref lstOdinFrontEndLimits);
            DisposeGenericList(ref lstModelRelRiskFact);
            DisposeGenericList(ref lstModelMarRiskMonitor);
            DisposeGenericList(ref lstOdinMarginClientDetails);
            DisposeGenericList(ref lstAgeing);
            DisposeGenericList(ref lstOdinExportError);

            DisposeDataTable(ref lstdtOdinFrontEndLimits);

            DisposeDataSet(ref dsOdinMarginUpload);


            zipfile = null;
            expDe = null;
            // Only the chunk-table zip travels in the return value; the other files are left in
            // the download folder and named through zipFileNames.
            return clszip;
        }
    }
}
