/*
 * Turns each method's arguments into one Ld_Procedure call on the session the caller passes in.
 * The call gets the procedure name, an empty array because none of these calls reads back an
 * output value, and then the values as alternating name string and value. From the DataSet that
 * comes back, only the first table is kept, and it is returned as a copy. The methods read and
 * write no fields, so they can be called in any order. The only object they share is the session
 * argument, which each caller supplies.
 */
using System;
using System.Data;
using Ldcommon;

namespace brokerage
{
    /// <summary>
    /// The brokqry jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class brokqry : IDisposable
    {
        /// <summary>
        /// Dispose only calls GC.SuppressFinalize. These methods hold no field or connection, so
        /// there is nothing else to release. An instance keeps working after Dispose because every
        /// method takes its session as an argument.
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose twice is harmless, since each call only repeats this request to the
            // garbage collector.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Excisetaxpayable passes all fourteen values through unchanged. The session is last in
        /// the signature but is not one of the pairs, so the call carries 14 name/value pairs, 28
        /// trailing arguments.
        /// </summary>
        public DataTable Excisetaxpayable(int tnEntireExchange, string tcExchange, DateTime tdStartDate,
            DateTime tdEndDate, int tnAngleselection, string tcMainstring, string tcSubstring,
            int tnEntireZone, string tcZone, int tnEntireRegion, string tcRegion, int tnEntireBranch,
            string tcBranch, string tcValue, ldclasslibrary loLdcommon)
        {
            // Each value follows a string naming it, and that string, not the C# parameter name,
            // is what Ld_Procedure receives. Renaming a parameter leaves the string alone, so both
            // must change together. The empty array means no output value is read back here.
            DataSet loResult = loLdcommon.Ld_Procedure("Excisetaxpayable", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnEntireZone", tnEntireZone, "tcZone", tcZone,
                "tnEntireRegion", tnEntireRegion, "tcRegion", tcRegion, "tnEntireBranch", tnEntireBranch,
                "tcBranch", tcBranch, "tcValue", tcValue);
            // Tables[0] is the first result table; if the DataSet came back with no tables, this
            // indexer would throw IndexOutOfRangeException. Copy returns a table with the same
            // columns and rows that belongs to no DataSet, so the caller may change it or add it
            // to its own DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Gsttaxpayable matches Excisetaxpayable up to tcBranch, then sends tcFirmfilter where
        /// that method sends tcValue and appends tnFinancePosting. Because the session sits between
        /// them in the signature, tnFinancePosting is the sixteenth parameter but the fifteenth
        /// pair.
        /// </summary>
        public DataTable Gsttaxpayable(int tnEntireExchange, string tcExchange, DateTime tdStartDate,
            DateTime tdEndDate, int tnAngleselection, string tcMainstring, string tcSubstring,
            int tnEntireZone, string tcZone, int tnEntireRegion, string tcRegion, int tnEntireBranch,
            string tcBranch, string tcFirmfilter, ldclasslibrary loLdcommon, int tnFinancePosting)
        {
            // Callers match arguments by position. Swapping two string arguments compiles, and
            // each value is then sent under the other's name string.
            DataSet loResult = loLdcommon.Ld_Procedure("Gsttaxpayable", new string[0],
                "tnEntireExchange", tnEntireExchange, "tcExchange", tcExchange, "tdStartDate", tdStartDate,
                "tdEndDate", tdEndDate, "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnEntireZone", tnEntireZone, "tcZone", tcZone,
                "tnEntireRegion", tnEntireRegion, "tcRegion", tcRegion, "tnEntireBranch", tnEntireBranch,
                "tcBranch", tcBranch, "tcFirmfilter", tcFirmfilter, "tnFinancePosting", tnFinancePosting);
            // Only the first result table reaches the caller; any further tables in loResult are
            // not passed on.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Levelbrok sends twenty-two pairs, tnEntireexchange through tcFirmFilter, in signature
        /// order. getSubbrokerage sends exactly the same names in the same order and differs only
        /// in the procedure name.
        /// </summary>
        public DataTable Levelbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcMainstring, string tcSubstring, string tcTransactiontype,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon)
        {
            // Settlement numbers and dates are passed exactly as the caller supplied them. Nothing
            // checks or orders start against end before the call.
            DataSet loResult = loLdcommon.Ld_Procedure("Levelbrok", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcTransactiontype", tcTransactiontype, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tcFirmFilter", tcFirmFilter);
            // The table returned is a detached copy, so rows the caller edits never flow back into
            // loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getAutojvEntry takes the session first and only two dates, giving the shortest call in
        /// this file: two pairs, four trailing arguments after the empty array.
        /// </summary>
        public DataTable getAutojvEntry(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate)
        {
            // The DateTime values are passed as DateTime objects with no formatting here, unlike
            // getClientBrokslabdtl, which takes its dates as strings.
            DataSet loResult = loLdcommon.Ld_Procedure("getAutojvEntry", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            // The copied first table is the whole result; no output value or second table is read
            // for this call.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getBooktypeTurn takes one combined tcExchBooktypeFilter string, where Levelbrok takes
        /// separate exchange and book type ints and codes. It passes tnProductcode as an int.
        /// </summary>
        public DataTable getBooktypeTurn(string tcExchBooktypeFilter, int tnEntiredate, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnEntireproduct,
            int tnProductcode, int tnOptTurn, string tcMainstring, string tcSubstring,
            ldclasslibrary loLdcommon)
        {
            // There are eleven pairs, one per parameter except the session, in signature order.
            DataSet loResult = loLdcommon.Ld_Procedure("getBooktypeTurn", new string[0],
                "tcExchBooktypeFilter", tcExchBooktypeFilter, "tnEntiredate", tnEntiredate,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcFirmfilter", tcFirmfilter, "tnEntireproduct", tnEntireproduct,
                "tnProductcode", tnProductcode, "tnOptTurn", tnOptTurn, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring);
            // Rows come back in whatever order the first table holds; nothing is sorted or
            // filtered here.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getClientBrokslabdtl takes its dates and the tcNENTIREZONE, tcNENTIREREGION and
        /// tcNENTIREBRANCH values as strings, so they reach the procedure as text exactly as the
        /// caller formatted them. tnNENTIREEXCHANGE, tnNENTIREBOOKTYPE and tnNENTIREPRODUCT stay
        /// ints.
        /// </summary>
        public DataTable getClientBrokslabdtl(int tnNENTIREEXCHANGE, string tcCEXCHANGECODE,
            int tnNENTIREBOOKTYPE, string tcCTEMPBOOOKTYPE, string tcDSTARTDATE, string tcDENDDATE,
            string tcCTRANSACTIONTYPE, int tnNENTIREPRODUCT, string tcCTEMPPRODUCTTYPE, string tcCMAINSTRING,
            string tcCSUBSTRING, ldclasslibrary loLdcommon, string tcNENTIREZONE, string tcCZONEFILTER,
            string tcNENTIREREGION, string tcCREGIONFILTER, string tcNENTIREBRANCH, string tcCBRANCHFILTER,
            string tcCFIRMFILTER)
        {
            // Every name string here is upper case after its prefix, including the spelling
            // tcCTEMPBOOOKTYPE. Copying pairs from another method would change the names sent, so
            // keep these strings exactly as written.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientBrokslabdtl", new string[0],
                "tnNENTIREEXCHANGE", tnNENTIREEXCHANGE, "tcCEXCHANGECODE", tcCEXCHANGECODE,
                "tnNENTIREBOOKTYPE", tnNENTIREBOOKTYPE, "tcCTEMPBOOOKTYPE", tcCTEMPBOOOKTYPE,
                "tcDSTARTDATE", tcDSTARTDATE, "tcDENDDATE", tcDENDDATE,
                "tcCTRANSACTIONTYPE", tcCTRANSACTIONTYPE, "tnNENTIREPRODUCT", tnNENTIREPRODUCT,
                "tcCTEMPPRODUCTTYPE", tcCTEMPPRODUCTTYPE, "tcCMAINSTRING", tcCMAINSTRING,
                "tcCSUBSTRING", tcCSUBSTRING, "tcNENTIREZONE", tcNENTIREZONE, "tcCZONEFILTER", tcCZONEFILTER,
                "tcNENTIREREGION", tcNENTIREREGION, "tcCREGIONFILTER", tcCREGIONFILTER,
                "tcNENTIREBRANCH", tcNENTIREBRANCH, "tcCBRANCHFILTER", tcCBRANCHFILTER,
                "tcCFIRMFILTER", tcCFIRMFILTER);
            // The copy detaches the rows from loResult, which goes out of scope when this method
            // returns.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getClientscripbrok sends Levelbrok's twenty-two values plus tcDbfalias after tcBackend
        /// and tcProductFilter at the end, twenty-four pairs in all. Its branch name string is
        /// tcBranchFilter with a capital F, where Levelbrok writes tcBranchfilter.
        /// </summary>
        public DataTable getClientscripbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, string tcFirmFilter,
            ldclasslibrary loLdcommon, string tcProductFilter)
        {
            // Name strings differ in case between methods. When adding or moving a pair, check
            // each string against this method's own list rather than a neighbour's.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientscripbrok", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcTransactiontype", tcTransactiontype,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchFilter", tcBranchFilter, "tcFirmFilter", tcFirmFilter,
                "tcProductFilter", tcProductFilter);
            // A null loResult would throw NullReferenceException here before any table is read.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getDealerPerformance sends thirty-one pairs. After tnAdjustrefund the session interrupts
        /// the signature, and the pairs continue from tcFirmFilter through tnMethodtype in the
        /// order declared.
        /// </summary>
        public DataTable getDealerPerformance(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, ldclasslibrary loLdcommon,
            string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, int tnEntireproduct,
            string tcProductFilter, int tnIncludeotherincome, int tnTopXnumber, int tnValue, string tcValue,
            int tnMethodtype)
        {
            // The first twenty-eight pairs match getTurnplusbrok's name for name. The tail here is
            // tnValue, tcValue, tnMethodtype, with no tcValue2.
            DataSet loResult = loLdcommon.Ld_Procedure("getDealerPerformance", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tnSebiturnover", tnSebiturnover,
                "tnAdjustrefund", tnAdjustrefund, "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchFilter", tcBranchFilter, "tnEntireproduct", tnEntireproduct,
                "tcProductFilter", tcProductFilter, "tnIncludeotherincome", tnIncludeotherincome,
                "tnTopXnumber", tnTopXnumber, "tnValue", tnValue, "tcValue", tcValue,
                "tnMethodtype", tnMethodtype);
            // Only table 0 is returned, however many tables the procedure produced.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getExtralevies declares tnProductcode as a string and sends it under that name, unlike
        /// getBooktypeTurn's int tnProductcode. Its end-settlement name string is tnEndsettlement,
        /// with a lower-case s.
        /// </summary>
        public DataTable getExtralevies(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireZone,
            string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch,
            string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon, int tnEntireproduct,
            string tnProductcode)
        {
            // There are twenty-four pairs: Levelbrok's set without tcTransactiontype, plus
            // tcDbfalias after tcBackend, and tnEntireproduct and tnProductcode at the end.
            DataSet loResult = loLdcommon.Ld_Procedure("getExtralevies", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tnEntireproduct", tnEntireproduct,
                "tnProductcode", tnProductcode);
            // The result is the same detached first table as in the neighbouring methods.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getSubbrokerGrossRefundcompare accepts two sessions, and the procedure call goes through
        /// loLdcommon. The first twenty-three pairs match getClientscripbrok's apart from the case
        /// of tcBranchfilter. They are followed by tnEntireproduct, tcProductfilter,
        /// tcStartclientname and tcEndclientname, twenty-seven pairs in all.
        /// </summary>
        public DataTable getSubbrokerGrossRefundcompare(int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion,
            string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter,
            ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2, int tnEntireproduct,
            string tcProductfilter, string tcStartclientname, string tcEndclientname)
        {
            // tcStartclientname and tcEndclientname are passed as given; nothing here checks that
            // the start sorts before the end.
            DataSet loResult = loLdcommon.Ld_Procedure("getSubbrokerGrossRefundcompare", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcTransactiontype", tcTransactiontype,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tcFirmFilter", tcFirmFilter,
                "tnEntireproduct", tnEntireproduct, "tcProductfilter", tcProductfilter,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname);
            // The returned table comes from the procedure run on loLdcommon alone.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getSubbrokerage has exactly Levelbrok's parameters in the same order, so a caller can
        /// switch between the two by changing only the method name.
        /// </summary>
        public DataTable getSubbrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcMainstring, string tcSubstring, string tcTransactiontype,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon)
        {
            // Each name string here is its own literal, so editing Levelbrok's pairs does not
            // change what this call sends.
            DataSet loResult = loLdcommon.Ld_Procedure("getSubbrokerage", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcTransactiontype", tcTransactiontype, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tcFirmFilter", tcFirmFilter);
            // The method returns a detached copy of the first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getTurnplusbrok has the longest signature in this file: thirty-two values plus the
        /// session, with three of the last four under the names tcValue, tcValue2 and tnValue.
        /// </summary>
        public DataTable getTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
            string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange,
            int tnSebiturnover, int tnAdjustrefund, ldclasslibrary loLdcommon, string tcFirmFilter,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchFilter, int tnEntireproduct, string tcProductFilter,
            int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype, string tcValue, string tcValue2,
            int tnValue)
        {
            // Pairs follow declaration order with loLdcommon skipped. So tnMethodtype goes before
            // the tcValue pair here, although getDealerPerformance sends it last.
            DataSet loResult = loLdcommon.Ld_Procedure("getTurnplusbrok", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tnSebiturnover", tnSebiturnover,
                "tnAdjustrefund", tnAdjustrefund, "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchFilter", tcBranchFilter, "tnEntireproduct", tnEntireproduct,
                "tcProductFilter", tcProductFilter, "tnIncludeotherincome", tnIncludeotherincome,
                "tnTopXnumber", tnTopXnumber, "tnMethodtype", tnMethodtype, "tcValue", tcValue,
                "tcValue2", tcValue2, "tnValue", tnValue);
            // As everywhere in this file, a table is returned only after Ld_Procedure completes;
            // an exception from the call returns nothing.
            return loResult.Tables[0].Copy();
        }
    }
}
