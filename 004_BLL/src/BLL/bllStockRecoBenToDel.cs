/*
 * Turns stock reconciliation and stock valuation queries into compressed payloads for the caller.
 * Each public method builds a new dalStockRecoBenToDel for the current user, gets a DataTable
 * back, maps its rows to model objects through a private mapper, and passes the list to
 * Compressor.Execute, which returns a clsZipFile. The "Sc Summary" option of Stockreco runs the
 * query twice, once for angle 1 and once for angle 2, and packs both lists into one container.
 * getDosStockValuation sorts the valuation table and writes it either as an XML file named by a
 * fresh GUID or as a text report through StockValuationDOS, then zips that file with ServerZip.
 * Calls share no state except the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Model;
using DAL;


namespace BLL
{
    /// <summary>
    /// Business layer for the stock reconciliation and valuation screens. It holds only the current
    /// user, and every public method creates its own data-access object from that user, so the
    /// methods can be called in any order.
    /// </summary>
    public class bllStockRecoBenToDel : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj. It is set once in the constructor and read by every
        /// method that creates a dalStockRecoBenToDel or a StockValuationDOS.
        /// </summary>
        private modUser _CurrUserObj;

        /// <summary>
        /// The user passed in here is handed unchanged to every data-access and report object this
        /// class creates. getDosStockValuation also reads its FinancialYear and CompanyName, so a
        /// null user fails there.
        /// </summary>
        public bllStockRecoBenToDel(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private wrapper over _CurrUserObj. Only the constructor sets it, and the methods below
        /// only read it.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Returns the reconciliation rows as a zipped payload. OptionType chooses between two
        /// shapes. With "Sc Summary" the caller's tnAngleselection is ignored, and angles 1 and 2
        /// are both queried and combined. With any other option, one query runs with the caller's
        /// angle and a single list is compressed.
        /// </summary>
        public clsZipFile Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate, string OptionType)
        {

            // This first table is only a placeholder. Every branch replaces it with a DAL result
            // before it is read.
            DataTable ResultDataTable = new DataTable();
            // The comparison is exact and case-sensitive, so any other spelling takes the
            // single-query path below.
            if (OptionType == "Sc Summary")
            {
                // Both lists start empty rather than null. If a query returns null or no rows, an
                // empty list is still serialized, and the container always has two entries.
                List<StockRecoBenToDelSC> lists1 = new List<StockRecoBenToDelSC>();
                List<StockRecoBenToDelSC> lists2 = new List<StockRecoBenToDelSC>();
                List<ListContainer> listcontainers = new List<ListContainer>();
                // The angle is fixed at 1 here and at 2 in the second query. The other arguments,
                // including OptionType, are the caller's.
                ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).Stockreco(tdPayindate, 1, tdAuctionPayindate, tdCloseoutdate, OptionType);
                // The mapper runs only when the table exists and has rows. Otherwise lists1 keeps
                // its empty list from above.
                if (ResultDataTable != null && ResultDataTable.Rows.Count > 0)
                    lists1 = ListStockRecoBenToDel(ResultDataTable);
                // Second query for angle 2. It reuses the same variable, because the angle 1 table
                // has already been turned into lists1 and is no longer needed.
                ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).Stockreco(tdPayindate, 2, tdAuctionPayindate, tdCloseoutdate, OptionType);
                // Same guard as for angle 1. A null or empty result leaves lists2 empty.
                if (ResultDataTable != null && ResultDataTable.Rows.Count > 0)
                    lists2 = ListStockRecoBenToDel(ResultDataTable);
                // Each list is turned into bytes separately, then both are added to one
                // collection. lists1, the angle 1 list, is passed first and lists2 second, so a
                // consumer that reads the parts by position depends on this argument order.
                listcontainers = Compressor.AddCollection(Compressor.ExeByte(lists1), Compressor.ExeByte(lists2));
                // The two-part container is compressed as one payload, unlike the else branch,
                // which compresses a plain list.
                return Compressor.Execute(listcontainers);
            }
            else
            {
                // The caller's angle goes straight to the DAL, and whatever table comes back is
                // passed to the mapper.
                ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).Stockreco(tdPayindate, tnAngleselection, tdAuctionPayindate, tdCloseoutdate, OptionType);
                // Unlike the summary branch, there is no row-count check here. An empty table maps
                // to an empty list, and a null table makes the mapper throw when it reads Rows.
                List<StockRecoBenToDelSC> modulelistStockreco = ListStockRecoBenToDel(ResultDataTable);
                return Compressor.Execute(modulelistStockreco);
            }
        }
      
        /// <summary>
        /// Drill-down for a single reconciliation line. The client, branch and scrip codes and the
        /// dates go unchanged to the DAL, and the rows come back mapped to StockRecoZoom and
        /// compressed.
        /// </summary>
        public clsZipFile StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            // All filter arguments are passed in the DAL's parameter order. tcClientcode,
            // tcBranchcode and tcScripcode are not checked or trimmed here.
            DataTable ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).StockrecoBreakup(tdPayindate, tnAngleselection, tcClientcode,tcBranchcode, tcScripcode, tdAuctionPayindate, tdCloseoutdate);
            // ListStockRecoZoom indexes each column directly, so the DAL result must contain every
            // column that mapper reads.
            List<StockRecoZoom> modulelistStockreco = ListStockRecoZoom(ResultDataTable);
            // The list is compressed as it is. An empty result still produces a payload, for an
            // empty list.
            return Compressor.Execute(modulelistStockreco);
        }

        /// <summary>
        /// Maps each row of a reconciliation table to a StockRecoBenToDelSC, keeping the row order
        /// of the table. The same mapper serves the summary and single-angle shapes, so the first
        /// group of fields checks Columns.Contains: a missing text column gives "" and a missing
        /// numeric column gives 0. The later fields go through BLLConverter, which takes the row
        /// and the column name.
        /// </summary>
        private static List<StockRecoBenToDelSC> ListStockRecoBenToDel(DataTable dataTable)
        {
            // The null set here is always replaced by the ToList result. Null is returned only if
            // an exception leaves the method before that assignment, and in that case the
            // exception reaches the caller.
            List<StockRecoBenToDelSC> mainlist = null;
            try
            {
                // Each row becomes one object, so the output count equals dataTable.Rows.Count. A
                // table with no rows yields an empty list, not null.
                mainlist = (from DataRow row in dataTable.Rows
                            select new StockRecoBenToDelSC
                            {
                                // Code columns such as the client, scrip and branch codes are read
                                // with StringWithoutTrim, while the name columns use
                                // bllBase.String. The two groups are read through different
                                // helpers, so keep each column with its current helper when adding
                                // new ones.
                                CCLIENTCODE = dataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(row["CCLIENTCODE"], true) : "",
                                CSCRIPCODE = dataTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : "",
                                CCLIENTNAME = dataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : "",
                                CSCRIPNAME = dataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : "",
                                CBRANCHCODE = dataTable.Columns.Contains("CBRANCHCODE") ? bllBase.StringWithoutTrim(row["CBRANCHCODE"], true) : "",
                                CFAMILYCODE = dataTable.Columns.Contains("CFAMILYCODE") ? bllBase.StringWithoutTrim(row["CFAMILYCODE"], true) : "",
                                CTERMCODE = dataTable.Columns.Contains("CTERMCODE") ? bllBase.StringWithoutTrim(row["CTERMCODE"], true) : "",
                                CSUBFAMILY = dataTable.Columns.Contains("CSUBFAMILY") ? bllBase.StringWithoutTrim(row["CSUBFAMILY"], true) : "",
                                CDEALERCODE = dataTable.Columns.Contains("CDEALERCODE") ? bllBase.StringWithoutTrim(row["CDEALERCODE"], true) : "",
                                CTEAMLEADER = dataTable.Columns.Contains("CTEAMLEADER") ? bllBase.StringWithoutTrim(row["CTEAMLEADER"], true) : "",
                                CINTRODUCERCODE = dataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(row["CINTRODUCERCODE"], true) : "",
                                CRELATIONSHIPCODE = dataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.StringWithoutTrim(row["CRELATIONSHIPCODE"], true) : "",
                                NTODELIVER = dataTable.Columns.Contains("NTODELIVER") ? bllBase.Double(row["NTODELIVER"]) : 0,
                                NBENSTOCKS = dataTable.Columns.Contains("NBENSTOCKS") ? bllBase.Double(row["NBENSTOCKS"]) : 0,
                                NDIFFERENCE = dataTable.Columns.Contains("NDIFFERENCE") ? bllBase.Double(row["NDIFFERENCE"]) : 0,                                
                                dTransactiondate = BLLConverter.GetDateTime(row, "dTransactiondate"),
                                nFundedstocks = BLLConverter.GetDouble(row, "nFundedstocks"),
                                dFinancedate = BLLConverter.GetDateTime(row, "dFinancedate"),
                                nFinbalance = BLLConverter.GetDouble(row, "nFinbalance"),
                                nDifference = BLLConverter.GetDouble(row, "nDifference"),
                                CSUBCODE = BLLConverter.GetString(row, "CSUBCODE"),
                                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                                NACCEPTEDQTY = BLLConverter.GetDouble(row, "NACCEPTEDQTY"),
                                NRETURNEDQTY = BLLConverter.GetDouble(row, "NRETURNEDQTY"),
                                NNETRATE = BLLConverter.GetDouble(row, "NNETRATE"),
                                NRUNNINGBALANCE = BLLConverter.GetDouble(row, "NRUNNINGBALANCE")
                            }).ToList();
            }
            finally
            {
            }

            // Returns the mapped list. Callers compress it directly, so its order is the order of
            // the DAL result.
            return mainlist;
        }

        /// <summary>
        /// Maps breakup rows to StockRecoZoom. There are no Columns.Contains guards here, so a
        /// missing column makes the DataRow indexer throw. Only DBNull values fall back to a
        /// default: "" for text, 0 for numbers and DateTime.MinValue for the transaction date.
        /// </summary>
        private static List<StockRecoZoom> ListStockRecoZoom(DataTable dataTable)
        {
            // Set to the ToList result, which holds one entry per row, possibly none.
            List<StockRecoZoom> mainlist = null;
            try
            {
                // Each field checks for DBNull before converting, so a null database value becomes
                // the default rather than being passed to the bllBase helper.
                mainlist = (from DataRow row in dataTable.Rows
                            select new StockRecoZoom
                            {
                                // CCLIENTCODE writes the DBNull test the other way round from the
                                // lines below it, but the outcome is the same: DBNull gives "",
                                // and any other value is converted.
                                CCLIENTCODE = row["CCLIENTCODE"] == DBNull.Value ? "" : bllBase.String(row["CCLIENTCODE"], true),
                                CSCRIPCODE = row["CSCRIPCODE"] != DBNull.Value ? bllBase.String(row["CSCRIPCODE"], true) : "",
                                CSCRIPNAME = row["CSCRIPNAME"] != DBNull.Value ? bllBase.String(row["CSCRIPNAME"], true) : "",
                                CEXCHCODE = row["CEXCHCODE"] != DBNull.Value ? bllBase.String(row["CEXCHCODE"], true) : "",
                                CBOOKTYPE = row["CBOOKTYPE"] != DBNull.Value ? bllBase.String(row["CBOOKTYPE"], true) : "",
                                CBOOKTYPECODE = row["CBOOKTYPECODE"] != DBNull.Value ? bllBase.String(row["CBOOKTYPECODE"], true) : "",
                                NSETTLEMENT = row["NSETTLEMENT"] != DBNull.Value ? bllBase.Int32(row["NSETTLEMENT"]) : 0,
                                DTRANSACTIONDATE = row["DTRANSACTIONDATE"] != DBNull.Value ? bllBase.DateTime(row["DTRANSACTIONDATE"]) : DateTime.MinValue,
                                NTODELIVER = row["NTODELIVER"] != DBNull.Value ? bllBase.Double(row["NTODELIVER"]) : 0,
                                NBENSTOCKS = row["NBENSTOCKS"] != DBNull.Value ? bllBase.Double(row["NBENSTOCKS"]) : 0,
                                NDIFFERENCE = row["NDIFFERENCE"] != DBNull.Value ? bllBase.Double(row["NDIFFERENCE"]) : 0,
                            }).ToList();
            }
            finally
            {
            }
            // Returns the list in the table's row order. StockrecoBreakup compresses it unchanged.
            return mainlist;
        }
        /// <summary>
        /// Valuation data as a compressed list. The same tnAngleselection is sent to the DAL and to
        /// the mapper, so the fields that get mapped match the shape of the query that ran.
        /// </summary>
        public clsZipFile getStockValuation(int tnAngleselection,DateTime tdHoldingupto)
        {           
            // Same DAL call as in getDosStockValuation, but here the table is mapped to objects
            // rather than sorted and written to a file.
            DataTable ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).getStockValuation(tnAngleselection,tdHoldingupto);
            // ListStockViolation chooses its field set from the angle. Angle 1 gives client-level
            // rows, and any other value gives scrip-level rows.
            List<StockViolationSC> modulelst = ListStockViolation(ResultDataTable, tnAngleselection);
            // The list is compressed whole. An empty table gives a payload holding an empty list.
            return Compressor.Execute(modulelst);
        }
        /// <summary>
        /// Builds StockViolationSC objects from a valuation table. Every field is guarded by
        /// Columns.Contains, so a missing numeric column gives 0 and a missing text column gives
        /// "". The two branches differ only in which properties they fill.
        /// </summary>
        private static List<StockViolationSC> ListStockViolation(DataTable dataTable, int tnAngleselection)
        {
            // Replaced by the ToList result in either branch. Null is returned only if the mapping
            // throws.
            List<StockViolationSC> mainlist = null;
            try
            {
                // Exactly 1 selects the client-level mapping. Any other number, including 0 or a
                // negative value, falls to the scrip-level mapping in the else branch.
                if (tnAngleselection == 1)
                {
                    // Client-level mapping. It fills the client, branch and hierarchy codes and
                    // names together with all the collateral and demat value columns. It does not
                    // set CSCRIPCODE or CSCRIPNAME.
                    mainlist = (from DataRow row in dataTable.Rows
                                select new StockViolationSC
                                {
                                    // The name columns from CROCODE to Cdealername add ?? "" after
                                    // bllBase.String, so a null result from that helper still
                                    // becomes "". The head and manager code and name pairs further
                                    // down use the plain ternary only.
                                    CCLIENTCODE = dataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(row["CCLIENTCODE"], true) : "",
                                    CCLIENTNAME = dataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : "",
                                    CBRANCHCODE = dataTable.Columns.Contains("CBRANCHCODE") ? bllBase.StringWithoutTrim(row["CBRANCHCODE"], true) : "",
                                    CFAMILY = dataTable.Columns.Contains("CFAMILY") ? bllBase.StringWithoutTrim(row["CFAMILY"], true) : "",
                                    CSUBFAMILY = dataTable.Columns.Contains("CSUBFAMILY") ? bllBase.StringWithoutTrim(row["CSUBFAMILY"], true) : "",
                                    CDEALER = dataTable.Columns.Contains("CDEALER") ? bllBase.StringWithoutTrim(row["CDEALER"], true) : "",
                                    CTEAMLEADER = dataTable.Columns.Contains("CTEAMLEADER") ? bllBase.StringWithoutTrim(row["CTEAMLEADER"], true) : "",
                                    CINTRODUCERCODE = dataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(row["CINTRODUCERCODE"], true) : "",
                                    CRELATIONSHIPCODE = dataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.StringWithoutTrim(row["CRELATIONSHIPCODE"], true) : "",
                                    NCASHCOLLAT = dataTable.Columns.Contains("NCASHCOLLAT") ? bllBase.Double(row["NCASHCOLLAT"]) : 0,
                                    NDERCOLLAT = dataTable.Columns.Contains("NDERCOLLAT") ? bllBase.Double(row["NDERCOLLAT"]) : 0,
                                    NTOTCOLLAT = dataTable.Columns.Contains("NTOTCOLLAT") ? bllBase.Double(row["NTOTCOLLAT"]) : 0,
                                    NCASHCOLLATHCUT = dataTable.Columns.Contains("NCASHCOLLATHCUT") ? bllBase.Double(row["NCASHCOLLATHCUT"]) : 0,
                                    NDERCOLLATHCUT = dataTable.Columns.Contains("NDERCOLLATHCUT") ? bllBase.Double(row["NDERCOLLATHCUT"]) : 0,
                                    NTOTCOLLATHCUT = dataTable.Columns.Contains("NTOTCOLLATHCUT") ? bllBase.Double(row["NTOTCOLLATHCUT"]) : 0,
                                    NDEMATSTOCKVALUE = dataTable.Columns.Contains("NDEMATSTOCKVALUE") ? bllBase.Double(row["NDEMATSTOCKVALUE"]) : 0,
                                    NDEMATMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATMARSTOCKVALUE") ? bllBase.Double(row["NDEMATMARSTOCKVALUE"]) : 0,
                                    NDEMATNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONMARSTOCKVALUE"]) : 0,
                                    NDEMATHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONMARHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONMARHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATNONMARHCUTSTOCKVALUE"]) : 0,
                                    NDEMATAPPROVEDMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPROVEDMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPROVEDMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPROVEDNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPROVEDNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPROVEDNONMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPRHCUTNONMARSTKVAL = dataTable.Columns.Contains("NDEMATAPPRHCUTNONMARSTKVAL") ? bllBase.Double(row["NDEMATAPPRHCUTNONMARSTKVAL"]) : 0,
                                    NDEMATNBELMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELNONMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELNONMARHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELNONMARHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELNONMARHCUTSTOCKVALUE"]) : 0,
                                    NDEMATAPPNBFCHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPNBFCHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPNBFCHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPROVEDMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPROVEDMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPROVEDMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPRNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPRNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPRNONMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPROVEDMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPROVEDMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPROVEDMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPRNONMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPRNONMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPRNONMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPHCUTMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPHCUTMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPHCUTMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPRHCUTNONMARSTKVAL = dataTable.Columns.Contains("NDEMATNONAPPRHCUTNONMARSTKVAL") ? bllBase.Double(row["NDEMATNONAPPRHCUTNONMARSTKVAL"]) : 0,
                                    NDEMATNBFCNONAPPMARSTKVAL = dataTable.Columns.Contains("NDEMATNBFCNONAPPMARSTKVAL") ? bllBase.Double(row["NDEMATNBFCNONAPPMARSTKVAL"]) : 0,
                                    NDEMATNBFCNONAPPRNONMARSTKVAL = dataTable.Columns.Contains("NDEMATNBFCNONAPPRNONMARSTKVAL") ? bllBase.Double(row["NDEMATNBFCNONAPPRNONMARSTKVAL"]) : 0,
                                    NDEMATNONAPPHCUTNBFCMARSTKVAL = dataTable.Columns.Contains("NDEMATNONAPPHCUTNBFCMARSTKVAL") ? bllBase.Double(row["NDEMATNONAPPHCUTNBFCMARSTKVAL"]) : 0,
                                    NNONAPPRHCUTNONNBFCMARSTKVAL = dataTable.Columns.Contains("NNONAPPRHCUTNONNBFCMARSTKVAL") ? bllBase.Double(row["NNONAPPRHCUTNONNBFCMARSTKVAL"]) : 0,
                                    NDEMATHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATHCUTSTOCKVALUE"]) : 0,
                                    CROCODE = dataTable.Columns.Contains("CROCODE") ? (bllBase.String(row["CROCODE"], true) ?? "") : "",
                                    CZOCODE = dataTable.Columns.Contains("CZOCODE") ? (bllBase.String(row["CZOCODE"], true) ?? "") : "",
                                    CRONAME = dataTable.Columns.Contains("CRONAME") ? (bllBase.String(row["CRONAME"], true) ?? "") : "",
                                    CZONAME = dataTable.Columns.Contains("CZONAME") ? (bllBase.String(row["CZONAME"], true) ?? "") : "",
                                    CBRANCHNAME = dataTable.Columns.Contains("CBRANCHNAME") ? (bllBase.String(row["CBRANCHNAME"], true) ?? "") : "",
                                    Cfamilyname = dataTable.Columns.Contains("Cfamilyname") ? (bllBase.String(row["Cfamilyname"], true) ?? "") : "",
                                    Csubfamilyname = dataTable.Columns.Contains("Csubfamilyname") ? (bllBase.String(row["Csubfamilyname"], true) ?? "") : "",
                                    Cteamleadername = dataTable.Columns.Contains("Cteamleadername") ? (bllBase.String(row["Cteamleadername"], true) ?? "") : "",
                                    Cintroducername = dataTable.Columns.Contains("Cintroducername") ? (bllBase.String(row["Cintroducername"], true) ?? "") : "",
                                    Crelationshipname = dataTable.Columns.Contains("Crelationshipname") ? (bllBase.String(row["Crelationshipname"], true) ?? "") : "",
                                    Cdealername = dataTable.Columns.Contains("Cdealername") ? (bllBase.String(row["Cdealername"], true) ?? "") : "",
                                   
                                    Cnationalheadcode = dataTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(row["Cnationalheadcode"],true):"" ,
                                    Cnationalheadname = dataTable.Columns.Contains("Cnationalheadname") ? bllBase.String(row["Cnationalheadname"], true) : "",
                                    
                                    Cregionalheadcode = dataTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(row["Cregionalheadcode"], true) : "",
                                    Cregionalheadname = dataTable.Columns.Contains("Cregionalheadname") ? bllBase.String(row["Cregionalheadname"], true) : "",

                                    Cregionalmanagercode = dataTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(row["Cregionalmanagercode"], true) : "",
                                    Cregionalmanagername = dataTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(row["Cregionalmanagername"], true) : "",

                                    Careamanagercode = dataTable.Columns.Contains("Careamanagercode") ? bllBase.String(row["Careamanagercode"], true) : "",
                                    Careamanagername = dataTable.Columns.Contains("Careamanagername") ? bllBase.String(row["Careamanagername"], true) : "",

                                    Cbranchmanagercode = dataTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(row["Cbranchmanagercode"], true) : "",
                                    Cbranchmanagername = dataTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(row["Cbranchmanagername"], true) : "",

                                    Cclusterheadcode = dataTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(row["Cclusterheadcode"], true) : "",
                                    Cclusterheadname = dataTable.Columns.Contains("Cclusterheadname") ? bllBase.String(row["Cclusterheadname"], true) : "",

                                    Cteammanagercode = dataTable.Columns.Contains("Cteammanagercode") ? bllBase.String(row["Cteammanagercode"], true) : "",
                                    Cteammanagername = dataTable.Columns.Contains("Cteammanagername") ? bllBase.String(row["Cteammanagername"], true) : "",
                                }).ToList();
                }
                else
                {
                    // Scrip-level mapping for any angle other than 1. It sets only the scrip code
                    // and name and the same numeric value columns as the client branch, and it
                    // does not assign the client or hierarchy properties.
                    mainlist = (from DataRow row in dataTable.Rows
                                select new StockViolationSC
                                {
                                    // The scrip code uses StringWithoutTrim and the scrip name
                                    // uses bllBase.String, the same split between code and name
                                    // columns used in ListStockRecoBenToDel.
                                    CSCRIPCODE = dataTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : "",
                                    CSCRIPNAME = dataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : "",
                                    NCASHCOLLAT = dataTable.Columns.Contains("NCASHCOLLAT") ? bllBase.Double(row["NCASHCOLLAT"]) : 0,
                                    NDERCOLLAT = dataTable.Columns.Contains("NDERCOLLAT") ? bllBase.Double(row["NDERCOLLAT"]) : 0,
                                    NTOTCOLLAT = dataTable.Columns.Contains("NTOTCOLLAT") ? bllBase.Double(row["NTOTCOLLAT"]) : 0,
                                    NCASHCOLLATHCUT = dataTable.Columns.Contains("NCASHCOLLATHCUT") ? bllBase.Double(row["NCASHCOLLATHCUT"]) : 0,
                                    NDERCOLLATHCUT = dataTable.Columns.Contains("NDERCOLLATHCUT") ? bllBase.Double(row["NDERCOLLATHCUT"]) : 0,
                                    NTOTCOLLATHCUT = dataTable.Columns.Contains("NTOTCOLLATHCUT") ? bllBase.Double(row["NTOTCOLLATHCUT"]) : 0,
                                    NDEMATSTOCKVALUE = dataTable.Columns.Contains("NDEMATSTOCKVALUE") ? bllBase.Double(row["NDEMATSTOCKVALUE"]) : 0,
                                    NDEMATMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATMARSTOCKVALUE") ? bllBase.Double(row["NDEMATMARSTOCKVALUE"]) : 0,
                                    NDEMATNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONMARSTOCKVALUE"]) : 0,
                                    NDEMATHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONMARHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONMARHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATNONMARHCUTSTOCKVALUE"]) : 0,
                                    NDEMATAPPROVEDMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPROVEDMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPROVEDMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPROVEDNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPROVEDNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPROVEDNONMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATAPPRHCUTNONMARSTKVAL = dataTable.Columns.Contains("NDEMATAPPRHCUTNONMARSTKVAL") ? bllBase.Double(row["NDEMATAPPRHCUTNONMARSTKVAL"]) : 0,
                                    NDEMATNBELMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELNONMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNBELNONMARHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATNBELNONMARHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATNBELNONMARHCUTSTOCKVALUE"]) : 0,
                                    NDEMATAPPNBFCHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATAPPNBFCHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATAPPNBFCHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPROVEDMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPROVEDMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPROVEDMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPRNONMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPRNONMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPRNONMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPHCUTMARSTOCKVALUE = dataTable.Columns.Contains("NDEMATNONAPPHCUTMARSTOCKVALUE") ? bllBase.Double(row["NDEMATNONAPPHCUTMARSTOCKVALUE"]) : 0,
                                    NDEMATNONAPPROVEDMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPROVEDMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPROVEDMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPRNONMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPRNONMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPRNONMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPHCUTMARSTOCKVALUE1 = dataTable.Columns.Contains("NDEMATNONAPPHCUTMARSTOCKVALUE1") ? bllBase.Double(row["NDEMATNONAPPHCUTMARSTOCKVALUE1"]) : 0,
                                    NDEMATNONAPPRHCUTNONMARSTKVAL = dataTable.Columns.Contains("NDEMATNONAPPRHCUTNONMARSTKVAL") ? bllBase.Double(row["NDEMATNONAPPRHCUTNONMARSTKVAL"]) : 0,
                                    NDEMATNBFCNONAPPMARSTKVAL = dataTable.Columns.Contains("NDEMATNBFCNONAPPMARSTKVAL") ? bllBase.Double(row["NDEMATNBFCNONAPPMARSTKVAL"]) : 0,
                                    NDEMATNBFCNONAPPRNONMARSTKVAL = dataTable.Columns.Contains("NDEMATNBFCNONAPPRNONMARSTKVAL") ? bllBase.Double(row["NDEMATNBFCNONAPPRNONMARSTKVAL"]) : 0,
                                    NDEMATNONAPPHCUTNBFCMARSTKVAL = dataTable.Columns.Contains("NDEMATNONAPPHCUTNBFCMARSTKVAL") ? bllBase.Double(row["NDEMATNONAPPHCUTNBFCMARSTKVAL"]) : 0,
                                    NNONAPPRHCUTNONNBFCMARSTKVAL = dataTable.Columns.Contains("NNONAPPRHCUTNONNBFCMARSTKVAL") ? bllBase.Double(row["NNONAPPRHCUTNONNBFCMARSTKVAL"]) : 0,
                                    NDEMATHCUTSTOCKVALUE = dataTable.Columns.Contains("NDEMATHCUTSTOCKVALUE") ? bllBase.Double(row["NDEMATHCUTSTOCKVALUE"]) : 0,
                                }).ToList();
                }
               
            }
            finally
            {
            }

            // The list keeps the table's row order. getStockValuation passes it on to Compressor.
            return mainlist;
        }

        /// <summary>
        /// Produces a file-based valuation report and returns it zipped. tnFileType 2 writes XML
        /// and returns its generated name through p_OutputType. Any other value prints a text
        /// report through StockValuationDOS and sets p_OutputType to "". The method returns null
        /// without writing anything when the result has no rows.
        /// </summary>
        public clsZipFile getDosStockValuation(int tnAngleselection, DateTime tdHoldingupto, int tnFileType,int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {
             try
            {
                // Both tables start null. ResultDataTable is filled on the next line, and
                // FilterData only after the sort order is chosen.
                DataTable ResultDataTable = null;
                DataTable FilterData = null;
                // The same DAL query as getStockValuation. The sorting and output below run on
                // this table without mapping it to objects.
                ResultDataTable = new dalStockRecoBenToDel(CurrUserObj).getStockValuation(tnAngleselection, tdHoldingupto);             

                // OptionType and tcReportOutput together choose the sort keys. Only "Stockwise"
                // and "Code Wise" set a sort. Any other tcReportOutput leaves DefaultView
                // unsorted, so the rows keep the order the DAL returned.
                if (OptionType == "Segment Condition")
                {
                    // For "Segment Condition" the report is sorted either by scrip code, or by the
                    // RO code, then the ZO code, then DDate. The table must contain these columns,
                    // or setting Sort throws.
                    if (tcReportOutput == "Stockwise")
                        ResultDataTable.DefaultView.Sort = "Cscripcode";
                    else if (tcReportOutput == "Code Wise")
                        ResultDataTable.DefaultView.Sort = "CROCode,CZOCode,DDate";
                }
                else
                {
                    // For every other option, "Stockwise" sorts by cOwnerType, and "Code Wise"
                    // sorts through the seven hierarchy code columns, from national head down to
                    // team manager, in that order.
                    if (tcReportOutput == "Stockwise")
                        ResultDataTable.DefaultView.Sort = "cOwnerType";
                    else if (tcReportOutput == "Code Wise")
                        ResultDataTable.DefaultView.Sort = "Cnationalheadcode,Cregionalheadcode,Cregionalmanagercode,Careamanagercode,Cbranchmanagercode,Cclusterheadcode,Cteammanagercode";

                }

                // Sort changes only the view, not ResultDataTable.Rows, so ToTable is what
                // produces a table whose rows are physically in the chosen order for the writers
                // below.
                FilterData = ResultDataTable.DefaultView.ToTable();

                // File type 2 goes to the XML export. Types 0, 1, 3 and any other value go to the
                // text report branch.
                if (tnFileType == 2)
                {
                    // When there are no rows, no XML file is written and control falls through to
                    // the empty return at the end.
                    if (ResultDataTable.Rows.Count > 0)
                    {                                              
                        string OutputType = string.Empty;                      
                        // A new GUID string is the file name, so each call gets its own name. The
                        // caller gets that name back through p_OutputType.
                        OutputType = Guid.NewGuid().ToString();
                        // Writes the sorted FilterData, not the unsorted ResultDataTable, under
                        // the GUID name.
                        XmlFileWriter.DataTableToXml(FilterData, OutputType, true);
                        p_OutputType = OutputType;
                        // The zip is built from the file just written. The name in p_OutputType
                        // and the name given to ServerZip are the same string.
                        return ServerZip.fnZipData(OutputType);
                    }
                }
                else
                {
                    // Here the rows of the sorted copy are counted. An empty result skips the
                    // printer and returns null.
                    if (FilterData.Rows.Count > 0)
                    {
                        bool lcSetUpRunDate = true;
                        bool lcSetUpRunTime = true;
                        // The heading text starts with "Holding Up To " and the holding date.
                        // ToLocalTime leaves a Local value unchanged and treats an Unspecified or
                        // Utc value as UTC, so the printed date can move by a day near midnight.
                        string checkreporttype = "Holding Up To " + Convert.ToDateTime(tdHoldingupto).ToLocalTime().ToShortDateString()+"'";
                        // The report object also takes the current user. The properties set below
                        // must all be assigned before PrintBody runs.
                        StockValuationDOS objStockValuationDOS = new StockValuationDOS(CurrUserObj);
                        // Maps the file type to a report code: 0 gives "E", 1 gives "P", and 3 or
                        // any other value gives "". Type 2 never gets here, because it takes the
                        // XML branch.
                        objStockValuationDOS.tcReportselect = tnFileType == 0 ? "E" : tnFileType == 1 ? "P" : tnFileType ==3?"":"";
                        objStockValuationDOS.gcFinancialyear = CurrUserObj.FinancialYear;
                        // An empty name gives "StockValuationDOS". Any other name is used as a
                        // prefix: for example, "Jan" gives "JanStockValuationDOS".
                        objStockValuationDOS.tcOutputfile = tcfilename == string.Empty ? "StockValuationDOS" : tcfilename + "StockValuationDOS";
                        objStockValuationDOS.tnTotcopies = tncopies;
                        objStockValuationDOS.gcFirmname = CurrUserObj.CompanyName;
                        // Both run date and run time flags are always true here, taken from the
                        // two local variables above.
                        objStockValuationDOS.gcSetUpRunDate = lcSetUpRunDate;
                        objStockValuationDOS.gcSetUpRunTime = lcSetUpRunTime;
                        objStockValuationDOS.lcDateFrom = checkreporttype;
                        // The body is printed from the sorted table. OptionType is passed through
                        // so the report can follow the same segment choice that picked the sort
                        // keys.
                        objStockValuationDOS.PrintBody(FilterData, OptionType);
                        p_OutputType = string.Empty;
                        // The zip is made from tcOutputfile, the name set above, and p_OutputType
                        // is "" because the text report is not returned by name.
                        return ServerZip.fnZipData(objStockValuationDOS.tcOutputfile);
                    }
                }
                // Reached when the chosen branch found no rows. The out parameter is still set,
                // because C# requires it on every return path, and null tells the caller there was
                // nothing to write.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                // Any failure, including a sort column missing from the DAL result or a null
                // table, reaches the caller from here.
                throw ex;
            }
        }  
    }
}
