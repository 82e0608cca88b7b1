/*
 * Runs turnover-charge refund, cheque-bounce, auto-charge and ELTALIO charge routines for the
 * current user, records each run in option history and hands back the routines' tables and output
 * file names. All methods share one ldclasslibrary session, mlddb, which the constructor opens.
 * The external routines report failures through mlddb.gcErrormessage, which the methods turn into
 * exceptions with ErrorHelper.HasError. The turnover path can go on to upload its generated file
 * and run a stored procedure through fnExecuteProcedure, then read journal rows with
 * ShowJournalDetails. getTurnChargeRefund and ShowJournalDetails apply DBConnection.Kill to mlddb
 * on exit, while the other public methods neither reopen nor close it.
 */
using System;
using System.Linq;
using System.Text;
using System.Dynamic;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using Model;
using Ldcommon;
using turnoverrfund;

namespace DAL
{
    public class dalTurnoverChargesRefund
    {
        Database gcDatabase;
        /// <summary>
        /// Last error text taken from mlddb in getTurnChargeRefund. GetProductBrokerage declares a
        /// local of the same name, so it does not touch this field.
        /// </summary>
        string gcErrorMessage;
        private Model.modUser currentUser;
        /// <summary>
        /// Session passed to every external routine. Its gcConn supplies the connection for the
        /// stored procedures, and its gcErrormessage carries the routines' error text.
        /// </summary>
        private ldclasslibrary mlddb = null;
        DbCommand mdbcom = null;

        /// <summary>
        /// Opens the session before resolving the Database, so every method starts with a connected
        /// mlddb. The empty third argument goes unchanged to Initconnection.
        /// </summary>
        public dalTurnoverChargesRefund(Model.modUser vCurrUserObj)
        {
            mlddb = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            DBConnection.Initconnection(CurrUserObj, mlddb, "");
            gcDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
           
            get { return currentUser; }
            set { currentUser = value; }
        }

