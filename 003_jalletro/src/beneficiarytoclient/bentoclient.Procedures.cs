/*
 * Wraps the database procedures behind the beneficiary-to-client transfer and pledge screens. Each
 * bentoclient method hands its arguments unchanged to the session's Ld_Procedure, named after the
 * procedure, as alternating name and value pairs, and then shapes the reply: a bool from the
 * session status, a raw DataSet, a status string plus an extra table, or a Pledgerequeststatus
 * read from the first result table. bentoclient keeps no fields of its own, so its methods need no
 * set call order. Whatever they share travels through the ldclasslibrary session passed in and
 * through the XML file names the caller supplies.
 */
using System;
using System.Data;
using Ldcommon;

namespace beneficiarytoclient
{
    /// <summary>
    /// The beneficiary-to-beneficiary members DAL asks bentoclient for that no file holds. Each runs
    /// the procedure of its name through the session (ldclasslibrary.Ld_Procedure); the status is
    /// left in the session's gcErrormessage.
    /// </summary>
    public partial class bentoclient
    {
        /// <summary>
        /// Adds the transfers chosen in the XML file, for the transfer and execution dates, with
        /// the reason and the settlement (exchange, group, number) they are booked under; entered
        /// per product when tlProductwiseentry is set. True when the procedure is done.
        /// </summary>
        public bool BentoBenAddition(ldclasslibrary loLdcommon, string tcXmlFile, DateTime tdTransferdate, DateTime tdExecutiondate,
            string tcReason, string tcExchcode, string tcGroupcode, string tcVallan, bool tlProductwiseentry)
        {
            // The quoted names are the argument names the procedure receives, kept separate from
            // the C# parameter names. Renaming a C# parameter changes nothing for the procedure,
            // but editing a literal does. Each literal must stay directly before its value:
            // dropping one entry shifts every later name onto the wrong value. The DataSet this
            // call returns is not kept, because only the session status decides the result.
            loLdcommon.Ld_Procedure("BentoBenAddition", new string[0], "tcXmlFile", tcXmlFile, "tdTransferdate", tdTransferdate,
                "tdExecutiondate", tdExecutiondate, "tcReason", tcReason, "tcExchcode", tcExchcode, "tcGroupcode", tcGroupcode,
                "tcVallan", tcVallan, "tlProductwiseentry", tlProductwiseentry);
            // A plain string comparison with gcProcedureDone, so any other text, including an
            // empty message, gives false. For example, if the procedure leaves a failure message
            // in gcErrormessage, the method returns false and the message stays on the session for
            // the caller to show.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Beneficiary to client for the pledge angle, in the newer screen's form, which also takes
        /// the CUSPA-account-only and release-virtual-entries options.
        /// </summary>
        public DataSet Pledgetoclient(int tnDatasessionid, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto,
            int tnIgnoreamount, int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate,
            DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBackend,
            short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, short tnIncludefobal,
            string tcBranchFilter, short tnProcessrequest, ldclasslibrary loLdcommon, string tcDpid,
            string tcBencolldetails, string tcGrossdetails, int tnIncludemargin, string tcFirmfilter,
            int tnMarformula, ldclasslibrary loAldeRia, ldclasslibrary loLdmasters, DateTime tdPledgedate,
            int tnTransfermodeclearance, string tcBenidxmlfile, int tnDonotSquareoff,
            int tnShortageacrossproduct, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            // Values keep their declared C# types, such as short for tnDisplayledgerbalances and
            // tnProcessrequest and int for tnHaircut, so changing a parameter's type changes what
            // is handed to Ld_Procedure. tdPledgedate sits after tnMarformula in this list even
            // though it comes later in the signature; keep each name beside its own value when
            // reordering.
            DataSet loResult = loLdcommon.Ld_Procedure("Pledgetoclient", new string[0],
                "tnDatasessionid", tnDatasessionid, "tnAngleselection", tnAngleselection,
                "tdEffectivedate", tdEffectivedate, "tdFinupto", tdFinupto, "tnIgnoreamount", tnIgnoreamount,
                "tnHaircut", tnHaircut, "tdTransferdate", tdTransferdate, "tdPayoutdate", tdPayoutdate,
                "tdTodaydate", tdTodaydate, "tdHoldingupto", tdHoldingupto, "tdExecutiondate", tdExecutiondate,
                "tcBackend", tcBackend, "tnDisplayledgerbalances", tnDisplayledgerbalances,
                "tnClearbalance", tnClearbalance, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnIncludefobal", tnIncludefobal, "tcBranchFilter", tcBranchFilter,
                "tnProcessrequest", tnProcessrequest, "tcDpid", tcDpid, "tcBencolldetails", tcBencolldetails,
                "tcGrossdetails", tcGrossdetails, "tnIncludemargin", tnIncludemargin, "tcFirmfilter", tcFirmfilter,
                "tnMarformula", tnMarformula, "tdPledgedate", tdPledgedate,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tcBenidxmlfile", tcBenidxmlfile,
                "tnDonotSquareoff", tnDonotSquareoff, "tnShortageacrossproduct", tnShortageacrossproduct,
                "tnOnlyCuspaaccount", tnOnlyCuspaaccount, "tnReleasevirtualentries", tnReleasevirtualentries);
            // The DataSet is returned without looking at gcErrormessage, so the caller has to read
            // the session's status before relying on the tables.
            return loResult;
        }

        /// <summary>
        /// The margin formula of the beneficiary-to-client transfer in the newer screen's form, which
        /// also takes the funded-stock, fast-method, intraday, member-net margin and interest options.
        /// </summary>
        public DataSet bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate,
            double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection,
            DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring,
            bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks,
            string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber,
            int tnBalancemargin, int tnProductgroup, ldclasslibrary loLdcommon, int tnLoginfirm, string tcSeries,
            int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest,
            int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff,
            string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate,
            string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges,
            DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge,
            double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside,
            int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa,
            string tcXmlFile, string tcReqXmlfile, bool tlRequested, int tnSpanchargecode, int tnFuturereceipt,
            int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
            int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation,
            int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks,
            int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin,
            double tnAdditionalfinper, double tnIgnoreamount, int tninterestnetmethod, int tnInterest5050mtf)
        {
            // Percentages, charges and amounts such as tnHaircut, tnOssalesper, tnBentopoolcharge
            // and tnIgnoreamount go through as double. Yes/no options go as int, except
            // tlCategoryclient and tlRequested, which go as bool. tcXmlFile and tcReqXmlfile name
            // the files the caller prepared for this run. All the dates are passed as given, with
            // no check here that a start date precedes its end date.
            DataSet loResult = loLdcommon.Ld_Procedure("bentoclimarginformula", new string[0],
                "tcBackend", tcBackend, "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias,
                "tnHaircut", tnHaircut, "tdStartdate", tdStartdate, "tnlosspercentage", tnlosspercentage,
                "tnProfitpercentage", tnProfitpercentage, "tnExcludevb", tnExcludevb,
                "tnAngleselection", tnAngleselection, "tdCashpayindate", tdCashpayindate,
                "tdFopayindate", tdFopayindate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tlCategoryclient", tlCategoryclient, "tnIgnorespan", tnIgnorespan, "tnClearbalance", tnClearbalance,
                "tnOssalesper", tnOssalesper, "tnClearStocks", tnClearStocks, "tcFirmFilter", tcFirmFilter,
                "tcExchangeFilter", tcExchangeFilter, "tcDatacriteria", tcDatacriteria, "tcFirmnumber", tcFirmnumber,
                "tnBalancemargin", tnBalancemargin, "tnProductgroup", tnProductgroup, "tnLoginfirm", tnLoginfirm,
                "tcSeries", tcSeries, "tnClitypeusd", tnClitypeusd, "tnProdtypeusd", tnProdtypeusd,
                "tnBdrcodeusd", tnBdrcodeusd, "tnClicatusd", tnClicatusd, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate,
                "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode,
                "tnChargeabove", tnChargeabove, "tnIncludemargin", tnIncludemargin,
                "tdCommoditydate", tdCommoditydate, "tcComFirmnumber", tcComFirmnumber, "tnSchemeper", tnSchemeper,
                "tnDelayedpaycharges", tnDelayedpaycharges, "tnDpcharges", tnDpcharges,
                "tdDpstartdate", tdDpstartdate, "tdDpenddate", tdDpenddate, "tnBentopoolcharge", tnBentopoolcharge,
                "tnIntercharge", tnIntercharge, "tnOffmarket", tnOffmarket, "tdMarketdate", tdMarketdate,
                "tnInpercentage", tnInpercentage, "tnBothside", tnBothside, "tnPerscriponlyonce", tnPerscriponlyonce,
                "tcDematfilter", tcDematfilter, "tnIgnoremaxlogic", tnIgnoremaxlogic, "tnExcludepoa", tnExcludepoa,
                "tcXmlFile", tcXmlFile, "tcReqXmlfile", tcReqXmlfile, "tlRequested", tlRequested,
                "tnSpanchargecode", tnSpanchargecode, "tnFuturereceipt", tnFuturereceipt,
                "tnExcludeSuspendedscrip", tnExcludeSuspendedscrip, "tdSpandate", tdSpandate,
                "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnage", tnage,
                "tnIgnorePOAValuation", tnIgnorePOAValuation, "tnDeducttodayqty", tnDeducttodayqty,
                "tdPoadate", tdPoadate, "tnIgnoreFundedstocks", tnIgnoreFundedstocks,
                "tnExcludeSebimtfledgerbalance", tnExcludeSebimtfledgerbalance, "tnFastmethod", tnFastmethod,
                "tnIntradaymargin", tnIntradaymargin, "tnMembernetMargin", tnMembernetMargin,
                "tnAdditionalfinper", tnAdditionalfinper, "tnIgnoreamount", tnIgnoreamount,
                "tninterestnetmethod", tninterestnetmethod, "tnInterest5050mtf", tnInterest5050mtf);
            // Returned as Ld_Procedure produced it; there is no status check or table selection,
            // so a failed run shows only through the session's gcErrormessage.
            return loResult;
        }

