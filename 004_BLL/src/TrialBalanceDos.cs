/*
 * Prints a fixed-width text report from a DataTable, one full run per copy, through the writer and
 * paging helpers that Ledger inherits from DosPrinting. Each row is formatted into padded columns
 * and added to running totals; when the line counter reaches the page limit, printPageBreak prints
 * a carried-total line and PrintHead starts the next page with a heading and a brought-forward
 * line built from the same totals. The chkbreakup value selects one of two layouts: an 85-column
 * one with only the last two amount columns, or a 152-column one with six. PrintBody prints rows
 * flat, while PrintBodyAng2 adds group headings and footers driven by a group-code column and a
 * flag column. chkbreakup and the inherited settings must be set before either print method is
 * called, and both methods close the writer when they finish.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Model;
using Reports;

/// <summary>
/// Outer holder for the nested Ledger printer. An instance of it keeps no state of its own.
/// </summary>
public class TrialBalanceDos
{
    public TrialBalanceDos()
    {
    }

    /// <summary>
    /// All per-run state lives in the fields below. PrintBody or PrintBodyAng2, PrintHead and
    /// printPageBreak share these fields, so the carried and brought-forward lines always show the
    /// totals as they stood before the row that triggered the break.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Passed to GetRundate once at the start of each print method.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Compared throughout against one StringTable value. A match selects the 85-column layout
        /// and the two-column totals. Any other value, including null, selects the 152-column
        /// layout. PrintHead also appends the raw value to the first-page filter line.
        /// </summary>
        public string chkbreakup;
        /// <summary>
        /// Group-tracking fields, used only by PrintBodyAng2. lcLastGroupCode holds the trimmed
        /// code of the group being printed, and a row with a different code closes that group.
        /// </summary>
        private string lcLastGroupCode = string.Empty;
        private string lcGroupCode = string.Empty;
        /// <summary>
        /// Holds the bold-wrapped heading line of the current group. lcGroupAmount and
        /// lcGroupBalance hold the formatted figures printed in that group's footer.
        /// </summary>
        private string lcGroupHeading = string.Empty;
        private string lcGroupAmount = string.Empty;
        private string lcGroupBalance = string.Empty;

        /// <summary>
        /// Running totals, stored as raw doubles. Each plain total and its "sr" twin receive
        /// identical additions. The plain ones feed the first closing total line, the carried line
        /// and the brought-forward line. The "sr" ones appear only on the second closing total
        /// line. The lnTotln* totals are added only in the wide layout; lnTotAmt and lnTotBal are
        /// added in both.
        /// </summary>
        private double lnTotlnTot = 0;
        private double lnTotlnBal = 0;
        private double lnTotlnTotsr = 0;
        private double lnTotlnBalsr = 0;
        private double lnTotlnTottwo = 0;
        private double lnTotlnTottwosr = 0;
        private double lnTotlnBaltwo = 0;
        private double lnTotlnBaltwosr = 0;
        private double lnTotAmt = 0;
        private double lnTotAmtsr = 0;
        private double lnTotBal = 0;
        private double lnTotBalsr = 0;

        /// <summary>
        /// Stores the user object and nothing else. Layout and filter values come from chkbreakup
        /// and from inherited fields set by the caller.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Flat layout. When tcoption equals one StringTable value, the last two amount columns
        /// print blank and are left out of lnTotAmt and lnTotBal. Every other value, including the
        /// default empty string, prints and totals all columns.
        /// </summary>
        public void PrintBody(DataTable loDataTable, String tcoption = "")
        {
            // Runs once before the copy loop, so every copy uses the same options and run date.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // Runs tnTotcopies times and writes each copy in sequence to the same stream. For
            // example, 2 gives passes i = 0 and 1. A value of 0 or less prints no body, but the
            // writer is still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                // Every counter and total restarts for each copy. Without this reset, a second
                // copy would start with the first copy's sums and print doubled totals.
                lnPlineno = 0;

                lnTotlnTot = 0;
                lnTotlnBal = 0;
                lnTotlnTotsr = 0;
                lnTotlnBalsr = 0;
                lnTotlnTottwo = 0;
                lnTotlnTottwosr = 0;
                lnTotlnBaltwo = 0;
                lnTotlnBaltwosr = 0;
                lnTotAmt = 0;
                lnTotAmtsr = 0;
                lnTotBal = 0;
                lnTotBalsr = 0;

                // Page 1 and a cleared tnPageskip must be set before PrintHead. PrintHead decides
                // from lnPageno whether to add the filter summary or a brought-forward line, and
                // it leaves lnPlineno at 12 + lnExtraline.
                lnPageno = 1;

                tnPageskip = 0;
                PrintHead(tcClientcode, tcClientName, tcBrCode);
                // If tnPageskip is 1 after the heading, the line count and page number restart.
                // This overrides the value PrintHead just set.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                string tcprint = string.Empty;
                string tcprintnew1 = string.Empty;
                string tcprintnew2 = string.Empty;

                foreach (DataRow row in loDataTable.Rows)
                {
                    // The check runs before the row is written, so the carried line excludes this
                    // row. With lnPgbreak 60 and lnExtraline 0, a page holds rows while the
                    // counter runs from 12 to 59, which is 48 rows. The next heading is then
                    // printed with the current row's code and name columns.
                    if (lnPlineno + 0 >= lnPgbreak)
                    {
                        printPageBreak(row[StringTable.Get(198022)].ToString(), row[StringTable.Get(487251)].ToString(), "");
                        lnPageno = lnPageno + 1;
                        PrintHead(row[StringTable.Get(198022)].ToString(), row[StringTable.Get(487251)].ToString(), "");
                    }
                    // Convert.ToString turns a DBNull cell into an empty string, so a missing
                    // value prints blank. A zero also prints blank, and any other number is
                    // formatted with the invariant culture, so the decimal separator does not
                    // depend on the machine culture.
                    string amountBalance;
                    if (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517184)]) == 0)
                            amountBalance = "";
                        else
                            amountBalance = Convert.ToDouble(row[StringTable.Get(517184)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    else
                        amountBalance = string.Empty;
                    // The next three columns follow the same rule as amountBalance: blank for null
                    // or zero, otherwise formatted. Whatever their names, all three hold formatted
                    // numbers.
                    string phoneNumber = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517218)]) == 0)
                            phoneNumber = "";
                        else
                            phoneNumber = Convert.ToDouble(row[StringTable.Get(517218)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string amountbalancetwo = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517250)]) == 0)
                            amountbalancetwo = "";
                        else
                            amountbalancetwo = Convert.ToDouble(row[StringTable.Get(517250)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string OppsGLName = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517288)]) == 0)
                            OppsGLName = "";
                        else
                            OppsGLName = Convert.ToDouble(row[StringTable.Get(517288)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    // Both values start empty and stay empty when the option matches, so their
                    // columns print as spaces only.
                    string amountthree = string.Empty;
                    tcprint = string.Empty;
                    // When tcoption matches this value, the last two columns are not formatted for
                    // the row. They are also left out of lnTotAmt and lnTotBal.
                    if (tcoption != StringTable.Get(488454))
                    {
                        if (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty)
                        {
                            if (Convert.ToDouble(row[StringTable.Get(517324)]) == 0)
                                amountthree = "";
                            else
                                amountthree = Convert.ToDouble(row[StringTable.Get(517324)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                        }
                        if (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty)
                        {
                            if (Convert.ToDouble(row[StringTable.Get(517362)]) == 0)
                                tcprint = "";
                            else
                                tcprint = Convert.ToDouble(row[StringTable.Get(517362)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                        }
                    }

                    string tcprintnew3 = string.Empty;
                    if (chkbreakup == StringTable.Get(32440))
                    {
                        // Narrow row: the code is trimmed, padded and cut to exactly 11
                        // characters, the name to 30, and the two amounts are right-aligned in 17
                        // and 18. That makes 76 characters before the suffix. For example, a
                        // 13-character code ABCDEFGHIJKLM prints as ABCDEFGHIJK.
                        tcprintnew3 = row[StringTable.Get(198022)].ToString().Trim().PadRight(11).Substring(0, 11) + row[StringTable.Get(487251)].ToString().Trim().PadRight(30).Substring(0, 30) + amountthree.PadLeft(17) + tcprint.PadLeft(18) + StringTable.Get(109889);
                        WritetoFile(lnSameLine, tcprintnew3);

                        // Each body row advances the counter that drives the page-break check.
                        lnPlineno++;

                        // The breakup branch adds the last two amounts only when tcoption did not
                        // match, as the non-breakup branch does.
                        if (tcoption != StringTable.Get(488454))
                        {
                            // A null cell adds 0 here. The first four columns are never added in
                            // this layout, so the lnTotln* totals stay 0.
                            lnTotAmt = lnTotAmt + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotAmtsr = lnTotAmtsr + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotBal = lnTotBal + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                            lnTotBalsr = lnTotBalsr + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                        }
                    }
                    else
                    {
                        // Wide row: 11 + 34 + 13 + 16 + 19 + 23 + 17 + 18 = 151 characters, which
                        // fits inside the 152-character rules. A long name is cut at 34
                        // characters.
                        tcprintnew3 = row[StringTable.Get(198022)].ToString().Trim().PadRight(11).Substring(0, 11) + row[StringTable.Get(487251)].ToString().Trim().PadRight(34).Substring(0, 34) + amountBalance.PadLeft(13) + phoneNumber.PadLeft(16) + amountbalancetwo.PadLeft(19) + OppsGLName.PadLeft(23) + amountthree.PadLeft(17) + tcprint.PadLeft(18) + StringTable.Get(109889);
                        WritetoFile(lnSameLine, tcprintnew3);
                        lnPlineno++;

                        // The first four columns are added on every row of this layout, whatever
                        // tcoption holds. Sums use the raw doubles, not the formatted text.
                        lnTotlnTot = lnTotlnTot + (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517184)]) : 0);
                        lnTotlnTotsr = lnTotlnTotsr + (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517184)]) : 0);
                        lnTotlnBal = lnTotlnBal + (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517218)]) : 0);
                        lnTotlnBalsr = lnTotlnBalsr + (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517218)]) : 0);
                        lnTotlnTottwo = lnTotlnTottwo + (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517250)]) : 0);
                        lnTotlnTottwosr = lnTotlnTottwosr + (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517250)]) : 0);
                        lnTotlnBaltwo = lnTotlnBaltwo + (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517288)]) : 0);
                        lnTotlnBaltwosr = lnTotlnBaltwosr + (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517288)]) : 0);
                        if (tcoption != StringTable.Get(488454))
                        {
                            lnTotAmt = lnTotAmt + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotAmtsr = lnTotAmtsr + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotBal = lnTotBal + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                            lnTotBalsr = lnTotBalsr + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                        }
                    }
                }
                // Closing block for this copy: a rule, the plain totals, a double rule, a rule,
                // the "sr" totals separated by one StringTable value, a closing rule with a
                // suffix, and then lcInitstring1. These writes do not advance lnPlineno and are
                // not page-checked.
                if (chkbreakup == StringTable.Get(32440))
                {
                    tcprintnew1 = string.Empty;
                    WritetoFile(1, new string('-', 85));
                    // The 32 blank characters after the label push the two totals under the amount
                    // columns of the narrow row.
                    tcprintnew1 = StringTable.Get(941028) + string.Empty.PadLeft(32) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew1);
                    WritetoFile(1, new string('=', 85));
                    WritetoFile(1, new string('-', 85));
                    tcprintnew2 = StringTable.Get(916293) + string.Empty.PadLeft(27) + lnTotAmtsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + StringTable.Get(8730) + lnTotBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew2);
                    WritetoFile(1, new string('-', 85) + StringTable.Get(8880));
                    WritetoFile(1, lcInitstring1);
                }
                else
                {
                    // The wide closing block has the same shape as the narrow one, with
                    // 152-character rules and all six totals.
                    tcprintnew1 = string.Empty;
                    WritetoFile(1, new string('-', 152));
                    // The 48-character field after the label places the first total under the
                    // first amount column, and the remaining widths follow the row's amount column
                    // widths.
                    tcprintnew1 = StringTable.Get(941028) + lnTotlnTot.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(48) + lnTotlnBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + lnTotlnTottwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(19) + lnTotlnBaltwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(23) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, tcprintnew1);
                    WritetoFile(1, new string('=', 152));
                    WritetoFile(1, new string('-', 152));
                    // The second line uses slightly narrower fields than the first because a
                    // separator string comes before each figure after the first.
                    tcprintnew2 = StringTable.Get(916293) + lnTotlnTotsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(42) + StringTable.Get(8730) + lnTotlnBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(15) + StringTable.Get(8730) + lnTotlnTottwosr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18) + StringTable.Get(8730) + lnTotlnBaltwosr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(22) + StringTable.Get(8730) + lnTotAmtsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + StringTable.Get(8730) + lnTotBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew2);
                    WritetoFile(1, new string('-', 152) + StringTable.Get(8880));
                    WritetoFile(1, lcInitstring1);
                }
            }

            // The writer is flushed and closed once, after all copies, so nothing more can be
            // written through it by this instance.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Grouped variant with no tcoption, so the last two columns are always formatted and
        /// totalled. A row whose flag column equals 1 is treated as a group row: it supplies the
        /// heading and footer figures but is never printed as a body line or totalled. Each row
        /// needs a numeric flag and a group code.
        /// </summary>
        public void PrintBodyAng2(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnTotlnTot = 0;
                lnTotlnBal = 0;
                lnTotlnTotsr = 0;
                lnTotlnBalsr = 0;
                lnTotlnTottwo = 0;
                lnTotlnTottwosr = 0;
                lnTotlnBaltwo = 0;
                lnTotlnBaltwosr = 0;
                lnTotAmt = 0;
                lnTotAmtsr = 0;
                lnTotBal = 0;
                lnTotBalsr = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHead(tcClientcode, tcClientName, tcBrCode);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                // The first row seeds the group state whatever its flag, so the table must have at
                // least one row. Columns[...].Table is the same table, so this reads row 0's cell
                // at that column's index.
                lcLastGroupCode = loDataTable.Columns[StringTable.Get(193168)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(193168))].ToString().Trim();
                lcGroupHeading = Bold_On + loDataTable.Columns[StringTable.Get(487251)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(487251))].ToString().Trim() + Bold_Off + StringTable.Get(109889);
                // These cells are converted without an empty check, so they must hold numbers. A
                // zero is shown as one StringTable value rather than blank, and the same value is
                // used as the separator on the second total line.
                lcGroupAmount = Convert.ToDouble(loDataTable.Columns[StringTable.Get(1026031)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(1026031))]).Equals(0d) ? StringTable.Get(8730) : Convert.ToDouble(loDataTable.Columns[StringTable.Get(1026031)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(1026031))]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                lcGroupBalance = Convert.ToDouble(loDataTable.Columns[StringTable.Get(1026058)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(1026058))]).Equals(0d) ? StringTable.Get(8730) : Convert.ToDouble(loDataTable.Columns[StringTable.Get(1026058)].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf(StringTable.Get(1026058))]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);

                // The first group heading is written once per copy, before any row, and counted on
                // the next line.
                WritetoFile(1, lcGroupHeading);

                lnPlineno = lnPlineno + 1;
                string tcprint = string.Empty;
                string tcprintnew1 = string.Empty;
                string tcprintnew2 = string.Empty;
                foreach (DataRow row in loDataTable.Rows)
                {
                    // The page-break check comes before any group footer or heading, so those
                    // lines can carry the counter past lnPgbreak until the next row is checked.
                    if (lnPlineno + 0 >= lnPgbreak)
                    {
                        printPageBreak(row[StringTable.Get(198022)].ToString(), row[StringTable.Get(487251)].ToString(), "");
                        lnPageno = lnPageno + 1;
                        PrintHead(row[StringTable.Get(198022)].ToString(), row[StringTable.Get(487251)].ToString(), "");
                    }
                    // The code is trimmed on both sides of the comparison, so trailing spaces do
                    // not start a new group.
                    lcGroupCode = row[StringTable.Get(193168)].ToString().Trim();
                    string amountBalance = string.Empty;
                    // Trace for rows (X, flag 1), (X, 0), (X, 0), (Y, flag 1), (Y, 0): the X
                    // heading comes from row 0, and rows 1 and 2 print. Row 3 differs, so the
                    // footer prints X's figures and the heading switches to Y, while row 3 itself
                    // is not printed. Row 4 then prints.
                    if (lcLastGroupCode != lcGroupCode)
                    {
                        lcLastGroupCode = lcGroupCode;
                        // The footer is printed before lcGroupAmount and lcGroupBalance are
                        // replaced, so it shows the figures of the group that just ended.
                        WritetoFile(1, lcCondensemode + new string('-', 152));
                        string tcprintnew = StringTable.Get(1026085) + string.Empty.PadLeft(48) + string.Empty.PadLeft(16) + string.Empty.PadLeft(19) + string.Empty.PadLeft(23) + lcGroupAmount.PadLeft(17) + lcGroupBalance.PadLeft(18) + StringTable.Get(109889);
                        WritetoFile(lnSameLine, tcprintnew);
                        WritetoFile(1, lcCondensemode + new string('-', 152));
                        lnPlineno = lnPlineno + 2;

                        // Only a flag-1 row replaces the heading and figures. If a group starts on
                        // a body row, the previous heading is written again and its figures stay
                        // in place for the next footer.
                        if (Convert.ToInt32(row[StringTable.Get(517096)]).Equals(1))
                        {
                            lcGroupHeading = Bold_On + row[StringTable.Get(487251)].ToString().Trim() + Bold_Off + StringTable.Get(109889);
                            lcGroupAmount = Convert.ToDouble(row[StringTable.Get(1026031)]).Equals(0d) ? StringTable.Get(8730) : Convert.ToDouble(row[StringTable.Get(1026031)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                            lcGroupBalance = Convert.ToDouble(row[StringTable.Get(1026058)]).Equals(0d) ? StringTable.Get(8730) : Convert.ToDouble(row[StringTable.Get(1026058)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                        }
                        WritetoFile(1, lcGroupHeading);
                        lnPlineno = lnPlineno + 1;
                    }
                    // The body columns use the same blank-on-null-or-zero rule as PrintBody.
                    if (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517184)]) == 0)
                            amountBalance = "";
                        else
                            amountBalance = Convert.ToDouble(row[StringTable.Get(517184)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string phoneNumber = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517218)]) == 0)
                            phoneNumber = "";
                        else
                            phoneNumber = Convert.ToDouble(row[StringTable.Get(517218)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string amountbalancetwo = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517250)]) == 0)
                            amountbalancetwo = "";
                        else
                            amountbalancetwo = Convert.ToDouble(row[StringTable.Get(517250)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string OppsGLName = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517288)]) == 0)
                            OppsGLName = "";
                        else
                            OppsGLName = Convert.ToDouble(row[StringTable.Get(517288)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string amountthree = string.Empty;
                    tcprint = string.Empty;
                    if (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517324)]) == 0)
                            amountthree = "";
                        else
                            amountthree = Convert.ToDouble(row[StringTable.Get(517324)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    if (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty)
                    {
                        if (Convert.ToDouble(row[StringTable.Get(517362)]) == 0)
                            tcprint = "";
                        else
                            tcprint = Convert.ToDouble(row[StringTable.Get(517362)]).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                    }
                    string tcprintnew3 = string.Empty;
                    // In both layouts, flag-1 rows are skipped entirely, so the totals cover only
                    // body rows and never include the group figures.
                    if (chkbreakup == StringTable.Get(32440))
                    {
                        if (Convert.ToInt32(row[StringTable.Get(517096)]).Equals(1) == false)
                        {
                            tcprintnew3 = row[StringTable.Get(198022)].ToString().Trim().PadRight(11).Substring(0, 11) + row[StringTable.Get(487251)].ToString().Trim().PadRight(30).Substring(0, 30) + amountthree.PadLeft(17) + tcprint.PadLeft(18) + StringTable.Get(109889);
                            WritetoFile(lnSameLine, tcprintnew3);
                            lnPlineno = lnPlineno + 1;
                            lnTotAmt = lnTotAmt + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotAmtsr = lnTotAmtsr + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotBal = lnTotBal + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                            lnTotBalsr = lnTotBalsr + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(row[StringTable.Get(517096)]).Equals(1) == false)
                        {
                            tcprintnew3 = row[StringTable.Get(198022)].ToString().Trim().PadRight(11).Substring(0, 11) + row[StringTable.Get(487251)].ToString().Trim().PadRight(34).Substring(0, 34) + amountBalance.PadLeft(13) + phoneNumber.PadLeft(16) + amountbalancetwo.PadLeft(19) + OppsGLName.PadLeft(23) + amountthree.PadLeft(17) + tcprint.PadLeft(18) + StringTable.Get(109889);
                            WritetoFile(lnSameLine, tcprintnew3);
                            lnPlineno = lnPlineno + 1;
                            lnTotlnTot = lnTotlnTot + (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517184)]) : 0);
                            lnTotlnTotsr = lnTotlnTotsr + (Convert.ToString(row[StringTable.Get(517184)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517184)]) : 0);
                            lnTotlnBal = lnTotlnBal + (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517218)]) : 0);
                            lnTotlnBalsr = lnTotlnBalsr + (Convert.ToString(row[StringTable.Get(517218)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517218)]) : 0);
                            lnTotlnTottwo = lnTotlnTottwo + (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517250)]) : 0);
                            lnTotlnTottwosr = lnTotlnTottwosr + (Convert.ToString(row[StringTable.Get(517250)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517250)]) : 0);
                            lnTotlnBaltwo = lnTotlnBaltwo + (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517288)]) : 0);
                            lnTotlnBaltwosr = lnTotlnBaltwosr + (Convert.ToString(row[StringTable.Get(517288)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517288)]) : 0);
                            lnTotAmt = lnTotAmt + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotAmtsr = lnTotAmtsr + (Convert.ToString(row[StringTable.Get(517324)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517324)]) : 0);
                            lnTotBal = lnTotBal + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                            lnTotBalsr = lnTotBalsr + (Convert.ToString(row[StringTable.Get(517362)]) != string.Empty ? Convert.ToDouble(row[StringTable.Get(517362)]) : 0);
                        }
                    }
                }

                // The closing block is the same as in PrintBody and runs once per copy after the
                // last row.
                if (chkbreakup == StringTable.Get(32440))
                {
                    tcprintnew1 = string.Empty;
                    WritetoFile(1, new string('-', 85));
                    tcprintnew1 = StringTable.Get(941028) + string.Empty.PadLeft(32) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew1);
                    WritetoFile(1, new string('=', 85));
                    WritetoFile(1, new string('-', 85));
                    tcprintnew2 = StringTable.Get(916293) + string.Empty.PadLeft(27) + lnTotAmtsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + StringTable.Get(8730) + lnTotBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew2);
                    WritetoFile(1, new string('-', 85) + StringTable.Get(8880));
                    WritetoFile(1, lcInitstring1);
                }
                else
                {
                    tcprintnew1 = string.Empty;
                    WritetoFile(1, new string('-', 152));
                    tcprintnew1 = StringTable.Get(941028) + lnTotlnTot.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(48) + lnTotlnBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + lnTotlnTottwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(19) + lnTotlnBaltwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(23) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, tcprintnew1);
                    WritetoFile(1, new string('=', 152));
                    WritetoFile(1, new string('-', 152));
                    tcprintnew2 = StringTable.Get(916293) + lnTotlnTotsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(42) + StringTable.Get(8730) + lnTotlnBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(15) + StringTable.Get(8730) + lnTotlnTottwosr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18) + StringTable.Get(8730) + lnTotlnBaltwosr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(22) + StringTable.Get(8730) + lnTotAmtsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + StringTable.Get(8730) + lnTotBalsr.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                    WritetoFile(1, tcprintnew2);
                    WritetoFile(1, new string('-', 152) + StringTable.Get(8880));
                    WritetoFile(1, lcInitstring1);
                }
            }
            // As in PrintBody, the writer is closed once after every copy.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Builds and writes a page heading. It is called at the start of each copy and after each
        /// page break. On pages 2 and above it also writes a brought-forward line, and it always
        /// ends by setting the line counter. The three parameters do not change what is written.
        /// </summary>
        private void PrintHead(string tchcode, string tcacctname, string tcbrcode)
        {
            // The heading text is chosen from lcReportNo among five report numbers. Any other
            // number keeps whatever lcReportHeading already holds.
            string lcRepCode = lcReportNo;
            if (lcRepCode == StringTable.Get(517873))
                lcReportHeading = StringTable.Get(1026113);
            else if (lcRepCode == StringTable.Get(517907))
                lcReportHeading = StringTable.Get(1026206);
            else if (lcRepCode == StringTable.Get(1026106))
                lcReportHeading = StringTable.Get(1026293);
            else if (lcRepCode == StringTable.Get(517948))
                lcReportHeading = StringTable.Get(1026382);
            else if (lcRepCode == StringTable.Get(517852))
                lcReportHeading = StringTable.Get(1026469);
            lcReportnumber = StringTable.Get(280088) + lcReportNo;
            // An empty filter field is replaced with a default and written back to the inherited
            // field, so later headings and callers see the default. The tcBalanceCheck default is
            // the same value that chkbreakup is compared against.
            if (tcExchangecode == string.Empty)
                tcExchangecode = StringTable.Get(279942);
            if (tcZonecode == string.Empty)
                tcZonecode = StringTable.Get(279992);

            if (tcRegioncode == string.Empty)
                tcRegioncode = StringTable.Get(280009);

            if (tcBranchcode == string.Empty)
                tcBranchcode = StringTable.Get(280030);

            if (tcProductcode == string.Empty)
                tcProductcode = StringTable.Get(280051);

            if (tcBalanceCheck == string.Empty)
                tcBalanceCheck = StringTable.Get(32440);
            // The date-range text is rebuilt only for the listed report numbers. For any other
            // number, lcDateFrom keeps its previous value.
            string lcRepCode1 = lcReportNo;
            if (lcRepCode1 == StringTable.Get(1026584))
            {
                lcDateFrom = StringTable.Get(1026605) + tdStartdate.ToString(StringTable.Get(8791)) + StringTable.Get(280321) + tdEnddate.ToString(StringTable.Get(8791)) + StringTable.Get(109889);
            }
            else if (lcRepCode1 == StringTable.Get(1026591) || lcRepCode1 == StringTable.Get(1026598) || lcRepCode1 == StringTable.Get(517948))
            {
                lcDateFrom = StringTable.Get(941291) + tdStartdate.ToString(StringTable.Get(8791)) + StringTable.Get(280321) + tdEnddate.ToString(StringTable.Get(8791)) + StringTable.Get(109889);
            }
            // Long comma lists are shortened for display. With more than two entries, only the
            // first three are kept, joined by one StringTable value and followed by a suffix. For
            // example, A,B,C,D becomes A, sep, B, sep, C, suffix, while A,B is shown unchanged.
            // The split does not trim, so spaces after commas stay in the text.
            string[] lcCode2 = tcExchangecode.Split(',');
            // The List is built only to read Count, which equals the array length.
            List<string> EXBean = new List<string>(lcCode2);
            string XchangeFlag = string.Empty;
            if (EXBean.Count > 2)
            {
                XchangeFlag = lcCode2[0] + StringTable.Get(12527) + lcCode2[1] + StringTable.Get(12527) + lcCode2[2] + StringTable.Get(280074);
            }
            else
            {
                XchangeFlag = tcExchangecode;
            }

            string[] lcZoneCode = tcZonecode.Split(',');
            List<string> ZONEBean = new List<string>(lcZoneCode);
            string zoneFlag = string.Empty;
            if (ZONEBean.Count > 2)
            {
                zoneFlag = lcZoneCode[0] + StringTable.Get(12527) + lcZoneCode[1] + StringTable.Get(12527) + lcZoneCode[2] + StringTable.Get(280074);
            }
            else
            {
                zoneFlag = tcZonecode;
            }


            string[] lcregionCode = tcRegioncode.Split(',');
            List<string> regionBean = new List<string>(lcregionCode);
            string RegionFlag = string.Empty;
            if (regionBean.Count > 2)
            {
                RegionFlag = lcregionCode[0] + StringTable.Get(12527) + lcregionCode[1] + StringTable.Get(12527) + lcregionCode[2] + StringTable.Get(280074);
            }
            else
            {
                RegionFlag = tcRegioncode;
            }

            string[] lcBranchCode = tcBranchcode.Split(',');
            List<string> BranchBean = new List<string>(lcBranchCode);
            string BranchFlag = string.Empty;
            if (BranchBean.Count > 2)
            {
                BranchFlag = lcBranchCode[0] + StringTable.Get(12527) + lcBranchCode[1] + StringTable.Get(12527) + lcBranchCode[2] + StringTable.Get(280074);
            }
            else
            {
                BranchFlag = tcBranchcode;
            }
            string[] lcProductCode = tcProductcode.Split(',');
            List<string> ProductBean = new List<string>(lcProductCode);
            string ProductFlag = string.Empty;
            // Product lists use a lower limit: more than one entry keeps only the first two,
            // followed by the suffix.
            if (ProductBean.Count > 1)
            {
                ProductFlag = lcProductCode[0] + StringTable.Get(12527) + lcProductCode[1] + StringTable.Get(280074);
            }
            else
            {
                ProductFlag = tcProductcode;
            }
            // The filter summary is appended to lcDateFrom only while building the page-1 heading.
            // It covers the filters, tcFirmCode, tcBalanceCheck and chkbreakup.
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + StringTable.Get(316462) + tcExchangecode + StringTable.Get(280380) + zoneFlag + StringTable.Get(280397) + RegionFlag + StringTable.Get(972820) + BranchFlag + StringTable.Get(671023) + ProductFlag + StringTable.Get(941424) + tcFirmCode + StringTable.Get(941449) + tcBalanceCheck + StringTable.Get(972845) + chkbreakup;
            }
            // The data heading has two parts that depend on both the layout and one report number.
            // The width passed to GetHeading, 85 or 152, matches the row and rule widths of that
            // layout.
            if (chkbreakup == StringTable.Get(32440))
            {
                if (lcReportNo == StringTable.Get(517859))
                {
                    lcDataHeading = StringTable.Get(1026672);
                    lcDataHeading = lcDataHeading + StringTable.Get(1026830);
                }
                else
                {
                    lcDataHeading = StringTable.Get(972868);
                    lcDataHeading = lcDataHeading + StringTable.Get(973026);
                }
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 85, true, true, false, false);
            }
            else
            {
                if (lcReportNo == StringTable.Get(517859))
                {
                    lcDataHeading = StringTable.Get(1026982);
                    lcDataHeading = lcDataHeading + StringTable.Get(1027288);
                }
                else
                {
                    lcDataHeading = StringTable.Get(1026982);
                    lcDataHeading = lcDataHeading + StringTable.Get(1027604);
                }
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 152, true, true, false, false);
            }
            // On continuation pages, the brought-forward line repeats the plain totals that
            // printPageBreak has just printed as the carried line. The wide line uses a
            // 45-character first field instead of 48 because its label differs.
            if (lnPageno >= 2)
            {
                if (chkbreakup == StringTable.Get(32440))
                {
                    lcPrintLine = StringTable.Get(929395) +
                                    string.Empty.PadLeft(29) +
                                    lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) +
                                    lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, lcPrintLine);
                }
                else
                {
                    lcPrintLine = StringTable.Get(929395) +
                                    lnTotlnTot.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(45) +
                                    lnTotlnBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) +
                                    lnTotlnTottwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(19) +
                                    lnTotlnBaltwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(23) +
                                    lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) +
                                    lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18);
                    WritetoFile(1, lcPrintLine);
                }
            }
            // After every heading, the counter restarts at 12 + lnExtraline. The page-break check
            // in the print methods depends on this value.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Builds the carried-total line in the same layout as the first closing total line and
        /// hands it to GetPageBreak with the layout width. It is called before the current row is
        /// added, so the figures cover only rows already printed. The parameters do not change the
        /// output.
        /// </summary>
        private void printPageBreak(string tchcode, string tcacctname, string tcbrcode)
        {
            if (chkbreakup == StringTable.Get(32440))
            {
                lcPrintLine = StringTable.Get(941028) + string.Empty.PadLeft(32) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17);
                GetPageBreak(lcPrintLine, 85, true);
            }
            else
            {
                lcPrintLine = StringTable.Get(941028) + lnTotlnTot.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(48) + lnTotlnBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(16) + lnTotlnTottwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(19) + lnTotlnBaltwo.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(23) + lnTotAmt.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(17) + lnTotBal.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(18);
                GetPageBreak(lcPrintLine, 152, true);
            }
        }
    }
}
