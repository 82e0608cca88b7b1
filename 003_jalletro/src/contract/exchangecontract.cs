/*
 * Partial class holding one private in-memory data table per instance.
 */
using System.Data;
using System.Data.Common;

namespace contract
{
    public partial class exchangecontract
    {
        /// <summary>
        /// Created empty, with no columns or rows.
        /// </summary>
        private System.Data.DataTable exchangetable = new System.Data.DataTable();
        public exchangecontract()
        {
        }
    }
}
