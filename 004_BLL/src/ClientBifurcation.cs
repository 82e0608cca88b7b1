/*
 * Writes a fixed-width text ledger report from a DataTable, one line per row with fifteen amount
 * columns, in one of three layouts chosen by tnOptionselect: 112, 113, or a default used for every
 * other option. PrintBody drives the whole run. It renames source columns, then for each copy
 * prints a heading, the rows, page breaks with page totals and closing total lines, and finally
 * flushes and closes SW. PrintHeading and PrintPageBreak share the page and grand total fields and
 * the line and page counters with PrintBody, so they rely on PrintBody changing lnPageno and
 * lnPlineno in the right order. tnOptionselect must be set before PrintBody is called.
 */
using System;
using System.Data;
using System.Globalization;

/// <summary>
/// Holds the nested Ledger report class; its own constructor does no work.
/// </summary>
public class ClientBifurcation
{
    public ClientBifurcation()
    {
    }

    /// <summary>
    /// Uses its output writer, line and page counters, filter fields and heading helpers without
    /// declaring them in this class. The counters lnPlineno and lnPageno and the text in
    /// lcPrintLine are shared between the methods below, which is why their call order in PrintBody
    /// matters.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Selects the layout and column mapping. 112 and 113 get their own widths and
        /// separator-based layouts. 12 and 13 rename columns but use the default layout. Any other
        /// value, such as 32, uses the default layout without renaming.
        /// </summary>
        public int tnOptionselect;

        /// <summary>
        /// Pairs of running totals for the fifteen amount columns. Each page total covers the rows
        /// since the last heading from page 2 on; each grand total covers every row of the current
        /// copy. Both are zeroed at the start of each copy.
        /// </summary>
        double lnPageTotal1 = 0.00;
        double lnGrandTotal1 = 0.00;
        double lnPageTotal2 = 0.00;
        double lnGrandTotal2 = 0.00;
        double lnPageTotal3 = 0.00;
        double lnGrandTotal3 = 0.00;
        double lnPageTotal4 = 0.00;
        double lnGrandTotal4 = 0.00;
        double lnPageTotal5 = 0.00;
        double lnGrandTotal5 = 0.00;
        double lnPageTotal6 = 0.00;
        double lnGrandTotal6 = 0.00;
        double lnPageTotal7 = 0.00;
        double lnGrandTotal7 = 0.00;
        double lnPageTotal8 = 0.00;
        double lnGrandTotal8 = 0.00;
        double lnPageTotal9 = 0.00;
        double lnGrandTotal9 = 0.00;
        double lnPageTotal10 = 0.00;
        double lnGrandTotal10 = 0.00;
        double lnPageTotal11 = 0.00;
        double lnGrandTotal11 = 0.00;
        double lnPageTotal12 = 0.00;
        double lnGrandTotal12 = 0.00;
        double lnPageTotal13 = 0.00;
        double lnGrandTotal13 = 0.00;
        double lnPageTotal14 = 0.00;
        double lnGrandTotal14 = 0.00;
        double lnPageTotal15 = 0.00;
        double lnGrandTotal15 = 0.00;

        /// <summary>
        /// Width of the dash and equals rules and the width handed to the heading and page-break
        /// helpers. PrintBody lowers it to 181 for option 112 and 179 for option 113.
        /// </summary>
        int pnPagewidth = 213;

        /// <summary>
        /// Keeps the current user, which PrintBody later hands to GetRundate.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Formats with a format string from the string table and the invariant culture, so the
        /// output doesn't change with the machine's regional settings. Used both for row cells and
        /// for totals.
        /// </summary>
        private static string FormatAmount(double lnValue)
        {
            return lnValue.ToString(Reports.StringTable.Get(110904), CultureInfo.InvariantCulture);
        }

        private static string GetAmountText(DataRow loDataRow, string lcColumn)
        {
            double lnValue = Convert.ToDouble(loDataRow[lcColumn]);
            if (lnValue == 0.00)
            {
                return "";
            }
            return FormatAmount(lnValue);
        }

