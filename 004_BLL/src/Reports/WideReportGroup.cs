/*
 * Prints a DataTable as a 150-column fixed-width text report through the DosPrinting base, one
 * right- or left-aligned line per row. It follows the same path as the narrow report: options and
 * run date first, then one pass per copy with headings, page breaks at lnPgbreak and a closing
 * rule. The base writer SW is flushed and closed at the end.
 */
using Model;
using System;
using System.Data;
using System.Globalization;

namespace Reports
{
    class WideReportGroup
    {
        public WideReportGroup() { }
        /// <summary>
        /// The user is kept only for GetRundate.
        /// </summary>
        public class WideReportPrinter : DosPrinting
        {
            private modUser CurrUserObj { get; set; }
            public WideReportPrinter(modUser user)
            {
                this.CurrUserObj = user;
            }
            public void PrintReport(DataTable data)
            {
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // One pass per copy; each pass resets page number and line count so copies are
                // identical.
                for (int copy = 0; !(copy > tnTotcopies - 1); copy++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    PrintHeading();
                    foreach (DataRow row in data.Rows)
                    {
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        llBottomconfirmation = false;
                        // When the line count reaches lnPgbreak, the page is closed and a new
                        // heading restarts the count.
                        if (!(lnPlineno < lnPgbreak)) if (!(lnPlineno < lnPgbreak))
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;
                                PrintHeading();
                            }
                        // Text columns use PadRight then Substring for an exact width, so
                        // "ABCDEFG" in a width of 5 prints "ABCDE" and "AB" prints "AB" plus three
                        // spaces. Numbers are formatted with the invariant culture, so the decimal
                        // separator does not depend on the machine locale, and PadLeft
                        // right-aligns them. A number whose formatted text equals the format
                        // string itself is printed as blanks. Only the last two columns are cut to
                        // width after padding.
                        string line = lcCpi12 + lcCondensemode
                            + row[StringTable.GetString(204031)].ToString().Trim().PadRight(5).Substring(0, 5)
                            + row[StringTable.GetString(204071)].ToString().Trim().PadRight(11).Substring(0, 11)
                            + row[StringTable.GetString(999105)].ToString().Trim().PadRight(4)
                            + Convert.ToDouble(row[StringTable.GetString(911232)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture).Trim().PadLeft(11)
                            + (Convert.ToDouble(row[StringTable.GetString(999124)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture) == StringTable.GetString(9230) ? "" : Convert.ToDouble(row[StringTable.GetString(999124)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture)).Trim().PadLeft(16)
                            + (Convert.ToDouble(row[StringTable.GetString(999157)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture) == StringTable.GetString(9230) ? "" : Convert.ToDouble(row[StringTable.GetString(999157)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture)).Trim().PadLeft(16)
                            + (Convert.ToDouble(row[StringTable.GetString(999186)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture) == StringTable.GetString(9230) ? "" : Convert.ToDouble(row[StringTable.GetString(999186)]).ToString(StringTable.GetString(9230), CultureInfo.InvariantCulture)).Trim().PadLeft(9)
                            + (row[StringTable.GetString(999217)].ToString() == StringTable.GetString(9230) ? "" : row[StringTable.GetString(999217)].ToString()).Trim().PadLeft(8).Substring(0, 8)
                            + (row[StringTable.GetString(999228)].ToString() == StringTable.GetString(9230) ? "" : row[StringTable.GetString(999228)].ToString()).Trim().PadLeft(7).Substring(0, 7)
                            + StringTable.GetString(109889);
                        WritetoFile(lnSameLine, line);
                        lnPlineno = lnPlineno + 1;
                    }
                    // The rule width of 150 matches the width given to GetHeading and
                    // GetPageBreak.
                    WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 150) + StringTable.GetString(8880));
                    WritetoFile(1, lcPrintLine);
                }
                base.SW.Flush();
                base.SW.Close();
            }
            private void PrintHeading()
            {
                lcReportnumber = StringTable.GetString(999251);
                lcReportHeading = lcCpi12 + StringTable.GetString(999276);
                // The heading's date field shows the branch code and exchange code joined by a
                // table string.
                lcDateFrom = tcBrCode + StringTable.GetString(12989) + tcExchangecode;
                lcDataHeading = lcCpi12 + StringTable.GetString(999357);
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);
                // Data rows start below the 12 heading lines plus lnExtraline.
                lnPlineno = 12 + lnExtraline;
            }
            private void PrintPageBreak()
            {
                GetPageBreak(lcPrintLine, 150, true);
            }
        }
    }
}
