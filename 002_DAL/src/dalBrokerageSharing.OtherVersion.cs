/*
 * Reads and maintains brokerage sharing masters for the current user's firm, and every query is
 * limited to that user's FirmNumber. Several methods take a string of the form "value||name" and
 * choose by its name part. When that name equals the exchange name written in the code, the
 * BROKSHARE and OWNER tables are read through the LDDB linked server with openquery; otherwise
 * they are queried directly. Views, lookups and updates run on the Enterprise Library Database set
 * up in the constructor. The browse runs through the ldclasslibrary helper, and updates write an
 * OptionHistory entry before running a stored procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
namespace DAL
{    
    public class dalBrokerageSharing:DalDispose
    {
        /// <summary>
        /// Database resolved for the user by DBHelper; the view, lookup and update methods build
        /// and run their commands on it.
        /// </summary>
        private Database oDatabase;
        /// <summary>
        /// Hides the user object from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Helper the browse method queries through; its gcErrormessage is read after the query and
        /// DBConnection.Kill is called on it when the browse ends.
        /// </summary>
        private ldclasslibrary _corlib = null;
	
        /// <summary>
        /// The user is stored before anything else because both DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it; Initconnection also receives the new helper and an
        /// empty string.
        /// </summary>
        public dalBrokerageSharing(modUser vCurrUserObj)
        {
            _corlib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            oDatabase = DBHelper.GetDatabase(CurrUserObj);
            string returnval = DBConnection.Initconnection(CurrUserObj, _corlib,"");
        }
	    private modUser CurrUserObj
		{
		    get { return _CurrUserObj; }
		    set { _CurrUserObj = value; }
		}

        /// <summary>
        /// Returns the brokerage sharing rows chosen by the arguments, followed by an owner list
        /// table. With no record number, every row of the firm is listed, only those with DELETED=0
        /// unless AllRecords is true, and a broksharec brokdetail query is combined with it. With a
        /// record number, SearchRecord true filters by owner code, otherwise by that record number.
        /// Count is always 0. There is no catch, so exceptions reach the caller after the command
        /// is disposed.
        /// </summary>
        public DataSet GetBrokerageSharingView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dtselect = new DataSet();
            DataTable dtable = new DataTable();
            DbCommand cmdselect = null;
            string lcOwncodeValue = string.Empty;
            // Splits on the two-character separator; for "C01||X" the code becomes "C01" and X is
            // compared with the exchange name. With fewer than two parts, the code stays whole and
            // the name stays empty, which takes the direct path. A null lcOownCode throws here.
            string[] lcOwncodeSplit = lcOownCode.Split(new string[] { "||" }, StringSplitOptions.None);
            if (lcOwncodeSplit.Length >= 2)
            {
                lcOownCode = lcOwncodeSplit[0];
                lcOwncodeValue = lcOwncodeSplit[1];
            }
            string sql = string.Empty;
            try
            {
                if(lcOwncodeValue== "National Stock Exchange of India Limited")
                {
                    Count = 0;
                    sql = "SELECT LdMasters.Brokcode,";
                    sql += "LdMasters.Brokname,";
                    sql += "LdMasters.Chargesinterval,";
                    sql += "LdMasters.Brokschemetype";
                    if (!vRecordnumber.HasValue)
                    {
                        // In the linked-server path the firm filter runs inside the remote query,
                        // and the DELETED filter is applied to the rows openquery returns.
                        sql += " FROM openquery(LDDB,'SELECT * FROM BROKSHARE WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "'";
                        sql += ") LdMasters";
                        if (!AllRecords)
                            sql += " WHERE DELETED=0";
                        // QueryCreator joins the broker list and the broksharec detail query into
                        // one command text; the two cursors added after it receive their results.
                        sql = DBHelper.QueryCreator(new string[] { sql, "select brokdetail from  broksharec WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber });
                    }
                    else
                    {
                        if (SearchRecord)
                        {
                            sql += " FROM openquery(LDDB,'SELECT * FROM BROKSHARE WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "'";
                            sql += ") LdMasters";
                            // Quotes in the owner code are doubled so the literal stays closed; in
                            // this search the record number only decides the branch and is not
                            // part of the filter.
                            sql += " WHERE owncode='" + lcOownCode.Replace("'", "''") + "'";
                        }
                        else
                        {
                            sql += " FROM openquery(LDDB,'SELECT * FROM BROKSHARE WHERE firmnumber=" + CurrUserObj.FirmNumber + "'";
                            sql += ") LdMasters WHERE recordnumber =" + vRecordnumber + "";
                        }
                    }
                    cmdselect = oDatabase.GetSqlStringCommand(sql);
                    // The two cursor parameters, NAME then REF_CURSOR, receive the result sets
                    // that ExecuteDataSet returns as tables.
                    DBHelper.AddCursor(ref cmdselect, "NAME");
                    DBHelper.AddCursor(ref cmdselect, "REF_CURSOR");
                    dtselect = oDatabase.ExecuteDataSet(cmdselect);
                    // Owner list: COORG owners plus NPACTYPE owners other than three excluded
                    // names. An NPACTYPE owner whose name contains the asset management text gets
                    // OWNTYPE 0 and a fixed display name in place of its own; every other owner
                    // gets OWNTYPE 1.
                    sql = "select (CASE WHEN OWNNAME LIKE'%Asset Management Corporation%'AND OWNTYPE= 'NPACTYPE' THEN 0 ELSE 1 END) AS OWNTYPE,OWNCODE ,(  CASE WHEN OWNNAME LIKE'%Asset Management Corporation%'AND OWNTYPE= 'NPACTYPE' THEN 'Sample Capital Co' " +
                            " ELSE OWNNAME END ) AS OWNNAME FROM openquery(LDDB, 'SELECT distinct(OWNCODE),OWNNAME,OWNTYPE FROM OWNER WHERE firmnumber=" + CurrUserObj.FirmNumber + "') OWNER WHERE OWNER.OWNTYPE='COORG' OR (OWNER.OWNTYPE='NPACTYPE' AND OWNER.OWNNAME NOT LIKE 'Alpha Trading Co' AND OWNER.OWNNAME NOT LIKE 'Beta Derivatives Co' AND OWNER.OWNNAME NOT LIKE 'Alpha Holdings Co')";
                    // The first cell of the first result table is inserted as it stands into an IN
                    // list, so it must already be a comma-separated list of SQL values. When that
                    // table has no rows the clause is left out, and the owner list is still added.
                    if (dtselect.Tables[0].Rows.Count > 0) sql = sql + "OR OWNER.OWNCODE in (" + dtselect.Tables[0].Rows[0][0]?.ToString() + ")";
                    sql += " ORDER BY OWNNAME ASC";
                    // The owner list runs through dalLDClassLibrary and is appended after the
                    // tables the command returned.
                    dtable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
                    dtselect.Tables.Add(dtable);
                }
                else
                {
                    Count = 0;
                    sql = "SELECT LdMasters.Brokcode,";
                    sql += "LdMasters.Brokname,";
                    sql += "LdMasters.Chargesinterval,";
                    sql += "LdMasters.Brokschemetype";
                    if (!vRecordnumber.HasValue)
                    {
                        // The " and 1=1" lets the optional DELETED filter below be appended with a
                        // plain and.
                        sql += " FROM BROKSHARE LdMasters WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "";
                        sql += " and 1=1";
                        if (!AllRecords)
                            sql += " and DELETED=0";
                        sql = DBHelper.QueryCreator(new string[] { sql, "select brokdetail from  broksharec WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber });
                    }
                    else
                    {
                        if (SearchRecord)
                        {
                            sql += " FROM BROKSHARE LdMasters WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "";
                            sql += " and owncode='" + lcOownCode.Replace("'", "''") + "'";
                        }
                        else
                        {
                            sql += " FROM  BROKSHARE LdMasters WHERE firmnumber=" + CurrUserObj.FirmNumber + "";
                            sql += " and recordnumber =" + vRecordnumber + "";
                        }
                    }
                    cmdselect = oDatabase.GetSqlStringCommand(sql);
                    DBHelper.AddCursor(ref cmdselect, "NAME");
                    DBHelper.AddCursor(ref cmdselect, "REF_CURSOR");
                    dtselect = oDatabase.ExecuteDataSet(cmdselect);
                    // Unlike the linked-server path, the owner list is added only when the first
                    // table has rows, so here the returned DataSet can lack that table.
                    if (dtselect.Tables[0].Rows.Count > 0)
                    {
                        sql = "select (CASE WHEN OWNNAME LIKE '%Asset Management Corporation%' AND OWNTYPE= 'NPACTYPE' THEN 0 ELSE 1 END) AS OWNTYPE,OWNCODE ,( CASE " +
                                "WHEN OWNNAME LIKE'%Asset Management Corporation%'AND OWNTYPE= 'NPACTYPE' THEN 'Gamma Systems Co' " +
                                "ELSE OWNNAME END ) AS OWNNAME  FROM OWNER WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + " and (OWNTYPE='COORG' OR (OWNTYPE='NPACTYPE' AND OWNNAME NOT LIKE 'Alpha Trading Co' AND OWNNAME NOT LIKE 'Beta Derivatives Co' AND OWNNAME NOT LIKE 'Alpha Holdings Co')";
                        // The two closing parentheses end the IN list and the bracket opened after
                        // the firm filter, so the firm filter also limits the owners named in the
                        // list.
                        sql = sql + "OR OWNCODE in (" + dtselect.Tables[0].Rows[0][0]?.ToString() + "))";
                        sql += " ORDER BY OWNNAME ASC";

                        dtable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
                        dtselect.Tables.Add(dtable);
                    }
                }
                
            }
            finally
            {
                if (cmdselect != null) cmdselect.Dispose();
            }
            return dtselect;
        }

        /// <summary>
        /// Returns the firm's distinct charge intervals as a single NAME column in one table. This
        /// always reads through the LDDB linked server, whatever the exchange, and the command is
        /// disposed even when the query fails.
        /// </summary>
        public DataSet GetBrokerageSharingOtherDetails()
        {

            DataSet dtselect = new DataSet();
            DbCommand cmdselect = null;

            string sql = string.Empty;
            try
            {
                string[] select = new string[]
                {
                                
                 "select chargesInterval AS NAME FROM openquery(LDDB, 'select distinct chargesInterval from BROKSHARE WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "')",

                };

                sql += DBHelper.QueryCreator(select);

                cmdselect = oDatabase.GetSqlStringCommand(sql);
                DBHelper.AddCursor(ref cmdselect, "REF_CURSOR");
                dtselect = oDatabase.ExecuteDataSet(cmdselect);
            }
            finally
            {
                if (cmdselect != null) cmdselect.Dispose();
            }
            return dtselect;
        }

        /// <summary>
        /// Returns the full brokerage sharing rows for one broker code, with tcMainstring compared
        /// with Brokcode after its quotes are doubled. tcSubString carries "owncode||name", and
        /// only its name part is used, to pick the linked-server or the direct query. p_Error
        /// receives the helper's error message; when ErrorHelper.HasError accepts it, the method
        /// throws an Exception with that message instead of returning.
        /// </summary>
        public DataTable GetBrokerageSharingBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable source = null;
            string sql = string.Empty;
            string lcOwncodeValue = string.Empty;
            try
            {
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] lcArrValue = tcMainstring.Split(new string[] {"||" }, StringSplitOptions.None);
                    if (lcArrValue.Length >= 2 && lcArrValue[0].Trim() != string.Empty && lcArrValue[1].Trim() != string.Empty)
                        tcMainstring = " and [TRADINGDATE] BETWEEN " + "'" + lcArrValue[0] + "' and " + "'" + lcArrValue[1] + "'";

                }
                // Without the separator the name stays empty and the direct query is used.
                string[] lcOwncodeSplit = tcSubString.Split(new string[] { "||" }, StringSplitOptions.None);
                if (lcOwncodeSplit != null && lcOwncodeSplit.Length >= 2)
                {
                    tcSubString = lcOwncodeSplit[0];
                    lcOwncodeValue = lcOwncodeSplit[1];
                }
                if (lcOwncodeValue == "National Stock Exchange of India Limited")
                {
                    sql = "SELECT LdMasters.Brokcode, ";
                    sql += "LdMasters.Brokname,";
                    sql += "LdMasters.Chargesinterval,";
                    sql += "LdMasters.Brokschemetype,";
                    sql += "LdMasters.Brokdetail,";
                    sql += "LdMasters.Recordnumber,";
                    sql += "LdMasters.Owncode,";
                    sql += "LdMasters.USERCODE,";
                    sql += "LdMasters.ENTERTIME,";
                    sql += "LdMasters.MODIFYBY,";
                    sql += "LdMasters.MODIFYDATE ";
                    sql += " from openquery(LDDB,'SELECT * FROM BROKSHARE WHERE firmnumber=" + CurrUserObj.FirmNumber + "'";
                    sql += ") LdMasters WHERE ";
                    sql = sql + " LdMasters.Brokcode = " + "'" + tcMainstring.Replace("'", "''") + "'";
                    sql += " Order By LdMasters.Brokcode";
                }
                else
                {
                    sql = "SELECT LdMasters.Brokcode, ";
                    sql += "LdMasters.Brokname,";
                    sql += "LdMasters.Chargesinterval,";
                    sql += "LdMasters.Brokschemetype,";
                    sql += "LdMasters.Brokdetail,";
                    sql += "LdMasters.Recordnumber,";
                    sql += "LdMasters.Owncode,";
                    sql += "LdMasters.USERCODE,";
                    sql += "LdMasters.ENTERTIME,";
                    sql += "LdMasters.MODIFYBY,";
                    sql += "LdMasters.MODIFYDATE ";
                    sql += " FROM BROKSHARE WHERE FIRMNUMBER=" + CurrUserObj.FirmNumber + "";
                    sql += " and ";
                    sql = sql + " [Brokcode] = " + "'" + tcMainstring.Replace("'", "''") + "'";
                    sql += " Order By Brokcode";
                }
                
                source = _corlib.Ld_Datatable(sql);
                // p_Error is assigned before the check, so the caller's variable holds the message
                // even when the exception is thrown.
                p_Error = _corlib.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);


                return source;
            }
            finally
            {
                // Runs on every exit, whether the query returned rows or the error check threw.
                DBConnection.Kill(_corlib);
            }

        }

        /// <summary>
        /// Writes one brokerage sharing master change. UserAction carries "action||name", and the
        /// name picks either USP_REP_BROKERAGESHARING with history code 3071 or
        /// USP_BROKERAGESHARING with history code 1831. Returns Constants.Success, or the message
        /// of any exception raised while writing history or building or running the command.
        /// Callers therefore compare the result with Constants.Success rather than catching.
        /// </summary>
        public string GetBrokerageSharingUpdate(BrokerageSharingMasterParam vBrokerageSharingMasterParamParam, string UserAction)
        {
            string status = null;
            DbCommand cmd = null;
            string lcOwncodeValue = string.Empty;
            // For "X||Y" the action compared below becomes X and Y is checked against the exchange
            // name; an action without the separator is used whole and takes the direct procedure.
            string[] lcUserActionSplit = UserAction.Split(new string[] { "||" }, StringSplitOptions.None);
            if (lcUserActionSplit.Length >= 2)
            {
                UserAction = lcUserActionSplit[0];
                lcOwncodeValue = lcUserActionSplit[1];
            }
            try
            {
                if (lcOwncodeValue== "National Stock Exchange of India Limited")
                {
                    if (UserAction == Constants.AddRecord || UserAction == Constants.EditRecord || UserAction == Constants.DeleteRecord)
                    {
                        // The history text is the broker code in quotes, with quotes doubled and
                        // null taken as empty, followed by the firm text for the action.
                        // OptionHistory writes it before the procedure runs, so the entry remains
                        // even if the procedure then fails.
                        string oldStr = "'" + (vBrokerageSharingMasterParamParam.icbrokcode ?? string.Empty).Replace("'", "''") + "' and FIRMNUMBER=" + (UserAction == Constants.AddRecord ? Constants.AddText : (UserAction == Constants.EditRecord ? Constants.EditText : Constants.DeleteText)) + "'";
                        string pTable = "BROKSHARE";
                        int lcHistoryInt = 3071;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(pTable, oldStr, lcHistoryInt, CurrUserObj.Accessdate, "", "", 0, true, 1);
                        cmd = oDatabase.GetStoredProcCommand("USP_REP_BROKERAGESHARING");
                        oDatabase.AddInParameter(cmd, "icfirmnumber", DbType.String, vBrokerageSharingMasterParamParam.icfirmnumber);
                        oDatabase.AddInParameter(cmd, "icfinancialyear", DbType.String, vBrokerageSharingMasterParamParam.icfinancialyear);
                        // The procedure receives the parameter object's icuseraction, not the
                        // UserAction argument, so the two are passed separately and both must be
                        // set.
                        oDatabase.AddInParameter(cmd, "icuseraction", DbType.String, vBrokerageSharingMasterParamParam.icuseraction);
                        // Trim is applied to icbrokcode directly, so a null code raises here and
                        // the catch returns the exception message.
                        oDatabase.AddInParameter(cmd, "icbrokcode", DbType.String, vBrokerageSharingMasterParamParam.icbrokcode.Trim());
                        oDatabase.AddInParameter(cmd, "icbrokname", DbType.String, vBrokerageSharingMasterParamParam.icbrokname);
                        oDatabase.AddInParameter(cmd, "icchargesinterval", DbType.String, vBrokerageSharingMasterParamParam.icchargesinterval);
                        oDatabase.AddInParameter(cmd, "icbrokschemetype", DbType.String, vBrokerageSharingMasterParamParam.icbrokschemetype);
                        oDatabase.AddInParameter(cmd, "icbrokdetail", DbType.String, vBrokerageSharingMasterParamParam.icbrokdetail);
                    }
                }
                else
                {
                    if (UserAction == Constants.AddRecord || UserAction == Constants.EditRecord || UserAction == Constants.DeleteRecord)
                    {
                        // Same history text as the linked-server branch; only the history code and
                        // the procedure name differ.
                        string oldStr = "'" + (vBrokerageSharingMasterParamParam.icbrokcode ?? string.Empty).Replace("'", "''") + "' and FIRMNUMBER=" + (UserAction == Constants.AddRecord ? Constants.AddText : (UserAction == Constants.EditRecord ? Constants.EditText : Constants.DeleteText)) + "'";
                        string pTable = "BROKSHARE";
                        int lcHistoryInt = 1831;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(pTable, oldStr, lcHistoryInt, CurrUserObj.Accessdate, "", "", 0, true, 1);
                        cmd = oDatabase.GetStoredProcCommand("USP_BROKERAGESHARING");
                        oDatabase.AddInParameter(cmd, "icfirmnumber", DbType.String, vBrokerageSharingMasterParamParam.icfirmnumber);
                        oDatabase.AddInParameter(cmd, "icfinancialyear", DbType.String, vBrokerageSharingMasterParamParam.icfinancialyear);
                        oDatabase.AddInParameter(cmd, "icuseraction", DbType.String, vBrokerageSharingMasterParamParam.icuseraction);
                        oDatabase.AddInParameter(cmd, "icbrokcode", DbType.String, vBrokerageSharingMasterParamParam.icbrokcode.Trim());
                        oDatabase.AddInParameter(cmd, "icbrokname", DbType.String, vBrokerageSharingMasterParamParam.icbrokname);
                        oDatabase.AddInParameter(cmd, "icchargesinterval", DbType.String, vBrokerageSharingMasterParamParam.icchargesinterval);
                        oDatabase.AddInParameter(cmd, "icbrokschemetype", DbType.String, vBrokerageSharingMasterParamParam.icbrokschemetype);
                        oDatabase.AddInParameter(cmd, "icbrokdetail", DbType.String, vBrokerageSharingMasterParamParam.icbrokdetail);
                    }
                }
                

                // Runs the command built in whichever branch matched; the history entry has
                // already been written by this point.
                oDatabase.ExecuteNonQuery(cmd);
                status = Constants.Success;
                return status;
            }
            catch (Exception exc)
            {
                // The message becomes the return value, so failures are reported only through the
                // returned string.
                status = exc.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return status;
        }
    }
}
