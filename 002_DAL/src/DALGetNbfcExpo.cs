/*
 * Runs the single-scrip exposure query for one user through the Nbfccontrolsheet backend. The
 * constructor creates a library object and opens a connection into it. nbfcsinglescripexposure
 * writes an option-history entry, then passes the caller's filters unchanged to
 * Nbfc.Nbfcsinglescripexposure along with that same library object. Afterwards it reads the error
 * text the backend left on the object, and the connection is closed in a finally block.
 */
using System;
using System.Linq;
using System.Data;
using Ldcommon;
using Derposprofitloss;
using Nbfccontrolsheet;
namespace DAL
{
    public partial class DALGetNbfcExpo
    {
        #region Initialization
        string gcErrormessage;
        private Model.modUser mCurrUserObj;
        /// <summary>
        /// Holds the connection opened in the constructor and the backend's gcErrormessage, which
        /// is read after each call.
        /// </summary>
        private Ldcommon.ldclasslibrary pobldclasslibrary = null;
        public DALGetNbfcExpo(Model.modUser vCurrUserObj)
        {
            pobldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string gcConninit = DBConnection.Initconnection(CurrUserObj, pobldclasslibrary);
        }
        #endregion
        #region CurrUserObj

        private Model.modUser CurrUserObj
        {
            get
            {
                return mCurrUserObj;
            }
            set
            {
                mCurrUserObj = value;
            }
        }
        #endregion


        /// <summary>
        /// Returns a table with at least one row. It throws if the library object reports an error
        /// or if the result is empty.
        /// </summary>
        public DataTable nbfcsinglescripexposure(int tnDatasessionid,DateTime tdStartdate,DateTime tdEnddate,DateTime tdMarketdate,int tnEntireZone,string tcZonefilter,int tnEntireregion,string tcRegionfilter,int tnEntirebranch,string tcBranchfilter,string tcMainstring,string tcSubstring)
        {
            try
            {
                DataTable dtbl = null;
                // The history text places the start and end dates, each formatted as eight digits
                // (year, month, day), between fixed bracketed tokens.
                string tcHistory = "[1892870]" + tdStartdate.ToString("yyyyMMdd") + "[560210]" + tdEnddate.ToString("yyyyMMdd") + "[558890]";
                string lcMenu = "FO NBFC Single Scrip Exposure";
                int lnModuleOption = 1857;
                DAL.dalLDClassLibrary pobjAddon = new DAL.dalLDClassLibrary(CurrUserObj);
                pobjAddon.OptionHistory(lcMenu, tcHistory, lnModuleOption, "FO", "", "", 0, true);

                dtbl = new DataTable();
                Nbfccontrolsheet.Nbfc pobjnbfccontrolsheet = new Nbfc();
                dtbl = pobjnbfccontrolsheet.Nbfcsinglescripexposure(tnDatasessionid,tdStartdate,tdEnddate,tdMarketdate,tnEntireZone,tcZonefilter,tnEntireregion,tcRegionfilter,tnEntirebranch,tcBranchfilter,tcMainstring,tcSubstring,pobldclasslibrary);

                // The error text is checked before the row count, so a backend error takes
                // precedence over the no-data message.
                gcErrormessage = pobldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // An empty result becomes an exception carrying ExceptionConstants.NoDisplayData,
                // so callers never receive a zero-row table.
                if (dtbl.Rows.Count <= 0)
                    throw new Exception(ExceptionConstants.NoDisplayData);

                return dtbl;
            }
            finally
            {
                // This runs on success and on every throw, including the one for an empty result.
                DBConnection.Kill(pobldclasslibrary);
            }
        }
   }
}