        /// <summary>
        /// The beneficiary-to-client formula in the newer screen's form, with the span exclusion, the
        /// pledge-request flag and the SEBI MTF ledger and cash margin options.
        /// </summary>
        public DataSet bentocliformula(DateTime tdFinupto, short tnIncludefobal, DateTime tdEffectivedate, int tnIgnorefirmnumber,
            int tnProductselection, int tnProductcode, int tnClearbalance, DateTime tdHoldingupto,
            double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate, ldclasslibrary loLdcommon,
            string tcFilepath, string tcXmlFile, string tcReqXmlfile, string tcDematdetails,
            int tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr, string tcFirmFilter,
            bool tlRequested, int tnExcludespan, int tnExcludeMutualfund, int tnPoaEffectivedate,
            DateTime tdPoaEffectivedate, int tnIncludemargin, int tnIncludecollateral, int tnAddPurchasehaircut,
            int tnExcludespanfortimes, int tnOnlyFinance, int tnIgnorepursales, int tnValfactorfirst,
            int tnTransfermodeclearance, DateTime tdSpandate, bool tlIsrequest, int tnchkExcludeSEBIMTFLedger,
            int tnIncludecashmargin)
        {
            // Both tlRequested and tlIsrequest are sent as separate flags. The tnPoaEffectivedate
            // option and the tdPoaEffectivedate date also travel as two separate arguments, so
            // setting the date alone does not turn the option on from this side.
            DataSet loResult = loLdcommon.Ld_Procedure("bentocliformula", new string[0],
                "tdFinupto", tdFinupto, "tnIncludefobal", tnIncludefobal, "tdEffectivedate", tdEffectivedate,
                "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnProductselection", tnProductselection,
                "tnProductcode", tnProductcode, "tnClearbalance", tnClearbalance, "tdHoldingupto", tdHoldingupto,
                "tnHaircut", tnHaircut, "tdPoadate", tdPoadate, "tdPayoutdate", tdPayoutdate,
                "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile, "tcReqXmlfile", tcReqXmlfile,
                "tcDematdetails", tcDematdetails, "tnIgnorevalfactor", tnIgnorevalfactor,
                "tnIgnoreamount", tnIgnoreamount, "tnStockholddr", tnStockholddr, "tcFirmFilter", tcFirmFilter,
                "tlRequested", tlRequested, "tnExcludespan", tnExcludespan,
                "tnExcludeMutualfund", tnExcludeMutualfund, "tnPoaEffectivedate", tnPoaEffectivedate,
                "tdPoaEffectivedate", tdPoaEffectivedate, "tnIncludemargin", tnIncludemargin,
                "tnIncludecollateral", tnIncludecollateral, "tnAddPurchasehaircut", tnAddPurchasehaircut,
                "tnExcludespanfortimes", tnExcludespanfortimes, "tnOnlyFinance", tnOnlyFinance,
                "tnIgnorepursales", tnIgnorepursales, "tnValfactorfirst", tnValfactorfirst,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tdSpandate", tdSpandate,
                "tlIsrequest", tlIsrequest, "tnchkExcludeSEBIMTFLedger", tnchkExcludeSEBIMTFLedger,
                "tnIncludecashmargin", tnIncludecashmargin);
            // The whole DataSet goes back to the caller, who picks the tables it needs; this
            // method does not check the status.
            return loResult;
        }

