/*
 * Turns DataTables from DALClientInformation into typed lists for client lookups and master lists:
 * DP, CDSL, products, brokers and shortfall charges. Each method makes one DAL call, projects
 * every row through a LINQ query and calls ToList, so the table is read once and an empty table
 * gives an empty list. Most fields are guarded by Columns.Contains, so a missing column yields an
 * empty string or zero instead of an exception. The methods share no state with one another and
 * can be called in any order.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// ViewFullNumber only affects MaskedPancard; CPanCard always carries the unmasked value.
        /// </summary>
        public List<getClientDetailsSC> getClientDetails(getClientDetailsSC _getClientDetailsSC, bool ViewFullNumber)
        {
            DataTable dt = DALClientInformation.getClientDetails(_getClientDetailsSC);
            var getClientDetailsSCs = from DataRow row in dt.Rows
                                      select new getClientDetailsSC
                                      {
                                          CClientCode = dt.Columns.Contains("Client_code") ? bllBase.String(row["Client_code"]) ?? "" : "",
                                          TerminalCode = dt.Columns.Contains("Terminal_Code") ? bllBase.String(row["Terminal_Code"]) ?? "" : "",
                                          CPanCard = dt.Columns.Contains("Pan_GIR_No") ? bllBase.String(row["Pan_GIR_No"]) ?? "" : "",
                                          MaskedPancard = dt.Columns.Contains("Pan_GIR_No") ? (!String.IsNullOrEmpty(bllBase.String(row["Pan_GIR_No"])) ? (!ViewFullNumber ? bllBase.MaskPANNumber(bllBase.String(row["Pan_GIR_No"]), 2, 3) : bllBase.String(row["Pan_GIR_No"])) ?? "" : "") : "",
                                      };
            // ToList runs the deferred query here, so rows are converted before the DataTable
            // leaves scope.
            return getClientDetailsSCs.ToList();
        }

        /// <summary>
        /// Produces one item per returned row, holding only the client code and debarred name. Any
        /// filtering is done by the DAL using the passed criteria.
        /// </summary>
        public List<getClientDetailsSC> geBenMstDebarredList(getClientDetailsSC _getClientDetailsSC)
        {
            DataTable dt = DALClientInformation.geBenMstDebarredList(_getClientDetailsSC);
            var getClientDetailsSCs = from DataRow row in dt.Rows
                                      select new getClientDetailsSC
                                      {
                                          CClientCode = dt.Columns.Contains("Client_code") ? bllBase.String(row["Client_code"]) ?? "" : "",
                                          CDebarredName = dt.Columns.Contains("Debarred_Name") ? bllBase.String(row["Debarred_Name"]) ?? "" : "",

                                      };
            return getClientDetailsSCs.ToList();
        }

        public List<NSDLMasterDetailSC> getDPMaster()
        {
            DataTable dt = DALClientInformation.getDPMaster();
            var NSDLMasterDetailSCs = from DataRow row in dt.Rows
                                      select new NSDLMasterDetailSC
                                      {
                                          Nsdpid = dt.Columns.Contains("NSDP_ID") ? bllBase.String(row["NSDP_ID"]) ?? "" : "",
                                          Nsdpcode = dt.Columns.Contains("nsdpcode") ? bllBase.String(row["nsdpcode"]) ?? "" : "",
                                          NSDPIDCODE = dt.Columns.Contains("nsdpcode") ? bllBase.String(row["nsdpcode"]) + "" + bllBase.String(row["NSDP_ID"]) : "",

                                      };
            return NSDLMasterDetailSCs.ToList();
        }
        public List<CDSLMasterDetailSC> getCDSLMaster()
        {
            DataTable dt = DALClientInformation.getCDSLMaster();
            var CDSLMasterDetailSCs = from DataRow row in dt.Rows
                                      select new CDSLMasterDetailSC
                                      {
                                          // Reads the same NSDP_ID and nsdpcode column names as
                                          // getDPMaster but fills the CDSL-named properties.
                                          Csdpid = dt.Columns.Contains("NSDP_ID") ? bllBase.String(row["NSDP_ID"]) ?? "" : "",
                                          Csdpcode = dt.Columns.Contains("nsdpcode") ? bllBase.String(row["nsdpcode"]) ?? "" : "",
                                      };
            return CDSLMasterDetailSCs.ToList();
        }
        public List<ProductMasterDetailSC> getProductMaster()
        {
            DataTable dt = DALClientInformation.getProductMaster();
            var ProductMasterDetailSCs = from DataRow row in dt.Rows
                                         select new ProductMasterDetailSC
                                         {
                                             // Prod_Code and Prod_Name are read without a column
                                             // check, so both must exist; DataRow's indexer throws
                                             // ArgumentException for an unknown column name.
                                             // Productname also has no ?? "" fallback.
                                             Productcode = bllBase.Int32(row["Prod_Code"]),
                                             Productname = bllBase.String(row["Prod_Name"]),
                                             Cprodflag = dt.Columns.Contains("PROD_FLAG") ? bllBase.String(row["PROD_FLAG"]) ?? "" : "",
                                         };
            return ProductMasterDetailSCs.ToList();
        }

        public List<BrokCodeMasterSC> getBrokCodeMaster()
        {
            DataTable dt = DALClientInformation.getBrokCodeMaster();
            var BrokCodeMasterSCs = from DataRow row in dt.Rows
                                    select new BrokCodeMasterSC
                                    {
                                        // Uses StringWithoutTrim instead of the bllBase.String
                                        // conversion that the other mappers use.
                                        BrokCode = dt.Columns.Contains("Broker") ? bllBase.StringWithoutTrim(row["Broker"]) ?? "" : "",
                                        BrokName = dt.Columns.Contains("Brok_Name") ? bllBase.StringWithoutTrim(row["Brok_Name"]) ?? "" : "",
                                    };
            return BrokCodeMasterSCs.ToList();
        }
        public List<ShortFallMasterSC> getShortFallMaster()
        {
            DataTable dt = DALClientInformation.getShortFallMaster();
            var ShortFallMasterSCs = from DataRow row in dt.Rows
                                     select new ShortFallMasterSC
                                     {
                                         // cChargeCode has no ?? "" fallback, so it holds whatever
                                         // bllBase.String returns. Each of the three haircut
                                         // values defaults to 0 when its column is missing.
                                         cChargeCode = dt.Columns.Contains("Special_Charge_code") ? bllBase.String(row["Special_Charge_code"]) : "",
                                         nCashPercent = dt.Columns.Contains("CashHaircut") ? bllBase.Double(row["CashHaircut"]) : 0,
                                         nCollatralPercent = dt.Columns.Contains("CollatralHaircut") ? bllBase.Double(row["CollatralHaircut"]) : 0,
                                         nIncludePOAStock = dt.Columns.Contains("IncludePOAStockHaircut") ? bllBase.Double(row["IncludePOAStockHaircut"]) : 0,
                                     };
            return ShortFallMasterSCs.ToList();
        }

    }
}
