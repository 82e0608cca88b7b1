/*
 * Renders a dataset of capital-gain rows as a fixed-width text report through the writer, counters
 * and printer control strings inherited from DosPrinting. PrintBody re-sorts the detail table by
 * section. For each requested copy it then writes a heading block, a section header whenever the
 * section changes, one line per row, and total lines between runs of rows that share the same
 * secondary field. SetHeadingandPageTitle and GetPageBreak wrap the two custom helpers at the end
 * with this report's titles and its 173-column width. Page and line counters are shared fields, so
 * heading, page-break and body code must keep lnPlineno in step with what is actually written.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Model;

/// <summary>
/// Has no state of its own. The empty constructor is its only direct member, and the report logic
/// lives in the nested Ledger class.
/// </summary>
public class DosShortLongTermCapitalGains
{
    #region "Constructor"
    public DosShortLongTermCapitalGains()
    {
    }
    #endregion
    #region "Ledger"
    /// <summary>
    /// Takes SW, WritetoFile, the page and line counters and the control strings from DosPrinting.
    /// One instance carries page and line state across every copy printed by PrintBody.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Used only to pass to GetRundate at the start of PrintBody.
        /// </summary>
        private Model.modUser CurrUserObj { get; }
        /// <summary>
        /// Set by PrintBody and read by GetHeadingCustom for the "Date From ... To" line of every
        /// heading, so they must be assigned before the first heading is written.
        /// </summary>
        public DateTime ldSdate, ldEdate;
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Expects Tables[1] to be the detail table named dos_hdr_dt, plus a table named repsection
        /// that maps section codes to names. Each pass of the copy loop prints the whole report
        /// again, and the writer is flushed and closed only after the last copy.
        /// </summary>
        public void PrintBody(DataSet loDataSet, DateTime tcStartDate, DateTime tcEndDate)
        {
            // Builds a copy of the detail table sorted by section_fld so rows of one section are
            // contiguous. The grouping below only sees a new section when the value differs from
            // the previous row, so unsorted rows would print a section header more than once.
            var sortedView = new DataView(loDataSet.Tables[1]);
            sortedView.Sort = "section_fld";
            var sortedDataTable = sortedView.ToTable();
            sortedDataTable.TableName = "dos_hdr_dt";
            // The original must be removed before the sorted copy is added, because a DataSet
            // rejects two tables with the same name. Later lookups by dos_hdr_dt then find the
            // sorted copy.
            loDataSet.Tables.Remove("dos_hdr_dt");
            loDataSet.Tables.Add(sortedDataTable);

            ldSdate = tcStartDate;
            ldEdate = tcEndDate;
            // The first heading is written with whatever lnPageno holds at that point, and the
            // count is not reset between copies.
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // A tnTotcopies of zero or less prints nothing, but the writer is still flushed and
            // closed.
            for (int MDefaultCopies = 0; MDefaultCopies <= tnTotcopies - 1; MDefaultCopies++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                // Writes the heading block and leaves lnPlineno at 17, that is 11 plus the 6 set
                // in GetHeadingCustom.
                SetHeadingandPageTitle();
                // When tnPageskip is 1 after the heading, the body treats the page as empty and
                // numbering restarts at page 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // lcSection and pDocNoAscii hold the previous row's section and secondary values.
                // llfirstlen counts rows in the current section and llflag counts rows in the
                // current secondary run. lcblkname stays empty and only prefixes total lines.
                string lcSection = string.Empty;
                string lcSectionDesc = string.Empty;
                string lcPrintline = string.Empty;
                string lcblkname = string.Empty;
                string pDocNoAscii = string.Empty;

                int llfirstlen = 0;
                int llblklen = 0;
                int llflag = 0;
                // The first six are assigned from each detail row at the end of the loop, so when
                // a total line prints they hold the values of the row just before it. The other
                // six are only ever set to zero here, so they print as blank 18-character columns.
                double TotalVoucherDebitAmount = 0;
                double TotalVoucherCreditAmount = 0;
                double TotalCumulativeDebitAmount = 0;

                double TotalDebitAmount = 0;
                double TotalCreditAmount = 0;
                double TotalBalanceAmount = 0;
                double TotalTotalLoss = 0;
                double TotalTotalGain = 0;
                double TotalTotalDividend = 0;
                double TotalTotalNet = 0;
                double TotalTotalTax = 0;
                double TotalTotalSurcharge = 0;

                foreach (DataRow loDataRow in loDataSet.Tables["dos_hdr_dt"].Rows)
                {
                    llBottomconfirmation = false;
                    // Checked before every row so no row starts past lnPgbreak. GetPageBreak
                    // writes a trailer, the page number advances, and the new heading resets
                    // lnPlineno.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreak();
                        lnPageno += 1;
                        SetHeadingandPageTitle();
                    }

                    // Same section as the previous row, so only the secondary-field run may have
                    // ended.
                    if ((loDataRow["section_fld"].ToString().Trim() == lcSection))
                    {
                        llfirstlen++;
                        llblklen++;

                        // Check if the secondary property changes
                        if (loDataRow["secondary_fld"].ToString().Trim() == pDocNoAscii)
                        {
                            llflag++;
                        }
                        else
                        {
                            // A run of more than one row gets a total line, and a single-row run
                            // gets an empty write as a spacer. For example, secondary values A, A,
                            // B print two A rows, a total line, then the B row.
                            if (llflag > 1)
                            {
                                // Each amount is right-aligned in 18 characters, cut to its first
                                // 18 if longer, or replaced by 18 spaces when exactly zero, which
                                // keeps the columns aligned. The fixed space strings between
                                // amounts set the gaps.
                                lcPrintline = lcblkname + String.Concat(lcDoubstrikestart + "Total --->", TotalVoucherDebitAmount is 0.0 ? "                  " : TotalVoucherDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "               ", TotalVoucherCreditAmount is 0.0 ? "                  " : TotalVoucherCreditAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalCumulativeDebitAmount is 0.0 ? "                  " : TotalCumulativeDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "                  ", TotalDebitAmount is 0.0 ? "                  " : TotalDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalCreditAmount is 0.0 ? "                  " : TotalCreditAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalBalanceAmount is 0.0 ? "                  " : TotalBalanceAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalTotalLoss is 0.0 ? "                  " : TotalTotalLoss.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "               ", TotalTotalGain is 0.0 ? "                  " : TotalTotalGain.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalTotalDividend is 0.0 ? "                  " : TotalTotalDividend.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalTotalNet is 0.0 ? "                  " : TotalTotalNet.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalTotalTax is 0.0 ? "                  " : TotalTotalTax.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "            ", TotalTotalSurcharge is 0.0 ? "                  " : TotalTotalSurcharge.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "│", lcDoubstrikeend, CarriageReturn);
                                // Counted as five lines against lnPgbreak, although a single
                                // string is written.
                                lnPlineno += 5;
                                WritetoFile(lnSameLine, lcPrintline);
                            }
                            else if (llflag == 1)
                            {
                                lcPrintline = "";
                                lnPlineno += 2;
                                WritetoFile(lnSameLine, lcPrintline);
                            }

                            // Starts the new run with this row already counted as its first
                            // member.
                            pDocNoAscii = loDataRow["secondary_fld"].ToString().Trim();
                            llflag = 1;
                            TotalVoucherDebitAmount = 0;
                            TotalVoucherCreditAmount = 0;
                            TotalCumulativeDebitAmount = 0;
                            TotalDebitAmount = 0;
                            TotalCreditAmount = 0;
                            TotalBalanceAmount = 0;
                            TotalTotalLoss = 0;
                            TotalTotalGain = 0;
                            TotalTotalDividend = 0;
                            TotalTotalNet = 0;
                            TotalTotalTax = 0;
                            TotalTotalSurcharge = 0;
                        }
                    }
                    else
                    {
                        // New section: the previous run ends without a total line, and every
                        // counter restarts with this row as the first of both the section and the
                        // run.
                        lcSection = loDataRow["section_fld"].ToString().Trim();
                        pDocNoAscii = loDataRow["secondary_fld"].ToString().Trim();
                        llfirstlen = 1;
                        llblklen++;
                        llflag = 1;
                        TotalVoucherDebitAmount = 0;
                        TotalVoucherCreditAmount = 0;
                        TotalCumulativeDebitAmount = 0;
                        TotalDebitAmount = 0;
                        TotalCreditAmount = 0;
                        TotalBalanceAmount = 0;
                        TotalTotalLoss = 0;
                        TotalTotalGain = 0;
                        TotalTotalDividend = 0;
                        TotalTotalNet = 0;
                        TotalTotalTax = 0;
                        TotalTotalSurcharge = 0;
                    }
                    // After either branch lcSection equals this row's section, so this fires only
                    // on a section's first row, where llfirstlen is 1.
                    if ((loDataRow["section_fld"].ToString().Trim() == lcSection) & (llfirstlen == 1))
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                            SetHeadingandPageTitle();
                        }
                        lcSection = Convert.ToString(loDataRow["section_fld"]).Trim();
                        var dtDataSrno = loDataSet.Tables["repsection"].DefaultView.ToTable();
                        // Apostrophes are doubled because DataTable.Select filter syntax wraps
                        // string values in single quotes.
                        var foundRows = dtDataSrno.Select("section_fld = '" + lcSection.Replace("'", "''") + "'");

                        // With no match, lcSectionDesc keeps the previous section's description,
                        // or stays empty for the first section.
                        if (foundRows.Length != 0)
                        {
                            lcSectionDesc = Convert.ToString(foundRows[0]["section_name_fld"].ToString());
                        }
                        lcPrintline = lcHeaderSection + lcHeaderstart + "Section: " + lcSectionDesc + " (" + lcSection + lcHeaderend + lcCondensemode + CarriageReturn;
                        WritetoFile(lnSameLine, lcPrintline);
                        // The section header is counted as two lines.
                        lnPlineno += 2;
                    }

                    // A date is written as 10 characters, while a blank date gives 11 spaces. Both
                    // are followed by the separator below, so the blank case is one character
                    // wider.
                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["date_int_fld"]).Trim())))
                    {
                        lcPrintline = Convert.ToDateTime(loDataRow["date_int_fld"]).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10);
                    }
                    else
                    {
                        lcPrintline = "           ";
                    }

                    // Checked again because the section header written above may have filled the
                    // page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreak();
                        lnPageno = lnPageno + 1;
                        SetHeadingandPageTitle();
                    }

                    // Text columns are left-aligned, then padded or cut to 10 or 14 characters.
                    lcPrintline = lcPrintline + "│" + Convert.ToString(loDataRow["secondary_fld"]).Trim().PadRight(10).Substring(0, 10) + "│" + Convert.ToString(loDataRow["voucher_num_fld"]).Trim().PadRight(14).Substring(0, 14) + "│";
                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["share_open_price_fld"]).Trim())) && Convert.ToString(loDataRow["share_open_price_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["share_open_price_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(6).Substring(0, 6) + "│";
                    else
                        lcPrintline += "      " + "│";

                    // open_date_fld is formatted as a number here, not as a date.
                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["open_date_fld"]).Trim())) && Convert.ToString(loDataRow["open_date_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["open_date_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "│";
                    else
                        lcPrintline += "          " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["fmv_fld"]).Trim())) && Convert.ToString(loDataRow["fmv_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["fmv_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "│";
                    else
                        lcPrintline += "          " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["indexation_fld"]).Trim())) && Convert.ToString(loDataRow["indexation_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["indexation_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "│";
                    else
                        lcPrintline += "          " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["share_close_price_fld"]).Trim())) && Convert.ToString(loDataRow["share_close_price_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["share_close_price_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + "│";
                    else
                        lcPrintline += "          " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["share_sales_price_fld"]).Trim())) && Convert.ToString(loDataRow["share_sales_price_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["share_sales_price_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "│";
                    else
                        lcPrintline += "          " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["no_sold_fld"]).Trim())) && Convert.ToString(loDataRow["no_sold_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["no_sold_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "│";
                    else
                        lcPrintline += "          " + "│";

                    // The blank case keeps the same 11-character width but writes no separator
                    // character.
                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["sales_date_fld"]).Trim())))
                        lcPrintline += Convert.ToDateTime(loDataRow["sales_date_fld"]).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + "│";
                    else
                        lcPrintline += "           ";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["lt_due_fld"]).Trim())) && Convert.ToString(loDataRow["lt_due_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["lt_due_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13) + "│";
                    else
                        lcPrintline += "              " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["st_due_fld"]).Trim())) && Convert.ToString(loDataRow["st_due_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["st_due_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(11).Substring(0, 11) + "│";
                    else
                        lcPrintline += "           " + "│";

                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["net_lt_gain_fld"]).Trim())) && Convert.ToString(loDataRow["net_lt_gain_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["net_lt_gain_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(11).Substring(0, 11) + "│";
                    else
                        lcPrintline += "           " + "│";

                    // The last column ends with a space and the carriage return instead of a
                    // separator.
                    if (!(string.IsNullOrWhiteSpace(Convert.ToString(loDataRow["dividend_fld"]).Trim())) && Convert.ToString(loDataRow["dividend_fld"]).Trim() != "0.00")
                        lcPrintline += Convert.ToDouble(loDataRow["dividend_fld"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(14).Substring(0, 14) + " " + CarriageReturn;
                    else
                        lcPrintline += "              " + CarriageReturn;

                    // network_contri_fld and net_st_gain_fld reach the report only through total
                    // lines, not the detail line.
                    TotalVoucherDebitAmount = Convert.ToDouble(loDataRow["network_contri_fld"]);
                    TotalVoucherCreditAmount = Convert.ToDouble(loDataRow["lt_due_fld"]);
                    TotalCumulativeDebitAmount = Convert.ToDouble(loDataRow["net_st_gain_fld"]);
                    TotalDebitAmount = Convert.ToDouble(loDataRow["st_due_fld"]);
                    TotalCreditAmount = Convert.ToDouble(loDataRow["net_lt_gain_fld"]);
                    TotalBalanceAmount = Convert.ToDouble(loDataRow["dividend_fld"]);

                    WritetoFile(lnSameLine, lcPrintline);
                    // Each detail row counts as one line.
                    lnPlineno = lnPlineno + 1;
                }

                // Closes the last run of the report unconditionally, even when it held a single
                // row.
                lcPrintline = lcblkname + String.Concat(lcDoubstrikestart + "Total --->", TotalVoucherDebitAmount is 0.0 ? "                  " : TotalVoucherDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "               ", TotalVoucherCreditAmount is 0.0 ? "                  " : TotalVoucherCreditAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalCumulativeDebitAmount is 0.0 ? "                  " : TotalCumulativeDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "                  ", TotalDebitAmount is 0.0 ? "                  " : TotalDebitAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalCreditAmount is 0.0 ? "                  " : TotalCreditAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalBalanceAmount is 0.0 ? "                  " : TotalBalanceAmount.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalTotalLoss is 0.0 ? "                  " : TotalTotalLoss.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "               ", TotalTotalGain is 0.0 ? "                  " : TotalTotalGain.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "              ", TotalTotalDividend is 0.0 ? "                  " : TotalTotalDividend.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalTotalNet is 0.0 ? "                  " : TotalTotalNet.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "             ", TotalTotalTax is 0.0 ? "                  " : TotalTotalTax.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "            ", TotalTotalSurcharge is 0.0 ? "                  " : TotalTotalSurcharge.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 18), "│", lcDoubstrikeend, CarriageReturn);
                lnPlineno = lnPlineno + 5;
                WritetoFile(lnSameLine, lcPrintline);

                // lcFinalTotalLine comes from the inherited state and is written once at the end
                // of every copy.
                WritetoFile(lnSameLine, lcFinalTotalLine);
            }
            // Flushed and closed only after every copy, so the output is complete only when all
            // copies have been written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Sets this report's titles and asks for width 173, with the financial year and condensed
        /// mode on. lcDateFrom is null, so no extra date line is written. lnPlineno then becomes 11
        /// plus the lnExtraline of 6 just set by GetHeadingCustom.
        /// </summary>
        private void SetHeadingandPageTitle()
        {
            lcReportnumber = "Schedule112A";
            lcReportHeading = "FORM 112A - LONG TERM CAPITAL GAINS IN EXCESS OF ONE LAKH CAN BE TOTALLED AND ";
            lcDataHeading = "DIRECTLY ENTERED INTO SCHEDULE 112A";
            lcDateFrom = null;
            GetHeadingCustom(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 173, true, true, false, false);
            lnPlineno = 11 + lnExtraline;
        }
        /// <summary>
        /// Passes the inherited lcPrintLine field, not PrintBody's local line. With ShowLine false,
        /// the helper writes 173 spaces if that field has text, or 173 dashes if it is empty.
        /// </summary>
        private void GetPageBreak()
        {
            GetPageBreakCustom(lcPrintLine, 173, false);
        }
        #region "Global Fns"
        /// <summary>
        /// Writes each heading line with mode 1 and leaves lnExtraline at 6 whichever path is
        /// taken, even though the number of lines written varies with the flags. A width of exactly
        /// 156, the default, is drawn as 150 characters; any other width, such as 173 here, is used
        /// as given.
        /// </summary>
        public void GetHeadingCustom(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, int lnRepeatNoOfChracter = 156, bool ShowFinYear = true, bool ShowCondense = true, bool gcSetPageNumber = false, bool gcFirmnameLAst = false)
        {
            lnExtraline = 0;
            // Run date and time are refreshed only when the setup flags are on; otherwise the
            // earlier values in lcRundate and lcRuntime are reused.
            if (gcSetUpRunDate)
            {
                lcRundate = "Rundate: " + DateTime.Today.Date.ToString("dd/MM/yyyy");
            }

            if (gcSetUpRunTime)
            {
                lcRuntime = "Runtime: " + DateAndTime.Now.ToString("hh:mm tt");
            }

            // Print Page No
            if (!gcSetPageNumber)
            {
                lcPageno = "Page: " + lnPageno.ToString();
            }

            if (ShowCondense)
            {
                WritetoFile(1, lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            else
            {
                WritetoFile(1, lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }

            // With gcFirmnameLAst true only the firm name is written, and the report heading and
            // date-range lines are skipped.
            if (gcFirmnameLAst)
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
            }
            else
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
                if (ShowFinYear)
                {
                    WritetoFile(1, lcHeaderstart + lcReportHeading + "FY: " + gcFinancialyear + lcHeaderend);
                    WritetoFile(1, "Date From: " + ldSdate.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + " To: " + ldEdate.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + lcCpi12 + lcCondensemode);
                }
                else
                {
                    WritetoFile(1, lcHeaderstart + lcReportHeading + lcHeaderend);
                    WritetoFile(1, "Date From: " + ldSdate.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + " To: " + ldEdate.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + lcCpi12 + lcCondensemode);
                }
            }

            // An extra heading line is written only for a non-null lcDateFrom.
            if ((lcDateFrom is not null))
            {
                WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);
            }

            if (ShowCondense)
                WritetoFile(1, lcCondensemode);

            lnExtraline = lnExtraline + 6;
            // Dashed rules go above and below the data heading, using the same 156-to-150 width
            // rule.
            WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
            if (ShowCondense)
            {
                WritetoFile(1, lcCondensemode + lcDataHeading);
            }
            else
            {
                WritetoFile(1, lcDataHeading);
            }
            WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
        }
        /// <summary>
        /// Non-empty text with ShowLine true writes a rule and the text first. Non-empty text then
        /// always gets a line of spaces, while empty text gets a single dashed rule. Width follows
        /// the same 156-to-150 rule as the heading.
        /// </summary>
        public void GetPageBreakCustom(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
        {
            if (lcPrintLine != string.Empty)
            {
                if (ShowLine)
                {
                    WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
                    WritetoFile(1, lcPrintLine);
                }
                WritetoFile(1, new string(' ', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150) + CarriageReturn);
            }
            else
            {
                WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150) + CarriageReturn);
            }
        }
        #endregion
    }
    #endregion
}
