/*
 * Writes a brokerage turnover summary from a DataTable as fixed-width text lines through the
 * inherited DosPrinting members, at a report width of 90. PrintBody drives everything: it runs
 * setup once, then for each copy prints the heading, a header line for each party and one charges
 * line per row, and at the end flushes and closes SW. HeadingRoutine and PageBreak are called from
 * PrintBody whenever lnPlineno reaches lnPgbreak, and PrintBody itself bumps lnPageno and zeroes
 * lnPlineno around them.
 */
using System;
using System.Data;
using System.Globalization;
using Model;

public class DosTurnOverBrokerage
{
    /*=================================================================================================
    PURPOSE           : TURN OVER FOR BROKERAGE
    PROGRAM NO        : DOSTRBR
    =================================================================================================*/
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// These four fields hold the quantities of the latest party header (OOQTY, COVERTQTY,
        /// cconvqty, remdqty); each new header overwrites them instead of adding to them.
        /// </summary>
        double lnPltotooqty;
        double lnPltotcovertqty;
        double lnPltotcconvqty;
        double lnPltotremdqty;

        modUser CurrUserObj { get; set; }
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        // This method contains the body of the program
        public void PrintBody(DataTable loDataTable)
        {
            String lcEquitysettle = "";

            // Within this method lnPageno is zeroed once per call, not once per copy; the only
            // per-copy reset is the tnPageskip branch below.
            lnPageno = 0;

            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

            // The whole report is written tnTotcopies times; with zero or fewer copies nothing is
            // written, but SW is still flushed and closed.
            for (int lnCopyno = 0; lnCopyno <= tnTotcopies - 1; lnCopyno++)
            {
                lnPlineno = 0;

                // tnPageskip is cleared before the heading, so a value of 1 afterwards can only
                // come from HeadingRoutine, and the copy then restarts at page 1 with an empty
                // line count.
                tnPageskip = 0;
                HeadingRoutine();

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                String lcPartyid = string.Empty;
                String lcPartyname = string.Empty;
                String lcBankbranch = string.Empty;
                String lcBankacno = string.Empty;
                String lcEquitycc = string.Empty;
                String lcEquityoo = string.Empty;
                String lcEquityct = string.Empty;
                String lcEquitygqty = string.Empty;
                String lcEquityrqty = string.Empty;
                String lcLine = string.Empty;

                // An empty table prints only the heading and the closing rule. The first row seeds
                // the current party; rows must arrive grouped by PARTYID, or a party that recurs
                // gets a fresh header each time it comes back.
                if (loDataTable.Rows.Count == 0)
                {
                    WritetoFile(1, new string('-', 90) + "");
                    continue;
                }
                lcPartyid = loDataTable.Rows[0]["PARTYID"].ToString().Trim();
                lcPartyname = loDataTable.Rows[0]["PARTYNAME"].ToString().Trim();
                lcBankbranch = loDataTable.Rows[0]["bankbranch"].ToString().Trim();
                lnPltotooqty = Convert.ToDouble(loDataTable.Rows[0]["OOQTY"]);
                // The # placeholders do not cap the digits; only PadLeft and Substring set the
                // width. For example 1234.5 formats as "1234.50" and pads to "   1234.50", while
                // 12345678.9 gives "12345678.90", eleven characters, which is cut to "12345678.9".
                lcEquityoo = lnPltotooqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10);
                lcBankacno = loDataTable.Rows[0]["bankacno"].ToString().Trim();
                lnPltotcconvqty = Convert.ToDouble(loDataTable.Rows[0]["cconvqty"]);
                lcEquitycc = lnPltotcconvqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10);
                lcEquityct = loDataTable.Rows[0]["Client Type Code"].ToString().Trim();
                lnPltotcovertqty = Convert.ToDouble(loDataTable.Rows[0]["COVERTQTY"]);
                // COVERTQTY and remdqty get only six characters: 1234.5 becomes "1234.50" and is
                // cut to "1234.5", and 12345 becomes "12345.".
                lcEquityrqty = lnPltotcovertqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(6).Substring(0, 6);
                lnPltotremdqty = Convert.ToDouble(loDataTable.Rows[0]["remdqty"]);
                lcEquitygqty = lnPltotremdqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(6).Substring(0, 6);
                lcEquitysettle = loDataTable.Rows[0]["settle no"].ToString().Trim();

                // This first header has no leading run of asterisks, unlike the headers written on
                // a party change.
                lcLine = "" + lcPartyname + " " + lcBankbranch + " " + lcEquityoo + " " + lcBankacno + " " + lcEquitycc + " " + lcEquityct + " " + lcEquityrqty + " " + lcEquitygqty + " " + lcEquitysettle + "";
                WritetoFile(lnSameLine, lcLine);
                // Each party header counts as nine lines toward lnPgbreak, although it is written
                // with a single WritetoFile call.
                lnPlineno = lnPlineno + 9;

