/*
 * Prints the constitution-wise penal percentage report, one fixed-width line per table row,
 * through the inherited DosPrinting output. PrintBody writes a heading per copy and formats six
 * numeric columns to two decimals beside the constitution code. Whenever the line counter reaches
 * lnPgbreak, it writes a footer and a new heading first. GetReportHeader and GetReportFooter use
 * the same 134-character width, and SW is flushed and closed after all copies.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// Risk Profile Master .
    /// </summary>

    public class dosRiskProfileMaster : DosPrinting
    {
        /// Default constructor
        public dosRiskProfileMaster()
        {
        }

        /// <summary>
        /// PrintBody.
        /// </summary>		
        public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
        {
            //Report Opening to replace Earlier DT_SPLVW Part

            //Check and assign the default value
            lnPageno = 0;

            GetOptionSelect(false, "");

            // Each pass reprints all rows as another copy; the line counter is reset per copy
            // while the page number carries on from the previous copy.
            for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                //Check and assign the default value
                lnPlineno = 0;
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
                    // Tested before each row, so a footer and new heading are written only when
                    // another row needs room.
                    if (lnPlineno >= lnPgbreak)
                    {
                        lnPageno = lnPageno + 1;
                        //Call Footer Generation Program
                        GetReportFooter();
                        //Call Header Generation Program
                        GetReportHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);
                        lnPlineno = 0;
                    }
                    llBottomconfirmation = false;
                    Double lnFrom = Convert.ToDouble(loDataRow["AmountLessthan"]);
                    string lcFrom = lnFrom.ToString("#0.00");
                    lnFrom = Convert.ToDouble(loDataRow["AmountMoreThan"]);
                    string lcTo = lnFrom.ToString("#0.00");
                    lnFrom = Convert.ToDouble(loDataRow["Moderate"]);
                    string lcModerate = lnFrom.ToString("#0.00");
                    lnFrom = Convert.ToDouble(loDataRow["HighRisk"]);
                    string lcHigh = lnFrom.ToString("#0.00");
                    lnFrom = Convert.ToDouble(loDataRow["Unknown"]);
                    string lcUnkn = lnFrom.ToString("#0.00");
                    lnFrom = Convert.ToDouble(loDataRow["InterMediary"]);
                    string lcInter = lnFrom.ToString("#0.00");

                    // The code is right-aligned in 11 characters and each amount in 20, giving a
                    // 131-character row; Substring keeps the leftmost characters of any longer
                    // value.
                    lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(loDataRow["ConstitutionCode"]).Trim().PadRight(0).PadLeft(11).Substring(0, 11) + lcFrom.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + lcTo.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + lcModerate.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + lcHigh.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + lcUnkn.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + lcInter.Trim().PadRight(0).PadLeft(20).Substring(0, 20) + "";
                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // The 134-dash rule ends each copy at the heading width.
                WritetoFile(lnNxtLine, new string('-', 134) + lcCancelingchar);
            }

            SW.Flush();
            SW.Close();
        }//PrintBody

        /// <summary>
        /// Report header.
        /// </summary>		
        private void GetReportHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime)
        {
            //Set Up RunDate Flag for Header
            if (runDate == "") gcSetUpRunDate = true; else gcSetUpRunDate = false;

            //Set Up RunTime Flag for Header
            if (runTime == "") gcSetUpRunTime = true; else gcSetUpRunTime = false;

            //Get Page Header
            lcReportHeading = "Constitution wise Penal Percentage on Investment";
            lcDataHeading = "Rundate / Runtime : Note";
            lcDateFrom = null;
            lcReportnumber = "(DAMPRRPWS)";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 134, true, true, false, false);

        }
        /// <summary>
        /// Report footer.
        /// </summary>	
        private void GetReportFooter()
        {
            // The footer line carries only the printer mode prefixes and lcCancelingchar, with no
            // text, and is handed to GetPageBreak at width 134.
            lcPrintLine = lcCpi12 + lcCondensemode + lcCancelingchar;

            GetPageBreak(lcPrintLine, 134, true);

        }//?_footer
    }
}
