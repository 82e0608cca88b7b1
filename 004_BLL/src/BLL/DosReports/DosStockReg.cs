using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model;

namespace BLL.DosReports
{
    /// <summary>
    /// Prints the stock transfer register: one block per client with detail lines, a quantity total
    /// line between dashed rules, and headings repeated on each new page.
    /// </summary>
    public class DosStockReg : DosPrinting
    {
        private Model.modUser CurrUserObj;
        /// <summary>
        /// Running totals for the current client only; they are reset after each client's total
        /// line is written.
        /// </summary>
        private double dbtotQty_Icici_sec_cover = 0, dbtotQty_Sc_holding_sec_cover = 0;

        public DosStockReg(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(List<modStockReg> DosmodStockReg, string TransactionDate, string LedgerDate)
        {
            GetRundate(CurrUserObj);

            // Detail lines per page before a form feed and a fresh heading are written.
            lnPgbreak = 45;

            GetOptionSelect(false);
            // The whole register is written once per copy, with line and page counters restarted
            // for each copy.
            for (int lnTotalCopies = 0; lnTotalCopies <= tnTotcopies - 1; lnTotalCopies++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                // tnPageskip was set to 0 just above, so this branch never runs.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                GetHeadersmodStockReg(TransactionDate, LedgerDate, tcBrCode);
                // Distinct client, name and branch combinations in first-seen order; each becomes
                // one block of the register.
                var grouped = DosmodStockReg.GroupBy(r => new { r.Clientocode, r.ClientName, r.BranchCode})
                             .Select(g => g.Key);
                foreach (var groupKey in grouped)
                {
                    // Rows are matched back on all three key parts, so a client code with two
                    // names or branches prints as separate blocks.
                    var mods = DosmodStockReg.Where(r => r.Clientocode.Equals(groupKey.Clientocode) & r.ClientName.Equals(groupKey.ClientName) & r.BranchCode.Equals(groupKey.BranchCode)).ToList();
                    string lcClientHeader = string.Format("Client Code : {0}   Client Name{1}   Branch Code : {2}", groupKey.Clientocode, groupKey.ClientName, groupKey.BranchCode);
                    // The client header line is counted in lnPlineno but is written before the
                    // page-break check, so it can land past lnPgbreak.
                    WritetoFile(lnSameLine, lcClientHeader);
                    lnPlineno++;
                    foreach (var mod in mods)
                    {
                        if (lnPlineno >= lnPgbreak)    // check number of line in a page is greater than or equal to the probable line to print this valuation class wise transaction report.
                        {
                            GetPageBreakmodStockReg();    // writes Form Feed at the end of the page to eject the page from the printer 

                            lnPageno++;    // Page Number is increased by 1 as the report will be printed in a next page.

                            GetHeadersmodStockReg(TransactionDate, LedgerDate, tcBrCode);

                            // initial line of the new page is set to 0
                            lnPlineno = 0;
                        }

                        llBottomconfirmation = false;

                        // Text fields are trimmed, padded and cut to fixed widths so columns line
                        // up; the date keeps 10 of its 12 padded characters. Quantities are
                        // right-aligned in 12 characters, for example 1500 becomes "     1500.00".
                        string lcValuationClassWiseLine = lcCpi12 + lcCondensemode +
                                                          Convert.ToString(mod.Transferdate.ToString("dd/MM/yyyy").Replace("-", "")).Trim().PadRight(12).Substring(0, 10) + "✢" +
                                                          Convert.ToString(mod.Compcode).Trim().PadRight(10).Substring(0, 10) + "✢" +
                                                          Convert.ToString(mod.IsinCode).Trim().PadRight(12).Substring(0, 12) + "✢" +
                                                          Convert.ToString(mod.cScripname).Trim().PadRight(25).Substring(0, 25) + "✢" +
                                                          Convert.ToString(mod.CDESCRIPTION0).Trim().PadRight(30).Substring(0, 30) + "✢" +
                                                          Convert.ToString(mod.CDESCRIPTION1).Trim().PadRight(20).Substring(0, 20) + "✢" +
                                                          Convert.ToString(string.Format("{0,12:0.00}", mod.Recqty )).Trim().PadLeft(12).Substring(0, 12) + "✢" +
                                                          Convert.ToString(string.Format("{0,12:0.00}", mod.Givqty)).Trim().PadLeft(12).Substring(0, 12) + "✢" +
                                                          Convert.ToString(string.Format("{0,12:0.00}", mod.nBalance)).Trim().PadLeft(12).Substring(0, 12) + "✢" +
                                                          Convert.ToString(string.Format("{0,12:0.00}", mod.Vallan)).Trim().PadLeft(12).Substring(0, 12);


                        lcValuationClassWiseLine += "";

                        // Recqty is summed into the first total and Givqty into the second, in
                        // the same order as the detail line shows them.
                        dbtotQty_Icici_sec_cover += Convert.ToDouble(mod.Recqty);
                        dbtotQty_Sc_holding_sec_cover += Convert.ToDouble(mod.Givqty);

                        WritetoFile(lnSameLine, lcValuationClassWiseLine);

                        lnPlineno++;
                    }
                    // Totals use the invariant culture so the decimal point does not change with
                    // machine settings. PadLeft(122) and PadLeft(15) place them under the quantity
                    // columns; a longer number pushes the rest of the line right instead of being
                    // cut.
                    lcPrintLine = dbtotQty_Icici_sec_cover.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(122) +
                                   dbtotQty_Sc_holding_sec_cover.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(15);
                    // The total block takes three lines, and the page-break check does not cover
                    // it.
                    WritetoFile(1, new string('-', 164));
                    lnPlineno++;
                    WritetoFile(1, lcPrintLine);
                    lnPlineno++;
                    WritetoFile(1, new string('-', 164));
                    lnPlineno++;
                    dbtotQty_Icici_sec_cover = 0;
                    dbtotQty_Sc_holding_sec_cover = 0;
                }
                // Closing rule after the last client of each copy.
                WritetoFile(1, new string('-', 164) + "\r\n");
            }
            // The writer is closed after all copies, so PrintBody can run only once per instance.
            SW.Flush();
            SW.Close();
        }

        void GetHeadersmodStockReg(string fcfromdate, string fcuptodate, string fcbranchcode)
        {
            // Report number, heading and date range are set again before every heading, so a page
            // break reprints the same top lines.
            gcSetUpRunDate = true;    // this flag is used to print "Rundate" and "RunTime" at the top of the specified report
            gcSetUpRunTime = true;
            lcReportNo = "2123.5";    // Used in this report
            lcReportnumber = "Report No : " + lcReportNo + lcCpi12 + lcCondensemode;    // Used in this report
            lcReportHeading = "LEDGER DATE WISE  SEC WISE TRANSACTION";    // Used in this report
            lcDataHeading = "NO :Data Revision Unique ID : 02AS0612224/0026F1";    // Used in this report
            lcDateFrom = "DATE   FROM " + fcfromdate + " TO " + fcuptodate;    // Used in this report

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 164, true, true);
        }

        void GetPageBreakmodStockReg()    // Printing new page heading while a page is full
        {
            GetPageBreak(lcPrintLine, 164);
        }
    }
}