        /// <summary>
        /// Runs Rmsfeecalc.Turnchargerefund and records option history. When tcFileGenerate is "1"
        /// it also posts the generated file and reads journal rows. The returned DataSet holds the
        /// routine's result as its first table and the journal table as its second, which stays
        /// empty when no journal read happens. Exceptions propagate to the caller, but mlddb is
        /// killed on every exit.
        /// </summary>
        public DataSet getTurnChargeRefund(getTurnChargesRefund TurnoverChargesParam, out string _mResult, out string tcOutputfile, out string JvOutputfile, GetDirPath tcOutputlocation)
        {
            DataTable ChargeRefundDT = null;
            DataSet ds = new DataSet();
            
            try
            {
                ChargeRefundDT = new DataTable();
                DataTable dt = new DataTable();
                DataTable dt1 = new DataTable();
                rmsfee.Rmsfeecalc bl = new rmsfee.Rmsfeecalc();
                tcOutputfile = string.Empty;
                string downloadpath = string.Empty;
                JvOutputfile = string.Empty;
                // _mResult keeps "000000" unless fnExecuteProcedure runs and replaces it with its
                // own result text.
                _mResult = "000000";

                downloadpath = bllBase.getDownloadPath();

               
                ChargeRefundDT = bl.Turnchargerefund(TurnoverChargesParam.tdStartdate, TurnoverChargesParam.tdEnddate,
                                            mlddb, TurnoverChargesParam.tnDatasessionid, TurnoverChargesParam.tnRefundamount,
                                            downloadpath, TurnoverChargesParam.tcSeriescode, TurnoverChargesParam.tcSeriestag,
                                            TurnoverChargesParam.tcExchangecode, TurnoverChargesParam.tcNarrationline1,
                                            TurnoverChargesParam.tcNarrationline2, TurnoverChargesParam.tcNarrationline3,
                                            TurnoverChargesParam.tcNarrationline4, TurnoverChargesParam.tcSpecialjv,
                                            TurnoverChargesParam.tcOffsetaccount, TurnoverChargesParam.tdJournaldate,
                                            TurnoverChargesParam.tcSpecialbooktypecode, TurnoverChargesParam.tnSpecialvallan,
                                            out tcOutputfile, TurnoverChargesParam.tcExchangeoperation,
                                            TurnoverChargesParam.tcSegmentpermitted);
                // Both out values carry the same file name written by the routine.
                JvOutputfile = tcOutputfile;
                gcErrorMessage = mlddb.gcErrormessage;
                // Turnchargerefund reports failure through gcErrormessage rather than by throwing.
                // Throwing here skips option history and file posting, and the finally block still
                // kills the session.
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                int segmentcode = 0;
                string optionName = string.Empty;

                // Choose the option-history code and text. "TOV_RFU" gives 1458 and "Voucher
                // Series: " plus the series, and "TOV_RFUSTT" gives 2476 and "User Series: " plus
                // the series. Any other type is logged with 0 and an empty text. For series "AB"
                // under "TOV_RFU" the text is "Voucher Series: AB".
                if (TurnoverChargesParam.tcOptionType == "TOV_RFU")
                {
                    segmentcode = 1458;
                    optionName = "Voucher Series: " + Convert.ToString(TurnoverChargesParam.tcSeriescode);
                }
                else if (TurnoverChargesParam.tcOptionType == "TOV_RFUSTT")
                {
                    segmentcode = 2476;
                    optionName = "User Series: " + Convert.ToString(TurnoverChargesParam.tcSeriescode);
                }
                dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
                optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);

                if (TurnoverChargesParam.tcFileGenerate == "1")
                {

                    // A failure here comes back only as text in _mResult, which reaches the caller
                    // through the out parameter and is not raised as an exception.
                    _mResult= fnExecuteProcedure(tcOutputfile, tcOutputlocation);
                    if (_mResult.Substring(0, 2)!="000000")
                    {
                        dt1 = ShowJournalDetails();
                       
                    }
                  
                }

                // Table order is fixed: index 0 is the refund result and index 1 the journal
                // table.
                ds.Tables.Add(ChargeRefundDT);

                ds.Tables.Add(dt1);

                
                return ds;
            }
            finally
            {
                // Kill runs on success and failure alike. fnExecuteProcedure and
                // ShowJournalDetails call Initconnection again before they use the session.
                DBConnection.Kill(mlddb);
            }
        }

