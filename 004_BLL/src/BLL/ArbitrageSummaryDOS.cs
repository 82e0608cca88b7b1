/*
 * Builds a fixed-width report from a DataTable of per-customer figures and writes it through the
 * writer inherited from DosPrinting. PrintBody loads option and run-date settings, then prints
 * each requested copy: it resets the page counters, writes a header, writes one padded line per
 * row, and ends with a dashed rule. ShowHeader and ShowFooter open and close pages whenever the
 * inherited line counter reaches lnPgbreak. SW is flushed and closed once, after the last copy.
 */
using System;
using System.Data;

namespace BLL
{
    public class ArbitrageSummaryDOS : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Keeps the user so that PrintBody can pass it to GetRundate.
        /// </summary>
        public ArbitrageSummaryDOS(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable, string OptionType)
        {            
            // Both calls run before the copy loop, so anything they set is in place before any
            // header or detail line is written.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string lcOptype = string.Empty;

            // Runs tnTotcopies times; if that is zero or less, no copies are written, but SW is
            // still flushed and closed below.
            for (int copycount = 0; copycount <= tnTotcopies - 1; copycount++)
            {


                // Resetting the counters for each copy makes every copy start again at page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                ShowHeader(OptionType);

                WritetoFile(1, lcOptype);
                foreach (System.Data.DataRow row in loDataTable.Rows)
                {
                    // tnPageskip was set to 0 above, so this branch runs only if it becomes 1
                    // while the rows are being written.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // When the line count reaches lnPgbreak, the current page is closed and a new
                    // numbered page is opened; ShowHeader then sets lnPlineno to the header height
                    // again.
                    if (lnPlineno >= lnPgbreak)
                    {
                        ShowFooter(OptionType);
                        lnPageno = lnPageno + 1;
                        ShowHeader(OptionType);
                    }

                    llBottomconfirmation = false;
                    string lcPrice = string.Empty;                    
                    string lcOrderQty1 = string.Empty;                    
                    string lcOrderQty2 = string.Empty;                    
                    string lcOrderQty3 = string.Empty;                    
                    string lcMatcher = string.Empty;                    
                    string lcOrderQty4 = string.Empty;                    
                    string lcOrderQty5 = string.Empty;                    
                    string lcOrderQty6 = string.Empty;                    
                    string lcOrderQty7 = string.Empty;                    

                    // A zero value prints as a blank column, and any other value uses the "N"
                    // format. For example, 1234.5 becomes "1,234.50" in a culture with comma
                    // grouping and two decimals. The same rule applies to each of the nine numeric
                    // columns below.
                    if (Convert.ToDouble(row["cnt1"]) == 0)
                        lcPrice = " ";
                    else
                        lcPrice = Convert.ToString(string.Format("{0:N}", row["cnt1"]));
                    if (Convert.ToDouble(row["tcnt1"]) == 0)
                        lcOrderQty1 = " ";
                    else
                        lcOrderQty1 = Convert.ToString(string.Format("{0:N}", row["tcnt1"]));
                    if (Convert.ToDouble(row["phour2"]) == 0)
                        lcOrderQty2 = " ";
                    else
                        lcOrderQty2 = Convert.ToString(string.Format("{0:N}", row["phour2"]));
                    if (Convert.ToDouble(row["tphour2"]) == 0)
                        lcOrderQty3 = " ";
                    else
                        lcOrderQty3 = Convert.ToString(string.Format("{0:N}", row["tphour2"]));
                    if (Convert.ToDouble(row["matcher"]) == 0)
                        lcMatcher = " ";
                    else
                        lcMatcher = Convert.ToString(string.Format("{0:N}", row["matcher"]));
                    if (Convert.ToDouble(row["mphour2"]) == 0)
                        lcOrderQty4 = " ";
                    else
                        lcOrderQty4 = Convert.ToString(string.Format("{0:N}", row["mphour2"]));
                    if (Convert.ToDouble(row["twomatcher"]) == 0)
                        lcOrderQty5 = " ";
                    else
                        lcOrderQty5 = Convert.ToString(string.Format("{0:N}", row["twomatcher"]));
                    if (Convert.ToDouble(row["phour1"]) == 0)
                        lcOrderQty6 = " ";
                    else
                        lcOrderQty6 = Convert.ToString(string.Format("{0:N}", row["phour1"]));
                    if (Convert.ToDouble(row["tphour1"]) == 0)
                        lcOrderQty7 = " ";
                    else
                        lcOrderQty7 = Convert.ToString(string.Format("{0:N}", row["tphour1"]));

                    // Each field is padded and then cut to a fixed width, so the columns line up.
                    // Text is left-aligned and numbers are right-aligned. Any longer value is cut
                    // from the right, so a 16-character amount keeps its first 14 characters. The
                    // widths, 10+29+4+2 for text and 12+14+14+14+13+14+13+14+14 for numbers, plus
                    // 13 single spaces, add up to 180, which matches the width passed to
                    // GetHeading.
                    string lcDetailLine = lcCpi12 + lcCondensemode +
                                               " " + bllBase.String(row["custodyCODE"] == DBNull.Value ? " " : row["custodyCODE"], true).PadRight(10).Substring(0, 10) +
                                               " " + bllBase.String(row["CUSNAME"] == DBNull.Value ? " " : row["CUSNAME"], true).Trim().PadRight(29).Substring(0, 29) +
                                               " " + bllBase.String(row["BRANCH"] == DBNull.Value ? " " : row["BRANCH"], true).PadRight(4).Substring(0, 4) +
                                               " " + bllBase.String(row["REP_CODE"] == DBNull.Value ? " " : row["REP_CODE"], true).PadRight(2).Substring(0, 2) +
                                               " " + lcPrice.Trim().PadLeft(12).Substring(0, 12) +
                                               " " + lcOrderQty1.Trim().PadLeft(14).Substring(0, 14) +
                                               " " + lcOrderQty2.Trim().PadLeft(14).Substring(0, 14) +
                                               " " + lcOrderQty3.Trim().PadLeft(14).Substring(0, 14) +
                                               " " + lcMatcher.Trim().PadLeft(13).Substring(0, 13) +
                                               " " + lcOrderQty4.Trim().PadLeft(14).Substring(0, 14) +
                                               " " + lcOrderQty5.Trim().PadLeft(13).Substring(0, 13) +
                                               " " + lcOrderQty6.Trim().PadLeft(14).Substring(0, 14) +
                                               " " + lcOrderQty7.Trim().PadLeft(14).Substring(0, 14) + (char)27 + "@";


                    // The line counter goes up after the write, so the next row's page-break check
                    // includes this line.
                    WritetoFile(lnSameLine, lcDetailLine);
                    lnPlineno += 1;

                }

                // Draws a 180-character rule under the last row, the same width as the heading.
                WritetoFile(1, lcCondensemode + new string('-', 180) + (char)15 + (char)18);

                WritetoFile(1, lcPrintLine);
            }

            // Flushing before closing makes sure all buffered copies reach the output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the report number and headings, and adds the pitch codes only when tcReportselect
        /// is not "S". After GetHeading writes the heading at width 180, lnPlineno is set to 12
        /// plus lnExtraline, so body lines count from below the header.
        /// </summary>
        private void ShowHeader(string option)
        {
            lcReportnumber = "LNCCL13";
            lcReportHeading = "        Arbitrage Summary";
            if (tcReportselect != "S")
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            else
                lcReportHeading = lcReportHeading + string.Empty;
            lcDataHeading = "          Description";
            if (tcReportselect != "S")
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
            lcDateFrom = lcCondensemode + "Period of " + tcSpecialmessage;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Ends the page through GetPageBreak at the same 180 width, passing lcPrintLine.
        /// </summary>
        private void ShowFooter(string option)
        {
            GetPageBreak(lcPrintLine, 180, true);
        }
    }

}
