/*
 * Each method runs the database procedure named like itself through the ldclasslibrary session the
 * caller passes in, sending its arguments as quoted name and value pairs, and hands the answer
 * back as a table; no state is kept between calls.
 */
using System;
using System.Data;
using Ldcommon;

namespace Titan
{
    /// <summary>
    /// The Entireexport jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Entireexport : IDisposable
    {
        /// <summary>
        /// This frees nothing itself; it only tells the runtime to skip finalization of this
        /// object.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public void Titansapexport(string tcValue, ref DataTable toLdt, string tcReportname,
            ldclasslibrary loLdcommon, string tcTitanPath, DateTime tdEndDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Titansapexport", new string[0], "tcValue", tcValue,
                "tcReportname", tcReportname, "tcTitanPath", tcTitanPath, "tdEndDate", tdEndDate);
            // Unlike the other methods, the result replaces the caller's table through the ref
            // parameter, and it is drawn from the answer by Ld_Table with 1 rather than by
            // indexing Tables.
            toLdt = ldclasslibrary.Ld_Table(loResult, 1);
        }

        public DataTable getFinancialstatement(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFinancialstatement", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            // Copy detaches the first result table, rows and columns, from the DataSet; Tables[0]
            // throws IndexOutOfRangeException if the procedure returns no table.
            return loResult.Tables[0].Copy();
        }

        public DataTable getJournalvoucher(DateTime tdStartdate, DateTime tdEnddate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getJournalvoucher", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        public DataTable getcashbankdetails(DateTime tdStartdate, DateTime tdEnddate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getcashbankdetails", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }
    }
}
