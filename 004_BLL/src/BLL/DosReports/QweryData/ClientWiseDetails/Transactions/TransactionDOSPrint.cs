using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Runtime.CompilerServices;

namespace BLL.DosReports.QweryData.ClientWiseDetails.Transactions
{
   /// <summary>
   /// Outer container for the nested Ledger printer; its only own member is the empty constructor,
   /// and its disposal behaviour comes from BllDisposable.
   /// </summary>
   public class TransactionDOSPrint : BllDisposable
   {
      public TransactionDOSPrint()
      {
      }
      /// <summary>
      /// The printer itself. Fields such as lnPlineno, lnPageno, lnPgbreak, tcReportselect, the
      /// control strings and SW come from DosPrinting, so every method here reads and changes that
      /// shared page state.
      /// </summary>
      public class Ledger : DosPrinting
      {
         /// <summary>
         /// Supplies the financial year for the heading and is passed to GetRundate before printing
         /// starts.
         /// </summary>
         private Model.modUser CurrUserObj { get; set; }
         /// <summary>
         /// Number of exchange/book type/settlement/product groups for the current client or scrip.
         /// Both print methods set it, and PrintProfitLossnBrok reads it to choose its layout.
         /// </summary>
         public int TotalExchPerClient { get; set; }
         /// <summary>
         /// Number of scrip (or client), strike and option-type subgroups inside the current group;
         /// it is overwritten for every group.
         /// </summary>
         public int TotalScripPerClient { get; set; }

