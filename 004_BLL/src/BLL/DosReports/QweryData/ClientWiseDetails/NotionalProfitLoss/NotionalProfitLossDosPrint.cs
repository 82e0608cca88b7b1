/*
 * Writes a fixed-width text report of notional profit and loss through the inherited DosPrinting
 * writer, grouped either by client or by scrip. Each public print method loops over the requested
 * copies, prints the header, and groups rows first by client or scrip, then by exchange, book type
 * and settlement. For each settlement block it writes a title line, one formatted line per entity
 * and a subtotal from SubTotalLine, checking the page limit between steps. The inherited line
 * counter lnPlineno and the TotalExchPerClient property are shared state: SubTotalLine reads the
 * property to pick its labels, and every writer adds to the counter. The stream SW is flushed and
 * closed once all copies are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.DosReports.QweryData.ClientWiseDetails.NotionalProfitLoss
{
    /// <summary>
    /// Holds the Ledger printer as a nested class; the outer class has no state of its own.
    /// </summary>
    public class NotionalProfitLossDosPrint : BllDisposable
    {
        public NotionalProfitLossDosPrint()
        {

        }

        /// <summary>
        /// Report printer that formats NotionalProfitLossDerEntity rows into 181-column lines using
        /// the page, line and writer state inherited from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// User context passed to GetRundate, and read for IgnoreDecimal when formatting values
            /// and for FinancialYear in the heading.
            /// </summary>
            Model.modUser CurrUserObj;

            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// Number of first-level groups (clients or scrips) in the current copy, compared with
            /// the running index i so the per-client page skip is not applied after the last group.
            /// </summary>
            private int _TotalExchPerClient = 0;
            /// <summary>
            /// Number of exchange/book/settlement blocks within the current client or scrip, a
            /// different count from _TotalExchPerClient. SubTotalLine reads it: when it is 1 the
            /// block subtotal is labelled SCRIP WISE TOTAL and no separate client-level total is
            /// printed.
            /// </summary>
            public int TotalExchPerClient { get; set; }

            /// <summary>
            /// Prints the client-grouped report. For each client it prints every settlement block
            /// with its rows and subtotal, then a client total when the client has more than one
            /// block. Page breaks are taken whenever the counter reaches lnPgbreak.
            /// </summary>
            public void PrintBodyByClient(List<Model.NotionalProfitLossDerEntity> _listNotProfitLossDerEntity, Model.NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ClientCode)
            {
                int i = 0;
                // A page counts as full once lnPlineno reaches 45, and every page-break check
                // compares against this value.
                lnPgbreak = 45;
                this.GetOptionSelect(false);
                this.GetRundate(CurrUserObj);

                // Prints the whole report once per copy; tnTotcopies and tcReportselect are
                // inherited fields read after GetOptionSelect and GetRundate have run.
                for (int j = 0; j <= tnTotcopies - 1; j++)
                {
                    // Resets line and page counters so each copy starts on page 1;
                    // PrintHeaderByClient then adds its 8 header lines to lnPlineno.
                    lnPlineno = 0; lnPageno = 1; tnPageskip = 0;
                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);

                    // Distinct ClientCode/ClientName pairs. The query is deferred, so it is
                    // evaluated again by Count() and by the foreach.
                    var ExchangeAndBook =
                        from nl in _listNotProfitLossDerEntity
                        group nl by new { nl.ClientCode, nl.ClientName } into g
                        select g.Key;

                    // Stored so the page-skip check below can tell whether this is the last
                    // client.
                    _TotalExchPerClient = ExchangeAndBook.Count();

                    foreach (var name in ExchangeAndBook)
                    {
                        i++;
                        // Rows are selected by ClientCode alone, so all rows with that code form
                        // the client's data; a null ClientCode in any row makes Equals throw.
                        var ExchnageData = _listNotProfitLossDerEntity.Where(x => x.ClientCode.Equals(Convert.ToString(name.ClientCode))).ToList();

                        // A client with no matching rows is skipped without writing anything.
                        if (ExchnageData.Count == 0) { continue; }
                        if (ExchnageData.Count > 0)
                        {
                            llBottomconfirmation = false;
                            // Starts a new page before the client's first block if the previous
                            // client filled the page; here the counter is set to 17, while the
                            // other breaks set it to 16.
                            if (lnPlineno >= lnPgbreak) { PrintPageBreak(); lnPageno = lnPageno + 1; PrintHeaderByClient(_objNotionalPrfLossFilterCriteria); lnPlineno = 17; }

                            // Second-level grouping: one block per distinct exchange, book type
                            // and settlement within this client.
                            var TotalExchPerExchAndBookPerScripPerSett = from nl in ExchnageData
                                                                         group nl by new { nl.ExchangeName, nl.BookType, nl.Settlement } into g
                                                                         select g.Key;
                            // Sets the shared property before any SubTotalLine call for this
                            // client, because SubTotalLine reads it to choose its labels.
                            TotalExchPerClient = TotalExchPerExchAndBookPerScripPerSett.Count();


                            foreach (var Exch in TotalExchPerExchAndBookPerScripPerSett)
                            {
                                // Rows of this one block. String Equals is used, so a null
                                // ExchangeName, BookType or Settlement in a row throws.
                                var PrepareDataForEachSett = ExchnageData.Where(x => x.ExchangeName.Equals(Exch.ExchangeName) && x.BookType.Equals(Exch.BookType) && x.Settlement.Equals(Exch.Settlement)).ToList();
                                string lcTitle = "";
                                // The title wording depends on FormType. For FIFO or any other
                                // type lcTitle stays empty and a blank title is still written.
                                if (_objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.ScripWise)
                                {
                                    lcTitle = string.Format("CLIENT CODE  : {0}  NAME : {1}    BOOK NAME : {2}({3})   SETTLEMENT : {4}", new object[] { ExchnageData[0].ClientCode, ExchnageData[0].ClientName, Exch.ExchangeName, Exch.BookType, Exch.Settlement });
                                }
                                else if (_objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.SettlementDate)
                                {
                                    lcTitle = string.Format("CLIENT CODE  : {0}  NAME : {1}    EXCHANGE NAME : {2}   BOOK TYPE : {3}   SETTLEMENT : {4}", new object[] { ExchnageData[0].ClientCode, ExchnageData[0].ClientName, Exch.ExchangeName, Exch.BookType, Exch.Settlement });
                                }
                                WritetoFile(lnSameLine, lcTitle);
                                // The title is counted as two lines.
                                lnPlineno = lnPlineno + 2;

                                foreach (Model.NotionalProfitLossDerEntity PrepareData in PrepareDataForEachSett)
                                {
                                    llBottomconfirmation = false;
                                    // Checked before every row, so a block can continue onto the
                                    // next page under a fresh header.
                                    if (lnPlineno >= lnPgbreak) { PrintPageBreak(); lnPageno = lnPageno + 1; PrintHeaderByClient(_objNotionalPrfLossFilterCriteria); lnPlineno = 16; }
                                    // Builds one fixed-width row. The condensed-mode prefix is
                                    // added unless tcReportselect is "O", and zero values print as
                                    // blanks. Each field is trimmed, padded and cut to its width,
                                    // so an overlong value keeps only its leftmost characters; for
                                    // example a quantity of 123456789 in the 8-wide column prints
                                    // as 12345678. With IgnoreDecimal, values go through
                                    // Math.Round, which rounds halves to even (1234.5 prints
                                    // 1234); otherwise "####0.00" gives two decimals, and 0.5
                                    // prints 0.50.
                                    string lcPrintRow = ((tcReportselect != "O") ? lcCondensemode : "") +
                                                        PrepareData.ScripCode.Trim().PadRight(11).Substring(0, 10) +
                                                        "  " +
                                                        PrepareData.ScripName.Trim().PadRight(21).Substring(0, 21) +
                                                        Convert.ToString((PrepareData.StrikePrice == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.StrikePrice))).Trim().PadLeft(8).Substring(0, 8) +
                                                        "  " +
                                                        Convert.ToString(PrepareData.Optiontype).Trim().PadRight(3).Substring(0, 3) +
                                                        PrepareData.ExpiryDate.ToString("ddMMMyy").Replace("JUL", "").Trim().PadRight(5).Substring(0, 5) +
                                                        "  " +
                                                        Convert.ToString((PrepareData.PurchaseQty == 0) ? "" : Convert.ToString(PrepareData.PurchaseQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.PurchaseValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PrepareData.PurchaseValue)).Trim().PadLeft(13).Substring(0, 13) : Convert.ToString(string.Format("{0:####0.00}", PrepareData.PurchaseValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.PurchaseAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.PurchaseAverage))).Trim().PadLeft(11).Substring(0, 11) +
                                                        Convert.ToString((PrepareData.SalesQty == 0) ? "" : Convert.ToString(PrepareData.SalesQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.SalesValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PrepareData.SalesValue)).Trim().PadLeft(13).Substring(0, 13) : Convert.ToString(string.Format("{0:####0.00}", PrepareData.SalesValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.SalesAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.SalesAverage))).Trim().PadLeft(10).Substring(0, 10) +
                                                        Convert.ToString((PrepareData.NetQty == 0) ? "" : Convert.ToString(PrepareData.NetQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.NetValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PrepareData.NetValue)).Trim().PadLeft(13).Substring(0, 13) : Convert.ToString(string.Format("{0:####0.00}", PrepareData.NetValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.NetAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.NetAverage))).Trim().PadLeft(10).Substring(0, 10) +
                                                        Convert.ToString((PrepareData.MarketRate == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.MarketRate))).Trim().PadLeft(9).Substring(0, 9) +
                                                        Convert.ToString((PrepareData.MarketValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PrepareData.MarketValue)).Trim().PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:####0.00}", PrepareData.MarketValue))).Trim().PadLeft(12).Substring(0, 12) +
                                                        Convert.ToString((PrepareData.ProfitLoss == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PrepareData.ProfitLoss)).Trim().PadLeft(13).Substring(0, 13) : Convert.ToString(string.Format("{0:####0.00}", PrepareData.ProfitLoss))).Trim().PadLeft(13).Substring(0, 13) +
                                                        "  ";
                                    WritetoFile(lnSameLine, lcPrintRow);
                                    // Each row adds one line to the counter.
                                    lnPlineno = lnPlineno + 1;
                                }


                                // Writes a blank separator after the block's rows, then checks the
                                // page before the subtotal.
                                WritetoFile(lnSameLine, "  ");
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }

                                // Subtotal for this settlement block. SubTotalLine adds its own
                                // printed lines to lnPlineno.
                                SubTotalLine(PrepareDataForEachSett);
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                            }
                            // Page check after the client's last block, before the optional
                            // client-level total.
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;
                                PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 16;
                            }
                            // A client total over all of the client's rows is printed only when
                            // the client has more than one block; lbClientTotal true selects its
                            // labels and omits the leading dashed rule.
                            if (TotalExchPerClient > 1) { SubTotalLine(ExchnageData, true); }

                            // When PageSkipPerClient is 1, each client after the first begins on a
                            // new page; no break is taken after the final group.
                            if (i < _TotalExchPerClient)
                            {
                                if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                                {
                                    PrintPageBreak();
                                    lnPageno += 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                            }
                        }
                    }
                    // Ends each copy with a 181-dash rule followed by character 12, a form feed.
                    WritetoFile(1, new string('-', 181) + (char)12);
                }

                // Flushes and closes the inherited writer once all copies are written.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Prints the scrip-grouped report using the same flow as PrintBodyByClient. Groups are
            /// made by scrip, and each row shows the client code and name in the first columns. In
            /// this layout values are always formatted with two decimals, IgnoreDecimal is not read
            /// for the rows, and the profit column is 11 wide instead of 13.
            /// </summary>
            public void PrintBodyByScrip(List<Model.NotionalProfitLossDerEntity> _listNotProfitLossDerEntity, Model.NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ScripCode)
            {
                int i = 0;
                lnPgbreak = 45;
                this.GetOptionSelect(false);
                this.GetRundate(CurrUserObj);
                for (int j = 0; j <= tnTotcopies - 1; j++)
                {
                    lnPlineno = 0; lnPageno = 1; tnPageskip = 0;
                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);

                    // Distinct ScripCode/ScripName pairs, evaluated again by Count() and by the
                    // foreach.
                    var ExchangeAndBook =
                        from nl in _listNotProfitLossDerEntity
                        group nl by new { nl.ScripCode, nl.ScripName } into g
                        select g.Key;

                    _TotalExchPerClient = ExchangeAndBook.Count();

                    foreach (var name in ExchangeAndBook)
                    {
                        i++;
                        // All rows of this scrip, matched by ScripCode only; a null ScripCode in a
                        // row makes Equals throw.
                        var ExchnageData = _listNotProfitLossDerEntity.Where(x => x.ScripCode.Equals(Convert.ToString(name.ScripCode))).ToList();

                        if (ExchnageData.Count == 0) { continue; }
                        if (ExchnageData.Count > 0)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak) { PrintPageBreak(); lnPageno = lnPageno + 1; PrintHeaderByClient(_objNotionalPrfLossFilterCriteria); lnPlineno = 17; }

                            var TotalExchPerExchAndBookPerScripPerSett = from nl in ExchnageData
                                                                         group nl by new { nl.ExchangeName, nl.BookType, nl.Settlement } into g
                                                                         select g.Key;
                            // Block count within this scrip, read by SubTotalLine for its labels
                            // and used below to decide on a scrip-level total.
                            TotalExchPerClient = TotalExchPerExchAndBookPerScripPerSett.Count();


                            foreach (var Exch in TotalExchPerExchAndBookPerScripPerSett)
                            {
                                var PrepareDataForEachSett = ExchnageData.Where(x => x.ExchangeName.Equals(Exch.ExchangeName) && x.BookType.Equals(Exch.BookType) && x.Settlement.Equals(Exch.Settlement)).ToList();
                                string lcTitle = "";
                                // Block titles always use the scrip layout, whatever the FormType.
                                lcTitle = string.Format("SCRIP CODE : {0}  SYMBOL : {1}     EXCHANGE NAME : {2}   BOOK TYPE : {3}   SETTLEMENT : {4}", new object[] { ExchnageData[0].ScripCode, ExchnageData[0].ScripName, Exch.ExchangeName, Exch.BookType, Exch.Settlement });
                                WritetoFile(lnSameLine, lcTitle);
                                lnPlineno = lnPlineno + 2;

                                foreach (Model.NotionalProfitLossDerEntity PrepareData in PrepareDataForEachSett)
                                {
                                    llBottomconfirmation = false;
                                    if (lnPlineno >= lnPgbreak) { PrintPageBreak(); lnPageno = lnPageno + 1; PrintHeaderByClient(_objNotionalPrfLossFilterCriteria); lnPlineno = 16; }
                                    // Same fixed-width row layout as the client report, with
                                    // client fields in place of scrip fields; zero values print
                                    // blank and overlong values keep their leftmost characters.
                                    string lcPrintRow = ((tcReportselect != "O") ? lcCondensemode : "") +
                                                        PrepareData.ClientCode.Trim().PadRight(11).Substring(0, 10) +
                                                        "  " +
                                                        PrepareData.ClientName.Trim().PadRight(21).Substring(0, 21) +
                                                        Convert.ToString((PrepareData.StrikePrice == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.StrikePrice))).Trim().PadLeft(8).Substring(0, 8) +
                                                        "  " +
                                                        Convert.ToString(PrepareData.Optiontype).Trim().PadRight(3).Substring(0, 3) +
                                                        PrepareData.ExpiryDate.ToString("ddMMMyy").Replace("JUL", "").Trim().PadRight(5).Substring(0, 5) +
                                                        "  " +
                                                        Convert.ToString((PrepareData.PurchaseQty == 0) ? "" : Convert.ToString(PrepareData.PurchaseQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.PurchaseValue == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.PurchaseValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.PurchaseAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.PurchaseAverage))).Trim().PadLeft(11).Substring(0, 11) +
                                                        Convert.ToString((PrepareData.SalesQty == 0) ? "" : Convert.ToString(PrepareData.SalesQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.SalesValue == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.SalesValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.SalesAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.SalesAverage))).Trim().PadLeft(10).Substring(0, 10) +
                                                        Convert.ToString((PrepareData.NetQty == 0) ? "" : Convert.ToString(PrepareData.NetQty)).Trim().PadLeft(8).Substring(0, 8) +
                                                        Convert.ToString((PrepareData.NetValue == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.NetValue))).Trim().PadLeft(13).Substring(0, 13) +
                                                        Convert.ToString((PrepareData.NetAverage == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.NetAverage))).Trim().PadLeft(10).Substring(0, 10) +
                                                        Convert.ToString((PrepareData.MarketRate == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.MarketRate))).Trim().PadLeft(9).Substring(0, 9) +
                                                        Convert.ToString((PrepareData.MarketValue == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.MarketValue))).Trim().PadLeft(12).Substring(0, 12) +
                                                        Convert.ToString((PrepareData.ProfitLoss == 0) ? "" : Convert.ToString(string.Format("{0:####0.00}", PrepareData.ProfitLoss))).Trim().PadLeft(11).Substring(0, 11) +
                                                        "  ";

                                    WritetoFile(lnSameLine, lcPrintRow);
                                    lnPlineno = lnPlineno + 1;
                                }
                                WritetoFile(lnSameLine, "  ");
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }

                                // Settlement-block subtotal; SubTotalLine adds its own lines to
                                // the counter.
                                SubTotalLine(PrepareDataForEachSett);
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak();
                                    lnPageno = lnPageno + 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                            }

                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;
                                PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 16;
                            }
                            // Scrip-level total, printed only when the scrip spans more than one
                            // exchange/book/settlement block.
                            if (TotalExchPerClient > 1) { SubTotalLine(ExchnageData, true); }

                            // With PageSkipPerClient set to 1, each scrip after the first begins
                            // on a new page.
                            if (i < _TotalExchPerClient)
                            {
                                if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                                {
                                    PrintPageBreak();
                                    lnPageno += 1;
                                    PrintHeaderByClient(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 16;
                                }
                            }
                        }
                    }
                    // Closing rule and form feed end each copy.
                    WritetoFile(1, new string('-', 181) + (char)12);
                }

                // Closes the writer after all copies are written.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Builds the report heading and the two-line column heading from FormType, passes them
            /// to GetHeading at width 181, and counts the header as 8 lines. It is called at the
            /// start of each copy and after every page break.
            /// </summary>
            void PrintHeaderByClient(Model.NotionalPrfLossFilterCriteria pobjPrfLossFilterCriteria)
            {
                lcReportnumber = "BRG/DEX/MKM/01";
                // Each of the three FormTypes handled here replaces the heading text before the
                // date part is appended.
                if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.ScripWise)
                {
                    lcReportHeading = "PROFIT & LOSS REPORT - SCRIPWISE";
                }
                else if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.SettlementDate)
                {
                    lcReportHeading = "P&L REPORT (SETTLEMENT WISE)";
                }
                else if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.FIFO)
                {
                    lcReportHeading = "NOTIONAL P&L REPORT (FIFO BASED)";
                }
                if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.SettlementDate)
                {
                    // The settlement form shows the transaction date (ddMMMyy: two-digit day,
                    // abbreviated month, two-digit year) as the settlement, plus the financial
                    // year.
                    lcReportHeading = lcReportHeading + string.Format("  FOR THE SETTLEMENT {0}   FOR THE YEAR {1}", pobjPrfLossFilterCriteria.TransactionDate.ToString("ddMMMyy"), CurrUserObj.FinancialYear);
                }
                else
                {
                    // The other forms show the date as an "as on" date, along with the operator
                    // criterion and the financial year.
                    lcReportHeading = lcReportHeading + string.Format("  AS ON {0}  OPERATORWISE {1}   FOR THE YEAR {2}", pobjPrfLossFilterCriteria.TransactionDate.ToString("ddMMMyy"), pobjPrfLossFilterCriteria.OperatorCriteria, CurrUserObj.FinancialYear);
                }

                // Printer control codes for 12 cpi and condensed mode are appended unless output
                // mode is "O".
                if (tcReportselect != "O") { lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode; }
                else { lcReportHeading = lcReportHeading ?? ""; }

                lcDataHeading = "                                  PURCHASE      PURCHASE    PURCHASE  SALES      SALES       SALES      NET QTY         NET     NET    MARKET      MARKET      PROFIT";

                // The same control codes follow the first heading line, so the second heading line
                // prints condensed.
                if (tcReportselect != "O") { lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode; }
                // The second heading line differs only in that FIFO adds a DATE column before
                // QUANTITY.
                if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.ScripWise || pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.SettlementDate)
                {
                    lcDataHeading = lcDataHeading + "                               QUANTITY        VALUE    AVERAGE QUANTITY       VALUE    AVERAGE               VALUE AVERAGE     RATE      VALUE            ";
                }
                else if (pobjPrfLossFilterCriteria.FormType == Model.FormTypeName.FIFO)
                {
                    lcDataHeading = lcDataHeading + "                              DATE    QUANTITY        VALUE    AVERAGE QUANTITY       VALUE    AVERAGE               VALUE AVERAGE     RATE      VALUE            ";
                }
                lcDateFrom = null;
                // GetHeading receives the assembled strings and the 181-column width; lcDateFrom
                // is passed as null.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 181, false, true, false, false);
                // The header is counted as 8 printed lines whatever GetHeading writes.
                lnPlineno = lnPlineno + 8;
            }

            /// <summary>
            /// Prints a total for the given rows: purchase, sales, net value and profit sums, each
            /// rounded to 2 decimals. It then adds a loss-square line when any row has negative
            /// ProfitLoss and, for non-TRADING settlement blocks, a close-square/open-position
            /// line. Every line is joined into one string with character 10 between lines and
            /// written in a single call. Callers always pass at least one row, which the [0] index
            /// below relies on.
            /// </summary>
            void SubTotalLine(List<Model.NotionalProfitLossDerEntity> pobjNotProfitLossDerEntity, bool lbClientTotal = false)
            {
                double myValPurchaseValue = pobjNotProfitLossDerEntity.Sum(x => x.PurchaseValue);
                double myValSalesValue = pobjNotProfitLossDerEntity.Select(x => x.SalesValue).Sum();
                double myValNetValue = pobjNotProfitLossDerEntity.Select(x => x.NetValue).Sum();
                double myValNetQty = pobjNotProfitLossDerEntity.Select(x => x.NetQty).Sum();
                double myValProfitLoss = pobjNotProfitLossDerEntity.Select(x => x.ProfitLoss).Sum();

                // Only losing rows count here; ProfitLoss values 100, -40 and -10.5 give a loss
                // total of -50.5.
                var myValMarketValue = pobjNotProfitLossDerEntity.Where(x => x.ProfitLoss < 0).ToList();
                double TotMarketValue = 0;
                if (myValMarketValue != null)
                {
                    var lINQMarktenQtyNeagtive = myValMarketValue.ToList();
                    double myValMarketValueNeg = lINQMarktenQtyNeagtive.Select(x => x.ProfitLoss).Sum();
                    TotMarketValue = Math.Round(myValMarketValueNeg, 2);
                }

                double PurValue = Math.Round(myValPurchaseValue, 2);
                double SalValue = Math.Round(myValSalesValue, 2);
                double ProfValue = Math.Round(myValProfitLoss, 2);
                double NetValue = Math.Round(myValNetValue, 2);
                double NetQty = Math.Round(myValNetQty, 2);

                string lcPrintRowProfit = "";
                // Chooses the label and purchase-column width. A client or scrip with a single
                // block gets "SCRIP WISE TOTAL" at width 55. A settlement block among several gets
                // "TOTAL OF EXCHANGE" at width 60. The client-level total gets "SCRIP WISE TOTAL"
                // at width 54, without a dashed rule before it.
                if (TotalExchPerClient == 1)
                {
                    WritetoFile(1, new string('-', 181));
                    lnPlineno++;
                    lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikestart + "SCRIP WISE TOTAL: ";
                    lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((PurValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PurValue)).PadLeft(55).Substring(0, 55) : string.Format("{0:####0.00}", PurValue)).PadLeft(55).Substring(0, 55);
                }
                else if (lbClientTotal == false)
                {
                    WritetoFile(1, new string('-', 181));
                    lnPlineno++;
                    lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikestart + "             TOTAL OF EXCHANGE : ";
                    lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((PurValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PurValue)).PadLeft(60).Substring(0, 60) : string.Format("{0:####0.00}", PurValue)).PadLeft(60).Substring(0, 60);
                }
                else
                {
                    lnPlineno++;
                    lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikestart + "SCRIP WISE TOTAL: ";
                    lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((PurValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(PurValue)).PadLeft(54).Substring(0, 54) : string.Format("{0:####0.00}", PurValue)).PadLeft(54).Substring(0, 54);
                }



                // Sales, net value and profit totals follow at widths 32, 31 and 42; zero totals
                // print blank.
                lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((SalValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(SalValue)).PadLeft(32).Substring(0, 32) : string.Format("{0:####0.00}", SalValue)).PadLeft(32).Substring(0, 32);
                lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((NetValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(NetValue)).PadLeft(31).Substring(0, 31) : string.Format("{0:####0.00}", NetValue)).PadLeft(31).Substring(0, 31);
                lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((ProfValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(ProfValue)).PadLeft(42).Substring(0, 42) : string.Format("{0:####0.00}", ProfValue)).PadLeft(42).Substring(0, 42);

                // A positive profit total gets one trailing space.
                if (ProfValue > 0) { lcPrintRowProfit = lcPrintRowProfit + " "; }
                else { lcPrintRowProfit = lcPrintRowProfit + ""; }
                // A zero profit total blanks the whole total row, purchase and sales included. The
                // loss line below can still print: ProfitLoss of 10 and -10 sums to 0, yet the
                // loss total is -10.
                if (ProfValue == 0) { lcPrintRowProfit = ""; }
                // Character 10 ends this line inside the string, so later lines can be appended
                // and all of them written by the single call below.
                lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikeend + (char)10;

                // The loss-square line appears only when at least one row lost money; the label
                // padding and the 150 or 156 width depend on the same three cases as the total
                // row.
                if (TotMarketValue < 0)
                {
                    if (TotalExchPerClient == 1)
                    {
                        lnPlineno++;
                        lcPrintRowProfit = lcPrintRowProfit +
                                        lcDoubstrikestart +
                                        "                       TOTAL LOSS SQUARE :  ";
                        lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((TotMarketValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(TotMarketValue)).PadLeft(150).Substring(0, 150) : string.Format("{0:####0.00}", TotMarketValue)).PadLeft(150).Substring(0, 150);
                        lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikeend + (char)10;
                    }
                    else if (lbClientTotal == false)
                    {
                        lnPlineno++;
                        lcPrintRowProfit = lcPrintRowProfit +
                                        lcDoubstrikestart +
                                        "                 TOTAL LOSS SQUARE :  ";
                        lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((TotMarketValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(TotMarketValue)).PadLeft(156).Substring(0, 156) : string.Format("{0:####0.00}", TotMarketValue)).PadLeft(156).Substring(0, 156);
                        lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikeend + (char)10;
                    }
                    else
                    {
                        lnPlineno++;
                        lcPrintRowProfit = lcPrintRowProfit +
                                        lcDoubstrikestart +
                                        "                       TOTAL LOSS SQUARE :  ";
                        lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((TotMarketValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(TotMarketValue)).PadLeft(150).Substring(0, 150) : string.Format("{0:####0.00}", TotMarketValue)).PadLeft(150).Substring(0, 150);
                        lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikeend + (char)10;
                    }

                    // The close-square line is added only for block subtotals, not client totals,
                    // and only when the first row's BookType, upper-cased invariantly, is not
                    // "TRADING".
                    if (lbClientTotal == false)
                        if (!pobjNotProfitLossDerEntity[0].BookType.ToUpperInvariant().Equals("TRADING"))
                        {
                            double d1 = 0;
                            double d2 = 0;
                            double d3 = 0;
                            double d4 = 0;
                            lnPlineno++;
                            lcPrintRowProfit = lcPrintRowProfit +
                                            lcDoubstrikestart +
                                            "                  TOTAL LOSS SQUARE : CLOSE SQUARE :";
                            // Close square: sum of NetValue over rows whose NetQty is 0, rounded
                            // to 2 decimals and left-aligned in 30 columns, or 30 blanks when
                            // there are none.
                            var myCloseSquare = pobjNotProfitLossDerEntity.Where(x => x.NetQty.Equals(0)).ToList();
                            if (myCloseSquare.Count > 0)
                            {
                                var lINQCloseSquare = myCloseSquare.ToList();
                                double myValCloseSquare = lINQCloseSquare.Select(x => x.NetValue).Sum();
                                d1 = Math.Round(myValCloseSquare, 2);
                                lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((d1 == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(d1)).PadRight(30).Substring(0, 30) : string.Format("{0:####0.00}", d1)).PadRight(30).Substring(0, 30);
                            }
                            else
                                lcPrintRowProfit = lcPrintRowProfit + "".PadLeft(30).Substring(0, 30);

                            lcPrintRowProfit = lcPrintRowProfit + " ";
                            double OpenPositionValue = 0;
                            // Open position: sum of NetValue over rows with nonzero NetQty, shown
                            // the same way.
                            var myOpenPosition = pobjNotProfitLossDerEntity.Where(x => x.NetQty != 0).ToList();
                            if (myOpenPosition.Count > 0)
                            {
                                var lINQOpenPosition = myOpenPosition.ToList();
                                double myValOpenPosition = lINQOpenPosition.Select(x => x.NetValue).Sum();
                                d2 = Math.Round(myValOpenPosition, 2);
                                lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((d2 == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(d2)).PadRight(30).Substring(0, 30) : string.Format("{0:####0.00}", d2)).PadRight(30).Substring(0, 30);
                            }
                            else
                                lcPrintRowProfit = lcPrintRowProfit + "".PadLeft(30).Substring(0, 30);
                            // Adds NetValue with its sign flipped for rows with negative NetQty.
                            // Rows (NetQty 10, NetValue 500) and (NetQty -5, NetValue -200) give
                            // an open position of 300 but an OpenPositionValue of 700.
                            for (int i = 0; i < myOpenPosition.Count; i++)
                            {
                                if (myOpenPosition[i].NetQty < 0)
                                {
                                    OpenPositionValue += myOpenPosition[i].NetValue * -1;
                                }
                                else
                                {
                                    OpenPositionValue += myOpenPosition[i].NetValue;
                                }
                            }
                            lcPrintRowProfit = lcPrintRowProfit + " ";
                            lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((OpenPositionValue == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(OpenPositionValue)).PadRight(25).Substring(0, 25) : string.Format("{0:####0.00}", OpenPositionValue)).PadRight(25).Substring(0, 25);
                            lcPrintRowProfit = lcPrintRowProfit + "".PadLeft(10).Substring(0, 10);
                            lcPrintRowProfit = lcPrintRowProfit + "  ";
                            d4 = d3 + d1;
                            lcPrintRowProfit = lcPrintRowProfit + Convert.ToString((d4 == 0) ? "" : (CurrUserObj.IgnoreDecimal == true) ? Convert.ToString(Math.Round(d4)).PadRight(25).Substring(0, 25) : string.Format("{0:####0.00}", d4)).PadRight(25).Substring(0, 25);
                            lcPrintRowProfit = lcPrintRowProfit + lcDoubstrikeend + (char)10;
                        }

                }

                // Writes all accumulated total lines at once.
                WritetoFile(lnSameLine, lcPrintRowProfit);
                // When the page is already full, the closing rule is skipped and the caller's
                // following page check starts a new page.
                if (lnPlineno >= lnPgbreak) { return; }
                // Dashed rule closing the total; it is counted as one line.
                WritetoFile(1, new string('-', 181));
                lnPlineno++;
            }

            /// <summary>
            /// Delegates the break to the inherited GetPageBreak at width 181. Callers then bump
            /// lnPageno, reprint the header and reset lnPlineno themselves.
            /// </summary>
            void PrintPageBreak()
            {
                this.GetPageBreak(lcPrintLine, 181, true);
            }
        }
    }
}
