using System;
using System.Data;
using Model;
using System.Diagnostics;

/// <summary>
/// This module has been designed to print the Automated Email Formatted Statement Report.
/// </summary>
public class dosEmailFaxAutomate
{
    /// <summary>
    /// This is the constructor to create the object of class dosEmailFaxAutomate
    /// </summary>
    public dosEmailFaxAutomate()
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
        /// <param name="loDataTable">Object of type DataTable,loDataTable contains Client code, client name, e-mail lines and the report period</param>
        public void PrintBody(DataTable loDataTable)
        {

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string lcClientActCdetemp = string.Empty;
           
            for (int lnCopies = 0; lnCopies <= tnTotcopies - 1; lnCopies++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                // The first row's column 1 and column 9 supply the opening client code and name,
                // so an empty table throws. This matches on position, while the loop compares
                // against ClientActualCode, so the two must hold the same value.
                tcClientcode = loDataTable.Columns[1].Table.Rows[0].ItemArray[1].ToString().Trim();
                tcClientName = loDataTable.Columns[9].Table.Rows[0].ItemArray[9].ToString().Trim();
                // The heading shows the name first and then the code, in the order built inside
                // SetUpReportHeadings.
                SetUpReportHeadings(tcClientcode, tcClientName);
                if (tnPageskip == 1)
                { lnPlineno = 0; lnPageno = 1; }
                foreach (DataRow row in loDataTable.Rows)
                {

                    lcClientActCdetemp = row["ClientActualCode"].ToString().Trim();
                    llBottomconfirmation = false;
                    // Every change of client starts a new page with that client's heading. Rows
                    // must therefore come grouped by client, or a client's statements are split
                    // across pages.
                    if (tcClientcode != lcClientActCdetemp)
                    {
                        // The client arguments are passed but not used by PageBreak.
                        PageBreak(row["ClientActualCode"].ToString().Trim(), row["ClientName"].ToString().Trim());
                        lnPageno = lnPageno + 1;
                        tcClientcode = row["ClientActualCode"].ToString().Trim();
                        tcClientName = row["ClientName"].ToString().Trim();
                        SetUpReportHeadings(tcClientcode, tcClientName);

                    }

                    // Dates print as dd-MM-yyyy. Convert.ToDateTime throws on a DBNull report
                    // date. The third to fifth e-mail lines are padded but not cut, so long values
                    // shift the later columns.
                    string lcDetailLine = lcCpi12 + row["emaillineone"].ToString().Trim().PadRight(11).Substring(0, 11) + row["emaillinetwo"].ToString().Trim().
                        PadRight(49).Substring(0, 49) + row["emaillinethree"].ToString().Trim().PadRight(5) + row["emaillinefour"].ToString().Trim().PadRight(3) +
                        row["emaillinefive"].ToString().Trim().PadLeft(2) + " |" + Convert.ToDateTime(row["reportfrom"]).ToString("dd-MM-yyyy").Trim().PadLeft(12) + " |" +
                        Convert.ToDateTime(row["reportto"]).ToString("dd-MM-yyyy").Trim().PadLeft(11) + " | ";

                    // lnPlineno is never advanced here, so page breaks happen only on a change of
                    // client, never by page length.
                    WritetoFile(lnSameLine, lcDetailLine);
                }

                WritetoFile(1, lcCpi12 + new String('-', 114) + tcCondenseoff);
                WritetoFile(1, lcPrintLine);
            }
            // The writer is closed once, after all copies are written.
            SW.Flush();
            SW.Close();
        }
        private void SetUpReportHeadings(string lcClientcode, string lcClientName)
        {
            lcReportnumber = tcConfirmationRep;
            lcReportHeading = lcCpi12 + tcReporHeading;

            lcDateFrom = null;
            // Appending to null yields just the text, so lcDateFrom carries the client line shown
            // in the heading.
            lcDateFrom = lcDateFrom + " Client Code: " + lcClientName + " --  " + lcClientcode;
            lcDataHeading = lcCpi12 + tcDataheading;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 114, true, true, false, false);

        }// End OfSetUpReportHeadings method.

        private void PageBreak(string lcClientcode, string lcClientName)//This method takes care of making a pagebreak
        {
            GetPageBreak(lcPrintLine, 114, true);
        }//EndOfPageBreak method.
    }
}
