/*
 * Prints a fixed-width text ledger of derivative positions grouped by client, with purchase, sale,
 * net, market and profit/loss columns, using the header, page-break and file-writing helpers of
 * the DosPrinting base class. PrintBody copies the report criteria into fields, then for each
 * requested copy writes the page heading, groups the rows by client code and name, stores each
 * client's rows in a field and calls WriteClientBody. WriteClientBody prints one column-aligned
 * line per row, breaking pages when the line counter reaches the limit, then prints that client's
 * totals and resets them. Line and page counters, totals and criteria text are shared fields, so
 * WriteClientBody relies on PrintBody having set them first. PrintBody closes the writer SW at its
 * end.
 */
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using BLL.DosReports;

namespace BLL.DosReports
{
    /// <summary>
    /// Outer disposable wrapper; the printing logic is in the nested Ledger class.
    /// </summary>
    public class DervBillBrokDosPrint : BllDisposable
    {
        public DervBillBrokDosPrint() { }
        /// <summary>
        /// Keeps per-run state in fields: criteria text for the heading, the rows of the client
        /// being printed, and that client's running column totals.
        /// </summary>
        public class Ledger : DosPrinting
        {

            #region ::Variables and Objects::

            /// <summary>
            /// User passed to GetRundate at the start of each print.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }

            // Local variables
            private List<getClientlisttable> ClientList = null;

            /// <summary>
            /// Rows of the client currently being printed; PrintBody assigns it before each
            /// WriteClientBody call, which iterates it.
            /// </summary>
            private List<NotionalProfitLossDerEntity> lsNotionalLedgerEntity = null;

            /// <summary>
            /// Per-client running totals, added to for each printed row and set back to zero after
            /// the client's totals line; the average columns are summed like the others.
            /// </summary>
            private double lcTotPurchaseQty = 0d;
            private double lcTotPurchaseValue = 0d;
            private double lcTotPurchaseAvg = 0d;
            private double lcTotSaleQty = 0d;
            private double lcTotSaleValue = 0d;
            private double lcTotSaleAvg = 0d;
            private double lcTotNetQty = 0d;
            private double lcTotNetValue = 0d;
            private double lcTotNetAvg = 0d;
            private double lcTotMktRate = 0d;
            private double lcTotMktValue = 0d;
            private double lcTotProfitLoss = 0d;
            /// <summary>
            /// Criteria text shown in the page heading built by WriteDosHeaders.
            /// </summary>
            private string lcExchange = string.Empty;
            private string lcBookType = string.Empty;
            private string lcSettlement = string.Empty;
            private string lcClient = string.Empty;
            private string lcAccount = string.Empty;

            #endregion

            #region ::Constructors and Destructors::

            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            #endregion

            #region ::Public Methods::

            public void PrintBody(List<NotionalProfitLossDerEntity> DosBillSumm, CashSegmentClientEntitySC objCashSegCriteria, string ClientCode, List<getClientlisttable> _ClientList)
            {
                ClientList = _ClientList;
                // A null code leaves the field at its current value; a whitespace-only code sets
                // it empty; otherwise the trimmed code is kept.
                if (objCashSegCriteria.OOWNCODE != null)
                    lcClient = (!string.IsNullOrWhiteSpace(objCashSegCriteria.OOWNCODE.Trim())) ? objCashSegCriteria.OOWNCODE.Trim() : string.Empty;
                if (objCashSegCriteria.FIBSACCT != null)
                    lcAccount = (!string.IsNullOrWhiteSpace(objCashSegCriteria.FIBSACCT.Trim())) ? objCashSegCriteria.FIBSACCT.Trim() : string.Empty;
                lcExchange = objCashSegCriteria.SelectedExchange;
                lcBookType = objCashSegCriteria.SelectedBookType;
                lcSettlement = objCashSegCriteria.SelectedSettlement;
                lnPgbreak = 45;
                GetOptionSelect();

                GetRundate(CurrUserObj);
                // This limit of 59, set after GetOptionSelect and GetRundate, is the one
                // WriteClientBody compares lnPlineno against.
                lnPgbreak = 59;
                string lcPrintLine = string.Empty;
                // One full pass of the report per copy; tnTotcopies of 1 gives one pass, and 0 or
                // less gives none, though the writer is still flushed and closed.
                for (int paycnt = 0; paycnt <= (tnTotcopies - 1); paycnt++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    WriteDosHeaders(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);

                    // Distinct client code and name pairs in order of first appearance in
                    // DosBillSumm; a code that appears with two different names yields two groups.
                    var clientTrades = from n in DosBillSumm
                                       group n by new { n.ClientCode, n.CCLIENTNAME } into grp
                                       select grp.Key;

                    foreach (var client in clientTrades)
                    {
                        //Getting DosBillSumm with User client code and client name
                        lsNotionalLedgerEntity = DosBillSumm.Where(x => x.ClientCode.Equals(client.ClientCode) & x.CCLIENTNAME.Equals(client.CCLIENTNAME)).ToList();

                        // The client header counts as one printed line: both writes use lnSameLine
                        // and the counter rises by one.
                        String ccBillHeaderline = string.Format(StringTable.Get(1467640), client.ClientCode, client.CCLIENTNAME);
                        WritetoFile(lnSameLine, ccBillHeaderline);
                        WritetoFile(lnSameLine, StringTable.Get(109889));
                        lnPlineno = lnPlineno + 1;

                        // WriteClientBody reads lsNotionalLedgerEntity, so the assignment above
                        // must come before this call.
                        WriteClientBody(ClientCode, objCashSegCriteria.BrCode, objCashSegCriteria.OptionType);
                    }

                    // Closing rule written once per copy, after all clients.
                    WritetoFile(1, new string('-', 170) + StringTable.Get(8880));
                }
                // Flush before Close so buffered output reaches the file; after Close the writer
                // can't be written to again.
                SW.Flush();
                SW.Close();
            }

