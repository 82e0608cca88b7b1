/*
 * Lists POA DP IDs and DP codes, once for each copy counted in tnTotcopies. For each copy it
 * prints a heading built by Ledgerheading, one line per list entry, and a 23-dash rule ending in a
 * form feed. No page breaks are inserted inside a copy. The writer is flushed and closed after the
 * last copy.
 */
using System.Collections.Generic;
using System;

using System.Windows;
using Model;
using DAL;
namespace BLL
{
    class dosPOAIDMaster : DosPrinting
    {
        public void PrintBody(List<POAIDMasterEntity> _list, string RunDate, string RunTime)
        {
            GetOptionSelect(false, "");

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                Ledgerheading(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (POAIDMasterEntity item in _list)
                {
                    llBottomconfirmation = false;

                    // The leading space plus 10 and 12 columns make 23 characters, the same width
                    // passed to GetHeading and used for the closing rule. Convert.ToString turns a
                    // null into blanks, and longer values are cut.
                    string illustri = " " + Convert.ToString(item.DPID).Trim().PadRight(10).Substring(0, 10) +
                        Convert.ToString(item.DPCode).Trim().PadRight(12).Substring(0, 12) +
                        System.Environment.NewLine;

                    WritetoFile(lnSameLine, illustri);
                    lnPlineno = lnPlineno + 1;

                }
                // Character 12 is a form feed, so each copy finishes its own page.
                WritetoFile(1, (new string('-', 23)) + Convert.ToChar(12));

            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode, string RunDate, string RunTime)
        {

            // Only the exact text True enables either flag.
            if (RunDate == "True")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime == "True")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportHeading = "POA ID MASTER DETAILS FOR F.Y.:";
            lcDataHeading = " <-DP ID-> <-DP CODE->\r\n";
            lcDateFrom = null;
            lcReportnumber = "Report : 1565";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 23, true, true, false,false);

        }
    }
}
