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
            return loResult.Tables[0];
        }
    }
}
