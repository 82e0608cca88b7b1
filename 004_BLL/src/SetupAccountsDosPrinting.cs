/*
 * Prints the accounts master as fixed-width lines of code, account name and account type, one line
 * per DataTable row, for each requested copy. Paging uses the inherited DosPrinting counters.
 * Ledgerheading prints the heading and moves the line counter past it, and LedPageBreak is called
 * once the counter reaches lnPgbreak. SW is flushed and closed after the last copy.
 */
using System;
using System.Data;
using BLL;
using BLL.DosReports;

class SetupAccountsDosPrinting
{
    public class Ledger : DosPrinting
    {
        Model.modUser CurrUserObj;
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int loopvar = 0; loopvar<= tnTotcopies - 1; loopvar++)
            {            
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                Ledgerheading();
                string lcLine;
                foreach (DataRow dr in loDataTable.Rows)
                {
                    // Checked before every row: while the inherited tnPageskip is 1, the line and
                    // page counters restart.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    if (lnPlineno >= lnPgbreak)
                    {

                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreak();
                            lnPageno++;
                            Ledgerheading();
                        }
                    }
                    // Columns of 12, 66 and 30 characters give 108 visible characters after the
                    // printer codes; longer values are cut.
                    lcLine = lcCpi12 + lcCondensemode +
                                  dr["OOWNCODE"].ToString().Trim().PadRight(12).Substring(0, 12) +
                                     dr["FIBSACCT"].ToString().Trim().PadRight(66).Substring(0, 66) +
                                  dr["FIBSTYPE"].ToString().Trim().PadRight(30).Substring(0, 30) +
                                  "\r\n";
                    WritetoFile(lnSameLine, lcLine);
                    lnPlineno++;
                }
                // Ends each copy with a 150-dash rule and a form feed, then writes whatever
                // lcPrintLine holds.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 150) + '\f');

                WritetoFile(1, lcPrintLine);
            }
            SW.Flush();
            SW.Close();
        }
        private void Ledgerheading()
        {

            lcReportnumber = "Report : 011";
            lcReportHeading = lcCpi12 + lcCondensemode + tcFirmCode + "\r\n<= ACCOUNTS MASTER REPORT FOR THE FINANCIAL YEAR : ";
            lcDataHeading = lcCpi12 + lcCondensemode + "<-Code->   <-- Account Name -->                                                  <-- Account Type -->";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
            // Set after GetHeading, so row counting on each page starts below the heading, e.g. at
            // 14 when lnExtraline is 2.
            lnPlineno = 12 + lnExtraline;
            
        }
        private void LedPageBreak()
        {
            
            GetPageBreak(lcPrintLine, 156, true);
        }
    }
}
