using System;
using System.Data;
using System.Linq;
using Ldcommon;
using OracleErrortrap;

namespace marginstatement
{
    /// <summary>
    /// The margin statement (the exchange circular's margin report) and its client lists, as
    /// DAL asks for them. Each runs its procedure of package pkg_marginregulatorystatement on the
    /// session's connection with the caller's options; the status is left in gcErrormessage.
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
            return oraprocedure.Fill(loLdcommon, "pkg_marginregulatorystatement.Marginclientdigitallist", "p_transactiondate", tdTransactiondate, "p_tranlessdate", tdTranlessdate,
                "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter, "p_clientnamefilter", tcClientnamefilter, "p_excludeeconfirm", tnExcludeeconfirm,
                "p_digitalprovider", tcDigitalprovider, "p_printonlybounced", tnPrintonlybounced, "p_printonlyfailures", tnPrintonlyfailures,
                "p_ignoreinstitution", tnIgnoreinstitution, "p_vardate", tdVardate, "p_segment", tnSegment, "p_excludecommodityclients", tnExcludecommodityclients,
                "p_ignoresebimtf", tnIgnoresebimtf);
        }

        /// <summary>The clients the margin statement of the transaction date covers.</summary>
        public DataTable Marginclientlist(DateTime tdTransactiondate, DateTime tdTranlessdate, ldclasslibrary loLdcommon, int tnAngleselection, int tnDatasessionid,
            string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, ldclasslibrary loAldeRia,
            DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_marginregulatorystatement.Marginclientlist", "p_transactiondate", tdTransactiondate, "p_tranlessdate", tdTranlessdate,
                "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter, "p_clientnamefilter", tcClientnamefilter, "p_excludeeconfirm", tnExcludeeconfirm,
                "p_printonlybounced", tnPrintonlybounced, "p_printonlyfailures", tnPrintonlyfailures, "p_ignoreinstitution", tnIgnoreinstitution, "p_vardate", tdVardate,
                "p_segment", tnSegment, "p_excludecommodityclients", tnExcludecommodityclients, "p_ignoresebimtf", tnIgnoresebimtf);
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
            return oraprocedure.FillSet(loLdcommon, "pkg_marginregulatorystatement.Marginexcircall", 1, Marginoptions(tcBackend, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter,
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
            object[] laOptions = Marginoptions(tcBackend, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter,
                tnIncludepoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock,
                tcClientnamefilter, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyfailures, tnIgnoreinstitution, tnMasterasaddition, tnBentopoolactual, tnLatestcircular,
                tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, tnSegment, tnPersonalvalfactor, tnUseagreementnumber, tnExcludecommodityclients, tnIgnoresebimtf);
            return oraprocedure.FillSet(loLdcommon, "pkg_marginregulatorystatement.Marginexcircall_fast", 1, laOptions.Concat(new object[] { "p_earlypayinatfullvalue", tnEarlypayinatfullvalue,
                "p_transfermodeclearance", tnTransfermodeclearance, "p_includewithheldcash", tnIncludewithheldcash }).ToArray());
        }

        private static object[] Marginoptions(string tcBackend, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate,
            DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludepoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate,
            int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientnamefilter,
            int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyfailures, int tnIgnoreinstitution, int tnMasterasaddition, int tnBentopoolactual, int tnLatestcircular,
            int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment, int tnPersonalvalfactor, int tnUseagreementnumber,
            int tnExcludecommodityclients, int tnIgnoresebimtf)
        {
            return new object[] { "p_backend", tcBackend, "p_enddate", tdEnddate, "p_mainstring", tcMainstring, "p_substring", tcSubstring, "p_clispecfilter", tcClispecfilter,
                "p_todaydate", tdTodaydate, "p_bentopooldate", tdBentopooldate, "p_angleselection", tnAngleselection, "p_clientfilter", tcClientfilter,
                "p_includepoastocks", tnIncludepoastocks, "p_scripvarmargin", tnScripvarmargin, "p_personalstocks", tnPersonalstocks, "p_t1receiptsdate", tdT1receiptsdate,
                "p_clearbalance", tnClearbalance, "p_entireexchange", tnEntireexchange, "p_exchangetype", tcExchangetype, "p_marketdate", tdMarketdate, "p_vardate", tdVardate,
                "p_masterstock", tnMasterstock, "p_clientnamefilter", tcClientnamefilter, "p_excludeeconfirm", tnExcludeeconfirm, "p_printonlybounced", tnPrintonlybounced,
                "p_printonlyfailures", tnPrintonlyfailures, "p_ignoreinstitution", tnIgnoreinstitution, "p_masterasaddition", tnMasterasaddition,
                "p_bentopoolactual", tnBentopoolactual, "p_latestcircular", tnLatestcircular, "p_ignorecusaaccount", tnIgnorecusaaccount, "p_bentopoolenddate", tdBentopoolenddate,
                "p_includelasclientstock", tnIncludelasclientstock, "p_segment", tnSegment, "p_personalvalfactor", tnPersonalvalfactor, "p_useagreementnumber", tnUseagreementnumber,
                "p_excludecommodityclients", tnExcludecommodityclients, "p_ignoresebimtf", tnIgnoresebimtf };
        }

        /// <summary>
        /// The margin statement's values for the exchange as a CSV file (a header of the column
        /// names, then a line a row) in the folder given, its name returned in tcCsvfile.
        /// </summary>
        public DataTable Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate,
            DateTime tdVardate, ldclasslibrary loLdcommon, string tcFilepath, out string tcCsvfile, int tnScripvarmargin, ldclasslibrary loAldeRia, int tnIgnoresebimtf)
        {
            tcCsvfile = string.Empty;
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_marginregulatorystatement.Margincsvexport", "p_backend", tcBackend, "p_enddate", tdEnddate,
                "p_todaydate", tdTodaydate, "p_bentopooldate", tdBentopooldate, "p_marketdate", tdMarketdate, "p_vardate", tdVardate, "p_scripvarmargin", tnScripvarmargin,
                "p_ignoresebimtf", tnIgnoresebimtf);
            if (loDatatable == null)
                return null;
            tcCsvfile = oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Marginstatement_" + tdEnddate.ToString("ddMMyyyy") + ".csv", ",");
            return tcCsvfile == null ? null : loDatatable;
        }

        /// <summary>marginregulatorystatement holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
