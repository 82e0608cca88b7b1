/*
 * Business-layer reads and writes for exchange master records and employee target records. Each
 * read logs a view event and asks for role buttons only when no RecordNum is given. It takes the
 * total count from a second result table when one exists, then maps table 0 into model objects
 * that Compressor returns. The exchange read also adds a company code lookup when the option
 * type's second underscore-separated part is STP. Both writes pass a model object to
 * dalExchangeMaster, raise an exception when ErrorHelper finds an error, and otherwise return the
 * raw reply.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static BLL.bllBase;

namespace BLL
{
    public class bllExchangeMaster : BllDisposable
    {
        #region Global variable 
        private Model.modUser _currUserobj;
        #endregion
        public bllExchangeMaster(Model.modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj
        {
            get { return _currUserobj; }
            set { _currUserobj = value; }
        }
        /// <summary>
        /// Get Exchange Master  details based on tcOptionType selection 
        /// </summary>
        public clsZipFile GetExchangeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            List<ListContainer> lstContainer = new System.Collections.Generic.List<ListContainer>();

            string EventName = "Option : " + tcOptionType + " : View";
            Int16 OptCode = 11;
            // The view event is logged under "SE" with code 11 before any data is read.
            new dalLDClassLibrary(currUserobj).OptionHistory("SE", EventName, OptCode, "", "", "", 0, true, 1);

            RoleButton = null;
            // On a first load, both View and Create rights are checked for "Exchange Master
            // (SFE)".
            if (!RecordNum.HasValue)
                RoleButton = (new dalLDClassLibrary(currUserobj)).RolesCheck("Exchange Master (SFE)", nameof(Roles.View), nameof(Roles.Create));

            // ds is indexed directly, so the data layer must return a DataSet with at least one
            // table.
            DataSet ds = new dalExchangeMaster(currUserobj).GetExchangeMaster(RecordNum, AllRecords, out vcount);

            // The first cell of the second table replaces the vcount reported by the data layer.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // For example, "EXCH_STP" splits into {"EXCH","STP"} and takes the STP branch, while
            // "EXCH" gives one element and returns only the exchange list. Only index 1 is
            // compared, so "EXCH_STP_X" also matches. A null tcOptionType throws here.
            string[] Str = tcOptionType.Split('_');            

            if (Str.Length >= 2 && Str[1] == "STP")
            {
                // Every company code row, with CODE and NAME, is read without a filter.
                string sQuery = "Select CODE, NAME from GEN_MST_COMPANYCODES";
            
                System.Data.DataTable dtCC = new dalLDClassLibrary(currUserobj).LD_DataTable(sQuery, true);
                dtCC.TableName = "tyCC";
                List<CCLookUp> lstCC = bllNSEBooktypetransfer.FillCCLookUp(dtCC);

                List<getExchangeMast> ExchParamlstPasson = Fill(ds.Tables[0]);              
                // The container holds the exchange list first and the company codes second.
                lstContainer = Compressor.AddCollection(new[] {                   
                    Compressor.ExeByte(ExchParamlstPasson)
                        , Compressor.ExeByte(lstCC)
                    });
                return Compressor.Execute(lstContainer);
            }
            else
                return Compressor.Execute(Fill(ds.Tables[0]));
        }

        #region Fill Entity 
        /// <summary>
        ///Method for mapping exchange master rows   
        /// </summary>
        private List<getExchangeMast> Fill(DataTable dt)
        {
            #region Common
            // An empty table returns null; otherwise every listed column must be present in the
            // table.
            System.Collections.Generic.List<Model.getExchangeMast> lst = null;

            if (dt.Rows.Count == 0)
            {
                lst = null;
                return null;
            }
            else
            {
                try
                {

                    lst =
                        (from DataRow dr in dt.Rows
                         select new Model.getExchangeMast()
                         {
                             CODE = String(dr["CODE"]),
                             EXCHANGE = String(dr["EXCHANGE"]),
                             OPERATION = String(dr["OPERATION"]),
                             CODETYPE = String(dr["CODETYPE"]),
                             WAPOPERATION = String(dr["WAPOPERATION"]),
                             CSEGMENTPERMITTED = String(dr["CSEGMENTPERMITTED"]),
                             NPREFERENCE = Double(dr["NPREFERENCE"]),
                             NMARGINPREFERENCE = Double(dr["NMARGINPREFERENCE"]),
                             NFTEXCHANGECODE = Double(dr["NFTEXCHANGECODE"]),
                             NFTAPIEXCHANGECODE = Double(dr["NFTAPIEXCHANGECODE"]),
                             iCCMCCCODE = BLLConverter.GetString(dr, "iCCMCCCODE"),
                             cmembershipcode = String(dr["cmembershipcode"]),
                             cfuturesclearingcode = String(dr["cfuturesclearingcode"]),
                             NROWNUMBER = Int32(dr["NROWNUMBER"])

                         }
                            ).ToList();
                }
                finally
                {


                }
            }
            return lst;
            #endregion

        }
        #endregion
        /// <summary>
        /// Set record into Exchange Master
        /// </summary>
        public string GetExchangeDetails(getExchangeMast vExchParam, string UserAction)
        {
            string Extrastrmsg = string.Empty;
            // The reply is returned unchanged unless HasError finds an error in it, in which case
            // its extracted message is thrown.
            string Result = new dalExchangeMaster(currUserobj).GetExchangeDetails(vExchParam, UserAction);
            if (Result != null)
            {
                if (ErrorHelper.HasError(Result, out Extrastrmsg))
                {
                    throw new Exception(Extrastrmsg);
                }
            }

            return Result;
        }
        /// <summary>
        /// Set record into Employee Target Master
        /// </summary>
        public string SetEmpTargetMaster(EmployeeTargetMaster vExchParam)
        {
            string Extrastrmsg = string.Empty;
            // Follows the same pattern as GetExchangeDetails: a null reply is returned as null,
            // and a reply flagged by HasError becomes an exception.
            string Result = new dalExchangeMaster(currUserobj).SetEmpTargetMaster(vExchParam);
            if (Result != null)
            {
                if (ErrorHelper.HasError(Result, out Extrastrmsg))
                {
                    throw new Exception(Extrastrmsg);
                }
            }

            return Result;
        }
        /// <summary>
        /// Get Employee Master  details based on tcOptionType selection 
        /// </summary>
        public clsZipFile GetEmployeeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string EventName = "Option : " + tcOptionType + " : View";
            Int16 OptCode = 11;
            new dalLDClassLibrary(currUserobj).OptionHistory("SE", EventName, OptCode, "", "", "", 0, true, 1);
            // lst starts as an empty list, so a table with no rows returns a compressed empty list
            // rather than null.
            List<EmployeeTargetMaster> lst = new System.Collections.Generic.List<EmployeeTargetMaster>();
            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = (new dalLDClassLibrary(currUserobj)).RolesCheck("Employee Masters(SFE)", nameof(Roles.View), nameof(Roles.Create));

            DataSet ds = new dalExchangeMaster(currUserobj).GetEmpTargetMaster(RecordNum, AllRecords, out vcount);

            // When a second table exists, its first cell overrides the total count.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                lst = Fill2(ds.Tables[0]);
            else if (ds.Tables[0] == null)
                throw new Exception("Invalid DataTable!");
            return Compressor.Execute(lst);
        }

        /// <summary>
        ///Method for mapping employee target rows   
        /// </summary>
        private List<EmployeeTargetMaster> Fill2(DataTable dt)
        {

            #region Common
            // The initial list is replaced by the query result or by null.
            System.Collections.Generic.List<Model.EmployeeTargetMaster> lst = new System.Collections.Generic.List<EmployeeTargetMaster>();

            if (dt.Rows.Count == 0)
            {
                lst = null;
                return null;
            }
            else
            {
                try
                {

                    lst =
                        (from DataRow dr in dt.Rows
                         select new Model.EmployeeTargetMaster()
                         {
                             cFirmnumber = String(dr["cFirmnumber"]),
                             nFinancialyear = Convert.ToInt64(dr["nFinancialyear"]),
                             cDesignation = String(dr["cDesignation"]),
                             nNooftimes = Convert.ToDouble(dr["nNooftimes"]),
                             nNoofacccounts = Convert.ToInt64(dr["nNoofacccounts"]),
                             nAUM = Convert.ToDouble(dr["nAUM"]),
                             nIncentive = Convert.ToDouble(dr["nIncentive"]),
                             nnoofsip = Convert.ToInt64(dr["nnoofsip"]),
                             nMFlumpsum = Convert.ToDouble(dr["nMFlumpsum"]),
                             cRemark = String(dr["cRemark"]),
                             NROWNUMBER = Int32(dr["NROWNUMBER"]),
                         }
                            ).ToList();
                }
                finally
                {


                }
            }
            return lst;
            #endregion

        }
    }
}
