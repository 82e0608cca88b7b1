/*
 * Exports rows from an XML file into two text files for a firm: a main file whose layout depends
 * on the operation code and format flag, and a second file holding only rows whose record type is
 * OnAccount. The firm code is read from the database first, and the exchange opcode lookup must
 * succeed before either file is written. Both files use the same quoting rule for the
 * MACROPLACEHOLD column. Failures are reported through the shared loLdcommon object's
 * gcErrormessage, with a null return instead of "OK".
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Returns "OK" on success and null on any failure, with the reason left in
        /// loLdcommon.gcErrormessage. tcExportfile and tcCmExportFile receive the full paths of the
        /// two written files. tnOldformat equal to 1 selects the layout without firm and ledger
        /// codes; any other value selects the layout that starts each line with them. tcOperation
        /// "BTB", "DTDC" or anything else picks the line layout.
        /// </summary>
        public string benfileexport(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate, out string tcExportfile, string tcOperation, string tcExchangecode, Ldcommon.ldclasslibrary loAldeRia, int tnOldformat, out string tcCmExportFile)
        {
            // Out parameters start as null so every early return leaves them unset; they are
            // filled only after each file has been fully written and closed.
            tcExportfile = null;
            tcCmExportFile = null;
            DataTable dtCommon = new DataTable();
            StreamWriter lostrOut = null;
            string lcFilepath;
            DataTable loDatatable;
            string lcSql;
            string lcFirmcode;
            int lnOprecordid;
            string lcOpcondstr;
            string lcPortFilename;
            try
            {
                lcFilepath = string.Empty;
                // The connection must already be open; this branch does not close it, because
                // there is nothing open to close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Transaction Terminated.. Database Connection Missing..";
                    return null;
                }
                // On a 64-bit OS the process itself must be 64-bit; on a 32-bit OS this check
                // passes.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Transaction Terminated.. Application is not x64";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // The file named here is not applied as a transform; it is loaded below as a
                // DataTable, and each of its rows becomes one output line.
                if (File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = "XSLT File" + tcXmlfilename.Trim() + " Missing.. Transaction terminated... ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // ReadXml infers the columns from the file; every row must carry MACROPLACEHOLD,
                // RECORDTYPE, the flag columns and the three numeric columns, or the column
                // lookups below throw and the catch block reports the error.
                dtCommon.ReadXml(tcXmlfilename);
                // An empty or blank path falls back to the user's temp folder, so the caller can
                // always omit it.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }
                loDatatable = new DataTable();
                lcSql = String.Empty;
                // Only FIRMCODE from the first matching row is used later; the other selected
                // columns are fetched but not read here.
                lcSql = "select firmcode,firmname,'OID'||firmnumber as firmnumber,city,state,district,country,firmpan,expdtfirm,enfield c7 from dynamicview ";
                lcSql += "where upper(trim(doctype))='FIRMMASTER' ";
                lcSql = lcSql + "and firmnumber=:firmnumber ";
                lcSql = lcSql + "and firmyear=:firmyear ";
                // The adapter is stored on the shared loLdcommon object, so it replaces whatever
                // adapter was there before this call.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmnumber", Convert.ToString(loLdcommon.gcFirmnumber) ?? ""));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("firmyear", Convert.ToString(loLdcommon.gcFinancialyear) ?? ""));
                loLdcommon.moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Firm Details Record missing ..cannot process exchange";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lcFirmcode = Convert.ToString(loDatatable.Rows[0]["FIRMCODE"]);
                // The opcode is the exchange code, the literal BE and the financial year, wrapped
                // in single quotes with a trailing space, e.g. exchange "AB" and year "Y1" give
                // 'ABBEY1' with a space after the closing quote.
                string lcOpcode = "'" + tcExchangecode + "BE" + loLdcommon.gcFinancialyear + "' ";
                lnOprecordid = 1;
                lcOpcondstr = string.Empty;
                DataTable loDtOpcode = new DataTable();
                loDtOpcode = loAldeRia.getExchangeparameter(lnOprecordid, 1, lcOpcode, lcOpcondstr, "DESCRIPTION", "OPCODE", tcExchangecode, "", loLdcommon);
                // getExchangeparameter reports success by leaving gcErrormessage beginning with
                // "OK"; anything else aborts the export before any file is created.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                lcPortFilename = string.Empty;
                // The old format names the file after PORTFILENAME from the first opcode row, so
                // that lookup must return at least one row; the new format uses the firm code
                // instead and ignores the lookup result.
                if (tnOldformat == 1)
                {
                    if (tcOperation.Trim() == "DTDC")
                    {
                        // The date is written as an underscore plus two-digit day, two-digit month
                        // and four-digit year, so a PORTFILENAME of "P1" yields P1-BE_ followed by
                        // those eight digits and .txt in the chosen folder.
                        lcPortFilename = lcFilepath + @"\" + Convert.ToString(loDtOpcode.Rows[0]["PORTFILENAME"]).Trim() + "-BE" + tdTransactiondate.ToString("_ddMMyyyy") + ".txt";
                    }
                    else
                    {
                        lcPortFilename = lcFilepath + @"\" + Convert.ToString(loDtOpcode.Rows[0]["PORTFILENAME"]).Trim() + "-BE" + tdTransactiondate.ToString("_ddMMyyyy") + ".CSV";
                    }
                    // StreamWriter with a path creates the file or overwrites an existing one of
                    // the same name.
                    lostrOut = new StreamWriter(lcPortFilename);
                    // In the old format only DTDC gets the MACRO header; BTB and every other
                    // operation get the comma-separated column header.
                    if (tcOperation.Trim() == "DTDC")
                    {
                        lostrOut.WriteLine("MACRO,Special characters to separate fields-----\t.(issue),'(Issue Number),\"(Issue Number)");
                    }
                    else
                    {
                        lostrOut.WriteLine("EnvType,SenderCode,ReceiverCode,MsgType,TrnDtTime,SrNo,DatabaseName,LedCode,Month,BalAmount,NumberOfBenD,NumberOfBenC,TotalDebitValue,TotalCreditValue,ExpFirmName,ExpFirmAdd,ExpFirmCity,ExpFirmState,ExpFirmDist,ExpFirmCountry,PAN");
                    }
                    for (int i = 0; i <= dtCommon.Rows.Count - 1; i++)
                    {
                        if (tcOperation.Trim() == "BTB")
                        {
                            String lcString;
                            // Quoting rule: the trimmed value is padded to two characters and its
                            // first two are compared with two double quotes. "ABC" becomes
                            // "\"ABC\"", an empty value pads to two spaces and becomes a pair of
                            // quotes, and a value already starting with two quotes is written as
                            // is.
                            lcString = (Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim().PadRight(2, ' ').Substring(0, 2) != "\"\"" ?
                            "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim() + "\"" : Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim());
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["BIAREFERENCE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            // The trailing comma here plus the next line without a leading comma
                            // gives the same text as DTDC; in the old format BTB differs from DTDC
                            // only by lacking the final semicolon.
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim() + ",";
                            lcString += (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            lostrOut.WriteLine(lcString);
                        }
                        else if (tcOperation.Trim() == "DTDC")
                        {
                            String lcString;
                            lcString = (Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim().PadRight(2, ' ').Substring(0, 2) != "\"\"" ?
                            "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim() + "\"" : Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim());
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["BIAREFERENCE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            // DTDC lines end with a semicolon, e.g. "ABC",R1,...,0;.
                            lcString += ";";
                            lostrOut.WriteLine(lcString);
                        }
                        else
                        {
                            String lcString;
                            // In this fallback MACROPLACEHOLD is always wrapped in double quotes,
                            // so the quoting is different from the BTB and DTDC lines.
                            lcString = "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim();
                            lcString += "\"," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["BIAREFERENCE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            lostrOut.WriteLine(lcString);
                        }
                    }
                }
                else
                {
                    if (tcOperation.Trim() == "DTDC")
                    {
                        lcPortFilename = lcFilepath + @"\" + lcFirmcode.Trim() + "-BE" + tdTransactiondate.ToString("_ddMMyyyy") + ".txt";
                    }
                    else
                    {
                        lcPortFilename = lcFilepath + @"\" + lcFirmcode.Trim() + "-BE" + tdTransactiondate.ToString("_ddMMyyyy") + ".CSV";
                    }
                    lostrOut = new StreamWriter(lcPortFilename);
                    // In the new format both BTB and DTDC get the MACRO header; only the fallback
                    // operation keeps the column header.
                    if (tcOperation.Trim() == "DTDC" || tcOperation.Trim() == "BTB")
                    {
                        lostrOut.WriteLine("MACRO,Special characters to separate fields-----\t.(issue),'(Issue Number),\"(Issue Number)");
                    }
                    else
                    {
                        lostrOut.WriteLine("EnvType,SenderCode,ReceiverCode,MsgType,TrnDtTime,SrNo,DatabaseName,LedCode,Month,BalAmount,NumberOfBenD,NumberOfBenC,TotalDebitValue,TotalCreditValue,ExpFirmName,ExpFirmAdd,ExpFirmCity,ExpFirmState,ExpFirmDist,ExpFirmCountry,PAN");
                    }
                    for (int i = 0; i <= dtCommon.Rows.Count - 1; i++)
                    {
                        if (tcOperation.Trim() == "BTB")
                        {

                            String lcString;
                            // In the new format each line starts with the firm code and the row's
                            // LEDCODE before the quoted MACROPLACEHOLD.
                            lcString = lcFirmcode.Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["LEDCODE"]).Trim();
                            lcString += "," + (Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim().PadRight(2, ' ').Substring(0, 2) != "\"\"" ?
                            "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim() + "\"" : Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim());
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            // New-format BTB and DTDC lines leave out BIAREFERENCE, so they have
                            // one column fewer than the old format; the two branches produce
                            // identical text.
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim() + ",";
                            lcString += (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            lcString += ";";
                            lostrOut.WriteLine(lcString);

                        }
                        else if (tcOperation.Trim() == "DTDC")
                        {
                            String lcString;
                            lcString = lcFirmcode.Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["LEDCODE"]).Trim();
                            lcString += "," + (Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim().PadRight(2, ' ').Substring(0, 2) != "\"\"" ?
                            "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim() + "\"" : Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim());
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            lcString += ";";
                            lostrOut.WriteLine(lcString);

                        }
                        else
                        {

                            String lcString;
                            // The opening quote covers the firm code and ledger code together, so
                            // they form one quoted field, e.g. "F01,L1","ABC",R1,...; BIAREFERENCE
                            // is kept and there is no trailing semicolon.
                            lcString = "\"" + lcFirmcode.Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["LEDCODE"]).Trim();
                            lcString += "\",\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim();
                            lcString += "\"," + Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["BIAREFERENCE"]).Trim();
                            lcString += "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim();
                            lcString += "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim();
                            lostrOut.WriteLine(lcString);
                        }
                    }
                }
                // The main file is closed before the variable is reused for the second writer;
                // without this the first file would stay open and could lose buffered text.
                if (lostrOut != null)
                {
                    lostrOut.Close();

                }
                // The main export path is published only after its writer is closed; if the second
                // file then fails, the method still returns null even though this out value is
                // set.
                tcExportfile = lcPortFilename;
                // The second file is always named from the firm code, with underscores and a
                // _CM.txt suffix, whatever the format flag is.
                lcPortFilename = lcFilepath + @"\" + lcFirmcode.Trim() + "_BE" + tdTransactiondate.ToString("_ddMMyyyy") + "_CM.txt";
                lostrOut = new StreamWriter(lcPortFilename);
                lostrOut.WriteLine("CMM,C10");
                for (int i = 0; i <= dtCommon.Rows.Count - 1; i++)
                {
                    // The match is exact and case-sensitive after trimming, so "onaccount" or "On
                    // Account" rows are left out of the second file.
                    if (Convert.ToString(dtCommon.Rows[i]["RECORDTYPE"]).Trim() == "OnAccount")
                    {
                        // The record type column is replaced by the fixed text M,LP, BIAREFERENCE
                        // is omitted, and the line ends with a semicolon, e.g. "ABC",M,LP,Y,N,...
                        // followed by ;.
                        lostrOut.WriteLine((Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim().PadRight(2, ' ').Substring(0, 2) != "\"\"" ?
                        "\"" + Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim() + "\"" : Convert.ToString(dtCommon.Rows[i]["MACROPLACEHOLD"]).Trim())
                + ",M,LP," + Convert.ToString(dtCommon.Rows[i]["AUTOBEINTEREST"]).Trim()
                + "," + Convert.ToString(dtCommon.Rows[i]["SWITCHONADVNCENTRY"]).Trim() + "," + Convert.ToString(dtCommon.Rows[i]["INITIALPROFILEOFDATA"]).Trim()
                + "," + Convert.ToString(dtCommon.Rows[i]["SERVERDATEBIA"]).Trim() + "," + Convert.ToString(dtCommon.Rows[i]["INGNOREDATAIFDIFFYEAR"]).Trim()
                + "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFSERVERPORT"])).ToString().Trim() + "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENINTEREST"])).ToString().Trim()
                + "," + (Convert.ToDouble(dtCommon.Rows[i]["MYDEFAULTBENTAX"])).ToString().Trim() + ";");
                    }
                }
                if (lostrOut != null)
                {
                    lostrOut.Close();

                }
                tcCmExportFile = lcPortFilename;
                return "OK";
            }
            catch (Exception Ex)
            {
                // Stays 0 when the stack trace carries no ":line" suffix, for example when no
                // debug symbols are available.
                int lnLinenumber;
                lnLinenumber = 0;
                if (Regex.IsMatch(Ex.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(Ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        // The line number is the digits after ":line " on the last stack frame.
                        // The $ anchor only matches at the very end of the trace. LastIndexOf
                        // finds the last ":line", so only the digits of that frame are read.
                        lnLinenumber = Convert.ToInt32((Ex.StackTrace.Substring(Ex.StackTrace.LastIndexOf(":line", System.StringComparison.Ordinal) + 6)));
                    }
                }
                // The message names this method through reflection and the parsed line number, and
                // it replaces any earlier gcErrormessage value.
                loLdcommon.gcErrormessage = @"Issue: Errors occurred while action " + Ex.Message
                    + Environment.NewLine + "Procedure :" + System.Reflection.MethodBase.GetCurrentMethod().Name
                        + @" Line no: " + lnLinenumber;
                // The log entry records the same message together with the full stack trace, firm
                // number and user id held on loLdcommon.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // The shared connection is closed on failure, so the caller must reopen it before
                // another database call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
