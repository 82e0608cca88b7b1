/*
 * Prints a fixed-width, text-mode stamp duty report from a list of cash segment rows, in one of
 * two layouts chosen by an option string. PrintCashBody groups the rows by exchange code and, for
 * each requested copy, writes a heading, one line per row and a total line per group through the
 * inherited writing helpers, then flushes and closes the inherited writer. The two private heading
 * methods fill the inherited heading fields and pass them to GetHeading. PrintFooterClear ends the
 * page before a repeated heading once the line counter reaches the page-break limit. The page and
 * line counters are inherited state that all these calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
namespace BLL
{
    /// <summary>
    /// Builds on DosPrinting, whose counters, heading fields and output writer every method here
    /// reads or sets.
    /// </summary>
    public class dosStampChargesReportCash : DosPrinting
    {
        /// <summary>
        /// User passed to the constructor; PrintHeading1 reads its FinancialYear for the second
        /// layout's heading.
        /// </summary>
        private modUser mCurrUserObj;
        Double lnBPpageno = 0;
        public dosStampChargesReportCash(modUser currUser)
        {
            CurrUserObj = currUser;
        }
        private modUser CurrUserObj { get => mCurrUserObj; set => mCurrUserObj = value; }

        #region Cash Report starts
        /// <summary>
        /// Writes the report for the rows in _listcashSeg: "FIRST" selects the delivery ledger
        /// layout and "SECOND" the per-row turnover layout. Date and Time go to the heading
        /// methods, where "N" sets the run-date and run-time flags. Any other option writes nothing
        /// but still flushes and closes SW.
        /// </summary>
        public void PrintCashBody(List<modCashSegment> _listcashSeg, string Date, string Time, string StartDate, string EndDate, string OptionName, string COState)
        {
            string lcStamp = "";
            int i = 0, j = 0, lnSerial = 0, ln_Serial = 0;
            Double Turnover = 0, TotValue = 0, Roundoff = 0, PurchaseValue = 0, SalesValue = 0, JobTotalValue = 0, DelStamp = 0, JobStamp = 0, TotStamp = 0;
            if (OptionName == "FIRST")
            {
                _listcashSeg = _listcashSeg.OrderBy(p => p.CBOOKTYPECODE).ThenBy(p => p.NSETTLEMENT).ToList();
                // Every row gets Serial 1; the printed serial comes from ln_Serial instead, which
                // restarts at 1 for each exchange code.
                lnSerial = 1;
                for (i = 0; i < _listcashSeg.Count; i++) _listcashSeg[i].Serial = lnSerial;
                lnPageno = 0; Turnover = 0; TotValue = 0; Roundoff = 0; PurchaseValue = 0; SalesValue = 0; JobTotalValue = 0; DelStamp = 0; JobStamp = 0; TotStamp = 0; ln_Serial = 1;
                GetOptionSelect(false, "");
                // One pass per copy, with tnTotcopies read after GetOptionSelect; the line and
                // page counters are reset at the start of each pass.
                for (j = 0; j <= tnTotcopies - 1; j++)
                {
                    lnPlineno = 10; tnPageskip = 0; lnBPpageno = 0;
                    // Distinct exchange codes, in the order they first appear in the sorted list;
                    // each one is printed as its own block starting with a fresh heading.
                    var statement = _listcashSeg.GroupBy(p => new { CExchCode = p.CExchCode }).Select(m => m.Key);
                    lnPageno = 1;
                    foreach (var rcust in statement)
                    {
                        ln_Serial = 1;
                        PrintHeadingLedger(Date, Time, StartDate, EndDate);
                        lnPlineno = 10;
                        var _listParam = _listcashSeg.Where(p => p.CExchCode.Equals(rcust.CExchCode)).ToList();
                        string lcReport = lcHeaderstart + "EXCHANGE CODE : " + rcust.CExchCode.PadRight(20) + "";
                        lnPlineno = lnPlineno + 2;
                        WritetoFile(lnSameLine, lcReport);
                        // Inside a block, rows are sorted by CBookType rather than the
                        // CBOOKTYPECODE used for the whole list, then by settlement.
                        _listParam = _listParam.OrderBy(p => p.CBookType).ThenBy(p => p.NSETTLEMENT).ToList();
                        foreach (var row in _listParam)
                        {

                            // When the line counter reaches lnPgbreak, the page is ended, the page
                            // number advanced and the heading repeated before the row; the counter
                            // then restarts at 10, the same value set after every heading.
                            if ((lnPlineno >= lnPgbreak))
                            {
                                PrintFooterClear();
                                lnPageno = lnPageno + 1;
                                PrintHeadingLedger(Date, Time, StartDate, EndDate);
                                lnPlineno = 10;
                            }
                            llBottomconfirmation = false;
                            // Rows whose trimmed state equals COState get stamp code B and all
                            // others C; COState is compared as given, without trimming.
                            if (COState.Equals(Convert.ToString(row.CSTATE).Trim())) lcStamp = "B"; else lcStamp = "C";
                            // Each amount is formatted with two decimals, stripped of commas,
                            // right-aligned and cut to its column width. A value longer than the
                            // width keeps its leftmost characters, e.g. 12345678901234.56 (17
                            // characters) in the 16-wide turnover column prints as
                            // 12345678901234.5. NJOBTOTALVALUE fills both job total columns.
                            string lcReport1 = "|" + Convert.ToString(ln_Serial).Trim().PadLeft(6) + "|" + Convert.ToString(row.CBookType).Trim().PadRight(15) + "|" + Convert.ToString(row.NSETTLEMENT).Trim().PadLeft(7) + "|" + lcStamp.PadRight(5) + "|" + row.NDELTURNOVER.ToString("#0.00").Replace(",", "").PadLeft(16).Substring(0, 16) + "|" + row.NTOTALVALUE.ToString("#0.00").Replace(",", "").PadLeft(14).Substring(0, 14) + "|" + row.NDELROUNDOFF.ToString("#0.00").Replace(",", "").PadLeft(13).Substring(0, 13) + "|" + row.NPURCHASEVALUE.ToString("#0.00").Replace(",", "").PadLeft(12).Substring(0, 12) + "|" + row.NSALESVALUE.ToString("#0.00").Replace(",", "").PadLeft(14).Substring(0, 14) + "|" + row.NJOBTOTALVALUE.ToString("#0.00").Replace(",", "").PadLeft(14).Substring(0, 14) + "|" + row.NJOBTOTALVALUE.ToString("#0.00").Replace(",", "").PadLeft(13).Substring(0, 13) + "|" + row.NDELSTAMP.ToString("#0.00").Replace(",", "").PadLeft(10).Substring(0, 10) + "|" + row.NJOBSTAMP.ToString("#0.00").Replace(",", "").PadLeft(7).Substring(0, 7) + "|" + row.NTOTSTAMP.ToString("#0.00").Replace(",", "").PadLeft(8).Substring(0, 8) + "|";
                            // Running totals for the current exchange code, printed in the
                            // subtotal line and reset right after it.
                            Turnover += row.NDELTURNOVER;
                            TotValue += row.NTOTALVALUE;
                            Roundoff += row.NDELROUNDOFF;
                            PurchaseValue += row.NPURCHASEVALUE;
                            SalesValue += row.NSALESVALUE;
                            JobTotalValue += row.NJOBTOTALVALUE;
                            DelStamp += row.NDELSTAMP;
                            JobStamp += row.NJOBSTAMP;
                            TotStamp += row.NTOTSTAMP;
                            WritetoFile(lnSameLine, lcReport1);
                            lnPlineno = lnPlineno + 1;
                            ln_Serial++;
                        }
                        string lcReport2 = PrintLine("-", 170) + "|";
                        // The subtotal line follows a 170-dash rule and pads the totals to fixed
                        // widths without cutting them.
                        lcReport2 += "SUB TOTAL ".PadRight(39) + "|" + Convert.ToString(Turnover.ToString("#0.00")).PadLeft(16) + "|" + Convert.ToString(TotValue.ToString("#0.00")).PadLeft(16) + "|" + Convert.ToString(Roundoff.ToString("#0.00")).PadLeft(15) + "|" + Convert.ToString(PurchaseValue.ToString("#0.00")).PadLeft(14) + "|" + Convert.ToString(SalesValue.ToString("#0.00")).PadLeft(16) + "|" + Convert.ToString(JobTotalValue.ToString("#0.00")).PadLeft(17) + "|" + Convert.ToString(JobTotalValue.ToString("#0.00")).PadLeft(16) + "|" + Convert.ToString(DelStamp.ToString("#0.00")).PadLeft(10) + "|" + Convert.ToString(JobStamp.ToString("#0.00")).PadLeft(7) + "|" + Convert.ToString(TotStamp.ToString("#0.00")).PadLeft(7) + "|";
                        WritetoFile(lnSameLine, lcReport2.Replace(",", ""));
                        // Resetting here limits each subtotal to its own exchange code's rows,
                        // also on later copies.
                        TotStamp = JobStamp = DelStamp = TotValue = JobTotalValue = SalesValue = PurchaseValue = Roundoff = Turnover = 0;
                        lnPageno = lnPageno + 1;
                        // Each block ends with a rule and a form feed, so the next exchange code
                        // starts on a new page.
                        WritetoFile(1, new string('-', 170) + "\f");
                    }
                }
            }
            else if (OptionName == "SECOND")
            {
                Double TotalTurn = 0, TotalMsa = 0, TotalValue = 0, TotalTturn = 0, TotalPrem = 0;
                // Rows stay in exchange-code order, and grouping keeps their list order inside
                // each code.
                _listcashSeg = _listcashSeg.OrderBy(p => p.CExchCode).ToList();
                GetOptionSelect(false, "");
                for (j = 0; j <= tnTotcopies - 1; j++)
                {
                    lnPlineno = 10; tnPageskip = 0; lnBPpageno = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 10;
                        lnPageno = 1;
                    }
                    var statement = _listcashSeg.GroupBy(p => new { CExchCode = p.CExchCode }).Select(m => m.Key);
                    // The heading is printed once per copy here, not once per exchange code as in
                    // the first layout.
                    PrintHeading1(Date, Time, StartDate, EndDate);
                    string lcReport = "";
                    foreach (var rcust in statement)
                    {
                        lcReport = "";
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0; lnPageno = 1;
                        }
                        var _listParam = _listcashSeg.Where(p => p.CExchCode == rcust.CExchCode).ToList();
                        // Rows of a group are appended to one string, which is written together
                        // with the group's total in a single WritetoFile call.
                        foreach (var rcust1 in _listParam)
                        {
                            if ((lnPlineno >= lnPgbreak))
                            {
                                lnPageno += 1;
                                PrintFooterClear();
                                PrintHeading1(Date, Time, StartDate, EndDate);
                                lnPlineno = 0;
                            }
                            llBottomconfirmation = false;
                            // Each row ends with a form feed. The trade date prints as day, month
                            // and two-digit year joined by dots, padded to 13; PadLeft(4) after
                            // PadRight(10) or PadRight(13) changes nothing because the text is
                            // already longer than 4.
                            lcReport = lcReport + "|" + Convert.ToString(rcust.CExchCode).Trim().PadRight(10).PadLeft(4) + "|" + rcust1.TRDATE.ToString("dd.MM.yy").PadRight(13).PadLeft(4) + "|" + rcust1.CSTATE.Trim().PadRight(25) + "|" + rcust1.COWNACCOUNT.Trim().PadRight(13) + "|" + rcust1.NFUTURNOVER.ToString("#0.00").PadRight(0).PadLeft(19).Substring(0, 19) + "|" + rcust1.NPREMTURNOVER.ToString("#0.00").PadRight(0).PadLeft(19).Substring(0, 19) + "|" + rcust1.NEXVALUE.ToString("#0.00").PadRight(0).PadLeft(18).Substring(0, 18) + "|" + rcust1.NTOTALTURNOVER.ToString("#0.00").PadRight(0).PadLeft(19).Substring(0, 19) + "|" + rcust1.NSTAMPCHARGES.ToString("#0.00").PadRight(0).PadLeft(13).Substring(0, 13) + "|" + "\f";
                            // Totals cover the current exchange code only and are reset after its
                            // total line.
                            TotalTurn += rcust1.NTOTALTURNOVER;
                            TotalMsa += rcust1.NSTAMPCHARGES;
                            TotalValue += rcust1.NEXVALUE;
                            TotalTturn += rcust1.NFUTURNOVER;
                            TotalPrem += rcust1.NPREMTURNOVER;
                        }
                        lcReport = lcReport + PrintLine("-", 160) + "|" + "\f";
                        // The label is padded to 65 characters and the five sums to fixed widths
                        // without truncation.
                        lcReport = lcReport + "TOTAL  :".PadRight(65) + TotalTturn.ToString("#0.00").PadLeft(20) + TotalPrem.ToString("#0.00").PadLeft(20) + TotalValue.ToString("#0.00").PadLeft(19) + TotalTurn.ToString("#0.00").PadLeft(20) + TotalMsa.ToString("#0.00").PadLeft(14) + "|" + "\f";
                        TotalPrem = TotalMsa = TotalValue = TotalTurn = TotalTturn = 0;
                        WritetoFile(lnSameLine, lcReport);
                        // The line counter advances once per group write, not once per row.
                        lnPlineno = lnPlineno + 1;
                        WritetoFile(1, new string('-', 160) + "\f");
                    }
                }
            }
            // Reached after either layout or an unknown option, so the inherited writer is flushed
            // and closed at the end of every call.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Sets the first layout's report number, title, date range and two-line column heading,
        /// then passes them to GetHeading with a width of 170.
        /// </summary>
        private void PrintHeadingLedger(string Date, string Time, string StartDate, string EndDate)
        {
            lcReportnumber = "REPORT NO:: BRH/RHDR/DEL/02  ";
            lcReportHeading = new string(' ', 30) + "CONSOLIDATED STAMP DUTY COLLECTED REPORT IN DELIVERY ON ";
            lcDateFrom = "FROM " + StartDate + " TO " + EndDate;
            lcDataHeading = "S.No.| BOOKTYPE |  SETTL  |STATE|TURNOVER    |PAID VALUE    |ROUNDOFF |PURCHASE    |SALES       |JOB.TOT VALUE|JOB.TOTALVALUE|TOT.STAMP|JOB.STP| TOT.STP |\n";
            lcDataHeading += "               ON DEL.OF|        |     |  STATE     |   G.TOTAL    |         |SAUDA VALUE |SAUDA VALUE |  PASSING    |   G.TOTAL    |         |       |         |\n";
            // Each flag is set to true only when its argument is exactly "N".
            if (Date == "N") gcSetUpRunDate = true; else gcSetUpRunDate = false;
            if (Time == "N") gcSetUpRunTime = true; else gcSetUpRunTime = false;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 170, true, true, false, false);
        }
        /// <summary>
        /// Repeats Char count times; a count of zero or less returns an empty string, e.g.
        /// PrintLine("-", 3) gives "---".
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string Srt = string.Empty;
            for (int i = 0; i < count; i++)
            {
                Srt += Char;
            }
            return Srt;
        }
        /// <summary>
        /// Puts the user's financial year and the date range into lcReportHeading, so lcDateFrom is
        /// set to null; the two column heading lines are appended to lcDataHeading and the width
        /// passed is 160.
        /// </summary>
        private void PrintHeading1(string Date, string Time, string StartDate, string EndDate)
        {
            lcReportnumber = "REPORT NO:: BRH/RHDR/DEL/02  ";
            lcReportHeading = "FINANCIAL YEAR :" + CurrUserObj.FinancialYear + "\n";
            lcReportHeading = lcReportHeading + "FROM " + StartDate + " TO " + EndDate + "\n";
            lcDataHeading = lcDataHeading + "S.No.|  EXCHANGE  |  TRADE  |       |  OWN       | FUTURE TURN-   | PREMIUM        |  EXERCISE    | TOTAL TURN-| STAMP |     |\n";
            lcDataHeading = lcDataHeading + "    |    CODE    |   DATE  | ST    | ACCOUNT    |    OVER        |   TURNOVER     |    VALUE     |    OVER    |CHARGES| SEQ |\n";
            lcDateFrom = null;
            if (Date == "N") gcSetUpRunDate = true; else gcSetUpRunDate = false;
            if (Time == "N") gcSetUpRunTime = true; else gcSetUpRunTime = false;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 160, false, true, false, false);
        }
        /// <summary>
        /// Ends the current page through GetPageBreak with an empty text and width 165 before a
        /// heading is repeated.
        /// </summary>
        private void PrintFooterClear()
        {
            GetPageBreak("", 165, true);
        }
        #endregion
    }

}
