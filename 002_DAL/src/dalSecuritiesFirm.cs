/*
 * Retrieves stocks to unpledge for a DP id up to a holding date via dematInstructions.deminst, as
 * a DalDispose subclass. The constructor resolves the user's Database, creates a library object
 * and opens a connection, passing an extra empty-string argument. The method records readable
 * history and converts the settlement filter with the "A" mode. It calls the backend with fixed
 * leading arguments 6, 0, "ALL" and dumps the result to BenefiaryreconFile.xml. It throws on
 * backend error text and always closes the connection.
 */
using System;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using System.Collections.Generic;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public class dalSecuritiesFirm : DalDispose
    {
        private Database db;
        private string gcResult;
        private ldclasslibrary oldcommon_dal = null;
        private List<GetBeneficiaryToPool> lstBensToPool = new List<GetBeneficiaryToPool>();


        public dalSecuritiesFirm(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            oldcommon_dal = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, oldcommon_dal, "");
        }
        public modUser CurrUserObj { get; set; }

        public DataTable StockstoUnpledge(string tcMainString, string tcSubstring, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter,
       string tcDematfilter, string tcSettlementfilter, string tcDpid, DateTime tdHoldingupto, string tcBentopoolFilter, int tnShortagebuffer)
        {
            // Declared outside the try block, and its assignment is the backend's result. No
            // row-count check follows, so an empty table is returned.
            DataTable retDT = null;
            try
            {
                int rptId = 1476;
                // The result reads "DPID:" plus the id plus " Date Upto :" plus the date as
                // day-month abbreviation-year. The month abbreviation follows the current culture,
                // because no culture is given.
                string optionName = "DPID:" + tcDpid + " Date Upto :" + tdHoldingupto.ToString("dd-MMM-yyyy") + "";
                dalLDClassLibrary objCommon = new dalLDClassLibrary(CurrUserObj);
                objCommon.OptionHistory("Beneficiary_stocks", optionName, rptId, "nbfc_exe", "", "");

                // The filter parameter is reassigned, so the backend only sees the converted
                // value.
                tcSettlementfilter = bllBase.ClearExchConvert(tcSettlementfilter, "A");
                dematInstructions.deminst objdem = new dematInstructions.deminst();
                retDT = objdem.StockstoUnpledge(oldcommon_dal, 6, 0, "ALL", tcMainString, tcSubstring, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter,
                    tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcDpid, tdHoldingupto, tcBentopoolFilter, tnShortagebuffer);

                // The file is written before the error check, so it exists even when the backend
                // fails.
                DALHelper.DataTableToXml("BenefiaryreconFile.xml", retDT);
                gcResult = oldcommon_dal.gcErrormessage;
                if (ErrorHelper.HasError(gcResult))
                    throw new Exception(gcResult);

                return retDT;
            }
            finally
            {
                // Runs after success, after the error throw, and after any exception from the
                // backend call.
                DBConnection.Kill(oldcommon_dal);
            }
        }
    }
}
