// OptionHistory of evviLorClassLibrary.5.cs, copied unchanged: that piece stays out (see BLL.csproj) and
// bllBeneficiaryHolding.getToken calls only this member of it. When that piece comes in, this one goes.
using DAL;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        public void OptionHistory(string MainMenu, string MenuName, int nAspUniqueid, string OperationType = "V", string Exchange = "", string Booktypecode = "", int Settlement = 0, bool KillSession = true, int nAccessFrom = 1)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            dataAccess.OptionHistory(MainMenu, MenuName, nAspUniqueid, OperationType, Exchange, Booktypecode, Settlement, KillSession, nAccessFrom);
            ReleaseDataAccess();
        }
    }
}
