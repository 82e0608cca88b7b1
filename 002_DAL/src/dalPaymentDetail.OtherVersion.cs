/*
 * Backs the payment detail and payment request screens: it logs the option to history, reads
 * client, payout and pending-request data, marks requests as updated and builds the bank transfer
 * extract. The constructor opens one ldclasslibrary connection, and nearly every public method
 * passes that same ldcommonlib to DBConnection.Kill in its finally block, so the connection is set
 * up once but released at the end of each call. Most methods learn the outcome by reading
 * ldcommonlib.gcErrormessage after the call rather than from an exception. Queries are built as
 * SQL text, with client codes passed through EscapeSqlLiteral before they are placed inside
 * quotes.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using Model;
using Ldcommon;

using Oracle.ManagedDataAccess.Client;

using System.Data;
using commonregister;
using dalvezo;

using ftpservertransfer;
using ChilkatSharpSocket;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Net.NetworkInformation;

namespace DAL
{
    public class dalPaymentDetail
    {
        /// <summary>
        /// Enterprise Library handle for SQL text commands; GetPaymentrelease and
        /// PaymentRequest_Save fetch it again from mUser before use.
        /// </summary>
        private Database _dbConn;
        private modUser mUser = null;
        /// <summary>
        /// Carries the connection that the rel and Register calls receive, and the gcErrormessage
        /// read after each of them.
        /// </summary>
        Ldcommon.ldclasslibrary ldcommonlib = null;
        /// <summary>
        /// Assigned only in GetAllRecord; the other methods build their own local commands.
        /// </summary>
        private DbCommand cmd = null;

        public dalPaymentDetail(modUser mUser)
        {
            this.mUser = mUser;
            ldcommonlib = new Ldcommon.ldclasslibrary();
            // Initconnection receives the user and this ldcommonlib before the Enterprise Library
            // handle is fetched; the third argument is left empty.
            DBConnection.Initconnection(this.mUser, ldcommonlib, "");
            _dbConn = DBHelper.GetDatabase(this.mUser);
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal: O'Neil becomes
        /// O''Neil. Null stays null, which string.Format then writes as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Retrieving data
        /// </summary>
        public DataSet GetAllRecord(string tcClientcode)
        {
            DataSet dsrecords = new DataSet();
            string mresult = String.Empty;
            try
            {
                string mcOption = "LD1002D1";
                int mnOption = 6;
                dalLDClassLibrary objLDClass = new dalLDClassLibrary(mUser);
                // The option is logged to history before any data is read, so a failing query
                // still leaves a history entry.
                objLDClass.OptionHistory(mUser.GuiSessionId, mcOption, mnOption, "Payment Detail", "", "", 0, true);
                StringBuilder mStr = new StringBuilder();
                // First of three queries: the client's sub-broker and branch from
                // branch_management, joined to sbtmast for the name. Sub-broker S01 and branch B02
                // give SUBBROKER "S01-B02", and the inner group by keeps one row for each client,
                // sub-broker and branch.
                mStr.AppendLine("	SELECT CLIENTCODE ,trim(BRMGMT.SUBBROKER)||'-'|| trim(BRMGMT.BRANCH) as SUBBROKER, sbtmast.name          ");
                mStr.AppendLine("	   FROM   ");
                mStr.AppendLine(string.Format("	         (Select trim(CLIENTCODE) CLIENTCODE , subbroker , branch From branch_management WHERE TRIM(INSTITUTE) ='BROKERS' and trim(CLIENTCODE) = '{0}' ", EscapeSqlLiteral(tcClientcode)));
                mStr.AppendLine(string.Format("		 and trim(branch_management.firmnumber)='{0}' group by clientcode, subbroker , branch) BRMGMT, sbtmast  ", mUser.FirmNumber));
                mStr.AppendLine("	   Where   BRMGMT.subbroker = sbtmast.tradercode ");

                StringBuilder mStrPer = new StringBuilder();
                // Second query: the client's MAIN waiver structure codes, returned as PERIOD; the
                // formatted ' ' only adds a trailing space to the text.
                mStrPer.Append("Select trim (structure_code) PERIOD From bt_waiver_structure_mast Z ");
                mStrPer.Append(string.Format("Where TRIM(FIRMNUMBER) ='{0}' ", mUser.FirmNumber));
                mStrPer.Append(string.Format("and TRIM(CLIENTCODE) = '{0}' ", EscapeSqlLiteral(tcClientcode)));
                mStrPer.Append(string.Format("and trim(STRUCTURE_TYPE)= 'MAIN'{0}", ' '));

                StringBuilder mStrPay = new StringBuilder();

                mStrPay.AppendLine("-------------------Login Details-------------------------");
                // Third query: one row from dual built from the inputs, carrying the firm number,
                // the escaped client code and a blank SERVICE_SCRIPT.
                mStrPay.AppendLine(string.Format("select '{0}' as FIRMNUMBER, ", mUser.FirmNumber));
                mStrPay.AppendLine(string.Format("'{0}' as CLIENTCODE,", EscapeSqlLiteral(tcClientcode)));
                mStrPay.AppendLine(" '" + mUser.FirmNumber + "'||'-'|| CLIENTCODE as TERMINALID, ");
                mStrPay.AppendLine("'' as SERVICE_SCRIPT ");
                mStrPay.AppendLine(" from dual");

                string lcSql = String.Empty;

                //------main query 
                lcSql = DBHelper.QueryCreator(new string[] { mStr.ToString(), mStrPer.ToString(), mStrPay.ToString() });
                cmd = _dbConn.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref cmd, "MAINCURSOR");
                DBHelper.AddCursor(ref cmd, "RETCURSOR");
                DBHelper.AddCursor(ref cmd, "PAYCURSOR");
                dsrecords = _dbConn.ExecuteDataSet(cmd);
                mresult = ldcommonlib.gcErrormessage;

                // A message whose first two characters are "PK" skips HasError; any other message
                // goes through HasError, and the data set is returned whatever it reports.
                if (ldcommonlib.gcErrormessage.Substring(0, 2) != "PK")
                {
                    bool response = ErrorHelper.HasError(ldcommonlib.gcErrormessage, out mresult);

                }

                return dsrecords;
            }
            catch (Exception ex)
            {
                // Only the message is kept, so callers get a plain Exception without the original
                // type or stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure, releasing the connection opened in the
                // constructor.
                DBConnection.Kill(ldcommonlib);
            }
        }
        /// <summary>
        /// Client Details
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataSet GetClientDetails(string tcClientcode)
        {
            string mresult = String.Empty;
            DataSet recordset = new DataSet();
            try
            {
                string mcOption = "LD1002D1";
                int mnOption = 6;
                dalLDClassLibrary objLDClass = new dalLDClassLibrary(mUser);
                objLDClass.OptionHistory(mUser.GuiSessionId, mcOption, mnOption, "Payment Detail", "", "", 0, true);

                dalvezo.rel obj = new rel();
                // The rel call receives this instance's ldcommonlib, and gcErrormessage is read
                // straight after it as the outcome of the call.
                recordset = obj.Dalvezo_Client_Details(tcClientcode, ldcommonlib);
                mresult = ldcommonlib.gcErrormessage;

                if (ldcommonlib.gcErrormessage.Substring(0, 2) != "PK")
                {
                    bool response = ErrorHelper.HasError(ldcommonlib.gcErrormessage, out mresult);
                }
                return recordset;
            }
            catch (Exception ex)
            {
                throw new Exception((ex.Message));
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }

        /// <summary>
        /// Payment Release Method
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tcPannumber"></param>
        public DataSet GetPaymentrelease(string tcClientcode, string tcPannumber)
        {
            // Second connection used only for the rel payout call; it is opened once the first
            // query succeeds and killed in the finally block only if it was created.
            Ldcommon.ldclasslibrary ldcommonlibTemp = null;
            StringBuilder lcPaymentRelease = new StringBuilder();
            try
            {
                // Zero and today's date are the fixed end code and end date handed to
                // rel.Paymentrelease.
                int tnLon_endcode = 0;
                DateTime tdToDate = DateTime.Today;

                _dbConn = DBHelper.GetDatabase(mUser);

                // Earliest update_date among the client's open requests (update_flag N,
                // update_status not C). An aggregate with no group by still returns one row,
                // holding null when nothing matches, so Rows[0] below is always present.
                lcPaymentRelease.AppendLine(" select to_char(min(update_date),'DD-Mon-YYYY') PAYDATE from sbt_payment_requests Where update_flag = 'N' and update_status <>'C' ");
                lcPaymentRelease.AppendLine(string.Format(" and firmnumber = '{0}'", mUser.FirmNumber));
                lcPaymentRelease.AppendLine(string.Format(" and clientcode = '{0}'", EscapeSqlLiteral(tcClientcode)));
                var cmdPaymentRelease = _dbConn.GetSqlStringCommand(Convert.ToString(lcPaymentRelease));

                DataSet dsFinalPayDate = new DataSet();
                dsFinalPayDate = _dbConn.ExecuteDataSet(cmdPaymentRelease);

                string finalPayerror = ldcommonlib.gcErrormessage;
                if (ErrorHelper.HasError(finalPayerror))
                {
                    throw new Exception(finalPayerror);
                }
                else
                {
                    cmdPaymentRelease.Dispose();

                    DateTime tdFromDate = DateTime.Today;

                    // A null minimum becomes an empty string, so a client with no open request
                    // ends in "No Record Found"; otherwise the DD-Mon-YYYY text is parsed as the
                    // start date of the payout range.
                    if (!string.IsNullOrWhiteSpace(dsFinalPayDate.Tables[0].Rows[0][0].ToString()))
                        tdFromDate = Convert.ToDateTime(dsFinalPayDate.Tables[0].Rows[0][0]);
                    else
                    {
                        throw new Exception("No Record Found");
                    }

                    ldcommonlibTemp = new Ldcommon.ldclasslibrary();
                    DBConnection.Initconnection(mUser, ldcommonlibTemp, "");

                    rel rel_lib = new rel();
                    DataSet dsPayRel = new DataSet();
                    dsPayRel = rel_lib.Paymentrelease(tdFromDate, tcClientcode, ldcommonlibTemp, tnLon_endcode, tdToDate, tcPannumber);

                    // The payout outcome is read from the second connection's message, not from
                    // ldcommonlib's.
                    if (ErrorHelper.HasError(ldcommonlibTemp.gcErrormessage))
                        throw new Exception(ldcommonlibTemp.gcErrormessage);

                    return dsPayRel;
                }

            }
            finally
            {
                // Both connections are released whether the method returns or throws; with no
                // catch block, exceptions reach the caller unchanged.
                DBConnection.Kill(ldcommonlib);
                if (ldcommonlibTemp != null)
                    DBConnection.Kill(ldcommonlibTemp);
            }
        }
        public DataTable GridLoad(DateTime FromDate, DateTime ToDate, string PendingStatus, string tcMainString, Int32 tnEntirerefno, string tcReferencenumber, string tcClientcode)
        {
            DataTable dtRecords = new DataTable();
            try
            {

                // With a client code, the history entry names that client and uses option number
                // 2775; without one it logs the same generic option as the other reads.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                {
                    dalLDClassLibrary objLDClass = new dalLDClassLibrary(mUser);
                    objLDClass.OptionHistory(mUser.GuiSessionId, "Loading grid in PAYMENT REQUEST view for" + tcClientcode, 2775, "Payment Detail", "", "", 0, true);
                }
                else
                {
                    string mcOption = "LD1002D1";
                    int mnOption = 6;
                    dalLDClassLibrary objLDClass = new dalLDClassLibrary(mUser);
                    objLDClass.OptionHistory(mUser.GuiSessionId, mcOption, mnOption, "Payment Detail", "", "", 0, true);
                }
                dalvezo.rel obj = new rel();
                // The rel call also receives the user's FromEmailAddress and a fixed 0, and the
                // table is returned whatever HasError reports about gcErrormessage.
                dtRecords = obj.Paymentrequest(FromDate, ToDate, ldcommonlib, 0, PendingStatus, tcMainString, tnEntirerefno, tcReferencenumber, mUser.FromEmailAddress, tcClientcode);
                string mresult = ldcommonlib.gcErrormessage;
                if (mresult.Substring(0, 2) != "PK")
                {

                    bool response = ErrorHelper.HasError(ldcommonlib.gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
            return dtRecords;
        }
        public DataTable UpdateQuery(string tcClientCode)
        {
            DataTable dsrecords = new DataTable();
            try
            {
                /////////////////////Payment Detail
                StringBuilder lcSql = new StringBuilder();
                // Picks the client's authorised, not yet updated requests that have a mobile
                // number, e-mail and login id, come from this machine (RECORD_SOURCE equal to
                // gcMachinename) and have a payout release date of today.
                lcSql.AppendLine("Select * from sbt_payment_requests");
                lcSql.AppendLine(string.Format("Where firmnumber = '{0}'", mUser.FirmNumber));
                lcSql.AppendLine(string.Format("and clientCode = '{0}'", EscapeSqlLiteral(tcClientCode)));
                lcSql.AppendLine("and entire_refno is not null");
                // The financial year is matched as its first four characters followed by 0001: a
                // FinancialYear starting XXXX gives 'XXXX0001'.
                lcSql.AppendLine(" and financial_year = '" + mUser.FinancialYear.Substring(0, 4) + "0001'");
                lcSql.AppendLine("and update_flag = 'N' ");
                lcSql.AppendLine("and AUTHORISATION_FLAG ='Y' ");
                lcSql.AppendLine(string.Format(" and firmnumber = '{0}'", mUser.FirmNumber));
                lcSql.AppendLine(string.Format(" and clientCode = '{0}'", EscapeSqlLiteral(tcClientCode)));
                lcSql.AppendLine(" and mobile_number is not NULL ");
                lcSql.AppendLine(" and email_id is not NULL ");


                lcSql.AppendLine(" and nvl(update_status,'0') <> 'C'  ");
                lcSql.AppendLine(" and onmlogin_id is not null ");
                lcSql.AppendLine(" and RECORD_SOURCE = '" + ldcommonlib.gcMachinename + "'");
                // payrel_date is compared as text; dd-MMM-yyyy takes its month abbreviation from
                // the current culture, and the Oracle side uses DD-Mon-YYYY.
                lcSql.AppendLine(" and to_char(payrel_date,'DD-Mon-YYYY') =  '" + DateTime.Now.ToString("dd-MMM-yyyy") + "'");

                // The query runs through dalLDClassLibrary.LD_DataTable, while ldcommonlib is
                // still the object whose message is checked and whose connection is killed.
                dsrecords = new dalLDClassLibrary(mUser).LD_DataTable(lcSql.ToString(), true);
                string mresult = ldcommonlib.gcErrormessage;

                if (ldcommonlib.gcErrormessage.Substring(0, 2) != "PK")
                {
                    bool response = ErrorHelper.HasError(ldcommonlib.gcErrormessage, out mresult);

                }
                return dsrecords;
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }
        /// <summary>
        /// Previous Payment Details
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="Formstatus"></param>
        /// <returns></returns>
        public DataTable GetPreviousPayDetails(string tcClientcode, string Formstatus)
        {
            DataTable dsrecords = new DataTable();
            dalvezo.rel obj = new rel();
            try
            {
                // Unlike the other reads, no option history is logged before this call; the
                // literal "201213" is passed through as given.
                dsrecords = obj.Dalvezo_Client_Previous_PayDetails(tcClientcode, Formstatus, "201213", ldcommonlib);
                string mresult = ldcommonlib.gcErrormessage;

                if (mresult.Substring(0, 2) != "PK")
                {
                    bool response = ErrorHelper.HasError(ldcommonlib.gcErrormessage, out mresult);
                }
                return dsrecords;
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }
        public bool paysave(string tcPaymentRequestXmlFile, string tcEntryMethod, string tcRequestedBy, string UpdateType, string tcOptionCalledFor)
        {
            bool lcResult;
            string mresult = string.Empty;
            // The file name is appended straight onto the download folder with no separator added,
            // so tcPaymentRequestXmlFile must be a name inside that folder.
            string TcDownLoadPathDir = bllBase.getDownloadPath();
            try
            {
                // UpdateType is added to the option code as a suffix: UpdateType A gives
                // "LD1002D1A".
                string mcOption = "LD1002D1" + Convert.ToString(UpdateType);
                int mnOption = 2194;
                // For option "2", history is logged with "SAVE" as the session, "LD1002D1_SAVE" as
                // the option and number 2; any other value logs the suffixed option code with
                // number 2194.
                if (tcOptionCalledFor == "2")
                {
                    dalLDClassLibrary objLDClass = new dalLDClassLibrary(mUser);
                    objLDClass.OptionHistory("SAVE", "LD1002D1_SAVE", Convert.ToInt32(tcOptionCalledFor), "Payment Detail", "", "", 0, true);
                }
                else
                    new dalLDClassLibrary(mUser).OptionHistory(mUser.GuiSessionId, mcOption, mnOption, "Payment Detail", "", "", 0, true);

                dalvezo.rel obj = new rel();
                // The boolean from rel is returned as is; gcErrormessage passes through HasError
                // but does not change the result.
                lcResult = obj.Dalvezo_PaymentReq_Save(TcDownLoadPathDir + tcPaymentRequestXmlFile, tcEntryMethod, tcRequestedBy, UpdateType, ldcommonlib);
                mresult = ldcommonlib.gcErrormessage;
                if (ldcommonlib.gcErrormessage.Substring(0, 2) != "PK")
                    ErrorHelper.HasError(ldcommonlib.gcErrormessage, out mresult);
                return lcResult;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }
        /// <summary>
        /// Marks the firm's requests with reference "D1ORREQ" and entire_refno 0 as update_flag Y,
        /// update_status OA inside one transaction, returning a message text instead of throwing.
        /// </summary>
        public string PaymentRequest_Save()
        {
            StringBuilder mstrSbtacc_Update = new StringBuilder();
            DataSet DsMaxCode = new DataSet();
            _dbConn = DBHelper.GetDatabase(mUser);
            OracleTransaction oTrans = null;
            // The command is created on ldcommonlib's own Oracle connection rather than through
            // _dbConn, so the update and its transaction share that connection.
            OracleCommand cmdtran = ldcommonlib.gcConn.CreateCommand();
            cmdtran.CommandType = CommandType.Text;


            string lcRetResult = string.Empty;
            string lcErrMsg = string.Empty;
            try
            {
                try
                {
                    mstrSbtacc_Update.Clear();
                    mstrSbtacc_Update.AppendLine("update sbt_payment_requests");
                    mstrSbtacc_Update.AppendLine("set update_flag = 'Y' , update_status = 'OA'");
                    mstrSbtacc_Update.AppendLine("where entire_refno = 0 and  reference_number = 'D1ORREQ'");
                    mstrSbtacc_Update.AppendLine("and firmnumber = '" + mUser.FirmNumber + "'");
                    cmdtran.CommandText = Convert.ToString(mstrSbtacc_Update);
                    // The transaction is begun and attached to the command before ExecuteNonQuery,
                    // so the update belongs to it.
                    oTrans = ldcommonlib.gcConn.BeginTransaction();
                    cmdtran.Transaction = oTrans;
                    cmdtran.BindByName = true;
                    // The row count is not checked: zero matching rows still ends in "Record Saved
                    // successfully !".
                    int lnRowaffected = cmdtran.ExecuteNonQuery();

                    lcErrMsg = ldcommonlib.gcErrormessage;
                    bool response = ErrorHelper.HasError(lcErrMsg);
                    if (response)
                    {
                        throw new Exception(lcErrMsg);
                    }
                    else
                    {
                        lcRetResult = "Record Saved successfully !";
                    }
                    cmdtran.Dispose();
                    // The commit comes only after the error message has been checked, so an error
                    // text leads to the catch and its rollback instead.
                    oTrans.Commit();
                    cmdtran = null;
                    return lcRetResult;
                }

                catch (Exception ex)
                {
                    cmdtran.Dispose();
                    // HasError turns the exception message into the returned text; the rollback
                    // runs only when BeginTransaction had succeeded.
                    bool response = ErrorHelper.HasError(ex.Message, out lcRetResult);
                    if (oTrans != null)
                        oTrans.Rollback();
                    cmdtran = null;
                }

            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
            // Reached only through the catch, returning the text HasError produced there.
            return lcRetResult;
        }
        public DataTable CopytoServer(string tcFilename, Model.GetDirPath tcOutputlocation, out string mResult)
        {
            mResult = string.Empty;
            try
            {
                string tcProcName = string.Empty;
                string ServerPath = string.Empty;
                string TcDownLoadPathDir = bllBase.getDownloadPath();
                DataTable dtout = new DataTable();

                // The file is uploaded from the download folder first; an error message stops the
                // method before any transaction starts.
                WebRequestput.Serverfileupload("", TcDownLoadPathDir + tcFilename, tcFilename, ldcommonlib);
                string mresult = ldcommonlib.gcErrormessage;
                if (ErrorHelper.HasError(mresult))
                {
                    throw new Exception(mresult);
                }

                ServerPath = tcOutputlocation.DirPath;
                OracleCommand lcProccmd = ldcommonlib.gcConn.CreateCommand();
                OracleTransaction tran = null;
                // The transaction covers the rel_paymentrequest_html call and is committed only
                // after the extract has been read and written to XML.
                tran = ldcommonlib.gcConn.BeginTransaction();
                tcProcName = " rel_paymentrequest_html";
                lcProccmd.CommandText = tcProcName;
                lcProccmd.CommandType = CommandType.StoredProcedure;
                lcProccmd.Transaction = tran;

                // OracleCommand binds by position by default, so these five parameters must be
                // added in the order the procedure declares them; each is fixed-length Char with
                // the size shown.
                OracleParameter oOraParam_firmNumber = new OracleParameter("tcFirmnumber", OracleDbType.Char, 10);
                lcProccmd.Parameters.Add(oOraParam_firmNumber).Value = mUser.FirmNumber;
                OracleParameter oOraParam_FinancialYear = new OracleParameter("lcFinancialyear", OracleDbType.Char, 9);
                lcProccmd.Parameters.Add(oOraParam_FinancialYear).Value = mUser.FinancialYear;

                OracleParameter oOraParam_fileName = new OracleParameter("tcExcelFilename", OracleDbType.Char, 100);
                lcProccmd.Parameters.Add(oOraParam_fileName).Value = tcFilename;
                OracleParameter oOraParam_OutputPath = new OracleParameter("tcExcelOutputPath", OracleDbType.Char, 100);
                lcProccmd.Parameters.Add(oOraParam_OutputPath).Value = tcOutputlocation.DirPath;
                OracleParameter oOraParam_UserName = new OracleParameter("tcCreatedBy", OracleDbType.Char, 100);
                lcProccmd.Parameters.Add(oOraParam_UserName).Value = mUser.UserName;
                int lnRowaffected = lcProccmd.ExecuteNonQuery();

                mresult = ldcommonlib.gcErrormessage;
                if (ErrorHelper.HasError(mresult))
                    throw new Exception(mresult);

                string lcQry = string.Empty;
                // The extract reads the rows PaymentRequest_Save marks (reference D1ORREQ,
                // entire_refno 0, update_flag Y, status OA) joined to apasubc credit rows, in two
                // branches that differ only in how urn is built. In the first, client code plus
                // ACCNO_SL and folio number, left-padded to 10 with zeros, is cut to 20
                // characters: client C1, ACCNO_SL 1, folio 23 give C10000000123.
                lcQry += "select * from ( ";
                lcQry += "     select urn,str_agn,inv_name,apa_pl07_ac,str_ifsc,apa_pl08_ac, ";
                lcQry += " str_bank_name,str_add,acc_type,apa_pl07_beneficiary_ac_no,apa_pl07_ifsc_code,apa_pl07_bic_code, apa_pl07_bank_name,apa_pl08_beneficiary_ac_no,apa_pl08_ifsc_code,apa_pl08_bic_code,apa_pl08_bank_name,ref_no, Firmnumber,Financial_year from ( ";
                lcQry += "     Select   trim(client.firmnumber) firmnumber, trim(client.financial_year) financial_year,substr(client.client_code||LPAD(client.ACCNO_SL||client.folio_number,10,'0'),1,20) anummober, ";
                lcQry += "     substr(client.client_code||LPAD(client.ACCNO_SL||client.folio_number,10,'0'),1,20) urn, client.access_code str_agn,client.name INV_NAME,apa.apa_pl07_ac,client.bank_ifsc_code str_IFSC,apa.apa_pl08_ac,client.str_bank_name,client.address str_add, ";
                // Account types beginning with SAVING map to 0001, CURRENT maps to 0002, and any
                // other type falls through the decode to null.
                lcQry += "     case when(acc_type) like 'SAVING%' then '0001' else  decode(client.ACC_TYPE,'CURRENT','0002','SAVINGS','0001') end acc_type, apa_pl07_beneficiary_ac_no,apa_pl07_ifsc_code,apa_pl07_bic_code,apa.bank_name apa_pl07_bank_name,apa_pl08_beneficiary_ac_no,apa_pl08_ifsc_code,apa_pl08_bic_code,apa.apa_pl08_bank_name, client.account_number ref_no ";
                lcQry += "     from sbt_payment_requests client, apasubc apa ";
                lcQry += "     where trim(apa_acct_no)=substr(client.client_code||LPAD(client.ACCNO_SL||client.folio_number,10,'0'),1,20) ";
                lcQry += "     and apa_trans_db_cr='C' and reference_number='D1ORREQ' ";
                lcQry += "     and client.firmnumber = '" + mUser.FirmNumber + "' ";
                // The column matches when it contains the first four characters of gcFinancialyear
                // anywhere.
                lcQry += " and client.financial_year like '%'||SUBSTR('" + ldcommonlib.gcFinancialyear + "',1,4)||'%' ";
                lcQry += "     and entire_refno = 0 and  update_flag = 'Y' and update_status = 'OA' ";
                // The second branch keys urn on client code, DP_ID and VENTUREDP; Union drops rows
                // that are identical across both branches.
                lcQry += " Union ";
                lcQry += "     Select   trim(client.firmnumber) firmnumber, trim(client.financial_year) financial_year,substr(client.client_code||client.DP_ID||client.VENTUREDP,1,20) anummober, ";
                lcQry += "     substr(client.client_code||client.DP_ID||client.VENTUREDP,1,20)  urn,client.access_code str_agn,client.name INV_NAME,apa.apa_pl07_ac,client.bank_ifsc_code str_IFSC,apa.apa_pl08_ac,client.str_bank_name,client.address str_add  , ";
                lcQry += "     case when(acc_type) like 'SAVING%' then '0001' else  decode(client.ACC_TYPE,'CURRENT','0002','SAVINGS','0001') end acc_type, apa_pl07_beneficiary_ac_no,apa_pl07_ifsc_code,apa_pl07_bic_code,apa.bank_name apa_pl07_bank_name,apa_pl08_beneficiary_ac_no,apa_pl08_ifsc_code,apa_pl08_bic_code,apa.apa_pl08_bank_name, client.account_number ref_no ";
                lcQry += "     from sbt_payment_requests client, apasubc apa ";
                lcQry += "     where trim(apa_acct_no)=substr(client.client_code||client.DP_ID||client.VENTUREDP,1,20) ";
                lcQry += "     and apa_trans_db_cr='C' and reference_number='D1ORREQ' ";
                lcQry += "     and client.firmnumber = " + mUser.FirmNumber + " ";
                lcQry += " and client.financial_year like '%'||SUBSTR('" + ldcommonlib.gcFinancialyear + "',1,4)||'%' ";
                lcQry += "     and entire_refno = 0 and  update_flag = 'Y' and update_status = 'OA' ";
                lcQry += " ) t1 ";
                // The CROSS JOIN with the CB_YEARS row for month 01 only filters, since its
                // VALUE_DATE is not selected: no such row yields an empty extract, and several
                // rows repeat each record.
                lcQry += " CROSS JOIN (SELECT VALUE_DATE FROM CB_YEARS WHERE YEAR = '" + ldcommonlib.gcFinancialyear.Substring(0, 4) + "' and month = '01') t2";
                lcQry += " ) order by urn asc";

                OracleDataAdapter dasql = new OracleDataAdapter(lcQry, ldcommonlib.gcConn);
                dasql.Fill(dtout);
                // A copy of the extract is written with its schema to PaymentRequest_<guid>.xml in
                // the download folder; the table name becomes the XML element name.
                string lcXmlFile = string.Format("{0}PaymentRequest_" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                dtout.TableName = "PaymentRequest";
                dtout.WriteXml(lcXmlFile, XmlWriteMode.WriteSchema);
                mResult = "Transfer Completted !";
                // Committed only after the XML file has been written.
                tran.Commit();
                lcProccmd.Dispose();

                return dtout;
            }


            catch (Exception ex)
            {

                string mresult = string.Empty;
                // Any failure, from the upload, the procedure or the query, is thrown again as a
                // plain Exception carrying HasError's text.
                bool lcResult = ErrorHelper.HasError(ex.Message, out mresult);

                throw new Exception(mresult);
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }
        public DataTable getMutFundNotRegister()
        {
            string mresult = string.Empty;
            try
            {
                Register Objregister = new Register();

                // The register call receives 1 and this instance's ldcommonlib, and gcErrormessage
                // is checked right after it.
                DataTable dtrecords = Objregister.getMutualfundNotionalregister(1, ldcommonlib);
                mresult = ldcommonlib.gcErrormessage;
                if (ErrorHelper.HasError(mresult))
                {
                    throw new Exception(mresult);

                }
                return dtrecords;

            }
            catch (Exception ex)
            {
                // Every failure, including an error message raised just above, reaches the caller
                // only as a null table.
                mresult = "An error has occured" + ex.Message;
                return null;
            }
            finally
            {
                DBConnection.Kill(ldcommonlib);
            }
        }
    }

}
