using System;
using System.Data;
using Ldcommon;

namespace Greek
{
    /// <summary>
    /// The position exports DAL's FT position export screen runs, in the forms it calls them: each
    /// hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Greek_ctclexport : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable IsinHaircut(string tcFilepath, ldclasslibrary loLdcommon, out string tcHaircutfile,
            string tcVersioncontrol, DateTime tdTransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("IsinHaircut", new string[] { "tcHaircutfile" },
                "tcFilepath", tcFilepath, "tcVersioncontrol", tcVersioncontrol,
                "tdTransactiondate", tdTransactiondate, "tcHaircutfile", null);
            tcHaircutfile = ldclasslibrary.Ld_Output<string>(loResult, "tcHaircutfile");
            return loResult.Tables[0].Copy();
        }
    }
}
