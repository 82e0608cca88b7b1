using System;
using System.Data;
using Ldcommon;

namespace bonanza
{
    /// <summary>
    /// The bpl jobs DAL runs in forms no file holds a body for: each hands its values to the
    /// database procedure of its own name through the session (ldclasslibrary.Ld_Procedure) and
    /// gives back what the procedure answers.
    /// </summary>
    public partial class bpl : IDisposable
    {
        /// <summary>bpl holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The notional profit and loss of cash and F&amp;O together, by the filters given.</summary>
        public DataTable cashplusfonotionalsummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter,
            string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("cashplusfonotionalsummary", new string[0], "tnAngleselection", tnAngleselection,
                "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter, "tcCashhavingfilter", tcCashhavingfilter, "tcFohavingfilter", tcFohavingfilter,
                "tcCashTransactiontype", tcCashTransactiontype, "tcFoTransactiontype", tcFoTransactiontype, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The interest on arbitrage positions between the two dates, by the filters given.</summary>
        public DataTable Arbitrageinterest(int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode,
            int tnIncludemargin, string tcFirmFilter, string tcClientfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Arbitrageinterest", new string[0], "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate,
                "tdIntenddate", tdIntenddate, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode, "tnIncludemargin", tnIncludemargin,
                "tcFirmFilter", tcFirmFilter, "tcClientfilter", tcClientfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The institutional turnover brokerage between the two dates, by the filters given.</summary>
        public DataTable getInstturnbrokerage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getInstturnbrokerage", new string[0], "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcBranchFilter", tcBranchFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }
    }
}
