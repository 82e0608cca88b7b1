/*
 * Writes a journal ledger report as fixed-width text lines, mixed with the printer control strings
 * inherited from DosPrinting, through the base writer SW. Rows are sorted and grouped by
 * group_code. Each group gets a heading, numbered detail lines with credit and debit columns and
 * optional remark lines, and a footer with the credit total in words plus both totals in figures.
 * A caller constructs Ledger with the current user and then calls PrintBody, which sets the report
 * number and counters that GetHeading and PrintLine then read. PrintBody closes the writer at its
 * end.
 */
using Model;
using System;
using System.Data;
using AldeRia.BLL;
using System.Globalization;
using AldeRia.Branch;


namespace Reports
{
    public class JournalPrint
    {
        /// <summary>
        /// Inherits the control strings, page and line counters, copy count and writer from
        /// DosPrinting, and shares that state with the base methods it calls.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Supplies the run date, the address lines in each heading, and the user name and
            /// company name in each footer.
            /// </summary>
            private modUser CurrUserObj { get; set; }

            public Int32 tnPageSkipClicked = 0;

            /// <summary>
            /// Set by PrintBody and read by GetHeading, so it must be assigned before the first
            /// heading is written.
            /// </summary>
            string tc_ReportNo = string.Empty;

            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// Walks the sorted rows once per copy and writes one detail line per row. On each
            /// group_code change it writes the previous group's footer and a fresh heading, and
            /// after the last row it writes the final footer.
            /// </summary>
            public void PrintBody(DataTable loDataTable, string tcReportNo)
            {
                DataView loDataView = new DataView(loDataTable);

                // Group breaks are found only by comparing each row with the previous group code.
                // The sort keeps a group's rows together, so a group gets exactly one heading and
                // one footer.
                loDataView.Sort = "group_code";
                
                this.tc_ReportNo = tcReportNo;

                // The page counter starts at 0 here and is not reset per copy, so page numbers
                // keep rising across copies.
                lnPageno = 0;
                
                GetOptionSelect(true);

                GetRundate(CurrUserObj);


                // Runs tnTotcopies times, and each pass reprints the whole report. An empty table
                // or a copy count of 0 writes no body, but SW is still flushed and closed.
                for (int counting = 0; counting <= tnTotcopies - 1 && loDataView.Count > 0; counting++)
                {
                    // Reinitialise line number and page skip.
                    lnPlineno = 0;
                    tnPageskip = 0;
                    // Reading row 0 needs at least one row; the copy loop is skipped for an
                    // empty table.
                    string _ledgerCode = Convert.ToString(loDataView[0]["group_code"]).Trim();
                    DateTime _voucherDate = Convert.ToDateTime(loDataView[0]["dt_voucher"]);
                    string _narration = Convert.ToString(loDataView[0]["vm_narr"]).Trim();
                    GetHeading(_ledgerCode, _voucherDate, _narration);

                    string _prevLedgerCode = Convert.ToString(loDataView[0]["group_code"]).Trim();
                    string _printLine = string.Empty;
                    // Counts rows of the current group. Starting at 1 lets the first row raise it
                    // to 2, which skips the reset block, because the stored heading values already
                    // come from row 0 and the totals are already 0.
                    Int32 _printTotalCounter = 1;
                    Int32 _prt_Sr_no = 0;

                    double lnTotalCrPoint = 0;
                    double lnTotalDrPoint = 0;

                    string _endOfReportLine = new String('-', 117) + lcHeaderend;

                    foreach (DataRowView dataRow in loDataView)
                    {
                        llBottomconfirmation = false;

                        // lnPlineno counts only detail rows and is reset after each heading, so
                        // heading lines do not count toward lnPgbreak.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintLine();

                            // Page skip
                            lnPageno = lnPageno + 1;

                            GetHeading(_ledgerCode, _voucherDate, _narration);

                            // Reset lines
                            lnPlineno = 0;
                        }

                        if (dataRow["group_code"].ToString().Trim() == _prevLedgerCode)
                        {
                            _printTotalCounter++;
                        }
                        else
                        {
                            // This footer is built before the totals are reset in the block below,
                            // so it shows the finished group's sums.
                            lnPageno = lnPageno + 1;
                            _endOfReportLine = lcCpi12 + new string('-', 108) + lcHeaderend;
                            // Each total is formatted with invariant grouping by threes, trimmed,
                            // left-padded and cut to its first 12 characters. For example,
                            // 1234567.456 becomes "1,234,567.46". A zero total prints as blanks
                            // because the format has only # placeholders.
                            _endOfReportLine = _endOfReportLine + lcCpi12 + lcHeaderstart + GetNoInWords(lnTotalCrPoint).PadRight(69) + lnTotalCrPoint.ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend + lnTotalDrPoint.ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend + new string('-', 108) + lcCpi12 + CurrUserObj.UserName.Trim().PadRight(10) + lcCpi12 + CurrUserObj.CompanyName + lcCompressend;

                            _printLine = lcCompresstart + _endOfReportLine + lcHeaderend;

                            WritetoFile(lnSameLine, _printLine);

                            PrintLine();
                            // The heading takes the new group's code, date and narration from
                            // this row; the stored values are updated below when _printTotalCounter is 1.
                            GetHeading(Convert.ToString(dataRow["group_code"]).Trim(), Convert.ToDateTime(dataRow["dt_voucher"]), Convert.ToString(dataRow["vm_narr"]).Trim());

                            lnPlineno = 0;
                            _prevLedgerCode = dataRow["group_code"].ToString().Trim();
                            // Setting the counter back to 1 makes the next block run for this row,
                            // which stores the new group's heading values and zeroes its totals.
                            _printTotalCounter = 1;
                            _prt_Sr_no = 0;
                        }

                        // After a group change the counter is 1 only for that group's first row,
                        // so this block runs once per new group.
                        if (dataRow["group_code"].ToString().Trim() == _prevLedgerCode & _printTotalCounter == 1)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintLine();

                                lnPageno = lnPageno + 1;

                                GetHeading(_ledgerCode, _voucherDate, _narration);

                                lnPlineno = 0;
                            }

                            _ledgerCode = Convert.ToString(dataRow["group_code"]).Trim();
                            _voucherDate = Convert.ToDateTime(dataRow["dt_voucher"]);
                            _narration = Convert.ToString(dataRow["vm_narr"]).Trim();
                            lnTotalCrPoint = 0;
                            lnTotalDrPoint = 0;
                        }

