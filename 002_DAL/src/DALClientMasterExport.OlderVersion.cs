using System;
using System.Data;
using Veldevio;
using Model;


namespace DAL
{
    /// <summary>
    /// Wraps the client master export routines. The constructor opens a connection in llbDatabase for
    /// the current user. Only Clientexport and dealer2fapsw pass it to DBConnection.Kill. The other
    /// methods leave it open for later calls on the same instance.
    /// </summary>
    public partial class DALClientMasterExport
    {
        string mErr;

        /// <summary>
        /// Passes the open connection to FTApiCallCls along with three values read from web config
        /// and one fixed string. This method does not read gcErrormessage.
        /// </summary>
        public DataTable ClientMasterExp(System.Data.DataTable dt)
        {
            FTApiCall.FTApiCallCls ObjFt = new FTApiCall.FTApiCallCls();
            ObjFt.loConnection = llbDatabase.gcConn;
            return ObjFt.ClientMasterExp(bllBase.WebConfigVal(A.StringTable.Get(2136761)), bllBase.WebConfigVal(A.StringTable.Get(2136780)), bllBase.WebConfigVal(A.StringTable.Get(2136807)), A.StringTable.Get(2136824), dt);
        }











    }
}
