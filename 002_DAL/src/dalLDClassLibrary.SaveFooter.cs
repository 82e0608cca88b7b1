/*
 * Saves a letter layout's footer by first looking in Ldmaster.tbllreportformat for a row with this
 * report code whose sFooterXml already equals the layout name, and only when none is found
 * updating that report's row with the name, the layout bytes and the default flag. When the flag
 * is "1", lcdefault is cleared on every other report before the update. The caller gets a message
 * string back, and the connection is killed in the finally block whatever happens.
 */
using System.Data;
using System;
namespace DAL
{

    public partial class dalLDClassLibrary : DalDispose
    {

        #region "Letter Setup User Interface"

        /// <summary>
        /// Returns one of three fixed messages; exceptions are not caught here, so they propagate
        /// to the caller after the finally block runs.
        /// </summary>
        public string SaveFooterDetail(Model.LetterLayout mList)
        {
            try
            {


                dynamic NLayoutName = mList.LayoutName;
                string sqlString = string.Empty;
                string strMsg = string.Empty;

                // Getting footer deatil information
                sqlString = "Select sFooterXml From Ldmaster.tbllreportformat";
                // Single quotes in the name are doubled, so O'Neil becomes O''Neil inside the
                // literal, and the report code is written with the invariant culture so its
                // decimal separator is always a dot.
                sqlString += " Where sFooterXml = '" + Convert.ToString((object)NLayoutName).Replace("'", "''") + "' and Nreportcode = " + Convert.ToDecimal((object)mList.NReportCode).ToString(System.Globalization.CultureInfo.InvariantCulture);
                DataTable dtLdommon = new dalLDClassLibrary(moUser).LD_DataTable(sqlString, true);
                // A null table takes the else branch and yields the "already exist" message, the
                // same as a found match.
                if (dtLdommon != null && dtLdommon.Rows.Count == 0)
                {


                    Oracle.ManagedDataAccess.Client.OracleCommand objOledbCommand = default(Oracle.ManagedDataAccess.Client.OracleCommand);
                    sqlString = "";
                    byte[] NLayoutStream = mList.LayoutStream;
                    dynamic BLCDefault = mList.LCDefault;
                    dynamic NReportCode = mList.NReportCode;
                    // Clearing the other reports first means that once the update below stores "1"
                    // on this report, it is the only report flagged as default.
                    if (BLCDefault == "1") {
                        string str = "";
                        str += "Update Ldmaster.tbllreportformat set  lcdefault = 0 ";
                        str += " where Nreportcode <> :NReportCode ";
                        objOledbCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(str, m_DALInitconnection.gcConn);
                        Oracle.ManagedDataAccess.Client.OracleParameter objDefaultPar = new Oracle.ManagedDataAccess.Client.OracleParameter();
                        objDefaultPar.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Double;
                        objDefaultPar.ParameterName = "NReportCode";
                        objDefaultPar.Value = NReportCode;
                        objOledbCommand.Parameters.Add(objDefaultPar);
                        // The number of rows cleared is not used.
                        int s = objOledbCommand.ExecuteNonQuery();
                    }
                    // This is an update, not an insert, so a report code with no row changes zero
                    // rows and produces the failure message.
                    sqlString = "update Ldmaster.tbllreportformat set sFooterXml = :NLayoutName, LAYOUTSTREAM = :NLayoutStream, ";
                    sqlString += " Lcdefault = :LCDefault where Nreportcode = :NReportCode ";
                    Oracle.ManagedDataAccess.Client.OracleParameter objOraPar = null;
                    objOledbCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(sqlString, m_DALInitconnection.gcConn);
                    objOraPar = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    objOraPar.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
                    objOraPar.ParameterName = "NLayoutName";
                    objOraPar.Value = NLayoutName;
                    objOledbCommand.Parameters.Add(objOraPar);
                    objOraPar = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    objOraPar.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Blob;
                    objOraPar.ParameterName = "NLayoutStream";
                    objOraPar.Value = NLayoutStream;
                    objOledbCommand.Parameters.Add(objOraPar);
                    objOraPar = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    // The default flag is bound as a Char, holding the same value that was
                    // compared with "1" above.
                    objOraPar.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Char;
                    objOraPar.ParameterName = "LCDefault";
                    objOraPar.Value = BLCDefault;
                    objOledbCommand.Parameters.Add(objOraPar);
                    objOraPar = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    objOraPar.OracleDbType = Oracle.ManagedDataAccess.Client.OracleDbType.Double;
                    objOraPar.ParameterName = "NReportCode";
                    objOraPar.Value = NReportCode;
                    objOledbCommand.Parameters.Add(objOraPar);

                    int iOleRowExecuted = 0;
                    iOleRowExecuted = objOledbCommand.ExecuteNonQuery();
                    // Any positive count counts as success, for example 1 row updated gives
                    // "Records saved successfully".
                    if ((iOleRowExecuted > 0))
                    {
                        strMsg = "Records saved successfully";
                    }
                    else
                    {
                        strMsg = "Problem while Record Saving";
                    }
                }
                else
                {
                    strMsg = "Footer Detail in Layout name already exist. Please use different Layout name..";
                }
                return strMsg;
            }

            finally
            {
                // Runs on every exit path, including when an exception is thrown, so the
                // connection is released after success, a duplicate or a failure.
                DAL.DBConnection.Kill(m_DALInitconnection);
            }
        }
        #endregion


    }
}
