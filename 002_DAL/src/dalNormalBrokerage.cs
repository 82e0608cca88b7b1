/*
 * Prepares a data-access object for one user. The constructor stores the user, resolves that
 * user's Enterprise Library database, and then opens the user's connection through the Ldcommon
 * library instance.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;



namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {

        /// <summary>
        /// Database resolved from the current user when the object is built. It is set once and
        /// never replaced in the code here.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database objLDDB;
        /// <summary>
        /// Keeps the user object out of debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Stays null only until the constructor replaces it with a new instance.
        /// </summary>
        Ldcommon.ldclasslibrary objDBConn = null;

        public dalNormalBrokerage(modUser vCurrUserObj)
        {
            // Must exist before Initconnection, which receives this instance to open the user's
            // connection.
            objDBConn = new Ldcommon.ldclasslibrary();
            // Set first, because GetDatabase and Initconnection both read the user through
            // CurrUserObj.
            CurrUserObj = vCurrUserObj;
            objLDDB = DAL.DBHelper.GetDatabase(CurrUserObj);
            var vReturnValue = DBConnection.Initconnection(CurrUserObj, objDBConn, "");
        }

        /// <summary>
        /// A plain pass-through to the backing field with no validation, so a null user is stored
        /// unchanged.
        /// </summary>
        private modUser CurrUserObj
        {
            set
            {
                _CurrUserObj = value;
            }

            get
            {
                return _CurrUserObj;
            }
        }
    }
}
