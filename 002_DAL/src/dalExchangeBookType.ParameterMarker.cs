/*
 * Builds the parameter marker for SQL text, choosing the prefix from the database's provider
 * factory.
 */
#region Using Directives
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
#endregion

namespace DAL
{
    public partial class dalExchangeBookType: DalDispose
    {
        #region Declarations


        #endregion

        #region Constructor
        #endregion

        #region "Common Methods"





        private string ParameterMarker(string name)
        {
            // MySQL and Oracle prefixes are written directly, so "Id" becomes "@Id" or ":Id".
            if (objDatabase.DbProviderFactory is MySql.Data.MySqlClient.MySqlClientFactory)
                return "@" + name;
            if (objDatabase.DbProviderFactory is Oracle.ManagedDataAccess.Client.OracleClientFactory)
                return ":" + name;
            // Any other provider uses the database's own BuildParameterName.
            return objDatabase.BuildParameterName(name);
        }
        #endregion
    }
}
