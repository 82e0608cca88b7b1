/*
 * Turns a DataTable of balance rows into a paged, fixed-width text report whose layout, headings
 * and totals depend on the option number in tnOptionselect. PrintBody first renames columns so
 * every option can be read through the same names. Then, for each copy, it prints a page header,
 * one line per row, a footer and fresh header at each page break, and closing totals. The ldTotal
 * fields are shared: PrintBody adds to them, PrintPageFooter prints them, and PrintPageHeader
 * clears the page-level ones from page 2 on. tnOptionselect must be set before PrintBody, which
 * flushes and closes SW when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;

    /// <summary>
    /// Outer holder for the nested Ledger report printer; its own constructor does nothing.
    /// </summary>
    public class ClbrcompDosPrint
    {
         public ClbrcompDosPrint()
      {
       }
        /// <summary>
        /// Prints the balance ledger report. Its totals, page counters and cached heading live in
        /// instance fields that PrintBody, PrintPageHeader and PrintPageFooter all read and change,
        /// so the three methods only give correct output when driven in the order PrintBody calls
        /// them.
        /// </summary>
        public class Ledger : DosPrinting
        {
            #region Declarations
            /// <summary>
            /// User given at construction; PrintBody passes it to GetRundate before any copy is
            /// printed.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }
            /// <summary>
            /// Totals come in pairs, one pair per printed column. The first of each pair (memdr,
            /// pyramd, dema, dena, dua, deva, csa, tama) is zeroed by PrintPageHeader from page 2
            /// on, so it holds the current page. The second (memcr, pyramc, dsma, dsna, drafta,
            /// desa, cse, taem) keeps growing for the whole copy. For options 355 and 356, the
            /// first nine fields instead each hold one column's sum for the copy.
            /// </summary>
            double ldTotalmemdr = 0; double ldTotalmemcr = 0;
            double ldTotalpyramd = 0; double ldTotalpyramc = 0;
            double ldTotaldema = 0; double ldTotaldsma = 0;
            double ldTotaldena = 0; double ldTotaldsna = 0;
            double ldTotaldua = 0; double ldTotaldrafta = 0;
            double ldTotaldeva = 0; double ldTotaldesa = 0;
            double ldTotalcsa = 0; double ldTotalcse = 0;
            double ldTotaltama = 0; double ldTotaltaem = 0;
            double ldActualper = 0; double ldExchangevar = 0;
            /// <summary>
            /// Report option number. It picks which columns are renamed, how each row is formatted,
            /// which report number, title and heading tail print, and which closing totals are
            /// written.
            /// </summary>
            public int tnOptionselect;
            /// <summary>
            /// Stays null until the first page header of option 355 or 356. After that it holds the
            /// base heading that every later page of those options starts from.
            /// </summary>
            private string lcBaseDataHeading = null;
            #endregion

            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }
            public void PrintBody(DataTable loDataTable)
            {

                // Member and client columns sit at different positions per option and are renamed
                // by index to memno and client. For option 7, index 46 becomes memno and index 9
                // becomes client. Renaming to a name another column already carries throws
                // DuplicateNameException.
                if (tnOptionselect == 7)
                {
                    loDataTable.Columns[46].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if (tnOptionselect == 33)
                {
                    loDataTable.Columns[39].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if (tnOptionselect == 30)
                {
                    loDataTable.Columns[46].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if (tnOptionselect == 56)
                {
                    loDataTable.Columns[46].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if (tnOptionselect == 17)
                {
                    loDataTable.Columns[46].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if ((tnOptionselect == 20) || (tnOptionselect == 22) || (tnOptionselect == 34) || (tnOptionselect == 31) || (tnOptionselect == 21) || (tnOptionselect == 26))
                {
                    if ((tnOptionselect == 20) || (tnOptionselect == 22))
                    {
                        loDataTable.Columns[46].ColumnName = "memno";
                        loDataTable.Columns[9].ColumnName = "client";
                    }
                    else if (tnOptionselect == 34)
                    {
                        loDataTable.Columns[43].ColumnName = "memno";
                        loDataTable.Columns[7].ColumnName = "client";
                    }
                    else if (tnOptionselect == 31)
                    {
                        loDataTable.Columns[4].ColumnName = "memno";
                        loDataTable.Columns[7].ColumnName = "client";
                    }
                    else if (tnOptionselect == 26)
                    {
                        loDataTable.Columns[46].ColumnName = "memno";
                        loDataTable.Columns[1].ColumnName = "client";
                    }
                    // The table must contain columns named memr, memd and pyram for these options.
                    // The name indexer returns null for an unknown name, so setting ColumnName
                    // then fails before anything is printed.
                    loDataTable.Columns["memr"].ColumnName = "ttmemr";
                    loDataTable.Columns["memd"].ColumnName = "ttmemd";
                    loDataTable.Columns["pyram"].ColumnName = "ttpyram";
                }
                else if (tnOptionselect == 55)
                {
                    loDataTable.Columns[26].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";
                }
                else if (tnOptionselect == 35 || tnOptionselect == 355)
                {
                    // Options 35 and 355 take memno from index 46 and client from index 9.
                    loDataTable.Columns[46].ColumnName = "memno";
                    loDataTable.Columns[9].ColumnName = "client";

                }
                else if (tnOptionselect == 356)
                {
                    // The existing memno and client columns are renamed first. This frees those
                    // names so indexes 191 and 179 can take them without a duplicate-name clash.
                    // Their old values stay readable as amountcurr and amountcurrclient for the
                    // 356 row format.
                    loDataTable.Columns["memno"].ColumnName = "amountcurr";
                    loDataTable.Columns["client"].ColumnName = "amountcurrclient";

                    loDataTable.Columns[191].ColumnName = "memno";
                    loDataTable.Columns[179].ColumnName = "client";
                }
                else
                {
                    // Any other option, such as 397 or 25, takes memno from index 0. Client comes
                    // from index 9 for option 8 and from index 1 in every other case, 25 included.
                    loDataTable.Columns[0].ColumnName = "memno";
                    if(tnOptionselect.Equals(25))
                        loDataTable.Columns[1].ColumnName = "client";
                    else if(tnOptionselect.Equals(8))
                          loDataTable.Columns[9].ColumnName = "client";
                    else
                          loDataTable.Columns[1].ColumnName = "client";
                }
               
                // Report setup runs once per call, before the copy loop. Run date, option setup
                // and the user do not change between copies.
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // Prints tnTotcopies full copies of the same rows. For example, 2 gives passes 0
                // and 1; 0 prints nothing but still reaches the flush and close at the end.
                for (int llCopyctr = 0; llCopyctr <= tnTotcopies - 1; llCopyctr++)
                {
                    // Counters and every total are reset at the start of each copy so a copy never
                    // carries the previous copy's sums. The header clears page totals only when
                    // lnPageno is 2 or more, so this reset is what zeroes them for page 1.
                    lnPlineno = 0;
                    ldTotalmemdr = ldTotalmemcr = 0;
                    ldTotalpyramd = ldTotalpyramc = ldTotaldema = ldTotaldsma = ldTotaldena = ldTotaldsna = 0;
                    ldTotaldua = ldTotaldrafta = ldTotaldeva = ldTotaldesa = ldTotalcsa = ldTotalcse = ldTotaltama = ldTotaltaem = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    PrintPageHeader(tcClientcode, tcClientName, tcBrCode);

                    // If tnPageskip comes back as 1 from the first header call, the line and page
                    // counters restart at 0 and 1.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0; lnPageno = 1;
                    }

                    foreach (DataRow dr in loDataTable.Rows)
                    {

                        // Once the line count reaches lnPgbreak, the footer prints the current
                        // page totals. The page number is raised before the new header so that
                        // header sees lnPageno of at least 2 and clears the page totals. Swapping
                        // these steps would let page 1's sums leak into page 2. The new header
                        // receives the member and client of the row about to print.
                        if (lnPlineno >= lnPgbreak)
                        {
                            String lcMemno = dr["memno"].ToString();
                            PrintPageFooter(lcMemno, dr["client"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            PrintPageHeader(lcMemno, dr["client"].ToString(), "");
                        }
                        string lcPrintLine = string.Empty;
                        // Option 397 prints the default columns plus card number and address after
                        // the client name.
                        if (tnOptionselect == 397)
                        {
                            // Text fields are trimmed, padded and cut to a fixed width: memno
                            // "AB12" becomes "AB12" plus six spaces, and a 12-character value
                            // keeps its first 10. Amounts use format 000000.00 with the invariant
                            // culture, so 1234.5 prints as 001234.50 and PadLeft(14) adds five
                            // leading spaces. A value of a million or more prints extra digits and
                            // pushes later columns to the right.
                            lcPrintLine = string.Concat(
                                            dr["memno"].ToString().Trim().PadRight(10).Substring(0, 10), /* memno*/
                                            dr["client"].ToString().Trim().PadRight(30).Substring(0, 30), /* Client */
                                            dr["cardno"].ToString().PadRight(13).Substring(0, 13), /* Card number */
                                            dr["address"].ToString().Trim().PadRight(30).Substring(0, 30), /* Address*/
                                            Convert.ToDouble(dr["ttmemr"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Memr */
                                            Convert.ToDouble(dr["ttmemd"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16), /* Memd */
                                            Convert.ToDouble(dr["bal1"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17), /* Bal 1 */
                                            Convert.ToDouble(dr["ttpyram"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Pyram */
                                            Convert.ToDouble(dr["bal2"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12), /* Bal2 */
                                            Convert.ToDouble(dr["actualper"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10), /* Actualper */
                                            Convert.ToDouble(dr["totalcurbuyact"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* totalcurbuyact */
                                            Convert.ToDouble(dr["smogcharges"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10), /* Smogcharges */
                                            " "
                                        );
                        }
                        else if (tnOptionselect == 355)
                        {
                            // Option 355 puts a double-quote character between fields. Here
                            // totalcurbuyact uses four decimals, while the profit and card columns
                            // use 000.00, so 12.3 prints as 012.30 padded to 8.
                            lcPrintLine = string.Concat(
                                            dr["memno"].ToString().Trim().PadRight(10).Substring(0, 10), /* memno*/
                                            '"',
                                            dr["client"].ToString().Trim().PadRight(20).Substring(0, 20), /* Client */
                                            '"',
                                            Convert.ToDouble(dr["bal1"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal 1 */
                                            '"',
                                            Convert.ToDouble(dr["bal2"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal2 */
                                            '"',
                                            Convert.ToDouble(dr["bal3"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal3 */
                                            '"',
                                            Convert.ToDouble(dr["totalcurbuyact"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* totalcurbuyact */
                                            '"',
											Convert.ToDouble(dr["totalcursellact"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* totalcursellact */
                                            '"',
											Convert.ToDouble(dr["actualprofit"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* actualprofit */
											'"',
                                            Convert.ToDouble(dr["ttcard1"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* ttcard1 */
											'"',
                                            Convert.ToDouble(dr["ttcard2"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* ttcard2 */
											'"',
                                            Convert.ToDouble(dr["ttcard3"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* ttcard3 */
											" "
                                        );

                        }
                        else if (tnOptionselect == 356)
                        {

                            // Option 356 places amountcurr and amountcurrclient after client,
                            // using the names freed by the renames above. Client and the two
                            // amountcurr fields are printed ten characters wide.
                            lcPrintLine = string.Concat(
                                            dr["memno"].ToString().Trim().PadRight(10).Substring(0, 10), /* memno*/
                                            '"',
                                            dr["client"].ToString().Trim().PadRight(20).Substring(0, 10), /* Client */
                                            '"',
                                            dr["amountcurr"].ToString().Trim().PadRight(10).Substring(0, 10), /* amountcurr */
                                            '"',
                                            dr["amountcurrclient"].ToString().Trim().PadRight(20).Substring(0, 10), /* amountcurrclient */
                                            '"',
                                            Convert.ToDouble(dr["bal1"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal 1 */
                                            '"',
                                            Convert.ToDouble(dr["bal2"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal2 */
                                            '"',
                                            Convert.ToDouble(dr["bal3"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Bal3 */
                                            '"',
                                            Convert.ToDouble(dr["totalcurbuyact"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* totalcurbuyact */
                                            '"',
                                            Convert.ToDouble(dr["totalcursellact"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* totalcursellact */
                                            '"',
                                            Convert.ToDouble(dr["actualprofit"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* actualprofit */
                                            '"',
                                            Convert.ToDouble(dr["ttcard1"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* ttcard1 */
                                            '"',
                                            Convert.ToDouble(dr["ttcard2"]).ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8), /* ttcard2 */
                                            '"',
                                            Convert.ToDouble(dr["ttcard3"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* ttcard3 */
                                            " "

                                        );

                        }
                        else
                        {
                            // Default row layout for every option not handled above: member,
                            // client, then eight amount columns.
                            lcPrintLine = string.Concat(
                                            dr["memno"].ToString().Trim().PadRight(10).Substring(0, 10), /* memno*/
                                            dr["client"].ToString().Trim().PadRight(30).Substring(0, 30), /* Client */
                                            Convert.ToDouble(dr["ttmemr"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Memr */
                                            Convert.ToDouble(dr["ttmemd"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16), /* Memd */
                                            Convert.ToDouble(dr["bal1"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17), /* Bal 1 */
                                            Convert.ToDouble(dr["ttpyram"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* Pyram */
                                            Convert.ToDouble(dr["bal2"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12), /* Bal2 */
                                            Convert.ToDouble(dr["actualper"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10), /* Actualper */
                                            Convert.ToDouble(dr["totalcurbuyact"]).ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14), /* totalcurbuyact */
                                            Convert.ToDouble(dr["smogcharges"]).ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10), /* Smogcharges */
                                            " "
                                        );
                        }
                        WritetoFile(lnSameLine, lcPrintLine);
                        // Each written row counts one line toward lnPgbreak; the header sets the
                        // starting count for each page.
                        lnPlineno++;
                        // For 355 and 356, the nine quote-separated amounts are each summed once
                        // into the first nine total fields, in the order they are printed. Because
                        // the header does not clear these fields for those options, they hold sums
                        // for the whole copy.
                        if (tnOptionselect == 355 || tnOptionselect == 356)
                        {
                            ldTotalmemdr = ldTotalmemdr + Convert.ToDouble(dr["bal1"]);
                            ldTotalmemcr = ldTotalmemcr + Convert.ToDouble(dr["bal2"]);
                            ldTotalpyramd = ldTotalpyramd + Convert.ToDouble(dr["bal3"]);
                            ldTotalpyramc = ldTotalpyramc + Convert.ToDouble(dr["totalcurbuyact"]);
                            ldTotaldema = ldTotaldema + Convert.ToDouble(dr["totalcursellact"]);
                            ldTotaldsma = ldTotaldsma + Convert.ToDouble(dr["actualprofit"]);
                            ldTotaldena = ldTotaldena + Convert.ToDouble(dr["ttcard1"]);
                            ldTotaldsna = ldTotaldsna + Convert.ToDouble(dr["ttcard2"]);
                            ldTotaldua = ldTotaldua + Convert.ToDouble(dr["ttcard3"]);
                        }
                        else
                        {
                            // Every other option adds each column twice, into a page field and a
                            // copy field. For example, ttmemr values 10 and 5 on page 1 and 7 on
                            // page 2 leave ldTotalmemdr at 7, since it is cleared at the page-2
                            // header, and ldTotalmemcr at 22.
                            ldTotalmemdr = ldTotalmemdr + Convert.ToDouble(dr["ttmemr"]);
                            ldTotalmemcr = ldTotalmemcr + Convert.ToDouble(dr["ttmemr"]);
                            ldTotalpyramd = ldTotalpyramd + Convert.ToDouble(dr["ttmemd"]);
                            ldTotalpyramc = ldTotalpyramc + Convert.ToDouble(dr["ttmemd"]);
                            ldTotaldema = ldTotaldema + Convert.ToDouble(dr["bal1"]);
                            ldTotaldsma = ldTotaldsma + Convert.ToDouble(dr["bal1"]);
                            ldTotaldena = ldTotaldena + Convert.ToDouble(dr["ttpyram"]);
                            ldTotaldsna = ldTotaldsna + Convert.ToDouble(dr["ttpyram"]);
                            ldTotaldua = ldTotaldua + Convert.ToDouble(dr["bal2"]);
                            ldTotaldrafta = ldTotaldrafta + Convert.ToDouble(dr["bal2"]);
                            ldTotaldeva = ldTotaldeva + Convert.ToDouble(dr["actualper"]);
                            ldTotaldesa = ldTotaldesa + Convert.ToDouble(dr["actualper"]);
                            ldTotalcsa = ldTotalcsa + Convert.ToDouble(dr["totalcurbuyact"]);
                            ldTotalcse = ldTotalcse + Convert.ToDouble(dr["totalcurbuyact"]);
                            ldTotaltama = ldTotaltama + Convert.ToDouble(dr["smogcharges"]);
                            ldTotaltaem = ldTotaltaem + Convert.ToDouble(dr["smogcharges"]);
                        }
                    }
                    // Closing block for option 355: a rule, one line of the nine copy totals
                    // separated by quote characters, a closing rule with the <$noff> marker, then
                    // lcInitstring1.
                    if (tnOptionselect == 355)
                    {
                        WritetoFile(1, new string('-', 151));
                        lcPrintLine = "".PadLeft(1) +
                                         ldTotalmemdr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                         ldTotalmemcr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                         ldTotalpyramd.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                         ldTotalpyramc.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                         ldTotaldema.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                         ldTotaldsma.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                         ldTotaldena.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                         ldTotaldsna.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                         ldTotaldua.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14);
                        WritetoFile(1, lcPrintLine);
                        WritetoFile(1, new string('=', 151) + "<$noff>");
                        WritetoFile(1, lcInitstring1);
                    }
                    else if(tnOptionselect==356){
                        // Option 356 closes the same way but draws 165-character rules to match
                        // its wider heading.
                        WritetoFile(1, new string('-', 165));
                        lcPrintLine = "".PadLeft(1) +
                                        ldTotalmemdr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                        ldTotalmemcr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                        ldTotalpyramd.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                        ldTotalpyramc.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "\"" +
                                        ldTotaldema.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                        ldTotaldsma.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                        ldTotaldena.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                        ldTotaldsna.ToString("000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\"" +
                                        ldTotaldua.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14);
                        WritetoFile(1, lcPrintLine);
                        WritetoFile(1, new string('=', 165) + "<$noff>");
                        WritetoFile(1, lcInitstring1);


                    }
                    else
                    {
                        // Other options print two total lines. The TOTAL line shows the page
                        // fields, which after page 1 hold only the last page's rows. The line
                        // after the double rule shows the copy fields covering every row.
                        WritetoFile(1, new string('-', 151));
                        ldActualper = (ldTotaldua * 100 / ldTotaldema); ldExchangevar = (ldTotalcsa * 100 / ldTotaldema);
                        lcPrintLine = "TOTAL      " +
                                        ldTotalmemdr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(46) +
                                        ldTotalpyramd.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                                        ldTotaldema.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                                        ldTotaldena.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                        ldTotaldua.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12) +
                                        ldTotaldeva.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                                        ldTotalcsa.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                        ldTotaltama.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);
                        WritetoFile(1, lcPrintLine);
                        WritetoFile(1, new string('-', 151));
                        WritetoFile(1, new string('-', 151));
                        lcPrintLine = "".PadLeft(1) +
                                        ldTotalmemcr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(38) +
                                        ldTotalpyramc.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                                        ldTotaldsma.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                                        ldTotaldsna.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                        ldTotaldrafta.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12) +
                                        ldTotaldesa.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                                        ldTotalcse.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                        ldTotaltaem.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);
                        WritetoFile(1, lcPrintLine);
                        WritetoFile(1, new string('-', 151) + "<$noff>");
                        WritetoFile(1, lcInitstring1);
                    }



                }
                // Runs after all copies, so everything written during this call is pushed out
                // before the writer is closed.
                SW.Flush();
                SW.Close();

            }
            /// <summary>
            /// Builds and writes one page header. It fills labels for empty filter codes, shortens
            /// long filter lists, sets the report number and title for the option, assembles the
            /// data heading, writes it through GetHeading, clears page totals from page 2 on, and
            /// sets the starting line count.
            /// </summary>
            private void PrintPageHeader(string tcMemno, string tcClient, string tcBranch)
            {
                string lcValue = string.Empty;
                // Empty filter codes are replaced with display labels. These assignments change
                // the shared fields, so later pages and the exchange check below see the label
                // instead of the empty string.
                if (tcExchangecode == string.Empty) tcExchangecode = "Company"; else tcExchangecode = tcExchangecode;
                if (tcBooktypecode == string.Empty) tcBooktypecode = "All Types"; else tcBooktypecode = tcBooktypecode;
                if (tcZonecode == string.Empty) tcZonecode = "All"; else tcZonecode = tcZonecode;
                if (tcRegioncode == string.Empty) tcRegioncode = "All"; else tcRegioncode = tcRegioncode;
                if (tcBranchcode == string.Empty) tcBranchcode = "All"; else tcBranchcode = tcBranchcode;
                if (tcProductcode == string.Empty) tcProductcode = "All"; else tcProductcode = tcProductcode;
             
                string[] lcRoutValue;
                // Comma lists of more than two codes are cut to the first three with a trailing *.
                // For example, "A,B,C,D" gives "A,B,C*", and "A,B,C" also gives "A,B,C*"; one or
                // two codes print unchanged.
                lcRoutValue = tcExchangecode.Split(',');
                List<string> lcstrRout = new List<string>(lcRoutValue);
                string lcroutvalstr = string.Empty;
                if (lcstrRout.Count > 2)
                {
                    lcroutvalstr = lcRoutValue[0] + ',' + lcRoutValue[1] + ',' + lcRoutValue[2] +'*';
                }
                else { lcroutvalstr = tcExchangecode; }
                
                
                string[] lcZoneValue;
                lcZoneValue = tcZonecode.Split(',');
                List<string> lcstrZone = new List<string>(lcZoneValue);
                string lcZonevalstr = string.Empty;
                if (lcstrZone.Count > 2)
                {
                    lcZonevalstr = lcZoneValue[0] + ',' + lcZoneValue[1] + ',' + lcZoneValue[2] +'*';
                }
                else { lcZonevalstr = tcZonecode; }

                string[] lcRegionValue;
                lcRegionValue = tcRegioncode.Split(',');
                List<string> lcstrRegion = new List<string>(lcRegionValue);
                string lcRegionvalstr = string.Empty;
                if (lcstrRegion.Count > 2)
                {
                    lcRegionvalstr = lcRegionValue[0] + ',' + lcRegionValue[1] + ',' + lcRegionValue[2] +'*';
                }
                else { lcRegionvalstr = tcRegioncode; }
                             

                string[] lcBrValue;
                lcBrValue = tcBranchcode.Split(',');
                List<string> lcstrBr = new List<string>(lcBrValue);
                string lcBrvalstr = string.Empty;
                if (lcstrBr.Count > 2)
                {
                    lcBrvalstr = lcBrValue[0] + ',' + lcBrValue[1] + ',' + lcBrValue[2] +'*';
                }
                else { lcBrvalstr = tcBranchcode; }
                

                string[] lcBooktypeValue;
                lcBooktypeValue = tcBooktypecode.Split(',');
                List<string> lcstrBooktype = new List<string>(lcBooktypeValue);
                string lcBooktypevalstr = string.Empty;
                // Book type and product use a lower limit. Two or more codes print the first two
                // plus *, so "X,Y,Z" and "X,Y" both give "X,Y*"; a single code prints unchanged.
                if (lcstrBooktype.Count>1)
                {
                    lcBooktypevalstr = lcBooktypeValue[0] + ',' + lcBooktypeValue[1] +'*';
                }
                else { lcBooktypevalstr = tcBooktypecode; }

                string[] lcProductValue;
                lcProductValue = tcProductcode.Split(',');
                List<string> lcstrProduct = new List<string>(lcProductValue);
                string lcProductvalstr = string.Empty;
                if (lcstrProduct.Count > 1)
                {
                    lcProductvalstr = lcProductValue[0] + ',' + lcProductValue[1] +'*';
                }
                else { lcProductvalstr = tcProductcode; }
                

                // Sets the report number and title per option; 355 and 356 share number 3330. An
                // option with no case here, such as 25, leaves these fields holding whatever
                // values they already had.
                switch (tnOptionselect)
                {
                    case 7:
                        lcReportNo = "3015"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.H.S.Bal";
                        break;
                    case 8:
                        lcReportNo = "3125"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.H.R.Bal";
                        break;
                    case 17:
                        lcReportNo = "3505"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "P.B.T.Bal";
                        break;
                    case 20:
                        lcReportNo = "3145"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.M.B.Bal";
                        break;
                    case 397:
                        lcReportNo = "3205"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.X.B.Bal";
                        break;
                    case 30:
                        lcReportNo = "3227"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.B.B.Bal";
                        break;
                    case 33:
                        lcReportNo = "3370"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.L.C.Bal";
                        break;
                    case 22:
                        lcReportNo = "3165"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.D.L.Bal";
                        break;
                    case 56:
                        lcReportNo = "3595"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.K.B.Bal";
                        break;
                    case 55:
                        lcReportNo = "3555"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.C.B.Bal";
                        break;
                    case 34:
                        lcReportNo = "3380"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "P.M.B.Bal";
                        break;
                    case 31:
                        lcReportNo = "3240"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.M.SB.Bal";
                        break;
                    case 21:
                        lcReportNo = "3135"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.ML.B.Bal";
                        break;
                    case 26:
                        lcReportNo = "3460"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.C.L.Bal";
                        break;
                    case 35:
                        lcReportNo = "3300"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "S.C.B.Bal";
                        break;
                    case 355:
                        lcReportNo = "3330"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "P.M.S.Bal";
                        break;
                    case 356:
                        lcReportNo = "3330"; lcReportnumber = "Report No:" + lcReportNo; lcReportHeading = "P.M.S.Bal/PBG FDR";
                        break;

                }
                // The settlement range is shown only when an exchange code was given, because an
                // empty code was turned into "Company" above.
                if (tcExchangecode != "Company")
                {
                    lcValue = "EXCHANGE From:" + tnSettleFrom.ToString() + " To:" + tnSettleTo.ToString();
                }
                else { lcValue = ""; }
                // The filter line uses the short date pattern "d" of the current culture and the
                // shortened code lists built above.
                lcDateFrom = "Date: " + tdStartdate.ToString("d") + " To: " + tdEnddate.ToString("d") +
                             "   Company: " + lcroutvalstr + "  Book type: " + lcBooktypevalstr +
                             "   Zone: " + lcZonevalstr + "   Region: "
                             + lcRegionvalstr + "  Branch: " + lcBrvalstr + "  Firm: "
                             + tcFirmCode + "  Product: " + lcProductvalstr + lcValue;

                // Options 355 and 356 do not reset the base column heading here. They keep the
                // heading held before their first page and add their own text below to it.
                if(tnOptionselect != 355 && tnOptionselect != 356)
                lcDataHeading = "|---------clcode--|-" +
                                "---------client---------|-cardno------|-" +
                                "address--------------|--------memr--|-" +
                                "-------memd--|----------bal1--|-" +
                                "------pyram--|---------bal2--|--" +
                                "actual%--|-----------bal3--|-smog--";
                else
                {
                    // Captured once per instance from whatever lcDataHeading holds at that moment,
                    // or empty if it is null. Restoring it on each page stops the option's tail
                    // below from being appended again on every page.
                    if (lcBaseDataHeading == null) lcBaseDataHeading = lcDataHeading ?? string.Empty;
                    lcDataHeading = lcBaseDataHeading;
                }


                // Appends an option-specific tail to the heading. Options with no case, such as
                // 21, 31 or 34, keep the base heading unchanged.
                switch (tnOptionselect)
                {
                    case 7:
                    case 20: 
                        lcDataHeading = lcDataHeading+"|";
                        break;
                    case 397:
                        lcDataHeading = lcDataHeading + "--|";
                        break;
                    case 17:
                        lcDataHeading = lcDataHeading + "------------|";
                        break;
                    case 30:
                        lcDataHeading = lcDataHeading + "----|";
                        break;
                    case 33:
                        lcDataHeading = lcDataHeading + "-|";
                        break;
                    case 22:
                        lcDataHeading = lcDataHeading + "----|";
                        break;
                    case 25:
                        lcDataHeading = lcDataHeading + "----|";
                        break;
                    case 56:
                        lcDataHeading = lcDataHeading + "|";
                        break;
                    case 55:
                        lcDataHeading = lcDataHeading + "|";
                        break;
                    case 26:
                        lcDataHeading = lcDataHeading + "-------------|";
                        break;
                    case 8:
                        lcDataHeading = lcDataHeading + "-----|";
                        break;
                    case 35:
                        lcDataHeading = lcDataHeading + "-----|";
                        break;
                    case 355:
                        lcDataHeading = lcDataHeading + "------ Actual-PAID-|-% ACT-|--Actual-SUSP-|-" +
                                                    "-Actual-CLBF-|-% ACT-|---Actual-PBG-|";
                                                    break;
                    case 356:
                        lcDataHeading = lcDataHeading + "------------------------Amount Bought--------------------------------|";
                        lcDataHeading = lcDataHeading + "--------------------------Amount Sold--------------------------------------|";
                        break;
                }

                // Option 356 gets a heading width of 165; all other options use 156.
                if (tnOptionselect == 356)
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 165, true, true, false, false);
                else
                    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
                // From page 2 on, except for options 355 and 356, the page-total fields are cleared so each page footer shows only
                // that page's rows. The running-total fields are not cleared, so the closing
                // totals still cover every page.
                if (lnPageno >= 2 && tnOptionselect != 355 && tnOptionselect != 356)
                {
                    ldTotalmemdr = 0; ldTotalpyramd = 0; ldTotaldema = 0;
                    ldTotaldena = 0; ldTotaldua = 0; ldTotaldeva = 0;
                    ldTotalcsa = 0; ldTotaltama = 0;
                }
                // The header is counted as 12 lines plus lnExtraline. The first data row of each
                // page therefore starts from that count toward lnPgbreak.
                lnPlineno = 12 + lnExtraline;
            }
            /// <summary>
            /// Writes the current page totals as a TOTAL line and hands it to GetPageBreak with
            /// width 156. It prints the same eight page fields for every option. For 355 and 356
            /// those fields are never cleared by the header, so they show sums from the start of
            /// the copy.
            /// </summary>
            private void PrintPageFooter(string tcMemno, string tcClient, string tcBranch)
            {
                ldActualper = ldTotaldua * 100 / ldTotaldema;
                ldExchangevar = ldTotalcsa * 100 / ldTotaldema;
                lcPrintLine = "TOTAL      " +
                                ldTotalmemdr.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(46) +
                                ldTotalpyramd.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) +
                                ldTotaldema.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) +
                                ldTotaldena.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                ldTotaldua.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12) +
                                ldTotaldeva.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                                ldTotalcsa.ToString("000000.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) +
                                ldTotaltama.ToString("000.0000", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);
                GetPageBreak(lcPrintLine, 156, true);
            }
        }

    }
