/*
 * Declares a private nested holder that pairs a month number with a DataTable.
 */
using System.Data;
using System.Data.SqlClient;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth: BllDisposable
    {
        private sealed partial class BranchCrossMonthScope
        {
            public int Month;
            public DataTable Table;
        }
    }
}
