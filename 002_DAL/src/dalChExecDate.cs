/*
 * Moves client trade instructions between hold states or onto a new execution date. The fetch and
 * save methods log an option-history entry and delegate to Intersettle.HoldandIntersettle with the
 * instance's ldclasslibrary object. They read its gcErrormessage to decide whether to throw, and
 * call DBConnection.Kill on that object in finally. Changeinprocessstatusadd performs its own
 * Oracle save. It checks the connection, the process bitness, the setup parameters and the XML
 * file, then loads the XML rows into parallel lists. It runs up to two array-bound updates inside
 * one transaction and reports failure by returning false with gcErrormessage set, not by throwing.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using Model;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Tracing;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using Ldcommon;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Manualdemat;
using Intersettle;
namespace DAL
{
    public partial class dalChExecDate : DalDispose
    {
        #region Variables

        private Database gdbDatabase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser pCurrUserObj;
        /// <summary>
        /// Connection and helper object created once per instance and passed into every
        /// HoldandIntersettle call. Its gcErrormessage is the error channel for all of them.
        /// </summary>
        ldclasslibrary loLdcommon = null;
        /// <summary>
        /// Result table of the last fetch, replaced on each call.
        /// </summary>
        DataTable DtChExecDate = null;
        #endregion
        #region Constructor

        /// <summary>
        /// The library object exists before Initconnection, so the connection is opened on it for
        /// this user. The returned message is kept in a local and not inspected.
        /// </summary>
        public dalChExecDate(modUser vCurrUserObj)
        {
            this.loLdcommon = new ldclasslibrary();

            CurrUserObj = vCurrUserObj;
            string errmsg = DBConnection.Initconnection(CurrUserObj, this.loLdcommon, "");
            gdbDatabase = DBHelper.GetDatabase(CurrUserObj);

        }

        #endregion
        #region Properties

        private modUser CurrUserObj
        {
            set { pCurrUserObj = value; }
            get { return pCurrUserObj; }
        }
        #endregion
        #region Get query

        /// <summary>
        /// The literal Hold (case-sensitive) takes the in-process hold path, which also receives
        /// the batch range. Any other exchange code takes the execution-date path, which is not
        /// given the three batch arguments.
        /// </summary>
        public DataTable GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            int lnErrorNo = 0;
            string lcErrorMsg = null;
            DtChExecDate = new DataTable();
            try
            {
                if (tcExchangecode == "Hold")
                {
                    string activity = "Fetch PlEdge inprocess hold and Intersettled  " + "for Trade_date: " + tdOldExecutiondate.ToString("dd/MM/yyyy");
                    // The current method's name, obtained through reflection, is used as the
                    // history key.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, activity, 2896, "ALL", "", "", 0, true, 1);
                }
                else
                {
                    string activity = "Fetch inprocess hold and Intersettled  " + "for Trade_date: " + tdOldExecutiondate.ToString("dd/MM/yyyy") + " Settlementno: " + tcExchangecode;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, activity, 817, "ALL", "", "", 0, true, 1);
                }
                HoldandIntersettle objhold = new HoldandIntersettle();
                if (tcExchangecode == "Hold")
                    DtChExecDate = objhold.ChangeInprocessstatus(lnErrorNo, tcDepository, tnEntireserialno, tnStartserialno, tnEndserialno, tdOldExecutiondate, this.loLdcommon, tnPledgeinstruction, tnEntirebatch, tnStartbatchnumber, tnEndbatchnumber);
                else
                    DtChExecDate = objhold.Changeexecutiondate(lnErrorNo, tcDepository, tcExchangecode, tnEntireserialno, tnStartserialno, tnEndserialno, tdOldExecutiondate, this.loLdcommon, tnOnlybentoclient, tnPledgeinstruction);
                // An error message takes precedence over the empty-result check. A null table
                // passes the empty check and is returned.
                lcErrorMsg = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }
                else if (DtChExecDate != null && !(DtChExecDate.Rows.Count > 0))
                {
                    throw new Exception("No records to display");
                }
                return DtChExecDate;

            }
            finally
            {
                // Runs after success and after every throw, so each fetch hands the library object
                // to Kill. Later calls on the same instance keep using that same object.
                DBConnection.Kill(loLdcommon);

            }

        }
        #endregion

        #region Save Query
        /// <summary>
        /// Hold sends the instruction XML and tcCurrentstatus to the hold routine. Any other option
        /// type saves the new execution date and does not use tcCurrentstatus.
        /// </summary>
        public bool SaveChangeExecDate(string tcInstructionxmlfile, DateTime tdNewExecutiondate, int tnPledgeinstruction, string tcOptionType, string tcCurrentstatus)
        {
            bool bflag = false;
            try
            {
                if (tcOptionType == "Hold")
                {
                    string activity = "Hold updated Succesfully";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, activity, 2896, "ALL", "", "", 0, true, 1);
                }
                else
                {
                    string activity = "Execution Date  Changed" + tdNewExecutiondate.ToString("dd/MM/yyyy");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(System.Reflection.MethodBase.GetCurrentMethod().Name, activity, 817, "ALL", "", "", 0, true, 1);
                }
                HoldandIntersettle objhold = new HoldandIntersettle();
                if (tcOptionType == "Hold")
                {
                    bflag = objhold.Changeinprocessstatusadd(this.loLdcommon, tcInstructionxmlfile, tnPledgeinstruction, tcCurrentstatus);

                }
                else
                    bflag = objhold.Changeexecutionadd(this.loLdcommon, tcInstructionxmlfile, tdNewExecutiondate, tnPledgeinstruction);
                string lcErrorMsg = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                return bflag;

            }
            finally
            {
                // As in the fetch, Kill runs on every exit path, including when the error message
                // is thrown.
                DBConnection.Kill(loLdcommon);

            }

        }
        /// <summary>
        /// Updates currentstatus for the trades listed in the XML. For pledge instructions moving
        /// to status U, it also writes execution dates into HOLD11, all in one transaction. Every
        /// exit path closes the library connection: success returns true, failure returns false
        /// with gcErrormessage set. The loLdcommon parameter hides the field of the same name.
        /// </summary>
        public bool Changeinprocessstatusadd(ldclasslibrary loLdcommon, string tcInstructionxmlfile, int tnPledgeinstruction, string tcCurrentstatus)
        {
            string cmdtxt = string.Empty;

            DataTable dtxmldata = new DataTable();
            // One command is created up front and reused for both updates.
            OracleCommand dCmdSave = loLdcommon.gcConn.CreateCommand();
            OracleTransaction transaction = null;
            try
            {
                if (!(loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Erroe in Connecting Server - Contact PELVAVAN for Support";
                    return false;
                }

                #region BACKEND FIRMDB 64BIT
                // A 32-bit process on a 64-bit OS is refused before any work, with the connection
                // closed.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Please Open PELVAVAN in 64bit mode – contact PELVAVAN support team";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }
                #endregion

                // If gcErrormessage does not start with OK after the setup parameters load, the
                // method aborts and leaves that message for the caller.
                DataTable dtsetup = new DataTable(); dtsetup = loLdcommon.getsetupparameters(1, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }
                if (!File.Exists(tcInstructionxmlfile))
                {
                    loLdcommon.gcErrormessage = "File not found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }
                // ReadXml infers the table from the file. Every column read below must exist, or
                // the row access throws into the catch.
                XmlReadMode xmlReadmode = dtxmldata.ReadXml(tcInstructionxmlfile);
                List<long> query = new List<long>();
                List<long> query1 = new List<long>();
                List<string> query2 = new List<string>();
                List<string> query3 = new List<string>();
                List<string> query4 = new List<string>();
                List<string> query5 = new List<string>();
                List<string> query6 = new List<string>();
                List<DateTime> query7 = new List<DateTime>();
                List<double> query8 = new List<double>();
                // Builds parallel lists indexed by XML row, so three rows give three entries in
                // query and query1. query2 to query8 are filled only when tnPledgeinstruction is 1
                // and the trimmed tcCurrentstatus is U; otherwise they stay empty and the second
                // update is skipped.
                for (int lnCnt = 0; lnCnt <= dtxmldata.Rows.Count - 1; lnCnt++)
                {
                    query.Add(Convert.ToInt64(dtxmldata.Rows[lnCnt]["entireserialno"]));
                    query1.Add(Convert.ToInt64(dtxmldata.Rows[lnCnt]["tnbatchserialnumber"]));
                    // A null tcCurrentstatus fails on Trim only when the pledge flag is 1, and
                    // that exception is handled by the catch.
                    if (tnPledgeinstruction == 1 && tcCurrentstatus.Trim() == "U")
                    {
                        query2.Add(Convert.ToString(dtxmldata.Rows[lnCnt]["bookcode"]));
                        query3.Add(Convert.ToString(dtxmldata.Rows[lnCnt]["SCRIPCODE"]));
                        query4.Add(Convert.ToString(dtxmldata.Rows[lnCnt]["isinnumber"]));
                        query5.Add(Convert.ToString(dtxmldata.Rows[lnCnt]["ORGEXECUTIONDATE"]));
                        query6.Add(Convert.ToString(dtxmldata.Rows[lnCnt]["P_SETTLENO"]));
                        query7.Add(Convert.ToDateTime(dtxmldata.Rows[lnCnt]["TRANSDATE"]));
                        query8.Add(Convert.ToDouble(dtxmldata.Rows[lnCnt]["P_QTY"]));
                    }
                }
                // The transaction starts after all validation and reading, so earlier failures
                // never leave a transaction open.
                transaction = loLdcommon.gcConn.BeginTransaction();
                dCmdSave.Transaction = transaction;
                var param = new OracleParameter("param", OracleDbType.Int64);
                var param1 = new OracleParameter("param1", OracleDbType.Int64);
                // With zero XML rows no update runs, yet the empty transaction still commits and
                // the method returns true.
                if (query.Count() != 0)
                {
                    var paramStatus = new OracleParameter("pstatus", OracleDbType.Varchar2);
                    var paramFirm = new OracleParameter("pfirm", OracleDbType.Varchar2);
                    cmdtxt = string.Empty;
                    if (tnPledgeinstruction == 1)
                    {
                        cmdtxt += " ";
                        cmdtxt = cmdtxt + " update clientexecutions set currentstatus=:pstatus";
                        cmdtxt = cmdtxt + "  where firmname =:pfirm";
                        // Matches on a combined key built as 'A'||serial||'_'||batch, so serial 12
                        // and batch 3 give A12_3. A clientexecutions row is updated only if the
                        // same pair exists in HOLD11 for pledge instructions, or in
                        // displayholdtrade otherwise.
                        cmdtxt += " and 'A'||clientexecutions.entireserialno||'_'||clientexecutions.batchserialnumber in (";
                        cmdtxt += " select 'A'||HOLD11.entireserialno||'_'||HOLD11.batchserialnumber from HOLD11 where HOLD11.entireserialno in (:param) and HOLD11.batchserialnumber in (:param1))";
                    }
                    else
                    {
                        cmdtxt += " ";
                        cmdtxt = cmdtxt + " update clientexecutions set currentstatus=:pstatus";
                        cmdtxt = cmdtxt + "  where firmname =:pfirm";
                        cmdtxt += " and 'A'||clientexecutions.entireserialno||'_'||clientexecutions.batchserialnumber in (";
                        cmdtxt += " select 'A'||displayholdtrade.entireserialno||'_'||displayholdtrade.batchserialnumber from displayholdtrade where displayholdtrade.entireserialno in (:param) and displayholdtrade.batchserialnumber in (:param1))";
                    }
                    dCmdSave.CommandText = cmdtxt;
                    dCmdSave.CommandType = CommandType.Text;
                    dCmdSave.BindByName = true;
                    // Array binding: with ArrayBindCount N and an N-element array per parameter,
                    // the update runs once per element in one call. Each execution binds one
                    // serial and one batch value, so each IN list holds a single value.
                    dCmdSave.ArrayBindCount = Convert.ToInt32(query.Count());
                    param.Value = query.ToArray();
                    param1.Value = query1.ToArray();
                    // Status and firm are the same for every row but are repeated N times, because
                    // each bound parameter must supply one value per execution.
                    paramStatus.Value = Enumerable.Repeat(tcCurrentstatus, query.Count).ToArray();
                    paramFirm.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), query.Count).ToArray();
                    dCmdSave.Parameters.Clear();
                    var ichone = dCmdSave.Parameters.Add(param);
                    dCmdSave.Parameters.Add(param1);
                    dCmdSave.Parameters.Add(paramStatus);
                    dCmdSave.Parameters.Add(paramFirm);
                    var lnRn = dCmdSave.ExecuteNonQuery();
                }

                var param2 = new OracleParameter("param2", OracleDbType.Char);
                var param3 = new OracleParameter("param3", OracleDbType.Char);
                var param4 = new OracleParameter("param4", OracleDbType.Char);
                var param5 = new OracleParameter("param5", OracleDbType.Char);
                var param6 = new OracleParameter("param6", OracleDbType.Char);
                var param7 = new OracleParameter("param7", OracleDbType.Double);
                var param8 = new OracleParameter("param8", OracleDbType.Date);
                if (tnPledgeinstruction == 1)
                {
                    if (query2.Count > 0)
                    {
                        var paramFirm = new OracleParameter("pfirm", OracleDbType.Varchar2);
                        // Sets clorex from the original execution date, read as a YYYYMMDD string.
                        // The target HOLD11 row is matched by firm, book code, scrip, ISIN,
                        // settlement, transaction date and an exact double quantity.
                        cmdtxt = " update HOLD11 set clorex = to_date(:param5,'YYYYMMDD')";
                        cmdtxt = cmdtxt + " where firmname = :pfirm";
                        cmdtxt += " and bookcode = :param3";
                        cmdtxt += " and scripcode = :param2";
                        cmdtxt += " and isinnumber = :param4";
                        cmdtxt += " and nsettlement = :param6";
                        cmdtxt += " and transdate = :param8";
                        cmdtxt += " and qty = :param7";
                        dCmdSave.CommandType = CommandType.Text;
                        dCmdSave.CommandText = cmdtxt;
                        dCmdSave.BindByName = true;
                        dCmdSave.ArrayBindCount = query2.Count();
                        // Clearing removes the four parameters of the first update before this
                        // command's own parameters are added.
                        dCmdSave.Parameters.Clear();
                        param2.Value = query3.ToArray();
                        param8.Value = query7.ToArray();
                        param3.Value = query2.ToArray();
                        param5.Value = query5.ToArray();
                        param6.Value = query6.ToArray();
                        param4.Value = query4.ToArray();
                        param7.Value = query8.ToArray();
                        paramFirm.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), query2.Count).ToArray();
                        // The add order differs from the SQL text, which does not matter because
                        // BindByName matches by name. param2 carries SCRIPCODE and param3 carries
                        // bookcode, as the WHERE clause expects.
                        dCmdSave.Parameters.Add(param7);
                        dCmdSave.Parameters.Add(param8);
                        dCmdSave.Parameters.Add(param3);
                        dCmdSave.Parameters.Add(param2);
                        dCmdSave.Parameters.Add(param4);
                        dCmdSave.Parameters.Add(param5);
                        dCmdSave.Parameters.Add(param6);
                        dCmdSave.Parameters.Add(paramFirm);
                        var lnRn = dCmdSave.ExecuteNonQuery();
                    }
                }
                // The commit covers both updates; only after it is the connection closed and true
                // returned.
                transaction.Commit();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                int ln = 0;
                // The message is prefixed ERRORMSG# and carries the method name; ln is 0, so the
                // line part reads LINE-0.
                loLdcommon.gcErrormessage = "ERRORMSG#" + ex.Message + Environment.NewLine + "ERROR LINE#" + MethodBase.GetCurrentMethod().Name + "LINE-" + ln.ToString();
                // Rollback is attempted only when a transaction was begun and still has a
                // connection.
                if (transaction != null && transaction.Connection != null)
                {
                    transaction.Rollback();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log receives the stack trace, the firm, the user id joined with the login
                // IP, and cmdtxt. cmdtxt is empty if the failure came before any update text was
                // built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace,
                    loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                    loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, cmdtxt);
                return false;
            }
        }
        #endregion
    }
}
