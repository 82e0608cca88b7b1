/*
 * Runs bank-balance exports, bank-balance updates, SLBM rollover saves and client login
 * lock/unlock work, either by handing the shared ldLibrary to helper library objects or by running
 * Oracle statements on ldLibrary.gcConn directly. The delegating methods share one sequence:
 * create the helper, call it with ldLibrary, read ldLibrary.gcErrormessage into lcErrormsg, throw
 * if it reports an error, then call DBConnection.Kill and dispose the helper in finally. The
 * direct-SQL methods open a transaction on gcConn and commit it. They use Oracle array binding so
 * one statement runs once per code in a list. If the connection is still open they close it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {
        /// <summary>
        /// Picks an export route from tcoptiontype. It returns a downloaded file name for the
        /// research, trading-call and circular options, and it returns exported rows through DtFile
        /// for the other routes.
        /// </summary>
        public string ExportExcBankAccBal(DateTime tdTransactiondate, string tcFilename, string tccircularid, string tcDocpath, string tcoptiontype, out string tcExpfile, out string tcExportfile, string cscripcode, out string tcMcxExportfile, out string tcNcdexExportfile, out DataTable DtFile)
        {

            string lcFileName = string.Empty;
            // These four out strings are not assigned again in this method, so callers always
            // receive empty strings for them.
            tcNcdexExportfile = tcMcxExportfile = tcExportfile = tcExpfile = string.Empty;

            lcFileName = string.Empty;
            try
            {
                // DtFile is set before any branch so it is never left unassigned, even when a
                // branch returns a file name instead of rows.
                DtFile = new DataTable();
                string lcPath = bllBase.getDownloadPath();
                DataTable dtFile = new DataTable();

                // The four listed options go through the generic-function and utinew helpers. Any
                // other value logs a document view in the option history and uses the inspection
                // export instead.
                if (tcoptiontype == cls_strumentalvalue.cFive || tcoptiontype == cls_strumentalvalue.cSix || tcoptiontype == cls_strumentalvalue.cSeven || tcoptiontype == cls_strumentalvalue.cEight)
                {

                    genericfunctions.genfunction lobjgenfun = new genericfunctions.genfunction();

                    Sydalia.utinew Lobj = new Sydalia.utinew();


                    // Only the bare file name is kept, so "C:\docs\c1.pdf" becomes "c1.pdf". Of
                    // the calls below, only getCirculardownload receives this value.
                    tcDocpath = Path.GetFileName(tcDocpath);

                    // cSix, cSeven and cEight are each matched explicitly. The remaining option in
                    // the set, cFive, falls through to the circular download. cEight fills DtFile
                    // and leaves lcFileName empty.
                    if (tcoptiontype == cls_strumentalvalue.cSix)

                        lcFileName = lobjgenfun.getResearchdetdownload(ldLibrary, cscripcode, tccircularid, tcFilename);

                    else if (tcoptiontype == cls_strumentalvalue.cSeven)

                        lcFileName = lobjgenfun.getTradingcalldetdownload(ldLibrary, cscripcode, tccircularid, tcFilename);

                    else if (tcoptiontype == cls_strumentalvalue.cEight)

                        DtFile = Lobj.ExportSCSIBank(ldLibrary, lcPath, lcPath + Path.GetFileName(tcFilename), tdTransactiondate);

                    else


                        lcFileName = lobjgenfun.getCirculardownload(ldLibrary, tccircularid, tcFilename, tcDocpath);
                    ((IDisposable)Lobj).Dispose();
                    Lobj = null;

                }

                else
                {

                    // The view is recorded in the option history before the export runs, so it is
                    // logged even if ExportBank later reports an error.
                    string lcStatus = cls_strumentalvalue.cDocumentViewed;

                    new dalLDClassLibrary(CurrUserObj).OptionHistory(A.StringTable.Get(13321), lcStatus, 2870, A.StringTable.Get(13356), "", "", 0, true, 1);

                    Inspection.Inspectionofbooksofaccounts Lobj = new Inspection.Inspectionofbooksofaccounts();

                    // The target file is written under the download path using only the name part
                    // of tcFilename. For example, "x/bal.xls" becomes downloadPath + "bal.xls".
                    DtFile = Lobj.ExportBank(ldLibrary, lcPath, lcPath + Path.GetFileName(tcFilename), tdTransactiondate);
                    ((IDisposable)Lobj).Dispose();
                    Lobj = null;

                }

                // The helpers report failure through ldLibrary.gcErrormessage instead of throwing.
                // This check is what turns a reported failure on either branch into an exception.
                lcErrormsg = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            finally
            {
                // Kill runs whether the export succeeded or threw, so the connection is released
                // on every path.
                DBConnection.Kill(ldLibrary);
            }

            // This is empty for cEight and for the inspection-export branch. Callers of those
            // routes must read DtFile instead.
            return lcFileName;
        }

        /// <summary>
        /// Updates bank balances from a file through utinew. It returns either the library's error
        /// text or the update result as text.
        /// </summary>
        public string UpdateBankAccount(string tcFileName, string tcExchangecode, DateTime tdRecorddate)
        {


            string lcFileName = string.Empty;
            bool lbresult = false;

            Sydalia.utinew Lobj = new Sydalia.utinew();

            try
            {

                lbresult = Lobj.UpdateBankAccountBalance(tcFileName, tcExchangecode, tdRecorddate, ldLibrary);

                lcErrormsg = ldLibrary.gcErrormessage;
                // When the library reports cls_button.cOk, the message is replaced by the boolean
                // result. A successful call therefore returns "True" or "False", and any other
                // message is returned unchanged.
                if (lcErrormsg.Equals(cls_button.cOk))
                {
                    lcErrormsg = lbresult.ToString();
                }

                return lcErrormsg;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs before the helper is disposed, and both happen on success and on
                // failure.
                DBConnection.Kill(ldLibrary);
                ((IDisposable)Lobj).Dispose();
                Lobj = null;
            }
        }

        /// <summary>
        /// Saves an SLBM rollover file for one settlement and returns the count string produced by
        /// the save call.
        /// </summary>
        public string saveSLBMRollover(string tcExchange, DateTime Reversaldt, DateTime payoutdt, string tcFile, int settlement)
        {


            string Filecount = string.Empty;

            bool lbresult = false;
            Todeliverequalbenstock.todeleqben Lobj = new Todeliverequalbenstock.todeleqben();
            try
            {
                // The flag is false here, so the todeleqben instance's SaveSlbmRollover is the
                // call that runs, with the same arguments the local overload would get.
                bool Isfrommenu = false;

                if (Isfrommenu)
                    Filecount = SaveSlbmRollover(ldLibrary, tcFile, Reversaldt, payoutdt, settlement, this.lodelc);
                else
                    Filecount = Lobj.SaveSlbmRollover(ldLibrary, tcFile, Reversaldt, payoutdt, settlement, this.lodelc);

                // A reported error in gcErrormessage is raised as an exception, so Filecount is
                // returned only when no error was reported.
                lcErrormsg = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                return Filecount;


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((DalDispose)Lobj).Dispose();
                Lobj = null;
            }
        }

        /// <summary>
        /// Sets Tsreporting1 to 1 for each pair of code and serial number in one transaction. The
        /// pairs are taken position by position from the two lists.
        /// </summary>
        public void UpdateFlagEltalioApi(List<string> lcClient, List<string> lcVoucherNo)
        {
            OracleTransaction transaction = null;
            try
            {
                string sReceipttime = "Update  Ldcontract.tjv관리내역 set Tsreporting1=1 where Tscode =:TSCODE and Tssirano = :TSSIRANO";

                OracleCommand command = ldLibrary.gcConn.CreateCommand();
                transaction = ldLibrary.gcConn.BeginTransaction();
                command.Transaction = transaction;

                command.Parameters.Clear();
                command.CommandType = CommandType.Text;
                command.CommandText = sReceipttime;
                command.BindByName = true;
                OracleParameter HdToken1Param = new OracleParameter("TSCODE", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter HdToken2Param = new OracleParameter("TSSIRANO", OracleDbType.Char, ParameterDirection.Input);
                // Array binding runs the update once per element. With clients {"A","B"} and
                // vouchers {"1","2"}, it updates rows (A,1) and (B,2). lcVoucherNo needs at least
                // lcClient.Count entries.
                command.ArrayBindCount = lcClient.Count;
                HdToken1Param.Value = lcClient.ToArray();
                HdToken2Param.Value = lcVoucherNo.ToArray();

                var param1 = command.Parameters.Add(HdToken1Param);
                var param2 = command.Parameters.Add(HdToken2Param);

                int response = command.ExecuteNonQuery();
                // The commit happens only after every pair has been applied, so the batch either
                // all lands or, through the catch, is all rolled back.
                transaction.Commit();

                if (ldLibrary.gcConn.State == ConnectionState.Open)
                {
                    ldLibrary.gcConn.Close();
                }
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Locks the login for a list of codes or unlocks a single code in LDOTP. tcSelection
        /// decides whether the match is on CLCODE or REFERENCE_NO.
        /// </summary>
        public string saveunlockclmoblogin(string lcClientcode, string tcSelection, List<string> _ModBankSumParamSC, string tcclselect, out DataTable tblclcode)
        {
            OracleTransaction transaction = null;
            string response;
            string sQuery;
            tblclcode = new DataTable();

            OracleCommand command = ldLibrary.gcConn.CreateCommand();
            try
            {
                // The lock path works on the _ModBankSumParamSC list. The unlock path uses only
                // lcClientcode, which the lock path ignores.
                if (tcclselect == "LOCK")
                {

                    // The array bind count equals the number of codes, so the update below runs
                    // once per code within one transaction.
                    command.ArrayBindCount = _ModBankSumParamSC.ToArray().Count();
                    OracleParameter TSCODE1 = new OracleParameter("TSCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                    DataTable lc_DataTable = new DataTable();
                    List<string> lclstclcode = new List<string>();

                    sQuery = string.Empty;
                    // The same value list is matched against CLCODE or REFERENCE_NO depending on
                    // tcSelection. Any value other than "CLCODE" selects REFERENCE_NO.
                    if (tcSelection == "CLCODE")
                        sQuery = "UPDATE LDCONTRACT.LDOTP SET LOGIN_UNBLOCK = 'LOCK' WHERE CLCODE =:TSCODE"; else sQuery = "UPDATE LDCONTRACT.LDOTP SET LOGIN_UNBLOCK = 'LOCK' WHERE REFERENCE_NO = :TSCODE";

                    transaction = ldLibrary.gcConn.BeginTransaction();
                    command.Transaction = transaction;
                    command.CommandType = CommandType.Text;
                    command.CommandText = sQuery;
                    TSCODE1.Value = _ModBankSumParamSC.ToArray();
                    command.Parameters.Clear();
                    var paramtxt1 = command.Parameters.Add(TSCODE1);
                    int response1 = command.ExecuteNonQuery();

                    command.Parameters.Clear();


                    response = "SUCCESS";
                    sQuery = string.Empty;
                    // After marking LOGIN_UNBLOCK, the host block flag is set for the same codes
                    // inside the same transaction.
                    sQuery = "UPDATE LDCONTRACT.LDOTP SET HOST_BLOCK_FLAG = 1 WHERE CLCODE =:CLCODE";

                    command.CommandText = sQuery;
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;
                    command.ArrayBindCount = _ModBankSumParamSC.ToArray().Count();
                    command.Parameters.Clear();
                    command.Parameters.Add(TSCODE1.Clone());
                    int response2 = command.ExecuteNonQuery();


                    sQuery = string.Empty;
                    if (tcSelection == "CLCODE")
                    {
                        // This copies a snapshot of the locked LDOTP rows into
                        // LOGIN_BLOCK_STATUS_SC. The NOT EXISTS test on REFERENCE_NO skips rows
                        // already copied, so locking the same code twice does not duplicate
                        // history.
                        sQuery = "INSERT INTO LDCONTRACT.LOGIN_BLOCK_STATUS_SC ";
                        sQuery += "SELECT REFERENCE_NO,SECRET_KEY,UPPER(CLCODE) CLCODE,MFACTIVATED,EMAILNAME,MOBILENO,OTSENDEDDATETIME,STATUSID,PURPOSE,SEQUENCE_NO,REMARK,USED_TXN_ID, SYSTIMESTAMP,'admin', LOGIN_UNBLOCK, HOST_BLOCK_FLAG, FIRST_NAME, CLIENTTYPE ";
                        sQuery += "FROM LDCONTRACT.LDOTP LDOT where CLCODE=:CLCODE ";
                        sQuery += "AND NOT EXISTS (SELECT 1 FROM LDCONTRACT.LOGIN_BLOCK_STATUS_SC LBS WHERE LDOT.REFERENCE_NO = LBS.REFERENCE_NO)";
                    }
                    else
                    {
                        sQuery = "INSERT INTO LDCONTRACT.LOGIN_BLOCK_STATUS_SC ";
                        sQuery += "SELECT REFERENCE_NO,SECRET_KEY,UPPER(CLCODE) CLCODE,MFACTIVATED,EMAILNAME,MOBILENO,OTSENDEDDATETIME,STATUSID,PURPOSE,SEQUENCE_NO,REMARK,USED_TXN_ID, SYSTIMESTAMP,'admin', LOGIN_UNBLOCK, HOST_BLOCK_FLAG, FIRST_NAME, CLIENTTYPE ";
                        sQuery += "FROM LDCONTRACT.LDOTP LDOT where REFERENCE_NO = :CLCODE ";
                        sQuery += "AND NOT EXISTS (SELECT 1 FROM LDCONTRACT.LOGIN_BLOCK_STATUS_SC LBS WHERE LDOT.REFERENCE_NO = LBS.REFERENCE_NO)";
                    }

                    command.CommandText = sQuery;
                    ldLibrary.moDataadapter = new OracleDataAdapter(sQuery, ldLibrary.gcConn);
                    int response3 = ldLibrary.moDataadapter.Fill(tblclcode);
                    command.Dispose();
                    command = null;
                    // The commit covers both lock updates. The connection is closed afterwards
                    // only if it is still open.
                    transaction.Commit();
                    transaction = null;
                    if (ldLibrary.gcConn.State == ConnectionState.Open)
                    {
                        ldLibrary.gcConn.Close();
                    }
                }
                else
                {

                    // The code is looked up first, and the unlock update runs only when at least
                    // one matching row exists. Otherwise a "No data found" message is returned.
                    if (tcSelection == "CLCODE")
                        sQuery = "SELECT * FROM LDCONTRACT.LDOTP WHERE CLCODE = :TSCODE";
                    else
                        sQuery = "SELECT * FROM LDCONTRACT.LDOTP WHERE REFERENCE_NO = :TSCODE";
                    command.CommandText = sQuery;
                    ldLibrary.moDataadapter = new OracleDataAdapter(sQuery, ldLibrary.gcConn);
                    ldLibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("TSCODE", OracleDbType.Char, lcClientcode.PadRight(10, ' '), ParameterDirection.Input));
                    ldLibrary.moDataadapter.Fill(tblclcode);
                    // tblclcode keeps the looked-up rows and is handed back through the out
                    // parameter, whether or not an update follows.
                    if (tblclcode.Rows.Count > 0)
                    {
                        sQuery = string.Empty;
                        if (tcSelection == "CLCODE")
                            sQuery = "UPDATE LDCONTRACT.LDOTP SET LOGIN_UNBLOCK = 'UNLOCK',unlocked_by='Host' WHERE CLCODE = :TSCODE"; else sQuery = "UPDATE LDCONTRACT.LDOTP SET LOGIN_UNBLOCK = 'UNLOCK',unlocked_by='Host' WHERE REFERENCE_NO = :TSCODE";
                        transaction = ldLibrary.gcConn.BeginTransaction();
                        command.Transaction = transaction;
                        command.CommandType = CommandType.Text;
                        command.CommandText = sQuery;
                        command.Parameters.Clear();
                        // Codes are blank-padded to fit CHAR comparison: 10 characters for CLCODE
                        // and 30 for REFERENCE_NO. For example, "AB12" becomes "AB12" followed by
                        // six spaces when matched as a CLCODE.
                        command.Parameters.Add(new OracleParameter("TSCODE", OracleDbType.Char, lcClientcode.PadRight(tcSelection == "CLCODE" ? 10 : 30, ' '), ParameterDirection.Input));
                        int response1 = command.ExecuteNonQuery();
                        transaction.Commit();
                        if (ldLibrary.gcConn.State == ConnectionState.Open)
                        {
                            ldLibrary.gcConn.Close();
                        }
                        // The message includes the selection name, for example "Selected CLCODE
                        // details Updated Successfully".
                        response = "Selected " + tcSelection + " details Updated Successfully";
                    }
                    else
                        response = "No data found in the selected Option";
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears DEL_FLAG for every CLCODE in dt, then returns those clients' exchange and member
        /// IDs for tdTransactiondate. Any failure is logged and an empty or unfilled table is
        /// returned without rethrowing.
        /// </summary>
        public DataTable CallNeatLimitAPI(DataTable dt, DateTime tdTransactiondate)
        {
            var tbltemp = new DataTable();
            List<String> lclstclcode = new List<string>();
            OracleTransaction transaction = null;
            try
            {
                // Every row of dt must have a CLCODE column. Null values become empty strings
                // through Convert.ToString.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    lclstclcode.Add(Convert.ToString(dt.Rows[i]["CLCODE"]));
                }

                string sQuery;
                sQuery = "UPDATE LDCONTRACT.LDOTP SET DEL_FLAG = 'N' WHERE CLCODE =:TSCODE";

                OracleCommand command = ldLibrary.gcConn.CreateCommand();
                transaction = ldLibrary.gcConn.BeginTransaction();
                command.Transaction = transaction;

                command.Parameters.Clear();
                command.CommandType = CommandType.Text;
                command.CommandText = sQuery;
                command.BindByName = true;
                OracleParameter HdToken1Param = new OracleParameter("TSCODE", OracleDbType.Char, ParameterDirection.Input);
                // One update runs per collected client code through array binding, and all of them
                // are committed together.
                command.ArrayBindCount = lclstclcode.Count;
                HdToken1Param.Value = lclstclcode.ToArray();


                var param1 = command.Parameters.Add(HdToken1Param);

                int response = command.ExecuteNonQuery();
                transaction.Commit();

                // One named bind is built per client. For three codes the IN list becomes
                // ":CL0,:CL1,:CL2", and the parameters "CL0".."CL2" added below fill those binds
                // in order.
                List<string> lcBindNames = new List<string>();
                for (int i = 0; i < lclstclcode.Count; i++)
                {
                    lcBindNames.Add(":CL" + i);
                }

                sQuery = "SELECT CLCODE, NEAT_CM_ID,NEAT_FO_ID, NEAT_CDS_ID, NEAT_CM_ELTALIO, NEAT_FO_ELTALIO, NEAT_CDS_ELTALIO, BSECM_ID, BSEFO_ID, NSECUR_ID,NSEFO_ID,";
                sQuery += "BSECUR_ID, MCXID, BSECDS_ID, NSECDS_ID, NSECMSEID, NSEFOSEID, NSECDSSEID, BSECMSEID, BSEFOSEID, BSECDSSEID,MCX_SX_ID,MCXSXSEID,";
                sQuery += "UCDECXUCID,UCFOECXUCID,UCCDS_ID,UCDEX_SEID,UCFOEX_SEID,UCCDSEX_SEID,BSEU_CM_SETT,USER_ID,LASTDATE,TIMESTAMP,' ' SPLITCODE,NCDEX_ID, NCDEXSEID, NCDEX_ACEID, NCDEX_ACESEID,BSESX_ID,BSESXSEID ";
                // The firm number and the first four characters of FinancialYear are placed
                // straight into the SQL text. A FinancialYear shorter than four characters throws,
                // which the catch turns into a logged error.
                sQuery += "FROM TABLE(LDCONTRACT.PACK_GEN_RAHSAK.FN_GET_CLIENT_MEMBER_DETAILS(" + CurrUserObj.FirmNumber + "," + CurrUserObj.FinancialYear.Substring(0, 4) + ",TO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY'),1))";
                // With no client codes the list becomes "IN (NULL)", which matches no rows, so an
                // empty table is returned.
                sQuery += "WHERE CLCODE IN (" + (lcBindNames.Count > 0 ? string.Join(",", lcBindNames) : "NULL") + ")";
                ldLibrary.moDataadapter = new OracleDataAdapter(sQuery, ldLibrary.gcConn);
                for (int i = 0; i < lclstclcode.Count; i++)
                {
                    ldLibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("CL" + i, lclstclcode[i]));
                }
                int response3 = ldLibrary.moDataadapter.Fill(tbltemp);


                if (ldLibrary.gcConn.State == ConnectionState.Open)
                {
                    ldLibrary.gcConn.Close();
                }

                return tbltemp;
            }
            catch (Exception ex)
            {
                // The error is written to the log file instead of being thrown, so callers detect
                // failure only through the returned table.
                bllBase.FileWrite("Error occur in DAL_CallNeatLimitAPI function", ex.Message + " : " + ex.StackTrace);
                // Rollback is attempted only when a transaction exists and still has a connection.
                if (transaction is object && transaction.Connection is object)
                    transaction.Rollback();
                return tbltemp;
            }
        }

        /// <summary>
        /// Runs the ELTALIO save through the Bradelin helper for the given date and receipt time,
        /// and returns the file name that the helper produces.
        /// </summary>
        public string SaveELTALIOApi(DateTime tdTransactiondate, string tcReceipttime)
        {

            string lcFileName = string.Empty;

            Bradelin.Ab lobj = new Bradelin.Ab();

            try
            {

                // The helper reports problems through ldLibrary.gcErrormessage, which is checked
                // next before the name is returned.
                lcFileName = lobj.SaveELTALIOApi(ldLibrary, tdTransactiondate, tcReceipttime);

                lcErrormsg = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                return lcFileName;


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((DalDispose)lobj).Dispose();
                lobj = null;
            }
        }

        /// <summary>
        /// Exports a text file into the download path and uploads it to the server, returning the
        /// exported file's name.
        /// </summary>
        public string bodepiexport(string tcFileName)
        {

            string lcFileName = string.Empty;

            commonsegregaton.commonexseg Lobj = new commonsegregaton.commonexseg();

            try
            {

                // The target is the download path plus the bare name with ".txt" appended. For
                // example, "a/b/report" becomes downloadPath + "report.txt".
                lcFileName = Lobj.bodepiexport(ldLibrary, bllBase.getDownloadPath(), bllBase.getDownloadPath() + Path.GetFileName(tcFileName + ".txt"));

                lcErrormsg = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

                // The upload runs only after the error check passes, so a file from a failed
                // export is not uploaded.
                new dalLDClassLibrary(CurrUserObj).Serverfileupload(lcFileName);

                return lcFileName;


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs before the helper is disposed on every path, including when the upload
                // or the export throws.
                DBConnection.Kill(ldLibrary);
                ((DalDispose)Lobj).Dispose();
                Lobj = null;
            }

        }
    }

}
