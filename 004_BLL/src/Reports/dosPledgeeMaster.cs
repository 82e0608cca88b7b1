using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BLL;
using Model;

namespace Reports
{
    /// <summary>
    /// Pledgee Master printing.
    /// </summary>
    internal class PledgeeReport : DosPrinting
    {



        //Print the Body
        public void PrintBody(List<SCGetPledgeeMaster> loDataTable, string RunDate, string RunTime)
        {
            //Report Opening to replace Earlier DT_SPLVW Part

            //Check and assign the default value

            GetOptionSelect(false, "");

            // Unlike the other reports, the page number restarts at 1 for each copy.
            for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                //Check and assign the default value
                lnPlineno = 0;
                lnPageno = 1;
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
                foreach (SCGetPledgeeMaster loDataRow in loDataTable)
                {
                    // This loop has no page-break check, so every row goes on one page regardless
                    // of lnPgbreak.
                    llBottomconfirmation = false;
                    // Widths are 10+12+30+26+20+10 = 108 columns; dclosuredate is cut to 10
                    // characters, so a longer date string loses its tail.
                    lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(loDataRow.DPID).Trim().PadRight(10).Substring(0, 10) + System.Convert.ToString(loDataRow.DPCode).Trim().PadRight(12).Substring(0, 12) + System.Convert.ToString(loDataRow.PledgeeName).Trim().PadRight(30).Substring(0, 30) + System.Convert.ToString(loDataRow.nproductcode).Trim().PadRight(26).Substring(0, 26) + System.Convert.ToString(loDataRow.nfundingallowed).Trim().PadRight(20).Substring(0, 20) + System.Convert.ToString(loDataRow.dclosuredate).Trim().PadRight(10).Substring(0, 10) + "";

                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }

                // The closing rule is 90 columns while the header width is 110.
                WritetoFile(lnNxtLine, new string('-', 90) + lcCancelingchar);
            }

            SW.Flush();
            SW.Close();
        }//PrintBody

        private void GetReportHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime)
        {
            //Set Up RunDate Flag for Header
            if (runDate == "") gcSetUpRunDate = true; else gcSetUpRunDate = false;

            //Set Up RunTime Flag for Header
            if (runTime == "") gcSetUpRunTime = true; else gcSetUpRunTime = false;

            //Get Page Header
            lcReportHeading = "Pledgee Master";
            lcDataHeading = "DP ID   DP CODE    PLEDGEE NAME                 PRODUCT   FUNDABLE   CLOSURE";
            lcDateFrom = null;
            lcReportnumber = "(DAMPRMAS)";
            // The width 110 is passed here although the closing rule in PrintBody is 90.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 110, true, true, false, false);

        }
    }

    /// <summary>
    /// POA ID Master printing.
    /// </summary>
    internal class PoaIdReport : DosPrinting
    {


        //Print the Body	
        public void PrintBody(List<POAIDMasterEntity> loDataTable, string RunDate, string RunTime)
        {
            //Report Opening to replace Earlier DT_SPLVW Part

            //Check and assign the default value

            GetOptionSelect(false, "");

            for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                //Check and assign the default value
                lnPlineno = 0;
                // Page numbering restarts with each copy.
                lnPageno = 1;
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
                foreach (POAIDMasterEntity loDataRow in loDataTable)
                {
                    // No page-break check, so all rows print under a single header.
                    llBottomconfirmation = false;
                    // Two fields of 10 and 12 columns make a 22-column line, one less than the
                    // 23-column rule.
                    lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(loDataRow.DPID).Trim().PadRight(10).Substring(0, 10) + System.Convert.ToString(loDataRow.DPCode).Trim().PadRight(12).Substring(0, 12) + "";

                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }

                WritetoFile(lnNxtLine, new string('-', 23) + lcCancelingchar);
            }

            SW.Flush();
            SW.Close();
        }//PrintBody

        private void GetReportHeader(string clientCode, string clientName, string branchCode, string runDate, string runTime)
        {
            //Set Up RunDate Flag for Header
            if (runDate == "") gcSetUpRunDate = true; else gcSetUpRunDate = false;

            //Set Up RunTime Flag for Header
            if (runTime == "") gcSetUpRunTime = true; else gcSetUpRunTime = false;

            //Get Page Header
            lcReportHeading = "POA Master";
            lcDataHeading = "POA ID   POA CODE";
            lcDateFrom = null;
            // This report number is the same as the one the pledgee report uses.
            lcReportnumber = "(DAMPRMAS)";
            // The width 23 matches the closing rule.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 23, true, true, false, false);

        }
    }
}
