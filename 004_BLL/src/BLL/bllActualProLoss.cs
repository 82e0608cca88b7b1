/*
 * Turns profit-and-loss, business-volume and market-difference query results into compressed
 * output for callers. Each public report method works the same way. It creates a data-access
 * object from the current user and queries it for a DataTable. It then either maps the rows to a
 * list of Model.tblActualProLoss and compresses that list, or sorts the rows and writes them as an
 * XML file or a printed text report that is then zipped. All methods share the one
 * objdalActualProLoss field, which is created at the start of each call and released by Cleanup in
 * the finally block. Calls on one instance therefore must not overlap.
 */
using DAL;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Model;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Report business layer built on BllDisposable, whose DisposeDataTable and DisposeGenericList
    /// helpers release the tables and lists each report method creates.
    /// </summary>
    public class bllActualProLoss : BllDisposable
    {
        #region Declarations - Private

        /// <summary>
        /// User passed to every data-access object and report printer this class creates; the
        /// printed reports also take the financial year and company name from it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the data-access object for the call in progress. Each public method assigns a new
        /// one, and Cleanup disposes it and sets the field back to null, so it is null between
        /// calls.
        /// </summary>
        private DAL.dalActualProLoss objdalActualProLoss = null;

        #endregion

        #region Constructor - Public
        /// <summary>
        /// Initializes a new instance of the <see cref="bllActualProLoss" /> class
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllActualProLoss(Model.modUser vCurrUserObj)
        {
            // The user is only stored here; no data-access object exists until a report method
            // runs.
            CurrUserObj = vCurrUserObj;
        }
        #endregion 
        #region Private Methods

        /// <summary>
        /// Disposes the data access object.
        /// </summary>
        private void Cleanup()
        {
            // The null check lets Cleanup run from every finally block, including when the
            // constructor of the data-access object or an earlier Cleanup left the field empty.
            if (objdalActualProLoss != null)
            {

                objdalActualProLoss.Dispose();
                // Clearing the field keeps a second Cleanup call from disposing the same object
                // twice.
                objdalActualProLoss = null;
            }
        }
        #endregion


        /// <summary>
        /// Method for Gettting Profit Loss
        /// </summary>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnEntireexchange"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypecode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tnFirmselection"></param>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdMarketdate"></param>
        /// <returns></returns> 

        public Model.clsZipFile getActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
          int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, DateTime tdMarketdate)
        {
            // A fresh data-access object for this call; the finally block disposes it through
            // Cleanup whether the query succeeds or throws.
            objdalActualProLoss = new DAL.dalActualProLoss(CurrUserObj);
            DataTable loResult = null;
            List<Model.tblActualProLoss> objActPro = null;
            try
            {
                // The four trailing nulls fill further parameters of the data-access query that
                // this report does not use.
                loResult = objdalActualProLoss.getActualProfitLoss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                     tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter,
                     tdMarketdate, null, null, null, null);

                // Maps each row to a model object, so the compressed result holds typed objects
                // instead of the raw DataTable.
                objActPro = FillActProLoss(loResult);
                // The compressed result is built before the finally block runs, so disposing the
                // table and list afterwards does not affect what is returned.
                return Compressor.Execute<List<Model.tblActualProLoss>>(objActPro);
            }


            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Cleanup(); 
                // Releases the table and the mapped list after the data-access object; the ref
                // arguments let the helpers act on the local variables themselves.
                DisposeDataTable(ref loResult); this.DisposeGenericList<Model.tblActualProLoss>(ref objActPro);
            }
        }

        /// <summary>
        /// FillActProLoss
        /// </summary>
        /// <param name="vDataTable"></param>
        /// <returns></returns> 

        public List<Model.tblActualProLoss> FillActProLoss(DataTable vDataTable)
        {
            // Null stands for an absent transaction date, used both when the column is missing and
            // when the row holds the 01-Jan-1753 sentinel date.
            DateTime? DefaultDate = null;
            List<Model.tblActualProLoss> vTblActualProLoss = null;
            try
            {
                // Each field is filled only if its column is present, so one mapper serves result
                // sets with different column lists. Missing text columns become "", and text
                // values that convert to null also become "" because ?? binds tighter than ?:.
                // Missing numeric columns become 0. NTOTALPROLOSS is the sum of NPROLOSS,
                // NFOBOOKEDPROLOSS and NUNBOOKEDPROLOSS, each counted as 0 when absent; for
                // example 100 + (-30) + 5 gives 75. An empty table gives an empty list, and a null
                // table throws.
                vTblActualProLoss = vDataTable.Rows.Cast<DataRow>()
             .Select(dr => new Model.tblActualProLoss
             {
                 CEXCHCODE = vDataTable.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) ?? "" : "",
                 CBOOKTYPE = vDataTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"]) ?? "" : "",
                 CVALLAN = vDataTable.Columns.Contains("CVALLAN") ? bllBase.String(dr["CVALLAN"]) ?? "" : "",
                 DTRANSACTIONDATE = vDataTable.Columns.Contains("DTRANSACTIONDATE") ? bllBase.DateTime(dr["DTRANSACTIONDATE"]) == Convert.ToDateTime("01-Jan-1753") ? DefaultDate : bllBase.DateTime(dr["DTRANSACTIONDATE"]) : DefaultDate,
                 CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"]) ?? "" : "",
                 CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(dr["CCLIENTNAME"]) ?? "" : "",
                 CBRANCHNAME = vDataTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"]) ?? "" : "",
                 CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"]) ?? "" : "",
                 CFAMILY = vDataTable.Columns.Contains("CFAMILY") ? bllBase.String(dr["CFAMILY"]) ?? "" : "",
                 CSUBCODE = vDataTable.Columns.Contains("CSUBCODE") ? bllBase.String(dr["CSUBCODE"]) ?? "" : "",
                 CBRANCHCODE = vDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"]) ?? "" : "",
                 CSUBFAMILY = vDataTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"]) ?? "" : "",
                 CDEALERCODE = vDataTable.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"]) ?? "" : "",
                 CTEAMLEADER = vDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(dr["CTEAMLEADER"]) ?? "" : "",
                 CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"]) ?? "" : "",
                 CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"]) ?? "" : "",
                 NDRQUANTITY = vDataTable.Columns.Contains("NDRQUANTITY") ? bllBase.Double(dr["NDRQUANTITY"]) : 0,
                 NDEBITVALUE = vDataTable.Columns.Contains("NDEBITVALUE") ? bllBase.Double(dr["NDEBITVALUE"]) : 0,
                 NCRQUANTITY = vDataTable.Columns.Contains("NCRQUANTITY") ? bllBase.Double(dr["NCRQUANTITY"]) : 0,
                 NCREDITVALUE = vDataTable.Columns.Contains("NCREDITVALUE") ? bllBase.Double(dr["NCREDITVALUE"]) : 0,
                 NNETQUANTITY = vDataTable.Columns.Contains("NNETQUANTITY") ? bllBase.Double(dr["NNETQUANTITY"]) : 0,
                 NDELVALUE = vDataTable.Columns.Contains("NDELVALUE") ? bllBase.Double(dr["NDELVALUE"]) : 0,
                 NAVERAGE = vDataTable.Columns.Contains("NAVERAGE") ? bllBase.Double(dr["NAVERAGE"]) : 0,
                 NSPECDRQTY = vDataTable.Columns.Contains("NSPECDRQTY") ? bllBase.Double(dr["NSPECDRQTY"]) : 0,
                 NSPECDRVALUE = vDataTable.Columns.Contains("NSPECDRVALUE") ? bllBase.Double(dr["NSPECDRVALUE"]) : 0,
                 NSPECCRQTY = vDataTable.Columns.Contains("NSPECCRQTY") ? bllBase.Double(dr["NSPECCRQTY"]) : 0,
                 NSPECCRVALUE = vDataTable.Columns.Contains("NSPECCRVALUE") ? bllBase.Double(dr["NSPECCRVALUE"]) : 0,
                 NPROLOSS = vDataTable.Columns.Contains("NPROLOSS") ? bllBase.Double(dr["NPROLOSS"]) : 0,
                 NFOBOOKEDPROLOSS = vDataTable.Columns.Contains("NFOBOOKEDPROLOSS") ? bllBase.Double(dr["NFOBOOKEDPROLOSS"]) : 0,
                 NUNBOOKEDPROLOSS = vDataTable.Columns.Contains("NUNBOOKEDPROLOSS") ? bllBase.Double(dr["NUNBOOKEDPROLOSS"]) : 0,
                 NTOTALPROLOSS = (vDataTable.Columns.Contains("NPROLOSS") ? bllBase.Double(dr["NPROLOSS"]) : 0) + (vDataTable.Columns.Contains("NFOBOOKEDPROLOSS") ? bllBase.Double(dr["NFOBOOKEDPROLOSS"]) : 0) + (vDataTable.Columns.Contains("NUNBOOKEDPROLOSS") ? bllBase.Double(dr["NUNBOOKEDPROLOSS"]) : 0),
                 NOPTBOOKEDPROLOSS = vDataTable.Columns.Contains("NOPTBOOKEDPROLOSS") ? bllBase.Double(dr["NOPTBOOKEDPROLOSS"]) : 0,
                 NFUTUNBOOKEDPROLOSS = vDataTable.Columns.Contains("NFUTUNBOOKEDPROLOSS") ? bllBase.Double(dr["NFUTUNBOOKEDPROLOSS"]) : 0,
                 NOPTMARKUNBOOKEDPROLOSS = vDataTable.Columns.Contains("NOPTMARKUNBOOKEDPROLOSS") ? bllBase.Double(dr["NOPTMARKUNBOOKEDPROLOSS"]) : 0,
                 NUNMARKBOOKEDPROLOSS = vDataTable.Columns.Contains("NUNMARKBOOKEDPROLOSS") ? bllBase.Double(dr["NUNMARKBOOKEDPROLOSS"]) : 0,
                 NUNOPTBOOKEDPROLOSS = vDataTable.Columns.Contains("NUNOPTBOOKEDPROLOSS") ? bllBase.Double(dr["NUNOPTBOOKEDPROLOSS"]) : 0,
                 NFUTBOOKEDPROLOSS = vDataTable.Columns.Contains("NFUTBOOKEDPROLOSS") ? bllBase.Double(dr["NFUTBOOKEDPROLOSS"]) : 0,
                 NCASHCHARGES = vDataTable.Columns.Contains("NCASHCHARGES") ? bllBase.Double(dr["NCASHCHARGES"]) : 0,
                 NFOCHARGES = vDataTable.Columns.Contains("NFOCHARGES") ? bllBase.Double(dr["NFOCHARGES"]) : 0,
                 NFOSQOFFQTY = vDataTable.Columns.Contains("NFOSQOFFQTY") ? bllBase.Double(dr["NFOSQOFFQTY"]) : 0,
                 NFOSQOFFVALUE = vDataTable.Columns.Contains("NFOSQOFFVALUE") ? bllBase.Double(dr["NFOSQOFFVALUE"]) : 0,
                 CROCODE = vDataTable.Columns.Contains("CROCODE") ? bllBase.String(dr["CROCODE"]) ?? "" : "",
                 CRONAME = vDataTable.Columns.Contains("CRONAME") ? bllBase.String(dr["CRONAME"]) ?? "" : "",
                 CZOCODE = vDataTable.Columns.Contains("CZOCODE") ? bllBase.String(dr["CZOCODE"]) ?? "" : "",
                 CZONAME = vDataTable.Columns.Contains("CZONAME") ? bllBase.String(dr["CZONAME"]) ?? "" : "",
                 Cfamilyname = vDataTable.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"]) ?? "" : "",
                 Csubfamilyname = vDataTable.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"]) ?? "" : "",
                 Cdealername = vDataTable.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"]) ?? "" : "",
                 Cteamleadername = vDataTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"]) ?? "" : "",
                 Cintroducername = vDataTable.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"]) ?? "" : "",
                 Crelationshipname = vDataTable.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"]) ?? "" : "",
                 Cnationalheadcode = vDataTable.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"]) ?? "" : "",
                 Cnationalheadname = vDataTable.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"]) ?? "" : "",
                 Cregionalheadcode = vDataTable.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"]) ?? "" : "",
                 Cregionalheadname = vDataTable.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"]) ?? "" : "",
                 Cregionalmanagercode = vDataTable.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"]) ?? "" : "",
                 Cregionalmanagername = vDataTable.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"]) ?? "" : "",
                 Careamanagercode = vDataTable.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"]) ?? "" : "",
                 Careamanagername = vDataTable.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"]) ?? "" : "",
                 Cbranchmanagercode = vDataTable.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"]) ?? "" : "",
                 Cbranchmanagername = vDataTable.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"]) ?? "" : "",
                 Cclusterheadcode = vDataTable.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"]) ?? "" : "",
                 Cclusterheadname = vDataTable.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"]) ?? "" : "",
                 Cteammanagercode = vDataTable.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"]) ?? "" : "",
                 Cteammanagername = vDataTable.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"]) ?? "" : "",
                 nDeliveryprlo = vDataTable.Columns.Contains("NDELIVERYPRLO") ? bllBase.Double(dr["NDELIVERYPRLO"]) : 0,
                 nOsSalesqty = vDataTable.Columns.Contains("NOSSALESQTY") ? bllBase.Double(dr["NOSSALESQTY"]) : 0,
                 nOssalesdelvalue = vDataTable.Columns.Contains("NOSSALESDELVALUE") ? bllBase.Double(dr["NOSSALESDELVALUE"]) : 0,
                 nSalesaverage = vDataTable.Columns.Contains("NSALESAVERAGE") ? bllBase.Double(dr["NSALESAVERAGE"]) : 0,
                 nOsprofitloss = vDataTable.Columns.Contains("NOSPROFITLOSS") ? bllBase.Double(dr["NOSPROFITLOSS"]) : 0,
                 nOverallprofitloss = vDataTable.Columns.Contains("NOVERALLPROFITLOSS") ? bllBase.Double(dr["NOVERALLPROFITLOSS"]) : 0,
                 nOverallprofitlossonoptions = vDataTable.Columns.Contains("NOVERALLPROFITLOSSONOPTIONS") ? bllBase.Double(dr["NOVERALLPROFITLOSSONOPTIONS"]) : 0
             })
             .ToList();
            }
            finally
            {

            }

            // Returns the list in the table's row order; no sorting is applied here.
            return vTblActualProLoss;
        }

        #region Dos Report
        /// <summary>
        /// Builds the text or XML version of the profit-and-loss report. tnFileType 2 writes an XML
        /// file; any other value prints a .prn report. p_OutputType returns the XML file name, or
        /// an empty string. The method returns null when there are no rows.
        /// </summary>
        public Model.clsZipFile getDosActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter,
            int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, DateTime tdMarketdate, out string p_OutputType)
        {
            DataTable loResult = null;
            DataTable loResult_1 = null;
            // Created after the two table variables are declared, so the finally block can dispose
            // all three whichever step fails.
            objdalActualProLoss = new DAL.dalActualProLoss(CurrUserObj);
            try
            {
                // Uses the same query as getActualProfitLoss; only the sort order and the output
                // format differ.
                loResult = objdalActualProLoss.getActualProfitLoss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                    tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter,
                    tdMarketdate, null, null, null, null);
                // OptionType selects between two groups of sort orders, and tcReportOutput picks
                // one order within the group. Both are compared with captions, not fixed strings.
                // When nothing matches, no Sort is set and the rows keep the order the query
                // returned.
                if (OptionType == GenFun.ModGeneralFunctions.GetCaption(1093))
                {
                    // Sort is a comma-separated list of column names taken from captions, so those
                    // captions must name columns in the result table.
                    if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(144))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(821) + "," + GenFun.ModGeneralFunctions.GetCaption(983);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(1085))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(821);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(667))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(953) + "," + GenFun.ModGeneralFunctions.GetCaption(568) + "," + GenFun.ModGeneralFunctions.GetCaption(554) + "," + GenFun.ModGeneralFunctions.GetCaption(597);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(18))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(821) + "," + GenFun.ModGeneralFunctions.GetCaption(839) + "," + GenFun.ModGeneralFunctions.GetCaption(954);
                }
                else
                {
                    // In this group three of the choices share the first three sort columns and
                    // differ only in the last one.
                    if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(1002))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(955);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(1086))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(959) + "," + GenFun.ModGeneralFunctions.GetCaption(966) + "," + GenFun.ModGeneralFunctions.GetCaption(960) + "," + GenFun.ModGeneralFunctions.GetCaption(965);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(962))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(959) + "," + GenFun.ModGeneralFunctions.GetCaption(966) + "," + GenFun.ModGeneralFunctions.GetCaption(960) + "," + GenFun.ModGeneralFunctions.GetCaption(964);
                    else if (tcReportOutput == GenFun.ModGeneralFunctions.GetCaption(968))
                        loResult.DefaultView.Sort = GenFun.ModGeneralFunctions.GetCaption(959) + "," + GenFun.ModGeneralFunctions.GetCaption(966) + "," + GenFun.ModGeneralFunctions.GetCaption(960) + "," + GenFun.ModGeneralFunctions.GetCaption(967);
                }
                // ToTable copies the rows in view order, so loResult_1 is the sorted table; the
                // XML writer and the printer both read this copy.
                loResult_1 = loResult.DefaultView.ToTable();
                // Only 2 takes the XML path; every other value goes to the printed report, even
                // values that tcReportselect below maps to an empty string.
                if (tnFileType == 2)
                {
                    // Checks the unsorted table, which has the same number of rows as the sorted
                    // copy because the view only sorts and never filters.
                    if (loResult.Rows.Count > 0)
                    {
                        string tcoutputfile = string.Empty;
                        // A new GUID gives a unique file name for each request, so concurrent
                        // reports do not overwrite each other's XML files.
                        tcoutputfile = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(loResult_1, tcoutputfile);
                        p_OutputType = tcoutputfile;
                        // The tables are released before zipping; the finally block still runs
                        // after this return and calls the same helpers again.
                        DisposeDataTable(ref loResult); DisposeDataTable(ref loResult_1);
                        return ServerZip.fnZipData(tcoutputfile);
                    }
                }
                else
                {
                    // With no rows, neither a report file nor a zip is produced, and the code
                    // falls through to return null.
                    if (loResult_1.Rows.Count > 0)
                    {
                        bool glFirmDetailused = true;
                        bool glCompDetailused = true;
                        string tcfilterdesc = string.Empty;
                        string tcAccountDesc = string.Empty;
                        string tcAccountdesc_1 = string.Empty;
                        string tcSpecialMessage = string.Empty;
                        string tcSetupDesc = string.Empty;
                        // Firm selection 0 gives a fixed caption; any other value adds the firm
                        // filter text after a caption.
                        if (tnFirmselection == 0)
                        {
                            tcfilterdesc = GenFun.ModGeneralFunctions.GetCaption(1041);
                        }
                        else
                        {
                            tcfilterdesc = GenFun.ModGeneralFunctions.GetCaption(1090) + tcFirmfilter;
                        }
                        // The exchange and book-type headings follow the same pattern: a flag of 1
                        // gives an "entire" caption, and any other value adds the chosen code.
                        if (tnEntireexchange == 1)
                        {
                            tcAccountDesc = GenFun.ModGeneralFunctions.GetCaption(1036);
                        }
                        else
                        {
                            tcAccountDesc = GenFun.ModGeneralFunctions.GetCaption(1040) + tcExchangecode;
                        }
                        if (tnEntirebooktype == 1)
                        {
                            tcAccountdesc_1 = GenFun.ModGeneralFunctions.GetCaption(1038);
                        }
                        else
                        {
                            tcAccountdesc_1 = GenFun.ModGeneralFunctions.GetCaption(1037) + tcBooktypecode;
                        }
                        // Settlement range heading, for example start 10 and end 15 gives the
                        // caption followed by "10 - 15".
                        tcSetupDesc = GenFun.ModGeneralFunctions.GetCaption(883) + tnStartsettlement.ToString() + " - " + tnEndsettlement.ToString();
                        // Convert.ToDateTime on a DateTime returns it unchanged. ToLocalTime
                        // treats Unspecified dates as UTC, so the printed dates can move a day
                        // depending on the server's time zone.
                        tcSpecialMessage = GenFun.ModGeneralFunctions.GetCaption(884) + Convert.ToDateTime(tdStartdate).ToLocalTime().ToShortDateString() + " - " + Convert.ToDateTime(tdEnddate).ToLocalTime().ToShortDateString();
                        // The printer is given all its header fields before PrintBody is called,
                        // because PrintBody writes the report using them.
                        ActualProfitLossDOS actualprofitlossDos = new ActualProfitLossDOS(CurrUserObj);
                        // File type 3, 1 and 0 each map to a caption; any other non-XML value
                        // leaves the selection empty.
                        actualprofitlossDos.tcReportselect = tnFileType == 3 ? GenFun.ModGeneralFunctions.GetCaption(267) : tnFileType == 1 ? GenFun.ModGeneralFunctions.GetCaption(262) : tnFileType == 0 ? GenFun.ModGeneralFunctions.GetCaption(269) : string.Empty;
                        actualprofitlossDos.gcFinancialyear = CurrUserObj.FinancialYear;
                        // An empty name falls back to a caption. Otherwise any directory is
                        // removed and ".prn" is appended, so "C:\reports\pl" becomes "pl.prn".
                        actualprofitlossDos.tcOutputfile = tcfilename == string.Empty ? GenFun.ModGeneralFunctions.GetCaption(1043) : System.IO.Path.GetFileName(tcfilename) + ".prn";
                        actualprofitlossDos.tnTotcopies = tncopies;
                        actualprofitlossDos.gcFirmname = CurrUserObj.CompanyName;
                        // Both setup flags are always true in this method.
                        actualprofitlossDos.gcSetUpRunDate = glFirmDetailused;
                        actualprofitlossDos.gcSetUpRunTime = glCompDetailused;
                        // The date range and the firm filter text are joined into one header
                        // field, and the exchange, book-type and settlement text into the other.
                        actualprofitlossDos.lcDateFrom = tcSpecialMessage + tcfilterdesc; //tcSpecialMessage is passing in lcDateFrom
                        actualprofitlossDos.tcSpecialmessage = tcAccountDesc + tcAccountdesc_1 + tcSetupDesc;
                        // OptionType is passed on so the printer can lay out the body to match the
                        // chosen report group.
                        actualprofitlossDos.PrintBody(loResult_1, OptionType);
                        p_OutputType = string.Empty;
                        // The zip is built from the file name the printer was given, so PrintBody
                        // must have written the file under that name before this line runs.
                        return ServerZip.fnZipData(actualprofitlossDos.tcOutputfile);
                    }
                }
                // Reached when there are no rows on the chosen path; the out parameter must still
                // be assigned before returning.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the
                // data-access object and both tables are always released here.
                Cleanup();
                DisposeDataTable(ref loResult); DisposeDataTable(ref loResult_1);
            }
        }
        #endregion

        #region Business Report

        #region Dos Report

        /// <summary>
        /// Same flow as the DOS profit-and-loss report but over the business-volume query. No sort
        /// is applied, and the headings cover only exchange, product and date.
        /// </summary>
        public Model.clsZipFile DosBusinessVolume(int tnEntireexchange, int tnEntireProduct, string tcProductCode, string tcProdDesc, string tcExchangecode,
            int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {

            // This empty table is replaced by the query result on the next assignment in the try
            // block.
            DataTable loResult = new DataTable();
            DataTable loResult_1 = null;
            objdalActualProLoss = new DAL.dalActualProLoss(CurrUserObj);
            try
            {

                // Takes the exchange and product codes directly, while tnEntireexchange and
                // tnEntireProduct only affect the printed headings.
                loResult = objdalActualProLoss.getVolumeBusiness(tcExchangecode, tcProductCode, tnEntrireDate, tdStartdate, tdEnddate);

                // With no sort set on the view, this is a plain copy of the rows in query order.
                loResult_1 = loResult.DefaultView.ToTable();



                // Unlike the profit-and-loss version, this path does not dispose the tables before
                // returning; the finally block releases them.
                if (tnFileType == 2)
                {
                    if (loResult.Rows.Count > 0)
                    {
                        string tcoutputfile = string.Empty;
                        // The trailing underscore sets these XML file names apart from the
                        // profit-and-loss ones, which use the GUID alone.
                        tcoutputfile = Guid.NewGuid().ToString() + "_";
                        XmlFileWriter.DataTableToXml(loResult_1, tcoutputfile);
                        p_OutputType = tcoutputfile;

                        return ServerZip.fnZipData(tcoutputfile);
                    }
                }
                else
                {
                    // No rows leads to the null return after the finally block.
                    if (loResult_1.Rows.Count > 0)
                    {
                        bool glFirmDetailused = true;
                        bool glCompDetailused = true;
                        string tcfilterdesc = string.Empty;
                        string tcAccountDesc = string.Empty;
                        string tcAccountdesc_1 = string.Empty;
                        string tcSpecialMessage = string.Empty;
                        string tcSetupDesc = string.Empty;
                        if (tnEntireexchange == 1)
                        {
                            tcAccountDesc = GenFun.ModGeneralFunctions.GetCaption(1036);
                        }
                        else
                        {
                            tcAccountDesc = GenFun.ModGeneralFunctions.GetCaption(1040) + tcExchangecode;
                        }
                        // The product heading shows tcProdDesc, not the product code that was sent
                        // to the query.
                        if (tnEntireProduct == 1)
                        {
                            tcAccountdesc_1 = GenFun.ModGeneralFunctions.GetCaption(1038);
                        }
                        else
                        {
                            tcAccountdesc_1 = GenFun.ModGeneralFunctions.GetCaption(1037) + tcProdDesc;
                        }
                        // Only the date range is built here; no settlement or firm heading is used
                        // in this report.
                        tcSpecialMessage = GenFun.ModGeneralFunctions.GetCaption(884) + Convert.ToDateTime(tdStartdate).ToLocalTime().ToShortDateString() + " - " + Convert.ToDateTime(tdEnddate).ToLocalTime().ToShortDateString();
                        ActualProfitLossDOS actualprofitlossDos = new ActualProfitLossDOS(CurrUserObj);
                        actualprofitlossDos.tcReportselect = tnFileType == 3 ? GenFun.ModGeneralFunctions.GetCaption(267) : tnFileType == 1 ? GenFun.ModGeneralFunctions.GetCaption(262) : tnFileType == 0 ? GenFun.ModGeneralFunctions.GetCaption(269) : string.Empty;
                        actualprofitlossDos.gcFinancialyear = CurrUserObj.FinancialYear;
                        // Same naming rule as the profit-and-loss report, but with a different
                        // fallback caption.
                        actualprofitlossDos.tcOutputfile = tcfilename == string.Empty ? GenFun.ModGeneralFunctions.GetCaption(1047) : System.IO.Path.GetFileName(tcfilename) + ".prn";
                        actualprofitlossDos.tnTotcopies = tncopies;
                        actualprofitlossDos.gcFirmname = CurrUserObj.CompanyName;
                        actualprofitlossDos.gcSetUpRunDate = glFirmDetailused;
                        actualprofitlossDos.gcSetUpRunTime = glCompDetailused;
                        // Only the date range goes into lcDateFrom here; no firm filter text is
                        // added.
                        actualprofitlossDos.lcDateFrom = tcSpecialMessage; //tcSpecialMessage is passing in lcDateFrom
                        // The special message holds only the exchange and product text.
                        actualprofitlossDos.tcSpecialmessage = tcAccountDesc + tcAccountdesc_1;
                        actualprofitlossDos.PrintBody(loResult_1, OptionType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(actualprofitlossDos.tcOutputfile);
                    }
                }
                // No return here; control goes through the finally block and reaches the return
                // null after it.
                p_OutputType = string.Empty;


            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                Cleanup();
                DisposeDataTable(ref loResult); DisposeDataTable(ref loResult_1);
            }
            // Reached only when the chosen output had no rows, because every successful path
            // returns inside the try block.
            return null;
        }

        #endregion

        /// <summary>
        /// BusinessVolume for Report
        /// </summary>
        /// <param name="tcExchangeString"></param>
        /// <param name="tcProductString"></param>
        /// <param name="tnEntrireDate"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns> 

        public Model.clsZipFile BusinessVolume(string tcExchangeString, string tcProductString, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // This empty table is replaced by the query result inside the try block.
            DataTable loResult = new DataTable();
            objdalActualProLoss = new DAL.dalActualProLoss(CurrUserObj);

            List<Model.tblActualProLoss> objActPro = null;
            try
            {
                // Here the exchange and product arguments are passed on to the query unchanged.
                loResult = objdalActualProLoss.getVolumeBusiness(tcExchangeString, tcProductString, tnEntrireDate, tdStartdate, tdEnddate);
                // The mapper also sorts the rows, so the compressed list is ordered by exchange
                // code and then by CVALLAN.
                objActPro = FillBusinessVolume(loResult);
                return Compressor.Execute<List<Model.tblActualProLoss>>(objActPro);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Cleanup(); 
                DisposeDataTable(ref loResult); this.DisposeGenericList<Model.tblActualProLoss>(ref objActPro);
            }
        }

        /// <summary>
        ///  FillBusinessVolume
        /// </summary>
        /// <param name="vDatatable"></param>
        /// <returns></returns> 

        public static List<Model.tblActualProLoss> FillBusinessVolume(DataTable vDatatable)
        {
            // The two text columns are checked for, but all eleven numeric columns are read
            // without a check, so the table must contain them or the lookup throws. Fields not set
            // here keep the model's defaults. OrderBy and ThenBy are stable and use the default
            // string comparer, so rows with equal keys keep their query order.
            return vDatatable.Rows.Cast<DataRow>()
            .Select(dr => new Model.tblActualProLoss
            {
                CEXCHCODE = vDatatable.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) ?? "" : "",
                CVALLAN = vDatatable.Columns.Contains("CVALLAN") ? bllBase.String(dr["CVALLAN"]) ?? "" : "",
                NDRQUANTITY = bllBase.Double(dr["NDRQUANTITY"]),
                NDEBITVALUE = bllBase.Double(dr["NDEBITVALUE"]),
                NCRQUANTITY = bllBase.Double(dr["NCRQUANTITY"]),
                NCREDITVALUE = bllBase.Double(dr["NCREDITVALUE"]),
                NNETQUANTITY = bllBase.Double(dr["NNETQUANTITY"]),
                NDELVALUE = bllBase.Double(dr["NDELVALUE"]),
                NAVERAGE = bllBase.Double(dr["NAVERAGE"]),
                NSPECDRQTY = bllBase.Double(dr["NSPECDRQTY"]),
                NSPECDRVALUE = bllBase.Double(dr["NSPECDRVALUE"]),
                NSPECCRQTY = bllBase.Double(dr["NSPECCRQTY"]),
              
            })
            .OrderBy(b => b.CEXCHCODE)
            .ThenBy(b => b.CVALLAN)
            .ToList();

        }


        /// <summary>
        /// getInstitutionalMArketDiffr
        /// </summary>
        /// <param name="tnEntireexchange"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypecode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tnEntrireDate"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns> 

        public Model.clsZipFile getInstitutionalMArketDiffr(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement,
            int tnEndsettlement, float tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // Follows the same create, query, map, compress and clean-up sequence as
            // getActualProfitLoss, using the market-difference query.
            objdalActualProLoss = new DAL.dalActualProLoss(CurrUserObj);
            
            DataTable loResult = new DataTable();
            List<Model.tblActualProLoss> objActPro = null;
            try
            {
                // tnEntrireDate is a float in this method and is passed through unchanged.
                loResult = objdalActualProLoss.getInstituMarketDiff(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                    tnEndsettlement, tnEntrireDate, tdStartdate, tdEnddate);
                // Each row becomes a model object with only the exchange, book type, CVALLAN, date
                // and five value fields set.
                objActPro = FillInstituMarketDiffData(loResult);
                return Compressor.Execute<List<Model.tblActualProLoss>>(objActPro);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Cleanup(); 
                DisposeDataTable(ref loResult); this.DisposeGenericList<Model.tblActualProLoss>(ref objActPro);
            }
        }

        /// <summary>
        /// FillInstituMarketDiffData
        /// </summary>
        /// <param name="vDatatable"></param>
        /// <returns></returns> 


        public static List<Model.tblActualProLoss> FillInstituMarketDiffData(DataTable vDatatable)
        {
            DateTime? DefaultDate = null;
            List<Model.tblActualProLoss> vTblActualProLoss = null;
            // Text and date fields use the same checks as FillActProLoss, including turning the
            // 01-Jan-1753 sentinel into null. The five numeric columns are read without a check
            // and must exist in the table. The rows are not sorted.
            vTblActualProLoss = vDatatable.Rows.Cast<DataRow>()
            .Select(dr => new Model.tblActualProLoss
            {
                CEXCHCODE = vDatatable.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"]) ?? "" : "",
                CBOOKTYPE = vDatatable.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"]) ?? "" : "",
                CVALLAN = vDatatable.Columns.Contains("CVALLAN") ? bllBase.String(dr["CVALLAN"]) ?? "" : "",
                DTRANSACTIONDATE = vDatatable.Columns.Contains("DTRANSACTIONDATE") ? bllBase.DateTime(dr["DTRANSACTIONDATE"]) == Convert.ToDateTime("01-Jan-1753") ? DefaultDate : bllBase.DateTime(dr["DTRANSACTIONDATE"]) : DefaultDate,
                NDEBITVALUE = bllBase.Double(dr["NDEBITVALUE"]),
                NCRQUANTITY = bllBase.Double(dr["NCRQUANTITY"]),
                NCREDITVALUE = bllBase.Double(dr["NCREDITVALUE"]),
                NNETQUANTITY = bllBase.Double(dr["NNETQUANTITY"]),
                NDELVALUE = bllBase.Double(dr["NDELVALUE"])
            }).ToList();

            // An empty table gives an empty list; a null table throws before this return.
            return vTblActualProLoss;
        }



        #endregion
    }
}