                        // Totals are added after any reset, so the current row always counts
                        // toward its own group.
                        lnTotalCrPoint = lnTotalCrPoint + Convert.ToDouble(dataRow["tr_cr"]);
                        lnTotalDrPoint = lnTotalDrPoint + Convert.ToDouble(dataRow["tr_db"]);

                        _prt_Sr_no++;

                        // Fixed columns are the serial number (4), par_desc (10), desc1 (20) and
                        // vt_name (44). Padding then Substring keeps each width exact and cuts
                        // longer text on the right.
                        _printLine = lcCpi12 + _prt_Sr_no.ToString("####", CultureInfo.InvariantCulture).Trim().PadLeft(4).Substring(0, 4) + lcHeaderend + Convert.ToString(dataRow["par_desc"]).Trim().PadRight(10).Substring(0, 10) + lcHeaderend + Convert.ToString(dataRow["desc1"]).Trim().PadRight(20).Substring(0, 20) + lcHeaderend + Convert.ToString(dataRow["vt_name"]).Trim().PadRight(44).Substring(0, 44) + lcHeaderend;

                        // A zero amount leaves a blank 12-wide column instead of a number, so only
                        // the side that carries the amount shows a value.
                        if (Convert.ToDouble(dataRow["tr_cr"]) == 0)
                        {
                            _printLine = _printLine + lcHeaderend.PadRight(12) + lcHeaderend;
                        }
                        else
                        {
                            _printLine = _printLine + Convert.ToDouble(dataRow["tr_cr"]).ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend;
                        }

                        if (Convert.ToDouble(dataRow["tr_db"]) == 0)
                        {
                            _printLine = _printLine + lcHeaderend.PadRight(12) + lcHeaderend;
                        }
                        else
                        {
                            _printLine = _printLine + Convert.ToDouble(dataRow["tr_db"]).ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend;
                        }

                        // Convert.ToString turns a database null into an empty string, so null or
                        // empty remarks are skipped. Each remark is appended to the same print
                        // string behind lcHeaderend padded to 37, and is cut to its first 44
                        // characters.
                        if (!string.IsNullOrEmpty(Convert.ToString(dataRow["vm_remark1"])))
                        {
                            _printLine = _printLine + lcHeaderend.PadLeft(37) + Convert.ToString(dataRow["vm_remark1"]).Trim().PadRight(60).Substring(0, 44) + lcHeaderend;
                        }

                        if (!string.IsNullOrEmpty(Convert.ToString(dataRow["tr_narr"])))
                        {
                            _printLine = _printLine + lcHeaderend.PadLeft(37) + Convert.ToString(dataRow["tr_narr"]).Trim().PadRight(60).Substring(0, 44) + lcHeaderend;
                        }

                        if (!string.IsNullOrEmpty(Convert.ToString(dataRow["vm_remark3"])))
                        {
                            _printLine = _printLine + lcHeaderend.PadLeft(37) + Convert.ToString(dataRow["vm_remark3"]).Trim().PadRight(60).Substring(0, 44) + lcHeaderend;
                        }

                        // lnPlineno is raised once per row, even when remark text is appended to
                        // that row's output.
                        WritetoFile(lnSameLine, _printLine);
                       
                        lnPlineno++;
                    }//for each loop

                    // Footer for the last group of this copy. Unlike the group-change footer, it
                    // raises no page number and closes with lcCompressend instead of lcHeaderend.
                    _endOfReportLine = new String('-', 108);
                    _endOfReportLine = _endOfReportLine + lcHeaderend;
                    _endOfReportLine = _endOfReportLine + lcCpi12 + lcHeaderstart + GetNoInWords(lnTotalCrPoint).PadRight(69) + lnTotalCrPoint.ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend + lnTotalDrPoint.ToString("##,##,##,##,##.##", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + lcHeaderend + new string('-', 108) + lcCpi12 + CurrUserObj.UserName.Trim().PadRight(10) + lcCpi12 + CurrUserObj.CompanyName + lcCompressend;

                    _printLine = lcCompresstart + _endOfReportLine + lcCompressend;
                    WritetoFile(lnSameLine, _printLine);

                }


