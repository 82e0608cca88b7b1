/*
 * Prints fixed-width text reports of transfer instructions, client rows and beneficiary reject
 * rows through the page, heading and file helpers inherited from DosPrinting. Each public Print
 * method reads the options, stores the option type in lcOptType, then for each copy writes
 * headings, padded pipe-separated rows and footers, and finally flushes and closes SW.
 * PrintHeading and PrintFooter pick their layout either from lcOptType or from a fixed marker
 * string passed as optionType, so the same marker must reach both. The line counter lnPlineno is
 * shared with the base class and is compared with lnPgbreak to decide when to close one page and
 * head the next.
 */
using System;
using Model;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using DAL;

namespace BLL
{
    public class DosNormalInst : DosPrinting
    {
        /// <summary>
        /// Running signed sum of GIVQTY for the current serial; PrintFooter(2) prints its absolute
        /// value and PrintBody then resets it to zero.
        /// </summary>
        private double tnNetvalue = 0d;
        /// <summary>
        /// Row number within the current serial, restarted at each new serial and printed by the
        /// totals footer as the entry count.
        /// </summary>
        private int tnsrno = 0;
        /// <summary>
        /// Set by each public Print method before any heading or footer call, because PrintHeading
        /// and PrintFooter read it to choose the instruct or client layout and width.
        /// </summary>
        private string lcOptType  = string.Empty;


