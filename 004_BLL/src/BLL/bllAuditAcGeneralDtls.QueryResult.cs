using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    ///     Business Logic Layer for AcGeneralDtls
    /// </summary>
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class QueryResult
        {
            /// <summary>
            /// Number of matching audit rows, held apart from Rows.
            /// </summary>
            public int RecordCount;
            /// <summary>
            /// Data table of the matching audit rows.
            /// </summary>
            public DataTable Rows;
        }
    }
}
