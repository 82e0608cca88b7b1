/*
 * Provides data access for manual transaction entry by wrapping calls to an ldclasslibrary
 * instance and by running two SQL queries through the Enterprise Library Database. The constructor
 * creates one library object, keeps the user settings, gets the Database for those settings and
 * initialises a connection on the library. Both library-backed methods read the library's
 * gcErrormessage after the call and throw it when ErrorHelper reports an error. They also pass the
 * shared library to DBConnection.Kill in finally, whether the call succeeded or threw. Both SQL
 * queries limit rows to branches linked to the user's FirmNumber in vw_branch_users.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using DAL;

namespace DAL
{
    public class DALManualTransEntryMTC
    {
        #region Private variables
        /// <summary>
        /// Overwritten after each library call, so it holds only the message from the most recent
        /// call.
        /// </summary>
        private string lcErrormessage;
        private Database mdaInstance;
        private ldclasslibrary myldclasslib = null;
        private modUser muSetting = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Descriptioni: Constructor to set database instance connection and module setting details.
        /// </summary>
        /// <param name="currUser">Current User Settings</param>
        public DALManualTransEntryMTC(modUser currUser)
        {
            myldclasslib = new ldclasslibrary();
            muSetting = currUser;
            mdaInstance = DBHelper.GetDatabase(muSetting);
            // Initconnection receives the same library instance that the later methods use and
            // then pass to Kill.
            string lcDefaultDb = DBConnection.Initconnection(currUser, myldclasslib, "");
        }
        #endregion

        public DataTable CompanyForExchange_Booktype(string tcExchangecode,string tcBooktypecode,int tnFullstkcode ,string tcDbfalias,int tnIndexorder,int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            DataTable myDt = new DataTable();
            try
            {
                myDt = myldclasslib.CompanyForExchange_Booktype(tcExchangecode,tcBooktypecode,tnFullstkcode,tcDbfalias,tnIndexorder,tnDatasessionid, tcMainstring, tnAngleselection);
                lcErrormessage = myldclasslib.gcErrormessage;

                // A library error is checked before the row count, so its text wins over "No
                // records found".
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                // A null or empty table is treated as a failure, not returned to the caller.
                if (myDt == null || myDt.Rows.Count <= 0)
                    throw new Exception("No records found");

                return myDt;
            }
            catch (Exception ex)
            {
                // Callers receive a new Exception that carries only the message text. The original
                // exception type and stack are not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(myldclasslib);
            }
        }

        /// <summary>
        /// Has no catch block, so exceptions from Tradeupload or from the error check reach the
        /// caller unchanged. On success it returns one of two fixed strings.
        /// </summary>
        public string SaveManualTransEntry(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcTradesxmlfile, string tcOperation, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, int tnConvertqty, string tcMembercode, bool tlClienttoclient, string tcClearoperation)
        {
            try
            {
            contract.exchangecontract conex = new contract.exchangecontract();
            Boolean lreturn = conex.Tradeupload(myldclasslib, tcExchangecode, tcBooktypecode, tnSettlement, tcTradesxmlfile, tcOperation, tdTransactiondate, tcFilepath, tcBooktype, tnConvertqty, tcMembercode, tlClienttoclient, tcClearoperation);

            lcErrormessage = myldclasslib.gcErrormessage;

            // A reported library error throws even when Tradeupload returned true.
            if (ErrorHelper.HasError(lcErrormessage))
            {
                throw new Exception(lcErrormessage);
            }

            if (lreturn)
            {
                return "Save process done successfully";
            }
            else
            {
                return "Save process not happen";
            }
            }
            finally
            {
                DBConnection.Kill(myldclasslib);
            }
        }

        public DataSet getCommodity()
        {
            DataSet loDs = new DataSet();
            DbCommand loCommand = null;
            String lcSql = String.Empty;
            try
            {
                lcSql = "select distinct commoditycode from dealopen";
                // The user value is passed through SqlQuote before it is placed inside the quoted
                // literal.
                lcSql = lcSql + " where branchcode in (select branchcode from vw_branch_users where userid = '" + SqlQuote(muSetting.FirmNumber) + "')";
                string lcQuery;
                // Only this query is rewritten by QueryCreator before the command is built.
                // getExchangeParam uses its SQL as written.
                lcQuery = DBHelper.QueryCreator(lcSql);
                loCommand = mdaInstance.GetSqlStringCommand(lcQuery.ToString());
                // Both query methods pass the command to AddCursor with the same fixed name before
                // executing it.
                DBHelper.AddCursor(ref loCommand, "CURSOR_NAME");
                loDs = mdaInstance.ExecuteDataSet(loCommand);
            }
            finally
            {
                // Runs even when execution throws. The exception still propagates, so the return
                // below is reached only on success.
                if (loCommand != null)
                    loCommand.Dispose();
            }
            return loDs;
        }

        public DataSet getExchangeParam()
        {
            DataSet loDs = new DataSet();
            DbCommand loCommand = null;
            String lcSql = String.Empty;
            try
            {
                // The columns are returned under the aliases ptecode, pbtccode and pxontype.
                lcSql = "Select growcode ptecode,decorticated pbtccode,decorticatedgrade pxontype from processdeal";
                lcSql = lcSql + " where vouchercode in (select vouchercode from srp_deal_voucher where srpcode = '7300112')";
                lcSql = lcSql + "and branchcode in (select branchcode from vw_branch_users where userid = '" + SqlQuote(muSetting.FirmNumber) + "')";
                loCommand = mdaInstance.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loCommand, "CURSOR_NAME");
                loDs = mdaInstance.ExecuteDataSet(loCommand);
            }
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            }
            return loDs;
        }

        private static string SqlQuote(object value)
        {
            // Null becomes an empty string. Any other value is converted with ToString, and each
            // single quote is doubled, so a'b becomes a''b.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
