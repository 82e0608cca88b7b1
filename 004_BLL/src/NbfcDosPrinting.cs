/*
 * Prints a fixed-width ledger summary report from a DataTable, writing one padded text line per
 * row. Each of ten numeric columns is summed twice: once into a page sum and once into a running
 * total for the current copy. PrintBody drives the work by resetting the counters for each copy,
 * writing a header, then writing rows. When the line counter reaches lnPgbreak it writes a footer,
 * moves to the next page and writes a new header. It ends each copy with two total blocks, and
 * closes SW once all copies are done. The header and footer share the accumulator fields with
 * PrintBody, so the footer must run before the header, because the header clears the page sums.
 */
using System;
using System.Data;
using Model;
using DAL;

public class NbfcDosPrinting
{
    public NbfcDosPrinting()
    { }
    /// <summary>
    /// Nested report class that relies on its DosPrinting base for print codes, counters, page
    /// settings and the SW writer.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Set only by the constructor; PrintBody passes it to GetRundate.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Each line pairs a page sum, cleared at a page break, with a running total kept for the
        /// whole copy.
        /// </summary>
        double lnPageBldramt = 0.0; double lnTotBldramt = 0.0;
        double lnPageDrint = 0.0; double lnTotDrint = 0.0;
        double lnPageCrint = 0.0; double lnTotCrint = 0.0;
        double lnPageTotdr = 0.0; double lnTotTotdr = 0.0;
        double lnPageBldrbal = 0.0; double lnTotBldrbal = 0.0;
        double lnPageCrbodramt = 0.0; double lnTotCrbodramt = 0.0;
        double lnPageCrbals = 0.0; double lnTotCrbals = 0.0;
        double lnPageArrdbold = 0.0; double lnTotArrdbold = 0.0;
        double lnPagePrmpltd = 0.0; double lnTotPrmpltd = 0.0;
        double lnPageArrcrold = 0.0; double lnTotArrcrold = 0.0;

        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Writes the whole report for every row of loDataTable, repeated tnTotcopies times, then
        /// flushes and closes SW. If tnTotcopies is zero or less, no lines are written, but SW is
        /// still flushed and closed.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                // Line number, page number and all page and running accumulators restart for each copy.
                // They must be set before the header, because the header reads lnPageno.
                lnPlineno = 0; lnPageno = 1; lnPageBldramt = 0; lnTotBldramt = 0;
                lnPageDrint = 0; lnTotDrint = 0; lnPageCrint = 0; lnTotCrint = 0;
                lnPageTotdr = 0; lnTotTotdr = 0; lnPageBldrbal = 0; lnTotBldrbal = 0;
                lnPageCrbodramt = 0; lnTotCrbodramt = 0; lnPageCrbals = 0; lnTotCrbals = 0;
                lnPageArrdbold = 0; lnTotArrdbold = 0; lnPagePrmpltd = 0; lnTotPrmpltd = 0;
                lnPageArrcrold = 0; lnTotArrcrold = 0;
                // Cleared before the header so that the check below sees only a value set during
                // this header call.
                tnPageskip = 0;
                PrintPageHeader(tcClientcode, tcClientName, tcBrCode);

