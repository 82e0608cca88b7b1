/*
 * Saves and reads the print layout of pre-printed cheques, one row per bank, and reads or merges
 * one option profile per operator. Every query is built as SQL text by joining strings, and text
 * values go through SqlText first. Rows are always scoped by the company id and a firm number
 * taken from this instance, never from the caller's objects. The cheque save and the profile merge
 * report their outcome as a returned string instead of throwing. The profile read throws on error
 * and always calls DBConnection.Kill on the same mDbConnDAL that the profile merge later takes
 * gcConn from, so the order of calls on one instance can matter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Reads and saves pre-printed cheque layouts in LD_PREPRINTEDCHEQUESETUP and operator branch
    /// profiles in LD_BRANCHCOMMONOPTIONS. The cheque methods go through the Enterprise Library
    /// Database, and the profile methods go through mDbConnDAL.
    /// </summary>
    public class DalPrePrintedChqSetupWin : DalDispose
    {
        #region Variable Declaration

        /// <summary>
        /// Built from the current user by DBHelper.GetDatabase in the constructor. SaveChequeSetup
        /// opens connections from it, and getChequeSetup runs its query through it.
        /// </summary>
        private Database mDataBase;
        /// <summary>
        /// Set only by getBranchOptProfile, from gcErrormessage after its query, so the last error
        /// text stays on the instance after the call. getChequeSetup declares a local of the same
        /// name and never writes here.
        /// </summary>
        private string strMessage;
        /// <summary>
        /// Supplies gcConn, gcCompID and gcFirmNo to the SQL built below.
        /// </summary>
        private Ldcommon.ldclasslibrary mDbConnDAL = null;
        /// <summary>
        /// Shared by every method and disposed in their finally blocks, so one instance should not
        /// run two methods at the same time.
        /// </summary>
        private DbCommand dbCmd = null;
        /// <summary>
        /// The user given to the constructor. Its FirmNumber scopes the cheque delete and insert
        /// and the profile read and merge, and it is passed to every dalLDClassLibrary created for
        /// history logging.
        /// </summary>
        private modUser _currentUser = null;

        #endregion

        #region Constructor

        // ---------------------------------------------------------------------
        // Purpose : Constructor to initialize DB Connection
        // Input Parameters : modUser currUser (current user and company settings)
        // Return : Void
        // -----------------------------------------------------------------
        public DalPrePrintedChqSetupWin(modUser currUser)
        {
            //ldclasslibrary
            mDbConnDAL = new Ldcommon.ldclasslibrary();
            // Stored before the next step because GetDatabase reads the user from this field.
            _currentUser = currUser;
            //get Database connection via Enterprice Lib
            mDataBase = DBHelper.GetDatabase(_currentUser);

            //get current Ora-connection mDbConnDAL.gcConn
            string strMsg = DBConnection.Initconnection(currUser, mDbConnDAL, "");
        }


        #endregion Constructor


        #region SavePrePrintedChqSetup-Check


        /***********************************************
         Purpose   :   Save / Update Cheque SetUp
         **********************************************/
        public string SaveChequeSetup(PrePrintedChqWinSC lst, List<PrePrintedChqWinSC> lstBank
                                        , List<PrePrintedChqWinSC> lstBranch, bool ChkGlobalCheck)
        {

            // Only three outcomes reach the caller: null, "Y", or the message of the first
            // exception raised.
            string strRetVal = null;
            string lcSql = string.Empty;

            Oracle.ManagedDataAccess.Client.OracleTransaction sTrans = null;
            // Declared outside the try so that the catch can roll back the open transaction and
            // the finally can dispose the connection.
            DbConnection dbConn = null;
            DbTransaction dbTrans = null;

            // The history entry, the connection open and every statement share one try, so a
            // failure at any of these steps comes back as the returned text.
            try
            {
                string strSql = string.Empty;

                // A new dalLDClassLibrary is built from the same user on each call, and only its
                // OptionHistory is used here.
                dalLDClassLibrary lObj = new dalLDClassLibrary(_currentUser);
                // Recorded before any change, so the attempt is logged even when the save fails.
                lObj.OptionHistory("ept.aspx", "412E2D232F001F61151E8C0D34414A652F5E2F780E40", 2494, "0", "", "", 0, true, 1);


                // Each call opens its own connection instead of keeping one on the instance. Every
                // transaction below is begun on it, so a bank's delete and insert always share one
                // connection.
                dbConn = mDataBase.CreateConnection();
                // Opened explicitly because ADO.NET requires an open connection before
                // BeginTransaction can be called on it.
                dbConn.Open();

                // Global mode copies the single layout in lst to every bank in lstBank, and only
                // the bank code comes from the list item. An empty list runs no statement and the
                // method returns null, not "Y".
                if (ChkGlobalCheck == true)
                {
                    // Each bank's delete and insert run in a transaction of their own. An exception
                    // rolls back that bank and ends the loop, so banks already handled keep the new
                    // layout and the rest keep their old one.
                    foreach (var lstBk in lstBank)
                    {
                        // Removes every row for this bank code in this company and firm, whatever
                        // its branch, so after the
                        // insert below the bank has only that one row. Saving again replaces the
                        // layout instead of adding a second row.
                        dbTrans = dbConn.BeginTransaction();
                        strSql = "Delete from LD_PREPRINTEDCHEQUESETUP WHERE CBankCode = '" + SqlText(lstBk.cBankCode.Trim()) + "'";
                        // The company id goes in unquoted and the firm number quoted, the same way
                        // the insert below writes them. This lets the delete find the rows an
                        // earlier save created.
                        strSql = strSql + " AND NCOMPID = " + mDbConnDAL.gcCompID + " AND NFIRMNO = '" + _currentUser.FirmNumber + "'";
                        dbCmd = mDataBase.GetSqlStringCommand(strSql);
                        // Passing dbTrans makes the delete part of this bank's transaction, so
                        // nothing is removed for good until the Commit below.
                        mDataBase.ExecuteNonQuery(dbCmd, dbTrans);

                        // The list names 23 columns with CRE_DT last, and the values below must
                        // follow the same order. A column added here must also be added in the
                        // single-bank branch.
                        strSql = "INSERT INTO LD_PREPRINTEDCHEQUESETUP( NCOMPID, NFIRMNO, CBANKCODE, BRANCHCODE, CHEQUEHEIGHT";
                        strSql = strSql + ", CHEQUEWIDTH, CHEQUE_DTXPOSITION, CHEQUE_DTYPOSITION, CHEQUE_PAYEEXPOSITION, CHEQUE_PAYEEYPOSITION ";
                        strSql = strSql + ", CHEQUE_AMOUNTXPOSITION , CHEQUE_AMOUNTYPOSITION, CHEQUE_AMOUNTINWORDXPOSITION, CHEQUE_AMOUNTINWORDYPOSITION ";
                        strSql = strSql + ", CHEQUE_AMOUNTINWORDXPOSITION2,CHEQUE_AMOUNTINWORDYPOSITION2, CHEQUE_BEARERXPOSITION, CHEQUE_BEARERYPOSITION ";
                        strSql = strSql + ", ACCOUNTPAYABLE_XPOSITION, ACCOUNTPAYABLE_YPOSITION, ACCOUNTPAYABLE_PRINT, CHEQUE_BEARERPRINT, CRE_DT )";
                        // Company id and firm number are taken from this instance, not from lst,
                        // and the firm number goes in as quoted text.
                        strSql = strSql + " values(" + mDbConnDAL.gcCompID + ",'" + _currentUser.FirmNumber + "','" + SqlText(lstBk.cBankCode.Trim()) + "'";
                        // The branch code is stored as given, while the bank code is trimmed.
                        strSql = strSql + ",'" + SqlText(lst.BRANCHCODE) + "','" + SqlText(lst.cChequeHeight) + "','" + SqlText(lst.cChequeWidth) + "'";
                        // From here on every value comes from lst, so in global mode each bank
                        // gets the same dimensions, positions and branch code. Each value is
                        // written as a quoted literal of the model's text, with no numeric
                        // formatting applied.
                        strSql = strSql + ",'" + SqlText(lst.cChequeDtXPosition) + "','" + SqlText(lst.cChequeDtYPosition) + "'";
                        strSql = strSql + ",'" + SqlText(lst.cChequePayeeXPosition) + "','" + SqlText(lst.cChequePayeeYPosition) + "'";
                        strSql = strSql + ",'" + SqlText(lst.cChequeAmtXPosition) + "','" + SqlText(lst.cChequeAmtYPosition) + "'";
                        strSql = strSql + ",'" + SqlText(lst.cChequeAmtinWordXPosition) + "','" + SqlText(lst.cChequeAmtinWordYPosition) + "'";
                        // The model fields ending in 1 fill the table columns ending in 2.
                        strSql = strSql + ",'" + SqlText(lst.cChequeAmtinWordXPosition1) + "','" + SqlText(lst.cChequeAmtinWordYPosition1) + "'";
                        strSql = strSql + ",'" + SqlText(lst.cChequeBearerXPosition) + "','" + SqlText(lst.cChequeBearerYPosition) + "'";
                        strSql = strSql + ",'" + SqlText(lst.cAccountPayableXPosition) + "','" + SqlText(lst.cAccountPayableYPosition) + "'";
                        // Only an exact "Y" is stored as "Y". A "y", a null or any other value is
                        // saved as "N".
                        strSql = strSql + ",'" + (lst.cAccountPayablePrint == "Y" ? "Y" : "N") + "'";
                        strSql = strSql + ",'" + (lst.cChequeBearerPrint == "Y" ? "Y" : "N") + "'";
                        // sysdate stamps the row with the database server's clock, not the
                        // client's.
                        strSql = strSql + ", sysdate)";

                        // The command text now holds every value inline, and nothing is bound as a
                        // parameter.
                        dbCmd = mDataBase.GetSqlStringCommand(strSql);
                        // The row count is not checked. A statement that completes without
                        // throwing counts as success.
                        int intCnt = mDataBase.ExecuteNonQuery(dbCmd, dbTrans);
                        // The commit makes this bank's delete and insert permanent together before
                        // the next bank in the list is started.
                        dbTrans.Commit();
                        // Cleared right after the commit, so that if a later bank fails, the catch
                        // does not try to roll back a transaction that has already been committed.
                        dbTrans = null;
                        // This is set on every pass, but it only holds once the loop finishes,
                        // because a later failure replaces it with the exception message in the
                        // catch.
                        strRetVal = "Y";
                    }
                }
                else
                {
                    // Single-bank mode uses lst's own bank code for both the delete and the
                    // insert.
                    dbTrans = dbConn.BeginTransaction();
                    // The same delete-then-insert pattern as the global loop, run once inside a
                    // single transaction.
                    strSql = "Delete from LD_PREPRINTEDCHEQUESETUP WHERE CBankCode = '" + SqlText(lst.cBankCode.Trim()) + "'";
                    // Scoped like the global delete, so only this company's and firm's rows for
                    // the code are removed, across all branches.
                    strSql = strSql + " AND NCOMPID = " + mDbConnDAL.gcCompID + " AND NFIRMNO = '" + _currentUser.FirmNumber + "'";
                    dbCmd = mDataBase.GetSqlStringCommand(strSql);

                    // The count is 0 when the bank had no layout yet. The insert runs either way,
                    // so the first save and later saves take the same path.
                    int intCnt = mDataBase.ExecuteNonQuery(dbCmd, dbTrans);

                    // This INSERT repeats the global one column for column, so a change to the
                    // table or the model must be made in both places.
                    strSql = "INSERT INTO LD_PREPRINTEDCHEQUESETUP( NCOMPID, NFIRMNO, CBANKCODE, BRANCHCODE, CHEQUEHEIGHT";
                    strSql = strSql + ", CHEQUEWIDTH, CHEQUE_DTXPOSITION, CHEQUE_DTYPOSITION, CHEQUE_PAYEEXPOSITION, CHEQUE_PAYEEYPOSITION ";
                    strSql = strSql + ", CHEQUE_AMOUNTXPOSITION , CHEQUE_AMOUNTYPOSITION, CHEQUE_AMOUNTINWORDXPOSITION, CHEQUE_AMOUNTINWORDYPOSITION ";
                    strSql = strSql + ", CHEQUE_AMOUNTINWORDXPOSITION2,CHEQUE_AMOUNTINWORDYPOSITION2, CHEQUE_BEARERXPOSITION, CHEQUE_BEARERYPOSITION ";
                    strSql = strSql + ", ACCOUNTPAYABLE_XPOSITION, ACCOUNTPAYABLE_YPOSITION, ACCOUNTPAYABLE_PRINT, CHEQUE_BEARERPRINT, CRE_DT )";
                    strSql = strSql + " values(" + mDbConnDAL.gcCompID + ",'" + _currentUser.FirmNumber + "','" + SqlText(lst.cBankCode.Trim()) + "'";
                    strSql = strSql + ",'" + SqlText(lst.BRANCHCODE) + "','" + SqlText(lst.cChequeHeight) + "','" + SqlText(lst.cChequeWidth) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequeDtXPosition) + "','" + SqlText(lst.cChequeDtYPosition) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequePayeeXPosition) + "','" + SqlText(lst.cChequePayeeYPosition) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequeAmtXPosition) + "','" + SqlText(lst.cChequeAmtYPosition) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequeAmtinWordXPosition) + "','" + SqlText(lst.cChequeAmtinWordYPosition) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequeAmtinWordXPosition1) + "','" + SqlText(lst.cChequeAmtinWordYPosition1) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cChequeBearerXPosition) + "','" + SqlText(lst.cChequeBearerYPosition) + "'";
                    strSql = strSql + ",'" + SqlText(lst.cAccountPayableXPosition) + "','" + SqlText(lst.cAccountPayableYPosition) + "'";
                    strSql = strSql + ",'" + (lst.cAccountPayablePrint == "Y" ? "Y" : "N") + "'";
                    strSql = strSql + ",'" + (lst.cChequeBearerPrint == "Y" ? "Y" : "N") + "'";
                    strSql = strSql + ", sysdate)";

                    dbCmd = mDataBase.GetSqlStringCommand(strSql);
                    int intCnt1 = mDataBase.ExecuteNonQuery(dbCmd, dbTrans);
                    // The delete and insert commit together. If the insert throws, the rollback in
                    // the catch puts back the deleted row.
                    dbTrans.Commit();
                    dbTrans = null;

                    strRetVal = "Y";

                }
            }
            catch (Exception ex)
            {
                // Failures come back as the exception text rather than as an exception, so callers
                // can tell success apart only by the value "Y". A null bank code fails at Trim and
                // is reported this way.
                strRetVal = ex.Message.ToString();
                // dbTrans is non-null only while a transaction is open and not yet committed. In
                // global mode, the rollback therefore undoes only the bank that failed.
                if (dbTrans != null)
                {
                    // An exception from the rollback is swallowed, so the caller gets the original
                    // error message.
                    try { dbTrans.Rollback(); } catch (Exception) { }
                }
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
                // The connection is disposed on every path and is never kept open between calls.
                if (dbConn != null)
                    dbConn.Dispose();
            }

            return strRetVal;
        }

        /***********************************************
        Purpose   :   Check whether a value is numeric
        **********************************************/
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            // The parsed number is thrown away, and only whether the parse worked is returned. The
            // style decides which forms are allowed: under NumberStyles.Integer, "12" passes and
            // "12.5" fails.
            Double result;
            // Parsing uses the current culture, so isNumeric("12.5", NumberStyles.Float) is true
            // where "." is the decimal separator and false under a culture such as de-DE, where it
            // is not. Null or empty input returns false.
            return Double.TryParse(val, NumberStyle,
                CultureInfo.CurrentCulture, out result);
        }


        /***********************************************
         Purpose   :   Get Cheque SetUp
         **********************************************/
        public DataTable getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            // dbCmd is a field shared by all methods. Clearing it means that if this call fails
            // before building its own command, the finally block does not dispose a command left
            // over from an earlier call.
            dbCmd = null;
            DataSet dsRetValue = new DataSet();
            // Exceptions from the history call are caught here too and pass through the same
            // ErrorHelper check as query errors.
            try
            {
                dalLDClassLibrary lObj = new dalLDClassLibrary(_currentUser);
                // History is written before the query runs and before an empty bank code is
                // replaced below, so the recorded text holds the codes exactly as passed.
                lObj.OptionHistory("ept.aspx", "CE/CP/RQ5MIBZPp4eP/YH9Ho=" + tcBankCode + "-" + tcBranchCode + "&Tres=V", 2494, "0", "", "", 0, true, 1);


                // Only the exact empty string is replaced. A null code reaches SqlText and becomes
                // an empty literal, and a blank code such as two spaces is searched for as given.
                if (tcBankCode == "")
                {
                    // An empty bank code is replaced with "All" padded to ten characters, that is
                    // "All" followed by seven spaces, so the query reads the rows saved under that
                    // code.
                    tcBankCode = "All".PadRight(10);
                }
                string lcSql = string.Empty;

                // The columns come back in the order SaveChequeSetup inserts them, without CRE_DT.
                lcSql = "SELECT ";
                lcSql += "NCOMPID, ";
                lcSql += "NFIRMNO, ";
                lcSql += "CBANKCODE, ";
                lcSql += "BRANCHCODE, ";
                lcSql += "CHEQUEHEIGHT, ";
                lcSql += "CHEQUEWIDTH, ";
                lcSql += "CHEQUE_DTXPOSITION, ";
                lcSql += "CHEQUE_DTYPOSITION, ";
                lcSql += "CHEQUE_PAYEEXPOSITION, ";
                lcSql += "CHEQUE_PAYEEYPOSITION ";
                lcSql += ",CHEQUE_AMOUNTXPOSITION ";
                lcSql += ",CHEQUE_AMOUNTYPOSITION ";
                lcSql += ",CHEQUE_AMOUNTINWORDXPOSITION ";
                lcSql += ",CHEQUE_AMOUNTINWORDYPOSITION ";
                lcSql += ",CHEQUE_AMOUNTINWORDXPOSITION2 ";
                lcSql += ",CHEQUE_AMOUNTINWORDYPOSITION2 ";
                lcSql += ",CHEQUE_BEARERXPOSITION ";
                lcSql += ",CHEQUE_BEARERYPOSITION ";
                lcSql += ",ACCOUNTPAYABLE_XPOSITION ";
                lcSql += ",ACCOUNTPAYABLE_YPOSITION ";
                lcSql += ",ACCOUNTPAYABLE_PRINT ";
                lcSql += ",CHEQUE_BEARERPRINT ";
                lcSql += "FROM LD_PREPRINTEDCHEQUESETUP ";
                // The firm filter here uses mDbConnDAL.gcFirmNo unquoted, while the save writes
                // _currentUser.FirmNumber as quoted text. Saved rows are found only when both
                // values name the same firm.
                lcSql += "WHERE NCOMPID = " + mDbConnDAL.gcCompID + " AND NFIRMNO = " + mDbConnDAL.gcFirmNo + "";
                // The bank code is compared as passed, with no trimming, while SaveChequeSetup
                // trims the code before storing it.
                lcSql += "AND CBANKCODE = '" + SqlText(tcBankCode) + "'";

                // Only an empty string skips the branch filter. A null branch code still adds the
                // condition, with an empty literal.
                if (tcBranchCode != "")
                {
                    // Because SaveChequeSetup leaves at most one row per bank code, this filter
                    // either keeps that row or drops it when its stored branch differs.
                    lcSql += "AND BRANCHCODE = '" + SqlText(tcBranchCode) + "'";
                }

                // No connection is opened or disposed in this method. ExecuteDataSet receives only
                // the command.
                dbCmd = mDataBase.GetSqlStringCommand(lcSql);

                dsRetValue = mDataBase.ExecuteDataSet(dbCmd);


            }
            catch (Exception ex)
            {
                // When ErrorHelper does not recognise the message, the catch ends without
                // rethrowing and the method goes on to its return with whatever dsRetValue holds.
                string strMessage = String.Empty;
                // Only errors that ErrorHelper recognises are rethrown, as a new Exception
                // carrying its message, so the original exception type and stack are not kept.
                if (ErrorHelper.HasError(ex.Message, out strMessage))
                    throw new Exception(strMessage);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }


            // The single SELECT yields one table, which is returned even when it has no rows.
            return dsRetValue.Tables[0];
        }


        /***********************************************
        Purpose   :   Get Operator Profile Branch Based Check
        **********************************************/
        public DataTable getBranchOptProfile(string tcOperator)
        {
            // Cleared as in getChequeSetup, although this method builds no DbCommand and its
            // finally does not dispose one.
            dbCmd = null;

            // There is no catch here. Exceptions from the history call, the query or the error
            // check reach the caller after the finally has run.
            try
            {
                dalLDClassLibrary lObj = new dalLDClassLibrary(_currentUser);
                // Logged before the query, so a failed read is still recorded.
                lObj.OptionHistory("ept.aspx", "/yM=v/E6UcJ2qoySlRrI6Zgl5InVuCzchJjn", 916, "0", "", "", 0, true, 1);

                string lcSql = string.Empty;

                // Reads COPERATOR followed by the same option columns, in the same order, that
                // BranchOptProfileUpdate sets.
                lcSql = "select ";
                lcSql += " COPERATOR ";
                lcSql += " ,CMARKCLIENTACTIVE";
                lcSql += " ,CALLOWCLIENTBROKEDIT";
                lcSql += " ,CALLOWNAMECHANGE";
                lcSql += " ,CALLOWSUBBROKDETAILSCHANGE";
                lcSql += " ,CALLOWDPCODEIDADD";
                lcSql += " ,NSUBBROKERAGELEVEL";
                lcSql += " ,CALLOWCHEQUEPRINTNAME";
                lcSql += " ,CRESTRICTDERIVATIVESOPTION";
                lcSql += " ,CALLOWBANKDETAILS";
                lcSql += " ,CUCCCOMPULSORY";
                lcSql += " ,NUSEFIRSTBENACCOUNT";
                lcSql += " ,CBENFIRSTEXCHANGE";
                lcSql += " ,CBENDPCODE";
                lcSql += " ,CBENDPID";
                lcSql += " ,NUSESECBENACCOUNT";
                lcSql += " ,CBENSECEXCHANGE";
                lcSql += " ,CSECBENDPCODE";
                lcSql += " ,CSECBENDPID";
                lcSql += " ,CEMAILTO";
                lcSql += " ,CEMAILCC";
                lcSql += " ,CEMAILBC";
                lcSql += " ,CNEWCLIENTADDED";
                lcSql += " ,CCLIENTSLABCHANGE";
                lcSql += " ,CSAUDARATECHANGE";
                lcSql += " ,CCLIENTCODECHANGE";
                lcSql += " ,CDEMATTRANSFERFLAG";
                lcSql += " ,CBENTOCLIENTID";
                lcSql += " ,CCASHBANKRECEIPTEDIT";
                lcSql += " ,CCASHBANKRECEIPTDELETE";
                lcSql += " ,CCASHBANKPAYMENTEDIT";
                lcSql += " ,CCASHBANKPAYMENTDELETE";
                lcSql += " ,CJOURNALEDIT";
                lcSql += " ,CJOURNALDELETE";
                lcSql += " ,NBILLDATEPRINT";
                lcSql += " ,CALLOWONLYUPTOCRBALANCE";
                lcSql += " ,NRECEIPTDAYSADD";
                lcSql += " ,NRECEIPTDAYSEDIT";
                lcSql += " ,NRECEIPTDAYSDELETE";
                lcSql += " ,NPAYMENTDAYSADD";
                lcSql += " ,NPAYMENTDAYSEDIT";
                lcSql += " ,NPAYMENTDAYSDELETE";
                lcSql += " ,NJOURNALDAYSADD";
                lcSql += " ,NJOURNALDAYSEDIT";
                lcSql += " ,NJOURNALDAYSDELETE";
                lcSql += " ,NCONTRACTDAYPRINT";
                lcSql += " ,CDISALLOWTHIRDPARTYCHEQUE";
                lcSql += " ,CCASHBANKRECEIPTCHECKERMAKER";
                lcSql += " ,CCASHBANKPAYMENTCHECKERMAKER";
                lcSql += " ,CALLOWCLIENTMASTEREXCEL";
                lcSql += " ,CDEMATPAYOUTSTATUSQUO";
                lcSql += " ,CALLOWTRAVERSEINCLIENTMASTER";
                lcSql += " ,CDEMATDPIDALLOWTOEDIT";
                lcSql += " ,CALLOWSERIESACROSSBRANCH";
                lcSql += " ,CCONTRACTPRINTOUT ";
                lcSql += " FROM ";
                lcSql += " LD_BRANCHCOMMONOPTIONS ";
                // Rows are scoped by company, firm and operator, the three columns the MERGE in
                // BranchOptProfileUpdate matches on.
                lcSql += " where NCOMPID = " + mDbConnDAL.gcCompID + "";
                lcSql += " AND NFIRMNO = '" + _currentUser.FirmNumber + "'";
                // The operator is compared exactly as passed, without the padding applied when
                // saving.
                lcSql += " AND COPERATOR = '" + SqlText(tcOperator) + "'";

                // This read goes through mDbConnDAL, not through the Enterprise Library Database
                // that the cheque methods use.
                DataTable dt = mDbConnDAL.Ld_Datatable(lcSql);
                // Failures from Ld_Datatable are read from gcErrormessage and turned into an
                // exception here.
                strMessage = mDbConnDAL.gcErrormessage;
                // gcErrormessage is checked after every query, since Ld_Datatable reports failure
                // through it and not by throwing here.
                if (ErrorHelper.HasError(strMessage)) throw new Exception(strMessage);
                return dt;
            }
            finally
            {
                // Runs on both the return and the throw path, so Kill is always called on
                // mDbConnDAL before this method exits.
                DBConnection.Kill(mDbConnDAL);
            }
        }


        /***********************************************
         Purpose   :   Save / Update Branch Operator Profile
         **********************************************/
        public string BranchOptProfileUpdate(BranchOperatorProfileParam vBranchOperatorProfileParam)
        {
            // Replaced on both the success path and the error path, so this starting value never
            // reaches the caller.
            string strRetVal = "Update";

            // Unlike the other methods, this one writes no OptionHistory entry.
            try
            {
                string lcSql = string.Empty;

                // The command runs on mDbConnDAL.gcConn, the connection set up in the constructor.
                OracleCommand mObjOraCmd = mDbConnDAL.gcConn.CreateCommand();
                mObjOraCmd.BindByName = true;
                mObjOraCmd.CommandType = CommandType.Text;
                mObjOraCmd.ArrayBindCount = 1;

                lcSql = "";

                // Company id and firm number come from this instance, not from the parameter
                // object.
                lcSql = lcSql + "merge into LD_BRANCHCOMMONOPTIONS A using ( select " + mDbConnDAL.gcCompID + " NCOMPID ";
                lcSql = lcSql + " , '" + _currentUser.FirmNumber + "' NFIRMNO ";
                // The match key pads the operator to 30 characters, so "OP1" is compared as "OP1"
                // followed by 27 spaces. Longer names are not cut. A null operator throws here and
                // comes back as an error string.
                lcSql = lcSql + " , '" + SqlText(vBranchOperatorProfileParam.COPERATOR.PadRight(30, ' ')) + "' COPERATOR ";
                // dual supplies a single source row that holds the key values, so the MERGE acts
                // on exactly one company, firm and operator key.
                lcSql = lcSql + " from dual ) B ";
                // One MERGE either updates the row for this company, firm and operator or inserts
                // it, so the caller need not check first whether a profile exists.
                lcSql = lcSql + " on ( A.NCOMPID = B.NCOMPID AND A.NFIRMNO = B.NFIRMNO AND A.COPERATOR = B.COPERATOR ) ";
                // On a match, every option column is overwritten, so the caller must send the
                // whole profile, not just the changed fields. A null text field becomes an empty
                // literal, which Oracle stores as NULL.
                lcSql = lcSql + " when matched then ";
                lcSql = lcSql + " update set ";
                lcSql = lcSql + " CMARKCLIENTACTIVE = '" + SqlText(vBranchOperatorProfileParam.CMARKCLIENTACTIVE) + "' ";
                lcSql = lcSql + " , CALLOWCLIENTBROKEDIT = '" + SqlText(vBranchOperatorProfileParam.CALLOWCLIENTBROKEDIT) + "' ";
                lcSql = lcSql + " , CALLOWNAMECHANGE = '" + SqlText(vBranchOperatorProfileParam.CALLOWNAMECHANGE) + "' ";
                lcSql = lcSql + " , CALLOWSUBBROKDETAILSCHANGE = '" + SqlText(vBranchOperatorProfileParam.CALLOWSUBBROKDETAILSCHANGE) + "' ";
                lcSql = lcSql + " , CALLOWDPCODEIDADD = '" + SqlText(vBranchOperatorProfileParam.CALLOWDPCODEIDADD) + "' ";
                // Numeric fields go in unquoted and without SqlText, so each one must render
                // through ToString as a valid Oracle number.
                lcSql = lcSql + " , NSUBBROKERAGELEVEL = " + vBranchOperatorProfileParam.NSUBBROKERAGELEVEL + " ";
                lcSql = lcSql + " , CALLOWCHEQUEPRINTNAME = '" + SqlText(vBranchOperatorProfileParam.CALLOWCHEQUEPRINTNAME) + "' ";
                lcSql = lcSql + " , CRESTRICTDERIVATIVESOPTION = '" + SqlText(vBranchOperatorProfileParam.CRESTRICTDERIVATIVESOPTION) + "' ";
                lcSql = lcSql + " , CALLOWBANKDETAILS = '" + SqlText(vBranchOperatorProfileParam.CALLOWBANKDETAILS) + "' ";
                lcSql = lcSql + " , CUCCCOMPULSORY = '" + SqlText(vBranchOperatorProfileParam.CUCCCOMPULSORY) + "' ";
                lcSql = lcSql + " , NUSEFIRSTBENACCOUNT = " + vBranchOperatorProfileParam.NUSEFIRSTBENACCOUNT + " ";
                lcSql = lcSql + " , CBENFIRSTEXCHANGE = '" + SqlText(vBranchOperatorProfileParam.CBENFIRSTEXCHANGE) + "' ";
                lcSql = lcSql + " , CBENDPCODE = '" + SqlText(vBranchOperatorProfileParam.CBENDPCODE) + "' ";
                lcSql = lcSql + " , CBENDPID = '" + SqlText(vBranchOperatorProfileParam.CBENDPID) + "' ";
                lcSql = lcSql + " , NUSESECBENACCOUNT = " + vBranchOperatorProfileParam.NUSESECBENACCOUNT + " ";
                lcSql = lcSql + " , CBENSECEXCHANGE = '" + SqlText(vBranchOperatorProfileParam.CBENSECEXCHANGE) + "' ";
                lcSql = lcSql + " , CSECBENDPCODE = '" + SqlText(vBranchOperatorProfileParam.CSECBENDPCODE) + "' ";
                lcSql = lcSql + " , CSECBENDPID = '" + SqlText(vBranchOperatorProfileParam.CSECBENDPID) + "' ";
                lcSql = lcSql + " , CEMAILTO = '" + SqlText(vBranchOperatorProfileParam.CEMAILTO) + "' ";
                lcSql = lcSql + " , CEMAILCC = '" + SqlText(vBranchOperatorProfileParam.CEMAILCC) + "' ";
                lcSql = lcSql + " , CEMAILBC = '" + SqlText(vBranchOperatorProfileParam.CEMAILBC) + "' ";
                lcSql = lcSql + " , CNEWCLIENTADDED = '" + SqlText(vBranchOperatorProfileParam.CNEWCLIENTADDED) + "' ";
                lcSql = lcSql + " , CCLIENTSLABCHANGE = '" + SqlText(vBranchOperatorProfileParam.CCLIENTSLABCHANGE) + "' ";
                lcSql = lcSql + " , CSAUDARATECHANGE = '" + SqlText(vBranchOperatorProfileParam.CSAUDARATECHANGE) + "' ";
                lcSql = lcSql + " , CCLIENTCODECHANGE = '" + SqlText(vBranchOperatorProfileParam.CCLIENTCODECHANGE) + "' ";
                lcSql = lcSql + " , CDEMATTRANSFERFLAG = '" + SqlText(vBranchOperatorProfileParam.CDEMATTRANSFERFLAG) + "' ";
                lcSql = lcSql + " , CBENTOCLIENTID = '" + SqlText(vBranchOperatorProfileParam.CBENTOCLIENTID) + "' ";
                lcSql = lcSql + " , CCASHBANKRECEIPTEDIT = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTEDIT) + "' ";
                lcSql = lcSql + " , CCASHBANKRECEIPTDELETE = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTDELETE) + "' ";
                lcSql = lcSql + " , CCASHBANKPAYMENTEDIT = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTEDIT) + "' ";
                lcSql = lcSql + " , CCASHBANKPAYMENTDELETE = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTDELETE) + "' ";
                lcSql = lcSql + " , CJOURNALEDIT = '" + SqlText(vBranchOperatorProfileParam.CJOURNALEDIT) + "' ";
                lcSql = lcSql + " , CJOURNALDELETE = '" + SqlText(vBranchOperatorProfileParam.CJOURNALDELETE) + "' ";
                lcSql = lcSql + " , NBILLDATEPRINT = " + vBranchOperatorProfileParam.NBILLDATEPRINT + "  ";
                lcSql = lcSql + " , CALLOWONLYUPTOCRBALANCE = '" + SqlText(vBranchOperatorProfileParam.CALLOWONLYUPTOCRBALANCE) + "' ";
                lcSql = lcSql + " , NRECEIPTDAYSADD = " + vBranchOperatorProfileParam.NRECEIPTDAYSADD + "";
                lcSql = lcSql + " , NRECEIPTDAYSEDIT = " + vBranchOperatorProfileParam.NRECEIPTDAYSEDIT + "";
                lcSql = lcSql + " , NRECEIPTDAYSDELETE = " + vBranchOperatorProfileParam.NRECEIPTDAYSDELETE + "";
                lcSql = lcSql + " , NPAYMENTDAYSADD = " + vBranchOperatorProfileParam.NPAYMENTDAYSADD + "";
                lcSql = lcSql + " , NPAYMENTDAYSEDIT = " + vBranchOperatorProfileParam.NPAYMENTDAYSEDIT + "";
                lcSql = lcSql + " , NPAYMENTDAYSDELETE = " + vBranchOperatorProfileParam.NPAYMENTDAYSDELETE + "";
                lcSql = lcSql + " , NJOURNALDAYSADD = " + vBranchOperatorProfileParam.NJOURNALDAYSADD + "";
                lcSql = lcSql + " , NJOURNALDAYSEDIT = " + vBranchOperatorProfileParam.NJOURNALDAYSEDIT + "";
                lcSql = lcSql + " , NJOURNALDAYSDELETE = " + vBranchOperatorProfileParam.NJOURNALDAYSDELETE + "";
                lcSql = lcSql + " , NCONTRACTDAYPRINT = " + vBranchOperatorProfileParam.NCONTRACTDAYPRINT + "";
                lcSql = lcSql + " , CDISALLOWTHIRDPARTYCHEQUE = '" + SqlText(vBranchOperatorProfileParam.CDISALLOWTHIRDPARTYCHEQUE) + "' ";
                lcSql = lcSql + " , CCASHBANKRECEIPTCHECKERMAKER = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTCHECKERMAKER) + "' ";
                lcSql = lcSql + " , CCASHBANKPAYMENTCHECKERMAKER  = '" + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTCHECKERMAKER) + "' ";
                lcSql = lcSql + " , CALLOWCLIENTMASTEREXCEL  = '" + SqlText(vBranchOperatorProfileParam.CALLOWCLIENTMASTEREXCEL) + "' ";
                lcSql = lcSql + " , CDEMATPAYOUTSTATUSQUO = '" + SqlText(vBranchOperatorProfileParam.CDEMATPAYOUTSTATUSQUO) + "' ";
                lcSql = lcSql + " , CALLOWTRAVERSEINCLIENTMASTER = '" + SqlText(vBranchOperatorProfileParam.CALLOWTRAVERSEINCLIENTMASTER) + "' ";
                lcSql = lcSql + " , CDEMATDPIDALLOWTOEDIT = '" + SqlText(vBranchOperatorProfileParam.CDEMATDPIDALLOWTOEDIT) + "' ";
                lcSql = lcSql + " , CALLOWSERIESACROSSBRANCH = '" + SqlText(vBranchOperatorProfileParam.CALLOWSERIESACROSSBRANCH) + "' ";
                lcSql = lcSql + " , CCONTRACTPRINTOUT = '" + SqlText(vBranchOperatorProfileParam.CCONTRACTPRINTOUT) + "' ";
                // The insert branch runs only when no row has this company, firm and padded
                // operator.
                lcSql = lcSql + " when not matched then ";
                lcSql = lcSql + " insert ( ";
                // 57 columns: NCOMPID, NFIRMNO and COPERATOR, then the 54 options the update sets.
                // The values below must match this order one for one.
                lcSql = lcSql + " NCOMPID, NFIRMNO, COPERATOR, CMARKCLIENTACTIVE, CALLOWCLIENTBROKEDIT, CALLOWNAMECHANGE ";
                lcSql = lcSql + " , CALLOWSUBBROKDETAILSCHANGE, CALLOWDPCODEIDADD, NSUBBROKERAGELEVEL, CALLOWCHEQUEPRINTNAME, CRESTRICTDERIVATIVESOPTION ";
                lcSql = lcSql + " , CALLOWBANKDETAILS, CUCCCOMPULSORY, NUSEFIRSTBENACCOUNT, CBENFIRSTEXCHANGE, CBENDPCODE, CBENDPID ";
                lcSql = lcSql + " , NUSESECBENACCOUNT, CBENSECEXCHANGE, CSECBENDPCODE, CSECBENDPID, CEMAILTO, CEMAILCC, CEMAILBC ";
                lcSql = lcSql + " , CNEWCLIENTADDED, CCLIENTSLABCHANGE, CSAUDARATECHANGE, CCLIENTCODECHANGE, CDEMATTRANSFERFLAG, CBENTOCLIENTID ";
                lcSql = lcSql + " , CCASHBANKRECEIPTEDIT, CCASHBANKRECEIPTDELETE, CCASHBANKPAYMENTEDIT, CCASHBANKPAYMENTDELETE, CJOURNALEDIT, CJOURNALDELETE ";
                lcSql = lcSql + " , NBILLDATEPRINT, CALLOWONLYUPTOCRBALANCE, NRECEIPTDAYSADD, NRECEIPTDAYSEDIT, NRECEIPTDAYSDELETE ";
                lcSql = lcSql + " , NPAYMENTDAYSADD, NPAYMENTDAYSEDIT, NPAYMENTDAYSDELETE, NJOURNALDAYSADD, NJOURNALDAYSEDIT, NJOURNALDAYSDELETE ";
                lcSql = lcSql + " , NCONTRACTDAYPRINT, CDISALLOWTHIRDPARTYCHEQUE, CCASHBANKRECEIPTCHECKERMAKER, CCASHBANKPAYMENTCHECKERMAKER ";
                lcSql = lcSql + " , CALLOWCLIENTMASTEREXCEL, CDEMATPAYOUTSTATUSQUO, CALLOWTRAVERSEINCLIENTMASTER, CDEMATDPIDALLOWTOEDIT, CALLOWSERIESACROSSBRANCH, CCONTRACTPRINTOUT ";
                lcSql = lcSql + " ) ";
                // The insert branch writes the operator without the 30-character padding used in
                // the match key.
                lcSql = lcSql + " values ( " + mDbConnDAL.gcCompID + ",'" + _currentUser.FirmNumber + "','" + SqlText(vBranchOperatorProfileParam.COPERATOR) + "','" + SqlText(vBranchOperatorProfileParam.CMARKCLIENTACTIVE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWCLIENTBROKEDIT) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWNAMECHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWSUBBROKDETAILSCHANGE) + "','";
                // Quote placement encodes each value's type. A text value ends with "'," and a
                // number follows bare and ends with ",'", which opens the next text literal. Here
                // NSUBBROKERAGELEVEL sits unquoted between CALLOWDPCODEIDADD and
                // CALLOWCHEQUEPRINTNAME.
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWDPCODEIDADD) + "',";
                lcSql = lcSql + vBranchOperatorProfileParam.NSUBBROKERAGELEVEL + ",'";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWCHEQUEPRINTNAME) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CRESTRICTDERIVATIVESOPTION) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWBANKDETAILS) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CUCCCOMPULSORY) + "',";
                lcSql = lcSql + vBranchOperatorProfileParam.NUSEFIRSTBENACCOUNT + ",'";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CBENFIRSTEXCHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CBENDPCODE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CBENDPID) + "',";
                lcSql = lcSql + vBranchOperatorProfileParam.NUSESECBENACCOUNT + ",'";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CBENSECEXCHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CSECBENDPCODE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CSECBENDPID) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CEMAILTO) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CEMAILCC) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CEMAILBC) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CNEWCLIENTADDED) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCLIENTSLABCHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CSAUDARATECHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCLIENTCODECHANGE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CDEMATTRANSFERFLAG) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CBENTOCLIENTID) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTEDIT) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTDELETE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTEDIT) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTDELETE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CJOURNALEDIT) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CJOURNALDELETE) + "',";
                lcSql = lcSql + vBranchOperatorProfileParam.NBILLDATEPRINT + ",'";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWONLYUPTOCRBALANCE) + "',";
                // The nine day-count values come in one run separated by bare commas, and
                // NCONTRACTDAYPRINT after them reopens the quoting.
                lcSql = lcSql + vBranchOperatorProfileParam.NRECEIPTDAYSADD + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NRECEIPTDAYSEDIT + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NRECEIPTDAYSDELETE + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NPAYMENTDAYSADD + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NPAYMENTDAYSEDIT + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NPAYMENTDAYSDELETE + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NJOURNALDAYSADD + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NJOURNALDAYSEDIT + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NJOURNALDAYSDELETE + ",";
                lcSql = lcSql + vBranchOperatorProfileParam.NCONTRACTDAYPRINT + ",'";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CDISALLOWTHIRDPARTYCHEQUE) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKRECEIPTCHECKERMAKER) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCASHBANKPAYMENTCHECKERMAKER) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWCLIENTMASTEREXCEL) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CDEMATPAYOUTSTATUSQUO) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWTRAVERSEINCLIENTMASTER) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CDEMATDPIDALLOWTOEDIT) + "','";
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CALLOWSERIESACROSSBRANCH) + "','";
                // The last text value closes both its own literal and the values list.
                lcSql = lcSql + SqlText(vBranchOperatorProfileParam.CCONTRACTPRINTOUT) + "')";

                // No transaction is begun here, unlike the cheque save. The statement runs alone
                // on gcConn.
                mObjOraCmd.CommandText = lcSql;
                // Any run that does not throw is reported as saved, whatever the row count.
                int result = mObjOraCmd.ExecuteNonQuery();
                strRetVal = "Saved Successfully";

            }
            catch (Exception ex)
            {
                // Errors come back as text beginning "Error : ", and success is exactly "Saved
                // Successfully", so callers must compare strings.
                strRetVal = ("Error : " + ex.Message);
            }
            finally
            {
                // This method never assigns dbCmd, so the check acts on whatever the shared field
                // holds from an earlier call on this instance.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }

            // Either exactly "Saved Successfully" or text that begins with "Error : ".
            return strRetVal;
        }

        // Doubles single quotes so that a value cannot close the SQL string literal it is placed in
        private static string SqlText(object value)
        {
            // For example, O'Neil becomes O''Neil. A null value returns null, which concatenates
            // as nothing and leaves an empty literal ''.
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        #endregion SavePrePrintedChqSetup
    }
}
