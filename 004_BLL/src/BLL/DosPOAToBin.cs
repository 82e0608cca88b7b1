/*
 * Prints a condensed-mode, fixed-width report of DP POA-to-beneficiary stock pickups, one row per
 * grid item, using the page and line state shared with DosPrinting. PrintBody reads the print
 * options, then for each requested copy resets the counters, prints a header and writes each row
 * with its quantity in words and a dashed rule. When the line count reaches lnPgbreak it closes
 * the page with PrintBottom and starts a new header. After the last copy the output writer SW is
 * flushed and closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reports;
using Model;
using System.Web;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Data.OleDb;





namespace BLL
{
    public class DosPOAToBin : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Sums the signed pickups of the current copy; the sign is dropped only when the total is
        /// printed.
        /// </summary>
        double lnTotalNet = 0.00;
        /// <summary>
        /// Holds the list size, so PrintBottom can tell when every row of the copy has been
        /// written.
        /// </summary>
        int lnTotalTrans = 0;
        int lnNoofTrans = 0;

        public DosPOAToBin(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(List<Model.POAtoBenGrid> _poapain)
        {
            GetOptionSelect(false, "");

            string zumItem = string.Empty;

            int xnCnt = 1;

            // Each copy restarts page numbering and totals, so every copy prints identical pages.
            for (int ls = 0; ls <= tnTotcopies - 1; ls++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                lnTotalNet = 0.00;
                lnNoofTrans = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                PrintHeader();

                foreach(var CurritemData in _poapain)
                {
                    // Reset to the list count on each row. With an empty list the loop never runs,
                    // so the total shown is compared against the previous value, 0 on a fresh
                    // instance.
                    lnTotalTrans = _poapain.Count();
                    string words = GetNoInWords(Math.Abs(CurritemData.NSTKPICKUP)).ToString();

                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintBottom();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 0;
                        PrintHeader();
                    }

                    llBottomconfirmation = false;

                    // PadRight or PadLeft followed by Substring forces each column to an exact
                    // width: a 12-character client name keeps its first 10, and a 4-character code
                    // is padded to 10.
                    zumItem = lcCondensemode + CharBlnkSpace + xnCnt.ToString().PadLeft(4).Substring(0, 4) + CharBlnkSpace +
                       Convert.ToString(CurritemData.CDPID).Trim().PadRight(10).Substring(0, 10) + CharBlnkSpace + Convert.ToString(CurritemData.CDPCODE).Trim().PadRight(9).Substring(0, 9) + CharBlnkSpace + Convert.ToString(CurritemData.CCLIENTNAME).Trim().PadRight(10).Substring(0, 10) + CharBlnkSpace + Convert.ToString(CurritemData.CISINCODE).Trim().PadRight(12).Substring(0, 12) + CharBlnkSpace +
                       Convert.ToString(CurritemData.CSCRIPNAME).Trim().PadRight(13).Substring(0, 13) + CharBlnkSpace + Math.Abs(CurritemData.NSTKPICKUP).ToString("#,##0.000").Trim().PadLeft(11).Substring(0, 11) + CharBlnkSpace + words.Trim().PadRight(80).Substring(0, 80);

                    if (tnConfirmation == 1)
                    {
                        // The confirmation line repeats the column widths with blanks, leaving
                        // room beneath the row.
                        zumItem = zumItem + NLChar + lcCondensemode + CharBlnkSpace + "".PadLeft(4).Substring(0, 4) + CharBlnkSpace + Convert.ToString("").PadRight(10).Substring(0, 10) + CharBlnkSpace + Convert.ToString("").Trim().PadRight(9).Substring(0, 9) + CharBlnkSpace + Convert.ToString("").Trim().PadRight(10).Substring(0, 10) + CharBlnkSpace + Convert.ToString("").Trim().PadRight(12).Substring(0, 12) + CharBlnkSpace + Convert.ToString("").Trim().PadRight(13).Substring(0, 13) + CharBlnkSpace + Convert.ToString("").Trim().PadLeft(11).Substring(0, 11) + CharBlnkSpace + "".PadRight(80).Substring(0, 80);
                    }

                    zumItem = zumItem + NLChar;

                    // Matches the 156-column width passed to GetHeading and GetPageBreak.
                    zumItem = zumItem + lcCondensemode + new string('-', 156) + NLChar;

                    WritetoFile(lnSameLine, zumItem);
                    // A row counts as two lines, the data line and the dashed rule, plus one more
                    // when the confirmation line adds a third.
                    lnPlineno = lnPlineno + 2;
                    if (tnConfirmation == 1)
                    {
                        lnPlineno = lnPlineno + 1;
                    }

                    // Pickups of -5 and +3 sum to -2, which the footer shows as 2.000.
                    lnTotalNet = lnTotalNet + CurritemData.NSTKPICKUP;
                    lnNoofTrans = lnNoofTrans + 1;
                    xnCnt++;
                }

                PrintBottom();
            }
            SW.Flush();
            SW.Close();
        }

        private void PrintHeader()
        {
            lcReportnumber = "";

            lcDataHeading = lcCondensemode + CharBlnkSpace + "DP POA To Benificial Id";

            lcDateFrom = lcCondensemode + tcBrCode + NLChar + tcProductcode + CharBlnkSpace + lcReportHeading + NLChar + CurrUserObj.FinancialYear + CharBlnkSpace + tcBendpcode.ToString().PadRight(18) + CharBlnkSpace + tcBendpid + CharBlnkSpace + tcClientcode + CharBlnkSpace + tdStartdate.ToString("dd/MM/yyyy").PadRight(18) + CharBlnkSpace + tdEnddate.ToString("dd/MM/yyyy") + NLChar + tcBalanceCheck;


            GetHeading(lcReportnumber, "", lcDataHeading, lcDateFrom, 156, false, true, false, true);
            // The header fills 12 lines plus any extra lines, so rows start counting from there.
            lnPlineno = 12 + lnExtraline;
        }

        private void PrintBottom()
        {

            lcPrintLine = string.Empty;

            // Only the footer after the final row shows the total. With 3 rows and a page break
            // after 2, the first footer sees 2 ≠ 3 and omits it.
            if (lnTotalTrans == lnNoofTrans)
            {
                lcPrintLine = lcPrintLine + "Total Qty : " + Math.Abs(lnTotalNet).ToString("#,##0.000") + NLChar;
            }

            lcPrintLine = lcPrintLine + " Signatory for " + CurrUserObj.CompanyName + NLChar + NLChar + NLChar;

            // Reserves 6 lines for the footer in the line count.
            lnPlineno = lnPlineno + 6;

            GetPageBreak(lcPrintLine, 156, true);

        }

    }
}
