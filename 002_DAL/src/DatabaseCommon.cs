using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Runs a stored procedure of a named database outside a signed-in user's session: the database is
    /// the host's connection-string entry of the database's name, and the procedure is the one the
    /// given user (schema) owns. Its values go in as name/value pairs, as dalProcedure takes them.
    /// </summary>
    public static class DatabaseCommon
    {
        /// <summary>The first table the procedure answers on its RESULT cursor; an empty table when none comes back.</summary>
        public static DataTable Select(GlobalConstant.e_DataBases vDataBase, GlobalConstant.e_DataBaseUsers vUser, string vProcedure, params object[] vParameters)
        {
            Database loDatabase = DatabaseFactory.CreateDatabase(vDataBase.ToString());
            return dalProcedure.Table(loDatabase, vUser + "." + vProcedure, vParameters);
        }
    }
}
