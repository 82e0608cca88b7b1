/*
 * Wraps six database procedures for the direct-payout work, all run on the session object the
 * caller passes in. Every method calls loLdcommon.Ld_Procedure with the procedure's name, an empty
 * list of output names and its arguments as alternating name and value pairs, then reshapes the
 * DataSet that comes back. Most methods return a detached copy of the first table. The two export
 * methods also hand back a later table through an out parameter, SaveDirectpayout returns a single
 * string and Autobenmarginformula returns the whole DataSet. No state is kept between calls, so
 * the methods may be called in any order, and nothing is shared but the session each call is
 * given.
 */
using System;
using System.Data;
using Ldcommon;

namespace directpayout
{
    /// <summary>
    /// The directpayout jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class directpayout : IDisposable
    {
        /// <summary>directpayout holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // Asks the runtime not to run a finalizer for this object; since no field is touched,
            // calling Dispose more than once does no harm.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends every parameter except the two ldclasslibrary sessions as a named pair, in
        /// signature order, and returns the answer without copying anything, unlike the other
        /// methods here.
        /// </summary>
        public DataSet Autobenmarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias,
            double tnHaircut, DateTime tdStartdate, double tnTnlosspercentage, double tnProfitpercentage,
            int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate,
            string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan,
            int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter,
            string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin,
            int tnProductgroup, ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries, int tnClitypeusd,
            int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest,
            DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff,
            string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate,
            string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges,
            DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge,
            double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside,
            int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa,
            string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode,
            int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
            int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnTnage, int tnIgnorePOAValuation,
            int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks,
            int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin,
            ldclasslibrary loLdcommon2, int tnPoaAccounttransfer, double tnIgnorePoaamount,
            int tnIgnoreamount, int tnIgnorePartialdelivery, double tnAdditionalfinper,
            int tnTninterestnetmethod, int tnIgnoreCashVarmargin, int tnInterest5050mtf)
        {
            // The empty string array names no output parameters, so nothing is read back after the
            // call. The quoted strings are what reach the procedure: a C# parameter can be renamed
            // freely, but editing a string changes what is sent. For example, tnHaircut = 0.25
            // goes as the pair "tnHaircut", 0.25.
            DataSet loResult = loLdcommon.Ld_Procedure("Autobenmarginformula", new string[0],
                "tcBackend", tcBackend, "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias,
                "tnHaircut", tnHaircut, "tdStartdate", tdStartdate, "tnTnlosspercentage", tnTnlosspercentage,
                "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb,
                "tnAngleselection", tnAngleselection, "tdCashpayindate", tdCashpayindate,
                "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tlCategoryclient", tlCategoryclient, "tnIgnorespan", tnIgnorespan,
                "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper,
                "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria,
                "tcFirmnumber", tcFirmnumber, "tnBalancemargin", tnBalancemargin,
                "tnProductgroup", tnProductgroup, "tnLoginfirm", tnLoginfirm, "tcSeries", tcSeries,
                "tnClitypeusd", tnClitypeusd, "tnProdtypeusd", tnProdtypeusd, "tnBdrcodeusd", tnBdrcodeusd,
                "tnClicatusd", tnClicatusd, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate,
                "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove,
                "tnIncludemargin", tnIncludemargin, "tdCommoditydate", tdCommoditydate,
                "tcComFirmnumber", tcComFirmnumber, "tnSchemeper", tnSchemeper,
                "tnDelayedpaycharges", tnDelayedpaycharges, "tnDpcharges", tnDpcharges,
                "tdDpstartdate", tdDpstartdate, "tdDpenddate", tdDpenddate,
                "tnBentopoolcharge", tnBentopoolcharge, "tnIntercharge", tnIntercharge,
                "tnOffmarket", tnOffmarket, "tdMarketdate", tdMarketdate, "tnInpercentage", tnInpercentage,
                "tnBothside", tnBothside, "tnPerscriponlyonce", tnPerscriponlyonce,
                "tcDematfilter", tcDematfilter, "tnIgnoremaxlogic", tnIgnoremaxlogic,
                "tnExcludepoa", tnExcludepoa, "tcXmlFile", tcXmlFile, "tcReqXmlfile", tcReqXmlfile,
                "tlRequested", tlRequested, "tnSpanchargecode", tnSpanchargecode,
                "tnFuturereceipt", tnFuturereceipt, "tnExcludeSuspendedscrip", tnExcludeSuspendedscrip,
                "tdSpandate", tdSpandate, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag,
                "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnTnage", tnTnage,
                "tnIgnorePOAValuation", tnIgnorePOAValuation, "tnDeducttodayqty", tnDeducttodayqty,
                "tdPoadate", tdPoadate, "tnIgnoreFundedstocks", tnIgnoreFundedstocks,
                "tnExcludeSebimtfledgerbalance", tnExcludeSebimtfledgerbalance, "tnFastmethod", tnFastmethod,
                "tnIntradaymargin", tnIntradaymargin, "tnMembernetMargin", tnMembernetMargin,
                "tnPoaAccounttransfer", tnPoaAccounttransfer, "tnIgnorePoaamount", tnIgnorePoaamount,
                "tnIgnoreamount", tnIgnoreamount, "tnIgnorePartialdelivery", tnIgnorePartialdelivery,
                "tnAdditionalfinper", tnAdditionalfinper, "tnTninterestnetmethod", tnTninterestnetmethod,
                "tnIgnoreCashVarmargin", tnIgnoreCashVarmargin, "tnInterest5050mtf", tnInterest5050mtf);
            // The tables still belong to this DataSet, and a DataTable can belong to only one
            // DataSet, so a caller that adds one elsewhere must Copy it first, as the methods
            // below do.
            return loResult;
        }

