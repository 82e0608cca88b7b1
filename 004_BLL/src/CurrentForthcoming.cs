/*
 * Builds a fixed-width text report of forthcoming installment amounts per client, printed once for
 * each requested copy through the output writer SW inherited from DosPrinting. PrintBody drives
 * the run: it loads the options and run date, prints a header, writes one line per DataTable row,
 * keeps running sums, and starts a new page when the base line counter reaches its limit. At each
 * page break, PrintForwarded prints the totals so far and PrintHeader starts the next page,
 * repeating those totals as a carry-forward line. The three "Due as at" headings are the next
 * three weekdays after the report end date. Firm number 006 shows a reserve amount in place of the
 * last two amount columns.
 */
using System;
using System.Diagnostics;
using System.Data;
using Model;

/// <summary>
/// Holds no state of its own; all the report logic is in the nested Ledger class.
/// </summary>
public class CurrentForthcoming
{
    public CurrentForthcoming()
    {
    }



    /// <summary>
    /// Page counters, filter fields, the heading builder and the writer SW come from DosPrinting.
    /// The fields below hold this row's formatted cells and the running sums for the current copy.
    /// </summary>
    public class Ledger : DosPrinting
    {
        public string StatusOrder;
        /// <summary>
        /// Formatted text for the current row's cells. Each is set again for every row and left
        /// empty when its source amount is zero.
        /// </summary>
        private string lcGroAmount;
        private string lcGroType;
        private string lcGroAdvance;
        private string lcTotGroPay;
        private string lcBalGroPay;
        private string lcBalGroRem;
        private string lcBalTotal;
        /// <summary>
        /// Running sums. Each Grand/Tot pair gets the same increments and is cleared only at the
        /// start of a copy, so both hold the sum over every row printed so far in that copy.
        /// </summary>
        double lnGrandBalGroRem = 0;
        double lnTotBalGroRem = 0;
        double lnGrandGroAmount = 0;
        double lnTotGroAmount = 0;
        double lnGrandGroType = 0;
        double lnTotGroType = 0;
        double lnGrandGroAdvance = 0;
        double lnTotGroAdvance = 0;
        double lnGrandBalTotal = 0;
        double lnTotBalTotal = 0;
        double lnGrandTotGroPay = 0;
        double lnTotTotGroPay = 0;
        double lnGrandBalGroPay = 0;
        double lnTotBalGroPay = 0;
        /// <summary>
        /// The user object supplies the run date and FirmNumber, and FirmNumber picks the column
        /// layout.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }
        public void PrintBody(DataTable loDataTable)
        {
            // Loads the report options and the run date into base-class fields before any header
            // uses them.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each copy writes the whole report again into the same writer. If tnTotcopies is zero
            // or less, no report is written, but the writer is still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Sums restart for each copy, so every copy shows the same totals.
                lnGrandBalGroRem = lnTotBalGroRem = lnGrandGroAmount = lnTotGroAmount = lnGrandGroType = lnTotGroType = lnGrandGroAdvance = lnTotGroAdvance = 0;
                lnGrandBalTotal = lnTotBalTotal = lnGrandTotGroPay = lnTotTotGroPay = lnGrandBalGroPay = lnTotBalGroPay = 0;
                PrintHeader(tcClientcode, tcClientName, tcBrCode);
                if ((tnPageskip) == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    // The check runs before the row is written. The full page is closed with
                    // totals that leave out this row, and the row becomes the first line of the
                    // new page.
                    if (lnPlineno >= (lnPgbreak))
                    {
                        PrintForwarded((loDataRow["clnt_code"]).ToString(), (loDataRow["clnt_name"]).ToString(), "");
                        // The page number must go up before PrintHeader, because PrintHeader adds
                        // the GOING FORWARD line only when lnPageno is 2 or more.
                        lnPageno = lnPageno + 1;
                        PrintHeader((loDataRow["clnt_code"]).ToString(), (loDataRow["clnt_name"]).ToString(), "");
                    }
                    // This cell shows the balance part plus the total part and is blank only when
                    // both parts are zero. For example, 1500 and 250.5 give "1,750.50", while 5
                    // and -5 still print "0.00".
                    if ((Convert.ToDouble(loDataRow["lnbal_gro_amt"])) == 0d && (Convert.ToDouble(loDataRow["lntot_gro_amt"])) == 0d)
                        lcGroAmount = "";
                    else
                        lcGroAmount = Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_gro_amt"])) + (Convert.ToDouble(loDataRow["lntot_gro_amt"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    if ((Convert.ToDouble(loDataRow["lntot_gro_typ"])) == 0d && (Convert.ToDouble(loDataRow["lnbal_gro_typ"])) == 0d)
                        lcGroType = "";
                    else
                        lcGroType = Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_typ"])) + (Convert.ToDouble(loDataRow["lnbal_gro_typ"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    if ((Convert.ToDouble(loDataRow["lntot_gro_adv"])) == 0d && (Convert.ToDouble(loDataRow["lnbal_gro_adv"])) == 0d)
                        lcGroAdvance = "";
                    else
                        lcGroAdvance = Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_adv"])) + (Convert.ToDouble(loDataRow["lnbal_gro_adv"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // Single-value cells are blank when the value is zero and otherwise use the
                    // same grouped two-decimal format.
                    if ((Convert.ToDouble(loDataRow["lnbal_gro_pay"])) == 0d)
                        lcBalGroPay = "";
                    else
                        lcBalGroPay = Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_gro_pay"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    if ((Convert.ToDouble(loDataRow["lntot_gro_pay"])) == 0d)
                        lcTotGroPay = "";
                    else
                        lcTotGroPay = Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_pay"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    if ((Convert.ToDouble(loDataRow["lnbal_gro_rem"])) == 0d)
                        lcBalGroRem = "";
                    else
                        lcBalGroRem = Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_gro_rem"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    if ((Convert.ToDouble(loDataRow["lnbal_total"])) == 0d)
                        lcBalTotal = "";
                    else
                        lcBalTotal = Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_total"]))).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                    // The client code is padded or cut to exactly 11 characters and the name to
                    // 30, so the amount columns start at position 41 in both layouts.
                    String lcPrintLine1 = String.Empty;
                    // Firm 006 prints the reserve amount as its raw trimmed text, without number
                    // formatting, in place of the two payment columns.
                    if (CurrUserObj.FirmNumber == "006")
                    {
                        lcPrintLine1 = (loDataRow["clnt_code"]).ToString().Trim().PadRight(11).Substring(0, 11) + (loDataRow["clnt_name"]).ToString().Trim().PadRight(30).Substring(0, 30) + lcBalGroRem.PadLeft(13) + lcBalTotal.PadLeft(13) + lcGroAmount.PadLeft(16) + lcGroType.PadLeft(16) + lcGroAdvance.PadLeft(16) + (loDataRow["lner_res_amt"]).ToString().Trim().PadLeft(16) + "    ";
                    }
                    else
                    {
                        lcPrintLine1 = (loDataRow["clnt_code"]).ToString().Trim().PadRight(11).Substring(0, 11) + (loDataRow["clnt_name"]).ToString().Trim().PadRight(30).Substring(0, 30) + lcBalGroRem.PadLeft(13) + lcBalTotal.PadLeft(13) + lcGroAmount.PadLeft(16) + lcGroType.PadLeft(16) + lcGroAdvance.PadLeft(16) + lcTotGroPay.PadLeft(17) + lcBalGroPay.PadLeft(16) + "    ";
                    }
                    WritetoFile(lnSameLine, lcPrintLine1);
                    // Counts this row toward the page-break limit checked at the top of the loop.
                    lnPlineno++;
                    // Sums use the raw values, so cells left blank above still add 0. The combined
                    // columns add both parts, just as their cells did.
                    lnGrandBalGroRem += Convert.ToDouble(loDataRow["lnbal_gro_rem"]);
                    lnTotBalGroRem += Convert.ToDouble(loDataRow["lnbal_gro_rem"]);
                    lnGrandBalTotal += Convert.ToDouble(loDataRow["lnbal_total"]);
                    lnTotBalTotal += Convert.ToDouble(loDataRow["lnbal_total"]);
                    lnGrandTotGroPay += Convert.ToDouble(loDataRow["lntot_gro_pay"]);
                    lnTotTotGroPay += Convert.ToDouble(loDataRow["lntot_gro_pay"]);
                    lnGrandBalGroPay += Convert.ToDouble(loDataRow["lnbal_gro_pay"]);
                    lnTotBalGroPay += Convert.ToDouble(loDataRow["lnbal_gro_pay"]);
                    lnGrandGroAmount += Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_gro_amt"])) + (Convert.ToDouble(loDataRow["lntot_gro_amt"])));
                    lnTotGroAmount += Convert.ToDouble((Convert.ToDouble(loDataRow["lnbal_gro_amt"])) + (Convert.ToDouble(loDataRow["lntot_gro_amt"])));
                    lnGrandGroType += Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_typ"])) + (Convert.ToDouble(loDataRow["lnbal_gro_typ"])));
                    lnTotGroType += Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_typ"])) + (Convert.ToDouble(loDataRow["lnbal_gro_typ"])));
                    lnGrandGroAdvance += Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_adv"])) + (Convert.ToDouble(loDataRow["lnbal_gro_adv"])));
                    lnTotGroAdvance += Convert.ToDouble((Convert.ToDouble(loDataRow["lntot_gro_adv"])) + (Convert.ToDouble(loDataRow["lnbal_gro_adv"])));
                }
                String lcPrintLine = "";
                // After the last row, both total lines print the running sums. Unlike row cells, a
                // zero total prints as 0.00.
                WritetoFile(1, new String('-', 150));
                lcPrintLine = "GRAND TOTALS :" + lnGrandBalGroRem.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(44) + lnGrandBalTotal.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + (lnGrandGroAmount).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroType).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroAdvance).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnGrandTotGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) + lnGrandBalGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new String('-', 150));
                WritetoFile(1, new String('-', 150));
                // Carries the same sums as GRAND TOTALS, in a wider layout with six-space gaps
                // between the columns.
                lcPrintLine = "TOTALS :" + lnTotBalGroRem.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(38) + "      " + lnTotBalTotal.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12) + "      " + lnTotGroAmount.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "      " + lnTotGroType.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) + "      " + lnTotGroAdvance.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(19) + "      " + lnTotTotGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) + "      " + lnTotBalGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new String('-', 150) + "   ");
                WritetoFile(1, lcInitstring1);
            }
            // The writer is flushed and closed once, after every copy has been written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Builds and prints the page heading, then sets the line counter to the lines the heading
        /// uses. None of the three parameters is read.
        /// </summary>
        private void PrintHeader(string vClientCode, string vClientName, string vBranchCode)
        {
            DateTime ldYDate;
            lcReportNo = lcReportNo;
            // Only report numbers 018 and 019 set a heading; any other number keeps the previous
            // lcReportHeading.
            switch (lcReportNo)
            {
                case "018":
                    lcReportHeading = "CURRENT UNDUE - ACTIVE FORTHCOMING INSTALLMENTS REPORT";
                    break;
                case "019":
                    lcReportHeading = "CURRENT UNDUE - PENDING FORTHCOMING INSTALLMENTS REPORT";
                    break;
            }
            lcReportnumber = "Rep No: " + lcReportNo;
            // Empty filters show as "All" on the heading. The value is written back to the base
            // fields, so later pages see "All" as well.
            if (tcExchangecode == string.Empty)
                tcExchangecode = "All";
            else
                tcExchangecode = tcExchangecode;
            if (tcZonecode == string.Empty)
                tcZonecode = "All";
            else
                tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty)
                tcRegioncode = "All";
            else
                tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty)
                tcBranchcode = "All";
            else
                tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty)
                tcProductcode = "All";
            else
                tcProductcode = tcProductcode;
            if (tcBalanceCheck == string.Empty)
                tcBalanceCheck = "Y";
            else
                tcBalanceCheck = tcBalanceCheck;

            switch (lcReportNo)
            {
                case "018":
                case "019":
                    // The date range text is rebuilt only for 018 and 019. Because it is rebuilt
                    // here, the options text appended on page 1 is not doubled when a new copy
                    // starts.
                    lcDateFrom = "Date Range From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + "    ";
                    break;
            }

            // Moves the end date itself forward off a weekend, so later calls start from the moved
            // date; a Saturday end date becomes Monday. DayOfWeek.ToString gives the English enum
            // names whatever the culture.
            while (tdEnddate.DayOfWeek.ToString().ToUpper() == "SATURDAY" || tdEnddate.DayOfWeek.ToString().ToUpper() == "SUNDAY")
            {
                tdEnddate = tdEnddate.AddDays(1);
            }

            // Each step moves one day and then skips weekend days, which gives the next three
            // weekdays. A Friday end date gives Monday, Tuesday and Wednesday; a Saturday end
            // date, moved to Monday, gives Tuesday, Wednesday and Thursday.
            ldYDate = tdEnddate.AddDays(1);
            for (; ldYDate.DayOfWeek.ToString().ToUpper() == "SATURDAY" || ldYDate.DayOfWeek.ToString().ToUpper() == "SUNDAY"; ldYDate = ldYDate.AddDays(1))
            {
            }

            System.DateTime M1Date = ldYDate;
            ldYDate = ldYDate.AddDays(1);
            for (; ldYDate.DayOfWeek.ToString().ToUpper() == "SATURDAY" || ldYDate.DayOfWeek.ToString().ToUpper() == "SUNDAY"; ldYDate = ldYDate.AddDays(1))
            {
            }

            System.DateTime M2Date = ldYDate;
            ldYDate = ldYDate.AddDays(1);
            for (; ldYDate.DayOfWeek.ToString().ToUpper() == "SATURDAY" || ldYDate.DayOfWeek.ToString().ToUpper() == "SUNDAY"; ldYDate = ldYDate.AddDays(1))
            {
            }

            System.DateTime M3Date = ldYDate;

            // The selected options appear only on the first page of each copy.
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + "     Selected Option/s : Exchange Code: " + tcExchangecode + "   Zone Code: " + tcZonecode + "  Region Code: " + tcRegioncode + "    ";
                lcDateFrom = lcDateFrom + "  Branch Code: " + tcBranchcode + ",  Product Code: " + tcProductcode + ",  Credit Clerk: " + tcFirmCode + "     Balance Check: " + tcBalanceCheck;
            }

            if (CurrUserObj.FirmNumber == "006")
            {
                lcDataHeading = "    Client ID   Client Name                    ";
                // ToShortDateString uses the current culture, unlike the fixed dd/MM/yyyy format
                // in the date range.
                lcDataHeading = lcDataHeading + "       Total-Due     Bal-Due    Due as at " + M1Date.ToShortDateString() + "   Due as at " + M2Date.ToShortDateString() + "    Due as at " + M3Date.ToShortDateString() + "      Reserve";
            }
            else
            {
                lcDataHeading = "    Client ID   Client Name                    ";
                lcDataHeading = lcDataHeading + "       Total-Due     Bal-Due    Due as at " + M1Date.ToShortDateString() + "   Due as at " + M2Date.ToShortDateString() + "    Due as at " + M3Date.ToShortDateString() + "      Legal Fees    Unused Ins.";
            }

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);

            // From page 2 on, the running totals are repeated under the heading, matching the
            // GRAND TOTALS line that PrintForwarded printed at the foot of the previous page.
            if (lnPageno >= 2)
            {
                lcPrintLine = "GOING FORWARD :" + lnGrandBalGroRem.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(43) + lnGrandBalTotal.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + (lnGrandGroAmount).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroType).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroAdvance).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnGrandTotGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) + lnGrandBalGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
                WritetoFile(1, lcPrintLine);
            }
            // The heading counts as 12 lines plus lnExtraline, so extra heading lines leave fewer
            // rows before lnPgbreak.
            lnPlineno = 12 + lnExtraline;
        }
        /// <summary>
        /// Prints the totals so far at the foot of the page and passes them to GetPageBreak with
        /// width 150 to end the page. The parameters are not read.
        /// </summary>
        private void PrintForwarded(string vClientCode, string vClientName, string vBranchCode)
        {
            lcPrintLine = "GRAND TOTALS :" + lnGrandBalGroRem.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(44) + lnGrandBalTotal.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + (lnGrandGroAmount).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroType).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + (lnGrandGroAdvance).ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16) + lnGrandTotGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17) + lnGrandBalGroPay.ToString("###,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
            GetPageBreak(lcPrintLine, 150, true);
        }
    }
}
