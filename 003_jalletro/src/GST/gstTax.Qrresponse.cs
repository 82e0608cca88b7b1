using System;
using System.Data;
using Ldcommon;

namespace GST
{
    /// <summary>
    /// The gstTax jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class gstTax
    {
        public DataTable Qrresponsefile(ldclasslibrary loLdcommon, string tcFilename, bool tlPoatobligationSource,
            DateTime tdTransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Qrresponsefile", new string[0], "tcFilename", tcFilename,
                "tlPoatobligationSource", tlPoatobligationSource, "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }
    }
}
