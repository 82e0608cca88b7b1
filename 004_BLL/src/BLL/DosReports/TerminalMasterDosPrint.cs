/*
 * Writes a fixed-width terminal parameter listing to the shared print output. PrintBody reads the
 * run options and run date, then, for each requested copy, prints a heading, one line per
 * DataTable row and a closing rule with a form feed. It breaks pages when the line counter reaches
 * lnPgbreak. Ledgerheading and LedPageBreak pass the heading text and the page-break call to the
 * inherited DosPrinting helpers, and the paging counters are inherited fields. SW is flushed and
 * closed at the end, so one PrintBody call completes the report.
 */
using System;
using System.Data;

namespace BLL.DosReports
{
    class TerminalMasterDosPrint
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
                // Fixed at 50 lines per page for this report, before any copy is printed.
                lnPgbreak = 50;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // One full pass over the rows per copy. With tnTotcopies of 2, loopvar runs 0 and
                // 1, and each copy restarts page numbering at 1.
                for (int loopvar = 0; loopvar<=tnTotcopies - 1; loopvar++)
                {                  
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    Ledgerheading(tcClientcode, tcClientName,  tcBrCode);
                    if (tnPageskip == 1 )
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }                   
                    string lcCondense, lcLine;
                    foreach (DataRow dr in loDataTable.Rows)
                    {
                        llBottomconfirmation = false;
                        if (lnPlineno >= lnPgbreak)
                        {                            
                            LedPageBreak();
                            lnPageno++;
                            Ledgerheading(tcClientcode, tcClientName, tcBrCode);
                            // Set after the new heading, so with a break at 50 each later page
                            // holds 43 rows (50 − 7).
                            lnPlineno = 7;
                        }
                            // Printer condense codes are left out when the output is the on-screen
                            // DOS preview.
                            lcCondense = tcReportselect != "DOS Preview" ? lcCondensemode : "";
                            // Each field is trimmed, padded and cut to an exact width, so a
                            // 12-character terminal value keeps only its first 10 characters. The
                            // fixed columns total 159 characters.
                            lcLine = lcCondense +
                            Convert.ToString(dr["EXCHANGE"]).Trim().PadRight(5).Substring(0, 5) +
                            Convert.ToString(dr["TERMIN"]).Trim().PadRight(10).Substring(0, 10) +
                            Convert.ToString(dr["INCTRANS"]).Trim().PadRight(5).Substring(0, 5) +
                                   Convert.ToString(dr["INCCODE"]).Trim().PadRight(9).Substring(0, 9) +
                            Convert.ToString(dr["CLIENTOCODE"]).Trim().PadRight(12).Substring(0, 12) +
                            Convert.ToString(dr["CLIENTNAME"]).Trim().PadRight(24).Substring(0, 24) + "   " +
                            Convert.ToString(dr["CHARINCODE"]).Trim().PadRight(2).Substring(0, 2) +
                            Convert.ToString(dr["CHARWHERE"]).Trim().PadRight(12).Substring(0, 12) +
                            Convert.ToString(dr["DELOCODE"]).Trim().PadRight(11).Substring(0, 11) +
                            Convert.ToString(dr["DELIVERYCLIENTNAME"]).Trim().PadRight(20).Substring(0, 20) + " " +
                            Convert.ToString(dr["LEFTCHARS"]).Trim().PadRight(2).Substring(0, 2) +
                            Convert.ToString(dr["RIGHTCHARS"]).Trim().PadRight(4).Substring(0, 4) +
                            Convert.ToString(dr["BLANKOCODE"]).Trim().PadRight(13).Substring(0, 13) +
                            Convert.ToString(dr["PROCLIENTNAME"]).Trim().PadRight(23).Substring(0, 23) + " " + Convert.ToString(dr["CPARTICULARPRODUCT"]).Trim().PadRight(2).Substring(0, 2);
                            // The product description is added only for rows flagged Y, bringing
                            // the line to 174 characters, inside the 175-dash rule.
                            if (Convert.ToString(dr["CPARTICULARPRODUCT"]).Trim() == "Y")
                                lcLine += Convert.ToString(dr["CPRODUCTDESCRIPTION"]).Trim().PadRight(15).Substring(0, 15) + "\r\n";
                            else
                                lcLine += "\r\n";
                        WritetoFile(lnSameLine, lcLine);

                        lnPlineno++;
                    }
                    // The form feed after the rule makes the next copy start on a new page.
                    WritetoFile(1, new string('-', 175) + '\f');
                }
                SW.Flush();
                SW.Close();
            }
            private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode)
            {
                lcReportnumber = "Report : 018";
                lcReportHeading = "<= TERMINAL PARAMETERS DETAILS PRINTOUT FOR F.Y. :";
                // The heading gets the 12-CPI and condense codes only for printed output, matching
                // the row lines.
                if (tcReportselect != "DOS Preview")lcDataHeading = lcCpi12 + lcCondensemode;
                else lcDataHeading = "";
                lcDataHeading += "   <- Transfer all Jobbing Transactions To ->            <- Transfer all Delivery Transactions To ->      <-C-> <- Empty Code Transfer ->\r\n";
                lcDataHeading += "Exch Terminal  I/E Txn_Begin Client Code<--- Client Name --->$   Char Appearance Client Code<-- Client Name -->   L R P Client Code<-- Client Name --->     PP Prod Discription";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, true, false, false);
            }
            private void LedPageBreak()
            {               
                GetPageBreak(lcPrintLine, 156, true);
            }
        }
    }
}
