/*
 * Reads derivative position limits and writes edited limits back for the current user's firm. The
 * constructor resolves the Database and initialises a connection on objLib, which both methods
 * depend on. getderivposlimit writes history and delegates the query to a fresh ldclasslibrary,
 * passing objLib as the connection holder, then throws if objLib reports an error and calls
 * DBConnection.Kill on objLib. UpdatePositionLimit uses objLib.gcConn directly: it turns the input
 * list into parallel arrays and runs one array-bound UPDATE inside a transaction, returning
 * Information.OK or the error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using DAL;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ldclasslibrary = Ldcommon.ldclasslibrary;


namespace DAL
{
    public class dalPositionLimit : DalDispose
    {
        private Database _Database = null;
        private modUser _CurrUser = null;
        private ldclasslibrary objLib = null;
        /// <summary>
        /// Holds the last error text read from objLib in getderivposlimit.
        /// </summary>
        private string cErrorMsg = string.Empty;
        /// <summary>
        /// Result of the most recent UpdatePositionLimit call; as a field it keeps that value
        /// between calls.
        /// </summary>
        private string cRetVal = string.Empty;
        private DbCommand dbcmd = null;
        public dalPositionLimit(modUser vcurrUser)
        {
                objLib = new ldclasslibrary();
            _CurrUser = vcurrUser;
            _Database = DBHelper.GetDatabase(_CurrUser);
            string Initonnection = DBConnection.Initconnection(_CurrUser, objLib, "");
        }
        public DataTable getderivposlimit(string tcExchange, DateTime tdExpiry)
        {
            DataTable loDataTable = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary loclass = new Ldcommon.ldclasslibrary();
                // Builds the history path from the method name and the exchange; for exchange "X"
                // it is SolutionName followed by "~getderivposlimit~X".
                string tcProjectPath = loclass.SolutionName + "~getderivposlimit~" + tcExchange + "";
                new dalLDClassLibrary(_CurrUser).OptionHistory(ProjectSetup.ModuleName, tcProjectPath, 965,string.Empty, tcExchange,string.Empty,0, true, 1);
                // loclass runs the query, but objLib supplies the connection and receives any
                // error, which is why the check below reads objLib.gcErrormessage.
                loDataTable = loclass.getderivunderlyingposlimit(objLib , tcExchange, tdExpiry  );
                cErrorMsg = objLib.gcErrormessage;
                // Errors are thrown here, unlike UpdatePositionLimit, which returns them as text.
                if (ErrorHelper.HasError(cErrorMsg))  throw new Exception(cErrorMsg);  
            }
            finally
            {
                // Kill runs whether the query succeeds or the error check throws.
                DBConnection.Kill(objLib);
            }
            return loDataTable;
        }
        public string UpdatePositionLimit(List<ModPositionLimit > lstPosLmt, DateTime   tdTrndate )
        {
            // The command is created before the try block, so a failure here propagates instead of
            // being returned as a message.
            OracleCommand cmd = objLib.gcConn.CreateCommand();
            OracleTransaction odatrans = null;
            try
            {
                List<string> lslocexchange = new List<string>();
                List<string> lslocsymbol = new List<string>();
                List<double> ldlocScriptLmt = new List<double>();
                List<double> ldlocClientLmt = new List<double>();
                List<double> ldlocTMmeberLmt = new List<double>();
                // BindByName is set later, so each parameter name must match its :name placeholder
                // in the SQL text.
                OracleParameter lsBinScriptLmt = new OracleParameter("lsBinScriptLmt", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter lsBinClientLmt = new OracleParameter("lsBinClientLmt", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter lsBinTMmeberLmt = new OracleParameter("lsBinTMmeberLmt", OracleDbType.Double, ParameterDirection.Input);
                OracleParameter lsBinnscrip_cd = new OracleParameter("lsBinnscrip_cd", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lsBinexchange = new OracleParameter("lsBinexchange", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lsBinFirmNo = new OracleParameter("lsBinFirmNo", OracleDbType.Varchar2, ParameterDirection.Input);
                string lcProjectPath = ldclasslibrary.SolutionName + "UpdatePositionLimit";
                new dalLDClassLibrary(_CurrUser).OptionHistory(ProjectSetup.ModuleName, lcProjectPath, 965, Cursor, "", "", 0, true, 1);

                // Each item adds one value to all five lists at the same index, so element i of
                // every bound array belongs to the same item. For two items, ArrayBindCount is 2
                // and the statement runs once for each index.
                for (int aSetVal = 0; aSetVal <= lstPosLmt.Count - 1; aSetVal++)
                {
                    lslocexchange.Add(lstPosLmt[aSetVal].cExchange);
                    lslocsymbol.Add(lstPosLmt[aSetVal].cSymbol);
                    // The limits are cast to double because the three limit parameters are typed
                    // OracleDbType.Double.
                    ldlocScriptLmt.Add((double)lstPosLmt[aSetVal].nScripLimit);
                    ldlocClientLmt.Add((double)lstPosLmt[aSetVal].nClientLimit);
                    ldlocTMmeberLmt.Add((double)lstPosLmt[aSetVal].nTMmeberLimit);
                }
                cmd.CommandText = "UPDATE poslmt_lim";
                cmd.CommandText += " SET CAPITAL_MKT_LIM = :lsBinScriptLmt";
                cmd.CommandText += ",HO_LIM = :lsBinClientLmt";
                cmd.CommandText += ",TRM_LIM =:lsBinTMmeberLmt";
                // SCRIP_CD is matched against each item's cSymbol, and EXC_SYMBOL below is matched
                // against its cExchange.
                cmd.CommandText += " WHERE SCRIP_CD =:lsBinnscrip_cd AND FIRM_NO =:lsBinFirmNo";
                cmd.CommandText += " AND EXC_SYMBOL = :lsBinexchange";
                cmd.CommandText += " AND REC_TYP='D'";
                cmd.CommandText += " AND INSTRUMENT_TYP ='+&TRIM(G.DERIVATIVE)+'";
                // With name binding, this repeated :lsBinFirmNo placeholder and the earlier one
                // both read the same single parameter.
                cmd.CommandText += " AND FIRM_NO =:lsBinFirmNo";
                // The four-digit year of tdTrndate is written into the text as a literal, so every
                // array row is limited to the same year.
                cmd.CommandText = cmd.CommandText + " AND YR_CD = '" + tdTrndate.ToString("yyyy") + "'";
                cmd.CommandType = CommandType.Text;
                // The transaction starts only after the text is built, so all array rows commit or
                // roll back together.
                odatrans = objLib.gcConn.BeginTransaction();
                cmd.Transaction = odatrans;

                cmd.BindByName = true;
                cmd.ArrayBindCount = lslocexchange.Count();
                // Clearing first ensures the command holds only these six parameters.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(lsBinScriptLmt).Value = ldlocScriptLmt.ToArray();
                cmd.Parameters.Add(lsBinClientLmt).Value = ldlocClientLmt.ToArray();
                cmd.Parameters.Add(lsBinTMmeberLmt).Value = ldlocTMmeberLmt.ToArray();
                cmd.Parameters.Add(lsBinnscrip_cd).Value = lslocsymbol.ToArray();
                cmd.Parameters.Add(lsBinexchange).Value = lslocexchange.ToArray();
                // Array binding needs one value per row, so the firm number from
                // objLib.gcFirmnumber is repeated once for each list item.
                cmd.Parameters.Add(lsBinFirmNo).Value = Enumerable.Repeat(objLib.gcFirmnumber, lslocexchange.Count).ToArray();
                cmd.ExecuteNonQuery();

                odatrans.Commit();
                cRetVal = Information.OK;
            }
            catch (Exception fle)
            {
                cRetVal = fle.Message;
                // odatrans is still null if the failure happened before BeginTransaction, for
                // example in OptionHistory, so a rollback is attempted only once a transaction
                // exists.
                if ((odatrans != null)) odatrans.Rollback();
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
            }
            return cRetVal;
        }
    }
}
