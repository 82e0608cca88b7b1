/*
 * Loads lookup data for dividend allocation, works out beneficiary, POA, pool and IPO allocation
 * rows through the data-access classes, and saves or exports those rows. Public methods return
 * their results as Compressor-built clsZipFile packages. Several of them pack more than one list
 * with Compressor.AddCollection, so the position of each entry is the contract with the caller.
 * Files named by the caller are read from the download folder through GetDownloadFilePath, then
 * decompressed and deserialized. Lists bound for a save or export call are turned into DataTables
 * and written as schema-bearing XML under a new GUID-suffixed name, and that path is handed to the
 * data-access call. Every data-access object is built with the user object held from construction,
 * and static or private Fill helpers map each DataRow into a model object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DAL;
using Reports;

namespace BLL
{
    /// <summary>
    /// Holds only the current user and a download directory path, so one instance can serve any
    /// number of calls; no call depends on an earlier one having run.
    /// </summary>
    public class bllBeneficiaryDivAllocation : BllDisposable
    {

        /// <summary>
        /// Passed to the constructor of every data-access object this class creates, so each query
        /// and save runs for the user supplied at construction.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Set once by the field initializer when the instance is created, with false as the second
        /// argument, unlike the one-argument getDownloadPath calls elsewhere; only
        /// CorBenDivjvexport receives it.
        /// </summary>
        string tcMarginxmlDirectoryPath = bllBase.getDownloadPath(String.Empty, false);

        /// <summary>
        /// No validation is done here, so a null user object is only noticed when a data-access
        /// object uses it.
        /// </summary>
        public bllBeneficiaryDivAllocation(Model.modUser vCurrUserObj)
        {
           CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Resolves a caller-supplied file name inside the download folder and throws
        /// ArgumentException when the resolved path falls outside it. The name is appended by plain
        /// concatenation, not Path.Combine, so the base path decides whether a separator is
        /// present. When the base is empty the allowed root is the current directory; when the base
        /// does not end in a separator it is treated as a folder plus a name prefix, and its parent
        /// folder becomes the root. Example: base C:\dl\ and name a.zip give C:\dl\a.zip, which
        /// passes; name ..\a.zip resolves to C:\a.zip and throws.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath(string.Empty);
            string lcPath = lcBase + tcFileName;
            string lcRoot = string.IsNullOrEmpty(lcBase) ? Directory.GetCurrentDirectory() : Path.GetFullPath(lcBase);
            // A base like C:\dl\pre has a full path of C:\dl\pre, so the check must fall back to
            // C:\dl; otherwise every file named pre-something would fail the prefix test.
            if (!string.IsNullOrEmpty(lcBase) && !lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcRoot = Path.GetDirectoryName(lcRoot) ?? lcRoot;
            // The trailing separator stops a sibling folder that shares the prefix, such as C:\dlx
            // for root C:\dl, from passing the StartsWith test.
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            // GetFullPath collapses .. segments before the comparison, and the comparison ignores
            // case, matching case-insensitive file systems.
            if (!Path.GetFullPath(lcPath).StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFileName");
            // Returns the concatenated path, not the normalised full path; the check above only
            // guards where it resolves.
            return lcPath;
        }
      
        /// <summary>
        /// Builds a package of eight lists whose contents depend on the two selector strings; lists
        /// whose block does not run are left empty. The selectors are compared against fixed string
        /// table entries, and three independent blocks decide what is loaded. The order of the
        /// Compressor.ExeByte calls at the end is fixed, so the caller must unpack by position
        /// whatever the selectors were.
        /// </summary>
        public Model.clsZipFile GetMasterDetails(string tcMainstring,string tcstring)
        {
            
            DataTable dtCompany = new DataTable();
            DataTable dtYear = new DataTable();
            DataTable dtYearMonth = new DataTable();
            DataTable dtBenMaster = new DataTable();
            DataTable dtExchange = new DataTable();
            DataTable dtgetOptionvalue = new DataTable();
            DataTable dtAddfrombeneficiary = new DataTable();
            DataTable dtDpdetails = new DataTable();

            // Each list starts empty so that, when its block is skipped, an empty entry still
            // fills its slot in the package.
            List<Model.ListContainer> list = new List<Model.ListContainer>();
            List<Model.BeneficiaryDivAllocationSC> lstCompany = new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.BeneDivNarration> lstYear = new List<Model.BeneDivNarration>();
            List<Model.getSeriesmaster> lstYearMonth = new List<Model.getSeriesmaster>();
            List<Model.getSeriesmaster> lstYearMonthFilter = new List<Model.getSeriesmaster>();
            List<Model.BeneficiaryDivAllocationSC> lstBenMaster = new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.BeneficiaryDivAllocationSC> lstExchhange = new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.BeneficiaryDivAllocationSC> lstgetOptionvalue = new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.DPEntity> lstDpid = new List<Model.DPEntity>();
            List<Model.PledgeeDetails> lstPledgeeDetails = new List<Model.PledgeeDetails>();
            // Records whether the selector matched entry 218926 before tcMainstring is blanked
            // below, because the third block must still know about that match.
            string txt = string.Empty;

            // Lookup block: company list, narrations, filtered series, beneficiary master,
            // exchanges and book types are all loaded together when tcMainstring matches any of
            // three entries or tcstring matches 218901.
            if (tcMainstring == StringTable.Get(218926) || tcMainstring == StringTable.Get(218901) || tcMainstring == StringTable.Get(218882) || tcstring == StringTable.Get(218901))
            {
                dtCompany = new dalBeneficiarydivallocation(CurrUserObj).getcompanylisttable();
                lstCompany = FillDatatableCompany(dtCompany);

                // The narration and series queries take the same fixed argument set, differing
                // only in the data-access method called.
                dtYear = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(1, 0, "", "", "", StringTable.Get(10962));
                lstYear = FillDatatableYear(dtYear);

                dtYearMonth = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(1, 0, "", "", "", StringTable.Get(10962));
                lstYearMonth = bllCommon.FillgetSeriesmasterSC(dtYearMonth);
                // Keeps only the series whose SERIESTAG equals one fixed entry; string.Equals is
                // case-sensitive and ordinal, so differently cased tags are dropped.
                lstYearMonthFilter =
                    lstYearMonth.Where(series =>
                                            series.SERIESTAG.Equals(StringTable.Get(141718))
                                       )
                                .ToList();

                dtBenMaster = new dalLDClassLibrary(CurrUserObj).getBenMaster(1);
                lstBenMaster = FillDatatableBenMaster(dtBenMaster);

                // The exchange query returns a DataSet, and only its first table is mapped;
                // further tables are ignored.
                var ds = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);

                dtExchange = ds.Tables[0];
                lstExchhange = FillDatatableExchhange(dtExchange);
                
                dtgetOptionvalue = new dalBeneficiarydivallocation(CurrUserObj).getBooktype();
                lstgetOptionvalue = GetBooktype(dtgetOptionvalue);
            }

            // Pledgee block; it shares three of the lookup block's trigger values and adds 218955.
            // Entry 218901 is tested twice, which has no effect on the outcome.
            if (tcMainstring == StringTable.Get(218955) || tcMainstring == StringTable.Get(218901) || tcMainstring == StringTable.Get(218882) || tcMainstring == StringTable.Get(218926) ||
                 tcMainstring == StringTable.Get(218901) || tcstring == StringTable.Get(218901))
            {
                // For 218926 the pledgee query is run with an empty first argument instead of the
                // selector value, and txt remembers the match for the DP block.
                if (tcMainstring == StringTable.Get(218926))
                {
                    txt = StringTable.Get(218926);
                    tcMainstring = "";
                }

                // When tcstring equals 218901 an empty string is sent as the second argument, so
                // that value works as a selector here and is not passed on as a filter.
                dtAddfrombeneficiary = new dalLDClassLibrary(CurrUserObj).GetPledgeeDetails(tcMainstring, tcstring == StringTable.Get(218901) ? "" : tcstring);
                lstPledgeeDetails = GetPledgeeDetails(dtAddfrombeneficiary);
            }

            // DP block runs for any other selector. Because tcMainstring may already have been
            // blanked, txt is checked too. Example: tcMainstring 218926 loads lookups and
            // pledgees, becomes empty, and the txt test then skips the DP query.
            if (tcMainstring != StringTable.Get(218901) && tcMainstring != StringTable.Get(218926) && txt != StringTable.Get(218926))
            {
                // Receives the possibly blanked tcMainstring, although this call is reached only
                // when the 218926 path was not taken.
                dtDpdetails = new dalLDClassLibrary(CurrUserObj).GetDpdetails(tcMainstring, tcstring);
                lstDpid = FillDatatableDpid(dtDpdetails);
            }



            // Package order is narrations, filtered series, beneficiary master, exchanges,
            // companies, book types, pledgees, DP ids; swapping two arguments changes what the
            // caller reads at each index.
            list = Compressor.AddCollection(Compressor.ExeByte(lstYear, String.Empty),
                                            Compressor.ExeByte(lstYearMonthFilter, String.Empty),
                                            Compressor.ExeByte(lstBenMaster, String.Empty),
                                            Compressor.ExeByte(lstExchhange, String.Empty),
                                            Compressor.ExeByte(lstCompany, String.Empty),
                                            Compressor.ExeByte(lstgetOptionvalue, String.Empty),
                                            Compressor.ExeByte(lstPledgeeDetails, String.Empty),
                                            Compressor.ExeByte(lstDpid, String.Empty));

              return Compressor.Execute(list, true, false, String.Empty);
        }

        /// <summary>
        /// Maps DP rows to code, id and owner code. Unlike the other mappers, it returns null
        /// rather than an empty list when the table has no rows.
        /// </summary>
        private List<Model.DPEntity> FillDatatableDpid(DataTable vDatatable)
        {
            List<Model.DPEntity> lstProductViewerSC = null;
            // Returning early means an empty result reaches the package as null instead of as an
            // empty list.
            if (vDatatable.Rows.Count == 0)
                return null;

            // Each row is read by column name, so a missing column makes the indexer throw and no
            // partial list is returned.
            lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                                  .Select(tblRow =>
                                      new Model.DPEntity
                                      {

                                          dpcode = bllBase.String(tblRow[StringTable.Get(1080929)]),
                                          dpid = bllBase.String(tblRow[StringTable.Get(771298)]),
                                          oowncode = bllBase.String(tblRow[StringTable.Get(108968)]),
                                        
                                      }).ToList();

            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps pledgee rows; DPIDCODE joins the DP id and DP code columns with a fixed separator
        /// entry, so it always pairs the same two values that CDPID and CDPCODE carry.
        /// </summary>
        public static List<Model.PledgeeDetails> GetPledgeeDetails(DataTable vDatatable)
        {
            List<Model.PledgeeDetails> lstProductViewerSC = null;
            try
            {
                // nproductcode falls back to 0 when the result set has no such column, so this
                // mapper accepts result sets with or without it; the other columns are required.
                // The integer columns go through the row extension GetInt32 rather than bllBase,
                // and the two need not treat DBNull the same way.
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.PledgeeDetails
                       {
                           CDPID = bllBase.String(tblRow[StringTable.Get(256940)]),
                           CPLEDGEENAME = bllBase.String(tblRow[StringTable.Get(1115500)]),
                           CDPCODE = bllBase.String(tblRow[StringTable.Get(256925)]),
                           DPIDCODE = tblRow.GetString(StringTable.Get(256940)) + StringTable.Get(12217) + tblRow.GetString(StringTable.Get(256925)),
                           NEXCHANGEMARGIN = tblRow.GetInt32(StringTable.Get(1115525)),
                           NFUNDEDSTOCK = tblRow.GetInt32(StringTable.Get(807168)),
                           nproductcode = tblRow.Table.Columns.Contains(StringTable.Get(152364)) == false ? 0 : tblRow.GetInt32(StringTable.Get(152364))
                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps book type rows to name and code pairs; used for the book type list in
        /// GetMasterDetails.
        /// </summary>
        public static List<Model.BeneficiaryDivAllocationSC> GetBooktype(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {

                           CBOOKTYPE = bllBase.String(tblRow[StringTable.Get(1113539)]),
                           CBOOKTYPECODE = bllBase.String(tblRow[StringTable.Get(477273)]),

                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps beneficiary master rows to DP code and DP id only; other properties of the model
        /// stay at their defaults.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FillDatatableBenMaster(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {
                           CBENDPCODE = bllBase.String(tblRow[StringTable.Get(217059)]),
                           CBENDPID = bllBase.String(tblRow[StringTable.Get(217080)]),


                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps narration rows; the four narration columns use StringWithoutTrim and CODE uses
        /// String, so the two helpers may differ in how they treat surrounding spaces.
        /// </summary>
        private static List<Model.BeneDivNarration> FillDatatableYear(DataTable vDatatable)
        {
            List<Model.BeneDivNarration> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneDivNarration
                       {
                           NARRATION1 = bllBase.StringWithoutTrim(tblRow[StringTable.Get(997818)]),
                           NARRATION2 = bllBase.StringWithoutTrim(tblRow[StringTable.Get(997839)]),
                           NARRATION3 = bllBase.StringWithoutTrim(tblRow[StringTable.Get(997860)]),
                           NARRATION4 = bllBase.StringWithoutTrim(tblRow[StringTable.Get(997881)]),
                           CODE = bllBase.String(tblRow[StringTable.Get(198022)]),

                       }).ToList();
            }
            finally
            {
            }
            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps company rows; CSCRIPNAME and CCATEGORY are read from the same column, so both
        /// always hold the same value, while the code column goes through StringWithoutTrim.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FillDatatableCompany(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {
                           CSCRIPCODE = bllBase.StringWithoutTrim(tblRow[StringTable.Get(132611)]),
                           CSCRIPNAME = bllBase.String(tblRow[StringTable.Get(107743)]),
                           CCATEGORY = bllBase.String(tblRow[StringTable.Get(107743)])

                       }).ToList();
            }
            finally
            {
            }
            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps exchange rows to CEXCHCODE only, read from the same column name the narration
        /// mapper uses for CODE.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FillDatatableExchhange(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {
                           CEXCHCODE = bllBase.String(tblRow[StringTable.Get(198022)]),


                       }).ToList();
            }
            finally
            {
            }
            return lstProductViewerSC;
        }

    
        /// <summary>
        /// Passes the firm number, filter condition, branch filter and search text straight to the
        /// data-access search and packages the mapped rows as a single list.
        /// </summary>
        public Model.clsZipFile getSearchClientlist(string tcFirmnumber, string tcFiltercond,string tcBranchFilter, string tcSubstring)
        {
            DataTable dt = new DataTable();
            dt = new dalBeneficiarydivallocation(CurrUserObj).GetSearchclientlist(tcFirmnumber, tcFiltercond, tcBranchFilter,
                                                                                  tcSubstring);
            List<Model.getSearchData> list = new List<Model.getSearchData>();
            list = FillgetClientList(dt);
            // A single list, not an AddCollection package, so the caller deserializes it directly.
            return Compressor.Execute(list, true, false, String.Empty);
        }

        /// <summary>
        /// Same flow as getSearchClientlist but with the second search query; the rows are mapped
        /// with FillgetClientList, so both searches must return the same five columns.
        /// </summary>
        public Model.clsZipFile getSearchtdsClientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            DataTable dt = new DataTable();
            dt = new dalBeneficiarydivallocation(CurrUserObj).GetSearchtdsclientlist(tcFirmnumber, tcFiltercond, tcBranchFilter,
                                                                                  tcSubstring);
            List<Model.getSearchData> list = new List<Model.getSearchData>();
            list = FillgetClientList(dt);
            return Compressor.Execute(list, true, false, String.Empty);
        }

        /// <summary>
        /// Maps the same five columns to the same properties as FillgetClientList.
        /// </summary>
        public static List<Model.getSearchData> FillgettdsClientList(DataTable vDatatable)
        {
            List<Model.getSearchData> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.getSearchData
                       {
                           CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                           CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                           CCOMMONBRANCHCODE = bllBase.String(tblRow[StringTable.Get(1040344)]),
                           CTERMINALID = bllBase.String(tblRow[StringTable.Get(1040379)]),
                           CPANNUMBER = bllBase.String(tblRow[StringTable.Get(316588)])
                       }).ToList();
            }
            finally
            {
            }
        
            return lstProductViewerSC;
        }

        /// <summary>
        /// Maps client code, name, common branch code, terminal id and PAN number; any missing
        /// column makes the whole mapping throw.
        /// </summary>
        public static List<Model.getSearchData> FillgetClientList(DataTable vDatatable)
        {
            List<Model.getSearchData> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.getSearchData
                       {
                           CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                           CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                           CCOMMONBRANCHCODE = bllBase.String(tblRow[StringTable.Get(1040344)]),
                           CTERMINALID = bllBase.String(tblRow[StringTable.Get(1040379)]),
                           CPANNUMBER = bllBase.String(tblRow[StringTable.Get(316588)])
                       }).ToList();
            }
            finally
            {
            }
            return lstProductViewerSC;
        }

       /// <summary>
       /// Works out beneficiary allocation rows in one of two modes, plus POA allocation rows for
       /// tcScripcode. When mListDpid has items, one data-access call covers tcScripcode with the
       /// caller's date and rate. Otherwise the scrip list in tcScripxmlfile drives one call per
       /// scrip, each using that scrip's own date and ratio. The result package holds the
       /// beneficiary list first and the POA list second, the shape JvExportforBenDiv reads back.
       /// </summary>
       public Model.clsZipFile GetDivAllocation(List<Model.BeneficiaryDivAllocationSC> mListDpid,string tcScripcode, DateTime tdTransactiondt, double tnRatepershare,int tnDebitqtyforDiv ,bool tlAllocationbyqty,string tcScripxmlfile)
        {
            
            // The OptionHistory call runs before any work, so it is made even when the allocation
            // then fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(219017), StringTable.Get(219034) + Convert.ToString(tcScripcode),1429,StringTable.Get(11423),string.Empty,string.Empty,0,true,1);
            DataTable dt = new DataTable();
            DataTable dtScrip = new DataTable();
            List<Model.BeneficiaryDivAllocationSC> lstBenDivAllocation =new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.BeneficiaryDivAllocationSC> lstPoadALLOCATION = new List<Model.BeneficiaryDivAllocationSC>();
             // The GUID suffix gives every call its own file name, so concurrent calls do not
             // overwrite each other's XML; the same path is also passed in per-scrip mode.
             string tcXmlFile = bllBase.getDownloadPath(string.Empty) + StringTable.Get(217147) + System.Guid.NewGuid();
            // The status sent to the data-access call tells the two modes apart: 1 for the DP-list
            // mode, 2 for the scrip-file mode.
            int nStkAdjuststatus = 1;
            // mListDpid must not be null; a null list throws here before either mode starts.
            if (mListDpid.Count > 0)
            {

                dt = XmlFileWriter.ListToDataTable(mListDpid);
                // Looking up each column by name requires the converted table to contain all
                // three; a missing column yields null and the ColumnName assignment throws.
                dt.Columns[StringTable.Get(217059)].ColumnName = StringTable.Get(217059);
                dt.Columns[StringTable.Get(217080)].ColumnName = StringTable.Get(217080);
                dt.Columns[StringTable.Get(217122)].ColumnName = StringTable.Get(217122);
                dt.TableName = StringTable.Get(217164);

                // WriteSchema puts the column schema inline so the XML can be read back with its
                // column types.
                dt.WriteXml(tcXmlFile, System.Data.XmlWriteMode.WriteSchema);
                dt = new dalBeneficiarydivallocation(CurrUserObj).getBenDivAllocation(tcScripcode, tdTransactiondt, tnRatepershare, tnDebitqtyforDiv,tcXmlFile, tlAllocationbyqty, nStkAdjuststatus);
                // The allocation-by-quantity flag selects which of the two column layouts
                // FilldataBenDivallocation expects, so it must match what the data-access call
                // returned for the same flag.
                lstBenDivAllocation = FilldataBenDivallocation(dt, tlAllocationbyqty, tdTransactiondt);
            }
            else
            {
                nStkAdjuststatus = 2;
                 // The file name goes through GetDownloadFilePath, so a name resolving outside the
                 // download folder throws ArgumentException before anything is read.
                 Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcScripxmlfile));
                 Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
                // The as cast yields null when the payload is not a ScripDataSC list, and the loop
                // below then throws.
                List<Model.ScripDataSC> lstScrip = Serialization.Server.Deserialize(btUncompressed) as List<Model.ScripDataSC>;
              
                dt = XmlFileWriter.ListToDataTable(lstScrip);
                foreach (var item in lstScrip)
                {
                    // Each scrip is looked up by its ISIN and CALLOC value; the first matching row
                    // supplies the name and code used for its allocation.
                    dtScrip = new dalBonusallocation(CurrUserObj).Checkscrip(item.CISINCODE, item.CALLOC, "", false);

                    if (dtScrip.Rows.Count > 0)
                    {
                        item.CSCRIPNAME = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204140)]);
                        item.CSCRIPCODE = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204161)]);
                        try
                        {
                            // Per scrip, the item's tdValiduptodt takes the transaction date's
                            // place and NSTARTRATIO the rate; the debit quantity and allocation
                            // flag are shared by all scrips.
                            dt = new dalBeneficiarydivallocation(CurrUserObj).getBenDivAllocation(item.CSCRIPCODE, item.tdValiduptodt, Convert.ToDouble(item.NSTARTRATIO), tnDebitqtyforDiv, tcXmlFile, tlAllocationbyqty, nStkAdjuststatus);

                            List<Model.BeneficiaryDivAllocationSC> lstScripAllocation =new List<Model.BeneficiaryDivAllocationSC>();
                            lstScripAllocation = FilldataBenDivallocation(dt, tlAllocationbyqty, Convert.ToDateTime(item.tdValiduptodt));
                            // Rows from every successful scrip accumulate into one list, so the
                            // result mixes scrips and each row carries its own scrip code.
                            lstBenDivAllocation.AddRange(lstScripAllocation);
                            // The remark is set only after the rows are added, so a failure in the
                            // call or mapping skips it and goes to the catch.
                            item.CREMARKS = StringTable.Get(200981);
                        }
                        catch (Exception ex)
                        {
                            // A failure is recorded on the item and the loop goes on, so one bad
                            // scrip does not stop the others; the message text is appended from
                            // its second character on.
                            item.CREMARKS = StringTable.Get(217171) + ex.Message.Substring(1);

                        }

                    }
                    else
                    {
                        // With no match, the item keeps its CALLOC value as the scrip code and
                        // gets the not-found remark, and no allocation is requested for it.
                        item.CSCRIPCODE = item.CALLOC;
                        item.CREMARKS = StringTable.Get(217192);
                    }
                }
            }

       //Poa allocation
           

            DataTable dtPoaAllocation = new DataTable();
            // Runs in both modes with the method's own scrip code and date, passing
            // tdTransactiondt for both date arguments and true for the last flag, so in scrip-file
            // mode it still uses tcScripcode, not the file's scrips.
            dtPoaAllocation = new dalBeneficiarydivallocation(CurrUserObj).getPoaDivAllocation(tcScripcode, tdTransactiondt,
                                                                                     tnRatepershare, tdTransactiondt,true);
            // A null table or one with no rows leaves the POA list empty, so its package slot is
            // still filled.
            if (dtPoaAllocation != null)
            {
                if (dtPoaAllocation.Rows.Count > 0)
                {
                    lstPoadALLOCATION = GetPoaAllocation(dtPoaAllocation, tdTransactiondt);
                }

            }
            List<Model.ListContainer> list = new List<Model.ListContainer>();
            // Entry 0 is the beneficiary allocation and entry 1 the POA allocation.
            list =Compressor.AddCollection(Compressor.ExeByte(lstBenDivAllocation, String.Empty),
                                            Compressor.ExeByte(lstPoadALLOCATION, String.Empty));
         
            return Compressor.Execute(list, true, false, String.Empty);
        }

        

        /// <summary>
        /// Maps allocation rows in one of two layouts chosen by the quantity flag; a row whose
        /// columns do not match the chosen layout makes the mapping throw.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FilldataBenDivallocation(DataTable vDatatable,
                                                                                        bool blAllocationbyqty,
                                                                                        DateTime dtTransactiondt)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                // Amount layout: carries the allocated amount, quantity status and rate per share,
                // with the valid-up-to date read from the row. The product code is optional and
                // defaults to 0.
                if (blAllocationbyqty == false)
                  {
                      lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                       .Select(tblRow =>
                           new Model.BeneficiaryDivAllocationSC
                           {
                               CBENDPCODE = bllBase.String(tblRow[StringTable.Get(256925)]),
                               CBENDPID = bllBase.String(tblRow[StringTable.Get(256940)]),
                               CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                               CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                               CSCRIPCODE = bllBase.String(tblRow[StringTable.Get(204161)]),
                               CSCRIPNAME = bllBase.String(tblRow[StringTable.Get(204140)]),
                               CBRCODE = bllBase.String(tblRow[StringTable.Get(131578)]),
                               CFAMILY = bllBase.String(tblRow[StringTable.Get(257063)]),
                               CDEALER = bllBase.String(tblRow[StringTable.Get(1035598)]),
                               CTEAMLEADER = bllBase.String(tblRow[StringTable.Get(193513)]),
                               CINTRODUCER = bllBase.String(tblRow[StringTable.Get(193536)]),
                               CRELATIONSHIP = bllBase.String(tblRow[StringTable.Get(193567)]),
                               CSUBFAMILY = bllBase.String(tblRow[StringTable.Get(193492)]),
                               NHOLDINGQTY = bllBase.Int64(tblRow[StringTable.Get(1115028)]),
                               NAMOUNTALLOCATE = bllBase.Double(tblRow[StringTable.Get(1115361)]),
                               NQUANTITYSTATUS = bllBase.Int32(tblRow[StringTable.Get(1115396)]),
                               NRATEPERSHARE = bllBase.Double(tblRow[StringTable.Get(1115417)]),
                              
                               nProductcode = tblRow.Table.Columns.Contains(StringTable.Get(483689)) == false ? 0 : bllBase.Int32(tblRow[StringTable.Get(483689)]),
                               tdValiduptodt = bllBase.DateTime(tblRow[StringTable.Get(1115444)])
                           }).ToList();
                  }
                else
                  {
                      // Quantity layout: carries the allocation ratio, client holding, allocated
                      // shares, margin account, stock-adjust branch, ISIN and transaction number.
                      // Here the product code column is required, unlike in the amount layout.
                      lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                       .Select(tblRow =>
                           new Model.BeneficiaryDivAllocationSC
                           {
                               CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                               CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                               CSCRIPCODE = bllBase.String(tblRow[StringTable.Get(204161)]),
                               CSCRIPNAME = bllBase.String(tblRow[StringTable.Get(204140)]),
                               CBENDPCODE = bllBase.String(tblRow[StringTable.Get(256925)]),
                               CBENDPID = bllBase.String(tblRow[StringTable.Get(256940)]),
                               CBRCODE = bllBase.String(tblRow[StringTable.Get(131578)]),
                               CFAMILY = bllBase.String(tblRow[StringTable.Get(257063)]),
                               CDEALER = bllBase.String(tblRow[StringTable.Get(1035598)]),
                               CTEAMLEADER = bllBase.String(tblRow[StringTable.Get(193513)]),
                               CINTRODUCER = bllBase.String(tblRow[StringTable.Get(193536)]),
                               CRELATIONSHIP = bllBase.String(tblRow[StringTable.Get(193567)]),
                               CSUBFAMILY = bllBase.String(tblRow[StringTable.Get(193492)]),
                               NHOLDINGQTY = bllBase.Int64(tblRow[StringTable.Get(1115028)]),
                               NQTYALLOCRATIO = bllBase.Double(tblRow[StringTable.Get(1115045)]),
                               NCLIENTHOLDING = bllBase.Double(tblRow[StringTable.Get(1114588)]),
                               NCLALLOCATEDSHARES = bllBase.Double(tblRow[StringTable.Get(1114609)]),
                               nMarginac = bllBase.Int32(tblRow[StringTable.Get(1115074)]),
                               cStkadjustbrcode = bllBase.String(tblRow[StringTable.Get(1114402)]),
                               nProductcode = bllBase.Int32(tblRow[StringTable.Get(483689)]),
                               cIsincode = bllBase.String(tblRow[StringTable.Get(204532)]),
                               nTransaction = bllBase.Int64(tblRow[StringTable.Get(1115103)])
                           }).ToList();
                  }
            }
            finally
            {
            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Exports JV entries from a previously produced allocation package and then saves its POA
        /// part. The file must hold a ListContainer list with at least two entries: index 0 the
        /// beneficiary allocation list and index 1 the POA list. The beneficiary list goes to
        /// CorBenDivjvexport as XML, together with the margin directory captured at construction.
        /// Only the mapped export response is returned, and any POA save message is dropped.
        /// </summary>
        public Model.clsZipFile JvExportforBenDiv(string tcXmlfilename, string tcScripcode, string tcScripname,
                                                 string tcJvnumber, int tnUseseries, string tcDebitaccode,
                                                 string tcExchCode, string tcNarraion1, string tcNarraion2,
                                                 string tcNarraion3, string tcNarraion4, string tcSeriscode,
                                                 string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate,
                                                 int tnMarkDebitqty, double tnRatepershare, bool tbBeneficiarydiv,
                                                 bool tblScripwisealloc, string tcTdsaccount, double tnTdsrate)
        {
            // The flag picks the history label and option number, so beneficiary and
            // non-beneficiary runs are logged apart.
            if (tbBeneficiarydiv)       new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(219017), StringTable.Get(219220) + Convert.ToString(tcScripcode), 1429, StringTable.Get(11423), String.Empty, String.Empty, 0, true, 1);
            else                        new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(219017), StringTable.Get(219400) + Convert.ToString(tcScripcode), 1431, StringTable.Get(11423), String.Empty, String.Empty, 0, true, 1);
            string msg = string.Empty;
            string poamsg = string.Empty;
            DataTable dtResponse = new DataTable();
            DataTable dtbeneforCollection;
            // Validates the name against the download folder before reading, as every file read in
            // this class does.
            Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfilename));
            Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
            // The outer payload is a ListContainer list whose items each hold a compressed,
            // serialized inner list, so each entry is decompressed and deserialized again.
            List<Model.ListContainer> lst = Serialization.Server.Deserialize(btUncompressed) as List<Model.ListContainer>;
            List<Model.BeneficiaryDivAllocationSC> lstBenDivAllocation =
                Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lst[0].ListItem)) as
                List<Model.BeneficiaryDivAllocationSC>;
            // Indexing entry 1 needs a second entry; a one-entry package throws here before any
            // export runs.
            List<Model.BeneficiaryDivAllocationSC> lstpoaBenDivAllocation =
                Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lst[1].ListItem)) as
                List<Model.BeneficiaryDivAllocationSC>;
            
            // Every property of the allocation model becomes a column, so the data-access call
            // receives the full row as produced earlier, including any edits the caller made.
            dtbeneforCollection = XmlFileWriter.ListToDataTable(lstBenDivAllocation);
            dtbeneforCollection.TableName = StringTable.Get(219566);
            // A fresh GUID name keeps this export's XML apart from other runs in the same folder.
            string xmlFile = bllBase.getDownloadPath(string.Empty) + StringTable.Get(219579) + System.Guid.NewGuid();
            dtbeneforCollection.WriteXml(xmlFile, System.Data.XmlWriteMode.WriteSchema);
            // Runs before the POA save, so when the POA save fails the exception reaches the
            // caller after this export call has already returned.
            dtResponse = new dalBeneficiarydivallocation(CurrUserObj).CorBenDivjvexport(tcScripcode, tcScripname, tcJvnumber, tnUseseries, tcDebitaccode, tcExchCode, tcNarraion1, tcNarraion2, tcNarraion3, tcNarraion4, tcSeriscode, tcSeriestag, tdUpdatedt, tdJvDate, tnMarkDebitqty, tnRatepershare, xmlFile, tcMarginxmlDirectoryPath, tbBeneficiarydiv, tblScripwisealloc, tcTdsaccount, tnTdsrate);
           
           // The response rows are mapped to narration, status and correlation fields; their
           // meaning comes from the data-access result.
           List<Model.BeneficiaryDivAllocationSC> lstResponsedetails =FilldataBenDivallocation1(dtResponse);

            // When the POA list is empty, no POA XML is written and no save is attempted.
            if (lstpoaBenDivAllocation.Count > 0)
            {
                try
                {
                    dtbeneforCollection = XmlFileWriter.ListToDataTable(lstpoaBenDivAllocation);
                    dtbeneforCollection.TableName = StringTable.Get(219592);
                    string poaxmlFile = bllBase.getDownloadPath(string.Empty) + StringTable.Get(219613) + System.Guid.NewGuid();
                    dtbeneforCollection.WriteXml(poaxmlFile, System.Data.XmlWriteMode.WriteSchema);
                    // SavePOAallocation always passes false for the valid-up-to flag, and it
                    // throws when the response carries an error.
                    poamsg = SavePOAallocation(poaxmlFile, tdUpdatedt);
                }
                catch (Exception ex)
                {
                    // Convert.ToString on an exception gives its full text, type and stack
                    // included, which becomes the message of the new exception; the original is
                    // not kept as InnerException.
                    poamsg = Convert.ToString(ex);
                    throw new Exception(poamsg);
                }
            }

            // A single list, not an AddCollection package.
            return Compressor.Execute(lstResponsedetails, true, false, String.Empty);
        }

        /// <summary>
        /// Maps the export response to NARRATION1 to NARRATION3, NQUANTITYSTATUS and nCorrelate;
        /// all five columns are required.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FilldataBenDivallocation1(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {
                           NARRATION1 = bllBase.String(tblRow[StringTable.Get(1079639)]),
                           NARRATION2 = bllBase.String(tblRow[StringTable.Get(551514)]),
                           NQUANTITYSTATUS = bllBase.Int32(tblRow[StringTable.Get(1098196)]),
                           NARRATION3 = bllBase.String(tblRow[StringTable.Get(1098219)]),
                           nCorrelate = bllBase.Int32(tblRow[StringTable.Get(1115128)]),

                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

       /// <summary>
       /// Returns the data-access lock check result unchanged for the given JV date; the other
       /// arguments are fixed entries, so only the date varies between calls.
       /// </summary>
       public int GetLockstatus(DateTime tdJvdate)
       {

           int Response = new dalLDClassLibrary(CurrUserObj).checklockstatus(StringTable.Get(219640), StringTable.Get(8730), StringTable.Get(8730), 0, StringTable.Get(197881), tdJvdate, true);
           return Response;
       }

        /// <summary>
        /// Fetches the last series number for the series code and returns it as a single packaged
        /// list.
        /// </summary>
        public Model.clsZipFile GetLastseriesnumber(string tcSeriescode)
        {
            DataTable dt = new DataTable();
            dt = new dalBeneficiarydivallocation(CurrUserObj).GetLastseries(tcSeriescode);
           List<Model.BeneficiaryDivAllocationSC> lstlast = FillLastseries(dt);
            return Compressor.Execute(lstlast, true, false, String.Empty);
        }

        /// <summary>
        /// Maps each row's JV number; the list has as many items as the query returns rows.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FillLastseries(DataTable vDatatable)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {

                           JVNUMBER = bllBase.Int32(tblRow[StringTable.Get(1115182)]),

                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Works out pool account allocation rows. When tcScripxmlfile names a non-empty scrip
        /// list, each scrip is handled on its own with its start date, ratio and valid-up-to date.
        /// Otherwise one call uses the method's scrip code, dates and rate. The package holds the
        /// pool rows first and the scrip list second, with per-scrip remarks; in single-scrip mode
        /// the second entry is empty.
        /// </summary>
        public Model.clsZipFile GetDivPoolAllocation(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare,
                                                   DateTime tdEnddate,string tcScripxmlfile)
        {
            List<Model.BeneficiaryDivAllocationSC> lstPoolDivallocation = new List<Model.BeneficiaryDivAllocationSC>();
            List<Model.ScripDataSC> lstScrip = new List<Model.ScripDataSC>();
            DataTable dt = new DataTable();
            DataTable dtScrip = new DataTable();
            // With an empty file name, lstScrip stays the empty list created above, which selects
            // the single-scrip branch.
            if (!string.IsNullOrEmpty(tcScripxmlfile))
            {
                Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcScripxmlfile));
                Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
                lstScrip = Serialization.Server.Deserialize(btUncompressed) as List<Model.ScripDataSC>;
            }

          

            // Logged after the scrip file is read, so a failure reading the file throws before
            // anything is logged.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(219017), StringTable.Get(219667) + Convert.ToString(tcScripcode), 1431, StringTable.Get(11423), String.Empty, String.Empty, 0, true, 1);
            // A file that deserializes to an empty list also falls through to the single-scrip
            // branch.
            if (lstScrip.Count > 0)
            {
                foreach (var item in lstScrip)
                {
                    dtScrip = new dalBonusallocation(CurrUserObj).Checkscrip(item.CISINCODE, item.CALLOC, "", false);

                    if (dtScrip.Rows.Count > 0)
                    {
                        item.CSCRIPNAME = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204140)]);
                        item.CSCRIPCODE = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204161)]);
                        try
                        {
                            // Each scrip uses its own start date and ratio; tcScripcode,
                            // tdTransactiondt, tnRatepershare and tdEnddate are not used in this
                            // branch.
                            dt = new dalBeneficiarydivallocation(CurrUserObj).getPoolacdetails(item.CSCRIPCODE,
                                                                                                 item.tdStartdt,
                                                                                                 Convert.ToDouble(
                                                                                                     item.NSTARTRATIO),
                                                                                                 Convert.ToDateTime(
                                                                                                     item.tdValiduptodt));
                            List<Model.BeneficiaryDivAllocationSC> lstScripPoolAllocation = new List<Model.BeneficiaryDivAllocationSC>();
                            // The start and end dates passed in are stamped on every row, because
                            // the mapper takes the dates as arguments and does not read them from
                            // columns.
                            lstScripPoolAllocation = FilldataBenDivallocationpoa(dt, item.tdStartdt,
                                                                                  Convert.ToDateTime(item.tdValiduptodt));
                            lstPoolDivallocation.AddRange(lstScripPoolAllocation);
                            // Marked successful only after the rows are added, as in
                            // GetDivAllocation.
                            item.CREMARKS = StringTable.Get(200981);
                        }
                        catch (Exception ex)
                        {
                            // The failure stays on the item and the loop goes on; callers see
                            // which scrips failed through the second package entry.
                            item.CREMARKS = StringTable.Get(217171) + ex.Message.Substring(1);

                        }

                    }
                    else
                    {
                        // An unmatched scrip keeps its CALLOC value as the code and gets the
                        // not-found remark; no pool query runs for it.
                        item.CSCRIPCODE = item.CALLOC;
                        item.CREMARKS = StringTable.Get(217192);
                    }
                }

            }
            else
            {
                // Single-scrip mode: the transaction date serves as the start date and tdEnddate
                // as the end date.
                dt = new dalBeneficiarydivallocation(CurrUserObj).getPoolacdetails(tcScripcode, tdTransactiondt,
                                                                                 tnRatepershare, tdEnddate);
              lstPoolDivallocation = FilldataBenDivallocationpoa(dt, tdTransactiondt,
                                                                           tdEnddate);
            }
            List<Model.ListContainer> list = new List<Model.ListContainer>();
            // Entry 0 is the pool allocation, entry 1 the scrip list with remarks filled in during
            // the loop.
            list = Compressor.AddCollection(Compressor.ExeByte(lstPoolDivallocation, String.Empty),
                                            Compressor.ExeByte(lstScrip, String.Empty));

            return Compressor.Execute(list, true, false, String.Empty);
        }

        /// <summary>
        /// Maps pool rows. tdValiduptodt receives the start date argument, not a column, and
        /// tdEnddate the end date argument, so both dates come from the caller.
        /// </summary>
        private static List<Model.BeneficiaryDivAllocationSC> FilldataBenDivallocationpoa(DataTable vDatatable,
                                                                                           DateTime tdStartdt,
                                                                                           DateTime tdEnddate)
        {
            List<Model.BeneficiaryDivAllocationSC> lstProductViewerSC = null;
            try
            {
                // The product code is optional and defaults to 0; the exchange code column is
                // required in this layout.
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.BeneficiaryDivAllocationSC
                       {
                           CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                           CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                           CSCRIPCODE = bllBase.String(tblRow[StringTable.Get(204161)]),
                           CSCRIPNAME = bllBase.String(tblRow[StringTable.Get(204140)]),
                           CBRCODE = bllBase.String(tblRow[StringTable.Get(131578)]),
                           CFAMILY = bllBase.String(tblRow[StringTable.Get(257063)]),
                           CDEALER = bllBase.String(tblRow[StringTable.Get(1035598)]),
                           CTEAMLEADER = bllBase.String(tblRow[StringTable.Get(193513)]),
                           CINTRODUCER = bllBase.String(tblRow[StringTable.Get(193536)]),
                           CRELATIONSHIP = bllBase.String(tblRow[StringTable.Get(193567)]),
                           CSUBFAMILY = bllBase.String(tblRow[StringTable.Get(193492)]),
                           NHOLDINGQTY = bllBase.Int64(tblRow[StringTable.Get(1115028)]),
                           NAMOUNTALLOCATE = bllBase.Double(tblRow[StringTable.Get(1115361)]),
                           NQUANTITYSTATUS = bllBase.Int32(tblRow[StringTable.Get(1115396)]),
                           NRATEPERSHARE = bllBase.Double(tblRow[StringTable.Get(1115417)]),

                           nProductcode = tblRow.Table.Columns.Contains(StringTable.Get(483689)) == false ? 0 : bllBase.Int32(tblRow[StringTable.Get(483689)]),
                           tdValiduptodt = tdStartdt,
                           tdEnddate = tdEnddate,
                           CEXCHCODE = bllBase.String(tblRow[StringTable.Get(365847)])
                           

                       }).ToList();
            }
            finally
            {

            }

            return lstProductViewerSC;
        }

        /// <summary>
        /// Runs the IPO allocation query for one exchange, book type and settlement against a file
        /// in the download folder, then packages the mapped rows as a single list. The file name is
        /// validated through GetDownloadFilePath and the full path is passed on. The download
        /// directory and a fixed text entry are also passed, along with the NSDL, DP28 and
        /// common-file flags, which go through unchanged.
        /// </summary>
        public Model.clsZipFile getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, bool IsNsdl, int IsDP28file, int IsCommonFile)
        {
            DataTable dtResponse = new DataTable();
            // A fixed string table entry passed to the data-access call; it does not change
            // between calls.
            string txt = StringTable.Get(10962);
            string tcDirectoryPath = bllBase.getDownloadPath(string.Empty);
            // tcDp29file is resolved and checked before the query, so a name outside the download
            // folder throws ArgumentException and no query runs.
            dtResponse = new dalBeneficiarydivallocation(CurrUserObj).getipoallocation(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, GetDownloadFilePath(tcDp29file), tdTransactiondate, tcDirectoryPath, txt, tcBooktype, tcExchangeOperation, IsNsdl, IsDP28file, IsCommonFile);

            List<Model.getiopallocation> lst = FilldataDetails(dtResponse);
            
            return Compressor.Execute(lst, true, false, String.Empty);
        }
        /// <summary>
        /// Maps fourteen columns per row covering holder, quantity, ISIN, scrip and client data;
        /// any missing column makes the whole mapping throw.
        /// </summary>
        private static List<Model.getiopallocation> FilldataDetails(DataTable vDatatable)
        {
            List<Model.getiopallocation> lstProductViewerSC = null;
            try
            {
                lstProductViewerSC = vDatatable.Rows.Cast<DataRow>()
                   .Select(tblRow =>
                       new Model.getiopallocation
                       {
                           cBoid = bllBase.String(tblRow[StringTable.Get(1115205)]),
                           cBocategory = bllBase.String(tblRow[StringTable.Get(1115216)]),
                           cBostatus = bllBase.String(tblRow[StringTable.Get(1115239)]),
                           cBosubtype = bllBase.String(tblRow[StringTable.Get(1115258)]),
                           cBoname = bllBase.String(tblRow[StringTable.Get(1115279)]),
                           cRtareference = bllBase.String(tblRow[StringTable.Get(1115294)]),
                           nCurrentqty = bllBase.Int32(tblRow[StringTable.Get(1115321)]),
                           nLockqty = bllBase.Int32(tblRow[StringTable.Get(1115344)]),
                           cIsincode = bllBase.String(tblRow[StringTable.Get(256556)]),
                           cScripcode = bllBase.String(tblRow[StringTable.Get(202699)]),
                           cScripname = bllBase.String(tblRow[StringTable.Get(796489)]),
                           cClientcode = bllBase.String(tblRow[StringTable.Get(103447)]),
                           cClientname = bllBase.String(tblRow[StringTable.Get(203136)]),
                           cBranchcode = bllBase.String(tblRow[StringTable.Get(131593)])
                       }).ToList();
            }
            finally
            {
            }
            return lstProductViewerSC;
        }
     /// <summary>
     /// Saves IPO allocation rows read from a caller file. The file is decompressed and
     /// deserialized into a getiopallocation list, written as schema-bearing XML under a new GUID
     /// name, and that path goes to the data-access save. An error in the response is raised as an
     /// exception; otherwise the message ErrorHelper extracted is returned.
     /// </summary>
     public string saveipoalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            DataTable dt = new DataTable();
            string msg = string.Empty;
            Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlFile));
            Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
            // The as cast gives null for any other payload type, and the DataTable conversion
            // below then receives null.
            List<Model.getiopallocation> lstBenDivAllocation = Serialization.Server.Deserialize(btUncompressed) as List<Model.getiopallocation>;
           
            dt = XmlFileWriter.ListToDataTable(lstBenDivAllocation);
            dt.TableName = StringTable.Get(219863);
            // The new file is written beside the download path with a fixed prefix and a GUID, so
            // the caller's file is left as it was.
            string txnewXmlFile = bllBase.getDownloadPath(string.Empty) + StringTable.Get(219884) + System.Guid.NewGuid();
            dt.WriteXml(txnewXmlFile, System.Data.XmlWriteMode.WriteSchema);
            string Response = new dalBeneficiarydivallocation(CurrUserObj).saveiopalloc(tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, txnewXmlFile, tdTransactiondt, tnMarketrate);

            // ErrorHelper decides from the response text whether it is an error and extracts the
            // message in both cases.
            if (ErrorHelper.HasError(Response, out msg))
            {
                throw new Exception(msg);
            }
            return msg;
        }

   /// <summary>
   /// Works out POA allocation rows, either per scrip from a scrip file or once for tcScripcode.
   /// The scrip file name travels in the CCATEGORY property of the first item of mListDpid; the
   /// other items are not read. The package holds the POA rows first and the scrip list with
   /// remarks second.
   /// </summary>
   public Model.clsZipFile GetPOADivAllocation(List<Model.BeneficiaryDivAllocationSC> mListDpid, string tcScripcode, DateTime tdRecorddate,double tnRatepershare,DateTime tdEnddate)
   {

       // Logged before the mode is chosen, so every call is recorded even when no rows come back.
       new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(193927), StringTable.Get(219911), 2785, StringTable.Get(11423), String.Empty, String.Empty, 0, true, 1);
       DataTable dt = new DataTable();

       DataTable dtScrip = new DataTable();
        List<Model.BeneficiaryDivAllocationSC> lstBenDivAllocation = new List<Model.BeneficiaryDivAllocationSC>();
        List<Model.ScripDataSC> lstScrip = new List<Model.ScripDataSC>();
        // Null, an empty list, or a blank CCATEGORY on the first item all select the single-scrip
        // branch, so the list may be null here without an exception.
        if (mListDpid != null && mListDpid.Count > 0 && !string.IsNullOrWhiteSpace(mListDpid[0].CCATEGORY))
       {
           // CCATEGORY is used as a file name and checked by GetDownloadFilePath on the next line.
           string tcScripXmlFile = mListDpid[0].CCATEGORY;
            Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcScripXmlFile));
            Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
            lstScrip = Serialization.Server.Deserialize(btUncompressed) as List<Model.ScripDataSC>;
            dt = XmlFileWriter.ListToDataTable(lstScrip);
            // A scrip file whose list is empty yields an empty result without falling back to the
            // single-scrip query.
            if (lstScrip.Count > 0)
            {
                foreach (var item in lstScrip)
                {
                    // Same lookup as the other per-scrip loops: ISIN and CALLOC select the scrip,
                    // and the first row gives its name and code.
                    dtScrip = new dalBonusallocation(CurrUserObj).Checkscrip(item.CISINCODE, item.CALLOC, "", false);

                    if (dtScrip.Rows.Count > 0)
                    {
                        item.CSCRIPNAME = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204140)]);
                        item.CSCRIPCODE = Convert.ToString(dtScrip.Rows[0][StringTable.Get(204161)]);
                        try
                        {
                            // Each scrip's valid-up-to date is used for both date arguments, and
                            // its ratio as the rate per share.
                            dt = new dalBeneficiarydivallocation(CurrUserObj).getPoaDivAllocation(item.CSCRIPCODE, item.tdValiduptodt, Convert.ToDouble(item.NSTARTRATIO), item.tdValiduptodt, false);

                            List<Model.BeneficiaryDivAllocationSC> lstScripAllocation = new List<Model.BeneficiaryDivAllocationSC>();
                            // Every row from this scrip is stamped with its own valid-up-to date
                            // as the record date.
                            lstScripAllocation = GetPoaAllocation(dt, Convert.ToDateTime(item.tdValiduptodt));
                            lstBenDivAllocation.AddRange(lstScripAllocation);
                            item.CREMARKS = StringTable.Get(200981);
                        }
                        catch (Exception ex)
                        {
                            item.CREMARKS = StringTable.Get(217171) + ex.Message.Substring(1);

                        }

                    }
                    else
                    {
                        item.CSCRIPCODE = item.CALLOC;
                        item.CREMARKS = StringTable.Get(217192);
                    }
                }
            }
       }
        else
        {
           
            // Single-scrip mode passes separate record and end dates and false for the last flag,
            // whereas GetDivAllocation passes the same date twice and true.
            dt = new dalBeneficiarydivallocation(CurrUserObj).getPoaDivAllocation(tcScripcode, tdRecorddate, tnRatepershare, tdEnddate, false);

            // A null or empty table leaves the list empty, so the package slot is still filled.
            if (dt != null && dt.Rows.Count > 0)
                lstBenDivAllocation = GetPoaAllocation(dt, tdRecorddate);
        }
        List<Model.ListContainer> list = new List<Model.ListContainer>();

        // Entry 0 is the POA allocation, entry 1 the scrip list, which stays empty in single-scrip
        // mode.
        list = Compressor.AddCollection(Compressor.ExeByte(lstBenDivAllocation, String.Empty),
                                   Compressor.ExeByte(lstScrip, String.Empty));
        return Compressor.Execute(list, true, false, String.Empty);
   }

   /// <summary>
   /// Saves POA allocation from an XML file path already written by the caller; this path is not
   /// checked against the download folder. False is always sent as the valid-up-to flag. An error
   /// response throws; otherwise the extracted message is returned.
   /// </summary>
   public string SavePOAallocation(string tcXmlfile, DateTime tdRecorddate)
   {
        string msg = string.Empty;
        string Response = new dalBeneficiarydivallocation(CurrUserObj).SavePOAAllocation(tcXmlfile, tdRecorddate,false);

        if (ErrorHelper.HasError(Response, out msg))
        {
            throw new Exception(msg);
        }
        return msg;
    }

   /// <summary>
   /// Maps POA rows; NHOLDINGQTY and NAMOUNTALLOCATE are read from different column names than in
   /// the beneficiary and pool layouts, and every row gets dRecordDate as tdValiduptodt.
   /// </summary>
   public List<Model.BeneficiaryDivAllocationSC> GetPoaAllocation(DataTable vDatatable,DateTime dRecordDate)
   {
       List<Model.BeneficiaryDivAllocationSC> lstPOADivAllocation = null;
       try
       {
           // The product code is optional and defaults to 0; every other column, ISIN included, is
           // required.
           lstPOADivAllocation = vDatatable.Rows.Cast<DataRow>()
              .Select(tblRow =>
                  new Model.BeneficiaryDivAllocationSC
                  {
                      CCLIENTCODE = bllBase.String(tblRow[StringTable.Get(31232)]),
                      CCLIENTNAME = bllBase.String(tblRow[StringTable.Get(31255)]),
                      CSCRIPCODE = bllBase.String(tblRow[StringTable.Get(204161)]),
                      CSCRIPNAME = bllBase.String(tblRow[StringTable.Get(204140)]),
                      CBENDPCODE = bllBase.String(tblRow[StringTable.Get(256925)]),
                      CBENDPID = bllBase.String(tblRow[StringTable.Get(256940)]),
                      CBRCODE = bllBase.String(tblRow[StringTable.Get(131578)]),
                      CFAMILY = bllBase.String(tblRow[StringTable.Get(257063)]),
                      CDEALER = bllBase.String(tblRow[StringTable.Get(1035598)]),
                      CTEAMLEADER = bllBase.String(tblRow[StringTable.Get(193513)]),
                      CINTRODUCER = bllBase.String(tblRow[StringTable.Get(193536)]),
                      CRELATIONSHIP = bllBase.String(tblRow[StringTable.Get(193567)]),
                      CSUBFAMILY = bllBase.String(tblRow[StringTable.Get(193492)]),
                      NHOLDINGQTY = bllBase.Int64(tblRow[StringTable.Get(211417)]),
                      NAMOUNTALLOCATE = bllBase.Double(tblRow[StringTable.Get(1115465)]),
                      NRATEPERSHARE = bllBase.Double(tblRow[StringTable.Get(1115417)]),
                      nProductcode = tblRow.Table.Columns.Contains(StringTable.Get(483689)) == false ? 0 : bllBase.Int32(tblRow[StringTable.Get(483689)]),
                      cIsincode = bllBase.String(tblRow[StringTable.Get(256556)]),
                      tdValiduptodt = dRecordDate
                  }).ToList();
       }
       finally
       {
       }
      
       return lstPOADivAllocation;
   }

   /// <summary>
   /// Saves POA allocation from a compressed serialized list in the download folder, with the
   /// valid-up-to flag chosen by the caller. Unlike SavePOAallocation, the data-access response is
   /// returned as is, without going through ErrorHelper, so the caller must check it for errors.
   /// </summary>
   public string SavePoaDivalloc(string tcXmlfile, DateTime tdRecorddate,bool blValiduptodt)
   {
       string msg = string.Empty;
       string poamsg = string.Empty;
       DataTable dtbeneforCollection = new DataTable();
       // Logged before the file is read, so a call with a bad file name is still recorded.
       new dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(193927), StringTable.Get(220083), 2785, StringTable.Get(11423), String.Empty, String.Empty, 0, true, 1);
       Byte[] btCompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
       Byte[] btUncompressed = Compressor.getUncompressByteArray(btCompressed);
       List<Model.BeneficiaryDivAllocationSC> lstpoaBenDivAllocation =Serialization.Server.Deserialize(btUncompressed) as List<Model.BeneficiaryDivAllocationSC>;
        // An empty list skips the save and returns the empty string msg started with.
        if (lstpoaBenDivAllocation.Count > 0)
        {
            try
            {
                dtbeneforCollection = XmlFileWriter.ListToDataTable(lstpoaBenDivAllocation);
                dtbeneforCollection.TableName = StringTable.Get(219592);
                string poaxmlFile = bllBase.getDownloadPath(string.Empty) + StringTable.Get(219613) + System.Guid.NewGuid();
                dtbeneforCollection.WriteXml(poaxmlFile, System.Data.XmlWriteMode.WriteSchema);
                // The XML path is newly created here with a GUID name, so it needs no
                // download-folder check.
                msg = new dalBeneficiarydivallocation(CurrUserObj).SavePOAAllocation(poaxmlFile, tdRecorddate,blValiduptodt);
            }
            catch (Exception ex)
            {
                // Any failure while writing or saving is rethrown as a new exception whose message
                // is the full text of the original, stack included.
                msg = Convert.ToString(ex);
                throw new Exception(msg);
            }
        }
        // Holds the raw data-access response when a save ran, otherwise the empty string.
        return msg;
   }
    }
}
