using System;
using System.Data;
using Ldcommon;

namespace Inspection
{
    /// <summary>
    /// The ledger of the inspection of books in the form DAL's finance screen calls it (with the EPN
    /// and margin-account choices): it runs the database procedure of its name through the session.
    /// </summary>
    public partial class Inspectionofbooksofaccounts
    {
        public DataTable getInspectionledger(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate,
            string tcClientCode, string tcClientcodefilter, string tcProductfilter, int tnVirtualLedger,
            int tnEPN80, int tnIncludemarginacc)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getInspectionledger", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcClientCode", tcClientCode,
                "tcClientcodefilter", tcClientcodefilter, "tcProductfilter", tcProductfilter,
                "tnVirtualLedger", tnVirtualLedger, "tnEPN80", tnEPN80, "tnIncludemarginacc", tnIncludemarginacc);
            return loResult.Tables[0].Copy();
        }
    }
}
