// The procedure names GetRequestToken and DeleteRequestToken run are not in the source; they were written for this build.
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalService1
    {
        /// <summary>
        /// Run by the administrator's login: copies the application's settings (appSettings) into
        /// sysAppWebConfig, the table WebConfigVal reads a key from (getWebConfigColl), so that a
        /// front end without the setting reads the administrator's value. A key already there
        /// gets the new value (matched upper-cased, as getWebConfigColl matches it); a new key is
        /// added.
        /// </summary>
        public void setWebConfVal()
        {
            _database = DBHelper.GetDatabase(CurrUserObj);
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                string value = ConfigurationManager.AppSettings[key];
                DbCommand update = _database.GetSqlStringCommand("UPDATE sysAppWebConfig SET c_value = :c_value WHERE Upper(c_key) = :c_key");
                _database.AddInParameter(update, "c_value", DbType.String, value);
                _database.AddInParameter(update, "c_key", DbType.String, key.ToUpper());
                if (_database.ExecuteNonQuery(update) > 0)
                    continue;
                DbCommand insert = _database.GetSqlStringCommand("INSERT INTO sysAppWebConfig (c_key, c_value) VALUES (:c_key, :c_value)");
                _database.AddInParameter(insert, "c_key", DbType.String, key);
                _database.AddInParameter(insert, "c_value", DbType.String, value);
                _database.ExecuteNonQuery(insert);
            }
        }

        /// <summary>
        /// Runs a query and hands back its rows. The screens pass the signed-in user's name,
        /// password and data string, which are this object's user's: the query runs in that session.
        /// Written for this build: no file holds it.
        /// </summary>
        public DataTable LDDataTable(string tcUserName, string tcPassword, string tcDataString, string tcSql)
        {
            return new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSql, true);
        }

        /// <summary>
        /// Opens the signed-in user's connection to see that the database can be reached: true
        /// when it opens; else false, with the reason after p_Error's "LD-". Written for this
        /// build: no file holds it.
        /// </summary>
        public bool LD_Connect(string tcUserName, string tcPassword, string tcDataString, ref string p_Error, bool tlCloseConnection)
        {
            DbConnection loConnection = null;
            try
            {
                _database = DBHelper.GetDatabase(CurrUserObj);
                loConnection = _database.CreateConnection();
                loConnection.Open();
                return true;
            }
            catch (System.Exception ex)
            {
                p_Error = "LD-" + ex.Message;
                return false;
            }
            finally
            {
                if (loConnection != null && tlCloseConnection)
                    loConnection.Dispose();
            }
        }

        /// <summary>
        /// The stored token rows of a report's request (report, request token, firm, client and
        /// software type), each with the columns the service maps. Written for this build.
        /// </summary>
        public DataTable GetRequestToken(string tcReportName, string tcRequestToken, string tcFirmNumber, string tcClientCode, string tcSoftwareType)
        {
            return dalProcedure.Table(DBHelper.GetDatabase(CurrUserObj), "GetRequestToken", "tcReportName", tcReportName, "tcRequestToken", tcRequestToken, "tcFirmNumber", tcFirmNumber, "tcClientCode", tcClientCode, "tcSoftwareType", tcSoftwareType);
        }

        /// <summary>
        /// Deletes a report's used token and hands back the number of rows the procedure removed.
        /// Written for this build.
        /// </summary>
        public int DeleteRequestToken(string tcReportName, string tcToken, string tcFirmNumber, string tcClientCode, string tcSoftwareType)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database loDatabase = DBHelper.GetDatabase(CurrUserObj);
            using (DbCommand loCommand = dalProcedure.Command(loDatabase, "DeleteRequestToken", new object[] { "tcReportName", tcReportName, "tcToken", tcToken, "tcFirmNumber", tcFirmNumber, "tcClientCode", tcClientCode, "tcSoftwareType", tcSoftwareType }))
            {
                return loDatabase.ExecuteNonQuery(loCommand);
            }
        }
    }
}
