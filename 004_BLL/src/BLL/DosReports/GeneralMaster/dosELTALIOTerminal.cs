/*
 * Writes a printout of exchange terminal assignments from a DataTable, once for each copy counted
 * in tnTotcopies. PrintBody prints a heading, then one fixed-width line per row. When lnPlineno
 * reaches lnPgbreak, it advances the page number, writes a page break and prints a new heading.
 * Each copy ends with a dash rule and a form feed. The shared writer is flushed and closed only
 * after the last copy.
 */
using System;
using System.Data;
using System.Windows;

namespace BLL.DosReports.GeneralMaster
{
    class dosELTALIOTerminal
    {
        /// <summary>
        /// Prints ELTALIO terminal assignments, 155 columns wide.
        /// </summary>
        public class Ledger : DosPrinting
        {
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                // The page number is zeroed once before the copies, so it carries on from copy to
                // copy unless the heading sets tnPageskip.
                lnPageno = 0;
                GetOptionSelect(false, "");

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    // Cleared before the heading so that only a value set while the heading prints
                    // triggers the reset below.
                    tnPageskip = 0;

                    Ledgerheading(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    foreach (System.Data.DataRow row in loDataTable.Rows)
                    {

                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;

                            LedPageBreak();

                            Ledgerheading(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);

                            // Zeroing after the heading means any lines the heading adds to
                            // lnPlineno are not counted toward the next break.
                            lnPlineno = 0;
                        }

                        llBottomconfirmation = false;
                        // Seven columns of 8, 11, 16, 17, 32, 16 and 16 characters plus the
                        // leading space make 117 characters. Every field is left-aligned, and
                        // longer values are cut at their width. A DBNull column prints as blanks
                        // because Convert.ToString returns an empty string for it.
                        string illustri = " " + Convert.ToString(row["CEXCHANGE"]).Trim().PadRight(8).Substring(0, 8) +
                            Convert.ToString(row["CTERMINAL"]).Trim().PadRight(11).Substring(0, 11) +
                            Convert.ToString(row["CCLIENTCODE"]).Trim().PadRight(16).Substring(0, 16) +
                            Convert.ToString(row["CREPLACECODE"]).Trim().PadRight(17).Substring(0, 17) +
                            Convert.ToString(row["CLIENTNAME"]).Trim().PadRight(32).Substring(0, 32) +
                            Convert.ToString(row["CPRODUCTDESCRIPTION"]).Trim().PadRight(16).Substring(0, 16) +
                            Convert.ToString(row["CCTCLTERMINALID"]).Trim().PadRight(16).Substring(0, 16) 
                            + System.Environment.NewLine;

                        WritetoFile(lnSameLine, illustri);
                        lnPlineno = lnPlineno + 1;

                    }
                    // Character 12 is a form feed, so the next copy starts on a new page.
                    WritetoFile(1, (new string('-', 155)) + Convert.ToChar(12));

                } // End of TotCopies


                SW.Flush();
                SW.Close();
            }


            private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode, string RunDate, string RunTime)
            {

                // Only the exact string True enables the run-date or run-time flag.
                if (RunDate == "True")
                    gcSetUpRunDate = true;
                else
                    gcSetUpRunDate = false;

                if (RunTime == "True")
                    gcSetUpRunTime = true;
                else
                    gcSetUpRunTime = false;

                lcReportHeading = "ELTALIO TERMINAL MASTER DETAILS PRINTOUT FOR F.Y.:";
                lcDataHeading = " <-EXC-> <-TERM #-> <-CLIENT CODE-> <-REPLACE CODE-> <-----REPLACE CLIENT NAME-----> <---PRODUCT---> <-ELTALIO TERMINAL ID->\r\n";
                lcDateFrom = null;
                lcReportnumber = "Report : 49";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false,false);

            }

            private void LedPageBreak()
            {
                GetPageBreak("", 150, true);
            }

        }
    }
}
