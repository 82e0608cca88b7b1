/*
 * Runs the Nbfc database jobs by name through a caller-supplied ldclasslibrary session. Each
 * method sends its arguments as alternating name and value pairs to Ld_Procedure. It then turns
 * the returned DataSet into one of three results: a copy of the first table, a single string from
 * Ld_Firstvalue, or a success flag read from the session's gcErrormessage. The class keeps no
 * state between calls, so the methods can be called in any order. The session comes from the
 * caller and must already be usable.
 */
using System;
using System.Data;
using Ldcommon;

namespace Nbfccontrolsheet
{
    /// <summary>
    /// The Nbfc jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Nbfc : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization; the class owns nothing, and the ldclasslibrary sessions
        /// handed to its methods are never disposed here, so their owner keeps closing them.
        /// </summary>
        public void Dispose()
        {
            // Without a finalizer in the class this call has no work to undo, but it keeps Dispose
            // following the usual IDisposable pattern.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The session parameter sits in the middle of the signature, but only the three values are
        /// sent as pairs; the session itself is the object the call goes through.
        /// </summary>
        public DataTable Malphodo(DateTime tdTransactionDate, ldclasslibrary loLdcommon,
            DateTime tdMarketdate, string tcFileName)
        {
            // The empty string array names no values to read back later, unlike the calls that
            // pass an output name and then read it with Ld_Output. Each quoted name must match the
            // procedure's parameter exactly, so renaming the C# parameter alone changes nothing
            // sent.
            DataSet loResult = loLdcommon.Ld_Procedure("Malphodo", new string[0],
                "tdTransactionDate", tdTransactionDate, "tdMarketdate", tdMarketdate, "tcFileName", tcFileName);
            // Copy gives the caller a table with the same schema and rows that is detached from
            // loResult. If the procedure returns a set with no tables, indexing Tables[0] throws
            // IndexOutOfRangeException instead of returning an empty table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the file name and path; the table that comes back is copied out in the same
        /// way as Malphodo.
        /// </summary>
        public DataTable Malphodoexport(ldclasslibrary loLdcommon, string tcFileName, string tcFilePath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Malphodoexport", new string[0],
                "tcFileName", tcFileName, "tcFilePath", tcFilePath);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The caller supplies tdNow, so the procedure sees the caller's idea of the current time
        /// and not the database clock.
        /// </summary>
        public DataTable Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, DateTime tdNow,
            string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate,
            ldclasslibrary loLdcommon, int tnTransfermodeclearance)
        {
            // Nine pairs are sent, in signature order with the session left out; the int flags go
            // as ints, so a caller passing 1 or 0 is what the procedure receives.
            DataSet loResult = loLdcommon.Ld_Procedure("Nbfcctrl", new string[0],
                "tnClearbalance", tnClearbalance, "tnClearstocks", tnClearstocks,
                "tcFirmFilter", tcFirmFilter, "tdNow", tdNow, "tcPoaFirmnumber", tcPoaFirmnumber,
                "tdPoadate", tdPoadate, "tdFinancedate", tdFinancedate, "tdMarketdate", tdMarketdate,
                "tnTransfermodeclearance", tnTransfermodeclearance);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Five values are forwarded; tnIgnorefirm travels as an int next to the two firm-number
        /// strings.
        /// </summary>
        public DataTable Nbfcscripexposure(string tcTcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm,
            string tcCtxtNBFCfirmnumber, DateTime tdGdSysdate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Nbfcscripexposure", new string[0],
                "tcTcfirmnumber", tcTcfirmnumber, "tdPOAdate", tdPOAdate, "tnIgnorefirm", tnIgnorefirm,
                "tcCtxtNBFCfirmnumber", tcCtxtNBFCfirmnumber, "tdGdSysdate", tdGdSysdate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The zone, region and branch filters each come as an int flag plus a filter string, and
        /// all six are sent, so the procedure receives both the flag and the filter text for each
        /// level.
        /// </summary>
        public DataTable Nbfcsinglescripexposure(int tnDatasessionid, DateTime tdStartdate,
            DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Nbfcsinglescripexposure", new string[0],
                "tnDatasessionid", tnDatasessionid, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tdMarketdate", tdMarketdate, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Only the session named loLdcommon carries the call; the eighteen values after it are
        /// sent as pairs in signature order, with tcSettlementfilter placed after tcDematfilter.
        /// </summary>
        public DataTable NbfctoPoa(int tnValue, int tnValue2, string tcValue, string tcValue2,
            string tcValue3, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter,
            ldclasslibrary loLdcommon, string tcSettlementfilter, ldclasslibrary loLdcommon2,
            DateTime tdValue, DateTime tdValue2, string tcFirmCode, DateTime tdValue3, int tnValue3,
            int tnValue4, string tcBeneficiaryfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("NbfctoPoa", new string[0], "tnValue", tnValue,
                "tnValue2", tnValue2, "tcValue", tcValue, "tcValue2", tcValue2, "tcValue3", tcValue3,
                "tcNodelfilter", tcNodelfilter, "tcPhysicalfilter", tcPhysicalfilter,
                "tcDematfilter", tcDematfilter, "tcSettlementfilter", tcSettlementfilter, "tdValue", tdValue,
                "tdValue2", tdValue2, "tcFirmCode", tcFirmCode, "tdValue3", tdValue3, "tnValue3", tnValue3,
                "tnValue4", tnValue4, "tcBeneficiaryfilter", tcBeneficiaryfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns a flag, not data: success is decided by the session's message after the call.
        /// </summary>
        public bool NbfctoPoaAddition(ldclasslibrary loLdcommon, string tcXmlFile, DateTime tdValue,
            DateTime tdValue2, string tcCreason, string tcEXCHCODE, string tcGROUPCODE, string tcVALLAN)
        {
            // The DataSet returned here is not read; the only result used is the session state
            // checked next.
            DataSet loResult = loLdcommon.Ld_Procedure("NbfctoPoaAddition", new string[0],
                "tcXmlFile", tcXmlFile, "tdValue", tdValue, "tdValue2", tdValue2, "tcCreason", tcCreason,
                "tcEXCHCODE", tcEXCHCODE, "tcGROUPCODE", tcGROUPCODE, "tcVALLAN", tcVALLAN);
            // True only when gcErrormessage equals ldclasslibrary.gcProcedureDone after this call;
            // any other message gives false, so the check has to run right after Ld_Procedure,
            // before another call on the same session can change the message.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Forwards the date, the firm number and the tnUserdefined flag, and copies out the first
        /// table.
        /// </summary>
        public DataTable Rbireport(DateTime tdTodayDate, string tcNbfcFirmnumber, ldclasslibrary loLdcommon,
            int tnUserdefined)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Rbireport", new string[0], "tdTodayDate", tdTodayDate,
                "tcNbfcFirmnumber", tcNbfcFirmnumber, "tnUserdefined", tnUserdefined);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The eighteen parameters without defaults come first; the nineteen optional ones are
        /// always sent too. For example, a call that stops after tnPledgeenabled still sends
        /// tnExcludestockforshortage through tnMultiexchange as 0 and tcCashbankcode as an empty
        /// string, 36 pairs in all.
        /// </summary>
        public DataTable Sebimtfctrl(int tnClearbalance, DateTime tdVardate, DateTime tdTodaydate,
            DateTime tdFinancedate, DateTime tdMarketdate, ldclasslibrary loLdcommon,
            int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, double tnRiskpercentage,
            int tnTransfermodeclearance, double tnRetainionper, int tnRetentiononvar, int tnFundedstockatcost,
            int tnIncludePoastock, int tnIgnoreELM, int tnAngleSelection, int tnPledgeenabled,
            int tnExcludestockforshortage = 0, int tnMtfvalfactor = 0, int tnCollatscripvalfactor = 0,
            double tnAdditionalpercentage = 0, int tnUseAgreementnumber = 0, int tnDeductMargin = 0,
            int tnUseFinancedebit = 0, int tnUseMarginaccount = 0, int tnFundedstkglval = 0,
            int tnVaratlower = 0, int tnIgnoreMTM = 0, int tnMaximumMasterLimit = 0, int tnClearMtfcash = 0,
            int tnNewcircular = 0, int tnPaymenttransfer = 0, int tnGrossPayin = 0,
            string tcCashbankcode = "", int tnUseCommonSequence = 0, int tnMultiexchange = 0)
        {
            // Several tn-prefixed values are doubles, such as tnManualvalfactor, tnRiskpercentage,
            // tnRetainionper and tnAdditionalpercentage, and they are forwarded with their
            // fractional part intact; the rest are ints.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfctrl", new string[0],
                "tnClearbalance", tnClearbalance, "tdVardate", tdVardate, "tdTodaydate", tdTodaydate,
                "tdFinancedate", tdFinancedate, "tdMarketdate", tdMarketdate,
                "tnSebimtfProductcode", tnSebimtfProductcode, "tnClearstocks", tnClearstocks,
                "tnManualvalfactor", tnManualvalfactor, "tnRiskpercentage", tnRiskpercentage,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnRetainionper", tnRetainionper,
                "tnRetentiononvar", tnRetentiononvar, "tnFundedstockatcost", tnFundedstockatcost,
                "tnIncludePoastock", tnIncludePoastock, "tnIgnoreELM", tnIgnoreELM,
                "tnAngleSelection", tnAngleSelection, "tnPledgeenabled", tnPledgeenabled,
                "tnExcludestockforshortage", tnExcludestockforshortage, "tnMtfvalfactor", tnMtfvalfactor,
                "tnCollatscripvalfactor", tnCollatscripvalfactor,
                "tnAdditionalpercentage", tnAdditionalpercentage,
                "tnUseAgreementnumber", tnUseAgreementnumber, "tnDeductMargin", tnDeductMargin,
                "tnUseFinancedebit", tnUseFinancedebit, "tnUseMarginaccount", tnUseMarginaccount,
                "tnFundedstkglval", tnFundedstkglval, "tnVaratlower", tnVaratlower,
                "tnIgnoreMTM", tnIgnoreMTM, "tnMaximumMasterLimit", tnMaximumMasterLimit,
                "tnClearMtfcash", tnClearMtfcash, "tnNewcircular", tnNewcircular,
                "tnPaymenttransfer", tnPaymenttransfer, "tnGrossPayin", tnGrossPayin,
                "tcCashbankcode", tcCashbankcode, "tnUseCommonSequence", tnUseCommonSequence,
                "tnMultiexchange", tnMultiexchange);
            // The result is the first table only; any further tables the procedure returns are
            // dropped with loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes a subset of the Sebimtfctrl inputs: there is no risk percentage, retention,
        /// margin-deduction, payment-transfer or cash-bank value. Callers that want both results
        /// must pass the shared flags to each call themselves. The eleven optional values default
        /// to 0 and are always sent, 23 pairs in all.
        /// </summary>
        public DataTable Sebimtfctrlbreakup(int tnClearbalance, DateTime tdVardate, DateTime tdTodaydate,
            DateTime tdFinancedate, DateTime tdMarketdate, ldclasslibrary loLdcommon,
            int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, int tnFundedstockatcost,
            int tnIncludePoastock, int tnIgnoreELM, int tnPledgeenabled, int tnMtfvalfactor = 0,
            int tnCollatscripvalfactor = 0, double tnAdditionalpercentage = 0, int tnUseAgreementnumber = 0,
            int tnFundedstkglval = 0, int tnVaratlower = 0, int tnIgnoreMTM = 0, int tnMaximumMasterLimit = 0,
            int tnNewcircular = 0, int tnGrossPayin = 0, int tnMultiexchange = 0)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfctrlbreakup", new string[0],
                "tnClearbalance", tnClearbalance, "tdVardate", tdVardate, "tdTodaydate", tdTodaydate,
                "tdFinancedate", tdFinancedate, "tdMarketdate", tdMarketdate,
                "tnSebimtfProductcode", tnSebimtfProductcode, "tnClearstocks", tnClearstocks,
                "tnManualvalfactor", tnManualvalfactor, "tnFundedstockatcost", tnFundedstockatcost,
                "tnIncludePoastock", tnIncludePoastock, "tnIgnoreELM", tnIgnoreELM,
                "tnPledgeenabled", tnPledgeenabled, "tnMtfvalfactor", tnMtfvalfactor,
                "tnCollatscripvalfactor", tnCollatscripvalfactor,
                "tnAdditionalpercentage", tnAdditionalpercentage,
                "tnUseAgreementnumber", tnUseAgreementnumber, "tnFundedstkglval", tnFundedstkglval,
                "tnVaratlower", tnVaratlower, "tnIgnoreMTM", tnIgnoreMTM,
                "tnMaximumMasterLimit", tnMaximumMasterLimit, "tnNewcircular", tnNewcircular,
                "tnGrossPayin", tnGrossPayin, "tnMultiexchange", tnMultiexchange);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends two dates and tnLeastmethod, and copies out the first table.
        /// </summary>
        public DataTable Sebimtfmalphodo(DateTime tdTodaydate, DateTime tdMarketdate,
            ldclasslibrary loLdcommon, int tnLeastmethod)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfmalphodo", new string[0],
                "tdTodaydate", tdTodaydate, "tdMarketdate", tdMarketdate, "tnLeastmethod", tnLeastmethod);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcFinancialUpto is a DateTime despite its prefix and is sent as a DateTime under that
        /// name.
        /// </summary>
        public DataTable SecuritiestoNbfc(string tcSecurityFirmNumber, ldclasslibrary loLdcommon,
            string tcNBFCFundTrasnferPOABankCode, string tcIcfuture, DateTime tcFinancialUpto, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SecuritiestoNbfc", new string[0],
                "tcSecurityFirmNumber", tcSecurityFirmNumber,
                "tcNBFCFundTrasnferPOABankCode", tcNBFCFundTrasnferPOABankCode, "tcIcfuture", tcIcfuture,
                "tcFinancialUpto", tcFinancialUpto, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns a string and not a table: the answer is reduced to one value by
        /// ldclasslibrary.Ld_Firstvalue.
        /// </summary>
        public string UpdateSebimtfpayindet(DateTime tdTrandate, string tcDownloadPath,
            ldclasslibrary loLdcommon, int tnMultiexchange)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateSebimtfpayindet", new string[0],
                "tdTrandate", tdTrandate, "tcDownloadPath", tcDownloadPath, "tnMultiexchange", tnMultiexchange);
            // Whatever Ld_Firstvalue takes from the set is the whole result; the tables themselves
            // are not returned to the caller.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
