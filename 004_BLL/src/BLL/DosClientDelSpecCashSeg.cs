/*
 * Writes a fixed-width, 180-column delivery report on specific concessions, printing the same rows
 * once per copy. PrintBody groups the input records by CROCODE in "01:B2C" mode or by CBRANCHCODE
 * otherwise. For each group it writes a bold heading, one formatted line per record, and a total
 * block from WriteTotLine. Six running totals and the line counter lnPlineno are fields shared by
 * these methods, so WriteTotLine must run after a group's rows and before the totals are reset for
 * the next group. PrintPageCondensedMode and PrintPageBreakCondensedMode pick headings for the
 * option and pass page layout to the inherited DosPrinting helpers, which also own the writer SW.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

using System.Globalization;





namespace BLL
{
    public class DosClientDelSpecCashSeg : DosPrinting
    {
        #region Fields
        /// <summary>
        /// Passed to GetRundate at the start of each PrintBody call.
        /// </summary>
        Model.modUser CurrUserObj;
        /// <summary>
        /// When set to 1, each group whose branch code differs from the previous group's starts on
        /// a fresh page; any other value lets groups continue on the same page.
        /// </summary>
        public int tnPageSkipPerClient = 0;
        string lcPrintdata = string.Empty, lcPrintdata1 = string.Empty;
        /// <summary>
        /// Report mode for the current call: "01:B2C", "02:B-&gt;B" and any other value (by area)
        /// select different grouping, columns and headings.
        /// </summary>
        string Option = string.Empty;
        /// <summary>
        /// Running totals of six value columns for the group being printed; which record fields
        /// they sum depends on Option, and PrintBody zeroes them before each group.
        /// </summary>
        double lnValue22 = 0, lnValue23 = 0, lnValue24 = 0;
        double lnValue25 = 0, lnValue26 = 0, lnValue27 = 0;
        /// <summary>
        /// Net value total plus the sixth running total, computed in WriteTotLine.
        /// </summary>
        double ldSum1 = 0;
        /// <summary>
        /// Row count of the group being printed, refreshed for every group.
        /// </summary>
        int Crocodecount = 0;
        #endregion

        public DosClientDelSpecCashSeg(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Writes every copy of the report from _DelSpec, then flushes and closes SW once after the
        /// last copy. An empty list still prints the page heading once per copy, with no group
        /// lines.
        /// </summary>
        public void PrintBody(List<Model.getJobbingDeliverySC> _DelSpec, string Option)
        {
            int lnCnt = 0;

            // Stored in the field because the heading and total helpers read Option instead of
            // taking it as a parameter.
            this.Option = Option;

            base.GetOptionSelect(false, "");
            
            GetRundate(this.CurrUserObj);

            // Each copy restarts page and line numbering from page 1, so every copy is laid out
            // the same way.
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
                // Each group is represented by its first record, and GroupBy keeps the groups in
                // the order their key first appears in _DelSpec; only that record's key field is
                // read below.
                dynamic CrocodeWiseData;
                if (Option == "01:B2C")
                {
                    CrocodeWiseData = _DelSpec.GroupBy(cvo => new { cvo.CROCODE }).Select(cvo => cvo.First());
                }
                else
                {
                    CrocodeWiseData = _DelSpec.GroupBy(cvo => new { cvo.CBRANCHCODE }).Select(cvo => cvo.First());
                }
                // The first page heading is printed before any group, and it also sets lnPlineno
                // to the first body line.
                PrintPageCondensedMode();
                // lcCroCode holds the branch code of the previous group in this copy; it starts
                // empty, so the first group counts as a change.
                string lcCroCode = string.Empty, lcCroName = string.Empty;
                lcCroCode = "";
                foreach (dynamic CrocodeData in CrocodeWiseData)
                {
                    List<Model.getJobbingDeliverySC> LoGetMainData;
                    if (Option == "01:B2C")
                    {
                        // Gathers every record of this group from the full list. The list is never
                        // empty, because the key came from one of its records.
                        LoGetMainData = _DelSpec.Where(v => v.CROCODE == CrocodeData.CROCODE).ToList();
                    }
                    else
                    {
                        LoGetMainData = _DelSpec.Where(v => v.CBRANCHCODE == CrocodeData.CBRANCHCODE).ToList();
                    }
                    // Compared with lcCroCode to detect a branch change. In B2C mode the groups
                    // are keyed by CROCODE, so consecutive groups that share a branch code do not
                    // trigger the per-client page skip.
                    lcCroName = LoGetMainData[0].CBRANCHCODE;
                    Crocodecount = LoGetMainData.Count();

                    lnCnt = 0;

                    if (tnPageSkipPerClient == 1)
                    {
                        if (lcCroCode != lcCroName)
                        {
                            // No new page is started when the line counter stands exactly at 15.
                            // Otherwise the page number advances, and a page break and a fresh
                            // heading are written.
                            if (lnPlineno != 15)
                            {
                                lnPageno = lnPageno + 1;
                                PrintPageBreakCondensedMode();
                                PrintPageCondensedMode();
                            }
                        }
                    }

                    // Group heading: B2C shows branch code and name; B->B shows branch code and
                    // CROCODE between lcHeaderstart and lcHeaderend, followed by CRONAME; any
                    // other option shows branch code and name between the header markers.
                    if (Option == "01:B2C")
                    {
                        lcPrintdata = Bold_On + lcCpi12 + lcCondensemode + LoGetMainData[0].CBRANCHCODE + LoGetMainData[0].CBRANCHNAME + Bold_Off;                        
                    }
                    else if (Option == "02:B->B")
                    {
                        lcPrintdata = Bold_On + lcHeaderstart + LoGetMainData[0].CBRANCHCODE + LoGetMainData[0].CROCODE + lcHeaderend + lcCondensemode + LoGetMainData[0].CRONAME + Bold_Off + "";                        
                    }
                    else
                    {
                        lcPrintdata = Bold_On + lcHeaderstart + LoGetMainData[0].CBRANCHCODE +  lcHeaderend + lcCondensemode + LoGetMainData[0].CBRANCHNAME + Bold_Off + "";                       
                    }                    

                    base.WritetoFile(lnSameLine, lcPrintdata);

                    // The group heading counts as two lines of the page.
                    lnPlineno = lnPlineno + 2;
                    ldSum1 = 0;
                    // Totals cover one group only, so they restart here before its rows are
                    // summed.
                    lnValue22 = lnValue23 = lnValue24 = lnValue25 = lnValue26 = lnValue27 = 0;
                    foreach (var sdata in LoGetMainData)
                    {
                        lnCnt = lnCnt + 1;
                        // Records the group's branch code for the next group's page-skip
                        // comparison.
                        lcCroCode = LoGetMainData[0].CBRANCHCODE;
                        
                        // Checked before each row, so no row starts at or past lnPgbreak. The
                        // break prints a new heading, which resets lnPlineno.
                        if (lnPlineno >= lnPgbreak)
                        {
                            lnPageno = lnPageno + 1;
                            PrintPageBreakCondensedMode();
                            PrintPageCondensedMode();
                        }

                        llBottomconfirmation = false;
                        // Each column is padded to a fixed width and then cut to it: names are
                        // left-aligned with PadRight, numbers are right-aligned with PadLeft, and
                        // a zero shows as blanks. Substring keeps only the first n characters, so
                        // an over-wide number loses its rightmost characters. For example,
                        // Naverage 12345.5 formats as "12,345.50" (9 characters) and prints as
                        // "12,345.5" in its 8-wide slot. With the invariant culture the commas
                        // fall every three digits, so 1234567 prints as "1,234,567".
                        if (Option == "01:B2C")
                        {                          

                            // Inside this branch Option is always "01:B2C", so the other side
                            // of each ternary is never used here. Fields are padded and then cut
                            // to fixed widths; for example, a code of "AB" becomes "AB" followed
                            // by 8 spaces.
                            lcPrintdata1 = lcCpi12 + lcCondensemode + (Option == "01:B2C" ? sdata.CBRANCHCODE.Trim().PadRight(10).Substring(0, 10) : sdata.COMPCODE.Trim().PadRight(10).Substring(0, 10)) + " " +
                                 (Option == "01:B2C" ? Convert.ToString(sdata.CBRANCHNAME).Trim().PadRight(20).Substring(0, 20) : Convert.ToString(sdata.CSCRIPNAME).Trim().PadRight(20).Substring(0, 20)) + " " +
                             (Convert.ToDouble(sdata.CQUANTITY) != 0 ? Convert.ToDouble(sdata.CQUANTITY).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " +
                            (Convert.ToDouble(sdata.CVALUE) != 0 ? Convert.ToDouble(sdata.CVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.DQUANTITY) != 0 ? Convert.ToDouble(sdata.DQUANTITY).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " +
                            (Convert.ToDouble(sdata.DVALUE) != 0 ? Convert.ToDouble(sdata.DVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NDNetQty) != 0 ? Convert.ToDouble(sdata.NDNetQty).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " +
                            (Convert.ToDouble(sdata.NDNetValue) != 0 ? Convert.ToDouble(sdata.NDNetValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.Naverage) != 0 ? Convert.ToDouble(sdata.Naverage).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + " " +
                            (Convert.ToDouble(sdata.SPQTY) != 0 ? Convert.ToDouble(sdata.SPQTY).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " +
                            (Convert.ToDouble(sdata.SPVALUE) != 0 ? Convert.ToDouble(sdata.SPVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.SSQTY) != 0 ? Convert.ToDouble(sdata.SSQTY).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " +
                            (Convert.ToDouble(sdata.SSVALUE) != 0 ? Convert.ToDouble(sdata.SSVALUE).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NSpecSaleValue) != 0 ? Convert.ToDouble(sdata.NSpecSaleValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13);
                        }
                        else
                        {

                            // This layout serves B->B and by-area. In by-area mode the code and
                            // name columns come from CROCODE and CRONAME, even though the heading
                            // labels them BRCODE and BRNAME.
                            lcPrintdata1 = lcCpi12 + lcCondensemode + (Option == "01:B2C" ? sdata.CBRANCHCODE.Trim().PadRight(10).Substring(0, 10) : sdata.CROCODE.Trim().PadRight(10).Substring(0, 10)) + " " +
                                 (Option == "01:B2C" ? Convert.ToString(sdata.CBRANCHNAME).Trim().PadRight(20).Substring(0, 20) : Convert.ToString(sdata.CRONAME).Trim().PadRight(20).Substring(0, 20)) + " " +
                            (Convert.ToDouble(sdata.NDSalesQty) != 0 ? Convert.ToDouble(sdata.NDSalesQty).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(12).Substring(0, 12) + " " +
                            (Convert.ToDouble(sdata.NDSalesValue) != 0 ? Convert.ToDouble(sdata.NDSalesValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NDBuyQty) != 0 ? Convert.ToDouble(sdata.NDBuyQty).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " +
                            (Convert.ToDouble(sdata.NDBuyValue) != 0 ? Convert.ToDouble(sdata.NDBuyValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NDNetQty) != 0 ? Convert.ToDouble(sdata.NDNetQty).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(9).Substring(0, 9) + " " +
                            (Convert.ToDouble(sdata.NDNetValue) != 0 ? Convert.ToDouble(sdata.NDNetValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.Naverage) != 0 ? Convert.ToDouble(sdata.Naverage).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(8).Substring(0, 8) + " " +
                            (Convert.ToDouble(sdata.NSpecSaleQty) != 0 ? Convert.ToDouble(sdata.NSpecSaleQty).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " +
                            (Convert.ToDouble(sdata.NSpecSaleValue) != 0 ? Convert.ToDouble(sdata.NSpecSaleValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NSpecBuyQty) != 0 ? Convert.ToDouble(sdata.NSpecBuyQty).ToString("##,##,##,##,##0", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(10).Substring(0, 10) + " " +
                            (Convert.ToDouble(sdata.NSpecBuyValue) != 0 ? Convert.ToDouble(sdata.NSpecBuyValue).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13) + " " +
                            (Convert.ToDouble(sdata.NPROLOSS) != 0 ? Convert.ToDouble(sdata.NPROLOSS).ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).Trim() : "").PadLeft(13).Substring(0, 13);
                        }                        

                        base.WritetoFile(lnSameLine, lcPrintdata1);

                        // Each detail row counts as one line toward lnPgbreak.
                        lnPlineno = lnPlineno + 1;

                        // Sums the same six value columns that WriteTotLine prints. B2C uses its
                        // own source fields; the other modes share the sales, buy, spec and profit
                        // fields.
                        if (Option == "01:B2C")
                        {
                            lnValue22 += sdata.CVALUE;
                            lnValue23 += sdata.DVALUE;
                            lnValue24 += sdata.NDNetValue;
                            lnValue25 += sdata.SPVALUE;
                            lnValue26 += sdata.SSVALUE;
                            lnValue27 += sdata.NSpecSaleValue;
                        }
                        else
                        {
                            lnValue22 += sdata.NDSalesValue;
                            lnValue23 += sdata.NDBuyValue;
                            lnValue24 += sdata.NDNetValue;
                            lnValue25 += sdata.NSpecSaleValue;
                            lnValue26 += sdata.NSpecBuyValue;
                            lnValue27 += sdata.NPROLOSS;
                        }
                    }
                    // Prints this group's totals from the six running fields; WriteTotLine adds
                    // two to lnPlineno itself.
                    WriteTotLine();

                    // A break after the totals keeps the next group heading off a full page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        lnPageno = lnPageno + 1;
                        PrintPageBreakCondensedMode();
                        PrintPageCondensedMode();
                    }

                }
            }
            // Flushed and closed only after all copies, so every copy goes to the same output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Prints the group's total block: a 180-dash rule, the six running totals in bold at fixed
        /// offsets, and a second LINE TOTAL holding ldSum1, all in one WritetoFile call. Unlike
        /// detail rows, a zero total prints as 0.00 instead of blanks.
        /// </summary>
        private void WriteTotLine()
        {
            string lcPrintdata = string.Empty;
            
            base.WritetoFile(1, new string('-', 180));

            // Each PadLeft width places a total under its column. A total longer than its width is
            // not cut here, so it pushes the totals after it to the right.
            lcPrintdata = Bold_On + lcCpi12 + lcCondensemode + "LINE TOTAL --- >" +
                lnValue22.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(50) +
                lnValue23.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(24) +
                lnValue24.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(24) +
                lnValue25.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(33) +
                lnValue26.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(24) +
                lnValue27.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + Bold_Off;

            // Example: a net value total of 1,000.00 and a sixth total of 250.50 give ldSum1 =
            // 1,250.50. The sixth total is NSpecSaleValue in B2C and NPROLOSS otherwise.
            ldSum1 = lnValue24 + (lnValue27);
            lcPrintdata = lcPrintdata + Bold_On + lcCpi12 + lcCondensemode + "LINE TOTAL --- >" +
            ldSum1.ToString("##,##,##,##,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(92) +
             Bold_Off;

            WritetoFile(lnSameLine, lcPrintdata);

            // The total block counts as two lines.
            lnPlineno = lnPlineno + 2;

            // The closing rule is written only while there is still room below the page limit.
            if (lnPlineno < lnPgbreak)
            {
                WritetoFile(1, new string('-', 180));
            }

        }

        /// <summary>
        /// Sets the report number, title and column heading for the current Option and prints the
        /// page heading through GetHeading at 180 columns. B-&gt;B and by-area share one report
        /// number but differ in title and column heading.
        /// </summary>
        private void PrintPageCondensedMode()
        {
            if (Option == "01:B2C")
            {
                lcReportnumber = "Report No.:CMP-DEL-SPSC-B2C";
                lcReportHeading = lcCondensemode + "Delivery on Specific Concessions-SC (B2C)";
            }
            else
            {
                if (Option == "02:B->B")
                {
                    lcReportnumber = "Report No.:CMP-DEL-SPSC-B->B";
                    lcReportHeading = lcCondensemode + "Delivery on Specific Concessions-SC (B->B)";
                }
                else
                {
                    lcReportnumber = "Report No.:CMP-DEL-SPSC-B->B";
                    lcReportHeading = lcCondensemode + "Delivery on Specific Concessions-SC(By Area)";
                }
            }

            if (Option == "01:B2C")
            {
                lcDataHeading = lcCpi12 + lcCondensemode + "CROCODE   CRONAME              QUANTITY      VALUE(Rs.)   DQUANTITY    DVALUE(Rs.)     TOTQTY      TOTVALUE(Rs.)  AVAILQTY    SPECQTY      SPECVALUE";
            }
            else
            {
                if (Option == "02:B->B")
                    lcDataHeading = lcCpi12 + lcCondensemode + "CROCODE   CRONAME              NDSALEQTY     SALEVALUE    BUYQTY       BUYVALUE         TOTQTY      TOTVALUE" + "     AVG       SPSALEQTY  SPSALEVALUE     SPBUYQTY   SPBUYVALUE     PROLOSS";
                else
                    lcDataHeading = lcCpi12 + lcCondensemode + "BRCODE   BRNAME                NDSALEQTY     SALEVALUE    BUYQTY       BUYVALUE         TOTQTY      TOTVALUE                AVG  SPSALEQTY  SPSALEVALUE     SPBUYQTY   SPBUYVALUE     PROLOSS";
            }

            // The '/' in the date format is replaced by the current culture's date separator,
            // since no culture is passed here.
            lcDateFrom = lcCpi12 + lcCondensemode + "Exch: " + tcExchangecode + "  Book Type: " + tcBooktypecode + "  From Date: " + tdStartdate.ToString("dd/MM/yyyy") + "  To Date : " + tdEnddate.ToString("dd/MM/yyyy");

            base.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            lnPlineno = 9 + lnExtraline;
        }

        /// <summary>
        /// Passes the base lcPrintLine to GetPageBreak at 180 columns, replacing a null, empty or
        /// whitespace-only value with an empty string.
        /// </summary>
        private void PrintPageBreakCondensedMode()
        {

            string lcPrintLine1;
            if ( ! string.IsNullOrWhiteSpace(lcPrintLine)) {
                lcPrintLine1 = lcPrintLine;
            } else {
                lcPrintLine1 = string.Empty;
            }
            
            base.GetPageBreak(lcPrintLine1, 180, true);
        }
    }
}
