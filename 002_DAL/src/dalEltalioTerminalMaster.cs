/*
 * Data access for a terminal mapping screen. It reads mapping rows for the current user's firm,
 * joined to client and product names, and it also reads the firm's client list and two company
 * parameters. Mappings are written either through stored procedures or through plain SQL inside an
 * Oracle transaction. Reads and stored procedures go through the Enterprise Library Database from
 * DBHelper.GetDatabase, while EltalioTermMappingUpdate uses objLdCommon.gcConn. Every SQL text
 * filters on CurrUserObj.FirmNumber, embedded as a quoted literal after SqlText, and both write
 * methods record an option-history entry through dalLDClassLibrary.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Model;

namespace DAL
{
    public partial class dalEltalioTerminalMaster
    {
        /// <summary>
        /// Database picked by DBHelper for the current user; every method except
        /// EltalioTermMappingUpdate builds and runs its commands on it.
        /// </summary>
        private Database cpDBConfig;
        private modUser cModUser;
        /// <summary>
        /// Carries the connection (gcConn) that EltalioTermMappingUpdate opens its transaction on;
        /// that method hands it to DBConnection.Kill when it finishes.
        /// </summary>
        ldclasslibrary objLdCommon = null;
        /// <summary>
        /// This also prepares objLdCommon, whose gcConn carries the transaction in
        /// EltalioTermMappingUpdate.
        /// </summary>
        public dalEltalioTerminalMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objLdCommon = new ldclasslibrary();
            // CurrUserObj must already be assigned here, because GetDatabase reads it through the
            // property.
            this.cpDBConfig = DBHelper.GetDatabase(CurrUserObj);
            string result = DBConnection.Initconnection(CurrUserObj, objLdCommon, "");
        }
        public modUser CurrUserObj
        {
            get
            {
                return this.cModUser;
            }
            set
            {
                this.cModUser = value;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil and stays inside the
            // surrounding quotes; null comes back as null, and concatenating null in C# adds
            // nothing between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Method to get DataSet for ELTALIO Terminal Load based on option type
        /// </summary>
        /// <param name="RecordNum"></param>
        /// <param name="AllRecords"></param>
        /// <param name="tcOptionType"></param>
        /// <param name="Count"></param>
        /// <returns>DataSet</returns>
        public DataSet GetdalELTALIOTerminalLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int Count)
        {
            DataSet oDS = new DataSet();
            DbCommand cmdCommand = null;
            Count = 0;
            string optionValue = "ELTALIO Terminal Load";
            var dalClient = new dalLDClassLibrary(CurrUserObj);
            // History is logged before the query runs, so an entry is written even when the load
            // fails. It uses the same option name and ID as GetELTALIOTerminalOprdal.
            var  result = dalClient.OptionHistory("CTCLTERM", optionValue, 49, "0", "", "", 0, true);
            string sqlCommand = string.Empty;
            try
            {
                
                // A blank or whitespace option type builds the display query, and "Export" builds
                // a variant that also returns CTCLID and names GL_CLIENT and GB_EXCHANGE_PRODUCT
                // without a schema; only these two values build any SQL text.
                if (string.IsNullOrWhiteSpace(tcOptionType)  == true )
                {
                    sqlCommand = "select CTCLMAP.FIRM_NO FIRM_NO,CTCLMAP.EXCHANGE||CTCLMAP.TERMINAL CTCLTERMINALID,CTCLMAP.EXCHANGE EXCHANGE,";

                    sqlCommand = sqlCommand + " CTCLMAP.TERMINAL TERMINAL,CTCLMAP.CTCLPANNUM ClientCode,CLTDETAILS.AC_NAME2 ClientName,";

                    sqlCommand = sqlCommand + " CTCLMAP.CTCLREPLACECODE ReplaceCode,CTCLMAP.PROD_CODE ProductCode,";

                    sqlCommand = sqlCommand + " PRODUCTCD.PROD_NAME ProductName from LD_ELTALIO_TERM_MAP CTCLMAP, LD_ELTALIO_PAN CTCLPAN,"
                        + " gxboauth.GL_CLIENT CLTDETAILS,gxboorbs.GB_EXCHANGE_PRODUCT PRODUCTCD";

                    // (+) makes LD_ELTALIO_PAN the optional side of an Oracle outer join, but the
                    // STATUS = '1' test on that table has no (+), so a row is returned only when a
                    // matching PAN row has status 1; nvl sends a null client code to account
                    // '000'.
                    sqlCommand = sqlCommand + " WHERE CTCLMAP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'"
                        + " and CTCLMAP.CTCLPANNUM = CTCLPAN.CTCLPAN(+) and CLTDETAILS.AC_CODE = nvl(CTCLMAP.ctclpannum,'000')"
                        + " and CTCLPAN.STATUS = '1' and CTCLMAP.PROD_CODE = PRODUCTCD.PROD_CODE";
                }
                else if (tcOptionType == "Export")  
                {
                    sqlCommand = "select CTCLMAP.FIRM_NO FIRM_NO,";
                    sqlCommand = sqlCommand + " CTCLMAP.CTCLID CTCLID,";
                    sqlCommand = sqlCommand + " CTCLMAP.EXCHANGE||CTCLMAP.TERMINAL CTCLTERMINALID,";
                    sqlCommand = sqlCommand + " CTCLMAP.EXCHANGE EXCHANGE,CTCLMAP.TERMINAL TERMINAL,CTCLMAP.CTCLPANNUM ClientCode,CLTDETAILS.AC_NAME2 ClientName,";
                    sqlCommand = sqlCommand + " CTCLMAP.CTCLREPLACECODE ReplaceCode,CTCLMAP.PROD_CODE ProductCode,PRODUCTCD.PROD_NAME ProductName";
                    sqlCommand = sqlCommand + " from LD_ELTALIO_TERM_MAP CTCLMAP,LD_ELTALIO_PAN CTCLPAN,GL_CLIENT CLTDETAILS,GB_EXCHANGE_PRODUCT PRODUCTCD";
                    sqlCommand = sqlCommand + " WHERE CTCLMAP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'"
                        + " and CTCLMAP.CTCLPANNUM = CTCLPAN.CTCLPAN(+) and CLTDETAILS.AC_CODE = nvl(CTCLMAP.ctclpannum,'000')"
                        + " and CTCLPAN.STATUS = '1' and CTCLMAP.PROD_CODE = PRODUCTCD.PROD_CODE";
                }
                // Every query method follows this sequence: make a text command, register
                // "p_rowset" through DBHelper.AddCursor, then fill a DataSet.
                cmdCommand = cpDBConfig.GetSqlStringCommand(sqlCommand);
                DBHelper.AddCursor(ref cmdCommand, "p_rowset");
                oDS = cpDBConfig.ExecuteDataSet(cmdCommand);
            }
            finally
            {
                // Disposal runs whether or not execution throws; exceptions are not caught here
                // and reach the caller.
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return oDS;
        }

        /// <summary>
        /// Method to Display details ELTALIO 
        /// </summary>
        /// <returns>ELTALIO Details</returns>
        public DataSet getWholeELTALIODetailsdal(string tcOptionName)
        {
            DataSet oDS = new DataSet();
            DbCommand cmdCommand = null;
            StringBuilder sbEltalioDetailsdal = new StringBuilder();
            try
            {
                // Both variants name every table with its schema; the Export variant leaves
                // exchange, terminal, ctclpannum and AC_NAME2 without aliases and omits CTCLID, so
                // its column names differ from those of the display query.
                if (string.IsNullOrWhiteSpace(tcOptionName) == true)
                {
                    sbEltalioDetailsdal.Append("select CTCLMAP.FIRM_NO FIRM_NO,");
                    sbEltalioDetailsdal.Append(" CTCLMAP.CTCLID CTCLID,");
                    sbEltalioDetailsdal.Append(" CTCLMAP.EXCHANGE || CTCLMAP.TERMINAL CTCLTERMINALID,");
                    sbEltalioDetailsdal.Append(" CTCLMAP.EXCHANGE EXCHANGE,CTCLMAP.TERMINAL TERMINAL,CTCLMAP.CTCLPANNUM ClientCode,CLTDETAILS.AC_NAME2 ClientName,");
                    sbEltalioDetailsdal.Append(" CTCLMAP.CTCLREPLACECODE ReplaceCode,CTCLMAP.PROD_CODE ProductCode,PRODUCTCD.PROD_NAME ProductName");
                    sbEltalioDetailsdal.Append(" from ALDERIA.LD_ELTALIO_TERM_MAP CTCLMAP,ALDERIA.LD_ELTALIO_PAN CTCLPAN,GXBOAUTH.GL_CLIENT CLTDETAILS,GXBOORBS.GB_EXCHANGE_PRODUCT PRODUCTCD");
                    sbEltalioDetailsdal.Append(" WHERE CTCLMAP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'");
                    sbEltalioDetailsdal.Append(" and CTCLMAP.CTCLPANNUM = CTCLPAN.CTCLPAN(+) ");
                    sbEltalioDetailsdal.Append(" and CLTDETAILS.AC_CODE = nvl(CTCLMAP.ctclpannum,'000') ");
                    sbEltalioDetailsdal.Append(" and CTCLPAN.STATUS = '1' and CTCLMAP.PROD_CODE = PRODUCTCD.PROD_CODE");
                }
                else if (tcOptionName == "Export")
                {
                    sbEltalioDetailsdal.Append("select CTCLMAP.FIRM_NO FIRM_NO,ctclmap.exchange,ctclmap.terminal,ctclmap.ctclpannum,");
                    sbEltalioDetailsdal.Append(" CLTDETAILS.AC_NAME2, CTCLMAP.CTCLREPLACECODE ReplaceCode,CTCLMAP.PROD_CODE ProductCode,PRODUCTCD.PROD_NAME ProductName");
                    sbEltalioDetailsdal.Append(" from ALDERIA.LD_ELTALIO_TERM_MAP CTCLMAP,ALDERIA.LD_ELTALIO_PAN CTCLPAN,GXBOAUTH.GL_CLIENT CLTDETAILS,GXBOORBS.GB_EXCHANGE_PRODUCT PRODUCTCD");
                    sbEltalioDetailsdal.Append(" WHERE CTCLMAP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'");
                    sbEltalioDetailsdal.Append(" and CTCLMAP.CTCLPANNUM = CTCLPAN.CTCLPAN(+) ");
                    sbEltalioDetailsdal.Append(" and CLTDETAILS.AC_CODE = nvl(CTCLMAP.ctclpannum,'000') ");
                    sbEltalioDetailsdal.Append(" and CTCLPAN.STATUS = '1' and CTCLMAP.PROD_CODE = PRODUCTCD.PROD_CODE");
                }
                cmdCommand = cpDBConfig.GetSqlStringCommand(sbEltalioDetailsdal.ToString());
                DBHelper.AddCursor(ref cmdCommand, "p_rowset");
                // As in the load method, an option name other than blank or "Export" leaves the
                // builder empty.
                oDS = cpDBConfig.ExecuteDataSet(cmdCommand);
            }
            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return oDS;
        }

        /// <summary>
        /// Method to get the clientname based on client code
        /// </summary>
        /// <returns></returns>
        public DataSet getClientName()
        {
            DataSet oDS = new DataSet();
            DbCommand cmdCommand = null;
            string strSqlCommand = string.Empty;
            try
            {
                // Limits the client list to rows with branch '000', sub-broker '999' and trader
                // '999' for the firm, sorted by AC_NAME2.
                strSqlCommand = "SELECT CLT.AC_CODE AC_CODE,CLT.AC_NAME AC_NAME,CLT.AC_NAME2 AC_NAME2 FROM GXBOAUTH.GL_CLIENT CLT WHERE FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'" +
                    " AND BRANCH_CODE = '000' AND SUB_BROKER = '999' AND TRADER = '999' ORDER BY CLT.AC_NAME2";
                cmdCommand = cpDBConfig.GetSqlStringCommand(strSqlCommand);
                DBHelper.AddCursor(ref cmdCommand, "p_rowset");
                oDS = cpDBConfig.ExecuteDataSet(cmdCommand);
            }
            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return oDS;
        }

        /// <summary>
        /// Method to Do operation(Add/Modify/Delete) with selected parameters of ELTALIO Terminal Master screen
        /// </summary>
        /// <param name="vELTALIOParam"></param>
        /// <param name="UserAction"></param>
        /// <returns></returns>
        public string GetELTALIOTerminalOprdal(GetEltalioTerminalMaster vELTALIOParam, string UserAction)
        {
            string msgResult = null;
            string sqlCommand = string.Empty;
            DbCommand ora_Cmd = null;
            DataSet ds = new DataSet();

            try
            {
                // Builds the history text, for example "Exchange=X,Terminal=T,Action=Add"; any
                // action other than "A", including "D" and "M", is logged as Update.
                var sb1 = new[] { "Exchange=", vELTALIOParam.Exchange, ",Terminal=",
                    vELTALIOParam.Terminal, UserAction == "A" ? ",Action=Add" : ",Action=Update" };
                string cpOptionValue = string.Concat(sb1);
                string optionName = "CTCLTERM";
                int optionID = 49;
                // The history entry is written before the data change, so it exists even if the
                // procedure later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(optionName, cpOptionValue, optionID, "0", "", "", 0, true);

                // Add and delete share one procedure, which takes trimmed values plus replace code
                // and product code. Trim on a null field throws and is caught below, so its
                // message is returned.
                if (UserAction == "A" || UserAction == "D")
                {
                    ora_Cmd = cpDBConfig.GetStoredProcCommand("RPSGETCTCLTERMAUTHLOAD");
                    cpDBConfig.AddInParameter(ora_Cmd, "firmnumber", DbType.String, CurrUserObj.FirmNumber);
                    // Only the first four characters of FinancialYear are passed; a shorter value
                    // makes Substring throw, which the catch turns into the returned message.
                    cpDBConfig.AddInParameter(ora_Cmd, "financialyear", DbType.Int32, CurrUserObj.FinancialYear.Substring(0, 4));
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_Exchange", DbType.String, vELTALIOParam.Exchange.Trim());
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_terminal", DbType.String, vELTALIOParam.Terminal.Trim());
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_clientstartcode", DbType.String, vELTALIOParam.ClientStartCode.Trim());
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_ReplaceCode", DbType.String, vELTALIOParam.ReplaceCode.Trim());
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_productcd", DbType.Int32, vELTALIOParam.ProductCode);
                    // A null or empty terminal ID is sent as an empty string, and the caller's
                    // object is also changed to hold "" instead of null.
                    if ((vELTALIOParam.ELTALIOTerminalID == null) || (vELTALIOParam.ELTALIOTerminalID == ""))
                    {
                        vELTALIOParam.ELTALIOTerminalID = "";
                        cpDBConfig.AddInParameter(ora_Cmd, "ci_ELTALIOTerminalID", DbType.String, vELTALIOParam.ELTALIOTerminalID);
                    }
                    else
                    { cpDBConfig.AddInParameter(ora_Cmd, "ci_ELTALIOTerminalID", DbType.String, vELTALIOParam.ELTALIOTerminalID.Trim()); }
                }
                // Modify uses a different procedure. It passes the full FinancialYear as a string,
                // sends the values untrimmed and leaves out replace code and product code.
                if (UserAction == "M")
                {
                    ora_Cmd = cpDBConfig.GetStoredProcCommand("RPSGETCTCLTERMAUTHEOD");
                    cpDBConfig.AddInParameter(ora_Cmd, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    cpDBConfig.AddInParameter(ora_Cmd, "FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    cpDBConfig.AddInParameter(ora_Cmd, "CI_EXCHANGE", DbType.String, vELTALIOParam.Exchange);
                    cpDBConfig.AddInParameter(ora_Cmd, "ci_TERMINAL", DbType.String, vELTALIOParam.Terminal);
                    cpDBConfig.AddInParameter(ora_Cmd, "CI_CLIENTSTARTCODE", DbType.String, vELTALIOParam.ClientStartCode);
                    cpDBConfig.AddInParameter(ora_Cmd, "CI_CTCLTERMINALID", DbType.String,
                        string.IsNullOrEmpty(vELTALIOParam.ELTALIOTerminalID) ? "" : vELTALIOParam.ELTALIOTerminalID);
                }
                // For an action other than "A", "D" or "M", no command is created before this
                // call.
                int intReturn = cpDBConfig.ExecuteNonQuery(ora_Cmd);
            }
            catch (Exception ex)
            {
                // Success is signalled by returning null, and failure by returning the exception
                // message instead of throwing.
                msgResult = ex.Message;
            }
            finally
            {
                if (ora_Cmd != null)
                    ora_Cmd.Dispose();
            }
            return msgResult;
        }

        /// <summary>
        /// Method to display ELTALIO heading, Respective ELTALIO DOS URL and username
        /// </summary>
        /// <returns></returns>
        public DataSet getCTCLDOSDetails()
        {
            DataSet oDS = new DataSet();
            DbCommand cmdCommand = null;
            string sqlCommand = string.Empty;
            try
            {
                // Joins two company-parameter rows with UNION and tags them "CTCLHEADING" and
                // "RESPECTIVECTCLDOSURL" in URLNAME; each row gives PARAM_VALUE as WEBURL and
                // PARAM_TEXT as USERNAME, and UNION drops identical rows.
                sqlCommand = "SELECT URLNAME, WEBURL, USERNAME FROM( ";
                sqlCommand = sqlCommand + " SELECT COMP.PARAM_VALUE WEBURL ,'CTCLHEADING' URLNAME,COMP.PARAM_TEXT USERNAME FROM GXBOADMIN.GB_COMPANY_PARAMS COMP";
                sqlCommand = sqlCommand + " WHERE COMP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'";
                sqlCommand = sqlCommand + " and COMP.PARAM_ID = '4077'";
                sqlCommand = sqlCommand + " UNION ";
                sqlCommand = sqlCommand + " SELECT COMP.PARAM_VALUE WEBURL ,'RESPECTIVECTCLDOSURL' URLNAME,COMP.PARAM_TEXT USERNAME FROM GXBOADMIN.GB_COMPANY_PARAMS COMP";
                sqlCommand = sqlCommand + " WHERE COMP.FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'";
                sqlCommand = sqlCommand + " AND COMP.PARAM_ID = '4076')DOS";
                cmdCommand = cpDBConfig.GetSqlStringCommand(sqlCommand);
                DBHelper.AddCursor(ref cmdCommand, "p_rowset");
                oDS = cpDBConfig.ExecuteDataSet(cmdCommand);
            }
            finally
            {
                if (cmdCommand != null)
                    cmdCommand.Dispose();
            }
            return oDS;
        }

        /// <summary>
        /// Method to update the mapping table for ELTALIO Terminal Master screen
        /// </summary>
        /// <param name="tcOptionType"></param>
        /// <param name="tcExchange"></param>
        /// <param name="tcTerminal"></param>
        /// <param name="tcTerminalID"></param>
        /// <returns></returns>
        public string EltalioTermMappingUpdate(string tcOptionType, string tcExchange, string tcTerminal, string tcTerminalID)
        {
            // Possible results are "NA" (no branch matched), the duplicate message, "Record
            // Successfully Saved", or "Problem in updating details" followed by the error text.
            string msgResult = "NA";
            string msgResultEx = "You are trying to update a already available record";
            string msgqry = String.Empty;
            OracleTransaction objTran = null;
            

            try
            {
                // The transaction runs on objLdCommon.gcConn rather than on cpDBConfig, so these
                // statements are not part of any Enterprise Library command.
                objTran = objLdCommon.gcConn.BeginTransaction();
                OracleCommand ora_Cmd = objLdCommon.gcConn.CreateCommand();
                ora_Cmd.Transaction = objTran;
                // No parameters are bound, because every value is written into the SQL text as a
                // literal.
                ora_Cmd.BindByName = true;
                ora_Cmd.CommandType = CommandType.Text;
                if (tcOptionType == "PLUSTP" || tcOptionType == "A")
                {
                    // Only "PLUSTP" checks for duplicates first, counting rows by firm, exchange
                    // and trimmed CTCLTERMID; "A" inserts straight away.
                    if (tcOptionType == "PLUSTP")
                    {
                        msgqry = string.Empty;
                        msgqry = msgqry + "select COUNT(1) from LD_ELTALIO_TERM_MAP where " + "FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'" + " AND EXCHANGE = '" + SqlText(tcExchange) + "'"
                            + " AND TRIM(CTCLTERMID) = '" + SqlText(tcTerminalID) + "'";

                        ora_Cmd.CommandText = msgqry;
                        int rowCount = 0;
                        rowCount = Convert.ToInt32(ora_Cmd.ExecuteScalar()); 
                        if (rowCount > 0)
                        {
                            msgResult = msgResultEx;
                            // This early return skips both Commit and Rollback; only the finally
                            // block's DBConnection.Kill runs after it.
                            return msgResult;
                        }

                    }
                    msgqry = string.Empty;
                    
                    // The INSERT ... SELECT FROM DUAL form writes exactly one row from literal
                    // values.
                    msgqry = msgqry + "INSERT INTO LD_ELTALIO_TERM_MAP (FIRM_NO,EXCHANGE,TERMINAL,CTCLTERMID,DB_APP_DATE,DB_ENTRY_DATE," + "DB_DOS_DATE,DB_UPLOAD_DATE) SELECT" + " '" + SqlText(CurrUserObj.FirmNumber) + "'" + ",'" + SqlText(tcExchange) + "'" + ",'" + SqlText(tcTerminal) + "'" + ",'" + SqlText(tcTerminalID) + "'";
                    
                    // Every one of the four date columns gets sysdate passed through to_char and
                    // back to to_date, which drops the time of day; 14:30 today is stored as
                    // midnight today.
                    msgqry = msgqry
                            + ",to_date(to_char(sysdate,'DD-MM-YYYY') ,'DD-MM-YYYY'),to_date(to_char(sysdate,'DD-MM-YYYY') ,'DD-MM-YYYY'),"
                            + "to_date(to_char(sysdate,'DD-MM-YYYY') ,'DD-MM-YYYY'),to_date(to_char(sysdate,'DD-MM-YYYY') ,'DD-MM-YYYY') FROM DUAL";
                   
                    ora_Cmd.CommandText = msgqry;
                    int cpRestOrdLog = ora_Cmd.ExecuteNonQuery();
                    msgResult = "Record Successfully Saved";
                    
                    
                }
                else if (tcOptionType == "MOFTP")
                {
                    msgqry = string.Empty;
                     // The row is matched on trimmed CTCLID equal to the terminal ID, with no firm
                     // condition in WHERE, and CTCLTERMID is set to that same ID.
                     msgqry = msgqry + "update LD_ELTALIO_TERM_MAP set FIRM_NO = '" + SqlText(CurrUserObj.FirmNumber) + "'" + " ,EXCHANGE = '" + SqlText(tcExchange.Trim()) + "'"
                        + ",TERMINAL = '" + SqlText(tcTerminal) + "'" + ",CTCLTERMID = '" + SqlText(tcTerminalID) + "'" +
                        " WHERE TRIM(CTCLID) = '" + SqlText(tcTerminalID) + "'";

                    ora_Cmd.CommandText = msgqry;
                    ora_Cmd.ArrayBindCount = Convert.ToInt32(1);
                    ora_Cmd.ExecuteNonQuery();
                    msgResult = "Record Successfully Saved";
                }
                // Commit also runs when the option type matched no branch, and in that case no
                // statement was executed.
                objTran.Commit();
                ora_Cmd.Dispose();
                ora_Cmd=null;
                // Clearing objTran after Commit means the catch block will not try to roll back a
                // transaction that is already committed.
                objTran = null;
               
            }
            catch (Exception objExce)
            {
                if (objTran != null)
                    objTran.Rollback();
                msgResult = "Problem in updating details " + objExce.Message;
                // The failed transaction is rolled back before this check; when
                // ErrorHelper.HasError accepts the message, the caller receives an exception built
                // from ODBCError.ErrorList instead of the returned string.
                if (ErrorHelper.HasError(objExce.Message)) throw new Exception(ODBCError.ErrorList(objExce.Message));
            }
            finally
            {
                // DBConnection.Kill runs on every exit path, including the early duplicate return
                // and the rethrow.
                DBConnection.Kill(objLdCommon);
            }
            return msgResult;
        }

    }
}
