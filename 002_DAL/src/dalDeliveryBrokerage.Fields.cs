/*
 * Holds the current user for the delivery brokerage data class, hidden from the debugger's
 * variable views.
 */
namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;

    public partial class dalDeliveryBrokerage : DalDispose
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser m_CurrUserObj;








    }
}
