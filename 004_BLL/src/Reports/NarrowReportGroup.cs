/*
 * Prints a DataTable as a 115-column condensed text report through the DosPrinting base, one line
 * per row. PrintReport first loads options and the run date, then repeats the whole report once
 * per requested copy. Each copy starts with a heading, inserts a page break and a fresh heading
 * whenever the line counter reaches lnPgbreak, and ends with a dashed rule and lcPrintLine. The
 * page and line counters are base-class state shared by PrintReport and PrintHeading. After the
 * last copy the base writer SW is flushed and closed.
 */
using Model;
using System;
using System.Data;

namespace Reports
{
    class NarrowReportGroup
    {
        public NarrowReportGroup() { }
        /// <summary>
        /// Holds the current user only so PrintReport can pass it to GetRundate; all layout state
        /// comes from the DosPrinting base.
        /// </summary>
        public class NarrowReportPrinter : DosPrinting
        {
			private modUser CurrUserObj { get; set; }
			public NarrowReportPrinter(modUser user)
			{
				this.CurrUserObj = user;
			}
			public void PrintReport(DataTable data)
            {
                // These two calls must run before the copy loop, because the copy count and
                // heading data are read afterwards.
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                // The loop runs tnTotcopies times, so with tnTotcopies 2 copy takes 0 and 1; with
                // 0 or less no copy and no rule is printed, but the writer is still flushed and
                // closed.
                for (int copy = 0; !(copy > tnTotcopies - 1); copy++)
                {
                    // Each copy restarts its page numbering at 1 and its line count at 0, so every
                    // copy matches the first.
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    PrintHeading();
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    foreach (DataRow row in data.Rows)
                    {
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        llBottomconfirmation = false;
                        // Once the line count reaches the page limit, the page is ended, the page
                        // number is advanced and a new heading is printed, which also resets
                        // lnPlineno.
                        if (!(lnPlineno < lnPgbreak)) if (!(lnPlineno < lnPgbreak))
                            {
                                PrintPageBreak();
                                lnPageno = lnPageno + 1;
                                PrintHeading();
                            }
                        // Each row becomes one line of table labels and trimmed column values.
                        // PadRight keeps the following label at a fixed offset, but longer values
                        // are not cut and push it right. A missing column name throws.
                        // Convert.ToDateTime throws on DBNull, so both date columns must be filled
                        // in every row.
                        string line = lcCpi12 + lcCondensemode
                            + StringTable.GetString(999714)
                            + (row[StringTable.GetString(999685)].ToString() == StringTable.GetString(109960) ? StringTable.GetString(719958) : StringTable.GetString(692712)).ToString().Trim()
                            + StringTable.GetString(999759) + row[StringTable.GetString(670264)].ToString().Trim()
                            + StringTable.GetString(999808) + row[StringTable.GetString(999857)].ToString().Trim()
                            + StringTable.GetString(999872) + row[StringTable.GetString(999921)].ToString().Trim()
                            + StringTable.GetString(8730) + row[StringTable.GetString(999948)].ToString().Trim()
                            + StringTable.GetString(999975) + row[StringTable.GetString(1000024)].ToString().Trim()
                            + StringTable.GetString(1000051) + row[StringTable.GetString(1000100)].ToString().Trim().PadRight(20)
                            + StringTable.GetString(1000119) + row[StringTable.GetString(1000162)].ToString().Trim().PadRight(22)
                            + StringTable.GetString(1000187) + row[StringTable.GetString(303512)].ToString().Trim()
                            + StringTable.GetString(1000230) + row[StringTable.GetString(1000279)].ToString().Trim().PadRight(20)
                            + StringTable.GetString(1000306) + row[StringTable.GetString(1000349)].ToString().Trim().PadRight(22)
                            + StringTable.GetString(1000370) + row[StringTable.GetString(31309)].ToString().Trim()
                            + StringTable.GetString(1000413) + row[StringTable.GetString(1000462)].ToString().Trim()
                            + StringTable.GetString(1000491) + row[StringTable.GetString(1000540)].ToString().Trim().PadRight(30)
                            + StringTable.GetString(1000565) + row[StringTable.GetString(1000608)].ToString().Trim()
                            + StringTable.GetString(1000643) + row[StringTable.GetString(1000692)].ToString().Trim()
                            + StringTable.GetString(1000741) + row[StringTable.GetString(1000790)].ToString().Trim()
                            + StringTable.GetString(1000813) + Convert.ToDateTime(row[StringTable.GetString(607970)]).ToString(StringTable.GetString(8791))
                            + StringTable.GetString(1000862) + row[StringTable.GetString(1001370)].ToString().Trim()
                            + StringTable.GetString(8730) + row[StringTable.GetString(1001411)].ToString().Trim()
                            + StringTable.GetString(999975) + row[StringTable.GetString(1001452)].ToString().Trim()
                            + StringTable.GetString(8730) + row[StringTable.GetString(1001493)].ToString().Trim()
                            + StringTable.GetString(1001534) + row[StringTable.GetString(1001583)].ToString().Trim()
                            + StringTable.GetString(1001622) + row[StringTable.GetString(1001772)].ToString().Trim()
                            + StringTable.GetString(8730) + row[StringTable.GetString(1001809)].ToString().Trim()
                            + StringTable.GetString(999975) + row[StringTable.GetString(1001772)].ToString().Trim()
                            + StringTable.GetString(8730) + row[StringTable.GetString(1001846)].ToString().Trim()
                            + StringTable.GetString(1001534) + row[StringTable.GetString(1001883)].ToString().Trim()
                            + StringTable.GetString(1001918) + row[StringTable.GetString(1001967)].ToString().Trim()
                            + StringTable.GetString(1002012) + row[StringTable.GetString(1002061)].ToString().Trim().PadRight(26)
                            + StringTable.GetString(1002094) + Convert.ToDateTime(row[StringTable.GetString(1002149)]).ToString(StringTable.GetString(8791)).Trim()
                            + StringTable.GetString(1002192) + row[StringTable.GetString(1002241)].ToString().Trim().PadRight(26)
                            + StringTable.GetString(1002274) + row[StringTable.GetString(1002329)].ToString().Trim()
                            + StringTable.GetString(1002356);
                        // Only one line is counted per row toward the page limit, whatever line
                        // feeds the text itself contains.
                        WritetoFile(lnSameLine, line);
                        lnPlineno++;
                    }
                    // The dashed rule is 115 wide, the same width passed to GetHeading and
                    // GetPageBreak.
                    WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 115) + StringTable.GetString(8880));
                    WritetoFile(1, lcPrintLine);
                }
                // Closing SW here ends the output, so all copies must be written before this
                // point.
                base.SW.Flush();
                base.SW.Close();
            }
            private void PrintHeading()
            {
                lcReportnumber = StringTable.GetString(1002628);
                lcReportHeading = lcCpi12 + lcCondensemode + StringTable.GetString(1002653);
                // This heading sets lcReportnumber and lcReportHeading but not lcDataHeading or
                // lcDateFrom, so GetHeading receives whatever values those fields already hold.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 115, true, true, false, false);
                // The heading takes 12 lines plus lnExtraline, so with lnExtraline 2 the first
                // data row counts from 14.
                lnPlineno = 12 + lnExtraline;
            }
            private void PrintPageBreak()
            {
                GetPageBreak(lcPrintLine, 115, true);
            }
        }
    }
}
