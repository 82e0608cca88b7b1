/*
 * Writes one segment-wise cash book section of a fixed-width text report. The code walks
 * FilteredBills, prints one box-drawn row per bill and keeps four running amount totals in shared
 * fields. When the line counter lnPlineno reaches lnPgbreak, a page break is written and
 * PrepareHeading prints a fresh heading. PrepareHeading then resets lnPlineno, so counting for the
 * new page starts after the heading. After the last bill, the totals are printed between dashed
 * rules and cleared.
 */
using Model;
using System;

namespace BLL.DosReports
{
    public partial class CashSegmentDosPrint : BllDisposable
    {
        public partial class Ledger : DosPrinting
        {
            /// <summary>
            /// Columns are filled only for location "1" or "2". For any other location each bill
            /// still adds to the totals, but its row is a lone "│".
            /// </summary>
            void PrintSegmentSection(string lcuserID, string ldSystemDate, string lcBranch, string prmLocation)
            {
                var lcClientCode = string.Empty;
                lcPrintLine = string.Empty;
                // The page check runs before each row is written, so a row is never written onto a
                // page that has already reached lnPgbreak.
                foreach (CashTransactionSegSC CashTransaction in FilteredBills)
                {
                    if (lnPlineno >= lnPgbreak)
                    {
                        WritePageBreak(prmLocation);
                        lnPageno = lnPageno + 1;
                        PrepareHeading(lcuserID, ldSystemDate, lcBranch, prmLocation);
                    }

                    // The client columns are 11 characters of code plus 20 of name, 31 in all. For
                    // example, code "AB12" is followed by 7 blanks, and a name longer than 20
                    // characters is cut to its first 20.
                    switch (prmLocation)
                    {
                        case "1": // BSE
                            lcClientCode = Convert.ToString(CashTransaction.CCLIENTCODE).Trim().PadRight(11).Substring(0, 11) +
                                           Convert.ToString(CashTransaction.CCLIENAME).Trim().PadRight(20).Substring(0, 20);
                            break;

                        case "2": // NSE
                            lcClientCode = Convert.ToString(CashTransaction.CCLIENTCODE).Trim().PadRight(11).Substring(0, 11) +
                                           Convert.ToString(CashTransaction.CCLIENAME).Trim().PadRight(20).Substring(0, 20);
                            break;
                    }
                    llBottomconfirmation = false;

                    string lcdetailLine = string.Empty;
                    if (prmLocation == "1" ||
                        prmLocation == "2")
                    {
                        // Zero amounts print as blanks. Other amounts are right-aligned in 12
                        // characters, so 1500.5 becomes six blanks then "1500.5". A text longer
                        // than 12 keeps only its leftmost 12 characters. The exchange code and
                        // NVALLAN columns are padded but never cut.
                        lcdetailLine = lcClientCode + "│" +
                                            Convert.ToString(CashTransaction.CEXCHCODE).PadRight(4) + "│" +
                                            Convert.ToString(CashTransaction.CBOOKTYPE).PadRight(15).Substring(0, 15) + "│" +
                                            Convert.ToString(CashTransaction.NVALLAN).PadLeft(7) + "│" +
                                            Convert.ToString(CashTransaction.CBILLNUMBER).PadRight(15).Substring(0, 15) + "│" +
                                            Convert.ToString(Convert.ToDateTime(CashTransaction.DBILLDATE).ToString(TableConstants.DateFormatddmmyyyy)).PadLeft(10) + "│" +
                                            Convert.ToString(CashTransaction.NBILLDAMOUNT == 0 ? "" : Convert.ToString(CashTransaction.NBILLDAMOUNT)).PadLeft(12).Substring(0, 12) + "│" +
                                            Convert.ToString(CashTransaction.NBILLCAMOUNT == 0 ? "" : Convert.ToString(CashTransaction.NBILLCAMOUNT)).PadLeft(12).Substring(0, 12) + "│" +
                                            Convert.ToString(CashTransaction.NDRMARGIN == 0 ? "" : Convert.ToString(CashTransaction.NDRMARGIN)).PadLeft(12).Substring(0, 12) + "│" +
                                            Convert.ToString(CashTransaction.NCRMARGIN == 0 ? "" : Convert.ToString(CashTransaction.NCRMARGIN)).PadLeft(12).Substring(0, 12);
                    }
                    // The closing bar is added for every location, so an unfilled row still prints
                    // as "│".
                    lcdetailLine = lcdetailLine + "│";

                    // Totals use the raw amounts, zeros included. The blank-for-zero rule only
                    // affects how a row is printed.
                    Subtotal1 = Subtotal1 + Convert.ToDouble(CashTransaction.NBILLDAMOUNT);
                    Subtotal2 = Subtotal2 + Convert.ToDouble(CashTransaction.NBILLCAMOUNT);
                    Subtotal3 = Subtotal3 + Convert.ToDouble(CashTransaction.NDRMARGIN);
                    Subtotal4 = Subtotal4 + Convert.ToDouble(CashTransaction.NCRMARGIN);

                    WritetoFile(lnSameLine, lcdetailLine);
                    lnPlineno = lnPlineno + 1;

                    // The total line is rebuilt after every bill, but only the value left after
                    // the last bill is printed below. Widths 68+13+13+13 give 107 characters, led
                    // by blanks as wide as the client columns when the rows start with them. If
                    // there are no bills, an empty total line is printed.
                    lcPrintLine = (lcClientCode.Length > 0 ? "".PadLeft(lcClientCode.Length + 1) : "") +
                                     Convert.ToString(Subtotal1 == 0 ? "" : Convert.ToString(string.Format(TableConstants.MoneyToIndianMoneyFormat, Subtotal1))).Trim().PadLeft(68).Substring(0, 68) +
                                     Convert.ToString(Subtotal2 == 0 ? "" : Convert.ToString(string.Format(TableConstants.MoneyToIndianMoneyFormat, Subtotal2))).Trim().PadLeft(13).Substring(0, 13) +
                                     Convert.ToString(Subtotal3 == 0 ? "" : Convert.ToString(string.Format(TableConstants.MoneyToIndianMoneyFormat, Subtotal3))).Trim().PadLeft(13).Substring(0, 13) +
                                     Convert.ToString(Subtotal4 == 0 ? "" : Convert.ToString(string.Format(TableConstants.MoneyToIndianMoneyFormat, Subtotal4))).Trim().PadLeft(13).Substring(0, 13);
                }

                // The total line sits between two 109-character dashed rules.
                WritetoFile(1, new string('-', 109));
                
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 109));

