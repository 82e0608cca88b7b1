/*
 * Adds a public DataTable and a loaded flag to the nested CentralKycRowMapper class.
 */
#region Using Directives

using System.Data;

#endregion

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private sealed partial class CentralKycRowMapper
        {
            public DataTable Table;
            /// <summary>
            /// Starts as false, the bool default, until code sets it.
            /// </summary>
            public bool Loaded;
        }
    }
}
