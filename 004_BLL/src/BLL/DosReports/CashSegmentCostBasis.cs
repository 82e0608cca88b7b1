/*
 * Builds a fixed-width text report of cash segment cost-basis profit and loss and writes it
 * through helpers inherited from DosPrinting. PrintBody groups the input rows by scrip (option E)
 * or by client (options N, S and SD), loads each group into the shared lst field and calls
 * PrintDetail. PrintDetail prints one line per row in a layout chosen by the option, keeps running
 * group totals and whole-report totals, and calls PrintPageBreak and PrintHeader when the line
 * counter reaches lnPgbreak. State is shared through instance fields, chiefly lst, the two
 * accumulator sets, lcPrintLine and lcTotalNetExp, together with the inherited counters lnPlineno
 * and lnPageno. PrintBody ends by closing SW, and the net totals are never reset, so each Ledger
 * instance serves one report run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Model;
using BLL;
using System.Diagnostics;

namespace BLL.DosReports
{
    /// <summary>
    /// Outer container with an empty constructor; all report logic is in the nested Ledger class.
    /// </summary>
    public class CashSegmentCostBasis : BllDisposable
    {
        public CashSegmentCostBasis()
        {
        }

        /// <summary>
        /// Report writer built on DosPrinting, whose inherited fields (SW, lnPlineno, lnPageno,
        /// lnPgbreak, tnPageskip, lcPrintLine, printer codes) it reads and updates directly.
        /// </summary>
        public class Ledger : DosPrinting
        {
            #region Var

            /// <summary>
            /// Hidden from debugger variable windows; it holds the user passed to the constructor,
            /// which PrintBody hands to GetRundate.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private modUser _CurrUserObj;

            #endregion

            #region Enc

            List<getClientlisttable> _ClientList = null;

            #endregion

            /// <summary>
            /// Rows of the group currently being printed; PrintBody assigns it before each
            /// PrintDetail call, and PrintDetail iterates it, so it must be set first.
            /// </summary>
            List<CashSegmentCostPriceSC> lst = null;
            /// <summary>
            /// Gross accumulators hold running totals for the current group. PrintDetail clears
            /// them after each group footer, and PrintPageBreak clears them at each page break.
            /// </summary>
            double gndPurcQtyTotGrossExp = 0.0;
            double gndPurcValTotGrossExp = 0.0;
            double gndPurcAvgTotGrossExp = 0.0;

            double gndSaleQtyTotGrossExp = 0.0;
            double gndSaleValTotGrossExp = 0.0;
            double gndSaleAvgTotGrossExp = 0.0;

            double gndPorLostTotGrossExp = 0.0;

            double gndCloseSTockTotGrossExp = 0.0;
            double gndCloseStockValTotGrossExp = 0.0;
            double gndCloseStockAvgTotGrossExp = 0.0;

            /// <summary>
            /// Open-stock totals are only ever cleared in PrintPageBreak; no code here adds to
            /// them.
            /// </summary>
            double gndOpenStockTotGrossExp = 0.0;
            double gndOpenStockValTotGrossExp = 0.0;
            double gndOpenStockAvgTotGrossExp = 0.0;

            double gndMktRateTotGrossExp = 0.0;
            double gndMktValTotGrossExp = 0.0;
            double gndOverallTotGrossExp = 0.0;


            /// <summary>
            /// Net accumulators receive the same additions as the gross ones but are never cleared
            /// in this class, so they build the grand total for the whole run.
            /// </summary>
            double gndPurcQtyTotNetExp = 0.0;
            double gndPurcValTotNetExp = 0.0;
            double gndPurcAvgTotNetExp = 0.0;

            double gndSaleQtyTotNetExp = 0.0;
            double gndSaleValTotNetExp = 0.0;
            double gndSaleAvgTotNetExp = 0.0;

            double gndPorLostTotNetExp = 0.0;

            double gndCloseSTockTotNetExp = 0.0;
            double gndCloseStockValTotNetExp = 0.0;
            double gndCloseStockAvgTotNetExp = 0.0;
            double gndMktRateTotNetExp = 0.0;
            double gndMktValTotNetExp = 0.0;
            double gndOverallTotNetExp = 0.0;

            /// <summary>
            /// Grand-total line rebuilt after every row by PrintDetail and printed once by
            /// PrintBody between the '=' rules; option S never builds it, so it stays empty there.
            /// </summary>
            string lcTotalNetExp = string.Empty;
            /// <summary>
            /// Criteria copied by PrintBody and read by PrintHeader to build the book type,
            /// exchange, segment and settlement line.
            /// </summary>
            string _Brcode = string.Empty;
            string _Broker = string.Empty;
            string _BookType = string.Empty;
            string _Settlement = string.Empty;
            string _FIBSCode = string.Empty;
            /// <summary>
            /// Set by PrintPageBreak and by the header test in PrintBody's client loop, and cleared
            /// by every PrintHeader call.
            /// </summary>
            bool _NPagebrk = false;

            /// <summary>
            /// Keeps the user for the GetRundate call at the start of PrintBody.
            /// </summary>
            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            private modUser CurrUserObj { set => _CurrUserObj = value; get => _CurrUserObj; }

            /// <summary>
            /// Drives the whole report: it copies criteria into fields, loops over copies, prints
            /// each group through PrintDetail, then writes the grand total and closes the output
            /// stream.
            /// </summary>
            public void PrintBody(List<CashSegmentCostPriceSC> DosBillSumm, CashSegmentClientEntitySC objCashSegCriteria, string ClientCode, List<getClientlisttable> _ClientList)
            {
                this._ClientList = _ClientList;
                // A null OOWNCODE leaves _Brcode unchanged (empty on a new instance); a
                // whitespace-only value becomes empty, which suppresses the book type text in
                // PrintHeader.
                if (objCashSegCriteria.OOWNCODE != null)
                    _Brcode = !string.IsNullOrWhiteSpace(objCashSegCriteria.OOWNCODE.Trim()) ? objCashSegCriteria.OOWNCODE.Trim() : String.Empty;
                if (objCashSegCriteria.FIBSACCT != null)
                    _FIBSCode = !string.IsNullOrWhiteSpace(objCashSegCriteria.FIBSACCT.Trim()) ? objCashSegCriteria.FIBSACCT.Trim() : string.Empty;
                // These values are copied without null checks. PrintHeader reads _Broker.Length
                // and _BookType.Length, so SelectedExchange and SelectedBookType must not be null.
                this._Broker = objCashSegCriteria.SelectedExchange;
                this._BookType = objCashSegCriteria.SelectedBookType;
                this._Settlement = objCashSegCriteria.SelectedSettlement;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // Each header sets lnPlineno to 12 + lnExtraline and a break fires at 69. With
                // lnExtraline 0, rows print at counts 12 to 68, which is 57 detail lines per page.
                lnPgbreak = 69;
                string lcMSMEfilename = string.Empty;
                // One pass per copy. The page and line counters restart for each copy, but neither
                // accumulator set does, so with two copies the net totals include every row twice.
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // For E and any option outside N, S and SD, the header is printed once here.
                    // N, S and SD print their headers inside the client loop below.
                    if (objCashSegCriteria.OptionType != "N" && objCashSegCriteria.OptionType != "S" && objCashSegCriteria.OptionType != "SD")
                        PrintHeader(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);

                    // The per-client page-skip setting is read after the resets above. It drives
                    // the skip in the client loop and the final eject test after the loop.
                    tnPageskip = objCashSegCriteria.PageSkipPerClient;
                    // For options other than N, S, E and SD, no detail rows are printed at all;
                    // only the header and the closing total lines appear.
                    if (objCashSegCriteria.OptionType == "N" || objCashSegCriteria.OptionType == "S" || objCashSegCriteria.OptionType == "E" || objCashSegCriteria.OptionType == "SD")
                    {
                        if (objCashSegCriteria.OptionType == "E")
                        {
                            // Groups by the code and name pair, so one scrip code that appears
                            // with two different names forms two groups.
                            var scripKeys = from item1 in DosBillSumm
                                         group item1 by new { item1.CSCRIPCODE, item1.CSCRIPNAME } into grouped
                                         select grouped.Key;

                            foreach (var item in scripKeys)
                            {
                                // Refills the shared lst with this scrip's rows; PrintDetail then
                                // prints one line per client in the group.
                                lst = DosBillSumm.Where(a => a.CSCRIPCODE.Equals(item.CSCRIPCODE) & a.CSCRIPNAME.Equals(item.CSCRIPNAME)).ToList();

                                // The group label is code and name joined by a hyphen, for example
                                // "500" and "ABC" give "500-ABC". It is followed by a blank line,
                                // but only one line is added to lnPlineno.
                                lcMSMEfilename = string.Format("{0}-{1}", item.CSCRIPCODE, item.CSCRIPNAME);
                                WritetoFile(lnSameLine, lcMSMEfilename);
                                WritetoFile(lnSameLine, "");

                                lnPlineno += 1;
                                PrintDetail(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                            }
                        }
                        else
                        {
                            // N, S and SD group by client code and name; PrintDetail then lists
                            // scrips for N and S.
                            var clientKeys = from item1 in DosBillSumm
                                         group item1 by new { item1.CCLIENTCODE, item1.CCLIENTNAME } into grouped
                                         select grouped.Key;

                            foreach (var item in clientKeys)
                            {
                                lst = null;
                                // ClientCode is cleared before the header test, so any header
                                // printed just below receives an empty client code; it is set to
                                // the group's code only after that.
                                ClientCode = string.Empty;
                                lst = DosBillSumm.Where(a => a.CCLIENTCODE.Equals(item.CCLIENTCODE) & a.CCLIENTNAME.Equals(item.CCLIENTNAME)).ToList();
                                // lst is drawn from the same rows that produced the key, so it
                                // normally holds at least one entry.
                                if (lst.Count > 0)
                                {
                                    // The assignment stores whether the page counter is still 1 in
                                    // _NPagebrk and prints the header when it is. PrintHeader then
                                    // sets the flag back to false.
                                    if (_NPagebrk = (lnPageno == 1)) PrintHeader(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                                    ClientCode = item.CCLIENTCODE;

                                    // Client label in code-name form, written like the scrip label
                                    // in the E branch.
                                    lcMSMEfilename = string.Format("{0}-{1}", item.CCLIENTCODE, item.CCLIENTNAME);
                                    WritetoFile(lnSameLine, lcMSMEfilename);
                                    WritetoFile(lnSameLine, "");

                                    lnPlineno += 1;
                                    PrintDetail(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                                    // With page skip on, a marker line is written, the page number
                                    // advances and the line count restarts at 0, but no header is
                                    // written. Because lnPageno is now above 1, the test above no
                                    // longer prints headers; the next header comes from a page
                                    // break inside PrintDetail.
                                    if (this.tnPageskip == 1)
                                    {
                                        WritetoFile(lnSameLine, "".PadRight(175) + "Skipping page No : ");
                                        lnPageno += 1;
                                        lnPlineno = 0;
                                    }
                                }
                            }
                        }
                    }
                }


                // The grand-total block comes after all copies. lcTotalNetExp holds whatever the
                // last PrintDetail call built from the net accumulators.
                WritetoFile(1, "".PadLeft(180, '='));
                lnPlineno += 1;
                WritetoFile(1, lcTotalNetExp); lnPlineno += 1;
                WritetoFile(1, "".PadLeft(180, '='));

                // The page eject is written only when page skip is off (value 0).
                if (tnPageskip == 0) WritetoFile(1, "".PadLeft(180, ' ') + lcPageeject);
                // Flushes and closes SW, so no further writes can follow this call.
                SW.Flush();
                SW.Close();
            }
            /// <summary>
            /// Prints every row in lst, adds each row to both accumulator sets, rebuilds the
            /// running total lines, and finishes the group with a footer.
            /// </summary>
            void PrintDetail(string clientcode, string brcode, string Opttype)
            {
                string lcClientInfo = string.Empty;
                foreach (var item in lst)
                {
                    // The page-break check runs before each row. Group labels written by PrintBody
                    // do not trigger it, so a page can go past lnPgbreak by the label lines.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintPageBreak(Opttype);
                        lnPageno = lnPageno + 1;
                        PrintHeader(clientcode, brcode, Opttype);
                    }
                    // For E the group is a scrip, so each line names a client; for N and S the
                    // group is a client, so each line names a scrip. SD leaves lcClientInfo empty.
                    if (Opttype == "N" || Opttype == "S" || Opttype == "E")
                    {
                        if (Opttype == "E")
                        {
                            // Pads and then cuts to exact widths of 10 and 15. For example, "AB"
                            // becomes "AB" plus 8 spaces, and a 12-character code keeps only its
                            // first 10 characters.
                            lcClientInfo = System.Convert.ToString(item.CCLIENTCODE).Trim().PadRight(10).Substring(0, 10) + System.Convert.ToString(item.CCLIENTNAME).Trim().PadRight(15).Substring(0, 15);
                        }
                        else
                        {
                            lcClientInfo = System.Convert.ToString(item.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + System.Convert.ToString(item.CSCRIPNAME).Trim().PadRight(15).Substring(0, 15);
                        }
                    }

                    llBottomconfirmation = false;
                    string clrData = string.Empty;
                    // N and E share this layout. A zero value prints "NA" in the same width, so
                    // columns stay aligned. For example, a purchase quantity of 100 prints as "
                    // 100.00" in 8 characters. PadLeft never truncates, so a value wider than its
                    // column shifts every column after it.
                    if (Opttype == "N" || Opttype == "E")
                    {
                        clrData = lcCpi12 +
                                  lcCondensemode +
                                  lcClientInfo +
                                  (item.NPURCHQTY == 0 ? "NA".PadLeft(8) : System.Convert.ToDouble(item.NPURCHQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(8)) +
                                  (item.NPURCHVALUE == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NPURCHVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14)) +
                                  (item.NPURCHAVG == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NPURCHAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NSALESQTY == 0 ? "NA".PadLeft(8) : System.Convert.ToDouble(item.NSALESQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(8)) +
                                  (item.NSALESVALUE == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NSALESVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14)) +
                                  (item.NSALESAVG == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NSALESAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NPROLOSS == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NPROLOSS).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14)) +
                                  (item.NOSSTOCK == 0 ? "NA".PadLeft(11) : System.Convert.ToDouble(item.NOSSTOCK).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(11)) +
                                  (item.NOSSTOCKVALUE == 0 ? "NA".PadLeft(13) : System.Convert.ToDouble(item.NOSSTOCKVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NOSSTOCKAVG == 0 ? "NA".PadLeft(10) : System.Convert.ToDouble(item.NOSSTOCKAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(10)) +
                                  (item.NMARKETRATE == 0 ? "NA".PadLeft(7) : System.Convert.ToDouble(item.NMARKETRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(7)) +
                                  (item.NMARKETVALUE == 0 ? "NA".PadLeft(13) : System.Convert.ToDouble(item.NMARKETVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NOVERALLPRLO == 0 ? "NA".PadLeft(13) : System.Convert.ToDouble(item.NOVERALLPRLO).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13));
                    }
                    else if (Opttype == "S")
                    {
                        // In the S layout, 11 columns of width 13 plus the 25-character label make
                        // 168 characters, which fits the 169 width PrintHeader and PrintPageBreak
                        // use for S.
                        clrData = lcCpi12 +
                                  lcCondensemode +
                                  lcClientInfo +
                                  (item.NOSSTOCK == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NOSSTOCK).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NOSSTOCKVALUE == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NOSSTOCKVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NOSSTOCKAVG == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NOSSTOCKAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NGROSSBOOKEDPROFIT == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NGROSSBOOKEDPROFIT).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NGROSSBOOKEDLOSS == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NGROSSBOOKEDLOSS).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NGROSSMTM == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NGROSSMTM).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NGROSSRETURN == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NGROSSRETURN).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NBROKERAGE == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NBROKERAGE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NSTTCHARGES == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NSTTCHARGES).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NOTHERCHARGES == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NOTHERCHARGES).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NNETRETURN == 0 ? "NA".PadLeft(13, ' ') : System.Convert.ToDouble(item.NNETRETURN).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13));
                    }
                    else if (Opttype == "N")
                    {
                        clrData = lcClientInfo +
                                  (item.NPURCHQTY == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NPURCHQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NPURCHVALUE == 0 ? "NA".PadLeft(16) : System.Convert.ToDouble(item.NPURCHVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(16)) +
                                  (item.NPURCHAVG == 0 ? "NA".PadLeft(10) : System.Convert.ToDouble(item.NPURCHAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(10)) +
                                  (item.NSALESQTY == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NSALESQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NSALESVALUE == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NSALESVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14)) +
                                  (item.NSALESAVG == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NSALESAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NMARKETRATE == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NMARKETRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                  (item.NMARKETVALUE == 0 ? "NA".PadLeft(13) : System.Convert.ToDouble(item.NMARKETVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13)) +
                                  (item.NPROLOSS == 0 ? "NA".PadLeft(13) : System.Convert.ToDouble(item.NPROLOSS).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13));
                    }
                    else
                    {
                        // Layout for SD and any other option: purchase quantity, value and
                        // average, sales quantity and value, market value and P/L, with no
                        // average-of-sale, market-rate or stock columns.
                        clrData = lcCpi12 +
                                 lcCondensemode +
                                 lcClientInfo +
                                 (item.NPURCHQTY == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NPURCHQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                 (item.NPURCHVALUE == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NPURCHVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14)) +
                                 (item.NPURCHAVG == 0 ? "NA".PadLeft(10) : System.Convert.ToDouble(item.NPURCHAVG).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(10)) +
                                 (item.NSALESQTY == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NSALESQTY).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                 (item.NSALESVALUE == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NSALESVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                 (item.NMARKETVALUE == 0 ? "NA".PadLeft(12) : System.Convert.ToDouble(item.NMARKETVALUE).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12)) +
                                 (item.NPROLOSS == 0 ? "NA".PadLeft(14) : System.Convert.ToDouble(item.NPROLOSS).ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14));
                    }

                    clrData = clrData + "";
                    WritetoFile(lnSameLine, clrData);
                    // Every row is added to the gross set (group running total) and the net set
                    // (grand total). Averages are summed the same way as the other fields.
                    gndPurcQtyTotGrossExp += System.Convert.ToDouble(item.NPURCHQTY);
                    gndPurcValTotGrossExp += System.Convert.ToDouble(item.NPURCHVALUE);
                    gndPurcAvgTotGrossExp += System.Convert.ToDouble(item.NPURCHAVG);
                    gndSaleQtyTotGrossExp += System.Convert.ToDouble(item.NSALESQTY);
                    gndSaleValTotGrossExp += System.Convert.ToDouble(item.NSALESVALUE);
                    gndSaleAvgTotGrossExp += System.Convert.ToDouble(item.NSALESAVG);
                    gndPorLostTotGrossExp += System.Convert.ToDouble(item.NPROLOSS);
                    gndCloseSTockTotGrossExp += System.Convert.ToDouble(item.NOSSTOCK);
                    gndCloseStockValTotGrossExp += System.Convert.ToDouble(item.NOSSTOCKVALUE);
                    gndCloseStockAvgTotGrossExp += System.Convert.ToDouble(item.NOSSTOCKAVG);
                    gndMktRateTotGrossExp += System.Convert.ToDouble(item.NMARKETRATE);
                    gndMktValTotGrossExp += System.Convert.ToDouble(item.NMARKETVALUE);
                    gndOverallTotGrossExp += System.Convert.ToDouble(item.NOVERALLPRLO);

                    gndPurcQtyTotNetExp += System.Convert.ToDouble(item.NPURCHQTY);
                    gndPurcValTotNetExp += System.Convert.ToDouble(item.NPURCHVALUE);
                    gndPurcAvgTotNetExp += System.Convert.ToDouble(item.NPURCHAVG);
                    gndSaleQtyTotNetExp += System.Convert.ToDouble(item.NSALESQTY);
                    gndSaleValTotNetExp += System.Convert.ToDouble(item.NSALESVALUE);
                    gndSaleAvgTotNetExp += System.Convert.ToDouble(item.NSALESAVG);
                    gndPorLostTotNetExp += System.Convert.ToDouble(item.NPROLOSS);
                    gndCloseSTockTotNetExp += System.Convert.ToDouble(item.NOSSTOCK);
                    gndCloseStockValTotNetExp += System.Convert.ToDouble(item.NOSSTOCKVALUE);
                    gndCloseStockAvgTotNetExp += System.Convert.ToDouble(item.NOSSTOCKAVG);
                    gndMktRateTotNetExp += System.Convert.ToDouble(item.NMARKETRATE);
                    gndMktValTotNetExp += System.Convert.ToDouble(item.NMARKETVALUE);
                    gndOverallTotNetExp += System.Convert.ToDouble(item.NOVERALLPRLO);
                    // The total line is rebuilt after every row, so lcPrintLine always holds the
                    // current running total when a page break or the group footer prints it.
                    if (Opttype == "N" || Opttype == "E")
                    {
                        // Only four totals appear here: purchase value, sales value, P/L and
                        // overall P/L; a zero total prints "NA". The net line below uses the same
                        // widths, taken from the never-cleared net set.
                        lcPrintLine = lcCpi12 +
                                           lcCondensemode +
                                          (gndPurcValTotGrossExp == 0.00 ? "NA".PadLeft(47) : gndPurcValTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(47)) +
                                          (gndSaleValTotGrossExp == 0.00 ? "NA".PadLeft(34) : gndSaleValTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(34)) +
                                          (gndPorLostTotGrossExp == 0.00 ? "NA".PadLeft(26) : gndPorLostTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(26)) +
                                          (gndOverallTotGrossExp == 0.00 ? "NA".PadLeft(67) : gndOverallTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(67));
                        lcTotalNetExp = lcCpi12 +
                                        lcCondensemode +
                                        (gndPurcValTotNetExp == 0.00 ? "NA".PadLeft(47) : gndPurcValTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(47)) +
                                        (gndSaleValTotNetExp == 0.00 ? "NA".PadLeft(34) : gndSaleValTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(34)) +
                                        (gndPorLostTotNetExp == 0.00 ? "NA".PadLeft(26) : gndPorLostTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(26)) +
                                        (gndOverallTotNetExp == 0.00 ? "NA".PadLeft(67) : gndOverallTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(67));
                    }
                    else if (Opttype == "S")
                    {
                        //do nothing
                    }
                    else
                    {
                        // Unlike the row formatting, zero totals print as "0.00" rather than "NA".
                        // The widths sum to 145 characters.
                        lcPrintLine = gndPurcQtyTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(43) +
                                          gndPurcValTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(16) +
                                          gndPurcAvgTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(10) +
                                          gndSaleQtyTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndSaleValTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14) +
                                          gndSaleAvgTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndMktRateTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndMktValTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13) +
                                          gndOverallTotGrossExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13);

                        lcTotalNetExp = gndPurcQtyTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(43) +
                                          gndPurcValTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(16) +
                                          gndPurcAvgTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(10) +
                                          gndSaleQtyTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndSaleValTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(14) +
                                          gndSaleAvgTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndMktRateTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(12) +
                                          gndMktValTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13) +
                                          gndOverallTotNetExp.ToString("###0.00", CultureInfo.InvariantCulture).PadLeft(13);
                    }
                    // Counts the detail line just written, which feeds the page-break check at the
                    // top of the loop.
                    lnPlineno += 1;
                }

                gndPurcQtyTotGrossExp = lst.Sum(a => a.NPURCHQTY);
                gndPurcValTotGrossExp = lst.Sum(a => a.NPURCHVALUE);
                gndPurcAvgTotGrossExp = lst.Sum(a => a.NPURCHAVG);

                gndSaleQtyTotGrossExp = lst.Sum(a => a.NSALESQTY);
                gndSaleValTotGrossExp = lst.Sum(a => a.NSALESVALUE);
                gndSaleAvgTotGrossExp = lst.Sum(a => a.NSALESAVG);

                gndPorLostTotGrossExp = lst.Sum(a => a.NPROLOSS);

                gndCloseSTockTotGrossExp = lst.Sum(a => a.NOSSTOCK);
                gndCloseStockValTotGrossExp = lst.Sum(a => a.NOSSTOCKVALUE);
                gndCloseStockAvgTotGrossExp = lst.Sum(a => a.NOSSTOCKAVG);

                gndMktRateTotGrossExp = lst.Sum(a => a.NMARKETRATE);
                gndMktValTotGrossExp = lst.Sum(a => a.NMARKETVALUE);
                gndOverallTotGrossExp = lst.Sum(a => a.NOVERALLPRLO);
                // The footer prints lcPrintLine, which holds the totals since this group began or
                // since the last page break, whichever came later. These three lines are not added
                // to lnPlineno.
                if (Opttype == "N" || Opttype == "S" || Opttype == "E")
                {
                    WritetoFile(1, "".PadLeft(180, '-'));
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, "".PadLeft(180, '-'));
                }
                else
                {
                    WritetoFile(1, "".PadLeft(150, '-'));
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, "".PadLeft(180, '-'));
                }

                // Clears the group totals that feed lcPrintLine, so the next group's running total
                // starts at zero.
                gndPurcQtyTotGrossExp = 0.00;
                gndPurcValTotGrossExp = 0.00;
                gndPurcAvgTotGrossExp = 0.00;
                gndSaleQtyTotGrossExp = 0.00;
                gndSaleValTotGrossExp = 0.00;
                gndSaleAvgTotGrossExp = 0.00;
                gndMktRateTotGrossExp = 0.00;
                gndMktValTotGrossExp = 0.00;
                gndOverallTotGrossExp = 0.00;
                gndPorLostTotGrossExp = 0.00;

            }
            /// <summary>
            /// Sets up and prints the page header through GetHeading and resets the line counter to
            /// the height of the header.
            /// </summary>
            void PrintHeader(string clientcode, string brcode, string Opttype)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                _NPagebrk = false;
                // S gives report number "CM-B1-0133"; every other option gives "CM-B1-0123".
                lcReportNo = Opttype == "S" ? "0133" : "0123";
                lcReportnumber = "CM-B1-" + lcReportNo;
                // Headings are set only for N, S and E. Other options such as SD keep whatever
                // lcReportHeading and lcDataHeading already held.
                if (Opttype == "N" || Opttype == "S" || Opttype == "E")
                {
                    lcReportHeading = "CASH SEGMENT COST BASIS P/L REPORT";
                    if (Opttype == "S")
                    {
                        lcReportHeading = "CASH SEGMENT COST BASIS P/L REPORT FOR SCRIP WISE";
                        lcDataHeading = lcCpi12 + lcCondensemode + "         SCRIP CODE                          SCRIP NAME                       OPEN STOCK          OPEN STK VALUE     CLR PORTFOLIO TRD      CLR VALUE       GROSS BK PROFIT      GROSS BK LOSS         GROSS MTM      SEC. TRANS CHARGES   AMC/SEB FEE     STAMP DUTY        NET RETURN";
                    }
                    else if (Opttype == "E")
                    {
                        lcReportHeading = "CASH SEGMENT COST BASIS P/L REPORT [RECEIPTS AND DELIVERIES]";
                        lcDataHeading = lcCpi12 + lcCondensemode + "  CLIENT  CLIENT NAME                          PURCHASE QTY    PURCHASE VALUE      AVG OF PURCH     SALE QTY     SALES VALUE     AVG OF SALE      MARKET RATE    MARKET VALUES  PROFIT/LOSS";
                    }
                    else
                    {
                        lcReportHeading = "[PURCHASE, SALES & STOCK POSITION] FOR THE PERIOD ";
                        lcDataHeading = lcCpi12 + lcCondensemode + "  CLIENT  CLIENT NAME                          QTY      VALUE          AVG      QTY       VALUE         AVG       QTY      VALUE          AVG          RATE      VALUE    P/L";
                    }
                }
                string lcBookType;
                // The book type text appears only when _Brcode is non-empty, does not contain
                // "ALL" and the option is not E. For example, _FIBSCode "X1" and _Brcode "B2" give
                // "Book Type : X1 -B2".
                if (!_Brcode.Contains("ALL") && !(_Brcode == string.Empty) && Opttype != "E")
                    lcBookType = "Book Type : " + _FIBSCode + " -" + _Brcode + "";
                else
                    lcBookType = "";
                // Exchange and segment are cut to their first 10 characters. The dates use the
                // "dd/MM/yyyy" pattern without a culture argument, so '/' becomes the current
                // culture's date separator.
                lcDateFrom = lcBookType +
                                   "  Exchange : " + (_Broker.Length > 10 ? _Broker.Substring(0, 10) + "" : _Broker) +
                                   " Segment : " + (_BookType.Length > 10 ? _BookType.Substring(0, 10) + "" : _BookType) +
                                    "             SETT TYPE : " + _Settlement + "             " + "Period From " +
                                    tdStartdate.ToString("dd/MM/yyyy") + " To "
                                           + tdEnddate.ToString("dd/MM/yyyy") + " Valuation Date "
                                           + tdMarketdate.ToString("dd/MM/yyyy");
                // S uses a width of 169, matching its narrower 168-character row layout; all other
                // options use 180.
                if (Opttype == "S") GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 169, true, true, false, false);
                else GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
                // Marks the header's lines as used, so detail rows start after 12 + lnExtraline
                // lines.
                lnPlineno = 12 + lnExtraline;
            }
            /// <summary>
            /// Closes the current page with the running subtotal and starts a fresh subtotal.
            /// PrintDetail then advances the page number and prints the next header.
            /// </summary>
            void PrintPageBreak(string Opttype)
            {
                _NPagebrk = true;
                // lcPrintLine is passed before it is cleared, so the page footer shows the totals
                // of rows printed on this page since the group began.
                if (Opttype == "S") GetPageBreak(lcPrintLine, 169, true);
                else GetPageBreak(lcPrintLine, 180, true);
                // Clearing the gross set here means the group footer later shows only rows printed
                // after the last page break. The net set is left alone, so the grand total still
                // covers every row.
                lcPrintLine = string.Empty;
                gndPurcQtyTotGrossExp = 0.00;
                gndPurcValTotGrossExp = 0.00;
                gndPurcAvgTotGrossExp = 0.00;
                gndSaleQtyTotGrossExp = 0.00;
                gndSaleValTotGrossExp = 0.00;
                gndSaleAvgTotGrossExp = 0.00;
                gndPorLostTotGrossExp = 0.00;
                gndOverallTotGrossExp = 0.00;
                gndCloseSTockTotGrossExp = 0.00;
                gndCloseStockValTotGrossExp = 0.00;
                gndCloseStockAvgTotGrossExp = 0.00;
                gndOpenStockTotGrossExp = 0.00;
                gndOpenStockValTotGrossExp = 0.00;
                gndOpenStockAvgTotGrossExp = 0.00;
                gndMktRateTotGrossExp = 0.00;
                gndMktValTotGrossExp = 0.00;
            }
        }
    }
}