        public void PrintBody(DataTable loDataTable)
        {
            // The two narrower layouts need narrower rules. The default keeps the field's initial
            // 213, while a default row is 211 characters (10 + 18 for code and name plus the
            // fifteen amount widths) when no amount overflows its pad width.
            if (tnOptionselect == 112) pnPagewidth = 181;
            if (tnOptionselect == 113) pnPagewidth = 179;

            // Every layout reads the client code and name through these two names, so the branches
            // below rename each option's own source columns to them. The table is changed in
            // place, so the caller sees the new names afterwards.
            string lcCodeColumn = Reports.StringTable.Get(31232);
            string lcNameColumn = Reports.StringTable.Get(31255);

            // For options without a branch here, such as 32, the table must already hold columns
            // with the two common names, or the row lookups in the loop throw.
            if (tnOptionselect == 13)
            {
                loDataTable.Columns[Reports.StringTable.Get(204161)].ColumnName = lcCodeColumn;
                loDataTable.Columns[Reports.StringTable.Get(204140)].ColumnName = lcNameColumn;
            }
            else if (tnOptionselect == 12)
            {
                loDataTable.Columns[Reports.StringTable.Get(132611)].ColumnName = lcCodeColumn;
                loDataTable.Columns[Reports.StringTable.Get(257042)].ColumnName = lcNameColumn;
            }
            else if (tnOptionselect == 112)
            {
                loDataTable.Columns[Reports.StringTable.Get(193469)].ColumnName = lcCodeColumn;
                loDataTable.Columns[Reports.StringTable.Get(719050)].ColumnName = lcNameColumn;
            }
            else if (tnOptionselect == 113)
            {
                loDataTable.Columns[Reports.StringTable.Get(718914)].ColumnName = lcCodeColumn;
                loDataTable.Columns[Reports.StringTable.Get(718982)].ColumnName = lcNameColumn;
            }

            // Both helpers run once, before any copy is printed; GetRundate gets the user given to
            // the constructor.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // The separator joins fields only in the 112 and 113 layouts; the line end closes the
            // row line in all three layouts.
            string lcSeparator = Reports.StringTable.Get(8730);
            string lcLineEnd = Reports.StringTable.Get(109889);

            // Names of the fifteen amount columns, read in the same order for each row. The
            // position of a name here decides which total pair and which print slot it feeds.
            string lcColumn1 = Reports.StringTable.Get(1002744);
            string lcColumn2 = Reports.StringTable.Get(1002759);
            string lcColumn3 = Reports.StringTable.Get(320137);
            string lcColumn4 = Reports.StringTable.Get(1002782);
            string lcColumn5 = Reports.StringTable.Get(1002797);
            string lcColumn6 = Reports.StringTable.Get(320167);
            string lcColumn7 = Reports.StringTable.Get(1002820);
            string lcColumn8 = Reports.StringTable.Get(1002835);
            string lcColumn9 = Reports.StringTable.Get(1002858);
            string lcColumn10 = Reports.StringTable.Get(1002873);
            string lcColumn11 = Reports.StringTable.Get(1002888);
            string lcColumn12 = Reports.StringTable.Get(1002911);
            string lcColumn13 = Reports.StringTable.Get(1002926);
            string lcColumn14 = Reports.StringTable.Get(291271);
            string lcColumn15 = Reports.StringTable.Get(1002945);

            // Every copy walks the whole table again. Per copy, the line counter, page number
            // and all page and grand totals are reset here.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageTotal1 = 0.00;
                lnGrandTotal1 = 0.00;
                lnPageTotal2 = 0.00; lnGrandTotal2 = 0.00;
                lnPageTotal3 = 0.00; lnGrandTotal3 = 0.00;
                lnPageTotal4 = 0.00; lnGrandTotal4 = 0.00;
                lnPageTotal5 = 0.00; lnGrandTotal5 = 0.00;
                lnPageTotal6 = 0.00; lnGrandTotal6 = 0.00;
                lnPageTotal7 = 0.00; lnGrandTotal7 = 0.00;
                lnPageTotal8 = 0.00; lnGrandTotal8 = 0.00;
                lnPageTotal9 = 0.00; lnGrandTotal9 = 0.00;
                lnPageTotal10 = 0.00; lnGrandTotal10 = 0.00;
                lnPageTotal11 = 0.00; lnGrandTotal11 = 0.00;
                lnPageTotal12 = 0.00; lnGrandTotal12 = 0.00;
                lnPageTotal13 = 0.00; lnGrandTotal13 = 0.00;
                lnPageTotal14 = 0.00; lnGrandTotal14 = 0.00;
                lnPageTotal15 = 0.00; lnGrandTotal15 = 0.00;
                // The page number starts at 1 so the first PrintHeading of a copy leaves the
                // just-zeroed page totals alone.
                lnPageno = 1;
                // Cleared before the heading and checked after it, so only a value set while
                // PrintHeading runs can trigger the restart below.
                tnPageskip = 0;

                PrintHeading(tcClientcode, tcClientName, tcBrCode);

                // This overrides the 12 + lnExtraline that PrintHeading just set, so the first
                // page then counts rows from zero.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    // The break check runs before the row is written, so the totals printed by
                    // PrintPageBreak cover only rows already on the page. Three lines are held
                    // back for the three total lines. For example, with lnPgbreak 60 a break
                    // happens once the counter reaches 57. The values passed are those of the row
                    // that will start the next page.
                    if (lnPlineno >= lnPgbreak - 3)
                    {
                        PrintPageBreak(loDataRow[lcCodeColumn].ToString(), loDataRow[lcNameColumn].ToString(), "", tnOptionselect);
                        // lnPageno goes up before PrintHeading so that its page-number check (2 or
                        // more) zeroes the page totals for the new page. By then PrintPageBreak
                        // has already printed them.
                        lnPageno = lnPageno + 1;
                        PrintHeading(loDataRow[lcCodeColumn].ToString(), loDataRow[lcNameColumn].ToString(), "");
                    }

                    // These strings are for display only. Zero cells become blanks here, while the
                    // totals below add the raw values again, zeros included.
                    string lcAmount1 = GetAmountText(loDataRow, lcColumn1);
                    string lcAmount2 = GetAmountText(loDataRow, lcColumn2);
                    string lcAmount3 = GetAmountText(loDataRow, lcColumn3);
                    string lcAmount4 = GetAmountText(loDataRow, lcColumn4);
                    string lcAmount5 = GetAmountText(loDataRow, lcColumn5);
                    string lcAmount6 = GetAmountText(loDataRow, lcColumn6);
                    string lcAmount7 = GetAmountText(loDataRow, lcColumn7);
                    string lcAmount8 = GetAmountText(loDataRow, lcColumn8);
                    string lcAmount9 = GetAmountText(loDataRow, lcColumn9);
                    string lcAmount10 = GetAmountText(loDataRow, lcColumn10);
                    string lcAmount11 = GetAmountText(loDataRow, lcColumn11);
                    string lcAmount12 = GetAmountText(loDataRow, lcColumn12);
                    string lcAmount13 = GetAmountText(loDataRow, lcColumn13);
                    string lcAmount14 = GetAmountText(loDataRow, lcColumn14);
                    string lcAmount15 = GetAmountText(loDataRow, lcColumn15);

                    string lcRowLine = "";
                    if (tnOptionselect == 112)
                    {
                        // PadRight followed by Substring makes the code exactly 10 characters:
                        // "AB" becomes "AB" and eight spaces, and a 12-character code loses its
                        // last 2. PadLeft never cuts, so an amount longer than its width pushes
                        // later fields right. Fields are 10 + 10 plus amounts adding to 145, with
                        // sixteen separators between them.
                        lcRowLine = loDataRow[lcCodeColumn].ToString().Trim().PadRight(10).Substring(0, 10) + lcSeparator +
                            loDataRow[lcNameColumn].ToString().Trim().PadRight(10).Substring(0, 10) + lcSeparator +
                            lcAmount1.PadLeft(13) + lcSeparator + lcAmount2.PadLeft(11) + lcSeparator + lcAmount3.PadLeft(4) + lcSeparator +
                            lcAmount4.PadLeft(14) + lcSeparator + lcAmount5.PadLeft(11) + lcSeparator + lcAmount6.PadLeft(4) + lcSeparator +
                            lcAmount7.PadLeft(14) + lcSeparator + lcAmount8.PadLeft(11) + lcSeparator + lcAmount9.PadLeft(4) + lcSeparator +
                            lcAmount10.PadLeft(14) + lcSeparator + lcAmount11.PadLeft(11) + lcSeparator + lcAmount12.PadLeft(4) + lcSeparator +
                            lcAmount13.PadLeft(14) + lcSeparator + lcAmount14.PadLeft(12) + lcSeparator + lcAmount15.PadLeft(4) + lcLineEnd;
                    }
                    else if (tnOptionselect == 113)
                    {
                        // Same pattern as option 112 but with a 12-character name and amount
                        // widths of 13, 10 and 5 repeated five times: 162 characters of fields
                        // plus sixteen separators.
                        lcRowLine = loDataRow[lcCodeColumn].ToString().Trim().PadRight(10).Substring(0, 10) + lcSeparator +
                            loDataRow[lcNameColumn].ToString().Trim().PadRight(12).Substring(0, 12) + lcSeparator +
                            lcAmount1.PadLeft(13) + lcSeparator + lcAmount2.PadLeft(10) + lcSeparator + lcAmount3.PadLeft(5) + lcSeparator +
                            lcAmount4.PadLeft(13) + lcSeparator + lcAmount5.PadLeft(10) + lcSeparator + lcAmount6.PadLeft(5) + lcSeparator +
                            lcAmount7.PadLeft(13) + lcSeparator + lcAmount8.PadLeft(10) + lcSeparator + lcAmount9.PadLeft(5) + lcSeparator +
                            lcAmount10.PadLeft(13) + lcSeparator + lcAmount11.PadLeft(10) + lcSeparator + lcAmount12.PadLeft(5) + lcSeparator +
                            lcAmount13.PadLeft(13) + lcSeparator + lcAmount14.PadLeft(10) + lcSeparator + lcAmount15.PadLeft(5) + lcLineEnd;
                    }
                    else
                    {
                        // The default layout uses no separators, so fixed widths alone place each
                        // column, and the name gets 18 characters.
                        lcRowLine = loDataRow[lcCodeColumn].ToString().Trim().PadRight(10).Substring(0, 10) +
                            loDataRow[lcNameColumn].ToString().Trim().PadRight(18).Substring(0, 18) +
                            lcAmount1.PadLeft(14) + lcAmount2.PadLeft(12) + lcAmount3.PadLeft(8) +
                            lcAmount4.PadLeft(14) + lcAmount5.PadLeft(12) + lcAmount6.PadLeft(8) +
                            lcAmount7.PadLeft(15) + lcAmount8.PadLeft(12) + lcAmount9.PadLeft(10) +
                            lcAmount10.PadLeft(18) + lcAmount11.PadLeft(12) + lcAmount12.PadLeft(10) +
                            lcAmount13.PadLeft(18) + lcAmount14.PadLeft(12) + lcAmount15.PadLeft(8) + lcLineEnd;
                    }

                    // One count per row written, which the break check above compares with
                    // lnPgbreak.
                    WritetoFile(lnSameLine, lcRowLine);
                    lnPlineno++;

                    lnPageTotal1 += Convert.ToDouble(loDataRow[lcColumn1]);
                    lnGrandTotal1 += Convert.ToDouble(loDataRow[lcColumn1]);
                    lnPageTotal2 += Convert.ToDouble(loDataRow[lcColumn2]);
                    lnGrandTotal2 += Convert.ToDouble(loDataRow[lcColumn2]);
                    lnPageTotal3 += Convert.ToDouble(loDataRow[lcColumn3]);
                    lnGrandTotal3 += Convert.ToDouble(loDataRow[lcColumn3]);
                    lnPageTotal4 += Convert.ToDouble(loDataRow[lcColumn4]);
                    lnGrandTotal4 += Convert.ToDouble(loDataRow[lcColumn4]);
                    lnPageTotal5 += Convert.ToDouble(loDataRow[lcColumn5]);
                    lnGrandTotal5 += Convert.ToDouble(loDataRow[lcColumn5]);
                    lnPageTotal6 += Convert.ToDouble(loDataRow[lcColumn6]);
                    lnGrandTotal6 += Convert.ToDouble(loDataRow[lcColumn6]);
                    lnPageTotal7 += Convert.ToDouble(loDataRow[lcColumn7]);
                    lnGrandTotal7 += Convert.ToDouble(loDataRow[lcColumn7]);
                    lnPageTotal8 += Convert.ToDouble(loDataRow[lcColumn8]);
                    lnGrandTotal8 += Convert.ToDouble(loDataRow[lcColumn8]);
                    lnPageTotal9 += Convert.ToDouble(loDataRow[lcColumn9]);
                    lnGrandTotal9 += Convert.ToDouble(loDataRow[lcColumn9]);
                    lnPageTotal10 += Convert.ToDouble(loDataRow[lcColumn10]);
                    lnGrandTotal10 += Convert.ToDouble(loDataRow[lcColumn10]);
                    lnPageTotal11 += Convert.ToDouble(loDataRow[lcColumn11]);
                    lnGrandTotal11 += Convert.ToDouble(loDataRow[lcColumn11]);
                    lnPageTotal12 += Convert.ToDouble(loDataRow[lcColumn12]);
                    lnGrandTotal12 += Convert.ToDouble(loDataRow[lcColumn12]);
                    lnPageTotal13 += Convert.ToDouble(loDataRow[lcColumn13]);
                    lnGrandTotal13 += Convert.ToDouble(loDataRow[lcColumn13]);
                    lnPageTotal14 += Convert.ToDouble(loDataRow[lcColumn14]);
                    lnGrandTotal14 += Convert.ToDouble(loDataRow[lcColumn14]);
                    lnPageTotal15 += Convert.ToDouble(loDataRow[lcColumn15]);
                    lnGrandTotal15 += Convert.ToDouble(loDataRow[lcColumn15]);
                }

