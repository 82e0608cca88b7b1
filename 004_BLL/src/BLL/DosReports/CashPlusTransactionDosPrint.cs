/*
 * Prints a fixed-width, 174-column text report of cash transactions to the writer SW, in one of
 * two layouts: grouped by client (PrintBodyByClient) or grouped by scrip (PrintBodyByScrip). Each
 * print method groups the rows, writes one line per transaction, and calls the summary helpers
 * after each scrip group, each exchange/book-type group and each client. Headings come from
 * GetHeadingDetails, which must run before PageBreakCustom because it sets lcOptionType. Both
 * print loops share the page counters lnPlineno, lnPageno and lnPgbreak and the TotalExchPerClient
 * property, and each checks the line count before a write that could overflow a page.
 */
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;

namespace BLL.DosReports
{
    /// <summary>
    /// Holds the Ledger printer as a nested class; the outer class has only an empty constructor
    /// and adds nothing to BllDisposable.
    /// </summary>
    public class CashPlusTransactionDosPrint : BllDisposable
    {
        public CashPlusTransactionDosPrint()
        {
        }

        /// <summary>
        /// Builds every line of the report as a string of fixed-width columns and passes it to
        /// WritetoFile, tracking page position in lnPlineno against the limit lnPgbreak.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// The session user; its FinancialYear appears in every heading and it is passed to
            /// GetRundate.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Model.modUser _CurrUserObj;
            /// <summary>
            /// These copies of the filter criteria are refreshed by each GetHeadingDetails call and
            /// are only read while building the heading text.
            /// </summary>
            string gcSelectedExchange = string.Empty;
            string gcSelectedBookType = string.Empty;
            string gcSelectedSettlement = string.Empty;
            string glBrokCode = string.Empty;
            string gcFibsAcct = string.Empty;
            /// <summary>
            /// Read by PageBreakCustom, so it holds the option type of the last GetHeadingDetails
            /// call; it stays empty until the first heading is built.
            /// </summary>
            string lcOptionType = "";

            /// <summary>
            /// Hidden from debugger variable windows; the public properties below expose these
            /// values.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _TotalExchPerClient;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _TotalScripPerClient;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _TransactionType;

            /// <summary>
            /// The user is dereferenced for FinancialYear in every heading, so a null user fails on
            /// the first GetHeadingDetails call.
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }
            private Model.modUser CurrUserObj
            {
                get { return _CurrUserObj; }
                set { _CurrUserObj = value; }
            }
            /// <summary>
            /// Set by both print loops to the number of distinct (exchange code, book type,
            /// NVALLAN) groups of the current client or scrip; SummaryTotalPerExchSeg reads it to
            /// pick its layout, so it must be assigned before those summaries are printed.
            /// </summary>
            public int TotalExchPerClient
            {
                get { return _TotalExchPerClient; }
                set { _TotalExchPerClient = value; }
            }
            /// <summary>
            /// Set per exchange group to the number of distinct scrip keys (client view) or client
            /// keys (scrip view) in that group; nothing in this class reads it back.
            /// </summary>
            public int TotalScripPerClient
            {
                get { return _TotalScripPerClient; }
                set { _TotalScripPerClient = value; }
            }
            /// <summary>
            /// Read only when the option type matches the 752155 string, where a non-blank value is
            /// appended to the heading's selection line; set it before calling a print method.
            /// </summary>
            public string TransactionType
            {
                get { return _TransactionType; }
                set { _TransactionType = value; }
            }

