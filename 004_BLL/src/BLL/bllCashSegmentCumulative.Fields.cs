namespace BLL
{
    // The fields and constructor of bllCashSegmentCumulative.cs, copied unchanged for the pieces
    // that need only them while that file stays out; this piece goes when the main file comes in.
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        private Model.modUser currentUser;
        public string _OptionType = string.Empty;
        #region "Common declaration variables"
        private DAL.dalCashSegmentCumulative cashSegmentDal = null;

        #endregion

        #region"Constructor"
        public bllCashSegmentCumulative(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        #endregion

        Model.modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }


        private void ReleaseDal()
        {
        }
    }
}
