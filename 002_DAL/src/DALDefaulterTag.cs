/*
 * Records a menu-history entry for the Defaulter Tag module, then either loads the client
 * defaulter list for a trade date or stamps the sent date on chosen defaulter rows. Both methods
 * depend on the connection and error state that the constructor sets up in _ld. The read goes
 * through an external routine that reports failure in _ld.gcErrormessage. The update runs one
 * array-bound Oracle statement on _ld.gcConn and passes _ld to DBConnection.Kill afterwards.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace DAL
{
   public partial class DALDefaulterTag
   {
       private Database _db;
       /// <summary>
       /// Last error text, copied from _ld.gcErrormessage after the defaulter read.
       /// </summary>
       private string _err;
       private Ldcommon.ldclasslibrary _ld = null;

       private modUser _CurrentUser = null;

        public DALDefaulterTag(modUser currUser)
        {
            _ld = new Ldcommon.ldclasslibrary();
            _CurrentUser = currUser;
            _db = DBHelper.GetDatabase(_CurrentUser);
            string _conn = DBConnection.Initconnection(_CurrentUser, _ld, "");
        }

       /// <summary>
       /// The external routine reports failure through _ld.gcErrormessage instead of throwing, so
       /// the message is checked after the call and turned into an exception.
       /// </summary>
       public DataTable getClientdefaulter(DateTime dtTrDate)
       {
           int iModId = 2385; // this is module Id Defaulter Tag
           string _Activity = "Defaulter Tag Freeze";
           dalLDClassLibrary _User = new dalLDClassLibrary(_CurrentUser);
           _User.OptionHistory("MENU", _Activity, iModId, "VIEW", "", "", 0, true);

           DataTable dtdefaulter = new DataTable();
           dalvezo.rel _ldrel = new dalvezo.rel();
           dtdefaulter = _ldrel.getClientdefaulter(_ld, dtTrDate);

           _err = _ld.gcErrormessage;
           if (ErrorHelper.HasError(_err))
               throw new Exception(_err);
           return dtdefaulter;          
       }

       public string updateDefTag(List<string> lstDefaulter)
       {
           OracleCommand _cmd = _ld.gcConn.CreateCommand();
           string strQuery = string.Empty;
           List<string> lstClient = new List<string>();
           List<string> lstFirmno = new List<string>();
           List<string> lstFinYr = new List<string>();
           try
           {
               int iModId = 2385; // this is module Id Defaulter Tag
               string _Activity = "Defaulter Tag Send";
               dalLDClassLibrary _User = new dalLDClassLibrary(_CurrentUser);
               _User.OptionHistory("MENU", _Activity, iModId, "VIEW", "", "", 0, true);

               OracleParameter pClient = new OracleParameter(":pClient", OracleDbType.Varchar2, 10);
               OracleParameter pFirm = new OracleParameter(":pFirmno", OracleDbType.Varchar2, 10);
               OracleParameter pFinYear = new OracleParameter(":pFinYr", OracleDbType.Varchar2, 10);
               // Builds three parallel lists of equal length, one entry per client, in which the
               // firm and year repeat the current user's values. Only the first four characters of
               // FinancialYear are bound, and a value shorter than four characters makes Substring
               // throw.
               foreach (string client in lstDefaulter)
               {
                   lstClient.Add(client);
                   lstFirmno.Add(_CurrentUser.FirmNumber);
                   lstFinYr.Add(_CurrentUser.FinancialYear.Substring(0, 4));

               }
               strQuery = "UPDATE lddefaultermaster set dsent = sysdate where firmno = :pFirmno and client = :pClient and finyear = :pFinYr";


               _cmd.CommandText = strQuery;
               _cmd.CommandType = CommandType.Text;
               // Parameters are matched by name because they are added in a different order from
               // their placeholders in the SQL.
               _cmd.BindByName = true;
               // With array binding, the single UPDATE runs once per array element, so three
               // clients give arrays of three and three row updates in one call. Convert.ToInt16
               // throws OverflowException for more than 32767 clients, which lands in the catch
               // block.
               _cmd.ArrayBindCount = Convert.ToInt16(lstClient.Count());
               pFirm.Value = lstFirmno.ToArray();
               pFinYear.Value = lstFinYr.ToArray();
               pClient.Value = lstClient.ToArray();

               _cmd.Parameters.Clear();
               _cmd.Parameters.Add(pFirm);
               _cmd.Parameters.Add(pFinYear);
               _cmd.Parameters.Add(pClient);

               _cmd.ExecuteNonQuery();
           }
           catch (Exception ex)
           {
               string Err = string.Empty;
               // The rethrown exception carries the message that ErrorHelper.HasError returns in
               // Err.
               if (ErrorHelper.HasError(ex.Message, out Err))
                   throw new Exception(Err);
               
           }
           finally
           {
               DBConnection.Kill(_ld);
           }
           return "SUCCESS";
       }


    }
}
