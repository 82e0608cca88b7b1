using System;
using System.Data;
using System.Data.SqlClient;
using BLL;

namespace Reports
{
    /// <summary>
    /// Bank Branch Master printing.
    /// </summary>
    internal class ReportHolder
    {
        /// Default constructor
        public ReportHolder()
        {
        }

        /// <summary>
        /// Prints the report body.
        /// </summary>
        public class TransactionReport : DosPrinting
        {
            //Print the Body	
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                //Report Opening to replace Earlier DT_SPLVW Part

                //Check and assign the default value
                lnPageno = 0;

                // Sets tnTotcopies and the writer before the copy loop reads them.
                GetOptionSelect(false, "");

                for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
                {
                    //Check and assign the default value
                    lnPlineno = 0;
                    lnPageno = 1;
                    // Reset before the header so the check below sees zero and never changes the
                    // page number.
                    tnPageskip = 0;
                    //Report Header
                    //Call Header Generation Program
                    GetReportHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }


                    //Report Body
                    //Iterate all rows in dataview for data binding 	
                    foreach (DataRow loDataRow in loDataTable.Rows)
                    {
                        // Tested before writing, so no row is written past lnPgbreak lines on a
                        // page; the footer closes the old page before the header opens the next.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;
                            //Call Footer Generation Program
                            GetReportFooter();
                            lnPlineno = 0;
                            //Call Header Generation Program
                            GetReportHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);
                        }
                        llBottomconfirmation = false;
                        // TransDate must convert to a DateTime; DBNull or unparsable text throws
                        // here and stops the report.
                        DateTime ldDate = System.Convert.ToDateTime(loDataRow["TransDate"]);
                        string lcDate = ldDate.ToString("dd/MM/yyyy");
                        double lnAmount = System.Convert.ToDouble(loDataRow["Amount"]);
                        // Example: 1234.5 gives "1234.50", which is then right-aligned in a
                        // 16-column field.
                        string lcAmount = lnAmount.ToString("0.00");
                        // Widths are 13+15+32, then the 10-character date, then 16 for the amount
                        // (86 columns); the date is not padded, so its length depends on the
                        // dd/MM/yyyy format.
                        lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(loDataRow["BankCode"]).Trim().PadRight(13).Substring(0, 13) + System.Convert.ToString(loDataRow["BankBranch"]).Trim().PadRight(15).Substring(0, 15) + System.Convert.ToString(loDataRow["BankAddr"]).Trim().PadRight(32).Substring(0, 32) + lcDate + lcAmount.Trim().PadRight(0).PadLeft(16).Substring(0, 16) + "";

                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno += 1;
                    }

                    // A rule of 121 dashes matches the width passed to the header and footer.
                    WritetoFile(lnNxtLine, new string('-', 121) + lcCancelingchar);
                }

                SW.Flush();
                // Closing after the copy loop means the writer is not reused for another print.
                SW.Close();
            }//PrintBody

            private void GetReportHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime)
            {
                //Set Up RunDate Flag for Header
                if (runDate == "") gcSetUpRunDate = true; else gcSetUpRunDate = false;

                //Set Up RunTime Flag for Header
                if (runTime == "") gcSetUpRunTime = true; else gcSetUpRunTime = false;

                //Get Page Header
                lcReportHeading = "Bank Master List";
                lcDataHeading = "Bank Name: " + "(AlL Bank listed Below)";
                lcDateFrom = null;
                lcReportnumber = "(DAMPRTBL)";
                // The width 121 must agree with the rule and the footer.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 121, true, true, false, false);
                // The heading's lines count toward the page, so rows are counted from there.
                lnPlineno = 12 + lnExtraline;

            }//?_header
            private void GetReportFooter()
            {
                lcPrintLine = lcCpi12 + lcCondensemode + lcCancelingchar;

                GetPageBreak(lcPrintLine, 121, true);

            }//?_footer

        }
    }
}
