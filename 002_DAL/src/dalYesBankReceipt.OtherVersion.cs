/*
 * Exposes voucher and receipt imports to callers, mostly by handing work to a rel object and
 * checking the error text it leaves on a shared ldclasslibrary. The constructor picks the database
 * for the current user and sets up the shared connection state in objcls; YesBank, Yesbankadd,
 * AtomExportbankadd and atombankadd each run one rel operation, throw if objcls reports an error,
 * and pass objcls to DBConnection.Kill afterwards. TokenNumber calls the fx_genvouchers stored
 * procedure once per list item, and getAccountNumber reads account rows through OPENQUERY.
 */
namespace DAL
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using Oracle.ManagedDataAccess.Client;
    using System.Data.Common;
    using Ldcommon;
    using dalvezo;
    /// <summary>
    /// Business Process For yesbank functionality
    /// </summary>
    public class dalYesBankReceipt : DalDispose
    {
        /// <summary>
        /// Set in the constructor and used by getAccountNumber; TokenNumber replaces it with
        /// DBConnection.GetDatabase for the same user before its loop.
        /// </summary>
        Database db;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        modUser _currUser;
        /// <summary>
        /// Holds the gcErrormessage read from objcls after the most recent rel call.
        /// </summary>
        string Errormessage;
        /// <summary>
        /// Shared by every rel-based method as the object whose gcErrormessage reports failure; the
        /// two extra ldclasslibrary arguments in those calls are fresh instances each time.
        /// </summary>
        Ldcommon.ldclasslibrary objcls = null;

        public dalYesBankReceipt(modUser currUserobj)
        {
            // objcls must exist before Initconnection is called with it below.
            objcls = new Ldcommon.ldclasslibrary();
            currUser = currUserobj;
            // currUser is assigned first because both this lookup and Initconnection read it.
            db = DBHelper.GetDatabase(currUser);
            string DbError = DBConnection.Initconnection(currUser, objcls);
        }

        /// <summary>
        /// Current user
        /// </summary>
        public modUser currUser
        {
            get { return _currUser; }
            set { _currUser = value; }
        }

        /// <summary>
        /// Bank file to datatable 
        /// </summary>
        /// <param name="tcYesbankfile"></param>
        /// <returns></returns>
        public DataTable YesBank(string tcYesbankfile)
        {
            rel dalvezo = new rel();
            try
            {
                // OptionHistory is called with fixed arguments before the import runs; each method
                // passes its own second and third numbers.
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(currUser);
                dalldclasslibrary.OptionHistory(343481, 1335026, 2211, "MM", "", "", 0, true, 1);
                // A failure inside rel is read back from objcls.gcErrormessage rather than only as
                // an exception.
                DataTable dt = dalvezo.Yesbank(tcYesbankfile, objcls, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                Errormessage = objcls.gcErrormessage;
                // ErrorHelper decides whether the text is an error, so a non-empty message need
                // not throw.
                if (ErrorHelper.HasError(Errormessage)) throw new Exception(Errormessage);
                return dt;
            }
            finally
            {
                // Runs on success and on failure, so objcls goes to DBConnection.Kill and rel is
                // disposed either way.
                DBConnection.Kill(objcls);
                dalvezo.Dispose();
                dalvezo = null;
            }
        }

        /// <summary>
        /// DataTable data insert to database to vouchers tables
        /// </summary>
        /// <param name="tcYesbankXmlfile"></param>
        /// <param name="tdVoucherdate"></param>
        /// <param name="tcSeriescode"></param>
        /// <param name="tcSeriestag"></param>
        /// <param name="Narration1"></param>
        /// <param name="Narration2"></param>
        /// <param name="Narration3"></param>
        /// <param name="Narration4"></param>
        /// <param name="tcCashbankcode"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tcYesbankcode"></param>
        /// <returns></returns>
        public DataTable Yesbankadd(string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdshortdate, string NCommodity, int tnPurpose, out string tcVoucherfile)
        {
            rel dalvezo = new rel();
            try
            {
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(currUser);
                dalldclasslibrary.OptionHistory(343481, 1335089, 2211, "MM", "", "", 0, true, 1);
                // Convert.ToInt16 turns NCommodity into a short before rel runs: null gives 0,
                // non-numeric text throws FormatException, and values outside -32768 to 32767
                // throw OverflowException, all inside the try so the finally still runs.
                DataTable dt = dalvezo.Yesbankadd(tcYesbankXmlfile, objcls, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tdshortdate, Convert.ToInt16(NCommodity), out tcVoucherfile, tnPurpose);
                Errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(Errormessage))
                {
                    throw new Exception(Errormessage);
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(objcls);
                dalvezo.Dispose();
                dalvezo = null;
            }
        }
        /// <summary>
        /// Works like Yesbankadd, except the voucher date is passed as a string, no commodity value
        /// is taken, and rel returns the voucher file through a ref argument.
        /// </summary>
        public DataTable AtomExportbankadd(string tcYesbankXmlfile, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdshortdate, int tnPurpose, out string tcVoucherfile)
        {
            // An out parameter must be assigned before it can be passed on by ref, so it starts
            // empty.
            tcVoucherfile = string.Empty;
            rel dalvezo = new rel();
            try
            {
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(currUser);
                dalldclasslibrary.OptionHistory(343481, 1335152, 2189, "MM", "", "", 0, true, 1);
                DataTable dt = dalvezo.AtomExportbankadd(tcYesbankXmlfile, objcls, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tdshortdate, ref tcVoucherfile, tnPurpose);
                Errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(Errormessage))
                {
                    throw new Exception(Errormessage);
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(objcls);
                dalvezo.Dispose();
                dalvezo = null;
            }
        }

        /// <summary>
        /// to get token number
        /// </summary>
        /// <param name="_list"></param>
        public List<ScReciptImport> TokenNumber(List<Model.ScReciptImport> _list)
        {
            // Per-item errors are caught inside the loop, so one failed voucher never stops the
            // rest; the same list is changed in place and returned.
            var inTokenNumber = 0;
            DbCommand cmd = null;
            var lcPreparebyy = string.Empty;
            var lcPreparebyy1 = string.Empty;
            db = DBConnection.GetDatabase(currUser);
            for (int i = 0; i < _list.Count; i++)
            {
                try
                {
                    ScReciptImport Details = _list[i];
                    // A new command is built for each item, so parameters never carry over from
                    // the previous row.
                    cmd = db.GetStoredProcCommand("fx_genvouchers");
                    db.AddInParameter(cmd, "ncompanycode", DbType.String, currUser.FirmNumber);
                    db.AddInParameter(cmd, "ncurryear", DbType.String, currUser.FinancialYear);
                    db.AddInParameter(cmd, "nidentity ", DbType.Int64, 0);
                    // The voucher date is sent as text with a two-digit day, abbreviated month
                    // name and four-digit year.
                    db.AddInParameter(cmd, "idvoucherdt", DbType.String, Convert.ToDateTime(Details.idVoucherDate).ToString("dd-MMM-yyyy"));
                    db.AddInParameter(cmd, "ncliencode ", DbType.String, Details.icclientcode);
                    // Fixed values here and below are the same for every item; only client code,
                    // cheque number, amount, bank and account codes and voucher number come from
                    // the row.
                    db.AddInParameter(cmd, "icchequemode", DbType.Int64, 5);
                    db.AddInParameter(cmd, "iccheqdraw", DbType.String, "");
                    db.AddInParameter(cmd, "ichequeno ", DbType.String, Details.icReChqNum);
                    db.AddInParameter(cmd, "idclearing ", DbType.String, "");
                    db.AddInParameter(cmd, "inamount ", DbType.Double, Convert.ToDouble(Details.inAmount));
                    db.AddInParameter(cmd, "Cbankcode ", DbType.String, Details.lcAcBkCode);
                    db.AddInParameter(cmd, "icaccno ", DbType.String, Details.icAccountNumber);
                    db.AddInParameter(cmd, "iciffsccode ", DbType.String, Details.icBankCode);
                    db.AddInParameter(cmd, "icInstrument ", DbType.String, "");
                    db.AddInParameter(cmd, "ncvallan ", DbType.String, "N");
                    ((OracleCommand)cmd).Parameters.Add("icDefbrcode ", OracleDbType.Blob, null, ParameterDirection.Input);
                    ((OracleCommand)cmd).Parameters.Add("dclosedate ", OracleDbType.Blob, null, ParameterDirection.Input);
                    ((OracleCommand)cmd).Parameters.Add("dcloserundate ", OracleDbType.Blob, null, ParameterDirection.Input);
                    db.AddInParameter(cmd, "ncbillamt ", DbType.String, "0");
                    // The current user's name is sent as both lcpreparedby and ncpreparedby.
                    db.AddInParameter(cmd, "lcpreparedby ", DbType.String, currUser.UserName);
                    db.AddInParameter(cmd, "lccheckedby ", DbType.String, "");
                    db.AddInParameter(cmd, "dcpreparedateTime ", DbType.String, "sysdate");
                    db.AddInParameter(cmd, "UNREADABLE_NAME_1", DbType.String, "UNREADABLE_VALUE_1");
                    db.AddInParameter(cmd, "dccheckedateTime ", DbType.String, "");
                    db.AddInParameter(cmd, "UNREADABLE_NAME_2", DbType.String, "UNREADABLE_VALUE_2");
                    db.AddInParameter(cmd, "ncmodify ", DbType.Int32, 1);
                    db.AddInParameter(cmd, "ncpreparedby ", DbType.String, currUser.UserName);
                    db.AddInParameter(cmd, "lcchequenarrationl1 ", DbType.String, Details.icVoucherNo);
                    db.AddInParameter(cmd, "lcchequenarrationl2 ", DbType.String, "FundsTransfer");

                    // Two output parameters carry the result back: pserror with error text and
                    // ncnewmaxvno with the new voucher number.
                    db.AddOutParameter(cmd, "pserror ", DbType.AnsiString, 500);
                    db.AddOutParameter(cmd, "ncnewmaxvno ", DbType.Int32, 500);

                    db.ExecuteNonQuery(cmd);
                    var resutl = DBHelper.GetCommandStatus(db, cmd);
                    // The number read from ncnewmaxvno becomes the item's token number once the
                    // error check passes.
                    inTokenNumber = Convert.ToInt32(DBHelper.GetParameterValue(db, cmd, "ncnewmaxvno "));
                    lcPreparebyy = Convert.ToString(DBHelper.GetParameterValue(db, cmd, "pserror "));
                    // An error in pserror is thrown so the catch below records it on the item
                    // instead of the token.
                    if (!string.IsNullOrWhiteSpace(lcPreparebyy) && ErrorHelper.HasError(lcPreparebyy)) throw new Exception(lcPreparebyy);

                    _list[i].inTokenNumber = inTokenNumber;
                    // A null icCheckedExist marks the item as successful; the catch fills it with
                    // the message.
                    _list[i].icCheckedExist = null;
                }
                catch (Exception ex)
                {
                    var data = ErrorHelper.HasError(ex.Message);
                    // The item keeps whatever inTokenNumber it had before, and the loop moves on
                    // to the next row.
                    _list[i].icCheckedExist = ex.Message;
                }

            }
            if (cmd != null) cmd.Dispose();
            return _list;


        }

        /// <summary>
        /// Atom Bank
        /// </summary>
        /// <param name="clientCode"></param>
        /// <param name="AccountNumber"></param>
        /// <returns></returns>
        public DataSet getAccountNumber(string clientCode, string AccountNumber)
        {
            DataSet dtTrades = new DataSet();
            DbCommand cmd = null;
            var sSql = string.Empty;
            try
            {
                // The exact text "Client" selects the client lookup; any other value returns the
                // bank list and ignores clientCode.
                if (AccountNumber == "Client")
                {
                    // The inner query sits inside a quoted OPENQUERY string, so each quote in the
                    // client code is written as four, and a null client code is treated as empty;
                    // only clients whose ichold is not Y are returned.
                    sSql = "select icaccno,clientname,iccode from " + "OPENQUERY(SBT13_AMS_11_SBT, '" + "select icaccno,lcfname||lcmname||lclname clientname,icclgcd iccode" + "" + " from " + currUser.FirmNumber + ".scclients where icclientcode = ''" + (clientCode ?? string.Empty).Replace("'", "''''") + "'' and ichold <> ''Y''" + "')";
                }
                else
                {
                    // The bank query renames its columns to clientname and iccode so both branches
                    // give the caller the same three column names.
                    sSql = "select icaccno,clientname,iccode from " + "OPENQUERY(SBT13_AMS_11_SBT, '" + "select icaccno,lcbankname clientname, icifsccode iccode from ";
                    // Only bank rows with lcbkcode 4 that are not on hold are listed.
                    sSql = sSql + currUser.FirmNumber + ".scbank where lcbkcode = ''4'' and ichold <> ''Y''" + "')";
                }
                cmd = db.GetSqlStringCommand(sSql);
                // Adds a cursor named curData to the command before it runs; the result comes back
                // as a DataSet.
                DBHelper.AddCursor(ref cmd, "curData");
                dtTrades = db.ExecuteDataSet(cmd);
            }
            finally
            {
                // The command is disposed even if the query throws, and the exception still
                // reaches the caller.
                if (cmd != null) cmd.Dispose();
            }
            return dtTrades;
        }

        /// <summary>
        /// Atom Bank
        /// </summary>
        /// <param name="tcYesbankXmlfile"></param>
        /// <param name="tcFilepath"></param>
        /// <param name="tnThirdpartycollection"></param>
        /// <param name="tcThirdPartyaccount"></param>
        /// <returns></returns>
        public DataTable atombankadd(string tcYesbankXmlfile, string tcFilepath, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            // Unlike the other rel calls, Atombankadd gets only objcls plus the file path and
            // third-party collection settings.
            rel dalvezo = new rel();
            try
            {
                dalLDClassLibrary dalldclasslibrary = new dalLDClassLibrary(currUser);
                dalldclasslibrary.OptionHistory(343481, 1336137, 2189, "MM", "", "", 0, true, 1);
                DataTable dt = new DataTable();
                dt = dalvezo.Atombankadd(tcYesbankXmlfile, objcls, tcFilepath, tnThirdpartycollection, tcThirdPartyaccount);
                Errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(Errormessage))
                {
                    throw new Exception(Errormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(objcls);
                dalvezo.Dispose();
                dalvezo = null;
            }
        }

    }
}
