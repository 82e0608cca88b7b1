/*
 * Writes an NBFC control sheet for a list of client rows through the inherited DosPrinting output.
 * PrintBody drives the work. For each copy it prints a heading via PrintHeader and GetNBFCHeading,
 * then writes each row as a two-part record followed by a dashed rule. When the line counter
 * reaches the page limit it inserts a page break via PrintPageBreak and GetNBFCPageBreak. The
 * inherited counters lnPlineno and lnPageno are shared by all these methods. Once every copy is
 * written the writer SW is flushed and closed, so PrintBody finishes the output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Model;

using BLL;

namespace BLL
    {
    public class DosNBFCControl : DosPrinting
    {
        /// <summary>
        /// Kept from the constructor and only passed to GetRundate at the start of PrintBody.
        /// </summary>
        Model.modUser _modUser;

        /// <summary>
        /// Running sums, one per approved-side numeric column, added to for each row; nothing in
        /// this class resets them, so they keep growing across copies and across calls on the same
        /// instance.
        /// </summary>
        double gcClsledBal = 0;
        double gcCashMargin = 0;
        double gcApprovedCollat = 0;
        double gcSecAppBenStk = 0;
        double gcCliAppPoaStock = 0;
        double gcTotalAppStk = 0;
        double gcTotalStk = 0;
        double gcTotalLimit = 0;
        double gcNetLoanos = 0;
        double gcAppExposure = 0;
        double gcInterest = 0;


        /// <summary>
        /// Unapproved-side sums, filled from the same rows as the fields above.
        /// </summary>
        double gcUnApprovedCollat = 0;
        double gcSecUnAppBenStk = 0;
        double gcCliUnAppPoaStock = 0;
        double gcTotalUnAppStk = 0;
        double gcLoanUtilised = 0;
        double gcTotalExposure = 0;

        public DosNBFCControl(Model.modUser modUser)
        {
            _modUser = modUser;
        }

        /// <summary>
        /// Writes tnTotcopies full copies, each starting at page 1 with a fresh heading; an empty
        /// list still yields a heading and a closing page break per copy. SW is closed at the end,
        /// so this call must come after anything else that writes to the same output.
        /// </summary>
        public void PrintBody(List<ModNBFCControlSheetSC> _NBFCControl)
        {

            GetOptionSelect(false);
            GetRundate(_modUser);

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                // Counters restart for each copy, so page numbers begin at 1 again in every copy.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {

                    lnPlineno = 0;
                    lnPageno = 1;
                }
                PrintHeader();
                foreach (var items in _NBFCControl)
                {
                    // Checked before each row, so the break and new heading come before the row
                    // that would start at or past lnPgbreak; since a row adds 2, the counter can
                    // pass the limit by one, e.g. limit 60 and counter 59 still lets a row through
                    // to 61.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintPageBreak();
                        lnPageno = lnPageno + 1;
                        PrintHeader();
                        lnPlineno = 0;
                    }
                    llBottomconfirmation = false;
                    // A null amount adds 0, while text that is not a number throws FormatException
                    // and stops the report part-way.
                    gcClsledBal += System.Convert.ToDouble(items.NSECLEDBAL);
                    gcCashMargin += System.Convert.ToDouble(items.NCASHMARGIN);
                    gcApprovedCollat += System.Convert.ToDouble(items.NAPPROVEDCOLLAT);
                    gcSecAppBenStk += System.Convert.ToDouble(items.NSECAPPBENSTK);
                    gcCliAppPoaStock += System.Convert.ToDouble(items.NCLIAPPPOASTOCK);
                    gcTotalAppStk += System.Convert.ToDouble(items.NTOTALAPPSTK);
                    gcTotalStk += System.Convert.ToDouble(items.NTOTALSTK);
                    gcTotalLimit += System.Convert.ToDouble(items.NTOTALLIMIT);
                    gcNetLoanos += System.Convert.ToDouble(items.NNETLOANOS);
                    gcAppExposure += System.Convert.ToDouble(items.NAPPEXPOSURE);
                    gcInterest += System.Convert.ToDouble(items.NINTEREST);
                    gcUnApprovedCollat += System.Convert.ToDouble(items.NUNAPPROVEDCOLLAT);
                    gcSecUnAppBenStk += System.Convert.ToDouble(items.NSECUNAPPBENSTK);
                    gcCliUnAppPoaStock += System.Convert.ToDouble(items.NCLIUNAPPPOASTK);
                    gcTotalUnAppStk += System.Convert.ToDouble(items.NTOTALUNAPPSTK);
                    gcLoanUtilised += System.Convert.ToDouble(items.NLOANUTILISED);
                    gcTotalExposure += System.Convert.ToDouble(items.NTOTALEXPOSURE);
                    // Each value is trimmed, padded, then cut with Substring so it is exactly its
                    // width: a client code "ABCDEFGHIJKL" becomes "ABCDEFGHIJ", and "42" in a
                    // 12-wide PadLeft column becomes ten spaces then "42". CCLIENTCODE is trimmed
                    // directly, so it must not be null.
                    string tcHBuffer1 = lcCondensemode + items.CCLIENTCODE.Trim().PadRight(10).Substring(0, 10) + C.comma + Convert.ToString(items.CCLIENTNAME).Trim().PadRight(20).Substring(0, 20) + C.comma + Convert.ToString(items.NSECLEDBAL).Trim().PadRight(10).Substring(0, 10)

                  + C.comma + Convert.ToString(items.NCASHMARGIN).Trim().PadRight(10).Substring(0, 10) + C.comma + Convert.ToString(items.NAPPROVEDCOLLAT).Trim().PadRight(12).Substring(0, 12) + C.comma + Convert.ToString(items.NSECAPPBENSTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NCLIAPPPOASTOCK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NTOTALAPPSTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NTOTALSTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NTOTALLIMIT).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NNETLOANOS).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NAPPEXPOSURE).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NINTEREST).Trim().PadLeft(12).Substring(0, 12) + C.comma;
                    tcHBuffer1 = tcHBuffer1 + C.comma;


                    // The second part lines up under the first: blanks under code, name, ledger
                    // and margin; unapproved amounts under the approved ones; a blank under TOTAL
                    // STK; loan utilised under TOTAL LIMIT; total exposure under NET LOANOS;
                    // blanks under APP EXPOSURE and INTEREST.
                    string tcHBuffer2 = lcCondensemode + "".Trim().PadRight(10).Substring(0, 10) + C.comma + Convert.ToString("").Trim().PadRight(20).Substring(0, 20) + C.comma + Convert.ToString("").Trim().PadRight(10).Substring(0, 10)

                    + C.comma + Convert.ToString("").Trim().PadRight(10).Substring(0, 10) + C.comma + Convert.ToString(items.NUNAPPROVEDCOLLAT).Trim().PadRight(12).Substring(0, 12) + C.comma + Convert.ToString(items.NSECUNAPPBENSTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NCLIUNAPPPOASTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NTOTALUNAPPSTK).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString("").Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NLOANUTILISED).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString(items.NTOTALEXPOSURE).Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString("").Trim().PadLeft(12).Substring(0, 12) + C.comma + Convert.ToString("").Trim().PadLeft(12).Substring(0, 12) + C.comma;
                    tcHBuffer2 = tcHBuffer2 + C.comma;


                    // A 176-dash rule separates one client's record from the next. It uses the
                    // same width as the heading and page break.
                    string tcHBuffer3 = lcCondensemode + new string('-', 176) + C.comma;

                    // All three parts go out in one write, and the counter then moves by 2 rather
                    // than by the number of parts.
                    this.WritetoFile(1, tcHBuffer1 + tcHBuffer2 + tcHBuffer3);
                    lnPlineno = lnPlineno + 2;

                }

                // Ends each copy with a page break so the next copy starts on a fresh page.
                PrintPageBreak();

            }
            SW.Flush();
            SW.Close();


        }

        /// <summary>
        /// Sets the title, column headings and date line, then prints them at width 176.
        /// lnExtraline is 6 after GetNBFCHeading, so 18 lines are counted for the heading.
        /// </summary>
        void PrintHeader()
        {

            lcReportnumber = "NBFC CONTROL SHEET";
            lcReportHeading = lcCondensemode + "NBFC CONTROL SHEET ";
            lcDataHeading = lcCondensemode + "CLIENT CODE" + C.comma + "CLIENT NAME" + C.comma + " LEDGER BALANCE" + C.comma +
                                             "CASH MARGIN" + C.comma + "  APPROVED COLLAT" + C.comma +
                                              " SEC APP BEN STK" + C.comma +
                                              "CLI APP POA STOCK" + C.comma +
                                              "  TOTAL APP STK" + C.comma +
                                             "TOTAL STK" + C.comma +
                                             "TOTAL LIMIT" + C.comma +
                                             " NET LOANOS" + C.comma +
                                             "APP EXPOSURE" + C.comma +
                                             "INTEREST" + C.comma;
            // Reads the inherited start, end and market dates and the product, region and
            // settlement fields, so these must be set before the first heading is printed.
            lcDateFrom = "As Of Date :" + " " + tdStartdate.ToString("dd-MMM-yyyy") + "" + "                                  " + tdEnddate.ToString("dd-MMM-yyyy") + "Market Date :"
                            + tdMarketdate.ToString("dd-MMM-yyyy") + "                                             Product code  : " + tcProductcode + "     Region code  :" + tcRegioncode + "                  Settlement no  :" + tcSettlementNo;
            this.GetNBFCHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 176);
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// The empty line makes GetNBFCPageBreak write 176 spaces instead of a rule.
        /// </summary>
        void PrintPageBreak()
        {
            string s1 = string.Empty;
            this.GetNBFCPageBreak(s1, 176);


        }

        /// <summary>
        /// A non-empty line is written (unless ShowLine is false) and followed by a rule of '='; an
        /// empty line gives only a row of spaces. Width 156 is mapped to 153 and any other width is
        /// used as is, so 176 gives 176 characters.
        /// </summary>
        public void GetNBFCPageBreak(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
        {

            if (lcPrintLine != string.Empty)
            {
                if (ShowLine)
                {
                    WritetoFile(1, lcPrintLine);
                }
                WritetoFile(1, new string('=', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153) + lcNormalmodeOff);
            }
            else WritetoFile(1, new string(' ', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153) + lcNormalmodeOff);
        } 

        /// <summary>
        /// Writes a run-date/time/page line, then the firm name and two address lines. It then
        /// writes the report heading with or without the financial year, the date line when not
        /// null, and the column headings between dashed rules when that text is not blank.
        /// lnExtraline ends at 6 however many lines were written.
        /// </summary>
        public void GetNBFCHeading(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, int lnRepeatNoOfChracter = 156, Boolean ShowFinYear = true, Boolean ShowCondense = true, Boolean gcSetPageNumber = false, Boolean gcFirmnameLAst = false)
        {
            lnExtraline = 0;
            // Run date and time are refreshed only when the matching set-up flags are on;
            // otherwise the earlier lcRundate and lcRuntime values are printed.
            if (gcSetUpRunDate)
            {
                lcRundate = "Printed On    :" + DateTime.Today.Date.ToString("dd-MMM-yyyy");
            }
            if (gcSetUpRunTime)
            {
                lcRuntime = "Printed at  :" + DateTime.Now.ToString("hh:mm:ss tt");
            }
            // With gcSetPageNumber true, lcPageno is left as it was, so any page text set before
            // is printed.
            if (!gcSetPageNumber)
            {
                lcPageno = "Page No       :" + lnPageno.ToString();
            }
            if (ShowCondense)
            {
                WritetoFile(1, lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            else
            {
                WritetoFile(1, lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            // With gcFirmnameLAst true, only the firm name and addresses are written and the
            // report heading line is left out.
            if (gcFirmnameLAst)
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd1 + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd2 + lcHeaderend);
            }
            else
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd1 + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd2 + lcHeaderend);
                if (ShowFinYear)
                    WritetoFile(1, lcHeaderstart + lcReportHeading + gcFinancialyear + lcHeaderend);
                else
                    WritetoFile(1, lcHeaderstart + lcReportHeading + lcHeaderend);
            }
            if (lcDateFrom != null)
            {
                WritetoFile(1, lcCondensemode + lcDateFrom);
            }
            if (ShowCondense) WritetoFile(1, lcCondensemode);
            lnExtraline = lnExtraline + 6;
            if (!string.IsNullOrWhiteSpace(lcDataHeading))
            {
                // The same width rule as in GetNBFCPageBreak applies: 156 becomes 153.
                WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));
                if (ShowCondense)
                {
                    WritetoFile(1, lcCondensemode + lcDataHeading);
                }
                else
                {
                    WritetoFile(1, lcDataHeading);
                }
                WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));
            }
        } 
    }
}
