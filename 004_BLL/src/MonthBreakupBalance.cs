/*
 * Prints a month-by-month balance report of accounts from a DataTable, one full copy for each of
 * tnTotcopies, at a width of 139 columns. OptType picks the report number in the heading and, for
 * three of its four values, renames the table's account columns to CODE and ACCTNAME, which the
 * body reads for every row. For each row, PrintBody writes an April–June line with the first
 * quarter. It then writes up to three more lines for July–September, October–December and
 * January–March, each with its quarter figure. Page breaks run through LedPageBreak and
 * Ledgerheading, which rebuilds the heading from inherited filter fields and resets the line
 * counter.
 */
using System;
using System.Data;
using Model;

class MonthBreakupBalance
{
    //M-Trialbal/PLstatement/Schedule/Balance  Report No 356,357,358,359
    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Must be set before PrintBody, since it chooses the column renames there and the report
        /// number in Ledgerheading. For a value outside the four cases, the data heading is empty
        /// and the report number is left as it was.
        /// </summary>
        public string OptType;
        /// <summary>
        /// lcNewLine, lcJulLine and lcJanLine hold the row's printable quarter lines: the text plus
        /// a newline, or a single space when there is none, which the write checks treat as blank.
        /// </summary>
        string lcNewLine;
        string lcJulLine , lcJanLine;

        double mdblTurnOverPgTotal = 0;
        double mdblBrokerageTotal = 0;

        /// <summary>
        /// Quarter text built from the current row. Each is cleared once copied into its printable
        /// field, so a row without such figures does not reuse the previous row's line.
        /// </summary>
        string lcOctLine = "", lcJulLin = "",lcJanLin = "";

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Renaming changes the caller's DataTable itself, and the named source columns must exist.
        /// For other OptType values, the table must already have CODE and ACCTNAME columns, plus
        /// every month and quarter column from NAPRDRCR to NQTR4DRCR.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

            if (OptType == "PLStatemen1919" || OptType ==  "Schedule1922")
            {
                loDataTable.Columns["CACCOUNTCODE"].ColumnName = "CODE";
                loDataTable.Columns["CACCOUNTNAME"].ColumnName = "ACCTNAME";
               
            }
            if (OptType == "BalanceShe1925")
            {
                loDataTable.Columns["CACCOUNTCODE"].ColumnName = "CODE";
                loDataTable.Columns["CACCOUNTTYPE"].ColumnName = "ACCTNAME";
            }

