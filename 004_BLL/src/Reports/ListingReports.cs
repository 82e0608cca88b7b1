/*
 * Prints the lapsed deposit master file listing as fixed-width text through the DosPrinting base,
 * with no totals. PrintReport sets a 50-line page limit, fetches print options and the run date,
 * then for each copy writes a heading and one padded line per DataTable row. Whenever the line
 * count reaches the limit, it calls PrintFooter for a page break and PrintHeader again. Whether
 * tcReportselect equals "SUMMARISED" decides if rows and headings start with the CPI and
 * condensed-mode codes. The output stream is flushed and closed once after all copies.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Reports
{
    internal class ListingReports
    {
        public class ListingPrinter : DosPrinting
        {
            /// <summary>
            /// The user given to the constructor; it is only read to fetch the run date.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Model.modUser currUserObj;

            public ListingPrinter(Model.modUser user) : base()
            {
                CurrUserObj = user;
            }

            private Model.modUser CurrUserObj
            {
                get
                {
                    return this.currUserObj;
                }
                set
                {
                    this.currUserObj = value;
                }
            }

            /// <summary>
            /// Each copy ends with a dashed rule instead of a footer, so no page break follows a
            /// copy's last page.
            /// </summary>
            public void PrintReport(DataTable dt)
            {
                // Set before GetOptionSelect runs; the row loop compares lnPlineno against
                // whatever value lnPgbreak holds by then.
                this.lnPgbreak = 50;
                this.GetOptionSelect(false, "");
                this.GetRundate(this.CurrUserObj);
                for (int i = 0; i <= this.tnTotcopies - 1; i++)
                {
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    this.PrintHeader(this.tcClientcode, this.tcClientName, this.tcBrCode);
                    if (this.tnPageskip == 1)
                    {
                        this.lnPlineno = 0;
                        this.lnPageno = 1;
                    }

                    IEnumerator enumerator = dt.Rows.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        DataRow loRow = (DataRow) enumerator.Current;
                        this.llBottomconfirmation = false;
                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            this.PrintFooter();
                            this.lnPageno++;
                            this.PrintHeader(this.tcClientcode, this.tcClientName, this.tcBrCode);
                            // Setting 7 after the new heading overrides any count the heading
                            // left. While lnPgbreak stays 50, each later page takes 43 rows.
                            this.lnPlineno = 7;
                        }

                        // Only the exact text "SUMMARISED" drops the condensed prefix; any other
                        // value, null included, keeps it.
                        string lcRowPrefix = (this.tcReportselect != "SUMMARISED") ? this.lcCondensemode : "";
                        // Fixed-width columns, each trimmed, padded and cut to its width: 5, 10,
                        // 5, 9, 12 and 24, two spaces, then 2, 12, 11 and 20, a condensed code and
                        // space, 2, 4, 13 and 23, another condensed code and space, and 2 for the
                        // currency code.
                        string lcRowLine = lcRowPrefix + Convert.ToString(loRow["CODE"]).Trim().PadRight(5)
                            .Substring(0, 5) + Convert.ToString(loRow["OLD_ACCT_NO"]).Trim().PadRight(10)
                            .Substring(0, 10) + Convert.ToString(loRow["BRNCH"]).Trim().PadRight(5)
                            .Substring(0, 5) + Convert.ToString(loRow["SQ"]).Trim().PadRight(9)
                            .Substring(0, 9) + Convert.ToString(loRow["TIN_NO"]).Trim().PadRight(12)
                            .Substring(0, 12) + Convert.ToString(loRow["SHRT_TTL"]).Trim().PadRight(24)
                            .Substring(0, 24) + "  " + Convert.ToString(loRow["NAT_COD"]).Trim().PadRight(2)
                            .Substring(0, 2) + Convert.ToString(loRow["ACCT_ID_NO"]).Trim().PadRight(12)
                            .Substring(0, 12) + Convert.ToString(loRow["PROD_COD"]).Trim().PadRight(11)
                            .Substring(0, 11) + Convert.ToString(loRow["SYS_COD_REF6"]).Trim().PadRight(20)
                            .Substring(0, 20) + FreeTextFont.Condensed + " " + Convert.ToString(loRow["REMRKS"]).Trim().PadRight(2)
                            .Substring(0, 2) + Convert.ToString(loRow["SEX"]).Trim().PadRight(4)
                            .Substring(0, 4) + Convert.ToString(loRow["TEL_NO"]).Trim().PadRight(13)
                            .Substring(0, 13) + Convert.ToString(loRow["SPECIFIC_REMARKS"]).Trim().PadRight(23)
                            .Substring(0, 23) + FreeTextFont.Condensed + " " + Convert.ToString(loRow["CURR_COD"]).Trim().PadRight(2)
                            .Substring(0, 2);
                        // The full trimmed code is compared, although only its first two
                        // characters print above. The 15-wide overdraft limit is added only when
                        // the code is 048.
                        if (Convert.ToString(loRow["CURR_COD"]).Trim() == "048")
                        {
                            lcRowLine += Convert.ToString(loRow["OVERDRAFT_LIMIT"]).Trim().PadRight(15)
                                .Substring(0, 15) + FreeTextFont.AcASUnderlined;
                        }
                        else
                        {
                            lcRowLine += FreeTextFont.AcASUnderlined;
                        }

                        this.WritetoFile(1, lcRowLine);
                        this.lnPlineno++;
                    }

                    // Each copy closes with a 175-wide rule and a return to normal font.
                    this.WritetoFile(1, new string('-', 175) + FreeTextFont.Normal);
                }

                this.SW.Flush();
                this.SW.Close();
            }

            /// <summary>
            /// The heading depends only on tcReportselect; the report number and title are fixed
            /// text.
            /// </summary>
            private void PrintHeader(string tcReportname, string tcRun, string tcPreparer)
            {
                this.lcReportnumber = "Report Number ...... 4-014-01 S";
                this.lcReportHeading = "LAPSED DEPOSIT MASTER FILE REPORT";
                if (this.tcReportselect != "SUMMARISED")
                {
                    // lcDataHeading is set here and the column captions are appended below. When
                    // the selection is "SUMMARISED", the field starts empty.
                    this.lcDataHeading = this.lcCpi12 + this.lcCondensemode;
                }
                else
                {
                    this.lcDataHeading = "";
                }

                // Two caption lines joined by CRLF go after the optional printer codes.
                this.lcDataHeading += "LP       ACCT NO  BR.   SQ     TIN_NO       SHRT TITLE              NAT PRIM_NAIDNO  PROD_COD    OLD ACC  R SX TEL_NO        SPOUSE_NAME    TP N.ID_NO     SPONSOR NA   C SPONSOR SN";
                this.lcDataHeading += "\r\nCD. NO  BY NEW  OLD  RECORD________ MG LG RECORD_______ MD 1 NEW ______ 2 OLD ______ 3 NEW ____ 4 OLD ________ CL PLEDGE__ MT BT MATURE DATE HOUSE_/_PLOT_NO OST. PROP";
                // GetHeading receives a null date line for this report.
                this.lcDateFrom = null;
                this.GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 175, true, true, false, false);
            }

            /// <summary>
            /// Only breaks the page, passing the fixed value 156 and whatever lcPrintLine holds.
            /// </summary>
            private void PrintFooter()
            {
                this.GetPageBreak(this.lcPrintLine, 156, true);
            }
        }
    }
}
