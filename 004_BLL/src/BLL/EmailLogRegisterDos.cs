/*
 * Prints an email log register grouped by branch, as 180-column text, once per requested copy.
 * printdata sorts the entries by branch code and writes a three-line branch caption. Within a
 * branch it writes an "Email Date" subheading whenever an entry's date differs from the previous
 * entry's, then the entry line. When the line counter reaches lnPgbreak, LedPageBreak writes a
 * footer naming the firm and printheading starts a new page, resetting the counter to the heading
 * height. The same footer closes each copy.
 */
using Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
namespace BLL
{
    internal class EmailLogRegisterDos : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// The user is kept for GetRundate at the start of printdata.
        /// </summary>
        public EmailLogRegisterDos(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void printdata(List<modgetEmailLog> mList)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string lcstr = string.Empty;
            int records = 1;


            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                printheading();
                // Sorting by cBrcode before grouping makes branches print in code order. Entries
                // within a branch keep their input order, since OrderBy is stable.
                var groupList = mList.OrderBy(w => w.cBrcode).GroupBy(w => w.cBrcode)
                    .Select(g => new { w = g, Key = g.Key });

                int mrecordcount;
                string mEmailDate;
                foreach (var sortbyRptType in groupList)
                {
                    mrecordcount = 0;
                    mEmailDate = string.Empty;
                    lcstr = new string(' ', 180) + "\r\n";
                    lcstr += "Branch Code:  " + sortbyRptType.Key;
                    lcstr += "\r\n";
                    lcstr += new string(' ', 180) + "\r\n";
                    WritetoFile(lnSameLine, lcstr);
                    // The blank line, branch line and blank line make three counted lines.
                    lnPlineno += 3;
                    records += 1;
                    foreach (var item in sortbyRptType.w)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            // No separate counter reset is needed, because printheading sets
                            // lnPlineno itself.
                            LedPageBreak();
                            lnPageno += 1;
                            printheading();
                        }
                        // The first entry of a branch always gets a date subheading. Later entries
                        // get one only when dMailerdate differs from the previous entry's, so a
                        // date that returns after another is printed again: dates A, A, B, A give
                        // subheadings before the first, third and fourth entries.
                        if (mrecordcount == 0)
                        {
                            lcstr = "Email Date:  " + item.dMailerdate.Trim().PadRight(10).Substring(0, 10) + "\r\n";
                            WritetoFile(lnSameLine, lcstr);
                            mEmailDate = item.dMailerdate;
                            lnPlineno += 1;
                        }
                        else
                        {
                            if (mEmailDate != item.dMailerdate)
                            {
                                // A changed date is preceded by a 180-space blank line, so this
                                // subheading counts as two lines.
                                lcstr = new string(' ', 180) + "\r\n";
                                lcstr += "Email Date:  " + item.dMailerdate.Trim().PadRight(10).Substring(0, 10) + "\r\n";
                                mEmailDate = item.dMailerdate;
                                lnPlineno += 2;
                                WritetoFile(lnSameLine, lcstr);
                            }
                        }

                        // Each column is trimmed, padded on the right and cut to its width, so an
                        // overlong value is truncated rather than pushing later columns along.
                        lcstr = Convert.ToString(item.cClientcode).Trim().PadRight(13).Substring(0, 13) +
                        Convert.ToString(item.cClientname).Trim().PadRight(30).Substring(0, 30) +
                        Convert.ToString(item.cReportcode).Trim().PadRight(12).Substring(0, 12) +
                        Convert.ToString(item.cReportname).Trim().PadRight(30).Substring(0, 30) +
                        Convert.ToString(item.cSender).Trim().PadRight(30).Substring(0, 30) +
                        Convert.ToString(item.dTransactiondate).Trim().PadRight(13).Substring(0, 13) +
                        Convert.ToString(item.cFilename).Trim().PadRight(30).Substring(0, 30) +
                        Convert.ToString(item.cCategory).Trim().PadRight(13).Substring(0, 13) +
                        Convert.ToString(item.cTermcode).Trim().PadRight(13).Substring(0, 13);
                        mrecordcount += 1;
                        lcstr += "\r\n";
                        WritetoFile(lnSameLine, lcstr);
                        lnPlineno += 1;
                        records += 1;
                    }
                }
                LedPageBreak();
            }
            this.SW.Flush();
            this.SW.Close();
        }

        private void LedPageBreak()
        {
            // The footer puts the inherited gcFirmname after "For" and leaves four line breaks of
            // space above "Authorized Signatory".
            lcPrintLine = " For " + gcFirmname + "\r\n\r\n\r\n\r\n" + " Authorized Signatory" + "\r\n";
            GetPageBreak(lcPrintLine, 180, true);
        }

        private void printheading()
        {
            lcReportnumber = "";
            lcReportHeading = "<= Email Log Register FOR F.Y.  ";
            lcDataHeading = "Client ID   <--------Client Name--------> Report Code  Report Name  Sender  Transaction Date  <-----File Name-------->  Category ";
            lcDateFrom = "Start Date :" + tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + " End Date :" + tdEnddate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            // The counter becomes 12 plus lnExtraline, so the page-break test in printdata counts
            // from below the heading.
            lnPlineno = 12 + lnExtraline;
        }
    }
}
