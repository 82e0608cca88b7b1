using System;
using System.Data;

namespace DAL
{
    public partial class DALClientLedger
    {
        /// <summary>
        /// The SEBI annexure rows of the period for the branch (or branch group) and client asked
        /// for, consolidated when asked; written from its caller, BLLClientLedger.getSebiAnnexure:
        /// it runs the procedure of its own name, the values as parameters.
        /// </summary>
        public DataTable getSebiAnnexure(DateTime Dt1, DateTime Dt2, string cBranchCode, int nGroup, bool lCons, string ClientCode)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(pUser), "getSebiAnnexure", "Dt1", Dt1, "Dt2", Dt2, "cBranchCode", cBranchCode, "nGroup", nGroup, "lCons", lCons, "ClientCode", ClientCode);
        }
    }
}
