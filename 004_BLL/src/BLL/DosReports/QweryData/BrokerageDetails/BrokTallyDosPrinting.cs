/*
 * Builds a fixed-width text brokerage tally report from a list of entries grouped by exchange
 * name, book type and settlement. PrintBody drives the work: for each copy it writes a heading,
 * may append summary rows, then prints each group's title, its detail lines sorted by SortOrder
 * and its totals, starting a new page whenever the line counter reaches the break threshold.
 * ReportHeading, PrintCPageBreak and PrintTotals are helpers that share the line and page counters
 * inherited from DosPrinting with PrintBody. The user object supplies the financial year shown in
 * the heading and is passed to the run-date setup.
 */
using Reports;
using Microsoft.VisualBasic;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.DosReports.QweryData.BrokerageDetails
{
    public class BrokTallyDosPrinting : BllDisposable
    {


        public BrokTallyDosPrinting()
        {
        }


        /// <summary>
        /// Report writer for the tally; it keeps the user passed to its constructor for use in
        /// headings and the run date.
        /// </summary>
        public class Ledger : DosPrinting
        {
            private modUser CurrUserObj { get; set; }
            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// Number of distinct exchange/book type/settlement groups, recomputed for each copy in
            /// PrintBody.
            /// </summary>
            public int TotalExchPerClient { get; set; }

            /// <summary>
            /// Appends summary rows to the caller's list when it holds more than one group, so the
            /// list passed in is changed by this call.
            /// </summary>
            public void PrintBody(List<BrokTallyEntity> listBrokTallyEntity, BrokTallyCriteria _objBrokTallyCriteria)
            {

                // The page breaks once the line counter reaches 45.
                lnPgbreak = 45;
                GetOptionSelect(false);
                GetRundate(CurrUserObj);

                // Each copy resets the line counter, page number and page skip before printing its
                // heading.
                for (var a = 0; a <= tnTotcopies - 1; a++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;

                    ReportHeading(_objBrokTallyCriteria);

                    var listClients = listBrokTallyEntity.GroupBy(g1 => new { g1.ExchangeName, g1.BookType, g1.Settlement }).Select(s1 => s1.Key);

                    TotalExchPerClient = listBrokTallyEntity.
                        GroupBy(g1 => new { g1.ExchangeName, g1.BookType, g1.Settlement }).
                        Select(s1 => s1.Key).Count();

                    // Summary rows are added only with two or more groups. For example, groups
                    // (NSE, X, 1) and (BSE, X, 1) give two rows whose descriptions are "NSE.X.1"
                    // and "BSE.X.1", each holding that group's debit and credit sums rounded to 2
                    // places.
                    if (TotalExchPerClient > 1)
                    {
                        foreach (var item in listClients)
                        {
                            List<BrokTallyEntity> lstCAL;
                            lstCAL =
                                listBrokTallyEntity.
                                Where(w => w.ExchangeName.Equals(item.ExchangeName) &
                                        w.BookType.Equals(item.BookType) &
                                        w.Settlement.Equals(item.Settlement)).ToList();

                            var dr = lstCAL.Select(s => s.DrAmt).Sum();
                            var cr = lstCAL.Select(s => s.CrAmt).Sum();

                            // Every summary row shares the key ("Grand Total", "", 0), so together
                            // they form one more group that is printed and totalled like the
                            // others.
                            listBrokTallyEntity.Add(new BrokTallyEntity()
                            {
                                ExchangeName = "Grand Total",
                                BookType = "",
                                BookTypeCode = "",
                                Settlement = 0,
                                Description = item.ExchangeName + "." + item.BookType + "." + item.Settlement,
                                DrAmt = Math.Round(dr, 2),
                                CrAmt = Math.Round(cr, 2)
                            });
                        }
                    }

                    // Groups are ordered only by ExchangeName, so the "Grand Total" group sits
                    // wherever that name falls in string order.
                    var listExhWise = listBrokTallyEntity.GroupBy(g1 => new { g1.ExchangeName, g1.BookType, g1.Settlement })
                        .Select(s1 => s1.Key).OrderBy(o1 => o1.ExchangeName);

                    foreach (var itemExchange in listExhWise)
                    {
                        // After a page break the counter is set to 16, which overrides the 5 that
                        // ReportHeading adds.
                        if (lnPlineno >= lnPgbreak)
                        {
                            //'Print footer
                            PrintCPageBreak();
                            //'new page
                            lnPageno += 1;
                            ReportHeading(_objBrokTallyCriteria);
                            lnPlineno = 16;
                        }

                        var listExhangeClients = listBrokTallyEntity
                            .Where(w1 => w1.ExchangeName.Equals(itemExchange.ExchangeName) &
                            w1.BookType.Equals(itemExchange.BookType) &
                            w1.Settlement.Equals(itemExchange.Settlement)).
                            OrderBy(o1 => o1.SortOrder).ToList();

                        string lcdata = null;

                        // The group title is the key joined with dots, enclosed in the
                        // double-strike start and end strings.
                        lcdata = lcDoubstrikestart + string.Format("{0}.{1}.{2}", itemExchange.ExchangeName,
                            itemExchange.BookType, itemExchange.Settlement) + lcDoubstrikeend;

                        WritetoFile(lnSameLine, lcdata);
                        foreach (var item in listExhangeClients)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak)
                            {
                                //'Print footer
                                PrintCPageBreak();
                                //'new page
                                lnPageno = lnPageno + 1;
                                ReportHeading(_objBrokTallyCriteria);
                                lnPlineno = 16;
                            }
                            // The description is trimmed, padded and cut to exactly 45 characters.
                            // A zero amount prints blank; otherwise, for example, 1234.5 becomes
                            // "1234.50" right-aligned in 15 characters, and longer text keeps only
                            // its first 15.
                            string lcDetail = item.Description.Trim().PadRight(45).Substring(0, 45) +
                                        Conversion.Val("").ToString() +
                                        System.Convert.ToString((item.DrAmt == 0 ? "" : System.Convert.ToString(string.Format("{0:0.00}", item.DrAmt)).Trim())).PadLeft(15).Substring(0, 15) +
                                        System.Convert.ToString((item.CrAmt == 0 ? "" : System.Convert.ToString(string.Format("{0:0.00}", item.CrAmt)).Trim())).PadLeft(15).Substring(0, 15);

                            lcDetail += lcPrintLine;
                            WritetoFile(lnSameLine, lcDetail);
                            lnPlineno = lnPlineno + 1;

                        }
                        WritetoFile(lnSameLine, lcPrintLine);
                        if (lnPlineno >= lnPgbreak)
                        {
                            //'Print footer
                            PrintCPageBreak();
                            //'new page
                            lnPageno = lnPageno + 1;
                            ReportHeading(_objBrokTallyCriteria);
                            lnPlineno = 16;
                        }

                        // Totals are taken over the group's rows only. With the 2 added after it,
                        // each group moves the counter 5 past its detail lines.
                        PrintTotals(listExhangeClients);
                        lnPlineno = lnPlineno + 2;
                    }
                    if (lnPlineno >= lnPgbreak)
                    {
                        //'Print footer
                        PrintCPageBreak();
                        //'new page
                        lnPageno = lnPageno + 1;
                        ReportHeading(_objBrokTallyCriteria);
                        lnPlineno = 16;
                    }
                }
                // The final footer is written once, after all copies.
                PrintCPageBreak();

                SW.Flush(); SW.Close();
            }
            /// <summary>
            /// Sets the report number, title line with financial year and transaction date
            /// (dd/MM/yy) and column heading, then prints them at width 85.
            /// </summary>
            private void ReportHeading(BrokTallyCriteria _objBrokTallyCriteria)
            {
                lcReportnumber = "BROK. TALLY";
                lcReportHeading = string.Format("Brokerage Tally {0}", CurrUserObj.FinancialYear);
                lcReportHeading += string.Format("       Transaction Date - {0}", _objBrokTallyCriteria.TransactionDate.ToString("dd/MM/yy"));
                lcDataHeading = "Description                                             Debit(₹)      Credit(₹)";

                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 85);
                // Adds 5 to the line counter for the heading's lines.
                lnPlineno += 5;
            }

            private void PrintCPageBreak()
            {
                GetPageBreak(lcPrintLine, 85);
            }

            /// <summary>
            /// With isGrandTotal true nothing is written; the only call here uses the default
            /// false.
            /// </summary>
            private void PrintTotals(List<BrokTallyEntity> _lstBrokTallyEntity, bool isGrandTotal = false)
            {
                double drTotal = _lstBrokTallyEntity.Select(s => s.DrAmt).Sum();
                double crTotal = _lstBrokTallyEntity.Select(s => s.CrAmt).Sum();

                double TotalDr = Math.Round(drTotal, 2);
                double TotalCr = Math.Round(crTotal, 2);

                string detail = "";
                if (isGrandTotal == false)
                {
                    WritetoFile(1, new string('-', 85));
                    lnPlineno++;

                    detail += String.Format("Total Rs{0}", "");
                    // The debit column is 51 wide after the 8-character "Total Rs" label, and the
                    // credit column is 15 wide; zero totals print blank.
                    detail += Convert.ToString((TotalDr == 0 ? "" : string.Format("{0:0.00}", TotalDr))).PadLeft(51).Substring(0, 51);
                    detail += Convert.ToString((TotalCr == 0 ? "" : string.Format("{0:0.00}", TotalCr))).PadLeft(15).Substring(0, 15);
                    detail += lcPrintLine;

                    WritetoFile(lnSameLine, detail);
                    lnPlineno++;

                    WritetoFile(1, new string('-', 85));
                    lnPlineno++;
                }
            }
        }

    }
}
