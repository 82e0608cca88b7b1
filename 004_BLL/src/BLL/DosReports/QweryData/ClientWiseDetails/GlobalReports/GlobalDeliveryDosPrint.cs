/*
 * Writes a fixed-width text report of delivery rows for demat or physical delivery, grouped either
 * by client or by scrip, using output members inherited from DosPrinting. The nested Ledger keeps
 * the current user, which supplies the run date and the year in the heading. PrintBodyByClient and
 * PrintBodyByScrip follow one flow: reset the page counters, print the heading through
 * PrintHeading, then for each group write a banner line and one formatted line per row. Whenever
 * the line counter lnPlineno reaches lnPgbreak, they break the page and reprint the heading. The
 * flow repeats once per copy in tnTotcopies, and each body method ends by flushing and closing SW.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;
using System.Data.Common;
using BLL;
using System.Windows.Forms;

namespace BLL.DosReports.QweryData.ClientWiseDetails.GlobalReports
{
    /// <summary>
    /// Holds no state of its own; the nested Ledger class does all of the report printing.
    /// </summary>
    public class GlobalDeliveryDosPrint : BllDisposable
    {
        public GlobalDeliveryDosPrint()
        {
        }

        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Supplies the financial year for the heading and is passed to GetRundate before any
            /// copy prints.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }

            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// Fills the inherited heading strings from the criteria's form type and
            /// tcTransactioncode, then passes them to GetHeading. A form type that is neither demat
            /// nor physical delivery leaves lcReportHeading with whatever value it already held,
            /// while lcDataHeading still gets its base text.
            /// </summary>
            private void PrintHeading(UltimateStatusDeliveryCriteria _UltimateStatusDeliveryCriteria)
            {
                lcReportnumber = "ND";
                if (_UltimateStatusDeliveryCriteria.FormType == FormTypeName.DematDeliveryReport)
                    lcReportHeading = "NOTIONAL " + "PROFIT " + "AND " + "LOSS " + "FOR " + "DEMAT " + "DELIVERY " + "(ULTIMATE STATUS)  " + " FOR " + "THE " + "YEAR " + string.Format("{0:yyyy}", CurrUserObj.FinancialYear);
                else if (_UltimateStatusDeliveryCriteria.FormType == FormTypeName.PhysicalDeliveryReport)
                    lcReportHeading = "NOTIONAL " + "PROFIT " + "AND " + "LOSS " + "FOR " + "PHYSICAL " + "DELIVERY " + "(ULTIMATE STATUS)  " + " FOR " + "THE " + "YEAR " + string.Format("{0:yyyy}", CurrUserObj.FinancialYear);
                // lcCpi12 and lcCondensemode are appended only when tcReportselect is not "VIEW";
                // the else branch adds nothing.
                if (tcReportselect != "VIEW")
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading + "";

                // Outside VIEW mode the two inherited strings land between this base text and the
                // delivery-type suffix added below.
                lcDataHeading = "SCRIPWISE " + "SUMMARY " + "OF " + "CUSTODIAN/DP " + "(BRANCH " + "WISE)";
                if (tcReportselect != "VIEW")
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;

                if (_UltimateStatusDeliveryCriteria.FormType == FormTypeName.DematDeliveryReport)
                    lcDataHeading = lcDataHeading + " FOR DEMAT DELIVERY (ULTIMATE STATUS)";
                else if (_UltimateStatusDeliveryCriteria.FormType == FormTypeName.PhysicalDeliveryReport)
                    lcDataHeading = lcDataHeading + " FOR PHYSICAL DELIVERY (ULTIMATE STATUS)";

                string vTcode = string.Empty;
                // Only an exact "BSE" selects the BSE label; any other value, including empty or
                // null, gives the NSE label.
                if (tcTransactioncode == "BSE")
                {
                    vTcode = "BSE CM Segment";
                }
                else
                {
                    vTcode = "NSE WDM Segment";
                }

                // Unlike the two headings, this line carries lcCpi12 and lcCondensemode in VIEW
                // mode too.
                lcDateFrom = lcCpi12 + lcCondensemode + " SETTLEMENT  " + vTcode;

                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178, false, true, false, false);
                // The heading counts as eight lines, so the first page's body starts at 8; after a
                // break the callers overwrite the count with 16 or 17.
                lnPlineno += 8;
            }

            /// <summary>
            /// Every break in this class goes through here with the same 178 width used by the dash
            /// rules.
            /// </summary>
            private void PrintPageBreak()
            {
                GetPageBreak(lcPrintLine, 178, true);
            }

            public void PrintBodyByClient(List<NotionalProfitLossDerEntity> _listNotionalDeliveryEntity, UltimateStatusDeliveryCriteria _UltimateStatusDeliveryCriteria, string ClientCode)
            {

                // Page-break threshold; every check uses >=, so a page breaks once lnPlineno
                // reaches 45. Starting at 8, the first page fits a client banner (2) plus 35 rows
                // before its first break.
                lnPgbreak = 45;

                GetOptionSelect(false, "");

                // Both setup calls run once, before the copy loop, not once per copy.
                GetRundate(CurrUserObj);

                // Each pass prints one whole copy from a fresh page count; a tnTotcopies of zero
                // prints no copy.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0; //Skip the page out page between records

                    PrintHeading(_UltimateStatusDeliveryCriteria);

                    // GroupBy keeps first-appearance order, so clients print in the order their
                    // first row appears in the list.
                    var grpItems = _listNotionalDeliveryEntity.GroupBy(x => new { x.ClientCode }).Select(p => p.Key);

                    foreach (var grpItem in grpItems)
                    {
                        // Rows are matched by client code alone, each code once, and the banner
                        // shows the name from the first matching row.
                        var lstNPFinalByClients = _listNotionalDeliveryEntity
                            .Where(x => x.ClientCode.Equals(Convert.ToString(grpItem.ClientCode)))
                            .ToList();

                        if (lstNPFinalByClients.Count == 0)
                        {
                            continue;
                        }

                        if (lstNPFinalByClients.Count > 0)
                        {
                            llBottomconfirmation = false;

                            // Checked before the banner; after a break here the counter restarts
                            // at 17, one more than after the row breaks below.
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;

                                PrintHeading(_UltimateStatusDeliveryCriteria);

                                lnPlineno = 17;
                            }

                            string lineItem1 = string.Format("CLIENT: {0} - {1}", lstNPFinalByClients[0].ClientCode, lstNPFinalByClients[0].ClientName);
                            WritetoFile(lnSameLine, lineItem1);

                            // The banner adds two to the line count, though it is written with a
                            // single call.
                            lnPlineno += 2;

                            foreach (var item in lstNPFinalByClients)
                            {
                                // Because every row is followed by its own check, this one only
                                // fires when the banner pushed the counter to 45 or more. For
                                // example, a banner at 44 leaves 46, so the first row starts a new
                                // page.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno += 1;

                                    PrintHeading(_UltimateStatusDeliveryCriteria);

                                    lnPlineno = 16;
                                }

                                llBottomconfirmation = false;

                                // Each cell is padded and then cut to a fixed width so the columns
                                // line up under the heading. A zero value prints as blank. Where
                                // the cut is shorter than the pad, text drops its last character
                                // and a number drops its first (blank) character.
                                // For example, a PInward of 12345 becomes "      12345" after
                                // PadLeft(11), then "     12345" after Substring(1, 10).
                                var lineItem = (tcReportselect != "VIEW" ? lcCpi12 + lcCondensemode : "") +
                                    item.ScripCode.Trim().PadRight(11).Substring(0, 10) + "  " +
                                    item.ScripName.Trim().PadRight(20).Substring(0, 20) + "  " +
                                    item.ExchangeName.Trim().PadRight(6).Substring(0, 6) +
                                    item.BookType.Trim().PadRight(11).Substring(0, 11) + "  " +
                                    (Convert.ToString(item.Settlement == 0 ? "" : string.Format("{0:0}", item.Settlement))).PadLeft(11) + "  " +
                                    (Convert.ToString(item.DelQty == 0 ? "" : string.Format("{0:0}", item.DelQty))).PadLeft(10).Substring(0, 10) + "  " +
                                    (Convert.ToString(item.DelValue == 0 ? "" : string.Format("{0:0}", item.DelValue))).PadLeft(12).Substring(0, 12) + "  " +
                                    (Convert.ToString(item.PInward == 0 ? "" : string.Format("{0:0}", item.PInward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.DInward == 0 ? "" : string.Format("{0:0}", item.DInward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.TotalInward == 0 ? "" : string.Format("{0:0}", item.TotalInward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.ActInward == 0 ? "" : string.Format("{0:0}", item.ActInward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.POutward == 0 ? "" : string.Format("{0:0}", item.POutward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.DOutward == 0 ? "" : string.Format("{0:0}", item.DOutward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.TotalOutward == 0 ? "" : string.Format("{0:0}", item.TotalOutward))).PadLeft(8).Substring(1, 7) +
                                    (Convert.ToString(item.ActOutward == 0 ? "" : string.Format("{0:0}", item.ActOutward))).PadLeft(11).Substring(1, 10) +
                                    (Convert.ToString(item.Mismatch == 0 ? "" : string.Format("{0:0}", item.Mismatch))).PadLeft(11).Substring(1, 10);

                                // In the row above, the Settlement cell is padded but never cut,
                                // so a value over 11 characters widens the row. DelQty and
                                // DelValue are cut from the left edge, so an overlong number loses
                                // its trailing digits. Cells cut with Substring(1, n) lose their
                                // leading character instead: -1234567890 fills all 11 places and
                                // prints as 1234567890. {0:0} prints each number rounded to a
                                // whole number.
                                lineItem += "  ";

                                WritetoFile(lnSameLine, lineItem);
                                lnPlineno = lnPlineno + 1;

                                // Checking after the row as well means a client's rows never leave
                                // the counter at 45 or more when the loop ends.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;

                                    PrintHeading(_UltimateStatusDeliveryCriteria);

                                    lnPlineno = 16;
                                }
                            }

                            // Blank separator after each client's rows; it is not added to
                            // lnPlineno.
                            WritetoFile(lnSameLine, "  ");
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;

                                PrintHeading(_UltimateStatusDeliveryCriteria);

                                lnPlineno = 16;
                            }

                        }
                    }

                    // Checked once per copy, after every client has printed. A value of 1 ends the
                    // copy with a page break; any other value ends it with a 178-dash rule
                    // followed by lcEnter.
                    if (_UltimateStatusDeliveryCriteria.PageSkipPerClient == 1)
                        PrintPageBreak();
                    else
                        WritetoFile(1, new string('-', 178) + lcEnter);
                }

                // tnPageskip is reset to zero at the start of each copy and not changed in this
                // method. So unless the inherited calls set it, this closing rule prints,
                // following the per-copy rule when PageSkipPerClient isn't 1.
                if (tnPageskip == 0)
                    WritetoFile(1, new string('-', 178) + lcEnter);

                // Ends all writing for this call; PrintBodyByScrip closes with the same two steps.
                SW.Flush();
                SW.Close();

            }

            /// <summary>
            /// Uses the same page and copy handling as PrintBodyByClient, but groups rows by scrip
            /// and prints client details on each row under the scrip banner.
            /// </summary>
            public void PrintBodyByScrip(List<NotionalProfitLossDerEntity> _listNotionalDeliveryEntity, UltimateStatusDeliveryCriteria _UltimateStatusDeliveryCriteria, string ClientCode)
            {
                lnPgbreak = 45;

                GetOptionSelect(false, "");

                GetRundate(CurrUserObj);

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0; //Skip the page out page between records

                    PrintHeading(_UltimateStatusDeliveryCriteria);

                    // Groups key on code and name, but rows are matched by code alone. A code seen
                    // with two different names forms two groups, and each group prints every row
                    // with that code under the first row's name.
                    var grpItems = _listNotionalDeliveryEntity.GroupBy(x => new { x.ScripCode, x.ScripName }).Select(p => p.Key);

                    foreach (var grpItem in grpItems)
                    {
                        var lstNPFinalByClients = _listNotionalDeliveryEntity
                                .Where(x => x.ScripCode.Equals(Convert.ToString(grpItem.ScripCode)))
                                .ToList();

                        if (lstNPFinalByClients.Count == 0)
                        {
                            continue;
                        }

                        if (lstNPFinalByClients.Count > 0)
                        {
                            llBottomconfirmation = false;

                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;

                                PrintHeading(_UltimateStatusDeliveryCriteria);

                                lnPlineno = 17;
                            }

                            // The banner takes its code and name from the first matching row, not
                            // from the group key.
                            string lineItem1 = string.Format("SCRIP: {0} - {1}", lstNPFinalByClients[0].ScripCode, lstNPFinalByClients[0].ScripName);
                            WritetoFile(lnSameLine, lineItem1);

                            lnPlineno += 2;

                            foreach (var item in lstNPFinalByClients)
                            {
                                llBottomconfirmation = false;

                                // Rows here are checked only before printing, so the last row of a
                                // scrip can leave the counter at 45; the check after the blank
                                // line then breaks the page.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;

                                    PrintHeading(_UltimateStatusDeliveryCriteria);

                                    lnPlineno = 16;
                                }

                                // This layout differs from the client one. Client name is cut to
                                // 16 characters with no gap before the exchange, and book type is
                                // cut to 10. Settlement is cut like the other numbers, and DelQty
                                // takes 11 places via PadLeft(12).Substring(1, 11). Every numeric
                                // cell is followed by two spaces.
                                var lineItem = (tcReportselect != "VIEW" ? lcCpi12 + lcCondensemode : "") +
                                    item.ClientCode.Trim().PadRight(11).Substring(0, 10) + "  " +
                                    item.ClientName.Trim().PadRight(18).Substring(0, 16) +
                                    item.ExchangeName.Trim().PadRight(6).Substring(0, 6) + "  " +
                                    item.BookType.Trim().PadRight(11).Substring(0, 10) + "  " +
                                    (Convert.ToString(item.Settlement == 0 ? "" : string.Format("{0:0}", item.Settlement))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.DelQty == 0 ? "" : string.Format("{0:0}", item.DelQty))).PadLeft(12).Substring(1, 11) + "  " +
                                    (Convert.ToString(item.DelValue == 0 ? "" : string.Format("{0:0}", item.DelValue))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.PInward == 0 ? "" : string.Format("{0:0}", item.PInward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.DInward == 0 ? "" : string.Format("{0:0}", item.DInward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.TotalInward == 0 ? "" : string.Format("{0:0}", item.TotalInward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.ActInward == 0 ? "" : string.Format("{0:0}", item.ActInward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.POutward == 0 ? "" : string.Format("{0:0}", item.POutward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.DOutward == 0 ? "" : string.Format("{0:0}", item.DOutward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.TotalOutward == 0 ? "" : string.Format("{0:0}", item.TotalOutward))).PadLeft(8).Substring(1, 7) + "  " +
                                    (Convert.ToString(item.ActOutward == 0 ? "" : string.Format("{0:0}", item.ActOutward))).PadLeft(11).Substring(1, 10) + "  " +
                                    (Convert.ToString(item.Mismatch == 0 ? "" : string.Format("{0:0}", item.Mismatch))).PadLeft(11).Substring(1, 10) + "  ";

                                // With the two spaces already after Mismatch, each scrip row ends
                                // in four spaces.
                                lineItem += "  ";

                                WritetoFile(lnSameLine, lineItem);
                                lnPlineno = lnPlineno + 1;
                            }

                            // Blank line between scrips, not counted in lnPlineno.
                            WritetoFile(lnSameLine, "  ");

                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;

                                PrintHeading(_UltimateStatusDeliveryCriteria);

                                lnPlineno = 16;
                            }
                        }

                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak();
                            lnPageno = lnPageno + 1;

                            PrintHeading(_UltimateStatusDeliveryCriteria);

                            lnPlineno = 16;
                        }

                        // With PageSkipPerClient set to 1, a page break follows every scrip.
                        // Unlike the breaks above, it does not reprint the heading, advance
                        // lnPageno or reset lnPlineno.
                        if (_UltimateStatusDeliveryCriteria.PageSkipPerClient == 1)
                            PrintPageBreak();
                    }

                    // Unlike the client layout, every copy here ends with the dash rule whatever
                    // PageSkipPerClient holds, and no closing rule follows the loop.
                    WritetoFile(1, new string('-', 178) + lcEnter);
                }

                SW.Flush();
                SW.Close();

            }
        }
    }
}
