/*
 * Turns a list of excise tax payable rows into a fixed-width, pipe-separated text report, using
 * the page counters, copy count and writer `SW` it shares with the `DosPrinting` base.
 * `PrintExciseTaxBody` reads print options first. For each copy it resets the page state and
 * prints the heading through `cLineheading`. It then writes one line per row, calling `cPagebreak`
 * and printing the heading again when the line count reaches `lnPgbreak`. Column sums build up
 * over the rows and are written out as subtotal lines, and the writer is flushed and closed after
 * the last copy.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class DOSExciseTaxPayable : DosPrinting
    {
        public DOSExciseTaxPayable(modUser currUser)
        {
            this.CurrUserObj = currUser;
        }
        modUser CurrUserObj { get; set; }
        public void PrintExciseTaxBody(List<ExciseTaxPayableSC> lstExcise, string Date, string Time, string StartDate, string EndDate)
        {
            // Runs before the copy loop, which reads `tnTotcopies`. The arguments `false` and `""`
            // are passed as they are.
            GetOptionSelect(false, "");
            // Each pass prints the whole report once. Page counters and column sums start again
            // from zero for every copy.
            for (var index = 0; index <= tnTotcopies - 1; index++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                lnPageno = 1;
                cLineheading(Date, Time, StartDate, EndDate);
                double NBROKERAGE = 0;
                double NINCLSTAX = 0;
                double NINCLSTAMP = 0;
                double NINCLOTHER = 0;
                double NINCLSTT = 0;
                double NNETBROK = 0;
                double NPROFEE = 0;
                double NOTHERCHARGES = 0;
                double NSTAXAPPLICABLE = 0;
                double NSTAXPAYABLE = 0;
                double NEXCISEPAYABLE = 0;
                int lnRowno = 0;
                foreach (ExciseTaxPayableSC exciseTaxPayableSC in lstExcise)
                {
                    // `tnPageskip` is set to 0 above and not changed in this loop, so this branch
                    // depends only on the base class.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // After a break the line count restarts at 10, not 0, which leaves fewer rows
                    // before the next break than on the first page.
                    if (lnPlineno >= lnPgbreak)
                    {

                        cPagebreak();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 10;
                        cLineheading(Date, Time, StartDate, EndDate);
                    }
                    llBottomconfirmation = false;
                    // Each amount gets two decimals, with negatives in parentheses. It is padded
                    // to its column width and then cut with `Substring`, so a value that is too
                    // long is cut off on the right instead of widening the column. For example, a
                    // brokerage of -5 becomes "(5.00)" right-aligned in 18 characters.
                    // `NSERVICETAX` and `NEXCISE` are printed here but are not summed below.
                    string str = "|" + exciseTaxPayableSC.TRDATE.ToString("dd MMM yyyy").PadRight(11).Substring(0, 11) + "|" + exciseTaxPayableSC.NBROKERAGE.ToString("#########0.00;(#########0.00)").PadLeft(18).Substring(0, 18) + "|" + exciseTaxPayableSC.NINCLSTAX.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NINCLSTAMP.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NINCLOTHER.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NINCLSTT.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NNETBROK.ToString("#########0.00;(#########0.00)").PadLeft(18).Substring(0, 18) + "|" + exciseTaxPayableSC.NPROFEE.ToString("#######0.00;(#######0.00)").PadLeft(12).Substring(0, 12) + "|" + exciseTaxPayableSC.NOTHERCHARGES.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NSTAXAPPLICABLE.ToString("########0.00;(########0.00)").PadLeft(16).Substring(0, 16) + "|" + exciseTaxPayableSC.NSERVICETAX.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NEXCISE.ToString("######0.00;(######0.00)").PadLeft(12).Substring(0, 12) + "|" + exciseTaxPayableSC.NSTAXPAYABLE.ToString("#######0.00;(#######0.00)").PadLeft(14).Substring(0, 14) + "|" + exciseTaxPayableSC.NEXCISEPAYABLE.ToString("#########0.00;(#########0.00)").PadLeft(18).Substring(0, 18) + Environment.NewLine;
                    NBROKERAGE += exciseTaxPayableSC.NBROKERAGE;
                    NINCLSTAX += exciseTaxPayableSC.NINCLSTAX;
                    NINCLSTAMP += exciseTaxPayableSC.NINCLSTAMP;
                    NINCLOTHER += exciseTaxPayableSC.NINCLOTHER;
                    NINCLSTT += exciseTaxPayableSC.NINCLSTT;
                    NNETBROK += exciseTaxPayableSC.NNETBROK;
                    NPROFEE += exciseTaxPayableSC.NPROFEE;
                    NOTHERCHARGES += exciseTaxPayableSC.NOTHERCHARGES;
                    NSTAXAPPLICABLE += exciseTaxPayableSC.NSTAXAPPLICABLE;
                    NSTAXPAYABLE += exciseTaxPayableSC.NSTAXPAYABLE;
                    NEXCISEPAYABLE += exciseTaxPayableSC.NEXCISEPAYABLE;
                    // The line is written first, then the line and row counters are advanced.
                    WritetoFile(lnSameLine, str);
                    lnPlineno = lnPlineno + 1;
                    lnRowno = lnRowno + 1;
                    // Once the page is within two lines of lnPgbreak, or after the last row, a
                    // running subtotal is written and all accumulators reset, so each "Total RD"
                    // line covers only the rows since the previous one.
                    if (lnPlineno > lnPgbreak - 2 || lnRowno == lstExcise.Count)
                    {
                        // The 225-dash rule matches the width given to `GetHeading` and
                        // `GetPageBreak`.
                        str = PrintLine("-", 225) + Environment.NewLine;
                        // The subtotal line has no pipes, so each width is the row column plus its
                        // separator, e.g. 11+20 = 1+11+1+18 = 31. `PadLeft(43)` spans the service
                        // tax (15), excise (13) and stax payable (15) columns, which leaves the
                        // first two blank.
                        str = str + "Total RD".PadRight(11) + NBROKERAGE.ToString("#########0.00;(#########0.00)").PadLeft(20) + NINCLSTAX.ToString("#######0.00;(#######0.00)").PadLeft(15) + NINCLSTAMP.ToString("#######0.00;(#######0.00)").PadLeft(15) + NINCLOTHER.ToString("#######0.00;(#######0.00)").PadLeft(15) + NINCLSTT.ToString("#######0.00;(#######0.00)").PadLeft(15) + NNETBROK.ToString("#########0.00;(#########0.00)").PadLeft(19) + NPROFEE.ToString("#######0.00;(#######0.00)").PadLeft(13) + NOTHERCHARGES.ToString("#######0.00;(#######0.00)").PadLeft(15) + NSTAXAPPLICABLE.ToString("########0.00;(########0.00)").PadLeft(17) + NSTAXPAYABLE.ToString("#######0.00;(#######0.00)").PadLeft(43) + NEXCISEPAYABLE.ToString("#########0.00;(#########0.00)").PadLeft(19) + Environment.NewLine;
                        // Resetting here starts the next subtotal from the following row.
                        NBROKERAGE = NINCLSTAX = NINCLSTAMP = NINCLOTHER = NINCLSTT = NNETBROK = NPROFEE = NOTHERCHARGES = NSTAXAPPLICABLE = NSTAXPAYABLE = NEXCISEPAYABLE = 0.0;
                        // This adds a second line to the page count, so one subtotal uses two
                        // lines but counts as one.
                        WritetoFile(lnSameLine, str);
                        lnPlineno = lnPlineno + 1;
                    }
                }
            }
            // The shared writer is flushed and closed only after all copies have been written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Builds the string by appending `Char` `count` times, e.g. ("-", 3) gives "---". A
        /// `count` of zero or less returns an empty string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string empty = string.Empty;
            for (int index = 0; index <= count - 1; ++index)
                empty += Char;
            return empty;
        }
        private void cLineheading(string pdRundate, string pdRuntime, string pdDatefrom, string pdDateto)
        {
            // The heading fields are rebuilt on every call, including after each page break. The
            // data heading widths match the row layout in `PrintExciseTaxBody`.
            lcReportnumber = "NSE005";
            lcReportHeading = "NSE EXCISE TAX PAYABLE " + pdDatefrom.PadRight(20) + " TO " + pdDateto + Environment.NewLine;
            lcReportHeading = lcReportHeading + "SUNDRY CREDITORS RECONCILIATION";
            lcDataHeading = "|" + "TRADE DATE".PadRight(11) + "|" + "BROKERAGE".PadLeft(18) + "|" + "CESS".PadLeft(14) + "|" + "STAMP".PadLeft(14) + "|" + "SEBI".PadLeft(14) + "|" + "STT".PadLeft(14) + "|" + "NET".PadLeft(18) + "|" + "PROFEE".PadLeft(12) + "|" + "OTHERS".PadLeft(14) + "|" + "TAXABLE".PadLeft(16) + "|" + "SERVICE".PadLeft(14) + "|" + "EXCISE".PadLeft(12) + "|" + "STAX PAYABLE".PadLeft(14) + "|" + "EXCISE PAYABLE".PadLeft(18);
            lcDateFrom = null;
            // Only the exact value "A" turns this flag on. The value passed in is only compared
            // here, not printed.
            if (pdRundate == "A")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;
            if (pdRuntime == "A")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;
            // Passes the rebuilt heading fields to `GetHeading` with the 225-character width;
            // `lcDateFrom` has just been set to null.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 225, true, true, false, false);
        }
        private void cPagebreak()
        {
            // Uses the same 225 width as the report rule and heading.
            GetPageBreak("", 225, true);
        }
    }
}
