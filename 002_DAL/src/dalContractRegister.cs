/*
 * Forwards contract register, NBFC and SEBIMTF control sheet, demat reversal and provisional
 * auction requests to external calculation libraries, and also runs several bulk Oracle updates
 * and a payment voucher file export itself. The constructor builds one ldclasslibrary, VaCLass,
 * and connects it through DBConnection.Initconnection. Most public methods then log the run with
 * OptionHistory, call a library routine with VaCLass, turn VaCLass.gcErrormessage into an
 * exception, and pass VaCLass to DBConnection.Kill in a finally block, so an instance serves one
 * such call; SaveSebiMTFshortfall reconnects VaCLass partway through. UpdateSebimtfpayindet and
 * PayforREversalfinance instead work on a caller-supplied ldclasslibrary, signal failure by
 * returning null, and dispose that object's connection when they finish.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Model;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using riskdetails;
using Ldcommon;
namespace DAL
{
    public partial class dalContractRegister : DalDispose
    {
        /// <summary>
        /// The signed-in user given to the constructor. It is passed to Initconnection and to every
        /// dalLDClassLibrary created for history logging, and SaveContractCancel takes the firm
        /// number for its WHERE clause from it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Shared scratch text: several methods first store the option history description here,
        /// then overwrite it with VaCLass.gcErrormessage for the error check.
        /// UpdateSebimtfpayindet, SaveDematreversal, SaveProvauctiondr and SaveContractCancel
        /// declare a local of the same name that hides this field.
        /// </summary>
        private string lcErrormessage;

        /// <summary>
        /// Library context used by almost every method. The code here reads its gcConn,
        /// gcFirmnumber and gcErrormessage, and it is passed to each library routine. It is created
        /// once per instance, in the constructor.
        /// </summary>
        ldclasslibrary VaCLass = null;



        /// <summary>
        /// Creates VaCLass and connects it for the given user before any method runs. The methods
        /// depend on this, because they use VaCLass.gcConn or pass VaCLass on without connecting it
        /// themselves.
        /// </summary>
        public dalContractRegister(modUser vCurrUserObj)
        {
            VaCLass = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, VaCLass);
        }

        public System.Data.DataTable Contractregister(System.DateTime tdStartdate, System.DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            DataTable ldt;
            int lnFortyMarker = 0;
            int lnFortyAccountType = 0;
            string[] ltrSelected = tcOptiontyp.Split(new string[] { "@@@" }, StringSplitOptions.None);
            if (ltrSelected.Length > 1)
            {

                lnFortyMarker = Convert.ToInt32(ltrSelected[1]);
                lnFortyAccountType = Convert.ToInt32(ltrSelected[2]);
                tcOptiontyp = ltrSelected[0];
            }
            ldt = new DataTable();
            try
            {
                // Only the exact texts "ProcessContract" and "ContractCancellation" select a
                // routine. Any other option returns the empty table unless VaCLass already reports
                // an error.
                if (tcOptiontyp.Equals("ProcessContract"))
                {
                    // This description only goes to OptionHistory; the field is reused below for
                    // the real error text.
                    lcErrormessage = "P-R" + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Register", lcErrormessage, 1708, "Processed", "", "", 0, true, 1);
                    contractreg.Contractreginst leContractreg = new contractreg.Contractreginst();
                    // Both routines receive the dates with the time removed by .Date.
                    // tlInteroperability selects the Interop variant, while tlOntheflycalculation
                    // and the two parsed numbers pass through unchanged.
                    if (tlInteroperability)
                        ldt = leContractreg.ContractregisterInterop(VaCLass, tdStartdate.Date, tdEnddate.Date, lnFortyMarker, lnFortyAccountType, tlOntheflycalculation);
                    else
                        ldt = leContractreg.Contractregister(VaCLass, tdStartdate.Date, tdEnddate.Date, lnFortyMarker, lnFortyAccountType, tlOntheflycalculation);


                    // Disposes the library object on the success path only; if the routine throws,
                    // this is skipped, while the finally still releases VaCLass.
                    leContractreg.Dispose();
                    leContractreg = null;
                }
                else if (tcOptiontyp.Equals("ContractCancellation"))
                {
                    lcErrormessage = "CC-R" + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Register", lcErrormessage, 1732, "Processed", "", "", 0, true, 1);
                    contract.exchangecontract leContract = new contract.exchangecontract();
                    // The cancellation routine takes only VaCLass and the two dates, so the parsed
                    // marker, the account type and both flags have no effect on this branch.
                    ldt = leContract.Contractcancellation(VaCLass, tdStartdate.Date, tdEnddate.Date);


                    leContract.Dispose();
                    leContract = null;
                }

                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }
        }


        /// <summary>
        /// Reads SEBIMTF shortfall rows from the XML file tcMTFShortXmlFile and writes them to
        /// sebimtfpayindet for tdTransactiondate in two array-bound PL/SQL blocks. It works on the
        /// caller's loLdcommon rather than VaCLass and records no option history. Returns
        /// "OPERATION SUCCESSFULL" on success, or null with the reason in
        /// loLdcommon.gcErrormessage. In every case, the finally disposes loLdcommon.gcConn and
        /// sets it to null.
        /// </summary>
        public string UpdateSebimtfpayindet(System.DateTime tdTransactiondate, string tcMTFShortXmlFile, Ldcommon.ldclasslibrary loLdcommon)
        {
            string lcErrormessage = string.Empty;
            // The command is created before the connection state is checked, so loLdcommon.gcConn
            // must not be null on entry.
            var loComm = loLdcommon.gcConn.CreateCommand();

            OracleTransaction loTrns = null;
            int i = 0;
            System.Data.DataTable dtClientXmlData = new DataTable();
            try
            {
                // The guard clauses run in this order: an open connection, a 64-bit process when
                // the operating system is 64-bit, a non-empty file name, and an existing file.
                // Each failure sets gcErrormessage and returns null, and the last three also close
                // the connection first.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Not Present";
                    return null;
                }
                if (System.Environment.Is64BitOperatingSystem == true && System.Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please run the Application with x64 support";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (string.IsNullOrEmpty(tcMTFShortXmlFile))
                {
                    loLdcommon.gcErrormessage = " Sebi MTF File is Empty";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (File.Exists(tcMTFShortXmlFile) == false)
                {
                    loLdcommon.gcErrormessage = "File Not Found  '" + tcMTFShortXmlFile.Trim() + "'";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // ReadXml loads the file into a table whose columns must include every name read
                // in the loop below. A missing column makes the loop throw, and the catch then
                // returns null.
                var loReadMode = dtClientXmlData.ReadXml(tcMTFShortXmlFile);

                List<string> tcClient = new List<string>();
                List<string> tcBenAccountnumber = new List<string>();
                List<string> tcBenAgreementnumber = new List<string>();
                List<long> tnReverseRrSkqQTy = new List<long>();
                List<long> tnShortMtfQuantity = new List<long>();
                List<long> tnShortMtfFundAmount = new List<long>();
                List<double> tnMtfLedgerBalance = new List<double>();
                List<long> tnNShortpoaStockQuantity = new List<long>();
                List<double> tnMtfshortfallPoastock = new List<double>();
                List<double> tnshortmtfpoastock = new List<double>();
                List<double> tnAvblmtfpoastock = new List<double>();


                loTrns = loLdcommon.gcConn.BeginTransaction();

                loComm.Transaction = loTrns;
                i = 0;
                for (i = 0; i <= dtClientXmlData.Rows.Count - 1; i++)
                {
                    tcClient.Add(Convert.ToString(dtClientXmlData.Rows[i]["CCLIENTCODE"]).PadRight(10, ' '));
                    tcBenAccountnumber.Add(Convert.ToString(dtClientXmlData.Rows[i]["CDPBENEFINO"]).PadRight(10, ' '));
                    tcBenAgreementnumber.Add(Convert.ToString(dtClientXmlData.Rows[i]["CAGREEMENTNO"]).PadRight(4, ' '));
                    tnReverseRrSkqQTy.Add(Convert.ToInt64(dtClientXmlData.Rows[i]["NREVERSECOLLATERAL"]));
                    tnShortMtfQuantity.Add(Convert.ToInt64(dtClientXmlData.Rows[i]["NSHORTDEMATSTK"]));
                    tnShortMtfFundAmount.Add(Convert.ToInt64(dtClientXmlData.Rows[i]["NSHORTFALLAMT"]));
                    tnMtfLedgerBalance.Add(Convert.ToDouble(dtClientXmlData.Rows[i]["NSHORTLEDBALANCE"]));
                    tnNShortpoaStockQuantity.Add(Convert.ToInt64(dtClientXmlData.Rows[i]["NSHORTPOASTOCK"]));
                    tnMtfshortfallPoastock.Add(Convert.ToDouble(dtClientXmlData.Rows[i]["NMTFSHORTFALLPOASTOCK"]));
                    tnshortmtfpoastock.Add(Convert.ToDouble(dtClientXmlData.Rows[i]["NSHORTMTFPOASTOCK"]));
                    tnAvblmtfpoastock.Add(Convert.ToDouble(dtClientXmlData.Rows[i]["NAVBLMTFPOASTOCK"]));
                }

                loComm.BindByName = true;
                loComm.CommandType = System.Data.CommandType.Text;


                // An XML file with no rows skips both blocks and still returns the success text.
                if (tcClient.Count > 0)
                {
                    OracleParameter p1 = new OracleParameter("entryclient", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter p2 = new OracleParameter("masterdpam", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter p3 = new OracleParameter("waenrno", OracleDbType.Char, 10, ParameterDirection.Input);
                    OracleParameter p4 = new OracleParameter("openning", OracleDbType.NChar, ParameterDirection.Input);
                    OracleParameter p5 = new OracleParameter("openningdp", OracleDbType.NChar, ParameterDirection.Input);
                    OracleParameter p6 = new OracleParameter("qold", OracleDbType.NChar, ParameterDirection.Input);
                    OracleParameter p7 = new OracleParameter("qnew", OracleDbType.Double, ParameterDirection.Input);
                    OracleParameter p8 = new OracleParameter("locationnew", OracleDbType.NChar, ParameterDirection.Input);
                    OracleParameter p9 = new OracleParameter("fdatetime", OracleDbType.Double, ParameterDirection.Input);
                    OracleParameter p10 = new OracleParameter("edatetime", OracleDbType.Double, ParameterDirection.Input);
                    OracleParameter p11 = new OracleParameter("demattransdate", OracleDbType.Double, ParameterDirection.Input);

                    // The first block resets ldclosing, nclosing, nclosing_dp, nsort and
                    // ldclosing_dp to zero for each (client, DP beneficiary number, agreement
                    // number) in the file, for this firm and transaction date. The firm number and
                    // date are spliced into the text, while the three keys are array-bound. The
                    // block contains its own COMMIT, which runs on the server each time the block
                    // executes.
                    lcErrormessage = "Begin";
                    lcErrormessage = lcErrormessage + " Update sebimtfpayindet Set ldclosing = 0,  ";
                    lcErrormessage = lcErrormessage + " nclosing = 0,";
                    lcErrormessage = lcErrormessage + " nclosing_dp='0',";
                    lcErrormessage = lcErrormessage + " nsort = 0,";
                    lcErrormessage = lcErrormessage + " ldclosing_dp = 0 ";
                    lcErrormessage = lcErrormessage + " Where cfirmnumber='" + loLdcommon.gcFirmnumber + "' ";
                    lcErrormessage = lcErrormessage + " and dpmkttransdate = to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                    lcErrormessage = lcErrormessage + " and  cclientcode =:entryclient  ";
                    lcErrormessage = lcErrormessage + " and cdpbenefino = :masterdpam ";
                    lcErrormessage = lcErrormessage + " and Cagreementno =:waenrno  ";
                    lcErrormessage = lcErrormessage + "; Commit; end;";

                    loComm.CommandText = lcErrormessage;

                    // One execution per XML row. Only p1, p2 and p3 are added, the three
                    // parameters this block references. With BindByName set, the order in which
                    // they are added does not matter.
                    loComm.ArrayBindCount = Convert.ToInt32(tcClient.Count);
                    loComm.Parameters.Clear();


                    p1.Value = tcClient.ToArray();
                    p2.Value = tcBenAccountnumber.ToArray();
                    p3.Value = tcBenAgreementnumber.ToArray();
                    var p4bind = loComm.Parameters.Add(p3);
                    var p6bind = loComm.Parameters.Add(p1);
                    var p7bind = loComm.Parameters.Add(p2);
                    loComm.ExecuteNonQuery();

                    // The second block writes the file's values into the same key rows that were
                    // just reset. The bind names do not describe the data: qold carries
                    // NSHORTFALLAMT into fsebimtfundamt, qnew carries NSHORTLEDBALANCE into
                    // Ldclosing, locationnew carries NSHORTPOASTOCK into nbrokvariationper,
                    // fdatetime carries NMTFSHORTFALLPOASTOCK into nbrokaddvarper, edatetime
                    // carries NSHORTMTFPOASTOCK into fshtmtfpoastock, and demattransdate carries
                    // NAVBLMTFPOASTOCK into fshtmtfpoastock1.
                    lcErrormessage = "Begin";
                    lcErrormessage = lcErrormessage + " Update Sebimtfpayindet set ";
                    lcErrormessage = lcErrormessage + " fsebimtfundamt = :qold, ";
                    lcErrormessage = lcErrormessage + " Ldclosing = :qnew,";
                    lcErrormessage = lcErrormessage + " nbrokvariationper=:locationnew,";
                    lcErrormessage = lcErrormessage + " nbrokaddvarper = :fdatetime, ";
                    lcErrormessage = lcErrormessage + " fshtmtfpoastock = :edatetime,";
                    lcErrormessage = lcErrormessage + " fshtmtfpoastock1 = :demattransdate ";
                    lcErrormessage = lcErrormessage + " Where cfirmnumber='" + loLdcommon.gcFirmnumber + "' ";
                    lcErrormessage = lcErrormessage + " and dpmkttransdate = to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                    lcErrormessage = lcErrormessage + " and cclientcode=:entryclient ";
                    lcErrormessage = lcErrormessage + " and cdpbenefino = :masterdpam ";
                    lcErrormessage = lcErrormessage + " and Cagreementno =:waenrno ";
                    lcErrormessage = lcErrormessage + " ; Commit; end;";

                    loComm.CommandText = lcErrormessage;
                    loComm.ArrayBindCount = Convert.ToInt32(tcClient.Count);

                    // Clearing is needed because the first block's p1, p2 and p3 are still in the
                    // collection. The same objects are re-added below with freshly assigned
                    // arrays.
                    loComm.Parameters.Clear();



                    p1.Value = tcClient.ToArray();
                    p2.Value = tcBenAccountnumber.ToArray();
                    p3.Value = tcBenAgreementnumber.ToArray();
                    p4.Value = tnReverseRrSkqQTy.ToArray();
                    p5.Value = tnShortMtfQuantity.ToArray();
                    p6.Value = tnShortMtfFundAmount.ToArray();
                    p7.Value = tnMtfLedgerBalance.ToArray();
                    p8.Value = tnNShortpoaStockQuantity.ToArray();
                    p9.Value = tnMtfshortfallPoastock.ToArray();
                    p10.Value = tnshortmtfpoastock.ToArray();
                    p11.Value = tnAvblmtfpoastock.ToArray();



                    var p2bind = loComm.Parameters.Add(p3);
                    loComm.Parameters.Add(p1);
                    var p3bind = loComm.Parameters.Add(p2);
                    OracleParameter p5bind = loComm.Parameters.Add(p4);
                    OracleParameter p6bind1 = loComm.Parameters.Add(p5);
                    OracleParameter p7bind1 = loComm.Parameters.Add(p6);
                    OracleParameter p8bind1 = loComm.Parameters.Add(p7);
                    loComm.Parameters.Add(p8);
                    OracleParameter p10bind = loComm.Parameters.Add(p9);
                    loComm.Parameters.Add(p10);
                    OracleParameter p11bind = loComm.Parameters.Add(p11);
                    int i1 = Convert.ToInt32(loComm.ExecuteNonQuery());

                    // Commits the transaction begun before the row loop, then disposes all eleven
                    // parameter objects.
                    loTrns.Commit();

                    p3?.Dispose(); p1?.Dispose(); p2?.Dispose(); p4?.Dispose(); p5?.Dispose(); p6?.Dispose();
                    p7?.Dispose(); p8?.Dispose(); p9?.Dispose(); p10?.Dispose(); p11?.Dispose();
                    p3 = null; p1 = null; p2 = null; p4 = null; p5 = null; p6 = null;
                    p7 = null; p8 = null; p9 = null; p10 = null; p11 = null;
                }
                // Releases the transaction, the command and the lists on the success path. loTrns
                // is disposed even when the file had no rows and nothing ran under it.
                loTrns?.Dispose();
                loTrns = null;
                loComm?.Parameters?.Clear(); loComm?.Dispose(); loComm = null;
                tcClient?.Clear();
                tcBenAccountnumber?.Clear();
                tcBenAgreementnumber?.Clear();
                tnReverseRrSkqQTy?.Clear();
                tnShortMtfQuantity?.Clear();
                tnShortMtfFundAmount?.Clear();
                tnMtfLedgerBalance?.Clear();
                tnNShortpoaStockQuantity?.Clear();
                tnMtfshortfallPoastock?.Clear();
                tnshortmtfpoastock?.Clear();
                tnAvblmtfpoastock?.Clear();
                return "OPERATION SUCCESSFULL";
            }
            catch (Exception lo)
            {
                // Rolls back if the transaction was started, then builds the error text with the
                // method name and a line number read from the stack trace. The line number is the
                // text after the first ":line " marker, or 0 when the trace has no line
                // information. The text goes to gcErrormessage and WriteToErrorLog, the connection
                // is closed, and null is returned.
                int lineNumber = 0;
                if ((loTrns == null))
                {
                }
                else
                {
                    loTrns.Rollback();
                }


                if (Regex.IsMatch(lo.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(lo.StackTrace, @":line \d+").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(lo.StackTrace.Substring(lo.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + lo.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + " @ line number: " + lineNumber;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lo.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
            finally
            {
                // Disposes the adapter and connection held by loLdcommon on every path, so after
                // this method loLdcommon.gcConn is null even on success.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn?.Dispose();
                loLdcommon.gcConn = null;
            }
        }

        /// <summary>
        /// Records the request in the option history and then always throws with a fixed message,
        /// so it never returns a table. The finally still releases VaCLass and disposes the brokqry
        /// object.
        /// </summary>
        public System.Data.DataTable getbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, System.DateTime tdStartdate, System.DateTime tdEnddate, System.DateTime tdPrevstartdate, System.DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter)
        {
            DataTable loDt = new DataTable();
            brokerage.brokqry brok = new brokerage.brokqry();

            string ltTime;
            try
            {
                ltTime = "From : " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + "and Prev Period : " + tdPrevstartdate.ToString("dd/MM/yyyy") + " To " + tdPrevenddate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Brokerage Data compare", ltTime, 1931, "Processed", "", "", 0, true, 1);
                throw new Exception("The old logic code has been implemented");
            }
            finally
            {
                DBConnection.Kill(VaCLass);
                brok.Dispose(); brok = null;
            }
        }
        /// <summary>
        /// Passes DateTime.Now as the fourth argument of Nbfc.Nbfcctrl, between tcFirmFilter and
        /// tcPoaFirmnumber, so the caller cannot supply that date. The history text joins the
        /// finance, market and POA dates, each with a short prefix.
        /// </summary>
        public System.Data.DataTable Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, System.DateTime tdPoadate, System.DateTime tdFinancedate, System.DateTime tdMarketdate, int tnTransfermodeclearance)
        {
            DataTable loDt = new DataTable();
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
            try
            {
                lcErrormessage = "F-R" + tdFinancedate.ToString("dd/MM/yyyy") + " M-R" + tdMarketdate.ToString("dd/MM/yyyy") + " P-R" + tdPoadate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 1780, "Processed", "", "", 0, true, 1);
                loDt = loNbfc.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, DateTime.Now, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, VaCLass, tnTransfermodeclearance);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loDt;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
                loNbfc.Dispose(); loNbfc = null;
            }
        }

        /// <summary>
        /// Runs the control sheet through Nbfc.Sebimtfctrl with VaCLass placed after tdMarketdate.
        /// When tnNewcircular is 1, it also runs the breakup on the same Nbfc object and VaCLass
        /// and returns it through dtBrk. dtBrk is set to an empty table first, so it stays empty
        /// whenever tnNewcircular is not 1.
        /// </summary>
        public System.Data.DataTable Sebimtfctrl(int tnClearbalance, System.DateTime tdVardate, System.DateTime dtTodaydate, System.DateTime tdFinancedate, System.DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, double tnRiskpercentage, int tnTransfermodeclearance, double tnRetainionper, int tnRetentiononvar, int tnFundedstockatcost, int tnIncludePoastock, int tnIgnoreELM, int tnAngleSelection, int tnPledgeenabled, int tnExcludestockforshortage, int tnMtfvalfactor, int tnCollatscripvalfactor, double tnAdditionalpercentage, int tnUseAgreementnumber, int tnDeductMargin, int tnUseFinancedebit, int tnUseMarginaccount, int tnFundedstkglval, int tnVaratlower, int tnIgnoreMTM, int tnMaximumMasterLimit, int tnClearMtfcash, int tnNewcircular, int tnGrossPayin, int tnPaymenttransfer, string tcCashbankcode, int tnUseCommonSequence, out System.Data.DataTable dtBrk, int  tnMultiexchange)
        {
            DataTable loDt = new DataTable();
            dtBrk = new DataTable();
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();

            try
            {
                lcErrormessage = "F-R" + tdFinancedate.ToString("dd/MM/yyyy") + " V-R" + tdVardate.ToString("dd/MM/yyyy") + " M-R" + tdMarketdate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 2656, "Processed", "", "", 0, true, 1);


                loDt = loNbfc.Sebimtfctrl(tnClearbalance, tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, VaCLass, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor, tnRiskpercentage, tnTransfermodeclearance, tnRetainionper, tnRetentiononvar, tnFundedstockatcost, tnIncludePoastock, tnIgnoreELM, tnAngleSelection, tnPledgeenabled, tnExcludestockforshortage, tnMtfvalfactor, tnCollatscripvalfactor, tnAdditionalpercentage, tnUseAgreementnumber, tnDeductMargin, tnUseFinancedebit, tnUseMarginaccount, tnFundedstkglval, tnVaratlower, tnIgnoreMTM, tnMaximumMasterLimit, tnClearMtfcash, tnNewcircular, tnPaymenttransfer, tnGrossPayin, tcCashbankcode, tnUseCommonSequence,tnMultiexchange);



                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // An error from the first call has already been thrown before this point, so the
                // breakup runs only after a clean control sheet. It must also run before the
                // finally passes VaCLass to Kill, since both calls use it.
                if (tnNewcircular == 1)
                {
                    dtBrk = loNbfc.Sebimtfctrlbreakup(tnClearbalance, tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, VaCLass, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor, tnFundedstockatcost, tnIncludePoastock, tnIgnoreELM, tnPledgeenabled, tnMtfvalfactor, tnCollatscripvalfactor, tnAdditionalpercentage, tnUseAgreementnumber, tnFundedstkglval, tnVaratlower, tnIgnoreMTM, tnMaximumMasterLimit, tnNewcircular, tnGrossPayin, tnMultiexchange);
                    lcErrormessage = VaCLass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                        throw new Exception(lcErrormessage);
                }

                return loDt;
            }
            finally
            {
                DBConnection.Kill(VaCLass);
                loNbfc.Dispose();loNbfc = null;
            }
        }

        /// <summary>
        /// Passes VaCLass first, followed by the other arguments in signature order, to
        /// Sebimtfdetails.SebimtfRealizedprofitloss. The history text holds the finance and
        /// valuation dates.
        /// </summary>
        public System.Data.DataTable Sebimtfrealizedprofitloss(int tnSebimtfProductcode, string tcProductType, System.DateTime tdFinancedate, System.DateTime tdVardate, int tnAngleSelection, bool tlMarketrate, int tnTransfertomarginaccount)
        {
            DataTable ldt;
            sebimtf.Sebimtfdetails loSebimtfdetails = new sebimtf.Sebimtfdetails();
            try
            {
                lcErrormessage = "F-R" + tdFinancedate.ToString("dd/MM/yyyy") + " V-R" + tdVardate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 3051, "Processed", "", "", 0, true, 1);

                ldt = loSebimtfdetails.SebimtfRealizedprofitloss(VaCLass, tnSebimtfProductcode, tcProductType, tdFinancedate, tdVardate, tnAngleSelection, tlMarketrate, tnTransfertomarginaccount);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt;
            }

            finally
            {

                DBConnection.Kill(VaCLass);
                loSebimtfdetails.Dispose();loSebimtfdetails = null;
            }
        }

        /// <summary>
        /// Calls Nbfc.Malphodo and returns its table even when VaCLass reports an error, as long as
        /// that error text begins with "Records found in ageing screen "; the text is then left in
        /// the lcErrormessage field instead of being thrown. gcErrormessage must not be null here,
        /// because StartsWith is called on it before HasError. The return comes after the finally,
        /// so the Nbfc object is disposed and VaCLass released first.
        /// </summary>
        public System.Data.DataTable SEBIMTF_Malphodo(System.DateTime tdTransactionDate, System.DateTime tdMarketdate, string tcFileName)
        {
            DataTable ldt = new DataTable();
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
            try
            {
                lcErrormessage = "F-R" + tdTransactionDate.ToString("dd/MM/yyyy") + " M-R" + tdMarketdate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 2656, "Processed", "", "", 0, true, 1);
                ldt = loNbfc.Malphodo(tdTransactionDate, VaCLass, tdMarketdate, tcFileName);
                lcErrormessage = VaCLass.gcErrormessage;
                if (!lcErrormessage.StartsWith("Records found in ageing screen ") && ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {
                loNbfc.Dispose(); loNbfc = null;
                DBConnection.Kill(VaCLass);
            }

            return ldt;
        }

        /// <summary>
        /// Logs an empty description, then passes tcFileName and tcFilePath with VaCLass to
        /// Nbfc.Malphodoexport and returns its table.
        /// </summary>
        public System.Data.DataTable SEBIMTF_MalphodoExport(string tcFileName, string tcFilePath)
        {
            DataTable ldt = new DataTable();
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
            try
            {
                lcErrormessage = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 2656, "Processed", "", "", 0, true, 1);
                ldt = loNbfc.Malphodoexport(VaCLass, tcFileName, tcFilePath);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {

                loNbfc.Dispose(); loNbfc = null;
                DBConnection.Kill(VaCLass);
            }

            return ldt;
        }

        /// <summary>
        /// Chooses the journal routine from lcOption: "realized", "Squareoff" and "PAYOUT" each
        /// select their own routine, and any other value, including null, selects the
        /// reversal-finance journal. The comparisons are exact and case-sensitive, so "Realized"
        /// falls through to the reversal branch. No option history is recorded.
        /// </summary>
        public DataTable getJvdetaforreversalfin(string tcXmlfile, string tcFilepath, System.DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile, int tnUseMarginaccount, string lcOption,int tnNewcircular, System.DateTime tdTplus1date,int tnGrossPayin,string tcPayformulaxmlfile,string tcPaytrfxmlfile,string tcBankvouchxmlfile,string tcCashbankcode,int tnCqddno,int tnTransfertomarginaccount,int tnMtfmovementonly)
        {
            DataTable ldt = new DataTable();
            // tcOutputfile starts empty for two reasons: the library routines take it by ref,
            // which needs an assigned value, and the PAYOUT branch may leave it unchanged.
            tcOutputfile = string.Empty;
            // A second ldclasslibrary, separate from VaCLass, is passed to the non-PAYOUT routines
            // and disposed in the finally.
            Ldcommon.ldclasslibrary loLdmasterClass = new Ldcommon.ldclasslibrary();
            sebimtf.Sebimtfdetails loSebimtf = new sebimtf.Sebimtfdetails();
            try
            {
                if (lcOption == "realized")
                {
                    ldt = loSebimtf.jvforRealizedprofitloss(VaCLass, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, string.Empty, loLdmasterClass,tnTransfertomarginaccount);
                }
                else if (lcOption == "Squareoff")
                {
                    ldt = loSebimtf.SebimtfSquareoffjv(VaCLass, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, string.Empty, loLdmasterClass,tnMtfmovementonly);
                }
                else if (lcOption == "PAYOUT")
                {
                    int lnUseMarginaccount = tnUseMarginaccount;
                    int lnNewcircular = tnNewcircular;
                    int lnGrossPayin = tnGrossPayin;
                    DateTime ldtransdate = tdTransactiondate;
                    DataSet ldsPayform = new DataSet();
                    // Calls the library's PayforReversalfinance, not this class's
                    // PayforREversalfinance. It passes the download path from bllBase and only the
                    // file name part of tcXmlfile, so tcFilepath is not used here. ldt stays the
                    // empty table, and the output file name is read from the first cell of the
                    // first table.
                    ldsPayform = loSebimtf.PayforReversalfinance(tcExchcode, ldtransdate.Date, tdTplus1date.Date, VaCLass, bllBase.getDownloadPath(), Path.GetFileName(tcXmlfile), tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tnCqddno, lnGrossPayin, tnSebimtfproduct);
                    // A null DataSet leaves tcOutputfile empty.
                    if ((ldsPayform != null) && ldsPayform.Tables[0] != null)
                        tcOutputfile = Convert.ToString(ldsPayform.Tables[0].Rows[0][0]);
                }
                else
                {
                    // The reversal routine receives more flags than the other branches:
                    // tnUseMarginaccount, a fixed true, tnNewcircular, tdTplus1date and
                    // tnGrossPayin.
                    ldt = loSebimtf.jvforreversalfinance(VaCLass, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, ref tcOutputfile, string.Empty, loLdmasterClass, tnUseMarginaccount, true,tnNewcircular,tdTplus1date,tnGrossPayin);
                }

                
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt;
            }
            finally
            {

                loLdmasterClass.Dispose(); loLdmasterClass = null;
                loSebimtf.Dispose(); loSebimtf = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Runs only the breakup step that Sebimtfctrl also runs when tnNewcircular is 1, with the
        /// same argument order and an empty history description.
        /// </summary>
        public System.Data.DataTable Sebimtfctrlbreakup(int tnClearbalance, System.DateTime tdVardate, System.DateTime dtTodaydate, System.DateTime tdFinancedate, System.DateTime tdMarketdate, int tnSebimtfProductcode, int tnClearstocks, double tnManualvalfactor, int tnFundedstockatcost, int tnIncludePoastock, int tnIgnoreELM, int tnPledgeenabled, int tnMtfvalfactor, int tnCollatscripvalfactor, double tnAdditionalpercentage, int tnUseAgreementnumber, int tnFundedstkglval, int tnVaratlower, int tnIgnoreMTM, int tnMaximumMasterLimit, int tnNewCircular, int tnGrossPayin,int tnMultiexchange)
        {
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
            DataTable loDt = new DataTable();
            try
            {
                lcErrormessage = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 2656, "Processed", "", "", 0, true, 1);

                loDt = loNbfc.Sebimtfctrlbreakup(tnClearbalance, tdVardate, dtTodaydate, tdFinancedate, tdMarketdate, VaCLass, tnSebimtfProductcode, tnClearstocks, tnManualvalfactor, tnFundedstockatcost, tnIncludePoastock, tnIgnoreELM, tnPledgeenabled, tnMtfvalfactor, tnCollatscripvalfactor, tnAdditionalpercentage, tnUseAgreementnumber, tnFundedstkglval, tnVaratlower, tnIgnoreMTM, tnMaximumMasterLimit, tnNewCircular, tnGrossPayin, tnMultiexchange);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loDt;
            }
            finally
            {
                loNbfc.Dispose(); loNbfc = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Forwards the two dates and tnLeastmethod to Nbfc.Sebimtfmalphodo, with VaCLass in third
        /// place. Unlike SEBIMTF_Malphodo, any error in gcErrormessage is thrown.
        /// </summary>
        public System.Data.DataTable Sebimtfmalphodo(System.DateTime tdTodaydate, System.DateTime tdMarketdate, int tnLeastmethod)
        {
            DataTable loDt = new DataTable();
            Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
            try
            {
                lcErrormessage = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", lcErrormessage, 2656, "Processed", "", "", 0, true, 1);
                loDt = loNbfc.Sebimtfmalphodo(tdTodaydate, tdMarketdate, VaCLass, tnLeastmethod);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loDt;
            }
            finally
            {
                loNbfc.Dispose(); loNbfc = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Opens a transaction on VaCLass.gcConn and commits it before returning, so each call is
        /// committed on its own. The five lists are bound as parallel arrays, so each must hold
        /// SpcCodelist.Count elements. SaveSebiMTFshortfall calls this once per batch of up to
        /// 100000 entries, and the firm-and-date-wide statements below run again on every call.
        /// </summary>
        private void TstReversecollatupdation(DateTime pdTransactiondate, List<string> SpcCodelist, List<double> ReverseQty, List<int> NReverseCollateral, List<double> ShortMtfQty, List<double> ShortMtfFundAmt)
        {
            OracleTransaction lo_Websms_Tran;
            lo_Websms_Tran = VaCLass.gcConn.BeginTransaction();
            OracleCommand loComm1 = VaCLass.gcConn.CreateCommand();
            //transaction is part of the command object
            loComm1.Transaction = lo_Websms_Tran;
            

            loComm1.BindByName = true;
            loComm1.CommandType = System.Data.CommandType.Text;

            OracleParameter p1 = new OracleParameter("entryclient", OracleDbType.Char, 10, ParameterDirection.Input);
            OracleParameter p2 = new OracleParameter("masterdpam", OracleDbType.Double, ParameterDirection.Input);
            OracleParameter p3 = new OracleParameter("waenrno", OracleDbType.NChar, ParameterDirection.Input);
            OracleParameter p4 = new OracleParameter("openning", OracleDbType.Double, ParameterDirection.Input);
            OracleParameter p5 = new OracleParameter("openningdp", OracleDbType.Double, ParameterDirection.Input);
            


            string lcsqlstr = string.Empty;
            lcsqlstr = "Begin";
            // Order matters: the first update copies nreversecollateral into nshortdematstk, the
            // second zeroes nreversecollateral, and only then are the per-client values written.
            // The two firm-and-date-wide updates run once, before the array-bound block is
            // executed for each bound element.
            lcsqlstr = lcsqlstr + " Update sebimtfpayindet Set nshortdematstk = nreversecollateral where cfirmnumber='" + VaCLass.gcFirmnumber + "' and dpmkttransdate = to_date('" + pdTransactiondate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy') ; ";
            lcsqlstr = lcsqlstr + "Update sebimtfpayindet Set nreversecollateral = 0 where cfirmnumber='" + VaCLass.gcFirmnumber + "' and dpmkttransdate = to_date('" + pdTransactiondate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy') ; ";
            lcsqlstr = lcsqlstr + " end;";
            loComm1.CommandText = lcsqlstr;
            loComm1.ExecuteNonQuery();

            lcsqlstr = "Begin";
            lcsqlstr = lcsqlstr + " Update Sebimtfpayindet set nreversecollateral = :openning, ";
            lcsqlstr = lcsqlstr + " nshortdematstk = :qold,  ";
            lcsqlstr = lcsqlstr + " fsebimtfundamt = :openningdp ";
            lcsqlstr = lcsqlstr + " Where cfirmnumber='" + VaCLass.gcFirmnumber + "' ";
            lcsqlstr = lcsqlstr + " and dpmkttransdate = to_date('" + pdTransactiondate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
            lcsqlstr = lcsqlstr + " and  cclientcode =:entryclient ";
            lcsqlstr = lcsqlstr + " and cdpbenefino = :masterdpam ";
            lcsqlstr = lcsqlstr + " and Cagreementno =:waenrno ";
            lcsqlstr = lcsqlstr + "; Commit; end;";


            loComm1.CommandText = lcsqlstr;
            // ArrayBindCount comes from SpcCodelist, so the array-bound block runs once per client
            // entry in this batch.
            loComm1.ArrayBindCount = Convert.ToInt32(SpcCodelist.Count);

            p1.Value = SpcCodelist.ToArray();
            p2.Value = ReverseQty.ToArray();
            p3.Value = NReverseCollateral.ToArray();
            p4.Value = ShortMtfQty.ToArray();
            p5.Value = ShortMtfFundAmt.ToArray();

            OracleParameter p2bind = loComm1.Parameters.Add(p1);
            OracleParameter p3bind = loComm1.Parameters.Add(p2);
            OracleParameter p4bind = loComm1.Parameters.Add(p3);
            OracleParameter p5bind = loComm1.Parameters.Add(p4);
            OracleParameter p6bind = loComm1.Parameters.Add(p5);


            loComm1.ExecuteNonQuery();
            lo_Websms_Tran.Commit();
            loComm1.Dispose();
            loComm1 = null;
        }
        /// <summary>
        /// Sets fshtmtfpoastock for each client code in its own committed transaction on
        /// VaCLass.gcConn. Rows are matched by firm, date and client code alone, so every row of a
        /// client for that date receives the same value. nPoaStockQty needs exactly one value per
        /// client code.
        /// </summary>
        private void MtfPoaStockupdation(DateTime pdTransactiondate, List<string> ccliCodelist, List<double> nPoaStockQty)
        {
            OracleTransaction lo_Websms_Tran;
            lo_Websms_Tran = VaCLass.gcConn.BeginTransaction();
            OracleCommand loComm1 = VaCLass.gcConn.CreateCommand();
            //transaction is part of the command object
            loComm1.Transaction = lo_Websms_Tran;

            loComm1.BindByName = true;
            loComm1.CommandType = System.Data.CommandType.Text;

            OracleParameter p1 = new OracleParameter("entryclient", OracleDbType.Char, 10, ParameterDirection.Input);
            OracleParameter p2 = new OracleParameter("openning", OracleDbType.Double, ParameterDirection.Input);

            string lcsqlstr = string.Empty;
            lcsqlstr = "Begin";
            lcsqlstr = lcsqlstr + " Update Sebimtfpayindet set fshtmtfpoastock = :openning";
            lcsqlstr = lcsqlstr + " Where cfirmnumber='" + VaCLass.gcFirmnumber + "' ";
            lcsqlstr = lcsqlstr + " and dpmkttransdate = to_date('" + pdTransactiondate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
            lcsqlstr = lcsqlstr + " and  cclientcode =:entryclient ";
            lcsqlstr = lcsqlstr + "; Commit; end;";

            // Parameters.Clear does not reset ArrayBindCount; the two parameters added afterward
            // are bound with this count.
            loComm1.ArrayBindCount = ccliCodelist.Count;
            loComm1.Parameters.Clear();
            loComm1.CommandText = lcsqlstr;

            p1.Value = ccliCodelist.ToArray();
            p2.Value = nPoaStockQty.ToArray();

            OracleParameter p2bind = loComm1.Parameters.Add(p1);
            OracleParameter p3bind = loComm1.Parameters.Add(p2);


            loComm1.ExecuteNonQuery();
            lo_Websms_Tran.Commit();
            loComm1.Dispose();
            loComm1 = null;
        }
        /// <summary>
        /// Writes the reverse collateral, short demat stock, ledger balance, shortfall amount and
        /// POA stock shortfall of each client in mList to sebimtfpayindet for tdTrandate, in
        /// batches of up to 100000 entries through the two private helpers. When tnNewcircular is 1
        /// and tnGrossPayin is 0, the library's UpdateSebimtfpayindet first processes the file
        /// derived from tcXmlFilename. Returns "Operation Successfull" or throws.
        /// </summary>
        public string SaveSebiMTFshortfall(List<ModNBFCControlSheetSC> mList, DateTime tdTrandate, int tnNewcircular, string tcXmlFilename,int tnGrossPayin,int tnMultiexchange)
        {
            
            if(tnNewcircular == 1 && tnGrossPayin == 0)
            {
                Nbfccontrolsheet.Nbfc loNbfc = new Nbfccontrolsheet.Nbfc();
                // The file name loses ".Xml" or ".xml" and gains ".DBF", placed under the download
                // path. Example: "short.xml" becomes the download path plus "short.DBF", while
                // "short.XML" keeps its ending and becomes "short.XML.DBF". Replace removes every
                // occurrence, not only the trailing one.
                string lcDownloadPath = bllBase.getDownloadPath() + tcXmlFilename.Replace(".Xml", "").Replace(".xml", "") + ".DBF";
                string lcUpdatequrey = loNbfc.UpdateSebimtfpayindet(tdTrandate, lcDownloadPath, VaCLass, tnMultiexchange);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                // Reconnects VaCLass for the batch updates below, which use VaCLass.gcConn
                // directly. An error from the library step is thrown before this point and outside
                // the try block, so that path does not reach the finally.
                DBConnection.Initconnection(CurrUserObj, VaCLass);
            }

            // This variable is never assigned a transaction in this method, because each helper
            // opens and commits its own. The Rollback in the catch therefore does nothing, and
            // batches committed before a failure remain.
            OracleTransaction lo_Websms_Tran = null;

            DateTime loTrandate = tdTrandate;
            string lcErrors = string.Empty;

            List<string> ccliCodelist = new List<string>();
            List<double> nPoaStockQty = new List<double>();

            List<string> SpcCodelist = new List<string>();
            List<double> ReverseQty = new List<double>();
            List<int> NReverseCollateral = new List<int>();
            List<double> ShortMtfQty = new List<double>();
            List<double> ShortMtfFundAmt = new List<double>();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("NBFC Control Results", "Date " + tdTrandate.ToString("dd/MM/yyyy"), 2656, "Processed", "", "", 0, true, 1);


                // Chooses at most one shortfall entry per client, and the first match wins. A
                // positive nReversecollateral gives marker 1 with quantity nReversecollateral;
                // otherwise a positive NSHORTDEMATSTK gives marker 0 with that quantity; otherwise
                // a non-zero NSHORTLEDBALANCE gives marker 0 with quantity NSHORTDEMATSTK.
                // Example: reverse collateral 0, demat shortage 0 and ledger balance -250 add an
                // entry with quantity 0 and ledger value -250. Every entry also carries
                // NSHORTLEDBALANCE and NSHORTFALLAMT.
                foreach (ModNBFCControlSheetSC Mlist in mList)
                {



                    if ((Mlist.nReversecollateral > 0))
                    {
                        NReverseCollateral.Add(1);
                        SpcCodelist.Add(Mlist.CCLIENTCODE);
                        ReverseQty.Add(Mlist.nReversecollateral);
                        ShortMtfQty.Add(Mlist.NSHORTLEDBALANCE);
                        ShortMtfFundAmt.Add(Mlist.NSHORTFALLAMT);
                    }
                    else if (Mlist.NSHORTDEMATSTK > 0)
                    {
                        NReverseCollateral.Add(0);
                        SpcCodelist.Add(Mlist.CCLIENTCODE);
                        ReverseQty.Add(Mlist.NSHORTDEMATSTK);
                        ShortMtfQty.Add(Mlist.NSHORTLEDBALANCE);
                        ShortMtfFundAmt.Add(Mlist.NSHORTFALLAMT);
                    }
                    else if(Mlist.NSHORTLEDBALANCE != 0)
                    {
                        NReverseCollateral.Add(0);
                        SpcCodelist.Add(Mlist.CCLIENTCODE);
                        ReverseQty.Add(Mlist.NSHORTDEMATSTK);
                        ShortMtfQty.Add(Mlist.NSHORTLEDBALANCE);
                        ShortMtfFundAmt.Add(Mlist.NSHORTFALLAMT);
                    }

                    // The POA list is filled independently of the choice above, so a client can
                    // appear in both lists.
                    if (Mlist.NSHORTPOASTOCK > 0)
                    {
                        ccliCodelist.Add(Mlist.CCLIENTCODE);
                        nPoaStockQty.Add(Mlist.NSHORTPOASTOCK);

                    }

                    // Flushes a batch as soon as it holds exactly 100000 entries, then clears the
                    // lists. Because the check runs after every item, neither helper ever receives
                    // more than 100000 array elements.
                    if ((SpcCodelist.Count == 100000))
                    {
                        TstReversecollatupdation(loTrandate, SpcCodelist, ReverseQty, NReverseCollateral, ShortMtfQty, ShortMtfFundAmt);
                        SpcCodelist.Clear();
                        ReverseQty.Clear();
                        NReverseCollateral.Clear();
                        ShortMtfQty.Clear();
                        ShortMtfFundAmt.Clear();
                    }

                    if ((ccliCodelist.Count == 100000))
                    {
                        MtfPoaStockupdation(loTrandate, ccliCodelist, nPoaStockQty);
                        ccliCodelist.Clear();
                        nPoaStockQty.Clear();
                     
                    }
                }

                // Writes whatever remains after the loop. An empty mList calls neither helper and
                // still returns the success text.
                if (SpcCodelist.Count > 0)
                {
                    TstReversecollatupdation(loTrandate, SpcCodelist, ReverseQty, NReverseCollateral, ShortMtfQty, ShortMtfFundAmt);
                    SpcCodelist.Clear();
                    ReverseQty.Clear();
                    NReverseCollateral.Clear();
                    ShortMtfQty.Clear();
                    ShortMtfFundAmt.Clear();
                }



                if (ccliCodelist.Count > 0)
                {
                    MtfPoaStockupdation(loTrandate, ccliCodelist, nPoaStockQty);
                    ccliCodelist.Clear();
                    nPoaStockQty.Clear();
                
                }

                // Closes the connection on success, before the finally passes VaCLass to Kill.
                if ((VaCLass.gcConn.State == ConnectionState.Open))
                {
                    VaCLass.gcConn.Close();
                }

                lo_Websms_Tran = null;
                lcErrors = "Operation Successfull";
            }
            catch (Exception lo)
            {
                lo_Websms_Tran?.Rollback();
                lcErrors = "Error : " + lo.Message;
                // ORA-08177 is Oracle's cannot-serialize-access error; it is replaced by a fixed
                // message that asks the user to refresh. Every other error is rethrown with its
                // message only.
                if (lo.Message.StartsWith("ORA-08177:"))
                {
                    throw new Exception("Some other transction The repetable lock the Client  at the time. Please Refresh if successfull then we are doing other wise Contact Support Team");
                }
                else
                {
                    throw new Exception(lo.Message);
                }
            }
            finally
            {
                DBConnection.Kill(VaCLass);
            }


            return lcErrors;

        }
        /// <summary>
        /// Logs the three dates and forwards the angle selection, session id, main and sub strings,
        /// filters and internal code to Shortdelivery.Dematreversal. The three dates appear only in
        /// the history text.
        /// </summary>
        public System.Data.DataTable Dematreversal(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcInternalfilter, string tcDematsettlementfilter, string tcInternalcode, System.DateTime tdSettleTrDate, System.DateTime tdDematTrDate, System.DateTime tdPurcTrDate)
        {
            DataTable loDt = new DataTable();
            Shortage.Shortdelivery loShorttage = new Shortage.Shortdelivery();
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "PR From " + tdSettleTrDate.ToString("dd/MM/yyyy") + " Demat Settlement From " + tdDematTrDate.ToString("dd/MM/yyyy") + " PR" + tdPurcTrDate.ToString("dd/MM/yyyy"), 1272, "Processed", "", "", 0, true, 1);
                // A new AldeRia library object is created for each call, and an empty string is
                // passed in the third position.
                loDt = loShorttage.Dematreversal(tnAngleselection, tnDatasessionid, string.Empty, tcMainstring, tcSubstring, tcInternalfilter, tcDematsettlementfilter, VaCLass, new Ldcommon.ldclasslibrary(), tcInternalcode);
                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return loDt;
            }
            finally
            {
                loShorttage.Dispose(); loShorttage = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Returns the text produced by Shortdelivery.SaveDematreversal, which is held in a local
        /// that hides the lcErrormessage field. The field, reached through this, receives
        /// VaCLass.gcErrormessage for the error check, so an error there is thrown instead of the
        /// library's text being returned.
        /// </summary>
        public string SaveDematreversal(string tcXmlFilename, System.DateTime tdTransactiondate, string tcInternalcode, string tcRevExchange, string tcReverseBooktype, string tnRevSettlement)
        {
            string lcErrormessage = string.Empty;
            Shortage.Shortdelivery loShorttage = new Shortage.Shortdelivery();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "Transaction date " + tdTransactiondate.ToString("dd/MM/yyyy") + "  Rev Exch " + tcRevExchange + " Rev Book" + tcReverseBooktype + " Rev Sett" + tnRevSettlement, 1272, "", "", "", 0, true, 1);
                lcErrormessage = loShorttage.SaveDematreversal(VaCLass, tcXmlFilename, tdTransactiondate, tcInternalcode, new Ldcommon.ldclasslibrary(), tcRevExchange, tcReverseBooktype, tnRevSettlement);
                this.lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(this.lcErrormessage);
                }

                return lcErrormessage;
            }
            finally
            {
                loShorttage.Dispose(); loShorttage = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// tcOption "Auction DR" runs Provisionalcloseoutdr with the exchange, book type,
        /// settlement and second book type arguments. Any other value runs Provisionalauctiondr
        /// with the settlement filters and the transaction date. Each branch logs under a different
        /// option number, and parameters used by only one branch are ignored by the other; in the
        /// "Auction DR" branch, tdTransactiondate appears only in the history text.
        /// </summary>
        public System.Data.DataTable Provisionalauctiondr(int tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, double tnMarkuppercentage, System.DateTime tdTransactiondate, int tnApplystdrate, int tnInternalshortage, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOption, string tcSecondbooktypecode, int tnNextsettlement)
        {
            DataTable ldt = new DataTable();
            Shortage.Shortdelivery loShorttage = new Shortage.Shortdelivery();
            try
            {
                if (tcOption == "Auction DR")
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "As on  " + tdTransactiondate.ToString("dd/MM/yyyy"), 3080, "Processed", "", "", 0, true, 1);
                    ldt = loShorttage.Provisionalcloseoutdr(1, tnDratleastavg, VaCLass, tnMarkuppercentage, tnApplystdrate, tcExchangecode, tcBooktypecode, tnSettlement, tcSecondbooktypecode, tnNextsettlement);
                }
                else
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "As on  " + tdTransactiondate.ToString("dd/MM/yyyy"), 1148, "Processed", "", "", 0, true, 1);
                    ldt = loShorttage.Provisionalauctiondr(1, 0, string.Empty, string.Empty, string.Empty, tnDratleastavg, tcInternalsettlementfilter, tcCashsettlementfilter, VaCLass, new Ldcommon.ldclasslibrary(), tnMarkuppercentage, tdTransactiondate, tnApplystdrate, tnInternalshortage);
                }

                lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                return ldt;
            }
            finally
            {
                loShorttage.Dispose(); loShorttage = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// "Auction DR" saves through SaveProvclosedr, with both dates cut to midnight by .Date.
        /// Any other option calls SaveProvauctiondr with the dates as passed, time included. The
        /// library's text is returned unless VaCLass.gcErrormessage reports an error, in which case
        /// the method throws.
        /// </summary>
        public string SaveProvauctiondr(string tcXmlFilename, string tcReversalbooktype, int tnRevStockexchange, System.DateTime tdReversalDate, System.DateTime tdTransactiondate, string tcOption)
        {
            string lcErrormessage = string.Empty;
            Shortage.Shortdelivery loShorttage = new Shortage.Shortdelivery();

            try
            {
                if (tcOption == "Auction DR")
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "As on " + tdTransactiondate.ToString("dd/MM/yyyy") + "Old Value AS on " + tdReversalDate.ToString("dd/MM/yyyy") + " BookType" + tcReversalbooktype, 3080, "", "", "", 0, true, 1);
                    lcErrormessage = loShorttage.SaveProvclosedr(VaCLass, tcXmlFilename, tcReversalbooktype, tnRevStockexchange, tdReversalDate.Date, tdTransactiondate.Date);
                }
                else
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Demat Reversal", "As on " + tdTransactiondate.ToString("dd/MM/yyyy") + "Old Value AS on " + tdReversalDate.ToString("dd/MM/yyyy") + " BookType" + tcReversalbooktype, 1148, "", "", "", 0, true, 1);
                    lcErrormessage = loShorttage.SaveProvauctiondr(VaCLass, tcXmlFilename, tcReversalbooktype, tnRevStockexchange, tdReversalDate, tdTransactiondate);
                }

                this.lcErrormessage = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(this.lcErrormessage);
                }

                return lcErrormessage;
            }
            finally
            {
                loShorttage.Dispose(); loShorttage = null;
                DBConnection.Kill(VaCLass);
            }
        }

        /// <summary>
        /// Writes the acknowledgement, cancellation, rejection reason, CDIPDISNUMBER and
        /// DDIPDISDATE of each item in _List back to its Contractregister row in one array-bound
        /// PL/SQL block. A row is matched by firm, exchange, book type, NVALLAN, client,
        /// institutional marker, scrip and contract number; the firm comes from
        /// CurrUserObj.FirmNumber rather than VaCLass. Returns "Operation Successfull" or throws.
        /// </summary>
        public string SaveContractCancel(List<ModContractRegSC> _List, string tcReversalbooktype, int tnRevStockexchange, DateTime tdReversalDate)
        {
            OracleTransaction lo_Websms_Tran = null;
            lo_Websms_Tran = VaCLass.gcConn.BeginTransaction();
            OracleCommand loComm1 = VaCLass.gcConn.CreateCommand(); //transaction is part of the command object
            loComm1.Transaction = lo_Websms_Tran;
            loComm1.BindByName = true;
            loComm1.CommandType = System.Data.CommandType.Text;
            string lcErrormessage = string.Empty;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Register", "As on " + tdReversalDate.ToString("dd/MM/yyyy") + " BookType" + tcReversalbooktype, 1732, "", "", "", 0, true, 1);
                lcErrormessage = string.Empty;

                lcErrormessage = lcErrormessage + " Begin Update Contractregister Set ";
                lcErrormessage = lcErrormessage + " ncontractacknowledge = :p1,";
                lcErrormessage = lcErrormessage + " ncancelled = :p2,";
                lcErrormessage = lcErrormessage + " dacknowledgementdate = :p3,";
                lcErrormessage = lcErrormessage + " creasonforrejection = :p4,";
                lcErrormessage = lcErrormessage + " cdipdisnumber = :p5,";
                lcErrormessage = lcErrormessage + " ddipdisdate = :p6";
                lcErrormessage = lcErrormessage + " Where cfirmnumber='" + CurrUserObj.FirmNumber + "' ";
                lcErrormessage = lcErrormessage + " and cexchcode = :p7";
                lcErrormessage = lcErrormessage + " and cbooktypecode = :p8";
                lcErrormessage = lcErrormessage + " and nvallan = :p9";
                lcErrormessage = lcErrormessage + " and cclientcode = :p10";
                lcErrormessage = lcErrormessage + " and ninstitutionalmarker = :p11";
                lcErrormessage = lcErrormessage + " and cscripcode = :p12";
                lcErrormessage = lcErrormessage + " and ncontract = :p13; Commit; end;";


                loComm1.CommandText = lcErrormessage;
                // The block runs once per list element. Each of the thirteen parameters receives
                // an array projected from _List in list order, so element k of every array belongs
                // to the same item.
                loComm1.ArrayBindCount = Convert.ToInt32(_List.Count());
                // The sizes bound the text parameters: the rejection reason takes up to 200
                // characters, the exchange code 4, the book type 2, and the client, scrip and
                // CDIPDISNUMBER values 10 each.
                OracleParameter p1 = new OracleParameter("p1", OracleDbType.NChar, 1, ParameterDirection.Input);
                OracleParameter p2 = new OracleParameter("p2", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter p3 = new OracleParameter("p3", OracleDbType.Date, ParameterDirection.Input);
                OracleParameter p4 = new OracleParameter("p4", OracleDbType.Char, 200, ParameterDirection.Input);
                OracleParameter p5 = new OracleParameter("p5", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter p6 = new OracleParameter("p6", OracleDbType.Date, ParameterDirection.Input);
                OracleParameter p7 = new OracleParameter("p7", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter p8 = new OracleParameter("p8", OracleDbType.Char, 2, ParameterDirection.Input);
                OracleParameter p9 = new OracleParameter("p9", OracleDbType.Int32, 7, ParameterDirection.Input);
                OracleParameter p10 = new OracleParameter("p10", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter p11 = new OracleParameter("p11", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter p12 = new OracleParameter("p12", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter p13 = new OracleParameter("p13", OracleDbType.Int32, 10, ParameterDirection.Input);


                p1.Value = _List.Select(x => x.NCONTRACTACKNOWLEDGE).ToArray();
                p2.Value = _List.Select(x => x.NCANCELLED).ToArray();
                p3.Value = _List.Select(x => x.DACKNOWLEDGEMENTDATE).ToArray();
                p4.Value = _List.Select(x => x.CREASONFORREJECTION).ToArray();
                p5.Value = _List.Select(x => x.CDIPDISNUMBER).ToArray();
                p6.Value = _List.Select(x => x.DDIPDISDATE).ToArray();
                p7.Value = _List.Select(x => x.CEXCHCODE).ToArray();
                p8.Value = _List.Select(x => x.CBOOKTYPECODE).ToArray();
                p9.Value = _List.Select(x => x.NVALLAN).ToArray();
                p10.Value = _List.Select(x => x.CCLIENTCODE).ToArray();
                p11.Value = _List.Select(x => x.NINSTITUTIONALMARKER).ToArray();
                p12.Value = _List.Select(x => x.CSCRIPCODE).ToArray();
                p13.Value = _List.Select(x => x.NCONTRACT).ToArray();
                loComm1.Parameters.Add(p1);
                OracleParameter p2bind = loComm1.Parameters.Add(p2);
                OracleParameter p3bind = loComm1.Parameters.Add(p3);
                OracleParameter p4bind = loComm1.Parameters.Add(p4);
                OracleParameter p5bind = loComm1.Parameters.Add(p5);
                loComm1.Parameters.Add(p6);
                OracleParameter p7bind = loComm1.Parameters.Add(p7);
                OracleParameter p8bind = loComm1.Parameters.Add(p8);
                OracleParameter p9bind = loComm1.Parameters.Add(p9);
                loComm1.Parameters.Add(p10);
                OracleParameter p11bind = loComm1.Parameters.Add(p11);
                loComm1.Parameters.Add(p12);
                OracleParameter p13bind = loComm1.Parameters.Add(p13);
                int i1 = Convert.ToInt32(loComm1.ExecuteNonQuery());

                lo_Websms_Tran.Commit();
                loComm1.Dispose(); loComm1 = null;
                lo_Websms_Tran = null;
                // Closes the connection on success, before the finally passes VaCLass to Kill.
                if ((VaCLass.gcConn.State == ConnectionState.Open))
                {
                    VaCLass.gcConn.Close();
                }

                lcErrormessage = "Operation Successfull";
            }
            catch (Exception lo)
            {
                // Rolls back only while the transaction reference is still set, which is true
                // until just after Commit. ORA-08177 gets the same fixed message as in
                // SaveSebiMTFshortfall.
                if ((lo_Websms_Tran != null))
                    lo_Websms_Tran.Rollback();
                lcErrormessage = "Error : " + lo.Message;
                if (lo.Message.StartsWith("ORA-08177:"))
                {
                    throw new Exception("Some other transction The repetable lock the Client  at the time. Please Refresh if successfull then we are doing other wise Contact Support Team");
                }
                else
                {
                    throw new Exception(lo.Message);
                }
            }
            finally
            {

                DBConnection.Kill(VaCLass);
            }

            return lcErrormessage;
        }
        /// <summary>
        /// Turns the bool from Contractreginst.UpdateContractdetails into "Save Success" or "Save
        /// Failed". An error in VaCLass.gcErrormessage is thrown instead, and the return comes
        /// after the finally, so VaCLass is released first.
        /// </summary>
        public string saveContractregister(string tcXmlFile)
        {
            bool Lsavecheck = false;
            string Lcartjson = string.Empty;
            try
            {

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Register Bulk Save", "Bulk save started", 1708, "Processed", "", "", 0, true, 1);
                contractreg.Contractreginst apiCal = new contractreg.Contractreginst();
                Lsavecheck = apiCal.UpdateContractdetails(VaCLass, tcXmlFile);
                apiCal.Dispose();
                apiCal = null;


                Lcartjson = VaCLass.gcErrormessage;
                if (ErrorHelper.HasError(Lcartjson))
                {
                    throw new Exception(Lcartjson);
                }
            }

            finally
            {
                DBConnection.Kill(VaCLass);
            }

            return Lsavecheck ? "Save Success" : "Save Failed";
        }

        /// <summary>
        /// Builds a payment voucher text file from the pay formula XML at lcPath plus tcXmlFile. It
        /// writes one "@@@"-separated line, with its own voucher number, for each row with a
        /// positive nnetamount, then stores the last number used in Broklink. It works on the
        /// caller's loLdcommon, logs no option history, and returns a DataSet whose "Payout" table
        /// holds one row with the path of the written file, or null with the reason in
        /// loLdcommon.gcErrormessage. The finally disposes loLdcommon.gcConn on every path.
        /// </summary>
        public DataSet PayforREversalfinance(string tcExchangecode, DateTime tdVoucherdate, DateTime tdStartdate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, int tnCqddno,int tnPurpose, int tnSebimtfproduct)
        {
            string lcSqlstring = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleCommand loComm1 = loLdcommon.gcConn.CreateCommand();

            StreamReader lsr = null;
            riskdetails.riskinfo loriskinfo = new riskdetails.riskinfo();

            try
            {

                // The checks run in this order: an open connection, a 64-bit process on a 64-bit
                // system, a voucher date not before tdStartdate, a series tag of exactly "CT", and
                // a lock status of 1. Each failure returns null.
                if ((loLdcommon.gcConn.State != System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Connection Not Present";
                    return null;
                }
                else if (System.Environment.Is64BitOperatingSystem == true && System.Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please run the Application with x64 support";
                    if ((loLdcommon.gcConn.State != System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcErrormessage = "Connection Not Present";
                        return null;
                    }

                    return null;
                }

                if (tdVoucherdate < tdStartdate)
                {
                    loLdcommon.gcErrormessage = "Voucher date cant be less than start of the finanncial year";
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loComm1?.Parameters?.Clear(); loComm1?.Dispose(); loComm1 = null;

                    return null;
                }


                if ((tcSeriestag != "CT"))
                {
                    loLdcommon.gcErrormessage = "Please select only the CNT series as we have implement only the contact type voucher at this time &dlr";
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loComm1?.Parameters?.Clear(); loComm1?.Dispose(); loComm1 = null;

                    return null;
                }

                int lnLockstatus;

                // The lock check takes a fixed code and the voucher date. Any result other than 1
                // returns null, and this method sets no message of its own for that case.
                lnLockstatus = loLdcommon.checklockstatus("000001", "", "", 0, "", tdVoucherdate, true);


                if ((lnLockstatus != 1))
                {
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }

                    loComm1?.Parameters?.Clear(); loComm1?.Dispose(); loComm1 = null;

                    return null;
                }

                DataTable loPayforsettlement = new DataTable();
                // Reads the last voucher number for the firm, financial year, series and tag. NVL
                // turns a null value into 0, while no matching row at all stops the method with
                // "Payment Voucher details not found". The series and tag are bound; the firm and
                // year are spliced into the text.
                lcSqlstring = "Select NVL(Vouchno, 0) AS newvouchno From Broklink Where cFirmnumber='" + loLdcommon.gcFirmnumber + "' ";
                lcSqlstring = lcSqlstring + " And nfinyear=" + loLdcommon.gnFinancialyear.ToString() + " And cVoucherseries=:cvoucherseries ";
                lcSqlstring = lcSqlstring + " And cVouchertag=:cvouchertag ";


                // moDataadapter lives on loLdcommon and is replaced by each later query. Only the
                // last adapter is disposed in the finally.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("cvoucherseries", OracleDbType.Char).Value = tcSeriescode;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("cvouchertag", OracleDbType.Char).Value = tcSeriestag;
                int lndf = loLdcommon.moDataadapter.Fill(loPayforsettlement);

                if (loPayforsettlement.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Payment Voucher details not found";
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loPayforsettlement?.Rows?.Clear(); loPayforsettlement?.Dispose();
                    loComm1?.Parameters?.Clear(); loComm1?.Dispose(); loComm1 = null;

                    return null;
                }

                // lnVouchno is the first number to use. Example: a stored Vouchno of 41 makes the
                // first voucher 42.
                int lnVouchno = Convert.ToInt32(loPayforsettlement.Rows[0]["newvouchno"]) + 1;
                DataTable loBrokLink = new DataTable();
                DataTable loContact = new DataTable();

                // Createdirectory must report success for tcFilepath, and an empty path after
                // trimming falls back to the system temp folder. The XML and output file names are
                // appended to lcPath directly, so a non-empty path needs its trailing separator.
                bool llPathcheck = loLdcommon.Createdirectory(tcFilepath);
                if (llPathcheck == false)
                {
                    loLdcommon.gcErrormessage = "There is no folder in this name . please check the path";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                string lcPath;

                if (string.IsNullOrEmpty(tcFilepath.Trim()))
                {
                    lcPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }



                DataTable loPayoutbankdetails = new DataTable();
                lcSqlstring = string.Empty;
                // Loads payout bank details for the firm, keyed by cCltCode, so that Rows.Find can
                // look a row up by location below; setting the key throws if two rows share a
                // cCltCode. The CASE maps account types 5, 3, 1 and 0 to CC, CB, SB and OA and
                // leaves any other type null.
                lcSqlstring = lcSqlstring + " SELECT  A.cCltCode, A.cDpId, A.cCltDpId, A.cBankname, A.cAcctno, A.cActype,A.cBankCode,A.cBankActype ";
                lcSqlstring = lcSqlstring + " From (	";
                lcSqlstring = lcSqlstring + " Select CltOtherDetail.cCltcode, CltOtherDetail.cFirmnumber,CltOtherDetail.cDpId, CltOtherDetail.cCltDpId,  CltOtherDetail.cBankCode , CltOtherDetail.cBankAcType , ccode.cdesc as cBankname, CltOtherDetail.cAccno as cAcctno,CltOtherDetail.nAcctype, CASE CL.clactype WHEN 5 THEN 'CC'";
                lcSqlstring = lcSqlstring + " WHEN 3 THEN 'CB' WHEN 1 THEN 'SB' WHEN 0 THEN 'OA' END as cActype ";
                lcSqlstring = lcSqlstring + " from CltOtherDetail left outer join ClientAcType CL on  CL.CLACTYPE=CltOtherDetail.NACCTYPE left outer join Controlcodes ccode  on CltOtherDetail.cBankCode = ccode.cCategorycode and ccode.ccategory = '9' ";
                lcSqlstring = lcSqlstring + " ) A";
                lcSqlstring = lcSqlstring + " Where A.cCltcode = 'A' ";
                lcSqlstring = lcSqlstring + " and A.cFirmnumber='" + loLdcommon.gcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int ladfd = loLdcommon.moDataadapter.Fill(loPayoutbankdetails);
                loPayoutbankdetails.PrimaryKey = new DataColumn[] { loPayoutbankdetails.Columns["cCltCode"] };
                lcSqlstring = string.Empty;


                DataTable loPayformulaXML = new DataTable();
                // Each pay formula row must provide nnetamount, cDpId, cCltDpId, cLocation,
                // cSett_type, CCLIENTCODE and CERSAMT. cSeries and nBillnumber are needed only
                // where they are read.
                System.Data.XmlReadMode loReadmode = loPayformulaXML.ReadXml(lcPath + tcXmlFile);
                bool llPayoutbankmissing = false;

                DataTable loXmlcheck = new DataTable();
                // This query can never return rows; it only yields a table with one ccontactxml
                // text column. The single row added below carries the output file path, and this
                // table is what the returned DataSet holds.
                lcSqlstring = "Select Cast(Null As Varchar2(500)) As ccontactxml From dual Where 1 = 0";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loXmlcheck);
                int lnTimer = 0;


                string lcPayOutContactXml = lcPath;

                // The file name carries the current time to the second, for example
                // Contactdebtor143005.Xml. Two runs within the same second write to the same name.
                string lcPathOfContactXml = lcPayOutContactXml + "Contactdebtor" + DateTime.Now.ToString("HHmmss") + ".Xml";
                StreamWriter lsw = null;
                lsw = new System.IO.StreamWriter(lcPathOfContactXml);


                DataRow loPayoutrow;
                loPayoutrow = loXmlcheck.NewRow();
                loPayoutrow["ccontactxml"] = lcPathOfContactXml;
                loXmlcheck.Rows.Add(loPayoutrow);


                long lnChqddno = tnCqddno;
                for (int i = 0, loopTo = loPayformulaXML.Rows.Count - 1; i <= loopTo; i++)
                {
                    // Rows with an nnetamount of zero or less are skipped and use no voucher
                    // number.
                    if ((Convert.ToDouble(loPayformulaXML.Rows[i]["nnetamount"])) > 0)
                    {
                        lcSqlstring = string.Empty;

                        string lcClInstAc = "0";
                        string lcClTrCode = "1343";
                        string lnNbankcharges = "0";
                        string lnLdclosing = "0";
                        string lnFcldsett = "0";

                        int lnSebimtfproduct = tnSebimtfproduct;
                        string lcCBankcode = tcCashbankcode;
                        string lcExchange = tcExchangecode;
                        string lcVouchno = string.Empty;
                        string lcLocation = string.Empty;

                        string lcCDPId = string.Empty.PadLeft(10, ' ');
                        string lcCltDpId = string.Empty.PadLeft(10, ' ');

                        string lcSettType = string.Empty;
                        // The post-increment uses the current number and then moves lnVouchno on.
                        // The voucher text is CT, then the series padded with blanks to 5
                        // characters, then the number padded with zeros to 7. Example: series "AB"
                        // and number 42 give "CTAB   0000042".
                        int lnCurrentVouchno = lnVouchno++;
                        string lcnVouchno = lnCurrentVouchno.ToString().Trim();

                        lcCDPId = Convert.ToString(loPayformulaXML.Rows[i]["cDpId"]);
                        lcCltDpId = Convert.ToString(loPayformulaXML.Rows[i]["cCltDpId"]);
                        lcVouchno = "CT" + tcSeriescode.PadRight(5, ' ') + lcnVouchno.PadLeft(7, '0');
                        lcLocation = Convert.ToString(loPayformulaXML.Rows[i]["cLocation"]);
                        lcSettType = Convert.ToString(loPayformulaXML.Rows[i]["cSett_type"]);

                        // Rows whose cLocation is exactly "PayoutBank" take consecutive numbers
                        // starting at the passed tnCqddno; with 500, two such rows get 500 and
                        // 501. Any other location uses the row's nBillnumber.
                        if ((Convert.ToString(loPayformulaXML.Rows[i]["cLocation"]) == "PayoutBank"))
                        {
                            lnChqddno = tnCqddno;
                            tnCqddno = tnCqddno + 1;
                        }
                        else
                        {
                            lnChqddno = Convert.ToInt64(loPayformulaXML.Rows[i]["nBillnumber"]);
                        }

                        string lcCcltcode = string.Empty;
                        string lcNarrationline1 = tcNarrationline1;
                        string lcNarrationline2 = tcNarrationline2;
                        string lcNarrationline3 = tcNarrationline3;
                        string lcNarrationline4 = tcNarrationline4;
                        // When the location matches a payout bank key, the four narration lines
                        // are rebuilt through riskinfo.PaymentnarrationLegend from the series,
                        // client DP id, settlement type and client code. Otherwise the caller's
                        // narration lines are used unchanged. The legend code is the location
                        // itself for PayoutDP, PayInDP or PayoutBank, and the cheque number for
                        // any other location.
                        if (loPayoutbankdetails.Rows.Count != 0)
                        {
                            DataRow lrBankrow = loPayoutbankdetails.Rows.Find(new object[] { lcLocation.Trim() });
                            if (lrBankrow != null)
                            {
                                string lcSeries = string.IsNullOrEmpty(Convert.ToString(loPayformulaXML.Rows[i]["cSeries"]).Trim()) ? "" : Convert.ToString(loPayformulaXML.Rows[i]["cSeries"]);
                                string lcDpForLegend = string.IsNullOrEmpty(lcCltDpId) ? "" : lcCltDpId;
                                string lcLegendcode = (lcLocation.Trim() == "PayoutDP" || lcLocation.Trim() == "PayInDP" || lcLocation.Trim() == "PayoutBank") ? lcLocation.Trim() : lnChqddno.ToString().Trim();
                                string lcClientcode = Convert.ToString(loPayformulaXML.Rows[i]["CCLIENTCODE"]);

                                lcNarrationline1 = loriskinfo.PaymentnarrationLegend(Convert.ToString(lrBankrow["dDate"]), lcSeries, lcDpForLegend, lcSettType, "", lcLegendcode, lcClientcode);
                                lcNarrationline2 = loriskinfo.PaymentnarrationLegend(Convert.ToString(lrBankrow["dfrombalfo"]), lcSeries, lcDpForLegend, lcSettType, "", lcLegendcode, lcClientcode);
                                lcNarrationline3 = loriskinfo.PaymentnarrationLegend(Convert.ToString(lrBankrow["dRecdate"]), lcSeries, lcDpForLegend, lcSettType, "", lcLegendcode, lcClientcode);
                                lcNarrationline4 = loriskinfo.PaymentnarrationLegend(Convert.ToString(lrBankrow["ccltcode"]), lcSeries, lcDpForLegend, lcSettType, "", lcLegendcode, lcClientcode);
                            }
                        }

                        // Builds the line from fields joined by "@@@", with a trailing separator.
                        // Empty fields appear as adjacent separators and positions carry meaning
                        // for whatever reads the file, so adding, removing or reordering a field
                        // shifts every later one. The net amount is written twice, and lnTimer is
                        // 0 on every line.
                        lcCcltcode = lcVouchno + "@@@";
                        lcCcltcode = lcCcltcode + tdVoucherdate.ToString("dd/MM/yyyy") + "@@@";
                        lcCcltcode = lcCcltcode + lcCBankcode + "@@@";
                        lcCcltcode = lcCcltcode + lcExchange + "@@@";
                        lcCcltcode = lcCcltcode + loPayformulaXML.Rows[i]["CERSAMT"].ToString() + "@@@";
                        lcCcltcode = lcCcltcode + lnChqddno.ToString().Trim() + "@@@";
                        lcCcltcode = lcCcltcode + (Convert.ToDouble(loPayformulaXML.Rows[i]["nnetamount"])).ToString() + "@@@";
                        lcCcltcode = lcCcltcode + lcClInstAc + "@@@";
                        lcCcltcode = lcCcltcode + lcClTrCode + "@@@";
                        lcCcltcode = lcCcltcode + Convert.ToString(loPayformulaXML.Rows[i]["CCLIENTCODE"]) + "@@@";
                        lcCcltcode = lcCcltcode + (Convert.ToDouble(loPayformulaXML.Rows[i]["nnetamount"])).ToString() + "@@@";
                        lcCcltcode = lcCcltcode + lnNbankcharges + "@@@";
                        lcCcltcode = lcCcltcode + lcNarrationline1 + "@@@";
                        lcCcltcode = lcCcltcode + lcNarrationline2 + "@@@";
                        lcCcltcode = lcCcltcode + lcNarrationline3 + "@@@";
                        lcCcltcode = lcCcltcode + lcNarrationline4 + "@@@";
                        lcCcltcode = lcCcltcode + Convert.ToString(lnTimer) + "@@@";
                        lcCcltcode += " " + "@@@";
                        lcCcltcode += lcCDPId + "@@@";
                        lcCcltcode += "@@@";
                        lcCcltcode += lcCltDpId + "@@@";
                        lcCcltcode += "@@@";
                        lcCcltcode = lcCcltcode + lnLdclosing + "@@@";
                        lcCcltcode += "@@@";
                        lcCcltcode = lcCcltcode + Convert.ToString(lnSebimtfproduct) + "@@@";
                        lcCcltcode = lcCcltcode + lnFcldsett + "@@@";
                        lcCcltcode += "@@@";
                        lcCcltcode += "  " + "@@@";
                        lcCcltcode = lcCcltcode + lcLocation + "@@@";
                        lcCcltcode += "@@@";
                        lcCcltcode = lcCcltcode + tnPurpose.ToString() + "@@@";

                        lsw.WriteLine(lcCcltcode);
                    }
                }

                if (lsw == null)
                {
                }
                else
                {
                    lsw.Close();
                }

                loXmlcheck.TableName = "Payout";

                // Only the Broklink update runs inside a transaction; the file has already been
                // written by this point.
                loComm1.CommandType = CommandType.Text;
                OracleTransaction tran;
                tran = null;
                tran = loLdcommon.gcConn.BeginTransaction();
                loComm1.Transaction = tran;

                loComm1.CommandText = "UPDATE Broklink set Vouchno=:nvouchno where CFIRMNUMBER='" + loLdcommon.gcFirmnumber + "' " + "and cVoucherseries=:cvoucherseries " + "and nfinyear=" + loLdcommon.gnFinancialyear.ToString();
                loComm1.CommandText = loComm1.CommandText + " And cVouchertag=:cvouchertag ";


                loComm1.Parameters.Clear();
                loComm1.BindByName = true;
                // Stores the last number actually used, lnVouchno - 1. Example: starting from 41
                // with three positive rows, vouchers 42, 43 and 44 are written and 44 is stored;
                // with no positive rows, 41 is written back unchanged.
                OracleParameter NCaseddnobind = loComm1.Parameters.Add("nvouchno", lnVouchno - 1);
                loComm1.Parameters.Add("cvoucherseries", OracleDbType.Char).Value = tcSeriescode;
                loComm1.Parameters.Add("cvouchertag", OracleDbType.Char).Value = tcSeriestag;
                int result = Convert.ToInt32(loComm1.ExecuteNonQuery());
                tran.Commit();

                // On success, gcErrormessage is left holding the text "xML Extracted".
                if ((!llPayoutbankmissing))
                {
                    loLdcommon.gcErrormessage = "xML Extracted";
                }
                else
                {
                    loLdcommon.gcErrormessage = "Some Clients don't have payout bank account. Please update in CmClientMaster";
                }

                lcSqlstring = string.Empty;
                lsr?.Dispose();
                lsw?.Dispose();
                lsr = null;
                lsw = null;
                loPayformulaXML?.Rows?.Clear();
                loPayoutbankdetails?.Rows?.Clear();
                loBrokLink?.Rows?.Clear();
                loContact?.Rows?.Clear();
                loPayforsettlement?.Rows?.Clear();
                loPayformulaXML?.Dispose();
                loPayoutbankdetails?.Dispose();
                loBrokLink?.Dispose();
                loContact?.Dispose();
                loPayforsettlement?.Dispose();
                tran?.Dispose(); tran = null;
                loComm1?.Parameters?.Clear(); loComm1?.Dispose(); loComm1 = null;

                // The returned DataSet holds only the Payout table with the file path. The
                // connection is closed here and disposed in the finally.
                DataSet loDs = new DataSet();
                loDs.Tables.Add(loXmlcheck);
                if ((loLdcommon != null && loLdcommon.gcConn != null))
                {
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                }
                return loDs;
            }

            catch (Exception lo)
            {
                // Reads the line number from the stack trace in the same way as
                // UpdateSebimtfpayindet, closes any reader and the connection, and logs the error
                // together with the last SQL text held in lcSqlstring before returning null.
                int lineNumber = 0;
                if (Regex.IsMatch(lo.StackTrace, @":line \d+"))
                {
                    if (Conversion.Val(Regex.Match(lo.StackTrace, @":line \d+").Index) > 0)
                    {
                        lineNumber = Convert.ToInt32(lo.StackTrace.Substring(lo.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error: " + lo.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + " @ line number: " + lineNumber;
                if (lsr == null)
                {
                }
                else
                {
                    lsr.Close();
                }
                lsr?.Dispose();
                if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.WriteToErrorLog("PayforREversalfinance", lo.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);

                return null;
            }
            finally
            {
                // Disposes loLdcommon's adapter and connection and sets both to null on every
                // path, including the successful return.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn?.Dispose();
                loLdcommon.gcConn = null;
            }
        }
    }
}
