/*
 * Writes a refund brokerage and charge ledger from a DataTable as fixed-width, comma-delimited
 * lines, using the printing helpers Ledger inherits from DosPrinting. PrintBody drives everything.
 * It picks the layout width from whether an sttrate column exists. Then, for each copy, it resets
 * page state and totals, prints a header, and writes one line per row while adding nine charge
 * columns into running totals, breaking the page when the line count reaches lnPgbreak.
 * PrintPageFoot and GetPageHeader read those shared totals to print footer totals, and a
 * carried-forward line on every page after the first. The writer SW is flushed and closed only
 * after all copies are written.
 */
using Model;
using AldeRia.bll;
using static AldeRia.bll.Constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

public class DosRefundBrokerage
{
    /// <summary>
    /// Holds the print state for one report on top of DosPrinting, so one instance prints one
    /// report, since PrintBody closes SW when it finishes.
    /// </summary>
    public class Ledger : DosPrinting
    {
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Line width passed to the heading and footer helpers: 210 when the table has an sttrate
        /// column, otherwise 200, as set in PrintBody.
        /// </summary>
        public int lcNewLine = 0;
        /// <summary>
        /// Running totals of the nine charge columns for the copy being printed. PrintBody adds to
        /// them per row and zeroes them at the start of each copy, and both the footer and the
        /// carried-forward lines print them.
        /// </summary>
        double lnCbrokerage = 0;
        double lnCscharges = 0;
        double lnCsttcharge = 0;
        double lnCseb = 0;
        double lnCndlcharge = 0;
        double lnCgst = 0;
        double lnCsebcess = 0;
        double lnCcess = 0;
        double lnChighereducationcess = 0;
        /// <summary>
        /// Set by PrintBody when an sttrate column exists; it widens the total labels from 54 to 64
        /// and adds the Stt Rate caption to the heading.
        /// </summary>
        bool isMultiStt = false;

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            // create the parameter variables for report sub heading and 
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // An sttrate column adds an 8-wide Stt Rate field to every row, so the width used for
            // headings and footers grows from 200 to 210.
            if (loDataTable.Columns.Contains("sttrate"))
            {
                isMultiStt = true;
                lcNewLine = 210;
            }
            else
            {
                lcNewLine = 200;
            }
            // Each pass prints the full report again, with page numbering and totals starting
            // fresh.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {

                // before printing, make the lnPlineno as 0. because if there are 2 copies, when second copy print, lnPlineno will b old one.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Totals must be zeroed per copy, otherwise the second copy's footers would
                // include the first copy's sums.
                lnCbrokerage = lnCsttcharge = lnCscharges = lnCndlcharge = lnCgst = lnCseb = lnCsebcess = lnCcess = lnChighereducationcess = 0;

                GetPageHeader();
                // tnPageskip was zeroed just above, so a 1 here comes from the header call, and
                // the line and page counters then restart from the top.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (DataRow dr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // if printed line exceeds max line for a page, show footer and print header
                    if (lnPlineno >= lnPgbreak)
                    {
                        // The page is full, so it is closed with a footer of the totals so far.
                        // The new page's header then repeats those totals as Carried forward,
                        // because lnPageno is now 2 or more.
                        PrintPageFoot(false);
                        lnPageno = lnPageno + 1;
                        // print new page heading
                        GetPageHeader();
                    }

