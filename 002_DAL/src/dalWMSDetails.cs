/*
 * Fetches WMS client details and sets WMS flags on general-sub-account, bank and DP transaction
 * rows in an Oracle database, for the firm of the connection prepared in the constructor. The
 * lookup dispatches on an option string to Sydalia.utinew, raises any message left in
 * gcErrormessage, writes the table to an XML file and calls DBConnection.Kill in a finally block.
 * Each update method logs the option through OptionHistory, then runs an anonymous PL/SQL block
 * once per element of its parallel arrays under one transaction. getWmsdpdetails queries today's
 * pending DP transactions filtered by PAN, and it disposes the connection it is given.
 */
using System;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using Sydalia;

namespace DAL
{
    public class dalWMSDetails : DalDispose
    {
        private string errMsg;
        /// <summary>
        /// Connection holder whose gcConn and gcFirmnumber every method reads; get2or3dpdetails
        /// ends by passing it to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary currConn = null;
        Model.modUser currUser = null;

        public dalWMSDetails(Model.modUser currUser)
        {
            currConn = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;

            // Prepares the holder's connection for this user before any method uses currConn.
            var initMessage = DBConnection.Initconnection(this.currUser, this.currConn, "");
        }
        /// <summary>
        /// Option values 2or3indptrans, 2or3inBank and 2or3inonedetails choose the DP, bank or
        /// combined query; any other value leaves the empty table, which is still written and
        /// returned.
        /// </summary>
        public DataTable get2or3dpdetails(string Clientcode, string Option)
        {
            Sydalia.utinew UTI = new Sydalia.utinew();
            try
            {
                var retDataSet = new DataTable();

                if (Option == "2or3indptrans")
                    retDataSet = UTI.getWmsdpdetails(Clientcode, this.currConn);
                else if (Option == "2or3inBank")
                {
                    retDataSet = UTI.getWmsbankdetails(Clientcode, this.currConn);
                }
                else if (Option == "2or3inonedetails")
                {
                    retDataSet = UTI.get2or3inonedetails(Clientcode, this.currConn);
                }

                // Errors from the utinew call are read back from gcErrormessage and, when HasError
                // reports one, raised here as an exception.
                errMsg = currConn.gcErrormessage;
                if (ErrorHelper.HasError(errMsg)) throw new Exception(errMsg);


                // Path is the download folder, a backslash, a new GUID and _ftdataset.xml, so each
                // call produces a separate file.
                String pathh = String.Format(@"{0}\" + Guid.NewGuid().ToString() + @"_ftdataset.xml", bllBase.getDownloadPath());
                // WriteXml needs a table name to serialize a DataTable; the schema is included so
                // the file keeps column types.
                retDataSet.TableName = "ds";
                retDataSet.WriteXml(pathh, XmlWriteMode.WriteSchema);
                return retDataSet;
            }
            finally
            {

                // Runs whether or not an exception was thrown, releasing this instance's
                // connection after each lookup.
                DBConnection.Kill(currConn);
            }
        }
        /// <summary>
        /// Element i of oowncode pairs with element i of twoor3inone. Returns the fixed status
        /// string after commit; any failure rolls back and throws.
        /// </summary>
        public string WMSAccGenSubUpdateData(String[] oowncode, String[] twoor3inone)
        {
            string completeStatus = "1~Updated Successfully";
            OracleTransaction dbTrans = null;
            try
            {
                String actinfo = "For Enter GenSubAcc";
                string tcprogram = "SP3A134";
                int nPrimaryKey = 2112;
                // Logs the option before the update; if this throws, the handler finds no
                // transaction to roll back.
                new dalLDClassLibrary(this.currUser).OptionHistory(tcprogram, actinfo, nPrimaryKey, "I", "", "", 0, true, 1);


                string toErrMessage = this.currUser.DataString;
                string tcUser_Id = this.currUser.UserName;
                string tcUser_pass = this.currUser.Password;

                String _strSql = string.Empty;

                // The UPDATE sits in a BEGIN ... END block, so its trailing semicolon is valid and
                // the block runs once per array element.
                _strSql = _strSql + @" BEGIN ";
                _strSql = _strSql + @"update webtranplus set GENSUBACC=:two ";
                // Only one owner code is bound per execution, so in(:oownCode) matches exactly
                // that code. The firm number in the text limits updates to the connected firm.
                _strSql = _strSql + @" where owncode in(:oownCode) and firmnumber='" + currConn.gcFirmnumber + "';";
                _strSql = _strSql + " END; ";

                OracleCommand dbCmd = currConn.gcConn.CreateCommand();
                dbCmd.CommandText = _strSql;
                dbCmd.CommandType = CommandType.Text;
                dbTrans = currConn.gcConn.BeginTransaction();
                dbCmd.Transaction = dbTrans;
                // Binding by name ignores the order parameters are added. The count comes from
                // oowncode, so twoor3inone needs at least that many elements, and Convert.ToInt16
                // throws OverflowException above 32767.
                dbCmd.BindByName = true;
                dbCmd.ArrayBindCount = Convert.ToInt16(oowncode.Count());

                var oOwn = new OracleParameter(":oownCode", OracleDbType.Char, 10, ParameterDirection.Input);
                var two = new OracleParameter(":two", OracleDbType.Char, 6, ParameterDirection.Input);



                oOwn.Value = oowncode;
                two.Value = twoor3inone;

                dbCmd.Parameters.Add(oOwn);
                dbCmd.Parameters.Add(two);

                // Matching no row is not an error, so success is reported whatever count is
                // returned.
                int result = dbCmd.ExecuteNonQuery();
                dbCmd.Dispose();
                dbCmd = null;

                dbTrans.Commit();

                completeStatus = "1~Updated Successfully"; 



            }
            catch (Exception ex)
            {
                // Rolls back only if the transaction began; a failing rollback is ignored so the
                // original message is rethrown.
                if (dbTrans != null)
                {
                    try { dbTrans.Rollback(); } catch (Exception) { }
                    dbTrans.Dispose();
                }
                throw new Exception(ex.Message);
            }

            return completeStatus;
        }
        /// <summary>
        /// One update per index across owner code, bank code, broker transaction number and WMS
        /// flag, with the count taken from oowncode.
        /// </summary>
        public string WMSBankUpdateData(String[] oowncode, String[] bankcode, Double[] broktransactionno, String[] wmsflag)
        {
            string completeStatus = "1~Updated Successfully";
            OracleTransaction dbTrans = null;

            // Converted before the try, so NaN or an out-of-range value throws OverflowException
            // before logging; ties round to even, 7.5 to 8 and 6.5 to 6.
            Int64[] lbrokTransno = new Int64[broktransactionno.Count()];


            for (int i = 0; i <= broktransactionno.Count() - 1; i++)
            {
                lbrokTransno[i] = Convert.ToInt64(broktransactionno[i]);
            }

            try
            {
                String actinfo = "For Enter BROKTRANSACTIONBANKACCOUNTS";
                string tcprogram = "SP3A134";
                int nPrimaryKey = 1394;
                new dalLDClassLibrary(this.currUser).OptionHistory(tcprogram, actinfo, nPrimaryKey, "I", "", "", 0, true, 1);
                string toStatus = string.Empty;
                string toErrMessage = this.currUser.DataString;
                string tcUser_Id = this.currUser.UserName;
                string tcUser_pass = this.currUser.Password;

                String _strSql = string.Empty;

                _strSql = _strSql + @" BEGIN ";
                _strSql = _strSql + @" update BROKTRANSACTIONBANKACCOUNTS set WMSFLAG=:wmsflag where owncode=:oownCode ";
                _strSql = _strSql + @" and BANKCODES=:bankCode and BROKTRANSACTIONNO=:broktransactionno and firmnumber='" + currConn.gcFirmnumber + "';";

                _strSql = _strSql + " END; ";

                OracleCommand dbCmd = currConn.gcConn.CreateCommand();
                dbCmd.CommandText = _strSql;
                dbCmd.CommandType = CommandType.Text;
                dbTrans = currConn.gcConn.BeginTransaction();
                dbCmd.Transaction = dbTrans;
                dbCmd.BindByName = true;
                dbCmd.ArrayBindCount = Convert.ToInt16(oowncode.Count());

                var owmsflag = new OracleParameter(":wmsflag", OracleDbType.Char, ParameterDirection.Input);
                var oownCode = new OracleParameter(":oownCode", OracleDbType.Char, ParameterDirection.Input);
                var bankCode = new OracleParameter(":bankCode", OracleDbType.Char, ParameterDirection.Input);
                var obrokTransno = new OracleParameter(":broktransactionno", OracleDbType.Int64, ParameterDirection.Input);
                owmsflag.Value = wmsflag;
                oownCode.Value = oowncode;
                bankCode.Value = bankcode;
                obrokTransno.Value = lbrokTransno;
                dbCmd.Parameters.Add(owmsflag);
                dbCmd.Parameters.Add(oownCode);
                dbCmd.Parameters.Add(bankCode);
                dbCmd.Parameters.Add(obrokTransno);

                // Every element runs in the one transaction, so the rows commit together or are
                // all rolled back on error.
                int result = dbCmd.ExecuteNonQuery();
                dbCmd.Dispose();
                dbCmd = null;

                dbTrans.Commit();

                completeStatus = "1~Updated Successfully";


            }
            catch (Exception ex)
            {
                if (dbTrans != null)
                {
                    try { dbTrans.Rollback(); } catch (Exception) { }
                    dbTrans.Dispose();
                }
                throw new Exception(ex.Message);
            }

            return completeStatus;
        }
        /// <summary>
        /// Six parallel arrays with the count taken from code; logging sits before the try, so an
        /// error there propagates directly.
        /// </summary>
        public string WMSDPUpdateData(string[] code, string[] oowncode, string[] dpcode, string[] dpid, Double[] dptransactionno, String[] wmsflag)
        {
            String actinfo = "For Enter TRANSACTIONDPACCOUNTS";
            string tcprogram = "SP3A134";
            int nPrimaryKey = 1391;
            new dalLDClassLibrary(this.currUser).OptionHistory(tcprogram, actinfo, nPrimaryKey, "I", "", "", 0, true, 1);

            string completeStatus = "1~Updated Successfully";
            OracleTransaction dbTrans = null;
            try
            {
                string toStatus = string.Empty;
                string toErrMessage = this.currUser.DataString;
                string tcUser_Id = this.currUser.UserName;
                string tcUser_pass = this.currUser.Password;


                String _strSql = string.Empty;

                _strSql = _strSql + @" BEGIN ";
                _strSql = _strSql + @" update TRANSACTIONDPACCOUNTS set WMSFLAG=:wmsflag where code=:code";
                // Each execution updates only rows matching code, owner code, DP code, DP id and
                // transaction number together.
                _strSql = _strSql + @" and owncode=:oownCode and dpcode=:dpCode and dpid=:dpId and dptransactionno=:dptransactionno ";
                _strSql = _strSql + @" and firmnumber='" + currConn.gcFirmnumber + "';";
                _strSql = _strSql + " END; ";


                OracleCommand dbCmd = currConn.gcConn.CreateCommand();
                dbCmd.CommandText = _strSql;
                dbCmd.CommandType = CommandType.Text;
                dbTrans = currConn.gcConn.BeginTransaction();
                dbCmd.Transaction = dbTrans;
                dbCmd.BindByName = true;
                dbCmd.ArrayBindCount = Convert.ToInt16(code.Count());

                var owmsflag = new OracleParameter(":wmsflag", OracleDbType.Char, 1, ParameterDirection.Input);
                var lcCode = new OracleParameter(":code", OracleDbType.Char, 10, ParameterDirection.Input);
                var oownCode = new OracleParameter(":oownCode", OracleDbType.Char, 10, ParameterDirection.Input);
                var odpCode = new OracleParameter(":dpCode", OracleDbType.Char, 10, ParameterDirection.Input);
                var odpId = new OracleParameter(":dpId", OracleDbType.Char, 10, ParameterDirection.Input);
                var odptransactionno = new OracleParameter(":dptransactionno", OracleDbType.Int64, 10, ParameterDirection.Input);
                owmsflag.Value = wmsflag;
                lcCode.Value = code;
                oownCode.Value = oowncode;
                odpCode.Value = dpcode;
                odpId.Value = dpid;
                odptransactionno.Value = dptransactionno;
                dbCmd.Parameters.Add(owmsflag);
                dbCmd.Parameters.Add(lcCode);
                dbCmd.Parameters.Add(oownCode);
                dbCmd.Parameters.Add(odpCode);
                dbCmd.Parameters.Add(odpId);
                dbCmd.Parameters.Add(odptransactionno);

                int result = dbCmd.ExecuteNonQuery();
                dbCmd.Dispose();
                dbCmd = null;

                dbTrans.Commit();

                completeStatus = "1~Updated Successfully";


            }
            catch (Exception ex)
            {
                if (dbTrans != null)
                {
                    try { dbTrans.Rollback(); } catch (Exception) { }
                    dbTrans.Dispose();
                }
                throw new Exception(ex.Message);
            }

            return completeStatus;
        }

        /// <summary>
        /// Returns today's pending WMS DP rows for the given PANs. It returns null when the
        /// connection is closed, when a 32-bit process runs on a 64-bit OS, or on any error, and
        /// the reason goes in gcErrormessage. On every path the finally block disposes and nulls
        /// loLdcommon.gcConn, so the holder needs a new connection before another call.
        /// </summary>
        public DataTable getWmsdpdetails(string tcClientfilter, Ldcommon.ldclasslibrary loLdcommon)
        {
            string lcSql = string.Empty;

            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Database connection not found. Job Cannot be executed.";
                    return null;
                }
                // Refuses to run as a 32-bit process on a 64-bit OS, closing the connection before
                // returning null.
                if ((System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess))
                {
                    loLdcommon.gcErrormessage = @"This Reports Can Be Run In 64 Bit Operating System. Please Open It With 64 Bit Application Root Path: Settings\\x64";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lcSql = "";


                string lcSpecifedClient = string.Empty;
                string[] laClients = new string[0];
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    // Splits on | and trims spaces, then single quotes: "'A1'| B2" gives A1 and
                    // B2, which become :pan0 and :pan1 in the IN list. A null or empty filter adds
                    // no PAN restriction.
                    laClients = tcClientfilter.Split('|').Select(x => x.Trim().Trim('\'')).ToArray();
                    lcSpecifedClient = @" and te.firstholderpan in (" + string.Join(",", laClients.Select((x, i) => ":pan" + i)) + @") ";
                }


                // Takes distinct rows flagged WMSDP Y and the others N, joining DP accounts to
                // tranplus on code and branch code. Rows need a PAN, priority other than C4C,
                // WMSFLAG null or PENDING, and phyentrydate equal to trunc(sysdate). The Mobile
                // subquery must return at most one row per branch code, or Oracle raises an error.
                lcSql = @"select distinct 'Y' AS WMSDP,'N' as WMSBANK,'N' as WMSGENSUBACC, te.scripname, te.dptype, te.dpcode, te.dpid, tda.CLIENTCODE,te.firstholderpan AS PAN,tda.DPVERIFY ,te.firstholder ,trunc(sysdate) AS LAST_MODIFIED_DT,tda.CREATIONDATE as SIGNUPDATE, te.tranpriority,(SELECT phone_mobile FROM websignup where trim(clientcode)=trim(te.branchcode) and firmnumber='" + loLdcommon.gcFirmnumber + @"') as Mobile,row_number() OVER( ORDER BY te.dptype, te.dpcode, te.dpid, te.scripname, te.transactiondtl1no) POS   FROM TRANSACTIONDPACCOUNTS tda, tranplus te where tda.code = te.code    and te.firmnumber = '" + loLdcommon.gcFirmnumber + @"' and te.branchcode=tda.clientcode
                                and te.tranpriority !='C4C' " + lcSpecifedClient + @" and te.phyentrydate between trunc(sysdate) and trunc(sysdate) and te.firstholderpan  is not null and (tda.WMSFLAG IS NULL OR tda.WMSFLAG='PENDING')   group by te.scripname, te.dptype, te.dpcode, te.dpid, tda.clientcode, te.firstholderpan,tda.DPVERIFY,te.firstholder, te.tranpriority,tda.CREATIONDATE,te.transactiondtl1no   order by te.scripname ";
                OracleDataAdapter loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Named binding lets each :panN placeholder take the value added for it in the
                // loop below.
                loAdapter.SelectCommand.BindByName = true;
                for (int i = 0; i < laClients.Length; i++)
                {
                    loAdapter.SelectCommand.Parameters.Add(":pan" + i, laClients[i]);
                }
                // Kept on the holder so the finally block can dispose it after success or error.
                loLdcommon.moDataadapter = loAdapter;

                // Create DataSet and retrieve data...
                DataTable loDataTable = new DataTable();
                int lnReccount = loLdcommon.moDataadapter.Fill(loDataTable);

                if (loDataTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Entry Found.";
                }

                // Overwrites the No Entry Found text, so gcErrormessage ends with the row count,
                // e.g. Total rows of WMSDP data: 0.
                loLdcommon.gcErrormessage = "Total rows of WMSDP data: " + loDataTable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                lcSql = null;
                return loDataTable;


            }
            catch (Exception ex)
            {
                string strMessage = string.Empty;
                {
                    // The pattern is a character class: one of l, i, n, e or space followed by two
                    // or more digits. When that match is past the start, the trace text six
                    // characters after the first ) is kept as the error location.
                    if (Regex.IsMatch(ex.StackTrace, @"[line ][\d]+[\d]"))
                    {
                        if (Regex.Match(ex.StackTrace, @"[line ][\d]+[\d]").Index > 0)
                        {
                            strMessage = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@")", 0) + 6));
                        }
                    }
                }
                loLdcommon.gcErrormessage = @"Error: " + ex.Message + Environment.NewLine + "Method Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " \r\nError On: " + strMessage;

                // The log gets the stack trace and the SQL text, which is still set because lcSql
                // is cleared only on success.
                loLdcommon.WriteToErrorLog(@"WMSDP Data Download", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            finally
            {
                if (loLdcommon.moDataadapter != null)
                {
                    loLdcommon.moDataadapter.Dispose();
                }
                // Runs on every path, including the early returns, leaving the holder with no
                // adapter and a null gcConn.
                loLdcommon.moDataadapter = null; loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;

            }
        }
    }
}
