// The fields and constructor of dalClientUpdationMaster.NewerVersion.cs, copied unchanged: that file stays out (it
// needs BRAVORIA.Constants, a constant class whose values no file shows). When it comes in, this piece goes.
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System.Data.Common;

namespace DAL
{
    public partial class dalClientUpdationMaster : DalDispose
    {
        #region Private Variables
        private Database _driver;
        ldclasslibrary ld = null;
        Model.modUser muser = null;
        DbCommand cmd = null;
        #endregion
        #region Public Method
        /// <summary>
        /// Sets up the ld connection that the Oracle commands use, and a separate Enterprise
        /// Library database that only the nominee serial lookup uses.
        /// </summary>
        public dalClientUpdationMaster(Model.modUser currUser)
        {
            ld = new ldclasslibrary();
            this.muser = currUser;
            string sConn = DBConnection.Initconnection(currUser, ld, "");

            this._driver = DBHelper.GetDatabase(muser);
        }
        #endregion
    }
}
