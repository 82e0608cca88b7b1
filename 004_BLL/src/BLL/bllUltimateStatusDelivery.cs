/*
 * Serves ultimate status and delivery data for the current user's firm: a zipped pair of lookup
 * lists, per-client net final delivery as JSON, firm-wide net final delivery as a zip, a zipped
 * client list and a printed .prn report. Most paths read a DataTable from the delivery data-access
 * layer's getNetFinaldelivery. FillNetFinalDelivery then turns it into
 * UltimateStatusDeliveryEntity objects, which go to the Compressor or to the report printer. The
 * only state shared between methods is the user object set in the constructor. Each method builds
 * its own data-access objects from that user, so no call order is required.
 */
#pragma warning disable 108,114

using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Model;
namespace BLL
{
    /// <summary>
    /// Every method is independent; the only instance data is the user supplied at construction.
    /// </summary>
    public class bllUltimateStatusDelivery : BllDisposable
    {
        /// <summary>
        /// Passed to every data-access and business object this class creates; also supplies
        /// FirmNumber, FinancialYear and CompanyName for queries and print headers.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public bllUltimateStatusDelivery(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil and stays one literal in the
        /// concatenated SQL. A null input returns null, which C# string concatenation turns into an
        /// empty string, giving clcd = ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Builds two lookup lists: companies from the POA stocks data-access object, shaped by
        /// FillCompanies, and the product master for module 1 and parent node 0. Each list becomes
        /// a byte array and AddCollection joins them in the order firms then products, so a reader
        /// must unpack them in that order.
        /// </summary>
        public clsZipFile getGeneralUltimateStatusDetails()
        {
            int ModuleCode = 1;
            int parentNodeID = 0;
            string ScripType = "196077".RptDecode();
            string CallFrom = "";
            string IsinCode = "";
            DAL.dalBeneficiaryPOAStocks objSelectCriteria = new DAL.dalBeneficiaryPOAStocks(CurrUserObj);
            DataTable dtFirms = objSelectCriteria.getCompanies();
            List<AllCompanies> Firms = new bllBeneficiaryPOAStock(CurrUserObj).FillCompanies(dtFirms);
            DAL.dalLDClassLibrary dal = new DAL.dalLDClassLibrary(CurrUserObj);
            DataTable dtProduct = dal.GetProductMaster(ModuleCode, parentNodeID, ScripType, CallFrom, IsinCode);
            var productmaster = bllCommon.FillProductMaster(dtProduct);
            var listContainer = new List<ListContainer>();
            listContainer = Compressor.AddCollection(new byte[][]
           {
                Compressor.ExeByte(Firms,""),
                Compressor.ExeByte(productmaster,"")
           });
            Model.clsZipFile objzip = Compressor.Execute(listContainer, true, false, "");
            // Data-access objects, tables and lists are released only after Execute has returned
            // objzip, so nothing is disposed while the zip is still being built.
            objSelectCriteria.Dispose();
            objSelectCriteria = null;
            dal.Dispose(); dal = null;
            DisposeDataTable(ref dtFirms);
            DisposeDataTable(ref dtProduct);
            DisposeGenericList(ref Firms);
            DisposeGenericList(ref productmaster);
            DisposeGenericList(ref listContainer);
            return objzip;
        }
        /// <summary>
        /// Resolves tcClientcode to that client's cclintfirmnumber in the user's firm. It then runs
        /// getNetFinaldelivery with angle 1, today's date, product group 0, login firm 1, no scrip
        /// or product filter and no mismatch filter. The rows come back as a JSON string.
        /// </summary>
        public string getUltimateDelivery(string tcClientcode)
        {
            DataTable dtstocks = new DataTable();
            int Angleselection = 1;
            string Firmfilter = CurrUserObj.FirmNumber;
            DateTime Startdate = DateTime.Today;
            int ProductGroup = 0;
            string Clientfilter = "";
            string Scripfilter = "";
            int LoginFirm = 1;
            string Productfilter = string.Empty;
            int Onlymismatch = 0;

            var objDAL = new DAL.dalLDClassLibrary(CurrUserObj);
            // Only the first row's first column is used; if several rows match, the rest are
            // ignored.
            var dt = objDAL.LD_DataTable("select cclintfirmnumber from client_v_brief (nolock) where firmno = '" + EscapeSqlLiteral(CurrUserObj.FirmNumber) + "' and clcd = '" + EscapeSqlLiteral(tcClientcode) + "' and (cclstatus <> 'D')", true);
            // If the client is unknown or has status 'D', an empty result is returned and the
            // query below is not run.
            if (dt!=null && dt.Rows.Count>0)
                Clientfilter = dt.Rows[0][0].ToString();
            else
                return bllCommon.DataTableToJsonObj(dtstocks);

            DAL.dalUltimateStatusDelivery objUltimateStatusDelivery = new DAL.dalUltimateStatusDelivery(CurrUserObj);
            // Clientfilter here is the looked-up cclintfirmnumber, not the code the caller passed.
            dtstocks = objUltimateStatusDelivery.getNetFinaldelivery(Angleselection, Firmfilter, Startdate, ProductGroup, Clientfilter, Scripfilter, LoginFirm, Productfilter, Onlymismatch);
            objUltimateStatusDelivery.Dispose(); objUltimateStatusDelivery = null;
            return bllCommon.DataTableToJsonObj(dtstocks);
        }
        /// <summary>
        /// Works like getUltimateDelivery with two differences. ProductGroup is 1 instead of 0.
        /// Before the lookup, tcClientcode is replaced by the value getClientcode returns from the
        /// API data-access object.
        /// </summary>
        public string getUltimateDelivery_Api(string tcClientcode)
        {
            DataTable dtstocks = new DataTable();
            int Angleselection = 1;
            string Firmfilter = CurrUserObj.FirmNumber; ;
            DateTime Startdate = DateTime.Today;
            int ProductGroup = 1;
            string Clientfilter = "";
            string Scripfilter = "";
            int LoginFirm = 1;
            string Productfilter = string.Empty;
            DAL.dalBritevanApi dal = new DAL.dalBritevanApi(CurrUserObj);
            tcClientcode = dal.getClientcode(tcClientcode);
            int Onlymismatch = 0;

            var objDAL = new DAL.dalLDClassLibrary(CurrUserObj);
            var dt = objDAL.LD_DataTable("select cclintfirmnumber from client_v_brief (nolock) where firmno = '" + EscapeSqlLiteral(CurrUserObj.FirmNumber) + "' and clcd = '" + EscapeSqlLiteral(tcClientcode) + "' and (cclstatus <> 'D')", true);
            // As in getUltimateDelivery, an unknown client or one with status 'D' yields the JSON
            // of the empty dtstocks without running the delivery query.
            if (dt != null && dt.Rows.Count > 0)
                Clientfilter = dt.Rows[0][0].ToString();
            else
                return bllCommon.DataTableToJsonObj(dtstocks);

            DAL.dalUltimateStatusDelivery objUltimateStatusDelivery = new DAL.dalUltimateStatusDelivery(CurrUserObj);
            dtstocks = objUltimateStatusDelivery.getNetFinaldelivery(Angleselection, Firmfilter, Startdate, ProductGroup, Clientfilter, Scripfilter, LoginFirm, Productfilter, Onlymismatch);
            return bllCommon.DataTableToJsonObj(dtstocks);
        }
        /// <summary>
        /// First writes one OptionHistory entry, chosen by IsDashBoad and then by tnAngleselection
        /// 1, 2 or 3. Any other angle with IsDashBoad false writes no history. The dashboard and
        /// angle 1 entries carry the client filter with code 1007; angle 3 carries the scrip filter
        /// and angle 2 neither, both with code 1008. It then loads the rows and returns them mapped
        /// and zipped.
        /// </summary>
        public clsZipFile getNetFinalDelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch, bool IsDashBoad)
        {
            DataTable objData = new DataTable();
            if (IsDashBoad == true)
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(("82415").RptDecode(), "dashboard Shortage/Excess PoA -Transaction :" + tcClientfilter, 1007, ("66241").RptDecode(), "", "", 0, true, 1);
            else if (tnAngleselection == 1)
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(("82415").RptDecode(), "Ultimate Status/Delivery -Ultimate Status Client Wise :" + tcClientfilter, 1007, ("66241").RptDecode(), "", "", 0, true, 1);
            else if (tnAngleselection == 2)
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(("82415").RptDecode(), "Ultimate Status/Delivery -Ultimate Status Scrip Wise : ", 1008, ("66241").RptDecode(), "", "", 0, true, 1);
            else if (tnAngleselection == 3)
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(("82415").RptDecode(), "Ultimate Status/Delivery -Scrip WisePOA Abstract Stocks :" + tcScripfilter, 1008, ("66241").RptDecode(), "", "", 0, true, 1);
            var objDAL = new DAL.dalUltimateStatusDelivery(CurrUserObj);
            objData = objDAL.getNetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, tnProductgroup, tcClientfilter, tcScripfilter, tnLoginfirm, _ProductFilter, tnOnlymismatch);
            // With neither a client nor a scrip filter, the result can span every client and
            // scrip. The entity list is then cut into chunks of 50000 and each is serialized
            // separately before zipping. For example, 120000 rows give chunks of 50000, 50000 and
            // 20000. A filtered result is zipped as a single list.
            if (string.IsNullOrWhiteSpace(tcClientfilter) && string.IsNullOrWhiteSpace(tcScripfilter))
            {
                var _chunksList = Compressor.SplitIntoChunks(FillNetFinalDelivery(objData), 50000);
                var _listOfJson = Compressor.SerializeLargeData(ref _chunksList, "", true);
                return Compressor.Execute(_listOfJson, false, false, "");
            }
            else return Compressor.Execute(FillNetFinalDelivery(objData), false, false, "");
        }
        /// <summary>
        /// Returns the raw table from the same query with no history entry, mapping or compression,
        /// for callers that need the DataTable itself.
        /// </summary>
        public DataTable getNetFinalDeliverydt(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch)
        {
            var objDAL = new DAL.dalUltimateStatusDelivery(CurrUserObj);
            DataTable objDataTable = objDAL.getNetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, tnProductgroup, tcClientfilter, tcScripfilter, tnLoginfirm, _ProductFilter, tnOnlymismatch);
            return objDataTable;
        }
        /// <summary>
        /// Maps each row of a net final delivery table to an UltimateStatusDeliveryEntity. A null
        /// table returns null rather than an empty list, and an empty table returns an empty list.
        /// getNetFinalDelivery and getUltimateDosFile both pass their query results here.
        /// </summary>
        public List<UltimateStatusDeliveryEntity> FillNetFinalDelivery(DataTable dt)
        {
            List<UltimateStatusDeliveryEntity> lstO = null;
            try
            {
                if (dt != null)
                {

                    // ClientCode, ScripCode, Approved and Illiquid are read only if their column
                    // exists; a missing one becomes an empty string. Every other column is read
                    // unconditionally. MutualScrip goes through Convert.ToInt16, which throws on
                    // DBNull. Each flag maps 1 to "Yes" and any other value to "No"; Illiquid is
                    // compared as a double.
                    var innerList = from dRow in dt.Rows.Cast<DataRow>()
                                    select new UltimateStatusDeliveryEntity
                                    {
                                        ClientCode = (dt.Columns.Contains("ClientCode") ? dRow["ClientCode"].StringWithoutTrim() : ""),
                                        ClientName = dRow.GetString("ClientName"),
                                        ScripCode = (dt.Columns.Contains("ScripCode") ? dRow["ScripCode"].StringWithoutTrim() : ""),
                                        ScripName = dRow.GetString("ScripName"),
                                        MutualScrip = (Convert.ToInt16(dRow["MutualScrip"]) == 1 ? "Yes" : "No"),
                                        Approved = dt.Columns.Contains("Approved") ? (Convert.ToInt16(dRow["Approved"]) == 1 ? "Yes" : "No") : string.Empty,
                                        Illiquid = dt.Columns.Contains("Illiquid") ? (dRow.GetDouble("Illiquid") == 1 ? "Yes" : "No") : string.Empty,
                                        ISINCode = dRow.GetString("ISINCode"),
                                        OpeningQty = dRow.GetDouble("OpeningQty"),
                                        PurchaseQty = dRow.GetDouble("PurchaseQty"),
                                        PurchaseDeliverd = dRow.GetDouble("PurchaseDeliverd"),
                                        SoldQty = dRow.GetDouble("SoldQty"),
                                        SalesDelivered = dRow.GetDouble("SalesDelivered"),
                                        NetStock = dRow.GetDouble("NetStock"),
                                        NetStockBVal = dRow.GetDouble("NetStockBVal"),
                                        NetStockVal = dRow.GetDouble("NetStockVal"),
                                        MarketRate = dRow.GetDouble("MarketRate"),
                                        BenStock = dRow.GetDouble("BenStock"),
                                        BenBVal = dRow.GetDouble("BenBVal"),
                                        BenVal = dRow.GetDouble("BenVal"),
                                        PoaQty = dRow.GetDouble("PoaQty"),
                                        PoaBVal = dRow.GetDouble("PoaBVal"),
                                        PoaVal = dRow.GetDouble("PoaVal"),
                                        CollBVal = dRow.GetDouble("CollBVal"),
                                        CollVal = dRow.GetDouble("CollVal"),
                                        ToReceive = dRow.GetDouble("ToReceive"),
                                        ToDeliver = dRow.GetDouble("ToDeliver"),
                                        nBeforeStocks = dRow.GetDouble("nBeforeStocks"),
                                        MarginQty = dRow.GetDouble("MarginQty"),
                                        nProductCode = dRow.GetDouble("nProductCode"),
                                        ValFactor = dRow.GetDouble("ValFactor"),
                                        nMaxpositionlimit = dRow.GetDouble("nMaxpositionlimit"),
                                        nNetMaxStocks = dRow.GetDouble("nNetMaxStocks"),
                                        nNetMaxStocksbValue = dRow.GetDouble("nNetMaxStocksbValue"),
                                        nNetMaxStocksValue = dRow.GetDouble("nNetMaxStocksValue"),
                                        nNetstockbvaluewithmargin = dRow.GetDouble("nNetstockbvaluewithmargin"),
                                        nNetstockswithmargin = dRow.GetDouble("nNetstockswithmargin"),
                                        nNetstockvaluewithmargin = dRow.GetDouble("nNetstockvaluewithmargin"),
                                        CTERMCODE = dRow.GetString("CTERMCODE"),
                                        CTEAMLEADER = dRow.GetString("CTEAMLEADER"),
                                        CBRANCHCODE = dRow.GetString("CBRANCHCODE"),
                                        CDEALERCODE = dRow.GetString("CDEALERCODE"),
                                        CFAMILYCODE = dRow.GetString("CFAMILYCODE"),
                                        CINTRODUCERCODE = dRow.GetString("CINTRODUCERCODE"),
                                        CRELATIONSHIPCODE = dRow.GetString("CRELATIONSHIPCODE"),
                                        CSUBFAMILY = dRow.GetString("CSUBFAMILY"),
                                        nGrossOssales = dRow.GetDouble("nGrossOssales"),
                                        nGrossPoaqty = dRow.GetDouble("nGrossPoaqty"),
                                        nGrossPoavalue = dRow.GetDouble("nGrossPoavalue"),
                                        nGrossPoabValue = dRow.GetDouble("nGrossPoabValue"),
                                        nPendingpayout = dRow.GetDouble("nPendingpayout"),
                                        NFREEPOAQTY = dRow.GetDouble("NFREEPOAQTY"),
                                        NFREEPOABVALUE = dRow.GetDouble("NFREEPOABVALUE"),
                                        NFREEPOAVALUE = dRow.GetDouble("NFREEPOAVALUE"),
                                        NGROSSFREEPOAQTY = dRow.GetDouble("NGROSSFREEPOAQTY"),
                                        NGROSSFREEPOABVALUE = dRow.GetDouble("NGROSSFREEPOABVALUE"),
                                        NGROSSFREEPOAVALUE = dRow.GetDouble("NGROSSFREEPOAVALUE"),
                                        cNsesymbol = dRow.GetString("cNsesymbol"),
                                        cNseseries = dRow.GetString("cNseseries"),
                                        cBsecode = dRow.GetString("cBsecode")
                                    };
                    // The query is deferred, so ToList is where rows are actually read and any
                    // missing column or conversion error is raised, inside the try block.
                    return innerList.ToList();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstO;
        }
        /// <summary>
        /// Reads the client list for the given angle, order criteria, search string and POA date.
        /// It maps the rows with FillAccounts from the notional profit and loss class and returns
        /// them zipped.
        /// </summary>
        public clsZipFile getNetFinalClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {
            DataTable MyDatatable = new DAL.dalUltimateStatusDelivery(CurrUserObj).getClientList(_Angleselection, _Ordercriteria, _MainString, tdPoadate);
            List<getClientlisttable> objgetClientlisttable = new bllNotionalProfitLossDer(CurrUserObj).FillAccounts(MyDatatable);
            return Compressor.Execute(objgetClientlisttable, true, false, "");
        }

        /// <summary>
        /// ClientCode holds a client code for the Client form and a scrip code for the Scrip form;
        /// for any other form both filters stay empty. The Client form also sets AngleSelection to
        /// 2 on the caller's criteria object. That change persists after the call and is seen by
        /// the print method.
        /// </summary>
        public clsZipFile getUltimateDosFile(string ClientCode, UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria)
        {
            List<Model.UltimateStatusDeliveryEntity> lstUltimateStatusDeliveryEntity = new List<Model.UltimateStatusDeliveryEntity>();
            DataTable dt = new DataTable();
            string clientCode = string.Empty, scripCode = string.Empty;
            if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.Client)
            {
                clientCode = ClientCode;
                objUltimateStatusDeliveryCriteria.AngleSelection = 2;
            }
            else if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.Scrip)
                scripCode = ClientCode;
            // OpCriteria is passed as the product group and ProductCode, converted to a string, as
            // the product filter. The same OpCriteria later becomes the printed transaction code.
            dt = new DAL.dalUltimateStatusDelivery(CurrUserObj).getNetFinaldelivery(objUltimateStatusDeliveryCriteria.AngleSelection, objUltimateStatusDeliveryCriteria.FirmNumber,
                objUltimateStatusDeliveryCriteria.POADate,objUltimateStatusDeliveryCriteria.OpCriteria, clientCode, scripCode, objUltimateStatusDeliveryCriteria.CurrentFirm, Convert.ToString(objUltimateStatusDeliveryCriteria.ProductCode), objUltimateStatusDeliveryCriteria.Onlymismatch);

            // The same entity list feeds the print methods below; a null list results if the query
            // returns null.
            lstUltimateStatusDeliveryEntity = FillNetFinalDelivery(dt);
            BLL.DosReports.QweryData.ClientWiseDetails.GlobalReports.UltimateStatusDelDOSPrint.Ledger PrintObj = new BLL.DosReports.QweryData.ClientWiseDetails.GlobalReports.UltimateStatusDelDOSPrint.Ledger(CurrUserObj);
            // Only the file-name part of FileName is kept, so any directory is dropped before
            // ".prn" is appended. For example, "reports/stock" becomes "stock.prn".
            PrintObj.tcOutputfile = System.IO.Path.GetFileName(objUltimateStatusDeliveryCriteria.FileName) + ".prn";
            PrintObj.tnTotcopies = objUltimateStatusDeliveryCriteria.NoOfCopies;
            PrintObj.gcFinancialyear = CurrUserObj.FinancialYear;
            PrintObj.gcFirmname = CurrUserObj.CompanyName;
            PrintObj.tdStartdate = objUltimateStatusDeliveryCriteria.POADate;
            PrintObj.tcTransactioncode = objUltimateStatusDeliveryCriteria.OpCriteria.ToString();
            // Only "02" passes through; any other value, null included, selects report "01".
            if (objUltimateStatusDeliveryCriteria.ReportType == "02")
                PrintObj.tcReportselect = objUltimateStatusDeliveryCriteria.ReportType;
            else
                PrintObj.tcReportselect = "01";
            // Client and General forms print grouped by client and the Scrip form by scrip. Any
            // other form type calls neither print method before the file is zipped.
            if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.Client || objUltimateStatusDeliveryCriteria.FormType == FormTypeName.General)
                PrintObj.PrintBodyByClient(lstUltimateStatusDeliveryEntity, objUltimateStatusDeliveryCriteria, ClientCode);
            else if (objUltimateStatusDeliveryCriteria.FormType == FormTypeName.Scrip)
                PrintObj.PrintBodyByScrip(lstUltimateStatusDeliveryEntity, objUltimateStatusDeliveryCriteria, ClientCode);
            // The output file is zipped by the same name the printer was given in tcOutputfile, so
            // the two must stay in step.
            return (ServerZip.fnZipData(PrintObj.tcOutputfile));
           
        }
    }
}
#pragma warning restore 108,114
