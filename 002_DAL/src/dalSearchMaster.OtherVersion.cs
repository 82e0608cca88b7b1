/*
 * Wraps a single client-master search for one user. The constructor prepares a Ldcommon helper
 * through DBConnection.Initconnection and resolves the user's database. SearchMaster passes the
 * filter, that helper and the user to ldClientMaster.getsearchmaster and returns the resulting
 * table. The helper always goes through DBConnection.Kill afterwards, even when the search throws.
 */
using oledb = System.Data.OleDb;
using System.Data.OleDb;
using System.Data.Common;
using System.Data;
using System.ServiceModel;
using sqldb = System.Data.SqlClient;
using System.Data.Odbc;
using odp = Oracle.ManagedDataAccess.Client;
using LDDataBaseHelper;
using System.Web;
using System.Data.SqlClient;
using Veldevio;
using FTWebApi;

namespace DAL
{
    public class dalSearchMaster
    {
        #region Variable

        Microsoft.Practices.EnterpriseLibrary.Data.Database database;
        string gcErroMessage = string.Empty;

        Model.modUser CurrUserObj;
       

        Ldcommon.ldclasslibrary objInitConnect = null;

        #endregion

        #region Constructor
        public dalSearchMaster(Model.modUser vCurrUserObj)
        {
            objInitConnect = new Ldcommon.ldclasslibrary();

            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);

           
            string vcinitConFun = DBConnection.Initconnection(CurrUserObj, objInitConnect, "");


        }
        #endregion

        /// <summary>
        /// Hands lcFilter on unchanged and returns getsearchmaster's table exactly as received. The
        /// empty DataTable created first is replaced by that result.
        /// </summary>
        public DataTable SearchMaster(string lcFilter)
        {
            
           
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                ldClientMaster obj = new ldClientMaster();


                dt = obj.getsearchmaster(lcFilter,objInitConnect, CurrUserObj);

                return dt;
            }
            finally
            {
                DBConnection.Kill(objInitConnect);
            }


        }

       





    }
}
