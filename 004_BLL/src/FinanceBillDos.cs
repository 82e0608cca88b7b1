/*
 * Turns the rows of a DataTable into a fixed-width text cash-book report, writing through the
 * inherited DosPrinting members (WritetoFile, GetHeading, GetPageBreak, SW). PrintBody drives the
 * run: for each copy it resets the running sums, prints a header through PrintHead, writes one
 * line per row, and when the line count reaches lnPgbreak it calls PageBreak and then PrintHead
 * again. After the rows it writes the closing total lines, and it closes the writer only after
 * every copy. chkbreakup picks the layout: "N" gives an 85-column report with code, name, credit
 * and debit, and any other value gives a 187-column report with opening balance and six more
 * columns. The running sums are fields shared by all three methods, so page-break totals and the
 * "OPENING" carry-forward line show the rows printed so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

public class FinanceBillDos
{
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Set only by the constructor and passed to GetRundate before printing starts.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Only the exact value "N" selects the compact layout; anything else, including null,
        /// selects the breakup layout. The value is also appended to the first-page filter summary.
        /// </summary>
        public string chkbreakup;
        /// <summary>
        /// Each column has a pair of sums. Both members of a pair get the same additions and the
        /// same resets, so within this class they stay equal. The plain sum feeds the TOTAL and
        /// OPENING lines, and the OP sum feeds the final "Today's" line.
        /// </summary>
        double openingSum = 0, openingSumOP = 0, lncollectionSum = 0, lncollectionSumOP = 0,
                lntransferinSum = 0, lntransferinSumOP = 0, lnbankadviceSum = 0, lnbankadviceSumOP = 0,
                ldmonthSum = 0, ldmonthSumOP = 0, tlmonthSum = 0, tlmonthSumOP = 0,
                lnchequereceivedSum = 0, lnchequereceivedSumOP = 0, lnchequeissedSum = 0, lnchequeissedSumOP = 0;
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Expects a DataTable with the columns glcode, glname, opbal, cr, dr, chqIssued,
        /// chqReceived, collection, transferin and bankadvice. If tnTotcopies is zero or less, no
        /// lines are written, but the writer is still flushed and closed.
        /// </summary>
        public void PrintBody(System.Data.DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each pass prints a complete copy; for example, with tnTotcopies = 2 the body runs
            // for lnLoopCopy 0 and 1.
            for (int lnLoopCopy = 0; lnLoopCopy <= tnTotcopies - 1; lnLoopCopy++)
            {
                lnPlineno = 0;
                // Resetting here keeps each copy's totals starting from zero; without it the
                // second copy's TOTAL would include the first copy's rows.
                openingSum = 0; openingSumOP = 0; lncollectionSum = 0; lncollectionSumOP = 0;
                lntransferinSum = 0; lntransferinSumOP = 0; lnbankadviceSum = 0; lnbankadviceSumOP = 0;
                ldmonthSum = 0; ldmonthSumOP = 0; tlmonthSum = 0; tlmonthSumOP = 0;
                lnchequereceivedSum = 0; lnchequereceivedSumOP = 0; lnchequeissedSum = 0; lnchequeissedSumOP = 0;
                // Page 1 matters because PrintHead adds the filter summary on page 1 and skips the
                // OPENING line.
                lnPageno = 1; tnPageskip = 0;
                PrintHead(tcClientcode, tcClientName, tcBrCode);
                // tnPageskip is cleared just before the header; if it reads 1 afterwards, the line
                // and page counters restart even though PrintHead had set lnPlineno.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                string lcPrintStrTotal = string.Empty;
                string lcPrintStrCash = string.Empty;
                foreach (System.Data.DataRow loDataRow in loDataTable.Rows)
                {
                    // PageBreak writes the totals up to the previous row. The page number is
                    // raised before PrintHead so that it writes an OPENING line carrying those
                    // same totals onto the new page, and it resets lnPlineno.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PageBreak(loDataRow["glcode"].ToString(), loDataRow["glname"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        PrintHead(loDataRow["glcode"].ToString(), loDataRow["glname"].ToString(), "");
                    }
                    string lcOpbal = string.Empty; string lcCrbal = string.Empty;
                    string lcDrbal = string.Empty; string lcchqIssue = string.Empty;
                    string lcchqReceived = string.Empty; string lccollection = string.Empty;
                    string lctransferin = string.Empty; string lcBankadvice = string.Empty;
                    if (Convert.ToDouble(loDataRow["opbal"]) == 0) lcOpbal = ""; else lcOpbal = Convert.ToDouble(loDataRow["opbal"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["cr"]) == 0) lcCrbal = ""; else lcCrbal = Convert.ToDouble(loDataRow["cr"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["dr"]) == 0) lcDrbal = ""; else lcDrbal = Convert.ToDouble(loDataRow["dr"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["chqIssued"]) == 0) lcchqIssue = ""; else lcchqIssue = Convert.ToDouble(loDataRow["chqIssued"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["chqReceived"]) == 0) lcchqReceived = ""; else lcchqReceived = Convert.ToDouble(loDataRow["chqReceived"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["collection"]) == 0) lccollection = ""; else lccollection = Convert.ToDouble(loDataRow["collection"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["transferin"]) == 0) lctransferin = ""; else lctransferin = Convert.ToDouble(loDataRow["transferin"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    if (Convert.ToDouble(loDataRow["bankadvice"]) == 0) lcBankadvice = ""; else lcBankadvice = Convert.ToDouble(loDataRow["bankadvice"]).ToString("0.00;(0.00);", CultureInfo.InvariantCulture);
                    string lcPrintStr = string.Empty;
                    if (chkbreakup == "N")
                    {
                        // PadRight followed by Substring forces each text cell to exactly its
                        // width, so "AB" becomes "AB" plus nine spaces and names longer than 30
                        // characters are cut. Credit and debit are right-aligned in 17 and 18
                        // characters, which makes a 76-character line.
                        lcPrintStr = loDataRow["glcode"].ToString().Trim().PadRight(11).Substring(0, 11) + loDataRow["glname"].ToString().Trim().PadRight(30).Substring(0, 30) + lcCrbal.PadLeft(17) + lcDrbal.PadLeft(18) + "";
                        // Rows use lnSameLine as the first argument, while the total and rule
                        // lines use 1.
                        WritetoFile(lnSameLine, lcPrintStr);
                        lnPlineno += 1;
                        // In compact mode only cr and dr are accumulated; the other six sums stay
                        // at zero.
                        ldmonthSum += Convert.ToDouble(loDataRow["cr"]);
                        ldmonthSumOP += Convert.ToDouble(loDataRow["cr"]);
                        tlmonthSum += Convert.ToDouble(loDataRow["dr"]);
                        tlmonthSumOP += Convert.ToDouble(loDataRow["dr"]);
                    }
                    else
                    {
                        // Cell widths are 11+34+13+16+19+23+17+18+17+18, which makes 186
                        // characters. The amount columns run in this order: opening, collection,
                        // transfer-in, bank advice, cheques received, cheques issued, credit,
                        // debit.
                        lcPrintStr = loDataRow["glcode"].ToString().Trim().PadRight(11).Substring(0, 11) + loDataRow["glname"].ToString().Trim().PadRight(34).Substring(0, 34) + lcOpbal.PadLeft(13) +
                            lccollection.PadLeft(16) + lctransferin.PadLeft(19) + lcBankadvice.PadLeft(23) + lcchqReceived.PadLeft(17) + lcchqIssue.PadLeft(18) + lcCrbal.PadLeft(17) + lcDrbal.PadLeft(18) + "";
                        WritetoFile(lnSameLine, lcPrintStr);
                        lnPlineno += 1;
                        // Every one of the eight amount columns is added to both members of its
                        // pair.
                        openingSum += Convert.ToDouble(loDataRow["opbal"]);
                        openingSumOP += Convert.ToDouble(loDataRow["opbal"]);
                        lncollectionSum += Convert.ToDouble(loDataRow["collection"]);
                        lncollectionSumOP += Convert.ToDouble(loDataRow["collection"]);
                        lntransferinSum += Convert.ToDouble(loDataRow["transferin"]);
                        lntransferinSumOP += Convert.ToDouble(loDataRow["transferin"]);
                        lnbankadviceSum += Convert.ToDouble(loDataRow["bankadvice"]);
                        lnbankadviceSumOP += Convert.ToDouble(loDataRow["bankadvice"]);
                        ldmonthSum += Convert.ToDouble(loDataRow["cr"]);
                        ldmonthSumOP += Convert.ToDouble(loDataRow["cr"]);
                        tlmonthSum += Convert.ToDouble(loDataRow["dr"]);
                        tlmonthSumOP += Convert.ToDouble(loDataRow["dr"]);
                        lnchequereceivedSum += Convert.ToDouble(loDataRow["chqReceived"]);
                        lnchequereceivedSumOP += Convert.ToDouble(loDataRow["chqReceived"]);
                        lnchequeissedSum += Convert.ToDouble(loDataRow["chqIssued"]);
                        lnchequeissedSumOP += Convert.ToDouble(loDataRow["chqIssued"]);
                    }
                }
                // After the last row of a copy, the TOTAL line and the "Today's" line are each
                // framed by dashed rules matching the layout width. lcInitstring1 is written last
                // in each copy.
                if (chkbreakup == "N")
                {
                    lcPrintStrTotal = ""; WritetoFile(1, new string('-', 85));
                    // "TOTAL" plus 32 spaces fills 37 characters, and then credit and debit each
                    // take 17.
                    lcPrintStrTotal = "TOTAL" + string.Empty.PadLeft(32) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, lcPrintStrTotal); WritetoFile(1, new string('-', 85));
                    WritetoFile(1, new string('-', 85));
                    // Built from the OP sums: "Today's" plus 27 spaces, credit in 16 characters, a
                    // space, then debit in 17.
                    lcPrintStrCash = "Today's" + string.Empty.PadLeft(27) + ldmonthSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16) + " " + tlmonthSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, lcPrintStrCash); WritetoFile(1, new string('-', 85) + " "); WritetoFile(1, lcInitstring1);
                }
                else
                {
                    lcPrintStrTotal = ""; WritetoFile(1, new string('-', 187));
                    // Uses the same column order as the row lines; the first pad of 48 also covers
                    // the space taken by code and name.
                    lcPrintStrTotal = "TOTAL" + openingSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(48) + lncollectionSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16) + lntransferinSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(19) + lnbankadviceSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(23) + lnchequereceivedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + lnchequeissedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, lcPrintStrTotal);
                    WritetoFile(1, new string('-', 187));
                    WritetoFile(1, new string('-', 187));
                    // Each amount here is one character narrower than in the TOTAL line and is
                    // preceded by a space, so each column keeps the same total width.
                    lcPrintStrCash = "Today's" + openingSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(42) + " " + lncollectionSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(15) + " " + lntransferinSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18) + " " + lnbankadviceSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(22) + " " + lnchequereceivedSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16)
                                   + " " + lnchequeissedSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + " " + ldmonthSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16) + " " + tlmonthSumOP.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, lcPrintStrCash);
                    WritetoFile(1, new string('-', 187) + " ");
                    WritetoFile(1, lcInitstring1);

                }
            }
            // Runs once, after every copy has been written; any further write must go to a
            // different writer.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Sets the report heading and date range, replaces empty filter fields with defaults, and
        /// builds the filter summary for page 1. It writes the heading through GetHeading at 85 or
        /// 187 columns, and on later pages adds the OPENING line. It ends by setting the line
        /// counter.
        /// </summary>
        private void PrintHead(string lcClcode, string lcClname, string lcBrcode)
        {
            string[] exchangecodearray;
            string exchangeCodes = string.Empty;
            string[] zonecodearray;
            string zonecodes = string.Empty;
            string[] regioncodearray;
            string regioncodes = string.Empty;
            string[] branchcodearray;
            string branchcodes = string.Empty;
            string[] productcodearray;
            string productcodes = string.Empty;
            // Only report number "HTM-BR-0037" sets the heading here; any other report number
            // keeps whatever lcReportHeading already held.
            switch (lcReportNo)
            {
                case "HTM-BR-0037":
                    lcReportHeading = "CASH BOOK";
                    break;
                default:
                    break;
            }
            lcReportnumber = "REPORT NO:" + lcReportNo;
            // These defaults write to the shared fields, so they persist into later calls. A null
            // code string is not equal to string.Empty, so it stays null, and the Split calls
            // below would then throw.
            if (tcExchangecode == string.Empty) tcExchangecode = "NA"; else tcExchangecode = tcExchangecode;
            if (tcZonecode == string.Empty) tcZonecode = "NA"; else tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty) tcRegioncode = "NA"; else tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty) tcBranchcode = "NA"; else tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty) tcProductcode = "NA"; else tcProductcode = tcProductcode;
            if (tcBalanceCheck == string.Empty) tcBalanceCheck = "N"; else tcBalanceCheck = tcBalanceCheck;
            switch (lcReportNo)
            {
                case "HTM-BR-0037":
                    // lcDateFrom is rebuilt on every call for this report, so the page-1 suffix
                    // added below starts from a fresh range each time.
                    lcDateFrom = "From " + tdStartdate.ToString("dd-MM-yyyy") + " To " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    break;
                default:
                    break;
            }
            // Lists of three or more codes are cut to the first three followed by "..":
            // "01,02,03,04" and "01,02,03" both become "01,02,03..", while "01,02" stays as it is.
            exchangecodearray = tcExchangecode.Split(',');
            List<string> exchangelistcode = new List<string>(exchangecodearray);
            if (exchangelistcode.Count > 2)
            {
                exchangeCodes = exchangecodearray[0] + "," + exchangecodearray[1] + "," + exchangecodearray[2] + "..";
            }
            else
            {
                exchangeCodes = tcExchangecode;
            }
            zonecodearray = tcZonecode.Split(',');
            List<string> zonelistcode = new List<string>(zonecodearray);
            if (zonelistcode.Count > 2)
            {
                zonecodes = zonecodearray[0] + "," + zonecodearray[1] + "," + zonecodearray[2] + "..";
            }
            else
            {
                zonecodes = tcZonecode;
            }
            regioncodearray = tcRegioncode.Split(',');
            List<string> regionlistcode = new List<string>(regioncodearray);
            if (regionlistcode.Count > 2)
            {
                regioncodes = regioncodearray[0] + "," + regioncodearray[1] + "," + regioncodearray[2] + "..";
            }
            else
            {
                regioncodes = tcRegioncode;
            }
            branchcodearray = tcBranchcode.Split(',');
            List<string> branchlistcode = new List<string>(branchcodearray);
            if (branchlistcode.Count > 2)
            {
                branchcodes = branchcodearray[0] + "," + branchcodearray[1] + "," + branchcodearray[2] + "..";
            }
            else
            {
                branchcodes = tcBranchcode;
            }
            productcodearray = tcProductcode.Split(',');
            List<string> productlistcode = new List<string>(productcodearray);
            // Product codes are cut sooner than the other lists: two or more codes become the
            // first two followed by "..", so "P1,P2,P3" and "P1,P2" both print as "P1,P2..".
            if (productlistcode.Count > 1)
            {
                productcodes = productcodearray[0] + "," + productcodearray[1] + "..";
            }
            else
            {
                productcodes = tcProductcode;
            }
            if (lnPageno == 1)
            {
                // Only page 1 gets the filter summary. The exchange codes go in unshortened from
                // tcExchangecode, while the zone, region, branch and product lists use the
                // shortened forms.
                lcDateFrom = lcDateFrom + " BC's:" + tcExchangecode + ",ZC's:" + zonecodes + ",RC's:" + regioncodes + " BRCODE:" + branchcodes + " P's:" + productcodes + " EC:" + tcFirmCode + ",BC:" + tcBalanceCheck + "," + chkbreakup;
            }
            if (chkbreakup == "N")
            {
                lcDataHeading = "      CODE                            DETAIL                                 CREDIT               DEBIT";
                lcDataHeading = lcDataHeading + "                                 `€'                          `€'";
                // The width passed to GetHeading (85 here, 187 below) matches the width of the
                // dashed rules that PrintBody writes for the same layout.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 85, true, true, false, false);
            }
            else
            {
                lcDataHeading = "      CODE                            DETAIL                                   OP.Bal     CollectionsIN ";
                lcDataHeading = lcDataHeading + "    SELF TRANSFER IN       BC ADVICES     CHQ's REC/IMPST        CHQ's ISS/EXPT     COLL. CASH     PAYMENT CASH       OP.HO TRANSFERS     BC ADV/ISS      SELF TRANSFER OUT ";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 187, true, true, false, false);
            }
            // From page 2 on, the OPENING line repeats the running sums that PageBreak printed as
            // TOTAL at the foot of the previous page, so a reader can carry the figures forward.
            if (lnPageno >= 2)
            {
                if (chkbreakup == "N")
                {
                    lcPrintLine = "OPENING" + string.Empty.PadLeft(29) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18) + "";
                    WritetoFile(1, lcPrintLine);
                }
                else
                {
                    lcPrintLine = "OPENING" + openingSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(45) + lncollectionSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16) + lntransferinSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(19) + lnbankadviceSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(23) + lnchequereceivedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + lnchequeissedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, lcPrintLine);
                }
            }
            // This overrides the zero set in PrintBody, so each page holds rows until lnPlineno
            // climbs from 12 + lnExtraline to lnPgbreak.
            lnPlineno = 12 + lnExtraline;
        }
        /// <summary>
        /// Builds a TOTAL line from the plain running sums, never the OP sums, with the same widths
        /// as the final TOTAL line for the layout. It passes that line to GetPageBreak with the
        /// matching width.
        /// </summary>
        private void PageBreak(string clclcode, string cllname, string lcBrcode)
        {
            if (chkbreakup == "N")
            {
                lcPrintLine = "TOTAL" + string.Empty.PadLeft(32) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17);
                GetPageBreak(lcPrintLine, 85, true);
            }
            else
            {
                lcPrintLine = "TOTAL" + openingSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(48) + lncollectionSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(16) + lntransferinSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(19) + lnbankadviceSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(23) + lnchequereceivedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + lnchequeissedSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18) + ldmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(17) + tlmonthSum.ToString("0.00;(0.00);", CultureInfo.InvariantCulture).PadLeft(18);
                GetPageBreak(lcPrintLine, 187, true);
            }
        }
    }
}
