using System;
using System.Data;
using Ldcommon;

namespace masterclass
{
    /// <summary>
    /// The masterclass jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class masterclass
    {
        public DataTable getMasterLabelidentifier(ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMasterLabelidentifier", new string[0]);
            return loResult.Tables[0].Copy();
        }

        public string updateMasterlabel(ldclasslibrary loLdcommon, string tcTcxmlFilename)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("updateMasterlabel", new string[0],
                "tcTcxmlFilename", tcTcxmlFilename);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
