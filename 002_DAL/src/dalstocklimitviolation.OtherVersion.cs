/*
 * Runs the NBFC scrip exposure check for a firm against a POA date through Nbfccontrolsheet. The
 * constructor creates a library object and opens the user's connection into it.
 * stocklimitviolation records history and captures the current time. It calls
 * Nbfc.Nbfcscripexposure with the firm numbers, the ignore flag, the current time and the library
 * object. It then throws on backend error text or an empty result, and closes the connection in
 * finally.
 */
using System;
using System.Data;
using Ldcommon;
using Derposprofitloss;
using System.Globalization;
using Nbfccontrolsheet;
namespace DAL
{
    public class dalstocklimitviolation
    {
        #region Initialization
        string gcErrormessage;
        private Model.modUser mCurrUserObj;
        private Ldcommon.ldclasslibrary pobldclasslibrary = null;
        public dalstocklimitviolation(Model.modUser vCurrUserObj)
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
        #region stocklimitesxposure
        /// <summary>
        /// tnIgnorefirm and ctxtNBFCfirmnumber go straight to the backend in the order given, after
        /// the firm number and POA date.
        /// </summary>
        public DataTable stocklimitviolation(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string ctxtNBFCfirmnumber)
        {
            try
            {               
                DataTable dtbl = null;
             
                int lnmoduleoption = 1718;
                // The history holds the POA date as eight digits (year, month, day) between
                // bracketed tokens.
                string tcHistory = "[1893008]" + tdPOAdate.ToString("yyyyMMdd") + "[558890]";
                dalLDClassLibrary pobjAddon = new dalLDClassLibrary(CurrUserObj);
                pobjAddon.OptionHistory("FO NBFC Single Scrip Exposure", tcHistory, lnmoduleoption, "FO", "", "", 0, true);


                // This value, including the time of day, is what the backend receives as its
                // cycle-date argument.
                DateTime ltmCycledate = DateTime.Now;


                DateTime ltminputcycledate = DateTime.ParseExact(tdPOAdate.ToString("yyyyMMdd"), "yyyyMMdd", new CultureInfo("en-US"));
                DateTime ltttodaydate = DateTime.ParseExact(ltmCycledate.ToString("yyyyMMdd"), "yyyyMMdd", new CultureInfo("en-US"));

                dtbl = new DataTable();
                Nbfccontrolsheet.Nbfc pobjnbfccontrolsheet = new Nbfc();
                // The table created just above is replaced by the backend's result.
                dtbl = pobjnbfccontrolsheet.Nbfcscripexposure(tcfirmnumber, tdPOAdate, tnIgnorefirm, ctxtNBFCfirmnumber, ltmCycledate, pobldclasslibrary);


                gcErrormessage = pobldclasslibrary.gcErrormessage;
                // The backend's error text is checked first, so it wins over the no-data message.
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // Zero rows throw ExceptionConstants.NoDisplayData rather than returning an empty
                // table.
                if (dtbl.Rows.Count <= 0)
                    throw new Exception(ExceptionConstants.NoDisplayData);

                return dtbl;
            }
            finally
            {
                // This runs after every outcome, including both throws above.
                DBConnection.Kill(pobldclasslibrary);
            }
        }
        #endregion
    }
}