                // The totals are fields, so they are zeroed here. Otherwise the next section's
                // totals would start from this section's sums.
                Subtotal1 = 0;
                Subtotal2 = 0;
                Subtotal3 = 0;
                Subtotal4 = 0;
            }

            /// <summary>
            /// Sets the report number, title, column heading and, for some locations, the date
            /// line. It then prints the heading block through GetHeading at width 109.
            /// </summary>
            void PrepareHeading(string lcuserID, string ldSystemDate, string lcBranch, string prmLocation)
            {
                gcSetUpRunDate = true;
                gcSetUpRunTime = true;

                lcReportNo = TableConstants.ReportNoLedger;
                // Any location other than "1" gets the NSE title and number, including locations
                // whose rows are left unfilled.
                switch (prmLocation)
                {
                    case "1": // BSE
                        lcReportHeading = "Segment Wise Cash Book - BSE";
                        lcReportNo = "STMT0019";
                        break;

                    default:
                        lcReportHeading = "Segment Wise Cash Book - NSE";
                        lcReportNo = "STMT0020";
                        break;
                }

                lcReportnumber = "Report No :" + lcReportNo;

                lcDataHeading = "Code │              Name │Exch │Segment            │" + "Trd.│    Bill No│       Date│   Buy Amt.│ Sell Amt. │    DRMargin│     CRMargin";

                // For locations "1" and "2", lcDateFrom is not set here, so it keeps whatever
                // value it already holds. Exchange and book names longer than 10 characters are
                // cut to 10 and get "...". For example, a 15-character name shows its first 10
                // characters followed by "...".
                if (prmLocation != "1" && prmLocation != "2")
                {
                    lcDateFrom = " Group: " + ldSystemDate + " " + lcuserID +
                                 " Exchange: " + (SelectedExchange.Length > 10 ? SelectedExchange.Substring(0, 10) + "..." : SelectedExchange) +
                                 " Book: " + (SelectedBookType.Length > 10 ? SelectedBookType.Substring(0, 10) + "..." : SelectedBookType) +
                                 " Settlement: " + SelectedSettlement +
                                 "                 As On Date From: " + tdStartdate.ToString(TableConstants.DateFormatddmmyyyy) + "             To :" + tdEnddate.ToString(TableConstants.DateFormatddmmyyyy) + "                           Market Date :" + tdMarketdate.ToString(TableConstants.DateFormatddmmyyyy);
                }

                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 109, true, false, false, false);
                // Restarts the line count after the heading block. The page-break test in
                // PrintSegmentSection counts rows from this value.
                lnPlineno = 9 + lnExtraline;
            }
        }
    }
}
