/*
 * Gives the MTF transfer, square-off and OTP jobs one method per database procedure, each a thin
 * pass-through on the session the caller supplies. Values go to loLdcommon.Ld_Procedure as name
 * and value pairs, and the answer comes back as a detached copy of its first table, a single
 * string or a success flag. Three methods also fill ref parameters from the same answer, either
 * from named output values (tcOutputfile, tcJournalfile) or from the later tables at indexes 1 and
 * 2, so one call yields several results. Malphodoexport alone hands its work to the ageing library
 * instead. No state is kept between calls; the refresh, position, save and transfer procedures are
 * separate calls, and their order is left to the caller.
 */
using System;
using System.Data;
using Ldcommon;

namespace dradebex
{
    /// <summary>
    /// The SEBI MTF transfer jobs DAL asks Transactiontransfer for that no file holds a body for:
    /// each hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Transactiontransfer : IDisposable
    {
        /// <summary>Transactiontransfer holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // Asks the runtime not to run a finalizer for this object; since no state changes,
            // repeated calls are harmless.
            GC.SuppressFinalize(this);
        }

        /// <summary>The MALPHO export of the XML file, as the ageing library writes it.</summary>
        public DataTable Malphodoexport(ldclasslibrary loLdcommon, string tcXmlfilename, string tcFilepath)
        {
            // A new Ageingdetails is built for each call and not kept, so this class keeps no
            // state of its own. The session and both strings go to it unchanged, and its table is
            // returned as is, without the Copy the other methods make.
            return new Ageing.Ageingdetails().Malphodoexport(loLdcommon, tcXmlfilename, tcFilepath);
        }

