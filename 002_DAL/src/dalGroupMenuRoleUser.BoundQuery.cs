/*
 * Resets an Oracle command to new SQL text and binds parameters given as alternating name and
 * value arguments. Null values are turned into DBNull.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.Net.Mail;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {


        private static void SetBoundQuery(OracleCommand command, string text, params object[] namesAndValues)
        {
            // Clearing first drops bindings from any earlier statement, so the same command can be
            // reused.
            command.Parameters.Clear();
            command.CommandText = text;
            // Pairs are read two at a time, so an odd trailing name is ignored; for example ("A",
            // 1, "B") binds only A.
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                command.Parameters.Add(new OracleParameter(Convert.ToString(namesAndValues[i]), namesAndValues[i + 1] ?? DBNull.Value));
            }
        }
    }
}
