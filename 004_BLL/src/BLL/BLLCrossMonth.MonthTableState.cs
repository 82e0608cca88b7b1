/*
 * Groups a month number with a DataTable, as a class private to BLLCrossMonth.
 */
using System.Data;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed class CrossMonthState
        {
            public int Month;
            public DataTable Table;
        }
    }
}
