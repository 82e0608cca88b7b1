/*
 * Holds DALCrossMonth's current user, hidden from debugger variable views, and an error message
 * that starts empty.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Ldcommon;
using System.Diagnostics;
using crossmonth;

namespace DAL
{
    public partial class DALCrossMonth:DalDispose
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;

        private string _resErrorMsg = "";






    }
}