                // If tnPageskip became 1 during the header, the line and page counters restart at
                // 0 and 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0; lnPageno = 1;
                }

                // With an empty table no rows print, but the total blocks below still print with
                // zero sums.
                foreach (DataRow ld1 in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    //check page break
                    if (lnPlineno >= lnPgbreak)
                    {
                        // The footer prints the current page sums. The header that follows prints
                        // the same sums again as a page total, then clears them, so this footer,
                        // increment, header order must be kept.
                        PrintPageFooter(ld1["division"].ToString(), ld1["type"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        PrintPageHeader(ld1["division"].ToString(), ld1["type"].ToString(), "");
                    }
                    string lcRowLine = lcCpi12 + lcCondensemode
                                   + ld1["type"].ToString().Trim().PadRight(8).Substring(0, 8)
                                   + ld1["division"].ToString().Trim().PadRight(16).Substring(0, 16)
                                   + "Page No "
                                   + ld1["acno"].ToString().Trim().PadRight(10).Substring(0, 10)
                                   + ld1["acname"].ToString().Trim().PadRight(15).Substring(0, 15) + " "
                                   + Convert.ToDouble(ld1["bldramt"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + " "
                                   + Convert.ToDouble(ld1["drint"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(10).Substring(0, 10) + " "
                                   + Convert.ToDouble(ld1["crint"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + " "
                                   + Convert.ToDouble(ld1["totdr"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(6).Substring(0, 6) + " "
                                   + Convert.ToDouble(ld1["bldrbal"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + " "
                                   + Convert.ToDouble(ld1["crbodramt"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + " "
                                   + Convert.ToDouble(ld1["crbals"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + " "
                                   + Convert.ToDouble(ld1["arrdbold"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12) + " "
                                   + Convert.ToDouble(ld1["prmpltd"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(8).Substring(0, 8) + " "
                                   + Convert.ToDouble(ld1["arrcrold"]).ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(6).Substring(0, 6)
                                   + "";
                    WritetoFile(1, lcRowLine);
                    // Each amount is converted again and added to both its page sum and its
                    // running total.
                    lnPageBldramt = lnPageBldramt + Convert.ToDouble(ld1["bldramt"]);
                    lnTotBldramt = lnTotBldramt + Convert.ToDouble(ld1["bldramt"]);
                    lnPageDrint = lnPageDrint + Convert.ToDouble(ld1["drint"]);
                    lnTotDrint = lnTotDrint + Convert.ToDouble(ld1["drint"]);
                    lnPageCrint = lnPageCrint + Convert.ToDouble(ld1["crint"]);
                    lnTotCrint = lnTotCrint + Convert.ToDouble(ld1["crint"]);
                    lnPageTotdr = lnPageTotdr + Convert.ToDouble(ld1["totdr"]);
                    lnTotTotdr = lnTotTotdr + Convert.ToDouble(ld1["totdr"]);
                    lnPageBldrbal = lnPageBldrbal + Convert.ToDouble(ld1["bldrbal"]);
                    lnTotBldrbal = lnTotBldrbal + Convert.ToDouble(ld1["bldrbal"]);
                    lnPageCrbodramt = lnPageCrbodramt + Convert.ToDouble(ld1["crbodramt"]);
                    lnTotCrbodramt = lnTotCrbodramt + Convert.ToDouble(ld1["crbodramt"]);
                    lnPageCrbals = lnPageCrbals + Convert.ToDouble(ld1["crbals"]);
                    lnTotCrbals = lnTotCrbals + Convert.ToDouble(ld1["crbals"]);
                    lnPageArrdbold = lnPageArrdbold + Convert.ToDouble(ld1["arrdbold"]);
                    lnTotArrdbold = lnTotArrdbold + Convert.ToDouble(ld1["arrdbold"]);
                    lnPagePrmpltd = lnPagePrmpltd + Convert.ToDouble(ld1["prmpltd"]);
                    lnTotPrmpltd = lnTotPrmpltd + Convert.ToDouble(ld1["prmpltd"]);
                    lnPageArrcrold = lnPageArrcrold + Convert.ToDouble(ld1["arrcrold"]);
                    lnTotArrcrold = lnTotArrcrold + Convert.ToDouble(ld1["arrcrold"]);

                    // The header sets the counter to 12 + lnExtraline, so with lnPgbreak 60 and
                    // lnExtraline 0 a page holds 48 rows before the break.
                    lnPlineno = lnPlineno + 1;
                }

                //print account totals
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 179));
                // Labelled "Account Total", this line holds the page sums, which cover only the
                // rows since the last page break. Only five of the ten columns are printed: crint,
                // bldrbal, crbodramt, crbals and arrdbold.
                lcPrintLine = lcCpi12 + lcCondensemode + "Account Total " + lnPageCrint.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(83).Substring(0, 83)
                                                        + lnPageBldrbal.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(22).Substring(0, 22)
                                                        + lnPageCrbodramt.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17)
                                                        + lnPageCrbals.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14)
                                                        + lnPageArrdbold.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 179));
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 179));//Page Total
                // Labelled "Page Total", this line holds the running totals, which cover every row
                // of this copy. It uses the same five columns as the line above, with slightly
                // different pad widths.
                lcPrintLine = lcCpi12 + lcCondensemode + "Page Total     " + lnTotCrint.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(77).Substring(0, 77)
                                                                          + lnTotBldrbal.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(24).Substring(0, 24)
                                                                          + lnTotCrbodramt.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15)
                                                                          + lnTotCrbals.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14)
                                                                          + lnTotArrdbold.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14);
                WritetoFile(1, lcPrintLine);
                // The page eject code is appended to the closing rule, so each copy ends on its
                // own page. lcInitstring1 is written after it.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 179) + lcPageeject);
                WritetoFile(1, lcInitstring1);
            }

            // Runs once after all copies.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the report number, title, date range and column headings, then calls GetHeading
        /// with a width of 179. The vCode, vName and vBranch arguments are not read in this method.
        /// </summary>
        private void PrintPageHeader(string vCode, string vName, string vBranch)
        {
            lcReportNo = "RPT-024";
            lcReportnumber = "ReportNo:" + lcReportNo;
            lcReportHeading = "LEDGERWISE SUMMARY REPORT";
            lcDateFrom = "From " + tdStartdate.ToString("dd-MMM-yyyy") + " To " + tdEnddate.ToString("dd-MMM-yyyy") + "  Market Date:" + tdMarketdate.ToString("dd-MMM-yyyy") + "";
            lcDataHeading = " TypeDiv                  Account             Balance             Div            Int            Total   Total Arrear  Divid Int              Arrear";
            // The heading text is split into parts, each joined by the 12-cpi and condensed-mode
            // codes.
            lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "OutBalance    Balance                  Balance";
            lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "";

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 179, true, true, false, false);
            // On the first page there are no carried sums to print. From page 2 on, the previous
            // page's sums are printed as a "Page Total" line, then cleared.
            if (lnPageno >= 2)
            {
                lcPrintLine = lcCpi12 + lcCondensemode + "Page Total     " + lnPageCrint.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(78).Substring(0, 78)
                                                        + lnPageBldrbal.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(24).Substring(0, 24)
                                                        + lnPageCrbodramt.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17)
                                                        + lnPageCrbals.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14)
                                                        + lnPageArrdbold.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14);
                WritetoFile(1, lcPrintLine);

                // Only the page sums are cleared; the running totals keep growing for the rest of
                // the copy.
                lnPageBldramt = 0; lnPageDrint = 0;
                lnPageCrint = 0; lnPageTotdr = 0;
                lnPageBldrbal = 0; lnPageCrbodramt = 0;
                lnPageCrbals = 0; lnPageArrdbold = 0;
            }
            // Sets the line counter to the rows the header uses, so the page-break test in
            // PrintBody counts header lines too.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Builds an "Account Total" line from the current page sums and passes it to GetPageBreak
        /// with a width of 179. It does not clear the sums; PrintPageHeader does that afterwards.
        /// </summary>
        private void PrintPageFooter(string vDivision, string vName, string vBranch)
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "Account Total " + lnPageCrint.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(83).Substring(0, 83)
                    + lnPageBldrbal.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(22).Substring(0, 22)
                    + lnPageCrbodramt.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17)
                    + lnPageCrbals.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14)
                    + lnPageArrdbold.ToString(cnNumberformat, System.Globalization.CultureInfo.InvariantCulture).PadLeft(14).Substring(0, 14);
            GetPageBreak(lcPrintLine, 179, true);
        }



    }


}
