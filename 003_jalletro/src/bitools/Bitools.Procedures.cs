using System;
using System.Data;
using Ldcommon;

namespace bitools
{
    /// <summary>
    /// The Bitools jobs DAL runs in forms no file holds a body for: each hands its values to the
    /// database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class Bitools : IDisposable
    {
        /// <summary>Bitools holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The daily analysis of client funds and securities for the reporting exchange.</summary>
        public DataTable DailyAnalysis(DateTime tdRecouptodate, DateTime tdBentopoolenddate, DateTime tdMarketdate, ldclasslibrary loLdcommon,
            int tnIncludebenmarginaccount, string tcReportingexchangecode, int tnAngleselection)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("DailyAnalysis", new string[0], "tdRecouptodate", tdRecouptodate, "tdBentopoolenddate", tdBentopoolenddate,
                "tdMarketdate", tdMarketdate, "tnIncludebenmarginaccount", tnIncludebenmarginaccount, "tcReportingexchangecode", tcReportingexchangecode,
                "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }
    }
}
