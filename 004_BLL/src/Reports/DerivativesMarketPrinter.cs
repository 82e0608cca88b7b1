/*
 * Prints a 151-column listing of GetDerivativesMarket entries, one line per entry, for each copy
 * in tnTotcopies. PrintHeading sets the report number, title, column heading and run date and time
 * switches, then calls GetHeading. PrintBody calls PrintHeading at the start of each copy and
 * after every page break, resetting the line counter to 10 each time. Each copy ends with a dashed
 * rule, and SW is flushed and closed after the last copy.
 */
using System;
using System.Collections.Generic;
using Model;
using System.Linq;
using BLL;
using BLL.DosReports;

namespace Reports
{
    class DerivativesMarketPrinter : DosPrinting
    {

        public DerivativesMarketPrinter()
        {

        }

        public void PrintDerivativesBody(List<GetDerivativesMarket> marketList, string runDateFlag, string runTimeFlag, string sortOption)
        {
            // Only an empty sortOption sorts by FIBSACCT; any other value, null included, keeps
            // the caller's order.
            if (sortOption == "")
                marketList = marketList.OrderBy(item => item.FIBSACCT).ToList();
            // lnPageno is set once, before the copy loop, so page numbers are not reset between
            // copies.
            lnPageno = 0;
            GetOptionSelect(false, "");
            for (var copy = 0; copy <= tnTotcopies - 1; copy++)
            {


                lnPlineno = 10;
                tnPageskip = 0;

                PrintHeading(runDateFlag, runTimeFlag);
                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }
                for (var row = 0; row < marketList.Count; row++)
                {
                    llBottomconfirmation = false;
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintPageBreak1();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 10;
                        PrintHeading(runDateFlag, runTimeFlag);
                    }

                    string xpiryDate = string.Empty;
                    // An expiry date whose text is empty prints as blanks. Any other date is
                    // converted and formatted as dd-MMM-yyyy, which is 11 characters, so xpiryDate
                    // is padded to 11 but not cut.
                    DateTime test = string.IsNullOrEmpty(marketList[row].EXPIRYDATE.ToString()) ? DateTime.Today : Convert.ToDateTime(marketList[row].EXPIRYDATE);
                    if (string.IsNullOrEmpty(marketList[row].EXPIRYDATE.ToString()))
                        xpiryDate = "";
                    else
                        xpiryDate = test.ToString("dd-MMM-yyyy");
                    // OOWNCODE (11) and FIBSACCT (20) run together under the single 31-wide
                    // heading cell. MULTIPLIER, NBASEUNIT and FOPERIOD are right-aligned with
                    // PadLeft, so a multiplier of 50 prints as "     50". A value longer than its
                    // cell keeps only its leading characters, so 12345678 in the 7-wide cell
                    // becomes 1234567.
                    string Data = "" + Seperator + Convert.ToString(marketList[row].OOWNCODE).Trim().PadRight(11).Substring(0, 11) + Convert.ToString(marketList[row].FIBSACCT).Trim().PadRight(20).Substring(0, 20) + Seperator + Convert.ToString(marketList[row].CSHORTNAME).Trim().PadRight(15).Substring(0, 15) + Seperator + Convert.ToString(marketList[row].MULTIPLIER).Trim().PadRight(0).PadLeft(7).Substring(0, 7) + Seperator + Convert.ToString(marketList[row].INSTRUTYP).Trim().PadLeft(0).PadRight(14).Substring(0, 14) + Seperator + Convert.ToString(marketList[row].NBASEUNIT).Trim().PadRight(0).PadLeft(8).Substring(0, 8) + Seperator + Convert.ToString(marketList[row].CUNITOFMEASUREMENT).Trim().PadRight(13).PadLeft(0).Substring(0, 13) + Seperator + Convert.ToString(marketList[row].CUNITOFTRADING).Trim().PadRight(13).Substring(0, 13) + Seperator + Convert.ToString(marketList[row].FOPERIOD).Trim().PadRight(0).PadLeft(10).Substring(0, 10) + Seperator + xpiryDate.PadRight(11) + Seperator + Convert.ToString(marketList[row].CCASHSEARCHCODE).Trim().PadRight(15).Substring(0, 15) + "|";

                    WritetoFile(1, Data);
                    lnPlineno = lnPlineno + 1;


                }
                WritetoFile(1, new string('-', 151) + "|");

            }
            SW.Flush();
            SW.Close();








        }

        private void PrintHeading(string runDateFlag, string runTimeFlag)
        {

                lcReportnumber = "GL-RPT-0007";
                lcReportHeading = "Positional Limits & Risk Reports";
                lcDataHeading = "|" + "OWNCODE    FIBSACCT".PadRight(31) + "|" + "SHORT NAME".PadRight(15) + "|" + "MULT".PadLeft(7) + "|" + "INSTRUMENT TYP".PadRight(14) + "|" + "BASEUNIT".PadLeft(8) + "|" + "UNIT MEASURE".PadRight(13) + "|" + "UNIT TRADING".PadRight(13) + "|" + "PERIOD".PadLeft(10) + "|" + "EXPIRY DATE".PadRight(11) + "|" + "CASHSEARCHCODE".PadRight(15) + "|";
            lcDateFrom = null;


            // Any flag other than "Y", including null or lower case, turns the run date or run
            // time off.
            if (runDateFlag == "Y")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (runTimeFlag == "Y")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            // The width of 151 matches the dashed rule that closes each copy and the width
            // PrintPageBreak1 uses.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 151, true, true,false,false);


        }


        private void PrintPageBreak1()
        {
            GetPageBreak("", 151, true);

        }





    }
}
