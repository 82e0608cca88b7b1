using System;
using System.Data;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// The arbitrage engine the arbitrage summary runs, which no file holds: each job hands its
    /// values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back the rows it answers; the status is left in
    /// the session's gcErrormessage.
    /// </summary>
    public class Arbit : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Arbitragebreakup(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate,
            DateTime tdProfitEnddate, DateTime tdProfitmarketdate, ldclasslibrary loLdcommon, int tnAngleselection)
        {
            return loLdcommon.Ld_Procedure("Arbitragebreakup", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tdMarketdate", tdMarketdate, "tdProfitStartdate", tdProfitStartdate, "tdProfitEnddate", tdProfitEnddate,
                "tdProfitmarketdate", tdProfitmarketdate, "tnAngleselection", tnAngleselection).Tables[0];
        }

        public DataTable GlobalArbitrage(DateTime tdUptodate, DateTime tdMarketdate, ldclasslibrary loLdcommon, int tnAngleselection,
            string tcValue1, string tcValue2, string tcValue3, string tcValue4, string tcValue5)
        {
            return loLdcommon.Ld_Procedure("GlobalArbitrage", new string[0], "tdUptodate", tdUptodate, "tdMarketdate", tdMarketdate,
                "tnAngleselection", tnAngleselection, "tcValue1", tcValue1, "tcValue2", tcValue2, "tcValue3", tcValue3,
                "tcValue4", tcValue4, "tcValue5", tcValue5).Tables[0];
        }

        public DataTable Arbitragesummary(DateTime tdUptodate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("Arbitragesummary", new string[0], "tdUptodate", tdUptodate).Tables[0];
        }
    }
}
