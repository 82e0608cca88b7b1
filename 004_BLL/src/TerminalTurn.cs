/*
 * Turns a DataTable of per-client turnover rows into a fixed-width text report, written through
 * the output members inherited from DosPrinting. PrintBody drives the run: for each requested copy
 * it prints a heading, then one line per row, and at each page break calls PrintPageTotal and then
 * PrintHeading. It ends each copy with a page total and a combined total. The page and running
 * sums are fields shared by these three methods: PrintHeading clears the page sums from page 2
 * onward, and only PrintBody clears the running sums. PrintHeading also rewrites the inherited
 * filter-code fields, so an empty filter stays "." for later calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Model;
using System.Globalization;

public class TerminalTurn
{
    /// <summary>
    /// Holds one pair of sums per money column: the page* field covers the rows since the last
    /// heading, and the tot* field covers the whole copy.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// User passed to GetRundate before any printing.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public int tnOptionselect;
        double pageLimit = 0;
        double totLimit = 0;
        double pageProfit = 0;
        double totProfit = 0;
        double pageCommProfit = 0;
        double totCommProfit = 0;
        double pageCommission = 0;
        double totCommission = 0;
        double pageAmt = 0;
        double totAmt = 0;
        double pageDebitCardFees = 0;
        double totDebitCardFees = 0;
        double pageCreditCardFees = 0;
        double totCreditCardFees = 0;
        double pageTotAmt = 0;
        double totTotAmt = 0;
        /// <summary>
        /// Both percentages are computed against pageCommProfit with double arithmetic, so a zero
        /// page commission profit gives Infinity or NaN here rather than an exception.
        /// </summary>
        double amtPercentage = 0;
        double creditCardFeesPercentage = 0;
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Each row must carry clientname, lsLimit, lsProfit, lsCommProfit, lsCommission, lsAmt,
        /// lsDebitCardFees, lsCreditCardFees and lsTotAmt. The writer is closed once every copy has
        /// been written, so all copies go to the same output.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            // Option selection and run date are set once, before the copy loop, and are shared by
            // every copy.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each copy restarts the line and page counters and all sums, so every copy begins on
            // page 1.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                pageLimit = 0;
                totLimit = 0;
                pageProfit = 0; totProfit = 0;
                pageCommProfit = 0; totCommProfit = 0;
                pageCommission = 0; totCommission = 0;
                pageAmt = 0; totAmt = 0;
                pageDebitCardFees = 0; totDebitCardFees = 0;
                pageCreditCardFees = 0; totCreditCardFees = 0;
                pageTotAmt = 0; totTotAmt = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // The first heading of a copy finds the page sums already zero and leaves
                // lnPlineno at 12 + lnExtraline.
                PrintHeading(tcClientcode, tcClientName, tcBrCode);

                // tnPageskip was cleared just above, so this reset only applies if the heading
                // routine sets it to 1. In that case the line count restarts at zero rather than
                // after the heading, and the page number is held at 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (DataRow dr in loDataTable.Rows)
                {
                    // The check runs before a row is printed, so the page total covers only rows
                    // already on the page. The clientname of the row about to print is what gets
                    // passed on.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintPageTotal(dr["clientname"].ToString(), "", "");
                        lnPageno = lnPageno + 1;
                        PrintHeading(dr["clientname"].ToString(), "", "");

                    }
                    var lcPrintLine = "";
                    lcPrintLine = string.Empty.PadRight(3)
                    + (dr["clientname"].ToString()).PadRight(10).Substring(0, 10)
                    + Convert.ToDouble(dr["lsLimit"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(14)
                    + Convert.ToDouble(dr["lsProfit"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                    + Convert.ToDouble(dr["lsCommProfit"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                    + Convert.ToDouble(dr["lsCommission"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(15)
                    + Convert.ToDouble(dr["lsAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(14)
                    + Convert.ToDouble(dr["lsDebitCardFees"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(11)
                    + Convert.ToDouble(dr["lsCreditCardFees"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12)
                    + Convert.ToDouble(dr["lsTotAmt"]).ToString("N2", CultureInfo.InvariantCulture).PadLeft(12)
                    + " ";
                    WritetoFile(lnSameLine, lcPrintLine);

                    // Each row counts as one line toward lnPgbreak and adds its value to both the
                    // page sum and the copy sum of each column.
                    lnPlineno++;
                    pageLimit += Convert.ToDouble(dr["lsLimit"]);
                    totLimit += Convert.ToDouble(dr["lsLimit"]);
                    pageProfit += Convert.ToDouble(dr["lsProfit"]);
                    totProfit += Convert.ToDouble(dr["lsProfit"]);
                    pageCommProfit += Convert.ToDouble(dr["lsCommProfit"]);
                    totCommProfit += Convert.ToDouble(dr["lsCommProfit"]);
                    pageCommission += Convert.ToDouble(dr["lsCommission"]);
                    totCommission += Convert.ToDouble(dr["lsCommission"]);
                    pageAmt += Convert.ToDouble(dr["lsAmt"]);
                    totAmt += Convert.ToDouble(dr["lsAmt"]);
                    pageDebitCardFees += Convert.ToDouble(dr["lsDebitCardFees"]);
                    totDebitCardFees += Convert.ToDouble(dr["lsDebitCardFees"]);
                    pageCreditCardFees += Convert.ToDouble(dr["lsCreditCardFees"]);
                    totCreditCardFees += Convert.ToDouble(dr["lsCreditCardFees"]);
                    pageTotAmt += Convert.ToDouble(dr["lsTotAmt"]);
                    totTotAmt += Convert.ToDouble(dr["lsTotAmt"]);
                }
                // The rule width of 126 matches the width handed to GetHeading.
                WritetoFile(1, new string('-', 126));
                amtPercentage = pageAmt * 100 / pageCommProfit;
                creditCardFeesPercentage = pageCreditCardFees * 100 / pageCommProfit;
                // This assignment is outside the row loop, so it sets the inherited lcPrintLine
                // rather than the per-row local. It prints the last page's sums, which is the only
                // page total that PrintPageTotal has not already emitted.
                lcPrintLine = "PAGE TOTAL: "
                 + pageLimit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(19)
                 + pageProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                 + pageCommProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                 + pageCommission.ToString("N2", CultureInfo.InvariantCulture).PadLeft(15)
                 + pageAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(14)
                 + pageDebitCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(11)
                 + pageCreditCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(12)
                 + pageTotAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(12);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 126));
                WritetoFile(1, new string('-', 126));
                // Built from the tot* sums, which PrintHeading never clears, so this line covers
                // every row of the copy across all pages.
                lcPrintLine = "Combine Total: "
                 + totLimit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(15)
                 + totProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                 + totCommProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                 + totCommission.ToString("N2", CultureInfo.InvariantCulture).PadLeft(15)
                 + totAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(14)
                 + totDebitCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(11)
                 + totCreditCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(13)
                 + totTotAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(12);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 126) + "\r\n");
                WritetoFile(1, lcInitstring1);
            }
            // Flushed and closed only after the loop, so the writer must still be open when
            // PrintBody starts.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// The three parameters are not read here; the heading text comes entirely from inherited
        /// filter fields and dates.
        /// </summary>
        void PrintHeading(string tcClientcode1, string tcClientName1, string tcBrCode1)
        {
            string lcExchangeClause = string.Empty;
            // An empty filter code is replaced with "." so that the Split below yields a single
            // item. The replacement is stored back into the inherited field, so it remains for
            // later headings.
            if (tcExchangecode == string.Empty)
                tcExchangecode = ".";
            else
                tcExchangecode = tcExchangecode;

            if (tcBooktypecode == string.Empty)
                tcBooktypecode = ".";
            else
                tcBooktypecode = tcBooktypecode;

            if (tcZonecode == string.Empty)
                tcZonecode = ".";
            else
                tcZonecode = tcZonecode;

            if (tcRegioncode == string.Empty)
                tcRegioncode = ".";
            else
                tcRegioncode = tcRegioncode;

            if (tcBranchcode == string.Empty)
                tcBranchcode = ".";
            else
                tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty)
                tcProductcode = ".";
            else
                tcProductcode = tcProductcode;
            // Split on commas. When exchange, zone, region or branch has more than two items, only
            // the first three are shown, joined as a quoted list: "A,B,C,D" becomes "A','B','C'".
            // Otherwise the raw string is shown unchanged, so "A,B" stays "A,B".
            string[] lovalResult = tcExchangecode.Split(',');
            List<string> lovalResultCount = new List<string>(lovalResult);
            string lol_ExchangeClaus = string.Empty;
            if (lovalResultCount.Count > 2)
            {
                lol_ExchangeClaus = lovalResult[0] + "','" + lovalResult[1] + "','" + lovalResult[2] + "'";
            }
            else
            {
                lol_ExchangeClaus = tcExchangecode;
            }


            string[] streultZoneArray = tcZonecode.Split(',');
            List<string> ZoneCount = new List<string>(streultZoneArray);
            string lol_ZoneClaus = string.Empty;
            if (ZoneCount.Count > 2)
            {
                lol_ZoneClaus = streultZoneArray[0] + "','" + streultZoneArray[1] + "','" + streultZoneArray[2] + "'";
            }
            else
            {
                lol_ZoneClaus = tcZonecode;
            }


            string[] eZoneArray = tcRegioncode.Split(',');
            List<string> eZoneCount = new List<string>(eZoneArray);
            string leol_ZoneClause = string.Empty;
            if (eZoneCount.Count > 2)
            {
                leol_ZoneClause = eZoneArray[0] + "','" + eZoneArray[1] + "','" + eZoneArray[2] + "'";
            }
            else
            {
                leol_ZoneClause = tcRegioncode;
            }



            string[] eBranchArray = tcBranchcode.Split(',');
            List<string> eBranchArrayCount = new List<string>(eBranchArray);
            string listrException = string.Empty;
            if (eBranchArrayCount.Count > 2)
            {
                listrException = eBranchArray[0] + "','" + eBranchArray[1] + "','" + eBranchArray[2] + "'";
            }
            else
            {
                listrException = tcBranchcode;
            }


            // Book type and product use a limit of two items instead of three: "X,Y,Z" becomes
            // "X','Y'", while a single code or "." is shown as is.
            string[] estrException = tcBooktypecode.Split(',');
            List<string> estrExc = new List<string>(estrException);
            string lbtype_ZoneClause = string.Empty;
            if (estrExc.Count > 1)
            {
                lbtype_ZoneClause = estrException[0] + "','" + estrException[1] + "'";
            }
            else
            {
                lbtype_ZoneClause = tcBooktypecode;
            }


            string[] eproductcode = tcProductcode.Split(',');
            List<string> productcodecount = new List<string>(eproductcode);
            string lstproductcode = string.Empty;
            if (productcodecount.Count > 1)
            {
                lstproductcode = eproductcode[0] + "','" + eproductcode[1] + "'";
            }
            else
            {
                lstproductcode = tcProductcode;
            }
            lcReportNo = "0146";
            lcReportnumber = "RepNo: " + lcReportNo;
            lcReportHeading = "STM Terminal Turnover - User";
            // This test comes after the "." substitution, so an empty exchange filter drops the
            // session range from the heading.
            if (tcExchangecode != ".")
            {
                lcExchangeClause = " Session From :: " + tnSettleFrom.ToString() + " to " + tnSettleTo.ToString();
            }
            // The "/" in the date format is the current culture's date separator, and dates print
            // day first, for example 05/03/2024.
            lcDateFrom = "Business Period: " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy")+ " "
                           + " :Brokerage :" + lol_ExchangeClaus
                           + " BookType: " + lbtype_ZoneClause + " "
                           + " Zone :" + lol_ZoneClaus
                           + " Region : " + leol_ZoneClause + " "
                           + " Sub-Branch: " + listrException + " "
                           + " Client:-" + tcFirmCode + " "
                           + " Products:" + lstproductcode 
                           + lcExchangeClause;
            lcDataHeading = "DATE           CLIENT     Amount       Profit       Comm.Profit     Commission      points     DbCardFees    CrCardFees    Total";
              lcDataHeading += "\r\n";
            // Hands the report number, title, column heading and filter line to the inherited
            // heading routine at the 126-column report width.
            GetHeading(lcReportnumber
                       , lcReportHeading
                       , lcDataHeading
                       , lcDateFrom
                       , 126
                       , true, true, false, false
                       );
            // Page sums are cleared only from page 2 on. The running sums are untouched, and the
            // first page's sums were already zeroed by PrintBody.
            if (lnPageno >= 2)
            {
                pageLimit = 0;
                pageProfit = 0;
                pageCommProfit = 0;
                pageCommission = 0;
                pageAmt = 0;
                pageDebitCardFees = 0;
                pageCreditCardFees = 0;
                pageTotAmt = 0;
            }
            lnPlineno = 12 + lnExtraline;
        }

         /// <summary>
         /// Called from PrintBody only when a page fills up and before lnPageno is incremented. The
         /// sums it prints are cleared by the PrintHeading call that follows.
         /// </summary>
         void PrintPageTotal(string fileName, string ttemp1, string ttemp2)
        {
            // The column widths here match the closing page total in PrintBody, so mid-report and
            // final page totals line up with each other.
            amtPercentage = pageAmt * 100 / pageCommProfit;
            creditCardFeesPercentage = pageCreditCardFees * 100 / pageCommProfit;
            lcPrintLine = "PAGE TOTAL: "
                + pageLimit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(19)
                + pageProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                + pageCommProfit.ToString("N2", CultureInfo.InvariantCulture).PadLeft(16)
                + pageCommission.ToString("N2", CultureInfo.InvariantCulture).PadLeft(15)
                + pageAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(14)
                + pageDebitCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(11)
                + pageCreditCardFees.ToString("N2", CultureInfo.InvariantCulture).PadLeft(12)
                + pageTotAmt.ToString("N2", CultureInfo.InvariantCulture).PadLeft(12);
            // Unlike the closing totals, this line goes out through GetPageBreak with the value
            // 156, not through WritetoFile.
            GetPageBreak(lcPrintLine, 156, true);
        }
    }
}
