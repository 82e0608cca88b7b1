/*
 * Ledger writes the rows of a DataTable to a text report as fixed-width lines, using members
 * inherited from DosPrinting. PrintBody loads the options and run date, then prints tnTotcopies
 * copies; each copy starts at page 1 with a heading and one line per row. When the line counter
 * reaches lnPgbreak, a page break and a new heading are written. PrintHeading sets the line
 * counter after each heading, and PrintBody closes SW at the end, so it should be the last call.
 */
using Model;
using System;
using System.Data;
using System.Data.OleDb;

public class dosSettlementmaster
{
    /// <summary>
    /// Ledger
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ledger" /> class.
        /// </summary>
        /// <param name="vCurrUserObj">The current user.</param>
        public Ledger(Model.modUser vCurrUserObj) : base()
        {
            // Kept for GetRundate in PrintBody.
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Gets or sets the curr user obj.
        /// </summary>
        /// <value>The curr user obj.</value>
        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Prints the body.
        /// </summary>
        /// <param name="loDataTable">The lo data table.</param>
        public void PrintBody(System.Data.DataTable loDataTable)
        {
            this.GetOptionSelect(false);
            this.GetRundate(CurrUserObj);
            // A tnTotcopies of zero or less prints no copy, but SW is still flushed and closed.
            for (int lnI = 0; lnI <= tnTotcopies - 1; lnI++)
            {
                //* Setting page break and line number for different copies if report has more than one copy.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHeading();
                foreach (DataRow aaRow in loDataTable.Rows)
                {
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    llBottomconfirmation = false;
                    // For example, with lnPgbreak 60 and lnExtraline 0, the heading leaves
                    // lnPlineno at 12, so 48 rows fit before the next break.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak();
                            lnPageno += 1;
                            PrintHeading();
                        }
                    }

                    // Each value is trimmed, padded and then cut to a fixed width, so longer
                    // values are truncated: a 20-character shortname keeps its first 17. Dates
                    // print as dd MMM yy in 10 columns, and Convert.ToDateTime throws on a DBNull
                    // date.
                    WritetoFile(lnSameLine, lcCondensemode
                        + aaRow["userinitials"].ToString().Trim().PadRight(10).Substring(0, 10)+" "
                        +" "
                        + aaRow["shortname"].ToString().Trim().PadRight(17).Substring(0, 17)
                        + aaRow["bfbalDebitCredit"].ToString().Trim().PadLeft(9).Substring(0, 9)
                        + aaRow["valamount"].ToString().Trim().PadLeft(10).Substring(0, 10)+" "
                        + " "
                        + Convert.ToDateTime(aaRow["cutdate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + ""
                        + Convert.ToDateTime(aaRow["takeupdate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + ""
                        + Convert.ToDateTime(aaRow["allotmentdate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + ""
                        + Convert.ToDateTime(aaRow["refundadvicedate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + ""
                        + Convert.ToDateTime(aaRow["refunddate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + ""
                        + Convert.ToDateTime(aaRow["breakupdate"]).ToString("dd MMM yy").Trim().PadRight(10).Substring(0, 10)+" "
                        + "");
                    lnPlineno += 1;
                }
                // A 150-dash rule closes each copy, matching the 150-column width passed to
                // GetHeading.
                WritetoFile(1, lcCondensemode + new string('-', 150) + StdCC.ccCompressoff);
                WritetoFile(1, lcPrintLine);
            }
            // This runs once, after all copies have been written.
            SW.Flush();
            SW.Close();
        }

        void PrintHeading()
        {
            lcReportnumber = "";

            lcReportHeading = lcCondensemode + " NCDEX Commodity Derivatives Ltd.";

            lcDateFrom = lcCondensemode + "              LEDGER DETAILS        "+ "FROM:  " + tcExchangecode + "    " + "BOOK TYPE:  " + tcBooktypecode;
            lcDataHeading = lcCondensemode +
            "   User    PayeeDealer       Balance                            Cut     TakeUp  Allotment  Refundadvicedate   REFUNDDATE   BreakUpDate";

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);

            // The heading counts as 12 lines plus lnExtraline, so body rows are counted from below
            // it.
            lnPlineno = 12 + lnExtraline;
        }

        void PrintPageBreak()
        {
            this.GetPageBreak(lcPrintLine, 150, true);
        }
    }
}
