/*
 * Reads and updates receipt requests for the firm of the user passed to the constructor, on an
 * Oracle database. Reads use Enterprise Library commands with cursor outputs or stored procedures,
 * while bulk status changes are UPDATE statements built as text and run through an ldclasslibrary
 * connection. Each update call opens its own connection and kills it when done. GetReceiptRequest
 * can first run the private BulkUpdate to close or mark rows, and only then reads the list it
 * returns. Exceptions carry their reason as plain message text, such as "PanNot" or "BankVerf".
 */
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System;
using System.Data.Common;
using dalvezo;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace DAL
{
    /// <summary>
    /// Every query is scoped to _objModuser.FirmNumber, so one instance only ever touches one
    /// firm's rows.
    /// </summary>
    public class dalReceiptRequest
    {
        /// <summary>
        /// Set once by the constructor and read by every method for firm number, year, user name
        /// and connection setup; it must not be null.
        /// </summary>
        modUser _objModuser = null;

        public dalReceiptRequest(modUser mUser)
        {
            _objModuser = mUser;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. Null stays null, and string concatenation then adds nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks the client's PAN and bank verification state, then returns the firm's bank
        /// accounts and the client's linked accounts. PanNo is empty unless the fallback lookup
        /// below runs and finds a row.
        /// </summary>
        public DataSet GetBankAccount(string ClientCode, out string PanNo)
        {
            DbCommand objDbCommand = null;
            DataSet dsMain;
            Database Database;
            ldclasslibrary objLdClassLibrary;
            string Query;
            string BankStatus;
            string[] Queries;
            string strErrorMsg;

            try
            {
                PanNo = string.Empty;
                dsMain = new DataSet();
                Database = DBConnection.GetDatabase(_objModuser);
                objLdClassLibrary = new ldclasslibrary();
                strErrorMsg = DBConnection.Initconnection(_objModuser, objLdClassLibrary);
                BankStatus = "BankStatus";

                // The first query text is made by joining these pieces in order, then extending it
                // with the where clauses below.
                Queries = new[] { BankStatus, "@loginfirm", EscapeSql(ClientCode), "@loginUser", _objModuser.FirmNumber, "'" };
                Query = string.Concat(Queries);

                Query = Query + " where user_action <> 'D' and firmno='@loginfirm' and clicode='@loginUser')t1,";
                Query = Query + "(select scheme_mstr.dp_id,bank_mstr.bank_name,username,bank_accno from bankac_link,scheme_mstr,bank_mstr,citrus_usr.ft_t_cul ";
                Query = Query + "where scheme_mstr.scheme_name =bankac_link.scheme_name and bank_mstr.bank_code =bankac_link.bank_code and firmno='@loginfirm' and ";
                Query = Query + "USER_ACTION <>'D' and ucc_code ='@loginUser' AND isactive = 'N')t2";
                Query = Query + objLdClassLibrary.Loginoperatorfilter("firm_name", "logintocitrus", 1, true);

                // Columns 1 and 2 of the first row hold flags, and a value of "Y" stops the method
                // with a fixed message rather than returning data.
                DataTable dtPanNo = objLdClassLibrary.Ld_Datatable(Query);
                if (dtPanNo != null && dtPanNo.Rows.Count > 0 && dtPanNo.Rows[0][1].ToString() == "Y") throw new Exception("PanNot");
                if (dtPanNo != null && dtPanNo.Rows.Count > 0 && dtPanNo.Rows[0][2].ToString().Trim() == "Y") throw new Exception("BankVerf");
                // Only when the first query gives no rows does a second lookup run against
                // client_mstr, and only this path fills PanNo.
                if (!(dtPanNo != null && dtPanNo.Rows.Count > 0))
                {
                    StringBuilder SbQuery = new StringBuilder();
                    // Wrapped in BEGIN ... end; so the select can hand its rows back through the
                    // cursor parameter added next.
                    SbQuery.Append("BEGIN ");
                    SbQuery.Append(string.Format("select COALESCE(pan_no,'') as PanNo,(select fn_verify_clnt_pan(pan_no,bank_acc_no,{0})) as PanStatus,", _objModuser.FirmNumber));
                    SbQuery.Append(string.Format("(select COALESCE(verified,'N')verified from n_benf_acct_dtls where firm_No='{0}' and clicode='{1}' and user_action <> 'D' and rownum = 1 ) as BankStatus", _objModuser.FirmNumber, EscapeSql(ClientCode)));
                    SbQuery.Append(string.Format(" from client_mstr where firm_name='{0}'", _objModuser.FirmNumber));
                    SbQuery.Append(string.Format(" and cl_code ='{0}'; end;", EscapeSql(ClientCode)));

                    objDbCommand = Database.GetSqlStringCommand(SbQuery.ToString());
                    DBHelper.AddCursor(ref objDbCommand, "cursor_name");
                    dsMain = Database.ExecuteDataSet(objDbCommand);
                    // An empty result here is treated as a failure, because the flags and PAN
                    // below are read from row 0. The first table is assumed to exist.
                    if (dsMain == null || dsMain.Tables[0].Rows.Count == 0) throw new Exception("Something went wrong.");

                    // Same flag columns and messages as the first check: column 1 is the PAN flag
                    // and column 2 is the bank flag.
                    if (dsMain.Tables[0].Rows[0][1].ToString() == "Y") throw new Exception("PanNot");
                    if (dsMain.Tables[0].Rows[0][2].ToString() == "Y") throw new Exception("BankVerf");
                    PanNo = dsMain.Tables[0].Rows[0][0].ToString().Trim();
                }
                // Two selects: the firm's active bank accounts in SRNO order, and the client's
                // accounts joined with linked schemes whose isactive is 'N'. DBHelper.QueryCreator
                // combines them into one command text.
                Queries = new[] { string.Format("select bank_acc_no bankname,micr,bank_name,branch_name,ddname FROM customer_firm_bank WHERE firm_no ='{0}' AND cl_code='{1}' and Status='Y' ORDER BY SRNO", _objModuser.FirmNumber, EscapeSql(ClientCode)), string.Format("SELECT bank_acc_no bankname,micr,bank_name,branch_name,dp_id,username Name,bank_accno Accountno,'Y' status FROM( SELECT dp_id, micr_no micr, bank_mstr.bank_name, branch_name FROM citrus_usr.fc_t_bnkr_acct_mpng WHERE cl_id ='{1}' and bank_mstr.bank_name = 'BANK OF INDIA'UNION ALL SELECT DISTINCT micr,micr,bank_mstr.bank_name,n_ch_ctr.area_branch_name FROM n_ben_bank,bank_mstr, citrus_usr.ft_t_cul,n_ch_ctr WHERE n_ben_bank.bank_code = bank_mstr.bank_code and citrus_usr.ft_t_cul.user_id = n_ben_bank.ben_cltcode and n_ben_bank.micr = n_ch_ctr.clr_bank_micr and n_ch_ctr.branch_code = n_ben_bank.bank_branch_id and citrus_usr.ft_t_cul.ucc_code = '{1}')temp1, (select scheme_mstr.dp_id,bank_mstr.bank_name,username,bank_accno FROM bankac_link,scheme_mstr,bank_mstr,citrus_usr.ft_t_cul WHERE scheme_mstr.scheme_name =bankac_link.scheme_name AND bank_mstr.bank_code =bankac_link.bank_code AND firmno='{0}' AND user_action <>'D' and ucc_code ='{1}' AND isactive ='N')temp2 ", _objModuser.FirmNumber, EscapeSql(ClientCode)) };
                Query = DBHelper.QueryCreator(Queries);

                objDbCommand = Database.GetSqlStringCommand(Query);
                // One cursor output is added for each of the two queries in the array.
                DBHelper.AddCursor(ref objDbCommand, "cursor_name");
                DBHelper.AddCursor(ref objDbCommand, "cursor_name_Data");

                dsMain = Database.ExecuteDataSet(objDbCommand);
                return dsMain;
            }
            catch (Exception objErr)
            {
                throw objErr;
            }
            finally
            {
                if (objDbCommand != null) objDbCommand.Dispose();
            }
        }

        /// <summary>
        /// Runs one UPDATE per entity, each on its own connection, and then appends every executed
        /// query to a log file.
        /// </summary>
        public void BulkEditSave(List<ReceiptRequestEntity> _RecReq, DateTime FrmDate, DateTime ToDate, int nUniqAspID)
        {
            string FilemsgFinal = string.Empty;

            using (List<ReceiptRequestEntity>.Enumerator items = _RecReq.GetEnumerator())
            {

                while (items.MoveNext())
                {
                    ReceiptRequestEntity items_Object = items.Current;

                    dalLDClassLibrary objldClass = new dalLDClassLibrary(_objModuser);
                    // The history text says "Direct" only when nUniqAspID is 2215, and "In Direct"
                    // otherwise. It is written before the row is updated.
                    objldClass.OptionHistory("BulkUpdate", "EditSaved." + (nUniqAspID == 2215 ? "Direct" : "In Direct") + " Payment mode " + items_Object.Clientcode + " Token " + Convert.ToString(items_Object.Tokennumber), nUniqAspID, "", "", "");

                    string TcBulkEditSave = string.Format("BulkEditSave", items_Object.Remark?.Replace("'", "''''"), items_Object.ImageStatus, items_Object.ImageRemark);

                    // The image-checked-by fragment is added only when a checker is named and the
                    // image status is not "N".
                    if (!string.IsNullOrWhiteSpace(items_Object.ImageCheckedBy) && items_Object.ImageStatus != "N")
                        TcBulkEditSave += string.Format("ImageCheckBy", items_Object.ImageCheckedBy);

                    // Only statuses P, O and H get the status-change fragment.
                    if (items_Object.Status == "P" || items_Object.Status == "O" || items_Object.Status == "H")
                        TcBulkEditSave += String.Format("StatusChange");


                    // An empty or null Firmbank is stored as "0". The cheque number is always
                    // written, even when empty.
                    TcBulkEditSave = TcBulkEditSave + "', firmbank='" + (string.IsNullOrEmpty(items_Object.Firmbank) ? "0" : EscapeSql(items_Object.Firmbank)) + "', chequeno='" + EscapeSql(items_Object.Chequeno) + "'";

                    // The tokenno value is inserted unquoted, so it must be numeric. Together with
                    // clicode it picks the single request, and rows marked 'D' are skipped.
                    string TcConditions = "and tokenno=" + items_Object.Tokennumber + " and clicode='" + EscapeSql(items_Object.Clientcode) + "'";
                    TcConditions += " and user_action <> 'D'";
                    string Query;

                    ldclasslibrary objLdClassLibrary = new ldclasslibrary();
                    string strErrorMsg = DBConnection.Initconnection(_objModuser, objLdClassLibrary);
                    Query = "Update NSE_EODFO.tld_receiptwithdrw_td Set status='" + EscapeSql(items_Object.Status) + "'" + TcBulkEditSave + " where firmno='" + _objModuser.FirmNumber + "'" + TcConditions;
                    DataTable dtSearch = objLdClassLibrary.Ld_Datatable(Query);
                    DBConnection.Kill(objLdClassLibrary);

                    // Collected for the log written after the loop.
                    FilemsgFinal += String.Format("\nQuery is : {0}", Query);
                    // A failure stops the loop with earlier items already updated. The log write
                    // below is then skipped.
                    if (ErrorHelper.HasError(objLdClassLibrary.gcErrormessage)) throw new Exception(objLdClassLibrary.gcErrormessage);
                }
            }
            // The second argument true opens the file in append mode, so each call adds to the
            // existing log.
            using (var writer = new StreamWriter(string.Format("EditLog", bllBase.getDownloadPath()), true))
            {
                writer.WriteLine(FilemsgFinal);
            }

        }

        /// <summary>
        /// Logs one history entry, then runs the private BulkUpdate. With a list it runs once per
        /// item. Without a list it runs once, using AddCondition as given.
        /// </summary>
        public void BulkUpdate(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, int nUniqAspID, List<ReceiptRequestEntity> _RecReq = null, string AddCondition = "", string RemarkUpdate = "")
        {
            dalLDClassLibrary objldClass = new dalLDClassLibrary(_objModuser);
            objldClass.OptionHistory("BulkUpdate", "BulkUpdate." + (nUniqAspID == 2215 ? "Direct" : "In Direct") + " Payment mode ", nUniqAspID, "", "", "");

            if (_RecReq != null)
            {
                foreach (ReceiptRequestEntity items_item in _RecReq)
                {
                    ReceiptRequestEntity item = items_item;
                    // For each item the caller's AddCondition is replaced, not extended. Each
                    // update is limited to that token, and also to image_status equal to
                    // StatusCond unless the item's ImageStatus is "P". ImageStatus must not be
                    // null.
                    AddCondition = " and tokenno=" + item.Tokennumber;
                    if (!item.ImageStatus.Equals("P"))
                        AddCondition = AddCondition + " and image_status='" + StatusCond + "'";

                    // No int is passed here, so this resolves to the private overload and does not
                    // log history again.
                    BulkUpdate(StatusCond, StatusUpdate, FrmDate, ToDate, _RecReq, AddCondition, RemarkUpdate);
                }
            }
            else BulkUpdate(StatusCond, StatusUpdate, FrmDate, ToDate, _RecReq, AddCondition, RemarkUpdate);
        }

        /// <summary>
        /// Sets status to StatusUpdate for rows of this firm that are not deleted, fall in the
        /// entry date range and currently match StatusCond. RemarkUpdate is pasted straight after
        /// the status assignment.
        /// </summary>
        private void BulkUpdate(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, List<ReceiptRequestEntity> _RecReq = null, string AddCondition = "", string RemarkUpdate = "")
        {
            ldclasslibrary objLdClassLibrary = new ldclasslibrary();
            string strErrorMsg = DBConnection.Initconnection(_objModuser, objLdClassLibrary);

            string Query = "Update NSE_EODFO.tld_receiptwithdrw_td Set status='" + StatusUpdate + "'" + RemarkUpdate + " where firmno='" + _objModuser.FirmNumber + "'";
            // The dates are formatted as dd/MMM/yyyy text, and to_date parses them back with the
            // matching 'dd/MON/yyyy' mask. The range includes both ends.
            Query = Query + " and user_action <> 'D' and entry_date between to_date('" + FrmDate.ToString("dd/MMM/yyyy") + "', 'dd/MON/yyyy') and to_date('" + ToDate.ToString("dd/MMM/yyyy") + "', 'dd/MON/yyyy')";
            Query = Query + AddCondition;
            // A StatusCond starting with "in " is used as a list: "in ('P','O')" gives " and
            // status in ('P','O')", while "P" gives " and status='P'".
            Query = Query + " and status" + (StatusCond.StartsWith("in ") ? " " + StatusCond : "='" + StatusCond + "'") + " and firmno='" + _objModuser.FirmNumber + "'";
            Query = Query + objLdClassLibrary.Loginoperatorfilter("firm_name", "logintocitrus", 1, true);
            DataTable dtSearch = objLdClassLibrary.Ld_Datatable(Query);
            // The connection is killed before the error text is checked. gcErrormessage is still
            // read from the same object afterwards.
            DBConnection.Kill(objLdClassLibrary);

            if (ErrorHelper.HasError(objLdClassLibrary.gcErrormessage)) throw new Exception(objLdClassLibrary.gcErrormessage);


        }

        /// <summary>
        /// Returns receipt requests in the date range for a status code. For some codes it first
        /// changes statuses in bulk, and for OWN requests it marks rows as taken.
        /// </summary>
        public DataTable GetReceiptRequest(DateTime FrmDate, DateTime ToDate, string tcReceiptstatus, string OptionType, string NoofRec, string tcMainString, int tnEntirerefno, string tcReferencenumber, int nUniqAspID)
        {
            ldclasslibrary objLdClassLibrary = null;

            try
            {
                objLdClassLibrary = new ldclasslibrary();
                rel objre = new rel();
                // Keeps the caller's code, because tcReceiptstatus is rewritten below and the OWN
                // filter needs both values.
                string Receiptstatus = tcReceiptstatus;

                // ALL reads pending rows ("P") and NE reads "N". In both cases the OWN branch
                // below is skipped.
                if (tcReceiptstatus == "ALL") tcReceiptstatus = "P";
                else if (tcReceiptstatus == "NE") tcReceiptstatus = "N";

                // For OT or C, matching rows in the listed open statuses are first set to "C". C
                // limits this to record_typ 'C' for this nUniqAspID, and OT limits it to
                // record_typ 'E'. The list is then read as "P".
                if (tcReceiptstatus == "OT" || tcReceiptstatus == "C")
                {
                    string Cond = (tcReceiptstatus == "C") ?
                        " and record_typ = 'C' AND UNI_ASP_ID = " + nUniqAspID
                        : " and record_typ = 'E'";
                    // Passing null in the list position resolves to the private overload, so no
                    // history entry is written for this step.
                    BulkUpdate("in ('P','O','H','R','N','L','D','V')", "C", FrmDate, ToDate, null, Cond, "");

                    tcReceiptstatus = "P";
                }

                // Opened after the bulk step, because that step kills its own connection.
                string strErrorMsg = DBConnection.Initconnection(_objModuser, objLdClassLibrary);
                DataTable dtRecReq = objre.Receiptrequest(FrmDate, ToDate, objLdClassLibrary, 0, tcReceiptstatus, tcMainString, tnEntirerefno, tcReferencenumber, _objModuser.FromEmailAddress);
                // Error text containing that fixed phrase is not treated as a failure. Any other
                // error text throws.
                if (!objLdClassLibrary.gcErrormessage.Contains("in <String.Empty> seconds") && ErrorHelper.HasError(objLdClassLibrary.gcErrormessage)) throw new Exception(objLdClassLibrary.gcErrormessage);
                if (OptionType == "OWN" && Receiptstatus != "ALL" && Receiptstatus != "NE")
                {
                    DataView dvdata = dtRecReq.DefaultView;
                    // Keeps rows whose status is the mapped code and whose RECEIPT_TYPE is the
                    // original code. For example, OT becomes status 'P' and RECEIPT_TYPE 'OT'.
                    dvdata.RowFilter = "status = '" + tcReceiptstatus + "' and RECEIPT_TYPE = '" + Receiptstatus + "'";
                    // Copies only the filtered rows into a new table, which is what gets returned.
                    dtRecReq = dtRecReq.DefaultView.ToTable();
                    if (!string.IsNullOrWhiteSpace(NoofRec))
                    {
                        // NoofRec must be numeric, or Convert.ToInt32 throws. With "3", rows 1 to
                        // 3 are marked and the loop breaks. With "0" or a negative value, ifrom
                        // never reaches 0, so every row is marked.
                        int ifrom = Convert.ToInt32(NoofRec);
                        foreach (DataRow ldRow in dtRecReq.Rows)
                        {
                            ifrom--;
                            strErrorMsg = DBConnection.Initconnection(_objModuser, objLdClassLibrary);
                            string Queryup = "";
                            Queryup = "Update tld_td_image_store set para_status = 'R' where user_action <> 'D' and firm_No='" + _objModuser.FirmNumber + "'";
                            // The image-store row is matched by login_id joined with tokenno,
                            // compared to the row's QTOKENNO value.
                            Queryup = Queryup + " and login_id||tokenno='" + ldRow["QTOKENNO"] + "'";
                            DataTable dtRec = objLdClassLibrary.Ld_Datatable(Queryup);

                            if (ErrorHelper.HasError(objLdClassLibrary.gcErrormessage)) throw new Exception(objLdClassLibrary.gcErrormessage);

                            if (ifrom == 0)
                                break;
                        }
                    }
                    else BulkUpdate("P", "R", FrmDate, ToDate, nUniqAspID);
                }
                return dtRecReq;
            }

            finally
            {
                // Runs on both the return and the throw paths, so the connection opened above is
                // always killed.
                DBConnection.Kill(objLdClassLibrary);
            }
        }

        /// <summary>
        /// Calls a stored procedure with firm, client and token, and returns the two result sets
        /// read from the userdata and userdata1 cursors.
        /// </summary>
        public DataSet GetClientReceiptRequestDetails(string ClientCode, int Token)
        {
            DbCommand objDbCommand = null;
            try
            {
                DataSet dsMain = new DataSet();
                Database Database = DBConnection.GetDatabase(_objModuser);
                objDbCommand = Database.GetStoredProcCommand(" TRD_PK_TRD.SP_GetReceiptRequestDetails");

                Database.AddInParameter(objDbCommand, "loginFirmno", DbType.String, _objModuser.FirmNumber);
                Database.AddInParameter(objDbCommand, "Tcliid", DbType.String, ClientCode);
                Database.AddInParameter(objDbCommand, "Token", DbType.Int32, Token);
                DBHelper.AddCursor(ref objDbCommand, "userdata");
                DBHelper.AddCursor(ref objDbCommand, "userdata1");
                dsMain = Database.ExecuteDataSet(objDbCommand);
                return dsMain;
            }

            catch (Exception objErr)
            {
                // Callers receive a plain Exception that carries only the original message.
                throw new Exception(objErr.Message);

            }
            finally
            {
                if (objDbCommand != null) objDbCommand.Dispose();
            }

        }

        /// <summary>
        /// Returns this firm's active (Status='Y') bank accounts in SRNO order, with the same
        /// column aliases as the first query in GetBankAccount.
        /// </summary>
        public DataSet GetSetupAccount()
        {
            DbCommand objDbCommand = null;
            try
            {
                DataSet dsMain = new DataSet();
                Database Database = DBConnection.GetDatabase(_objModuser);
                string strsql = @"select a.bank_acc_no bankname,a.micr,a.bank_name,a.branch_name from customer_firm_bank a 
                                  where firm_no ='" + _objModuser.FirmNumber + @"'
                                  and  Status='Y' order by SRNO ";
                objDbCommand = Database.GetSqlStringCommand(strsql);
                dsMain = Database.ExecuteDataSet(objDbCommand);
                return dsMain;
            }

            finally
            {
            }

        }

        /// <summary>
        /// Inserts one receipt request through SP_SETRECEIPTREQUESTINSERTNEW and returns the number
        /// that the procedure passes back in RecipNo.
        /// </summary>
        public int SetReceiptRequest(ReceiptRequestEntity ReceiptRequestEntity)
        {
            dalLDClassLibrary objdalLDClassLibrary = new dalLDClassLibrary(_objModuser);
            objdalLDClassLibrary.OptionHistory("BulkUpdate", "BulkUpdate." + (ReceiptRequestEntity.nUniqAspID == 2215 ? "Direct" : "In Direct") + " Payment mode ToBeReconciled", ReceiptRequestEntity.nUniqAspID, "", "", "");
            DbCommand objDbCommand = null;
            string errormsg = string.Empty;

            try
            {
                string imgstatus = ReceiptRequestEntity.ImageStatus;
                // For request codes 5 and 7 the image status sent is always "P", whatever the
                // entity holds.
                if (ReceiptRequestEntity.Reqcode == 5 || ReceiptRequestEntity.Reqcode == 7)
                {
                    imgstatus = "P";
                }
                Database Database = DBConnection.GetDatabase(_objModuser);
                // OracleCommand binds by position unless BindByName is set, so new parameters
                // belong at the point where the procedure declares them.
                objDbCommand = Database.GetStoredProcCommand("SP_SETRECEIPTREQUESTINSERTNEW");
                Database.AddInParameter(objDbCommand, "Tfrmno", System.Data.DbType.String, _objModuser.FirmNumber);
                Database.AddInParameter(objDbCommand, "Tfinyear", System.Data.DbType.String, _objModuser.FinancialYear);
                Database.AddInParameter(objDbCommand, "Ttoken", System.Data.DbType.Int64, ReceiptRequestEntity.Tokennumber);
                // The date is sent as dd/MMM/yyyy text, not as a date value.
                Database.AddInParameter(objDbCommand, "Trecedt", System.Data.DbType.String, ReceiptRequestEntity.Requestdate.ToString("dd/MMM/yyyy"));
                Database.AddInParameter(objDbCommand, "Tclicode", System.Data.DbType.String, ReceiptRequestEntity.Clientcode);
                Database.AddInParameter(objDbCommand, "Treqcode", System.Data.DbType.Int64, ReceiptRequestEntity.Reqcode);
                Database.AddInParameter(objDbCommand, "Tdepomode", System.Data.DbType.String, ReceiptRequestEntity.Depositmode);
                Database.AddInParameter(objDbCommand, "Tcheqno", System.Data.DbType.String, ReceiptRequestEntity.Chequeno);
                Database.AddInParameter(objDbCommand, "Tpifno", System.Data.DbType.String, ReceiptRequestEntity.Pifno);
                Database.AddInParameter(objDbCommand, "Tamtreq", System.Data.DbType.Double, ReceiptRequestEntity.AmountRequested);
                Database.AddInParameter(objDbCommand, "Tbncode", System.Data.DbType.String, ReceiptRequestEntity.Bankcode);
                Database.AddInParameter(objDbCommand, "Tbnacc", System.Data.DbType.String, ReceiptRequestEntity.BankAccountNumber);
                Database.AddInParameter(objDbCommand, "Tfirmbank", System.Data.DbType.String, ReceiptRequestEntity.Firmbank);
                Database.AddInParameter(objDbCommand, "Tremark", System.Data.DbType.String, ReceiptRequestEntity.Remark);
                Database.AddInParameter(objDbCommand, "Tstatus", System.Data.DbType.String, ReceiptRequestEntity.Status);
                // The three image blobs are added through the Oracle provider directly. This
                // requires the command from GetDatabase to be an OracleCommand, or the cast
                // throws.
                Oracle.ManagedDataAccess.Client.OracleParameter chkImage = ((Oracle.ManagedDataAccess.Client.OracleCommand)objDbCommand).Parameters.Add("Tcheckimge", Oracle.ManagedDataAccess.Client.OracleDbType.Blob, ReceiptRequestEntity.Chkimage, System.Data.ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter dorImage = ((Oracle.ManagedDataAccess.Client.OracleCommand)objDbCommand).Parameters.Add("Tdoucmentimage", Oracle.ManagedDataAccess.Client.OracleDbType.Blob, ReceiptRequestEntity.Docimage, System.Data.ParameterDirection.Input);
                Oracle.ManagedDataAccess.Client.OracleParameter ddImage = ((Oracle.ManagedDataAccess.Client.OracleCommand)objDbCommand).Parameters.Add("Tddimage", Oracle.ManagedDataAccess.Client.OracleDbType.Blob, ReceiptRequestEntity.Ddconfirmletter, System.Data.ParameterDirection.Input);
                Database.AddInParameter(objDbCommand, "TMKRCHKR", System.Data.DbType.String, ReceiptRequestEntity.Makerchequer);
                Database.AddInParameter(objDbCommand, "Tloginname", System.Data.DbType.String, _objModuser.UserName);
                // The IP address, para status and rejection fields are always sent as empty or
                // zero.
                Database.AddInParameter(objDbCommand, "Tipaddress", System.Data.DbType.String, string.Empty);
                Database.AddInParameter(objDbCommand, "TUSER_ACTION", System.Data.DbType.String, ReceiptRequestEntity.UserAction);
                Database.AddInParameter(objDbCommand, "Timgstatus_f", System.Data.DbType.String, imgstatus);
                Database.AddInParameter(objDbCommand, "Timgremark", System.Data.DbType.String, ReceiptRequestEntity.ImageRemark);
                Database.AddInParameter(objDbCommand, "TPARA_STATUS", System.Data.DbType.String, "");
                Database.AddInParameter(objDbCommand, "TPARAREJRMK", System.Data.DbType.Int64, 0);
                Database.AddInParameter(objDbCommand, "TACNONAME", System.Data.DbType.String, string.Empty);
                Database.AddInParameter(objDbCommand, "TMICR", System.Data.DbType.String, string.Empty);
                Database.AddInParameter(objDbCommand, "TSTATUSMSG2", System.Data.DbType.String, string.Empty);
                // errormsg carries the procedure's error text, and RecipNo the new request number.
                Database.AddOutParameter(objDbCommand, "errormsg", System.Data.DbType.AnsiString, 500);
                Database.AddOutParameter(objDbCommand, "RecipNo", System.Data.DbType.Int32, 500);
                int objReturn = Database.ExecuteNonQuery(objDbCommand);

                errormsg = Convert.ToString(DBHelper.GetParameterValue(Database, objDbCommand, "errormsg"));
                int tokenno = Convert.ToInt32(DBHelper.GetParameterValue(Database, objDbCommand, "RecipNo"));

                // HasError also rewrites errormsg through its out parameter, and that rewritten
                // text becomes the exception message.
                if (ErrorHelper.HasError(errormsg, out errormsg)) throw new Exception(errormsg);

                return tokenno;
            }
            catch (Exception objErr)
            {

                // Every failure, including the one thrown above, is passed through HasError again,
                // and a new Exception is raised with the resulting text.
                bool hasError = ErrorHelper.HasError(objErr.Message, out errormsg);
                throw new Exception(errormsg);
            }

            finally
            {
                if (objDbCommand != null) objDbCommand.Dispose();
            }
        }

    }
}