            /// <summary>
            /// Rebuilds the report number, title, selection line and column headings from the
            /// filter criteria, then hands them to GetHeading. It is called at the start of each
            /// copy and again at every page break, so headings always reflect the same criteria.
            /// </summary>
            private void GetHeadingDetails(Model.CashSegmentClientEntitySC _objNotionalPrfLossFilterCriteria)
            {
                // Looked up again on every call; this makes the method safe to call repeatedly at
                // each page break.
                lcReportnumber = StringTable.SelectProgdesc(1468670);
                glBrokCode = _objNotionalPrfLossFilterCriteria.OOWNCODE;
                gcFibsAcct = _objNotionalPrfLossFilterCriteria.FIBSACCT;

                gcSelectedExchange = _objNotionalPrfLossFilterCriteria.SelectedExchange;
                gcSelectedBookType = _objNotionalPrfLossFilterCriteria.SelectedBookType;
                gcSelectedSettlement = _objNotionalPrfLossFilterCriteria.SelectedSettlement;
                lcOptionType = _objNotionalPrfLossFilterCriteria.OptionType;
                // Four option types each get their own title; any other option type leaves
                // lcReportHeading with the value it already had.
                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752155))
                    lcReportHeading = StringTable.SelectProgdesc(1468695);
                else if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752176))
                    lcReportHeading = StringTable.SelectProgdesc(1468772);
                else if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276))
                    lcReportHeading = StringTable.SelectProgdesc(1468847);
                else if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197))
                    lcReportHeading = StringTable.SelectProgdesc(1468922);

                // Only this option type combined with a broker code containing the 12527 string
                // uses the shorter selection line, which leaves out the separators and the
                // TransactionType text built in the else branch.
                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276) & glBrokCode.Contains(StringTable.SelectProgdesc(12527)))
                {
                    // Exchange and book-type lists longer than 10 characters are cut to their
                    // first 10 and followed by the 280074 marker; a 14-character exchange list
                    // prints as 10 characters plus the marker, while a 6-character one prints
                    // whole.
                    lcDateFrom = StringTable.SelectProgdesc(1469009) + (gcSelectedExchange.Length > 10 ? gcSelectedExchange.Substring(0, 10) + StringTable.SelectProgdesc(280074) : gcSelectedExchange) + StringTable.SelectProgdesc(1469028) + (gcSelectedBookType.Length > 10 ? gcSelectedBookType.Substring(0, 10) + StringTable.SelectProgdesc(280074) : gcSelectedBookType) + StringTable.SelectProgdesc(1469061) + gcSelectedSettlement + StringTable.SelectProgdesc(1469098) + string.Format(StringTable.SelectProgdesc(1469111), tdStartdate.ToString(StringTable.SelectProgdesc(8791)), tdEnddate.ToString(StringTable.SelectProgdesc(8791)), CurrUserObj.FinancialYear);
                }
                else
                {
                    string glDesNmark = string.Empty;
                    // glDesNmark stays empty unless the option type matches the 752155 string and
                    // TransactionType has visible text, so the line builds the same way with or
                    // without it.
                    if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752155) && !string.IsNullOrWhiteSpace(TransactionType))
                        glDesNmark = StringTable.SelectProgdesc(1469196) + TransactionType;

                    lcDateFrom = StringTable.SelectProgdesc(1469009) + (gcSelectedExchange.Length > 10 ? gcSelectedExchange.Substring(0, 10) + StringTable.SelectProgdesc(280074) : gcSelectedExchange) + StringTable.SelectProgdesc(1469028) + (gcSelectedBookType.Length > 10 ? gcSelectedBookType.Substring(0, 10) + StringTable.SelectProgdesc(280074) : gcSelectedBookType) + StringTable.SelectProgdesc(1469061) + gcSelectedSettlement + StringTable.SelectProgdesc(290940) + glDesNmark + StringTable.SelectProgdesc(109889) + string.Format(StringTable.SelectProgdesc(1469111), tdStartdate.ToString(StringTable.SelectProgdesc(8791)), tdEnddate.ToString(StringTable.SelectProgdesc(8791)), CurrUserObj.FinancialYear);
                }
                // When tcReportselect differs from the 287642 string, the printer codes lcCpi12
                // and lcCondensemode are added; for the matching selection the heading is kept
                // plain and a null title becomes empty.
                if (tcReportselect != StringTable.SelectProgdesc(287642))
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading ?? "";

                if (tcReportselect != StringTable.SelectProgdesc(287642))
                    lcDataHeading = lcCpi12 + lcCondensemode;
                else
                    lcDataHeading = "";

                // One column-header line is used for the 752276 option type and a different one
                // for every other option type.
                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276))
                    lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1469233);
                else
                    lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1469569);

                if (tcReportselect != StringTable.SelectProgdesc(287642))
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                else
                    lcDataHeading = lcDataHeading ?? "";

                // A second header line is added per option type; the 752197 variant carries the
                // extra column printed by the NSUBBROK field in each row. An option type matching
                // none of the four adds no second line.
                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752155)
                    || _objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197)
                    || _objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276))
                {
                    if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197))
                        lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1469917);
                    else if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276))
                        lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1470293);
                    else
                        lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1470633);

                }
                else if(_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752176))
                    lcDataHeading = lcDataHeading + StringTable.SelectProgdesc(1470993);

                // The width 174 matches the dash rules written elsewhere in this class.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 174, false, true, false, false);
                // Page-break sites assign lnPlineno 16 or 17 right after calling this method,
                // replacing what it leaves, so this +8 stands only after the first heading of each
                // copy.
                lnPlineno = lnPlineno + 8;
            }

            /// <summary>
            /// Ends the current page with a dash rule through GetPageBreakCustom; depends on
            /// lcOptionType, so GetHeadingDetails must have run first.
            /// </summary>
            private void PageBreakCustom()
            {
                if (lcOptionType == StringTable.SelectProgdesc(752155))
                {
                    // Clearing lcPrintLine forces the rule-plus-8880 branch of GetPageBreakCustom;
                    // other option types pass whatever lcPrintLine holds, which prints that line
                    // after the rule when it is not empty.
                    lcPrintLine = "";
                    GetPageBreakCustom(lcPrintLine, 174, true);
                }
                else
                    GetPageBreakCustom(lcPrintLine, 174, true);
            }

            /// <summary>
            /// Writes the client-grouped report: clients, then (exchange, book type, NVALLAN)
            /// groups, then (scrip name, strike, option type) groups, then individual rows, each
            /// level followed by its own summary. The full report is repeated tnTotcopies times,
            /// and SW is closed at the end.
            /// </summary>
            public void PrintBodyByClient(List<Model.CashTransactionSegSC> _listTransactionEntity, Model.CashSegmentClientEntitySC _objNotionalPrfLossFilterCriteria, string ClientCode)
            {
                // The 752155 option type allows 55 lines per page before a break; every other
                // option type allows 45.
                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752155))
                    lnPgbreak = 55;
                else
                    lnPgbreak = 45;

                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                // Each pass prints a complete copy; with tnTotcopies of 0 or less no body is
                // written, but the trailing line and close below still run.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {

                    // The page counters are reset so that every copy starts at page 1 with a fresh
                    // heading.
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    GetHeadingDetails(_objNotionalPrfLossFilterCriteria);

                    // report body summary of client
                    var EachClientTotalList = _listTransactionEntity.GroupBy(p => new { p.CCLIENTCODE }).Select(g => g.Key).ToList();
                    // GroupBy keeps the order in which each client code first appears, so clients
                    // print in input order, not sorted.
                    foreach (var item in EachClientTotalList)
                    {
                        // The rows are picked again by client code, so SameClientList holds every
                        // row of this client across all exchanges.
                        var SameClientList = _listTransactionEntity.Where(x => x.CCLIENTCODE.Equals(Convert.ToString(item.CCLIENTCODE))).ToList();
                        if (SameClientList.Count == 0)
                            continue;

                        if (SameClientList.Count > 0)
                        {
                            llBottomconfirmation = false;
                            // Before a client block, a full page is broken and the counter set to
                            // 17 after the new heading, one more than the row-level breaks use.
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreakCustom();
                                lnPageno = lnPageno + 1;
                                GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 17;
                            }

                            // Each (exchange, book type, NVALLAN) combination becomes its own
                            // block with its own header and summary; the count assigned next
                            // drives the summary layout.
                            var EachClientTotalExchList = SameClientList.GroupBy(p => new { p.CEXCHCODE, p.CBOOKTYPE, p.NVALLAN }).Select(g => g.Key).ToList();
                            TotalExchPerClient = SameClientList.GroupBy(p => new { p.CEXCHCODE, p.CBOOKTYPE, p.NVALLAN }).Select(g => g.Key).Count();
                            foreach (var iExch in EachClientTotalExchList)
                            {
                                var SameClientExchList = SameClientList.Where(x => x.CEXCHCODE.Equals(iExch.CEXCHCODE) && x.CBOOKTYPE.Equals(iExch.CBOOKTYPE) && x.NVALLAN.Equals(iExch.NVALLAN)).ToList();
                                string lcExchline = "";
                                // The 752197 option type adds sub-broker name and code to the
                                // header and wraps it in lcHeaderstart; 752155 and 752276 use the
                                // shorter format; any other option type leaves lcExchline empty,
                                // so only lcDoubstrikestart is written.
                                if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752155)
                                    || _objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197)
                                    || _objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752276))
                                {
                                    if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197))
                                    {
                                        lcExchline = string.Format(lcHeaderstart + StringTable.SelectProgdesc(1471353),
                                                    SameClientList[0].CSUBBROKERNAME, SameClientList[0].CSUBCODE,
                                                    SameClientList[0].CCLIENTCODE, SameClientList[0].CCLIENTNAME,
                                                    iExch.CEXCHCODE, iExch.CBOOKTYPE, iExch.NVALLAN, lcDoubstrikeend);
                                    }
                                    else
                                    {
                                        lcExchline = string.Format(StringTable.SelectProgdesc(1471631),
                                                    SameClientList[0].CCLIENTCODE, SameClientList[0].CCLIENTNAME,
                                                    iExch.CEXCHCODE, iExch.CBOOKTYPE, iExch.NVALLAN, lcDoubstrikeend);
                                    }
                                }


                                // The header is counted as two lines of page space.
                                WritetoFile(lnSameLine, lcDoubstrikestart + lcExchline);
                                lnPlineno = lnPlineno + 2;

                                //PRINT EACH strikerate of each script
                                var EachScriptTotalList = SameClientExchList.GroupBy(p => new { p.CSCRIPNAME, p.NSTRIKEPRICE, p.OPTIONTYPE }).Select(g => g.Key).ToList();
                                TotalScripPerClient = SameClientExchList.GroupBy(p => new { p.CSCRIPNAME, p.NSTRIKEPRICE, p.OPTIONTYPE }).Select(g => g.Key).Count();
                                // Rows with the same scrip name, strike and option type print
                                // together so their position summary follows directly after them.
                                foreach (var item1 in EachScriptTotalList)
                                {
                                    var SameScriptList = SameClientExchList.Where(x => x.CSCRIPNAME.Equals(item1.CSCRIPNAME)
                                                        && x.NSTRIKEPRICE.Equals(item1.NSTRIKEPRICE)
                                                         && x.OPTIONTYPE.Equals(item1.OPTIONTYPE)).ToList();
                                    // Each transaction row is checked against the page limit
                                    // before it is written, so a page never takes a row past
                                    // lnPgbreak.
                                    foreach (var item2 in SameScriptList)
                                    {
                                        llBottomconfirmation = false;
                                        // After a mid-group break the counter is set to 16 to
                                        // account for the heading just written.
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            PageBreakCustom();
                                            lnPageno = lnPageno + 1;
                                            GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                            lnPlineno = 16;
                                        }
                                        // Rows repeat the condense code only when printer codes
                                        // are in use, matching the test in GetHeadingDetails.
                                        string lcCondense = tcReportselect != StringTable.SelectProgdesc(287642) ? lcCondensemode : "";
                                        // Expiry is shown only for the book type equal to the
                                        // 636316 string; other book types get 5 blanks so the
                                        // following columns stay aligned. The shown expiry is the
                                        // text form with the 110395 string removed, cut to 5
                                        // characters.
                                        string lcExpiryDate = (item2.CBOOKTYPE != StringTable.SelectProgdesc(636316)) ? "".PadRight(5).Substring(0, 5) : item2.EXPIRYDATE.ToString().Replace(StringTable.SelectProgdesc(110395), "").Trim().PadRight(5).Substring(0, 5);
                                        // An order or trade number longer than 13 characters is
                                        // replaced by its last 12; for example a 16-character
                                        // value keeps characters 5 to 16. The list entries
                                        // themselves are changed, so later copies see the
                                        // shortened value and leave it as is.
                                        item2.CCTCLORDERNUMBER = (item2.CCTCLORDERNUMBER.Length > 13) ? item2.CCTCLORDERNUMBER.Substring(item2.CCTCLORDERNUMBER.Length - 12, 12) : item2.CCTCLORDERNUMBER;
                                        item2.CTRADENUMBER = (item2.CTRADENUMBER.Length > 13) ? item2.CTRADENUMBER.Substring(item2.CTRADENUMBER.Length - 12, 12) : item2.CTRADENUMBER;

                                        // Every field is trimmed, padded and cut to a fixed width,
                                        // so for example a scrip code "ABC" becomes 10 characters
                                        // and a 14-character code keeps its first 10. Numeric
                                        // columns are right-aligned with PadLeft, zero values
                                        // print as blanks of the same width, and a formatted
                                        // number wider than its column keeps only its leftmost
                                        // characters.
                                        string lcScript = lcCondense + item2.CSCRIPCODE.Trim().PadRight(11).Substring(0, 10) + StringTable.SelectProgdesc(8730)
                                                    + item2.CSCRIPNAME.Trim().PadRight(18).Substring(0, 17) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CSAUDATYPE).Trim().PadRight(2).Substring(0, 2)
                                                    + Convert.ToString(item2.CCTCLORDERNUMBER).Trim().PadRight(13).Substring(0, 13) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CTRADENUMBER).Trim().PadRight(12).Substring(0, 12) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CTRADETIME).Trim().PadRight(9).Substring(0, 9)
                                                    + Convert.ToString((item2.NMARKETRATE == 0) ? "" : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.NMARKETRATE))).Trim().PadLeft(10).Substring(0, 10)
                                                    + Convert.ToString((item2.NSTRIKEPRICE == 0) ? "" : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.NSTRIKEPRICE))).Trim().PadLeft(9).Substring(0, 9)
                                                    + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.OPTIONTYPE).Trim().PadRight(3).Substring(0, 3)
                                                    + lcExpiryDate + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString((item2.BQUANTITY == 0) ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306524), item2.BQUANTITY))).Trim().PadLeft(9).Substring(0, 9)
                                                    + Convert.ToString((item2.BNETRATE == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(1471821), item2.BNETRATE))).Trim().PadLeft(12).Substring(0, 12)
                                                    + Convert.ToString((item2.BAMOUNT == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.BAMOUNT))).Trim().PadLeft(12).Substring(0, 12)
                                                    + Convert.ToString((item2.SQUANTITY == 0) ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306524), item2.SQUANTITY))).Trim().PadLeft(11).Substring(0, 11)
                                                    + StringTable.SelectProgdesc(278946)
                                                    + Convert.ToString((item2.SNETRATE == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(1471821), item2.SNETRATE))).Trim().PadLeft(12).Substring(0, 12)
                                                    + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString((item2.SAMOUNT == 0) ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.SAMOUNT))).Trim().PadLeft(11).Substring(0, 11)
                                                    + Convert.ToString((item2.TOTALBROK == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.TOTALBROK))).Trim().PadLeft(12).Substring(0, 12)
                                                    ;
                                        // Only the 752197 option type adds the NSUBBROK column,
                                        // matching the extra header line chosen in
                                        // GetHeadingDetails.
                                        if (_objNotionalPrfLossFilterCriteria.OptionType == StringTable.SelectProgdesc(752197))
                                        {
                                            lcScript += Convert.ToString((item2.NSUBBROK == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.NSUBBROK))).Trim().PadLeft(12).Substring(0, 12);
                                        }

                                        // The 109889 string ends each row; it is also used alone
                                        // as a separator before position summaries.
                                        lcScript += StringTable.SelectProgdesc(109889);
                                        WritetoFile(lnSameLine, lcScript);
                                        lnPlineno = lnPlineno + 1;
                                    }
                                    // A position summary is printed only when a scrip group has
                                    // two or more rows, which also guarantees
                                    // SummaryTotalPerScripPossition a non-empty list.
                                    if (SameScriptList.Count > 1)
                                    {
                                        WritetoFile(lnSameLine, StringTable.SelectProgdesc(109889));
                                        SummaryTotalPerScripPossition(SameScriptList);
                                    }
                                }
                                // The page is checked before the group summary so that its
                                // separator and totals lines are not split from a fresh page
                                // heading.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PageBreakCustom();
                                    lnPageno = lnPageno + 1;
                                    GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                                // Passing false prints this group's own totals; the layout still
                                // depends on TotalExchPerClient set above.
                                SummaryTotalPerExchSeg(SameClientExchList, false);
                            }

                        }
                        // A further check before the client totals keeps them off a full page.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreakCustom();
                            lnPageno = lnPageno + 1;
                            GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                            lnPlineno = 16;
                        }

                        // PRINTING OF MULTI  EXCHAGE & SEGMENT

                        if (TotalExchPerClient > 1)
                            SummaryTotalPerExchSeg(SameClientList, true);

                        // When the client spans more than one exchange group, a client-wide
                        // exchange summary with multiExchange true comes just before this client
                        // total.
                        SummaryTotalPerClient(SameClientList);
                        // With PageSkipPerClient set to 1, each client ends with a page break,
                        // and the next client's page starts with a heading.
                        if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                        {
                            PageBreakCustom();
                            // Anonymous-type keys compare by value and are unique after GroupBy,
                            // so only the final client skips the new heading, which keeps an empty
                            // heading page off the end of the report.
                            if (!item.Equals(EachClientTotalList.Last()))
                            {
                                lnPageno = lnPageno + 1;
                                GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 16;
                            }
                        }
                    }

                    // A closing 174-dash rule plus the 8880 string ends each copy.
                    WritetoFile(1, new string('-', 174) + StringTable.SelectProgdesc(8880));
                }

                // tnPageskip is reset to 0 at the start of each copy, so this trailing line of 170
                // spaces is written unless that value has changed by the time the last copy
                // finishes.
                if (tnPageskip == 0)
                    WritetoFile(1, new string(' ', 170) + StringTable.SelectProgdesc(8880));
                // SW is flushed and closed once every copy is written; this method writes nothing
                // after this point.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Same structure as PrintBodyByClient, but the outer level is the scrip and the inner
            /// groups are keyed by client name, strike and option type. It uses a fixed page limit,
            /// skips the final dash rule and space line, and does not call GetRundate.
            /// </summary>
            public void PrintBodyByScrip(List<Model.CashTransactionSegSC> _listTransactionEntity, Model.CashSegmentClientEntitySC _objNotionalPrfLossFilterCriteria, string ScripCode)
            {
                // The page limit is 45 for every option type here, unlike the client view.
                lnPgbreak = 45;
                GetOptionSelect(false, "");
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {

                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    GetHeadingDetails(_objNotionalPrfLossFilterCriteria);

                    // Groups are keyed by scrip code and name; the variable names still say
                    // client, but each entry is one scrip.
                    var EachClientTotalList = _listTransactionEntity.GroupBy(p => new { p.CSCRIPCODE, p.CSCRIPNAME }).Select(g => g.Key).ToList();
                    foreach (var item in EachClientTotalList)
                    {
                        // Rows are chosen by scrip code alone, so every row with this code joins
                        // the block regardless of its scrip name.
                        var SameClientList = _listTransactionEntity.Where(x => x.CSCRIPCODE.Equals(Convert.ToString(item.CSCRIPCODE))).ToList();
                        if (SameClientList.Count == 0)
                            continue;

                        if (SameClientList.Count > 0)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreakCustom();
                                lnPageno = lnPageno + 1;
                                GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 17;
                            }

                            // The block is split by (exchange, book type, NVALLAN) as in the
                            // client view, and the count assigned next drives the summary layout.
                            var EachClientTotalExchList = SameClientList.GroupBy(p => new { p.CEXCHCODE, p.CBOOKTYPE, p.NVALLAN }).Select(g => g.Key).ToList();
                            TotalExchPerClient = SameClientList.GroupBy(p => new { p.CEXCHCODE, p.CBOOKTYPE, p.NVALLAN }).Select(g => g.Key).Count();
                            foreach (var iExch in EachClientTotalExchList)
                            {
                                var SameClientExchList = SameClientList.Where(x => x.CEXCHCODE.Equals(iExch.CEXCHCODE) && x.CBOOKTYPE.Equals(iExch.CBOOKTYPE) && x.NVALLAN.Equals(iExch.NVALLAN)).ToList();
                                string lcExchline = "";
                                // The exchange header is always the scrip format and, unlike the
                                // client view, is not preceded by lcDoubstrikestart.
                                lcExchline = string.Format(StringTable.SelectProgdesc(1471842), SameClientList[0].CSCRIPCODE, SameClientList[0].CSCRIPNAME, iExch.CEXCHCODE, iExch.CBOOKTYPE, iExch.NVALLAN);

                                WritetoFile(lnSameLine, lcExchline);
                                lnPlineno = lnPlineno + 2;

                                //PRINT EACH strikerate of each script
                                var EachScriptTotalList = SameClientExchList.GroupBy(p => new { p.CCLIENTNAME, p.NSTRIKEPRICE, p.OPTIONTYPE }).Select(g => g.Key).ToList();
                                TotalScripPerClient = SameClientExchList.GroupBy(p => new { p.CCLIENTNAME, p.NSTRIKEPRICE, p.OPTIONTYPE }).Select(g => g.Key).Count();
                                // Within an exchange group, rows of the same client name, strike
                                // and option type print together and get one position summary.
                                foreach (var item1 in EachScriptTotalList)
                                {
                                    var SameScriptList = SameClientExchList.Where(x => x.CCLIENTNAME.Equals(item1.CCLIENTNAME)
                                                        && x.NSTRIKEPRICE.Equals(item1.NSTRIKEPRICE)
                                                         && x.OPTIONTYPE.Equals(item1.OPTIONTYPE)).ToList();
                                    foreach (var item2 in SameScriptList)
                                    {
                                        llBottomconfirmation = false;
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            PageBreakCustom();
                                            lnPageno = lnPageno + 1;
                                            GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                            lnPlineno = 16;
                                        }
                                        string lcCondense = tcReportselect != StringTable.SelectProgdesc(287642) ? lcCondensemode : "";
                                        // The same last-12 shortening as in the client view is
                                        // applied, and the list entries are changed in place.
                                        item2.CCTCLORDERNUMBER = (item2.CCTCLORDERNUMBER.Length > 13) ? item2.CCTCLORDERNUMBER.Substring(item2.CCTCLORDERNUMBER.Length - 12, 12) : item2.CCTCLORDERNUMBER;
                                        item2.CTRADENUMBER = (item2.CTRADENUMBER.Length > 13) ? item2.CTRADENUMBER.Substring(item2.CTRADENUMBER.Length - 12, 12) : item2.CTRADENUMBER;
                                        // Column widths differ from the client view: client code
                                        // prints 7 characters, name 19, order number 11 and trade
                                        // number 10. A trade number first shortened to its last 12
                                        // characters therefore shows only its first 10 of those.
                                        // Expiry is always printed here, whatever the book type.
                                        string lcScrip = lcCondense + item2.CCLIENTCODE.Trim().PadRight(8).Substring(0, 7) + StringTable.SelectProgdesc(8730)
                                                    + item2.CCLIENTNAME.Trim().PadRight(19).Substring(0, 19) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CSAUDATYPE).Trim().PadRight(2).Substring(0, 2)
                                                    + Convert.ToString(item2.CCTCLORDERNUMBER).Trim().PadRight(11).Substring(0, 11) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CTRADENUMBER).Trim().PadRight(10).Substring(0, 10) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.CTRADETIME).Trim().PadRight(9).Substring(0, 9)
                                                    + Convert.ToString((item2.NMARKETRATE == 0) ? "" : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.NMARKETRATE))).Trim().PadLeft(10).Substring(0, 10)
                                                    + Convert.ToString((item2.NSTRIKEPRICE == 0) ? "" : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.NSTRIKEPRICE))).Trim().PadLeft(9).Substring(0, 9)
                                                    + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString(item2.OPTIONTYPE).Trim().PadRight(3).Substring(0, 3)
                                                    + item2.EXPIRYDATE.ToString().Replace(StringTable.SelectProgdesc(110395), "").Trim().PadRight(5).Substring(0, 5) + StringTable.SelectProgdesc(8730)
                                                    + Convert.ToString((item2.BQUANTITY == 0) ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306524), item2.BQUANTITY))).Trim().PadLeft(9).Substring(0, 9)
                                                    + Convert.ToString((item2.BNETRATE == 0) ? "".PadLeft(10).Substring(0, 10) : Convert.ToString(string.Format(StringTable.SelectProgdesc(1471821), item2.BNETRATE))).Trim().PadLeft(10).Substring(0, 10)
                                                    + Convert.ToString((item2.BAMOUNT == 0) ? "".PadLeft(10).Substring(0, 10) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.BAMOUNT))).Trim().PadLeft(10).Substring(0, 10)
                                                    + Convert.ToString((item2.SQUANTITY == 0) ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306524), item2.SQUANTITY))).Trim().PadLeft(9).Substring(0, 9)
                                                    + Convert.ToString((item2.SNETRATE == 0) ? "".PadLeft(10).Substring(0, 10) : Convert.ToString(string.Format(StringTable.SelectProgdesc(1471821), item2.SNETRATE))).Trim().PadLeft(10).Substring(0, 10)
                                                    + Convert.ToString((item2.SAMOUNT == 0) ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.SAMOUNT))).Trim().PadLeft(9).Substring(0, 9)
                                                    + Convert.ToString((item2.TOTALBROK == 0) ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format(StringTable.SelectProgdesc(306558), item2.TOTALBROK))).Trim().PadLeft(12).Substring(0, 12)
                                                    ;
                                        // Rows end with the same 109889 string as in the client
                                        // view.
                                        lcScrip += StringTable.SelectProgdesc(109889);
                                        WritetoFile(lnSameLine, lcScrip);
                                        lnPlineno = lnPlineno + 1;
                                    }
                                    // Two or more rows in a client group trigger the position
                                    // summary, as in the client view.
                                    if (SameScriptList.Count > 1)
                                    {

                                        WritetoFile(lnSameLine, StringTable.SelectProgdesc(109889));
                                        SummaryTotalPerScripPossition(SameScriptList);
                                    }
                                }
                                // Same pre-summary page check as the client view, resetting to 16
                                // after the new heading.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PageBreakCustom();
                                    lnPageno = lnPageno + 1;
                                    GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                                SummaryTotalPerExchSeg(SameClientExchList, false);
                            }
                        }
                        // Checked again before the client-wide and scrip totals.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreakCustom();
                            lnPageno = lnPageno + 1;
                            GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                            lnPlineno = 16;
                        }

                        // PRINTING OF MULTI  EXCHAGE & SEGMENT

                        if (TotalExchPerClient > 1)
                            SummaryTotalPerExchSeg(SameClientList, true);

                        SummaryTotalPerClient(SameClientList);
                        // A page skip per scrip is controlled by the same PageSkipPerClient flag,
                        // and the last scrip again avoids an empty heading page.
                        if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                        {
                            PageBreakCustom();
                            if (!item.Equals(EachClientTotalList.Last()))
                            {
                                lnPageno = lnPageno + 1;
                                GetHeadingDetails(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 16;
                            }
                        }
                    }
                    // Each copy ends with a page break instead of the dash rule used by the client
                    // view.
                    PageBreakCustom();
                }
                // The writer is flushed and closed after all copies, as in PrintBodyByClient.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Prints buy and sell totals and the net amount for a set of rows, either one exchange
            /// group or, with multiExchange true, a whole client. The layout and column offsets
            /// depend on TotalExchPerClient and multiExchange together.
            /// </summary>
            private void SummaryTotalPerExchSeg(List<Model.CashTransactionSegSC> SameClientExchList, bool multiExchange = false)
            {
                // Rows are split by the sign of NQUANTITY; rows with zero quantity fall in neither
                // list and add nothing to the totals.
                var BROKList = SameClientExchList.Where(x => x.NQUANTITY > 0).ToList();
                var SELLList = SameClientExchList.Where(x => x.NQUANTITY < 0).ToList();
                double TotBROKAmount = Convert.ToDouble(BROKList.Sum(x => x.NAMOUNT));
                double TotSELLAmount = Convert.ToDouble(SELLList.Sum(x => x.NAMOUNT));
                // Sell amounts are summed as negatives and flipped for display; for example buys
                // of 1000.456 and sells of -400 give lcPAmt1 1000.46 and lcPAmt2 400.
                double lcPAmt1 = Math.Round(TotBROKAmount, 2);
                double lcPAmt2 = Math.Round((TotSELLAmount * -1), 2);
                // The net adds the raw signed sums without rounding: 1000.456 + (-400) = 600.456.
                // Positive means buys exceed sells.
                double lnNet = TotBROKAmount - (TotSELLAmount * (-1));
                string lcDrCr = "";
                string lcDoubstrike = "";

                // With a single exchange group the group total doubles as the client total, so it
                // uses the client-wide label and offsets (113), preceded by a dash rule.
                if (TotalExchPerClient == 1)
                {
                    WritetoFile(1, new string('-', 174));
                    lnPlineno++;
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(1472018);
                    lcDoubstrike += Convert.ToString((lcPAmt1 == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lcPAmt1)).PadLeft(113).Substring(0, 113);
                }
                else if (!multiExchange)
                {
                    // Per-group totals inside a multi-group client use their own label and a wider
                    // buy offset of 119.
                    WritetoFile(1, new string('-', 174));
                    lnPlineno++;
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(336137);
                    lcDoubstrike += Convert.ToString((lcPAmt1 == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lcPAmt1)).PadLeft(119).Substring(0, 119);
                }
                else
                {
                    // The client-wide total for several groups uses the same label and offset as
                    // the single-group case, but no leading rule, because one was already printed
                    // by the last group summary.
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(1472018);
                    lcDoubstrike += Convert.ToString((lcPAmt1 == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lcPAmt1)).PadLeft(113).Substring(0, 113);
                }

                // The sell figure is padded to 34 characters, so the buy and sell amounts line up
                // under their columns; zero amounts leave the field blank.
                lcDoubstrike += Convert.ToString((lcPAmt2 == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lcPAmt2)).PadLeft(34).Substring(0, 34) + lcDoubstrikeend;
                lcDoubstrike += StringTable.SelectProgdesc(109889);

                // The net line uses the same three-way layout choice as the totals line above.
                if (TotalExchPerClient == 1)
                {
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(1472051);
                    // The 124335 marker is chosen only when rounded sells exceed rounded buys;
                    // equal totals get 124330.
                    if (lcPAmt2 > lcPAmt1)
                        lcDrCr = StringTable.SelectProgdesc(124335);
                    else
                        lcDrCr = StringTable.SelectProgdesc(124330);

                    // The net is placed in one of two columns by side: 98 characters for the
                    // 124330 case, or 138 characters with its sign flipped for the 124335 case, so
                    // the printed figure is always non-negative. A zero net leaves the field
                    // blank.
                    if (lcDrCr == StringTable.SelectProgdesc(124330))
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lnNet)).PadLeft(98).Substring(0, 98);
                    else
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), (lnNet * -1))).PadLeft(138).Substring(0, 138);

                    lcDoubstrike = lcDoubstrike + lcDrCr + lcDoubstrikeend + StringTable.SelectProgdesc(109889);
                }
                else if (!multiExchange)
                {
                    // In the per-group layout the net offsets are 111 and 144 instead of 98 and
                    // 138.
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(1472098);

                    if (lcPAmt2 > lcPAmt1)
                        lcDrCr = StringTable.SelectProgdesc(124335);
                    else
                        lcDrCr = StringTable.SelectProgdesc(124330);

                    if (lcDrCr == StringTable.SelectProgdesc(124330))
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lnNet)).PadLeft(111).Substring(0, 111);
                    else
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), (lnNet * -1))).PadLeft(144).Substring(0, 144);

                    lcDoubstrike = lcDoubstrike + lcDrCr + lcDoubstrikeend + StringTable.SelectProgdesc(109889);
                }
                else
                {
                    // Same net layout as the single-group case, for the client-wide multi-group
                    // total.
                    lcDoubstrike = lcDoubstrike + lcDoubstrikestart + StringTable.SelectProgdesc(1472051);

                    if (lcPAmt2 > lcPAmt1)
                        lcDrCr = StringTable.SelectProgdesc(124335);
                    else
                        lcDrCr = StringTable.SelectProgdesc(124330);

                    if (lcDrCr == StringTable.SelectProgdesc(124330))
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), lnNet)).PadLeft(98).Substring(0, 98);
                    else
                        lcDoubstrike += Convert.ToString((lnNet == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), (lnNet * -1))).PadLeft(138).Substring(0, 138);

                    lcDoubstrike = lcDoubstrike + lcDrCr + lcDoubstrikeend + StringTable.SelectProgdesc(109889);
                }
                // The summary line is counted as one line even though it holds both the totals and
                // the net.
                WritetoFile(lnSameLine, lcDoubstrike);
                lnPlineno++;

                // A closing rule ends every layout, so successive group summaries are separated by
                // a single rule.
                WritetoFile(1, new string('-', 174));
                lnPlineno++;
            }

            /// <summary>
            /// Prints three lines of position figures (volumes, quantities, averages) for a scrip
            /// group. The figures come precomputed on the rows, not summed here.
            /// </summary>
            private void SummaryTotalPerScripPossition(List<Model.CashTransactionSegSC> EachScriptList)
            {
                // Only the first row is read; figures on the other rows of the list are ignored.
                // Callers pass lists of two or more rows, so index 0 exists.
                double NSCRIPBUYVOLUME = EachScriptList[0].NSCRIPBUYVOLUME;
                double NBUYQUANTITY = EachScriptList[0].NBUYQUANTITY;
                double NSCRIPSELLVOLUME = EachScriptList[0].NSCRIPSELLVOLUME;
                double NSELLQUANTITY = EachScriptList[0].NSELLQUANTITY;
                double NSCRIPBUYAVERAGE = EachScriptList[0].NSCRIPBUYAVERAGE;
                double NSCRIPSELLAVERAGE = EachScriptList[0].NSCRIPSELLAVERAGE;
                // Total and net market value are derived from the two volumes: buy 5000 and sell
                // 3000 give 8000 total and 2000 net.
                double NTOTALMARKETVALUE = NSCRIPBUYVOLUME + NSCRIPSELLVOLUME;
                double NTOTALQUANTITY = EachScriptList[0].NTOTALQUANTITY;
                double NNETMARKETVALUE = NSCRIPBUYVOLUME - NSCRIPSELLVOLUME;
                double NNETQUANTITY = EachScriptList[0].NNETQUANTITY;
                double NSCRIPNETAVERAGE = EachScriptList[0].NSCRIPNETAVERAGE;
                string lcPOSSITION = "";

                // Two lines are reserved up front, covering the separator the caller just wrote
                // and the first position line.
                lnPlineno++;
                lnPlineno++;

                // Each value is left-aligned in a fixed slot (27 or 23 characters) after its
                // label, and zero values leave the slot blank.
                lcPOSSITION = lcPOSSITION + lcDoubstrikestart + StringTable.SelectProgdesc(1017072);
                lcPOSSITION += (NSCRIPBUYVOLUME != 0 ? string.Format(StringTable.SelectProgdesc(306558), NSCRIPBUYVOLUME) : "").Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472133);
                lcPOSSITION += ((NSCRIPSELLVOLUME == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NSCRIPSELLVOLUME)).Trim().PadRight(23).Substring(0, 23);
                lcPOSSITION += StringTable.SelectProgdesc(1472166);
                lcPOSSITION += ((NTOTALMARKETVALUE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NTOTALMARKETVALUE)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472213);
                lcPOSSITION += ((NNETMARKETVALUE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NNETMARKETVALUE)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(109889);
                WritetoFile(lnSameLine, lcPOSSITION);
                lnPlineno++;

                // The quantity line uses the 306524 format, which the row lines also use for
                // quantities, instead of the amount format.
                lcPOSSITION = StringTable.SelectProgdesc(1472244);
                lcPOSSITION += ((NBUYQUANTITY == 0) ? "" : string.Format(StringTable.SelectProgdesc(306524), NBUYQUANTITY)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472281);
                lcPOSSITION += ((NSELLQUANTITY == 0) ? "" : string.Format(StringTable.SelectProgdesc(306524), NSELLQUANTITY)).Trim().PadRight(23).Substring(0, 23);
                lcPOSSITION += StringTable.SelectProgdesc(1472314);
                lcPOSSITION += ((NTOTALQUANTITY == 0) ? "" : string.Format(StringTable.SelectProgdesc(306524), NTOTALQUANTITY)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472361);
                lcPOSSITION += ((NNETQUANTITY == 0) ? "" : string.Format(StringTable.SelectProgdesc(306524), NNETQUANTITY)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(109889);
                WritetoFile(lnSameLine, lcPOSSITION);
                lnPlineno++;

                // The third line repeats the net market value next to the averages.
                lcPOSSITION = StringTable.SelectProgdesc(1472392);
                lcPOSSITION += ((NSCRIPBUYAVERAGE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NSCRIPBUYAVERAGE)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472429);
                lcPOSSITION += ((NSCRIPSELLAVERAGE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NSCRIPSELLAVERAGE)).Trim().PadRight(23).Substring(0, 23);
                lcPOSSITION += StringTable.SelectProgdesc(1472462);
                lcPOSSITION += ((NNETMARKETVALUE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NNETMARKETVALUE)).Trim().PadRight(27).Substring(0, 27);
                lcPOSSITION += StringTable.SelectProgdesc(1472509);
                lcPOSSITION += ((NSCRIPNETAVERAGE == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), NSCRIPNETAVERAGE)).Trim().PadRight(27).Substring(0, 27) + lcDoubstrikeend;
                // This line ends with the 278333 string instead of 109889, unlike the other two
                // position lines.
                lcPOSSITION += StringTable.SelectProgdesc(278333);
                // In all, lnPlineno is advanced by six for this summary, two of them before this
                // last write.
                lnPlineno++;
                lnPlineno++;
                WritetoFile(lnSameLine, lcPOSSITION);
            }

            /// <summary>
            /// Prints one client-total line: futures and options turnover, total pay-in, total
            /// brokerage and brokerage as a percentage of pay-in.
            /// </summary>
            private void SummaryTotalPerClient(List<Model.CashTransactionSegSC> SameClientExchList)
            {
                // Turnover figures are taken from the first row only, while brokerage below is
                // summed over every row.
                double TotalPayin = SameClientExchList[0].NCASHTURNOVER + SameClientExchList[0].NDERTURNOVER;
                // GrandBrok sums TOTALBROK over all of the client's rows, across every exchange
                // group.
                double GrandBrok = Convert.ToDouble(SameClientExchList.Sum(x => x.TOTALBROK));
                double SummaryPer = Convert.ToDouble(GrandBrok);
                double summary = 0;
                // The percentage is computed only for positive brokerage; for example 250
                // brokerage on 100000 pay-in gives 0.25, while zero or negative brokerage leaves
                // it at 0 and prints blank.
                if (SummaryPer > 0)
                    summary = SummaryPer * 100 / TotalPayin;

                string lcGrandCol = "";

                // The counter is advanced once, before the line is written.
                lnPlineno++;
                lcGrandCol = lcGrandCol + lcDoubstrikestart + StringTable.SelectProgdesc(1472540);
                // Each figure is left-aligned in a 15-character slot after its label; the
                // percentage slot is 13 characters.
                lcGrandCol += Convert.ToString((SameClientExchList[0].NFUTTURNOVER == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), SameClientExchList[0].NFUTTURNOVER)).Trim().PadRight(15).Substring(0, 15);
                lcGrandCol += StringTable.SelectProgdesc(1472579);
                lcGrandCol += Convert.ToString((SameClientExchList[0].NOPTTURNOVER == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), SameClientExchList[0].NOPTTURNOVER)).Trim().PadRight(15).Substring(0, 15);
                lcGrandCol += StringTable.SelectProgdesc(1472618);
                lcGrandCol += Convert.ToString((TotalPayin == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), TotalPayin)).Trim().PadRight(15).Substring(0, 15);
                lcGrandCol += StringTable.SelectProgdesc(1472653);
                lcGrandCol += Convert.ToString((GrandBrok == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), GrandBrok)).Trim().PadRight(15).Substring(0, 15);
                lcGrandCol += StringTable.SelectProgdesc(1472690);
                lcGrandCol += Convert.ToString((summary == 0) ? "" : string.Format(StringTable.SelectProgdesc(306558), summary)).Trim().PadRight(13).Substring(0, 13) + lcDoubstrikeend;
                lcGrandCol += StringTable.SelectProgdesc(109889);
                WritetoFile(lnSameLine, lcGrandCol);
            }

            /// <summary>
            /// Writes a page-ending rule, substituting 150 dashes when the default width 156 is
            /// passed; for example PageBreakCustom passes 174 and gets 174 dashes. An empty
            /// lcPrintLine gives the rule plus the 8880 string; a non-empty one gives the rule then
            /// that line, or nothing at all when ShowLine is false.
            /// </summary>
            public void GetPageBreakCustom(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
            {
                if (lcPrintLine != string.Empty)
                {
                    if (ShowLine)
                    {
                        WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
                        WritetoFile(1, lcPrintLine);
                    }
                }
                else
                    WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150) + StringTable.SelectProgdesc(8880));

            }
        }

    }
}
