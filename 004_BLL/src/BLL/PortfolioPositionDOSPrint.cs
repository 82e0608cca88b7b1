/*
 * Writes a fixed-width, 178-column text report of portfolio positions through the inherited writer
 * SW, grouped either by client (PrintBodyByClient) or by scrip (PrintBodyByScrip). Each public
 * method prints the whole report tnTotcopies times. For each copy it prints a heading through
 * GetClientWiseLead, walks the groups, and for each position row picks a layout from which
 * quantity buckets are non-zero: open, delivery, speculative, and the ND-prefixed speculative
 * bucket. Paging relies on the inherited counters lnPlineno, lnPgbreak and lnPageno: once
 * lnPlineno reaches lnPgbreak, the code ends the page, bumps lnPageno and reprints the heading.
 * Group totals come from ClientWiseTotal or ScripWiseTotal, and the class-level amount fields
 * carry running figures from row to row. Both print methods flush and close SW at the end, so a
 * call to either one must be the last step of a print run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Reports;

namespace BLL
{
    public partial class PortfolioPositionDOSPrint : DosPrinting
    {
        /// <summary>
        /// The current user. GetClientWiseLead reads its FinancialYear into the report heading, and
        /// GetRundate receives it, so it must be set before either print method runs.
        /// </summary>
        Model.modUser CurrUserObj;
        public int TotalExchPerClient { get; set; } = 0;
        /// <summary>
        /// Stores only the user. Everything else comes from DosPrinting state and from the
        /// arguments of the print methods.
        /// </summary>
        public PortfolioPositionDOSPrint(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Running amounts shared by the rows of a group and read by ScripWiseTotal.
        /// PrintBodyByClient zeroes ldTotalAmt, ldODiffAmt and ldTDiffAmt at the start of each
        /// client group. No line in this file resets ldMTMPlAmt, which only grows through +=, so it
        /// keeps adding up across groups and copies. ldOverallAmt is overwritten on each assignment
        /// with ldTotalAmt plus the figure of the current row.
        /// </summary>
        double ldOverallAmt = 0.00, ldTotalAmt = 0.00, ldODiffAmt = 0.00, ldTDiffAmt = 0.00, ldMTMPlAmt = 0.00;

        /// <summary>
        /// Wraps the inherited overload with the report width of 178. It passes the pending
        /// lcPrintLine, or an empty string when that is null or whitespace, so the overload is not
        /// handed null.
        /// </summary>
        private void GetPageBreak()
        {
            GetPageBreak(!string.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : string.Empty, 178, true);
        }

        /// <summary>
        /// Builds the three heading strings and prints them through GetHeading.
        /// ReportWiseScripClient selects one pair of StringTable entries; any other option value
        /// selects the other pair, so an unexpected option quietly gets the second layout. Each
        /// heading gets the financial year of the current user, and the data heading gets a suffix
        /// that depends on the option.
        /// </summary>
        private void GetClientWiseLead(string tcOptionType)
        {
            if (tcOptionType == ReportWiseScripClient)
            {
                lcReportnumber = StringTable.Get(339730);
                lcReportHeading = string.Format(StringTable.Get(339755), CurrUserObj.FinancialYear);
            }
            else
            {
                lcReportnumber = StringTable.Get(339852);
                lcReportHeading = string.Format(StringTable.Get(339877), CurrUserObj.FinancialYear);
            }
            // The stamp-duty credit report is printed without the 12-cpi and condensed-mode
            // control codes. Every other report appends them so that 178 columns fit across the
            // page.
            if (tcReportselect != ReportAverageCreditSummaryStampdutyCredit)
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;

            lcDataHeading = StringTable.Get(340002);
            // The same rule applies to the data heading, and it must run before the
            // option-specific column text is appended, so the control codes come ahead of that
            // text.
            if (tcReportselect != ReportAverageCreditSummaryStampdutyCredit)
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;

            if (tcOptionType == ReportWiseScripClient)
                lcDataHeading = lcDataHeading + StringTable.Get(340320);
            else
                lcDataHeading = lcDataHeading + StringTable.Get(340678);

            // The date range goes after any control codes, so it prints in whatever mode those
            // codes selected.
            lcReportHeading = lcReportHeading + lcDateFrom;
            // The width of 178 matches the dash rules and the total line of ClientWiseTotal.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, null, 178, false, true, false, false);
            // Counts four more lines for the heading block. On a page break the callers then
            // overwrite lnPlineno with a fixed 16 or 17, so this increment only matters on the
            // first page of each copy.
            lnPlineno += 4;
        }

        /// <summary>
        /// Prints the client-wise report. Rows are grouped by client code and name. Each group gets
        /// a bold header line, then one block per position row, then a totals line chosen by
        /// tcOptionType, then a blank line and a dash rule. tcCriteria (AllShares, OnlyNetDel or
        /// OnlySpeculativePos) decides which buckets print. The whole sequence repeats for each
        /// copy, and SW is flushed and closed once after the last copy.
        /// </summary>
        public void PrintBodyByClient(List<PortfolioPositionSc> _listPortfolioPositionSc, string tcCriteria, string tcOptionType, List<getClientlisttable> _listClientSc = null)
        {
            //Page No & Size
            lnPgbreak = 45;
            // Called once, before the copy loop, so whatever it sets applies to every copy.
            GetOptionSelect(false, "");
            // Clearing lcPrintLine makes GetPageBreak pass an empty string for the whole run.
            lcPrintLine = "";
            // Fetches the run date once for all copies; the heading routine uses the inherited
            // state this sets.
            GetRundate(CurrUserObj);

            // Runs tnTotcopies times, for example three passes for 3. With zero or a negative
            // value nothing is written, but SW is still flushed and closed below.
            for (int ln = 0; ln <= tnTotcopies - 1; ln++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // The first heading of each copy is printed before any group, so even an empty
                // input list produces a heading.
                GetClientWiseLead(tcOptionType);

                //group by CCLIENTCODE
                foreach (var item1 in _listPortfolioPositionSc.GroupBy(item => new
                {
                    item.CCLIENTCODE,
                    item.CCLIENTNAME
                })
                            .Select(i => i.Key))
                {
                    //check data for same client
                    List<PortfolioPositionSc> llClientCode = (from client in _listPortfolioPositionSc
                                                              where client.CCLIENTCODE.Equals(Convert.ToString(item1.CCLIENTCODE))
                                                              select client).ToList<PortfolioPositionSc>();
                    // Rows are collected by client code alone, in input order, so a group holds
                    // every row with that code. An empty match is skipped before any header is
                    // written.
                    if (llClientCode.Count == 0) continue;

                    if (llClientCode.Count > 0)
                    {
                        llBottomconfirmation = false;
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno++;
                            GetClientWiseLead(tcOptionType);
                            lnPlineno = 17;
                        }
                        string lcPrintLine1 = string.Empty;
                        // Zeroes this client's difference and total accumulators so that
                        // ScripWiseTotal, when it runs for this group, sees only this client's
                        // figures.
                        ldTotalAmt = 0.00;
                        ldODiffAmt = 0.00;
                        ldTDiffAmt = 0.00;

                        // The code and name come from the first row of the group. All rows share
                        // the code, so only the name could differ between them.
                        lcPrintLine1 = Bold_On + string.Format("Client Code : {0} {1}", llClientCode[0].CCLIENTCODE, llClientCode[0].CCLIENTNAME) + Bold_Off;
                        WritetoFile(1, lcPrintLine1);
                        // The header is counted as two lines on the page.
                        lnPlineno = lnPlineno + 2;

                        foreach (var item in llClientCode)
                        {
                            // Checked before each row so that a row block starts on a fresh page
                            // when the previous one filled the page.
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno++;
                                GetClientWiseLead(tcOptionType);
                                lnPlineno = 16;
                            }
                            llBottomconfirmation = false;

                            // Each printed row starts with the condensed-mode code, except in the
                            // stamp-duty credit report, matching the heading rule in
                            // GetClientWiseLead.
                            string CReportselect = (tcReportselect != ReportAverageCreditSummaryStampdutyCredit) ? lcCondensemode : String.Empty;
                            string CScripCode = string.Empty;
                            bool llPortfolioOpt = false;

                            // The three flags apply only under AllShares with no open quantity,
                            // and each one means exactly one bucket moved: only speculative
                            // buy/sell, only delivery, or only ND-speculative buy/sell. They
                            // cannot be true together. For example, NOPENQTY 0, NDELPURQTY 100 and
                            // every speculative quantity 0 sets only llDelOnly.
                            bool llSpecOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0
                                              && !(item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0) && item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0;
                            bool llDelOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && !(item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0)
                                             && item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0 && item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0;
                            bool llDirSpecOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0
                                                 && item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0 && !(item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0);
                            // When a single bucket moved, the row prints on one line that includes
                            // the code and name, and the name field widens from 15 to 16
                            // characters.
                            bool llRedline = llSpecOnly || llDelOnly || llDirSpecOnly;

                            // Padding to 17 and then taking 16 characters gives a fixed width that
                            // does not throw on short names. "ABC" becomes "ABC" followed by 13
                            // spaces, and a 20-character name is cut to its first 16.
                            if (llRedline)
                                CScripCode = item.CSCRIPNAME.Trim().PadRight(17).Substring(0, 16);
                            else CScripCode = item.CSCRIPNAME.Trim().PadRight(16).Substring(0, 15);

                            // The open-position line prints only for AllShares or OnlyNetDel when
                            // NOPENQTY is non-zero. Setting llPortfolioOpt stops the multi-bucket
                            // branch below from printing the code and name a second time. The
                            // single-bucket flags all require NOPENQTY 0, so none of them can
                            // follow this line.
                            if ((tcCriteria == AllShares || tcCriteria == OnlyNetDel) && item.NOPENQTY != 0)
                            {
                                llPortfolioOpt = true;
                                // Column widths are 12 for the code, 15 or 16 for the name, 8 for
                                // the FormatYesNo slice, then 8/14/8 for quantity, amount and
                                // average. A zero prints as blank. Each value is formatted to two
                                // decimals and right-aligned, and Substring keeps the leftmost
                                // characters, so 123456789.00 in the 8-wide quantity field prints
                                // as 12345678. FormatYesNo must be at least 74 characters long
                                // here.
                                string cPrintLine = CReportselect + item.CSCRIPCODE.Trim().PadRight(13).Substring(0, 12) + CScripCode + FormatYesNo.Substring(66, 8) +
                                                    (Convert.ToString((item.NOPENQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NOPENAMT == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENAMT))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NOPENAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENAVG))).Trim().PadLeft(8)).Substring(0, 8);
                                // The line is written without advancing lnPlineno. The single
                                // increment after the branches counts it.
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }

                            // A row with speculative movement only: buy quantity, value and
                            // average, sell quantity, value and average, then the actual P&L
                            // right-aligned in an 86-wide field. FormatYesNo must be at least 80
                            // characters long for this slice.
                            if (llSpecOnly)
                            {
                                string cPrintLine = CReportselect + item.CSCRIPCODE.Trim().PadRight(13).Substring(0, 12) + CScripCode + FormatYesNo.Substring(72, 8) +
                                      (Convert.ToString((item.NNSPECPURQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString((item.NNSPECPURVALUE == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                     (Convert.ToString((item.NNSPECPURAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString((item.NNSPECSELLQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString((item.NNSPECSELLVALUE == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                     (Convert.ToString((item.NNSPECSELLAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString((item.NNSPECACTPL == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);

                                // Sets ldOverallAmt to ldTotalAmt plus this row's speculative P&L.
                                // ldTotalAmt is zeroed for the group and not changed afterwards in
                                // this method, so within a group the result equals the row's P&L.
                                ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNSPECACTPL);
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }
                            else if (llDelOnly)
                            {
                                // A row with delivery movement only: purchase, sale and net
                                // triples, then market, valuation, MTM P&L and actual P&L in
                                // 14-wide fields, all on one line after the code and name.
                                string loadCPrintLine = CReportselect + item.CSCRIPCODE.Trim().PadRight(13).Substring(0, 12) + CScripCode + FormatYesNo.Substring(72, 8) +
                                                    (Convert.ToString((item.NDELPURQTY == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NDELPURVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NDELPURAVG == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NDELSELLQTY == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NDELSELLVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NDELSELLAVG == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NNETDELQTY == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NNETDELVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NNETDELAVG == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NMARKET == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMARKET))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NVALUATION == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NVALUATION))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NMTMPROFITLOSS == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMTMPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NACTPROFITLOSS == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NACTPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14);

                                // Adds the MTM P&L to the running ldMTMPlAmt, which is not cleared
                                // between groups.
                                ldMTMPlAmt += Convert.ToDouble(item.NMTMPROFITLOSS);
                                loadCPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, loadCPrintLine);
                            }
                            else if (llDirSpecOnly)
                            {
                                // Same layout as the speculative-only line, filled from the
                                // ND-speculative fields.
                                string cPrintLine = CReportselect + item.CSCRIPCODE.Trim().PadRight(13).Substring(0, 12) + CScripCode + FormatYesNo.Substring(72, 8) +
                                      (Convert.ToString(item.NNDSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString(item.NNDSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                     (Convert.ToString(item.NNDSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString(item.NNDSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString(item.NNDSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                     (Convert.ToString(item.NNDSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                     (Convert.ToString(item.NNDSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);

                                ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNDSPECACTPL);
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }
                            else
                            {
                                // Multi-bucket rows, and any row under OnlyNetDel or
                                // OnlySpeculativePos, reach this branch. The code and name get a
                                // line of their own unless the open-position line has already
                                // printed them.
                                if (!llPortfolioOpt)
                                {
                                    string loadCPrintLine = CReportselect + item.CSCRIPCODE.Trim().PadRight(13).Substring(0, 12) + CScripCode;
                                    loadCPrintLine += SkipLine(1);
                                    WritetoFile(lnSameLine, loadCPrintLine);
                                    // Unlike the single-bucket branches, each line written in this
                                    // branch is counted at once, on top of the closing increment
                                    // after the branches.
                                    lnPlineno++;
                                }

                                // The delivery row prints only for AllShares or OnlyNetDel, when
                                // any of the three delivery quantities is non-zero.
                                if ((tcCriteria == AllShares || tcCriteria == OnlyNetDel) && (item.NDELPURQTY != 0 || item.NDELSELLQTY != 0 || item.NNETDELQTY != 0))
                                {
                                    // The delivery line has no code or name columns; it starts
                                    // straight after the condensed code with the 8-character
                                    // FormatYesNo slice.
                                    string loadCPrintLine1 = CReportselect + FormatYesNo.Substring(72, 8) +
                                                             (Convert.ToString(item.NDELPURQTY == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NDELPURVALUE == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NDELPURAVG == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NDELSELLQTY == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NDELSELLVALUE == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NDELSELLAVG == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NNETDELQTY == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NNETDELVALUE == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NNETDELAVG == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                             (Convert.ToString(item.NMARKET == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMARKET))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NVALUATION == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NVALUATION))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NMTMPROFITLOSS == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMTMPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14) +
                                                             (Convert.ToString(item.NACTPROFITLOSS == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NACTPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14);

                                    // The MTM P&L also adds up here, so ldMTMPlAmt covers both
                                    // delivery-only rows and delivery lines inside multi-bucket
                                    // rows.
                                    ldMTMPlAmt += Convert.ToDouble(item.NMTMPROFITLOSS);
                                    loadCPrintLine1 += SkipLine(1);
                                    WritetoFile(lnSameLine, loadCPrintLine1);
                                    lnPlineno++;
                                }

                                // Speculative lines print for AllShares and OnlySpeculativePos.
                                // Each of the two buckets prints only when its buy or its sell
                                // quantity is non-zero, so a row can produce zero, one or two of
                                // these lines.
                                if (tcCriteria == AllShares || tcCriteria == OnlySpeculativePos)
                                {
                                    if (item.NNSPECPURQTY != 0 || item.NNSPECSELLQTY != 0)
                                    {
                                        string cPrintLine = CReportselect + FormatYesNo.Substring(72, 8) +
                                              (Convert.ToString(item.NNSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                             (Convert.ToString(item.NNSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                             (Convert.ToString(item.NNSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);
                                        cPrintLine += SkipLine(1);
                                        WritetoFile(lnSameLine, cPrintLine);
                                        lnPlineno++;
                                    }
                                    if (item.NNDSPECPURQTY != 0 || item.NNDSPECSELLQTY != 0)
                                    {
                                        string cPrintLine = CReportselect + FormatYesNo.Substring(72, 8) +
                                              (Convert.ToString(item.NNDSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNDSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                             (Convert.ToString(item.NNDSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNDSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNDSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                             (Convert.ToString(item.NNDSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                             (Convert.ToString(item.NNDSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);
                                        cPrintLine += SkipLine(1);
                                        WritetoFile(lnSameLine, cPrintLine);
                                        lnPlineno++;
                                    }
                                }

                                // Under AllShares each multi-bucket row ends with a total P&L
                                // line: a 12-character FormatYesNo slice, which needs FormatYesNo
                                // to be at least 92 characters long, then the value in a 92-wide
                                // field. The write is skipped when lnPlineno equals exactly 1.
                                if (tcCriteria == AllShares)
                                {
                                    if (lnPlineno != 1)
                                    {
                                        string loadCPrintLine1 = string.Empty;
                                        loadCPrintLine1 += FormatYesNo.Substring(80, 12);
                                        loadCPrintLine1 = loadCPrintLine1 + (Convert.ToString(item.NNTOTALPROFITLOSS == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNTOTALPROFITLOSS))).Trim().PadLeft(92)).Substring(0, 92) + SkipLine(1);
                                        WritetoFile(lnSameLine, loadCPrintLine1);
                                        lnPlineno++;
                                    }

                                    // Only negative row totals are added into ldTDiffAmt. Rows of
                                    // -50.00 and +30.00 leave it at -50.00.
                                    ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNTOTALPROFITLOSS);
                                    if (item.NNTOTALPROFITLOSS < 0)
                                    {
                                        ldTDiffAmt += Convert.ToDouble(item.NNTOTALPROFITLOSS);
                                    }
                                    // A second page check inside the row, because a multi-bucket
                                    // row can add up to five counted lines before the closing
                                    // increment.
                                    if (lnPlineno >= lnPgbreak)
                                    {
                                        GetPageBreak();
                                        lnPageno++;
                                        GetClientWiseLead(tcOptionType);
                                        lnPlineno = 16;
                                    }

                                    if (tcCriteria == OnlyNetDel)
                                    {
                                        ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NACTPROFITLOSS);
                                        if (item.NACTPROFITLOSS < 0)
                                        {
                                            ldTDiffAmt += Convert.ToDouble(item.NACTPROFITLOSS);
                                        }
                                    }
                                }

                                // Under OnlySpeculativePos the row ends with the sum of both
                                // speculative P&Ls. For example, 120.50 plus -20.25 prints 100.25
                                // in an 86-wide field, and a sum of exactly 0 prints blank.
                                // lnPlineno advances even when the write is skipped.
                                if (tcCriteria == OnlySpeculativePos)
                                {
                                    if (lnPlineno != 1)
                                    {
                                        string loadCPrintLine1 = string.Empty;
                                        loadCPrintLine1 += FormatYesNo.Substring(80, 12);
                                        double ldSpecTotal = Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                        loadCPrintLine1 = loadCPrintLine1 + (Convert.ToString(ldSpecTotal == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", ldSpecTotal))).Trim().PadLeft(86)).Substring(0, 86) + SkipLine(1);
                                        WritetoFile(lnSameLine, loadCPrintLine1);
                                    }
                                    lnPlineno++;

                                    ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                    // As with the AllShares total, only a negative combined
                                    // speculative P&L is added into ldTDiffAmt.
                                    if (Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL) < 0)
                                    {
                                        ldTDiffAmt = ldTDiffAmt + Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                    }
                                }
                            }

                            // Every row adds one line here, whichever branch it took. This is the
                            // only count for the single-bucket lines and the open-position line.
                            lnPlineno += 1;
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno++;
                                GetClientWiseLead(tcOptionType);
                                lnPlineno = 16;
                            }
                        }
                        // Client-wise reports get ClientWiseTotal over this client's rows. Any
                        // other option gets ScripWiseTotal, which prints the class-level
                        // difference and total fields instead of summing the rows.
                        if (tcOptionType == ReportWiseScripClient)
                            ClientWiseTotal(llClientCode);
                        else
                            ScripWiseTotal();
                        // The blank line and the closing rule are written without advancing
                        // lnPlineno; the page check below uses the count as it stands.
                        WritetoFile(lnSameLine, SkipLine(1));
                        WritetoFile(1, new string('-', 178));
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno++;
                            GetClientWiseLead(tcOptionType);
                            lnPlineno = 16;
                        }
                    }
                }
            }

            // Runs only after all copies have been written, so every copy ends up in the same
            // output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Prints the scrip-wise report. It follows the client-wise method with the roles swapped:
        /// rows are grouped by scrip code and name, and each row shows the client code and client
        /// name. Unlike the client version, it does not reset lcPrintLine or the per-group amount
        /// fields. Group totals appear only for ReportWiseClientScrip. When tcOptionType is
        /// ReportWiseClientScrip, _listClientSc must not be null, because it is searched with Where
        /// for each scrip group.
        /// </summary>
        public void PrintBodyByScrip(List<PortfolioPositionSc> _listPortfolioPositionSc, string tcCriteria, string tcOptionType, List<getClientlisttable> _listClientSc = null)
        {
            //Page No & Size
            lnPgbreak = 45;
            // Prepares the options once for all copies, as in the client-wise method.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            for (int ln = 0; ln <= tnTotcopies - 1; ln++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Prints the first heading of the copy before any scrip group.
                GetClientWiseLead(tcOptionType);
                //group by CSCRIPCODE
                foreach (var item1 in _listPortfolioPositionSc.GroupBy(item =>
                        new
                        {
                            item.CSCRIPCODE,
                            item.CSCRIPNAME
                        })
                        .Select(i => i.Key))
                {
                    //check data for same scrip
                    List<PortfolioPositionSc> llScripCode = (from scrip in _listPortfolioPositionSc
                                                             where scrip.CSCRIPCODE.Equals(Convert.ToString(item1.CSCRIPCODE))
                                                             select scrip).ToList<PortfolioPositionSc>();
                    // Rows are gathered by scrip code alone, in input order, and a group with no
                    // match is skipped before any output.
                    if (llScripCode.Count == 0) continue;

                    if (llScripCode.Count > 0)
                    {
                        llBottomconfirmation = false;
                        // Page check before the scrip header, using the same reset value of 17 as
                        // the client-wise method.
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno += 1;
                            GetClientWiseLead(tcOptionType);
                            lnPlineno = 17;
                        }
                        string lcPrintLine1 = string.Empty;
                        if (tcOptionType == ReportWiseClientScrip)
                        {
                            // The trimmed OOWNCODE of each client-list entry is compared with the
                            // trimmed scrip code, and the first match wins. Its FIBSACCT text
                            // replaces the scrip name in the bold header.
                            var getFIBS = _listClientSc.Where(t => t.OOWNCODE.Trim() == llScripCode[0].CSCRIPCODE.Trim()).FirstOrDefault();
                            // When there is no match, or FIBSACCT is blank, lcPrintLine1 stays
                            // empty, yet the empty line below is still written and counted as two
                            // lines.
                            if (getFIBS != null && !string.IsNullOrWhiteSpace(getFIBS.FIBSACCT))
                                lcPrintLine1 = Bold_On + string.Format("Scrip Code : {0} {1}", llScripCode[0].CSCRIPCODE, getFIBS.FIBSACCT) + Bold_Off;
                        }
                        else
                        {
                            // Other option types print the header in plain text, with the scrip
                            // name from the first row of the group and no bold codes.
                            lcPrintLine1 = string.Format("Scrip Code : {0} {1}", llScripCode[0].CSCRIPCODE, llScripCode[0].CSCRIPNAME);
                        }
                        WritetoFile(1, lcPrintLine1);
                        lnPlineno = lnPlineno + 2;

                        foreach (PortfolioPositionSc item in llScripCode)
                        {
                            // Checked before each row so that a row block does not begin past the
                            // page limit.
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno += 1;
                                GetClientWiseLead(tcOptionType);
                                lnPlineno = 16;
                            }
                            llBottomconfirmation = false;

                            string CReportselect = (tcReportselect != ReportAverageCreditSummaryStampdutyCredit) ? lcCondensemode : String.Empty;
                            string CClientCode = string.Empty;
                            bool llPortfolioOpt = false;

                            // Same three mutually exclusive single-bucket flags as in the
                            // client-wise method. They apply only under AllShares with zero open
                            // quantity.
                            bool llSpecOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0
                                              && !(item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0) && item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0;
                            bool llDelOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && !(item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0)
                                             && item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0 && item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0;
                            bool llDirSpecOnly = tcCriteria == AllShares && item.NOPENQTY == 0 && item.NDELPURQTY == 0 && item.NDELSELLQTY == 0 && item.NNETDELQTY == 0
                                                 && item.NNSPECPURQTY == 0 && item.NNSPECSELLQTY == 0 && !(item.NNDSPECPURQTY == 0 && item.NNDSPECSELLQTY == 0);
                            bool llRedline = llSpecOnly || llDelOnly || llDirSpecOnly;

                            // The client name takes 16 characters on single-bucket lines and 15
                            // otherwise; padding first means a short name does not throw.
                            if (llRedline)
                                CClientCode = item.CCLIENTNAME.Trim().PadRight(17).Substring(0, 16);
                            else CClientCode = item.CCLIENTNAME.Trim().PadRight(16).Substring(0, 15);

                            // Open-position line with the client code and name in front, printed
                            // for AllShares or OnlyNetDel when NOPENQTY is non-zero. It sets
                            // llPortfolioOpt so that the code and name are not repeated further
                            // down.
                            if ((tcCriteria == AllShares || tcCriteria == OnlyNetDel) && item.NOPENQTY != 0)
                            {
                                llPortfolioOpt = true;
                                string cPrintLine = CReportselect + item.CCLIENTCODE.Trim().PadRight(13).Substring(0, 12) + CClientCode + FormatYesNo.Substring(66, 8) +
                                                    (Convert.ToString((item.NOPENQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                    (Convert.ToString((item.NOPENAMT == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENAMT))).Trim().PadLeft(14)).Substring(0, 14) +
                                                    (Convert.ToString((item.NOPENAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NOPENAVG))).Trim().PadLeft(8)).Substring(0, 8);
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }

                            if (llSpecOnly)
                            {
                                // Speculative-only line for this client, with the actual P&L
                                // right-aligned in an 86-wide field.
                                string cPrintLine = CReportselect + item.CCLIENTCODE.Trim().PadRight(13).Substring(0, 12) + CClientCode + FormatYesNo.Substring(72, 8) +
                                                                   (Convert.ToString((item.NNSPECPURQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString((item.NNSPECPURVALUE == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                   (Convert.ToString((item.NNSPECPURAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString((item.NNSPECSELLQTY == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString((item.NNSPECSELLVALUE == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                   (Convert.ToString((item.NNSPECSELLAVG == 0) ? string.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString((item.NNSPECACTPL == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);

                                // Takes ldTotalAmt plus the row's speculative P&L. This method
                                // does not zero ldTotalAmt, so the value carried over from earlier
                                // calls is included.
                                ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNSPECACTPL);
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }
                            else if (llDelOnly)
                            {
                                // Delivery-only line for this client: purchase, sale and net
                                // triples followed by market, valuation, MTM and actual P&L.
                                string loadCPrintLine = CReportselect + item.CCLIENTCODE.Trim().PadRight(13).Substring(0, 12) + CClientCode + FormatYesNo.Substring(72, 8) +
                                                                          (Convert.ToString((item.NDELPURQTY == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NDELPURVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NDELPURAVG == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NDELSELLQTY == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NDELSELLVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NDELSELLAVG == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NDELSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NNETDELQTY == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NNETDELVALUE == 0) ? String.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NNETDELAVG == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NNETDELAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString((item.NMARKET == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMARKET))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NVALUATION == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NVALUATION))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NMTMPROFITLOSS == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NMTMPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString((item.NACTPROFITLOSS == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", item.NACTPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14);

                                // The MTM P&L adds into the same running field used by the
                                // client-wise method.
                                ldMTMPlAmt += Convert.ToDouble(item.NMTMPROFITLOSS);
                                loadCPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, loadCPrintLine);
                            }
                            else if (llDirSpecOnly)
                            {
                                // ND-speculative-only line, in the same layout as the
                                // speculative-only line.
                                string cPrintLine = CReportselect + item.CCLIENTCODE.Trim().PadRight(13).Substring(0, 12) + CClientCode + FormatYesNo.Substring(72, 8) +
                                                                   (Convert.ToString(item.NNDSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString(item.NNDSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                   (Convert.ToString(item.NNDSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString(item.NNDSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString(item.NNDSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                   (Convert.ToString(item.NNDSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                   (Convert.ToString(item.NNDSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);

                                ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNDSPECACTPL);
                                cPrintLine += SkipLine(1);
                                WritetoFile(lnSameLine, cPrintLine);
                            }
                            else
                            {
                                // In the multi-bucket path the client code and name get their own
                                // counted line unless the open-position line already showed them.
                                if (!llPortfolioOpt)
                                {
                                    string loadCPrintLine = CReportselect + item.CCLIENTCODE.Trim().PadRight(13).Substring(0, 12) + CClientCode;
                                    loadCPrintLine += SkipLine(1);
                                    WritetoFile(lnSameLine, loadCPrintLine);
                                    lnPlineno++;
                                }

                                // The delivery line prints for AllShares or OnlyNetDel when any of
                                // the three delivery quantities is non-zero.
                                if ((tcCriteria == AllShares || tcCriteria == OnlyNetDel) && (item.NDELPURQTY != 0 || item.NDELSELLQTY != 0 || item.NNETDELQTY != 0))
                                {
                                    string loadCPrintLine1 = CReportselect + FormatYesNo.Substring(72, 8) +
                                                                            (Convert.ToString(item.NDELPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NDELPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NDELPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NDELSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NDELSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NDELSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NDELSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NNETDELQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNETDELQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NNETDELVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNETDELVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NNETDELAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNETDELAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                            (Convert.ToString(item.NMARKET == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NMARKET))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NVALUATION == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NVALUATION))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NMTMPROFITLOSS == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NMTMPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                            (Convert.ToString(item.NACTPROFITLOSS == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NACTPROFITLOSS))).Trim().PadLeft(14)).Substring(0, 14);

                                    ldMTMPlAmt += Convert.ToDouble(item.NMTMPROFITLOSS);
                                    loadCPrintLine1 += SkipLine(1);
                                    WritetoFile(lnSameLine, loadCPrintLine1);
                                    lnPlineno++;
                                }

                                // Zero, one or two speculative lines follow, each requiring a
                                // non-zero buy or sell quantity in its own bucket.
                                if (tcCriteria == AllShares || tcCriteria == OnlySpeculativePos)
                                {
                                    if (item.NNSPECPURQTY != 0 || item.NNSPECSELLQTY != 0)
                                    {
                                        string cPrintLine = CReportselect + FormatYesNo.Substring(72, 8) +
                                                                           (Convert.ToString(item.NNSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                           (Convert.ToString(item.NNSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                           (Convert.ToString(item.NNSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                           (Convert.ToString(item.NNSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                           (Convert.ToString(item.NNSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                           (Convert.ToString(item.NNSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                           (Convert.ToString(item.NNSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);
                                        cPrintLine += SkipLine(1);
                                        WritetoFile(lnSameLine, cPrintLine);
                                        lnPlineno++;
                                    }
                                    if (item.NNDSPECPURQTY != 0 || item.NNDSPECSELLQTY != 0)
                                    {
                                        string cPrintLine = CReportselect + FormatYesNo.Substring(72, 8) +
                                                                          (Convert.ToString(item.NNDSPECPURQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString(item.NNDSPECPURVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString(item.NNDSPECPURAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECPURAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString(item.NNDSPECSELLQTY == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLQTY))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString(item.NNDSPECSELLVALUE == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLVALUE))).Trim().PadLeft(14)).Substring(0, 14) +
                                                                          (Convert.ToString(item.NNDSPECSELLAVG == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECSELLAVG))).Trim().PadLeft(8)).Substring(0, 8) +
                                                                          (Convert.ToString(item.NNDSPECACTPL == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNDSPECACTPL))).Trim().PadLeft(86)).Substring(0, 86);
                                        cPrintLine += SkipLine(1);
                                        WritetoFile(lnSameLine, cPrintLine);
                                        lnPlineno++;
                                    }
                                }

                                // Under AllShares the row's total P&L goes in an 86-wide field
                                // here, not the 92-wide field of the client-wise method, so its
                                // right edge sits 6 columns further left.
                                if (tcCriteria == AllShares)
                                {
                                    if (lnPlineno != 1)
                                    {
                                        string loadCPrintLine1 = string.Empty;
                                        loadCPrintLine1 += FormatYesNo.Substring(80, 12);
                                        loadCPrintLine1 = loadCPrintLine1 + (Convert.ToString(item.NNTOTALPROFITLOSS == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", item.NNTOTALPROFITLOSS))).Trim().PadLeft(86)).Substring(0, 86) + SkipLine(1);
                                        WritetoFile(lnSameLine, loadCPrintLine1);
                                        lnPlineno++;
                                    }

                                    // ldTDiffAmt collects only negative row totals, and across
                                    // groups as well, because this method does not zero it.
                                    ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNTOTALPROFITLOSS);
                                    if (item.NNTOTALPROFITLOSS < 0)
                                    {
                                        ldTDiffAmt += Convert.ToDouble(item.NNTOTALPROFITLOSS);
                                    }
                                    // A page check inside the row, covering the extra lines a
                                    // multi-bucket row adds.
                                    if (lnPlineno >= lnPgbreak)
                                    {
                                        GetPageBreak();
                                        lnPageno += 1;
                                        GetClientWiseLead(tcOptionType);
                                        lnPlineno = 16;
                                    }

                                    if (tcCriteria == OnlyNetDel)
                                    {
                                        ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NACTPROFITLOSS);
                                        if (item.NACTPROFITLOSS < 0)
                                        {
                                            ldTDiffAmt += Convert.ToDouble(item.NACTPROFITLOSS);
                                        }
                                    }
                                }

                                // Under OnlySpeculativePos both the label slice and the combined
                                // speculative P&L are wrapped in bold codes, unlike the plain line
                                // in the client-wise method.
                                if (tcCriteria == OnlySpeculativePos)
                                {
                                    if (lnPlineno != 1)
                                    {
                                        string loadCPrintLine1 = string.Empty;
                                        loadCPrintLine1 += Bold_On + FormatYesNo.Substring(80, 12) + Bold_Off;
                                        double ldSpecTotal = Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                        loadCPrintLine1 += Bold_On + (Convert.ToString(ldSpecTotal == 0 ? String.Empty : Convert.ToString(string.Format("{0:0.00}", ldSpecTotal))).Trim().PadLeft(86)).Substring(0, 86) + Bold_Off + SkipLine(1);
                                        WritetoFile(lnSameLine, loadCPrintLine1);
                                    }
                                    lnPlineno++;

                                    // A negative combined speculative P&L adds into ldTDiffAmt; a
                                    // positive or zero one does not.
                                    ldOverallAmt = ldTotalAmt + Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                    if (Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL) < 0)
                                    {
                                        ldTDiffAmt = ldTDiffAmt + Convert.ToDouble(item.NNSPECACTPL) + Convert.ToDouble(item.NNDSPECACTPL);
                                    }
                                }
                            }

                            // The closing increment for each row, followed by the usual page
                            // check.
                            lnPlineno += 1;
                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno += 1;
                                GetClientWiseLead(tcOptionType);
                                lnPlineno = 16;
                            }
                        }
                        // Only ReportWiseClientScrip prints a group total, summed by
                        // ClientWiseTotal over this scrip's rows and followed by a blank line.
                        // Every option ends the group with the 178-dash rule.
                        if (tcOptionType == ReportWiseClientScrip)
                        {
                            ClientWiseTotal(llScripCode);
                            WritetoFile(lnSameLine, SkipLine(1));
                        }
                        WritetoFile(1, new string('-', 178));
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                            GetClientWiseLead(tcOptionType);
                            lnPlineno = 16;
                        }
                    }
                }
            }
            // Flushed and closed after all copies, so a later print call on the same instance
            // needs SW opened again.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Prints a ruled summary line built from the class-level fields ldODiffAmt and ldTotalAmt.
        /// Each field is shown as an absolute value padded to 30, followed by " DIFFERENCE &lt;-"
        /// when negative or " DIFFERENCE -&gt;" when positive. A field of exactly zero adds
        /// nothing. For example, ldODiffAmt = -250.5 prints 250.50 followed by " DIFFERENCE &lt;-".
        /// </summary>
        private void ScripWiseTotal()
        {
            string cPrintLine = string.Empty;
            // The opening rule is the only line this routine counts in lnPlineno; the blank line,
            // the summary and the closing rule are not counted.
            WritetoFile(1, new string('-', 178));
            lnPlineno++;

            // The line opens with the double-strike start code and the "Overall Amt" label. The
            // end code and the line break are added only by a non-zero branch below, so when both
            // fields are zero the line is just the start code and the label.
            cPrintLine = cPrintLine + lcDoubstrikestart + "Overall Amt";
            if (ldODiffAmt < 0)
                cPrintLine = cPrintLine + Convert.ToString((ldODiffAmt == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", ldODiffAmt * -1))).Trim().PadLeft(30).Substring(0, 30) + " DIFFERENCE <-" + lcDoubstrikeend + SkipLine(1);
            else if (ldODiffAmt > 0)
                cPrintLine = cPrintLine + Convert.ToString((ldODiffAmt == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", ldODiffAmt))).Trim().PadLeft(30).Substring(0, 30) + " DIFFERENCE ->" + lcDoubstrikeend + SkipLine(1);

            // ldTotalAmt follows the same sign rule and is appended to the same string, so two
            // non-zero fields put both amounts into one written string, each part with its own end
            // code and line break.
            if (ldTotalAmt < 0)
                cPrintLine = cPrintLine + Convert.ToString((ldTotalAmt == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", ldTotalAmt * -1))).Trim().PadLeft(30).Substring(0, 30) + " DIFFERENCE <-" + lcDoubstrikeend + SkipLine(1);
            else if (ldTotalAmt > 0)
                cPrintLine = cPrintLine + Convert.ToString((ldTotalAmt == 0) ? string.Empty : Convert.ToString(String.Format("{0:0.00}", ldTotalAmt))).Trim().PadLeft(30).Substring(0, 30) + " DIFFERENCE ->" + lcDoubstrikeend + SkipLine(1);

            WritetoFile(lnSameLine, SkipLine(1));
            WritetoFile(lnSameLine, cPrintLine);
            WritetoFile(1, new string('-', 178));
        }

        /// <summary>
        /// Sums the delivery and valuation columns over one group and prints them as a "*Grand
        /// Total*" line. Going by the code rather than the names, ntOpenQty holds the sum of
        /// NDELPURQTY, ntMTMEquityDr the sum of NDELSELLQTY, ntServiceTaxDr the sum of NNETDELQTY,
        /// ntBrokerage the sum of NVALUATION and ntNOtax the sum of NMTMPROFITLOSS. An empty list
        /// gives zero sums, and the line then shows only the label.
        /// </summary>
        private void ClientWiseTotal(List<PortfolioPositionSc> _listPortfolioPositionSc)
        {
            string cPrintLine = String.Empty;

            var ntOpenQty = _listPortfolioPositionSc.Sum(item => item.NDELPURQTY);
            var ntOpenAmt = _listPortfolioPositionSc.Sum(item => item.NDELPURVALUE);
            var ntMTMEquityDr = _listPortfolioPositionSc.Sum(item => item.NDELSELLQTY);
            var ntStampDutyDr = _listPortfolioPositionSc.Sum(item => item.NDELSELLVALUE);
            var ntServiceTaxDr = _listPortfolioPositionSc.Sum(item => item.NNETDELQTY);
            var ntExpenseSDr = _listPortfolioPositionSc.Sum(item => item.NNETDELVALUE);
            var ntBrokerage = _listPortfolioPositionSc.Sum(item => item.NVALUATION);
            var ntNOtax = _listPortfolioPositionSc.Sum(item => item.NMTMPROFITLOSS);
            var ntTotalProfitLoss = _listPortfolioPositionSc.Sum(item => item.NNTOTALPROFITLOSS);

            // The field widths add up to exactly 178: 32 + 8 + 14 + 8 + 8 + 14 + 8 + 8 + 4 + 10 +
            // 22 + 14 + 14 + 14. The blank gaps stand in for the average and market columns, which
            // are not summed. Each sum is formatted to two decimals, a zero prints blank, and an
            // oversized value keeps its leftmost characters.
            cPrintLine = "*Grand Total* ".PadRight(32)
                + Convert.ToString(ntOpenQty == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntOpenQty))).Trim().PadLeft(8).Substring(0, 8)                      // ntOpenQty
                + Convert.ToString(ntOpenAmt == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntOpenAmt))).Trim().PadLeft(14).Substring(0, 14)                      // ntOpenAmt
                + new String(' ', 8)
                + Convert.ToString(ntMTMEquityDr == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntMTMEquityDr))).Trim().PadLeft(8).Substring(0, 8)
                + Convert.ToString(ntStampDutyDr == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntStampDutyDr))).Trim().PadLeft(14).Substring(0, 14)
                + new String(' ', 8)
                + Convert.ToString(ntServiceTaxDr == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntServiceTaxDr))).Trim().PadLeft(8).Substring(0, 8)
                + new String(' ', 4)
                + Convert.ToString(ntExpenseSDr == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntExpenseSDr))).Trim().PadLeft(10).Substring(0, 10)
                + new String(' ', 22)
                + Convert.ToString(ntBrokerage == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntBrokerage))).Trim().PadLeft(14).Substring(0, 14)
                + Convert.ToString(ntNOtax == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntNOtax))).Trim().PadLeft(14).Substring(0, 14)
                + Convert.ToString(ntTotalProfitLoss == 0 ? String.Empty : Convert.ToString(String.Format("{0:0.00}", ntTotalProfitLoss))).Trim().PadLeft(14).Substring(0, 14);

            // Only the rule above the total is counted in lnPlineno. The total line itself is
            // written on the same line setting and is not counted.
            WritetoFile(1, new string('-', 178));
            lnPlineno++;
            WritetoFile(lnSameLine, cPrintLine);
        }
    }
}
