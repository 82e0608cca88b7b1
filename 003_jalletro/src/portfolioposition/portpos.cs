/*
 * Fetches portfolio and futures position data by running procedures of the same names on the
 * ldclasslibrary session that each caller passes in. Two of the methods return a detached copy of
 * the first result table. getglobalportfolio returns the whole DataSet, so every table the
 * procedure produces reaches the caller. None of the methods keeps state or reads the session's
 * message afterwards, so callers check gcErrormessage themselves.
 */
using System;
using System.Data;
using Ldcommon;

namespace portfolioposition
{
    /// <summary>
    /// The portpos jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class portpos : IDisposable
    {
        /// <summary>
        /// Only stops finalization. Nothing passed to the methods is closed or released here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Futuresnotionalplincl(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcTchavingfilter, string tcTransactiontype,
            bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory,
            DateTime tdMarketdate, string tcFirmfilter, ldclasslibrary loLdcommon, string tcProductfilter,
            string tcScripfilter, ldclasslibrary loLdcommon2, int tnExcludeOptionsbf)
        {
            // The empty name array means no output value is read back, so every pair is an input.
            // The bool and DateTime values go in as they are.
            DataSet loResult = loLdcommon.Ld_Procedure("Futuresnotionalplincl", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tcTchavingfilter", tcTchavingfilter,
                "tcTransactiontype", tcTransactiontype, "tlIgnorebroughtforward", tlIgnorebroughtforward,
                "tcClientfilter", tcClientfilter, "tnIgnoreExtra", tnIgnoreExtra,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tcFirmfilter", tcFirmfilter, "tcProductfilter", tcProductfilter,
                "tcScripfilter", tcScripfilter, "tnExcludeOptionsbf", tnExcludeOptionsbf);
            // Tables[0] assumes the procedure returned at least one table. Copy detaches it from
            // loResult before it goes back to the caller.
            return loResult.Tables[0].Copy();
        }

        public DataTable Portfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring,
            string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter,
            ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, string tcClientfilter2 = "")
        {
            // tcClientfilter2 defaults to an empty string, so a caller that omits it still sends
            // the pair, with an empty value.
            DataSet loResult = loLdcommon.Ld_Procedure("Portfolioposition", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcClientfilter", tcClientfilter,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tcFirmfilter", tcFirmfilter, "tcClientfilter2", tcClientfilter2);
            // Only the first table is returned, as a copy. Any further tables in loResult are
            // dropped.
            return loResult.Tables[0].Copy();
        }

        public DataSet getglobalportfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate,
            DateTime tdFinancialstartdate, int tnAngleselection, string tcBackend, string tcMainstring,
            string tcSubstring, string tcClientfilter, ldclasslibrary loLdcommon, string tcStartclientcode,
            string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getglobalportfolio", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tdPoadate", tdPoadate,
                "tdFinancialstartdate", tdFinancialstartdate, "tnAngleselection", tnAngleselection,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcClientfilter", tcClientfilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname);
            // The DataSet goes back as Ld_Procedure returned it, without a copy, so all of its
            // tables reach the caller inside that one set.
            return loResult;
        }
    }
}
