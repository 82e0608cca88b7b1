using System;
using System.Data;
using Ldcommon;

namespace bonanza
{
    /// <summary>
    /// The cash plus F&amp;O notional summary: hands its values to the database procedure of its
    /// own name through the session (ldclasslibrary.Ld_Procedure) and gives back the rows it answers.
    /// </summary>
    public partial class bpl : IDisposable
    {
        public DataTable cashplusfonotionalsummary(int tnAngleselection, string tcClientfilter, string tcScripfilter,
            string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype,
            string tcCashsettlementfilter, string tcFosettlementfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("cashplusfonotionalsummary", new string[0], "tnAngleselection", tnAngleselection,
                "tcClientfilter", tcClientfilter, "tcScripfilter", tcScripfilter, "tcCashhavingfilter", tcCashhavingfilter,
                "tcFohavingfilter", tcFohavingfilter, "tcCashTransactiontype", tcCashTransactiontype,
                "tcFoTransactiontype", tcFoTransactiontype, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter);
            return loResult.Tables[0];
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
