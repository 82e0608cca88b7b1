namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the stock valuation
    /// print's column captions and the profit-centre prefix of its title, texts shown to the user
    /// that no file shows, so each holds no text.
    /// </summary>
    public partial class StockValuationDOS
    {
        private string lcCode1 = "";
        private string lcDescrip1 = "";
        private string lcPreTotalQty1 = "";
        private string lcZendenTotalQty1 = "";
        private string lcSXGCV1 = "";
        private string lcSXMCV1 = "";
        private string lcProfitCenter = "";
    }
}
