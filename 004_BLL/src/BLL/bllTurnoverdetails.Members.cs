using System.Data;

namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {
        /// <summary>The table whose rows MapRow maps, and the value it gives a volume the row holds as zero.</summary>
        private sealed partial class TotalsHolder
        {
            public DataTable totalsTable;
            public double? totalValue;
        }
    }
}
