/*
 * Handles notes-prefix data for the firm of the user held by the class, which derives from
 * DalDispose. The constructor stores the user, resolves its database and initialises the
 * connection with a new library instance. GetNotesPrefix and getNotesDOSDetails each build a
 * script that drops and recreates TEMP_NOTEPREFIX with eight columns and inserts a row holding
 * only the firm number, with empty strings for the other columns. GetNotesPrefix then sends that
 * script with a SELECT of the firm's rows through DBHelper.QueryCreator and binds the cursors
 * CUR_BUS and CUR_ERR, while getNotesDOSDetails binds CUR_BUS only. SetNotesPrefix logs and runs
 * PROC_INSERTBILLPREFIXES for the actions A, E and D, returning null on success or the exception
 * message.
 */
using System;
using System.Data;
using System.Data.Common;
using Model;
using Ldcommon;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalNotesPrefixMaster : DalDispose
    {
        #region constructors
        public dalNotesPrefixMaster(Model.modUser vCurrUserObj)
        {
            // The user must be set before GetDatabase, which is resolved from it.
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);

            ldclasslibrary1 = new Ldcommon.ldclasslibrary();
            String vInittStr = DBConnection.Initconnection(CurrUserObj, ldclasslibrary1);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Set once in the constructor; every method runs its command against it.
        /// </summary>
        private Database database;
        public Model.modUser CurrUserObj { get; set; }
        #endregion

        private Ldcommon.ldclasslibrary ldclasslibrary1 = null;

        #region public methods
        public DataSet GetNotesPrefix(int? RecordNum, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            Count = 0;
            string qryString = string.Empty;
            try
            {
                // DROP TABLE IF EXISTS lets the script run repeatedly, since each call replaces
                // the previous TEMP_NOTEPREFIX.
                qryString = $"DROP TABLE IF EXISTS TEMP_NOTEPREFIX;";
                qryString += $"CREATE TABLE TEMP_NOTEPREFIX (FIRMNO VARCHAR2(10)," +
                    $"EXCHANGE  VARCHAR2(5),BOOKTYPE VARCHAR2(5)," +
                    $"GROUPCODE VARCHAR2(5), SETTLENO NUMBER(7)," +
                    $"BILLPREFIX VARCHAR2(5), DELIVERYPREFIX VARCHAR2(5)," +
                    $"CONTRACTPREFIX VARCHAR2(5) );";
                // The branches differ only in the row limit on the INSERT: none for AllRecords,
                // ROWNUM<=1 when RecordNum is missing, and ROWNUM<=RecordNum otherwise.
                if (AllRecords)
                {
                    qryString += $"INSERT INTO TEMP_NOTEPREFIX " +
                                $"select {CurrUserObj.FirmNumber}, '','','','','','','' FROM DUAL;";
                    qryString = DBHelper.QueryCreator(new[]{ qryString,
                        $"SELECT * FROM TEMP_NOTEPREFIX WHERE FIRMNO = {CurrUserObj.FirmNumber}" });
                }
                else
                {
                    if (!RecordNum.HasValue)
                    {
                        qryString += $"INSERT INTO TEMP_NOTEPREFIX " +
                                    $"select {CurrUserObj.FirmNumber}, '','','','','','','' FROM DUAL";
                        // AllRecords is already false in this branch, so the ROWNUM limit is
                        // always added.
                        if (!AllRecords)
                        {
                            qryString += " WHERE ROWNUM<=" + 1.ToString();
                        }
                        // The semicolon is added after the optional WHERE so the limit stays
                        // inside the INSERT statement.
                        qryString += ";";
                        qryString = DBHelper.QueryCreator(new[]{ qryString,
                        $"SELECT * FROM TEMP_NOTEPREFIX WHERE FIRMNO = {CurrUserObj.FirmNumber}" });
                    }
                    else
                    {
                        qryString += $"INSERT INTO TEMP_NOTEPREFIX " +
                                $"select {CurrUserObj.FirmNumber}, '','','','','','','' FROM DUAL WHERE ROWNUM<=" + RecordNum.ToString() + ";";
                        qryString = DBHelper.QueryCreator(new[]{ qryString,
                        $"SELECT * FROM TEMP_NOTEPREFIX WHERE FIRMNO = {CurrUserObj.FirmNumber}" });
                    }

                }
                cmd = database.GetSqlStringCommand(qryString);        
                // Two named cursors are registered on the command before it runs.
                DBHelper.AddCursor(ref cmd, "CUR_BUS");
                DBHelper.AddCursor(ref cmd, "CUR_ERR");

                ds = database.ExecuteDataSet(cmd);

            }
            finally
            {
                // No catch is present, so failures reach the caller as exceptions after disposal.
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }
        #endregion
        public string SetNotesPrefix(string exchange,string booktype,string groupcode,int settlement,string billprefix,string contprefix,string deliprefix,string UserAction)
        {
            string vReturnValue = null;
            string strQry = string.Empty;
            DbCommand cmd = null;
            DataSet ds = new DataSet();
            try
            {
                try
                {
                    if (UserAction=="A" || UserAction=="E" || UserAction== "D")
                    {
                        // The label only shapes the log text: A gives INSERT, E gives UPDATE and D
                        // gives DELETE, so E logs "PROC_INSERTBILLPREFIXES UPDATE BEGIN".
                        var UserActLabel = UserAction == "A" ? "INSERT" : UserAction == "E" ? "UPDATE" : "DELETE";
                        var tp21 = "PROC_INSERTBILLPREFIXES " + UserActLabel + " BEGIN";
                        // Logged under "ADDON_DLL" with the value 62.
                        new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("ADDON_DLL", tp21, 62);
   
                        // UserAction is already one character in this branch, so the action code
                        // sent equals UserAction.
                        var tActionLable = UserAction.Substring(0, 1);

                        cmd = database.GetStoredProcCommand("PROC_INSERTBILLPREFIXES");
                       
                        database.AddInParameter(cmd, "ITFIRM", DbType.String, CurrUserObj.FirmNumber);
                        database.AddInParameter(cmd, "ITUSERFINYEAR", DbType.String, CurrUserObj.FinancialYear);
                        database.AddInParameter(cmd, "ICACTION", DbType.String, tActionLable);
						database.AddInParameter(cmd, "IEEXCHANGE", DbType.String, exchange);
					    database.AddInParameter(cmd, "IEBOOKTYPE", DbType.String, booktype);
                        database.AddInParameter(cmd, "IEGROUPCODE", DbType.String, groupcode);
                        // Settlement is the only value bound as Int32; all other values are
                        // strings.
                        database.AddInParameter(cmd, "IESETTLNO", DbType.Int32, settlement);
                        
                        database.AddInParameter(cmd, "IEBILLPREFIX", DbType.String, billprefix);
                        database.AddInParameter(cmd, "IEDELIPREFIX", DbType.String, deliprefix);
                        database.AddInParameter(cmd, "IECONTPREFIX", DbType.String, contprefix);

                     

                    }

                    // The execution sits outside the action branch, while cmd is created only
                    // inside it.
                    database.ExecuteNonQuery(cmd);

            }
            catch (Exception ex)
                {
                    // vReturnValue remains null on success, so callers treat any non-null result
                    // as the failure message.
                    vReturnValue = ex.Message;
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return vReturnValue;
        }

        public DataSet getNotesDOSDetails()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string qryString = string.Empty;
            try
            {
                // Builds the same TEMP_NOTEPREFIX table as GetNotesPrefix, so both methods replace
                // it.
                qryString = $"DROP TABLE IF EXISTS TEMP_NOTEPREFIX;";
                qryString += $"CREATE TABLE TEMP_NOTEPREFIX (FIRMNO VARCHAR2(10)," +
                    $"EXCHANGE  VARCHAR2(5),BOOKTYPE VARCHAR2(5)," +
                    $"GROUPCODE VARCHAR2(5), SETTLENO NUMBER(7)," +
                    $"BILLPREFIX VARCHAR2(5), DELIVERYPREFIX VARCHAR2(5)," +
                    $"CONTRACTPREFIX VARCHAR2(5) );";
              
                // This INSERT has no ROWNUM limit and no QueryCreator step, and only CUR_BUS is
                // bound.
                qryString += $"INSERT INTO TEMP_NOTEPREFIX " +
                    $"select {CurrUserObj.FirmNumber}, '','','','','','','' FROM DUAL;";
                cmd = database.GetSqlStringCommand(qryString);
                DBHelper.AddCursor(ref cmd, "CUR_BUS");

                ds = database.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }
    }
}
