/*
 * Serves receipt requests for the current user's firm: it loads a client's bank accounts, saves a
 * request through the LdAss_LDMC_StpReceipt package, fetches request lists and details, and
 * bulk-edits request status and history remarks. Methods that run ad hoc SQL each open their own
 * ldclasslibrary connection through DBConnection.Initconnection and release it with
 * DBConnection.Kill in a finally block. Procedure calls go through an Enterprise Library Database
 * from DBConnection.GetDatabase. GetReceiptRequest can move requests between status values through
 * BulkUpdateDB and BulkUpdate around its read, so reading a list may change stored status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public class dalReceiptRequest : DalDispose
    {
        /// <summary>
        /// Current user. Every query filters on its FirmNumber, and the save path also reads its
        /// financial year and user name.
        /// </summary>
        Model.modUser _User = null;

        public dalReceiptRequest(Model.modUser mUser)
        {
            _User = mUser;
        }

        /// <summary>
        /// Returns the client's active bank accounts in a two-cursor DataSet and sets PanNo. It
        /// first calls Remitterbanklist with the client code and firm. If that returns a row, a T
        /// in column 1 or a trimmed Y in column 2 stops the request with an exception. If it
        /// returns nothing, the PAN is read from the client master under the centre and
        /// compliance-tag conditions, and missing details throw. PanNo stays empty whenever the
        /// first call returned rows.
        /// </summary>
        public DataSet GetBankAccount(string ClientCode, out string PanNo)
        {
            DbCommand _DbCommand = null;

            Ldcommon.ldclasslibrary Ldclasslibrary = new ldclasslibrary();

            try
            {
                PanNo = string.Empty;

                DataSet ds = new DataSet();
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBConnection.GetDatabase(_User);

                string gcConString = DBConnection.Initconnection(_User, Ldclasslibrary);

                // Single quotes in the client code are doubled before it goes into literals, so
                // it's becomes it''s; a null code becomes an empty string.
                string cClientCode = (ClientCode ?? string.Empty).Replace("'", "''");
                string sqlstring = "LDAss_LDMC_StpReceipt.Remitterbanklist";
                sqlstring = sqlstring + " ('" + cClientCode + "'," + _User.FirmNumber + ")";
                sqlstring += Ldcommon.GlobalConstants.VBDynamicSQLQueryString;
                sqlstring += Ldclasslibrary.Loginoperatorfilter(Ldcommon.GlobalConstants.DatabaseClientCode, Ldcommon.GlobalConstants.TableClientMaster);
                System.Data.DataTable tSectionAndCentreAndDeptStatus = Ldclasslibrary.Ld_Datatable(sqlstring);

                bool IsError = ErrorHelper.HasError(Ldclasslibrary.gcErrormessage);

                if (tSectionAndCentreAndDeptStatus != null && tSectionAndCentreAndDeptStatus.Rows.Count > 0)
                {
                    // Column positions are fixed: index 1 is tested for the trading block and
                    // index 2 for the frozen state checked next.
                    if (tSectionAndCentreAndDeptStatus.Rows[0][1].ToString() == "T")
                        throw new Exception("Trading Not allowed for this client,kindly contact administrator");
                }

                if (tSectionAndCentreAndDeptStatus != null && tSectionAndCentreAndDeptStatus.Rows.Count > 0 && tSectionAndCentreAndDeptStatus.Rows[0][2].ToString().Trim() == "Y")
                {
                    throw new Exception("Frozen clients cannot do service requests");
                }


                StringBuilder sbQuery = new StringBuilder();
                // This branch runs only when Remitterbanklist returned no row. The column-count
                // guards below keep a one-column result from failing on the index 1 and 2 checks.
                if (tSectionAndCentreAndDeptStatus == null || tSectionAndCentreAndDeptStatus.Rows.Count == 0)
                {

                    sbQuery.Append(@"select Pangirno from %PREFIX%_CLIENT_MSTR Where");
                    sbQuery.Append(string.Format(" firmnumber = {0}", _User.FirmNumber));
                    sbQuery.Append(" and ");
                    sbQuery.Append(@"get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'Centre') = get_userinfo('CENTRE','%OPCODE%')                               
                                    and get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'BSECompliance') = 'N'
                                    and get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'NSECMCompliance') ='N'
                                    and get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'NSEFOCompliance') ='N'
                                    and get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'MCXCompliance') ='N'
                                    and get_security_xmltag(get_client_tags(%PREFIX%_CLIENT_MSTR.firmnumber,cliccode),'NSXCompliance') ='N'");
                    sbQuery.Append(string.Format(" and Clicode = '{0}'", cClientCode));
                    _DbCommand = db.GetSqlStringCommand(sbQuery.ToString());

                    DBHelper.AddCursor(ref _DbCommand, Ldcommon.GlobalConstants.cCursorCursor);

                    ds = db.ExecuteDataSet(_DbCommand);
                    // An empty result throws Details not found. before the PAN is read from column
                    // 0.
                    if (ds == null || ds.Tables[0].Rows.Count == 0) throw new Exception("Details not found.");
                    if (ds.Tables[0].Columns.Count > 1 && ds.Tables[0].Rows[0][1].ToString() == "T")
                        throw new Exception("Trading Not allowed for this client,kindly contact administrator");
                    if (ds.Tables[0].Columns.Count > 2 && ds.Tables[0].Rows[0][2].ToString() == "Y") throw new Exception("Frozen clients cannot do service requests");
                    PanNo = ds.Tables[0].Rows[0][0].ToString().Trim();
                }

                // The first query returns the client's accounts with status Y for the firm, with
                // b_name assembled from bank code, bank name, account number and fixed flags. The
                // second returns one row of empty columns from dual. They are combined by
                // QueryCreator and read through two cursors, in that order.
                string q2 = DBHelper.QueryCreator(new string[]{
                    string.Format("select (select fi.Bankcode||' - '||bk.BANKNAME||' - '||fi.Accno || ',' || fi.Requestmodify || ',Y,' || '0'||','||'N'  ||','||'Y'" +
                        ",'N','N',master.getclientlodgementflag({0}, aa.Fincode) from firm_bnk fi,LDAss_BankMaster bk where aa.Bankcode=fi.Bankcode  and fi.Status='Y' and aa.AccNo=fi.Accno and bk.BANKCODE=fi.Bankcode and aa.FIRMNumber= {0} and fi.firmnumber = {0}  and fi.bp_fin_del<> 'D') as b_name" +
                        ",aa.Fincode t_code,aa.AccNo,aa.Status,nvl(aa.Makerapprove,'N') vamssflag,nvl(aa.Makerapprove,'N') module,ddChequeflag ddchqflag,ddChequecamerapath dd_CAM,ddChequesignerpath dd_SIG,ddVerifyflag,Firmbankdefault  from LDASS_ClientBanks aa where aa.Clicode = '{1}' and status='Y'  and FIRMNUMBER= {0} ", _User.FirmNumber, cClientCode),
                    string.Format("select  '' b_name,'' t_code,'' AccNo,'' Status,'' vamssflag,'' module,'' ddchqflag,'' dd_CAM,'' dd_SIG,'' ddVerifyflag, '' MASTERLODGEMENTFLAG, '' Firmbankdefault from dual", _User.FirmNumber, cClientCode)
                });

                _DbCommand = db.GetSqlStringCommand(q2);
                DBHelper.AddCursor(ref _DbCommand, Ldcommon.GlobalConstants.cCursorCursor);
                DBHelper.AddCursor(ref _DbCommand, Ldcommon.GlobalConstants.cCursorCursor2);
                ds = db.ExecuteDataSet(_DbCommand);

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (_DbCommand != null)
                    _DbCommand.Dispose();

                // Kill runs on every exit, so the connection opened above is released even when a
                // status check throws.
                DBConnection.Kill(Ldclasslibrary);
            }
        }

        /// <summary>
        /// Bulk edit Any Field (For now using he function for update mode of payment)
        /// </summary>
        /// <param name="_RecReq"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="nUniqAspID"></param>
        public void BulkEditSave(List<ReceiptRequestEntity> _RecReq, DateTime FrmDate, DateTime ToDate, int nUniqAspID)
        {
            // For each request it logs a history entry and builds a comment from the remark, image
            // status, image remark, checker, firm bank and cheque. It then runs an update on its
            // own connection that sets Status and appends the comment to History_remark for that
            // token and client. The executed statements are collected and, after the loop,
            // appended to BulkEditSave.txt under the download path. An error stops the loop before
            // the file is written.
            string sql = string.Empty;


            foreach (ReceiptRequestEntity Rec in _RecReq)
            {
                dalLDClassLibrary DAL = new dalLDClassLibrary(_User);

                // nUniqAspID 2215 labels the entry Bulk Update Bank Details; any other value gives
                // Bulk Update Payment Mode.
                DAL.OptionHistory(GlobalConstants.WindowName, "BulkEdit - " +
                        (nUniqAspID == 2215 ?
                        "Bulk Update Bank Details" : "Bulk Update Payment Mode") +
                        " - Client : " + Rec.Clientcode + " Token No : " + Convert.ToString(Rec.Tokennumber),
                        nUniqAspID,
                        GlobalConstants.View, string.Empty,
                        string.Empty, 0, true);

                // Remark, image status and image remark have their quotes doubled, and a null one
                // leaves an empty slot. With remark ok, status A and no image remark, the text is
                // Bulk Edit -- Rec Rem : ok Image Stat : A Image Rem : .
                string Comment = string.Format("Bulk Edit -- Rec Rem : {0} Image Stat : {1} Image Rem : {2}",
                            Rec.Remark?.Replace("'", "''"), Rec.ImageStatus?.Replace("'", "''"), Rec.ImageRemark?.Replace("'", "''"));

                // The checker name is added only when it is set and the image status is not
                // Pending.
                if (!String.IsNullOrWhiteSpace(Rec.ImageCheckedBy) && Rec.ImageStatus != GlobalConstants.Pending)
                    Comment += string.Format(" Image checked By : {0}", Rec.ImageCheckedBy.Replace("'", "''"));
                if (Rec.Status == GlobalConstants.Authorised || Rec.Status == GlobalConstants.PendingForAuthorisation
                    || Rec.Status == GlobalConstants.Hold)
                {
                    Comment += string.Format("(Maker:  Checker: )");
                }

                // A missing firm bank or cheque number leaves its slot in the comment empty.
                Comment = Comment + " - Firm Bank :" + (string.IsNullOrEmpty(Rec.Firmbank) ? "" : Rec.Firmbank.Replace("'", "''"))
                   + " Cheque : " + Convert.ToString(Rec.Chequeno)?.Replace("'", "''") + " ";


                string sWhere = " and Tokennumber = " + Rec.Tokennumber.ToString() +
                                 " and Clicode = '" + Rec.Clientcode?.Replace("'", "''") + "'";



                // A new connection is opened for each record and killed in the finally below, so a
                // failing record does not leave its connection open.
                Ldcommon.ldclasslibrary gcLDLibrary = new ldclasslibrary();
                try
                {
                string gcConString = DBConnection.Initconnection(_User, gcLDLibrary);

                // The comment is appended to History_remark with ||, so earlier history is kept
                // and each edit adds to it.
                string str = @" Update " + GlobalConstants.DatabaseReceiptRequest + @" Set Status = '" + Convert.ToString(Rec.Status)?.Replace("'", "''") + @"',  
                                                    History_remark = History_remark || '" + Comment +
                                    @"', Lastmoddt = sysdate Where FIRMNumber = " + _User.FirmNumber;

                str = str + sWhere;

                System.Data.DataTable dt21 = gcLDLibrary.Ld_Datatable(str);

                // Each statement is prefixed with a semicolon. The collected text reaches the log
                // file only when every record has gone through.
                sql += string.Format(";{0}", str);
                if (ErrorHelper.HasError(gcLDLibrary.gcErrormessage))
                {
                    throw new Exception(gcLDLibrary.gcErrormessage);
                }
                }
                finally
                {
                    DBConnection.Kill(gcLDLibrary);
                }

            }


            // The log is opened in append mode, so each call adds to the same BulkEditSave.txt.
            using (StreamWriter logFile = new StreamWriter(string.Format("{0}BulkEditSave.txt", bllBase.getDownloadPath()), true))
            {
                logFile.WriteLine(sql);
            }
        }


        /// <summary>
        /// Buld Updation
        /// </summary>
        /// <param name="StatusCond"></param>
        /// <param name="StatusUpdate"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="_RecReq"></param>
        /// <param name="AddCondition"></param>
        /// <param name="RemarkUpdate"></param>
        public void BulkUpdate(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, int nUniqAspID, List<ReceiptRequestEntity> _RecReq = null, string AddCondition = "", string RemarkUpdate = "")
        {
            // Logs one history entry, then moves rows from StatusCond to StatusUpdate through
            // BulkUpdateDB. With a list, it runs one update per request. Each update replaces any
            // caller-supplied AddCondition with that request's token and, unless the request's
            // image status is ForceShow, an ImageStatus = StatusCond test. Without a list, a
            // single update uses the caller's AddCondition.
            dalLDClassLibrary DAL = new dalLDClassLibrary(_User);
            DAL.OptionHistory(GlobalConstants.WindowName, "BulkUpdate - " +
                        (nUniqAspID == 2215 ?
                        "Bulk Update Bank Details" : "Bulk Update Payment Mode") + " Status Updated",
                         nUniqAspID,
                        GlobalConstants.View, string.Empty,
                        string.Empty, 0, true);

            if (_RecReq != null)
            {
                foreach (ReceiptRequestEntity rec in _RecReq)
                {
                    AddCondition = " and Tokennumber = " + rec.Tokennumber.ToString();

                    // ImageStatus must not be null here, since Equals is called on it.
                    if (!rec.ImageStatus.Equals(GlobalConstants.ForceShow))
                    {
                        AddCondition += " and ImageStatus = '" + StatusCond + "'";
                    }

                    BulkUpdateDB(StatusCond, StatusUpdate, FrmDate, ToDate, _RecReq, AddCondition, RemarkUpdate);
                }
            }
            else
                BulkUpdateDB(StatusCond, StatusUpdate, FrmDate, ToDate, _RecReq, AddCondition, RemarkUpdate);


        }
        /// <summary>
        /// Runs one update on its own connection. Rows of the firm whose Status is StatusCond and
        /// whose Lastmoddt falls between FrmDate and ToDate get StatusUpdate, have RemarkUpdate
        /// appended to History_remark, and have Lastmoddt set to sysdate. AddCondition and the
        /// login operator filter narrow the set further. Errors recorded by the connection library
        /// are thrown, and the connection is killed in every case.
        /// </summary>
        private void BulkUpdateDB(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, List<ReceiptRequestEntity> _RecReq = null, string AddCondition = "", string RemarkUpdate = "")
        {

            Ldcommon.ldclasslibrary gcLDLibrary = new ldclasslibrary();
            try
            {
            DBConnection.Initconnection(_User, gcLDLibrary);

            string strque = @" Update " + GlobalConstants.DatabaseReceiptRequest + @" Set Status = '" + StatusUpdate + @"',  
                                                    History_remark = History_remark || '" + RemarkUpdate +
                              @"', Lastmoddt = sysdate Where FIRMNumber = " + _User.FirmNumber;

            // Both bounds are inclusive because the test uses between. The dates are formatted
            // with DBDateFormat and parsed back with DateFormat, so those two constants must
            // describe the same pattern.
            strque = strque +
                          " and Lastmoddt between to_date('" + FrmDate.ToString(GlobalConstants.DBDateFormat) +
                           "','" + GlobalConstants.DateFormat + "') and to_date('" + ToDate.ToString(GlobalConstants.DBDateFormat) +
                           "','" + GlobalConstants.DateFormat + "')";
            strque += AddCondition;
            strque = strque + " and Status = '" + StatusCond + "' " +
                          " AND FIRMNumber = " + _User.FirmNumber;
            strque = strque + gcLDLibrary.Loginoperatorfilter(GlobalConstants.Clicode, GlobalConstants.DatabaseReceiptRequest);

            DataTable results = gcLDLibrary.Ld_Datatable(strque);
            if (ErrorHelper.HasError(gcLDLibrary.gcErrormessage))
            {
                throw new Exception(gcLDLibrary.gcErrormessage);
            }
            }
            finally
            {
                DBConnection.Kill(gcLDLibrary);
            }
        }

        /// <summary>
        /// Retrieval of Receipt Request
        /// </summary>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="tcReceiptstatus"></param>
        /// <param name="OptionType"></param>
        /// <param name="NoofRec"></param>
        /// <param name="tcMainString"></param>
        /// <param name="tnEntirerefno"></param>
        /// <param name="tcReferencenumber"></param>
        /// <param name="nUniqAspID"></param>
        /// <returns></returns>
        public DataTable GetReceiptRequest(DateTime FrmDate, DateTime ToDate, string tcReceiptstatus,
            string OptionType, string NoofRec, string tcMainString, int tnEntirerefno, string tcReferencenumber, int nUniqAspID)
        {
            // Returns receipt requests for a date range and status, read through
            // rel.Receiptrequest. It first maps ForceShow to Pending and PendingForAuthorisation
            // to Hold, keeping the original in cStatus. For NotForceShow and ForceAutoShow, it
            // moves ForceShow rows in the range to Pending and then reads Pending. For Guaranteed
            // Receipts it may afterwards mark listed rows as A, or push Pending rows to ForceShow.
            // The returned table therefore shows each status as it was before those updates.
            Ldcommon.ldclasslibrary gcLDLibrary = null;
            dalvezo.rel Rel = new dalvezo.rel();


            try
            {
                gcLDLibrary = new Ldcommon.ldclasslibrary();
                string cStatus = tcReceiptstatus;
                if (tcReceiptstatus == GlobalConstants.ForceShow)
                    tcReceiptstatus = GlobalConstants.Pending;
                else if (tcReceiptstatus == GlobalConstants.PendingForAuthorisation)
                    tcReceiptstatus = GlobalConstants.Hold;


                if (tcReceiptstatus == GlobalConstants.NotForceShow || tcReceiptstatus == GlobalConstants.ForceAutoShow)
                {
                    // NotForceShow releases rows whose image was not rejected; ForceAutoShow
                    // releases only the rejected ones.
                    string imgStatus = " and ImageStatus <> '" + GlobalConstants.Rejected + "'";
                    if (tcReceiptstatus == GlobalConstants.ForceAutoShow)
                        imgStatus = " and ImageStatus = '" + GlobalConstants.Rejected + "'";

                    BulkUpdateDB(GlobalConstants.ForceShow, GlobalConstants.Pending, FrmDate, ToDate, null, imgStatus);
                    tcReceiptstatus = GlobalConstants.Pending;
                }


                DBConnection.Initconnection(_User, gcLDLibrary);
                DataTable dt = Rel.Receiptrequest(FrmDate, ToDate, gcLDLibrary, 0,
                                    tcReceiptstatus, tcMainString, tnEntirerefno, tcReferencenumber, _User.FromEmailAddress);
                // A No Data Found message is not treated as an error, so an empty range returns
                // the table instead of throwing.
                if (!gcLDLibrary.gcErrormessage.Contains("No Data Found") && ErrorHelper.HasError(gcLDLibrary.gcErrormessage))
                {
                    throw new Exception(gcLDLibrary.gcErrormessage);
                }
                if (OptionType == "Guaranteed Receipts" && cStatus != GlobalConstants.ForceShow
                   && cStatus != GlobalConstants.PendingForAuthorisation)
                {
                    // Keeps rows whose Status equals either the mapped or the original value; for
                    // NotForceShow the filter is Status in (Pending, NotForceShow), using the
                    // constants' values.
                    dt.DefaultView.RowFilter = "Status in ('" + tcReceiptstatus + "','" + cStatus + "')";
                    dt = dt.DefaultView.ToTable();

                    if (!string.IsNullOrWhiteSpace(NoofRec))
                    {
                        // NoofRec caps how many listed rows are set to A: with 3, the counter
                        // reaches 0 after the third update and the loop stops. A value of 0 or
                        // less never reaches 0, so every row is updated. A non-numeric value
                        // throws FormatException.
                        int cnt = Convert.ToInt32(NoofRec);
                        foreach (DataRow dr in dt.Rows)
                        {
                            cnt = cnt - 1;
                            // The connection is re-initialised on the same library object before
                            // each row's update.
                            string gcConString2 = DBConnection.Initconnection(_User, gcLDLibrary);
                            string Que2 = @" Update " + GlobalConstants.DatabaseReceiptRequest + @" Set Status = 'A'  " +
                                       " Where FIRMNumber = " + _User.FirmNumber;
                            Que2 = Que2 + "  AND TOKENNUMBER = " + dr["Tokennumber"]?.ToString();
                            DataTable dt2 = gcLDLibrary.Ld_Datatable(Que2);


                            if (ErrorHelper.HasError(gcLDLibrary.gcErrormessage))
                            {
                                throw new Exception(gcLDLibrary.gcErrormessage);
                            }
                            if (cnt == 0) break;
                        }
                    }
                    else
                        BulkUpdate(GlobalConstants.Pending, GlobalConstants.ForceShow, FrmDate, ToDate, nUniqAspID);
                }

                return dt;
            }
            finally
            {
                // Kill and Rel.Dispose run even when a bulk update or a row update throws.
                DBConnection.Kill(gcLDLibrary);
                Rel.Dispose();
                Rel = null;
            }
        }

        /// <summary>
        /// Calls ClientReceiptDetail with firm, client and token, and returns its two output
        /// cursors as tables. Any failure is rethrown as a new Exception carrying only the original
        /// message.
        /// </summary>
        public DataSet GetClientReceiptRequestDetails(string ClientCode, int Token)
        {
            DbCommand _DbCommand = null;

            try
            {
                DataSet ds = new DataSet();
                Database db = DBConnection.GetDatabase(_User);
                _DbCommand = db.GetStoredProcCommand("LDASS_LDMC_STPRECEIPT.ClientReceiptDetail");
                db.AddInParameter(_DbCommand, "p_firmnumber", DbType.String, _User.FirmNumber);
                db.AddInParameter(_DbCommand, "p_clientcode", DbType.String, ClientCode);
                db.AddInParameter(_DbCommand, "p_Tokennumber", DbType.Int32, Token);
                DBHelper.AddOutParameter(db, _DbCommand, "p_cursor1");
                DBHelper.AddOutParameter(db, _DbCommand, "p_cursor2");
                ds = db.ExecuteDataSet(_DbCommand);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (_DbCommand != null)
                    _DbCommand.Dispose();
            }
        }

        /// <summary>
        /// Returns the firm's receipt-type setup rows, leaving out those flagged D in DATA_DEL.
        /// SrNo numbers them in u_code, s_code and bankaccountcode order. The table name is
        /// GlobalConstants.EXCHANGE followed by _rectype_dtl.
        /// </summary>
        public DataSet GetSetupAccount()
        {
            DbCommand _DbCommand = null;
            try
            {
                DataSet ds = new DataSet();
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBConnection.GetDatabase(_User);


                string sql = " Select ROW_NUMBER () OVER (ORDER BY recdtl.u_code, recdtl.s_code,recdtl.bankaccountcode) as SrNo, recdtl.u_code	,recdtl.s_code	, recdtl.s_name, recdtl.a_type, recdtl.a_type_desc, recdtl.displayorder, bankaccountcode, recdtl.ReceiptSrv, recdtl.AnnexureIVsrv";
                sql = sql + " from " + GlobalConstants.EXCHANGE + "_rectype_dtl recdtl";
                sql = sql + " where recdtl.firmnumber = " + this._User.FirmNumber;
                sql = sql + " and recdtl.DATA_DEL	<> 'D' ";


                _DbCommand = db.GetSqlStringCommand(sql);
                ds = db.ExecuteDataSet(_DbCommand);
                return ds;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Save Receipt Request
        /// </summary>
        /// <param name="ReceiptRequestEntity"></param>
        /// <returns></returns>
        public int SetReceiptRequest(ReceiptRequestEntity ReceiptRequestEntity)
        {

            // Saves a request through LdAss_LDMC_StpReceipt.SetReceiptRequest and returns the
            // reference number the procedure writes to p_reqrefno. The history entry is logged
            // first, outside the try, so it is written even when the save fails. An error text in
            // p_errm, or any exception, is passed through ErrorHelper.HasError and rethrown as a
            // new Exception with the resulting message.
            dalLDClassLibrary DAL = new dalLDClassLibrary(_User);

            DAL.OptionHistory(GlobalConstants.WindowName, "Save - " +
                     (ReceiptRequestEntity.nUniqAspID == 2215 ?
                     "Bulk Update Bank Details" : "Bulk Update Payment Mode") + " Request Saved",
                     ReceiptRequestEntity.nUniqAspID,
                     GlobalConstants.View, string.Empty,
                     string.Empty, 0, true);



            DbCommand _DbCommand = null;
            string tcErrorMsg = string.Empty;
            try
            {

                string cImageStatus = ReceiptRequestEntity.ImageStatus;
                // Request codes 5 and 7 are always saved with image status ForceShow, whatever the
                // entity carries.
                if (ReceiptRequestEntity.Reqcode == 5 || ReceiptRequestEntity.Reqcode == 7)
                    cImageStatus = GlobalConstants.ForceShow;

                Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBConnection.GetDatabase(_User);

                _DbCommand = db.GetStoredProcCommand("LdAss_LDMC_StpReceipt.SetReceiptRequest");
                db.AddInParameter(_DbCommand, "p_firmnumber", DbType.String, _User.FirmNumber);
                db.AddInParameter(_DbCommand, "p_fy", DbType.String, _User.FinancialYear);
                db.AddInParameter(_DbCommand, "p_tokennumber", DbType.Int64, ReceiptRequestEntity.Tokennumber);
                // The request date is sent as text in DisplayDateFormat, not as a date parameter.
                db.AddInParameter(_DbCommand, "p_requestdate", DbType.String, ReceiptRequestEntity.Requestdate.ToString(GlobalConstants.DisplayDateFormat));
                db.AddInParameter(_DbCommand, "p_clientcode", DbType.String, ReceiptRequestEntity.Clientcode);
                db.AddInParameter(_DbCommand, "p_reqcode", DbType.Int64, ReceiptRequestEntity.Reqcode);
                db.AddInParameter(_DbCommand, "p_depositmode", DbType.String, ReceiptRequestEntity.Depositmode);
                db.AddInParameter(_DbCommand, "p_cheque", DbType.String, ReceiptRequestEntity.Chequeno);
                db.AddInParameter(_DbCommand, "p_pif", DbType.String, ReceiptRequestEntity.Pifno);
                db.AddInParameter(_DbCommand, "p_requestedamt", DbType.Double, ReceiptRequestEntity.AmountRequested);
                db.AddInParameter(_DbCommand, "p_bankcode", DbType.String, ReceiptRequestEntity.Bankcode);
                db.AddInParameter(_DbCommand, "p_bankaccno", DbType.String, ReceiptRequestEntity.BankAccountNumber);
                db.AddInParameter(_DbCommand, "p_firmbank", DbType.String, ReceiptRequestEntity.Firmbank);
                db.AddInParameter(_DbCommand, "p_remark", DbType.String, ReceiptRequestEntity.Remark);
                db.AddInParameter(_DbCommand, "p_status", DbType.String, ReceiptRequestEntity.Status);
                ((OracleCommand)_DbCommand).Parameters.Add("p_Checkimage", OracleDbType.Blob, ReceiptRequestEntity.Chkimage, ParameterDirection.Input);
                ((OracleCommand)_DbCommand).Parameters.Add("p_Documentimage", OracleDbType.Blob, ReceiptRequestEntity.Docimage, ParameterDirection.Input);
                ((OracleCommand)_DbCommand).Parameters.Add("p_Ddconfirmletter", OracleDbType.Blob, ReceiptRequestEntity.Ddconfirmletter, ParameterDirection.Input);
                // The three blob parameters just above are added on the OracleCommand directly.
                // This requires the Database to create Oracle commands; any other command type
                // fails the cast.
                db.AddInParameter(_DbCommand, "p_makerchecker", DbType.String, ReceiptRequestEntity.Makerchequer);
                db.AddInParameter(_DbCommand, "p_lastmodifiedby", DbType.String, _User.UserName);
                db.AddInParameter(_DbCommand, "p_lupdby", DbType.String, string.Empty);
                db.AddInParameter(_DbCommand, "p_lastmodstation", DbType.String, ReceiptRequestEntity.UserAction);
                db.AddInParameter(_DbCommand, "p_imagestatus", DbType.String, cImageStatus);
                db.AddInParameter(_DbCommand, "p_imageremark", DbType.String, ReceiptRequestEntity.ImageRemark);
                // On save, the image checker is always Na and the maker fields are empty;
                // p_lastmodstation carries the entity's UserAction.
                db.AddInParameter(_DbCommand, "p_imagecheckedby", DbType.String, GlobalConstants.Na);
                db.AddInParameter(_DbCommand, "p_checkregnocode", DbType.Int64, 0);
                db.AddInParameter(_DbCommand, "p_makercode", DbType.String, string.Empty);
                db.AddInParameter(_DbCommand, "p_mphrase", DbType.String, string.Empty);
                db.AddInParameter(_DbCommand, "p_fin_del", DbType.String, GlobalConstants.DefaultDataDeleteStatus);
                // p_errm carries the procedure's error text and p_reqrefno the reference number;
                // both are read back after execution.
                db.AddOutParameter(_DbCommand, "p_errm", DbType.AnsiString, 500);
                db.AddOutParameter(_DbCommand, "p_reqrefno", DbType.Int32, 500);
                int rowNo = db.ExecuteNonQuery(_DbCommand);
                string cErrorMsg = DBHelper.GettcErrorMsg(db, _DbCommand);
                int rererno = Convert.ToInt32(DBHelper.GetReturnDateFromDB(db, _DbCommand, "p_reqrefno"));
                if (ErrorHelper.HasError(cErrorMsg, out tcErrorMsg))
                {
                    throw new Exception(tcErrorMsg);
                }
                return rererno;
            }
            catch (Exception ex)
            {
                // The message passes through HasError again, so the thrown text is the one
                // ErrorHelper extracts.
                string ErrorMsg;
                ErrorHelper.HasError(ex.Message, out ErrorMsg);
                throw new Exception(ErrorMsg);
            }
            finally
            {
                if (_DbCommand != null)
                    _DbCommand.Dispose();
            }
        }
    }
}
