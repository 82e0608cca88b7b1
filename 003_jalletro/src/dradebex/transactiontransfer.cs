/*
 * Declares the partial class Transactiontransfer with an empty parameterless constructor.
 */
namespace dradebex
{
    public partial class Transactiontransfer
    {
        public Transactiontransfer()
        {
        }
    }
}