            #endregion

            #region ::Private Methods::

            private void WriteClientBody(string lcparty_code, string lcBrCode, string lcCategory)
            {
                string lcScripLine = string.Empty;
                foreach (var lsNotional in lsNotionalLedgerEntity)
                {

                    // The check runs before each row, so no row is written once lnPlineno has
                    // reached lnPgbreak; the new page repeats the heading and the counter restarts
                    // at 0.
                    if (lnPlineno >= lnPgbreak)
                    {
                        WriteDosPageBreak();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 0;
                        WriteDosHeaders(lcparty_code, lcBrCode, lcCategory);
                    }
                    var objSegMst = ClientList.Where(x => x.OOWNCODE.Trim().Equals((lsNotional.ClientCode.Trim()))).FirstOrDefault();

                    // PadRight followed by Substring fixes each field's width: a scrip code "ABC"
                    // becomes ABC plus 8 spaces, and a 15-character code is cut to its first 11.
                    lcScripLine = Convert.ToString(lsNotional.ScripCode).Trim().PadRight(11).Substring(0, 11) + Convert.ToString(lsNotional.ScripName).Trim().PadRight(20).Substring(0, 20);
                    llBottomconfirmation = false;
                    string lcRowLine = string.Empty;

                    // Columns run scrip, multiplier, strike, option type, expiry, purchase
                    // quantity/value/average, sale quantity/value/average, net
                    // quantity/value/average, market rate, market value and profit/loss; a zero
                    // market rate or value prints blank, and wider values are cut to 9 and 12
                    // characters.
                    lcRowLine = lcCpi12 + lcCondensemode + lcScripLine +
                        Convert.ToDouble(lsNotional.Multiplier).ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(5) + FormatOrBlank(Convert.ToDouble(lsNotional.StrikePrice), StringTable.Get(110904)).PadLeft(10) +
                        StringTable.Get(8730) + Convert.ToString(lsNotional.Optiontype).PadRight(3).Substring(0, 3) + lsNotional.ExpiryDate.ToString(StringTable.Get(8791)).Replace(StringTable.Get(110395), "").Trim().PadRight(5).Substring(0, 5) +
                        StringTable.Get(8730) + FormatOrBlank(Convert.ToDouble(lsNotional.PurchaseQty), StringTable.Get(9230)).PadLeft(12) + FormatOrBlank(Convert.ToDouble(lsNotional.PurchaseValue), StringTable.Get(110904)).PadLeft(14) + FormatOrBlank(Convert.ToDouble(lsNotional.PurchaseAverage), StringTable.Get(110904)).PadLeft(10) +
                        FormatOrBlank(Convert.ToDouble(lsNotional.SalesQty), StringTable.Get(9230)).PadLeft(12) + FormatOrBlank(Convert.ToDouble(lsNotional.SalesValue), StringTable.Get(110904)).PadLeft(12) + FormatOrBlank(Convert.ToDouble(lsNotional.SalesAverage), StringTable.Get(110904)).PadLeft(12) +
                        FormatOrBlank(Convert.ToDouble(lsNotional.NetQty), StringTable.Get(9230)).PadLeft(12) + FormatOrBlank(Convert.ToDouble(lsNotional.NetValue), StringTable.Get(110904)).PadLeft(12) + FormatOrBlank(Convert.ToDouble(lsNotional.NetAverage), StringTable.Get(110904)).PadLeft(10) +
                        Convert.ToString(lsNotional.MarketRate == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(306558), lsNotional.MarketRate))).Trim().PadLeft(9).Substring(0, 9) +
                        Convert.ToString(lsNotional.MarketValue == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(306558), lsNotional.MarketValue))).Trim().PadLeft(12).Substring(0, 12) +
                        FormatOrBlank(Convert.ToDouble(lsNotional.ProfitLoss), StringTable.Get(110904)).PadLeft(12);
                    lcRowLine = lcRowLine + StringTable.Get(109889);

                    // Totals add the raw row values, not the printed text, so cells that were
                    // blanked or truncated still count in full.
                    lcTotPurchaseQty = lcTotPurchaseQty + Convert.ToDouble(lsNotional.PurchaseQty);
                    lcTotPurchaseValue = lcTotPurchaseValue + Convert.ToDouble(lsNotional.PurchaseValue);
                    lcTotPurchaseAvg = lcTotPurchaseAvg + Convert.ToDouble(lsNotional.PurchaseAverage);

