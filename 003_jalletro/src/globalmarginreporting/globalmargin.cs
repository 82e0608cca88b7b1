/*
 * Wraps a set of database procedures, one method per procedure, each building a single
 * Ld_Procedure call on the session object the caller supplies. Every call passes the procedure
 * name, an empty string array, and then alternating name strings and values. The methods differ
 * only in how they hand back the answer: the raw DataSet, a copy of its first table, a second
 * table taken through Ld_Table with index 1, or a true/false read from the session's
 * gcErrormessage. The class keeps no fields, so its methods share no state and can be called in
 * any order on one instance.
 */
using System;
using System.Data;
using Ldcommon;

namespace globalmarginreporting
{
    /// <summary>
    /// The globalmargin jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class globalmargin : IDisposable
    {
        /// <summary>
        /// Suppresses finalization of this instance; since the class holds no fields, nothing else
        /// is released here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns nothing directly; the caller's toDt variable is replaced with whatever Ld_Table
        /// takes from the result at index 1.
        /// </summary>
        public void Asianbtstexport(string tcValue, ref DataTable toDt, ldclasslibrary loLdcommon,
            string tcValue2, DateTime tdStartDate, string tcEXPDATE)
        {
            // Each value directly follows the string that names it, as in every call in this
            // class; adding or removing a value means adding or removing its name too, or every
            // later pair shifts out of step.
            DataSet loResult = loLdcommon.Ld_Procedure("Asianbtstexport", new string[0], "tcValue", tcValue,
                "tcValue2", tcValue2, "tdStartDate", tdStartDate, "tcEXPDATE", tcEXPDATE);
            // The table is taken through Ld_Table with index 1, not through Tables[0] as the other
            // single-table methods do, so this method depends on the procedure's result having a
            // second table.
            toDt = ldclasslibrary.Ld_Table(loResult, 1);
        }

        /// <summary>
        /// Passes the date range and the tnOnlyTdaybalance flag through unchanged; no check here
        /// that tdStartDate is not after tdEndDate.
        /// </summary>
        public DataTable Btstcalc(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate,
            int tnOnlyTdaybalance)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Btstcalc", new string[0], "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnOnlyTdaybalance", tnOnlyTdaybalance);
            // DataTable.Copy gives a table with the same schema and rows that belongs to no
            // DataSet, so the caller can change or add it elsewhere without touching loResult. If
            // the procedure returns no tables, Tables[0] throws an IndexOutOfRangeException.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Reports success rather than data: the boolean is the only result the caller receives.
        /// </summary>
        public bool Btstcalccloseout(string tcMarginreqfile, ldclasslibrary loLdcommon,
            DateTime tdExecutiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Btstcalccloseout", new string[0],
                "tcMarginreqfile", tcMarginreqfile, "tdExecutiondate", tdExecutiondate);
            // True only when the session's gcErrormessage equals gcProcedureDone after the call;
            // any other message, including one left over in the field, gives false.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Sends the transaction date, two XML file names and a file path, then reports success by
        /// the same message check as Btstcalccloseout.
        /// </summary>
        public bool globalmarginsave(ldclasslibrary loLdcommon, DateTime tdTransactiondate,
            string tcMtmrepxmlfile, string tcMarginbreakupXmlfile, string tcFilepath,
            ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("globalmarginsave", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcMtmrepxmlfile", tcMtmrepxmlfile,
                "tcMarginbreakupXmlfile", tcMarginbreakupXmlfile, "tcFilepath", tcFilepath);
            // The outcome is read from loLdcommon, the session that ran the procedure, not from
            // loLdcommon2.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Returns the DataSet that Ld_Procedure produced, not a copy, so tables the caller edits
        /// are the procedure's own result objects.
        /// </summary>
        public DataSet globalposbreakup(DateTime tdMarketdate, int tnDatasessionid, string tcNsefocode,
            string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate,
            ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement,
            string tcBackend, string tcOperation, int tnBenstocks, int tnLasPoastock, DateTime tdPoadate,
            DateTime tdBentopooldate, DateTime tdBentopoolenddate, int tnEnablerules, string tcMcxfocode,
            int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition,
            int tnBentopoolactualcr, string tcMcxcomexchange, string tcNcdexcomexchange,
            string tcNmceexchange, int tnApplybouncedebit, DateTime tdMtmFinancedate, int tnIgnorespan,
            int tnPersonalpoastocks, int tnExcludecashmargin, int tnExcludeSebimtf, string tcIcexexchangecode,
            int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange,
            int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnCashsettlement,
            int tnPledgeinvocation, DateTime tdMtmplus2financedate, int tnNetMtmcredit, int tnIncludet1credit,
            DateTime tdTranminus1date, DateTime tdTranminus2date, DateTime tdTranminus3date,
            int tnExcludefomargin, int tnIgnoremarginbenefit, int tnMtf20percentbenefit,
            int tnIncludeEPNReversal, int tnEPN80Benefit)
        {
            // The names are sent in a different order from the method's parameters, for example
            // tdIllstartdate comes before tdTransactiondate here; each value is still paired with
            // the name of the parameter it came from, so reordering parameters in the signature
            // never changes what is sent.
            DataSet loResult = loLdcommon.Ld_Procedure("globalposbreakup", new string[0],
                "tdMarketdate", tdMarketdate, "tnDatasessionid", tnDatasessionid, "tcNsefocode", tcNsefocode,
                "tcMcxcurcode", tcMcxcurcode, "tcNsecurcode", tcNsecurcode, "tcBsefocode", tcBsefocode,
                "tdIllstartdate", tdIllstartdate, "tdTransactiondate", tdTransactiondate,
                "tdFinancedate", tdFinancedate, "tnSettlement", tnSettlement, "tcBackend", tcBackend,
                "tcOperation", tcOperation, "tnBenstocks", tnBenstocks, "tnLasPoastock", tnLasPoastock,
                "tdPoadate", tdPoadate, "tdBentopooldate", tdBentopooldate,
                "tdBentopoolenddate", tdBentopoolenddate, "tnEnablerules", tnEnablerules,
                "tcMcxfocode", tcMcxfocode, "tnEntireclients", tnEntireclients, "tcBsecurcode", tcBsecurcode,
                "tnClearbalance", tnClearbalance, "tnMasterstockposition", tnMasterstockposition,
                "tnBentopoolactualcr", tnBentopoolactualcr, "tcMcxcomexchange", tcMcxcomexchange,
                "tcNcdexcomexchange", tcNcdexcomexchange, "tcNmceexchange", tcNmceexchange,
                "tnApplybouncedebit", tnApplybouncedebit, "tdMtmFinancedate", tdMtmFinancedate,
                "tnIgnorespan", tnIgnorespan, "tnPersonalpoastocks", tnPersonalpoastocks,
                "tnExcludecashmargin", tnExcludecashmargin, "tnExcludeSebimtf", tnExcludeSebimtf,
                "tcIcexexchangecode", tcIcexexchangecode, "tnApplyCommoditylogic", tnApplyCommoditylogic,
                "tcBsecomexchange", tcBsecomexchange, "tcNsecomexchange", tcNsecomexchange,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tcBsecashexchange", tcBsecashexchange,
                "tcNsecashexchange", tcNsecashexchange, "tnCashsettlement", tnCashsettlement,
                "tnPledgeinvocation", tnPledgeinvocation, "tdMtmplus2financedate", tdMtmplus2financedate,
                "tnNetMtmcredit", tnNetMtmcredit, "tnIncludet1credit", tnIncludet1credit,
                "tdTranminus1date", tdTranminus1date, "tdTranminus2date", tdTranminus2date,
                "tdTranminus3date", tdTranminus3date, "tnExcludefomargin", tnExcludefomargin,
                "tnIgnoremarginbenefit", tnIgnoremarginbenefit,
                "tnMtf20percentbenefit", tnMtf20percentbenefit, "tnIncludeEPNReversal", tnIncludeEPNReversal,
                "tnEPN80Benefit", tnEPN80Benefit);
            // No copying or table selection here, unlike globalposmargincalc; a caller that needs
            // an independent table must copy it itself.
            return loResult;
        }

        /// <summary>
        /// Yields two tables: the out parameter toTblMtmwithmargin and the return value. The
        /// exchange codes come last in this signature, while globalposbreakup takes them mixed
        /// among its other arguments.
        /// </summary>
        public DataTable globalposmargincalc(DateTime tdMarketdate, int tnDatasessionid,
            DateTime tdIllstartdate, ldclasslibrary loLdcommon, DateTime tdTransactiondate,
            DateTime tdFinancedate, int tnSettlement, string tcBackend, int tnBenstocks, int tnLasPoastock,
            DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, string tcTcoperation,
            int tnEnablerules, string tcFilepath, int tnPoamovement, int tnEntireclients,
            out DataTable toTblMtmwithmargin, int tnClearbalance, int tnMasterstockposition,
            int tnBentopoolactualcr, DateTime tdMtmfinancedate, ldclasslibrary loLdcommon2,
            int tnApplybouncedebit, DateTime tdMargincrdate, int tnIgnorespan, int tnFamilymargincredit,
            int tnPersonalpoastocks, int tnExcludecashmargin, DateTime tdMargincr1date, int tnNetMtmcredit,
            int tnExcludeSebimtf, DateTime tdTplus1date, int tnApplyCommoditylogic, int tnIgnorecusaaccount,
            int tnCashsettlement, int tnPledgeinvocation, DateTime tdMtmplus2financedate,
            int tnIncludet1credit, DateTime tdTranminus2date, DateTime tdTranminus1date,
            DateTime tdTranminus3date, int tnFullEarlypayincredit, int tnExcludefomargin,
            int tnIgnoremarginbenefit, int tnMtf20percentbenefit, int tnIncludeEPNReversal,
            int tnEPN80Benefit, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange,
            string tcBsefexchange, string tcMcxcapexchange, string tcBsecurexchange, string tcMcxcomexchange,
            string tcNcdexexchange, string tcNmceexchange, string tcIcexexchange, string tcNsecomexchange,
            string tcBsecomexchange, string tcNsecashexchange, string tcBsecashexchange,
            int tnSnapshotpeakcalc)
        {
            // The tnSnapshotpeakcalc flag goes to this procedure and to marginexport alike, so a
            // caller that runs both with one setting keeps their peak handling in step.
            DataSet loResult = loLdcommon.Ld_Procedure("globalposmargincalc", new string[0],
                "tdMarketdate", tdMarketdate, "tnDatasessionid", tnDatasessionid,
                "tdIllstartdate", tdIllstartdate, "tdTransactiondate", tdTransactiondate,
                "tdFinancedate", tdFinancedate, "tnSettlement", tnSettlement, "tcBackend", tcBackend,
                "tnBenstocks", tnBenstocks, "tnLasPoastock", tnLasPoastock, "tdPoadate", tdPoadate,
                "tdBentopooldate", tdBentopooldate, "tdBentopoolenddate", tdBentopoolenddate,
                "tcTcoperation", tcTcoperation, "tnEnablerules", tnEnablerules, "tcFilepath", tcFilepath,
                "tnPoamovement", tnPoamovement, "tnEntireclients", tnEntireclients,
                "tnClearbalance", tnClearbalance, "tnMasterstockposition", tnMasterstockposition,
                "tnBentopoolactualcr", tnBentopoolactualcr, "tdMtmfinancedate", tdMtmfinancedate,
                "tnApplybouncedebit", tnApplybouncedebit, "tdMargincrdate", tdMargincrdate,
                "tnIgnorespan", tnIgnorespan, "tnFamilymargincredit", tnFamilymargincredit,
                "tnPersonalpoastocks", tnPersonalpoastocks, "tnExcludecashmargin", tnExcludecashmargin,
                "tdMargincr1date", tdMargincr1date, "tnNetMtmcredit", tnNetMtmcredit,
                "tnExcludeSebimtf", tnExcludeSebimtf, "tdTplus1date", tdTplus1date,
                "tnApplyCommoditylogic", tnApplyCommoditylogic, "tnIgnorecusaaccount", tnIgnorecusaaccount,
                "tnCashsettlement", tnCashsettlement, "tnPledgeinvocation", tnPledgeinvocation,
                "tdMtmplus2financedate", tdMtmplus2financedate, "tnIncludet1credit", tnIncludet1credit,
                "tdTranminus2date", tdTranminus2date, "tdTranminus1date", tdTranminus1date,
                "tdTranminus3date", tdTranminus3date, "tnFullEarlypayincredit", tnFullEarlypayincredit,
                "tnExcludefomargin", tnExcludefomargin, "tnIgnoremarginbenefit", tnIgnoremarginbenefit,
                "tnMtf20percentbenefit", tnMtf20percentbenefit, "tnIncludeEPNReversal", tnIncludeEPNReversal,
                "tnEPN80Benefit", tnEPN80Benefit, "tcNseexchange", tcNseexchange,
                "tcNsecurexchange", tcNsecurexchange, "tcMcxcurexchange", tcMcxcurexchange,
                "tcBsefexchange", tcBsefexchange, "tcMcxcapexchange", tcMcxcapexchange,
                "tcBsecurexchange", tcBsecurexchange, "tcMcxcomexchange", tcMcxcomexchange,
                "tcNcdexexchange", tcNcdexexchange, "tcNmceexchange", tcNmceexchange,
                "tcIcexexchange", tcIcexexchange, "tcNsecomexchange", tcNsecomexchange,
                "tcBsecomexchange", tcBsecomexchange, "tcNsecashexchange", tcNsecashexchange,
                "tcBsecashexchange", tcBsecashexchange, "tnSnapshotpeakcalc", tnSnapshotpeakcalc);
            // The out table is set before the return line, as C# requires for out parameters on
            // every normal exit; it is a copy of the table Ld_Table takes at index 1, detached
            // from loResult.
            toTblMtmwithmargin = ldclasslibrary.Ld_Table(loResult, 1).Copy();
            // Returns a detached copy of the first table. A call therefore needs at least two
            // tables in the result: one for Tables[0] and one for Ld_Table at index 1.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes three session objects, but the procedure is run through loLdcommon alone.
        /// </summary>
        public DataSet margin(DateTime tdSqlDate, int tnDatasessionid, ldclasslibrary loLdcommon,
            string tcBackend, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3, int tnEntireclients,
            string tcMarginxmlfile, int tnCommonfileformat)
        {
            // Sends the date, the data session id, the backend, the entire-clients flag, the XML
            // file name and the file-format flag, in the same order as the signature.
            DataSet loResult = loLdcommon.Ld_Procedure("margin", new string[0], "tdSqlDate", tdSqlDate,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tnEntireclients", tnEntireclients, "tcMarginxmlfile", tcMarginxmlfile,
                "tnCommonfileformat", tnCommonfileformat);
            // The whole DataSet is returned as is, with every table the procedure produced, in its
            // order.
            return loResult;
        }

        /// <summary>
        /// Gives back three things: a copy of the first table as the return value, a copy of the
        /// table Ld_Table takes at index 1 through toTblMtmrepsmod, and the full result through
        /// loMarginset.
        /// </summary>
        public DataTable marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile,
            string tcMcxcurxmlfile, string tcBsefxmlfile, string tcMcxfoxmlfile, ldclasslibrary loLdcommon,
            string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile,
            string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange,
            string tcBsefexchange, DateTime tdTransactiondate, string tcMcxcapexchange,
            string tcMcxcapmarginfile, int tnDatasessionid, string tcFilepath, string tcBackend,
            string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile, string tcMcxcomexchange,
            string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange,
            string tcNcdexmarginfile, string tcNcdexxmlfile, string tcNmceexchange, string tcNmceexchangefile,
            string tcNmcexmlfile, ldclasslibrary loLdcommon2, out DataTable toTblMtmrepsmod,
            string tcIcexexchange, string tcIcexexchangefile, int tnEntireclients, int tnSettlement,
            int tnIncludecollformtm, string tcNsecomexchange, string tcNsecomexchangefile,
            string tcBsecomexchange, string tcBsecomexchangefile, string tcNsecashexchange,
            string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile,
            out DataSet loMarginset, int tnCommonfileformat, int tnMarginbasedpeak, string tcNse12marginfile,
            int tnSnapshotpeakcalc)
        {
            // Each exchange is sent with its own code and file names, such as tcNcdexexchange with
            // tcNcdexmarginfile and tcNcdexxmlfile. Keeping these triples together in the list
            // keeps each file tied to the right exchange name.
            DataSet loResult = loLdcommon.Ld_Procedure("marginexport", new string[0],
                "tcMtmrepxmlfile", tcMtmrepxmlfile, "tcNsefoxmlfile", tcNsefoxmlfile,
                "tcNsecurxmlfile", tcNsecurxmlfile, "tcMcxcurxmlfile", tcMcxcurxmlfile,
                "tcBsefxmlfile", tcBsefxmlfile, "tcMcxfoxmlfile", tcMcxfoxmlfile,
                "tcNsemarginfile", tcNsemarginfile, "tcNsecurmarginfile", tcNsecurmarginfile,
                "tcMcxcurmarginfile", tcMcxcurmarginfile, "tcBsefmarginfile", tcBsefmarginfile,
                "tcNseexchange", tcNseexchange, "tcNsecurexchange", tcNsecurexchange,
                "tcMcxcurexchange", tcMcxcurexchange, "tcBsefexchange", tcBsefexchange,
                "tdTransactiondate", tdTransactiondate, "tcMcxcapexchange", tcMcxcapexchange,
                "tcMcxcapmarginfile", tcMcxcapmarginfile, "tnDatasessionid", tnDatasessionid,
                "tcFilepath", tcFilepath, "tcBackend", tcBackend, "tcBsecurxmlfile", tcBsecurxmlfile,
                "tcBsecurcode", tcBsecurcode, "tcBsecurmarginfile", tcBsecurmarginfile,
                "tcMcxcomexchange", tcMcxcomexchange, "tcMcxcommarginfile", tcMcxcommarginfile,
                "tcMcxcomxmlfile", tcMcxcomxmlfile, "tcNcdexexchange", tcNcdexexchange,
                "tcNcdexmarginfile", tcNcdexmarginfile, "tcNcdexxmlfile", tcNcdexxmlfile,
                "tcNmceexchange", tcNmceexchange, "tcNmceexchangefile", tcNmceexchangefile,
                "tcNmcexmlfile", tcNmcexmlfile, "tcIcexexchange", tcIcexexchange,
                "tcIcexexchangefile", tcIcexexchangefile, "tnEntireclients", tnEntireclients,
                "tnSettlement", tnSettlement, "tnIncludecollformtm", tnIncludecollformtm,
                "tcNsecomexchange", tcNsecomexchange, "tcNsecomexchangefile", tcNsecomexchangefile,
                "tcBsecomexchange", tcBsecomexchange, "tcBsecomexchangefile", tcBsecomexchangefile,
                "tcNsecashexchange", tcNsecashexchange, "tcNsecashexchangefile", tcNsecashexchangefile,
                "tcBsecashexchange", tcBsecashexchange, "tcBsecashexchangefile", tcBsecashexchangefile,
                "tnCommonfileformat", tnCommonfileformat, "tnMarginbasedpeak", tnMarginbasedpeak,
                "tcNse12marginfile", tcNse12marginfile, "tnSnapshotpeakcalc", tnSnapshotpeakcalc);
            // Copied, so this out table stays unchanged if the caller later edits tables inside
            // loMarginset.
            toTblMtmrepsmod = ldclasslibrary.Ld_Table(loResult, 1).Copy();
            // Not copied: loMarginset is the same DataSet object Ld_Procedure returned, so its
            // Tables[0] is the original of the table this method returns as a copy.
            loMarginset = loResult;
            // Because of this copy, editing the returned table, for example deleting a row, does
            // not change Tables[0] in loMarginset, and editing loMarginset does not change the
            // returned table.
            return loResult.Tables[0].Copy();
        }
    }
}