            // Each copy restarts at page 1 and prints a fresh heading, which also sets the line
            // counter.
            for (int lnLoop = 0; lnLoop <= tnTotcopies - 1; lnLoop++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                mdblTurnOverPgTotal = 0; 
                mdblTurnOverPgTotal = 0;
                tnPageskip = 0;
                Ledgerheading(tcClientcode, tcClientName, tcBrCode);


                foreach (DataRow roelDr in loDataTable.Rows)
                {
                    // A quarter line needs at least one of its three month cells non-blank and at
                    // least one of them non-zero. For Jul 0, Aug blank and Sep 0, the first test
                    // passes but the second fails, so no July line is built. The quarter cell is
                    // printed even when blank, as 0.00 through ToAmount.
                    if (!string.IsNullOrWhiteSpace(roelDr["NJULDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NAUGDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NSEPDRCR"].ToString()))
                    {
                        if (ToAmount(roelDr["NJULDRCR"]) != 0 || ToAmount(roelDr["NAUGDRCR"]) != 0 || ToAmount(roelDr["NSEPDRCR"]) != 0)
                            lcJulLin = " ".PadLeft(44) + "   Jul" + (ToAmount(roelDr["NJULDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Aug" + ToAmount(roelDr["NAUGDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Sep" + ToAmount(roelDr["NSEPDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Qtr2" + ToAmount(roelDr["NQTR2DRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                    }
                    if (!string.IsNullOrWhiteSpace(roelDr["NOCTDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NNOVDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NDECDRCR"].ToString()))
                    {
                        if (ToAmount(roelDr["NOCTDRCR"]) != 0 || ToAmount(roelDr["NNOVDRCR"]) != 0 || ToAmount(roelDr["NDECDRCR"]) != 0)
                            lcOctLine = " ".PadLeft(44) + "   Oct" + (ToAmount(roelDr["NOCTDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Nov" + ToAmount(roelDr["NNOVDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Dec" + ToAmount(roelDr["NDECDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Qtr3" + ToAmount(roelDr["NQTR3DRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                    }
                    if (!string.IsNullOrWhiteSpace(roelDr["NJANDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NFEBDRCR"].ToString()) || !string.IsNullOrWhiteSpace(roelDr["NMARDRCR"].ToString()))
                    {
                        if (ToAmount(roelDr["NJANDRCR"]) != 0 || ToAmount(roelDr["NFEBDRCR"]) != 0 || ToAmount(roelDr["NMARDRCR"]) != 0)
                            lcJanLin = " ".PadLeft(44) + "   Jan" + (ToAmount(roelDr["NJANDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Feb" + ToAmount(roelDr["NFEBDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Mar" + ToAmount(roelDr["NMARDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) + "   Qtr4" + ToAmount(roelDr["NQTR4DRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                    }

                    #region
                        // Semicolons are stripped before the text is queued. An empty build
                        // becomes a single space, so the later IsNullOrWhiteSpace checks skip it.
                        if (lcJulLin == "")
                        {
                            lcJulLine = " ";
                        }
                        else if (lcJulLin != "")
                        {
                            lcJulLine = lcJulLin.Replace(";", "") + Environment.NewLine;
                            lcJulLin = "";
                        }

                        if (lcOctLine == "")
                        {
                            lcNewLine = " ";
                        }
                        else if (lcOctLine != "")
                        {
                            lcNewLine = lcOctLine.Replace(";", "") + Environment.NewLine;
                            lcOctLine = "";
                        }

                        if (lcJanLin == "")
                        {
                            lcJanLine = " ";
                        }
                        else if (lcJanLin != "")
                        {
                            lcJanLine = lcJanLin.Replace(";", "") + Environment.NewLine;
                            lcJanLin = "";
                        }

                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0; lnPageno = 1;
                        }
                        llBottomconfirmation = false;
                        #endregion
                        // Break before starting the row. Setting lnPlineno to 0 is followed by
                        // Ledgerheading, which sets it to 10 + lnExtraline.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPlineno = 0;
                            LedPageBreak();
                            lnPageno = lnPageno + 1;
                            Ledgerheading(roelDr["CODE"].ToString(), roelDr["ACCTNAME"].ToString(), "");
                        }                    

                        // Code and name are printed only when April, May, June and Qtr1 are all
                        // non-blank. Otherwise the line starts with whichever month cells are
                        // present and has no account label.
                        string lcPrintData = string.Empty;
                        if (!string.IsNullOrWhiteSpace(roelDr["NAPRDRCR"].ToString()) && !string.IsNullOrWhiteSpace(roelDr["NMAYDRCR"].ToString()) && !string.IsNullOrWhiteSpace(roelDr["NJUNDRCR"].ToString()) && !string.IsNullOrWhiteSpace(roelDr["NQTR1DRCR"].ToString()))
                        lcPrintData = roelDr["CODE"].ToString().Trim().PadRight(12).Substring(0, 12) + roelDr["ACCTNAME"].ToString().Trim().PadRight(32).Substring(0, 32);
                        string lcFirstLine = lcPrintData
                                           + (!string.IsNullOrWhiteSpace(roelDr["NAPRDRCR"].ToString()) ? "   Apr" + Convert.ToDouble(roelDr["NAPRDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) : string.Empty)
                                           + (!string.IsNullOrWhiteSpace(roelDr["NMAYDRCR"].ToString()) ? "   May" + Convert.ToDouble(roelDr["NMAYDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) : string.Empty)
                                           + (!string.IsNullOrWhiteSpace(roelDr["NJUNDRCR"].ToString()) ? "   Jun" + Convert.ToDouble(roelDr["NJUNDRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17) : string.Empty)
                                           + (!string.IsNullOrWhiteSpace(roelDr["NQTR1DRCR"].ToString()) ? "   Qtr1" + Convert.ToDouble(roelDr["NQTR1DRCR"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18) : string.Empty)
                                           + "\r\n";
                        
                        // lcFirstLine always ends in \r\n, so only a row with no label and no
                        // April–Qtr1 cells yields the bare \r\n. That text is whitespace and
                        // contains \r\n, so it is skipped; any other first line is written and
                        // counted.
                        if (!string.IsNullOrWhiteSpace(lcFirstLine) || !lcFirstLine.Contains("\r\n"))
                        {
                            WritetoFile(lnSameLine, lcFirstLine);
                            lnPlineno = lnPlineno + 1;
                        }

                        // The check runs again after the first line and after each quarter line,
                        // so one row can be split across pages, each new page getting a full
                        // heading.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPlineno = 0;
                            LedPageBreak();
                            lnPageno = lnPageno + 1;
                            Ledgerheading(roelDr["CODE"].ToString(), roelDr["ACCTNAME"].ToString(), "");
                        }
                        // Quarter lines are written in July, October, January order. A single
                        // space left by the queue step means there is nothing to print.
                        if (!string.IsNullOrWhiteSpace(lcJulLine))
                        {
                            WritetoFile(lnSameLine, lcJulLine);
                            lnPlineno = lnPlineno + 1;
                            if (lnPlineno >= lnPgbreak)
                            {
                                lnPlineno = 0;
                                LedPageBreak();
                                lnPageno = lnPageno + 1;
                                Ledgerheading(roelDr["CODE"].ToString(), roelDr["ACCTNAME"].ToString(), "");
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(lcNewLine))
                        {
                            WritetoFile(lnSameLine, lcNewLine);
                            lnPlineno = lnPlineno + 1;
                            if (lnPlineno >= lnPgbreak)
                            {
                                lnPlineno = 0;
                                LedPageBreak();
                                lnPageno = lnPageno + 1;
                                Ledgerheading(roelDr["CODE"].ToString(), roelDr["ACCTNAME"].ToString(), "");
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(lcJanLine))
                        {
                            WritetoFile(lnSameLine, lcJanLine);
                            lnPlineno = lnPlineno + 1;
                            if (lnPlineno >= lnPgbreak)
                            {
                                lnPlineno = 0;
                                LedPageBreak();
                                lnPageno = lnPageno + 1;
                                Ledgerheading(roelDr["CODE"].ToString(), roelDr["ACCTNAME"].ToString(), "");
                            }
                        }

                }

                // A dashed rule of the full 139-column width closes each copy.
                WritetoFile(1, new string('-', 139));
            }

            // Flushed and closed once, after all copies are written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Builds the report number, title, filter line and column heading from inherited fields
        /// and OptType. It prints them through GetHeading and leaves lnPlineno at the first body
        /// line.
        /// </summary>
        private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode)
        {
            string lcFilterText = string.Empty;
            // Empty filter codes become " All" and are stored back, so later headings in the same
            // run keep showing " All". Only an exactly empty string is replaced.
            if (tcExchangecode == string.Empty) tcExchangecode = " All"; else tcExchangecode = tcExchangecode;
            if (tcZonecode == string.Empty) tcZonecode = " All"; else tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty) tcRegioncode = " All"; else tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty) tcBranchcode = " All"; else tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty) tcProductcode = " All"; else tcProductcode = tcProductcode;
            // All four options share the title; only the report number differs, from 356 to 359.
            switch (OptType)
            {
                case "TrialBalan1916": lcReportnumber = "Report : 356"; lcReportHeading = "<= MONTH BREAKUP BALANCE FOR F.Y. : "; break;
                case "PLStatemen1919": lcReportnumber = "Report : 357"; lcReportHeading = "<= MONTH BREAKUP BALANCE FOR F.Y. : "; break;
                case "BalanceShe1925": lcReportnumber = "Report : 358"; lcReportHeading = "<= MONTH BREAKUP BALANCE FOR F.Y. : "; break;
                case "Schedule1922": lcReportnumber = "Report : 359"; lcReportHeading = "<= MONTH BREAKUP BALANCE FOR F.Y. : "; break;
            }

            string lcSegmentFilter = string.Empty;
            lcFilterText = string.IsNullOrWhiteSpace(lcSegmentFilter) ? string.Empty : "\r\n" + lcSegmentFilter;

            // Dates use dd/MM/yyyy, and the filter values follow on a second line.
            lcDateFrom = "Start Date : " + tdStartdate.ToString("dd/MM/yyyy") + " End Date : " + tdEnddate.ToString("dd/MM/yyyy") + "     " + tcSpecialmessage + "\r\nExchange :" + tcExchangecode + "  Zone :" + tcZonecode + "  Region :" + tcRegioncode + "  Branch :" + tcBranchcode + "  Firm Name : " + tcFirmCode + " Product :" + tcProductcode + lcFilterText;

            lcDataHeading = string.Empty;
            switch (OptType)
            {
                case "TrialBalan1916": case "PLStatemen1919": case "BalanceShe1925": case "Schedule1922":
                    lcDataHeading += "<-A/c.Cd->  <---------Account Name--------->  <------------------------ Monthly Figures ------------------------>   <--- Qtrly Figures -->";
                    break;
            }


            mdblBrokerageTotal = 0;
            mdblTurnOverPgTotal = 0;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 139, true, true, false, false);

            // Body counting starts at 10 + lnExtraline after every heading, and PrintBody breaks
            // once it reaches lnPgbreak.
            lnPlineno = 10 + lnExtraline;
        }

        /// <summary>
        /// Closes the page with an empty footer text at 139 columns, so no running total is
        /// carried.
        /// </summary>
        private void LedPageBreak()
        {
            GetPageBreak(string.Empty, 139, false);
        }

        private static double ToAmount(object loValue)
        {
            return string.IsNullOrWhiteSpace(Convert.ToString(loValue)) ? 0 : Convert.ToDouble(loValue);
        }
    }
}
