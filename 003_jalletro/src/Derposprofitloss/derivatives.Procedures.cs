using System;
using System.Data;
using Ldcommon;

namespace Derposprofitloss
{
    /// <summary>
    /// The derivatives jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class derivatives
    {
        public DataTable OmnenowRisklimitfile(string tcFilepath, ldclasslibrary loLdcommon,
            string tcDeposxmlfile, string tcVersionnumber, bool tlPriderenfile, string tcExchangeoperation,
            int tnIgnoreProvider, out string tcRiskfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("OmnenowRisklimitfile", new string[] { "tcRiskfile" },
                "tcFilepath", tcFilepath, "tcDeposxmlfile", tcDeposxmlfile,
                "tcVersionnumber", tcVersionnumber, "tlPriderenfile", tlPriderenfile,
                "tcExchangeoperation", tcExchangeoperation, "tnIgnoreProvider", tnIgnoreProvider,
                "tcRiskfile", null);
            tcRiskfile = ldclasslibrary.Ld_Output<string>(loResult, "tcRiskfile");
            return loResult.Tables[0].Copy();
        }
    }
}
