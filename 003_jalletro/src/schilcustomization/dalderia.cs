/*
 * Runs the database procedures for the dalderia jobs. Each method calls loLdcommon.Ld_Procedure
 * with its own name as the procedure name, then the array of output parameter names, then its
 * arguments as alternating name and value pairs. Most methods return a detached copy of the first
 * table in the returned DataSet. Methods with ref parameters first overwrite those parameters from
 * the same DataSet through ldclasslibrary.Ld_Output. The methods read and write no fields, and the
 * connection and error state belong to the session object passed in, so the calls can be made in
 * any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace schilcustomization
{
    /// <summary>
    /// The dalderia jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class dalderia : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization and releases nothing, so disposing this object leaves the
        /// ldclasslibrary sessions that were passed to its methods untouched.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// tcOutputfile2 and tcExportfile travel both ways: their current values are sent as
        /// inputs, and both names are also listed as outputs, so after the call they hold what the
        /// procedure returned under those names instead of what the caller passed.
        /// </summary>
        public DataTable Autodpcharges(string tcValue, ldclasslibrary loLdcommon, object tcValue2,
            string tcOutputfile, string tcSeriescode, string tcSeriestag, string tcExchangecode,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, string tcValue3,
            string tcSpecialbooktypecode, string tnSpecialvallan, ref string tcOutputfile2,
            ref string tcExportfile, string tcValue4, string tdFindate)
        {
            // After the output-name array, the arguments must stay in strict name and value pairs,
            // with each name spelled as the procedure parameter it fills; adding a parameter means
            // adding both halves in the same place.
            DataSet loResult = loLdcommon.Ld_Procedure("Autodpcharges",
                new string[] { "tcOutputfile2", "tcExportfile" }, "tcValue", tcValue, "tcValue2", tcValue2,
                "tcOutputfile", tcOutputfile, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcExchangecode", tcExchangecode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tcValue3", tcValue3,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcOutputfile2", tcOutputfile2, "tcExportfile", tcExportfile, "tcValue4", tcValue4,
                "tdFindate", tdFindate);
            // Read back only after the call so that each ref argument carries the procedure's
            // answer; if these two lines are dropped, the caller keeps its own input values.
            tcOutputfile2 = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile2");
            tcExportfile = ldclasslibrary.Ld_Output<string>(loResult, "tcExportfile");
            // Copy returns a table that no longer belongs to loResult. Indexing Tables[0] assumes
            // the procedure produced at least one result table, because the DataSet indexer throws
            // when there is none.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Amounts, flags and dates all arrive here as strings and are passed on unchanged, so any
        /// conversion happens in the procedure; only tcOutputfile2 is read back.
        /// </summary>
        public DataTable Ctclcharge(string tdJournaldate, ldclasslibrary loLdcommon, string tnDatasessionid,
            string tnChargeamount, string tcCtcltype, string tcOutputfile, string tcSeriescode,
            string tcSeriestag, string tnRefundamount, string tcChargetype, string tcExchangecode,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, string tdJournaldate2,
            string tcSpecialbooktypecode, string tnSpecialvallan, ref string tcOutputfile2,
            string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode,
            string tcUgstchargecode, string tcServicestate, string tnUsemastersetting, string tnAcrosssegment)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ctclcharge", new string[] { "tcOutputfile2" },
                "tdJournaldate", tdJournaldate, "tnDatasessionid", tnDatasessionid,
                "tnChargeamount", tnChargeamount, "tcCtcltype", tcCtcltype, "tcOutputfile", tcOutputfile,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tnRefundamount", tnRefundamount,
                "tcChargetype", tcChargetype, "tcExchangecode", tcExchangecode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tdJournaldate2", tdJournaldate2, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcOutputfile2", tcOutputfile2,
                "tcCgstchargecode", tcCgstchargecode, "tcSgstchargecode", tcSgstchargecode,
                "tcIgstchargecode", tcIgstchargecode, "tcUgstchargecode", tcUgstchargecode,
                "tcServicestate", tcServicestate, "tnUsemastersetting", tnUsemastersetting,
                "tnAcrosssegment", tnAcrosssegment);
            // Overwrites the caller's tcOutputfile2 with the procedure's output value of the same
            // name.
            tcOutputfile2 = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile2");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// No output names are listed, so nothing flows back through parameters and the caller's
        /// only result is the copy of the first table.
        /// </summary>
        public DataTable Dealernationalranking(ldclasslibrary loLdcommon, string tdStartdt, string tdEnddt,
            string tnEntireZone, string tcZonefilter, string tnEntireregion, string tcRegionfilter,
            string tnEntirebranch, string tcBranchfilter, string tnEntirefirm, string tcFirmFilter,
            string tnEntireExchange, string tcExchangefilter, string tnEntireBooktype,
            string tcBooktypefilter, string tcProductfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dealernationalranking", new string[0],
                "tdStartdt", tdStartdt, "tdEnddt", tdEnddt, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntirefirm", tnEntirefirm, "tcFirmFilter", tcFirmFilter,
                "tnEntireExchange", tnEntireExchange, "tcExchangefilter", tcExchangefilter,
                "tnEntireBooktype", tnEntireBooktype, "tcBooktypefilter", tcBooktypefilter,
                "tcProductfilter", tcProductfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The returned DataSet is discarded and the method returns nothing, so any outcome of the
        /// procedure has to be read from loLdcommon after the call.
        /// </summary>
        public void Payrequestreinitialize(ldclasslibrary loLdcommon, string tcPayxmlfile)
        {
            loLdcommon.Ld_Procedure("Payrequestreinitialize", new string[0], "tcPayxmlfile", tcPayxmlfile);
        }

        /// <summary>
        /// Unlike the string-only methods, this one hands ints, DateTimes and bools to Ld_Procedure
        /// as typed values, while each name string still matches its parameter.
        /// </summary>
        public DataTable Portfoliodetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
            string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange,
            string tcTchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward,
            string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate,
            string tcFirmFilter, ldclasslibrary loLdcommon, string tcProductfilter, string tcScripFilter,
            ldclasslibrary loLdcommon2, bool tlTlontrade)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Portfoliodetails", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypeCode", tcBooktypeCode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tcTchavingfilter", tcTchavingfilter,
                "tcTransactiontype", tcTransactiontype, "tlIgnorebroughtforward", tlIgnorebroughtforward,
                "tcClientfilter", tcClientfilter, "tnIgnoreExtra", tnIgnoreExtra,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tcFirmFilter", tcFirmFilter, "tcProductfilter", tcProductfilter,
                "tcScripFilter", tcScripFilter, "tlTlontrade", tlTlontrade);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcOutputfile is sent in with its current value and replaced by the procedure's output of
        /// the same name before the first result table is returned.
        /// </summary>
        public DataTable Portfolioexport(ldclasslibrary loLdcommon, string tcGlobalxmlfile,
            ref string tcOutputfile, string tcValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Portfolioexport", new string[] { "tcOutputfile" },
                "tcGlobalxmlfile", tcGlobalxmlfile, "tcOutputfile", tcOutputfile, "tcValue", tcValue);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes the same argument list as Dealernationalranking in the same order and differs only
        /// in the procedure it names.
        /// </summary>
        public DataTable Regionnationalranking(ldclasslibrary loLdcommon, string tdStartdt, string tdEnddt,
            string tnEntireZone, string tcZonefilter, string tnEntireregion, string tcRegionfilter,
            string tnEntirebranch, string tcBranchfilter, string tnEntirefirm, string tcFirmFilter,
            string tnEntireExchange, string tcExchangefilter, string tnEntireBooktype,
            string tcBooktypefilter, string tcProductfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Regionnationalranking", new string[0],
                "tdStartdt", tdStartdt, "tdEnddt", tdEnddt, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntirefirm", tnEntirefirm, "tcFirmFilter", tcFirmFilter,
                "tnEntireExchange", tnEntireExchange, "tcExchangefilter", tcExchangefilter,
                "tnEntireBooktype", tnEntireBooktype, "tcBooktypefilter", tcBooktypefilter,
                "tcProductfilter", tcProductfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The end date is passed as a DateTime rather than as text, together with the client code.
        /// </summary>
        public DataTable ReverseBankentries(string tcClientcode, ldclasslibrary loLdcommon, DateTime tdEnddate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ReverseBankentries", new string[0],
                "tcClientcode", tcClientcode, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns true only when loLdcommon.gcErrormessage equals ldclasslibrary.gcProcedureDone
        /// after the call; the tables in the result are not examined.
        /// </summary>
        public bool SaveReceiptentries(ldclasslibrary loLdcommon, string tcReceiptSpanXmlFile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SaveReceiptentries", new string[0],
                "tcReceiptSpanXmlFile", tcReceiptSpanXmlFile);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Returns the whole DataSet rather than a copy of its first table, so the caller receives
        /// every result table, and an empty result does not throw inside this method.
        /// </summary>
        public DataSet UpdateReverseBankentries(ldclasslibrary loLdcommon, string tcTcxmlfilename,
            string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1,
            string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate,
            string tcReceiptseriescode, string tcTcbankcode, string tcChequenumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateReverseBankentries", new string[0],
                "tcTcxmlfilename", tcTcxmlfilename, "tcFilepath", tcFilepath,
                "tcJvseriescode", tcJvseriescode, "tcDebitac", tcDebitac, "tcNarration1", tcNarration1,
                "tcNarration2", tcNarration2, "tcNarration3", tcNarration3, "tcNarration4", tcNarration4,
                "tdJvdate", tdJvdate, "tcReceiptseriescode", tcReceiptseriescode,
                "tcTcbankcode", tcTcbankcode, "tcChequenumber", tcChequenumber);
            return loResult;
        }

        /// <summary>
        /// Has the same shape as Portfolioexport, including the ref tcOutputfile round trip, but
        /// calls a different procedure.
        /// </summary>
        public DataTable ftfrontendPortfolioexport(ldclasslibrary loLdcommon, string tcGlobalxmlfile,
            ref string tcOutputfile, string tcValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ftfrontendPortfolioexport",
                new string[] { "tcOutputfile" }, "tcGlobalxmlfile", tcGlobalxmlfile,
                "tcOutputfile", tcOutputfile, "tcValue", tcValue);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Passes typed values like Portfoliodetails, but sends a shorter parameter set that
        /// includes tnValue.
        /// </summary>
        public DataTable ftfrontendportfolio(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring,
            string tcTchavingfilter, ldclasslibrary loLdcommon, string tcFirmFilter,
            ldclasslibrary loLdcommon2, int tnMarkethistory, DateTime tdMarketdate, bool tlTlontrade,
            string tcProductfilter, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ftfrontendportfolio", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypeCode", tcBooktypeCode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcClientfilter", tcClientfilter, "tcSubstring", tcSubstring,
                "tcTchavingfilter", tcTchavingfilter, "tcFirmFilter", tcFirmFilter,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate, "tlTlontrade", tlTlontrade,
                "tcProductfilter", tcProductfilter, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Looks up by client code alone and returns a copy of the first result table.
        /// </summary>
        public DataTable getBankentries(string tcClientCode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBankentries", new string[0],
                "tcClientCode", tcClientCode);
            return loResult.Tables[0].Copy();
        }
    }
}
