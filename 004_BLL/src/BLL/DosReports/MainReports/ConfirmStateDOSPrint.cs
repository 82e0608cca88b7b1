/*
 * Builds a fixed-width futures and options confirmation report as printer-ready text, one section
 * per client, using the inherited DosPrinting helpers for headings, page breaks and writing.
 * PrintConfirmStateByClient drives each copy: it resets the page counters and prints the heading,
 * then GetDerConfirmationReport walks the transactions grouped by client, then by exchange, book,
 * settlement and product, then by scrip. Along the way it prints detail rows and several recap
 * lines, and it can add a notional profit and loss section per client. All methods share the
 * inherited counters lnPlineno, lnPgbreak and lnPageno, plus TotalExchPerClient, which the
 * grouping methods set and the summary methods read to pick a layout. Before each block, the code
 * compares lnPlineno with lnPgbreak, and when the limit is reached it breaks the page, reprints
 * the heading and resets the line count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;


namespace BLL.DosReports.MainReports
{
    /// <summary>
    /// Holds nothing but an empty constructor and the nested Ledger printer; disposal behaviour
    /// comes from BllDisposable.
    /// </summary>
    public class ConfirmStateDOSPrint : BLL.BllDisposable
    {
        public ConfirmStateDOSPrint() { }

        /// <summary>
        /// Does all the printing for the report. Formatting codes such as lcCpi12, lcCondensemode
        /// and the doubled-strike markers come from DosPrinting, as do the line, page and break
        /// counters and the output stream SW.
        /// </summary>
        public class Ledger : DosPrinting
        {

            /// <summary>
            /// The user object is dereferenced for FinancialYear in every heading and for
            /// IgnoreDecimal in the profit and loss lines, so it must not be null when printing
            /// starts.
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            private Model.modUser CurrUserObj { get; set; }

            //holds details of total number of exchanges per client
            public int TotalExchPerClient { get; set; }

            /// <summary>
            /// Set in GetDerConfirmationReport to the number of distinct scrip names in the
            /// exchange group being printed.
            /// </summary>
            public int TotalScripPerClient { get; set; }

            //prints heading and datesession information for all reports
            private void GetHeadingForConfirmationState(string tcDate, bool IsEOD = false)
            {
                //cancel condensed if there are other condensed modes
                this.lcCondensemode = this.lcCpi12 + this.lcCondensemode;

                //report title
                //Old Report Name : UCC_IND_FUT_CONFIRM_STATE
                this.lcReportnumber = clsDOSConverter.ConvertHex("7E6B07");

                //heading of the report
                this.lcReportHeading = string.Format("       FIF-1s-LIVE           FINANCIAL YEAR  {0}", CurrUserObj.FinancialYear);
                // Appends the second part of the title, carrying the date passed in as tcDate;
                // every caller formats it as dd/MM/yy.
                this.lcReportHeading = this.lcReportHeading + string.Format("                                              FUTURES AND OPTIONS CONFIRMATION (CASH / DERIVATIVES) {0}", tcDate);

                //Sub heading information for the client
                //-----------------next line is the common heading for all reports
                if (this.tcReportselect != clsDOSConverter.ConvertHex("4646A8"))
                {
                    // Unless the report-select code equals the fixed converted value, the column
                    // heading starts with the 12-cpi and condensed-mode codes. When it does equal
                    // that value, the heading starts with no printer control prefix at all.
                    this.lcDataHeading = this.lcCpi12 + this.lcCondensemode;
                }
                else
                {
                    this.lcDataHeading = "";
                }
                
                // The transaction layout (IsEOD false) is used by the confirmation section and
                // ends with a 174-dash rule. The end-of-day layout is used by the profit and loss
                // section; it adds segment, product and expiry columns and ends with a 158-dash
                // rule.
                if (IsEOD == false)
                {
                    this.lcDataHeading = this.lcDataHeading +
                                         "DATESESSION SCRIPCODE  SCRIPNAME               SA ORDER NO     T.NO          TIME     RATE   S.PRICE OP  QTY   PRICE    AMT     QTY   PRICE    AMT    TAX" +
                                         "\r\n";
                    //non-condensed
                    if (this.tcReportselect != clsDOSConverter.ConvertHex("4646A8"))
                    {
                        // After the line break, the control prefix is repeated so the dashed rule
                        // on the next line also prints in the selected mode.
                        this.lcDataHeading = this.lcDataHeading + this.lcCpi12 + this.lcCondensemode;
                    }
                    else
                    {
                        this.lcDataHeading = this.lcDataHeading + "";
                    }
                    this.lcDataHeading = this.lcDataHeading + new string('-', 174);
                }
                else
                {
                    // This branch assigns rather than appends, so any control prefix set just
                    // above is dropped from the start of the end-of-day column heading.
                    this.lcDataHeading = "DATESESSION     SEG PRD EXPDATE  SCRIPCODE  SCRIPNAME               SA ORDER NO     T.NO          TIME     RATE   S.PRICE OP Buy.Qty   PRICE   Amount   Sale.Qty PRICE Amount CNE.Tax " +
                                         "\r\n";
                    //non-condensed
                    if (this.tcReportselect != clsDOSConverter.ConvertHex("4646A8"))
                    {
                        this.lcDataHeading = this.lcDataHeading + this.lcCpi12 + this.lcCondensemode;
                    }
                    this.lcDataHeading = this.lcDataHeading + new string('-', 158);
                }

                // Clearing lcDateFrom means GetHeading is always given a null date-from value for
                // this report.
                this.lcDateFrom = null;
                // Width 174 is passed in both layouts, even though the end-of-day rule itself is
                // only 158 dashes.
                this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, this.lcDateFrom, 174,
                    false, true, false, false);

                // The heading counts as eight lines. On the first page of a copy this takes
                // lnPlineno from 0 to 8. After a page break, callers overwrite the count with 16
                // or 17 right after this call.
                this.lnPlineno = this.lnPlineno + 8;
            }

            // -- prints column heading information
            private void GetLineConfirmationState()
            {
                //to cancel condensed if there are other condensed mode
                this.lcCondensemode = this.lcCpi12 + this.lcCondensemode;

                //Line col name 
                var lcPrintLine = "DATESESSION SCRIPCODE  SCRIPNAME               SA ORDER NO     T.NO          TIME     RATE   S.PRICE OP  QTY   PRICE    AMT     QTY   PRICE    AMT    TAX";
                // The dashed rule is written first, then the column names, then a closing rule, so
                // the names sit between two 174-dash lines.
                this.WritetoFile(1, new string('-', 174) + "");
                // Line break inside the same string, so the control codes appended next take
                // effect on the following line.
                lcPrintLine += "\r\n";
                //non-condensed
                if (this.tcReportselect != clsDOSConverter.ConvertHex("4646A8"))
                {
                    lcPrintLine += this.lcCpi12 + this.lcCondensemode;
                }

                lcPrintLine = lcPrintLine + "";
                // Column names and any control prefix go out in a single write.
                this.WritetoFile(lnSameLine, lcPrintLine);
                this.WritetoFile(1, new string('-', 174) + "");

                // Counts four lines for the two rules and the names, even though the names string
                // holds a line break of its own.
                this.lnPlineno = this.lnPlineno + 4;
            }

            //-- Prints page break information
            private void GetPageBreakConfirmationState()
            {
                // An empty line is passed, so the break carries no trailing text.
                this.lcPrintLine = "";
                // Page number and line count are not changed here. Every caller that continues
                // printing updates lnPageno and lnPlineno itself right after this call.
                this.GetPageBreak(this.lcPrintLine, 174, false);
            }

            //*************************************************************************************************************************
            //   Method Name : GetRecapClientDerLine()
            //   Details     : This method prints the total summary for each client at the end of each exchange
            //*************************************************************************************************************************

            private void GetRecapClientDerLine(List<Model.TransactionEntity> _listTransactionEntity, bool bOnlineReport = false)
            {
                // Rows are split by the sign of Quantity. Rows with zero quantity fall into
                // neither list and so add nothing to any total below.
                var vBuyTransactions = _listTransactionEntity.Where(vTrans => vTrans.Quantity > 0).ToList();
                var vSellTransactions = _listTransactionEntity.Where(vTrans => vTrans.Quantity < 0).ToList();

                // Buy turnover is the sum of buy-row amounts, rounded to two decimals.
                double TotalTurnover = Math.Round(vBuyTransactions.Select(x => x.Amount).Sum(), 2);
                // Sell amounts are summed and the sign is flipped. For example, sell rows of -500
                // and -300 give 800.
                double ExchangeTurnover = Math.Round(Convert.ToDouble(vSellTransactions.Select(x => x.Amount).Sum()) * -1, 2);
                // The brokerage figure is the buy sum minus the flipped sell sum, without
                // rounding. With buys of 1000 and sells summing to -800, it is 1000 - 800 = 200.
                double TotalBrokerage = vBuyTransactions.Select(x => x.Amount).Sum() - Convert.ToDouble(vSellTransactions.Select(x => x.Amount).Sum()) * -1;
                string _netamountdraok = "";
                string sPrintLine = "";
                // There are three layouts. With one exchange group for the client, a leading rule
                // is printed and the line is labelled TOTAL. With several groups and bOnlineReport
                // false (the per-group recap), a rule is printed and the line is labelled PLATTL
                // with wider padding. With several groups and bOnlineReport true (the client-wide
                // recap), the line is labelled TOTAL and no leading rule is printed.
                if (TotalExchPerClient == 1)
                {

                    this.WritetoFile(1, new string('-', 174));
                    this.lnPlineno++;

                    sPrintLine = sPrintLine + lcDoubstrikestart + "TOTAL:   ";
                    // PadLeft then Substring gives a field of exactly 113 characters with the
                    // value right-aligned. A zero total prints as blank space rather than 0.00.
                    sPrintLine = sPrintLine + Convert.ToString(TotalTurnover == 0 ? "" : String.Format("{0:,0.00}", TotalTurnover)).PadLeft(113).Substring(0, 113);
                }
                else if (bOnlineReport == false)
                {
                    this.WritetoFile(1, new string('-', 174));
                    this.lnPlineno++;

                    sPrintLine = sPrintLine + lcDoubstrikestart + "PLATTL:                  ";
                    // Columns are six characters wider here than in the TOTAL layouts, matching
                    // the longer PLATTL label.
                    sPrintLine = sPrintLine + Convert.ToString(TotalTurnover == 0 ? "" : String.Format("{0:,0.00}", TotalTurnover)).PadLeft(119).Substring(0, 119);
                }
                else
                {
                    sPrintLine = sPrintLine + lcDoubstrikestart + "TOTAL:   ";
                    sPrintLine = sPrintLine + Convert.ToString(TotalTurnover == 0 ? "" : String.Format("{0:,0.00}", TotalTurnover)).PadLeft(113).Substring(0, 113);
                }
                
                // Sell turnover is right-aligned in 34 characters, and the doubled-strike emphasis
                // is closed after it. The brokerage part below reopens it.
                sPrintLine = sPrintLine + Convert.ToString(ExchangeTurnover == 0 ? "" : String.Format("{0:,0.00}", ExchangeTurnover)).PadLeft(34).Substring(0, 34) + lcDoubstrikeend;
                sPrintLine = sPrintLine + "";
                if (TotalExchPerClient == 1)
                {
                    sPrintLine = sPrintLine + lcDoubstrikestart + "ESTIMATED TOTAL BRKG (BF TAX)   ";
                    // If sell turnover exceeds buy turnover, the brokerage is negative: its sign
                    // is flipped for printing, it is padded to the wider 138 field, and it is
                    // followed by lcNegajpeg1. For example, buys of 800 and sells of 1000 give
                    // -200, which prints as 200.00 followed by lcNegajpeg1. Otherwise the value
                    // uses the 104 field and lcPosijpeg1.
                    if (ExchangeTurnover > TotalTurnover) _netamountdraok = lcNegajpeg1; else _netamountdraok = lcPosijpeg1;
                    if (_netamountdraok == lcPosijpeg1) sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", TotalBrokerage)).PadLeft(104).Substring(0, 104);
                    else sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", (TotalBrokerage * -1))).PadLeft(138).Substring(0, 138);
                    sPrintLine = sPrintLine + _netamountdraok + lcDoubstrikeend + "";
                }
                else if (bOnlineReport == false)
                {
                    sPrintLine = sPrintLine + lcDoubstrikestart + "ESTIMATED TOTAL BRKG (BF TAX)                    ";
                    // Same sign test as the single-group case, with fields six characters wider:
                    // 111 and 144.
                    if (ExchangeTurnover > TotalTurnover) _netamountdraok = lcNegajpeg1; else _netamountdraok = lcPosijpeg1;
                    if (_netamountdraok == lcPosijpeg1) sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", TotalBrokerage)).PadLeft(111).Substring(0, 111);
                    else sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", (TotalBrokerage * -1))).PadLeft(144).Substring(0, 144);
                    sPrintLine = sPrintLine + _netamountdraok + lcDoubstrikeend + "";
                }
                else
                {
                    sPrintLine = sPrintLine + lcDoubstrikestart + "ESTIMATED TOTAL BRKG (BF TAX)   ";
                    if (ExchangeTurnover > TotalTurnover) _netamountdraok = lcNegajpeg1; else _netamountdraok = lcPosijpeg1;
                    if (_netamountdraok == lcPosijpeg1) sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", TotalBrokerage)).PadLeft(104).Substring(0, 104);
                    else sPrintLine = sPrintLine + Convert.ToString(TotalBrokerage == 0 ? "" : String.Format("{0:,0.00}", (TotalBrokerage * -1))).PadLeft(138).Substring(0, 138);

                    sPrintLine = sPrintLine + _netamountdraok + lcDoubstrikeend + "";
                }
                // The turnover part and the brokerage part make up one string, so they are written
                // in a single call and counted as one line.
                this.WritetoFile(lnSameLine, sPrintLine);
                this.lnPlineno++;

                // The closing rule ends every layout, including the client-wide one that has no
                // opening rule.
                this.WritetoFile(1, new string('-', 174));
                this.lnPlineno++;
            }

            //-- prints the total summary for each client at the end of each scrip
            private void GetRecapClientLine1(List<Model.TransactionEntity> _listTransactionEntity)
            {

                double dblBuyVol;
                double dblBuyQty;
                double dblSellVol;
                double dblSellQty;
                double dblBuyAvg;
                double dblSellAvg;
                double dblTotalVol;
                double dblTotalQty;
                double dblNetVol;
                double dblNetQty;
                double dblNetAvg;
                double dblINCLUDESERVICETAX;
                double dblNINCLUDECESS;
                double dblNINCLUDETURNOVERTAX;
                double dblNINCLUDESTAMPCHARGES;
                double dblNINCLUDESTTAMOUNT;

                // All figures come from the first row only, so the scrip's aggregate values are
                // expected to be the same on each row. The list must not be empty; the only caller
                // passes lists with more than one row.
                dblBuyVol = _listTransactionEntity[0].BuyVolume;
                dblBuyQty = _listTransactionEntity[0].BuyQty;
                dblSellVol = _listTransactionEntity[0].SellVolume;
                dblSellQty = _listTransactionEntity[0].SellQty;
                dblBuyAvg = _listTransactionEntity[0].BuyAvg;
                dblSellAvg = _listTransactionEntity[0].SellAvg;
                // Total and net are derived here rather than read. For example, a buy volume of
                // 5000 and a sell volume of 3000 give a total of 8000 and a net of 2000.
                dblTotalVol = dblBuyVol + dblSellVol;
                dblTotalQty = _listTransactionEntity[0].TotalQty;
                dblNetVol = dblBuyVol - dblSellVol;
                dblNetQty = _listTransactionEntity[0].NetQty;
                dblNetAvg = _listTransactionEntity[0].NetAvg;
                dblINCLUDESERVICETAX = _listTransactionEntity[0].INCLUDESERVICETAX;
                dblNINCLUDECESS = _listTransactionEntity[0].NINCLUDECESS;
                dblNINCLUDETURNOVERTAX = _listTransactionEntity[0].NINCLUDETURNOVERTAX;
                dblNINCLUDESTAMPCHARGES = _listTransactionEntity[0].NINCLUDESTAMPCHARGES;
                dblNINCLUDESTTAMOUNT = _listTransactionEntity[0].NINCLUDESTTAMOUNT;

                string sPrintLine = "";

                // ncnt is fixed at 1, so each use below advances the counter by one line.
                int ncnt = 1;

                // The counter moves two lines before anything is written.
                this.lnPlineno = this.lnPlineno + ncnt;
                this.lnPlineno = this.lnPlineno + ncnt;

                sPrintLine = sPrintLine + lcDoubstrikestart + "BUY VALUE:";
                // Values are left-aligned: trimmed, padded right, then cut, so each field is
                // exactly 27 characters (23 for the sale field). Zero values leave the field
                // blank.
                sPrintLine = sPrintLine + Convert.ToString(dblBuyVol == 0 ? "" : String.Format("{0:,0.00}", dblBuyVol)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "      SALE VALUE:";
                sPrintLine = sPrintLine + Convert.ToString(dblSellVol == 0 ? "" : String.Format("{0:,0.00}", dblSellVol)).Trim().PadRight(23).Substring(0, 23);
                sPrintLine = sPrintLine + "     TOTAL QTY:";
                sPrintLine = sPrintLine + Convert.ToString(dblTotalVol == 0 ? "" : String.Format("{0:,0.00}", dblTotalVol)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "     NET VALUE:";
                sPrintLine = sPrintLine + Convert.ToString(dblNetVol == 0 ? "" : String.Format("{0:,0.00}", dblNetVol)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "";
                // The first line opens doubled-strike emphasis, which stays on until the last line
                // of this summary closes it.
                this.WritetoFile(lnSameLine, sPrintLine);
                this.lnPlineno = this.lnPlineno + ncnt;

                sPrintLine = "BUY QTY:";
                sPrintLine = sPrintLine + Convert.ToString(dblBuyQty == 0 ? "" : String.Format("{0:,0.00}", dblBuyQty)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "      SALE QTY:";
                sPrintLine = sPrintLine + Convert.ToString(dblSellQty == 0 ? "" : String.Format("{0:,0.00}", dblSellQty)).Trim().PadRight(23).Substring(0, 23);
                sPrintLine = sPrintLine + "     TOTAL VALUE:";
                sPrintLine = sPrintLine + Convert.ToString(dblTotalQty == 0 ? "" : String.Format("{0:,0.00}", dblTotalQty)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "     NET QTY:";
                sPrintLine = sPrintLine + Convert.ToString(dblNetQty == 0 ? "" : String.Format("{0:,0.00}", dblNetQty)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "";
                // No counter step follows this write; the step after it happens before the third
                // line is built.
                this.WritetoFile(lnSameLine, sPrintLine);


                this.lnPlineno++;
                sPrintLine = "BUY AVG:";
                sPrintLine = sPrintLine + Convert.ToString(dblBuyAvg == 0 ? "" : String.Format("{0:,0.00}", dblBuyAvg)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "      SALE AVG:";
                sPrintLine = sPrintLine + Convert.ToString(dblSellAvg == 0 ? "" : String.Format("{0:,0.00}", dblSellAvg)).Trim().PadRight(23).Substring(0, 23);
                sPrintLine = sPrintLine + "     TOTAL VALUE:";
                sPrintLine = sPrintLine + Convert.ToString(dblNetVol == 0 ? "" : String.Format("{0:,0.00}", dblNetVol)).Trim().PadRight(27).Substring(0, 27);
                sPrintLine = sPrintLine + "     TOTAL AVG:";
                sPrintLine = sPrintLine + Convert.ToString(dblNetAvg == 0 ? "" : String.Format("{0:,0.00}", dblNetAvg)).Trim().PadRight(27).Substring(0, 27);
                this.WritetoFile(lnSameLine, sPrintLine);
                this.lnPlineno++;

                // A trimmed tcSpecialmessage of "n" selects the tax line, which has five
                // 14-character tax fields separated by five spaces.
                if (this.tcSpecialmessage.Trim() == "n")
                {
                    sPrintLine = "CNE:";
                    sPrintLine += "StT:";
                    sPrintLine = sPrintLine + Convert.ToString(dblINCLUDESERVICETAX == 0 ? "" : String.Format("{0:,0.00}", dblINCLUDESERVICETAX)).Trim().PadRight(14).Substring(0, 14) + "     ";
                    sPrintLine += "TurnOver Tax:";
                    sPrintLine = sPrintLine + Convert.ToString(dblNINCLUDECESS == 0 ? "" : String.Format("{0:,0.00}", dblNINCLUDECESS)).Trim().PadRight(14).Substring(0, 14) + "     ";
                    sPrintLine += "STE";
                    sPrintLine = sPrintLine + Convert.ToString(dblNINCLUDETURNOVERTAX == 0 ? "" : String.Format("{0:,0.00}", dblNINCLUDETURNOVERTAX)).Trim().PadRight(14).Substring(0, 14) + "     ";
                    sPrintLine += "EDUCS.TAX.ON TRN.T.:";
                    sPrintLine = sPrintLine + Convert.ToString(dblNINCLUDESTAMPCHARGES == 0 ? "" : String.Format("{0:,0.00}", dblNINCLUDESTAMPCHARGES)).Trim().PadRight(14).Substring(0, 14) + "     ";
                    sPrintLine += "EDUC.S.T.C.ON TRN.T.:";
                    sPrintLine = sPrintLine + Convert.ToString(dblNINCLUDESTTAMOUNT == 0 ? "" : String.Format("{0:,0.00}", dblNINCLUDESTTAMOUNT)).Trim().PadRight(14).Substring(0, 14) + lcDoubstrikeend;
                    sPrintLine = sPrintLine + "";
                }
                else
                {
                    // Without the tax line, a single space plus the doubled-strike end marker is
                    // written, so the emphasis opened on the first summary line is still closed.
                    sPrintLine = " " + lcDoubstrikeend;
                    sPrintLine = sPrintLine + "";
                }

                // Four lines are written in total while the counter has been advanced by five;
                // this last line adds no further step.
                this.WritetoFile(lnSameLine, sPrintLine);
            }

            /// <summary>
            /// Public entry point. It takes the transaction rows and the notional profit and loss
            /// rows for all clients, plus the client list used to look up each client's account.
            /// The two filter objects supply the date and the report options.
            /// </summary>
            public void PrintConfirmStateByClient(List<TransactionEntity> _listTransactionEntity, List<NotionalProfitLossDerEntity> _listNotProfitLossDerEntity, List<getClientlisttable> _listClients,
                NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, ConfirmStateFilterCriteria _objConfirmStateFilterCriteria, string ClientCode)
            {
                // Page break threshold: a new page is started once the line count reaches 45 or
                // more.
                this.lnPgbreak = 45;
                // Called once before the copy loop, ahead of the run date and any output.
                GetOptionSelect(false, "");

                //-- added to get the sql server processing system date for printing
                GetRundate(CurrUserObj);

                // One full pass of the report for each copy in tnTotcopies. For example, a value
                // of 2 prints the whole report twice.
                for (int vDispCount = 0; vDispCount <= this.tnTotcopies - 1; vDispCount++)
                {

                    // Counters are reset at the start of every copy, so each copy starts again at
                    // page 1 with no lines used.
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;

                    // The transaction date from the confirmation criteria is used in the heading
                    // of this pass.
                    var vTransactionDate = _objConfirmStateFilterCriteria.TransactionDate;
                    //*********** get heading for confirmation
                    this.GetHeadingForConfirmationState(vTransactionDate.ToString("dd/MM/yy"), false);
                    // Prints the client sections for every client present in the transaction list.
                    GetDerConfirmationReport(_listTransactionEntity, _objNotionalPrfLossFilterCriteria, _listNotProfitLossDerEntity, _objConfirmStateFilterCriteria, _listClients);
                    // An ExchTurn of 1 adds the turnover recap after the client sections. It is
                    // computed over the whole transaction list, not per client.
                    if (_objConfirmStateFilterCriteria.ExchTurn == 1)
                        //*********** get recap section
                        GetDerTurnOverReport(_listTransactionEntity);
                }

                // The output is flushed and closed only after every copy has been written.
                this.SW.Flush();
                this.SW.Close();
            }

            
            //*************************************************************************************************************************
            //   Method Name : GetDerConfirmationReport()
            //   Details     : This method create data for confirmation report (Confirmation state)
            //*************************************************************************************************************************

            private void GetDerConfirmationReport(List<Model.TransactionEntity> _listTransactionEntity, NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, 
                                                  List<Model.NotionalProfitLossDerEntity> _listNotionalProfitLossDerEntity,
                                                  ConfirmStateFilterCriteria _objConfirmStateFilterCriteria, List<getClientlisttable> _listClients)

            {
                // Groups by client code. Each group yields one client section, in order of each
                // client's first appearance in the list.
                var vClientWiseGroup = _listTransactionEntity.GroupBy(x => new { x.ClientCode });

                foreach (var vClient in vClientWiseGroup)
                {
                    // The rows are selected again from the full list by string equality on the
                    // client code. This gives the same rows as the group, in the list's original
                    // order.
                    List<Model.TransactionEntity> vClientWiseTransactions = _listTransactionEntity
                        .Where(x => x.ClientCode.Equals(Convert.ToString(vClient.Key.ClientCode))).ToList();


                    // A client with no rows is skipped without printing anything.
                    if (vClientWiseTransactions.Count == 0)
                        continue;

                    if (vClientWiseTransactions.Count > 0)
                    {

                        // This flag is cleared at the start of each client and again before every
                        // detail row.
                        llBottomconfirmation = false;

                        // If the previous client filled the page, a new page and heading are
                        // printed before this client starts. Here the line count is set to 17,
                        // where the other checks use 16.
                        if (lnPlineno >= lnPgbreak)
                        {
                            this.GetPageBreakConfirmationState();
                            this.lnPageno = this.lnPageno + 1;
                            this.GetHeadingForConfirmationState(_objConfirmStateFilterCriteria.TransactionDate.ToString("dd/MM/yy"), false);
                            this.lnPlineno = 17;
                        }
                        // Exchange groups are keyed on exchange, book type, settlement, product
                        // code and product description. Each group gets its own header, rows and
                        // recap.
                        var vExchangeWiseGroup = vClientWiseTransactions
                            .GroupBy(x => new { x.ExchangeName, x.BookType, x.Settlement, ProductCode = x.ProductCode, ProductDescription = x.PRODUCTDESCRIPTION })
                            .ToList();

                        // TotalExchPerClient is read by GetRecapClientDerLine and by the
                        // client-wide check below to choose between the single-group and
                        // multi-group layouts.
                        TotalExchPerClient = vClientWiseTransactions
                            .GroupBy(x => new { x.ExchangeName, x.BookType, x.Settlement, ProductCode = x.ProductCode, ProductDescription = x.PRODUCTDESCRIPTION })
                            .Count();
                        foreach (var vExchange in vExchangeWiseGroup)
                        {
                            // The rows are selected again using four of the five key fields;
                            // ProductDescription is not compared. With the non-short-circuit &
                            // operator, all four comparisons are evaluated for every row.
                            List<Model.TransactionEntity> vExchangeWiseTransactions = vClientWiseTransactions
                                .Where(x => x.ExchangeName.Equals(vExchange.Key.ExchangeName)
                                            & x.BookType.Equals(vExchange.Key.BookType)
                                            & x.Settlement.Equals(vExchange.Key.Settlement)
                                            & x.ProductCode.Equals(vExchange.Key.ProductCode)
                                            )
                                .ToList();

                            // This is to get the description for the cliet, revreved from the client list.
                            var objClientRelatedInfo = _listClients.Where(x => x.OOWNCODE.Equals(vClientWiseTransactions[0].ClientCode)).FirstOrDefault();  
                            // The client is looked up by matching OOWNCODE to the client code. If
                            // no entry matches, this exchange group's header, rows and recap are
                            // all left out without notice.
                            if(objClientRelatedInfo != null)
                            {
                                // The header shows the client code, the FIBSACCT account, the
                                // exchange, book and settlement key, and the product description,
                                // and it ends by closing the doubled-strike emphasis.
                                var dataLine = $@"CLIENT 1 : {vClientWiseTransactions[0].ClientCode} {objClientRelatedInfo.FIBSACCT}                   Exchange-Book-Settlement {vExchange.Key.ExchangeName} {vExchange.Key.BookType} {vExchange.Key.Settlement}   {vExchange.Key.ProductDescription}{lcDoubstrikeend}";

                                this.WritetoFile(lnSameLine, lcDoubstrikestart + dataLine);
                                // The header counts as two lines.
                                this.lnPlineno = this.lnPlineno + 2;

                                // Within an exchange group, rows are grouped by scrip name. Each
                                // scrip gets its detail rows followed by either a summary or a
                                // blank line.
                                var vScripWiseGroup = vExchangeWiseTransactions.GroupBy(x => new { x.ScripName }).ToList();

                                TotalScripPerClient = vExchangeWiseTransactions.GroupBy(x => new { x.ScripName }).Count();
                                foreach (var vScrip in vScripWiseGroup)
                                {
                                    // Rows for the scrip are selected again by exact name match,
                                    // keeping the group's original order.
                                    var vScripWiseTransactions = vExchangeWiseTransactions.Where(x => x.ScripName.Equals(vScrip.Key.ScripName)).ToList();
                                    foreach (var transactionEntity in vScripWiseTransactions)
                                    {
                                        //----- The other revised part
                                        llBottomconfirmation = false;

                                        // The page check runs before every detail row. After a
                                        // break, the heading is reprinted and the line count is
                                        // set to 16.
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            this.GetPageBreakConfirmationState();
                                            this.lnPageno = this.lnPageno + 1;
                                            this.GetHeadingForConfirmationState(_objConfirmStateFilterCriteria.TransactionDate.ToString("dd/MM/yy"), false);
                                            this.lnPlineno = 16;
                                        }

                                        // ' non-condensed
                                        var lcCondensemode = ((this.tcReportselect != clsDOSConverter.ConvertHex
                                          ("4646A8")) ? this.lcCondensemode : "");
                                        // tdate is a 5-character expiry field. For book type "D"
                                        // (compared case-sensitively), the expiry is formatted as
                                        // dd/MM/yy, the slashes are removed, and the six digits
                                        // are cut to their first five. Every other book type gets
                                        // five spaces.
                                        string tdate;

                                        if (transactionEntity.BookType == "D")
                                            // ' for derivatives.
                                            tdate = transactionEntity.ExpiryDate.ToString("dd/MM/yy").Replace("/", "")
                                                .Trim()
                                                .PadRight(5).Substring(0, 5);
                                        else tdate = "".PadRight(5).Substring(0, 5);

                                        // Each field is trimmed, padded, then cut to a fixed
                                        // width, so columns line up: text is left-aligned and
                                        // numbers right-aligned. Numeric zeros print as blanks,
                                        // and net rates use five decimals. For example, a
                                        // MarketRate of 1234.5 becomes "1,234.50", padded to "
                                        // 1,234.50" in its 10-character field. The row starts with
                                        // the local condensed prefix, which is empty when the
                                        // report-select code matches the fixed value. A null
                                        // ScripCode or ScripName throws at Trim, while
                                        // Convert.ToString turns a null object field into an empty
                                        // string.
                                        string PayInInd = lcCondensemode + transactionEntity.ScripCode.Trim().PadRight(8).Substring(0, 7) + " " + transactionEntity.ScripName.Trim().PadRight(21).Substring(0, 21) +
                                                         System.Convert.ToString(transactionEntity.Saudatype).Trim().PadRight(2).Substring(0, 2) + System.Convert.ToString(transactionEntity.OrderNumber).Trim().PadRight(13).Substring(0, 13) + " " +
                                                         System.Convert.ToString(transactionEntity.TradeNumber).Trim().PadRight(12).Substring(0, 12) + " " + System.Convert.ToString(transactionEntity.TradeTime).Trim().PadRight(9).Substring(0, 9) +
                                                         System.Convert.ToString(transactionEntity.MarketRate == 0 ? "" : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.MarketRate))).Trim().PadLeft(10).Substring(0, 10) +
                                                         System.Convert.ToString(transactionEntity.StrikePrice == 0 ? "" : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.StrikePrice))).Trim().PadLeft(9).Substring(0, 9)
                                                         + " " + System.Convert.ToString(transactionEntity.Optiontype).Trim().PadRight(3).Substring(0, 3) + tdate + " " +
                                                         System.Convert.ToString(transactionEntity.BQuantity == 0 ? "".PadLeft(9).Substring(0, 9) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.BQuantity))).Trim().PadLeft(9).Substring(0, 9) +
                                                         System.Convert.ToString(transactionEntity.BNetRate == 0 ? "".PadLeft(12).Substring(0, 12) : System.Convert.ToString(String.Format("{0:,0.00000}", transactionEntity.BNetRate))).Trim().PadLeft(12).Substring(0, 12) +
                                                         System.Convert.ToString(transactionEntity.BAmount == 0 ? "".PadLeft(12).Substring(0, 12) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.BAmount))).Trim().PadLeft(12).Substring(0, 12)
                                                         + System.Convert.ToString(transactionEntity.SQuantity == 0 ? "".PadLeft(11).Substring(0, 11) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.SQuantity))).Trim().PadLeft(11).Substring(0, 11) +
                                                         System.Convert.ToString(transactionEntity.SNetRate == 0 ? "".PadLeft(12).Substring(0, 12) : System.Convert.ToString(String.Format("{0:,0.00000}", transactionEntity.SNetRate))).Trim().PadLeft(12).Substring(0, 12) +
                                                         System.Convert.ToString(transactionEntity.SAmount == 0 ? "".PadLeft(11).Substring(0, 11) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.SAmount))).Trim().PadLeft(11).Substring(0, 11) +
                                                         System.Convert.ToString(transactionEntity.TotalBrok == 0 ? "".PadLeft(12).Substring(0, 12) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.TotalBrok))).Trim().PadLeft(12).Substring(0, 12);
                                        PayInInd = PayInInd + "";
                                        // Each detail row is one write and one counted line.
                                        this.WritetoFile(lnSameLine, PayInInd);
                                        this.lnPlineno = this.lnPlineno + 1;
                                        //----------
                                    }

                                    // Scrips with more than one row get a blank line and the
                                    // multi-line summary. A single-row scrip gets only a blank
                                    // line, which is not added to the line count.
                                    if (vScripWiseTransactions.Count > 1)
                                    {
                                        this.WritetoFile(lnSameLine, "");
                                        GetRecapClientLine1(vScripWiseTransactions);
                                    }
                                    else this.WritetoFile(lnSameLine, "");
                                }

                                // The page check runs again before the exchange recap, so the
                                // recap does not start past the break threshold.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    this.GetPageBreakConfirmationState();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.GetHeadingForConfirmationState(_objConfirmStateFilterCriteria.TransactionDate.ToString("dd/MM/yy"), false);
                                    this.lnPlineno = 16;
                                }

                                // The per-group recap with bOnlineReport false: TOTAL layout when
                                // the client has one group, PLATTL when it has several.
                                GetRecapClientDerLine(vExchangeWiseTransactions, false);
                            }
                        }
                    }

                    // This check runs after all of the client's groups, before the client-level
                    // lines.
                    if (lnPlineno >= lnPgbreak)
                    {
                        this.GetPageBreakConfirmationState();
                        this.lnPageno = this.lnPageno + 1;
                        this.GetHeadingForConfirmationState(_objConfirmStateFilterCriteria.TransactionDate.ToString("dd/MM/yy"), false);
                        this.lnPlineno = 16;
                    }

                    // A client-wide total, using the online layout with no leading rule, is added
                    // only when the client has more than one exchange group. With a single group,
                    // that group's recap already serves as the total.
                    if (TotalExchPerClient > 1)
                        //-- Printation for total summary of each exchange session
                        GetRecapClientDerLine(vClientWiseTransactions, true);

                    // The turnover line is printed for every client. It is built from the client's
                    // whole row list, regardless of whether any group was skipped for lack of a
                    // client-list match.
                    GetRecapCashAndDerTurnoverLine(vClientWiseTransactions);

                    // The below printing of footer is Optional
                    if (_objConfirmStateFilterCriteria.OSDetails == 1)
                    {
                        // The optional profit and loss section, printed when OSDetails is 1, gets
                        // its own page check before it starts.
                        if (lnPlineno >= lnPgbreak)
                        {
                            this.GetPageBreakConfirmationState();
                            this.lnPageno = this.lnPageno + 1;
                            this.GetHeadingForConfirmationState(_objConfirmStateFilterCriteria.TransactionDate.ToString("dd/MM/yy"), false);
                            this.lnPlineno = 16;
                        }

                        // Profit and loss comes from the separate notional list, filtered inside
                        // the call by this client's code.
                        GetProfitLossDerPositionNotional(_listNotionalProfitLossDerEntity, _objNotionalPrfLossFilterCriteria,
                            vClient.Key.ClientCode);
                    }

                    // PageSkipPerClient of 1 forces a page break after each client. The page
                    // number and line count are not updated at this point.
                    if (_objConfirmStateFilterCriteria.PageSkipPerClient == 1)
                        this.GetPageBreakConfirmationState();
                }
            }


            //*************************************************************************************************************************
            //   Method Name : GetProfitLossDerPositionNotional()
            //   Details     : This method create data for profit loss  (Confirmation state)
            //*************************************************************************************************************************

            private void GetProfitLossDerPositionNotional(List<Model.NotionalProfitLossDerEntity> _listNotionalProfitLossDerEntity,
                                                          NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ClientCode)
            {
                // Keeps only this client's notional rows, in their original order.
                var vClientWiseGroup = _listNotionalProfitLossDerEntity
                .Where(x => x.ClientCode.Equals(Convert.ToString(ClientCode)))
                    .ToList();

                // If the client has no notional rows, nothing is printed in this block, but the
                // total check at the end of the method still runs.
                if (vClientWiseGroup.Count > 0)
                {
                    // The flag is cleared before the section starts and again before every detail
                    // row.
                    llBottomconfirmation = false;

                    // At the break threshold, a new page gets the end-of-day heading and a line
                    // count of 17. Otherwise the transaction column heading is printed between
                    // rules via GetLineConfirmationState, adding four lines.
                    if (lnPlineno >= lnPgbreak)
                    {
                        this.GetPageBreakConfirmationState();
                        this.lnPageno = this.lnPageno + 1;
                        this.GetHeadingForConfirmationState(_objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd/MM/yy"), true);
                        this.lnPlineno = 17;
                    }
                    else this.GetLineConfirmationState();

                    // Exchange groups are keyed on four fields here, with no product description.
                    var vExchangeWiseGroup = vClientWiseGroup
                        .GroupBy(x => new { x.ExchangeName, x.BookType, x.Settlement, x.ProductCode })
                        .ToList();

                    // This overwrites TotalExchPerClient with the notional group count, which
                    // GetNotionalProfitLossDerSummary uses to choose its layout. The next client's
                    // pass in GetDerConfirmationReport sets the value again before reading it.
                    TotalExchPerClient = vClientWiseGroup
                        .GroupBy(x => new { x.ExchangeName, x.BookType, x.Settlement, x.ProductCode })
                        .Count();

                    foreach (var vExchange in vExchangeWiseGroup)
                    {
                        // The rows are selected again on the same four fields as the group key, so
                        // each list matches its group exactly.
                        List<Model.NotionalProfitLossDerEntity> vExchangeWiseTransactions = vClientWiseGroup
                            .Where(x => x.ExchangeName.Equals(vExchange.Key.ExchangeName)
                                        & x.BookType.Equals(vExchange.Key.BookType) & x.Settlement.Equals(vExchange.Key.Settlement) &
                                        x.ProductCode.Equals(vExchange.Key.ProductCode)
                            ).ToList();


                        // The header uses the first row's client code and name, and it carries no
                        // doubled-strike markers.
                        var headerLine = $@"CLIENT 1 : {vClientWiseGroup[0].ClientCode} {vClientWiseGroup[0].ClientName} EXCHANGE-BOOK-SETTLEMENT {vExchange.Key.ExchangeName} {vExchange.Key.BookType} {vExchange.Key.Settlement} {vExchange.Key.ProductCode}";

                        this.WritetoFile(lnSameLine, headerLine);
                        // The header counts as two lines.
                        this.lnPlineno = this.lnPlineno + 2;

                        foreach (var transactionEntity in vExchangeWiseTransactions)
                        {
                            //----- The other revised part
                            llBottomconfirmation = false;

                            // The page check runs before each row. Breaks here reprint the
                            // end-of-day heading and set the line count to 16.
                            if (lnPlineno >= lnPgbreak)
                            {
                                this.GetPageBreakConfirmationState();
                                this.lnPageno += 1;
                                this.GetHeadingForConfirmationState(_objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd/MM/yy"), true);
                                this.lnPlineno = 16;
                            }

                            // ' non-condensed
                            var lcCondensemode = ((this.tcReportselect != clsDOSConverter.ConvertHex
                              ("4646A8")) ? this.lcCondensemode : "");

                            // Builds a fixed-width row. Quantities use plain Convert.ToString with
                            // no grouping separators. Values depend on IgnoreDecimal: when it is
                            // set they are rounded with Math.Round, whose default midpoint rule is
                            // to-even, so 1234.5 prints as 1234; otherwise 1234.5 prints as
                            // "1,234.50". Averages and rates always use two decimals. Zero values
                            // print as blank fields.
                            var detailsLine = lcCondensemode
                                               + transactionEntity.ScripCode.Trim().PadRight(8).Substring(0, 7) + " "
                                               + transactionEntity.ScripName.Trim().PadRight(21).Substring(0, 12) + " "

                                               + System.Convert.ToString(transactionEntity.StrikePrice == 0 ? "" : System
                                                   .Convert.ToString(String.Format("{0:,0.00}",
                                                       transactionEntity.StrikePrice))).Trim().PadLeft(8)
                                                   .Substring(0, 7)
                                               + " " + System.Convert.ToString(transactionEntity.Optiontype).Trim()
                                                   .PadRight(3).Substring(0, 3)
                                               + " " + transactionEntity.ExpiryDate.ToString("dd/MM/yy").Replace("/", "")
                                                   .Trim().PadRight(5).Substring(0, 5)
                                               + " " + System.Convert.ToString(transactionEntity.PurchaseQty == 0 ? "" : System
                                                   .Convert.ToString(transactionEntity.PurchaseQty)).Trim().PadLeft(8)
                                                   .Substring(0, 8)
                                               + " " + System.Convert.ToString(transactionEntity.PurchaseValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(transactionEntity.PurchaseValue)).Trim().PadLeft(13).Substring(0, 13) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.PurchaseValue)))
                                                    .Trim().PadLeft(13).Substring(0, 13)
                                               + " " + System.Convert.ToString(transactionEntity.PurchaseAverage == 0
                                                  ? ""
                                                  : System.Convert.ToString(String.Format("{0:,0.00}",
                                                      transactionEntity.PurchaseAverage))).Trim().PadLeft(11)
                                                  .Substring(0, 10)
                                               + " " + System.Convert.ToString(transactionEntity.SalesQty == 0 ? "" : System
                                                   .Convert.ToString(transactionEntity.SalesQty)).Trim().PadLeft(8)
                                                   .Substring(0, 8)
                                               + " " + System.Convert.ToString(transactionEntity.SalesValue == 0
                                                   ? ""
                                                   : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(transactionEntity.SalesValue)).Trim().PadLeft(13).Substring(0, 13) : System.Convert.ToString(String.Format("{0:,0.00}",
                                                       transactionEntity.SalesValue))).Trim().PadLeft(13)
                                                   .Substring(0, 13)
                                               + " " + System.Convert.ToString(transactionEntity.SalesAverage == 0
                                                   ? ""
                                                   : System.Convert.ToString(String.Format("{0:,0.00}",
                                                       transactionEntity.SalesAverage))).Trim().PadLeft(10).Substring(0,
                                                   10)
                                               + " " + System.Convert.ToString(transactionEntity.NetQty == 0 ? "" : System
                                                   .Convert.ToString(transactionEntity.NetQty)).Trim().PadLeft(8)
                                                   .Substring(0, 8)
                                               + " " + System.Convert.ToString(transactionEntity.NetValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(transactionEntity.NetValue)).Trim().PadLeft(13).Substring(0, 13) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.NetValue)))
                                                   .Trim().PadLeft(13).Substring(0, 13)
                                               + " " + System.Convert.ToString(transactionEntity.NetAverage == 0 ? "" : System
                                                   .Convert.ToString(String.Format("{0:,0.00}",
                                                       transactionEntity.NetAverage))).Trim().PadLeft(10)
                                                   .Substring(0, 10)
                                               + " " + System.Convert.ToString(transactionEntity.MarketRate == 0 ? "" : System
                                                   .Convert.ToString(String.Format("{0:,0.00}",
                                                       transactionEntity.MarketRate))).Trim().PadLeft(8).Substring(0, 8)
                                               + " " + System.Convert.ToString(transactionEntity.MarketValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(transactionEntity.MarketValue)).Trim().PadLeft(10).Substring(0, 10) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.MarketValue)))
                                                   .Trim().PadLeft(12).Substring(0, 10)
                                               + " " + System.Convert.ToString(transactionEntity.ProfitLoss == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(transactionEntity.ProfitLoss)).Trim().PadLeft(13).Substring(0, 13) : System.Convert.ToString(String.Format("{0:,0.00}", transactionEntity.ProfitLoss)))
                                                   .Trim().PadLeft(13).Substring(0, 13);

                            var PayInInd = detailsLine;
                            PayInInd = PayInInd + "";
                            // One write and one counted line per position row.
                            this.WritetoFile(lnSameLine, PayInInd);
                            this.lnPlineno += 1;
                            //----------
                        }

                        // A blank separator line after the group's rows, not added to the line
                        // count.
                        this.WritetoFile(lnSameLine, "");

                        // Page check before the group summary, with the end-of-day heading on a
                        // break.
                        if (lnPlineno >= lnPgbreak)
                        {
                            this.GetPageBreakConfirmationState();
                            this.lnPageno += 1;
                            this.GetHeadingForConfirmationState(_objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd/MM/yy"), true);
                            this.lnPlineno = 16;
                        }

                        // The per-group summary with bOnlineReport false: TOTAL layout for a
                        // single group, PLATTL otherwise.
                        GetNotionalProfitLossDerSummary(vExchangeWiseTransactions, false);
                    }
                }

                // The client-wide summary, in the online layout, is printed only when the client
                // has more than one group.
                if (TotalExchPerClient > 1)
                {
                    //-- Printation for total summary of each exchange session
                    if (lnPlineno >= lnPgbreak)
                    {
                        this.GetPageBreakConfirmationState();
                        this.lnPageno += 1;
                        this.GetHeadingForConfirmationState(_objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd/MM/yy"), true);
                        this.lnPlineno = 16;
                    }

                    // The whole client list is passed, so the totals cover every group of the
                    // client.
                    GetNotionalProfitLossDerSummary(vClientWiseGroup, true);
                }
            }

            
            //*************************************************************************************************************************
            //   Method Name : GetDerTurnOverReport()
            //   Details     : This method create data for CashTurnoverReport known as recap
            //*************************************************************************************************************************

            private void GetDerTurnOverReport(List<Model.TransactionEntity> _listTransactionEntity)
            {
                // Rows are split by the sign of Quantity; zero-quantity rows are left out of every
                // figure below.
                var vBuyTransactions = _listTransactionEntity.Where(x => x.Quantity > 0).ToList();
                var vSellTransactions = _listTransactionEntity.Where(x => x.Quantity < 0).ToList();

                // Sum of buy amounts, rounded to two decimals.
                double dblBuyTurnover = Math.Round(vBuyTransactions.Select(x => x.Amount).Sum(), 2);
                // Sell quantities are summed and the sign is flipped. For example, sell quantities
                // of -10 and -5 give 15.
                double dblBrokerage = Math.Round(Convert.ToDouble(vSellTransactions.Select(x => x.Quantity).Sum()) * -1, 2);
                // Sell amounts are summed and the sign is flipped, rounded to two decimals.
                double dblTotalBrokerage = Math.Round(Convert.ToDouble(vSellTransactions.Select(x => x.Amount).Sum()) * -1, 2);
                // Sum of buy quantities, rounded to two decimals.
                double dblBuyBrokerage = Math.Round(Convert.ToDouble(vBuyTransactions.Select(x => x.Quantity).Sum()), 2);
                string sPrintLine = string.Empty;

                // Unlike the other summary lines, zeros are not blanked here: each value is always
                // printed with grouping and two decimals, so zero appears as 0.00.
                sPrintLine = $"BUY TURNOVER: {String.Format("{0:,0.00}", dblBuyBrokerage)}";
                sPrintLine += $"      BUY BROKERAGE: {String.Format("{0:,0.00}", dblBuyTurnover)}";
                sPrintLine += $"      SALE TURNOVER(*2):{String.Format("{0:,0.00}", dblBrokerage)}";
                sPrintLine += $"      SALE BROKERAGE(*2): {String.Format("{0:,0.00}", dblTotalBrokerage)}";
                this.WritetoFile(lnSameLine, sPrintLine);
                // The counter moves four lines for this single write.
                this.lnPlineno++;
                this.lnPlineno++;
                this.lnPlineno++;
                this.lnPlineno++;

                // A 174-dash rule closes the recap and counts as one more line.
                this.WritetoFile(1, new string('-', 174));
                this.lnPlineno++;
            }

            private void GetRecapCashAndDerTurnoverLine(List<Model.TransactionEntity> _listTransactionEntity)
            {
                // The total turnover is taken from the first row's cash and derivative turnover.
                // The list must not be empty; the only caller passes a client's non-empty row
                // list.
                double dblTotalTurnover = _listTransactionEntity[0].CashTurnOver + _listTransactionEntity[0].DerTurnOver;
                // The premium is the sum of TotalBrok over all of the client's rows.
                var sOprionTurnOver = _listTransactionEntity.Select(x => x.TotalBrok).Sum();
                double dblOprionPremium = Convert.ToDouble(sOprionTurnOver);
                // The premium is expressed as a percentage of total turnover. For example, a
                // premium of 500 on a turnover of 20000 gives 2.5, printed as 2.50.
                double dblTurnoverPer = (dblOprionPremium * 100) / dblTotalTurnover;

                string sPrintLine = "";

                // The counter is advanced once before the line is written; the line itself gets no
                // further step.
                this.lnPlineno++;

                // Every field is left-aligned in 15 characters, except the percentage, which gets
                // 13. The whole line is wrapped in doubled-strike emphasis.
                sPrintLine = sPrintLine + lcDoubstrikestart + "FUT TURNOVER:";
                sPrintLine = sPrintLine + Convert.ToString(_listTransactionEntity[0].FutureTurnOver == 0 ? "" : String.Format("{0:,0.00}", _listTransactionEntity[0].FutureTurnOver)).Trim().PadRight(15).Substring(0, 15);
                sPrintLine = sPrintLine + " OPT TURNOVER:";
                sPrintLine = sPrintLine + Convert.ToString(_listTransactionEntity[0].OptTurnOver == 0 ? "" : String.Format("{0:,0.00}", _listTransactionEntity[0].OptTurnOver)).Trim().PadRight(15).Substring(0, 15);
                sPrintLine = sPrintLine + " TOTAL TURNOVER:";
                sPrintLine = sPrintLine + Convert.ToString(dblTotalTurnover == 0 ? "" : String.Format("{0:,0.00}", dblTotalTurnover)).Trim().PadRight(15).Substring(0, 15);
                sPrintLine = sPrintLine + " OPT PREMIUM:";
                sPrintLine = sPrintLine + Convert.ToString(dblOprionPremium == 0 ? "" : String.Format("{0:,0.00}", dblOprionPremium)).Trim().PadRight(15).Substring(0, 15);
                sPrintLine = sPrintLine + " OPT TR% (TO):";
                sPrintLine = sPrintLine + Convert.ToString(dblTurnoverPer == 0 ? "" : String.Format("{0:,0.00}", dblTurnoverPer)).Trim().PadRight(13).Substring(0, 13) + lcDoubstrikeend;
                sPrintLine = sPrintLine + "";
                this.WritetoFile(lnSameLine, sPrintLine);
            }


            //*************************************************************************************************************************
            //   Method Name : GetNotionalProfitLossDerSummary()
            //   Details     : This method prints the total summary for each client at the end of each script for profit loss section.
            //*************************************************************************************************************************

            private void GetNotionalProfitLossDerSummary(List<Model.NotionalProfitLossDerEntity> _listNotionalProfitLossDerEntity, bool bOnlineReport = false)
            {
                // Each column total is the sum over the list, rounded to two decimals.
                double TotalPurchaseValue = Math.Round(_listNotionalProfitLossDerEntity.Select(x => x.PurchaseValue).Sum(), 2);
                double TotalSalesValue = Math.Round(_listNotionalProfitLossDerEntity.Select(x => x.SalesValue).Sum(), 2);
                double TotalNetValue = Math.Round(_listNotionalProfitLossDerEntity.Select(x => x.NetValue).Sum(), 2);
                double TotalProfitLoss = Math.Round(_listNotionalProfitLossDerEntity.Select(x => x.ProfitLoss).Sum(), 2);

                // The price difference is the sum of only the negative ProfitLoss values. For
                // example, rows of +300, -120 and -80 give -200.
                double PriceDifference = 0;
                var vListofNegativeProfitLoss = _listNotionalProfitLossDerEntity.Where(x => x.ProfitLoss < 0).ToList();
                if (vListofNegativeProfitLoss != null)
                {
                    List<Model.NotionalProfitLossDerEntity> vListNotionalProfitLossDerEntity = vListofNegativeProfitLoss.ToList();
                    double PriceDif = vListNotionalProfitLossDerEntity.Select(x => x.ProfitLoss).Sum();
                    PriceDifference = Math.Round(PriceDif, 2);
                }

                string PayInInd = "";
                // Three layouts, chosen the same way as in GetRecapClientDerLine: TOTAL with a
                // leading rule for a single group, PLATTL with a rule for per-group recaps when
                // there are several groups, and TOTAL without a rule for the client-wide line.
                if (TotalExchPerClient == 1)
                {
                    this.WritetoFile(1, new string('-', 174));
                    this.lnPlineno++;
                    PayInInd = PayInInd + "TOTAL:   ";
                    // With IgnoreDecimal set, the value is rounded to a whole number; otherwise it
                    // is formatted with two decimals. Either way it is right-aligned in exactly 53
                    // characters, and zero is left blank.
                    PayInInd = PayInInd + Convert.ToString(TotalPurchaseValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalPurchaseValue)).PadLeft(53).Substring(0, 53) : String.Format("{0:,0.00}", TotalPurchaseValue)).PadLeft(53).Substring(0, 53);
                }
                else if (bOnlineReport == false)
                {
                    this.WritetoFile(1, new string('-', 174));
                    this.lnPlineno++;
                    PayInInd = PayInInd + "PLATTL:                  ";
                    PayInInd = PayInInd + Convert.ToString(TotalPurchaseValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalPurchaseValue)).PadLeft(59).Substring(0, 59) : String.Format("{0:,0.00}", TotalPurchaseValue)).PadLeft(59).Substring(0, 59);
                }
                else
                {
                    PayInInd = PayInInd + "TOTAL:   ";
                    PayInInd = PayInInd + Convert.ToString(TotalPurchaseValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalPurchaseValue)).PadLeft(53).Substring(0, 53) : String.Format("{0:,0.00}", TotalPurchaseValue)).PadLeft(53).Substring(0, 53);
                }

                // The sales, net and profit and loss totals follow in fields of 26, 35 and 44
                // characters.
                PayInInd = PayInInd + Convert.ToString(TotalSalesValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalSalesValue)).PadLeft(26).Substring(0, 26) : String.Format("{0:,0.00}", TotalSalesValue)).PadLeft(26).Substring(0, 26);
                PayInInd = PayInInd + Convert.ToString(TotalNetValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalNetValue)).PadLeft(35).Substring(0, 35) : String.Format("{0:,0.00}", TotalNetValue)).PadLeft(35).Substring(0, 35);
                PayInInd = PayInInd + Convert.ToString(TotalProfitLoss == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(TotalProfitLoss)).PadLeft(44).Substring(0, 44) : String.Format("{0:,0.00}", TotalProfitLoss)).PadLeft(44).Substring(0, 44);
                // A positive total profit and loss is followed by lcNegajpeg1; zero or a loss is
                // followed by lcPosijpeg1.
                if (TotalProfitLoss > 0) PayInInd = PayInInd + lcNegajpeg1; else PayInInd = PayInInd + lcPosijpeg1;
                // When the total profit and loss is exactly zero, everything built so far is
                // discarded, so only the price difference part is printed. Any leading rule has
                // already been written.
                if (TotalProfitLoss == 0) PayInInd = "";
                PayInInd = PayInInd + "";

                // The price difference label and its field width follow the same layout choice:
                // 148 characters for TOTAL and 154 for PLATTL.
                if (TotalExchPerClient == 1)
                {
                    PayInInd = PayInInd + "PD ON Sq OFF-----> ";
                    PayInInd = PayInInd + Convert.ToString(PriceDifference == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(PriceDifference)).PadLeft(148).Substring(0, 148) : String.Format("{0:,0.00}", PriceDifference)).PadLeft(148).Substring(0, 148);
                    PayInInd = PayInInd + "";
                }
                else if (bOnlineReport == false)
                {
                    PayInInd = PayInInd + "PD ON Sq OFF---------------------------------> ";
                    PayInInd = PayInInd + Convert.ToString(PriceDifference == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(PriceDifference)).PadLeft(154).Substring(0, 154) : String.Format("{0:,0.00}", PriceDifference)).PadLeft(154).Substring(0, 154);
                    PayInInd = PayInInd + "";
                }
                else
                {
                    PayInInd = PayInInd + "PD ON Sq OFF-----> ";
                    PayInInd = PayInInd + Convert.ToString(PriceDifference == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(PriceDifference)).PadLeft(148).Substring(0, 148) : String.Format("{0:,0.00}", PriceDifference)).PadLeft(148).Substring(0, 148);
                    PayInInd = PayInInd + "";
                }
                // The short-in and short-out section is added only for per-group summaries whose
                // first row's book type is not "D", compared case-insensitively. The list must not
                // be empty at this point.
                if (bOnlineReport == false)
                    if (_listNotionalProfitLossDerEntity[0].BookType.ToUpperInvariant() != "D")
                    {
                        double ShortInValue = 0;
                        double ShortOutValue = 0;
                        double NetShortQty = 0;
                        double NetCashValue = 0;

                        PayInInd = PayInInd + "-------------";
                        // Short-in is the sum of NetValue over rows whose NetQty is exactly zero,
                        // rounded to two decimals and left-aligned in 30 characters.
                        var vShortinTransaction = _listNotionalProfitLossDerEntity.Where(x => x.NetQty.Equals(0d)).ToList();
                        if (vShortinTransaction.Count > 0)
                        {
                            double vShortInValue = vShortinTransaction.Select(x => x.NetValue).Sum();
                            ShortInValue = Math.Round(vShortInValue, 2);
                            PayInInd = PayInInd + Convert.ToString(ShortInValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(ShortInValue)).PadRight(30).Substring(0, 30) : String.Format("{0:,0.00}", ShortInValue)).PadRight(30).Substring(0, 30);
                        }
                        else PayInInd = PayInInd + "".PadLeft(30).Substring(0, 30);
                        PayInInd = PayInInd + "-------------";

                        // Short-out is the sum of NetValue over rows with a negative NetQty,
                        // printed the same way as short-in.
                        var vShortOutTransaction = _listNotionalProfitLossDerEntity.Where(x => x.NetQty < 0).ToList();
                        if (vShortOutTransaction.Count > 0)
                        {
                            double vShortOutValue = vShortOutTransaction.Select(x => x.NetValue).Sum();
                            ShortOutValue = Math.Round(vShortOutValue, 2);
                            PayInInd = PayInInd + Convert.ToString(ShortOutValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(ShortOutValue)).PadRight(30).Substring(0, 30) : String.Format("{0:,0.00}", ShortOutValue)).PadRight(30).Substring(0, 30);
                        }
                        else PayInInd = PayInInd + "".PadLeft(30).Substring(0, 30);
                        PayInInd = PayInInd + "-------------";

                        // Despite its name, NetShortQty holds the short-out value with its sign
                        // flipped.
                        NetShortQty = ShortOutValue * -1;
                        PayInInd = PayInInd + Convert.ToString(NetShortQty == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(NetShortQty)).PadRight(25).Substring(0, 25) : String.Format("{0:,0.00}", NetShortQty)).PadRight(25).Substring(0, 25);

                        PayInInd = PayInInd + "".PadLeft(10).Substring(0, 10);
                        PayInInd = PayInInd + "-------------";

                        // The net cash figure adds the flipped short-out value to the short-in
                        // value. For example, a short-in of 1500 and a short-out of -400 give 400
                        // + 1500 = 1900.
                        NetCashValue = NetShortQty + ShortInValue;
                        PayInInd = PayInInd + Convert.ToString(NetCashValue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(NetCashValue)).PadRight(25).Substring(0, 25) : String.Format("{0:,0.00}", NetCashValue)).PadRight(25).Substring(0, 25);
                    }
                PayInInd = PayInInd + "";

                // The total, the price difference and any short section are all in one string, so
                // they are written in a single call and counted as one line.
                this.WritetoFile(lnSameLine, PayInInd);
                this.lnPlineno++;

                // A closing 174-dash rule, counted as one more line.
                this.WritetoFile(1, new string('-', 174));
                this.lnPlineno++;

            }
        }
    }
}
