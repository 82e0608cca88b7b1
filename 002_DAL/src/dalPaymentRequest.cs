using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// The payment request: the requests of the day for the filters given (or of one client), the
    /// SCSI pay process rows, the client look-up, the firm's and the client's banks, and the saves,
    /// updates and deletions of requests, the saves handed the XML file the business layer writes
    /// in the download folder. Lists of keys go in as one comma-separated text. The interest master
    /// file's lines go in as one text, a line each.
    /// </summary>
    public class dalPaymentRequest : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public dalPaymentRequest(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public DataTable GetSCSIPayProcessDetails()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_SCSIPAYPROCESSDETAILS", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public DataTable Paymentrequest(string tcFirmselection, string tcFinancialyear, string tcCodeSelection, DateTime tdDate1,
            DateTime tdDate2, DateTime tdDate4, string tcPaycategory, string tcProducts, int tnBranch, string tcBranch, string tcNBFC,
            int tnIntraday, int tnIncludeMargin, int tnIgnoreSubBroker, int tnClearBal)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_PAYMENTREQUEST",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFIRMSELECTION", tcFirmselection, "ICFINANCIALYEAR", tcFinancialyear,
                "ICCODESELECTION", tcCodeSelection, "IDDATE1", tdDate1, "IDDATE2", tdDate2, "IDDATE4", tdDate4,
                "ICPAYCATEGORY", tcPaycategory, "ICPRODUCTS", tcProducts, "INBRANCH", tnBranch, "ICBRANCH", tcBranch, "ICNBFC", tcNBFC,
                "ININTRADAY", tnIntraday, "ININCLUDEMARGIN", tnIncludeMargin, "INIGNORESUBBROKER", tnIgnoreSubBroker, "INCLEARBAL", tnClearBal);
        }

        /// <summary>One client's request amounts.</summary>
        public DataTable Paymentrequest(string tcClientCode, int tnIntraday, int tnIncludeMarginAc, int tnClearbalance)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTPAYMENTREQUEST",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientCode, "ININTRADAY", tnIntraday,
                "ININCLUDEMARGINAC", tnIncludeMarginAc, "INCLEARBALANCE", tnClearbalance);
        }

        public DataTable GetPaymentClientlist(string tcMainstring)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_PAYMENTCLIENTLIST", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICMAINSTRING", tcMainstring);
        }

        public string Pay_Save(string tcXmlFile, int tnProductCode, string tcEntryDoneAt, string tcOptionCalled)
        {
            return dalProcedure.Execute(moDatabase, "USP_SAVE_PAYMENTREQUEST",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcXmlFile, "INPRODUCTCODE", tnProductCode,
                "ICENTRYDONEAT", tcEntryDoneAt, "ICOPTIONCALLED", tcOptionCalled, "ICUSER", CurrUserObj.UserName);
        }

        public string Pay_Update(string tcXmlFile)
        {
            return dalProcedure.Execute(moDatabase, "USP_UPDATE_PAYMENTREQUEST",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLFILE", tcXmlFile, "ICUSER", CurrUserObj.UserName);
        }

        /// <summary>The client's last request: every value of the first row that comes back, as numbers.</summary>
        public List<double> LastReqAmountToken(string tcClientCode)
        {
            DataTable dt = dalProcedure.Table(moDatabase, "USP_GET_LASTREQAMOUNTTOKEN",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientCode);
            List<double> lstResult = new List<double>();
            if (dt.Rows.Count > 0)
                foreach (object loValue in dt.Rows[0].ItemArray)
                    lstResult.Add(loValue == DBNull.Value ? 0d : Convert.ToDouble(loValue));
            return lstResult;
        }

        public DataTable FirmBankDetails()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_FIRMBANKDETAILS", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public DataTable ClientBankDetails(string tcClientCode)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTBANKDETAILS", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientCode);
        }

        public DataTable GetClientName(string tcClientCode)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTNAME", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientCode);
        }

        /// <summary>The interest master file's rows (client type, valid from, valid to, rate) as the procedure takes them in.</summary>
        public DataTable getInteresetMaster(string[] tcLines)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_INTERESTMASTER", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICLINES", string.Join(Environment.NewLine, tcLines), "ICUSER", CurrUserObj.UserName);
        }

        public string deleteBankstatment(string[] tcBankcodes, long[] tcEntrynumbers)
        {
            return dalProcedure.Execute(moDatabase, "USP_DELETE_BANKSTATEMENT",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICBANKCODES", string.Join(",", tcBankcodes),
                "ICENTRYNUMBERS", string.Join(",", tcEntrynumbers), "ICUSER", CurrUserObj.UserName);
        }

        public string deletepayreq(string[] tcOowncodes, string[] tcRequestdates, string[] tcTokens, string tcFirm, bool tlProcessreq)
        {
            return dalProcedure.Execute(moDatabase, "USP_DELETE_PAYMENTREQUEST",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOOWNCODES", string.Join(",", tcOowncodes),
                "ICREQUESTDATES", string.Join(",", tcRequestdates), "ICTOKENS", string.Join(",", tcTokens),
                "ICFIRM", tcFirm, "INPROCESSREQ", tlProcessreq, "ICUSER", CurrUserObj.UserName);
        }
    }
}
