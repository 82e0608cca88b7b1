/*
 * Reads and writes exchange-wise setup parameters for the current user. The read path loads the
 * exchange list and falls back to its first exchange and operation when the caller gives neither.
 * It then fetches that exchange's setup rows, maps both DataTables to typed lists and packs the
 * two lists into one clsZipFile through the Compressor helpers. The write path forwards every
 * setting to the data layer in one call and turns an error string in its reply into an exception.
 * Both paths build their data-access objects from the user object given to the constructor.
 */
using System;
using System.Collections.Generic;
using Model;
using DAL;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Holds no state apart from the user object. Each call builds fresh data-access objects, so
    /// one instance can serve repeated reads and writes for the same user.
    /// </summary>
    public class bllExcWiseSetupParam : BllDisposable
    {
        /// <summary>
        /// The user passed here goes to every data-access constructor and also supplies the
        /// financial year on save. Nothing here checks it for null, and SetExcWiseSetupParam
        /// dereferences it to read FinancialYear.
        /// </summary>
        public bllExcWiseSetupParam(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region [Properties]
        /// <summary>
        /// Private in both get and set, so only this class reads it and it is assigned once, in the
        /// constructor.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion

        /// <summary>
        /// Returns the exchange list and the setup rows for one exchange/operation pair in a single
        /// packed object, so the caller gets the choices and the current values together. Passing
        /// empty strings for both arguments selects the first exchange row as the default.
        /// </summary>
        public clsZipFile GetExcWiseSetupParam(string ExchangeCode, string Opeartion)
        {
            // The exchange list is loaded on every call, even when codes are given, because it
            // goes into the returned package as well as supplying the default. The arguments 0 and
            // 2 are passed through as they stand, and only the first table of the result is used.
            DataSet Res = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
            List<getExchangemaster> LiExchanceDetails = FromDataTable_getExchangemaster(Res.Tables[0]);
            // Defaulting needs both values empty. With ExchangeCode "" and Opeartion "", the pair
            // becomes row 0's CODE and OPERATION. If only one is empty, or either is null, both go
            // to the query as given. The non-short-circuit & evaluates both comparisons but gives
            // the same result as && here.
            if (ExchangeCode == "" & Opeartion == "")
            {
                // On this path at least one exchange row is required. An empty list makes this
                // index throw ArgumentOutOfRangeException before the setup query runs.
                ExchangeCode = LiExchanceDetails[0].CODE;
                Opeartion = LiExchanceDetails[0].OPERATION;
            }
            // The query runs with the resolved pair, so on the defaulted path the setup rows
            // belong to the first listed exchange.
            DataSet dtExcWiseSetupParam = new dalExcWiseSetupParam(CurrUserObj).GetExcWiseSetupParam(ExchangeCode,Opeartion);
            // Only the first table of the setup result is mapped, and any further tables are
            // ignored.
            List<GetExcWiseSetupParam> lstExcWiseSetupParam = FromDataTable_GetExcWiseSetupParam(dtExcWiseSetupParam.Tables[0]);

            var Final = new List<ListContainer>();
            // The exchange list goes in first and the setup list second. Each is passed through
            // Compressor.ExeByte before Compressor.AddCollection combines them into the container
            // list, so a reader of the package must expect this order.
            Final = Compressor.AddCollection(
                        Compressor.ExeByte<List<getExchangemaster>>(LiExchanceDetails, ""),
                       Compressor.ExeByte<List<GetExcWiseSetupParam>>(lstExcWiseSetupParam, ""));
                // The combined container list goes to Compressor.Execute with the flag and string
                // arguments shown, and the clsZipFile it produces is returned as is.
                return Compressor.Execute<List<ListContainer>>(Final, true, false, "");
        }
        /// <summary>
        /// Turns each setup DataRow into one GetExcWiseSetupParam, reading every column by its
        /// ColumnNames.ExcWiseSetupParam constant. Text columns go through bllBase.String, amounts
        /// through bllBase.Double, and counts or ids through bllBase.Int32. A table with no rows
        /// yields an empty list, not null.
        /// </summary>
        List<GetExcWiseSetupParam> FromDataTable_GetExcWiseSetupParam(DataTable dt)
        {
            // This stays null only until the projection completes. There is no catch, so an
            // exception leaves the method before the return, and a caller never receives null from
            // here.
            List<GetExcWiseSetupParam> bllObjects = null;
            try
            {
                // The DataRow indexer throws ArgumentException when a named column is missing from
                // the table, so any column added here must also come back from the setup query.
                // ToList runs the projection immediately, so mapping errors surface inside this
                // method rather than later, when the list is enumerated.
                bllObjects = dt.Rows.Cast<DataRow>().Select(dr => new GetExcWiseSetupParam
                {
                    CExchangeCode = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CEXCHANGECODE], true),
                    COperation = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.COPERATION], true),
                    CReinitializedContracton = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CREINITIALIZEDCONTRACTON], true),
                    CReinitializedBill = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CREINITIALIZEDBILL], true),
                    CMainMember = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CMAINMEMBER], true),
                    CMembershipCode = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CMEMBERSHIPCODE], true),
                    CAuthorizedSignatory1 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTHORIZEDSIGNATORY1], true),
                    CAuthorizedSignatory2 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTHORIZEDSIGNATORY2], true),
                    CSebiRegistrationNumber = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSEBIREGISTRATIONNUMBER], true),
                    NServiceTax = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NSERVICETAX]),
                    NDeliveryTurnoverTax = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NDELIVERYTURNOVERTAX]),
                    NJobbingTurnoverTax = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NJOBBINGTURNOVERTAX]),
                    NOtherCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NOTHERCHARGES]),
                    CStampOn = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTAMPON], true),
                    NJobStampCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NJOBSTAMPCHARGES]),
                    CCarryForwardTaxes = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CARRYFORWARDTAXES], true),
                    CServiceTaxHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSERVICETAXHEADER], true),
                    CTurnoverJobTaxHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTURNOVERJOBTAXHEADER], true),
                    CTurnoverDelTaxHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTURNOVERDELTAXHEADER], true),
                    COtherHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.COTHERHEADER], true),
                    CStampHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTAMPHEADER], true),
                    CNsdlClientId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CNSDLCLIENTID], true),
                    CRoundOffTax = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.cRoundOffTax], true),
                    CFaYear = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CFAYEAR], true),
                    CFuturesClearingCode = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CFUTURESCLEARINGCODE], true),
                    CBadlaOnRealized = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CBADLAONREALIZED_CBLANK_CFIFO_CLIFO], true),
                    CNsdlDCcode = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CNSDLDCCODE], true),
                    CCDslDpId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCDSLDPID], true),
                    CCDslDpCode = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCDSLDPCODE], true),
                    CBrokerageServTaxIncl = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CBROKERAGESERVTAXINCL], true),
                    CClubTrade = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCLUBTRADE], true),
                    CClubLevel = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCLUBLEVEL], true),
                    NPrefToUse = bllBase.Int32(dr[ColumnNames.ExcWiseSetupParam.NPREFTOUSE]),
                    CParentBrokerClubTrade = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CPARENTBROKERCLUBTRADE], true),
                    NDerivativesOtherCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NDERIVATIVESOTHERCHARGES]),
                    NDerivativesStampCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NDERIVATIVESSTAMPCHARGES]),
                    NFuturesCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NFUTURESCHARGES]),
                    COtherChargesInrs = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.COTHERCHARGESINRS], true),
                    CStampChargesInrs = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTAMPCHARGESINRS], true),
                    CToChargesInrs = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTOCHARGESINRS], true),
                    CCBblDpId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCBBLDPID], true),
                    CEnableAddition = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CENABLEADDITION], true),
                    NDeliveryStampCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NDELIVERYSTAMPCHARGES]),
                    CContractBillCombine = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCONTRACTBILLCOMBINE], true),
                    CAutoCreateSeries = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTOCREATESERIES], true),
                    CToChargeOnStkPrem = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTOCHARGEONSTKPREM], true),
                    CPrintBalance = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CPRINTBALANCE], true),
                    CAutoCreateScrip = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTOCREATESCRIP], true),
                    CCdslPrincipalAccount = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCDSLPRINCIPALACCOUNT], true),
                    CNsdlCmBpId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CNSDLCMBPID], true),
                    COtherCmBpId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.COTHERCMBPID], true),
                    CTaxesOnMarketRate = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTAXESONMARKETRATE], true),
                    CAllowCustodianMarkup = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CALLOWCUSTODIANMARKUP], true),
                    CServiceTaxRegistrationNumber = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSERVICETAXREGISTRATIONNUMBER], true),
                    CEarlyPayInAccountNumber = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CEARLYPAYINACCOUNTNUMBER], true),
                    CInternalTerminal = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CINTERNALTERMINAL], true),
                    CIgnoreTaxesOnCloseOut = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CIGNORETAXESONCLOSEOUT], true),
                    NBatId = bllBase.Int32(dr[ColumnNames.ExcWiseSetupParam.NBATID]),
                    CCdslClearingMemberId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCDSLCLEARINGMEMBERID], true),
                    NSttexCashJob = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NSTTEXCASHJOB]),
                    NSttexCashDel = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NSTTEXCASHDEL]),
                    NSttexfutJob = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NSTTEXFUTJOB]),
                    CSttCashDelHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTTCASHDELHEADER], true),
                    CSttCashJobHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTTCASHJOBHEADER], true),
                    CSttDerJobHeader = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CSTTDERJOBHEADER], true),
                    COddlotDelCharge = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CODDLOTDELCHARGE], true),
                    NTMinus = bllBase.Int32(dr[ColumnNames.ExcWiseSetupParam.NTMINUS]),
                    CGlobalMarginSeperate = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CGLOBALMARGINSEPERATE], true),
                    CMapInId = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CMAPINID], true),
                    CDirector1 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CDIRECTOR1], true),
                    CDirector2 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CDIRECTOR2], true),
                    CDirector3 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CDIRECTOR3], true),
                    CDirector4 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CDIRECTOR4], true),
                    CDirector5 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CDIRECTOR5], true),
                    CAuthorizedSignatory3 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTHORIZEDSIGNATORY3], true),
                    CAuthorizedSignatory4 = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CAUTHORIZEDSIGNATORY4], true),
                    NJobStampOCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NJOBSTAMPOCHARGES]),
                    NDeliveryStampOCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NDELIVERYSTAMPOCHARGES]),
                    NFuturesOwnCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NFUTURESOWNCHARGES]),
                    CIgnoreBillCharges = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CIGNOREBILLCHARGES], true),
                    NOptTot = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NOPTTOT]),
                    CBookEqualBrokerage = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CBOOKEQUALBROKERAGE], true),
                    CFMCMembership = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CFMCMEMBERSHIP], true),
                    CTradingMemberExist = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CTRADINGMEMBEREXIST], true),
                    NCessCharges = bllBase.Double(dr[ColumnNames.ExcWiseSetupParam.NCESSCHARGES]),
                    NServTaxOnTurn = bllBase.Int32(dr[ColumnNames.ExcWiseSetupParam.NSERVTAXONTURN]),
                    NServTaxOnOthers = bllBase.Int32(dr[ColumnNames.ExcWiseSetupParam.NSERVTAXONOTHERS]),
                    CComplianceOfficer = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCOMPLIANCEOFFICER], true),
                    CComplianceEmailid = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCOMPLIANCEEMAILID], true),
                    CComplianceContact = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCOMPLIANCECONTACT], true),
                    CExchangeEmailid = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CEXCHANGEEMAILID], true),
                    CMaker = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CMAKER], true),
                    CChecker = bllBase.String(dr[ColumnNames.ExcWiseSetupParam.CCHECKER], true)
                }).ToList();
            }
            finally
            {
            }

            return bllObjects;
        }

        /// <summary>
        /// Uses the same mapping pattern for the exchange list but keeps only CODE and OPERATION
        /// per row. GetExcWiseSetupParam relies on the row order produced here, since row 0
        /// supplies the default pair.
        /// </summary>
        List<getExchangemaster> FromDataTable_getExchangemaster(DataTable dt)
        {
            List<getExchangemaster> bllObjects = null;
            try
            {
                // Every exchange row is mapped in table order, with no filtering or
                // de-duplication, so repeated codes stay repeated in the returned list.
                bllObjects = dt.Rows.Cast<DataRow>().Select(dr => new getExchangemaster
                {
                    CODE = bllBase.String(dr[ColumnNames.ExchangeMaster.CODE], true),
                    OPERATION = bllBase.String(dr[ColumnNames.ExchangeMaster.OPERATION], true)
                }).ToList();
            }
            finally
            {
            }

            return bllObjects;
        }

        /// <summary>
        /// Saves one exchange's setup by passing every value to
        /// dalExcWiseSetupParam.SetExcWiseSetupParam in a single call. The arguments are matched by
        /// position, so adding or reordering a setting means changing this signature and the
        /// forwarding call together. Returns the data layer's reply string when it holds no error.
        /// </summary>
        public string SetExcWiseSetupParam(string CExchangeCode, string COperation, string CReinitializedContracton, string CReinitializedBill, string CMainMember, string CMembershipCode, string CAuthorizedSignatory1, string CAuthorizedSignatory2,
            string CSebiRegistrationNumber, Double NServiceTax, Double NDeliveryTurnoverTax, Double NJobbingTurnoverTax, Double NOtherCharges, string CStampOn, Double NJobStampCharges, string CCarryForwardTaxes,
            string CServiceTaxHeader, string CTurnoverJobTaxHeader, string CTurnoverDelTaxHeader, string COtherHeader, string CStampHeader, string CNsdlClientId, string CRoundOffTax, string CFaYear, string CFuturesClearingCode,
            string CDadLaonRealized, string CNsdlDCcode, string CCDslDpId, string CCDslDpCode, string CBrokerageServTaxIncl, string CClubTrade, string CClubLevel, int NPrefTouse, string CParentBrokerClubTrade,
            Double NDerivativesOtherCharges, Double NDerivativesStampCharges, Double NFuturesCharges, string COtherChargesInrs, string CStampChargesInrs, string CToChargesInrs, string CCBblDpId, string CEnableAddition,
            Double NDeliveryStampCharges, string CContractBillCombine, string CAutoCreateSeries, string CToChargeOnStkPrem, string CPrintBalance, string CAutoCreateScrip, string CCdslPrincipalAccount, string CNsdlCmBpId,
            string COtherCmBpId, string CTaxesOnMarketRate, string CAllowCustodianMarkup, string CServiceTaxRegistrationNumber, string CEarlyPayInAccountNumber, string CInternalTerminal, string CIgnoreTaxesOnCloseOut,
            int NBatId, string CCdslClearingMemberId, Double NSttexCashJob, Double NSttexCashDel, Double NSttexfutJob, string CSttCashDelHeader, string CSttCashJobHeader, string CSttDerJobHeader, string COddlotDelCharge,
            int NTMinus, string CGlobalMarginSeperate, string CMapInId, string CDirector1, string CDirector2, string CDirector3, string CDirector4, string CDirector5, string CAuthorizedSignatory3, string CAuthorizedSignatory4,
            Double NJobStampOCharges, Double NDeliveryStampOCharges, Double NFuturesOwnCharges, string CIgnoreBillCharges, Double NOptTot, string CBookEqualBrokerage, string CFMCMembership, string CTradingMemberExist,
            Double NCessCharges, int NServTaxOnTurn, int NServTaxOnOthers, string CComplianceOfficer, string CComplianceEmailid, string CComplianceContact, string CExchangeEmailid,
            DateTime DVerifiedDate, int Nverified, Double NVatCharges, string CVatHeader)
        {
            // HasError fills this through its out argument, and it becomes the exception message
            // when an error is found.
            string sReturnString = string.Empty;                       

            // The financial-year slot is filled from CurrUserObj.FinancialYear, not from the
            // CFaYear argument, so the saved year follows the current user. DVerifiedDate,
            // Nverified, NVatCharges and CVatHeader are written here but not read back by
            // FromDataTable_GetExcWiseSetupParam, while CMaker and CChecker are read there but not
            // sent here.
            string r = new dalExcWiseSetupParam(CurrUserObj).SetExcWiseSetupParam(CExchangeCode, COperation, CReinitializedContracton, CReinitializedBill,
                CMainMember, CMembershipCode, CAuthorizedSignatory1, CAuthorizedSignatory2, CSebiRegistrationNumber, NServiceTax, NDeliveryTurnoverTax,
                NJobbingTurnoverTax, NOtherCharges, CStampOn, NJobStampCharges, CCarryForwardTaxes, CServiceTaxHeader, CTurnoverJobTaxHeader, CTurnoverDelTaxHeader,
                COtherHeader, CStampHeader, CNsdlClientId, CRoundOffTax, CurrUserObj.FinancialYear, CFuturesClearingCode, CDadLaonRealized, CNsdlDCcode, CCDslDpId, CCDslDpCode,
                CBrokerageServTaxIncl, CClubTrade, CClubLevel, NPrefTouse, CParentBrokerClubTrade, NDerivativesOtherCharges, NDerivativesStampCharges, NFuturesCharges, COtherChargesInrs,
                CStampChargesInrs, CToChargesInrs, CCBblDpId, CEnableAddition, NDeliveryStampCharges, CContractBillCombine, CAutoCreateSeries, CToChargeOnStkPrem, CPrintBalance,
                CAutoCreateScrip, CCdslPrincipalAccount, CNsdlCmBpId, COtherCmBpId, CTaxesOnMarketRate, CAllowCustodianMarkup, CServiceTaxRegistrationNumber, CEarlyPayInAccountNumber,
                CInternalTerminal, CIgnoreTaxesOnCloseOut, NBatId, CCdslClearingMemberId, NSttexCashJob, NSttexCashDel, NSttexfutJob, CSttCashDelHeader, CSttCashJobHeader, CSttDerJobHeader,
                COddlotDelCharge, NTMinus, CGlobalMarginSeperate, CMapInId, CDirector1, CDirector2, CDirector3, CDirector4, CDirector5, CAuthorizedSignatory3, CAuthorizedSignatory4,
                NJobStampOCharges, NDeliveryStampOCharges, NFuturesOwnCharges, CIgnoreBillCharges, NOptTot, CBookEqualBrokerage, CFMCMembership, CTradingMemberExist, NCessCharges,
                NServTaxOnTurn, NServTaxOnOthers, CComplianceOfficer,CComplianceEmailid,CComplianceContact,CExchangeEmailid, DVerifiedDate, Nverified, NVatCharges, CVatHeader);

            // A null reply skips the error check and is returned to the caller as null.
            if (!(r is null))
            {
                // When HasError reports an error in the reply, the message it extracts is thrown
                // as a plain Exception, so callers must catch it to tell a failed save apart from
                // a successful one.
                if (ErrorHelper.HasError(r, out sReturnString))
                {
                    throw new Exception(sReturnString);
                }
            }
            // On success the raw reply string from the data layer is returned unchanged, not
            // sReturnString.
            return r;
        }
  }
}
