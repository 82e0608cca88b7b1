/*
 * Four report reads share one shape: each passes tcSettlementfilter and tnAngleselection as named
 * pairs to Ld_Procedure on the caller's session, with an empty string array as the second
 * argument, and hands back its own copy of the first table in the answer.
 */
using System;
using System.Data;
using Ldcommon;

namespace daytodaymasters
{
    /// <summary>
    /// The daytoday jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class daytoday
    {
        public DataTable getBadlarate(string tcSettlementfilter, int tnAngleselection,
            ldclasslibrary loLdcommon)
        {
            // The values go in as name and value pairs, so the names written here must match what
            // the procedure expects.
            DataSet loResult = loLdcommon.Ld_Procedure("getBadlarate", new string[0],
                "tcSettlementfilter", tcSettlementfilter, "tnAngleselection", tnAngleselection);
            // Copy builds a new table with the same columns and rows that belongs to no DataSet,
            // so the caller can change it or add it to another set. An answer with no tables makes
            // Tables[0] throw, and nothing here catches it.
            return loResult.Tables[0].Copy();
        }

        public DataTable getDailymargin(string tcSettlementfilter, int tnAngleselection,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDailymargin", new string[0],
                "tcSettlementfilter", tcSettlementfilter, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }

        public DataTable getNoDeliveryInformation(string tcSettlementfilter, int tnAngleselection,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getNoDeliveryInformation", new string[0],
                "tcSettlementfilter", tcSettlementfilter, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }

        public DataTable getVolatilityrate(string tcSettlementfilter, int tnAngleselection,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getVolatilityrate", new string[0],
                "tcSettlementfilter", tcSettlementfilter, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }
    }
}
