namespace BLL
{
    /// <summary>
    /// Background jobs a screen starts beside its own fetch: the refresh of a fee view
    /// (the transaction book's charges refresh sp_ShowFees while they are read).
    /// </summary>
    public class bllBackgroundProcess : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllBackgroundProcess(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string FcMView(string tcProcedure)
        {
            return new DAL.dalBackgroundProcess(CurrUserObj).FcMView(tcProcedure);
        }
    }
}