                    // Each field is enclosed in cComma separators and padded to a fixed width:
                    // text pads right, amounts pad left. The amount widths match those used for
                    // totals in PrintPageFoot and GetPageHeader, so totals line up under the rows.
                    StringBuilder strPrint = new StringBuilder();
                    //dtSettledate
                    strPrint.Append(dr["SettleDate"].ToString().Trim().PadRight(10) + Constants.cComma);
                    // BrkTickerName 
                    strPrint.Append(Constants.cComma + dr["BrkTickerName"].ToString().Trim().PadRight(40) + Constants.cComma);
                    if (loDataTable.Columns.Contains("sttrate"))
                    {
                        strPrint.Append(Constants.cComma + dr["sttrate"].ToString().Trim().PadRight(8) + Constants.cComma);
                    }
                    //cOpenbrk
                    strPrint.Append(Constants.cComma + dr["cOpenbrk"].ToString().PadLeft(14) + Constants.cComma);
                    // cOpenstt  
                    strPrint.Append(Constants.cComma + dr["cOpenstt"].ToString().PadLeft(14) + Constants.cComma);
                    // cOpenswt 
                    strPrint.Append(Constants.cComma + dr["cOpenswt"].ToString().PadLeft(14) + Constants.cComma);
                    //cOpenndl
                    strPrint.Append(Constants.cComma + dr["cOpenndl"].ToString().PadLeft(13) + Constants.cComma);
                    //cOpengst
                    strPrint.Append(Constants.cComma + dr["cOpengst"].ToString().PadLeft(15) + Constants.cComma);
                    // cOpensebip 
                    strPrint.Append(Constants.cComma + dr["cOpensebip"].ToString().PadLeft(15) + Constants.cComma);
                    // cOpensebcess
                    strPrint.Append(Constants.cComma + dr["cOpensebcess"].ToString().PadLeft(15) + Constants.cComma);
                    // copencess
                    strPrint.Append(Constants.cComma + dr["copencess"].ToString().PadLeft(15) + Constants.cComma);
                    // cOpenhecs
                    strPrint.Append(Constants.cComma + dr["cOpenhecs"].ToString().PadLeft(14) + Constants.cComma);
                    WritetoFile(lnSameLine, strPrint.ToString());

                    lnCbrokerage = lnCbrokerage + Convert.ToDouble(dr["cOpenbrk"]);
                    lnCsttcharge = lnCsttcharge + Convert.ToDouble(dr["cOpenstt"]);
                    lnCscharges = lnCscharges + Convert.ToDouble(dr["cOpenswt"]);
                    lnCndlcharge = lnCndlcharge + Convert.ToDouble(dr["cOpenndl"]);
                    lnCgst = lnCgst + Convert.ToDouble(dr["cOpengst"]);
                    lnCseb = lnCseb + Convert.ToDouble(dr["cOpensebip"]);
                    lnCsebcess = lnCsebcess + Convert.ToDouble(dr["cOpensebcess"]);
                    lnCcess = lnCcess + Convert.ToDouble(dr["copencess"]);
                    lnChighereducationcess = lnChighereducationcess + Convert.ToDouble(dr["cOpenhecs"]);

