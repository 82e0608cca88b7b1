/*
 * Reads and writes terminal brokerage rows of a tradebroktransall table for the current user's
 * firm. Reads use SQL text, and writes use stored procedures. Each public method receives a
 * pipe-delimited argument whose extra part is compared with StringConstants.tsnew. A match sends
 * the work to the ld_evdatro schema or the InsertAndUpdateTerminalBrokerage procedure, and
 * anything else goes to ld_rallelin or InsertUpdateDeleteTerminalBrokerage. Two connections are
 * held: ObjConn serves the view, other-details and update methods, and cijobj serves only the
 * browse method, which calls DBConnection.Kill on it when it finishes. The update method returns
 * failures as message text, and the read methods let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;

namespace DAL
{
    public class dalTerminalBrokerage : DalDispose
    {
        //Auto Generating Constructer with Connection Creation 
        public dalTerminalBrokerage(Model.modUser vCurrUserObj)
        {
            // The library object must exist before DBConnection.Initconnection runs, because that
            // call receives it and sets up the connection the browse method later queries through.
            cijobj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            // The Database is resolved once from the user given here and shared by every method of
            // this instance.
            ObjConn = DBHelper.GetDatabase(CurrUserObj);
            string error = DBConnection.Initconnection(CurrUserObj, cijobj, "");
        }
        #region  Global Declaration
        //Auto Generating Current User Object
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        modUser mCurrUserObj;
        /// <summary>
        /// Enterprise Library database used for the count queries, the other-details query and the
        /// stored procedure calls.
        /// </summary>
        Database ObjConn;

        /// <summary>
        /// Second data channel. GetTerminalBrokerageBrowse reads its Ld_Datatable result and
        /// gcErrormessage, and then kills it.
        /// </summary>
        Ldcommon.ldclasslibrary cijobj = null;
        #endregion

        #region Properties

        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a count/range table and, when that table finds codes, a second table with the
        /// rows in that code range. Count is set to 0 on every path and is not changed afterward.
        /// The schema is chosen by a flag carried inside lcOownCode.
        /// </summary>
        public DataSet GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet retDataSet = new DataSet();
            DataTable lcLegTable = new DataTable();
            DbCommand cmd = null;
            string lcprSQL = string.Empty;
            string lcLdSQL = string.Empty;
            string lcOwnCode1 = string.Empty;
            try
            {
                // The whole unsplit string is kept because the search branch below reads the range
                // bounds from its first two parts.
                lcOwnCode1 = lcOownCode;


                // Outside search mode the string is "code|flag". For example, "X|F" makes
                // lcOownCode "X" and the flag "F". With no pipe, the flag stays empty and the
                // ld_rallelin branch runs.
                if (SearchRecord == false)
                {
                    string[] strOwnCode = lcOownCode.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                    if (strOwnCode != null && strOwnCode.Length > 1)
                    {
                        lcOownCode = strOwnCode[0];
                        lcLdSQL = strOwnCode[1];
                    }
                }

                // In search mode the string is "from|to|flag", so the flag is the third part and
                // lcOownCode is left whole.
                if (SearchRecord == true)
                {
                    string[] strOwnCode1 = lcOownCode.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                    if (strOwnCode1 != null && strOwnCode1.Length > 2)
                        lcLdSQL = strOwnCode1[2];
                }

                // Both branches build the same queries and differ only in the schema name.
                if (lcLdSQL == StringConstants.tsnew)
                {
                    Count = 0;
                    // Column order matters: index 0 is the row count, 1 is the highest code and 2
                    // is the lowest, and the second query below reads the row by these positions.
                    lcprSQL = " select Count(brok_code) as Recordcount,max(brok_code) as BrokerageNumber,min(brok_code) as MinBrokerageNumber From ld_evdatro.tradebroktransall Where ";
                    lcprSQL += " brok_seqnumber=";
                    lcprSQL += " AND brok_type='T' ";
                    if (!vRecordnumber.HasValue)
                    {
                        lcprSQL += "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                        // Without a record number, only the firm's rows are counted, and rows
                        // whose account number is ten zeros are excluded.
                        lcprSQL += " and brok_accountnumber<>'0000000000' ";
                        if (!AllRecords)
                        {
                            // When not all records are wanted, the count is narrowed further by
                            // comparing enter date with StringConstants.SQUOTES.
                            lcprSQL += " and brok_enterdate= " + StringConstants.SQUOTES;
                        }
                        // DBHelper.QueryCreator receives the built query together with a
                        // transfer-firm filter, and its return value becomes the query text.
                        lcprSQL = DBHelper.QueryCreator(lcprSQL, "  and brok_transfnnumber =" + CurrUserObj.FirmNumber + " ");
                    }
                    else
                    {
                        if (SearchRecord == true)
                        {
                            // The original string is split again here, so index 1 is read
                            // unconditionally and the string must have at least two parts. Each
                            // bound is quoted by SqlQuote, e.g. "A1|A9|F" gives brok_BrokCode >=
                            // 'A1' and <= 'A9'. If either bound is blank, no firm or range filter
                            // is added.
                            string[] strTranNumber = lcOwnCode1.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                            if (strTranNumber[0].Trim() != string.Empty & strTranNumber[1].Trim() != string.Empty)
                            {
                                lcprSQL = lcprSQL + "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                                lcprSQL = lcprSQL + " and brok_trantype<>'00' and brok_lastupdateby <>'BRANCHSTL'  and brok_BrokCode >=" + SqlQuote(strTranNumber[0]);
                                lcprSQL = lcprSQL + " and brok_BrokCode <=" + SqlQuote(strTranNumber[1]);
                            }

                        }
                        else
                        {
                            lcprSQL = lcprSQL + "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                            // Paging mode starts at the caller's row id and returns at most 10
                            // code groups in code order.
                            lcprSQL = lcprSQL + " and brok_trantype<>'00'  and brok_lastupdateby <>'BRANCHSTL' and brok_rowid >=" + vRecordnumber.ToString() + " group by brok_code order by brok_code LIMIT 10";
                        }
                    }


                    cmd = ObjConn.GetSqlStringCommand(lcprSQL);

                    DBHelper.AddCursor(ref cmd, ParameterConstants.IO_CURSOR);
                    DBHelper.AddCursor(ref cmd, ParameterConstants.IN_CURSOR);
                    retDataSet = ObjConn.ExecuteDataSet(cmd);
                    // The detail query runs only when the first row's highest code is not null.
                    // Its bounds come from that row, e.g. a minimum of 5 and a maximum of 12
                    // select brok_code from 5 through 12. The detail rows are added as a second
                    // table.
                    if (retDataSet.Tables[0].Rows.Count > 0 && retDataSet.Tables[0].Rows[0][1] != DBNull.Value)
                    {
                        lcprSQL = "";
                        lcprSQL += "  SELECT brok_transactionnumber as TranNumber, brok_prefix as DocumentPrefix, brok_clientaccnum as ClientCode, brok_scripcode as ScripCode from ld_evdatro.tradebroktransall";
                        lcprSQL += "  where brok_trantype<>'00'";
                        lcprSQL = lcprSQL + " and brok_fnnumber =" + CurrUserObj.FirmNumber + "";
                        lcprSQL = lcprSQL + " and  brok_code>=" + retDataSet.Tables[0].Rows[0][2]?.ToString() + "";
                        lcprSQL = lcprSQL + " and  brok_code<=" + retDataSet.Tables[0].Rows[0][1]?.ToString() + "";
                        lcprSQL += " and brok_type='T' order by brok_code";
                        // This query goes through dalLDClassLibrary.LD_DataTable rather than
                        // ObjConn, and its table is appended after the count table.
                        lcLegTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcprSQL, true);
                        retDataSet.Tables.Add(lcLegTable);
                    }

                }
                else
                {
                    Count = 0;
                    // Same count query against the ld_rallelin schema.
                    lcprSQL = " Select Count(brok_code) as Recordcount,max(brok_code) as BrokerageNumber,min(brok_code) as MinBrokerageNumber From ld_rallelin.tradebroktransall Where ";
                    lcprSQL += " brok_seqnumber=";
                    lcprSQL += " AND brok_type='T' ";
                    if (!vRecordnumber.HasValue)
                    {
                        lcprSQL += "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                        lcprSQL += " and brok_accountnumber<>'0000000000' ";
                        if (!AllRecords)
                        {
                            lcprSQL += " and brok_enterdate= " + StringConstants.SQUOTES;
                        }
                        lcprSQL = DBHelper.QueryCreator(lcprSQL, "  and brok_transfnnumber =" + CurrUserObj.FirmNumber + " ");
                    }
                    else
                    {
                        if (SearchRecord == true)
                        {
                            string[] strTranNumber = lcOwnCode1.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                            if (strTranNumber[0].Trim() != string.Empty & strTranNumber[1].Trim() != string.Empty)
                            {
                                lcprSQL = lcprSQL + "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                                lcprSQL = lcprSQL + " and brok_trantype<>'00' and brok_lastupdateby <>'BRANCHSTL'  and brok_BrokCode >=" + SqlQuote(strTranNumber[0]);
                                lcprSQL = lcprSQL + " and brok_BrokCode <=" + SqlQuote(strTranNumber[1]);
                            }

                        }
                        else
                        {
                            lcprSQL = lcprSQL + "  and brok_fnnumber =" + CurrUserObj.FirmNumber + " ";
                            lcprSQL = lcprSQL + " and brok_trantype<>'00'  and brok_lastupdateby <>'BRANCHSTL' and brok_rowid >=" + vRecordnumber.ToString() + " group by brok_code order by brok_code LIMIT 10";
                        }
                    }


                    cmd = ObjConn.GetSqlStringCommand(lcprSQL);

                    DBHelper.AddCursor(ref cmd, ParameterConstants.IO_CURSOR);
                    DBHelper.AddCursor(ref cmd, ParameterConstants.IN_CURSOR);
                    retDataSet = ObjConn.ExecuteDataSet(cmd);
                    // Same range follow-up as above, reading ld_rallelin.
                    if (retDataSet.Tables[0].Rows.Count > 0 && retDataSet.Tables[0].Rows[0][1] != DBNull.Value)
                    {
                        lcprSQL = "";
                        lcprSQL += "  SELECT brok_transactionnumber as TranNumber, brok_prefix as DocumentPrefix, brok_clientaccnum as ClientCode, brok_scripcode as ScripCode from ld_rallelin.tradebroktransall";
                        lcprSQL += "  where brok_trantype<>'00'";
                        lcprSQL = lcprSQL + " and brok_fnnumber =" + CurrUserObj.FirmNumber + "";
                        lcprSQL = lcprSQL + " and  brok_code>=" + retDataSet.Tables[0].Rows[0][2]?.ToString() + "";
                        lcprSQL = lcprSQL + " and  brok_code<=" + retDataSet.Tables[0].Rows[0][1]?.ToString() + "";
                        lcprSQL += " and brok_type='T' order by brok_code";
                        lcLegTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcprSQL, true);
                        retDataSet.Tables.Add(lcLegTable);
                    }

                }



            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return retDataSet;
        }
        /// <summary>
        /// The SQL comes from DBHelper.QueryCreator, which receives only a one-element array
        /// holding the firm filter. The result set is read through a single cursor.
        /// </summary>
        public DataSet GetTerminalBrokerageOtherDetails()
        {
            DataSet lcrst = new DataSet();
            DbCommand cmd = null;
            string strsql = string.Empty;
            string[] strParam = new string[1];
            try
            {
                strParam[0] = " and brok_fnnumber=" + CurrUserObj.FirmNumber + "";

                // Appending to the empty string makes the command text exactly the string
                // QueryCreator returns.
                strsql += DBHelper.QueryCreator(strParam);
                cmd = ObjConn.GetSqlStringCommand(strsql);
                DBHelper.AddCursor(ref cmd, ParameterConstants.IO_CURSOR);
                lcrst = ObjConn.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            return lcrst;

        }

        /// <summary>
        /// Lists brokerage rows for the firm, optionally narrowed by a code range and by a column
        /// selector. Errors reported by the library object come back through p_Error and are also
        /// thrown.
        /// </summary>
        public DataTable GetTerminalBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dt = null;
            string lcSqlExec = string.Empty;
            string lcLdSQL = string.Empty;
            // The outer separator is GrandPIPE, so tcMainstring is "range" + GrandPIPE + "flag",
            // and the range part itself is "from" + PIPE + "to".
            string[] strBrowseCheck = tcMainstring.Split(new string[] { StringConstants.GrandPIPE }, StringSplitOptions.None);
            if (strBrowseCheck != null && strBrowseCheck.Length > 1)
            {
                tcMainstring = strBrowseCheck[0];
                lcLdSQL = strBrowseCheck[1];
            }


            try
            {
                if (lcLdSQL == StringConstants.tsnew)
                {
                    if (tcMainstring.Trim() != string.Empty)
                    {
                        string[] TranNumber = tcMainstring.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                        // Because & binds tighter than &&, both bounds are read only after the
                        // length check passes. A single value or a blank bound clears the range
                        // filter entirely.
                        if (TranNumber.Length > 1 && TranNumber[0].Trim() != string.Empty & TranNumber[1].Trim() != string.Empty)
                        {
                            tcMainstring = " and brok_BrokCode >=" + SqlQuote(TranNumber[0]) + " and brok_BrokCode <=" + SqlQuote(TranNumber[1]) + "";
                        }
                        else
                        {
                            tcMainstring = string.Empty;
                        }
                    }


                    // Only the two known selector names produce a clause. Any other non-blank
                    // value is dropped. A blank value is left as is and adds nothing to the query.
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == StringConstants.Scrip_Name)
                        {
                            tcSubString = "and brok_scripcode=''";
                        }
                        else if (tcSubString.Trim() == StringConstants.ClientCode)
                        {
                            tcSubString = "and  brok_clientaccnum=''";
                        }
                        else
                        {
                            tcSubString = string.Empty;
                        }
                    }

                    lcSqlExec = " Select brok_code as Code, fn_gettranprefix(brok_transactionnumber) as TransactionPrefix,";
                    lcSqlExec += " if(brok_CRDR='C','CREDIT','DEBIT') as DrCr,";
                    lcSqlExec += "  if(brok_type='A','AIOU', if(brok_type='B','Brokerage',if(brok_type='T','TTScrip',''))) as DocType,";
                    lcSqlExec += " brok_clientaccnum as ClientCode, brok_scripcode as ScripCode ,";
                    lcSqlExec += " If(brok_FNnumber= and brok_SEBIBranchType='H','Administrative Office',If(brok_FNnumber= and brok_sebibranchtype='F','Dealing Office',If(brok_FNnumber= and brok_SEBIBranchType='B','Branch Office','ClearingMemberBranchOffice'))) as BranchType,";
                    lcSqlExec += " brok_onattrate as Brok_Charges,  ";
                    lcSqlExec += " brok_sebiregnocm as BrokerageCode, brok_narration as Narration,brok_taxsltstatus as Status,brok_rowid as RecordNumber ";
                    lcSqlExec += "  from ld_evdatro.tradebroktransall where";
                    lcSqlExec += " brok_seqnumber=";
                    lcSqlExec += " and brok_fnnumber =" + CurrUserObj.FirmNumber + "";
                    lcSqlExec += " and brok_trantype<>'00'";
                    lcSqlExec += " and brok_type='T'";
                    // The range clause and selector clause each start with "and", so they extend
                    // the fixed WHERE conditions above.
                    lcSqlExec = lcSqlExec + " " + tcMainstring + " ";
                    lcSqlExec = lcSqlExec + " " + tcSubString + " ";

                    // Ld_Datatable reports failure through gcErrormessage rather than by throwing,
                    // so the message is copied out and checked next.
                    dt = cijobj.Ld_Datatable(lcSqlExec);
                    p_Error = cijobj.gcErrormessage;
                    // When ErrorHelper.HasError reports the message, the caller gets both p_Error
                    // set and an exception carrying the same text.
                    if (ErrorHelper.HasError(p_Error))
                    {
                        throw new Exception(p_Error);
                    }
                    return dt;

                }
                else
                {
                    // Same range and selector handling as the branch above, with the query aimed
                    // at ld_rallelin.
                    if (tcMainstring.Trim() != string.Empty)
                    {
                        string[] TranNumber = tcMainstring.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
                        if (TranNumber.Length > 1 && TranNumber[0].Trim() != string.Empty & TranNumber[1].Trim() != string.Empty)
                        {
                            tcMainstring = " and brok_BrokCode >=" + SqlQuote(TranNumber[0]) + " and brok_BrokCode <=" + SqlQuote(TranNumber[1]) + "";
                        }
                        else
                        {
                            tcMainstring = string.Empty;
                        }
                    }


                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == StringConstants.Scrip_Name)
                        {
                            tcSubString = "and brok_scripcode=''";
                        }
                        else if (tcSubString.Trim() == StringConstants.ClientCode)
                        {
                            tcSubString = "and  brok_clientaccnum=''";
                        }
                        else
                        {
                            tcSubString = string.Empty;
                        }
                    }

                    lcSqlExec = " Select brok_code as Code, fn_gettranprefix(brok_transactionnumber) as TransactionPrefix,";
                    lcSqlExec += " if(brok_CRDR='C','CREDIT','DEBIT') as DrCr,";
                    lcSqlExec += "  if(brok_type='A','AIOU', if(brok_type='B','Brokerage',if(brok_type='T','TTScrip',''))) as DocType,";
                    lcSqlExec += " brok_clientaccnum as ClientCode, brok_scripcode as ScripCode ,";
                    lcSqlExec += " If(brok_FNnumber= and brok_SEBIBranchType='H','Administrative Office',If(brok_FNnumber= and brok_sebibranchtype='F','Dealing Office',If(brok_FNnumber= and brok_SEBIBranchType='B','Branch Office','ClearingMemberBranchOffice'))) as BranchType,";
                    lcSqlExec += " brok_onattrate as Brok_Charges,  ";
                    lcSqlExec += " brok_sebiregnocm as BrokerageCode, brok_narration as Narration,brok_taxsltstatus as Status,brok_rowid as RecordNumber ";
                    lcSqlExec += "  from ld_rallelin.tradebroktransall where";
                    lcSqlExec += " brok_seqnumber=";
                    lcSqlExec += " and brok_fnnumber =" + CurrUserObj.FirmNumber + "";
                    lcSqlExec += " and brok_trantype<>'00'";
                    lcSqlExec += " and brok_type='T'";
                    lcSqlExec = lcSqlExec + " " + tcMainstring + " ";
                    lcSqlExec = lcSqlExec + " " + tcSubString + " ";

                    dt = cijobj.Ld_Datatable(lcSqlExec);
                    p_Error = cijobj.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                    {
                        throw new Exception(p_Error);
                    }
                    return dt;
                }


            }

            finally
            {
                // Runs whether the query succeeded, returned or threw.
                DBConnection.Kill(cijobj);
            }



        }

        /// <summary>
        /// Logs an option-history entry and then runs the insert/update/delete procedure. It
        /// returns StringConstants.Success, or the exception message if anything fails.
        /// </summary>
        public string GetTerminalBrokerageUpdate(Model.TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {


            string strRes = null;
            string lcLdSQL = string.Empty;
            DbCommand cmd = null;
            // UserAction arrives as "action|flag". The flag chooses the history form number and
            // the procedure, and the action alone is compared below.
            string[] LdBrowseType = UserAction.Split(new string[] { StringConstants.PIPE }, StringSplitOptions.None);
            if (LdBrowseType != null && LdBrowseType.Length > 1)
            {
                UserAction = LdBrowseType[0];
                lcLdSQL = LdBrowseType[1];
            }

            try
            {
                // Only the add-new, edit and delete operation constants build a command. The value
                // sent to the procedure as in_useraction comes from the parameter object, not from
                // this string.
                if (UserAction == ParameterConstants.OP_ADDNEW | UserAction == ParameterConstants.OP_EDIT | UserAction == ParameterConstants.OP_DELETE)
                {
                    string lcstrHistory = " Void SP_InsertOptionHistories(" + vTerminalBrokerageParam.icbrokcode + ",";
                    // The history text maps the operation to 'INSERT', 'UPDATE' or 'DELETE', e.g.
                    // brokerage code B7 with an edit gives " Void SP_InsertOptionHistories(B7,
                    // 'UPDATE',".
                    lcstrHistory += (UserAction == ParameterConstants.OP_ADDNEW ? " 'INSERT'" : (UserAction == ParameterConstants.OP_EDIT ? " 'UPDATE'" : " 'DELETE'")) + "" + ",";
                    string UserActionType = StringConstants.formTerminalBrokerage;
                    // The form number recorded in history is 1843, or 3026 when the flag matches
                    // tsnew.
                    int FormNumber = 1843;
                    if (lcLdSQL == StringConstants.tsnew)
                    {
                        lcstrHistory = " Void SP_InsertOptionHistories(" + vTerminalBrokerageParam.icbrokcode + ",";
                        lcstrHistory += (UserAction == ParameterConstants.OP_ADDNEW ? " 'INSERT'" : (UserAction == ParameterConstants.OP_EDIT ? " 'UPDATE'" : " 'DELETE'")) + "" + ",";
                        UserActionType = StringConstants.formTerminalBrokerage;
                        FormNumber = 3026;
                    }
                    // History is written before the procedure runs, so an action is logged even if
                    // the procedure then fails. If this write throws, the procedure is skipped and
                    // the message is returned.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(UserActionType, lcstrHistory, FormNumber, ((int)OptionType.Others).ToString(), "", "", 0, true, 1);
                    // The same flag that chose the form number picks the stored procedure, so
                    // history and write always refer to the same variant.
                    if (lcLdSQL == StringConstants.tsnew)
                        cmd = ObjConn.GetStoredProcCommand("InsertAndUpdateTerminalBrokerage");
                    else
                        cmd = ObjConn.GetStoredProcCommand("InsertUpdateDeleteTerminalBrokerage");

                    ObjConn.AddInParameter(cmd, "in_FirmNo", DbType.String, vTerminalBrokerageParam.icfirmnumber);
                    ObjConn.AddInParameter(cmd, "in_finyear", DbType.String, vTerminalBrokerageParam.icfinancialyear);
                    ObjConn.AddInParameter(cmd, "in_useraction", DbType.String, vTerminalBrokerageParam.icuseraction);
                    // The broker code is trimmed before it is sent, so a null code throws here and
                    // the message is returned.
                    ObjConn.AddInParameter(cmd, "in_brokerCode", DbType.String, vTerminalBrokerageParam.icbrokcode.Trim());
                    ObjConn.AddInParameter(cmd, "in_Terminal", DbType.String, vTerminalBrokerageParam.icterminal);
                    ObjConn.AddInParameter(cmd, "in_Default", DbType.String, vTerminalBrokerageParam.icbrokdefault);
                    ObjConn.AddInParameter(cmd, "in_mainbrok", DbType.Double, vTerminalBrokerageParam.incontractbrok);
                    ObjConn.AddInParameter(cmd, "in_brokerDetails", DbType.String, vTerminalBrokerageParam.icbrokdetail);
                    ObjConn.AddInParameter(cmd, "in_mainbrok", DbType.String, vTerminalBrokerageParam.incontractbrok);
                    ObjConn.AddInParameter(cmd, "in_mincharges", DbType.String, vTerminalBrokerageParam.icminbothside);
                    ObjConn.AddInParameter(cmd, "in_codebrokage", DbType.String, vTerminalBrokerageParam.infarcontractbrok);
                }


                // The affected-row count is not checked, so success is reported whenever the call
                // does not throw.
                int stat = ObjConn.ExecuteNonQuery(cmd);
                strRes = StringConstants.Success;
                return strRes;
            }
            catch (Exception expe)
            {
                // Failures become the returned string, so callers must compare the text with
                // StringConstants.Success.
                strRes = expe.Message;

            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return strRes;
        }

        /// <summary>
        /// Turns a value into a quoted SQL literal. Backslashes are doubled as well as single
        /// quotes, e.g. O'Ne\l becomes 'O''Ne\\l'. A null value throws NullReferenceException.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return "'" + value.Replace("\\", "\\\\").Replace("'", "''") + "'";
        }



        #endregion

    }
}
