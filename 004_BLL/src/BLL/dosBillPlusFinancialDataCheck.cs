/*
 * Writes the Financial Data Check report as fixed-width text through the DosPrinting base class,
 * in two layouts. The first has one row per settlement with debit, credit, exchange, ledger and
 * difference amounts. The second, client-wise layout adds exchange, book type, client code and
 * client name columns. Both body methods repeat the report once per copy, walk the rows grouped by
 * exchange code and book type in settlement order, and track the current line in lnPlineno, which
 * restarts at 10 after each heading. When a row brings the count to two short of lnPgbreak, a
 * dashed line and the running difference total are written and the total restarts. The heading
 * helpers only fill base fields and call GetHeading, and each body closes the shared writer SW
 * when it finishes.
 */
namespace BLL
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Model;

    /// <summary>
    /// Takes its input as lists of modBillFinancialDataCheck rows and relies on base members for
    /// page state (lnPlineno, lnPageno, lnPgbreak, tnTotcopies), heading text fields and output
    /// through WritetoFile and SW.
    /// </summary>
    public class dosBillPlusFinancialDataCheck : DosPrinting
    {
        public dosBillPlusFinancialDataCheck()
        {

        }

        /// <summary>
        /// Date and Time are flags handed on to the heading, where only an exact "Y" turns on the
        /// run date or time; StartDate and EndDate appear only in the heading text.
        /// </summary>
        public void PrintBillBody(List<modBillFinancialDataCheck> _listBill, string Date, string Time, string StartDate, string EndDate)
        {
            var _listsorted = _listBill.OrderBy(o => o.CExchCode).ThenBy(o => o.CBooktype).ThenBy(o => o.NSettlement).ThenBy(o => o.DTranDate);
            lnPageno = 0;
            double _totDifference = 0.00;
            // GetOptionSelect runs before the copy loop, whose count comes from tnTotcopies; with
            // tnTotcopies of 0 nothing is written, but SW is still flushed and closed.
            GetOptionSelect(false, "");
            for (int cnts = 0; cnts <= tnTotcopies - 1; cnts++)
            {
                lnPlineno = 10;
                tnPageskip = 0;

                PrintBillHeading(Date, Time, StartDate, EndDate);
                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }
                // Keys keep the order in which each exchange and book type pair first appears in
                // _listBill, so groups print in input order; within a group, rows are ordered by
                // settlement only.
                var _listgroup = _listBill.GroupBy(o => new { o.CExchCode, o.CBooktype }).Select(o => o.Key);
                foreach (var _key in _listgroup)
                {
                    var _listExchangeDet = _listBill.Where(o => o.CExchCode.Equals(_key.CExchCode) && o.CBooktype.Equals(_key.CBooktype)).OrderBy(o => o.NSettlement).ToList();
                    for (int _listcount = 0; _listcount < _listExchangeDet.Count; _listcount++)
                    {
                        llBottomconfirmation = false;
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintLandscapeBillPageBreak(group1column4);
                            lnPageno = lnPageno + 1;
                            lnPlineno = 10;
                            PrintBillHeading(Date, Time, StartDate, EndDate);
                        }
                        string _lcTrandate = string.Empty;
                        // When the transaction date's text form is empty, _dtBuy falls back to
                        // today only to avoid a conversion. The date column is then left out,
                        // which shifts the following columns ten characters to the left.
                        DateTime _dtBuy = string.IsNullOrEmpty(_listExchangeDet[_listcount].DTranDate.ToString()) ? DateTime.Today : Convert.ToDateTime(_listExchangeDet[_listcount].DTranDate);
                        if (string.IsNullOrEmpty(_listExchangeDet[_listcount].DTranDate.ToString()))
                            _lcTrandate = "";
                        else _lcTrandate = _dtBuy.ToString("dd/MM/yyyy");
                        string lcExchdeets = string.Empty;
                        // The group header is written only before a group's first row. At the top
                        // of a page it takes one line; elsewhere a blank line comes first and two
                        // lines are counted.
                        if (_listcount == 0)
                        {
                            if (lnPlineno == 10)
                            {
                                lcExchdeets = lcHeaderstart + "Exchange:        " + _listExchangeDet[0].CExchCode.PadRight(20) + "Book Type:" +
                                _listExchangeDet[0].CBooktype + Environment.NewLine;
                                WritetoFile(lnSameLine, lcExchdeets);
                                lnPlineno = lnPlineno + 1;
                            }
                            else
                            {
                                lcExchdeets = "" + Environment.NewLine;
                                lcExchdeets = lcExchdeets + lcHeaderstart + "Exchange:        " + _listExchangeDet[0].CExchCode.PadRight(20) + "Book Type:" +
                                _listExchangeDet[0].CBooktype + Environment.NewLine;
                                WritetoFile(lnSameLine, lcExchdeets);
                                lnPlineno = lnPlineno + 2;
                            }
                        }

                        // Columns are right-aligned: settlement in 12, each amount in 15 and the
                        // difference in 13. PadRight(0) changes nothing. Substring keeps the
                        // leftmost characters, so a value wider than its column loses its
                        // rightmost digits; a 16-character amount prints as its first 15
                        // characters.
                        string lcExchgdata = "" +
                                    "" + System.Convert.ToString(_listExchangeDet[_listcount].NSettlement).Trim().PadRight(0).PadLeft(12).Substring(0, 12) + "" +
                                    "" + _lcTrandate + "" +
                                    "" + _listExchangeDet[_listcount].NDebitValue.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NCreditValue.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NExDebitValue.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NExCreditValue.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NLedgerDr.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NLedgerCr.ToString(lcFormat).PadRight(0).PadLeft(15).Substring(0, 15) + "" +
                                    "" + _listExchangeDet[_listcount].NDifference.ToString(lcFormat).PadRight(0).PadLeft(13).Substring(0, 13) + "" +
                                    Environment.NewLine;
                        WritetoFile(lnSameLine, lcExchgdata);
                        lnPlineno += 1;
                        _totDifference = _totDifference + _listExchangeDet[_listcount].NDifference;
                        // With lnPgbreak at 60, the row that takes the count from 57 to 58
                        // triggers this block. A dashed line and GRAND TOTAL are written, with the
                        // total right-aligned in 131 after the label, the count becomes 60 and the
                        // total restarts. The next row then hits the page-break check.
                        if (lnPlineno == lnPgbreak - 2)
                        {
                            lcExchgdata = PrintLine("-", 151) + Environment.NewLine;
                            lcExchgdata = lcExchgdata + "" + "GRAND TOTAL" +
                                _totDifference.ToString(lcFormat).PadLeft(131) + Environment.NewLine;
                            lnPlineno = lnPlineno + 2;
                            _totDifference = 0.00;
                            WritetoFile(lnSameLine, lcExchgdata);
                        }
                    }
                }
                // The closing total is written only while the count is below lnPgbreak. Here the
                // label is padded to 100 characters instead of the total being right-aligned in
                // 131.
                if (lnPlineno < lnPgbreak)
                {
                    string lcExchgdata = PrintLine("-", 151) + Environment.NewLine;
                    lcExchgdata = lcExchgdata + "" + "GRAND TOTAL".PadRight(100) +
                        _totDifference.ToString(lcFormat) + Environment.NewLine;
                    WritetoFile(lnSameLine, lcExchgdata);
                    _totDifference = 0.00;
                }
                // This closing dashed line is written with 1 rather than lnSameLine as its first
                // argument and is not added to lnPlineno.
                WritetoFile(1, new string('-', 151) + Environment.NewLine);
            }
            // The flush and close come after the copy loop, so every copy is in the output before
            // the writer closes.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Builds a string of count copies of Char by repeated concatenation; a count of zero or
        /// less gives an empty string, and PrintLine("-", 3) gives "---".
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string lcChars = string.Empty;
            for (int i = 0; i < count; i++)
            {
                lcChars += Char;
            }
            return lcChars;

        }
        /// <summary>
        /// Fills the base heading fields and hands them to GetHeading with a width of 151. The
        /// first heading line pads cStartDate to 20 characters, so a 10-character start date is
        /// followed by 10 spaces before " To ". Only an exact "Y" sets gcSetUpRunDate or
        /// gcSetUpRunTime; "y" or any other value clears it. It is called at the start of each copy
        /// and after every page break.
        /// </summary>
        private void PrintBillHeading(string cSystemDate, string cSystemTime, string cStartDate, string cEndDate)
        {
            lcReportnumber = "";
            lcReportHeading = "From " + cStartDate.PadRight(20) + " To " + cEndDate + Environment.NewLine;
            lcReportHeading = lcReportHeading + "Financial Data Check";
            lcDataHeading = "Exchange         Book Type  Settlement Trandate       Debit         Credit        ExDebit ......";
            lcDateFrom = null;

            if (cSystemDate == "Y")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;
            if (cSystemTime == "Y")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 151, true, true, false, false);

        }
        /// <summary>
        /// Only a footer flag equal to "P" selects the 180-wide page break; any other value uses
        /// 151. The bill layout passes group1column4 and the client layout passes clientcolumn1.
        /// </summary>
        private void PrintLandscapeBillPageBreak(string pgFooter)
        {
            if (pgFooter.Equals("P"))
                GetPageBreak("", 180, true);
            else
                GetPageBreak("", 151, true);
        }
        //clientwise
        public void PrintClientBody(List<modBillFinancialDataCheck> _listClient, string Date, string Time, string StartDate, string EndDate)
        {
            var _listsortedClient = _listClient.OrderBy(o => o.CExchCode).ThenBy(o => o.CBooktype).ThenBy(o => o.NSettlement).ThenBy(o => o.DTranDate);
            lnPageno = 0;
            // The running total spans groups and copies here too. Unlike PrintBillBody, no closing
            // total is written after the last group, so a total appears only when a page reaches
            // lnPgbreak - 2.
            double _totDifference = 0.00;
            GetOptionSelect(false, "");
            for (int cnts = 0; cnts <= tnTotcopies - 1; cnts++)
            {
                lnPlineno = 10;
                tnPageskip = 0;

                PrintClientHeading(Date, Time, StartDate, EndDate);
                if (tnPageskip == 1)
                {
                    lnPlineno = 10;
                    lnPageno = 1;
                }
                // Groups again follow first appearance in _listClient. Within a group rows are
                // ordered by settlement, and client code plays no part in the ordering.
                var _listclientgroup = _listClient.GroupBy(o => new { o.CExchCode, o.CBooktype }).Select(o => o.Key);
                foreach (var _key in _listclientgroup)
                {
                    var _listClientDet = _listClient.Where(o => o.CExchCode.Equals(_key.CExchCode) && o.CBooktype.Equals(_key.CBooktype)).OrderBy(o => o.NSettlement).ToList();
                    for (int _listcount = 0; _listcount < _listClientDet.Count; _listcount++)
                    {
                        llBottomconfirmation = false;
                        // Page breaks here pass clientcolumn1 as the footer flag, so the page
                        // width follows that field.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintLandscapeBillPageBreak(clientcolumn1);
                            lnPageno = lnPageno + 1;
                            lnPlineno = 10;
                            PrintClientHeading(Date, Time, StartDate, EndDate);
                        }
                        string _lcTrandate = string.Empty;
                        DateTime _dtBuy = string.IsNullOrEmpty(_listClientDet[_listcount].DTranDate.ToString()) ? DateTime.Today : Convert.ToDateTime(_listClientDet[_listcount].DTranDate);
                        if (string.IsNullOrEmpty(_listClientDet[_listcount].DTranDate.ToString()))
                            _lcTrandate = "";
                        else _lcTrandate = _dtBuy.ToString("dd/MM/yyyy");
                        string lcExchdeets = string.Empty;
                        if (_listcount == 0)
                        {
                            // Unlike the bill layout, the header has no lcHeaderstart prefix. The
                            // form used below the top of a page indents it by eight spaces and
                            // adds two to the line count.
                            if (lnPlineno == 10)
                            {
                                lcExchdeets = "Exchange:        " + _listClientDet[0].CExchCode.PadRight(20) + "Book Type:" +
                                _listClientDet[0].CBooktype + Environment.NewLine;
                                WritetoFile(lnSameLine, lcExchdeets);
                                lnPlineno = lnPlineno + 1;
                            }
                            else
                            {
                                lcExchdeets = "        " + "Exchange:        " + _listClientDet[0].CExchCode.PadRight(20) + "Book Type:" +
                                _listClientDet[0].CBooktype + Environment.NewLine;
                                WritetoFile(lnSameLine, lcExchdeets);
                                lnPlineno = lnPlineno + 2;
                            }
                        }

                        // Exchange code is left-aligned in 11, book type right-aligned in 10 and
                        // settlement left-aligned in 10. Then come the date, client code
                        // right-aligned in 10 and client name right-aligned in 24, with longer
                        // names cut to their first 24 characters. Amounts are left-aligned in 15
                        // by PadRight(15); PadLeft(0) changes nothing.
                        string lcExchgdata = "" +
                                    "" + System.Convert.ToString(_listClientDet[_listcount].CExchCode).Trim().PadRight(11).Substring(0, 11) + "" +
                                    "" + System.Convert.ToString(_listClientDet[_listcount].CBooktype).Trim().PadLeft(10).Substring(0, 10) + "" +
                                    "" + System.Convert.ToString(_listClientDet[_listcount].NSettlement).Trim().PadRight(10).PadLeft(0).Substring(0, 10) + "" +
                                    "" + _lcTrandate + "" +
                                    "" + System.Convert.ToString(_listClientDet[_listcount].CClientCode).Trim().PadRight(0).PadLeft(10).Substring(0, 10) + "" +
                                    "" + System.Convert.ToString(_listClientDet[_listcount].CClientName).Trim().PadRight(0).PadLeft(24).Substring(0, 24) + "" +
                                    "" + _listClientDet[_listcount].NDebitValue.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NCreditValue.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NExDebitValue.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NExCreditValue.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NLedgerDr.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NLedgerCr.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    "" + _listClientDet[_listcount].NDifference.ToString(lcFormat).PadRight(15).PadLeft(0).Substring(0, 15) + "" +
                                    Environment.NewLine;
                        WritetoFile(lnSameLine, lcExchgdata);
                        lnPlineno = lnPlineno + 1;
                        _totDifference = _totDifference + _listClientDet[_listcount].NDifference;
                        // Same page-end subtotal as the bill layout, but with a 180-character
                        // dashed line and the label padded to 100 characters.
                        if (lnPlineno == lnPgbreak - 2)
                        {
                            lcExchgdata = PrintLine("-", 180) + Environment.NewLine;
                            lcExchgdata = lcExchgdata + "" + "GRAND TOTAL".PadRight(100) +
                                _totDifference.ToString(lcFormat) + Environment.NewLine;
                            _totDifference = 0.00;
                            WritetoFile(lnSameLine, lcExchgdata);
                            lnPlineno += 2;
                        }
                    }
                    if (lnPlineno == lnPgbreak - 2)
                    {
                        string lcExchgdata = PrintLine("-", 180) + Environment.NewLine;
                        lcExchgdata = lcExchgdata + "" + "GRAND TOTAL".PadRight(100) +
                            _totDifference.ToString(lcFormat) + Environment.NewLine;
                        WritetoFile(lnSameLine, lcExchgdata);
                        _totDifference = 0.00;
                    }
                    // Every group, rather than every copy, ends with a 151-character dashed line
                    // written with 1 as the first argument; this line is not added to lnPlineno.
                    WritetoFile(1, new string('-', 151) + Environment.NewLine);
                }
            }
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Matches PrintBillHeading except for a data heading that adds client code and client name
        /// columns; the heading width passed to GetHeading is 151.
        /// </summary>
        private void PrintClientHeading(string cSystemDate, string cSystemTime, string cStartDate, string cEndDate)
        {
            lcReportnumber = "";
            lcReportHeading = "From " + cStartDate.PadRight(20) + " To " + cEndDate + Environment.NewLine;
            lcReportHeading = lcReportHeading + "Financial Data Check";
            lcDataHeading = "Exchange         Book Type  Settlement Trandate  ClientCode    ClientName             Debit      Credit  ...";
            lcDateFrom = null;
            if (cSystemDate == "Y")
                gcSetUpRunDate = true;
            else
                gcSetUpRunDate = false;
            if (cSystemTime == "Y")
                gcSetUpRunTime = true;
            else
                gcSetUpRunTime = false;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 151, true, true, false, false);

        }


    }
}
