/*
 * Builds a client financial-position query for the session's firm and financial year, runs it on
 * the session's open Oracle connection and returns the rows, optionally also writing a
 * pipe-separated text file. Before any SQL is built, the connection and the process bitness are
 * checked, the output folder and branch condition are resolved, and the setup parameters and
 * numeric firm code are read. Every outcome is reported through the shared
 * loLdcommon.gcErrormessage. A null return with a null tcFinancialfile means failure. After the
 * bitness check, the connection is closed on every return.
 */
using System;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;

namespace Intellect
{
    public partial class Intellectfilexport
    {
        public System.Data.DataTable Financialposition(string tcFilepath,Ldcommon.ldclasslibrary loLdcommon, int tnEntireclient, 
            string tcClientlike, int tnOnlyactiveclient,
            string tcFirmFilter,out string tcFinancialfile,  string tcVersionnumber,
            int tnClearbalance, DateTime tdFinancialupto, string tcExchangecode, int tnProductcode,
            string tcProductfilter, bool tlGeneratefile,int tnIgnoreprovider, DateTime tdStartdate,
            int tnExcludeSuspendedscrip, int tnLoginfirm, double tnHaircut, int tnDatasessionid)
        {
            // The connection must already be open; this method never opens it. Since every later
            // exit closes it, a caller has to reopen it before each call, or it ends here with
            // message 1.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = Syvelia.Common.Alag.getMessageString(1);
                tcFinancialfile = null;
                return null;
            }
            // A 32-bit process on a 64-bit system is refused with message 205. On a 32-bit system
            // the check is skipped.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = Syvelia.Common.Alag.getMessageString(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    // The out parameter is set on every return path, as C# requires, so failure
                    // always shows as null here.
                    tcFinancialfile = null;
                    return null;
                }
            }

            // Both are declared outside the try so that the catch can close a half-written file
            // and log the last SQL text.
            System.IO.StreamWriter moStreamWriter = null;
            string lcSqlString=string.Empty;
            try
            {
                string lcFilename;
                // A blank or all-space path falls back to the user's temp folder. A null
                // tcFilepath throws at Trim and ends in the catch below.
                if (tcFilepath.Trim() == "")
                    lcFilename = Path.GetTempPath();
                else
                    lcFilename = tcFilepath.Trim();
                // A missing folder is created. If creation fails, the error text names the folder,
                // is logged with its stack trace, and the call returns null.
                if (!Directory.Exists(lcFilename))
                {
                    try
                    {
                        DirectoryInfo lo = Directory.CreateDirectory(lcFilename);
                    }
                    catch (System.Exception ex)
                    {
                        loLdcommon.gcErrormessage = Syvelia.Common.Alag.getMessageString(443002) + lcFilename + Syvelia.Common.Alag.getMessageString(443029);
                        loLdcommon.WriteToErrorLog("Error", ex.StackTrace, loLdcommon.gcErrormessage, "", Syvelia.Common.Alag.getMessageString(5262), lcSqlString);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        tcFinancialfile = null;
                        return null;
                    }
                }

                string lcStrclisubquery2 = string.Empty;
                // The branch condition is built only when gcBranchid starts with "*" and is not
                // "*COMPANY". Any other branch id leaves lcStrclisubquery2 empty, and no branch
                // condition is added.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "*")
                {
                    if (loLdcommon.gcBranchid != "*COMPANY")
                    {
                        // When gnSubho is 1, one OR-ed condition is built per entry of
                        // gaSubbranchho. Otherwise only gcBranchcode is matched.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int i = 0;
                            lcStrclisubquery2 = "";
                            // For example, {"B1","B2",""} gives "  and (d.clm_brn_id_ho ='B1'  or
                            // d.clm_brn_id_ho ='B2' )". Only the entries after the first are
                            // checked for blanks.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcStrclisubquery2 = lcStrclisubquery2 + (i == 0 ? "  and (d.clm_brn_id_ho ='" : " or d.clm_brn_id_ho ='") + loLdcommon.gaSubbranchho[i] + "'";

                                if (i+1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i+1].Trim() != string.Empty)
                                    {
                                        lcStrclisubquery2 =lcStrclisubquery2 +" " ;
                                    }
                                    else
                                    {
                                        lcStrclisubquery2 =lcStrclisubquery2 +" " ;
                                        // A blank next entry ends the list. Setting i to the last
                                        // index makes the loop's i++ stop it, so the blank entry
                                        // itself is never added.
                                        i = loLdcommon.gaSubbranchho.Length - 1;
                                    }
                                }
                            }
                            // An empty gaSubbranchho leaves the string empty, so no unmatched ")"
                            // is added.
                            if (lcStrclisubquery2 != "")
                                lcStrclisubquery2 = lcStrclisubquery2 + ")";
                        }
                        else
                        {
                            lcStrclisubquery2 = " and d.clm_brn_id_ho ='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }

                DataTable loClisetup;
                loClisetup = loLdcommon.getsetupparameters(tnDatasessionid, 5);
                // getsetupparameters must leave a message starting with "OK". Otherwise its own
                // message stays in gcErrormessage and the call returns null.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    tcFinancialfile = null;
                    return null;
                }

                DataTable tbFirminfo = new DataTable();
                lcSqlString = Syvelia.Common.Alag.getMessageString(220617);
                lcSqlString += Syvelia.Common.Alag.getMessageString(220714);
                // The firm row is looked up by the session's gcFirmnumber, placed inside quotes.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(220801) + loLdcommon.gcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlString, loLdcommon.gcConn);
                Int32 lnFill = loLdcommon.moDataadapter.Fill(tbFirminfo);
                // No matching firm row ends the call with a message that names gcFirmnumber.
                if (tbFirminfo.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = Syvelia.Common.Alag.getMessageString(220876) + loLdcommon.gcFirmnumber + Syvelia.Common.Alag.getMessageString(220893);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    tcFinancialfile = null;
                    return null;
                }
                // The firm code column is read through Convert.ToInt16, so a value outside the
                // Int16 range throws and lands in the catch.
                int lnFirmcode = Convert.ToInt16(tbFirminfo.Rows[0][Syvelia.Common.Alag.getMessageString(220998)]);

                string lcExportfile = string.Empty;
                Boolean llGenFileYN = tlGeneratefile;
                if (llGenFileYN == true)
                {
                    // The file name is an underscore, the trimmed user id, another underscore and
                    // the time as day, month, two-digit year, hour, minute and second. Two exports
                    // by the same user within the same second get the same name, and the second
                    // overwrites the first.
                    lcExportfile = Path.Combine(lcFilename, "_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyHHmmss") + ".txt");
                }

                // These three values are placed inside SQL string literals, so each single quote
                // is doubled: O'NEIL becomes O''NEIL.
                if (!string.IsNullOrEmpty(tcClientlike))
                    tcClientlike = tcClientlike.Replace("'", "''");
                if (!string.IsNullOrEmpty(tcExchangecode))
                    tcExchangecode = tcExchangecode.Replace("'", "''");
                if (!string.IsNullOrEmpty(tcFirmFilter))
                    tcFirmFilter = tcFirmFilter.Replace("'", "''");

                // The query is built as three blocks that repeat one filter pattern: financial
                // year, up-to date, firm code, firm filter, exchange and client. Product code 1
                // picks one set of fragments and any other value picks another, and tnClearbalance
                // 1 adds one fragment to each block.
                DataTable dtData = new DataTable();
                lcSqlString = string.Empty;
                lcSqlString += Syvelia.Common.Alag.getMessageString(2604937);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2604982);
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(1647025);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2605077);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605170);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605304);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605383);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605462);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605553);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605646);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605723);
                if (tnClearbalance == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2605848);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2606062);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2606163);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2606258);
                // tdFinancialupto is written in dd-MMM-yyyy form, where the month abbreviation
                // comes from the current culture.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606343) + tdFinancialupto.ToString("dd-MMM-yyyy") + Syvelia.Common.Alag.getMessageString(27717);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2606422);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2606547);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175278);
                // Here gnFinancialyear is concatenated as a number; later, gcFinancialyear goes
                // inside quotes.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(288723) + loLdcommon.gnFinancialyear + Syvelia.Common.Alag.getMessageString(5262);
                if (!string.IsNullOrEmpty(tcClientlike))
                {
                    // Client and exchange conditions are added only when their values are
                    // non-empty, so an empty value leaves that column unfiltered.
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606765) + tcClientlike + Syvelia.Common.Alag.getMessageString(536878);
                }
                if (!string.IsNullOrEmpty(tcExchangecode))
                {
                    // tcExchangecode is an '@'-separated list; each '@' is replaced by fragment
                    // 567 and the list is closed with "' )".
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606824) + tcExchangecode.Replace("@", Syvelia.Common.Alag.getMessageString(567)) + "' )";
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175385);
                // lnFirmcode is appended as a bare number, not quoted.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606960) + lnFirmcode;
                // With no firm filter, only the session's own firm number is matched.
                if (string.IsNullOrEmpty(tcFirmFilter))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607041) + loLdcommon.gcFirmnumber + "'";
                }
                else
                {
                    // Each '@' becomes "','", so "A@B" turns into A','B and each firm code becomes
                    // its own quoted value before the closing "' )".
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607098) + tcFirmFilter.Replace("@", "','") + "' )";
                }
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607153);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607206);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607259);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607320);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607365);
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(1603678);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607462);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607557);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607687);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607764);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607841);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607936);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605646);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605723);
                if (tnClearbalance == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2605848);
                }
                // The second block repeats the filters of the first. The client and exchange
                // conditions come in a different order, but each is applied once.
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608031);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608146);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608255);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2666351);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(288723) + loLdcommon.gnFinancialyear + Syvelia.Common.Alag.getMessageString(5262);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606343) + tdFinancialupto.ToString("dd-MMM-yyyy") + Syvelia.Common.Alag.getMessageString(27717);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175472);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606960) + lnFirmcode;
                if (string.IsNullOrEmpty(tcFirmFilter))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607041) + loLdcommon.gcFirmnumber + "'";
                }
                else
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607098) + tcFirmFilter.Replace("@", "','") + "' )";
                }
                if (!string.IsNullOrEmpty(tcExchangecode))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606824) + tcExchangecode.Replace("@", Syvelia.Common.Alag.getMessageString(567)) + "' )";
                }
                if (!string.IsNullOrEmpty(tcClientlike))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606765) + tcClientlike + Syvelia.Common.Alag.getMessageString(536878);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175385);
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607153);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607206);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607259);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608485);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2607365);
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(1603678);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607462);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608534);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608670);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605383);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608749);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608846);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605646);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2605723);
                if (tnClearbalance == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2605848);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608031);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608146);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2608255);
                // The third block places the firm filter before fragment 11175599 and the exchange
                // filter after it.
                lcSqlString += Syvelia.Common.Alag.getMessageString(2667431);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(288723) + loLdcommon.gnFinancialyear + Syvelia.Common.Alag.getMessageString(5262);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606343) + tdFinancialupto.ToString("dd-MMM-yyyy") + Syvelia.Common.Alag.getMessageString(27717);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175472);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606960) + lnFirmcode;
                if (!string.IsNullOrEmpty(tcClientlike))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606765) + tcClientlike + Syvelia.Common.Alag.getMessageString(536878);
                }
                if (string.IsNullOrEmpty(tcFirmFilter))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607041) + loLdcommon.gcFirmnumber + "'";
                }
                else
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2607098) + tcFirmFilter.Replace("@", "','") + "' )";
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175599);
                if (!string.IsNullOrEmpty(tcExchangecode))
                {
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2606824) + tcExchangecode.Replace("@", Syvelia.Common.Alag.getMessageString(567)) + "' )";
                }
                if (tnProductcode == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(11175686);
                }
                else
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(365716);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2607206);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(11175737);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(11175796);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176030);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2647679);
                lcSqlString += Syvelia.Common.Alag.getMessageString(586846);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2647774);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2647853);
                lcSqlString += Syvelia.Common.Alag.getMessageString(587148);
                lcSqlString += Syvelia.Common.Alag.getMessageString(587336);
                lcSqlString += Syvelia.Common.Alag.getMessageString(587233);
                lcSqlString += Syvelia.Common.Alag.getMessageString(587423);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176268);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2648453);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2648578);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176516);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2649416);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176652);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2649570);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2649714);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176733);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2649951);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2650173);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176818);
                // The closing part matches gcFirmnumber again and, in quotes, gcFinancialyear.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2651113) + loLdcommon.gcFirmnumber + "'";
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2651212) + loLdcommon.gcFinancialyear + "'";
                lcSqlString += Syvelia.Common.Alag.getMessageString(2651303);
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(279402) + loLdcommon.gcFirmnumber + "'";
                lcSqlString += Syvelia.Common.Alag.getMessageString(11176907);
                // The branch condition built above goes in here; it is empty when no branch filter
                // applies.
                lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(5262) + lcStrclisubquery2;
                // Only when tnOnlyactiveclient is 1 is the extra condition on the firm number
                // added.
                if (tnOnlyactiveclient == 1)
                {
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2651680);
                    lcSqlString = lcSqlString + Syvelia.Common.Alag.getMessageString(2651749) + loLdcommon.gcFirmnumber + "'";
                    lcSqlString += Syvelia.Common.Alag.getMessageString(11177157);
                    lcSqlString += Syvelia.Common.Alag.getMessageString(2547062);
                }
                lcSqlString += Syvelia.Common.Alag.getMessageString(17796);
                lcSqlString += Syvelia.Common.Alag.getMessageString(11177403);
                lcSqlString += Syvelia.Common.Alag.getMessageString(2652366);
                // The adapter is stored on the shared session object and replaces any earlier one.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlString, loLdcommon.gcConn);
                lnFill = loLdcommon.moDataadapter.Fill(dtData);
                if (tlGeneratefile == true)
                {
                    moStreamWriter = new StreamWriter(lcExportfile);
                    moStreamWriter.WriteLine("Client Name|Folio|Settlement Date|Scrip Code| Description              |Quantity       |Sett price|Closing Rate|Total COA(+/-)|Bov amt (+/-)|Due date(+/-)|Remarks");
                    for (int i = 0; i <= dtData.Rows.Count - 1; i++)
                    {
                        moStreamWriter.WriteLine(Convert.ToString(dtData.Rows[i]["lcscripcode"]).Trim() + "|" + string.Format("{0:0.00}", Convert.ToDouble(dtData.Rows[i]["lnunsettle"])).Trim());
                    }
                    if (moStreamWriter != null)
                        moStreamWriter.Close();
                }

                // When no file is generated, tcFinancialfile is the empty string, not null; null
                // is kept for failure.
                tcFinancialfile = lcExportfile;

                // Success is reported as "L1" followed by the row count, so 250 rows give "L1250".
                loLdcommon.gcErrormessage = "L1" + dtData.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return dtData;
            }
            catch (System.Exception ex)
            {
                int lnLinenumber = 0;
                // lnLinenumber starts at 0 and keeps that value whenever the stack trace yields no
                // number that parses.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line [0-9]+").Index > 0)
                        int.TryParse(ex.StackTrace.Substring(ex.StackTrace.IndexOf(";line", 0) + 6).Split('\r', '\n')[0].Trim(), out lnLinenumber);
                }
                // The message combines the exception text, the name of this method and the line
                // number found above.
                loLdcommon.gcErrormessage = Syvelia.Common.Alag.getMessageString(23276) + ex.Message + Environment.NewLine + Syvelia.Common.Alag.getMessageString(23323) + System.Reflection.MethodBase.GetCurrentMethod().Name + Syvelia.Common.Alag.getMessageString(218294) + lnLinenumber;
                // lcSqlString holds whatever SQL was last built or run, so the log shows the query
                // in progress when the error happened.
                loLdcommon.WriteToErrorLog("Error", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlString);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // An error during writing closes the writer here; the text file keeps whatever
                // lines were already written.
                if (moStreamWriter != null)
                    moStreamWriter.Close();
                tcFinancialfile = null;
                return null;
            }
        }
    }
    
}
