/*
 * Saves and reads introducer master records for the user given at construction.
 * SetIntroducerMaster sends the record to the data layer and throws when ErrorHelper finds an
 * error, unless the reply starts with a Table/Column1 tag. GetIntroducerMaster logs a view entry
 * through OptionHistory before loading the records. It then takes the total count from a second
 * table when one is present, maps the first table and compresses the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using Model;

namespace BLL
{
    public class bllIntroducerMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }

        public bllIntroducerMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj; 
        }

        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction, out string gMessage)
        {
            string _ErrorMsg = string.Empty;
            gMessage = string.Empty;
            string _ResultMsg = new DAL.dalIntroducerMaster(CurrUserObj).SetIntroducerMaster(vIntroducerParam, UserAction);
            // A reply that begins with "<Table><Column1>" skips the error check and is returned
            // unchanged, and other replies go through HasError.
            if (!_ResultMsg.StartsWith("<Table><Column1>") && DAL.ErrorHelper.HasError(_ResultMsg, out _ErrorMsg)) throw new Exception(_ErrorMsg);
            return _ResultMsg;
        }

        public clsZipFile GetIntroducerMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            // For example, tcOptionType "Next" gives "For Next Record Number : ". The history
            // entry is written before the load, so it is recorded even if the load then fails.
            string vOptionSuffix = "For " + tcOptionType + " Record Number : ";
            string vMsgText = "Introducer Master Details Viewed ";
            int nHistFormID = 1539;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vMsgText, vOptionSuffix, nHistFormID, "ACTION", "", "", 0, true, 1);
            vCount = 0;
            var ds = new DAL.dalIntroducerMaster(CurrUserObj).GetIntroducerMaster(vRecordnumber, AllRecords, out vCount);
            if (ds.Tables.Count >= 0)
            {
                if (ds.Tables.Count > 1)
                {
                    // The count read from the second table replaces the value from the DAL out
                    // parameter, and it is taken from the first cell of that table's first row,
                    // which must exist.
                    vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                }
                var lstIntroMast = GetLoginMasterList(ds.Tables[0]);
                // Execute is called on the list directly here, without the AddCollection step the
                // instrument class uses.
                return Compressor.Execute(lstIntroMast, true, false);
            }
            return null;
        }

        /// <summary>
        /// Columns are checked with Columns.Contains, so a missing column gives "" or 0 instead of
        /// throwing, and a null string also becomes "". NROWNUMBER is the row's 1-based position,
        /// so the third row gets 3.
        /// </summary>
        private List<FullIntroducerMaster> GetLoginMasterList(DataTable IntroducerTable)
        {
            List<FullIntroducerMaster> Clist = null;
            Clist = IntroducerTable.Rows.Cast<DataRow>().Select(r => new FullIntroducerMaster
            {
                CCODE = IntroducerTable.Columns.Contains("Code") ? bllBase.String(r["Code"], true) ?? "" : "",
                CNAME = IntroducerTable.Columns.Contains("Name") ? bllBase.String(r["Name"], true) ?? "" : "",
                CADDRESS1 = IntroducerTable.Columns.Contains("CADDRESS1") ? bllBase.String(r["CADDRESS1"], true) ?? "" : "",
                CADDRESS2 = IntroducerTable.Columns.Contains("CADDRESS2") ? bllBase.String(r["CADDRESS2"], true) ?? "" : "",
                CADDRESS3 = IntroducerTable.Columns.Contains("CADDRESS3") ? bllBase.String(r["CADDRESS3"], true) ?? "" : "",
                CCITY = IntroducerTable.Columns.Contains("CCITY") ? bllBase.String(r["CCITY"], true) ?? "" : "",
                NPINCODE = IntroducerTable.Columns.Contains("NPINCODE") ? bllBase.Int32(r["NPINCODE"]) : 0,
                CSTATE = IntroducerTable.Columns.Contains("CSTATE") ? bllBase.String(r["CSTATE"], true) ?? "" : "",
                CCOUNTRY = IntroducerTable.Columns.Contains("CCOUNTRY") ? bllBase.String(r["CCOUNTRY"], true) ?? "" : "",
                CMOBILE = BLLConverter.GetString(r, "CMOBILE"),
                CEMAILADD = BLLConverter.GetString(r, "CEMAILADD"),
                NROWNUMBER = IntroducerTable.Rows.IndexOf(r) + 1,
            }).ToList();
            return Clist;
        }
    }
}
