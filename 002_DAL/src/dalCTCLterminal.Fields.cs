#region Using Directives

using System;
using System.Linq;

using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;


#endregion Using Directives

namespace DAL
{
    /// <summary>
    /// Lists and saves ELTALIO terminal registrations in the CAPITAL segment, writing an audit entry
    /// for each action.
    /// </summary>
    public partial class dalCTCLterminal : DalDispose
    {
        string gcSqlString;



    }
}