        /// <summary>
        /// Keeps the user object so headings can print its FinancialYear and footers its
        /// CompanyName.
        /// </summary>
        public DosNormalInst(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

         
        modUser CurrUserObj { get; set; }

        #region Printbody
        /// <summary>
        /// Prints one block per distinct SERIAL, each with its own heading, rows, page breaks and
        /// totals footer, and repeats the whole run tnTotcopies times.
        /// </summary>
        public void PrintBody(List<ModBentoClientSC> _poapain, string OptionType)
        {
            GetOptionSelect(false, "");
            lcOptType = OptionType;
            string lcPrintLineBuffer = string.Empty;

            for (int lnLoop = 0; lnLoop <= tnTotcopies - 1; lnLoop++)
            {
                // Counters restart for each copy so every copy begins again at page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // Keeps the first row of each SERIAL group; LINQ GroupBy yields groups in order of
                // first appearance, so the blocks follow the input order.
                var vpoapainlinenoselect = from poapainT in _poapain
                                           group poapainT by new { poapainT.SERIAL }
                                               into goup1
                                           select goup1.First();


                foreach (ModBentoClientSC gpoapain in vpoapainlinenoselect)
                {
                    // Collects every row of this serial, including the one used for the heading.
                    var vpoapainselect = _poapain.Where(lbvpoapainselect => lbvpoapainselect.SERIAL.Equals(gpoapain.SERIAL)).ToList();


                    PrintHeading(gpoapain.SERIAL, (gpoapain.CFROMDPCODE + "~" + gpoapain.CFROMDPID), gpoapain.CPREFIX);

                    tnsrno = 0;
                    foreach (ModBentoClientSC gpoapain1 in vpoapainselect)
                    {
                        // Quantity in words uses the magnitude only, so -150 and 150 give the same
                        // text.
                        string lcdescription = GetNoInWords(Math.Abs(gpoapain1.GIVQTY)).ToString();
                        var lcdes = lcdescription;
                        string[] arrParameter = new string[2];
                        // Words longer than 52 characters are split into two parts; for example, a
                        // 70-character text gives 52 characters in arrParameter[0] and the
                        // remaining 18 in arrParameter[1]. Otherwise arrParameter[1] stays null
                        // and no continuation line is written.
                        if (lcdes.Length > 52)
                        {
                            int intStartIndex = 0;
                            int intStringLen;
                            for (int j = 0; j < 2; j++)
                            {
                                intStartIndex = intStartIndex;
                                intStringLen = (j == 0 ? 52 : lcdes.Length - 52);
                                arrParameter[j] = lcdes.Substring(intStartIndex, intStringLen);
                                intStartIndex += 52;
                            }
                        }
                        else
                        {
                            arrParameter[0] = lcdes;
                        }


                        llBottomconfirmation = false;
                        tnsrno = tnsrno + 1;
                        if (lcOptType.Equals("instruct"))
                        {

                            // Every field is trimmed, padded and then cut to its column width, so
                            // long values are truncated and the columns stay aligned. A quantity
                            // of 150 prints as " 150.00" in a 7-wide column, and a zero quantity
                            // prints as blanks.
                            lcPrintLineBuffer = lcCondensemode + tnsrno.ToString().PadLeft(6).Substring(0, 6) + "|" + Convert.ToString(gpoapain1.ISINCODE).Trim().PadRight(12).Substring(0, 12) + "|" + Convert.ToString(gpoapain1.SHORTSCRIP).Trim().PadRight(20).Substring(0, 20) + "|" + Convert.ToString(gpoapain1.DPID + "-" + gpoapain1.DPCODE).Trim().PadRight(20).Substring(0, 20) + "|" + (!Convert.ToString(gpoapain1.GIVQTY).Equals("0") ? Convert.ToDouble(gpoapain1.GIVQTY).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + "|" + arrParameter[0].ToString().Trim().PadRight(56) + "|" + Convert.ToString(gpoapain1.CLIENTNAME).Trim().PadRight(12).Substring(0, 12) + "~";

                            if (!string.IsNullOrEmpty(arrParameter[1]))
                            {
                                // The 69 spaces equal the combined width of the columns before the
                                // instruction column (6+1+12+1+20+1+20+1+7), so the continuation's
                                // '|' lines up with that column's separator.
                                lcPrintLineBuffer = lcPrintLineBuffer + lcCondensemode + "".PadRight(69) + "|" + arrParameter[1].ToString() + "~";
                            }

                            if (tnConfirmation.Equals(1))
                            {
                                // With confirmation on, an extra segment prints the depository
                                // name indented by 41 spaces.
                                lcPrintLineBuffer = lcPrintLineBuffer + lcCondensemode + "".PadRight(41) + gpoapain1.CDEPOSITORYNAME + "~";
                            }

                            if (tnSingleline.Equals(1))
                            {
                                // Single-line mode appends an empty '~'-terminated segment after
                                // the row.
                                lcPrintLineBuffer = lcPrintLineBuffer + "~";
                            }
                        }
                        else
                        {
                            lcPrintLineBuffer = lcCondensemode + tnsrno.ToString().PadLeft(4).Substring(0, 4) + "|" + Convert.ToString(gpoapain1.DPCODE).Trim().PadRight(10).Substring(0, 10) + "|" + Convert.ToString(gpoapain1.DPID).Trim().PadRight(10).Substring(0, 10) + "|" + Convert.ToString(gpoapain1.CLIENTNAME).Trim().PadRight(10).Substring(0, 10) + "|" + Convert.ToString(gpoapain1.ISINCODE).Trim().PadRight(12).Substring(0, 12) + "|" + Convert.ToString(gpoapain1.SHORTSCRIP).Trim().PadRight(13).Substring(0, 13) + "|" + (!Convert.ToString(gpoapain1.GIVQTY).Equals("0") ? Convert.ToDouble(gpoapain1.GIVQTY).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + "|" + arrParameter[0].ToString().Trim().PadRight(25) + "~";

                            if (!string.IsNullOrEmpty(arrParameter[1]))
                            {
                                lcPrintLineBuffer = lcPrintLineBuffer + lcCondensemode + "".PadRight(73) + "|" + arrParameter[1].ToString() + "~";
                            }

                            if (tnConfirmation.Equals(1))
                            {
                                lcPrintLineBuffer = lcPrintLineBuffer + lcCondensemode + "".PadRight(41) + gpoapain1.CDEPOSITORYNAME + "~";
                            }

                            if (tnSingleline.Equals(1))
                            {
                                lcPrintLineBuffer = lcPrintLineBuffer + "~";
                            }
                        }
                       
                        // A dash rule separates rows, 156 wide for instruct and 108 otherwise,
                        // matching the widths given to GetHeading and GetPageBreak.
                        lcPrintLineBuffer = lcPrintLineBuffer + lcCondensemode + new string('-', lcOptType.Equals("instruct") ? 156 : 108) + "~";

                        // Adds the signed quantity, so rows of 100 and -30 total 70 and the footer
                        // prints 70.00.
                        tnNetvalue = tnNetvalue + gpoapain1.GIVQTY;

                        WritetoFile(lnSameLine, lcPrintLineBuffer);

                        // Counts the row plus the dash rule, and one more line when the words
                        // wrapped.
                        lnPlineno = lnPlineno + (!string.IsNullOrEmpty(arrParameter[1]) ? 3 : 2);
                        if (lnPlineno >=lnPgbreak)
                        {
                            // A mid-block footer without totals is printed before the same
                            // serial's heading is repeated on the next page.
                            PrintFooter(1);
                            lnPageno = lnPageno + 1;
                            PrintHeading(gpoapain.SERIAL, gpoapain.CFROMDPCODE + "~" + gpoapain.CFROMDPID, gpoapain.CPREFIX);
                        }
                    }

                    // Closes the serial with a footer that includes the total quantity and the
                    // entry count.
                    PrintFooter(2);

                    tnNetvalue = 0d;
                }
            }

            SW.Flush();
            SW.Close();
        }
        #endregion Printbody

        #region Printbody
        /// <summary>
        /// Prints every client row on one line each, under the heading chosen by the fixed marker
        /// string, and repeats the output tnTotcopies times.
        /// </summary>
        public void PrintClient(List<ModBentoClientSC> _poapain,string OptionType)
        {
            GetOptionSelect(false, "");
            lcOptType = OptionType;
            string lcPrintLineBuffer = string.Empty;

            for (int lnLoop = 0; lnLoop <= tnTotcopies - 1; lnLoop++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // With a marker string, PrintHeading uses only that marker, so the serial, DP and
                // prefix arguments here and on page breaks do not affect the heading.
                PrintHeading(0, "- ", "", "234556789987AXYL");

                llBottomconfirmation = false;

                foreach (ModBentoClientSC gpoapain1 in _poapain)
                {
                    // The page is checked before each row is written, so a row never starts past
                    // lnPgbreak.
                    if (lnPlineno >= lnPgbreak)
                    {
                        
                        PrintFooter(1, "234556789987AXYL");
                        lnPageno = lnPageno + 1;
                        PrintHeading(gpoapain1.SERIAL, gpoapain1.CFROMDPCODE + "- " + gpoapain1.CFROMDPID, gpoapain1.CPREFIX, "234556789987AXYL");
                    }


                    // Market rate and value, like quantity, print as blanks when zero and
                    // otherwise as invariant-culture two-decimal numbers, right-aligned in 8 and
                    // 13 columns.
                    lcPrintLineBuffer = lcCondensemode + gpoapain1.CLIENTOCODE.ToString().PadRight(11).Substring(0, 11) + "|" +
                                  Convert.ToString(gpoapain1.CLIENTNAME).Trim().PadRight(30).Substring(0, 30) + "|" +
                                  Convert.ToString(gpoapain1.COMPCODE).Trim().PadRight(11).Substring(0, 11) + "|" + Convert.ToString(gpoapain1.SHORTSCRIP).Trim().PadRight(21).Substring(0, 21) + "|" +
                                  (!Convert.ToString(gpoapain1.GIVQTY).Equals("0") ? Convert.ToDouble(gpoapain1.GIVQTY).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + "|" +
                                  Convert.ToString(gpoapain1.CDESCRIPTION).Trim().PadRight(30).Substring(0, 30) + "|" +
                                  (!Convert.ToString(gpoapain1.NMARKETRATE).Equals("0") ? Convert.ToDouble(gpoapain1.NMARKETRATE).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + "|" +
                                  (!Convert.ToString(gpoapain1.NMARKETVALUE).Equals("0") ? Convert.ToDouble(gpoapain1.NMARKETVALUE).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + "~";

                    WritetoFile(lnSameLine, lcPrintLineBuffer);

                    // Each client row takes exactly one line, so the counter goes up by one.
                    lnPlineno = lnPlineno + 1;

                 }

                // Without totals, the marker footer only passes an empty line and width 141 to
                // GetPageBreak.
                PrintFooter(1, "234556789987AXYL");
            }

            SW.Flush();
            SW.Close();
        }
        #endregion Printbody
        
        #region Printbody
        /// <summary>
        /// Prints beneficiary rows one per line under the heading chosen by the second marker
        /// string, with the same copy loop and page-break check as PrintClient.
        /// </summary>
        public void PrintPayWrong(List<getPOAtoNBFCBeneficiary> _poapain, string OptionType)
        {
            GetOptionSelect(false, "");
            lcOptType = OptionType;
            string lcPrintLineBuffer = string.Empty;

            for (int lnLoop = 0; lnLoop <= tnTotcopies - 1; lnLoop++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
               
                PrintHeading(0, "- ", "", "modUser gmodUserObj1");

                llBottomconfirmation = false;

                foreach (getPOAtoNBFCBeneficiary gpoapain1 in _poapain)
                {
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintFooter(1, "modUser gmodUserObj1");
                        lnPageno = lnPageno + 1;
                        PrintHeading(0, "", "", "modUser gmodUserObj1");
                    }


                    // Column widths here (10, 29, 10, 10, 45) differ from the client report; each
                    // field is cut to fit.
                    lcPrintLineBuffer = lcCondensemode + gpoapain1.CCLIENTCODE.ToString().PadRight(10).Substring(0, 10) + "|" +
                                  Convert.ToString(gpoapain1.CCLIENTNAME).Trim().PadRight(29).Substring(0, 29) + "|" +
                                  Convert.ToString(gpoapain1.CFROMDPID).Trim().PadRight(10).Substring(0, 10) + "|" + Convert.ToString(gpoapain1.CFROMDPCODE).Trim().PadRight(10).Substring(0, 10) + "|" +
                                   Convert.ToString(gpoapain1.CDESCRIPTION).Trim().PadRight(45).Substring(0, 45) + "~";

                    WritetoFile(lnSameLine, lcPrintLineBuffer);

                    lnPlineno = lnPlineno + 1;

                }

                PrintFooter(1, "modUser gmodUserObj1");
            }

            SW.Flush();
            SW.Close();
        }
#endregion Printbody


        #region Printheading
        /// <summary>
        /// Without optionType, the heading depends on lcOptType and on the serial and DP text; with
        /// one of the two marker strings, it prints that report's fixed heading. Every branch sets
        /// lnPlineno to 12 plus lnExtraline.
        /// </summary>
        private void PrintHeading(double SERIAL, string cfromdpid, string cfromdpprefix, string optionType = null)
        {
            if(optionType == null)
            {
                if (lcOptType.Equals("instruct"))
                    lcDataHeading = lcCondensemode + "SrNo.|ISIN NO.      |SECURITY             |BOID/CLIDPCODE      |QTY    |INSTRUCTION DETAILS                                      |COUNTER PARTYNAME";
                else
                    lcDataHeading = lcCondensemode + "SrNo.|DPCODE   |DPID      |CLIENT  |ISIN NO.     |SCRIPNAME    |QTY    |REASON            ";

                string lcsrno = string.Empty;
                string[] FromDpInstruction;


                // With a prefix, the transaction number is the prefix padded to 4 followed by the
                // serial zero-padded to 8 digits (12 when tcSettlementNo is "010"); for example,
                // prefix "AB" and serial 123 give "AB  00000123".
                if (!string.IsNullOrEmpty(cfromdpprefix))
                {
                    string lcprefixsrno = cfromdpprefix.PadRight(4, ' ');
                    string lcgtrnslipno = Convert.ToString(SERIAL).PadLeft(tcSettlementNo.Equals("010") ? 12 : 8, '0');
                    lcsrno = lcprefixsrno + lcgtrnslipno;
                }
                else
                {
                    lcsrno = Convert.ToString(SERIAL);
                }

                // Callers pass the DP code and DP id joined by '~', so index 0 is the code and
                // index 1 is the id; with settlement "010" the id and code are joined ahead of a
                // further "-id".
                FromDpInstruction = cfromdpid.Split('~');

                lcDateFrom = tcBrCode + "|" + tcProductcode + "|" + (lcOptType.Equals("instruct") ? "INSTRUCTION" : "CLIENT") + "|" + this.CurrUserObj.FinancialYear + "|TranNo:" + lcsrno + "-" + (tcSettlementNo.Equals("010") ? FromDpInstruction[1] + FromDpInstruction[0] : FromDpInstruction[0]) + "-" + FromDpInstruction[1] + "|CLIENT NAME:" + tcClientName + "|DATE:" + this.tdStartdate.ToString("dd-MMM-yyyy").PadRight(15) + "| - Page:";
                GetHeading(lcReportnumber, string.Empty, lcDataHeading, lcDateFrom, (lcOptType.Equals("instruct") ? 156 : 108), false, true, false, true);

                // Starts the page body count after the heading lines plus any extra lines.
                lnPlineno = 12 + lnExtraline;
            }
            else if (optionType == "234556789987AXYL")
            {
                // The marker selects a fixed report title and column heading; the 141 given to
                // GetHeading matches the width used by PrintFooter for this marker.
                lcReportnumber = "                                    NSDL TRANSACTION REJECT REPORT                                                                                               TR-C002"; 
                lcDataHeading = lcCondensemode + "  BOID          |  JOINT-1NAME    |    JOINT-2NAME    |                    RESONREJECT                       ";
                lcDateFrom = tcBrCode + "|" + tcProductcode + "|" + "|" + this.CurrUserObj.FinancialYear + "|ADDHOLDER REJECT";

                GetHeading(lcReportnumber, string.Empty, lcDataHeading, lcDateFrom, 141, false, true, true, true);

                lnPlineno = 12 + lnExtraline;
            }
            else if (optionType == "modUser gmodUserObj1")
            {
                // The second marker uses width 104, which PrintFooter also selects for it.
                lcReportnumber = "                                    NSDL TRANSACTION REJECT REPORT                                         TR-C003";
                lcDataHeading = lcCondensemode + "  BOID          |       CLIENTNAME          |         CDSLIDNO                                                              ";
                lcDateFrom = tcBrCode + "|" + tcProductcode + "|" + "|" + this.CurrUserObj.FinancialYear + "";

                GetHeading(lcReportnumber, string.Empty, lcDataHeading, lcDateFrom, 104, false, true, true, true);

                lnPlineno = 12 + lnExtraline;
            }
        }
        #endregion Printheading

        #region PrintFooter
        /// <summary>
        /// tncheck 2 adds the totals line ahead of the signature line; any other value prints only
        /// the signature line. Marker calls skip both and pass an empty line to GetPageBreak.
        /// </summary>
        private void PrintFooter(int tncheck, string optionType = null)
        {

            lcPrintLine = string.Empty;

            if (optionType == null)
            {
                if (tncheck == 2)
                {
                    // Totals come from tnNetvalue and tnsrno, so this must run before PrintBody
                    // resets tnNetvalue or moves to the next serial.
                    if (lcOptType.Equals("instruct"))
                        lcPrintLine = "TOTAL QTY:" + Math.Abs(tnNetvalue).ToString("###,###,##00.00") + "   TOTAL ENTRIES:" + tnsrno + "~";
                    else
                        lcPrintLine = "TOTAL ENTRIES:" + tnsrno + "   TOTAL QTY:" + Math.Abs(tnNetvalue).ToString("###,###,##00.00") + "~";
                }

                lcPrintLine = lcPrintLine + "Signature of Authorised Officer       " + CurrUserObj.CompanyName + "       SPONSOR SIGNATURE/SEAL";
                // Reserves six lines for the footer in the shared line count.
                lnPlineno = lnPlineno + 6;
                GetPageBreak(lcPrintLine, lcOptType.Equals("instruct") ? 156 : 108, true);
            }
            else
                GetPageBreak(lcPrintLine, optionType == "modUser gmodUserObj1" ? 104 : 141, true);
        }
        #endregion
    }
}
