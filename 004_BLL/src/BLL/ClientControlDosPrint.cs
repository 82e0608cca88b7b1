/*
 * Builds a fixed-width, pipe-separated text ledger of policies from a DataTable and writes it
 * through the inherited DosPrinting output, once per requested copy. PrintBody walks the rows,
 * formats each as one line, and adds its figures into eleven running totals held in fields. Before
 * each row it checks the line counter against the page-break limit; when the limit is reached it
 * calls PrintBodyHeading to emit the totals so far, then PrintHead to start the next page with
 * those totals repeated as a brought-forward line. A grand-total line between dash rules closes
 * each copy, and SW is flushed and closed after the last copy.
 */
using System;
using System.Globalization;

namespace BLL
{
   /// <summary>
   /// Container for the Ledger report; beyond an empty constructor it adds no members of its own.
   /// </summary>
   public class ClientControlDosPrint : BllDisposable
    {

        public ClientControlDosPrint()
        {
        }
        /// <summary>
        /// Policy ledger report that uses the paging counters, heading helpers and output stream
        /// inherited from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {

            /// <summary>
            /// Running totals shared by PrintBody, PrintHead and PrintBodyHeading; they are zeroed
            /// at the start of every copy, so each copy's totals cover only its own pass over the
            /// rows.
            /// </summary>
            double lcTotalSumInsured = 0.00, lcTotalPremium = 0.00, lcInsuredPortionPremium = 0.00,
                lcTotalFundsContributions = 0.00, lcTotalVat = 0.00, lcTotalwht = 0.00, lcTotalRebate = 0.00,
                lcTotalLIPDiscount = 0.00, lcTotalGrossPremium = 0.00, lcTotalLevy = 0.00, lcTotalCommission = 0.00;

