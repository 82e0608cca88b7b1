/*
 * Prints an SMS sending-status report through the DosPrinting base. GetOptionSelect and GetRundate
 * run first, before tnTotcopies, tdStartdate and tdEnddate are read. Each copy gets a heading,
 * then the records grouped by branch code, with a date subheading whenever the date changes. A
 * closing page break ends each copy. lnPlineno counts the lines written and is checked against
 * lnPgbreak to decide when to start a new page.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Model;
using System.Data.SqlClient;

namespace Reports
{
    class SmsDetailReportPrinter : DosPrinting
    {
        public SmsDetailReportPrinter(Model.modUser mUserInfo)
        {

            CurrUserObj = mUserInfo;
        }

        private Model.modUser _currUserObj;
        private Model.modUser CurrUserObj { get { return this._currUserObj; } set { this._currUserObj = value; } }

        public void GenerateReport(List<Model.modSMSDetailReport> mdr)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string lcLine = string.Empty;
            Int32 lnCount = 1;

            // Runs tnTotcopies times. With zero or fewer copies, nothing is written, but SW is
            // still flushed and closed.
            for (int cnt1 = 0; cnt1 <= tnTotcopies - 1; cnt1++)
            {
                // Resets the counters per copy so each copy restarts at page 1. PrintHeading then
                // overwrites lnPlineno.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                PrintHeading();

                // Groups come out in ascending CBRCODE order. Inside a group, records keep their
                // input order, so only consecutive equal dates share one subheading.
                var results = mdr.OrderBy(x => x.CBRCODE).GroupBy(x => x.CBRCODE).Select(x => new { Key = x.Key, Details = x });
                foreach (var dr in results)
                {
                    Int32 locnt3 = 0;
                    string lcMchk = string.Empty;
                    lcLine = new string(' ', 180) + "".PadLeft(57, '_');
                    lcLine = lcLine + "" + dr.Key;
                    lcLine = lcLine + "".PadLeft(57, '_');
                    lcLine = lcLine + new string(' ', 180) + "".PadLeft(57, '_');
                    WritetoFile(lnSameLine, lcLine);
                    // The group banner is counted as three lines.
                    lnPlineno = lnPlineno + 3;
                    lnCount++;

                    foreach (var dr2 in dr.Details)
                    {
                        // The page-break check runs only before detail rows, so a group banner can
                        // push lnPlineno past lnPgbreak.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak();
                            lnPageno = lnPageno + 1;

                            PrintHeading();
                        }

                        // The first record of every group always gets a date line. Later records
                        // get one only when DSMSDATE differs from the previous record's value,
                        // compared untrimmed.
                        if (locnt3 == 0)
                        {
                            lcLine = "" + dr2.DSMSDATE.Trim().PadRight(10).Substring(0, 10) + "".PadLeft(57, '_');
                            WritetoFile(lnSameLine, lcLine);
                            lcMchk = dr2.DSMSDATE;
                            lnPlineno = lnPlineno + 1;
                        }
                        else if (lcMchk != dr2.DSMSDATE)
                        {
                            lcLine = new string(' ', 180) + "".PadLeft(57, '_');
                            lcLine = lcLine + "" + dr2.DSMSDATE.Trim().PadRight(10).Substring(0, 10) + "".PadLeft(57, '_');
                            lcMchk = dr2.DSMSDATE;
                            // Counted as two lines: a separator and the date.
                            lnPlineno = lnPlineno + 2;
                            WritetoFile(lnSameLine, lcLine);
                        }

                        // Each field is trimmed, padded and cut to a fixed width (13+30+12+10+115
                        // = 180 characters). This matches the 180 width passed to GetHeading.
                        lcLine = Convert.ToString(dr2.CCLIENTCODE).Trim().PadRight(13).Substring(0, 13)
                              + Convert.ToString(dr2.CCLIENTNAME).Trim().PadRight(30).Substring(0, 30)
                              + Convert.ToString(dr2.CMOBILENO).Trim().PadRight(12).Substring(0, 12)
                              + Convert.ToString(dr2.CSMSSTATUS).Trim().PadRight(10).Substring(0, 10)
                              + Convert.ToString(dr2.CMESSAGEDESC).Trim().PadRight(115).Substring(0, 115);

                        locnt3++;
                        lcLine += "".PadLeft(57, '_');
                        WritetoFile(lnSameLine, lcLine);
                        lnPlineno = lnPlineno + 1;
                        lnCount++;
                    }
                }
                PrintPageBreak();
            }
            // Closing SW here means the instance can produce the report only once.
            SW.Flush();
            SW.Close();
        }

        private void PrintHeading()
        {
            lcReportnumber = "";
            lcReportHeading = "SMS SENDING STATUS";
            lcDataHeading = "From: ";
            lcDateFrom = "From " + tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + " To " + tdEnddate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            // The line count restarts at 12 plus lnExtraline after every heading, including
            // headings printed mid-group.
            lnPlineno = 12 + lnExtraline;
        }

        private void PrintPageBreak()
        {
            // The footer is 53 dashes, the firm name, then 53 dashes followed by a dot.
            lcPrintLine = "" + "".PadLeft(53, '-') + gcFirmname + ".".PadLeft(54, '-') + "";
            GetPageBreak(lcPrintLine, 180, true);
        }
    }
}
