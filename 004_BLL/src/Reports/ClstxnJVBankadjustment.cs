/*
 * Writes two fixed-width text reports over bank adjustment journal data through the DosPrinting
 * base: ClientListReport prints a search listing, and ClientDetailReport, nested in
 * ReportContainer, prints cheque lines. Both follow the same sequence. GetOptionSelect runs first;
 * then, for each requested copy, the line and page counters are reset, a heading is printed, one
 * padded line is written per DataTable row, and the copy closes with a 155-dash rule. SW is
 * flushed and closed at the end. The counters lnPlineno and lnPageno and the heading fields are
 * base-class state shared between the print loop and PrintHeader.
 */
using LDLicence;
using System;
using System.Data;
using System.Windows.Forms;

namespace Reports
{
    /// <summary>
    /// Listing report with no page-break handling: every row of a copy goes out under the single
    /// heading printed at the start of that copy.
    /// </summary>
    class ClientListReport:DosPrinting
    {
        public ClientListReport() 
        { 
        }
        /// <summary>
        /// reportTable must expose the columns read by index below; an empty table still yields a
        /// heading and a dash rule for each copy.
        /// </summary>
        public void PrintClientList(System.Data.DataTable reportTable, string printRunDate, string printRunTime)
        {
            GetOptionSelect(false, "");
            // tnTotcopies is read right after GetOptionSelect; at 2 the loop runs for i = 0 and 1
            // and prints the whole report twice, and at 0 or below no copy is printed.
            for (int i = 0; i <= (tnTotcopies - 1); i += 1)
            {
                lnPlineno = 0; lnPageno = 1;
                tnPageskip = 0; PrintHeader(tcClientcode, tcClientName, tcBrCode, printRunDate, printRunTime);
                // tnPageskip is cleared before PrintHeader and tested after it, so this branch
                // only runs when that call left it at 1.
                if (tnPageskip == 1)
                { lnPlineno = 0; lnPageno = 1; }
                foreach (System.Data.DataRow nBaseTable1Row in reportTable.Rows)
                {
                    llBottomconfirmation = false;
                    // Builds one 98-character body line: a leading space, two left-aligned text
                    // columns of 14 and 32 characters, then three right-aligned columns of 15, 18
                    // and 18. Each value is trimmed, padded to its width and cut back to that
                    // width by Substring. For example, "ABC" in the 14 column becomes "ABC" plus
                    // 11 spaces, and a 20-character value keeps only its first 14. PadRight(0)
                    // leaves the string unchanged, and DBNull values print as blanks.
                    string tcBody = " " + Convert.ToString(nBaseTable1Row[0x14f864]).Trim().PadRight(14).Substring(0, (((Convert.ToString(nBaseTable1Row[0x14f864]).Trim().PadRight(14).Length > 14) ? (14) : (Convert.ToString(nBaseTable1Row[0x14f864]).Trim().PadRight(14).Length)))) + Convert.ToString(nBaseTable1Row[0x14f885]).Trim().PadRight(32).Substring(0, (((Convert.ToString(nBaseTable1Row[0x14f885]).Trim().PadRight(32).Length > 32) ? (32) : (Convert.ToString(nBaseTable1Row[0x14f885]).Trim().PadRight(32).Length)))) + Convert.ToString(nBaseTable1Row[0x1552a3]).Trim().PadLeft(15).PadRight(0).Substring(0, (((Convert.ToString(nBaseTable1Row[0x1552a3]).Trim().PadLeft(15).PadRight(0).Length > 15) ? (15) : (Convert.ToString(nBaseTable1Row[0x1552a3]).Trim().PadLeft(15).PadRight(0).Length)))) + Convert.ToString(nBaseTable1Row[0x15592a]).Trim().PadLeft(18).PadRight(0).Substring(0, (((Convert.ToString(nBaseTable1Row[0x15592a]).Trim().PadLeft(18).PadRight(0).Length > 18) ? (18) : (Convert.ToString(nBaseTable1Row[0x15592a]).Trim().PadLeft(18).PadRight(0).Length)))) + Convert.ToString(nBaseTable1Row[0x15b598]).Trim().PadLeft(18).PadRight(0).Substring(0, (((Convert.ToString(nBaseTable1Row[0x15b598]).Trim().PadLeft(18).PadRight(0).Length > 18) ? (18) : (Convert.ToString(nBaseTable1Row[0x15b598]).Trim().PadLeft(18).PadRight(0).Length)))) + System.Environment.NewLine;
                    WritetoFile(lnSameLine, tcBody);
                    lnPlineno = lnPlineno + 1;
                }
                // Closes each copy with a 155-dash rule, the same width passed to GetHeading.
                WritetoFile(1, new string('-', 155) + System.Environment.NewLine);
            }
            // Flush and close run once, after every copy has been written.
            this.SW.Flush();
            this.SW.Close();
        }
        /// <summary>
        /// Sets the base-class heading fields and hands them to GetHeading at width 155.
        /// </summary>
        private void PrintHeader(string clientCode, string clientName, string branchCode, string printRunDate, string printRunTime)
        {
            // The comparison is exact and case-sensitive: only "TRUE" turns the flag on, while
            // "true", "True" or null turn it off.
            if (printRunDate == "TRUE") { gcSetUpRunDate = true; } else { gcSetUpRunDate = false; }
            if (printRunTime == "TRUE") { gcSetUpRunTime = true; } else { gcSetUpRunTime = false; }
            lcReportHeading = "Search In Bank Adjustment";
            lcDataHeading = @"Jv.No/Di   Jv. Date      Client Name                      Drawee Bank           Amount(Debit)      Amount(Credit)              ";
            lcDateFrom = null;
            // The report number line is the mode text followed by a newline; no date range text is
            // passed.
            lcReportnumber = (gspsMode + System.Environment.NewLine);
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false, false);
        }
    }
    class ReportContainer
    {
        public ReportContainer() 
        { 
        }
        public class ClientDetailReport : DosPrinting
        {
            public ClientDetailReport() 
            { 
            }
            /// <summary>
            /// Same per-copy flow as PrintClientList, plus page breaks: a footer and a fresh
            /// heading are inserted whenever the line counter reaches lnPgbreak.
            /// </summary>
            public void PrintClientDetails(System.Data.DataTable reportTable, string printRunDate, string printRunTime)
            {
                // lnPageno is set once here, not per copy, so page numbers keep counting across
                // copies unless the tnPageskip branch resets them to 1.
                lnPageno = 0;
                GetOptionSelect(false, "");
                for (int i = 0; i <= (tnTotcopies - 1); i += 1)
                {
                    lnPlineno = 0;
                    tnPageskip = 0; PrintHeader(tcClientcode, tcClientName, tcBrCode, printRunDate, printRunTime);
                    if (tnPageskip == 1)
                    { lnPlineno = 0; lnPageno = 1; }
                    foreach (System.Data.DataRow nBaseTable1Row in reportTable.Rows)
                    {
                        // The check runs before a row is written, so a full page gets its footer
                        // only when another row follows. Example: with lnPgbreak at 50, the 51st
                        // row of a page triggers page + 1, footer and heading, and the counter
                        // restarts at 0 before that row is written.
                        if (!(lnPlineno < lnPgbreak)) { lnPageno = lnPageno + 1; PrintFooter(); PrintHeader(tcClientcode, tcClientName, tcBrCode, printRunDate, printRunTime); lnPlineno = 0; }
                        llBottomconfirmation = false;
                        // Seven left-aligned columns of 8, 11, 16, 17, 32, 16 and 16 characters
                        // follow a leading space, 117 characters in all. Values are trimmed,
                        // padded and cut to width the same way as in the listing report.
                        string tcBody = " " + Convert.ToString(nBaseTable1Row[0x4ad94]).Trim().PadRight(8).Substring(0, (((Convert.ToString(nBaseTable1Row[0x4ad94]).Trim().PadRight(8).Length > 8) ? (8) : (Convert.ToString(nBaseTable1Row[0x4ad94]).Trim().PadRight(8).Length)))) + Convert.ToString(nBaseTable1Row[0x127bc2]).Trim().PadRight(11).Substring(0, (((Convert.ToString(nBaseTable1Row[0x127bc2]).Trim().PadRight(11).Length > 11) ? (11) : (Convert.ToString(nBaseTable1Row[0x127bc2]).Trim().PadRight(11).Length)))) + Convert.ToString(nBaseTable1Row[0x4f1c0]).Trim().PadRight(16).Substring(0, (((Convert.ToString(nBaseTable1Row[0x4f1c0]).Trim().PadRight(16).Length > 16) ? (16) : (Convert.ToString(nBaseTable1Row[0x4f1c0]).Trim().PadRight(16).Length)))) + Convert.ToString(nBaseTable1Row[0x10ba1c]).Trim().PadRight(17).Substring(0, (((Convert.ToString(nBaseTable1Row[0x10ba1c]).Trim().PadRight(17).Length > 17) ? (17) : (Convert.ToString(nBaseTable1Row[0x10ba1c]).Trim().PadRight(17).Length)))) + Convert.ToString(nBaseTable1Row[0x3ecc2]).Trim().PadRight(32).Substring(0, (((Convert.ToString(nBaseTable1Row[0x3ecc2]).Trim().PadRight(32).Length > 32) ? (32) : (Convert.ToString(nBaseTable1Row[0x3ecc2]).Trim().PadRight(32).Length)))) + Convert.ToString(nBaseTable1Row[0x4e290]).Trim().PadRight(16).Substring(0, (((Convert.ToString(nBaseTable1Row[0x4e290]).Trim().PadRight(16).Length > 16) ? (16) : (Convert.ToString(nBaseTable1Row[0x4e290]).Trim().PadRight(16).Length)))) + Convert.ToString(nBaseTable1Row[0x10d112]).Trim().PadRight(16).Substring(0, (((Convert.ToString(nBaseTable1Row[0x10d112]).Trim().PadRight(16).Length > 16) ? (16) : (Convert.ToString(nBaseTable1Row[0x10d112]).Trim().PadRight(16).Length)))) + System.Environment.NewLine;
                        WritetoFile(lnSameLine, tcBody);
                        lnPlineno = lnPlineno + 1;
                    }
                    WritetoFile(1, new string('-', 155) + System.Environment.NewLine);
                }
                this.SW.Flush();
                this.SW.Close();
            }
            private void PrintHeader(string clientCode, string clientName, string branchCode, string printRunDate, string printRunTime)
            {
                if (printRunDate == "TRUE") { gcSetUpRunDate = true; } else { gcSetUpRunDate = false; }
                if (printRunTime == "TRUE") { gcSetUpRunTime = true; } else { gcSetUpRunTime = false; }
                lcReportHeading = "Bank Adjustment Cheque Printing";
                lcDataHeading = @"Jv No   Jv Date   BankName         Chq.No.           Chq.Date   Party Name                        Chq Amt.                  Amt. In Words  ";
                lcDateFrom = null;
                lcReportnumber = (gspsMode + System.Environment.NewLine);
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false, false);
            }
            /// <summary>
            /// Ends a page through GetPageBreak with no text and width 150.
            /// </summary>
            private void PrintFooter()
            {
                GetPageBreak("", 150, true);
            }
        }
    }
}
