using System;
using System.Data;
using Ldcommon;

namespace Accruedrealizedcomparision
{
    /// <summary>
    /// The accrued-versus-realised brokerage engine dalAccuredBrok runs, which no file holds: it
    /// hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back the rows it answers; the status is left in
    /// the session's gcErrormessage.
    /// </summary>
    public class Accrrealcompare
    {
        public DataTable Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria,
            string tcExchangeoperation, ldclasslibrary loLdcommon, int tnPosingType)
        {
            return loLdcommon.Ld_Procedure("Accruedrealized", new string[0], "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartvallan", tnStartvallan, "tnEndvallan", tnEndvallan, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcDatacriteria", tcDatacriteria, "tcExchangeoperation", tcExchangeoperation, "tnPosingType", tnPosingType).Tables[0];
        }
    }
}
