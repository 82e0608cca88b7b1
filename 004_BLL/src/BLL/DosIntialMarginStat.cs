/*
 * Writes an initial margin statement as fixed-width text: for each copy and each distinct client
 * code, it prints a client title block and then up to eight sections (positions, mapped-account
 * margin balances, span and limits, collateral detail, span MVM margin, transactions, notional and
 * P&L detail, net open stock). Each section draws on its own list, filtered by the trimmed client
 * code, and is skipped when that filter finds nothing. Every section prints a header and one
 * padded row per record; all but net open stock also print a totals footer between dash rules.
 * Line and page state lives in inherited counters: WritingOrSkipping checks the line counter, and
 * when a page fills it closes the page with fPrintendingline and reprints the client title through
 * fPrinttitle. PrintBody ends by flushing and closing SW after every copy has been written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data;
using Model;
using System.Web;
using System.DirectoryServices;
using System.Net.Mail;
using System.Collections;
using System.Globalization;


namespace BLL
{
    /// <summary>
    /// Inherits the writer SW, the line counter lnPlineno, the page number lnPageno, the page limit
    /// lnPgbreak and the print prefixes lcCondensemode and lcCpi12 from DosPrinting, and uses them
    /// directly. Only the notional totals and the line buffers are kept here.
    /// </summary>
    public class DosIntialMarginStat : DosPrinting
    {
        /// <summary>
        /// Set once by the constructor and used only as the argument to GetRundate at the start of
        /// PrintBody.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Shared buffer for the line being built. Each section overwrites it before every write,
        /// so its value never carries meaning from one write to the next.
        /// </summary>
        private string cPrintline = string.Empty;
        /// <summary>
        /// Holds the total notional and P&amp;L line of the position section. It is built after the
        /// rows so that the CR or DR label can be chosen from the net.
        /// </summary>
        private string ccTotalNotionalline = string.Empty;
        /// <summary>
        /// Running sums for the position section, kept as fields rather than locals. They are set
        /// back to zero after each client's position footer, so one client's amounts never reach
        /// the next client's total.
        /// </summary>
        private double? cn_NotionalPLSum = 0;
        private double? cn_NotioLossSum = 0;
        private double? cn_NotioProfitSum = 0;
        public DosIntialMarginStat(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Each list argument holds rows for many clients, and a row is matched to a client by
        /// trimming both codes, so "A1 " and "A1" count as the same client. _ClientMaster supplies
        /// the title details. Pagebrk equal to 1 starts each client after the first on a new page;
        /// any other value lets clients run on one after another, separated only by the title block
        /// that fPrinttitle prints for each client.
        /// </summary>
        public void PrintBody(List<getClientlisttable> _ClientMaster,List<modIntialMargStatPosition> _BillAcDet,
        List<modIntialMargStatColl> _MarAccDetails, List<modSpanUtiSC> _TotMargLimit, List<modIntialMargStatCollShare> _Collateral,
        List<modIntialMarginStatement> _SpanMVM, List<modIntialMargStatTransaction> _Transaction,
        List<modIntialMargStatOsDetails> _NotonalPL, List<modBullbearSC> _NetOS, int Pagebrk)
        {
            // Both setup calls run once, before any copy is written; the second gets the user
            // given at construction.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Makes one full pass over all clients per copy. When tnTotcopies is zero or less the
            // body never runs, and only the closing line and print line at the end are written.
            for (int lnCopyno = 0; lnCopyno <= tnTotcopies - 1; lnCopyno++)
            {
                // From the second copy on, the previous copy's last page is closed before the
                // counters below restart.
                if (lnCopyno > 0)
                {
                    fPrintendingline();
                }
                this.lnPlineno = 0;
                this.lnPageno = 1;
                this.tnPageskip = 0;
                this.llBottomconfirmation = false;
                // Code of the previous client. It stays empty until the first client of this copy
                // has been seen.
                string lcOwncode = String.Empty;

                // Keeps one record per client code, compared after trimming, and takes the first
                // record in list order for the title. A code repeated in _ClientMaster therefore
                // prints once per copy.
                IEnumerable<getClientlisttable> Client_list = _ClientMaster
                    .GroupBy(g => g.OOWNCODE.Trim())
                    .Select(g => g.First());

                foreach (var client in Client_list)
                {
                    // Page breaks between clients happen only when Pagebrk is 1; otherwise
                    // lcOwncode is never set and stays empty.
                    if (Pagebrk == 1)
                    {
                        // The first client of a copy opens no extra page, because the copy already
                        // starts on page 1. Each later client gets a page break, a reset counter
                        // and a page number raised by one before its title is printed.
                        if (lcOwncode != string.Empty)
                        {
                            if (lcOwncode != client.OOWNCODE)
                            {
                                GetPageBreak(lcPrintLine, 156, true);
                                this.lnPlineno = 0;
                                this.lnPageno = this.lnPageno + 1;
                            }
                        }
                        lcOwncode = client.OOWNCODE;
                    }

                    // The title is written for every client, whatever Pagebrk is, and it sets the
                    // line counter itself.
                    fPrinttitle(client, 0);

                    // Each section below is written only when its list holds at least one row for
                    // this client. A section with no rows leaves nothing behind, not even its
                    // header.
                    if (_BillAcDet.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "POSITION STATEMENT:";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno += 2;

                        var req_Data = _BillAcDet.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            // The amount goes through a string, so an empty conversion result is
                            // read as 0.00 instead of failing. For example, an amount of 1250.5
                            // becomes "1250.5" and then 1250.5 again.
                            string TotalPMR = Convert.ToString(row.nAmount);
                            string Credit = string.Empty;
                            string Debit = string.Empty;
                            double? Total_PMR = Convert.ToDouble(TotalPMR == "" ? "0.00" : TotalPMR);
                            // A positive amount fills the credit column and the profit sum. A
                            // negative one fills the debit column, shown without its sign, and the
                            // loss sum. An amount of exactly zero leaves both columns blank and
                            // changes no sum.
                            if (Total_PMR > 0)
                            {
                                this.cn_NotionalPLSum = cn_NotionalPLSum + Total_PMR;
                                Credit = Math.Abs(Convert.ToDouble(Total_PMR)).ToString("N2", CultureInfo.InvariantCulture);
                                this.cn_NotioProfitSum = cn_NotioProfitSum + Total_PMR;
                            }
                            else if (Total_PMR < 0)
                            {
                                this.cn_NotionalPLSum = cn_NotionalPLSum + Total_PMR;
                                Debit = Math.Abs(Convert.ToDouble(Total_PMR)).ToString("N2", CultureInfo.InvariantCulture);
                                this.cn_NotioLossSum = cn_NotioLossSum + Total_PMR;
                            }

                            // The page check runs before each row, so a row is never written once
                            // the counter has reached the page limit.
                            WritingOrSkipping(client, 57);
                            // PadRight(n).Substring(0, n) fixes each text column at n characters:
                            // "NSE" becomes "NSE  ", and a description longer than 20 characters
                            // is cut to 20. Amounts use PadLeft to right-align in 16 characters.
                            cPrintline = lcCondensemode
                                + row.cExchange.PadRight(5).Substring(0, 5) + " " + "|" + " "
                                + row.cDescription.PadRight(20).Substring(0, 20) + " " + "|" + " "
                                + Credit.ToString().PadLeft(16).Substring(0, 16) + " " + "|" + " "
                                + Debit.ToString().PadLeft(16).Substring(0, 16) + " " + "|"
                                ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno += 1;
                        }

                        // for _BillAcDet data
                        this.cn_NotionalPLSum = Math.Abs(Convert.ToDouble(cn_NotioProfitSum)) - Math.Abs(Convert.ToDouble(cn_NotioLossSum));
                        WritetoFile(1, lcCondensemode + new string('-', 61));
                        // The net has just been recomputed as the absolute profit sum minus the
                        // absolute loss sum, replacing the running sum from the loop. A positive
                        // net is labelled CR and anything else DR. Rows of 500, -200 and -100 give
                        // 500 - 300 = 200, printed as "CR" and "200.00" padded to 11. Rows of -500
                        // and 200 give -300, printed as DR 300.00. A net of zero prints as DR
                        // 0.00.
                        if (cn_NotionalPLSum >0) {
                            ccTotalNotionalline = lcCondensemode + "TOTAL NOTIONAL & PL  CR" + Math.Abs(Convert.ToDouble(this.cn_NotionalPLSum)).ToString("N2", CultureInfo.InvariantCulture).PadLeft(11);
                        }else{
                            ccTotalNotionalline = lcCondensemode + "TOTAL NOTIONAL & PL  DR" + Math.Abs(Convert.ToDouble(this.cn_NotionalPLSum)).ToString("N2", CultureInfo.InvariantCulture).PadLeft(11);
                        }
                        // Clearing all three sums here, after they have fed the total line, keeps
                        // the position totals per client, since these fields are shared across
                        // clients and copies.
                        this.cn_NotionalPLSum = this.cn_NotioLossSum = this.cn_NotioProfitSum = 0;
                        WritetoFile(1, ccTotalNotionalline);
                        WritetoFile(1, lcCondensemode + new string('-', 57));
                        // The counter moves by four for the whole footer block in one step. The
                        // footer lines are written without their own page check, so the check
                        // after them decides whether the next section starts on a new page.
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 57);
                    }

                    if (_MarAccDetails.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "MARGIN BALANCES AS PER YOUR MAPPED ACCOUNT DETAILS:";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno += 2;

                        // Column totals for this client only; as locals they start at zero for
                        // each client.
                        double cn_NetEst = 0;
                        double cn_Othernetest = 0;
                        double cn_Runningest = 0;
                        double cn_Otherrunningest = 0;
                        var req_Data = _MarAccDetails.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim());
                        foreach (modIntialMargStatColl row in req_Data)
                        {
                            WritingOrSkipping(client, 81);
                            // A value equal to zero prints as a blank column instead of 0.00.
                            // Numbers are right-aligned with PadLeft and then cut with Substring
                            // from the left, so a value wider than its column loses its rightmost
                            // characters.
                            cPrintline = lcCondensemode
                                        + row.cExchcode.PadRight(5).Substring(0, 5) + " " + "|" + " "
                                        + ((row.nEstvalue.Equals(0)) ? "" : Convert.ToDouble(row.nEstvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(19).Substring(0, 19) + " " + "|" + " "
                                        + ((row.nOthvalue.Equals(0)) ? "" : Convert.ToDouble(row.nOthvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + ((row.nEstrunning.Equals(0)) ? "" : Convert.ToDouble(row.nEstrunning).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(20).Substring(0, 20) + " " + "|" + " "
                                        + ((row.nOthrunning.Equals(0)) ? "" : Convert.ToDouble(row.nOthrunning).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(16).Substring(0, 16) + " " + "|"
                                        ;
                            ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno += 1;
                            // The sums take every row, including rows shown blank because their
                            // values are zero.
                            cn_NetEst += row.nEstvalue;
                            cn_Othernetest += row.nOthvalue;
                            cn_Runningest += row.nEstrunning;
                            cn_Otherrunningest += row.nOthrunning;
                        }

                        WritetoFile(1, lcCondensemode + new string('-', 81));
                        // Grand totals follow the same rule as the rows: a total of zero leaves
                        // its column blank.
                        cPrintline = lcCondensemode
                            + "GRAND TOTAL".PadRight(18) + "|"
                            + ((cn_NetEst.Equals(0)) ? "" : cn_NetEst.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(25) + " " + "|"
                            + ((cn_Othernetest.Equals(0)) ? "" : cn_Othernetest.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15) + " " + "|"
                            + ((cn_Runningest.Equals(0)) ? "" : cn_Runningest.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(21) + " " + "|"
                            + ((cn_Otherrunningest.Equals(0)) ? "" : cn_Otherrunningest.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(19) + " " + "|"
                            ;
                        WritetoFile(1, cPrintline);
                        WritetoFile(1, lcCondensemode + new string('-', 81));
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 81);
                    }

                    // Rows here are matched on CCLIENTCODE. The collateral and financing amounts
                    // print with four decimals (N4), and the other amounts with two.
                    if (_TotMargLimit.Where(o => o.CCLIENTCODE.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "SPAN UTILIZED WITH ADDL. SECURITY COLLATERAL & MARGIN LIMITS:";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno += 2;

                        double cn_TotalSpanMargin = 0;
                        double cn_MarginAmt = 0;
                        double cn_CashCurrent = 0;
                        double cn_SpanRequirement = 0;
                        double cn_FinAmt = 0;
                        double cn_TotalFinAmt = 0;

                        var req_Data = _TotMargLimit.Where(o => o.CCLIENTCODE.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 88);
                            cPrintline = lcCondensemode
                                        + row.CEXCHCODE.PadRight(5).Substring(0, 5) + " " + "|" + " "
                                        + ((row.NSPANMARGIN.Equals(0)) ? "" : Convert.ToDouble(row.NSPANMARGIN).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(17).Substring(0, 17) + " " + "|" + " "
                                        + ((row.NTOTALCOLLATERAL.Equals(0)) ? "" : Convert.ToDouble(row.NTOTALCOLLATERAL).ToString("N4", CultureInfo.InvariantCulture)).PadLeft(20).Substring(0, 20) + " " + "|" + " "
                                        + ((row.NMARGINAMOUNT.Equals(0)) ? "" : Convert.ToDouble(row.NMARGINAMOUNT).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + ((row.NSPANREQUIREMENT.Equals(0)) ? "" : Convert.ToDouble(row.NSPANREQUIREMENT).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(21).Substring(0, 21) + " " + "|" + " "
                                        + ((row.NFINAMT.Equals(0)) ? "" : Convert.ToDouble(row.NFINAMT).ToString("N4", CultureInfo.InvariantCulture)).PadLeft(23).Substring(0, 23) + " " + "|" + " "
                                        + ((row.NNETFINBALANCE.Equals(0)) ? "" : Convert.ToDouble(row.NNETFINBALANCE).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(21).Substring(0, 21) + " " + "|"
                                        ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;
                            // The collateral column is summed into cn_CashCurrent, which the total
                            // line prints second, in the same order as in the rows.
                            cn_TotalSpanMargin += row.NSPANMARGIN;
                            cn_MarginAmt += row.NMARGINAMOUNT;
                            cn_CashCurrent += row.NTOTALCOLLATERAL;
                            cn_SpanRequirement += row.NSPANREQUIREMENT;
                            cn_FinAmt += row.NFINAMT;
                            cn_TotalFinAmt += row.NNETFINBALANCE;
                        }
                        WritetoFile(1, lcCondensemode + new string('-', 88));
                        // The label "TOTAL" is written straight before the first total, with no
                        // separator. The pad widths here differ from the row widths, so the totals
                        // are placed by these widths alone.
                        cPrintline = lcCondensemode
                                        + "TOTAL" + (cn_TotalSpanMargin.Equals(0) ? "" : cn_TotalSpanMargin.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(23) + " "
                                        + "|" + (cn_CashCurrent.Equals(0) ? "" : cn_CashCurrent.ToString("N4", CultureInfo.InvariantCulture)).PadLeft(20) + " " + "|"
                                        + (cn_MarginAmt.Equals(0) ? "" : cn_MarginAmt.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15) + " " + "|"
                                        + (cn_SpanRequirement.Equals(0) ? "" : cn_SpanRequirement.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(21) + " " + "|"
                                        + (cn_FinAmt.Equals(0) ? "" : cn_FinAmt.ToString("N4", CultureInfo.InvariantCulture)).PadLeft(23) + " " + "|"
                                        + (cn_TotalFinAmt.Equals(0) ? "" : cn_TotalFinAmt.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(21) + " " + "|"
                                        ;
                        WritetoFile(1, cPrintline);
                        WritetoFile(1, lcCondensemode + new string('-', 108));
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 108);
                    }


                    // Collateral rows are matched on cOowncode, and only their market value is
                    // totalled.
                    if (_Collateral.Where(o => o.cOowncode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "ADDL. SECURITY COLLATERAL DETAIL:";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno = this.lnPlineno + 2;
                        double cn_Amount = 0;

                        var req_Data = _Collateral.Where(o => o.cOowncode.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 100);
                            // Quantity prints with no decimals (N0). A missing expiry date prints
                            // as a blank ten-character column, and a present one as dd/MM/yyyy.
                            cPrintline = lcCondensemode
                                        + row.cScripcode.PadRight(10).Substring(0, 10) + " " + "|" + " "
                                        + row.cScripname.PadRight(19).Substring(0, 19) + " " + "|" + " "
                                        + ((row.nQuantity.Equals(0)) ? "" : Convert.ToDouble(row.nQuantity).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(13).Substring(0, 13) + " " + "|" + " "
                                        + ((row.nHaircut.Equals(0)) ? "" : Convert.ToDouble(row.nHaircut).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.nMarketrate.Equals(0)) ? "" : Convert.ToDouble(row.nMarketrate).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + ((row.nMarketvalue.Equals(0)) ? "" : Convert.ToDouble(row.nMarketvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + (row.dExpirydate == null ? " " : Convert.ToDateTime(row.dExpirydate).ToString("dd/MM/yyyy")).PadRight(10).Substring(0, 10) + " " + "|"
                                        ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;
                            cn_Amount += row.nMarketvalue;
                        }
                        WritetoFile(1, lcCondensemode + new string('-', 100));
                        // The collateral total has no label: it is the market-value sum
                        // right-aligned in 87 characters, or only spaces when the sum is zero.
                        cPrintline = lcCondensemode + (cn_Amount.Equals(0) ? "" : cn_Amount.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(87);
                        WritetoFile(1, cPrintline);
                        WritetoFile(1, lcCondensemode + new string('-', 100));
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 100);
                    }

                    // Span MVM rows are matched on cclientcode. Their span, MVM and total margins
                    // are summed into the three totals printed on one line.
                    if (_SpanMVM.Where(o => o.cclientcode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "SPAN MVM MARGIN INFORMATION:";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno = this.lnPlineno + 2;

                        double cn_TotalSpanMargin = 0;
                        double cn_TotalMarginAmt = 0;
                        double cn_NetMargin = 0;
                        var req_Data = _SpanMVM.Where(o => o.cclientcode.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 85);
                            cPrintline = lcCondensemode
                                        + row.cexchcode.PadRight(5).Substring(0, 5) + " " + "|" + " "
                                        + row.cscripcode.PadRight(10).Substring(0, 10) + " " + "|" + " "
                                        + row.cshortscrip.PadRight(20).Substring(0, 20) + " " + "|" + " "
                                        + ((row.nspanmargin.Equals(0)) ? "" : Convert.ToDouble(row.nspanmargin).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(16).Substring(0, 16) + " " + "|" + " "
                                        + ((row.nmvmmargin.Equals(0)) ? "" : Convert.ToDouble(row.nmvmmargin).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(16).Substring(0, 16) + " " + "|" + " "
                                        + ((row.ntotalmargin.Equals(0)) ? "" : Convert.ToDouble(row.ntotalmargin).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|"
                                        ;
                            ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;
                            cn_TotalSpanMargin += row.nspanmargin;
                            cn_TotalMarginAmt += row.nmvmmargin;
                            cn_NetMargin += row.ntotalmargin;
                        }
                        WritetoFile(1, lcCondensemode + new string('-', 85));
                        cPrintline = lcCondensemode + "TOTAL" + (cn_TotalSpanMargin.Equals(0) ? "" : cn_TotalSpanMargin.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(19)
                                                     + " " + "|" + (cn_TotalMarginAmt.Equals(0) ? "" : cn_TotalMarginAmt.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(17)
                                                     + " " + "|" + (cn_NetMargin.Equals(0) ? "" : cn_NetMargin.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(16) + " " + "|"
                                                     ;
                        WritetoFile(1, cPrintline);
                        // The closing rule of this section ends with an extra carriage return.
                        WritetoFile(1, lcCondensemode + new string('-', 85) + "\r");
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 85);
                    }

                    // Transaction rows are written with lcCpi12 as well as lcCondensemode in
                    // front, on a 161-character layout.
                    if (_Transaction.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "TRANSACTIONS DETAILS";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno = this.lnPlineno + 2;
                        IEnumerable<modIntialMargStatTransaction> req_Data = _Transaction.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim());
                        double tot = 0;
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 161);
                            // The strike price column is six characters wide, so 1234.5 formats as
                            // "1,234.50" and Substring keeps only "1,234.".
                            cPrintline = lcCpi12
                                        + lcCondensemode
                                        + row.cScripcode.PadRight(10).Substring(0, 10) + " " + "|" + " "
                                        + row.cScripname.PadRight(18).Substring(0, 18) + " " + "|" + " "
                                        + ((row.nStrikeprice.Equals(0)) ? "" : Convert.ToDouble(row.nStrikeprice).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(6).Substring(0, 6) + " " + "|" + " "
                                        + row.cOptiontype.PadRight(2).Substring(0, 2) + " " + "|" + " "
                                        + (row.dExpirydate == null ? " " : Convert.ToDateTime(row.dExpirydate).ToString("dd/MM/yyyy")).PadRight(10).Substring(0, 10) + " " + "|" + " "
                                        + row.cOptiontype.PadRight(16).Substring(0, 16) + " " + "|" + " "
                                        + row.cTradenumber.PadRight(16).Substring(0, 16) + " " + "|" + " "
                                        + row.cTradetime.PadRight(8).Substring(0, 8) + " " + "|" + " "
                                        + ((row.nQuantity.Equals(0)) ? "" : Convert.ToDouble(row.nQuantity).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(8).Substring(0, 8) + " " + "|" + " "
                                        + row.cSaudatype.PadRight(2).Substring(0, 2) + " " + "|" + " "
                                        + ((row.nMarketrate.Equals(0)) ? "" : Convert.ToDouble(row.nMarketrate).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + ((row.nFinalrate.Equals(0)) ? "" : Convert.ToDouble(row.nFinalrate).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(15).Substring(0, 15) + " " + "|" + " "
                                        + ((row.nBrokerage.Equals(0)) ? "" : Convert.ToDouble(row.nBrokerage).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.nAmount.Equals(0)) ? "" : Convert.ToDouble(row.nAmount).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|"
                                        ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;
                            tot += row.nAmount;
                        }
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 161));
                        // Only the amount column is totalled. The total line pads "TOTAL" to 17
                        // characters and right-aligns the sum in the next 142.
                        cPrintline = lcCpi12 + lcCondensemode + "TOTAL".PadRight(17) + (tot.Equals(0) ? "" : tot.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(142);
                        WritetoFile(1, cPrintline);
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 161));
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 161);

                    }

                    // Notional and P&L rows use the widest layout, 181 characters. The header
                    // carries the lcCpi12 and lcCondensemode prefixes twice, around a carriage
                    // return.
                    if (_NotonalPL.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = lcCpi12 + lcCondensemode + "NOTIONAL & PROFIT LOSS DETAILS" + "\r" + lcCpi12 + lcCondensemode + "";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno = this.lnPlineno + 2;

                        double cn_totPurchvalue = 0;
                        double cn_TotalSale = 0;
                        double cn_Prolossum = 0;
                        IEnumerable<modIntialMargStatOsDetails> req_Data = _NotonalPL.Where(o => o.cClientcode.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 181);
                            // The expiry here is formatted as an abbreviated month and a two-digit
                            // year ("MMM-yy") and cut to six characters; there is no null branch
                            // here. Quantities use N0 and values N2.
                            cPrintline = lcCpi12
                                        + lcCondensemode
                                        + row.cScripcode.PadRight(10).Substring(0, 10) + " " + "|" + " "
                                        + row.cScripname.PadRight(18).Substring(0, 18) + " " + "|" + " "
                                        + ((row.nStrikeprice.Equals(0)) ? "" : Convert.ToDouble(row.nStrikeprice).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(9).Substring(0, 9) + " " + "|" + " "
                                        + row.cOptiontype.PadRight(2).Substring(0, 2) + " " + "|" + " "
                                        + row.dexpirydate.ToString("MMM-yy").PadRight(6).Substring(0, 6) + " " + "|" + " "
                                        + ((row.nPurchqty.Equals(0)) ? "" : Convert.ToDouble(row.nPurchqty).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(9).Substring(0, 9) + " " + "|" + " "
                                        + ((row.nPurchvalue.Equals(0)) ? "" : Convert.ToDouble(row.nPurchvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(11).Substring(0, 11) + " " + "|" + " "
                                        + ((row.nPurchavg.Equals(0)) ? "" : Convert.ToDouble(row.nPurchavg).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(11).Substring(0, 11) + " " + "|" + " "
                                        + ((row.nSalesqty.Equals(0)) ? "" : Convert.ToDouble(row.nSalesqty).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(7).Substring(0, 7) + " " + "|" + " "
                                        + ((row.nSalesvalue.Equals(0)) ? "" : Convert.ToDouble(row.nSalesvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.nSalesavg.Equals(0)) ? "" : Convert.ToDouble(row.nSalesavg).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(11).Substring(0, 11) + " " + "|" + " "
                                        + ((row.nNetqty.Equals(0)) ? "" : Convert.ToDouble(row.nNetqty).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(8).Substring(0, 8) + " " + "|" + " "
                                        + ((row.nNetvalue.Equals(0)) ? "" : Convert.ToDouble(row.nNetvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(11).Substring(0, 11) + " " + "|" + " "
                                        + ((row.nNetaverage.Equals(0)) ? "" : Convert.ToDouble(row.nNetaverage).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.nMarket.Equals(0)) ? "" : Convert.ToDouble(row.nMarket).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(8).Substring(0, 8) + " " + "|" + " "
                                        + ((row.nMarkvalue.Equals(0)) ? "" : Convert.ToDouble(row.nMarkvalue).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(12).Substring(0, 12) + " " + "|" + " "
                                        + ((row.nProloss.Equals(0)) ? "" : Convert.ToDouble(row.nProloss).ToString("N2", CultureInfo.InvariantCulture)).PadLeft(11).Substring(0, 11) + " " + "|"
                                        ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;

                            // Only purchase value, sales value and profit/loss are totalled. The
                            // footer places them with pad widths of 60, 31 and 78 after "TOTAL",
                            // which is padded to 11.
                            cn_totPurchvalue += row.nPurchvalue;
                            cn_TotalSale += row.nSalesvalue;
                            cn_Prolossum += row.nProloss;
                        }
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 181));
                        cPrintline = lcCpi12 + lcCondensemode + "TOTAL".PadRight(11)
                                    + (cn_totPurchvalue.Equals(0) ? "" : cn_totPurchvalue.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(60)
                                    + " " + (cn_TotalSale.Equals(0) ? "" : cn_TotalSale.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(31)
                                    + " " + (cn_Prolossum.Equals(0) ? "" : cn_Prolossum.ToString("N2", CultureInfo.InvariantCulture)).PadLeft(78)
                                    ;
                        WritetoFile(1, cPrintline);
                        WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 181));
                        this.lnPlineno = this.lnPlineno + 4;
                        WritingOrSkipping(client, 181);
                    }

                    // Net open stock rows are matched on CCLIENTCODE and have no totals footer or
                    // dash rules. The header line ends with a carriage return and moves the
                    // counter by three.
                    if (_NetOS.Where(o => o.CCLIENTCODE.Trim() == client.OOWNCODE.Trim()).Count() > 0)
                    {
                        cPrintline = "NET OPEN STOCK AS ON : " + "\r";
                        WritetoFile(lnSameLine, cPrintline);
                        this.lnPlineno += 3;

                        var req_Data = _NetOS.Where(o => o.CCLIENTCODE.Trim() == client.OOWNCODE.Trim());
                        foreach (var row in req_Data)
                        {
                            WritingOrSkipping(client, 35);
                            // Each of the four position counts prints with no decimals in a
                            // ten-character column, and is blank when zero.
                            cPrintline = lcCondensemode
                                        + row.CUNDERLYING.PadRight(18).Substring(0, 18) + " " + "|" + " "
                                        + ((row.NBULLFUTPOSITION.Equals(0)) ? "" : Convert.ToDouble(row.NBULLFUTPOSITION).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.NBULLOPTPOSITION.Equals(0)) ? "" : Convert.ToDouble(row.NBULLOPTPOSITION).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.NBEARFUTPOSITION.Equals(0)) ? "" : Convert.ToDouble(row.NBEARFUTPOSITION).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        + ((row.NBEAROPTPOSITION.Equals(0)) ? "" : Convert.ToDouble(row.NBEAROPTPOSITION).ToString("N0", CultureInfo.InvariantCulture)).PadLeft(10).Substring(0, 10) + " " + "|" + " "
                                        ;
                            WritetoFile(lnSameLine, cPrintline);
                            this.lnPlineno = this.lnPlineno + 1;
                        }
                        // With no footer to follow, this check after the last row closes a full
                        // page and reprints this client's title before the next client begins.
                        WritingOrSkipping(client, 35);
                    }
                }
            }
            // After all copies, the last page is closed and the print line is written once more;
            // then the writer is flushed and closed.
            fPrintendingline();
            WritetoFile(1, lcPrintLine);
            SW.Flush();
            SW.Close();
        }
        //print functions


        private void WritingOrSkipping(getClientlisttable Client, int pnHeight)
        {
            // Called before rows and after section footers; a page counts as full once the counter
            // reaches lnPgbreak. It then closes the page, advances the page number and reprints
            // this client's title, which replaces the zeroed counter with the title height.
            if (this.lnPlineno >= this.lnPgbreak)
            {
                this.lnPlineno = 0;
                fPrintendingline();
                this.lnPageno += 1;
                fPrinttitle(Client, pnHeight);
            }
        }

        private void fPrintendingline()
        {
            // Page ends from WritingOrSkipping, between copies and at the very end all go through
            // this call. The client page break in PrintBody calls GetPageBreak directly with the
            // same arguments.
            GetPageBreak(lcPrintLine, 156, true);
        }

        /// <summary>
        /// Builds the title block from the client record and hands it to GetHeading as one string,
        /// with carriage returns between its lines. Those lines hold the account and UCC code,
        /// three address lines, then city with pin, state and country, then the exchange code and
        /// tdStartdate as dd/MM/yyyy.
        /// </summary>
        private void fPrinttitle(getClientlisttable Client, int pnHeight)
        {
            lcReportnumber = "157";
            lcReportHeading = lcCondensemode + "Initial Margin Statement Report";
            lcDateFrom = lcCondensemode + "Account No " + Client.FIBSACCT + "  UCC Code " + Client.OOWNCODE + " \r";
            lcDateFrom = lcDateFrom + Client.Address1 + "\r";
            lcDateFrom = lcDateFrom + Client.Address2 + "\r";
            lcDateFrom = lcDateFrom + Client.Address3 + "\r";
            lcDateFrom = lcDateFrom + Client.CityName + " " + Client.PinCode + " " + Client.State + " " + Client.Country + "\r";
            lcDateFrom = lcDateFrom + "EXCHANGE :" + tcExchangecode + "    Client Report TILL : " + this.tdStartdate.ToString("dd/MM/yyyy") + " " + " ";
            GetHeading(lcReportnumber, lcReportHeading, "", lcDateFrom, 156, true, false,
                false, false);
            lnPlineno = 12 + lnExtraline;

        }
    }
}
