/*
 * Prints a commodity turnover ledger as fixed-width text lines through the inherited DosPrinting
 * helpers. The nested Ledger keeps the current user, and PrintBody hands it to GetRundate before
 * printing. PrintBody prints the whole report once per copy in tnTotcopies. Each copy gets page
 * headings from SetUpReportHeadings, a commodity heading whenever the commodity code changes, and
 * one line per data row, with PageBreak called once the line counter reaches lnPgbreak. SW is
 * flushed and closed only after every copy has been written.
 */
using System;
using System.Data;
using Model;
using System.Diagnostics;

/// <summary>
/// This module has been designed to print Commodity Turn Over ledger
/// </summary>

public class DosCommodityTurnOver
{
    /// <summary>
    /// This is the constructor to create the object of calls DosCommodityTurnOver
    /// </summary>
    public DosCommodityTurnOver()
    {
    }

    public class Ledger : DosPrinting
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// This constructor is used to create the object of
        /// class  Ledger
        /// </summary>
        /// <param name="vCurrUserObj">Object of type modUser</param>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        ///  This method is used to print the body of report on text  file
        /// </summary>
        /// <param name="loDataTable">Object of type DataTable,loDataTable contains the commodity and the client balances to print</param>
        public void PrintBody(DataTable loDataTable)
        {
            // The page number is set to 0 once for all copies; it restarts at 1 only when the
            // heading call sets tnPageskip.
            lnPageno = 0;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // With tnTotcopies at zero or below, no copy is printed, but SW is still flushed and
            // closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                SetUpReportHeadings();
                // tnPageskip was cleared just above, so only a value set during
                // SetUpReportHeadings restarts the line and page counters here.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0; lnPageno = 1;
                }
                string lcClientCode = string.Empty;
                string lcCommodityCode = string.Empty;                
                string lcCommotyname = string.Empty;
                string lcPrintLine = string.Empty;
                // The first row seeds the commodity key; an empty table skips the commodity
                // heading. The key is named lcClientCode, but it holds the commodity
                // code and is compared with each row's commodity code.
                if (loDataTable.Rows.Count > 0)
                {
                lcClientCode = loDataTable.Rows[0]["commodity_code"].ToString().Trim();
                lcCommotyname = loDataTable.Rows[0]["display_name"].ToString().Trim();
                lcCommodityCode = loDataTable.Rows[0]["commodity_code"].ToString().Trim();
                // The first commodity heading joins the heading constants, the commodity code and
                // name, and the row's account database name, and is counted as 4 printed lines.
                lcPrintLine = tcCommoditycodeHeading + lcCommodityCode + "  Commodity Name: " + lcCommotyname + tcPrintoption + loDataTable.Rows[0]["account_databasename"].ToString().Trim() + tcPrintOption1;
                WritetoFile(lnSameLine, lcPrintLine);
                lnPlineno = lnPlineno + 4;
                }
                foreach (DataRow row in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // This check runs before each row, so once lnPlineno reaches lnPgbreak a new
                    // page and headings are written and the counter goes back to 0 before the row
                    // is printed.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PageBreak();
                        lnPageno = lnPageno + 1;
                        SetUpReportHeadings();
                        lnPlineno = 0;
                    }
                    // A new heading is printed each time the code differs from the previous row's,
                    // so rows of one commodity must be adjacent; a commodity split into two runs
                    // gets two headings.
                    if (row["commodity_code"].ToString().Trim() != lcClientCode)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPageno = lnPageno + 1;
                            SetUpReportHeadings();
                            lnPlineno = 0;
                        }
                        lcCommodityCode = Convert.ToString(row["commodity_code"]).Trim();
                        lcClientCode = lcCommodityCode;
                        lcCommotyname = Convert.ToString(row["display_name"]).Trim();
                        string lcSeparator = new string('*', 52).Replace("\0", " ");
                        // The change heading adds a label and a 52-star separator before the same
                        // fields, takes the database name from the first row, and is counted as 6
                        // lines.
                        lcPrintLine = " Commodity Code: " +  lcSeparator + tcCommoditycodeHeading + lcCommodityCode + "  Commodity Name: " + lcCommotyname + tcPrintoption + loDataTable.Rows[0]["account_databasename"].ToString().Trim() + tcPrintOption1;
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno = lnPlineno + 6;

                    }

                    lcPrintLine ="|" + row["client_exchange"].ToString().Trim().
                        PadLeft(10).Substring(0, 10) + "|" + row["client_name"].ToString().Trim().PadLeft(20).
                        Substring(0, 20) + "|" + Convert.ToDouble(row["clopbal"]).ToString("#,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).
                        Trim().PadLeft(13).Substring(0, 13) + "|" + Convert.ToDouble(row["clopuser"]).ToString("#,###,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).
                        Trim().PadLeft(13).Substring(0, 13) + "|" + Convert.ToDouble(row["custodygoldbal"]).ToString("#,###,###",
                        System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) + 
                        " | " + Convert.ToString(row["custodygolduser"]).Trim().PadRight(3).Substring(0, 3) + " | " +
                        Convert.ToDouble(row["purchasegoldbal"]).ToString("#,###,###",
                        System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) + " | " + 
                        Convert.ToString(row["purchasegolduser"]).Trim().PadRight(3).Substring(0, 3) + " | " +
                        Convert.ToDouble(row["collateralgoldbal"]).ToString("#,###,###",
                        System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(7).Substring(0, 7) + " | " + 
                        Convert.ToString(row["collateralgolduser"]).Trim().PadRight(3).Substring(0, 3) + " |";
                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // The closing dash line is 104 wide, matching the width passed to GetHeading, and
                // ends condensed mode once per copy.
                WritetoFile(1, new String('-', 104) + tcCondenseoff);
            }
            SW.Flush();
            SW.Close();

        }
        /// <summary>
        /// The heading fields are filled from the tc values with no from-date, and the run date and
        /// time are requested before GetHeading writes the heading at width 104.
        /// </summary>
        private void SetUpReportHeadings()
        {
            lcReportnumber = tcClientReport;
            lcReportHeading = tcReporHeading;
            lcDataHeading = tcDataheading;
            lcDateFrom = null;
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 104, true, true, false, false);

        }
        /// <summary>
        /// The page break line starts with the 12-cpi and condense codes and a pipe, and is passed
        /// to GetPageBreak at width 104.
        /// </summary>
        private void PageBreak()
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "|";
            GetPageBreak(lcPrintLine, 104, true);
        }
    }
}
