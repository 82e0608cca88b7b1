/*
 * Assigns slip serial numbers from the slipbook to pending client demat transfer rows and returns
 * those rows for sending. PoatoNbfcInstruction first checks the connection and process bitness,
 * builds a branch filter from the session settings on loLdcommon, and loads the slipbook rows and
 * setup parameters. It then queries eligible transfers and walks them in order. Each row that
 * needs a serial takes the next page from a slipbook row with pages left, and the slipbook counter
 * and the transfer row are committed in separate transactions. Every failure sets gcErrormessage
 * and returns null, and each return after the first check closes the shared connection if it is
 * open.
 */
using System;
using Ldcommon;
using System.Data;

using System.Text.RegularExpressions;
using System.Reflection;
using System.Data.Common;
using System.Linq;

using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using System.Diagnostics;

namespace dematInstructions
{
    public partial class deminst
    {
        
        /// <summary>
        /// Returns the queried transfer rows with serialno and charcode filled in, or null with
        /// gcErrormessage set. When tnEntireserialno is not 1, rows are limited to serialno from
        /// tnStartserial to tnEndserial. When tnReinitialize is 1, rows that already have a serial
        /// get a new one. loAldeRia only supplies slipbook rows, and all SQL here runs on
        /// loLdcommon.gcConn.
        /// </summary>
        public DataTable PoatoNbfcInstruction(ldclasslibrary loLdcommon, string tcDpid, string tcDepository, DateTime tdExecutiondate, int tnEntireserialno, int tnStartserial, int tnEndserial, string tcTransfertype, string tcInstructiontype, Ldcommon.ldclasslibrary loAldeRia, int tnReinitialize)
        {
            string lcSql = string.Empty;
            DataTable dt = new DataTable();
            string lcBranchfilter = "";
            int i;
            int lnSpecfilserial;

            OracleCommand sqlCmd;
            OracleTransaction sqlTrns = null;
            DataTable dtslipno;
            DataTable dtsetup;
            string lcSlipfilter;
            int x;
            string lcDepository;
            string lcFirmnumber;
            // Row capacity of the slip currently being filled, taken from the slipbook trfserial;
            // 0 means no slip is open and the next row must pick one.
            int lnStartserial = 0;
            int lnRec = 0;             DataRow[] lladdrow;
            // Counts rows placed on the current slip since it was picked; reaching lnStartserial
            // closes that slip.
            int dr = 0;
            Boolean lbfound;
            int t;
            // q is the index in lladdrow of the slipbook row that supplied the current slip.
            long lnSlipserialno;             string lcSlipcharcode;             int q = 0;
            try
            {
                // The caller must open the connection; this path returns without closing because
                // the connection is not open.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = Szerrormsg.ERR001;
                    return null;
                }
                // On a 64-bit OS a 32-bit process is refused with ERR205.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if ((!System.Environment.Is64BitProcess))
                    {
                        loLdcommon.gcErrormessage = Szerrormsg.ERR205;
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                lcBranchfilter = string.Empty;
                // A branch restriction applies only when the branch id begins with "1" but is not
                // exactly "1"; in every other case no branch filter is added.
                if ((loLdcommon.gcBranchid.Substring(0, 1) == "1"))
                {
                    if ((loLdcommon.gcBranchid != "1"))
                    {
                        if ((loLdcommon.gnSubho == 1))
                        {
                            // "@" marks where quotes go; they become single quotes when the filter
                            // is appended to the SQL. Entries are added until the next entry is
                            // blank, which closes the list, so {"A","B",""} gives " and BRANCHO
                            // in(@A@,@B@ )".
                            lcBranchfilter = " and BRANCHO in(";
                            for (i = 0; i <= Information.UBound(loLdcommon.gaSubbranchho); i++)
                            {
                                lcBranchfilter = lcBranchfilter + "@" + loLdcommon.gaSubbranchho[i] + "@";
                                if ((i + 1 <= Information.UBound(loLdcommon.gaSubbranchho)))
                                {
                                    if ((loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty))
                                    {
                                        lcBranchfilter = lcBranchfilter + ",";
                                    }
                                    else
                                    {
                                        lcBranchfilter = lcBranchfilter + " )";
                                        break;
                                    }
                                }
                            }

                            // Any of these flags adds a second IN list on
                            // activedealerbranch.subbroker, built from gaSubbranchcode with the
                            // same blank-terminated rule; each flag branch appends the entry the
                            // same way.
                            if ((loLdcommon.gnFamilyfilter == 1 | loLdcommon.gnSubFamilyfilter == 1 | loLdcommon.gnDealerfilter == 1 | loLdcommon.gnTeamleaderfilter == 1 | loLdcommon.gnIntroducerfilter == 1 | loLdcommon.gnRelationshipfilter == 1 | loLdcommon.gnCurDealerfilter == 1))
                            {
                                i = 0;
                                lcBranchfilter = lcBranchfilter + string.Concat(" and activedealerbranch.subbroker in(");
                                i = 0;
                                for (; i <= Information.UBound(loLdcommon.gaSubbranchcode); i++)
                                {
                                    if ((loLdcommon.gnFamilyfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else if ((loLdcommon.gnSubFamilyfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else if ((loLdcommon.gnDealerfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else if ((loLdcommon.gnCurDealerfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else if ((loLdcommon.gnTeamleaderfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else if ((loLdcommon.gnIntroducerfilter == 1))
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    else
                                    {
                                        lcBranchfilter = lcBranchfilter + string.Concat(" @", loLdcommon.gaSubbranchcode[i], "@");
                                    }
                                    if ((i + 1 <= Information.UBound(loLdcommon.gaSubbranchcode)))
                                    {
                                        if ((loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty))
                                        {
                                            lcBranchfilter = lcBranchfilter + ",";
                                        }
                                        else
                                        {
                                            lcBranchfilter = lcBranchfilter + " )";
                                            break;
                                        }
                                    }
                                }
                            }         // subbroker code specified

                        }
                        else
                        {
                            // Without sub-HO rights the filter is just the user's own branch code.
                            lcBranchfilter = string.Concat(" and BRANCHO  in (@", loLdcommon.gcBranchcode, "@)");
                        }              // Subho=1
                    }
                }
                // Quotes are doubled because these values are concatenated directly into SQL text.
                lcDepository = (tcDepository ?? "").Replace("'", "''");
                lcFirmnumber = (loLdcommon.gcFirmnumber ?? "").Replace("'", "''");
                sqlCmd = loLdcommon.gcConn.CreateCommand();
                sqlTrns = null;

                dtslipno = new DataTable();
                // The filter text requires Depositoryname to equal both tcDepository and 'NSDL'.
                dtslipno = loAldeRia.getslipbook(1, 1, "", " and Depositoryname='" + lcDepository + "' and Depositoryname='NSDL'", "", loLdcommon);
                // getslipbook reports success by leaving gcErrormessage starting with "OK";
                // anything else is passed back to the caller unchanged.
                if ((loLdcommon.gcErrormessage.Substring(0, 2) != "OK"))
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
                if (dtslipno.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Non Pace bank setup is not Existing check Slipbook Maintenance";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                //Check setup parameters
                dtsetup = new DataTable();
                // Only the first setup row is read, for the working-year bounds.
                dtsetup = loLdcommon.getsetupparameters(1, 1);
                if ((loLdcommon.gcErrormessage.Substring(0, 2) != "OK"))
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
                //validate execution date
                if (((tdExecutiondate < Convert.ToDateTime(dtsetup.Rows[0]["WORKINGDATEFROM"])) | ((tdExecutiondate) > Convert.ToDateTime(dtsetup.Rows[0]["WORKINGDATETO"]))))
                {
                    // Dates before WORKINGDATEFROM or after WORKINGDATETO are rejected; the bounds
                    // themselves are allowed.
                    loLdcommon.gcErrormessage = "Execution date is off WORKING year!!!";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // check for validity of serial numbers if entire serial no is not specified


                lcSlipfilter = "";
                if ((tnEntireserialno != 1))
                {
                    // Numbers are inlined, so the range is inclusive at both ends.
                    lcSlipfilter = " and serialno>=" + tnStartserial + " and serialno <=" + tnEndserial;
                }

                // transfertype is 0 for "CLIENT TO BROKER" and 1 for any other text.
                if ((tcTransfertype.Trim() == "CLIENT TO BROKER"))
                {
                    x = 0;
                }
                else
                {
                    x = 1;
                }
                if ((tcInstructiontype.Trim() == "INTER DEPOSITORY SECURITIES TRANSFER INSTRUCTION"))
                {
                    // Inter-depository instructions select rows with an empty charcode and others
                    // select charcode '1'. The variable is reused later for the charcode taken
                    // from the slipbook.
                    lcSlipcharcode = "";
                }
                else
                {
                    lcSlipcharcode = "1";
                }
                // Joins transfers to activedealerbranch on acno so the branch and subbroker
                // filters can apply.
                lcSql = "select trfno,trfserial,depository,depositoryname,acno,executiondate,charcode,serialno,needisin,currequity ";
                lcSql += " from client_demat_trns,activedealerbranch ";
                lcSql += " where client_demat_trns.acno=activedealerbranch.acno ";
                lcSql = lcSql + " and client_demat_trns.firmnumber='" + lcFirmnumber + "'";
                lcSql = lcSql + " and executiondate<=to_date('" + tdExecutiondate.ToString("yyyyMMdd") + "','yyyymmdd')";
                lcSql += " and status=1";
                lcSql += " and formatid in (0,7,13)";
                lcSql = lcSql + " and depositoryname='" + lcDepository + "'";
                lcSql = lcSql + " and charcode='" + lcSlipcharcode + "'" + lcSlipfilter;
                lcSql = lcSql + " and transfertype=" + x + "";
                lcSql = lcSql + " and seriestype=0" + lcBranchfilter.Replace("@", "'");
                // Only rows without a jvno are picked up.
                lcSql += " and nvl(jvno,0)=0";
                // Rows whose slipserial already appears in instruction_confirm for DP_code '69'
                // are excluded, and a null slipserial there counts as 0.
                lcSql += " and slipserial not in (select distinct nvl(slipserial,0) from instruction_confirm where DP_code='69')";
                // This ordering fixes which rows share a slip and the order in which serials are
                // handed out.
                lcSql += " order by executiondate,depositoryname,seriestype,charcode,trfno,trfserial,serialno";
                // The adapter is stored on loLdcommon rather than kept locally.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dt);
                if ((dt.Rows.Count == 0))
                {
                    loLdcommon.gcErrormessage = "There are no ready Instructions to sent NBFC Company!!!";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
                dr = 0;
                lnStartserial = 0;
                lnSpecfilserial = 0;
                lladdrow = null;
                q = 0;
                for (lnRec = 0; lnRec <= dt.Rows.Count - 1; ++lnRec)
                {
                    // Rows that already have a nonzero serialno keep it unless tnReinitialize is
                    // 1.
                    if (((Convert.ToInt64(dt.Rows[lnRec]["serialno"]) == 0) || tnReinitialize == 1))
                    {
                        dr = dr + 1;
                        // Trace with trfserial 3: row 1 opens a slip and dr is set to 0, rows 2
                        // and 3 raise dr to 1 and 2, and row 4 makes dr 3, which resets and opens
                        // a new slip. Rows 1 to 3 therefore share one serial.
                        if ((dr == lnStartserial))
                        {
                            dr = 0;
                            lnSpecfilserial = 0;
                            lnStartserial = 0;
                        }
                        if ((lnStartserial == 0))
                        {
                            // Select returns the same DataRow objects held in dtslipno, so the
                            // presentserial increment below carries over to later picks in this
                            // call.
                            lladdrow = dtslipno.Select("Depositoryname='" + lcDepository + "'" + " and status=1");
                            if ((lladdrow.Length == 0))
                            {
                                loLdcommon.gcErrormessage = "Error in Slipbook,No Available rows present for " + tcDepository + "!!!";
                                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                                return null;
                            }
                            lbfound = false;
                            for (t = 0; t <= lladdrow.Length - 1; t++)
                            {

                                // A slipbook row is usable when presentserial plus requiredpages
                                // stays within totalpages; for example 10 + 5 fits 20 pages, but
                                // 16 + 5 does not.
                                if ((Convert.ToInt32(lladdrow[t]["presentserial"]) + Convert.ToInt64(lladdrow[t]["requiredpages"]) <= Convert.ToInt64(lladdrow[t]["totalpages"])))
                                {
                                    lnStartserial = Convert.ToInt32(lladdrow[t]["trfserial"]);
                                    lnSpecfilserial = Convert.ToInt32(lladdrow[t]["presentserial"]);
                                    // The row's current presentserial is kept in lnSpecfilserial
                                    // before the increment, so the serial handed out comes from
                                    // the old value.
                                    lladdrow[t]["presentserial"] = Convert.ToInt32(lladdrow[t]["presentserial"]) + 1;
                                    sqlCmd.CommandType = System.Data.CommandType.Text;
                                    sqlTrns = null;
                                    // The slipbook counter is committed on its own, before any
                                    // transfer row is updated.
                                    sqlTrns = loLdcommon.gcConn.BeginTransaction();
                                    sqlCmd.Transaction = sqlTrns;
                                    sqlCmd.CommandText = "update slipbook set presentserial=:slipserial ";
                                    sqlCmd.CommandText += "  where firmnumber=:firmnumber and trfno=:slipno and depository=:depository";
                                    sqlCmd.CommandText += " and dracount=:dram and cracount=:cram";
                                    // ODP.NET binds parameters by position unless BindByName is
                                    // set, so the Add order must match the placeholder order in
                                    // the text.
                                    sqlCmd.Parameters.Clear();
                                    OracleParameter pnSlipserial = sqlCmd.Parameters.Add("slipserial", lladdrow[t]["presentserial"]);
                                    OracleParameter pcFirmnumber = sqlCmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                                    OracleParameter pcSlipno = sqlCmd.Parameters.Add("slipno", lladdrow[t]["Trfno"]);
                                    OracleParameter pcDepository = sqlCmd.Parameters.Add("depository", lladdrow[t]["Depository"]);
                                    OracleParameter pcdram = sqlCmd.Parameters.Add("dram", lladdrow[t]["Dracount"]);
                                    OracleParameter pccram = sqlCmd.Parameters.Add("cram", lladdrow[t]["Cracount"]);
                                    sqlCmd.ExecuteNonQuery();
                                    sqlTrns.Commit();
                                    lbfound = true;
                                    q = t;
                                    break;
                                }
                            }

                            // When no slipbook row has pages left, the method stops. Updates
                            // already committed for earlier rows stay in place.
                            if ((lbfound == false))
                            {
                                loLdcommon.gcErrormessage = "Error in Slipbook,No Available rows present for " + Convert.ToString(dt.Rows[lnRec]["executiondate"]) + "!!!";
                                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                                return null;
                            }
                            dr = 0;
                        }
                        // Serial is requiredpages plus the old presentserial; with requiredpages 5
                        // and presentserial 10 the slip serial is 15, and presentserial is stored
                        // as 11.
                        lnSlipserialno = Convert.ToInt64(lladdrow[q]["requiredpages"]) + lnSpecfilserial;

                        // The charcode comes from the chosen slipbook row, and a blank or null
                        // value becomes an empty string.
                        lcSlipcharcode = string.IsNullOrWhiteSpace(Convert.ToString(lladdrow[q]["charcode"])) ? "" : Convert.ToString(lladdrow[q]["charcode"]);
                        sqlCmd.CommandType = System.Data.CommandType.Text;
                        sqlTrns = null;
                        sqlTrns = loLdcommon.gcConn.BeginTransaction();
                        sqlCmd.Transaction = sqlTrns;
                        // Updates every client_demat_trns row matching firm, slip number and
                        // depository. The :trfno placeholder is fed by the parameter added as
                        // "slipno" in fourth position.
                        sqlCmd.CommandText = "update client_demat_trns set slipserial=:slipserial,charcode=:charcode ";
                        sqlCmd.CommandText += " where firmnumber=:firmnumber and slipno=:trfno and depository=:depository";
                        sqlCmd.Parameters.Clear();
                        OracleParameter pnSlipserial1 = sqlCmd.Parameters.Add("slipserial", lnSlipserialno);
                        OracleParameter pcCharcode = sqlCmd.Parameters.Add("charcode", lcSlipcharcode);
                        OracleParameter pcFirmnumber1 = sqlCmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                        // trfno and depository are passed as doubles.
                        OracleParameter pcSlipno1 = sqlCmd.Parameters.Add("slipno", Convert.ToDouble(dt.Rows[lnRec]["trfno"]));
                        OracleParameter pcDepository1 = sqlCmd.Parameters.Add("depository", Convert.ToDouble(dt.Rows[lnRec]["depository"]));
                        // ecount holds the number of rows the update affected.
                        int ecount = sqlCmd.ExecuteNonQuery();
                        sqlTrns.Commit();
                        // Mirrors the assigned values into dt so the caller sees them without
                        // querying again.
                        dt.Rows[lnRec]["serialno"] = lnSlipserialno;
                        dt.Rows[lnRec]["charcode"] = lcSlipcharcode;
                    }
                }

                // Marks all edits as accepted so the returned table has no pending row changes.
                dt.AcceptChanges();
                // The connection is closed on success too, so gcConn must be reopened before any
                // further use.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                return dt;

            }
            catch (Exception ex)
            {
                // x is reused here to hold the line number for the error message.
                x = 0;
                // The line number is taken from the text that follows ":line " in the stack trace.
                // If that text is missing or is not a plain number, the line number stays 0.
                if (Regex.IsMatch(ex.StackTrace, ".cs"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, ".cs").Index) > 0)
                    {
                        Match lmLine = Regex.Match(ex.StackTrace, ":line (\\d+)");
                        if (lmLine.Success) int.TryParse(lmLine.Groups[1].Value, out x);
                    }
                }
                // The message combines the exception text, this method's name and the parsed line
                // number, with 0 when none was found.
                loLdcommon.gcErrormessage = "ERROR OCCURRED :" + ex.Message + System.Environment.NewLine + " Error in method: " + MethodBase.GetCurrentMethod().Name + "-" + x;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open) loLdcommon.gcConn.Close();
                // Logs the method name, stack trace, message, firm, user id joined with login IP,
                // and the SQL text built so far, which is empty if the failure came before the
                // query.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                return null;
            }
        }

    }
}
