/*
 * Escapes text for use inside a single-quoted SQL literal by doubling every apostrophe.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {

        private static string QuoteSqlText(string value)
        {
            // Null returns null. For example, O'Neil becomes O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
