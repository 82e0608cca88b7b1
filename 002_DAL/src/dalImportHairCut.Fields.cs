// The fields and constructor of dalImportHairCut.EkycOtherVersion.cs, copied unchanged: that file stays out
// (constants no file shows, and DebugLog, which no file holds). When it comes in, this piece goes.
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        Database db;
        ldclasslibrary vobjldclasslibrary = null;
        Model.modUser vCurrUser = null;

        public dalImportHairCut(Model.modUser currUser)
        {
            vobjldclasslibrary = new ldclasslibrary();
            vCurrUser = currUser;
            db = DBHelper.GetDatabase(vCurrUser);
            DBConnection.Initconnection(currUser, vobjldclasslibrary, "");
        }
    }
}
