/*
 * Reads and writes analyst master and analyst-scrip records in Oracle for the current user's firm
 * and financial year. The constructor ties each instance to one user: it opens an Enterprise
 * Library Database from DBHelper and a separate ODP.NET connection held in clsLD. The two Get
 * methods build SELECT text by concatenation, with quotes doubled by fncSqlStr, and run it through
 * database with two cursor parameters to return a DataSet. SetAnalystMaster calls stored
 * procedures through the same database, while SetScripAnalyst runs MERGE or DELETE text on
 * clsLD.gcConn inside an OracleTransaction. Every public method first records an entry through
 * dalLDClassLibrary.OptionHistory.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

/// <summary>
/// Has function which deals with Analyst Master Data
/// </summary>
namespace DAL
{
    public partial class dalAnalystMaster
    { 
        /// <summary>
        /// Enterprise Library handle for the current user, used by GetAnalystMaster,
        /// SetAnalystMaster and GetScripAnalystMaster but not by SetScripAnalyst.
        /// </summary>
        Database database;

        /// <summary>
        /// Backing field of the private CurrUserObj property; every query here reads FirmNumber or
        /// FinancialYear from it.
        /// </summary>
        Model.modUser objCurrUser;

        /// <summary>
        /// Holds the ODP.NET connection gcConn on which SetScripAnalyst runs its transaction;
        /// created in the constructor and filled by DBConnection.Initconnection.
        /// </summary>
        Ldcommon.ldclasslibrary clsLD = null;
        /// <summary>
        /// Constructor for dalAnalystMaster class
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalAnalystMaster(Model.modUser vCurrUserObj)
        {
            // Set before the two calls below because both DBHelper.GetDatabase and
            // DBConnection.Initconnection are given CurrUserObj.
            CurrUserObj = vCurrUserObj;
            clsLD = new Ldcommon.ldclasslibrary();

            database = DBHelper.GetDatabase(CurrUserObj);

            // The connection opened here into clsLD is the one SetScripAnalyst reuses while it is
            // still open.
            string lcErrMsg = DBConnection.Initconnection(CurrUserObj, clsLD, "");

        }

        Model.modUser CurrUserObj 
        { 
            get { return objCurrUser;} 
            set { objCurrUser = value;} 
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a SQL string literal
        /// </summary>
        private static string fncSqlStr(string tcValue)
        {
            // A null value stays null, and "O'Brien" becomes "O''Brien", so the quote cannot end
            // the SQL literal it is placed in.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }


        /// <summary>
        /// To get analyst master records
        /// </summary>
        /// <param name="vRecordnumber">record to fetch, null for the list</param>
        /// <param name="AllRecords">true to get the record count</param>
        /// <param name="Count">record count</param>
        /// <returns>ds</returns>
        public DataSet GetAnalystMaster(int? vRecordnumber,bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string strSQL=String.Empty;
            // The out parameter is assigned 0 and left so; when AllRecords is true the count is
            // read from the rows of the returned DataSet instead.
            Count = 0;
            try
            {
                string optionhistdesc = "Analyst Master View";
                dalLDClassLibrary lobjdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The 1750 passed here is the same number SetAnalystMaster passes, so views and
                // saves of this master are logged under one entry.
                lobjdalLDClassLibrary.OptionHistory("ObjectCode", optionhistdesc, 1750, "", "", "", 0, true);

                if (AllRecords)
                {
                     // The schema name is IBG_ plus the first four characters of FinancialYear, so
                     // a year value starting "ABCD" reads IBG_ABCD.ldanalystmaster; a value
                     // shorter than four characters throws ArgumentOutOfRangeException. A null
                     // FirmNumber is concatenated as an empty literal ''.
                     strSQL = "SELECT Count(*) Cnt From IBG_" + CurrUserObj.FinancialYear.Substring(0, 4) + ".ldanalystmaster A Where (cFirmno1 is null or cFirmno1 = '" + fncSqlStr(CurrUserObj.FirmNumber) + "')";
                    strSQL += " Union ALL ";
                    // The second half of the UNION ALL always reads the fixed IBG_VALDARIO schema,
                    // so the result gives one count row per schema rather than a single total.
                    strSQL += " SELECT Count(*) Cnt From IBG_VALDARIO.ldanalystmaster B Where 1 = 1 ";
                    // This WHERE belongs only to the second SELECT of the UNION ALL. The first
                    // SELECT carries its own firm filter.
                    strSQL = strSQL + " And (cFirmno1 is null or cFirmno1 = '" + fncSqlStr(CurrUserObj.FirmNumber) + "') ";
                    // The count query and a second query on Dual are handed together to
                    // DBHelper.QueryCreator, whose result replaces strSQL.
                    string[] vCountQryArr = { strSQL, "Select Count(*) CNT From Dual Where Dummy <> '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" };
                    strSQL = DBHelper.QueryCreator(vCountQryArr);
                }
                else
                {
                    // When vRecordnumber has a value, it narrows the first SELECT by
                    // mClosingdate1; the second SELECT gets the same filter further down.
                    strSQL = "SELECT ROWNUM SRNO,A.* From IBG_" + CurrUserObj.FinancialYear.Substring(0, 4) + ".ldanalystmaster A Where (cFirmno1 is null or cFirmno1 = '" + fncSqlStr(CurrUserObj.FirmNumber) + "')" + (vRecordnumber.HasValue ? " AND mClosingdate1 = " + vRecordnumber : "");
                    strSQL += " Union ALL ";
                    // ROWNUM is numbered separately inside each SELECT of the UNION, so SRNO
                    // starts again at 1 for the IBG_VALDARIO rows.
                    strSQL += " SELECT ROWNUM SRNO,B.* From IBG_VALDARIO.ldanalystmaster B Where 1 = 1 ";
                    if (!vRecordnumber.HasValue)  
                    {
                        strSQL = strSQL + " And (cFirmno1 is null or cFirmno1 = '" + fncSqlStr(CurrUserObj.FirmNumber) + "') ";
                        if (!AllRecords)
                        {
                            // An ORDER BY placed after a UNION ALL sorts the combined result, here
                            // by its first column SRNO.
                            strSQL += " Order by 1 ";
                        }

                        // Only the list case goes through DBHelper.QueryCreator; the single-record
                        // case sends its UNION ALL text unchanged.
                        string[] vQryArry = { strSQL, "SELECT ROWNUM SRNO,A.* From Dual A Where Rownum = 0 And A.Dummy <> '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" };
                        strSQL = DBHelper.QueryCreator(vQryArry);
                    }
                    else
                    {
                        // The first SELECT carries the same firm and record filters; these bind
                        // only to the second SELECT.
                        strSQL = strSQL + " And (cFirmno1 is null or cFirmno1 = '" + fncSqlStr(CurrUserObj.FirmNumber) + "')";

                        // The int is written as a plain number, so vRecordnumber 5 adds " AND
                        // mClosingdate1 = 5".
                        strSQL = strSQL + " AND mClosingdate1 = " + vRecordnumber;
                    }

                }

                // The SQL is complete before the command is built, and the cursor parameters are
                // added to that command afterwards.
                cmd = database.GetSqlStringCommand(strSQL);

                DBHelper.AddCursor(ref cmd, "Cur");
                DBHelper.AddCursor(ref cmd, "CurSrNo");

                // No catch here: a database error reaches the caller after the finally block
                // disposes the command.
                ds = database.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }


        /// <summary>
        /// To Save in Analystmaster
        /// </summary>
        /// <param name="vAnalystParam">Analyst Master model class object</param>
        /// <param name="UserAction">action to perform</param>
        public string SetAnalystMaster(Model.getAnalystMaster vAnalystParam, string UserAction)
        {
            string outparamvalue = null;
            DbCommand cmd = null;

            string optionhistdesc;
            string lcuniqcode;
            int lnSrNo;

            try
            {
                optionhistdesc = "AnalystCode:" + vAnalystParam.CCODE + " Operation : " + UserAction;
                lcuniqcode = "ObjectCode";
                lnSrNo = 1750;
                dalLDClassLibrary lobjdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                lobjdalLDClassLibrary.OptionHistory(lcuniqcode, optionhistdesc, lnSrNo, "", "", "", 0, true);

                // Add and Copy share the save procedure; cMode tells it which was asked for.
                if (UserAction == dbConst.cActionAdd || UserAction == dbConst.cActionCopy)
                {               
                    cmd = database.GetStoredProcCommand("IBG_VALDARIO.ldsp_setanalystmaster");

                    database.AddInParameter(cmd, "cfirmnumber", DbType.String, vAnalystParam.CFIRMNUMBER);
                    database.AddInParameter(cmd, "cfinancialyear", DbType.String, vAnalystParam.CFINANCIALYEAR);
                    database.AddInParameter(cmd, "ccode", DbType.String, vAnalystParam.CCODE);
                    database.AddInParameter(cmd, "cname", DbType.String, vAnalystParam.CNAME);
                    database.AddInParameter(cmd, "caddress1", DbType.String, vAnalystParam.CADDRESS1);
                    database.AddInParameter(cmd, "caddress2", DbType.String, vAnalystParam.CADDRESS2);
                    database.AddInParameter(cmd, "caddress3", DbType.String, vAnalystParam.CADDRESS3);
                    database.AddInParameter(cmd, "ccity", DbType.String, vAnalystParam.CCITY);
                    database.AddInParameter(cmd, "npincode", DbType.String, vAnalystParam.NPINCODE);
                    database.AddInParameter(cmd, "cstate", DbType.String, vAnalystParam.CSTATE);
                    database.AddInParameter(cmd, "ccountry", DbType.String, vAnalystParam.CCOUNTRY);
                    // cMode is only the first character of UserAction, so two action names
                    // starting with the same letter would send the same mode.
                    database.AddInParameter(cmd, "cMode", DbType.String, UserAction.Substring(0,1));
                }
                else if(UserAction == dbConst.cActionDelete)
                {
                    // Delete identifies the record by firm, financial year and code alone; the
                    // other model fields are not sent.
                    cmd = database.GetStoredProcCommand("IBG_VALDARIO.ldsp_delanalystmaster");

                    database.AddInParameter(cmd, "cfirmnumber", DbType.String, vAnalystParam.CFIRMNUMBER);
                    database.AddInParameter(cmd, "cfinancialyear", DbType.String, vAnalystParam.CFINANCIALYEAR);
                    database.AddInParameter(cmd, "ccode", DbType.String, vAnalystParam.CCODE);
                }

                // The success text below is set only after this call returns without an exception.
                database.ExecuteNonQuery(cmd);

                outparamvalue = "Analyst Master " + UserAction + " Sucessfully ! ";
            }
            catch (Exception ex)
            {
                // Every failure in the try block, including a null vAnalystParam, comes back as
                // the message text rather than as an exception, so callers must inspect the
                // returned string.
                outparamvalue = ex.Message;
            }           
            finally
            {
                if (cmd != null)
                    cmd.Dispose();

            }

            return outparamvalue;
        }

        /// <summary>
        /// To get analyst scrip master records
        /// </summary>
        /// <param name="vRecordnumber">record to fetch, null for the list</param>
        /// <param name="AllRecords">true to get the record count</param>
        /// <param name="Count">record count</param>
        /// <returns>ds</returns>
        public DataSet GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string strSQL=String.Empty;
            Count = 0;
            try
            {
                string optionhistdesc = "Analyst Scrip Master View";
                dalLDClassLibrary lobjdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The 2783 passed here is also used by SetScripAnalyst, tying the scrip view and
                // save together.
                lobjdalLDClassLibrary.OptionHistory("ObjectCode", optionhistdesc, 2783, "", "", "", 0, true);

                if (AllRecords)
                {              
                    // A view row is counted only if its exchange, segment and scrip appear in
                    // IBG_VALDARIO.ldsecuritymaster for this firm or with no firm, and its analyst
                    // code appears in ldanalystmaster.
                    strSQL = "SELECT Count(*) Cnt From IBG_" + CurrUserObj.FinancialYear.Substring(0, 4) + ".ldvw_scripanalystmaster A";
                    strSQL += " WHERE exists( ";
                    strSQL += " select 1 from ";
                    strSQL += " (select distinct cFirmNo, cExchange, cSegment, cScripcode from IBG_VALDARIO.ldsecuritymaster) B ";
                    strSQL += " where A.cExchange = B.cExchange ";
                    strSQL += " AND A.cSegment = B.cSegment AND A.cScripCode = B.cScripCode ";
                    strSQL = strSQL + " AND (B.cFirmNo is null or B.cFirmNo = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'";
                    strSQL += " )) AND exists ( select 1 from ";
                    // This subquery matches on cAnalystCode alone; its cFirmNo column is selected
                    // but not filtered.
                    strSQL += " (select distinct cFirmNo, cAnalystCode from IBG_VALDARIO.ldanalystmaster) C where A.cAnalystCode = C.cAnalystCode ";
                    strSQL += " ) ";
                    string[] vCountQryArr = { strSQL, "Select 1 CNT From Dual Where Dummy = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" };
                    strSQL = DBHelper.QueryCreator(vCountQryArr);
                }
                else
                {
                    strSQL = "SELECT ROWNUM SRNO,A.* From IBG_" + CurrUserObj.FinancialYear.Substring(0, 4) + ".ldvw_scripanalystmaster A ";
                    strSQL += " Where exists( select 1 from ";
                    strSQL += " (select distinct cFirmNo, cExchange, cSegment, cScripcode from IBG_VALDARIO.ldsecuritymaster) B";
                    strSQL += " where A.cExchange = B.cExchange AND A.cSegment = B.cSegment ";
                    if (!vRecordnumber.HasValue)  
                    {
                        strSQL += " AND A.cScripCode = B.cScripCode ";
                        strSQL = strSQL + " AND (B.cFirmNo is null or B.cFirmNo = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'";
                        strSQL += " )) AND exists ( select 1 from ";
                        strSQL += " (select distinct cFirmNo, cAnalystCode from IBG_VALDARIO.ldanalystmaster) C where A.cAnalystCode = C.cAnalystCode ";
                        // The DUAL row is an extra list entry with SRNO -1 and 'ALL' in the text
                        // columns. A UNION ALL needs the same number of columns in a compatible
                        // order, so this literal list must follow any change to the view's columns
                        // behind A.*.
                        strSQL += " ) Union ALL Select -1 SRNO, -1 CREATEDBY_ID, '' CREATEDT, 'ALL' CEXCHANGE, 'ALL' CSEGMENT, " + 
                            " 'ALL' CSCRIPCODE, 'ALL' CANALYSTCODE, '' CEXPDATE, 0 NOPTIONTYPE, 0 NSTRIKEPRICE, 'ALL' COPTBUYSELL, '' CFINANCIALYEAR, " +
                            " 'ALL' CFIRMNUMBER, 0 NSTOPLOSS, 0 NTARGETPRICE, 0 NCALLTYPE, '' DSTARTTIME, '' DENDTIME, 'ALL' CANALYSTNAME " +
                            " From DUAL ";

                        if (!AllRecords)
                        {
                            // Sorting by SRNO ascending puts the -1 'ALL' row first, ahead of rows
                            // numbered from 1.
                            strSQL += " Order by 1 ";
                        }

                        string[] vQryArry = { strSQL, "SELECT ROWNUM SRNO,A.* From Dual A Where Rownum = 0 And A.Dummy <> '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" };
                        strSQL = DBHelper.QueryCreator(vQryArry);
                    }
                    else
                    {
                        // The single-record case uses the same exists tests as the list, without
                        // the 'ALL' row, the ORDER BY or QueryCreator.
                        strSQL += " AND A.cScripCode = B.cScripCode ";
                        strSQL = strSQL + " AND (B.cFirmNo is null or B.cFirmNo = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'";
                        strSQL += " )) AND exists ( select 1 from ";
                        strSQL += " (select distinct cFirmNo, cAnalystCode from IBG_VALDARIO.ldanalystmaster) C where A.cAnalystCode = C.cAnalystCode ";
                        // vRecordnumber is appended as a plain number against dSTARTTIME.
                        strSQL = strSQL + " ) AND dSTARTTIME = " + vRecordnumber;
                    }      

                }

                cmd = database.GetSqlStringCommand(strSQL);

                DBHelper.AddCursor(ref cmd, "Cur");
                DBHelper.AddCursor(ref cmd, "CurSrNo");

                ds = database.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// To Save in Analyst Scrip Master
        /// </summary>
        public string SetScripAnalyst(string tcOptionType, string tcAnalystcode, string tcScripcode,
            string tcCalltype, string tcBuysell, double tnStoploss, double tnTargetprice, 
            DateTime tdStarttime, DateTime tdEndttime)
        {
            string lcQry, lcQry1;

            // The log text says Equity for cExchCM, Future for cExchFO and Option for any other
            // value, including cExchDel.
            string optionhistdesc = "Analyst Scrip Save " + (tcOptionType == dbConst.cExchCM ? "Equity" : (tcOptionType == dbConst.cExchFO ? "Future" : "Option"));
            dalLDClassLibrary lobjdalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
            lobjdalLDClassLibrary.OptionHistory("ObjectCode", optionhistdesc, 2783, "", "", "", 0, true);

            // If tcOptionType matches none of the branches below, nothing is changed, the empty
            // transaction is committed and this default text is returned.
            string outparamvalue = "Saved Successfully !";
            OracleTransaction tran = null;
            // Reopens clsLD when the connection is missing or not open, as it can be after
            // DBConnection.Kill has run at the end of an earlier call on this instance.
            if (clsLD.gcConn == null || clsLD.gcConn.State != ConnectionState.Open)
                DBConnection.Initconnection(CurrUserObj, clsLD, "");
            try
            {
                lcQry = string.Empty;
                // The transaction uses clsLD.gcConn rather than database, so it depends on the
                // connection that clsLD was given through DBConnection.Initconnection in the
                // constructor, or again above when that connection is no longer open.
                tran = clsLD.gcConn.BeginTransaction(); //Transaction Starts..
                OracleCommand Command = clsLD.gcConn.CreateCommand();
                Command.Transaction = tran;
                // BindByName makes ODP.NET match parameters by name, not by position; the
                // statements here embed their values in the text.
                Command.BindByName = true;


                Command.CommandType = System.Data.CommandType.Text;

                int lnCount;
                // Equity and future saves share the MERGE below; only equity first checks for an
                // existing row.
                if (tcOptionType == dbConst.cExchCM || tcOptionType == dbConst.cExchFO)
                {
                    if (tcOptionType == dbConst.cExchCM)
                    {
                        lcQry = string.Empty;
                        lcQry1 = lcQry;
                        lcQry = lcQry1 + "SELECT Count(*) From IBG_VALDARIO.ldanalystscripmaster ";
                        lcQry = lcQry + " WHERE cFirmNo = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" +
                            " AND cAnalystCode ='" + fncSqlStr(tcAnalystcode) + "'" +
                            " AND cScripCode ='" + fncSqlStr(tcScripcode) + "'";
                        Command.CommandText = lcQry;
                        lnCount = 0;
                        // ExecuteScalar returns the COUNT(*) value, which Convert.ToInt32 turns
                        // into an int.
                        lnCount = Convert.ToInt32(Command.ExecuteScalar());
                        if (lnCount > 0)
                        {
                            outparamvalue = "Analyst Scrip Already Added !";
                            // Leaves through the finally block, so DBConnection.Kill still runs on
                            // this path.
                            return outparamvalue;
                        }
                    }                    

                    lcQry = string.Empty;
                    // The MERGE is keyed on firm, analyst and scrip: a matching row has its call
                    // type, side, stop loss, target and times replaced, otherwise a new row is
                    // inserted. For equity the check above has already returned when a row exists,
                    // so the insert branch is the one normally taken.
                    lcQry += "MERGE INTO IBG_VALDARIO.ldanalystscripmaster A USING ( ";
                    lcQry = lcQry + " SELECT '" + fncSqlStr(CurrUserObj.FirmNumber) + "' cFirmNo ";
                    lcQry = lcQry + " ,'" + fncSqlStr(tcAnalystcode) + "' cAnalystCode ";
                    lcQry = lcQry + " ,'" + fncSqlStr(tcScripcode) + "' cScripCode ";
                    lcQry += " FROM DUAL) B ";
                    lcQry += " ON (A.cFirmNo = B.cFirmNo AND A.cAnalystCode = B.cAnalystCode AND A.cScripCode = B.cScripCode) ";
                    lcQry += " WHEN MATCHED THEN ";
                    lcQry += " UPDATE SET ";
                    lcQry = lcQry + " nCallType = '" + fncSqlStr(tcCalltype) + "', ";
                    lcQry = lcQry + " cOptBuysell = '" + fncSqlStr(tcBuysell) + "', ";
                    lcQry = lcQry + " nStoploss = " + tnStoploss + ",";
                    lcQry = lcQry + " nTargetprice = " + tnTargetprice + ",";
                    // The .NET format "dd/MM/yyyy HH:mm:ss" and the Oracle mask 'DD/MM/YYYY
                    // HH24:MI:SS' must stay paired; a time such as 14:05:09 is read back through
                    // HH24:MI:SS.
                    lcQry = lcQry + " dStarttime = TO_DATE('" + tdStarttime.ToString("dd/MM/yyyy HH:mm:ss") + "','DD/MM/YYYY HH24:MI:SS'), ";
                    lcQry = lcQry + " dEndTime = TO_DATE('" + tdEndttime.ToString("dd/MM/yyyy HH:mm:ss") + "','DD/MM/YYYY HH24:MI:SS') ";
                    lcQry += " WHEN NOT MATCHED THEN ";
                    lcQry += " INSERT ( ";
                    lcQry += " cFirmNo, cAnalystCode, cScripCode, nCallType, cOptBuysell, nStoploss, nTargetprice, dStarttime, dEndTime ";
                    lcQry += " ) VALUES ( ";
                    lcQry = lcQry + "'" + fncSqlStr(CurrUserObj.FirmNumber) + "','" + fncSqlStr(tcAnalystcode) + "','" + fncSqlStr(tcScripcode) +
                        "','" + fncSqlStr(tcCalltype) + "','" + fncSqlStr(tcBuysell) + "'," + tnStoploss + ", " + tnTargetprice +
                        ", TO_DATE('" + tdStarttime.ToString("dd/MM/yyyy HH:mm:ss") + "','DD/MM/YYYY HH24:MI:SS'), TO_DATE('" +
                        tdEndttime.ToString("dd/MM/yyyy HH:mm:ss") + "','DD/MM/YYYY HH24:MI:SS') )";
                    Command.CommandText = lcQry;
                    int liRowAffected = Command.ExecuteNonQuery();
                    outparamvalue = "Analyst Scrip Saved !";
                }
                else if (tcOptionType == dbConst.cExchDel)
                {
                    lcQry = string.Empty;
                    lcQry = lcQry + "DELETE FROM IBG_VALDARIO.ldanalystscripmaster  ";
                    // The delete trims both codes, while the MERGE above uses them as given, so a
                    // code saved with surrounding spaces is not matched here.
                    lcQry = lcQry + " WHERE cFirmNo = '" + fncSqlStr(CurrUserObj.FirmNumber) + "'" +
                            " AND cAnalystCode ='" + fncSqlStr(tcAnalystcode.Trim()) + "'" +
                            " AND cScripCode ='" + fncSqlStr(tcScripcode.Trim())  + "'";
                    Command.CommandText = lcQry;
                    // ArrayBindCount is set to 1, so the statement runs once.
                    Command.ArrayBindCount = Convert.ToInt32(1);                      
                    
                    Command.ExecuteNonQuery();
                    outparamvalue = "Analyst Scrip Saved !";
                }

                // Only a successful save or delete reaches this commit; the command is then
                // disposed and the references cleared.
                tran.Commit();
                Command.Dispose();
                Command = null;
                tran = null;
            }
            catch (Exception ex)
            {
                // The rollback undoes whatever this transaction ran before the failure.
                tran.Rollback();
                outparamvalue = "Saving Data : " + ex.Message; ;
                // A message starting with "Invalid Scrip Code" is replaced by the fixed text
                // "Invalid Scrip Code !"; any other error is rethrown as a new Exception with the
                // same message, so callers get neither the original exception type nor its stack
                // trace.
                if (ex.Message.StartsWith("Invalid Scrip Code"))
                {
                    throw new Exception("Invalid Scrip Code !");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
                
            }
            finally
            {
                // Runs after every path, including the early duplicate return and the rethrows
                // above.
                DBConnection.Kill(clsLD);
            }

            return outparamvalue;

        }
    }
}
