using System;
using System.Data;
using Ldcommon;

namespace portopen
{
    /// <summary>
    /// The portopening jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class portopening : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public string Updateportfolioopen(string tcXmlFile, string tcClientCode, string tcBranchCode,
            string tcStockCtgry, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Updateportfolioopen", new string[0],
                "tcXmlFile", tcXmlFile, "tcClientCode", tcClientCode, "tcBranchCode", tcBranchCode,
                "tcStockCtgry", tcStockCtgry);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable getportfolioopen(string tcClientCode, string tcBranchCode, ldclasslibrary loLdcommon,
            string tcStockCtgry)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getportfolioopen", new string[0],
                "tcClientCode", tcClientCode, "tcBranchCode", tcBranchCode, "tcStockCtgry", tcStockCtgry);
            return loResult.Tables[0].Copy();
        }
    }
}
