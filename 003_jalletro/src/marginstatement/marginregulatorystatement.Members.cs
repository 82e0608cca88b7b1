/*
 * Fetches margin statement data through the caller's session: two client lists, the full margin
 * statement in a standard and a fast form, and a CSV export of the statement values. Every method
 * hands its options to ldclasslibrary.Ld_Procedure under the procedure's own name, as alternating
 * name and value arguments. The standard and fast statements share one argument list built by
 * Marginoptions, and the fast form appends three more pairs, so a change to the shared options
 * reaches both procedures at once. The class keeps no state; the session object carries the
 * connection and the status text in gcErrormessage.
 */
using System;
using System.Data;
using System.Linq;
using Ldcommon;
using OracleErrortrap;

namespace marginstatement
{
    /// <summary>
    /// The margin statement (the exchange circular's margin report) and its client lists, as
    /// DAL asks for them. Each runs the procedure of its name through the session
    /// (ldclasslibrary.Ld_Procedure) with the caller's options; the status is left in gcErrormessage.
    /// </summary>
    public partial class marginregulatorystatement : IDisposable
    {
        /// <summary>
        /// The clients whose margin statement goes out digitally through the provider, for the
        /// transaction date (and the day before), by client and name filters.
        /// </summary>
        public DataTable Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, ldclasslibrary loLdcommon, int tnAngleselection, int tnDatasessionid,
            string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyfailures,
            int tnIgnoreinstitution, ldclasslibrary loAldeRia, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            // The empty string array declares no output names, and only the first result table is
            // kept. Copy gives the caller a table detached from the DataSet that Ld_Procedure
            // returned. Tables[0] throws IndexOutOfRangeException when no table comes back.
            return loLdcommon.Ld_Procedure("Marginclientdigitallist", new string[0], "tdTransactiondate", tdTransactiondate, "tdTranlessdate", tdTranlessdate,
                "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter, "tcClientnamefilter", tcClientnamefilter, "tnExcludeeconfirm", tnExcludeeconfirm,
                "tcDigitalprovider", tcDigitalprovider, "tnPrintonlybounced", tnPrintonlybounced, "tnPrintonlyfailures", tnPrintonlyfailures,
                "tnIgnoreinstitution", tnIgnoreinstitution, "tdVardate", tdVardate, "tnSegment", tnSegment, "tnExcludecommodityclients", tnExcludecommodityclients,
                "tnIgnoresebimtf", tnIgnoresebimtf).Tables[0].Copy();
        }

        /// <summary>The clients the margin statement of the transaction date covers.</summary>
        public DataTable Marginclientlist(DateTime tdTransactiondate, DateTime tdTranlessdate, ldclasslibrary loLdcommon, int tnAngleselection, int tnDatasessionid,
            string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, ldclasslibrary loAldeRia,
            DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            // Follows the same pattern as the digital list without the digital provider: the first
            // result table is copied out, and each name string must stay directly before the value
            // it names.
            return loLdcommon.Ld_Procedure("Marginclientlist", new string[0], "tdTransactiondate", tdTransactiondate, "tdTranlessdate", tdTranlessdate,
                "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter, "tcClientnamefilter", tcClientnamefilter, "tnExcludeeconfirm", tnExcludeeconfirm,
                "tnPrintonlybounced", tnPrintonlybounced, "tnPrintonlyfailures", tnPrintonlyfailures, "tnIgnoreinstitution", tnIgnoreinstitution, "tdVardate", tdVardate,
                "tnSegment", tnSegment, "tnExcludecommodityclients", tnExcludecommodityclients, "tnIgnoresebimtf", tnIgnoresebimtf).Tables[0].Copy();
        }

        /// <summary>
        /// The margin statement of the circular: each client's margin, funds and stocks (POA,
        /// personal, pool, T+1 receipts) valued at the market and VaR dates, with the options the
        /// caller gives.
        /// </summary>
        public DataSet Marginexcircall(int tnDatasessionid, string tcBackend, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate,
            DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludepoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate,
            int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, ldclasslibrary loLdcommon,
            string tcClientnamefilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, ldclasslibrary loAldeRia,
            int tnMasterasaddition, int tnBentopoolactual, int tnLatestcircular, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment,
            int tnPersonalvalfactor, int tnUseagreementnumber, int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            // The whole DataSet is returned as it is, so every table the procedure yields reaches
            // the caller. An object array given where a params object array is expected is used as
            // that array itself rather than wrapped. The procedure therefore sees the 35 name and
            // value pairs (70 elements) flat, exactly as if they had been written out here.
            return loLdcommon.Ld_Procedure("Marginexcircall", new string[0], Marginoptions(tcBackend, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter,
                tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludepoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance,
                tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, tcClientnamefilter, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyfailures,
                tnIgnoreinstitution, tnMasterasaddition, tnBentopoolactual, tnLatestcircular, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, tnSegment,
                tnPersonalvalfactor, tnUseagreementnumber, tnExcludecommodityclients, tnIgnoresebimtf));
        }

