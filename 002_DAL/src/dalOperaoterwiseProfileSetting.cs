/*
 * Reads and saves a user's preferences of type 'ZB' in the Oracle PROFILESETTINGS table, always
 * keyed by the stored user's firm number and user name rather than by caller input. The
 * constructor keeps that user and prepares two routes to the database: an Enterprise Library
 * Database for the read, and the ldclasslibrary connection (gcConn) for the transactional write.
 * GetOperatorWiseProfileSetting returns the matching rows with the second character flag turned
 * into display text, while SaveOperatorWiseProfileSetting upserts one row from a model object
 * inside a transaction. Both methods log an option-history entry under code 673.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalOperaoterwiseProfileSetting
    {
        Database objLdDatabase;
        Model.modUser CurrUserObj;

        ldclasslibrary objLd = null;
        DbCommand dbCommand = null;
        public dalOperaoterwiseProfileSetting(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objLd = new ldclasslibrary();
            objLdDatabase = DBHelper.GetDatabase(CurrUserObj);
            // objLd is passed to DBConnection.Initconnection here, and
            // SaveOperatorWiseProfileSetting later begins its transaction on objLd.gcConn, so that
            // connection must be usable by then.
            string Result = DBConnection.Initconnection(CurrUserObj, objLd, "");
        }

        public DataTable GetOperatorWiseProfileSetting()
        {
            DataSet LDDataSet = null;
            try
            {

                StringBuilder popup = new StringBuilder();
                // The Database object is fetched again on each call instead of reusing the one
                // from the constructor.
                objLdDatabase = DBHelper.GetDatabase(CurrUserObj);
                // Pref_Csvalue2 equal to '1' becomes 'Checked'; any other value, including NULL,
                // becomes an empty string, ready for a checkbox-style display; rows come back in
                // s_No order.
                popup.Append(@"Select Pref_Name, Case When Pref_Csvalue2='1' Then 'Checked' Else '' End Pref_Csvalue2 From Profilesettings 
                                where FirmNo=:FirmNo and Usercode=:UserCode and pref_type in ('ZB') Order by s_No");
                DbCommand LDDatabaseCommand = objLdDatabase.GetSqlStringCommand(Convert.ToString(popup));
                objLdDatabase.AddInParameter(LDDatabaseCommand, "FirmNo", DbType.String, CurrUserObj.FirmNumber);
                objLdDatabase.AddInParameter(LDDatabaseCommand, "UserCode", DbType.String, CurrUserObj.UserName);
                LDDataSet = objLdDatabase.ExecuteDataSet(LDDatabaseCommand);

                string Formname = "Operator Wise Profile Setting";
                // The logged history entry records the SQL text together with the form name.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(popup), Formname, 673);
            }

            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();

                }

            }



            // Only the first table of the result is returned; if the query throws, the exception
            // leaves the method after the finally block runs.
            return LDDataSet.Tables[0];
        }



        public string SaveOperatorWiseProfileSetting(Model.ModOperatorWiseProfileSetting Param)
        {
            // Together with the entry at the top of the try block, each save writes two history
            // records under code 673.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("", "Operator Wise Profile Setting- Apply", 673);

            string Result = "";
            string SqlStmt = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleTransaction ora_Trans = null;
            // The transaction is begun before the try block, so a failure here is not followed by
            // a rollback.
            ora_Trans = objLd.gcConn.BeginTransaction();
            Oracle.ManagedDataAccess.Client.OracleCommand ora_Command = objLd.gcConn.CreateCommand();
            ora_Command.CommandType = CommandType.Text;
            ora_Command.Transaction = ora_Trans;
            // Binding by name is needed because the statement uses each placeholder twice, in the
            // UPDATE and INSERT branches, and in a different order than the parameters are added;
            // positional binding would pair values with the wrong columns.
            ora_Command.BindByName = true;
            try
            {
                string Formname = "OperatorWiseProfileSetting";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", Formname, 673);

                SqlStmt += " MERGE INTO PROFILESETTINGS A USING ";
                SqlStmt += " (SELECT :USERCODE USERCODE, :FIRMNO FIRMNO FROM DUAL) B ";
                // The single-row source from DUAL matches every 'ZB' row for this user and firm,
                // so all such rows are updated; if there are none, one new row is inserted with
                // PREF_TYPE 'ZB'.
                SqlStmt += " ON (A.USERCODE = B.USERCODE AND A.FIRMNO = B.FIRMNO AND A.PREF_TYPE = 'ZB') ";
                SqlStmt += " WHEN MATCHED THEN UPDATE SET ";
                SqlStmt += " A.PREF_CSVALUE1 = :CLIENTCODE, A.PREF_CSVALUE2 = :SETASDEFAULT, A.PREF_CSVALUE3 = :EXCHANGE, \n"
                + "  A.PREF_CSVALUE4 = :BOOKTYPE, A.PREF_CSVALUE5 = :SETTLEMENT, A.PREF_CSVALUE6 = :PRINTORDER, \n"
                + "  A.PREF_NNVALUE1 = :DECIMALPOINT, A.PREF_NNVALUE2 = :OUTSTANDINGPOSITION, A.PREF_NNVALUE3 = :RUNNINGBALANCE, \n"
                + "  A.PREF_NNVALUE4 = :MARKETRATE, A.PREF_NNVALUE5 = :ALLOWZOOMING, A.PREF_NNVALUE6 = :DOSFORMAT, \n"
                + "  A.PREF_NNVALUE7 = :FINANCIALSTATEMENT, A.PREF_NNVALUE8 = :XPTHEME, A.PREF_NNVALUE9 = :EMAILADDRESS, A.PREF_NNVALUE10 = :DOWNLOADDIRECTORY, \n"
                + "  A.PREF_SVALUE1 = :XBARCLOSE, A.PREF_SVALUE2 = :ESCCLOSE, A.PREF_NAME = :DISGRAP \n";
                // The INSERT column list is ordered differently from the UPDATE, so each column
                // must stay paired with its placeholder in the VALUES list below, for example
                // PREF_NNVALUE10 with :DOWNLOADDIRECTORY.
                SqlStmt += " WHEN NOT MATCHED THEN INSERT (FIRMNO, USERCODE, PREF_CSVALUE1, PREF_CSVALUE3, PREF_CSVALUE4, PREF_CSVALUE5, ";
                SqlStmt += "  PREF_CSVALUE2, PREF_CSVALUE6, PREF_NNVALUE1, PREF_NNVALUE2, PREF_NNVALUE3, PREF_NNVALUE10, PREF_NNVALUE4, ";
                SqlStmt += "  PREF_NNVALUE9, PREF_NNVALUE5, PREF_NNVALUE6, PREF_NNVALUE7, PREF_NNVALUE8, PREF_SVALUE1, PREF_SVALUE2, PREF_NAME, PREF_TYPE) ";
                SqlStmt += " VALUES (:FIRMNO, :USERCODE, :CLIENTCODE, :EXCHANGE, :BOOKTYPE, :SETTLEMENT, ";
                SqlStmt += "  :SETASDEFAULT, :PRINTORDER, :DECIMALPOINT, :OUTSTANDINGPOSITION, :RUNNINGBALANCE, :DOWNLOADDIRECTORY, :MARKETRATE, ";
                SqlStmt += "  :EMAILADDRESS, :ALLOWZOOMING, :DOSFORMAT, :FINANCIALSTATEMENT, :XPTHEME, :XBARCLOSE, :ESCCLOSE, :DISGRAP, 'ZB') ";

                // Each name is added only once even though the statement uses it in both branches.
                AddParameter(ora_Command, "USERCODE", CurrUserObj.UserName);
                AddParameter(ora_Command, "FIRMNO", CurrUserObj.FirmNumber);
                AddParameter(ora_Command, "CLIENTCODE", Param.ClientCode);
                AddParameter(ora_Command, "SETASDEFAULT", Param.SetAsDefault);
                AddParameter(ora_Command, "EXCHANGE", Param.Exchange);
                AddParameter(ora_Command, "BOOKTYPE", Param.BookType);
                AddParameter(ora_Command, "SETTLEMENT", Param.Settlement);
                AddParameter(ora_Command, "PRINTORDER", Param.PrintOrder);
                AddParameter(ora_Command, "DECIMALPOINT", Param.DecimalPoint);
                AddParameter(ora_Command, "OUTSTANDINGPOSITION", Param.OutstandingPosition);
                AddParameter(ora_Command, "RUNNINGBALANCE", Param.RunningBalance);
                AddParameter(ora_Command, "MARKETRATE", Param.MarketRate);
                AddParameter(ora_Command, "ALLOWZOOMING", Param.AllowZooming);
                AddParameter(ora_Command, "DOSFORMAT", Param.DosFormat);
                AddParameter(ora_Command, "FINANCIALSTATEMENT", Param.FinancialStatement);
                AddParameter(ora_Command, "XPTHEME", Param.XpTheme);
                AddParameter(ora_Command, "EMAILADDRESS", Param.cemailaddress);
                AddParameter(ora_Command, "DOWNLOADDIRECTORY", Param.cdownloaddirectory);
                AddParameter(ora_Command, "XBARCLOSE", Param.cXbarclose);
                AddParameter(ora_Command, "ESCCLOSE", Param.cEscclose);
                AddParameter(ora_Command, "DISGRAP", Param.cDisGrap);

                ora_Command.CommandText = SqlStmt;

                int rtn = ora_Command.ExecuteNonQuery();
                // The MERGE and the commit happen in the same transaction, so the change becomes
                // visible only after this line succeeds.
                ora_Trans.Commit();

                ora_Command.Dispose();
                ora_Command = null;

                Result = "Save record successfully";

            }
            catch (Exception ex)
            {
                // Any failure rolls back; an ORA-20101 error is rethrown as an exception whose
                // message is just "Y", so callers can detect that case, and any other error is
                // rethrown as a plain Exception carrying only the message.
                ora_Trans.Rollback();
                if (ex.Message.StartsWith("ORA-20101"))
                {
                    throw new System.Exception("Y");
                }

                throw new Exception(ex.Message);

            }
            return Result;
        }

        private static void AddParameter(OracleCommand command, string name, string value)
        {
            // Every value is bound as Varchar2, and a null string is sent as DBNull, so the column
            // is stored as NULL.
            command.Parameters.Add(name, OracleDbType.Varchar2).Value = (object)value ?? DBNull.Value;
        }
    }
}