                // The loop starts again at row 0, so the first row's charges line follows the
                // header above, and because its PARTYID matches lcPartyid it gets no second
                // header.
                foreach (DataRow row in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    // The page check runs before every row: at lnPgbreak a form feed and a fresh
                    // heading are written, and counting restarts at 0, so heading lines are not
                    // counted.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        PageBreak();
                        lnPageno = lnPageno + 1;
                        HeadingRoutine();
                        lnPlineno = 0;
                    }

                    if (row["PARTYID"].ToString().Trim() != lcPartyid)
                    {
                        if (!(lnPlineno < lnPgbreak))
                        {
                            PageBreak();
                            lnPageno = lnPageno + 1;
                            HeadingRoutine();
                            lnPlineno = 0;
                        }

                        lcPartyname = Convert.ToString(row["PARTYNAME"]).Trim();
                        lcBankbranch = Convert.ToString(row["bankbranch"]).Trim();
                        lcPartyid = row["PARTYID"].ToString().Trim();
                        lcPartyname = row["PARTYNAME"].ToString().Trim();
                        lcBankbranch = row["bankbranch"].ToString().Trim();
                        lnPltotooqty = Convert.ToDouble(row["OOQTY"]);
                        lcEquityoo = lnPltotooqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10);
                        lcBankacno = row["bankacno"].ToString().Trim();
                        lnPltotcconvqty = Convert.ToDouble(row["cconvqty"]);
                        lcEquitycc = lnPltotcconvqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10);
                        lcEquityct = row["Client Type Code"].ToString().Trim();
                        lnPltotcovertqty = Convert.ToDouble(row["COVERTQTY"]);
                        lcEquityrqty = lnPltotcovertqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(6).Substring(0, 6);
                        lnPltotremdqty = Convert.ToDouble(row["remdqty"]);
                        lcEquitygqty = lnPltotremdqty.ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(6).Substring(0, 6);
                        lcEquitysettle = row["settle no"].ToString().Trim();

                        // lcStar is 45 asterisks and leads every header produced by a change of
                        // PARTYID.
                        string lcStar = new string('*', 45).Replace(@"\0", "");

                        // Like the first header, these fields are separated by single spaces.
                        lcLine = "" + lcStar + " " + lcPartyname + " " + lcBankbranch + " " + lcEquityoo + " " + lcBankacno + " " + lcEquitycc + " " + lcEquityct + " " + lcEquityrqty + " " + lcEquitygqty + " " + lcEquitysettle + "";
                        WritetoFile(lnSameLine, lcLine);

                        lnPlineno = lnPlineno + 9;
                    }

                    // The charges line is 69 characters: COMPCODE and BROKDR at 13 each, then in
                    // parentheses STAXDR, SESSDR, NSEDR and PROTAXDR at 7 each, each followed by
                    // its 3-character code, with a "+" only between STAXDR and STAXCD. Amounts are
                    // right-aligned, so 18 prints as "  18.00". Codes are left-aligned and padded
                    // or cut to 3, so "ABCD" prints as "ABC" and "A" as "A  ".
                    lcLine =
                            "" + Convert.ToDouble(row["COMPCODE"]).ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13) + "" +
                            Convert.ToDouble(row["BROKDR"]).ToString("###########0.00", CultureInfo.InvariantCulture).Trim().PadLeft(13).Substring(0, 13) +
                            "(" +
                            Convert.ToDouble(row["STAXDR"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                            "+" +
                            Convert.ToString(row["STAXCD"]).Trim().PadRight(3).Substring(0, 3) +
                            "" +
                            Convert.ToDouble(row["SESSDR"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                            "" +
                            Convert.ToString(row["SESSCD"]).Trim().PadRight(3).Substring(0, 3) +
                            "" +
                            Convert.ToDouble(row["NSEDR"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                            "" +
                            Convert.ToString(row["NSECD"]).Trim().PadRight(3).Substring(0, 3) +
                            "" +
                            Convert.ToDouble(row["PROTAXDR"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) +
                            "" +
                            Convert.ToString(row["PROTAXCD"]).Trim().PadRight(3).Substring(0, 3) +
                            ")";

                    WritetoFile(lnSameLine, lcLine);
                    // Each charges line counts as one line toward lnPgbreak.
                    lnPlineno = lnPlineno + 1;
                }

                // The closing rule is 90 dashes, the same width given to GetHeading and
                // GetPageBreak.
                WritetoFile(1, new string('-', 90) + "");
            }
            // Flush and close run once, after every copy has been written.
            SW.Flush();
            SW.Close();
        }

        void HeadingRoutine()
        {
            // The report number, title and column captions are set again on each call, so every
            // heading printed through GetHeading has the same text.
            lcReportnumber = "DOSTRBR";

            lcReportHeading = "BROKERAGE SUMMARY";

            lcDataHeading = @"PARTY SCRIP          BROKERAGE GST    SESSION     FEE SEBI/TURN TAX   PROTAX     NOTE/COLLN.FEE";

            lcDateFrom = null;
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, true, false, false, false);
        }

        void PageBreak()
        {
            // The page-break line is a bare form feed, passed with the 90-column width.
            lcPrintLine = "" + "\f" + "";
            GetPageBreak(lcPrintLine, 90, true);
        }
    }
}
