/*
 * Writes a fixed-width printout of cheque book number ranges from a DataTable, once for each copy
 * set through GetOptionSelect. Each copy gets a heading, one line per row, and a 155-dash rule
 * ending in a form feed. Rows are written without comparing lnPlineno against lnPgbreak, so a copy
 * never breaks onto a new heading mid-listing. The writer is flushed and closed after all copies.
 */
using System;
using System.Data;
using Model;

namespace BLL.DosReports.GeneralMaster
{
    class dosChequeBookMaster:DosPrinting
    {
        public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
        {            
            GetOptionSelect(false, "");

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                Ledgerheading(tcClientcode, tcClientName, tcBrCode, RunDate, RunTime);

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                foreach (System.Data.DataRow row in loDataTable.Rows)
                {
                    llBottomconfirmation = false;                    
                   
                    // Bank code and name are left-aligned in 14 and 32 columns. Book number and
                    // the start and end cheque numbers are right-aligned in 15, 18 and 18, so each
                    // line is 98 characters. Convert.ToString turns DBNull into an empty string,
                    // which prints as blanks.
                    string illustri = " " + Convert.ToString(row["CBANKCODE"]).Trim().PadRight(14).Substring(0, 14) +
                        Convert.ToString(row["BANKNAME"]).Trim().PadRight(32).Substring(0, 32) +                        
                        Convert.ToString(row["NBOOKNUMBER"]).Trim().PadLeft(15).PadRight(0).Substring(0, 15) +
                        Convert.ToString(row["NSTARTCHEQUENO"]).Trim().PadLeft(18).PadRight(0).Substring(0, 18) +
                        Convert.ToString(row["NENDCHEQUENO"]).Trim().PadLeft(18).PadRight(0).Substring(0, 18) + System.Environment.NewLine;

                        WritetoFile(lnSameLine, illustri);
                        lnPlineno = lnPlineno + 1;

                }
                // Character 12 is a form feed, ending the copy's page.
                WritetoFile(1, (new string('-', 155)) + Convert.ToChar(12));


            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading(string tcClientcode, string tcClientName, string tcBrCode, string RunDate, string RunTime)
        {

            // Only the exact text True sets a flag; any other string, including null, clears it.
            if (RunDate == "True")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime == "True")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            lcReportHeading = "CHEQUE BOOK MASTER DETAILS PRINTOUT FOR F.Y.:";
            lcDataHeading = " <-BANK CODE-> <----------BANK NAME----------> <-BOOK NUMBER-> <-START CHEQUE #-> <-END CHEQUE #->\r\n";
            lcDateFrom = null;
            lcReportnumber = "Report : 1347";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false,false);

           
        }
    }
}
