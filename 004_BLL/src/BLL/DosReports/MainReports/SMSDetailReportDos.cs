/*
 * Prints SMS send details grouped by branch and, within a branch, by runs of equal send date, in
 * 180-column lines. The user passed to the constructor is handed to GetRundate before printing.
 * For each copy, PrintBody prints a heading and then walks the branches in code order. It writes a
 * branch header, a date line whenever the date changes, and one line per message. Ledgerheading
 * resets the line counter after each heading, and LedPageBreak writes a signature footer at every
 * break and at the end of each copy.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Model;
using System.Data;

namespace BLL.DosReports.MainReports
{
    class SMSDetailReportDos : DosPrinting
    {

        #region Properties
        private Model.modUser cru;
        private Model.modUser CurrUserObj
        {
            get { return cru;}
            set { cru = value;}
        }
        double FINALMARKETTot = 0;
        double FINALNETTot = 0;
        double ndrMargin = 0;
        double ncrMargin = 0;
        double nDeff = 0;
        #endregion

        public SMSDetailReportDos(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(List<Model.modSMSDetailReport> listSMSDetails)
        {

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string str = string.Empty;

            int cnt = 1;

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                // tnPageskip is set to 0 just before the test below, so that reset branch is not
                // taken here.
                tnPageskip = 0;

                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                Ledgerheading();

                // Group By onto CBRCODE
                var vSGrp = listSMSDetails.OrderBy(w => w.CBRCODE).GroupBy(w => w.CBRCODE).Select(g => new
                {
                    Key = g.Key,
                    Group = g
                });

                // OrderBy then GroupBy yields branches in ascending CBRCODE order. Both operators
                // preserve order, so rows inside a branch keep their order from the list.
                foreach (var g in vSGrp)
                {
                    int nCnt = 0;
                    string comDate = string.Empty;
                    // Each branch opens with a 180-space blank line, the branch code and another
                    // blank line, counted as 3. These are written before any page-break test, so
                    // they can take lnPlineno past lnPgbreak until the next row is checked.
                    str = new String(' ', 180) + System.Environment.NewLine;
                    str = str + "Branch Code:  " + g.Key;
                    str = str + System.Environment.NewLine;
                    str = str + new String(' ', 180) + System.Environment.NewLine;
                    WritetoFile(lnSameLine, str);
                    lnPlineno += 3;
                    
                    cnt++;

                    #region Foreach listSMSDetails
                    foreach (var item in g.Group)
                    {
                        #region Conditionally Adding Page Break
                        // lnPlineno is not reset here; it falls back only because Ledgerheading
                        // sets it to 12 plus lnExtraline.
                        if (lnPlineno >= lnPgbreak)
                        {
                            LedPageBreak();

                            lnPageno = lnPageno + 1;

                            Ledgerheading();
                        }
                        #endregion


                        #region If nCnt==0

                        // A date line is printed before a branch's first row and whenever DSMSDATE
                        // differs from the previous row. Rows are not sorted by date, so dates A,
                        // A, B, A print date lines before the first, third and fourth rows.
                        if (nCnt == 0)
                        {
                            str = "SMS Date:  " + item.DSMSDATE.Trim().PadRight(10).Substring(0, 10) + System.Environment.NewLine;
                            
                            WritetoFile(lnSameLine, str);
                            comDate = item.DSMSDATE;
                            lnPlineno += 1;
                        }
                        #endregion

                        #region Else
                        else if (comDate != item.DSMSDATE)
                        {
                            // Later date lines are preceded by a blank line, which is why the
                            // counter rises by 2.
                            str = new String(' ', 180) + System.Environment.NewLine;

                            str = str + "SMS Date:  " + item.DSMSDATE.Trim().PadRight(10).Substring(0, 10) + System.Environment.NewLine;
                            
                            comDate = item.DSMSDATE;
                            lnPlineno += 2;
                            WritetoFile(lnSameLine, str);
                        }
                        #endregion


                        // The columns are 13, 30, 12, 10 and 115 characters, totalling 180, the
                        // full report width, so a longer message is cut at 115. Convert.ToString
                        // turns null into an empty string, but DSMSDATE is trimmed directly and
                        // must not be null.
                        str = Convert.ToString(item.CCLIENTCODE).Trim().PadRight(13).Substring(0, 13) + Convert.ToString(item.CCLIENTNAME).Trim().PadRight(30).Substring(0, 30) + Convert.ToString(item.CMOBILENO).Trim().PadRight(12).Substring(0, 12) + Convert.ToString(item.CSMSSTATUS).Trim().PadRight(10).Substring(0, 10) + Convert.ToString(item.CMESSAGEDESC).Trim().PadRight(115).Substring(0,115);
                        nCnt++;
                        str = str + System.Environment.NewLine;
                        WritetoFile(lnSameLine, str);
                        lnPlineno += 1;
                        cnt++;
                    }
                    #endregion
                }

                // Each copy ends with the signature footer rather than a dash rule.
                LedPageBreak();

            } // End of TotCopies


            SW.Flush();
            SW.Close();


        }


        private void Ledgerheading()
        {

            lcReportnumber = "";
            lcReportHeading = "<= \u000ESMS SEND DETAILS FOR F.Y.  ";
            lcDataHeading = "Client ID   <--------Client Name--------> Mob No      Status    <---------Message Description------>";

            // The start date is padded to 15 characters before the end date is appended.
            lcDateFrom = "Start Date :" + this.tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + " End Date :" + this.tdEnddate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false,false);
            // Setting the counter after GetHeading makes every page count rows from 12 plus
            // lnExtraline, whatever GetHeading left in it.
            lnPlineno = 12 + lnExtraline;
        }


        private void LedPageBreak()
        {
            // The footer is the firm name, three blank lines and a signatory caption, written at
            // every break.
            lcPrintLine = " For " + gcFirmname + "\r\n" + "\r\n" + "\r\n" + "\r\n" + " Authorized Signatory" + "\r\n";


            GetPageBreak(lcPrintLine, 180, true);
        }


    }
}
