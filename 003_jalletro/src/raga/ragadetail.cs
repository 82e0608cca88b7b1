using System;
using System.Data;
using Ldcommon;

namespace raga
{
    /// <summary>
    /// The ragadetail jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class ragadetail
    {
        public DataTable getEltalioTerminalbrokerage(string tcFirmfilter, DateTime tdStartdate,
            DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getEltalioTerminalbrokerage", new string[0],
                "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBranchFilter", tcBranchFilter, "tcProductFilter", tcProductFilter,
                "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }
    }
}
