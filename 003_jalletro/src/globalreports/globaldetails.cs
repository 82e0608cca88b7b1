/*
 * Wraps report stored procedures behind typed C# signatures. Every method takes the same path: it
 * lays its arguments out as alternating name/value pairs, with each name being the C# parameter
 * name as a string, hands them with the procedure name to Ld_Procedure on the ldclasslibrary
 * passed as loLdcommon, and returns a copy of the first table in the DataSet that comes back. None
 * of these methods reads or writes a field, so they can be called in any order, and each depends
 * only on its arguments and the session object. No exception is caught here: a failure inside
 * Ld_Procedure, or a DataSet with no tables, reaches the caller unchanged.
 */
using System;
using System.Data;
using Ldcommon;

namespace globalreports
{
    /// <summary>
    /// The globaldetails jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class globaldetails : IDisposable
    {
        /// <summary>
        /// Disposal releases nothing because the methods below hold no resources of their own. This
        /// only tells the garbage collector not to run a finalizer for the instance, and the
        /// methods do not check for disposal, so the object still works afterwards.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the Globaldigitalclientfilter procedure. The flags tnPrintonlybounced,
        /// tnPrintonlyFailures, tnIgnoreeconfirm, tnIgnoreFamily and tnOnlyQrcodeclients are ints
        /// passed through unchanged, so the caller decides the values the procedure receives. No
        /// range or null check is made on any argument here.
        /// </summary>
        public DataTable Globaldigitalclientfilter(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
            ldclasslibrary loLdcommon2, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnOnlyQrcodeclients)
        {
            // The second argument is always an empty string array. After it, each quoted name is
            // followed directly by its value. A new parameter must be added as an adjacent name
            // and value so that the pairing the other pairs rely on stays intact.
            DataSet loResult = loLdcommon.Ld_Procedure("Globaldigitalclientfilter", new string[0],
                "tdTransactiondate", tdTransactiondate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcClientfilter", tcClientfilter,
                "tcClientnamefilter", tcClientnamefilter, "tcDigitalprovider", tcDigitalprovider,
                "tcFilepath", tcFilepath, "tnPrintonlybounced", tnPrintonlybounced,
                "tnPrintonlyFailures", tnPrintonlyFailures, "tnIgnoreeconfirm", tnIgnoreeconfirm,
                "tnIgnoreFamily", tnIgnoreFamily, "tnOnlyQrcodeclients", tnOnlyQrcodeclients);
            // DataTable.Copy duplicates both schema and rows, so the caller gets a table detached
            // from loResult. Any tables after the first are ignored. Tables[0] throws
            // IndexOutOfRangeException if the procedure returned no result set at all.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs Portfolioposition with a date range, a separate market date, two client filters and
        /// the strings tcValue to tcValue4, all forwarded as they are. tdStartdate is not compared
        /// with tdEnddate here, so no order between them is enforced by this method.
        /// </summary>
        public DataTable Portfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring,
            string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter,
            ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, string tcClientfilter2, string tcValue,
            string tcValue2, string tcValue3, string tcValue4)
        {
            // Sixteen name/value pairs follow the empty array. tcClientfilter and tcClientfilter2
            // go over as two separate named parameters, not combined.
            DataSet loResult = loLdcommon.Ld_Procedure("Portfolioposition", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcClientfilter", tcClientfilter,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tcFirmfilter", tcFirmfilter, "tcClientfilter2", tcClientfilter2, "tcValue", tcValue,
                "tcValue2", tcValue2, "tcValue3", tcValue3, "tcValue4", tcValue4);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs getClientlisttable with ordering and filter strings. tcTcFirmFilter is sent under
        /// the name string "tcTcFirmFilter", spelled exactly like the C# parameter, doubled prefix
        /// included.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcOrdercriteria, string tcMainString, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon, string tcTcFirmFilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria, "tcMainString", tcMainString,
                "tcSubstring", tcSubstring, "tcBackend", tcBackend, "tcTcFirmFilter", tcTcFirmFilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs geteachtranprofitloss with exchange, book-type and settlement selections, a date
        /// range and market-history options. tlIsSpecificScrip is sent as a bool value, while the
        /// other switches such as tnShowpendingtrades and tnMarkethistory travel as ints.
        /// </summary>
        public DataTable geteachtranprofitloss(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring,
            string tcTchavingfilter, ldclasslibrary loLdcommon, string tcFirmFilter,
            ldclasslibrary loLdcommon2, int tnMarkethistory, DateTime tdMarketdate, bool tlIsSpecificScrip,
            string tcProductfilter, int tnShowpendingtrades)
        {
            // tcTchavingfilter, tcClientfilter and tcSubstring are strings forwarded untouched;
            // nothing here escapes, trims or validates them before the call.
            DataSet loResult = loLdcommon.Ld_Procedure("geteachtranprofitloss", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypeCode", tcBooktypeCode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcClientfilter", tcClientfilter, "tcSubstring", tcSubstring,
                "tcTchavingfilter", tcTchavingfilter, "tcFirmFilter", tcFirmFilter,
                "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tlIsSpecificScrip", tlIsSpecificScrip, "tcProductfilter", tcProductfilter,
                "tnShowpendingtrades", tnShowpendingtrades);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs globalcashplusfotransaction. tcCashTransactiontype and tcFoTransactiontype travel
        /// as two separate strings next to the bool tlCashTransactionType. tlIgnorebroughtforward
        /// is also sent as a bool rather than an int.
        /// </summary>
        public DataTable globalcashplusfotransaction(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcTchavingfilter, string tcCashTransactiontype,
            string tcFoTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter,
            string tcFirmFilter, ldclasslibrary loLdcommon, string tcProductfilter, string tcScripFilter,
            ldclasslibrary loLdcommon2, bool tlCashTransactionType)
        {
            // Twenty-four name/value pairs follow the empty array, in the same order as the
            // method's parameters except that the session objects are left out.
            DataSet loResult = loLdcommon.Ld_Procedure("globalcashplusfotransaction", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcEXchangeCode", tcEXchangeCode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypeCode", tcBooktypeCode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tcTchavingfilter", tcTchavingfilter,
                "tcCashTransactiontype", tcCashTransactiontype, "tcFoTransactiontype", tcFoTransactiontype,
                "tlIgnorebroughtforward", tlIgnorebroughtforward, "tcClientfilter", tcClientfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductfilter", tcProductfilter,
                "tcScripFilter", tcScripFilter, "tlCashTransactionType", tlCashTransactionType);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs globalnetoutstandingposition. Its parameter list is identical to
        /// globalnetoutstandingposition_incl, so a caller can switch between the two without
        /// changing any argument. Only the procedure name sent differs.
        /// </summary>
        public DataTable globalnetoutstandingposition(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcTchavingfilter, string tcTransactiontype,
            bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory,
            DateTime tdMarketdate, string tcFirmFilter, ldclasslibrary loLdcommon, string tcProductfilter,
            string tcScripFilter, ldclasslibrary loLdcommon2, bool tlIsGroupByScrip)
        {
            // tcMainstring, tcSubstring and tcTchavingfilter are passed as plain strings.
            // tlIsGroupByScrip and tlIgnorebroughtforward go over as bools, and the remaining
            // switches go over as ints.
            DataSet loResult = loLdcommon.Ld_Procedure("globalnetoutstandingposition", new string[0],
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
                "tcScripFilter", tcScripFilter, "tlIsGroupByScrip", tlIsGroupByScrip);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes the same arguments as globalnetoutstandingposition and builds the same pairs in
        /// the same order. Only the procedure name passed first to Ld_Procedure is different.
        /// </summary>
        public DataTable globalnetoutstandingposition_incl(int tnEntireExchange, string tcEXchangeCode,
            int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcTchavingfilter, string tcTransactiontype,
            bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory,
            DateTime tdMarketdate, string tcFirmFilter, ldclasslibrary loLdcommon, string tcProductfilter,
            string tcScripFilter, ldclasslibrary loLdcommon2, bool tlIsGroupByScrip)
        {
            // The pairs below must stay in step with those in globalnetoutstandingposition for the
            // two methods to keep accepting the same calls.
            DataSet loResult = loLdcommon.Ld_Procedure("globalnetoutstandingposition_incl", new string[0],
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
                "tcScripFilter", tcScripFilter, "tlIsGroupByScrip", tlIsGroupByScrip);
            return loResult.Tables[0].Copy();
        }
    }
}
