using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Model.Encryption;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web.Hosting;

namespace DAL
{
    /// <summary>
    /// Static helpers that build Oracle connections from a user's settings or from configuration,
    /// run commands in transactions and read output parameters and cursors.
    /// </summary>
    public static class DBHelper
    {
        /// <summary>
        /// Builds a database from the user's data source, user name and password, wrapped in entity
        /// metadata, with the Oracle managed provider; any failure is logged to a file and
        /// rethrown.
        /// </summary>
        public static Database GetDatabase(modUser vUserSC)
        {
            string vConnectionString = string.Empty;
            try
            {
                vConnectionString = "metadata=res://*/ploneentities.csdl|res://*/ploneentities.ssdl|res://*/ploneentities.msl;provider=Oracle.ManagedDataAccess.Client;provider connection string=" + "\"DATA SOURCE=" + vUserSC.DataString + ";PERSIST SECURITY INFO=True;USER ID=" + vUserSC.UserName + (@";Password=" + vUserSC.Password + "\"");
                vConnectionString += "";
                return new GenericDatabase(vConnectionString, GetDbProvider());
            }
            catch (Exception e)
            {
                bllBase.FileWrite(@"C:\TEMP\DBHelper.log", "\r\nError=" + e.Message + "\r\nStack=" + e.StackTrace);
                throw e;
            }
        }

        internal static void AddOutParameter(this Database db, DbCommand dbCommand)
        {
            db.AddOutParameter(dbCommand, "ocresult", DbType.AnsiString, DALResources.ResultSize);
        }