            public Ledger()
            {
            }
            public void PrintBody(System.Data.DataTable loDataTable)
            {

                // Runs once before the copy loop, so whatever it sets applies to all copies.
                GetOptionSelect(false, "");

                // With tnTotcopies of 2 this makes two full passes over the same rows; with 0 or
                // less nothing is printed, but SW is still flushed and closed below.
                for (int numberOfCopies = 0; numberOfCopies <= tnTotcopies - 1; numberOfCopies++)
                {
                    // Page, line and skip counters restart for each copy, so every copy begins
                    // again on page 1.
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    lcTotalSumInsured = lcTotalPremium = lcInsuredPortionPremium = lcTotalFundsContributions = lcTotalVat = lcTotalwht
                        = lcTotalRebate = lcTotalLIPDiscount = lcTotalGrossPremium = lcTotalLevy = lcTotalCommission = 0.00;
                    // lnPageno is 1 here, so this first heading prints no brought-forward totals
                    // line.
                    PrintHead();

                    foreach (System.Data.DataRow row in loDataTable.Rows)
                    {

                        // When tnPageskip is 1, the counters are reset before every row, so the
                        // page-break test below is never met.
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        llBottomconfirmation = false;

                        // Tested before the row is written, so the totals emitted at a break cover
                        // every row on the finished page and none from the new one.
                        if (lnPlineno >= lnPgbreak)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintBodyHeading();
                                lnPageno = lnPageno + 1;
                                PrintHead();
                            }
                        }

                        var lnSumInsured = Convert.ToDouble(row[("SUMINSURED")].ToString());
                        var lnPremium = Convert.ToDouble(row[("PREMIUM")].ToString());
                        var lnIPFPremium = Convert.ToDouble(row[("IPFPREMIUM")].ToString());
                        var lnLoading = Convert.ToDouble(row[("LOADING")].ToString());
                        var lnRebate = Convert.ToDouble(row[("DISCOUNT")].ToString());
                        var lndiscount = Convert.ToDouble(row[("LIPDISCOUNT")].ToString());

                        string lcDetails = string.Empty;

                        // Both branches format the row figures with n0 in the current culture, so
                        // row amounts show no decimals, e.g. 1234567.6 prints as 1,234,568 under
                        // en-US; the else branch only adds the lcCondensemode prefix.
                        if (tcIgnoreDecimalPoint == ".")
                        {
                            // The policy number is padded and then cut to exactly 15 characters;
                            // the group name is padded to 10 but not cut, and PadLeft(12) never
                            // truncates, so a wider value pushes later columns right. The first
                            // computed column is SUMINSURED + PREMIUM + IPFPREMIUM (1,000,000 +
                            // 5,000 + 250 gives 1,005,250), the second LOADING + DISCOUNT +
                            // LIPDISCOUNT.
                            lcDetails = (row["GROUPNAME"].ToString().Trim()).PadRight(10) + "|"
                                + row["POLICYNO"].ToString().Trim().PadRight(15).Substring(0, 15) + "|"
                                + (string.Format("{0:n0}", row["SUMINSURED"])).PadLeft(12) + "|"
                                + (string.Format("{0:n0}", row["PREMIUM"])).PadLeft(12) + "|"
                                + (string.Format("{0:n0}", row["FUNDS"])).PadLeft(12) + "|" + (string.Format("{0:n0}", row["VAT"])).PadLeft(12) + "|" + (string.Format("{0:n0}", (lnSumInsured + lnPremium + lnIPFPremium))).PadLeft(12)
                                + "|" + (string.Format("{0:n0}", row["WHT"])).PadLeft(12) + "|" + (string.Format("{0:n0}", row["COMMISSION"])).PadLeft(12) + "|" + (string.Format("{0:n0}", (lnLoading + lnRebate + lndiscount))).PadLeft(12)
                                + "|" + (string.Format("{0:n0}", row["LEVY"])).PadLeft(12) + "|" + (string.Format("{0:n0}", row["DISCOUNT"])).PadLeft(12) + "|"
                                + (string.Format("{0:n0}", row["LIPDISCOUNT"])).PadLeft(12);
                        }
                        else
                        {
                            lcDetails = lcCondensemode + row["GROUPNAME"].ToString().Trim().PadRight(10) + "|"
                                + row["POLICYNO"].ToString().Trim().PadRight(15).Substring(0, 15) + "|"
                                + string.Format("{0:n0}", row["SUMINSURED"]).PadLeft(12) + "|"
                                + string.Format("{0:n0}", row["PREMIUM"]).PadLeft(12) + "|"
                                + string.Format("{0:n0}", row["FUNDS"]).PadLeft(12) + "|" + string.Format("{0:n0}", row["VAT"]).PadLeft(12) + "|" + string.Format("{0:n0}", lnSumInsured + lnPremium + lnIPFPremium).PadLeft(12) + "|" +
                                string.Format("{0:n0}", row["WHT"]).PadLeft(12) + "|" + string.Format("{0:n0}", row["COMMISSION"]).PadLeft(12) + "|" + string.Format("{0:n0}", lnLoading + lnRebate + lndiscount).PadLeft(12) + "|" +
                                string.Format("{0:n0}", row["LEVY"]).PadLeft(12) + "|" + string.Format("{0:n0}", row["DISCOUNT"]).PadLeft(12) + "|" + string.Format("{0:n0}", row["LIPDISCOUNT"]).PadLeft(12);
                        }


                        WritetoFile(lnSameLine, lcDetails);

                        // Advances the body line counter that the page-break test compares with
                        // lnPgbreak.
                        lnPlineno = lnPlineno + 1;


                        // Totals are added after the row is written, so a brought-forward line
                        // includes every row already printed.
                        lcTotalSumInsured = lcTotalSumInsured + (row.Table.Columns.Contains("SUMINSURED") ? Convert.ToDouble(row["SUMINSURED"]) : 0.00);
                        lcTotalPremium = lcTotalPremium + (row.Table.Columns.Contains("PREMIUM") ? Convert.ToDouble(row["PREMIUM"]) : 0.00);
                        lcTotalFundsContributions = lcTotalFundsContributions + (row.Table.Columns.Contains("FUNDS") ? Convert.ToDouble(row["FUNDS"]) : 0.00);
                        lcTotalVat = lcTotalVat + (row.Table.Columns.Contains("VAT") ? Convert.ToDouble(row["VAT"]) : 0.00);
                        lcInsuredPortionPremium = lcInsuredPortionPremium + (lnSumInsured + lnPremium + lnIPFPremium);
                        // The total slots follow the printed column order rather than their names:
                        // lcTotalCommission sums WHT, lcTotalGrossPremium sums COMMISSION, and
                        // lcTotalwht below sums the loading-plus-discounts figure, so each total
                        // lands under the row column it adds up.
                        lcTotalCommission = lcTotalCommission + (row.Table.Columns.Contains("WHT") ? Convert.ToDouble(row["WHT"]) : 0.00);
                        lcTotalGrossPremium = lcTotalGrossPremium + (row.Table.Columns.Contains("COMMISSION") ? Convert.ToDouble(row["COMMISSION"]) : 0.00);
                        lcTotalLevy = lcTotalLevy + (row.Table.Columns.Contains("LEVY") ? Convert.ToDouble(row["LEVY"]) : 0.00);
                        lcTotalwht = lcTotalwht + (lnLoading + lnRebate + lndiscount);
                        lcTotalRebate = lcTotalRebate + (row.Table.Columns.Contains("DISCOUNT") ? Convert.ToDouble(row["DISCOUNT"]) : 0.00);
                        lcTotalLIPDiscount = lcTotalLIPDiscount + (row.Table.Columns.Contains("LIPDISCOUNT") ? Convert.ToDouble(row["LIPDISCOUNT"]) : 0.00);

                    }
                    // Rule of 174 dashes, the same width later passed to GetPageBreak.
                    WritetoFile(1, new string('-', 174));
                    if (tcIgnoreDecimalPoint == ".")
                    {
                        // With "." the grand totals use n0 like the rows; otherwise they use two
                        // decimals in invariant culture, so 1234567.891 prints as 1,234,567.89
                        // whatever the machine culture.
                        lcPrintLine = "TOTAL         |               |"
                 + string.Format("{0:n0}", lcTotalSumInsured).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalPremium).PadLeft(12) + "|"
                 + string.Format("{0:n0}", lcTotalFundsContributions).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalVat).PadLeft(12) + "|"
                 + string.Format("{0:n0}", lcInsuredPortionPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalCommission).PadLeft(12) + "|"
                 + string.Format("{0:n0}", lcTotalGrossPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalwht).PadLeft(12) + "|"
                 + string.Format("{0:n0}", lcTotalLevy).PadLeft(12) + "|"
                 + string.Format("{0:n0}", lcTotalRebate).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalLIPDiscount).PadLeft(12);
                    }
                    else
                    {
                        lcPrintLine = "TOTAL         |               |"
                +  lcTotalSumInsured.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
                +  lcTotalFundsContributions.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalVat.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
                +  lcInsuredPortionPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalCommission.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
                +  lcTotalGrossPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalwht.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
                +  lcTotalLevy.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
                +  lcTotalRebate.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalLIPDiscount.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12);
                    }
                    // The grand total sits between the plain rule above and the
                    // lcCondensemode-prefixed rule below, closing the copy.
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, lcCondensemode + new string('-', 174));

                }

                // SW is flushed and closed only after every copy has been written.
                SW.Flush();
                SW.Close();

            }

            /// <summary>
            /// Writes the page heading through GetHeading and, from page 2 on, a line of totals
            /// brought forward from the previous pages; it then resets the body line counter.
            /// </summary>
            private void PrintHead()
            {
               
                // lcCpi12 is prepended to lcCondensemode before the heading is built.
                lcCondensemode = lcCpi12 + lcCondensemode;
                lcReportnumber = "BROKER RENEWAL MATRIX";
                lcReportHeading = "POLICIES DUE RENEWAL";
                // Both period dates print as day-month-year separated by dashes.
                lcDateFrom = "PERIOD COVERED FROM: " + tdStartdate.ToString("dd-MM-yyyy") + " TO " + tdEnddate.ToString("dd-MM-yyyy");
                // Each code is trimmed and right-aligned in a 12-character field, separated by
                // pipes.
                lcDataHeading = "PRODUCT CODE: " + tcProductcode.Trim().PadLeft(12) + "|" + tcRegioncode.Trim().PadLeft(12) + "|"
                              + tcSettlementNo.Trim().PadLeft(12) + "|" + tcZonecode.Trim().PadLeft(12);


                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 168, true, true,false,false);

                // Only a heading produced by a page break has lnPageno above 1, so only
                // continuation pages repeat the totals.
                if (lnPageno > 1)
                {
                    // The brought-forward line uses the same format choice as the grand total: n0
                    // for ".", invariant two-decimal otherwise.
                    if (tcIgnoreDecimalPoint == ".")
                    {
                        lcPrintLine = "                         " + "|"
          + string.Format("{0:n0}", lcTotalSumInsured).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalPremium).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalFundsContributions).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalVat).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcInsuredPortionPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalCommission).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalGrossPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalwht).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalLevy).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalRebate).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalLIPDiscount).PadLeft(12);
                    }
                    else
                    {
                       lcPrintLine = "                         " + "|"
 + lcTotalSumInsured.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalFundsContributions.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalVat.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcInsuredPortionPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalCommission.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalGrossPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalwht.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalLevy.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalRebate.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalLIPDiscount.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12);
                    }

                    WritetoFile(1, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // Sets the counter outright, so after every heading the body starts at 12 plus
                // lnExtraline; e.g. with lnExtraline 2 rows begin at 14, and if lnPgbreak were 60,
                // rows 14 through 59 (46 rows) would fit before the next break.
                lnPlineno = 12 + lnExtraline;

            }

            /// <summary>
            /// Emits the running totals at the foot of a full page; PrintBody calls it just before
            /// incrementing the page number and calling PrintHead.
            /// </summary>
            private void PrintBodyHeading()
            {
                // Same format switch as the other totals lines, so carried totals match the grand
                // total's style.
                if (tcIgnoreDecimalPoint == ".")
                {
                    lcPrintLine = "                  " + "|"
          + string.Format("{0:n0}", lcTotalSumInsured).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalPremium).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalFundsContributions).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalVat).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcInsuredPortionPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalCommission).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalGrossPremium).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalwht).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalLevy).PadLeft(12) + "|"
          + string.Format("{0:n0}", lcTotalRebate).PadLeft(12) + "|" + string.Format("{0:n0}", lcTotalLIPDiscount).PadLeft(12);
                }
                else
                {
                lcPrintLine = "                  " + "|"
 + lcTotalSumInsured.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalFundsContributions.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalVat.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcInsuredPortionPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalCommission.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalGrossPremium.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalwht.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalLevy.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|"
 + lcTotalRebate.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12) + "|" + lcTotalLIPDiscount.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12);
                }
                // GetPageBreak receives the totals line and the 174-character report width used by
                // the dash rules.
                GetPageBreak(lcPrintLine, 174, true);

            }

        }



    }

}
