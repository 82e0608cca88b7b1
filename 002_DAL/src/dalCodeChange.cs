/*
 * Runs the data-access side of code-change jobs against Oracle: client, branch and scrip code
 * changes, plus a default path that handles UCIC codes. It checks old and new codes, records
 * requests in MA_CODECHANGE_HEADER, runs the matching stored procedure and then writes the outcome
 * back to the header row. The OptionName string picks the branch in nearly every method, and any
 * value other than ClntCodeChange, BranchCdChange or ScripCdChange falls into the UCIC path. Two
 * data paths run side by side: the Enterprise Library Database in _ifDB for single SQL statements,
 * and the Oracle connection on objldclasslibrary for transactions, stored procedures and
 * array-bound inserts. The methods share the sqlStmt, Cmd and gcResultMessage fields, so one
 * instance should run only one operation at a time. A typical sequence gathers codes with
 * GetDetailsfromtblbrchreq or GetdetailsforImport, records them with InsertCodeChange or
 * InsertBrCode, and applies them with GetCodeChangeUpdate.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;


    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Oracle.ManagedDataAccess.Types;
    using Oracle.ManagedDataAccess.Client;

    public partial class dalCodeChange
    {
        /// <summary>
        /// Database built from the current user in the constructor. UpdateCodeChangeStatus and
        /// InsertCodeChange run their statements through it, apart from the Oracle transaction on
        /// gcConn.
        /// </summary>
        private Database _ifDB;
        /// <summary>
        /// Today's date with the time cut to midnight, fixed when the object is built. The UCIC
        /// insert stores it as the job start date and the UCIC status update matches on it.
        /// </summary>
        private DateTime gdTransDate;
        /// <summary>
        /// Holds the message of the last exception caught in GetCodeChangeUpdate's inner handler so
        /// the outer handler can add it to the trace it writes.
        /// </summary>
        private String gcErrormessage;
        modUser pvCurrUserObj;
        /// <summary>
        /// Carries the Oracle connection (gcConn), the firm number, the data adapter and the last
        /// error text. Several public methods pass it to DBConnection.Kill in their finally blocks.
        /// </summary>
        Ldcommon.ldclasslibrary objldclasslibrary = null;
        /// <summary>
        /// Last status text set by UpdateCodeChangeStatus or InsertCodeChange: 'Update',
        /// 'Inserted', a check result or an exception message.
        /// </summary>
        private string gcResultMessage = string.Empty;
        /// <summary>
        /// Command shared between methods. UpdateCodeChangeStatus and InsertCodeChange set it and
        /// dispose it in their finally blocks, and GetCodeChangeUpdate's finally block disposes it
        /// again.
        /// </summary>
        private DbCommand Cmd = null;
        /// <summary>
        /// Shared SQL text buffer. Every check, insert and update overwrites it, so its value only
        /// means something right after the method that built it.
        /// </summary>
        private string sqlStmt = string.Empty;

        // constructor
        public dalCodeChange(modUser vCurrUserObj)
        {

            // Created first because Initconnection is handed this instance, and later methods read
            // gcConn, gcFirmnumber and gcErrormessage from it.
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj; //user information  

            // The Database used for plain SQL commands is chosen from the user's details.
            _ifDB = DBHelper.GetDatabase(CurrUserObj);

            // Create Common connection
            string lErrorMessage = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

            // Formatting the current time as yyyy/MM/dd and parsing it back drops the time part.
            // For example, a call at 14:30 gives that same day at 00:00, so the later yyyy/MM/dd
            // text matches CJOBSTARTDATE on whole days.
            gdTransDate = System.DateTime.ParseExact(DateTime.Now.ToString("yyyy/MM/dd"), "yyyy/MM/dd", new CultureInfo("en-US"));
        }

        /// <summary>
        /// Private wrapper over pvCurrUserObj, set once in the constructor and read for the firm
        /// number, financial year and user name.
        /// </summary>
        modUser CurrUserObj
        {
            get
            {
                return pvCurrUserObj;
            }
            set
            {
                pvCurrUserObj = value;
            }
        }

        /// <summary>
        /// Reads the constraint width and type stored under CODECHANGE in CLASS_CNSTR, with NVL
        /// turning a null width into 0. A null or empty result is thrown as 'No record/s', so
        /// callers always get at least one row or an exception.
        /// </summary>
        public DataTable GetCodeChangeConstraints()
        {
            string lcSql = string.Empty;


            lcSql = "SELECT NVL(NCONSTRWIDTH,0) AS NCONSTRWIDTH, NVL(CCONSTRTYPE,'') AS CCONSTRTYPE FROM CLASS_CNSTR WHERE CCONSTRCODE ='CODECHANGE' ";
            // Data available in Dataset?						
            DataTable DtConstraint = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
            if (DtConstraint != null && DtConstraint.Rows.Count > 0)
                return DtConstraint; 
            else
                throw new Exception("No record/s");

        }

        /// <summary>
        /// Applies one code change. It checks the old code with CheckClientCode, logs the request,
        /// runs the stored procedure chosen by OptionName on gcConn, then writes the header status
        /// through UpdateCodeChangeStatus and commits. It returns 'SUCCESS', the joint-holding
        /// message for client changes, 'No :Proc executed for ' when the check fails, or error
        /// text. Errors that ErrorHelper flags in the outer handler are rethrown.
        /// </summary>
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            DataTable dtCodeChange = new DataTable();
            string lcResultMessage = string.Empty;
            OracleTransaction objTran = null;
            OracleCommand objCmd = new OracleCommand();
            // The transaction is begun on the shared connection before the check runs. Commit is
            // called only on the success branches and Rollback only in the catch blocks.
            objTran = objldclasslibrary.gcConn.BeginTransaction();
            objCmd.Parameters.Clear();
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.Connection = objldclasslibrary.gcConn;
            string lcSProcName = string.Empty;
            string lcLogOptionName = string.Empty;
            string tcPartyCodeState = string.Empty;
            int tnEventCode = 0;
            // The firm and financial-year parameters are built once for all options. The UCIC
            // branch adds only the firm parameter.
            OracleParameter objLDPar1 = new OracleParameter("tcFirmNumber", OracleDbType.Char, 10);
            OracleParameter objLDPar2 = new OracleParameter("tcFinYear", OracleDbType.Char, 9);
            try
            {
                try
                {
                    // CheckClientCode returns the literal text 'NULL' when the old code is found,
                    // not a null reference. Any other result skips the procedure entirely.
                    lcResultMessage = CheckClientCode(vCodeChangeParam, OptionName);
                    if (lcResultMessage == "NULL")
                    {
                        if (OptionName == "ClntCodeChange")
                        {
                            // Client change: the old client code goes into a 10-character
                            // parameter, and tcClientCodeNew is filled from CNEWBRANCHCODE in a
                            // 4-character parameter.
                            lcSProcName = "SP_CLNT_CHANGE";
                            // Builds a tilde-separated label and value log line of the form
                            // OldClientcode~START DATE~dd/MM/yyyy~END DATE~dd/MM/yyyy, followed by
                            // the old client, old branch and new branch codes.
                            lcLogOptionName = "OldClientcode~START DATE~" + vCodeChangeParam.DSTARTDATE.ToString("dd/MM/yyyy") +
                                             "~END DATE~" + vCodeChangeParam.DENDDATE.ToString("dd/MM/yyyy") + " ";
                            lcLogOptionName = lcLogOptionName + "~COLDCLIENTCODE=" + vCodeChangeParam.COLDCLIENTCODE
                                             + "~COLDBRANCHCODE=" + vCodeChangeParam.COLDBRANCHCODE
                                             + "~CNEWBRANCHCODE=" + vCodeChangeParam.CNEWBRANCHCODE;
                            // The event code classes the OptionHistory entry below under
                            // participant change.
                            tnEventCode = (int)LDLogList.ParticipantChanged;
                            OracleParameter objLDpar3 = new OracleParameter("tcClientCodeOld", OracleDbType.Char, 10);
                            OracleParameter objLDpar4 = new OracleParameter("tcClientCodeNew", OracleDbType.Char, 4);

                            objCmd.Parameters.Add(objLDPar1).Value = this.CurrUserObj.FirmNumber;
                            objCmd.Parameters.Add(objLDPar2).Value = this.CurrUserObj.FinancialYear;
                            objCmd.Parameters.Add(objLDpar3).Value = vCodeChangeParam.COLDCLIENTCODE;
                            objCmd.Parameters.Add(objLDpar4).Value = vCodeChangeParam.CNEWBRANCHCODE;
                        }
                        else if (OptionName == "BranchCdChange")
                        {
                            // Branch change: the old and new branch codes go in 4-character
                            // parameters, and the old client code is also passed as
                            // tcPartyCodeState.
                            lcSProcName = "SP_BRAN_CHANGE";
                            lcLogOptionName = "OldBranchCode~START DATE~" + vCodeChangeParam.DSTARTDATE.ToString("dd/MM/yyyy") +
                                             "~END DATE~" + vCodeChangeParam.DENDDATE.ToString("dd/MM/yyyy") + " ~";
                            lcLogOptionName = lcLogOptionName + "~COLDCLIENTCODE=" + vCodeChangeParam.COLDCLIENTCODE
                                             + "~OLDBRANCHCODE=" + vCodeChangeParam.COLDBRANCHCODE
                                             + "~NEWBRANCHCODE=" + vCodeChangeParam.CNEWBRANCHCODE;
                            tnEventCode =  (int)LDLogList.BranchCodeChanged;
                            OracleParameter objLDpar3 = new OracleParameter("tcBranCodeOld", OracleDbType.Char, 4);
                            OracleParameter objLDpar4 = new OracleParameter("tcBranCodeNew", OracleDbType.Char, 4);
                            OracleParameter objLDpar5 = new OracleParameter("tcPartyCodeState", OracleDbType.Char, 10);


                            objCmd.Parameters.Add(objLDPar1).Value = this.CurrUserObj.FirmNumber;
                            objCmd.Parameters.Add(objLDPar2).Value = this.CurrUserObj.FinancialYear;
                            objCmd.Parameters.Add(objLDpar3).Value = vCodeChangeParam.COLDBRANCHCODE;
                            objCmd.Parameters.Add(objLDpar4).Value = vCodeChangeParam.CNEWBRANCHCODE;
                            objCmd.Parameters.Add(objLDpar5).Value = vCodeChangeParam.COLDCLIENTCODE;
                        }
                        else if (OptionName == "ScripCdChange")
                        {
                            // Scrip change: the procedure receives the firm, financial year and
                            // old and new scrip codes.
                            lcSProcName = "sp_scrip_change";
                            lcLogOptionName = "OldScripCode~START DATE~" + vCodeChangeParam.DSTARTDATE.ToString("dd/MM/yyyy") +
                                             "~END DATE~" + vCodeChangeParam.DENDDATE.ToString("dd/MM/yyyy") + " ";
                            lcLogOptionName = lcLogOptionName + "~COLDSCRIPCODE=" + vCodeChangeParam.COLDSCRIPCODE
                                             + "~CNEWSCRIPCODE=" + vCodeChangeParam.CNEWSCRIPCODE;
                            tnEventCode =  (int)LDLogList.ScripCodeChanged;
                            OracleParameter objLDpar3 = new OracleParameter("lccscripcodeold", OracleDbType.Char);
                            OracleParameter objLDpar4 = new OracleParameter("lccscripcodenew", OracleDbType.Char);


                            objCmd.Parameters.Add(objLDPar1).Value = this.CurrUserObj.FirmNumber;
                            objCmd.Parameters.Add(objLDPar2).Value = this.CurrUserObj.FinancialYear;
                            objCmd.Parameters.Add(objLDpar3).Value = vCodeChangeParam.COLDSCRIPCODE;
                            objCmd.Parameters.Add(objLDpar4).Value = vCodeChangeParam.CNEWSCRIPCODE;

                        }
                        else
                        {
                            // Default branch: any OptionName not matched above is treated as a
                            // UCIC change. No financial-year parameter is sent and the nominee
                            // flag is always '0'.
                            lcSProcName = "SP_BENE_CHANGE";
                            lcLogOptionName = "OldUCIC~START DATE~" + vCodeChangeParam.DSTARTDATE.ToString("dd/MM/yyyy") +
                                             "~END DATE~" + vCodeChangeParam.DENDDATE.ToString("dd/MM/yyyy") + " ";
                            lcLogOptionName = lcLogOptionName + "~COLDUCICCODE=" + vCodeChangeParam.COLDCLIENTCODE
                                             + "~CNEWUCICCODE=" + vCodeChangeParam.CNEWCLIENTCODE;
                            tnEventCode =  (int)LDLogList.UCICChanged;
                            OracleParameter objLDpar3 = new OracleParameter("tcUciccodeold", OracleDbType.Char);
                            OracleParameter objLDpar4 = new OracleParameter("tcUciccodenew", OracleDbType.Char);
                            OracleParameter objLDpar5 = new OracleParameter("tnNomineeFlag", OracleDbType.Char, 1);


                            objCmd.Parameters.Add(objLDPar1).Value = this.CurrUserObj.FirmNumber;
                            objCmd.Parameters.Add(objLDpar3).Value = vCodeChangeParam.COLDCLIENTCODE;
                            objCmd.Parameters.Add(objLDpar4).Value = vCodeChangeParam.CNEWCLIENTCODE;
                            objCmd.Parameters.Add(objLDpar5).Value = "0";


                        }
                        // The request is logged before the procedure runs, so a run that then
                        // fails still leaves a log entry.
                        new dalLDClassLibrary(CurrUserObj).OptionHistory("Info", lcLogOptionName, tnEventCode, "Update", "", "", 0, true);
                        objCmd.CommandText = lcSProcName;
                        // Runs the procedure named in CommandText with the parameters added for
                        // the chosen option. The affected-row count is not used.
                        int lnResult = objCmd.ExecuteNonQuery();

                        // After a client change, an old party code that still holds a CCIDNO stops
                        // completion. In that case the header is not updated, the transaction is
                        // not committed, and the result is the joint-holding message with that
                        // value.
                        if (OptionName == "ClntCodeChange")
                        {
                            sqlStmt = "SELECT NVL(CCIDNO,'') as ErrorOut ";
                            sqlStmt += "FROM MA_CLIENTMASTER ";
                            // The firm number and trimmed old code are placed in quotes after
                            // EscapeSql doubles any single quotes.
                            sqlStmt += "WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND TRIM(CPARTY_CODE) = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE.Trim()) + "' AND CCIDNO IS NOT NULL ";
                            //Data available in Dataset?						
                            objldclasslibrary.moDataadapter = new OracleDataAdapter(sqlStmt, objldclasslibrary.gcConn);
                            objldclasslibrary.moDataadapter.Fill(dtCodeChange);
                            if (dtCodeChange.Rows.Count > 0)
                            {
                                lcResultMessage = "Old PartyCode Jointly Hold the UCIC Ref No as" + dtCodeChange.Rows[0]["ErrorOut"].ToString();
                            }
                            else
                            {
                                // The header status goes through _ifDB before Commit on gcConn, so
                                // the two run on separate command paths.
                                UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                                objTran.Commit();
                                lcResultMessage = "SUCCESS";
                            }
                        }
                        else
                        {

                            UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                            objTran.Commit();
                            lcResultMessage = "SUCCESS";
                        }
                    }
                    else
                        lcResultMessage = "No :Proc executed for ";
                }
                catch (Exception e)
                {
                    // A failed client change repeats the joint-holding query. If ErrorHelper flags
                    // the error, the result is either the holding message or, when no CCIDNO row
                    // exists, a status update plus the helper's text under the same prefix.
                    // Control then reaches the method's final return.
                    if (OptionName == "ClntCodeChange")
                    {
                        sqlStmt = "SELECT NVL(CCIDNO,'') as ErrorOut ";
                        sqlStmt += "FROM MA_CLIENTMASTER ";
                        sqlStmt += "WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND TRIM(CPARTY_CODE) = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE.Trim()) + "' AND CCIDNO IS NOT NULL ";
                        // Data available in Dataset?						
                        objldclasslibrary.moDataadapter = new OracleDataAdapter(sqlStmt, objldclasslibrary.gcConn);
                        int lnRow = objldclasslibrary.moDataadapter.Fill(dtCodeChange);
                        gcErrormessage = e.Message;
                        if (ErrorHelper.HasError(gcErrormessage, out lcResultMessage))
                        {
                            if (dtCodeChange.Rows.Count > 0)
                            {
                                lcResultMessage = "Old PartyCode Jointly Hold the UCIC Ref No as" + dtCodeChange.Rows[0]["ErrorOut"].ToString();
                            }
                            else
                            {
                                UpdateCodeChangeStatus(vCodeChangeParam, OptionName);
                                lcResultMessage = "Old PartyCode Jointly Hold the UCIC Ref No as" + lcResultMessage;
                            }
                        }
                    }
                    else if (OptionName == "BranchCdChange")
                    {
                        // An error containing 'Cannot read that as a ' is mapped to a
                        // missing-old-branch message. Other text is appended to lcResultMessage,
                        // which still holds CheckClientCode's result, so a procedure failure reads
                        // as 'NULL' followed by the exception text.
                        if (e.Message.Contains("Cannot read that as a "))
                            lcResultMessage = "Old Branch Code does not exists in LMS";
                        else
                            lcResultMessage += e.Message;
                        objTran.Rollback();
                        return lcResultMessage;
                    }
                    else
                    {
                        // Scrip and UCIC failures also append to the check result ('NULL' plus the
                        // message), roll back and return without rethrowing.
                        lcResultMessage += e.Message;

                        objTran.Rollback();
                        return lcResultMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything that escapes the inner handler, such as a failing Rollback,
                // ErrorHelper call or status update. It writes the inner message, outer message
                // and stack trace to a log file, then rolls back. A message that ErrorHelper flags
                // is rethrown as a new exception; otherwise the text is returned.
                string lctrace = "InnerException: " + gcErrormessage + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
                XmlFileWriter.FileWrite(@"C:\WINDOWS\Temp\CodeChange.log", lctrace);
                lcResultMessage = lcResultMessage + ex.Message;
                objTran.Rollback();
                if (ErrorHelper.HasError(ex.Message, out lcResultMessage))
                    throw new Exception(lcResultMessage);
                return lcResultMessage;
            }
            finally
            {
                // Disposes the shared Cmd field that UpdateCodeChangeStatus may have set during
                // this call.
                if (Cmd != null)
                    Cmd.Dispose();
            }

            // Reached after success, the joint-holding outcome, a failed check, or the
            // client-change catch path.
            return lcResultMessage;
        }

        /// <summary>
        /// Writes CSTATUS and CREMARKS from the parameter object to the matching
        /// MA_CODECHANGE_HEADER rows, with a WHERE clause that differs per option. It runs through
        /// _ifDB, not the gcConn transaction. Any failure is stored in gcResultMessage and
        /// rethrown.
        /// </summary>
        public void UpdateCodeChangeStatus(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            try
            {
                /* Update the Column with Success Status */

                if (OptionName == "ClntCodeChange")
                {
                    // Client rows are matched on the old client code, with CNEWBRANCHCODE as the
                    // new code. This is the same pair InsertCodeChange stores for client changes.
                    sqlStmt = "UPDATE MA_CODECHANGE_HEADER SET CSTATUS = '" + EscapeSql(vCodeChangeParam.CSTATUS) + "' " +
                              ",CREMARKS = '" + EscapeSql(vCodeChangeParam.CREMARKS) + "' ";
                    sqlStmt = sqlStmt + " WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "'";
                    sqlStmt = sqlStmt + " AND CEXGCODEOLD = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "' " +
                                   "AND CEXGCODENEW = '" + EscapeSql(vCodeChangeParam.CNEWBRANCHCODE) + "' ";
                }
               else if (OptionName == "BranchCdChange")
                {
                    sqlStmt = "UPDATE MA_CODECHANGE_HEADER SET CSTATUS = '" + EscapeSql(vCodeChangeParam.CSTATUS) + "' " +
                              ",CREMARKS = '" + EscapeSql(vCodeChangeParam.CREMARKS) + "' ";
                    // Branch rows are also limited to option 'BRNCHCODCHN' and to a CFINYEAR that
                    // compares greater than the current year as four-digit text.
                    sqlStmt = sqlStmt + " WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND CFINYEAR > " +
                               " To_Char(Sysdate,'yyyy') AND CCODECHGOPT = 'BRNCHCODCHN' ";
                    sqlStmt = sqlStmt + " AND CEXGCODEOLD = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "' " +
                                   "AND CEXGCODENEW = '" + EscapeSql(vCodeChangeParam.CNEWBRANCHCODE) + "' ";
                }
                else if (OptionName == "ScripCdChange")
                {
                    // Scrip rows are matched on firm and the old and new scrip codes only, with no
                    // option or year filter.
                    sqlStmt = "UPDATE MA_CODECHANGE_HEADER SET CSTATUS = '" + EscapeSql(vCodeChangeParam.CSTATUS) + "' " +
                              ",CREMARKS = '" + EscapeSql(vCodeChangeParam.CREMARKS) + "' ";
                    sqlStmt = sqlStmt + " WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "'";
                    sqlStmt = sqlStmt + " AND CEXGCODEOLD = '" + EscapeSql(vCodeChangeParam.COLDSCRIPCODE) + "' " +
                                   "AND CEXGCODENEW = '" + EscapeSql(vCodeChangeParam.CNEWSCRIPCODE) + "' ";
                }
                else 
                {
                    // UCIC rows must have CFINYEAR equal to the current year text, option
                    // 'BENEFCODCHN' and CJOBSTARTDATE equal to gdTransDate. InsertCodeChange
                    // stores gdTransDate for UCIC rows, so an update from an object built on a
                    // later day finds no row.
                    sqlStmt = "UPDATE MA_CODECHANGE_HEADER SET CSTATUS = '" + EscapeSql(vCodeChangeParam.CSTATUS) + "' " +
                              ", CREMARKS = '" + EscapeSql(vCodeChangeParam.CREMARKS) + "' ";
                    sqlStmt = sqlStmt + " WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND CFINYEAR = " +
                               " To_Char(Sysdate,'yyyy') AND CCODECHGOPT = 'BENEFCODCHN' " +
                               " AND CEXGCODEOLD = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "' ";
                    sqlStmt = sqlStmt + "AND CEXGCODENEW = '" + EscapeSql(vCodeChangeParam.CNEWCLIENTCODE) + "' " +
                                   "AND CJOBSTARTDATE = '" + gdTransDate.ToString("yyyy/MM/dd") + "'";
                }

                // The command is kept in the shared Cmd field so that this method's finally block,
                // and GetCodeChangeUpdate's, can dispose it.
                Cmd = _ifDB.GetSqlStringCommand(sqlStmt);
                _ifDB.ExecuteNonQuery(Cmd);
                gcResultMessage = "Update";
            }
            catch (Exception SqlEx)
            {
                gcResultMessage = SqlEx.Message;
                // A bare throw keeps the original stack trace. GetCodeChangeUpdate's handlers
                // decide what the caller finally sees.
                throw;
            }
            finally
            {
                if (Cmd != null)
                    Cmd.Dispose();
            }
        }

        /// <summary>
        /// Checks that the new code exists: in the branch master for client and branch changes,
        /// otherwise in the scrip master. It writes 'NULL' when found or 'No Record' into the
        /// caller's CREMARKS and returns that value, so the passed object changes as a side effect.
        /// </summary>
        public string CheckBranchcode(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            DataTable DtResult = new DataTable();
            if (OptionName == "ClntCodeChange" || OptionName == "BranchCdChange")
            {
                sqlStmt = "SELECT a.cbranch_code FROM  mb_branch_master  a";
                // Filters on the firm number held by objldclasslibrary, not the user object's
                // FirmNumber used elsewhere in this class.
                sqlStmt = sqlStmt + " WHERE a.cfirmno = '" + EscapeSql(objldclasslibrary.gcFirmnumber) + "'";
                sqlStmt = sqlStmt + " AND cbranch_code = '" + EscapeSql(vCodeChangeParam.CNEWBRANCHCODE) + "' ";
                DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStmt, true);
                if (DtResult != null && DtResult.Rows.Count > 0)
                {
                    vCodeChangeParam.CREMARKS = "NULL";
                }
                else
                {
                    vCodeChangeParam.CREMARKS = "No Record";
                }

            }
            else
            {
                // Every other option, UCIC included, looks up the new scrip code.
                sqlStmt = "SELECT a.ccscr_code FROM  ma_scripmaster a";
                sqlStmt = sqlStmt + " WHERE a.cfirm_code = '" + EscapeSql(objldclasslibrary.gcFirmnumber) + "'";
                sqlStmt = sqlStmt + " AND a.CSCR_CODE = '" + EscapeSql(vCodeChangeParam.CNEWSCRIPCODE) + "' ";
                DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStmt, true);
                if (DtResult != null && DtResult.Rows.Count > 0)
                {
                    vCodeChangeParam.CREMARKS = "NULL";
                }
                else
                {
                    vCodeChangeParam.CREMARKS = "No Record";
                }

            }
            return vCodeChangeParam.CREMARKS;
        }

        /// <summary>
        /// Runs the same lookup as CheckBranchcode's branch case, but for the old branch code. It
        /// overwrites CREMARKS in the same way.
        /// </summary>
        public string CheckOldBranchcode(ModClientCodeChange vCodeChangeParam)
        {
            DataTable DtResult = new DataTable();
            sqlStmt = "SELECT a.cbranch_code FROM  mb_branch_master  a";
            sqlStmt = sqlStmt + " WHERE a.cfirmno = '" + EscapeSql(objldclasslibrary.gcFirmnumber) + "'";
            sqlStmt = sqlStmt + " AND cbranch_code = '" + EscapeSql(vCodeChangeParam.COLDBRANCHCODE) + "' ";
            DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStmt, true);
            if (DtResult != null && DtResult.Rows.Count > 0)
            {
                vCodeChangeParam.CREMARKS = "NULL";
            }
            else
            {
                vCodeChangeParam.CREMARKS = "No Record";
            }
            return vCodeChangeParam.CREMARKS;
        }

        /// <summary>
        /// Bulk-inserts branch-change header rows with one array-bound INSERT inside a gcConn
        /// transaction. It returns 'true' on success; on failure it rolls back and rethrows.
        /// </summary>
        public string InsertBrCode(List<ModClientCodeChange> mInsertList, DateTime jobStartDate)
        {
            OracleCommand cmd = objldclasslibrary.gcConn.CreateCommand();
            OracleTransaction trans = null;
            string lcFirmNumber = string.Empty;
            List<string> ldjobstdate = new List<string>();
            List<string> lcCLCODE = new List<string>();
            List<string> lcNewBrCode = new List<string>();
            List<string> lcOldBrCode = new List<string>();
            List<string> lcRemakrs = new List<string>();
            try
            {

                for (int i = 0; i <= mInsertList.Count - 1; i++)
                {
                    // ldjobstdate only serves as the set of client codes already taken, so
                    // duplicates are dropped and the first occurrence wins. For example, three
                    // items with old codes A, B, A give two rows, and row A uses the first item's
                    // branch codes and remarks.
                    int in_itemindex = ldjobstdate.IndexOf(mInsertList[i].COLDCLIENTCODE);
                    if (in_itemindex < 0)
                    {

                        ldjobstdate.Add(mInsertList[i].COLDCLIENTCODE);
                        lcCLCODE.Add(mInsertList[i].COLDCLIENTCODE);
                        lcNewBrCode.Add(mInsertList[i].CNEWBRANCHCODE);
                        lcOldBrCode.Add(mInsertList[i].COLDBRANCHCODE);
                        lcRemakrs.Add(mInsertList[i].CREMARKS);

                    }

                }

                cmd.CommandType = CommandType.Text;
                // The transaction is bound to the command before execution, so the whole array
                // insert commits or rolls back as one unit.
                trans = objldclasslibrary.gcConn.BeginTransaction();
                cmd.Transaction = trans;

                OracleParameter pCCLCode = new OracleParameter("cCCLCode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter pCNewBrCode = new OracleParameter("cCNewBrCode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter pOldBrCode = new OracleParameter("cOldBrCode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter pCReamarks = new OracleParameter("cCReamarks", OracleDbType.Char, ParameterDirection.Input);

                var strComm = "INSERT INTO MA_CODECHANGE_HEADER ";
                strComm += "(CFIRM_CODE,CEXGCODEOLD,CEXGCODENEW,CLAST_MODIFIED_BY,CJOBSTARTDATE,CFILLER_1,CREMARKS,CCODECHGOPT) ";
                strComm += "VALUES (";
                // The firm, user, job date and the fixed option 'BRNCHCODCHN' are literals in the
                // SQL text, so they are the same for every row. Only the four named parameters
                // vary per row, and the old branch code is stored in CFILLER_1.
                strComm = strComm + "'" + EscapeSql(CurrUserObj.FirmNumber) + "',:cCCLCode,:cCNewBrCode,";
                strComm = strComm + "'" + EscapeSql(CurrUserObj.UserName) + "','" + jobStartDate.ToString("yyyy/MM/dd") +
                          "',:cOldBrCode,:cCReamarks,'BRNCHCODCHN')";


                cmd.CommandText = strComm;
                cmd.CommandType = CommandType.Text;
                // BindByName matches the :name placeholders to parameters by name. ArrayBindCount
                // makes ODP.NET run the statement once per element of the bound arrays, so all
                // four arrays must have this count, which they do because the lists are filled
                // together.
                cmd.BindByName = true;
                cmd.ArrayBindCount = Convert.ToInt32(ldjobstdate.Count());
                pCCLCode.Value = lcCLCODE.ToArray();
                pCNewBrCode.Value = lcNewBrCode.ToArray();
                pOldBrCode.Value = lcOldBrCode.ToArray();
                pCReamarks.Value = lcRemakrs.ToArray();
                // Parameters are cleared and then added after their values are set. Because of
                // BindByName, the order of Add does not matter.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(pCCLCode);
                cmd.Parameters.Add(pCNewBrCode);
                cmd.Parameters.Add(pOldBrCode);
                cmd.Parameters.Add(pCReamarks);
                int lcrows = cmd.ExecuteNonQuery();

                trans.Commit();
            }
            catch (Exception E)
            {
                trans.Rollback();
                // throw E rethrows the same exception object, with its stack trace restarted at
                // this line.
                throw E;
            }
            return "true";
        }

        /// <summary>
        /// Records one code-change request in MA_CODECHANGE_HEADER through _ifDB after
        /// CheckClientCode succeeds. It returns 'Inserted', 'No :Proc executed for ', or an
        /// exception message, since insert errors are caught and returned as text.
        /// </summary>
        public string InsertCodeChange(ModClientCodeChange vCodeChangeParam, string optionName, DateTime jobStartDate)
        {

            string strHeader = string.Empty;

            try
            {

                gcResultMessage = CheckClientCode(vCodeChangeParam, optionName);
                if (gcResultMessage == "NULL")
                {

                    if (optionName == "ClntCodeChange")
                    {

                        // strHeader becomes the CCODECHGOPT value of the inserted row.
                        strHeader = "CNEWCLIENTCODE";
                        // CheckBranchcode overwrites CREMARKS with 'NULL' or 'No Record' before
                        // the insert, so the stored remark shows whether the new branch exists.
                        // The row is inserted either way.
                        gcResultMessage = CheckBranchcode(vCodeChangeParam, optionName);
                        sqlStmt = "INSERT INTO MA_CODECHANGE_HEADER ";
                        sqlStmt += "(CFIRM_CODE,CEXGCODEOLD,CEXGCODENEW,CLAST_MODIFIED_BY,CJOBSTARTDATE,CFILLER_1,CREMARKS,CCODECHGOPT) ";
                        sqlStmt += "VALUES (";
                        sqlStmt = sqlStmt + "'" + EscapeSql(CurrUserObj.FirmNumber) + "','" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "',";
                        sqlStmt = sqlStmt +
                          "'" + EscapeSql(vCodeChangeParam.CNEWBRANCHCODE) + "'," +
                         "'" + EscapeSql(CurrUserObj.UserName) + "'," +
                         "'" + jobStartDate.ToString("yyyy/MM/dd") + "'," +
                         "'" + EscapeSql(vCodeChangeParam.COLDBRANCHCODE) + "'," +
                         "'" + EscapeSql(vCodeChangeParam.CREMARKS) + "'," +
                         "'" + strHeader + "')";

                    }
                    else if (optionName == "BranchCdChange")
                    {
                        strHeader = "CNEWBRANCHCODE";
                        // CheckBranchcode runs right after the old-branch check and overwrites
                        // CREMARKS, so the row stores only the new-branch outcome.
                        gcResultMessage = CheckOldBranchcode(vCodeChangeParam);
                        gcResultMessage = CheckBranchcode(vCodeChangeParam, optionName);
                        sqlStmt = "INSERT INTO MA_CODECHANGE_HEADER ";
                        sqlStmt += "(CFIRM_CODE,CEXGCODEOLD,CEXGCODENEW,CLAST_MODIFIED_BY,CJOBSTARTDATE,CFILLER_1,CREMARKS,CCODECHGOPT) ";
                        sqlStmt += "VALUES (";
                        sqlStmt = sqlStmt + "'" + EscapeSql(CurrUserObj.FirmNumber) + "','" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "',";
                        sqlStmt = sqlStmt +
                          "'" + EscapeSql(vCodeChangeParam.CNEWBRANCHCODE) + "'," +
                         "'" + EscapeSql(CurrUserObj.UserName) + "'," +
                         "'" + jobStartDate.ToString("yyyy/MM/dd") + "'," +
                         "'" + EscapeSql(vCodeChangeParam.COLDBRANCHCODE) + "'," +
                         "'" + EscapeSql(vCodeChangeParam.CREMARKS) + "'," +
                         "'" + strHeader + "')";
                    }
                    else if (optionName == "ScripCdChange")
                    {
                        strHeader = "CNEWSCRIPCODE";
                        // CheckClientCode already ran above for this option. CheckBranchcode then
                        // sets CREMARKS from the new scrip lookup. Scrip rows leave CFILLER_1
                        // unset.
                        gcResultMessage = CheckClientCode(vCodeChangeParam, optionName);
                        gcResultMessage = CheckBranchcode(vCodeChangeParam, optionName);
                        sqlStmt = "INSERT INTO MA_CODECHANGE_HEADER";
                        sqlStmt += " (CFIRM_CODE,CEXGCODEOLD,CEXGCODENEW,CLAST_MODIFIED_BY,CJOBSTARTDATE,CREMARKS,CCODECHGOPT) ";
                        sqlStmt += "VALUES (";
                        sqlStmt = sqlStmt + "'" + EscapeSql(CurrUserObj.FirmNumber) + "','" + EscapeSql(vCodeChangeParam.COLDSCRIPCODE) + "',";
                        sqlStmt = sqlStmt +
                          "'" + EscapeSql(vCodeChangeParam.CNEWSCRIPCODE) + "'," +
                         "'" + EscapeSql(CurrUserObj.UserName) + "'," +
                         "'" + jobStartDate.ToString("yyyy/MM/dd") + "'," +
                         "'" + EscapeSql(vCodeChangeParam.CREMARKS) + "'," +
                         "'" + strHeader + "')";

                    }
                    else
                    {
                        // UCIC rows use gdTransDate instead of jobStartDate, store the old code
                        // again in CFILLER_1, and set neither remarks nor an option value.
                        sqlStmt = "INSERT INTO  MA_CODECHANGE_HEADER ";
                        sqlStmt += "(CFIRM_CODE,CEXGCODEOLD,CEXGCODENEW,CLAST_MODIFIED_BY,CJOBSTARTDATE,CFILLER_1) ";
                        sqlStmt += "VALUES (";
                        sqlStmt = sqlStmt + "'" + EscapeSql(CurrUserObj.FirmNumber) + "','" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "',";
                        sqlStmt = sqlStmt +
                          "'" + EscapeSql(vCodeChangeParam.CNEWCLIENTCODE) + "'," +
                         "'" + EscapeSql(CurrUserObj.UserName) + "'," +
                         "'" + gdTransDate.ToString("yyyy/MM/dd") + "'," +
                         "'" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE) + "')";

                    }

                    // A single statement runs outside any transaction, so the row is written as
                    // soon as it succeeds.
                    Cmd = _ifDB.GetSqlStringCommand(sqlStmt);
                    _ifDB.ExecuteNonQuery(Cmd);
                    gcResultMessage = "Inserted";
                }
                else
                    gcResultMessage = "No :Proc executed for ";
            }
            catch (Exception E)
            {
                gcResultMessage = E.Message.ToString();
            }
            finally
            {
                if (Cmd != null)
                    Cmd.Dispose();
            }
            return gcResultMessage;
        }

        /// <summary>
        /// Returns the MA_CODECHANGE_COLDTL rows (table and column names) for the firm and option
        /// whose window covers the job. The job start must be on or after CSTART_DATE and the job
        /// end on or before CEND_DATE. Only the first ten characters of each job date are read as
        /// yyyy/mm/dd, so a string shorter than ten makes Substring throw. An empty result throws
        /// 'No record/s'.
        /// </summary>
        public DataTable GetClientCode(string OptionName, string JobStartDate, string JobEndDate)
        {
            DataTable DtClientCode;

            string lcSql = string.Empty;
            if (OptionName == "ClntCodeChange")
            {
                // The option codes in this table are CLNTCODCHN, BRNCHCODCHN, SCRIPCODCHN and, by
                // default, BENEFCODCHN.
                lcSql = "SELECT CFIRM_CODE, CTRANS_TABLE,CTRANSAC_COL, CSCRIPCODE_COL,CTRANSTYPE_COL " +
                "FROM MA_CODECHANGE_COLDTL WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND " +
                             " TO_DATE('" + EscapeSql(JobStartDate.Substring(0, 10)) + "','yyyy/mm/dd' ) >= TO_DATE(CSTART_DATE,'yyyy/mm/dd' ) " +
                            " AND  TO_DATE('" + EscapeSql(JobEndDate.Substring(0, 10)) + "','yyyy/mm/dd' ) <= TO_DATE(CEND_DATE,'yyyy/mm/dd' ) " +
                            " AND CCODECHGOPT ='CLNTCODCHN' ";
            }
            else if (OptionName == "BranchCdChange")
            {
                lcSql = "SELECT CFIRM_CODE, CTRANS_TABLE,CTRANSAC_COL, CSCRIPCODE_COL,CTRANSTYPE_COL " +
                    "FROM MA_CODECHANGE_COLDTL WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND " +
                           "  TO_DATE('" + EscapeSql(JobStartDate.Substring(0, 10)) + "','yyyy/mm/dd' ) >= TO_DATE(CSTART_DATE,'yyyy/mm/dd' ) " +
                            " AND TO_DATE('" + EscapeSql(JobEndDate.Substring(0, 10)) + "','yyyy/mm/dd' ) <= TO_DATE(CEND_DATE,'yyyy/mm/dd' ) " +
                            " AND CCODECHGOPT ='BRNCHCODCHN' ";
            }
            else if (OptionName == "ScripCdChange")
            {
                lcSql = "SELECT CFIRM_CODE, CTRANS_TABLE, CTRANSAC_COL, CSCRIPCODE_COL,CTRANSTYPE_COL " +
                "FROM MA_CODECHANGE_COLDTL WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND " +
                         "  TO_DATE('" + EscapeSql(JobStartDate.Substring(0, 10)) + "','yyyy/mm/dd' ) >= TO_DATE(CSTART_DATE,'yyyy/mm/dd' ) " +
                            " AND TO_DATE('" + EscapeSql(JobEndDate.Substring(0, 10)) + "','yyyy/mm/dd' ) <= TO_DATE(CEND_DATE,'yyyy/mm/dd' ) " +
                            " AND CCODECHGOPT ='SCRIPCODCHN' ";

            }
            else
            {
                lcSql = "SELECT CFIRM_CODE, CTRANS_TABLE,CTRANSAC_COL,CSCRIPCODE_COL,CTRANSTYPE_COL " +
                "FROM MA_CODECHANGE_COLDTL WHERE CFIRM_CODE = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND " +
                          "  TO_DATE('" + EscapeSql(JobStartDate.Substring(0, 10)) + "','yyyy/mm/dd' ) >= TO_DATE(CSTART_DATE,'yyyy/mm/dd' ) " +
                            " AND TO_DATE('" + EscapeSql(JobEndDate.Substring(0, 10)) + "','yyyy/mm/dd' ) <= TO_DATE(CEND_DATE,'yyyy/mm/dd' ) " +
                            " AND CCODECHGOPT ='BENEFCODCHN' ";
            }

            // Data available in Dataset?						
            DtClientCode = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

            if (DtClientCode != null && DtClientCode.Rows.Count > 0)
            {
                return DtClientCode;
            }
            else
            {
                throw new Exception("No record/s");
            }
        }


        /// <summary>
        /// Lists distinct codes from the branch modification request tables for requests modified
        /// within the date range. It logs the request first and always closes the shared connection
        /// through DBConnection.Kill, whatever the outcome.
        /// </summary>
        public DataTable GetDetailsfromtblbrchreq(DateTime tcStartDate, DateTime tcEndDate, string OptionName)
        {
            DataTable lDatatable = null; 

            string lcworkstring = string.Empty;            
            int tnEventcode = 0;
            String lcSql = String.Empty;

            try
            {
                string lcErrorMessage;
                if (OptionName == "ClntCodeChange")
                {
                    // Log text holds the request date range in dd/MM/yyyy form.
                    lcworkstring = "Dateof request=" + tcStartDate.ToString("dd/MM/yyyy") + "~TO=" + tcEndDate.ToString("dd/MM/yyyy") + "~";
                    tnEventcode = (int)LDLogList.ParticipantChanged;
                 
                    lcSql = "Select distinct ";
                    lcSql += "A.cparty_code";
                    lcSql += " from tbl_branchmodacc_req_dtl A , tbl_branchmodacc_req_hdr B ";
                    // Only detail rows flagged '-1' are taken. They are joined to their header on
                    // modification time, party code and modification number.
                    lcSql += " Where A.csetteflag = '-1' ";
                    lcSql += " and A.dlast_modified_on = B.dreqraisedon ";
                    lcSql += " and A.cparty_code = B.cparty_code ";
                    lcSql += " and A.nmodificationno = B.nmodificationno ";
                    // Loginoperatorfilter appends an extra filter built for the login operator
                    // from the LOGIN_NAME and BRANCH_CD arguments. The scrip option does not apply
                    // it.
                    lcSql += objldclasslibrary.Loginoperatorfilter("LOGIN_NAME", "BRANCH_CD", 1, true);
                    // Dates are compared as yyyy/mm/dd text, which sorts the same way as the
                    // dates. Both ends are inclusive for whole days because to_char drops the
                    // time.
                    lcSql = lcSql + " and to_char(A.dlast_modified_on,'yyyy/mm/dd') >= '" + tcStartDate.ToString("yyyy/MM/dd") +
                            "' and to_char(A.dlast_modified_on,'yyyy/mm/dd') <= '" + tcEndDate.ToString("yyyy/MM/dd") + "'";
                }
                else if (OptionName == "BranchCdChange")
                {
                    lcworkstring = "Dateof request =" + tcStartDate.ToString("dd/MM/yyyy") + "~ TO=" + tcEndDate.ToString("dd/MM/yyyy") + "~";
                    tnEventcode = (int)LDLogList.BranchCodeChanged;                    
                    lcSql = "Select distinct ";
                    lcSql += "A.cparty_code";
                    // The branch option also returns the branch code and requires it to match
                    // between detail and header.
                    lcSql += ", A.cbranch_cd from tbl_branchmodacc_req_dtl A , tbl_branchmodacc_req_hdr B ";
                    lcSql += " Where A.csetteflag = '-1'  ";
                    lcSql += " and A.dlast_modified_on = B.dreqraisedon ";
                    lcSql += " and A.cbranch_cd = B.cbranch_cd ";
                    lcSql += " and A.cparty_code = B.cparty_code  ";
                    lcSql += " and A.nmodificationno = B.nmodificationno  ";
                    lcSql += objldclasslibrary.Loginoperatorfilter("LOGIN_NAME", "BRANCH_CD", 1, true);
                    lcSql = lcSql + " and to_char(A.dlast_modified_on,'yyyy/mm/dd') >= '" + tcStartDate.ToString("yyyy/MM/dd") +
                            "' and to_char(A.dlast_modified_on,'yyyy/mm/dd') <= '" + tcEndDate.ToString("yyyy/MM/dd") + "'";
                }
                else if (OptionName == "ScripCdChange")
                {
                    lcworkstring = "Dateof  request=" + tcStartDate.ToString("dd/MM/yyyy") + "~TO=" + tcEndDate.ToString("dd/MM/yyyy") + "~";
                    tnEventcode = (int)LDLogList.ScripCodeChanged;
                    lcSql = "Select distinct ";
                    lcSql += "A.cscripcode ";
                    lcSql += "from tbl_branchmodacc_req_dtl A , tbl_branchmodacc_req_hdr B ";
                    // The scrip option joins on scrip code instead of party code.
                    lcSql += " Where A.csetteflag = '-1' and A.cscripcode = B.cscripcode and A.dlast_modified_on = B.dreqraisedon ";
                    lcSql += " and A.nmodificationno = B.nmodificationno ";
                    lcSql = lcSql + " and to_char(A.dlast_modified_on,'yyyy/mm/dd') >= '" + tcStartDate.ToString("yyyy/MM/dd") +
                            "' and to_char(A.dlast_modified_on,'yyyy/mm/dd') <=  '" + tcEndDate.ToString("yyyy/MM/dd") + "'";
                }
                else // other
                {
                    lcworkstring = "Dateof request= " + tcStartDate.ToString("dd/MM/yyyy") + "~TO=" + tcEndDate.ToString("dd/MM/yyyy") + " ";
                    tnEventcode = (int)LDLogList.UCICChanged;
                    lcSql = "Select distinct ";
                    lcSql += "A.cparty_code";
                    lcSql += " , B.cparty_code from tbl_branchmodacc_req_dtl A , tbl_branchmodacc_req_hdr B ";
                    // The UCIC option selects differently: detail rows for tab name
                    // OCCUPATION_CODE with trimmed remark 'OK', returning both detail and header
                    // party codes.
                    lcSql += " Where A.ctabname = 'OCCUPATION_CODE' and trim(A.cremarks) = 'OK' ";
                    lcSql += " and A.dlast_modified_on = B.dreqraisedon and A.nmodificationno = B.nmodificationno ";
                    lcSql += objldclasslibrary.Loginoperatorfilter("LOGIN_NAME", "BRANCH_CD", 1, true);
                    lcSql = lcSql + " and to_char(A.dlast_modified_on,'yyyy/mm/dd') >=  '" + tcStartDate.ToString("yyyy/MM/dd") +
                            "' and  to_char(A.dlast_modified_on,'yyyy/mm/dd') <= '" + tcEndDate.ToString("yyyy/MM/dd") + "'";
                }


                // The log entry is written before the query, so it exists even if nothing is
                // found.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Info", lcworkstring, tnEventcode, "Select", "", "", 0, true);

                lDatatable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);
                // After the query, the library's gcErrormessage is checked. A flagged message
                // becomes a FaultException for the service caller.
                lcErrorMessage = objldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new FaultException(lcErrorMessage);

                // An empty result raises 'No record/s' instead of returning an empty table.
                if (lDatatable.Rows.Count <= 0)
                {
                    throw new Exception("No record/s");
                }

                return lDatatable;
            }
            finally
            {
                // connection closed
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// Fills names and branch details into the passed list in place and returns the same list.
        /// Client and UCIC options fetch all codes in one query through getSqlClientCode, while the
        /// scrip option queries once per item. Items whose code is not found are left unchanged,
        /// and the shared connection is always closed afterwards.
        /// </summary>
        public List<ModClientCodeChange> GetdetailsforImport(string OptionName, List<ModClientCodeChange> mClientCodes)
        {
            DataTable dtClientdetails = null;
            string lcSql = string.Empty;
            string lcLogLevel;
            string lcLogOptionName;
            int tnEventCode;

            try
            {
                if (OptionName == "ClntCodeChange")
                {
                    lcLogOptionName = "CLIENTCODE=";
                    lcLogLevel = "INFO";
                    tnEventCode = (int)LDLogList.ParticipantChanged;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcLogLevel, lcLogOptionName, tnEventCode, "Select", "", "", 0, true);
                    dtClientdetails = getSqlClientCode(mClientCodes, OptionName);
                    // Each item is matched on trimmed party code against the bulk result. If the
                    // list holds duplicate codes, each copy gets the same first matching row.
                    for (int loopIndex = 0; loopIndex < mClientCodes.Count; loopIndex++)
                    {
                        EnumerableRowCollection<DataRow> query =
                                                            from order in dtClientdetails.AsEnumerable()
                                                            where order.Field<string>("CPARTY_CODE").Trim() == mClientCodes[loopIndex].COLDCLIENTCODE.Trim()
                                                            select order;

                        DataRow clientrow = query.FirstOrDefault();


                        if (clientrow != null)
                        {

                            // The alias CLINTNAME and the branch columns come from
                            // getSqlClientCode's client-change SELECT.
                            mClientCodes[loopIndex].COLDCLIENTNAME = clientrow["CLINTNAME"].ToString();
                            mClientCodes[loopIndex].COLDBRANCHCODE = clientrow["CBRANCH_CD"].ToString();
                            mClientCodes[loopIndex].COLDBRANCHNAME = clientrow["CBRANCH_NAME"].ToString();
                        }
                    }
                }
                else if (OptionName == "ScripCdChange")
                {

                    // The scrip option writes no log entry and makes one round trip per list item.
                    int ln = 0;
                    while (ln < mClientCodes.Count)
                    {
                        lcSql = "SELECT CSCR_DESC FROM ma_scripmaster a";
                        // The old scrip code is upper-cased before the lookup, so the match
                        // expects CSCR_CODE stored in upper case.
                        lcSql = lcSql + " WHERE a.cfirm_code = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND a.CSCR_CODE = '" + EscapeSql(mClientCodes[ln].COLDSCRIPCODE.ToString().ToUpperInvariant()) + "'";
                        dtClientdetails = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

                        if (dtClientdetails.Rows.Count > 0)
                            mClientCodes[ln].COLDSCRIPNAME = dtClientdetails.Rows[0]["CSCR_DESC"].ToString();
                        ln++;
                    }

                }
                else
                {
                    lcLogOptionName = "BENECODE=";
                    lcLogLevel = "INFO";
                    tnEventCode = (int)LDLogList.UCICChanged;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcLogLevel, lcLogOptionName, tnEventCode, "Select", "", "", 0, true);
                    // UCIC and any other option use getSqlClientCode's second SELECT, which
                    // returns only the party code and the name aliased CLIENTNAME.
                    dtClientdetails = getSqlClientCode(mClientCodes, OptionName);
                    for (int loopIndex = 0; loopIndex < mClientCodes.Count; loopIndex++)
                    {
                        EnumerableRowCollection<DataRow> query =
                                                           from order in dtClientdetails.AsEnumerable()
                                                           where order.Field<string>("CPARTY_CODE").Trim() == mClientCodes[loopIndex].COLDCLIENTCODE.Trim()
                                                           select order;

                        DataRow clientrow = query.FirstOrDefault();

                        if (clientrow != null)
                            mClientCodes[loopIndex].COLDCLIENTNAME = System.Convert.ToString(clientrow["CLIENTNAME"]);
                    }
                }
                return mClientCodes;
            }
            finally
            {
                // connection closed
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// Loads distinct old client codes into TMPCLNTCDCHNGTBL with one array-bound insert and
        /// joins that table to the client tables to read names. The client-change SELECT also reads
        /// branch details. The table's rows are deleted afterwards. The insert and delete run on a
        /// transaction begun here on gcConn.
        /// </summary>
        private DataTable getSqlClientCode(List<ModClientCodeChange> mClientCodes, string OptionName)
        {
            List<string> pClientCodes = new List<string>();
            int index1 = 0;
            while (index1 < mClientCodes.Count)
            {
                // Dedupes by old client code before binding, so each code is inserted once. For
                // example, A, B, A bind as two values.
                int existIndex = pClientCodes.IndexOf(mClientCodes[index1].COLDCLIENTCODE);
                if (existIndex < 0)
                {
                    pClientCodes.Add(mClientCodes[index1].COLDCLIENTCODE);
                }
                index1++;
            }
            OracleCommand cmd = objldclasslibrary.gcConn.CreateCommand();
            OracleTransaction trans = null;

            string lcSQL = "";

            cmd.CommandType = CommandType.Text;
            trans = objldclasslibrary.gcConn.BeginTransaction();
            cmd.Transaction = trans;

            // Codes are bound as CHAR(10), and the INSERT ... SELECT FROM DUAL form runs once per
            // array element.
            OracleParameter pClientCode = new OracleParameter("tcClientCode", OracleDbType.Char, 10, ParameterDirection.Input);
            lcSQL = "INSERT INTO TMPCLNTCDCHNGTBL(CCLCODE) SELECT :tcClientCode FROM DUAL";

            cmd.CommandText = lcSQL;
            cmd.CommandType = CommandType.Text;
            cmd.BindByName = true;
            cmd.ArrayBindCount = Convert.ToInt32(pClientCodes.Count());
            pClientCode.Value = pClientCodes.ToArray();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(pClientCode);

            int lcrows = cmd.ExecuteNonQuery();

            DataTable dt = new DataTable();

            if (OptionName == "ClntCodeChange")
            {
                // Client changes join through the branch master, so a client whose branch code has
                // no branch row is not returned.
                lcSQL = "SELECT A.CPARTY_CODE, A.CPARTY_NAME AS CLINTNAME, A.CBRANCH_CD, B.CBRANCH_NAME ";
                lcSQL += " FROM mb_client_POA_master A,mb_branch_master B,TMPCLNTCDCHNGTBL C ";
                lcSQL = lcSQL + " WHERE A.cfirm_code = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND A.CPARTY_CODE = C.CCLCODE AND A.CBRANCH_CD = B.CBRANCH_CODE ";
            }
            else
            {
                lcSQL = "SELECT A.CPARTY_CODE, A.CPARTY_NAME AS CLIENTNAME FROM MA_CLIENTMASTER A ,TMPCLNTCDCHNGTBL B ";
                lcSQL = lcSQL + " WHERE A.cfirm_code = '" + EscapeSql(CurrUserObj.FirmNumber) + "' AND A.CPARTY_CODE = B.CCLCODE ";
            }

            // Data available in Dataset?						
            objldclasslibrary.moDataadapter = new OracleDataAdapter(lcSQL, objldclasslibrary.gcConn);
            objldclasslibrary.moDataadapter.Fill(dt);

            // Execute Deletion Sql
            cmd.CommandText = "DELETE FROM TMPCLNTCDCHNGTBL";
            // Parameters and ArrayBindCount are reset because the delete takes no bound values.
            // Removing the rows here means the next call starts with only its own codes.
            cmd.Parameters.Clear();
            cmd.ArrayBindCount = 0;
            cmd.CommandType = CommandType.Text;
            int count = cmd.ExecuteNonQuery();

            return dt;
        }

        /// <summary>
        /// Checks that the old code exists: in the scrip master for scrip changes, otherwise in
        /// UCIC_REQ_INFO under the operator filter and a status filter. It writes 'NULL' or 'No
        /// Record' into CREMARKS and returns it, and callers test for the text 'NULL'.
        /// </summary>
        public string CheckClientCode(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            DataTable DtResult = new DataTable();
            string lcStatusFilter = string.Empty;

            if (OptionName == "ScripCdChange")
            {
                sqlStmt = "SELECT a.CSCR_CODE FROM ma_scripmaster a";
                sqlStmt = sqlStmt + " WHERE a.cfirm_code = '" + EscapeSql(objldclasslibrary.gcFirmnumber) + "'";
                sqlStmt = sqlStmt + " AND a.CSCR_CODE = '" + EscapeSql(vCodeChangeParam.COLDSCRIPCODE) + "' ";
            }
            else
            {
                // Branch changes accept status '1' or '2'; client and UCIC changes accept only
                // '1'.
                if (OptionName == "BranchCdChange")
                    lcStatusFilter = " AND cstatus IN ('1','2') ";
                else
                    lcStatusFilter = " AND cstatus ='1' ";
                sqlStmt = "SELECT UCIC_code ";
                sqlStmt += "FROM  UCIC_REQ_INFO ";
                sqlStmt = sqlStmt + " WHERE cfirm_code = '" + EscapeSql(CurrUserObj.FirmNumber) + "' ";
                // The stored code and the old code are both trimmed, so padding on either side
                // does not block a match.
                sqlStmt = sqlStmt + " and trim(CUCIC_code) = '" + EscapeSql(vCodeChangeParam.COLDCLIENTCODE.Trim()) + "'";
                sqlStmt += objldclasslibrary.Loginoperatorfilter("LOGIN_NAME", "BRANCH_CD", 1, true);
                sqlStmt += lcStatusFilter;
                sqlStmt += " ORDER BY UCIC_code";
            }

            DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlStmt, true);

            if (DtResult != null && DtResult.Rows.Count > 0)
            {
                vCodeChangeParam.CREMARKS = "NULL";
            }
            else
            {
                vCodeChangeParam.CREMARKS = "No Record";
            }
            return vCodeChangeParam.CREMARKS;
        }
        
        /// <summary>
        /// Passes straight to getcompanylisttable with select option 8, a zero range count, empty
        /// range, sign and where strings, the caller's substring and the shared library object. A
        /// separate library instance exists only to make this call.
        /// </summary>
        public DataTable getScripCode(String tcSubString)
        {
            int lnSelectOption = 8;
            String lcWhere = string.Empty;
            DataTable DtResult = new DataTable();
            Ldcommon.ldclasslibrary objAddonLibrary = new Ldcommon.ldclasslibrary();
            int tnRangeCnt = 0;
            string tcRangeString = "";
            string tcAccSign = "";
            DtResult = objAddonLibrary.getcompanylisttable(lnSelectOption, tnRangeCnt, tcRangeString, tcAccSign, lcWhere, tcSubString, objldclasslibrary);
        
            return DtResult;

        }

        //This function returns the status of the given branch code.
        public String CheckActiveBranch(String lcbranchCode)
        {
            // Returns CBRANCH_STATUS of the first branch matching the code for the user's firm, or
            // an empty string when none matches. A library error is raised as a FaultException
            // after the read.
            DataTable DtResult = null;
            String goRetVal = string.Empty;
            String lcErrorMessage;


            String lcSql = @"Select CBRANCH_STATUS from MB_BRANCH_MASTER where cbranch_code = '" + EscapeSql(lcbranchCode) + "' "  +
           "and cfirmno = '" + EscapeSql(CurrUserObj.FirmNumber) + "'";

            DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);


            if (DtResult.Rows.Count > 0)
            {


                goRetVal = DtResult.Rows[0]["CBRANCH_STATUS"].ToString();
            }

            lcErrorMessage = objldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lcErrorMessage))
                throw new FaultException(lcErrorMessage);

           
                return goRetVal;
          
            
        }

        //This function is used to query the scripcode , scripname for Search Account popup.
        public DataTable SearchAccountTable(String tcMainString, String tcSubString)
        {
            // Creating the Datatable needed for selecting the scrip code and scrip name details
            DataTable DtResult = null;

            //Constructing the string for body building.
            string lcsql = string.Empty;
            // Lists positive-balance bill-detail accounts for the firm as account code, scrip
            // code, scrip name and balance. It always closes the shared connection, and throws on
            // a library error or an empty result.
            string lcErrorMessage = string.Empty;

            try
            {
                string lcTranCondition;
                string[] arrSplitChar;

                lcTranCondition = " AND C.CTRANTYPE ='W'";
                // tcSubString is split on '/'. The part before the first slash is appended as is
                // to the WHERE clause as an extra condition, and any slash also requires a
                // non-null CBILLTYPE. For example, 'AND X=1/B' adds ' AND X=1 ' plus the bill-type
                // test, while 'AND X=1' adds only the condition.
                arrSplitChar = tcSubString.Split(new string[] { "/" }, StringSplitOptions.None);

                if (arrSplitChar.Count() > 1)
                {
                    lcTranCondition = " AND C.CTRANTYPE ='W' AND C.CBILLTYPE IS NOT NULL";
                }

                lcsql += "SELECT C.CACCODE,";
                lcsql += "C.CACCODE SCRIPCODE,";
                // SCRIPNAME is the part of CACCODE after the first '~', so 'ABC~XYZ' gives 'XYZ'.
                // With no '~', INSTR gives 0, SUBSTR starts at 1 and the whole code is returned.
                lcsql += " SUBSTR(C.CACCODE,INSTR(C.CACCODE,'~')+1) SCRIPNAME,";
                lcsql += "C.NBALANCE";
                lcsql += " FROM mb_bill_detail C";
                lcsql = lcsql + " WHERE cfirm_code = '" + EscapeSql(CurrUserObj.FirmNumber) + "' " + lcTranCondition + " ";
                // Excludes rows whose CCLASSTATUS ends in 5 or 6 (its value modulo 10) and keeps
                // only balances above zero.
                lcsql += " and MOD(C.CCLASSTATUS,10) not in (5,6)";
                lcsql += " and C.NBALANCE >0";
                lcsql += objldclasslibrary.Loginoperatorfilter("LOGIN_NAME", "BRANCH_CD", 1, true);

                if (!string.IsNullOrEmpty(arrSplitChar[0]))
                {
                    lcsql = lcsql + " " + arrSplitChar[0] + " ";
                }

                if (!string.IsNullOrEmpty(tcMainString))
                {
                    // The caller's text is matched, with quotes doubled, as a substring anywhere
                    // in UPPER(C.CACCODE), and it is used as given.
                    lcsql = lcsql + " And UPPER(C.CACCODE) Like '%" + EscapeSql(tcMainString) + "%'";
                }


                // Data available in Dataset?						
                DtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcsql, true);

                // Error have?
                lcErrorMessage = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);


                // Data available in Dataset?
                if (DtResult == null || (DtResult.Rows.Count <= 0))
                {
                    throw new Exception("No record/s");
                }
            }
            finally
            {
                // connection closed
                DBConnection.Kill(objldclasslibrary);
            }

            // Reached only with at least one row, because the empty case throws inside the try.
            return DtResult;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, O'Neil becomes O''Neil. A null input returns null, which then concatenates as
        /// an empty string.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

    }
}
