/*
 * Wraps zonal-master data access for one user. GetZoneDetails passes zone details to the data
 * layer and turns a reported database error into an exception. GetZonal records a view entry in
 * option history, fetches zonal rows and a count, maps the rows to ZonalMasterSC objects and
 * returns them compressed. Every data-layer object is built with the user given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Model;
using Newtonsoft.Json;

namespace BLL
{
    public class bllZonalMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }

        public bllZonalMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string GetZoneDetails(ZonalParam vZonalParam, string UserAction)
        {
            var dbResponse = new dalZonalMaster(CurrUserObj).GetZoneDetails(vZonalParam, UserAction);
            var errorMsg = string.Empty;

            // Any error found in the response is thrown; otherwise the method returns whatever
            // message HasError gave out.
            if (ErrorHelper.HasError(dbResponse, out errorMsg))
                throw new Exception(errorMsg);
            else
                return errorMsg;
        }

        public clsZipFile GetZonal(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            var optiondetails2 = "Fetched Zonal Details." + tcOptionType + Reports.StringTable.GetString(66054);
            var OpName = "Zonal Master";
            var OpId = 1330;

            // The history entry is written before the data is fetched, so it is logged even if the
            // fetch then fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(OpName, (optiondetails2), OpId, "View", "", "", 0, true, 1);
            var ds = new dalZonalMaster(CurrUserObj).GetZonal(vRecordnumber, AllRecords, out vCount);
            // When a second result table comes back, the first cell of its first row replaces the
            // count the data layer set.
            if (ds.Tables.Count > 1)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            return Compressor.Execute(GetZonalData(ds.Tables[0]), true, false, "");
        }

        private List<ZonalMasterSC> GetZonalData(System.Data.DataTable dataTable)
        {
            List<ZonalMasterSC> zonalMasterSC = null;

            try
            {
                // A column missing from the table, or a null from bllBase.String, yields an empty
                // string. NROWNUMBER is the zero-based row position, so the third row gets 2.
                zonalMasterSC = dataTable.Rows.Cast<System.Data.DataRow>().Select(zonalRow => new ZonalMasterSC
                {
                    CFIRMNUMBER = dataTable.Columns.Contains("FIRMNUMBER") ? bllBase.String(zonalRow["FIRMNUMBER"], true) ?? string.Empty : string.Empty,
                    CZOCODE = dataTable.Columns.Contains("ZONALCODE") ? bllBase.String(zonalRow["ZONALCODE"], true) ?? string.Empty : string.Empty,
                    CZONAME = dataTable.Columns.Contains("ZONALNAME") ? bllBase.String(zonalRow["ZONALNAME"], true) ?? string.Empty : string.Empty,
                    CADDRESS1 = dataTable.Columns.Contains("ZONALADDRESS1") ? bllBase.String(zonalRow["ZONALADDRESS1"], true) ?? string.Empty : string.Empty,
                    CADDRESS2 = dataTable.Columns.Contains("ZONALADDRESS2") ? bllBase.String(zonalRow["ZONALADDRESS2"], true) ?? string.Empty : string.Empty,
                    CADDRESS3 = dataTable.Columns.Contains("ZONALADDRESS3") ? bllBase.String(zonalRow["ZONALADDRESS3"], true) ?? string.Empty : string.Empty,

                    NROWNUMBER = dataTable.Rows.IndexOf(zonalRow)
                }).ToList();
            }
            finally
            {
            }

            // An empty table gives an empty list.
            return zonalMasterSC;
        }
    }
}
