/*
 * Loads client margin and pledge rows from an XML file into a DataTable and writes two
 * fixed-layout text files from them: a margin detail file and a pledge file with a header, detail
 * records, a total record and a trailer. Before any work it checks that the shared connection is
 * open, that a 64-bit OS is running a 64-bit process, that the input file exists, and that the
 * output folder exists or can be created. A prefix is read from prefixfinancialyearexchange for
 * the margin lines. A control number comes from the clientpledgeimportcontrol slip book, whose
 * lastused counter is advanced in the database before the pledge file is written. Status travels
 * through loLdcommon.gcErrormessage, and every exit after the first check closes gcConn, so
 * callers must reopen it before calling again.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Data.Common;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Globalization;
using System.Xml;

namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// tcFilepath chooses the output folder, blank meaning the temp folder; tcFilename is the
        /// XML input; tcOperation must have at least one character because its first character is
        /// taken. The two out parameters get each file's path once that file is written; the method
        /// returns the loaded XML table, or null on failure with the reason in gcErrormessage.
        /// </summary>
        public DataTable SebiClientPledgeexport(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath,string tcFilename,string tcExchangecode,string tcOperation,out string tcExportfile,out string tcPledgeexportfile, Ldcommon.ldclasslibrary loAldeRia)
        {
            string lcsqlstring = string.Empty;
            StreamWriter loStreamWriter = null;

            OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction myTrans = null;
            DataTable ldtbl_sebiclientmargintransactiondetail;
            DataTable tblprefixfinancialyearexchange;
            int li_exportseqno;
            string lcfilepath;
            string lcfilepath1;
            string lcexportfile;
            string lcprefix;

            int li_tempexportseqno;
            double procceedsamount;
            int tempcount;
            string tcamount;
            DateTime ExecutionDate;

            // Out parameters must be assigned before any return, so both start null and are set
            // only after their file is closed.
            tcExportfile = null;
            tcPledgeexportfile = null;
                try
                {
                    if (loLdcommon.gcConn.State != ConnectionState.Open)
                    {
                        // This message is appended to any earlier text, while the later failure
                        // paths overwrite gcErrormessage.
                        loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "Database Connction Is Closed. Connect To Database";
                        return null;
                    }
                    // Only a 32-bit process on a 64-bit OS is rejected; a 32-bit OS passes this
                    // check.
                    if (Environment.Is64BitOperatingSystem == true)
                    {
                        if (Environment.Is64BitProcess == false)
                        {
                            loLdcommon.gcErrormessage = "Please Use 64 Bit Initconnect Application. Token Dll Are Available For 64 Bit Initconnect";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                    }

                    if (File.Exists(tcFilename) == false)
                    {
                        loLdcommon.gcErrormessage = "Sebi Client Transaction Details Data File :" + tcFilename.Trim() + " Does Not Exists";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    // A null tcFilepath throws on Trim and ends in the outer catch with a null
                    // return.
                    if (tcFilepath.Trim() == "")
                    {
                        lcfilepath = Path.GetTempPath();
                    }
                    else
                    {
                        lcfilepath = tcFilepath.Trim();
                    }
                    if (Directory.Exists(lcfilepath) == false)
                    {
                        try
                        {
                            DirectoryInfo di = Directory.CreateDirectory(lcfilepath);
                        }
                        catch (Exception tException)
                        {
                            lcfilepath1 = string.Empty;
                            if (Regex.IsMatch(tException.StackTrace, @":line [0-9]+"))
                            {
                                if (Regex.Match(tException.StackTrace, @":line [0-9]+").Index > 0)
                                {
                                    // The offset of six skips ":line " so the text starts at the
                                    // line number of the failing frame.
                                    lcfilepath1 = (Convert.ToString(tException.StackTrace.Substring(tException.StackTrace.IndexOf(":line", 0) + 6)));
                                }
                            }
                            loLdcommon.gcErrormessage = "Error Occured While Creating The Folder :" + lcfilepath + " Does Not Exists";
                            // lcsqlstring is still empty here because no query has been built yet.
                            loLdcommon.WriteToErrorLog("SebiClientMargin", tException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "E", lcsqlstring);
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                    }

                    ldtbl_sebiclientmargintransactiondetail = new DataTable();
                    XmlReaderSettings loXmlReaderSettings = new XmlReaderSettings();
                    // Ignoring DTDs and clearing the resolver stops the reader from fetching
                    // external entities while the XML loads.
                    loXmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
                    loXmlReaderSettings.XmlResolver = null;
                    XmlReadMode returnXmlReadMode;
                    using (XmlReader loXmlReader = XmlReader.Create(tcFilename, loXmlReaderSettings))
                    {
                        // ReadXml builds the columns from the XML itself, so clientcode, isincode,
                        // marginpledge, pledgeamount, dpid and the other names used below must
                        // appear there or the row lookups throw.
                        returnXmlReadMode = ldtbl_sebiclientmargintransactiondetail.ReadXml(loXmlReader);
                    }
                    tblprefixfinancialyearexchange = new DataTable();
                    lcsqlstring = string.Empty;
                    lcsqlstring = "select ";
                    lcsqlstring = lcsqlstring + "prefix,";
                    lcsqlstring = lcsqlstring + "bse_exchange_code,";
                    lcsqlstring = lcsqlstring + "nse_exchange_code,";
                    lcsqlstring = lcsqlstring + "bse_fnoexchange_code,";
                    lcsqlstring = lcsqlstring + "nse_fnoexchange_code ";
                    lcsqlstring = lcsqlstring + " from prefixfinancialyearexchange ";
                    lcsqlstring = lcsqlstring + " where financialyear =:financialyear ";
                    lcsqlstring = lcsqlstring + " and firmnumber =:firmnumber ";
                    lcsqlstring = lcsqlstring + " and (bse_exchange_code =:exchangecode";
                    lcsqlstring = lcsqlstring + " or nse_exchange_code =:exchangecode)";
                    lcsqlstring = lcsqlstring + " and serieswise <> 'Y'";
                    lcsqlstring = lcsqlstring + " and startdate is null";

                    OracleCommand loSelectcommand = new OracleCommand(lcsqlstring, loLdcommon.gcConn);
                    // BindByName lets the single exchangecode parameter fill both :exchangecode
                    // placeholders; positional binding would need four parameters in order.
                    loSelectcommand.BindByName = true;
                    loSelectcommand.Parameters.Add("financialyear", loLdcommon.gcFinancialyear);
                    loSelectcommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    loSelectcommand.Parameters.Add("exchangecode", tcExchangecode);
                    loLdcommon.moDataadapter = new OracleDataAdapter(loSelectcommand);
                    int retValue = loLdcommon.moDataadapter.Fill(tblprefixfinancialyearexchange);
                    lcprefix = string.Empty;
                    
                    // With no matching row the prefix stays empty, and PadLeft later turns it into
                    // "00000".
                    if (tblprefixfinancialyearexchange.Rows.Count != 0)
                    {
                        lcprefix = Convert.ToString(tblprefixfinancialyearexchange.Rows[0]["prefix"]).Trim();
                    }
               
                    li_exportseqno = 1;
                    lcexportfile = string.Empty;

                    // Both branches build the same name, with the sequence fixed at 01, so a rerun
                    // for the same date replaces the earlier file after the delete below.
                    if (tcOperation.Substring(0, 1) == "I")
                    {
                        lcexportfile = lcfilepath + "/SebiClientMarginDetails" + tdTransactiondate.ToString("ddMMyy") + "_" + li_exportseqno.ToString().PadLeft(2, '0') + ".txt";
                    }
                    else
                    {
                        lcexportfile = lcfilepath + "/SebiClientMarginDetails" + tdTransactiondate.ToString("ddMMyy") + "_" + li_exportseqno.ToString().PadLeft(2, '0') + ".txt";
                    }
                   
                    if (File.Exists(lcexportfile))
                    {
                        File.Delete(lcexportfile);
                    }

                    
                    int clientmargintransactionnodetailsrowcount = ldtbl_sebiclientmargintransactiondetail.Rows.Count;
                    long Totalcount = 0;
                    loStreamWriter = new StreamWriter(lcexportfile);
                                
                    for (int retrycount = 0; retrycount <=  ldtbl_sebiclientmargintransactiondetail.Rows.Count-1;retrycount++)
                    {
                        // Any non-zero marginpledge is written, negative values included; a
                        // non-numeric value throws and ends in the catch.
                        if (Convert.ToDouble(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["marginpledge"]) != 0)
                        {
                            // Each line is the prefix zero-padded to five, for example "12"
                            // becoming "00012", then client code, four spaces, ISIN, two spaces,
                            // the marginpledge text, three spaces and the credit/debit flag, with
                            // no fixed widths on the data fields.
                            loStreamWriter.WriteLine(lcprefix.Trim().PadLeft(5, '0') + "" + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["clientcode"]).Trim() + "    " + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["isincode"]).Trim() + "  " + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["marginpledge"]).Trim() + "   " + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["creditdebitflag"]).Trim() + "");
                            Totalcount = Totalcount + 1;
                        }
                    }

                    

                    tcExportfile = lcexportfile;
                    if (loStreamWriter != null)
                    {
                        loStreamWriter.Close();
                    }
                    // Statistics record the input row count, the lines written and the file's size
                    // and write time; the file must be closed first so its length is final.
                    string tcremarks = loLdcommon.setUserImportFilesstat(System.DateTime.Now, "SebiClientMargin", lcexportfile, "", "", 0, clientmargintransactionnodetailsrowcount, Totalcount, new FileInfo(lcexportfile).Length, System.IO.File.GetLastWriteTime(lcexportfile));
                    loLdcommon.gcErrormessage = "Ok";


                    int li_importcontrolno = 1;
                    DataTable tblclientpledgeimportcontrol = loAldeRia.getslipbook(1, 1, "", "clientpledgeimportcontrol", "", loLdcommon);
                    // Substring(0, 2) needs a message of at least two characters. This check
                    // relies on getslipbook setting gcErrormessage to "OK" on success.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    if (tblclientpledgeimportcontrol.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Client Pledge Import Control No Is Not Updated.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    // The control number is currentnumber plus the old lastused, for example 1000
                    // + 5 = 1005, and lastused is then raised to 6 for the database update.
                    li_importcontrolno = System.Convert.ToInt32(tblclientpledgeimportcontrol.Rows[0]["currentnumber"]) + System.Convert.ToInt32(tblclientpledgeimportcontrol.Rows[0]["Lastused"]);
                    li_tempexportseqno = Convert.ToInt32(tblclientpledgeimportcontrol.Rows[0]["Lastused"]);
                 
                    tblclientpledgeimportcontrol.Rows[0]["Lastused"] = (Convert.ToInt32(tblclientpledgeimportcontrol.Rows[0]["Lastused"])) + 1;
                   
                    cmd = loLdcommon.gcConn.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    myTrans = null;
                    // The transaction covers only this one update and is committed before the
                    // pledge file is written, so the counter stays advanced even if the file step
                    // later fails.
                    myTrans = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = myTrans;

                    cmd.CommandText = "Update slipname set lastused =:Lastused ";
                    cmd.CommandText = cmd.CommandText + " where firmnumber =:firmnumber and slipname =:slipname ";
                    cmd.CommandText = cmd.CommandText + " and slipbook =:slipbook and sliptype =:sliptype and branchcode =:branchcode ";
                    OracleParameter par0 = cmd.Parameters.Add("Lastused", Convert.ToInt32(tblclientpledgeimportcontrol.Rows[0]["Lastused"]));
                    OracleParameter par1 = cmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                    OracleParameter par2 = cmd.Parameters.Add("slipname", tblclientpledgeimportcontrol.Rows[0]["slipname"]);
                    OracleParameter par3 = cmd.Parameters.Add("slipbook", tblclientpledgeimportcontrol.Rows[0]["slipbook"]);
                    OracleParameter par4 = cmd.Parameters.Add("sliptype", tblclientpledgeimportcontrol.Rows[0]["sliptype"]);
                    OracleParameter par5 = cmd.Parameters.Add("branchcode", tblclientpledgeimportcontrol.Rows[0]["branchcode"]);
                    int retvalue = cmd.ExecuteNonQuery();
                    myTrans.Commit();

                    li_exportseqno = 1;
                    lcexportfile = string.Empty;
                    // The pledge file follows the same naming and replacement rule as the margin
                    // file, with sequence 01.
                    lcexportfile = lcfilepath + "/SebiClientPledgeimpt" + tdTransactiondate.ToString("ddMMyy") + "_" + li_exportseqno.ToString().PadLeft(2, '0') + ".txt";
                   
                    if (File.Exists(lcexportfile))
                    {
                        File.Delete(lcexportfile);
                    }

                    clientmargintransactionnodetailsrowcount = ldtbl_sebiclientmargintransactiondetail.Rows.Count;
                    Totalcount = 0;
                    loStreamWriter = new StreamWriter(lcexportfile);
                    loStreamWriter.WriteLine("00HDRETHTOCU9999999999999999999999999999999999999999999999999999999999999999999999999999999999");
                    // Batch header: control number padded to seven digits, record type 10, dpid
                    // and rmsid taken from the first row, the count of all input rows padded to
                    // five, transaction date, current time and two spaces. An XML file with no
                    // rows throws here on Rows[0] and returns null.
                    loStreamWriter.WriteLine(li_importcontrolno.ToString().Trim().PadLeft(7, '0') + "10RTA_HOST_TO_CDSL" + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[0]["dpid"]).Trim() + "" + Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[0]["rmsid"]).Trim() + "" + clientmargintransactionnodetailsrowcount.ToString().Trim().PadLeft(5, '0') + "" + tdTransactiondate.ToString("ddMMyy") + "" + System.DateTime.Now.ToString("HH:mm:ss") + "" + "".PadLeft(2, ' '));
                    
                   
                    tempcount = 1;
                    procceedsamount = 0;
                    for (int retrycount = 0; retrycount <= ldtbl_sebiclientmargintransactiondetail.Rows.Count - 1; retrycount++)
                    {
                        // Only rows with a positive pledgeamount become detail records; zero and
                        // negative amounts are skipped.
                        if(Convert.ToDouble(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["pledgeamount"])>0)
                        {
                            // The amount is scaled by 1000 and zero-padded to 15, for example 12.5
                            // giving 12500 and "000000000012500".
                            tcamount = (Math.Abs(Convert.ToDouble(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["pledgeamount"])) * 1000).ToString();
                            procceedsamount = procceedsamount + Math.Abs(Convert.ToDouble(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["pledgeamount"]));
                            tcamount = tcamount.Trim();
                            tcamount = tcamount.PadLeft(15, '0');
                            // applicationdate must be exactly six digits in ddMMyy form, otherwise
                            // ParseExact throws a FormatException and the method returns null.
                            ExecutionDate = System.DateTime.ParseExact(Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["applicationdate"]),  "ddMMyy", new CultureInfo("en-US"));
                            // Detail record: control number, type 11 with a five-digit serial from
                            // tempcount, client code right-padded to 12 without truncation, the
                            // 15-digit amount, transaction date, a space, execution date, dptype,
                            // dpid, 28 spaces, dpsrefno padded to 20, "C" and eight spaces.
                            loStreamWriter.WriteLine(li_importcontrolno.ToString().Trim().PadLeft(7, '0') + "11RTA" + tempcount.ToString().Trim().PadLeft(5, '0') + "10" + "".PadLeft(2, ' ') + System.Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["clientcode"]).Trim().PadRight(12, ' ') + "" + tcamount + "" + tdTransactiondate.ToString("ddMMyy") + "".PadLeft(1, ' ') + ExecutionDate.ToString("ddMMyy") + System.Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["dptype"]).Trim() + "" + System.Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["dpid"]).Trim() + "" + "".PadRight(8, ' ') + "" + "".PadRight(20, ' ') + "" + System.Convert.ToString(ldtbl_sebiclientmargintransactiondetail.Rows[retrycount]["dpsrefno"]).Trim().PadRight(20, ' ') + "" + "C" + "" + "".PadRight(8, ' '));
                            tempcount = tempcount + 1;
                        }
                    }

                    // tempcount starts at 1 and rises per detail record, so when no row qualifies
                    // the file ends after its two header lines with no total or trailer.
                    if (tempcount != 1)
                    {
                        // The total uses the same scaling, for example rows of 12.5 and 7.25
                        // summing to 19.75, which gives "000000000019750".
                        string tcproceedsamount = (procceedsamount * 1000).ToString();
                        tcproceedsamount = tcproceedsamount.Trim();
                        tcproceedsamount = tcproceedsamount.PadLeft(15, '0');
                        // Total record: type 13, six spaces, 45 zeros, the total, 60 zeros, then
                        // the total again.
                        loStreamWriter.WriteLine(li_importcontrolno.ToString().Trim().PadLeft(7, '0') + "13" + "".PadRight(6, ' ') + "".PadRight(45, '0') + tcproceedsamount + "".PadRight(60, '0') + tcproceedsamount);
                        loStreamWriter.WriteLine("99TRLETHTOCU9999999999999999999999999999999999999999999999999999999999999999999999999999999999");
                    }
                    tcPledgeexportfile = lcexportfile;
                    if (loStreamWriter != null)
                    {
                        loStreamWriter.Close();
                    }

                     loLdcommon.setUserImportFilesstat(System.DateTime.Now, "SebiClientPledge", lcexportfile, "", "", 0, clientmargintransactionnodetailsrowcount, Totalcount, new FileInfo(lcexportfile).Length, System.IO.File.GetLastWriteTime(lcexportfile));
                     loLdcommon.gcErrormessage = "Ok";
                    // The connection is closed on success as well, matching the failure paths.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }              
                    // The caller receives the rows as read from XML, including rows that produced
                    // no output line.
                    return (ldtbl_sebiclientmargintransactiondetail);
                }
                catch (Exception tException)
                {
                    // The line number stays 0 when the stack trace has no ":line" text, as happens
                    // without debug symbols.
                    int tnLineno =0;
                    if (Regex.IsMatch(tException.StackTrace, @":line [0-9]+"))
                    {
                        if (Regex.Match(tException.StackTrace, @":line [0-9]+").Index > 0)
                        {
                            // Substring(6) drops ":line " from the match, leaving only the digits
                            // to convert.
                            tnLineno = (Convert.ToInt32(Regex.Match(tException.StackTrace, @":line [0-9]+").Value.Substring(6)));
                        }
                    }
                    // This message starts with "ERROR:" rather than "Ok", which is how a caller
                    // tells failure apart from success.
                    loLdcommon.gcErrormessage = "ERROR: " + tException.Message + Environment.NewLine + "METHOD: " + (MethodBase.GetCurrentMethod()).Name + "LINE :" + tnLineno;
                    // Closing the writer releases the file handle, but a partly written file stays
                    // on disk, and tcExportfile may already name the finished margin file even
                    // though null is returned.
                    if (loStreamWriter != null)
                    {
                        loStreamWriter.Close();
                    }
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    // The user id and login IP are joined into one argument, and lcsqlstring holds
                    // the prefix query once that query has been built.
                    loLdcommon.WriteToErrorLog("SebiClientPledge", tException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcsqlstring);
                    return null;
                }
        }
    }
}