        public DataTable CuspaSmsemail(int tnAngleselection, string tcCashSettlementfilterExport,
            ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            // Three pairs, so six arguments follow the empty output list: the angle selection, the
            // settlement filter and the transaction date.
            DataSet loResult = loLdcommon.Ld_Procedure("CuspaSmsemail", new string[0], "tnAngleselection", tnAngleselection,
                "tcCashSettlementfilterExport", tcCashSettlementfilterExport, "tdTransactiondate", tdTransactiondate);
            // Copy gives the caller the same columns and rows in a table owned by no DataSet. If
            // the answer holds no table, Tables[0] throws IndexOutOfRangeException rather than
            // returning null.
            return loResult.Tables[0].Copy();
        }

        public DataTable ExportDirectNewpayout(ldclasslibrary loLdcommon, string tcCashSettlementfilterExport,
            string tcPath, out DataTable toDtFile, DateTime tdTransactiondate, int tnUseCommonScripMaster,
            int tnOnlyMTFPosition, int tnOnlyCUSPAposition)
        {
            // The date and the three int flags are sent exactly as given; nothing here checks that
            // tnOnlyMTFPosition and tnOnlyCUSPAposition are 0 or 1.
            DataSet loResult = loLdcommon.Ld_Procedure("ExportDirectNewpayout", new string[0],
                "tcCashSettlementfilterExport", tcCashSettlementfilterExport, "tcPath", tcPath,
                "tdTransactiondate", tdTransactiondate, "tnUseCommonScripMaster", tnUseCommonScripMaster,
                "tnOnlyMTFPosition", tnOnlyMTFPosition, "tnOnlyCUSPAposition", tnOnlyCUSPAposition);
            // The out table is taken with Ld_Table at index 1, beside the table 0 this method
            // copies itself, so the file table and the returned table come from one and the same
            // call.
            toDtFile = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        public DataTable ExportDirectpayout(ldclasslibrary loLdcommon, string tcCashSettlementfilterExport,
            string tcPath, out DataTable toDtFile)
        {
            // The short form of the export: only the filter and the path are sent, with no
            // transaction date or flags.
            DataSet loResult = loLdcommon.Ld_Procedure("ExportDirectpayout", new string[0],
                "tcCashSettlementfilterExport", tcCashSettlementfilterExport, "tcPath", tcPath);
            // As in ExportDirectNewpayout, index 1 of the same answer fills toDtFile before the
            // first table is copied.
            toDtFile = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The last five parameters have defaults, so callers may leave them out, but their pairs
        /// are still sent: tnNewformat as 0 and the four strings as empty strings.
        /// </summary>
        public DataTable Payouttransfer(int tnValue, string tcEXCHCODE, string tcGROUPCODE, string tcVALLAN,
            int tnValue2, DateTime tdValue, DateTime tdValue2, string tcDematfilter, string tcValue,
            string tnIgnorefirmnumber, string tcFirmfilter, string tcValue2, ldclasslibrary loLdcommon,
            string tnIncludemargin, string tcSettlementfilter, ldclasslibrary loLdcommon2, DateTime tdValue3,
            DateTime tdValue4, string tcNodelfilter, string tcTcexSettlementfilter, string tcPhysicalfilter,
            string tnIntersettledetails, string tnGrosspayout, string tcDepository, int tnValue3,
            string tcBrchXmlFile, string tnAcrossexchange, int tnNewformat = 0, string tcOtpfilter = "",
            string tlIgnoreOtpMtfstatus = "", string tnIgnoreNriaccount = "",
            string tnDisplayledgerbalance = "")
        {
            // Thirty pairs, one for every parameter except the two sessions, in signature order.
            // Several tn-named values are strings here and go to the procedure as the strings
            // given.
            DataSet loResult = loLdcommon.Ld_Procedure("Payouttransfer", new string[0], "tnValue", tnValue,
                "tcEXCHCODE", tcEXCHCODE, "tcGROUPCODE", tcGROUPCODE, "tcVALLAN", tcVALLAN,
                "tnValue2", tnValue2, "tdValue", tdValue, "tdValue2", tdValue2,
                "tcDematfilter", tcDematfilter, "tcValue", tcValue, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcFirmfilter", tcFirmfilter, "tcValue2", tcValue2, "tnIncludemargin", tnIncludemargin,
                "tcSettlementfilter", tcSettlementfilter, "tdValue3", tdValue3, "tdValue4", tdValue4,
                "tcNodelfilter", tcNodelfilter, "tcTcexSettlementfilter", tcTcexSettlementfilter,
                "tcPhysicalfilter", tcPhysicalfilter, "tnIntersettledetails", tnIntersettledetails,
                "tnGrosspayout", tnGrosspayout, "tcDepository", tcDepository, "tnValue3", tnValue3,
                "tcBrchXmlFile", tcBrchXmlFile, "tnAcrossexchange", tnAcrossexchange,
                "tnNewformat", tnNewformat, "tcOtpfilter", tcOtpfilter,
                "tlIgnoreOtpMtfstatus", tlIgnoreOtpMtfstatus, "tnIgnoreNriaccount", tnIgnoreNriaccount,
                "tnDisplayledgerbalance", tnDisplayledgerbalance);
            // Only the first table is returned; any later tables in the answer are dropped with
            // the DataSet.
            return loResult.Tables[0].Copy();
        }

        public string SaveDirectpayout(ldclasslibrary loLdcommon, string tcXmlfile, DateTime tdValue,
            DateTime tdValue2, int tnValue)
        {
            // The XML string and the two dates go as tcXmlfile, tdValue and tdValue2, plus the int
            // tnValue, with no output names asked for.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveDirectpayout", new string[0],
                "tcXmlfile", tcXmlfile, "tdValue", tdValue, "tdValue2", tdValue2, "tnValue", tnValue);
            // The caller gets the string Ld_Firstvalue takes from the answer rather than a table,
            // so any rows the procedure returns are not passed on.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
