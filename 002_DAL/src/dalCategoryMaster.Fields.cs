/*
 * Holds dalCategoryMaster's private state: the current user object, kept out of the debugger's
 * variable views, and a message string.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Ldcommon;


namespace DAL
{
    public partial class dalCategoryMaster : DalDispose
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        private string vMessage;


    }

}
