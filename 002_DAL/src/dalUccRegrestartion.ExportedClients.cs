/*
 * Handles client-export work for UCC registration over the shared moProc Oracle connection. One
 * method lists clients that have a PAN and a scanned-document path. One copies a single server
 * file into the local QBViews folder. One marks a batch of client codes as exported for one
 * exchange, using Oracle array binding inside a transaction. The last copies two balance figures
 * per client from Oracle into the MySQL table Ta0011 and logs each step through Getclientdetails.
 * The Oracle methods report failures by rethrowing only the message and release the connection
 * with DBConnection.Kill(moProc) in a finally block; the MySQL copy never throws and returns a
 * status string instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

using Model;
using MySql.Data.MySqlClient;



namespace DAL
{
    public partial class dalUccRegrestartion : DalDispose
    {
        /// <summary>
        /// Returns one row per account of type 'C' that has a PAN and a scan document path, ordered
        /// by account code. Because the WHERE clause tests columns of b and c, the two left joins
        /// behave like inner joins. DISTINCT removes duplicates that arise when tbldoc holds
        /// several rows for the same account.
        /// </summary>
        public DataTable CreateScandocumentfolder(string tcClientfilter, Model.GetDirPath tcOutputlocation)
        {
            string lcErr = string.Empty;
            string lcqry = string.Empty;
            DataTable gotbl = new DataTable();
            string lcOutputlocation = tcOutputlocation.DirPath;

            try
            {
                lcqry = "SELECT DISTINCT a.cAccountcode as cAccountcode, ";
                lcqry += "a.cAccountName, b.cpan, c.ScanDocumentPath, B.cClosed ";
                lcqry += "from owner.account a ";
                lcqry += " left join owner.accbimaster b on b.cAccountCode = a.cAccountCode ";
                lcqry += " left join tbldoc c on c.uni_cd = A.cAccountCode ";
                lcqry += " where a.CTYPE = 'C' ";
                // NVL maps a null PAN to 'X', so this drops accounts with no PAN as well as any
                // whose PAN is literally 'X'.
                lcqry += " AND NVL(b.cpan, 'X') <> 'X' ";
                lcqry += " AND c.ScanDocumentPath IS NOT NULL ";


                // The filter is appended verbatim after the WHERE conditions and before ORDER BY,
                // so it must be a complete fragment that begins with its own connector, such as "
                // AND a.cAccountcode = ...". Null skips it, and an empty string adds nothing.
                if (tcClientfilter != null)
                {
                    lcqry += tcClientfilter;

                }

                lcqry += " order by 1 ";

                // Writes the full query text to the error log before it runs, so every request
                // leaves a trace even when it succeeds.
                moProc.WriteToErrorLog(lcqry, lcqry, "", "", "", lcqry);
                moProc.moDataadapter = new OracleDataAdapter(lcqry, moProc.gcConn);
                // When no account matches, the table comes back with its columns but no rows.
                int lnReccount = moProc.moDataadapter.Fill(gotbl);
            }
            catch (Exception err)
            {
                lcErr = err.Message;
                // Rethrows only when ErrorHelper.HasError flags the message. Otherwise the
                // exception is absorbed and whatever was filled, possibly an empty table, is
                // returned. A rethrown exception carries only the message, not the original stack
                // trace.
                if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);


            }
            finally
            {

                // moCmd is class-level state that this method never assigns; it disposes whatever
                // command an earlier call left there.
                if (moCmd != null)
                    moCmd.Dispose();
                DBConnection.Kill(moProc);
            }
            return gotbl;
        }







        /// <summary>
        /// Copies the server file named lcFilename to BaseDirectory\QBViews\lcFilename under the
        /// same name. The transfer helper reports its outcome through moProc.gcErrormessage rather
        /// than a return value. That value is either thrown when HasError flags it or returned to
        /// the caller when it does not.
        /// </summary>
        public string Downloadfile(string lcFilename)
        {
            string lcErr = string.Empty;
            string lcBaseDir = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"QBViews\";


            ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename, "", lcBaseDir + lcFilename, moProc);
            lcErr = moProc.gcErrormessage;
            if (ErrorHelper.HasError(lcErr))
            {
                throw new Exception(lcErr);
            }
            return lcErr;
        }

        /// <summary>
        /// Marks every client code in _list as exported, setting bucc = 'Y' and cFirm_No to
        /// moProc.gcFirmnumber. It updates the exchange-specific client table and then the
        /// Accbimaster rows for that exchange, both in one transaction. An empty list runs no SQL
        /// and opens no transaction, yet still returns "OK".
        /// </summary>
        public string Createexportedclients(string tcExchange, List<UrlUccResponce> _list)
        {
            string lcErr = string.Empty;
            string lcqry = string.Empty;
            OracleCommand cmd = moProc.gcConn.CreateCommand();
            OracleTransaction oTrans = null;
            try
            {
                List<string> clientcodes = new List<string>();



                // The three parameter objects are created once and reused by both statements;
                // Parameters.Clear lets the same objects be added again for the second command
                // text.
                OracleParameter inputParam = new OracleParameter("param1", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter firmParam = new OracleParameter("param2", OracleDbType.Varchar2, ParameterDirection.Input);
                OracleParameter exchangeParam = new OracleParameter("param3", OracleDbType.Varchar2, ParameterDirection.Input);

                for (int p = 0; !(p > _list.Count - 1); ++p)
                {
                    clientcodes.Add(Convert.ToString(_list[p].cClientcode));
                }

                if (clientcodes.Count > 0)
                {
                    // Array binding requires every bound array to have ArrayBindCount elements, so
                    // the single firm number and exchange are repeated once per client. For
                    // example, three client codes give three identical firm numbers and three
                    // identical exchange codes.
                    string[] firmnumbers = Enumerable.Repeat(Convert.ToString(moProc.gcFirmnumber), clientcodes.Count).ToArray();
                    string[] exchanges = Enumerable.Repeat(tcExchange, clientcodes.Count).ToArray();

                    oTrans = moProc.gcConn.BeginTransaction();

                    cmd.Transaction = oTrans;

                    // The switch uses the trimmed exchange code. An unrecognised code leaves lcqry
                    // empty, which skips the exchange table but still updates Accbimaster below.
                    switch (tcExchange.Trim())
                    {
                        case "N":
                            lcqry = @"update nrmsclient set bucc = 'Y', cFirm_No = :param2  where cAccountcode in (:param1)";
                            break;

                        case "M":
                            lcqry = @"update mclxclient set bucc = 'Y', cFirm_No = :param2 where cAccountcode in (:param1)";
                            break;

                        case "B":
                            lcqry = @"update ncdxclient set bucc = 'Y', cFirm_No = :param2 where cAccountcode in (:param1)";
                            break;

                        case "C":
                            lcqry = @"update ccxclient set bucc = 'Y', cFirm_No = :param2 where cAccountcode in (:param1)";
                            break;

                        case "BS":
                            lcqry = @"update bsexclient set bucc = 'Y', cFirm_No = :param2 where cAccountcode in (:param1)";
                            break;

                        case "MS":
                            lcqry = @"update msexclient set bucc = 'Y', cFirm_No = :param2 where cAccountcode in (:param1)";
                            break;
                    }
                    if (!string.IsNullOrWhiteSpace(lcqry))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        // With ArrayBindCount = n, the statement executes n times in one call, and
                        // execution i takes element i of each bound array. The "in (:param1)"
                        // clause therefore compares against one client code per execution.
                        cmd.ArrayBindCount = clientcodes.Count;
                        cmd.CommandText = lcqry;
                        cmd.Parameters.Clear();
                        // param3 is not added here because this statement does not reference it.
                        cmd.Parameters.Add(inputParam).Value = clientcodes.ToArray();
                        cmd.Parameters.Add(firmParam).Value = firmnumbers;
                        int lnresult = cmd.ExecuteNonQuery();
                    }

                    // The database side trims cexchanges, but the exchanges array holds tcExchange
                    // exactly as passed. A padded argument can match the switch above, because the
                    // switch trims it, and still match no Accbimaster rows.
                    lcqry = @"update Accbimaster set bucc = 'Y', cFirm_No = :param2   where cAccountcode in (:param1) and rtrim(ltrim(cexchanges)) = :param3";
                    cmd.CommandType = CommandType.Text;
                    cmd.BindByName = true;
                    cmd.ArrayBindCount = clientcodes.Count;
                    cmd.CommandText = lcqry;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(inputParam).Value = clientcodes.ToArray();
                    cmd.Parameters.Add(firmParam).Value = firmnumbers;
                    cmd.Parameters.Add(exchangeParam).Value = exchanges;


                    int lnresult9 = cmd.ExecuteNonQuery();

                    // Both updates commit together. An exception in either one reaches the catch,
                    // which rolls back both.
                    oTrans.Commit();
                }




                lcErr = "OK";



            }
            catch (Exception err)
            {

                lcErr = err.Message;


                // Rollback is attempted only while the transaction is still attached to a
                // connection.
                if (oTrans != null)
                {
                    if (oTrans.Connection != null)
                    {
                        oTrans.Rollback();
                    }

                }
                // Exceptions that HasError does not flag are not rethrown; their message becomes
                // the method's return value instead of "OK".
                if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);


            }
            finally
            {

                // Runs after the commit or the rollback, so the connection is released on every
                // path.
                DBConnection.Kill(moProc);
            }
            return lcErr;
        }



        /// <summary>
        /// Appends lctxtstr as one line to Postman_Api_Logs.txt. The file name is joined straight
        /// onto bllBase.getDownloadPath(), so that path needs a trailing separator.
        /// FileShare.ReadWrite lets other handles read or write the log while it is open, and
        /// disposing the StreamWriter also closes the underlying FileStream.
        /// </summary>
        private void Getclientdetails(string lctxtstr, string lcTask = "")
        {
            string lcFilename = @"Postman_Api_Logs.txt";
            String FilePath2 = bllBase.getDownloadPath() + lcFilename.ToString().Trim();

            FileStream fss = System.IO.File.Open(FilePath2, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            using (StreamWriter sw = new StreamWriter(fss))
            {
                sw.WriteLine(lctxtstr);

                sw.Close();


            }
        }
        /// <summary>
        /// Copies per-client balances into MySQL. It selects GBC clients with bucc = 'Y' that are
        /// absent from scripdet. For each client, in a separate connection and transaction, it
        /// upserts CL_BD_POS from nbfUnclearBalance and NO_POS from adjusted_cash_deficit into
        /// Ta0011. It then zeroes both columns for rows whose client is no longer in that
        /// selection. It never throws. The return value is the status of the last client processed,
        /// and it is empty when no clients are selected.
        /// </summary>
        public string ELTALIOFinentries()
        {
            string lcErr = string.Empty;
            string lcQry = string.Empty;
            long lnCount = 0;
            Getclientdetails("Start ELTALIO FIN Entries", "CTCLFIN");
            // MTFTP Credentials
            string lcMTFTPHost = System.Convert.ToString(bllBase.WebConfigVal(moUser, "MTFTPHost"));
            // The MTFTP settings are read once, before the loop, and used to build every
            // per-client connection string.
            string lcMTFTPDb = System.Convert.ToString(bllBase.WebConfigVal(moUser, "MTFTPDb"));
            string lcMTFTPUser = System.Convert.ToString(bllBase.WebConfigVal(moUser, "MTFTPUser"));
            string lcMTFTPPassword = System.Convert.ToString(bllBase.WebConfigVal(moUser, "MTFTPPassword"));
            string lcMTFTPPort = System.Convert.ToString(bllBase.WebConfigVal(moUser, "MTFTPPort"));
            Getclientdetails("Caled For MTFTP", "CTCLFIN");
            try
            {
                lcQry = "Select distinct a.cAccountCode,a.cClientcode,a.adjusted_cash_deficit,a.nbfUnclearBalance from cldbfclient a " +
                        "where a.bucc='Y' and a.cFirm_No='GBC' " +
                        "and a.cAccountcode not in (select cAccountcode from scripdet) ";
                moCmd = moDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref moCmd, "cur");
                DataSet lcDs = moDB.ExecuteDataSet(moCmd);
                // Reads Tables[0] directly, so the query must always produce a result table; an
                // empty table skips both the loop and the zeroing step.
                Getclientdetails("No of Clients :" + lcDs.Tables[0].Rows.Count.ToString(), "CTCLFIN");
                if (lcDs.Tables[0].Rows.Count > 0)
                {
                    for (int r = 0; r <= lcDs.Tables[0].Rows.Count - 1; r++)
                    {
                        String FinClientCode = System.Convert.ToString(lcDs.Tables[0].Rows[r]["cAccountcode"]).Trim();
                        // Convert.ToDecimal throws on a DBNull value. The outer catch then ends
                        // the whole run, so the remaining clients and the zeroing step are
                        // skipped.
                        decimal ldClNOPOS = System.Convert.ToDecimal(lcDs.Tables[0].Rows[r]["adjusted_cash_deficit"]);
                        decimal ldClBDPOS = System.Convert.ToDecimal(lcDs.Tables[0].Rows[r]["nbfUnclearBalance"]);
                        // Each client opens and disposes its own MySQL connection, so one client's
                        // failure cannot leave the next client's transaction half done.
                        using (MySqlConnection myConnection = new MySqlConnection())
                        {
                            String lcConString = "Server=" + lcMTFTPHost + ";" +
                                                 "User Id=" + lcMTFTPUser + ";" +
                                                 "Password=" + lcMTFTPPassword + ";" +
                                                 "Database=" + lcMTFTPDb + ";" +
                                                 "port=" + lcMTFTPPort + ";" +
                                                 "Allow User Variables=True;" +
                                                 "Convert Zero Datetime=True;" +
                                                 "Connect Timeout=300";
                            // Before the connection string is logged, every occurrence of the
                            // password text is replaced with ****; with no password, the string is
                            // logged as it stands.
                            Getclientdetails("Connection String:" + (string.IsNullOrEmpty(lcMTFTPPassword) ? lcConString : lcConString.Replace(lcMTFTPPassword, "****")), "CTCLFIN");
                            myConnection.ConnectionString = lcConString;
                            myConnection.Open();
                            Getclientdetails("Connection State:" + myConnection.State.ToString(), "CTCLFIN");
                            using (MySqlCommand myCommand = myConnection.CreateCommand())
                            {
                                MySqlTransaction myTrans = myConnection.BeginTransaction();
                                try
                                {
                                    myCommand.CommandText = "Insert into Ta0011(FinClientCode,CL_BD_POS) ";
                                    myCommand.CommandText += "values (@FinClientCode, @PosValue) ";
                                    // The statement relies on a unique key of Ta0011 to turn the
                                    // insert into an update. An existing row changes only
                                    // CL_BD_POS, while a new client gets a row containing just
                                    // that column until the next statement fills NO_POS.
                                    myCommand.CommandText += "on duplicate key update FinClientCode = @FinClientCode, CL_BD_POS = @PosValue";
                                    myCommand.Parameters.Clear();
                                    myCommand.Parameters.AddWithValue("@FinClientCode", FinClientCode);
                                    myCommand.Parameters.AddWithValue("@PosValue", ldClBDPOS);
                                    Getclientdetails("SQL Executed:" + myCommand.CommandText, "CTCLFIN");
                                    // Any positive affected-row count counts as success.
                                    if (myCommand.ExecuteNonQuery() > 0)
                                        lcErr = "OK";
                                    else
                                        lcErr = "Data not Updated";
                                    Getclientdetails("Update cash fin detail:" + lcErr, "CTCLFIN");
                                    myCommand.CommandText = "Insert into Ta0011(FinClientCode,NO_POS) ";
                                    myCommand.CommandText += "values (@FinClientCode, @PosValue) ";
                                    myCommand.CommandText += "on duplicate key update FinClientCode = @FinClientCode, NO_POS = @PosValue";
                                    myCommand.Parameters.Clear();
                                    myCommand.Parameters.AddWithValue("@FinClientCode", FinClientCode);
                                    myCommand.Parameters.AddWithValue("@PosValue", ldClNOPOS);
                                    Getclientdetails("SQL Executed:" + myCommand.CommandText, "CTCLFIN");
                                    // This result overwrites the status of the first statement.
                                    // The commit decision therefore rests on the second statement,
                                    // while an exception in either statement still forces a
                                    // rollback.
                                    if (myCommand.ExecuteNonQuery() > 0)
                                        lcErr = "OK";
                                    else
                                        lcErr = "Data not Updated";
                                    Getclientdetails("Insert Data In Table Off Market:" + lcErr, "CTCLFIN");
                                }
                                catch (Exception lcErr1)
                                {
                                    // On failure, the message and stack trace are appended to
                                    // CTCLFIN_ERROR.txt in the application folder, and the status
                                    // becomes "ERROR:" plus the message, which makes the check
                                    // below roll back.
                                    System.IO.File.AppendAllText(System.AppDomain.CurrentDomain.BaseDirectory + @"\CTCLFIN_ERROR.txt", lcErr1.Message + "\n\r");
                                    System.IO.File.AppendAllText(System.AppDomain.CurrentDomain.BaseDirectory + @"\CTCLFIN_ERROR.txt", lcErr1.StackTrace + "\n\r");
                                    lcErr = "ERROR:" + lcErr1.Message;
                                }
                                Getclientdetails("lcErr:" + lcErr, "CTCLFIN");
                                // lnCount counts only committed clients, and it alone decides
                                // whether the zeroing step runs.
                                if (lcErr.StartsWith("OK"))
                                {
                                    myTrans.Commit();
                                    lnCount++;
                                }
                                else
                                {
                                    myTrans.Rollback();
                                }
                            }
                        }
                    }
                    // Zeroing runs only after at least one successful commit, so a run in which
                    // every client fails leaves existing values untouched. It executes once
                    // (ArrayBindCount = 1) through moProc.gcConn in a separate transaction,
                    // positional binding and no parameters.
                    if (lnCount > 0)
                    {
                        lcQry = "Update Ta0011 set NO_POS = 0,CL_BD_POS=0 Where FinClientCode Not In " +
                                "(Select cAccountCode From cldbfclient Where bucc='Y' And cFirm_No='GBC' " +
                                "AND cAccountcode NOT IN (select cAccountcode from scripdet)) ";
                        Getclientdetails("Removal SQL" + lcQry, "CTCLFIN");
                        OracleCommand cmd = moProc.gcConn.CreateCommand();
                        OracleTransaction oTrans = null;
                        oTrans = moProc.gcConn.BeginTransaction();
                        cmd.Transaction = oTrans;
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = false;
                        cmd.ArrayBindCount = 1;
                        cmd.CommandText = lcQry;
                        int lnresult9 = cmd.ExecuteNonQuery();
                        oTrans.Commit();
                        Getclientdetails("Removal Completed", "CTCLFIN");
                    }
                }
            }
            catch (Exception lcErr1)
            {
                // Unexpected errors are logged with their stack trace and not rethrown; the method
                // returns whatever status was last set.
                Getclientdetails("Unexpexted Error:" + lcErr1.Message + "\n\r" + lcErr1.StackTrace, "CTCLFIN");
            }


            return lcErr;
        }
    }
}
