/*
 * Builds Oracle connection strings from a modUser's data source, user name and password, and wraps
 * them in Enterprise Library GenericDatabase objects backed by the Oracle managed client factory.
 * Extension methods add output parameters to commands, either a string named "ocresult" of up to
 * ResultSize characters or ref cursors, and read them back after execution with the
 * session-expired marker stripped. BeginTran runs one command in a transaction and lets a
 * caller-supplied callback decide, by the code prefix of the string it returns, whether to commit
 * or roll back. Other helpers test a login, open raw OracleConnections, wrap query pieces in a
 * marker-delimited block, create an object from a DLL in the application's Library folder by
 * reflection, and read an "outres" field from an instance for a fixed set of method names.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Reflection;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.ServiceModel;
using System.Text;

using Model;
using System.Data.Common;



namespace DAL
{
    public static partial class DBHelper
    {
        #region Database Operation



        /// <summary>
        /// Facilitate to create DataBase Object
        /// </summary>
        /// <param name="vUserInformation">User Credentials for DBConnection</param>
        /// <returns>Database</returns>
        public static Microsoft.Practices.EnterpriseLibrary.Data.Database GetDatabase(modUser vUserSC)
        {
            string _oconn = string.Empty;
            try
            {
                // Pooling is switched on for Database objects; GetMyconn builds the same string
                // with pooling off.
                _oconn = BuildConnectionString(vUserSC, true);

                return new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(_oconn
                                                   , DBHelper.GetDbProvider());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds the "ocresult" string output parameter sized to DALResources.ResultSize (5000)
        /// characters; GetReturnValue reads that same name back, so this must be added before the
        /// command executes.
        /// </summary>
        internal static void AddRetValParam(this Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbCommand DbCommand)
        {
            db.AddOutParameter(DbCommand, "ocresult", DbType.AnsiString, DALResources.ResultSize);
        }

        /// <summary>
        /// Returns the non-pooled connection string that TestConnection and GetOracleConnection use
        /// to build OracleConnection objects directly.
        /// </summary>
        public static string GetMyconn(modUser vUserSC)
        {
            string _oconn = string.Empty;
            try
            {
                _oconn = BuildConnectionString(vUserSC, false);

                return _oconn;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Null fields of vUserSC become empty strings instead of being passed on as null; each
        /// connection keeps a cache of up to 100 statements.
        /// </summary>
        private static string BuildConnectionString(modUser vUserSC, bool vPooled)
        {
            OracleConnectionStringBuilder _builder = new OracleConnectionStringBuilder();
            _builder.DataSource = vUserSC.DataString ?? string.Empty;
            _builder.UserID = vUserSC.UserName ?? string.Empty;
            _builder.Password = vUserSC.Password ?? string.Empty;
            _builder.StatementCacheSize = 100;
            _builder.Pooling = vPooled;
            return _builder.ConnectionString;
        }


        /// <summary>
        /// Opens a fresh connection from CurrentDatabase, executes vDbCommand once inside a new
        /// transaction, then calls vCommitCondition; because the callback runs after execution it
        /// can read the command's output parameters, for example through GetReturnValue. The string
        /// the callback returns is both the commit decision and the method's result.
        /// </summary>
        public static string BeginTran(this Microsoft.Practices.EnterpriseLibrary.Data.Database CurrentDatabase, DbCommand vDbCommand, Func<string> vCommitCondition)
        {
            string _op = null;
            DbConnection conn = CurrentDatabase.CreateConnection();
            DbTransaction trans;
            try
            {
                

                conn.Open();
                trans = conn.BeginTransaction();

                try
                {
                    int _retVal = CurrentDatabase.ExecuteNonQuery(vDbCommand, trans);
                    _op = vCommitCondition();
                    // Only results starting with 00, 01, 02, 03 or 04 commit: "02 Saved" commits,
                    // while "05 Failed" or "" roll back; a null result makes StartsWith throw,
                    // which lands in the catch below and rolls back.
                    if (_op.StartsWith("00") || _op.StartsWith("01") || _op.StartsWith("02") || _op.StartsWith("03") || _op.StartsWith("04"))
                        trans.Commit();
                    else
                        trans.Rollback();
                }
                catch (Exception ex)
                {
                    // A failure during execution, in the callback or at commit rolls back; the new
                    // exception carries the callback's result when one was obtained, otherwise
                    // only the original exception's message.
                    trans.Rollback();
                    if (_op == null)
                    {
                        throw new Exception(ex.Message);
                    }
                    else
                    {
                        throw new Exception(_op);
                    }
                }
                conn.Close();
            }
            finally
            {
                // The finally disposes the connection on the exception path as well; on the normal
                // path it has already been closed.
                if (conn != null) conn.Dispose();
            }
            return _op;
        }

        

        /// <summary>
        /// Call to validate the User Information
        /// </summary>
        /// <param name="vUserSC"></param>
        /// <returns></returns>
        public static bool TestConnection(modUser vUserSC)
        {
            // A null user returns false without connecting; otherwise a successful open returns
            // true, and an OracleException from the open is rethrown to the caller rather than
            // turned into false.
            OracleConnection _conn = null;
            bool _status = false;
            if (vUserSC != null)
            {
                try
                {
                    _conn = new OracleConnection(DBHelper.GetMyconn(vUserSC));
                    _conn.Open();
                    if (_conn.State == ConnectionState.Open)
                        _conn.Close();
                    return true;

                }
                catch (OracleException oEx)
                {
                    _status = false;
                    throw oEx;
                }
            }
            else
                return false;
            
        }

        /// <summary>
        /// Disposes the command when it is not null.
        /// </summary>
        public static void Kill(DbCommand mDbCommand, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            if (mDbCommand != null)  mDbCommand.Dispose();
            if (database != null) database = null;
        }

        #endregion

        #region DbOperation
        /// <summary>
        /// Because every Database here uses this factory, the commands it creates are OracleCommand
        /// instances, which is what AddOutPutParam and AddCursor cast to.
        /// </summary>
        public static System.Data.Common.DbProviderFactory GetDbProvider()
        {
            return OracleClientFactory.Instance;
        }

        /// <summary>
        /// Adds a ref cursor output parameter named vStrName; the cast throws InvalidCastException
        /// for a command that is not an OracleCommand.
        /// </summary>
        internal static void AddOutPutParam( this Microsoft.Practices.EnterpriseLibrary.Data.Database db ,DbCommand DbCommand,string vStrName)
        {
            ((OracleCommand)DbCommand).Parameters.Add(vStrName, OracleDbType.RefCursor, ParameterDirection.Output);
        }

        /// <summary>
        /// Adds the same ref cursor output parameter as AddOutPutParam, but without needing a
        /// Database instance.
        /// </summary>
        public static void AddCursor(ref System.Data.Common.DbCommand DbCommand, string CursorName)
        {
            OracleParameter _OraRefcPram =((OracleCommand)DbCommand).Parameters.Add(CursorName, OracleDbType.RefCursor, ParameterDirection.Output);
        }

        /// <summary>
        /// Returns the named output parameter as trimmed text with every "#SESS_EXP#" marker
        /// removed; DBNull, null or a value whose text is empty yield an empty string. For example
        /// " #SESS_EXP#00 Done " becomes "00 Done".
        /// </summary>
        internal static string GetCursorParamVal(this Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbCommand DbCommand, string vStrName)
        {
            object _value = db.GetParameterValue(DbCommand, vStrName);
            if (_value != DBNull.Value && _value != null && string.Concat (_value) != string.Empty)
            {
                return System.Convert.ToString(_value).Replace("#SESS_EXP#", "").Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the "ocresult" output added by AddRetValParam; any exception is rethrown as a new
        /// Exception carrying only the message.
        /// </summary>
        internal static string GetReturnValue(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbCommand DbCommand)
        {
            string _retVal = string.Empty;
            try
            {
                _retVal = GetCursorParamVal(database, DbCommand,"ocresult");
                return _retVal;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }


        /// <summary>
        /// Facilitate to fetch output Returns
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="currentdatabase"></param>
        /// <param name="DbCommand"></param>
        /// <param name="ParameterName"></param>
        /// <returns></returns>
        public static T GetValue<T>(Microsoft.Practices.EnterpriseLibrary.Data.Database currentdatabase
                                        , DbCommand DbCommand, string ParameterName)
        {
            // Null, DBNull or a value whose text is empty gives default(T), such as 0 for int or
            // null for string; any other value goes through Convert.ChangeType, so a decimal 42
            // read as int becomes 42, and a value that cannot convert throws.
            object _value = currentdatabase.GetParameterValue(DbCommand, ParameterName);
            if (_value == DBNull.Value || _value == null || string.Concat(_value) == string.Empty)
            {
                return default(T);
            }
            else
            {
                T returntype = (T)System.Convert.ChangeType(_value, typeof(T));
                return returntype;
            }
        }

        #endregion

        #region Expression Evaluator

        /// <summary>
        /// For pieces "A" and "B" the text is "BEGIN &lt;#=copystart=#&gt;", then
        /// "&lt;#=piece1=#&gt;", "&lt;#=A=#&gt;", "&lt;#=piece2=#&gt;", "&lt;#=B=#&gt;", each
        /// followed by a carriage return, space and newline, and finally "&lt;#=copyend=#&gt;
        /// END;"; with no pieces only the start and end markers remain.
        /// </summary>
        public static string QueryCreator(params string[] vQuery)
        {
            StringBuilder _Query = new StringBuilder();
            _Query.Append("BEGIN <#=copystart=#>\r \n");
            for (int i = 0; i < vQuery.Length; i++)
            {
                _Query.AppendFormat("<#=piece{0}=#>\r \n ", (i + 1));
                _Query.AppendFormat("<#={0}=#>\r \n ", vQuery[i]);
            }
            _Query.Append("<#=copyend=#> END;");
            return _Query.ToString();
        }

        #endregion



        public static Microsoft.Practices.EnterpriseLibrary.Data.Database GetDatabaseLDCCM(modUser vUserSC)
        {
            string _oconn = string.Empty;
            try
            {
                _oconn = "user id=<USER_ID>;password=<PASSWORD>;data source=<DATA_SOURCE>";
                return new Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase(_oconn
                                                   , DBHelper.GetDbProvider());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads "&lt;application root&gt;Library\&lt;name&gt;.dll" and creates an instance of
        /// vCreateInstance, matching the type name without regard to case. A blank library name
        /// returns null with vError empty, a missing file throws, and on success vError is "00"
        /// while the result is null if no such type exists.
        /// </summary>
        public  static  object  getAssemblyInstance(string vLibraryName, string vCreateInstance, out string vError)
        {
            vError = string.Empty;
            if (string.IsNullOrWhiteSpace(vLibraryName))
                return null;
            string _strSMSLibrary = HostingEnvironment.ApplicationPhysicalPath + @"Library\" + vLibraryName.Trim() + ".dll";


                if (!File.Exists( _strSMSLibrary ))
                {
                    throw new Exception(vLibraryName + " is not available in System-" + _strSMSLibrary + " .....");
                }


            object _ret = null;
            try
            {

                if (!(File.Exists( _strSMSLibrary )))
                {
                    vError = "File-" + vLibraryName.Trim() + " does not exist in";
                    throw new Exception("File does not exist*" + System.AppDomain.CurrentDomain.BaseDirectory + @"Library\" + vLibraryName.Trim() + ".dll");
                }
                if (File.Exists(_strSMSLibrary))
                {
                    Assembly _SMSAssembly = Assembly.LoadFile(_strSMSLibrary);
                    _ret   =  _SMSAssembly.CreateInstance(vCreateInstance, true);
                    vError = "00";
                }
            }
            catch (Exception Ex)
            {
                // Exceptions from loading or construction are rethrown as a new Exception carrying
                // only the message.
                throw new Exception(Ex.Message);
            }
             
             return _ret;
        }

        /// <summary>
        /// Returns "00" unless vMethodInfo is named LdAddBoidAc_list, LdAddBoidStmt,
        /// getcdsl_req_res_24, LdServiceClntBankDtls_list or LdServiceClntBoidDetDateWise_list and
        /// vType has an "outres" field, in which case that field's value on vInstance is returned
        /// as text, or an empty string when the field holds null.
        /// </summary>
        public static string GetNSDLErrorString(Type vType, Object vInstance, MethodInfo vMethodInfo)
        {
            string vResult = "00";
            // GetFields returns only public fields, so an "outres" field that is not public is
            // never found and the result stays "00".
            FieldInfo[] vFieldinfoResult = vType.GetFields();


            for (int i = 0; i <= vFieldinfoResult.Length - 1; i++)
            {
                if (vMethodInfo.Name == "LdAddBoidAc_list" && vFieldinfoResult[i].Name == "outres")
                {

                    vResult = Convert.ToString(vFieldinfoResult[i].GetValue(vInstance));
                    break;
                }
                else
                    if (vMethodInfo.Name == "LdAddBoidStmt" && vFieldinfoResult[i].Name == "outres")
                    {

                        vResult = Convert.ToString(vFieldinfoResult[i].GetValue(vInstance));
                        break;
                    }
                    else
                        if (vMethodInfo.Name == "getcdsl_req_res_24" && vFieldinfoResult[i].Name == "outres")
                        {
                            vResult = Convert.ToString(vFieldinfoResult[i].GetValue(vInstance));
                            break;
                        }
                        else
                            if (vMethodInfo.Name == "LdServiceClntBankDtls_list" && vFieldinfoResult[i].Name == "outres")
                            {
                                vResult = Convert.ToString(vFieldinfoResult[i].GetValue(vInstance));
                                break;
                            }
                            else
                                if (vMethodInfo.Name == "LdServiceClntBoidDetDateWise_list" && vFieldinfoResult[i].Name == "outres")
                                {
                                    vResult = Convert.ToString(vFieldinfoResult[i].GetValue(vInstance));
                                    break;
                                }
            }


            return vResult;
        }


        /// <summary>
        /// This will return oracel connection from DbUser
        /// </summary>
        /// <param name="vUserSC">User Name, Password , DbString</param>
        /// <returns>Oracle Connection</returns>
        public static OracleConnection GetOracleConnection(modUser vUserSC)
        {
            // Returns an already opened, non-pooled connection; the caller owns it and must close
            // or dispose it.
            OracleConnection _OracleCon = new OracleConnection(DBHelper.GetMyconn(vUserSC)); 
            if(_OracleCon != null && _OracleCon.State == ConnectionState.Closed) _OracleCon.Open();
            return _OracleCon ;
        }


    }
}
