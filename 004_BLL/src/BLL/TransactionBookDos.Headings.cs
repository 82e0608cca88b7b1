/*
 * Builds the heading strings for each transaction register layout, and prints the page break that
 * closes a page, picking the layout by a transaction-type code. SetTransactionHeadings fills
 * lcReportnumber, lcReportHeading, lcDataHeading and lcDateFrom, passes them to the base
 * GetHeading, then resets the line counter. PrintTransactionPageBreak passes lcPrintLine to the
 * base GetPageBreak. Each type code gives the same numeric argument to both calls, so a new type
 * needs a branch in each method with the same value. Amount1 and Amount2 are only read here, for
 * the SJBO footer line.
 */
using Model;
namespace BLL
{
    using System;

    public partial class TransactionBookDos : DosPrinting
    {
        /// <summary>
        /// Left-hand total on the SJBO page-break line, right-aligned to end at character 143.
        /// </summary>
        private double Amount1;
        /// <summary>
        /// Right-hand SJBO total, right-aligned in a 13-character field straight after Amount1.
        /// </summary>
        private double Amount2;

        /// <summary>
        /// TransactionType must match one code exactly, including case, to pick a branch. Only SJBO
        /// uses tcLedgerType and groupcodes. An unmatched code sets no heading and calls nothing,
        /// but lnPlineno is still reset at the end.
        /// </summary>
        private void SetTransactionHeadings(string TransactionType, string tcLedgerType = "", string groupcodes = "")
        {
            // The first four codes (H, B, PJBO, SJBO) put lcCondensemode codes before their text,
            // set a report number, take the date from tdMarketdate and pass true as the third flag
            // to GetHeading. The register codes after them use an empty report number, tdStartdate
            // and false, and set lnExtraline themselves.
            if (TransactionType == "H")
            {
                base.lcReportnumber = "JBO";
                this.lcReportHeading = this.lcCondensemode + "JOURNAL BOOK";
                this.lcDataHeading = this.lcCondensemode + "Date      Particulars    " + this.lcCondensemode + "        V-No.  Typ  Debit       Credit" + this.lcCondensemode + "      Jur.No";
                // In a custom format "/" is the current culture's date separator, so the printed
                // date can use another separator character under a different culture.
                this.lcDateFrom = this.lcCondensemode + "DATE FROM :" + this.tdMarketdate.ToString("dd/MM/yyyy") + "  Trans No:" + this.tcTransactioncode;
                // 0x9c must stay equal to the value PrintTransactionPageBreak passes for H.
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x9c, true, true, false, false);
            }
            else if (TransactionType == "B")
            {
                base.lcReportnumber = "CBO";
                this.lcReportHeading = this.lcCondensemode + "CASH/BANK BOOK";
                // Unlike H, this heading is also prefixed with lcCpi12, and no condense codes are
                // placed between its column labels.
                this.lcDataHeading = this.lcCpi12 + this.lcCondensemode + "Date      Particulars    " + "        V-No.  Typ  DR         Cr" + "         Jur.No";
                this.lcDateFrom = this.lcCondensemode + "DATE FROM :" + this.tdMarketdate.ToString("dd/MM/yyyy") + "  Trans No:" + this.tcTransactioncode;
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0xad, true, true, false, false);
            }
            else if (TransactionType == "PJBO")
            {
                base.lcReportnumber = "PJBO";
                this.lcReportHeading = this.lcCondensemode + "PURCHASE BILL JOURNAL BOOK";
                this.lcDataHeading = this.lcCpi12 + this.lcCondensemode + "Date    Particulars          " + " BillNo. Lrno Booking  Typ   Amount" + this.lcCpi12 + this.lcCondensemode + "  TxM OT Exp  IC  GST   TmC Tot Amt  Biltype Jur.No";
                this.lcDateFrom = this.lcCondensemode + "DATE FROM :" + this.tdMarketdate.ToString("dd/MM/yyyy") + "  Trans No:" + this.tcTransactioncode;
                // PJBO passes the largest value, 0x100, and passes the same value at its page
                // break.
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x100, true, true, false, false);
            }
            else if (TransactionType == "SJBO")
            {
                base.lcReportnumber = "SJBO";
                this.lcReportHeading = this.lcCondensemode + "SALES BILL JOURNAL BOOK";
                this.lcDataHeading = this.lcCondensemode + "Date    Particulars          " + " BillNo. Lrno   Booking   Typ   Amount" + "  TxM OT Exp  IC  GST   TmC Tot Amt  Biltype Jur.No" + "Customer-Code.  " + "GstinNo";
                // SJBO drops the Trans No. A carriage return starts the second part, then
                // groupcodes and tcLedgerType follow, both empty unless the caller supplies them.
                this.lcDateFrom = this.lcCondensemode + "DATE FROM :" + this.tdMarketdate.ToString("dd/MM/yyyy") + "\r" + this.lcCondensemode + groupcodes + "  " + tcLedgerType;
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x9c, true, true, false, false);
            }
            else if (TransactionType == "JBO")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "Journal Voucher Register Report";
                this.lcDataHeading = "Date      Particulars    " + "    " + "    V-No.  Typ    Debit        Credit";
                // The "Between" variants (JBO, PaymentTransactionJBOT, SJEO, CPLXSJBOT) print both
                // tdStartdate and tdEnddate. The "DATE FROM" register variants print only
                // tdStartdate.
                this.lcDateFrom = "Between " + this.tdStartdate.ToString("dd/MM/yyyy") + "  and  " + this.tdEnddate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x6d, true, false, false, false);
                // JBO counts three extra heading lines. Every other register code counts four.
                this.lnExtraline = 3;
            }
            else if (TransactionType == "BJO")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "Cash/Bank Voucher Register Report";
                this.lcDataHeading = "Date    Particulars    " + "    " + "     V-No.  Typ    Debit         Credit";
                this.lcDateFrom = "DATE FROM :" + this.tdStartdate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x97, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "PJBOT")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "Purchase Bill Journal Register Report";
                this.lcDataHeading = "Date   Particulars       " + "       Bill No.  Lrno   Booking   Typ    Amount" + " Tax  IC  GST  TcM  Total Amt" + "    Jur.No.";
                this.lcDateFrom = "DATE FROM :" + this.tdStartdate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x54, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "SJBOT")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "Sales Bill Journal Register Report";
                this.lcDataHeading = "Date   Particulars    " + "      Bill No.  Lrno    Booking  Typ     Amount" + " Tax  IC   GST  TcM  Total Amt" + "    Jur.No.";
                this.lcDateFrom = "DATE FROM :" + this.tdStartdate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x9a, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "PaymentTransactionJBOT")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "PaymentTransaction Journal Register Report";
                this.lcDataHeading = "Date   Particulars    " + "     V No.  Type  Debit         Credit" + " Hsn               IGST   SGST  CGST   TcM  Total Amt" + "    Jur.No.";
                this.lcDateFrom = "Between " + this.tdStartdate.ToString("dd/MM/yyyy") + "  and  " + this.tdEnddate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x97, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "CBJBOT")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "CreditBill Journal Register Report";
                this.lcDataHeading = "Date   Particulars    " + "      Bill No.   Lrno    Booking  Typ     Amount" + " Tax   TcM  Total Amt" + "     Jur.No.";
                this.lcDateFrom = "DATE FROM :" + this.tdStartdate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x9a, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "SJEO")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "Supplementry Journal Entry Report";
                this.lcDataHeading = "Date   Particulars    " + "      Bill No.  Lrno   Booking  Typ     Amount" + " Tax  IC  GST  TcM  Total Amt" + "     Jur.No.";
                this.lcDateFrom = "Between " + this.tdStartdate.ToString("dd/MM/yyyy") + "  and  " + this.tdEnddate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x66, true, false, false, false);
                this.lnExtraline = 4;
            }
            else if (TransactionType == "CPLXSJBOT")
            {
                base.lcReportnumber = "";
                this.lcReportHeading = "CompLex Sales Bill Journal Register Report";
                this.lcDataHeading = "Date    Particulars      " + "    Bill No.  Lrno   Booking  Exp    GST            Bill Amount " + "              Jur.No.";
                this.lcDateFrom = "Between " + this.tdStartdate.ToString("dd/MM/yyyy") + "  and  " + this.tdEnddate.ToString("dd/MM/yyyy");
                base.GetHeading(base.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 0x97, true, false, false, false);
                this.lnExtraline = 4;
            }
            // The line counter starts below the heading: 12 + 3 = 15 for JBO and 16 for the other
            // register codes. H, B, PJBO, SJBO and unknown codes leave lnExtraline unchanged, so
            // their start line depends on whatever value it held before.
            base.lnPlineno = 12 + this.lnExtraline;
        }


        /// <summary>
        /// Ends a page using the same number that code's heading used. The ifs are independent, but
        /// the codes are all distinct, so at most one runs. An unknown code prints nothing.
        /// </summary>
        private void PrintTransactionPageBreak(string TransactionType)
        {
            if (TransactionType == "JBO")
            {
                // Only JBO turns a null, empty or whitespace-only lcPrintLine into string.Empty
                // before passing it on. The other codes pass lcPrintLine unchanged.
                base.GetPageBreak(string.IsNullOrWhiteSpace(base.lcPrintLine) ? string.Empty : base.lcPrintLine, 0x6d, true);
            }
            if (TransactionType == "BJO")
            {
                base.GetPageBreak(this.lcPrintLine, 0x97, true);
            }
            if (TransactionType == "SJBO")
            {
                // SJBO overwrites lcPrintLine with a totals line. N2 with InvariantCulture adds
                // comma grouping and two decimals, so 1234.5 becomes "1,234.50", padded left to
                // 143 characters. Amount2 is then padded to 13, giving 156 characters, equal to
                // the 0x9c passed below.
                this.lcPrintLine = this.Amount1.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(0x8f) + this.Amount2.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13);
                base.GetPageBreak(this.lcPrintLine, 0x9c, true);
            }
            if (TransactionType == "H")
            {
                base.GetPageBreak(this.lcPrintLine, 0x9c, true);
            }
            if (TransactionType == "B")
            {
                base.GetPageBreak(this.lcPrintLine, 0xad, true);
            }
            if (TransactionType == "PJBO")
            {
                base.GetPageBreak(this.lcPrintLine, 0x100, true);
            }
            if (TransactionType == "PJBOT")
            {
                base.GetPageBreak(this.lcPrintLine, 0x54, true);
            }
            if (TransactionType == "PaymentTransactionJBOT")
            {
                base.GetPageBreak(this.lcPrintLine, 0x97, true);
            }
            if (TransactionType == "CBJBOT")
            {
                base.GetPageBreak(this.lcPrintLine, 0x9a, true);
            }
            if (TransactionType == "SJEO")
            {
                base.GetPageBreak(this.lcPrintLine, 0x66, true);
            }
            if (TransactionType == "SJBOT")
            {
                base.GetPageBreak(this.lcPrintLine, 0x9a, true);
            }
            if (TransactionType == "CPLXSJBOT")
            {
                base.GetPageBreak(this.lcPrintLine, 0x97, true);
            }
        }
    }
}
