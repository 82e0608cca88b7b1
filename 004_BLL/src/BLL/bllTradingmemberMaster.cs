/*
 * Supplies the trading member master screen with client lookups and the member list with exchange
 * codes, and saves member records. Read methods fetch DataTables through dalLDClassLibrary and
 * dalTradingMemberMaster, map them to model lists and return them compressed through Compressor.
 * The save method hands the parameters to dalTradingMemberMaster and raises an exception when the
 * result reports an error.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;

namespace BLL
{
    public class bllTradingmemberMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        public bllTradingmemberMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getTraidingClientDetails(string tcMainstring)
        {
            // Option history is written only when no filter string is supplied; filtered lookups
            // are not logged.
            if (string.IsNullOrWhiteSpace(tcMainstring))
            {
                var Reason = "Status as on Now";
                var user = CurrUserObj.LoginID;
                var gnOptionCode = (int)OptionList.TradingMemberMaster;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(user, Reason, gnOptionCode, "F7");
            }
            int p_getdistinct = 0; int vrecordnumber = 0; string tcClientcode = string.Empty; string OptionType = ""; string OptionTypeSQL = ""; string Inst_Nos = ""; string orderby = "";
            DataTable getTraidingAssignDetails = new DataTable();
            // Uses selector 41 with the caller's string as the main filter; the other arguments
            // stay empty or zero, and orderby is a lone comma.
            p_getdistinct = 41; orderby = ","; Inst_Nos = "";
            getTraidingAssignDetails = new dalLDClassLibrary(CurrUserObj).getClientlisttable(p_getdistinct, vrecordnumber, tcClientcode, OptionTypeSQL, tcMainstring, OptionType, orderby, Inst_Nos);
            List<getClientlisttable> objList = bllCommon.FillgetClientListTableSC(getTraidingAssignDetails);
            List<ListContainer> collection = new List<ListContainer>(); //<Added on 08-Mar-2016 for compression>

            collection = Compressor.AddCollection(Compressor.ExeByte(objList, "")); //<Modified on 08-Mar-2016 for compression>
            return Compressor.Execute(collection, true);

        }

        public clsZipFile getTradingmemberMaster(out string[] RoleButton)
        {
            DataTable getTradingMemberMaster = new DataTable();
            dalTradingMemberMaster objgetTrdmemdetails = new dalTradingMemberMaster(CurrUserObj);
            // The data layer returns a string, and LD_DataTable turns it into the member table.
            string getTradingMemDetails = objgetTrdmemdetails.getTradingmemberdetails();
            getTradingMemberMaster = new dalLDClassLibrary(CurrUserObj).LD_DataTable(getTradingMemDetails);

            List<GetTradingMember> objList = FillClass(getTradingMemberMaster);

            // Role buttons come from the trading_mast screen entry.
            RoleButton = null; RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("OptionScreen", "ScreenName", "trading_mast");

            // Exchange details are fetched with arguments 0 and 2 on every call and bundled into
            // the same result.
            DataSet dsExchangeCode = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);//<Added on 08-Mar-2016 for optimising unzip search result>
            List<getExchangemaster> lstObjExcgCode = bllCommon.FillgetExchangemasterSC(dsExchangeCode.Tables[0]);//<Added on 08-Mar-2016 for optimising unzip search result>

            List<ListContainer> collection = new List<ListContainer>(); //<Added on 08-Mar-2016 for compression>
            // Both lists travel in one compressed result, members first and exchange codes second.
            collection = Compressor.AddCollection(Compressor.ExeByte(objList, ""), Compressor.ExeByte(lstObjExcgCode, ""));

            return Compressor.Execute(collection, true);
        }
        /// <summary>
        /// Reads ICEXCHCODE, ICTMCODE, ICTMCLICODE and ICTMTMNAME by name, so the table must
        /// contain all four columns; ICTMCLICODE fills both Tmclicode and Clientcode.
        /// </summary>
        private List<Model.GetTradingMember> FillClass(DataTable table)
        {
            List<Model.GetTradingMember> list = null;
            list = table.Rows.Cast<DataRow>().Select(row => new Model.GetTradingMember() { Exchcode = bllBase.String(row["ICEXCHCODE"]), Tmcode = bllBase.String(row["ICTMCODE"]), Tmclicode = bllBase.String(row["ICTMCLICODE"]), Clientcode = bllBase.String(row["ICTMCLICODE"]), ClientName = bllBase.String(row["ICTMTMNAME"]) }).ToList();
            return list;
        }

        public string ExProcTradingmemberMast(TradingMemberParam vGetProcsTradingMemParam, string UserAction)
        {
            string sResult = new dalTradingMemberMaster(CurrUserObj).ExProcTradingmemberMast(vGetProcsTradingMemParam, UserAction);

            string cErrMsg = string.Empty;
            // Only the exact text "SUCCESS" skips the error check; otherwise ErrorHelper.HasError
            // decides whether an exception is thrown.
            if (sResult != "SUCCESS" && ErrorHelper.HasError(sResult, out cErrMsg))
            {
                throw new Exception(cErrMsg);
            }

            // Returns cErrMsg rather than sResult, so a "SUCCESS" result yields an empty string.
            return cErrMsg;
        }
    }
}
