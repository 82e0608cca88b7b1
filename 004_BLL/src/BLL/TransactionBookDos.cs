/*
 * Extends DosPrinting as a partial class that stores the user given to its constructor and six
 * double amounts starting at zero.
 */
namespace BLL
{
    public partial class TransactionBookDos : DosPrinting
    {
        Model.modUser CurrUserObj { get; set; }

        double Amount3 = 0.00;
        double Amount4 = 0.00;
        double Amount5 = 0.00;
        double Amount6 = 0.00;
        double Amount7 = 0.00;
        double Amount8 = 0.00;

        public TransactionBookDos(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

    }
}
