using Model;
using System;
using System.Data;
using DAL.DBConnection;
using Model.DTO;
using System.Diagnostics;

namespace DAL
{
    /// <summary>
    /// Single scrip exposure for lending firms, filtered by zone, region and branch within a date
    /// range.
    /// </summary>
    public partial class DALGetNbfcExpo : DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;
        private string gcResult;
        private Ldcommon.ldclasslibrary oldcommon_dal = null; 
        public DALGetNbfcExpo(modUser vCurrUserObj)
        {
            oldcommon_dal = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, oldcommon_dal, "");

        }
        public DataTable nbfcsinglescripexposure(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate,
            DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring)
        {
            
            DataTable dataTable = null;
            try
            {
                // The log label carries both dates, for example "OPTION01-Apr-2024 to
                // 31-Mar-2025".
                string name = "OPTION" + tdStartdate.ToString("dd-MMM-yyyy") + " to " + tdEnddate.ToString("dd-MMM-yyyy") + "";
                string rptcategory = "Nbfc Single Scrip Exposure";
                int rptid = 1857;
                dalLDClassLibrary objCommon = new dalLDClassLibrary(CurrUserObj);
                objCommon.OptionHistory(rptcategory, name, rptid, "nbfc_exe", string.Empty, string.Empty);
                dataTable = new DataTable();
                Nbfc nbfc = new Nbfc();
                dataTable = nbfc.Nbfcsinglescripexposure(tnDatasessionid, tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring, oldcommon_dal);
                gcResult = oldcommon_dal.gcErrormessage;
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);
                // An empty result is treated as an error, so callers never receive an empty table.
                if (dataTable.Rows.Count <= 0)
                    throw new Exception("No data generated");
                return dataTable;
            }
            finally
            {
                DBConnection.Kill(oldcommon_dal);
            }
        }
    }
}
