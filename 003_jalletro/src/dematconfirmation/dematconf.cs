/*
 * Wraps four database procedures as typed methods, and each one returns a detached copy of the
 * first table in the procedure's answer. Every method receives the ldclasslibrary session from its
 * caller and keeps no state of its own, so the methods can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace dematconfirmation
{
    /// <summary>
    /// The dematconf jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class dematconf : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization. The class holds no resources, and it neither keeps nor
        /// disposes the ldclasslibrary session passed into each method.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The session argument sits in a different place in each signature: eighth here, first in
        /// dematpluspledgeholding and demattransaction, and last in getClientlisttable. Callers
        /// must match each signature by position.
        /// </summary>
        public DataTable Dematconfdigitalfilter(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon, string tcReportLocation, string tcDigitalprovider,
            DateTime tdStartdate, DateTime tdEnddate, int tnAllclients)
        {
            // Arguments go as alternating label and value pairs. The string literals, not the C#
            // parameter names, label each value, so renaming a parameter changes nothing sent
            // while editing a literal does. Every method here passes the same empty string array.
            DataSet loResult = loLdcommon.Ld_Procedure("Dematconfdigitalfilter", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcBackend", tcBackend, "tcReportLocation", tcReportLocation,
                "tcDigitalprovider", tcDigitalprovider, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnAllclients", tnAllclients);
            // Only the first table of the answer is used, and any others are dropped. Copy returns
            // a table with the same columns and rows that is detached from loResult. If the answer
            // has no tables, Tables[0] throws, and nothing here catches it.
            return loResult.Tables[0].Copy();
        }

        public DataTable dematpluspledgeholding(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate, string tcClientfilter, int tnAngleselection, string tcStartclientnamefilter,
            string tcEndclientnamefilter, string tcStartclientcode, string tcEndclientcode, int tnPickupLtp,
            DateTime tdMarketdate, bool tlMargin, int tnProductbreakup, DateTime tdVardate)
        {
            // tlMargin goes as a bool and the four dates go as DateTime values. This method
            // converts and checks none of them.
            DataSet loResult = loLdcommon.Ld_Procedure("dematpluspledgeholding", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientfilter", tcClientfilter,
                "tnAngleselection", tnAngleselection, "tcStartclientnamefilter", tcStartclientnamefilter,
                "tcEndclientnamefilter", tcEndclientnamefilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tnPickupLtp", tnPickupLtp, "tdMarketdate", tdMarketdate,
                "tlMargin", tlMargin, "tnProductbreakup", tnProductbreakup, "tdVardate", tdVardate);
            // Same pattern: a detached copy of the first answer table.
            return loResult.Tables[0].Copy();
        }

        public DataTable demattransaction(ldclasslibrary loLdcommon, string tcDatacriteria,
            DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter,
            int tnValue, int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter,
            string tcEndclientnamefilter, string tcMainstring, string tcSubstring, int tnEconfirmFlag)
        {
            // tnEconfirmFlag and tnIncludebeneficiary are plain ints here; this method does not
            // limit them to 0 or 1.
            DataSet loResult = loLdcommon.Ld_Procedure("demattransaction", new string[0],
                "tcDatacriteria", tcDatacriteria, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnIncludebeneficiary", tnIncludebeneficiary, "tcClientfilter", tcClientfilter,
                "tnValue", tnValue, "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tcStartclientnamefilter", tcStartclientnamefilter,
                "tcEndclientnamefilter", tcEndclientnamefilter, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnEconfirmFlag", tnEconfirmFlag);
            // Same pattern: a detached copy of the first answer table.
            return loResult.Tables[0].Copy();
        }

        public DataTable getClientlisttable(int tnAngleselection, int tnValue, string tcSTRING_CHR124,
            string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcSEPARATOR,
            ldclasslibrary loLdcommon)
        {
            // tcSTRING_CHR124 and tcSEPARATOR are passed through unchanged; this method neither
            // splits nor checks them.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnValue", tnValue, "tcSTRING_CHR124", tcSTRING_CHR124,
                "tcOrdercriteria", tcOrdercriteria, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcSEPARATOR", tcSEPARATOR);
            // Same pattern: a detached copy of the first answer table.
            return loResult.Tables[0].Copy();
        }
    }
}
