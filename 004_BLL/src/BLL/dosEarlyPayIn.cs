/*
 * Prints two fixed-width text reports of early pay-in simulation records through the DosPrinting
 * base, which holds the page and line counters and the writer SW. PrintBody groups records by
 * SERIAL and prints one slip per serial: a heading from GetContent_CD, one quantity row plus
 * underline per record, and a grand total line. PrintBody1 prints a numbered listing under a
 * single heading from dosHeading1. Both call GetOptionSelect first, repeat their output
 * tnTotcopies times, and flush and close SW once every copy is written. getNVALLAN formats the
 * settlement number for slip headings, and PrintLine builds the row underlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.Data;

namespace BLL
{
    /// <summary>
    /// Builds its report text with the inherited counters lnPageno, lnPlineno and lnPgbreak, so the
    /// line count kept here must match what is really written.
    /// </summary>
    public class dosEarlyPayIn : DosPrinting
    {
        /// <summary>
        /// Holds the grand total line of the current serial; it is rebuilt for each serial group.
        /// </summary>
        string earlyPayinContents = string.Empty;
        /// <summary>
        /// Counts the rows printed for the current serial; it is reset at the start of each group
        /// and printed as "Total Forms".
        /// </summary>
        int serialCount = 0;
        /// <summary>
        /// A separate DosPrinting instance used only to turn quantities into words.
        /// </summary>
        DosPrinting NoInWords = new DosPrinting();

        public dosEarlyPayIn()
        {
        }

        public void PrintBody(List<EarlyPayinSC> lstEarlyPayin, string Depositor, string DPID, DateTime ExecutionDate, string Operation, string FinancialYear, string FirmName, bool ExtraBlankLine, string Address, string DepositoryName, int tnActualDeliveries)
        {
            try
            {
                // Set once before the copy loop, so page numbers keep counting across copies and
                // serial groups.
                lnPageno = 0;
                GetOptionSelect(false, "");
                for (int i = 0; i < tnTotcopies; i++)
                {
                    lnPlineno = 15;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 15;
                        lnPageno = 1;
                    }
                    Int32 totalQty = 0;
                    var tcTempBuffer = string.Empty;

                    // Takes each distinct SERIAL once, in order of first appearance; an empty list
                    // prints no slips but still gets the page break after the loop.
                    foreach (var item in lstEarlyPayin.GroupBy(x => new { x.SERIAL }).Select(y => y.Key))
                    {
                        // Rows of this serial, kept in the order of the input list.
                        var ven = lstEarlyPayin.Where(x => x.SERIAL.Equals(item.SERIAL)).ToList();
                        lnPlineno = 15;
                        serialCount = 0;
                        // The slip heading takes its DP, market, settlement and prefix fields from
                        // the first row of the group.
                        GetContent_CD(DepositoryName, Depositor, Convert.ToInt64(ven[0].SERIAL), DPID, ven[0].CCMPOOLACCTID, ven[0].CMAINMEMBER, ven[0].CMARKETTYPE, Convert.ToString(ven[0].NVALLAN), ExecutionDate, ven[0].COPERATION, FinancialYear, ven[0].CEXCHCODE, FirmName, Address, ven[0].CPREFIX);

                        for (int j = 0; j < ven.Count; j++)
                        {
                            // Checked before each row is written; the heading is printed again on
                            // the new page, with fields taken from the current row of the same
                            // serial.
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                lnPlineno = 15;
                                GetContent_CD(DepositoryName, Depositor, Convert.ToInt64(ven[j].SERIAL), DPID, ven[j].CCMPOOLACCTID, ven[j].CMAINMEMBER, ven[j].CMARKETTYPE, Convert.ToString(ven[j].NVALLAN), ExecutionDate, ven[j].COPERATION, FinancialYear, ven[j].CEXCHCODE, FirmName, Address, ven[j].CPREFIX);
                            }
                            int totinvqty = 0;
                            string totalQtyInWords = string.Empty;
                            string totalQtyInNumeric = string.Empty;
                            // A value of 1 prints the GIVQTY column; any other value prints
                            // NSPLITQTY. The same number feeds the words column and the running
                            // total.
                            if (tnActualDeliveries == 1)
                            {
                                totinvqty = Convert.ToInt32(ven[j].GIVQTY);
                                totalQtyInWords = NoInWords.GetNoInWords(totinvqty);
                                totalQtyInNumeric = Convert.ToString(ven[j].GIVQTY);
                            }
                            else
                            {
                                totinvqty = Convert.ToInt32(ven[j].NSPLITQTY);
                                totalQtyInWords = NoInWords.GetNoInWords(totinvqty);
                                totalQtyInNumeric = Convert.ToString(ven[j].NSPLITQTY);
                            }

                            // The scrip name is padded to 20 and then cut to 20, so the Substring
                            // never throws and longer names lose their tail. The quantity is
                            // right-aligned in 13 columns, e.g. 500 becomes ten spaces then "500".
                            tcTempBuffer = "|" + (Convert.ToString(ven[j].ISINCODE).Trim().PadRight(13)) + "|" + Convert.ToString(ven[j].SHORTSCRIP).Trim().PadRight(20).Substring(0, 20) + totalQtyInNumeric.Trim().PadLeft(13) + "|" + Convert.ToString(totalQtyInWords).Trim().PadRight(12) + "    |\n";
                            lnPlineno = lnPlineno + 1;
                            // The optional blank line is counted as well, so page breaks still
                            // fall in the right place.
                            if (ExtraBlankLine)
                            {
                                tcTempBuffer = tcTempBuffer + "\n";
                                lnPlineno = lnPlineno + 1;
                            }
                            // The underline is 124 wide, the same width given to GetHeading and
                            // GetPageBreak.
                            tcTempBuffer = tcTempBuffer + PrintLine("_", 124) + "\n";
                            lnPlineno = lnPlineno + 1;
                            totalQty = totalQty + totinvqty;

                            // Once fewer than five lines are left before lnPgbreak and more rows
                            // follow, a page total line is added and the counter jumps by 5. With
                            // lnPgbreak 60, a counter of 56 becomes 61, so the next row triggers
                            // the page break.
                            if (lnPlineno > lnPgbreak - 5)
                            {
                                if (j < ven.Count - 1)
                                {
                                    tcTempBuffer = tcTempBuffer + "|                                      TOTAL PAGE QUANTITY  : SET ON " + FirmName + "   |" + "\n";
                                    lnPlineno = lnPlineno + 5;
                                }
                            }

                            // The row, its underline and any page total go out in one write, after
                            // the line counter has been updated.
                            WritetoFile(lnSameLine, tcTempBuffer);
                            // Counts every row of the serial, whichever page it falls on.
                            serialCount++;
                        }
                        // After the last row of a serial, the page and line counters move on
                        // before the grand total is written.
                        lnPageno = lnPageno + 1;
                        lnPlineno = lnPlineno + 1;
                        earlyPayinContents = string.Empty; ;
                        earlyPayinContents += "\n";
                        // totalQty sums the chosen quantity over every row of this serial, across
                        // pages, and serialCount is its row count.
                        earlyPayinContents = "|                                      GRAND TOTAL PAGE QUANTITY  : " + totalQty.ToString() + " |                Total Forms : " + serialCount.ToString() + " |            INSERTING NOT REQUIRED     AFFIX EDIS SEAL ON " + FirmName + "   |" + "\n";
                        WritetoFile(lnSameLine, earlyPayinContents);
                        // Reset so that the next serial's total starts from zero.
                        totalQty = 0;
                    }
                    // The jump of 7 and the page break make each copy end on a page break.
                    lnPlineno = lnPlineno + 7;
                    GetPageBreak();
                }

                // SW is flushed and closed only after all copies and serials are written.
                SW.Flush();
                SW.Close();
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }

        /// <summary>
        /// Builds the report heading and the column heading strings, then passes both to GetHeading
        /// with width 124. It is called at the start of each serial and after each page break in
        /// PrintBody.
        /// </summary>
        private void GetContent_CD(string DepositoryName, string Depositor, long serialnumer, string DPID, string DepositoryAccount, string IsManualMarket, string MarketType, string NVALLAN, DateTime OrderDate, string Operation, string FinancialYear, string Exchange, string FirmName, string Address, string Prefix)
        {
            gcSetUpRunDate = false;
            gcSetUpRunTime = false;
            // The settlement number printed in the heading goes through getNVALLAN, so for BSE it
            // becomes year digits plus three digits.
            string transactionNumber = getNVALLAN(Exchange, NVALLAN, FinancialYear);
            string runDate = OrderDate.ToString("dd/MM/yyyy");
            // runTime comes from today's date in dd/MM/yyyy form and holds no time of day.
            DateTime rundtTime = DateTime.Today;
            string runTime = rundtTime.ToString("dd/MM/yyyy");
            // Address must split on '#' into at least six parts; with fewer, the indexing below
            // throws IndexOutOfRangeException.
            var addSplit = Address.Split('#');
            lcReportHeading = DepositoryName + "\n";
            lcReportHeading = lcReportHeading + "|" + addSplit[0] + "\n";
            lcReportHeading = lcReportHeading + "|" + addSplit[1] + "|" + addSplit[2] + "|" + addSplit[3] + "|" + addSplit[4] + "|" + addSplit[5] + "\n";
            lcReportHeading = lcReportHeading + "      PAY-IN SIMULATION SLIP                                          \n";
            bllSerialPrefix bllSerial = new bllSerialPrefix();
            // The text returned by bllSerialPrefix is placed between Prefix and the serial number.
            string OderNoAttatched = bllSerial.GetSerialPrefix(Prefix, Depositor, Convert.ToString(serialnumer));
            // The left-hand values are padded to 30 so the right-hand column lines up across the
            // heading rows.
            lcReportHeading = lcReportHeading + "|                                              SERIAL NO  :  " + Prefix + OderNoAttatched + Convert.ToString(serialnumer).PadRight(30) + "|        DATE : " + DPID + "\n";
            lcReportHeading = lcReportHeading + "|                                               DP ID     :  " + DepositoryAccount.PadRight(30) + "|         PAGE     : " + FirmName + "\n";
            lcReportHeading = lcReportHeading + "|                                               CLIENT ID :  " + runDate.PadRight(30) + "|        TIME  : " + runTime + "\n";
            lcReportHeading = lcReportHeading + "|                                               DP NAME   :  " + MarketType.PadRight(30) + "|         USER     : " + transactionNumber + " |      \n";
            // Only the exact fourteen-zero string counts as a normal market; any other value, null
            // included, prints the manual market block.
            if (IsManualMarket == "00000000000000")
            {
                lcReportHeading = lcReportHeading + "                        MARKET TYPE : NORMAL MARKET                                                    \n";
            }
            else
            {
                lcReportHeading = lcReportHeading + "                        MARKET TYPE : MANUAL MARKET                                      \n";
                string marketCode = string.Empty;
                // Only "N" gives the code NEW; any other operation prints NORMAL.
                if (Operation == "N") marketCode = "NEW"; else marketCode = "NORMAL";
                lcReportHeading = lcReportHeading + "                        MARKET CODE : " + marketCode + "                                                     \n";
            }
            lcReportHeading = lcReportHeading + "---------------------------------------------------------------------------------------------------------       \n";
            lcDataHeading = "| SCRIP CODE   |  SHORT DESCRIPTION        |  PAGE           |   SPLIT QUANTITY    |   QUANTITY     |\n";
            lcDataHeading = lcDataHeading + "|              |                           |                 |         NUMERIC     |      WORD      |\n";
            lcDataHeading = lcDataHeading + "-----------------------------------------------------------------------------------------------------     \n";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 124, false, false, true, false);
        }

        /// <summary>
        /// For BSE, returns four financial-year digits followed by the last three characters of the
        /// settlement number. For example, "2023-2024" with "45" gives "2324" + "045" = "2324045".
        /// </summary>
        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string final = string.Empty;
            if (Exchange == "BSE")
            {
                string finalVoucherNumber = string.Empty;
                // A one- or two-character settlement number is padded to three with leading zeros, so
                // "45" becomes "045". An empty value is not padded, and indexing
                // Length - 3 below then throws IndexOutOfRangeException.
                if (NVALLAN.Length == 1 || NVALLAN.Length == 2)
                {
                    NVALLAN = NVALLAN.PadLeft(3, '0');
                }
                var contentNamallan = NVALLAN.Select(x => x.ToString()).ToArray();
                // Only the last three characters are kept, so "12345" gives "345".
                finalVoucherNumber = contentNamallan[NVALLAN.Length - 3] + contentNamallan[NVALLAN.Length - 2] + contentNamallan[NVALLAN.Length - 1];

                string y = FinancialYear;
                var finYear = y.Select(x => x.ToString()).ToArray();
                // Takes the characters at positions 2, 3, 7 and 8, so FinancialYear needs at least
                // nine characters or the indexing throws IndexOutOfRangeException.
                y = finYear[2] + finYear[3] + finYear[7] + finYear[8];
                final = y + finalVoucherNumber;
                return final;
            }
            else
            {
                // Any other exchange gets the value back unchanged, null included.
                return NVALLAN;
            }
        }

        private void GetPageBreak()
        {
            // Every page break in this class goes through here with an empty argument and width
            // 124.
            base.GetPageBreak("", 124, true);
        }

        /// <summary>
        /// Repeats Char count times; a count of zero or less returns an empty string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string ret = string.Empty;
            for (int i = 0; i < count; i++)
            {
                ret = ret + Char;
            }

            return ret;
        }

        /// <summary>
        /// Prints a numbered listing of all records, with no grouping by serial, under one heading
        /// per copy.
        /// </summary>
        public void PrintBody1(List<EarlyPayinSC> lstEarlypayin, string RunDate, string RunTime, string tcCompnayName, string Address, string CompAdd1, string add1, string add2)
        {
            try
            {
                GetOptionSelect(false, "");
                for (int i = 0; i < tnTotcopies; i++)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 10;
                        lnPageno = 1;
                    }
                    // The heading is written once per copy and is not repeated after a page break.
                    dosHeading1(lstEarlypayin, RunDate, RunTime, tcCompnayName, Address, CompAdd1, add1, add2, lnPageno);
                    for (int j = 0; j < lstEarlypayin.Count; j++)
                    {
                        // A break here writes only a newline and sets the line to 15. It does not
                        // call GetPageBreak or reprint the heading.
                        if (lnPlineno >= lnPgbreak)
                        {
                            string ContentsData = "\n";
                            WritetoFile(lnSameLine, ContentsData);
                            lnPageno = lnPageno + 1;
                            lnPlineno = 15;
                        }
                        // A null or blank stock code leaves the ISIN column empty.
                        string isinValue = (lstEarlypayin[j].CSTKCODE != null && !string.IsNullOrWhiteSpace(lstEarlypayin[j].CSTKCODE)) ? lstEarlypayin[j].CSTKCODE.Trim() : "";
                        // The row number is j + 1, so rows are numbered from 1 and the numbering
                        // starts again with each copy.
                        string HeadingData = "|" + Convert.ToString(j + 1).PadRight(7) + "|" + isinValue.PadRight(13) + "|" + Convert.ToString(lstEarlypayin[j].SHORTSCRIP).Trim().PadRight(20).Substring(0, 20) + "|" + (!string.IsNullOrWhiteSpace(lstEarlypayin[j].CALLOCCODE) ? lstEarlypayin[j].CALLOCCODE.Trim() : "").PadLeft(10) + "|" + Convert.ToString(lstEarlypayin[j].GIVQTY).Trim().PadLeft(12);
                        lnPlineno = lnPlineno + 1;
                        // A row that reaches lnPgbreak gets a closing "    |" and is written by
                        // WritetoFile(1, ...), followed by a newline at lnPlineno. Other rows get
                        // a newline and are written at lnSameLine.
                        if (lnPlineno >= lnPgbreak)
                        {
                            WritetoFile(1, HeadingData + "    |");
                            WritetoFile(lnPlineno, "\n");
                        }
                        else
                        {
                            HeadingData = HeadingData + "\n";
                            WritetoFile(lnSameLine, HeadingData);
                        }
                    }
                }
                SW.Flush();
                SW.Close();
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }

        /// <summary>
        /// Prints the listing heading from the RunDate and RunTime passed in and the given page
        /// number. DP ID, settlement number and market type come from the first record, so an empty
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        private void dosHeading1(List<EarlyPayinSC> lstEarlypayin, string RunDate, string RunTime, string tcCompnayName, string Address, string CompAdd1, string add1, string add2, int pageNo)
        {
            var addSplit = Address.Split('#');
            string runTime;
            DateTime rundtTime = DateTime.Now;
            runTime = rundtTime.ToString("dd/MM/yyyy");
            string HeadingData = "|RUN DATE : " + RunDate + "  RUN TIME : " + RunTime + "  PAGE : " + pageNo.ToString() + "\n";
            HeadingData += "|";
            HeadingData = HeadingData + tcCompnayName + "\n";
            HeadingData = HeadingData + CompAdd1 + "\n";
            HeadingData = HeadingData + add1 + "\n";
            HeadingData = HeadingData + add2 + " |      \n";
            HeadingData += "------------------------------------------------------------------------------------------------------------\n";
            HeadingData += "|                         EDIS EARLY PAY-IN SIMULATION                                              \n";
            HeadingData += "|                         SIMULATION DETAILS                                                        \n";
            HeadingData += "|                                                                                                   \n";
            HeadingData += "------------------------------------------------------------------------------------------------------------\n";
            HeadingData = HeadingData + "|                      DP ID : " + lstEarlypayin[0].CCMPOOLACCTID + "   SETTLEMENT NO : " + lstEarlypayin[0].NVALLAN.ToString() + "|" + lstEarlypayin[0].CMARKETTYPE + "\n";
            HeadingData += "------------------------------------------------------------------------------------------------------------\n";
            HeadingData += "|  NO    | ISIN CODE   |  SHORT DESCRIPTION    |   DR ACCT   | SPLIT QTY    |\n";
            HeadingData += "------------------------------------------------------------------------------------------------------------\n";
            HeadingData = HeadingData + "|FOR : " + tcCompnayName + " |      \n";
            HeadingData += "------------------------------------------------------------------------------------------------------------\n";
            HeadingData += "\n";
            // The whole heading goes out in one write at lnSameLine, before the first row.
            WritetoFile(lnSameLine, HeadingData);
        }
    }

}
