/*
 * Writes a fixed-width, 121-column printout of MVM margin rows from a DataTable, repeating the
 * whole listing once for each copy counted in tnTotcopies. PrintBody prints a heading, writes one
 * padded line per row, and inserts a page break and a fresh heading whenever lnPlineno reaches
 * lnPgbreak. Ledgerheading and LedPageBreak only fill inherited heading and footer fields before
 * calling the shared DosPrinting routines. The output writer is flushed and closed once, after the
 * last copy.
 */
using System;
using System.Data;

using System.Windows;
namespace BLL
{
    class dosMVMMargin
    {
        public class Ledger : DosPrinting
        {
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                lnPageno = 0;

                GetOptionSelect(false, "");

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    // tnPageskip is cleared before the heading, so only a value set during
                    // Ledgerheading triggers the counter reset below.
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

                            // The counter is zeroed after the new heading, so any lines the
                            // heading adds to lnPlineno do not count toward the next break.
                            lnPlineno = 0;
                        }

                        llBottomconfirmation = false;

                        DateTime DT = Convert.ToDateTime(row["APPLICABLEDATE"]);

                        string dt = DT.ToString("dd/MM/yyyy");

                        double illustri1 = Convert.ToDouble(row["Margin"]);

                        string illustri2 = illustri1.ToString("n2");

                        // Text fields are trimmed, padded and cut to 13, 15 and 32 columns. For
                        // example, NSE becomes NSE plus ten spaces, and a 40-character name keeps
                        // its first 32. The date follows unpadded. The n2 margin, for example
                        // 1234.5 giving 1,234.50 in an English culture, is right-aligned in 16
                        // columns.
                        string illustri = " " + Convert.ToString(row["Exchange"]).Trim().PadRight(13).Substring(0, 13) +
                            Convert.ToString(row["SecurityCode"]).Trim().PadRight(15).Substring(0, 15) +
                            Convert.ToString(row["SecurityName"]).Trim().PadRight(32).Substring(0, 32) + dt +
                            illustri2.Trim().PadRight(0).PadLeft(16).Substring(0, 16)
                            + System.Environment.NewLine;

                        WritetoFile(lnSameLine, illustri);
                        lnPlineno = lnPlineno + 1;

                    }
                    // Character 12 is a form feed, so each copy ends with its rule and then leaves
                    // the page.
                    WritetoFile(1, (new string('-', 121)) + Convert.ToChar(12));

                } // End of TotCopies


                SW.Flush();
                SW.Close();
            }


            private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode, string RunDate, string RunTime)
            {

                // Only the exact text True switches a flag on; true or TRUE leaves it off.
                if (RunDate == "True")
                    gcSetUpRunDate = true;
                else
                    gcSetUpRunDate = false;

                if (RunTime == "True")
                    gcSetUpRunTime = true;
                else
                    gcSetUpRunTime = false;

                lcReportHeading = "DERIVATIVES MVM MARGIN DETAILS PRINTOUT FOR F.Y.:";
                lcDataHeading = " <-EXCHANGE-> <-SCRIP CODE-> <--------SECURITY NAME--------> <-APP. DATE-> <-MARGIN %->\r\n";
                lcDateFrom = null;
                lcReportnumber = "Report : 1009";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 121, true, true, false,false);

            }


            private void LedPageBreak()
            {
                lcPrintLine = lcCpi12 + lcCondensemode + " ";
                GetPageBreak(lcPrintLine, 121, true);
            }


        }
    }
}
