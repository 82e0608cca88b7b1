// the fields and constructor of src/BLL/bllFinanceScreen.cs, which stays out (it logs through
// bllBase.HistoryUIDMTWithAccess(), which no file holds, in an OptionHistory form no version has);
// when it comes in, this piece goes.
namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currentUser;

        private DAL.dalFinanceScreen financeScreenDal = null;



        public bllFinanceScreen(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }

        private Model.modUser CurrUserObj { get => currentUser; set => currentUser = value; }

        private void DisposeDataAccess()
        {
            if ((financeScreenDal != null))
            {
                financeScreenDal.Dispose();
                financeScreenDal = null;
            }
        }
    }
}
