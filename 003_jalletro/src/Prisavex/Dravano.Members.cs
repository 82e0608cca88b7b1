using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Prisavex
{
    public partial class Dravano : IDisposable
    {
        /// <summary>The IPO applications made between the two dates, for the registrar's file.</summary>
        public DataTable ipofileexp(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_Dravano.ipofileexp", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>Dravano holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
