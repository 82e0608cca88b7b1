using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// The other call forms of DBHelper that DAL's screens use: the cursor names cur1..cur8 of
    /// the blocks QueryCreator builds (cur1 becomes Tables[0], cur2 Tables[1], ...), a ref cursor
    /// added without a name, and an output parameter's value read through the database.
    /// </summary>
    public static partial class DBHelper
    {
        public const string cur1 = "cur1";
        public const string cur2 = "cur2";
        public const string cur3 = "cur3";
        public const string cur4 = "cur4";
        public const string cur5 = "cur5";
        public const string cur6 = "cur6";
        public const string cur7 = "cur7";
        public const string cur8 = "cur8";
        // The result and error cursors' names hold their own name (not in the source, written for this build).
        public const string gcResultsParam = "gcResultsParam";
        public const string gcResultsErrorsParam = "gcResultsErrorsParam";

        /// <summary>
        /// Adds the next ref cursor output parameter: Oracle binds them by position, so the n-th
        /// one added is named curn (cur1, cur2, ...) and becomes the n-th table of the result.
        /// </summary>
        public static void AddCursor(ref DbCommand DbCommand)
        {
            int lnCursors = 0;
            foreach (OracleParameter loParameter in ((OracleCommand)DbCommand).Parameters)
            {
                if (loParameter.OracleDbType == OracleDbType.RefCursor)
                    lnCursors++;
            }
            AddCursor(ref DbCommand, "cur" + (lnCursors + 1));
        }

        /// <summary>The value of an output parameter of DbCommand after it has run.</summary>
        public static object GetParameterValue(Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbCommand DbCommand, string ParameterName)
        {
            return database.GetParameterValue(DbCommand, ParameterName);
        }
    }
}
