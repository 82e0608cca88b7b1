/*
 * Builds the data for holding-statement and demat reconciliation reports and returns it as a
 * clsZipFile. Each public method creates dalHoldingStatement objects for the current user and
 * fetches one or more DataTables. A private mapper turns each row into a model object, and
 * Compressor packs the resulting lists: AddCollection over ExeByte blocks, then Execute. The
 * Wealth Spectrum V5.2 option is the exception: it writes CSV files through SaveFileCsv and zips
 * them with Compressor.createZip. An option string picks the mapper, the number of packed
 * collections and the fetch mode. Both public methods share the DalHoldingStatementObj field and
 * clear it in their finally blocks through ReleaseResources, along with the tables and lists they
 * built.
 */
using System;
using System.Data;
using Model;
using DAL;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.DirectoryServices;

namespace BLL
{
    /// <summary>
    /// Report business-logic class for one user. Every public call builds its own data-access
    /// objects, so no fetched data is kept between calls. The only state that outlives a call is
    /// the user object and the shared DAL field, which each finally block clears.
    /// </summary>
    public class bllHoldingStatement : BllDisposable
    {
        /// <summary>
        /// The user passed to every dalHoldingStatement constructor in this class, so each fetch
        /// runs in that user's context.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Set by both public methods at their start and disposed by ReleaseResources in their
        /// finally blocks. Between calls it is null.
        /// </summary>
        private dalHoldingStatement DalHoldingStatementObj = null;

