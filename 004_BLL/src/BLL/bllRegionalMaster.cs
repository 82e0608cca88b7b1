/*
 * Serves the regional master screens. Region or zonal rows are fetched as a DataTable, each row is
 * mapped into a model list, and the role buttons for the same menu and screen codes are looked up.
 * The list is then packed into a compressed zip container. A separate method runs the regional
 * master procedure for a given user action and turns an error result into an exception. Each
 * method creates its own DAL object from the stored current user.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using Newtonsoft.Json;

namespace BLL
{
    public class bllRegionalMaster : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        public bllRegionalMaster(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getRegionalDetails(out string[] RoleButton)
        {
            // The DAL call gets page 1, a record count of 0 and empty where, order-by and other
            // clauses, so no filtering or ordering is asked for here; region rows are sorted by
            // code after mapping.
            int iPage = 1;
            int iRecordNos = 0;
            string strGetRegionMaster_Where = "";
            string strGetRegionMaster_OrderBy = "";
            string strGetRegionMaster_Other = "";

            DataTable dt = new DataTable();
            dt = new dalRegionalMaster(this.CurrUserObj).getRegionmaster(iPage, iRecordNos, strGetRegionMaster_Where, strGetRegionMaster_OrderBy, strGetRegionMaster_Other);
            var tvGetRegionMaster_SC = toGetRegionMaster_SC(dt);

            //Get rolebutton detail
            RoleButton = null;
            // The menu code, screen code and "Validate" action are the same ones getZonalCode
            // uses, so both calls return the same buttons for a given user.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MNUREGMST", "REGMST", "Validate");






            var _listContainer = new List<ListContainer>();
            // The container holds a single serialized list, so the client unpacks exactly one
            // collection.
            _listContainer = Compressor.AddCollection(new[]
            {
                Compressor.ExeByte(tvGetRegionMaster_SC)

            });

            return Compressor.Execute(_listContainer);
        }

        public clsZipFile getZonalCode(out string[] RoleButton)
        {
            int iPage = 1;
            int iRecordNos = 0;
            string strZonalCode_Where = "";
            string strZonalCode_OrderBy = "";
            string strZonalCode_Other = "";

            DataTable dt = new DataTable();
            // Zonal rows come from the shared class library rather than the regional DAL, with the
            // same unfiltered first-page arguments.
            dt = new dalLDClassLibrary(CurrUserObj).GetZonalMaster(iPage, iRecordNos, strZonalCode_Where, strZonalCode_OrderBy, strZonalCode_Other);
            var tvZonalMaster_SC = toZonalMaster_SC(dt);

            //Get rolebutton detail
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MNUREGMST", "REGMST", "Validate");


            var _listContainer = new List<ListContainer>();
            _listContainer = Compressor.AddCollection(new[]
            {
                Compressor.ExeByte(tvZonalMaster_SC)

            });


            return Compressor.Execute(_listContainer);
        }

        private List<ZonalMasterSC> toZonalMaster_SC(DataTable dtb)
        {
            try
            {
                // Each column is checked with Contains, so a missing column or a null value
                // becomes "" instead of throwing. NROWNUMBER is the row's zero-based position in
                // the table; the third row gets 2.
                var vList = dtb.Rows.Cast<DataRow>()
                 .Select(dr => new ZonalMasterSC
                 {
                     CFIRMNUMBER = dtb.Columns.Contains("CFIRMNUMBER") ? (bllBase.String(dr["CFIRMNUMBER"], true) ?? "") : "",
                     CZOCODE = dtb.Columns.Contains("CZOCODE") ? (bllBase.String(dr["CZOCODE"], true) ?? "") : "",
                     CZONAME = dtb.Columns.Contains("CZONAME") ? (bllBase.String(dr["CZONAME"], true) ?? "") : "",
                     CADDRESS1 = dtb.Columns.Contains("CADDRESS1") ? (bllBase.String(dr["CADDRESS1"], true) ?? "") : "",
                     CADDRESS2 = dtb.Columns.Contains("CADDRESS2") ? (bllBase.String(dr["CADDRESS2"], true) ?? "") : "",
                     CADDRESS3 = dtb.Columns.Contains("CADDRESS3") ? (bllBase.String(dr["CADDRESS3"], true) ?? "") : "",
                     NROWNUMBER = dtb.Rows.IndexOf(dr),

                 }).ToList();

                return vList;
            }
            catch (Exception e)
            {
                // A bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }

        private List<GetRegionMaster> toGetRegionMaster_SC(DataTable dtb)
        {
            try
            {
                // Columns are indexed directly here, so a missing column throws and a null value
                // stays null. The list is ordered by CROCODE with the default string comparer.
                var vList = dtb.Rows.Cast<DataRow>()
                 .Select(dr => new Model.GetRegionMaster
                 {
                     CROCODE = bllBase.String(dr["CROCODE"], true),
                     CRONAME = bllBase.String(dr["CRONAME"], true),
                     CZOCODE = bllBase.String(dr["CZOCODE"], true),
                     CADDRESS1 = bllBase.String(dr["CADDRESS1"], true),
                     CADDRESS2 = bllBase.String(dr["CADDRESS2"], true),
                     CADDRESS3 = bllBase.String(dr["CADDRESS3"], true),

                 }).OrderBy(c => c.CROCODE).ToList();
                return vList;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public string ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            string vRetMsg = new dalRegionalMaster(CurrUserObj).ExProcRegionalMast(vGetProcRegionalParam, UserAction);
            string vInfoMsg = string.Empty;

            // A result of "1" skips the error check, so vInfoMsg stays empty and the method
            // returns "". Any other result is passed to HasError, which fills vInfoMsg.
            if (vRetMsg != "1" && ErrorHelper.HasError(vRetMsg, out vInfoMsg))
            {
                // Any message starting with "Cannot delete" is replaced by a fixed generic
                // message. All other error text is thrown as it is.
                if (vInfoMsg.StartsWith("Cannot delete"))
                {
                    throw new Exception("Cannot delete. Please Check");
                }
                throw new Exception(vInfoMsg);
            }
            return vInfoMsg;
        }
    }
}
