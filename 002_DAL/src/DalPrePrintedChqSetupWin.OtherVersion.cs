/*
 * Reads and writes two kinds of settings in an Oracle store: the print positions for pre-printed
 * cheques in NCHQSETUP, and the per-operator permission profile in NBRANCHOPERATOR. Cheque setup
 * goes through the Enterprise Library Database built in the constructor. The operator profile goes
 * through the Ldcommon helper and its connection, so one instance holds two data paths built from
 * the same user. Every statement is built as literal SQL text, and string values are quote-doubled
 * wherever SqlLiteral or Replace is applied. Saving a cheque layout deletes a bank's rows and
 * inserts a fresh one inside a transaction, while the operator profile is upserted with a single
 * MERGE. The save methods return failures as message strings, and the read methods mostly raise
 * them as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using System.Data.OleDb;
using System.Transactions;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Each instance is bound to one user, whose FirmNumber is written into every insert and
    /// filters the operator profile query.
    /// </summary>
    public class DalPrePrintedChqSetupWin
    {
        /// <summary>
        /// Enterprise Library database used only by the cheque setup methods; DBHelper obtains it
        /// for the current user.
        /// </summary>
        Database db;

        /// <summary>
        /// Holds the helper's last error text after getBranchOptProfile; getChequeSetup declares a
        /// local of the same name instead of using this field.
        /// </summary>
        string vlsErrorMessage;
        /// <summary>
        /// Ldcommon helper whose connection serves getBranchOptProfile and BranchOptProfileUpdate.
        /// </summary>
        Ldcommon.ldclasslibrary gobjaldeRiasL = null;
        /// <summary>
        /// Command shared by all methods, which assign it and dispose it in their finally blocks,
        /// so two calls running at once on one instance would overwrite each other's command.
        /// </summary>
        DbCommand cmd = null;
        /// <summary>
        /// Current user; it supplies FirmNumber to the SQL and is passed on to DBHelper and
        /// dalLDClassLibrary.
        /// </summary>
        Model.modUser gobjUserdata = null;
        /// <summary>
        /// Builds both data paths up front: db for cheque setup, and the helper's connection
        /// through DBConnection.Initconnection, called with an empty last argument.
        /// </summary>
        public DalPrePrintedChqSetupWin(modUser currUser)
        {
            gobjaldeRiasL = new Ldcommon.ldclasslibrary();
            gobjUserdata = currUser;
            db = DBHelper.GetDatabase(gobjUserdata);

            string vlsInitconnect = DBConnection.Initconnection(currUser, gobjaldeRiasL, "");
        }
        /// <summary>
        /// Replaces the stored cheque layout for one bank, or for every bank in lstBank. Layout
        /// values always come from lst, so in global mode the same positions are copied to each
        /// listed bank and only the bank code changes per row. Returns a success text, or the
        /// exception message if any step throws.
        /// </summary>
        public string SaveChequeSetup(PrePrintedChqWinSC lst, List<PrePrintedChqWinSC> lstBank, List<PrePrintedChqWinSC> lstBranch, bool ChkGlobalCheck)
        {
            // Stays null when the global path runs over an empty lstBank, because no iteration
            // assigns it.
            string result = null;

            string lssql2 = string.Empty;
            try
            {

                lssql2 = string.Empty;
                // An option-history entry is recorded through dalLDClassLibrary before any delete
                // or insert runs.
                new dalLDClassLibrary(gobjUserdata).OptionHistory("CHQ", "SAVECHEQSETUP", 2494, "Password Change", "", "", 0, true);

                // Global mode runs one delete-and-insert per bank, each in its own transaction.
                // Banks processed before a failing one stay saved, and the exception leaves the
                // foreach, so later banks are not touched.
                if (ChkGlobalCheck == true)
                {
                    foreach (PrePrintedChqWinSC item in lstBank)
                    {
                        // If an exception skips scope.Complete, disposing the scope rolls back
                        // this bank's delete, so its old layout survives.
                        using (TransactionScope scope = new TransactionScope())
                        {
                        // Deletes by bank code alone, so all of that bank's rows go before the
                        // single new row is inserted; quotes in the code are doubled, e.g. AB'C
                        // becomes AB''C.
                        lssql2 = "DELETE  FROM NCHQSETUP WHERE CBANKCODE ='" + item.cBankCode.Trim().Replace("'", "''") + "'";
                        cmd = db.GetSqlStringCommand(lssql2);
                        int ret = db.ExecuteNonQuery(cmd);

                        // This column list must stay aligned, position by position, with the
                        // VALUES list built below; each pair is an X position followed by a Y
                        // position.
                        lssql2 = "INSERT INTO NCHQSETUP ";
                        lssql2 = lssql2 + "(DT,FIRMNUMBER,CBANKCODE,CBRANCHCODE,CHQSIZEFORM,CHQSIZEWIDTH,CDATEXPOS,CDATEYPOS,CPAYEEXPOS,CPAYEEYPOS,";
                        lssql2 = lssql2 + " CAMOUNTXPOS,CAMOUNTYPOS,CAMOUNTWXPOS,CAMOUNTWYPOS,CAMOUNTWXPOS2,CAMOUNTWYPOS2,";
                        lssql2 = lssql2 + " CBEARERXPOS,CBEARERYPOS,CAPXPOS,CAPYPOS,CAPPRINT,CBEARERPRINT)";
                        // DT takes the database's SYSDATE rather than the client clock, and the
                        // branch comes from lst.BRANCHCODE even in global mode.
                        lssql2 = lssql2 + " VALUES(SYSDATE,'" + gobjUserdata.FirmNumber + "','" + item.cBankCode.Trim().Replace("'", "''") + "','" + SqlLiteral(lst.BRANCHCODE) + "'," + lst.cChequeHeight + "," + lst.cChequeWidth + ",";
                        lssql2 += " " + lst.cChequeDtXPosition + "," + lst.cChequeDtYPosition + "," + lst.cChequePayeeXPosition + "," + lst.cChequePayeeYPosition + ",";
                        lssql2 += " " + lst.cChequeAmtXPosition + "," + lst.cChequeAmtYPosition + "," + lst.cChequeAmtinWordXPosition + "," + lst.cChequeAmtinWordYPosition + ",";
                        lssql2 += " " + lst.cChequeAmtinWordXPosition1 + "," + lst.cChequeAmtinWordYPosition1 + "," + lst.cChequeBearerXPosition + "," + lst.cChequeBearerYPosition + ",";
                        // Print flags are normalised: exactly "Y" is stored as Y, and anything
                        // else, including "N", empty or null, is stored as a single space.
                        lssql2 += " " + lst.cAccountPayableXPosition + "," + lst.cAccountPayableYPosition + ",'" + (lst.cAccountPayablePrint == "Y" ? "Y" : " ") + "','" + (lst.cChequeBearerPrint == "Y" ? "Y" : " ") + "')";
                        cmd = db.GetSqlStringCommand(lssql2);
                        db.ExecuteNonQuery(cmd);
                        // Marks the work for commit; without it, disposing the scope at the
                        // closing brace undoes both statements.
                        scope.Complete();
                        }
                        // Set after each committed bank, so the text only appears once at least
                        // one bank was saved.
                        result = "Setting Updated Successfully.";
                    }
                }
                else
                {
                    // Single-bank mode uses lst.cBankCode instead of the list and runs the same
                    // delete-then-insert pair under one transaction.
                    using (TransactionScope scope = new TransactionScope())
                    {
                    lssql2 = "DELETE  FROM NCHQSETUP WHERE CBANKCODE ='" + lst.cBankCode.Trim().Replace("'", "''") + "'";
                    cmd = db.GetSqlStringCommand(lssql2);
                    db.ExecuteNonQuery(cmd);

                    lssql2 = "INSERT INTO NCHQSETUP ";
                    lssql2 = lssql2 + "(DT,FIRMNUMBER,CBANKCODE,CBRANCHCODE,CHQSIZEFORM,CHQSIZEWIDTH,CDATEXPOS,CDATEYPOS,CPAYEEXPOS,CPAYEEYPOS,";
                    lssql2 = lssql2 + " CAMOUNTXPOS,CAMOUNTYPOS,CAMOUNTWXPOS,CAMOUNTWYPOS,CAMOUNTWXPOS2,CAMOUNTWYPOS2,";
                    lssql2 = lssql2 + " CBEARERXPOS,CBEARERYPOS,CAPXPOS,CAPYPOS,CAPPRINT,CBEARERPRINT)";
                    lssql2 = lssql2 + " VALUES(SYSDATE,'" + gobjUserdata.FirmNumber + "','" + lst.cBankCode.Trim().Replace("'", "''") + "','" + SqlLiteral(lst.BRANCHCODE) + "'," + lst.cChequeHeight + "," + lst.cChequeWidth + ",";
                    lssql2 += " " + lst.cChequeDtXPosition + "," + lst.cChequeDtYPosition + "," + lst.cChequePayeeXPosition + "," + lst.cChequePayeeYPosition + ",";
                    lssql2 += " " + lst.cChequeAmtXPosition + "," + lst.cChequeAmtYPosition + "," + lst.cChequeAmtinWordXPosition + "," + lst.cChequeAmtinWordYPosition + ",";
                    lssql2 += " " + lst.cChequeAmtinWordXPosition1 + "," + lst.cChequeAmtinWordYPosition1 + "," + lst.cChequeBearerXPosition + "," + lst.cChequeBearerYPosition + ",";
                    lssql2 += " " + lst.cAccountPayableXPosition + "," + lst.cAccountPayableYPosition + ",'" + (lst.cAccountPayablePrint == "Y" ? "Y" : " ") + "','" + (lst.cChequeBearerPrint == "Y" ? "Y" : " ") + "')";
                    cmd = db.GetSqlStringCommand(lssql2);
                    db.ExecuteNonQuery(cmd);
                    scope.Complete();
                    }
                    result = "Setting Updated Successfully.";
                }
            }
            catch (Exception ex)
            {
                // The message becomes the return value and nothing is rethrown, so callers must
                // compare against the success text to detect failure.
                result = ex.Message.ToString();
            }
            finally
            {
                // Disposes whichever command the shared field holds when the method ends.
                if (cmd != null) cmd.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Reports whether val parses as a Double under NumberStyle and the current culture, and
        /// discards the parsed value. Separators follow the culture: with NumberStyles.Float, "1,5"
        /// is true where the comma is the decimal separator and false where it is not.
        /// </summary>
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            Double result;
            return Double.TryParse(val, NumberStyle, System.Globalization.CultureInfo.CurrentCulture, out result);
        }
        /// <summary>
        /// Turns any value into text for use between single quotes by doubling each quote, so it's
        /// becomes it''s. Convert.ToString maps a null object to an empty string, so null inputs
        /// become ''.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// Loads the stored layout for one bank as a DataTable whose columns follow the SELECT
        /// order below. tcBranchCode only appears in the history text and does not filter rows, so
        /// all of the bank's rows are returned.
        /// </summary>
        public DataTable getChequeSetup(string tcBankCode,string tcBranchCode)
        {
            cmd = null;

            string lssqlcommand = string.Empty;

            DataSet lods = new DataSet();

            try
            {

                // An empty bank code is swapped for ten spaces, so the query looks for a blank
                // padded code rather than an empty string. A null code is not caught here, and
                // SqlLiteral turns it into an empty literal.
                if (tcBankCode == "")
                {
                    tcBankCode = " ".PadRight(10);
                }

                dalLDClassLibrary objLDcls = new dalLDClassLibrary(gobjUserdata);

                // The history text embeds both codes as they stand after the blank substitution
                // above.
                objLDcls.OptionHistory("CHQ", "Bank'" + tcBankCode + "' and Branch' " + tcBranchCode + "'", 2494, "Password Change", "", "", 0, true);
                lssqlcommand = string.Empty;

                lssqlcommand = "SELECT ";
                lssqlcommand = lssqlcommand + "CHQSIZEFORM,";
                lssqlcommand = lssqlcommand + "CHQSIZEWIDTH,";
                lssqlcommand = lssqlcommand + "CDATEXPOS,";
                lssqlcommand = lssqlcommand + "CDATEYPOS,";
                lssqlcommand = lssqlcommand + "CPAYEEXPOS,";
                lssqlcommand = lssqlcommand + "CPAYEEYPOS,";
                lssqlcommand = lssqlcommand + "CAMOUNTXPOS,";
                lssqlcommand = lssqlcommand + "CAMOUNTYPOS,";
                lssqlcommand = lssqlcommand + "CAMOUNTWXPOS,";
                lssqlcommand = lssqlcommand + "CAMOUNTWYPOS,";
                lssqlcommand = lssqlcommand + "CAMOUNTWXPOS2,";
                lssqlcommand = lssqlcommand + "CAMOUNTWYPOS2,";
                lssqlcommand = lssqlcommand + "CBEARERXPOS,";
                lssqlcommand = lssqlcommand + "CBEARERYPOS,";
                lssqlcommand = lssqlcommand + "CAPXPOS,";
                lssqlcommand = lssqlcommand + "CAPYPOS,";
                lssqlcommand = lssqlcommand + "CAPPRINT,";
                lssqlcommand = lssqlcommand + "CBEARERPRINT";
                lssqlcommand = lssqlcommand + " FROM NCHQSETUP";
                // Filters only on bank code; unlike the operator profile query, no firm condition
                // is applied.
                lssqlcommand = lssqlcommand + " WHERE CBANKCODE='" + SqlLiteral(tcBankCode) + "'";
                cmd = db.GetSqlStringCommand(lssqlcommand);

                // The first table of the returned DataSet is what the method hands back.
                lods = db.ExecuteDataSet(cmd);
            }
            catch (Exception ex)
            {
                string vlsErrorMessage = string.Empty;
                // Only errors that ErrorHelper recognises are rethrown, carrying its message; any
                // other error is absorbed and execution moves on to the return.
                if (ErrorHelper.HasError(ex.Message, out vlsErrorMessage))
                    throw new Exception(vlsErrorMessage);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            return lods.Tables[0];
        }

        /// <summary>
        /// Fetches the permission and day-limit profile of one operator within the user's firm,
        /// going through the Ldcommon helper rather than db. The result holds the rows matching
        /// FIRMNUMBER and COPERATOR, with columns in the order of the SELECT list.
        /// </summary>
        public DataTable getBranchOptProfile(string tcOperator)
        {
            cmd = null;

            DataTable ret = new DataTable();
            string lssqlcommand = string.Empty;

            try
            {
                dalLDClassLibrary objLDcls = new dalLDClassLibrary(gobjUserdata);

                // Records an option-history entry under AppOption before reading.
                objLDcls.OptionHistory("AppOption", "Branch Operator", 916, "Password Change", "", "", 0, true);

                // The operator value is quote-doubled with SqlLiteral but not padded, while the
                // MERGE ON clause in BranchOptProfileUpdate pads it to 30 characters.
                lssqlcommand = string.Empty
                        + "SELECT "
                        + "COPERATOR,"
                        + "CMARKCLIENTACTIVE,"
                        + "CALLOWCLIENTBROKEDIT,"
                        + "CALLOWNAMECHANGE,"
                        + "CALLOWSUBBROKDETAILSCHANGE,"
                        + "CALLOWDPCODEIDADD,"
                        + "NSUBBROKERAGELEVEL,"
                        + "CALLOWCHEQUEPRINTNAME,"
                        + "CRESTRICTDERIVATIVESOPTION,"
                        + "CALLOWBANKDETAILS,"
                        + "CUCCCOMPULSORY,"
                        + "NUSEFIRSTBENACCOUNT,"
                        + "CBENFIRSTEXCHANGE,"
                        + "CBENDPCODE,"
                        + "CBENDPID,"
                        + "NUSESECBENACCOUNT,"
                        + "CBENSECEXCHANGE,"
                        + "CSECBENDPCODE,"
                        + "CSECBENDPID,"
                        + "CEMAILTO,"
                        + "CEMAILCC,"
                        + "CEMAILBC,"
                        + "CNEWCLIENTADDED,"
                        + "CCLIENTSLABCHANGE,"
                        + "CSAUDARATECHANGE,"
                        + "CCLIENTCODECHANGE,"
                        + "CDEMATTRANSFERFLAG,"
                        + "CBENTOCLIENTID,"
                        + "CCASHBANKRECEIPTEDIT,"
                        + "CCASHBANKRECEIPTDELETE,"
                        + "CCASHBANKPAYMENTEDIT,"
                        + "CCASHBANKPAYMENTDELETE,"
                        + "CJOURNALEDIT,"
                        + "CJOURNALDELETE,"
                        + "NBILLDATEPRINT,"
                        + "CALLOWONLYUPTOCRBALANCE,"
                        + "NRECEIPTDAYSADD,"
                        + "NRECEIPTDAYSEDIT,"
                        + "NRECEIPTDAYSDELETE,"
                        + "NPAYMENTDAYSADD,"
                        + "NPAYMENTDAYSEDIT,"
                        + "NPAYMENTDAYSDELETE,"
                        + "NJOURNALDAYSADD,"
                        + "NJOURNALDAYSEDIT,"
                        + "NJOURNALDAYSDELETE,"
                        + "NCONTRACTDAYPRINT,"
                        + "CDISALLOWTHIRDPARTYCHEQUE,"
                        + "CCASHBANKRECEIPTCHECKERMAKER,"
                        + "CCASHBANKPAYMENTCHECKERMAKER,"
                        + "CALLOWCLIENTMASTEREXCEL,"
                        + "CDEMATPAYOUTSTATUSQUO,"
                        + "CALLOWTRAVERSEINCLIENTMASTER,"
                        + "CDEMATDPIDALLOWTOEDIT,"
                        + "CALLOWSERIESACROSSBRANCH,"
                        + "CCONTRACTPRINTOUT"
                        + " FROM NBRANCHOPERATOR WHERE FIRMNUMBER='" + gobjUserdata.FirmNumber + "'"
                        + " AND COPERATOR='" + SqlLiteral(tcOperator) + "'";

                // The helper reports failure through gcErrormessage rather than by throwing, so
                // the message is read straight after the call.
                ret = gobjaldeRiasL.Ld_Datatable(lssqlcommand);
                vlsErrorMessage = gobjaldeRiasL.gcErrormessage;

                // A non-empty error becomes an exception; there is no catch here, so it reaches
                // the caller after the finally block runs.
                if (ErrorHelper.HasError(vlsErrorMessage))
                    throw new Exception(vlsErrorMessage);

                return ret;

            }
            finally
            {
                // Runs on both success and failure, handing the helper to DBConnection.Kill once
                // the read is over.
                DBConnection.Kill(gobjaldeRiasL);
            }

        }
        /// <summary>
        /// Upserts the operator's profile: one MERGE updates the existing FIRMNUMBER and COPERATOR
        /// row, or inserts a new row with the same values. Returns Messages.SuccessMessage when the
        /// statement runs, or "Error : " followed by the exception message; nothing is thrown.
        /// </summary>
        public string BranchOptProfileUpdate(BranchOperatorProfileParam vBranchOperatorProfileParam)
        {
                // Both the success path and the catch overwrite this, so the failure message is
                // only the starting value.
                string ReturnResult = Messages.FailureMessage;
                            
            try
            {

                string lsSqlCmd = string.Empty;

                // The command runs on the helper's connection gcConn, which belongs to the same
                // helper that getBranchOptProfile passes to DBConnection.Kill.
                OracleCommand lcRekeyUpdate = gobjaldeRiasL.gcConn.CreateCommand();

                // BindByName and ArrayBindCount are set, but no parameters are added; every value
                // is inlined into CommandText.
                lcRekeyUpdate.BindByName = true;
                lcRekeyUpdate.CommandType = CommandType.Text;
                        lcRekeyUpdate.ArrayBindCount = 1;


                                // USING DUAL supplies one source row, so the MERGE acts on the key
                                // alone. The operator is padded to 30 characters before quote
                                // doubling, so OP1 becomes OP1 followed by 27 spaces.
                                lsSqlCmd = string.Empty
                                        + " MERGE INTO NBRANCHOPERATOR A"
                                        + " USING DUAL ON (A.FIRMNUMBER='" + gobjUserdata.FirmNumber + "'"
                                        + " AND A.COPERATOR='" + vBranchOperatorProfileParam.COPERATOR.PadRight(30, ' ').Replace("'", "''") + "')"
                                        + " WHEN MATCHED THEN UPDATE SET";


                                // Update branch: fields starting with N are written bare as
                                // numbers, and flag fields starting with C are quoted as given.
                                // Only the exchange, DP, email and client id texts pass through
                                // SqlLiteral, which doubles their embedded quotes.
                                lsSqlCmd += string.Empty
                                        + " CMARKCLIENTACTIVE='" + vBranchOperatorProfileParam.CMARKCLIENTACTIVE + "'"
                                        + ",CALLOWCLIENTBROKEDIT='" + vBranchOperatorProfileParam.CALLOWCLIENTBROKEDIT + "'"
                                        + ",CALLOWNAMECHANGE='" + vBranchOperatorProfileParam.CALLOWNAMECHANGE + "'"
                                        + ",CALLOWSUBBROKDETAILSCHANGE='" + vBranchOperatorProfileParam.CALLOWSUBBROKDETAILSCHANGE + "'"
                                        + ",CALLOWDPCODEIDADD='" + vBranchOperatorProfileParam.CALLOWDPCODEIDADD + "'"
                                        + ",NSUBBROKERAGELEVEL=" + vBranchOperatorProfileParam.NSUBBROKERAGELEVEL + ""
                                        + ",CALLOWCHEQUEPRINTNAME='" + vBranchOperatorProfileParam.CALLOWCHEQUEPRINTNAME + "'"
                                        + ",CRESTRICTDERIVATIVESOPTION='" + vBranchOperatorProfileParam.CRESTRICTDERIVATIVESOPTION + "'"
                                        + ",CALLOWBANKDETAILS='" + vBranchOperatorProfileParam.CALLOWBANKDETAILS + "'"
                                        + ",CUCCCOMPULSORY='" + vBranchOperatorProfileParam.CUCCCOMPULSORY + "'"
                                        + ",NUSEFIRSTBENACCOUNT=" + vBranchOperatorProfileParam.NUSEFIRSTBENACCOUNT + ""
                                        + ",CBENFIRSTEXCHANGE='" + SqlLiteral(vBranchOperatorProfileParam.CBENFIRSTEXCHANGE) + "'"
                                        + ",CBENDPCODE='" + SqlLiteral(vBranchOperatorProfileParam.CBENDPCODE) + "'"
                                        + ",CBENDPID='" + SqlLiteral(vBranchOperatorProfileParam.CBENDPID) + "'"
                                        + ",NUSESECBENACCOUNT=" + vBranchOperatorProfileParam.NUSESECBENACCOUNT + ""
                                        + ",CBENSECEXCHANGE='" + SqlLiteral(vBranchOperatorProfileParam.CBENSECEXCHANGE) + "'"
                                        + ",CSECBENDPCODE='" + SqlLiteral(vBranchOperatorProfileParam.CSECBENDPCODE) + "'"
                                        + ",CSECBENDPID='" + SqlLiteral(vBranchOperatorProfileParam.CSECBENDPID) + "'"
                                        + ",CEMAILTO='" + SqlLiteral(vBranchOperatorProfileParam.CEMAILTO) + "'"
                                        + ",CEMAILCC='" + SqlLiteral(vBranchOperatorProfileParam.CEMAILCC) + "'"
                                        + ",CEMAILBC='" + SqlLiteral(vBranchOperatorProfileParam.CEMAILBC) + "'"
                                        + ",CNEWCLIENTADDED='" + vBranchOperatorProfileParam.CNEWCLIENTADDED + "'"
                                        + ",CCLIENTSLABCHANGE='" + vBranchOperatorProfileParam.CCLIENTSLABCHANGE + "'"
                                        + ",CSAUDARATECHANGE='" + vBranchOperatorProfileParam.CSAUDARATECHANGE + "'"
                                        + ",CCLIENTCODECHANGE='" + vBranchOperatorProfileParam.CCLIENTCODECHANGE + "'"
                                        + ",CDEMATTRANSFERFLAG='" + vBranchOperatorProfileParam.CDEMATTRANSFERFLAG + "'"
                                        + ",CBENTOCLIENTID='" + SqlLiteral(vBranchOperatorProfileParam.CBENTOCLIENTID) + "'"
                                        + ",CCASHBANKRECEIPTEDIT='" + vBranchOperatorProfileParam.CCASHBANKRECEIPTEDIT + "'"
                                        + ",CCASHBANKRECEIPTDELETE='" + vBranchOperatorProfileParam.CCASHBANKRECEIPTDELETE + "'"
                                        + ",CCASHBANKPAYMENTEDIT='" + vBranchOperatorProfileParam.CCASHBANKPAYMENTEDIT + "'"
                                        + ",CCASHBANKPAYMENTDELETE='" + vBranchOperatorProfileParam.CCASHBANKPAYMENTDELETE + "'"
                                        + ",CJOURNALEDIT='" + vBranchOperatorProfileParam.CJOURNALEDIT + "'"
                                        + ",CJOURNALDELETE='" + vBranchOperatorProfileParam.CJOURNALDELETE + "'"
                                        + ",NBILLDATEPRINT=" + vBranchOperatorProfileParam.NBILLDATEPRINT + ""
                                        + ",CALLOWONLYUPTOCRBALANCE='" + vBranchOperatorProfileParam.CALLOWONLYUPTOCRBALANCE + "'"
                                        + ",NRECEIPTDAYSADD=" + vBranchOperatorProfileParam.NRECEIPTDAYSADD + ""
                                        + ",NRECEIPTDAYSEDIT=" + vBranchOperatorProfileParam.NRECEIPTDAYSEDIT + ""
                                        + ",NRECEIPTDAYSDELETE=" + vBranchOperatorProfileParam.NRECEIPTDAYSDELETE + ""
                                        + ",NPAYMENTDAYSADD=" + vBranchOperatorProfileParam.NPAYMENTDAYSADD + ""
                                        + ",NPAYMENTDAYSEDIT=" + vBranchOperatorProfileParam.NPAYMENTDAYSEDIT + ""
                                        + ",NPAYMENTDAYSDELETE=" + vBranchOperatorProfileParam.NPAYMENTDAYSDELETE + ""
                                        + ",NJOURNALDAYSADD=" + vBranchOperatorProfileParam.NJOURNALDAYSADD + ""
                                        + ",NJOURNALDAYSEDIT=" + vBranchOperatorProfileParam.NJOURNALDAYSEDIT + ""
                                        + ",NJOURNALDAYSDELETE=" + vBranchOperatorProfileParam.NJOURNALDAYSDELETE + ""
                                        + ",NCONTRACTDAYPRINT=" + vBranchOperatorProfileParam.NCONTRACTDAYPRINT + ""
                                        + ",CDISALLOWTHIRDPARTYCHEQUE='" + vBranchOperatorProfileParam.CDISALLOWTHIRDPARTYCHEQUE + "'"
                                        + ",CCASHBANKRECEIPTCHECKERMAKER='" + vBranchOperatorProfileParam.CCASHBANKRECEIPTCHECKERMAKER + "'"
                                        + ",CCASHBANKPAYMENTCHECKERMAKER='" + vBranchOperatorProfileParam.CCASHBANKPAYMENTCHECKERMAKER + "'"
                                        + ",CALLOWCLIENTMASTEREXCEL='" + vBranchOperatorProfileParam.CALLOWCLIENTMASTEREXCEL + "'"
                                        + ",CDEMATPAYOUTSTATUSQUO='" + vBranchOperatorProfileParam.CDEMATPAYOUTSTATUSQUO + "'"
                                        + ",CALLOWTRAVERSEINCLIENTMASTER='" + vBranchOperatorProfileParam.CALLOWTRAVERSEINCLIENTMASTER + "'"
                                        + ",CDEMATDPIDALLOWTOEDIT='" + vBranchOperatorProfileParam.CDEMATDPIDALLOWTOEDIT + "'"
                                        + ",CALLOWSERIESACROSSBRANCH='" + vBranchOperatorProfileParam.CALLOWSERIESACROSSBRANCH + "'"
                                        + ",CCONTRACTPRINTOUT='" + vBranchOperatorProfileParam.CCONTRACTPRINTOUT + "'";

                                // Insert branch: the column list and the VALUES list must stay in
                                // the same order. The operator is quote-doubled here without the
                                // 30-character padding used in the ON clause.
                                lsSqlCmd += string.Empty
                                        + " WHEN NOT MATCHED THEN INSERT"
                                        + " (FIRMNUMBER,COPERATOR,CMARKCLIENTACTIVE,CALLOWCLIENTBROKEDIT,CALLOWNAMECHANGE,CALLOWSUBBROKDETAILSCHANGE,CALLOWDPCODEIDADD,"
                                        + " NSUBBROKERAGELEVEL,CALLOWCHEQUEPRINTNAME,CRESTRICTDERIVATIVESOPTION,CALLOWBANKDETAILS,CUCCCOMPULSORY,"
                                        + " NUSEFIRSTBENACCOUNT,CBENFIRSTEXCHANGE,CBENDPCODE,CBENDPID,"
                                        + " NUSESECBENACCOUNT,CBENSECEXCHANGE,CSECBENDPCODE,CSECBENDPID,"
                                        + " CEMAILTO,CEMAILCC,CEMAILBC,CNEWCLIENTADDED,CCLIENTSLABCHANGE,CSAUDARATECHANGE,CCLIENTCODECHANGE,"
                                        + " CDEMATTRANSFERFLAG,CBENTOCLIENTID,CCASHBANKRECEIPTEDIT,CCASHBANKRECEIPTDELETE,"
                                        + " CCASHBANKPAYMENTEDIT,CCASHBANKPAYMENTDELETE,CJOURNALEDIT,CJOURNALDELETE,"
                                        + " NBILLDATEPRINT,CALLOWONLYUPTOCRBALANCE,"
                                        + " NRECEIPTDAYSADD,NRECEIPTDAYSEDIT,NRECEIPTDAYSDELETE,NPAYMENTDAYSADD,NPAYMENTDAYSEDIT,NPAYMENTDAYSDELETE,"
                                        + " NJOURNALDAYSADD,NJOURNALDAYSEDIT,NJOURNALDAYSDELETE,NCONTRACTDAYPRINT,"
                                        + " CDISALLOWTHIRDPARTYCHEQUE,CCASHBANKRECEIPTCHECKERMAKER,CCASHBANKPAYMENTCHECKERMAKER,CALLOWCLIENTMASTEREXCEL,"
                                        + " CDEMATPAYOUTSTATUSQUO,CALLOWTRAVERSEINCLIENTMASTER,CDEMATDPIDALLOWTOEDIT,CALLOWSERIESACROSSBRANCH,CCONTRACTPRINTOUT)"
                                        + " VALUES('" + gobjUserdata.FirmNumber + "','" + vBranchOperatorProfileParam.COPERATOR.Replace("'", "''") + "','" + vBranchOperatorProfileParam.CMARKCLIENTACTIVE + "','"
                                        + vBranchOperatorProfileParam.CALLOWCLIENTBROKEDIT + "','"
                                        + vBranchOperatorProfileParam.CALLOWNAMECHANGE + "','"
                                        + vBranchOperatorProfileParam.CALLOWSUBBROKDETAILSCHANGE + "','"
                                        + vBranchOperatorProfileParam.CALLOWDPCODEIDADD + "',"
                                        + vBranchOperatorProfileParam.NSUBBROKERAGELEVEL + ",'"
                                        + vBranchOperatorProfileParam.CALLOWCHEQUEPRINTNAME + "','"
                                        + vBranchOperatorProfileParam.CRESTRICTDERIVATIVESOPTION + "','"
                                        + vBranchOperatorProfileParam.CALLOWBANKDETAILS + "','"
                                        + vBranchOperatorProfileParam.CUCCCOMPULSORY + "',"
                                        + vBranchOperatorProfileParam.NUSEFIRSTBENACCOUNT + ",'"
                                        + SqlLiteral(vBranchOperatorProfileParam.CBENFIRSTEXCHANGE) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CBENDPCODE) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CBENDPID) + "',"
                                        + vBranchOperatorProfileParam.NUSESECBENACCOUNT + ",'"
                                        + SqlLiteral(vBranchOperatorProfileParam.CBENSECEXCHANGE) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CSECBENDPCODE) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CSECBENDPID) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CEMAILTO) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CEMAILCC) + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CEMAILBC) + "','"
                                        + vBranchOperatorProfileParam.CNEWCLIENTADDED + "','"
                                        + vBranchOperatorProfileParam.CCLIENTSLABCHANGE + "','"
                                        + vBranchOperatorProfileParam.CSAUDARATECHANGE + "','"
                                        + vBranchOperatorProfileParam.CCLIENTCODECHANGE + "','"
                                        + vBranchOperatorProfileParam.CDEMATTRANSFERFLAG + "','"
                                        + SqlLiteral(vBranchOperatorProfileParam.CBENTOCLIENTID) + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKRECEIPTEDIT + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKRECEIPTDELETE + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKPAYMENTEDIT + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKPAYMENTDELETE + "','"
                                        + vBranchOperatorProfileParam.CJOURNALEDIT + "','"
                                        + vBranchOperatorProfileParam.CJOURNALDELETE + "',"
                                        + vBranchOperatorProfileParam.NBILLDATEPRINT + ",'"
                                        + vBranchOperatorProfileParam.CALLOWONLYUPTOCRBALANCE + "',"
                                        + vBranchOperatorProfileParam.NRECEIPTDAYSADD + ","
                                        + vBranchOperatorProfileParam.NRECEIPTDAYSEDIT + ","
                                        + vBranchOperatorProfileParam.NRECEIPTDAYSDELETE + ","
                                        + vBranchOperatorProfileParam.NPAYMENTDAYSADD + ","
                                        + vBranchOperatorProfileParam.NPAYMENTDAYSEDIT + ","
                                        + vBranchOperatorProfileParam.NPAYMENTDAYSDELETE + ","
                                        + vBranchOperatorProfileParam.NJOURNALDAYSADD + ","
                                        + vBranchOperatorProfileParam.NJOURNALDAYSEDIT + ","
                                        + vBranchOperatorProfileParam.NJOURNALDAYSDELETE + ","
                                        + vBranchOperatorProfileParam.NCONTRACTDAYPRINT + ",'"
                                        + vBranchOperatorProfileParam.CDISALLOWTHIRDPARTYCHEQUE + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKRECEIPTCHECKERMAKER + "','"
                                        + vBranchOperatorProfileParam.CCASHBANKPAYMENTCHECKERMAKER + "','"
                                        + vBranchOperatorProfileParam.CALLOWCLIENTMASTEREXCEL + "','"
                                        + vBranchOperatorProfileParam.CDEMATPAYOUTSTATUSQUO + "','"
                                        + vBranchOperatorProfileParam.CALLOWTRAVERSEINCLIENTMASTER + "','"
                                        + vBranchOperatorProfileParam.CDEMATDPIDALLOWTOEDIT + "','"
                                        + vBranchOperatorProfileParam.CALLOWSERIESACROSSBRANCH + "','"
                                        + vBranchOperatorProfileParam.CCONTRACTPRINTOUT + "')";



                // A single execution covers both the update case and the insert case, and ln
                // receives the affected row count.
                lcRekeyUpdate.CommandText = lsSqlCmd;
                int ln = lcRekeyUpdate.ExecuteNonQuery();
                ReturnResult = Messages.SuccessMessage;

            }
            catch (Exception ex)
            {
                // Any failure ends here and becomes the returned text, including the exception
                // raised when a null COPERATOR reaches PadRight.
                ReturnResult = "Error : " + ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return ReturnResult;
        }

    }
}
