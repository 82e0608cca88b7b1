/*
 * Provides the client-master search for one user. Construction stores the user, resolves the
 * user's database and runs DBConnection.Initconnection on a fresh Ldcommon helper. SearchMaster
 * then passes the filter, that helper and the user to ldClientMaster.getsearchmaster.
 */
using System.Data;
using System.Diagnostics;

namespace DAL
{
  
    public class dalSearchMaster : DalDispose
    {

        private Microsoft.Practices.EnterpriseLibrary.Data.Database dBInstance;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj = null;

        Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        string lcErrormessage;

        Ldcommon.ldclasslibrary LdCommonObj = null;

        public dalSearchMaster(Model.modUser vCurrUserObj)
        {
            LdCommonObj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            dBInstance = DBHelper.GetDatabase(CurrUserObj);
            string logkey = DBConnection.Initconnection(CurrUserObj, LdCommonObj, "");

        }
        public DataTable SearchMaster(string lcFilter)
        {
            DataTable myTable;

            try
            {
                myTable = new DataTable();
                ldClientMaster myMaster = new ldClientMaster();


                // The helper must already have been set up by Initconnection in the constructor
                // before this call uses it.
                myTable = myMaster.getsearchmaster(lcFilter, LdCommonObj, CurrUserObj);



                return myTable;
            }
            finally
            {
             // Kill runs on every exit, so the helper is cleaned up even when getsearchmaster
             // throws. That exception still propagates to the caller.
             DBConnection.Kill(LdCommonObj);
            }


        }


    }
}
