/*
 * Builds the data behind a query-format setup screen and packs each result into a Model.clsZipFile
 * through Compressor. GetQueryFIIConfMasterView logs access, reads role buttons and pulls a
 * DataSet from the data layer. It maps the header, details, lookup and exchange tables into model
 * lists and packs them in a fixed order. SearchQueryFIIClients writes the client-search SQL that
 * both the search screen and the family-wide update use. GetQueryFIIConfMasterUpdate may first
 * turn an uploaded compressed file into a text file, then calls the data-layer update once or once
 * per matching client. Every query and data-layer object takes CurrUserObj, whose FirmNumber is
 * put in front of table names in the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    /// <summary>
    /// Business-layer class for the query-format configuration; every instance works for one user,
    /// given at construction, and passes that user to each data-layer object it creates.
    /// </summary>
    public class bllQueryFIIConfDetails : BllDisposable
    {
        /// <summary>
        /// Set the Currnt User Id from UserSession
        /// </summary>
        #region Private Instance Variable

        private Model.modUser CurrUserObj { get; set; }

        #endregion

        #region Instance Cunstructor

        /// <summary>
        /// Keeps the caller's user object; every later call uses it for data-layer access and for
        /// the FirmNumber prefix.
        /// </summary>
        public bllQueryFIIConfDetails(Model.modUser vCurrUserObj)
        {
            // Stored as given; a null user only fails later, when a method reads FirmNumber or
            // hands the user on.
            CurrUserObj = vCurrUserObj;
        }


        #endregion
        //==================================================================
        #region "FIIConf"

        /// <summary>
        /// QueryFIIConfMasterView.
        /// </summary>
        public Model.clsZipFile GetQueryFIIConfMasterView(int? vRecordnumber, bool AllRecords, out int vCount, Boolean SearchRecord,
            string lcOownCode, string lcSegment, int lnFormatNumber, string tcOptionType, out string[] RoleButton)
        {
            // The option name logged for history is the fixed prefix plus the option type, so
            // tcOptionType "X" logs "QUERY FORMAT -X".
            var optionname = "QUERY FORMAT -" + tcOptionType;
            var optionkey = "019";
            var opnopid = 1619;
            // Access is recorded before any data is read, so the history entry is written even if
            // the later query throws.
            new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(optionkey, optionname, opnopid, "Access", string.Empty, string.Empty, 0, true, 1);

            // The out parameter must be assigned on every path; the RolesCheck result on the next
            // line replaces this null.
            RoleButton = null;
            // The three role codes are passed as they stand, and the array that comes back goes
            // straight to the caller as RoleButton.
            RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("019AA", "019DE", "019EA");
            // vCount is first filled by the data layer; the five-table case below may replace it.
            DataSet vResult = new DAL.dalQueryFIIConfDetails(this.CurrUserObj).GetQueryFIIConfMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, lcSegment, lnFormatNumber);

            // A five-table result carries a count table at index 1, and its first cell becomes
            // vCount; that table must have at least one row, or Rows[0] throws.
            if (vResult.Tables.Count == 5)
            {
                vCount = Convert.ToInt32(vResult.Tables[1].Rows[0][0]);
            }

            // The three lists other than the header stay null unless the result has exactly four
            // or five tables.
            List<Model.GetQueryFIIConfHeaderSC> lstobjHeader = null;
            List<Model.GetQueryFIIConfDetailsSC> lstobjDetails = null;
            List<Model.GetFIILookUpSC> lstobjLookup = null;
            List<Model.GetFIIExchangeSC> lstobjExchange = null;

            // The header always comes from table 0, whatever the table count.
            lstobjHeader = LoadByDataRow(vResult.Tables[0]);
            // Five-table layout: 0 header, 1 count, 2 lookup, 3 exchange, 4 details.
            if (vResult.Tables.Count == 5)
            {
                lstobjDetails = LoadByDataRow2(vResult.Tables[4]);
                lstobjLookup = LoadByDataRow3(vResult.Tables[2]);
                lstobjExchange = LoadByDataRow4(vResult.Tables[3]);
            }
            else if (vResult.Tables.Count == 4)
            {
                // Four-table layout has no count table, so each later table moves down one index:
                // 1 lookup, 2 exchange, 3 details.
                lstobjDetails = LoadByDataRow2(vResult.Tables[3]);
                lstobjLookup = LoadByDataRow3(vResult.Tables[1]);
                lstobjExchange = LoadByDataRow4(vResult.Tables[2]);
            }

            List<Model.ListContainer> collection = new List<Model.ListContainer>();
            // The packing order is header, details, lookup, exchange; whoever unpacks the result
            // must read the lists in this same order, and it differs from the order of the tables.
            collection = Compressor.AddCollection(
                Compressor.ExeByte<List<Model.GetQueryFIIConfHeaderSC>>(lstobjHeader),
                 Compressor.ExeByte<List<Model.GetQueryFIIConfDetailsSC>>(lstobjDetails),
                Compressor.ExeByte<List<Model.GetFIILookUpSC>>(lstobjLookup),
            Compressor.ExeByte<List<Model.GetFIIExchangeSC>>(lstobjExchange));
            // Wraps the list of containers into the clsZipFile returned to the caller.
            return Compressor.Execute<List<Model.ListContainer>>(collection);
        }

        /// <summary>
        /// LoadByDataRow Header Table "Table0".
        /// </summary>
        private static List<Model.GetQueryFIIConfHeaderSC> LoadByDataRow(DataTable bsObj)
        {
            // No catch is present, so any exception from reading a row, such as a missing column,
            // reaches GetQueryFIIConfMasterView unchanged.
            try
            {
                // One header object per row, with every column read by its exact name; the DataRow
                // string indexer throws ArgumentException when a name is not in the table, so
                // these names must match the result set as written.
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetQueryFIIConfHeaderSC
                                {
                                    CCLIENTCODE = bllBase.String(o["Cclientcode"], true),
                                    OOWNCODE = bllBase.String(o["Oowncode"], true),
                                    FIBSACCT = bllBase.String(o["Fibsacct"], true),
                                    CTERMCODE = bllBase.String(o["Ctermcode"], true),
                                    BRCODE = bllBase.String(o["Brcode"], true),
                                    CFAMILY = BLLConverter.GetString(o, "Cfamily"),
                                    CSEGMENT = bllBase.String(o["Csegment"], true),
                                    NFORMATNUMBER = bllBase.Int32(o["Nformatnumber"]),
                                    CBUYDEFAULT = bllBase.String(o["Cbuydefault"], true),
                                    CSELLDEFAULT = bllBase.String(o["Csellefault"], true),
                                    CBUYDEFAULT1 = bllBase.String(o["Cbuydefault1"], true),
                                    CSELLDEFAULT1 = bllBase.String(o["Csellefault1"], true),
                                    CSQUAREOFFBUYDEFAULT = bllBase.String(o["Csquareoffbuydefault"], true),
                                    CSQUAREOFFSELLDEFAULT = bllBase.String(o["Csquareoffselldefault"], true),
                                    CHEADER1 = bllBase.String(o["Cheader1"], true),
                                    CHEADER2 = bllBase.String(o["Cheader2"], true),
                                    CHEADER3 = bllBase.String(o["Cheader3"], true),
                                    CHEADER4 = bllBase.String(o["Cheader4"], true),
                                    CHEADER5 = bllBase.String(o["Cheader5"], true),
                                    CHEADER6 = bllBase.String(o["Cheader6"], true),
                                    CHEADER7 = bllBase.String(o["Cheader7"], true),
                                    CHEADER8 = bllBase.String(o["Cheader8"], true),
                                    CHEADER9 = bllBase.String(o["Cheader9"], true),
                                    CHEADER10 = bllBase.String(o["Cheader10"], true),
                                    CHEADER11 = bllBase.String(o["Cheader11"], true),
                                    CHEADER12 = bllBase.String(o["Cheader12"], true),
                                    CHEADER13 = bllBase.String(o["Cheader13"], true),
                                    CFOOTER1 = bllBase.String(o["Cfooter1"], true),
                                    CFOOTER2 = bllBase.String(o["Cfooter2"], true),
                                    CFOOTER3 = bllBase.String(o["Cfooter3"], true),
                                    CFOOTER4 = bllBase.String(o["Cfooter4"], true),
                                    CFOOTER5 = bllBase.String(o["Cfooter5"], true),
                                    CFOOTER6 = bllBase.String(o["Cfooter6"], true),
                                    CFOOTER7 = bllBase.String(o["Cfooter7"], true),
                                    CFOOTER8 = bllBase.String(o["Cfooter8"], true),
                                    CFOOTER9 = bllBase.String(o["Cfooter9"], true),
                                    CFOOTER10 = bllBase.String(o["Cfooter10"], true),
                                    CFOOTER11 = bllBase.String(o["Cfooter11"], true),
                                    CFOOTER12 = bllBase.String(o["Cfooter12"], true),
                                    CFOOTER13 = bllBase.String(o["Cfooter13"], true),
                                    CEXCHPREFIXVALUE = bllBase.String(o["CEXCHPREFIXVALUE"], true),
                                    CEXCHSUFIXVALUE = bllBase.String(o["CEXCHSUFIXVALUE"], true),
                                    CEXCHPREFIXVALUE1 = bllBase.String(o["CEXCHPREFIXVALUE1"], true),
                                    CEXCHSUFIXVALUE1 = bllBase.String(o["CEXCHSUFIXVALUE1"], true),
                                    CFILETYPE = bllBase.String(o["Cfiletype"], true),
                                    CBUYSELLSEPERATE = bllBase.String(o["Cbuysellseperate"], true),
                                    CTRADEWISEDETAILS = bllBase.String(o["Ctradewisedetails"], true),
                                    CGROUPBYTOTAL = bllBase.String(o["Cgroupbytotal"], true),
                                    CVERTICALCONTRACT = bllBase.String(o["Cverticalcontract"], true),
                                    CFILESEPRATOR = bllBase.String(o["Cfileseparator"], true),
                                    CFILENAMEING = bllBase.String(o["Cfilenaming"], true),
                                    CEMAILID = bllBase.String(o["Cemailid"], true),
                                    CSUBJECT = bllBase.String(o["Csubject"], true),
                                    CEMAILBODY = bllBase.String(o["Cemailbody"], true),
                                    CEXCHANGECASE = bllBase.String(o["Cexchangecase"], true),
                                    CSHOWHEADER = bllBase.String(o["Cshowheader"], true),
                                    NRECORDNO = bllBase.Int32(o["Nrecordno"])
                                }).ToList();

            }
            finally
            {

            }
        }

        /// <summary>
        /// LoadByDataRow Details Table.
        /// </summary>
        private static List<Model.GetQueryFIIConfDetailsSC> LoadByDataRow2(DataTable bsObj)
        {
            // Exceptions from the mapping pass straight through to the caller.
            try
            {
                // Maps each detail row. CRETRIVEFIELD joins two columns with no separator, so "A"
                // and "B" give "AB".
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetQueryFIIConfDetailsSC
                                {
                                    CFIELDNAME = bllBase.String(o["Cfieldname"], true),
                                    NORDERNUMBER = bllBase.Int32(o["Nordernumber"]),
                                    CHEADERVALUE = bllBase.String(o["Cheadervalue"], true),
                                    CPREFIXVALUE = bllBase.String(o["Cprefixvalue"], true),
                                    CSUFFIXVALUE = bllBase.String(o["Csuffixvalue"], true),
                                    CFORMATVALUE = bllBase.String(o["Cformatvalue"], true),
                                    CRETRIVEFIELD = bllBase.String(o["Cretrivefield"], true) + bllBase.String(o["CFIXTEDRATEVAL"], true),
                                    CGROUPFIELDNAME = bllBase.String(o["Cgroupfieldname"], true),
                                    NEXCELCOLUMN = bllBase.Int32(o["NEXCELCOLUMN"])
                                }).ToList();

            }
            finally
            {

            }
        }
        /// <summary>
        /// LoadByDataRow LookUp Table.
        /// </summary>
        private static List<Model.GetFIILookUpSC> LoadByDataRow3(DataTable bsObj)
        {
            // Exceptions from the mapping pass straight through to the caller.
            try
            {
                // Maps each lookup row, turning 22 numbered cash columns and 22 numbered FO
                // columns into one comma-joined string each.
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetFIILookUpSC
                                {
                                    CSELECTION = bllBase.String(o["CSELECTION"], true),

                                    CCASHFIELDVALUE = bllBase.String(o["CASHFIELDVALUE1"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE2"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE3"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE4"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE5"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE6"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE7"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE8"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE9"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE10"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE11"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE12"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE13"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE14"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE15"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE16"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE17"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE18"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE19"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE20"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE21"], true) + "," +
                                                        bllBase.String(o["CASHFIELDVALUE22"], true),

                                    CCASHGROUP = bllBase.String(o["CGROUPCASHFIELD"], true),

                                    CFOFIELDVALUE = bllBase.String(o["FOFIELDVALUE1"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE2"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE3"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE4"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE5"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE6"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE7"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE8"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE9"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE10"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE11"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE12"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE13"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE14"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE15"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE16"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE17"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE18"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE19"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE20"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE21"], true) + "," +
                                                        bllBase.String(o["FOFIELDVALUE22"], true),

                                    CFOGROUP = bllBase.String(o["CGROUPFOFIELD"], true)
                                }
                                ).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// LoadByDataRow Exchange Table.
        /// </summary>
        private static List<Model.GetFIIExchangeSC> LoadByDataRow4(DataTable bsObj)
        {
            // Exceptions from the mapping pass straight through to the caller.
            try
            {
                // Only code, prefix and suffix are filled here; the "1" prefix and suffix
                // properties that LoadByDataRow8 fills are not set by this loader.
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetFIIExchangeSC
                                {

                                    CCODE = bllBase.String(o["Ccode"], true),
                                    CPREFIXVALUE = bllBase.String(o["CPREFIXVALUE"], true),
                                    CSUFFIXVALUE = bllBase.String(o["CSUFFIXVALUE"], true)
                                }
                                ).ToList();
            }
            finally
            {

            }
        }
        /// <summary>
        /// Returns the fixed relative folder text "Format/"; nothing here reads configuration or
        /// the user.
        /// </summary>
        public string DirPath()
        {
            try
            {
                var res = "Format/";
                return res;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

        /// <summary>
        /// DirPath
        /// </summary>
        /// <param name="vresult"></param>
        private Model.GetDirPath GetDirPath(DataTable vresult)
        {
            // Returns the per-user directory settings from bllCommon.filedirectory; the DataTable
            // argument is not read.
            try
            {
                Model.GetDirPath vGetDirPathSC = BLL.bllCommon.filedirectory(CurrUserObj);
                return vGetDirPathSC;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Runs the client search, maps the rows with LoadByDataRow5 and packs that one list into a
        /// clsZipFile.
        /// </summary>
        public Model.clsZipFile SearchQueryFIIConfMaster(string lcSearchstring, string lcSubString)
        {

            DataTable dtClient = SearchQueryFIIClients(lcSearchstring, lcSubString);
            // LoadByDataRow5 reads its columns by name, so the search table must hold every column
            // it asks for.
            List<Model.GetQueryFIIClientSC> lstobjClient = LoadByDataRow5(dtClient);
            List<Model.ListContainer> collection = new List<Model.ListContainer>();
            collection = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetQueryFIIClientSC>>(lstobjClient));
            return Compressor.Execute<List<Model.ListContainer>>(collection);
        }

        /// <summary>
        /// SearchQueryFIIConfClients
        /// </summary>
        /// <param name="lcSearchstring"></param>
        /// <returns></returns>        
        private DataTable SearchQueryFIIClients(string lcSearchstring, string lcSubString)
        {
            // Builds the SQL text as one string; the branch depends on whether lcSearchstring
            // equals "QueryFIIConf" exactly.
            string lcSubQuery = "";

            // This branch returns only distinct ccode values, keeps only rows with ctype 'TERM',
            // and is the one GetQueryFIIConfMasterUpdate uses for family searches.
            if (lcSearchstring == "QueryFIIConf")
            {
                lcSubQuery += " Select distinct a.ccode from trn003 as a,";
                // FirmNumber sits in front of the fiiconf table name, so each firm queries its own
                // fiiconf.
                lcSubQuery = lcSubQuery + " " + CurrUserObj.FirmNumber + ".fiiconf as b";
                lcSubQuery += " where a.ccode=b.cclientcode and a.csegment=b.csegment and a.ctype='TERM' and ((a.cfirm='1' and a.csegment='C') or a.cfirm='0') and hide='0'  and defunct='0' ";
                lcSubQuery += " and ";
                // The operator filter text goes after the literal " and ", and lcSubString comes
                // after the filter, so a caller's lcSubString must open with its own connector
                // such as " And ".
                lcSubQuery += new DAL.dalDealerMaster(CurrUserObj).Loginoperatorfilter("019AA", "QUERY FORMAT", 1, true);
                lcSubQuery += lcSubString;
                lcSubQuery += " order by ccode ";
            }
            else
            {
                // Other searches first remove the exact, case-sensitive text "and hide='0'" from
                // the caller's condition; any other spelling stays in. The base condition below
                // already contains hide='0'.
                lcSubString = lcSubString.Replace("and hide='0'", "");
                // Also returns a display name made of code, two spaces, a tilde and the name; code
                // "A1" with name "Foo" gives "A1  ~Foo".
                lcSubQuery += " Select distinct a.ccode,(ccode+'  ~'+ cname) as cname from trn003 as a,";
                lcSubQuery = lcSubQuery + " " + CurrUserObj.FirmNumber + ".fiiconf as b";
                lcSubQuery += " where a.ccode=b.cclientcode and a.csegment=b.csegment and ((a.Cfirm='1' and a.Csegment='C') or a.Cfirm='0') and hide='0' and defunct='0' ";
                // In this branch the caller's condition comes first and the operator filter
                // follows after " and ", the reverse of the order in the first branch.
                lcSubQuery = lcSubQuery + lcSubString + " and ";
                lcSubQuery += new DAL.dalDealerMaster(CurrUserObj).Loginoperatorfilter("019AA", "QUERY FORMAT", 1, true);
                lcSubQuery += " order by ccode ";
            }

            // The finished text runs through LD_DataTable with the current user; results are
            // sorted by ccode in both branches.
            return new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcSubQuery, true);
        }


        //============================ QUERYFIICLIENTS ==========


        /// <summary>
        /// SearchQueryFIIClients load data
        /// </summary>
        private static List<Model.GetQueryFIIClientSC> LoadByDataRow5(DataTable bsObj)
        {
            // Exceptions from the mapping pass straight through to SearchQueryFIIConfMaster.
            try
            {
                // Maps one client object per row; the segment column becomes SEGMENT and the
                // format number goes through bllBase.Int32.
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetQueryFIIClientSC
                                {
                                    OOWNCODE = bllBase.String(o["Oowncode"], true),
                                    FIBSACCT = bllBase.String(o["Fibsacct"], true),
                                    CTERMCODE = bllBase.String(o["Ctermcode"], true),
                                    BRCODE = bllBase.String(o["BrCode"], true),
                                    SEGMENT = bllBase.String(o["Csegment"], true),
                                    NFORMATNUMBER = bllBase.Int32(o["NFORMATNUMBER"]),
                                }).ToList();
            }
            finally { }
        }
        //================================ UPDATE ======================

        public String GetQueryFIIConfMasterUpdate(Model.QueryFIIConfDetailsParam vQueryFIIConfParam, string filePath, string fileName, string UserAction)
        {
            // Both the uploaded file that is read and the new text file that is written sit in
            // this download folder.
            string downloadPath = bllBase.getDownloadPath(); // DownloadFile Path

            string newFileName = string.Empty;

            // The directory settings go to the data layer as a whole object, and their DirPath is
            // also stored on the parameter object.
            Model.GetDirPath vGetDirPathSC = BLL.bllCommon.filedirectory(CurrUserObj);

            string strDirPath = vGetDirPathSC.DirPath;

            // Changes the caller's parameter object in place, so the caller will see
            // icfiledirectory set after the call.
            vQueryFIIConfParam.icfiledirectory = strDirPath;


            // For any action other than "Modify", the uploaded file is read, decompressed,
            // deserialized to a string and saved as a new text file. For "Modify", newFileName
            // stays empty and goes to the data layer that way.
            if (UserAction != "Modify")
            {
                byte[] readbyteArr = Compressor.ConvertFileToByteArr(downloadPath + fileName);
                byte[] unCompressByteNewArr = Compressor.getUncompressByteArray(readbyteArr);
                // The "as string" cast gives null when the deserialized object is not a string;
                // WriteLine(null) then writes only a line break.
                string NusingUnCompressed = Serialization.Server.Deserialize(unCompressByteNewArr) as string;

                // The new name is whatever bllBase.getFileName returns, with ".txt" added.
                newFileName = bllBase.getFileName() + ".txt";
                // The second argument true opens the file in append mode, and the using block
                // flushes and closes it before the data layer reads it.
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(downloadPath + newFileName, true))
                {
                    file.WriteLine(NusingUnCompressed);
                }

            }
            string vresult = "";

            // When a family code is given, the update runs for every client that search finds in
            // that family, not just for the client on the parameter object.
            if (!string.IsNullOrWhiteSpace(vQueryFIIConfParam.icFamilyCode))
            {
                string clientoptionType = "QueryFIIConf";
                // Single quotes in the family code are doubled so the literal stays closed; O'Neil
                // becomes O''Neil. The text opens with " And " because SearchQueryFIIClients adds
                // it straight after the operator filter.
                string subString = " And a.ccode in (Select ccode from Trn003 Where csegment='C' and cfirm='1' and hide='0' and Cfamily='" + vQueryFIIConfParam.icFamilyCode.Replace("'", "''") + "')";
                // Uses the "QueryFIIConf" search branch, so only distinct TERM clients that
                // already have fiiconf rows and pass the operator filter are updated.
                var dt = SearchQueryFIIClients(clientoptionType, subString);
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // The same parameter object is reused, and only the client code changes
                        // between calls; after the loop it still holds the last client's code.
                        vQueryFIIConfParam.icclientcode = dr[0].ToString();
                        // vresult is overwritten on each pass, so only the last client's result
                        // reaches the error check below.
                        vresult = new DAL.dalQueryFIIConfDetails(this.CurrUserObj).GetQueryFIIConfUpdate(vQueryFIIConfParam, downloadPath, newFileName, vGetDirPathSC, UserAction);
                    }

                }
                else
                {
                    // A family with no matching clients is reported as an exception, not as an
                    // empty result.
                    throw new Exception("Matching Clients Not Found !");
                }
            }
            else
            {
                // Without a family code, one update runs with the client code already on the
                // parameter object.
                vresult = new DAL.dalQueryFIIConfDetails(this.CurrUserObj).GetQueryFIIConfUpdate(vQueryFIIConfParam, downloadPath, newFileName, vGetDirPathSC, UserAction);
            }
            string lcResult = string.Empty;
            // The exact success text skips HasError because of the short-circuit, so lcResult
            // stays empty. Any other text is passed to HasError, and when it reports an error, the
            // message it extracted is thrown.
            if (vresult != "Record updated successfully." && DAL.ErrorHelper.HasError(vresult, out lcResult) == true)
            {


                throw new Exception(lcResult);
            }


            // Returns an empty string after the exact success text; otherwise it returns whatever
            // HasError put in lcResult.
            return lcResult;
        }
        public Model.clsZipFile GetQueryFIICheckGet_Details(
            string tcClientCode, string tcSegment, int tnFormatNumber, string tcUserState, out int tnNextFormatNo)
        {

            // Defaults to 1, which stays when the state is neither "New" nor "Copy" or when no
            // format rows exist for the client and segment.
            tnNextFormatNo = 1;
            string sqlComm = string.Empty;
            DataTable dtCombo = new DataTable();
            string whereCondition = string.Empty;
            string whereCondition1 = string.Empty;
            string whereCondition2 = string.Empty;
            // Null becomes empty, and quotes are doubled before the values go into the SQL
            // literals.
            string lcClientCode = (tcClientCode ?? string.Empty).Replace("'", "''");
            string lcSegment = (tcSegment ?? string.Empty).Replace("'", "''");



            // "Edit" lists the client's format numbers for the segment, highest first.
            if (tcUserState == "Edit")
            {
                whereCondition = " and a.cclientcode ='" + lcClientCode + "'";
                whereCondition1 = " and a.Csegment ='" + lcSegment + "'";
                sqlComm = "select a.NFormatNumber from " + CurrUserObj.FirmNumber + ".FIICONF as a where 1=1 ";
                sqlComm = sqlComm + whereCondition + " " + whereCondition1 + " ";
                sqlComm += " order by a.NFormatNumber desc";
            }
            else if (tcUserState == "Type")
            {
                whereCondition = " and a.cclientcode ='" + lcClientCode + "'";
                whereCondition1 = " and a.Csegment ='" + lcSegment + "'";

                whereCondition2 = " and a.NFormatNumber =" + tnFormatNumber.ToString() + " ";
                sqlComm = "select a.CClientCode from " + CurrUserObj.FirmNumber + ".FIICONF as a where 1=1 ";
                sqlComm = sqlComm + whereCondition + whereCondition1 + whereCondition2 + " ";
                sqlComm += " order by a.CClientCode";

            }
            else if (tcUserState == "Existing")
            {
                whereCondition = " and a.cclientcode ='" + lcClientCode + "'";
                whereCondition1 = " and a.Csegment ='" + lcSegment + "'";

                whereCondition2 = " and a.NFormatNumber =" + tnFormatNumber.ToString() + " ";
                sqlComm = "select a.CClientCode from " + CurrUserObj.FirmNumber + ".FIICONF as a where 1=1 ";
                sqlComm = sqlComm + whereCondition + whereCondition1 + whereCondition2 + " ";
                sqlComm += " order by a.CClientCode";

            }
            else if (tcUserState == "Detail")
            {
                // "Detail" filters on client code only, not on segment, and joins trn003 to
                // FIICONF on code and segment to get name, term code and branch.
                whereCondition = " and b.cclientcode ='" + lcClientCode + "'";
                sqlComm = "select distinct a.ccode as CClientCode,a.cname as Cname,a.ctermcode as Ctermcode,a.brcode as BrCode";
                sqlComm += " from trn003 as a";
                sqlComm = sqlComm + " inner join " + CurrUserObj.FirmNumber + ".FIICONF as b";
                sqlComm = sqlComm + " ON a.ccode=b.cclientcode and a.csegment=b.csegment where 1=1" + whereCondition + " order by a.ccode";
            }
            else if (tcUserState == "New")
            {
                // "New" first reads the format numbers highest first and takes the top one plus
                // one; rows 3, 2, 1 give 4.
                whereCondition = " and a.cclientcode ='" + lcClientCode + "'";
                whereCondition1 = " and a.Csegment ='" + lcSegment + "'";

                sqlComm = "select a.NFormatNumber from " + CurrUserObj.FirmNumber + ".FIICONF as a where 1=1 ";
                sqlComm = sqlComm + whereCondition + " " + whereCondition1 + " ";
                sqlComm += " order by a.NFormatNumber desc";
                dtCombo = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(sqlComm, true);

                if (dtCombo != null && dtCombo.Rows.Count > 0)
                    tnNextFormatNo = Convert.ToInt32(dtCombo.Rows[0]["NFormatNumber"]) + 1;


                // Uses tcSegment, not lcSegment, so a null or empty segment makes Substring throw
                // here. Only the first character is kept; "CM" becomes "C".
                whereCondition1 = " and csegment ='" + tcSegment.Substring(0, 1).Replace("'", "''") + "'";

                sqlComm = "select Ccode";
                // The second query for "New" reads only Ccode from Exchange, and it replaces
                // sqlComm before the shared execution below.
                sqlComm = sqlComm + " from " + CurrUserObj.FirmNumber + ".Exchange where 1=1 " + whereCondition1 + " ";
            }
            else if (tcUserState == "Copy")
            {
                // "Copy" works out the next format number the same way as "New".
                whereCondition = " and a.cclientcode ='" + lcClientCode + "'";
                whereCondition1 = " and a.Csegment ='" + lcSegment + "'";

                sqlComm = "select a.NFormatNumber from " + CurrUserObj.FirmNumber + ".FIICONF as a where 1=1 ";
                sqlComm = sqlComm + whereCondition + " " + whereCondition1 + " ";
                sqlComm += " order by a.NFormatNumber desc";
                dtCombo = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(sqlComm, true);

                if (dtCombo != null && dtCombo.Rows.Count > 0)
                    tnNextFormatNo = Convert.ToInt32(dtCombo.Rows[0]["NFormatNumber"]) + 1;


                whereCondition1 = " and csegment ='" + tcSegment.Substring(0, 1).Replace("'", "''") + "'";

                // Unlike "New", this query also returns the two sets of prefix and suffix values,
                // so a copied format can carry them.
                sqlComm = "select Ccode,Cprefixvalue,Csuffixvalue,Cprefixvalue1,Csuffixvalue1";
                sqlComm = sqlComm + " from " + CurrUserObj.FirmNumber + ".Exchange where 1=1 " + whereCondition1 + " ";

            }

            // Runs the text each branch left in sqlComm; for a state that matches no branch,
            // sqlComm is still the empty string when it is passed here.
            dtCombo = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(sqlComm, true);

            List<Model.ListContainer> list = new List<Model.ListContainer>();

            // The mapper must match the columns the branch selected; "New" and "Copy" share
            // LoadByDataRow8 even though "New" selects only Ccode.
            if (tcUserState == "New" || tcUserState == "Copy")
            {
                List<Model.GetFIIExchangeSC> LstTemp3 = LoadByDataRow8(dtCombo);
                list = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetFIIExchangeSC>>(LstTemp3));
            }
            else if (tcUserState == "Detail")
            {
                List<Model.tblQueryFormatClient> lstTemp = LoadByDataRow9(dtCombo);
                list = Compressor.AddCollection(Compressor.ExeByte<List<Model.tblQueryFormatClient>>(lstTemp));
            }
            else if (tcUserState == "Edit")
            {
                // Format numbers are mapped through bllBase.Double for the format-number list.
                List<Model.tblQueryFormatNo> lstTemp = LoadByDataRow6(dtCombo);
                list = Compressor.AddCollection(Compressor.ExeByte<List<Model.tblQueryFormatNo>>(lstTemp));
            }
            else if (tcUserState == "Type")
            {
                // "Type" and "Existing" share LoadByDataRow7, which reads only the client code.
                List<Model.tblQueryFormatClient> lstTemp = LoadByDataRow7(dtCombo);
                list = Compressor.AddCollection(Compressor.ExeByte<List<Model.tblQueryFormatClient>>(lstTemp));
            }
            else if (tcUserState == "Existing")
            {
                List<Model.tblQueryFormatClient> lstTemp = LoadByDataRow7(dtCombo);
                list = Compressor.AddCollection(Compressor.ExeByte<List<Model.tblQueryFormatClient>>(lstTemp));
            }
            // An unknown state leaves the list empty, so an empty collection is packed and
            // returned.
            return Compressor.Execute<List<Model.ListContainer>>(list); ;

        }

        /// <summary>
        /// Reads all five exchange columns through BLLConverter.GetString, which takes the row and
        /// the column name.
        /// </summary>
        private static List<Model.GetFIIExchangeSC> LoadByDataRow8(DataTable bsObj)
        {
            try
            {
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.GetFIIExchangeSC
                                {
                                    CCODE = BLLConverter.GetString(o, "CCODE"),
                                    CPREFIXVALUE = BLLConverter.GetString(o, "CPREFIXVALUE"),
                                    CSUFFIXVALUE = BLLConverter.GetString(o, "CSUFFIXVALUE"),
                                    CPREFIXVALUE1 = BLLConverter.GetString(o, "CPREFIXVALUE1"),
                                    CSUFFIXVALUE1 = BLLConverter.GetString(o, "CSUFFIXVALUE1")
                                }
                                ).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// One format-number object per row, read from NFormatNumber.
        /// </summary>
        private static List<Model.tblQueryFormatNo> LoadByDataRow6(DataTable bsObj)
        {
            try
            {
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.tblQueryFormatNo
                                {
                                    FormatNo = bllBase.Double(o["NFormatNumber"])
                                }
                                ).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// One client object per row, holding only CClientCode.
        /// </summary>
        private static List<Model.tblQueryFormatClient> LoadByDataRow7(DataTable bsObj)
        {
            try
            {
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.tblQueryFormatClient
                                {
                                    ClientCode = bllBase.String(o["CClientCode"], true)
                                }
                                ).ToList();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Maps the columns that the "Detail" query names with aliases: CClientCode, Cname,
        /// Ctermcode and BrCode.
        /// </summary>
        private static List<Model.tblQueryFormatClient> LoadByDataRow9(DataTable bsObj)
        {
            try
            {
                return bsObj.Rows.Cast<DataRow>().Select(o =>
                                new Model.tblQueryFormatClient
                                {
                                    ClientCode = bllBase.String(o["CClientCode"], true),
                                    ClientName = bllBase.String(o["Cname"], true),
                                    TermCode = bllBase.String(o["Ctermcode"], true),
                                    BrCode = bllBase.String(o["BrCode"], true)
                                }
                                ).ToList();
            }
            finally
            {

            }
        }
    }
}
