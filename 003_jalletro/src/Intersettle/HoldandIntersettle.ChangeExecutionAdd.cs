/*
 * Moves a batch of instructions to a new execution date that lies inside the permitted window. The
 * method checks the connection, the process bitness, the setup parameters and the date range. It
 * then reads the instructions from an XML file into a DataTable and sorts their entry numbers into
 * lists. Those lists drive array-bound PL/SQL update blocks run inside one transaction that is
 * committed at the end. After the first check, each exit closes the shared connection on
 * loLdcommon if it is open; failures return false with a message in gcErrormessage, and exceptions
 * are rolled back and logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace Intersettle
{
    public partial class HoldandIntersettle
    {
        /// <summary>
        /// tnPledgeinstruction selects the tables: 0 updates instruction master and sub-instruction
        /// tables, 1 updates pledge tables, and any other value updates transfer tables. Returns
        /// true only after the commit succeeds.
        /// </summary>
        public bool Changeexecutionadd(Ldcommon.ldclasslibrary loLdcommon, string tcInstructionxmlfile, DateTime tdNewExecutiondate, int tnPledgeinstruction)
        {
            string lcSqlStatement = string.Empty;
            DataTable ldat_Table = new DataTable();
            OracleCommand lcmd_Command = loLdcommon.gcConn.CreateCommand();
            // Stays null until BeginTransaction runs, so the catch block rolls back only when a
            // transaction was actually opened.
            OracleTransaction txn = default(OracleTransaction);

            try
            {

                // The caller must open the connection beforehand; there is nothing to close on
                // this path.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "You are not connected to the Select system.";
                    return false;
                }

                // Refuses to run as a 32-bit process on a 64-bit operating system; a 32-bit
                // operating system skips this check.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage ="This application has not been deployed properly. Please contact your system support.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                }


                DataTable ldatsetupparameters = new DataTable();
                // The first row of this table supplies the sf_minexecutedate and sf_maxexecutedate
                // bounds used below.
                ldatsetupparameters = loLdcommon.getsetupparameters(1, 1);

                // getsetupparameters reports success by leaving gcErrormessage starting with "OK".
                // A message shorter than two characters makes Substring throw, which the catch
                // block handles.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // Both bounds are inclusive and compare full DateTime values, time part included.
                // For example, with a minimum of 1 March and a maximum of 31 March (both at
                // midnight), 31 March at midnight passes and 1 April is rejected.
                if (tdNewExecutiondate < Convert.ToDateTime(ldatsetupparameters.Rows[0]["sf_minexecutedate"]) || tdNewExecutiondate > Convert.ToDateTime(ldatsetupparameters.Rows[0]["sf_maxexecutedate"]))
                {
                    loLdcommon.gcErrormessage = "New execution date must be within the minimum and maximum permitted execution dates.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // The file must already exist; ReadXml fills ldat_Table with one row per
                // instruction to amend.
                if (File.Exists(tcInstructionxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "Internal error: unable to locate the file in which details of instructions to be amended have to be stored.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                XmlReadMode lodg_Read = ldat_Table.ReadXml(tcInstructionxmlfile);


                List<long> lnInstid = new List<long>();
                List<long> lnEntryno = new List<long>();
                List<long> lnEntrynoholdings = new List<long>();

                // lnInstid and lnEntryno always grow together, so position i in both lists comes
                // from the same row, which array binding relies on. With tnPledgeinstruction 0,
                // rows with action code 8 or 16 contribute only im_entryno to lnEntrynoholdings.
                // For example, rows (action 8, im 5) and (action 2, im 7, sm 9) give holdings [5],
                // instid [7] and entryno [9].
                for (int lnCntr = 0; lnCntr <= ldat_Table.Rows.Count - 1; lnCntr++)
                {
                    if (tnPledgeinstruction == 0)
                    {
                        if (Convert.ToInt32(ldat_Table.Rows[lnCntr]["al_actioncode"]) == 8 || Convert.ToInt32(ldat_Table.Rows[lnCntr]["al_actioncode"]) == 16)
                        {
                            lnEntrynoholdings.Add(Convert.ToInt64(ldat_Table.Rows[lnCntr]["im_entryno"]));
                        }
                        else
                        {
                            lnInstid.Add(Convert.ToInt64(ldat_Table.Rows[lnCntr]["im_entryno"]));
                            lnEntryno.Add(Convert.ToInt64(ldat_Table.Rows[lnCntr]["sm_entryno"]));
                        }
                    }
                    else
                    {
                        lnInstid.Add(Convert.ToInt64(ldat_Table.Rows[lnCntr]["im_instructionkeyid"]));
                        lnEntryno.Add(Convert.ToInt64(ldat_Table.Rows[lnCntr]["sm_entryno"]));
                    }
                }

                // The transaction starts only after the file is parsed, so reading failures leave
                // nothing to roll back.
                txn = loLdcommon.gcConn.BeginTransaction();
                lcmd_Command.Transaction = txn;


                // These names appear in the SQL text as :instidparm and :entrynoparm and are
                // matched by name because BindByName is set.
                OracleParameter lcEntryno = new OracleParameter("entrynoparm", OracleDbType.Varchar2);
                OracleParameter lcInstid = new OracleParameter("instidparm", OracleDbType.Varchar2);

                // An empty list skips this block entirely, so no statement runs with an array bind
                // count of zero.
                if (lnInstid.Count() != 0)
                {
                    lcSqlStatement = string.Empty;
                    if (tnPledgeinstruction == 0)
                    {
                        lcSqlStatement += "BEGIN ";
                        // The date is written into the SQL text as a yyyyMMdd literal, so any time
                        // part of tdNewExecutiondate is dropped. The firm number is also
                        // concatenated into the text, while entry numbers are bound.
                        lcSqlStatement += "update ldad_standaddon.idda_instructionmaster set im_executedate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where im_firmid='" + loLdcommon.gcFirmnumber + "' and im_entryno=:" + lcInstid.ParameterName + "; ";
                        lcSqlStatement += "update ldad_standaddon.idda_subinstructionmaster set sm_executedate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where sm_firmid='" + loLdcommon.gcFirmnumber + "' and sm_entryno=:" + lcEntryno.ParameterName + "; ";
                        lcSqlStatement += "END;";
                    }
                    else if (tnPledgeinstruction == 1)
                    {
                        lcSqlStatement += "BEGIN ";
                        lcSqlStatement += "update ldad_standaddon.idda_pledgemaster set pm_executiondate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where pm_entryno=:" + lcInstid.ParameterName + " and pm_firmid='" + loLdcommon.gcFirmnumber + "'; ";
                        lcSqlStatement += "update ldad_standaddon.idda_subpledgemaster set sm_executiondate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where sm_entryno=:" + lcEntryno.ParameterName + " and sm_firmid='" + loLdcommon.gcFirmnumber + "'; ";
                        lcSqlStatement += "END;";
                    }
                    else
                    {
                        lcSqlStatement += "BEGIN ";
                        lcSqlStatement += "update ldad_standaddon.idda_transfermaster set tm_executiondate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where tm_entryno=:" + lcInstid.ParameterName + " and tm_firmid='" + loLdcommon.gcFirmnumber + "'; ";
                        lcSqlStatement += "update ldad_standaddon.idda_subtransfermaster set sm_executiondate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                        lcSqlStatement += " where sm_entryno=:" + lcEntryno.ParameterName + " and sm_firmid='" + loLdcommon.gcFirmnumber + "'; ";
                        lcSqlStatement += "END;";
                    }

                    lcmd_Command.CommandText = lcSqlStatement;
                    lcmd_Command.CommandType = CommandType.Text;
                    lcmd_Command.BindByName = true;
                    // With ArrayBindCount set to N, the anonymous block runs N times, each time
                    // pairing lnInstid[i] with lnEntryno[i]; three rows mean three executions of
                    // both updates.
                    lcmd_Command.ArrayBindCount = Convert.ToInt32(lnInstid.Count());
                    lcInstid.Value = lnInstid.ToArray();
                    lcEntryno.Value = lnEntryno.ToArray();
                    // The same command object is reused for the holdings batch, so stale
                    // parameters must not remain.
                    lcmd_Command.Parameters.Clear();
                    lcmd_Command.Parameters.Add(lcInstid);
                    lcmd_Command.Parameters.Add(lcEntryno);
                    int lnRowseffected = lcmd_Command.ExecuteNonQuery();


                }



                // Only filled when tnPledgeinstruction is 0; these action 8 and 16 rows touch only
                // the sub-pledge table, matching their im_entryno values against sm_entryno.
                if (lnEntrynoholdings.Count() != 0)
                {
                    // A fresh parameter is needed because the earlier entrynoparm holds an array
                    // of a different length.
                    OracleParameter lcEntryno2 = new OracleParameter("entrynoparm", OracleDbType.Varchar2);

                    lcSqlStatement = string.Empty;
                    lcSqlStatement += "BEGIN ";
                    lcSqlStatement += "update ldad_standaddon.idda_subpledgemaster set sm_executiondate=to_date('" + tdNewExecutiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                    lcSqlStatement += " where sm_entryno=:" + lcEntryno2.ParameterName + " and sm_firmid='" + loLdcommon.gcFirmnumber + "'; ";
                    lcSqlStatement += "END;";

                    lcmd_Command.CommandText = lcSqlStatement;
                    lcmd_Command.CommandType = CommandType.Text;
                    lcmd_Command.BindByName = true;
                    lcmd_Command.ArrayBindCount = Convert.ToInt32(lnEntrynoholdings.Count());
                    lcEntryno2.Value = lnEntrynoholdings.ToArray();
                    // Clearing drops instidparm, which this block does not reference.
                    lcmd_Command.Parameters.Clear();
                    lcmd_Command.Parameters.Add(lcEntryno2);
                    int lnRowseffected = lcmd_Command.ExecuteNonQuery();

                }

                // One commit covers both batches, so a failure in the holdings update also undoes
                // the first batch through the rollback in the catch block.
                txn.Commit();


                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return true;

            }
            catch (Exception Ex)
            {
                // Stays 0 when the stack trace carries no line information.
                int lnLineno = 0;

                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, "line") == true)
                {
                    if (Convert.ToDouble(Microsoft.VisualBasic.Conversion.Val(System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, "line").Index)) > 0)
                    {
                        // Takes the digits that follow the first "line " in the trace as the number.
                        System.Text.RegularExpressions.Match lmLine = System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, @"line (\d+)");
                        if (lmLine.Success)
                        {
                            // On a parse failure, TryParse leaves lnLineno at 0.
                            int.TryParse(lmLine.Groups[1].Value, out lnLineno);
                        }
                    }
                }

                // Produces text such as "Error: <message>", a newline, then
                // "Class:Changeexecutionadd line : 120". The Class label carries the method name.
                loLdcommon.gcErrormessage = "Error: " + Ex.Message + Environment.NewLine + "Class:" + System.Reflection.MethodInfo.GetCurrentMethod().Name + " line : " + lnLineno;

                // The Connection check skips a transaction that no longer has a connection.
                if (txn != null && txn.Connection != null)
                {
                    txn.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The last built SQL text is logged, which shows which block was running, and the
                // user id and IP address are joined into one argument.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodInfo.GetCurrentMethod().Name, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlStatement);

                return false;
            }

        }



    }
}
