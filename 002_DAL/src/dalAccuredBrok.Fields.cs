/*
 * Holds this partial class's user model field, mUserObj, which the DebuggerBrowsable attribute
 * keeps out of the debugger's variable windows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;
using Ldcommon;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalAccuredBrok : DalDispose
    {
        #region Private Variables


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser mUserObj;

        #endregion

        #region Constructor

        #endregion

        #region Public Properties

        #endregion
    }
}
