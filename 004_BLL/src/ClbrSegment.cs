/*
 * Formats ledger-balance rows from a DataTable into fixed-width text report pages, making one pass
 * per requested copy. PrintBody drives the run. It renames key columns, writes a heading through
 * GetPDFHeading, formats each row by the layout that tnOptionselect picks (34, 31, 21 or 1021),
 * and writes totals at the end of each copy. When the line count reaches the page break,
 * PrintVoucher writes a page total and GetPDFHeading starts the next page, zeroing part of the
 * running totals from page two on. All three methods share the running-total fields, the line
 * counter and the page number, so the order of their calls matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

/// <summary>
/// Holds no logic of its own; the report code sits in the nested Ledger class.
/// </summary>
public class ClbrSegment
{

    public ClbrSegment() { }

    /// <summary>
    /// Report writer built on DosPrinting, from which it uses SW, the page and line counters, the
    /// filter fields and the heading helpers. Running totals live in instance fields, so two
    /// reports printed at once through one instance would mix their totals.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// The user passed to GetRundate at the start of each PrintBody call.
        /// </summary>
        Model.modUser CurrUserObj;
        /// <summary>
        /// Picks the layout: 34 and 31 print per-code rows, 21 prints dated rows and 1021 prints
        /// split credit and debit rows. Any other value builds no row text but still accumulates
        /// and falls to the generic totals block at the end of a copy.
        /// </summary>
        public int tnOptionselect;

        /// <summary>
        /// Running totals for a copy or a page. What each one holds follows from where it is added
        /// rather than from its name; for option 1021, lnTotopeningcr sums both the credit and the
        /// debit opening columns.
        /// </summary>
        double lnTotopeningcr = 0, lnTotopeningdr = 0, lnTotclosingcr = 0, lnTotclosingdr = 0, lnTotcurramt = 0, lnTotcurrmargin = 0, lnTotlng = 0, lnTottotalcross = 0, lnTotprofit = 0, lnTotloss = 0, lnTotcrossarea = 0;
        double lnTotpositivesettleamt = 0, lnTotnegativesettleamt = 0, lcTotpositivepr = 0, lcTotnegativepr = 0, lcTotprtotal = 0;
        /// <summary>
        /// Percentages of lnTotprofit and lnTotnegativesettleamt over lnTotcurramt, recomputed
        /// before total lines. Because these are doubles, a zero lnTotcurramt yields infinity or
        /// NaN rather than an exception.
        /// </summary>
        double lnprofitper = 0, lnlossper = 0;
        string lcShowalgocode = string.Empty;

        /// <summary>
        /// Keeps only the user; every other report setting is read from inherited DosPrinting
        /// fields.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Writes tnTotcopies copies of the report from loDataTable, then flushes and closes SW.
        /// tcSortOrder matters only for option 1021, where "3" or "4" puts lnTprofit in the credit
        /// half and blanks the matching debit column. With tnTotcopies at zero no copy is written,
        /// but SW is still closed.
        /// </summary>
        public void PrintBody(DataTable loDataTable, string tcSortOrder)
        {
            // tnOptionselect is read right after these inherited calls, so they must run before
            // any branching.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // Renames the code and name columns so that options 34 and 31 both read lcWhsecode and
            // lcWhsename. The rename changes the caller's table, so a second call with the same
            // table and option 34 gets a null column for "whsecode" and fails.
            if (tnOptionselect == 34)
            {
                loDataTable.Columns["whsecode"].ColumnName = "lcWhsecode";
                loDataTable.Columns["whsename"].ColumnName = "lcWhsename";
            }
            else if (tnOptionselect == 31)
            {
                loDataTable.Columns["agentcode"].ColumnName = "lcWhsecode";
                loDataTable.Columns["agentname"].ColumnName = "lcWhsename";
            }

            // Each copy is rebuilt from scratch. The line count, page number and running totals
            // are reset so that copy two does not carry copy one's figures.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnTotopeningcr = 0; lnTotopeningdr = 0;
                lnTotclosingcr = 0; lnTotclosingdr = 0; lnTotcurramt = 0; lnTotcurrmargin = 0; lnTotlng = 0; lnTottotalcross = 0; lnTotprofit = 0; lnTotloss = 0; lnTotcrossarea = 0;
                lnTotpositivesettleamt = 0; lnTotnegativesettleamt = 0; lcTotpositivepr = 0; lcTotnegativepr = 0; lcTotprtotal = 0;
                lnPageno = 1;
                // tnPageskip is cleared before the heading call, so the check below sees 1 only if
                // the heading code sets it.
                tnPageskip = 0;

                // Writes the first-page heading with the client fields. Because lnPageno is 1
                // here, the just-zeroed totals are left alone and the line count becomes 12 plus
                // lnExtraline.
                GetPDFHeading(tcClientcode, tcClientName, tcBrCode);

                if (tnPageskip == 1)
                { lnPlineno = 0; lnPageno = 1; 
}

                foreach (DataRow ldrow in loDataTable.Rows)
                {
                    if (tnOptionselect == 34 || tnOptionselect == 31)
                    {
                        // The break test runs before the row is formatted, so the row that finds
                        // the page full prints as the first line of the next page. PrintVoucher
                        // writes the page total, the page number rises, and the new heading takes
                        // this row's code and name.
                        if (lnPlineno >= lnPgbreak)
                        {
                            String lcWhsecode = ldrow["lcWhsecode"].ToString();
                            PrintVoucher(lcWhsecode, ldrow["lcWhsename"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            var whsecode = ldrow["lcWhsecode"].ToString();
                            GetPDFHeading(whsecode, ldrow["lcWhsename"].ToString(), "");

                        }
                    }
                    else if (tnOptionselect == 1021)
                    {
                        // Options 1021 and 21 break the same way, but pass empty heading fields.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintVoucher("", "", "");
                            lnPageno = lnPageno + 1;
                            GetPDFHeading("", "", "");

                        }
                    }
                    else if (tnOptionselect == 21)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintVoucher("", "", "");
                            lnPageno += 1;
                            GetPDFHeading("", "", "");
                        }
                    }

                    // Stays empty when no layout below matches, for example an option 1021 row
                    // whose credit and debit checks both fail; the empty string is still written.
                    string lcPrintLine1 = string.Empty;
                    if (tnOptionselect == 34 || tnOptionselect == 31)
                    {
                        // The code is padded or cut to exactly 10 characters and the name to 30,
                        // so "AB1" becomes "AB1" plus 7 spaces. Amounts use invariant N2 or N3
                        // with PadLeft, which pads but never cuts: 1234567.891 gives
                        // "1,234,567.89", 12 characters in a 14-wide column, while a wider value
                        // shifts every later column right.
                        lcPrintLine1 = ldrow["lcWhsecode"].ToString().Trim().PadRight(10).Substring(0, 10) +
                            ldrow["lcWhsename"].ToString().Trim().PadRight(30).Substring(0, 30) + " " +
                            Convert.ToDouble(ldrow["lnTotopeningcr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                            Convert.ToDouble(ldrow["lnTotcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                            Convert.ToDouble(ldrow["lnTotcurrmargin"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                            Convert.ToDouble(ldrow["lnTotsquareqty"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                            Convert.ToDouble(ldrow["lnTotclosingcr"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                            " " +
                            string.Empty.PadRight(40) +
                            " " +
                            Convert.ToDouble(ldrow["lnTotopeningdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                            Convert.ToDouble(ldrow["lnTcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                            Convert.ToDouble(ldrow["lnTcurrmarginclear"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                            Convert.ToDouble(ldrow["lnTotclosingdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                            Convert.ToDouble(ldrow["lnTclosingamount"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                            Convert.ToDouble(ldrow["lnTprofit"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                            Convert.ToDouble(ldrow["lnTloss"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                            Convert.ToDouble(ldrow["lnTotcrossarea"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                            " ";
                        // Each printed row counts as one line toward lnPgbreak.
                        lnPlineno++;

                    }

                    if (tnOptionselect == 21)
                    {
                        // Column 0 must hold a value that Convert.ToDateTime accepts.
                        // ToShortDateString follows the current culture, while the amounts use the
                        // invariant culture.
                        lcPrintLine1 = Convert.ToDateTime(ldrow[0]).ToShortDateString().Trim().PadRight(22) + " " +
                           Convert.ToDouble(ldrow["lnTotopeningcr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                           Convert.ToDouble(ldrow["lnTotcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) +
                           Convert.ToDouble(ldrow["lnTotcurrmargin"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21) +
                           Convert.ToDouble(ldrow["lnTotsquareqty"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                           Convert.ToDouble(ldrow["lnTotclosingcr"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                           " " +
                           string.Empty.PadRight(22) +
                           " " +
                           Convert.ToDouble(ldrow["lnTotopeningdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                           Convert.ToDouble(ldrow["lnTcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) +
                           Convert.ToDouble(ldrow["lnTcurrmarginclear"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21) +
                           Convert.ToDouble(ldrow["lnTotclosingdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                           Convert.ToDouble(ldrow["lnTclosingamount"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                           Convert.ToDouble(ldrow["lnTprofit"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                           Convert.ToDouble(ldrow["lnTloss"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                           Convert.ToDouble(ldrow["lnTotcrossarea"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                           " ";
                       
                        lnPlineno++;
                    }

                    if (tnOptionselect == 1021)
                    {
                        // Set when the credit half printed lnTprofit, which tells the debit half
                        // to leave its matching 16-wide column blank.
                        bool lccrydr = false;

                        // The credit half prints only when all seven credit columns are non-zero.
                        // A single zero, such as an lnTotcurrmargin of 0, drops the whole half and
                        // its totals.
                        if (Convert.ToDouble(ldrow["lnTotopeningcr"]) != 0 && Convert.ToDouble(ldrow["lnTotcurramt"]) != 0 && Convert.ToDouble(ldrow["lnTotcurrmargin"]) != 0
                            && Convert.ToDouble(ldrow["lnTotsquareqty"]) != 0 && Convert.ToDouble(ldrow["lnTcrossarea"]) != 0 && Convert.ToDouble(ldrow["lnTotalcross"]) != 0
                            && Convert.ToDouble(ldrow["lnTotclosingcr"]) != 0)
                        {
                            string lcPrintCRLine = Convert.ToDateTime(ldrow["lcKey"]).ToShortDateString().Trim().PadRight(15) + " " +
                                Convert.ToDouble(ldrow["lnTotopeningcr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                               Convert.ToDouble(ldrow["lnTotcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) +
                               Convert.ToDouble(ldrow["lnTotcurrmargin"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21) +
                               Convert.ToDouble(ldrow["lnTotsquareqty"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                               Convert.ToDouble(ldrow["lnTcrossarea"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14);

                            lcPrintLine1 = lcPrintCRLine;
                            // Sort orders "3" and "4" put lnTprofit, with three decimals, into a
                            // 14-wide slot; any other order repeats lnTotcurrmargin in a 16-wide
                            // slot.
                            if (tcSortOrder == "3" || tcSortOrder == "4")
                            {
                                lcPrintLine1 += Convert.ToDouble(ldrow["lnTprofit"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14);
                                lccrydr = true;
                            }
                            else
                            { lcPrintLine1 += Convert.ToDouble(ldrow["lnTotcurrmargin"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16); }

                            lcPrintLine1 += Convert.ToDouble(ldrow["lnTotalcross"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                                Convert.ToDouble(ldrow["lnTotclosingcr"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " ";

                            // Credit-half totals. The same fields also take the debit-half amounts
                            // below, so each total sums both halves: an opening of 500 credit and
                            // 200 debit adds 700 to lnTotopeningcr.
                            lnTotopeningcr = lnTotopeningcr + Convert.ToDouble(ldrow["lnTotopeningcr"]);
                            lnTotclosingcr = lnTotclosingcr + Convert.ToDouble(ldrow["lnTotcurramt"]);
                            lnTotprofit = lnTotprofit + Convert.ToDouble(ldrow["lnTotsquareqty"]);
                            lnTotcurramt += Convert.ToDouble(ldrow["lnTotcurrmargin"]);
                            lnTotnegativesettleamt = lnTotnegativesettleamt + Convert.ToDouble(ldrow["lnTotalcross"]);
                            // A row with both halves adds two to the line count, although it is
                            // written as one string.
                            lnPlineno++;
                        }

                        // The debit half is appended to whatever the credit half built, on the
                        // same string; when the credit half was skipped, the debit half starts the
                        // line.
                        if (Convert.ToDouble(ldrow["lnTotopeningdr"]) != 0 && Convert.ToDouble(ldrow["lnTcurramt"]) != 0 && Convert.ToDouble(ldrow["lnTcurrmarginclear"]) != 0
                            && Convert.ToDouble(ldrow["lnTotclosingdr"]) != 0 && Convert.ToDouble(ldrow["lnTdrcrossarea"]) != 0 && Convert.ToDouble(ldrow["lnToautosquare"]) != 0
                            && Convert.ToDouble(ldrow["lnTclosingamount"]) != 0)
                        {
                            lcPrintLine1 = lcPrintLine1 + Convert.ToDateTime(ldrow["lcKey"]).ToShortDateString().Trim().PadRight(15) + " " +
                                Convert.ToDouble(ldrow["lnTotopeningdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                                Convert.ToDouble(ldrow["lnTcurramt"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) +
                                Convert.ToDouble(ldrow["lnTcurrmarginclear"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21) +
                                Convert.ToDouble(ldrow["lnTotclosingdr"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                Convert.ToDouble(ldrow["lnTdrcrossarea"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14);

                            if (tcSortOrder == "3" || tcSortOrder == "4")
                            {
                                // Blank only when the credit half of this same row already showed
                                // lnTprofit; otherwise the debit margin is printed.
                                if (lccrydr == true)
                                    lcPrintLine1 += string.Empty.PadLeft(16);
                                else
                                    lcPrintLine1 += Convert.ToDouble(ldrow["lnTcurrmarginclear"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
                            }
                            else
                            { lcPrintLine1 += Convert.ToDouble(ldrow["lnTcurrmarginclear"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16); }

                            // lnToautosquare and lnTclosingamount close the debit half, just as
                            // lnTotalcross and lnTotclosingcr close the credit half.
                            lcPrintLine1 += Convert.ToDouble(ldrow["lnToautosquare"]).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) +
                                Convert.ToDouble(ldrow["lnTclosingamount"]).ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " ";

                            lnTotopeningcr = lnTotopeningcr + Convert.ToDouble(ldrow["lnTotopeningdr"]);
                            lnTotclosingcr = lnTotclosingcr + Convert.ToDouble(ldrow["lnTcurramt"]);
                            lnTotprofit = lnTotprofit + Convert.ToDouble(ldrow["lnTotclosingdr"]);
                            lnTotcurramt = lnTotcurramt + Convert.ToDouble(ldrow["lnTcurrmarginclear"]);
                            lnTotnegativesettleamt = lnTotnegativesettleamt + Convert.ToDouble(ldrow["lnToautosquare"]);
                            lnPlineno++;
                        }

                    }
                    // Written once per row, whatever the option.
                    WritetoFile(lnSameLine, lcPrintLine1);

                    // Option 1021 already added its totals inside its two halves, so it skips this
                    // block.
                    if (tnOptionselect != 1021)
                    {
                        // Each row's credit plus debit is added to both the cr and the dr total,
                        // so an opening of 100 and 40 adds 140 to each. lnTprofit, lnTloss and
                        // lnTotcrossarea each feed two totals in the same way.
                        lnTotopeningcr = lnTotopeningcr + (Convert.ToDouble(ldrow["lnTotopeningcr"]) + Convert.ToDouble(ldrow["lnTotopeningdr"]));
                        lnTotopeningdr = lnTotopeningdr + (Convert.ToDouble(ldrow["lnTotopeningcr"]) + Convert.ToDouble(ldrow["lnTotopeningdr"]));
                        lnTotclosingcr = lnTotclosingcr + (Convert.ToDouble(ldrow["lnTotcurramt"]) + Convert.ToDouble(ldrow["lnTcurramt"]));
                        lnTotclosingdr = lnTotclosingdr + (Convert.ToDouble(ldrow["lnTotcurramt"]) + Convert.ToDouble(ldrow["lnTcurramt"]));
                        lnTotcrossarea = lnTotcrossarea + Convert.ToDouble(ldrow["lnTprofit"]);
                        lnTotpositivesettleamt += Convert.ToDouble(ldrow["lnTprofit"]);
                        lnTotnegativesettleamt = lnTotnegativesettleamt + Convert.ToDouble(ldrow["lnTloss"]);
                        lcTotpositivepr = lcTotpositivepr + Convert.ToDouble(ldrow["lnTloss"]);
                        lcTotnegativepr += Convert.ToDouble(ldrow["lnTotcrossarea"]);
                        lcTotprtotal = lcTotprtotal + Convert.ToDouble(ldrow["lnTotcrossarea"]);
                    }
                }

                // Option 21 writes two total blocks between 157-wide rules: the first from the
                // cr-side sums, the second from the dr-side sums. The trailing "\r\n" leaves a
                // blank line after the last rule.
                if (tnOptionselect == 21)
                {
                    WritetoFile(1, new string('-', 157));
                    lnprofitper = lnTotprofit * 100 / lnTotcurramt;
                    lnlossper = lnTotnegativesettleamt * 100 / lnTotcurramt;
                    lcPrintLine = "Total " + lnTotopeningcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(31)
                                               + lnTotclosingcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19)
                                               + lnTotpositivesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(67)
                                               + lnTotnegativesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15)
                                               + lcTotprtotal.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 157));
                    WritetoFile(1, new string('-', 157));
                    lcPrintLine = "Totals " + lnTotopeningdr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(25) + lnTotclosingdr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) + lnTotpositivesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(67) + lcTotpositivepr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15) + lcTotprtotal.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 157) + "\r\n");
                }
                else if (tnOptionselect == 1021)
                {
                    // Option 1021 writes a single total line, laid out as in PrintVoucher, so page
                    // totals and the end-of-copy total line up.
                    WritetoFile(1, new string('-', 157));
                    lcPrintLine = "Total".PadRight(19) + lnTotopeningcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + lnTotclosingcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21)
                        + lnTotprofit.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(33) + lnTotcurramt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(30) + lnTotnegativesettleamt.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15);
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 157));
                }
                else
                {
                    // All other options, including 34 and 31, write both total blocks and then
                    // write lcInitstring1 after the last rule.
                    WritetoFile(1, new string('-', 157));
                    lnprofitper = lnTotprofit * 100 / lnTotcurramt;
                    lnlossper = lnTotnegativesettleamt * 100 / lnTotcurramt;

                    lcPrintLine = "Total " + lnTotopeningcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(47)
                         + lnTotclosingcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                         + lnTotpositivesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(59) + lnTotnegativesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                         + lcTotprtotal.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 157));
                    WritetoFile(1, new string('-', 157));
                    lcPrintLine = "Totals  " + lnTotopeningdr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(41) + lnTotclosingdr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                        + lnTotpositivesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(59) + lcTotpositivepr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                        + lcTotprtotal.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 157) + "\r\n");
                    WritetoFile(1, lcInitstring1);
                }
            }
            // Flushed and closed once, after the last copy rather than after each copy, so every
            // copy lands in the same output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Writes one page heading. It fills any empty filter field with a default list, builds the
        /// filter summary line, picks the report number, title and column headings by
        /// tnOptionselect, and passes them to GetHeading at width 157. The defaults are written
        /// back into the inherited fields, so every later page and copy sees them.
        /// </summary>
        private void GetPDFHeading(string lcwhsecode, string lcclientname, string tcBrCode)
        {
            string lcExchange = string.Empty;
            // An empty filter becomes the default quoted list; a null one does not match here and
            // throws at Split below.
            if (tcExchangecode == string.Empty)
                tcExchangecode = "'MCX','NSE','NFO'"; else tcExchangecode = tcExchangecode;

            if (tcBooktypecode == string.Empty)
                tcBooktypecode = "'ON','OT','CS'"; else tcBooktypecode = tcBooktypecode;

            if (tcZonecode == string.Empty)
                tcZonecode = "'NC','EX'"; else tcZonecode = tcZonecode;

            if (tcRegioncode == string.Empty)
                tcRegioncode = "'SOU','WES','IND'"; else tcRegioncode = tcRegioncode;

            if (tcBranchcode == string.Empty)
                tcBranchcode = "'HO','MU','SU','AU','SA','EA','PU'"; else tcBranchcode = tcBranchcode;

            if (tcProductcode == string.Empty)
                tcProductcode = "'10','11','20','21'"; else tcProductcode = tcProductcode;

            // Splits on commas and rebuilds the line from at most the first three pieces, joined
            // with "','" and closed with one more quote. With two or fewer pieces the field is
            // used as it stands, and a fourth or later piece is left out of the heading.
            string[] ctcExcode = (tcExchangecode.Split(','));
            System.Collections.Generic.List<string> excodelst = new System.Collections.Generic.List<string>(ctcExcode);
            string ctcExchangecode = string.Empty;
            if (excodelst.Count > 2)
            {
                ctcExchangecode = ctcExcode[0] + "','" + ctcExcode[1] + "','" + ctcExcode[2] + "'";
            }
            else
            {
                ctcExchangecode = tcExchangecode;
            }


            string[] ctcZonecode = (tcZonecode.Split(','));
            System.Collections.Generic.List<string> zonecodelst = new System.Collections.Generic.List<string>(ctcZonecode);
            string ctcZonecode1 = string.Empty;
            if (zonecodelst.Count > 2)
            {
                ctcZonecode1 = ctcZonecode[0] + "','" + ctcZonecode[1] + "','" + ctcZonecode[2] + "'";
            }
            else
            {
                ctcZonecode1 = tcZonecode;
            }

            string[] ctcRegioncode = (tcRegioncode.Split(','));
            System.Collections.Generic.List<string> regioncode = new System.Collections.Generic.List<string>(ctcRegioncode);
            string ctcRegioncode1 = string.Empty;
            if (regioncode.Count > 2)
            {
                ctcRegioncode1 = ctcRegioncode[0] + "','" + ctcRegioncode[1] + "','" + ctcRegioncode[2] + "'";
            }
            else
            {
                ctcRegioncode1 = tcRegioncode;
            }

            string[] ctcBranchcode = (tcBranchcode.Split(','));
            System.Collections.Generic.List<string> branchcode = new System.Collections.Generic.List<string>(ctcBranchcode);
            string ctcBranchcode1 = string.Empty;
            if (branchcode.Count > 2)
            {
                ctcBranchcode1 = ctcBranchcode[0] + "','" + ctcBranchcode[1] + "','" + ctcBranchcode[2] + "'";
            }
            else
            {
                ctcBranchcode1 = tcBranchcode;
            }

            // Book type and product keep only their first two pieces when they have more than one,
            // so the three-item default book-type list shows just its first two entries.
            string[] ctcBooktypeode = (tcBooktypecode.Split(','));
            System.Collections.Generic.List<string> booktypecode = new System.Collections.Generic.List<string>(ctcBooktypeode);
            string ctcBooktypecode1 = string.Empty;
            if (booktypecode.Count > 1)
            {
                ctcBooktypecode1 = ctcBooktypeode[0] + "','" + ctcBooktypeode[1] + "'";
            }
            else
            {
                ctcBooktypecode1 = tcBooktypecode;
            }

            string[] ctcProductcode = (tcProductcode.Split(','));
            System.Collections.Generic.List<string> productcode = new System.Collections.Generic.List<string>(ctcProductcode);
            string ctcProductcode1 = string.Empty;
            if (productcode.Count > 1)
            {
                ctcProductcode1 = ctcProductcode[0] + "','" + ctcProductcode[1] + "'";
            }
            else
            {
                ctcProductcode1 = tcProductcode;
            }


            // Sets the report number and title; for any other option these keep whatever values
            // they already held.
            switch (tnOptionselect)
            {
                case 34:
                    lcReportNo = "T652";
                    lcReportnumber = "Page No. :" + lcReportNo;
                    lcReportHeading = "Ledger Balance";
                    break;
                case 31:
                    lcReportNo = "T626";
                    lcReportnumber = "Page No. :" + lcReportNo;
                    lcReportHeading = "Ledger Balance";
                    break;
                case 21:
                    lcReportNo = "T715";
                    lcReportnumber = "Page No. :" + lcReportNo;
                    lcReportHeading = "Product-wise Balance";
                    break;
                case 1021:
                    lcReportNo = "T830";
                    lcReportnumber = "Page No. :" + lcReportNo;
                    lcReportHeading = "Ledger Balance Info";
                    break;
            }
            // The settlement range is added only when the exchange filter differs from the exact
            // default text, so an empty filter, already defaulted above, never shows it.
            if (tcExchangecode != "'MCX','NSE','NFO'")
            {
                lcExchange = " Settlement From " + tnSettleFrom + " Settlement To " + tnSettleTo;
            }
            // Dates print as dd/MM/yyyy; the pattern fixes the order, but the "/" separator comes
            // from the current culture.
            lcDateFrom = "DATE : " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy") + " : Exchange : " + ctcExchangecode
            + " : BookType : " + ctcBooktypecode1 + " : Zone : " + ctcZonecode1 + " : Region : " + ctcRegioncode1 + " : Branch : " + ctcBranchcode1
            + " : Firm : " + tcFirmCode + " : Product : " + ctcProductcode1 + lcExchange;

            // Option 21 uses its own base heading; every other option starts from the lot-size
            // heading and gets the suffix chosen below.
            if (tnOptionselect == 21)
            {
                lcDataHeading = ("Product" + " " + "  -----------Opening-----------     -----Current-----    --Market---    --Profit/Loss--    ---Closing---   Total   ");
            }
            else
            {
                lcDataHeading = "  Lot Size     Opening         Opening     Current          Current         Market          Closing        Closing      Square       Total   ";
            }
            switch (tnOptionselect)
            {
                case 34:
                    lcDataHeading = lcDataHeading + "     Opening         Opening     Current          Current         Market          Closing           Closing         Square           Total         ";
                    break;
                case 31:
                    lcDataHeading = lcDataHeading + "    Opening          Opening       Current          Current           Market            Closing          Closing           Square           Total        ";
                    break;
                case 21:
                    lcDataHeading = lcDataHeading + " ";
                    break;
                case 1021:
                    lcDataHeading = lcDataHeading + " Opening       Opening   Current    Target Order     Cross   Cross                   ";
                    break;
            }
            // The width of 157 matches the dash rules written around the totals.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 157, true, true, false, false);



            // From page two on, part of the running totals restart at each heading so that the
            // next PrintVoucher total covers only that page. lnTotopeningdr, lnTotclosingdr,
            // lnTotpositivesettleamt, lcTotpositivepr and lcTotprtotal are not reset and keep
            // summing across the whole copy.
            if (lnPageno >= 2)
            {
                lnTotopeningcr = 0;
                lnTotclosingcr = 0;
                lnTotcurramt = 0;
                lnTotlng = 0;
                lnTotprofit = 0;
                lnTotcrossarea = 0;
                lnTotnegativesettleamt = 0;
                lcTotnegativepr = 0;
            }
            // Counts the heading as 12 lines plus lnExtraline, so a page holds lnPgbreak minus
            // that many rows. With lnPgbreak 60 and lnExtraline 0, rows print at counts 12 through
            // 59, which is 48 rows.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Writes the total line that closes a page before a break. Option 1021 writes it between
        /// two rules, in the same layout as its end-of-copy total. Other options compute the
        /// percentages and pass a single line to GetPageBreak with width 156.
        /// </summary>
        private void PrintVoucher(string whsecode, string lcClientname, string tcBrCode)
        {
            if (tnOptionselect == 1021)
            {
                WritetoFile(1, new string('-', 157));
                lcPrintLine = "Total".PadRight(19)
                    + lnTotopeningcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                    + lnTotclosingcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(21)
                    + lnTotprofit.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(33)
                    + lnTotcurramt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(30)
                    + lnTotnegativesettleamt.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 157));
            }
            else
            {
                lnprofitper = lnTotprofit * 100 / lnTotcurramt;
                lnlossper = lnTotnegativesettleamt * 100 / lnTotcurramt;
                lcPrintLine = "Total"
                    + lnTotopeningcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(46)
                    + lnTotclosingcr.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                    + lnTotcurramt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
                    + lnTotlng.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                    + lnTotprofit.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                    + lnTotpositivesettleamt.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                    + lnTotnegativesettleamt.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                    + lcTotprtotal.ToString("N3", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                // The page total goes to the inherited GetPageBreak rather than to WritetoFile;
                // only the non-1021 path goes through it.
                GetPageBreak(lcPrintLine, 156, true);
            }
        }
    }
}