                    lcTotSaleQty = lcTotSaleQty + Convert.ToDouble(lsNotional.SalesQty);
                    lcTotSaleValue = lcTotSaleValue + Convert.ToDouble(lsNotional.SalesValue);
                    lcTotSaleAvg = lcTotSaleAvg + Convert.ToDouble(lsNotional.SalesAverage);

                    lcTotNetQty = lcTotNetQty + Convert.ToDouble(lsNotional.NetQty);
                    lcTotNetValue = lcTotNetValue + Convert.ToDouble(lsNotional.NetValue);
                    lcTotNetAvg = lcTotNetAvg + Convert.ToDouble(lsNotional.NetAverage);

                    lcTotMktRate = lcTotMktRate + Convert.ToDouble(lsNotional.MarketRate);
                    lcTotMktValue = lcTotMktValue + Convert.ToDouble(lsNotional.MarketValue);

                    lcTotProfitLoss = lcTotProfitLoss + Convert.ToDouble(lsNotional.ProfitLoss);

                    // The row is written after its values are added to the totals; the counter
                    // rises by one per row.
                    WritetoFile(lnSameLine, lcRowLine);
                    lnPlineno = lnPlineno + 1;
                }

                // Every total uses the value format, including the quantity totals, whose row
                // cells use a different format.
                lcPrintLine = StringTable.Get(8730).PadLeft(25) + (lcTotPurchaseQty.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(43)) +
                        (lcTotPurchaseValue.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(14) + lcTotPurchaseAvg.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(10)) +
                        (lcTotSaleQty.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12) + lcTotSaleValue.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12) + lcTotSaleAvg.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12)) +
                        (lcTotNetQty.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12) + lcTotNetValue.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12) + lcTotNetAvg.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(10)) +
                        lcTotMktRate.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(9) + lcTotMktValue.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12) + lcTotProfitLoss.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(12);


                // The totals block is three lines, matched by the three counter increments below.
                WritetoFile(1, new string('-', 198));
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 198));
                lnPlineno = lnPlineno + 1;
                lnPlineno = lnPlineno + 1;
                lnPlineno = lnPlineno + 1;

                // Reset so the next client's totals start from zero.
                lcTotPurchaseQty = 0;
                lcTotPurchaseValue = 0;
                lcTotPurchaseAvg = 0;

                lcTotSaleQty = 0;
                lcTotSaleValue = 0;
                lcTotSaleAvg = 0;

                lcTotNetQty = 0;
                lcTotNetValue = 0;
                lcTotNetAvg = 0;

                lcTotMktRate = 0;
                lcTotMktValue = 0;

                lcTotProfitLoss = 0;
            }

            /// <summary>
            /// Formats the value with the invariant culture; if the result is exactly the format
            /// string itself, the blank text is returned instead, otherwise the formatted value.
            /// </summary>
            private static string FormatOrBlank(double lnValue, string lcFormat)
            {
                string lcValue = lnValue.ToString(lcFormat, CultureInfo.InvariantCulture);
                return lcValue == lcFormat ? StringTable.Get(8730) : lcValue;
            }

            private void WriteDosHeaders(string lcparty_code, string lcBrCode, string lcCategory)
            {
                // All heading fields are rebuilt on each call, so every page break repeats the
                // same heading.
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;
                lcReportNo = StringTable.Get(1479884);
                lcReportnumber = StringTable.Get(280088) + lcReportNo;
                lcReportHeading = StringTable.Get(1477120);
                lcDataHeading = lcCpi12 + lcCondensemode + StringTable.Get(1479891);

                // Exchange text longer than 10 characters is cut to its first 10 plus a suffix, so
                // a 14-character name shows 10; the book type is cut the same way, and a null book
                // type is left null.
                string lcExSettlType = lcExchange.Length > 10 ? lcExchange.Substring(0, 10) + StringTable.Get(280074) : lcExchange;
                string lcBookTypeText = (lcBookType != null && lcBookType.Length > 10) ? lcBookType.Substring(0, 10) + StringTable.Get(280074) : lcBookType;

                // The heading's criteria line joins exchange, book type and settlement with the
                // start, end and market dates, all in one date format.
                lcDateFrom = StringTable.Get(929566) + lcExSettlType + StringTable.Get(1469028) + lcBookTypeText + StringTable.Get(1469061) + lcSettlement + StringTable.Get(1478951) + tdStartdate.ToString(StringTable.Get(8791)) + StringTable.Get(487196) + tdEnddate.ToString(StringTable.Get(8791)) + StringTable.Get(1468635) + tdMarketdate.ToString(StringTable.Get(8791));
                // 198 is the report width, the same as the dashed rules written around each
                // client's totals.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 198, true, true, false, false);
            }

            private void WriteDosPageBreak()
            {
                // Passes the member lcPrintLine, to which WriteClientBody assigns each totals
                // line, together with the 198 width.
                GetPageBreak(lcPrintLine, 198, true);
            }
            #endregion
        }
    }
}
