using System;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation
    {
        // The state BillDetailsMapper (bllClientInformation.31.cs) reads, declared as its sibling
        // contexts declare theirs (BankDetailsContext, RemissierDetailRowContext): no piece holds it.
        private sealed partial class BillDetailsMapper
        {
            /// <summary>The table the mapped rows come from; column presence is checked on it.</summary>
            public DataTable Table;
            public bllClientInformation Owner;
            /// <summary>The authorisation date given when the row has none.</summary>
            public DateTime? DefaultDate;
            /// <summary>When true, the related PANs are given as read; when false, masked.</summary>
            public bool IsSet;
        }
        // The state ClientLoadContext (bllClientInformation.35.cs) reads; no piece holds it.
        private sealed partial class ClientLoadContext
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable SourceTable;
            public bllClientInformation Owner;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? DefaultDate;
        }
        // The state ClientDetailsMapper (bllClientInformation.16.cs) reads; no piece holds it.
        private sealed partial class ClientDetailsMapper
        {
            /// <summary>The table the row comes from; column presence is checked on it.</summary>
            public DataTable ClientTable;
            /// <summary>The date given when a date column is missing or empty.</summary>
            public DateTime? LastUpdated;
        }
    }
}
