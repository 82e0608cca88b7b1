/*
 * Lists pledgee DP IDs, DP codes and names, once for each copy counted in tnTotcopies. Each copy
 * gets a heading, one fixed-width line per entry, and a 90-dash rule with a form feed. The row
 * loop writes without a page-break test. The writer is flushed and closed once all copies are
 * written.
 */
using System.Collections.Generic;
using System;

using System.Windows;
using Model;
using DAL;
namespace BLL
{
    class dosPledgeeMaster : DosPrinting
    {
        public void PrintBody(List<Model.SCGetPledgeeMaster> _list, string RunDate, string RunTime)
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

                foreach (Model.SCGetPledgeeMaster item in _list)
                {
                    llBottomconfirmation = false;

                    // The leading space plus 10, 12 and 30 columns make 53 characters, inside the
                    // 90-column width. Null values print as blanks, and longer ones are cut at
                    // their column width.
                    string illustri = " " + Convert.ToString(item.DPID).Trim().PadRight(10).Substring(0, 10) +
                        Convert.ToString(item.DPCode).Trim().PadRight(12).Substring(0, 12) +
                        Convert.ToString(item.PledgeeName).Trim().PadRight(30).Substring(0, 30) + System.Environment.NewLine;

                    WritetoFile(lnSameLine, illustri);
                    lnPlineno = lnPlineno + 1;

                }
                // The form feed after the rule moves the next copy onto a new page.
                WritetoFile(1, (new string('-', 90)) + Convert.ToChar(12));

            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode, string RunDate, string RunTime)
        {

            // The flags switch on only for the exact text True.
            if (RunDate == "True")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime == "True")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportHeading = "PLEDGEE MASTER DETAILS PRINTOUT FOR F.Y.:";
            lcDataHeading = " <-DP ID-> <-DP CODE-> <--------PLEDGEE NAME-------->\r\n";
            lcDateFrom = null;
            lcReportnumber = "Report : 1565";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, true, true, false,false);
            
        }
    }
}