        /// <summary>
        /// The margin statement in one pass, with the clients of issues added: as Marginexcircall,
        /// and early pay-in at full value, clearance by transfer mode and withheld cash as asked.
        /// </summary>
        public DataSet Marginexcircall_fast(int tnDatasessionid, string tcBackend, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate,
            DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludepoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate,
            int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, ldclasslibrary loLdcommon,
            string tcClientnamefilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, ldclasslibrary loAldeRia,
            int tnMasterasaddition, int tnBentopoolactual, int tnLatestcircular, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment,
            int tnPersonalvalfactor, int tnUseagreementnumber, int tnExcludecommodityclients, int tnIgnoresebimtf, int tnEarlypayinatfullvalue, int tnTransfermodeclearance,
            int tnIncludewithheldcash)
        {
            // laOptions holds the 35 shared pairs; it is built first so that the three extra pairs
            // can be appended after it.
            object[] laOptions = Marginoptions(tcBackend, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter,
                tnIncludepoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock,
                tcClientnamefilter, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyfailures, tnIgnoreinstitution, tnMasterasaddition, tnBentopoolactual, tnLatestcircular,
                tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, tnSegment, tnPersonalvalfactor, tnUseagreementnumber, tnExcludecommodityclients, tnIgnoresebimtf);
            // Concat followed by ToArray yields a new 76-element array: the 70 shared elements in
            // their order, then the pairs for early pay-in, transfer mode clearance and withheld
            // cash. A new shared option belongs in Marginoptions rather than here, which keeps
            // both statement forms aligned.
            return loLdcommon.Ld_Procedure("Marginexcircall_fast", new string[0], laOptions.Concat(new object[] { "tnEarlypayinatfullvalue", tnEarlypayinatfullvalue,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnIncludewithheldcash", tnIncludewithheldcash }).ToArray());
        }

        /// <summary>
        /// Builds the option pairs that the two statement procedures share. Values are neither
        /// checked nor converted: dates and integer flags are boxed as given, and a null string
        /// stays null.
        /// </summary>
        private static object[] Marginoptions(string tcBackend, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate,
            DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludepoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate,
            int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientnamefilter,
            int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, int tnMasterasaddition, int tnBentopoolactual, int tnLatestcircular,
            int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment, int tnPersonalvalfactor, int tnUseagreementnumber,
            int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            // The array alternates a parameter name and its value, 35 pairs in all. A missing or
            // extra element would pair every later name with the wrong value.
            return new object[] { "tcBackend", tcBackend, "tdEnddate", tdEnddate, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcClispecfilter", tcClispecfilter,
                "tdTodaydate", tdTodaydate, "tdBentopooldate", tdBentopooldate, "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tnIncludepoastocks", tnIncludepoastocks, "tnScripvarmargin", tnScripvarmargin, "tnPersonalstocks", tnPersonalstocks, "tdT1receiptsdate", tdT1receiptsdate,
                "tnClearbalance", tnClearbalance, "tnEntireexchange", tnEntireexchange, "tcExchangetype", tcExchangetype, "tdMarketdate", tdMarketdate, "tdVardate", tdVardate,
                "tnMasterstock", tnMasterstock, "tcClientnamefilter", tcClientnamefilter, "tnExcludeeconfirm", tnExcludeeconfirm, "tnPrintonlybounced", tnPrintonlybounced,
                "tnPrintonlyfailures", tnPrintonlyfailures, "tnIgnoreinstitution", tnIgnoreinstitution, "tnMasterasaddition", tnMasterasaddition,
                "tnBentopoolactual", tnBentopoolactual, "tnLatestcircular", tnLatestcircular, "tnIgnorecusaaccount", tnIgnorecusaaccount, "tdBentopoolenddate", tdBentopoolenddate,
                "tnIncludelasclientstock", tnIncludelasclientstock, "tnSegment", tnSegment, "tnPersonalvalfactor", tnPersonalvalfactor, "tnUseagreementnumber", tnUseagreementnumber,
                "tnExcludecommodityclients", tnExcludecommodityclients, "tnIgnoresebimtf", tnIgnoresebimtf };
        }

        /// <summary>
        /// The margin statement's values for the exchange as a CSV file (a header of the column
        /// names, then a line a row) in the folder given, its name returned in tcCsvfile.
        /// </summary>
        public DataTable Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate,
            DateTime tdVardate, ldclasslibrary loLdcommon, string tcFilepath, out string tcCsvfile, int tnScripvarmargin, ldclasslibrary loAldeRia, int tnIgnoresebimtf)
        {
            // tcCsvfile is set first so that the out value is defined, as empty, on the early
            // return below.
            tcCsvfile = string.Empty;
            // The first result table is copied out of the DataSet before the status is looked at,
            // so the copy is made even when the procedure reports a failure.
            DataTable loDatatable = loLdcommon.Ld_Procedure("Margincsvexport", new string[0], "tcBackend", tcBackend, "tdEnddate", tdEnddate,
                "tdTodaydate", tdTodaydate, "tdBentopooldate", tdBentopooldate, "tdMarketdate", tdMarketdate, "tdVardate", tdVardate, "tnScripvarmargin", tnScripvarmargin,
                "tnIgnoresebimtf", tnIgnoresebimtf).Tables[0].Copy();
            // Any status other than ldclasslibrary.gcProcedureDone counts as failure: no file is
            // written, null comes back, and tcCsvfile stays empty.
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
                return null;
            // The file name is Marginstatement_ followed by the end date as two-digit day,
            // two-digit month and four-digit year with no separators, then .csv. A second run for
            // the same end date in the same folder therefore gets the same name. Fields are
            // separated by commas.
            tcCsvfile = oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Marginstatement_" + tdEnddate.ToString("ddMMyyyy") + ".csv", ",");
            // A null name from Writefile means no file was made, and the table is withheld as
            // well. Otherwise the caller gets the name in tcCsvfile and the table that was
            // written.
            return tcCsvfile == null ? null : loDatatable;
        }

        /// <summary>marginregulatorystatement holds nothing of its own to free.</summary>
        public void Dispose()
        {
            // SuppressFinalize only tells the runtime not to run a finalizer for this object;
            // nothing else is released, and repeated calls do no harm.
            GC.SuppressFinalize(this);
        }
    }
}
