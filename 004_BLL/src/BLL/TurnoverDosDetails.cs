/*
 * Builds fixed-width text reports through the inherited DosPrinting helpers: a per-client
 * collateral report drawn from four lists, and a turnover report whose layout depends on an option
 * code. Each PrintBody overload runs once per requested copy and walks the distinct clients in its
 * input. For each client it writes a header, then pads or cuts every field to a fixed column width
 * and writes each row through WritetoFile. Page position lives in the inherited counters lnPlineno
 * and lnPageno: the header methods set lnPlineno to 12 + lnExtraline, row loops advance it, and a
 * page is closed and a new header printed once it reaches lnPgbreak. Reporttype must be set before
 * GetHeader or GetEndText runs because both branch on it, and each PrintBody ends by flushing and
 * closing the inherited writer SW.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BLL
{
    public class TurnoverDosDetails : DosPrinting
    {
        /// <summary>
        /// User handed to GetRundate at the start of each PrintBody; it is kept for the lifetime of
        /// the instance.
        /// </summary>
        private Model.modUser CurrUserObj;
        /// <summary>
        /// Option code stored by the turnover PrintBody, which recognises EQ, CM, CD and FO.
        /// GetHeader and GetEndText read it; the collateral PrintBody never sets it, so there
        /// GetEndText uses width 153 unless an earlier call left it at EQ.
        /// </summary>
        private string Reporttype = string.Empty;
        private double lnBrokerageTotal = 0.00;
        /// <summary>
        /// Brokerage subtotal for one exchange/book-type group in the CM and CD layouts; it is
        /// cleared after each group's total line is written.
        /// </summary>
        private double lnBrokerage = 0.00;
        /// <summary>
        /// Running subtotal shared by all turnover layouts: NAMOUNT per transaction date for EQ,
        /// and NTOTALVOL per exchange/book-type group for CM, CD and FO. Each group resets it to
        /// zero after use, so the next group starts clean.
        /// </summary>
        private double lnTotal = 0.00;

        /// <summary>
        /// Only stores the user; the option and run-date calls happen later inside each PrintBody.
        /// </summary>
        public TurnoverDosDetails(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Prints the collateral report: for each copy and each distinct client, a client header
        /// followed by up to four tables from _listSebimtf, _listFundMTM, _listColl and
        /// _listTodaySell. A table is printed only when its list holds rows whose trimmed
        /// CCLIENTCODE equals the client's trimmed OOWNCODE, so a client with no matching rows
        /// still gets its header. Pagebrk == 1 closes the page whenever the client code changes.
        /// </summary>
        public void PrintBody(List<Model.getClientlisttable> _ClientMaster, List<Model.ModSebimtf> _listSebimtf, List<Model.ModCollateral> _listColl, List<Model.ModFundMTM> _listFundMTM, List<Model.ModtblTdaysell> _listTodaySell, int Pagebrk)
        {
            // Both inherited setup calls run before the copy loop reads tnTotcopies.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string printLine = string.Empty;
            string Colname = string.Empty;

            // One full pass per copy; a tnTotcopies of 0 or less writes no body, only the closing
            // text after the loop.
            for (int tnLoopcopies = 0; tnLoopcopies <= tnTotcopies - 1; tnLoopcopies++)
            {
                // Page counters restart for every copy, so each copy numbers its pages from 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                llBottomconfirmation = false;
                // Previous client's code, used only when Pagebrk is 1; empty means no client has
                // been printed yet in this copy, so the first client never triggers a break.
                string lcUcc = string.Empty;
                // GroupBy on the trimmed code followed by First keeps one record per client in
                // order of first appearance, so duplicate client rows produce a single header.
                foreach (var _ClientObj in _ClientMaster.GroupBy(cd => cd.OOWNCODE.Trim()).Select(cg => cg.First()))
                {
                    if (Pagebrk == 1)
                    {
                        if (lcUcc != string.Empty)
                        {
                            if (lcUcc != _ClientObj.OOWNCODE)
                            {
                                // Closes the current page at width 156 and moves to the next page
                                // number before the new client's header is printed.
                                GetPageBreak(lcPrintLine, 156, true);
                                lnPlineno = 0;
                                lnPageno = lnPageno + 1;
                            }
                        }
                        lcUcc = _ClientObj.OOWNCODE;
                    }

                    // Printed for every client whatever Pagebrk is; it also sets lnPlineno to 12 +
                    // lnExtraline, so the zero assigned after a break does not survive.
                    GetHeaderSEBIMTF(_ClientObj);

                    // The check keeps a client with no rows in this list from getting even the
                    // column frame.
                    if (_listSebimtf.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()).Count() > 0)
                    {
                        // Frame of three writes (rule, column dividers, rule) is counted as four
                        // lines in lnPlineno.
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 270));
                        printLine = lcCpi12 + lcCondensemode + "|           |           |                 |" + lcCpi12 + lcCondensemode + "|          |            |                |                    |                   |                   |                   |                   |                   |                   |                   |                     |                      |                   |";
                        WritetoFile(lnSameLine, printLine);
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 270));
                        lnPlineno = lnPlineno + 4;

                        // Rows keep the list's order; the filter is re-run over the whole list for
                        // each client.
                        foreach (var _TodayObj in _listSebimtf.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()))
                        {
                            // Checked before every row so no row starts at or past lnPgbreak; a
                            // break reprints the client header but not this table's column frame.
                            Checkpagebreak(_ClientObj);
                            // Each numeric field that equals 0 prints as blanks; any other value
                            // gets two decimals under the invariant culture, is right-aligned by
                            // PadLeft and is cut to the column width by Substring. For example
                            // 1234.5 becomes "1234.50" padded to 15 characters, while a
                            // 16-character value such as 1234567890123.45 keeps only its first 15
                            // characters and loses the last decimal.
                            printLine = lcCpi12 + lcCondensemode + ((Convert.ToDouble(_TodayObj.NFINALBALANCE) != 0) ? Convert.ToDouble(_TodayObj.NFINALBALANCE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NSEBIMTFCOLLATERAL) != 0) ? Convert.ToDouble(_TodayObj.NSEBIMTFCOLLATERAL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NT1POSITION) != 0) ? Convert.ToDouble(_TodayObj.NT1POSITION).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(16).Substring(0, 16) + "|" +

                                                  ((Convert.ToDouble(_TodayObj.NFOMARGIN) != 0) ? Convert.ToDouble(_TodayObj.NFOMARGIN).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +

                                                  ((Convert.ToDouble(_TodayObj.NFUNDEDSTOCKS) != 0) ? Convert.ToDouble(_TodayObj.NFUNDEDSTOCKS).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +

                                                  ((Convert.ToDouble(_TodayObj.NSEBIMTFMTM) != 0) ? Convert.ToDouble(_TodayObj.NSEBIMTFMTM).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(19).Substring(0, 19) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NSELLVAL) != 0) ? Convert.ToDouble(_TodayObj.NSELLVAL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(18).Substring(0, 18) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NACTGROSSEXPOSURE) != 0) ? Convert.ToDouble(_TodayObj.NACTGROSSEXPOSURE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NTLESS1POSITION) != 0) ? Convert.ToDouble(_TodayObj.NTLESS1POSITION).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NNETEXPOSURE) != 0) ? Convert.ToDouble(_TodayObj.NNETEXPOSURE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(24).Substring(0, 24) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NCOMFORTPER) != 0) ? Convert.ToDouble(_TodayObj.NCOMFORTPER).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NCOMFORTVALUE) != 0) ? Convert.ToDouble(_TodayObj.NCOMFORTVALUE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NMTFBALANCE) != 0) ? Convert.ToDouble(_TodayObj.NMTFBALANCE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NOTHERBALANCE) != 0) ? Convert.ToDouble(_TodayObj.NOTHERBALANCE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +

                                                  ((Convert.ToDouble(_TodayObj.NVARMARGIN) != 0) ? Convert.ToDouble(_TodayObj.NVARMARGIN).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                  ((Convert.ToDouble(_TodayObj.NSHORTFALLAMT) != 0) ? Convert.ToDouble(_TodayObj.NSHORTFALLAMT).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "| ";
                            WritetoFile(lnSameLine, printLine);

                            lnPlineno = lnPlineno + 1;
                        }

                        // Closing rule, then a page check so the next table does not begin on a
                        // full page.
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 270));
                        lnPlineno = lnPlineno + 1;
                        Checkpagebreak(_ClientObj);
                    }

                    // Fund MTM table: the same frame-then-rows pattern at 151 columns, with every
                    // line prefixed by lcCondensemode only.
                    if (_listFundMTM.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()).Count() > 0)
                    {
                        WritetoFile(1, lcCondensemode + new string('-', 151));
                        printLine = lcCondensemode + "|            |              |             |" + lcCondensemode + "|             |              |             |             |                    |";
                        WritetoFile(lnSameLine, printLine);
                        WritetoFile(1, lcCondensemode + new string('-', 151));
                        lnPlineno = lnPlineno + 4;

                        foreach (var _FundMTMObj in _listFundMTM.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()))
                        {
                            Checkpagebreak(_ClientObj);
                            // Codes and names are left-aligned with PadRight and cut to 10 and 16
                            // characters. NVALFACTOR and NELMRATE use "#0.00#####", which keeps at
                            // least two and up to seven decimals (0.125 prints "0.125", 2 prints
                            // "2.00"); NTTIMES and NSEBIMTFMARKETVALUE always show four.
                            printLine = lcCondensemode + Convert.ToString(_FundMTMObj.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + "|" +
                                                     Convert.ToString(_FundMTMObj.CSCRIPNAME).Trim().PadRight(16).Substring(0, 16) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NMARKETRATE) != 0) ? Convert.ToDouble(_FundMTMObj.NMARKETRATE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NVALFACTOR) != 0) ? Convert.ToDouble(_FundMTMObj.NVALFACTOR).ToString("#0.00#####", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NELMRATE) != 0) ? Convert.ToDouble(_FundMTMObj.NELMRATE).ToString("#0.00#####", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NTTIMES) != 0) ? Convert.ToDouble(_FundMTMObj.NTTIMES).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NSEBIMTFMARKETVALUE) != 0) ? Convert.ToDouble(_FundMTMObj.NSEBIMTFMARKETVALUE).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NSEBIMTFTODEL) != 0) ? Convert.ToDouble(_FundMTMObj.NSEBIMTFTODEL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NOSSTOCK) != 0) ? Convert.ToDouble(_FundMTMObj.NOSSTOCK).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NSEBIMTFDEMATCOST) != 0) ? Convert.ToDouble(_FundMTMObj.NSEBIMTFDEMATCOST).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                                     ((Convert.ToDouble(_FundMTMObj.NSEBIMTFMTM) != 0) ? Convert.ToDouble(_FundMTMObj.NSEBIMTFMTM).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(19).Substring(0, 19) + "| ";
                            WritetoFile(lnSameLine, printLine);
                            lnPlineno = lnPlineno + 1;
                        }

                        WritetoFile(1, lcCondensemode + new string('-', 151));
                        lnPlineno = lnPlineno + 1;
                        Checkpagebreak(_ClientObj);
                    }

                    // Collateral table at 141 columns; its lines carry no mode prefix, unlike the
                    // two tables above.
                    if (_listColl.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()).Count() > 0)
                    {
                        WritetoFile(1, new string('-', 141));
                        printLine = "|          |              |             |        |             |              |             |              |            |           |            |";
                        WritetoFile(lnSameLine, printLine);
                        WritetoFile(1, new string('-', 141));
                        lnPlineno = lnPlineno + 4;

                        foreach (var _CollateralObj in _listColl.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()))
                        {
                            Checkpagebreak(_ClientObj);
                            // Valuation factors and the collateral quantity use "#0.0000", so 0.5
                            // prints "0.5000"; the money columns use two decimals.
                            printLine = Convert.ToString(_CollateralObj.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + "|" +
                                        Convert.ToString(_CollateralObj.CSCRIPNAME).Trim().PadRight(16).Substring(0, 16) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NMARKETRATE) != 0) ? Convert.ToDouble(_CollateralObj.NMARKETRATE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NVALFACTOR) != 0) ? Convert.ToDouble(_CollateralObj.NVALFACTOR).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NELMRATE) != 0) ? Convert.ToDouble(_CollateralObj.NELMRATE).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NPERSONALVALFACTOR) != 0) ? Convert.ToDouble(_CollateralObj.NPERSONALVALFACTOR).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATQTY) != 0) ? Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATQTY).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATERAL) != 0) ? Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATERAL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                        ((Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATBVAL) != 0) ? Convert.ToDouble(_CollateralObj.NSEBIMTFCOLLATBVAL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(21).Substring(0, 21) + "| ";
                            WritetoFile(lnSameLine, printLine);
                            lnPlineno = lnPlineno + 1;
                        }

                        WritetoFile(1, new string('-', 141));
                        lnPlineno = lnPlineno + 1;
                        Checkpagebreak(_ClientObj);
                    }

                    // _listTodaySell table at 67 columns, with the same row and page-check pattern
                    // as the tables above.
                    if (_listTodaySell.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()).Count() > 0)
                    {
                        WritetoFile(1, new string('-', 67));
                        printLine = "|          |              |         |";
                        WritetoFile(lnSameLine, printLine);
                        WritetoFile(1, new string('-', 67));
                        lnPlineno = lnPlineno + 4;

                        foreach (var _TodaySellObj in _listTodaySell.Where(c => c.CCLIENTCODE.Trim() == _ClientObj.OOWNCODE.Trim()))
                        {
                            Checkpagebreak(_ClientObj);
                            // Quantity prints with four decimals, rate and sell value with two,
                            // each in a 12-wide right-aligned column.
                            printLine = Convert.ToString(_TodaySellObj.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + "|" +
                                 Convert.ToString(_TodaySellObj.CSCRIPNAME).Trim().PadRight(16).Substring(0, 16) + "|" +
                                 ((Convert.ToDouble(_TodaySellObj.NQUANTITY) != 0) ? Convert.ToDouble(_TodaySellObj.NQUANTITY).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                 ((Convert.ToDouble(_TodaySellObj.NMARKETRATE) != 0) ? Convert.ToDouble(_TodaySellObj.NMARKETRATE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|" +
                                 ((Convert.ToDouble(_TodaySellObj.NSELLVAL) != 0) ? Convert.ToDouble(_TodaySellObj.NSELLVAL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "| ";
                            WritetoFile(lnSameLine, printLine);
                            lnPlineno += 1;
                        }

                        WritetoFile(1, new string('-', 67));
                        lnPlineno += 1;
                        Checkpagebreak(_ClientObj);
                    }
                }
            }
            // The last page is closed once after all copies and followed by lcPrintLine; this
            // still runs when there are no clients.
            GetEndText();

            WritetoFile(1, lcPrintLine);
            // Flushes pending output and closes SW, so this method must be the last to write
            // through that writer.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Starts a new page when lnPlineno has reached lnPgbreak. It closes the page via
        /// GetEndText, advances the page number and reprints the client header; that header sets
        /// lnPlineno to 12 + lnExtraline, overwriting the zero assigned first.
        /// </summary>
        private void Checkpagebreak(Model.getClientlisttable _ClientObj)
        {
            if (lnPlineno >= lnPgbreak)
            {
                lnPlineno = 0;
                GetEndText();
                lnPageno = lnPageno + 1;
                GetHeaderSEBIMTF(_ClientObj);
            }
        }

        #region
        /// <summary>
        /// Prints the turnover report for Option. Clients are grouped by exact CCLIENTCODE in order
        /// of first appearance, and every client after the first starts on a new page. Each client
        /// gets a client line and then its rows in a layout chosen by Option: EQ groups by
        /// transaction date, while CM, CD and FO group by exchange code and book type, each group
        /// followed by a total line. Any other option prints only the client lines.
        /// </summary>
        public void PrintBody(List<Model.ModTurnoverGridDeSC> _Turnover, string Option)
        {
            // Stored first because GetHeader and GetEndText both read Reporttype.
            Reporttype = Option;

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string printLine = string.Empty;

            string ClientName = string.Empty;
            for (int tnLoopcopies = 0; tnLoopcopies <= tnTotcopies - 1; tnLoopcopies++)
            {
                // The line counter restarts for each copy, and GetHeader below immediately sets it
                // to 12 + lnExtraline.
                lnPlineno = 0;
                tnPageskip = 0;
                if (tnPageskip == 1) lnPlineno = 0;

                GetHeader();
                // False only for the first client, which uses the header printed just above; every
                // later client advances the page number and prints a fresh header.
                bool llNewClientPage = false;
                foreach (var _ClientObj in _Turnover.GroupBy(cd => cd.CCLIENTCODE).Select(cg => cg.First()))
                {
                    if (llNewClientPage)
                    {
                        lnPageno = lnPageno + 1;
                        GetHeader();
                    }
                    llNewClientPage = true;
                    // Exact, case-sensitive match on the untrimmed code, the same key used for the
                    // grouping.
                    var _listTurnOverClient = _Turnover.Where(c => c.CCLIENTCODE.Equals(_ClientObj.CCLIENTCODE)).ToList();
                    // EQ, CM and FO show the name before the code, with the branch only for CM and
                    // FO; any other option, such as CD, shows the code first and no branch.
                    if (Reporttype.Equals("FO") || Reporttype.Equals("CM") || Reporttype.Equals("EQ"))
                    {
                        ClientName = lcHeaderstart + "Client Name: " + _ClientObj.CCLIENTNAME + "  |     Client code: " + _ClientObj.CCLIENTCODE + (Reporttype.Equals("EQ") ? "" : "  |     Branch : " + _ClientObj.CBRANCHCODE) + lcHeaderend + lcCondensemode + lcScripheader;
                    }
                    else { ClientName = lcHeaderstart + "Client code: " + _ClientObj.CCLIENTCODE + "  |     Client Name: " + _ClientObj.CCLIENTNAME + lcHeaderend + lcCondensemode + lcScripheader; }

                    WritetoFile(lnSameLine, ClientName);
                    // The client line counts as three printed lines.
                    lnPlineno = lnPlineno + 3;
                    if (Reporttype.Equals("EQ"))
                    {
                        // One group per distinct DTRANSACTIONDATE in order of first appearance;
                        // rows with the same date need not be adjacent in the input.
                        foreach (var _clientBDate in _listTurnOverClient.GroupBy(c => c.DTRANSACTIONDATE).Select(cg => cg.First()))
                        {
                            var _clientVariant = _listTurnOverClient.Where(c => c.DTRANSACTIONDATE.Equals(_clientBDate.DTRANSACTIONDATE)).ToList();
                            // Counts the rows in this date group; the day total below is printed
                            // only when the count exceeds 2.
                            int count = 0;
                            foreach (var _TurnObj in _clientVariant)
                            {

                                count++;
                                // A break inside a date group reprints the header plus a shorter
                                // client line (name and code only, without lcHeaderend or
                                // lcCondensemode) so continued rows stay labelled.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetEndText();
                                    lnPageno = lnPageno + 1;
                                    GetHeader();
                                    ClientName = lcHeaderstart + "Client Name: " + _TurnObj.CCLIENTNAME + "  |     Client code: " + _TurnObj.CCLIENTCODE + lcScripheader;
                                    WritetoFile(lnSameLine, ClientName);
                                    lnPlineno = lnPlineno + 3;
                                }
                                llBottomconfirmation = false;

                                // DTRANSACTIONDATE is formatted with "dd-MMM-yy" without a format
                                // provider, so the month abbreviation follows the current culture,
                                // while every numeric column uses the invariant culture. Example:
                                // a quantity of 25 prints "25.0000" in an 8-wide column, and a
                                // rate of 101.5 prints "101.50" in an 11-wide one.
                                printLine = lcCondensemode +
                                             Convert.ToDateTime(_TurnObj.DTRANSACTIONDATE).ToString("dd-MMM-yy").Trim().PadRight(10).Substring(0, 10) + "|" +
                                             Convert.ToString(_TurnObj.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + "|" +
                                             Convert.ToString(_TurnObj.CSCRIPNAME).Trim().PadRight(16).Substring(0, 16) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NSTRIKEPRICE) != 0) ? Convert.ToDouble(_TurnObj.NSTRIKEPRICE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + "|" +
                                             Convert.ToString(_TurnObj.COPTIONTYPE).Trim().PadRight(3).Substring(0, 3) + "|" +
                                             Convert.ToString(_TurnObj.CEXCHCODE).Trim().PadRight(4).Substring(0, 4) + "|" +
                                             Convert.ToString(_TurnObj.CBOOKTYPE).Trim().PadRight(16).Substring(0, 16) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NVALLAN) != 0) ? Convert.ToDouble(_TurnObj.NVALLAN).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + "|" +
                                             Convert.ToString(_TurnObj.CDESCRIPTION).Trim().PadRight(34).Substring(0, 34) + "|" +
                                             Convert.ToString(_TurnObj.CSPECIALIND).Trim().PadRight(2).Substring(0, 2) + "|" +
                                             Convert.ToString(_TurnObj.CBUYSELL).Trim().PadRight(2).Substring(0, 2) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NMARKETRATE) != 0) ? Convert.ToDouble(_TurnObj.NMARKETRATE).ToString("#0.00#####", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NQUANTITY) != 0) ? Convert.ToDouble(_TurnObj.NQUANTITY).ToString("#0.0000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NFINAL_RAT1) != 0) ? Convert.ToDouble(_TurnObj.NFINAL_RAT1).ToString("#0.00#####", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NAMOUNT) != 0) ? Convert.ToDouble(_TurnObj.NAMOUNT).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NRUNNINGBALANCE) != 0) ? Convert.ToDouble(_TurnObj.NRUNNINGBALANCE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + "|";


                                WritetoFile(lnSameLine, printLine);
                                lnPlineno += 1;
                                // Summed for every row, including dates whose total is never
                                // printed.
                                lnTotal += (Convert.ToDouble(_TurnObj.NAMOUNT));

                            }
                            // Example: a date with 3 rows prints DAY_AMOUNT_TOTAL with their
                            // summed NAMOUNT, while a date with 1 or 2 rows prints no total and
                            // its sum is discarded by the reset below.
                            if (count > 2)
                            {
                                // The rule, the bold total and a second rule are built into one
                                // string and written in a single call counted as three lines.
                                printLine = new string('-', 183) + "|";

                                printLine = printLine + lcCondensemode + Bold_On + "|DAY_AMOUNT_TOTAL" + "".PadLeft(144) +
                                                 "|" + Convert.ToDouble(lnTotal).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) +
                                                 Bold_Off + "|";

                                printLine = printLine + new string('-', 183) + "|";
                                WritetoFile(lnSameLine + 3, printLine);
                                lnPlineno = lnPlineno + 3;
                            }
                            // Reset after every date group whether or not a total was printed, so
                            // sums never carry into the next date.
                            lnTotal = lnBrokerageTotal = 0;
                        }
                    }
                    else if (Reporttype.Equals("CM") || Reporttype.Equals("CD"))
                    {
                        // CM and CD share this layout: one group per exchange code and book type
                        // pair, in order of first appearance.
                        foreach (var _cdObj in _listTurnOverClient.GroupBy(d => new { d.CEXCHCODE, d.CBOOKTYPE }).Select(cg => cg.First()))
                        {
                            var _clientcd = _listTurnOverClient.Where(c => c.CEXCHCODE.Equals(_cdObj.CEXCHCODE) && c.CBOOKTYPE.Equals(_cdObj.CBOOKTYPE)).ToList();
                            foreach (var _TurnObj in _clientcd)
                            {
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetEndText();
                                    lnPageno = lnPageno + 1;
                                    GetHeader();
                                }
                                llBottomconfirmation = false;

                                // NSETTLEMENT goes through Convert.ToString and is right-aligned
                                // in 12 characters; the volume and brokerage columns use two
                                // decimals.
                                printLine = Convert.ToDateTime(_TurnObj.DTRANSACTIONDATE).ToString("dd-MMM-yy").Trim().PadRight(10).Substring(0, 10) + "|" +
                                             Convert.ToString(_TurnObj.CEXCHCODE).Trim().PadRight(5).Substring(0, 5) + "|" +
                                             Convert.ToString(_TurnObj.CBOOKTYPE).Trim().PadRight(14).Substring(0, 14) + "|" +
                                             Convert.ToString(_TurnObj.NSETTLEMENT).Trim().PadLeft(12).Substring(0, 12) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NJOBVOL) != 0) ? Convert.ToDouble(_TurnObj.NJOBVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(19).Substring(0, 19) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NDELVOL) != 0) ? Convert.ToDouble(_TurnObj.NDELVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(16).Substring(0, 16) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NFUTVOL) != 0) ? Convert.ToDouble(_TurnObj.NFUTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NOPTVOL) != 0) ? Convert.ToDouble(_TurnObj.NOPTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NTOTALVOL) != 0) ? Convert.ToDouble(_TurnObj.NTOTALVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NBROKERAGE) != 0) ? Convert.ToDouble(_TurnObj.NBROKERAGE).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|";
                                // Both subtotals grow before the row is written and feed the total
                                // line after the group.
                                lnTotal += (Convert.ToDouble(_TurnObj.NTOTALVOL));
                                lnBrokerage += (Convert.ToDouble(_TurnObj.NBROKERAGE));
                                WritetoFile(lnSameLine, printLine);
                                lnPlineno = lnPlineno + 1;
                            }

                            printLine = new string('-', 153) + "|";

                            // Blank cells fill the leading columns so the two totals land under
                            // the total-volume and brokerage columns.
                            printLine = printLine + lcCondensemode + Bold_On + System.Convert.ToString("").PadRight(5) + "|" +
                                         System.Convert.ToString("").Trim().PadRight(14) + "|" +
                                         System.Convert.ToString("").Trim().PadLeft(12) + "|" +
                                         "".PadLeft(19) + "|" +
                                         "".PadLeft(16) + "|" +
                                         "".PadLeft(17) + "|" +
                                         "".PadLeft(17) + "|" +
                                         Convert.ToDouble(lnTotal).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "|" +
                                         Convert.ToDouble(lnBrokerage).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + "|" +
                                         Bold_Off + "|";

                            printLine = printLine + new string('-', 153) + "|";
                            WritetoFile(lnSameLine + 3, printLine);
                            lnPlineno = lnPlineno + 3;
                            // Cleared so the next exchange/book-type group starts from zero.
                            lnBrokerage = lnTotal = 0;
                        }
                    }
                    else if (Reporttype.Equals("FO"))
                    {
                        // FO groups rows the same way as CM and CD, but its columns show
                        // NCURFUTVOL and NCUROPTVOL in place of delivery volume and brokerage.
                        foreach (var _foObj in _listTurnOverClient.GroupBy(d => new { d.CEXCHCODE, d.CBOOKTYPE }).Select(cg => cg.First()))
                        {
                            var _clientfo = _listTurnOverClient.Where(c => c.CEXCHCODE.Equals(_foObj.CEXCHCODE) && c.CBOOKTYPE.Equals(_foObj.CBOOKTYPE)).ToList();
                            foreach (var _TurnObj in _clientfo)
                            {
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetEndText();
                                    lnPageno = lnPageno + 1;
                                    GetHeader();
                                }
                                llBottomconfirmation = false;

                                printLine = Convert.ToDateTime(_TurnObj.DTRANSACTIONDATE).ToString("dd-MMM-yy").Trim().PadRight(10).Substring(0, 10) + "|" +
                                             Convert.ToString(_TurnObj.CEXCHCODE).Trim().PadRight(5).Substring(0, 5) + "|" +
                                             Convert.ToString(_TurnObj.CBOOKTYPE).Trim().PadRight(14).Substring(0, 14) + "|" +
                                             Convert.ToString(_TurnObj.NSETTLEMENT).Trim().PadLeft(12).Substring(0, 12) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NJOBVOL) != 0) ? Convert.ToDouble(_TurnObj.NJOBVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NFUTVOL) != 0) ? Convert.ToDouble(_TurnObj.NFUTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NOPTVOL) != 0) ? Convert.ToDouble(_TurnObj.NOPTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NCURFUTVOL) != 0) ? Convert.ToDouble(_TurnObj.NCURFUTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NCUROPTVOL) != 0) ? Convert.ToDouble(_TurnObj.NCUROPTVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|" +
                                             ((Convert.ToDouble(_TurnObj.NTOTALVOL) != 0) ? Convert.ToDouble(_TurnObj.NTOTALVOL).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(17).Substring(0, 17) + "|";

                                // Only NTOTALVOL is summed for FO.
                                lnTotal += (Convert.ToDouble(_TurnObj.NTOTALVOL));
                                WritetoFile(lnSameLine, printLine);
                                lnPlineno = lnPlineno + 1;
                            }

                            printLine = new string('-', 153) + "|";

                            // Blank cells push the single total under the total-volume column, 15
                            // characters wide.
                            printLine = printLine + lcCondensemode + Bold_On + System.Convert.ToString("").PadRight(5) + "|" +
                                         System.Convert.ToString("").Trim().PadRight(14) + "|" +
                                         System.Convert.ToString("").Trim().PadLeft(12) + "|" +
                                         "".PadLeft(15) + "|" +
                                         "".PadLeft(17) + "|" +
                                         "".PadLeft(17) + "|" +
                                         "".PadLeft(17) + "|" +
                                         "".PadLeft(17) + "|" +
                                         Convert.ToDouble(lnTotal).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(15).Substring(0, 15) + "|" +
                                         Bold_Off + "|";

                            printLine = printLine + new string('-', 153) + "|";
                            WritetoFile(lnSameLine + 3, printLine);
                            lnPlineno = lnPlineno + 3;
                            lnTotal = 0;
                        }
                    }
                    // Each client's output ends with its own closing page text, so the next
                    // client's header begins a new page.
                    GetEndText();
                }
            }
            // The writer is flushed and closed after the last copy's pass.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the report number, heading, data heading and date line from Reporttype, then prints
        /// the page header via GetHeading at width 183 for EQ and 153 otherwise. FO gets an empty
        /// report number and the generic heading. An unrecognised Reporttype keeps whatever
        /// lcDataHeading and lcDateFrom held before. Afterwards lnPlineno is set to 12 +
        /// lnExtraline, which is where row counting resumes.
        /// </summary>
        private void GetHeader()
        {
            lcReportnumber = Reporttype.Equals("CD") ? "RPT/137/LD/ONLINE NSE" :
                                    Reporttype.Equals("CM") ? "RPT/144/LD/ONLINE NSE" :
                                    Reporttype.Equals("EQ") ? "RPT/145/LD/ONLINE NSE" : string.Empty;
            lcReportHeading = Reporttype.Equals("CD") ? "DAY WISE TURNOVER DETAILS - CURRENCY DERIVATIVES(CD)" :
                                    Reporttype.Equals("CM") ? "DAY WISE TURNOVER DETAILS - DELIVERY DATE WISE" :
                                    Reporttype.Equals("EQ") ? "DAY WISE TURNOVER DETAILS" : "DAY WISE TURNOVER DETAILS";
            if (Reporttype.Equals("EQ"))
            {
                // The EQ heading strings begin with lcCondensemode, and its date line also appends
                // tcFamilyCode and tcExchangecode.
                lcDataHeading = lcCondensemode + "CLIENT NAME : |     " + "                                                                                                                                                                   REPORT NO: 145      REPORT NAME: TURNOVER DETAILS REPORT";
                lcDataHeading = lcDataHeading + lcCondensemode + "CLIENT CODE : |     " + "                                                                                                                 REPORT DATE:   ";
                lcDateFrom = lcCondensemode + "For the period: " + tdStartdate.ToString("dd-MMM-yyyy") + "  To: " + tdEnddate.ToString("dd-MMM-yyyy") + tcFamilyCode + "|";
                lcDateFrom = lcDateFrom + lcCondensemode + " Exchange: NSE  Page No: " + tcExchangecode;
            }
            else if (Reporttype.Equals("CM") || Reporttype.Equals("CD"))
            {
                lcDataHeading = "CLIENT CODE : |     " + "                                                                                                                                                                   REPORT NO:       REPORT NAME: ";
                lcDataHeading = lcDataHeading + "CLIENT NAME : |     " + "                                                                                                                 REPORT DATE:   ";
                lcDateFrom = "For the period: " + tdStartdate.ToString("dd-MMM-yyyy") + "  To: " + tdEnddate.ToString("dd-MMM-yyyy");
            }
            else if (Reporttype.Equals("FO"))
            {
                lcDataHeading = "CLIENT NAME : |     " + "                                                                                                                                                                   REPORT NO:       REPORT NAME: ";
                lcDataHeading = lcDataHeading + "CLIENT CODE : |     " + "                                                                                                                 REPORT DATE:   ";
                lcDateFrom = "For the period: " + tdStartdate.ToString("dd-MMM-yyyy") + "  To: " + tdEnddate.ToString("dd-MMM-yyyy");
            }

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, Reporttype.Equals("EQ") ? 183 : 153, true, true, false, false);

            lnPlineno = 12 + lnExtraline;
        }
        #endregion

        /// <summary>
        /// Closes the current page through GetPageBreak at width 175 when Reporttype is EQ and at
        /// 153 for every other value, including an empty one.
        /// </summary>
        private void GetEndText()
        {

            GetPageBreak(lcPrintLine, Reporttype.Equals("EQ") ? 175 : 153, false);
        }

        /// <summary>
        /// Header for the collateral report, with a fixed report number and heading. Its date line
        /// is built from the client's FIBSACCT, OOWNCODE and BRCODE, the three address lines, city,
        /// pin code, state and country, then tcProductcode and the date range. It is printed at
        /// width 156 with no data heading and, like GetHeader, sets lnPlineno to 12 + lnExtraline.
        /// </summary>
        private void GetHeaderSEBIMTF(Model.getClientlisttable _clientObj)
        {
            lcReportnumber = "127/LD/ONLINE";
            lcReportHeading = lcCondensemode + "Client Collateral with HAIRCUT";
            // The client details are joined with "|" into one string passed to GetHeading as the
            // date line.
            lcDateFrom = lcCondensemode + "Inv Acct: " + _clientObj.FIBSACCT + "        Family Code: " + _clientObj.OOWNCODE + "  Branch Code: " + _clientObj.BRCODE + "|";
            lcDateFrom = lcDateFrom + _clientObj.Address1 + "|";
            lcDateFrom = lcDateFrom + _clientObj.Address2 + "|";
            lcDateFrom = lcDateFrom + _clientObj.Address3 + "|";
            lcDateFrom = lcDateFrom + _clientObj.CityName + " " + _clientObj.PinCode + " " + _clientObj.State + " " + _clientObj.Country + "|";
            lcDateFrom = lcDateFrom + "Product: " + tcProductcode + "      Deposit Date: " + tdStartdate.ToString("dd-MMM-yyyy") + "    Upto " + tdEnddate.ToString("dd-MMM-yyyy") + tcFamilyCode;

            GetHeading(lcReportnumber, lcReportHeading, "", lcDateFrom, 156, true, false, false, false);

            lnPlineno = 12 + lnExtraline;
        }
    }
}
