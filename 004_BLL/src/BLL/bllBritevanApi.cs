/*
 * Serves client statement and contract requests by first resolving each incoming client code
 * through the data layer's getClientcode. Statement methods then ask the data layer for output
 * under the download path. Contract methods query CLIENT_MASTER_DETAILS for the resolved client
 * within the current user's firm. Every data-layer object receives the user given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public class bllBritevanApi: BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        public bllBritevanApi(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public string getFinancialstatement(string tcClientcode,DateTime tdStartdate,DateTime tdEnddate,
            int tnParticularexchange,string tcExchangecode,int tnEntireproduct,string tcProductcode)
        {
            // The download path is fetched before the client code is resolved and is passed as the
            // data layer's last argument.
            string path= bllBase.getDownloadPath("", false);
            tcClientcode = new DAL.dalBritevanApi(CurrUserObj).getClientcode(tcClientcode);
            return new DAL.dalBritevanApi(CurrUserObj).getFinancialstatement(tcClientcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntireproduct, tcProductcode,path);

        }
        public string getContractDetails(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate)
        {
            tcClientcode = new DAL.dalBritevanApi(CurrUserObj).getClientcode(tcClientcode);

            // Single quotes are doubled so the code fits inside the quoted SQL literal below; a
            // null code stays null.
            string lcClientcode = tcClientcode == null ? null : tcClientcode.Replace("'", "''");
            // A row matches only for the current firm, SEBI_CONFIRM = 1, and a trade date between
            // the two dates inclusive, written as yyyy-MM-dd.
            DataTable dtClient = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT CLIENT_CODE FROM CLIENT_MASTER_DETAILS WHERE ifirmnumber=" + CurrUserObj.FirmNumber + " AND CLIENT_CODE='" + lcClientcode + "' AND SEBI_CONFIRM=1 AND TRADE_DATE BETWEEN '" + tdStartdate.ToString("yyyy-MM-dd") + "' AND '" + tdEnddate.ToString("yyyy-MM-dd") + "'", true);
            // When no matching row is found, the method throws "Invalid Client" instead of
            // returning an empty result.
            if (dtClient == null || dtClient.Rows.Count == 0) throw new Exception("Invalid Client");
            return new DAL.dalBritevanApi(CurrUserObj).DataTableToJsonObj(dtClient);
        }
        
        public string getGlobalCashfostatement(string tcClientcode, DateTime tdStartdate, DateTime tdEnddate)
        {
            string path = bllBase.getDownloadPath("", false);
            tcClientcode = new DAL.dalBritevanApi(CurrUserObj).getClientcode(tcClientcode);
            return new DAL.dalBritevanApi(CurrUserObj).getGlobalCashfostatement(tcClientcode, tdStartdate, tdEnddate,path);

        }

        /// <summary>
        /// The dt output holds the confirmed-client lookup with no date filter. The method returns
        /// the data layer's list whether or not dt has rows, so any check on dt is left to the
        /// caller.
        /// </summary>
        public List<string> BritevanDigtalContract(string ClientCode, DateTime TranDate, out DataTable dt)
        {
            ClientCode = new DAL.dalBritevanApi(CurrUserObj).getClientcode(ClientCode);
            string lcClientCode = ClientCode == null ? null : ClientCode.Replace("'", "''");
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT CLIENT_CODE FROM CLIENT_MASTER_DETAILS WHERE ifirmnumber=" + CurrUserObj.FirmNumber + " AND CLIENT_CODE='" + lcClientCode + "' AND SEBI_CONFIRM=1", true);
            return new DAL.dalBritevanApi(CurrUserObj).BritevanDigtalContract(ClientCode, TranDate);
        }
    }
}
