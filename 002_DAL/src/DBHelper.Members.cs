using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>Adds an input parameter of the given name, type and value to the command (null goes as DBNull).</summary>
        public static void AddInParameter(DbCommand DbCommand, string ParameterName, DbType DbType, object Value)
        {
            DbParameter loParameter = DbCommand.CreateParameter();
            loParameter.ParameterName = ParameterName;
            loParameter.DbType = DbType;
            loParameter.Direction = ParameterDirection.Input;
            loParameter.Value = Value ?? DBNull.Value;
            DbCommand.Parameters.Add(loParameter);
        }

        /// <summary>
        /// The branch codes of a comma-separated list (the user's TradeAllow, e.g. ",040999,056999,")
        /// as a condition on cbranchcode: "cbranchcode in ('040999','056999')", in groups of at most
        /// 1000 codes joined by " or ". Callers put their own column name in place of cbranchcode.
        /// </summary>
        public static string addSqlINString(string vCodes)
        {
            List<string> laCodes = (vCodes ?? "").Split(',').Select(c => c.Trim()).Where(c => c != "")
                .Select(c => "'" + c.Replace("'", "''") + "'").ToList();
            List<string> laGroups = new List<string>();
            for (int i = 0; i < laCodes.Count; i += 1000)
                laGroups.Add("cbranchcode in (" + string.Join(",", laCodes.Skip(i).Take(1000)) + ")");
            return string.Join(" or ", laGroups);
        }

        /// <summary>The ref cursor's name: a name no file shows, so it holds its own name.</summary>
        public const string CURSORNAME = "CURSORNAME";

        // Cursor names whose values no file shows, only the members the built files use
        // (dalGlobalCharges): each holds its own member name (ref cursors bind by position).
        public const string CursorDataRead = "CursorDataRead";
        public const string CursorCount = "CursorCount";
}
}
