/*
 * Wraps three database procedures: each method hands its arguments to loLdcommon.Ld_Procedure
 * under the procedure's own name, together with the list of parameters that come back as outputs.
 * It then reads those outputs from the returned DataSet and returns either a copy of the first
 * result table or the first value. The methods share no state, so they can be called in any order,
 * as long as the ldclasslibrary session passed in can run the procedure.
 */
using System;
using System.Data;
using Ldcommon;

namespace Ageing
{
    /// <summary>
    /// The Ageingdetails jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Ageingdetails : IDisposable
    {
        /// <summary>
        /// Only suppresses finalization; the class holds no fields here, so there is nothing else
        /// to release.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Ageingacrossyear(int tnDatasessionid, DateTime tdTransactiondate,
            string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias,
            int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber,
            string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
            DateTime tdMarketdate, DateTime tdAgeingdate, string tcFirmfilter, ldclasslibrary loLdcommon,
            int tnValue, int tnValue2, int tnValue3, int tnValue4, int tnValue5, int tnValue6, int tnValue7,
            int tnIgnorebounced, int tnValue8, int tnValue9, int tnValue10, int tnValue11,
            out string tcDebtor, out string tcCreditor, int tnValue12, int tnValue13, string tcValue,
            int tnValue14, out string tcAgeingerror, int tnValue15)
        {
            // The string array names the parameters read back as outputs; each of them is also
            // passed in the argument list with a null value so the procedure receives the slot.
            // Every other argument follows as alternating name, value pairs.
            DataSet loResult = loLdcommon.Ld_Procedure("Ageingacrossyear",
                new string[] { "tcDebtor", "tcCreditor", "tcAgeingerror" },
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2,
                "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection,
                "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4,
                "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tdMarketdate", tdMarketdate,
                "tdAgeingdate", tdAgeingdate, "tcFirmfilter", tcFirmfilter, "tnValue", tnValue,
                "tnValue2", tnValue2, "tnValue3", tnValue3, "tnValue4", tnValue4, "tnValue5", tnValue5,
                "tnValue6", tnValue6, "tnValue7", tnValue7, "tnIgnorebounced", tnIgnorebounced,
                "tnValue8", tnValue8, "tnValue9", tnValue9, "tnValue10", tnValue10, "tnValue11", tnValue11,
                "tcDebtor", null, "tcCreditor", null, "tnValue12", tnValue12, "tnValue13", tnValue13,
                "tcValue", tcValue, "tnValue14", tnValue14, "tcAgeingerror", null, "tnValue15", tnValue15);
            // Outputs can only be read after Ld_Procedure returns, because they are taken from
            // loResult rather than from the arguments.
            tcDebtor = ldclasslibrary.Ld_Output<string>(loResult, "tcDebtor");
            tcCreditor = ldclasslibrary.Ld_Output<string>(loResult, "tcCreditor");
            tcAgeingerror = ldclasslibrary.Ld_Output<string>(loResult, "tcAgeingerror");
            // DataTable.Copy gives back structure and rows detached from loResult, so the caller
            // gets a table that belongs to no DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnIncludepreviousyear is the only optional argument and defaults to 0; the procedure
        /// always receives it, even when the caller leaves it out.
        /// </summary>
        public DataTable Debtcredageing(int tnDatasessionid, DateTime tdTransactiondate,
            string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias,
            int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber,
            string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
            int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11,
            int tnTotaldays12, int tnAgeingasperLD, string tcFirmfilter, ldclasslibrary loLdcommon,
            out string tcSebiageingdate, int tnIncludepreviousyear = 0)
        {
            // Only tcSebiageingdate is declared as an output, so it is the one parameter sent with
            // a null value.
            DataSet loResult = loLdcommon.Ld_Procedure("Debtcredageing", new string[] { "tcSebiageingdate" },
                "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                "tcDatacriteria", tcDatacriteria, "tnTotaldays1", tnTotaldays1, "tnTotaldays2", tnTotaldays2,
                "tnTotaldays3", tnTotaldays3, "tcDbfalias", tcDbfalias, "tnAngleselection", tnAngleselection,
                "tnAmount", tnAmount, "tcBackend", tcBackend, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnTotaldays4", tnTotaldays4,
                "tnTotaldays5", tnTotaldays5, "tnTotaldays6", tnTotaldays6, "tnTotaldays7", tnTotaldays7,
                "tnTotaldays8", tnTotaldays8, "tnTotaldays9", tnTotaldays9, "tnTotaldays10", tnTotaldays10,
                "tnTotaldays11", tnTotaldays11, "tnTotaldays12", tnTotaldays12,
                "tnAgeingasperLD", tnAgeingasperLD, "tcFirmfilter", tcFirmfilter, "tcSebiageingdate", null,
                "tnIncludepreviousyear", tnIncludepreviousyear);
            // Set from loResult, like the outputs in Ageingacrossyear, and returned alongside a
            // copy of the first result table.
            tcSebiageingdate = ldclasslibrary.Ld_Output<string>(loResult, "tcSebiageingdate");
            return loResult.Tables[0].Copy();
        }

        public string SaveMtfClientIgnore(ldclasslibrary loLdcommon, string tcXmlfile, DateTime tdTransdate)
        {
            // The empty output array means no parameter is read back. The procedure's answer is
            // taken from its first value instead of from a table.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveMtfClientIgnore", new string[0],
                "tcXmlfile", tcXmlfile, "tdTransdate", tdTransdate);
            // Returns the first value of the result as a string, which is the method's only report
            // back to the caller.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
