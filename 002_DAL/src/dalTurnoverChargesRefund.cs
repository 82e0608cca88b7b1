/*
 * The charge methods share one pattern. Each records an option-history entry, calls an external
 * routine on the shared logldclassLib session, rethrows any error text found in its gcErrormessage
 * and applies DBConnection.Kill in finally. The turnover path can then upload the generated
 * journal file and run a GST update procedure through fnExecuteProcedure, then read reversed
 * entries back with fnGetJVData; both call Initconnection first. ELTALIOCharges checks a user file
 * name with IsInsideFolder before reading from the download folder. generalcharge turns a 17-field
 * CSV into an array-bound insert, a read-back and a JV text file, and disposes the session's
 * connection on exit.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Model;
using System.IO;
using System.Data.Common;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Data access for reversing and refunding turnover, cheque-bounce, ELTALIO, custody and AMC
    /// charges. The charge routines report errors through logldclassLib.gcErrormessage, and the
    /// public methods rethrow them as exceptions.
    /// </summary>
    public class dalTurnoverChargesRefund : DalDispose
    {
        Database egDatabase;

        /// <summary>
        /// DebuggerBrowsable(Never) hides this field from debugger variable windows; the
        /// CurrUserObj property shows the same value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser private_CurrUserObj = null;

        private Model.modUser CurrUserObj
        {
            get { return private_CurrUserObj; }
            set { private_CurrUserObj = value; }
        }

        /// <summary>
        /// Holds the last gcErrormessage copied by getTurnChargeRefund, Autodpcharges or
        /// ELTALIOCharges. Each of them overwrites it and uses it only for the HasError check that
        /// follows.
        /// </summary>
        private string errMsg;

        /// <summary>
        /// Session shared by every method. Charge routines receive it, stored procedures use its
        /// gcConn, generalcharge reads gcFirmnumber and gcFinancialyear from it, and errors travel
        /// back in its gcErrormessage. DBConnection.Kill is applied to it in most finally blocks
        /// and generalcharge disposes its gcConn, so later calls rely on Initconnection being run
        /// again.
        /// </summary>
        Ldcommon.ldclasslibrary logldclassLib = null;

        private System.Data.Common.DbCommand moCommand = null;
        

        /// <summary>
        /// Define the constructor
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalTurnoverChargesRefund(Model.modUser vCurrUserObj)
        {
            // The session object exists before Initconnection fills it with this user's
            // connection; the Database lookup comes after.
            logldclassLib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            DBConnection.Initconnection(CurrUserObj, logldclassLib,"");

            egDatabase = DBHelper.GetDatabase(CurrUserObj);
        }



        #region getTurnChargeRefund
        /// <summary>
        /// Get Turn charge detail
        /// </summary>
        /// <param name="TurnoverChargesParam"></param>
        /// <returns></returns>
        /// 
        public System.Data.DataSet getTurnChargeRefund(Model.getTurnChargesRefund TurnoverChargesParam, out string _mResult, out string tcOutputfile, out string JvOutputfile, Model.GetDirPath tcOutputlocation)
        {
            DataTable dt_getturncharge = null;
            DataSet dsSet = new DataSet();     
            // Created before the try so the finally block can always dispose it.
            rmsfee.Rmsfeecalc objRmsfeecalc = new rmsfee.Rmsfeecalc();

            try
            {
                dt_getturncharge = new DataTable();
                // Becomes table 1 of the returned DataSet and stays an empty table unless
                // fnGetJVData runs.
                DataTable dt_CGSTduties = new DataTable();
                DataTable dt_Costing = new DataTable();

                tcOutputfile = string.Empty;
                string outputfile = string.Empty;
                JvOutputfile = string.Empty;
                // _mResult starts as msgSuccess and changes only when fnExecuteProcedure runs.
                _mResult = Ld.Messages.msgSuccess;
                // outputfile holds the download folder that Turnchargerefund writes into. The
                // generated file's path comes back through the ref argument tcOutputfile.
                outputfile = bllBase.getDownloadPath();
                dt_getturncharge = objRmsfeecalc.Turnchargerefund(TurnoverChargesParam.tdStartdate, TurnoverChargesParam.tdEnddate, logldclassLib, TurnoverChargesParam.tnDatasessionid, TurnoverChargesParam.tnRefundamount, outputfile, TurnoverChargesParam.tcSeriescode, TurnoverChargesParam.tcSeriestag, TurnoverChargesParam.tcExchangecode, TurnoverChargesParam.tcNarrationline1, TurnoverChargesParam.tcNarrationline2, TurnoverChargesParam.tcNarrationline3, TurnoverChargesParam.tcNarrationline4, TurnoverChargesParam.tcSpecialjv, TurnoverChargesParam.tcOffsetaccount, TurnoverChargesParam.tdJournaldate, TurnoverChargesParam.tcSpecialbooktypecode, TurnoverChargesParam.tnSpecialvallan, ref tcOutputfile, TurnoverChargesParam.tcExchangeoperation, TurnoverChargesParam.tcSegmentpermitted);
                JvOutputfile = tcOutputfile;

                errMsg = logldclassLib.gcErrormessage;

                // Turnchargerefund signals failure only through gcErrormessage. Throwing here
                // skips history logging and file posting, and the finally block still kills the
                // session.
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }

                int livOptionval = 0;
                string lsReqareadescr = string.Empty;

                // Pick the history code and text by option type. "TR" gives 92 and the shared
                // turnover description, and "CBR" gives 1458 with the cheque-bounce text plus the
                // series. "CB" gives 2476 with text that depends on tcButtonClick. Any other type
                // is logged with 0 and an empty description.
                if (TurnoverChargesParam.tcOptionType == "TR") // To refund turnover charges
                {
                    livOptionval = 92;
                    lsReqareadescr = Ld.Descriptions.descTurnChargeRefund;
                }
                else if (TurnoverChargesParam.tcOptionType == "CBR")
                {
                    livOptionval = 1458;  //Cheque Bounce Charges
                    lsReqareadescr = "To minus cheque bounce charges for" + Convert.ToString(TurnoverChargesParam.tcSeriescode);
                }
                else if (TurnoverChargesParam.tcOptionType == "CB")
                {
                    livOptionval = 2476;  // Cheque / DD / Interest Charge
                    // A blank or whitespace tcButtonClick keeps the cheque/DD text. Otherwise the
                    // button text is placed in the sentence, so "Waive" gives "To Waive qualifying
                    // charges for" followed by the series.
                    if (string.IsNullOrWhiteSpace(TurnoverChargesParam.tcButtonClick))
                        lsReqareadescr = "To minus cheque/ DD charges for" + Convert.ToString(TurnoverChargesParam.tcSeriescode);
                    else
                        lsReqareadescr = "To " + TurnoverChargesParam.tcButtonClick + " qualifying charges for" + Convert.ToString(TurnoverChargesParam.tcSeriescode);
                }

                // History is written only after the routine succeeded, so a failed run leaves no
                // entry.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);

                // Only the exact text "1" posts the file; GetProductBrokerage tests "Yes" instead
                // for its own file flag.
                if (TurnoverChargesParam.tcFileGenerate == "1")
                {
                    _mResult = fnExecuteProcedure(tcOutputfile, tcOutputlocation, TurnoverChargesParam);
                    // fnExecuteProcedure returns either msgSuccess or msgFailure followed by the
                    // exception text. fnGetJVData is called only when the result equals
                    // msgSuccess.
                    if (_mResult == Ld.Messages.msgSuccess)
                    {
                        dt_CGSTduties = fnGetJVData();
                    }
                }

                // Table order is fixed: index 0 holds the routine's rows and index 1 the journal
                // rows or an empty table.
                dsSet.Tables.Add(dt_getturncharge);
                dsSet.Tables.Add(dt_CGSTduties);

                return dsSet;
            }
            finally
            {
                // Runs on success and failure alike; the routine object is disposed and dropped
                // after the session is killed.
                DBConnection.Kill(logldclassLib);
                objRmsfeecalc.Dispose();
                objRmsfeecalc = null;
            }
        }
        #endregion


        /// <summary>
        /// Execute the stored procedure
        /// </summary>
        /// <param name="tcOutputfile"></param>
        /// <param name="tcOutputlocation"></param>
        /// <param name="TurnoverChargesParam"></param>
        /// <returns></returns>
        /// 
        public string fnExecuteProcedure(string tcOutputfile, GetDirPath tcOutputlocation, Model.getTurnChargesRefund TurnoverChargesParam)
        {
            string lcRetvalue = string.Empty;
            string lcFinYear = CurrUserObj.FinancialYear;
            // Only the file name part is sent as tcFileName, while tcFilePath gets the full path:
            // "out\jv.txt" gives "jv.txt".
            string tcOutputfilename = Path.GetFileName(tcOutputfile);

            try
            {
                // Re-initialises the session before the upload. The text it returns is replaced by
                // gcErrormessage right after, so only the session's state is used.
                string errmsg = DBConnection.Initconnection(CurrUserObj, logldclassLib,"");

                // An upload failure reported in gcErrormessage is thrown next, which stops the
                // method before the procedure runs.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, tcOutputfilename, logldclassLib);

                errmsg = logldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(errmsg))
                    throw new Exception(errmsg);

                egDatabase = DBConnection.GetDatabase(CurrUserObj);
                string lcProcedure = string.Empty;
                Int16 lnError = 0;
                // Reads the DirectcdslGST flag from SysCtl followed by the firm number, so firm
                // "01" reads SysCtl01. Isnull turns a null flag into 0.
                DataTable ldda = new dalLDClassLibrary(CurrUserObj).LD_DataTable("Select Isnull(DirectcdslGST,0) As DirectcdslGST from SysCtl" + logldclassLib.gcFirmnumber + " ", true);
                if (ldda != null && ldda.Rows.Count > 0)
                {
                    // Flag 0 selects UPDATEJVGSTUPFILE and any other value selects
                    // UPDATEJVGSTUPFILENSDL. Convert.ToInt16 throws for a value outside the Int16
                    // range, and the catch returns that as failure text.
                    lnError = Convert.ToInt16(ldda.Rows[0]["DirectcdslGST"]);
                    if (lnError == 0)
                        lcProcedure = "UPDATEJVGSTUPFILE";
                    else
                        lcProcedure = "UPDATEJVGSTUPFILENSDL";
                }
                

                OracleCommand ora_Cmd = logldclassLib.gcConn.CreateCommand();

                ora_Cmd.CommandText = lcProcedure;
                ora_Cmd.CommandType = CommandType.StoredProcedure;

                ora_Cmd.Parameters.Add(new OracleParameter("tcfirmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber.Trim();
                ora_Cmd.Parameters.Add(new OracleParameter("tcFinYear", OracleDbType.Char)).Value = lcFinYear;
                // The four GST charge codes are bound only when the flag is exactly 1. They sit
                // between the year and the file parameters.
                if (lnError == 1)
                {
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcCgstchargecode", OracleDbType.Char)).Value = TurnoverChargesParam.tcCgstchargecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcSgstchargecode", OracleDbType.Char)).Value = TurnoverChargesParam.tcSgstchargecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcIgstchargecode", OracleDbType.Char)).Value = TurnoverChargesParam.tcIgstchargecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcUgstchargecode", OracleDbType.Char)).Value = TurnoverChargesParam.tcUgstchargecode;

                }
                ora_Cmd.Parameters.Add(new OracleParameter("tcFileName", OracleDbType.Char)).Value = tcOutputfilename;
                ora_Cmd.Parameters.Add(new OracleParameter("tcFilePath", OracleDbType.Char)).Value = tcOutputfile;
                ora_Cmd.Parameters.Add(new OracleParameter("tcPath", OracleDbType.Char)).Value = tcOutputlocation.DirPath;  //outpath
                ora_Cmd.Parameters.Add(new OracleParameter("@nErrorNo", OracleDbType.Int32)).Value = 0;

                ora_Cmd.ExecuteNonQuery();
                // Success means ExecuteNonQuery returned; no row count or parameter value is read
                // back.
                lcRetvalue = Ld.Messages.msgSuccess;
                return lcRetvalue;

            }
            catch (Exception ex)
            {
                // The failure text is msgFailure followed by the exception message.
                // getTurnChargeRefund tests the result for exact equality with msgSuccess, so any
                // failure skips fnGetJVData.
                return Ld.Messages.msgFailure + ex.Message;
            }
            finally
            {
                if (moCommand != null) moCommand.Dispose();
                // The session is killed here. fnGetJVData, which getTurnChargeRefund calls next,
                // initialises it again before each query.
                DBConnection.Kill(logldclassLib);
            }
        }

        

        /// <summary>
        /// Reads the reversed journal entries into a table of voucher lines, then runs
        /// Usp_Turnoverrefund when that read returned a table. Only the first table is returned.
        /// Errors from either step are thrown, and the session is killed on exit.
        /// </summary>
        private DataTable fnGetJVData()
        {
            StringBuilder sb = new StringBuilder();
            DataTable dtGST = new DataTable();
            string lcErrMsg = logldclassLib.gcErrormessage;
            try
            {
                // Builds one row per reversed entry. fldnvoucher joins firm, year and voucher type
                // with the series right-aligned in 10 characters, voucherandseries, and the
                // sequence right-aligned in 8. fldamount takes the absolute credit when debit is 0
                // and the absolute debit otherwise, and fldDrCr follows the same test. Debit 0
                // with credit -250 gives 250 and "C", and debit 40 gives 40 and "D".
                sb.Append(" SELECT 0 as Fldid,getdate() as LastUpdate,c.glaccount,c.realizationdate as fldnormaldate, space(10) AS filler0, c.firmnumber + c.finyear + c.vouchertype + STR(c.voucherseries , 10) + c.voucherandseries + str(c.voucharsequenceno , 8 ) as fldnvoucher, ");
                sb.Append(" c.voucherno as tcNarration1,c.narration2 as tcNarration2,space(35) as tcNarration3,space(35) as tcNarration4, c.fldexchcode,c.fldsegcode , case when c.debitamt = 0 then abs(c.creditamt) else abs(debitamt) end as fldamount, case when c.debitamt = 0 then 'C' else 'D' end as fldDrCr , c.glaccount as VoucherNumber , c.glaccount as fldaddlnarration ");
                sb.Append(" from sebitrading.reversedquerytable_func c ");

                // Each query is preceded by Initconnection; the text it returns is not used.
                string errmsg = DBConnection.Initconnection(CurrUserObj, logldclassLib, "");
                dtGST = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);
                lcErrMsg = logldclassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);

                // The second step runs whenever the first read gave a non-null table, including an
                // empty one.
                if (dtGST != null)
                {
                    sb.Clear();
                    sb.Append("EXEC Usp_Turnoverrefund");
                    errmsg = DBConnection.Initconnection(CurrUserObj, logldclassLib, "");
                    DataTable dtResult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);
                    lcErrMsg = logldclassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrMsg))
                        throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(logldclassLib);
            }
            return dtGST;
        }

        #region SS TR Process

        /// <summary>
        /// Get the Product charge
        /// </summary>
        /// <param name="vAddressParam">AddressTypeParameter</param>
        /// <returns></returns>
        /// 
        public string GetProductBrokerage(Model.getTurnChargesRefund vAddressParam, GetDirPath tcOutputlocation)
        {
            // errmsg is the return value: either the success text or an exception message.
            string errmsg = null;

            System.Data.Common.DbCommand loCommand = null;
            string tcOutputfile = string.Empty;
            // The procedure's output file gets a new GUID-based ".xml" name on each call, so two
            // runs never share a name in tcOutputlocation.
            string outfile = System.IO.Path.GetFileName(System.Guid.NewGuid() + ".xml");

            try
            {
                // "TR" runs UPDATETURNOVERREFUND without option history. Every other type logs
                // history with 1458 and runs TurnOverRefund. Both use logldclassLib.gcConn as it
                // stands, without calling Initconnection, and nothing in this method kills the
                // session.
                if (vAddressParam.tcOptionType == "TR")
                {
                    string lcProcedure = "UPDATETURNOVERREFUND";
                    OracleCommand ora_Cmd = logldclassLib.gcConn.CreateCommand();

                    ora_Cmd.CommandText = lcProcedure;
                    ora_Cmd.CommandType = CommandType.StoredProcedure;

                    ora_Cmd.Parameters.Add(new OracleParameter("tcfirmnumber", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcFinYear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcexchangecode", OracleDbType.Char)).Value = vAddressParam.tcExchangecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcbooktype", OracleDbType.Char)).Value = vAddressParam.tcBookType;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcbooktypecode", OracleDbType.Char)).Value = vAddressParam.tcbooktypecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcsettlement", OracleDbType.Int32)).Value = vAddressParam.tcSettlement;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tnignoreseperatescrip", OracleDbType.Int32)).Value = vAddressParam.tnignoreseperatescrip;
                    // The client code goes out with "%" appended: "A12" becomes "A12%", and an
                    // empty or null code becomes "%".
                    ora_Cmd.Parameters.Add(new OracleParameter("tcclientcode", OracleDbType.Char)).Value = vAddressParam.tcclientcode + "%";

                    // lnRow is not checked; returning from ExecuteNonQuery is taken as success.
                    int lnRow = ora_Cmd.ExecuteNonQuery();

                    // This path returns "00:Successfully Updated." rather than
                    // Ld.Messages.msgSuccess, so callers must accept that text as success.
                    errmsg = "00:Successfully Updated.";
                }
                else
                {
                    int livOptionval = 1458;
                    string lsReqareadescr = "To reverse turnover charges for " + Convert.ToString(vAddressParam.tcSeriescode);

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);

                    string lcProcedure = "TurnOverRefund";
                    OracleCommand ora_Cmd = logldclassLib.gcConn.CreateCommand();

                    ora_Cmd.CommandText = lcProcedure;
                    ora_Cmd.CommandType = CommandType.StoredProcedure;

                    ora_Cmd.Parameters.Add(new OracleParameter("tcfirmnumber", OracleDbType.Char)).Value = vAddressParam.tcFirmnumber;
                    // Only the first four characters of the financial year are sent. A shorter
                    // value throws ArgumentOutOfRangeException, which the catch below returns as
                    // the message.
                    ora_Cmd.Parameters.Add(new OracleParameter("tcFinYear", OracleDbType.Char)).Value = CurrUserObj.FinancialYear.Substring(0, 4);
                    ora_Cmd.Parameters.Add(new OracleParameter("tcPath", OracleDbType.Char)).Value = tcOutputlocation.DirPath;  //outpath
                    ora_Cmd.Parameters.Add(new OracleParameter("tcOutputfile", OracleDbType.Char)).Value = outfile;
                    ora_Cmd.Parameters.Add(new OracleParameter("tdjournaldate", OracleDbType.Date)).Value = vAddressParam.tdJournaldate;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcSpecialjv", OracleDbType.Char)).Value = vAddressParam.tcSpecialjv;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcSeriescode", OracleDbType.Char)).Value = vAddressParam.tcSeriescode;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcexchangecode", OracleDbType.Char)).Value = vAddressParam.tcExchangecode;
                    // Here "@tcbooktypecode" carries tcSpecialbooktypecode and "@tcsettlement"
                    // carries tnSpecialvallan. In the "TR" branch the same names carry
                    // tcbooktypecode and tcSettlement.
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcbooktypecode", OracleDbType.Char)).Value = vAddressParam.tcSpecialbooktypecode;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tcsettlement", OracleDbType.Int32)).Value = vAddressParam.tnSpecialvallan;
                    ora_Cmd.Parameters.Add(new OracleParameter("tnServiceTax", OracleDbType.Double)).Value = vAddressParam.tnServiceTax;
                    ora_Cmd.Parameters.Add(new OracleParameter("tdStartdate", OracleDbType.Date)).Value = vAddressParam.tdStartdate;
                    ora_Cmd.Parameters.Add(new OracleParameter("@tnProductCode", OracleDbType.Char)).Value = vAddressParam.tnProductCode;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcOffsetaccount", OracleDbType.Char)).Value = vAddressParam.tcOffsetaccount;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcservicetaxaccount", OracleDbType.Char)).Value = vAddressParam.tcservicetaxaccount;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcNarrationline1", OracleDbType.Char)).Value = vAddressParam.tcNarrationline1;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcNarrationline2", OracleDbType.Char)).Value = vAddressParam.tcNarrationline2;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcNarrationline3", OracleDbType.Char)).Value = vAddressParam.tcNarrationline3;
                    ora_Cmd.Parameters.Add(new OracleParameter("tcNarrationline4", OracleDbType.Char)).Value = vAddressParam.tcNarrationline4;
                    // tnUsercsv is 1 only for the exact text "Yes". The value "1", which
                    // getTurnChargeRefund treats as on, sends 0 here.
                    ora_Cmd.Parameters.Add(new OracleParameter("tnUsercsv", OracleDbType.Char)).Value = vAddressParam.tcFileGenerate == "Yes" ? 1 : 0;

                    ora_Cmd.ExecuteNonQuery();

                    errmsg = "00:Successfully Updated.";

                    if (errmsg.Substring(0, 2) != Ld.Messages.msgSuccess)
                    {
                        fnGetJVData();
                    }
                }



            }
            catch (Exception err)
            {
                // Any exception, whether from OptionHistory, the Substring or the procedure,
                // becomes the returned text instead of being thrown.
                errmsg = err.Message;
            }
            finally
            {
                if (loCommand != null) loCommand.Dispose();
            }

            return errmsg;
        }
        #endregion

        #region ChequeBounceChargesDetail

        /// <summary>
        /// Generates the cheque bounce charges
        /// </summary>
        /// <param name="param"></param>
        public System.Data.DataTable ChequeBounceChargesDetails(Model.getTurnChargesRefund param, out string tcOutputfile, out string JvOutputfile)
        {
            DataTable dt_Chequebounce = new DataTable();
            try
            {
                // History is logged before the routine runs, so a run that fails afterwards still
                // leaves an entry.
                int livOptionval = 1458;
                string lsReqareadescr = "To minus cheque bounce charges for" + Convert.ToString(param.tcSeriescode);

                new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);

                // tcOutputfile is set to empty and not passed to Chequebouncecharge, so it and
                // JvOutputfile come back empty.
                tcOutputfile = string.Empty;
                string outputfile = string.Empty;

                // outputfile holds the download folder the routine writes into.
                outputfile = bllBase.getDownloadPath();
                cashandjournal.cashjournal ObjReport = new cashandjournal.cashjournal();

                dt_Chequebounce = ObjReport.Chequebouncecharge(param.tdStartdate, param.tdEnddate, logldclassLib, param.tnDatasessionid, param.tnChargeamount, outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, param.tnUseChqbouncenarration, param.tnSeperateentry);
                JvOutputfile = tcOutputfile;
                string lcErrMsg = logldclassLib.gcErrormessage;

                // Chequebouncecharge reports failure in gcErrormessage, and HasError decides
                // whether that text counts as an error. The finally block kills the session either
                // way.
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

                return dt_Chequebounce;
            }
            finally
            {
                DBConnection.Kill(logldclassLib);
            }
        }

        /// <summary>
        /// Saves the cheque bounce charges
        /// </summary>
        /// <param name="param"></param>
        public System.Data.DataTable SaveChequeBounceChargesDetails(Model.getTurnChargesRefund param, string tcChequexmlfile, out string JvOutputfile)
        {
            DataTable dt_Chequebounce = new DataTable();
            try
            {
                int livOptionval = 1458;
                string lsReqareadescr = "To minus cheque bounce charges for" + Convert.ToString(param.tcSeriescode);

                // As in ChequeBounceChargesDetails, history is logged first, under the same code
                // 1458 and text.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);
                JvOutputfile = string.Empty;
                string outputfile = string.Empty;

                outputfile = bllBase.getDownloadPath();
                cashandjournal.cashjournal ObjReport = new cashandjournal.cashjournal();

                // SaveChequebouncecharge receives the cheque XML file as its last argument and
                // fills JvOutputfile through its out argument. Unlike Chequebouncecharge, it gets
                // no tnSeperateentry.
                dt_Chequebounce = ObjReport.SaveChequebouncecharge(param.tdStartdate, param.tdEnddate, logldclassLib, param.tnDatasessionid, param.tnChargeamount, outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, out JvOutputfile, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, param.tnUseChqbouncenarration, tcChequexmlfile);

                string lcErrMsg = logldclassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

                return dt_Chequebounce;
            }
            finally
            {
                DBConnection.Kill(logldclassLib);
            }
            
        }

        /// <summary>
        /// Autodpcharges and Paymentcash revrsal
        /// </summary>
        /// <param name="param"></param>
        public System.Data.DataTable Autodpcharges(Model.getTurnChargesRefund param, out string tcOutputfile, out string tcExportfile)
        {
            DataTable dt_Chequebounce = new DataTable();
            try
            {
                // "AUTODP" logs 2843 with the AMC reversal text. Every other type logs 1505 with
                // the custody refund text plus the series.
                if (param.tcOptionType == "AUTODP")
                {
                    int livOptionval = 2843;
                    string lsReqareadescr = "To Reverse AMC Charges";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);

                }
                else
                {
                    int livOptionval = 1505;
                    string lsReqareadescr = "To Refund Custody Charges " + Convert.ToString(param.tcSeriescode);

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);
                }

                tcOutputfile = string.Empty;
                string outputfile = string.Empty;
                tcOutputfile = string.Empty;
                // Both out parameters must be assigned here because the call below passes them by
                // ref, which needs definitely assigned variables.
                tcExportfile = string.Empty;

                outputfile = bllBase.getDownloadPath();
                schilcustomization.dalderia ObjReport = new schilcustomization.dalderia();

                // The option type picks the arguments. "AUTODP" sends tdStartdate first, 2 as the
                // session value, tdJvDate as journal date and tcPayXmlfile. "PAYOUTCHARGEREV" and
                // "CASHMARGINPAY" send tdJournaldate, 1, tdJournaldate and tcPayXmlfile. Any other
                // type sends tdJournaldate, tnDatasessionid, tdJournaldate and an empty pay file.
                // A null tcOptionType passes the first == test and then throws at Equals, after
                // history was logged.
                dt_Chequebounce = ObjReport.Autodpcharges(param.tcOptionType == "AUTODP" ? param.tdStartdate : param.tdJournaldate, logldclassLib, param.tcOptionType.Equals("PAYOUTCHARGEREV") || param.tcOptionType.Equals("CASHMARGINPAY") ? 1 : param.tcOptionType.Equals("AUTODP") ? 2 : param.tnDatasessionid, outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tcOffsetaccount, param.tcOptionType.Equals("AUTODP") ? param.tdJvDate : param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, ref tcOutputfile, ref tcExportfile, param.tcOptionType.Equals("PAYOUTCHARGEREV") || param.tcOptionType.Equals("CASHMARGINPAY") || param.tcOptionType.Equals("AUTODP") ? param.tcPayXmlfile : "", param.tdFindate);

                // The routine fills tcOutputfile and tcExportfile through ref; its errors are read
                // from gcErrormessage.
                errMsg = logldclassLib.gcErrormessage;


                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }

                return dt_Chequebounce;
            }
            finally
            {
                DBConnection.Kill(logldclassLib);
            }

        }
        #endregion

        #region Eltalio Refund charge
        /// <summary>
        /// Logs history with 2708, then builds the charge table by option type. "CTCLCON" and
        /// "CTCLDEV" work from a file in the download folder, and every other type calls
        /// dalderia.Ctclcharge. The resulting table is written to the "CTCLCHARGES" XML before the
        /// error check, and both out values receive the routine's output file name.
        /// </summary>
        public System.Data.DataTable ELTALIOCharges(Model.getTurnChargesRefund param, out string tcOutputfile, out string JvOutputfile)
        {
            DataTable dt_Chequebounce = new DataTable();
            try
            {
                int livOptionval = 2708;
                string lsReqareadescr = "To Set off ELTALIO charges for " + Convert.ToString(param.tcSeriescode);
                // A non-empty tcButtonClick replaces the ELTALIO description with the "qualifying
                // charges" form also used for CB.
                if (!string.IsNullOrWhiteSpace(param.tcButtonClick))
                    lsReqareadescr = "To " + param.tcButtonClick + " qualifying charges for" + Convert.ToString(param.tcSeriescode);

                new dalLDClassLibrary(CurrUserObj).OptionHistory(Ld.Descriptions.descProcessCode, lsReqareadescr, livOptionval, Ld.Descriptions.funcModeExecute, "", "", 0, true, 1);


                tcOutputfile = string.Empty;
                string outputfile = string.Empty;
                outputfile = bllBase.getDownloadPath();
                // Both CTCL types require a non-empty file name that stays inside the download
                // folder. Otherwise "01:Invalid file name" is thrown before any file is opened or
                // any routine runs.
                if (param.tcOptionType == "CTCLCON" || param.tcOptionType == "CTCLDEV")
                {
                    if (string.IsNullOrEmpty(param.tcXmlFileName) || !IsInsideFolder(outputfile, param.tcXmlFileName))
                    {
                        throw new Exception("01:Invalid file name: " + param.tcXmlFileName);
                    }

                    DataTable dt_Read_Data = new DataTable();
                    // These three columns shape the table filled from a CTCLDEV file. In both CTCL
                    // branches the table is later replaced by the routine's result.
                    DataColumn Column01 = dt_Chequebounce.Columns.Add("glaccount", typeof(System.String));
                    DataColumn Column02 = dt_Chequebounce.Columns.Add("fldamount", typeof(System.Double));
                    DataColumn Column04 = dt_Chequebounce.Columns.Add("fldDrCr", typeof(System.String));
                    // The file is opened for both CTCL types but read only for "CTCLDEV". A
                    // missing file throws FileNotFoundException to the caller.
                    StreamReader srAcctDetails = File.OpenText(outputfile + param.tcXmlFileName);

                    try
                    {
                    if (param.tcOptionType == "CTCLDEV")
                    {
                        while (!(srAcctDetails.Peek() == -1))
                        {
                            // Each line is split on '|': field 0 is the account, 1 the amount and
                            // 2 the side. "GL001|150.5|D" gives account GL001, amount 150.5 and
                            // side D. A line with fewer than three fields throws
                            // IndexOutOfRangeException, and a non-numeric amount throws
                            // FormatException.
                            string[] pAcctDetails = srAcctDetails.ReadLine().Split(new Char[] { '|' });

                            DataRow row = dt_Chequebounce.NewRow();

                            row["glaccount"] = pAcctDetails[0];

                            row["fldamount"] = Convert.ToDouble(pAcctDetails[1]);

                            row["fldDrCr"] = pAcctDetails[2];

                            dt_Chequebounce.Rows.Add(row);
                        }
                        srAcctDetails.Close();
                        // The XML is written under the import file's name without its extension.
                        XmlFileWriter.DataTableToXml(dt_Chequebounce, Path.GetFileNameWithoutExtension(param.tcXmlFileName), true);

                        // After the conversion tcXmlFileName becomes a full path: "eltalio.txt" turns
                        // into the download folder + "eltalioY.xml". The CTCLDEV call below receives
                        // this full path, whereas the CTCLCON call prefixes the folder itself.
                        param.tcXmlFileName = outputfile + Path.GetFileNameWithoutExtension(param.tcXmlFileName) + "Y.xml";
                    }
                    }
                    finally
                    {
                        srAcctDetails.Dispose();
                    }

                    if (param.tcOptionType == "CTCLCON")
                    {
                        
                        Bradelin.Ab ObjReport2 = new Bradelin.Ab();
                        bool blError = false;
                        if (blError)
                        {
                            dt_Chequebounce = generalcharge(logldclassLib, Convert.ToInt32(param.tnDatasessionid), outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, Convert.ToDateTime(param.tdJournaldate), param.tcSpecialbooktypecode, Convert.ToInt32(param.tnSpecialvallan), out tcOutputfile, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, outputfile + param.tcXmlFileName);
                        }
                        else
                        {
                            // Only CTCLCON reaches here, so tcXmlFileName is still the name the
                            // caller gave, and the download folder is prefixed to it.
                            dt_Chequebounce = ObjReport2.generalcharge(logldclassLib, param.tnDatasessionid, outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, ref tcOutputfile, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, outputfile + param.tcXmlFileName);
                        }
                    }
                    else
                    {
                        genericfunctions.genfunction ObjReport1 = new genericfunctions.genfunction();

                        // This branch is CTCLDEV, so tcXmlFileName is already a full path and is
                        // passed unchanged. The offset account and service state also go in, which
                        // the CTCLCON call does not take.
                        dt_Chequebounce = ObjReport1.generalcharge(logldclassLib, param.tnDatasessionid, outputfile, param.tcSeriescode, param.tcSeriestag, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, out tcOutputfile, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, param.tcServicestate, param.tcXmlFileName);
                    }


                }
                else
                {
                    schilcustomization.dalderia ObjReport = new schilcustomization.dalderia();

                    // tdJournaldate goes in twice, as the first argument and again as the journal
                    // date; tcOutputfile is filled through ref.
                    dt_Chequebounce = ObjReport.Ctclcharge(param.tdJournaldate, logldclassLib
                                                           , param.tnDatasessionid, param.tnChargeamount, param.tcCtcltype, outputfile, param.tcSeriescode, param.tcSeriestag, param.tnRefundamount, param.tcChargetype, param.tcExchangecode, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4, param.tcSpecialjv, param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, ref tcOutputfile, param.tcCgstchargecode, param.tcSgstchargecode, param.tcIgstchargecode, param.tcUgstchargecode, param.tcServicestate, param.tnUsemastersetting, param.tnAcrosssegment);
                }


                // errMsg is read before JvOutputfile is copied. The XML is written before the
                // error check, so a failing routine still leads to an XML write of whatever table
                // it returned.
                errMsg = logldclassLib.gcErrormessage;
                JvOutputfile = tcOutputfile;

                XmlFileWriter.DataTableToXml(dt_Chequebounce, "CTCLCHARGES", true);
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new Exception(errMsg);
                }

                return dt_Chequebounce;
            }
            finally
            {
                DBConnection.Kill(logldclassLib);
            }
        }

        /// <summary>
        /// Resolves both paths and checks, ignoring case, that the file path starts with the folder
        /// path plus a separator. tcFolder is expected to end with a separator, since both lines
        /// append directly to it. With folder "C:\dl\", the name "sub\a.txt" resolves to
        /// "C:\dl\sub\a.txt" and passes. The name "..\a.txt" resolves to "C:\a.txt" and fails.
        /// </summary>
        private static bool IsInsideFolder(string tcFolder, string tcFilename)
        {
            // Appending "_" and taking the directory name gives the folder's full path without a
            // trailing separator: "C:\dl\" becomes "C:\dl\_", whose directory is "C:\dl".
            string lcBase = Path.GetDirectoryName(Path.GetFullPath(tcFolder + "_"));
            string lcFull = Path.GetFullPath(tcFolder + tcFilename);
            // Adding the separator back stops a sibling such as "C:\dlx\a.txt" from matching the
            // prefix "C:\dl".
            lcBase = lcBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region genericcharge

        /// <summary>
        /// Validates the session and inputs, loads the import file into tempgeneralcharge, reads it
        /// back and writes JV lines to a new text file in tcFilepath. Failure paths return null.
        /// Validation failures set gcErrormessage to text starting "01:", and exceptions are also
        /// written to the error log. On success it returns a copy of the read-back rows and sets
        /// gcErrormessage to msgBackupSidePostExported plus the row count.
        /// </summary>
        public System.Data.DataTable generalcharge(Ldcommon.ldclasslibrary loLdcommon, int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan,out string tcOutputfile, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode,string tcImportfilename)
        {
            String lcSql = string.Empty;
            // Created before the try, so a null gcConn throws to the caller instead of reaching
            // the logging catch.
            OracleCommand comm_01 = loLdcommon.gcConn.CreateCommand();
            try
            {
                // tcOutputfile stays null on every early return and on exceptions; it gets the
                // file path only on success.
                tcOutputfile = null;
                // Each check below sets a message, closes an open connection and returns null. The
                // checks run in this order: open connection, 64-bit process on a 64-bit OS, import
                // file present, then the CGST, SGST, IGST and UGST codes.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage =  Ld.Messages.msgDBConnFailed;
                    return null;
                }
                
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage =  Ld.Messages.msg64BitPlatform;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (!File.Exists(tcImportfilename))
                {
                    loLdcommon.gcErrormessage = "01:" + tcImportfilename + ": Does not exists.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // All four GST codes are required even when every GST amount in the file is 0.
                if (string.IsNullOrEmpty(tcCgstchargecode))
                {
                    loLdcommon.gcErrormessage = "01:Please give glcode for cgst generic charges.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (string.IsNullOrEmpty(tcSgstchargecode))
                {
                    loLdcommon.gcErrormessage = "01:Please give glcode for sgst generic charges";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (string.IsNullOrEmpty(tcIgstchargecode))
                {
                    loLdcommon.gcErrormessage = "01:Please give glcode for igst generic charges.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (string.IsNullOrEmpty(tcUgstchargecode))
                {
                    loLdcommon.gcErrormessage = "01:Please give glcode for ugst generic charges.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The query returns no rows ("where 1 = 0") but gives dt_01 its 17 typed columns,
                // in the same order as the file's fields.
                lcSql = "select cast('' as varchar(10)) as fldbranchcode";
                lcSql = lcSql + ",cast('' as varchar(50)) as fldglaccount";
                lcSql = lcSql + ",cast('' as varchar(50)) as Narration1";
                lcSql = lcSql + ",cast('' as varchar(50)) as Narration2";
                lcSql = lcSql + ",cast('' as varchar(50)) as Narration3";
                lcSql = lcSql + ",cast(0 as float) as fldamount";
                lcSql = lcSql + ",cast('' as varchar(2)) as fldDrCr";
                lcSql = lcSql + ",cast('' as varchar(50)) as fldoffsetglcode";
                lcSql = lcSql + ",cast(0 as float) as fldocalcamt";
                lcSql = lcSql + ",cast('' as varchar(10)) as fldsegcode";
                lcSql = lcSql + ",cast(0 as float) as fldcgstamt";
                lcSql = lcSql + ",cast(0 as float) as fldsgstamt";
                lcSql = lcSql + ",cast(0 as float) as fldigstamt";
                lcSql = lcSql + ",cast(0 as float) as fldcgstrevamt";
                lcSql = lcSql + ",cast(0 as float) as fldsgstrevamt";
                lcSql = lcSql + ",cast(0 as float) as fldigstrevamt";
                lcSql = lcSql + ",cast('' as varchar(180)) as fldnarration";
                lcSql = lcSql + " from dual where 1 = 0";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                DataTable dt_01 = new DataTable();
                loLdcommon.moDataadapter.Fill(dt_01);

                StreamReader objFileRead = null;
                objFileRead = File.OpenText(tcImportfilename);

                while (!(objFileRead.Peek() == -1))
                {
                    string lcRecord = objFileRead.ReadLine();

                    string[] pcRecord = lcRecord.Split(new Char[] { ',' });

                    // Every line must hold exactly 17 comma-separated fields. A blank line or a
                    // narration containing a comma fails here, and the rows read before it are
                    // discarded.
                    if (!(pcRecord.Length == 17))
                    {
                        objFileRead.Close();
                        loLdcommon.gcErrormessage = "01:End of file reached too fast.Invalid utility file:" + tcImportfilename;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        objFileRead?.Dispose();
                        objFileRead = null;
                        return null;
                    }

                    DataRow row = dt_01.NewRow();

                    row["fldbranchcode"] = Convert.ToString(pcRecord[0]);
                    row["fldglaccount"] = Convert.ToString(pcRecord[1]);
                    row["Narration1"] = Convert.ToString(pcRecord[2]);
                    row["Narration2"] = Convert.ToString(pcRecord[3]);
                    row["Narration3"] = Convert.ToString(pcRecord[4]);
                    row["fldamount"] = Convert.ToDouble(pcRecord[5]);
                    row["fldDrCr"] = Convert.ToString(pcRecord[6]);
                    row["fldoffsetglcode"] = Convert.ToString(pcRecord[7]);
                    row["fldocalcamt"] = Convert.ToDouble(pcRecord[8]);
                    row["fldsegcode"] = Convert.ToString(pcRecord[9]);
                    row["fldcgstamt"] = Convert.ToDouble(pcRecord[10]);
                    row["fldsgstamt"] = Convert.ToDouble(pcRecord[11]);
                    row["fldigstamt"] = Convert.ToDouble(pcRecord[12]);
                    row["fldcgstrevamt"] = Convert.ToDouble(pcRecord[13]);
                    row["fldsgstrevamt"] = Convert.ToDouble(pcRecord[14]);
                    row["fldigstrevamt"] = Convert.ToDouble(pcRecord[15]);
                    row["fldnarration"] = Convert.ToString(pcRecord[16]);

                    dt_01.Rows.Add(row);
                }
                if (objFileRead == null)
                {
                }
                else
                    objFileRead.Close();
                objFileRead?.Dispose();
                objFileRead = null;

                string tcOutfile = null;

                // A blank path writes to the system temp folder. A non-blank path is used as given
                // and must end with a separator, because the file name is appended to it directly.
                if ((tcFilepath.Trim() == ""))
                {
                    tcOutfile = Path.GetTempPath();
                }
                else
                {
                    tcOutfile = tcFilepath.Trim();
                }

                // When the folder cannot be created, the method returns null without writing a
                // message of its own.
                bool llStatus = loLdcommon.Createdirectory(tcOutfile);

                if (!llStatus)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                bool llrecexists = false;
                List<string> lcBRANCHCODE = new List<string>();
                List<string> lcGLACCOUNT = new List<string>();
                List<string> lcNARRATION1 = new List<string>();
                List<string> lcNARRATION2 = new List<string>();
                List<string> lcNARRATION3 = new List<string>();
                List<double> lnAMOUNT = new List<double>();
                List<string> lcDRCR = new List<string>();
                List<string> lcOFFSETGLCODE = new List<string>();
                List<double> lnOCALCAMT = new List<double>();
                List<string> lcSEGCODE = new List<string>();
                List<double> lnCGSTAMT = new List<double>();
                List<double> lnSGSTAMT = new List<double>();
                List<double> lnIGSTAMT = new List<double>();
                List<double> lnCGSTREVAMT = new List<double>();
                List<double> lnSGSTREVAMT = new List<double>();
                List<double> lnIGSTREVAMT = new List<double>();
                List<string> lcNARRATION = new List<string>();
                for (int I = 0; !(I > dt_01.Rows.Count - 1); I++)
                {
                    if (Convert.ToDouble(dt_01.Rows[I]["fldamount"]) != 0)
                    {
                        llrecexists = true;
                        lcBRANCHCODE.Add(Convert.ToString(dt_01.Rows[I]["fldbranchcode"]));
                        lcGLACCOUNT.Add(Convert.ToString(dt_01.Rows[I]["fldglaccount"]));
                        lcNARRATION1.Add(Convert.ToString(dt_01.Rows[I]["Narration1"]));
                        lcNARRATION2.Add(Convert.ToString(dt_01.Rows[I]["Narration2"]));
                        lcNARRATION3.Add(Convert.ToString(dt_01.Rows[I]["Narration3"]));
                        lnAMOUNT.Add(Convert.ToDouble(dt_01.Rows[I]["fldamount"]));
                        lcDRCR.Add(Convert.ToString(dt_01.Rows[I]["fldDrCr"]));
                        lcOFFSETGLCODE.Add(Convert.ToString(dt_01.Rows[I]["fldoffsetglcode"]));
                        lnOCALCAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldocalcamt"]));
                        lcSEGCODE.Add(Convert.ToString(dt_01.Rows[I]["fldsegcode"]));
                        // These names differ in case from the schema ("fldCGSTamt" against
                        // "fldcgstamt"). DataRow lookup by name falls back to a case-insensitive
                        // match, so they still resolve.
                        lnCGSTAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldCGSTamt"]));
                        lnSGSTAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldSGSTamt"]));
                        lnIGSTAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldIGSTamt"]));
                        lnCGSTREVAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldCGSTrevamt"]));
                        lnSGSTREVAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldSGSTrevamt"]));
                        lnIGSTREVAMT.Add(Convert.ToDouble(dt_01.Rows[I]["fldIGSTrevamt"]));
                        lcNARRATION.Add(Convert.ToString(dt_01.Rows[I]["fldnarration"]));
                    }
                }

                // A file with only zero-amount lines ends here with the "Nothing exists" message
                // and null.
                if (!llrecexists)
                {
                    loLdcommon.gcErrormessage = "01:Nothing exists in Utility file to post.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    dt_01?.Rows?.Clear();
                    dt_01?.Dispose();
                    return null;
                }

                DataTable dda1 = new DataTable();

                if (lcGLACCOUNT.Count != 0)
                {
                    // bulk insert of the utility file rows into the temp table
                    OracleParameter prmBranchcode = new OracleParameter("fldbranchcode", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                    OracleParameter prmGlaccount = new OracleParameter("fldglaccount", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                    OracleParameter prmNarration1 = new OracleParameter("Narration1", OracleDbType.Char, 14, System.Data.ParameterDirection.Input);
                    OracleParameter prmNarration2 = new OracleParameter("Narration2", OracleDbType.Char);
                    OracleParameter prmNarration3 = new OracleParameter("Narration3", OracleDbType.Char);
                    OracleParameter prmAmount = new OracleParameter("fldamount", OracleDbType.Double);
                    OracleParameter prmDrCr = new OracleParameter("fldDrCr", OracleDbType.Char);
                    OracleParameter prmOffsetglcode = new OracleParameter("fldoffsetglcode", OracleDbType.Char);
                    OracleParameter prmOcalcamt = new OracleParameter("fldocalcamt", OracleDbType.Double);
                    OracleParameter prmSegcode = new OracleParameter("fldsegcode", OracleDbType.Char);
                    OracleParameter prmCgstamt = new OracleParameter("fldcgstamt", OracleDbType.Double);
                    OracleParameter prmSgstamt = new OracleParameter("fldsgstamt", OracleDbType.Double);
                    OracleParameter prmIgstamt = new OracleParameter("fldigstamt", OracleDbType.Double);
                    OracleParameter prmCgstrevamt = new OracleParameter("fldcgstrevamt", OracleDbType.Double);
                    OracleParameter prmSgstrevamt = new OracleParameter("fldsgstrevamt", OracleDbType.Double);
                    OracleParameter prmIgstrevamt = new OracleParameter("fldigstrevamt", OracleDbType.Double);
                    OracleParameter prmNarration = new OracleParameter("fldnarration", OracleDbType.Char);

                    lcSql = "insert into tempgeneralcharge (fldbranchcode, fldglaccount, Narration1, Narration2, Narration3, fldamount, fldDrCr, fldoffsetglcode, fldocalcamt";
                    lcSql += ", fldsegcode, fldcgstamt, fldsgstamt, fldigstamt, fldcgstrevamt, fldsgstrevamt, fldigstrevamt, fldnarration)";
                    lcSql += " values (:fldbranchcode, :fldglaccount, :Narration1, :Narration2, :Narration3, :fldamount, :fldDrCr, :fldoffsetglcode, :fldocalcamt, :fldsegcode, :fldcgstamt, :fldsgstamt, :fldigstamt, :fldcgstrevamt, :fldsgstrevamt, :fldigstrevamt, :fldnarration)";

                    comm_01.CommandText = lcSql;
                    comm_01.CommandType = CommandType.Text;
                    // BindByName matches the :names in the text to the parameter names, so the
                    // order of Add does not matter. ArrayBindCount makes the single
                    // ExecuteNonQuery insert one row per list element. Every list has that length
                    // because they are all filled in the same loop pass.
                    comm_01.BindByName = true;
                    comm_01.ArrayBindCount = lcGLACCOUNT.Count;

                    prmBranchcode.Value = lcBRANCHCODE.ToArray();
                    prmGlaccount.Value = lcGLACCOUNT.ToArray();
                    prmNarration1.Value = lcNARRATION1.ToArray();
                    prmNarration2.Value = lcNARRATION2.ToArray();
                    prmNarration3.Value = lcNARRATION3.ToArray();
                    prmAmount.Value = lnAMOUNT.ToArray();
                    prmDrCr.Value = lcDRCR.ToArray();
                    prmOffsetglcode.Value = lcOFFSETGLCODE.ToArray();
                    prmOcalcamt.Value = lnOCALCAMT.ToArray();
                    prmSegcode.Value = lcSEGCODE.ToArray();
                    prmCgstamt.Value = lnCGSTAMT.ToArray();
                    prmSgstamt.Value = lnSGSTAMT.ToArray();
                    prmIgstamt.Value = lnIGSTAMT.ToArray();
                    prmCgstrevamt.Value = lnCGSTREVAMT.ToArray();
                    prmSgstrevamt.Value = lnSGSTREVAMT.ToArray();
                    prmIgstrevamt.Value = lnIGSTREVAMT.ToArray();
                    prmNarration.Value = lcNARRATION.ToArray();

                    comm_01.Parameters.Clear();
                    comm_01.Parameters.Add(prmBranchcode);
                    comm_01.Parameters.Add(prmGlaccount);
                    comm_01.Parameters.Add(prmNarration1);
                    comm_01.Parameters.Add(prmNarration2);
                    comm_01.Parameters.Add(prmNarration3);
                    comm_01.Parameters.Add(prmAmount);
                    comm_01.Parameters.Add(prmDrCr);
                    comm_01.Parameters.Add(prmOffsetglcode);
                    comm_01.Parameters.Add(prmOcalcamt);
                    comm_01.Parameters.Add(prmSegcode);
                    comm_01.Parameters.Add(prmCgstamt);
                    comm_01.Parameters.Add(prmSgstamt);
                    comm_01.Parameters.Add(prmIgstamt);
                    comm_01.Parameters.Add(prmCgstrevamt);
                    comm_01.Parameters.Add(prmSgstrevamt);
                    comm_01.Parameters.Add(prmIgstrevamt);
                    comm_01.Parameters.Add(prmNarration);
                    comm_01.ExecuteNonQuery();

                    // The insert is committed with a separate "commit" statement. Clearing the
                    // parameters and setting ArrayBindCount to 0 first makes it run once as plain
                    // text.
                    comm_01.CommandText = "commit";
                    comm_01.Parameters.Clear();
                    comm_01.ArrayBindCount = 0;
                    comm_01.CommandType = CommandType.Text;
                    comm_01.ExecuteNonQuery();

                    prmBranchcode?.Dispose();
                    prmGlaccount?.Dispose();
                    prmNarration1?.Dispose();
                    prmNarration2?.Dispose();
                    prmNarration3?.Dispose();
                    prmAmount?.Dispose();
                    prmDrCr?.Dispose();
                    prmOffsetglcode?.Dispose();
                    prmOcalcamt?.Dispose();
                    prmSegcode?.Dispose();
                    prmCgstamt?.Dispose();
                    prmSgstamt?.Dispose();
                    prmIgstamt?.Dispose();
                    prmCgstrevamt?.Dispose();
                    prmSgstrevamt?.Dispose();
                    prmIgstrevamt?.Dispose();
                    prmNarration?.Dispose();
                }
                lcGLACCOUNT?.Clear();
                lnAMOUNT?.Clear();
                lcGLACCOUNT = null;
                lnAMOUNT = null;

                lcSql = string.Empty;
                // The read-back renames columns: fldamount becomes fldchargeamt, fldocalcamt
                // becomes fldrefundamt, and fldoffsetglcode comes back again as fldrefundglcode.
                // The select has no filter, so it returns every row in tempgeneralcharge visible
                // to this connection, ordered by branch and then account.
                lcSql += "select fldbranchcode as branchcode, fldglaccount, fldDrCr, fldoffsetglcode, fldsegcode, fldnarration";
                lcSql += ", fldamount as fldchargeamt, fldocalcamt as fldrefundamt, fldoffsetglcode as fldrefundglcode";
                lcSql += ", fldcgstamt, fldcgstrevamt, fldsgstamt, fldsgstrevamt, fldigstamt, fldigstrevamt";
                lcSql += " from tempgeneralcharge";
                lcSql += " order by fldbranchcode, fldglaccount";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dda1);

                // An empty read-back returns null with the "No entries to export" message.
                if (dda1.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "01:No entries to export.Nothing created in temp table.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    dt_01?.Rows?.Clear();
                    dt_01?.Dispose();
                    dt_01 = null;
                    lcSql = null;
                    return null;
                }

                dda1.TableName = "Result";
                DataTable dt_52 = new DataTable();

                StreamWriter ObjFileWrite = null;
                // The file name is the output folder, "ChequeChargeJV_" and the current time as
                // day, month, year, hours, minutes and seconds. Two runs in the same second get
                // the same name, and StreamWriter overwrites an existing file.
                string lcFileOutput = tcOutfile + "ChequeChargeJV_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt";
                ObjFileWrite = new StreamWriter(lcFileOutput);
                string lcBranchcode = string.Empty;
                string lcJvnumber = string.Empty;
                string lcOffsetglcode = string.Empty;
                string lcNarration1 = string.Empty;
                string lcNarration2 = string.Empty;
                string lcNarration3 = string.Empty;
                string lcNarration4 = string.Empty;
                double lnChargeamt = 0;
                double lnCgstamt = 0;
                double lnSgstamt = 0;
                double lnIgstamt = 0;
                // Voucher number last used in this run; 0 means none yet.
                int lnLastVoucherno = 0;

                for (int I = 0; !(I > dda1.Rows.Count - 1); I++)
                {
                    // Each lookup returns max(voucharsequenceno) + 1 from JournalArchive<firm> for
                    // the year, series and tag. nvl makes an empty series start at 1. This method
                    // never writes the archive, so a voucher whose lookup gives no higher number
                    // takes the one after the previous voucher of this run.
                    if (I == 0 || Convert.ToDouble(dda1.Rows[I]["fldchargeamt"]) != 0)
                    {
                        dt_52.Clear();
                        lcSql = "select nvl(max(voucharsequenceno), 0) + 1 as fldvoucherno from JournalArchive" + loLdcommon.gcFirmnumber;
                        lcSql = lcSql + " where finyear = :tcfinyear and seriescode = :tcseriescode and seriestag = :tcseriestag";
                        OracleDataAdapter loVoucherAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loVoucherAdapter.SelectCommand.Parameters.Add("tcfinyear", OracleDbType.Varchar2).Value = loLdcommon.gcFinancialyear;
                        loVoucherAdapter.SelectCommand.Parameters.Add("tcseriescode", OracleDbType.Varchar2).Value = tcSeriescode;
                        loVoucherAdapter.SelectCommand.Parameters.Add("tcseriestag", OracleDbType.Varchar2).Value = tcSeriestag;
                        loLdcommon.moDataadapter = loVoucherAdapter;
                        int liRows = loLdcommon.moDataadapter.Fill(dt_52);
                        if (dt_52.Rows.Count == 0)
                        {
                            if (ObjFileWrite == null)
                            {
                            }
                            else ObjFileWrite.Close();
                            loLdcommon.gcErrormessage = "01:Voucher number not found.";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            ObjFileWrite?.Dispose();
                            ObjFileWrite = null;
                            dt_01?.Rows?.Clear();
                            dt_01?.Dispose();
                            dt_01 = null;
                            dt_52?.Rows?.Clear();
                            dt_52?.Dispose();
                            dt_52 = null;
                            return null;
                        }
                        // With a lookup of 5 and a previous voucher of 7, the next number is
                        // max(5, 8) = 8; with a lookup of 12 it is 12.
                        lnLastVoucherno = Math.Max(Convert.ToInt32(dt_52.Rows[0]["fldvoucherno"]), lnLastVoucherno + 1);
                        string lcVoucherno = lnLastVoucherno.ToString().Trim();
                        // The JV number joins the voucher type constant, the series padded right
                        // with spaces to five characters, and the number padded left with zeros to
                        // seven. Series "AB" and 8 give the constant, "AB   " and "0000008". A
                        // longer series is not cut.
                        lcJvnumber = Ld.Constants.cstrVoucherTypeJV + tcSeriescode.PadRight(5, ' ') + lcVoucherno.PadLeft(7, '0');
                        lcBranchcode = Convert.ToString(dda1.Rows[I]["branchcode"]);
                    }

                    lcOffsetglcode = Convert.ToString(dda1.Rows[I]["fldoffsetglcode"]);

                    // narration of 180 characters is split into the four narration lines
                    if (!string.IsNullOrEmpty(Convert.ToString(dda1.Rows[I]["fldnarration"]).Trim()))
                    {
                        lcNarration1 = Convert.ToString(dda1.Rows[I]["fldnarration"]).Trim().PadRight(180, ' ').Substring(0, 45);
                        lcNarration2 = Convert.ToString(dda1.Rows[I]["fldnarration"]).Trim().PadRight(180, ' ').Substring(45, 45);
                        lcNarration3 = Convert.ToString(dda1.Rows[I]["fldnarration"]).Trim().PadRight(180, ' ').Substring(90, 45);
                        lcNarration4 = Convert.ToString(dda1.Rows[I]["fldnarration"]).Trim().PadRight(180, ' ').Substring(135, 45);
                    }
                    else
                    {
                        lcNarration1 = tcNarrationline1;
                        lcNarration2 = tcNarrationline2;
                        lcNarration3 = tcNarrationline3;
                        lcNarration4 = tcNarrationline4;
                    }

                    // Each file line is head, account, amount, side and tail, comma-separated and
                    // ending in a comma. The head holds the JV number, the date as MM/dd/yyyy, the
                    // exchange, special vallan, special book type, branch and special JV flag.
                    string lcLinehead = lcJvnumber + "," + tdJournaldate.ToString("MM/dd/yyyy") + "," + tcExchcode + "," + tnSpecialvallan.ToString() + "," + tcSpecialbooktypecode + "," + lcBranchcode + "," + tcSpecialjv + ",";
                    string lcLinetail = lcNarration1 + "," + lcNarration2 + "," + lcNarration3 + "," + lcNarration4 + ",";

                    if (Convert.ToDouble(dda1.Rows[I]["fldchargeamt"]) != 0)
                    {
                        lnChargeamt = Convert.ToDouble(dda1.Rows[I]["fldchargeamt"]);
                        // Net GST is the charged amount minus the reversed amount. CGST 9 with 2
                        // reversed gives 7, and a larger reversal gives a negative net that flips
                        // that GST line's side.
                        lnCgstamt = Convert.ToDouble(dda1.Rows[I]["fldcgstamt"]) + Convert.ToDouble(dda1.Rows[I]["fldcgstrevamt"]) * -1;
                        lnSgstamt = Convert.ToDouble(dda1.Rows[I]["fldsgstamt"]) + Convert.ToDouble(dda1.Rows[I]["fldsgstrevamt"]) * -1;
                        lnIgstamt = Convert.ToDouble(dda1.Rows[I]["fldigstamt"]) + Convert.ToDouble(dda1.Rows[I]["fldigstrevamt"]) * -1;

                        // The account line carries the charge plus all three net GST amounts. The
                        // offset line carries the bare charge on the opposite side. Each GST leg
                        // takes its side from its own sign, reversed when fldDrCr is "D". With charge 100,
                        // side "C", CGST 9 and SGST 9: account C 118, offset D 100, CGST D 9, SGST
                        // D 9.
                        ObjFileWrite.WriteLine(lcLinehead + Convert.ToString(dda1.Rows[I]["fldglaccount"]) + "," + Convert.ToString(Math.Abs(lnChargeamt + lnCgstamt + lnSgstamt + lnIgstamt))
                            + "," + Convert.ToString(dda1.Rows[I]["fldDrCr"]) + "," + lcLinetail);

                        ObjFileWrite.WriteLine(lcLinehead + lcOffsetglcode + "," + Math.Abs(lnChargeamt).ToString()
                            + "," + (Convert.ToString(dda1.Rows[I]["fldDrCr"]) == "D" ? "C" : "D") + "," + lcLinetail);

                        if (lnCgstamt != 0)
                        {
                            ObjFileWrite.WriteLine(lcLinehead + tcCgstchargecode + "," + Math.Abs(lnCgstamt).ToString() + "," + ((lnCgstamt > 0) != (Convert.ToString(dda1.Rows[I]["fldDrCr"]) == "D") ? "D" : "C") + "," + lcLinetail);
                        }
                        if (lnSgstamt != 0)
                        {
                            ObjFileWrite.WriteLine(lcLinehead + tcSgstchargecode + "," + Math.Abs(lnSgstamt).ToString() + "," + ((lnSgstamt > 0) != (Convert.ToString(dda1.Rows[I]["fldDrCr"]) == "D") ? "D" : "C") + "," + lcLinetail);
                        }
                        if (lnIgstamt != 0)
                        {
                            ObjFileWrite.WriteLine(lcLinehead + tcIgstchargecode + "," + Math.Abs(lnIgstamt).ToString() + "," + ((lnIgstamt > 0) != (Convert.ToString(dda1.Rows[I]["fldDrCr"]) == "D") ? "D" : "C") + "," + lcLinetail);
                        }
                    }

                    // A non-zero refund gets its own voucher, numbered after the charge voucher of
                    // the same row: if the charge took 8, the refund takes at least 9. The refund
                    // amount is credited to the account and debited to the refund account, which
                    // is the offset code.
                    if (Convert.ToDouble(dda1.Rows[I]["fldrefundamt"]) != 0)
                    {
                        dt_52.Clear();
                        lcSql = "select nvl(max(voucharsequenceno), 0) + 1 as fldvoucherno from JournalArchive" + loLdcommon.gcFirmnumber;
                        lcSql = lcSql + " where finyear = :tcfinyear and seriescode = :tcseriescode and seriestag = :tcseriestag";
                        OracleDataAdapter loRefundAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loRefundAdapter.SelectCommand.Parameters.Add("tcfinyear", OracleDbType.Varchar2).Value = loLdcommon.gcFinancialyear;
                        loRefundAdapter.SelectCommand.Parameters.Add("tcseriescode", OracleDbType.Varchar2).Value = tcSeriescode;
                        loRefundAdapter.SelectCommand.Parameters.Add("tcseriestag", OracleDbType.Varchar2).Value = tcSeriestag;
                        loLdcommon.moDataadapter = loRefundAdapter;
                        int liRefundRows = loLdcommon.moDataadapter.Fill(dt_52);
                        if (dt_52.Rows.Count == 0)
                        {
                            if (ObjFileWrite == null)
                            {
                            }
                            else ObjFileWrite.Close();
                            loLdcommon.gcErrormessage = "01:Voucher number not found.";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            ObjFileWrite?.Dispose();
                            ObjFileWrite = null;
                            dt_01?.Rows?.Clear();
                            dt_01?.Dispose();
                            dt_01 = null;
                            dt_52?.Rows?.Clear();
                            dt_52?.Dispose();
                            dt_52 = null;
                            return null;
                        }
                        lnLastVoucherno = Math.Max(Convert.ToInt32(dt_52.Rows[0]["fldvoucherno"]), lnLastVoucherno + 1);
                        string lcRefundVoucherno = lnLastVoucherno.ToString().Trim();
                        lcJvnumber = Ld.Constants.cstrVoucherTypeJV + tcSeriescode.PadRight(5, ' ') + lcRefundVoucherno.PadLeft(7, '0');
                        lcBranchcode = Convert.ToString(dda1.Rows[I]["branchcode"]);

                        lcLinehead = lcJvnumber + "," + tdJournaldate.ToString("MM/dd/yyyy") + "," + tcExchcode + "," + tnSpecialvallan.ToString() + "," + tcSpecialbooktypecode + "," + lcBranchcode + "," + tcSpecialjv + ",";

                        // The refund amount is written with its sign, without Math.Abs, while the
                        // sides stay fixed at C and D. The tail reuses this row's narration lines.
                        ObjFileWrite.WriteLine(lcLinehead + Convert.ToString(dda1.Rows[I]["fldglaccount"]) + "," + Convert.ToString(Convert.ToDouble(dda1.Rows[I]["fldrefundamt"])) + ",C," + lcLinetail);
                        ObjFileWrite.WriteLine(lcLinehead + Convert.ToString(dda1.Rows[I]["fldrefundglcode"]) + "," + Convert.ToString(Convert.ToDouble(dda1.Rows[I]["fldrefundamt"])) + ",D," + lcLinetail);
                    }
                }
                if (ObjFileWrite == null)
                {
                }
                else ObjFileWrite.Close();
                tcOutputfile = lcFileOutput;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                ObjFileWrite?.Dispose();
                ObjFileWrite = null;
                dt_01?.Rows?.Clear();
                dt_01?.Dispose();
                dt_01 = null;
                dt_52?.Rows?.Clear();
                dt_52?.Dispose();
                dt_52 = null;
                // gcErrormessage carries the success text plus the read-back row count, so 4 rows
                // append "4". ErrorHelper.HasError in the caller decides how that text is treated.
                loLdcommon.gcErrormessage = Ld.Messages.msgBackupSidePostExported + dda1.Rows.Count;
                // DefaultView.ToTable returns a new copy of dda1's rows in view order.
                return dda1.DefaultView.ToTable();
            }
            catch (Exception err)
            {
                string lcErrorrow = string.Empty;

                // lcErrorrow keeps the stack trace from six characters after its first backslash,
                // but only when the trace has text before "line". Otherwise it stays empty.
                if (Regex.IsMatch(err.StackTrace, @"([\s\S]*?)line"))
                {
                    if (Regex.Match(err.StackTrace, @"([\s\S]*?)line").Index > 0)
                    {
                        lcErrorrow = Convert.ToString(err.StackTrace.Substring(err.StackTrace.IndexOf("\\", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = Ld.Messages.msgValidation + err.Message + Environment.NewLine + Ld.Messages.msgMethodName
                  + System.Reflection.MethodBase.GetCurrentMethod().Name + Ld.Messages.msgGeneric + lcErrorrow;
                // The error log receives the method name, the stack trace, the composed message
                // and the last SQL text held in lcSql.
                loLdcommon.WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, err.StackTrace,
                               loLdcommon.gcErrormessage, "", "", lcSql);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tcOutputfile = null;
                return null;
            }
            finally
            {
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                // gcConn is disposed and set to null on every exit, including success. Any later
                // use of loLdcommon needs a new connection from Initconnection.
                loLdcommon.gcConn?.Dispose();
                loLdcommon.gcConn = null;
            }
        }
        #endregion
    }
}
