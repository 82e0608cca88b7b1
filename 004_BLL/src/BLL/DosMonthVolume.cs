/*
 * Prints a monthly turnover listing as fixed-width lines, once per requested copy, with each copy
 * ending in a dash rule and a total line. PrintBody calls GetOptionSelect and GetRundate, then for
 * each copy resets the line, page and total counters and prints the heading through PrintHeading.
 * It then writes one row per record and starts a new page with a repeated heading whenever the
 * inherited line counter reaches lnPgbreak. The stream is flushed and closed after the last copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic;
using Model;

namespace BLL
{
    public class DosMonthVolume : DosPrinting
    {
        /// <summary>
        /// Running sum of NTOTALTURN for the copy being printed.
        /// </summary>
        private double lnTotalMarketvalue;
        /// <summary>
        /// Number of input records, set once per call.
        /// </summary>
        private int totalNoofDPClient = 0;
        private string lcPrintBodyLine = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="curruser"></param>
        public DosMonthVolume(modUser curruser)
        {
            this.currentUserObj = curruser;
        }

        private modUser currentUserObj { get; set; }

        public void PrintBody(List<MonthVolumeSC> lstMonthVol, string Date, string Time, string StartDate, string EndDate)
            // Print
        {
            // get Option Select
            this.GetOptionSelect(false, "");

            // get Rundate
            this.GetRundate(this.currentUserObj);

            this.totalNoofDPClient = lstMonthVol.Count;

            //
            //total copies required
            // loop required number of copies
            // " TotCopies set from Doslibrary mnTotCopies in DosOptionScreen
            for (var copyInt = 0; copyInt <= (this.tnTotcopies - 1); copyInt++)
                // begin for copyInt
            {
                // Report Starting Position
                this.lnPlineno = 0;
                // Initialize Page Number
                this.lnPageno = 1;
                // Initialize Page Skip
                this.tnPageskip = 0;
                // Reset for each copy so that every copy prints the same total instead of adding
                // to the previous copy's sum.
                this.lnTotalMarketvalue = 0;

                this.PrintHeading(Date, Time, StartDate, EndDate);

                foreach (var mon in lstMonthVol)
                {
                    if (this.tnPageskip == 1)
                    {
                        this.lnPlineno = 0;
                        this.lnPageno = 1;
                    }

                    // On overflow this emits a break, increments the page number, sets the counter
                    // to 10 and reprints the heading.
                    if (this.lnPlineno >= this.lnPgbreak)
                    {
                        this.PrintPageBreak();
                        this.lnPageno = this.lnPageno + 1;
                        this.lnPlineno = 10;

                        // print heading
                        this.PrintHeading(Date, Time, StartDate, EndDate);
                    }

                    // Year is padded to 10 characters and month to 15. Turnover uses the
                    // current-culture "N" format right-aligned in 19 characters, so in an English
                    // culture 1234567 prints as "1,234,567.00".
                    this.lcPrintBodyLine = " " + mon.CYEAR.ToString().PadRight(10) + mon.CMONTH.ToString().PadRight(15) +
                        mon.NTOTALTURN.ToString("N").PadLeft(19) + Strings.Chr(15);
                    this.WritetoFile(this.lnSameLine, this.lcPrintBodyLine);
                    this.lnPlineno++;
                    this.lnTotalMarketvalue = this.lnTotalMarketvalue + Convert.ToDouble(mon.NTOTALTURN);
                } // end for total rec in report

                this.WritetoFile(1, new string('-', 155) + Strings.Chr(20));
                // The total is formatted in the invariant culture, unlike the rows, which use the
                // current culture.
                this.lcPrintLine = Strings.Chr(15) + "   Total Volume     : " +
                                   this.lnTotalMarketvalue.ToString("N", CultureInfo.InvariantCulture).PadLeft(28);
                this.WritetoFile(1, this.lcPrintLine);
            } // end for copyInt

            this.SW.Flush();
            this.SW.Close();
        }

        /// <summary>
        /// Fills the inherited heading fields and hands them to GetHeading. The date line is built
        /// from StartDate and EndDate.
        /// </summary>
        private void PrintHeading(string InputDate, string InputTime, string StartDate, string EndDate)
        {
            // Report No and Date
            this.lcReportNo = "";
            this.lcReportnumber = "Report No: " + this.lcReportNo;
            // Report Heading
            this.lcReportHeading = Strings.Chr(15) + "NEPSE Monthly Volume Turnver Report";
            // Date From - To
            this.lcDateFrom = "Data Collected on " + StartDate + "; Time: " + EndDate + Strings.Chr(15);

            // Data Heading
            this.lcDataHeading = "Year      Month          Total Volume Traded";
            this.GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 156, true, true, false, false);
        }

        /// <summary>
        /// Function to Print page break
        /// </summary>
        private void PrintPageBreak()
        {
            this.GetPageBreak("", 160, true);
        }
    }
}
