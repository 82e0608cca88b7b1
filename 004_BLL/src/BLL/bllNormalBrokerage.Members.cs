// The constructor and CurrUserObj of bllNormalBrokerage.cs, which stays out (FormsEum, an enum whose
// values no file shows), copied unchanged; when it comes in, this piece goes.
namespace BLL
{
    public partial class bllNormalBrokerage : BllDisposable
    {
        public bllNormalBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }
    }
}
