/*
 * Builds a fixed-width text report of collateral records in one of two layouts, a detailed
 * collateral register or a balance confirmation, using the inherited DosPrinting output helpers.
 * PrintBody picks the layout from OptionName and repeats the whole report once per copy. Within
 * each copy it groups records by exchange code and book type, writes a group header and then one
 * padded row per record, and starts a new page with a fresh heading whenever the line counter
 * reaches the page-break threshold. Totals accumulate while rows are written and are printed after
 * the last group. The inherited writer SW is flushed and closed at the end. Heading and
 * BalanceConfirmationHeading set the inherited heading fields before passing them to GetHeading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;
using Model;
using System.Net.Sockets;
using DAL;

namespace BLL
{
    public class dosCollateralRegister : BllDisposable
    {

        public dosCollateralRegister()
        {

        }
        /// <summary>
        /// Report writer that keeps its paging state (lnPlineno, lnPageno, lnPgbreak, tnTotcopies)
        /// and its output writer SW in fields inherited from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {
            DosPrinting DP = new DosPrinting();
            Model.modUser User = new Model.modUser();

            public Ledger()
            {

            }

            /// <summary>
            /// Only the exact string "Detail" selects the register layout; any other OptionName,
            /// including null, produces the balance-confirmation layout.
            /// </summary>
            public void PrintBody(List<GetCashCollateral> _listCashEqui, string CompanyName, string FinancialYear, string StatusSelection, string OptionName)
            {
                if (OptionName == "Detail")
                {
                    // The page number is reset once before the copy loop, not for each copy, so
                    // page numbering carries on from one copy into the next.
                    lnPageno = 0;
                    GetOptionSelect(false, "");
                    // The loop runs tnTotcopies times; if that is zero or less, no body is
                    // written, but SW is still flushed and closed below.
                    for (int ll = 0; ll <= tnTotcopies - 1; ll++)
                    {
                        lnPlineno = 0;
                        tnPageskip = 0;
                        // The anonymous key compares by value, so records sharing an exchange code
                        // and book type fall into one group, and groups keep the order in which
                        // each pair first appears.
                        var CexchList = _listCashEqui.GroupBy(s => new { s.CExchCode, s.CBookType, }).Select(s => s.Key);

                        // These totals cover every group in one copy and restart at zero for each
                        // copy; the two Fd totals count only unexpired records.
                        double _totcollateralvalue = 0;
                        double _totEstvalue = 0;
                        double _TotCollFd = 0;
                        double _TotEstFd = 0;

                        //Heading
                        Heading(StatusSelection, CompanyName, FinancialYear);
                        foreach (var CexchRow in CexchList)
                        {
                            // When tnPageskip is 1, each group restarts both the line count and
                            // the page number at 1.
                            if (tnPageskip == 1)
                            {
                                lnPlineno = 0;
                                lnPageno = 1;
                            }

                            // The full list is scanned again for each group. Exchange code and
                            // book type must be non-null, because methods are called on them here
                            // and in the header line.
                            List<GetCashCollateral> _tempcashequi = _listCashEqui.Where(y => y.CExchCode.Equals(CexchRow.CExchCode) && y.CBookType.Equals(CexchRow.CBookType)).ToList();

                            var _CexchdetailsHeader = lcHeaderstart + "Exch: " + CexchRow.CExchCode.PadRight(20) + "     Book Type: " + CexchRow.CBookType + "      " + Environment.NewLine;
                            // The group header is counted as two printed lines.
                            lnPlineno += 2;
                            WritetoFile(lnSameLine, _CexchdetailsHeader);

                            foreach (var CexchRowData in _tempcashequi)
                            {
                                // The check runs before each row is written, so a row that adds
                                // client details can push a page up to two lines past lnPgbreak.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    lnPageno += 1;

                                    PageBreak();
                                    Heading(StatusSelection, CompanyName, FinancialYear);
                                    // The counter is reset after the heading, so heading lines do
                                    // not count toward the page limit.
                                    lnPlineno = 0;
                                }
                                llBottomconfirmation = false;
                                // Rounding affects only the printed value; the totals below add
                                // the unrounded NCollValue.
                                double CashAmtRelease_No = Math.Round(CexchRowData.NCollValue, 2);
                                var InstDate = CexchRowData.DInstDate.ToString("dd-MMM-yyyy");
                                // A date of 01-Jan-1900 means no date and prints as a blank
                                // column.
                                if (InstDate == "01-Jan-1900") InstDate = "";
                                var ExpiryDate = CexchRowData.DExpiryDate.ToString("dd-MMM-yyyy");
                                if (ExpiryDate == "01-Jan-1900") ExpiryDate = "";
                                // Each column is padded to a fixed width. Only the client name is
                                // also cut, so a name longer than 21 characters is truncated.
                                // Other values longer than their width push every later column to
                                // the right.
                                string dr = "|" + CexchRowData.DColRecDate.ToString("dd-MMM-yyyy").PadRight(12) + "|" +
                                  Convert.ToString(CexchRowData.CClientCode).Trim().PadRight(11) + "|" + Convert.ToString(CexchRowData.CClientName).Trim().PadRight(21).Substring(0, 21) + "|" +
                                    Convert.ToString(CexchRowData.CInstrumentType).Trim().PadRight(25) + "|" + Convert.ToString(CexchRowData.CInstName).Trim().PadLeft(10) + "|" +
                                      InstDate.PadLeft(14) + "|" + CashAmtRelease_No.ToString("0.00").PadLeft(11) + "|" +
                                            ExpiryDate.PadLeft(10) + "|" + CexchRowData.CIssueBank.ToString().PadRight(22) + "|" +
                                  CexchRowData.NEstValue.ToString("0.00").PadLeft(14) + "|";

                                // Client details go on the same output line, after the row's
                                // closing bar, and count as two extra lines.
                                if (!(string.IsNullOrWhiteSpace(CexchRowData.Ccollateral)))
                                {
                                    dr = dr + "Client Details " + CexchRowData.Ccollateral + "      " + Environment.NewLine;
                                    lnPlineno += 2;
                                }

                                _totcollateralvalue = _totcollateralvalue + CexchRowData.NCollValue;
                                _totEstvalue = _totEstvalue + CexchRowData.NEstValue;

                                // A record is unexpired only if its expiry is strictly after
                                // today. Expiry today, or the blank 1900 date, leaves the record
                                // out of the unexpired totals.
                                if (CexchRowData.DExpiryDate > System.DateTime.Today)
                                {
                                    _TotCollFd = _TotCollFd + CexchRowData.NCollValue;
                                    _TotEstFd = _TotEstFd + CexchRowData.NEstValue;
                                }

                                WritetoFile(lnSameLine, dr);
                                lnPlineno += 1;
                            }
                            // Each group ends with a lone bar line, counted as one line.
                            var _strDataFooterDoublelineCash = "|" + Environment.NewLine;
                            WritetoFile(lnSameLine, _strDataFooterDoublelineCash);
                            lnPlineno += 1;
                        }

                        var strTotalbody = PrintLine("-", 160);
                        strTotalbody += Environment.NewLine;
                        // The collateral totals use default ToString, not "0.00", so 1500 prints
                        // as "1500" while an estimated total of 1500 prints as "1500.00".
                        string _strDatabodyTotalCash = strTotalbody + "  Total" +
                  _totcollateralvalue.ToString().PadLeft(86) + _totEstvalue.ToString("0.00").PadLeft(44) + "|" + Environment.NewLine;
                        _strDatabodyTotalCash = _strDatabodyTotalCash + "  Total Unexpired" +
                  _TotCollFd.ToString().PadLeft(64) + _TotEstFd.ToString("0.00").PadLeft(44) + "|" + Environment.NewLine;

                        // Three lines are counted: the rule and the two total lines.
                        lnPlineno = lnPlineno + 3;
                        WritetoFile(lnSameLine, _strDatabodyTotalCash);
                        WritetoFile(1, new string('-', 160) + Environment.NewLine);
                    }
                    // Flush and close run once, after all copies have been written.
                    SW.Flush();
                    SW.Close();
                }
                else
                {
                    // Balance-confirmation layout: same grouping and paging, but it reads haircut,
                    // market rate, quantity and total collateral value, and uses a 145-character
                    // width.
                    lnPageno = 0;
                    GetOptionSelect(false, "");
                    for (int ll = 0; ll <= tnTotcopies - 1; ll++)
                    {
                        lnPlineno = 0;
                        tnPageskip = 0;
                        var CexchList = _listCashEqui.GroupBy(s => new { s.CExchCode, s.CBookType, }).Select(s => s.Key);

                        double _totCollvalue = 0;

                        //Heading
                        BalanceConfirmationHeading(StatusSelection, CompanyName, FinancialYear);
                        foreach (var CexchRow in CexchList)
                        {
                            if (tnPageskip == 1)
                            {
                                lnPlineno = 0;
                                lnPageno = 1;
                            }
                            List<GetCashCollateral> _tempcashequi = _listCashEqui.Where(y => y.CExchCode.Equals(CexchRow.CExchCode) && y.CBookType.Equals(CexchRow.CBookType)).ToList();

                            var _CexchdetailsHeader = lcHeaderstart + "Exch: " + CexchRow.CExchCode.PadRight(20) + "     Book Type: " + CexchRow.CBookType + "      " + Environment.NewLine;
                            lnPlineno += 2;
                            WritetoFile(lnSameLine, _CexchdetailsHeader);
                            foreach (var CexchRowData in _tempcashequi)
                            {
                                if (lnPlineno >= lnPgbreak)
                                {
                                    lnPageno += 1;

                                    PageBreak();
                                    BalanceConfirmationHeading(StatusSelection, CompanyName, FinancialYear);
                                    lnPlineno = 0;
                                }

                                llBottomconfirmation = false;

                                // These values are rounded for printing only; the total below adds
                                // the unrounded NTOTCOLLVAL.
                                var CashAmt_N0 = Math.Round(CexchRowData.NHAIRCUT, 2);
                                var RealseAmt = Math.Round(CexchRowData.NTOTCOLLVAL, 2);
                                var BrokAmt = Math.Round(CexchRowData.NMKTRATE, 2);
                                var ExpiryDate = CexchRowData.DExpiryDate.ToString("dd-MMM-yyyy");
                                if (ExpiryDate == "01-Jan-1900") ExpiryDate = "";
                                // The client name is cut to 21 characters and the scrip name to
                                // 17. Convert.ToString turns a null text field into an empty
                                // string, so a null field prints as blanks.
                                string dr = "|" + CexchRowData.DColRecDate.ToString("dd-MMM-yyyy").PadRight(12) + "|" +
                                  Convert.ToString(CexchRowData.CClientCode).Trim().PadRight(11) + "|" + Convert.ToString(CexchRowData.CClientName).Trim().PadRight(21).Substring(0, 21) + "|" +
                                    Convert.ToString(CexchRowData.CSCRIPCODE).Trim().PadRight(10) + "|" + Convert.ToString(CexchRowData.CSCRIPNAME).Trim().PadRight(17).Substring(0, 17) + "|" +
                                     CexchRowData.NQUANTITY.ToString().PadLeft(7) + "|" + CashAmt_N0.ToString("0.00").PadLeft(9) + "|" +
                                            ExpiryDate.PadRight(11) + "|" + BrokAmt.ToString("0.00").PadLeft(11) + "|" +
                                   RealseAmt.ToString("0.00").PadLeft(11) + "|" + Convert.ToString(CexchRowData.Ccollateral).PadRight(9) + "|";

                                _totCollvalue = _totCollvalue + CexchRowData.NTOTCOLLVAL;

                                WritetoFile(lnSameLine, dr);
                                lnPlineno += 1;
                            }
                            WritetoFile(lnSameLine, "|" + Environment.NewLine);
                            lnPlineno += 1;
                        }

                        var strTotalbody = PrintLine("-", 145);
                        strTotalbody += Environment.NewLine;
                        // The total is not padded and uses default ToString, so it follows "
                        // Total" directly; for example, 2500.5 prints as "  Total2500.5".
                        string _strDatabodyTotalCash = strTotalbody + "  Total" + _totCollvalue.ToString() + Environment.NewLine;
                        lnPlineno += 1;
                        WritetoFile(lnSameLine, _strDatabodyTotalCash);
                        WritetoFile(1, new string('-', 145) + Environment.NewLine);
                    }

                    SW.Flush();
                    SW.Close();
                }
            }
            /// <summary>
            /// Builds a string by repeating Char count times, so ("-", 3) gives "---". A count of
            /// zero or less returns an empty string.
            /// </summary>
            public string PrintLine(string Char, int count)
            {
                string strline = string.Empty;
                for (int i = 0; i < count; i++)
                {
                    strline += Char;
                }
                return strline;
            }

            /// <summary>
            /// Sets the inherited heading fields to report number BC-0001 with a 145-character
            /// width. fyear follows "Date" with no separating space.
            /// </summary>
            private void BalanceConfirmationHeading(string statusSelection, string compName, string fyear)
            {
                gcSetUpRunDate = gcSetUpRunTime = true;
                lcReportnumber = "BC-0001";
                lcReportHeading = "    " + compName + Environment.NewLine;
                lcReportHeading += "    " + "Balance Confirmation as on Date" + fyear + "     " + "      " + Environment.NewLine;
                lcReportHeading += "    " + "Status: " + statusSelection + "    " + Environment.NewLine;

                lcDataHeading = "    ";
                lcDataHeading = lcDataHeading + "                     ";

                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 145, true, true, false, false);
            }
            /// <summary>
            /// Always uses a width of 160, including in the 145-character balance-confirmation
            /// layout.
            /// </summary>
            private void PageBreak()
            {
                GetPageBreak("", 160, true);
            }

            /// <summary>
            /// Sets the heading fields for the register layout: report number #GDF-0001, company,
            /// period and status lines, at a 160-character width.
            /// </summary>
            private void Heading(string statusSelection, string compName, string fyear)
            {

                gcSetUpRunDate = gcSetUpRunTime = true;
                lcReportnumber = "#GDF-0001";
                lcReportHeading = "    " + compName + Environment.NewLine;
                lcReportHeading += "    " + "Collateral Register for" + fyear + "     " + "      " + Environment.NewLine;
                lcReportHeading += "    " + "Status: " + statusSelection + "    " + Environment.NewLine;

                lcDataHeading = "    ";
                // The data heading holds only spaces, so no column captions are printed under the
                // heading.
                lcDataHeading = lcDataHeading + "                                                                                                                                     " +
                                                "                                                                                                                                     ";

                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 160, true, true, false, false);
            }

        }
    }
}
