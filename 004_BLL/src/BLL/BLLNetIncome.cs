/*
 * Builds compressed payloads for net income reporting. getNetIncomeDetails loads the firm,
 * exchange, branch, product, region and zonal master lists through the data layer and turns each
 * list into bytes. It bundles those into one container list and compresses that into a single zip
 * object. getBranchIncome passes the report filters straight to the data layer, maps the returned
 * rows and compresses the result. Every data-layer object created here receives the user given to
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
namespace BLL
{
    public class BLLNetIncome : BllDisposable
    {
        private modUser currUserObj { get; set; }
        public BLLNetIncome(modUser currUser)
        {
            currUserObj = currUser;
        }
        public clsZipFile getNetIncomeDetails()
        {
            // Every master lookup in this method uses firm number 1 and data session 0.
            int nFirmNumber = 1;
            int nDataSessionId = 0;
            DataTable DtFirm = new DataTable();
            DtFirm = new DAL.dalLDClassLibrary(currUserObj).GetFirmMaster("");
            List<NetIncomeSC> NICL = FillGetFirmMasterSC(DtFirm);
            DataSet ds = new DataSet();
            ds = new DAL.dalLDClassLibrary(currUserObj).GetExchangeDetails(nDataSessionId, nFirmNumber);
            List<getExchangemaster> ExchangeMasterList = new List<getExchangemaster>();
            ExchangeMasterList = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
            DataTable dt = new DataTable();
            dt = new DAL.dalLDClassLibrary(currUserObj).GetBranchMaster(nFirmNumber, nDataSessionId, "", "", "", "13");
            List<GetBranchMaster> List = bllCommon.FillGetBranchMasterSC(dt);
            DataTable dt1 = new DataTable();
            dt1 = new DAL.dalLDClassLibrary(currUserObj).GetProductMaster(nFirmNumber, nDataSessionId, "", "", "");
            List<GetProductMaster> List1 = bllCommon.FillGetProductMasterSC(dt1);
            DataTable dt2 = new DataTable();
            dt2 = new DAL.dalLDClassLibrary(currUserObj).GetRegionmaster(nFirmNumber, nDataSessionId, "", "", "");
            List<GetRegionMaster> List2 = bllCommon.FillGetRegionMasterSC(dt2);
            DataTable dt3 = new DataTable();
            dt3 = new DAL.dalLDClassLibrary(currUserObj).GetZonalMaster(nFirmNumber, nDataSessionId, "", "", "");
            List<GetZonalMaster> List3 = bllCommon.FillGetZonalMasterSC(dt3);
            List<ListContainer> ll = new List<ListContainer>();
            // The container keeps the byte arrays in this order: firm, exchange, branch, product,
            // region, zonal. Each entry is positional, so changing the order changes what sits at
            // each index.
            ll = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<NetIncomeSC>>(NICL, ""), Compressor.ExeByte<List<getExchangemaster>>(ExchangeMasterList, ""), Compressor.ExeByte<List<GetBranchMaster>>(List, ""), Compressor.ExeByte<List<GetProductMaster>>(List1, ""), Compressor.ExeByte<List<GetRegionMaster>>(List2, ""), Compressor.ExeByte<List<GetZonalMaster>>(List3, "") });
            return Compressor.Execute<List<ListContainer>>(ll, true, false, "");
        }
        /// <summary>
        /// Reads only the GCFirmno column into cFirmNum and marks every firm as not selected. The
        /// try/finally has no catch, so a missing column or a null table still throws to the
        /// caller.
        /// </summary>
        public static List<NetIncomeSC> FillGetFirmMasterSC(DataTable vDataTable)
        {
            var _lst = new List<NetIncomeSC>();
            try
            {
                // An empty table yields an empty list, one NetIncomeSC per row otherwise.
                _lst = vDataTable.Rows.Cast<DataRow>().Select(dr => new NetIncomeSC
                {
                    cFirmNum = bllBase.String(dr["GCFirmno"], true),
                    NSelect = false,
                }).ToList();
            }
            finally { }
            return _lst;

        }
        /// <summary>
        /// All filter arguments go to the data layer unchanged; this layer only maps and compresses
        /// the returned table.
        /// </summary>
        public clsZipFile getBranchIncome(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter)
        {
            DataTable dt = new DataTable();
            dt = new DAL.DALNetIncome(currUserObj).getBranchIncome(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter);
            return Compressor.Execute<List<NetIncomeSC>>(MapBranchIncome(dt), true, false, "");
        }
        /// <summary>
        /// A null table or one with no rows gives an empty list, never null.
        /// </summary>
        private List<NetIncomeSC> MapBranchIncome(DataTable dataTable)
        {
            List<NetIncomeSC> lst = new List<NetIncomeSC>();
            if (dataTable != null)
            {
                if (dataTable.Rows.Count > 0)
                {
                    // Only income and expenses are rounded to two decimals, for example 1234.567
                    // becomes 1234.57. Profit/loss and the share values are copied unrounded, so
                    // NTOTPROFLOSS can differ slightly from the rounded income minus the rounded
                    // expenses.
                    lst = dataTable.Rows.Cast<DataRow>().Select(dr => new NetIncomeSC
                    {
                        CBRANCHCODE = bllBase.String(dr["BRANCH_CODE"], true),
                        CBRANCHTYPE = bllBase.String(dr["BRANCH_TYPE"], true),
                        CBRANCHNAME = bllBase.String(dr["BRANCH_NAME"], true),
                        CROCODE = bllBase.String(dr["RO_CODE"], true),
                        CRONAME = bllBase.String(dr["RO_NAME"], true),
                        CZOCODE = bllBase.String(dr["ZO_CODE"], true),
                        CZONAME = bllBase.String(dr["ZO_NAME"], true),
                        NTOTINCOME = Math.Round(bllBase.Double(dr["TOTINCOME"]), 2),
                        NTOTEXPENCES = Math.Round(bllBase.Double(dr["TOTEXPENCES"]), 2),
                        NTOTPROFLOSS = bllBase.Double(dr["PROFLOSS"]),
                        NHOSHARE = bllBase.Double(dr["HOSHARE"]),
                        NAVGHOSHARE = bllBase.Double(dr["AVGHOSHARE"]),
                        NPARTNERSHARE = bllBase.Double(dr["PARTNERSHARE"]),
                    }).ToList();
                }
            }
            return lst;
        }
    }
}
