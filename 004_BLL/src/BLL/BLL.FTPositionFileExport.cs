/*
 * Turns database result tables of stock position rows into typed record lists and packages them as
 * serialized, compressed payloads for download. LD_StkBifurcation and LD_PositionFileExport map
 * the rows, split the records into chunks of 50,000, serialize each chunk into a zip entry and
 * wrap the result through Compressor.Execute. LD_PositionFileExport also ships a scrip list taken
 * from a second table. getObligationInfo writes four dated file names onto its parameter object
 * and asks the data layer to produce the files and a result table. It then zips those files from
 * the download folder and returns the table's rows separately through an out parameter. The static
 * mappers are shared by these methods, getsoftware turns a numeric software code into a label, and
 * the one field this class declares is the current user, which only getObligationInfo reads.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using System.IO;

namespace BLL
{
    /// <summary>
    /// Business-layer export service that builds clsZipFile payloads from DataTable and DataSet
    /// input. getObligationInfo needs an instance made with the user-taking constructor, because it
    /// hands currUser to the data layer and to the file-directory lookup; the other instance
    /// methods never read it.
    /// </summary>
    public class bllFTPositionFileExport : BllDisposable
    {

        /// <summary>
        /// Leaves currUser unset, so getObligationInfo would pass null on to the data layer and to
        /// bllCommon.filedirectory when called on an instance built this way.
        /// </summary>
        public bllFTPositionFileExport()
        {
        }

        /// <summary>
        /// Stores the user for later calls to getObligationInfo; nothing here checks the argument
        /// for null.
        /// </summary>
        public bllFTPositionFileExport(modUser vCurrUser)
        {
            this.currUser = vCurrUser;
        }

        /// <summary>
        /// Set only by the one-argument constructor and read only in getObligationInfo, where it
        /// picks the data-layer instance and the user's file directory.
        /// </summary>
        private modUser currUser { get; set; }

        /// <summary>
        /// Maps every row of dt to a StockBifurcation, logs the record count, then returns all
        /// records as one clsZipFile built from 50,000-record chunks. Column reads go through
        /// BLLConverter by column name. NASBACLIENT is the one column checked for first: when the
        /// table lacks it the field becomes 0, so tables with or without that column are both
        /// accepted.
        /// </summary>
        public clsZipFile LD_StkBifurcation(DataTable dt)
        {
            // This entry and the one after mapping both carry the current time, so the gap between
            // them in the system log shows how long the row mapping took.
            bllBase.WriteLog(Constant.othersString.LogSystemError, "Process started on " + System.DateTime.Now, Constant.systemLogFilename, true, true);
            List<ListContainer> container = new List<ListContainer>();
            var FTPositionFileExport = new List<StockBifurcation>();
            // AsParallel spreads the row mapping across threads, and AsOrdered keeps the resulting
            // list in the table's row order, so each chunk holds consecutive source rows. Each
            // lambda only reads its own row and builds its own object, which is what lets the rows
            // be mapped in parallel. A failure in any row's mapping surfaces from ToList and ends
            // the method before the try below is reached.
            FTPositionFileExport = dt.Rows.AsParallel()
                                       .AsOrdered()
                                       .Cast<DataRow>()
                                       .Select(x => new StockBifurcation
                                       {
                                           // Client Master Information Section
                                           XUSERDEFINED30 = BLLConverter.GetString(x, "XUSERDEFINED30"),
                                           CBRANCHCODE = BLLConverter.GetString(x, "CBRANCHCODE"),
                                           CCTCLBRANCHCODE = BLLConverter.GetString(x, "CCTCLBRANCHCODE"),
                                           CCTCLDEALERCODE = BLLConverter.GetString(x, "CCTCLDEALERCODE"),

                                           CCLIENTNAME = BLLConverter.GetString(x, "CCLIENTNAME"),
                                           CCTCLIPADDRESS = BLLConverter.GetString(x, "CCTCLIPADDRESS"),
                                           CTERMCODE = BLLConverter.GetString(x, "CTERMCODE"),
                                           CINTERNETTRADINGCLIENT = BLLConverter.GetString(x, "CINTERNETTRADINGCLIENT"),
                                           CLASCLIENT = BLLConverter.GetString(x, "CLASCLIENT"),
                                           NNRICLIENT = BLLConverter.GetDouble(x, "NNRICLIENT"),
                                           NINTERNETSOFTWARE = BLLConverter.GetDouble(x, "NINTERNETSOFTWARE"),

                                           CCLIENTCODE = BLLConverter.GetString(x, "CCLIENTCODE"),
                                           CSCRIPCODE = BLLConverter.GetString(x, "CSCRIPCODE"),
                                           CSCRIPNAME = BLLConverter.GetString(x, "CSCRIPNAME"),
                                           NMAXPOSITIONLIMIT = BLLConverter.GetDouble(x, "NMAXPOSITIONLIMIT"),
                                           NCFSHAIRCUT = BLLConverter.GetDouble(x, "NCFSHAIRCUT"),
                                           NADDITIONALMARGIN = BLLConverter.GetDouble(x, "NADDITIONALMARGIN"),
                                           NELMRATE = BLLConverter.GetDouble(x, "NELMRATE"),
                                           NHAIRCUT = BLLConverter.GetDouble(x, "NHAIRCUT"),
                                           NMARKETLOT = BLLConverter.GetDouble(x, "NMARKETLOT"),
                                           NVALFACTOR = BLLConverter.GetDouble(x, "NVALFACTOR"),
                                           NINACTIVE = BLLConverter.GetDouble(x, "NINACTIVE"),
                                           NT1SCRIP = BLLConverter.GetDouble(x, "NT1SCRIP"),
                                           CSCHEMETYPE = BLLConverter.GetString(x, "CSCHEMETYPE"),
                                           CISINCODE = BLLConverter.GetString(x, "CISINCODE"),
                                           CBSECODE = BLLConverter.GetString(x, "CBSECODE"),
                                           CNSESYMBOL = BLLConverter.GetString(x, "CNSESYMBOL"),
                                           CNSESERIES = BLLConverter.GetString(x, "CNSESERIES"),
                                           CMFSCRIP = BLLConverter.GetString(x, "CMFSCRIP"),
                                           NCLIHAIRCUT = BLLConverter.GetDouble(x, "NCLIHAIRCUT"),
                                           NCLIMAXPOSITIONLIMIT = BLLConverter.GetDouble(x, "NCLIMAXPOSITIONLIMIT"),
                                           NDPNORMALHAIRCUT = BLLConverter.GetDouble(x, "NDPNORMALHAIRCUT"),
                                           NDPSHORTHAIRCUT = BLLConverter.GetDouble(x, "NDPSHORTHAIRCUT"),
                                           CMARGINBENEFIT = BLLConverter.GetString(x, "CMARGINBENEFIT"),

                                           // Transaction Information Section
                                           NOPENING = BLLConverter.GetDouble(x, "NOPENING"),
                                           NPURCHQTY = BLLConverter.GetDouble(x, "NPURCHQTY"),
                                           CSLBMSERIES = BLLConverter.GetString(x, "CSLBMSERIES"),
                                           NSLBMPURCHQTY = BLLConverter.GetDouble(x, "NSLBMPURCHQTY"),

                                           NDELIVERED = BLLConverter.GetDouble(x, "NDELIVERED"),
                                           NSOLDQTY = BLLConverter.GetDouble(x, "NSOLDQTY"),
                                           NSLBMSOLDQTY = BLLConverter.GetDouble(x, "NSLBMSOLDQTY"),

                                           NRECEIVED = BLLConverter.GetDouble(x, "NRECEIVED"),
                                           NSLBMNETQTY = BLLConverter.GetDouble(x, "NSLBMNETQTY"),
                                           NSLBMNETVALUE = BLLConverter.GetDouble(x, "NSLBMNETVALUE"),

                                           NTODELIVER = BLLConverter.GetDouble(x, "NTODELIVER"),
                                           NTORECEIVE = BLLConverter.GetDouble(x, "NTORECEIVE"),

                                           NFREEPOASTOCKS = BLLConverter.GetDouble(x, "NFREEPOASTOCKS"),
                                           NMARGINPLEDGESTOCKS = BLLConverter.GetDouble(x, "NMARGINPLEDGESTOCKS"),
                                           NDPFUNDEDSTOCKS = BLLConverter.GetDouble(x, "NDPFUNDEDSTOCKS"),
                                           NCUSPABALANCESTOCKS = BLLConverter.GetDouble(x, "NCUSPABALANCESTOCKS"),
                                           NTOTALNONMTFQTY = BLLConverter.GetDouble(x, "NTOTALNONMTFQTY"),
                                           nMarginFreeMaxPledgeStocks = BLLConverter.GetDouble(x, "NMARGINFREEMAXPLEDGESTOCKS"),
                                           nTotalnonmtfmaxqty = BLLConverter.GetDouble(x, "NTOTALNONMTFMAXQTY"),

                                           cTemplatecode = BLLConverter.GetString(x, "CTEMPLATECODE"),
                                           NTDAYSTOCK = BLLConverter.GetDouble(x, "NTDAYSTOCK"),
                                           NTDAYMTFSTOCK = BLLConverter.GetDouble(x, "NTDAYMTFSTOCK"),
                                           NMTFOPENINGQTY = BLLConverter.GetDouble(x, "NMTFOPENINGQTY"),
                                           NFUNDEDSTOCK = BLLConverter.GetDouble(x, "NFUNDEDSTOCK"),
                                           NFUNDEDVALUE = BLLConverter.GetDouble(x, "NFUNDEDVALUE"),
                                           CPOACLIENT = BLLConverter.GetString(x, "CPOACLIENT"),

                                           // Margin Information Section
                                           NMARKETRATE = BLLConverter.GetDouble(x, "NMARKETRATE"),
                                           NOSSTOCKAVG = BLLConverter.GetDouble(x, "NOSSTOCKAVG"),
                                           CSTATUS = BLLConverter.GetString(x, "CSTATUS"),
                                           CUCCCLIENTCATEGORY = BLLConverter.GetString(x, "CUCCCLIENTCATEGORY"),
                                           NAGE = BLLConverter.GetDouble(x, "NAGE"),
                                           NIGNOREAGE = BLLConverter.GetDouble(x, "NIGNOREAGE"),

                                           cMtfeligible = BLLConverter.GetString(x, "CMTFELIGIBLE"),

                                           cVartemplatecode = BLLConverter.GetString(x, "CVARTEMPLATECODE"),
                                           cSEbimtf = BLLConverter.GetString(x, "CSEBIMTF"),
                                           nFundedavg = BLLConverter.GetDouble(x, "NFUNDEDAVG"),
                                           nNetstocks = BLLConverter.GetDouble(x, "NNETSTOCKS"),
                                           nActualFreePoaqty = BLLConverter.GetDouble(x, "NACTUALFREEPOAQTY"),
                                           nActualCuspastocks = BLLConverter.GetDouble(x, "NACTUALCUSPASTOCKS"),
                                           nActualPledgestocks = BLLConverter.GetDouble(x, "NACTUALPLEDGESTOCKS"),
                                           nActualFundedPledge = BLLConverter.GetDouble(x, "NACTUALFUNDEDPLEDGE"),
                                           nCashapprovedscrip = BLLConverter.GetDouble(x, "NCASHAPPROVEDSCRIP"),
                                           nNonTrdmfscrip = BLLConverter.GetDouble(x, "NNONTRDMFSCRIP"),
                                           nPreFeePoastocks = BLLConverter.GetDouble(x, "NPREFEEPOASTOCKS"),
                                           nFreePoaminPoastock = BLLConverter.GetDouble(x, "NFREEPOAMINPOASTOCK"),
                                           nFreePoastocks = BLLConverter.GetDouble(x, "NFREEPOASTOCKS"),
                                           nPreCuspabalancestocks = BLLConverter.GetDouble(x, "NPRECUSPABALANCESTOCKS"),
                                           nCuspaminstock = BLLConverter.GetDouble(x, "NCUSPAMINSTOCK"),
                                           nCuspabalancestocks = BLLConverter.GetDouble(x, "NCUSPABALANCESTOCKS"),
                                           nPreMarginpledgestocks = BLLConverter.GetDouble(x, "NPREMARGINPLEDGESTOCKS"),
                                           nMarginPledgeminpoastock = BLLConverter.GetDouble(x, "NMARGINPLEDGEMINPOASTOCK"),
                                           nMarginPledgestocks = BLLConverter.GetDouble(x, "NMARGINPLEDGESTOCKS"),
                                           nPreMarginFreeMaxPledgestocks = BLLConverter.GetDouble(x, "NPREMARGINFREEMAXPLEDGESTOCKS"),
                                           nMarginPledgemaxpoastock = BLLConverter.GetDouble(x, "NMARGINPLEDGEMAXPOASTOCK"),
                                           nMarginFreeMaxPledgestocks = BLLConverter.GetDouble(x, "NMARGINFREEMAXPLEDGESTOCKS"),
                                           nPoaPledgestocks = BLLConverter.GetDouble(x, "NPOAPLEDGESTOCKS"),
                                           nNonPoarepledgestocks = BLLConverter.GetDouble(x, "NNONPOAREPLEDGESTOCKS"),
                                           nCcEffectiveqty = BLLConverter.GetDouble(x, "NCCEFFECTIVEQTY"),
                                           cPowerofAttorney = BLLConverter.GetString(x, "CPOWEROFATTORNEY"),
                                           cClientdpid = BLLConverter.GetString(x, "CCLIENTDPID"),
                                           nMtfEffectiveqty = BLLConverter.GetDouble(x, "NMTFEFFECTIVEQTY"),
                                           nNonMtfEffectiveqty = BLLConverter.GetDouble(x, "NNONMTFEFFECTIVEQTY"),
                                           nAsbaclient = x.Table.Columns.Contains("NASBACLIENT") ? BLLConverter.GetInt32(x, "NASBACLIENT") : 0,
                                           nPrevFundedstock = BLLConverter.GetDouble(x, "NPREVFUNDEDSTOCK"),
                                           nMtfdpdifference = BLLConverter.GetDouble(x, "NMTFDPDIFFERENCE"),
                                           nDifference = BLLConverter.GetDouble(x, "NDIFFERENCE"),

                                           nAfterdifference = BLLConverter.GetDouble(x, "NAFTERDIFFERENCE")
                                       }).ToList();
            // Logged after ToList has materialized every record, so the count here is the final
            // number of records that will be chunked.
            bllBase.WriteLog(Constant.othersString.LogSystemError, "Total Record(s) : " + FTPositionFileExport.Count().ToString() + " Row Fetching End on " + System.DateTime.Now, Constant.systemLogFilename, true, true);
            try
            {
                // The chunk size passed is 50,000 records. For example, 120,000 records cut into
                // consecutive slices of that size give three chunks of 50,000, 50,000 and 20,000.
                List<List<StockBifurcation>> mychunck = Compressor.SplitIntoChunks<StockBifurcation>(FTPositionFileExport, 50000);
                // The chunk list is passed by ref, so SerializeLargeData may change or replace it.
                // It is not read again after this call, and only the returned per-chunk zip files
                // are used.
                List<clsZipFile> clsFTPos = Compressor.SerializeLargeData<List<StockBifurcation>>(ref mychunck);

                // The list of per-chunk zip files is itself run through Execute, giving the single
                // clsZipFile returned to the caller.
                return Compressor.Execute<List<clsZipFile>>(clsFTPos);
            }
            catch (Exception ex)
            {
                // Only the chunking, serialization and compression steps sit inside the try. A
                // failure while mapping rows above escapes without this log entry.
                bllBase.WriteLog(Constant.othersString.LogSystemError, ex.Message + "" + ex.StackTrace, Constant.systemLogFilename, true, true);
                // Rethrows after logging, so the caller still receives the failure and no partial
                // result is returned.
                throw ex;
            }
        }
        /// <summary>
        /// FT Position File Export
        /// </summary>
        /// <param name="dataset"></param>
        /// <returns></returns>
        public clsZipFile LD_PositionFileExport(DataSet dataset)
        {
            List<ListContainer> container = new List<ListContainer>();
            List<FTPositionFileExport> FTPositionFileExport = new List<FTPositionFileExport>();
            List<tblFTPos> ObligationInfo = new List<tblFTPos>();

            // Table 0 must hold position rows and table 1 scrip rows. A data set with fewer than
            // two tables makes the Tables indexer throw here, before anything is packaged.
            FTPositionFileExport = GetFTPositionFileExportReport(dataset.Tables[0]);
            ObligationInfo = GetFTPositionFileExport(dataset.Tables[1]);

            // Same 50,000-record chunking as LD_StkBifurcation, applied to the mapped position
            // records.
            List<List<FTPositionFileExport>> mychunck = Compressor.SplitIntoChunks<FTPositionFileExport>(FTPositionFileExport, 50000);

            List<clsZipFile> clsFTPos = Compressor.SerializeLargeData<List<FTPositionFileExport>>(ref mychunck);

            // Each chunk's zip is turned into a reference: the in-memory stream is dropped and the
            // name gets the download path as a prefix. The serialized list below therefore carries
            // names, not zip bytes.
            foreach (var file in clsFTPos)
            {
                file.ZipStream = null;
                // Every single slash in the zip name is doubled before the download path is put in
                // front. For example, a name "a/b.zip" under path P becomes P followed by
                // "a//b.zip".
                file.ZipName = bllBase.getDownloadPath("") + file.ZipName.Replace("/", "//");
            }
            // Packs two serialized parts, and the argument order fixes their order in the
            // container: the chunk file list first, then the scrip list from table 1.
            container = Compressor.AddCollection
           (
                 Compressor.ExeByte<List<clsZipFile>>(clsFTPos),
                 Compressor.ExeByte<List<tblFTPos>>(ObligationInfo)
            );

            // The container with both parts is compressed and returned as one clsZipFile.
            return Compressor.Execute<List<ListContainer>>(container);
        }
        /// <summary>
        /// Maps FT position rows to export objects
        /// </summary>
        /// <param name="vDataTable"></param>
        /// <returns></returns>
        public static List<FTPositionFileExport> GetFTPositionFileExportReport(DataTable vDataTable)
        {
            // Returns null, not an empty list, when the table is null; an empty table gives an
            // empty list. LD_PositionFileExport passes the result straight to SplitIntoChunks
            // without checking it.
            List<FTPositionFileExport> list = null;
            // The catch only rethrows with a bare throw, so callers see the original exception and
            // stack trace.
            try
            {
                if (vDataTable != null)
                {
                    // Each row maps to one record in table order. CINTERNETSOFTWARE is not a
                    // BLLConverter read: the raw NINTERNETSOFTWARE cell goes through ToString and
                    // then getsoftware, so a DBNull cell becomes an empty string and yields "0
                    // none". NINACTIVE is read twice, once as a number and once as a flag that is
                    // "Y" only when the value equals 1, else "N". A value of 2, for example, gives
                    // NINACTIVE 2 and CINACTIVE "N".
                    list = vDataTable.Rows.Cast<DataRow>().Select(dr => new FTPositionFileExport
                    {
                        CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                        CCTCLBRANCHCODE = BLLConverter.GetString(dr, "CCTCLBRANCHCODE"),
                        CCTCLIPADDRESS = BLLConverter.GetString(dr, "CCTCLIPADDRESS"),
                        CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                        CINTERNETTRADINGCLIENT = BLLConverter.GetString(dr, "CINTERNETTRADINGCLIENT"),
                        CLASCLIENT = BLLConverter.GetString(dr, "CLASCLIENT"),
                        CINTERNETSOFTWARE = getsoftware(dr["NINTERNETSOFTWARE"].ToString()),
                        CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                        CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                        CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                        CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                        NMAXPOSITIONLIMIT = BLLConverter.GetDouble(dr, "NMAXPOSITIONLIMIT"),
                        CSCHEMETYPE = BLLConverter.GetString(dr, "CSCHEMETYPE"),
                        NOPENING = BLLConverter.GetDouble(dr, "NOPENING"),
                        NPURCHQTY = BLLConverter.GetDouble(dr, "NPURCHQTY"),
                        NDELIVERED = BLLConverter.GetDouble(dr, "NDELIVERED"),
                        NSOLDQTY = BLLConverter.GetDouble(dr, "NSOLDQTY"),
                        NINACTIVE = BLLConverter.GetInt32(dr, "NINACTIVE"),
                        CINACTIVE = BLLConverter.GetInt32(dr, "NINACTIVE") == 1 ? "Y" : "N",
                        NRECEIVED = BLLConverter.GetDouble(dr, "NRECEIVED"),
                        NTODELIVER = BLLConverter.GetDouble(dr, "NTODELIVER"),
                        NTORECEIVE = BLLConverter.GetDouble(dr, "NTORECEIVE"),
                        NTODELVALUE = BLLConverter.GetDouble(dr, "NTODELVALUE"),
                        NTORECVALUE = BLLConverter.GetDouble(dr, "NTORECVALUE"),
                        NBENSTOCKS = BLLConverter.GetDouble(dr, "NBENSTOCKS"),
                        NCUSABENSTOCKS = BLLConverter.GetDouble(dr, "NCUSABENSTOCKS"),
                        NPOASTOCK = BLLConverter.GetDouble(dr, "NPOASTOCK"),
                        NNETSTOCKS = BLLConverter.GetDouble(dr, "NNETSTOCKS"),
                        NMARKETRATE = BLLConverter.GetDouble(dr, "NMARKETRATE"),
                        NMARKETVALUE = BLLConverter.GetDouble(dr, "NMARKETVALUE"),
                        NMARGINQTY = BLLConverter.GetDouble(dr, "NMARGINQTY"),
                        NSEPCUSASTOCKS = BLLConverter.GetDouble(dr, "NSEPCUSASTOCKS"),
                        NPICKEDCUSAQTY = BLLConverter.GetDouble(dr, "NPICKEDCUSAQTY"),
                        NPICKEDNORMALQTY = BLLConverter.GetDouble(dr, "NPICKEDNORMALQTY"),
                        NPICKEDPOAQTY = BLLConverter.GetDouble(dr, "NPICKEDPOAQTY"),
                        CSTATUS = BLLConverter.GetString(dr, "CSTATUS"),
                        NPICKEDMARGINQTY = BLLConverter.GetDouble(dr, "NPICKEDMARGINQTY"),
                        CBSECODE = BLLConverter.GetString(dr, "CBSECODE"),
                        CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                        CNSESERIES = BLLConverter.GetString(dr, "CNSESERIES"),
                        CNSESYMBOL = BLLConverter.GetString(dr, "CNSESYMBOL"),
                        NOSSTOCKAVG = BLLConverter.GetDouble(dr, "NOSSTOCKAVG"),
                        CUCCCLIENTCATEGORY = BLLConverter.GetString(dr, "CUCCCLIENTCATEGORY"),
                        NTDAYSTOCK = BLLConverter.GetDouble(dr, "NTDAYSTOCK"),
                        NAGE = BLLConverter.GetInt32(dr, "NAGE"),
                        CBRANCHCODE1 = BLLConverter.GetString(dr, "CBRANCHCODE1"),
                        CCLIENTDPID = BLLConverter.GetString(dr, "CCLIENTDPID"),
                        CCTCLDEALERCODE = BLLConverter.GetString(dr, "CCTCLDEALERCODE"),
                        CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                        CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                        CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                        CPOASTOCKCATEGORY = BLLConverter.GetString(dr, "CPOASTOCKCATEGORY"),
                        CPRODTYPE = BLLConverter.GetString(dr, "CPRODTYPE"),
                        CPRODUCTDESCRIPTION = BLLConverter.GetString(dr, "CPRODUCTDESCRIPTION"),
                        CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                        CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                        CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                        NBALPOAQTY = BLLConverter.GetDouble(dr, "NBALPOAQTY"),
                        NGROSSSTOCKS = BLLConverter.GetDouble(dr, "NGROSSSTOCKS"),
                        NMAXPOABENEFIT = BLLConverter.GetDouble(dr, "NMAXPOABENEFIT"),
                        NMUTUALFUND = BLLConverter.GetDouble(dr, "NMUTUALFUND"),
                        NNRICLIENT = BLLConverter.GetDouble(dr, "NNRICLIENT"),
                        NPRODUCTCODE = BLLConverter.GetDouble(dr, "NPRODUCTCODE"),
                        NVALFACTOR = BLLConverter.GetDouble(dr, "NVALFACTOR"),
                        NVALPOASTOCK = BLLConverter.GetDouble(dr, "NVALPOASTOCK"),
                        XUSERDEFINED30 = BLLConverter.GetString(dr, "XUSERDEFINED30")
                    }).ToList();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }
        /// <summary>
        /// Maps each row to a tblFTPos holding scrip code, scrip name and description. It serves
        /// both table 1 in LD_PositionFileExport and the data layer's table in getObligationInfo. A
        /// null table gives null and an empty table gives an empty list.
        /// </summary>
        public static List<tblFTPos> GetFTPositionFileExport(DataTable vDataTable)
        {
            List<tblFTPos> list = null;
            try
            {
                if (vDataTable != null)
                {
                    // Cells are fetched through the DataRow string indexer, which throws when a
                    // column is missing. Every table passed here must therefore have CSCRIPCODE,
                    // CSCRIPNAME and CDescription.
                    list = vDataTable.Rows.Cast<DataRow>().Select(dr => new tblFTPos
                    {
                        cScripcode = bllBase.String(dr["CSCRIPCODE"], true),
                        cScripname = bllBase.String(dr["CSCRIPNAME"], true),
                        cDescription = bllBase.String(dr["CDescription"], true),
                    }).ToList();
                }
            }
            catch (Exception)
            {
                // Bare rethrow, same as in the position mapper, so the exception reaches the
                // caller unchanged.
                throw;
            }
            return list;
        }
        /// <summary>
        /// Obligation Information Export
        /// </summary>
        /// <param name="vFTPosFileParams"></param>
        /// <returns></returns>
        public clsZipFile getObligationInfo(FTPositionFileExportParams vFTPosFileParams, out clsZipFile _clsExportResult)
        {
            // Produces two results: the return value is the zip of four text files, and
            // _clsExportResult carries the scrip rows serialized and compressed. Both depend on
            // the file names set below being in place before the data-layer call.
            clsZipFile clsZipFile = new clsZipFile();
            List<ListContainer> container = new List<ListContainer>();

            // cExchangeCode must not be null, because Trim is called on it. The comparison is
            // exact and case-sensitive after trimming, so " DN " takes this branch and "dn" does
            // not. The branch only decides which of the two DN_ names is stored as the first file
            // and which as the second.
            if (vFTPosFileParams.cExchangeCode.Trim() == "DN")
            {
                // The names are written back onto the caller's parameter object, so the caller can
                // read all four after the call returns.
                vFTPosFileParams.cFirstPosFile = "DN_DP_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";
                vFTPosFileParams.cSecondPosFile = "DN_NSE_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";
            }
            else
            {
                // Same two names as the branch above, stored in the opposite slots.
                vFTPosFileParams.cFirstPosFile = "DN_NSE_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";
                vFTPosFileParams.cSecondPosFile = "DN_DP_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";
            }

            // The POA and beneficiary names do not depend on the exchange code and use the same
            // dd-MM-yyyy date as the first two.
            vFTPosFileParams.cPOAFile = "NSE_POA_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";
            vFTPosFileParams.cBeneficiaryFile = "NSE_BEN_" + vFTPosFileParams.dPOADate.ToString("dd-MM-yyyy") + ".txt";

            var Message = string.Empty;
            // The data layer is given the four file names set above together with the user's file
            // directory, so the names must be assigned before this call. The zip below expects
            // files with these same names in the data layer's download folder.
            DataTable dsObligationInfo = new DAL.dalFTPositionFileExport(this.currUser).ObligationInformationExport(vFTPosFileParams, out Message, bllCommon.filedirectory(this.currUser));
            // The zip is built from paths in the data layer's folder using the names set above. For
            // a POA date of 5 March 2024, the POA file is "NSE_POA_05-03-2024.txt", because the
            // dd-MM-yyyy format pads day and month to two digits.
            clsZipFile = Compressor.createZip
            (
                bllBase.getFileName(),
                new string[]
                {
                    DAL.bllBase.getDownloadPath() + vFTPosFileParams.cFirstPosFile,
                    DAL.bllBase.getDownloadPath() + vFTPosFileParams.cSecondPosFile,
                    DAL.bllBase.getDownloadPath() + vFTPosFileParams.cPOAFile,
                    DAL.bllBase.getDownloadPath() + vFTPosFileParams.cBeneficiaryFile,
                }
           );

            // The data layer's table goes through the same scrip mapper as LD_PositionFileExport's
            // second table, so it needs the same three columns.
            List<tblFTPos> ObligationInfo = GetFTPositionFileExport(dsObligationInfo);
            // Unlike LD_PositionFileExport, this container holds a single part, the scrip list,
            // with no chunked position files.
            container = Compressor.AddCollection
            (
                Compressor.ExeByte<List<tblFTPos>>(ObligationInfo)
            );
            // If any earlier step throws, the method ends with that exception and neither the zip
            // nor this result reaches the caller.
            _clsExportResult = Compressor.Execute<List<ListContainer>>(container);
            // Returns the zip from createZip, whose entries are the four files named above in
            // first, second, POA and beneficiary order.
            return clsZipFile;
        }
        /// <summary>
        /// Maps a code string "1" through "9" to a fixed label that begins with the same digit. Any
        /// other input, including null and text such as "10", " 1" or "1.0", returns "0 none",
        /// because C# sends a null string to the default case of a switch.
        /// </summary>
        private static string getsoftware(string _software)
        {
            string software;
            switch (_software)
            {
                // Each case matches one exact string, so their order has no effect on the result.
                case "9":
                    return software = "9 ASBA";
                case "8":
                    return software = "8 Tranzact";
                case "7":
                    return software = "7 Integrated";
                case "6":
                    return software = "6 Wallstreet";
                case "5":
                    return software = "5 CMOT";
                case "4":
                    return software = "4 Matriiks";
                case "3":
                    return software = "3 Other Terminal";
                case "2":
                    return software = "2 TWS";
                case "1":
                    return software = "1 Other Browser";
                // Covers every value not listed above; unlike the other cases, it returns the
                // literal without assigning it to software.
                default:
                    return "0 none";
            }
        }
    }
}
