/*
 * Looks up client codes and branch codes in the Oracle table afmast for the current firm, working
 * through a shared ldclasslibrary object that holds the connection, firm number, user details,
 * error text and the data adapter. Neither method opens the connection: each returns null if it is
 * not already open. Each also returns null, after closing the connection, when a 32-bit process
 * runs on a 64-bit OS. On success the adapter is stored on the shared object, a DataTable is
 * filled and gcErrormessage gets the row count. On any exception the connection is closed, the
 * error is logged and null is returned, so callers must check for null, read gcErrormessage and
 * reopen gcConn before calling again.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;

using System;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{
    public partial class clsClientInformation
    {
       public clsClientInformation()
        { }
       /// <summary>
       /// Returns the clientcode of each afmast row in the firm whose clientcode or desc1 begins
       /// with tcClientcode; for example "AB" matches "AB01" through the appended '%'.
       /// </summary>
       public DataTable  getClientCode(string tcClientcode, Ldcommon.ldclasslibrary loldclasslibrary)

        {
            string lccommandstr;
            StringBuilder lccommandtext = new StringBuilder();

            DataSet lDataSet = new DataSet();
            DataTable loDataTable = new DataTable();
            // The open connection is a precondition; this method never opens it.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect to Database = ";
                return null;
            }

            // Closing the connection here means any later call fails the open-state check until
            // the caller reopens gcConn.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please Run Application using 64 Oracle Client - Contact Support Team <br> Application can Run But Cannot Make Changes in Transactions";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }


            try
            {

                lccommandtext.Append("SELECT  ");
                lccommandtext.Append("clientcode ");
                lccommandtext.Append(" FROM  ");
                lccommandtext.Append("afmast   ");
                lccommandtext.Append("where firmno=:firmno");
                // The returned text goes straight into the WHERE clause after the firm condition,
                // so it is part of the SQL and not a bound value.
                lccommandtext.Append(loldclasslibrary.Loginoperatorfilter("', '", "', '", 1, true));
                // The same :clientcode placeholder appears twice, and one parameter value fills
                // both only because binding is by name.
                lccommandtext.Append("  AND (  clientcode like :clientcode || '%' or desc1 like :clientcode || '%')");

                OracleDataAdapter loAdapter = new OracleDataAdapter(lccommandtext.ToString(), loldclasslibrary.gcConn);
                // Without name binding, ODP.NET binds parameters by position, so the order of the
                // Add calls would have to match the placeholders.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("firmno", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("clientcode", (object)tcClientcode ?? DBNull.Value);
                // The adapter stays reachable on the shared object after the call returns, and
                // Fill runs through that reference.
                loldclasslibrary.moDataadapter = loAdapter;




                int lifill = loldclasslibrary.moDataadapter.Fill(loDataTable);
                // On success gcErrormessage holds a count, such as "No. of Record 3", not an
                // error.
                loldclasslibrary.gcErrormessage = "No. of Record " + loDataTable.Rows.Count;
                return loDataTable;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;

                if (Regex.IsMatch(ex.StackTrace, @"\d") == true)
                {
                    if (Regex.Match(ex.StackTrace, @"\d").Index > 0)
                    {
                        Match loLineMatch = Regex.Match(ex.StackTrace, @":line (\d+)");
                        if (loLineMatch.Success)
                        {
                            int.TryParse(loLineMatch.Groups[1].Value, out lnLineno);
                        }
                    }
                }


                loldclasslibrary.gcErrormessage = "Error = " + ex.Message + System.Environment.NewLine + "Method Name - " + MethodBase.GetCurrentMethod().Name + " @Lineno " + lnLineno;

                // The connection is closed on every failure, so the shared object is left with a
                // closed connection.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // The log gets the stack trace, the built message, the firm, the user id joined
                // with the login IP, and the SQL text built so far.
                loldclasslibrary.WriteToErrorLog("Getting Possible Match Client ", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lccommandtext.ToString());




                return null;

            }
        }
       /// <summary>
       /// Returns the distinct branchcode values of afmast rows in the firm whose clientcode equals
       /// Clientcode exactly, with no prefix match.
       /// </summary>
       public DataTable getBranchCode(string Clientcode, Ldcommon.ldclasslibrary loldclasslibrary)

        {
            string lccommandstr;
            StringBuilder lccommandtext = new StringBuilder();

            DataSet lDataSet = new DataSet();
            DataTable loDataTable = new DataTable();
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Unable to Connect to Database = ";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please Run Application using 64 Oracle Client - Contact Support Team <br> Application can Run But Cannot Make Changes in Transactions";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }


            try
            {

                lccommandtext.Append("SELECT distinct  ");
                lccommandtext.Append("branchcode ");
                lccommandtext.Append(" FROM  ");
                lccommandtext.Append("afmast   ");
                lccommandtext.Append("where firmno=:firmno");
                // A null Clientcode is bound as DBNull, and an equality test against NULL matches
                // no rows.
                lccommandtext.Append("  AND clientcode=:clientcode ");
                lccommandtext.Append(loldclasslibrary.Loginoperatorfilter("', '", "', '", 1, true));
              
                OracleDataAdapter loAdapter = new OracleDataAdapter(lccommandtext.ToString(), loldclasslibrary.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                // These parameters are added in a different order from their placeholders, which
                // works only because BindByName is set on the line above.
                loAdapter.SelectCommand.Parameters.Add("clientcode", (object)Clientcode ?? DBNull.Value);
                loAdapter.SelectCommand.Parameters.Add("firmno", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loAdapter;

                int lifill = loldclasslibrary.moDataadapter.Fill(loDataTable);
                loldclasslibrary.gcErrormessage = "No. of Record " + loDataTable.Rows.Count;
                return loDataTable;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;

                if (Regex.IsMatch(ex.StackTrace, @"\d") == true)
                {
                    if (Regex.Match(ex.StackTrace, @"\d").Index > 0)
                    {
                        Match loLineMatch = Regex.Match(ex.StackTrace, @":line (\d+)");
                        if (loLineMatch.Success)
                        {
                            int.TryParse(loLineMatch.Groups[1].Value, out lnLineno);
                        }
                    }
                }


                loldclasslibrary.gcErrormessage = "Error = " + ex.Message + System.Environment.NewLine + "Method Name - " + MethodBase.GetCurrentMethod().Name + " @Lineno " + lnLineno;

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // The same log label as the client lookup is used here, so log entries from the
                // two methods are told apart by the SQL text and the method name in the message.
                loldclasslibrary.WriteToErrorLog("Getting Possible Match Client ", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lccommandtext.ToString());




                return null;

            }
        }

    }


}
