/*
 * Runs two stored procedures on the session the caller passes in and returns a copy of each one's
 * first result set, detached so it outlives the DataSet the call produced. Arguments go as
 * alternating name and value, with each name matching its C# parameter. The GST interest run also
 * names one value to read back, its output file, which reaches the caller through an out
 * parameter.
 */
using System;
using System.Data;
using Ldcommon;

namespace Interestcalculation
{
    /// <summary>
    /// The Interest jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Interest
    {
        /// <summary>
        /// tcOutputfile carries nothing in: whatever the caller held is overwritten from the
        /// procedure's answer, and the procedure is sent null for it. Renaming a C# parameter
        /// changes nothing in the call, but changing a quoted name changes what the procedure
        /// receives.
        /// </summary>
        public DataTable Interestcalculation_gst(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, string tcSeriesCode, string tcExchange,
            string tcExchCode, string tcNarr1, string tcNarr2, string tcNarr3, string tcNarr4,
            string tcTypename, string tcAccountCode, DateTime tdJournal, string tcTradecode, int tnConsoli,
            int tnAnalflag, out string tcOutputfile, int tnIgnoreInactive, string tcTccgstaccount,
            string tcTcsgstaccount, string tcTcigstaccount, string tcTcugstaccount, int tnProductInterest,
            int tnEntireProduct, string tcProductcode, int tnClearbalance, string tcClientFilter,
            string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, int tnTnapplygst, double tnInterestAmt, string tcServicestate,
            string tcIncomeIntoffsetaccount, int tnExcludeDerivative, int tnTnreceiptonrealized)
        {
            // The array lists the names read back after the call. In the pairs, each quoted name
            // is followed by its own value, so an item added or dropped in the middle would pair
            // every later name with the wrong value.
            DataSet loResult = loLdcommon.Ld_Procedure("Interestcalculation_gst",
                new string[] { "tcOutputfile" }, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tnValue", tnValue, "tcValue", tcValue, "tcSeriesCode", tcSeriesCode,
                "tcExchange", tcExchange, "tcExchCode", tcExchCode, "tcNarr1", tcNarr1, "tcNarr2", tcNarr2,
                "tcNarr3", tcNarr3, "tcNarr4", tcNarr4, "tcTypename", tcTypename,
                "tcAccountCode", tcAccountCode, "tdJournal", tdJournal, "tcTradecode", tcTradecode,
                "tnConsoli", tnConsoli, "tnAnalflag", tnAnalflag, "tcOutputfile", null,
                "tnIgnoreInactive", tnIgnoreInactive, "tcTccgstaccount", tcTccgstaccount,
                "tcTcsgstaccount", tcTcsgstaccount, "tcTcigstaccount", tcTcigstaccount,
                "tcTcugstaccount", tcTcugstaccount, "tnProductInterest", tnProductInterest,
                "tnEntireProduct", tnEntireProduct, "tcProductcode", tcProductcode,
                "tnClearbalance", tnClearbalance, "tcClientFilter", tcClientFilter,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname,
                "tnTnapplygst", tnTnapplygst, "tnInterestAmt", tnInterestAmt,
                "tcServicestate", tcServicestate, "tcIncomeIntoffsetaccount", tcIncomeIntoffsetaccount,
                "tnExcludeDerivative", tnExcludeDerivative, "tnTnreceiptonrealized", tnTnreceiptonrealized);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // Copy yields a table with the same columns and rows that belongs to no DataSet, so
            // the caller can add it to one of its own; a procedure that returns no result set
            // makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Leaves all filtering to the procedure: the strings go through unchanged and tnMarkettype
        /// is sent as well, unlike the session's own getClientlisttable, which builds a select on
        /// clientmaster.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcOrderCriteria, string tcMainString, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon, int tnMarkettype)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias,
                "tcOrderCriteria", tcOrderCriteria, "tcMainString", tcMainString, "tcSubstring", tcSubstring,
                "tcBackend", tcBackend, "tnMarkettype", tnMarkettype);
            return loResult.Tables[0].Copy();
        }
    }
}
