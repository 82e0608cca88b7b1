using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// Notes Prefix Master printing.
    /// </summary>

    public class dosNotesPrefixMaster : DosPrinting
    {
        /// Default constructor
        public dosNotesPrefixMaster()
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

            // Loads copy count and output settings before anything is written.
            GetOptionSelect(false, "");

            for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                //Check and assign the default value
                lnPlineno = 0;
                // Always zero at this point, so the following branch is never taken.
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                //Report Header
                //Call Header Generation Program
                GetReportHeader(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);


                //Report Body
                //Iterate all rows in dataview for data binding 	
                foreach (DataRow loDataRow in loDataTable.Rows)
                {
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
                    // CertificateNo is padded to 13 but never cut, so a longer value pushes FromNo
                    // and LastNo to the right; NotesTitle is right-aligned in 16 columns.
                    lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(loDataRow["BankCode"]).Trim().PadRight(13).PadLeft(0).Substring(0, 13) + System.Convert.ToString(loDataRow["Prefix"]).Trim().PadRight(12).PadLeft(0).Substring(0, 12) + System.Convert.ToString(loDataRow["NotesTitle"]).Trim().PadRight(0).PadLeft(16).Substring(0, 16) + "Certificate No." + System.Convert.ToString(loDataRow["CertificateNo"]).Trim().PadRight(13).PadLeft(0) + System.Convert.ToString(loDataRow["FromNo"]).Trim().PadRight(12).PadLeft(0).Substring(0, 12) + System.Convert.ToString(loDataRow["LastNo"]).Trim().PadRight(12).PadLeft(0).Substring(0, 12) + "";

                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno += 1;
                }

                // A 90-column rule closes each copy, the same width as the header and footer.
                WritetoFile(lnNxtLine, new string('-', 90) + lcCancelingchar);
            }

            SW.Flush();
            // The writer is closed once after every copy has been written.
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
            lcReportHeading = "Available Notes Prefix";
            lcDataHeading = "Bank Name: " + "(ALL Banks)";
            lcDateFrom = null;
            lcReportnumber = "(DAMPRSUMGIS)";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 90, true, true, false, false);

        }//?_header
        /// <summary>
        /// Report footer.
        /// </summary>	
        private void GetReportFooter()
        {
            lcPrintLine = lcCpi12 + lcCondensemode + lcCancelingchar;

            GetPageBreak(lcPrintLine, 90, true);

        }//?_footer
    }
}