        /// <summary>
        /// For "INV_PRODBROK" this runs ODS_PRODUCTBROK. For every other option type it logs option
        /// history with 1458 and runs ODS_PRODUCTLEVEL with a new file name. Both paths use
        /// mlddb.gcConn as it stands, without re-initialising it. Returns "000000" on success and
        /// the exception message on any failure, so nothing is thrown from its body.
        /// </summary>
        public string GetProductBrokerage(getTurnChargesRefund vAddressParam, GetDirPath tcOutputlocation)
        {
            string mlReturn = null;
            DbCommand mdbcom = null;
            string gcErrorMessage = string.Empty;
            // A new GUID per call gives each ODS_PRODUCTLEVEL run its own file name: the GUID text
            // followed by ".txt".
            string tcOutputfile = System.IO.Path.GetFileName((System.Guid.NewGuid()).ToString() + ".txt");
            try
            {
                if (vAddressParam.tcOptionType == "INV_PRODBROK")
                {
                    string strQuery = @"ODS_PRODUCTBROK";

                    OracleCommand objOraCommand = mlddb.gcConn.CreateCommand();

                    objOraCommand.CommandText = strQuery;
                    objOraCommand.CommandType = CommandType.StoredProcedure;

                    objOraCommand.Parameters.Add(new OracleParameter("MFIRM", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                    objOraCommand.Parameters.Add(new OracleParameter("CFINYEAR", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                    objOraCommand.Parameters.Add(new OracleParameter("CEXCHCODE", OracleDbType.Char)).Value = vAddressParam.tcExchangecode;
                    objOraCommand.Parameters.Add(new OracleParameter("CBOOKTYPE", OracleDbType.Char)).Value = vAddressParam.tcBookType;
                    objOraCommand.Parameters.Add(new OracleParameter("CBOOKTYPECODE", OracleDbType.Char)).Value = vAddressParam.tcbooktypecode;
                    objOraCommand.Parameters.Add(new OracleParameter("DUPTO", OracleDbType.Int32)).Value = vAddressParam.tcSettlement;
                    objOraCommand.Parameters.Add(new OracleParameter("IGNORESEPERATESCRIP", OracleDbType.Int32)).Value = vAddressParam.tnignoreseperatescrip;
                    // The code is sent with "%" appended: "A12" becomes "A12%", and an empty or
                    // null code becomes "%".
                    objOraCommand.Parameters.Add(new OracleParameter("CCLIENTCODE", OracleDbType.Char)).Value = vAddressParam.tcclientcode + "%";
                    objOraCommand.ExecuteNonQuery();

                    // Success is assumed once ExecuteNonQuery returns; its affected-row count is
                    // not checked.
                    mlReturn = "000000";
                    return mlReturn;
                }
                else
                {
                    int segmentcode = 1458;
                    string optionName = "Voucher Series: " + Convert.ToString(vAddressParam.tcSeriescode);
                    dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
                    // History is written before the procedure runs, so a failing ODS_PRODUCTLEVEL
                    // call still leaves an entry.
                    optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);

                    string strQuery = @"ODS_PRODUCTLEVEL";

                    OracleCommand objOraCommand = mlddb.gcConn.CreateCommand();

                    objOraCommand.CommandText = strQuery;
                    objOraCommand.CommandType = CommandType.StoredProcedure;

                    objOraCommand.Parameters.Add(new OracleParameter("FIRMNO", OracleDbType.Char)).Value = vAddressParam.tcFirmnumber;
                    // Only the first four characters of the financial year are sent. A shorter
                    // value throws ArgumentOutOfRangeException, which the catch below returns as
                    // the message.
                    objOraCommand.Parameters.Add(new OracleParameter("FINYEAR", OracleDbType.Char)).Value = CurrUserObj.FinancialYear.Substring(0, 4);
                    objOraCommand.Parameters.Add(new OracleParameter("DIRNAME", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                    objOraCommand.Parameters.Add(new OracleParameter("FILENAME", OracleDbType.Char)).Value = tcOutputfile;
                    objOraCommand.Parameters.Add(new OracleParameter("JOURNALDATE", OracleDbType.Date)).Value = vAddressParam.tdJournaldate;
                    objOraCommand.Parameters.Add(new OracleParameter("SPECIALJV", OracleDbType.Char)).Value = vAddressParam.tcSpecialjv;
                    objOraCommand.Parameters.Add(new OracleParameter("SERIESCODE", OracleDbType.Char)).Value = vAddressParam.tcSeriescode;
                    objOraCommand.Parameters.Add(new OracleParameter("EXCHCODE", OracleDbType.Char)).Value = vAddressParam.tcExchangecode;
                    objOraCommand.Parameters.Add(new OracleParameter("SPECIALBOOKTYPECODE", OracleDbType.Char)).Value = vAddressParam.tcSpecialbooktypecode;
                    objOraCommand.Parameters.Add(new OracleParameter("SPECIALVALLAN", OracleDbType.Int32)).Value = vAddressParam.tnSpecialvallan;
                    objOraCommand.Parameters.Add(new OracleParameter("SERVICETAX", OracleDbType.Double)).Value = vAddressParam.tnServiceTax;
                    objOraCommand.Parameters.Add(new OracleParameter("DSTARTDATE", OracleDbType.Date)).Value = vAddressParam.tdStartdate;
                    objOraCommand.Parameters.Add(new OracleParameter("NPRODUCTCODE", OracleDbType.Char)).Value = vAddressParam.tnProductCode;
                    objOraCommand.Parameters.Add(new OracleParameter("COFFSETAC", OracleDbType.Char)).Value = vAddressParam.tcOffsetaccount;
                    objOraCommand.Parameters.Add(new OracleParameter("CSERVICETAXAC", OracleDbType.Char)).Value = vAddressParam.tcservicetaxaccount;
                    objOraCommand.Parameters.Add(new OracleParameter("CNARRATION1", OracleDbType.Char)).Value = vAddressParam.tcNarrationline1;
                    objOraCommand.Parameters.Add(new OracleParameter("CNARRATION2", OracleDbType.Char)).Value = vAddressParam.tcNarrationline2;
                    objOraCommand.Parameters.Add(new OracleParameter("CNARRATION3", OracleDbType.Char)).Value = vAddressParam.tcNarrationline3;
                    objOraCommand.Parameters.Add(new OracleParameter("CNARRATION4", OracleDbType.Char)).Value = vAddressParam.tcNarrationline4;
                    // Sends 1 only for the exact text "1"; any other value, including null, sends
                    // 0.
                    objOraCommand.Parameters.Add(new OracleParameter("LFILEGENERATE", OracleDbType.Char)).Value = (vAddressParam.tcFileGenerate == "1" ? 1 : 0);
                    objOraCommand.ExecuteNonQuery();

                    mlReturn = "000000";

                    if (mlReturn.Substring(0, 2) != "000000")
                    {
                        ShowJournalDetails();

                    }
                    return mlReturn;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including one from OptionHistory, becomes the return value
                // instead of being thrown.
                mlReturn = ex.Message;
            }
            finally
            {
                if (mdbcom != null)
                    mdbcom.Dispose();
            }
            return mlReturn;
        }

        /// <summary>
        /// Uploads the generated file and then runs ELTALIO_LEDOUT to post it. This method never
        /// throws: it returns "000000" on success, or text starting with "Error occurred in
        /// Procedure execute" on failure.
        /// </summary>
        public string fnExecuteProcedure(string tcOutputfile, GetDirPath tcOutputlocation)
        {            
            try
            {
                string ls_Result = String.Empty;
                string finyear = CurrUserObj.FinancialYear;
                string filename = System.IO.Path.GetFileName(tcOutputfile);
                // The session is initialised again before the upload. The text it returns is
                // overwritten by gcErrormessage right after the upload, so only mlddb's state
                // matters.
                string errmsg = DBConnection.Initconnection(CurrUserObj, mlddb, "");
                // A failed upload is reported through gcErrormessage and thrown next, which stops
                // the method before the procedure runs.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, filename, mlddb);
                errmsg = mlddb.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                    throw new Exception(errmsg);

                gcDatabase = DBConnection.GetDatabase(CurrUserObj);
                string laQuery = "ELTALIO_LEDOUT";
                OracleCommand cmd = mlddb.gcConn.CreateCommand();
                cmd.CommandText = laQuery;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new OracleParameter("MFIRM", OracleDbType.Char)).Value = CurrUserObj.FirmNumber.Trim();
                cmd.Parameters.Add(new OracleParameter("CFINYEAR", OracleDbType.Char)).Value = finyear;
                cmd.Parameters.Add(new OracleParameter("CFILENAME", OracleDbType.Char)).Value = filename;
                cmd.Parameters.Add(new OracleParameter("CFILEUPLD", OracleDbType.Char)).Value = tcOutputfile;
                cmd.Parameters.Add(new OracleParameter("DIRNAME", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                // LFILEGENERATE is always 0 here, whatever tcFileGenerate held.
                cmd.Parameters.Add(new OracleParameter("LFILEGENERATE", OracleDbType.Int32)).Value = 0;
                int i = cmd.ExecuteNonQuery();
                ls_Result = "000000";
                return ls_Result;
            }
            catch (Exception ex)
            {
                return "Error occurred in Procedure execute due to " + ex.Message;
            }
            finally
            {
                if (mdbcom != null)
                    mdbcom.Dispose();
            }
        }

        /// <summary>
        /// Reads TURNRFUND rows, then runs a GLVOCH query when that table is not null; only the
        /// TURNRFUND table is returned. An error from either query is thrown after the session is
        /// initialised, and the session is killed in finally.
        /// </summary>
        DataTable ShowJournalDetails()
        {
            StringBuilder strQuery = new StringBuilder();
            DataTable dvitems = new DataTable();

            string errmsg = mlddb.gcErrormessage;
            try
            {

                strQuery.Append("SELECT * FROM Ldmaster.TURNRFUND");

                strQuery.Append("");
                strQuery.Append(@"
                            WHERE  TURNRFUND.FIRMNO || TURNRFUND.FINYEAR || TURNRFUND.DOCTYPE || TURNRFUND.SEGMENTCODE =  ''");

                DBConnection.Initconnection(CurrUserObj, mlddb, "");

                dvitems = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery.ToString(), true);

                errmsg = mlddb.gcErrormessage;
                
                if (ErrorHelper.HasError(errmsg))
                    throw new Exception(errmsg);

                if (dvitems != null)
                {

                    strQuery = strQuery.Clear();
                    strQuery.Append("SELECT * FROM Ldmaster.GLVOCH");

                    strQuery.Append("");                     
                    strQuery.Append(@"
                                WHERE  GLVOCH.FIRMNO || GLVOCH.FINYEAR || GLVOCH.DOCTYPE || GLVOCH.SEGMENTCODE  =  ''");


                    string mlStrConn = DBConnection.Initconnection(CurrUserObj, mlddb, "");

                    DataTable dtOutputint = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strQuery.ToString(), true);

                    errmsg = mlddb.gcErrormessage;
                    if (ErrorHelper.HasError(errmsg)) throw new Exception(errmsg);
                    
                }
              
            }

            finally
            {
                // Kill runs here and again in getTurnChargeRefund's finally block.
                DBConnection.Kill(mlddb);
            }

            return dvitems;
        }


        /// <summary>
        /// Logs option history with 1458 first, so a run that later fails still leaves an entry,
        /// then runs cashjournal.Chequebouncecharge on mlddb. tcOutputfile is set to empty and not
        /// passed to the routine, so both out values come back empty. The session is neither
        /// reopened nor killed here.
        /// </summary>
        public DataTable ChequeBounceChargesDetails(getTurnChargesRefund param, out string tcOutputfile, out string JvOutputfile)
        {
            int segmentcode = 1458;
            string optionName = "Voucher Series: " + Convert.ToString(param.tcSeriescode);
            dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
            optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);
            
            tcOutputfile = string.Empty;            
            string errmsg = string.Empty;
            string downloadpath = bllBase.getDownloadPath();
            cashandjournal.cashjournal bl = new cashandjournal.cashjournal();         
            DataTable dt = bl.Chequebouncecharge(param.tdStartdate, param.tdEnddate, mlddb, param.tnDatasessionid, param.tnChargeamount,
                                            downloadpath, param.tcSeriescode, param.tcSeriestag,
                                            param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2,
                                            param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv,
                                            param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan,
                                            param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode,
                                            param.tnUseChqbouncenarration, param.tnSeperateentry);
            JvOutputfile = tcOutputfile;
            errmsg = mlddb.gcErrormessage;
            if (ErrorHelper.HasError(errmsg))
                throw new Exception(errmsg);
            return dt;
        }
        /// <summary>
        /// Follows the same flow as ChequeBounceChargesDetails. The difference is that
        /// SaveChequebouncecharge takes the cheque XML file and fills JvOutputfile through its out
        /// argument.
        /// </summary>
        public DataTable SaveChequeBounceChargesDetails(getTurnChargesRefund param, string tcChequexmlfile, out string JvOutputfile)
        {
            int segmentcode = 1458;
            string optionName = "Voucher Series: " + Convert.ToString(param.tcSeriescode);
            dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
            optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);


            JvOutputfile = string.Empty;
            string errmsg = string.Empty;
            string downloadpath = bllBase.getDownloadPath();
            cashandjournal.cashjournal bl = new cashandjournal.cashjournal();
            DataTable dt = bl.SaveChequebouncecharge(param.tdStartdate, param.tdEnddate, mlddb, param.tnDatasessionid, param.tnChargeamount,
                                            downloadpath, param.tcSeriescode, param.tcSeriestag,
                                            param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2,
                                            param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv,
                                            param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan,                                            
                                             out JvOutputfile,
                                            param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode,
                                            param.tnUseChqbouncenarration, tcChequexmlfile);
             
            errmsg = mlddb.gcErrormessage;
            if (ErrorHelper.HasError(errmsg))
                throw new Exception(errmsg);
            return dt;
        }
        public DataTable Autodpcharges(getTurnChargesRefund param, out string tcOutputfile, out string tcExportfile)
        {
            int segmentcode = 1505;
            string optionName = "Voucher Series: " + Convert.ToString(param.tcSeriescode);
            dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
           optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);

            tcOutputfile = string.Empty;
            string errmsg = string.Empty;
            string downloadpath = bllBase.getDownloadPath();
            schilcustomization.schil bl = new schilcustomization.schil();


            // The option type picks the arguments. "INV_INSTITAUTOCHG" sends tdStartdate first, 2
            // as the session value and tdJvDate as journal date. "INV_CHARGESP2S",
            // "INV_CHARGESS2S" and "INV_CHARGEMAC" send tdJournaldate, 1 and tcPayXmlfile. Every
            // other type sends tnDatasessionid and an empty pay file. A null tcOptionType passes
            // the first == test but throws at the first Equals call, after history was logged.
            DataTable dt = bl.Autodpcharges(
            param.tcOptionType == "INV_INSTITAUTOCHG" ? param.tdStartdate : param.tdJournaldate, mlddb, (param.tcOptionType.Equals("INV_CHARGESP2S") ? 1  : (param.tcOptionType.Equals("INV_CHARGESS2S") ? 1 : (param.tcOptionType.Equals("INV_CHARGEMAC") ? 1 : (param.tcOptionType.Equals("INV_INSTITAUTOCHG") ? 2 : param.tnDatasessionid)))), downloadpath, param.tcSeriescode, param.tcSeriestag,
            param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2,
            param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv,
            param.tcOffsetaccount, param.tcOptionType == "INV_INSTITAUTOCHG" ? param.tdJvDate : param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan,  out tcOutputfile, out tcExportfile,
            (param.tcOptionType.Equals("INV_CHARGESP2S") || param.tcOptionType.Equals("INV_CHARGESS2S") || param.tcOptionType.Equals("INV_CHARGEMAC")) ? param.tcPayXmlfile : "", param.tdFindate);

            errmsg = mlddb.gcErrormessage;
            if (ErrorHelper.HasError(errmsg))
                throw new Exception(errmsg);
            return dt;
        }

        /// <summary>
        /// Logs history with 2708 and runs schil.Ctclcharge; both out values receive the file name
        /// the routine returns through tcOutputfile. tdJournaldate is passed twice, as the first
        /// argument and again as the journal date.
        /// </summary>
        public DataTable ELTALIOCharges(getTurnChargesRefund param, out string tcOutputfile, out string JvOutputfile)
        {

            int segmentcode = 2708;
            string optionName = "Voucher Series: " + Convert.ToString(param.tcSeriescode);
            dalLDClassLibrary optionHistory = new dalLDClassLibrary(CurrUserObj);
           optionHistory.OptionHistory("TURNOVER CHARGES REFUND", optionName, segmentcode, "V", "", "", 0, true);

            tcOutputfile = string.Empty;
            string errmsg = string.Empty;
            string downloadpath = bllBase.getDownloadPath();
            schilcustomization.schil bl = new schilcustomization.schil();
            DataTable dt = bl.Ctclcharge(param.tdJournaldate, mlddb, param.tnDatasessionid, param.tnChargeamount, param.tcCtcltype,
                                            downloadpath, param.tcSeriescode, param.tcSeriestag, param.tnRefundamount,
                                            param.tcChargetype, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2,
                                            param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv,
                                            param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan,                                            
                                            out tcOutputfile ,
                                            param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode,
                                            param.tcServicestate, param.tnUsemastersetting, param.tnAcrosssegment);
            errmsg = mlddb.gcErrormessage;
            JvOutputfile = tcOutputfile;
            if (ErrorHelper.HasError(errmsg))
                throw new Exception(errmsg);
            return dt;
        }

       
    }
}