                // Closing the writer ends output, so every copy must be written inside the loop
                // above.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Fills the base heading fields and delegates with width 108 and all three flags
            /// false. The group code goes in as tcVoucherNo and the narration as tcBranch. A null
            /// lcDateFrom makes GetJourHeading skip its date-from line.
            /// </summary>
            private void GetHeading(string tcLedgerCode, DateTime tdVoucherDate, string tcNarration)
            {
                lcReportnumber = "Report No. " + tc_ReportNo;
                lcReportHeading = string.Empty;
                lcDataHeading = "========================================================================================================================";
                lcDateFrom = null;

                GetJourHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, tcLedgerCode, tdVoucherDate, tcNarration, 108, false, false, false);
            }

            #region Journal
            /// <summary>
            /// Writes the heading block: a run-date, time, page and report-number line, the firm
            /// name, the address line with code, date and trailing text, an optional date-from
            /// line, and then the data heading framed by two dash rules.
            /// </summary>
            public void GetJourHeading(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, string tcVoucherNo, DateTime tcVoucherDate, string tcBranch, Int32 lnRepeatNoOfChracter = 156, bool ShowFinYear = true, bool ShowCondense = true, bool gcSetPageNumber = false)
            {
                // lnExtraline is reset and then set to 6 below, so repeated headings do not
                // accumulate it.
                lnExtraline = 0;

                if (gcSetUpRunDate == true) { lcRundate = "RunDate : " + DateTime.Today.Date.ToString("dd/MM/yyyy"); }

                if (gcSetUpRunTime == true) { lcRuntime = "RunTime : " + DateTime.Now.ToString("HH:mm:ss"); }

                // The page label is refreshed only when gcSetPageNumber is false. Otherwise the
                // label from the previous heading is written again.
                if (gcSetPageNumber != true) { lcPageno = "Page : " + lnPageno.ToString(); }

                if (ShowCondense == true)
                {
                    WritetoFile(1, lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
                }
                else
                {
                    WritetoFile(1, lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
                }

                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);

                if (ShowFinYear == true)
                {
                    // The code is padded to 31 characters and the date is written as dd/MM/yyyy,
                    // followed by the condensed-mode string and the trimmed trailing text.
                    WritetoFile(1, lcCpi12 + CurrUserObj.CompanyAddress1 + lcCpi12 + CurrUserObj.CompanyAddress2 + lcHeaderend + tcVoucherNo.PadRight(31) + lcHeaderend + tcVoucherDate.ToString("dd/MM/yyyy") + "".PadRight(20) + lcCondensemode + tcBranch.Trim());
                }
                else
                {
                    WritetoFile(1, lcCpi12 + CurrUserObj.CompanyAddress1 + lcCpi12 + CurrUserObj.CompanyAddress2 + lcHeaderend + tcVoucherNo.PadRight(31) + lcHeaderend + tcVoucherDate.ToString("dd/MM/yyyy") + "".PadRight(20) + lcCondensemode + tcBranch.Trim());
                }

                if (lcDateFrom != null)
                {
                    WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);
                }

                if (ShowCondense == true) WritetoFile(1, lcCondensemode);

                lnExtraline = lnExtraline + 6; // Add Extra line count

                // A width of 156, the default, is replaced by 150, and any other width is used as
                // given. GetHeading passes 108.
                WritetoFile(1, lcCpi12 + new String('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));

                if (ShowCondense == true)
                {
                    WritetoFile(1, lcCondensemode + lcDataHeading);
                }
                else
                {
                    WritetoFile(1, lcCpi12 + lcDataHeading);
                }

                WritetoFile(1, lcCpi12 + new String('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));

            }

            /// <summary>
            /// The empty lcPrintLine sends GetJourPageBreak to its else branch, so this always
            /// writes a line of 108 spaces followed by lcHeaderend.
            /// </summary>
            private void PrintLine()
            {
                lcPrintLine = "";
                GetJourPageBreak(lcPrintLine, 108, false);
            }

            /// <summary>
            /// A non-empty line is written as an optional dash rule plus the text, then an '='
            /// rule. An empty line is written as spaces of the same width.
            /// </summary>
            public void GetJourPageBreak(string lcPrintLine, Int32 lnRepeatNoOfChracter = 156, bool ShowLine = true)
            {
                if (lcPrintLine != string.Empty)
                {
                    if (ShowLine == true)
                    {
                        WritetoFile(1, new String('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
                        WritetoFile(1, lcPrintLine);
                    }

                    WritetoFile(1, new String('=', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150) + lcHeaderend);
                }
                else
                {
                    WritetoFile(1, new String(' ', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150) + lcHeaderend);
                }
            }

            #endregion Journal
        }
    }
}
