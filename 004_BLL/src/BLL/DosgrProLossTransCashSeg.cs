/*
 * Writes a fixed-width profit and loss report for cash segment rows to the print output inherited
 * from DosPrinting, in one of five layouts chosen by an option string "1" to "5". PrintBody groups
 * the rows by script code (options "1" and "5") or by client code (the rest), writes a header per
 * group, then one padded, pipe-separated detail line per row, and keeps running sums as it goes.
 * GetDisplayHeading and GetPageBreak1 branch on the same option and read the same sum fields, and
 * all three share the page line counter lnPlineno that decides when a page break is due. Options
 * "3" and "4" print a subtotal per script inside each client and a Grand Total per client; options
 * "1", "2" and "5" carry four sums that appear in total lines and page footers. The whole body is
 * repeated tnTotcopies times, and the output is flushed and closed once at the end.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// Keeps all report state in instance fields that PrintBody and its helpers read and change in
    /// place, and PrintBody ends by flushing and closing SW.
    /// </summary>
    public class DosgrProLossTransCashSeg : DosPrinting
    {
        /// <summary>
        /// Set by the constructor and used only to pass to GetRundate.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Option copied from PrintBody's Option. Every branch compares it with "1" to "5" by exact
        /// string equality, so any other value, including one with spaces, matches no layout.
        /// </summary>
        string lnoption = string.Empty;
        /// <summary>
        /// Last detail or subtotal text built. It outlives each row, because GetPageBreak1 reads it
        /// for options "3" and "4" to decide whether a page-closing rule is written.
        /// </summary>
        string PrintLine = string.Empty;
        string Header = string.Empty;
        /// <summary>
        /// In option "4" this sums strike prices. In options "1", "2" and "5" it sums NPURCHVALUE,
        /// and the next three fields sum NSALESVALUE, NPROLOSS and NOVERALLPRLO, in that order,
        /// regardless of the field names.
        /// </summary>
        double lnStrikePriceTotal = 0;
        /// <summary>
        /// In options "3" and "4" these per-script sums take buy quantity, buy net rate, bought
        /// amount, sell quantity, sell net rate, sales amount and profit/loss, in that order, and
        /// are cleared after each script's subtotal.
        /// </summary>
        double lnPurchaseQtyTotal = 0;
        double lnPurchaseValueTotal = 0;
        double lnPurchaseAvgTotal = 0;
        double lnSaleQtyTotal = 0;
        double lnSaleValueTotal = 0;
        double lnSaleAvgTotal = 0;
        double lnProfitLossTotal = 0;
        /// <summary>
        /// Per-client sums of the script subtotals in options "3" and "4". They grow after each
        /// script and are cleared after the client's Grand Total line, so that total covers one
        /// client only.
        /// </summary>
        double lnPurchaseQtyGroupingTotal = 0;
        double lnPurchaseValueGroupingTotal = 0;
        double lnPurchaseAvgGroupingTotal = 0;
        double lnSaleQtyGroupingTotal = 0;
        double lnSaleValueGroupingTotal = 0;
        double lnSaleAvgGroupingTotal = 0;
        double lnProfitLossGroupingTotal = 0;



        /// <summary>
        /// Stores the user only. Report settings are read later, inside PrintBody.
        /// </summary>
        public DosgrProLossTransCashSeg(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;


        }
        /// <summary>
        /// Prints _DelSpec in layout Option. Rows are not sorted here: groups and rows come out in
        /// the order they first appear in the list, so the caller's ordering sets the report order.
        /// An empty list prints no groups, but options "2", "3" and "4" still print the heading and
        /// the others still get a closing page break per copy.
        /// </summary>
        public void PrintBody(List<Model.CashSegmentCostPriceSC> _DelSpec, string Option)
        {
            // Set before anything else, because GetDisplayHeading and GetPageBreak1 branch on it.
            lnoption = Option;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each pass writes one full copy. With tnTotcopies of 2, X takes 0 and 1. A value of 0
            // or less writes no body, but the output is still flushed and closed after the loop.
            for (int X = 0; X <= tnTotcopies - 1; X++)
            {


                // Counters restart per copy, so each copy begins at row 0 of page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                IEnumerable<Model.CashSegmentCostPriceSC> arrdelspec = new List<Model.CashSegmentCostPriceSC>();
                if (lnoption.Equals("1") || lnoption.Equals("5"))
                {
                    // Options "1" and "5" take one representative row per script code, and every other
                    // option takes one per client code. GroupBy keeps the order in which each key
                    // first appears, and each group has at least one row, so FirstOrDefault never
                    // yields null here.
                    arrdelspec = _DelSpec.GroupBy(x => x.CSCRIPCODE).Select(x => x.FirstOrDefault());
                }
                else
                    arrdelspec = _DelSpec.GroupBy(x => x.CCLIENTCODE).Select(x => x.FirstOrDefault());

                // Options "2", "3" and "4" print the page heading once before the first group.
                // Options "1" and "5" do it inside the loop, before their first script header.
                if (lnoption.Equals("2") || lnoption.Equals("3") || lnoption.Equals("4"))
                {
                    GetDisplayHeading();
                }

                // One pass per representative row, in first-appearance order.
                foreach (var item in arrdelspec)
                {
                    // Selects all rows sharing the representative's client code. For options "1"
                    // and "5" this subset is not used; the detail rows are taken by script code
                    // from the full list.
                    List<Model.CashSegmentCostPriceSC> tarrdelspec = _DelSpec.Where(c => c.CCLIENTCODE.Equals(item.CCLIENTCODE)).ToList();

                    // Client-wise layout: a client header, then that client's rows grouped by
                    // script, with each script closed by a subtotal block.
                    if (lnoption.Equals("3") || lnoption.Equals("4"))
                    {
                        // Bold header holding name, code, branch and term code, written with
                        // lnSameLine.
                        Header = Bold_On + "Client Name : " + item.CCLIENTNAME + " Client Code : " + item.CCLIENTCODE;
                        Header = Header + " Branch : " + item.CBRANCHCODE + " Term Code : " + item.CTERMCODE + Bold_Off + "";
                        WritetoFile(lnSameLine, Header);
                        // The header is counted as two rows on the page.
                        lnPlineno = lnPlineno + 2;


                        // One representative per script within this client, so each script gets
                        // its own subtotal block.
                        var arrtarrdelspec = tarrdelspec.GroupBy(x => x.CSCRIPCODE).Select(x => x.FirstOrDefault());

                        foreach (var tsitem in arrtarrdelspec)
                        {
                            // All of this client's rows for the script, in list order.
                            List<Model.CashSegmentCostPriceSC> tarrtarrdelspec = tarrdelspec.Where(c => c.CSCRIPCODE.Equals(tsitem.CSCRIPCODE)).ToList();

                            foreach (var item1 in tarrtarrdelspec)
                            {

                                // The page is closed once the counter reaches lnPgbreak.
                                // GetPageBreak1 closes the page, the page number rises, and
                                // GetDisplayHeading reprints the heading and resets lnPlineno to 5
                                // + lnExtraline. The check runs before the row is written.
                                if (!(lnPlineno < lnPgbreak))
                                {
                                    GetPageBreak1();
                                    lnPageno = lnPageno + 1;
                                    GetDisplayHeading();
                                }

                                // Cleared before each detail line is written.
                                llBottomconfirmation = false;
                                if (lnoption.Equals("3"))
                                {
                                    // Each cell is padded to a fixed width, then cut with
                                    // Substring to exactly that width, so a long value loses its
                                    // rightmost characters instead of shifting later columns. Zero
                                    // amounts print as blanks. Example: a buy quantity of 150
                                    // becomes "150.00", left-padded to 11 as five spaces plus the
                                    // number, and a 40-character script name keeps its first 30.
                                    // In the date format, "/" is replaced by the current culture's
                                    // date separator, and Replace removes a "-" separator.
                                    PrintLine = lcCpi12 + lcCondensemode +
                                            item1.DBUYDATE.ToString("dd/MM/yyyy").Replace("-", "").PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CSCRIPNAME).Trim().PadRight(30).Substring(0, 30) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBUYQUANTITY) != 0 ? Convert.ToDouble(item1.NBUYQUANTITY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBUYNETRATE) != 0 ? Convert.ToDouble(item1.NBUYNETRATE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBOUGHTAMT) != 0 ? Convert.ToDouble(item1.NBOUGHTAMT).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSELLQUANTITY) != 0 ? Convert.ToDouble(item1.NSELLQUANTITY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSELLNETRATE) != 0 ? Convert.ToDouble(item1.NSELLNETRATE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESAMT) != 0 ? Convert.ToDouble(item1.NSALESAMT).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            item1.DSELLDATE.ToString("dd/MM/yyyy").Replace("-", "").PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPROFITLOSS) != 0 ? Convert.ToDouble(item1.NPROFITLOSS).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(16).Substring(0, 16);
                                    // One row is counted per detail line.
                                    WritetoFile(lnSameLine, PrintLine);
                                    lnPlineno = lnPlineno + 1;
                                    // lnPurchaseValueTotal takes the buy net rate,
                                    // lnPurchaseAvgTotal the bought amount, lnSaleValueTotal the
                                    // sell net rate and lnSaleAvgTotal the sales amount. The
                                    // subtotal prints the quantity, amount and profit/loss sums.
                                    lnPurchaseQtyTotal = lnPurchaseQtyTotal + item1.NBUYQUANTITY;
                                    lnPurchaseValueTotal = lnPurchaseValueTotal + item1.NBUYNETRATE;
                                    lnPurchaseAvgTotal = lnPurchaseAvgTotal + item1.NBOUGHTAMT;
                                    lnSaleQtyTotal = lnSaleQtyTotal + item1.NSELLQUANTITY;
                                    lnSaleValueTotal = lnSaleValueTotal + item1.NSELLNETRATE;
                                    lnSaleAvgTotal = lnSaleAvgTotal + item1.NSALESAMT;
                                    lnProfitLossTotal = lnProfitLossTotal + item1.NPROFITLOSS;
                                }

                                else if (lnoption.Equals("4"))
                                {
                                    // Same cell rules as option "3", with strike price (11 wide)
                                    // and option type (2 wide) after the script name, and bought
                                    // amount, sell quantity, sales amount and profit/loss cells of
                                    // 14, 10, 14 and 14.
                                    PrintLine = lcCpi12 + lcCondensemode +
                                            item1.DBUYDATE.ToString("dd/MM/yyyy").Replace("-", "").PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CSCRIPNAME).Trim().PadRight(30).Substring(0, 30) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSTRIKEPRICE) != 0 ? Convert.ToDouble(item1.NSTRIKEPRICE).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(item1.OPTIONTYPE).Trim().PadRight(2).Substring(0, 2) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBUYQUANTITY) != 0 ? Convert.ToDouble(item1.NBUYQUANTITY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBUYNETRATE) != 0 ? Convert.ToDouble(item1.NBUYNETRATE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NBOUGHTAMT) != 0 ? Convert.ToDouble(item1.NBOUGHTAMT).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSELLQUANTITY) != 0 ? Convert.ToDouble(item1.NSELLQUANTITY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSELLNETRATE) != 0 ? Convert.ToDouble(item1.NSELLNETRATE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(15).Substring(0, 15) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESAMT) != 0 ? Convert.ToDouble(item1.NSALESAMT).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14) + " " + "| " +
                                            item1.DSELLDATE.ToString("dd/MM/yyyy").Replace("-", "").PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPROFITLOSS) != 0 ? Convert.ToDouble(item1.NPROFITLOSS).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14);
                                    WritetoFile(lnSameLine, PrintLine);
                                    lnPlineno = lnPlineno + 1;
                                    // Option "4" also sums strike prices, then the same seven
                                    // values as option "3".
                                    lnStrikePriceTotal = lnStrikePriceTotal + item1.NSTRIKEPRICE;
                                    lnPurchaseQtyTotal = lnPurchaseQtyTotal + item1.NBUYQUANTITY;
                                    lnPurchaseValueTotal = lnPurchaseValueTotal + item1.NBUYNETRATE;
                                    lnPurchaseAvgTotal = lnPurchaseAvgTotal + item1.NBOUGHTAMT;
                                    lnSaleQtyTotal = lnSaleQtyTotal + item1.NSELLQUANTITY;
                                    lnSaleValueTotal = lnSaleValueTotal + item1.NSELLNETRATE;
                                    lnSaleAvgTotal = lnSaleAvgTotal + item1.NSALESAMT;
                                    lnProfitLossTotal = lnProfitLossTotal + item1.NPROFITLOSS;
                                }


                            }

                            // The subtotal block is built as one string. It starts with a dash
                            // rule as wide as the layout, 181 for "4" and 175 otherwise; the bold
                            // totals and a second rule follow.
                            if (lnoption.Equals("4"))
                            {
                                PrintLine = new string('-', 181);
                            }
                            else
                            {
                                PrintLine = new string('-', 175);
                            }

                            if (lnoption.Equals("3"))
                            {
                                // Zero sums print as blanks. The PadLeft widths place each figure
                                // under its column. Example: a buy quantity subtotal of 300 prints
                                // as "300.00" after 50 spaces. string.Format here uses the current
                                // culture, while the detail cells use the invariant culture, so
                                // the decimal separator follows the machine's settings in this
                                // line.
                                PrintLine = PrintLine +
                                           Bold_On +
                                           lcCpi12 + lcCondensemode + "" +
                                           Convert.ToString(lnPurchaseQtyTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnPurchaseQtyTotal))).PadLeft(56) + "" +
                                           Convert.ToString(lnPurchaseAvgTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnPurchaseAvgTotal))).PadLeft(31) + "" +
                                           Convert.ToString(lnSaleQtyTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnSaleQtyTotal))).PadLeft(11) + "" +
                                           Convert.ToString(lnSaleAvgTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnSaleAvgTotal))).PadLeft(31) + "" +
                                           Convert.ToString(lnProfitLossTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnProfitLossTotal))).PadLeft(29) +
                                           Bold_Off;

                                // Adds this script's subtotals into the client's grouping sums
                                // before the subtotals are cleared below.
                                lnPurchaseQtyGroupingTotal = lnPurchaseQtyGroupingTotal + lnPurchaseQtyTotal;
                                lnPurchaseValueGroupingTotal = lnPurchaseValueGroupingTotal + lnPurchaseValueTotal;
                                lnPurchaseAvgGroupingTotal = lnPurchaseAvgGroupingTotal + lnPurchaseAvgTotal;
                                lnSaleQtyGroupingTotal = lnSaleQtyGroupingTotal + lnSaleQtyTotal;
                                lnSaleValueGroupingTotal = lnSaleValueGroupingTotal + lnSaleValueTotal;
                                lnSaleAvgGroupingTotal = lnSaleAvgGroupingTotal + lnSaleAvgTotal;
                                lnProfitLossGroupingTotal = lnProfitLossGroupingTotal + lnProfitLossTotal;

                            }

                            else if (lnoption.Equals("4"))
                            {
                                // Option "4" pads the first figure to 71 because the strike price
                                // and option type columns come before it. The other gaps are 30,
                                // 10, 30 and 25.
                                PrintLine = PrintLine +
                                           Bold_On + "" +
                                           Convert.ToString(lnPurchaseQtyTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnPurchaseQtyTotal))).PadLeft(71) + "" +
                                           Convert.ToString(lnPurchaseAvgTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnPurchaseAvgTotal))).PadLeft(30) + "" +
                                           Convert.ToString(lnSaleQtyTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnSaleQtyTotal))).PadLeft(10) + "" +
                                           Convert.ToString(lnSaleAvgTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnSaleAvgTotal))).PadLeft(30) + "" +
                                           Convert.ToString(lnProfitLossTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnProfitLossTotal))).PadLeft(25) +
                                           Bold_Off;

                                lnPurchaseQtyGroupingTotal = lnPurchaseQtyGroupingTotal + lnPurchaseQtyTotal;
                                lnPurchaseValueGroupingTotal = lnPurchaseValueGroupingTotal + lnPurchaseValueTotal;
                                lnPurchaseAvgGroupingTotal = lnPurchaseAvgGroupingTotal + lnPurchaseAvgTotal;
                                lnSaleQtyGroupingTotal = lnSaleQtyGroupingTotal + lnSaleQtyTotal;
                                lnSaleValueGroupingTotal = lnSaleValueGroupingTotal + lnSaleValueTotal;
                                lnSaleAvgGroupingTotal = lnSaleAvgGroupingTotal + lnSaleAvgTotal;
                                lnProfitLossGroupingTotal = lnProfitLossGroupingTotal + lnProfitLossTotal;


                            }
                            if (!string.IsNullOrWhiteSpace(PrintLine))
                            {
                                if (lnoption.Equals("4"))
                                {
                                    // The closing rule uses the same width as the opening one, and
                                    // the whole block goes out in one WritetoFile call with 1
                                    // rather than lnSameLine.
                                    PrintLine = PrintLine + new string('-', 181);
                                }
                                else
                                {
                                    PrintLine = PrintLine + new string('-', 175);
                                }
                                WritetoFile(1, PrintLine);
                            }
                            // Three rows are counted for the rule, subtotal and rule.
                            lnPlineno = lnPlineno + 3;
                            // The chained assignment sets all eight sums to 0, so the next script
                            // starts clean.
                            lnStrikePriceTotal = lnPurchaseQtyTotal = lnPurchaseValueTotal = lnPurchaseAvgTotal = lnSaleQtyTotal = lnSaleValueTotal = lnSaleAvgTotal = lnProfitLossTotal = 0;

                        }

                    }
                    else if (lnoption.Equals("2"))
                    {
                        // Option "2": one header per client, framed by lcHeaderstart and
                        // lcHeaderend instead of bold codes, with no term code.
                        Header = lcHeaderstart + "Client Name : " + item.CCLIENTNAME + " Client Code : " + item.CCLIENTCODE + " Branch : " + item.CBRANCHCODE + lcHeaderend + lcCondensemode + "";
                        WritetoFile(lnSameLine, Header);
                        // The header is counted as two rows.
                        lnPlineno = lnPlineno + 2;

                        // Sums restart at each client, so the client total, and any page footer
                        // printed meanwhile, covers only this client.
                        lnStrikePriceTotal = lnPurchaseQtyTotal = lnPurchaseValueTotal = lnPurchaseAvgTotal = lnSaleQtyTotal = lnSaleValueTotal = lnSaleAvgTotal = lnProfitLossTotal = 0;



                        // All of the client's rows in list order, with no sub-grouping by script.
                        foreach (var item1 in tarrdelspec)
                        {
                            // Same page-break rule as the other layouts. The footer written by
                            // GetPageBreak1 shows this client's sums so far.
                            if (!(lnPlineno < lnPgbreak))
                            {
                                GetPageBreak1();
                                lnPageno = lnPageno + 1;
                                GetDisplayHeading();
                            }

                            llBottomconfirmation = false;
                            // The script name is cut to 6 characters. The expiry date is cut to
                            // its first 5 characters, which with a "/" separator is the day and
                            // month. Quantity, stock and market rate cells use two decimals, and
                            // values, averages and profit cells use three. Zeros print as blanks.
                            PrintLine = lcCpi12 + lcCondensemode +
                                    Convert.ToString(item1.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10) + " " + "| " +
                                    Convert.ToString(item1.CSCRIPNAME).Trim().PadRight(6).Substring(0, 6) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NSTRIKEPRICE) != 0 ? Convert.ToDouble(item1.NSTRIKEPRICE).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                    item1.OPTIONTYPE.PadRight(2).Substring(0, 2) + " " + "| " +
                                    item1.EXPIRYDATE.ToString("dd/MM/yyyy").Replace("-", "").PadRight(5).Substring(0, 5) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NPURCHQTY) != 0 ? Convert.ToDouble(item1.NPURCHQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NPURCHVALUE) != 0 ? Convert.ToDouble(item1.NPURCHVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NPURCHAVG) != 0 ? Convert.ToDouble(item1.NPURCHAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NSALESQTY) != 0 ? Convert.ToDouble(item1.NSALESQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NSALESVALUE) != 0 ? Convert.ToDouble(item1.NSALESVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NSALESAVG) != 0 ? Convert.ToDouble(item1.NSALESAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NPROLOSS) != 0 ? Convert.ToDouble(item1.NPROLOSS).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NOSSTOCK) != 0 ? Convert.ToDouble(item1.NOSSTOCK).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NOSSTOCKVALUE) != 0 ? Convert.ToDouble(item1.NOSSTOCKVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NOSSTOCKAVG) != 0 ? Convert.ToDouble(item1.NOSSTOCKAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NMARKETRATE) != 0 ? Convert.ToDouble(item1.NMARKETRATE).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NMARKETVALUE) != 0 ? Convert.ToDouble(item1.NMARKETVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                    Convert.ToString(Convert.ToDouble(item1.NOVERALLPRLO) != 0 ? Convert.ToDouble(item1.NOVERALLPRLO).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11);
                            WritetoFile(lnSameLine, PrintLine);
                            lnPlineno = lnPlineno + 1;
                            // The four sums take purchase value, sales value, profit/loss and
                            // overall profit/loss, in that order.
                            lnStrikePriceTotal = lnStrikePriceTotal + item1.NPURCHVALUE;
                            lnPurchaseQtyTotal = lnPurchaseQtyTotal + item1.NSALESVALUE;
                            lnPurchaseValueTotal = lnPurchaseValueTotal + item1.NPROLOSS;
                            lnPurchaseAvgTotal = lnPurchaseAvgTotal + item1.NOVERALLPRLO;


                        }

                        if (lnoption.Equals("2"))
                        {
                            // The client total is one string: a 180-dash rule, the bold "Total :"
                            // line and a second rule.
                            lcPrintLine = lcCpi12 + lcCondensemode + new string('-', 180) + "";
                            // Unlike the option "3" and "4" subtotals, the sums print even when
                            // zero and use the invariant culture. Example: 1234.5 prints as
                            // "1234.500", right-aligned in 45 characters after the label.
                            lcPrintLine = lcPrintLine +
                                       Bold_On +
                                       lcCpi12 + lcCondensemode + "          Total :" +
                                       Convert.ToString(lnStrikePriceTotal.ToString("0.000", CultureInfo.InvariantCulture)).PadLeft(45) + "" +
                                       Convert.ToString(lnPurchaseQtyTotal.ToString("0.000", CultureInfo.InvariantCulture)).PadLeft(31) + "" +
                                       Convert.ToString(lnPurchaseValueTotal.ToString("0.000", CultureInfo.InvariantCulture)).PadLeft(22) + "" +
                                       Convert.ToString(lnPurchaseAvgTotal.ToString("0.000", CultureInfo.InvariantCulture)).PadLeft(65) + "";
                            lcPrintLine = lcPrintLine + lcCpi12 + lcCondensemode + new string('-', 180) + Bold_Off + "";

                            WritetoFile(lnSameLine, lcPrintLine);
                            lnPlineno = lnPlineno + 1;
                        }


                    }

                    else if (lnoption.Equals("5") || lnoption.Equals("1"))
                    {
                        // The heading prints only while nothing is counted on page 1. After that,
                        // GetDisplayHeading has set lnPlineno to 12 + lnExtraline and rows have
                        // been added, so later scripts skip this.
                        if ((lnPageno == 1) && lnPlineno == 0)
                        { GetDisplayHeading(); }
                        // Script header framed by lcHeaderstart and lcHeaderend, written with
                        // lnSameLine and counted as two rows.
                        Header = lcHeaderstart + "Script Code : " + item.CSCRIPNAME + " Script Name : " + item.CSCRIPCODE + lcHeaderend + lcCondensemode + "";


                        WritetoFile(lnSameLine, Header);
                        lnPlineno = lnPlineno + 2;

                        // Sums restart per script, so the footer GetPageBreak1 prints at a page
                        // break, or at the end of the copy, shows the sums of the script in
                        // progress.
                        lnStrikePriceTotal = lnPurchaseQtyTotal = lnPurchaseValueTotal = lnPurchaseAvgTotal = lnSaleQtyTotal = lnSaleValueTotal = lnSaleAvgTotal = lnProfitLossTotal = 0;

                        // One representative row for the script of this group.
                        var data = _DelSpec.Where(x => x.CSCRIPCODE.Equals(item.CSCRIPCODE)).GroupBy(x => x.CSCRIPCODE).Select(x => x.FirstOrDefault());

                        // Runs exactly once: filtering by one script code and grouping by that
                        // code leaves a single group.
                        foreach (var item2 in data)
                        {
                            // All rows for this script across every client, taken from the full
                            // list.
                            List<Model.CashSegmentCostPriceSC> tarrtarrdelspec = _DelSpec.Where(c => c.CSCRIPCODE.Equals(item2.CSCRIPCODE)).ToList();
                            foreach (var item1 in tarrtarrdelspec)
                            {
                                // Page-break rule as above. For these options the footer carries
                                // the script's four sums so far.
                                if (!(lnPlineno < lnPgbreak))
                                {
                                    GetPageBreak1();
                                    lnPageno = lnPageno + 1;
                                    GetDisplayHeading();
                                }

                                llBottomconfirmation = false;


                                // Option "1" gives the client name 22 characters and option "5"
                                // cuts it to 6. All other cells are the same in both.
                                if (lnoption.Equals("1"))
                                {
                                    PrintLine = lcCpi12 + lcCondensemode + "" +
                                            Convert.ToString(item1.CCLIENTCODE).Trim().PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CCLIENTNAME).Trim().PadRight(22).Substring(0, 22) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHQTY) != 0 ? Convert.ToDouble(item1.NPURCHQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHVALUE) != 0 ? Convert.ToDouble(item1.NPURCHVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHAVG) != 0 ? Convert.ToDouble(item1.NPURCHAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESQTY) != 0 ? Convert.ToDouble(item1.NSALESQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESVALUE) != 0 ? Convert.ToDouble(item1.NSALESVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESAVG) != 0 ? Convert.ToDouble(item1.NSALESAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPROLOSS) != 0 ? Convert.ToDouble(item1.NPROLOSS).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCK) != 0 ? Convert.ToDouble(item1.NOSSTOCK).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCKVALUE) != 0 ? Convert.ToDouble(item1.NOSSTOCKVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCKAVG) != 0 ? Convert.ToDouble(item1.NOSSTOCKAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NMARKETRATE) != 0 ? Convert.ToDouble(item1.NMARKETRATE).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NMARKETVALUE) != 0 ? Convert.ToDouble(item1.NMARKETVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOVERALLPRLO) != 0 ? Convert.ToDouble(item1.NOVERALLPRLO).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14);
                                }
                                else
                                {
                                    PrintLine = lcCpi12 + lcCondensemode + "" +
                                            Convert.ToString(item1.CCLIENTCODE).Trim().PadRight(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(item1.CCLIENTNAME).Trim().PadRight(6).Substring(0, 6) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHQTY) != 0 ? Convert.ToDouble(item1.NPURCHQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHVALUE) != 0 ? Convert.ToDouble(item1.NPURCHVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPURCHAVG) != 0 ? Convert.ToDouble(item1.NPURCHAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESQTY) != 0 ? Convert.ToDouble(item1.NSALESQTY).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESVALUE) != 0 ? Convert.ToDouble(item1.NSALESVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NSALESAVG) != 0 ? Convert.ToDouble(item1.NSALESAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(11).Substring(0, 11) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NPROLOSS) != 0 ? Convert.ToDouble(item1.NPROLOSS).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCK) != 0 ? Convert.ToDouble(item1.NOSSTOCK).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCKVALUE) != 0 ? Convert.ToDouble(item1.NOSSTOCKVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOSSTOCKAVG) != 0 ? Convert.ToDouble(item1.NOSSTOCKAVG).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NMARKETRATE) != 0 ? Convert.ToDouble(item1.NMARKETRATE).ToString("0.00", CultureInfo.InvariantCulture).Trim() : "").PadLeft(7).Substring(0, 7) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NMARKETVALUE) != 0 ? Convert.ToDouble(item1.NMARKETVALUE).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " + "| " +
                                            Convert.ToString(Convert.ToDouble(item1.NOVERALLPRLO) != 0 ? Convert.ToDouble(item1.NOVERALLPRLO).ToString("0.000", CultureInfo.InvariantCulture).Trim() : "").PadLeft(14).Substring(0, 14);
                                }

                                // Written with lnSameLine and counted as one row.
                                WritetoFile(lnSameLine, PrintLine);
                                lnPlineno = lnPlineno + 1;
                                // Same four sums as option "2": purchase value, sales value,
                                // profit/loss and overall profit/loss.
                                lnStrikePriceTotal = lnStrikePriceTotal + item1.NPURCHVALUE;
                                lnPurchaseQtyTotal = lnPurchaseQtyTotal + item1.NSALESVALUE;
                                lnPurchaseValueTotal = lnPurchaseValueTotal + item1.NPROLOSS;
                                lnPurchaseAvgTotal = lnPurchaseAvgTotal + item1.NOVERALLPRLO;


                            }
                        }
                    }

                    // For options "3" and "4", a Grand Total closes each client, built from the
                    // grouping sums. Those sums are cleared right after, so the next client starts
                    // from zero.
                    if (lnoption.Equals("3") || lnoption.Equals("4"))
                    {
                        string line = string.Empty;
                        if (lnoption.Equals("3"))
                        {
                            // Zero sums print as blanks, and the formatting follows the current
                            // culture, as in the subtotals. Example: buy quantity subtotals of 100
                            // and 50 for two scripts give "150.00" after 44 spaces of padding.
                            line = Bold_On + lcCpi12 + lcCondensemode + "    Grand Total             :" +
                                    Convert.ToString(lnPurchaseQtyGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnPurchaseQtyGroupingTotal))).PadLeft(50) + "" +
                                    Convert.ToString(lnPurchaseAvgGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnPurchaseAvgGroupingTotal))).PadLeft(31) + "" +
                                    Convert.ToString(lnSaleQtyGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnSaleQtyGroupingTotal))).PadLeft(11) + "" +
                                    Convert.ToString(lnSaleAvgGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnSaleAvgGroupingTotal))).PadLeft(31) + "" +
                                    Convert.ToString(lnProfitLossGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnProfitLossGroupingTotal))).PadLeft(29) +
                                    Bold_Off;
                            // Written with 1, followed by a 175-dash rule.
                            WritetoFile(1, line);
                            WritetoFile(1, new string('-', 175));
                        }
                        else
                        {
                            // line is still empty here, so this is the option "3" form with option
                            // "4" paddings, followed by a 181-dash rule.
                            line = line + Bold_On + lcCpi12 + lcCondensemode + "    Grand Total             :" +
                                    Convert.ToString(lnPurchaseQtyGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnPurchaseQtyGroupingTotal))).PadLeft(65) + "" +
                                    Convert.ToString(lnPurchaseAvgGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnPurchaseAvgGroupingTotal))).PadLeft(30) + "" +
                                    Convert.ToString(lnSaleQtyGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", lnSaleQtyGroupingTotal))).PadLeft(10) + "" +
                                    Convert.ToString(lnSaleAvgGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnSaleAvgGroupingTotal))).PadLeft(30) + "" +
                                    Convert.ToString(lnProfitLossGroupingTotal == 0 ? "" : Convert.ToString(string.Format("{0:0.000}", lnProfitLossGroupingTotal))).PadLeft(25) +
                                    Bold_Off;
                            WritetoFile(1, line);
                            WritetoFile(1, new string('-', 181));
                        }
                        lnPurchaseQtyGroupingTotal = lnPurchaseValueGroupingTotal = lnPurchaseAvgGroupingTotal = lnSaleQtyGroupingTotal = lnSaleValueGroupingTotal = lnSaleAvgGroupingTotal = lnProfitLossGroupingTotal = 0;
                    }
                }


                // Options "2", "3" and "4" end a copy without a page break. For "1" and "5",
                // GetPageBreak1 closes the last page and prints the footer with the last script's
                // sums.
                if (lnoption != "2" && lnoption != "3" && lnoption != "4")
                {
                    GetPageBreak1();
                }


            }



            // Runs once, after every copy has been written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Fills the inherited heading fields for the current option and passes them to GetHeading
        /// with the report width (175, 181 or 180). It then sets lnPlineno to the rows counted for
        /// a heading, which replaces any count the caller had.
        /// </summary>
        private void GetDisplayHeading()
        {
            if (lnoption.Equals("3"))
            {
                lcReportnumber = "550";
                lcReportHeading = "Client Wise Script Wise Profit Loss Report(From Cash Segment)";
                lcDataHeading = lcCpi12 + lcCondensemode + "Script Date | Script            | Script name                    |   Buy    Qty. |   Net Amt.Rate  |     Gross Shown |   Sell Qty.   |   Net Amt.Rate  |   Gross Amt.    | Str.Date     | Profit/Loss";
                // The range line shows tcExchangecode, tcBooktypecode and the start and end dates,
                // formatted dd/MM/yyyy with the current culture's date separator.
                lcDateFrom = lcCpi12 + lcCondensemode + "Exchange Code :" + tcExchangecode + "  Segment Code :" + tcBooktypecode + "  Fromdate   :" + tdStartdate.ToString("dd/MM/yyyy") + "  Todate   :" + tdEnddate.ToString("dd/MM/yyyy");
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, true, true, false, false);
            }
            else if (lnoption.Equals("4"))
            {
                lcReportnumber = "551";
                lcReportHeading = "Script Wise Client Wise Profit Loss Report(From Cash Segment)";
                lcDataHeading = lcCpi12 + lcCondensemode + "Script Date | Script            | Script name                    |Op|    StrikePrice|   Buy    Qty. |   Net Amt.Rate  |     Gross Shown |   Sell Qty.   |   Net Amt.Rate  |   Gross Amt.    | Str.Date     | Profit/Loss";
                lcDateFrom = lcCpi12 + lcCondensemode + "Exchange Code :" + tcExchangecode + "  Segment Code :" + tcBooktypecode + "  Fromdate   :" + tdStartdate.ToString("dd/MM/yyyy") + "  Todate   :" + tdEnddate.ToString("dd/MM/yyyy");
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 181, true, true, false, false);
            }
            else if (lnoption.Equals("5") || lnoption.Equals("1"))
            {
                // Options "1" and "5" share one heading and print no report number.
                lcReportnumber = string.Empty;
                lcReportHeading = lcCpi12 + lcCondensemode + "Script Wise Profit Loss Report With Client Details(From Cash Segment)";
                lcDataHeading = lcCpi12 + lcCondensemode + "Client    |            Client Name |  Buy Qty.|   Net Amt.Rate  |     Gross Shown |   Sell Qty.    |  Net Amt.Rate  |   Gross Amt.   |     Open Qt.    |     Open Rt.   |   Market Rate  |    Market Amt  | OverAll Loss";
                lcDateFrom = lcCpi12 + lcCondensemode + "Exchange Code :" + tcExchangecode + "  Segment Code :" + tcBooktypecode + "  Fromdate   :" + tdStartdate.ToString("dd/MM/yyyy") + "  Todate   :" + tdEnddate.ToString("dd/MM/yyyy");
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            }
            else if (lnoption.Equals("2"))
            {
                lcReportnumber = "553";
                lcReportHeading = lcCpi12 + lcCondensemode + "Script Wise Profit Loss Report With Client Details(From Cash Segment)";
                lcDataHeading = lcCpi12 + lcCondensemode + "Client    |            Client Name |  Buy Qty.|   Net Amt.Rate  |     Gross Shown |   Sell Qty.    |  Net Amt.Rate  |   Gross Amt.   |     Open Qt.     |     Open Rt.   |   Market Rate  |    Market Amt  | OverAll Loss";
                lcDateFrom = lcCpi12 + lcCondensemode + "Exchange Code :" + tcExchangecode + "  Segment Code :" + tcBooktypecode + "  Fromdate   :" + tdStartdate.ToString("dd/MM/yyyy") + "  Todate   :" + tdEnddate.ToString("dd/MM/yyyy");
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            }
            else
            {
                // An unknown option clears the number and heading and skips GetHeading, but the
                // line counter below is still set.
                lcReportnumber = string.Empty;
                lcReportHeading = string.Empty;
            }
            // Options "3" and "4" count 5 rows plus lnExtraline for a heading, the others 12 plus
            // lnExtraline. Example: with lnExtraline of 2, the next check against lnPgbreak starts
            // from 7 or 14.
            if (lnoption.Equals("3") || lnoption.Equals("4"))
            {
                lnPlineno = 5 + lnExtraline;
            }
            else
            {
                lnPlineno = 12 + lnExtraline;
            }

        }
        /// <summary>
        /// Closes the current page in the form each option needs. It reads the shared sums,
        /// PrintLine and lcPrintLine as they stand at the break, so callers run it before building
        /// or counting the next row.
        /// </summary>
        private void GetPageBreak1()
        {
            if ((lnoption.Equals("2")) || (lnoption.Equals("5")) || (lnoption.Equals("1")))
            {
                if (lnoption.Equals("2"))
                {
                    // Option "2" footer: the four running sums with paddings 45, 31, 22 and 65, as
                    // in the client total line, printed even when zero.
                    lcPrintLine = Bold_On + lcCpi12 + lcCondensemode + "          Total :" +
                                 lnStrikePriceTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(45) + "" +
                                 lnPurchaseQtyTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(31) + "" +
                                 lnPurchaseValueTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(22) + "" +
                                 lnPurchaseAvgTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(65) +
                                 Bold_Off;
                }
                else
                {
                    // Options "1" and "5" place the same four sums with paddings 41, 31, 25 and
                    // 70.
                    lcPrintLine = Bold_On + lcCpi12 + lcCondensemode + "          Total :" +
                                 lnStrikePriceTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(41) + "" +
                                 lnPurchaseQtyTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(31) + "" +
                                 lnPurchaseValueTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(25) + "" +
                                 lnPurchaseAvgTotal.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(70) +
                                 Bold_Off;
                }

                // The footer goes to GetPageBreak with a width of 180.
                GetPageBreak(lcPrintLine, 180, true);

            }
            else if (lnoption.Equals("3") || lnoption.Equals("4"))
            {
                // With ShowLine false, PrintLine is only tested for being blank. Before any line
                // has been built nothing is written; after that, only the '=' rule and its suffix
                // are written.
                GetPage2Break(string.IsNullOrWhiteSpace(PrintLine) ? string.Empty : PrintLine, (lnoption.Equals("4")) ? 181 : 175, false);
            }
            else
            {
                // Any other option passes lcPrintLine, or empty when it is blank, with width 156.
                GetPageBreak(string.IsNullOrWhiteSpace(lcPrintLine) ? string.Empty : lcPrintLine, 156, true);
            }
        }
        /// <summary>
        /// Writes a page-closing block: when ShowLine is set, a dash rule and the given line, then
        /// an '=' rule followed by a fixed suffix string. An empty line writes nothing; null is not
        /// caught by this check, and callers here pass string.Empty for blank text. The parameter
        /// hides the lcPrintLine member used elsewhere in this class.
        /// </summary>
        public void GetPage2Break(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
        {
            if (lcPrintLine != string.Empty)
            {
                if (ShowLine)
                {
                    // A width of 156 draws rules of 153 characters. Any other width is used as
                    // given, so 175 draws 175.
                    WritetoFile(1, new string('-', lnRepeatNoOfChracter == 156 ? 153 : lnRepeatNoOfChracter));
                    WritetoFile(1, lcPrintLine);
                }

                // The suffix is appended to the '=' rule and goes out in the same write.
                WritetoFile(1, new string('=', lnRepeatNoOfChracter == 156 ? 153 : lnRepeatNoOfChracter) + "ç21ïD");
            }
        }
    }


}
