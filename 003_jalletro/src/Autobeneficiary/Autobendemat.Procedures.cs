/*
 * Passes each Autobendemat job to the database procedure of the same name through the session's
 * Ld_Procedure call and hands the answer back. Every method builds its call the same way: the
 * procedure name, an empty string array, and then alternating name strings and values in the order
 * the method declares them. Methods that return a DataTable take the first table of the answer and
 * copy it. The two formula methods return the whole data set, and the save methods reduce the
 * answer to a string or a flag. No state is kept between calls, so they can be made in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace Autobeneficiary
{
    /// <summary>
    /// The Autobendemat jobs DAL runs in forms no file holds a body for: each hands its values to
    /// the database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class Autobendemat : IDisposable
    {
        /// <summary>Autobendemat holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // Tells the runtime not to finalize this instance. Dispose does no other work, so
            // calling it twice does nothing more, and the methods keep working afterwards because
            // none of them reads instance state.
            GC.SuppressFinalize(this);
        }

        /// <summary>The clients of the CUSPA transfer to send an SMS or e-mail, by the filter given.</summary>
        public DataTable CuspaSmsemail(int tnDisplaycm, string tcFilter, ldclasslibrary loLdcommon)
        {
            // Each value travels beside its own name string. Renaming a C# parameter does not
            // change what the procedure receives; only editing the string does. tcFilter is sent
            // as given, so an empty filter reaches the procedure unchanged.
            DataSet loResult = loLdcommon.Ld_Procedure("CuspaSmsemail", new string[0], "tnDisplaycm", tnDisplaycm, "tcFilter", tcFilter);
            // Copy gives a table detached from loResult's DataSet, so the caller can add it to
            // another DataSet, since a DataTable can belong to only one. If the answer holds no
            // table, Tables[0] throws instead of giving an empty result.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The automatic beneficiary transfer in the form the older DAL piece calls, with no OTP
        /// filter; the written form takes that filter but filters nothing by it.
        /// </summary>
        public DataTable Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection,
            DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances,
            short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, ldclasslibrary loLdcommon,
            string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, ldclasslibrary loAldeRia, int tnPoaAccounttransfer, int tnSipformula,
            string tcBranchxmlfile, int tnHoldLasclient, int tnTransfermodeclearance, int tnPledgetransfer)
        {
            // Forwards all 27 values unchanged and in the same order, and appends an empty string
            // as the 28th argument. The overload that takes that extra string decides what the
            // empty value does.
            return Autobentransfer(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection, tdEffectivedate, tdFinupto, tnIgnoreamount,
                tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter,
                loLdcommon, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, loAldeRia, tnPoaAccounttransfer, tnSipformula, tcBranchxmlfile,
                tnHoldLasclient, tnTransfermodeclearance, tnPledgetransfer, "");
        }

        /// <summary>The automatic beneficiary transfer, the MTF OTP status ignored when tlIgnoreOtpMtfstatus, with the CUSPA pledge transfer valued at the VaR date.</summary>
        public DataTable Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection,
            DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances,
            short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, ldclasslibrary loLdcommon,
            string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, ldclasslibrary loAldeRia, int tnPoaAccounttransfer, int tnSipformula,
            string tcBranchxmlfile, int tnHoldLasclient, int tnTransfermodeclearance, int tnPledgetransfer, string tcOtpfilter, bool tlIgnoreOtpMtfstatus,
            int tnCuspaPledgetransfer, DateTime tdVardate)
        {
            // loLdcommon is not among the pairs because it is the session making the call.
            // tlIgnoreOtpMtfstatus goes as a bool and the dates go as DateTime values, not as
            // text.
            DataSet loResult = loLdcommon.Ld_Procedure("Autobentransfer", new string[0], "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tnAngleselection", tnAngleselection, "tdEffectivedate", tdEffectivedate,
                "tdFinupto", tdFinupto, "tnIgnoreamount", tnIgnoreamount, "tcDematsettlementfilter", tcDematsettlementfilter, "tcBackend", tcBackend,
                "tnDisplayledgerbalances", tnDisplayledgerbalances, "tnClearbalance", tnClearbalance, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcFirmfilter", tcFirmfilter, "tnIncludefobal", tnIncludefobal, "tcBranchFilter", tcBranchFilter, "tcDematdetails", tcDematdetails,
                "tnIncludemargin", tnIncludemargin, "tcCashsettlementfilter", tcCashsettlementfilter, "tnPoaAccounttransfer", tnPoaAccounttransfer,
                "tnSipformula", tnSipformula, "tcBranchxmlfile", tcBranchxmlfile, "tnHoldLasclient", tnHoldLasclient,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnPledgetransfer", tnPledgetransfer, "tcOtpfilter", tcOtpfilter,
                "tlIgnoreOtpMtfstatus", tlIgnoreOtpMtfstatus, "tnCuspaPledgetransfer", tnCuspaPledgetransfer, "tdVardate", tdVardate);
            // As in CuspaSmsemail, only the first table of the answer is returned, as a detached
            // copy. Any further tables the procedure answers with are dropped here.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The automatic beneficiary formula with the cash margin, only the CUSPA benefit, and the lowest VaR first as asked.</summary>
        public DataSet Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto,
            int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance,
            short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, ldclasslibrary loLdcommon, string tcDematdetails,
            int tnIncludemargin, string tcCashsettlementfilter, ldclasslibrary loAldeRia, double tnHaircut, int tnIgnorevalfactor, string tcXmlFile,
            int tnIgnorePartialdelivery, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIgnoreBencredit, DateTime tdPoadate,
            int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance,
            double tnAdditionalfinper, double tnAdditionalspanper, int tnIgnoreSebimtf, int tnPoaAccounttransfer, int tnIncludecashmargin,
            int tnOnlycuspabenefit, int tnLowestvarfirst)
        {
            // The haircut, the outstanding sales percentage, the additional percentages and
            // tnIgnorePoaamount go as double, the flags as int or short, and every date as a
            // DateTime. Each DateTime parameter is a non-nullable value, so a caller must always
            // supply some date for it.
            DataSet loResult = loLdcommon.Ld_Procedure("Autobenformula", new string[0], "tnDatasessionid", tnDatasessionid, "tnAngleselection", tnAngleselection,
                "tdTransactiondate", tdTransactiondate, "tdEffectivedate", tdEffectivedate, "tdFinupto", tdFinupto, "tnIgnoreamount", tnIgnoreamount,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tcBackend", tcBackend, "tnDisplayledgerbalances", tnDisplayledgerbalances,
                "tnClearbalance", tnClearbalance, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tcFirmfilter", tcFirmfilter, "tnIncludefobal", tnIncludefobal,
                "tcBranchFilter", tcBranchFilter, "tcDematdetails", tcDematdetails, "tnIncludemargin", tnIncludemargin,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tnHaircut", tnHaircut, "tnIgnorevalfactor", tnIgnorevalfactor, "tcXmlFile", tcXmlFile,
                "tnIgnorePartialdelivery", tnIgnorePartialdelivery, "tnPoaEffectivedate", tnPoaEffectivedate, "tdPoaEffectivedate", tdPoaEffectivedate,
                "tnIgnoreBencredit", tnIgnoreBencredit, "tdPoadate", tdPoadate, "tnAddPurchasehaircut", tnAddPurchasehaircut,
                "tnIgnoreOspurchases", tnIgnoreOspurchases, "tnOssalesper", tnOssalesper, "tnIgnorePoaamount", tnIgnorePoaamount, "tdSpandate", tdSpandate,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnAdditionalfinper", tnAdditionalfinper, "tnAdditionalspanper", tnAdditionalspanper,
                "tnIgnoreSebimtf", tnIgnoreSebimtf, "tnPoaAccounttransfer", tnPoaAccounttransfer, "tnIncludecashmargin", tnIncludecashmargin,
                "tnOnlycuspabenefit", tnOnlycuspabenefit, "tnLowestvarfirst", tnLowestvarfirst);
            // The whole data set is returned rather than a copied first table, so callers can read
            // every table the procedure answers with. Those tables stay attached to loResult's
            // DataSet.
            return loResult;
        }

        /// <summary>Saves the automatic beneficiary transfer of the XML file, with the POA account and CUSPA pledge transfers.</summary>
        public string SaveAutobentransfer(ldclasslibrary loLdcommon, string tcXmlFilename, DateTime tdTransactiondate, string tcExchBooktypefilter,
            int tnPledgetransfer, string tcEntrydoneat, string tcMachineIp, int tnPoaaccounttransfer, int tnCuspaPledgetransfer)
        {
            // This overload leaves all saving to the procedure. The seven-argument overload of the
            // same name reads the XML file and writes the rows itself through gcConn.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveAutobentransfer", new string[0], "tcXmlFilename", tcXmlFilename, "tdTransactiondate", tdTransactiondate,
                "tcExchBooktypefilter", tcExchBooktypefilter, "tnPledgetransfer", tnPledgetransfer, "tcEntrydoneat", tcEntrydoneat, "tcMachineIp", tcMachineIp,
                "tnPoaaccounttransfer", tnPoaaccounttransfer, "tnCuspaPledgetransfer", tnCuspaPledgetransfer);
            // The answer is reduced to the one string returned by calling
            // ldclasslibrary.Ld_Firstvalue statically on the whole data set.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>The POA transfer of the settlement, for NSDL (tnDepositorytype 0) or CDSL (1).</summary>
        public DataTable PoaTransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection,
            string tcDematsettlementfilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, DateTime tdTransactiondate, string tcDepository,
            int tnDepositorytype)
        {
            // tnDepositorytype is passed through as an int without any check here, so a value
            // other than 0 or 1 reaches the procedure as it is.
            DataSet loResult = loLdcommon.Ld_Procedure("PoaTransfer", new string[0], "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tnAngleselection", tnAngleselection,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tdTransactiondate", tdTransactiondate, "tcDepository", tcDepository,
                "tnDepositorytype", tnDepositorytype);
            // Returns the first table, copied, as the other table-returning methods do.
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the POA transfer instructions of the XML file, for NSDL (tnDepositorytype 0) or CDSL (1). True when saved.</summary>
        public bool PoaTransferadd(ldclasslibrary loLdcommon, string tcInstructionxmlfile, int tnDepositorytype)
        {
            // The returned data set is not read. The outcome is judged only from
            // loLdcommon.gcErrormessage after the call.
            DataSet loResult = loLdcommon.Ld_Procedure("PoaTransferadd", new string[0], "tcInstructionxmlfile", tcInstructionxmlfile,
                "tnDepositorytype", tnDepositorytype);
            // True only when gcErrormessage equals ldclasslibrary.gcProcedureDone. Any other text
            // gives false, and the caller can read that text for the reason.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The margin formula of the automatic beneficiary transfer, in the form the beneficiary-to-client
        /// screen calls.
        /// </summary>
        public DataSet Autobenmarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate,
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
            ldclasslibrary loAldeRia, int tnPoaAccounttransfer, double tnIgnorePoaamount, int tnIgnoreamount,
            int tnIgnorePartialdelivery, double tnAdditionalfinper, int tninterestnetmethod,
            int tnIgnoreCashVarmargin, int tnInterest5050mtf)
        {
            // Each value is sent under a name string spelled like its C# parameter, including the
            // lower-case tnlosspercentage, tnage and tninterestnetmethod. The bool values
            // tlCategoryclient and tlRequested go as bool, and the charges and percentages as
            // double.
            DataSet loResult = loLdcommon.Ld_Procedure("Autobenmarginformula", new string[0],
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
                "tnPoaAccounttransfer", tnPoaAccounttransfer, "tnIgnorePoaamount", tnIgnorePoaamount,
                "tnIgnoreamount", tnIgnoreamount, "tnIgnorePartialdelivery", tnIgnorePartialdelivery,
                "tnAdditionalfinper", tnAdditionalfinper, "tninterestnetmethod", tninterestnetmethod,
                "tnIgnoreCashVarmargin", tnIgnoreCashVarmargin, "tnInterest5050mtf", tnInterest5050mtf);
            // Returned whole, as in Autobenformula, so callers can read more than one table.
            return loResult;
        }
    }
}
