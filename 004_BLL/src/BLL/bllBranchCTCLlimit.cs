/*
 * Runs the branch CTC limit procedure and loads the data for the branch CTC limit screen for one
 * user. ExProcBranchCTCLimit hands a parameter object and an action string to the DAL and turns an
 * error reply into an exception. getBranchCTCLimit reads limits, the branch master and the product
 * master with empty filters, maps each table to a model list, checks three limit roles, and
 * returns the three lists serialized into one compressed container. The user object given to the
 * constructor is passed to each DAL call in the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllBranchCTCLlimit:BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and reused to build each DAL object, so every query and
        /// procedure call runs for the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllBranchCTCLlimit(Model.modUser vCurrUserObj) {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// The DAL reply "Y" is treated as success and returns an empty string, because the
        /// short-circuit skips HasError and processedResult keeps its initial value. For any other
        /// reply, HasError decides whether to throw with its processed message or return that
        /// message.
        /// </summary>
        public string ExProcBranchCTCLimit(Model.BranchCTCLimitParam vGetProcBranchCTCLimit, string UserAction)
        {
            string Result = new DAL.dalBranchCTCLlimit(CurrUserObj).ExProcBenchCTCLimt(vGetProcBranchCTCLimit, UserAction);          
            string processedResult = string.Empty;
            // The exception text is the processed message from HasError, not the raw DAL reply.
            if (Result != "Y" && DAL.ErrorHelper.HasError(Result, out processedResult))
            {                
                throw new Exception(processedResult);
            }
            return processedResult;
        }

        /// <summary>
        /// RoleButton receives the result of checking the add, edit and delete limit roles,
        /// alongside the compressed data.
        /// </summary>
        public Model.clsZipFile getBranchCTCLimit(out string[] RoleButton)
        {
            // Index 1, start page 0 and empty branch, date and OC filters are passed unchanged to
            // all three master and limit queries.
            int Index = 1;
            int Startpage = 0;
            string CBRANCHCODE = "";
            string Date = "";
            string OC = "";

            DataTable tblDealingLimit = new DataTable();
            tblDealingLimit = new DAL.dalBranchCTCLlimit(CurrUserObj).getBranchlimit(Index, Startpage, CBRANCHCODE, Date, OC);
            List<Model.GetBranchCTCLimitList> GetDealingLimitList = FillGetBranchCTCLimitList(tblDealingLimit);

            // CallID is passed only to the branch master query.
            string CallID = "BranchCTC";
            DataTable tblGetBranchMaster = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(Index, Startpage, CBRANCHCODE, Date, OC, CallID);
            List<Model.GetBranchMaster> getBranchMast = bllCommon.FillGetBranchMasterSC(tblGetBranchMaster);

            DataTable tblGetProductMaster = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(Index, Startpage, CBRANCHCODE, Date, OC);
            List<Model.GetProductMaster> getProductMaster = bllCommon.FillGetProductMasterSC(tblGetProductMaster);

            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("ADDLIMIT", "EDITLIMIT", "DELETELIMIT");

            List<Model.ListContainer> lstObject = new List<Model.ListContainer>();

            // The three serialized lists are packed in a fixed order: limits, then branches, then
            // products. Reordering this array changes the position of each list in the returned
            // container.
            lstObject = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.GetBranchCTCLimitList>>(GetDealingLimitList, ""), Compressor.ExeByte<List<Model.GetBranchMaster>>(getBranchMast, ""), Compressor.ExeByte<List<Model.GetProductMaster>>(getProductMaster, "") });

            return Compressor.Execute(lstObject, true, false, "");
        }

        /// <summary>
        /// Each column is checked before it is read, so a result set without a column yields "" or
        /// 0.0 for that field instead of throwing. An empty table yields an empty list, not null.
        /// </summary>
        private List<Model.GetBranchCTCLimitList> FillGetBranchCTCLimitList(DataTable loadDataTable)
        {
            List<Model.GetBranchCTCLimitList> CentralLimitListData = null;

            CentralLimitListData = loadDataTable.Rows.Cast<DataRow>().Select(x => new Model.GetBranchCTCLimitList()
            {
                CBRANCHCODE = loadDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(x["CBRANCHCODE"], true) : "",
                NPRODUCTCODE = loadDataTable.Columns.Contains("NPRODUCTCODE") ? bllBase.Double(x["NPRODUCTCODE"]) : 0.0,
                CPRODUCTDESCRIPTION = loadDataTable.Columns.Contains("CPRODUCTDESCRIPTION") ? bllBase.String(x["CPRODUCTDESCRIPTION"], true) : "",                
                NDEBITUPTO = loadDataTable.Columns.Contains("NDEBITUPTO") ? bllBase.Double(x["NDEBITUPTO"]) : 0.0,
                NDRNETAVAILABLEMARGIN = loadDataTable.Columns.Contains("NDRNETAVAILABLEMARGIN") ? bllBase.Double(x["NDRNETAVAILABLEMARGIN"]) : 0.0,
                NCREDITUPTO = loadDataTable.Columns.Contains("NCREDITUPTO") ? bllBase.Double(x["NCREDITUPTO"]) : 0.0,
                NCRNETAVAILABLEMARGIN = loadDataTable.Columns.Contains("NCRNETAVAILABLEMARGIN") ? bllBase.Double(x["NCRNETAVAILABLEMARGIN"]) : 0.0,
            }).ToList<Model.GetBranchCTCLimitList>();

            return CentralLimitListData;
        }
    }
}
