/*
 * Handles bank receipt imports for the current user: loading a bank file, adding vouchers from it,
 * adding Atom export and Atom bank entries, assigning receipt token numbers and listing client
 * bank accounts. The file-based methods share one pattern. They log an OptionHistory entry, call
 * the matching dalvezo.rel routine with the shared ldclasslibrary, and throw its gcErrormessage
 * when ErrorHelper.HasError flags it. They then call DBConnection.Kill on that object in a finally
 * block. TokenNumber and getAccountNumber instead build Enterprise Library commands directly
 * against the db field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    public class dalYesBankReceipt
    {
        Database db;
        string errstr;
        private modUser currUserobj;
        private ldclasslibrary objclscommon = null;

        /// <summary>
        /// The parameter shadows the private field of the same name, so the assignment goes through
        /// the currUser property; the connection is initialised once here, while each file-based
        /// method ends with Kill.
        /// </summary>
        public dalYesBankReceipt(modUser currUserobj)
        {
            objclscommon = new ldclasslibrary();
            currUser = currUserobj;
            db = DBHelper.GetDatabase(currUser);
            
          
            DBConnection.Initconnection(currUser, objclscommon);
           
        }

        public modUser currUser
        {
            get { return currUserobj; }
            set { currUserobj = value; }
        }

        public DataTable YesBank(string tcYesbankfile)
        {
            try
            {
                // Runs before the import, so the history entry is written even if the import then
                // throws.
                new dalLDClassLibrary(currUser).OptionHistory("21", "5", 2211, "", "", "", 0, true);

                dalvezo.rel lObj = new dalvezo.rel();

                // Passes the shared objclscommon, whose gcErrormessage is read next, plus two
                // freshly created ldclasslibrary instances.
                DataTable lDTable = lObj.Yesbank(tcYesbankfile, objclscommon, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                errstr = objclscommon.gcErrormessage;
                if (ErrorHelper.HasError(errstr))
                    throw new Exception(errstr);
                return lDTable;
            }
            finally
            {
                // Runs on success and on exception alike, so Kill is applied to objclscommon after
                // every call, including failed ones.
                DBConnection.Kill(objclscommon);
            }
        }

        public DataTable Yesbankadd(string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1,string Narration2,string Narration3,string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdshortdate, string NCommodity, int tnPurpose,out string tcVoucherfile)
        {
            try
            {
                new dalLDClassLibrary(currUser).OptionHistory("21", "35", 2211, "", "", "", 0, true);
                


                dalvezo.rel lObj = new dalvezo.rel();

                // NCommodity arrives as a string and is converted with Convert.ToInt16 inside the
                // try: "3" becomes 3, a non-numeric value throws FormatException, and the finally
                // still runs Kill.
                DataTable lDTable = lObj.Yesbankadd(tcYesbankXmlfile, objclscommon, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tdshortdate, Convert.ToInt16(NCommodity), out tcVoucherfile, tnPurpose);
                errstr = objclscommon.gcErrormessage;
                if (ErrorHelper.HasError(errstr))
                    throw new Exception(errstr);

                return lDTable;
            }
            finally
            {
                DBConnection.Kill(objclscommon);
            }
        }


        public DataTable AtomExportbankadd(string tcYesbankXmlfile,     string tdVoucherdate ,string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdshortdate, int tnPurpose, out string tcVoucherfile)
        {
            // The out parameter gets a value before anything can throw; on success it holds
            // whatever the rel call assigns.
            tcVoucherfile = String.Empty;

            try
            {
               
                new dalLDClassLibrary(currUser).OptionHistory("21", "21", 2189, "", "", "", 0, true);

                dalvezo.rel lObj = new dalvezo.rel();
                // Unlike Yesbankadd, the voucher date is handed on as a string and there is no
                // commodity argument.
                DataTable lDTable = lObj.AtomExportbankadd(tcYesbankXmlfile, objclscommon, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tdshortdate, out tcVoucherfile, tnPurpose);
                errstr = objclscommon.gcErrormessage;
                if (ErrorHelper.HasError(errstr))
                    throw new Exception(errstr);

                return lDTable;

            }
            finally
            {
                DBConnection.Kill(objclscommon);
            }
        }

        /// <summary>
        /// Inserts one receipt token per list item through SP_INSERT_TOKEN_SCRECEIPTTOKEN and
        /// writes the results back into the same list, which is returned. Each item runs in its own
        /// try, so one failure does not stop the rest. On success inTokenNumber is set and
        /// icCheckedExist is cleared to null. On failure icCheckedExist holds the exception
        /// message.
        /// </summary>
        public List<ScReciptImport> TokenNumber(List<ScReciptImport> _list)
        {
            int nToken = 0;
            DbCommand oCmd = null;
            string cErrmsg = string.Empty;
            string cMasterErrmsg = string.Empty;

            // Replaces the db set in the constructor with one obtained from DBConnection for the
            // current user before the loop builds its commands.
            db = DBConnection.GetDatabase(currUser);// added for dbinitconnection

            for (int i = 0; i < _list.Count; i++)
            {

                try
                {
                    ScReciptImport impres = _list[i];
                    oCmd = db.GetStoredProcCommand("SP_INSERT_TOKEN_SCRECEIPTTOKEN");
                    
                    db.AddInParameter(oCmd, "@FirmNo", DbType.String, currUser.FirmNumber);//1
                    db.AddInParameter(oCmd, "@YearCode", DbType.String, currUser.FinancialYear);//2
                    db.AddInParameter(oCmd, "@nToken", DbType.Int64, 0);//3
                    // The date is sent as text in dd/MMM/yyyy form; a voucher date that
                    // Convert.ToDateTime cannot parse throws, and only that item is marked.
                    db.AddInParameter(oCmd, "@dVoucherDate", DbType.String, Convert.ToDateTime(impres.idVoucherDate).ToString("dd/MMM/yyyy"));//4
                    db.AddInParameter(oCmd, "@cClientCode", DbType.String, impres.icclientcode);//5
                    db.AddInParameter(oCmd, "@nAccountType", DbType.Int64, 5);//6
                    db.AddInParameter(oCmd, "@cAccountTypeText", DbType.String, "");//7
                    db.AddInParameter(oCmd, "@cCqnumber", DbType.String, impres.icReChqNum);//8
                    db.AddInParameter(oCmd, "@cDdno", DbType.String, "");//9
                    db.AddInParameter(oCmd, "@nAmount", DbType.Double, Convert.ToDouble(impres.inAmount));
                    db.AddInParameter(oCmd, "@cBankCode", DbType.String, impres.lcAcBkCode);
                    db.AddInParameter(oCmd, "@cBankAccount", DbType.String, impres.icAccountNumber);
                    db.AddInParameter(oCmd, "@cIFSCCode", DbType.String, impres.icBankCode);
                    db.AddInParameter(oCmd, "@cNarration", DbType.String, "");
                    db.AddInParameter(oCmd, "@cCompCode", DbType.String, "REL");

                    // These three parameters are added straight to the OracleCommand with a null
                    // Blob value; if the command is not an OracleCommand, the cast throws
                    // InvalidCastException, which the catch records against the item.
                    OracleParameter OraPrm_Person = ((OracleCommand)oCmd).Parameters.Add("@dTransDate", OracleDbType.Blob, null, ParameterDirection.Input);
                    OracleParameter OraPrm_Persons = ((OracleCommand)oCmd).Parameters.Add("@dClearDate", OracleDbType.Blob, null, ParameterDirection.Input);
                    OracleParameter OraPrm_Personss = ((OracleCommand)oCmd).Parameters.Add("@dChqDate", OracleDbType.Blob, null, ParameterDirection.Input);
                    db.AddInParameter(oCmd, "@cEntryFor", DbType.String, "DRV");
                    
                    db.AddInParameter(oCmd, "@cMachineName", DbType.String, currUser.UserName);//Dynmaic parameter for token table
                    
                    db.AddInParameter(oCmd, "@cCloseMonth", DbType.String, "");
                    
                    db.AddInParameter(oCmd, "@cNarrationFor", DbType.String, "REL");
                    
                    db.AddInParameter(oCmd, "@nAcceptLine", DbType.Int32, 1);
                    
                    
                    db.AddInParameter(oCmd, "@cConnectUserName", DbType.String, currUser.UserName);
                    
                    db.AddInParameter(oCmd, "@cNarDateSys", DbType.String, impres.icVoucherNo);
                    
                    db.AddInParameter(oCmd, "CPROCESS", DbType.String, "DRV");




                    db.AddOutParameter(oCmd, "@cErrormsg", DbType.AnsiString, 500);
                    // This must stay the last parameter added, because the token is read back by
                    // position as the final entry in the collection.
                    db.AddOutParameter(oCmd, "@nToken", DbType.Int32, 500);
                    int iExec = db.ExecuteNonQuery(oCmd);
                    cMasterErrmsg = DBHelper.GetParameterCustom(db, oCmd);
                    nToken = Convert.ToInt32(oCmd.Parameters[oCmd.Parameters.Count - 1].Value); // the output @nToken, not the input of that name
                    cErrmsg = Convert.ToString(DBHelper.GetParameterValue(db, oCmd, "@cErrormsg"));
                    // A blank message is skipped; a message HasError flags is thrown, so the catch
                    // stores it and the item's token is left unchanged.
                    if (!string.IsNullOrWhiteSpace(cErrmsg) && ErrorHelper.HasError(cErrmsg)) throw new Exception(cErrmsg);
                    _list[i].inTokenNumber = nToken;
                    _list[i].icCheckedExist = null;

                }
                catch (Exception ex)
                {
                    var e = ErrorHelper.HasError(ex.Message);
                    // The message becomes the item's status, so callers find failed rows by a
                    // non-null icCheckedExist.
                    _list[i].icCheckedExist = ex.Message;
                }
            }

            if (oCmd != null)
                oCmd.Dispose();
            return _list;
        }

        /// <summary>
        /// Returns client bank account rows from account.rmsbankaccounts_vw, with StrNam and ActId
        /// joined by ' - ', limited to rows whose FiYear column matches currUser.FirmNumber.
        /// </summary>
        public DataSet getAccountNumber(string clientCode, string AccountNumber)
        {
            DataSet ds = new DataSet();
            DbCommand oCmd = null;
            string query = string.Empty;
            try
            {
                // Only when AccountNumber equals this literal is the query narrowed to one client
                // code; any other value lists every account for the firm number, and clientCode is
                // ignored.
                if (AccountNumber == "XXXXXXXXX")
                {
                    // Single quotes in clientCode are doubled, so a'b becomes a''b inside the
                    // literal; a null clientCode becomes an empty string.
                    query = "select StrCod,StrNam||' - '||ActId as StrNam,BkAcAcNo,Crbank_nm,Acbkcd,BrnAdd1,BrnAdd2,BrnAdd3  from account.rmsbankaccounts_vw where StrCod='" + (clientCode ?? string.Empty).Replace("'", "''") + "' and FiYear='" + currUser.FirmNumber + "'";
                }
                else
                {
                    query = "select Strcod,StrNam||' - '||ActId as StrNam,BkAcAcNo,Crbank_Nm,AcbkCd ,BrnAdd1,BrnAdd2,BrnAdd3  from account.rmsbankAccounts_vw ";
                    query = query + "where  fiyear='" + currUser.FirmNumber + "'";
                }
                
                oCmd = db.GetSqlStringCommand(query);
                // DBHelper.AddCursor attaches a parameter named cur_1 to the text command before
                // ExecuteDataSet runs it.
                DBHelper.AddCursor(ref oCmd, "cur_1");
                ds = db.ExecuteDataSet(oCmd);
            }
            finally
            {
                if (oCmd != null)
                    oCmd.Dispose();
            }
            return ds;
        }





        public DataTable atombankadd(string tcYesbankXmlfile, string tcFilepath, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            try
            {
               
                // Logs its own OptionHistory entry, then hands the XML file, file path,
                // third-party collection value and third-party account to rel.Atombankadd; it
                // takes no voucher date or series arguments.
                new dalLDClassLibrary(currUser).OptionHistory("21", "34", 2189, "", "", "", 0, true);

                dalvezo.rel lObj = new dalvezo.rel();

                DataTable lDTable = lObj.Atombankadd(tcYesbankXmlfile, objclscommon, tcFilepath, tnThirdpartycollection, tcThirdPartyaccount);
                errstr = objclscommon.gcErrormessage;
                if (ErrorHelper.HasError(errstr))
                    throw new Exception(errstr);
                return lDTable;
            }
            finally
            {
                DBConnection.Kill(objclscommon);
            }
        }
    }
}
