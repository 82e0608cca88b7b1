using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace riskdetails
{
    public partial class riskinfo : IDisposable
    {
        /// <summary>The last table a report of this class filled.</summary>
        public DataTable gcdatatable;

        /// <summary>The client master the last Odclientmaster filled.</summary>
        public DataTable dtClientmaster;

        /// <summary>
        /// Fills a bank's payment narration legend: each placeholder (ldClientbankname,
        /// ldBankacctno, ldIfsccode, ldTokennumber, ldChequenumber, ldClientcode) is replaced by the
        /// trimmed value given for it.
        /// </summary>
        public string PaymentnarrationLegend(string tcMainstring, string tcClientbankname, string tcBankacctno, string tcIfsccode, string tcTokennumber, string tcChequenumber, string tcClientcode)
        {
            tcMainstring = tcMainstring.Replace("ldClientbankname", tcClientbankname.Trim());
            tcMainstring = tcMainstring.Replace("ldBankacctno", tcBankacctno.Trim());
            tcMainstring = tcMainstring.Replace("ldIfsccode", tcIfsccode.Trim());
            tcMainstring = tcMainstring.Replace("ldTokennumber", tcTokennumber.Trim());
            tcMainstring = tcMainstring.Replace("ldChequenumber", tcChequenumber.Trim());
            tcMainstring = tcMainstring.Replace("ldClientcode", tcClientcode.Trim());
            return tcMainstring;
        }

        /// <summary>
        /// The margin funding risk of each client (procedure pkg_riskinfo.MarginFundingriskfactor):
        /// his ledger, margin and stocks after haircut as on the start date, with the cash and
        /// F&amp;O pay-in dates, the interest period and the options the caller gives.
        /// </summary>
        public DataTable MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
            double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
            string tcFirmnumber, int tnBalancemargin, int tnProductgroup, ldclasslibrary loLdcommon, int tnLoginfirm, int tnSortorder, int tnFuturereceipt,
            int tnExcludesuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate,
            int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, int tnTransfermodeclearance, bool tlCalculateinterest, int tnIgnoreAdhoc,
            int tnOptionhistory, bool tlFilesave, string tcSqlstring, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_riskinfo.MarginFundingriskfactor", "p_backend", tcBackend, "p_haircut", tnHaircut, "p_startdate", tdStartdate,
                "p_losspercentage", tnlosspercentage, "p_profitpercentage", tnProfitpercentage, "p_excludevb", tnExcludevb, "p_angleselection", tnAngleselection,
                "p_cashpayindate", tdCashpayindate, "p_fopayindate", tdFopayindate, "p_mainstring", tcMainstring, "p_substring", tcSubstring, "p_categoryclient", tlCategoryclient ? 1 : 0,
                "p_ignorespan", tnIgnorespan, "p_clearbalance", tnClearbalance, "p_ossalesper", tnOssalesper, "p_clearstocks", tnClearStocks, "p_firmfilter", tcFirmFilter,
                "p_exchangefilter", tcExchangeFilter, "p_datacriteria", tcDatacriteria, "p_balancemargin", tnBalancemargin, "p_productgroup", tnProductgroup,
                "p_loginfirm", tnLoginfirm, "p_sortorder", tnSortorder, "p_futurereceipt", tnFuturereceipt, "p_excludesuspendedscrip", tnExcludesuspendedscrip,
                "p_spandate", tdSpandate, "p_ignorepoabenefitflag", tnIgnorePoabenefitflag, "p_chargeinterest", tnChargeInterest, "p_creditinterest", tnCreditInterest,
                "p_intstartdate", tdIntstartdate, "p_intenddate", tdIntenddate, "p_excludefo", tnExcludefo, "p_setoff", tnSetoff, "p_exchangecode", tcExchangecode,
                "p_chargeabove", tnChargeabove, "p_includemargin", tnIncludemargin, "p_transfermodeclearance", tnTransfermodeclearance,
                "p_calculateinterest", tlCalculateinterest ? 1 : 0, "p_ignoreadhoc", tnIgnoreAdhoc, "p_ignorecusaaccount", tnIgnorecusaaccount, "p_aboveage", tnAboveage,
                "p_ignorepoavaluation", tnIgnorePoavaluation, "p_deducttodayqty", tnDeducttodayqty, "p_poadate", tdPoadate);
        }

        /// <summary>
        /// The margin funding risk with its charges (procedure pkg_riskinfo.RelMarginFundingriskfactor):
        /// as MarginFundingriskfactor, with the client type, product, dealer and category to use,
        /// the commodity firm, the scheme, delayed-payment, DP, pool and inter-settlement charges
        /// and the market date.
        /// </summary>
        public DataTable RelMarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
            double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
            string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest,
            int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin,
            DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, ldclasslibrary loLdcommon, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate,
            DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside,
            int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, int tnOptionhistory, int tnLoginfirm, bool tlFilesave, int tnSpanchargecode, int tnFuturereceipt,
            DateTime tdSpandate, string tcSqlstring, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnAboveage, int tnDeducttodayqty, DateTime tdPoadate,
            int tnIgnorefundedstocks = 0, int tnExcludesebimtfledgerbalance = 0, int tnFastmethod = 0, int tnIntradaymargin = 0)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_riskinfo.RelMarginFundingriskfactor", "p_backend", tcBackend, "p_haircut", tnHaircut, "p_startdate", tdStartdate,
                "p_losspercentage", tnlosspercentage, "p_profitpercentage", tnProfitpercentage, "p_excludevb", tnExcludevb, "p_angleselection", tnAngleselection,
                "p_cashpayindate", tdCashpayindate, "p_fopayindate", tdFopayindate, "p_mainstring", tcMainstring, "p_substring", tcSubstring, "p_categoryclient", tlCategoryclient ? 1 : 0,
                "p_ignorespan", tnIgnorespan, "p_clearbalance", tnClearbalance, "p_ossalesper", tnOssalesper, "p_clearstocks", tnClearStocks, "p_firmfilter", tcFirmFilter,
                "p_exchangefilter", tcExchangeFilter, "p_datacriteria", tcDatacriteria, "p_balancemargin", tnBalancemargin, "p_productgroup", tnProductgroup,
                "p_clitypeusd", tnClitypeusd, "p_prodtypeusd", tnProdtypeusd, "p_bdrcodeusd", tnBdrcodeusd, "p_clicatusd", tnClicatusd, "p_chargeinterest", tnChargeInterest,
                "p_creditinterest", tnCreditInterest, "p_intstartdate", tdIntstartdate, "p_intenddate", tdIntenddate, "p_excludefo", tnExcludefo, "p_setoff", tnSetoff,
                "p_exchangecode", tcExchangecode, "p_chargeabove", tnChargeabove, "p_includemargin", tnIncludemargin, "p_commoditydate", tdCommoditydate,
                "p_comfirmnumber", tcComFirmnumber, "p_schemeper", tnSchemeper, "p_delayedpaycharges", tnDelayedpaycharges, "p_dpcharges", tnDpcharges,
                "p_dpstartdate", tdDpstartdate, "p_dpenddate", tdDpenddate, "p_bentopoolcharge", tnBentopoolcharge, "p_intercharge", tnIntercharge, "p_offmarket", tnOffmarket,
                "p_marketdate", tdMarketdate, "p_inpercentage", tnInpercentage, "p_bothside", tnBothside, "p_perscriponlyonce", tnPerscriponlyonce, "p_dematfilter", tcDematfilter,
                "p_excludepoa", tnExcludepoa, "p_loginfirm", tnLoginfirm, "p_spanchargecode", tnSpanchargecode, "p_futurereceipt", tnFuturereceipt, "p_spandate", tdSpandate,
                "p_ignorecusaaccount", tnIgnorecusaaccount, "p_ignorepoabenefitflag", tnIgnorePoabenefitflag, "p_aboveage", tnAboveage, "p_deducttodayqty", tnDeducttodayqty,
                "p_poadate", tdPoadate, "p_ignorefundedstocks", tnIgnorefundedstocks, "p_excludesebimtfledgerbalance", tnExcludesebimtfledgerbalance,
                "p_fastmethod", tnFastmethod, "p_intradaymargin", tnIntradaymargin);
        }

        /// <summary>
        /// The breakup of a client's (or branch's) margin funding risk (procedure
        /// pkg_riskinfo.RelMarginFundingbreakup): his ledger, margin, stocks and charges one
        /// table each, by the options RelMarginFundingriskfactor takes.
        /// </summary>
        public DataSet RelMarginFundingbreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage,
            double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
            string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, ldclasslibrary loLdcommon, DateTime tdCommoditydate,
            string tcComFirmnumber, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode,
            double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate,
            int tnIgnorefundedstocks = 0, int tnFastmethod = 0)
        {
            return oraprocedure.FillSet(loLdcommon, "pkg_riskinfo.RelMarginFundingbreakup", 1, "p_backend", tcBackend, "p_haircut", tnHaircut, "p_startdate", tdStartdate,
                "p_losspercentage", tnlosspercentage, "p_profitpercentage", tnProfitpercentage, "p_excludevb", tnExcludevb, "p_angleselection", tnAngleselection,
                "p_cashpayindate", tdCashpayindate, "p_fopayindate", tdFopayindate, "p_mainstring", tcMainstring, "p_substring", tcSubstring, "p_categoryclient", tlCategoryclient ? 1 : 0,
                "p_ignorespan", tnIgnorespan, "p_clearbalance", tnClearbalance, "p_ossalesper", tnOssalesper, "p_clearstocks", tnClearStocks, "p_firmfilter", tcFirmFilter,
                "p_exchangefilter", tcExchangeFilter, "p_datacriteria", tcDatacriteria, "p_balancemargin", tnBalancemargin, "p_productgroup", tnProductgroup,
                "p_clientcode", tcClientcode, "p_branchcode", tcBranchcode, "p_commoditydate", tdCommoditydate, "p_comfirmnumber", tcComFirmnumber,
                "p_chargeinterest", tnChargeInterest, "p_creditinterest", tnCreditInterest, "p_intstartdate", tdIntstartdate, "p_intenddate", tdIntenddate,
                "p_excludefo", tnExcludefo, "p_setoff", tnSetoff, "p_exchangecode", tcExchangecode, "p_chargeabove", tnChargeabove, "p_includemargin", tnIncludemargin,
                "p_spandate", tdSpandate, "p_ignorecusaaccount", tnIgnorecusaaccount, "p_aboveage", tnAboveage, "p_ignorepoabenefitflag", tnIgnorePoabenefitflag,
                "p_poadate", tdPoadate, "p_ignorefundedstocks", tnIgnorefundedstocks, "p_fastmethod", tnFastmethod);
        }

        /// <summary>
        /// Imports the bank's RTGS/NEFT statement (tcFilename): hands its lines to the procedure
        /// pkg_riskinfo.RtgsNeftImport, which matches them to the payments, and writes the
        /// payments it matched to a file in tcFilepath, named in tcBankfilename. Returns the rows
        /// matched.
        /// </summary>
        public DataTable RtgsNeftImport(int tnAngleselection, ldclasslibrary loLdcommon, string tcFilename, string tcFilepath, out string tcBankfilename)
        {
            tcBankfilename = string.Empty;
            if (string.IsNullOrWhiteSpace(tcFilename) || !System.IO.File.Exists(tcFilename))
            {
                loLdcommon.gcErrormessage = "File: '" + tcFilename + "' not found";
                return null;
            }
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_riskinfo.RtgsNeftImport", "p_angleselection", tnAngleselection, "p_filedata", System.IO.File.ReadAllText(tcFilename));
            string lcFile = loDatatable == null ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Rtgsneft_" + System.IO.Path.GetFileName(tcFilename), ",");
            if (lcFile == null)
                return null;
            tcBankfilename = lcFile;
            return loDatatable;
        }

        /// <summary>The cheques accepted from the clients of the firms in the filter, for export.</summary>
        public DataTable CqAcceptexport(string tcFirmfilter, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_riskinfo.CqAcceptexport", "p_firmfilter", tcFirmfilter);
        }


        /// <summary>Frees the tables the reports of this class filled.</summary>
        public void Dispose()
        {
            firstTable.Dispose();
            secondTable.Dispose();
            if (gcdatatable != null)
                gcdatatable.Dispose();
            if (dtClientmaster != null)
                dtClientmaster.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
