/*
 * Adds fields to a private nested state class: a data table, the owning bllClientInformation
 * instance and an optional timestamp.
 */
using System;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class ClientInformationState
        {
            public System.Data.DataTable ResultTable;
            public bllClientInformation Owner;
            /// <summary>
            /// Nullable, so it stays null until a value is assigned.
            /// </summary>
            public DateTime? Timestamp;
        }
    }
}
