/*
 * Declares this partial class's user object and error message fields, keeping the user object out
 * of the debugger's variable display.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using Model;
using System;
using System.Windows;
using System.Data;
using System.Diagnostics;
using Ldcommon;

namespace DAL.SystemSupport
{
    public partial class dalCreateNewFinancialYear : DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser gcUserObj;
        private string gcErrormessage;



    }
}
