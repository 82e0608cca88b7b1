/*
 * Builds stamp-charge and GST-payable report data. It asks the data layer for DataTables, maps the
 * rows into modCashSegment, modCashSegmentSummary or ExchangeMaster lists, and packs the lists
 * with Compressor into clsZipFile payloads for the caller. The OptionName string decides which
 * query runs, which row mapper is used and how many lists are packed. statestampchargesjv and
 * StampCharges record an OptionHistory entry before querying. The user object given to the
 * constructor is passed to every data-layer and helper object the class creates.
 * getCashSegmentFile reads a compressed list back from the download folder and renders it to a PDF
 * through dosStampChargesReportCash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Data.Common;


using Model;
using DAL;
using System.IO;


using System.Windows.Forms;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for the stamp-charge screens. It holds no state except the user
    /// it was built for, so one instance can serve several calls in any order.
    /// </summary>
    public class bllCashSegment : BllDisposable
    {
        #region private fields
        /// <summary>
        /// User context handed to every dalCashSegement, dalLDClassLibrary and helper object
        /// created here; it also supplies FinancialYear for the PDF report.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion
        #region constructor
        /// <summary>
        /// Stores the caller's user object. Nothing else is set up, so every method builds its own
        /// data-layer objects per call.
        /// </summary>
        public bllCashSegment(modUser vCurrUserObj)
          : base()
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region public functions

        /// <summary>
        /// Returns the lookup data for the option screen. For the two customer and state stamp
        /// options it packs two lists, status rows first and exchanges second. For the three
        /// exchange-level stamp options it packs only the exchange list. For any other OptionName
        /// DataLst stays empty and an empty collection is compressed.
        /// </summary>
        public clsZipFile GetStatusAndExchange(String OptionName)
        {
            DataSet ds = new DataSet();
            List<modCashSegment> CashSegmentLstObj = new List<modCashSegment>();

            // Status rows are fetched only for the customer and state options; for the others
            // CashSegmentLstObj stays an empty list and is never packed.
            if (OptionName == "CUSTOMERSTAMPCHARGES" || OptionName == "STATESTAMPCHARGES")
            {
                ds = new dalCashSegement(this.CurrUserObj).getStatusSelection();
                CashSegmentLstObj = SelectDsToList(ds.Tables[0]);
            }

            // Exchange details are fetched for every option. The returned DataSet replaces the
            // status DataSet, which has already been turned into a list.
            ds = new dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(0, 2);
            DataTable dt = new DataTable();
            // The filter narrows the exchange table to two codes for the customer option and a
            // different two for the state option. Other options leave the view unfiltered, so
            // every exchange row is returned.
            if (OptionName == "CUSTOMERSTAMPCHARGES")
                ds.Tables[0].DefaultView.RowFilter = " CODE In ('NSEFO','NCDX') ";
            else if (OptionName == "STATESTAMPCHARGES")
                ds.Tables[0].DefaultView.RowFilter = " CODE In ('NSEFO','BSEFO') ";
            // DefaultView.ToTable copies only the rows that pass the RowFilter, so the mapper
            // below sees the filtered set and not the whole table.
            dt = ds.Tables[0].DefaultView.ToTable();
            List<ExchangeMaster> ExchLstObj = new List<ExchangeMaster>();

            ExchLstObj = SelectExchToList(dt);

            List<ListContainer> DataLst = new List<ListContainer>();


            // The order of ExeByte calls fixes the order of lists inside the container; the
            // receiver must read status first and exchange second for these two options.
            if (OptionName == "CUSTOMERSTAMPCHARGES" || OptionName == "STATESTAMPCHARGES")
                DataLst = Compressor.AddCollection(new[] { Compressor.ExeByte(CashSegmentLstObj), Compressor.ExeByte(ExchLstObj) });
            else if (OptionName == "STAMPCHARGESNSEFO" || OptionName == "STAMPCHARGESNSECURR" || OptionName == "STAMPCHARGESBSEFO")
                DataLst = Compressor.AddCollection(new[] { Compressor.ExeByte(ExchLstObj) });

            return Compressor.Execute(DataLst);
        }

        /// <summary>
        /// Maps each row to a modCashSegment that carries only StatusSelect. The column is read
        /// unguarded, so a table without it makes the DataRow indexer throw ArgumentException. An
        /// empty table yields an empty list.
        /// </summary>
        private List<modCashSegment> SelectDsToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = null;

            CashSegmentLstObj = dt.Rows.Cast<DataRow>().Select(dr => new modCashSegment()
            {
                StatusSelect = bllBase.String(dr["StatusSelect"])
            }).ToList();

            return CashSegmentLstObj;
        }

        /// <summary>
        /// Keeps only CODE and OPERATION from each exchange row. Both columns must exist in the
        /// filtered table.
        /// </summary>
        private List<ExchangeMaster> SelectExchToList(DataTable dt)
        {
            List<ExchangeMaster> ExchLstObj = dt.Rows.Cast<DataRow>().Select(dr => new ExchangeMaster()
            {

                CODE = bllBase.String(dr["CODE"]),
                OPERATION = bllBase.String(dr["OPERATION"])
            }).ToList();

            return ExchLstObj;
        }

        /// <summary>
        /// Runs the journal or summary query and returns three things. The return value is a
        /// compressed modCashSegment list. loOutputfile carries the bytes of a file the data layer
        /// names through cFileName. loGCSTdet carries the compressed GST payable list, for
        /// VIEWGSTPAYABLE only.
        /// </summary>
        public clsZipFile statestampchargesjv(System.DateTime tdStartdate, System.DateTime tdEnddate, Int32 tnDatasessionid, string tcSeriescode, string tcSeriestag, int tnEntireexchange, string tcExchcode, string tcExchangeoperation, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, System.DateTime tdJournaldate, out clsZipFile loOutputfile, int tnAngleselection, int tnBondstampcharges, int tnIncludeauction, string OptionName, Int32 lnEntireZone, string lcZone, Int32 lnEntireBranch, string lcBranch, Int32 lnEntireRegion, string lcRegion, Int32 tnFinancePosting, out clsZipFile loGCSTdet)
        {

            // Option id and log text stay 0 and empty for an OptionName not handled below, and
            // those values still reach OptionHistory further down.
            int Optionid = 0;
            string PrintLogStr = "";

            // Assigned at once so the out parameter has a value on every path, including the ones
            // that leave GST details unused.
            loGCSTdet = new clsZipFile();

            if (OptionName == "STATESTAMPCHARGES")
            {
                // Print Logs
                Optionid = 570;
                PrintLogStr = "View execute CUSTOMER STATE WISE STAMP CHARGES JV";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("LD", PrintLogStr, Optionid, "PRINT", "", "", 0, true, 1);// End Print Logs
            }
            else if (OptionName == "CUSTOMERSTAMPCHARGES")
            {
                Optionid = 568;
                PrintLogStr = "View print CUSTOMER WISE STAMP CHARGES";
            }
            else if (OptionName == "VIEWGSTPAYABLE")
            {
                Optionid = 2655;
                // Dates use dd-MM-yyyy, so day and month always appear as two zero-padded digits
                // with hyphens.
                PrintLogStr = "VIEW EXTERNAL GST PAYABLE SUMMARY DETAILS for period "+ tdStartdate.ToString("dd-MM-yyyy") + " To " + tdEnddate.ToString("dd-MM-yyyy");
            }

            // Writes the option history entry for the option chosen above before the data query
            // runs.
            new dalLDClassLibrary(this.CurrUserObj).OptionHistory("LD", PrintLogStr, Optionid, "PRINT", "", "", 0, true, 1);// End Print Logs


            string cFileName = string.Empty;
            // Starts empty; ZipStream is filled only if the data layer reports a file that exists
            // on disk.
            loOutputfile = new clsZipFile();

            // The data layer returns the result table and, through the out parameter cFileName,
            // the path of any file it produced. All filters such as zone, branch and region go
            // through unchanged.
            DataTable dt = new dalCashSegement(this.CurrUserObj).statestampchargesjv(tdStartdate, tdEnddate, tnDatasessionid, tcSeriescode, tcSeriestag, tnEntireexchange,
           tcExchcode, tcExchangeoperation, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tdJournaldate, out cFileName, tnAngleselection, tnBondstampcharges,
           tnIncludeauction, OptionName, lnEntireZone, lcZone, lnEntireBranch, lcBranch, lnEntireRegion, lcRegion, tnFinancePosting);

            // Writes the raw result table to XML under the name cashSegmentLog before any mapping
            // happens.
            XmlFileWriter.DataTableToXml(dt, "cashSegmentLog", true);

            List<modCashSegment> lstCashSegment = new List<modCashSegment>();
            List<GSTPayableSC> lstGSTDet = new List<GSTPayableSC>();

            // Picks the mapper by option. For VIEWGSTPAYABLE lstCashSegment stays empty, so the
            // return value is a compressed empty list and the real data travels in loGCSTdet.
            if (OptionName == "CUSTOMERSTAMPCHARGES")
                lstCashSegment = SelectToList(dt);
            else if (OptionName == "STATESTAMPCHARGES")
                lstCashSegment = SelectSateToList(dt);
            else if (OptionName == "VIEWGSTPAYABLE")
            {
                // FillExtraGST turns the same table into GSTPayableSC rows, which are compressed
                // right away into the second out parameter.
                lstGSTDet = new BLLExciseTaxPayable(CurrUserObj).FillExtraGST(dt);
                loGCSTdet = Compressor.Execute<List<GSTPayableSC>>(lstGSTDet);
            }

            // A blank name or a missing file leaves ZipStream as the new clsZipFile left it, so
            // callers must not assume file bytes are present.
            if (!string.IsNullOrWhiteSpace(cFileName) && System.IO.File.Exists(cFileName))
                loOutputfile.ZipStream = new BLLClientLedger(this.CurrUserObj).ConvertFileToByteArr(cFileName);

            // The compressed list is returned for every option, even when the table was mapped
            // into GST details instead.
            return Compressor.Execute<List<modCashSegment>>(lstCashSegment);
        }

        /// <summary>
        /// Runs the stamp-charges query for one of five options and returns compressed lists, or a
        /// zipped XML log for the CASHSTAMPCHARGES link module. tcRepFileName always receives the
        /// path of the XML copy of the first result table.
        /// </summary>
        public clsZipFile StampCharges(int tnEntireExchange, string tcExchange, string tcStateselection, DateTime StartDate, DateTime EndDate, string OptionName, int tnBondstampcharges,
            int tnIncludeauction, out string tcRepFileName)
        {
            // OptionName may carry a suffix after "#^". For example,
            // "CUSTOMERSTAMPCHARGES#^CASHSTAMPCHARGES" gives OptionName "CUSTOMERSTAMPCHARGES" and
            // LinkModuleName "CASHSTAMPCHARGES". Without the separator both keep the whole string.
            string LinkModuleName = OptionName;
            // String.Split always returns at least one element, so param[0] exists even when no
            // "#^" is present.
            string[] param = OptionName.Split(new string[] { "#^" }, StringSplitOptions.None);
            if (param != null && param.Length > 1)
                LinkModuleName = param[1];

            // From here on OptionName holds only the part before the separator, and that part is
            // what the data layer receives.
            OptionName = param[0];
            tcRepFileName = "";

            // Stays 0 for an unhandled option. Values 6 and 7 are set later for the summary
            // queries of the customer and state options.
            int tnFilterSelect = 0;
            //tnFilterSelect 
            //1 - Customer Stamp Chages
            //2 - State Stamp Chages
            //3 - NSEFO
            //4 - BSEFO
            //5 - NSECURR

            #region print log file
            if (OptionName == "STATESTAMPCHARGES")
            {
                tnFilterSelect = 2;
                int optionid = 570;
                string PrintLogStr = "View execute CUSTOMER STATE WISE STAMP CHARGES";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("LD", PrintLogStr, optionid, "PRINT", "", "", 0, true, 1);
            }
            else if (OptionName == "CUSTOMERSTAMPCHARGES")
            {
                tnFilterSelect = 1;
                int optionid = 568;
                string PrintLogStr = "View print CUSTOMER WISE STAMP CHARGES";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("LD", PrintLogStr, optionid, "PRINT", "", "", 0, true, 1);
            }
            else if (OptionName == "STAMPCHARGESNSEFO")
            {
                tnFilterSelect = 3;
                int optionid = 2395;
                string PrintLogStr = "Stamp Charges NSEFO";
                // The three exchange-level options log under "BackOffice", while the customer and
                // state options log under "LD".
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BackOffice", PrintLogStr, optionid, "PRINT", "", "", 0, true, 1);
            }
            else if (OptionName == "STAMPCHARGESNSECURR")
            {
                tnFilterSelect = 5;
                int optionid = 2396;
                string PrintLogStr = "Stamp Charges NSECURR";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BackOffice", PrintLogStr, optionid, "PRINT", "", "", 0, true, 1);
            }
            else if (OptionName == "STAMPCHARGESBSEFO")
            {
                tnFilterSelect = 4;
                int optionid = 2397;
                string PrintLogStr = "Stamp Charges BSEFO";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("BackOffice", PrintLogStr, optionid, "PRINT", "", "", 0, true, 1);
            }
            #endregion

            // The first query returns the detail rows selected by tnFilterSelect; every other
            // argument is passed through unchanged.
            DataTable dt = new dalCashSegement(this.CurrUserObj).stampcharges(tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, OptionName, tnBondstampcharges,
            tnIncludeauction, tnFilterSelect);

            // The path is the download folder, then "/", then a generated file name with ".xml".
            // It is computed before any branching, so every option writes this file.
            String cFileName = bllBase.getDownloadPath("", false) + @"/" + bllBase.getFileName() + ".xml";
            dt.TableName = "Table";
            // The table is renamed "Table" and written with its schema, so column names and types
            // can be restored when the XML is read back.
            dt.WriteXml(cFileName, System.Data.XmlWriteMode.WriteSchema);

            // Set here, before any branch returns, so the caller receives the XML path whichever
            // payload comes back.
            tcRepFileName = cFileName;
            List<modCashSegment> lstCashSegment = new List<modCashSegment>();
            #region genrated byte
            if (OptionName == "CUSTOMERSTAMPCHARGES" || OptionName == "STATESTAMPCHARGES")
            {
                // With this link module the caller gets a zipped XML log instead of the compressed
                // lists. The query is run again with the same arguments and written under a new
                // GUID name, so separate calls never share a file name.
                if (LinkModuleName == "CASHSTAMPCHARGES")
                {
                    #region return log file
                    DataTable dtDownloadLog = new dalCashSegement(this.CurrUserObj).stampcharges(tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, OptionName, tnBondstampcharges,
                tnIncludeauction, tnFilterSelect);
                    string cXLSFileName = "";
                    cXLSFileName = System.Guid.NewGuid().ToString();
                    // DefaultView.ToTable copies the view's rows into a new table before it is
                    // written out.
                    XmlFileWriter.DataTableToXml(dtDownloadLog.DefaultView.ToTable(), cXLSFileName, true);
                    return ServerZip.fnZipData(cXLSFileName);
                    #endregion
                }
                else
                {
                    // The customer and state options without the link module return two lists:
                    // mapped detail rows from the first query and summary rows from a second
                    // query.
                    List<modCashSegmentSummary> lstCashSegmentSummary = new List<modCashSegmentSummary>();
                    if (OptionName == "STATESTAMPCHARGES")
                        lstCashSegment = SelectSateToList(dt);
                    else if (OptionName == "CUSTOMERSTAMPCHARGES")
                        lstCashSegment = SelectToList(dt);

                    // The detail table is released after mapping, because dt is reused for the
                    // summary query.
                    dt = null;

                    // The summary query uses filter 7 for the state option and 6 for the customer
                    // option. The data layer uses this value to return summary columns instead of
                    // detail columns.
                    if (OptionName == "STATESTAMPCHARGES")
                        tnFilterSelect = 7;
                    else
                        tnFilterSelect = 6;

                    dt = new dalCashSegement(this.CurrUserObj).stampcharges(tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, OptionName, tnBondstampcharges,
                    tnIncludeauction, tnFilterSelect);
                    XmlFileWriter.DataTableToXml(dt, @"D:\SummaryCashLog.xml", true);

                    // The summary mapper must match the filter chosen above, because the state and
                    // customer summary tables carry different columns.
                    if (OptionName == "STATESTAMPCHARGES")
                        lstCashSegmentSummary = SelectToStateSummary(dt);
                    else
                        lstCashSegmentSummary = SelectToCustomerSummary(dt);


                    List<ListContainer> DataLst = new List<ListContainer>();

                    // Details are packed first and the summary second, and the receiver must
                    // unpack them in that order.
                    DataLst = Compressor.AddCollection(new[] { Compressor.ExeByte(lstCashSegment), Compressor.ExeByte(lstCashSegmentSummary) });

                    return Compressor.Execute(DataLst);
                }
            }
            else
            {
                // The exchange-level options return a single list. An OptionName that matches none
                // of them leaves an empty list, which is still compressed and returned.
                if (OptionName == "STAMPCHARGESNSEFO")
                    lstCashSegment = SelectStampChargesToList(dt);
                else if (OptionName == "STAMPCHARGESNSECURR")
                    lstCashSegment = SelectNSECurToList(dt);
                else if (OptionName == "STAMPCHARGESBSEFO")
                    lstCashSegment = SelectStampChargesBSEFOToList(dt);

                return Compressor.Execute<List<modCashSegment>>(lstCashSegment);
            }

            #endregion
        }

        /// <summary>
        /// Maps the state-wise rows. CSTATE, CEXCHCODE, nGststatecode and CBRANCHCODE are optional
        /// and default to "" or 0 when the column is absent; every other column must exist or the
        /// indexer throws. COWNACCOUNT is upper-cased so comparisons on it do not depend on case.
        /// </summary>
        List<modCashSegment> SelectSateToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = new List<modCashSegment>();

            CashSegmentLstObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegment()
                {
                    CSTATE = dt.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"]) : "",
                    CExchCode = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) : "",
                    TRDATE = bllBase.DateTime(dr["TRDATE"]),
                    COWNACCOUNT = bllBase.String(dr["COWNACCOUNT"]).ToUpper(),
                    NFUTURNOVER = bllBase.Double(dr["NFUTURNOVER"]),
                    NPREMTURNOVER = bllBase.Double(dr["NPREMTURNOVER"]),
                    NEXVALUE = bllBase.Double(dr["NEXVALUE"]),
                    NSTAMPCHARGES = bllBase.Double(dr["NSTAMPCHARGES"]),
                    NTOTALTURNOVER = bllBase.Double(dr["NTOTALTURNOVER"]),
                    NFUTURESCLOSEOUT = bllBase.Double(dr["NFUTURESCLOSEOUT"]),
                    NOPTPREMIUMCLOSEOUT = bllBase.Double(dr["NOPTPREMIUMCLOSEOUT"]),
                    NTOTALCLOSEOUT = bllBase.Double(dr["NTOTALCLOSEOUT"]),
                    NASVALUE = bllBase.Double(dr["NASVALUE"]),
                    NAGRIFUTURESCLOSEOUT = bllBase.Double(dr["NAGRIFUTURESCLOSEOUT"]),
                    NAGRIFUTURESTURNOVER = bllBase.Double(dr["NAGRIFUTURESTURNOVER"]),
                    NAGRISTAMPCHARGES = bllBase.Double(dr["NAGRISTAMPCHARGES"]),
                    NSTAMPCHARGED = bllBase.Double(dr["NSTAMPCHARGED"]),
                    NDIFFERENCE = bllBase.Double(dr["NDIFFERENCE"]),
                    nGststatecode = dt.Columns.Contains("nGststatecode") ? bllBase.Int32(dr["nGststatecode"]) : 0,
                    CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"]) : "",
                }).ToList();

            return CashSegmentLstObj;
        }

        /// <summary>
        /// Maps the customer-wise rows. Four leading columns and the last two are optional, with
        /// defaults of "" or 0. NDELROUNDOFF goes through Convert.ToInt64 directly rather than
        /// bllBase, so a DBNull in that column raises InvalidCastException. A non-integer value is
        /// rounded by Convert.
        /// </summary>
        List<modCashSegment> SelectToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = new List<modCashSegment>();
            CashSegmentLstObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegment()
                {
                    CBookType = dt.Columns.Contains("CBookType") ? bllBase.String(dr["CBookType"]) : "",
                    CExchCode = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) : "",
                    CBOOKTYPECODE = dt.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(dr["CBOOKTYPECODE"]) : "",
                    NSETTLEMENT = dt.Columns.Contains("NSETTLEMENT") ? bllBase.Int32(dr["NSETTLEMENT"]) : 0,
                    CSTATE = bllBase.String(dr["CSTATE"]),
                    NJOBSTAMPCHARGES = bllBase.Double(dr["NJOBSTAMPCHARGES"]),
                    NDELIVERYSTAMPCHARGES = bllBase.Double(dr["NDELIVERYSTAMPCHARGES"]),
                    NJOBSTAMPOCHARGES = bllBase.Double(dr["NJOBSTAMPOCHARGES"]),
                    NDELIVERYSTAMPOCHARGES = bllBase.Double(dr["NDELIVERYSTAMPOCHARGES"]),
                    NMINIMUMAMOUNT = bllBase.Double(dr["NMINIMUMAMOUNT"]),
                    NMAXIMUMAMOUNT = bllBase.Double(dr["NMAXIMUMAMOUNT"]),
                    CSTAMPON = bllBase.String(dr["CSTAMPON"]),
                    CSTATUS = bllBase.String(dr["CSTATUS"]),
                    NDELTURNOVER = bllBase.Double(dr["NDELTURNOVER"]),
                    NDELROUNDOFF = Convert.ToInt64(dr["NDELROUNDOFF"]),
                    NTOTALCLIENTS = bllBase.Int32(dr["NTOTALCLIENTS"]),
                    NPURCHASEVALUE = bllBase.Double(dr["NPURCHASEVALUE"]),
                    NSALESVALUE = bllBase.Double(dr["NSALESVALUE"]),
                    NTOTALVALUE = bllBase.Double(dr["NTOTALVALUE"]),
                    NJOBTOTALVALUE = bllBase.Double(dr["NJOBTOTALVALUE"]),
                    NROUNDEDJOBBINGVALUE = bllBase.Int64(dr["NROUNDEDJOBBINGVALUE"]),
                    NDELSTAMP = bllBase.Double(dr["NDELSTAMP"]),
                    NJOBSTAMP = bllBase.Double(dr["NJOBSTAMP"]),
                    NTOTSTAMP = bllBase.Double(dr["NTOTSTAMP"]),
                    NSTAMPCHARGED = bllBase.Double(dr["NSTAMPCHARGED"]),
                    NDIFFERENCE = bllBase.Double(dr["NDIFFERENCE"]),
                    nGststatecode = dt.Columns.Contains("nGststatecode") ? bllBase.Int32(dr["nGststatecode"]) : 0,
                    CBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"]) : "",
                }).ToList();
            return CashSegmentLstObj;
        }

        /// <summary>
        /// Builds the state summary from the filter-7 table. State, exchange and own-account
        /// columns are optional; the date, the GST state code (kept as a double) and the turnover
        /// and closeout figures are required.
        /// </summary>
        List<modCashSegmentSummary> SelectToStateSummary(DataTable dt)
        {
            List<modCashSegmentSummary> CashSegmentSummaryObj = new List<modCashSegmentSummary>();

            CashSegmentSummaryObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegmentSummary()
                {
                    cState = dt.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"]) : "",
                    cExchCode = dt.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) : "",
                    COWNACCOUNT = dt.Columns.Contains("COWNACCOUNT") ? bllBase.String(dr["COWNACCOUNT"]) : "",
                    DTRANSACTIONDATE = bllBase.DateTime(dr["DTRANSACTIONDATE"]),
                    NGSTSTATECODE = bllBase.Double(dr["NGSTSTATECODE"]),
                    NFUTURESTURNOVER = bllBase.Double(dr["NFUTURESTURNOVER"]),
                    NFUTURESCLOSEOUT = bllBase.Double(dr["NFUTURESCLOSEOUT"]),
                    NAGRIFUTURESTURNOVER = bllBase.Double(dr["NAGRIFUTURESTURNOVER"]),
                    NAGRIFUTURESCLOSEOUT = bllBase.Double(dr["NAGRIFUTURESCLOSEOUT"]),
                    NPREMIUMTURNOVER = bllBase.Double(dr["NPREMIUMTURNOVER"]),
                    NOPTPREMIUMCLOSEOUT = bllBase.Double(dr["NOPTPREMIUMCLOSEOUT"]),
                    NTOTALCLOSEOUT = bllBase.Double(dr["NTOTALCLOSEOUT"]),
                    NEXVALUE = bllBase.Double(dr["NEXVALUE"]),
                    NASVALUE = bllBase.Double(dr["NASVALUE"]),
                    NTOTALTURNOVER = bllBase.Double(dr["NTOTALTURNOVER"]),
                }).ToList();

            return CashSegmentSummaryObj;
        }

        /// <summary>
        /// Builds the customer summary from the filter-6 table. Only state and exchange code are
        /// optional. DataTable name lookups ignore case, so "CExchCode" matches a column named
        /// CEXCHCODE, and every turnover and stamp column is required.
        /// </summary>
        List<modCashSegmentSummary> SelectToCustomerSummary(DataTable dt)
        {
            List<modCashSegmentSummary> CashSegmentSummaryObj = new List<modCashSegmentSummary>();

            CashSegmentSummaryObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegmentSummary()
                {
                    cState = dt.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"]) : "",
                    cExchCode = dt.Columns.Contains("CExchCode") ? bllBase.String(dr["CExchCode"]) : "",
                    nDelvTurn = bllBase.Double(dr["NDELVTURN"]),
                    nSqTurn = bllBase.Double(dr["NSQTURN"]),
                    nTotalTo = bllBase.Double(dr["NTOTALTO"]),
                    nAllStateTotalTo = bllBase.Double(dr["NALLSTATETOTALTO"]),
                    nOtherStateTo = bllBase.Double(dr["NOTHERSTATETO"]),
                    nOwnDelvTurn = bllBase.Double(dr["NOWNDELVTURN"]),
                    nOwnSqTurn = bllBase.Double(dr["NOWNSQTURN"]),
                    NCLDELSTCHG = bllBase.Double(dr["NCLDELSTCHG"]),
                    NCLJOBSTCHG = bllBase.Double(dr["NCLJOBSTCHG"]),
                    NOWNDELSTCHG = bllBase.Double(dr["NOWNDELSTCHG"]),
                    NOWNJOBSTCHG = bllBase.Double(dr["NOWNJOBSTCHG"]),
                    NTOTDELSTCHG = bllBase.Double(dr["NTOTDELSTCHG"]),
                    NTOTJOBSTCHG = bllBase.Double(dr["NTOTJOBSTCHG"]),
                    NTOTALSTCHG = bllBase.Double(dr["NTOTALSTCHG"])
                }).ToList();

            return CashSegmentSummaryObj;
        }

        /// <summary>
        /// Mapper for the NSEFO option. Every column is required, and several are renamed on the
        /// way. NDIFFERENCE goes to NSTAMPDIFF, NFUTURESTURNOVER to NFUTURNOVER and
        /// NPREMIUMTURNOVER to NPREMTURNOVER. The derivative and total stamp columns are mapped as
        /// well.
        /// </summary>
        List<modCashSegment> SelectStampChargesToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = null;
            CashSegmentLstObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegment()
                {
                    CExchCode = bllBase.String(dr["CEXCHCODE"]),
                    CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"]),
                    CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"]),
                    CSTATUS = bllBase.String(dr["CSTATUS"]),
                    NDELTURNOVER = bllBase.Double(dr["NDELTURNOVER"]),
                    NDELROUNDOFF = bllBase.Int64(dr["NDELROUNDOFF"]),
                    NTOTALCLIENTS = bllBase.Int32(dr["NTOTALCLIENTS"]),
                    NPURCHASEVALUE = bllBase.Double(dr["NPURCHASEVALUE"]),
                    NSALESVALUE = bllBase.Double(dr["NSALESVALUE"]),
                    NJOBTOTALVALUE = bllBase.Double(dr["NJOBTOTALVALUE"]),
                    NTOTALVALUE = bllBase.Double(dr["NTOTALVALUE"]),
                    NROUNDEDJOBBINGVALUE = bllBase.Int64(dr["NROUNDEDJOBBINGVALUE"]),
                    NDELSTAMP = bllBase.Double(dr["NDELSTAMP"]),
                    NJOBSTAMP = bllBase.Double(dr["NJOBSTAMP"]),
                    NTOTSTAMP = bllBase.Double(dr["NTOTSTAMP"]),
                    NSTAMPCHARGED = bllBase.Double(dr["NSTAMPCHARGED"]),
                    NSTAMPDIFF = bllBase.Double(dr["NDIFFERENCE"]),
                    NFUTURNOVER = bllBase.Double(dr["NFUTURESTURNOVER"]),
                    NFUTURESCLOSEOUT = bllBase.Double(dr["NFUTURESCLOSEOUT"]),
                    NPREMTURNOVER = bllBase.Double(dr["NPREMIUMTURNOVER"]),
                    NOPTPREMIUMCLOSEOUT = bllBase.Double(dr["NOPTPREMIUMCLOSEOUT"]),
                    NTOTALCLOSEOUT = bllBase.Double(dr["NTOTALCLOSEOUT"]),
                    NEXVALUE = bllBase.Double(dr["NEXVALUE"]),
                    NASVALUE = bllBase.Double(dr["NASVALUE"]),
                    NDERTOTALTURNOVER = bllBase.Double(dr["nderTotalTurnover"]),
                    NDERSTAMPCHARGES = bllBase.Double(dr["nderStampCharges"]),
                    NDERSTAMPCHARGED = bllBase.Double(dr["nderStampCharged"]),
                    NDERSTAMPDIFF = bllBase.Double(dr["nderStampDiff"]),
                    NTOTSTAMPCHARGED = bllBase.Double(dr["nTotStampCharged"]),
                    NTOTDIFF = bllBase.Double(dr["nTotDiff"]),
                    NAGRIFUTURESCLOSEOUT = bllBase.Double(dr["NAGRIFUTURESCLOSEOUT"]),
                    NAGRIFUTURESTURNOVER = bllBase.Double(dr["NAGRIFUTURESTURNOVER"]),
                    NAGRISTAMPCHARGES = bllBase.Double(dr["NAGRISTAMPCHARGES"])
                }).ToList();


            return CashSegmentLstObj;
        }

        /// <summary>
        /// Mapper for the NSECURR option. It reads the same stamp and turnover columns as the NSEFO
        /// mapper, plus client, branch, state, book type, settlement, transaction date and client
        /// attribute columns. All of them are required.
        /// </summary>
        List<modCashSegment> SelectNSECurToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = null;

            CashSegmentLstObj = dt.Rows.Cast<DataRow>().Select(dr => new modCashSegment()
            {
                CExchCode = bllBase.String(dr["CEXCHCODE"]),
                CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"]),
                CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"]),
                CBRANCHCODE = bllBase.String(dr["CBRANCHCODE"]),
                CBRANCHNAME = bllBase.String(dr["CBRANCHNAME"]),
                CSTATE = bllBase.String(dr["CSTATE"]),
                CBookType = bllBase.String(dr["CBookType"]),
                NSETTLEMENT = bllBase.Int32(dr["NSETTLEMENT"]),
                DTRANSACTIONDATE = bllBase.DateTime(dr["DTRANSACTIONDATE"]),
                CSTATUS = bllBase.String(dr["CSTATUS"]),
                NDELTURNOVER = bllBase.Double(dr["NDELTURNOVER"]),
                NDELROUNDOFF = bllBase.Int64(dr["NDELROUNDOFF"]),
                NTOTALCLIENTS = bllBase.Int32(dr["NTOTALCLIENTS"]),
                NPURCHASEVALUE = bllBase.Double(dr["NPURCHASEVALUE"]),
                NSALESVALUE = bllBase.Double(dr["NSALESVALUE"]),
                NJOBTOTALVALUE = bllBase.Double(dr["NJOBTOTALVALUE"]),
                NTOTALVALUE = bllBase.Double(dr["NTOTALVALUE"]),
                NROUNDEDJOBBINGVALUE = bllBase.Int64(dr["NROUNDEDJOBBINGVALUE"]),
                NDELSTAMP = bllBase.Double(dr["NDELSTAMP"]),
                NJOBSTAMP = bllBase.Double(dr["NJOBSTAMP"]),
                NTOTSTAMP = bllBase.Double(dr["NTOTSTAMP"]),
                NSTAMPCHARGED = bllBase.Double(dr["NSTAMPCHARGED"]),
                NSTAMPDIFF = bllBase.Double(dr["NDIFFERENCE"]),
                NFUTURNOVER = bllBase.Double(dr["NFUTURESTURNOVER"]),
                NFUTURESCLOSEOUT = bllBase.Double(dr["NFUTURESCLOSEOUT"]),
                NPREMTURNOVER = bllBase.Double(dr["NPREMIUMTURNOVER"]),
                NOPTPREMIUMCLOSEOUT = bllBase.Double(dr["NOPTPREMIUMCLOSEOUT"]),
                NTOTALCLOSEOUT = bllBase.Double(dr["NTOTALCLOSEOUT"]),
                NEXVALUE = bllBase.Double(dr["NEXVALUE"]),
                NASVALUE = bllBase.Double(dr["NASVALUE"]),
                NDERTOTALTURNOVER = bllBase.Double(dr["nderTotalTurnover"]),
                NDERSTAMPCHARGES = bllBase.Double(dr["nderStampCharges"]),
                NDERSTAMPCHARGED = bllBase.Double(dr["nderStampCharged"]),
                NDERSTAMPDIFF = bllBase.Double(dr["nderStampDiff"]),
                NTOTSTAMPCHARGED = bllBase.Double(dr["nTotStampCharged"]),
                NTOTDIFF = bllBase.Double(dr["nTotDiff"]),
                CFII = bllBase.String(dr["CFII"]),
                CINSTITUTE = bllBase.String(dr["CINSTITUTE"]),
                CWAREHOUSING = bllBase.String(dr["CWAREHOUSING"]),
                CCITY = bllBase.String(dr["CCITY"]),
                CCLIENTSTATE = bllBase.String(dr["CCLIENTSTATE"]),
                NAGRIFUTURESCLOSEOUT = bllBase.Double(dr["NAGRIFUTURESCLOSEOUT"]),
                NAGRIFUTURESTURNOVER = bllBase.Double(dr["NAGRIFUTURESTURNOVER"]),
                NAGRISTAMPCHARGES = bllBase.Double(dr["NAGRISTAMPCHARGES"])
            }).ToList();

            return CashSegmentLstObj;
        }

        /// <summary>
        /// Mapper for the BSEFO option. The column names come in mixed case, such as
        /// "nDelTurnover". Because DataRow lookup ignores case, they resolve the same way as the
        /// upper-case names used in the other mappers.
        /// </summary>
        List<modCashSegment> SelectStampChargesBSEFOToList(DataTable dt)
        {
            List<modCashSegment> CashSegmentLstObj = null;

            CashSegmentLstObj = dt.Rows.Cast<DataRow>()
                .Select(dr => new modCashSegment()
                {
                    CExchCode = bllBase.String(dr["cExchCode"]),
                    CSTATE = bllBase.String(dr["CSTATE"]),
                    CSTATUS = bllBase.String(dr["cStatus"]),
                    NDELTURNOVER = bllBase.Double(dr["nDelTurnover"]),
                    NDELROUNDOFF = bllBase.Int64(dr["nDelRoundOff"]),
                    NTOTALCLIENTS = bllBase.Int32(dr["nTotalClients"]),
                    NPURCHASEVALUE = bllBase.Double(dr["nPurchaseValue"]),
                    NSALESVALUE = bllBase.Double(dr["nSalesValue"]),
                    NJOBTOTALVALUE = bllBase.Double(dr["nJobTotalValue"]),
                    NTOTALVALUE = bllBase.Double(dr["nTotalValue"]),
                    NROUNDEDJOBBINGVALUE = bllBase.Int64(dr["nRoundedJobBingValue"]),
                    NDELSTAMP = bllBase.Double(dr["nDelstamp"]),
                    NJOBSTAMP = bllBase.Double(dr["nJobstamp"]),
                    NTOTSTAMP = bllBase.Double(dr["nTotstamp"]),
                    NSTAMPCHARGED = bllBase.Double(dr["nStampCharged"]),
                    NSTAMPDIFF = bllBase.Double(dr["nDifference"]),
                    NFUTURNOVER = bllBase.Double(dr["NFUTURESTURNOVER"]),
                    NFUTURESCLOSEOUT = bllBase.Double(dr["nFuturesCloseout"]),
                    NPREMTURNOVER = bllBase.Double(dr["NPREMIUMTURNOVER"]),
                    NOPTPREMIUMCLOSEOUT = bllBase.Double(dr["nOptPremiumCloseout"]),
                    NTOTALCLOSEOUT = bllBase.Double(dr["nTotalCloseout"]),
                    NEXVALUE = bllBase.Double(dr["nExValue"]),
                    NASVALUE = bllBase.Double(dr["nAsValue"]),
                    NDERTOTALTURNOVER = bllBase.Double(dr["nderTotalTurnover"]),
                    NDERSTAMPCHARGES = bllBase.Double(dr["nderStampCharges"]),
                    NDERSTAMPCHARGED = bllBase.Double(dr["nderStampCharged"]),
                    NDERSTAMPDIFF = bllBase.Double(dr["nderStampDiff"]),
                    NTOTSTAMPCHARGED = bllBase.Double(dr["nTotStampCharged"]),
                    NTOTDIFF = bllBase.Double(dr["nTotDiff"]),
                    NAGRIFUTURESCLOSEOUT = bllBase.Double(dr["NAGRIFUTURESCLOSEOUT"]),
                    NAGRIFUTURESTURNOVER = bllBase.Double(dr["NAGRIFUTURESTURNOVER"]),
                    NAGRISTAMPCHARGES = bllBase.Double(dr["NAGRISTAMPCHARGES"])
                }).ToList();

            return CashSegmentLstObj;
        }

        /// <summary>
        /// Reads the file FileName from the download folder, decompresses it into a modCashSegment
        /// list and prints it to a PDF. The PDF is then zipped and returned. DateTime is a string
        /// that must contain at least one '|'. For example, "a|b" gives the two header parts "a"
        /// and "b"; with no '|' present, Datesplit[1] throws IndexOutOfRangeException.
        /// </summary>
        public clsZipFile getCashSegmentFile(String cOutputFileName, String DateTime, Int32 tnNoOfCopies, String Companyname, string tcAction, string FileName, DateTime StartDate, DateTime EndDate, string OptionName, string COState)
        {

            // GetDownloadFilePath throws before any read if FileName resolves outside the download
            // folder. The file must hold a compressed List<modCashSegment>, or decompression
            // fails.
            byte[] bytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), FileName));
            List<modCashSegment> sqlLstObj = Compressor.DecompExecute<List<modCashSegment>>(bytes);

            String[] Datesplit = DateTime.Split('|');
            dosStampChargesReportCash objReport = new dosStampChargesReportCash(this.CurrUserObj);
            objReport.tcReportselect = tcAction;
            objReport.tnTotcopies = tnNoOfCopies;
            // The report is always set to exchange-wise mode here, whatever exchange scope
            // produced the data.
            objReport.tnEntireexchange = 0;
            objReport.gcFinancialyear = this.CurrUserObj.FinancialYear;
            objReport.gcFirmname = Companyname;

            // In a custom format "/" is the culture's date separator, so the printed separator
            // follows the current culture and is not always a slash.
            String StDate = StartDate.ToString("dd/MM/yyyy");
            String EDate = EndDate.ToString("dd/MM/yyyy");
            // A blank output name falls back to a generated name, and ".pdf" is always appended.
            objReport.tcOutputfile = (String.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() : cOutputFileName) + ".pdf";
            objReport.PrintCashBody(sqlLstObj, Datesplit[0], Datesplit[1], StDate, EDate, OptionName, COState);

            // The PDF written by PrintCashBody is zipped by name, so PrintCashBody must have
            // finished writing it to tcOutputfile.
            return ServerZip.fnZipData(objReport.tcOutputfile);
        }

        /// <summary>
        /// Joins the base path and file name as plain strings, with no separator added, and checks
        /// that the resolved result stays under the base folder. For example, base "/data/dl/" with
        /// "../x.bin" resolves to "/data/x.bin", which does not start with "/data/dl/", so the
        /// method throws.
        /// </summary>
        private static string GetDownloadFilePath(string tcBasePath, string tcFileName)
        {
            string lcPath = tcBasePath + tcFileName;
            // An empty base resolves to the current directory, so the check then confines names to
            // that directory.
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(tcBasePath) ? "." : tcBasePath);
            // A trailing separator is forced onto the root so that a sibling folder sharing the
            // prefix fails the check. For example, root "/data/dl" would otherwise accept
            // "/data/dl2/f".
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcRoot.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(string.IsNullOrEmpty(lcPath) ? "." : lcPath);
            // The comparison is ordinal and ignores case, so a path that differs from the root
            // only in letter case still passes.
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The requested file is outside the download folder.");
            // Returns the joined path as given, not the normalized full path that was checked.
            return lcPath;
        }

        #endregion
    }
}
