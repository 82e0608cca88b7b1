/*
 * Reads and saves one operator's profile settings for the current user and firm. The constructor
 * resolves a Database for reads and opens the connection held in objclasslibrary, which the save
 * uses for its transaction, so an instance must be built before either method runs.
 * GetOperatorWiseProfileSetting formats a query and returns its first result table.
 * SaveOperatorWiseProfileSetting builds a single call statement from the model's fields and
 * commits it in a transaction. Both write an option-history entry with level 673, and every
 * embedded value passes through SqlText.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalOperaoterwiseProfileSetting : DalDispose
    {
        Database dbObj;
        Ldcommon.ldclasslibrary objclasslibrary = null;
        System.Data.Common.DbCommand dbCmd = null;



        /// <summary>
        /// CurrUserObj is assigned first because GetDatabase and Initconnection both read it;
        /// Initconnection prepares the gcConn connection that the save later begins its transaction
        /// on.
        /// </summary>
        public dalOperaoterwiseProfileSetting(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objclasslibrary = new Ldcommon.ldclasslibrary();

            dbObj = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, objclasslibrary, "");
        }
        private Model.modUser CurrUserObj { get; set; }

        public DataTable GetOperatorWiseProfileSetting()
        {
            DataSet dsData = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                dbObj = DBHelper.GetDatabase(CurrUserObj);

                // The firm number fills the first placeholder and the user name the second, both
                // with single quotes doubled.
                sbQuery.Append(string.Format(Queries.PROC_NEW_GET_OPERATOR_WISE_PROFILE_SETTING, SqlText(CurrUserObj.FirmNumber), SqlText(CurrUserObj.UserName)));

                System.Data.Common.DbCommand dbCmd = dbObj.GetSqlStringCommand(Convert.ToString(sbQuery));
                dsData = dbObj.ExecuteDataSet(dbCmd);
                var funOptHistory = new dalLDClassLibrary(CurrUserObj);
                var vsQuery = Queries.PROC_NEW_GET_OPERATOR_WISE_PROFILE_SETTING;
                // The history entry is written only after the query succeeds; if ExecuteDataSet
                // throws, nothing is logged.
                funOptHistory.OptionHistory("Operaotr Wise Profile Setting ", vsQuery, 673);
            }
            finally
            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }
            // Only the first table of the result set is returned; any further tables are dropped.
            return dsData.Tables[0];
        }

        public string SaveOperatorWiseProfileSetting(ModOperatorWiseProfileSetting Param)
        {
            var objdbutil = new dalLDClassLibrary(CurrUserObj);
            // This start entry is logged before the transaction opens, so it is recorded even when
            // the save later fails.
            objdbutil.OptionHistory("Save Operator Wise Profile Setting", "Start Save Operator Wise Profile Setting", 673);

            string measurestatus = "operateprofilesaveok";
            string vsQuery = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction dbTran = null;
            // The transaction begins outside the try block, so a failure here propagates without
            // any rollback.
            dbTran = objclasslibrary.gcConn.BeginTransaction();
            Oracle.ManagedDataAccess.Client.OracleCommand dbCmd = objclasslibrary.gcConn.CreateCommand();
            dbCmd.CommandType = CommandType.Text;
            dbCmd.Transaction = dbTran;
            dbCmd.BindByName = true;
            try
            {
                var strSave = "Procedure Save profileSetting";
                var strMod = "Save Operator Wise Profile Setting";
                var intLevel = 673;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strMod, strSave, intLevel);

                // Argument order is user name, firm number, client code, then the display and
                // output options; this order must match the procedure's parameter list. Every
                // value is embedded as a quoted literal.
                vsQuery = vsQuery + "call GenDbProdLd.Proc_Op_Proflsetting( ";
                vsQuery = vsQuery + "'" + SqlText(CurrUserObj.UserName) + "','" + SqlText(CurrUserObj.FirmNumber) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.ClientCode) + "','" + SqlText(Param.SetAsDefault) + "','" + SqlText(Param.Exchange) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.BookType) + "','" + SqlText(Param.Settlement) + "','" + SqlText(Param.PrintOrder) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.DecimalPoint) + "','" + SqlText(Param.OutstandingPosition) + "','" + SqlText(Param.RunningBalance) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.MarketRate) + "','" + SqlText(Param.AllowZooming) + "','" + SqlText(Param.DosFormat) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.FinancialStatement) + "','" + SqlText(Param.XpTheme) + "','" + SqlText(Param.cemailaddress) + "','" + SqlText(Param.cdownloaddirectory) + "',";
                vsQuery = vsQuery + "'" + SqlText(Param.cXbarclose) + "','" + SqlText(Param.cEscclose) + "','" + SqlText(Param.cDisGrap) + "','" + SqlText(Param.cGenPdfloc) + "') ";
                vsQuery = vsQuery + "ON DUPLICATE KEY UPDATE ";
                vsQuery = vsQuery + "firmno = '" + SqlText(CurrUserObj.FirmNumber) + "',userName = '" + SqlText(CurrUserObj.UserName) + "', ";
                vsQuery = vsQuery + "clientcode = '" + SqlText(Param.ClientCode) + "', exchange= '" + SqlText(Param.Exchange) + "', ";
                vsQuery = vsQuery + "booktype = '" + SqlText(Param.BookType) + "', settlement = '" + SqlText(Param.Settlement) + "', setasdefault = '" + SqlText(Param.SetAsDefault) + "',";
                vsQuery = vsQuery + "printorder = '" + SqlText(Param.PrintOrder) + "', decimalpoint = '" + SqlText(Param.DecimalPoint) + "', ";
                vsQuery = vsQuery + "outstandingposition = '" + SqlText(Param.OutstandingPosition) + "', runningbalance = '" + SqlText(Param.RunningBalance) + "', ";
                vsQuery = vsQuery + "cdownloaddirectory = '" + SqlText(Param.cdownloaddirectory) + "', ";
                vsQuery = vsQuery + "marketrate = '" + SqlText(Param.MarketRate) + "', cemailaddress = '" + SqlText(Param.cemailaddress) + "', ";
                vsQuery = vsQuery + "allowzooming = '" + SqlText(Param.AllowZooming) + "', dosformat = '" + SqlText(Param.DosFormat) + "', ";
                vsQuery = vsQuery + "financialstatement= '" + SqlText(Param.FinancialStatement) + "', xptheme = '" + SqlText(Param.XpTheme) + "', ";
                vsQuery = vsQuery + "cXbarclose = '" + SqlText(Param.cXbarclose) + "', cEscclose = '" + SqlText(Param.cEscclose) + "', ";
                vsQuery = vsQuery + "cdisgrap = '" + SqlText(Param.cDisGrap) + "', cGenPdfloc  = '" + SqlText(Param.cGenPdfloc) + "' ";

                dbCmd.CommandText = vsQuery;
                dbCmd.ExecuteNonQuery();


                // The commit runs only after ExecuteNonQuery succeeds; the command is disposed
                // only on this success path.
                dbTran.Commit();
                dbCmd.Dispose();
                dbCmd = null;
                measurestatus = "operateprofilesaveok";
            }

            catch (Exception ex)
            {
                // Any failure rolls back the whole save. A message starting with ORA-00001,
                // Oracle's unique-constraint error, becomes the message key
                // errornotsaveduniquefounddata; every other failure is rethrown as a plain
                // Exception that carries only the original message.
                dbTran.Rollback();
                if (ex.Message.StartsWith("ORA-00001"))
                {
                    throw new Exception("errornotsaveduniquefounddata");
                }

                throw new Exception(ex.Message);
            }



            // A successful save always returns operateprofilesaveok; failures surface as
            // exceptions rather than as another status.
            return measurestatus;
        }

        /// <summary>
        /// Converts any value to text and doubles each single quote so it stays inside a quoted
        /// literal, for example O'Neil becomes O''Neil. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

    }




}
