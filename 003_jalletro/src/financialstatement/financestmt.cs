/*
 * Finance-statement lookups, each one call to a same-named database procedure on the session given
 * as loLdcommon. Most methods return a detached copy of the procedure's first table.
 * getFinancialstatement returns the whole DataSet, and Financialstatementnonencrypt turns the
 * session's status message into a bool. The client-list, segment and sub-information lookups share
 * the tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring and tcSubstring entries, and
 * they take the session last rather than first. Nothing is stored on the instance, so the calls
 * can run in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace financialstatement
{
    /// <summary>
    /// The financestmt jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class financestmt : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization; the sessions passed to each call are left as they are.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// C# picks this overload when the twelfth and sixteenth arguments are ints. It sends names
        /// such as tcClientFilter and tnSortorder, so the procedure receives a different set of
        /// names than from the other overload.
        /// </summary>
        public DataTable Financedigitalclifilter(ldclasslibrary loLdcommon, string tcClientFilter,
            int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients,
            int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, string tcFilepath,
            ldclasslibrary loLdcommon2, int tnParticularExchange, string tcExchangeCode,
            int tnMergeclientmargin, int tnPrintacctwithouttran, int tnIgnoreinactiveclient)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financedigitalclifilter", new string[0],
                "tcClientFilter", tcClientFilter, "tnSortorder", tnSortorder, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnOnlyclients", tnOnlyclients, "tnAngleselection", tnAngleselection,
                "tcClientnamefilter", tcClientnamefilter, "tcDigitalprovider", tcDigitalprovider,
                "tcFilepath", tcFilepath, "tnParticularExchange", tnParticularExchange,
                "tcExchangeCode", tcExchangeCode, "tnMergeclientmargin", tnMergeclientmargin,
                "tnPrintacctwithouttran", tnPrintacctwithouttran,
                "tnIgnoreinactiveclient", tnIgnoreinactiveclient);
            // The copy is detached from loResult, so the caller may add it to another DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Chosen when the twelfth and sixteenth arguments are strings, for example "1" and "0". An
        /// int in one of those places with a string in the other matches neither overload and does
        /// not compile. This overload sends the names tcSub, tnValue, tcValue2 and so on to the
        /// same procedure.
        /// </summary>
        public DataTable Financedigitalclifilter(ldclasslibrary loLdcommon, string tcSub, int tnValue,
            DateTime tdStartDt, DateTime tdEndDt, int tnOnlyClient, int tnValue2, string tcValue,
            string tcValue2, string tcReportLocation, ldclasslibrary loLdcommon2, string tnParticularExchange,
            string tcExchangeName, int tnIncludeMargin, int tnPrintacctwithouttran,
            string tnIgnoreinactiveclient)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financedigitalclifilter", new string[0],
                "tcSub", tcSub, "tnValue", tnValue, "tdStartDt", tdStartDt, "tdEndDt", tdEndDt,
                "tnOnlyClient", tnOnlyClient, "tnValue2", tnValue2, "tcValue", tcValue, "tcValue2", tcValue2,
                "tcReportLocation", tcReportLocation, "tnParticularExchange", tnParticularExchange,
                "tcExchangeName", tcExchangeName, "tnIncludeMargin", tnIncludeMargin,
                "tnPrintacctwithouttran", tnPrintacctwithouttran,
                "tnIgnoreinactiveclient", tnIgnoreinactiveclient);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The DataSet from the call is not read. The result comes from the session's
        /// gcErrormessage afterwards: true only when it equals ldclasslibrary.gcProcedureDone,
        /// false for any other message.
        /// </summary>
        public bool Financialstatementnonencrypt(ldclasslibrary loLdcommon, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financialstatementnonencrypt", new string[0],
                "tnValue", tnValue);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// The only lookup that sends tcOrderCriteria. Note that the session comes last in its
        /// parameter list.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcOrderCriteria, string tcMainstring, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcOrderCriteria", tcOrderCriteria, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcBackend", tcBackend);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tdValue and tdValue2 go out as DateTimes under those names. They are followed by the
        /// exchange and flag entries.
        /// </summary>
        public DataTable getClientsegactivate(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon,
            DateTime tdValue, DateTime tdValue2, int tnParticularExchange, string tcExchange,
            int tnEconfirmFlag, int tnPrintacctwithouttran, int tnOnlyactiveclients)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientsegactivate", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcBackend", tcBackend, "tdValue", tdValue, "tdValue2", tdValue2,
                "tnParticularExchange", tnParticularExchange, "tcExchange", tcExchange,
                "tnEconfirmFlag", tnEconfirmFlag, "tnPrintacctwithouttran", tnPrintacctwithouttran,
                "tnOnlyactiveclients", tnOnlyactiveclients);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The smallest client lookup: just the five shared entries.
        /// </summary>
        public DataTable getClientsubInformation(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientsubInformation", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the whole DataSet, so every table the procedure produced reaches the caller.
        /// </summary>
        public DataSet getFinancialstatement(DateTime tdStartdate, DateTime tdEnddate, int tnFinanceformat,
            int tnItemlevel, int tnFormat, string tcSegment, string tcDbfalias, string tcFinalfilterdatas,
            string tcSubstring, int tnProductwise, int tnExchangewise, int tnParticularexchange,
            string tcExchangecode, int tnSummarywise, string tcOption1, string tcOption2,
            ldclasslibrary loLdcommon, int tnEconfirmFlag, int tnPrintacctwithouttran, int tnShowLedgerDetails)
        {
            // tnEconfirmFlag, tnPrintacctwithouttran and tnShowLedgerDetails are sent after
            // tcOption2, in the same order as the parameters.
            DataSet loResult = loLdcommon.Ld_Procedure("getFinancialstatement", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnFinanceformat", tnFinanceformat,
                "tnItemlevel", tnItemlevel, "tnFormat", tnFormat, "tcSegment", tcSegment,
                "tcDbfalias", tcDbfalias, "tcFinalfilterdatas", tcFinalfilterdatas,
                "tcSubstring", tcSubstring, "tnProductwise", tnProductwise, "tnExchangewise", tnExchangewise,
                "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode,
                "tnSummarywise", tnSummarywise, "tcOption1", tcOption1, "tcOption2", tcOption2,
                "tnEconfirmFlag", tnEconfirmFlag, "tnPrintacctwithouttran", tnPrintacctwithouttran,
                "tnShowLedgerDetails", tnShowLedgerDetails);
            return loResult;
        }
    }
}
