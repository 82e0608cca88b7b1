using System.Data;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>The table whose rows MapMarginMoney maps, and the amount it gives a column the table lacks.</summary>
        private sealed partial class ImportContext
        {
            public DataTable Table;
            public double OptionalAmount;
        }

        /// <summary>The table whose rows MapDematRequest maps.</summary>
        private sealed partial class DematRequestContext
        {
            public DataTable Table;
        }

        /// <summary>The table whose rows MapRow maps; its columns decide which fields are read.</summary>
        private sealed partial class PledgeBalanceMapper
        {
            public DataTable SourceTable;
        }
    }
}
