/*
 * Data access for fees and printing charges, journal voucher building, payment movement and
 * reversal, dividend reconciliation and POA instructions. The constructor creates one database
 * helper and opens its connection, and every method works on that same helper. Most methods log
 * the option through dalLDClassLibrary, hand the helper to a business class and then read the
 * helper's gcErrormessage, throwing an exception with that text when ErrorHelper.HasError reports
 * one. Every public method passes the helper to DBConnection.Kill in finally, and nothing here
 * opens the connection again.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
using System.Collections.Generic;
using cashandjournal;
using Oracle.ManagedDataAccess.Client;
using schilcustomization;
using CorporateBenefits;
using Poatoobligation;

namespace DAL
{
    public class dalprintingcharges
    {
        /// <summary>
        /// Holds the helper's error text as copied just before each check; it is read only right
        /// after being set.
        /// </summary>
        private string _errmsg;
        private modUser _CurrUserObj;
        /// <summary>
        /// Shared by all methods: it carries the connection, the data adapter, the firm number, the
        /// financial year and the error text each method tests after its database work.
        /// </summary>
        ldclasslibrary _OraHelpLocal = null;
        #region "---- Constructors ----"
        /// <summary>
        /// Constructor for printing charges
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        /// <remarks></remarks>
        public dalprintingcharges(modUser vCurrUserObj)
        {
            _OraHelpLocal = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // Initconnection receives both the user and the helper, so the two assignments above
            // must come first; the string it returns is not read.
            string tmpstr = DBConnection.Initconnection(CurrUserObj, _OraHelpLocal, "");  /* for connection open */
        }
        #endregion
        /// <summary>
        /// Private, so the user can only be supplied through the constructor.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// To get the printing charges information
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcCgstchargecode"></param>
        /// <param name="tcSgstchargecode"></param>
        /// <param name="tcIgstchargecode"></param>
        /// <param name="tcUgstchargecode"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tcBooktypecode"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getprintingcharges(DateTime tdStartdate, DateTime tdEnddate,
                                         string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode,
                                         string tcExchangecode, string tcBooktypecode)
        {
            // Stays null if the business call throws; it is returned from inside the try only
            // after the error check passes.
            DataTable loDataTable = null;

            try
            {
                dalLDClassLibrary LDobj = new dalLDClassLibrary(CurrUserObj);
                // The history text records the period, with both dates in dd-MM-yyyy form.
                LDobj.OptionHistory("Fees Register", " For the Period From " + tdStartdate.ToString("dd-MM-yyyy") + " To " + tdEnddate.ToString("dd-MM-yyyy"),
                                     2645, "I", "", "", 0);

                cashjournal loBusinessobj = new cashjournal();
                // The shared helper goes first, so the business class works on the connection
                // opened in the constructor, and whatever it writes to gcErrormessage is checked
                // below.
                loDataTable = loBusinessobj.Physicalprintingcharges(_OraHelpLocal, tdStartdate, tdEnddate, tcCgstchargecode, tcSgstchargecode,
                                                        tcIgstchargecode, tcUgstchargecode, tcExchangecode, tcBooktypecode);

                _errmsg = _OraHelpLocal.gcErrormessage;

                // On an error the exception leaves through finally, so the connection is killed on
                // both paths; the table reaches the caller only on success.
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                else
                    return loDataTable;
            }
            finally
            {
                #region "KILL"
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
        }
        /// <summary>
        /// To Update the printing charges information in the XML file
        /// </summary>
        /// <param name="tcxmlfilename"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcJvseriescode"></param>
        /// <param name="tcDebitac"></param>
        /// <param name="tcNarration1"></param>
        /// <param name="tcNarration2"></param>
        /// <param name="tcNarration3"></param>
        /// <param name="tcNarration4"></param>
        /// <param name="tdJvdate"></param>
        /// <param name="tcExchcode"></param>
        /// <param name="tcBooktype"></param>
        /// <param name="tcCgstchargecode"></param>
        /// <param name="tcSgstchargecode"></param>
        /// <param name="tcIgstchargecode"></param>
        /// <param name="tcUgstchargecode"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable updateprintingchrg(string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac,
                                                              string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4,
                                                              DateTime tdJvdate, string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode,
                                                              string tcIgstchargecode, string tcUgstchargecode)
        {
            // No option history is logged in this method; the empty table is replaced by whatever
            // Updateprintingcharges returns.
            DataTable loDataTable = new DataTable();

            try
            {
                cashjournal loBusinessobj = new cashjournal();
                // All fifteen caller values are forwarded after the helper in the same order as
                // this method's parameters.
                loDataTable = loBusinessobj.Updateprintingcharges(_OraHelpLocal, tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac, tcNarration1,
                                                      tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcExchcode, tcBooktype, tcCgstchargecode,
                                                      tcSgstchargecode, tcIgstchargecode, tcUgstchargecode);

                _errmsg = _OraHelpLocal.gcErrormessage;

                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                else
                    return loDataTable;
            }
            finally
            {
                #region "KILL"
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
        }
        /// <summary>
       /// To Create the JV format information
       /// </summary>
        /// <param name="mList2"></param>
        /// <param name="tcxmlfilename"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcJvseriescode"></param>
        /// <param name="tcDebitac"></param>
        /// <param name="tcNarration1"></param>
        /// <param name="tcNarration2"></param>
        /// <param name="tcNarration3"></param>
        /// <param name="tcNarration4"></param>
        /// <param name="tdJvdate"></param>
        /// <param name="tnAmmount"></param>
        /// <returns></returns>
        public DataTable createjvformat(List<ScReciptImport> mList2, string tcxmlfilename, string tcFilepath, string tcJvseriescode,
                                       string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, double
                                           tnAmmount)
        {
            // For each imported receipt, two voucher rows are built in memory, and the filled
            // table is returned. Both rows of an item share a voucher number made from the series
            // code and the series' last serial. Any exception from a query reaches the caller
            // after finally kills the connection.
            try
            {
                string lcStr = string.Empty;
                string lcStr2 = string.Empty;
                string lcClass = string.Empty;
                string lcseriecode = string.Empty;
                // loDataTable receives the series row for each item, loDataTable2 the client row,
                // and loDataTable1 collects the voucher rows that are returned.
                DataTable loDataTable = new DataTable();
                DataTable loDataTable2 = new DataTable();
                DataTable loDataTable1 = new DataTable();
                OracleCommand loCommand = _OraHelpLocal.gcConn.CreateCommand();
                OracleTransaction lotrans = null;
                lcStr = string.Empty;
                lcStr += "SELECT ";
                lcStr += "NVL(JV_DATE,'') JV_DATE, ";
                lcStr += "NVL(POST_YN,'') POST_YN, ";
                lcStr += "NVL(POST_DATE,'') POST_DATE, ";
                lcStr += "NVL(CANCEL_YN,'') CANCEL_YN, ";
                lcStr += "NVL(IP_FROM,'') IP_FROM, ";
                lcStr += "NVL(Entby,'') ENTBY, ";
                lcStr += "NVL(ENTDT,'') ENTDT, ";
                lcStr += "NVL(Edtby,'') EDTBY, ";
                lcStr += "NVL(EDTDT,'') EDTDT, ";
                lcStr += "NVL(AUTHBY,'') AUTHBY, ";
                lcStr += "NVL(AUTHDT,'') AUTHDT, ";
                lcStr += "NVL(IP_ADDR,'') IP_ADDR, ";
                lcStr += "NVL(APPR_NOTES,'') APPR_NOTES, ";
                lcStr += "NVL(TAGGING,'')TAGGING, ";
                lcStr += "NVL(TDSCAPACITY,'')TDSCAPACITY, ";
                lcStr += "NVL(TDSTAG,'') TDSTAG, ";
                lcStr += "NVL(TDSRATE,'0') TDSRATE, ";
                lcStr += "NVL(TDSBCODE,'') TDSBCODE, ";
                lcStr += "NVL(TDSACODE, '') TDSACODE,  ";
                lcStr += "NVL(TDSAMOUNT,'0') TDSAMOUNT, ";
                lcStr += "NVL(SDRATE,'0') SDRATE, ";
                lcStr += "NVL(SDCODE,'') SDCODE, ";
                lcStr += "NVL(SDBCODE,'') SDBCODE, ";
                lcStr += "NVL(SDACODE,'') SDACODE, ";
                lcStr += "NVL(SDAMOUNT,'0') SDAMOUNT,";
                lcStr += "NVL(TAXRATE,'0') TAXRATE, ";
                lcStr += "NVL(TAXCODE,'') TAXCODE, ";
                lcStr += "NVL(TAXBCODE,'') TAXBCODE, ";
                lcStr += "NVL(TAXACODE,'') TAXACODE, ";
                lcStr += "NVL(TAXAMOUNT,'0') TAXAMOUNT, ";
                lcStr += "NVL(EXCH_CODE,'')EXCH_CODE ";
                lcStr += "FROM ";
                // The condition 1=2 is never true, so the query returns no rows and Fill only
                // gives loDataTable1 the column layout of the selected aliases.
                lcStr += " SCJVMST_JOB WHERE 1=2";

                // The transaction is begun on the helper's connection and attached to loCommand
                // before the item loop starts.
                lotrans = _OraHelpLocal.gcConn.BeginTransaction();
                _OraHelpLocal.moDataadapter = new OracleDataAdapter(lcStr, _OraHelpLocal.gcConn);
                loCommand.Transaction = lotrans;
                _OraHelpLocal.moDataadapter.Fill(loDataTable1);
                // Clear removes rows only and leaves the columns in place for the NewRow calls in
                // the loop.
                loDataTable1.Clear();
                foreach (ScReciptImport mList3 in mList2)
                {
                    // Fill appends, so the table is emptied on each pass to make Rows[0] below
                    // this item's series row rather than one left from an earlier item.
                    loDataTable.Clear();

                    ////TO GET SERIES NUMBER
                    lcStr = "SELECT FIRMNUMBER,FINYEARNUMBER,SERILAST_NOTITLE LAST_SERIAL FROM SCSERIEM_JOB WHERE  FIRMNUMBER=:FIRMNUMBER AND FINYEARNUMBER=:FINYEARNUMBER AND SERI_SERIECODE=:SERIECODE";
                    OracleCommand loSeriesCommand = new OracleCommand(lcStr, _OraHelpLocal.gcConn);
                    // With BindByName, parameters match the :names in the text instead of their
                    // position. Firm number and financial year come from the helper, and the
                    // series code comes from the caller.
                    loSeriesCommand.BindByName = true;
                    loSeriesCommand.Parameters.Add("FIRMNUMBER", OracleDbType.Char, _OraHelpLocal.gcFirmnumber, ParameterDirection.Input);
                    loSeriesCommand.Parameters.Add("FINYEARNUMBER", OracleDbType.Char, _OraHelpLocal.gcFinancialyear, ParameterDirection.Input);
                    loSeriesCommand.Parameters.Add("SERIECODE", OracleDbType.Char, tcJvseriescode, ParameterDirection.Input);
                    ////TO GET LIKE F0000001
                    _OraHelpLocal.moDataadapter = new OracleDataAdapter(loSeriesCommand);
                    _OraHelpLocal.moDataadapter.Fill(loDataTable);
                    // The series code is padded or cut to exactly five characters and the last
                    // serial is left-padded with zeros to seven. For example, series JV with last
                    // serial 42 gives JV, three spaces and 0000042, twelve characters in all. If
                    // no series row came back, Rows[0] throws before the check below runs.
                    lcseriecode = tcJvseriescode.PadRight(5, ' ').Substring(0, 5) + Convert.ToString(loDataTable.Rows[0]["LAST_SERIAL"]).ToString().PadLeft(7, '0');
                    // The first two characters of the helper's error text are compared with
                    // ErrorHelper.ERR_FLAG. On a match, No Records Found is appended, the
                    // connection is closed if it is open and null is returned; finally still calls
                    // Kill afterwards.
                    if (_OraHelpLocal.gcErrormessage.Substring(0, 2) == ErrorHelper.ERR_FLAG)
                    {
                        _OraHelpLocal.gcErrormessage = _OraHelpLocal.gcErrormessage + "No Records Found";

                        if (_OraHelpLocal.gcConn.State == ConnectionState.Open)
                            _OraHelpLocal.gcConn.Close();

                        return null;
                    }

                    // The client's exchange value is looked up by client code within the helper's
                    // firm, with both values bound by name.
                    lcStr = "SELECT CMCLIENT_CLIENT_CODE CLIENT_CODE,CMCLIENT_EXCHANGE_ON EXCH_CODE  FROM SCCLMST_JOB WHERE  CMCLIENT_CLIENT_CODE=:CLIENTCODE AND CMCLIENT_FIRMNUMBER=:FIRMNUMBER";
                    OracleCommand loClientCommand = new OracleCommand(lcStr, _OraHelpLocal.gcConn);
                    loClientCommand.BindByName = true;
                    loClientCommand.Parameters.Add("CLIENTCODE", OracleDbType.Char, mList3.icclientcode, ParameterDirection.Input);
                    loClientCommand.Parameters.Add("FIRMNUMBER", OracleDbType.Char, _OraHelpLocal.gcFirmnumber, ParameterDirection.Input);
                    _OraHelpLocal.moDataadapter = new OracleDataAdapter(loClientCommand);
                    _OraHelpLocal.moDataadapter.Fill(loDataTable2);
                    // When the client has no row, lcClass keeps its value from the previous item,
                    // or stays empty for the first item.
                    if (loDataTable2.Rows.Count > 0)
                    {
                        lcClass = Convert.ToString(loDataTable2.Rows[0]["EXCH_CODE"]);
                    }
                    // Cleared so the next item's Fill starts from an empty table and Rows[0] is
                    // that item's row.
                    loDataTable2.Clear();

                    // First row of the pair: its debit account is the imported client code. Both
                    // rows carry the same voucher number, date, exchange value, amount tnAmmount
                    // and the item's four narration lines. Both also have POST_YN set to N,
                    // booktype IN, CREDITBCODE of four dashes and zeros in the status and TDS
                    // columns.
                    DataRow objUpdatedrow1 = loDataTable1.NewRow();
                    objUpdatedrow1["JV_SETNUMBMK"] = lcseriecode;
                    objUpdatedrow1["JV_DATE"] = tdJvdate;
                    objUpdatedrow1["POST_YN"] = "N";
                    objUpdatedrow1["CANCEL_YN"] = 0;
                    objUpdatedrow1["ENTBY"] = "";
                    objUpdatedrow1["EXCH_CODE"] = lcClass;
                    objUpdatedrow1["JV_BOOKTYPE"] = "IN";
                    objUpdatedrow1["DEBITACCODE"] = Convert.ToString(mList3.icclientcode);
                    objUpdatedrow1["AMOUNT"] = tnAmmount;
                    objUpdatedrow1["CREDITBCODE"] = "----";
                    objUpdatedrow1["NARRATION1"] = mList3.icnarration1;
                    objUpdatedrow1["NARRATION2"] = mList3.icnarration2;
                    objUpdatedrow1["NARRATION3"] = mList3.icnarration3;
                    objUpdatedrow1["NARRATION4"] = mList3.icnarration4;
                    objUpdatedrow1["AUTHBY"] = 0;
                    objUpdatedrow1["SERIESNO"] = 0;
                    objUpdatedrow1["TAGGING"] = 0;
                    objUpdatedrow1["TDSRATE"] = 0;
                    objUpdatedrow1["TDSBCODE"] = 0;
                    objUpdatedrow1["TDSACODE"] = 0;

                    loDataTable1.Rows.Add(objUpdatedrow1);

                    // The second row differs only in its debit account, which is the caller's
                    // tcDebitac; each item adds two rows, so three items yield six.
                    DataRow objUpdatedrow2 = loDataTable1.NewRow();
                    objUpdatedrow2["JV_SETNUMBMK"] = lcseriecode;
                    objUpdatedrow2["JV_DATE"] = tdJvdate;
                    objUpdatedrow2["POST_YN"] = "N";
                    objUpdatedrow2["CANCEL_YN"] = 0;
                    objUpdatedrow2["ENTBY"] = "";
                    objUpdatedrow2["EXCH_CODE"] = lcClass;
                    objUpdatedrow2["JV_BOOKTYPE"] = "IN";
                    objUpdatedrow2["DEBITACCODE"] = tcDebitac;
                    objUpdatedrow2["AMOUNT"] = tnAmmount;
                    objUpdatedrow2["CREDITBCODE"] = "----";
                    objUpdatedrow2["NARRATION1"] = mList3.icnarration1;
                    objUpdatedrow2["NARRATION2"] = mList3.icnarration2;
                    objUpdatedrow2["NARRATION3"] = mList3.icnarration3;
                    objUpdatedrow2["NARRATION4"] = mList3.icnarration4;
                    objUpdatedrow2["AUTHBY"] = 0;
                    objUpdatedrow2["SERIESNO"] = 0;
                    objUpdatedrow2["TAGGING"] = 0;
                    objUpdatedrow2["TDSRATE"] = 0;
                    objUpdatedrow2["TDSBCODE"] = 0;
                    objUpdatedrow2["TDSACODE"] = 0;

                    loDataTable1.Rows.Add(objUpdatedrow2);
                }
                // The helper's error text is checked once more after the loop. If mList2 is empty
                // the loop is skipped, and without an error the table comes back with columns but
                // no rows.
                _errmsg = _OraHelpLocal.gcErrormessage;

                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                else
                    return loDataTable1;
            }
            finally
            {
                #region "KILL"
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
        }
        #region  payment And reverse bank entries

        /// <summary>
        /// To get the bank movement entries
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns>
        public DataTable getpaymentmovmententries(string tcClientcode, DateTime tdEnddate)
        {
            DataTable loDataTable = new DataTable();
            string lcStr = string.Empty;

            try
            {
                dalLDClassLibrary objclssecbill = new dalLDClassLibrary(CurrUserObj);
                // Logged with the same label and code as updatepaymentmovmententries.
                objclssecbill.OptionHistory("PAYMENT MOVEMENT/PAYMENT REVERSAL", " ", 2738, "I", "", "", 0);
                dalderia loBusinessobj = new dalderia();
                // The business call gets the client code, the shared helper and the end date; its
                // table is returned only when the helper shows no error.
                loDataTable = loBusinessobj.ReverseBankentries(tcClientcode, _OraHelpLocal, tdEnddate);

                _errmsg = _OraHelpLocal.gcErrormessage;

                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                else
                    return loDataTable;
            }
            catch (Exception)
            {
                // Any exception, including the one thrown above, ends up here. When gcErrormessage
                // carries the error flag it is thrown with that message; otherwise it is rethrown
                // as it is.
                _errmsg = _OraHelpLocal.gcErrormessage;
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                throw;
            }
            finally
            {
                DBConnection.Kill(_OraHelpLocal);
            }
        }

        #endregion
        #region Dividend allocation
        /// <summary>
        /// To get the dividends allocation information
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tdUptodate"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public DataTable getDividendReco(string tcClientcode, DateTime tdUptodate)
        {
            DataTable loDataTable = new DataTable();
            string lcStr = string.Empty;

            try
            {
                dalLDClassLibrary objclssecbill = new dalLDClassLibrary(CurrUserObj);
                // Logged under the same label as the payment movement methods but with its own
                // code.
                objclssecbill.OptionHistory("PAYMENT MOVEMENT/PAYMENT REVERSAL", " ", 2766, "I", "", "", 0);
                DividendAllocation loBusinessobj = new DividendAllocation();
                // Reconciliation runs for one client up to tdUptodate on the shared helper.
                loDataTable = loBusinessobj.Dividendreconcilation(tcClientcode, _OraHelpLocal, tdUptodate);

                _errmsg = _OraHelpLocal.gcErrormessage;

                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
            }
            catch (Exception)
            {
                // As in getpaymentmovmententries, the exception surfaces with the helper's message
                // when it carries the error flag, and as it is otherwise.
                _errmsg = _OraHelpLocal.gcErrormessage;
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                throw;
            }
            finally
            {
                DBConnection.Kill(_OraHelpLocal);
            }
            #region "KILL"
            // Reached only when no exception escaped, so the table returned always comes from a
            // call whose error text passed the check.
            return loDataTable;
            #endregion "KILL"
        }
        #endregion
        /// <summary>
        /// To update the payment movement / reversal entries
        /// </summary>
        /// <param name="tcxmlfilename"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcJvseriescode"></param>
        /// <param name="tcDebitac"></param>
        /// <param name="tcNarration1"></param>
        /// <param name="tcNarration2"></param>
        /// <param name="tcNarration3"></param>
        /// <param name="tcNarration4"></param>
        /// <param name="tdJvdate"></param>
        /// <param name="Receiptseriescode"></param>
        /// <param name="tcbankcode"></param>
        /// <param name="tcChequenumber"></param>
        /// <returns></returns>
        public DataSet updatepaymentmovmententries(string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac,
                                                   string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4,
                                                   DateTime tdJvdate, string Receiptseriescode, string tcbankcode, string tcChequenumber)
        {
            // Replaced by the data set from UpdateReverseBankentries; it is returned only after
            // the error check in the try passes.
            DataSet loDataset = new DataSet();

            try
            {
                dalLDClassLibrary objclssecbill = new dalLDClassLibrary(CurrUserObj);
                objclssecbill.OptionHistory("PAYMENT MOVEMENT/PAYMENT REVERSAL", " ", 2738, "I", "", "", 0);
                dalderia loBusinessobj = new dalderia();
                // A JV series code and a receipt series code are forwarded together with the bank
                // code and cheque number, all in one business call on the shared helper.
                loDataset = loBusinessobj.UpdateReverseBankentries(_OraHelpLocal, tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac,
                                                                   tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate,
                                                                   Receiptseriescode, tcbankcode, tcChequenumber);

                _errmsg = _OraHelpLocal.gcErrormessage;

                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
            }
            catch (Exception)
            {
                // Errors without the flag are rethrown as they are, so the caller never receives
                // a data set from a failed update.
                _errmsg = _OraHelpLocal.gcErrormessage;
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
                throw;
            }
            finally
            {
                #region "KILL"
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
            return loDataset;
        }
        /// <summary>
        /// To get the POA instructions
        /// </summary>
        /// <param name="tcXmlfile"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tdTransactiondate"></param>
        /// <param name="tcSeriescode"></param>
        /// <param name="tcSeriestag"></param>
        /// <param name="tcExchcode"></param>
        /// <param name="tcNarrationline1"></param>
        /// <param name="tcNarrationline2"></param>
        /// <param name="tcNarrationline3"></param>
        /// <param name="tcNarrationline4"></param>
        /// <param name="tcDebitac"></param>
        /// <param name="tcOutputfile"></param>
        /// <returns></returns>
        public DataTable getPoaInstructions(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode,
                                            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2,
                                            string tcNarrationline3, string tcNarrationline4, string tcDebitac, out string tcOutputfile)
        {
            DataTable loDataTable = new DataTable();

            try
            {
                dalLDClassLibrary LDobj = new dalLDClassLibrary(CurrUserObj);
                // The history text records the transaction date in dd-MM-yyyy form.
                LDobj.OptionHistory("POA Instructions", " For the Date " + tdTransactiondate.ToString("dd-MM-yyyy"), 1458, "I", "", "", 0);

                poainstructions loBusinessobj = new poainstructions();
                // The shared helper is the first argument and a newly created helper the last,
                // with the literals 0 and N in between. tcOutputfile is assigned only through this
                // call's out argument, and the new helper is not passed to Kill here.
                loDataTable = loBusinessobj.jvforblockfinance(_OraHelpLocal, tcXmlfile, tcFilepath, 0, tdTransactiondate, tcSeriescode, tcSeriestag,
                                                              tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                                                              tcDebitac, out tcOutputfile, "N", new Ldcommon.ldclasslibrary());

                _errmsg = _OraHelpLocal.gcErrormessage;

                // There is no catch in this method, so an exception from the business call reaches
                // the caller unchanged once finally has killed the connection.
                if (ErrorHelper.HasError(_errmsg))
                    throw new Exception(_errmsg);
            }
            finally
            {
                #region "KILL"
                DBConnection.Kill(_OraHelpLocal);
                #endregion "KILL"
            }
            return loDataTable;
        }
    }
}
