// getClientSecurity of dalLDClassLibrary.13.cs, kept apart from that piece: it waits on
// ldclasslibrary.ClientSecurity (003), which no library holds yet.
using System;
using System.Data;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        public DataTable getClientSecurity(int tnDatasessionid, int tnOperationtype, string tcCallingprogram, int tnAngleselection, string tcfieldname, bool tlJustdownload, int tnSeclevel, string tcAdditionalfilter)
        {
            DataTable dtRetun = new DataTable();
            try
            {
                dtRetun = cb4c2e49d99991bd941af79c0ce3d649d.ClientSecurity(new DataTable(), tnDatasessionid, tnOperationtype, tcCallingprogram, tnAngleselection, tcfieldname, tlJustdownload, tnSeclevel, tcAdditionalfilter);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return dtRetun;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    }
}
