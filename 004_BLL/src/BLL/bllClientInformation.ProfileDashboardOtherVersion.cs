/*
 * Fetches client profile data from stored procedures and shapes it for callers. Each method builds
 * a set of SqlParameter objects and runs one procedure through SqlHelper. It then either returns
 * the raw DataSet or maps each DataTable row onto a model object, reading a column only when the
 * result set contains it. All calls except the commodity lookup use the trading connection, and
 * every call adds a fixed login-type parameter. The methods share no state and need no call order;
 * the Task-returning ones contain no await, so their database work runs synchronously on the
 * calling thread before the task is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace BLL
{
    public partial class bllClientInformation:BllDisposable
    {
        #region ""
        #region "GetClientProfileDashboardDetailNEW"
        public DataSet GetClientProfileDashboardDetailNEW(string strClientCode, string strMasterCompanyCode, int intBranchCode, string strINTERNALCODE, int nFinancialYear, Int16 pnPageType, string strCommMode, int nSearchValueFlag,
        string strSearchValue, string sClientListUsingBranch, int nCompanyCode, string strINTInternalCode, string pStrIdFlag, int nSearchByUCC, bool boolIsMaskMobile, bool boolIsMaskPAN, string dealerCode)
        {
            // A List rather than an array is built so the optional dealer parameter can be
            // appended before the call; every other parameter is always sent.
            List<SqlParameter> list = new List<SqlParameter>
            {
                new SqlParameter("@clientcode", strClientCode),
                new SqlParameter("@MasterCompanyCode", strMasterCompanyCode),
                new SqlParameter("@CompanyCode", intBranchCode),
                new SqlParameter("@INTERNALCODE", strINTERNALCODE),
                new SqlParameter("@nFinancialYear", nFinancialYear),
                new SqlParameter("@Pagetype", pnPageType),
                new SqlParameter("@Commmode", strCommMode),
                new SqlParameter("@SearchValueFlag", nSearchValueFlag),
                new SqlParameter("@SearchValue", strSearchValue),
                new SqlParameter("@ClientListUsingBranch", sClientListUsingBranch),
                new SqlParameter("@cCompanyCode", nCompanyCode),
                new SqlParameter("@cINTInternalCode", strINTInternalCode),
                new SqlParameter("@cFlag", pStrIdFlag),
                new SqlParameter("@nSearchByUCC", nSearchByUCC),
                new SqlParameter("@BoolIsMaskMobile", boolIsMaskMobile),
                new SqlParameter("@BoolIsMaskPAN", boolIsMaskPAN),
                new SqlParameter("@ClLoginType", "AN")
            };
            // @CompglCode is sent only when a dealer code is given, so an empty or null dealerCode
            // leaves the parameter off and the procedure uses its own default.
            if (!string.IsNullOrEmpty(dealerCode))
            {
                list.Add(new SqlParameter("@CompglCode", dealerCode));
            }
            // Runs on the trading connection. The parameter list is turned into an array only
            // after the optional dealer parameter has been added.
            return SqlHelper.ExecuteDataset(BLLConnectionString.TradingConnectionString, CommandType.StoredProcedure, "Trading_SP_GetClientProfileDashboardDetailNEW__V_5", list.ToArray());
        }
        #endregion
        #region "GetClientGuardianInformation"
        /// <summary>
        /// Returns one ClientguardianSC per row from the guardian procedure. An empty result gives
        /// an empty list, not null.
        /// </summary>
        public async Task<List<Model.ClientguardianSC>> GetClientGuardianInformation(string pClientCode, string pLoginId, int pCompanyCode, bool pBoolIsMaskMobile, bool pBoolIsMaskPAN)
        {
            // The catch only rethrows with a bare throw, so callers receive the original exception
            // with its stack trace; nothing is logged or converted here.
            try
            {
                // The two mask flags are passed to the procedure and also used in the mapping
                // below. When a flag is set, Maskedguardianmobile goes through MaskMobileNumber(…,
                // 1, 2) and Maskedguardianpan through MaskPANNumber(…, 2, 3); the plain
                // cGuardianmob and cguardianpan fields always carry the raw values. nUidverified
                // becomes true for any non-zero value. Dtguardiandob and cRelationshipid are read
                // through BLLConverter helpers instead of the Columns.Contains check used for the
                // other fields.
                var param1 = new SqlParameter[] {
                    new SqlParameter("@cClientcode", pClientCode),
                    new SqlParameter("@CLoginID", pLoginId),
                    new SqlParameter("@nCompanyCode", pCompanyCode),
                    new SqlParameter("@BoolIsMaskMobile", pBoolIsMaskMobile),
                    new SqlParameter("@BoolIsMaskPAN", pBoolIsMaskPAN),
                    new SqlParameter("@ClLoginType", "AN")
                };

                // GetDataTable runs synchronously, so the method finishes its database work before
                // returning the task.
                var dtResult = SqlHelper.GetDataTable(
                    BLLConnectionString.TradingConnectionString,
                    CommandType.StoredProcedure,
                    "Trading_SP_GetTradingGuardian__V_5",
                    param1);

                // Every field checks Columns.Contains first, so a column missing from the result
                // set gives "" or 0 instead of throwing an ArgumentException from the row indexer.
                return dtResult.AsEnumerable().Select(row => new Model.ClientguardianSC
                {
                    cfirmnumber = dtResult.Columns.Contains("CFIRMNUMBER") ? bllBase.String(row["CFIRMNUMBER"], true) ?? "" : "",
                    nfinancialyear = dtResult.Columns.Contains("nfinancialyear") ? bllBase.Int32(row["nfinancialyear"]) : 0,
                    cinternalcode = dtResult.Columns.Contains("cinternalcode") ? bllBase.String(row["cinternalcode"], true) ?? "" : "",
                    cclientcode = dtResult.Columns.Contains("cclientcode") ? bllBase.String(row["cclientcode"], true) ?? "" : "",
                    cGuardianname = dtResult.Columns.Contains("cGuardianname") ? bllBase.String(row["cGuardianname"], true) ?? "" : "",
                    Cguardianaddress1 = dtResult.Columns.Contains("cguardianaddress1") ? bllBase.String(row["cguardianaddress1"], true) ?? "" : "",
                    Cguardianaddress2 = dtResult.Columns.Contains("cguardianaddress2") ? bllBase.String(row["cguardianaddress2"], true) ?? "" : "",
                    Cguardianaddress3 = dtResult.Columns.Contains("cguardianaddress3") ? bllBase.String(row["cguardianaddress3"], true) ?? "" : "",
                    cguardianpincode = dtResult.Columns.Contains("cguardianpincode") ? bllBase.String(row["cguardianpincode"], true) ?? "" : "",
                    Cguardiancountry = dtResult.Columns.Contains("cguardiancountry") ? bllBase.String(row["cguardiancountry"], true) ?? "" : "",
                    Cguardianstate = dtResult.Columns.Contains("cguardianstate") ? bllBase.String(row["cguardianstate"], true) ?? "" : "",
                    Cguardiancountrycode = dtResult.Columns.Contains("cguardiancountrycode") ? bllBase.String(row["cguardiancountrycode"], true) ?? "" : "",
                    Cguardianstatecode = dtResult.Columns.Contains("cguardianstatecode") ? bllBase.String(row["cguardianstatecode"], true) ?? "" : "",
                    Cguardiancity = dtResult.Columns.Contains("cguardiancity") ? bllBase.String(row["cguardiancity"], true) ?? "" : "",
                    nISDnumber = dtResult.Columns.Contains("nISDnumber") ? bllBase.Int32(row["nISDnumber"]) : 0,
                    Maskedguardianmobile = dtResult.Columns.Contains("cGuardianmob") ?
                        (pBoolIsMaskMobile ?
                            (bllBase.MaskMobileNumber(bllBase.String(row["cGuardianmob"], true), 1, 2) ?? "") :
                            bllBase.String(row["cGuardianmob"], true)) : "",
                    cGuardianmob = dtResult.Columns.Contains("cGuardianmob") ? bllBase.String(row["cGuardianmob"], true) ?? "" : "",
                    cguardianEmailid = dtResult.Columns.Contains("cguardianEmailid") ? bllBase.String(row["cguardianEmailid"], true) ?? "" : "",
                    Cguardianrelationship = dtResult.Columns.Contains("cguardianrelationship") ? bllBase.String(row["cguardianrelationship"], true) ?? "" : "",
                    Dtguardiandob = BLLConverter.GetDateTime(row, "dtguardiandob"),
                    Maskedguardianpan = dtResult.Columns.Contains("cguardianpan") ?
                        (pBoolIsMaskPAN ?
                            (bllBase.MaskPANNumber(bllBase.String(row["cguardianpan"], true), 2, 3) ?? "") :
                            bllBase.String(row["cguardianpan"], true)) : "",
                    cguardianpan = dtResult.Columns.Contains("cguardianpan") ? bllBase.String(row["cguardianpan"], true) ?? "" : "",
                    cStatus = dtResult.Columns.Contains("cStatus") ? bllBase.String(row["cStatus"], true) ?? "" : "",
                    cReason = dtResult.Columns.Contains("cReason") ? bllBase.String(row["cReason"], true) ?? "" : "",
                    MaskedUID = dtResult.Columns.Contains("MaskedUid") ? bllBase.String(row["MaskedUid"], true) ?? "" : "",
                    Uidaadhar = dtResult.Columns.Contains("MaskedUid") ? bllBase.Int64(row["MaskedUid"]) : 0,
                    nUidverified = dtResult.Columns.Contains("nUidverified") ? bllBase.Int32(row["nUidverified"]) != 0 : false,
                    Cguardianfaxno = dtResult.Columns.Contains("Cguardianfaxno") ? bllBase.String(row["Cguardianfaxno"], true) ?? "" : "",
                    cRelationshipid = BLLConverter.GetString(row, "cRelationshipid")
                }).ToList();
            }
            catch (Exception ex) { throw; }
        }
        #endregion

        #region "CommodityItems_List"
        /// <summary>
        /// Lists commodity items for the given exchange and segment from the core database.
        /// </summary>
        public async Task<List<Model.CommodityitemsSC>> CommodityItems_ListAsync(int pnFlag, string pstrCompanyCode, string pstrexchange, string pstrSegment)
        {
            // Errors from parameter building, the query or the row mapping all pass through this
            // outer catch, which rethrows them unchanged.
            try
            {
                // Here the login type goes out as @CLoginType, spelled differently from the
                // @ClLoginType used by the trading procedures.
                var param1 = new SqlParameter[] {
                    new SqlParameter("@flag", pnFlag),
                    new SqlParameter("@ccompanycode", pstrCompanyCode),
                    new SqlParameter("@cexchange", pstrexchange),
                    new SqlParameter("@csegment", pstrSegment),
                    new SqlParameter("@CLoginType", "AN")
                };

                // Declared outside the inner try so that the mapping after it can use the table
                // the query returned.
                DataTable dtResult;
                // This inner try wraps only the query; its catch rethrows, so any failure still
                // reaches the caller as the original exception.
                try
                {
                    // Uses CoreDBConnectionString, not the trading connection used by the other
                    // methods in this class.
                    dtResult = SqlHelper.GetDataTable(BLLConnectionString.CoreDBConnectionString, CommandType.StoredProcedure, "CORE_SP_SUBSCRIPTION_GETCOMMODITYITEMS__V_3", param1);
                }
                catch (Exception ex)
                {
                    // The exception is rethrown straight after this assignment, so the empty table
                    // never reaches the mapping below.
                    dtResult = new DataTable();
                    throw;
                }

                // Each row becomes one CommodityitemsSC, with the cMode column placed in Str1; an
                // absent column or a null value gives an empty string. For example, a result with
                // only cCommitem and cFlag yields items whose cExchangecode and Str1 are both "".
                return dtResult.AsEnumerable().Select(row => new Model.CommodityitemsSC
                {
                    cCommitem = dtResult.Columns.Contains("cCommitem") ? bllBase.String(row["cCommitem"], true) ?? "" : "",
                    cFlag = dtResult.Columns.Contains("cFlag") ? bllBase.String(row["cFlag"], true) ?? "" : "",
                    cExchangecode = dtResult.Columns.Contains("cExchangecode") ? bllBase.String(row["cExchangecode"], true) ?? "" : "",
                    Str1 = dtResult.Columns.Contains("cMode") ? bllBase.String(row["cMode"], true) ?? "" : "",
                }).ToList();
            }
            catch (Exception ex) { throw; }
        }
        #endregion

        #region "GetClientLD"
        public async Task<List<Model.ChargeLabelPair>> GetClientLDAsync(string pstrclientCode, string pstrexchange, string pstrSegment)
        {
            // Any exception is rethrown unchanged by the catch below.
            try
            {
                // The client code is bound to the procedure's @cUCC parameter.
                var param1 = new SqlParameter[] {
                    new SqlParameter("@cUCC", pstrclientCode),
                    new SqlParameter("@cCompanycode", pstrexchange),
                    new SqlParameter("@cExchange", pstrSegment),
                    new SqlParameter("@ClLoginType", "AN")
                };

                // Runs synchronously, so the returned task completes only after the table has been
                // read.
                var dtResult = SqlHelper.GetDataTable(
                    BLLConnectionString.TradingConnectionString,
                    CommandType.StoredProcedure,
                    "Trading_SP_LD_MASTER__V_3",
                    param1);

                // Both Str1 and Str2 are taken from the Str1 column. Unlike the other mappers
                // here, no ?? "" fallback is applied, so each field gets whatever bllBase.String
                // returns for the cell.
                return dtResult.AsEnumerable().Select(row => new Model.ChargeLabelPair
                {
                    Str1 = dtResult.Columns.Contains("Str1") ? bllBase.String(row["Str1"], true) : "",
                    Str2 = dtResult.Columns.Contains("Str1") ? bllBase.String(row["Str1"], true) : "",
                }).ToList();
            }
            catch (Exception ex) { throw; }
        }
        #endregion
        #region "GetAgreementReschedulingDetail"
        /// <summary>
        /// Maps agreement rescheduling rows onto CLDetMasterSC. Parameters bind by name, so the
        /// array order does not matter to the procedure.
        /// </summary>
        public async Task<List<Model.CLDetMasterSC>> GetAgreementReschedulingDetail(string pstrclientCode, string pstrexchange, string pstrSegment, string pProduct, string pSubProduct, string pLoginId)
        {
            // As in the other lookups, the catch rethrows the original exception, so a failed
            // query or mapping reaches the caller unchanged.
            try
            {
                // The exchange argument goes to @cCompanyCode and the segment argument to
                // @cExchange, the same pairing GetClientLDAsync uses. The login id is sent
                // alongside the client's UCC.
                var param1 = new SqlParameter[] {
                    new SqlParameter("@cLoginId", pLoginId),
                    new SqlParameter("@cUCC", pstrclientCode),
                    new SqlParameter("@cCompanyCode", pstrexchange),
                    new SqlParameter("@cExchange", pstrSegment),
                    new SqlParameter("@cProduct", pProduct),
                    new SqlParameter("@cSubProduct", pSubProduct),
                    new SqlParameter("@ClLoginType", "AN")
                };

                // Runs on the trading connection and blocks until the table is filled.
                var dtResult = SqlHelper.GetDataTable(
                    BLLConnectionString.TradingConnectionString,
                    CommandType.StoredProcedure,
                    "Trading_SP_AGREEMENTLDRESCHEDULE__V_3",
                    param1);

                // Result columns fill generic string slots in a fixed order: RESULT_TYPE in Str1,
                // Announcement in Str2, RESULT_DATE in Str3 (as text, not a DateTime), cAgreement
                // in Str4 and cSubAgreement in Str5. A missing column or a null cell becomes "",
                // so callers can't tell an absent column from a blank value.
                return dtResult.AsEnumerable().Select(row => new Model.CLDetMasterSC
                {
                    Str1 = dtResult.Columns.Contains("RESULT_TYPE") ? bllBase.String(row["RESULT_TYPE"], true) ?? "" : "",
                    Str2 = dtResult.Columns.Contains("Announcement") ? bllBase.String(row["Announcement"], true) ?? "" : "",
                    Str3 = dtResult.Columns.Contains("RESULT_DATE") ? bllBase.String(row["RESULT_DATE"], true) ?? "" : "",
                    Str4 = dtResult.Columns.Contains("cAgreement") ? bllBase.String(row["cAgreement"], true) ?? "" : "",
                    Str5 = dtResult.Columns.Contains("cSubAgreement") ? bllBase.String(row["cSubAgreement"], true) ?? "" : "",
                }).ToList();
            }
            catch (Exception ex) { throw; }
        }
        #endregion


        #endregion
    }
}
