/*
 * Writes a fixed-width text report from a DataTable in one of two layouts, chosen by the option
 * name. "MasterBN (C)" groups rows by column 0 and prints a total of columns 6 and 7 after each
 * group. Any other name groups rows by column 20 and prints a header plus amount/code detail
 * lines. Ledger inherits its output stream, counters and heading/page-break helpers from
 * DosPrinting. Before each block PrintBody compares the line counter lnPlineno with lnPgbreak,
 * breaking the page and reprinting the heading when it is reached. The stream SW is flushed and
 * closed only after every copy is written.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

public class DosNormalBrokerageMaster
{
    public DosNormalBrokerageMaster()
    {

    }


    /// <summary>
    /// Report printer whose PrintBody fills the inherited output stream; PrintHeading and PageBreak
    /// read the option stored by PrintBody.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Held only to pass to GetRundate when a print starts.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Set at the start of PrintBody and read by PrintHeading, so the heading always matches
        /// the layout of the rows being printed.
        /// </summary>
        string lcOptionName = "";

        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }

        /// <summary>
        /// An empty or omitted tcOptionName selects the column-20 layout; only the exact text
        /// "MasterBN (C)" selects the grouped-total layout.
        /// </summary>
        public void PrintBody(DataTable loDataTable, string tcOptionName = "")
        {
            lcOptionName = tcOptionName;
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Prints the whole table once per copy; if tnTotcopies is 0 nothing is written, but
            // the stream is still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHeading();

                // When the heading leaves tnPageskip at 1, the counters are reset again, so the
                // first page's lines are counted from zero.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // Grouping state lives inside the copy loop, so each copy regroups from scratch.
                // lnCount counts rows in the current group and lnSubCount counts all rows so far
                // in this copy.
                string StockType = string.Empty, lcAccountname = string.Empty, StockItem = string.Empty, lcParticulars = string.Empty; int lnCount = 0, lnSubCount = 0; double lnTotAmt6 = 0, lnTotAmt7 = 0;
                foreach (DataRow dr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    if (lcOptionName == "MasterBN (C)")
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPlineno = 0;
                            lnPageno++;
                            PrintHeading();
                        }
                        // With column 0 values A, A, B: row 1 sets StockType to A (lnCount 1,
                        // lnSubCount 1); row 2 gives lnCount 2, lnSubCount 2; row 3 switches to B
                        // (lnCount 1, lnSubCount 3).
                        if (dr[0].ToString().Trim() == StockType)
                        {
                            lnCount += 1; lnSubCount += 1;
                        }
                        else
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreak();
                                lnPlineno = 0;
                                lnPageno++;
                                PrintHeading();
                            }
                            StockType = dr[0].ToString().Trim(); lnCount = 1; lnSubCount += 1;
                        }

                        // StockType has just been updated, so this holds exactly on the first row
                        // of each group.
                        if (dr[0].ToString().Trim() == StockType & lnCount == 1)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreak();
                                lnPlineno = 0;
                                lnPageno += 1;
                                PrintHeading();
                            }

                            StockItem = Convert.ToString(dr[1]).Trim();
                            // Skipped on the copy's first row because no earlier group exists yet;
                            // later groups first close the previous one with its total.
                            if (lnSubCount != 1)
                            {
                                lcPrintLine = new string('-', 115) + Environment.NewLine;
                                // Each amount is formatted with the invariant culture so the
                                // decimal mark is always '.'. It is then padded to 12 and cut to
                                // 12 characters. For example, 1234.5 becomes "     1234.50", while
                                // a longer number keeps only its first 12 characters. The total
                                // figures are the sums of columns 6 and 7 over the group just finished.
                                lcPrintLine += "Total:" + new string('=', 66) + lnTotAmt6.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + lnTotAmt7.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + ">";
                                lcPrintLine += new string('=', 115) + Environment.NewLine;
                                WritetoFile(lnSameLine, lcPrintLine);
                                // The total block is counted as three lines.
                                lnPlineno = lnPlineno + 3;
                            }
                            // Totals restart so the next group sums only its own rows.
                            lnTotAmt6 = 0; lnTotAmt7 = 0;
                            lcPrintLine = " *** " + "Product:" + StockType + ", Stock:" + StockItem + "***" + Environment.NewLine;
                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno += 3;
                        }

                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPlineno = 0;
                            lnPageno += 1;
                            PrintHeading();
                        }
                        // Date as dd-MM-yyyy, then text and amount columns, each padded and cut to
                        // a fixed width. A DBNull in column 2 or in a numeric column makes Convert
                        // throw.
                        lcPrintLine = Convert.ToDateTime(dr[2]).ToString("dd-MM-yyyy").Trim().PadRight(10).Substring(0, 10) + " " + dr[3].ToString().Trim().PadRight(7).Substring(0, 7) + " " + dr[4].ToString().Trim().PadRight(10).Substring(0, 10) + " " + dr[5].ToString().Trim().PadRight(6).Substring(0, 6) + " " + dr[9].ToString().Trim().PadRight(4).Substring(0, 4) + " " + dr[10].ToString().Trim().PadRight(2).Substring(0, 2) + " " + Convert.ToDouble(dr[11]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) + " " + dr[12].ToString().Trim().PadRight(20).Substring(0, 20) + " " + Convert.ToDouble(dr[6]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToDouble(dr[7]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToDouble(dr[8]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Environment.NewLine;

                        // Columns 13 and 14 each add an extra line, indented 55 spaces, only when
                        // they hold non-blank text.
                        if (!string.IsNullOrWhiteSpace(dr[13].ToString()))
                            lcPrintLine = lcPrintLine + new string(' ', 55) + dr[13].ToString().Trim().PadRight(20).Substring(0, 20) + Environment.NewLine;

                        if (!string.IsNullOrWhiteSpace(dr[14].ToString()))
                            lcPrintLine = lcPrintLine + new string(' ', 55) + dr[14].ToString().Trim().PadRight(20).Substring(0, 20) + Environment.NewLine;

                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                        // Added after printing, so each row counts toward the group it was printed
                        // under.
                        lnTotAmt6 += Convert.ToDouble(dr[6]); lnTotAmt7 += Convert.ToDouble(dr[7]);
                    }
                    else
                    {
                        // Column-20 layout: same grouping pattern, but without running totals.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPlineno = 0;
                            lnPageno = lnPageno + 1;
                            PrintHeading();
                        }
                        // lnSubCount still rises on every row, which tells the header whether a
                        // separator is needed.
                        if (dr[20].ToString().Trim() == StockType)
                        {
                            lnCount += 1; lnSubCount += 1;
                        }
                        else
                        {
                            StockType = dr[20].ToString().Trim(); lnCount = 1; lnSubCount += 1;
                        }

                        if (dr[20].ToString().Trim() == StockType & lnCount == 1)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreak();
                                lnPlineno = 0;
                                lnPageno += 1;
                                PrintHeading();
                            }
                            lcAccountname = Convert.ToString(dr[16]).Trim(); lcParticulars = Convert.ToString(dr[15]).Trim();
                            // The separator is left out for the copy's first group. SrNo is padded
                            // to 8 and then cut to the first 6 characters, so 12.5 becomes "
                            // 12." in the header.
                            lcPrintLine = ">" + (lnSubCount == 1 ? "" : new string('-', 90) + Environment.NewLine) + "Type:" + lcAccountname + " Cnm:" + lcParticulars + " SrNo:" + Convert.ToDouble(dr[21]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 6) + " Lnth:" + Convert.ToDouble(dr[18]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + " Ledger:" + dr[19].ToString().Trim() + Environment.NewLine;
                            WritetoFile(lnSameLine, lcPrintLine);
                            // The group header is counted as six lines.
                            lnPlineno = lnPlineno + 6;
                        }

                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPlineno = 0;
                            lnPageno = lnPageno + 1;
                            PrintHeading();
                        }

                        // Amounts from columns 26 and 27, then four pairs of a 10-wide amount
                        // (columns 29, 31, 33, 35) and a 3-character code (columns 30, 32, 34,
                        // 36).
                        lcPrintLine = Convert.ToDouble(dr[26]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToDouble(dr[27]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + Convert.ToDouble(dr[29]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + " " + Convert.ToString(dr[30]).Trim().PadRight(3).Substring(0, 3) + " " + Convert.ToDouble(dr[31]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + " " + Convert.ToString(dr[32]).Trim().PadRight(3).Substring(0, 3) + " " + Convert.ToDouble(dr[33]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + " " + Convert.ToString(dr[34]).Trim().PadRight(3).Substring(0, 3) + " " + Convert.ToDouble(dr[35]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + " " + Convert.ToString(dr[36]).Trim().PadRight(3).Substring(0, 3) + Environment.NewLine;

                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno += 1;
                    }
                }
                // Closes the last group, which no later group change would total; it is skipped
                // when the table had no rows.
                if (lcOptionName == "MasterBN (C)" && lnSubCount > 0)
                {
                    lcPrintLine = new string('-', 115) + Environment.NewLine;
                    lcPrintLine += "Total:" + new string('=', 66) + lnTotAmt6.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + lnTotAmt7.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + ">";
                    lcPrintLine += new string('=', 115) + Environment.NewLine;
                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 3;
                }
            }
            // Closed here, after all copies have been written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Picks the report number, titles and width from lcOptionName: 115 columns for "MasterBN
        /// (C)", 90 otherwise. The lines the heading adds are counted through lnExtraline.
        /// </summary>
        private void PrintHeading()
        {
            if (lcOptionName == "MasterBN (C)")
            {
                lcReportnumber = "";
                lcReportHeading = "Northwind Trading House";
                lcDataHeading = "Brokerage Master of Periodical";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 115, true, false, false, false);
                lnPlineno = lnPlineno + lnExtraline;
            }
            else
            {
                lcReportnumber = "DOS01016";
                lcReportHeading = "Northwind Trading House";
                lcDataHeading = "Normal Brokerage Master";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, true, false, false, false);
                lnPlineno = lnPlineno + lnExtraline;
            }
        }

        /// <summary>
        /// Passes an empty line and a width of 90 to GetPageBreak for both layouts.
        /// </summary>
        private void PageBreak()
        {
            lcPrintLine = string.Empty;
            GetPageBreak(lcPrintLine, 90, false);
        }
    }
}
