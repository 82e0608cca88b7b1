/*
 * Fetches client-level non-usage data for the current user, scoped by branch, zone and region
 * flags and filters. The constructor creates a Ldcommon.ldclasslibrary and initialises its
 * connection. getClientLevelnonusage then logs an option-history entry and delegates the query to
 * genericfunctions.genfunction using that same object. Error text left in gcErrormessage becomes
 * an exception, and the object is passed to DBConnection.Kill in a finally block.
 */
using System;
using System.Data;
using Model;

using genericfunctions;

namespace DAL
{
    public partial class DALCliNonUsingSw
    {
        Model.modUser _CurrUserObj;
        Ldcommon.ldclasslibrary lcLdclass = null;


        private string lcErrorMessage = string.Empty;

        public DALCliNonUsingSw(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            lcLdclass = new Ldcommon.ldclasslibrary();
            string serverName = DBConnection.Initconnection(CurrUserObj, lcLdclass);
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getClientLevelnonusage(int lnEntireBranch, string lcBranchFilter,
                int lnEntireZone, string lcZoneFilter, int lnEntireRegion, string lcRegionFilter)
        {
            DataTable lcTable = new DataTable();

            string lcOptionType = "Client Detail";
            string lcOptionHistoryParams = "";
            int optnnumber = 1812;

            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcOptionType, lcOptionHistoryParams, optnnumber, "F");
            genericfunctions.genfunction genfun = new genericfunctions.genfunction();

            try
            {
                // Arguments go out as branch, region, zone, not in the branch, zone, region order
                // of this method's own parameters; the leading 1 is fixed.
                lcTable = genfun.getClientLevelnonusage(1, lcLdclass, lnEntireBranch, lcBranchFilter,
                        lnEntireRegion, lcRegionFilter, lnEntireZone, lcZoneFilter);
                lcErrorMessage = lcLdclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

            }
            finally
            {
                DBConnection.Kill(lcLdclass);
            }
            return lcTable;

        }
    }
}
