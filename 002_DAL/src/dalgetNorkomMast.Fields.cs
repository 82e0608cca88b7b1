/*
 * Holds the private state of a data access class: an error message starting empty and the current
 * user object, hidden from the debugger.
 */
using System;
using System.Data;
using System.Data.Common;

using Model;

using Ldcommon;

namespace DAL
{
    public partial class dalgetNorkomMast : DalDispose
    {
        private string mcErrormessage = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #region "Constructor"


        #endregion

    }
}
