/*
 * Sets up the per-user state for this part of the data-access class: the constructor stores the
 * current user, creates a helper library instance, and resolves the database handle from that
 * user.
 */
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using dbg = System.Diagnostics;
using Model;
namespace DAL
{
    public partial class dalCliuccdetails : DalDispose
    {
        private Database dBase;
        ldclasslibrary cClass = null;
        public dalCliuccdetails(Model.modUser vCurrUserObj)
        {
            cClass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // This runs after CurrUserObj is assigned because it is passed to GetDatabase.
            dBase = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Hides the backing field in the debugger so only the property shows.
        /// </summary>
        [dbg::DebuggerBrowsable(dbg::DebuggerBrowsableState.Never)]
        private Model.modUser _User;
        private Model.modUser CurrUserObj
        {
            get { return _User; }
            set { _User = value; }
        }

        private string ConnKey;
    }
}
