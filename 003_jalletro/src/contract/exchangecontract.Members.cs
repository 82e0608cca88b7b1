using System.Data;

namespace contract
{
    public partial class exchangecontract
    {
        /// <summary>The contracts the last export read.</summary>
        public DataTable goContractdata;
    }
}
