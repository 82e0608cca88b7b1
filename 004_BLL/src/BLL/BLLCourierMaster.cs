/*
 * Serves courier master records. The save call forwards a getCourierMaster object and an action to
 * the data layer and raises an exception on an error reply. The read call logs the view, loads
 * role buttons, fetches a page or all rows, maps them to getCourierMaster objects and returns them
 * compressed. Every data-layer object is built with the user given to the constructor.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{

    public class bllCourierMaster : BllDisposable
    {
        #region Properties
        private modUser CurrUserObj { get; set; }

        #endregion

        #region constructor
        public bllCourierMaster(modUser vCurrUserObj) { this.CurrUserObj = vCurrUserObj;}
        #endregion

        #region Functions

        /// <summary>
        /// A result that begins with " Record Successfully ", leading space included, skips the
        /// error check. Any other text is passed to ErrorHelper.HasError, and a reported message is
        /// thrown. gMessage is always returned empty.
        /// </summary>
        public string SetCourierMaster(getCourierMaster vCourierParam, string UserAction, out string gMessage)
        {
            string message = string.Empty;
            gMessage = string.Empty;
            string result = new DAL.dalCourierMaster(CurrUserObj).SetCourierMaster(vCourierParam, UserAction);
            if (!result.StartsWith(" Record Successfully ") && DAL.ErrorHelper.HasError(result, out message))
            {
                throw new Exception(message);
            }
            return result;
        }



        public clsZipFile GetCourierMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            string cOptionText = "User Opened " + tcOptionType + " For COURIER MASTER";
            string cUserAction = "View";
            int nPkey = 1546;
            new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory(cUserAction, cOptionText, nPkey, "", "", "", 0, true, 1);
            // Both out values are set first so they hold defined values before the data-layer call
            // assigns vCount.
            vCount = 0;
            RoleButton = null;

            // Unlike the dealer listing, role buttons are loaded on every call, whatever
            // AllRecords or tcOptionType are.
            RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("262", "265", "266");
            List<ListContainer> objRsultTable = new List<ListContainer>();
            System.Data.DataSet dsCourierMasterList = new DAL.dalCourierMaster(CurrUserObj).GetCourierMaster(vRecordnumber, AllRecords, out vCount);
            if (dsCourierMasterList.Tables.Count >= 0)
            {
                // With more than one table, the data layer's count is replaced by the first cell
                // of the second table, even when AllRecords is true.
                if (dsCourierMasterList.Tables.Count > 1)
                {
                    vCount = System.Convert.ToInt32(dsCourierMasterList.Tables[1].Rows[0][0]);
                }
                var objlistCityCodes = FillCourierMaster(dsCourierMasterList.Tables[0]);
                return Compressor.Execute(objlistCityCodes);
            }
            else
                return null;
        }
        /// <summary>
        /// Each column is read only if the table has it, so a narrower result gives empty strings
        /// and 0 instead of an exception, and a null string becomes empty. NROWNUMBER is the row's
        /// 1-based position in dt, so the third row gets 3, whatever the data holds.
        /// </summary>
        private List<getCourierMaster> FillCourierMaster(DataTable dt)
        {
            List<getCourierMaster> resultCourier = default(List<getCourierMaster>);

            resultCourier = (from DataRow dr in dt.Rows
                             select new getCourierMaster()
                             {
                                 CCODE = dt.Columns.Contains("CCODE") ? (bllBase.String(dr["CCODE"], true) ?? string.Empty) : "",
                                 CNAME = dt.Columns.Contains("CNAME") ? (bllBase.String(dr["CNAME"], true) ?? string.Empty) : "",
                                 CADDRESS1 = dt.Columns.Contains("CADDRESS1") ? (bllBase.String(dr["CADDRESS1"], true) ?? string.Empty) : "",
                                 CADDRESS2 = dt.Columns.Contains("CADDRESS2") ? (bllBase.String(dr["CADDRESS2"], true) ?? string.Empty) : "",
                                 CADDRESS3 = dt.Columns.Contains("CADDRESS3") ? (bllBase.String(dr["CADDRESS3"], true) ?? string.Empty) : "",
                                 CCITY = dt.Columns.Contains("CCITY") ? (bllBase.String(dr["CCITY"], true) ?? string.Empty) : "",
                                 NPINCODE = dt.Columns.Contains("NPINCODE") ? bllBase.Int32(dr["NPINCODE"]) : 0,
                                 CSTATE = dt.Columns.Contains("CSTATE") ? (bllBase.String(dr["CSTATE"], true) ?? string.Empty) : "",
                                 CCOUNTRY = dt.Columns.Contains("CCOUNTRY") ? (bllBase.String(dr["CCOUNTRY"], true) ?? string.Empty) : "",
                                 NROWNUMBER = dt.Rows.IndexOf(dr) + 1,
                             }).ToList();

            return resultCourier;
        }

        #endregion
    }
}