                // Rule after the last row of the copy; the closing totals follow it.
                WritetoFile(1, new string('-', pnPagewidth));

                // For 112 and 113 the fifteen page totals go on three lines, each taking every
                // third column: columns 1, 4, 7, 10 and 13 on the first, 2, 5, 8, 11 and 14 on the
                // second, and 3, 6, 9, 12 and 15 on the third. The pad widths differ per line and
                // per layout and match those used in PrintPageBreak.
                if (tnOptionselect == 112)
                {
                    lcPrintLine = Reports.StringTable.Get(1002960) + FormatAmount(lnPageTotal1).PadLeft(17) + FormatAmount(lnPageTotal4).PadLeft(33) + FormatAmount(lnPageTotal7).PadLeft(33) + FormatAmount(lnPageTotal10).PadLeft(33) + FormatAmount(lnPageTotal13).PadLeft(33);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                    lcPrintLine = Reports.StringTable.Get(1002997) + FormatAmount(lnPageTotal2).PadLeft(29) + FormatAmount(lnPageTotal5).PadLeft(32) + FormatAmount(lnPageTotal8).PadLeft(32) + FormatAmount(lnPageTotal11).PadLeft(31) + FormatAmount(lnPageTotal14).PadLeft(34);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                    lcPrintLine = Reports.StringTable.Get(1003034) + FormatAmount(lnPageTotal3).PadLeft(34) + FormatAmount(lnPageTotal6).PadLeft(32) + FormatAmount(lnPageTotal9).PadLeft(31) + FormatAmount(lnPageTotal12).PadLeft(33) + FormatAmount(lnPageTotal15).PadLeft(33);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                }
                else if (tnOptionselect == 113)
                {
                    // Unlike the 112 layout, the first 113 total line puts the separator between
                    // its totals, while the second and third lines use padding only.
                    lcPrintLine = Reports.StringTable.Get(1002960) + FormatAmount(lnPageTotal1).PadLeft(19) + lcSeparator + FormatAmount(lnPageTotal4).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal7).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal10).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal13).PadLeft(30);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                    lcPrintLine = Reports.StringTable.Get(1002997) + FormatAmount(lnPageTotal2).PadLeft(30) + FormatAmount(lnPageTotal5).PadLeft(31) + FormatAmount(lnPageTotal8).PadLeft(31) + FormatAmount(lnPageTotal11).PadLeft(31) + FormatAmount(lnPageTotal14).PadLeft(31);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                    lcPrintLine = Reports.StringTable.Get(1003034) + FormatAmount(lnPageTotal3).PadLeft(36) + FormatAmount(lnPageTotal6).PadLeft(31) + FormatAmount(lnPageTotal9).PadLeft(31) + FormatAmount(lnPageTotal12).PadLeft(31) + FormatAmount(lnPageTotal15).PadLeft(31);
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                }
                else
                {
                    // In the default layout the page-total line is only built here and is written
                    // in the else branch below, ahead of the grand totals.
                    lcPrintLine = Reports.StringTable.Get(279834) + FormatAmount(lnPageTotal1).PadLeft(34) + FormatAmount(lnPageTotal2).PadLeft(12) + FormatAmount(lnPageTotal3).PadLeft(8) +
                        FormatAmount(lnPageTotal4).PadLeft(14) + FormatAmount(lnPageTotal5).PadLeft(12) + FormatAmount(lnPageTotal6).PadLeft(8) +
                        FormatAmount(lnPageTotal7).PadLeft(15) + FormatAmount(lnPageTotal8).PadLeft(12) + FormatAmount(lnPageTotal9).PadLeft(10) +
                        FormatAmount(lnPageTotal10).PadLeft(18) + FormatAmount(lnPageTotal11).PadLeft(12) + FormatAmount(lnPageTotal12).PadLeft(10) +
                        FormatAmount(lnPageTotal13).PadLeft(18) + FormatAmount(lnPageTotal14).PadLeft(12) + FormatAmount(lnPageTotal15).PadLeft(8);
                }

                // The 112 and 113 layouts close with an equals rule and print no grand-total line
                // here. The default layout prints the page totals, two dash rules, the grand
                // totals and a closing rule.
                if (tnOptionselect == 112 || tnOptionselect == 113)
                {
                    WritetoFile(1, new string('=', pnPagewidth) + Reports.StringTable.Get(8880));
                }
                else
                {
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', pnPagewidth));
                    WritetoFile(1, new string('-', pnPagewidth));
                    // Grand totals cover all rows of this copy across page breaks, since
                    // PrintHeading zeroes only the page totals.
                    lcPrintLine = Reports.StringTable.Get(923608) + FormatAmount(lnGrandTotal1).PadLeft(28) + FormatAmount(lnGrandTotal2).PadLeft(12) + FormatAmount(lnGrandTotal3).PadLeft(8) +
                        FormatAmount(lnGrandTotal4).PadLeft(14) + FormatAmount(lnGrandTotal5).PadLeft(12) + FormatAmount(lnGrandTotal6).PadLeft(8) +
                        FormatAmount(lnGrandTotal7).PadLeft(16) + FormatAmount(lnGrandTotal8).PadLeft(11) + FormatAmount(lnGrandTotal9).PadLeft(10) +
                        FormatAmount(lnGrandTotal10).PadLeft(18) + FormatAmount(lnGrandTotal11).PadLeft(12) + FormatAmount(lnGrandTotal12).PadLeft(10) +
                        FormatAmount(lnGrandTotal13).PadLeft(18) + FormatAmount(lnGrandTotal14).PadLeft(12) + FormatAmount(lnGrandTotal15).PadLeft(8);
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', pnPagewidth) + Reports.StringTable.Get(8880));
                }

                // Written once at the end of every copy, after its closing totals.
                WritetoFile(1, lcInitstring1);
            }

            // SW is closed after the last copy, so no further writing through it can follow this
            // call. With tnTotcopies of zero or less the loop is skipped and only this runs.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Builds the report number, heading, filter line and column heading for tnOptionselect and
        /// passes them to GetHeading, then sets the line counter past the heading. PrintBody calls
        /// it at the start of each copy and again after each page break.
        /// </summary>
        private void PrintHeading(string clientcode, string clientName, string branchCode)
        {
            string lcSettlement = string.Empty;
            string lcAllExchanges = Reports.StringTable.Get(279942);

            // Empty filter fields are replaced with default texts on the fields themselves. From
            // the first heading on they are no longer empty, so later headings keep the same
            // texts. A null field does not equal string.Empty and stays null.
            if (tcExchangecode == string.Empty) tcExchangecode = lcAllExchanges;
            if (tcBooktypecode == string.Empty) tcBooktypecode = Reports.StringTable.Get(279967);
            if (tcZonecode == string.Empty) tcZonecode = Reports.StringTable.Get(279992);
            if (tcRegioncode == string.Empty) tcRegioncode = Reports.StringTable.Get(280009);
            if (tcBranchcode == string.Empty) tcBranchcode = Reports.StringTable.Get(280030);
            if (tcProductcode == string.Empty) tcProductcode = Reports.StringTable.Get(280051);

            // The settlement range is added only when an exchange code was given. An empty
            // exchange code has just been replaced with lcAllExchanges, which skips it.
            if (tcExchangecode != lcAllExchanges)
            {
                lcSettlement = Reports.StringTable.Get(280226) + tnSettleFrom.ToString() + Reports.StringTable.Get(280265) + tnSettleTo.ToString();
            }

            // An option without a case here leaves lcReportnumber and lcReportHeading as they were
            // before this call.
            switch (tnOptionselect)
            {
                case 12:
                    lcReportnumber = Reports.StringTable.Get(1003071);
                    lcReportHeading = Reports.StringTable.Get(1003096);
                    break;
                case 13:
                    lcReportnumber = Reports.StringTable.Get(1003193);
                    lcReportHeading = Reports.StringTable.Get(1003218);
                    break;
                case 112:
                    lcReportnumber = Reports.StringTable.Get(1003317);
                    lcReportHeading = Reports.StringTable.Get(1003342);
                    break;
                case 113:
                    lcReportnumber = Reports.StringTable.Get(1003447);
                    lcReportHeading = Reports.StringTable.Get(1003472);
                    break;
                case 32:
                    lcReportnumber = Reports.StringTable.Get(339852);
                    lcReportHeading = Reports.StringTable.Get(1003583);
                    break;
            }

            string lcDateFormat = Reports.StringTable.Get(8791);
            // Joins the date range in the string table's date format, the filter codes and the
            // optional settlement text. tcFirmCode is the only code here not given a default
            // above.
            lcDateFrom = Reports.StringTable.Get(280276) + tdStartdate.ToString(lcDateFormat) + Reports.StringTable.Get(280321) + tdEnddate.ToString(lcDateFormat) +
                Reports.StringTable.Get(280330) + tcExchangecode + Reports.StringTable.Get(280355) + tcBooktypecode +
                Reports.StringTable.Get(280380) + tcZonecode + Reports.StringTable.Get(280397) + tcRegioncode +
                Reports.StringTable.Get(280418) + tcBranchcode + Reports.StringTable.Get(280439) + tcFirmCode +
                Reports.StringTable.Get(929299) + tcProductcode + lcSettlement;

            // The base column heading depends on the layout, and the switch below appends an
            // option-specific part. Options 12 and 32 append the same part.
            if (tnOptionselect == 112)
            {
                lcDataHeading = Reports.StringTable.Get(1003715);
            }
            else if (tnOptionselect == 113)
            {
                lcDataHeading = Reports.StringTable.Get(1004017);
            }
            else
            {
                lcDataHeading = Reports.StringTable.Get(1004311);
            }

            switch (tnOptionselect)
            {
                case 12:
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1004581);
                    break;
                case 13:
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1005003);
                    break;
                case 112:
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1005425);
                    break;
                case 113:
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1005789);
                    break;
                case 32:
                    lcDataHeading = lcDataHeading + Reports.StringTable.Get(1004581);
                    break;
            }

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, pnPagewidth, true, true, false, false);

            // From page 2 on, all fifteen page totals are zeroed here.
            if (lnPageno >= 2)
            {
                lnPageTotal1 = 0.00;
                lnPageTotal2 = 0.00; lnPageTotal3 = 0.00; lnPageTotal5 = 0.00; lnPageTotal6 = 0.00;
                lnPageTotal8 = 0.00; lnPageTotal9 = 0.00; lnPageTotal11 = 0.00; lnPageTotal12 = 0.00;
                lnPageTotal14 = 0.00; lnPageTotal15 = 0.00;
                lnPageTotal4 = 0.00;
                lnPageTotal7 = 0.00;
                lnPageTotal10 = 0.00;
                lnPageTotal13 = 0.00;
            }

            // The counter restarts at 12 plus lnExtraline after every heading; for example, with
            // lnExtraline 2 rows begin counting from 14. This also replaces any count
            // PrintPageBreak added.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Prints the page totals at the bottom of a full page and hands off to GetPageBreak. The
        /// totals are zeroed afterwards by the PrintHeading call that PrintBody makes next.
        /// </summary>
        private void PrintPageBreak(string clientcode, string clientName, string branchCode, int pnOption)
        {
            // For 112 and 113 the rule and three total lines are written here and lcPrintLine is
            // then cleared, so GetPageBreak receives an empty string. The default layout instead
            // passes its one total line to GetPageBreak.
            if (pnOption == 112)
            {
                WritetoFile(1, new string('-', pnPagewidth));
                lcPrintLine = Reports.StringTable.Get(1002960) + FormatAmount(lnPageTotal1).PadLeft(17) + FormatAmount(lnPageTotal4).PadLeft(33) + FormatAmount(lnPageTotal7).PadLeft(33) + FormatAmount(lnPageTotal10).PadLeft(33) + FormatAmount(lnPageTotal13).PadLeft(33);
                WritetoFile(1, lcPrintLine);
                // The 112 branch counts its lines and the 113 branch does not. The PrintHeading
                // that follows sets the counter again, so neither count carries onto the next
                // page.
                lnPlineno++;
                lcPrintLine = Reports.StringTable.Get(1002997) + FormatAmount(lnPageTotal2).PadLeft(29) + FormatAmount(lnPageTotal5).PadLeft(32) + FormatAmount(lnPageTotal8).PadLeft(32) + FormatAmount(lnPageTotal11).PadLeft(31) + FormatAmount(lnPageTotal14).PadLeft(34);
                WritetoFile(1, lcPrintLine);
                lnPlineno++;
                lcPrintLine = Reports.StringTable.Get(1003034) + FormatAmount(lnPageTotal3).PadLeft(34) + FormatAmount(lnPageTotal6).PadLeft(32) + FormatAmount(lnPageTotal9).PadLeft(31) + FormatAmount(lnPageTotal12).PadLeft(33) + FormatAmount(lnPageTotal15).PadLeft(33);
                WritetoFile(1, lcPrintLine);
                lnPlineno++;
                lcPrintLine = "";
            }
            else if (pnOption == 113)
            {
                // Read again here because PrintBody's separator is a local variable.
                string lcSeparator = Reports.StringTable.Get(8730);
                WritetoFile(1, new string('-', pnPagewidth));
                lcPrintLine = Reports.StringTable.Get(1002960) + FormatAmount(lnPageTotal1).PadLeft(19) + lcSeparator + FormatAmount(lnPageTotal4).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal7).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal10).PadLeft(30) + lcSeparator + FormatAmount(lnPageTotal13).PadLeft(30);
                WritetoFile(1, lcPrintLine);
                lcPrintLine = Reports.StringTable.Get(1002997) + FormatAmount(lnPageTotal2).PadLeft(30) + FormatAmount(lnPageTotal5).PadLeft(31) + FormatAmount(lnPageTotal8).PadLeft(31) + FormatAmount(lnPageTotal11).PadLeft(31) + FormatAmount(lnPageTotal14).PadLeft(31);
                WritetoFile(1, lcPrintLine);
                lcPrintLine = Reports.StringTable.Get(1003034) + FormatAmount(lnPageTotal3).PadLeft(36) + FormatAmount(lnPageTotal6).PadLeft(31) + FormatAmount(lnPageTotal9).PadLeft(31) + FormatAmount(lnPageTotal12).PadLeft(31) + FormatAmount(lnPageTotal15).PadLeft(31);
                WritetoFile(1, lcPrintLine);
                lcPrintLine = "";
            }
            else
            {
                lcPrintLine = Reports.StringTable.Get(279834) + FormatAmount(lnPageTotal1).PadLeft(34) + FormatAmount(lnPageTotal2).PadLeft(12) + FormatAmount(lnPageTotal3).PadLeft(8) +
                    FormatAmount(lnPageTotal4).PadLeft(14) + FormatAmount(lnPageTotal5).PadLeft(12) + FormatAmount(lnPageTotal6).PadLeft(8) +
                    FormatAmount(lnPageTotal7).PadLeft(15) + FormatAmount(lnPageTotal8).PadLeft(12) + FormatAmount(lnPageTotal9).PadLeft(10) +
                    FormatAmount(lnPageTotal10).PadLeft(18) + FormatAmount(lnPageTotal11).PadLeft(12) + FormatAmount(lnPageTotal12).PadLeft(10) +
                    FormatAmount(lnPageTotal13).PadLeft(18) + FormatAmount(lnPageTotal14).PadLeft(12) + FormatAmount(lnPageTotal15).PadLeft(8);
            }

            GetPageBreak(lcPrintLine, pnPagewidth, true);
        }
    }
}
