/*
 * Maps bank reconciliation summary rows from a DataTable into model objects, and obtains an access
 * token for the NSDL or CDSL provider through a two-stage exchange. getSegAlocToken first calls an
 * authorization URL, chosen by provider and the CalledFrom flag, through
 * bllBeneficiaryHolding.CallSegAllocUrl, and requires that reply to contain access_token. It may
 * then replace that reply with a second sign-on call whose credentials come from configuration.
 * The final reply is parsed into a DataTable, and the token, a shortened lifetime in seconds and
 * the moment it was read go back to the caller. Other providers skip both token requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;



using Model;
using DAL;
using iTextSharp.text;
using iTextSharp.text.pdf;

using System.Web.UI.WebControls;
using System.ServiceModel;
using System.Web.Script.Serialization;
using System.Security.Policy;
using Newtonsoft.Json.Linq;
using System.Net.Mail;
using System.Text;
using DocumentFormat.OpenXml.Presentation;
using System.Runtime.Remoting.Contexts;

using System.Reflection.Emit;
using Microsoft.VisualBasic.ApplicationServices;
using System.Net.Security;
using System.Runtime.CompilerServices;
using static BLL.bllPOAPayin;
using AldeRia.BLL;

namespace BLL
{
    public partial class  bllBankRecoSummary : BllDisposable
        {

        #region "Utilities Method"

        /// <summary>
        /// Builds one BankrecoSummarySC per row by column name, so every listed column must exist
        /// or the indexer throws; an empty table gives an empty list. A DBNull cell becomes an
        /// empty string, which is kept for text fields but makes Convert throw FormatException for
        /// crDate and CrAmount. Only chequeDate maps a blank value to default(DateTime).
        /// </summary>
        private List<Model.BankrecoSummarySC> ToSummaryList(DataTable dt)
        {
            List<Model.BankrecoSummarySC> lst = null;
            lst = dt.Rows
                          .Cast<DataRow>()
                          .Select(row => new Model.BankrecoSummarySC
                          {

                              Flag = row["Flag"].ToString(),
                              CrDate = Convert.ToDateTime(row["crDate"].ToString()),
                              CrNo = row["CrNo"].ToString(),
                              CrAmount = Convert.ToDecimal(row["CrAmount"].ToString()),
                              BankNameCr = row["bankNameCr"].ToString(),
                              BankAccountNoCr = row["bankAccountNoCr"].ToString(),
                              BankAccountCategoryCr = row["bankAccountCategoryCr"].ToString(),
                              CrCorpAcct = row["crCorpAcct"].ToString(),
                              CrTrxRefNo = row["crTrxRefNo"].ToString(),
                              CrTrxDate = row["crTrxDate"].ToString(),
                              CrTrxSerialNo = row["crTrxSerialNo"].ToString(),
                              CrNarration = row["crNarration"].ToString(),
                              State = row["state"].ToString(),
                              Status = row["Status"].ToString(),
                              CreditHelpBy = row["creditHelpBy"].ToString(),
                              ManualTrx = row["manualTrx"].ToString(),
                              PresentationCycle = row["presentationCycle"].ToString(),
                              PaymentLocation = row["paymentLocation"].ToString(),
                              IntermediaryBankName = row["intermediaryBankName"].ToString(),
                              IntermediaryBankNameCr = row["intermediaryBankNameCr"].ToString(),
                              IntermediaryBankAccountNoCr = row["intermediaryBankAccountNoCr"].ToString(),
                              IntermediaryAccountCategoryCr = row["intermediaryAccountCategoryCr"].ToString(),
                              IntermediaryCorpAccountCr = row["intermediaryCorpAccountCr"].ToString(),
                              InstrumentType = row["instrumentType"].ToString(),
                              InstrumentNo = row["instrumentNo"].ToString(),
                              ChequeDate = string.IsNullOrWhiteSpace(row["chequeDate"].ToString()) ? default(DateTime) : Convert.ToDateTime(row["chequeDate"].ToString()),
                              ChequeOwnerName = row["chequeOwnerName"].ToString(),
                              DepositorLocation = row["depositorLocation"].ToString(),
                              CommunicationMode = row["communicationMode"].ToString(),
                              ClearingLocation = row["clearingLocation"].ToString(),
                              BankBranchNameCr = row["bankBranchNameCr"].ToString(),
                              BankAddressCr = row["bankAddressCr"].ToString(),
                              BankBranchMicrCodeCr = row["bankBranchMicrCodeCr"].ToString(),
                              BankAcctIfscCodeCr = row["bankAcctIfscCodeCr"].ToString(),
                              DrNoAllocated = row["DrNoAllocated"].ToString(),
                              BankAccountNoDr = row["bankAccountNoDr"].ToString(),
                              DrTrxRefNo = row["drTrxRefNo"].ToString(),
                              DrTrxDate = row["drTrxDate"].ToString(),
                              DrTrxSerialNo = row["drTrxSerialNo"].ToString(),
                              DrNarration = row["drNarration"].ToString(),
                              BankNameDr = row["bankNameDr"].ToString(),
                              BankAccountTypeCr = row["bankAccountTypeCr"].ToString(),

                          }).ToList();
            return lst;

        }

        /// <summary>
        /// Returns the token, or an empty string when the parsed reply has no rows. TimeLimit stays
        /// 0 unless an expires_in value is read, and StartTime is the call's start unless a reply
        /// was parsed.
        /// </summary>
        public string getSegAlocToken(Model.ModBankSumParamSC _ModParam, out int TimeLimit, out DateTime StartTime)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes("<client-key>");
            string nseservice1 = bllBase.WebConfigVal(this.CurrUserObj, "NseService1");
            // The request id is today's date as ddMMyyyy followed by a random number from 1 to
            // 99999, UTF-8 encoded and then Base64 encoded.
            string reqid = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToString("ddMMyyyy") + new Random().Next(1, 100000).ToString()));
            string strBseQueryResult = string.Empty;
            // Out parameters get defaults here, so paths that parse no token still return with
            // values set.
            TimeLimit = 0;
            StartTime = System.DateTime.Now;
            try
            {
                if (_ModParam.ExchProvider == "NSDL" || _ModParam.ExchProvider == "CDSL")
                {
                    string nseAuthUrl = nseservice1 + "/v1/api/auth";
                    // CDSL takes its base URL from a separate setting and uses the /account/token
                    // path.
                    if (_ModParam.ExchProvider == "CDSL")
                        nseAuthUrl = bllBase.WebConfigVal(this.CurrUserObj, "CdslServiceUrl") + "/account/token";
                    // CalledFrom "N" overrides both provider URLs; the path differs when the
                    // NseService1 base URL contains "neostage", ignoring case.
                    if (_ModParam.CalledFrom == "N")
                    {
                        nseAuthUrl = nseservice1 + (nseservice1.ToLower().Contains("neostage") ? "/authorization/api/v1/merchant-auth-n" : "/authorization/api/v1/merchant-auth");
                    }
                    // Result blocks on the asynchronous call, and a failure surfaces as an
                    // AggregateException, which the catch below unwraps.
                    strBseQueryResult = new bllBeneficiaryHolding(this.CurrUserObj).CallSegAllocUrl(plainTextBytes, "<client-key>", nseAuthUrl, "",
                                                           "GenToken", reqid, _ModParam).Result;
                }
            }
            catch (AggregateException aggexcep)
            {
                string strmsg = string.Empty;
                // Every inner exception adds its message and stack trace, and the combined text is
                // thrown as one plain Exception; other exception types pass through unchanged.
                foreach (Exception e in aggexcep.InnerExceptions)
                    strmsg = strmsg + e.Message + "\n" + e.StackTrace;

                throw new Exception(strmsg);
            }

            // Only whether the reply was empty is logged, not its content.
            bllBase.WriteLog("bllBankRecoSummary" + DateTime.Today.ToString("dd-MM-yy"), _ModParam.ExchProvider + "-getSegAlocToken-" + (string.IsNullOrEmpty(strBseQueryResult) ? "empty response" : "response received"), "TraceLog", true, true);

            // For either provider, a first-stage reply lacking the access_token text stops the
            // method here, with the reply placed in the exception message.
            if ((_ModParam.ExchProvider == "NSDL" || _ModParam.ExchProvider == "CDSL") && strBseQueryResult.Contains("access_token") == false) { throw new Exception("Failed NSEToken: " + strBseQueryResult); }

            string Accesstoken = string.Empty;

            if (_ModParam.ExchProvider == "CDSL")
            {
                // CDSL second stage: the credential string is built from three configuration
                // values, converted to ASCII bytes and sent to the CdslAplUrl sign-on endpoint.
                string NseEauthKey = "<CredentialPrefix>" + bllBase.WebConfigVal(this.CurrUserObj, "NseEauthKey") + ":" + bllBase.WebConfigVal(this.CurrUserObj, "NseEncryptionKey") + "<CredentialSeparator>" + bllBase.WebConfigVal(this.CurrUserObj, "<CdslCredentialKey>") + "<CredentialSuffix>";
                byte[] Bytes = System.Text.Encoding.ASCII.GetBytes(NseEauthKey);
                string ServiceUrl = bllBase.WebConfigVal(this.CurrUserObj, "CdslAplUrl") + "/signon";

                // When NseEauthKey is blank the call is skipped and the first-stage reply is
                // parsed instead.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrUserObj, "NseEauthKey")))
                    strBseQueryResult = new bllBeneficiaryHolding(this.CurrUserObj).getNSEHoldStatApi(Bytes, ServiceUrl, "", "CDSLSession", "", "");
                bllBase.WriteLog("bllBankRecoSummary" + DateTime.Today.ToString("dd-MM-yy"), "CDSL-getSegAlocToken-2-" + (string.IsNullOrEmpty(strBseQueryResult) ? "empty response" : "response received"), "TraceLog", true, true);
            }
            if (_ModParam.ExchProvider == "NSDL")
            {
                // NSDL second stage follows the same pattern, using the client code and client
                // secret settings and the NseClientUrl OAuth token endpoint.
                string NseEauthKey = "<CredentialPrefix>" + bllBase.WebConfigVal(this.CurrUserObj, "NseClientCode") + ":" + bllBase.WebConfigVal(this.CurrUserObj, "NseClientSecret") + "<CredentialSeparator>" + bllBase.WebConfigVal(this.CurrUserObj, "<NsdlCredentialKey>") + "<CredentialSuffix>";
                byte[] Bytes = System.Text.Encoding.ASCII.GetBytes(NseEauthKey);
                string ServiceUrl = bllBase.WebConfigVal(this.CurrUserObj, "NseClientUrl") + "/oauth/v1/token";

                // A blank NseClientCode skips the call, leaving the first-stage reply in place.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(this.CurrUserObj, "NseClientCode")))
                    strBseQueryResult = new bllBeneficiaryHolding(this.CurrUserObj).getNSEHoldStatApi(Bytes, ServiceUrl, "", "ClientSession", "", "");
                bllBase.WriteLog("bllBankRecoSummary" + DateTime.Today.ToString("dd-MM-yy"), "NSDL-getSegAlocToken-2-" + (string.IsNullOrEmpty(strBseQueryResult) ? "empty response" : "response received"), "TraceLog", true, true);
            }

            string AccessId = string.Empty;

            // The JSON reply, from whichever stage ran last, is turned into a table, and only its
            // first row is read.
            DataTable DtGenToken = new bllPOAPayin(this.CurrUserObj).JsonStringToDataTable(strBseQueryResult);

            if (DtGenToken != null && DtGenToken.Rows.Count > 0)
            {
                // A CDSL reply with a UserSession column supplies the token and leaves TimeLimit
                // at 0; any other reply must have access_token and expires_in columns or the
                // indexer throws.
                if (_ModParam.ExchProvider == "CDSL" && DtGenToken.Columns.Contains("UserSession") == true)
                    AccessId = DtGenToken.Rows[0]["UserSession"].ToString();
                else
                {
                    AccessId = DtGenToken.Rows[0]["access_token"].ToString();
                    // 180 seconds are taken off the stated lifetime, so expires_in 3600 gives a
                    // TimeLimit of 3420; a lifetime under 180 gives a negative value.
                    TimeLimit = Convert.ToInt32(DtGenToken.Rows[0]["expires_in"]) - 180;
                }
                // StartTime is reset after parsing, so it marks when the token was obtained, not
                // when the method began.
                StartTime = DateTime.Now;
            }

            // The log records only whether a token was found, never the token itself.
            bllBase.WriteLog("bllBankRecoSummary" + DateTime.Today.ToString("dd-MM-yy"), "getSegAlocToken " + (string.IsNullOrEmpty(AccessId) ? "no token" : "token received"), "TraceLog", true, true);

            return AccessId;
        }

	   #endregion
    }
}
