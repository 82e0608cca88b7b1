/*
 * Writes two fixed-width plain-text shortage reports through the DosPrinting output helpers: a
 * delivery shortage listing from ShortageDeliveryGrid rows and a probable shortage listing from
 * ProbableShortageDeliveryGrid rows. Each print method sets the page limit, reads print options
 * and the run date, then for each copy prints a heading and groups rows by exchange, book type and
 * settlement. Each group is sorted by the entity's OrderBy choice and written as one padded line
 * per row. Line and page counters shared with the printing base decide when a page break and a
 * fresh heading are needed. The writer SW is flushed and closed at the end of each print method,
 * after all copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Model;
using Microsoft.VisualBasic.CompilerServices;


namespace BLL.DosReports.QueryData
{
    public class ShortageDeliveryDOSPrint : BllDisposable
    {
        public ShortageDeliveryDOSPrint() : base()
        {
        }

        /// <summary>
        /// Holds the two report layouts; each public print method pairs with its own private
        /// heading builder and shares PrintPageBreak.
        /// </summary>
        public class Ledger : DosPrinting
        {
            public string _MultipleGroup { get; set; }

            /// <summary>
            /// Kept from the constructor so each print method can pass it to GetRundate.
            /// </summary>
            private modUser CurrUserObj { get; set; }

            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            public void PrintBody(List<ShortageDeliveryGrid> _listShortageDelivery, ShortageDeliveryEntity _objShortageDeliveryEntity)
            {
                // Once lnPlineno reaches 55, the next detail row first triggers a page break and a
                // new heading.
                lnPgbreak = 55;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // Repeats the whole report once per copy in tnTotcopies; with zero or fewer copies
                // no heading or rows are written, and only the flush and close below run.
                for (int li = 0, loopTo = tnTotcopies - 1; li <= loopTo; li++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    // Cleared before the heading so the check below sees only what this heading
                    // call set.
                    tnPageskip = 0;
                    PrintHeader(_objShortageDeliveryEntity);
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // The anonymous-type key compares its three fields by value, and GroupBy
                    // yields groups in the order their first row appears in the list.
                    var query = _listShortageDelivery.GroupBy(row => new
                    {
                        row.ExchangeCode,
                        row.BookType,
                        row.Settlement
                    });
                    foreach (var group in query)
                    {
                        // Re-selects the group's rows from the full list; Where keeps input order,
                        // so rows stay unsorted unless a sort case below matches.
                        var probable = _listShortageDelivery.Where(row => row.ExchangeCode.Equals(group.Key.ExchangeCode) & row.BookType.Equals(group.Key.BookType) & row.Settlement.Equals(group.Key.Settlement)).ToList();
                        // Group caption: two spaces, exchange code, a bar, then book type cut or
                        // padded to exactly 15 characters and the settlement, wrapped in
                        // double-strike codes; it is counted as two lines against the page limit.
                        var lcPrintLine = lcDoubstrikestart + string.Format(Strings.Space(1) + " {0}" + "|" + " {1} {2}", group.Key.ExchangeCode, group.Key.BookType.PadRight(15).Substring(0, 15), group.Key.Settlement) + lcDoubstrikeend;
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno += 2;
                        // A null OrderBy becomes an empty string, and any value matching no case
                        // leaves the group in input order.
                        switch (_objShortageDeliveryEntity.OrderBy ?? "")
                        {
                            case "SCRIP Name":
                                {
                                    probable = probable.OrderBy(x => x.ScripName).ThenBy(x => x.ClientName).ToList();
                                    break;
                                }
                            case "Client Name":
                                {
                                    probable = probable.OrderBy(x => x.ClientName).ThenBy(x => x.ScripName).ToList();
                                    break;
                                }
                            // Despite its label, this choice sorts by scrip name first and client
                            // code second.
                            case "DP ID-Client Code":
                                {
                                    probable = probable.OrderBy(x => x.ScripName).ThenBy(x => x.ClientCode).ToList();
                                    break;
                                }
                            case "Scrip Code":
                                {
                                    probable = probable.OrderBy(x => x.ScripCode).ThenBy(x => x.ScripName).ToList();
                                    break;
                                }
                        }

                        foreach (var detail in probable)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno += 1;
                                PrintHeader(_objShortageDeliveryEntity);
                                // After a mid-report break, counting resumes at 15 and replaces
                                // the 6 the heading just added.
                                lnPlineno = 15;
                            }
                            // Each field is trimmed and then padded and cut to a fixed width, so
                            // the columns total exactly 175 characters
                            // (15+25+12+26+1+4+12+11+11+12+11+11+12+12). Text is left-aligned and
                            // quantities right-aligned. A zero quantity prints as blanks, e.g.
                            // DelQty 0 gives 12 spaces. When tcReportselect is not "Condenced",
                            // the condense-mode code is prepended to the row.
                            var lcPrintLine1 = (tcReportselect != "Condenced" ? lcCondensemode : "") + Convert.ToString(detail.ScripCode).Trim().PadRight(15).Substring(0, 15) + Convert.ToString(detail.ScripName).Trim().PadRight(25).Substring(0, 25) + Convert.ToString(detail.ClientCode).Trim().PadRight(12).Substring(0, 12) + Convert.ToString(detail.ClientName).Trim().PadRight(26).Substring(0, 26) + " " + Convert.ToString(detail.POA).Trim().PadLeft(4).Substring(0, 4) + Convert.ToString(detail.DelQty == 0 ? "" : Convert.ToString(detail.DelQty)).Trim().PadLeft(12).Substring(0, 12) + Convert.ToString(detail.InwardP == 0 ? "" : Convert.ToString(detail.InwardP)).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.InwardD == 0 ? "" : Convert.ToString(detail.InwardD)).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.InwardTotal == 0 ? "" : Convert.ToString(detail.InwardTotal)).PadLeft(12).Substring(0, 12) + Convert.ToString(detail.OutwardP == 0 ? "" : Convert.ToString(detail.OutwardP)).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.OutwardD == 0 ? "" : Convert.ToString(detail.OutwardD)).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.OutwardTotal == 0 ? "" : Convert.ToString(detail.OutwardTotal)).Trim().PadLeft(12).Substring(0, 12) + Convert.ToString(detail.Mismatch == 0 ? "" : Convert.ToString(detail.Mismatch)).Trim().PadLeft(12).Substring(0, 12) + "";
                            WritetoFile(lnSameLine, lcPrintLine1);
                            lnPlineno += 1;
                        }

                        // Blank separator line written after each group.
                        WritetoFile(lnSameLine, "");
                    }
                    // A 175-dash rule closes each copy, matching the detail row width.
                    WritetoFile(1, new string('-', 175) + "");
                }

                SW.Flush();
                SW.Close();
            }

            private void PrintHeader(ShortageDeliveryEntity entity)
            {
                // Sets the shared heading fields that GetHeading reads to print the page top.
                lcReportnumber = "Report No : E18.1";
                lcReportHeading = Conversions.ToString("B.O.S SD SHORTAGE REPORT FOR REMISIER");
                // Appends the transaction date as dd/MM/yyyy, then the transaction type name and
                // operator criteria, separated by slashes.
                lcReportHeading += string.Format(" AS ON {0}/{1}/{2}", Convert.ToDateTime(entity.TransactionDate).ToString("dd/MM/yyyy"), entity.TransactionTypeName, entity.OperatorCriteria);
                if (tcReportselect != "Condenced")
                    lcReportHeading += lcCpi12 + lcCondensemode;
                // The column caption for this layout is the literal text HEADER followed by a line
                // break.
                lcDataHeading = "HEADER";
                lcDataHeading += "\r\n";
                lcDateFrom = null;
                // Width 175 matches the detail rows; the heading is then counted as 6 lines.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, false, true, false, false);
                lnPlineno += 6;
            }

            /// <summary>
            /// Same copy, grouping, sorting and paging flow as PrintBody, applied to
            /// probable-shortage rows with their own heading and row layout.
            /// </summary>
            public void PrintBodyProbable(List<ProbableShortageDeliveryGrid> _listProbable, ShortageDeliveryEntity _objShortageDeliveryEntity)
            {
                lnPgbreak = 55;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                for (int li = 0, loopTo = tnTotcopies - 1; li <= loopTo; li++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    PrintProbableHeader(_objShortageDeliveryEntity);
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    var query = _listProbable.GroupBy(row => new
                    {
                        row.CEXCHCODE,
                        row.CBOOKTYPE,
                        row.NSETTLEMENT
                    });
                    foreach (var group in query)
                    {
                        var probable = _listProbable.Where(row => row.CEXCHCODE.Equals(group.Key.CEXCHCODE) & row.CBOOKTYPE.Equals(group.Key.CBOOKTYPE) & row.NSETTLEMENT.Equals(group.Key.NSETTLEMENT)).ToList();
                        // Here the book type is fixed at 12 characters, not the 15 used in
                        // PrintBody.
                        var lcPrintLine = lcDoubstrikestart + string.Format(Strings.Space(1) + " {0}" + "|" + " {1} {2}", group.Key.CEXCHCODE, group.Key.CBOOKTYPE.PadRight(12).Substring(0, 12), group.Key.NSETTLEMENT) + lcDoubstrikeend;
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno += 2;
                        switch (_objShortageDeliveryEntity.OrderBy ?? "")
                        {
                            case "SCRIP Name":
                                {
                                    probable = probable.OrderBy(x => x.CSCRIPNAME).ThenBy(x => x.CCLIENTNAME).ToList();
                                    break;
                                }
                            case "Client Name":
                                {
                                    probable = probable.OrderBy(x => x.CCLIENTNAME).ThenBy(x => x.CSCRIPNAME).ToList();
                                    break;
                                }
                            case "DP ID-Client Code":
                                {
                                    probable = probable.OrderBy(x => x.CSCRIPNAME).ThenBy(x => x.CCLIENTCODE).ToList();
                                    break;
                                }
                            case "Scrip Code":
                                {
                                    probable = probable.OrderBy(x => x.CSCRIPCODE).ThenBy(x => x.CSCRIPNAME).ToList();
                                    break;
                                }
                        }

                        foreach (var detail in probable)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno += 1;
                                PrintProbableHeader(_objShortageDeliveryEntity);
                                lnPlineno = 15;
                            }
                            // Text fields are cut to one less than their width and padded back, so
                            // at least one space follows each text column: a 20-character scrip
                            // code keeps 14 characters plus a space. Quantities are right-aligned
                            // in 11-character fields, with 9 for the last field. The row totals
                            // 180 characters (15+22+12+24+6+4, then 8×11 and 9), matching the
                            // heading width. Unlike PrintBody, zero quantities print as digits
                            // rather than blanks.
                            var lcPrintLine1 = Convert.ToString(detail.CSCRIPCODE).Trim().PadRight(15).Substring(0, 14).PadRight(15) + Convert.ToString(detail.CSCRIPNAME).Trim().PadRight(22).Substring(0, 21).PadRight(22) + Convert.ToString(detail.CCLIENTCODE).Trim().PadRight(12).Substring(0, 11).PadRight(12) + Convert.ToString(detail.CCLIENTNAME).Trim().PadRight(24).Substring(0, 23).PadRight(24) + Convert.ToString(detail.CBRANCHCODE).Trim().PadRight(6).Substring(0, 5).PadRight(6) + Convert.ToString(detail.CPOWEROFATTORNEY).Trim().PadRight(4).Substring(0, 3).PadRight(4) + Convert.ToString(detail.NSOLDQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NSHORTQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NBENQTY).PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NBENALLOCATEQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NPOAQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NPOAALLOCATEQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NPAYOUTQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NPOAALLOCATEQTY).Trim().PadLeft(11).Substring(0, 11) + Convert.ToString(detail.NFINALSHORTAGE).Trim().PadLeft(9).Substring(0, 9) + "";
                            WritetoFile(lnSameLine, lcPrintLine1);
                            lnPlineno += 1;
                        }

                        WritetoFile(lnSameLine, "");
                    }
                    WritetoFile(1, new string('-', 175) + "");
                }

                SW.Flush();
                SW.Close();
            }

            private void PrintProbableHeader(ShortageDeliveryEntity entity)
            {
                lcReportnumber = Conversions.ToString("Report No : E18.1");
                // Heading shows the transaction, transfer and payout dates as dd/MM/yyyy, with the
                // operator criteria on a second line.
                lcReportHeading = "Estimated Probable Shortages Report as on Date " + string.Format("{0} for Transfer till {1} and Payout till {2}\r\n{3}", Conversions.ToDate(entity.TransactionDate).ToString("dd/MM/yyyy"), Conversions.ToDate(entity.TransferDt).ToString("dd/MM/yyyy"), Conversions.ToDate(entity.PayoutDt).ToString("dd/MM/yyyy"), entity.OperatorCriteria);
                if (tcReportselect != "Condenced")
                    lcReportHeading += lcCpi12 + lcCondensemode;
                // Builds the column caption by rewrapping: each later step adds one space in front
                // of the whole line and one space plus the next label at the end. The first label
                // therefore ends up 16 spaces from the left after 15 labels.
                var lcPrintLine = string.Format(Strings.Space(1) + " {0}", "SCRIP CODE".PadRight(15));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "SCRIP NAME    ".PadRight(22));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "CLIENT CODE".PadRight(12));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "CLIENT NAME".PadRight(24));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "BRCODE".PadRight(6));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "POA".PadRight(4));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "SALE QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "SHORT QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "BEN QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "BEN BAL QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "POA QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "POA BAL QTY".PadLeft(11));
                // PadLeft never shortens text, so labels longer than their width, such as this one
                // at 13 characters or the 17-character PROBABLE SHORTAGE, print in full and push
                // later labels right.
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "BO PAYOUT QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "BO BAL QTY".PadLeft(11));
                lcPrintLine = string.Format(Strings.Space(1) + "{0} {1}", lcPrintLine, "PROBABLE SHORTAGE".PadLeft(9));
                lcDataHeading = lcPrintLine;
                lcDateFrom = null;
                // Passes width 180 to match the probable-shortage row.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, false, true, false, false);
                lnPlineno += 6;
            }

            private void PrintPageBreak()
            {
                // Both layouts break pages with width 175, passing the shared lcPrintLine field.
                GetPageBreak(lcPrintLine, 175, true);
            }
        }
    }
}
