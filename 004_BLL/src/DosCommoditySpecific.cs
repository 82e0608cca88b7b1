/*
 * Writes a commodity-wise profit/loss listing from a DataTable as comma-separated text lines
 * through the inherited DosPrinting members, at a width of 83. PrintBody runs setup once, then for
 * each copy prints the heading, a header line for each change of PARTYID and one buy/sell line per
 * row. It breaks the page when lnPlineno reaches lnPgbreak and at the end flushes and closes SW.
 * HeadingRoutine and PageBreak supply the per-page heading and form feed.
 */
using System;
using System.Data;
using System.Globalization;
using Model;

public class DosCommoditySpecific
{
    /*==================================================================================================
    PURPOSE           : COMMODITY SPECIFIC CHARGES P/L(DETAILED)
    =================================================================================================*/
    public class Ledger : DosPrinting
    {
        modUser CurrUserObj { get; set; }
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        // This method contains the body of the program
        public void PrintBody(DataTable loDataTable)
        {
            lnPageno = 0;

            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

            for (int lnCopyno = 0; lnCopyno <= tnTotcopies - 1; lnCopyno++)
            {
                lnPlineno = 0;

                // tnPageskip is cleared first, so a 1 afterwards can only come from
                // HeadingRoutine, which then restarts this copy at page 1.
                tnPageskip = 0;
                HeadingRoutine();

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                String lcPartyid = string.Empty;
                String lcPartycode = string.Empty;
                String lcScrip = string.Empty;
                String lcLine = string.Empty;

                // Rows must be grouped by PARTYID for each party to get a single header.
                if (loDataTable.Rows.Count > 0)
                {
                    // The first header takes the value after "Party:" from COMPCODE, while later
                    // headers take it from PARTYNAME; the value after "Comm:" is PARTYID in both.
                    lcPartyid = loDataTable.Rows[0]["PARTYID"].ToString().Trim();
                    lcScrip = loDataTable.Rows[0]["COMPCODE"].ToString().Trim();
                    lcPartycode = loDataTable.Rows[0]["PARTYID"].ToString().Trim();
                    lcLine = "" + ",Comm:" + lcPartycode + ",Party:" + lcScrip + ",Party ID:" + loDataTable.Rows[0]["compcat"].ToString().Trim() + "";
                    WritetoFile(lnSameLine, lcLine);
                    // The first header counts as four lines toward lnPgbreak and later headers as
                    // six, though each is a single WritetoFile call.
                    lnPlineno += 4;
                }

                // An empty table skips both the header and this loop, so each copy gets only the
                // heading and the closing rule; otherwise row 0 gets its own line here with no
                // second header.
                foreach (DataRow row in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    // At lnPgbreak a form feed and a new heading are written and counting restarts
                    // at 0 before the row is handled.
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

                        lcPartycode = Convert.ToString(row["PARTYID"]).Trim();
                        lcScrip = Convert.ToString(row["PARTYNAME"]).Trim();
                        lcPartyid = row["PARTYID"].ToString().Trim();

                        // lcStar is 42 asterisks and leads only the headers produced by a change
                        // of PARTYID.
                        string lcStar = new string('*', 42).Replace(@"\0", "");

                        // compcat is read from this row, so each party header shows its own value.
                        lcLine = "" + lcStar + ",Comm:" + lcPartycode + ",Party:" + lcScrip + ",Party ID:" + row["compcat"].ToString().Trim() + "";
                        WritetoFile(lnSameLine, lcLine);
                        lnPlineno += 6;
                    }

                    lcLine = "" + row["scripid"].ToString().Trim().PadLeft(10).Substring(0, 10) + "," + row["scripname"].ToString().Trim().PadLeft(20).Substring(0, 20) + "," + Convert.ToDouble(row["PBUYQTY"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "," + Convert.ToDouble(row["PBUYVAL"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(10).Substring(0, 10) + "," + Convert.ToDouble(row["PBUYPRICE"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(9).Substring(0, 9) + "," + Convert.ToString(row["BUYCURR"]).Trim().PadRight(3).Substring(0, 3) + "," + Convert.ToDouble(row["PSELPRICE"]).ToString("######0.00", CultureInfo.InvariantCulture).Trim().PadLeft(9).Substring(0, 9) + "";
                    WritetoFile(lnSameLine, lcLine);
                    lnPlineno += 1;
                }
                // The closing rule is 83 dashes, the same width given to GetHeading and
                // GetPageBreak.
                WritetoFile(1, new string('-', 83) + "");
            }
            SW.Flush();
            SW.Close();
        }

        void HeadingRoutine()
        {
            // The heading fields are set again on each call, so every page heading carries the
            // same report number, title and captions.
            lcReportnumber = "DOSCOMPLC";

            lcReportHeading = "COMMODITY-WISE PROFIT/LOSS";

            lcDataHeading = "COMM NAME                BUY IN | BUY QTY | CUR   | BUY AVG | SELL AVG";

            lcDateFrom = null;
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 83, true, true, false, false);
        }

        void PageBreak()
        {
            // The page-break line puts lcCpi12 and lcCondensemode ahead of the form feed, and it
            // is passed with the 83-column width.
            lcPrintLine = "" + lcCpi12 + "" + lcCondensemode + "" + "\f" + "";
            GetPageBreak(lcPrintLine, 83, true);
        }
    }
}
