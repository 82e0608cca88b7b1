/*
 * Declares a private nested holder class inside BLLCrossMonth that carries a DataTable.
 */
using System.Data;
using DAL;
using System.Data.SqlClient;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthContext4
        {
            /// <summary>
            /// Null after construction, because it has no initializer and the constructor assigns
            /// nothing.
            /// </summary>
            public DataTable Table;

            public CrossMonthContext4()
            {
            }
        }
    }
}
