/*
 * Holds this partial class's per-instance state: the current user object, hidden from the
 * debugger's view, and a query string.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Diagnostics;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Microsoft.VisualBasic;


namespace DAL
{
    public partial class dalCustodian: DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Model.modUser mCurrUserObj;
        private string mQueryString;


    }
}
