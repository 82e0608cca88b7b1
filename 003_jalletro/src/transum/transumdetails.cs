using System;
using System.Data;
using Ldcommon;

namespace transum
{
    /// <summary>
    /// The transaction summary DAL's transaction book runs, in the form it calls it: it hands its
    /// values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back the rows it answers.
    /// </summary>
    public class transumdetails
    {
        public DataTable Transactionsummary(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter,
            string tcBillsettlementfilter, ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcSettlementfilter)
        {
            return loLdcommon.Ld_Procedure("Transactionsummary", new string[0], "tnAngleselection", tnAngleselection,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter,
                "tcBillsettlementfilter", tcBillsettlementfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcSettlementfilter", tcSettlementfilter).Tables[0].Copy();
        }

        /// <summary>transumdetails holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
