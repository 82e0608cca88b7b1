/*
 * Provides the database reads and writes behind automatic cash and bank cheque handling. It reads
 * firm lock data and firm options, account codes, client account and detail types, cheque details
 * and client lists. It also validates a client and cheque combination and generates new cheque
 * numbers through the LD_AutoCheque stored procedure. The constructor must run first: it stores
 * the current user, whose FirmNumber, FinancialYear and UserName scope every query, and it
 * prepares the shared myDB and myLDClassLibrary objects. Most queries are built as text and run
 * through myLDClassLibrary. Its gcErrormessage is then checked and turned into an exception, and
 * every data method passes the library to DBConnection.Kill in a finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Data-access class for the automatic cash/bank feature; one instance is tied to one user and
    /// reuses the same myDB and myLDClassLibrary across all of its method calls.
    /// </summary>
    public class dalAutoCshBank : DalDispose
    {
        /// <summary>
        /// Backing store for CurrUserObj, hidden from the debugger's variable windows; every query
        /// reads the firm number, financial year or user name from it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private modUser _currUserObj;

        #region Declarations
        /// <summary>
        /// Enterprise Library database used for the direct SQL reads in fnClientValidate and for
        /// the LD_AutoCheque stored procedure call; set once in the constructor from the current
        /// user.
        /// </summary>
        Database myDB;
        /// <summary>
        /// Shared query runner used by most methods through Ld_Datatable, gcErrormessage and
        /// Loginoperatorfilter; it is created and connected only in the constructor, while each
        /// method hands it to DBConnection.Kill when it finishes.
        /// </summary>
        Ldcommon.ldclasslibrary myLDClassLibrary = null;
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Order matters here: the user is stored before DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it, and myLDClassLibrary must exist before it is passed
        /// to Initconnection.
        /// </summary>
        public dalAutoCshBank(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            myDB = DBHelper.GetDatabase(CurrUserObj);
            myLDClassLibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, myLDClassLibrary, "");
        }
        /// <summary>
        /// Current user whose firm number, financial year and user name are joined into every query
        /// text built by this class.
        /// </summary>
        public modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }
        #endregion

        #region Methods

        /*Method Name: getLockDate
         * Purpose: Retrives LockDate 
         */
        public DataTable getLockDate()
        {            
            try
            {
                DataTable myTable = new DataTable();
                string myMessage = string.Empty;
                string mySQLString = string.Empty;
                // Builds an anonymous block that declares a ref cursor and passes it, together
                // with the quoted firm number, to LD_Firmoption_lock; Ld_Datatable runs the block
                // text.
                mySQLString += "Declare   vCursor		Sys_refcursor; Begin LD_Firmoption_lock (";
                mySQLString = mySQLString + "'" + fnQuote(CurrUserObj.FirmNumber) + "',vCursor); End;";
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                // A non-empty error from the library becomes an exception, so callers get either
                // the table or a thrown message, never a table with an error beside it.
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;
            }
            finally
            {
                // Runs whether the query succeeds or throws, so the library is always handed back
                // through DBConnection.Kill.
                DBConnection.Kill(myLDClassLibrary);
            }
        }

        /*========================================================================
               Procedure Name :getCashBank                                
               Purpose        : Retrives valid account code from mcash         
        =========================================================================*/

        public DataTable getCashBank()
        {
            try
            {
                DataTable myTable = new DataTable();
                string myMessage = string.Empty;
                string mySQLString = string.Empty;
                mySQLString += "Declare   vCursor		Sys_refcursor; Begin ";
                // Calls Ld_upld_accode for the current firm with the fixed 'E' argument and the
                // cursor, in the same anonymous block pattern as getLockDate.
                mySQLString = mySQLString + "Ld_upld_accode ('" + fnQuote(CurrUserObj.FirmNumber) + "' ,'E' ,vCursor); End;";
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;
            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }
        }

        /*========================================================================
                  Procedure Name : getFirmBehaviour                                
                  Purpose        : Retrives Receipt/Payment Cheque Prefix Option from Firmoption      
           =========================================================================*/

        public DataTable getFirmBehaviour()
        {
            try
            {
                DataTable myTable = new DataTable();
                string myMessage = string.Empty;
                string mySQLString = string.Empty;
                // Reads the firm's Cheque_Cash_Transfer option row: the option value, the upload
                // file name, the column settings File1_Col1 to File1_Col9 and File1_Prefix; the
                // result has no row when the firm has no such option.
                mySQLString += "Select Optionvalue,Upload_file,File1_Col1,File1_Col2,File1_Col3,File1_Col4,File1_Col5,File1_Col6,File1_Prefix,File1_Col7,File1_Col8,File1_Col9 ";
                mySQLString = mySQLString + " from Firmoption where  optionname='Cheque_Cash_Transfer' and Firmnumber='" + fnQuote(CurrUserObj.FirmNumber) + "'";
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;
            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }

        }


        /// <summary>
        /// Checks one client/cheque entry and returns "Yes" when every check passes, otherwise the
        /// message of the first failed check. p_str holds client code, branch code, cheque number
        /// and a cheque-by flag separated by "^"; fewer than four parts makes the indexing throw.
        /// The incoming p_Error value is never read, because each path assigns it before returning.
        /// </summary>
        public string fnClientValidate(string p_str, string p_Error)
        {

            try
            {
                DataSet myDataSet = new DataSet();
                myDataSet = null;
                DbCommand myDBCommand = null;
                // StringSplitOptions.None keeps empty parts, so "C1^^^O" still gives four entries
                // with empty branch and cheque fields.
                string[] str = p_str.Split(new string[] { "^" }, StringSplitOptions.None);
                string myClientcode = str[0];
                string myBranchCode = str[1];
                string myChequeNo = str[2];
                string myCheqby = str[3].ToString();
                string mySQLString = "";
                // The "O" flag adds a stricter first check: a payable-linked cashbank row must
                // exist for this client with this exact cheque number before the general checks
                // run.
                if (myCheqby == "O")
                {
                    mySQLString = "";
                    mySQLString = mySQLString + "select accode from mcashbank , payable where pay_firm_no=firm_no  and pay_trans_no=trans_no and ";
                    mySQLString = mySQLString + "firm_no='" + fnQuote(CurrUserObj.FirmNumber) + "' and cd_no='" + fnQuote(myClientcode) + "' and cheq_dd_no='" + fnQuote(myChequeNo) + "'";
                    mySQLString = mySQLString + myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                    myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                    myDataSet = myDB.ExecuteDataSet(myDBCommand);
                    if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                    {
                        p_Error = "Yes";
                    }
                    else
                    {
                        p_Error = "The Given Cheque Number is not available for this client";
                        return p_Error;
                    }
                }
                // This general check runs for every flag: the client must have at least one
                // payable-linked cashbank row in the firm, whatever its cheque number.
                mySQLString = "";
                mySQLString = mySQLString + "select accode from mcashbank , payable where pay_firm_no=firm_no  and pay_trans_no=trans_no and ";
                mySQLString = mySQLString + "firm_no='" + fnQuote(CurrUserObj.FirmNumber) + "' and cd_no='" + fnQuote(myClientcode) + "'";
                mySQLString = mySQLString + myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                myDataSet = myDB.ExecuteDataSet(myDBCommand);
                if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                {
                    p_Error = "Yes";
                }
                else
                {
                    p_Error = "The Given Cheque Number is not available";
                    return p_Error;
                }
                mySQLString = "";
                // Checks whether the code is itself a cashbank account of the firm; only then does
                // validation continue to the client checks below.
                mySQLString = "Select * from MCashbank WHERE Acc_FirmNumber = '" + fnQuote(CurrUserObj.FirmNumber) + "' and AcCode='" + fnQuote(myClientcode) + "'";
                myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                myDataSet = myDB.ExecuteDataSet(myDBCommand);
                if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                {
                    p_Error = "Yes";
                }
                else
                {
                    mySQLString = "";
                    // The code is not a cashbank account: a matching Bankbranch account only
                    // changes which error text is returned, and both branches return a failure.
                    mySQLString += "Select Ac_code,Ac_name from Bankbranch a  ";
                    mySQLString = mySQLString + "where clfirmnumber= '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                    mySQLString = mySQLString + " and ac_code = '" + fnQuote(myClientcode) + "' ";
                    mySQLString += myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                    myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                    myDataSet = myDB.ExecuteDataSet(myDBCommand);
                    if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                    {
                        p_Error = "The entered code occurred invalid client code ";
                        return p_Error;
                    }
                    p_Error = "The entered code occurred invalid basic code ";
                    return p_Error;
                }
                mySQLString = "";
                // A Client row with this code whose Cl_Uid is the logged-in user name makes the
                // code not allowed, so this check blocks rather than permits.
                mySQLString += "Select ClCode,Ac_name from Client ";
                mySQLString = mySQLString + "where Cl_Uid='" + fnQuote(CurrUserObj.UserName) + "' ";
                mySQLString = mySQLString + "and clcode='" + fnQuote(myClientcode) + "'";
                myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                myDataSet = myDB.ExecuteDataSet(myDBCommand);
                if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                {
                    p_Error = "The entered code is not allowed for this user";
                    return p_Error;
                }
                // Provisional pass; the branch check that follows can still replace it with an
                // error.
                p_Error = "Yes";
                mySQLString = "";
                // Looks for the client in the current firm under the branch code from p_str; this
                // decides which of the two Bankbranch checks below is applied.
                mySQLString += "Select Clfirmnumber,ClCode,Ac_name from Client ";
                mySQLString = mySQLString + "where clcode='" + fnQuote(myClientcode) + "'";
                mySQLString = mySQLString + " and ClientFirmnumber='" + fnQuote(CurrUserObj.FirmNumber) + "'";
                mySQLString = mySQLString + " and Branch_Cd='" + fnQuote(myBranchCode) + "'";
                myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                myDataSet = myDB.ExecuteDataSet(myDBCommand);
                if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                {
                    mySQLString = "";
                    // The client matches firm and branch, and it must also have a Bankbranch
                    // account for the firm to pass.
                    mySQLString += "Select Ac_code,Ac_name from Bankbranch a  ";
                    mySQLString = mySQLString + "where clfirmnumber= '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                    mySQLString = mySQLString + " and ac_code = '" + fnQuote(myClientcode) + "' ";
                    mySQLString += myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                    myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                    myDataSet = myDB.ExecuteDataSet(myDBCommand);
                    if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                    {
                        p_Error = "Yes";
                    }
                    else
                    {
                        p_Error = "The entered code occurred invalid basic code ";
                        return p_Error;
                    }
                }
                else
                {
                    mySQLString = "";
                    // The client does not match this branch: a Bankbranch account for the code
                    // reports a wrong branch, and with no such account it reports an invalid basic
                    // code; both return a failure.
                    mySQLString += "Select Ac_code,Ac_name from Bankbranch a  ";
                    mySQLString = mySQLString + "where clfirmnumber= '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                    mySQLString = mySQLString + " and ac_code = '" + fnQuote(myClientcode) + "' ";
                    mySQLString += myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                    myDBCommand = myDB.GetSqlStringCommand(mySQLString);
                    myDataSet = myDB.ExecuteDataSet(myDBCommand);
                    if (myDataSet != null && myDataSet.Tables[0].Rows.Count != 0)
                    {
                        p_Error = "Invalid Branch Code";
                        return p_Error;
                    }
                    p_Error = "The entered code occurred invalid basic code ";
                    return p_Error;
                }


                // Reached only along the passing path, where p_Error holds "Yes".
                return p_Error;
            }
            finally
            {
                // Every return above, passing or failing, goes through here, so the library is
                // released once per validation.
                DBConnection.Kill(myLDClassLibrary);
            }
        }
        /*========================================================================
                    Procedure Name : getClientDetails                              
                    Purpose        : Retrieves AccountTypes etc. of the client 
             =========================================================================*/

        public DataTable getClientDetails(Int32 tnRowHandle, string tcClientCode)
        {
            DataTable myTable = new DataTable();
            string myMessage = string.Empty;
            string mySQLString = string.Empty;
            try
            {
                // The text sent to Ld_Datatable holds a block that calls LD_Trans_AccountType with
                // the row handle and a cursor, followed by a select from LTEMP_ACTBILL filtered by
                // firm and client.
                mySQLString = "Declare   ";
                mySQLString = mySQLString + "vCursor		Sys_refcursor; " + "Begin ";
                mySQLString = mySQLString + "LD_Trans_AccountType(" + tnRowHandle.ToString() + " ";
                mySQLString = mySQLString + ",vCursor); End;";
                // Renames ItemString to AccountTypes and ItemValue to DetailTypeBranch, so callers
                // read the columns by these aliases.
                mySQLString = mySQLString + " Select ItemString as AccountTypes,ItemValue as DetailTypeBranch from LTEMP_ACTBILL where ";
                mySQLString = mySQLString + " FIRM_NO= '" + fnQuote(CurrUserObj.FirmNumber) + "' AND CD_NO= '" + fnQuote(tcClientCode) + "'";
                mySQLString = mySQLString + myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;
            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }
        }
        /*========================================================================
                     Procedure Name : getClBankDetails                              
                     Purpose        : Retrieves DetailType of the client 
              =========================================================================*/

        public DataTable getClBankDetails(Int32 tnRowHandle, string tcClientCode)
        {
            DataTable myTable = new DataTable();
            string myMessage = string.Empty;
            string mySQLString = string.Empty;
            try
            {
                // Calls LD_Trans_DetailType with only the cursor, then unions the LTEMP_ACTBILL
                // detail values of the code matched as a Client code with those of the code
                // matched as a cashbank account code. The union removes duplicate values.
                mySQLString += "DECLARE";
                mySQLString += "		vCursor			Sys_refcursor;";
                mySQLString += "Begin ";
                mySQLString += "LD_Trans_DetailType(";
                mySQLString += "vCursor); End;";
                mySQLString += "select Itemvalue as DetailType from LTEMP_ACTBILL inner join client";
                mySQLString = mySQLString + " on Firm_no = Clfirmnumber where Firm_no = '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                mySQLString = mySQLString + " and cd_no = '" + fnQuote(tcClientCode) + "'";
                mySQLString += " and cd_no = client.clcode union ";
                mySQLString += "select Itemvalue as DetailType from LTEMP_ACTBILL inner join mcashbank on FIRM_NO = ";
                mySQLString = mySQLString + "clfirmnumber where Firm_no = '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                mySQLString = mySQLString + " and cd_no = '" + fnQuote(tcClientCode) + "'";
                mySQLString += " and mcashbank.acCOde = cd_no";
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;
            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }
        }

        /*========================================================================
                  Procedure Name : getChequeDetails
                 Purpose        : Retrives the details of cheque in respect of client code and cheuque no
          =========================================================================*/
        public DataTable getChequeDetails(string tcAcCode, string tcCheque)
        {
            DataTable myTable = new DataTable();
            string myMessage = string.Empty;
            string mySQLString = string.Empty;
            try
            {
                // Selects cheque rows of the firm for one account code and cheque number. Rows
                // with a null Cheq_Dd_No are excluded, so an empty cheque argument matches
                // nothing.
                mySQLString = mySQLString + "SELECT ACCODE ,CashBank.NARRATION ,CASHBANK.PAY_CLCODE ,CashBank.Cheq_Dd_No ,";
                mySQLString = mySQLString + "CashBank.Pay_Bank_Srno ,CashBank.Mode_Pay_Rec ,CashBank.Cheq_Dd_Dt ,CashBank.BANKSRNO,CashBank.SERIESBRCODE ";
                mySQLString = mySQLString + "FROM MCashbank  CashBank WHERE Cheq_Dd_No IS NOT NULL And Acc_FirmNumber = '" + fnQuote(CurrUserObj.FirmNumber) + "'";
                mySQLString = mySQLString + " And AcCode = '" + fnQuote(tcAcCode) + "'";
                // The lower date bound joins '01-APR-' with the first four characters of
                // FinancialYear, limiting rows to receipts dated from the start of that financial
                // year; a FinancialYear shorter than four characters makes Substring throw.
                mySQLString = mySQLString + " And Cheq_Dd_No = '" + fnQuote(tcCheque) + "' And PAY_REC_DT >= '01-APR-" + fnQuote(CurrUserObj.FinancialYear.Substring(0, 4)) + "'";
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;

            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }
        }

        /*========================================================================
             Procedure Name : getClientFilter                                
             Purpose        : Retrives datatable           
        =========================================================================*/
        public DataTable getClientFilter(int tnCorrelate, string tcSeriesBrCode, string tcSearchFilter)
        {
            DataTable myTable = new DataTable();
            string myMessage = string.Empty;
            string mySQLString = string.Empty;
            try
            {
                // Lists client names and codes of the current firm; the login operator filter text
                // is appended right after the firm condition, before the optional branch and
                // search conditions.
                mySQLString = "SELECT Ac_name,ClCode ";
                mySQLString = mySQLString + " FROM CLIENT ";
                mySQLString = mySQLString + " WHERE ClientFirmNumber='" + fnQuote(CurrUserObj.FirmNumber) + "' ";
                mySQLString += myLDClassLibrary.Loginoperatorfilter("Mcashbank", "Pay_uid", 1, true);
                // Only a correlate value of exactly 1 limits the list to the given series branch;
                // any other number leaves all branches in.
                if (tnCorrelate == 1)
                {
                    mySQLString = mySQLString + " and Branch_Cd='" + fnQuote(tcSeriesBrCode) + "'";
                }
                // An empty filter and "T" both add CLCODE IS NULL. "B" keeps coded clients whose
                // GROUP_BY does not start with BA. Any other value is matched as a prefix of
                // CL_TYPE4, for example "R" adds CL_TYPE4 LIKE 'R%'. A null filter reaches the
                // last case and fnQuote returns null, which concatenates as empty text and gives
                // LIKE '%'.
                if (tcSearchFilter == "")
                {
                    mySQLString = mySQLString + "  AND CLCODE IS NULL";
                }
                else
                {

                    if (tcSearchFilter == "T")
                    {
                        mySQLString = mySQLString + "  AND CLCODE IS NULL";
                    }
                    else
                    {
                        if (tcSearchFilter == "B")
                        {
                            mySQLString = mySQLString + " AND CLCODE IS NOT NULL AND GROUP_BY NOT LIKE 'BA%'";
                        }
                        else
                        {
                            mySQLString = mySQLString + " AND CL_TYPE4 LIKE '" + fnQuote(tcSearchFilter) + "%'";
                        }
                    }
                }
                myTable = myLDClassLibrary.Ld_Datatable(mySQLString);
                myMessage = myLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(myMessage)) { throw new Exception(myMessage); }
                return myTable;

            }
            finally
            {
                DBConnection.Kill(myLDClassLibrary);
            }
        }




        /*========================================================================
                 Procedure Name : UpdateAutoCashBank                              
                 Purpose        : To generate auto cheque numbers in CashBank and Payables table       
          =========================================================================*/
        public string UpdateAutoCashBank(string p_ComionStr, string p_LoginDet, string p_Str, ref string p_msg)
        {
            // Result is "Yes" after every login entry has been sent, or the library error text on
            // an early return; exceptions are rethrown rather than returned.
            string myMessage = null;
            DbCommand myDBCommand = null;
            string mySQLString = "";
            try
            {
                // p_LoginDet holds "^"-separated entries, each split further on "{FSP}";
                // p_ComionStr holds shared "^"-separated values, of which indexes 0 to 5 and 8 are
                // read.
                string[] Logstr = p_LoginDet.Split(new string[] { "^" }, StringSplitOptions.None);
                string[] Commonstr = p_ComionStr.Split(new string[] { "^" }, StringSplitOptions.None);
                DataTable rsBank_AcCode = new DataTable();
                // The maker/checker flag for "CBPAY" is read once, then sent both inside the
                // transaction string and as vCreatedBY for every entry.
                string MyApp_Controlcheque = new dalCashBankPayDetails(CurrUserObj).CheckerMakerFlag("CBPAY");
                // Stops at Length - 2, so the part after the last "^" is skipped: "a^b^" splits
                // into "a", "b" and "", and only "a" and "b" are processed. A string with no "^"
                // gives one part and no iteration.
                for (int i = 0; i <= Logstr.Length - 2; i++)
                {

                    // Each entry must have at least eleven {FSP}-separated fields, since indexes 0
                    // to 10 are read below.
                    String[] aa = Regex.Split(Logstr[i], "{FSP}");
                    String strbranchCode = "";
                    String strBranchPart = "";
                    string myNewChequeNo = "";
                    // The new cheque number begins with Commonstr[2] right-padded with zeros to
                    // five characters, for example "AB" becomes "AB000".
                    myNewChequeNo += fnFill(Commonstr[2], "0", 5, "R");
                    rsBank_AcCode = null;
                    // The query text for dalLDClassLibrary.LD_DataTable is Commonstr[0],
                    // Commonstr[1] and Commonstr[2] joined by "$$", not SQL built here.
                    mySQLString = "" + Commonstr[0] + "$$" + Commonstr[1] + "$$" + Commonstr[2] + "";
                    rsBank_AcCode = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mySQLString, true);
                    // Continues only when the first two characters of myLDClassLibrary's
                    // gcErrormessage are "LD"; any other text is returned as the result at once. A
                    // message shorter than two characters makes Substring throw, which the catch
                    // rethrows.
                    if (myLDClassLibrary.gcErrormessage.Substring(0, 2) == "LD")
                    {
                        if (rsBank_AcCode != null)
                        {
                            if (rsBank_AcCode.Rows.Count > 0)
                            {
                                // The first column of the first row, trimmed and left-padded to
                                // seven digits, completes the number: "AB000" plus "42" gives
                                // "AB0000000042". With no row the number stays five characters
                                // long.
                                myNewChequeNo += fnFill(rsBank_AcCode.Rows[0][0].ToString().Trim(), "0", 7, "L");
                            }
                        }
                        // The array string is rebuilt from entry fields 0, 1, 5, 2, 4, 6, 7, 8 and
                        // 9 in that order, using the "^" and {FSP} separators and a long run of
                        // trailing "^", and is passed to the procedure as vArrSTR.
                        strBranchPart = aa[0] + "^^" + aa[1] + "^" + aa[5] + "{FSP}" + aa[2] + "{FSP}" + aa[4] + "{FSP}" + aa[6] + "{FSP}";
                        strBranchPart = strBranchPart + aa[7] + "{FSP}" + aa[8] + "{FSP}" + aa[9] + "^^^^^^^^^^^^^^^^^^^";
                        // The transaction string for vTranscode carries, in this order,
                        // Commonstr[5], the new cheque number, Commonstr[3], Commonstr[4], entry
                        // fields 10, 5 and 1, the maker/checker flag and Commonstr[8], each
                        // followed by {FSP}.
                        strbranchCode = Commonstr[5] + "{FSP}" + myNewChequeNo + "{FSP}" + Commonstr[3] + "{FSP}" + Commonstr[4] + "{FSP}" + aa[10] + "{FSP}" + aa[5] + "{FSP}" + aa[1]
                            + "{FSP}" + MyApp_Controlcheque + "{FSP}" + Commonstr[8] + "{FSP}";

                        // The procedure is called with typed parameters instead of joined SQL
                        // text, one call per login entry, each on a new command.
                        myDBCommand = myDB.GetStoredProcCommand("LD_AutoCheque");
                        myDB.AddInParameter(myDBCommand, "vFirmId", DbType.String, CurrUserObj.FirmNumber);
                        myDB.AddInParameter(myDBCommand, "vFy", DbType.String, CurrUserObj.FinancialYear);
                        myDB.AddInParameter(myDBCommand, "vAcccode", DbType.String, myNewChequeNo);
                        myDB.AddInParameter(myDBCommand, "vTranscode", DbType.String, strbranchCode);
                        myDB.AddInParameter(myDBCommand, "vArrSTR", DbType.String, strBranchPart);
                        myDB.AddInParameter(myDBCommand, "vIPAddress", DbType.String, "");
                        myDB.AddInParameter(myDBCommand, "vCreatedBY", DbType.String, MyApp_Controlcheque);
                        OracleParameter myReturn = ((OracleCommand)myDBCommand).Parameters.Add("vErr", OracleDbType.Blob, null, ParameterDirection.Input);
                        // Each generated number is added to p_msg with an HTML line break, so the
                        // caller gets one number per line followed by the closing text added after
                        // the loop.
                        p_msg = p_msg + myNewChequeNo + "<br>";
                        bllBase.FileWrite("test.txt0", strbranchCode + "      " + strBranchPart);
                        // The returned count is not used; a failure inside the procedure shows up
                        // only as an exception from ExecuteNonQuery.
                        int retVal = myDB.ExecuteNonQuery(myDBCommand);
                    }
                    else
                    {
                        return myLDClassLibrary.gcErrormessage;
                    }
                }
                // The heading text comes after the list of numbers because it is appended once the
                // loop has finished.
                p_msg = p_msg + "Newly Generated Cheque No's";
                string myReason = "Recreate cash cheque During Autoced";
                // One history record is written per run, after all entries, under the "REC_BANK"
                // option with the fixed reason and the code 5555.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("REC_BANK", myReason, 5555, "Autoced", "", "", 0, true, 1);
                myMessage = "Yes";
            }
            catch (Exception ex)
            {
                myMessage = ex.Message;
                // The message is stored before rethrowing, but the rethrow means the return below
                // is reached only on success or after the early return.
                throw ex;
            }
            finally
            {
                // Only the last command built in the loop is still referenced here, so only that
                // one is disposed.
                if (myDBCommand != null) myDBCommand.Dispose();
                DBConnection.Kill(myLDClassLibrary);
            }
            return myMessage;
        }

        /// <summary>
        /// Pads p_str with p_fill until it reaches p_No characters: "L" adds the padding on the
        /// left and any other value adds it on the right. For example ("345","0",7,"L") gives
        /// "0000345" and ("12","0",5,"R") gives "12000". A string already p_No characters or longer
        /// comes back unchanged, and a null p_str throws.
        /// </summary>
        public string fnFill(String p_str, String p_fill, Int32 p_No, String p_Just)
        {
            for (Int32 i = p_str.Length; i <= p_No - 1; i++)
            {
                if (p_Just == "L")
                    p_str = p_fill + p_str;
                else
                    p_str = p_str + p_fill;
            }
            return p_str;
        }

        /// <summary>
        /// Doubles each single quote so a value such as O'Neil stays inside the '...' literals
        /// these queries build; null comes back as null, which string concatenation turns into
        /// empty text.
        /// </summary>
        private static string fnQuote(string p_str)
        {
            return p_str == null ? null : p_str.Replace("'", "''");
        }
        #endregion
    }
}
