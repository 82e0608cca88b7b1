/*
 * Builds compressed payloads for an order assist charges report. One method collects the firm,
 * branch and product master lists, serializes each one and zips them together. The other runs the
 * report query for the given filters, maps the rows to OrderAssistChargesSC objects, splits them
 * into chunks of 50,000 and serializes and zips them. Every data-layer call gets the user object
 * that was passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Web.Script.Serialization;

namespace BLL
{
    public class bllOrderAssistCharges : BllDisposable
    {

        /// <summary>
        /// Stores the user object. Every data-access object created later in this class receives
        /// it.
        /// </summary>
        public bllOrderAssistCharges(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a fresh dalLDClassLibrary for each query. Each master table becomes a typed list,
        /// each list is serialized separately, and the combined container is returned as one zip
        /// object.
        /// </summary>
        public Model.clsZipFile OrdAssistChrgDetails()
        {
            var vOptions = new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("999999", "1FE7DBFED32F9375", 2085, "2F96E667D57009D8", "", "", 0, true, 1);
            DataTable vDataTable;
            // vDataTable is reused for each master query, so each table is converted to its typed
            // list before the next query overwrites the variable.
            vDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
            var vFirmCollection = BLL.bllCommon.FillGetFirmMasterSC(vDataTable);
            vDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "1A819A00615BDC30");
            var vBranchCollection = BLL.bllCommon.FillGetBranchMasterSC(vDataTable);
            vDataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(1, 0, "", "", "");
            var vProductCollection = BLL.bllCommon.FillGetProductMasterSC(vDataTable);


            List<Model.ListContainer> resultCollection = new List<Model.ListContainer>();
            // Each of the three lists is serialized on its own by ExeByte, and AddCollection then
            // combines the three results into one container list.
            resultCollection = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetFirmMaster>>(vFirmCollection, ""),
                                                        Compressor.ExeByte<List<Model.GetBranchMaster>>(vBranchCollection, ""),
                                                        Compressor.ExeByte<List<Model.GetProductMaster>>(vProductCollection, ""));
            return Compressor.Execute(resultCollection, true, false, "");
        }
        /// <summary>
        /// Passes the filters, date range and stock-price flag to the data layer unchanged, then
        /// maps, chunks and compresses the rows that come back.
        /// </summary>
        public Model.clsZipFile getOrderAssistcharges(String tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, String tcBranchFilter, String tcProductFilter, int tnInclstkprice)
        {
            DataTable vDataTable = null;
            vDataTable = new DAL.dalOrderAssistCharges(CurrUserObj).getOrderAssistcharges(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);

            List<Model.OrderAssistChargesSC> vResultCollection = FillOrderAssistcharges(vDataTable);
            
            // Uses a chunk size of 50,000 rows, so the report is serialized in several smaller
            // lists instead of one large one.
            List<List<Model.OrderAssistChargesSC>> vCollectionChunks = Compressor.SplitIntoChunks(vResultCollection, 50000);
            // The chunk list is passed by ref, so SerializeLargeData may replace what
            // vCollectionChunks refers to.
            List<Model.clsZipFile> vZipObject = Compressor.SerializeLargeData(ref vCollectionChunks, "", true);
            return Compressor.Execute(vZipObject, true, false, "");
        }


        /// <summary>
        /// Maps each row by column name. Text columns go through bllBase.String, the transaction
        /// date through bllBase.DateTime, and amounts and order counts through bllBase.Double. A
        /// null table returns null, while a table with no rows returns an empty list. A missing
        /// column makes the DataRow indexer throw, and the empty finally block lets that exception
        /// through.
        /// </summary>
        public static List<Model.OrderAssistChargesSC> FillOrderAssistcharges(DataTable vDataTable)
        {
            List<Model.OrderAssistChargesSC> vResult = null;
            try
            {
                if (vDataTable != null)
                {
                    // ToList runs the mapping right away, so any error from a row happens here,
                    // inside the try block.
                    vResult = vDataTable.Rows.Cast<DataRow>().Select(vDataRow => new Model.OrderAssistChargesSC
                    {
                        CCLIENTCODE = bllBase.String(vDataRow["cClientCode"], true),
                        CCLIENTNAME = bllBase.String(vDataRow["cClientName"], true),
                        CBRANCHCODE= bllBase.String(vDataRow["cBranchCode"],true),
                        CBRANCHNAME= bllBase.String(vDataRow["cBranchName"], true),
                        CROCODE = bllBase.String(vDataRow["cROCode"], true),
                        CRONAME = bllBase.String(vDataRow["cROName"], true),
                        CZOCODE= bllBase.String(vDataRow["cZOCode"], true),
                        CZONAME= bllBase.String(vDataRow["cZoName"], true),
                        CDEALER = bllBase.String(vDataRow["cDealer"], true),
                        CFAMILYCODE = bllBase.String(vDataRow["cFamilyCode"], true),
                        CSUBFAMILY = bllBase.String(vDataRow["cSubFamily"], true),
                        CEXCHCODE= bllBase.String(vDataRow["cExchCode"], true),
                        DTRANSACTIONDATE = bllBase.DateTime(vDataRow["dTransactionDate"]),
                        CINTRODUCER = bllBase.String(vDataRow["cIntroducer"], true),
                        CTERMINALCODE = bllBase.String(vDataRow["cTerminalCode"], true),
                        CBOOKTYPE = bllBase.String(vDataRow["cBookType"], true),
                        NBUYOFFVALUE = bllBase.Double(vDataRow["nBuyOffValue"]),
                        NSELLOFFVALUE= bllBase.Double(vDataRow["nSellOffValue"]),
                        NBUYONVALUE = bllBase.Double(vDataRow["nBuyOnValue"]),
                        NSELLONVALUE= bllBase.Double(vDataRow["nSellOnValue"]),
                        NOFFBROKERAGE = bllBase.Double(vDataRow["nOffBrokerage"]),
                        NONBROKERAGE= bllBase.Double(vDataRow["nOnBrokerage"]),
                        NOFFORDERS = bllBase.Double(vDataRow["nOffOrders"]),
                        NONORDERS= bllBase.Double(vDataRow["nOnOrders"]),
                        NORDASSTCHG = bllBase.Double(vDataRow["nOrdAsstChgs"])
                    }).ToList();

                }
            }
            finally { }
            // getOrderAssistcharges hands this result straight to SplitIntoChunks, so a null table
            // reaches that call as null.
            return vResult;
        }
    }
}
