/*
 * Prints a cumulative turnover report as fixed-width text lines, one per record, keyed by branch,
 * region or zone according to the option string. PrintBody stores the option and runs the
 * inherited setup calls GetOptionSelect and GetRundate. Then, for each copy, it resets the page
 * counters, writes the heading block through lfPrintSelectionParameters and writes one formatted
 * line per record. Whenever the line count reaches lnPgbreak it breaks the page and reprints the
 * headings. Each copy ends with a 156-column rule, and the shared writer SW is closed after the
 * last copy.
 */
using Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;

namespace BLL
{
    public class DosCumulativeTurnover : DosPrinting
    {
        #region [ Parameters ]
        /// <summary>
        /// User passed in at construction; within this class it is read only by GetRundate in
        /// PrintBody.
        /// </summary>
        private Model.modUser CurrUserObj{ get; set; }
        /// <summary>
        /// Expected to hold "BRANCH", "ROUP" or "ZONE"; any other value prints blank code and name
        /// columns and leaves the headings unset here.
        /// </summary>
        private string lcOption_Select = string.Empty;
        #endregion

        #region [ Constructor ]
        public DosCumulativeTurnover(Model.modUser vCurrUserObj)
        {

            this.CurrUserObj = vCurrUserObj;
        }
        #endregion

        #region [ Methods ] 
        public void PrintBody(List<Model.ModDailyCumulativeCompSC> _Cumul,string Option)
        {
            // Must be set before lfPrintSelectionParameters runs, because that method reads it to
            // choose the report and column headings.
            lcOption_Select = Option;
            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

            string lcDbfLine = string.Empty;

            // Runs tnTotcopies times and each copy restarts at page 1; if tnTotcopies is 0 no
            // lines are written, but the writer is still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                lfPrintSelectionParameters();


                foreach (Model.ModDailyCumulativeCompSC l in _Cumul)
                {

                    // When tnPageskip is 1, line and page numbering restart before every record.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    llBottomconfirmation = false;

                    // Once lnPlineno reaches lnPgbreak, the page is broken and the headings are
                    // reprinted; the reprint resets lnPlineno to 12 + lnExtraline, so the check
                    // does not fire again on the next record.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            lfPagebreak();
                            lnPageno = lnPageno + 1;
                            lfPrintSelectionParameters();
                        }
                    }

                    // Each column is padded and then cut to a fixed width, and a zero value prints
                    // as blank. For example, NTOTDAILYVOL 1234.5 formats to "1234.5000" and
                    // becomes " 1234.5000" in width 10. A value of 1234567.5 gives "1234567.5000",
                    // which Substring cuts to "1234567.50", dropping the trailing digits rather
                    // than widening the line.
                    lcDbfLine = lcCondensemode +
                                (lcOption_Select.Equals("BRANCH") ? Convert.ToString(l.CBRANCHCODE) : lcOption_Select.Equals("ROUP") ? Convert.ToString(l.CROCODE) : lcOption_Select.Equals("ZONE") ? Convert.ToString(l.CZOCODE) : string.Empty).Trim().PadRight(10).Substring(0, 10) + " " +
                                (lcOption_Select.Equals("BRANCH") ? Convert.ToString(l.CBRANCHNAME) : lcOption_Select.Equals("ROUP") ? Convert.ToString(l.CRONAME) : lcOption_Select.Equals("ZONE") ? Convert.ToString(l.CZONAME) : string.Empty).Trim().PadRight(20).Substring(0, 20) +" "+