        /// <summary>
        /// Same connection string as GetDatabase, but with pooling turned off, so each Close ends
        /// the physical session.
        /// </summary>
        public static string GetMyconn(modUser vUserSC)
        {
            string _connectionString = string.Empty;
            try
            {
                _connectionString = "metadata=res://*/ploneentities.csdl|res://*/ploneentities.ssdl|res://*/ploneentities.msl;provider=Oracle.ManagedDataAccess.Client;provider connection string=" + "\"DATA SOURCE=" + vUserSC.DataString + ";PERSIST SECURITY INFO=True;USER ID=" + vUserSC.UserName + (@";Password=" + vUserSC.Password + ";POOLING=FALSE" + "\"");
                return _connectionString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the command inside a transaction on a fresh connection, then calls vCommitCondition
        /// to read the status; the transaction commits only when that status starts with "00" and
        /// rolls back otherwise.
        /// </summary>
        public static string BeginTran(this Database CurrentDatabase, DbCommand vDbCommand, Func<string> vCommitCondition)
        {
            string result = null;
            using (var conn = CurrentDatabase.CreateConnection())
            {
                conn.Open();
                var trans = conn.BeginTransaction();
                try
                {
                    int vRows = CurrentDatabase.ExecuteNonQuery(vDbCommand, trans);
                    // The commit condition runs after ExecuteNonQuery so it can read output
                    // parameters that only hold values once the command has executed.
                    result = vCommitCondition();

                    // The "00" test already covers the three longer prefixes, so any status
                    // beginning "00" commits.
                    if (result.StartsWith("00000000~") || result.StartsWith("00000000@") || result.StartsWith("00000000%") || result.StartsWith("00"))
                        trans.Commit();
                    else
                        trans.Rollback();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    // If the failure came from executing the command, result is still null and the
                    // database message is rethrown; if it came after the status was read, the
                    // status itself becomes the message.
                    if (result == null)
                        throw new Exception(e.Message);
                    else
                        throw new Exception(result);
                }

                conn.Close();
            }

            // Returns the status text, so callers can tell a committed call from a rolled-back
            // one.
            return result;
        }

        /// <summary>
        /// Returns false for a null user and true once a connection opens; an Oracle failure is
        /// rethrown rather than turned into false.
        /// </summary>
        public static bool TestConnection(modUser vUserSC)
        {
            bool connSuccess = false;
            if (vUserSC != null)
            {
                try
                {
                    OracleConnection myConn = new OracleConnection(GetMyconn(vUserSC));
                    myConn.Open();
                    if (myConn.State == ConnectionState.Open)
                        myConn.Close();
                    return true;
                }
                catch (Oracle.ManagedDataAccess.Client.OracleException ex)
                {
                    connSuccess = false;
                    throw ex;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Disposes the command; setting the parameter to null affects only this local copy, never
        /// the caller's reference.
        /// </summary>
        public static void Kill(DbCommand mDbCommand, Database database)
        {
            if (mDbCommand != null)
                mDbCommand.Dispose();
            if (database != null)
                database = null;
        }

        /// <summary>
        /// Method to get database factory
        /// </summary>
        /// <returns>database provider</returns>
        public static DbProviderFactory GetDbProvider()
        {
            return OracleClientFactory.Instance;
        }

        /// <summary>
        /// The cast means dbCommand must be an OracleCommand, or an InvalidCastException is thrown.
        /// </summary>
        internal static void AddRefCursor(this Database db, DbCommand dbCommand, string parameterName)
        {
            OracleParameter oraParameter = ((OracleCommand)dbCommand).Parameters.Add(parameterName, OracleDbType.RefCursor, ParameterDirection.Output);
        }

        public static void AddCursor(ref DbCommand DbCommand, string CursorName)
        {
            OracleParameter oraParameter = ((OracleCommand)DbCommand).Parameters.Add(CursorName, OracleDbType.RefCursor, ParameterDirection.Output);
        }

        /// <summary>
        /// Null, DBNull and empty values all become an empty string; otherwise backslashes are
        /// stripped and the text trimmed.
        /// </summary>
        internal static string GetValue(this Database db, DbCommand dbCommand, string parameterName)
        {
            object value = db.GetParameterValue(dbCommand, parameterName);

            if ((value == DBNull.Value) || (value == null) || (value.ToString() == String.Empty))
            {
                return String.Empty;
            }
            else
            {
                return Convert.ToString(value).Replace(@"\", "").Trim();
            }
        }

        internal static string GetResult(this Database db, DbCommand dbCommand)
        {
            string result = string.Empty;
            try
            {
                result = GetValue(db, dbCommand, "ocresult");
                return result;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Null, DBNull and empty values give default(T); otherwise Convert.ChangeType is used,
        /// which throws if the value cannot convert to T.
        /// </summary>
        public static T GetValue<T>(Database currentdatabase, DbCommand DbCommand, string ParameterName)
        {
            object value = currentdatabase.GetParameterValue(DbCommand, ParameterName);
            if ((value == DBNull.Value) || (value == null) || (value.ToString() == string.Empty))
            {
                return default(T);
            }
            else
            {
                T result = (T)Convert.ChangeType(value, typeof(T));
                return result;
            }
        }

        /// <summary>
        /// Emits a DECLARE block with a cursor Cn and a VARCHAR2 NCn for each argument, numbered
        /// from 1, and appends each argument after its declarations; with two arguments it declares
        /// C1, NC1, C2 and NC2. The text ends open after "OPEN :ocresult " for the caller to
        /// complete.
        /// </summary>
        public static string QueryCreator(params string[] vQuery)
        {
            StringBuilder SFullQuery = new StringBuilder();
            SFullQuery.Append(@"
DECLARE");
            for (int i = 0; i < vQuery.Length; i++)
            {
                SFullQuery.AppendFormat(@"
    C{0}        SYS_REFCURSOR;", (i + 1));

                SFullQuery.AppendFormat(@"
    NC{0}      VARCHAR2(20);{1}", (i + 1), vQuery[i]);
            }
            SFullQuery.Append(@"
BEGIN
    OPEN :ocresult ");

            return SFullQuery.ToString();
        }

        /// <summary>
        /// Builds the connection from configuration instead of from the user: the database name is
        /// used as is and the password is AES-decrypted. An empty setting throws before any
        /// connection is attempted.
        /// </summary>
        public static Database GetDatabaseLDCCM(modUser vUserSC)
        {
            string vConnectionString = string.Empty;
            try
            {
                string DataBaseName = string.Empty;
                string DataBasePassword = string.Empty;

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(vUserSC, "DatabaseName")))
                {
                    DataBaseName = bllBase.WebConfigVal(vUserSC, "DatabaseName");
                }
                else
                    throw new Exception("DataBaseName Missing in Web Config.Please Contact Administrator.");

                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(vUserSC, "DataBasePassword")))
                    DataBasePassword = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(bllBase.WebConfigVal(vUserSC, "DataBasePassword"));
                else
                    throw new Exception("DataBaseUserName Missing in Web Config.Please Contact Administrator.");

                vConnectionString = @"metadata=res://*/ploneentities.csdl|res://*/ploneentities.ssdl|res://*/ploneentities.msl;provider=Oracle.ManagedDataAccess.Client;provider connection string=""DATA SOURCE=" + DataBaseName + (@";Password=" + DataBasePassword + @";POOLING=FALSE""");
                return new GenericDatabase(vConnectionString, GetDbProvider());
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Loads a DLL from the application's bin folder and creates the named type, ignoring case.
        /// An empty library name returns null, and a missing file throws.
        /// </summary>
        public static object getAssemblyInstance(string vLibraryName, string vCreateInstance, out string vError)
        {
            vError = string.Empty;
            if (string.IsNullOrWhiteSpace(vLibraryName))
                return null;
            var filePath = HostingEnvironment.ApplicationPhysicalPath + @"\bin\" + vLibraryName.Trim() + ".dll";
            if (!System.IO.File.Exists(filePath))
            {
                throw new Exception(vLibraryName + " does not exists at path " + filePath);
            }
            object vInstance = null;
            try
            {
                if (!System.IO.File.Exists(filePath))
                {
                    vError = "DLL with name " + vLibraryName.Trim() + " not found in directory.";
                    throw new Exception(@"Path " + AppDomain.CurrentDomain.BaseDirectory + @"\bin\" + vLibraryName.Trim() + ".dll" + " does not exists");
                }

                if (System.IO.File.Exists(filePath))
                {
                    var asm = Assembly.LoadFile(filePath);
                    // CreateInstance returns null when the type is not found, so callers must
                    // check the result.
                    vInstance = asm.CreateInstance(vCreateInstance, true);
                    vError = string.Empty;
                }

                return vInstance;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Each processing method keeps its error text in its own field, so the field read depends
        /// on the method name. An unknown method gives an empty string.
        /// </summary>
        public static string GetNSDLErrorString(Type vType, object vInstance, MethodInfo vMethodInfo)
        {
            string vStrError = string.Empty;
            FieldInfo[] fieldInfos = vType.GetFields();
            for (int i = 0; i <= fieldInfos.Length - 1; i++)
            {
                if (vMethodInfo.Name == "EDPMMsgProcessingCollateralSafekeeping" && fieldInfos[i].Name == "edtErr01")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }

                if (vMethodInfo.Name == "EDPMMsgProcessingConstituents" && fieldInfos[i].Name == "edtErr019")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }

                if (vMethodInfo.Name == "EDPMMsgProcessingCollateralReleases" && fieldInfos[i].Name == "edtErr017")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }

                if (vMethodInfo.Name == "EDPMMsgProcessingConfirmationsOfPledge" && fieldInfos[i].Name == "edtErr019")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }

                if (vMethodInfo.Name == "EDPMMsgProcessingCollateralInstructionReject" && fieldInfos[i].Name == "edtErr014")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }

                if (vMethodInfo.Name == "EDPMMsgProcessingConfirmationsOfRelease" && fieldInfos[i].Name == "edtErr020")
                {
                    vStrError = Convert.ToString(fieldInfos[i].GetValue(vInstance));
                    break;
                }
            }
            return vStrError;
        }

        /// <summary>
        /// Returns an open, unpooled connection, and the caller must close it.
        /// </summary>
        public static OracleConnection GetOracleConnection(modUser vUserSC)
        {
            OracleConnection oraCon = new OracleConnection(GetMyconn(vUserSC));
            if (oraCon != null && oraCon.State == ConnectionState.Closed)
                oraCon.Open();
            return oraCon;
        }

        /// <summary>
        /// Runs a single text statement in its own transaction and returns the affected row count.
        /// Any exception rolls back and is rethrown.
        /// </summary>
        public static int ExecuteNonQuery(string SqlQuery, modUser CurrentUser)
        {
            int returnValue = -1;
            using (var Con = new OracleConnection(GetMyconn(CurrentUser)))
            {
                if (Con.State == ConnectionState.Closed)
                    Con.Open();
                using (var Cmd = new OracleCommand())
                {
                    OracleTransaction vTran = null;
                    vTran = Con.BeginTransaction();
                    try
                    {
                        Cmd.Connection = Con;
                        Cmd.CommandText = Convert.ToString(SqlQuery);
                        Cmd.CommandType = CommandType.Text;
                        returnValue = Cmd.ExecuteNonQuery();
                        vTran.Commit();
                    }
                    catch (Exception vEx)
                    {
                        if (vTran != null) vTran.Rollback();
                        throw vEx;
                    }
                }
                if (Con.State == ConnectionState.Open)
                    Con.Close();
            }
            return returnValue;
        }
    }
}
