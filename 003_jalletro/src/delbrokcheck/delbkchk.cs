using System;
using System.Data;
using Ldcommon;

namespace delbrokcheck
{
    /// <summary>
    /// The delbkchk jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class delbkchk
    {
        public DataTable deliverybrokeragecheck(string tcSettlementfilter, ldclasslibrary loLdcommon,
            int tnAngleselection)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("deliverybrokeragecheck", new string[0],
                "tcSettlementfilter", tcSettlementfilter, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }
    }
}
