/*
 * Holds dalChequeBookMaster's current user object as a private field, which the debugger's
 * variable views do not show.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalChequeBookMaster : DalDispose
    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Model.modUser _CurrUserObj;







    }
}
