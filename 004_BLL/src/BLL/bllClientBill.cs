namespace BLL
{
    /// <summary>
    /// The client bill's check the transaction list makes, written for this build from its caller (no file
    /// holds it): whether the client is registered on the BSE, so its cash trades are read from there.
    /// </summary>
    public class bllClientBill : BllDisposable
    {
        readonly Model.modUser CurrUserObj;

        public bllClientBill(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public bool CheckStockExchange(string tcClientcode)
        {
            return new DAL.dalClientBill(CurrUserObj).CheckStockExchange(tcClientcode, "BSE");
        }
    }
}
