/*
 * Prints a span and MVM margin report as fixed-width text, using page, line and writer state
 * inherited from DosPrinting. A caller builds a Ledger with the current user and calls
 * PrintBodyByClient or PrintBodyByScrip with the rows and criteria; each method prints tnTotcopies
 * copies. Within a copy the rows are grouped by client or by scrip, then split per exchange: each
 * exchange gets a bold header, one detail line per row and a subtotal block. PrintHead reprints
 * the headings whenever lnPlineno reaches lnPgbreak (45), and after each group when
 * PageSkipPerClient is 1. The writer SW is flushed and closed at the end of either print method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL.DosReports.QweryData.ClientWiseDetails
{
    /// <summary>
    /// Outer class only holds the nested Ledger; its own constructor does nothing.
    /// </summary>
    public class SpanMarginDOSPrint : BllDisposable
    {
        public SpanMarginDOSPrint() { }

        /// <summary>
        /// Does the printing. The counters lnPlineno, lnPageno and lnPgbreak, the heading strings
        /// and the writer SW come from DosPrinting and are shared by every method here, so the
        /// print bodies rely on PrintHead and the summaries updating them in place.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Current user: its FinancialYear goes into the report heading, and it is passed to
            /// GetRundate before printing.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }
            public Ledger(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
            /// <summary>
            /// Backing field for TotalExchPerClient.
            /// </summary>
            int nTotalExchPerClient;
            /// <summary>
            /// Number of distinct exchange names in the group being printed, recomputed at the
            /// start of each client or scrip group.
            /// </summary>
            public int TotalExchPerClient
            {
                get
                {
                    return nTotalExchPerClient;
                }
                set
                {
                    nTotalExchPerClient = value;
                }
            }
            /// <summary>
            /// Number of distinct groups in the current copy; compared with the running counter x
            /// so the optional per-group page skip is never issued after the last group.
            /// </summary>
            int rscount = 0;

            /// <summary>
            /// Ends the current page through the inherited GetPageBreak at width 178, passing
            /// lcPrintLine only when it holds non-whitespace text and an empty string otherwise.
            /// </summary>
            private void Pageskip()
            {
                GetPageBreak(!string.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : string.Empty, 178, true);
            }

            /// <summary>
            /// Sets the report number, the heading and the column heading for the form type, prints
            /// them through GetHeading, then advances lnPlineno. Callers that break a page
            /// overwrite lnPlineno right afterwards (to 16 or 17), so the increment here counts
            /// mainly on the first page of each copy, which starts from 0.
            /// </summary>
            private void PrintHead(ClientSpanMarginCriteria _ClientSpanMarginCriteria)
            {
                lcReportnumber = "CLSPMG";

                // Only Form A and Form D set a heading; any other FormType leaves lcReportHeading
                // as it was.
                if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormAstandard) lcReportHeading = $@"CLIENT FORM A WISE SPAN MARGINS ON {CurrUserObj.FinancialYear}";
                else if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormDstandard) lcReportHeading = $@"CLIENT FORM D WISE SPAN MARGINS ON {CurrUserObj.FinancialYear}";

                // For any selection other than "NORMAL", the inherited lcCpi12 and lcCondensemode
                // strings are appended to the heading.
                if (tcReportselect != "NORMAL") lcReportHeading += lcCpi12 + lcCondensemode;
                else lcReportHeading += string.Empty;

                if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormAstandard) lcDataHeading = "SCRIP CODE / NAME           PREV SPAN         CURR SPAN       SPAN DIFFER        PREV MVM        CURR MVM          MVM DIFFER           TOTAL.PREV      TOTAL.CURR       TOTAL DIFF";
                else if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormDstandard) lcDataHeading = "CLIENT CODE  / NAME                   PREV SPAN       CURR SPAN      SPAN DIFF.        PREV MVM       CURR MVM        MVM DIFF.        TOTAL PREV      TOTAL CURR    TOT. DIFF";

                // This assignment replaces the column heading set above with either those two
                // strings or an empty string, and the column text is appended next, so the prefix
                // comes first.
                if (tcReportselect != "NORMAL") lcDataHeading = lcCpi12 + lcCondensemode;
                else lcDataHeading = string.Empty;

                if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormAstandard) lcDataHeading += "SCRIP CODE / NAME           PREV SPAN         CURR SPAN       SPAN DIFFER        PREV MVM        CURR MVM          MVM DIFFER           TOTAL.PREV      TOTAL.CURR       TOTAL DIFF";
                else if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormDstandard) lcDataHeading += "CLIENT CODE  / NAME                   PREV SPAN       CURR SPAN      SPAN DIFF.        PREV MVM       CURR MVM        MVM DIFF.        TOTAL PREV      TOTAL CURR    TOT. DIFF";

                // 178 is the print width used for headings, rules and page breaks throughout this
                // class.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178, false, true, false, false);

                // Example: Form A on a fresh copy goes from 0 to 8, leaving 37 counted lines
                // before the 45-line break.
                if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormAstandard) lnPlineno = lnPlineno + 8;
                else lnPlineno = lnPlineno + 3;
            }

            /// <summary>
            /// Prints the report grouped by client. For each copy it resets the page state, prints
            /// the heading and groups the rows by client code, name, branch and term code. For each
            /// group it prints one block per exchange, made of a header, the detail rows and a
            /// subtotal.
            /// </summary>
            public void PrintBodyByClient(List<Model.ClientSpanMarginEntity> _listClientSpanMarginEntity, Model.ClientSpanMarginCriteria _ClientSpanMarginCriteria, string ClientCode)
            {
                // Page-break threshold: whenever lnPlineno reaches 45 or more, a new page and
                // heading are started.
                lnPgbreak = 45;
                int x = 0;
                // Inherited setup runs once before all copies; GetRundate receives the current
                // user.
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                // Each pass prints one full copy. The page number and line counter restart at 1
                // and 0, and x restarts so the per-group page skip works within each copy. With
                // tnTotcopies of 0 or less no copy is printed, but SW is still flushed and closed.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    x = 0;

                    PrintHead(_ClientSpanMarginCriteria);

                    // Distinct keys in order of first appearance, which is the order GroupBy keeps
                    // in LINQ to Objects. The query is deferred, so Count and the foreach below
                    // each evaluate it again over the list.
                    var ObjListENQClientEntity = _listClientSpanMarginEntity.
                        GroupBy(a => new { cd = a.ClientCode, nm = a.ClientName, br = a.BrCode, te = a.TermCode }).Select(group => group.Key);

                    // Total number of groups, used with x to tell whether a group is the last.
                    rscount = ObjListENQClientEntity.Count();

                    // The body runs once; the break after the foreach ends the loop.
                    while (true)
                    {
                        foreach (var t in ObjListENQClientEntity)
                        {
                            x += 1;
                            // Rows for the group are chosen by client code alone, using
                            // case-sensitive string Equals.
                            List<Model.ClientSpanMarginEntity> ObjListClientSpanMarginEntity = _listClientSpanMarginEntity.Where(client => client.ClientCode.Equals(Convert.ToString(t.cd))).ToList();

                            if (ObjListClientSpanMarginEntity.Count == 0) continue;

                            if (ObjListClientSpanMarginEntity.Count > 0)
                            {
                                llBottomconfirmation = false;

                                // If the counter is already at or past the break when a new group
                                // starts, a new page comes first. The counter then restarts at 17
                                // here, compared with 16 at the other breaks.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 17;
                                }

                                // Distinct exchange names in this client's rows, in first-seen
                                // order; each one gets its own header, detail lines and subtotal.
                                var ObjListENQClientExchange = ObjListClientSpanMarginEntity.
                                    GroupBy(ex => new { cx = ex.ExchangeName }).Select(group => group.Key);

                                TotalExchPerClient = ObjListClientSpanMarginEntity.
                                    GroupBy(ex => new { ex.ExchangeName }).Select(group => group.Key).Count();


                                foreach (var s in ObjListENQClientExchange)
                                {
                                    List<Model.ClientSpanMarginEntity> ObjENQClientExchangeEntity = ObjListClientSpanMarginEntity.
                                        Where(client => client.ExchangeName.Equals(s.cx)).ToList();

                                    var LcPrintLine = string.Empty;
                                    // Only Form A builds the bold client header; for any other
                                    // form LcPrintLine stays empty and an empty string is written.
                                    // PadRight(50) before Substring(0, 25) keeps Substring from
                                    // throwing when the name is shorter than 25 characters, and a
                                    // longer name is cut to 25.
                                    if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormAstandard)
                                    {
                                        LcPrintLine = Bold_On + $"CLIENT CODE : {ObjListClientSpanMarginEntity[0].ClientCode,-10}    CLIENT NAME : {ObjListClientSpanMarginEntity[0].ClientName.PadRight(50).Substring(0, 25),-25}     EXCH: {s.cx,-7}     BRANCH NAME : {ObjListClientSpanMarginEntity[0].BrCode,-10}   TRADER NAME :{ObjListClientSpanMarginEntity[0].TermCode,-15}" + Bold_Off;
                                    }

                                    WritetoFile(lnSameLine, LcPrintLine);

                                    // The header counts as one line.
                                    lnPlineno += 1;
                                    foreach (Model.ClientSpanMarginEntity SpanMarginEntity in ObjENQClientExchangeEntity)
                                    {
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            Pageskip();
                                            lnPageno += 1;
                                            PrintHead(_ClientSpanMarginCriteria);
                                            lnPlineno = 16;
                                        }

                                        llBottomconfirmation = false;

                                        // For selections other than "NORMAL", each detail line is
                                        // prefixed with lcCondensemode.
                                        string lcPrintLine2 = tcReportselect != "NORMAL" ? lcCondensemode : string.Empty;

                                        // Layout: scrip code in 10 columns, a space, scrip name in
                                        // 20, a space, then nine amounts, each right-aligned in 16
                                        // columns. The format prints at least two and at most four
                                        // decimals, with thousands separators and negatives in
                                        // parentheses: 1234.5 gives "1,234.50", -1234.5 gives
                                        // "(1,234.50)", 1234.5678 gives "1,234.5678", and 0 prints
                                        // as 16 blanks. Substring(0, 16) keeps only the leftmost
                                        // 16 characters of a longer value.
                                        string finaldetail = lcPrintLine2
                                            + SpanMarginEntity.ScripCode.Trim().PadRight(10).Substring(0, 10) + ' '
                                            + SpanMarginEntity.ScripName.Trim().PadRight(20).Substring(0, 20) + ' '
                                            + Convert.ToString(SpanMarginEntity.PrevSpan == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevSpan))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.SpanMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.SpanMargin))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.SpanDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.SpanDiff))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.PrevMVM == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevMVM))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.MVMMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.MVMMargin))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.MVMDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.MVMDiff))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.PrevTotal == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevTotal))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.TotalMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.TotalMargin))).Trim().PadLeft(16).Substring(0, 16)
                                            + Convert.ToString(SpanMarginEntity.TotalDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.TotalDiff))).Trim().PadLeft(16).Substring(0, 16);

                                        finaldetail += lcCondensemode;
                                        WritetoFile(lnSameLine, finaldetail);

                                        lnPlineno = lnPlineno + 1;

                                        // Also checked after the line, so the next row or the
                                        // subtotal starts on a fresh page.
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            Pageskip();
                                            lnPageno = lnPageno + 1;
                                            PrintHead(_ClientSpanMarginCriteria);
                                            lnPlineno = 16;
                                        }
                                    }
                                    // Subtotal covers only this exchange's rows for the current
                                    // client.
                                    PrintExchangeSummary(ObjENQClientExchangeEntity, false);
                                }
                                // Writes lcCondensemode as a separator after all the client's
                                // exchanges; lnPlineno is not advanced for it.
                                WritetoFile(lnSameLine, lcCondensemode);

                                if (lnPlineno >= lnPgbreak)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 16;
                                }
                            }

                            // When PageSkipPerClient is 1, every group except the last is followed
                            // by a new page and heading; the last group is closed by the Pageskip
                            // after the loop.
                            if (x < rscount)
                            {
                                if (_ClientSpanMarginCriteria.PageSkipPerClient == 1)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 16;
                                }
                            }
                        }
                        break;
                    }
                    // Ends the last page of this copy.
                    Pageskip();
                }
                // SW is flushed and closed once, after all copies.
                SW.Flush();
                SW.Close();
            }


            /// <summary>
            /// Same flow as PrintBodyByClient, but rows are grouped by scrip code and name, detail
            /// lines show client columns, and subtotals come from PrintScripSummary.
            /// </summary>
            public void PrintBodyByScrip(List<ClientSpanMarginEntity> _listClientSpanMarginEntity, ClientSpanMarginCriteria _ClientSpanMarginCriteria, string ClientCode)
            {
                int x = 0;
                lnPgbreak = 45;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    x = 0;
                    PrintHead(_ClientSpanMarginCriteria);

                    // Distinct scrip code and name pairs in first-seen order; like the client
                    // grouping, this query is re-evaluated by Count and by the foreach.
                    var ObjListENQClientEntity = _listClientSpanMarginEntity.
                    GroupBy(a => new { cd = a.ScripCode, nm = a.ScripName }).Select(group => group.Key);

                    rscount = ObjListENQClientEntity.Count();

                    while (true)
                    {
                        foreach (var t in ObjListENQClientEntity)
                        {
                            x += 1;
                            // Rows for the group are chosen by scrip code alone, using
                            // case-sensitive string Equals.
                            var ObjListClientSpanMarginEntity = _listClientSpanMarginEntity.Where(client => client.ScripCode.Equals(Convert.ToString(t.cd))).ToList();

                            if (ObjListClientSpanMarginEntity.Count == 0) continue;

                            if (ObjListClientSpanMarginEntity.Count > 0)
                            {
                                llBottomconfirmation = false;

                                if (lnPlineno >= lnPgbreak)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 17;
                                }

                                var ObjListENQClientExchange = ObjListClientSpanMarginEntity.
                                            GroupBy(ex => new { cx = ex.ExchangeName }).Select(group => group.Key);

                                // Recomputed per scrip: the number of distinct exchanges among
                                // this scrip's rows.
                                TotalExchPerClient = ObjListClientSpanMarginEntity.
                                     GroupBy(ex => new { ex.ExchangeName }).
                                     Select(group => group.Key).Count();

                                foreach (var s in ObjListENQClientExchange)
                                {
                                    var ObjENQClientExchangeEntity = ObjListClientSpanMarginEntity.
                                     Where(client => client.ExchangeName.Equals(s.cx)).ToList();

                                    var LcPrintLine = string.Empty;
                                    // Only Form D builds the bold scrip header; the name is padded
                                    // to 50 and then cut to 20 characters.
                                    if (_ClientSpanMarginCriteria.FormType == FormTypeName.FormDstandard)
                                    {
                                        LcPrintLine = Bold_On + ($"SCRIP CODE :  {ObjListClientSpanMarginEntity[0].ScripCode,-10}  SCRIP NAME : {ObjListClientSpanMarginEntity[0].ScripName.PadRight(50).Substring(0, 20),-20}   EXCH:{s.cx,-6}" + Bold_Off);
                                    }

                                    WritetoFile(lnSameLine, LcPrintLine);
                                    // Here the header counts as two lines, compared with one in
                                    // PrintBodyByClient.
                                    lnPlineno = lnPlineno + 2;

                                    foreach (Model.ClientSpanMarginEntity SpanMarginEntity in ObjENQClientExchangeEntity)
                                    {
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            Pageskip();
                                            lnPageno += 1;
                                            PrintHead(_ClientSpanMarginCriteria);
                                            lnPlineno = 16;
                                        }

                                        llBottomconfirmation = false;

                                        string lcPrintLine2 = tcReportselect != "NORMAL" ? lcCondensemode : string.Empty;

                                        // Layout: client code in 10 columns, a space, client name
                                        // in 25 with no separator after it, then amounts in widths
                                        // 15, 16, 16, 15, 16, 16, 15, 16, 16. Amounts follow the
                                        // same rules as the client report: zero prints blank,
                                        // negatives are in parentheses, and values longer than
                                        // their width keep their left part.
                                        var finalDetail = lcPrintLine2
                                       + SpanMarginEntity.ClientCode.Trim().PadRight(10).Substring(0, 10) + ' '
                                       + SpanMarginEntity.ClientName.Trim().PadRight(25).Substring(0, 25)
                                       + Convert.ToString(SpanMarginEntity.PrevSpan == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevSpan))).Trim().PadLeft(15).Substring(0, 15)
                                       + Convert.ToString(SpanMarginEntity.SpanMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.SpanMargin))).Trim().PadLeft(16).Substring(0, 16)
                                       + Convert.ToString(SpanMarginEntity.SpanDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.SpanDiff))).Trim().PadLeft(16).Substring(0, 16)
                                       + Convert.ToString(SpanMarginEntity.PrevMVM == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevMVM))).Trim().PadLeft(15).Substring(0, 15)
                                       + Convert.ToString(SpanMarginEntity.MVMMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.MVMMargin))).Trim().PadLeft(16).Substring(0, 16)
                                       + Convert.ToString(SpanMarginEntity.MVMDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.MVMDiff))).Trim().PadLeft(16).Substring(0, 16)
                                       + Convert.ToString(SpanMarginEntity.PrevTotal == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.PrevTotal))).Trim().PadLeft(15).Substring(0, 15)
                                       + Convert.ToString(SpanMarginEntity.TotalMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.TotalMargin))).Trim().PadLeft(16).Substring(0, 16)
                                       + Convert.ToString(SpanMarginEntity.TotalDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", SpanMarginEntity.TotalDiff))).Trim().PadLeft(16).Substring(0, 16);

                                        finalDetail += lcCondensemode;
                                        WritetoFile(lnSameLine, finalDetail);
                                        lnPlineno += 1;

                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            Pageskip();
                                            lnPageno = lnPageno + 1;
                                            PrintHead(_ClientSpanMarginCriteria);
                                            lnPlineno = 16;
                                        }
                                    }

                                    // Subtotal covers only this exchange's rows for the current
                                    // scrip.
                                    PrintScripSummary(ObjENQClientExchangeEntity, false);
                                }
                                WritetoFile(lnSameLine, lcCondensemode);

                                if (lnPlineno >= lnPgbreak)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 16;
                                }
                            }

                            // Same last-group rule as the client report: no forced page after the
                            // final scrip.
                            if (x < rscount)
                            {
                                if (_ClientSpanMarginCriteria.PageSkipPerClient == 1)
                                {
                                    Pageskip();
                                    lnPageno = lnPageno + 1;
                                    PrintHead(_ClientSpanMarginCriteria);
                                    lnPlineno = 16;
                                }
                            }
                        }
                        break;
                    }
                    Pageskip();
                }
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Sums each of the nine amount columns over one exchange's rows and rounds each total
            /// to 2 decimals. It then writes a 178-dash rule, a "SUB TOTAL : " line in the column
            /// widths of PrintBodyByClient, and a second rule.
            /// </summary>
            void PrintExchangeSummary(List<ClientSpanMarginEntity> _ObjListENQClientExchangeEntity, bool fullsummary = false)
            {
                // Over an empty list every sum is 0, and each total then prints as blanks.
                double totalPrevSpan = _ObjListENQClientExchangeEntity.Sum(c => c.PrevSpan);
                double totalSpanMargin = _ObjListENQClientExchangeEntity.Select(c => c.SpanMargin).Sum();
                double totalSpanDiff = _ObjListENQClientExchangeEntity.Select(c => c.SpanDiff).Sum();
                double totalPrevMVM = _ObjListENQClientExchangeEntity.Select(c => c.PrevMVM).Sum();
                double totalMVMMargin = _ObjListENQClientExchangeEntity.Select(c => c.MVMMargin).Sum();
                double totalMVMDiff = _ObjListENQClientExchangeEntity.Select(c => c.MVMDiff).Sum();
                double totalPrevTotal = _ObjListENQClientExchangeEntity.Select(c => c.PrevTotal).Sum();
                double totalTotalMargin = _ObjListENQClientExchangeEntity.Select(c => c.TotalMargin).Sum();
                double totalTotalDiff = _ObjListENQClientExchangeEntity.Select(c => c.TotalDiff).Sum();

                // Math.Round with two digits uses MidpointRounding.ToEven by default. After
                // rounding, the format's optional third and fourth decimals never appear in
                // subtotals, and a total such as 0.004 becomes 0 and prints blank.
                double roundtotalPrevSpan = Math.Round(totalPrevSpan, 2);
                double roundtotalSpanMargin = Math.Round(totalSpanMargin, 2);
                double roundtotalSpanDiff = Math.Round(totalSpanDiff, 2);
                double roundtotalPrevMVM = Math.Round(totalPrevMVM, 2);
                double roundtotalMVMMargin = Math.Round(totalMVMMargin, 2);
                double roundtotalMVMDiff = Math.Round(totalMVMDiff, 2);
                double roundtotalPrevTotal = Math.Round(totalPrevTotal, 2);
                double roundtotalTotalMargin = Math.Round(totalTotalMargin, 2);
                double roundtotalTotalDiff = Math.Round(totalTotalDiff, 2);


                string PrintLine = string.Empty;

                WritetoFile(1, new string('-', 178));
                lnPlineno = lnPlineno + 1;
                // The label is padded to 16 columns and preceded by lcDoubstrikestart;
                // lcDoubstrikeend closes it at the end of the line, before lcCondensemode.
                PrintLine = PrintLine + lcDoubstrikestart + $"{"SUB TOTAL : ",-16}";

                // The first total is right-aligned in 28 columns, so it ends 44 printable columns
                // into the line, counting the 16-column label but not the control strings. The
                // other eight totals take 16 columns each, like the client detail lines.
                PrintLine = PrintLine + (Convert.ToString((roundtotalPrevSpan == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevSpan)))).Trim().PadLeft(28).Substring(0, 28))
                                                        + (Convert.ToString((roundtotalSpanMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalSpanMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalSpanDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalSpanDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalPrevMVM == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevMVM)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalMVMMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalMVMMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalMVMDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalMVMDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalPrevTotal == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevTotal)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalTotalMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalTotalMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalTotalDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalTotalDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + lcDoubstrikeend + lcCondensemode;
                WritetoFile(lnSameLine, PrintLine);

                lnPlineno = lnPlineno + 1;

                WritetoFile(lnSameLine, new string('-', 178));
            }

            /// <summary>
            /// Same computation as PrintExchangeSummary, but the column widths follow the scrip
            /// detail lines of PrintBodyByScrip.
            /// </summary>
            void PrintScripSummary(List<ClientSpanMarginEntity> _ObjListENQClientExchangeEntity, bool fullsummary = false)
            {
                double totalPrevSpan = _ObjListENQClientExchangeEntity.Sum(c => c.PrevSpan);
                double totalSpanMargin = _ObjListENQClientExchangeEntity.Select(c => c.SpanMargin).Sum();
                double totalSpanDiff = _ObjListENQClientExchangeEntity.Select(c => c.SpanDiff).Sum();
                double totalPrevMVM = _ObjListENQClientExchangeEntity.Select(c => c.PrevMVM).Sum();
                double totalMVMMargin = _ObjListENQClientExchangeEntity.Select(c => c.MVMMargin).Sum();
                double totalMVMDiff = _ObjListENQClientExchangeEntity.Select(c => c.MVMDiff).Sum();
                double totalPrevTotal = _ObjListENQClientExchangeEntity.Select(c => c.PrevTotal).Sum();
                double totalTotalMargin = _ObjListENQClientExchangeEntity.Select(c => c.TotalMargin).Sum();
                double totalTotalDiff = _ObjListENQClientExchangeEntity.Select(c => c.TotalDiff).Sum();

                double roundtotalPrevSpan = Math.Round(totalPrevSpan, 2);
                double roundtotalSpanMargin = Math.Round(totalSpanMargin, 2);
                double roundtotalSpanDiff = Math.Round(totalSpanDiff, 2);
                double roundtotalPrevMVM = Math.Round(totalPrevMVM, 2);
                double roundtotalMVMMargin = Math.Round(totalMVMMargin, 2);
                double roundtotalMVMDiff = Math.Round(totalMVMDiff, 2);
                double roundtotalPrevTotal = Math.Round(totalPrevTotal, 2);
                double roundtotalTotalMargin = Math.Round(totalTotalMargin, 2);
                double roundtotalTotalDiff = Math.Round(totalTotalDiff, 2);


                string PrintLine = string.Empty;

                WritetoFile(1, new string('-', 178));
                lnPlineno = lnPlineno + 1;

                PrintLine = PrintLine + lcDoubstrikestart + $"{"SUB TOTAL : ",-16}";

                // The first total takes 31 columns, so it ends 47 printable columns in after the
                // 16-column label. The rest use 16, 16, 15, 16, 16, 15, 16, 16, matching the scrip
                // detail widths.
                PrintLine = PrintLine + (Convert.ToString((roundtotalPrevSpan == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevSpan)))).Trim().PadLeft(31).Substring(0, 31))
                                                        + (Convert.ToString((roundtotalSpanMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalSpanMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalSpanDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalSpanDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalPrevMVM == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevMVM)))).Trim().PadLeft(15).Substring(0, 15))
                                                        + (Convert.ToString((roundtotalMVMMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalMVMMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalMVMDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalMVMDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalPrevTotal == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalPrevTotal)))).Trim().PadLeft(15).Substring(0, 15))
                                                        + (Convert.ToString((roundtotalTotalMargin == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalTotalMargin)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + (Convert.ToString((roundtotalTotalDiff == 0 ? string.Empty : Convert.ToString(String.Format("{0:##,##0.00##;(##,##0.00##)}", roundtotalTotalDiff)))).Trim().PadLeft(16).Substring(0, 16))
                                                        + lcDoubstrikeend + lcCondensemode;
                WritetoFile(lnSameLine, PrintLine);

                lnPlineno = lnPlineno + 1;

                WritetoFile(lnSameLine, new string('-', 178));
            }
        }
    }
}
