/*
 * Turns a list of ShareDematIOEntity rows into a fixed-width text report 179 columns wide, grouped
 * by client or by scrip and, inside each group, by endpoint ID and code. Ledger's two PrintBody
 * methods share one flow: reset the page counters for each copy, print the header, then for each
 * endpoint group write a caption, one formatted line per row and a totals block. The shared
 * counter lnPlineno is checked against the break threshold of 45 before most writes. When it
 * reaches the threshold, GetPageBreak starts a new page, getHeader reprints the headings and the
 * counter restarts. Construct Ledger with the current user first; each PrintBody call ends by
 * flushing and closing SW.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL.DosReports.QweryData.ClientWiseDetails.ShareIODemat
{
    /// <summary>
    /// Outer container; Ledger, nested inside it, does all of the printing shown here.
    /// </summary>
    public class ShareIODematDosPrint : BllDisposable
    {
        /// <summary>
        /// Holds the page state for one print job: the current user, the group counters and the
        /// heading kept across pages. It also draws on the printing members it uses, such as
        /// lnPlineno, WritetoFile and SW.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// The user object is kept because GetRundate, the financial year in the heading and
            /// the IgnoreDecimal switch in the totals all read it.
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }

            Model.modUser CurrUserObj { get; set; }

            /// <summary>
            /// Set to the number of distinct endpoint ID/code pairs in the client or scrip group
            /// being printed. After a print it holds the count for the last group. PrintBodyByScrip
            /// prints a scrip-level total only when this is above 1.
            /// </summary>
            public int TotalExchPerClient { get; set; }

            /// <summary>
            /// Number of distinct groups in the current copy. It is compared with iFlag so that the
            /// per-client page skip is not applied after the last group.
            /// </summary>
            int tnExchcnt = 0;

            /// <summary>
            /// Keeps the heading as it stood at the first getHeader call for form types other than
            /// REG55DETAIL and REG55SUM. getHeader runs once per page and writes the period text
            /// back into lcReportHeading. Without this saved base, each page would append the
            /// period again: "X Period…" on page 1, "X Period… Period…" on page 2.
            /// </summary>
            string lcBaseHeading;


            /// <summary>
            /// Prints every copy of the client-wise report. Rows are grouped by client code and
            /// name, then by endpoint ID and code. Each endpoint group gets a caption, one
            /// 179-character line per row and a totals block from GetDoubleUnderlineWithValue.
            /// </summary>
            public void PrintBodyByClient(List<ShareDematIOEntity> _listNotProfitLossDerEntity, NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ClientCode)
            {
                // Counts the client groups handled so far in the current copy, so the last group
                // can be recognised.
                int iFlag = 0;


                // A page is treated as full once 45 lines have been counted.
                lnPgbreak = 45;


                GetOptionSelect(false,"");
                GetRundate(CurrUserObj);

                // One pass per copy. The counters are reset so every copy starts again on page 1.
                // If tnTotcopies is 0 or less, nothing is printed and only the flush and close
                // below run.
                for (int norows = 0; norows <= tnTotcopies - 1; norows++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    iFlag = 0;

                    // At the start of a copy the header moves lnPlineno from 0 to 4.
                    getHeader(_objNotionalPrfLossFilterCriteria);


                    // LINQ GroupBy yields keys in the order each client first appears in the list,
                    // so the input order sets the print order. A code that appears with two
                    // different names forms two keys.
                    var grouped = _listNotProfitLossDerEntity.GroupBy(n => new
                    {
                        n.CCLIENTCODE,
                        n.CCLIENTNAME
                    }).Select(n => n.Key);
                    tnExchcnt = grouped.Count();
                  foreach (var clientDetail in grouped)
                    {

                        iFlag = iFlag + 1;
                        // Matching is by code alone. If one code carries two names, each of its
                        // two keys selects all rows of that code.
                        var clientDetails = _listNotProfitLossDerEntity.Where((n) => n.CCLIENTCODE.Equals(Convert.ToString(clientDetail.CCLIENTCODE))).ToList();

                        if (clientDetails.Count == 0)
                        {
                            continue;
                        }

                        if (clientDetails.Count > 0)
                        {
                            llBottomconfirmation = false;

                            // Before a new client starts, a full page is broken. Here the counter
                            // restarts at 17, not the 13 used after the other breaks.
                            if ((lnPlineno) >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                getHeader(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 17;
                            }

                            // Splits one client's rows by endpoint ID and code, again in order of
                            // first appearance.
                            var enddpgroup = clientDetails.GroupBy(n => new
                            {
                                n.CBENDPID,
                                n.CBENDPCODE
                            }).Select(n => n.Key);

                            TotalExchPerClient= enddpgroup.Count();

                            foreach (var enddpgroupDetail in enddpgroup)
                            {

                                var enddpgroupDetails = clientDetails.Where((n) => n.CBENDPID.Equals(enddpgroupDetail.CBENDPID) & n.CBENDPCODE.Equals(enddpgroupDetail.CBENDPCODE)).ToList();

                                var clientCode = "";
                                // Only REG55DETAIL gets the bold caption naming the client and
                                // endpoint. For other form types an empty caption is still written
                                // and still counted as two lines.
                                if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.REG55DETAIL)
                                {
                                     clientCode = Bold_On + string.Format("Client Code & Name : {0},{1}  Endpoint ID & Code : {2},{3}", clientDetails[0].CCLIENTCODE, clientDetails[0].CCLIENTNAME,enddpgroupDetail.CBENDPID,enddpgroupDetail.CBENDPCODE ) + Bold_Off ;
                                }

                                

                                WritetoFile(lnSameLine, clientCode);
                                lnPlineno += 2;

                                foreach (var clientDetailsOrderByDetail in enddpgroupDetails)
                                {
                                    // Checked before each row, so a long endpoint group can run
                                    // over several pages, each with its own header.
                                    llBottomconfirmation = false;
                                    if ((lnPlineno) >= lnPgbreak)
                                    {
                                        GetPageBreak();
                                        lnPageno = lnPageno + 1;
                                        getHeader(_objNotionalPrfLossFilterCriteria);
                                        lnPlineno = 13;
                                    }


                                    // The condensed-mode prefix is added unless tcReportselect is
                                    // "CR".
                                    var lcCopyData = tcReportselect != "CR" ? lcCondensemode : "";

                                    // Builds one row of fixed-width columns. The text columns are
                                    // trimmed, left-aligned, padded and cut to 10, 10, 15 and
                                    // 1,1,1 characters. Fifteen numeric columns are right-aligned
                                    // in 8 characters, each followed by a space, which gives 179
                                    // characters before the bar. A zero prints as blanks.
                                    // Quantities use "0" and the others "0.00". A value is cut
                                    // from the left end: 123456.789 gives "123456.79", which
                                    // Substring(0,8) turns into "123456.7". A null text field
                                    // throws at Trim.
                                    var lcCopyData2 = lcCopyData +
                                        clientDetailsOrderByDetail.CSCRIPCODE.Trim().PadRight(10).Substring(0, 10) + " " +
                                        clientDetailsOrderByDetail.CSCRIPNAME.Trim().PadRight(10).Substring(0, 10) + " " +
                                        clientDetailsOrderByDetail.CISINCODE.Trim().PadRight(15).Substring(0, 15) + " " +
                                        clientDetailsOrderByDetail.CMARGINACCOUNT.Trim().PadRight(1).Substring(0, 1) + " " +
                                        clientDetailsOrderByDetail.NILLIQUID.Trim().PadRight(1).Substring(0, 1) + " " +
                                        clientDetailsOrderByDetail.NAPPROVED.Trim().PadRight(1).Substring(0, 1) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NMARKETRATE == 0 ? " " : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NMARKETRATE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NVALFACTOR == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NVALFACTOR))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXHAIRCUT == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXHAIRCUT))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NBENQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NBENMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NBENFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXBENFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXBENFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NPLEDGEQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NPLEDGEMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NPLEDGEFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXPLEDFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXPLEDFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NNETQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NNETMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NNETFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXNETFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXNETFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " ";
                                   
                                    // The bar closes the row in column 180, after the trailing
                                    // space of the last column.
                                    lcCopyData2 += "|";
                                    WritetoFile(lnSameLine, lcCopyData2);
                                    lnPlineno = lnPlineno + 1;

                                }

                                // Checked after the rows, so the totals block does not start on a
                                // page that is already full.
                                if ((lnPlineno) >= lnPgbreak)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }

                                // Writes the totals for this endpoint group only and advances
                                // lnPlineno for its lines.
                                GetDoubleUnderlineWithValue(enddpgroupDetails);


                                if ((lnPlineno) >= lnPgbreak)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }
                            }



                            // Checked after the client's last endpoint group, before the
                            // per-client page skip.
                            if ((lnPlineno) >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                getHeader(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 13;
                            }

                            if ((lnPlineno) >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                getHeader(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 13;
                            }

                            // With PageSkipPerClient set to 1, each client except the last starts
                            // on a new page, so no empty page follows the report.
                            if (iFlag < tnExchcnt)
                            {
                                if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }
                            }
                        }

                    }
                    // A rule of 179 dashes plus lcCpi17 closes each copy.
                    WritetoFile(1, new string('-', 179) + lcCpi17);
                }

                // SW is flushed and closed once, after all copies, so a second PrintBody call on
                // the same instance writes to the stream after it has been closed here.
                SW.Flush();
                SW.Close();


            }

            /// <summary>
            /// Prints the scrip-wise form of the report. Rows are grouped by scrip code and name,
            /// then by endpoint, and each row shows the client instead of the scrip. When a scrip
            /// spans more than one endpoint, a scrip-level total follows.
            /// </summary>
            public void PrintBodyByScrip(List<ShareDematIOEntity> _listNotProfitLossDerEntity, NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria, string ScripCode)
            {
                int iFlag = 0;

                
                lnPgbreak = 45;


                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                for (int norows = 0; norows <= tnTotcopies - 1; norows++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    iFlag = 0;

                    getHeader(_objNotionalPrfLossFilterCriteria);


                    var grouped = _listNotProfitLossDerEntity.GroupBy(n => new
                    {
                        n.CSCRIPCODE, n.CSCRIPNAME
                    }).Select(n => n.Key);
                    tnExchcnt = grouped.Count();
                    foreach (var scripDetail in grouped)
                    {

                        iFlag = iFlag + 1;
                        // Matching is by scrip code alone, as in the client-wise method.
                        var scripDetails = _listNotProfitLossDerEntity.Where((n) => n.CSCRIPCODE.Equals(Convert.ToString(scripDetail.CSCRIPCODE))).ToList();

                        if (scripDetails.Count == 0)
                        {
                            continue;
                        }

                        if (scripDetails.Count > 0)
                        {
                            llBottomconfirmation = false;

                            if ((lnPlineno) >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                getHeader(_objNotionalPrfLossFilterCriteria);
                                // As in the client-wise method, a break before a new group
                                // restarts the counter at 17.
                                lnPlineno = 17;
                            }

                            var enddpgroup = scripDetails.GroupBy(n => new
                            {
                                n.CBENDPID,
                                n.CBENDPCODE
                            }).Select(n => n.Key);

                            TotalExchPerClient = enddpgroup.Count();

                            foreach (var enddpgroupDetail in enddpgroup)
                            {

                                var enddpgroupDetails = scripDetails.Where((n) => n.CBENDPID.Equals(enddpgroupDetail.CBENDPID) & n.CBENDPCODE.Equals(enddpgroupDetail.CBENDPCODE)).ToList();

                                var clientCode = "";
                                
                                                                    
                                    // In this method the caption is written for every form type
                                    // and without bold.
                                    clientCode = string.Format("Scrip Code & Name : {0},{1}  Endpoint ID & Code : {2},{3}", scripDetails[0].CSCRIPCODE, scripDetails[0].CSCRIPNAME, enddpgroupDetail.CBENDPID, enddpgroupDetail.CBENDPCODE);
                                

                                WritetoFile(lnSameLine, clientCode);
                                lnPlineno += 2;

                                foreach (var clientDetailsOrderByDetail in enddpgroupDetails)
                                {
                                    llBottomconfirmation = false;
                                    if ((lnPlineno) >= lnPgbreak)
                                    {
                                        GetPageBreak();
                                        lnPageno = lnPageno + 1;
                                        getHeader(_objNotionalPrfLossFilterCriteria);
                                        lnPlineno = 13;
                                    }


                                    // The condensed-mode prefix is added unless tcReportselect is
                                    // "CR".
                                    var lcCopyData = tcReportselect != "CR" ? lcCondensemode : "";

                                    // The three flag fields are trimmed but not padded, so the row
                                    // width depends on their lengths. The market rate takes 18
                                    // characters here, not 8. With one-character flags the row is
                                    // 178 characters before the bar. Numbers are still cut from
                                    // the left end, and a null text field throws at Trim.
                                    var lcCopyData2 = lcCopyData +
                                        clientDetailsOrderByDetail.CCLIENTCODE.Trim().PadRight(10).Substring(0, 10) + " " +
                                        clientDetailsOrderByDetail.CCLIENTNAME.Trim().PadRight(15).Substring(0, 15) + " " +
                                        clientDetailsOrderByDetail.CMARGINACCOUNT.Trim() + " " +
                                        clientDetailsOrderByDetail.NILLIQUID.Trim() + " " +
                                        clientDetailsOrderByDetail.NAPPROVED.Trim() + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NMARKETRATE == 0 ? " " : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NMARKETRATE))).Trim().PadLeft(18).Substring(0, 18) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NVALFACTOR == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NVALFACTOR))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXHAIRCUT == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXHAIRCUT))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NBENQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NBENMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NBENFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NBENFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXBENFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXBENFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NPLEDGEQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NPLEDGEMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NPLEDGEFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NPLEDGEFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXPLEDFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXPLEDFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETQUANTITY == 0 ? "" : Convert.ToString(string.Format("{0:0}", clientDetailsOrderByDetail.NNETQUANTITY))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETMARKETVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NNETMARKETVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NNETFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NNETFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " " +
                                        Convert.ToString(clientDetailsOrderByDetail.NEXNETFACTORVALUE == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", clientDetailsOrderByDetail.NEXNETFACTORVALUE))).Trim().PadLeft(8).Substring(0, 8) + " ";

                                    lcCopyData2 += "|";
                                    WritetoFile(lnSameLine, lcCopyData2);
                                    lnPlineno = lnPlineno + 1;

                                }
                                // A line holding only a bar is written after the rows; lnPlineno
                                // is not advanced for it.
                                var  s = "|" ;
                               
                                WritetoFile(lnSameLine, s);
                                if ((lnPlineno) >= lnPgbreak)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }

                                // Totals for one endpoint group within the scrip.
                                GetDoubleUnderlineWithValue(enddpgroupDetails);
                              


                                if ((lnPlineno) >= lnPgbreak)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }
                            }



                            if ((lnPlineno) >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                getHeader(_objNotionalPrfLossFilterCriteria);
                                lnPlineno = 13;
                            }

                            // A second totals block over all rows of the scrip, printed only when
                            // the scrip has two or more endpoint groups.
                            if (TotalExchPerClient > 1)
                                GetDoubleUnderlineWithValue(scripDetails, true);

                            // With PageSkipPerClient set to 1, each scrip except the last starts
                            // on a new page.
                            if (iFlag < tnExchcnt)
                            {
                                if (_objNotionalPrfLossFilterCriteria.PageSkipPerClient == 1)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    getHeader(_objNotionalPrfLossFilterCriteria);
                                    lnPlineno = 13;
                                }
                            }
                        }

                    }
                    // A rule of 179 dashes plus lcCpi17 closes each copy.
                    WritetoFile(1, new string('-', 179) + lcCpi17);
                }

                SW.Flush();
                SW.Close();


            }

            /// <summary>
            /// Builds the report heading and column headings, then prints them through GetHeading
            /// at a width of 179. The heading text is set for REG55DETAIL and REG55SUM. For other
            /// form types the period text is appended to the heading held at the first call.
            /// </summary>
            void getHeader(NotionalPrfLossFilterCriteria _objNotionalPrfLossFilterCriteria)
            {
                // The report number passed to GetHeading on every page.
                lcReportnumber = "INFORMAXPER9";

                if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.REG55DETAIL)
                    lcReportHeading = "Regulation 55 - Detail";
                else if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.REG55SUM)
                    lcReportHeading = "Regulation 55 - Summary";
                else
                {
                    // On the first call, lcReportHeading still holds whatever it held before, or
                    // "" if it is null. Later calls reuse that saved value, so the period text is
                    // added to the same base on every page.
                    lcBaseHeading = lcBaseHeading ?? lcReportHeading ?? "";
                    lcReportHeading = lcBaseHeading;
                }

                // Dates use the "dd/MM/yyyy" pattern, where "/" is replaced by the current
                // culture's date separator. Pickup shows "LTP" when Pickltp is true and "CR"
                // otherwise.
                lcReportHeading = lcReportHeading + string.Format(" Period : {0} To {1}    Pickup:{2}    Ex.Date:{3} ( {4} )",
                                             _objNotionalPrfLossFilterCriteria.StartDate.ToString("dd/MM/yyyy"),
                                             _objNotionalPrfLossFilterCriteria.EndDate.ToString("dd/MM/yyyy"),
                                             (_objNotionalPrfLossFilterCriteria.Pickltp == true ? "LTP" : "CR"),
                                             _objNotionalPrfLossFilterCriteria.TransactionDate.ToString("dd/MM/yyyy"),
                                             CurrUserObj.FinancialYear);

                // Printer control codes are appended unless tcReportselect is "CR". The CR branch
                // only turns a null heading into "".
                if (tcReportselect != "CR")
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading ?? "";

                // The column headings are two lines joined by CRLF. Their columns follow the
                // client-wise row layout.
                lcDataHeading = "Scrip    Scrip                                M                Market  Val    Exh    Bencfcy Bencfcy Bencfcy Exch     Pledge  Pledge  Exch   Pledge  Nett    Nett     Exch"+
                    "\r\n";
                lcDataHeading = lcDataHeading + "Code     Name                    ISIN        A   N   A     Rate    Fact   Haircut Qty     Mark Val Fact Val Fact Val Qty     Mark Val Fact Fact Val  Qty     Mark Val Fact Fact Val";


                if (tcReportselect != "CR")
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;

                // REG55DETAIL and PLPRC55 get one extra line break under the headings. REG55SUM
                // and all other form types get none.
                if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.REG55DETAIL || _objNotionalPrfLossFilterCriteria.FormType == FormTypeName.PLPRC55)
                    lcDataHeading = lcDataHeading + "\r\n";                        
                else if (_objNotionalPrfLossFilterCriteria.FormType == FormTypeName.REG55SUM)
                    lcDataHeading = lcDataHeading + "";

                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom,
                           179, false, true, false, false);

                // The header is counted as four lines. After a page break the callers overwrite
                // lnPlineno with 13 or 17, so this count matters only at the start of a copy.
                lnPlineno = lnPlineno + 4;

            }


            /// <summary>
            /// Prints the totals block for the given rows. It writes a rule, then one string
            /// holding two total lines, then a closing rule unless the page broke. bTotalAtLast is
            /// not read in this body.
            /// </summary>
            void GetDoubleUnderlineWithValue(List<ShareDematIOEntity> _listNotProfitLossDerEntity, bool bTotalAtLast = false)
            {
                // Despite the names, dBenQty sums NBENFACTORVALUE and dMarValue sums
                // NBENMARKETVALUE.
                var dBenQty = _listNotProfitLossDerEntity.Select(n => n.NBENFACTORVALUE).Sum();
                var dMarValue = _listNotProfitLossDerEntity.Select(n => n.NBENMARKETVALUE).Sum();

                var dBenQty2 = Math.Round(dBenQty, 2);
                var dMarValue2 = Math.Round(dMarValue, 2);

                // The difference is factor minus market, each rounded to 2 places first. Factor
                // 1200.456 and market 1500.004 give 1200.46 − 1500.00 = −299.54.
                var nettvalue = Math.Round(dBenQty, 2) - Math.Round(dMarValue, 2);

                string lcData = "";

            

              
                    WritetoFile(1, new string('-', 179));
                    // The label is 25 characters, the same length as the difference label, so both
                    // totals start in the same column.
                    lcData = lcData + lcDoubstrikestart + "Total Market Value ->    ";

                    // The factor total is right-aligned in 90 characters and the market total in
                    // the next 62. A zero prints as blanks. With IgnoreDecimal, Math.Round rounds
                    // to the nearest whole number, with halves going to even: 2.5 prints as 2.
                    lcData += Convert.ToString(dBenQty2 == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(dBenQty2)).PadLeft(90).Substring(0,90) : string.Format("{0:0.00}", dBenQty2)).PadLeft(90).Substring(0, 90);
                    lcData = lcData + Convert.ToString(dMarValue2 == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(dMarValue2)).PadLeft(62).Substring(0, 62) : string.Format("{0:0.00}", dMarValue2)).PadLeft(62).Substring(0, 62) + "|";

                    // The two total lines are built into one string, split by a line break, and
                    // written once, so they are counted as two lines of page space.
                    lnPlineno++;

                    lcData = lcData + "\r\n" + lcDoubstrikestart + "Total Difference Value ->";
                    // The difference is right-aligned in 144 characters, so it ends where the
                    // market total ends, and both lines close with a bar.
                    lcData = lcData + Convert.ToString(nettvalue == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(nettvalue)).PadLeft(144).Substring(0, 144) : string.Format("{0:0.00}", nettvalue)).PadLeft(144).Substring(0, 144) + "|";

                    lnPlineno++;

                    WritetoFile(lnSameLine, lcData);

                    // A full page gets only a page break here, with no header, and the counter is
                    // set to 13. Because 13 is below the break threshold, the caller's next check
                    // does not add a header either.
                    if ((lnPlineno) >= lnPgbreak)
                    {
                        GetPageBreak();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 13;
                    }
                    else
                    {
                        // The closing rule is written only when no page break was taken.
                        WritetoFile(1, new string('-', 179));
                        lnPlineno++;
                    }

            }

            

            /// <summary>
            /// Every page break in this class goes through here, with lcPrintLine, a width of 179
            /// and true.
            /// </summary>
            void GetPageBreak()
            {
                GetPageBreak( lcPrintLine, 179, true);
            }
        }

    }
}
