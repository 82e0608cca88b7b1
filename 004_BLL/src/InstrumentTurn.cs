/*
 * Writes a fixed-width text report of settlement turnover for each client, with opening balance,
 * receipts, issues and closing balance figures per row and a grand total line at the end. Ledger
 * takes its printing state and helpers from DosPrinting. PrintBody drives the whole run: it calls
 * ReportHeaderPrintSettleturn at the start of each copy and again after each page break, and calls
 * ReportFooterSattleturn just before a page break. The running totals are fields shared by
 * PrintBody and the footer, and they are reset only when a copy starts. PrintBody flushes and
 * closes the writer SW at the end, so it finishes the output.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;

public class InstrumentTurn
{
    /// <summary>
    /// Report printer for the settlement turn ledger. Call PrintBody once with the prepared rows;
    /// it prints every copy and then closes the writer.
    /// </summary>
    public class Ledger:DosPrinting
    {

        /// <summary>
        /// Hidden from debugger variable windows, so the CurrUserObj property is what a debugger
        /// shows instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        public int tnOptionselect;



        private string lcTotalRecords;
        private string lcTotaLEntries;
        private string lcRate;
        /// <summary>
        /// Running totals for the grand total line and the page footers. PrintBody zeroes them at
        /// the start of each copy and adds to them for every row; a page break does not reset them.
        /// </summary>
        private double lcTotalQty=0;
        private double lcTotalBags=0;
        private double lcTotalTons=0;
        private double lcTotalQuintals=0;
        private double lcTotalAmount=0;
        private double lctotalSales=0;
        private string tcSarathiproduct="";
        private string tcProducttype="";
        private string lcTurnat = "";
        /// <summary>
        /// Stores the user object, which PrintBody later passes to GetRundate.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public void PrintBody(DataTable loDataTable)
        {
           

            // These two calls come before the copy loop, so every copy shares the same option and
            // run-date settings.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);



            // Prints the whole report tnTotcopies times. If that is zero or negative, nothing is
            // printed, but SW is still flushed and closed below.
            for (var i = 0; i <= tnTotcopies - 1; i++)
            {

                // The page counters and totals are reset for each copy. Without this, a second
                // copy would carry on the page numbers and add its totals onto the first copy's
                // totals.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                lcTotalBags = 0;
                lcTotalTons = 0;
                lcTotalQuintals = 0;
                lcTotalQty = 0;
                lcTotalAmount = 0;
                lctotalSales = 0;
                ReportHeaderPrintSettleturn(tcClientcode, tcClientName, tcBrCode);

                foreach (DataRow Dr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;


                    // ReportHeaderPrintSettleturn sets lnPlineno to the header height and each row
                    // adds one. When the count reaches lnPgbreak, the footer prints the running
                    // totals so far, the page number goes up, and a new header is printed before
                    // this row is written.
                    if (lnPlineno >= lnPgbreak)
                    {
                        ReportFooterSattleturn(Dr["clientcode"].ToString(), Dr["clientname"].ToString(), "");

                        lnPageno = (lnPageno + 1);
                        ReportHeaderPrintSettleturn(Dr["clientcode"].ToString(), Dr["clientname"].ToString(), "");
                    }

                    string lcOpeningBalAmt = string.Empty;
                    string lcOpeningQty = string.Empty;
                    string lcOpeningbranQty = string.Empty;
                    string lcOpeningbranBags = string.Empty;
                    string lcOpeningbranTons = string.Empty;
                    string lcOpeningbranQuin = string.Empty;
                    string lcOpeningRate = string.Empty;
                    string lcOpeningLotsize = string.Empty;
                    string lcReceiptsBags = string.Empty;
                    string lcReceipttQty = string.Empty;
                    string lcReceiptsTons = string.Empty; 
                    string lcReceiptsQuin = string.Empty;
                    string lcIssuesBags = string.Empty;
                    string lcIssuesQty = string.Empty;
                    string lcIssuesTons = string.Empty;
                    string lcIssuesQuin = string.Empty;
                    string lcClosingRate = string.Empty;
                    string lcClosingLotsize = string.Empty;
                    string lcClosingbalBags = string.Empty;
                    string lcClosingbalQty = string.Empty;
                    string lcClosingbalTons = string.Empty;
                    string lcClosingbalQuin = string.Empty;
                    string lcClosingBalAmt = string.Empty;

                    double OB = 0;
                    double closingBal = 0;




                    // Each numeric column is turned into text the same way: an exact 0 becomes an
                    // empty string so the cell prints blank, and any other value is formatted with
                    // tcAmtFormat in the invariant culture. A very small nonzero value such as
                    // 0.0001 is not blanked, even if the format shows it as zero.
                    if (System.Convert.ToDouble(Dr["OpeningBags"]) == 0.00)
                    {
                        lcOpeningbranBags = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["OpeningBags"]);
                        lcOpeningbranBags = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["opTons"]) == 0.00)
                    {
                        lcOpeningbranTons = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["opTons"]);
                        lcOpeningbranTons = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["opQuintals"]) == 0.00)
                    {
                        lcOpeningbranQuin = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["opQuintals"]);
                        lcOpeningbranQuin = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["OpeningQty"]) == 0.00)
                    {
                        lcOpeningQty = "";
                    }
                    else
                    {
                        OB= System.Convert.ToDouble(Dr["OpeningQty"]);
                        lcOpeningQty = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["opRate"]) == 0.00)
                    {
                        lcOpeningRate = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["opRate"]);
                        lcOpeningRate = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["opLotsize"]) == 0.00)
                    {
                        lcOpeningLotsize = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["opLotsize"]);
                        lcOpeningLotsize = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["OpeningAmt"]) == 0.00)
                    {
                        lcOpeningBalAmt = "";
                    }
                    else
                    {
                        OB = System.Convert.ToDouble(Dr["OpeningAmt"]);
                        lcOpeningBalAmt = OB.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["RecBags"]) == 0.00)
                    {
                        lcReceiptsBags = "";
                    }
                    else
                    {

                        lcReceiptsBags = System.Convert.ToDouble(Dr["RecBags"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["RecTons"]) == 0.00)
                    {
                        lcReceiptsTons = "";
                    }
                    else
                    {

                        lcReceiptsTons = System.Convert.ToDouble(Dr["RecTons"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["RecQuin"]) == 0.00)
                    {
                        lcReceiptsQuin = "";
                    }
                    else
                    {

                        lcReceiptsQuin = System.Convert.ToDouble(Dr["RecQuin"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["RecQty"]) == 0.00)
                    {
                        lcReceipttQty = "";
                    }
                    else
                    {

                        lcReceipttQty = System.Convert.ToDouble(Dr["RecQty"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    if (System.Convert.ToDouble(Dr["IssBags"]) == 0.00)
                    {
                        lcIssuesBags = "";
                    }
                    else
                    {
                        lcIssuesBags = System.Convert.ToDouble(Dr["IssBags"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["IssTons"]) == 0.00)
                    {
                        lcIssuesTons = "";
                    }
                    else
                    {
                        lcIssuesTons = System.Convert.ToDouble(Dr["IssTons"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["IssQuin"]) == 0.00)
                    {
                        lcIssuesQuin = "";
                    }
                    else
                    {
                        lcIssuesQuin = System.Convert.ToDouble(Dr["IssQuin"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["IssQty"]) == 0.00)
                    {
                        lcIssuesQty = "";
                    }
                    else
                    {

                        lcIssuesQty = System.Convert.ToDouble(Dr["IssQty"]).ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    // closingBal plays the same role for the closing columns that OB plays for the
                    // opening ones. It only holds the last parsed value and is not used after
                    // formatting.
                    if (System.Convert.ToDouble(Dr["clRate"]) == 0.00)
                    {
                        lcClosingRate = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clRate"]);
                        lcClosingRate = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["clLotsize"]) == 0.00)
                    {
                        lcClosingLotsize = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clLotsize"]);
                        lcClosingLotsize = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["ClAmount"]) == 0.00)
                    {
                        lcClosingBalAmt = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["ClAmount"]);
                        lcClosingBalAmt = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["clBags"]) == 0.00)
                    {
                        lcClosingbalBags = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clBags"]);
                        lcClosingbalBags = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["clTons"]) == 0.00)
                    {
                        lcClosingbalTons = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clTons"]);
                        lcClosingbalTons = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["clQuin"]) == 0.00)
                    {
                        lcClosingbalQuin = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clQuin"]);
                        lcClosingbalQuin = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }
                    if (System.Convert.ToDouble(Dr["clQty"]) == 0.00)
                    {
                        lcClosingbalQty = "";
                    }
                    else
                    {
                        closingBal = System.Convert.ToDouble(Dr["clQty"]);
                        lcClosingbalQty = closingBal.ToString(tcAmtFormat, CultureInfo.InvariantCulture);
                    }

                    // Builds one row by right-aligning each cell in its fixed width. Client code
                    // is cut or padded to exactly 10 characters and the name to 30, so the numbers
                    // start at character 40. With values that fit their widths, opening bags end
                    // at column 53, tons at 67, quintals at 80 and quantity at 95. The issues bags
                    // cell is padded to 53, which leaves the gap after receipts quantity. PadLeft
                    // never shortens text, so a value wider than its width pushes every later cell
                    // to the right.
                    string lcPrintLine = Dr["clientcode"].ToString().Trim().PadRight(10).Substring(0, 10) + Dr["clientname"].ToString().Trim().PadRight(30).Substring(0, 30) + lcOpeningbranBags.PadLeft(13) + lcOpeningbranTons.PadLeft(14) + lcOpeningbranQuin.PadLeft(13) + lcOpeningQty.PadLeft(15) + lcOpeningRate.PadLeft(15) + lcOpeningLotsize.PadLeft(15) + lcOpeningBalAmt.PadLeft(15) + lcReceiptsBags.PadLeft(15) + lcReceiptsTons.PadLeft(15) + lcReceiptsQuin.PadLeft(15)
                        + lcReceipttQty.PadLeft(15) + "" + lcIssuesBags.PadLeft(53) + lcIssuesTons.PadLeft(14)+  lcIssuesQuin.PadLeft(13) + lcIssuesQty.PadLeft(15)
                        + lcClosingRate.PadLeft(15) + lcClosingLotsize.PadLeft(15) + lcClosingBalAmt.PadLeft(15) + lcClosingbalBags.PadLeft(15) + lcClosingbalTons.PadLeft(15) + lcClosingbalQuin.PadLeft(15) + lcClosingbalQty.PadLeft(15) + "";
                    WritetoFile(1, lcPrintLine);


                    // Each total adds two columns from the row: bags add opening plus issues, tons
                    // and quintals do the same, quantity adds opening plus issue quantity, amount
                    // adds opening plus closing amount, and sales add receipt quantity plus
                    // closing quantity. These sums are the figures that the total line and the
                    // page footers print.
                    lcTotalBags += System.Convert.ToDouble(Dr["OpeningBags"]) + System.Convert.ToDouble(Dr["IssBags"]);
                    lcTotalTons += System.Convert.ToDouble(Dr["opTons"]) + System.Convert.ToDouble(Dr["IssTons"]);
                    lcTotalQuintals += System.Convert.ToDouble(Dr["opQuintals"]) + System.Convert.ToDouble(Dr["IssQuin"]);
                    lcTotalQty += System.Convert.ToDouble(Dr["OpeningQty"]) + System.Convert.ToDouble(Dr["IssQty"]);
                    lcTotalAmount += System.Convert.ToDouble(Dr["OpeningAmt"]) + System.Convert.ToDouble(Dr["ClAmount"]);
                    lctotalSales += System.Convert.ToDouble(Dr["RecQty"]) + System.Convert.ToDouble(Dr["clQty"]);








                    // Counts the printed row toward the page-break check at the top of the loop.
                    lnPlineno += 1;
                }
                // Closes each copy with a 200-dash rule, the grand total line, another rule, and
                // lcInitstring1.
                WritetoFile(1, new string('-', 200));
                // This assigns the class-level lcPrintLine, not the row loop's local of the same
                // name, which is out of scope here. Its offsets match the page footer: TOTAL fills
                // 41 characters, bags end at column 86, tons at 100, quintals at 114, quantity at
                // 129, amount at 173 and sales at 233.
                lcPrintLine = "TOTAL".PadRight(41) + lcTotalBags.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(45) + lcTotalTons.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(14) + lcTotalQuintals.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(14) +lcTotalQty.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(15) + lcTotalAmount.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(44)
                    + lctotalSales.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(60);
                    WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 200) + "");
                WritetoFile(1, lcInitstring1);
            }



            // The writer is flushed and closed only after all copies are written. Anything written
            // to SW after this returns would fail, so PrintBody cannot be run twice on the same
            // writer.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Builds the heading text and prints it through GetHeading with a width of 200. The
        /// heading text does not depend on the three parameters passed in.
        /// </summary>
        private void ReportHeaderPrintSettleturn(string lcClientcode, string lcClientName, string lcbranch)
        {

            string lcExtenseLine = string.Empty;
            // An empty filter field is replaced in place with an "All ..." label, so the heading's
            // filter list never shows an empty value. Because the fields themselves change, later
            // header calls and anything else that reads them afterwards see the label instead of
            // an empty string.
            if (tcExchangecode == string.Empty)
                tcExchangecode = "All Exchanges";
            else
                tcExchangecode = tcExchangecode;
            if (tcBooktypecode == string.Empty)
                tcBooktypecode = "All Book Types";
            else
                tcBooktypecode = tcBooktypecode;
            if (tcZonecode == string.Empty)
                tcZonecode = "All Zones";
            else
                tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty)
                tcRegioncode = "All Regions";
            else
                tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty)
                tcBranchcode = "All Branches";
            else
                tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty)
                tcProductcode = "All Products";
            else
                tcProductcode = tcProductcode;
            // This runs after the substitution above, so the settlement range is added only when a
            // specific exchange code was set. Example: with the exchange left empty,
            // tcExchangecode becomes "All Exchanges" and no settlement text is added.
            if (tcExchangecode != "All Exchanges")
            {
                lcExtenseLine = "  And  Settlement  Date  " + tnSettleFrom.ToString() + "  To  " + tnSettleTo.ToString();
            }

            lcReportHeading = "LEDGER - SETTLEMENT TURN";
            // The gaps between the group titles are fixed runs of spaces that place each title
            // over its block of columns in the row lines.
            lcDataHeading = "CLIENT" + new string(' ', 35) + "OPENING BALANCE" + new string(' ', 13) + "RECEIPTS" + new string(' ', 42) + "ISSUES" + new string(' ', 30) + "CLOSING BALANCE" ;

            // The dates use the dd-MMM-yyyy format without a culture, so the month abbreviation
            // follows the current culture, unlike the numbers, which use the invariant culture.
            lcDateFrom = "For Date Between(" + tdStartdate.ToString("dd-MMM-yyyy") + " To " + tdEnddate.ToString("dd-MMM-yyyy") + ") For" + " Exchange=>" + tcExchangecode + " BookType=>" + tcBooktypecode + " Zone=>" + tcZonecode + " Region=>" + tcRegioncode + " Branch=>" + tcBranchcode + " Cl.Firm=>" + tcFirmCode + " Product=>" + tcProductcode + "" + lcExtenseLine;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 200, true, true, false, false);
            // Starts the line count below the header, which takes 12 lines plus lnExtraline.
            // PrintBody compares this count with lnPgbreak to decide when to break the page.
            lnPlineno = 12 + lnExtraline;



        }

        // Report Footer

        private void ReportFooterSattleturn(string lcClientcode, string lcClientName,string lcbranch)
        {


            // Uses the same offsets as the grand total line in PrintBody. It is prefixed with
            // lcCpi12 and lcCondensemode, which are joined in front of the TOTAL text.
            lcPrintLine = lcCpi12 + lcCondensemode + "TOTAL".PadRight(41) + lcTotalBags.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(45) + lcTotalTons.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(14) + lcTotalQuintals.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(14) + lcTotalQty.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(15) + lcTotalAmount.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(44)
                    + lctotalSales.ToString(tcAmtFormat, CultureInfo.InvariantCulture).PadLeft(60);
            GetPageBreak(lcPrintLine, 200, true);
        }
    }
    
}
