/*
 * Pushes firm data to Oracle packages and pulls user records from an HTTP JSON service into
 * Oracle. LanrorexInterface runs one stored procedure in a transaction on the shared moProc
 * connection and commits or rolls back depending on the procedure's text output.
 * PrideraProductupdation fetches JSON with a token header and turns it into a DataTable through
 * JsonStringToDataTable. It then filters the rows and array-binds them into a single PL/SQL block
 * executed in a transaction. Both methods return "No" for success, and both close moProc's
 * connection on the way out, so a later call needs it opened again.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using DAL;
using System.IO;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalUccRegrestartion : DalDispose
    {
        /// <summary>
        /// Returns "No" when the procedure reports success, otherwise the procedure's error text or
        /// the exception message. It expects moProc.gcConn to be open already, since it starts its
        /// transaction on that connection without opening it.
        /// </summary>
        public string LanrorexInterface(DateTime tdTransactiondate, int tnCDSLFirm, int tnNSDLfirm)
        {
            string lcRetval = string.Empty;
            try
            {
                OracleTransaction lctrnpayin = null;
                lctrnpayin = moProc.gcConn.BeginTransaction();
                OracleCommand lcomm = new OracleCommand();
                OracleParameter parTranStatus = new OracleParameter("@@Tranresult", OracleDbType.Char, 10);
                OracleParameter parCDSLFirmNo = new OracleParameter("@@CDSLFirmnumber", OracleDbType.NChar);
                OracleParameter parNSDLFirmNo = new OracleParameter("@@NSDLFirmnumber", OracleDbType.NChar);
                OracleParameter parTransctDate = new OracleParameter("@@Istdate", OracleDbType.Char, 100);
                OracleParameter parErrDesc = new OracleParameter("@@ErrsDescs", OracleDbType.Char, 1000) { Direction = ParameterDirection.Output };
                lcomm.Parameters.Clear();
                lcomm.Connection = moProc.gcConn;
                lcomm.Transaction = lctrnpayin;
                // BindByName is not set, so ODP.NET binds these parameters by position. The order
                // of the Parameters.Add calls below must therefore match the procedure's parameter
                // order, and the "@@" names play no part in matching.
                lcomm.CommandText = "Pk_Uccregrestartions.Prc_Chlaintrafiles";
                lcomm.CommandType = CommandType.StoredProcedure;
                parErrDesc = lcomm.Parameters.Add(parErrDesc);
                // The first input slot receives moProc.gcFirmnumber, not a status value, despite
                // the parameter's name.
                lcomm.Parameters.Add(parTranStatus).Value = moProc.gcFirmnumber;
                lcomm.Parameters.Add(parCDSLFirmNo).Value = tnCDSLFirm;
                lcomm.Parameters.Add(parNSDLFirmNo).Value = tnNSDLfirm;
                // The date is sent as text such as day, three-letter month and four-digit year
                // joined by hyphens. The month abbreviation comes from the current culture.
                lcomm.Parameters.Add(parTransctDate).Value = tdTransactiondate.ToString("dd-MMM-yyyy");
                lcomm.ExecuteNonQuery();
                string lcErrDesc = parErrDesc.Value.ToString().Trim();
                // The procedure signals success by an output message starting with "No". Anything
                // else is treated as an error description, and the whole unit of work is rolled
                // back.
                if (lcErrDesc.Substring(0, 2) != "No")
                {
                    lctrnpayin.Rollback();
                    lcRetval = lcErrDesc;
                }
                else
                {
                    lctrnpayin.Commit();
                    lcRetval = "No";
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes the return value. It is rethrown as a new
                // Exception only when ErrorHelper.HasError classifies it as an error.
                lcRetval = ex.Message;

                if(ErrorHelper.HasError(lcRetval))                    
                throw new Exception(lcRetval);
            }
            finally
            {
                // This disposes the class-level moCmd, not the local command built above.
                if (moCmd != null)
                    moCmd.Dispose();

                // The connection is torn down on every path, including success. Any further work
                // on moProc needs a fresh connection.
                DBConnection.Kill(moProc);
            }
            return lcRetval;
        }
        /// <summary>
        /// Splits the text by hand rather than using a JSON library, and expects a flat array of
        /// objects whose values contain no commas, braces or brackets. All cells are stored as
        /// strings.
        /// </summary>
        public System.Data.DataTable JsonStringToDataTable(string jsonString)
        {
            System.Data.DataTable dataTable = new System.Data.DataTable();
            // Removing every '[' and ']' and splitting on "},{" yields one string per object. For
            // example, [{"a":"1"},{"a":"2"}] becomes {"a":"1" and "a":"2"}.
            string[] jsonStringArray = System.Text.RegularExpressions.Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "},{");
            List<string> ColumnsName = new List<string>();
            foreach (string jSA in jsonStringArray)
            {
                string[] jsonStringData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        int idx = ColumnsNameData.IndexOf(":");
                        // Substring(0, idx - 1) drops the character just before the colon, which
                        // is the closing quote. For "name":"x", idx is 6, the substring is "name
                        // (with its opening quote), and removing quotes leaves name.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "");
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception)
                    {
                        // A pair without a colon gives idx -1, so Substring gets a negative length
                        // and throws. That failure is reported with the offending text.
                        throw new Exception(string.Format("Error Parsing Column Name : {0}", ColumnsNameData));
                    }
                }
                // Only the first object defines the columns. Keys that appear only in later
                // objects get no column.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                dataTable.Columns.Add(AddColumnName.Trim());
            }
            foreach (string jSA in jsonStringArray)
            {
                string[] RowData = System.Text.RegularExpressions.Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                DataRow nr = dataTable.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // The value is everything after the first colon, with quotes stripped. "x"
                        // becomes x, and a value that itself contains a colon is kept whole.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        nr[RowColumns.Trim()] = RowDataString;
                    }
                    catch (Exception)
                    {
                        // Pairs that fail, including keys absent from the first object (the
                        // indexer throws for an unknown column), are skipped, and their cells stay
                        // empty.
                        continue;
                    }
                }
                dataTable.Rows.Add(nr);
            }
            return dataTable;
        }
        /// <summary>
        /// Returns "No" after updating rows, "Data not ready from CDSL" when no rows pass the
        /// filter, and "Try Again" on any exception. It returns an empty string when the service
        /// returns no rows at all.
        /// </summary>
        public string PrideraProductupdation(String tcFirmnumber,String tcFinancialYear)
        {
            string lcretvalue = string.Empty;
            string lcSql = string.Empty;
            string lcUserBankcode = string.Empty;
            System.Data.DataTable Dt = new System.Data.DataTable();
            DateTime ltStartdate = DateTime.Now;
            string lcUrl = Convert.ToString(bllBase.WebConfigVal(moUser, "brinotro_cdsl_fetchapiurl"));
            string lcToken = Convert.ToString(bllBase.WebConfigVal(moUser, "brinotro_cdsl_masterauth"));

            string lcUSRNAME = Convert.ToString(bllBase.WebConfigVal(moUser, "dbusername"));
            string lcPWD = Convert.ToString(bllBase.WebConfigVal(moUser, "dbpassword"));
            string lcPATH = Convert.ToString(bllBase.WebConfigVal(moUser, "dbpath"));
            // This enables TLS 1.0, 1.1 and 1.2 process-wide for ServicePointManager before the
            // request is created.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            System.Net.HttpWebRequest HttpWReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(lcUrl);
            HttpWReq.ContentType = "application/json";
            HttpWReq.Headers.Add("x-access-token", lcToken);
            HttpWReq.Method = "GET";
            HttpWReq.Accept = "application/json";
            HttpWReq.ContentLength = 0;
            HttpWReq.KeepAlive = true;
            OracleConnection lcConnection = new OracleConnection();
            OracleDataAdapter lcOracleAdapter = new OracleDataAdapter();
            OracleTransaction lctrn = null;
            try
            {
                System.Net.HttpWebResponse webresp = (System.Net.HttpWebResponse)HttpWReq.GetResponse();
                StreamReader Reader = new StreamReader(webresp.GetResponseStream(), System.Text.Encoding.UTF8);
                string lcRetrunRespObj = Reader.ReadToEnd().ToString();
                Dt = new System.Data.DataTable();
                Dt = JsonStringToDataTable(lcRetrunRespObj);
                // The database connection is opened here from configured path and credentials,
                // after the HTTP call and parse have succeeded. A web failure therefore never
                // touches the database.
                string lcTradingcode = moProc.Initconnection(lcPATH, lcUSRNAME, lcPWD, tcFirmnumber, tcFinancialYear,"","",0,ltStartdate,"",false,"",0);
                if (Dt.Rows.Count > 0)
                {
                    List<string> lcNexttradeDate = new List<string>();
                    List<string> lcBSEActivationDate = new List<string>();
                    List<string> lcSchemecode = new List<string>();
                    List<string> lcUserid = new List<string>();
                    List<Int32> lcUploadid = new List<Int32>();
                    // These logs read the first row's ltTransmissionDate and UPLD_ID columns. If
                    // either column is missing, the indexer throws and the method ends with "Try
                    // Again".
                    WriteLog("Transmission Date: " + Convert.ToString(Dt.Rows[0]["ltTransmissionDate"]).Trim().Replace(Environment.NewLine, ""), "");
                    WriteLog("Up ld id: " + Convert.ToString(Dt.Rows[0]["UPLD_ID"]).Trim(),"");
                    for (int Init = 0; Init <= Dt.Rows.Count - 1; Init++)
                    {
                        // Only rows whose trimmed ltTransmissionDate equals this literal are
                        // collected. The five lists stay index-aligned, one entry per accepted
                        // row.
                        if (Convert.ToString(Dt.Rows[Init]["ltTransmissionDate"]).Trim() == "874300")
                        {
                            // Convert.ToInt16 throws OverflowException for UPLD_ID values outside
                            // −32768..32767, which ends the method with "Try Again".
                            WriteLog("Total records Created by CASH SYS Count:-" + Convert.ToInt16(Dt.Rows[Init]["UPLD_ID"]).ToString(),"");
                            WriteLog("UserType:-" + Convert.ToString(Dt.Rows[Init]["Usrs_type"]).Trim().PadRight(10, ' '),"");
                            WriteLog("FullUsrname:-" + Convert.ToString(Dt.Rows[Init]["Usrs_fullname"]).Trim().PadRight(20, ' '),"");
                            WriteLog("Usr_panno:-" + Convert.ToString(Dt.Rows[Init]["Usrs_panno"]).Trim().PadRight(16, ' '),"");
                            WriteLog("RelationshipMgr:-" + Convert.ToString(Dt.Rows[Init]["Usrs_relationshipmgr"]).Trim(),"");
                            // Despite the list names, these hold full name padded to 20, PAN
                            // padded to 16, type padded to 10 and the untrimmed-length
                            // relationship manager, in that order of the lists.
                            lcBSEActivationDate.Add(Convert.ToString(Dt.Rows[Init]["Usrs_fullname"]).Trim().PadRight(20, ' '));
                            lcNexttradeDate.Add(Convert.ToString(Dt.Rows[Init]["Usrs_panno"]).Trim().PadRight(16, ' '));
                            lcSchemecode.Add(Convert.ToString(Dt.Rows[Init]["Usrs_type"]).Trim().PadRight(10, ' '));
                            lcUserid.Add(Convert.ToString(Dt.Rows[Init]["Usrs_relationshipmgr"]).Trim());
                            lcUploadid.Add(Convert.ToInt16(Dt.Rows[Init]["UPLD_ID"]));
                        }
                    }
                    if (lcSchemecode.Count > 0)
                    {
                        OracleCommand command = moProc.gcConn.CreateCommand();
                        lctrn = moProc.gcConn.BeginTransaction();
                        command.Connection = moProc.gcConn;
                        command.Transaction = lctrn;
                        command.CommandText = "";
                        // With BindByName set, parameters are matched to the :name placeholders by
                        // name, so the Add order below does not matter.
                        command.BindByName = true;
                        // ArrayBindCount makes ExecuteNonQuery run the block once per element of
                        // each bound array, so every array must have exactly lcSchemecode.Count
                        // entries.
                        command.ArrayBindCount = lcSchemecode.Count;
                        // lcretvalue temporarily holds the PL/SQL text and is overwritten with the
                        // status afterwards. The same bind fills both the old and new type, full
                        // name and PAN arguments, while the new relationship manager receives the
                        // firm number.
                        lcretvalue = "BEGIN Pk_Excepion_Report.Prc_Update_Userdetails(";
                        lcretvalue += "paraold_relationshipmgr =>  :paraUsrs_relationshipmgr ";
                        lcretvalue += ",paraold_usrs_type=> :paraUsrs_type ";
                        lcretvalue += ",paraold_usrs_fullname => :paraUsrs_fullname ";
                        lcretvalue += ",paraold_usrs_panno=> :paraUsrs_panno ";
                        lcretvalue += " ,paranew_usrs_relationshipmgr => :paraFirmnumber ";
                        lcretvalue += ",paranew_usrs_type => :paraUsrs_type ";
                        lcretvalue += ",paranew_usrs_fullname => :paraUsrs_fullname ";
                        lcretvalue += ",paranew_usrs_panno => :paraUsrs_panno ";
                        lcretvalue += "); ";
                        lcretvalue += " End; ";
                        command.CommandText = lcretvalue;
                        WriteLog("ProdSql:-" + lcretvalue,"");
                        command.Parameters.Clear();
                        OracleParameter parBSEActivationDate = command.Parameters.Add("paraUsrs_relationshipmgr", lcUserid.ToArray());
                        OracleParameter parSchemeCode = command.Parameters.Add("paraUsrs_fullname", lcBSEActivationDate.ToArray());
                        OracleParameter parNextTradeDate = command.Parameters.Add("paraUploadid", lcUploadid.ToArray());
                        OracleParameter parUsercode = command.Parameters.Add("paraUsrs_panno", lcNexttradeDate.ToArray());
                        OracleParameter parAllocationCode = command.Parameters.Add("paraUsrs_type", lcSchemecode.ToArray());
                        List<string> lcFirmnumbers = new List<string>();
                        // The firm number is repeated once per row because array binding needs a
                        // value for every execution.
                        for (int Firm = 0; Firm < lcSchemecode.Count; Firm++)
                            lcFirmnumbers.Add(tcFirmnumber);
                        OracleParameter parFirmnumber = command.Parameters.Add("paraFirmnumber", lcFirmnumbers.ToArray());
                        int rows = command.ExecuteNonQuery();
                        lctrn.Commit();

                        // The connection is closed right after commit, and the finally block calls
                        // Kill again. On that call gcConn is no longer open, so it takes the
                        // dispose-only branch.
                        Kill(moProc);
                        WriteLog("**********USR relationship Updated************","");
                        lcretvalue = "No";
                    }
                    else
                    {
                        WriteLog("*******************EMPTY ROWS RETURNED BY API**********************","");
                        lcretvalue = "Data not ready from CDSL";
                    }
                }
            }
            catch (System.Net.WebException webex)
            {
                WriteLog("!!!!--ERROR--!!!!" + webex.StackTrace + " Description :" + webex.Message,"");
                // The transaction exists only if the failure happened after BeginTransaction.
                if (lctrn != null)
                {
                    lctrn.Rollback();
                }
                lcretvalue = "Try Again";
                lctrn = null;
            }
            catch (Exception ex)
            {
                WriteLog("!!!!--ERROR--!!!!" + ex.StackTrace + " Description :" + ex.Message,"");
                lcretvalue = "Try Again";
            }
            finally
            {
                lctrn = null;
                Kill(moProc);
            }
            return (lcretvalue);
        }
        /// <summary>
        /// Closes and disposes the connection if it is open, or only disposes it otherwise. Any
        /// exception is swallowed, including a null argument.
        /// </summary>
        public static void Kill(ldclasslibrary LDClassLib)
        {
            try
            {
                if (LDClassLib.gcConn != null && LDClassLib.gcConn.State == ConnectionState.Open)
                {
                    LDClassLib.gcConn.Close();
                    LDClassLib.gcConn.Dispose();
                    // Assigning null here clears only the local parameter. The caller's reference
                    // and its gcConn field keep pointing at the disposed connection.
                    LDClassLib = null;
                }
                else if (LDClassLib.gcConn != null)
                {
                    LDClassLib.gcConn.Dispose();
                    LDClassLib = null;
                }
            }
            catch
            {
            }
        }

    }
}
