// The fields and constructor of bllTransactionBook.cs, which stays out (it needs AddColumntodataRowwise
// and FillCashequivalentsebimtfzoom, whose logic no file shows); when it comes in, this piece goes.
namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        private DAL.dalTransactionBook transactionBookDal;
        public bllTransactionBook(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
    }
}
