/*
 * Adds shorter overloads of the margin funding risk and breakup calls. Both stop before tdPoadate,
 * so a caller that has no POA date or later options still binds to a method. Because tdPoadate has
 * no default in the longer forms, C# overload resolution sends a call with exactly these arguments
 * here. Each overload sends the same name and value pairs as its longer form, up to its last
 * parameter. The risk factor returns a copy of the first table, and the breakup returns the whole
 * DataSet.
 */
using System;
using System.Data;
using Ldcommon;

namespace riskdetails
{
    /// <summary>
    /// The margin funding risk and its breakup in the forms dalRelRiskFact calls: those of the
    /// library's other version, without the POA date and the options after it, which no file holds.
    /// Each runs the procedure of its name through the session (ldclasslibrary.Ld_Procedure) with
    /// the values it is given, as the longer forms do.
    /// </summary>
    public partial class riskinfo
    {
        /// <summary>
        /// This overload ends at tnDeducttodayqty. Any call that also passes tdPoadate goes to the
        /// longer form instead, where the trailing options default to 0.
        /// </summary>
        public DataTable RelMarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
            double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
            string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest,
            int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin,
            DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, ldclasslibrary loLdcommon, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate,
            DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside,
            int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, int tnOptionhistory, int tnLoginfirm, bool tlFilesave, int tnSpanchargecode, int tnFuturereceipt,
            DateTime tdSpandate, string tcSqlstring, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnAboveage, int tnDeducttodayqty)
        {
            // The pairs stop at tnDeducttodayqty. tdPoadate, tnIgnorefundedstocks,
            // tnExcludesebimtfledgerbalance, tnFastmethod and tnIntradaymargin are left out of the
            // call altogether, not sent as 0 as the longer form's defaults would send them. The
            // first result table must exist, since it is read without a check, and it is copied
            // out of its DataSet.
            return loLdcommon.Ld_Procedure("RelMarginFundingriskfactor", new string[0], "tcBackend", tcBackend, "tnHaircut", tnHaircut, "tdStartdate", tdStartdate,
                "tnlosspercentage", tnlosspercentage, "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb, "tnAngleselection", tnAngleselection,
                "tdCashpayindate", tdCashpayindate, "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tlCategoryclient", tlCategoryclient,
                "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tnClitypeusd", tnClitypeusd, "tnProdtypeusd", tnProdtypeusd, "tnBdrcodeusd", tnBdrcodeusd, "tnClicatusd", tnClicatusd, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin, "tdCommoditydate", tdCommoditydate,
                "tcComFirmnumber", tcComFirmnumber, "tnSchemeper", tnSchemeper, "tnDelayedpaycharges", tnDelayedpaycharges, "tnDpcharges", tnDpcharges,
                "tdDpstartdate", tdDpstartdate, "tdDpenddate", tdDpenddate, "tnBentopoolcharge", tnBentopoolcharge, "tnIntercharge", tnIntercharge, "tnOffmarket", tnOffmarket,
                "tdMarketdate", tdMarketdate, "tnInpercentage", tnInpercentage, "tnBothside", tnBothside, "tnPerscriponlyonce", tnPerscriponlyonce, "tcDematfilter", tcDematfilter,
                "tnExcludepoa", tnExcludepoa, "tnLoginfirm", tnLoginfirm, "tnSpanchargecode", tnSpanchargecode, "tnFuturereceipt", tnFuturereceipt, "tdSpandate", tdSpandate,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnAboveage", tnAboveage, "tnDeducttodayqty", tnDeducttodayqty).Tables[0].Copy();
        }

        /// <summary>
        /// This breakup overload ends at tnIgnorePoabenefitflag. Adding tdPoadate to a call
        /// switches it to the longer form, which then also sends tnIgnorefundedstocks and
        /// tnFastmethod.
        /// </summary>
        public DataSet RelMarginFundingbreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
            double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
            string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, ldclasslibrary loLdcommon, DateTime tdCommoditydate,
            string tcComFirmnumber, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode,
            double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag)
        {
            // tdPoadate, tnIgnorefundedstocks and tnFastmethod are not among the pairs sent. The
            // result is returned as the whole DataSet, uncopied, for the caller to read table by
            // table.
            return loLdcommon.Ld_Procedure("RelMarginFundingbreakup", new string[0], "tcBackend", tcBackend, "tnHaircut", tnHaircut, "tdStartdate", tdStartdate,
                "tnlosspercentage", tnlosspercentage, "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb, "tnAngleselection", tnAngleselection,
                "tdCashpayindate", tdCashpayindate, "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tlCategoryclient", tlCategoryclient,
                "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tcClientcode", tcClientcode, "tcBranchcode", tcBranchcode, "tdCommoditydate", tdCommoditydate, "tcComFirmnumber", tcComFirmnumber,
                "tnChargeInterest", tnChargeInterest, "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate,
                "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin,
                "tdSpandate", tdSpandate, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnAboveage", tnAboveage, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag);
        }
    }
}
