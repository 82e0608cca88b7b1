/*
 * Data access for cash, bank and journal vouchers: it saves, changes and deletes them through
 * Oracle stored procedures, runs client GST status checks and exchange receivable/payable
 * conversion, and writes a user-log history entry after each voucher operation. The first two
 * letters of the voucher number drive most choices: "BR", "CR" or "JV" picks the procedure, the
 * checker/maker flag columns and the history tag. Voucher methods turn any failure into a returned
 * message, and return "COMPLETED - " plus the voucher number on success. JournalProcedure splits a
 * "NEWJV" journal into several vouchers and sends each one through JVProcedure, renumbering every
 * voucher after the first.
 */
#region List of NameSpace
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using cashandjournal;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.IO;
using Ldcommon;
using System.Linq;
#endregion
namespace DAL
{
    public partial class dalCashBankPayDetails : DalDispose
    {
        #region Global variable
        /// <summary>
        /// Enterprise Library database built from the current user in the constructor; every
        /// stored-procedure command in this class is created from it.
        /// </summary>
        Database database;
        Model.modUser _CurrUserObj;
        /// <summary>
        /// Shared library object: its gcErrormessage carries errors back from the cashjournal
        /// calls, and its WriteToErrorLog records voucher payloads before and after failed saves.
        /// </summary>
        private ldclasslibrary _Ldclass = null;
        #endregion
        #region constructor
        /// <summary>
        /// Sets up the database, then calls DBConnection.Initconnection with the user and the
        /// library object; the returned status string is not checked here.
        /// </summary>
        public dalCashBankPayDetails(Model.modUser vCurrUserObj)
        {
            this._CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(this._CurrUserObj);
            this._Ldclass = new ldclasslibrary();
            string connstatus = DBConnection.Initconnection(this._CurrUserObj, this._Ldclass, "");
        }
        #endregion

        #region Private Propert variables
        private Model.modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }

            set
            {
                _CurrUserObj = value;

            }
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null is passed through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an empty string when the client may transact; otherwise returns one message line
        /// for each blocking status.
        /// </summary>
        public string Clientgstcharges(string tcClientcode, string tcServicestate)
        {
            DataTable dtexceptionlist = new DataTable();
            cashandjournal.cashjournal rptcash = new cashandjournal.cashjournal();
            string ErrorMessage = string.Empty;
            try
            {
                dtexceptionlist = rptcash.Clientgstcharges(this._Ldclass, tcClientcode, tcServicestate);
                // The cashjournal call reports failure through the shared gcErrormessage rather
                // than by throwing, so the message is turned into an exception here.
                var HasError = this._Ldclass.gcErrormessage;
                if (ErrorHelper.HasError(HasError)) throw new Exception(HasError);

                if (dtexceptionlist != null && dtexceptionlist.Rows.Count > 0)
                {

                    // Columns 1 to 4 of the first row are status counters; column 0 is not read.
                    // Any non-zero counter adds its message with the counter value appended, and
                    // lines after the first are joined with a newline. For example, counters
                    // 0,2,0,1 give the Risk Management line ending in 2, then the IEFT/RTGS/NEFT
                    // line ending in 1.
                    if (Convert.ToInt32(dtexceptionlist.Rows[0][1]) != 0) ErrorMessage = "Transaction is not available, because client code is SEBI Suspension Status - Y. Please contact administrator" + dtexceptionlist.Rows[0][1].ToString();

                    if (Convert.ToInt32(dtexceptionlist.Rows[0][2]) != 0) ErrorMessage = ErrorMessage + (string.IsNullOrWhiteSpace(ErrorMessage) ? "" : "\n") + "Transaction is not available, because client code is Risk Management Freeze Status - Y. Please contact administrator" + dtexceptionlist.Rows[0][2].ToString();

                    if (Convert.ToInt32(dtexceptionlist.Rows[0][3]) != 0) ErrorMessage = ErrorMessage + (string.IsNullOrWhiteSpace(ErrorMessage) ? "" : "\n") + "Transaction is not available, because client code is GST/Billing Suspended Status - Y. Please contact administrator" + dtexceptionlist.Rows[0][3].ToString();

                    if (Convert.ToInt32(dtexceptionlist.Rows[0][4]) != 0) ErrorMessage = ErrorMessage + (string.IsNullOrWhiteSpace(ErrorMessage) ? "" : "\n") + "Transaction is not available, because IEFT/RTGS/NEFT Status - Y. Please contact administrator" + dtexceptionlist.Rows[0][4].ToString();

                }
                return ErrorMessage;

            }
            finally
            {
                // Runs on success and on failure alike: it releases the report object and the
                // table and calls DBConnection.Kill on the shared library object.
                rptcash.Dispose();
                rptcash = null;
                DisposeDataTable(ref dtexceptionlist);
                DBConnection.Kill(this._Ldclass);
            }
        }
        /// <summary>
        /// Works out the checker/maker flag for a voucher: "S" by default, "M" when the firm
        /// setting for the voucher type is "1", and for BR and CR the user's own setting replaces
        /// the firm's result when a user row exists. The voucher number must be at least two
        /// characters long, or Substring throws.
        /// </summary>
        public string CheckerMakerFlag(string iccashbankvouchernumber)
        {
            string result = "S";

            String sqlwhere = string.Empty;
            DataTable dt = new DataTable();

            // Firm-level flags: column 0 applies to BR vouchers, column 1 to CR and column 2 to
            // JV.
            sqlwhere = "SELECT FRM_CMCONSTFLAG,FRM_BULKCHQ_AUTO,FRM_BULKCHKLR_AUTO FROM MFSS_FIRM  where firm_number=  '" + SqlEscape(CurrUserObj.FirmNumber) + "'";

            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlwhere, true);
            if (dt != null && dt.Rows.Count > 0)
            {
                if (iccashbankvouchernumber.Substring(0, 2) == "BR" && dt.Rows[0][0].ToString() == "1") result = "M";
                if (iccashbankvouchernumber.Substring(0, 2) == "CR" && dt.Rows[0][1].ToString() == "1") result = "M";
                if (iccashbankvouchernumber.Substring(0, 2) == "JV" && dt.Rows[0][2].ToString() == "1") result = "M";
            }


