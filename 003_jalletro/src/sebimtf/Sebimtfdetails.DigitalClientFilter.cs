/*
 * Runs a client-filtered match query and turns each result row into a status row that carries the
 * path of its scanned image and whether that image file exists. The caller passes loLdcommon with
 * gcConn already open, and every exit path closes it. Any failure comes back as null, with the
 * reason, if there is one, left in gcErrormessage. Branch-scope SQL fragments come from
 * loLdcommon's branch arrays and filter flags, the bounced or failures switch adds a client
 * filter, and tcMainstring and tcSubstring supply the rest of the query text. Each query replaces
 * the shared moDataadapter field on loLdcommon.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        public DataTable Sebimtfdigitalclifilter(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures, string tcMainstring, string tcSubstring)
        {
            // Declared outside the try so the catch block can pass the last statement built to
            // WriteToErrorLog.
            string lcSqlstring = null;
            DataTable loTable;
            string lcBranchho;
            string lcBranch;

            int lnSubbranchho;
            string lcFirmfilter;
            DataTable loHostp;
            int Loop;
            DataRow loNewrow;
            string lcErrorString;

            try
            {
                // A closed connection is rejected with an empty gcErrormessage, so the caller sees
                // null with no reason text.
                if (!(loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = string.Empty;
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is refused. It also gets an empty message,
                // and the connection is closed before returning.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = string.Empty;
                        if ((loLdcommon.gcConn.State == ConnectionState.Open)) loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                loTable = new DataTable();
                lcBranchho = string.Empty;
                lcBranch = string.Empty;

                // Branch filtering applies only when gcBranchid starts with "A" and is not exactly
                // "A0". An empty gcBranchid makes Substring throw, and the catch block returns
                // null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "A")
                {
                    if (!(loLdcommon.gcBranchid == "A0"))
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Joins one equality term per entry with " OR ". With entries "X",
                            // "Y", "" the result is " Firm_history.branchcode='X' OR
                            // Firm_history.branchcode='Y' ) ", and the loop stops at the first
                            // blank entry. When no entry is blank, no closing bracket is appended.
                            for (lnSubbranchho = 0; lnSubbranchho <= loLdcommon.gaSubbranchho.Length - 1; lnSubbranchho++)
                            {
                                lcBranchho = lcBranchho + " Firm_history.branchcode='" + loLdcommon.gaSubbranchho[lnSubbranchho] + "'";
                                if ((lnSubbranchho + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (!(loLdcommon.gaSubbranchho[lnSubbranchho + 1].Trim() == string.Empty))
                                    {
                                        lcBranchho = lcBranchho + " OR ";

                                    }
                                    else
                                    {
                                        lcBranchho = lcBranchho + " ) ";
                                        break;
                                    }

                                }
                            }
                            // Any one flag set switches the second list to gaSubbranchcode. The
                            // first flag in the if-chain below decides the column for every term,
                            // in the order family, subfamily, dealer, current dealer, team leader,
                            // introducer, then Law_firm.Branchcode.
                            if ((loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1))
                            {


                                for (lnSubbranchho = 0; lnSubbranchho <= loLdcommon.gaSubbranchcode.Length - 1; lnSubbranchho++)
                                {
                                    if ((loLdcommon.gnFamilyfilter == 1))
                                        lcBranch = lcBranch + " Family.put_code_family='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else if ((loLdcommon.gnSubFamilyfilter == 1))
                                        lcBranch = lcBranch + " Family.subfamily_code='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else if ((loLdcommon.gnDealerfilter == 1))
                                        lcBranch = lcBranch + " Family.dealer_code='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else if ((loLdcommon.gnCurDealerfilter == 1))
                                        lcBranch = lcBranch + " Family.cur_dealer_code='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else if ((loLdcommon.gnTeamleaderfilter == 1))
                                        lcBranch = lcBranch + " Family.tl_code='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else if ((loLdcommon.gnIntroducerfilter == 1))
                                        lcBranch = lcBranch + " Family.introducer_code='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    else
                                        lcBranch = lcBranch + " Law_firm.Branchcode='" + loLdcommon.gaSubbranchcode[lnSubbranchho] + "'";
                                    // The same look-ahead as the first loop: a following non-blank
                                    // entry adds " OR ", and a blank one closes with " ) " and
                                    // ends the loop.
                                    if ((lnSubbranchho + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (!(loLdcommon.gaSubbranchcode[lnSubbranchho + 1].Trim() == string.Empty))
                                        {
                                            lcBranch = lcBranch + " OR ";
                                        }
                                        else
                                        {
                                            lcBranch = lcBranch + " ) ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-head-office mode the filter is a single term on the
                            // user's own gcBranchcode.
                            lcBranchho = " Firm_history.branchcode='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                string lcClientfilter = string.Empty;
                string lcSelectfilter = string.Empty;

                // tnPrintonlybounced is checked first, so when both switches are 1 only the
                // bounced filter is built.
                if ((tnPrintonlybounced == 1))
                {
                    if (!string.IsNullOrEmpty(tcClientfilter))
                    {
                        // Doubling apostrophes keeps tcClientfilter inside one SQL literal. The
                        // value is handed to fn_parse_group, and its rows supply the allowed
                        // Bounced.Idmast values.
                        lcClientfilter = " and Bounced.Idmast IN ( SELECT COLUMN_VALUE " + " from table(fn_parse_group('" + tcClientfilter.Replace("'", "''") + "')))";
                    }

                    lcSelectfilter = lcSelectfilter + loLdcommon.gcFirmnumber + "'";
                    // "MMM" yields the current culture's abbreviated month name, and the database
                    // must accept that text for the 'dd-MON-yyyy' conversion.
                    lcSelectfilter = lcSelectfilter + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                    lcSelectfilter = lcSelectfilter + lcClientfilter;
                    lcSelectfilter = lcSelectfilter + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                    lcSelectfilter = lcSelectfilter + loLdcommon.gcFirmnumber + "'";
                    lcSelectfilter = lcSelectfilter + lcClientfilter + "2";
                    lcSelectfilter = lcSelectfilter + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                }
                else if (tnPrintonlyFailures == 1)
                {
                    if (!string.IsNullOrEmpty(tcClientfilter))
                    {
                        lcClientfilter = " and Bounced.Idmast IN ( SELECT COLUMN_VALUE " + " from table(fn_parse_group('" + tcClientfilter.Replace("'", "''") + "')))";
                    }

                    lcSelectfilter = lcSelectfilter + loLdcommon.gcFirmnumber + "'";
                    lcSelectfilter = lcSelectfilter + lcClientfilter;
                    lcSelectfilter = lcSelectfilter + tdTransactiondate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                }

                lcFirmfilter = loLdcommon.gcFirmnumber + "'";
                lcSqlstring = lcSqlstring + "2" + lcFirmfilter;
                lcSqlstring = lcSqlstring + "2" + lcSelectfilter;
                lcSqlstring = lcSqlstring + lcFirmfilter + "2";
                // The caller's tcClientnamefilter is appended as it stands, after the branch
                // fragments.
                lcSqlstring = lcSqlstring + tcMainstring + tcSubstring + lcBranchho + lcBranch + tcClientnamefilter;

                // The adapter replaces any earlier one on the shared loLdcommon field.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int llResult = loLdcommon.moDataadapter.Fill(loTable);

                // An empty result closes the connection and returns null with "No records found",
                // so the caller can tell it apart from the empty-message guard failures.
                if (loTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No records found";

                    if ((loLdcommon.gcConn.State == ConnectionState.Open)) loLdcommon.gcConn.Close();
                    return null;
                }

                // loHostp takes its columns only from the Fill that follows. Every name set in the
                // loop must be among them, or the indexer throws ArgumentException and the catch
                // block returns null.
                loHostp = new DataTable();

                lcSqlstring = string.Empty;
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                int llResult1 = loLdcommon.moDataadapter.Fill(loHostp);

                for (Loop = 0; Loop <= loTable.Rows.Count - 1; Loop++)
                {

                    string Photopath;

                    Photopath = string.Empty;

                    // The path is the folder, then the transaction date as ddMMyyyy, then the
                    // trimmed ddmach value with "_1.tif". For folder P and ddmach " AB12 " it is
                    // P/<ddMMyyyy>/AB12_1.tif.
                    Photopath = tcFilepath + "/" + tdTransactiondate.ToString("ddMMyyyy") + "/" + System.Convert.ToString(loTable.Rows[Loop]["ddmach"]).Trim() + "_1.tif";

                    loNewrow = loHostp.NewRow();

                    loNewrow["FIRM_NUMBER"] = loLdcommon.gcFirmnumber;
                    loNewrow["financial_year"] = loLdcommon.gcFinancialyear;
                    // Matchid stores ddmach untrimmed, while matchpath uses the trimmed value.
                    loNewrow["Matchid"] = loTable.Rows[Loop]["ddmach"];
                    loNewrow["hostpath"] = loTable.Rows[Loop]["Hostpath"];
                    loNewrow["purging_code"] = "PU";
                    loNewrow["created_on"] = tdTransactiondate;

                    loNewrow["sent_date"] = string.Empty;
                    loNewrow["sent_by"] = string.Empty;
                    loNewrow["page_mark"] = 0;
                    loNewrow["matchpath"] = Photopath;
                    loNewrow["comment_verifier1"] = string.Empty;
                    loNewrow["comment_verifier2"] = string.Empty;

                    loNewrow["pgrec_status"] = 0;
                    loNewrow["match_status"] = loTable.Rows[Loop]["match_status"];
                    loNewrow["pan_original"] = loTable.Rows[Loop]["pan_original"];

                    // File.Exists also returns false for an invalid path or an unreadable
                    // location, so "N" means only that the file could not be confirmed.
                    if (File.Exists(Photopath) == true)
                    {
                        loNewrow["inservice"] = "Y";
                    }
                    else
                    {
                        loNewrow["inservice"] = "N";

                    }

                    loHostp.Rows.Add(loNewrow);

                }

                // The connection is closed on success as well, so the caller must reopen it before
                // the next call.
                if ((loLdcommon.gcConn.State == ConnectionState.Open)) loLdcommon.gcConn.Close();

                // ToTable returns a copy of the built rows in insertion order, because no sort is
                // set on the view.
                return loHostp.DefaultView.ToTable();

            }

            catch (Exception ex)
            {
                lcErrorString = string.Empty;
                // lcErrorString is filled only when the stack trace contains "err_handler"
                // somewhere after its first character.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "err_handler") == true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "err_handler").Index > 0)
                        lcErrorString = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Error_reset", 0) + 6));
                }
                loLdcommon.gcErrormessage = "Error occured in " + ex.Message + Environment.NewLine + " in function " + MethodBase.GetCurrentMethod().Name + "Error Number" + lcErrorString;
                // The log entry carries the method name, the stack trace, the composed message and
                // the last SQL text built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, string.Empty, "2", lcSqlstring);

                if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

    }

}
