/*
 * Declares part of the dalExportToPMS class, which derives from DAL.DalDispose, and holds a
 * private modUser field that starts as null.
 */
namespace DAL
{
    using System.Data.Common;
    using System;
    using System.Data;
    using System.Reflection;
    using System.Text;
    using Ldcommon;
    using Model;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;
    using DAL = global::DAL;

    public partial class dalExportToPMS : DAL.DalDispose
    {
        /// <summary>
        /// The attribute hides this field from debugger variable windows; it has no effect at run
        /// time.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        Model.modUser CurrUserObj_PrivateMemberVariable = null;
    }
}
