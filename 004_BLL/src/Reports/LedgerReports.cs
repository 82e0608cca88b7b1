/*
 * Prints a firm ledger as fixed-width text lines through the inherited DosPrinting helpers.
 * FirmLedger keeps the current user for GetRundate. PrintDetails prints every row once per copy in
 * tnTotcopies. SetUpReportHeadings writes the heading and moves the line counter below it, and
 * PageBreak is called when the counter reaches lnPgbreak. SW is flushed and closed after all
 * copies.
 */
namespace Reports
{
    using System;
    using System.Data;
    using System.Web;
    using Model;
          
    internal class LedgerReports
    {
        public LedgerReports()
        {
        }

        public class FirmLedger: DosPrinting
        {
            #region Variable declaration
            private Model.modUser CurrUserObj { get; set; }
            #endregion

            #region Constructor
            public FirmLedger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }
            #endregion

            #region Method PrintDetails(DataTable loDataTable)
            public void PrintDetails(System.Data.DataTable loDataTable)
            {
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                
                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    // The counters are reset per copy, so every copy starts again at page 1.
                    lnPlineno = 0; lnPageno = 1; tnPageskip = 0;
                    SetUpReportHeadings();

                    foreach (DataRow row in loDataTable.Rows)
                    {
                        if (tnPageskip == 1)//If it gets a seed value means must skip a page
                        { lnPlineno = 0; lnPageno = 1; }
                        llBottomconfirmation = false;

                        if (lnPlineno >= lnPgbreak)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                // No line reset is needed after the break, because
                                // SetUpReportHeadings sets lnPlineno itself.
                                PageBreak();
                                lnPageno = lnPageno + 1;
                                SetUpReportHeadings();
                            }
                        }

                        // Values are written with plain ToString, not number formatting. Each
                        // value is padded right and cut to its column width, so transaction_date
                        // keeps only its first 4 characters. The line is wrapped in 12-cpi
                        // condensed codes and ends with lcCpi10.
                        string lcPrintLine = lcCpi12 + lcCondensemode + row["client_code"].ToString().Trim().
                          PadRight(10).Substring(0, 10) + " " + row["client_name"].ToString().Trim().PadRight(30).Substring(0, 30) + " | " +
                          row["transaction_date"].ToString().Trim().PadRight(4).Substring(0, 4) + " " + row["debit_amount"].ToString().Trim().PadRight(15).
                          Substring(0, 15) + " " + row["debit_amount"].ToString().Trim().PadRight(20).Substring(0, 20) + " " + row["debit_amount"].
                          ToString().Trim().PadRight(15).Substring(0, 15) + " " + row["debit_amount"].ToString().Trim().PadRight(16).Substring(0, 16) + " " + row["closing_amount"].ToString().Trim().PadRight(16).
                          Substring(0, 16) + " " + row["credit_amount"].ToString().Trim().PadRight(16).Substring(0, 16) + lcCpi10;
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                    }
                }
                SW.Flush();
                SW.Close();
            }
            #endregion

            #region Method SetUpReportHeadings() - Private

            private void SetUpReportHeadings()
            {
                lcReportnumber = tcOpeningTransaction;
                lcReportHeading = lcCpi12 + lcCondensemode + tcFirmCode + tcReporHeading;
                lcDataHeading = lcCpi12 + lcCondensemode + tcDataheading;

                // The heading is 162 wide and uses whatever lcDateFrom already holds.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 162, true, true, false, false);

                lnPlineno = 12 + lnExtraline;

            }
            #endregion

            #region Method PageBreak() - Private

            private void PageBreak()
            {
                lcPrintLine = string.Empty;
                // An empty line with false is passed, so no separator text is given to the page
                // break.
                GetPageBreak(lcPrintLine, 162, false);
            }
            #endregion
        }
    }
}
