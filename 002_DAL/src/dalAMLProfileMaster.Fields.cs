/*
 * Adds a private field holding a Model.modUser object to the partial dalAMLProfileMaster class.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalAMLProfileMaster : DalDispose
    {
        /// <summary>
        /// DebuggerBrowsableState.Never keeps this field out of the debugger's variable and watch
        /// windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser mcurruserobj;





    }
}
