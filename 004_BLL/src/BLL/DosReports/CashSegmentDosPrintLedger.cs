/*
 * Writes the client-wise bill ledger for the cash segment to the report stream SW. PrintBodyBill
 * is the entry point. It stores the selection criteria in fields and loops once per copy. In each
 * copy it groups the bills by client, writes a bold heading for each group and hands that group's
 * bills to PrintSegmentSection through FilteredBills. PrintReportHeader picks the report and
 * column headings from the segment key and builds a criteria line from those stored fields, so
 * PrintBodyBill must set them first. WritePageBreak saves the current line in PendingPrintLine and
 * emits the break, and for two segment keys PrintReportHeader prints that saved line again under
 * the new heading.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Reports;

#endregion

namespace BLL.DosReports
{
    public partial class CashSegmentDosPrint : BllDisposable
    {
        public partial class Ledger : DosPrinting
        {
            #region Header

            /// <summary>
            /// Chooses lcReportHeading and lcDataHeading from the segment key, builds the criteria
            /// line and emits the heading. A key that is in neither list below leaves both heading
            /// fields holding their earlier values, because nothing resets them here.
            /// SelectedExchange, SelectedBookType, SelectedSettlement and the three dates are read
            /// from fields, so they must already be set.
            /// </summary>
            private void PrintReportHeader(string tcClientCode, string tcClientName, string tcSegment)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                // LineWritten goes false here and WritePageBreak sets it true, so it shows whether
                // a break has run since the last heading.
                LineWritten = false;
                lcReportNo = StringTable.Defreport(1466940);
                lcReportnumber = StringTable.Defreport(280088) + lcReportNo;
                // These four keys share one report heading, and only 752384 gets a different
                // column heading.
                if (tcSegment == StringTable.Defreport(757619) || tcSegment == StringTable.Defreport(757600) ||
                    tcSegment == StringTable.Defreport(752384) || tcSegment == StringTable.Defreport(757638))
                {
                    lcReportHeading = StringTable.Defreport(1472787);
                    if (tcSegment == StringTable.Defreport(752384))
                    {
                        lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Defreport(1475530);
                    }
                    else
                    {
                        lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Defreport(1476232);
                    }
                }
                else
                {
                    // For these seventeen keys the report heading is picked first and the column
                    // heading second, and the second step can still overwrite the report heading.
                    if (tcSegment == StringTable.Defreport(753851) || tcSegment == StringTable.Defreport(1475104) ||
                        tcSegment == StringTable.Defreport(757444) || tcSegment == StringTable.Defreport(753673) ||
                        tcSegment == StringTable.Defreport(757467) || tcSegment == StringTable.Defreport(752403) ||
                        tcSegment == StringTable.Defreport(752426) || tcSegment == StringTable.Defreport(752451) ||
                        tcSegment == StringTable.Defreport(752567) || tcSegment == StringTable.Defreport(752303) ||
                        tcSegment == StringTable.Defreport(752330) || tcSegment == StringTable.Defreport(752357) ||
                        tcSegment == StringTable.Defreport(757521) || tcSegment == StringTable.Defreport(757546) ||
                        tcSegment == StringTable.Defreport(752501) || tcSegment == StringTable.Defreport(752476) ||
                        tcSegment == StringTable.Defreport(752592))
                    {
                        // 757546 and 752501 map to the same heading entry.
                        if (tcSegment == StringTable.Defreport(757546))
                            lcReportHeading = StringTable.Defreport(1476890);
                        else if (tcSegment == StringTable.Defreport(752501))
                            lcReportHeading = StringTable.Defreport(1476890);
                        else if (tcSegment == StringTable.Defreport(752592))
                            lcReportHeading = StringTable.Defreport(1476993);
                        else if (tcSegment == StringTable.Defreport(752567))
                            lcReportHeading = StringTable.Defreport(1477120);
                        else
                        {
                            // Every key in this group that reaches the final else gets 1477407,
                            // including 752303, 752330 and 752357, whose heading is replaced
                            // further down.
                            if (tcSegment == StringTable.Defreport(1475104) || tcSegment == StringTable.Defreport(757467) ||
                                tcSegment == StringTable.Defreport(752451))
                                lcReportHeading = StringTable.Defreport(1477219);
                            else if (tcSegment == StringTable.Defreport(752476))
                                lcReportHeading = StringTable.Defreport(1477292);
                            else
                                lcReportHeading = StringTable.Defreport(1477407);
                        }

                        // These five keys use the 1477480 column layout. 752451 and 752567 reach
                        // this point with their report heading already chosen above.
                        if (tcSegment == StringTable.Defreport(752403) || tcSegment == StringTable.Defreport(752426) ||
                            tcSegment == StringTable.Defreport(752451) || tcSegment == StringTable.Defreport(752567) ||
                            tcSegment == StringTable.Defreport(752476))
                        {
                            lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Defreport(1477480);
                        }
                        else
                        {
                            // For 752303, 752330 and 752357 the report heading chosen above is
                            // replaced. Their column layout is the same 1478295 as the fallback
                            // branch.
                            if (tcSegment == StringTable.Defreport(752303) || tcSegment == StringTable.Defreport(752330) ||
                                tcSegment == StringTable.Defreport(752357))
                            {
                                lcReportHeading = StringTable.Defreport(1478208);
                                lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Defreport(1478295);
                            }
                            else
                                lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Defreport(1478295);
                        }
                    }
                }

                // Both branches print the exchange, book type, settlement and the start, end and
                // market dates in the same order. They differ only in the separator entries after
                // the exchange and the book type. An exchange or book type longer than 10
                // characters is cut to 10 and followed by the 280074 entry. A 12-character
                // exchange prints its first 10 characters plus that entry, while one of exactly 10
                // prints unchanged.
                if (tcSegment == StringTable.Defreport(752403) || tcSegment == StringTable.Defreport(752426) ||
                    tcSegment == StringTable.Defreport(752451) || tcSegment == StringTable.Defreport(752567))
                {
                    lcDateFrom = StringTable.Defreport(929566) +
                        (SelectedExchange.Length > 10 ? SelectedExchange.Substring(0, 10) + StringTable.Defreport(280074) : SelectedExchange) +
                        StringTable.Defreport(1469028) +
                        (SelectedBookType.Length > 10 ? SelectedBookType.Substring(0, 10) + StringTable.Defreport(280074) : SelectedBookType) +
                        StringTable.Defreport(1469061) + SelectedSettlement + StringTable.Defreport(1478951) + tdStartdate.ToString(StringTable.Defreport(8791)) +
                        StringTable.Defreport(487196) + tdEnddate.ToString(StringTable.Defreport(8791)) + StringTable.Defreport(1468635) + tdMarketdate.ToString(StringTable.Defreport(8791));
                }
                else
                {
                    lcDateFrom = StringTable.Defreport(929566) +
                        (SelectedExchange.Length > 10 ? SelectedExchange.Substring(0, 10) + StringTable.Defreport(280074) : SelectedExchange) +
                        StringTable.Defreport(1478984) +
                        (SelectedBookType.Length > 10 ? SelectedBookType.Substring(0, 10) + StringTable.Defreport(280074) : SelectedBookType) +
                        StringTable.Defreport(1479015) + SelectedSettlement + StringTable.Defreport(1478951) + tdStartdate.ToString(StringTable.Defreport(8791)) +
                        StringTable.Defreport(487196) + tdEnddate.ToString(StringTable.Defreport(8791)) + StringTable.Defreport(1468635) + tdMarketdate.ToString(StringTable.Defreport(8791));
                }

                // Called only after lcDateFrom is composed, because that string is passed as the
                // criteria line.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 181, true, true, false, false);

                // For 752403 and 752426, the line saved by WritePageBreak is printed under the new
                // heading with its first 10 characters replaced by the 1479050 entry, then a blank
                // line. A blank saved line prints nothing.
                if ((tcSegment == StringTable.Defreport(752403) ||
                     tcSegment == StringTable.Defreport(752426)) &&
                    !String.IsNullOrWhiteSpace(PendingPrintLine))
                {
                    WritetoFile(1, StringTable.Defreport(1479050) + PendingPrintLine.Substring(10));
                    WritetoFile(1, "");
                }
            }

            /// <summary>
            /// Saves the current line to PendingPrintLine, emits a page break carrying it and then
            /// clears lcPrintLine.
            /// </summary>
            private void WritePageBreak(string tcSegment)
            {
                // A null or whitespace-only line becomes "", so PendingPrintLine is never null
                // after this and the blank check in PrintReportHeader skips it.
                lcPrintLine = !String.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : lcPrintLine = "";
                PendingPrintLine = lcPrintLine;
                LineWritten = true;

                // Keys 757494 and 752128 pass 109 where the others pass 181. For 752403 and 752426
                // the first 8 characters of the line are swapped for the 341703 entry before it is
                // passed.
                if (tcSegment == StringTable.Defreport(757494) || tcSegment == StringTable.Defreport(752128))
                {
                    GetPageBreak(!String.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : lcPrintLine = "", 109, true);
                }
                else if (tcSegment == StringTable.Defreport(752403) || tcSegment == StringTable.Defreport(752426))
                {
                    GetPageBreak(!String.IsNullOrWhiteSpace(lcPrintLine)
                        ? StringTable.Defreport(341703) + lcPrintLine.Substring(8)
                        : lcPrintLine = "", 181, true);
                }
                else
                {
                    GetPageBreak(!String.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : lcPrintLine = "", 181, true);
                }

                // Cleared after the break so the next page starts with an empty line, while
                // PendingPrintLine still holds the saved copy.
                lcPrintLine = string.Empty;

                // The twelve running totals are cleared on a page break for every segment except
                // the two that carry their line across pages.
                if (tcSegment != StringTable.Defreport(752403) && tcSegment != StringTable.Defreport(752426))
                {
                    Subtotal1 = 0;
                    Subtotal2 = 0;
                    Subtotal3 = 0;
                    Subtotal4 = 0;
                    Subtotal5 = 0;
                    Subtotal6 = 0;
                    Subtotal7 = 0;
                    Subtotal8 = 0;
                    Subtotal9 = 0;
                    Subtotal10 = 0;
                    Subtotal11 = 0;
                    Subtotal12 = 0;
                }
            }

            #endregion

            #region Detail

            /// <summary>
            /// Copies the criteria into fields first, because PrintReportHeader reads them. SW is
            /// flushed and closed at the end, so one call produces the whole output.
            /// </summary>
            public void PrintBodyBill(List<CashTransactionSegSC> DosBillSumm,
                CashSegmentClientEntitySC objCashSegCriteria, string ClientCode, List<getClientlisttable> _ClientList)
            {
                ClientList = _ClientList;
                SelectedExchange = objCashSegCriteria.SelectedExchange;
                SelectedBookType = objCashSegCriteria.SelectedBookType;
                SelectedSettlement = objCashSegCriteria.SelectedSettlement;

                lnPgbreak = 45;

                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                // Runs one full pass per copy, restarting the line and page counters each time. If
                // tnTotcopies is 0 or less, no copy is printed but SW is still flushed and closed.
                for (int i = 0; i <= (tnTotcopies - 1); i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;

                    tnPageskip = 0;

                    // Groups are keyed on code, name and branch, so a client that appears under
                    // two branches gives two sections. Each of those sections receives only the
                    // bills of its own branch, because the filter below matches on code and branch.
                    var ClientGrp = DosBillSumm.GroupBy(s => new { s.CCLIENTCODE, s.CCLIENAME, s.CBRCODE }).Select((s) =>
                    {
                        // ClientGrp is a deferred query, so it is regrouped each time it is
                        // enumerated. Sections come out in the order each client and branch pair
                        // first appears in DosBillSumm, not sorted by code.
                        return new
                        {
                            CCLIENTCODE = s.Key.CCLIENTCODE,
                            CCLIENAME = s.Key.CCLIENAME,
                            CBRCODE = s.Key.CBRCODE,
                        };
                    });
                    // The heading is prepared once per copy from the group with the lowest client
                    // code, while the loops below print in input order. An empty DosBillSumm gives
                    // null here, so no heading is prepared and no sections print.
                    var ClientGrpE = ClientGrp.OrderBy(s => s.CCLIENTCODE).FirstOrDefault();

                    if (ClientGrpE != null)
                        PrepareHeading(ClientGrpE.CCLIENTCODE, ClientGrpE.CCLIENAME, objCashSegCriteria.BrCode,
                            objCashSegCriteria.OptionType);

                    // Only the option keys 757494 and 752128 print sections. Any other OptionType
                    // leaves the copy with at most the prepared heading.
                    if (objCashSegCriteria.OptionType == StringTable.Defreport(757494))
                    {
                        foreach (var items in ClientGrp)
                        {
                            // FilteredBills is replaced for each group, so it holds this group's
                            // bills when PrintSegmentSection is called.
                            FilteredBills = DosBillSumm
                                .Where(s => s.CCLIENTCODE == items.CCLIENTCODE && s.CBRCODE == items.CBRCODE).ToList();

                            // The heading line ends with the 109889 entry and that entry is
                            // written again. lnPlineno is advanced by 2 by hand to count these two
                            // writes.
                            var lcHeading1 = Bold_On +
                                             string.Format(StringTable.Defreport(1479071), items.CCLIENTCODE,
                                                 items.CCLIENAME, items.CBRCODE) + Bold_Off + StringTable.Defreport(109889);
                            WritetoFile(lnSameLine, (lcHeading1));
                            WritetoFile(lnSameLine, StringTable.Defreport(109889));
                            lnPlineno += 2;
                            PrintSegmentSection(items.CCLIENTCODE, items.CCLIENAME, objCashSegCriteria.BrCode,
                                objCashSegCriteria.OptionType);
                        }
                    }
                    else if (objCashSegCriteria.OptionType == StringTable.Defreport(752128))
                    {
                        // Here clients are grouped by code and name only, so bills from every
                        // branch of a client land in one section.
                        var SegClientGrp = DosBillSumm.GroupBy(s => new { s.CCLIENTCODE, s.CCLIENAME }).Select((s) =>
                        {
                            return new
                            {
                                CCLIENTCODE = s.Key.CCLIENTCODE,
                                CCLIENAME = s.Key.CCLIENAME,
                            };
                        });
                        foreach (var items in SegClientGrp)
                        {
                            // The filter uses the code alone, so if one code appears with two
                            // names, each of its two sections receives every bill of that code.
                            FilteredBills = DosBillSumm
                                .Where(s => s.CCLIENTCODE == items.CCLIENTCODE).ToList();

                            var lcHeading1 = Bold_On +
                                             string.Format(StringTable.Defreport(1479180), items.CCLIENTCODE,
                                                 items.CCLIENAME) + Bold_Off + StringTable.Defreport(109889);
                            WritetoFile(lnSameLine, (lcHeading1));
                            WritetoFile(lnSameLine, StringTable.Defreport(109889));
                            lnPlineno += 2;
                            PrintSegmentSection(items.CCLIENTCODE, items.CCLIENAME, objCashSegCriteria.BrCode,
                                objCashSegCriteria.OptionType);
                        }
                    }
                }

                SW.Flush();
                SW.Close();
            }

            #endregion
        }
    }
}