         /// <summary>
         /// Number of top-level entries (clients or scrips) in the current copy; compared with the
         /// running counter to decide whether a forced page skip is still needed.
         /// </summary>
         private int lnPrintdtlTotal = 0;
         /// <summary>
         /// Keeps the user object for later heading and run-date calls; nothing is printed here.
         /// </summary>
         public Ledger(modUser vCurrUserObj)
         {
            this.CurrUserObj = vCurrUserObj;
         }
         /// <summary>
         /// Builds the three heading strings from the filter's FormType and hands them to
         /// GetHeading. For a FormType other than normal, derivatives or commodities,
         /// lcReportHeading keeps whatever value it already held before the date and year are
         /// appended.
         /// </summary>
         private void PrintReportHeading(NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
         {
            // Report number text passed to GetHeading on every page.
            lcReportnumber = "Report NO : DOSTRXN ";
            if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.normal)
            {
               lcReportHeading = "Transaction FINAL Summary Report - LD-100 - Portfolio Management System - IMAGE : NORMETIA-Ltd";
            }
            else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.derivatives)
            {
               lcReportHeading = "Transaction FINAL Summary Report - (Derivatives) - LD-100 - Portfolio Management System - IMAGE : NORMETIA-Ltd";
            }
            else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.commodities)
            {
               lcReportHeading = "Transaction FINAL Summary Report - (Commodities) - LD-100 - Portfolio Management System - IMAGE : NORMETIA-Ltd";
            }
            // The transaction date is printed as dd-MM-yyyy, so 5 March 2021 appears as
            // 05-03-2021, followed by the user's financial year.
            lcReportHeading = lcReportHeading + string.Format(" FOR THE DATE {0} AND F.Y. {1} ", objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd-MM-yyyy"), this.CurrUserObj.FinancialYear);
            // When tcReportselect is not "O", the printer control strings lcCpi12 and
            // lcCondensemode are appended; with "O" the heading gets no control codes at all. The
            // same rule is applied twice more to lcDataHeading below.
            if (tcReportselect != "O") { lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode; } else { lcReportHeading = lcReportHeading + ""; }
            if (tcReportselect != "O") { lcDataHeading = lcCpi12 + lcCondensemode; } else { lcDataHeading = ""; }
            lcDataHeading = lcDataHeading + " NOTIONAL  PROFIT / LOSS";
            if (tcReportselect != "O") { lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode; } else { lcDataHeading = lcDataHeading + ""; }
            // Normal and derivatives share one column caption, and commodities uses a wider dashed
            // variant. Any other FormType gets no caption after the profit/loss text.
            if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.normal || objNotionalPrfLossFilterCriteria.FormType == FormTypeName.derivatives)
            {
               lcDataHeading = lcDataHeading + " FROM : [ Exch : Bk Type : Sett -    Product : --------DOUBLE STRIKED DATA :--------]";
            }
            else if (objNotionalPrfLossFilterCriteria.FormType == FormTypeName.commodities)
            {
               lcDataHeading = lcDataHeading + " FROM : [ Exch : Bk Type : Sett -    Product :   -----------------DOUBLE STRIKED DATA :------------------]";
            }
            // No date-range text is passed to GetHeading for this report.
            lcDateFrom = null;
            // Width 175 matches the dash rules written elsewhere in this class; the boolean flags
            // are passed straight to the base class.
            this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, false, true, false, false);
            // Counts the heading block as eight lines. The print methods overwrite lnPlineno right
            // after a mid-report heading, so this value only matters for the first page of each
            // copy.
            lnPlineno = lnPlineno + 8;
         }
         /// <summary>
         /// Ends the current page through the base class, passing lcPrintLine when it has text and
         /// an empty string when it is null or whitespace.
         /// </summary>
         private void PrintBodyBottom()
         {
            this.GetPageBreak(string.IsNullOrWhiteSpace(lcPrintLine) ? string.Empty : lcPrintLine, 175, true);
         }

         /// <summary>
         /// Client-wise report. It prints tnTotcopies copies, and each copy goes client →
         /// exchange/book type/settlement/product group → scrip/strike/option subgroup → trade
         /// lines. After each subgroup with more than one trade it prints a net summary. Each group
         /// gets a profit/loss block, and each client gets an optional combined total and a
         /// turnover line. The ClientCode parameter is not read.
         /// </summary>
         public void PrintBodyByClient(List<TransactionEntity> _listTransactionEntity,
         NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ClientCode)
         {
            // Declared outside the copy loop, so it keeps counting clients across copies and is
            // not reset when a new copy starts.
            int lnCtr = 0;
            // Page break threshold: any check finding 45 or more counted lines starts a new page.
            lnPgbreak = 45;
            this.GetOptionSelect(false, "");
            this.GetRundate(this.CurrUserObj);
            // One pass per copy; page number, line count and page skip are reset so each copy
            // starts at page 1 with its own heading.
            for (int lnCpy = 0; lnCpy <= tnTotcopies - 1; lnCpy++)
            {
               this.lnPlineno = 0;
               this.lnPageno = 1;
               this.tnPageskip = 0;
               this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
               // Deferred query of distinct code/name pairs; it is enumerated once by Count and
               // again by the foreach. The per-client filter below selects rows by code alone.
               var query = _listTransactionEntity.GroupBy(p => new { Clientcode = p.ClientCode, ClientName = p.ClientName }).Select(g => g.Key);
               // Stored in the field so the page-skip check at the end of each client can compare
               // it with lnCtr.
               this.lnPrintdtlTotal = query.Count();

               foreach (var itemclient in query)
               {
                  lnCtr++;
                  List<TransactionEntity> listClientWiseTransactionEntity = _listTransactionEntity.Where(p => p.ClientCode.Equals(Convert.ToString(itemclient.Clientcode))).ToList();
                  if (listClientWiseTransactionEntity.Count == 0)
                     continue;
                  if (listClientWiseTransactionEntity.Count > 0)
                  {
                     // Cleared before each client's output, as it is again before each trade line.
                     llBottomconfirmation = false;
                     // Page break before starting a client. The line counter is then set to 17
                     // instead of the eight added by the heading, which reserves room below it.
                     if ((lnPlineno >= lnPgbreak))
                     {
                        this.PrintBodyBottom();
                        this.lnPageno = this.lnPageno + 1;
                        this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                        this.lnPlineno = 17;
                     }
                     // Second-level grouping. If a client trades in only one such group, no
                     // separate client total is printed afterwards.
                     var queryTransactionEntity = listClientWiseTransactionEntity.GroupBy(p => new { Exchange = p.ExchangeName, BookType = p.BookType, Sett = p.Settlement, Product = p.ProductCode }).Select(g => g.Key);
                     this.TotalExchPerClient = queryTransactionEntity.Count();
                     foreach (var itemTransactionEntity in queryTransactionEntity)
                     {
                        // This filter matches exchange, book type, settlement and product, so
                        // each group holds only its own trades. The scrip-wise version at line
                        // 256 also matches product.
                        List<TransactionEntity> queryClientWiseTransactionEntity = listClientWiseTransactionEntity.Where(p => p.ExchangeName.Equals(itemTransactionEntity.Exchange) && p.BookType.Equals(itemTransactionEntity.BookType) && p.Settlement.Equals(itemTransactionEntity.Sett) && p.ProductCode.Equals(itemTransactionEntity.Product)).ToList();
                        // For commodities neither branch below assigns it, so the group line is
                        // written with only the double-strike start code.
                        string lcClientScripGrp = "";
                        if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.normal)
                        {
                           // The group line shows client code and name taken from the client's
                           // first row, then exchange, book type, settlement and product, and ends
                           // with the double-strike end code. The start code is prepended when it
                           // is written.
                           lcClientScripGrp = string.Format("{0}  {1}  -     {2}  :  {3}  :  {4}  -     {5} {6}", listClientWiseTransactionEntity[0].ClientCode, listClientWiseTransactionEntity[0].ClientName, itemTransactionEntity.Exchange, itemTransactionEntity.BookType, itemTransactionEntity.Sett, itemTransactionEntity.Product, lcDoubstrikeend);
                        }
                        else if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.derivatives)
                        {
                           lcClientScripGrp = string.Format("{0}  {1}  -     {2}  :  {3}  :  {4}  -     {5} {6}", listClientWiseTransactionEntity[0].ClientCode, listClientWiseTransactionEntity[0].ClientName, itemTransactionEntity.Exchange, itemTransactionEntity.BookType, itemTransactionEntity.Sett, itemTransactionEntity.Product, lcDoubstrikeend);
                        }
                        this.WritetoFile(lnSameLine, lcDoubstrikestart + lcClientScripGrp);
                        // The group heading is counted as two lines.
                        lnPlineno = lnPlineno + 2;
                        // Third-level grouping inside the group: one subgroup per scrip name,
                        // strike price and option type, so calls and puts of the same scrip at the
                        // same strike are listed separately.
                        var queryClientExchWiseTransactionEntity = queryClientWiseTransactionEntity.GroupBy(p => new { Scripname = p.ScripName, Strikeprice = p.StrikePrice, OpType = p.Optiontype }).Select(g => g.Key);
                        this.TotalScripPerClient = queryClientExchWiseTransactionEntity.Count();

                        foreach (var itemTransactionEntity1 in queryClientExchWiseTransactionEntity)
                        {
                           // The single & operator evaluates all three comparisons for every row;
                           // the result is the same as with &&.
                           List<TransactionEntity> queryScripClientWiseTransactionEntity = queryClientWiseTransactionEntity.Where(p =>
                                                   p.ScripName.Equals(itemTransactionEntity1.Scripname) &
                                                   p.StrikePrice.Equals(itemTransactionEntity1.Strikeprice) &
                                                   p.Optiontype.Equals(itemTransactionEntity1.OpType)).ToList();
                           foreach (TransactionEntity objTransactionEntity in queryScripClientWiseTransactionEntity)
                           {
                              llBottomconfirmation = false;
                              // Page break check before every trade line. A break here sets the
                              // counter to 16, one lower than the client-level break.
                              if (lnPlineno >= lnPgbreak)
                              {
                                 this.PrintBodyBottom();
                                 this.lnPageno = this.lnPageno + 1;
                                 this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                                 this.lnPlineno = 16;
                              }
                              // Prefixes each trade line with the condense code unless
                              // tcReportselect is "O".
                              string lcReportselect = tcReportselect != "O" ? (lcCondensemode) : "";
                              string lcexpirydate;
                              // Only book type "F" rows show an expiry. ToString gives dd-MM-yyyy,
                              // and removing the dashes and cutting to five characters keeps the
                              // day, month and first year digit, so 25-03-2021 becomes "25032".
                              // Other rows get five spaces.
                              if (objTransactionEntity.BookType == "F")
                              {
                                 lcexpirydate = objTransactionEntity.ExpiryDate.ToString("dd-MM-yyyy").Replace("-", "").Trim().PadRight(5).Substring(0, 5);
                              }
                              else
                              {
                                 lcexpirydate = "".PadRight(5).Substring(0, 5);
                              }

                              //------>> Perform slicing for OrderNumber and TradeNumber------>>
                              objTransactionEntity.OrderNumber = objTransactionEntity.OrderNumber.Length > 13 ?
                              objTransactionEntity.OrderNumber.Substring((objTransactionEntity.OrderNumber.Length - 12), 12) :
                              objTransactionEntity.OrderNumber;

                              // Same 13/12 rule for the trade number; its column below is 12 wide,
                              // so a 13-character trade number loses its last character when
                              // printed.
                              objTransactionEntity.TradeNumber = objTransactionEntity.TradeNumber.Length > 13 ?
                              objTransactionEntity.TradeNumber.Substring((objTransactionEntity.TradeNumber.Length - 12), 12) :
                              objTransactionEntity.TradeNumber;

                              // Builds one fixed-width line. Text fields are trimmed, padded right
                              // and cut to their column width. Numbers are formatted and
                              // right-aligned, and a zero value prints as blanks of the same
                              // width, so columns stay aligned. Rates use four decimals, while
                              // quantities and amounts use two. For example, a buy quantity of 150
                              // prints as "   150.00" in a 9-wide column.
                              string lcDesc = lcReportselect + objTransactionEntity.ScripCode.Trim().PadRight(11).Substring(0, 10) + " " +
                            objTransactionEntity.ScripName.Trim().PadRight(18).Substring(0, 17) + " " +
                            Convert.ToString(objTransactionEntity.Saudatype).Trim().PadRight(2).Substring(0, 2) +
                            Convert.ToString(objTransactionEntity.OrderNumber).Trim().PadRight(13).Substring(0, 13) + " " +
                            Convert.ToString(objTransactionEntity.TradeNumber).Trim().PadRight(12).Substring(0, 12) + " " +
                            Convert.ToString(objTransactionEntity.TradeTime).Trim().PadRight(9).Substring(0, 9) +
                            Convert.ToString(objTransactionEntity.MarketRate == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.MarketRate))).Trim().PadLeft(10).Substring(0, 10) +
                            Convert.ToString(objTransactionEntity.StrikePrice == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.StrikePrice))).Trim().PadLeft(9).Substring(0, 9) + " " +
                            Convert.ToString(objTransactionEntity.Optiontype).Trim().PadRight(3).Substring(0, 3) + lcexpirydate + " " +
                            Convert.ToString(objTransactionEntity.BQuantity == 0 ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.BQuantity))).Trim().PadLeft(9).Substring(0, 9) +
                            Convert.ToString(objTransactionEntity.BNetRate == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.0000}", objTransactionEntity.BNetRate))).Trim().PadLeft(12).Substring(0, 12) +
                            Convert.ToString(objTransactionEntity.BAmount == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.BAmount))).Trim().PadLeft(12).Substring(0, 12) +
                            Convert.ToString(objTransactionEntity.SQuantity == 0 ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.SQuantity))).Trim().PadLeft(11).Substring(0, 11) +
                            Convert.ToString(objTransactionEntity.SNetRate == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.0000}", objTransactionEntity.SNetRate))).Trim().PadLeft(12).Substring(0, 12) +
                            Convert.ToString(objTransactionEntity.SAmount == 0 ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.SAmount))).Trim().PadLeft(11).Substring(0, 11) +
                            Convert.ToString(objTransactionEntity.TotalBrok == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.TotalBrok))).Trim().PadLeft(12).Substring(0, 12);
                              // The trade line ends with CRLF and is counted as one printed line.
                              lcDesc += "\r\n";
                              WritetoFile(lnSameLine, lcDesc);
                              lnPlineno = lnPlineno + 1;
                           }
                           // Subgroups with a single trade get no summary; otherwise a blank line
                           // is written and the summary uses the precomputed totals on the
                           // subgroup's first row.
                           if (queryScripClientWiseTransactionEntity.Count > 1)
                           {
                              WritetoFile(lnSameLine, "\r\n");
                              this.PrintClientWiseNetSummary(queryScripClientWiseTransactionEntity);
                           }
                        }
                        // Page break check before the group's profit/loss block, which writes
                        // several lines without checking again.
                        if ((lnPlineno >= lnPgbreak))
                        {
                           this.PrintBodyBottom();
                           this.lnPageno = this.lnPageno + 1;
                           this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                           this.lnPlineno = 16;
                        }
                        // Prints the profit/loss block for this group only; with false it uses the
                        // single-group or per-group layout depending on TotalExchPerClient.
                        this.PrintProfitLossnBrok(queryClientWiseTransactionEntity, false);
                     }
                     if ((lnPlineno >= lnPgbreak))
                     {
                        this.PrintBodyBottom();
                        this.lnPageno = this.lnPageno + 1;
                        this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                        this.lnPlineno = 16;
                     }
                     // A combined client total is printed only when the client has more than one
                     // group; with a single group the group block already shows the net figure.
                     if (this.TotalExchPerClient > 1)
                     {
                        this.PrintProfitLossnBrok(listClientWiseTransactionEntity, true);
                     }
                     // Uses the client's full row list; turnover values come from its first row
                     // and brokerage is summed over all rows.
                     this.PrintClientWiseTurnoverSummary(listClientWiseTransactionEntity);
                     // The forced page after a client is skipped once lnCtr reaches
                     // lnPrintdtlTotal. When PageSkipPerClient is 1, each other client ends its
                     // page and the next one starts under a new heading.
                     if ((lnCtr < lnPrintdtlTotal))
                     {
                        if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                        {
                           this.PrintBodyBottom();
                           this.lnPageno = this.lnPageno + 1;
                           this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                           this.lnPlineno = 17;
                        }
                     }
                  }
               }
               // Closing rule of 175 dashes followed by the end-of-report marker, written once per
               // copy.
               WritetoFile(1, new string('-', 175) + "* * * End of report * * *");
            }

            // Flushes and closes the shared writer only after all copies have been written.
            this.SW.Flush();
            this.SW.Close();
         }

         /// <summary>
         /// Scrip-wise counterpart of PrintBodyByClient with the same copy loop, page breaks and
         /// summaries. The top level is scrip, and inside each group rows are split by client name,
         /// strike price and option type. Trade lines show client code and name instead of scrip.
         /// The ScripCode parameter is not read.
         /// </summary>
         public void PrintBodyByScrip(List<TransactionEntity> _listTransactionEntity,
         NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ScripCode)
         {

            // Declared outside the copy loop, so it keeps counting scrips across copies and is not
            // reset when a new copy starts.
            int lnCtr = 0;
            lnPgbreak = 45;
            this.GetOptionSelect(false, "");
            this.GetRundate(CurrUserObj);
            for (int lnCpy = 0; lnCpy <= tnTotcopies - 1; lnCpy++)
            {
               this.lnPlineno = 0;
               this.lnPageno = 1;
               this.tnPageskip = 0;
               this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
               // Deferred query of distinct scrip code/name pairs; the filter below selects rows
               // by scrip code alone.
               var query = _listTransactionEntity.GroupBy(p => new { ScripCode = p.ScripCode, ScripName = p.ScripName }).Select(g => g.Key);
               this.lnPrintdtlTotal = query.Count();

               foreach (var itemScrip in query)
               {
                  lnCtr++;
                  List<TransactionEntity> listScripWiseTransactionEntity = _listTransactionEntity.Where(p => p.ScripCode.Equals(Convert.ToString(itemScrip.ScripCode))).ToList();
                  if (listScripWiseTransactionEntity.Count == 0)
                     continue;
                  if (listScripWiseTransactionEntity.Count > 0)
                  {
                     llBottomconfirmation = false;
                     if ((lnPlineno >= lnPgbreak))
                     {
                        this.PrintBodyBottom();
                        this.lnPageno = this.lnPageno + 1;
                        this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                        this.lnPlineno = 17;
                     }
                     // Same exchange/book type/settlement/product grouping as the client report;
                     // the count again drives the extra total and PrintProfitLossnBrok's layout.
                     var queryTransactionEntity = listScripWiseTransactionEntity.GroupBy(p => new { Exchange = p.ExchangeName, BookType = p.BookType, Sett = p.Settlement, Product = p.ProductCode }).Select(g => g.Key);
                     this.TotalExchPerClient = queryTransactionEntity.Count();
                     foreach (var itemTransactionEntity in queryTransactionEntity)
                     {
                        List<TransactionEntity> queryClientWiseTransactionEntity = listScripWiseTransactionEntity.Where(p => p.ExchangeName.Equals(itemTransactionEntity.Exchange) & p.BookType.Equals(itemTransactionEntity.BookType) & p.Settlement.Equals(itemTransactionEntity.Sett) & p.ProductCode.Equals(itemTransactionEntity.Product)).ToList();
                        string lcClientScripGrp = "";
                        // The heading shows scrip code and name from the scrip's first row. Unlike
                        // the client report, it carries no double-strike codes.
                        lcClientScripGrp = string.Format("Scrip Code  {0}. {1}  -     {2}  :  {3}  :  {4}  -     {5} ", listScripWiseTransactionEntity[0].ScripCode, listScripWiseTransactionEntity[0].ScripName, itemTransactionEntity.Exchange, itemTransactionEntity.BookType, itemTransactionEntity.Sett, itemTransactionEntity.Product);
                        WritetoFile(lnSameLine, lcClientScripGrp);
                        lnPlineno = lnPlineno + 2;

                        // Subgroups here are keyed on client name rather than client code, so two
                        // clients sharing a name and strike/option type land in one subgroup.
                        var queryClientExchWiseTransactionEntity = queryClientWiseTransactionEntity.GroupBy(p => new { ClientName = p.ClientName, Strikeprice = p.StrikePrice, OpType = p.Optiontype }).Select(g => g.Key);
                        this.TotalScripPerClient = queryClientExchWiseTransactionEntity.Count();

                        foreach (var itemTransactionEntity1 in queryClientExchWiseTransactionEntity)
                        {
                           List<TransactionEntity> queryScripClientWiseTransactionEntity = queryClientWiseTransactionEntity.Where(p =>
                                                   p.ClientName.Equals(itemTransactionEntity1.ClientName) &
                                                   p.StrikePrice.Equals(itemTransactionEntity1.Strikeprice) &
                                                   p.Optiontype.Equals(itemTransactionEntity1.OpType)).ToList();
                           foreach (TransactionEntity objTransactionEntity in queryScripClientWiseTransactionEntity)
                           {
                              llBottomconfirmation = false;
                              if (lnPlineno >= lnPgbreak)
                              {
                                 this.PrintBodyBottom();
                                 this.lnPageno = this.lnPageno + 1;
                                 this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                                 this.lnPlineno = 16;
                              }
                              string lcReportselect = tcReportselect != "O" ? (lcCondensemode) : "";

                              //------>> Perform slicing for OrderNumber and TradeNumber------>>
                              objTransactionEntity.OrderNumber = objTransactionEntity.OrderNumber.Length > 13 ?
                              objTransactionEntity.OrderNumber.Substring((objTransactionEntity.OrderNumber.Length - 12), 12) :
                              objTransactionEntity.OrderNumber;

                              // Cut to the last 12 characters when longer than 13, as in the
                              // client report. The columns here are narrower (11 for order, 10 for
                              // trade), so the printed value is cut again from the left.
                              objTransactionEntity.TradeNumber = objTransactionEntity.TradeNumber.Length > 13 ?
                              objTransactionEntity.TradeNumber.Substring((objTransactionEntity.TradeNumber.Length - 12), 12) :
                              objTransactionEntity.TradeNumber;

                              // The expiry is printed for every row regardless of book type. It
                              // uses the first five digits of ddMMyyyy, so a default date of
                              // 01-01-0001 prints as "01010".
                              string lcexpirydate = objTransactionEntity.ExpiryDate.ToString("dd-MM-yyyy").Replace("-", "").Trim().PadRight(5).Substring(0, 5);

                              // Same fixed-width rules as the client line, but with client code
                              // (10) and client name (19) in front and slightly different widths
                              // for order, trade, rate and quantity columns. A column width can be
                              // changed here without affecting the client report.
                              string lcDesc = lcReportselect + objTransactionEntity.ClientCode.Trim().PadRight(10).Substring(0, 10) + " " +
                            objTransactionEntity.ClientName.Trim().PadRight(19).Substring(0, 19) + " " +
                            Convert.ToString(objTransactionEntity.Saudatype).Trim().PadRight(2).Substring(0, 2) +
                            Convert.ToString(objTransactionEntity.OrderNumber).Trim().PadRight(11).Substring(0, 11) + " " +
                            Convert.ToString(objTransactionEntity.TradeNumber).Trim().PadRight(10).Substring(0, 10) + " " +
                            Convert.ToString(objTransactionEntity.TradeTime).Trim().PadRight(9).Substring(0, 9) +
                            Convert.ToString(objTransactionEntity.MarketRate == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.MarketRate))).Trim().PadLeft(10).Substring(0, 10) +
                            Convert.ToString(objTransactionEntity.StrikePrice == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.StrikePrice))).Trim().PadLeft(9).Substring(0, 9) + " " +
                            Convert.ToString(objTransactionEntity.Optiontype).Trim().PadRight(3).Substring(0, 3) + lcexpirydate + " " +
                            Convert.ToString(objTransactionEntity.BQuantity == 0 ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.BQuantity))).Trim().PadLeft(9).Substring(0, 9) +
                            Convert.ToString(objTransactionEntity.BNetRate == 0 ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format("{0:0.0000}", objTransactionEntity.BNetRate))).Trim().PadLeft(11).Substring(0, 11) +
                            Convert.ToString(objTransactionEntity.BAmount == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.BAmount))).Trim().PadLeft(12).Substring(0, 12) +
                            Convert.ToString(objTransactionEntity.SQuantity == 0 ? "".PadLeft(9).Substring(0, 9) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.SQuantity))).Trim().PadLeft(9).Substring(0, 9) +
                            Convert.ToString(objTransactionEntity.SNetRate == 0 ? "".PadLeft(11).Substring(0, 11) : Convert.ToString(string.Format("{0:0.0000}", objTransactionEntity.SNetRate))).Trim().PadLeft(11).Substring(0, 11) +
                            Convert.ToString(objTransactionEntity.SAmount == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.SAmount))).Trim().PadLeft(12).Substring(0, 12) +
                            Convert.ToString(objTransactionEntity.TotalBrok == 0 ? "".PadLeft(12).Substring(0, 12) : Convert.ToString(string.Format("{0:0.00}", objTransactionEntity.TotalBrok))).Trim().PadLeft(12).Substring(0, 12);

                              lcDesc += "\r\n";
                              WritetoFile(lnSameLine, lcDesc);
                              lnPlineno = lnPlineno + 1;
                           }
                           if (queryScripClientWiseTransactionEntity.Count > 1)
                           {
                              WritetoFile(lnSameLine, "\r\n");
                              this.PrintClientWiseNetSummary(queryScripClientWiseTransactionEntity);
                           }
                        }
                        if ((lnPlineno >= lnPgbreak))
                        {
                           this.PrintBodyBottom();
                           this.lnPageno = this.lnPageno + 1;
                           this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                           this.lnPlineno = 16;
                        }
                        this.PrintProfitLossnBrok(queryClientWiseTransactionEntity, false);
                     }
                     if ((lnPlineno >= lnPgbreak))
                     {
                        this.PrintBodyBottom();
                        this.lnPageno = this.lnPageno + 1;
                        this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                        this.lnPlineno = 16;
                     }
                     if (this.TotalExchPerClient > 1)
                     {
                        // A combined scrip total only when the scrip spans more than one
                        // exchange/book type/settlement/product group.
                        this.PrintProfitLossnBrok(listScripWiseTransactionEntity, true);
                     }
                     // Reuses the turnover helper for the whole scrip's rows; the turnover figures
                     // therefore come from the scrip's first row.
                     this.PrintClientWiseTurnoverSummary(listScripWiseTransactionEntity);
                     if ((lnCtr < lnPrintdtlTotal))
                     {
                        if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                        {
                           this.PrintBodyBottom();
                           this.lnPageno = this.lnPageno + 1;
                           this.PrintReportHeading(_objNotionalPrfLossFilterCriteria);
                           this.lnPlineno = 17;
                        }
                     }
                  }
               }
               // Each copy ends with a page break here instead of the end-of-report rule used by
               // the client report.
               this.PrintBodyBottom();
            }

            this.SW.Flush();
            this.SW.Close();
         }

         /// <summary>
         /// Prints a debit/credit profit block. Amounts of rows with positive Quantity are summed
         /// as the debit total, and amounts of rows with negative Quantity, sign-flipped, as the
         /// credit total. Rows with zero quantity are ignored. The net is debit plus the raw credit
         /// sum. For example, buys of 1000 and sells stored as -1200 give Dr 1000.00, Cr 1200.00
         /// and a net of -200, printed as 200.00 Cr.
         /// </summary>
         private void PrintProfitLossnBrok(List<TransactionEntity> lcListTransactionEntity, bool lbGroupTotal = false)
         {
            var query = lcListTransactionEntity.Where(p => p.Quantity > 0).ToList();
            var query1 = lcListTransactionEntity.Where(p => p.Quantity < 0).ToList();
            var cdr = query.Select(p => p.Amount).Sum();
            var cdp = query1.Select(p => p.Amount).Sum();
            // Only the two displayed totals are rounded to two decimals; lnClientPrft keeps full
            // precision and is rounded only by the "0.00" format.
            var lnDrtotalBprft = Math.Round(cdr, 2);
            var lnCrtotalSprft = Math.Round(cdp * -1, 2);
            var lnClientPrft = cdr - cdp * -1;
            string lcDrcr = "";
            string lcDesc = "";

            // With a single group the block gets a rule above it and an unindented label.
            // Per-group blocks among several groups are indented and use wider padding. The
            // combined client/scrip total has no rule above it, because the last group block
            // already ended with one.
            if (TotalExchPerClient == 1)
            {
                WritetoFile(1, new string('-', 175));
                lnPlineno = lnPlineno + 1;
                lcDesc = lcDesc + lcDoubstrikestart + "PROFIT/Loss - DR   ";
                lcDesc = $"{lcDesc}{Convert.ToString(lnDrtotalBprft == 0 ? "" : string.Format("{0:0.00}", lnDrtotalBprft)).PadLeft(113).Substring(0, 113)}";
            }
            else if (!lbGroupTotal)
            {
                WritetoFile(1, new string('-', 175));
                lnPlineno = lnPlineno + 1;
                lcDesc = lcDesc + lcDoubstrikestart + "                                            PROFIT/Loss - DR   ";
                lcDesc = $"{lcDesc}{Convert.ToString(lnDrtotalBprft == 0 ? "" : string.Format("{0:0.00}", lnDrtotalBprft)).PadLeft(119).Substring(0, 119)}";
            }
            else
            {
                lcDesc = lcDesc + lcDoubstrikestart + "PROFIT/Loss - DR   ";
                lcDesc = $"{lcDesc}{Convert.ToString(lnDrtotalBprft == 0 ? "" : string.Format("{0:0.00}", lnDrtotalBprft)).PadLeft(113).Substring(0, 113)}";
            }
            // The credit total follows in a 34-wide right-aligned column; a zero total prints as
            // blanks.
            lcDesc = $"{lcDesc}{Convert.ToString(lnCrtotalSprft == 0 ? "" : string.Format("{0:0.00}", lnCrtotalSprft)).PadLeft(34).Substring(0, 34)}";
            lcDesc = lcDesc + lcDoubstrikeend;
            lcDesc += "\r\n";
            // The net line uses one set of offsets for single-group and combined totals and
            // another for per-group blocks; the padding widths are paired with the indent strings,
            // so change them together.
            if (TotalExchPerClient == 1 || lbGroupTotal)
            {
                lcDesc = lcDesc + lcDoubstrikestart + "                                                            ";
                // The side is Cr only when the credit total strictly exceeds the debit total;
                // equal totals print as Dr. A Cr net is negated so it prints as a positive number,
                // further right.
                if (lnCrtotalSprft > lnDrtotalBprft) { lcDrcr = " Cr "; } else { lcDrcr = " Dr "; }
                if (lcDrcr == " Dr ")
                    lcDesc = $"{lcDesc}{Convert.ToString(lnClientPrft == 0 ? "" : string.Format("{0:0.00}", lnClientPrft)).PadLeft(106).Substring(0, 106)}";
                else
                    lcDesc = $"{lcDesc}{Convert.ToString(lnClientPrft == 0 ? "" : string.Format("{0:0.00}", lnClientPrft * -1)).PadLeft(146).Substring(0, 146)}";
                lcDesc = lcDesc + lcDrcr + lcDoubstrikeend + "\r\n";
            }
            else
            {
                lcDesc = lcDesc + lcDoubstrikestart + "                                                ";
                if (lnCrtotalSprft > lnDrtotalBprft) { lcDrcr = " Cr "; } else { lcDrcr = " Dr "; }
                if (lcDrcr == " Dr ")
                    lcDesc = $"{lcDesc}{Convert.ToString(lnClientPrft == 0 ? "" : string.Format("{0:0.00}", lnClientPrft)).PadLeft(112).Substring(0, 112)}";
                else
                    lcDesc = $"{lcDesc}{Convert.ToString(lnClientPrft == 0 ? "" : string.Format("{0:0.00}", lnClientPrft * -1)).PadLeft(144).Substring(0, 144)}";
                lcDesc = lcDesc + lcDrcr + lcDoubstrikeend + "\r\n";
            }
            // Both text lines of the block are written in one call, but the counter is advanced
            // once here and once more for the closing rule.
            WritetoFile(lnSameLine, lcDesc);
            lnPlineno = lnPlineno + 1;
            WritetoFile(1, new string('-', 175));
            lnPlineno = lnPlineno + 1;
         }

         /// <summary>
         /// Prints three summary lines (volume, quantity, rates) for one subgroup. All figures
         /// except total and net volume are read from the first row, so every row in the list must
         /// carry the same precomputed totals. An empty list throws; callers pass lists with more
         /// than one row.
         /// </summary>
         private void PrintClientWiseNetSummary(List<TransactionEntity> lcListTransactionEntity)
         {
            double lnBuyVol = lcListTransactionEntity[0].BuyVolume;
            double lnBuyQty = lcListTransactionEntity[0].BuyQty;
            double lnSellVol = lcListTransactionEntity[0].SellVolume;
            double lnSellQty = lcListTransactionEntity[0].SellQty;
            double lnBuyAvgRt = lcListTransactionEntity[0].BuyAvg;
            double lnSellAvgRt = lcListTransactionEntity[0].SellAvg;
            // Total volume adds buy and sell volume, while net volume subtracts them. With buy
            // 5000 and sell 3000 this gives 8000.00 and 2000.00.
            double lnTotalVol = lnBuyVol + lnSellVol;
            double lnTotalQty = lcListTransactionEntity[0].TotalQty;
            double lnNetVol = lnBuyVol - lnSellVol;
            double lnNetQty = lcListTransactionEntity[0].NetQty;
            double lnNavgrate = lcListTransactionEntity[0].NetAvg;
            string desc = "";
            // Two lines are counted before anything is written, covering the blank line the caller
            // writes first.
            lnPlineno++;
            lnPlineno++;

            // Each figure is right-aligned in 15 characters after its label, and a zero prints as
            // blanks. Only this first line begins with the double-strike start code.
            desc = desc + lcDoubstrikestart + "+/Buy:Total:Vol-+/Qty :              ";
            desc = $"{desc}{Convert.ToString(lnBuyVol == 0 ? "" : string.Format("{0:0.00}", lnBuyVol)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " -/Sold: Total:Vol :              ";
            desc = $"{desc}{Convert.ToString(lnSellVol == 0 ? "" : string.Format("{0:0.00}", lnSellVol)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Total Vol-(+/Buy+-/.Sold) :                 ";
            desc = $"{desc}{Convert.ToString(lnTotalVol == 0 ? "" : string.Format("{0:0.00}", lnTotalVol)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Net Vol-(+/Buy-/Sold) :                    ";
            desc = $"{desc}{Convert.ToString(lnNetVol == 0 ? "" : string.Format("{0:0.00}", lnNetVol)).Trim().PadLeft(15).Substring(0, 15)}";
            desc += "\r\n";
            WritetoFile(lnSameLine, desc);
            lnPlineno = lnPlineno + 1;
            desc = "+/Buy:Tot:Qty :                   ";
            desc = $"{desc}{Convert.ToString(lnBuyQty == 0 ? "" : string.Format("{0:0.00}", lnBuyQty)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " -/Sold: Total:Qty :              ";
            desc = $"{desc}{Convert.ToString(lnSellQty == 0 ? "" : string.Format("{0:0.00}", lnSellQty)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Total Qty-(+/Buy+-/.Sold) :                 ";
            desc = $"{desc}{Convert.ToString(lnTotalQty == 0 ? "" : string.Format("{0:0.00}", lnTotalQty)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Net Qty-(+/Buy-/Sold) :                    ";
            desc = $"{desc}{Convert.ToString(lnNetQty == 0 ? "" : string.Format("{0:0.00}", lnNetQty)).Trim().PadLeft(15).Substring(0, 15)}";
            desc += "\r\n";
            WritetoFile(lnSameLine, desc);
            lnPlineno = lnPlineno + 1;
            // The third line repeats net volume beside the buy/sell averages and the net average
            // rate, and the end code closes the emphasis opened on the first line.
            desc = "+/Buy:Avg:Rat:                    ";
            desc = $"{desc}{Convert.ToString(lnBuyAvgRt == 0 ? "" : string.Format("{0:0.00}", lnBuyAvgRt)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " -/Sold: Av:Rate :                ";
            desc = $"{desc}{Convert.ToString(lnSellAvgRt == 0 ? "" : string.Format("{0:0.00}", lnSellAvgRt)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Net Vol-(+/Buy-/Sold) :                    ";
            desc = $"{desc}{Convert.ToString(lnNetVol == 0 ? "" : string.Format("{0:0.00}", lnNetVol)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Nt.Av.Rt-(+/Buy-/.Sold) :                   ";
            desc = $"{desc}{Convert.ToString(lnNavgrate == 0 ? "" : string.Format("{0:0.00}", lnNavgrate)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc}{lcDoubstrikeend}";
            desc += "\r\n";
            // Together with the earlier increments, the counter advances six lines for the blank
            // line plus three written lines.
            lnPlineno = lnPlineno + 1;
            lnPlineno = lnPlineno + 1;
            WritetoFile(lnSameLine, desc);
         }

         /// <summary>
         /// Prints one turnover line for a client or scrip. Future, option, cash and derivative
         /// turnover come from the first row, and brokerage is summed over every row. An empty list
         /// throws at the first index.
         /// </summary>
         private void PrintClientWiseTurnoverSummary(List<TransactionEntity> lcListTransactionEntity)
         {

            // Total turnover is cash plus derivative turnover from the first row; the future and
            // option figures printed below are not added into it.
            double lnTotalTurnOver = (lcListTransactionEntity[0].CashTurnOver + lcListTransactionEntity[0].DerTurnOver);
            double lnTotalBrok = Convert.ToDouble(lcListTransactionEntity.Select(p => p.TotalBrok).Sum());
            double lnbrok2turnover = 0;
            // The brokerage-to-turnover percentage is computed only when brokerage is positive and
            // otherwise prints as blanks. For example, brokerage 50 on turnover 100000 gives 0.05.
            if (lnTotalBrok > 0)
                lnbrok2turnover = lnTotalBrok * 100 / lnTotalTurnOver;

            string desc = "";
            // Counts one line before writing; this method does not check the page break itself, so
            // callers check before the preceding block.
            lnPlineno = lnPlineno + 1;
            desc = desc + lcDoubstrikestart + "Fut            :                  ";
            desc = $"{desc}{Convert.ToString(lcListTransactionEntity[0].FutureTurnOver == 0 ? "" : string.Format("{0:0.00}", lcListTransactionEntity[0].FutureTurnOver)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " OPT :         ";
            desc = $"{desc}{Convert.ToString(lcListTransactionEntity[0].OptTurnOver == 0 ? "" : string.Format("{0:0.00}", lcListTransactionEntity[0].OptTurnOver)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Total TurnOver :             ";
            desc = $"{desc}{Convert.ToString(lnTotalTurnOver == 0 ? "" : string.Format("{0:0.00}", lnTotalTurnOver)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Total Brokerage :            ";
            desc = $"{desc}{Convert.ToString(lnTotalBrok == 0 ? "" : string.Format("{0:0.00}", lnTotalBrok)).Trim().PadLeft(15).Substring(0, 15)}";
            desc = $"{desc} ";
            desc = desc + " Brok To TO%  :    ";
            // The percentage uses a 13-wide column, narrower than the 15-wide turnover and
            // brokerage figures.
            desc = $"{desc}{Convert.ToString(lnbrok2turnover == 0 ? "" : string.Format("{0:0.00}", lnbrok2turnover)).Trim().PadLeft(13).Substring(0, 13)}";
            desc = $"{desc}{lcDoubstrikeend}";
            desc += "\r\n";
            WritetoFile(lnSameLine, desc);
         }
      }
   }
}
