/*
 * Reads account rows from an XML file into the Aaal_Accounts table, then returns one DataTable of
 * per-account quantities in which each demat balance is scaled by the ratio tnEndratio over
 * tnStartratio. A single method does this in fixed order: it checks the connection and process
 * bitness, settlement master, lock status and file, then inserts the XML rows in a transaction,
 * then builds and runs a UNION ALL query. The query joins against the rows just inserted. State is
 * shared through the loldclasslibrary object: its open connection, gcErrormessage, which carries
 * the outcome, and moDataadapter, which is replaced on each run. Every failure returns null with a
 * message, and every exit closes the connection if it is still open.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Linq;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// Returns the filled table, or null with the reason in gcErrormessage; callers must pass
        /// an already opened gcConn, because the method never opens it and closes it on every path.
        /// </summary>
        public DataTable getSplitshares(Ldcommon.ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcExchange, string tcBooktypecode, int tnSettlement, string tcScripcode, int tnStartratio, int tnEndratio, DateTime tdUptodt, string tcXmlFilename, Ldcommon.ldclasslibrary loAlderia, int tnAvoidfraction, bool tlPoastock, bool tlOnlyPOA)
        {
            string lcSqlstatement = string.Empty;

            DataTable loDt = new DataTable();
            DataTable loDacct = new DataTable();
            // The command and transaction are declared before the try so the catch block can roll
            // back whatever transaction was started.
            OracleCommand loCommand = loldclasslibrary.gcConn.CreateCommand();
            OracleTransaction loTrans = default(OracleTransaction);

            try
            {
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Oracle Connection Not Open!";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused before any database work, and the
                // already open connection is closed.
                if (Environment.Is64BitOperatingSystem &&
                         !Environment.Is64BitProcess)
                {
                    loldclasslibrary.gcErrormessage = "32 bit dedicated server, no connection";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                DataTable loDt_setlmast = new DataTable();
                // loAlderia supplies the settlement lookup but runs it against loldclasslibrary,
                // so its status message lands in loldclasslibrary.gcErrormessage, which the next
                // check reads.
                loDt_setlmast = loAlderia.getSettlementmaster(1, 10, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, loldclasslibrary);
                // getSettlementmaster reports success as a message beginning with "OK". On failure
                // its own message is left in gcErrormessage for the caller.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                if (loDt_setlmast.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Settlement details not found enter a valid settlement";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }
                // A result of 0 from checklockstatus stops the run; no message is set here, so
                // whatever checklockstatus left in gcErrormessage reaches the caller.
                if (loldclasslibrary.checklockstatus("36", tcExchange, tcBooktypecode, tnSettlement, "DividendAllocation", tdUptodt, false).Equals(0))
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                // The null-or-empty test must come before File.Exists and before Trim in the next
                // message, which would fail on null.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "No File Name Provided For The Xml To Be Imported";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                if (!System.IO.File.Exists(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "Xml Filename For Import: " + tcXmlFilename.Trim() + " Does Not Exist";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                // The XML import and its transaction run only when the caller does not ask for the
                // POA-only output.
                if (tlOnlyPOA == false)
                {
                    // ReadXml infers the table's columns from the file; the loop below needs
                    // columns named DPID, ACCOUNTNUMBER and BENEPOS, and a missing column or a
                    // BENEPOS that cannot convert to Int64 throws into the catch, which rolls
                    // back.
                    System.Data.XmlReadMode reader = loDacct.ReadXml(tcXmlFilename);

                    // The three arrays are sized to the XML row count and filled in row order, so
                    // index n in each array belongs to the same XML row.
                    String[] lcDpid = new String[loDacct.Rows.Count];
                    String[] lcAccountnumber = new String[loDacct.Rows.Count];
                    Int64[] lcBenepos = new Int64[loDacct.Rows.Count];
                    int ln = 0;

                    // The transaction starts before the delete so the delete and the insert commit
                    // together or are rolled back together.
                    loTrans = loldclasslibrary.gcConn.BeginTransaction();
                    loCommand.Transaction = loTrans;

                    while (ln <= loDacct.Rows.Count - 1)
                    {
                        lcDpid[ln] = Convert.ToString(loDacct.Rows[ln]["DPID"]);
                        lcAccountnumber[ln] = Convert.ToString(loDacct.Rows[ln]["ACCOUNTNUMBER"]);
                        lcBenepos[ln] = Convert.ToInt64(loDacct.Rows[ln]["BENEPOS"]);
                        ln++;
                    }
                    // This statement runs once, with ArrayBindCount 1, before any parameters are
                    // added to the command.
                    loCommand.CommandText = "Delete From Aaal_Accounts Where Aaal_Accountnumber = :Aaal_Accountnumber And Aaal_Branchcode = :Aaal_Branchcode ";
                    loCommand.CommandType = CommandType.Text;
                    loCommand.BindByName = true;
                    loCommand.ArrayBindCount = 1;
                    int lnRows = loCommand.ExecuteNonQuery();


                    // The insert reuses the same command object, so the earlier settings are set
                    // again and Parameters.Clear runs before the array parameters are added.
                    loCommand.CommandText = "Insert Into Aaal_Accounts (Aaal_Dpid, Aaal_Clientid, Aaal_Branchcode, Aaal_Accountnumber, ";
                    loCommand.CommandText += "Aaal_Firmnumber, Aaal_Existingno) ";
                    loCommand.CommandText += "Values (:Aaal_Dpid, :Aaal_Clientid, :Aaal_Branchcode,  :Aaal_Accountnumber, :Aaal_Firmnumber, :Aaal_Existingno) ";

                    loCommand.CommandType = CommandType.Text;
                    loCommand.Transaction = loTrans;
                    loCommand.BindByName = true;
                    // With array binding, one ExecuteNonQuery inserts one row per array element;
                    // for example, 3 XML rows give ArrayBindCount 3 and three inserted rows.
                    loCommand.ArrayBindCount = lcDpid.Count();
                    loCommand.Parameters.Clear();
                    OracleParameter lnDpid = new OracleParameter("Aaal_Dpid", OracleDbType.Char, 10, ParameterDirection.Input);
                    loCommand.Parameters.Add(lnDpid).Value = lcDpid;

                    OracleParameter lnBranchcode = new OracleParameter("Aaal_Branchcode", OracleDbType.Char, 10, ParameterDirection.Input);
                    loCommand.Parameters.Add(lnBranchcode).Value = lcAccountnumber;

                    OracleParameter lnActnno = new OracleParameter("Aaal_Accountnumber", OracleDbType.Long, 14, ParameterDirection.Input);
                    loCommand.Parameters.Add(lnActnno).Value = lcBenepos;

                    int yn = loCommand.ExecuteNonQuery();

                    // The commit happens before the select runs, so the report query reads the
                    // committed Aaal_Accounts rows.
                    loTrans.Commit();
                }

                if (tlOnlyPOA == false)
                {
                    // The first block gives rows whose Qty_Credited is the balance above the as-on
                    // quantity, Dm_Cumbal - Dm_Ason; both branches of the Remarks CASE yield the
                    // same label.
                    lcSqlstatement += "Select Case When Dm_Cumbal - Dm_Ason > 0 Then 'Shareswreceived' Else 'Shareswreceived' End As Remarks, ";
                    lcSqlstatement += "Aaal_Dpid || Aaal_Clientid As Dpclientid, Ah_Dpid As Dpid, Ah_Clientid As Clientid, Sm_Isin As Scripcode, Sm_Bsecode As Scripname, Aaal_Accountnumber, ";
                    lcSqlstatement += "Dm_Cumbal - Dm_Ason As Qty_Credited, Sm_Name As Scripname, Case When Bm_Name Is Null Then '7' Else  Bm_Code End As Bankcode, ";
                    // The ratios are integers written straight into the SQL; holding is
                    // Round(Dm_Cumbal / start * end). For example, start 1, end 2 and Dm_Cumbal
                    // 100 give holding 200, and a start of 0 makes Oracle raise a divide-by-zero
                    // error, which is handled in the catch block.
                    lcSqlstatement += "Nvl(Bm_Name,'Depository Participant') as Bankname, Nvl(Ba_Accno, 'PDAP') as Bankacno, Round(Dm_Cumbal * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) As holding, ";
                    lcSqlstatement += "Case When Nvl(Dm_Ason,0) = 0 Then 0 Else Round(Nvl(Dm_Ason,0) * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) End As ason_holding ";
                    lcSqlstatement += "From Dmat_Bal, Scrip_Mast, Depo_Mast, Bank_Mast, Bank_Accts, Aaal_Accounts ";
                    lcSqlstatement += "Where Dm_Firmnumber = :Firmnumber ";
                    // The date is formatted with the invariant culture and converted with an
                    // explicit To_Date mask, so it does not depend on the culture or the
                    // session's date settings.
                    lcSqlstatement += "And Sm_Scripcode = :Scripcode And Dm_Tradedt = To_Date('" + tdUptodt.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "', 'MM/DD/YYYY')   ";
                    lcSqlstatement += "And Sm_Id = Dm_Scripcode And Sm_Isin = Aaal_Accountnumber  ";
                    lcSqlstatement += "And Dm_Id = Dm_Id And Dm_Dptype = Dm_Dptype And Dm_Dpid = Dm_Dpid And Dm_Clientid = Dm_Clientid And Dm_Tradedt = Dm_Tradedt ";
                    lcSqlstatement += "And Dm_Clientid = Aah_Clientid And Dm_Dpid = Aah_Dpid And Dm_Id = Ah_Crdeletioncode And Aah_Bankcode = Bm_Bankcode (+) ";
                    lcSqlstatement += "And Aah_Firmnumber = Ba_Firmnumber (+) And Bm_Bankcode = Ba_Bankcode (+) And Aah_Accountnumber = Ba_Accno (+) ";
                    // tnAvoidfraction is a minimum: rows whose scaled holding or scaled as-on
                    // quantity rounds below it are dropped.
                    lcSqlstatement += "And Round(Dm_Cumbal * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) > = " + tnAvoidfraction + " ";
                    lcSqlstatement += "And Case When Nvl(Dm_Ason,0) = 0 Then 0 Else Round(Nvl(Dm_Ason,0) * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) End > = " + tnAvoidfraction + " ";
                    lcSqlstatement += "And Round(Dm_Cumbal * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) <> Dm_Ason ";
                    // Worked case with start 1, end 2, avoid fraction 1, Dm_Cumbal 100 and Dm_Ason
                    // 40: holding 200 and ason_holding 80 pass the minimum, 200 differs from 40,
                    // and Round(60 * 2) = 120 > 0, so the row appears with Qty_Credited 60.
                    lcSqlstatement += "And Round( (Dm_Cumbal - Dm_Ason) * 1/(" + tnStartratio + ") * " + tnEndratio + ",0) > 0 ";
                    lcSqlstatement += "Union All ";
                    // The second block lists the as-on quantity itself as Qty_Credited, labelled
                    // 'Ason' when the balance exceeds it and '1 To Be Received' otherwise.
                    lcSqlstatement += "Select Case When Dm_Cumbal - Dm_Ason > 0 Then 'Ason' Else '1 To Be Received' End As Remarks, ";
                    lcSqlstatement += "Aaal_Dpid || Aaal_Clientid As Dpclientid, Ah_Dpid As Dpid, Ah_Clientid As Clientid, Sm_Isin As Scripcode, Sm_Bsecode As Scripname, Aaal_Accountnumber, ";
                    lcSqlstatement += "Dm_Ason  As Qty_Credited, Sm_Name As Scripname, Case When Bm_Name Is Null Then '7' Else  Bm_Code End As Bankcode, ";
                    lcSqlstatement += "Nvl(Bm_Name,'Depository Participant') as Bankname, Nvl(Ba_Accno, 'PDAP') as Bankacno, Round(Dm_Cumbal * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) As holding, ";
                    lcSqlstatement += "Case When Nvl(Dm_Ason,0) = 0 Then 0 Else Round((Nvl(Dm_Ason,0) * 1/(" + tnStartratio + "))  * " + tnEndratio + ",0) End As ason_holding ";
                    lcSqlstatement += "From Dmat_Bal, Scrip_Mast, Depo_Mast, Bank_Mast, Bank_Accts, Aaal_Accounts ";
                    lcSqlstatement += "Where Dm_Firmnumber = :Firmnumber ";
                    lcSqlstatement += "And Sm_Scripcode = :Scripcode And Dm_Tradedt = To_Date('" + tdUptodt.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "', 'MM/DD/YYYY')   ";
                    lcSqlstatement += "And Sm_Id = Dm_Scripcode And Sm_Isin = Aaal_Accountnumber  ";
                    lcSqlstatement += "And Dm_Id = Dm_Id And Dm_Dptype = Dm_Dptype And Dm_Dpid = Dm_Dpid And Dm_Clientid = Dm_Clientid And Dm_Tradedt = Dm_Tradedt ";
                    lcSqlstatement += "And Dm_Clientid = Aah_Clientid And Dm_Dpid = Aah_Dpid And Dm_Id = Ah_Crdeletioncode And Aah_Bankcode = Bm_Bankcode (+) ";
                    lcSqlstatement += "And Aah_Firmnumber = Ba_Firmnumber (+) And Bm_Bankcode = Ba_Bankcode (+) And Aah_Accountnumber = Ba_Accno (+) ";
                    // A row is kept only when the scaled balance exceeds the scaled as-on quantity
                    // rounded up by Ceil.
                    lcSqlstatement += "And Round(Dm_Cumbal * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) > Ceil((Dm_Ason * 1/(" + tnStartratio + ")) * " + tnEndratio + ") ";
                    // This block also requires the scaled as-on quantity to lie between the two
                    // ratio numbers; with start 1 and end 2, only an ason_holding of 1 or 2
                    // passes, so the 80 from the earlier example is excluded.
                    lcSqlstatement += "And Case When Nvl(Dm_Ason,0) = 0 Then 0 Else Round(Nvl(Dm_Ason,0) * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) End Between " + tnStartratio + " And " + tnEndratio + " ";
                }
                if (tlPoastock)
                {
                    // UNION ALL is prepended only when the earlier blocks were emitted, so the
                    // statement never begins with it.
                    if (tlOnlyPOA == false)
                    {
                        lcSqlstatement += "Union All ";
                    }
                    lcSqlstatement += "Select Case When Dm_Cumbal - Dm_Ason > 0 Then 'Shareswreceived' Else 'Shareswreceived' End As Remarks, ";
                    lcSqlstatement += "Aaal_Dpid || Aaal_Clientid As Dpclientid, Ah_Dpid As Dpid, Ah_Clientid As Clientid, Sm_Isin As Scripcode, Sm_Bsecode As Scripname, Aaal_Accountnumber, ";
                    // The third block uses the Dmat_Susp balance Ds_Cumbal in place of Dm_Ason and
                    // forces bank code '7' for the bank with short name 'NSDL' and technical code
                    // 'D'.
                    lcSqlstatement += "Dm_Cumbal - Ds_Cumbal As Qty_Credited, Sm_Name As Scripname, Case when bm_shortname = 'NSDL' AND bm_technicalcode = 'D' THEN '7' ELSE Case When Bm_Name Is Null Then '7' Else Bm_Code End  End As Bankcode,  ";
                    lcSqlstatement += "case when bm_shortname = 'NSDL' and bm_technicalcode = 'D' THEN 'Beldelia Registrars Private Limited' ELSE Nvl(Bm_Name,'Depository Participant') End as Bankname, Nvl(Ba_Accno, 'PDAP') as Bankacno, Round(Dm_Cumbal * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) As holding, ";
                    lcSqlstatement += "Case When Nvl(Ds_Cumbal,0) = 0 Then 0 Else Round(Nvl(Ds_Cumbal,0) * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) End As ason_holding ";
                    lcSqlstatement += "From Dmat_Bal, Scrip_Mast, Depo_Mast, Bank_Mast, Bank_Accts, Aaal_Accounts, Dmat_Susp ";
                    lcSqlstatement += "Where Dm_Firmnumber = :Firmnumber ";
                    lcSqlstatement += "And Sm_Scripcode = :Scripcode And Dm_Tradedt = To_Date('" + tdUptodt.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "', 'MM/DD/YYYY')   ";
                    lcSqlstatement += "And Sm_Id = Dm_Scripcode And Sm_Isin = Aaal_Accountnumber  ";
                    // The (+) markers make Dmat_Susp an outer join, so a demat row with no
                    // matching suspense row is still joined, with Ds_Cumbal null.
                    lcSqlstatement += "And Ds_Id(+) = Dm_Id And Ds_Dpid(+) = Dm_Dpid And Ds_Clientid(+) = Dm_Clientid And Ds_Tradedt(+) = Dm_Tradedt And Ds_Dptype(+) = Dm_Dptype ";
                    lcSqlstatement += "And Dm_Id = Dm_Id And Dm_Dptype = Dm_Dptype And Dm_Dpid = Dm_Dpid And Dm_Clientid = Dm_Clientid And Dm_Tradedt = Dm_Tradedt ";
                    lcSqlstatement += "And Dm_Clientid = Aah_Clientid And Dm_Dpid = Aah_Dpid And Dm_Id = Ah_Crdeletioncode And Aah_Bankcode = Bm_Bankcode (+) ";
                    lcSqlstatement += "And Aah_Firmnumber = Ba_Firmnumber (+) And Bm_Bankcode = Ba_Bankcode (+) And Aah_Accountnumber = Ba_Accno (+) ";
                    lcSqlstatement += "And Round(Dm_Cumbal * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) > = " + tnAvoidfraction + " ";
                    lcSqlstatement += "And Case When Nvl(Ds_Cumbal,0) = 0 Then 0 Else Round(Nvl(Ds_Cumbal,0) * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) End > = " + tnAvoidfraction + " ";
                    // The same minimum, inequality and positive-difference rules as the first
                    // block apply here, measured against Ds_Cumbal.
                    lcSqlstatement += "And Round(Dm_Cumbal * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) <> Ds_Cumbal ";
                    lcSqlstatement += "And Round((Dm_Cumbal - Ds_Cumbal) * 1/(" + tnStartratio + ")  * " + tnEndratio + ",0) > 0 ";
                }
                // Ordering is by position: Remarks, then Dpclientid, then Dpid, across all union
                // blocks.
                lcSqlstatement += " Order By 1, 2, 3";

                // A fresh command is used for the select, outside the committed transaction;
                // BindByName lets the single Firmnumber and Scripcode parameters serve every
                // occurrence in each union block.
                OracleCommand loSelectcommand = new OracleCommand(lcSqlstatement, loldclasslibrary.gcConn);
                loSelectcommand.BindByName = true;
                // A null firm number or scrip code is sent as DBNull, which matches no row in an
                // equality test.
                loSelectcommand.Parameters.Add("Firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                loSelectcommand.Parameters.Add("Scripcode", OracleDbType.Varchar2).Value = (object)tcScripcode ?? DBNull.Value;
                // The adapter is stored on loldclasslibrary, replacing any adapter left there by
                // an earlier call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loSelectcommand);
                int ln1 = loldclasslibrary.moDataadapter.Fill(loDt);

                // An empty result is reported as a failure: the caller gets null and a message,
                // not an empty table.
                if (loDt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Data For The Parameters Entered";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    return null;
                }

                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }

                // On success gcErrormessage holds the row count, for example "Rows Found: 12", and
                // not an "OK" prefix.
                loldclasslibrary.gcErrormessage = "Rows Found: " + loDt.Rows.Count.ToString();
                //Send the data back
                return loDt;
            }
            catch (Exception loEx)
            {
                int lnErrorno = 0;
                // The Connection check skips rollback when the transaction was never started or
                // has already finished, so only a pending XML import is undone.
                if (loTrans != null && loTrans.Connection != null) { loTrans.Rollback(); }
                // lnErrorno stays 0 unless the stack trace contains the pattern at an index above
                // zero; in that case, the text from six characters past "has the same" is
                // converted to an integer.
                if (Regex.IsMatch(loEx.StackTrace, @" [0-9]+\)" + " has the same"))
                {
                    if (Conversion.Val(Regex.Match(loEx.StackTrace, @" [0-9]+\)" + " has the same").Index) > 0)
                    {
                        lnErrorno = Convert.ToInt32(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf("has the same", StringComparison.Ordinal) + 6));
                    }
                }
                // The message names this method through reflection and is built before the
                // connection is closed, so the log call below receives it.
                loldclasslibrary.gcErrormessage = "Error : " + loEx.Message + Environment.NewLine + "Code Trace : " + MethodBase.GetCurrentMethod().Name + " at " + lnErrorno;
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                // The log entry records the stack trace, the message, the firm and the user id
                // joined with the login address, plus the SQL text built so far, which may be
                // partial or empty.
                loldclasslibrary.WriteToErrorLog((MethodBase.GetCurrentMethod().Name).ToString(), loEx.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSqlstatement);
                return null;
            }
        }
    }
}
