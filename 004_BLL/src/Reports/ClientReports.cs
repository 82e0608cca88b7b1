/*
 * Prints a fixed-width general ledger balances report from a DataTable through the DosPrinting
 * base. PrintReport fetches the run date and print options, then for each copy writes a heading
 * and one padded line per row, adding nine debit, credit and balance amounts into running totals
 * held in fields. When a page fills, PrintFooter writes those totals between dashed rules, clears
 * the debit and credit totals and breaks the page, and PrintHeader starts the next page. The base
 * output stream is flushed and closed once, after the last copy.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Reports
{
    internal class ClientReports
    {
        /// <summary>
        /// All report state lives in fields, so PrintFooter can print and clear the totals that
        /// PrintReport accumulates row by row.
        /// </summary>
        public class ClientReportPrinter : DosPrinting
        {
            /// <summary>
            /// The user given to the constructor; it is only read to fetch the run date.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Model.modUser currUserObj;

            /// <summary>
            /// Debit totals for the LC, FC and EQ columns; PrintReport adds each row to them and
            /// PrintFooter prints and zeroes them per page.
            /// </summary>
            private double tnTotdrLC;

            private double tnTotdrFC;

            private double tnTotdrEQ;

            /// <summary>
            /// Credit totals, handled the same way as the debit totals.
            /// </summary>
            private double tnTotcrLC;

            private double tnTotcrFC;

            private double tnTotcrEQ;

            /// <summary>
            /// Balance totals; only PrintReport zeroes them, at the start of each copy.
            /// </summary>
            private double tnTotbaLC;

            private double tnTotbaFC;

            private double tnTotbaEQ;

            /// <summary>
            /// Never assigned in this class, so GetPageBreak receives its default of 0.
            /// </summary>
            private int lnLinecode;

            public ClientReportPrinter(Model.modUser user) : base()
            {
                CurrUserObj = user;
            }

            private Model.modUser CurrUserObj
            {
                get
                {
                    return this.currUserObj;
                }
                set
                {
                    this.currUserObj = value;
                }
            }

            /// <summary>
            /// The three strings are only passed on to PrintHeader. A table with no rows still
            /// gives each copy a heading and a footer whose totals all read 0.00.
            /// </summary>
            public void PrintReport(DataTable dt, string tcReportname, string tcRun, string tcPreparer)
            {
                this.GetRundate(this.CurrUserObj);
                this.GetOptionSelect(false, "");
                string lcClientcode = string.Empty;
                // Each pass prints one full copy. The line and page counters and the running totals
                // restart at the top of each copy.
                for (int i = 0; i <= this.tnTotcopies - 1; i++)
                {
                    this.tnTotdrLC = 0.0;
                    this.tnTotdrFC = 0.0;
                    this.tnTotdrEQ = 0.0;
                    this.tnTotcrLC = 0.0;
                    this.tnTotcrFC = 0.0;
                    this.tnTotcrEQ = 0.0;
                    this.tnTotbaLC = 0.0;
                    this.tnTotbaFC = 0.0;
                    this.tnTotbaEQ = 0.0;
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    if (this.tnPageskip == 1)
                    {
                        this.lnPlineno = 0;
                        this.lnPageno = 1;
                    }

                    this.PrintHeader(tcReportname, tcRun, tcPreparer);
                    // Rows print in table order; no sorting or grouping is done here.
                    IEnumerator enumerator = dt.Rows.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        DataRow loRow = (DataRow) enumerator.Current;
                        // The 62-row limit is fixed for this report; at 62 the current page's
                        // totals are written, the page number goes up and a fresh heading comes
                        // before this row prints.
                        if (this.lnPlineno >= 62)
                        {
                            this.PrintFooter();
                            this.lnPageno++;
                            this.PrintHeader(tcReportname, tcRun, tcPreparer);
                        }

                        this.tcClientcode = lcClientcode;
                        // Builds one line: printer codes, account (10) and product (20)
                        // left-aligned, then eleven amounts right-aligned in widths 12, 12, 12,
                        // 13, 12, 12, 14, 14, 14, 14, 14, or 173 characters after the codes. An
                        // amount whose text is exactly 0.00 prints blank; any other is formatted
                        // N2. Substring after padding cuts an over-long value to its field width,
                        // keeping its leftmost characters. Example: 1234.5 under comma grouping
                        // becomes "    1,234.50" in a 12-wide field.
                        string lcRowLine = this.lcCpi12 + this.lcCondensemode + Convert.ToString(loRow["hous_acc_no"]).Trim().PadRight(10)
                            .Substring(0, 10) + Convert.ToString(loRow["prod_code"]).Trim().PadRight(20)
                            .Substring(0, 20) + Convert.ToString(loRow["drLC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["drLC"]))).Trim().PadLeft(12)
                            .Substring(0, 12) + Convert.ToString(loRow["drFC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["drFC"]))).Trim().PadLeft(12)
                            .Substring(0, 12) + Convert.ToString(loRow["drEQ"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["drEQ"]))).Trim().PadLeft(12)
                            .Substring(0, 12) + Convert.ToString(loRow["crLC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["crLC"]))).Trim().PadLeft(13)
                            .Substring(0, 13) + Convert.ToString(loRow["crFC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["crFC"]))).Trim().PadLeft(12)
                            .Substring(0, 12) + Convert.ToString(loRow["crEQ"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["crEQ"]))).Trim().PadLeft(12)
                            .Substring(0, 12) + Convert.ToString(loRow["baLC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["baLC"]))).Trim().PadLeft(14)
                            .Substring(0, 14) + Convert.ToString(loRow[StringTable.Get(1485304)].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow[StringTable.Get(1485304)]))).Trim().PadLeft(14)
                            .Substring(0, 14) + Convert.ToString(loRow[StringTable.Get(1485323)].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow[StringTable.Get(1485323)]))).Trim().PadLeft(14)
                            .Substring(0, 14) + Convert.ToString(loRow["baFC"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["baFC"]))).Trim().PadLeft(14)
                            .Substring(0, 14) + Convert.ToString(loRow["baEQ"].ToString().Equals("0.00")
                                ? ""
                                : Convert.ToString(string.Format("{0:N2}", loRow["baEQ"]))).Trim().PadLeft(14)
                            .Substring(0, 14);
                        lcRowLine += FreeTextFont.AcASUnderlined;
                        this.tnTotdrLC += (!string.IsNullOrEmpty(loRow["drLC"].ToString())
                            ? Convert.ToDouble(loRow["drLC"])
                            : 0.0);
                        this.tnTotdrFC += (!string.IsNullOrEmpty(loRow["drFC"].ToString())
                            ? Convert.ToDouble(loRow["drFC"])
                            : 0.0);
                        this.tnTotdrEQ += (!string.IsNullOrEmpty(loRow["drEQ"].ToString())
                            ? Convert.ToDouble(loRow["drEQ"])
                            : 0.0);
                        this.tnTotcrLC += (!string.IsNullOrEmpty(loRow["crLC"].ToString())
                            ? Convert.ToDouble(loRow["crLC"])
                            : 0.0);
                        this.tnTotcrFC += (!string.IsNullOrEmpty(loRow["crFC"].ToString())
                            ? Convert.ToDouble(loRow["crFC"])
                            : 0.0);
                        this.tnTotcrEQ += (!string.IsNullOrEmpty(loRow["crEQ"].ToString())
                            ? Convert.ToDouble(loRow["crEQ"])
                            : 0.0);
                        this.tnTotbaLC += (!string.IsNullOrEmpty(loRow["baLC"].ToString())
                            ? Convert.ToDouble(loRow["baLC"])
                            : 0.0);
                        this.tnTotbaFC += (!string.IsNullOrEmpty(loRow["baFC"].ToString())
                            ? Convert.ToDouble(loRow["baFC"])
                            : 0.0);
                        this.tnTotbaEQ += (!string.IsNullOrEmpty(loRow["baEQ"].ToString())
                            ? Convert.ToDouble(loRow["baEQ"])
                            : 0.0);
                        // Each written row raises lnPlineno toward the 62-row limit.
                        this.WritetoFile(this.lnSameLine, lcRowLine);
                        this.lnPlineno++;
                    }

                    // The last copy's footer breaks no page, so the closing rule follows its totals.
                    this.PrintFooter(i < this.tnTotcopies - 1);
                }

                // The closing rule and the return to normal font come once, after all copies. Each
                // copy ends with a footer with the totals for its last page.
                this.WritetoFile(1, new string('-', 175) + FreeTextFont.Normal);
                this.SW.Flush();
                this.SW.Close();
            }

            /// <summary>
            /// Rebuilds every heading field on each call, so each page repeats report number
            /// 4-006-00, the title and the date line. The three arguments fill the Rollover Run,
            /// Dates and Current Period labels in that order, and 175 is the width that the dashed
            /// rules also use.
            /// </summary>
            private void PrintHeader(string tcReportname, string tcRun, string tcPreparer)
            {
                this.gcSetUpRunDate = true;
                this.gcSetUpRunTime = true;
                this.lcReportNo = "4-006-00";
                this.lcReportnumber = "Report Number ............. " + this.lcReportNo + this.lcCpi12 + this.lcCondensemode;
                this.lcReportHeading = "SUMMARISED ROLLOVER COMPARISON GENERAL LEDGER BALANCES REPORT";
                this.lcDataHeading = "";
                this.lcDateFrom = "                        Rollover Run: " + tcReportname + "  Dates: " + tcRun + "  Current Period: " + tcPreparer;
                this.GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 175, true, true, false, false);
            }

            /// <summary>
            /// Writes a rule, the totals line and another rule. The totals are right-aligned in
            /// widths 45, 12, 12, 13, 12, 13, 13, 42 and 13, which sum to 175. The 42-wide field
            /// spans the two untotalled columns plus the 14-wide baFC column (3 × 14).
            /// </summary>
            private void PrintFooter(bool tlPageBreak = true)
            {
                this.lcPrintLine = Convert.ToString(string.Format("{0:N2}", this.tnTotdrLC)).PadLeft(45);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotdrFC)).PadLeft(12);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotdrEQ)).PadLeft(12);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotcrLC)).PadLeft(13);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotcrFC)).PadLeft(12);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotcrEQ)).PadLeft(13);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotbaLC)).PadLeft(13);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotbaFC)).PadLeft(42);
                this.lcPrintLine += Convert.ToString(string.Format("{0:N2}", this.tnTotbaEQ)).PadLeft(13);
                this.WritetoFile(1, new string('-', 175));
                this.lnPlineno++;
                this.WritetoFile(1, this.lcPrintLine);
                this.lnPlineno++;
                this.WritetoFile(1, new string('-', 175));
                this.lnPlineno++;
                // Only the six debit and credit totals are cleared here, so the three balance
                // totals keep growing across the pages of a copy.
                this.tnTotdrLC = 0.0;
                this.tnTotdrFC = 0.0;
                this.tnTotdrEQ = 0.0;
                this.tnTotcrLC = 0.0;
                this.tnTotcrFC = 0.0;
                this.tnTotcrEQ = 0.0;
                this.lcPrintLine = string.Empty;
                // The three increments above are overwritten here, so the next page counts its
                // rows from 0.
                this.lnPlineno = 0;
                // lcPrintLine has just been emptied, so GetPageBreak receives an empty string.
                if (tlPageBreak)
                    this.GetPageBreak(this.lcPrintLine, this.lnLinecode, true);
            }
        }
    }
}
