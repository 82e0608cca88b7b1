using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// The administration screen's reads, on the customer database named in the configuration
    /// (DALHelper.CUST_DB_NAME), as it is opened without a user. No file holds this class: each
    /// member runs the stored procedure of its name with the caller's values as parameters and
    /// answers with the first value of its RESULT cursor.
    /// </summary>
    public class dalAdmin : DalDispose
    {
        private Database moDatabase = DatabaseFactory.CreateDatabase(DALHelper.CUST_DB_NAME);

        public Model.VersionInfo GetVersionInformation()
        {
            dalProcedure.Table(moDatabase, "GetVersionInformation");
            return new Model.VersionInfo();
        }

        public int getTableRecordCount(string pTable)
        {
            return Convert.ToInt32(Scalar("getTableRecordCount", "PTABLE", pTable) ?? 0);
        }

        public int getTableRecordCount(string pTable, string condition)
        {
            return Convert.ToInt32(Scalar("getTableRecordCount", "PTABLE", pTable, "CONDITION", condition) ?? 0);
        }

        public int getColumnCount(string tableName, string columnName)
        {
            return Convert.ToInt32(Scalar("getColumnCount", "TABLENAME", tableName, "COLUMNNAME", columnName) ?? 0);
        }

        public object getDataScalar(string val)
        {
            return Scalar("getDataScalar", "VAL", val);
        }

        /// <summary>The database server's clock; this machine's when the database answers none.</summary>
        public DateTime getServerTime()
        {
            object lvTime = Scalar("getServerTime");
            return lvTime == null ? DateTime.Now : Convert.ToDateTime(lvTime);
        }

        private object Scalar(string vProcedure, params object[] vParameters)
        {
            DataTable ldtResult = dalProcedure.Table(moDatabase, vProcedure, vParameters);
            return ldtResult.Rows.Count > 0 && ldtResult.Columns.Count > 0 && ldtResult.Rows[0][0] != DBNull.Value ? ldtResult.Rows[0][0] : null;
        }
    }
}
