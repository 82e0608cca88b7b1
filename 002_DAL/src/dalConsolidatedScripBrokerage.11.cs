using System.Data.Common;
using System.Diagnostics;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        private Database mvarDB;
        /// <summary>
        /// Keeps the user object out of debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Model.modUser mCurrUserObj;
        Ldcommon.ldclasslibrary ldclasslibraryobj = null;

        #region  Constructor
        public dalConsolidatedScripBrokerage(Model.modUser vCurrUserObj)
        {
            // Created first because Initconnection takes it as an argument.
            ldclasslibraryobj = new Ldcommon.ldclasslibrary();
            // Must be set before GetDatabase and Initconnection below, since both read the user
            // through this property.
            CurrUserObj = vCurrUserObj;
            mvarDB = DBHelper.GetDatabase(CurrUserObj);
            string mvarstrConn = DBConnection.Initconnection(CurrUserObj, ldclasslibraryobj, "");
        }
        #endregion  Constructor
        #region  Properties
        private Model.modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }
        #endregion  Properties
    }
}
