/*
 * Writes a fixed-width text report of paired branch rows with four percentage columns to the
 * inherited output stream, repeating it once per requested copy. The constructor stores the
 * current user and an option name, and PrintBody drives the rest. For each copy it resets the page
 * and line counters, calls the inherited option, run-date and heading helpers, and writes one line
 * per table row. SetHeadings picks the report number and title from the option name, and
 * SetHeadings2 starts each later page. PrintBody flushes and closes the stream when it finishes.
 */
using System;
using System.Data;

namespace BLL
{
    public class DOSPercOfExchTurn : DosPrinting
    {
        private Model.modUser currUserObj;        
        /// <summary>
        /// Only the exact value "RBPERCEXCHTURN" selects report GL033_05; any other value,
        /// including empty, gives GL033_08.
        /// </summary>
        private string OptName = string.Empty;        
        public DOSPercOfExchTurn(Model.modUser CurrUser, string OptName)
        {
            CurrUserObj = CurrUser;
            this.OptName = OptName;
        }

        public Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        //Body of the Report
        public void PrintBody(DataTable loDataTable)
        {
            string lcDetailLine = string.Empty;
            // Each copy replays the whole report from page 1, so every copy gets the same page
            // numbers.
            for (int k = 0; k <= tnTotcopies - 1; k++)
            {                
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);
                SetHeadings();
                // tnPageskip is cleared just above, so a value of 1 here can only come from the
                // inherited calls in between.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (DataRow ldrRow in loDataTable.Rows)
                {
                    // The check runs before a row is written, so a row that would reach the break
                    // limit goes at the top of a new page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        SetHeadings2();
                    }
                    lcDetailLine = ldrRow["cBranchCode1"].ToString().PadRight(11).Substring(0, 11)
                        + ldrRow["cBranchName1"].ToString().PadRight(26).Substring(0, 26)
                        + ldrRow["cCurrCode1"].ToString().PadRight(5).Substring(0, 5)
                        + ldrRow["cBranchCode2"].ToString().PadRight(11).Substring(0, 11)
                        + ldrRow["cBranchName2"].ToString().PadRight(26).Substring(0, 26)
                        + " "
                        + Convert.ToDouble(ldrRow["CompPerc1"]).ToString("#0.00").PadLeft(6).Substring(0, 6)
                        + " "
                        + Convert.ToDouble(ldrRow["CompPerc2"]).ToString("#0.00").PadLeft(7).Substring(0, 7)
                        + " "
                        + Convert.ToDouble(ldrRow["CompPerc3"]).ToString("#0.00").PadLeft(9).Substring(0, 9)
                        + " "
                        + Convert.ToDouble(ldrRow["CompPerc4"]).ToString("#0.00").PadLeft(6).Substring(0, 6)
                        + " ";
                    WritetoFile(lnSameLine, lcDetailLine);                                        
                    lnPlineno++;
                }
            }
            // This runs only after all copies are written, so it is the final use of the stream.
            SW.Flush();
            SW.Close();
        }

        private void SetHeadings()
        {
            if (OptName == "RBPERCEXCHTURN")
            {
                lcReportnumber = "GL033_05";
                lcReportHeading = CurrUserObj.CompanyName + " - PERCENTAGE OF COMP./ EXCH. TURNOVER ";
            }
            else
            {
                lcReportnumber = "GL033_08";
                lcReportHeading = CurrUserObj.CompanyName + " - PERCENTAGE OF INT./ EXCH. TURNOVER ";
            }            
            lcDataHeading = " CA1       CA1 NAME                   CA2       CA2 NAME                    ";
            lcDataHeading += " VOLUME          % VALUE       % VOL.  % %     VALUE    % VOL. %";
            lcDateFrom = "FROM " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, false, false, false);
        }

        private void SetHeadings2()
        {      
            // A 151-dash rule closes the full page before the page number is advanced and the
            // heading is repeated.
            WritetoFile(1, new string('-', 151));
            lnPageno++;            
            GetHeading(lcReportNo, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, false, false, false);
            // Detail rows on the new page are counted from 11, after the heading lines.
            lnPlineno = 11;
        }
    }
}
