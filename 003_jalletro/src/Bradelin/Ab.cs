/*
 * Wraps the interest, position, charge, holding, statement and turnover procedures, all built one
 * way. Arguments go as name/value pairs into a single Ld_Procedure call on the session the caller
 * passes in. The string array lists which of those pairs are read back afterwards. The answer
 * returns in one of three shapes: a detached copy of the first table, the first value as a string,
 * or only output values written into ref or out parameters. No fields are kept, so the methods
 * don't depend on each other or on call order.
 */
using System;
using System.Data;
using Ldcommon;

namespace Bradelin
{
    /// <summary>
    /// The Ab jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Ab : IDisposable
    {
        /// <summary>
        /// Frees nothing itself and only tells the runtime not to finalize the instance. Sessions
        /// are passed per call and are never held by the class.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// tcOutputfile is an out parameter, which C# leaves unassigned on entry, so its slot in
        /// the call below carries null. Its real value is read from the answer afterwards.
        /// tnInterestAmt goes out as a double.
        /// </summary>
        public DataTable MarginInterestcalculation_gst(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, string tcSeriesCode, string tcClients,
            string tcExchCode, string tcNarr1, string tcNarr2, string tcNarr3, string tcNarr4,
            string tcBranchs, string tcAccountCode, DateTime tdJournal, string tcSatutsoring,
            int tnPreviosdays, int tnClosed, out string tcOutputfile, int tnIgnoreInactive,
            string tcTccgstaccount, string tcTcsgstaccount, string tcTcigstaccount, string tcTcugstaccount,
            int tnTnapplygst, double tnInterestAmt, string tcServicestate, string tcIncomeIntoffsetaccount,
            int tnIncludePeak)
        {
            // "tcOutputfile" in the array must stay spelled like its pair and like the Ld_Output
            // lookup below, since the value is matched by that name.
            DataSet loResult = loLdcommon.Ld_Procedure("MarginInterestcalculation_gst",
                new string[] { "tcOutputfile" }, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tnValue", tnValue, "tcValue", tcValue, "tcSeriesCode", tcSeriesCode, "tcClients", tcClients,
                "tcExchCode", tcExchCode, "tcNarr1", tcNarr1, "tcNarr2", tcNarr2, "tcNarr3", tcNarr3,
                "tcNarr4", tcNarr4, "tcBranchs", tcBranchs, "tcAccountCode", tcAccountCode,
                "tdJournal", tdJournal, "tcSatutsoring", tcSatutsoring, "tnPreviosdays", tnPreviosdays,
                "tnClosed", tnClosed, "tcOutputfile", null, "tnIgnoreInactive", tnIgnoreInactive,
                "tcTccgstaccount", tcTccgstaccount, "tcTcsgstaccount", tcTcsgstaccount,
                "tcTcigstaccount", tcTcigstaccount, "tcTcugstaccount", tcTcugstaccount,
                "tnTnapplygst", tnTnapplygst, "tnInterestAmt", tnInterestAmt,
                "tcServicestate", tcServicestate, "tcIncomeIntoffsetaccount", tcIncomeIntoffsetaccount,
                "tnIncludePeak", tnIncludePeak);
            // This is the out parameter's only assignment, which C# requires before the method can
            // return normally.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // Copy() gives the caller a table with the first result's schema and rows but no
            // owning DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcStockOutputFilename is ref, so it works both ways: the caller's current value goes to
        /// the procedure under its own name, then the procedure's value replaces it.
        /// tlIgnorebroughtforward is sent as a bool, while the neighbouring switches go as ints.
        /// </summary>
        public DataTable McxPriderenPosition(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcTchavingfilter, string tcTransactiontype,
            bool tlIgnorebroughtforward, string tcSzDownloadpath, ref string tcStockOutputFilename,
            string tcPositionfile, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2)
        {
            // Only tcStockOutputFilename is declared for reading back. Every other pair is input
            // only, including the path-like tcSzDownloadpath and tcPositionfile.
            DataSet loResult = loLdcommon.Ld_Procedure("McxPriderenPosition",
                new string[] { "tcStockOutputFilename" }, "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype,
                "tcBooktypecode", tcBooktypecode, "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tcTchavingfilter", tcTchavingfilter, "tcTransactiontype", tcTransactiontype,
                "tlIgnorebroughtforward", tlIgnorebroughtforward, "tcSzDownloadpath", tcSzDownloadpath,
                "tcStockOutputFilename", tcStockOutputFilename, "tcPositionfile", tcPositionfile);
            // Overwrites the caller's variable with the output value found under the declared
            // name, after the call has finished.
            tcStockOutputFilename = ldclasslibrary.Ld_Output<string>(loResult, "tcStockOutputFilename");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends two values and returns the answer's first value as a string through Ld_Firstvalue.
        /// No table is copied and nothing is read back by name.
        /// </summary>
        public string SaveELTALIOApi(ldclasslibrary loLdcommon, DateTime tdTransactiondate,
            string tcReceipttime)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SaveELTALIOApi", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcReceipttime", tcReceipttime);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Several tn-prefixed parameters here are typed string: tnClearbalance, tnSpecialvallan,
        /// tnApplygst and tnExcludePOA. They are sent exactly as given with no conversion, so an
        /// argument "1" goes out as the string "1", not the number 1.
        /// </summary>
        public DataTable Spandpc(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate,
            string tnClearbalance, string tcDownloadPath, string tcSeriescode, string tcSeriestag,
            string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate,
            string tcSpecialbooktypecode, string tnSpecialvallan, ref string tcOutputfile,
            string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount,
            string tcUgstoffsetaccount, string tnApplygst, string tcServicestate, string tnExcludePOA,
            string tcExchangeFilter)
        {
            // tcOutputfile is both sent and declared for reading back, so its incoming value
            // reaches the procedure before the returned one replaces it.
            DataSet loResult = loLdcommon.Ld_Procedure("Spandpc", new string[] { "tcOutputfile" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnClearbalance", tnClearbalance,
                "tcDownloadPath", tcDownloadPath, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcOutputfile", tcOutputfile, "tcCgstoffsetaccount", tcCgstoffsetaccount,
                "tcSgstoffsetaccount", tcSgstoffsetaccount, "tcIgstoffsetaccount", tcIgstoffsetaccount,
                "tcUgstoffsetaccount", tcUgstoffsetaccount, "tnApplygst", tnApplygst,
                "tcServicestate", tcServicestate, "tnExcludePOA", tnExcludePOA,
                "tcExchangeFilter", tcExchangeFilter);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Two outputfile parameters play different roles. tcOutputfile is plain input, while only
        /// tcOutputfile2 is declared in the array and read back, so swapping the two at a call site
        /// would send the wrong value and lose the result. tnDatasessionid and tdJournaldate also
        /// travel as strings.
        /// </summary>
        public DataTable generalcharge(ldclasslibrary loLdcommon, string tnDatasessionid, string tcOutputfile,
            string tcSeriescode, string tcSeriestag, string tcExchangecode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv,
            string tdJournaldate, string tcSpecialbooktypecode, string tnSpecialvallan,
            ref string tcOutputfile2, string tcCgstchargecode, string tcSgstchargecode,
            string tcIgstchargecode, string tcUgstchargecode, string tcValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("generalcharge", new string[] { "tcOutputfile2" },
                "tnDatasessionid", tnDatasessionid, "tcOutputfile", tcOutputfile,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchangecode", tcExchangecode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcOutputfile2", tcOutputfile2, "tcCgstchargecode", tcCgstchargecode,
                "tcSgstchargecode", tcSgstchargecode, "tcIgstchargecode", tcIgstchargecode,
                "tcUgstchargecode", tcUgstchargecode, "tcValue", tcValue);
            // Replaces the ref variable with the procedure's value for "tcOutputfile2".
            // tcOutputfile, which was only sent, is left as the caller had it.
            tcOutputfile2 = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile2");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns nothing. All results come back through the seven ref strings, and any tables in
        /// the answer are dropped. Each of those strings first goes to the procedure with the value
        /// the caller holds, then is overwritten.
        /// </summary>
        public void getClientHolding(int tnAngleselection, int tnProductcontrol, int tnEntirecompanies,
            DateTime tdPoadate, int tnIgnorefirmnumber, bool tlMarginacrosscompanies,
            bool tlPoastockacrosscompanies, int tnListboxitem, string tcSelectedFirmnumber,
            bool tlIgnoreprodr, string tcExportdatafor, int tnIgnoresales, int tnVarmargin,
            int tnDealermaster, int tnDealerFrontendcode, string tcVersioncontrol, int tnRegionsorting,
            int tnEntirestock, int tnTodelbenefit, int tnHaircut, int tnProductwise, int tnTnchkPoa,
            string tcExchOperation, string tcExchangecode, string tcBooktype, string tcGroupcode,
            string tcServerdetails, ref string tcHoldinginfo, ref string tcHoldingstatus,
            ref string tcHoldingfile, ref string tcHoldingfilename, ref string tcCollateralfile,
            ref string tcCollateralfilename, ref string tcHoldingremark, ldclasslibrary loLdcommon,
            int tnValue)
        {
            // The array names all seven ref parameters. Each name must match its name/value pair
            // in this call and its Ld_Output lookup below, or that value is not carried back.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientHolding",
                new string[] { "tcHoldinginfo", "tcHoldingstatus", "tcHoldingfile", "tcHoldingfilename", "tcCollateralfile", "tcCollateralfilename", "tcHoldingremark" },
                "tnAngleselection", tnAngleselection, "tnProductcontrol", tnProductcontrol,
                "tnEntirecompanies", tnEntirecompanies, "tdPoadate", tdPoadate,
                "tnIgnorefirmnumber", tnIgnorefirmnumber, "tlMarginacrosscompanies", tlMarginacrosscompanies,
                "tlPoastockacrosscompanies", tlPoastockacrosscompanies, "tnListboxitem", tnListboxitem,
                "tcSelectedFirmnumber", tcSelectedFirmnumber, "tlIgnoreprodr", tlIgnoreprodr,
                "tcExportdatafor", tcExportdatafor, "tnIgnoresales", tnIgnoresales,
                "tnVarmargin", tnVarmargin, "tnDealermaster", tnDealermaster,
                "tnDealerFrontendcode", tnDealerFrontendcode, "tcVersioncontrol", tcVersioncontrol,
                "tnRegionsorting", tnRegionsorting, "tnEntirestock", tnEntirestock,
                "tnTodelbenefit", tnTodelbenefit, "tnHaircut", tnHaircut, "tnProductwise", tnProductwise,
                "tnTnchkPoa", tnTnchkPoa, "tcExchOperation", tcExchOperation,
                "tcExchangecode", tcExchangecode, "tcBooktype", tcBooktype, "tcGroupcode", tcGroupcode,
                "tcServerdetails", tcServerdetails, "tcHoldinginfo", tcHoldinginfo,
                "tcHoldingstatus", tcHoldingstatus, "tcHoldingfile", tcHoldingfile,
                "tcHoldingfilename", tcHoldingfilename, "tcCollateralfile", tcCollateralfile,
                "tcCollateralfilename", tcCollateralfilename, "tcHoldingremark", tcHoldingremark,
                "tnValue", tnValue);
            // Each ref variable gets the value stored under its own name. After a normal return
            // the caller sees all seven replaced, not only the ones the procedure changed.
            tcHoldinginfo = ldclasslibrary.Ld_Output<string>(loResult, "tcHoldinginfo");
            tcHoldingstatus = ldclasslibrary.Ld_Output<string>(loResult, "tcHoldingstatus");
            tcHoldingfile = ldclasslibrary.Ld_Output<string>(loResult, "tcHoldingfile");
            tcHoldingfilename = ldclasslibrary.Ld_Output<string>(loResult, "tcHoldingfilename");
            tcCollateralfile = ldclasslibrary.Ld_Output<string>(loResult, "tcCollateralfile");
            tcCollateralfilename = ldclasslibrary.Ld_Output<string>(loResult, "tcCollateralfilename");
            tcHoldingremark = ldclasslibrary.Ld_Output<string>(loResult, "tcHoldingremark");
        }

        /// <summary>
        /// Declares no output parameters and returns the answer's first value as a string.
        /// tcFilepath is sent as an ordinary input alongside the date range and the exchange and
        /// product selections.
        /// </summary>
        public string getFinancialstatement(string tcClientcode, ldclasslibrary loLdcommon,
            DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode,
            int tnEntireproduct, string tcProductcode, string tcFilepath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFinancialstatement", new string[0],
                "tcClientcode", tcClientcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode,
                "tnEntireproduct", tnEntireproduct, "tcProductcode", tcProductcode, "tcFilepath", tcFilepath);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Follows the same shape as getFinancialstatement: four inputs on the first session, and
        /// the first value of the answer returned as a string.
        /// </summary>
        public string getGlobalCashfostatement(string tcClientcode, ldclasslibrary loLdcommon,
            DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getGlobalCashfostatement", new string[0],
                "tcClientcode", tcClientcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcFilepath", tcFilepath);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// The two dates are sent separately as tdTodaydate and tdTodaydate2. Callers pass both
        /// explicitly, and the first answer table comes back copied.
        /// </summary>
        public DataTable getTurnover(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdTodaydate,
            DateTime tdTodaydate2, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange,
            int tnSebiturnover, int tnAdjustrefund, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTurnover", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan, "tdTodaydate", tdTodaydate,
                "tdTodaydate2", tdTodaydate2, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tnSebiturnover", tnSebiturnover,
                "tnAdjustrefund", tnAdjustrefund);
            return loResult.Tables[0].Copy();
        }

        public DataTable globalnetoutstandingposition(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, DataTable toTblTemp, string tcMainstring,
            string tcSubstring, int tnIgnoreexchange, string tcTchavingfilter, string tcTransactiontype,
            bool tlIgnorebroughtforward, string tcClientmasterfilter, int tnIgnoreExtra,
            ldclasslibrary loLdcommon)
        {
            // The empty array means nothing is read back by name. All results arrive in the
            // answer's tables, and only the first is returned.
            DataSet loResult = loLdcommon.Ld_Procedure("globalnetoutstandingposition", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tcTchavingfilter", tcTchavingfilter,
                "tcTransactiontype", tcTransactiontype, "tlIgnorebroughtforward", tlIgnorebroughtforward,
                "tcClientmasterfilter", tcClientmasterfilter, "tnIgnoreExtra", tnIgnoreExtra);
            // Copy() detaches the table from loResult, so it has no owning DataSet when the caller
            // gets it.
            return loResult.Tables[0].Copy();
        }
    }
}
