/*
 * Declares query-state fields for the data-access class and a helper that doubles single quotes so
 * text can be embedded in SQL literals.
 */
#region "Using Directives"
using System;
using Model;
#endregion
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        private modUser _CurrUserObj;
        string strSql;
        int iAppId;
        string DStatus = string.Empty;
        string QueryCriteria = string.Empty;




        private static string EscapeSqlText(string value)
        {
            // Null stays null; for example, it's becomes it''s.
            return value == null ? null : value.Replace("'", "''");
        }




    }
}