        /// <summary>
        /// Stores the caller's user object. No data access happens until a report method is called.
        /// </summary>
        public bllHoldingStatement(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region Destructor

        /// <summary>
        /// Disposes the shared DAL object if one is still held, then nulls the field. Because of
        /// the null check it can run after GetHoldingStatementDetails has already disposed and
        /// cleared the field itself. A second call does nothing.
        /// </summary>
        private void ReleaseResources()
        {
            if (DalHoldingStatementObj != null) DalHoldingStatementObj.Dispose();
            DalHoldingStatementObj = null;
        }

        #endregion Destructor

        #region ------- Holding Statement Report -------

        /// <summary>
        /// Runs one holding-statement query with all filters passed straight to the DAL.
        /// lcOptionType picks one of three row mappers, and the single resulting list is compressed
        /// into a clsZipFile. For example, if lcOptionType equals string-table entry 532223, rows
        /// become POAstockreco objects. Any value matching neither tested entry falls to the
        /// HoldingStatementSC mapping in GetListOfDatTableMT5050.
        /// </summary>
        public Model.clsZipFile GetHoldingStatementDetails(DateTime tdStartdate, DateTime tdEnddate, String tcBeneficiaryfilter, String tcScripfilter, Int32 tnIncludenotionalentries, Int32 tnAngleSelection, String tcClientfilter, Int32 tnchkIncomplete, String lcOptionType)
        {
            // Declared before the try so the finally block can dispose the table even when the
            // fetch or the mapping throws.
            DataTable ldt = null;
            // Assigned to the shared field rather than a local, so ReleaseResources can still
            // dispose it if the query throws before the explicit Dispose below.
            DalHoldingStatementObj = new dalHoldingStatement(CurrUserObj);
            // The three typed lists start empty, so the finally block always has lists to hand to
            // DisposeGenericList whichever branch ran.
            List<ListContainer> loContainer = new List<ListContainer>();
            List<HoldingStatementSC> loRetObj = new List<HoldingStatementSC>();
            List<CusaRegisterReport> regobj = new List<CusaRegisterReport>();
            List<POAstockreco> poaobj = new List<POAstockreco>();
            try
            {
                // All nine arguments go to the DAL unchanged; this method does no filtering or
                // validation of its own.
                ldt = DalHoldingStatementObj.GetHoldingStatementDetails(tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tnIncludenotionalentries, tnAngleSelection, tcClientfilter, tnchkIncomplete, lcOptionType);
                // The DAL object is disposed as soon as the table is in hand, before mapping and
                // compression. Setting the field to null stops ReleaseResources from disposing it
                // a second time.
                DalHoldingStatementObj.Dispose();
                DalHoldingStatementObj = null;

                // Plain string equality, so the match is exact and case-sensitive against
                // string-table entry 532194. Only one of the three branches runs, and only its
                // list is filled.
                if (lcOptionType == global::Reports.StringTable.Get(532194))
                {
                    // Maps rows to CusaRegisterReport, then compresses that one list as the only
                    // collection in the container.
                    regobj = GetListOfCusaRegister(ldt);
                    loContainer = Compressor.AddCollection(Compressor.ExeByte(regobj));
                }
                else if (lcOptionType == global::Reports.StringTable.Get(532223))
                {
                    // Same pattern as the other branches, with rows mapped to POAstockreco.
                    poaobj = GetListOfPOAStockReco(ldt);
                    loContainer = Compressor.AddCollection(Compressor.ExeByte(poaobj));
                }
                else
                {
                    // The fallback branch uses the mapper that reads cDespID/cDespCode-style
                    // columns, not GetListOfHoldingStatementSC.
                    loRetObj = GetListOfDatTableMT5050(ldt);
                    loContainer = Compressor.AddCollection(Compressor.ExeByte(loRetObj));
                }

                // Execute turns the single-collection container into the clsZipFile the caller
                // receives.
                return Compressor.Execute(loContainer);
            }
            catch (Exception e) { throw e; }
            finally
            {
                // Runs on success and on failure. The DAL is released first, then the table and
                // each list the method may have created.
                ReleaseResources();
                DisposeDataTable(ref ldt);
                DisposeDataTable(ref ldt);
                DisposeGenericList(ref poaobj);
                DisposeGenericList(ref loRetObj);
                DisposeGenericList(ref regobj);
                DisposeGenericList(ref loContainer);
            }
        }

        /// <summary>
        /// Projects each row into a CusaRegisterReport through the bllBase converters. Row access
        /// is by column name, so every listed column must exist in the table; a missing name makes
        /// the DataRow indexer throw. An empty table gives an empty list.
        /// </summary>
        private List<CusaRegisterReport> GetListOfCusaRegister(DataTable table)
        {
            List<CusaRegisterReport> regobj = (from DataRow dr in table.Rows
                                               select new CusaRegisterReport
                                               {
                                                   // Text columns go through bllBase.String with a true
                                                   // flag, numbers through Double or Int32, and dates
                                                   // through DateTime. The property names match the
                                                   // column names apart from case.
                                                   cClientcode = bllBase.String(dr["cClientcode"], true),
                                                   cClientname = bllBase.String(dr["cClientname"], true),
                                                   cScripcode = bllBase.String(dr["cScripcode"], true),
                                                   Scripname = bllBase.String(dr["Scripname"], true),
                                                   cExchangecr = bllBase.String(dr["cExchangecr"], true),
                                                   cBooktypecr = bllBase.String(dr["cBooktypecr"], true),
                                                   cBookTypeCodecr = bllBase.String(dr["cBookTypeCodecr"], true),
                                                   cBookTypeCodedr = bllBase.String(dr["cBookTypeCodedr"], true),
                                                   nVallancr = bllBase.Double(dr["nVallancr"]),
                                                   dReceiptdate = bllBase.DateTime(dr["dReceiptdate"]),
                                                   nSellquantity = bllBase.Double(dr["nSellquantity"]),
                                                   cExchangedr = bllBase.String(dr["cExchangedr"], true),
                                                   cBooktypedr = bllBase.String(dr["cBooktypedr"], true),
                                                   nVallandr = bllBase.Double(dr["nVallandr"]),
                                                   dBuydate = bllBase.DateTime(dr["dBuydate"]),
                                                   nBuyquantity = bllBase.Double(dr["nBuyquantity"]),
                                                   cBranchCode = bllBase.String(dr["cBranchCode"], true),
                                                   cTermCode = bllBase.String(dr["cTermCode"], true),
                                                   nErrorFlag = bllBase.Int32(dr["nErrorFlag"]),
                                                   nStockQty = bllBase.Double(dr["nStockQty"])
                                               }).ToList();
            // Returns a new list that does not depend on the table's lifetime, so the caller can
            // dispose the table afterwards.
            return regobj;
        }

        /// <summary>
        /// Projects each row into a POAstockreco through BLLConverter, which takes the row and a
        /// column name. Some column names are literals and others come from numbered string-table
        /// entries, so a renamed column must be changed wherever its name is defined.
        /// </summary>
        private List<POAstockreco> GetListOfPOAStockReco(DataTable table)
        {
            List<POAstockreco> poaobj = (from DataRow dr in table.Rows
                                         select new POAstockreco
                                         {
                                             // Each property gets the result of
                                             // BLLConverter.GetString or GetDouble for one column;
                                             // no values are combined or computed here.
                                             CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                             CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                                             CBRCODE = BLLConverter.GetString(dr, global::Reports.StringTable.Get(131578)),
                                             CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                                             CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                                             CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                                             CTERMCODE = BLLConverter.GetString(dr, global::Reports.StringTable.Get(193189)),
                                             CDEALERCODE = BLLConverter.GetString(dr, global::Reports.StringTable.Get(193145)),
                                             CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                                             CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                                             CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                                             CSCRIPCODE = BLLConverter.GetString(dr, global::Reports.StringTable.Get(204161)),
                                             CSCRIPNAME = BLLConverter.GetString(dr, global::Reports.StringTable.Get(204140)),
                                             NNETQTY = BLLConverter.GetDouble(dr, global::Reports.StringTable.Get(1110828)),
                                             NPOAQTY = BLLConverter.GetDouble(dr, global::Reports.StringTable.Get(1102571)),
                                             NDIFFERENCE = BLLConverter.GetDouble(dr, global::Reports.StringTable.Get(293324)),
                                             CISINCODE = BLLConverter.GetString(dr, global::Reports.StringTable.Get(204532)),
                                             cBsecode = BLLConverter.GetString(dr, global::Reports.StringTable.Get(216059)),
                                             cNseSymbol = BLLConverter.GetString(dr, global::Reports.StringTable.Get(216076)),
                                             cNseseries = BLLConverter.GetString(dr, global::Reports.StringTable.Get(1213952)),
                                             cpoagiven = BLLConverter.GetString(dr, global::Reports.StringTable.Get(107724))
                                         }).ToList();
            return poaobj;
        }

        /// <summary>
        /// Maps the reconciliation rows fetched in the DEMAT-TRANSACTION-RECONCILIATION-5.50 branch
        /// into HoldingStatementSC. Several properties read columns with other names: BENDPCODE
        /// comes from BID, CCLIENTDPCODE from CLTDPID and NTRANSACTIONNO from surno. None of the
        /// columns is guarded, so all must be present.
        /// </summary>
        private List<HoldingStatementSC> GetListOfHoldingStatementSC(DataTable table)
        {
            List<HoldingStatementSC> loRetObj = (from DataRow dr in table.Rows
                                                 select new Model.HoldingStatementSC
                                                 {
                                                     // Strings are read with bllBase.StringWithoutTrim,
                                                     // unlike the CUSA mapper which uses bllBase.String.
                                                     BENDPID = bllBase.StringWithoutTrim(dr["BENDPID"], true),
                                                     BENDPCODE = bllBase.StringWithoutTrim(dr["BID"], true),
                                                     SCRIPCODE = bllBase.StringWithoutTrim(dr["SCRIPCODE"], true),
                                                     SCRIPNAME = bllBase.StringWithoutTrim(dr["SCRIPNAME"], true),
                                                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["cClientCode"], true),
                                                     CCLIENTNAME = bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true),
                                                     CBRANCHCODE = bllBase.StringWithoutTrim(dr["CBRANCHCODE"], true),
                                                     TRANSFERDATE = bllBase.DateTime(dr["TRANSFERDATE"]),
                                                     NRECQTY = bllBase.Double(dr["NRECQTY"]),
                                                     NGIVQTY = bllBase.Double(dr["NGIVQTY"]),
                                                     CCLIENTID = bllBase.StringWithoutTrim(dr["CCLIENTID"], true),
                                                     CCLIENTDPCODE = bllBase.StringWithoutTrim(dr["CLTDPID"], true),
                                                     CNSDLCMBPID = bllBase.StringWithoutTrim(dr["CNSDLCMBPID"], true),
                                                     NMATCHQTY = bllBase.Double(dr["NMATCHQTY"]),
                                                     NMISMATCH = bllBase.Double(dr["NMISMATCH"]),
                                                     NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                                                     NTRANSACTIONNO = bllBase.Double(dr["surno"]),
                                                     CFAMILY = bllBase.StringWithoutTrim(dr["CFAMILY"], true),
                                                     CSUBFAMILY = bllBase.StringWithoutTrim(dr["CSUBFAMILY"], true),
                                                     CDEALER = bllBase.StringWithoutTrim(dr["CDEALER"], true),
                                                     CTEAMLEADER = bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true),
                                                     CINTRODUCERCODE = bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true),
                                                     CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true),
                                                 }).ToList();
            // Returns the mapped list; the caller splits it into chunks.
            return loRetObj;
        }

        #endregion ------- Holding Statement Report -------

        #region ------- Dematerialisation Transaction Reconciliation Report -------

        /// <summary>
        /// Builds one of three report families, chosen by substrings of Option. Margin 50:50 gives
        /// one compressed list. Wealth Spectrum gives either two CSV files in a zip (V5.2) or two
        /// compressed lists. Every other option gives six chunked HoldingStatementSC collections.
        /// The filter arguments reach only the DAL call used for the six-collection family; the
        /// other families use just tdStartdate and Option.
        /// </summary>
        public Model.clsZipFile DematTransactionReconciliation(DateTime tdStartdate, DateTime tdEnddate, String tcBeneficiaryfilter, String tcScripfilter, String tcDematfilter, String Option)
        {
            // Both tables start as empty DataTables rather than null, so the finally block can
            // always dispose them.
            DataTable loRetObj = new DataTable();
            DataTable loRetObj1 = new DataTable();
            List<ModMargin5050> lstMargin5050 = new List<ModMargin5050>();
            List<ListContainer> loContainer = new List<ListContainer>();
            // This shared DAL instance is used only by the Margin branch. The other branches
            // create their own dalHoldingStatement objects.
            DalHoldingStatementObj = new dalHoldingStatement(CurrUserObj);
            try
            {
                // string.Contains is ordinal and case-sensitive, so Option must hold "Margin
                // 50:50" exactly as written. This test runs before the Wealth Spectrum test, so an
                // option containing both phrases takes the margin path.
                if (Option.Contains("Margin 50:50"))
                {
                    // Fetch mode 1 is requested with only the start date and the option text. The
                    // end date and the filters are not used here.
                    loRetObj = DalHoldingStatementObj.getMargin5050(1, tdStartdate, Option);

                    // With a null or empty table the list stays empty, and an empty collection is
                    // still compressed and returned. The Wealth Spectrum list branch throws
                    // instead in that case.
                    if(loRetObj != null && loRetObj.Rows.Count > 0) lstMargin5050 = GetListOfMargin5050(loRetObj);

                    loContainer = Compressor.AddCollection(Compressor.ExeByte(lstMargin5050));
                    return Compressor.Execute(loContainer);
                }
                else
                {
                    // Two case-sensitive checks: "wealth spectrum" in lower case, or "Wealth
                    // Spectrum V5.2". For example, "Wealth Spectrum V5.2" matches the second test.
                    // "Wealth Spectrum" in title case without V5.2 matches neither and falls
                    // through to the six-collection reconciliation branch.
                    if (Option.Contains("wealth spectrum") || Option.Contains("Wealth Spectrum V5.2"))
                    {
                        // The two fetches use modes 1 and 2 with the same date and option. Mode 1
                        // fills loRetObj and mode 2 fills loRetObj1, and the later steps treat
                        // them as the first and second Wealth Spectrum sets.
                        dalHoldingStatement loHoldingDal = new dalHoldingStatement(CurrUserObj);
                        loRetObj = loHoldingDal.getWealthSpectrum(1, tdStartdate, Option);
                        loHoldingDal = new dalHoldingStatement(CurrUserObj);
                        loRetObj1 = loHoldingDal.getWealthSpectrum(2, tdStartdate, Option);
                        loHoldingDal.Dispose();
                        loHoldingDal = null;
                        // The V5.2 format writes CSV files to the download folder and zips them.
                        // The other Wealth Spectrum format sends typed lists through Compressor.
                        if (Option.Contains("Wealth Spectrum V5.2"))
                        {
                            // Collects only the paths of files written in this call. A table with
                            // no rows adds no path, so the zip can hold zero, one or two files.
                            List<string> filenames = new List<string>();

                            if (loRetObj != null && loRetObj.Rows.Count > 0)
                            {
                                // Renames the column in place so the exported table shows
                                // CCASHINDICATOR. If CCHEQUEIND is absent, the table is left
                                // unchanged.
                                if (loRetObj.Columns.Contains("CCHEQUEIND")) loRetObj.Columns["CCHEQUEIND"].ColumnName = "CCASHINDICATOR";
                                // Adds typed filler columns to the first table so the exported
                                // table has these named columns. The returned DataColumn variables
                                // are only handles to the added columns.
                                loRetObj.Columns.Add("NCHARGESPERSHARE1", typeof(double));
                                DataColumn Ndiv2 = loRetObj.Columns.Add("N2", typeof(double));
                                loRetObj.Columns.Add("NMRATE", typeof(double));
                                DataColumn C1 = loRetObj.Columns.Add("C1", typeof(string));
                                loRetObj.Columns.Add("C2", typeof(string));
                                DataColumn C3 = loRetObj.Columns.Add("C3", typeof(string));
                                loRetObj.Columns.Add("C4", typeof(string));
                                DataColumn C5_1 = loRetObj.Columns.Add("C5_1", typeof(string));
                                DataColumn C5_2 = loRetObj.Columns.Add("C5_2", typeof(string));
                                DataColumn C5_3 = loRetObj.Columns.Add("C5_3", typeof(string));
                                DataColumn C5_4 = loRetObj.Columns.Add("C5_4", typeof(string));
                                loRetObj.Columns.Add("C6", typeof(string));
                                // Columns.Add(name) creates a string column. Its Expression makes
                                // it a read-only computed copy of the MarketRate column. Setting
                                // the expression requires MarketRate to exist in the table, so the
                                // DAL result must include it. The opt 1 column list in SaveFileCsv
                                // names 'MarkRate'.
                                loRetObj.Columns.Add("MarkRate").Expression = "MarketRate";
                                loRetObj.Columns.Add("MARKETRATE2").Expression = "MarketRate";
                                // Sets an empty-string default on each filler text column.
                                loRetObj.Columns["C1"].DefaultValue = "";
                                loRetObj.Columns["C2"].DefaultValue = "";
                                loRetObj.Columns["C3"].DefaultValue = "";
                                loRetObj.Columns["C4"].DefaultValue = "";
                                loRetObj.Columns["C5_1"].DefaultValue = "";
                                loRetObj.Columns["C5_2"].DefaultValue = "";
                                loRetObj.Columns["C5_3"].DefaultValue = "";
                                loRetObj.Columns["C5_4"].DefaultValue = "";
                                loRetObj.Columns["C6"].DefaultValue = "";
                                // The name passed to SaveFileCsv comes from one string-table
                                // entry, while the path added to the zip list is built from the
                                // download path plus entry 532575. The two entries must agree for
                                // the zip to pick up the written file.
                                string fileName = global::Reports.StringTable.Get(532538);
                                // Option 1 in SaveFileCsv selects the header and column list for
                                // this first table.
                                SaveFileCsv(loRetObj, fileName, 1);
                                filenames.Add(bllBase.getDownloadPath("", false) + global::Reports.StringTable.Get(532575));
                            }

                            if (loRetObj1 != null && loRetObj1.Rows.Count > 0)
                            {
                                // The second table gets the same rename, a computed column whose
                                // name and expression both come from string-table entries, the two
                                // MarketRate copies and a double charges column. The MarketRate
                                // copies again need a MarketRate column.
                                if (loRetObj1.Columns.Contains("CCHEQUEIND")) loRetObj1.Columns["CCHEQUEIND"].ColumnName = "CCASHINDICATOR";
                                loRetObj1.Columns.Add(global::Reports.StringTable.Get(532655)).Expression = global::Reports.StringTable.Get(532674);
                                loRetObj1.Columns.Add("MarkRate").Expression = "MarketRate";
                                loRetObj1.Columns.Add("MARKETRATE2").Expression = "MarketRate";
                                loRetObj1.Columns.Add("NCHARGESPERSHARE1", typeof(double));
                                string fileName = global::Reports.StringTable.Get(532681);
                                // Option 2 selects the second header set. It also rewrites two
                                // instrument labels in the table before export.
                                SaveFileCsv(loRetObj1, fileName, 2);
                                filenames.Add(bllBase.getDownloadPath("", false) + global::Reports.StringTable.Get(532720));
                            }
                            // Zips the collected paths under a name from string-table entry
                            // 532767; the result is returned in place of a Compressor.Execute
                            // container.
                            return Compressor.createZip(global::Reports.StringTable.Get(532767), filenames.ToArray());
                        }
                        else
                        {
                            // Both lists start empty so the emptiness check below works even when
                            // a table is null.
                            List<ModWealthSpectrun1> lstWealthSpectrum1 = new List<ModWealthSpectrun1>();
                            List<ModWealthSpectrun2> lstWealthSpectrum2 = new List<ModWealthSpectrun2>();

                            // Each table is mapped only when it has rows; otherwise its list stays
                            // empty.
                            if (loRetObj != null && loRetObj.Rows.Count > 0)
                                lstWealthSpectrum1 = GetListOfWealthSpectrum1(loRetObj);

                            if (loRetObj1 != null && loRetObj1.Rows.Count > 0)
                                lstWealthSpectrum2 = GetListOfWealthSpectrum2(loRetObj1);
                            // Fails only when both sets are empty. A result with one empty set is
                            // still returned, with an empty collection in that slot. The exception
                            // goes through the catch and the finally block like any other failure.
                            if (lstWealthSpectrum1.Count == 0 && lstWealthSpectrum2.Count == 0) throw new Exception("No records found.");

                            // lstWealthSpectrum1 is added before lstWealthSpectrum2, and the receiver reads them in that
                            // order.
                            loContainer = Compressor.AddCollection(
                                Compressor.ExeByte(lstWealthSpectrum1),
                                Compressor.ExeByte(lstWealthSpectrum2));
                            // Packs the two ordered blocks into the returned clsZipFile.
                            return Compressor.Execute(loContainer);
                        }
                    }
                    else
                    {
                        // Chunk size passed to Compressor.SplitIntoChunks for every list in this
                        // branch.
                        int totalRows = 5000;
                        // Six chunked result slots, all starting empty. Whatever the option, all
                        // six are packed in a fixed order, so a slot whose query did not run goes
                        // out as an empty block.
                        List<List<HoldingStatementSC>> Data5050 = new List<List<HoldingStatementSC>>(), DataHWFPMTd = new List<List<HoldingStatementSC>>(), DPHWFPMTd = new List<List<HoldingStatementSC>>(), DPHWFPMTdr = new List<List<HoldingStatementSC>>();
                        List<List<HoldingStatementSC>> DPHWFPMT = new List<List<HoldingStatementSC>>(), DPHWFPMTJ = new List<List<HoldingStatementSC>>();

                        // Not exclusive with the "MT" test below. An option containing both
                        // substrings fills four of the six slots; one containing neither fills
                        // none.
                        if (Option.Contains("DEMAT-TRANSACTION-RECONCILIATION-5.50"))
                        {
                            // Each fetch creates its own dalHoldingStatement and passes every
                            // filter. Mode 2 fills Data5050 first, then mode 1 fills DataHWFPMTd.
                            // Both are mapped with GetListOfHoldingStatementSC.
                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(2, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, Option);
                            Data5050 = Compressor.SplitIntoChunks(GetListOfHoldingStatementSC(loRetObj), totalRows);

                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(1, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, Option);
                            DataHWFPMTd = Compressor.SplitIntoChunks(GetListOfHoldingStatementSC(loRetObj), totalRows);
                        }
                        // Case-sensitive substring test. The four fetches below pass the literal
                        // "MT" to the DAL instead of the caller's Option text.
                        if (Option.Contains("MT"))
                        {
                            // Mode 1 rows are mapped with GetListOfDatTable, which needs
                            // cSettlement, cActualSettlement and similar columns. Modes 2 to 4 use
                            // GetListOfDatTableHWFPMTd, which tolerates several missing columns.
                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(1, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, "MT");
                            DPHWFPMTd = Compressor.SplitIntoChunks(GetListOfDatTable(loRetObj), totalRows);

                            // Mode 2 goes into DPHWFPMT, mode 3 into DPHWFPMTdr and mode 4 into
                            // DPHWFPMTJ. Each table replaces loRetObj, and only the last one is
                            // left for the finally block to dispose.
                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(2, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, "MT");
                            DPHWFPMT = Compressor.SplitIntoChunks(GetListOfDatTableHWFPMTd(loRetObj), totalRows);

                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(3, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, "MT");
                            DPHWFPMTdr = Compressor.SplitIntoChunks(GetListOfDatTableHWFPMTd(loRetObj), totalRows);

                            loRetObj = new dalHoldingStatement(CurrUserObj).DematTransactionReconciliation(4, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, "MT");
                            DPHWFPMTJ = Compressor.SplitIntoChunks(GetListOfDatTableHWFPMTd(loRetObj), totalRows);
                        }
                        // The packing order Data5050, DataHWFPMTd, DPHWFPMTd, DPHWFPMT,
                        // DPHWFPMTdr, DPHWFPMTJ defines the slot positions in the container. Each
                        // chunk list is passed by ref to SerializeLargeData before ExeByte.
                        loContainer = Compressor.AddCollection(
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref Data5050, "", true)),
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref DataHWFPMTd, "", true)),
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref DPHWFPMTd, "", true)),
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref DPHWFPMT, "", true)),
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref DPHWFPMTdr, "", true)),
                            Compressor.ExeByte(Compressor.SerializeLargeData(ref DPHWFPMTJ, "", true))
                        );
                        return Compressor.Execute(loContainer);
                    }
                }
            }
            catch (Exception e) { throw e; }
            finally
            {
                // Cleanup matches the other method: the shared DAL, both tables and the lists
                // declared at the top are released whichever branch returned or threw.
                ReleaseResources();
                DisposeDataTable(ref loRetObj);
                DisposeDataTable(ref loRetObj1);
                DisposeGenericList(ref lstMargin5050);
                DisposeGenericList(ref loContainer);
            }
        }


        /// <summary>
        /// Writes dt as a CSV file named DownLoadPath + fileName + string-table entry 35049 through
        /// bllCommon.CreateCSVFile. opt 1 and opt 2 each select their own header and column lists;
        /// any other opt value writes nothing and returns silently.
        /// </summary>
        private void SaveFileCsv(DataTable dt, string fileName, int opt)
        {
            string DownLoadPath = bllBase.getDownloadPath("", false);
            // The three strings start empty and are filled only inside a matching opt branch.
            string cHeader = string.Empty, cString = string.Empty, cCondition = string.Empty;

            if (opt == 1)
            {
                // cHeader and cString are passed to CreateCSVFile unchanged, so their names and
                // order must match the columns prepared by the caller. cString names 'MarkRate',
                // which matches the computed column added for the first Wealth Spectrum table.
                cHeader = "CTERMINALCODE,CBRANCHCODE,cCLIENTCODE,CCLIENTNAME,CINDICATOR,cInternalCode,cFamily,cSubCode,cGroupCode,cSubFamily,cISINCode,cExchCode,cBuySell,dTranDate,dSettleDate,Quantity,MarkRate,nBrokPerShare,nServiceTax,cSettleFlag,nMarketRate,nSFlag,cSymbolCode,nStt,nInterest,nBlockID,";
                cString =  "'CTERMINALCODE','CBRANCHCODE','cCLIENTCODE','CCLIENTNAME','CINDICATOR','cInternalCode','cFamily','cSubCode','cGroupCode','cSubFamily','cISINCode','cExchCode','cBuySell','dTranDate','dSettleDate','Quantity','MarkRate','nBrokPerShare','nServiceTax','cSettleFlag','nMarketRate','nSFlag','cSymbolCode','nStt','nInterest','nBlockID',,,,cDateFlag,nMRate,cCashIndicator2,C1,C2,C3,C4,C5,C6,C7,C8,C9";
                // The same condition text is built for both options and passed through as is.
                cCondition = "Unescaped + unquoted not_exported_data" + "(',' => ',', '\"' => '\"', \"\\n\" => '', \"\\t\" => '', \"\\r\" => '')";

                // Apart from the three strings and the path, both branches pass the same arguments
                // to CreateCSVFile, including the same string-table entries.
                bllCommon.CreateCSVFile(dt, "", DownLoadPath + fileName + global::Reports.StringTable.Get(35049), cHeader, cString, cCondition, global::Reports.StringTable.Get(153234), global::Reports.StringTable.Get(102802), true, "", global::Reports.StringTable.Get(12527), "", false, false, "", false);
            }
            else if (opt == 2)
            {
                // Rewrites two labels in the column at index 10, found by position and not by
                // name, before export. For example, "RLF - FUTURES " trims to "RLF - FUTURES" and
                // becomes "RLFFUTURES", and "RLF - PUT OPTION" becomes "RLF". The match is exact
                // and case-sensitive, and a DBNull cell converts to "" and is left alone.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (System.Convert.ToString(dt.Rows[i][10]).Trim() == "RLF - FUTURES") { dt.Rows[i][10] = "RLFFUTURES"; };
                    if (System.Convert.ToString(dt.Rows[i][10]).Trim() == "RLF - PUT OPTION") { dt.Rows[i][10] = "RLF"; };
                }
                // Commits the label edits so every row is back in the Unchanged state before the
                // table is exported.
                dt.AcceptChanges();

                // Header for the second file; its cString again refers to 'MarkRate', the computed
                // column added for the second table.
                cHeader = "cSymbol,cGsec Type,cInstype,cInstcode,cExpmonth,cQuantity,cBuysell,cMarkrate,cClientcode,cClientname,cTermcode,cNbbcode,cSegment,cBranchcode,cReportmonth,cReportyear";
                cString = "'cSymbol','cGsec Type','cInstype','cInstcode','cExpmonth','cQuantity','cBuysell','MarkRate','cClientcode','cClientname','cTermcode','cNbbcode','cSegment','cBranchcode','cReportmonth','cReportyear','','','','',";
                cCondition = "Unescaped + unquoted not_exported_data" + "(',' => ',', '\"' => '\"', \"\\n\" => '', \"\\t\" => '', \"\\r\" => '')";

                bllCommon.CreateCSVFile(dt, "", DownLoadPath + fileName + global::Reports.StringTable.Get(35049), cHeader, cString, cCondition, global::Reports.StringTable.Get(153234), global::Reports.StringTable.Get(102802), true, "", global::Reports.StringTable.Get(12527), "", false, false, "", false);
            }
        }

        /// <summary>
        /// Maps margin rows to ModMargin5050 through BLLConverter. Two properties read columns with
        /// other names: N50PERSPANMARGIN comes from "50PerSPANMargin" and NTOTALVALUE from
        /// "TOTALVALUE".
        /// </summary>
        private List<ModMargin5050> GetListOfMargin5050(DataTable table)
        {
            List<ModMargin5050> lstMargin5050 = (from DataRow dr in table.Rows
                                                 select new ModMargin5050
                                                 {
                                                     CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                                                     CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                                                     CTERMINALCODE = BLLConverter.GetString(dr, "CTERMINALCODE"),
                                                     CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                                                     CSEGMENT = BLLConverter.GetString(dr, "CSEGMENT"),
                                                     SPANMARGIN = BLLConverter.GetDouble(dr, "SPANMargin"),
                                                     N50PERSPANMARGIN = BLLConverter.GetDouble(dr, "50PerSPANMargin"),
                                                     NFDTOTALVALUE = BLLConverter.GetDouble(dr, "NFDTOTALVALUE"),
                                                     NTOTALCASHVALUE = BLLConverter.GetDouble(dr, "NTOTALCASHVALUE"),
                                                     NTOTALNONCASHVALUE = BLLConverter.GetDouble(dr, "NTOTALNONCASHVALUE"),
                                                     NTOTALVALUE = BLLConverter.GetDouble(dr, "TOTALVALUE"),
                                                     NCOLLATERALBENEFIT = BLLConverter.GetDouble(dr, "NCOLLATERALBENEFIT"),
                                                     NMARGINPOSTED = BLLConverter.GetDouble(dr, "NMARGINPOSTED"),
                                                 }).ToList();
            // Returns the list that DematTransactionReconciliation compresses as the only
            // collection.
            return lstMargin5050;
        }

        /// <summary>
        /// Maps the first Wealth Spectrum table to ModWealthSpectrun1. The last twenty-three
        /// columns are read from the row. NSTAX, NSFLAG, NMRATE and CDATEFLAG, CCASHINDICATOR2 and
        /// C1 to C9 are fixed to 0 or "" for every row. NCHARGESPERSHARE1 is read from CCHEQUEIND,
        /// which is not renamed on this path, as a double.
        /// </summary>
        private List<ModWealthSpectrun1> GetListOfWealthSpectrum1(DataTable table)
        {
            List<ModWealthSpectrun1> list1 = (from DataRow dr in table.Rows
                                              select new ModWealthSpectrun1
                                              {
                                                  CINDICATOR = BLLConverter.GetString(dr, "CINDICATOR"),
                                                  CTERMINALCODE = BLLConverter.GetString(dr, "CTERMINALCODE"),
                                                  CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                                                  CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                                                  CINTERNALCODE = BLLConverter.GetString(dr, "CINTERNALCODE"),
                                                  CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                                                  CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                                                  CGROUPCODE = BLLConverter.GetString(dr, "CGROUPCODE"),
                                                  CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                                                  CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                                                  CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                                                  CBUYSELL = BLLConverter.GetString(dr, "CBUYSELL"),
                                                  DTRANDATE = BLLConverter.GetDateTime(dr, "DTRANDATE"),
                                                  DSETTLEDATE = BLLConverter.GetDateTime(dr, "DSETTLEDATE"),
                                                  QUANTITY = BLLConverter.GetDouble(dr, "QUANTITY"),
                                                  MARKETRATE = BLLConverter.GetDouble(dr, "MARKETRATE"),
                                                  NBROKPERSHARE = BLLConverter.GetDouble(dr, "NBROKPERSHARE"),
                                                  NSERVICETAX = BLLConverter.GetDouble(dr, "NSERVICETAX"),
                                                  CSETTLEFLAG = BLLConverter.GetString(dr, "CSETTLEFLAG"),
                                                  NMARKETRATE = BLLConverter.GetDouble(dr, "NMARKETRATE"),
                                                  CSYMBOLCODE = BLLConverter.GetString(dr, "CSYMBOLCODE"),
                                                  NSTT = BLLConverter.GetDouble(dr, "NSTT"),
                                                  NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                                                  NBLOCKID = BLLConverter.GetDouble(dr, "NBLOCKID"),
                                                  NSTAX = 0,
                                                  NSFLAG = 0,
                                                  CDATEFLAG = "",
                                                  NMRATE = 0,
                                                  CCASHINDICATOR2 = "",
                                                  C1 = "",
                                                  C2 = "",
                                                  C3 = "",
                                                  C4 = "",
                                                  C5 = "",
                                                  C6 = "",
                                                  C7 = "",
                                                  C8 = "",
                                                  C9 = "",
                                                  NCHARGESPERSHARE1 = BLLConverter.GetDouble(dr, "CCHEQUEIND")

                                              }).ToList();
            return list1;
        }

        /// <summary>
        /// Maps the second Wealth Spectrum table to ModWealthSpectrun2. CDATEFLAG, CCASHINDICATOR2
        /// and CBLOCKID are fixed to "". NCHARGESPERSHARE2 is read from CCHEQUEIND, while
        /// CCASHINDICATOR is read from its own column, so both names are looked up in the table.
        /// </summary>
        private List<ModWealthSpectrun2> GetListOfWealthSpectrum2(DataTable table)
        {
            List<ModWealthSpectrun2> list2 = (from DataRow dr in table.Rows
                                              select new ModWealthSpectrun2()
                                              {
                                                  CINDICATOR = BLLConverter.GetString(dr, "CINDICATOR"),
                                                  CTERMINALCODE = BLLConverter.GetString(dr, "CTERMINALCODE"),
                                                  CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                                                  CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                                                  CINTERNALCODE = BLLConverter.GetString(dr, "CINTERNALCODE"),
                                                  CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                                                  CSUBCODE = BLLConverter.GetString(dr, "CSUBCODE"),
                                                  CGROUPCODE = BLLConverter.GetString(dr, "CGROUPCODE"),
                                                  CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                                                  CSYMBOL = BLLConverter.GetString(dr, "CSYMBOL"),
                                                  CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                                                  CBUYSELL = BLLConverter.GetString(dr, "CBUYSELL"),
                                                  DTRANDATE = BLLConverter.GetDateTime(dr, "DTRANDATE"),
                                                  DSETTLEDATE = BLLConverter.GetDateTime(dr, "DSETTLEDATE"),
                                                  NQUANTITY = BLLConverter.GetDouble(dr, "NQUANTITY"),
                                                  NMARKETRATE = BLLConverter.GetDouble(dr, "NMARKETRATE"),
                                                  NBROKPERSHARE = BLLConverter.GetDouble(dr, "NBROKPERSHARE"),
                                                  NFILLER1 = BLLConverter.GetDouble(dr, "NFILLER1"),
                                                  CFSTATUS = BLLConverter.GetString(dr, "CFSTATUS"),
                                                  NFILLER2 = BLLConverter.GetDouble(dr, "NFILLER2"),
                                                  CCASHINDICATOR = BLLConverter.GetString(dr, "CCASHINDICATOR"),
                                                  NSTT = BLLConverter.GetDouble(dr, "NSTT"),
                                                  CFILLER1 = BLLConverter.GetString(dr, "CFILLER1"),
                                                  NFILLER3 = BLLConverter.GetDouble(dr, "NFILLER3"),
                                                  DEXPIRYDATE = BLLConverter.GetDateTime(dr, "DEXPIRYDATE"),
                                                  NSTRIKEPRICE = BLLConverter.GetDouble(dr, "NSTRIKEPRICE"),
                                                  COPTIONTYPE = BLLConverter.GetString(dr, "COPTIONTYPE"),
                                                  CINSTRUMENTTYPE = BLLConverter.GetString(dr, "CINSTRUMENTTYPE"),
                                                  NSTAX = BLLConverter.GetDouble(dr, "NSTAX"),
                                                  CDATEFLAG = "",
                                                  CCASHINDICATOR2 = "",
                                                  CBLOCKID = "",
                                                  NCHARGESPERSHARE2 = BLLConverter.GetDouble(dr, "CCHEQUEIND")

                                              }).ToList();
            // Returned list becomes the second block in the container, after the first Wealth
            // Spectrum list.
            return list2;
        }

        /// <summary>
        /// Fallback mapper for GetHoldingStatementDetails. It reads depository, scrip and quantity
        /// columns for every row; NB1Quantity becomes OURQUANTITY and NB2QUantity becomes
        /// BENQUANTITY. The cBookType, cBooktypeCode and cSettlement columns are optional and give
        /// "" when absent. The result stays null only if the projection throws, in which case the
        /// exception propagates.
        /// </summary>
        private List<HoldingStatementSC> GetListOfDatTableMT5050(DataTable dt)
        {
            List<HoldingStatementSC> loRetObj = null;
            try
            {
                loRetObj = (from DataRow dr in dt.Rows
                            select new Model.HoldingStatementSC
                            {
                                BENDPID = bllBase.StringWithoutTrim(dr["cDespID"], true),
                                BENDPCODE = bllBase.StringWithoutTrim(dr["cDespCode"], true),
                                TRANSFERDATE = bllBase.DateTime(dr["dTranDate"]),
                                SCRIPCODE = bllBase.StringWithoutTrim(dr["cSCriptCode"], true),
                                SCRIPNAME = bllBase.StringWithoutTrim(dr["cSCripName"], true),
                                ISINCODE = bllBase.StringWithoutTrim(dr["csinCode"], true),
                                OURQUANTITY = bllBase.Double(dr["NB1Quantity"]),
                                BENQUANTITY = bllBase.Double(dr["NB2QUantity"]),
                                ERRORQTY = bllBase.Double(dr["NErrorQty"]),
                                nFreequantity = bllBase.Double(dr["nFreequantity"]),
                                nPledgequantity = bllBase.Double(dr["nPledgequantity"]),
                                cBooktype = (dr.Table.Columns.Contains("cBookType") ? bllBase.String(dr["cBookType"], true) : ""),
                                cBooktypeCode = (dr.Table.Columns.Contains("cBooktypeCode") ? bllBase.String(dr["cBooktypeCode"], true) : ""),
                                cSettlement = (dr.Table.Columns.Contains("cSettlement") ? bllBase.String(dr["cSettlement"], true) : "")
                            }).ToList();
            }
            finally { }
            return loRetObj;
        }

        /// <summary>
        /// Mapper for mode 1 of the MT reconciliation. It reads client, scrip, depository and
        /// settlement columns. cSettlement and cActualSettlement go through bllBase.Int64. The only
        /// optional columns are nQuantity, which gives 0 when absent, and cRecDepos, which gives ""
        /// when absent.
        /// </summary>
        private List<HoldingStatementSC> GetListOfDatTable(DataTable table)
        {
            
            List<HoldingStatementSC> loRetObj = (from DataRow dr in table.Rows
                                                 select new Model.HoldingStatementSC
                                                 {
                                                     // ISINCODE is read from cSinCode; DataRow column
                                                     // lookup ignores case here because no other column
                                                     // differs only by case.
                                                     ISINCODE = bllBase.StringWithoutTrim(dr["cSinCode"], true),
                                                     SCRIPCODE = bllBase.StringWithoutTrim(dr["cSCripCode"], true),
                                                     SCRIPNAME = bllBase.StringWithoutTrim(dr["cSCripName"], true),
                                                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["cClientCode"], true),
                                                     CCLIENTNAME = bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true),
                                                     CBRANCHCODE = bllBase.StringWithoutTrim(dr["cBranchCode"], true),
                                                     CFAMILY = bllBase.StringWithoutTrim(dr["CFAMILY"], true),
                                                     CSUBFAMILY = bllBase.StringWithoutTrim(dr["CSUBFAMILY"], true),
                                                     CDEALER = bllBase.StringWithoutTrim(dr["CDEALER"], true),
                                                     CTEAMLEADER = bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true),
                                                     CINTRODUCERCODE = bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true),
                                                     CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true),
                                                     NTRANSACTIONNO = bllBase.Double(dr["sUrno"]),
                                                     CCLIENTID = bllBase.StringWithoutTrim(dr["cCltdpId"], true),
                                                     CCLIENTDPCODE = bllBase.StringWithoutTrim(dr["cCltDpCode"], true),
                                                     CDSLCLIENTID = bllBase.StringWithoutTrim(dr["cDslCltDpId"], true),
                                                     BENDPCODE = bllBase.StringWithoutTrim(dr["cDespCode"], true),
                                                     BENDPID = bllBase.StringWithoutTrim(dr["cDespID"], true),
                                                     EXCHANGE = bllBase.StringWithoutTrim(dr["cExchange"], true),
                                                     BOOKTYPE = bllBase.StringWithoutTrim(dr["cBookType"], true),
                                                     SETTLEMENT = bllBase.Int64(dr["cSettlement"]),
                                                     ACTUALEXCHANGE = bllBase.StringWithoutTrim(dr["cActualExchange"], true),
                                                     ACTUALBOOKTYPE = bllBase.StringWithoutTrim(dr["cActualBookType"], true),
                                                     ACTUALSETTLEMENT = bllBase.Int64(dr["cActualSettlement"]),
                                                     NRECQTY = bllBase.Double(dr["nRecQty"]),
                                                     NGIVQTY = bllBase.Double(dr["nGivQty"]),
                                                     CMATCHFLAG = bllBase.StringWithoutTrim(dr["cMatchFlag"], true),
                                                     NQUANTITY = (dr.Table.Columns.Contains("nQuantity") ? bllBase.Double(dr["nQuantity"]) : 0),
                                                     CRECDEPOSITORY = (dr.Table.Columns.Contains("cRecDepos") ? bllBase.StringWithoutTrim(dr["cRecDepos"], true) : ""),
                                                 }).ToList();

            // Returns the list that DematTransactionReconciliation splits into chunks of
            // totalRows.
            return loRetObj;
        }

        /// <summary>
        /// Mapper for modes 2 to 4 of the MT reconciliation, whose tables vary in shape. cExchange,
        /// cBookType, settlment, the scrip and client columns and nMatchQty are required. The other
        /// fields use fallback chains. For example, TRANSFERDATE uses dTranDate, else dSettleDate,
        /// else new DateTime() (year 1). NMISMATCH uses NSEClVSBsecl, else nMisMatch, else 0.
        /// NTRANSACTIONNO uses sUrno, else uNO, else 0.
        /// </summary>
        private List<HoldingStatementSC> GetListOfDatTableHWFPMTd(DataTable table)
        {

            List<HoldingStatementSC> loRetObj = (from DataRow dr in table.Rows
                                                 select new Model.HoldingStatementSC
                                                 {
                                                     EXCHANGE= bllBase.StringWithoutTrim(dr["cExchange"], true),
                                                     BOOKTYPE= bllBase.StringWithoutTrim(dr["cBookType"], true),
                                                     SETTLEMENT=bllBase.Int64(dr["settlment"]),
                                                     TRANSFERDATE = (dr.Table.Columns.Contains("dTranDate") ? bllBase.DateTime(dr["dTranDate"]) : (dr.Table.Columns.Contains("dSettleDate") ? bllBase.DateTime(dr["dSettleDate"]) : new DateTime())),
                                                     ISINCODE = bllBase.StringWithoutTrim(dr["cSinCode"], true),
                                                     SCRIPCODE = bllBase.StringWithoutTrim(dr["cSCripCode"], true),
                                                     SCRIPNAME = bllBase.StringWithoutTrim(dr["cSCripName"], true),
                                                     CCLIENTCODE = bllBase.StringWithoutTrim(dr["cClientCode"], true),
                                                     CCLIENTNAME = bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true),
                                                     CFAMILY = bllBase.StringWithoutTrim(dr["CFAMILY"], true),
                                                     CSUBFAMILY = bllBase.StringWithoutTrim(dr["CSUBFAMILY"], true),
                                                     CDEALER = bllBase.StringWithoutTrim(dr["CDEALER"], true),
                                                     CTEAMLEADER = bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true),
                                                     CINTRODUCERCODE = bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true),
                                                     CRELATIONSHIPCODE = bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true),
                                                     NMATCHQTY = bllBase.Double(dr["nMatchQty"]),
                                                     OURQUANTITY = (dr.Table.Columns.Contains("Bsecl") ? bllBase.Double(dr["Bsecl"]) : 0),
                                                     BENQUANTITY = (dr.Table.Columns.Contains("NSEcl") ? bllBase.Double(dr["NSEcl"]) : 0),
                                                     NQUANTITY = (dr.Table.Columns.Contains("nQuantity") ? bllBase.Double(dr["nQuantity"]) : 0),
                                                     NMISMATCH = (dr.Table.Columns.Contains("NSEClVSBsecl") ? bllBase.Double(dr["NSEClVSBsecl"]) : (dr.Table.Columns.Contains("nMisMatch") ? bllBase.Double(dr["nMisMatch"]) : 0)),
                                                     NTRANSACTIONNO = (dr.Table.Columns.Contains("sUrno") ? bllBase.Double(dr["sUrno"]) : (dr.Table.Columns.Contains("uNO") ? bllBase.Double(dr["uNO"]) : 0)),
                                                     CDSLCLIENTID = (dr.Table.Columns.Contains("cDslCltDpId") ? bllBase.StringWithoutTrim(dr["cDslCltDpId"], true) : ""),
                                                     BENDPCODE = (dr.Table.Columns.Contains("cDespCode") ? bllBase.StringWithoutTrim(dr["cDespCode"], true) : ""),
                                                     BENDPID = (dr.Table.Columns.Contains("cDespID") ? bllBase.StringWithoutTrim(dr["cDespID"], true) : ""),
                                                     CRECDEPOSITORY = (dr.Table.Columns.Contains("cRecDepository") ? bllBase.StringWithoutTrim(dr["cRecDepository"], true) : (dr.Table.Columns.Contains("cRecDepos") ? bllBase.StringWithoutTrim(dr["cRecDepos"], true) : "")),
                                                 }).ToList();

            // Returns the mapped list for chunking; an empty table gives an empty list and an
            // empty slot.
            return loRetObj;
        }

        #endregion ------- Dematerialisation Transaction Reconciliation Report -------
    }
}
