using System;
using System.Data;
using Ldcommon;

namespace symphony
{
    /// <summary>
    /// The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class symphony : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient,
            string tcStartdealercode, int tnActiveclient, string tcFirmfilter, out string tcOutdealerfile,
            string tcVersionnumber, int tnExportclearbalance, DateTime tdEnddate, string tcExchange,
            int tnSebiproductflag, string tcSebiproduct, bool tlFlag, int tnIgnoreprovider)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financialposition", new string[] { "tcOutdealerfile" },
                "tcFilepath", tcFilepath, "tnEntireclient", tnEntireclient, "tcStartdealercode", tcStartdealercode,
                "tnActiveclient", tnActiveclient, "tcFirmfilter", tcFirmfilter, "tcVersionnumber", tcVersionnumber,
                "tnExportclearbalance", tnExportclearbalance, "tdEnddate", tdEnddate, "tcExchange", tcExchange,
                "tnSebiproductflag", tnSebiproductflag, "tcSebiproduct", tcSebiproduct, "tlFlag", tlFlag,
                "tnIgnoreprovider", tnIgnoreprovider, "tcOutdealerfile", null);
            tcOutdealerfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutdealerfile");
            return loResult.Tables[0].Copy();
        }
    }
}