        /// <summary>
        /// The client-wise breakup of the transfer in the newer screen's form, in the order and with
        /// the partial-delivery, CUSPA-account-only and virtual-entry options given.
        /// </summary>
        public DataSet Pledgetoclientbreakup(ldclasslibrary loLdcommon, string tcXmlFile, int tnAscendingorder, int tnIgnorePartialdelivery,
            int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            // Only the XML file and four int options are sent; the rows to break up reach the
            // procedure through tcXmlFile, which the caller must have written beforehand.
            DataSet loResult = loLdcommon.Ld_Procedure("Pledgetoclientbreakup", new string[0],
                "tcXmlFile", tcXmlFile, "tnAscendingorder", tnAscendingorder,
                "tnIgnorePartialdelivery", tnIgnorePartialdelivery, "tnOnlyCuspaaccount", tnOnlyCuspaaccount,
                "tnReleasevirtualentries", tnReleasevirtualentries);
            // Returned without a status check, like the other DataSet methods in this class.
            return loResult;
        }

        /// <summary>
        /// Saves the beneficiary-to-client transfer of the XML files: the procedure's status, and its
        /// extra rows in tblExtra.
        /// </summary>
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdExecutiondate,
            string tcReasonfortransfer, DateTime tdTransferdate, ldclasslibrary loLdcommon, string tcFilepath,
            string tcXmlFile, string tcClientxmlfile, string tcAdditionalfile, out DataTable tblExtra,
            string tcReqXmlfile, bool tlGeneratepledgerequest, string tcUsername, string tcMacip,
            bool tlGenerateonlyotp)
        {
            // tcUsername and tcMacip go along with the save. tlGeneratepledgerequest and
            // tlGenerateonlyotp are passed as bools beside the four XML file names.
            DataSet loResult = loLdcommon.Ld_Procedure("bentocliinsert", new string[0],
                "tcExchcode", tcExchcode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tdExecutiondate", tdExecutiondate, "tcReasonfortransfer", tcReasonfortransfer,
                "tdTransferdate", tdTransferdate, "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile,
                "tcClientxmlfile", tcClientxmlfile, "tcAdditionalfile", tcAdditionalfile,
                "tcReqXmlfile", tcReqXmlfile, "tlGeneratepledgerequest", tlGeneratepledgerequest,
                "tcUsername", tcUsername, "tcMacip", tcMacip, "tlGenerateonlyotp", tlGenerateonlyotp);
            // Index 1 selects the procedure's second result table for tblExtra. The out parameter
            // is assigned before the status is read, so it is set on every normal return, whatever
            // status follows.
            tblExtra = ldclasslibrary.Ld_Table(loResult, 1);
            // Ld_Firstvalue supplies the string the caller gets back as the status; this method
            // does not compare it with gcProcedureDone.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Saves the pledge request of the newer screen (with the MTF pledge file) and gives back the
        /// request's status and OTP reference as the procedure's first row holds them.
        /// </summary>
        public Pledgerequeststatus SavePledgetoclient(string tcXmlFile, string tcClientxmlfile, ldclasslibrary loLdcommon, DateTime tdExecutiondate,
            string tcMachineIP, string tcReqXmlfile, string tcMtfPledgeXmlFilename)
        {
            // tcMachineIP and tcMtfPledgeXmlFilename are sent along with the three XML file names
            // and the execution date.
            DataSet loResult = loLdcommon.Ld_Procedure("SavePledgetoclient", new string[0],
                "tcXmlFile", tcXmlFile, "tcClientxmlfile", tcClientxmlfile, "tdExecutiondate", tdExecutiondate,
                "tcMachineIP", tcMachineIP, "tcReqXmlfile", tcReqXmlfile,
                "tcMtfPledgeXmlFilename", tcMtfPledgeXmlFilename);
            // Index 0 hands the first result table to the Pledgerequeststatus constructor. That
            // constructor turns an empty table or missing columns into empty strings, so the
            // caller tests for "" rather than null.
            return new Pledgerequeststatus(ldclasslibrary.Ld_Table(loResult, 0));
        }
    }
    /// <summary>
    /// The status of a pledge request as SavePledgetoclient's procedure gives it back in its first
    /// row: the request status ("R" while the exchange holds it) and the OTP reference.
    /// </summary>
    public class Pledgerequeststatus
    {
        /// <summary>
        /// The private setter means the value is fixed once the constructor has run; nothing
        /// outside this class can change it afterwards.
        /// </summary>
        public string crequeststatus { get; private set; }
        /// <summary>
        /// Filled from the column "creqotp", with the same empty-string fallback as crequeststatus.
        /// </summary>
        public string cReqOtp { get; private set; }

        /// <summary>
        /// The constructor is internal, so only code in this assembly, such as SavePledgetoclient,
        /// can build one from a procedure reply.
        /// </summary>
        internal Pledgerequeststatus(DataTable toResult)
        {
            // Only the first row is read, and any further rows are ignored. With zero rows, loRow
            // is null and both properties become "".
            DataRow loRow = toResult.Rows.Count > 0 ? toResult.Rows[0] : null;
            // Both the row and the column must be present, otherwise the value is "".
            // Convert.ToString gives "" for DBNull as well. For example, a reply row whose
            // crequeststatus is null, or a table without that column, both leave crequeststatus as
            // "".
            crequeststatus = loRow != null && toResult.Columns.Contains("crequeststatus") ? Convert.ToString(loRow["crequeststatus"]) : "";
            // The column name is looked up as "creqotp", spelled differently from the property
            // cReqOtp. A missing column or a DBNull value both leave cReqOtp as "", just as for
            // crequeststatus.
            cReqOtp = loRow != null && toResult.Columns.Contains("creqotp") ? Convert.ToString(loRow["creqotp"]) : "";
        }
    }
}
