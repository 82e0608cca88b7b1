using System;
using System.Data;
using Ldcommon;

namespace Prisavex
{
    /// <summary>
    /// The exports DAL's dealer master export screen runs, in the forms it calls them: each hands
    /// its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Dravano
    {
        public DataTable Asianbtstposition(string tcAngleselection, string tcStartdealercode,
            string tcCashsettlementfilter, string tcTplus1basis, string tcClearingholiday, string tcIgnoretodaybuy,
            ldclasslibrary loLdcommon, string tcFilelocation, out DataTable tblLobtstdtls, string tcExportdatafor)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Asianbtstposition", new string[0],
                "tcAngleselection", tcAngleselection, "tcStartdealercode", tcStartdealercode,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcTplus1basis", tcTplus1basis,
                "tcClearingholiday", tcClearingholiday, "tcIgnoretodaybuy", tcIgnoretodaybuy,
                "tcFilelocation", tcFilelocation, "tcExportdatafor", tcExportdatafor);
            tblLobtstdtls = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0];
        }
    }
}
