/*
 * Produces a fixed-width text check list of stock delivery mismatch rows, grouped by exchange
 * code, book type and settlement. PrintDeliveryCheck drives the whole run: it loads option and
 * run-date settings through inherited helpers, then for each copy prints a header, a heading per
 * group and one padded line per row. Whenever the line counter reaches the page-break limit it
 * starts a new page and calls PrintHeader again. The page and line counters and the writer SW live
 * in the DosPrinting base and are shared by all three methods.
 */
namespace Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    internal class DeliveryCheckReports
    {
        public class DeliveryCheckPrinter:
        DosPrinting
        {
            private Model.modUser CurrUserObj { get; set; }
            /// <summary>
            /// Keeps the user so that GetRundate can read the run date for it during printing.
            /// </summary>
            public DeliveryCheckPrinter(Model.modUser currUser)
            {
                CurrUserObj = currUser;
            }
            /// <summary>
            /// Writes every copy of the report to SW, then flushes and closes SW, so all output for
            /// this run has to be written within this call.
            /// </summary>
            public void PrintDeliveryCheck(System.Collections.Generic.List<Model.SCDelChk> deliveryChecks, System.DateTime runDate)
            {
                // The page counter is reset once per call, not once per copy, so later copies keep
                // counting pages from where the previous copy stopped.
                lnPageno = 0;
                GetOptionSelect(false, string.Empty);
                GetRundate(CurrUserObj);
                string lcBlank = string.Empty;
                string lcDelQty = string.Empty;
                string lcDelAppQty = string.Empty;
                string lcMismatchQty = string.Empty;
                // Runs tnTotcopies times. If that count is zero or less, nothing is printed, but
                // SW is still flushed and closed.
                for (int copy = 0; copy <= tnTotcopies - 1; copy++)
                {
                    lnPlineno = 0;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    PrintHeader(tcClientcode,
                    tcClientName, runDate);
                    lnPlineno = 20;
                    // Yields each distinct key in order of its first appearance. The query is
                    // deferred, so it is evaluated again for each copy.
                    var groups = from a in deliveryChecks
                              group a by new { a.CEXCHCODE, a.CBOOKTYPE, a.NSETTLEMENT} into o
                              select o.Key;
                    foreach (var groupKey in groups)
                    {
                        // Rows keep their order from the list. The & operator evaluates all three
                        // Equals calls for every row.
                        var headermatch = deliveryChecks.Where
                        (a => a.CEXCHCODE.Equals(groupKey.CEXCHCODE) &
                        a.CBOOKTYPE.Equals(groupKey.CBOOKTYPE) &
                        a.NSETTLEMENT.Equals(groupKey.NSETTLEMENT)).ToList();
                        string lcGroupHeader = lcHeaderstart + string.Format("\r\n\r\nCHECK LIST DOONE BY CLIENT MAPPING (CMM) OF EXCHANGE {0} , BOOKTYPE : {1} , SETTLEMENT {2}",
                        groupKey.CEXCHCODE, groupKey.CBOOKTYPE, groupKey.NSETTLEMENT);
                        WritetoFile(lnSameLine, lcGroupHeader);
                        lnPlineno += 1;
                        foreach (var row in headermatch)
                        {
                            // The check runs before each row, so a row never goes past lnPgbreak.
                            // The count restarts at 20 after the new header.
                            if (lnPlineno >= lnPgbreak)
                            {
                                lnPageno += 1;
                                PrintPageBreak();
                                PrintHeader(tcClientcode,
                                tcClientName, runDate);
                                lnPlineno = 20;
                            }
                            llBottomconfirmation = false;
                            // A zero quantity prints as NF. Otherwise the value is formatted
                            // right-aligned to 11 characters with two decimals, so 1234.5 becomes
                            // "    1234.50". It is later trimmed and padded to 17 characters.
                            if (Convert.ToDouble(row.NDELAPPQTY) == 0)
                            {
                                lcDelAppQty = "        NF";
                            }
                            else
                            {
                                lcDelAppQty = Convert.ToString(string.Format("{0,11:F2}",
                                row.NDELAPPQTY));
                            }
                            if (Convert.ToDouble(row.DELQTY) == 0)
                            {
                                lcDelQty = "        NF";
                            }
                            else
                            {
                                lcDelQty = Convert.ToString(string.Format("{0,11:F2}",
                                row.DELQTY));
                            }
                            if (Convert.ToDouble(row.NMISMATCHQTY) == 0)
                            {
                                lcMismatchQty = "        NF";
                            }
                            else
                            {
                                lcMismatchQty = Convert.ToString(string.Format("{0,11:F2}",
                                row.NMISMATCHQTY));
                            }
                            string lcLine = "";
                            // Each field is trimmed, padded and then cut with Substring to its
                            // exact width, so longer values are truncated: a 30-character client
                            // name keeps its first 25 characters. The columns add up to 149
                            // characters.
                            lcLine = lcLine + Convert.ToString(row.OOWNCODE).Trim().PadRight(11).Substring(0,11) + Convert.ToString(row.CLIENTNAME).Trim().PadRight(25).Substring(0, 25) + Convert.ToString(row.NPRODUCTCODE).Trim().PadLeft(10).Substring(0, 10) + "        NF" + Convert.ToString(row.CDELIVERY).Trim().PadRight(10).Substring(0, 10) + Convert.ToString(row.COMPCODE).Trim().PadRight(11).Substring(0, 11) + Convert.ToString(row.COMPANYNAME).Trim().PadRight(21).Substring(0, 21) + lcDelQty.Trim().PadLeft(17).Substring(0, 17) + lcDelAppQty.Trim().PadLeft(17).Substring(0, 17) + lcMismatchQty.Trim().PadLeft(17).Substring(0, 17);
                            lcLine += "                                                                               ";
                            WritetoFile(lnSameLine, lcLine);
                            // for column values
                            lnPlineno += 1;
                        }
                        // Separates each group from the next with a blank line.
                        WritetoFile(lnSameLine, "                                                                               ");
                    }
                    // Closes each copy with a rule of 142 plus 43 dashes, which is 185 characters.
                    WritetoFile(1, new string('-', 142)
                    + "-------------------------------------------");
                }
                SW.Flush();
                SW.Close();
            }
            /// <summary>
            /// Fills the inherited report fields with this report's number, date and titles, then
            /// lets GetHeading print them at width 142.
            /// </summary>
            private void PrintHeader(string clientCode,
            string clientName, System.DateTime runDate)
            {
                lcReportNo = "SCA125";
                lcReportnumber = @"Report No.      : " + @lcReportNo;
                lcDateFrom = "Date       : " +
                runDate.ToString("dd/MM/yyyy");
                lcReportHeading = @"IMPORT EXPORT STOCK MISMATCH DOWNLOADING CHECK LIST AS ON ";
                lcDataHeading = @"CHECK LIST DONE BY CLIENT MAPPING (CMM)";
                this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading,
                lcDateFrom, 142, true, true, false, false);
            }
            /// <summary>
            /// Starts a new page at the same width of 142 used by the header.
            /// </summary>
            private void PrintPageBreak()
            {
                GetPageBreak(lcPrintLine, 142, true);
            }
        }
    }
}
