using System;
using System.Data;
using Model;
using System.Diagnostics;

/// <summary>
/// This module has been designed to print Ledger Statement for Account Summary Report screen.
/// </summary>
public class dosDirectClientM
{
    /// <summary>
    /// This is the constructor to create the object of dosDirectClientM
    /// </summary>
    public dosDirectClientM()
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
        /// <param name="loDataTable">Object of type DataTable,loDataTable contains Clientcode client name Openup,range and close data</param>
        public void PrintBody(DataTable loDataTable)
        {

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;


                SetUpReportHeadings();
                foreach (DataRow row in loDataTable.Rows)
                {
                    // tnPageskip is reset above and is changed only inside SetUpReportHeadings.
                    // When it is set, every row forces the counters back to page 1.
                    if (tnPageskip == 1)//If it gets a seed value means must skip a page
                    { lnPlineno = 0; lnPageno = 1; }
                    llBottomconfirmation = false;

                    // The duplicated check means a break occurs once the line count reaches
                    // lnPgbreak. The line count itself is reset by SetUpReportHeadings.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreak();
                            lnPageno = lnPageno + 1;
                            SetUpReportHeadings();
                        }
                    }

                    // The fixed widths add up to 109 characters inside the 114-column layout.
                    // Values longer than their width are cut off, and shorter ones are
                    // left-aligned.
                    string lcDetailLine = lcCpi12 + lcCondensemode + row["client_code"].ToString().Trim().PadRight(12).Substring(0, 12) + row["client_name"].ToString().Trim().
                        PadRight(31).Substring(0, 31) + row["openingbalance"].ToString().Trim().PadRight(12).Substring(0, 12) + row["debit_amount"].ToString().Trim().
                        PadRight(12).Substring(0, 12) + row["credit_amount"].ToString().Trim().PadRight(12).Substring(0, 12) +
                        row["rateday"].ToString().Trim().PadRight(30).Substring(0, 30) + lcCpi10;

                    WritetoFile(lnSameLine, lcDetailLine);
                    lnPlineno = lnPlineno + 1;
                }

                // Each copy ends with a 114-dash rule and then the current lcPrintLine, which this
                // class never sets.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 114) + tcCondenseoff);
                WritetoFile(1, lcPrintLine);
            }
            // The writer is closed after the last copy, so the instance cannot print again.
            SW.Flush();
            SW.Close();

        }
        private void SetUpReportHeadings()
        {
            lcReportnumber = tcLedgerHolder;
            lcReportHeading = lcCpi12 + lcCondensemode + tcReporHeading;
            lcDataHeading = lcCpi12 + lcCondensemode + tcDataheading;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 114, true, true, false, false);

            // The heading occupies 12 lines plus lnExtraline, and counting continues from there.
            lnPlineno = 12 + lnExtraline;

        }
        private void PageBreak()
        {
            GetPageBreak(lcPrintLine, 114, true);
        }
    }


}
