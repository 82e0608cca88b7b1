/*
 * Applies a CKYC reference-number response to institutional client records in an Oracle database,
 * from one comma-separated file or from a comma-separated key file paired with a pipe-delimited
 * periodic response file. Both files are parsed completely into in-memory tables and lists before
 * any database write, so a malformed line aborts the run with nothing changed. Valid entries
 * become paired arrays of custodian UCCs and reference numbers, which drive array-bound UPDATEs of
 * client_detail and fillerkyc. Rejected entries become paired arrays of key and message, inserted
 * into IN_CKYC_CG_PERIODIC_RESPONSE and returned through tblerror. All writes share one
 * transaction, committed at the end or rolled back by the catch block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// With tnSingleFileFormat 1, tcCkycRefNoFile alone carries 17 comma-separated fields per
        /// line. With 0, it carries key/client-code pairs and tcPeriodicResponseFile must also
        /// exist. Returns "SUCCESS" or null; on null the reason is in loLdcommon.gcErrormessage.
        /// tblerror is empty unless some entry was rejected.
        /// </summary>
        public string CkycStatusUpdate(ldclasslibrary loLdcommon, string tcCkycRefNoFile, string tcPeriodicResponseFile, int tnSingleFileFormat, out DataTable tblerror)
        {
            string SQL = string.Empty;
            string loerror = string.Empty;
            tblerror = new DataTable();
            bool blerror = false;
            DataTable dtClienmaster = new DataTable();
            OracleTransaction moTransaction = null;
            // One command object carries every UPDATE and INSERT below, so setting its Transaction
            // once covers all writes.
            OracleCommand loCmd = loLdcommon.gcConn.CreateCommand();
            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Problem!! Call BSEssl";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused before any file or database work.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "You are executing from an 86 bit dll!!, to execute from 64 bit system.." +
                            " Please execute CGUIDLL from the BSEMFSSL.exe which resides in the entry folder..";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                if (!File.Exists(tcCkycRefNoFile))
                {
                    loLdcommon.gcErrormessage = "Text file " + tcCkycRefNoFile + " not found in folder";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                if (string.IsNullOrWhiteSpace(tcCkycRefNoFile))
                {
                    loLdcommon.gcErrormessage = "Contents of file " + tcCkycRefNoFile + " are not as expected!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                if (tnSingleFileFormat == 1 && string.IsNullOrWhiteSpace(tcCkycRefNoFile))
                {
                    loLdcommon.gcErrormessage = "Contents of file " + tcCkycRefNoFile + " are not as expected!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // The periodic response file is required only in the two-file format.
                if (tnSingleFileFormat == 0)
                {
                    if (!File.Exists(tcPeriodicResponseFile))
                    {
                        loLdcommon.gcErrormessage = "Text file " + tcPeriodicResponseFile + " not found in folder";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(tcPeriodicResponseFile))
                    {
                        loLdcommon.gcErrormessage = "Text file " + tcPeriodicResponseFile + " are not as expected!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                SQL = string.Empty;
                // CustodianUCC is the upper-cased, trimmed last three characters of UCC followed
                // by the upper-cased, trimmed UcNo. For example, a UCC ending "IN1" and UcNo
                // "abcdefg" give "IN1ABCDEFG", the 10-character key the input files are matched
                // on. Only 'INS' clients with CkycRegMode 'B', a Level 1 or 2 TradNotadd row and a
                // flag that maps to 'Y' are loaded, all for the current firm.
                SQL = "select Upper(TRIM(Right(client_detail.UCC,3)))||UPPER(TRIM(TNYN.UcNo)) As CustodianUCC ";
                SQL += " , TNYN.UcNo As CustodianUC , client_detail.Pan_no As PanNo,client_detail.branch_cd,client_detail.INITIALrecDT ";
                SQL += " from client_detail INNER JOIN (Select TN.ParticipantCd,TN.UcNo,V_YN.Flag From TradNotadd TN LEFT OUTER JOIN V_YesNo_List V_YN On TN.Flag=V_YN.Code Where (TN.Level = 1 Or TN.Level = 2)) TNYN";
                SQL += " On Client_detail.Cl_Code = TNYN.ParticipantCd Where Client_detail.Cl_Type='INS' ";
                SQL += " AND Client_detail.CkycRegMode='B' AND TNYN.Flag='Y' ";
                SQL += " AND Client_detail.firm_code='" + loLdcommon.gcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(SQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtClienmaster);

                SQL = string.Empty;
                DataTable dtCkyc = new DataTable();
                SQL += "Select CustodianUC As ClientCode,CustodianUCC,FIRMNO As FirmNumber,PanNo,";
                SQL += "CKYCReferenceNo,PeriodicResponseMessage As Message,Remarks,Batchno ";
                // The always-false condition returns no rows, so Fill only creates the columns and
                // leaves the table empty.
                SQL += "From IN_CKYC_CG_PERIODIC_RESPONSE Where 1=2";
                loLdcommon.moDataadapter = new OracleDataAdapter(SQL, loLdcommon.gcConn);
                int j = loLdcommon.moDataadapter.Fill(dtCkyc);
                // With ClientCode as the primary key, adding a second row with the same client
                // code throws. The catch block handles that, so the whole run returns null.
                dtCkyc.PrimaryKey = new DataColumn[1] { dtCkyc.Columns["ClientCode"] };

                // inv1 (custodian UCC) and inv5 (reference number) always grow together and feed
                // the success updates. inv2 (key, or a single space) and inv3 (message) always
                // grow together and feed the error insert. inv4 is filled only in the two-file
                // matching step.
                List<string> inv1 = new List<string>(); List<string> inv2 = new List<string>();
                List<string> inv3 = new List<string>(); List<string> inv4 = new List<string>();
                List<string> inv5 = new List<string>();

                if (File.Exists(tcCkycRefNoFile))
                {
                    StreamReader fileReader = null;
                    fileReader = File.OpenText(tcCkycRefNoFile);
                    // In the single-file format the first line is a header and is discarded.
                    if (tnSingleFileFormat == 1)
                    {
                        string cRecord = fileReader.ReadLine();
                    }
                    while (fileReader.Peek() >= 0)
                    {
                        loerror = fileReader.ReadLine();
                        if (!string.IsNullOrEmpty(loerror))
                        {
                            SQL = string.Empty;
                            string[] tempItem = loerror.Split(new string[] { "," }, StringSplitOptions.None);
                            if (tnSingleFileFormat == 1)
                            {
                                // A line with any other field count stops the run before the
                                // transaction starts, so no database row is touched.
                                if (tempItem.Length != 17) // there are 17 items in compressed text file
                                {
                                    fileReader.Close();
                                    loLdcommon.gcErrormessage =
                                        "File format does not match with system. Please check file : " + tcCkycRefNoFile.Trim() + " for update";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        loLdcommon.gcConn.Close();
                                    return null;
                                }
                                // Field 3 is the custodian key and must be exactly 10 characters
                                // long. If field 4 is blank while field 3 is valid, the line is
                                // dropped without an error entry.
                                if (!string.IsNullOrWhiteSpace(tempItem[3]) && tempItem[3].Length == 10)
                                {
                                    if (!string.IsNullOrWhiteSpace(tempItem[4]))
                                    {
                                        // The key is matched against the CustodianUCC values
                                        // loaded from client_detail.
                                        DataRow[] drpar = dtClienmaster.Select("CustodianUCC='" + tempItem[3].Trim().PadRight(10, ' ') + "'");
                                        if (drpar != null && drpar.Count() > 0)
                                        {
                                            blerror = false;
                                            // The pattern accepts exactly 14 digits. For example,
                                            // "12345678901234" passes, while 13 or 15 digits, or
                                            // any letter, send the line to the error lists.
                                            Regex regex = new Regex(@"^[0-9]\d{13}$");
                                            if (regex.IsMatch(tempItem[4]))
                                            {
                                                inv1.Add(tempItem[3]);
                                                inv5.Add(tempItem[4]);
                                            }
                                            else
                                            {
                                                inv2.Add(tempItem[3]);
                                                inv3.Add(tempItem[4] + " Length of CKYC Reference No. is more than the defined limit: ");
                                            }
                                        }
                                        else
                                        {
                                            inv2.Add(tempItem[3]);
                                            inv3.Add(tempItem[4] + " doesnot exists in misdb: ");
                                        }
                                    }
                                }
                                else
                                {
                                    inv2.Add(string.IsNullOrWhiteSpace(tempItem[0]) ? " " : tempItem[3]);
                                    inv3.Add((string.IsNullOrWhiteSpace(tempItem[1]) ? " " : tempItem[4]) + " is invalid");
                                }
                            }
                            else
                            {
                                // In the two-file format each line holds the custodian key, then
                                // the client code that links it to the periodic response file.
                                if (tempItem.Length != 2) // there are 2 items in compressed text file
                                {
                                    fileReader.Close();
                                    loLdcommon.gcErrormessage =
                                        "File format does not match with system. Please check file : " + tcCkycRefNoFile.Trim() + " for update";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        loLdcommon.gcConn.Close();
                                    return null;
                                }
                                DataRow dr_row = dtCkyc.NewRow();
                                // Field 0 must be a 10-character key found in the client master.
                                // Otherwise the pair is recorded as an error.
                                if (!string.IsNullOrWhiteSpace(tempItem[0]) && tempItem[0].Length == 10)
                                {
                                    DataRow[] drpar = dtClienmaster.Select("CustodianUCC='" + tempItem[0].Trim().PadRight(10, ' ') + "'");
                                    if (drpar != null && drpar.Count() > 0)
                                    {
                                        blerror = false;
                                        Regex regex = new Regex(@"^[0-9]\d{13}$");
                                        if (regex.IsMatch(tempItem[0]))
                                        {
                                            // The row is keyed by client code, which is later
                                            // looked up in the periodic response table.
                                            dr_row["CustodianUCC"] = tempItem[0];
                                            dr_row["ClientCode"] = tempItem[1];
                                            dtCkyc.Rows.Add(dr_row);
                                        }
                                        else
                                        {

                                            inv2.Add(tempItem[0]);
                                            inv3.Add(tempItem[1] + " Length of CKYC Reference No. is more than the defined limit: ");
                                        }
                                    }
                                    else
                                    {
                                        inv2.Add(tempItem[0]);
                                        inv3.Add(tempItem[1] + " doesnot exists in misdb: ");
                                    }
                                }
                                else
                                {
                                    // A blank field is replaced by a single space, so both error
                                    // arrays still get one element for this line.
                                    inv2.Add(string.IsNullOrWhiteSpace(tempItem[0]) ? " " : tempItem[0]);
                                    inv3.Add((string.IsNullOrWhiteSpace(tempItem[1]) ? " " : tempItem[1]) + " is invalid");
                                }
                            }


                        }
                    }
                    fileReader.Close();
                }


                SQL = string.Empty;
                // Same empty-schema technique as for the key file, again keyed on ClientCode.
                DataTable dtCKycperd = new DataTable();
                SQL += "Select CustodianUC As ClientCode,CustodianUCC,FIRMNO As FirmNumber,PanNo,";
                SQL += "CKYCReferenceNo,PeriodicResponseMessage As Message,Remarks,Batchno ";
                SQL += "From IN_CKYC_CG_PERIODIC_RESPONSE Where 1=2";
                loLdcommon.moDataadapter = new OracleDataAdapter(SQL, loLdcommon.gcConn);
                int i = loLdcommon.moDataadapter.Fill(dtCKycperd);
                dtCKycperd.PrimaryKey = new DataColumn[1] { dtCKycperd.Columns["ClientCode"] };

                // The file is read whenever it exists, whatever the format, although only the
                // two-file path below uses its rows.
                if (File.Exists(tcPeriodicResponseFile))
                {
                    StreamReader fileReader = null;
                    fileReader = File.OpenText(tcPeriodicResponseFile);
                    // The first record is the column header.
                    fileReader.ReadLine();/// column header will be first record..
                    while (fileReader.Peek() == -1 ? false : true)
                    {
                        loerror = fileReader.ReadLine();
                        if (!string.IsNullOrEmpty(loerror))
                        {
                            string[] tempItem = loerror.Split(new char[] { '|' });
                            DataRow dr_row = dtCKycperd.NewRow();

                            // Of the 11 pipe-separated fields, field 7 is the client code and
                            // field 8 the CKYC reference number.
                            if (tempItem.Length != 11)// there are 11 items in each record
                            {
                                fileReader.Close();
                                loLdcommon.gcErrormessage =
                                    "File format does not match with system. Please check file : " + tcPeriodicResponseFile.Trim() + " for update";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    loLdcommon.gcConn.Close();
                                return null;
                            }
                            if (!string.IsNullOrWhiteSpace(Convert.ToString(tempItem[8])))
                            {
                                string strValue = tempItem[8];
                                // Char.IsNumber accepts any Unicode numeric character and sets no
                                // length limit, unlike the 14-digit pattern used on the key file.
                                if (strValue.All(Char.IsNumber))
                                {
                                    dr_row["ClientCode"] = tempItem[7];
                                    dr_row["CKYCReferenceNo"] = tempItem[8];
                                    // A repeated client code in field 7 violates the primary key
                                    // and ends the run through the catch block.
                                    dtCKycperd.Rows.Add(dr_row);
                                }
                                else
                                {
                                    // Errors from this file have no custodian key, so a single
                                    // space stands in for the inv2 element to keep the arrays
                                    // paired.
                                    inv2.Add(" ");
                                    inv3.Add(tempItem[7] + " " + Convert.ToString(tempItem[8]) + " is invalid CKYC Ref no.");
                                }
                            }
                            else
                            {
                                inv2.Add(" ");
                                inv3.Add((String.IsNullOrWhiteSpace(tempItem[7]) ? " " : tempItem[7]) + " CKYC Ref no is null or empty");
                            }

                        }
                    }
                    fileReader.Close();
                }

                // The transaction opens only after both files have been fully parsed. Every write
                // below belongs to it.
                moTransaction = loLdcommon.gcConn.BeginTransaction();
                loCmd.Transaction = moTransaction;
                if (tnSingleFileFormat == 0)
                {
                    // Each key-file row is joined to the periodic response by client code. For
                    // example, key row ("IN1ABCDEFG", "C001") and periodic row ("C001",
                    // "12345678901234") add IN1ABCDEFG to inv1 and the reference number to inv5. A
                    // key row with no periodic match becomes an error entry.
                    for (int k = 0; k <= dtCkyc.Rows.Count - 1; k++)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(dtCkyc.Rows[k]["CustodianUCC"])))
                        {
                            DataRow dr = dtCKycperd.Rows.Find(dtCkyc.Rows[k]["ClientCode"]);
                            if (dr != null)
                            {
                                inv1.Add(Convert.ToString(dtCkyc.Rows[k]["CustodianUCC"]));
                                inv4.Add(Convert.ToString(dr["ClientCode"]));
                                inv5.Add(Convert.ToString(dr["CKYCReferenceNo"]));

                            }
                            else
                            {
                                inv2.Add(Convert.ToString(dtCkyc.Rows[k]["CustodianUCC"]));
                                inv3.Add(Convert.ToString(dtCkyc.Rows[k]["ClientCode"]) + " is not available as per CVL response ");
                            }
                        }
                    }
                }
                SQL = string.Empty;
                // The parameter names differ from the :UCC placeholder used below. That works
                // because the command binds by position until BindByName is set to true further
                // down.
                OracleParameter prmFromParty = new OracleParameter("prem_fromparty", OracleDbType.Char);
                OracleParameter prmToparty = new OracleParameter("prem_toparty", OracleDbType.Char);
                OracleParameter prmFromccparty = new OracleParameter("prem_fromccparty", OracleDbType.Char);
                OracleParameter prmToccparty = new OracleParameter("prem_toccparty", OracleDbType.Char);
                OracleParameter prmccfromparty = new OracleParameter("prem_ccfromparty", OracleDbType.Char);
                OracleParameter prmccCKYCparty = new OracleParameter("prem_ccCKYCparty", OracleDbType.NChar);
                // Skipped when no entry was accepted, so nothing is updated for an all-error file.
                if (inv5.Count > 0)
                {
                    SQL = "UPDATE client_detail SET ";
                    SQL += "  client_detail.CKYCStatus='1' ";
                    SQL += ", client_detail.CKYC_upd_dt=Sysdate ";
                    SQL += ", client_detail.PANSTATUSREMARK='SUCCESS' ";
                    SQL += ", client_detail.PANSTATUS='Y' ";
                    // TRIM on the column lets stored UCCs with padding match the 10-character keys
                    // from the file.
                    SQL += "WHERE TRIM(client_detail.UCC)=:UCC ";
                    SQL += "AND client_detail.firm_code='" + loLdcommon.gcFirmnumber + "'";
                    loCmd.CommandText = SQL;
                    // Array binding runs the statement once per element of the bound array in a
                    // single call. The count comes from inv5 and the values from inv1, which are
                    // equal in length because they are always added together.
                    loCmd.ArrayBindCount = inv5.Count;
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(prmFromParty).Value = inv1.ToArray();
                    loCmd.ExecuteNonQuery();

                    // This update matches on ucc alone, with no firm-code condition.
                    SQL = "UPDATE fillerkyc  SET ";

                    SQL += " fillerkyc.valid='Y' ";

                    SQL += "WHERE TRIM(fillerkyc.ucc)=:UCC ";
                    loCmd.CommandText = SQL;
                    loCmd.ArrayBindCount = inv5.Count;
                    // Clear detaches the parameter, so the same object can be added to the
                    // collection again.
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(prmFromParty).Value = inv1.ToArray();
                    int n = loCmd.ExecuteNonQuery();
                }

                if (inv2.Count > 0)
                {
                    loCmd.CommandText = "INSERT INTO IN_CKYC_CG_PERIODIC_RESPONSE(CustodianUCC,PeriodicResponseMessage,Remarks) ";
                    loCmd.CommandText += "VALUES(:prem_toccparty,:prem_ccfromparty,";
                    loCmd.CommandText += "'CKYC UPDATE')";
                    loCmd.CommandType = CommandType.Text;
                    // Binding by name is needed here because the statement has two placeholders,
                    // matched to the parameters' names.
                    loCmd.BindByName = true;
                    // Each inv2 element is inserted together with the inv3 message at the same
                    // index, and every row gets the fixed remark 'CKYC UPDATE'.
                    loCmd.ArrayBindCount = inv2.Count();
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(prmToccparty).Value = inv2.ToArray();
                    loCmd.Parameters.Add(prmccfromparty).Value = inv3.ToArray();
                    loCmd.ExecuteNonQuery();

                    // The whole response table is read back, not only the rows inserted by this
                    // run. It is read on the same connection, so the uncommitted inserts are
                    // included.
                    SQL = "SELECT CustodianUCC,CustodianUC,PanNo,'' AS INITIAL_DT,CKYCReferenceNo,PeriodicResponseMessage,Remarks FROM IN_CKYC_CG_PERIODIC_RESPONSE ";
                    loLdcommon.moDataadapter = new OracleDataAdapter(SQL, loLdcommon.gcConn);
                    int m = loLdcommon.moDataadapter.Fill(tblerror);
                }
                // On success the connection is left open for the caller, unlike every failure
                // path.
                if (moTransaction != null)
                {
                    moTransaction.Commit();

                }
                return "SUCCESS";
            }

            catch (Exception ex)
            {
                string lcStkTracelineNofor = string.Empty;
                // The text after the first "line" marker in the stack trace is appended to the
                // message as the failing line. It is left empty when the marker is absent or sits
                // at the very start.
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        lcStkTracelineNofor = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error :- " + ex.Message + Environment.NewLine + "Proceedure Name :- " + MethodBase.GetCurrentMethod().Name + " Line No. " + lcStkTracelineNofor;
                // The last SQL text built before the failure is logged along with the stack trace.
                loLdcommon.WriteToErrorLog("dalNSEBooktypetransfer", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "N", SQL);
                // A committed or rolled-back .NET transaction reports a null Connection, so
                // rollback runs only while the transaction is still pending.
                if (moTransaction != null && moTransaction.Connection != null)
                {
                    moTransaction.Rollback();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;
            }
        }
    }
}
