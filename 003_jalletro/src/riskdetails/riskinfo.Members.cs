/*
 * Wraps the risk and payment database procedures of riskinfo. Each method packs its arguments as
 * alternating name and value pairs and runs the procedure of the same name through the caller's
 * ldclasslibrary session (Ld_Procedure), which also reports the outcome in gcErrormessage. Reports
 * with a single result return a copy of the first table. The breakup and payment release reports
 * return the whole DataSet, which the caller reads table by table. RtgsNeftImport reads the bank
 * statement before the call and writes the matched rows after it, but only when the session
 * reports the procedure done. PaymentnarrationLegend is pure string work with no database call,
 * and Dispose frees the tables the class holds between calls.
 */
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
            // The replacements run in this fixed order on the growing result, so text put in by an
            // earlier step is searched by the later ones. For example, a bank name containing
            // "ldClientcode" would itself get the client code. Every value is trimmed, so each
            // argument must be non-null or Trim throws. An empty value simply removes its
            // placeholder. For example, "To ldClientbankname A/c ldBankacctno" with " XYZ " and
            // "123 " becomes "To XYZ A/c 123".
            tcMainstring = tcMainstring.Replace("ldClientbankname", tcClientbankname.Trim());
            tcMainstring = tcMainstring.Replace("ldBankacctno", tcBankacctno.Trim());
            tcMainstring = tcMainstring.Replace("ldIfsccode", tcIfsccode.Trim());
            tcMainstring = tcMainstring.Replace("ldTokennumber", tcTokennumber.Trim());
            tcMainstring = tcMainstring.Replace("ldChequenumber", tcChequenumber.Trim());
            tcMainstring = tcMainstring.Replace("ldClientcode", tcClientcode.Trim());
            // Placeholders that are not in tcMainstring are left alone, because string.Replace
            // makes no change when nothing matches. A legend without placeholders comes back
            // unchanged.
            return tcMainstring;
        }

        /// <summary>
        /// The margin funding risk of each client (procedure MarginFundingriskfactor):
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
            // The empty string array names no output parameters, so nothing is read back from the
            // call except its tables. Compare Turnchargerefund, which names tcOutputfile2 there
            // and then reads it with Ld_Output. Only the first table of the result is taken, and
            // the procedure must return at least one, since Tables[0] is read without a check.
            // Copy gives the caller a table of its own, detached from the DataSet the session
            // built.
            return loLdcommon.Ld_Procedure("MarginFundingriskfactor", new string[0], "tcBackend", tcBackend, "tnHaircut", tnHaircut, "tdStartdate", tdStartdate,
                "tnlosspercentage", tnlosspercentage, "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb, "tnAngleselection", tnAngleselection,
                "tdCashpayindate", tdCashpayindate, "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tlCategoryclient", tlCategoryclient,
                "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tnLoginfirm", tnLoginfirm, "tnSortorder", tnSortorder, "tnFuturereceipt", tnFuturereceipt, "tnExcludesuspendedscrip", tnExcludesuspendedscrip,
                "tdSpandate", tdSpandate, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnChargeInterest", tnChargeInterest, "tnCreditInterest", tnCreditInterest,
                "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode,
                "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tlCalculateinterest", tlCalculateinterest, "tnIgnoreAdhoc", tnIgnoreAdhoc, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnAboveage", tnAboveage,
                "tnIgnorePoavaluation", tnIgnorePoavaluation, "tnDeducttodayqty", tnDeducttodayqty, "tdPoadate", tdPoadate).Tables[0].Copy();
        }

        /// <summary>
        /// The margin funding risk with its charges (procedure RelMarginFundingriskfactor):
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
            // The four trailing options default to 0, so a caller that stops at tdPoadate sends 0
            // for tnIgnorefundedstocks, tnExcludesebimtfledgerbalance, tnFastmethod and
            // tnIntradaymargin. These values are sent explicitly, not left out. As in
            // MarginFundingriskfactor, only a copy of the first table is returned, and the pairs
            // must keep the name-then-value order the session expects.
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
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnAboveage", tnAboveage, "tnDeducttodayqty", tnDeducttodayqty,
                "tdPoadate", tdPoadate, "tnIgnorefundedstocks", tnIgnorefundedstocks, "tnExcludesebimtfledgerbalance", tnExcludesebimtfledgerbalance,
                "tnFastmethod", tnFastmethod, "tnIntradaymargin", tnIntradaymargin).Tables[0].Copy();
        }

        /// <summary>
        /// The breakup of a client's (or branch's) margin funding risk (procedure
        /// RelMarginFundingbreakup): his ledger, margin, stocks and charges one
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
            // The whole DataSet is returned uncopied because the breakup comes back as several
            // tables. Callers index into it themselves, and it stays tied to whatever the session
            // built. tnIgnorefundedstocks and tnFastmethod default to 0 and are always sent.
            return loLdcommon.Ld_Procedure("RelMarginFundingbreakup", new string[0], "tcBackend", tcBackend, "tnHaircut", tnHaircut, "tdStartdate", tdStartdate,
                "tnlosspercentage", tnlosspercentage, "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb, "tnAngleselection", tnAngleselection,
                "tdCashpayindate", tdCashpayindate, "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tlCategoryclient", tlCategoryclient,
                "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup,
                "tcClientcode", tcClientcode, "tcBranchcode", tcBranchcode, "tdCommoditydate", tdCommoditydate, "tcComFirmnumber", tcComFirmnumber,
                "tnChargeInterest", tnChargeInterest, "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate,
                "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin,
                "tdSpandate", tdSpandate, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnAboveage", tnAboveage, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag,
                "tdPoadate", tdPoadate, "tnIgnorefundedstocks", tnIgnorefundedstocks, "tnFastmethod", tnFastmethod);
        }

        /// <summary>
        /// Imports the bank's RTGS/NEFT statement (tcFilename): hands its lines to the procedure
        /// RtgsNeftImport, which matches them to the payments, and writes the
        /// payments it matched to a file in tcFilepath, named in tcBankfilename. Returns the rows
        /// matched.
        /// </summary>
        public DataTable RtgsNeftImport(int tnAngleselection, ldclasslibrary loLdcommon, string tcFilename, string tcFilepath, out string tcBankfilename)
        {
            // An out parameter must be set on every path. It is set first so that both failure
            // returns below leave it as an empty string rather than unassigned.
            tcBankfilename = string.Empty;
            // A blank or whitespace-only name, or a path that does not exist, stops here before
            // any database call. The reason goes into the session's gcErrormessage and null is
            // returned, so callers must test for null and then read that message.
            if (string.IsNullOrWhiteSpace(tcFilename) || !System.IO.File.Exists(tcFilename))
            {
                loLdcommon.gcErrormessage = "File: '" + tcFilename + "' not found";
                return null;
            }
            // The file's whole text, not its path, is sent under the name tcFilename, so the
            // procedure parses the statement lines itself. ReadAllText loads the entire file into
            // memory at once.
            DataTable loDatatable = loLdcommon.Ld_Procedure("RtgsNeftImport", new string[0], "tnAngleselection", tnAngleselection, "tcFilename", System.IO.File.ReadAllText(tcFilename)).Tables[0].Copy();
            // The output is written only when the session's message equals gcProcedureDone. Any
            // other message gives null here without touching the disk. The name is "Rtgsneft_"
            // plus the source file's name, without its folder, written comma-separated under
            // tcFilepath. For example, C:\in\stmt.txt gives Rtgsneft_stmt.txt.
            string lcFile = loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone ? null : oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Rtgsneft_" + System.IO.Path.GetFileName(tcFilename), ",");
            // A null here comes either from a failed procedure or from Writefile returning null.
            // In both cases the matched table is discarded and tcBankfilename stays empty.
            if (lcFile == null)
                return null;
            // The caller gets back whatever name Writefile returned, and only on full success,
            // together with the matched rows.
            tcBankfilename = lcFile;
            return loDatatable;
        }

        /// <summary>The cheques accepted from the clients of the firms in the filter, for export.</summary>
        public DataTable CqAcceptexport(string tcFirmfilter, ldclasslibrary loLdcommon)
        {
            // Takes only the first table of the result, copied away from its DataSet. No error
            // message is checked here, so a caller must read gcErrormessage itself to tell an
            // empty export from a failed one.
            return loLdcommon.Ld_Procedure("CqAcceptexport", new string[0], "tcFirmfilter", tcFirmfilter).Tables[0].Copy();
        }


        /// <summary>Frees the tables the reports of this class filled.</summary>
        public void Dispose()
        {
            // These two tables are disposed without a null check. The two public tables below are
            // checked because they stay null until a report fills them.
            firstTable.Dispose();
            secondTable.Dispose();
            if (gcdatatable != null)
                gcdatatable.Dispose();
            if (dtClientmaster != null)
                dtClientmaster.Dispose();
            // Tells the runtime no finalizer run is needed, since the tables were already freed
            // here.
            GC.SuppressFinalize(this);
        }

        /// <summary>The payment release of the normal clients, with the cash VaR margin, funded stocks and MTF ledger balance left out as asked, by the fast, intraday-margin, member-net and interest methods given.</summary>
        public DataSet Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate,
            double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate,
            string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks,
            string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup,
            ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd,
            int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode,
            double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges,
            int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket,
            DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic,
            int tnRtgsgeneratechequeno, string tcBankvouchxmlfile, string tcRtgsseries, int tnExcludepoa, ldclasslibrary loAldeRia, ldclasslibrary loLdmasters,
            string tcPayxmlfile, string tcPaytrfxmlfile, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludesuspendedscrip,
            DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnAboveage,
            int tnIgnoreNriclient, int tnIgnorePoavaluation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin, int tnIgnoreFundedstocks,
            int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, int tnInterestnetmethod, int tnInterest5050mtf)
        {
            // Unlike the margin funding wrappers, this call also sends tnDatasessionid, tcDbfalias
            // and tcFirmnumber to the procedure. It names no output parameters.
            DataSet loResult = loLdcommon.Ld_Procedure("Paytoreleasenormal", new string[0], "tcBackend", tcBackend, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tnHaircut", tnHaircut, "tdStartdate", tdStartdate, "tnlosspercentage", tnlosspercentage,
                "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb, "tnAngleselection", tnAngleselection, "tdCashpayindate", tdCashpayindate,
                "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tlCategoryclient", tlCategoryclient,
                "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance, "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks,
                "tcFirmFilter", tcFirmFilter, "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tcFirmnumber", tcFirmnumber,
                "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup, "tnLoginfirm", tnLoginfirm, "tcSeries", tcSeries, "tnClitypeusd", tnClitypeusd,
                "tnProdtypeusd", tnProdtypeusd, "tnBdrcodeusd", tnBdrcodeusd, "tnClicatusd", tnClicatusd, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo,
                "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin,
                "tdCommoditydate", tdCommoditydate, "tcComFirmnumber", tcComFirmnumber, "tnSchemeper", tnSchemeper, "tnDelayedpaycharges", tnDelayedpaycharges,
                "tnDpcharges", tnDpcharges, "tdDpstartdate", tdDpstartdate, "tdDpenddate", tdDpenddate, "tnBentopoolcharge", tnBentopoolcharge,
                "tnIntercharge", tnIntercharge, "tnOffmarket", tnOffmarket, "tdMarketdate", tdMarketdate, "tnInpercentage", tnInpercentage, "tnBothside", tnBothside,
                "tnPerscriponlyonce", tnPerscriponlyonce, "tcDematfilter", tcDematfilter, "tnIgnoremaxlogic", tnIgnoremaxlogic,
                "tnRtgsgeneratechequeno", tnRtgsgeneratechequeno, "tcBankvouchxmlfile", tcBankvouchxmlfile, "tcRtgsseries", tcRtgsseries,
                "tnExcludepoa", tnExcludepoa, "tcPayxmlfile", tcPayxmlfile, "tcPaytrfxmlfile", tcPaytrfxmlfile, "tnOnlyIntraday", tnOnlyIntraday,
                "tnSpanchargecode", tnSpanchargecode, "tnFuturereceipt", tnFuturereceipt, "tnExcludesuspendedscrip", tnExcludesuspendedscrip,
                "tdSpandate", tdSpandate, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnIgnoreAdhoc", tnIgnoreAdhoc, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnAboveage", tnAboveage, "tnIgnoreNriclient", tnIgnoreNriclient,
                "tnIgnorePoavaluation", tnIgnorePoavaluation, "tnDeducttodayqty", tnDeducttodayqty, "tdPoadate", tdPoadate,
                "tnIgnoreCashVarmargin", tnIgnoreCashVarmargin, "tnIgnoreFundedstocks", tnIgnoreFundedstocks,
                "tnExcludeSebimtfledgerbalance", tnExcludeSebimtfledgerbalance, "tnFastmethod", tnFastmethod, "tnIntradaymargin", tnIntradaymargin,
                "tnMembernetMargin", tnMembernetMargin, "tnInterestnetmethod", tnInterestnetmethod, "tnInterest5050mtf", tnInterest5050mtf);
            // The whole DataSet goes back uncopied, so the caller reads the release tables by
            // position. Whether the procedure succeeded is not checked here and has to be read
            // from the session's gcErrormessage.
            return loResult;
        }
    }
}
