/*
 * Prints a cash-bank summary as fixed-width text through the DosPrinting base, one block per bank
 * code. PrintBody loads options and the run date, then for each copy resets the page counters,
 * prints the header and writes each bank's bold heading followed by one padded line per row of
 * that bank. "D" selects a 103-column layout with six columns, including the accepted-mode text;
 * any other value selects a 100-column, five-column layout with a dd/MM/yyyy date. PrintHeader and
 * DrawSplitLine share the line and page counters with PrintBody through base fields, and the base
 * writer is flushed and closed once all copies are written.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace BLL
{
    public class CBankSummaryDos : DosPrinting
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the user so that PrintBody can pass it to GetRundate.
        /// </summary>
        public CBankSummaryDos(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable, List<GetCashBankDetail> lstCBSumary, string strDM)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string lcPrint = string.Empty;
            // The loop runs tnTotcopies times; with zero or fewer copies no body is written, but
            // the writer is still flushed and closed.
            for (int lnCopy = 0; lnCopy <= tnTotcopies - 1; lnCopy++)
            {
                // Resetting per copy makes each copy start again at page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHeader(strDM);
                lcPrint = string.Empty;
                WritetoFile(1, lcPrint);
                if (strDM == "D")
                {
                    llBottomconfirmation = false;
                    // Grouping keeps the first row of each bank code only to supply the heading's
                    // code and name; GroupBy keeps the order of first appearance, so rows for
                    // banks A, B, A give blocks A then B, with both A rows in the A block.
                    IEnumerable<GetCashBankDetail> lodataToPrint = from i in lstCBSumary
                                                                   group i by new
                                                                   {
                                                                       BANKCODE = i.BANKCODE
                                                                   } into g
                                                                   select g.First();
                    foreach (GetCashBankDetail lsCBSummary in lodataToPrint)
                    {
                        // The page break is checked only before a bank heading, so a bank with
                        // many rows can run past lnPgbreak.
                        if (lnPlineno >= lnPgbreak)
                        {
                            DrawSplitLine(strDM);
                            lnPageno = lnPageno + 1;
                            PrintHeader(strDM);
                        }
                        // The full list is filtered again for each bank; every row needs a
                        // non-null BANKCODE, because Equals is called on it.
                        List<GetCashBankDetail> loCBDataToprint = (from i in lstCBSumary
                                                                   where i.BANKCODE.Equals(lsCBSummary.BANKCODE)
                                                                   select i).ToList();
                        lcPrint = base.Bold_On + "Summary for " + lsCBSummary.BANKCODE + " " + lsCBSummary.BANKNAME + base.Bold_Off + "\r\n";
                        WritetoFile(lnSameLine, lcPrint);
                        lnPlineno++;
                        foreach (GetCashBankDetail lrow in loCBDataToprint)
                        {
                            // Padding and then cutting always yields exactly 6 characters, so a
                            // 10-character value keeps only its first 6, and a null value becomes
                            // 6 spaces.
                            string CB_DATE = Convert.ToString(lrow.CBDATE).Trim().PadRight(6).Substring(0, 6);
                            string CHQ_NO = Convert.ToString(lrow.CACCEPTEDMODE).Trim().PadRight(10).Substring(0, 10);
                            // A zero amount prints as a blank column; 1234.5 becomes "1,234.50",
                            // right-aligned in 20 characters. Text longer than 20 characters loses
                            // its rightmost digits.
                            string CHQ_AMT = ((Convert.ToDouble(lrow.CREDIT) != 0.0) ? Convert.ToDouble(lrow.CREDIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(20)
                                .Substring(0, 20);
                            string PY_VCHNO = ((Convert.ToDouble(lrow.DEBIT) != 0.0) ? Convert.ToDouble(lrow.DEBIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(20)
                                .Substring(0, 20);
                            string PY_AMT = ((Convert.ToDouble(lrow.VDEBIT) != 0.0) ? Convert.ToDouble(lrow.VDEBIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(20)
                                .Substring(0, 20);
                            string CB_PY_AMT = ((Convert.ToDouble(lrow.RUNNING) != 0.0) ? Convert.ToDouble(lrow.RUNNING).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(20)
                                .Substring(0, 20);
                            // Field widths 6+10+20+20+20+20 plus 5 separating spaces give 101
                            // characters before the line break.
                            lcPrint = CB_DATE + " " + CHQ_NO + " " + CHQ_AMT + " " + PY_VCHNO + " " + PY_AMT + " " + CB_PY_AMT + "\r\n";
                            WritetoFile(lnSameLine, lcPrint);
                            lnPlineno++;
                        }
                    }
                }
                else
                {
                    IEnumerable<GetCashBankDetail> lIECBDatatoPrint = from i in lstCBSumary
                                                                      group i by new
                                                                      {
                                                                          BANKCODE = i.BANKCODE
                                                                      } into g
                                                                      select g.First();
                    foreach (GetCashBankDetail lsCBSummary2 in lIECBDatatoPrint)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            DrawSplitLine(strDM);
                            lnPageno += 1;
                            PrintHeader(strDM);
                        }
                        List<GetCashBankDetail> loCBDataToprint2 = (from i in lstCBSumary
                                                                    where i.BANKCODE.Equals(lsCBSummary2.BANKCODE)
                                                                    select i).ToList();
                        lcPrint = base.Bold_On + "Summary for " + lsCBSummary2.BANKCODE + " " + lsCBSummary2.BANKNAME + base.Bold_Off + "\r\n";
                        WritetoFile(lnSameLine, lcPrint);
                        lnPlineno++;
                        foreach (GetCashBankDetail lrow2 in loCBDataToprint2)
                        {
                            // The date is formatted to exactly 10 characters, so the pad and cut
                            // only guard the width.
                            string CB_DATE2 = lrow2.CB_DATE.ToString("dd/MM/yyyy").Trim().PadRight(10)
                                .Substring(0, 10);
                            string CHQ_AMT2 = ((Convert.ToDouble(lrow2.CREDIT) != 0.0) ? Convert.ToDouble(lrow2.CREDIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(25)
                                .Substring(0, 25);
                            string PY_VCHNO2 = ((Convert.ToDouble(lrow2.DEBIT) != 0.0) ? Convert.ToDouble(lrow2.DEBIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(25)
                                .Substring(0, 25);
                            string PY_AMT2 = ((Convert.ToDouble(lrow2.VDEBIT) != 0.0) ? Convert.ToDouble(lrow2.VDEBIT).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(25)
                                .Substring(0, 25);
                            string CB_PY_AMT2 = ((Convert.ToDouble(lrow2.RUNNING) != 0.0) ? Convert.ToDouble(lrow2.RUNNING).ToString("#,##0.00", CultureInfo.InvariantCulture) : "").Trim().PadLeft(25)
                                .Substring(0, 25);
                            // Widths 10+25+25+25+25 plus 4 spaces give 114 characters per row.
                            lcPrint = CB_DATE2 + " " + CHQ_AMT2 + " " + PY_VCHNO2 + " " + PY_AMT2 + " " + CB_PY_AMT2 + "\r\n";
                            WritetoFile(lnSameLine, lcPrint);
                            lnPlineno++;
                        }
                    }
                }
                // The closing rule uses the same width per mode as PrintHeader passes to
                // GetHeading.
                string lbLine = (strDM == "D") ? new string('-', 103) : new string('-', 100);
                WritetoFile(1, lbLine + "\r\n");
                WritetoFile(1, lcPrintLine);
            }
            // Flushing and closing come after the copy loop so that every copy reaches the same
            // output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Passes lcPrintLine and the mode's width (103 for "D", otherwise 100) to GetPageBreak,
        /// which PrintBody calls before starting a new page.
        /// </summary>
        private void DrawSplitLine(string DM)
        {
            string lcChar = lcPrintLine;
            int lnLenght;
            if (DM == "D")
            {
                lnLenght = 103;
            }
            else
            {
                lnLenght = 100;
            }
            GetPageBreak(lcChar, lnLenght, true);
        }

        /// <summary>
        /// Sets the report heading fields, builds the selection text from lcDateFrom and the four
        /// codes joined by "/", and calls GetHeading with the mode's width.
        /// </summary>
        private void PrintHeader(string DM)
        {
            lcReportnumber = "DDATE,9,C";
            lcReportHeading = "Cash Bank Details";
            string lcWhere = string.Empty;
            if (DM == "D")
            {
                // The column captions are fixed text and must be kept in step with the field
                // widths built in PrintBody.
                lcDataHeading = "CB_DATE(L=10)         CHQ_NO(L=10)             CHQ_AMT(L=20)        PY_VCHNO(L=20)        PY_AMT(L=20)       CB_PY_AMT(L=20)";
            }
            else
            {
                lcDataHeading = "CB_DATE(L=10)        CHQ_AMT(L=25)        PY_VCHNO(L=25)     PY_AMT(L=25)       CB_PY_AMT(L=25)";
            }
            // The first line of this text is the date range and the second holds the zone, region,
            // exchange and product codes.
            lcWhere = lcDateFrom + "\r\n" + tcZonecode + "/" + tcRegioncode + "/" + tcExchangecode + "/" + tcProductcode;
            int lnPointsize = (DM == "D") ? 103 : 100;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcWhere, lnPointsize, true, true, false, false);
            // The header takes 7 lines plus lnExtraline, so this overwrites the zero set in
            // PrintBody, and body lines are counted below the header.
            lnPlineno = 7 + lnExtraline;
        }
    }
}
