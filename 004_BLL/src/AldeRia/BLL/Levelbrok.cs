/*
 * Writes a fixed-width text ledger of per-client totals, one block for each requested copy, using
 * the DosPrinting base for headings, page breaks and file output. PrintBody is the entry point: it
 * loads options and the run date, then for each copy resets counters, prints a header, writes one
 * line per DataRow, and ends with a client total and a grand total. PrintHeader and PrintFooter
 * read the same running totals that PrintBody accumulates. At a page break the totals so far are
 * printed at the foot of one page and carried forward at the top of the next. lnPlineno counts
 * lines used on the current page and triggers the break.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace AldeRia.bll
{
    public class LevelBrok
    {
        /// <summary>
        /// Construct with the current user, then call PrintBody with a table whose rows hold
        /// dmClientcode, dmClientname, TotalpointsY, TotalpuntersY, TotalbappsY, TotalbrokerY,
        /// TotalpointsM, TotalpuntersM and Totalfee.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Handed to GetRundate at the start of PrintBody.
            /// </summary>
            private modUser CurrUserObj { get; set; }

            /// <summary>
            /// Running sums come in pairs fed from the same column: lnTotpy and lnTotppy both add
            /// TotalpointsY, lnTotbypy and lnTotbppy add TotalpuntersY, and so on. The first of
            /// each pair feeds the client-total and brought-forward lines, and the second feeds the
            /// grand-total line.
            /// </summary>
            private double lnTotpy = 0;

            private double lnTotppy = 0;

            private double lnTotbypy = 0;

            private double lnTotbppy = 0;

            private double lnTotpm = 0;

            private double lnTotpdol = 0;

            private double lnTotbym = 0;

            private double lnTotbdol = 0;

            private double lnTotppm = 0;

            private double lnTotpddol = 0;

            private double lnTotbppm = 0;

            private double lnTotbpdol = 0;

            private double lnTotlevelpm = 0;

            private double lnTotleveldol = 0;

            private double lnTotfeepm = 0;

            private double lnTotfeedol = 0;


            /// <summary>
            /// Rule width in characters, set to 179 at the start of each copy. It sets the length
            /// of the dash lines and is passed to GetHeading and GetPageBreak.
            /// </summary>
            public int lcNewLine = 0;

            /// <summary>
            /// Public, so the last grand-total line stays readable after PrintBody returns.
            /// </summary>
            public string lcPrintLine1 = string.Empty;




            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            public void PrintBody(DataTable loDataTable)
            {
                string laData = string.Empty;

                // Options and the run date are loaded before the copy loop and before any header
                // is built.
                GetOptionSelect(false, "");

                GetRundate(CurrUserObj);


                // Prints tnTotcopies complete copies, and every counter and total is reset at the
                // start of each pass. If tnTotcopies is 0 or less, the body never runs and only
                // the flush and close below take place.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;

                    lnPageno = 1;

                    lnTotpy = 0;

                    lnTotppy = 0;

                    lnTotbypy = lnTotbppy = lnTotpm = lnTotpdol = lnTotbym = lnTotbdol = lnTotppm = lnTotpddol = lnTotbppm = lnTotbpdol = lnTotfeepm = lnTotfeedol = 0;

                    tnPageskip = 0;

                    lcNewLine = 179;

                    PrintHeader(tcClientcode, tcClientName, tcBrCode);

                    // tnPageskip is cleared before the header. If the heading step sets it to 1,
                    // the line and page counters restart for this copy.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;

                        lnPageno = 1;
                    }


                    foreach (DataRow lcRow in loDataTable.Rows)
                    {
                        llBottomconfirmation = false;
                        // The page check runs before a row is written. Once lnPlineno reaches
                        // lnPgbreak, the totals so far go out as a footer, the page number
                        // advances, and a new header prints brought-forward totals and resets
                        // lnPlineno.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintFooter(lcRow["dmClientcode"].ToString(), lcRow["dmClientname"].ToString(), "");

                            lnPageno = lnPageno + 1;

                            PrintHeader(lcRow["dmClientcode"].ToString(), lcRow["dmClientname"].ToString(), "");

                        }

                        string pytot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalpointsY"]) == 0) pytot = ""; else pytot = Convert.ToDouble(lcRow["TotalpointsY"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string ppytot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalpuntersY"]) == 0) ppytot = ""; else ppytot = Convert.ToDouble(lcRow["TotalpuntersY"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string bypytot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalbappsY"]) == 0) bypytot = ""; else bypytot = Convert.ToDouble(lcRow["TotalbappsY"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string bppytot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalbrokerY"]) == 0) bppytot = ""; else bppytot = Convert.ToDouble(lcRow["TotalbrokerY"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string pmtot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalpointsM"]) == 0) pmtot = ""; else pmtot = Convert.ToDouble(lcRow["TotalpointsM"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string ppmtot = string.Empty;
                        if (Convert.ToDouble(lcRow["TotalpuntersM"]) == 0) ppmtot = ""; else ppmtot = Convert.ToDouble(lcRow["TotalpuntersM"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        string feetot = string.Empty;
                        if (Convert.ToDouble(lcRow["Totalfee"]) == 0) feetot = ""; else feetot = Convert.ToDouble(lcRow["Totalfee"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);



                        // Layout: the client code is trimmed and padded or cut to exactly 10
                        // characters, and the name to 50, each followed by gcNullString. Amounts
                        // follow right-aligned in widths 18, 16, 16, 16, 16, 16 and 18, with the
                        // fee placed before TotalpuntersM. PadLeft never truncates, so an amount
                        // wider than its column pushes later columns right. Example: code "AB12 "
                        // becomes "AB12" plus six spaces.
                        laData = lcRow["dmClientcode"].ToString().Trim().PadRight(10).Substring(0, 10) + gcNullString + lcRow["dmClientname"].ToString().Trim().PadRight(50).Substring(0, 50) + gcNullString + pytot.PadLeft(18) + ppytot.PadLeft(16) + bypytot.PadLeft(16) + bppytot.PadLeft(16) + pmtot.PadLeft(16) + feetot.PadLeft(16) + ppmtot.PadLeft(18) + "\r\n";


                        WritetoFile(lnSameLine, laData);

                        // Sums take the raw row values, so a zero that printed blank still counts.
                        // Both members of each pair receive the same value.
                        lnTotpy = lnTotpy + Convert.ToDouble(lcRow["TotalpointsY"]);
                        lnTotppy = lnTotppy + Convert.ToDouble(lcRow["TotalpointsY"]);

                        lnTotbypy = lnTotbypy + Convert.ToDouble(lcRow["TotalpuntersY"]);
                        lnTotbppy = lnTotbppy + Convert.ToDouble(lcRow["TotalpuntersY"]);

                        lnTotpm = lnTotpm + Convert.ToDouble(lcRow["TotalbappsY"]);
                        lnTotpdol = lnTotpdol + Convert.ToDouble(lcRow["TotalbappsY"]);

                        lnTotbym = lnTotbym + Convert.ToDouble(lcRow["TotalbrokerY"]);
                        lnTotbdol = lnTotbdol + Convert.ToDouble(lcRow["TotalbrokerY"]);

                        lnTotppm = lnTotppm + Convert.ToDouble(lcRow["TotalpointsM"]);
                        lnTotpddol = lnTotpddol + Convert.ToDouble(lcRow["TotalpointsM"]);

                        lnTotfeepm = lnTotfeepm + Convert.ToDouble(lcRow["Totalfee"]);
                        lnTotfeedol = lnTotfeedol + Convert.ToDouble(lcRow["Totalfee"]);

                        lnTotbppm = lnTotbppm + Convert.ToDouble(lcRow["TotalpuntersM"]);
                        lnTotbpdol = lnTotbpdol + Convert.ToDouble(lcRow["TotalpuntersM"]);



                        // One line is counted per row; the page check at the top of the loop reads
                        // this count.
                        lnPlineno += 1;
                    }

                    // After the last row the block ends with a rule, the client total, two rules,
                    // the grand total and a closing rule.
                    WritetoFile(1, new string('-', lcNewLine));
                    // Uses gcAmtFormat and blanks any zero sum. These widths (72, 16, 17, 15, 16,
                    // 16, 18) are set for the total line and differ from the row widths.
                    lcPrintLine = "TOTAL CLIENT : " + Convert.ToString(lnTotpy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpy)).PadLeft(72) + Convert.ToString(lnTotbypy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbypy)).PadLeft(16) + Convert.ToString(lnTotpm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpm)).PadLeft(17) + Convert.ToString(lnTotbym == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbym)).PadLeft(15) + Convert.ToString(lnTotppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotppm)).PadLeft(16) + Convert.ToString(lnTotfeepm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotfeepm)).PadLeft(16) + Convert.ToString(lnTotbppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbppm)).PadLeft(18);

                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', lcNewLine));
                    WritetoFile(1, new string('-', lcNewLine));

                    // Only the first amount here uses gcAmtFormat with blank-on-zero. The rest
                    // always use "0.00" in invariant culture, so a zero sum prints as 0.00.
                    lcPrintLine1 = "GRAND TOTAL  : " + Convert.ToString(lnTotppy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotppy)).PadLeft(66) + lnTotbppy.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnTotpdol.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) + lnTotbdol.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) + lnTotpddol.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnTotfeedol.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnTotbpdol.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(18);

                    WritetoFile(1, lcPrintLine1);


                    // gcReportDelimiter on the final rule marks the end of a copy, and
                    // lcInitstring1 is written right after it.
                    WritetoFile(1, new string('-', lcNewLine) + gcReportDelimiter);
                    WritetoFile(1, lcInitstring1);

                }

                // Flushed and closed once, after all copies, so every copy lands in the same
                // output.
                SW.Flush();
                SW.Close();

            }

            /// <summary>
            /// Replaces empty filters with "ALL" labels and shortens long filter lists for display.
            /// It adds the filter summary on page 1 only, prints brought-forward totals from page 2
            /// on, and sets lnPlineno.
            /// </summary>
            private void PrintHeader(string lcStartckno, string lcEndcknoname, string lcEndckno)
            {
                string lcStr = string.Empty;


                // Empty filter fields are overwritten in place with their "ALL" labels. They
                // therefore stay set for later pages and copies and are no longer empty on the
                // next call.
                if (tcExchangecode == string.Empty)
                {
                    tcExchangecode = "ALL EXCHANGES";
                }
                else
                {
                    tcExchangecode = tcExchangecode;
                }

                if (tcBooktypecode == string.Empty)
                {
                    tcBooktypecode = "ALL BOOK TYPES";
                }
                else
                {
                    tcBooktypecode = tcBooktypecode;
                }

                if (tcZonecode == string.Empty)
                {
                    tcZonecode = "ALL ZONES";
                }
                else
                {
                    tcZonecode = tcZonecode;
                }

                if (tcRegioncode == string.Empty)
                {
                    tcRegioncode = "ALL REGIONS";
                }
                else
                {
                    tcRegioncode = tcRegioncode;
                }

                if (tcBranchcode == string.Empty)
                {
                    tcBranchcode = "ALL BRANCH";
                }
                else
                {
                    tcBranchcode = tcBranchcode;
                }

                if (tcProductcode == string.Empty)
                {
                    tcProductcode = "ALL PRODUCTS";
                }
                else
                {
                    tcProductcode = tcProductcode;
                }

                if (tcTransactioncode == string.Empty)
                {
                    tcTransactioncode = "ALL TRANSACTION TYPES";
                }
                else
                {
                    tcTransactioncode = tcTransactioncode;
                }

                // The settlement range is added only when a specific exchange filter is set. Under
                // "ALL EXCHANGES", lcStr stays empty.
                if (tcExchangecode != "ALL EXCHANGES")
                {
                    lcStr = " WITH SETTLEMENT NO. " + tnSettleFrom.ToString() + " TO " + tnSettleTo.ToString();
                }


                lcReportNo = lcReportNo;

                string laDate = string.Empty;

                lcReportHeading = "FINANCIAL REVIEW-LEDGER";
                lcReportnumber = "REPORT NUMBER : " + lcReportNo;
                lcDataHeading = "          CLIENT CODE AND NAME                       POINTS         PUNTERS APPS          BROKER APPS  POINTS M/M      PUNTER M/M       BROKER M/M KO                                          LEVEL          FEE";
                lcDataHeading = lcDataHeading + "\r\n";

                lcDateFrom = "PRINTING FROM : " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy") + "\r\n";

                // Exchange lists with three or more comma-separated entries show only the first
                // three, joined by "','" and followed by "...". For example, "A,B,C,D" gives
                // "A','B','C...", and "A,B,C" also gains "..." because the test is Count > 2.
                // Zone, region and branch below follow the same rule.
                string[] exch = tcExchangecode.Split(',');
                List<string> exchlist = new List<string>(exch);
                string exch1 = string.Empty;
                if (exchlist.Count > 2)
                {
                    exch1 = exch[0] + "','" + exch[1] + "','" + exch[2] + "...";
                }
                else
                {
                    exch1 = tcExchangecode;
                }

                string[] zone = tcZonecode.Split(',');
                List<string> zonelist = new List<string>(zone);
                string zone1 = string.Empty;
                if (zonelist.Count > 2)
                {
                    zone1 = zone[0] + "','" + zone[1] + "','" + zone[2] + "...";
                }
                else
                {
                    zone1 = tcZonecode;
                }

                string[] region = tcRegioncode.Split(',');
                List<string> regionlist = new List<string>(region);
                string region1 = string.Empty;
                if (regionlist.Count > 2)
                {
                    region1 = region[0] + "','" + region[1] + "','" + region[2] + "...";
                }
                else
                {
                    region1 = tcRegioncode;
                }

                string[] branch = tcBranchcode.Split(',');
                List<string> branchlist = new List<string>(branch);
                string brn1 = string.Empty;
                if (branchlist.Count > 2)
                {
                    brn1 = branch[0] + "','" + branch[1] + "','" + branch[2] + "...";
                }
                else
                {
                    brn1 = tcBranchcode;
                }

                // Book types split on semicolons and shorten from two entries on, so "X;Y" becomes
                // "X','Y...".
                string[] trans = tcBooktypecode.Split(';');
                List<string> translist = new List<string>(trans);
                string trans1 = string.Empty;
                if (translist.Count > 1)
                {
                    trans1 = trans[0] + "','" + trans[1] + "...";
                }
                else
                {
                    trans1 = tcBooktypecode;
                }

                // Products split on commas and also shorten from two entries, showing the first
                // two.
                string[] prod = tcProductcode.Split(',');
                List<string> prodlist = new List<string>(prod);
                string prod1 = string.Empty;
                if (prodlist.Count > 1)
                {
                    prod1 = prod[0] + "','" + prod[1] + "...";
                }
                else
                {
                    prod1 = tcProductcode;
                }

                // lcDateFrom is rebuilt from the date range on every call, so the filter summary
                // appears on page 1 only.
                if (lnPageno == 1)
                {
                    lcDateFrom = lcDateFrom + "\r\n" + "EXCHANGE : " + exch1 + "  " + "BOOK TYPE : " + trans1 + "  ZONE : " + zone1 +  "   REGION : " + region1 + "   BRANCH : " + brn1 + "\r\n" + "   FIRM : " + tcFirmCode + " PRODUCT TYPE : " + prod1 + "   TRANS TYPE : " + tcTransactioncode + lcStr;
                }




                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, lcNewLine, true, true, false, false);


                //'-----Print BF Balance------------------------------------
                if (lnPageno >= 2)
                {
                    // Shows totals accumulated before this page. It appears from page 2 on because
                    // the break path in PrintBody increments lnPageno before calling PrintHeader.
                    lcPrintLine = "TOTAL BROUGHT FWD : " + Convert.ToString(lnTotpy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpy)).PadLeft(67) + Convert.ToString(lnTotbypy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbypy)).PadLeft(16) + Convert.ToString(lnTotpm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpm)).PadLeft(15) + Convert.ToString(lnTotbym == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbym)).PadLeft(17) + Convert.ToString(lnTotppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotppm)).PadLeft(16) + Convert.ToString(lnTotfeepm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotfeepm)).PadLeft(16) + Convert.ToString(lnTotbppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbppm)).PadLeft(19);

                    WritetoFile(1, lcPrintLine);
                }

                // The header takes 12 lines plus lnExtraline, so a page holds lnPgbreak minus that
                // many rows. Example: lnPgbreak 60 and lnExtraline 0 give 48 rows, counted 12
                // through 59.
                lnPlineno = 12 + lnExtraline;

            }

            /// <summary>
            /// Builds the running client-total line and passes it, with the rule width, to
            /// GetPageBreak. Its widths match the end-of-copy client total except the third and
            /// fourth amounts (15 and 17 here).
            /// </summary>
            private void PrintFooter(string lcClientcode, string lcEndcknoname, string lcEndckno)
            {
                lcPrintLine = "TOTAL CLIENT : " + Convert.ToString(lnTotpy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpy)).PadLeft(72) + Convert.ToString(lnTotbypy == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbypy)).PadLeft(16) + Convert.ToString(lnTotpm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotpm)).PadLeft(15) + Convert.ToString(lnTotbym == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbym)).PadLeft(17) + Convert.ToString(lnTotppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotppm)).PadLeft(16) + Convert.ToString(lnTotfeepm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotfeepm)).PadLeft(16) + Convert.ToString(lnTotbppm == 0 ? gcNullString : string.Format(gcAmtFormat, lnTotbppm)).PadLeft(18);

                GetPageBreak(lcPrintLine, lcNewLine, true);
            }


        }
    }
}
