/*
 * Reads client data for one firm through an Oracle connection held on a shared
 * Ldcommon.ldclasslibrary object, which supplies the connection, firm number and user id and
 * receives the adapter and a status or error message. Each method requires an open connection and
 * a 64-bit process on a 64-bit OS, then builds SQL in a StringBuilder, fills a DataTable through a
 * name-bound OracleDataAdapter and returns it. An empty result or an exception yields null, with
 * the reason left in gcErrormessage; an empty result also closes the shared connection.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
  public class clsClientInformation
  {
      /// <summary>
      /// Returns party, address, state, country and per-product ledger balances for one client
      /// code, optionally narrowed by firm and branch, or null with gcErrormessage explaining why.
      /// </summary>
      public DataTable getbillingdetails(string tcClientCode, string tcbranchcode, Ldcommon.ldclasslibrary loldclasslibrary)
      {
          // A connection that is not open is left as it is; only the message is set.
          if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
          {
              loldclasslibrary.gcErrormessage = "Unable to get Database connection";
              return null;
          }
          // A 32-bit process on a 64-bit OS is refused before any query runs, and unlike the first
          // check this one also closes an open connection.
          if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
          {
              loldclasslibrary.gcErrormessage = "Reconfigure/Create a 64-Bit Application Pool and application,Please verify step 13. Refer Reconfiguring and Creating 64-Bit Application section in Installation Document.";
              if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                  loldclasslibrary.gcConn.Close();
              return null;
          }
          string loBcode;
          System.Text.StringBuilder lcSqlStatement;
          DataSet loDataSet;
          DataTable loDataTable;
          Int32 i;
          loBcode = string.Empty;
          lcSqlStatement = new System.Text.StringBuilder();
          loDataSet = new DataSet();

          loDataTable = new DataTable();
          try
          {


              lcSqlStatement.Append("SELECT a.chsmancode, a.cbranchcd, b.ccptycode, b.ccptyname, b.ccontact, b.cmobnum, ");
              lcSqlStatement.Append("b.cemail,b.caddr1,b.caddr2,b.caddr3,b.ccity,c.cname as cstate,d.cname as ccountry,b.cpanno, ");
              // Each scalar subquery nets credits minus debits in glaccountbook for the row's
              // client and one cprdcode, e.g. credits 500 and debits 200 give 300; coalesce turns
              // a client with no entries for that code into 0 rather than null.
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='0'  and ccptycode=b.ccptycode ) as ntrdbal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='1'  and ccptycode=b.ccptycode) as nnsebal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='2' and ccptycode=b.ccptycode ) as nbsebal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='3' and ccptycode=b.ccptycode   ) as nncdexbal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='50'  and ccptycode=b.ccptycode   ) as recharge, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='51'  and ccptycode=b.ccptycode   ) as paytm, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='61'  and ccptycode=b.ccptycode   ) as sms, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='60'  and ccptycode=b.ccptycode   ) as email, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='5'  and ccptycode=b.ccptycode   ) as nmclbal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='4' and ccptycode=b.ccptycode   ) as nmcxbal, ");
              lcSqlStatement.Append("(select coalesce(sum(nbocramt)-sum(nbodbamt),0) as nactbal from dbo.glaccountbook where cprdcode='16'  and ccptycode=b.ccptycode  ) as mfbal ");
              // The WHERE clause joins party to its firm/branch row and maps state and country
              // codes to name tables, so a party whose state or country code has no match is
              // dropped.
              lcSqlStatement.Append(" from credco a , credparty b ,  ");
              // A null firm number matches every firm and a null or '-' branch code matches every
              // branch; the client code has no such escape, so a null client code returns no rows.
              lcSqlStatement.Append("  glstate c ,  gencountry d where a.chsmancode=b.chsmancode and a.cbranchcd=b.cbranchcd and (a.chsmancode=:firmnumber or :firmnumber is null)  and b.ccptycode= :clientcode and (a.cbranchcd=:branchcode or :branchcode is null  or :branchcode='-') and b.cstatecode=c.ccode and b.ccountrycd=d.ccountrycd  order by b.ccptyname ");

              OracleDataAdapter loDataadapter = new OracleDataAdapter(lcSqlStatement.ToString(), loldclasslibrary.gcConn);
              // Binding by name lets one firmnumber and one branchcode parameter fill every place
              // each name appears; positional binding, the ODP.NET default, would expect one
              // parameter per placeholder in order.
              loDataadapter.SelectCommand.BindByName = true;
              // Nulls are sent as DBNull so the 'is null' tests in the SQL can see them.
              loDataadapter.SelectCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
              loDataadapter.SelectCommand.Parameters.Add("clientcode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
              loDataadapter.SelectCommand.Parameters.Add("branchcode", OracleDbType.Varchar2).Value = (object)tcbranchcode ?? DBNull.Value;
              // The adapter is left on the shared object and stays reachable there after this
              // method returns.
              loldclasslibrary.moDataadapter = loDataadapter;

              Int32 ncount = loldclasslibrary.moDataadapter.Fill(loDataTable);
              loDataSet.Tables.Add(loDataTable);
              // No rows is treated like failure: the shared connection is closed and null
              // returned, so callers must read gcErrormessage to tell it from an error and reopen
              // the connection before the next call.
              if (loDataTable.Rows.Count == 0)
              {
                  if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                      loldclasslibrary.gcConn.Close();
                  loldclasslibrary.gcErrormessage = "No Records Found";
                  return null;
              }

              // On success the message carries a count, e.g. 'No of records returned : 3', and the
              // connection stays open.
              loldclasslibrary.gcErrormessage = "No of records returned : " + loDataTable.Rows.Count.ToString();
              return loDataTable;
          }
          catch (Exception ex)
          {
              i = 0;
              if(System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+") && System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
              {
                  i = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
              }
              loldclasslibrary.gcErrormessage = "Exception Details are as under. \r\n" + ex.Message + System.Environment.NewLine + "CALLING METHOD :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " AT LINE NUMBER : " + i;

              // The log receives the method name, raw stack trace, composed message, firm, user
              // and the SQL text that was being run.
              loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlStatement.ToString());
              return null;
          }
      }


      /// <summary>
      /// Returns the exchange settings row for one internal code under the current firm, with the
      /// same connection checks, null-on-empty and error handling as getbillingdetails.
      /// </summary>
      public DataTable getremissierexchdetails(string tcClientCode, string tcbranchcode, string cInternalCode,Ldcommon.ldclasslibrary loldclasslibrary)
      {
          if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
          {
              loldclasslibrary.gcErrormessage = "Unable to get Database connection";
              return null;
          }
          if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)
          {
              loldclasslibrary.gcErrormessage = "Reconfigure/Create a 64-Bit Application Pool and application,Please verify step 13. Refer Reconfiguring and Creating 64-Bit Application section in Installation Document.";
              if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                  loldclasslibrary.gcConn.Close();
              return null;
          }
          string loBcode;
          System.Text.StringBuilder lcSqlStatement;
          DataSet loDataSet;
          DataTable loDataTable;
          Int32 i;
          loBcode = string.Empty;
          lcSqlStatement = new System.Text.StringBuilder();
          loDataSet = new DataSet();




          loDataTable = new DataTable();
          try
          {



              lcSqlStatement.Append(" SELECT nminrem, namcmcenal,nexportexp,nmcxenal,cautoxchval,ccredcashlimit,ccredsirid FROM credexchcompanies"); 
              // Both filters are plain equalities, so unlike the billing query a null internal
              // code or firm number matches no rows and the method returns null with 'No Records
              // Found'.
              lcSqlStatement.Append(" Where cintcode=:internalcode and chsmancode=:firmnumber ");


              OracleDataAdapter loDataadapter = new OracleDataAdapter(lcSqlStatement.ToString(), loldclasslibrary.gcConn);
              loDataadapter.SelectCommand.BindByName = true;
              loDataadapter.SelectCommand.Parameters.Add("internalcode", OracleDbType.Varchar2).Value = (object)cInternalCode ?? DBNull.Value;
              loDataadapter.SelectCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
              loldclasslibrary.moDataadapter = loDataadapter;

              Int32 ncount = loldclasslibrary.moDataadapter.Fill(loDataTable);
              loDataSet.Tables.Add(loDataTable);
              // As in getbillingdetails, no rows closes the shared connection, so the next call on
              // the same object fails the open-connection check until it is reopened.
              if (loDataTable.Rows.Count == 0)
              {
                  if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                      loldclasslibrary.gcConn.Close();
                  loldclasslibrary.gcErrormessage = "No Records Found";
                  return null;
              }

              loldclasslibrary.gcErrormessage = "No of records returned : " + loDataTable.Rows.Count.ToString();
              return loDataTable;
          }
          catch (Exception ex)
          {
              i = 0;
              if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+") && System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
              {

                  i = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
              }
              loldclasslibrary.gcErrormessage = "Exception Details are as under. \r\n" + ex.Message + System.Environment.NewLine + "CALLING METHOD :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " AT LINE NUMBER : " + i;

              loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlStatement.ToString());
              return null;
          }
      }

 
  }
}
