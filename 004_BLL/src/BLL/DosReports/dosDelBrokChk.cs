/*
 * Prints the delivery brokerage checklist, a 142-column report with delivery, approved and
 * mismatch quantity columns, once per requested copy. The outer class only holds the nested
 * DelBrokChkDos, which does the printing. Its PrintBody groups the rows by exchange, book type and
 * settlement, and writes a two-line title per group, one line per row and a blank separator line.
 * The line counter is set to 20 after each heading and checked against lnPgbreak before every
 * title and row; on overflow, LedPageBreak ends the page and Ledgerheading starts the next. Each
 * copy ends with a dashed rule and a form feed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
namespace BLL.DosReports
{
    internal class dosDelBrokChk
    {
        public dosDelBrokChk() { }

        public class DelBrokChkDos : DosPrinting
        {
            private Model.modUser CurrUserObj { get; set; }

            /// <summary>
            /// The user is kept for GetRundate at the start of PrintBody.
            /// </summary>
            public DelBrokChkDos(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }

            public void PrintBody(List<SCDelChk> FillDelchk, DateTime tcTransactionDate)
            {
                // The page number is set once before the copy loop and is only ever increased, so
                // numbering carries on from one copy into the next.
                lnPageno = 0;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                string vcDelappqty = string.Empty;
                string vcDelqty = string.Empty;
                string vcMismatchqty = string.Empty;
                string lcstr = string.Empty;
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    lnPlineno = 0;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    Ledgerheading(tcClientcode, tcClientName, tcTransactionDate);
                    // A fixed 20 is used as the heading height here; it does not depend on
                    // lnExtraline.
                    lnPlineno = 20;
                    // Anonymous-type keys compare by value on all three fields. Groups come out in
                    // the order each combination first appears in FillDelchk, since nothing here
                    // sorts the rows.
                    var mExcsettParameter = from p in FillDelchk
                                            group p by new
                                            {
                                                p.CEXCHCODE,
                                                p.CBOOKTYPE,
                                                p.NSETTLEMENT
                                            } into grp
                                            select grp.Key;

                    foreach (var _ExchBookSettle in mExcsettParameter)
                    {
                        // Selects from the full list the rows whose three fields equal the group
                        // key, keeping their input order.
                        List<SCDelChk> listDelBroDetail = FillDelchk.Where(p => p.CEXCHCODE.Equals(_ExchBookSettle.CEXCHCODE) &
                                                                                p.CBOOKTYPE.Equals(_ExchBookSettle.CBOOKTYPE) &
                                                                                p.NSETTLEMENT.Equals(_ExchBookSettle.NSETTLEMENT)).ToList<SCDelChk>();

                        // A title needs room for both its lines. With lnPgbreak 60 and the counter
                        // at 59, 59 + 2 = 61 > 60, so the page breaks first; at 58, the title fits
                        // and ends exactly at 60.
                        if (lnPlineno + 2 > lnPgbreak)
                        {
                            lnPageno += 1;
                            LedPageBreak();
                            Ledgerheading(tcClientcode, tcClientName, tcTransactionDate);
                            lnPlineno = 20;
                        }
                        // The group title is followed by two newlines and counts as two lines.
                        lcstr = lcHeaderstart + string.Format("Exchange: {0}  BookType: {1}  Settlement: {2} \r\n\r\n", _ExchBookSettle.CEXCHCODE, _ExchBookSettle.CBOOKTYPE, _ExchBookSettle.NSETTLEMENT);
                        WritetoFile(lnSameLine, lcstr);
                        lnPlineno += 2;

                        foreach (SCDelChk w in listDelBroDetail)
                        {
                            // A row takes one line, so a break happens only once the counter has
                            // reached lnPgbreak.
                            if (lnPlineno >= lnPgbreak)
                            {
                                lnPageno += 1;
                                LedPageBreak();
                                Ledgerheading(tcClientcode, tcClientName, tcTransactionDate);
                                lnPlineno = 20;
                            }
                            llBottomconfirmation = false;
                            // A zero quantity prints as blank instead of 0.000, and any other
                            // value prints with three decimals; for example, 12.5 becomes
                            // "12.500", right-aligned in 17 columns. The three tests are
                            // independent, so one row can mix blanks and figures.
                            if (Convert.ToDouble(w.NDELAPPQTY) == 0)
                            {
                                vcDelappqty = " ";
                            }
                            else
                            {
                                vcDelappqty = Convert.ToString(string.Format("{0:0.000}", w.NDELAPPQTY));
                            }
                            if (Convert.ToDouble(w.DELQTY) == 0)
                            {
                                vcDelqty = " ";
                            }
                            else
                            {
                                vcDelqty = Convert.ToString(string.Format("{0:0.000}", w.DELQTY));
                            }
                            if (Convert.ToDouble(w.NMISMATCHQTY) == 0)
                            {
                                vcMismatchqty = " ";
                            }
                            else
                            {
                                vcMismatchqty = Convert.ToString(string.Format("{0:0.000}", w.NMISMATCHQTY));
                            }
                            // Two leading spaces, then widths 11, 25, 10, a space, 10, 11 and 21,
                            // then three 17-column quantities, give exactly the 142-character
                            // report width. A longer value is cut at its column width.
                            lcstr = "  " + Convert.ToString(w.OOWNCODE).Trim().PadRight(11).Substring(0, 11) +
                                    Convert.ToString(w.CLIENTNAME).Trim().PadRight(25).Substring(0, 25) +
                                    Convert.ToString(w.NPRODUCTCODE).Trim().PadLeft(10).Substring(0, 10) + " " +
                                    Convert.ToString(w.CDELIVERY).Trim().PadRight(10).Substring(0, 10) +
                                    Convert.ToString(w.COMPCODE).Trim().PadRight(11).Substring(0, 11) +
                                    Convert.ToString(w.COMPANYNAME).Trim().PadRight(21).Substring(0, 21) +
                                    vcDelqty.Trim().PadLeft(17).Substring(0, 17) +
                                    vcDelappqty.Trim().PadLeft(17).Substring(0, 17) +
                                    vcMismatchqty.Trim().PadLeft(17).Substring(0, 17);
                            lcstr += "\r\n";
                            WritetoFile(lnSameLine, lcstr);
                            lnPlineno += 1;
                        }
                        // A blank line separates groups and is counted in the line counter.
                        WritetoFile(lnSameLine, "\r\n");
                        lnPlineno += 1;
                    }
                    // The form feed after the rule makes the next copy start on a fresh sheet.
                    WritetoFile(1, new string('-', 142) + '\f');
                }
                this.SW.Flush();
                this.SW.Close();
            }

            private void Ledgerheading(string tcClientcode, string tcClientName, DateTime tcTransactionDate)
            {
                // Report number 146 and the transaction date are fixed into every page heading.
                lcReportNo = "146";
                lcReportnumber = "Report # : " + lcReportNo;
                lcDateFrom = "Transaction Date : " + tcTransactionDate.ToString("dd/MM/yyyy");
                lcReportHeading = "<= Delivery Brokerage Checklist $ for F.Y.:";
                lcDataHeading = "< Cl. Code > <------Client Name------> <P. Code> <Del Flg> <Sr. Code> <----Scrip Name----> <---Del. Qty.---> <Del. App. Qty.> <Mismatch Qty.>";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 142, true, true, false, false);
            }

            private void LedPageBreak()
            {
                // The inherited lcPrintLine is passed as it stands; this class never assigns it.
                GetPageBreak(lcPrintLine, 142, true);
            }
        }
    }
}
