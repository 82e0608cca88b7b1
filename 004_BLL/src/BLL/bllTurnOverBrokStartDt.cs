using Model;
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using DAL;

namespace BLL
{
    /// <summary>
    /// Holds the current user so every data call and usage record runs under that user.
    /// </summary>
    public class bllTurnOverBrokStartDt : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        private System.Data.DataTable _dt = new System.Data.DataTable();

        public bllTurnOverBrokStartDt(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile GetTurnBrokClilist(string TCMAINSTRING)
        {
            string vcProgId = "1045c027";
            string vcOption = "1694";
            int vnEvent = 1694;

            // Option usage is recorded before the data is read, so the usage entry is written even
            // if the client list query then fails.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vcProgId, vcOption, vnEvent, "1000000163", "", "", 0, true, 1);


            List<Model.modTurnOverBrokStartDt> lstAll = new List<Model.modTurnOverBrokStartDt>();
            // The rows replace _dt, so this instance keeps only the result of the latest list or
            // journal call; share one instance across concurrent calls and one call's table can be
            // overwritten by another's.
            _dt = new dalTurnOverBrokStartDt(CurrUserObj).GetTurnBrokClilist(TCMAINSTRING);
            lstAll = FillClientList(_dt);
            return Compressor.Execute(lstAll, true, false, "");
        }
        public List<Model.modTurnOverBrokStartDt> FillClientList(DataTable dt)
        {
            List<Model.modTurnOverBrokStartDt> lst = new List<Model.modTurnOverBrokStartDt>();

            // Client rows carry no start date, while journal rows carry no terminal or branch
            // code; each method fills only the columns its query returns.
            lst = dt.Rows.Cast<DataRow>()
                .Select(Row => new modTurnOverBrokStartDt()
                {

                    OOWNCODE = bllBase.String(Row["cagcode"], true),

                    FIBSACCT = bllBase.String(Row["cname"], true),

                    TERMINALCODE = BLLConverter.GetString(Row, "TERMINALCODE"),

                    BRANCHCODE = bllBase.String(Row["clocation"], true)


                })
                .ToList();

            return lst;
        }

        public string InsertData(string tcClientcode,DateTime dtStartDate, string UserAction)
        {
            string rtnMsg = new dalTurnOverBrokStartDt(CurrUserObj).InsertData(tcClientcode,dtStartDate, UserAction);
            return rtnMsg;
        }

        public string DeleteData(string tcClientcode)
        {
            string rtnMsg = new dalTurnOverBrokStartDt(CurrUserObj).DeleteData(tcClientcode);
            return rtnMsg;
        }

        public string CheckClientMaster(string tcClientcode)
        {
            string rtnMsg = new dalTurnOverBrokStartDt(CurrUserObj).CheckClientMaster(tcClientcode);
            return rtnMsg;
        }

        public clsZipFile GetJournalDetail(string tcOptionType)
        {
            string vcProgId = "1045c027";
            // The option type is appended to the base option, so "J" gives "1694J"; an empty type
            // records plain "1694", the same option the client list uses.
            string vcOption = "1694" + tcOptionType;
            string vcSubModule = "1000000163";
            int vnEvent = 1694;


            new dalLDClassLibrary(CurrUserObj).OptionHistory(vcProgId, vcOption, vnEvent, vcSubModule, "", "", 0, true, 1);


            List<modTurnOverBrokStartDt> objmodBRViewOMS_List = new List<modTurnOverBrokStartDt>();
            _dt = new dalTurnOverBrokStartDt(CurrUserObj).GetJournalDetail();
            objmodBRViewOMS_List = FillJournalDet(_dt);
            return Compressor.Execute(objmodBRViewOMS_List, true, false, "");
        }

        public List<Model.modTurnOverBrokStartDt> FillJournalDet(DataTable dt)
        {
            List<Model.modTurnOverBrokStartDt> lst = new List<Model.modTurnOverBrokStartDt>();

            lst = dt.Rows.Cast<DataRow>()
                .Select(Row => new modTurnOverBrokStartDt()
                {
                    OOWNCODE = bllBase.String(Row["cagcode"], true),
                    FIBSACCT = bllBase.String(Row["cname"], true),
                    DSTARTDATE = bllBase.DateTime(Row["DSTARTDATE"]),
                })
                .ToList();

            return lst;
        }

        /// <summary>
        /// The same array is both returned and passed out through RoleButton, so callers can use
        /// either.
        /// </summary>
        public string[] RoleCheck(out string[] RoleButton)
        {
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("SubModId", "AppRelativeVirtualPath", "Opt");
            return RoleButton;
        }
    }
}
