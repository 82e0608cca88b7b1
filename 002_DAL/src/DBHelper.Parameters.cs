using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>
        /// The status a procedure hands back, which no file holds the reading of: the value of the
        /// command's first output parameter, as text ("" when it has none or it is empty).
        /// </summary>
        public static string GetParameterCustom(Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbCommand command)
        {
            foreach (DbParameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                    return Convert.ToString(database.GetParameterValue(command, parameter.ParameterName)) ?? "";
            }
            return "";
        }
    }
}
