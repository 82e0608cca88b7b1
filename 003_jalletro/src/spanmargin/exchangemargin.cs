/*
 * Runs margin and SPAN jobs as database procedures through a caller-supplied ldclasslibrary
 * session, one procedure per public method. Every method calls loLdcommon.Ld_Procedure with the
 * procedure's name, an array naming any output parameters, and then alternating name/value pairs
 * built from its own arguments. Read-style methods return the first result table, or the whole
 * DataSet. Import and save methods instead spread the numbered result tables into out or ref
 * tables. They then report success by comparing the session's gcErrormessage with
 * ldclasslibrary.gcProcedureDone. The class keeps no state between calls, so the session carries
 * everything a call leaves behind.
 */
using System;
using System.Data;
using Ldcommon;

namespace spanmargin
{
    /// <summary>
    /// The exchangemargin jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class exchangemargin : IDisposable
    {
        /// <summary>
        /// Dispose only suppresses finalization; it releases nothing, and the sessions passed to
        /// each method stay owned by the caller, who must dispose of them separately.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the procedure's whole DataSet uncopied, so the caller receives every result
        /// table, in the order the procedure produced them, and reads them itself.
        /// </summary>
        public DataSet Calcspanexchangemargin(ldclasslibrary loLdcommon, string tcExchange,
            string tcGroupCode, int tnVallan, int tnAngleselection, string tcOperator,
            DateTime tdTransactiondate, int tnValue, bool tlValue, int tnApplyreversemargin)
        {
            // The empty string array means no output parameters are requested; the nine arguments
            // follow as eighteen alternating name and value arguments, so adding a parameter means
            // adding both its name string and its value in the same position pair.
            DataSet loResult = loLdcommon.Ld_Procedure("Calcspanexchangemargin", new string[0],
                "tcExchange", tcExchange, "tcGroupCode", tcGroupCode, "tnVallan", tnVallan,
                "tnAngleselection", tnAngleselection, "tcOperator", tcOperator,
                "tdTransactiondate", tdTransactiondate, "tnValue", tnValue, "tlValue", tlValue,
                "tnApplyreversemargin", tnApplyreversemargin);
            return loResult;
        }

        /// <summary>
        /// The procedure is always given both dates plus the setting, exchange, operation and short
        /// flag; the parameter name tcExchane must stay spelled as here, because the string is what
        /// the call matches, not the C# argument name.
        /// </summary>
        public DataTable ExchangePeakdebit(DateTime tdStartDate, DateTime tdEndDate, int tnCurrentsetting,
            ldclasslibrary loLdcommon, string tcExchane, string tcOperation, int tnOnlyothershort)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExchangePeakdebit", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnCurrentsetting", tnCurrentsetting,
                "tcExchane", tcExchane, "tcOperation", tcOperation, "tnOnlyothershort", tnOnlyothershort);
            // Tables[0] requires that at least one result table came back; Copy gives the caller a
            // standalone table detached from loResult, so changes to it do not touch the DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same shape as ExchangePeakdebit but with only the date range, setting and exchange sent,
        /// and the first result table copied back.
        /// </summary>
        public DataTable ExchangeSpandebit(DateTime tdStartDate, DateTime tdEndDate, int tnCurrentsetting,
            ldclasslibrary loLdcommon, string tcExchane)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExchangeSpandebit", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnCurrentsetting", tnCurrentsetting,
                "tcExchane", tcExchane);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The out table must be assigned before return, which Ld_Table does unconditionally, so
        /// the caller always gets whatever the helper yields even when the procedure reports
        /// failure.
        /// </summary>
        public bool ImportMg17spanexchangemargin(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate,
            string tcExchmarginfile, int tnDatasessionid, int tnApplyreversemargin,
            out DataTable toTblSpantobelevied, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3,
            string tcMainFilename)
        {
            // tcMainFilename is sent last even though it is the last C# parameter after the two
            // extra sessions; only the first session, loLdcommon, runs the procedure.
            DataSet loResult = loLdcommon.Ld_Procedure("ImportMg17spanexchangemargin", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnVallan", tnVallan,
                "tcExchangeOperation", tcExchangeOperation, "tdTransactiondate", tdTransactiondate,
                "tcExchmarginfile", tcExchmarginfile, "tnDatasessionid", tnDatasessionid,
                "tnApplyreversemargin", tnApplyreversemargin, "tcMainFilename", tcMainFilename);
            // Result tables are read by index through Ld_Table starting at 1, unlike the read
            // methods, which take Tables[0] directly.
            toTblSpantobelevied = ldclasslibrary.Ld_Table(loResult, 1);
            // Success is judged from the session's message field rather than from the DataSet, so
            // this check has to follow the call on the same loLdcommon before another call on that
            // session changes gcErrormessage.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// loDT is passed by ref but its incoming value is never read; it is replaced by result
        /// table 1 whatever the outcome.
        /// </summary>
        public bool ImportMvmmargin(ldclasslibrary loLdcommon, string tcEXCHCODE, string tcTcschemaname,
            string tcValue, DateTime tdTransactionDate, string tcPath, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, ref DataTable loDT)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ImportMvmmargin", new string[0],
                "tcEXCHCODE", tcEXCHCODE, "tcTcschemaname", tcTcschemaname, "tcValue", tcValue,
                "tdTransactionDate", tdTransactionDate, "tcPath", tcPath);
            // For example, if the procedure returns two tables, the table at index 1 lands in loDT
            // and the table at index 0 is not handed back.
            loDT = ldclasslibrary.Ld_Table(loResult, 1);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Sends twenty-two named values, the most of any call except the long
        /// Importspanexchangemargin overload, and fills two out tables from result tables 1 and 2.
        /// </summary>
        public bool ImportPeakexchangemargin(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate,
            string tcExchmarginfile, int tnDatasessionid, double tnExtramargin, int tnApplyreversemargin,
            out DataTable toTblSpantobelevied, int tnMcxcurpremium, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnIncludemtmmargin, string tcExchmarginfile2,
            string tcSpecialfile, string tcMainFilename, string tcMainfilename2, string tcMainSpecialfile,
            int tnNewformat, string tcMg17File, string tcMainMg17Filename, int tnPeakformat,
            double tnExtramvmmargin, int tnCommonFileformat, out DataTable toTblCollateralbreakup)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ImportPeakexchangemargin", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnVallan", tnVallan,
                "tcExchangeOperation", tcExchangeOperation, "tdTransactiondate", tdTransactiondate,
                "tcExchmarginfile", tcExchmarginfile, "tnDatasessionid", tnDatasessionid,
                "tnExtramargin", tnExtramargin, "tnApplyreversemargin", tnApplyreversemargin,
                "tnMcxcurpremium", tnMcxcurpremium, "tnIncludemtmmargin", tnIncludemtmmargin,
                "tcExchmarginfile2", tcExchmarginfile2, "tcSpecialfile", tcSpecialfile,
                "tcMainFilename", tcMainFilename, "tcMainfilename2", tcMainfilename2,
                "tcMainSpecialfile", tcMainSpecialfile, "tnNewformat", tnNewformat, "tcMg17File", tcMg17File,
                "tcMainMg17Filename", tcMainMg17Filename, "tnPeakformat", tnPeakformat,
                "tnExtramvmmargin", tnExtramvmmargin, "tnCommonFileformat", tnCommonFileformat);
            // Table 1 goes to toTblSpantobelevied here, whereas the Importspanexchangemargin
            // overloads put table 1 in toTblCollateralused and table 2 in toTblSpantobelevied, so
            // the index order differs per procedure.
            toTblSpantobelevied = ldclasslibrary.Ld_Table(loResult, 1);
            toTblCollateralbreakup = ldclasslibrary.Ld_Table(loResult, 2);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// This overload sends every parameter of the shorter one plus nine more flags and file
        /// names, and fills three out tables; both overloads call the same procedure name.
        /// </summary>
        public bool Importspanexchangemargin(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate,
            string tcExchmarginfile, int tnDatasessionid, double tnExtramargin, int tnApplyreversemargin,
            int tnScripvarmargin, int tnBenmargincredit, out DataTable toTblCollateralused,
            out DataTable toTblSpantobelevied, int tnMcxcurpremium, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnIncludemtmmargin, string tcExchmarginfile2,
            string tcSpecialfile, int tnIgnoreSebimtfstock, string tcMainFilename, string tcMainfilename2,
            string tcMainSpecialfile, int tnNewformat, string tcMg17File, string tcMainMg17Filename,
            int tnOnlyApprovedScrips, int tnPeakformat, int tnExchangepledgestocks, int tnTn5050logic,
            double tnExtramvmmargin, int tnCommonFileformat, out DataTable toTblCollateralbreakup,
            int tnMcxMrgfile, string tcMainASMFilename, string tcASMFile, int tnIncludeownaccount)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Importspanexchangemargin", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnVallan", tnVallan,
                "tcExchangeOperation", tcExchangeOperation, "tdTransactiondate", tdTransactiondate,
                "tcExchmarginfile", tcExchmarginfile, "tnDatasessionid", tnDatasessionid,
                "tnExtramargin", tnExtramargin, "tnApplyreversemargin", tnApplyreversemargin,
                "tnScripvarmargin", tnScripvarmargin, "tnBenmargincredit", tnBenmargincredit,
                "tnMcxcurpremium", tnMcxcurpremium, "tnIncludemtmmargin", tnIncludemtmmargin,
                "tcExchmarginfile2", tcExchmarginfile2, "tcSpecialfile", tcSpecialfile,
                "tnIgnoreSebimtfstock", tnIgnoreSebimtfstock, "tcMainFilename", tcMainFilename,
                "tcMainfilename2", tcMainfilename2, "tcMainSpecialfile", tcMainSpecialfile,
                "tnNewformat", tnNewformat, "tcMg17File", tcMg17File,
                "tcMainMg17Filename", tcMainMg17Filename, "tnOnlyApprovedScrips", tnOnlyApprovedScrips,
                "tnPeakformat", tnPeakformat, "tnExchangepledgestocks", tnExchangepledgestocks,
                "tnTn5050logic", tnTn5050logic, "tnExtramvmmargin", tnExtramvmmargin,
                "tnCommonFileformat", tnCommonFileformat, "tnMcxMrgfile", tnMcxMrgfile,
                "tcMainASMFilename", tcMainASMFilename, "tcASMFile", tcASMFile,
                "tnIncludeownaccount", tnIncludeownaccount);
            // Tables 1, 2 and 3 map to collateral used, span to be levied and collateral breakup
            // in that order; reordering these lines swaps what the caller receives.
            toTblCollateralused = ldclasslibrary.Ld_Table(loResult, 1);
            toTblSpantobelevied = ldclasslibrary.Ld_Table(loResult, 2);
            // Only this overload reads a third result table; if the procedure returns fewer
            // tables, what toTblCollateralbreakup receives depends on Ld_Table.
            toTblCollateralbreakup = ldclasslibrary.Ld_Table(loResult, 3);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The shorter overload sends twenty-one named values and never sends tnOnlyApprovedScrips,
        /// tnPeakformat or the other later flags, so the procedure receives only the values listed
        /// in its call.
        /// </summary>
        public bool Importspanexchangemargin(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate,
            string tcExchmarginfile, int tnDatasessionid, double tnExtramargin, int tnApplyreversemargin,
            int tnScripvarmargin, int tnBenmargincredit, out DataTable toTblCollateralused,
            out DataTable toTblSpantobelevied, int tnMcxcurpremium, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnIncludemtmmargin, string tcExchmarginfile2,
            string tcSpecialfile, int tnIgnoreSebimtfstock, string tcMainFilename, string tcMainfilename2,
            string tcMainSpecialfile, int tnNewformat, string tcMg17File, string tcMainMg17Filename)
        {
            // The pairs here match the first twenty-one pairs of the longer overload in the same
            // order, so a change to a shared parameter name must be made in both calls.
            DataSet loResult = loLdcommon.Ld_Procedure("Importspanexchangemargin", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnVallan", tnVallan,
                "tcExchangeOperation", tcExchangeOperation, "tdTransactiondate", tdTransactiondate,
                "tcExchmarginfile", tcExchmarginfile, "tnDatasessionid", tnDatasessionid,
                "tnExtramargin", tnExtramargin, "tnApplyreversemargin", tnApplyreversemargin,
                "tnScripvarmargin", tnScripvarmargin, "tnBenmargincredit", tnBenmargincredit,
                "tnMcxcurpremium", tnMcxcurpremium, "tnIncludemtmmargin", tnIncludemtmmargin,
                "tcExchmarginfile2", tcExchmarginfile2, "tcSpecialfile", tcSpecialfile,
                "tnIgnoreSebimtfstock", tnIgnoreSebimtfstock, "tcMainFilename", tcMainFilename,
                "tcMainfilename2", tcMainfilename2, "tcMainSpecialfile", tcMainSpecialfile,
                "tnNewformat", tnNewformat, "tcMg17File", tcMg17File, "tcMainMg17Filename", tcMainMg17Filename);
            // Reads two tables, index 1 and 2, with the same meanings as in the longer overload;
            // no collateral breakup table is returned.
            toTblCollateralused = ldclasslibrary.Ld_Table(loResult, 1);
            toTblSpantobelevied = ldclasslibrary.Ld_Table(loResult, 2);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// tnInt1, tnInt2 and tnInt3 are sent as doubles under those exact names, alongside the two
        /// dates, selection, pay flag and firm filter, and the first result table is copied out.
        /// </summary>
        public DataTable PeakMargin(DateTime tdTranDate, DateTime tdT2date, int tnAngleselection,
            ldclasslibrary loLdcommon, int tnPlusPay, string tcFirmFilter, double tnInt1, double tnInt2,
            double tnInt3)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PeakMargin", new string[0], "tdTranDate", tdTranDate,
                "tdT2date", tdT2date, "tnAngleselection", tnAngleselection, "tnPlusPay", tnPlusPay,
                "tcFirmFilter", tcFirmFilter, "tnInt1", tnInt1, "tnInt2", tnInt2, "tnInt3", tnInt3);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the date range and tnValue, and copies back the first result table.
        /// </summary>
        public DataTable ProbableSpanmargin(DateTime tdStartDate, DateTime tdEndDate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ProbableSpanmargin", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Both ref tables are overwritten from result tables 1 and 2 without their incoming values
        /// being read, so passing null for them is accepted.
        /// </summary>
        public bool SaveCalcspanexchangemargin(ldclasslibrary loLdcommon, string tcExchange,
            string tcBooktypecode, int tnSettlement, string tcTcopretation, DateTime tdTransactiondate,
            string tcClientspanxmlfile, string tcClientscripspanxmlfile, int tnTnversion,
            double tnExtramargin, int tnApplyreversemargin, int tnScripvarmargin, int tnBenmargincredit,
            ref DataTable toTblCollateralused, ref DataTable toTblSpantobelevied, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnIncludemtmmargin, int tnOnlystorespan)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SaveCalcspanexchangemargin", new string[0],
                "tcExchange", tcExchange, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcTcopretation", tcTcopretation, "tdTransactiondate", tdTransactiondate,
                "tcClientspanxmlfile", tcClientspanxmlfile,
                "tcClientscripspanxmlfile", tcClientscripspanxmlfile, "tnTnversion", tnTnversion,
                "tnExtramargin", tnExtramargin, "tnApplyreversemargin", tnApplyreversemargin,
                "tnScripvarmargin", tnScripvarmargin, "tnBenmargincredit", tnBenmargincredit,
                "tnIncludemtmmargin", tnIncludemtmmargin, "tnOnlystorespan", tnOnlystorespan);
            // Like the Importspanexchangemargin overloads, table 1 becomes collateral used and
            // table 2 span to be levied.
            toTblCollateralused = ldclasslibrary.Ld_Table(loResult, 1);
            toTblSpantobelevied = ldclasslibrary.Ld_Table(loResult, 2);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The only method here that requests an output parameter: tcOutputfile is sent in with its
        /// current value and read back after the call.
        /// </summary>
        public bool Saveexchangespandebit(ldclasslibrary loLdcommon, int tnCdslexchgbranch,
            string tcDownlpath, string tcSeriescode, string tcFnname, string tcExchcode,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate,
            DateTime tdReversaldate, ref string tcOutputfile, string tcXmlfile)
        {
            // Naming tcOutputfile in the array marks it as an output, and it must also appear
            // among the name/value pairs so that its current value is sent as well.
            DataSet loResult = loLdcommon.Ld_Procedure("Saveexchangespandebit",
                new string[] { "tcOutputfile" }, "tnCdslexchgbranch", tnCdslexchgbranch,
                "tcDownlpath", tcDownlpath, "tcSeriescode", tcSeriescode, "tcFnname", tcFnname,
                "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tdJournaldate", tdJournaldate,
                "tdReversaldate", tdReversaldate, "tcOutputfile", tcOutputfile, "tcXmlfile", tcXmlfile);
            // Ld_Output reads the output value by the same name used in the array; a mismatch
            // between the two strings would leave this read pointing at a name the call never
            // requested.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // tcOutputfile is already overwritten before the success check, so on failure the
            // caller still sees whatever Ld_Output returned.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Spanconcentration and Todaymargin take identical arguments and differ only in the
        /// procedure name they call.
        /// </summary>
        public DataTable Spanconcentration(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            string tcValue, string tcValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Spanconcentration", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tcValue", tcValue, "tcValue2", tcValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the date range, selection and two string values, and copies back the first result
        /// table as a detached DataTable.
        /// </summary>
        public DataTable Todaymargin(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            string tcValue, string tcValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Todaymargin", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tcValue", tcValue, "tcValue2", tcValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the date range and tnValue, with the dates named tdStartdate and tdEnddate in
        /// lower camel form, unlike ProbableSpanmargin.
        /// </summary>
        public DataTable getSpanmarginVerification(DateTime tdStartdate, DateTime tdEnddate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSpanmarginVerification", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnValue", tnValue);
            // As with the other read methods, an empty DataSet would make Tables[0] throw before
            // Copy runs.
            return loResult.Tables[0].Copy();
        }
    }
}
