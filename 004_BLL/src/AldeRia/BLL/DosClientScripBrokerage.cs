/*
 * Prints a scrip-wise brokerage report as fixed-width text lines from a DataTable, once for each
 * requested copy. Ledger uses the page and file machinery it inherits from DosPrinting. PrintBody
 * drives the run, calling PrintHeader at the top of each copy and page and PrintFooter before each
 * page break. Rows are grouped by consecutive Scripcode and series values: each group opens with
 * one line of brokerage ranges, and every row adds one line of turnover amounts and percentages.
 * The running line count in lnPlineno decides where pages break, and the shared writer SW is
 * flushed and closed once all copies are written.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using iTextSharp.text.pdf;
using Model;
using DataTable = System.Data.DataTable;

namespace AldeRia.bll
{
    public class DosClientScripBrokerage
    {

        public DosClientScripBrokerage()
        {
        }

        /// <summary>
        /// Keeps the current user so PrintBody can pass it to GetRundate. The page counters, print
        /// codes and writer it uses are not declared here and come from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {
            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            private modUser CurrUserObj { get; set; }
            
            public void PrintBody(DataTable loDataTable)
            {
                // The page number resets once per run, not per copy, so later copies continue the
                // numbering unless the header sets tnPageskip to 1.
                lnPageno = 0;
                GetOptionSelect();
                GetRundate(CurrUserObj);
                for (int lnCopy = 0; lnCopy <= tnTotcopies - 1; lnCopy++)
                {
                    // Each copy starts its line count and page-skip flag afresh before its first
                    // header.
                    lnPlineno = 0;
                    tnPageskip = 0;
                    PrintHeader();
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    string lcClcode = String.Empty;
                    string lcExchCode = String.Empty;
                    string lcBrokrange1From = string.Empty;
                    string lcBrokrange2To = string.Empty;
                    string lcBrokrange2From = string.Empty;
                    string lcBrokranges3 = string.Empty;
                    string lcPrintLine = string.Empty;
                    int lnclcodecount = 0;
                    int lnCount = 0;
                    // Each of the 64 stars becomes "*--", giving 192 characters plus a closing
                    // star, 193 in all.
                    string lcDerived = (new string('*', 64).Replace("*", "*--")) + "*";
                    foreach (DataRow dr in loDataTable.Rows)
                    {
                        llBottomconfirmation = false;
                        // lnPgbreak is the line budget per page; once it is reached, the footer
                        // ends the page and a new header starts the next one.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintFooter();
                            lnPageno++;
                            PrintHeader();
                            lnPlineno = 0;
                        }

                        // Trimmed values are compared, so padding differences do not split a
                        // group. A blank first row matches the empty starting values, but its
                        // count still goes from 0 to 1, so it gets a group line too.
                        if (dr["Scripcode"].ToString().Trim() == lcClcode && dr["series"].ToString().Trim() == lcExchCode)
                        {
                            lnclcodecount++;
                            lnCount++;
                        }
                        else
                        {
                            lcClcode = dr["Scripcode"].ToString().Trim();
                            lcExchCode = dr["series"].ToString().Trim();
                            lnclcodecount = 1;
                            lnCount++;
                        }

                        // After the branch above, lcClcode and lcExchCode always hold this row's
                        // values, so in effect only lnclcodecount == 1, the first row of a group,
                        // decides this.
                        if (dr["Scripcode"].ToString().Trim() == lcClcode &&
                            dr["series"].ToString().Trim() == lcExchCode &&
                            lnclcodecount == 1)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintFooter();
                                lnPageno++;
                                PrintHeader();
                                lnPlineno = 0;
                            }

                            lcBrokrange1From = Convert.ToString(dr["Brokrange1From"]).Trim();
                            lcBrokrange2To = Convert.ToString(dr["Brokrange2To"]).Trim();
                            lcBrokrange2From = Convert.ToString(dr["Brokrange2From"]).Trim();
                            lcBrokranges3 = Convert.ToString(dr["Brokranges3"]).Trim();
                            // lnCount counts every row of this copy, so it is 1 only on the copy's
                            // first row, whose group line gets no separator.
                            if (lnCount == 1)
                            {
                                lcDerived = string.Empty;
                            }
                            else
                            {
                                lcDerived = (new string('*', 64).Replace("*", "*--")) + "*";
                            }

                            lcPrintLine = lcCpi12 +lcCondensemode + "|- " + lcDerived + "|- " + lcBrokrange2To.Trim().PadRight(30) + "|- " + lcBrokrange1From + "|- " + lcBrokranges3.Trim().PadRight(30) + "|- " + lcBrokrange2From + "|- " + dr["valueat"].ToString().Trim().PadLeft(30) + "|";
                             
                            WritetoFile(lnSameLine, lcPrintLine);
                            // A group line is charged four lines of the page budget, and a detail
                            // line one.
                            lnPlineno = lnPlineno + 4;
                        }

                        // Amounts get three decimals in invariant culture, are padded left to the
                        // column width and then cut to it. For example, 1234.5 becomes "1234.500"
                        // padded to 12 characters, while a longer value keeps only its leading
                        // characters. Percentages are padded right and cut to three characters.
                        lcPrintLine = lcCpi12+lcCondensemode +
                                      Convert.ToDouble(dr["IntradayBuyTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "  " +
                                      Convert.ToDouble(dr["IntradaySellTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "  " +
                                      Convert.ToDouble(dr["IntradayNetTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "  " +
                                      Convert.ToString(dr["IntradayNetPercentage"]).Trim().PadRight(3).Substring(0, 3) + " " +
                                      Convert.ToDouble(dr["NonIntradayBuyTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "  " +
                                      Convert.ToString(dr["NonIntradayNetPercentage"]).Trim().PadRight(3).Substring(0, 3) + " " +
                                      Convert.ToDouble(dr["CNCBuyTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "  " +
                                      Convert.ToString(dr["CNCNetPercentage"]).Trim().PadRight(3).Substring(0, 3) + " " +
                                      Convert.ToDouble(dr["FNOBuyTurnover"])
                                          .ToString("0.000", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "  " +
                                      Convert.ToString(dr["FNONetPercentage"]).Trim().PadRight(3).Substring(0, 3) + "" + "|";
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                    }

                    // Each copy ends with a rule of 131 dashes.
                    WritetoFile(1, new string('-', 131) + "|");
                }

                // The writer is closed only after every copy, so all copies go to the same output.
                SW.Flush();
                SW.Close();
            }

            private void PrintHeader()
            {
                // Sets the heading fields that GetHeading prints; lcDateFrom is cleared so null is
                // passed as the start date.
                lcReportnumber = "CSB 03";
                lcReportHeading = "ADDITIONAL INFORMATION FOR THE MONTH ";
                lcDataHeading =
                    lcCpi12 + lcCondensemode + "SCRIPWISE_________ INTRADAY  ------ INTRADAY NONINTRADAY -------- NONINTRADAY CASH & CARRY -------------- CASH & CARRY FNO -------------------- FNO";
                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128);
            }

            private void PrintFooter()
            {
                // Uses the inherited lcPrintLine field, not the local in PrintBody; the form feed
                // ends the page.
                lcPrintLine = lcCpi12 + lcCondensemode + new string( '-', 131) + "\f";
                GetPageBreak(lcPrintLine, 131);
            }
        }
    }
}
