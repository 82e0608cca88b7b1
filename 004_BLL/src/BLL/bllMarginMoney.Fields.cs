// The fields and constructor of bllMarginMoney.cs, which stays out (LocalConstants, and CollectionHel,
// CSVLoader and FOCalculator, which no file holds), copied unchanged so that the pieces that need only
// them build; this piece goes when the main file comes in.
namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllMarginMoney(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
    }
}
