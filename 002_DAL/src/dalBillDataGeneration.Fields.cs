// The fields and constructor of dalBillDataGeneration.cs, copied unchanged: that file stays out (its
// batch clears each step's success text by ret.Replace(bllBase.strSuccessMessage, ""), a message no
// file shows, which can't be the empty text). When it comes in, this piece goes.
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalBillDataGeneration
    {
        private Database mvarDB;
        private modUser mvarUserObj = null;
        ldclasslibrary objLDUtility = null;

        public dalBillDataGeneration(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            this.mvarDB = DBHelper.GetDatabase(_CurrentUser);

            objLDUtility = new ldclasslibrary();

            string vRetMsg = DBConnection.Initconnection(_CurrentUser, objLDUtility, "");
        }

        private modUser _CurrentUser
        {
            get { return mvarUserObj; }
            set { mvarUserObj = value; }
        }
    }
}