        /// <summary>The MTF positions refreshed by the formula: global positions, funded, collateral, normal and POA stocks and span margin as on the dates given.</summary>
        public DataTable Sebimtfrefreshformula(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk,
            DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, DateTime tdFundedstockdate,
            DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst,
            int tnSebimtfinbothexchng, int tnIncluderepledge, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement,
            int tnEltalioDefaultSquareoff, int tnExcludedirectclients)
        {
            // Sends in one call parameters that the single-topic methods below send in parts. For
            // instance, tdSpandate and tnIncludefo also go to Sebimtfspanmargin, and
            // tdFundedstockdate and tnFundedstockatcost go to Sebimtffundedstocks. A pair name
            // edited here is therefore not edited there.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfrefreshformula", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tdPreviousdate", tdPreviousdate, "tdBankpreviousdate", tdBankpreviousdate, "tnClearBalance", tnClearBalance,
                "tdFinancedate", tdFinancedate, "tnIncludefo", tnIncludefo, "tnApplyelmonNormalstk", tnApplyelmonNormalstk, "tdVardate", tdVardate,
                "tnIncludenormalstk", tnIncludenormalstk, "tnIncludemarginac", tnIncludemarginac, "tdSqoffdate", tdSqoffdate, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode, "tcSqbooktypcode", tcSqbooktypcode,
                "tnSqsettlement", tnSqsettlement, "tdGlobalstartdate", tdGlobalstartdate, "tdFundedstockdate", tdFundedstockdate, "tdSpandate", tdSpandate,
                "tnIncludemarginbenstocks", tnIncludemarginbenstocks, "tdPoadate", tdPoadate, "tnIncludenoneligible", tnIncludenoneligible,
                "tnFundedstockatcost", tnFundedstockatcost, "tnMarksebimtffirst", tnMarksebimtffirst, "tnSebimtfinbothexchng", tnSebimtfinbothexchng,
                "tnIncluderepledge", tnIncluderepledge, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement,
                "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement, "tnEltalioDefaultSquareoff", tnEltalioDefaultSquareoff,
                "tnExcludedirectclients", tnExcludedirectclients);
            // A detached copy of the first table, owned by no DataSet, so the caller may add it to
            // its own DataSet. Tables[0] throws if the answer holds none.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The MTF global positions of the product between the global start and transaction dates.</summary>
        public DataTable Sebimtfglobalpositions(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            DateTime tdPreviousdate, DateTime tdVardate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode,
            string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, int tnMarksebimtffirst, DateTime tdFundedstockdate, DateTime tdSqoffdate,
            string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            // Nineteen pairs, carrying three sets of book codes: the plain exchange, book type and
            // settlement, the Sq set, and the T1 set. The square-off book name is spelled
            // tcSqbooktypcode, and the quoted string matches that spelling.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfglobalpositions", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tdPreviousdate", tdPreviousdate, "tdVardate", tdVardate, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode, "tcSqbooktypcode", tcSqbooktypcode,
                "tnSqsettlement", tnSqsettlement, "tdGlobalstartdate", tdGlobalstartdate, "tnMarksebimtffirst", tnMarksebimtffirst,
                "tdFundedstockdate", tdFundedstockdate, "tdSqoffdate", tdSqoffdate, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement,
                "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The MTF funded stocks of the product as on the funded-stock date, at cost when tnFundedstockatcost is 1.</summary>
        public DataTable Sebimtffundedstocks(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            DateTime tdVardate, DateTime tdSqoffdate, DateTime tdFundedstockdate, int tnFundedstockatcost)
        {
            // Seven pairs. The flag tnFundedstockatcost goes on as the int given; nothing here
            // limits it to 0 or 1.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtffundedstocks", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tdVardate", tdVardate, "tdSqoffdate", tdSqoffdate, "tdFundedstockdate", tdFundedstockdate,
                "tnFundedstockatcost", tnFundedstockatcost);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The MTF collateral of the product valued at the VaR date.</summary>
        public DataTable Sebimtfcollateral(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            int tnApplyelmonNormalstk, DateTime tdVardate, DateTime tdPoadate)
        {
            // Besides the VaR date, the POA date, the transaction date and tnApplyelmonNormalstk
            // are sent, so the valuation can depend on all of them.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfcollateral", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tnApplyelmonNormalstk", tnApplyelmonNormalstk, "tdVardate", tdVardate, "tdPoadate", tdPoadate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The normal stocks that count for the MTF product valued at the VaR date.</summary>
        public DataTable Sebimtfnormalstocks(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, int tnApplyelmonNormalstk, DateTime tdVardate,
            int tnIncludenormalstk, int tnIncludemarginbenstocks, int tnIncludenoneligible)
        {
            // Unlike the collateral and POA calls, no transaction date is sent; only the VaR date
            // and the three include flags shape the answer.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfnormalstocks", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tnApplyelmonNormalstk", tnApplyelmonNormalstk, "tdVardate", tdVardate, "tnIncludenormalstk", tnIncludenormalstk,
                "tnIncludemarginbenstocks", tnIncludemarginbenstocks, "tnIncludenoneligible", tnIncludenoneligible);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The span margin of the MTF product on the span date.</summary>
        public DataTable Sebimtfspanmargin(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, int tnClearBalance,
            DateTime tdFinancedate, DateTime tdSpandate, int tnIncludefo, int tnIncludemarginac)
        {
            // The pair string is "tnClearBalance" with a capital B, matching this parameter. The
            // refresh call sends the same spelling.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfspanmargin", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tnClearBalance", tnClearBalance, "tdFinancedate", tdFinancedate, "tdSpandate", tdSpandate,
                "tnIncludefo", tnIncludefo, "tnIncludemarginac", tnIncludemarginac);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The POA stocks that count for the MTF product valued at the VaR date.</summary>
        public DataTable Sebimtfpoastocks(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdVardate,
            DateTime tdPoadate, int tnApplyelmonNormalstk, int tnIncludenoneligible, int tnIncludenormalstk, int tnIncluderepledge)
        {
            // tnIncluderepledge reaches only this procedure, the refresh formula and the buy
            // transfer; the other stock calls never send it.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfpoastocks", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tdVardate", tdVardate, "tdPoadate", tdPoadate, "tnApplyelmonNormalstk", tnApplyelmonNormalstk,
                "tnIncludenoneligible", tnIncludenoneligible, "tnIncludenormalstk", tnIncludenormalstk, "tnIncluderepledge", tnIncluderepledge);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The CTCL default square-off of the exchange, book type and settlement (and its T+1 book).</summary>
        public DataTable Ctcldefaultsqoff(ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcT1Booktypecode,
            int tnT1Settlement, DateTime tdFundedstockdate)
        {
            // No product code or product type is sent, so this answer depends only on the
            // exchange, the two books with their settlements, and the funded-stock date.
            DataSet loResult = loLdcommon.Ld_Procedure("Ctcldefaultsqoff", new string[0], "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement, "tdFundedstockdate", tdFundedstockdate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The MTF positions to square off between the book types and settlements given.</summary>
        public DataTable SebimtfSqoffposition(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnIgnoremargincheck, int tnSebimtfinboth,
            string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            // The flag goes as "tnSebimtfinboth", while the refresh, save and transfer calls send
            // a flag under the name "tnSebimtfinbothexchng". The two strings are distinct names to
            // the procedures.
            DataSet loResult = loLdcommon.Ld_Procedure("SebimtfSqoffposition", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode,
                "tcSqbooktypcode", tcSqbooktypcode, "tnSqsettlement", tnSqsettlement, "tnIgnoremargincheck", tnIgnoremargincheck, "tnSebimtfinboth", tnSebimtfinboth,
                "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement, "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the MTF square-off between the book types and settlements given.</summary>
        public DataTable SaveSebimtfsqoffposition(ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnProductcode, DateTime tdTransactiondate, int tnIgnoremargincheck,
            int tnSebimtfinbothexchng, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            // Unlike the other save calls in this class, which return a string, this one returns
            // the first table of the answer, copied.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveSebimtfsqoffposition", new string[0], "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode, "tcSqbooktypcode", tcSqbooktypcode, "tnSqsettlement", tnSqsettlement,
                "tnProductcode", tnProductcode, "tdTransactiondate", tdTransactiondate, "tnIgnoremargincheck", tnIgnoremargincheck,
                "tnSebimtfinbothexchng", tnSebimtfinbothexchng, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement,
                "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Moves the MTF sale positions; the trades moved and the normal trades come back in the tables given.</summary>
        public string UpdateSebimtfsaletransfer(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            string tcCashsettlementfilter, ref DataTable tblTradedisplay, int tnSqoffsebimtffirst, int tnSebimtfinbothexchng, int tnEltalioDefaultSquareoff,
            string tcExchangecode, string tcBooktypecode, int tnSettlement, ref DataTable tblnormaltrade, string tcT1Booktypecode, int tnT1Settlement,
            DateTime tdFundedstockdate, int tnMovenormalsaletomtf, DateTime tdTminus1date, int tnTodeliverforsale, DateTime tdPoadate, int tnIgnorefreestocks)
        {
            // The two ref tables are not sent to the procedure and their incoming contents are
            // never read. They are only replaced afterwards, so a caller may pass null or empty
            // tables.
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateSebimtfsaletransfer", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tcCashsettlementfilter", tcCashsettlementfilter, "tnSqoffsebimtffirst", tnSqoffsebimtffirst,
                "tnSebimtfinbothexchng", tnSebimtfinbothexchng, "tnEltalioDefaultSquareoff", tnEltalioDefaultSquareoff, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement,
                "tdFundedstockdate", tdFundedstockdate, "tnMovenormalsaletomtf", tnMovenormalsaletomtf, "tdTminus1date", tdTminus1date,
                "tnTodeliverforsale", tnTodeliverforsale, "tdPoadate", tdPoadate, "tnIgnorefreestocks", tnIgnorefreestocks);
            // Table 1 of the answer becomes the trade display table and table 2 the normal trades,
            // both taken with Ld_Table. Table 0 is not copied here.
            tblTradedisplay = ldclasslibrary.Ld_Table(loResult, 1);
            tblnormaltrade = ldclasslibrary.Ld_Table(loResult, 2);
            // The string result is Ld_Firstvalue of the same answer, read after both tables have
            // been taken.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>Moves the MTF buy positions of the direct clients of the XML file.</summary>
        public DataTable UpdateDirectSebimtfbuytransfer(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            DateTime tdVardate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode,
            int tnSqsettlement, string tcDirectXmlfile, int tnIgnoremargincheck, int tnSebimtfinbothexchng, string tcT1Booktypecode, int tnT1Settlement,
            string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            // Works from the direct XML string and sends no voucher, narration or journal values.
            // Unlike UpdateSebimtfbuytransfer, it reads no output name and fills no ref tables.
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateDirectSebimtfbuytransfer", new string[0], "tnProductcode", tnProductcode,
                "tcProducttype", tcProducttype, "tdTransactiondate", tdTransactiondate, "tdVardate", tdVardate, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode, "tcSqbooktypcode", tcSqbooktypcode,
                "tnSqsettlement", tnSqsettlement, "tcDirectXmlfile", tcDirectXmlfile, "tnIgnoremargincheck", tnIgnoremargincheck,
                "tnSebimtfinbothexchng", tnSebimtfinbothexchng, "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement,
                "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The MTF positions to square off for want of the clients' OTP confirmation.</summary>
        public DataTable SebimtfOtpSquareoffposition(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcCashsettlementfilter, int tnIgnoreOpening,
            DateTime tdSqoffdate, string tcStatuscheck)
        {
            // Five pairs and no product code; the status check string and tnIgnoreOpening go on as
            // given.
            DataSet loResult = loLdcommon.Ld_Procedure("SebimtfOtpSquareoffposition", new string[0], "tdTransactiondate", tdTransactiondate,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tnIgnoreOpening", tnIgnoreOpening, "tdSqoffdate", tdSqoffdate, "tcStatuscheck", tcStatuscheck);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Posts the journal of the OTP square-off of the XML file, written to tcOutputfile. True when posted.</summary>
        public bool SebiMtfOtpSqoffjv(DateTime tdLedgerPosting, ldclasslibrary loLdcommon, int tnDatasessionid, string tcFilepath, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, ldclasslibrary loLdmasters, string tcNarrationline3,
            string tcNarrationline4, string tcOffsetaccount, ref string tcOutputfile, int tnProductcode, string tcValue, string tcXmlfile)
        {
            // tcOutputfile is both named in the output list and sent as an input pair with its
            // current value. It is read back afterwards by that same name.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiMtfOtpSqoffjv", new string[] { "tcOutputfile" }, "tdLedgerPosting", tdLedgerPosting,
                "tnDatasessionid", tnDatasessionid, "tcFilepath", tcFilepath, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcOffsetaccount", tcOffsetaccount, "tcOutputfile", tcOutputfile, "tnProductcode", tnProductcode,
                "tcValue", tcValue, "tcXmlfile", tcXmlfile);
            // Overwrites the caller's tcOutputfile with the output value of the call, so the value
            // passed in is replaced even when posting fails.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // Success is read from the session, not from the DataSet. gcErrormessage must equal
            // gcProcedureDone, and it is compared right after this call, before any other call on
            // the same session can change it.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>The trades of the OTP square-off of the settlements given.</summary>
        public DataTable SebimtfOtpTradeSquareoff(ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcCashsettlementfilter, string tcStatuscheck,
            string tcCashsettlementfilter1)
        {
            // The two settlement filters travel as separate pairs, tcCashsettlementfilter and
            // tcCashsettlementfilter1, so each may hold a different value.
            DataSet loResult = loLdcommon.Ld_Procedure("SebimtfOtpTradeSquareoff", new string[0], "tdTransactiondate", tdTransactiondate,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcStatuscheck", tcStatuscheck, "tcCashsettlementfilter1", tcCashsettlementfilter1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the OTP square-off trades of the XML file.</summary>
        public string SebimtfOtpTradeSquareoffsave(ldclasslibrary loLdcommon, string tcTradexmlfile)
        {
            // A single pair carries the trade XML. The string from Ld_Firstvalue is returned, and
            // no table reaches the caller.
            DataSet loResult = loLdcommon.Ld_Procedure("SebimtfOtpTradeSquareoffsave", new string[0], "tcTradexmlfile", tcTradexmlfile);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>The MTF pledges awaiting the clients' OTP confirmation.</summary>
        public DataTable getSebimtfOtpPledgeconfirmation(int tnAngleselection, ldclasslibrary loLdcommon, DateTime tdTranDate, DateTime tdT2date,
            int tcselection, int tnZeroBrokerage, DateTime tdTransactiondate, int tnIgnoreLMS, int tnIgnoreNRI, int tnIgnoreSEBIMTF, int tnIgnoreNRIUCC)
        {
            // Ten pairs. Both tdTranDate and tdTransactiondate are sent, along with tdT2date, so
            // the procedure receives three dates. The four ignore flags are ints passed unchanged.
            DataSet loResult = loLdcommon.Ld_Procedure("getSebimtfOtpPledgeconfirmation", new string[0], "tnAngleselection", tnAngleselection,
                "tdTranDate", tdTranDate, "tdT2date", tdT2date, "tcselection", tcselection, "tnZeroBrokerage", tnZeroBrokerage,
                "tdTransactiondate", tdTransactiondate, "tnIgnoreLMS", tnIgnoreLMS, "tnIgnoreNRI", tnIgnoreNRI, "tnIgnoreSEBIMTF", tnIgnoreSEBIMTF,
                "tnIgnoreNRIUCC", tnIgnoreNRIUCC);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Saves the OTP pledge confirmations of the XML file, with the agreement number when tnIncludeagreeno is 1.</summary>
        public string UpdateSebimtfotpPledge(ldclasslibrary loLdcommon, string tcTradexmlfile, string tcMachineIP, string tcDoneAt, int tnIncludeagreeno)
        {
            // The machine address and tcDoneAt strings are forwarded exactly as given, and the
            // string from Ld_Firstvalue is returned.
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateSebimtfotpPledge", new string[0], "tcTradexmlfile", tcTradexmlfile, "tcMachineIP", tcMachineIP,
                "tcDoneAt", tcDoneAt, "tnIncludeagreeno", tnIncludeagreeno);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>Moves the MTF buy positions of the main XML file and posts the journal of the series, written to tcJournalfile.</summary>
        public DataTable UpdateSebimtfbuytransfer(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate,
            DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk,
            DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, DateTime tdFundedstockdate,
            DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, string tcSebimtfMainxmlfile, ref DataTable tblSebimtfmaster,
            int tnStopfurthertransfer, ref DataTable tblSebimtfultil, int tnIncludenoneligible, string tcVoucherseries, DateTime tdVoucherdate,
            string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, ref string tcJournalfile, string tcFilepath,
            int tnIgnoremargincheck, string tcSeriestag, string tcOffsettaccount, int tnFundedstockatcost, int tnSebimtfinbothexchng, int tnMarksebimtffirst,
            int tnIncluderepledge, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnControlbuyingpower,
            int tnUsemarginaccount)
        {
            // The output list names tcJournalfile, and the same name is also sent as an input
            // pair. The two ref tables tblSebimtfmaster and tblSebimtfultil are not sent at all.
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateSebimtfbuytransfer", new string[] { "tcJournalfile" }, "tnProductcode", tnProductcode,
                "tcProducttype", tcProducttype, "tdTransactiondate", tdTransactiondate, "tdPreviousdate", tdPreviousdate, "tdBankpreviousdate", tdBankpreviousdate,
                "tnClearBalance", tnClearBalance, "tdFinancedate", tdFinancedate, "tnIncludefo", tnIncludefo, "tnApplyelmonNormalstk", tnApplyelmonNormalstk,
                "tdVardate", tdVardate, "tnIncludenormalstk", tnIncludenormalstk, "tnIncludemarginac", tnIncludemarginac, "tdSqoffdate", tdSqoffdate,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement, "tcSqExchangecode", tcSqExchangecode,
                "tcSqbooktypcode", tcSqbooktypcode, "tnSqsettlement", tnSqsettlement, "tdGlobalstartdate", tdGlobalstartdate, "tdFundedstockdate", tdFundedstockdate,
                "tdSpandate", tdSpandate, "tnIncludemarginbenstocks", tnIncludemarginbenstocks, "tdPoadate", tdPoadate, "tcSebimtfMainxmlfile", tcSebimtfMainxmlfile,
                "tnStopfurthertransfer", tnStopfurthertransfer, "tnIncludenoneligible", tnIncludenoneligible, "tcVoucherseries", tcVoucherseries,
                "tdVoucherdate", tdVoucherdate, "tcNarration1", tcNarration1, "tcNarration2", tcNarration2, "tcNarration3", tcNarration3,
                "tcNarration4", tcNarration4, "tcJournalfile", tcJournalfile, "tcFilepath", tcFilepath, "tnIgnoremargincheck", tnIgnoremargincheck,
                "tcSeriestag", tcSeriestag, "tcOffsettaccount", tcOffsettaccount, "tnFundedstockatcost", tnFundedstockatcost,
                "tnSebimtfinbothexchng", tnSebimtfinbothexchng, "tnMarksebimtffirst", tnMarksebimtffirst, "tnIncluderepledge", tnIncluderepledge,
                "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement, "tcT1Sqbooktypcode", tcT1Sqbooktypcode, "tnT1Sqsettlement", tnT1Sqsettlement,
                "tnControlbuyingpower", tnControlbuyingpower, "tnUsemarginaccount", tnUsemarginaccount);
            // The journal file name is read back first and replaces the caller's value whatever
            // the procedure did.
            tcJournalfile = ldclasslibrary.Ld_Output<string>(loResult, "tcJournalfile");
            // Tables 1 and 2 of the answer replace the two ref tables, and their old contents are
            // dropped. Table 0 is copied last as the return value.
            tblSebimtfmaster = ldclasslibrary.Ld_Table(loResult, 1);
            tblSebimtfultil = ldclasslibrary.Ld_Table(loResult, 2);
            return loResult.Tables[0].Copy();
        }
    }
}
