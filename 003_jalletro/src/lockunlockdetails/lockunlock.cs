using System;
using System.Data;
using Ldcommon;

namespace lockunlockdetails
{
    /// <summary>
    /// The lockunlock jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class lockunlock
    {
        public DataTable getlockunlockDetails(ldclasslibrary loLdcommon, DateTime tdFrom, DateTime tdTo)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getlockunlockDetails", new string[0],
                "tdFrom", tdFrom, "tdTo", tdTo);
            return loResult.Tables[0].Copy();
        }

        public string updateLockUnlock(ldclasslibrary loLdcommon, string tcTcxmlFilename, int tnChkDinCrit,
            DateTime tdCBRec, DateTime tdCBPay, DateTime tdDtJouEntry)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("updateLockUnlock", new string[0],
                "tcTcxmlFilename", tcTcxmlFilename, "tnChkDinCrit", tnChkDinCrit, "tdCBRec", tdCBRec,
                "tdCBPay", tdCBPay, "tdDtJouEntry", tdDtJouEntry);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
