/*
 * Writes a fixed-width, 139-column statement report from a DataTable through the inherited
 * DosPrinting helpers, once per requested copy. PrintReport renames the account columns for some
 * report codes. It then walks the rows, turning up to three groups of amounts into indented detail
 * lines and four more columns into a summary line with an optional account prefix. Paging state
 * (line counter, page number, break limit) lives in inherited fields shared by PrintReport,
 * PrintHeader and PrintPageBreak. ReportCode must be set before PrintReport runs.
 */
using System;
using System.Collections;
using System.Data;
using AldeRia.BLL;

namespace Reports
{
    /// <summary>
    /// Only contains the nested StatementPrinter and has no members of its own.
    /// </summary>
    internal class ReportHost
    {
        /// <summary>
        /// Built with the current user; the caller then sets ReportCode and the inherited copy,
        /// date and filter fields before calling PrintReport.
        /// </summary>
        public class StatementPrinter : DosPrinting
        {
            /// <summary>
            /// Hidden from debugger views and read only through CurrUserObj.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private Model.modUser currUserObj;

            /// <summary>
            /// Holds the user passed to the constructor; PrintReport hands it to GetRundate before
            /// anything is printed.
            /// </summary>
            private Model.modUser CurrUserObj
            {
                get
                {
                    Model.modUser user = default;

                    user = this.currUserObj;
                    return user;
                }
                set
                {
                    this.currUserObj = value;
                }
            }

            /// <summary>
            /// Compared against fixed codes in PrintReport and PrintHeader. A code that matches
            /// none leaves the columns unrenamed and keeps the report number and heading from
            /// before.
            /// </summary>
            public string ReportCode;

            /// <summary>
            /// Per-row detail lines. Each one is replaced on every row, either by a finished line
            /// or by the fixed empty-group string, so a row never prints another row's detail.
            /// </summary>
            private string secondLine,
            firstLine,
            thirdLine;

            private double firstTotal = 0.0,
            secondTotal = 0.0;

            /// <summary>
            /// Raw text for the current row's three amount groups. Each is cleared once copied into
            /// its line, so an empty buffer on the next row means that group was skipped.
            /// </summary>
            private string secondBuffer = "",
            firstBuffer = "",
            thirdBuffer = "";

            public StatementPrinter(Model.modUser user)
            {
                this.CurrUserObj = user;
            }

