/*
 * Prints the date-wise, client-wise turnover report to the writer inherited from DosPrinting, once
 * for each requested copy. PrintBody drives the run: it resets the counters, calls PrintHeading,
 * then writes one fixed-width line per turnover row and adds that row's amounts to class-level
 * running totals. When the line counter reaches lnPgbreak, PrintBody calls PrintFooterTotal and
 * then a fresh PrintHeading. Screen, Excel, Pdf and Email output list rows under one header per
 * client, while any other output repeats the client name before every row. A grand-total block
 * closes each copy, and the writer is flushed and closed after the last copy.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Reads and updates state held by DosPrinting: page and line counters, filter codes, dates and
    /// the writer SW. PrintHeading also rewrites some of those filter codes in place.
    /// </summary>
    public class DatewiseClientwiseDOS : DosPrinting
    {
        /// <summary>
        /// The user object is kept only so PrintBody can pass it to GetRundate.
        /// </summary>
        public DatewiseClientwiseDOS(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Only the value 6 is handled here. It sets the report number and heading in PrintHeading,
        /// and it is the only value for which PrintBody builds detail text; any other value prints
        /// blank detail lines.
        /// </summary>
        public int tnOptionselect;
        #region global variable
        /// <summary>
        /// Running totals for the eight printed columns. They accumulate over every row of every
        /// client, not per client, and are cleared at the start of each copy and by a heading
        /// printed while lnPageno is below 2.
        /// </summary>
        double tnPurammount = 0;
        double tnSalesamount = 0;
        double tnTotalVol = 0;
        double tnNetPsammount = 0;
        double tnTotalBrokerge = 0;
        /// <summary>
        /// The percentage columns are summed as they are, e.g. rows with 0.0500 and 0.0300 give
        /// 0.0800 in the total line.
        /// </summary>
        double tnVolPer = 0;
        double tnNetBrockrage = 0;
        double tnNetVolPer = 0;
        /// <summary>
        /// Brokerage and net brokerage as a percentage of total volume, recomputed at each total
        /// line. With a total volume of 0, the double division yields NaN or infinity rather than
        /// throwing.
        /// </summary>
        double TnPerVolper = 0;
        double TnNetPerVolper = 0;
        #endregion

        /// <summary>
        /// tcReportOutput picks the layout. The comparisons are exact and case-sensitive, so a
        /// value such as "screen" takes the per-row layout in the else branch.
        /// </summary>
        public void PrintBody(List<getTurnOver> lstClientwise, string tcReportOutput)
        {
            // The base setup runs once before the copy loop, so whatever it sets is shared by
            // every copy.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // The loop variable shadows the inherited field, so the bound reads this.tnTotcopies.
            // For example, a value of 2 prints copies 0 and 1, each with its own totals; a value
            // of 0 prints nothing but still closes the writer.
            for (int tnTotcopies = 0; tnTotcopies <= this.tnTotcopies - 1; tnTotcopies++)
            {
                // Each copy starts from page 1 with zeroed counters and totals, so copies are
                // identical and their totals do not carry over.
                lnPlineno = 0;
                tnPurammount = 0;
                tnSalesamount = 0;
                tnTotalVol = 0;
                tnNetPsammount = 0;
                tnTotalBrokerge = 0;
                tnVolPer = 0;
                tnNetBrockrage = 0;
                tnNetVolPer = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Because lnPageno is 1 here, this first heading also clears the totals and sets
                // lnPlineno past the heading block.
                PrintHeading(tcClientcode, tcClientName, tcBrCode);

                /* Header 1 */
                var clientGroup = lstClientwise.GroupBy(a => new { a.CLIENTCODE, a.CLIENTNAME })
                                    .Select(b => b.Key).ToList();
                /* Header 2 */
                if (tcReportOutput == "Screen" || tcReportOutput == "Excel" || tcReportOutput =="Pdf" ||  tcReportOutput=="Email")
                {
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    var grpcols = from a in clientGroup
                                  select a;

                    // GroupBy keeps the order in which keys first appear, so rows with codes B, A,
                    // B give the headers B then A.
                    foreach (var x in grpcols)
                    {

                        // Rows are matched on client code alone, so every row carrying this code
                        // is listed under the header.
                        var grpclients = from c in lstClientwise
                                         where c.CLIENTCODE == x.CLIENTCODE
                                         select c;

                        List<getTurnOver> groupDatetable = grpclients.ToList<getTurnOver>();

                        if (groupDatetable.Count == 0)
                        {
                            continue;
                        }
                        llBottomconfirmation = false;

                        string t1 = String.Format("ClientName: {0} - {1}", x.CLIENTNAME, x.CLIENTCODE);
                        // The client header is counted as two lines toward the page break.
                        WritetoFile(lnSameLine, t1);
                        lnPlineno = lnPlineno + 2;
                        /* detail */
                        foreach (var row in groupDatetable)
                        {

                            // The break is checked before each detail line, so a footer never
                            // follows the last row of a page. The footer shows totals for every
                            // row printed so far.
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintFooterTotal(tcClientcode, tcClientName, tcBrCode);
                                lnPageno = lnPageno + 1;
                                PrintHeading(tcClientcode, tcClientName, tcBrCode);
                                // 16 replaces the line count PrintHeading just set. Rows on later
                                // pages therefore start counting from a fixed 16.
                                lnPlineno = 16;

                            }

                            string t = string.Empty;

                            if (tnOptionselect == 6)
                            {
                                // Builds a 118-character row: the date cut to exactly 10
                                // characters, then right-aligned columns. Amounts use
                                // invariant-culture N2, e.g. 1234567.5 becomes "1,234,567.50"
                                // padded to 14. The percentage columns use N4, e.g. 0.05 becomes
                                // "0.0500".
                                t = Convert.ToDateTime(row.DDATEOFTRAN).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10)
                                    + Convert.ToDouble(row.GROSSPURCH).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                    + Convert.ToDouble(row.GROSSSALES).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                                    + Convert.ToDouble(row.TOTALVOL).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
                                    + Convert.ToDouble(row.NETPSVALUE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                    + Convert.ToDouble(row.BROKERAGE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                                    + Convert.ToDouble(row.VOLPER).ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                                    + Convert.ToDouble(row.NETBROKERAGE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                    + Convert.ToDouble(row.NETVOLPER).ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + " ";
                            }

                            // The line is written and counted even when t is empty, so an option
                            // other than 6 still consumes page lines.
                            WritetoFile(lnSameLine, t);
                            lnPlineno++;

                            // Totals are added after the row is written, so a footer triggered
                            // before the next row already includes this row.
                            tnPurammount += Convert.ToDouble(row.GROSSPURCH);
                            tnSalesamount += Convert.ToDouble(row.GROSSSALES);
                            tnTotalVol += Convert.ToDouble(row.TOTALVOL);
                            tnNetPsammount += Convert.ToDouble(row.NETPSVALUE);
                            tnTotalBrokerge += Convert.ToDouble(row.BROKERAGE);
                            tnVolPer += Convert.ToDouble(row.VOLPER);
                            tnNetBrockrage += Convert.ToDouble(row.NETBROKERAGE);
                            tnNetVolPer += Convert.ToDouble(row.NETVOLPER);

                        }
                    }

                    // Closing block for the copy: a 151-dash rule, the totals over all clients,
                    // and another rule.
                    WritetoFile(1, new string('-', 151));
                    TnPerVolper = (tnTotalBrokerge * 100) / tnTotalVol;
                    TnNetPerVolper = (tnNetBrockrage * 100) / tnTotalVol;

                    lcPrintLine = "GRAND TOTAL:               " +
                   tnPurammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                    + tnSalesamount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                    + tnTotalVol.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
                    + tnNetPsammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                    + tnTotalBrokerge.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                    + tnVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                     + tnNetBrockrage.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                      + tnNetVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                     ;
                    /* GRAND TOTAL */
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 151));
                }
                else
                {
                    // In this layout rows are printed in list order without grouping, each
                    // preceded by its own client name line.
                    foreach (var row in lstClientwise)
                    {
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }

                        // Here the page-break check comes before the client name line, so a name
                        // and its row stay on the same page.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintFooterTotal(tcClientcode, tcClientName, tcBrCode);
                            lnPageno = lnPageno + 1;
                            PrintHeading(tcClientcode, tcClientName, tcBrCode);
                            lnPlineno = 16;

                        }

                        // The client line is written for every row, but lnPlineno is incremented
                        // only once per row, after the detail line.
                        string t1 = String.Format("ClientName: {0} - {1} ", row.CLIENTNAME, row.CLIENTCODE);
                        WritetoFile(lnSameLine, t1);

                        string t = string.Empty;

                        if (tnOptionselect == 6)
                        {
                            t = Convert.ToDateTime(row.DDATEOFTRAN).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10)
                                + Convert.ToDouble(row.GROSSPURCH).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                + Convert.ToDouble(row.GROSSSALES).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                                + Convert.ToDouble(row.TOTALVOL).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
                                + Convert.ToDouble(row.NETPSVALUE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                + Convert.ToDouble(row.BROKERAGE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                                + Convert.ToDouble(row.VOLPER).ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                                + Convert.ToDouble(row.NETBROKERAGE).ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                                + Convert.ToDouble(row.NETVOLPER).ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + " ";
                        }

                        WritetoFile(lnSameLine, t);
                        lnPlineno++;

                        tnPurammount += Convert.ToDouble(row.GROSSPURCH);
                        tnSalesamount += Convert.ToDouble(row.GROSSSALES);
                        tnTotalVol += Convert.ToDouble(row.TOTALVOL);
                        tnNetPsammount += Convert.ToDouble(row.NETPSVALUE);
                        tnTotalBrokerge += Convert.ToDouble(row.BROKERAGE);
                        tnVolPer += Convert.ToDouble(row.VOLPER);
                        tnNetBrockrage += Convert.ToDouble(row.NETBROKERAGE);
                        tnNetVolPer += Convert.ToDouble(row.NETVOLPER);

                    }

                    // Same grand-total block as the grouped layout, over every row in the list.
                    WritetoFile(1, new string('-', 151));
                    TnPerVolper = (tnTotalBrokerge * 100) / tnTotalVol;
                    TnNetPerVolper = (tnNetBrockrage * 100) / tnTotalVol;
                    lcPrintLine = "GRAND TOTAL:               " +
                   tnPurammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                    + tnSalesamount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
                    + tnTotalVol.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
                    + tnNetPsammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                    + tnTotalBrokerge.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
                    + tnVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                     + tnNetBrockrage.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
                      + tnNetVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
                     ;
                    /* GRAND TOTAL */
                    WritetoFile(1, lcPrintLine);
                    WritetoFile(1, new string('-', 151));
                }


            }

            // The writer is flushed and closed once, after all copies have been written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Prepares the heading strings and prints them through GetHeading. It clears the totals on
        /// the first page and resets lnPlineno to the first printable line.
        /// </summary>
        private void PrintHeading(string ccClientcode, string ccClientName, string ccBrcode)
        {
            string lroptionselect = string.Empty;
            #region PrintHeader

            // An empty filter code is replaced with "All" in the inherited field itself. Later
            // headings and the settlement check below therefore see "All" rather than an empty
            // string.
            if (tcExchangecode == string.Empty)
                tcExchangecode = "All";
            else
                tcExchangecode = tcExchangecode;

            if (tcBooktypecode == string.Empty)
                tcBooktypecode = "All";
            else
                tcBooktypecode = tcBooktypecode;

            if (tcZonecode == string.Empty)
                tcZonecode = "All";
            else
                tcZonecode = tcZonecode;

            if (tcRegioncode == string.Empty)
                tcRegioncode = "All";
            else
                tcRegioncode = tcRegioncode;

            if (tcBranchcode == string.Empty)
                tcBranchcode = "All";
            else
                tcBranchcode = tcBranchcode;

            if (tcProductcode == string.Empty)
                tcProductcode = "All";
            else
                tcProductcode = tcProductcode;

            // Exchange, zone, region and branch lists with more than two entries are shortened to
            // their first three, e.g. "A,B,C,D" becomes "A,B,C.." and "A,B,C" becomes "A,B,C..".
            // Lists with one or two entries are shown in full.
            string tcExchangeLocation = tcExchangecode;
            string[] arrExchangecode = tcExchangecode.Split(',');
            List<string> llstExchange = new List<string>(arrExchangecode);
            if (llstExchange.Count> 2)
            {
                tcExchangeLocation = arrExchangecode[0] + "," + arrExchangecode[1] + "," + arrExchangecode[2] + "..";
            }
            else
            {
                tcExchangeLocation = tcExchangecode;
            }
            string tcZoneLocation = tcZonecode;
            string[] arrZonecode = tcZonecode.Split(',');
            List<string> llstZone = new List<string>(arrZonecode);
            if (llstZone.Count > 2)
            {
                tcZoneLocation = arrZonecode[0] + "," + arrZonecode[1] + "," + arrZonecode[2] + "..";
            }
            else
            {
                tcZoneLocation = tcZonecode;
            }
            string tcRegionLocation = tcRegioncode;
            string[] arrRegioncode = tcRegioncode.Split(',');
            List<string> llstRegion = new List<string>(arrRegioncode);
            if (llstRegion.Count > 2)
            {
                tcRegionLocation = arrRegioncode[0] + "," + arrRegioncode[1] + "," + arrRegioncode[2] + "..";
            }
            else
            {
                tcRegionLocation = tcRegioncode;
            }
            string tcBranchLocation = tcBranchcode;
            string[] arrBranchcode = tcBranchcode.Split(',');
            List<string> llstBranch = new List<string>(arrBranchcode);
            if (llstBranch.Count > 2)
            {
                tcBranchLocation = arrBranchcode[0] + "," + arrBranchcode[1] + "," + arrBranchcode[2] + "..";
            }
            else
            {
                tcBranchLocation = tcBranchcode;
            }
            // Book type and product lists are shortened as soon as they have more than one entry,
            // e.g. "X,Y,Z" becomes "X,Y..".
            string tcBookLocation = tcBooktypecode;
            string[] arrBookcode = tcBooktypecode.Split(',');
            List<string> llstBook = new List<string>(arrBookcode);
            if (llstBook.Count > 1)
            {
                tcBookLocation = arrBookcode[0] + "," + arrBookcode[1] + "..";
            }
            else
            {
                tcBookLocation = tcBooktypecode;
            }
            string tcProduct = tcProductcode;
            string[] arrProduct = tcProductcode.Split(',');
            List<string> llstProduct = new List<string>(arrProduct);
            if (llstProduct.Count > 1)
            {
                tcProduct = arrProduct[0] + "," + arrProduct[1] + "..";
            }
            else
            {
                tcProduct = tcProductcode;
            }
            // Only option 6 sets the report number and title. Any other value leaves whatever
            // lcReportNo, lcReportnumber and lcReportHeading already hold.
            switch (tnOptionselect)
            {
                /* Datewise Client Wise Turnover */
                case 6:
                    lcReportNo = "MIS-P17";
                    lcReportnumber = "REPORT No: " + lcReportNo;
                    lcReportHeading = "DATEWISE CLIENTWISE TURNOVER REPORT";
                    break;
            }

            // The settlement range is shown only when specific exchanges were chosen, since an
            // empty exchange code was turned into "All" above.
            if (tcExchangecode != "All")
                lroptionselect = " Settlement:" + tnSettleFrom.ToString() + "/" + tnSettleTo.ToString();

            // A single filter summary line with the date range in dd/MM/yyyy and the shortened
            // filter lists.
            lcDateFrom = "Dates:" + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " Exchange:" + tcExchangeLocation +
                " Book:" + tcBookLocation + " Zone:" + tcZoneLocation + " Region:" + tcRegionLocation + " Branch:" + tcBranchLocation + " Terminal:" + tcFirmCode +
                " Product:" + tcProduct + lroptionselect;
            // Column captions for the detail rows; option 6 pads them with five trailing spaces.
            lcDataHeading = "CLIENT CODE    GROSS PURCH GROSS SALES TOTAL VOL NETPS VALUE BROKERAGE VOL2           NETBROKERAGE NETVOL2";
            switch (tnOptionselect)
            {
                case 6:
                    lcDataHeading = lcDataHeading + "     ";

                    break;

            }
            // Passes the assembled strings to the base heading printer with a width of 156, five
            // columns wider than the 151-dash rules.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);

            // Only the first heading clears the accumulators, so each footer and the closing
            // grand total cover every row printed so far in the report. PrintBody has also
            // zeroed them for each copy before this first heading.
            if (lnPageno < 2)
            {
                tnPurammount = 0;
                tnSalesamount = 0;
                tnTotalVol = 0;
                tnNetPsammount = 0;
                tnTotalBrokerge = 0;
                tnVolPer = 0;
                tnNetBrockrage = 0;
                tnNetVolPer = 0;
            }

            // Places the next printable line just below the heading block, offset by any extra
            // heading lines the base class reports.
            lnPlineno = 12 + lnExtraline;
            #endregion
        }
        /// <summary>
        /// Page footer: the same block as the closing grand total, showing the running totals up to
        /// the current row. It is labelled GRAND TOTAL even mid-report, and the totals keep growing
        /// after it.
        /// </summary>
        private void PrintFooterTotal(string ccClientcode, string ccClientName, string ccBrcode)
        {
            WritetoFile(1, new string('-', 151));
            TnPerVolper = (tnTotalBrokerge * 100) / tnTotalVol;
            TnNetPerVolper = (tnNetBrockrage * 100) / tnTotalVol;
            // The label is followed by columns padded to widths that align under the detail rows.
            lcPrintLine = "GRAND TOTAL:               " +
           tnPurammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
            + tnSalesamount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16)
            + tnTotalVol.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17)
            + tnNetPsammount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
            + tnTotalBrokerge.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(12)
            + tnVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
             + tnNetBrockrage.ToString("N2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14)
              + tnNetVolPer.ToString("N4", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10)
             ;
            /* GRAND TOTAL */
            WritetoFile(1, lcPrintLine);
            WritetoFile(1, new string('-', 151));
        }
    }
}
