namespace BLL
{
    // The user and constructor every piece of bllBenToClient uses and no piece declares.
    public partial class bllBenToClient
    {
        public bllBenToClient(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }
    }
}