            /// <summary>
            /// Prepares options and run date, renames columns, then prints the table tnTotcopies
            /// times, each copy ending with a dashed rule.
            /// </summary>
            public void PrintReport(System.Data.DataTable table)
            {
                // Both calls run once, before the copy loop, so every copy shares the same options
                // and run date.
                this.GetOptionSelect(false, "");
                this.GetRundate(this.CurrUserObj);

                // For these two codes the account code and name come under other column names.
                // Renaming them to the names read by the row prefix and by later PrintHeader calls
                // lets the loop use one set of names. If a source column is missing, the indexer
                // returns null and the rename throws.
                if ((this.ReportCode == StringTable.Get(535245)) 
                    || (this.ReportCode == StringTable.Get(535692)))
                {
                    table.Columns[StringTable.Get(539552)].ColumnName = StringTable.Get(198022);
                    table.Columns[StringTable.Get(539577)].ColumnName = StringTable.Get(487251);
                }

                // Same rename for this code, with the name taken from a different source column.
                if (this.ReportCode == StringTable.Get(535332))
                {
                    table.Columns[StringTable.Get(539552)].ColumnName = StringTable.Get(198022);
                    table.Columns[StringTable.Get(769976)].ColumnName = StringTable.Get(487251);
                }

                // Runs tnTotcopies times. With 2 copies it runs for copy 0 and 1 and stops once
                // copy reaches 2. With zero or fewer copies, no rows are printed at all.
                Int32 copy = 0;
                while (!(copy > this.tnTotcopies - 1))
                {
                    // Each copy restarts line and page counting on page 1.
                    this.lnPlineno = 0;    
                    this.lnPageno = 1;
                    this.firstTotal = 0.0;
                    this.firstTotal = 0.0;
                    this.tnPageskip = 0;
                    // The first heading of a copy uses the inherited client fields; later headings
                    // use the current row's account code and name.
                    this.PrintHeader(tcClientcode, tcClientName, tcBrCode);
                    
                    // Enumerated by hand. The finally block disposes the enumerator when it
                    // supports IDisposable, as foreach would.
                    IEnumerator rows = table.Rows.GetEnumerator();
                    try
                    {
                        while (rows.MoveNext())
                        {
                            System.Data.DataRow row = (System.Data.DataRow)rows.Current;
                            // A group is formatted only if at least one of its three columns holds
                            // text and, with blanks counted as zero, at least one amount is
                            // non-zero. A group holding 0, blank and 0 is skipped.
                            if (!(String.IsNullOrWhiteSpace(row[StringTable.Get(1009128)].ToString()) 
                                && String.IsNullOrWhiteSpace(row[StringTable.Get(1009145)].ToString()) 
                                && String.IsNullOrWhiteSpace(row[StringTable.Get(1009162)].ToString())))
                            {
                                if (!(AmountOrZero(row[StringTable.Get(1009128)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009145)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009162)]) == 0.0))
                                {
                                    this.firstBuffer = string.Concat(
                                        StringTable.Get(8730).PadLeft(44), 
                                        StringTable.Get(1009179),
                                        AmountOrZero(row[StringTable.Get(1009128)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009192), 
                                        AmountOrZero(row[StringTable.Get(1009145)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009205),
                                        AmountOrZero(row[StringTable.Get(1009162)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009218), 
                                        Convert.ToDouble(row[StringTable.Get(1009233)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                                }
                            }
                            // Second group, with the same rules and widths as the first, on its
                            // own set of columns.
                            if (!(String.IsNullOrWhiteSpace(row[StringTable.Get(1009252)].ToString()) 
                                && String.IsNullOrWhiteSpace(row[StringTable.Get(1009269)].ToString()) && String.IsNullOrWhiteSpace(row[
                                StringTable.Get(1009286)].ToString())))
                            {
                                if (!(AmountOrZero(row[StringTable.Get(1009252)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009269)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009286)]) == 0.0))
                                {
                                    this.secondBuffer = string.Concat(StringTable.Get(8730).PadLeft(44),
                                        StringTable.Get(1009303), 
                                        AmountOrZero(row[StringTable.Get(1009252)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009316),
                                        AmountOrZero(row[StringTable.Get(1009269)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009329),
                                        AmountOrZero(row[StringTable.Get(1009286)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009342), 
                                        Convert.ToDouble(row[StringTable.Get(1009357)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                                }
                            }
                            // Third group, with the same rules and widths, on its own set of
                            // columns.
                            if (!(String.IsNullOrWhiteSpace(row[StringTable.Get(1009376)].ToString()) 
                                && String.IsNullOrWhiteSpace(row[StringTable.Get(1009393)].ToString()) 
                                && String.IsNullOrWhiteSpace(row[StringTable.Get(1009410)].ToString())))
                            {
                                if (!(AmountOrZero(row[StringTable.Get(1009376)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009393)]) == 0.0 
                                    && AmountOrZero(row[StringTable.Get(1009410)]) == 0.0))
                                {
                                    this.thirdBuffer = string.Concat(StringTable.Get(8730).PadLeft(44),
                                        StringTable.Get(1009427),
                                        AmountOrZero(row[StringTable.Get(1009376)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009440),
                                        AmountOrZero(row[StringTable.Get(1009393)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009453),
                                        AmountOrZero(row[StringTable.Get(1009410)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                        StringTable.Get(1009466), 
                                        Convert.ToDouble(row[StringTable.Get(1009481)]).ToString(StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18));
                                }
                            }
                            // Turns each buffer into its printable line. An empty buffer yields
                            // the fixed empty-group string. Otherwise a fixed piece is removed,
                            // the common suffix is appended and the buffer is cleared for the next
                            // row.
                            if (this.firstBuffer == "")
                            {
                                this.firstLine = StringTable.Get(8730);
                            }
                            else if (this.firstBuffer != "")
                            {
                                this.firstLine = string.Concat(this.firstBuffer.Replace(StringTable.Get(31421), ""), 
                                    StringTable.Get(109889));
                                this.firstBuffer = "";
                            }
                            if (this.secondBuffer == "")
                            {
                                this.secondLine = StringTable.Get(8730);
                            }
                            else if (this.secondBuffer != "")
                            {
                                this.secondLine = string.Concat(this.secondBuffer.Replace(StringTable.Get(31421), ""),
                                    StringTable.Get(109889));
                                this.secondBuffer = "";
                            }
                            if (this.thirdBuffer == "")
                            {
                                this.thirdLine = StringTable.Get(8730);
                            }
                            else if (this.thirdBuffer != "")
                            {
                                this.thirdLine = string.Concat(this.thirdBuffer.Replace(StringTable.Get(31421), ""),
                                    StringTable.Get(109889));
                                this.thirdBuffer = "";
                            }
                            // tnPageskip is set to 0 at the start of each copy, so this reset
                            // applies only when it has been set to 1 since then.
                            if (this.tnPageskip == 1)
                            {
                                this.lnPlineno = 0;
                                this.lnPageno = 1;
                            }
                            this.llBottomconfirmation = false;
                            // Checked before the row's first line: once the counter reaches
                            // lnPgbreak, a page break and a new heading for this row's account
                            // come first. PrintHeader then sets the counter past the heading,
                            // overriding the zero set here.
                            if (!(this.lnPlineno < this.lnPgbreak))
                            {
                                this.lnPlineno = 0;
                                this.PrintPageBreak();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeader(row[StringTable.Get(198022)].ToString(),
                                    row[StringTable.Get(487251)].ToString(), "");
                            }
                            // The account prefix appears only when all four of these columns hold
                            // text. It is 12 characters of code plus 32 of name, 44 in all, which
                            // matches the 44-wide indent of the detail lines so the amounts line
                            // up.
                            String prefix = String.Empty;
                            if (!String.IsNullOrWhiteSpace(row[StringTable.Get(1009500)].ToString()) 
                                && !String.IsNullOrWhiteSpace(row[StringTable.Get(1009517)].ToString()) 
                                && !String.IsNullOrWhiteSpace(row[StringTable.Get(1009534)].ToString()) 
                                && !String.IsNullOrWhiteSpace(row[StringTable.Get(1009551)].ToString()))
                                prefix = row[StringTable.Get(198022)].ToString().Trim().PadRight(12).Substring(0, 12) + 
                                    row[StringTable.Get(487251)].ToString().Trim().PadRight(32).Substring(0, 32);
                            // Each non-blank column adds its label and a 17-wide amount, or 18 for
                            // the last. Blank columns add nothing, so the line can shrink to the
                            // prefix and the suffix alone.
                            String line = prefix + string.Concat(
                                (String.IsNullOrWhiteSpace(row[StringTable.Get(1009500)].ToString())) ? String.Empty : 
                                StringTable.Get(1009570) + Convert.ToDouble(row[StringTable.Get(1009500)]).ToString(
                                        StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                (String.IsNullOrWhiteSpace(row[StringTable.Get(1009517)].ToString())) ? String.Empty :
                                StringTable.Get(1009583) + Convert.ToDouble(row[StringTable.Get(1009517)]).ToString(
                                        StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                (String.IsNullOrWhiteSpace(row[StringTable.Get(1009534)].ToString())) ? String.Empty : 
                                StringTable.Get(1009596) + Convert.ToDouble(row[StringTable.Get(1009534)]).ToString(
                                        StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(17).Substring(0, 17),
                                (String.IsNullOrWhiteSpace(row[StringTable.Get(1009551)].ToString())) ? String.Empty :
                                StringTable.Get(1009609) + Convert.ToDouble(row[StringTable.Get(1009551)]).ToString(
                                        StringTable.Get(110904), System.Globalization.CultureInfo.InvariantCulture).PadLeft(18).Substring(0, 18), StringTable.Get(109889));
                            // The line is written unless it is both blank and contains the suffix;
                            // only a written line advances lnPlineno.
                            if (!(String.IsNullOrWhiteSpace(line)) || !(line.Contains(StringTable.Get(109889))))
                            {
                                this.WritetoFile(lnSameLine, line);
                                this.lnPlineno++;
                            }
                            // Checked again after the summary line, so the detail lines start on a
                            // new page if that line filled the page.
                            if (!(this.lnPlineno < this.lnPgbreak))
                            {
                                this.lnPlineno = 0;
                                this.PrintPageBreak();
                                this.lnPageno += 1;
                                this.PrintHeader(row[StringTable.Get(198022)].ToString(),
                                    row[StringTable.Get(487251)].ToString(), "");
                            }
                            // Detail lines print in group order, each followed by its own page
                            // check, so a page break can fall between any two of them.
                            if (!String.IsNullOrWhiteSpace(this.firstLine))
                            {
                                this.WritetoFile(lnSameLine, this.firstLine);
                                this.lnPlineno++;
                                if (!(this.lnPlineno < this.lnPgbreak))
                                {
                                    this.lnPlineno = 0;
                                    this.PrintPageBreak();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeader(row[StringTable.Get(198022)].ToString(),
                                        row[StringTable.Get(487251)].ToString(), "");
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(this.secondLine))
                            {
                                this.WritetoFile(lnSameLine, this.secondLine);
                                this.lnPlineno++;
                                if (!(this.lnPlineno < this.lnPgbreak))
                                {
                                    this.lnPlineno = 0;
                                    this.PrintPageBreak();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeader(row[StringTable.Get(198022)].ToString(),
                                        row[StringTable.Get(487251)].ToString(), "");
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(this.thirdLine))
                            {
                                this.WritetoFile(lnSameLine, this.thirdLine);
                                this.lnPlineno++;
                                if (!(this.lnPlineno < this.lnPgbreak))
                                {
                                    this.lnPlineno = 0;
                                    this.PrintPageBreak();
                                    this.lnPageno += 1;
                                    this.PrintHeader(row[StringTable.Get(198022)].ToString(), 
                                        row[StringTable.Get(487251)].ToString(), "");
                                }
                            }
                        }
                    }
                    finally
                    {
                        System.IDisposable disposable = rows as System.IDisposable;
                        if (disposable != null) disposable.Dispose();
                    }
                    // A 139-dash rule, the same width passed to GetHeading and GetPageBreak,
                    // closes each copy. It is written with 1 rather than lnSameLine and does not
                    // advance lnPlineno.
                    this.WritetoFile(1, new string('-', 139));
                    copy++;
                }
                this.SW.Flush();
                this.SW.Close();
            }

            /// <summary>
            /// Rebuilds all heading text from ReportCode and the inherited filter fields, prints it
            /// with GetHeading and sets the line counter past it. Runs at the start of each copy
            /// and after every page break.
            /// </summary>
            private void PrintHeader(String accountCode, String accountName, String remark)
            {
                String filterText = String.Empty;
                // An empty filter code is replaced by one default string and stored back in the
                // inherited field, so later headings see the replacement too. Only String.Empty is
                // tested, so a null code is left as it is.
                if (this.tcExchangecode == String.Empty)
                    this.tcExchangecode = StringTable.Get(1009624);
                else
                    this.tcExchangecode = this.tcExchangecode;
                if (this.tcZonecode == String.Empty)
                    this.tcZonecode = StringTable.Get(1009624);
                else
                    this.tcZonecode = this.tcZonecode;
                if (this.tcRegioncode == String.Empty)
                    this.tcRegioncode = StringTable.Get(1009624);
                else
                    this.tcRegioncode = this.tcRegioncode;
                if (this.tcBranchcode == String.Empty)
                    this.tcBranchcode = StringTable.Get(1009624);
                else
                    this.tcBranchcode = this.tcBranchcode;
                if (this.tcProductcode == String.Empty)
                    this.tcProductcode = StringTable.Get(1009624);
                else
                    this.tcProductcode = this.tcProductcode;
                // Only four codes set a report number, and all four share one heading text.
                if (this.ReportCode == StringTable.Get(517497))
                {
                    this.lcReportnumber = StringTable.Get(1009633);
                    this.lcReportHeading = StringTable.Get(1009658);
                }
                else if (this.ReportCode == StringTable.Get(535245))
                {
                    this.lcReportnumber = StringTable.Get(1009731);
                    this.lcReportHeading = StringTable.Get(1009658);
                }
                else if (this.ReportCode == StringTable.Get(535332))
                {
                    this.lcReportnumber = StringTable.Get(1009756);
                    this.lcReportHeading = StringTable.Get(1009658);
                }
                else if (this.ReportCode == StringTable.Get(535692))
                {
                    this.lcReportnumber = StringTable.Get(1009781);
                    this.lcReportHeading = StringTable.Get(1009658);
                }
                String filterSuffix = String.IsNullOrWhiteSpace(filterText) ? String.Empty : StringTable.Get(109889) + filterText;
                // A single line holding the date range (both dates in one format), the special
                // message, every filter code in a fixed order and then the optional filter suffix.
                this.lcDateFrom = StringTable.Get(313192) + 
                    this.tdStartdate.ToString(StringTable.Get(8791)) + StringTable.Get(488936) + 
                    this.tdEnddate.ToString(StringTable.Get(8791)) + 
                    StringTable.Get(341146) +
                    this.tcSpecialmessage + 
                    StringTable.Get(280330) + this.tcExchangecode + 
                    StringTable.Get(280380) + this.tcZonecode + 
                    StringTable.Get(280397) + this.tcRegioncode + 
                    StringTable.Get(280418) + this.tcBranchcode +
                    StringTable.Get(1009806) + this.tcFirmCode +
                    StringTable.Get(280466) + this.tcProductcode + filterSuffix;
                this.lcDataHeading = String.Empty;
                // The column heading is added only for the same four codes; for any other code
                // lcDataHeading stays empty.
                if (this.ReportCode == StringTable.Get(517497)
                    || this.ReportCode == StringTable.Get(535245)
                    || this.ReportCode == StringTable.Get(535332)
                    || this.ReportCode == StringTable.Get(535692))
                {
                    this.lcDataHeading = this.lcDataHeading + StringTable.Get(1009835);
                }
                this.secondTotal = 0.0;
                this.firstTotal = 0.0;
                // 139 is the page width used everywhere in this report.
                this.GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, this.lcDateFrom, 139, true, true, false, false);
                // Moves the counter past the heading block. With lnExtraline at 2 it becomes 12,
                // so a page takes lnPgbreak minus 12 counted lines before the next break.
                this.lnPlineno = 10 + this.lnExtraline;
            }

            /// <summary>
            /// Uses width 139 to match the heading and the closing rule.
            /// </summary>
            private void PrintPageBreak()
            {
                this.GetPageBreak(string.Empty, 139, false);
            }

            private static double AmountOrZero(object value)
            {
                return String.IsNullOrWhiteSpace(Convert.ToString(value)) ? 0.0 : Convert.ToDouble(value);
            }
        }
    }
}
