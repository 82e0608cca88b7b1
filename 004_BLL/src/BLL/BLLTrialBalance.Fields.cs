// The fields, constructor and ReleaseDal of bllTrialBalance.cs, copied unchanged: that file stays out
// (its Fill* row mappers, FillTrialBalance, FillPeriodicalBalance, ..., are in no file), and its piece
// BLLTrialBalance.2.cs needs only these. When bllTrialBalance.cs comes in, this piece goes.
namespace BLL
{
    public partial class BLLTrialBalance : BllDisposable
    {
        Model.modUser CurrUserObj { get; set; }
        DAL.DALTrialBalance trialBalanceDal = null;


        public BLLTrialBalance(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        private void ReleaseDal()
        {
            if (trialBalanceDal != null)
            {
                trialBalanceDal.Dispose();
                trialBalanceDal = null;
            }
        }
    }
}
