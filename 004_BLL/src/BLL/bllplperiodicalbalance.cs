/*
 * Builds downloadable profit-and-loss, balance-sheet and schedule reports from rows returned by
 * the data-access layer. getProfitloss, getBalanceSheet and getSchedule follow the same path. Each
 * creates a data-access object in the shared ObjDALPL field and fetches a DataTable. It then
 * either writes the rows as an Excel-bound XML file and zips it, or saves a schema-bearing XML
 * copy to the download folder and returns the rows as typed lists packed by Compressor. The static
 * Fill methods turn rows into model objects. getDosProfitloss chooses a query by option type,
 * builds a filter caption and sends the rows to one of two print classes, whose output file is
 * zipped. Every public call replaces ObjDALPL at its start and disposes it in its finally block.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;


#pragma warning disable 1591

namespace BLL
{
    /// <summary>
    /// Report builder for a single user. It derives from BllDisposable and uses that base's
    /// DisposeGenericList, along with DisposeDataTable, to release tables and lists once each call
    /// ends.
    /// </summary>
    public class BLLPLPeriodicalBalance : BllDisposable
    {
        /// <summary>
        /// Data-access object for the call in progress. It is null between calls. Each public
        /// method assigns a new instance before querying, and DisposeDals disposes it and sets it
        /// back to null.
        /// </summary>
        DAL.dalPLPeriodicalBalance ObjDALPL = null;

        /// <summary>
        /// Backing field for CurrUserObj, set once by the constructor.
        /// </summary>
        private Model.modUser _currUserObj;
        /// <summary>
        /// The user passed here goes to every data-access object and print object created later.
        /// getDosProfitloss also reads its FinancialYear and CompanyName for report headers.
        /// </summary>
        public BLLPLPeriodicalBalance(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Private wrapper over _currUserObj, so callers outside the class cannot swap the user
        /// after construction.
        /// </summary>
        Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        /// <summary>
        /// Keeps only the final name segment of the caller's file name, so any directory part is
        /// dropped: "C:\out\rep1" gives "rep1". A null, empty or whitespace name falls back to
        /// bllBase.getFileName(). So does a name whose final segment is blank, such as "reports\",
        /// because Path.GetFileName returns an empty string for it. Callers append ".TXT" to the
        /// result.
        /// </summary>
        private static string GetOutputFileName(string tcfilename)
        {
            // The first whitespace check is needed before calling Path.GetFileName. The second
            // check catches a path that ends in a separator.
            string lcName = string.IsNullOrWhiteSpace(tcfilename) ? null : Path.GetFileName(tcfilename);
            return string.IsNullOrWhiteSpace(lcName) ? bllBase.getFileName() : lcName;
        }
        #region DISPOSE
        /// <summary>
        /// Safe to call more than once. After the first call the field is null and the null check
        /// skips Dispose. Each public method calls this from its finally block.
        /// </summary>
        private void DisposeDals()
        {
            if (ObjDALPL != null)
                ObjDALPL.Dispose();
            // Clearing the field keeps a later call from disposing an object that is already
            // disposed.
            ObjDALPL = null;
        }
        #endregion

        /// <summary>
        /// Returns the profit-and-loss result as a zip. The out parameter names the file that was
        /// written. On the Excel path it is a bare GUID with no extension. Otherwise it is
        /// "Bulk_profitlossData" plus a GUID plus ".xml", written to the download folder.
        /// tcMainstring must not be null, because Split is called on it before any query runs.
        /// </summary>
        public clsZipFile getProfitloss(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate,
           string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
           string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, string PreFinancialYear, out string tcXMLFileName)
        {
            // A new data-access object on every call. The finally block disposes it on every exit,
            // including the early Excel return and exceptions.
            ObjDALPL = new DAL.dalPLPeriodicalBalance(CurrUserObj);
            DataTable loDataTable = new DataTable();

            // Only one of these two lists is ever filled, chosen by the angle check below. The
            // other stays null when the finally block disposes both.
            List<PLPeriodicalBalanceSC> loPLCSs = null;
            List<PLMonthPeriodicalBalanceSC> loPLMonthCSs = null;
            List<ListContainer> lstContainer = new List<ListContainer>();
            try
            {
                string details = "";
                // tcMainstring may carry a format marker after "##". For "query##Excel", the query
                // part is "query" and details is "Excel". Text after a second "##" is ignored.
                // With no marker the split gives one element, so tcMainstring stays unchanged and
                // details stays empty.
                var selectString = tcMainstring.Split(new string[] { "##" }, StringSplitOptions.None);

                if (selectString != null && selectString.Length > 1)
                {
                    tcMainstring = selectString[0];
                    details = selectString[1];

                }
                // The stripped main string is what reaches the query, so the "##Excel" suffix is
                // never passed to the data layer.
                loDataTable = ObjDALPL.getProfitloss(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
           tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntireExchange,
           tcExchangeCode, tnPreviousyearComparision, PreFinancialYear);

                // Gives the table a fixed name. DataTable.WriteXml below refuses to serialize an
                // unnamed table, and the name becomes the element name in the written XML.
                loDataTable.TableName = "dtstMainQry";
                // Exact, case-sensitive match. "excel" or "Excel " falls through to the
                // compressed-list branch.
                if (details == "Excel")
                {
                    string file = "";
                    file = Guid.NewGuid().ToString();
                    // DefaultView.ToTable() writes a detached copy that reflects the default
                    // view's filter and sort. None are set here, so it holds the same rows.
                    XmlFileWriter.DataTableToXml(loDataTable.DefaultView.ToTable(), file, true);
                    // On this path the caller receives the GUID exactly as it was passed to
                    // DataTableToXml and to the zip call.
                    tcXMLFileName = file;
                    DisposeDataTable(ref loDataTable);
                    // Returns straight from the try block. The finally block still runs after this
                    // and disposes the DAL and lists.
                    return ServerZip.fnZipData(file);
                }
                else
                {

                    // The GUID makes each file name unique, so repeated or parallel requests do
                    // not overwrite each other's file in the shared download folder.
                    tcXMLFileName = "Bulk_profitlossData" + System.Guid.NewGuid().ToString() + ".xml";
                    // The directory from getDownloadPath is joined to the name by plain
                    // concatenation, so it must end with a separator for the file to land inside
                    // that folder. WriteSchema stores column types with the data, so the file can
                    // be read back as the same table.
                    loDataTable.WriteXml(bllBase.getDownloadPath("") + "" + tcXMLFileName, XmlWriteMode.WriteSchema);

                    // Six angles (Summary, Group, Account, Exchange, Product, Branch) produce the
                    // flat one-figure-per-account list. Any other angle value, including unknown
                    // ones, takes the monthly path.
                    if ((tnAngleselection == (int)CommonVariable.enumAngleselection.Summary
                    || tnAngleselection == (int)CommonVariable.enumAngleselection.Group
                    || tnAngleselection == (int)CommonVariable.enumAngleselection.Account
                    || tnAngleselection == (int)CommonVariable.enumAngleselection.Exchange
                    || tnAngleselection == (int)CommonVariable.enumAngleselection.Product
                    || tnAngleselection == (int)CommonVariable.enumAngleselection.Branch))
                    {

                        // FillProfitloss indexes its eight columns directly. For these angles the
                        // query result must contain every one of them, or the DataRow indexer
                        // throws.
                        loPLCSs = BLLPLPeriodicalBalance.FillProfitloss(loDataTable);

                        // The serialized list is wrapped in a one-element byte array before being
                        // added to the container list.
                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loPLCSs) });

                    }
                    else
                    {

                        // The monthly mapper checks each column before reading it. A result with
                        // only some month columns still maps, and absent values become 0 or an
                        // empty string.
                        loPLMonthCSs = BLLPLPeriodicalBalance.FillMonthProfitloss(loDataTable);

                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loPLMonthCSs) });

                    }
                    // The packed container list is turned into the zip returned to the caller. The
                    // finally block then disposes lstContainer.
                    return Compressor.Execute(lstContainer, true);
                }

            }
            catch (Exception ex)
            {
                // The caught exception is thrown again unchanged, so callers see the data or
                // serialization error itself. The finally block still releases resources first.
                throw ex;
            }

            finally
            {
                // Cleanup runs on success, on the early Excel return and on failure alike. The DAL
                // is released first, then the table and all three lists.
                DisposeDals();
                DisposeDataTable(ref loDataTable);
                base.DisposeGenericList(ref loPLCSs);
                base.DisposeGenericList(ref loPLMonthCSs);
                base.DisposeGenericList(ref lstContainer);
            }
        }
        /// <summary>
        /// Same flow as getProfitloss, but for balance-sheet rows. The non-Excel file is named
        /// "Bulk_balancesheetData" plus a GUID plus ".xml". Unlike getProfitloss, the lists start
        /// as empty lists rather than null. The flat mapping also covers fewer angles.
        /// </summary>
        public clsZipFile getBalanceSheet(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate,
           string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
           string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, string PreFinancialYear, out string tcXMLFileName)
        {

            // A fresh data-access object for this call, released by DisposeDals in the finally
            // block.
            ObjDALPL = new DAL.dalPLPeriodicalBalance(CurrUserObj);


            DataTable loDataTable = new DataTable();
            List<ListContainer> lstContainer = new List<ListContainer>();

            List<BSPeriodicalBalanceSC> loPLCSs = new List<BSPeriodicalBalanceSC>();
            List<PLMonthPeriodicalBalanceSC> loBSMonthCSs = new List<PLMonthPeriodicalBalanceSC>();
            try
            {
                string details = "";
                // Same "##" marker handling as getProfitloss. "query##Excel" selects the Excel
                // path, and only "query" is sent to the data layer.
                var selectString = tcMainstring.Split(new string[] { "##" }, StringSplitOptions.None);

                if (selectString != null && selectString.Length > 1)
                {
                    tcMainstring = selectString[0];
                    details = selectString[1];

                }
                // Takes the same filter arguments as the profit-and-loss query, including
                // PreFinancialYear.
                loDataTable = ObjDALPL.getBalanceSheet(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
           tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntireExchange,
           tcExchangeCode, tnPreviousyearComparision, PreFinancialYear);

                // Named so that DataTable.WriteXml below can serialize the table. The name also
                // appears as the element name in the XML.
                loDataTable.TableName = "dtstMainQry";


                // Excel output skips typed mapping entirely. The raw table is written by GUID name
                // and zipped, and tcXMLFileName receives that bare GUID.
                if (details == "Excel")
                {
                    string file = "";
                    file = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loDataTable.DefaultView.ToTable(), file, true);
                    tcXMLFileName = file;
                    DisposeDataTable(ref loDataTable);
                    return ServerZip.fnZipData(file);
                }
                else
                {
                    // The GUID keeps concurrent balance-sheet downloads from colliding in the
                    // shared download folder.
                    tcXMLFileName = "Bulk_balancesheetData" + System.Guid.NewGuid().ToString() + ".xml";
                    loDataTable.WriteXml(bllBase.getDownloadPath("") + "" + tcXMLFileName, XmlWriteMode.WriteSchema);

                   

                    // Only four angles (Summary, Exchange, Product, Branch) get the flat list
                    // here. Group and Account, which are flat in getProfitloss, go to the monthly
                    // mapper for balance sheets.
                    if ((tnAngleselection == (int)CommonVariable.enumAngleselection.Summary
                        || tnAngleselection == (int)CommonVariable.enumAngleselection.Exchange
                        || tnAngleselection == (int)CommonVariable.enumAngleselection.Product
                        || tnAngleselection == (int)CommonVariable.enumAngleselection.Branch))
                    {

                        // FillBalanceSheet reads CACCOUNTTYPE where the profit-and-loss mapper
                        // reads CACCOUNTNAME. All eight of its columns must be present.
                        loPLCSs = BLLPLPeriodicalBalance.FillBalanceSheet(loDataTable);

                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loPLCSs) });

                    }
                    else
                    {

                        // The monthly balance-sheet rows reuse PLMonthPeriodicalBalanceSC. Missing
                        // columns become 0 or an empty string.
                        loBSMonthCSs = BLLPLPeriodicalBalance.FillMonthBalanceSheet(loDataTable);

                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loBSMonthCSs) });

                    }
                    // The single serialized list is compressed into the returned zip.
                    return Compressor.Execute(lstContainer, true);
                }
            }            
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, so the DAL, the table and both lists are released even when
                // the Excel branch returns early.
                DisposeDals();
                DisposeDataTable(ref loDataTable);
                base.DisposeGenericList(ref loPLCSs);
                base.DisposeGenericList(ref loBSMonthCSs);
                base.DisposeGenericList(ref lstContainer);
            }
        }
        /// <summary>
        /// Schedule version of the same flow. Unlike the other two, it takes no PreFinancialYear
        /// and passes one argument fewer to the data layer. Non-Excel files are named
        /// "Bulk_ScheduleData" plus a GUID plus ".xml".
        /// </summary>
        public clsZipFile getSchedule(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate,
           string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter,
           int tnEntireRegion, string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, out string tcXMLFileName)
        {

            // New data-access object per call. The finally block disposes it.
            ObjDALPL = new DAL.dalPLPeriodicalBalance(CurrUserObj);

            DataTable loDataTable = new DataTable();
            List<ListContainer> lstContainer = new List<ListContainer>();

            List<SCPeriodicalBalanceSC> loPLCSs = new List<SCPeriodicalBalanceSC>();
            List<PLMonthPeriodicalBalanceSC> loBSMonthCSs = new List<PLMonthPeriodicalBalanceSC>();
            try
            {
                string details = "";
                // Same "##" split as the sibling methods. A missing marker leaves details empty
                // and the main string intact.
                var selectString = tcMainstring.Split(new string[] { "##" }, StringSplitOptions.None);

                if (selectString != null && selectString.Length > 1)
                {
                    tcMainstring = selectString[0];
                    details = selectString[1];

                }
                loDataTable = ObjDALPL.getSchedule(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
                    tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
                    tnEntireExchange, tcExchangeCode, tnPreviousyearComparision);

                // Required before WriteXml below, which will not serialize a table without a name.
                loDataTable.TableName = "dtstMainQry";


                // Exact match on "Excel". On this path the caller gets the bare GUID used as the
                // file name.
                if (details == "Excel")
                {
                    string file = "";
                    file = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loDataTable.DefaultView.ToTable(), file, true);
                    tcXMLFileName = file;
                    DisposeDataTable(ref loDataTable);
                    return ServerZip.fnZipData(file);
                }
                else
                {
                    // The unique GUID-based name keeps each download's file separate.
                    tcXMLFileName = "Bulk_ScheduleData" + System.Guid.NewGuid().ToString() + ".xml";
                    loDataTable.WriteXml(bllBase.getDownloadPath("") + "" + tcXMLFileName, XmlWriteMode.WriteSchema);

                    

                    // Here only the Summary angle gets the flat schedule list. Every other angle
                    // value goes to the monthly mapper.
                    if (tnAngleselection == (int)CommonVariable.enumAngleselection.Summary)
                    {

                        // FillSchedule indexes twelve columns directly, including CLIABASSET,
                        // NFINTYPETOTAL and NPREVFINTYPETOTAL. The Summary result must supply all
                        // of them.
                        loPLCSs = BLLPLPeriodicalBalance.FillSchedule(loDataTable);
                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loPLCSs) });

                    }
                    else
                    {

                        // Monthly schedule rows use the same tolerant mapping as monthly profit
                        // and loss. Absent columns yield 0 or an empty string.
                        loBSMonthCSs = BLLPLPeriodicalBalance.FillScheduleMonthBalance(loDataTable);

                        lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(loBSMonthCSs) });

                    }
                    // The packed single-list container becomes the returned zip.
                    return Compressor.Execute(lstContainer, true);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Cleanup runs on every exit path, including the Excel early return.
                DisposeDals();
                DisposeDataTable(ref loDataTable);
                base.DisposeGenericList(ref loPLCSs);
                base.DisposeGenericList(ref loBSMonthCSs);
                base.DisposeGenericList(ref lstContainer);
            }
        }
        /// <summary>
        /// Maps each row to one object, in row order. An empty table gives an empty list. All eight
        /// columns are read without checking they exist, so a missing column throws an
        /// ArgumentException from the DataRow indexer. Strings and numbers go through the bllBase
        /// converters.
        /// </summary>
        public static List<PLPeriodicalBalanceSC> FillProfitloss(DataTable loDataTable)
        {
            List<PLPeriodicalBalanceSC> loCollection = new List<PLPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new PLPeriodicalBalanceSC()
                                {
                                    CACCOUNTCODE = bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true),
                                    CACCOUNTNAME = bllBase.StringWithoutTrim(dr["CACCOUNTNAME"], true),
                                    NNETFIGURE = bllBase.Double(dr["NNETFIGURE"]),
                                    NFINALFIGURE = bllBase.Double(dr["NFINALFIGURE"]),
                                    NPREVNETFIGURE = bllBase.Double(dr["NPREVNETFIGURE"]),
                                    NPREVFINALFIGURE = bllBase.Double(dr["NPREVFINALFIGURE"]),
                                    NVARIANCE = bllBase.Double(dr["NVARIANCE"]),
                                    NROWINDICATOR = bllBase.Double(dr["NROWINDICATOR"])
                                }).ToList();
            }
            finally
            {
            }
            return loCollection;
        }
        /// <summary>
        /// Tolerant mapper. Every column is checked with Columns.Contains first, so a missing
        /// string column gives "" and a missing numeric column gives 0. The numeric fields run
        /// April to March. A quarter total follows every three months (QTR1 after June, QTR4 after
        /// March). Each month or quarter has a current, previous (NPREV…) and variance value,
        /// making 48 such fields, followed by the six yearly totals.
        /// </summary>
        public static List<PLMonthPeriodicalBalanceSC> FillMonthProfitloss(DataTable loDataTable)
        {

            List<PLMonthPeriodicalBalanceSC> loCollection = new List<PLMonthPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new PLMonthPeriodicalBalanceSC()
                                {
                                    // The null-coalescing operator also turns a null result from
                                    // the converter into "". Callers therefore never get a null
                                    // code or name from this mapper.
                                    CACCOUNTCODE = loDataTable.Columns.Contains("CACCOUNTCODE") ? (bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true) ?? "") : "",
                                    CACCOUNTNAME = loDataTable.Columns.Contains("CACCOUNTNAME") ? (bllBase.StringWithoutTrim(dr["CACCOUNTNAME"], true) ?? "") : "",
                                    NAPRDRCR = loDataTable.Columns.Contains("NAPRDRCR") ? bllBase.Double(dr["NAPRDRCR"]) : 0,
                                    NPREVAPRDRCR = loDataTable.Columns.Contains("NPREVAPRDRCR") ? bllBase.Double(dr["NPREVAPRDRCR"]) : 0,
                                    NAPRVARIANCE = loDataTable.Columns.Contains("NAPRVARIANCE") ? bllBase.Double(dr["NAPRVARIANCE"]) : 0,
                                    NMAYDRCR = loDataTable.Columns.Contains("NMAYDRCR") ? bllBase.Double(dr["NMAYDRCR"]) : 0,
                                    NPREVMAYDRCR = loDataTable.Columns.Contains("NPREVMAYDRCR") ? bllBase.Double(dr["NPREVMAYDRCR"]) : 0,
                                    NMAYVARIANCE = loDataTable.Columns.Contains("NMAYVARIANCE") ? bllBase.Double(dr["NMAYVARIANCE"]) : 0,
                                    NJUNDRCR = loDataTable.Columns.Contains("NJUNDRCR") ? bllBase.Double(dr["NJUNDRCR"]) : 0,
                                    NPREVJUNDRCR = loDataTable.Columns.Contains("NPREVJUNDRCR") ? bllBase.Double(dr["NPREVJUNDRCR"]) : 0,
                                    NJUNVARIANCE = loDataTable.Columns.Contains("NJUNVARIANCE") ? bllBase.Double(dr["NJUNVARIANCE"]) : 0,
                                    NQTR1DRCR = loDataTable.Columns.Contains("NQTR1DRCR") ? bllBase.Double(dr["NQTR1DRCR"]) : 0,
                                    NPREVQTR1DRCR = loDataTable.Columns.Contains("NPREVQTR1DRCR") ? bllBase.Double(dr["NPREVQTR1DRCR"]) : 0,
                                    NQTR1VARIANCE = loDataTable.Columns.Contains("NQTR1VARIANCE") ? bllBase.Double(dr["NQTR1VARIANCE"]) : 0,
                                    NJULDRCR = loDataTable.Columns.Contains("NJULDRCR") ? bllBase.Double(dr["NJULDRCR"]) : 0,
                                    NPREVJULDRCR = loDataTable.Columns.Contains("NPREVJULDRCR") ? bllBase.Double(dr["NPREVJULDRCR"]) : 0,
                                    NJULVARIANCE = loDataTable.Columns.Contains("NJULVARIANCE") ? bllBase.Double(dr["NJULVARIANCE"]) : 0,
                                    NAUGDRCR = loDataTable.Columns.Contains("NAUGDRCR") ? bllBase.Double(dr["NAUGDRCR"]) : 0,
                                    NPREVAUGDRCR = loDataTable.Columns.Contains("NPREVAUGDRCR") ? bllBase.Double(dr["NPREVAUGDRCR"]) : 0,
                                    NAUGVARIANCE = loDataTable.Columns.Contains("NAUGVARIANCE") ? bllBase.Double(dr["NAUGVARIANCE"]) : 0,
                                    NSEPDRCR = loDataTable.Columns.Contains("NSEPDRCR") ? bllBase.Double(dr["NSEPDRCR"]) : 0,
                                    NPREVSEPDRCR = loDataTable.Columns.Contains("NPREVSEPDRCR") ? bllBase.Double(dr["NPREVSEPDRCR"]) : 0,
                                    NSEPVARIANCE = loDataTable.Columns.Contains("NSEPVARIANCE") ? bllBase.Double(dr["NSEPVARIANCE"]) : 0,
                                    NQTR2DRCR = loDataTable.Columns.Contains("NQTR2DRCR") ? bllBase.Double(dr["NQTR2DRCR"]) : 0,
                                    NPREVQTR2DRCR = loDataTable.Columns.Contains("NPREVQTR2DRCR") ? bllBase.Double(dr["NPREVQTR2DRCR"]) : 0,
                                    NQTR2VARIANCE = loDataTable.Columns.Contains("NQTR2VARIANCE") ? bllBase.Double(dr["NQTR2VARIANCE"]) : 0,
                                    NOCTDRCR = loDataTable.Columns.Contains("NOCTDRCR") ? bllBase.Double(dr["NOCTDRCR"]) : 0,
                                    NPREVOCTDRCR = loDataTable.Columns.Contains("NPREVOCTDRCR") ? bllBase.Double(dr["NPREVOCTDRCR"]) : 0,
                                    NOCTVARIANCE = loDataTable.Columns.Contains("NOCTVARIANCE") ? bllBase.Double(dr["NOCTVARIANCE"]) : 0,
                                    NNOVDRCR = loDataTable.Columns.Contains("NNOVDRCR") ? bllBase.Double(dr["NNOVDRCR"]) : 0,
                                    NPREVNOVDRCR = loDataTable.Columns.Contains("NPREVNOVDRCR") ? bllBase.Double(dr["NPREVNOVDRCR"]) : 0,
                                    NNOVVARIANCE = loDataTable.Columns.Contains("NNOVVARIANCE") ? bllBase.Double(dr["NNOVVARIANCE"]) : 0,
                                    NDECDRCR = loDataTable.Columns.Contains("NDECDRCR") ? bllBase.Double(dr["NDECDRCR"]) : 0,
                                    NPREVDECDRCR = loDataTable.Columns.Contains("NPREVDECDRCR") ? bllBase.Double(dr["NPREVDECDRCR"]) : 0,
                                    NDECVARIANCE = loDataTable.Columns.Contains("NDECVARIANCE") ? bllBase.Double(dr["NDECVARIANCE"]) : 0,
                                    NQTR3DRCR = loDataTable.Columns.Contains("NQTR3DRCR") ? bllBase.Double(dr["NQTR3DRCR"]) : 0,
                                    NPREVQTR3DRCR = loDataTable.Columns.Contains("NPREVQTR3DRCR") ? bllBase.Double(dr["NPREVQTR3DRCR"]) : 0,
                                    NQTR3VARIANCE = loDataTable.Columns.Contains("NQTR3VARIANCE") ? bllBase.Double(dr["NQTR3VARIANCE"]) : 0,
                                    NJANDRCR = loDataTable.Columns.Contains("NJANDRCR") ? bllBase.Double(dr["NJANDRCR"]) : 0,
                                    NPREVJANDRCR = loDataTable.Columns.Contains("NPREVJANDRCR") ? bllBase.Double(dr["NPREVJANDRCR"]) : 0,
                                    NJANVARIANCE = loDataTable.Columns.Contains("NJANVARIANCE") ? bllBase.Double(dr["NJANVARIANCE"]) : 0,
                                    NFEBDRCR = loDataTable.Columns.Contains("NFEBDRCR") ? bllBase.Double(dr["NFEBDRCR"]) : 0,
                                    NPREVFEBDRCR = loDataTable.Columns.Contains("NPREVFEBDRCR") ? bllBase.Double(dr["NPREVFEBDRCR"]) : 0,
                                    NFEBVARIANCE = loDataTable.Columns.Contains("NFEBVARIANCE") ? bllBase.Double(dr["NFEBVARIANCE"]) : 0,
                                    NMARDRCR = loDataTable.Columns.Contains("NMARDRCR") ? bllBase.Double(dr["NMARDRCR"]) : 0,
                                    NPREVMARDRCR = loDataTable.Columns.Contains("NPREVMARDRCR") ? bllBase.Double(dr["NPREVMARDRCR"]) : 0,
                                    NMARVARIANCE = loDataTable.Columns.Contains("NMARVARIANCE") ? bllBase.Double(dr["NMARVARIANCE"]) : 0,
                                    NQTR4DRCR = loDataTable.Columns.Contains("NQTR4DRCR") ? bllBase.Double(dr["NQTR4DRCR"]) : 0,
                                    NPREVQTR4DRCR = loDataTable.Columns.Contains("NPREVQTR4DRCR") ? bllBase.Double(dr["NPREVQTR4DRCR"]) : 0,
                                    NQTR4VARIANCE = loDataTable.Columns.Contains("NQTR4VARIANCE") ? bllBase.Double(dr["NQTR4VARIANCE"]) : 0,
                                    NNETFIGURE = loDataTable.Columns.Contains("NNETFIGURE") ? bllBase.Double(dr["NNETFIGURE"]) : 0,
                                    NFINALFIGURE = loDataTable.Columns.Contains("NFINALFIGURE") ? bllBase.Double(dr["NFINALFIGURE"]) : 0,
                                    NPREVNETFIGURE = loDataTable.Columns.Contains("NPREVNETFIGURE") ? bllBase.Double(dr["NPREVNETFIGURE"]) : 0,
                                    NPREVFINALFIGURE = loDataTable.Columns.Contains("NPREVFINALFIGURE") ? bllBase.Double(dr["NPREVFINALFIGURE"]) : 0,
                                    NVARIANCE = loDataTable.Columns.Contains("NVARIANCE") ? bllBase.Double(dr["NVARIANCE"]) : 0,
                                    NROWINDICATOR = loDataTable.Columns.Contains("NROWINDICATOR") ? bllBase.Double(dr["NROWINDICATOR"]) : 0
                                }).ToList();
            }
            finally
            {

            }
            return loCollection;
        }
        /// <summary>
        /// Same tolerant mapping as FillMonthProfitloss, except the second text field is
        /// CACCOUNTTYPE instead of CACCOUNTNAME. For example, a table with only CACCOUNTCODE and
        /// the April columns fills those four fields and leaves every other numeric field at 0.
        /// </summary>
        public static List<PLMonthPeriodicalBalanceSC> FillMonthBalanceSheet(DataTable loDataTable)
        {

            List<PLMonthPeriodicalBalanceSC> loCollection = new List<PLMonthPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new PLMonthPeriodicalBalanceSC()
                                {
                                    // The text columns are checked and coalesced, so a null or
                                    // missing account code or type becomes an empty string.
                                    CACCOUNTCODE = loDataTable.Columns.Contains("CACCOUNTCODE") ? (bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true) ?? "") : "",
                                    CACCOUNTTYPE = loDataTable.Columns.Contains("CACCOUNTTYPE") ? (bllBase.StringWithoutTrim(dr["CACCOUNTTYPE"], true) ?? "") : "",
                                    NAPRDRCR = loDataTable.Columns.Contains("NAPRDRCR") ? bllBase.Double(dr["NAPRDRCR"]) : 0,
                                    NPREVAPRDRCR = loDataTable.Columns.Contains("NPREVAPRDRCR") ? bllBase.Double(dr["NPREVAPRDRCR"]) : 0,
                                    NAPRVARIANCE = loDataTable.Columns.Contains("NAPRVARIANCE") ? bllBase.Double(dr["NAPRVARIANCE"]) : 0,
                                    NMAYDRCR = loDataTable.Columns.Contains("NMAYDRCR") ? bllBase.Double(dr["NMAYDRCR"]) : 0,
                                    NPREVMAYDRCR = loDataTable.Columns.Contains("NPREVMAYDRCR") ? bllBase.Double(dr["NPREVMAYDRCR"]) : 0,
                                    NMAYVARIANCE = loDataTable.Columns.Contains("NMAYVARIANCE") ? bllBase.Double(dr["NMAYVARIANCE"]) : 0,
                                    NJUNDRCR = loDataTable.Columns.Contains("NJUNDRCR") ? bllBase.Double(dr["NJUNDRCR"]) : 0,
                                    NPREVJUNDRCR = loDataTable.Columns.Contains("NPREVJUNDRCR") ? bllBase.Double(dr["NPREVJUNDRCR"]) : 0,
                                    NJUNVARIANCE = loDataTable.Columns.Contains("NJUNVARIANCE") ? bllBase.Double(dr["NJUNVARIANCE"]) : 0,
                                    NQTR1DRCR = loDataTable.Columns.Contains("NQTR1DRCR") ? bllBase.Double(dr["NQTR1DRCR"]) : 0,
                                    NPREVQTR1DRCR = loDataTable.Columns.Contains("NPREVQTR1DRCR") ? bllBase.Double(dr["NPREVQTR1DRCR"]) : 0,
                                    NQTR1VARIANCE = loDataTable.Columns.Contains("NQTR1VARIANCE") ? bllBase.Double(dr["NQTR1VARIANCE"]) : 0,
                                    NJULDRCR = loDataTable.Columns.Contains("NJULDRCR") ? bllBase.Double(dr["NJULDRCR"]) : 0,
                                    NPREVJULDRCR = loDataTable.Columns.Contains("NPREVJULDRCR") ? bllBase.Double(dr["NPREVJULDRCR"]) : 0,
                                    NJULVARIANCE = loDataTable.Columns.Contains("NJULVARIANCE") ? bllBase.Double(dr["NJULVARIANCE"]) : 0,
                                    NAUGDRCR = loDataTable.Columns.Contains("NAUGDRCR") ? bllBase.Double(dr["NAUGDRCR"]) : 0,
                                    NPREVAUGDRCR = loDataTable.Columns.Contains("NPREVAUGDRCR") ? bllBase.Double(dr["NPREVAUGDRCR"]) : 0,
                                    NAUGVARIANCE = loDataTable.Columns.Contains("NAUGVARIANCE") ? bllBase.Double(dr["NAUGVARIANCE"]) : 0,
                                    NSEPDRCR = loDataTable.Columns.Contains("NSEPDRCR") ? bllBase.Double(dr["NSEPDRCR"]) : 0,
                                    NPREVSEPDRCR = loDataTable.Columns.Contains("NPREVSEPDRCR") ? bllBase.Double(dr["NPREVSEPDRCR"]) : 0,
                                    NSEPVARIANCE = loDataTable.Columns.Contains("NSEPVARIANCE") ? bllBase.Double(dr["NSEPVARIANCE"]) : 0,
                                    NQTR2DRCR = loDataTable.Columns.Contains("NQTR2DRCR") ? bllBase.Double(dr["NQTR2DRCR"]) : 0,
                                    NPREVQTR2DRCR = loDataTable.Columns.Contains("NPREVQTR2DRCR") ? bllBase.Double(dr["NPREVQTR2DRCR"]) : 0,
                                    NQTR2VARIANCE = loDataTable.Columns.Contains("NQTR2VARIANCE") ? bllBase.Double(dr["NQTR2VARIANCE"]) : 0,
                                    NOCTDRCR = loDataTable.Columns.Contains("NOCTDRCR") ? bllBase.Double(dr["NOCTDRCR"]) : 0,
                                    NPREVOCTDRCR = loDataTable.Columns.Contains("NPREVOCTDRCR") ? bllBase.Double(dr["NPREVOCTDRCR"]) : 0,
                                    NOCTVARIANCE = loDataTable.Columns.Contains("NOCTVARIANCE") ? bllBase.Double(dr["NOCTVARIANCE"]) : 0,
                                    NNOVDRCR = loDataTable.Columns.Contains("NNOVDRCR") ? bllBase.Double(dr["NNOVDRCR"]) : 0,
                                    NPREVNOVDRCR = loDataTable.Columns.Contains("NPREVNOVDRCR") ? bllBase.Double(dr["NPREVNOVDRCR"]) : 0,
                                    NNOVVARIANCE = loDataTable.Columns.Contains("NNOVVARIANCE") ? bllBase.Double(dr["NNOVVARIANCE"]) : 0,
                                    NDECDRCR = loDataTable.Columns.Contains("NDECDRCR") ? bllBase.Double(dr["NDECDRCR"]) : 0,
                                    NPREVDECDRCR = loDataTable.Columns.Contains("NPREVDECDRCR") ? bllBase.Double(dr["NPREVDECDRCR"]) : 0,
                                    NDECVARIANCE = loDataTable.Columns.Contains("NDECVARIANCE") ? bllBase.Double(dr["NDECVARIANCE"]) : 0,
                                    NQTR3DRCR = loDataTable.Columns.Contains("NQTR3DRCR") ? bllBase.Double(dr["NQTR3DRCR"]) : 0,
                                    NPREVQTR3DRCR = loDataTable.Columns.Contains("NPREVQTR3DRCR") ? bllBase.Double(dr["NPREVQTR3DRCR"]) : 0,
                                    NQTR3VARIANCE = loDataTable.Columns.Contains("NQTR3VARIANCE") ? bllBase.Double(dr["NQTR3VARIANCE"]) : 0,
                                    NJANDRCR = loDataTable.Columns.Contains("NJANDRCR") ? bllBase.Double(dr["NJANDRCR"]) : 0,
                                    NPREVJANDRCR = loDataTable.Columns.Contains("NPREVJANDRCR") ? bllBase.Double(dr["NPREVJANDRCR"]) : 0,
                                    NJANVARIANCE = loDataTable.Columns.Contains("NJANVARIANCE") ? bllBase.Double(dr["NJANVARIANCE"]) : 0,
                                    NFEBDRCR = loDataTable.Columns.Contains("NFEBDRCR") ? bllBase.Double(dr["NFEBDRCR"]) : 0,
                                    NPREVFEBDRCR = loDataTable.Columns.Contains("NPREVFEBDRCR") ? bllBase.Double(dr["NPREVFEBDRCR"]) : 0,
                                    NFEBVARIANCE = loDataTable.Columns.Contains("NFEBVARIANCE") ? bllBase.Double(dr["NFEBVARIANCE"]) : 0,
                                    NMARDRCR = loDataTable.Columns.Contains("NMARDRCR") ? bllBase.Double(dr["NMARDRCR"]) : 0,
                                    NPREVMARDRCR = loDataTable.Columns.Contains("NPREVMARDRCR") ? bllBase.Double(dr["NPREVMARDRCR"]) : 0,
                                    NMARVARIANCE = loDataTable.Columns.Contains("NMARVARIANCE") ? bllBase.Double(dr["NMARVARIANCE"]) : 0,
                                    NQTR4DRCR = loDataTable.Columns.Contains("NQTR4DRCR") ? bllBase.Double(dr["NQTR4DRCR"]) : 0,
                                    NPREVQTR4DRCR = loDataTable.Columns.Contains("NPREVQTR4DRCR") ? bllBase.Double(dr["NPREVQTR4DRCR"]) : 0,
                                    NQTR4VARIANCE = loDataTable.Columns.Contains("NQTR4VARIANCE") ? bllBase.Double(dr["NQTR4VARIANCE"]) : 0,
                                    NNETFIGURE = loDataTable.Columns.Contains("NNETFIGURE") ? bllBase.Double(dr["NNETFIGURE"]) : 0,
                                    NFINALFIGURE = loDataTable.Columns.Contains("NFINALFIGURE") ? bllBase.Double(dr["NFINALFIGURE"]) : 0,
                                    NPREVNETFIGURE = loDataTable.Columns.Contains("NPREVNETFIGURE") ? bllBase.Double(dr["NPREVNETFIGURE"]) : 0,
                                    NPREVFINALFIGURE = loDataTable.Columns.Contains("NPREVFINALFIGURE") ? bllBase.Double(dr["NPREVFINALFIGURE"]) : 0,
                                    NVARIANCE = loDataTable.Columns.Contains("NVARIANCE") ? bllBase.Double(dr["NVARIANCE"]) : 0,
                                    NROWINDICATOR = loDataTable.Columns.Contains("NROWINDICATOR") ? bllBase.Double(dr["NROWINDICATOR"]) : 0
                                }).ToList();
            }
            finally
            {

            }
            return loCollection;
        }
        /// <summary>
        /// Strict mapper for flat balance-sheet rows, one object per row, in order. An empty table
        /// gives an empty list. All eight columns, including CACCOUNTTYPE, must exist or the row
        /// indexer throws.
        /// </summary>
        public static List<BSPeriodicalBalanceSC> FillBalanceSheet(DataTable loDataTable)
        {
            List<BSPeriodicalBalanceSC> loCollection = new List<BSPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new BSPeriodicalBalanceSC()
                                {
                                    CACCOUNTCODE = bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true),
                                    CACCOUNTTYPE = bllBase.StringWithoutTrim(dr["CACCOUNTTYPE"], true),
                                    NNETFIGURE = bllBase.Double(dr["NNETFIGURE"]),
                                    NFINALFIGURE = bllBase.Double(dr["NFINALFIGURE"]),
                                    NPREVNETFIGURE = bllBase.Double(dr["NPREVNETFIGURE"]),
                                    NPREVFINALFIGURE = bllBase.Double(dr["NPREVFINALFIGURE"]),
                                    NVARIANCE = bllBase.Double(dr["NVARIANCE"]),
                                    NROWINDICATOR = bllBase.Double(dr["NROWINDICATOR"])
                                }).ToList();
            }
            finally
            {
            }
            return loCollection;
        }
        /// <summary>
        /// Strict mapper for flat schedule rows. It reads twelve columns directly: the account
        /// code, name and type, CLIABASSET, the yearly figures and the two NFINTYPETOTAL values.
        /// Any missing column makes the row indexer throw.
        /// </summary>
        public static List<SCPeriodicalBalanceSC> FillSchedule(DataTable loDataTable)
        {
            List<SCPeriodicalBalanceSC> loCollection = new List<SCPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new SCPeriodicalBalanceSC()
                                {
                                    CACCOUNTCODE = bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true),
                                    CACCOUNTNAME = bllBase.StringWithoutTrim(dr["CACCOUNTNAME"], true),
                                    NNETFIGURE = bllBase.Double(dr["NNETFIGURE"]),
                                    NFINALFIGURE = bllBase.Double(dr["NFINALFIGURE"]),
                                    NPREVNETFIGURE = bllBase.Double(dr["NPREVNETFIGURE"]),
                                    NPREVFINALFIGURE = bllBase.Double(dr["NPREVFINALFIGURE"]),
                                    NVARIANCE = bllBase.Double(dr["NVARIANCE"]),
                                    NROWINDICATOR = bllBase.Double(dr["NROWINDICATOR"]),
                                    CACCOUNTTYPE = bllBase.StringWithoutTrim(dr["CACCOUNTTYPE"], true),
                                    CLIABASSET = bllBase.StringWithoutTrim(dr["CLIABASSET"], true),
                                    NFINTYPETOTAL = bllBase.Double(dr["NFINTYPETOTAL"]),
                                    NPREVFINTYPETOTAL = bllBase.Double(dr["NPREVFINTYPETOTAL"])
                                }).ToList();
            }
            finally
            {
            }
            return loCollection;
        }
        /// <summary>
        /// Maps the same columns, in the same way, as FillMonthProfitloss, including CACCOUNTNAME.
        /// Missing columns become "" or 0, and an empty table gives an empty list.
        /// </summary>
        public static List<PLMonthPeriodicalBalanceSC> FillScheduleMonthBalance(DataTable loDataTable)
        {

            List<PLMonthPeriodicalBalanceSC> loCollection = new List<PLMonthPeriodicalBalanceSC>();
            try
            {
                loCollection = (from DataRow dr in loDataTable.Rows
                                select new PLMonthPeriodicalBalanceSC()
                                {
                                    // The code and name are coalesced to "" so the schedule's
                                    // monthly rows never carry null text.
                                    CACCOUNTCODE = loDataTable.Columns.Contains("CACCOUNTCODE") ? (bllBase.StringWithoutTrim(dr["CACCOUNTCODE"], true) ?? "") : "",
                                    CACCOUNTNAME = loDataTable.Columns.Contains("CACCOUNTNAME") ? (bllBase.StringWithoutTrim(dr["CACCOUNTNAME"], true) ?? "") : "",
                                    NAPRDRCR = loDataTable.Columns.Contains("NAPRDRCR") ? bllBase.Double(dr["NAPRDRCR"]) : 0,
                                    NPREVAPRDRCR = loDataTable.Columns.Contains("NPREVAPRDRCR") ? bllBase.Double(dr["NPREVAPRDRCR"]) : 0,
                                    NAPRVARIANCE = loDataTable.Columns.Contains("NAPRVARIANCE") ? bllBase.Double(dr["NAPRVARIANCE"]) : 0,
                                    NMAYDRCR = loDataTable.Columns.Contains("NMAYDRCR") ? bllBase.Double(dr["NMAYDRCR"]) : 0,
                                    NPREVMAYDRCR = loDataTable.Columns.Contains("NPREVMAYDRCR") ? bllBase.Double(dr["NPREVMAYDRCR"]) : 0,
                                    NMAYVARIANCE = loDataTable.Columns.Contains("NMAYVARIANCE") ? bllBase.Double(dr["NMAYVARIANCE"]) : 0,
                                    NJUNDRCR = loDataTable.Columns.Contains("NJUNDRCR") ? bllBase.Double(dr["NJUNDRCR"]) : 0,
                                    NPREVJUNDRCR = loDataTable.Columns.Contains("NPREVJUNDRCR") ? bllBase.Double(dr["NPREVJUNDRCR"]) : 0,
                                    NJUNVARIANCE = loDataTable.Columns.Contains("NJUNVARIANCE") ? bllBase.Double(dr["NJUNVARIANCE"]) : 0,
                                    NQTR1DRCR = loDataTable.Columns.Contains("NQTR1DRCR") ? bllBase.Double(dr["NQTR1DRCR"]) : 0,
                                    NPREVQTR1DRCR = loDataTable.Columns.Contains("NPREVQTR1DRCR") ? bllBase.Double(dr["NPREVQTR1DRCR"]) : 0,
                                    NQTR1VARIANCE = loDataTable.Columns.Contains("NQTR1VARIANCE") ? bllBase.Double(dr["NQTR1VARIANCE"]) : 0,
                                    NJULDRCR = loDataTable.Columns.Contains("NJULDRCR") ? bllBase.Double(dr["NJULDRCR"]) : 0,
                                    NPREVJULDRCR = loDataTable.Columns.Contains("NPREVJULDRCR") ? bllBase.Double(dr["NPREVJULDRCR"]) : 0,
                                    NJULVARIANCE = loDataTable.Columns.Contains("NJULVARIANCE") ? bllBase.Double(dr["NJULVARIANCE"]) : 0,
                                    NAUGDRCR = loDataTable.Columns.Contains("NAUGDRCR") ? bllBase.Double(dr["NAUGDRCR"]) : 0,
                                    NPREVAUGDRCR = loDataTable.Columns.Contains("NPREVAUGDRCR") ? bllBase.Double(dr["NPREVAUGDRCR"]) : 0,
                                    NAUGVARIANCE = loDataTable.Columns.Contains("NAUGVARIANCE") ? bllBase.Double(dr["NAUGVARIANCE"]) : 0,
                                    NSEPDRCR = loDataTable.Columns.Contains("NSEPDRCR") ? bllBase.Double(dr["NSEPDRCR"]) : 0,
                                    NPREVSEPDRCR = loDataTable.Columns.Contains("NPREVSEPDRCR") ? bllBase.Double(dr["NPREVSEPDRCR"]) : 0,
                                    NSEPVARIANCE = loDataTable.Columns.Contains("NSEPVARIANCE") ? bllBase.Double(dr["NSEPVARIANCE"]) : 0,
                                    NQTR2DRCR = loDataTable.Columns.Contains("NQTR2DRCR") ? bllBase.Double(dr["NQTR2DRCR"]) : 0,
                                    NPREVQTR2DRCR = loDataTable.Columns.Contains("NPREVQTR2DRCR") ? bllBase.Double(dr["NPREVQTR2DRCR"]) : 0,
                                    NQTR2VARIANCE = loDataTable.Columns.Contains("NQTR2VARIANCE") ? bllBase.Double(dr["NQTR2VARIANCE"]) : 0,
                                    NOCTDRCR = loDataTable.Columns.Contains("NOCTDRCR") ? bllBase.Double(dr["NOCTDRCR"]) : 0,
                                    NPREVOCTDRCR = loDataTable.Columns.Contains("NPREVOCTDRCR") ? bllBase.Double(dr["NPREVOCTDRCR"]) : 0,
                                    NOCTVARIANCE = loDataTable.Columns.Contains("NOCTVARIANCE") ? bllBase.Double(dr["NOCTVARIANCE"]) : 0,
                                    NNOVDRCR = loDataTable.Columns.Contains("NNOVDRCR") ? bllBase.Double(dr["NNOVDRCR"]) : 0,
                                    NPREVNOVDRCR = loDataTable.Columns.Contains("NPREVNOVDRCR") ? bllBase.Double(dr["NPREVNOVDRCR"]) : 0,
                                    NNOVVARIANCE = loDataTable.Columns.Contains("NNOVVARIANCE") ? bllBase.Double(dr["NNOVVARIANCE"]) : 0,
                                    NDECDRCR = loDataTable.Columns.Contains("NDECDRCR") ? bllBase.Double(dr["NDECDRCR"]) : 0,
                                    NPREVDECDRCR = loDataTable.Columns.Contains("NPREVDECDRCR") ? bllBase.Double(dr["NPREVDECDRCR"]) : 0,
                                    NDECVARIANCE = loDataTable.Columns.Contains("NDECVARIANCE") ? bllBase.Double(dr["NDECVARIANCE"]) : 0,
                                    NQTR3DRCR = loDataTable.Columns.Contains("NQTR3DRCR") ? bllBase.Double(dr["NQTR3DRCR"]) : 0,
                                    NPREVQTR3DRCR = loDataTable.Columns.Contains("NPREVQTR3DRCR") ? bllBase.Double(dr["NPREVQTR3DRCR"]) : 0,
                                    NQTR3VARIANCE = loDataTable.Columns.Contains("NQTR3VARIANCE") ? bllBase.Double(dr["NQTR3VARIANCE"]) : 0,
                                    NJANDRCR = loDataTable.Columns.Contains("NJANDRCR") ? bllBase.Double(dr["NJANDRCR"]) : 0,
                                    NPREVJANDRCR = loDataTable.Columns.Contains("NPREVJANDRCR") ? bllBase.Double(dr["NPREVJANDRCR"]) : 0,
                                    NJANVARIANCE = loDataTable.Columns.Contains("NJANVARIANCE") ? bllBase.Double(dr["NJANVARIANCE"]) : 0,
                                    NFEBDRCR = loDataTable.Columns.Contains("NFEBDRCR") ? bllBase.Double(dr["NFEBDRCR"]) : 0,
                                    NPREVFEBDRCR = loDataTable.Columns.Contains("NPREVFEBDRCR") ? bllBase.Double(dr["NPREVFEBDRCR"]) : 0,
                                    NFEBVARIANCE = loDataTable.Columns.Contains("NFEBVARIANCE") ? bllBase.Double(dr["NFEBVARIANCE"]) : 0,
                                    NMARDRCR = loDataTable.Columns.Contains("NMARDRCR") ? bllBase.Double(dr["NMARDRCR"]) : 0,
                                    NPREVMARDRCR = loDataTable.Columns.Contains("NPREVMARDRCR") ? bllBase.Double(dr["NPREVMARDRCR"]) : 0,
                                    NMARVARIANCE = loDataTable.Columns.Contains("NMARVARIANCE") ? bllBase.Double(dr["NMARVARIANCE"]) : 0,
                                    NQTR4DRCR = loDataTable.Columns.Contains("NQTR4DRCR") ? bllBase.Double(dr["NQTR4DRCR"]) : 0,
                                    NPREVQTR4DRCR = loDataTable.Columns.Contains("NPREVQTR4DRCR") ? bllBase.Double(dr["NPREVQTR4DRCR"]) : 0,
                                    NQTR4VARIANCE = loDataTable.Columns.Contains("NQTR4VARIANCE") ? bllBase.Double(dr["NQTR4VARIANCE"]) : 0,
                                    NNETFIGURE = loDataTable.Columns.Contains("NNETFIGURE") ? bllBase.Double(dr["NNETFIGURE"]) : 0,
                                    NFINALFIGURE = loDataTable.Columns.Contains("NFINALFIGURE") ? bllBase.Double(dr["NFINALFIGURE"]) : 0,
                                    NPREVNETFIGURE = loDataTable.Columns.Contains("NPREVNETFIGURE") ? bllBase.Double(dr["NPREVNETFIGURE"]) : 0,
                                    NPREVFINALFIGURE = loDataTable.Columns.Contains("NPREVFINALFIGURE") ? bllBase.Double(dr["NPREVFINALFIGURE"]) : 0,
                                    NVARIANCE = loDataTable.Columns.Contains("NVARIANCE") ? bllBase.Double(dr["NVARIANCE"]) : 0,
                                    NROWINDICATOR = loDataTable.Columns.Contains("NROWINDICATOR") ? bllBase.Double(dr["NROWINDICATOR"]) : 0
                                }).ToList();
            }
            finally
            {

            }
            return loCollection;
        }
        /// <summary>
        /// Produces a printable report file and returns it zipped. tcOptionType chooses both the
        /// query and the printer. Unlike the three methods above, tcMainstring is passed to the
        /// query as-is, with no "##" marker handling. tnFileType picks the output format. tncopies
        /// and the firm, branch, zone, region, exchange and product filters are copied onto the
        /// printer.
        /// </summary>
        public clsZipFile getDosProfitloss(int tnAngleselection, int tnDatasessionid, string tcOptionType, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate,
           string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
           string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, string tcfilename, int tncopies, int tnFileType, string PreFinancialYear, out string p_OutputType)
        {
            // Created before the try block, so the finally block can always dispose it, even if
            // the query throws.
            ObjDALPL = new DAL.dalPLPeriodicalBalance(CurrUserObj);
            p_OutputType = "";
            DataTable ltblTmpLocal = null;
            string lcCompanyNames = string.Empty;
            try
            {

                // "Profitloss", "Immortise", "AddDepPro" and "Schedule" all use the
                // profit-and-loss query. "Schedule" does not use getSchedule here. "Balancesheet"
                // and "FixedAssets" use the balance-sheet query. Any other value, including
                // "AddDepBal", falls through to getSchedule.
                if (tcOptionType == "Profitloss" || tcOptionType == "Immortise" || tcOptionType == "AddDepPro" || tcOptionType == "Schedule")
                {
                    ltblTmpLocal = ObjDALPL.getProfitloss(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
            tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
            tnEntireExchange, tcExchangeCode, tnPreviousyearComparision, PreFinancialYear);
                }
                else if (tcOptionType == "Balancesheet" || tcOptionType == "FixedAssets")
                {
                    ltblTmpLocal = ObjDALPL.getBalanceSheet(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
            tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
            tnEntireExchange, tcExchangeCode, tnPreviousyearComparision, PreFinancialYear);
                }
                else
                {
                    // The schedule query has no previous-year argument, so PreFinancialYear does
                    // not affect which rows come back on this branch.
                    ltblTmpLocal = ObjDALPL.getSchedule(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate,
            tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
            tnEntireExchange, tcExchangeCode, tnPreviousyearComparision);
                }
                
                // Builds a caption from the filters. Only a flag value of 1 means "All"; any other
                // value prints the filter text. For example, zone 0 with "Z1", region 1, branch 0
                // with "B2", exchange 1, a blank product and firm "F" give: "Zone Z1, All Regions,
                // Branch B2, All Exchanges, All Products, Firm F".
                if (tnEntireZone == 1)
                    lcCompanyNames = "All Zones";
                else
                    lcCompanyNames = "Zone " + tcZoneFilter;

                if (tnEntireRegion == 1)
                    lcCompanyNames = lcCompanyNames + ", " + "All Regions";
                else
                    lcCompanyNames = lcCompanyNames + ", " + "Region " + tcRegionFilter;

                if (tnEntireBranch == 1)
                    lcCompanyNames = lcCompanyNames + ", " + "All Branches";
                else
                    lcCompanyNames = lcCompanyNames + ", " + "Branch " + tcBranchfilter;

                if (tnEntireExchange == 1)
                    lcCompanyNames = lcCompanyNames + ", " + "All Exchanges";
                else
                    lcCompanyNames = lcCompanyNames + ", " + "Exchange " + tcExchangeCode;

                // The product part has no flag. A null, empty or whitespace product filter alone
                // selects "All Products".
                if (String.IsNullOrWhiteSpace(tcProductFilter))
                    lcCompanyNames = lcCompanyNames + ", " + "All Products";
                else
                    lcCompanyNames = lcCompanyNames + ", " + "Product " + tcProductFilter;

                // The firm is always printed as a specific value, even when tcFirmFilter is empty.
                lcCompanyNames = lcCompanyNames + ", " + "Firm " + tcFirmFilter;

                // These three option types go to StatementPrinter and return from inside this
                // block. Every other option type continues to the ledger printer below.
                if (tcOptionType == "AddDepPro" || tcOptionType == "FixedAssets" || tcOptionType == "AddDepBal")
                {
                    ReportHost.StatementPrinter objProfitLossDOS = new ReportHost.StatementPrinter(CurrUserObj);
                    // 0 selects "TXT", 1 selects "PDF", and any other number, including negatives,
                    // selects "HTML".
                    switch (tnFileType)
                    {
                        case 0:
                            objProfitLossDOS.tcReportselect = "TXT";
                            break;
                        case 1:
                            objProfitLossDOS.tcReportselect = "PDF";
                            break;
                        default:
                            objProfitLossDOS.tcReportselect = "HTML";
                            break;
                    }
                    // Maps each option type to a report number: "AddDepPro" to "1", "FixedAssets"
                    // to "6" and "AddDepBal" to "2". The enclosing condition admits only these
                    // three, so one branch always sets lcReportNo.
                    if (tcOptionType == "AddDepPro")
                        objProfitLossDOS.lcReportNo = "1";
                    else if (tcOptionType == "FixedAssets")
                        objProfitLossDOS.lcReportNo = "6";
                    else if (tcOptionType == "AddDepBal")
                        objProfitLossDOS.lcReportNo = "2";

                    // ".TXT" is appended whatever format was selected above. With tcfilename
                    // "C:\tmp\bs" the printer is given "bs.TXT".
                    objProfitLossDOS.tcOutputfile = GetOutputFileName(tcfilename) + ".TXT";
                    objProfitLossDOS.tnTotcopies = tncopies;
                    objProfitLossDOS.tcExchangecode = tcExchangeCode;
                    objProfitLossDOS.tcRegioncode = tcRegionFilter;
                    objProfitLossDOS.tcZonecode = tcZoneFilter;
                    objProfitLossDOS.tcBranchcode = tcBranchfilter;
                    objProfitLossDOS.tcProductcode = tcProductFilter;
                    objProfitLossDOS.tcFirmCode = tcFirmFilter;
                    objProfitLossDOS.ReportCode = tcOptionType;
                    // "AddDepPro" and "FixedAssets" report against the caller's PreFinancialYear,
                    // even when it is blank. "AddDepBal" uses the signed-in user's financial year.
                    if (tcOptionType == "AddDepPro" || tcOptionType == "FixedAssets")
                        objProfitLossDOS.gcFinancialyear = PreFinancialYear;
                    else
                        objProfitLossDOS.gcFinancialyear = CurrUserObj.FinancialYear;
                    objProfitLossDOS.gcFirmname = CurrUserObj.CompanyName;
                    objProfitLossDOS.tdStartdate = tdStartdate;
                    objProfitLossDOS.tdEnddate = tdEnddate;
                    // Any comparison flag other than 0, such as 1 or -1, prints "Comparison YES".
                    objProfitLossDOS.tcSpecialmessage = "Comparison " + (tnPreviousyearComparision == 0 ? "NO" : "YES");
                    // The zip below is built from tcOutputfile as read after PrintReport returns.
                    objProfitLossDOS.PrintReport(ltblTmpLocal);

                    
                    return ServerZip.fnZipData(objProfitLossDOS.tcOutputfile);
                }
                // The option type is given to the ledger printer at construction and, for four
                // types, again in PrintBody below.
                PLPeriodicalBalanceDosPrint.Ledger objLedger = new PLPeriodicalBalanceDosPrint.Ledger(CurrUserObj, tcOptionType);
                // Same format mapping as the statement printer, except the fallback is the value
                // "2" rather than "HTML".
                switch (tnFileType)
                {
                    case 0:
                        objLedger.tcReportselect = "TXT";
                        break;
                    case 1:
                        objLedger.tcReportselect = "PDF";
                        break;
                    default:
                        objLedger.tcReportselect = "2";
                        break;
                }
                // As with the statement printer, the name is stripped to its final segment (or
                // replaced by the default name) and ".TXT" is appended for every format.
                objLedger.tcOutputfile = GetOutputFileName(tcfilename) + ".TXT";
                objLedger.tnTotcopies = tncopies;
                // The ledger printer is always given 0 here, whatever tnEntireExchange was. The
                // chosen exchange still appears in the caption built above.
                objLedger.tnEntireexchange = 0;
                // For these four types a non-blank PreFinancialYear takes priority, and a blank
                // one falls back to the user's year. Other option types that reach this point
                // always use the user's year.
                if (tcOptionType == "Profitloss" || tcOptionType == "Balancesheet" || tcOptionType == "Immortise" || tcOptionType == "Schedule")
                {
                    if (!string.IsNullOrWhiteSpace(PreFinancialYear))
                        objLedger.gcFinancialyear = PreFinancialYear;
                    else
                        objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                }
                else
                {
                    objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                }
                objLedger.gcFirmname = CurrUserObj.CompanyName;
                objLedger.tdStartdate = tdStartdate;
                objLedger.tdEnddate = tdEnddate;
                // Schedule reports append a title taken from the main string with "heading=" and
                // "&act=wide" removed. "heading=Fixed Assets&act=wide" with comparison 1 becomes
                // "Comparison YES Title: Fixed Assets".
                if (tcOptionType == "Schedule")
                    objLedger.tcSpecialmessage = "Comparison " + (tnPreviousyearComparision == 0 ? "NO" : "YES") + " Title: " + tcMainstring.Replace("heading=", "").Replace("&act=wide", "");
                else
                    objLedger.tcSpecialmessage = "Comparison " + (tnPreviousyearComparision == 0 ? "NO" : "YES");
                // The filter caption is carried to the ledger printer in tcTransactioncode.
                objLedger.tcTransactioncode = lcCompanyNames;
                // The four main report types pass the previous financial year and option type to
                // PrintBody. Any other type passes two empty strings.
                if (tcOptionType == "Profitloss" || tcOptionType == "Balancesheet" || tcOptionType == "Immortise" || tcOptionType == "Schedule")
                    objLedger.PrintBody(ltblTmpLocal, PreFinancialYear,tcOptionType);
                else
                    objLedger.PrintBody(ltblTmpLocal, "", "");

                // Zips the ledger's output file, read back from tcOutputfile after printing.
                return ServerZip.fnZipData(objLedger.tcOutputfile);
            }
            catch (Exception ex)
            {
                // The caught exception is thrown again to the caller. The finally block below
                // disposes the data-access object first.
                throw ex;
            }
            finally
            {
                // Only the data-access object is released here, on both success and failure.
                DisposeDals();
            }
        }
    }
}
