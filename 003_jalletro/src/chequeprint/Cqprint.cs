/*
 * Turns a list of payment rows read from an XML file into a text file in one of several layouts,
 * picked by the trimmed export-criteria string, and records the export. The method checks that the
 * shared Oracle connection is open and that the process is 64-bit, then resolves the output folder
 * and loads the rows. It fills a one-column table from Chqmast, appends the output path to it,
 * writes the layout's header, detail and footer lines through a single StreamWriter, and logs the
 * row counts and file size through setUserImportFilesstat. The connection, the error text and the
 * data adapter all live on the passed loLdcommon object. After the first check, every exit closes
 * that connection, and every failure returns null with the reason left in gcErrormessage.
 */
using System;
using System.Reflection;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
namespace chequeprint
{
    public partial class Cqprint
    {
        /// <summary>
        /// Returns a success message, or null on any failure, in which case
        /// loLdcommon.gcErrormessage holds the reason. tblFileexport carries the output path back
        /// to the caller. loLdcommon.gcConn must already be open on entry and is closed on every
        /// path past the first check, so a caller has to reopen it before the next database call.
        /// tcChqXmlfile must be readable by DataTable.ReadXml, and its rows must hold every column
        /// that the chosen layout reads by name.
        /// </summary>
        public string Chequeexport(string tcChqXmlfile, Ldcommon.ldclasslibrary loLdcommon, string tcExportcriteria, string tcFilepath, string tcBankcode, int tnPrintbankdetails, string tcRtgsExportFormat, int tnUseTerminalcode, out DataTable tblFileexport, int tnDomainexport = 0)
        {
            // The out parameter is set to null first so that every early return leaves it defined.
            // It only receives a table on the success path near the end.
            tblFileexport = null;
            // This is the one failure exit that leaves the connection untouched, since there is
            // nothing open to close.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection String was not opened properly";
                return (null);
            }
            // A 32-bit process on a 64-bit OS is refused before any work is done. On a 32-bit OS
            // the check passes through.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please run the Application in 64 bit Mode";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return (null);
                }
            }
            // These are declared outside the try so the catch block can log the last SQL text and
            // close the writer. If failure comes before the first query, lcSql is still empty in
            // the log.
            var lcSql = string.Empty;
            StreamWriter loStreamwriter = null;
            OracleCommand loOraclecommand = loLdcommon.gcConn.CreateCommand();
            string lcExporttofile;
            DataTable cdt_FirmCheque, tblExport;
            string lcFileSourcepath;
            try
            {

                // A blank or whitespace-only path falls back to the user's temp folder. A null
                // tcFilepath throws here and ends in the catch, returning null.
                if (tcFilepath.Trim() == "")
                {
                    lcExporttofile = Path.GetTempPath();
                }
                else
                {
                    lcExporttofile = tcFilepath.Trim();
                }
                // Only the base folder is created here. The bank, criteria and date subfolders
                // built into the file path below must already exist, or the StreamWriter
                // constructor throws and the export ends in the catch with null.
                if (Directory.Exists(lcExporttofile) == false)
                {
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(lcExporttofile);
                    }
                    catch (Exception ex)
                    {
                        // The digits scan on the stack trace feeds only lcLineNumber. The message
                        // and log call below use the folder name and the raw stack trace.
                        string lcStackTrace = string.Empty;
                        string lcLineNumber = string.Empty;
                        if (Regex.IsMatch(ex.StackTrace, @"\d+"))
                        {
                            if (Regex.Match(ex.StackTrace, @"\d+").Index > 0)
                            {
                                lcLineNumber = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("ine:") + 4));
                            }
                        }
                        // This branch logs under "CreateChequeExportFile" with no firm or user,
                        // and it closes the connection before returning null.
                        loLdcommon.gcErrormessage = "Source Path :  " + lcExporttofile + " Not Found ! ";
                        loLdcommon.WriteToErrorLog("CreateChequeExportFile", ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcSql);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return (null);
                    }
                }

                cdt_FirmCheque = new DataTable();
                // Column names and types come from the XML file itself. Every column the chosen
                // case reads, such as chqno, amount, payee or chqdt, must exist, or the indexer
                // throws when the first row is reached.
                cdt_FirmCheque.ReadXml(tcChqXmlfile);
                // An empty file produces no output file at all; it only sets the message, closes
                // the connection and returns null.
                if (cdt_FirmCheque.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "There is no eligible Cheque for Export to File ..!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return (null);
                }
                tblExport = new DataTable();
                // The alias gives tblExport a single column named Bankcode. Any rows the query
                // returns stay in the table ahead of the path row added below, so the path is
                // always the last row.
                lcSql = "Select Cname Bankcode From Chqmast";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblExport);

                // The extension depends only on the criteria string: "NCBS" gives .txt, "BOB"
                // gives .TXT, and everything else gives .ocf. "NCBS" has no case in the switch, so
                // it falls to default, and its file is created empty.
                string lcCheqFilename = Path.GetRandomFileName() + (tcExportcriteria.Trim() == "NCBS" ? ".txt" : tcExportcriteria.Trim() == "BOB" ? ".TXT" : ".ocf");
                // The path is base folder, then bank code, then criteria, then a folder named with
                // the yyyyMMMdd pattern (year, culture-dependent abbreviated month name, day),
                // then the random file name. A new random name is drawn on each call, so repeated
                // exports never overwrite each other.
                lcFileSourcepath = lcExporttofile + "\\" + tcBankcode.Trim() + "\\" + tcExportcriteria.Trim() + "\\" + Convert.ToString(DateTime.Now.ToString("yyyyMMMdd")) + "\\" + lcCheqFilename;
                int lnRecCount, lnExportCount;
                lnRecCount = 0;
                lnExportCount = 0;
                // The full output path is stored in the Bankcode column. This row is how the
                // caller learns where the file went.
                DataRow drow = tblExport.NewRow();
                drow["Bankcode"] = lcFileSourcepath;
                tblExport.Rows.Add(drow);
                // Opening the writer creates the file at once, so a failure in any layout below
                // still leaves a partial file on disk.
                loStreamwriter = new StreamWriter(lcFileSourcepath);
                // lnExportCount is the number of input rows, while lnRecCount counts loop passes
                // that reach their increment. Both go to the export log. In the default case
                // nothing is written and lnRecCount stays 0.
                lnExportCount = cdt_FirmCheque.Rows.Count;
                // Matching is exact and case-sensitive on the trimmed criteria, so "citibank" does
                // not reach the "CitiBank" case.
                switch (tcExportcriteria.Trim())
                {
                    case "YBS":
                        // Each row becomes one comma line. The pad-to-40, cut-to-40, trim sequence
                        // limits the payee to 40 characters: a 45-character payee keeps its first
                        // 40, and "ABC" stays "ABC".
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + ",2" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",1" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).PadRight(40).Substring(0, 40).Trim());
                            lnRecCount++;
                        }
                        break;
                    case "ICICI":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // This layout writes two lines per row, an "I" line followed by an "A"
                            // line. The record count still rises once per row. tnUseTerminalcode
                            // equal to 1 selects the first fixed code block for the seventh field;
                            // any other value selects the second.
                            if (tnUseTerminalcode == 1)
                            {
                                loStreamwriter.WriteLine("I" + ",N" + ",Y" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["period"]).Trim() + ",0," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + "003895" + "000157" + "010" + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqdt"]));
                            }
                            else
                            {
                                loStreamwriter.WriteLine("I" + ",N" + ",Y" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["period"]).Trim() + ",0," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + "007157"+"020" + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqdt"]));
                            }
                            loStreamwriter.WriteLine("A" + ",0" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",1" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).PadRight(40).Substring(0, 40).Trim());
                            lnRecCount++;
                        }
                        break;
                    case "BOB":
                        // The header is written once before the rows. Fields are separated by
                        // tildes rather than commas.
                        loStreamwriter.WriteLine("No~Firm A/C~Host A/C~Reference~Ref. Internal Ac~Beneficiary~ICICI IFSC Code~Client Code~Amount~Inst. Type~Inst. No.~Inst. Date~Currency~Corporate Remarks~Client Narrative~Bank Remarks~Instrument flag~Print Deatils~Beneficiary 1~Beneficiary 2~Beneficiary 3~Pr/NP in Cheque Name~Beneficiary Address 1~Beneficiary Address 2~Beneficiary Address 3~Beneficiary Address 4~Beneficiary City Name/Pincode~ECE Location code~Notification Flag~Printing Location~Payable Location~Delivery Mode~Electronic Instruction No~Custom Reference");
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            var lcPaytype = "";
                            var lcBankcharge = "";
                            // Pay types are mapped as DD to B2, PO to B1, RTGS to R and NEFT to N.
                            // Any other value is copied as is, without trimming.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD")
                            {
                                lcPaytype = "B2";
                                lcBankcharge = "LA=Z;MC=10;";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "PO")
                            {
                                lcPaytype = "B1";
                                lcBankcharge = "";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                            {
                                lcPaytype = "R";
                                lcBankcharge = "";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT")
                            {
                                lcPaytype = "N";
                                lcBankcharge = "";
                            }
                            else
                            {
                                lcPaytype = Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]);
                                lcBankcharge = "";
                            }
                            // The charge is cleared again whatever the pay type, so the charge
                            // field in the line below is empty on every row.
                            lcBankcharge = "";
                            // The first field is a one-based serial number, i + 1, so the third
                            // row is numbered 3. The second field is the firm number from
                            // loLdcommon, not a column of the row.
                            loStreamwriter.WriteLine((i + 1).ToString() + "~" + loLdcommon.gcFirmnumber.Trim() + "~" + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() + "~" + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]) + "~" + "~" + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + "~" + "~" + "~"
                                                    + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim()
                                                    + "~" + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "~" + lcPaytype + "~~"
                                                    + Convert.ToString(cdt_FirmCheque.Rows[i]["chqdt"]) + "~INR" + "~"
                                                    + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + "~~~" + lcBankcharge
                                                    + "~~~~~~~~~~~~~~~45~"+ Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]) + "~~N~~~~~~");
                            lnRecCount++;
                        }
                        break;
                    case "HDFCNB":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            string lcPaytype = string.Empty;
                            // Only RTGS and NEFT are shortened, to R and N. Other pay types pass
                            // through untrimmed.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS") { lcPaytype = "R"; }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT") { lcPaytype = "N"; }
                            else { lcPaytype = Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]); }
                            // chqdt must convert to a DateTime. A DBNull or unparseable value
                            // throws, and the whole export ends in the catch.
                            DateTime ltChqdate = Convert.ToDateTime(cdt_FirmCheque.Rows[i]["chqdt"]);
                            loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + lcPaytype + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]).Trim() + "," + ltChqdate.ToString("yyyy-MM-dd") + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["period"]).Trim());
                            lnRecCount++;
                        }
                        break;
                    case "CitiBank":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // The date is written as dd-MMM-yyyy, so the month appears as an
                            // abbreviated name from the current culture.
                            DateTime ltChqdate = Convert.ToDateTime(cdt_FirmCheque.Rows[i]["chqdt"]);
                            // A blank payee falls back to empsname, and tnUseTerminalcode equal to
                            // 1 swaps bankacno for terminalcode. The salary remark and empbank (or
                            // acno when empbank is empty) are emitted only when tnPrintbankdetails
                            // is 1. When payee equals "ICICI", bank name, branch and address1 are
                            // cut to 35 characters and address2 to 30, and address3 is left out.
                            // Those cuts need values at least that long, or Substring throws. An
                            // empty empemail is replaced by a fixed address.
                            loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + ltChqdate.ToString("dd-MMM-yyyy") + "," + (string.IsNullOrEmpty(Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim()) ? Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() : Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim()) + "," + (tnUseTerminalcode == 1 ? Convert.ToString(cdt_FirmCheque.Rows[i]["terminalcode"]).Trim() : Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim()) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]).Trim() + "," + (tnPrintbankdetails == 1 ? "Being Salary of Mr./Ms. " + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + (!string.IsNullOrEmpty(Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"])) ? Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]) : Convert.ToString(cdt_FirmCheque.Rows[i]["acno"])) : "") + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," + (Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() == "ICICI" ? Convert.ToString(cdt_FirmCheque.Rows[i]["bankname"]).Trim().Substring(0, 35) : Convert.ToString(cdt_FirmCheque.Rows[i]["bankname"]).Trim()) + "," + (Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() == "ICICI" ? Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]).Trim().Substring(0, 35) : Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]).Trim()) + "," + (Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() == "ICICI" ? Convert.ToString(cdt_FirmCheque.Rows[i]["address1"]).Trim().Substring(0, 35) : Convert.ToString(cdt_FirmCheque.Rows[i]["address1"]).Trim()) + "," +
                                    (Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() == "ICICI" ? Convert.ToString(cdt_FirmCheque.Rows[i]["address2"]).Trim().Substring(0, 30) : Convert.ToString(cdt_FirmCheque.Rows[i]["address2"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["address3"]).Trim()) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["terminalcode"]).Trim() + "," + ltChqdate.ToString("dd-MMM-yyyy") + "," + (string.IsNullOrEmpty(Convert.ToString(cdt_FirmCheque.Rows[i]["empemail"])) ? "accounts@company.example" : Convert.ToString(cdt_FirmCheque.Rows[i]["empemail"])));
                            lnRecCount++;
                        }
                        break;
                    case "KVB":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            string lcAccounttype = string.Empty;
                            string lcInstrumentype = string.Empty;
                            // The pay type sets two codes: CHQ gives account type 1 with
                            // instrument 51, PO gives 3 with 56, DD gives 2 with 51, and any other
                            // value falls back to the CHQ pair.
                            switch (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim())
                            {
                                case "CHQ":
                                    lcAccounttype = "1";
                                    lcInstrumentype = "51";
                                    break;
                                case "PO":
                                    lcAccounttype = "3";
                                    lcInstrumentype = "56";
                                    break;
                                case "DD":
                                    lcAccounttype = "2";
                                    lcInstrumentype = "51";
                                    break;
                                default:
                                    lcAccounttype = "1";
                                    lcInstrumentype = "51";
                                    break;
                            }
                            DateTime ltChqdate = Convert.ToDateTime(cdt_FirmCheque.Rows[i]["chqdt"]);
                            // Payee and the two address lines are padded or cut to exactly 30
                            // characters without trimming the padding, so each field is fixed
                            // width. The branch is prefixed with "400", and today's date is
                            // written as dd/MM/yyyy. The extra "400" near the end appears only for
                            // account type 3, which comes from PO rows.
                            loStreamwriter.WriteLine(lcInstrumentype + "," + "112,1," + Convert.ToString(cdt_FirmCheque.Rows[i]["terminalcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",00,00,000,01,0,31,40," + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + ltChqdate.ToString("dd/MM/yyyy") + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim().PadRight(30, ' ').Substring(0, 30) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["address1"]).Trim().PadRight(30, ' ').Substring(0, 30) + "," +
                                    Convert.ToString(cdt_FirmCheque.Rows[i]["address2"]).Trim().PadRight(30, ' ').Substring(0, 30) + ",,," + "110" + ",400" + Convert.ToString(cdt_FirmCheque.Rows[i]["branch"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + "," + String.Format("{0:dd/MM/yyyy}", DateTime.Now) + ",,,Salary Transfer,," + lcAccounttype + ",,,,,,,,,,," + (lcAccounttype == "3" ? "400" : "") + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["terminalcode"]).Trim() + ",0,," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",Y,,,,PB,," + lcAccounttype + ",,N,,,P,");
                            lnRecCount++;
                        }
                        break;
                    case "BOM":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            string lcPaytype = string.Empty;
                            // BBIFT, NEFT and RTGS are kept as given. For any other pay type the
                            // choice rests on empnbank: 0 leaves the type blank, any other number
                            // gives BBIFT, and a non-numeric value throws and aborts the export.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "BBIFT")
                            {
                                lcPaytype = "BBIFT";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT" || Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                            {
                                lcPaytype = Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim();
                            }
                            else
                            {
                                lcPaytype = Convert.ToInt64(cdt_FirmCheque.Rows[i]["empnbank"]) == 0 ? "" : "BBIFT";
                            }
                            DateTime ltChqdate = Convert.ToDateTime(cdt_FirmCheque.Rows[i]["chqdt"]);
                            // empbank is concatenated as an object, so a DBNull value becomes an
                            // empty field instead of failing.
                            loStreamwriter.WriteLine((lcPaytype) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + ltChqdate.ToString("yyyy-MM-dd") + "," + cdt_FirmCheque.Rows[i]["empbank"]);
                            lnRecCount++;
                        }
                        break;
                    // This layout writes two header lines before the detail lines. The first
                    // carries fixed values plus today's date as ddMMyy and the time as hhmm, a
                    // 12-hour clock. The second carries the row count plus one and the row count,
                    // so five rows give "6,A,5".
                    case "BOBPLFMT":
                        // -- Row 1
                        loStreamwriter.WriteLine("     " + "INR" + ",A" + ",62965" + ",10020200000014" + Convert.ToString(DateTime.Now.ToString("ddMMyy")) + Convert.ToString(DateTime.Now.ToString("hhmm")));
                        // -- Row 2
                        loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows.Count + 1) + ",A" + "," + Convert.ToString(cdt_FirmCheque.Rows.Count));
                        // -- Row 3 -- Detail
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            string lcTranscode;
                            string lcTranstype;
                            string lcDestination;
                            // The pay type picks a transaction code, type and destination: CHQ
                            // gives 007/TKT/FCC, DD gives 64/DBD/DD, NEFT gives 33/ELE/ELE and
                            // RTGS gives 32/RTG/ELE. Any other value leaves all three blank.
                            string lcAccounttype = string.Empty;
                            // -- 64 - Issue DD 
                            // -- 007 - Issue Cheque
                            // -- 33 - NEFT
                            // -- 32 - RTGS
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "CHQ")
                            {
                                lcTranscode = "007";
                                lcTranstype = "TKT";
                                lcDestination = "FCC";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD")
                            {
                                lcTranscode = "64";
                                lcTranstype = "DBD";
                                lcDestination = "DD";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT")
                            {
                                lcTranscode = "33";
                                lcTranstype = "ELE";
                                lcDestination = "ELE";
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                            {
                                lcTranscode = "32";
                                lcTranstype = "RTG";
                                lcDestination = "ELE";
                            }
                            else
                            {
                                lcTranscode = "";
                                lcTranstype = "";
                                lcDestination = "";
                            }
                            // Both branches set "Savings", so CHQ, DD, NEFT and RTGS rows all get
                            // that account type. Any other pay type leaves it empty.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "CHQ" || Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD")
                            {
                                lcAccounttype = "Savings";
                            }
                            else if ((Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT" || Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                                        && Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() != "CHQ" && Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() != "DD")
                            {
                                lcAccounttype = "Savings";
                            }
                            // The date is formatted with dd-MMM-yyyy only when chqdt holds a
                            // DateTime. A string value is printed as it stands, because the format
                            // is then ignored. The long runs of commas keep the later fixed values
                            // at their column positions, so adding or removing one shifts every
                            // field after it.
                            loStreamwriter.WriteLine((i + 1) + ",A" + ",C,,,,,,," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + ",," + lcAccounttype + "," + lcTranstype + ",,,,,,,,,," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ",INR," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + ",,,,,,,,,,," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankname"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,651006,12 Sample Road Sample Village Sample District,Sample State 600001651006," + lcTranscode + ",,,,,,,,,,,,,,,,,,,,,,,," + lcDestination + ",,,,,,,,,,,,,SBIN0014768,,,Sample Branch,12 Sample Road Sample Village Sample District,Sample State - 600001,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,,");
                            lnRecCount++;
                        }
                        break;
                    case "HDFC":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // This line layout has an empty first field, empcode twice, the short
                            // name, the amount, the dd-MMM-yyyy date and empbank. The "ScureLink",
                            // "SBNONREP" and "SBICAS" cases write the same layout.
                            loStreamwriter.WriteLine("," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]));
                            lnRecCount++;
                        }
                        break;
                    case "ScureLink":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            loStreamwriter.WriteLine("," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]));
                            lnRecCount++;
                        }
                        break;
                    case "SBIUPLOAD":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // This differs from the shared layout above: the date comes before the
                            // amount, empbank is left out, and the second empcode and the name are
                            // trimmed.
                            loStreamwriter.WriteLine("," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]));
                            lnRecCount++;
                        }
                        break;
                    case "SBREC":
                        // -- Header
                        loStreamwriter.WriteLine("Record Type" + "," + "Customer Code" + "," + "BRANCH INDICATOR(TXN <> REDTXN)(T/R)" + "," + "VALUE DATE(MM/DD/YYYY)" + "," + "SETTLEMENT DATE(MM/DD/YYYY)" + "," + "SYSTEM INDICAROR" + "," + "DEBIT INDICATOR" + "," + "DEBIT CURRENCY" + "," + "DEBIT ACCOUNT NO" + "," + "DEBIT PAYMENT AMOUNT" + "," + "CHEQUE NO" + "," + "CREDIT INDICATOR" + "," + "CREDIT CURRENCY" + "," + "CREDIT ACCOUNT No" + "," + "CREDIT AMOUNT" + "," + "" + "," + "BENEFICIARY NAME" + ",ADD1" + "," + "ADD2" + "," + "ADD3" + "," + "ADD4" + "," + "Beneficiary Phone/Mobile" + "," + "DELIVERY MODE" + "," + "STATE CODE" + "," + "DELIVERY METHOD" + "," + "DEBIT FLAG" + "," + "CREDIT FLAG" + "," + "BANK NAME" + "," + "BRANCH NAME" + "," + "BRANCH ADDRESS" + "," + "RD_GD_TD_Flag" + "," + "IFSC CODE" + "," + "File Self Trigger" + "," + "Customer Reference Number" + "," + "CREDIT ACCOUNT TYPE" + "," + "BENEFICIARY TYPE");
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // The two branches write the same fields except near the end, where a
                            // row with a non-blank empbank gets a fixed value just before the
                            // account-type code.
                            if (string.IsNullOrWhiteSpace(Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]).Trim()))
                            {
                                loStreamwriter.WriteLine("2," + Convert.ToString(cdt_FirmCheque.Rows[i]["acno"]).Trim() + "/" + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "/" + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + String.Format("{0:MM/dd/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + String.Format("{0:MM/dd/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ",33," + "S" + ",0090027325" + ",000001,"
                                    + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",N,,," + (Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]).Trim() == "PF" ? "43" : Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]) == "SP" ? "11" : "10") + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]).Trim() + "," + Convert.ToInt64(cdt_FirmCheque.Rows[i]["amount"]) + ",,0090027325," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",,,," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + ",,,,,,,,,,,,,,,,,,,,,,,,,,,,," + (Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]).Trim() == "PF" ? "43" : Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]) == "SP" ? "11" : "10") + ",1,");
                                lnRecCount++;
                            }
                            else
                            {
                                loStreamwriter.WriteLine("2," + Convert.ToString(cdt_FirmCheque.Rows[i]["acno"]).Trim() + "/" + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "/" + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + "," + String.Format("{0:MM/dd/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + String.Format("{0:MM/dd/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ",33," + "S" + ",0090027325" + ",000001,"
                                    + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",N,,," + (Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]).Trim() == "PF" ? "43" : Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]) == "SP" ? "11" : "10") + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]).Trim() + "," + Convert.ToInt64(cdt_FirmCheque.Rows[i]["amount"]) + ",,0090027325," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",,,," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + ",,,,,,,,,,,,,,,,,,,,,,,,,,,,910005004," + (Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]).Trim() == "PF" ? "43" : Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]) == "SP" ? "11" : "10") + ",1,");
                                lnRecCount++;
                            }
                        }
                        break;
                    case "SBREP":
                        // -- Header
                        loStreamwriter.WriteLine("Record Type" + "," + "INITIATING BANK IFSC CODE" + "," + "USER NAME" + "," + "UPLOAD REFERENCE" + "," + "FILE TRACKER" + "," + "TOTAL NO OF DETAIL RECORDS" + "," + "TOTAL AMOUNT" + "," + "BENE IFSC CODE" + "," + "STAFF Accounts A/C" + "," + "Staff_Name" + "," + "Cheque No." + "," + "Validity Date" + "," + "Amount in INR" + "," + "Remitter Bank Name" + "," + "Remitter Branch Name" + "," + "Debit Account No" + "," + "Remittance Line 1" + "," + "Remittance Line 2" + "," + "Remittance Line 3" + "," + "Remittance Line 4" + "," + "PURPOSE CODE" + "," + "PURPOSE DESCRIPTION" + "," + "CUSTOMER REFERENCE" + "," + "INSTRUMENT NUMBER (Credit Voucher No)" + ",VIRTUAL ACCOUNT NUMBER");
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // OD rows and all other rows differ only in the remittance text. Both
                            // count toward lnRecCount.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).ToString() == "OD")
                            {
                                // The reference is "R", then the one-based row number left-padded
                                // to width 3, then a dash, so row 1 gives "R  1-". The
                                // 3.ToString().Replace step yields 16 minus the amount's length as
                                // text: for amount "12500.00" (8 characters) it writes "8", then
                                // the amount, then the bank code, with no separators between them.
                                loStreamwriter.WriteLine("2" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",ZZ0001," + "R" + (i + 1).ToString().Trim().PadLeft(3) + "-" +
                                "," + 3.ToString().Replace("3", (16 - Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Length).ToString()) + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," +
                                String.Format("{0:dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ",,,,,,,ZZ00015456," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim()
                                + ",000010000012418TTSBBRN11," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ","
                                + "/CCRES/100-00001-Sample Street,SAMPLETOWN-600001" + new String(' ', 125) + cdt_FirmCheque.Rows[i]["chqno"]
                                + "USD 1000.00");
                                lnRecCount++;
                            }
                            else
                            {
                                loStreamwriter.WriteLine("2" + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + ",ZZ0001," + "R" + (i + 1).ToString().Trim().PadLeft(3) + "-" +
                                    "," + 3.ToString().Replace("3", (16 - Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Length).ToString()) + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim() + "," +
                                    String.Format("{0:dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ",,,,,,,ZZ00015456," + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]).Trim()
                                    + ",000010000012418TTSBBRN11," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ","
                                    + "/PMTRES/210084945040 SAMPLETOWN-600001" + new String(' ', 125) + cdt_FirmCheque.Rows[i]["chqno"] + "USD 1000.00");
                                lnRecCount++;
                            }
                        }
                        break;
                    case "SBNONREP":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            loStreamwriter.WriteLine("," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]));
                            lnRecCount++;
                        }
                        break;
                    case "SBICAS":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            loStreamwriter.WriteLine("," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]));
                            lnRecCount++;
                        }
                        break;
                    case "PNBRTGS":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            var lcPaytype = string.Empty;
                            // When chqdt is a DateTime, this gives the full month name and year
                            // from the current culture, which fill the month in the payment
                            // narration.
                            var lcDescription = String.Format("{0:MMMM, yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]);
                            // Each test overwrites lcPaytype independently, and a pay type outside
                            // the six listed leaves it empty. CHQ becomes "Cheque" and BBIFT
                            // becomes "BT"; the rest keep their names.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "CHQ") { lcPaytype = "Cheque"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD") { lcPaytype = "DD"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "BBIFT") { lcPaytype = "BT"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT") { lcPaytype = "NEFT"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "PO") { lcPaytype = "PO"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS") { lcPaytype = "RTGS"; }
                            // Fields are pipe-separated. An empty empaddress1 is replaced by a
                            // fixed address. The long runs of pipes keep later fixed values at
                            // their positions, so they have to stay exactly as they are.
                            loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]) + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]) + "|" +
                                lcPaytype + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + "|INR|" + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + "|Payment towards Salary for Contract Labour For the Month Of " +
                                "" + lcDescription.Trim() + "|" + (string.IsNullOrEmpty(Convert.ToString(cdt_FirmCheque.Rows[i]["empaddress1"])) ? "12 SAMPLE ROAD" : Convert.ToString(cdt_FirmCheque.Rows[i]["empaddress1"])) +
                                "|0090027325||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||" +
                                "||||||||||||||||||||||||||||||||||||||||||======||PNB000009||||||||||||||||||||||||||" +
                                "||||||||||||NEW|Y|||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||YES|||||||PERSON|||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||OPERATIONS|||||||||||||||||||||||||||||||||||||||||||||||||||||||");
                            lnRecCount++;
                        }
                        break;
                    case "SBICocc":
                        // -- Header
                        loStreamwriter.WriteLine("Record Type" + "," + "Customer Code" + "," + "BRANCH INDICATOR" + "," + "VALUE DATE(MM/DD/YYYY)" + "," + "SETTLEMENT DATE(MM/DD/YYYY)" + "," + "SYSTEM INDICAROR" + "," + "DEBIT INDICATOR" + "," + "DEBIT CURRENCY" + "," + "DEBIT ACCOUNT NO" + "," + "DEBIT PAYMENT AMOUNT" + "," + "CHEQUE NO" + ",CHEQUE DATE" + "," + "CREDIT INDICATOR" + "," + "CREDIT CURRENCY" + "," + "CREDIT ACCOUNT NO" + "," + "CREDIT AMOUNT" + "," + "BENEFICIARY NAME" + "," + "ADD1" + "," + "ADD2" + "," + "ADD3" + "," + "ADD4" + "," + "DELIVERY MODE" + "," + "STATE CODE" + "," + "DELIVERY METHOD" + "," + "DEBIT FLAG" + "," + "CREDIT FLAG" + "," + "BANK NAME" + "," + "BRANCH NAME" + "," + "BRANCH ADDRESS" + "," + "RD_GD_TD_Flag" + "," + "IFSC CODE" + "," + "File Self Trigger" + "," + "Customer Reference Number" + "," + "CREDIT ACCOUNT TYPE" + "," + "BENEFICIARY TYPE");
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // Every arm of this conditional yields the same literal, so
                            // lcDebitaccount is the same for all rows whatever bankacno holds.
                            string lcDebitaccount = Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() == "02682450000524" ? "0020105002" : Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() == "02682450000524" ? "0020105002" : Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() == "X" ? "0020105002" : "0020105002";
                            switch (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim())
                            {
                                case "CHQ":
                                    // The empcode value goes through a dd-MMM-yyyy format, which
                                    // only changes it if it is a DateTime; otherwise it is printed
                                    // as is. lcDebitaccount is appended straight after empsname
                                    // with no comma between them.
                                    loStreamwriter.WriteLine("1,CHEQUE," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ", ,D," + cdt_FirmCheque.Rows[i]["bankacno"] + ","
                                        + cdt_FirmCheque.Rows[i]["chqno"] + "," + cdt_FirmCheque.Rows[i]["amount"] + "," + cdt_FirmCheque.Rows[i]["empbank"] + ", ," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["empcode"]) + ","
                                        + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["empcode"]) + ", ," + cdt_FirmCheque.Rows[i]["empcode"] + "," + cdt_FirmCheque.Rows[i]["empsname"] + lcDebitaccount + ", , , , , , , , , , , , , , ,"
                                        + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",760029001,700001 / 700002, , , , , , , , , , ");
                                    break;
                                case "NEFT":
                                    // NEFT rows read a column named "empcode_" instead of
                                    // "empcode". A table without that column fails the export as
                                    // soon as a NEFT row is reached.
                                    loStreamwriter.WriteLine("1,NEFT," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + ", ,D,"
                                        + cdt_FirmCheque.Rows[i]["bankacno"] + "," + cdt_FirmCheque.Rows[i]["chqno"] + ","
                                        + cdt_FirmCheque.Rows[i]["amount"] + "," + cdt_FirmCheque.Rows[i]["empbank"] + ",,"
                                        + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["empcode_"]) + "," + String.Format("{0:dd-MMM-yyyy}", cdt_FirmCheque.Rows[i]["empcode_"]) + ",,"
                                        + cdt_FirmCheque.Rows[i]["empcode_"] + "," + cdt_FirmCheque.Rows[i]["empsname"] + lcDebitaccount + ",,,,,,,,,,,,,,"
                                        + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",760029001,700001 / 700002, , , , , , , , , , ");
                                    break;
                                // Pay types other than CHQ and NEFT write no line, yet the count
                                // below still rises, so lnRecCount can exceed the number of detail
                                // lines.
                                default:
                                    break;
                            }
                            // This increment runs for every row, including those that wrote
                            // nothing.
                            lnRecCount++;
                        }
                        break;
                    // The header is built from the first row's bankacno, and Rows[0] is present
                    // because empty input was rejected earlier. Its last two characters go on the
                    // second header line, so a bankacno shorter than two characters makes
                    // Substring throw.
                    case "PL_BOB":
                        // -- Header Row1
                        var lcSallines = Convert.ToString(cdt_FirmCheque.Rows[0]["bankacno"]).Trim();
                        // Three header lines precede the details. The third repeats the full
                        // first-row bankacno as its last field.
                        loStreamwriter.WriteLine("Chq." + ",Chq." + ",Chq.");
                        // -- Row2
                        loStreamwriter.WriteLine("Payment from:" + ',' + lcSallines.Substring(lcSallines.Length - 2));
                        // -- Row3
                        loStreamwriter.WriteLine("Transaction Type" + ',' + "Benficiary code" + ',' + "Debit Acno" + ',' + "Grp ID" + ',' + "Beneficiary Name" + ',' + "Dr/Cr" + ',' + "Amount" + ',' + "Date(DD/MM/YYYY)" + ',' +
                            "Check No" + ',' + "Check Date" + ',' + "Ben Bank IFSC Code" + ',' + "Ben Bank Acc No" + ',' + "Ben Branch" + ',' + "Em Firm Number" + ',' + "Emp Code" + ',' + "Em Branch Code" + ",Cheque," + lcSallines);
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            // CHQ and DD rows use chqid as the second field and the date as
                            // dd/MM/yyyy. The " dd/MM/yyyy" pattern adds a leading space, which
                            // Trim removes. Rows with other pay types write nothing but are still
                            // counted.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "CHQ")
                            {
                                loStreamwriter.WriteLine("IRAS" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["chqid"]).Trim() + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + ',' + "Dr" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Trim() + ',' + String.Format("{0:dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim() +
                                                    ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["chqno"]).Trim() + ',' + String.Format("{0: dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim() + ',' + "" + ',' + "" + ',' + "" + ',' + "" + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + ',' + "" + ",Cheque,0");
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT")
                            {
                                // NEFT and RTGS rows put the first-row bankacno in the second
                                // field and write the date as MM-dd-yyyy. They add the bank code,
                                // empbank and branch that cheque rows leave blank.
                                loStreamwriter.WriteLine("IRAS" + ',' + lcSallines + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim()
                                                    + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + ',' + "Dr" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Trim() + ',' + String.Format("{0:MM-dd-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim()
                                                    + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]) + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]) + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empebranch"]).Trim()
                                                    + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + ',' + "" + ",NEFT,0");
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD")
                            {
                                loStreamwriter.WriteLine("IRAS" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["chqid"]).Trim() + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + "," +
                                    "Dr," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ',' + String.Format("{0:dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim() + ',' + String.Format("{0: dd/MM/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim() + ',' +
                                    "" + ',' + "" + ',' + "" + ',' + "" + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + ',' + "" + ",DD,0");
                            }
                            else if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                            {
                                // For RTGS the branch field holds a fixed code only when
                                // empebranch is exactly "X"; otherwise it is empty.
                                loStreamwriter.WriteLine("IRAS" + ',' + lcSallines + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() + ',' +
                                            "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["payee"]).Trim() + "," + "Dr," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Trim() + ',' + String.Format("{0:MM-dd-yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]).Trim() + ',' +
                                            Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]) + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["bankcode"]) + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]) + ',' + (Convert.ToString(cdt_FirmCheque.Rows[i]["empebranch"]).Trim() == "X" ? "ICICI01" : "") + ',' + "" + ',' + Convert.ToString(cdt_FirmCheque.Rows[i]["empcode"]).Trim() + ',' + "" + ",RTGS,0");
                            }
                            lnRecCount++;
                        }
                        // The footer total is read from Chqdet for the current firm, not summed
                        // from the rows written above, so the two figures can differ.
                        double lnTotalamountfromdb = 0;
                        lcSql = "select cast(Sum(amount) as varchar) Amount from Chqdet where firmnumber=:firmnumber";
                        DataTable tblTotalamount = new DataTable();
                        var loTotaladapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        // The parameter is bound by the name in the :firmnumber placeholder, with
                        // its value taken from loLdcommon.gcFirmnumber.
                        loTotaladapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                        // The shared moDataadapter is replaced by this adapter and still points to
                        // it after the method returns.
                        loLdcommon.moDataadapter = loTotaladapter;
                        var getdtoflstotalamount = loLdcommon.moDataadapter.Fill(tblTotalamount);
                        // An aggregate query yields one row. The loop would add up several rows if
                        // more came back.
                        for (int cntr = 0; cntr <= tblTotalamount.Rows.Count - 1; cntr++)
                        {
                            lnTotalamountfromdb = lnTotalamountfromdb + Convert.ToDouble(tblTotalamount.Rows[cntr]["amount"].ToString().Trim());
                        }
                        // -- Row2
                        loStreamwriter.WriteLine("" + ",PL_EMP_LOAD" + ",Txn_Count" + ",Txn_Amount");
                        // -- Row2-- Value
                        loStreamwriter.WriteLine("" + ",PL_EMP_LOAD" + "," + String.Format("{0:N0}", cdt_FirmCheque.Rows.Count) + "," + String.Format("{0: ###,##,##0.00}", Convert.ToDouble(lnTotalamountfromdb)));
                        break;
                    case "AXISB":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            var lcPaytype = string.Empty;
                            // Each test overwrites lcPaytype, and an unlisted pay type leaves it
                            // empty. BBIFT becomes "IMPS" and RTGS becomes "RTG".
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "CHQ") { lcPaytype = "CHEQUE"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "DD") { lcPaytype = "DD"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "BBIFT") { lcPaytype = "IMPS"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "NEFT") { lcPaytype = "NEFT"; }
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS") { lcPaytype = "RTG"; }
                            // Fields are pipe-separated. Account type leads the line, an empty
                            // field sits after the name, and the date is written as MM/dd/yyyy.
                            loStreamwriter.WriteLine(Convert.ToString(cdt_FirmCheque.Rows[i]["empacctype"]).Trim() + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["bankacno"]).Trim() + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"]).Trim() + "|" + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["empbank"]).Trim() + "|" + lcPaytype + "|" + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]).Trim() + "|" + "INR|MSG|NA|" + String.Format("{0:MM/dd/yyyy}", cdt_FirmCheque.Rows[i]["chqdt"]) + "||");
                            lnRecCount++;

                        }
                        break;
                    case "TMBNEFT":
                        for (int i = 0; i <= cdt_FirmCheque.Rows.Count - 1; i++)
                        {
                            var lcPaytype = string.Empty;
                            // Only RTGS is kept; every other pay type, blank included, is written
                            // as NEFT.
                            if (Convert.ToString(cdt_FirmCheque.Rows[i]["paytype"]).Trim() == "RTGS")
                            {
                                lcPaytype = "RTGS";
                            }
                            else
                            {
                                lcPaytype = "NEFT";
                            }
                            // Apart from the pay type, the short name, the amount and acno, every
                            // field on this line is a fixed literal.
                            loStreamwriter.WriteLine("SAL" + ",0828279565" + ",J138005" + ",0005222325738"
                                        + "," + lcPaytype + ",Salary Transfer - Feb 2025Oct,QUEUED,CR,F,INR," + Convert.ToString(cdt_FirmCheque.Rows[i]["empsname"])
                                        + "," + Convert.ToString(cdt_FirmCheque.Rows[i]["amount"]) + ",," + Convert.ToString(cdt_FirmCheque.Rows[i]["acno"]) + ","
                                        + " ,1,,,,,,,,,,,,,,Y");
                            lnRecCount++;
                        }
                        break;
                    // An unrecognised criteria string writes nothing. The file is still created
                    // and logged, with a record count of 0.
                    default:
                        break;
                }
                // Closing flushes the buffer. It has to happen before the FileInfo length and last
                // write time are read below, or the logged size could leave out buffered text.
                loStreamwriter.Close();
                // The log entry joins path, criteria and bank code into one comma-separated text.
                // It also records input count, written count, byte size and last write time.
                var batchupdate = loLdcommon.setUserImportFilesstat(DateTime.Now, "CreateBankFile", lcFileSourcepath.Trim() + "," + tcExportcriteria.Trim() + "," + tcBankcode, "", "", 0, lnExportCount, lnRecCount, new FileInfo(lcFileSourcepath).Length, File.GetLastWriteTime(lcFileSourcepath));

                // The table with the path as its last row reaches the caller only on this success
                // path.
                tblFileexport = tblExport;
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The message ends in a colon without the path, which travels in tblFileexport.
                return ("Cheque Exported Successfully. You can find the Cheque Export File at the specified Path : ");
            }
            catch (Exception err) // Handle exception.
            {
                // The line number stays 0 unless the text after the first "ine:" in the stack
                // trace converts wholly to an integer. Any exception during that parsing,
                // including "ine:" being absent, is swallowed by the empty catch.
                int lnLineno = 0;
                try
                {

                    if (Regex.IsMatch(err.StackTrace, @"\d+"))
                    {
                        if (Regex.Match(err.StackTrace, @"\d+").Index > 0)
                        {
                            lnLineno = Convert.ToInt32(err.StackTrace.Substring(err.StackTrace.IndexOf("ine:") + 4));
                        }
                    }
                }
                catch { }
                // MethodBase.GetCurrentMethod().Name gives this method's name, "Chequeexport", for
                // the error text.
                loLdcommon.gcErrormessage = (err.Message) + Environment.NewLine + "Error in : " + MethodBase.GetCurrentMethod().Name + " Line No : " + lnLineno;
                // The log gets the firm, the user and lcSql, which holds whichever query was
                // assigned last, or empty if none was.
                loLdcommon.WriteToErrorLog("CreateBankFile", err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The writer is closed to release the file. The partial output stays on disk, and
                // tblFileexport remains null.
                if (loStreamwriter != null) { loStreamwriter.Close(); }
                return (null);
            }

        }
    }

}
