/*
 * Serves screens for valuation factors, market rates, strike-price exceptions, SEBI quarterly
 * summaries and MTF reporting and square-off, sitting between those screens and the
 * dalNBFCValuation data layer. Read methods follow one path: ask the data layer for a DataTable,
 * turn each row into a model object with a private mapper, and pack the list with Compressor into
 * a clsZipFile. Upload methods go the other way: they take a file name in the download folder,
 * check it with DownloadFilePath, uncompress and deserialize the lists inside, write them out as
 * XML or CSV, and pass that file or text to the data layer. The only shared state is the user
 * given to the constructor, which every data-layer object created here receives. Several refresh
 * methods also log the view and return the user's role buttons through an out parameter.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// One instance is tied to one user and rebuilds a fresh data-layer object for every call, so
    /// it holds no cached data between calls.
    /// </summary>
    public class bllNBFCValuation : BllDisposable
    {


        /// <summary>
        /// Stores the user that every dalNBFCValuation and dalLDClassLibrary object created by the
        /// methods below is built with.
        /// </summary>
        public bllNBFCValuation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }



        /// <summary>
        /// Set only by the constructor; each method reads it when creating its data-layer objects.
        /// </summary>
        private modUser CurrUserObj { get; set; }


        /// <summary>
        /// Logs a view of the valuation screen, fetches the user's role buttons for it, loads the
        /// valuation rows and returns them as a chunked, compressed payload.
        /// </summary>
        public clsZipFile RefreshNBFCVal(out string[] RoleButton)
        {
            RoleButton = null;
            // The same screen key goes to the history entry and to all three RolesCheck arguments,
            // so the log and the button rights refer to one screen.
            string tcForm = "frmnbfcvaluation";

            // Writes the "View" entry under option 1875 before any data is read, so the entry is
            // recorded even if the data call that follows fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("PROCESS", tcForm, 1875, "View", "", "", 0, true);
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(tcForm, tcForm, tcForm);
            DataTable RetVal = null;
            // The table must hold the columns CBENFDPID, NBENFDPID, NMTFVALFACTOR, CSCRIPCODE and
            // CSCRIPNAME; reading a column the table lacks through the DataRow indexer throws
            // ArgumentException.
            RetVal = new dalNBFCValuation(CurrUserObj).RefreshData();

            // Each data row becomes one NBFCValData, in table order; the DP code, DP id and scrip
            // code go through StringWithoutTrim while the scrip name goes through bllBase.String.
            List<NBFCValData> AllData =
            (from DataRow dr in RetVal.Rows
             select new NBFCValData()
             {
                 // Every row starts unchecked; NBFCFile drops this column again before building
                 // its CSV.
                 isSelected = false,
                 icBenDPCode = bllBase.StringWithoutTrim(dr["CBENFDPID"], true),
                 inBenDPID = bllBase.StringWithoutTrim(dr["NBENFDPID"], true),
                 inValFactor = bllBase.Double(dr["NMTFVALFACTOR"]),
                 icScripCode = bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true),
                 icSecurityName = bllBase.String(dr["CSCRIPNAME"], true)
             }

            ).ToList();

            // Unlike the flat lists most other methods hand to Compressor.Execute, this path
            // splits the rows with a size argument of 50,000 and serializes the nested lists
            // first, so the payload has a different shape from theirs.
            List<List<NBFCValData>> Chunks = Compressor.SplitIntoChunks(AllData, 50000);
            var Zipped = Compressor.SerializeLargeData(ref Chunks, "");
            return Compressor.Execute(Zipped);
        }



        /// <summary>
        /// Takes the name of an uploaded file in the download folder, reads the NBFCValData list
        /// inside it, turns it into CSV text and hands that text to the data layer for saving,
        /// returning the data layer's string result.
        /// </summary>
        public string NBFCFile(string StrFileNAme)
        {
            string tcForm = "frmnbfcvaluation";
            // Logs the same option 1875 "View" entry as RefreshNBFCVal, so uploads and views share
            // one history key.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("PROCESS", tcForm, 1875, "View", "", "", 0, true);

            // DownloadFilePath throws UnauthorizedAccessException when the given name resolves
            // outside the download folder, so no file is read in that case.
            byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(bllBase.getDownloadPath(""), StrFileNAme));
            var scriptCsv = Compressor.getUncompressByteArray(fileBytes, "");
            // The as cast yields null instead of throwing when the payload holds a different type,
            // and that null goes straight into ListToDataTable.
            var importScriptFileDt = XmlFileWriter.ListToDataTable(Serialization.Server.Deserialize(scriptCsv) as List<NBFCValData>);
            // DataColumnCollection.Remove throws ArgumentException for an absent column, so this
            // relies on the table built from the list carrying the isSelected property as a
            // column.
            importScriptFileDt.Columns.Remove("isSelected");
            // The CSV is kept in memory as a string; it is this text, not a file path, that the
            // data layer receives.
            string abc = CsvFileWriter.DataTableToCSV(importScriptFileDt, false, "");
            string curfiledir = bllBase.getDownloadPath("");
            string retval = string.Empty;
            // The second argument is the user's file directory from bllCommon, while the CSV
            // itself goes in as text.
            retval = new dalNBFCValuation(CurrUserObj).UpdateNBFCData(abc, bllCommon.filedirectory(CurrUserObj));
            return retval;
        }


        /// <summary>
        /// Returns the market-rate list with the user's role buttons for the market-rate screen;
        /// unlike RefreshNBFCVal it writes no history entry.
        /// </summary>
        public clsZipFile RefreshMisMarketRate(out string[] RoleButton)
        {
            RoleButton = null;
            // Here the third RolesCheck argument is empty, where the other role checks in this
            // class repeat the form key.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("frmmismarketrate", "frmmismarketrate", "");
            DataTable RetVal = null;
            // Only CSCRIPCODE, CSCRIPNAME and NMTFVALFACTOR are read from this table, so the DP
            // code and DP id fields of each NBFCValData keep their defaults.
            RetVal = new dalNBFCValuation(CurrUserObj).RefreshMarketData();

            List<NBFCValData> AllData =
            (from DataRow dr in RetVal.Rows
             select new NBFCValData()
             {
                 isSelected = false,
                 icScripCode = bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true),
                 icSecurityName = bllBase.String(dr["CSCRIPNAME"], true),
                 inValFactor = bllBase.Double(dr["NMTFVALFACTOR"])

             }
            ).ToList();

            // Uses the same 50,000-size chunking and serialization as RefreshNBFCVal, so both
            // refresh paths give the client the same payload shape.
            List<List<NBFCValData>> Chunks = Compressor.SplitIntoChunks(AllData, 50000);
            var Zipped = Compressor.SerializeLargeData(ref Chunks, "");
            return Compressor.Execute(Zipped);
        }



        /// <summary>
        /// Saves edited valuation factors for a list of scrips and returns the submitted list
        /// itself, compressed, rather than anything read back from the database.
        /// </summary>
        public clsZipFile MarketRateFile(List<NBFCValData> lstMisMarketRate)
        {
            string Scriptcsv = string.Empty;
            string readfilename = string.Empty;
            DataTable retValue = new DataTable();
            List<NBFCValData> LData = new List<NBFCValData>();

            string[] paramScripCode = null;
            double[] paramMultiplier = null;
            // Select keeps list order, so position i in the code array and position i in the
            // factor array describe the same item; an empty list yields two empty arrays, and a
            // null list makes Select throw ArgumentNullException.
            paramScripCode = lstMisMarketRate.Select(l => l.icScripCode).ToList().ToArray();
            // Must stay built from the same list as the code array; filtering or sorting only one
            // of the two would pair factors with the wrong scrips.
            paramMultiplier = lstMisMarketRate.Select(l => l.inValFactor).ToList().ToArray();



            readfilename = new dalNBFCValuation(CurrUserObj).SaveMarketRate(paramScripCode, paramMultiplier);


            // The client gets back exactly what it sent, so its grid shows the submitted values
            // and not a fresh read.
            return Compressor.Execute(lstMisMarketRate);

        }


        /// <summary>
        /// This is used for getting Strike price Exception list.
        /// </summary>
        public clsZipFile getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            // Passes the exchange, book type, settlement and company filters straight through and
            // maps the result to old/new strike price pairs.
            DataTable loDT = new dalNBFCValuation(CurrUserObj).getStrikePriceDtls(tcExchangeCode, tcBookType, tnSettlement, tcCompCode);
            List<StrikePriceDtlsSC> loStrikePriceExpLst = StrikePriceDtlsSC(loDT);
            return Compressor.Execute(loStrikePriceExpLst);
        }

        /// <summary>
        /// Reads only NOLDSTRIKEPRICE and NNEWSTRIKEPRICE from each row; an empty table yields an
        /// empty list, and a table missing either column makes the DataRow indexer throw.
        /// </summary>
        private List<StrikePriceDtlsSC> StrikePriceDtlsSC(DataTable loDT)
        {
            List<StrikePriceDtlsSC> lstStrikePriceDtls = null;
            try
            {
                lstStrikePriceDtls =
                (from DataRow dr in loDT.Rows
                 select new StrikePriceDtlsSC()
                 {
                     NOLDSTRIKEPRICE = bllBase.Double(dr["NOLDSTRIKEPRICE"]),
                     NNEWSTRIKEPRICE = bllBase.Double(dr["NNEWSTRIKEPRICE"])
                 }
                     ).ToList();
            }
            finally
            {

            }
            return lstStrikePriceDtls;
        }


        /// <summary>
        /// This is used for generating Data for Strike Price Exception file module.
        /// </summary>
        public clsZipFile RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, out string[] RoleButton, bool tlOptionsatprevclose)
        {
            // The out parameter is cleared first and then filled with the role buttons for the
            // strike-price mismatch screen before the data is loaded.
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("frmstrikepricenotmatch", "frmstrikepricenotmatch", "frmstrikepricenotmatch");
            // All filter arguments go to the data layer in the order of the method signature,
            // except that the out parameter sits before tlOptionsatprevclose in the signature but
            // is not passed; keep that in mind when adding parameters.
            DataTable loDT = new dalNBFCValuation(CurrUserObj).RefreshStrikePrice(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter,
           tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tcNotionalfilter, tlIncludebf, tlOptionsatprevclose);

            // The full row layout is mapped by StrikepriceData, which is not the same mapper as
            // StrikePriceDataSC at the end of the class despite the similar name.
            List<StrikePriceDataSC> lstStrikepricedata = StrikepriceData(loDT);
            return Compressor.Execute(lstStrikepricedata);

        }

        /// <summary>
        /// Maps every column of the strike-price refresh result into StrikePriceDataSC; each column
        /// is read by name through the DataRow indexer, so a missing one throws and renaming a
        /// column in the data layer must be mirrored here.
        /// </summary>
        private List<StrikePriceDataSC> StrikepriceData(DataTable loDT)
        {
            List<StrikePriceDataSC> lstStrikepricedata = null;
            try
            {
                lstStrikepricedata =
                (from DataRow dr in loDT.Rows
                 select new StrikePriceDataSC()
                 {
                     // Client code goes through StringWithoutTrim while the other text fields go
                     // through bllBase.String; integer fields such as NPRODUCTCODE, NMULTIPLIER
                     // and NVALLAN use Int32, and DDTOFTRAN is read as a string although
                     // DEXPIRYDATE is read as a date.
                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                     CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                     CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                     CFAMILY = bllBase.String(dr["CFAMILY"], true),
                     CSUBCODE = bllBase.String(dr["CSUBCODE"], true),
                     CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                     CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                     CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                     CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                     CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                     CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                     NSTOCKEXCHANGECODE = bllBase.Double(dr["NSTOCKEXCHANGECODE"]),
                     CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                     NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                     NMULTIPLIER = bllBase.Int32(dr["NMULTIPLIER"]),
                     CEXCHCODE = bllBase.String(dr["CEXCHCODE"], true),
                     CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                     CBOOKTYPECODE = bllBase.String(dr["CBOOKTYPECODE"], true),
                     NVALLAN = bllBase.Int32(dr["NVALLAN"]),
                     DDTOFTRAN = bllBase.String(dr["DDTOFTRAN"], true),
                     NSTRIKEPRICE = bllBase.Double(dr["NSTRIKEPRICE"]),
                     COPTIONTYPE = bllBase.String(dr["COPTIONTYPE"], true),
                     CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                     CINSTRUTYP = bllBase.String(dr["CINSTRUTYP"], true),
                     NBASEUNIT = bllBase.Double(dr["NBASEUNIT"]),
                     CUNITOFMEASUREMENT = bllBase.String(dr["CUNITOFMEASUREMENT"], true),
                     CUNITOFTRADING = bllBase.String(dr["CUNITOFTRADING"], true),
                     NTRADEABLELOT = bllBase.Double(dr["NTRADEABLELOT"]),
                     NPRICENUMERATOR = bllBase.Double(dr["NPRICENUMERATOR"]),
                     NPRICEDENOMINATOR = bllBase.Double(dr["NPRICEDENOMINATOR"]),
                     NGENERALNUMERATOR = bllBase.Double(dr["NGENERALNUMERATOR"]),
                     NGENERALDENOMINATOR = bllBase.Double(dr["NGENERALDENOMINATOR"]),
                     DEXPIRYDATE = bllBase.DateTime(dr["DEXPIRYDATE"]),
                     COPERATION = bllBase.String(dr["COPERATION"], true),
                     NBFQTY = bllBase.Double(dr["NBFQTY"]),
                     NBFVALUE = bllBase.Double(dr["NBFVALUE"]),
                     NBFAVERAGE = bllBase.Double(dr["NBFAVERAGE"]),
                     NPURCHQTY = bllBase.Double(dr["NPURCHQTY"]),
                     NPURCHVALUE = bllBase.Double(dr["NPURCHVALUE"]),
                     NPURCHAVG = bllBase.Double(dr["NPURCHAVG"]),
                     NSALESQTY = bllBase.Double(dr["NSALESQTY"]),
                     NSALESVALUE = bllBase.Double(dr["NSALESVALUE"]),
                     NSALESAVG = bllBase.Double(dr["NSALESAVG"]),
                     NNETQTY = bllBase.Double(dr["NNETQTY"]),
                     NNETVALUE = bllBase.Double(dr["NNETVALUE"]),
                     NNETAVG = bllBase.Double(dr["NNETAVG"]),
                     COLDCLIENTID = bllBase.String(dr["COLDCLIENTID"], true),
                     CTRADINGMEMBERCODE = bllBase.String(dr["CTRADINGMEMBERCODE"], true),
                     CPARENTBROKER = bllBase.String(dr["CPARENTBROKER"], true),
                     NHAVALARATE = bllBase.Double(dr["NHAVALARATE"]),
                     cClearexchcode = bllBase.String(dr["cClearexchcode"], true),
                     cClearbooktypecode = bllBase.String(dr["cClearbooktypecode"], true),
                     nClearvallan = bllBase.Int32(dr["nClearvallan"])
                 }
                     ).ToList();
            }
            finally
            {

            }
            return lstStrikepricedata;
        }



        /// <summary>
        /// Saves strike-price changes: the uploaded container is split into two XML files, and
        /// their paths go to the data layer together with the date, multiplier, reduction, exchange
        /// operation and havala rate.
        /// </summary>
        public string SaveStrikePrice(DateTime tdTransactiondate, string tcXmlFilename, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            string strikepricedata = string.Empty;
            string strikepricedetails = string.Empty;
            // ReadXmlFile returns the details file first and the data file second, while the
            // data-layer call below takes the data file first; swapping the variables would feed
            // each file to the wrong slot.
            ReadXmlFile(tcXmlFilename, out strikepricedetails, out strikepricedata);
            string retValue = string.Empty;
            retValue = new dalNBFCValuation(CurrUserObj).SaveStrikePrice(tdTransactiondate, strikepricedata, strikepricedetails, tnBonusmultiplier, tnReductionvalue, tcExchangeOperation, tnHavalarate);
            return retValue;

        }



        /// <summary>
        /// Builds the path of a file inside the download folder and refuses names that resolve
        /// outside it.
        /// </summary>
        private static string DownloadFilePath(string vBaseDir, string vFileName)
        {
            // An empty or null base falls back to the current directory so the containment check
            // still has a folder to compare against.
            string lcBaseDir = string.IsNullOrEmpty(vBaseDir) ? "." + Path.DirectorySeparatorChar : vBaseDir;
            string lcBaseFull = Path.GetFullPath(lcBaseDir);
            // The name is appended directly without a separator, so the base is expected to end
            // with one; with base C:\dl\ and name a.bin the full path C:\dl\a.bin starts with
            // C:\dl\ and passes, while ..\a.bin resolves to C:\a.bin and is refused.
            string lcFileFull = Path.GetFullPath(lcBaseDir + vFileName);
            // The comparison ignores case, matching how Windows paths compare.
            if (!lcFileFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            // Returns the plain concatenation, not the full path, so with an empty base the caller
            // gets just the file name, resolved against the current directory when opened.
            return vBaseDir + vFileName;
        }

        /// <summary>
        /// Unpacks an uploaded container of two compressed lists and writes each as an XML file
        /// with an inline schema in the download folder, returning both paths.
        /// </summary>
        private void ReadXmlFile(string tcXmlFilename, out string Strikepricedetailsfile, out string Sprefreshdatafile)
        {
            DataTable retValue = new DataTable();

            // The caller's name is checked by DownloadFilePath before any bytes are read.
            string fileName = DownloadFilePath(bllBase.getDownloadPath(), tcXmlFilename);
            byte[] fileBytes = Compressor.ConvertFileToByteArr(fileName);
            byte[] uncompressed = Compressor.getUncompressByteArray(fileBytes, "");
            // The outer payload is a list of ListContainer; each entry holds its own compressed
            // bytes and is uncompressed again separately below.
            List<ListContainer> lsItem = Serialization.Server.Deserialize(uncompressed) as List<ListContainer>;

            // Entry 0 must be the strike-price details list and entry 1 the strike-price data
            // list; a container with fewer than two entries makes the list indexer throw
            // ArgumentOutOfRangeException.
            List<StrikePriceDtlsSC> StrikePriceExpLst =
            Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lsItem[0].ListItem, "")) as List<StrikePriceDtlsSC>;
            List<StrikePriceDataSC> StrikePriceData =
            Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lsItem[1].ListItem, "")) as List<StrikePriceDataSC>;
            // A missing or mistyped details list becomes an empty list, so an XML file with schema
            // and no rows is still written.
            if (StrikePriceExpLst == null) StrikePriceExpLst = new List<StrikePriceDtlsSC>();
            retValue = XmlFileWriter.ListToDataTable<StrikePriceDtlsSC>(StrikePriceExpLst);
            // WriteXml uses the table name as the element name for each row, so the sptable name
            // shapes the XML the data layer receives.
            retValue.TableName = "sptable";

            string curfiledir = bllBase.getDownloadPath();
            // A new GUID for each file keeps concurrent uploads from overwriting each other in the
            // shared download folder.
            Strikepricedetailsfile = string.Format(curfiledir + Guid.NewGuid().ToString() + ".xml");
            // WriteSchema embeds the column definitions, so the column types survive when the file
            // is read back.
            retValue.WriteXml(Strikepricedetailsfile, System.Data.XmlWriteMode.WriteSchema);

            retValue = new DataTable();
            // A null data list leaves the fresh empty table in place, so this file too is always
            // written, just with no rows.
            if (StrikePriceData != null)
            {
                retValue = XmlFileWriter.ListToDataTable<StrikePriceDataSC>(StrikePriceData);
            }
            retValue.TableName = "spdatatable";

            Sprefreshdatafile = string.Format(curfiledir + Guid.NewGuid().ToString() + ".xml");
            retValue.WriteXml(Sprefreshdatafile, System.Data.XmlWriteMode.WriteSchema);


        }

        /// <summary>
        /// Builds the SEBI quarterly summary from four integer flags and maps it with
        /// StrikePriceDataSC, the quarterly-field mapper at the end of the class.
        /// </summary>
        public clsZipFile getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            DataTable loDT = new dalNBFCValuation(CurrUserObj).getSEBQtrlySummary(tnConsiderassettle, tnIgnoreinstitution, tnIgnoreSubbroker, tnIgnoreclientwithzero);
            // The method StrikePriceDataSC shares its name with the model type; in a call like
            // this the name resolves to the method.
            List<StrikePriceDataSC> loStrikePriceExpLst = StrikePriceDataSC(loDT);
            return Compressor.Execute(loStrikePriceExpLst);
        }

        /// <summary>
        /// Passes every MTF detail argument through unchanged to the data layer in the same order
        /// and maps the result with SebiMTFSC.
        /// </summary>
        public clsZipFile getSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSecExchangecode, string tcSecBooktypecode, int tnSecSettlement, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecBuyExchangecode, string tcSecBuyBooktypecode, int tnSecBuySettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate, int tnPartialsquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, string tcExchangeOperation, int tnStoredOpeningposition, int tnMultiexchange, int tnNewCircular)
        {
            DataTable loDT = new dalNBFCValuation(CurrUserObj).getSEBIMTFDetails(tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktypecode, tnSettlement, tcSecExchangecode, tcSecBooktypecode, tnSecSettlement, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement, tcSecBuyExchangecode, tcSecBuyBooktypecode, tnSecBuySettlement, tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tcExchangeOperation, tnStoredOpeningposition, tnMultiexchange, tnNewCircular);
            List<SebiMTFSC> lstSebimtfDetails = SebiMTFSC(loDT);
            return Compressor.Execute(lstSebimtfDetails);
        }

        /// <summary>
        /// Maps MTF detail rows, mixing the DataRow indexer, which throws on a missing column, with
        /// BLLConverter reads by column name.
        /// </summary>
        private List<SebiMTFSC> SebiMTFSC(DataTable loDT)
        {
            List<SebiMTFSC> lstSebimtf = null;
            try
            {
                lstSebimtf =
                (from DataRow dr in loDT.Rows
                 select new SebiMTFSC()
                 {
                     // CBRCODE is filled from the CBRANCHCODE column and cIsincode from CISINCODE;
                     // DataTable column lookup by name falls back to case-insensitive matching, so
                     // cPannumber and CPANNUMBER read the same column unless the table has two
                     // columns differing only in case.
                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                     CSCRIPCODE = bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true),
                     CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                     CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                     NODINDEPOSIT = BLLConverter.GetDouble(dr, "NODINDEPOSIT"),
                     CCTCLBRANCHCODE = BLLConverter.GetString(dr, "CCTCLBRANCHCODE"),
                     cPannumber = BLLConverter.GetString(dr, "cPannumber"),
                     CBRCODE = bllBase.String(dr["CBRANCHCODE"], true),
                     CFAMILY = bllBase.String(dr["CFAMILY"], true),
                     CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                     CSUBCODE = bllBase.String(dr["CSUBCODE"], true),
                     CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                     CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                     CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                     CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                     CPANNUMBER = bllBase.String(dr["CPANNUMBER"], true),
                     CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                     NPRIORQTY = bllBase.Double(dr["NPRIORQTY"]),
                     NPRIORVALUE = bllBase.Double(dr["NPRIORVALUE"]),
                     NTODAYQTY = bllBase.Double(dr["NTODAYQTY"]),
                     NTODAYAMOUNT = bllBase.Double(dr["NTODAYAMOUNT"]),
                     NCURSELLQTY = bllBase.Double(dr["NCURSELLQTY"]),
                     NENDSELLQTY = bllBase.Double(dr["NENDSELLQTY"]),
                     NTOTSELLVALUE = bllBase.Double(dr["NTOTSELLVALUE"]),
                     NNETQUANTITY = bllBase.Double(dr["NNETQUANTITY"]),
                     NNETVALUE = bllBase.Double(dr["NNETVALUE"]),
                     cIsincode = BLLConverter.GetString(dr, "CISINCODE"),
                     nCorpquantity = BLLConverter.GetDouble(dr, "nCorpquantity"),
                     nPayinqty = BLLConverter.GetDouble(dr, "nPayinqty"),
                     nBrokerFundedqty = BLLConverter.GetDouble(dr, "nBrokerFundedqty"),
                     nPayinallocation = BLLConverter.GetDouble(dr, "nPayinallocation"),
                     nBrokerFundedvalue = BLLConverter.GetDouble(dr, "nBrokerFundedvalue"),
                     cExchangecode = BLLConverter.GetString(dr, "cExchangecode")
                 }
                     ).ToList();
            }
            finally
            {

            }
            return lstSebimtf;
        }

        /// <summary>
        /// Maps collateral rows, reading every field through BLLConverter; ExportSEBIMTFDetails
        /// uses it for both the collateral table and the fdrgrid table.
        /// </summary>
        private List<sebiCollateral> sebiCollateral(DataTable loDT)
        {
            List<sebiCollateral> sebiColl = null;
            try
            {
                sebiColl =
                (from DataRow dr in loDT.Rows
                 select new sebiCollateral()
                 {
                     // CBRCODE takes its value from the CBRANCHCODE column, and Ttimes is the one
                     // integer field.
                     CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                     CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                     CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                     cIsincode = BLLConverter.GetString(dr, "CISINCODE"),
                     CBRCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                     CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                     CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                     CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                     CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                     CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                     CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                     CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                     CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                     CPANNUMBER = BLLConverter.GetString(dr, "CPANNUMBER"),
                     CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                     NQUANTITY = BLLConverter.GetDouble(dr, "NQUANTITY"),
                     NCOLLATERAL = BLLConverter.GetDouble(dr, "NCOLLATERAL"),
                     nMarketrate = BLLConverter.GetDouble(dr, "nMarketrate"),
                     nValfactor = BLLConverter.GetDouble(dr, "nValfactor"),
                     nElmrate = BLLConverter.GetDouble(dr, "nElmrate"),
                     Ttimes = BLLConverter.GetInt32(dr, "Ttimes"),
                     DOPENINGDATE = BLLConverter.GetDateTime(dr, "DOPENINGDATE")
                 }
                     ).ToList();
            }
            finally
            {

            }
            return sebiColl;
        }
        /// <summary>
        /// Maps ledger rows: the text fields and NLEDGERBALANCE use bllBase through the DataRow
        /// indexer, while the two pay-in balances use BLLConverter.
        /// </summary>
        private List<sebiLedger> sebiLedger(DataTable loDT)
        {
            List<sebiLedger> sebiledger = null;
            try
            {
                sebiledger =
                (from DataRow dr in loDT.Rows
                 select new sebiLedger()
                 {
                     // Every text field here goes through StringWithoutTrim, unlike the
                     // strike-price mappers that use bllBase.String for most names and codes.
                     CCLIENTNAME = bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true),
                     CBRCODE = bllBase.StringWithoutTrim(dr["CBRANCHCODE"], true),
                     CFAMILY = bllBase.StringWithoutTrim(dr["CFAMILY"], true),
                     CSUBFAMILY = bllBase.StringWithoutTrim(dr["CSUBFAMILY"], true),
                     CSUBCODE = bllBase.StringWithoutTrim(dr["CSUBCODE"], true),
                     CTERMCODE = bllBase.StringWithoutTrim(dr["CTERMCODE"], true),
                     CDEALERCODE = bllBase.StringWithoutTrim(dr["CDEALERCODE"], true),
                     CINTRODUCERCODE = bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true),
                     CTEAMLEADER = bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true),
                     CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true),
                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                     NLEDGERBALANCE = bllBase.Double(dr["NLEDGERBALANCE"]),
                     nPayinbalance = BLLConverter.GetDouble(dr, "nPayinbalance"),
                     nNextdaypayinbalance = BLLConverter.GetDouble(dr, "nNextdaypayinbalance")
                 }
                     ).ToList();
            }
            finally
            {

            }
            return sebiledger;
        }
        /// <summary>
        /// Maps FDR collateral rows: the same hierarchy fields as the ledger mapper plus the
        /// NFDRAMT amount.
        /// </summary>
        private List<sebiFdrCollateral> sebiFdrCollateral(DataTable loDT)
        {
            List<sebiFdrCollateral> fdrCollateral = null;
            try
            {
                fdrCollateral =
                (from DataRow dr in loDT.Rows
                 select new sebiFdrCollateral()
                 {
                     CCLIENTNAME = bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true),
                     CBRCODE = bllBase.StringWithoutTrim(dr["CBRANCHCODE"], true),
                     CFAMILY = bllBase.StringWithoutTrim(dr["CFAMILY"], true),
                     CSUBFAMILY = bllBase.StringWithoutTrim(dr["CSUBFAMILY"], true),
                     CSUBCODE = bllBase.StringWithoutTrim(dr["CSUBCODE"], true),
                     CTERMCODE = bllBase.StringWithoutTrim(dr["CTERMCODE"], true),
                     CDEALERCODE = bllBase.StringWithoutTrim(dr["CDEALERCODE"], true),
                     CINTRODUCERCODE = bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true),
                     CTEAMLEADER = bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true),
                     CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true),
                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                     NFDRAMT = bllBase.Double(dr["NFDRAMT"]),
                 }
                     ).ToList();
            }
            finally
            {

            }
            return fdrCollateral;
        }
        /// <summary>
        /// Produces the MTF report files and, through loGrid, the side tables behind them. The
        /// upload is split into two XML files, the data layer is called once for the main exchange
        /// and optionally again for a secondary one, and the file paths it returns are zipped.
        /// </summary>
        public clsZipFile ExportSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcOperation, string tcXmlFilename, double tnTotalfundsrequired, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecOperation, string tcBuySecExchangecode, string tcBuySecBooktypecode, int tnBuySecSettlement, DateTime tdMarketdate, int tnApplyelmrate, int tnNewformat, DateTime tdFinancedate, out clsZipFile loGrid, DateTime tdFinanceplusdate, int tnIncluderepledgestocks, int tnActualLedgermethod, string tcSqExchangecode, string tcSqBooktypecode, int tnSqSettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate, int tnPartialsquareoff, int tnUseAgreementnumber, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, int tnMtfcashmargin, int tnCompleteMtfreporting, int tnNewCircular, int tnGrossSettlement, int tnMultiexchange, DateTime tdVardate)
        {
            loGrid = new clsZipFile();
            string finsourceData = string.Empty;
            string strikepricedetails = string.Empty;
            // The finsource feed and stored MTF items from the upload become two XML file paths,
            // and the same paths are used by both data-layer calls below.
            ReadFinSourceAndSebiMTFXmlFile(tcXmlFilename, out finsourceData, out strikepricedetails);
            string curfiledir = bllBase.getDownloadPath();
            DataTable retValue = new DataTable();
            DataTable ledger = new DataTable();
            DataTable collateral = new DataTable();
            DataTable fdrcollateral = new DataTable();
            DataTable fdrgrid = new DataTable();
            // Besides the main table, the data layer fills ledger, collateral, fdrcollateral and
            // fdrgrid through out parameters.
            retValue = new dalNBFCValuation(CurrUserObj).ExportSEBIMTFDetails(tnProductcode, tcProducttype, tdTransactiondate, tcOperation, finsourceData, strikepricedetails, tnTotalfundsrequired, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement, tdMarketdate, tnApplyelmrate, tnNewformat, tdFinancedate, out ledger, out collateral, out fdrcollateral, tdFinanceplusdate, out fdrgrid, tnIncluderepledgestocks, tnActualLedgermethod, tcSqExchangecode, tcSqBooktypecode, tnSqSettlement, tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tnUseAgreementnumber, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tnMtfcashmargin, tnCompleteMtfreporting, tnNewCircular, tnGrossSettlement, tnMultiexchange, tdVardate);
            List<sebiCollateral> lstcollateral;
            List<sebiLedger> lstLedger;
            List<sebiFdrCollateral> lstfdrcollateral;
            List<sebiCollateral> lstFdrgrid;
            // The second call runs only when a secondary buy exchange is given and it is not
            // "*ALL"; for example "" or "*ALL" skips it.
            if (!string.IsNullOrWhiteSpace(tcBuySecExchangecode) && (tcBuySecExchangecode != "*ALL"))
            {
                // This call writes the same four out variables, so when it runs the side tables
                // mapped below come from it and not from the first call.
                DataTable ds = new dalNBFCValuation(CurrUserObj).ExportSEBIMTFDetails(tnProductcode, tcProducttype, tdTransactiondate, tcSecOperation, finsourceData, strikepricedetails, tnTotalfundsrequired, tcBuySecExchangecode, tcBuySecBooktypecode, tnBuySecSettlement, tdMarketdate, tnApplyelmrate, tnNewformat, tdFinancedate, out ledger, out collateral, out fdrcollateral, tdFinanceplusdate, out fdrgrid, tnIncluderepledgestocks, tnActualLedgermethod, tcSqExchangecode, tcSqBooktypecode, tnSqSettlement, tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tnUseAgreementnumber, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tnMtfcashmargin, tnCompleteMtfreporting, tnNewCircular, tnGrossSettlement, tnMultiexchange, tdVardate);
                // Merge appends the secondary rows to the main table, so files from both exchanges
                // end up in the zip; an empty result leaves the main table untouched.
                if (ds != null && ds.Rows.Count > 0)
                    retValue.Merge(ds);
            }


            // Each list starts empty and is replaced only when its table has rows, so a null or
            // empty table gives an empty list and not a null entry in the container.
            lstcollateral = new List<sebiCollateral>();
            lstLedger = new List<sebiLedger>();
            lstfdrcollateral = new List<sebiFdrCollateral>();
            lstFdrgrid = new List<sebiCollateral>();
            if (collateral != null && collateral.Rows.Count > 0)
                lstcollateral = sebiCollateral(collateral);
            if (ledger != null && ledger.Rows.Count > 0)
                lstLedger = sebiLedger(ledger);
            if (fdrcollateral != null && fdrcollateral.Rows.Count > 0)
                lstfdrcollateral = sebiFdrCollateral(fdrcollateral);
            if (fdrgrid != null && fdrgrid.Rows.Count > 0)
                lstFdrgrid = sebiCollateral(fdrgrid);

            List<ListContainer> collectionData = new List<ListContainer>();

            // The container order is collateral, ledger, FDR collateral, FDR grid; the receiving
            // side reads by position, so changing this order or inserting an entry shifts every
            // later one.
            collectionData = Compressor.AddCollection(
            Compressor.ExeByte(lstcollateral),
            Compressor.ExeByte(lstLedger),
            Compressor.ExeByte(lstfdrcollateral),
            Compressor.ExeByte(lstFdrgrid));
            loGrid = Compressor.Execute(collectionData);

            // Only three tables go into this data set; fdrgrid is left out.
            DataSet ds1 = new DataSet();
            ds1.Tables.Add(collateral);
            ds1.Tables.Add(ledger);
            ds1.Tables.Add(fdrcollateral);

            // Writes the three side tables as one XML document under the name mtfdetailsds.
            XmlFileWriter.DataSetToXml(ds1, "mtfdetailsds");

            // Every row of the main table must carry a cFilepath string; the cast throws
            // InvalidCastException on a DBNull value, and the zip is named by bllBase.getFileName.
            return Compressor.createZip(bllBase.getFileName(),
            retValue.AsEnumerable().Select(r => (String)r["cFilepath"]).ToArray()
            );
        }

        /// <summary>
        /// Same unpacking as ReadXmlFile but for the finsource feed in entry 0 and the stored MTF
        /// items in entry 1, written as tables FinsourceT and SebiMtfT.
        /// </summary>
        private void ReadFinSourceAndSebiMTFXmlFile(string tcXmlFilename, out string finsourceFeedData, out string sebiMTfDetails)
        {
            DataTable retValue = new DataTable();

            string fileName = DownloadFilePath(bllBase.getDownloadPath(), tcXmlFilename);
            byte[] fileBytes = Compressor.ConvertFileToByteArr(fileName);
            byte[] uncompressed = Compressor.getUncompressByteArray(fileBytes, "");
            List<ListContainer> lsItem = Serialization.Server.Deserialize(uncompressed) as List<ListContainer>;
            List<FinsourceSC> Sqffeed =
                Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lsItem[0].ListItem, "")) as List<FinsourceSC>;
            List<SebiMTFSC> StoreditemsData =
                Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lsItem[1].ListItem, "")) as List<SebiMTFSC>;
            // A null finsource list becomes empty, so the first XML file is always written even
            // with no rows.
            if (Sqffeed == null) Sqffeed = new List<FinsourceSC>();
            retValue = XmlFileWriter.ListToDataTable(Sqffeed);
            retValue.TableName = "FinsourceT";

            string curfiledir = bllBase.getDownloadPath();
            // Each file gets a GUID name, so two exports running at once do not share files.
            finsourceFeedData = string.Format(curfiledir + Guid.NewGuid().ToString() + ".xml");
            retValue.WriteXml(finsourceFeedData, System.Data.XmlWriteMode.WriteSchema);

            retValue = new DataTable();
            // A missing stored-items list leaves an empty table, which is still written with its
            // schema under the SebiMtfT name.
            if (StoreditemsData != null)
            {
                retValue = XmlFileWriter.ListToDataTable(StoreditemsData);
            }
            retValue.TableName = "SebiMtfT";

            sebiMTfDetails = string.Format(curfiledir + Guid.NewGuid().ToString() + ".xml");
            retValue.WriteXml(sebiMTfDetails, System.Data.XmlWriteMode.WriteSchema);

        }


        /// <summary>
        /// Loads the product master with type code 1 and type 0, maps it through
        /// bllCommon.FillGetProductMasterSC and returns the compressed list.
        /// </summary>
        public clsZipFile getProductMaster()
        {
            try
            {
                DataTable loDT = null;
                BLL.bllCommon bllComm = new BLL.bllCommon();
                int typecode = 1;
                int type = 0;

                //getting values from product master table using GetProductMaster procedure

                loDT = new dalLDClassLibrary(CurrUserObj).GetProductMaster(typecode, type, "", "", "");

                List<Model.GetProductMaster> lstProductMaster = BLL.bllCommon.FillGetProductMasterSC(loDT);
                return Compressor.Execute(lstProductMaster);
              }
            catch (Exception ex)
            {
                throw ex; // catch the exception and throw it
            }
        }

        /// <summary>
        /// Builds the MTF square-off list. The first data-layer call always runs with option 1 and
        /// the full exchange filters; the option name then decides whether two more calls run and
        /// how the rows are shaped.
        /// </summary>
        public clsZipFile getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate,
            int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, DateTime tdPreviousDt,
            int tnFullsquareoff, int tnOnlinesquareoff, string tcSebimtfsqoff, string tcExchangecode, string tcBooktypecode,
            string tcExchangeOperation, string tcBooktype, int tnSettlement, int tnAboveaamount, out string tcResult)
        {
            tcResult = string.Empty;
            int aloption = 1;
            // The data layer writes tcResult on each call, so with "Both" the value returned to
            // the caller is the one from the last call with option 3.
            DataTable loDT = new dalNBFCValuation(CurrUserObj).getSebiMtfSqrOff(tnProductcode, tcProducttype, tdTransactiondate,
                tdLedgerdate, tnOnlyproductcr, OptionName, tnMtfvalfactor, tnManualvalfactor, aloption, tnFullsquareoff, tnOnlinesquareoff, tcSebimtfsqoff, tcExchangecode, tcBooktypecode,
            tcExchangeOperation, tcBooktype, tnSettlement, tnAboveaamount, out tcResult);

            aloption = 2;

            DataTable loDTAbove = new DataTable();
            DataTable loDTbelow = new DataTable();
            // Only "Both" runs the option 2 and 3 calls, and it sends empty exchange, book type
            // and operation filters with settlement 0 instead of the caller's values.
            if (OptionName == "Both")
            {

                loDTAbove = new dalNBFCValuation(CurrUserObj).getSebiMtfSqrOff(tnProductcode, tcProducttype, tdTransactiondate,
               tdLedgerdate, tnOnlyproductcr, OptionName, tnMtfvalfactor, tnManualvalfactor, aloption, tnFullsquareoff, tnOnlinesquareoff, tcSebimtfsqoff,
               "", "", "", "", 0, tnAboveaamount, out tcResult);

                aloption = 3;
                loDTbelow = new dalNBFCValuation(CurrUserObj).getSebiMtfSqrOff(tnProductcode, tcProducttype, tdTransactiondate,
               tdLedgerdate, tnOnlyproductcr, OptionName, tnMtfvalfactor, tnManualvalfactor, aloption, tnFullsquareoff, tnOnlinesquareoff, tcSebimtfsqoff,
               "", "", "", "", 0, tnAboveaamount, out tcResult);
            }

            List<SebiMtfSOP> lstSqrOff = new List<SebiMtfSOP>();
            // The name comparison is exact and case-sensitive; a name other than Normal, Eligible
            // or Both skips every branch and returns the empty list created above.
            if (OptionName == "Normal")
            {
                lstSqrOff = sebiMTFSqOff(loDT);
            }
            else if (OptionName == "Eligible")
            {
                lstSqrOff = sebiMTFSqOff(loDT);
                // Eligible keeps only rows with a client code that is not blank; rows with codes
                // "A01", "" and "  " leave just A01.
                lstSqrOff = lstSqrOff.Where(l => !string.IsNullOrWhiteSpace(l.CCLIENTCODE)).ToList();
            }
            else if (OptionName == "Both")
            {

                lstSqrOff = sebiMTFSqOff(loDT);
                List<SebiMtfSOP> lstRiskydataAbove = new List<SebiMtfSOP>();
                List<SebiMtfSOP> lstRiskydataBelow = new List<SebiMtfSOP>();

                // These guards turn a null result into an empty table, because the mapper reads
                // Rows and would throw on null.
                if (loDTAbove == null) loDTAbove = new DataTable();
                if (loDTbelow == null) loDTbelow = new DataTable();

                // The above-limit table is always mapped, even when empty, while the below-limit
                // table is mapped only when it has rows; both paths yield a list, possibly empty.
                lstRiskydataAbove = sebiMTFSqOff(loDTAbove);
                if (loDTbelow != null && loDTbelow.Rows.Count > 0) lstRiskydataBelow = sebiMTFSqOff(loDTbelow);

                // Each table is written to XML only when bllBase.WriteXmlFlag returns true, so
                // these dumps depend on that setting.
                if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(loDT, "mtfSqrOffEligible", true);
                if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(loDTAbove, "mtfSqrOffRiskyAbove", true);
                if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(loDTbelow, "mtfSqrOffRiskyBelow", true);
                List<ListContainer> lstcontainer = new List<ListContainer>();

                // The container order is eligible rows, above-limit risky rows, below-limit risky
                // rows; the receiving side reads by position.
                lstcontainer = Compressor.AddCollection(
                Compressor.ExeByte(lstSqrOff),
                Compressor.ExeByte(lstRiskydataAbove),
                Compressor.ExeByte(lstRiskydataBelow)
                 );
                return Compressor.Execute(lstcontainer);
            }

            return Compressor.Execute(lstSqrOff);
        }




        /// <summary>
        /// Applies a square-off from an uploaded file. The file name may carry a tag after "||",
        /// which picks between the OTP non-confirmation layout and the standard SebiMtfSOP layout.
        /// </summary>
        public clsZipFile setSebiMtfSqrOff(string tcFileName, string tcExchangecode, string tcBooktypecode,
            string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement,
            int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            string csvfilename = "";
            string flagname = string.Empty;
            // A name like "abc.bin||OTPSQOFF" splits into the file abc.bin and the tag OTPSQOFF; a
            // name without "||" keeps the whole string as the file and leaves the tag empty, which
            // selects the standard branch.
            string[] strretval = tcFileName.Split(new string[] { "||" }, StringSplitOptions.None);
            if (strretval != null & strretval.Length > 1)
            {
                tcFileName = strretval[0];
                csvfilename = strretval[1];
            }
            if (csvfilename == "OTPSQOFF")
            {
                List<getotpnonconfirmationsqoff>
                lstnonconfirmationsqoff = new List<getotpnonconfirmationsqoff>();
                DataTable nonconfirmationsqoffDT = new DataTable();
                // The file name, now without the tag, is checked against the download folder
                // before it is read.
                byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(bllBase.getDownloadPath(), tcFileName));
                byte[] uncompressed = Compressor.getUncompressByteArray(fileBytes, "");
                List<getotpnonconfirmationsqoff> retValue = Serialization.Server.Deserialize(uncompressed) as List<getotpnonconfirmationsqoff>;
                DataTable dt = XmlFileWriter.ListToDataTable(retValue);
                // The three columns are dropped only when the table has rows, so an empty upload
                // keeps its full column set in the XML.
                if (dt != null && dt.Rows.Count > 0)
                {
                    dt.Columns.Remove("nTdayLedgerTotal");
                    dt.Columns.Remove("nFiropenposition");
                    dt.Columns.Remove("nSqfirquantity");
                }
                string xmlfile2 = bllBase.getFileName();
                XmlFileWriter.DataTableToXml(dt, xmlfile2, true);
                string curfiledir = bllBase.getDownloadPath();

                string Readfilename = curfiledir + xmlfile2 + ".xml";
                // If the XML file is not where it is expected, the data-layer call is skipped
                // altogether.
                if (File.Exists(Readfilename))
                {
                    nonconfirmationsqoffDT = new dalNBFCValuation(CurrUserObj).setSebiMtfSqrOff(Readfilename, tcExchangecode, tcBooktypecode, curfiledir, tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, tcSqExchangecode, tcSqExchangeOperation, out flagname);
                }
                return Compressor.Execute(lstnonconfirmationsqoff);
            }
            else
            {
                List<SebiMtfSOP> lstSqrOff = new List<SebiMtfSOP>();
                DataTable nonconfirmationsqoffDT = new DataTable();
                byte[] fileBytes = Compressor.ConvertFileToByteArr(DownloadFilePath(bllBase.getDownloadPath(), tcFileName));
                byte[] uncompressed = Compressor.getUncompressByteArray(fileBytes, "");
                // A payload holding another type casts to null here and flows into
                // ListToDataTable.
                List<SebiMtfSOP> retValue = Serialization.Server.Deserialize(uncompressed) as List<SebiMtfSOP>;
                DataTable dt = XmlFileWriter.ListToDataTable(retValue);
                // The nine computed columns are removed before the XML is written; each Remove
                // throws if its column is absent, except dAuthorizationdate, which is checked
                // first because it may not be present.
                if (dt != null && dt.Rows.Count > 0)
                {
                    dt.Columns.Remove("nLedgerTotal");
                    dt.Columns.Remove("nFiropenposition");
                    dt.Columns.Remove("nSecopenposition");
                    dt.Columns.Remove("nSqfirquantity");
                    dt.Columns.Remove("nSqsecquantity");
                    dt.Columns.Remove("nTdayLedgerTotal");
                    dt.Columns.Remove("cCheque");
                    dt.Columns.Remove("nSqoffvalue");
                    dt.Columns.Remove("nClientsumtotal");
                    if (dt.Columns.Contains("dAuthorizationdate")) dt.Columns.Remove("dAuthorizationdate");
                    // AcceptChanges commits the column removals and marks all rows unchanged
                    // before the table is written.
                    dt.AcceptChanges();
                }
                string xmlfile2 = bllBase.getFileName();
                XmlFileWriter.DataTableToXml(dt, xmlfile2, true);
                string curfiledir = bllBase.getDownloadPath();

                string Readfilename = curfiledir + xmlfile2 + ".xml";
                if (File.Exists(Readfilename))
                {
                    // Besides the result table, the data layer reports a file path through
                    // flagname.
                    nonconfirmationsqoffDT = new dalNBFCValuation(CurrUserObj).setSebiMtfSqrOff(Readfilename, tcExchangecode, tcBooktypecode, curfiledir, tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, tcSqExchangecode, tcSqExchangeOperation, out flagname);
                    if (nonconfirmationsqoffDT != null && nonconfirmationsqoffDT.Rows.Count > 0)
                        lstSqrOff = sebiMTFSqOffResult(nonconfirmationsqoffDT);
                    // When flagname names an existing file, that file is zipped and returned in
                    // place of the mapped list; File.Exists returns false for a null or empty
                    // path, so that case falls through to the list.
                    if (File.Exists(flagname))
                    {
                        List<string> files = new List<string>
                        {
                            flagname
                        };
                        return Compressor.createZip(bllBase.getFileName(), files.ToArray());
                    }
                }
                return Compressor.Execute(lstSqrOff);
            }
        }

        /// <summary>
        /// Maps the square-off result rows, including the position and ledger totals that were
        /// stripped from the upload before it reached the data layer.
        /// </summary>
        private List<SebiMtfSOP> sebiMTFSqOffResult(DataTable loDT)
        {
            List<SebiMtfSOP> lstSqrOff = null;
            try
            {
                lstSqrOff =
                (from DataRow dr in loDT.Rows
                 select new SebiMtfSOP()
                 {
                     // Every field is read through BLLConverter by column name; NSQOFFVALUE and
                     // NCLIENTSUMTOTAL come from nSqoffvalue and nClientsumtotal.
                     CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                     CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                     CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                     CBRCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                     CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                     CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                     CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                     CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                     CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                     CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                     CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                     CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                     nQuantity = BLLConverter.GetDouble(dr, "nQuantity"),
                     nLedgerTotal = BLLConverter.GetDouble(dr, "nLedgerTotal"),
                     nFiropenposition = BLLConverter.GetDouble(dr, "nFiropenposition"),
                     nSecopenposition = BLLConverter.GetDouble(dr, "nSecopenposition"),
                     nSqfirquantity = BLLConverter.GetDouble(dr, "nSqfirquantity"),
                     nSqsecquantity = BLLConverter.GetDouble(dr, "nSqsecquantity"),
                     nTdayLedgerTotal = BLLConverter.GetDouble(dr, "nTdayLedgerTotal"),
                     CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                     NSQOFFVALUE = BLLConverter.GetDouble(dr, "nSqoffvalue"),
                     NCLIENTSUMTOTAL = BLLConverter.GetDouble(dr, "nClientsumtotal"),
                 }
                     ).ToList();
            }
            finally
            {

            }
            return lstSqrOff;
        }

        /// <summary>
        /// Maps square-off candidate rows for getSebiMtfSqrOff, all through BLLConverter by column
        /// name.
        /// </summary>
        private List<SebiMtfSOP> sebiMTFSqOff(DataTable loDT)
        {
            List<SebiMtfSOP> lstSqrOff = null;
            try
            {
                lstSqrOff =
                (from DataRow dr in loDT.Rows
                 select new SebiMtfSOP()
                 {
                     // Several properties read the same column: CBRCODE and CBRANCHCODE both take
                     // CBRANCHCODE, NFUNDEDSTOCKS and nFundedstocks take nFundedstocks, NVARMARGIN
                     // and nVarmargin take nVarmargin, and NSTOCKTOREL and nStockRel take
                     // nStockRel, while the upper-case ledger and margin fields read their own
                     // upper-case column names.
                     CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                     CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                     CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                     CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                     nQuantity = BLLConverter.GetDouble(dr, "NQUANTITY"),
                     nDematQuantity = BLLConverter.GetDouble(dr, "nDematQuantity"),
                     CBRCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                     CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                     CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                     CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                     CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                     CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                     CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                     CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                     CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                     CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                     NDIFFERENCE = BLLConverter.GetDouble(dr, "nDifference"),
                     NUNSETTLEDPOS = BLLConverter.GetDouble(dr, "nUnsettledPos"),
                     NFUNDEDSTOCKS = BLLConverter.GetDouble(dr, "nFundedstocks"),
                     NMTFLEDGER = BLLConverter.GetDouble(dr, "nMtfledger"),
                     NCASHCOLL = BLLConverter.GetDouble(dr, "nCashColl"),
                     NVARMARGIN = BLLConverter.GetDouble(dr, "nVarmargin"),
                     NTODAYRECEIPTS = BLLConverter.GetDouble(dr, "nTodayreceipts"),
                     NTILLDATEBALANCE = BLLConverter.GetDouble(dr, "nTilldatebalance"),
                     NNEWFUNDEDSTKS = BLLConverter.GetDouble(dr, "nNewfundedstks"),
                     NNEWCASHCOLL = BLLConverter.GetDouble(dr, "nNewcashColl"),
                     NSTOCKTOREL = BLLConverter.GetDouble(dr, "nStockRel"),
                     CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                     NCURRENTPOSITION = BLLConverter.GetDouble(dr, "nCurrentposition"),
                     cClientmarginaccount = BLLConverter.GetString(dr, "cClientmarginaccount"),
                     NCURRENTVALUE = BLLConverter.GetDouble(dr, "nCurrentvalue"),
                     NPICKUPQTY = BLLConverter.GetDouble(dr, "NPICKUPQTY"),
                     CPLEDGEEDPCODE = BLLConverter.GetString(dr, "CPLEDGEEDPCODE"),
                     CPLEDGEEDPID = BLLConverter.GetString(dr, "CPLEDGEEDPID"),
                     nLedfutBal = BLLConverter.GetDouble(dr, "nLedfutBal"),
                     nLedBal = BLLConverter.GetDouble(dr, "nLedBal"),
                     nMtfLedfutBal = BLLConverter.GetDouble(dr, "nMtfLedfutBal"),
                     nMtfLedBal = BLLConverter.GetDouble(dr, "nMtfLedBal"),
                     nMargin = BLLConverter.GetDouble(dr, "nMargin"),
                     nFundedstocks = BLLConverter.GetDouble(dr, "nFundedstocks"),
                     nVarmargin = BLLConverter.GetDouble(dr, "nVarmargin"),
                     nStockRel = BLLConverter.GetDouble(dr, "nStockRel"),
                     NLEDFUTBAL = BLLConverter.GetDouble(dr, "NLEDFUTBAL"),
                     NLEDBAL = BLLConverter.GetDouble(dr, "NLEDBAL"),
                     NMTFLEDFUTBAL = BLLConverter.GetDouble(dr, "NMTFLEDFUTBAL"),
                     NMTFLEDBAL = BLLConverter.GetDouble(dr, "NMTFLEDBAL"),
                     NMARGIN = BLLConverter.GetDouble(dr, "NMARGIN"),
                     VARMARGIN = BLLConverter.GetDouble(dr, "VARMARGIN"),
                     NSTOCKREL = BLLConverter.GetDouble(dr, "NSTOCKREL"),
                     NMTFVALFACTOR = BLLConverter.GetDouble(dr, "NMTFVALFACTOR"),
                     NNETRATE = BLLConverter.GetDouble(dr, "NNETRATE"),
                     NOPENINGAMT = BLLConverter.GetDouble(dr, "NOPENINGAMT"),
                     NNETVALUE = BLLConverter.GetDouble(dr, "NNETVALUE"),
                     NMINVALUE = BLLConverter.GetDouble(dr, "NMINVALUE"),
                     NRUNMINVALUE = BLLConverter.GetDouble(dr, "NRUNMINVALUE"),
                     NSTOCKVALUE = BLLConverter.GetDouble(dr, "NSTOCKVALUE"),
                     CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                 }
                     ).ToList();
            }
            finally
            {

            }
            return lstSqrOff;
        }
        /// <summary>
        /// Lists non-eligible scrips. The data layer writes an output file in the download folder
        /// and returns its path through tcOutputfile; when rows exist, the list and a zip of that
        /// file are returned.
        /// </summary>
        public clsZipFile NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode,
            string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, out string tcOutputfile, int tnOdinfile, out clsZipFile vFileDetail)
        {
            DataTable loDT = new DataTable();
            tcOutputfile = null;
            vFileDetail = null;
            string fileDirectory = bllBase.getDownloadPath();
            List<ListContainer> lsItems = new List<ListContainer>();
            loDT = new dalNBFCValuation(CurrUserObj).NonEligibleScrips(tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tcExchangeOperation, fileDirectory, out tcOutputfile, tnOdinfile);

            // With no rows, vFileDetail stays null and an empty container is compressed and
            // returned.
            if (!(loDT.Rows.Count < 1))
            {
                List<SebiMtfSOP> lstNonEligibleSebiL = nonEligibleScrips(loDT);
                // The container holds a single entry, the mapped non-eligible list.
                lsItems = Compressor.AddCollection(
                  Compressor.ExeByte(lstNonEligibleSebiL)
                );

                // Removes the folder and the extension to get the bare name; with folder D:\dl\
                // and output D:\dl\ne123.xml the name becomes ne123, which getZipData then
                // combines with the folder and ".xml" again.
                string xmlfilename = tcOutputfile.ToString().Replace(fileDirectory, "").Replace(".xml", "");
                vFileDetail = bllCommon.getZipData(xmlfilename, fileDirectory, ".xml");
            }

            return Compressor.Execute(lsItems);
        }

        /// <summary>
        /// Maps non-eligible scrip rows, including the BSE code, NSE symbol and series, quantities
        /// and profit or loss; the text fields use the DataRow indexer and throw on a missing
        /// column.
        /// </summary>
        private List<SebiMtfSOP> nonEligibleScrips(DataTable loDT)
        {

            List<SebiMtfSOP> noneligibleSqrOff = null;
            try
            {
                noneligibleSqrOff =
                (from DataRow dr in loDT.Rows
                 select new SebiMtfSOP()
                 {
                     CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                     CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                     CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                     CBRCODE = bllBase.String(dr["CBRANCHCODE"], true),
                     CFAMILY = bllBase.String(dr["CFAMILY"], true),
                     CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                     CSUBCODE = bllBase.String(dr["CSUBCODE"], true),
                     CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                     CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                     CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                     CTEAMLEADER = bllBase.String(dr["CTEAMLEADER"], true),
                     CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                     CSCRIPNAME = bllBase.String(dr["CSCRIPNAME"], true),
                     cBsecode = bllBase.String(dr["cBsecode"], true),
                     cNsesymbol = bllBase.String(dr["cNsesymbol"], true),
                     cNseseries = bllBase.String(dr["cNseseries"], true),
                     nQuantity = BLLConverter.GetDouble(dr, "nQuantity"),
                     NPICKUPQTY = BLLConverter.GetDouble(dr, "NPICKUPQTY"),
                     nProfitloss = BLLConverter.GetDouble(dr, "nProfitloss"),
                 }
                     ).ToList();
            }
            finally
            {

            }
            return noneligibleSqrOff;
        }

        /// <summary>
        /// Fetches MTF stock movement for a date range and client filter, passing the angle
        /// selection through, and returns the mapped rows compressed.
        /// </summary>
        public clsZipFile mtfstockmovement(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcCalledFor)
        {
            DataTable loDT = new DataTable();
            loDT = new dalNBFCValuation(CurrUserObj).mtfstockmovement(tdStartdate, tdEnddate, tnAngleselection, tcClientfilter);
            List<mtfstockmovement> lstmtfstockmovement = mtfstockmovementSC(loDT);
            return Compressor.Execute(lstmtfstockmovement);
        }

        /// <summary>
        /// Maps stock movement rows with the full reporting hierarchy of codes and names; every
        /// column is mandatory because each goes through the DataRow indexer.
        /// </summary>
        private List<mtfstockmovement> mtfstockmovementSC(DataTable tdBLstData)
        {
            List<mtfstockmovement> loprods = new List<mtfstockmovement>();
            try
            {
                loprods = (from DataRow dr in tdBLstData.Rows
                           select new mtfstockmovement()
                           {
                               // Property names here differ from the column names, for example
                               // cFamilycode reads CFAMILY and cSubgroupcode reads CSUBCODE, so
                               // renames must follow the columns and not the properties.
                               cClientcode = bllBase.String(dr["CCLIENTCODE"], true),
                               cClientname = bllBase.String(dr["CCLIENTNAME"], true),
                               cBranchcode = bllBase.String(dr["CBRANCHCODE"], true),
                               cFamilycode = bllBase.String(dr["CFAMILY"], true),
                               cSubgroupcode = bllBase.String(dr["CSUBCODE"], true),
                               cTerminalcode = bllBase.String(dr["CTERMCODE"], true),
                               cSubFamily = bllBase.String(dr["CSUBFAMILY"], true),
                               cDealercode = bllBase.String(dr["CDEALERCODE"], true),
                               cTeamleadercode = bllBase.String(dr["CTEAMLEADER"], true),
                               cIntroducercode = bllBase.String(dr["CINTRODUCERCODE"], true),
                               cRelationshipcode = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                               cFamilyname = bllBase.String(dr["CFAMILYNAME"], true),
                               cSubFamilyname = bllBase.String(dr["CSUBFAMILYNAME"], true),
                               cDealername = bllBase.String(dr["CDEALERNAME"], true),
                               cTeamleadername = bllBase.String(dr["CTEAMLEADERNAME"], true),
                               cIntroducername = bllBase.String(dr["CINTRODUCERNAME"], true),
                               cRelationshipname = bllBase.String(dr["CRELATIONSHIPNAME"], true),
                               cNationalheadcode = bllBase.String(dr["CNATIONALHEADCODE"], true),
                               cNationalheadname = bllBase.String(dr["CNATIONALHEADNAME"], true),
                               cRegionalheadcode = bllBase.String(dr["CREGIONALHEADCODE"], true),
                               cRegionalheadname = bllBase.String(dr["CREGIONALHEADNAME"], true),
                               cRegionalmanagercode = bllBase.String(dr["CREGIONALMANAGERCODE"], true),
                               cRegionalmanagername = bllBase.String(dr["CREGIONALMANAGERNAME"], true),
                               cAreamanagercode = bllBase.String(dr["CAREAMANAGERCODE"], true),
                               cAreamanagername = bllBase.String(dr["CAREAMANAGERNAME"], true),
                               cBranchmanagercode = bllBase.String(dr["CBRANCHMANAGERCODE"], true),
                               cBranchmanagername = bllBase.String(dr["CBRANCHMANAGERNAME"], true),
                               cClusterheadcode = bllBase.String(dr["CCLUSTERHEADCODE"], true),
                               cClusterheadname = bllBase.String(dr["CCLUSTERHEADNAME"], true),
                               cTeammanagercode = bllBase.String(dr["CTEAMMANAGERCODE"], true),
                               cTeammanagername = bllBase.String(dr["CTEAMMANAGERNAME"], true),
                               dTransactiondate = bllBase.DateTime(dr["DTransactiondate"]),
                               nMTfstocks = bllBase.Int32(dr["NMTfstocks"])
                           }
                    ).ToList();
            }
            finally
            {

            }
            return loprods;
        }

        /// <summary>
        /// Maps the SEBI quarterly summary. The core client, branch, region and quarter columns are
        /// required, while the hierarchy names, authorization fields and ledger balance are read
        /// only when the table has them.
        /// </summary>
        private List<StrikePriceDataSC> StrikePriceDataSC(DataTable loDT)
        {
            List<StrikePriceDataSC> lstStrikePriceExp = null;
            try
            {
                lstStrikePriceExp =
                (from DataRow dr in loDT.Rows
                 select new StrikePriceDataSC()
                 {
                     // Quarter boundary dates use GetNullableDateTime, so the model can hold a
                     // missing date separately from a real one, while the day counts go through
                     // bllBase.Double.
                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true),
                     CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                     CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"], true),
                     CFAMILY = bllBase.String(dr["CFAMILY"], true),
                     CDEALERCODE = bllBase.String(dr["CDEALERCODE"], true),
                     CINTRODUCERCODE = bllBase.String(dr["CINTRODUCERCODE"], true),
                     CTERMCODE = bllBase.String(dr["CTERMCODE"], true),
                     CSUBFAMILY = bllBase.String(dr["CSUBFAMILY"], true),
                     CRELATIONSHIPCODE = bllBase.String(dr["CRELATIONSHIPCODE"], true),
                     CREGIONCODE = bllBase.String(dr["CREGIONCODE"], true),
                     CREGIONNAME = bllBase.String(dr["CREGIONNAME"], true),
                     CZONALCODE = bllBase.String(dr["CZONALCODE"], true),
                     CZONALNAME = bllBase.String(dr["CZONALNAME"], true),
                     CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"], true),
                     DOPENINGDATE = BLLConverter.GetNullableDateTime(dr, "DOPENINGDATE"),
                     DPREV1QTRDAY = BLLConverter.GetNullableDateTime(dr, "DPREV1QTRDAY"),
                     DPREV2QTRDAY = BLLConverter.GetNullableDateTime(dr, "DPREV2QTRDAY"),
                     DPREV3QTRDAY = BLLConverter.GetNullableDateTime(dr, "DPREV3QTRDAY"),
                     DPREVLASTDAY = BLLConverter.GetNullableDateTime(dr, "DPREVLASTDAY"),
                     NPREVQTR4DAYS = bllBase.Double(dr["NPREVQTR4DAYS"]),
                     D1QTRDAY = BLLConverter.GetNullableDateTime(dr, "D1QTRDAY"),
                     NQTR1DAYS = bllBase.Double(dr["NQTR1DAYS"]),
                     NPENDINGQTR1DAYS = bllBase.Double(dr["NPENDINGQTR1DAYS"]),
                     D2QTRDAY = BLLConverter.GetNullableDateTime(dr, "D2QTRDAY"),
                     NQTR2DAYS = bllBase.Double(dr["NQTR2DAYS"]),
                     NPENDINGQTR2DAYS = bllBase.Double(dr["NPENDINGQTR2DAYS"]),
                     D3QTRDAY = BLLConverter.GetNullableDateTime(dr, "D3QTRDAY"),
                     NQTR3DAYS = bllBase.Double(dr["NQTR3DAYS"]),
                     NPENDINGQTR3DAYS = bllBase.Double(dr["NPENDINGQTR3DAYS"]),
                     D4QTRDAY = BLLConverter.GetNullableDateTime(dr, "D4QTRDAY"),
                     NQTR4DAYS = bllBase.Double(dr["NQTR4DAYS"]),
                     NPENDINGQTR4DAYS = bllBase.Double(dr["NPENDINGQTR4DAYS"]),
                     Cfamilyname = loDT.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"], true) : "",
                     Csubfamilyname = loDT.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"], true) : "",
                     Cdealername = loDT.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) : "",
                     Cteamleadername = loDT.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"], true) : "",
                     Cintroducername = loDT.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"], true) : "",
                     Crelationshipname = loDT.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"], true) : "",
                     Cnationalheadcode = loDT.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"], true) : "",
                     Cnationalheadname = loDT.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"], true) : "",
                     Cregionalheadcode = loDT.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"], true) : "",
                     Cregionalheadname = loDT.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"], true) : "",
                     Cregionalmanagercode = loDT.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"], true) : "",
                     Cregionalmanagername = loDT.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"], true) : "",
                     Careamanagercode = loDT.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"], true) : "",
                     Careamanagername = loDT.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"], true) : "",
                     Cbranchmanagercode = loDT.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"], true) : "",
                     Cbranchmanagername = loDT.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"], true) : "",
                     Cclusterheadcode = loDT.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"], true) : "",
                     Cclusterheadname = loDT.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"], true) : "",
                     Cteammanagercode = loDT.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"], true) : "",
                     Cteammanagername = loDT.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"], true) : "",
                     cAuthorizationtype = loDT.Columns.Contains("cAuthorizationtype") ? bllBase.String(dr["cAuthorizationtype"], true) : "",
                     dAuthorizationdate = loDT.Columns.Contains("dAuthorizationdate") ? bllBase.DateTime(dr["dAuthorizationdate"]) : new DateTime(),
                     nledbalance = loDT.Columns.Contains("nledbalance") ? bllBase.Double(dr["nledbalance"]) : 0.0,
                 }

                     ).ToList();
            }
            finally
            {

            }
            // Each optional column missing from the table gives "" for text, DateTime.MinValue for
            // dAuthorizationdate and 0.0 for nledbalance, so one mapper serves result shapes with
            // or without those columns.
            return lstStrikePriceExp;
        }
    }
}
