/*
 * Opens and tears down Oracle connections for a user session, and builds Enterprise Library
 * Database objects over the Oracle managed provider. Initconnection works out a host name from the
 * login computer string and sets flags on the supplied ldclasslibrary instance. It then hands the
 * actual open to that instance's own Initconnection, and runs CheckMultipleEntry on the now-open
 * gcConn. Kill closes and disposes that same gcConn, so it belongs after all work on the instance
 * is done. The GetDatabase overloads and getConnectionString build connection strings from modUser
 * fields, parameters or web config values, and each GetDatabase wraps its string in a
 * GenericDatabase that uses GetDbProvider.
 */
using System;
using System.Linq;
using LDClasLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using bll;

namespace DAL
{
    /// <summary>
    /// Every member shown is static, so the public constructor is never needed to reach this
    /// functionality.
    /// </summary>
    public sealed class DBConnection
    {
        public DBConnection()
        {

        }
        /// <summary>
        /// Releases the connection held in LDClassLib.gcConn: an open connection is closed and then
        /// disposed, and a connection in any other state is only disposed. Any exception raised
        /// while closing or disposing is swallowed, so callers never see a failure from this
        /// method.
        /// </summary>
        public static void Kill(ldclasslibrary LDClassLib)
        {
            try
            {
                if (LDClassLib.gcConn != null && LDClassLib.gcConn.State == System.Data.ConnectionState.Open)
                {
                    LDClassLib.gcConn.Close();
                    LDClassLib.gcConn.Dispose();
                }
                else if (LDClassLib.gcConn != null)
                {
                    LDClassLib.gcConn.Dispose();
                }
                LDClassLib = null;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Prepares session settings on LDClassLib, opens the connection through it and returns
        /// whatever its Initconnection returns. Any failure along the way, including one reported
        /// through gcErrormessage or raised by CheckMultipleEntry, is logged and rethrown as a
        /// FaultException that carries only the message.
        /// </summary>
        public static string Initconnection(modUser moduser, ldclasslibrary LDClassLib, string Optionname = "")
        {
            string glreturn = string.Empty;
            try
            {
                string lcSTR = "";
                string lcSTR1 = "";
                short glInitConnSuccess = 0;
                string gcDataDictionary = string.Empty;
                bool oleClass = moduser.OleClass;
                // The data dictionary connection string is built only for OleClass users; for
                // others it stays empty.
                if (oleClass)
                    gcDataDictionary = "User Id=" + bllBase.WebConfigVal(null, "DataDictionaryUser") + ";Password=" + bllBase.WebConfigVal(null, "DataDictionaryPassword") + ";Data Source=ALDERIA" + moduser.BranchID;
                // The host name is the text before the first '@' or '~' in cLoginComputer, and '~'
                // wins because it is checked second against the original string. For example,
                // "PC01@x" gives "PC01", while "a@b~c" first gives "a" and then "a@b". With
                // neither character present, it stays empty.
                string Cihostname = "";
                if (!string.IsNullOrWhiteSpace(moduser.cLoginComputer) && moduser.cLoginComputer.Contains("@"))
                {
                    var split = moduser.cLoginComputer.Split(new string[] { "@" }, StringSplitOptions.None);
                    Cihostname = split[0];
                }
                if (!string.IsNullOrWhiteSpace(moduser.cLoginComputer) && moduser.cLoginComputer.Contains("~"))
                {
                    var split2 = moduser.cLoginComputer.Split(new string[] { "~" }, StringSplitOptions.None);
                    Cihostname = split2[0];
                }
                string vFirmNumber = moduser.FirmNumber;
                string vFinancialYear = moduser.FinancialYear;
                // The audit log restriction flag is only set for this exact firm and these two
                // financial year values, and it is never cleared here.
                if (vFirmNumber == "21BO" && (vFinancialYear == "201718" || vFinancialYear == "201819"))
                {
                    LDClassLib.glRestrictAuditlogofLDBO = true;
                }

                DateTime DateToday = DateTime.Today;
                // The command timeout is passed to the library as 0.
                int liCommandTimeout = 0;
                // When the licence value matches any listed case, security is enabled on the
                // library instance; any other value leaves glEnablesecurity as it was.
                switch (moduser.lcLicVal)
                {
                    case "saS74oee7TGWqTpZFlQ3relwQm8jfX37dV320":
                    case "FGHlheNGblXHnG4fSXHrGLs9rE01Ib6fB1899":
                    case "PPkuDj02LSyDxNvz2lIM2YFM0fvuGSrWb2042":
                    case "TERCGTuB2cCEETvc113tTF0z52pvrlabs3736":
                    case "c2VjdXJlX2FwaV9pdWJuYi4yX0AhIXRoZW1lc191c2Vy89903":
                    case "trOcCdmnNYGzjazFJlYPgOiv8PwN35e5k4351":
                    case "2Sc9kR3XTw89CWzbMzLNuCf5m9nUMqN4w4465":
                    case "NpScxQl8QbYbAzEERoQa9GeXeaOE2A9aW5132":
                    case "Ol4VHI8jo3egRcZMFjurMaCeR2lkDIMcw5834":
                    case "MG7qPRKlbyAof4SuJZKVZDXRqPjhTOgEY5768":
                    case "pewt81px3nMxRTHhrpWjc4L2V9WcuJ7Ay6501":
                    case "n6aWQ2NjdA7VmE3lHvYwjeH1KMOQBcrHt7235":
                    case "folD3j67u0k8mpJyXm7PpKQmYk0bZ3lUR7969":
                    case "EY5apO9IGjBlvtRBRBbw797MV7Rq7L1Ep8702":
                    case "MUQWJAAtev2GLA8hcw00QDcqs4Nrn3gsU0436":
                    case "TwTTSRAd6Q7eKukRqBx4Ml5xI90ukWMp1":
                    case "nFGZyHqBFhnMOxMmtPEvnnxCvPNwGQBXW073":
                    case "c6hZN38ExPm3vbCYoQqNSViIpAAj3Wuea9603":
                    case "sPZ8IXuth04RZfrqBbkBIJQibVswOvAXi3771":
                    case "7RyUikdNUYLOtA8W9AMJ7X70h0J7RDOZm8466":
                    case "M7eSvZMVTqTlF4OPjj9zYzCaVY3MyUS2M6699":
                    case "w2xSFY7hrqzj6n6nCyjc7134IRoLK8Ily2899":
                    case "xPwxdsogX7najwjXBGduAANCSH9FJCbtB9535":
                    case "Szu2dexNx8l6wV7i5Vj9pZQAjwlEpJv0q0368":
                    case "VBTbOLBe5vfGqIxJCHAALGUmKRQ6yQ2mh3066":
                    case "0STT9uF9j8FxBfPiwAevkrfYlRMXwCy2n3069":
                    case "xsHfALX8gw7Y3kTkST6Vpzes76XvXnGjm5466":
                    case "jloOiMhblJRgDkeYWwAnT5iVMI2EAoJri4032":
                    case "uLmf9MONnWgxAlH3ste3y8FKVW9CO5izt6347":
                    case "Zec9EnrYTSMcejkIvWbs8NHfpXbjnhNzN7632":
                    case "4BhDnYD6pHYElUScE2B5sN8PTXbHy0WHi6370":
                    case "UmlKsxeyGtZGyJJ9j8t4f55bSD95tGLxu4799":
                    case "OHaKO4tpvjT4JMAQlf0A1FKcglpZHPOfb6277":
                    case "WHaSrTSbHf9JDd2qialFWjhAD30LTI3bi6632":
                    case "08RYny9eHjz5DoVOTfy4xUFmkY9QUyT8D6934":
                    case "bAWLDn39nVDZTBGMV24hvVDQhM8zjVayO5599":
                    case "s28yp8YYR0pCo8fY3WRNZcBzS94Y0JvGo4753":
                    case "E4ZqHLpNuzPk5fuc1wOugJVu09mFs081O4465":
                    case "r9HgBNGOcUx5ZG87BKozDV70aioC6s1wW9635":
                    case "gPXHbpnaMLfBoGPnKwELWvho8f1BpD1yV6632":
                    case "lSjEM61JUtNA4vspQKKgvwUklRieyk0ky9533":
                    case "5IjxBieXXBn3vQpE2vsGn8ydJQ2DSszL40267":
                    case "tiOQvAr43Ep8UiN0UfRiy1kqK5TokVeDE5466":
                    case "VSoptNAotGsn4JdrCSRK2OSGjfSVykAcL4102":
                    case "q5owHCPKt42uNtYW8HzjbzrHgbfCFZfo7507":
                    case "fb0b2b3120536a0b17dd7608131858ff84":
                    case "grUWjwDyu3aKsfq9otQZRz7Xh5uTvOOv215":
                    case "zNLNQ8rReDBbXo5dfURbcfphmFV3xRbks9079":
                    case "rL5vga61nCO5sMqYIlnS7j1fXMlUIm8QT3062":
                    case "NX7OTsiyOaK6xTg0rpX7xHXxHmvX6rWy64376":
                    case "RLJRmn1Pq3aA1lx49gF2gfQolmNvn2XV19200":
                    case "Tidaq7P7hyQbn25fp5x2wN3vECerzm9654231":
                    case "XRT459krtyYeO7CppO1u9RFn4XVgQbwR3263":
                    case "EYLzbzNeiN8h2dbY5GI2veUde308tGcC19743":
                    case "sfd7fn87bcbvadioljrwehn3565wwrer9897":
                    case "vhcSFY7hrqzj6n6nCyjc7134IRoLK8IlyS3746":
                    case "w2toFY7hrqzj6n6nCyjc7134IRoLK8IlyS37464":
                    case "4cvVG7q8HL0CSBySE4RpZ16GY6LHUAcA14401":
                    case "lndfuimvldiml34765896985":
                    case "drGrxs1umfFNLdB20h9TKPbNN2gSey7R23701":
                    case "GFHXsaml74e3DmEh3hTcob4Sk0c80El4B42530":
                    case "Zi6LUujim2wD8NyP6628xogFUUVZHHNUy6033":
                    case "fPYgKMfAtpnTXrWa5LQ9KTpYqRr3679u611564":
                    case "5CbUTsCa3aMNzQt0PxRplOXSPWg3jpEV11564":
                        {
                            LDClassLib.glEnablesecurity = true;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // The library fills gcErrormessage on failure rather than throwing, so the next
                // check turns that message into an exception. The throw happens inside the try, so
                // the catch logs it and rethrows it.
                glreturn = LDClassLib.Initconnection(moduser.DataString, moduser.UserName, moduser.Password, moduser.FirmNumber,
                moduser.FinancialYear, lcSTR, lcSTR1, glInitConnSuccess, DateToday, gcDataDictionary, oleClass, Cihostname, liCommandTimeout);
                if (ErrorHelper.HasError(LDClassLib.gcErrormessage))
                    throw new System.ServiceModel.FaultException(LDClassLib.gcErrormessage);
                // This needs gcConn to be open, which is why it runs only after the library call
                // succeeds.
                CheckMultipleEntry(LDClassLib, Cihostname);
                
                return glreturn;
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("DAL Fatal Error - ", ex.Message + " " + ex.StackTrace);
                throw new System.ServiceModel.FaultException(ex.Message);
            }

        }
        /// <summary>
        /// Runs an update inside its own transaction on gcConn, with the host name bound as a
        /// single-element array. The update sets cDollarRate to itself, so no stored value changes.
        /// As with any Oracle UPDATE, it must take the row locks on the matching chqgendtl_tbl
        /// rows, and it waits if another open transaction holds them. The commit then releases
        /// those locks.
        /// </summary>
        private static void CheckMultipleEntry(ldclasslibrary LDClassLib, string UserIDToCheck)
        {
            // The host name is padded or cut to exactly 15 characters. For example, "PC01" becomes
            // "PC01" followed by 11 spaces, and a 20-character name keeps only its first 15. A
            // null UserIDToCheck would throw here, but Initconnection always passes a non-null
            // string.
            string[] lacUserName = new string[] { UserIDToCheck.PadRight(15, ' ').Substring(0, 15) };
            Oracle.ManagedDataAccess.Client.OracleCommand lcOCmd = LDClassLib.gcConn.CreateCommand();
            Oracle.ManagedDataAccess.Client.OracleTransaction loTransaction = null;
            loTransaction = LDClassLib.gcConn.BeginTransaction();
            lcOCmd.Transaction = loTransaction;
            Oracle.ManagedDataAccess.Client.OracleParameter loUserName = new Oracle.ManagedDataAccess.Client.OracleParameter("arracUserName", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 30, System.Data.ParameterDirection.Input);

            string Sql = "update chqgendtl_tbl set cDollarRate = cDollarRate where cuserit010_id in (select cuserit010_id from userit010_tbl where trim(crhostname) = :arracUserName)";
            lcOCmd.CommandText = Sql;
            lcOCmd.CommandType = System.Data.CommandType.Text;
            lcOCmd.BindByName = true;
            // ArrayBindCount equals the array length, which is 1, so the statement executes once.
            lcOCmd.ArrayBindCount = lacUserName.Count();
            loUserName.Value = lacUserName.ToArray();
            // The collection is cleared before the single named parameter is added, so the command
            // carries only :arracUserName.
            lcOCmd.Parameters.Clear();
            lcOCmd.Parameters.Add(loUserName);
            var kill = lcOCmd.ExecuteNonQuery();
            loTransaction.Commit();
        }
        /// <summary>
        /// Every GetDatabase overload uses this to tie GenericDatabase to the Oracle managed client
        /// factory singleton.
        /// </summary>
        public static System.Data.Common.DbProviderFactory GetDbProvider()
        {
            return Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance;
        }
        /// <summary>
        /// The builder takes DataString as User Id, UserName as Password and Password as Data
        /// Source. It also sets a 3600-second connect timeout and turns pooling off, so each
        /// connection opened from the result is a fresh physical connection.
        /// </summary>
        public static Database GetDatabase(modUser vUserSC)
        {
            string ConnectionString = string.Empty;
            try
            {
                System.Data.Common.DbConnectionStringBuilder loBuilder = new System.Data.Common.DbConnectionStringBuilder();
                loBuilder["User Id"] = vUserSC.DataString;
                loBuilder["Password"] = vUserSC.UserName;
                loBuilder["Data Source"] = vUserSC.Password;
                loBuilder["Connect Timeout"] = "3600";
                loBuilder["Pooling"] = "False";
                ConnectionString = loBuilder.ConnectionString;
                return new GenericDatabase(ConnectionString, GetDbProvider());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Both RootDriveAppPath and dbConnectionStr must be non-blank in web config, or an
        /// exception naming the missing key is thrown. The returned string joins the data
        /// dictionary credentials, both of these values as Data Source entries, and a 3600-second
        /// timeout.
        /// </summary>
        public static string getConnectionString()
        {
            string RootDriveAppPath = string.Empty;
            string dbConnectionStr = string.Empty;
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(null, "RootDriveAppPath")))
                RootDriveAppPath = bllBase.WebConfigVal(null, "RootDriveAppPath");
            else
                throw new Exception("Please Specify RootDriveAppPath in Web Config");
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(null, "dbConnectionStr")))
                dbConnectionStr = bllBase.WebConfigVal(null, "dbConnectionStr");
            else
                throw new Exception("Please Specify dbConnectionStr in Web Config");
            return "User Id=" + bllBase.WebConfigVal(null, "DataDictionaryUser") + ";Password=" + bllBase.WebConfigVal(null, "DataDictionaryPassword") + ";Data Source=" + RootDriveAppPath + ";Data Source=" + dbConnectionStr + ";Connect Timeout=3600";
        }
        /// <summary>
        /// The builder takes DataString as User Id and UserName as Password. Password goes under
        /// the key named by ConnType once surrounding spaces and trailing '=' are removed. For
        /// example, "Data Source=" becomes "Data Source", and " Data Source = " also ends as "Data
        /// Source". Any exception yields null, so callers must check the result.
        /// </summary>
        public static Database GetDatabase(string UserName, string Password, string DataString, string ConnType = "Data Source=")
        {
            try
            {
                string lStrConnString;
                System.Data.Common.DbConnectionStringBuilder loBuilder = new System.Data.Common.DbConnectionStringBuilder();
                loBuilder["User Id"] = DataString;
                loBuilder["Password"] = UserName;
                loBuilder[ConnType.Trim().TrimEnd('=').Trim()] = Password;
                loBuilder["Connect Timeout"] = "3600";
                lStrConnString = loBuilder.ConnectionString;
                return new GenericDatabase(lStrConnString, GetDbProvider());
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The connection string is used as given, and any exception from creating the
        /// GenericDatabase returns null instead of propagating.
        /// </summary>
        public static Database GetDatabase(string _ConnectionString)
        {
            try
            {
                return new GenericDatabase(_ConnectionString, GetDbProvider());
            }
            catch
            {
                return null;
            }
        }
    }
}
