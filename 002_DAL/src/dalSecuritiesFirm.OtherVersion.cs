/*
 * Fetches the list of stocks to unpledge from the Depository demat-instructions backend for one
 * user. The constructor stores the user, gets the user's Database, creates a library object and
 * opens a connection into it. StockstoUnpledge records history, rewrites the settlement filter
 * with bllBase.ClearExchConvert, calls deminst.StockstoUnpledge, and writes the result to XML. It
 * then checks the backend's error text, and the connection is closed in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Depository;
namespace DAL
{
    public class dalSecuritiesFirm
    {
        #region
        private Database dbInst;
        string gcErrormessage;
        private Model.modUser mCurrUserObj;
        private Ldcommon.ldclasslibrary pobldclasslibrary = null;
        private List<Model.GetBeneficiaryToPool> poBeneficiaryToPoolmodels = new List<Model.GetBeneficiaryToPool>();
  
        public dalSecuritiesFirm(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dbInst = DBHelper.GetDatabase(CurrUserObj);
            pobldclasslibrary = new Ldcommon.ldclasslibrary();
            string gcConninit = DBConnection.Initconnection(CurrUserObj, pobldclasslibrary);
        }




        public Model.modUser CurrUserObj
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

        #region stock to unpledge
        /// <summary>
        /// An empty result is returned as is. Only an error reported on the library object throws.
        /// </summary>
        public DataTable StockstoUnpledge(string tcMainString, string tcSubstring, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcDpid, DateTime tdHoldingupto, string tcBentopoolFilter, int tnShortagebuffer)
        {
            try
            {
                DataTable dtbl = null;

                //Maintain history
                int lnModuleoption = 1476;
                // The history places the DP id and the holding date (eight digits, year, month,
                // day) between bracketed tokens.
                string tcHistory = "[1893501]" + tcDpid + "[1893661]" + tdHoldingupto.ToString("yyyyMMdd") + "[558890]";
                dalLDClassLibrary pobjAddon = new dalLDClassLibrary(CurrUserObj);
                pobjAddon.OptionHistory("FO NBFC Single Scrip Exposure", tcHistory, lnModuleoption, "FO", "", "", 0, true);

                // The parameter is overwritten, so only the converted filter reaches the backend.
                tcSettlementfilter = bllBase.ClearExchConvert(tcSettlementfilter, "Settlement");

                Depository.dematInstructions.deminst pobjdeminst = new dematInstructions.deminst();
                // The same library object is passed twice, first and again after tcDematfilter,
                // and the leading 6, 0, "" are fixed arguments.
                DataTable Sd_StocktoUnpledge = pobjdeminst.StockstoUnpledge(pobldclasslibrary, 6,0,"", tcMainString, tcSubstring, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, pobldclasslibrary, tcSettlementfilter, tcDpid, tdHoldingupto,tcBentopoolFilter, tnShortagebuffer);
                // The XML is written before the error check, so it is produced even when the
                // backend reported an error.
                DALHelper.DataTableToXml("DT_StocktoUnpledge", Sd_StocktoUnpledge);
                gcErrormessage = pobldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return Sd_StocktoUnpledge;
            }
            finally
            {

                // The connection closes whether the call returned or threw.
                DBConnection.Kill(pobldclasslibrary);
            }
        }
        #endregion
    }

}
