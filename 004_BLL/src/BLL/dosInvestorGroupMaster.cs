/*
 * Writes the investor group master report as fixed-width text lines through the inherited
 * DosPrinting output. PrintBody writes a heading for each copy, then one 132-character row per
 * table row, then a dashed closing line. When the line counter reaches lnPgbreak, a footer and a
 * fresh heading are written before the next row. SW is flushed and closed once, after every copy.
 */
using System;
using System.Data;

namespace BLL
{
    ///<summary>
    ///Description for dosInvestorGroupMaster.
    ///</summary>    
    public class dosInvestorGroupMaster : BllDisposable
    {
        /// Constructor of the class
        public dosInvestorGroupMaster()
        {
        }

        /// Investor Group Master Report class
        public class Ledger : DosPrinting
        {
            //Print the Body For Investor group Master Report 	
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                //Check and assign the default value
                lnPageno = 0;

                GetOptionSelect(false, "");

                // Prints the whole table once per copy; if tnTotcopies is zero or less nothing is
                // written, but the writer is still flushed and closed.
                for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
                {
                    //Check and assign the default value
                    lnPlineno = 0;
                    tnPageskip = 0;
                    //Report Header
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    headerLedger(RunDate, RunTime);


                    //Report Body
                    //Iterate all rows in dataview for data binding 	
                    foreach (DataRow dr in loDataTable.Rows)
                    {

                        // The check runs before a row is written, so a footer and new heading
                        // appear only when another row follows; the page number is raised before
                        // both are written.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;
                            footerLedger();
                            headerLedger(RunDate, RunTime);
                            lnPlineno = 0;
                        }
                        llBottomconfirmation = false;
                        // Each field is trimmed, padded on the right and cut to its width, giving
                        // columns of 12, 33, 31, 21, 20 and 15 characters (132 in all); a
                        // 15-character name keeps its first 12 characters, and a DBNull value
                        // becomes blank padding.
                        lcPrintLine = lcCpi12 + lcCondensemode + "" + System.Convert.ToString(dr["InvestorName"]).Trim().PadRight(12).PadLeft(0).Substring(0, 12) + System.Convert.ToString(dr["InvestorEmail"]).Trim().PadRight(33).Substring(0, 33) + System.Convert.ToString(dr["Invshortname"]).Trim().PadLeft(0).PadRight(31).Substring(0, 31) + System.Convert.ToString(dr["InvestorAddress"]).Trim().PadLeft(0).PadRight(21).Substring(0, 21) + System.Convert.ToString(dr["InvestorContct"]).Trim().PadLeft(0).PadRight(20).Substring(0, 20) + System.Convert.ToString(dr["InvestorPin"]).Trim().PadLeft(0).PadRight(15).Substring(0, 15) + "";
                        WritetoFile(lnSameLine, lcPrintLine);
                        lnPlineno = lnPlineno + 1;
                    }

                    // Closes each copy with a 155-dash rule, the same width passed to GetHeading.
                    WritetoFile(lnNxtLine, new string('-', 155) + lcCancelingchar);

                }

                SW.Flush();
                SW.Close();

            }//PrintBody

            /// <summary>
            /// An empty RunDate or RunTime sets the matching gcSetUp flag before GetHeading runs.
            /// </summary>
            private void headerLedger(string RunDate, string RunTime)
            {
                //Set Up RunDate Flag for Header
                if (RunDate == "")
                    gcSetUpRunDate = true;
                else
                    gcSetUpRunDate = false;

                //Set Up RunTime Flag for Header
                if (RunTime == "")
                    gcSetUpRunTime = true;
                else
                    gcSetUpRunTime = false;

                //Get Page Header
                lcReportHeading = "Investor Group Master";
                lcDataHeading = "From" + "  " + "Group" + "   " + "To" + "  " + "Group";
                lcDateFrom = null;
                lcReportnumber = "(DAMPRGIS)";
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, true, true, false, false);

            }//headerLedger
            private void footerLedger()
            {
                lcPrintLine = lcCpi12 + lcCondensemode + lcCancelingchar;

                GetPageBreak(lcPrintLine, 150, true);
            }//footerLedger

        }//Ledger

    }//EndClass
}