                    // Counts the line just written; the check at the top of the loop compares this
                    // count against lnPgbreak.
                    lnPlineno++;
                }
                // After the last row both footer variants are printed, first with the contcarryfw
                // label and then with contcarryfwdlc. An empty table still gets a header and both
                // footers, with zero totals.
                PrintPageFoot(false);
                PrintPageFoot(true);
            }

            // Flush and close happen once, after every copy is written, not per copy.
            SW.Flush();
            SW.Close();

        }

        /// <summary>
        /// Builds one totals line from the running totals and hands it to GetPageBreak with the
        /// current width. The label comes first, padded to 64 or 54 so that the amounts fall under
        /// the amount columns of the rows.
        /// </summary>
        void PrintPageFoot(Boolean lopagebreak)
        {
            StringBuilder strPrint = new StringBuilder();
            // If there is no more data, then print footer total else continued to next page 
            string crlc = string.Empty;
            // true selects contcarryfwdlc and false selects contcarryfw; PrintBody passes false at
            // each page break and uses both values at the end of a copy.
            if (lopagebreak)
            {
                crlc = Constants.contcarryfwdlc;
            }
            else
            {
                crlc = Constants.contcarryfw;
            }
            if (isMultiStt)
            {
                strPrint.Append(crlc.PadRight(64));
            }
            else
            {
                strPrint.Append(crlc.PadRight(54));
            }
            // Amounts use Constants.datadisplaystring with the invariant culture, so the number
            // format does not depend on the machine's culture. The widths 14, 14, 14, 13, 15, 15,
            // 15, 15, 14 follow the row columns.
            strPrint.Append(lnCbrokerage.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + Constants.cComma
                + Constants.cComma + lnCsttcharge.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + Constants.cComma
                + Constants.cComma + lnCscharges.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + Constants.cComma
                + Constants.cComma + lnCndlcharge.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(13) + Constants.cComma
                + Constants.cComma + lnCgst.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + Constants.cComma
                + Constants.cComma + lnCseb.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + Constants.cComma
                + Constants.cComma + lnCsebcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + Constants.cComma
                + Constants.cComma + lnCcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + Constants.cComma
                + Constants.cComma + lnChighereducationcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14)
                );
            lcPrintLine = strPrint.ToString();
            // print footer at bottom line, but skipping atleast one line from footer
            GetPageBreak(lcPrintLine, lcNewLine,true);
        }
        /// <summary>
        /// Builds the heading text from the filter fields and prints it through GetHeading. On
        /// pages after the first it also writes a Carried forward line with the running totals, and
        /// it finally sets lnPlineno to the number of lines the header takes.
        /// </summary>
        void GetPageHeader()
        {
            // create the parameter variables for report sub heading and 
            string lcExchange = string.Empty;
            // An empty filter code is replaced by cAll, so the heading never shows a blank and the
            // splitting below always has some text to work on.
            if (tcExchangecode == string.Empty) { tcExchangecode = Constants.cAll; } else { tcExchangecode = tcExchangecode; }
            if (tcBooktypecode == string.Empty) { tcBooktypecode = Constants.cAll; } else { tcBooktypecode = tcBooktypecode; }
            if (tcZonecode == string.Empty) { tcZonecode = Constants.cAll; } else { tcZonecode = tcZonecode; }
            if (tcRegioncode == string.Empty) { tcRegioncode = Constants.cAll; } else { tcRegioncode = tcRegioncode; }
            if (tcBranchcode == string.Empty) { tcBranchcode = Constants.cAll; } else { tcBranchcode = tcBranchcode; }
            if (tcProductcode == string.Empty) { tcProductcode = Constants.cAll; } else { tcProductcode = tcProductcode; }
            if (tcTransactioncode == string.Empty) { tcTransactioncode = Constants.cAll; } else { tcTransactioncode = tcTransactioncode; }
            // The settle range is added only when a specific exchange is chosen.
            if (tcExchangecode != Constants.cAll)
            {
                lcExchange = "  and SettleNo " + Constants.cgtcolon + tnSettleFrom.ToString() + Constants.datadisplayformatpadleft + tnSettleTo.ToString();
            }
            lcReportnumber = Constants.cReportNumber + " " + lcReportNo;

            // create the heading for report
            lcReportHeading = "Refund Brokerage and Charge Ledger";
            if (isMultiStt)
            {
                // The Settle Date label is left-padded to the full line width, and the column
                // captions are appended after it.
                lcDataHeading = "  Settle Date".PadLeft(lcNewLine) + cComma;
            }
            else
            {
                lcDataHeading = "  Settle Date".PadLeft(lcNewLine) + cComma;
            }
            StringBuilder strPrint = new StringBuilder();
            // Caption widths mirror the row field widths so that each caption sits over its
            // column.
            strPrint.Append("Scrip Name".PadRight(10) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Scrip Description".PadRight(40) + Constants.cComma);
            if (isMultiStt)
            {
                strPrint.Append(Constants.cComma + "Stt Rate".PadRight(8) + Constants.cComma);
            }
            strPrint.Append(Constants.cComma + "Refund Brokerage".PadRight(14) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Refund Stt".PadRight(14) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Stamp Duty".PadRight(14) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Ndl Chrgs".PadRight(13) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Gst Refund".PadRight(15) + Constants.cComma);
            strPrint.Append(Constants.cComma + "STT Ip".PadRight(15) + Constants.cComma);
            strPrint.Append(Constants.cComma + "STT Ip Cess".PadRight(15) + Constants.cComma);
            strPrint.Append(Constants.cComma + "Cess Charge".PadRight(15) + Constants.cComma);
            strPrint.Append(Constants.cComma + "HEC CESS".PadRight(14) + Constants.cComma);
            lcDataHeading = lcDataHeading + strPrint.ToString();
            lcDateFrom = Constants.cDateFrom + tdStartdate.ToString(Constants.dformat) + Constants.cDateTo + tdEnddate.ToString(Constants.dformat) + Constants.cClientCode;
            // Long filter lists are shortened: with three or more comma-separated exchange codes,
            // only the first three are kept, followed by ',...'. For example, 'A,B,C,D' becomes
            // 'A,B,C,...', while 'A,B' is shown unchanged. Zone, region and branch follow the same
            // rule.
            var Exchtmp = tcExchangecode.Split(',');
            var lstExch = new List<string>(Exchtmp);
            string tmpexchstr = string.Empty;
            if (lstExch.Count > 2)
            {
                tmpexchstr = Exchtmp[0] + "," + Exchtmp[1] + "," + Exchtmp[2] + ",...";
            }
            else
            {
                tmpexchstr = tcExchangecode;
            }

            var zonetmp = tcZonecode.Split(',');
            var lstzone = new List<string>(zonetmp);
            string tmpzonestr = string.Empty;
            if (lstzone.Count > 2)
            {
                tmpzonestr = zonetmp[0] + "," + zonetmp[1] + "," + zonetmp[2] + ",...";
            }
            else
            {
                tmpzonestr = tcZonecode;
            }

            var regiontmp = tcRegioncode.Split(',');
            var lstregion = new List<string>(regiontmp);
            string tmpregionstr = string.Empty;
            if (lstregion.Count > 2)
            {
                tmpregionstr = regiontmp[0] + "," + regiontmp[1] + "," + regiontmp[2] + ",...";
            }
            else
            {
                tmpregionstr = tcRegioncode;
            }
            var branchtmp = tcBranchcode.Split(',');
            var lstbranch = new List<string>(branchtmp);
            string tmpbranchstr = string.Empty;
            if (lstbranch.Count > 2)
            {
                tmpbranchstr = branchtmp[0] + "," + branchtmp[1] + "," + branchtmp[2] + ",...";
            }
            else
            {
                tmpbranchstr = tcBranchcode;
            }
            // Book type codes are split on ';' instead and cut after two entries, joined with a
            // comma, so 'X;Y;Z' shows as 'X,Y,...' and even 'X;Y' gains ',...'.
            var booktmp = tcBooktypecode.Split(';');
            var lstbook = new List<string>(booktmp);
            string tmpbookstr = string.Empty;
            if (lstbook.Count > 1)
            {
                tmpbookstr = booktmp[0] + "," + booktmp[1] + ",...";
            }
            else
            {
                tmpbookstr = tcBooktypecode;
            }
            // Products are split on ',' and keep only the first two entries, so 'P,Q' already
            // shows as 'P,Q,...'.
            var prodtmp = tcProductcode.Split(',');
            var lstprod = new List<string>(prodtmp);
            string tmpprodstr = string.Empty;
            if (lstprod.Count > 1)
            {
                tmpprodstr = prodtmp[0] + "," + prodtmp[1] + ",...";
            }
            else
            {
                tmpprodstr = tcProductcode;
            }

            // The filter summary is appended only on page 1; later pages rebuild lcDateFrom above
            // without it.
            if (lnPageno == 1) { lcDateFrom = lcDateFrom + Constants.cExchange + tmpexchstr + "  Book " + tmpbookstr + " Zone " + tmpzonestr + " Active Region " + tmpregionstr + " BranchCode " + tmpbranchstr + "  Firm No  " + tcFirmCode + " Product " + tmpprodstr + "Order  " + tcTransactioncode + lcExchange; }
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, lcNewLine, true, true, false, false);

            // From page 2 on, the first body line carries the totals accumulated before the break,
            // padded to the same widths as the footer.
            if (lnPageno >= 2)
            {
                StringBuilder strPrintbal = new StringBuilder();
                if (isMultiStt)
                {
                    strPrintbal.Append("Carried forward ".PadRight(64));
                }
                else
                {
                    strPrintbal.Append("Carried forward ".PadRight(54));
                }
                strPrintbal.Append(lnCbrokerage.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + cComma + lnCsttcharge.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + cComma + lnCscharges.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + cComma + lnCndlcharge.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(13) + cComma + lnCgst.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + cComma + lnCseb.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + cComma + lnCsebcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + cComma + lnCcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(15) + cComma + lnChighereducationcess.ToString(Constants.datadisplaystring, CultureInfo.InvariantCulture).PadLeft(14) + Constants.cComma);
                lcPrintLine = strPrintbal.ToString();
                WritetoFile(1, lcPrintLine);
            }
            // Resets the line counter to the header's height plus lnExtraline, so body rows count
            // on from there toward lnPgbreak. PrintBody may still reset it to 0 when tnPageskip is
            // 1.
            lnPlineno = 12 + lnExtraline;
        }
    }
}
