/*
 * Writes a fixed-width, 151-column printout of derivative contract records from a list of model
 * objects. PrintBody sorts the list by FIBSACCT when the filter string is empty. For each copy it
 * then prints a heading, one padded line per contract, and a closing rule with a form feed.
 * Whenever the inherited line counter reaches lnPgbreak, LedPageBreak and Ledgerheading start a
 * new page. The writer is flushed and closed after the last copy.
 */
using System.Collections.Generic;
using System;
using System.Windows;
using BLL;
using DAL;
using System.Data;
using System.Linq;

namespace BLL.DosReports
{
    class DosDerivativeMarket:DosPrinting
    {
        public void PrintBody(List<Model.GetDerivativesMarket> _listDerivative, string RunDate, string RunTime, string lcFilterString)
        {
            
            // Only an exactly empty filter triggers the sort; a null filter does not. The
            // reassignment replaces the local reference only, so the caller's list keeps its
            // order.
            if(lcFilterString == string.Empty)
                _listDerivative = _listDerivative.OrderBy(p => p.FIBSACCT).ToList();
            
            lnPageno = 0;            
            GetOptionSelect(false, "");

            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                
                // The line counter starts at 10 here and after every page break, not at 0, so
                // fewer rows fit before lnPgbreak is reached.
                lnPlineno = 10;
                tnPageskip = 0;

                Ledgerheading(RunDate, RunTime);

                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }

                for (int k = 0; k < _listDerivative.Count ; k++)
                {
                    llBottomconfirmation = false;

                    if (lnPlineno >= lnPgbreak)
                    {
                        LedPageBreak();

                        // The page number is advanced after the break has been written and before
                        // the new heading is built.
                        lnPageno = lnPageno + 1;
                        lnPlineno = 10;

                        Ledgerheading(RunDate, RunTime);

                    }

                    DateTime eDt;
                    string dtE = string.Empty;

                    // When EXPIRYDATE's string form is empty, eDt is set to today only so that it
                    // is assigned. The column then prints a single space padded to 11 characters,
                    // not a date.
                    if (string.IsNullOrEmpty(_listDerivative[k].EXPIRYDATE.ToString()))
                        eDt = DateTime.Today;
                    else
                        eDt = Convert.ToDateTime(_listDerivative[k].EXPIRYDATE);

                    if (string.IsNullOrEmpty(_listDerivative[k].EXPIRYDATE.ToString()))
                        dtE =" ";
                    else
                        dtE = eDt.ToString("dd/MM/yyyy");

                    // Columns are fixed width with single-space separators. The leading space plus
                    // 11, 20, 15, 7, 14, 8, 13, 13, 10, 11 and 15 characters, plus ten separators,
                    // gives 147 characters inside the 151-column page. MULTIPLIER, NBASEUNIT and
                    // FOPERIOD are right-aligned, and longer values are cut at their width.
                    string illustri = " " + Convert.ToString(_listDerivative[k].OOWNCODE).Trim().PadRight(11).Substring(0, 11) +
                        Convert.ToString(_listDerivative[k].FIBSACCT).Trim().PadRight(20).Substring(0, 20) + " " +
                       Convert.ToString(_listDerivative[k].CSHORTNAME).Trim().PadRight(15).Substring(0, 15) + " " +
                        Convert.ToString(_listDerivative[k].MULTIPLIER).Trim().PadRight(0).PadLeft(7).Substring(0, 7) + " " +
                        Convert.ToString(_listDerivative[k].INSTRUTYP).Trim().PadLeft(0).PadRight(14).Substring(0, 14) + " " +
                        Convert.ToString(_listDerivative[k].NBASEUNIT).Trim().PadRight(0).PadLeft(8).Substring(0, 8) + " " +
                        Convert.ToString(_listDerivative[k].CUNITOFMEASUREMENT).Trim().PadRight(13).PadLeft(0).Substring(0, 13) + " " +
                        Convert.ToString(_listDerivative[k].CUNITOFTRADING).Trim().PadRight(13).Substring(0, 13) + " " +
                        Convert.ToString(_listDerivative[k].FOPERIOD).Trim().PadRight(0).PadLeft(10).Substring(0, 10) + " " +
                        dtE.PadRight(11) + " " +
                        Convert.ToString(_listDerivative[k].CCASHSEARCHCODE).Trim().PadRight(15).Substring(0, 15) + System.Environment.NewLine;

                    WritetoFile(lnSameLine, illustri);
                    lnPlineno = lnPlineno + 1;

                }
                // A 151-dash rule followed by a form feed closes each copy.
                WritetoFile(1, (new string('-', 151)) + Convert.ToChar(12));


            } // End of TotCopies


            SW.Flush();
            SW.Close();
        }


        private void Ledgerheading(string RunDate, string RunTime)
        {
            lcReportnumber = "Report : 194";
            lcReportHeading = "<= DERIVATIVE MARKET DETAILS PRINTOUT FOR F.Y. :";
            lcDataHeading = " <--CODE--> <--- UNDERLYING ---> < SHORT NAME  > <--*--> <-INSTRUMENT-> <-BASE-> <----UOM----> <----UOT----> <-PERIOD-> <-EXP.DT.-> <--CASH CODE-->";
            lcDateFrom = null;

            // Only the exact string True turns on the run-date or run-time flag.
            if (RunDate == "True")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;

            if (RunTime == "True")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 151, true, true, false,false);
        }


        private void LedPageBreak()
        {
            GetPageBreak("", 151, true);
        }
    }
}
