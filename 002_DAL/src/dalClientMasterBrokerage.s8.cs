// The fields and constructor of dalClientMasterBrokerage.cs, copied unchanged: that file stays out
// (it needs clsClientInformation.getProdSelection, which no file holds). When it comes in, this
// piece goes.
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalClientMasterBrokerage
    {
        private Database gcDB;
        private string gcconnetionstring;
        private Model.modUser currUserObj;
        private Ldcommon.ldclasslibrary ldClassLibrary = null;

        public dalClientMasterBrokerage(Model.modUser vCurrUserObj)
        {
            ldClassLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            string sResult = DBConnection.Initconnection(CurrUserObj, ldClassLibrary, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
    }
}
