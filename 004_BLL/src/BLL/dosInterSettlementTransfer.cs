/*
 * Reads a compressed, serialized list of transfer rows from the download folder and prints it as a
 * 100-column text report through the output state inherited from DosPrinting. PrintBody picks one
 * of three layouts by OptionName ("SWITCHOVER", "GIVEOUT", or any other value) and prints the
 * whole report tnTotcopies times. Within each copy, rows are grouped by Serial; each group gets a
 * heading, one line per row and an end-of-transfer total. The private header builders fill
 * lcReportHeading and lcDataHeading and pass them to GetHeading. The current line count is kept in
 * lnPlineno and compared with lnPgbreak to decide page breaks, and SW is flushed and closed at the
 * end of PrintBody.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.SqlClient;
using System.Net.Mail;
namespace BLL
{
    /// <summary>
    /// Holds the nested Ledger printer; Ledger does all of the report work.
    /// </summary>
    public class dosInterSettlementTransfer : BllDisposable
    {
        /// <summary>
        /// Ledger gets its page and output state from the DosPrinting base (lnPlineno, lnPgbreak,
        /// SW, GetHeading, WritetoFile) and also holds a separate DosPrinting instance.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Running serial number printed in the first column of each row. It is reset to 1 once
            /// per copy, not per group, so numbering carries on across every Serial group in a
            /// copy.
            /// </summary>
            int I = 0;
            /// <summary>
            /// Separate instance used here to turn quantities into words.
            /// </summary>
            DosPrinting objDos = new DosPrinting();
            modUser objUser = new modUser();
            /// <summary>
            /// FileName is looked up in the download folder. In the default layout, Depositor must
            /// hold at least two '|'-separated parts: the first is the heading name and the second
            /// is the '#'-separated client block. ForLast is printed in each total line, and the
            /// SWITCHOVER and GIVEOUT headers also show it as the closing balance. ExtraBlankLine
            /// "Y" adds an empty line after each row.
            /// </summary>
            public void PrintBody(string FileName, string Depositor, string DPID, DateTime ExecutionDate, string ForLast, string FinancialYear, string ExtraBlankLine, string OptionName)
            {
                string Filename1 = Convert.ToString(FileName);
                // The file name is appended straight to the path returned for an empty argument;
                // no separator is added here.
                string sourceFileNameAndPath = bllBase.getDownloadPath("") + Filename1;
                // The file's bytes are read and then decompressed and deserialized into the typed
                // row list that every branch below reads.
                byte[] SourceArray = Compressor.ConvertFileToByteArr(sourceFileNameAndPath);
                List<GetInterSettlementTransfer> dt1 = Compressor.DecompExecute<List<GetInterSettlementTransfer>>(SourceArray);
                // string.Equals is ordinal and case-sensitive, so "switchover" or "Giveout" fall
                // through to the default layout.
                if (OptionName.Equals("SWITCHOVER"))
                {
                    string[] str = Depositor.Split('|');
                    // GetOptionSelect runs before the copy loop, which reads tnTotcopies. A count
                    // of zero or less prints nothing, but SW is still closed at the end.
                    GetOptionSelect(false, "");

                    for (int print = 0; print <= tnTotcopies - 1; print++)
                    {
                        // The line count restarts at zero for each copy, so every copy begins on a
                        // fresh page count.
                        lnPlineno = 0;
                        tnPageskip = 0;
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                        }

                        // Quantity sum for one Serial group. It is printed in the group's total
                        // line and then cleared.
                        long Total = 0;
                        I = 1;
                        // GroupBy keeps the order in which each Serial first appears in dt1, so
                        // groups print in source order.
                        var headeritems = from o in dt1
                                          group o by new { o.Serial } into p
                                          select p.Key;
                        foreach (var H1 in headeritems)
                        {
                            // The full list is filtered again for each key, so the rows of a group
                            // keep their source order. A group always has at least one row, which
                            // makes nosets[0] valid.
                            var nosets = (from f in dt1
                                          where f.Serial == H1.Serial
                                          select f).ToList<GetInterSettlementTransfer>();

                            PrintHeader(nosets[0].CCOMPANYNAME, Convert.ToInt32(nosets[0].NPLEDGESERIALNO), DPID, nosets[0].CBENDPID, nosets[0].CDEPOSITORYNAME, nosets[0].CPLEDGEENAME, ExecutionDate, ForLast, FinancialYear, nosets[0].CADDRESS1, nosets[0].CADDRESS2, nosets[0].CADDRESS3 + "|" + nosets[0].City + "|" + nosets[0].State + "|" + nosets[0].NPINCODE + "", nosets[0].CAGREEMENTNO, nosets[0].Givdepository, nosets[0].CPLEDGEEDPID, ExecutionDate, "", nosets[0].CBENDPCODE, nosets[0].CPLEDGEEDPCODE);

                            for (int i = 0; i < nosets.Count; i++)
                            {

                                // Convert.ToInt32 throws for quantities outside the Int32 range,
                                // while Total below adds the same value as Int64.
                                int value = Convert.ToInt32(nosets[i].NQUANTITY);
                                string number = objDos.GetNoInWords(value);

                                // The check runs before a row is written, so a full page is closed
                                // and the heading reprinted before the row. The heading uses the
                                // current row's fields, which belong to the same Serial group.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PGBreak();
                                    PrintHeader(nosets[i].CCOMPANYNAME, Convert.ToInt32(nosets[i].NPLEDGESERIALNO), DPID, nosets[i].CBENDPID, nosets[i].CDEPOSITORYNAME, nosets[i].CPLEDGEENAME, ExecutionDate, ForLast, FinancialYear, nosets[i].CADDRESS1, nosets[i].CADDRESS2, nosets[i].CADDRESS3 + "|" + nosets[i].City + "|" + nosets[i].State + "|" + nosets[i].NPINCODE + "", nosets[i].CAGREEMENTNO, nosets[i].Givdepository, nosets[i].CPLEDGEEDPID, ExecutionDate, "", nosets[i].CBENDPCODE, nosets[i].CPLEDGEEDPCODE);
                                    // The count restarts at zero after the heading, so heading
                                    // lines do not count toward lnPgbreak.
                                    lnPlineno = 0;
                                }
                                llBottomconfirmation = false;
                                // Row layout: serial padded to 3, ISIN to 13, and company padded
                                // then cut to exactly 20 characters. For example, "ABC" becomes
                                // "ABC" plus 17 spaces, and a 30-character name keeps only its
                                // first 20. Quantity is right-aligned in 13, the words are padded
                                // to 12 but not cut, so longer words widen the row, and the docket
                                // is right-aligned in 10.
                                var line6 = "|" + I.ToString().PadRight(3) + "|" + Convert.ToString(nosets[i].CISINCODE).Trim().PadRight(13) + "|" +
                                Convert.ToString(nosets[i].CCOMPANYNAME).Trim().PadRight(20).Substring(0, 20) + Convert.ToString(nosets[i].NQUANTITY).Trim().PadLeft(13) + "|" + Convert.ToString(number).Trim().PadRight(12) +
                                "|" + Convert.ToString(nosets[i].NDOCKETNUMBER).Trim().PadLeft(10) + "|";
                                // The blank line is added inside the same string, so it counts as
                                // one more line.
                                if (ExtraBlankLine == "Y")
                                {
                                    line6 += "\r\n";
                                    lnPlineno = lnPlineno + 1;
                                }
                                // Each row is followed by a 100-dash rule. With the row itself
                                // (counted below), one record adds 2 to lnPlineno, or 3 with
                                // ExtraBlankLine "Y".
                                line6 += PrintLine("-", 100) + "\r\n";
                                lnPlineno = lnPlineno + 1;
                                Total += Convert.ToInt64(nosets[i].NQUANTITY);
                                WritetoFile(lnSameLine, line6);
                                I = I + 1;
                                lnPlineno = lnPlineno + 1;
                            }
                            // Total line: the group sum, 36 spaces, ForLast, 47 spaces and a
                            // closing bar. It is counted as three lines toward the page break.
                            string uu = "|   |End of Transfer|" + Total.ToString() + PrintLine(" ", 36) + ForLast + PrintLine(" ", 47) + "|";
                            lnPlineno = lnPlineno + 3;
                            WritetoFile(lnSameLine, uu);
                            Total = 0;
                            // A full-width rule is written after every group's total line.
                            WritetoFile(1, new string('-', 100) + "\r\n");
                        }
                    }
                }
                else if (OptionName.Equals("GIVEOUT"))
                {
                    // Same flow as the SWITCHOVER branch. The only differences are that
                    // PrintHeaderGive is used, whose column heading has no Docket column, and that
                    // the docket field is left out of each row.
                    string[] str = Depositor.Split('|');
                    GetOptionSelect(false, "");

                    for (int print = 0; print <= tnTotcopies - 1; print++)
                    {
                        lnPlineno = 0;
                        tnPageskip = 0;
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                        }

                        long Total = 0;
                        I = 1;
                        var headeritems = from o in dt1
                                          group o by new { o.Serial } into p
                                          select p.Key;
                        foreach (var H1 in headeritems)
                        {
                            var nosets = (from f in dt1
                                          where f.Serial == H1.Serial
                                          select f).ToList<GetInterSettlementTransfer>();

                            PrintHeaderGive(nosets[0].CCOMPANYNAME, Convert.ToInt32(nosets[0].NPLEDGESERIALNO), DPID, nosets[0].CBENDPID, nosets[0].CDEPOSITORYNAME, nosets[0].CPLEDGEENAME, ExecutionDate, ForLast, FinancialYear, nosets[0].CADDRESS1, nosets[0].CADDRESS2, nosets[0].CADDRESS3 + "|" + nosets[0].City + "|" + nosets[0].State + "|" + nosets[0].NPINCODE + "", nosets[0].CAGREEMENTNO, nosets[0].Givdepository, nosets[0].CPLEDGEEDPID, ExecutionDate, "", nosets[0].CBENDPCODE, nosets[0].CPLEDGEEDPCODE);

                            for (int i = 0; i < nosets.Count; i++)
                            {

                                int value = Convert.ToInt32(nosets[i].NQUANTITY);
                                string number = objDos.GetNoInWords(value);

                                if (lnPlineno >= lnPgbreak)
                                {
                                    PGBreak();
                                    // The heading is reprinted after the break so each new page
                                    // starts with the same heading as the group's first page.
                                    PrintHeaderGive(nosets[i].CCOMPANYNAME, Convert.ToInt32(nosets[i].NPLEDGESERIALNO), DPID, nosets[i].CBENDPID, nosets[i].CDEPOSITORYNAME, nosets[i].CPLEDGEENAME, ExecutionDate, ForLast, FinancialYear, nosets[i].CADDRESS1, nosets[i].CADDRESS2, nosets[i].CADDRESS3 + "|" + nosets[i].City + "|" + nosets[i].State + "|" + nosets[i].NPINCODE + "", nosets[i].CAGREEMENTNO, nosets[i].Givdepository, nosets[i].CPLEDGEEDPID, ExecutionDate, "", nosets[i].CBENDPCODE, nosets[i].CPLEDGEEDPCODE);
                                    lnPlineno = 0;
                                }
                                llBottomconfirmation = false;
                                // Same column widths as the SWITCHOVER row, but the row ends after
                                // the quantity-in-words field.
                                var line6 = "|" + I.ToString().PadRight(3) + "|" + Convert.ToString(nosets[i].CISINCODE).Trim().PadRight(13) + "|" +
                                Convert.ToString(nosets[i].CCOMPANYNAME).Trim().PadRight(20).Substring(0, 20) + Convert.ToString(nosets[i].NQUANTITY).Trim().PadLeft(13) + "|" + Convert.ToString(number).Trim().PadRight(12) + "|";
             
                                if (ExtraBlankLine == "Y")
                                {
                                    line6 += "\r\n";
                                    lnPlineno = lnPlineno + 1;
                                }
                                line6 += PrintLine("-", 100) + "\r\n";
                                lnPlineno = lnPlineno + 1;
                                Total += Convert.ToInt64(nosets[i].NQUANTITY);
                                WritetoFile(lnSameLine, line6);
                                I = I + 1;
                                lnPlineno = lnPlineno + 1;
                            }
                            string uu = "|   |End of Transfer|" + Total.ToString() + PrintLine(" ", 36) + ForLast + PrintLine(" ", 47) + "|";
                            lnPlineno = lnPlineno + 3;
                            WritetoFile(lnSameLine, uu);
                            Total = 0;
                            WritetoFile(1, new string('-', 100) + "\r\n");
                        }
                    }
                }
                else
                {
                    // Default layout. str[0] becomes the heading name and str[1] the client block.
                    // A Depositor value with no '|' makes str[1] throw when the first header is
                    // built.
                    string[] str = Depositor.Split('|');
                    GetOptionSelect(false, "");

                    for (int print = 0; print <= tnTotcopies - 1; print++)
                    {
                        lnPlineno = 0;
                        tnPageskip = 0;
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                        }

                        long Total = 0;
                        I = 1;
                        var headeritems = from o in dt1
                                          group o by new { o.Serial } into p
                                          select p.Key;
                        foreach (var H1 in headeritems)
                        {
                            var nosets = (from f in dt1
                                          where f.Serial == H1.Serial
                                          select f).ToList<GetInterSettlementTransfer>();
                           
                            // Market1/Market2 and Vallan/Trfvallan are packed into single strings
                            // joined with '%'. PrintHeader1 splits them apart again. ICPREFIX is
                            // passed into the ISIN parameter, and it begins the reference number.
                            PrintHeader1(str[0], Convert.ToInt32(nosets[0].Serial), DPID, nosets[0].ClientID, nosets[0].Market1 + "%" + nosets[0].Market2,
                                nosets[0].Vallan + "%" + nosets[0].Trfvallan, ExecutionDate, ForLast, FinancialYear, nosets[0].Exchcode, str[1], nosets[0].ICPREFIX, nosets[0].Givdepository);
                          
                            for (int i = 0; i < nosets.Count; i++)
                            {
                                // This layout reads quantity, ISIN and company from Givqty,
                                // Isincode and Shortscrip instead of the N- and C-prefixed fields.
                                int value = Convert.ToInt32(nosets[i].Givqty);
                                string number = objDos.GetNoInWords(value);

                                if (lnPlineno >= lnPgbreak)
                                {
                                    PGBreak();
                                    PrintHeader1(str[0], Convert.ToInt32(nosets[i].Serial), DPID, nosets[i].ClientID, nosets[i].Market1 + "%" + nosets[i].Market2,
                                 nosets[i].Vallan + "%" + nosets[i].Trfvallan, ExecutionDate, ForLast, FinancialYear, nosets[i].Exchcode, str[1], nosets[i].ICPREFIX, nosets[i].Givdepository);

                                    lnPlineno = 0;
                                }
                                llBottomconfirmation = false;
                                var line6 = "|" + I.ToString().PadRight(3) + "|" + Convert.ToString(nosets[i].Isincode).Trim().PadRight(13) + "|" +
                                Convert.ToString(nosets[i].Shortscrip).Trim().PadRight(20).Substring(0, 20) + Convert.ToString(nosets[i].Givqty).Trim().PadLeft(13) + "|" + Convert.ToString(number).Trim().PadRight(12) + "|";
                                if (ExtraBlankLine == "Y")
                                {
                                    line6 += "\r\n";
                                    lnPlineno = lnPlineno + 1;
                                }
                                line6 += PrintLine("-", 100) + "\r\n";
                                lnPlineno = lnPlineno + 1;
                                Total += Convert.ToInt64(nosets[i].Givqty);
                                WritetoFile(lnSameLine, line6);
                                I = I + 1;
                                lnPlineno = lnPlineno + 1;
                            }
                            // The total line uses 48 trailing spaces here, one more than in the
                            // other two layouts.
                            string string1 = "|   |End of Transfer|" + Total.ToString() + PrintLine(" ", 36) + ForLast + PrintLine(" ", 48) + "|";
                            lnPlineno = lnPlineno + 3;
                            WritetoFile(lnSameLine, string1);
                            Total = 0;
                            WritetoFile(1, new string('-', 100) + "\r\n");
                        }
                    }
                }
                // Runs once after every copy of whichever layout was chosen.
                SW.Flush();
                SW.Close();
            }
            /// <summary>
            /// Builds count repeats of Char. A count of zero or less gives an empty string, and a
            /// multi-character Char is repeated whole, so ("ab", 3) gives "ababab".
            /// </summary>
            public string PrintLine(string Char, int count)
            {
                string rChar = string.Empty;
                for (int i= 0; i < count; ++i)
                {
                    rChar += Char;
                }
                return rChar;
            }
            /// <summary>
            /// Builds the default-layout heading. Seriesno must split on '#' into at least six
            /// parts, and both ExchangeName and trfQty must contain a '%'; otherwise indexing
            /// throws. Both settlement numbers pass through getNVALLAN with ExchangeCode, so only
            /// "NSE" rewrites them.
            /// </summary>
            private void PrintHeader1(string DepoName, int serialNo, string DPID, string ClientID, string ExchangeName, string trfQty, DateTime exedate, string ClosingBalance, string FinancialYear,
             string ExchangeCode, string Seriesno, string ISIN, string Depository)
            {
                string[] Gival = trfQty.Split('%');
                string volality = getNVALLAN(ExchangeCode, Gival[0], FinancialYear);
                string InsVolality = getNVALLAN(ExchangeCode, Gival[1], FinancialYear);
                string[] ClientInfo = Seriesno.Split('#');
                string[] Markets = ExchangeName.Split('%');
                string Market = Markets[0];
                string TransferMarket = Markets[1];
                // "dd-MMM-yyyy" uses the current culture's month abbreviation.
                string Exdate = exedate.ToString("dd-MMM-yyyy");
                // The transaction date is the machine's date at print time, not a value from the
                // rows.
                DateTime tt = DateTime.Today;
                string transactiondate = tt.ToString("dd-MMM-yyyy");
                lcReportHeading = "|" + DepoName + Environment.NewLine;
                // Client block parts 0 and 1 go on one line, and parts 2 to 5 on the next.
                lcReportHeading = lcReportHeading + "|" + ClientInfo[0] + "|" + ClientInfo[1] + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|" + ClientInfo[2] + "|" + ClientInfo[3] + "|" + ClientInfo[4] + "|" + ClientInfo[5] + Environment.NewLine;
                lcReportHeading = lcReportHeading + PrintLine("-", 100) + "\r\n";
                bllSerialPrefix obj = new bllSerialPrefix();
                // The reference number is the ISIN argument, then the prefix returned for that
                // value, depository and serial, then the serial itself.
                string Prefix = obj.GetSerialPrefix(ISIN, Depository, Convert.ToString(serialNo));
                Prefix = ISIN + Prefix + Convert.ToString(serialNo);
                lcReportHeading = lcReportHeading + "|Reference number     :  " + Prefix.ToString().PadRight(30) + "|DPID                  :  " + DPID + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Client ID              :  " + ClientID.PadRight(30) + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|                       " + PrintLine(" ", 30) + "|                       " + PrintLine(" ", 18) + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|" + PrintLine("-", 98) + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Market                :  " + Market.PadRight(30) + "|Transfer market       :  " + TransferMarket + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Settlement no         :  " + volality.PadRight(30) + "|Transfer settlement no:  " + InsVolality + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Execution date        :  " + Exdate.PadRight(30) + "|Transaction date       :  " + transactiondate + Environment.NewLine;
                // Column heading without a Docket column, matching the rows written by the default
                // branch.
                lcDataHeading = "|Sr No|      ISIN      |     Company      |Quantity|transaction no|" + Environment.NewLine;
                lcDataHeading = lcDataHeading + PrintLine("-", 100) + "\r\n";
                // lcDateFrom is cleared and the width is passed as 100 so GetHeading receives the
                // same settings from every header builder.
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, true, false);
            }
            /// <summary>
            /// Builds the SWITCHOVER heading. The top section shows the name, the second text, the
            /// three address values with Exchange Code and Execution date, then Depository, DPID
            /// with Closing Balance, and Client ID with today's date as Transaction date.
            /// </summary>
            private void PrintHeader(string DepoName, int serialNo, string DPID, string ClientID, string ExchangeName, string usage, DateTime ExecutionDate, string ClosingBalance, string FinancialYear,
            string Add1, string Add2, string Add3, string LedgerFTNo, string CDSL, string DepoDPID, DateTime ledgerfromdate, string ledgertodate, string DepoClientID, string ExCode)
            {
                string Exdate = ExecutionDate.ToString("dd-MMM-yyyy");
                DateTime tt = DateTime.Today;
                string transactiondate = tt.ToString("dd-MMM-yyyy");
                lcReportHeading = "|" + DepoName + "|";
                lcReportHeading = lcReportHeading + "|" + usage + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add1   "+ Add1 + "|Exchange Code        :  " + ExCode + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add2   "+ Add2 + "|Execution date        :  " + Exdate + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add3   "+ Add3 + "|                       " + PrintLine(" ", 18) + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Depository            :  " + CDSL.PadRight(30) + "|                       " + "            |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|DPID                  :  " + DepoDPID.PadRight(30) + "|Closing Balance        :  " + ClosingBalance + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Client ID              :  " + DepoClientID.PadRight(30) + "|Transaction date       :  " + transactiondate + "     |" + Environment.NewLine;
                // This column heading adds the Docket column that matches the docket field in
                // SWITCHOVER rows.
                lcDataHeading = "|Sr No|      ISIN      |     Company      |Quantity|transaction no|Docket %|" + Environment.NewLine;
                lcDataHeading = lcDataHeading + PrintLine("-", 100) + "\r\n";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, true, false);
            }
            /// <summary>
            /// Same heading as PrintHeader, except that the column heading has no Docket column,
            /// matching GIVEOUT rows.
            /// </summary>
            private void PrintHeaderGive(string DepoName, int serialNo, string DPID, string ClientID, string ExchangeName, string usage, DateTime ExecutionDate, string ClosingBalance, string FinancialYear,
            string Add1, string Add2, string Add3, string LedgerFTNo, string CDSL, string DepoDPID, DateTime ledgerfromdate, string ledgertodate, string DepoClientID, string ExCode)
            {
                string Exdate = ExecutionDate.ToString("dd-MMM-yyyy");
                DateTime tt = DateTime.Today;
                string transactiondate = tt.ToString("dd-MMM-yyyy");
                lcReportHeading = "|" + DepoName + "|";
                lcReportHeading = lcReportHeading + "|" + usage + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add1   " + Add1 + "|Exchange Code        :  " + ExCode + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add2   " + Add2 + "|Execution date        :  " + Exdate + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Add3   " + Add3 + "|                       " + PrintLine(" ", 18) + "|" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Depository            :  " + CDSL.PadRight(30) + "|                       " + "            |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|DPID                  :  " + DepoDPID.PadRight(30) + "|Closing Balance        :  " + ClosingBalance + "     |" + Environment.NewLine;
                lcReportHeading = lcReportHeading + "|Client ID              :  " + DepoClientID.PadRight(30) + "|Transaction date       :  " + transactiondate + "     |" + Environment.NewLine;
                lcDataHeading = "|Sr No|      ISIN      |     Company      |Quantity|transaction no|" + Environment.NewLine;
                lcDataHeading = lcDataHeading + PrintLine("-", 100) + "\r\n";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 100, true, true, true, false);
            }
            /// <summary>
            /// Starts a new 100-column page. Callers then reprint the heading and reset lnPlineno
            /// themselves.
            /// </summary>
            private void PGBreak()
            {
                GetPageBreak("", 100, true);
            }
            /// <summary>
            /// For Exchange "NSE" (case-sensitive), builds a seven-character code: four characters
            /// from FinancialYear followed by the last three characters of NVALLAN. Any other
            /// exchange gets NVALLAN back unchanged.
            /// </summary>
            public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
            {
                string Value = string.Empty;
                if (Exchange == "NSE")
                {
                    string SecondPortion = string.Empty;
                    if (NVALLAN.Length < 3)
                    {
                        // Short values are left-padded with zeros so that three characters can
                        // always be taken: "5" becomes "005", and an empty value becomes "000".
                        NVALLAN = NVALLAN.PadLeft(3, '0');
                    }
                    // Each character becomes a one-character string, so the pieces below join as
                    // text rather than as added character codes.
                    string[] arr = NVALLAN.Select(x => x.ToString()).ToArray();
                    // Keeps the last three characters of the settlement number, zero-padded to 3
                    // first when shorter.
                    SecondPortion = arr[NVALLAN.Length - 3] + arr[NVALLAN.Length - 2] + arr[NVALLAN.Length - 1];

                    string firstportion = FinancialYear;
                    string[] arrf = firstportion.Select(x => x.ToString()).ToArray();
                    // Takes the characters at indexes 2, 3, 7 and 8, so a nine-character value
                    // "abcdefghi" gives "cdhi". FinancialYear must have at least nine characters
                    // or this throws.
                    firstportion = arrf[2] + arrf[3] + arrf[7] + arrf[8];

                    // Joined in order: the four year characters, then the three settlement
                    // characters. For example, "cdhi" with "12345" gives "cdhi345".
                    Value = firstportion + SecondPortion;

                    return Value;
                }
                else
                {
                    return NVALLAN;
                }
            }
        }

    }
}
