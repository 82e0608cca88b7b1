/*
 * Reads and saves team leader master records for the current user. GetTeamLeaderMaster logs an
 * option history entry and reads a DataSet through dalTeamLeaderMaster. It then maps the first
 * table to FullTeamLederMaster objects with FillClass and compresses them. SetTeamLeaderMaster
 * passes the record to the data layer and turns error results into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.Web;
using System.Data.OleDb;

namespace BLL
{
    public class bllTeamLeaderMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        public bllTeamLeaderMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string SetTeamLeaderMaster(FullTeamLederMaster vTeamLeaderParam, String UserAction, out string gMessage)
        {
            string cErrMsg = string.Empty; gMessage = string.Empty;
            string sResult = new dalTeamLeaderMaster(CurrUserObj).SetTeamLeaderMaster(vTeamLeaderParam, UserAction);

            // A result beginning with "Team Leader Master Record Has Been " counts as success and
            // skips the error check; any other result is thrown when ErrorHelper.HasError reports
            // an error.
            if (!sResult.StartsWith("Team Leader Master Record Has Been ") && ErrorHelper.HasError(sResult, out cErrMsg))
            {
                throw new Exception(cErrMsg);
            }

            return sResult;
        }
        public clsZipFile GetTeamLeaderMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            var Reason = "Status for " + tcOptionType;
            var user = CurrUserObj.LoginID;
            var gnOptionCode = (short)OptionList.CourierMaster;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(user, Reason, gnOptionCode, "F7");

            vCount = 0;
            ListContainer collection = new ListContainer();
            DataSet dsResult = new dalTeamLeaderMaster(CurrUserObj).GetTeamLeaderMaster(vRecordnumber, AllRecords, out vCount);

            if (dsResult.Tables.Count >= 0)
            {
                if (dsResult.Tables.Count > 1)
                {
                    // When a second table is present, its first cell overrides the count set by
                    // the data layer.
                    vCount = Convert.ToInt32(dsResult.Tables[1].Rows[0][0]);
                }
                List<FullTeamLederMaster> lstObj = FillClass(dsResult.Tables[0]);
                // The list is passed straight to Compressor.Execute, without going through ExeByte
                // and AddCollection as the other masters do.
                return Compressor.Execute(lstObj, true);
            }
            return null;
        }
        /// <summary>
        /// Builds one FullTeamLederMaster per row. A missing column gives "" (or 0 for NPINCODE),
        /// and a null string from bllBase.String is stored as the text "Nullable".
        /// </summary>
        private List<Model.FullTeamLederMaster> FillClass(DataTable table)
        {
            List<Model.FullTeamLederMaster> list = null;
            list = table.Rows.Cast<DataRow>().Select(row => new Model.FullTeamLederMaster
            {
                CCODE = !table.Columns.Contains("CCODE") ? "" : bllBase.String(row["CCODE"]) ?? "Nullable",
                CNAME = !table.Columns.Contains("CNAME") ? "" : bllBase.String(row["CNAME"]) ?? "Nullable",
                CADDRESS1 = !table.Columns.Contains("CADDRESS1") ? "" : bllBase.String(row["CADDRESS1"]) ?? "Nullable",
                CADDRESS2 = !table.Columns.Contains("CADDRESS2") ? "" : bllBase.String(row["CADDRESS2"]) ?? "Nullable",
                CADDRESS3 = !table.Columns.Contains("CADDRESS3") ? "" : bllBase.String(row["CADDRESS3"]) ?? "Nullable",
                CCITY = !table.Columns.Contains("CCITY") ? "" : bllBase.String(row["CCITY"]) ?? "Nullable",
                NPINCODE = !table.Columns.Contains("NPINCODE") ? 0 : bllBase.Int32(row["NPINCODE"]),
                CSTATE = !table.Columns.Contains("CSTATE") ? "" : bllBase.String(row["CSTATE"]) ?? "Nullable",
                CCOUNTRY = !table.Columns.Contains("CCOUNTRY") ? "" : bllBase.String(row["CCOUNTRY"]) ?? "Nullable",
                NROWNUMBER = table.Rows.IndexOf(row) + 1,
            }).ToList();
            return list;
        }



    }
}