                                (Convert.ToDouble(l.NTOTDAILYVOL) != 0 ? Convert.ToDouble(l.NTOTDAILYVOL).ToString("########0.0000", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(10).Substring(0, 10) + " " +
                                (Convert.ToDouble(l.NPER) != 0 ? Convert.ToDouble(l.NPER).ToString("#0.00", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(5).Substring(0, 5) + " " +
                                (Convert.ToDouble(l.NTOTALVOL) != 0 ? Convert.ToDouble(l.NTOTALVOL).ToString("########0.0000", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(16).Substring(0, 16) + " " +
                                (Convert.ToDouble(l.NPIEPER) != 0 ? Convert.ToDouble(l.NPIEPER).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(5).Substring(0, 5) + " " +
                                (Convert.ToDouble(l.NTOTBROKPIEPER) != 0 ? Convert.ToDouble(l.NTOTBROKPIEPER).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(5).Substring(0, 5) + " " +
                                (Convert.ToDouble(l.NTOTALBROKERAGE) != 0 ? Convert.ToDouble(l.NTOTALBROKERAGE).ToString("########0.00", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(12).Substring(0, 12) + " " +
                                (Convert.ToDouble(l.NTOTBROKPER) != 0 ? Convert.ToDouble(l.NTOTBROKPER).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(5).Substring(0, 5) + " " +
                                (Convert.ToDouble(l.NTOTALPIEPER) != 0 ? Convert.ToDouble(l.NTOTALPIEPER).ToString("#0.##########", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(8).Substring(0, 8) + " " +

                                (Convert.ToDouble(l.NTILLDAYOPTVOL) != 0 ? Convert.ToDouble(l.NTILLDAYOPTVOL).ToString("#0.##########", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(10).Substring(0, 10) + " " +
                                (Convert.ToDouble(l.NCASHCLIENTS) != 0 ? Convert.ToDouble(l.NCASHCLIENTS).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(6).Substring(0, 6) + " " +
                                (Convert.ToDouble(l.NFOCLIENTS) != 0 ? Convert.ToDouble(l.NFOCLIENTS).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(6).Substring(0, 6) + " " +
                                (Convert.ToDouble(l.NTOTALTRADES) != 0 ? Convert.ToDouble(l.NTOTALTRADES).ToString("#0.##", CultureInfo.InvariantCulture).Trim() : string.Empty).PadLeft(6).Substring(0, 6) +  " ";


                    WritetoFile(lnSameLine, lcDbfLine);
                    // This counter drives the page-break check above.
                    lnPlineno = lnPlineno + 1;

                }

                // After the last record of each copy, writes a 156-dash rule between the lcCpi12
                // and lcEcpi17 control strings, then lcPrintLine.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 156) + lcEcpi17);
                WritetoFile(1, lcPrintLine);
            }

            // Flushes and closes SW only once, after every copy has been written.
            this.SW.Flush();
            this.SW.Close();
        }

        /// <summary>
        /// Runs at the start of each copy and after each page break. It normalises the filter
        /// codes, picks the headings for the option and writes the heading block.
        /// </summary>
        private void lfPrintSelectionParameters()
        {

            string ExchangeDesc = string.Empty;

            // An empty code is overwritten with "ALL" in the shared field itself, so later calls
            // see "ALL" rather than empty; the else branches assign each value to itself and
            // change nothing.
            if (tcExchangecode == string.Empty)
            { tcExchangecode = "ALL"; }
            else
            { tcExchangecode = tcExchangecode; }

            if (tcBooktypecode == string.Empty)
            { tcBooktypecode = "ALL"; }
            else
            { tcBooktypecode = tcBooktypecode; }

            if (tcZonecode == string.Empty)
            {
                tcZonecode = "ALL";
            }
            else
            { tcZonecode = tcZonecode; }

            if (tcRegioncode == string.Empty)
            { tcRegioncode = "ALL"; }
            else
            { tcRegioncode = tcRegioncode; }

            if (tcBranchcode == string.Empty)
            { tcBranchcode = "ALL"; }
            else
            { tcBranchcode = tcBranchcode; }

            if (tcProductcode == string.Empty)
            { tcProductcode = "ALL"; }
            else
            { tcProductcode = tcProductcode; }


            // Adds the settlement range text only when an exchange code was given, that is, when
            // it was not empty before the "ALL" substitution.
            if (tcExchangecode != "ALL")
            {
                ExchangeDesc = "ExchangeCode :   " + tnSettleFrom + "-" + tnSettleTo;
            }


            // Three independent checks, of which at most one matches, setting the report title and
            // column captions for that grouping.
            if (lcOption_Select == "BRANCH")
            {
                lcReportHeading = lcCondensemode + lcReportnumber_BRANCH;
                lcDataHeading = lcCondensemode + "BRANCH      BRANCH NAME    TOT DAILY VOLUME     % MARKETS      YEARLY CUMU DAY VOLUME TILL DATE  BRO.RATE :    BROKERAGE  BRO % P:        PIE  IO-PIE PER   CASH F&O *TRA*";
            }
            if (lcOption_Select == "ROUP")
            {
                lcReportHeading = lcCondensemode + lcReportnumber_ROUP;
                lcDataHeading = lcCondensemode + "REGION CODE REGION NAME    TOT DAILY VOLUME     % MARKETS      YEARLY CUMU DAY VOLUME TILL DATE  BRO.RATE :    BROKERAGE  BRO % P:        PIE  IO-PIE PER   CASH F&O *TRA*";
            }
            if (lcOption_Select == "ZONE")
            {
                lcReportHeading = lcCondensemode + lcReportnumber_ZONE;
                lcDataHeading = lcCondensemode + "ZONE  CODE   ZONE NAME      TOT DAILY VOLUME     % MARKETS      YEARLY CUMU DAY VOLUME TILL DATE  BRO.RATE :    BROKERAGE  BRO % P:        PIE  IO-PIE PER   CASH F&O *TRA*";
            }


            // Filter summary line; tcFirmCode and tcProductcode are joined with no separator, and
            // both dates use dd/MM/yyyy.
            lcDateFrom = "SETT. NO.FROM.: " + tcExchangecode + "-" + tcBooktypecode
                                              + "     " + tcZonecode + "-"
                                              + tcRegioncode + "-"
                                              + tcBranchcode +
                                              "     FIRM CODE-- " + tcFirmCode +
                                              tcProductcode + ExchangeDesc +
                                              " PERIOD FROM--" + tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + " TO  " + tdEnddate.ToString("dd/MM/yyyy");


            // Width 156 matches the rule line and the page-break width used elsewhere in this
            // class.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
            // The heading block is counted as 12 lines plus lnExtraline, so body lines are counted
            // from that point toward lnPgbreak.
            lnPlineno = 12 + lnExtraline;
        }

        private void lfPagebreak()
        {
            // Delegates to the inherited page-break routine with lcPrintLine at width 156.
            GetPageBreak(lcPrintLine, 156, true);
        }
        #endregion
    }
}