            //user can make entry  - checker maker
            sqlwhere = "SELECT FUS_CMCONSTFLAG,FUS_BULKCHQ_AUTO,FUS_BULKCHKLR_AUTO FROM MFSS_FMUSER where firm_number=  '" + SqlEscape(CurrUserObj.FirmNumber) + "'";
            sqlwhere = sqlwhere + " AND FUS_USERID ='" + SqlEscape(CurrUserObj.UserName) + "'";

            // A user row overrides the firm result with its raw column value, even when the firm
            // result was "M". JV vouchers have no user-level override, so they keep the firm
            // result.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlwhere, true);
            if (dt != null && dt.Rows.Count > 0 && iccashbankvouchernumber.Substring(0, 2) == "BR")
                result = dt.Rows[0][0].ToString();
            else if (dt != null && dt.Rows.Count > 0 && iccashbankvouchernumber.Substring(0, 2) == "CR")
                result = dt.Rows[0][1].ToString();

            // An empty user value falls back to "S"; for example a BR voucher with firm flag "1"
            // and a user row holding "" ends as "S", not "M".
            if (string.IsNullOrWhiteSpace(result)) result = "S";
            DisposeDataTable(ref dt);
            return result;

        }

        /// <summary>
        /// Writes a user-log history entry first, then runs the conversion through cashjournal and
        /// returns its table; an error reported in gcErrormessage is thrown to the caller, and
        /// DBConnection.Kill is called either way.
        /// </summary>
        public DataTable Exchangerecpayconversion(string tcRecpayfile, string tcExchangeOperation, string tcBankcode, string tcBankname)
        {
            DataTable dtresult = new DataTable();
            cashandjournal.cashjournal buycrate = new cashandjournal.cashjournal();
            try
            {
                var tcHistoryTag = "Exchange Receivable/Payable Conversion";
                DAL.dalLDClassLibrary ObjdalLDClassLibraryy = new DAL.dalLDClassLibrary(CurrUserObj);
                ObjdalLDClassLibraryy.OptionHistory("LDAO05", tcHistoryTag, 2956, "User Log", "", "", 0, true, 1);
                dtresult = buycrate.Exchangerecpayconversion(0, this._Ldclass, tcRecpayfile, tcExchangeOperation, tcBankcode, tcBankname);
                var dtttt = this._Ldclass.gcErrormessage;
                if (ErrorHelper.HasError(dtttt)) throw new Exception(dtttt);
            }
            finally
            {
                buycrate.Dispose();
                buycrate = null;
                DBConnection.Kill(this._Ldclass);
            }
            return dtresult;
        }

        /// <summary>
        /// Saves (ADD/MOD) or deletes (DEL) a cash/bank or JV voucher, then writes a history entry.
        /// Any exception, including the billed-voucher check, is caught and its message is returned
        /// in place of the "COMPLETED - " text. An action other than ADD, MOD or DEL runs no
        /// procedure but still writes history and reports completion.
        /// </summary>
        public string CashBankProcedure(Model.CashBankParam vCashBankParam)
        {
            string result = null;
            DbCommand procCmd = null;
            try
            {
                if (vCashBankParam.icuseraction == "ADD" || vCashBankParam.icuseraction == "MOD")
                {
                    string sqlWhere = string.Empty;
                    // The flag is put into the main record through the "#CHECKER#" placeholder and
                    // is also passed as the TCHECKER parameter.
                    string tcChecker = CheckerMakerFlag(vCashBankParam.iccashbankvouchernumber);
                    vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace("#CHECKER#", tcChecker);



                    string proceduretag = "PD_INS_CM_CASHBANK";
                    if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "JV") proceduretag = "PD_INS_CM_CASHBANKJV";

                    // Detail rows are separated by "$~$", and the text is expected to end with
                    // one. The loop stops one short of the split length to skip the empty piece
                    // after the last separator: "a$~$b$~$" splits to a, b and an empty piece,
                    // giving two passes. Detail without any "$~$" gives no passes, so nothing is
                    // saved, yet the method still reports completion.
                    string[] iccashbankdetail = vCashBankParam.iccashbankdetail.Split(new string[] { "$~$" }, StringSplitOptions.None);


                    for (int i = 0; i < iccashbankdetail.Length - 1; i++)
                    {
                        // In auto-voucher mode each detail row is saved as a separate voucher, and
                        // the loop runs through all rows. Otherwise the whole detail string is
                        // sent once and the loop stops after the first pass.
                        if (vCashBankParam.icAutoVoucher)
                        {
                            vCashBankParam.iccashbankdetail = iccashbankdetail[i] + "$~$";
                            //AutoCommit Changes
                            //processing for one entry
                            if (i != 0)
                            {
                                // For the second and later rows, a fresh voucher number is built
                                // from the first seven characters plus the query result padded to
                                // seven digits. For example, BR001230000045 with a result of 46
                                // becomes BR001230000046, and the new number is substituted into
                                // both the voucher number and the main record.
                                var SourVC = vCashBankParam.iccashbankvouchernumber;
                                var VoucherSQL = "SELECT max(CBN_CASHBANKVOUCHERNO) CBN_CASHBANKVOUCHERNO FROM MF_CASHBANK where CBN_FIRMNUMBER='" + SqlEscape(CurrUserObj.FirmNumber) + "$";
                                VoucherSQL = VoucherSQL + SqlEscape(CurrUserObj.FinancialYear) + "$" + SqlEscape(SourVC.Substring(2, 5)) + "$" + SqlEscape(SourVC.Substring(0, 2)) + "$";

                                DataTable dtRVC = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(VoucherSQL, true);
                                if (dtRVC != null && dtRVC.Rows.Count > 0)
                                {
                                    var TarVC = string.Format("{0}{1}", SourVC.Substring(0, 7), dtRVC.Rows[0][0].ToString().PadLeft(7, '0'));
                                    vCashBankParam.iccashbankvouchernumber = vCashBankParam.iccashbankvouchernumber.Replace(SourVC, TarVC);
                                    vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace(SourVC, TarVC);
                                }
                            }
                            //changed branch
                            string[] iccashbankdetailLocal=iccashbankdetail[i].Split(new string[] { "~" }, StringSplitOptions.None);
                            // Fields 6 to 8 of the main record are rewritten with the row's
                            // branch: detail field 1 when detail field 4 is "CASH", else detail
                            // field 2. Fields 7 and 8 are kept. The main record needs at least
                            // nine "~" fields and the detail at least five, or indexing throws.
                            string[] iccashbankmainLocal = vCashBankParam.iccashbankmain.Split(new string[] { "~" }, StringSplitOptions.None);
                            vCashBankParam.iccashbankmain = vCashBankParam.iccashbankmain.Replace(iccashbankmainLocal[6] + "~"+ iccashbankmainLocal[7] + "~"+ iccashbankmainLocal[8]  ,(iccashbankdetailLocal[4]== "CASH"? iccashbankdetailLocal[1]: iccashbankdetailLocal[2]) + "~"+ iccashbankmainLocal[7] + "~"+ iccashbankmainLocal[8]);

                        }

                        // For BR vouchers an empty field is inserted before the END marker in the
                        // detail, so "~END~" becomes "~~END~"; the check is > 0, so a marker at
                        // position 0 is left alone.
                        if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BR" && vCashBankParam.iccashbankdetail.IndexOf("~END~") > 0)
                        {
                            vCashBankParam.iccashbankdetail = vCashBankParam.iccashbankdetail.Replace("~END~", "~~END~");

                        }



                        procCmd = database.GetStoredProcCommand(proceduretag);
                        database.AddInParameter(procCmd, "@FIRMNUMBER", DbType.String, vCashBankParam.icfirmnumber);
                        database.AddInParameter(procCmd, "FINYEAR", DbType.String, vCashBankParam.icfinancialyear);
                        database.AddInParameter(procCmd, @"CASHBANKVOUCHERNUMBER", DbType.String, vCashBankParam.iccashbankvouchernumber);
                        database.AddInParameter(procCmd, @"CASHBANKMAIN", DbType.String, vCashBankParam.iccashbankmain);
                        database.AddInParameter(procCmd, @"CASHBANKDETAIL", DbType.String, vCashBankParam.iccashbankdetail);
                        database.AddInParameter(procCmd, @"USERACTION", DbType.String, vCashBankParam.icuseraction);
                        database.AddInParameter(procCmd, @"TCHECKER", DbType.String, tcChecker);

                        // The image is added as an Oracle Blob directly on the OracleCommand, so
                        // this step assumes the database produces Oracle commands; a different
                        // command type would fail the cast.
                        OracleParameter parImage;
                        parImage = ((OracleCommand)procCmd).Parameters.Add(
                             "@IMAGE",
                            OracleDbType.Blob,
                            vCashBankParam.bImage,
                            ParameterDirection.Input);
                        database.AddInParameter(procCmd, @"PDF", DbType.String, vCashBankParam.bPdf);
                        // The full payload is logged before execution, so the attempted voucher
                        // can be traced even when the procedure fails.
                        this._Ldclass.WriteToErrorLog(vCashBankParam.icfirmnumber, vCashBankParam.icfinancialyear, vCashBankParam.iccashbankvouchernumber + " $~$ " + vCashBankParam.iccashbankmain + " $~$ " + vCashBankParam.iccashbankdetail, "", "", vCashBankParam.icuseraction);
                        try
                        {
                            int iResult = database.ExecuteNonQuery(procCmd);
                        }
                        catch (Exception Ex)
                        {
                            // Procedure error ORA-20001 is logged a second time, with "MassUpload"
                            // put before the action. Every failure is then rethrown carrying only
                            // its message, which the outer catch returns.
                            if (Ex.Message.Contains("ERR-ORA-20001"))
                            {
                                this._Ldclass.WriteToErrorLog(vCashBankParam.icfirmnumber, vCashBankParam.icfinancialyear, vCashBankParam.iccashbankvouchernumber + " $~$ " + vCashBankParam.iccashbankmain + " $~$ " + vCashBankParam.iccashbankdetail, "", "", "MassUpload" + vCashBankParam.icuseraction);
                            }
                            throw new Exception(Ex.Message);
                        }
                        //AutoCommit Changes
                        {
                            if (!vCashBankParam.icAutoVoucher) {
                                break;
                            }
                        }
                    }


                }
                else if (vCashBankParam.icuseraction == "DEL")
                {


                    // JV deletions go straight to the JV delete procedure; other vouchers must
                    // first pass the billed check.
                    if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "JV")
                    {
                        procCmd = database.GetStoredProcCommand("PD_DEL_CM_CASHBANKJV");
                        database.AddInParameter(procCmd, "@FIRMNUMBER", DbType.String, vCashBankParam.icfirmnumber);
                        database.AddInParameter(procCmd, @"FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                        database.AddInParameter(procCmd, @"INCOMEPLACEMENTVOUCHER", DbType.String, vCashBankParam.iccashbankvouchernumber);

                    }
                    else
                    {

                        // Counts rows that are marked billed ('C') for this firm and voucher. A
                        // positive count in the first row aborts the delete with the "already
                        // billed" message before any procedure runs.
                        string sqlDel = @"SELECT COUNT(*) FROM MF_CASHBANK WHERE BILLFLAG = 'C'";
                        sqlDel = sqlDel + " AND CBN_FIRMNUMBER = '" + SqlEscape(CurrUserObj.FirmNumber) + "' AND CBN_CASHBANKVOUCHERNO = '" + SqlEscape(vCashBankParam.iccashbankvouchernumber) + @"'||'$'||case when substr('" + SqlEscape(vCashBankParam.iccashbankvouchernumber.Substring(0, 1)) + "'";
                        sqlDel = sqlDel + @",1,1)= 'C' then 'C' else 'B' end||'$' AND (SELECT CASE WHEN NVL(MAX(IRN_FINYEAR),0) <> 0 THEN 1 ELSE 0 END FROM BL_INVOICE_REFERENCE WHERE IRN_FINYEAR = '" + SqlEscape(CurrUserObj.FinancialYear.Substring(0, 4)) + "-'";

                        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlDel, true);
                        string reFinyear = string.Empty;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            if (Convert.ToInt32(dt.Rows[0]["CASEWHEN('CC'<>NVL("].ToString()) > 0) throw new Exception("Vancher Already billed.Can't Edit or Delete!");
                        }

                        procCmd = database.GetStoredProcCommand("PD_DEL_CM_CASHBANKCR");
                        database.AddInParameter(procCmd, "@FIRMNUMBER", DbType.String, vCashBankParam.icfirmnumber);
                        database.AddInParameter(procCmd, @"FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                        database.AddInParameter(procCmd, @"CASHBANKVOUCHERNUMBER", DbType.String, vCashBankParam.iccashbankvouchernumber);


                    }

                    // A single execution serves both delete branches, using whichever command was
                    // prepared above.
                    int iResult = database.ExecuteNonQuery(procCmd);
                }


                string HistrotyTag = "BA0005";
                int SequenceNumber = 2059;

                // The history tag depends on the voucher type and ends in A for ADD, M for MOD and
                // D for any other action; for example a CR voucher under MOD gives CAO005M,
                // followed by "-" and the voucher number. Other prefixes keep the default tag and
                // sequence.
                if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "BR")
                {
                    HistrotyTag = "BAO005" + (vCashBankParam.icuseraction == "ADD" ? "A" : (vCashBankParam.icuseraction == "MOD" ? "M" : "D"));
                    SequenceNumber = 2059;
                }
                else if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "CR")
                {
                    HistrotyTag = "CAO005" + (vCashBankParam.icuseraction == "ADD" ? "A" : (vCashBankParam.icuseraction == "MOD" ? "M" : "D"));

                    SequenceNumber = 2060;
                }
                else if (vCashBankParam.iccashbankvouchernumber.Substring(0, 2) == "JV")
                {
                    HistrotyTag = "TBR005" + (vCashBankParam.icuseraction == "ADD" ? "A" : (vCashBankParam.icuseraction == "MOD" ? "M" : "D"));

                    SequenceNumber = 1824;
                }
                if (!string.IsNullOrWhiteSpace(HistrotyTag) && vCashBankParam != null && !string.IsNullOrWhiteSpace(vCashBankParam.iccashbankvouchernumber))
                    HistrotyTag = HistrotyTag + "-" + vCashBankParam.iccashbankvouchernumber;
                DAL.dalLDClassLibrary ObjdalLDClassLibraryy = new DAL.dalLDClassLibrary(CurrUserObj);
                ObjdalLDClassLibraryy.OptionHistory("LDA052", HistrotyTag, SequenceNumber, "User Log", "", "", 0, true, 1);



                // Callers receive this prefix on success and a raw exception message on failure.
                result = "COMPLETED - " + vCashBankParam.iccashbankvouchernumber;
            }

            catch (Exception Ex)
            {
                result = Ex.Message;
            }
            finally
            {
                if (procCmd != null)
                {
                    procCmd.Dispose();
                    procCmd = null;
                }

            }
            return result;
        }

        /// <summary>
        /// Saves or deletes a single journal voucher. The detail is not passed inline: it goes
        /// through an uploaded file whose name is the procedure argument. A save rejected with
        /// ORA-20099 is retried under a new voucher number until it succeeds or fails with any
        /// other error. Failures are returned as the message text rather than thrown.
        /// </summary>
        public string JVProcedure(Model.JournalParam vJournalParam, Model.GetDirPath tcOutputlocation)
        {

            string result = null;
            DbCommand procCmd = null;
            try
            {
                // The flag is computed for every action, including DEL, although only the ADD
                // branch uses it.
                string tcChecker = CheckerMakerFlag(vJournalParam.icjournalvoucher);
                if (vJournalParam.icuseraction == "ADD" || vJournalParam.icuseraction == "MOD")
                {

                    // A GUID file name keeps concurrent saves from writing over each other's
                    // detail file in the download folder.
                    string tcFileName = string.Format(@"{0}", System.Guid.NewGuid());
                    string fullPath = string.Format("{0}{1}", bllBase.getDownloadPath(), tcFileName);
                    // "$~$" separators are rewritten as "#$#" before the text is written and
                    // uploaded through Serverfileupload.
                    string lcIncomedetail = vJournalParam.icjournaldetail.Replace("$~$", "#$#");
                    System.IO.File.WriteAllText(fullPath, lcIncomedetail);
                    DAL.dalLDClassLibrary ObjdalLDClassLibraryy = new DAL.dalLDClassLibrary(CurrUserObj);
                    ObjdalLDClassLibraryy.Serverfileupload(fullPath);
                    // "~NAME~" is expanded into extra fields and put back at the end. ADD inserts
                    // the checker flag, the literal 'S', the income value and the HSN/SAC code;
                    // MOD inserts icEntryPassed in place of the checker and 'S'. For example ADD
                    // with checker M, income 1 and code 998 gives "~M~'S',1~998~NAME~".
                    if (vJournalParam.icuseraction == "ADD")
                        vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace("~NAME~", "~" + tcChecker + "~'S'," + vJournalParam.Income.ToString() + "~" + vJournalParam.CHSNSACCODE + "~NAME~");
                    else
                        vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace("~NAME~", "~" + vJournalParam.icEntryPassed + "~" + vJournalParam.Income.ToString() + "~" + vJournalParam.CHSNSACCODE + "~NAME~");

                    // A new command is built on each pass, so every retry carries the current
                    // voucher number and main record.
                    while (true)
                    {
                        procCmd = database.GetStoredProcCommand("PD_INS_CM_CASHBANKJV");

                        database.AddInParameter(procCmd, "@FIRMNUMBER", DbType.String, vJournalParam.icfirmnumber);
                        database.AddInParameter(procCmd, @"FINYEAR", DbType.String, vJournalParam.icfinancialyear);
                        database.AddInParameter(procCmd, @"INCOMEPLACEMENTMAIN", DbType.String, vJournalParam.icjournalmain);
                        database.AddInParameter(procCmd, @"INCOMEPLACEMENTDETAIL", DbType.String, tcFileName);
                        database.AddInParameter(procCmd, @"EXPORTLOCATION", DbType.String, tcOutputlocation.DirPath);
                        database.AddInParameter(procCmd, @"USERACTION", DbType.String, vJournalParam.icuseraction);

                        OracleParameter parImage;
                        parImage = ((OracleCommand)procCmd).Parameters.Add(
                             "@IMAGE",
                            OracleDbType.Blob,
                            vJournalParam.bImage,
                            ParameterDirection.Input);
                        database.AddInParameter(procCmd, @"PDF", DbType.String, vJournalParam.bPdf);
                        try
                        {
                            int iResult = database.ExecuteNonQuery(procCmd);
                            // Success leaves the retry loop straight away.
                            break;
                        }
                        catch (Exception Ex)
                        {
                            // On ORA-20099 the voucher is renumbered the same way as in
                            // ChangeVoucher, logged with code PGL00008, and the save is retried.
                            // If the renumber query returns no rows, the retry uses the same
                            // voucher number.
                            if (Ex.Message.Contains("ERR-ORA-20099"))
                            {
                                var tcVocuher = vJournalParam.icjournalvoucher;
                                var VoucherSQL = "SELECT max(CBN_CASHBANKVOUCHERNO) CBN_CASHBANKVOUCHERNO FROM MF_CASHBANK where CBN_FIRMNUMBER='" + SqlEscape(CurrUserObj.FirmNumber) + "$";
                                VoucherSQL = VoucherSQL + SqlEscape(CurrUserObj.FinancialYear) + "$" + SqlEscape(tcVocuher.Substring(2, 5)) + "$" + SqlEscape(tcVocuher.Substring(0, 2)) + "$";

                                DataTable dtRVC = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(VoucherSQL, true);
                                if (dtRVC != null && dtRVC.Rows.Count > 0)
                                {
                                    var tcTarVC = string.Format("{0}{1}", tcVocuher.Substring(0, 7), dtRVC.Rows[0][0].ToString().PadLeft(7, '0'));
                                    vJournalParam.icjournalvoucher = vJournalParam.icjournalvoucher.Replace(tcVocuher, tcTarVC);
                                    vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace(tcVocuher, tcTarVC);
                                    this._Ldclass.WriteToErrorLog(vJournalParam.icfirmnumber, vJournalParam.icfinancialyear, vJournalParam.icjournalvoucher + " $~$ " + vJournalParam.icjournalmain, "PGL00008", "", vJournalParam.icuseraction);

                                }
                                DisposeDataTable(ref dtRVC);
                                continue;
                            }
                            // Any other procedure error stops the retries and is rethrown with its
                            // message only.
                            throw new Exception(Ex.Message);
                        }


                    }
                }
                else if (vJournalParam.icuseraction == "DEL")
                {
                    // DEL uses the user's financial year, not the one in the journal parameter,
                    // and needs no detail file.
                    procCmd = database.GetStoredProcCommand("PD_DEL_CM_CASHBANKJV");
                    database.AddInParameter(procCmd, "@FIRMNUMBER", DbType.String, vJournalParam.icfirmnumber);
                    database.AddInParameter(procCmd, @"FINYEAR", DbType.String, CurrUserObj.FinancialYear);
                    database.AddInParameter(procCmd, @"INCOMEPLACEMENTVOUCHER", DbType.String, vJournalParam.icjournalvoucher);
                    database.ExecuteNonQuery(procCmd);
                }

                // History is written only when a voucher number is present: JAO005 plus A, M or D,
                // with sequence 1824, or JNV005 with sequence 2765 for the NEWJV option.
                if (vJournalParam != null && !string.IsNullOrWhiteSpace(vJournalParam.icjournalvoucher))
                {
                    string HistrotyTag = "JAO005" + (vJournalParam.icuseraction == "ADD" ? "A" : (vJournalParam.icuseraction == "MOD" ? "M" : "D")) + "-" + vJournalParam.icjournalvoucher;
                    int SequenceNumber = 1824;
                    if (!string.IsNullOrWhiteSpace(vJournalParam.OptionType) && vJournalParam.OptionType == "NEWJV")
                    {
                        HistrotyTag = "JNV005" + (vJournalParam.icuseraction == "ADD" ? "A" : (vJournalParam.icuseraction == "MOD" ? "M" : "D")) + "-" + vJournalParam.icjournalvoucher;
                        SequenceNumber = 2765;
                    }
                    DAL.dalLDClassLibrary ObjdalLDClassLibraryy = new DAL.dalLDClassLibrary(CurrUserObj);
                    ObjdalLDClassLibraryy.OptionHistory("LDA052", HistrotyTag, SequenceNumber, "User Log", "", "", 0, true, 1);
                }


                result = "COMPLETED - " +
                    vJournalParam.icjournalvoucher;

            }

            catch (Exception Ex)
            {
                // The error text is returned here, and the finally block still disposes the last
                // command.
                return Ex.Message;
            }
            finally
            {
                if (procCmd != null)
                {
                    procCmd.Dispose();
                    procCmd = null;
                }

            }

            return result;
        }
        /// <summary>
        /// Replaces the journal voucher number with the first seven characters plus the query
        /// result padded to seven digits, and makes the same substitution in the main record. With
        /// no result row, both are left unchanged.
        /// </summary>
        void ChangeVoucher(ref Model.JournalParam vJournalParam)
        {
            var tcVocuher = vJournalParam.icjournalvoucher;
            var VoucherSQL = "SELECT max(CBN_CASHBANKVOUCHERNO) CBN_CASHBANKVOUCHERNO FROM MF_CASHBANK where CBN_FIRMNUMBER='" + SqlEscape(CurrUserObj.FirmNumber) + "$";
            VoucherSQL = VoucherSQL + SqlEscape(CurrUserObj.FinancialYear) + "$" + SqlEscape(tcVocuher.Substring(2, 5)) + "$" + SqlEscape(tcVocuher.Substring(0, 2)) + "$";

            DataTable dtRVC = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(VoucherSQL, true);
            if (dtRVC != null && dtRVC.Rows.Count > 0)
            {
                var tcTarVC = string.Format("{0}{1}", tcVocuher.Substring(0, 7), dtRVC.Rows[0][0].ToString().PadLeft(7, '0'));
                vJournalParam.icjournalvoucher = vJournalParam.icjournalvoucher.Replace(tcVocuher, tcTarVC);
                vJournalParam.icjournalmain = vJournalParam.icjournalmain.Replace(tcVocuher, tcTarVC);

            }
            DisposeDataTable(ref dtRVC);

        }
        /// <summary>
        /// For the NEWJV option the journal detail is split into several vouchers, and each group
        /// goes through JVProcedure. Unlike JVProcedure, a failed group throws here instead of
        /// returning the message, and groups already saved stay saved. The result is that of the
        /// last JVProcedure call.
        /// </summary>
        public string JournalProcedure(Model.JournalParam vJournalParam, Model.GetDirPath tcOutputlocation)
        {
            string result = string.Empty;
            if (vJournalParam.OptionType == "NEWJV")
            {
                // Detail lines are separated by "|"; blank lines are skipped, and each line's
                // fields are separated by "~".
                string[] lcHistoryTemp = vJournalParam.icjournaldetail.Split('|');
                string lcJouranal = string.Empty;
                int lnCount = 0;
                for (int i = 0; i < lcHistoryTemp.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(lcHistoryTemp[i])) continue;
                    string[] lcAccountTemp = lcHistoryTemp[i].Split('~');
                    //Cheque printing 
                    //AutoCommit Changes
                    if (lcAccountTemp.Length > 8 && lcAccountTemp[8] == "1")
                    {
                        // A line whose field 8 is "1" starts a new voucher, so the lines gathered
                        // so far are saved first. For example, lines A(0), B(1), C(0) save "A$~$"
                        // as one voucher, then "B$~$C$~$" as a second, renumbered voucher. A
                        // flagged first line flushes nothing, because nothing has been gathered
                        // yet.
                        if (!string.IsNullOrWhiteSpace(lcJouranal))
                        {
                            vJournalParam.icjournaldetail = lcJouranal;
                            // Only groups after the first are renumbered, because the first group
                            // keeps the voucher number it was given.
                            if (lnCount != 0) ChangeVoucher(ref vJournalParam);
                            result = JVProcedure(vJournalParam, tcOutputlocation);
                            if (ErrorHelper.HasError(result)) throw new Exception(result);
                            lnCount++;
                            lcJouranal = string.Empty;
                        }

                        // Lines are joined back with "$~$", the separator JVProcedure rewrites
                        // before upload.
                        lcJouranal = lcJouranal + lcHistoryTemp[i] + "$~$";
                    }
                    else
                        lcJouranal = lcJouranal + lcHistoryTemp[i] + "$~$";
                    //update detail for normal cheque
                }
                //final transaction

                if (!string.IsNullOrWhiteSpace(lcJouranal))
                {
                    // The lines left after the last flagged line make up the final voucher,
                    // renumbered when at least one group was already saved.
                    vJournalParam.icjournaldetail = lcJouranal;
                    if (lnCount != 0) ChangeVoucher(ref vJournalParam);
                    result = JVProcedure(vJournalParam, tcOutputlocation);
                    if (ErrorHelper.HasError(result)) throw new Exception(result);
                    lcJouranal = string.Empty;
                }



            }
            else result = JVProcedure(vJournalParam, tcOutputlocation);

            return result;

        }


#pragma warning restore IDE0060 // Remove unused parameter


    }
}
