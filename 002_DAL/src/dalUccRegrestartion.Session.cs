using Ldcommon;
using Model;

namespace DAL
{
    /// <summary>
    /// The constructor the pieces of dalUccRegrestartion share: the user, the user's database and
    /// the session opened for that user.
    /// </summary>
    public partial class dalUccRegrestartion
    {
        public dalUccRegrestartion(modUser vCurrUserObj)
        {
            moUser = vCurrUserObj;
            moDB = DBHelper.GetDatabase(moUser);
            moProc = new ldclasslibrary();
            DBConnection.Initconnection(moUser, moProc, "");
        }
    }
}
