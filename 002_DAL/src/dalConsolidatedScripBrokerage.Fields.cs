/*
 * Adds a private user-model field to this partial data-access class; its constructor and property
 * regions hold no code.
 */
using System.Data.Common;
using System.Diagnostics;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Hidden from debugger variable windows; nothing in this file assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Model.modUser mCurrUserObj;

        #region  Constructor
        #endregion  Constructor
        #region  Properties
        #endregion  Properties
    }
}
