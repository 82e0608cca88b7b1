/*
 * Builds fixed-width text reports of delivery share positions and demat inward and outward
 * quantities, writing them line by line through the inherited WritetoFile and finishing with the
 * SW writer. Each public print method sets a 45-line page limit and prepares run options and the
 * run date. Then, for every requested copy, it prints a heading, groups the input rows by client
 * or scrip, and writes a caption plus one pipe-separated row per record. A new page starts
 * whenever the line counter lnPlineno reaches the limit. The two heading methods fill the
 * inherited heading fields and set lnTotalLines, which page breaks and closing rules reuse, so a
 * heading must be printed before any rows.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.DosReports.QweryData.ClientWiseDetails
{
    /// <summary>
    /// Holds the Ledger printer; apart from the nested class, it declares only an empty constructor
    /// on top of its BllDisposable base.
    /// </summary>
    public class DelSharesDematDosPrint : BllDisposable
    {
        public DelSharesDematDosPrint()
        {
        }

        /// <summary>
        /// Printer that keeps the current user and per-report layout state (operator, row width,
        /// group count) between the heading method and the body methods. All page, line and file
        /// handling goes through members inherited from DosPrinting.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Hidden from debugger variable views. The private CurrUserObj property wraps it,
            /// supplying FinancialYear to every report title and the user passed to GetRundate.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private Model.modUser _CurrUserObj;
            /// <summary>
            /// Row width in characters rather than a count of lines. PrintHeading sets it to 182 or
            /// 187 and PrintHeading_ClientWise sets it to 178. It is passed to GetHeading and
            /// GetPageBreak and is the exact length of the dash rule that closes the scrip reports.
            /// It stays 0 until a heading has been built.
            /// </summary>
            private int lnTotalLines = 0;
            /// <summary>
            /// Operator string copied from the criteria by PrintHeading. When it equals "=", both
            /// the heading and the body rows use the layout that carries a product code column; any
            /// other value, including an empty one, gives the wider layout without it.
            /// </summary>
            private string lcOperator = string.Empty;
            /// <summary>
            /// Number of groups in the current copy. The body methods compare it with their running
            /// group counter so the optional per-group page skip is not issued after the final
            /// group.
            /// </summary>
            private int linnumber = 0;

            /// <summary>
            /// The user object must be non-null by the time any heading is printed, because every
            /// title reads its FinancialYear.
            /// </summary>
            public Ledger(modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }
            private Model.modUser CurrUserObj
            {
                get
                {
                    return this._CurrUserObj;
                }
                set
                {
                    this._CurrUserObj = value;
                }
            }

            /// <summary>
            /// Fills the inherited heading fields for the delivery shares and demat debit/credit
            /// list, then prints the heading block. FormType picks the exchange title,
            /// OperatorCriteria picks one of two column layouts, and a tcReportselect other than
            /// "Regular" adds the lcCpi12 and lcCondensemode codes. It also resets lnTotalLines,
            /// which later page breaks depend on, and advances lnPlineno by 8 for the heading.
            /// </summary>
            private void PrintHeading(Model.DelSharesDematCriteria _DelSharesDematCriteria)
            {
                // The report number is the same for every form type. A FormType other than the
                // NSE, BSE and MCX values leaves lcReportHeading holding whatever it held before,
                // and every title ends with the user's financial year.
                lcReportnumber = "MKT150U";
                if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELNSE)
                {
                    lcReportnumber = "MKT150U";
                    lcReportHeading = string.Format("NSE/FNO/CD Delivery Shares/Demat Debit/Credit List AS AT {0}", this.CurrUserObj.FinancialYear);
                }
                else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELBSE)
                    lcReportHeading = string.Format("BSE Delivery Shares/Demat Debit/Credit List AS AT {0}", this.CurrUserObj.FinancialYear);
                else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELMCX)
                    lcReportHeading = string.Format("MCX Delivery Shares/Demat Debit/Credit List AS AT {0}", this.CurrUserObj.FinancialYear);

                // Kept in a field because the row builders in the body methods branch on it again
                // after this call returns.
                lcOperator = _DelSharesDematCriteria.OperatorCriteria;

                // In non-Regular mode the pitch and condensed-print codes are appended after the
                // title text itself.
                if (tcReportselect != "Regular")
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading + string.Empty;

                // The "=" layout has a PRO column for the product code. Its rows give DelQty 10
                // characters against 11 in the other layout, matching the row builders' test on
                // the same field.
                if (lcOperator == "=")
                {
                    lcDataHeading = "SCRIP CDE SCRIP NAME          EXCH BOOKTYPE      SETTM PRO DELQTY    DELVALUE    P.INWARD    D.INWARD    TINWARD     ACT.INWARD  P.OUTWARD   D.OUTWARD   TOUTWARD   ACT.OUTWARD  Mismatch";
                }
                else
                {
                    lcDataHeading = "SCRIP CODE SCRIP NAME PRO  EXCH BOOKTYPE      SETTM  DELQTY      DELVALUE    P.INWARD    D.INWARD    TINWARD     ACT.INWARD  P.OUTWARD   D.OUTWARD   TOUTWARD   ACT.OUTWARD  Mismatch";
                }

                // These codes land between the base column list and the exchange-specific tail
                // appended next, not at the very end of the heading.
                if (tcReportselect != "Regular")
                {
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                }

                // Appends the exchange-specific quantity columns. The two operator branches differ
                // only in leading padding and in the width they store: 182 for "=" and 187
                // otherwise.
                if (lcOperator == "=")
                {
                    if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELNSE)
                        lcDataHeading = lcDataHeading + "                  NDELQTY PHYSICALREC NSDLREC   CDSLREC   TOTALREC   PHYSICALGIV NSDLGIV   CDSLGIV   TOTALGIV";
                    else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELBSE)
                    {
                        // For BSE, a Summary report appends three quantity columns. Any other
                        // report type assigns the detail column list outright, so the base columns
                        // and any condensed codes built above are not part of the heading in that
                        // case.
                        if (_DelSharesDematCriteria.tcReporttype == "Summary")
                            lcDataHeading = lcDataHeading + "               NDELQTY    BRECQTY     BGIVQTY";
                        else
                            lcDataHeading = "               NDELQTY PHYSICALREC NSDLREC   CDSLREC   TOTALREC   PHYSICALGIV NSDLGIV   CDSLGIV   TOTALGIV";
                    }
                    else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELMCX)
                        lcDataHeading = lcDataHeading + "                  RECQTY      GIVQTY";
                    // Width of the "=" layout, reused by GetHeading, by GetPageBreak, and as the
                    // count of dashes in the closing rule.
                    lnTotalLines = 182;
                }
                else
                {
                    if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELNSE)
                        lcDataHeading = lcDataHeading + "                    NDELQTY PHYSICALREC NSDLREC   CDSLREC   TOTALREC   PHYSICALGIV NSDLGIV   CDSLGIV   TOTALGIV";
                    else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELBSE)
                    {
                        if (_DelSharesDematCriteria.tcReporttype == "Summary")
                            lcDataHeading = lcDataHeading + "                 NDELQTY    BRECQTY     BGIVQTY";
                        else
                            lcDataHeading = "                 NDELQTY PHYSICALREC NSDLREC   CDSLREC   TOTALREC   PHYSICALGIV NSDLGIV   CDSLGIV   TOTALGIV";
                    }
                    else if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELMCX)
                        lcDataHeading = lcDataHeading + "                    RECQTY      GIVQTY";
                    // Width of the layout without a product column, used for every operator value
                    // other than "=".
                    lnTotalLines = 187;
                }

                // The MCX date line shows only the transaction date. Every other form adds " EX.
                // CODE : " and the operator. tdStartdate is rendered as two-digit day, two-digit
                // month and four-digit year separated by slashes.
                if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELMCX)
                {
                    lcDateFrom = lcCondensemode + "TRANS. DATE:" + tdStartdate.ToString("dd/MM/yyyy");
                }
                else
                {
                    lcDateFrom = lcCondensemode + "TRANS. DATE:" + tdStartdate.ToString("dd/MM/yyyy") + " EX. CODE : " + lcOperator;
                }
                // The strings and width assembled above are handed to the inherited heading
                // routine with the same four boolean flags that PrintHeading_ClientWise passes.
                this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom
                    , lnTotalLines, false, true, false, false);
                // Counts the heading as 8 lines. On the first page of a copy this moves lnPlineno
                // from 0 to 8. After a mid-report break the callers overwrite lnPlineno with 17
                // right after this call, so the increment only shapes the first page.
                this.lnPlineno = this.lnPlineno + 8;
            }

            /// <summary>
            /// Ends the current page through GetPageBreak with the last print line and the current
            /// width. Every page-break block in this class calls it first, then advances or resets
            /// the page number and prints the next heading.
            /// </summary>
            private void lnTotalRows()
            {
                this.GetPageBreak(lcPrintLine, lnTotalLines, true);
            }

            /// <summary>
            /// Prints the list grouped by client. Each client gets a caption with code, name and,
            /// except for MCX, branch code, followed by one row per scrip position. Copies, paging
            /// and the optional page skip per client are handled here, and the writer is flushed
            /// and closed before returning.
            /// </summary>
            public void PrintBodyByClient(List<NotionalProfitLossDerEntity> _listNotionalDeliveryEntity, DelSharesDematCriteria _DelSharesDematCriteria, string ClientCode)
            {
                // Counts groups processed. It is declared outside the copy loop, so it keeps
                // counting across copies while linnumber is recomputed for each copy.
                int eventlast = 0;
                // Page limit of 45 lines. Every check below starts a new page once lnPlineno is 45
                // or more.
                this.lnPgbreak = 45;
                // Both calls run once before the copy loop, so options and run date are the same
                // for every copy.
                GetOptionSelect(false, "");
                GetRundate(this.CurrUserObj);

                // One full pass over the data per copy. A copy count of 0 or less writes nothing,
                // but the writer is still flushed and closed at the end.
                for (int c = 0; c <= this.tnTotcopies - 1; ++c)
                {
                    // Line, page and page-skip counters restart for each copy, so every copy
                    // begins on page 1 with its own heading.
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    PrintHeading(_DelSharesDematCriteria);
                    // Groups on code and name together. GroupBy keeps the order in which each pair
                    // first appears, so clients print in input order, not sorted.
                    var list = _listNotionalDeliveryEntity.GroupBy((NotionalProfitLossDerEntity a) => new
                    {
                        ClientCode = a.ClientCode,
                        ClientName = a.ClientName
                    }).ToList();
                    this.linnumber = list.Count();

                    foreach (var grp in list)
                    {
                        eventlast++;
                        // The group's rows are reselected from the whole input by client code
                        // alone, using exact, case-sensitive string equality; they keep their
                        // input order.
                        List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) => a.ClientCode.Equals(Convert.ToString(grp.Key.ClientCode))).ToList<Model.NotionalProfitLossDerEntity>();

                        if (_listNotionalDeliveryEntity_.Count == 0)
                            continue;

                        if (_listNotionalDeliveryEntity_.Count > 0)
                        {
                            this.llBottomconfirmation = false;
                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                // The page-break sequence used throughout: close the page, advance
                                // the page number, reprint the heading, then set the body start to
                                // 17, overriding the 8 lines PrintHeading just added.
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                            string headerLine = string.Empty;
                            // MCX captions omit the branch code. The caption carries no line
                            // ending of its own, yet it is counted as two lines below.
                            if (_DelSharesDematCriteria.FormType == Model.FormTypeName.OMDELMCX)
                                headerLine = string.Format("CLIENT CODE:{0} CLIENT NAME: {1}", _listNotionalDeliveryEntity_[0].ClientCode, _listNotionalDeliveryEntity_[0].ClientName);
                            else
                                headerLine = string.Format("CLIENT CODE:{0} CLIENT NAME: {1} BR CODE: {2}", _listNotionalDeliveryEntity_[0].ClientCode, _listNotionalDeliveryEntity_[0].ClientName, _listNotionalDeliveryEntity_[0].BrCode);

                            // Captions and rows are written with lnSameLine, while the closing
                            // dash rules in the scrip reports pass 1.
                            this.WritetoFile(this.lnSameLine, headerLine);
                            this.lnPlineno = this.lnPlineno + 2;

                            foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                            {
                                // Checked again before each row, because a long group can fill the
                                // page partway through.
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    this.lnTotalRows();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeading(_DelSharesDematCriteria);
                                    this.lnPlineno = 17;
                                }

                                this.llBottomconfirmation = false;

                                // In non-Regular mode every row also begins with the
                                // condensed-print code.
                                string rowPrefix = tcReportselect != "Regular" ? lcCondensemode : "";
                                // "=" layout: scrip code 10 characters, scrip name 20, exchange 5,
                                // book type 6, settlement right-aligned in 11 and product code in
                                // 5. Text fields are trimmed, padded right one past the target and
                                // then cut, so "ABC" becomes "ABC" plus seven spaces, and a
                                // 14-character code keeps its first 10. Every text field used here
                                // must be non-null, since Trim is called on it.
                                if (lcOperator == "=")
                                {
                                    string rowLine;
                                    // Each amount is blank when zero. Otherwise it gets group
                                    // separators and two decimals, is right-aligned and then cut
                                    // from the left end. In an English culture 1234.5 gives "
                                    // 1,234.50", while 12345678.9 formats to 13 characters and
                                    // Substring keeps "12,345,678". TotalOutward is cut to 7
                                    // characters, so 1234.5 shows as "1,234.5". Settlement and
                                    // product code are padded but never cut, so longer values
                                    // widen the row.
                                    rowLine = rowPrefix + current.ScripCode.Trim().PadRight(11).Substring(0, 10)
                                        + "|" + current.ScripName.Trim().PadRight(21).Substring(0, 20)
                                        + "|" + current.ExchangeName.Trim().PadRight(5).Substring(0, 5)
                                        + "|" + current.BookType.Trim().PadRight(7).Substring(0, 6)
                                        + "|" + current.Settlement.ToString().PadLeft(11)
                                        + "|" + current.ProductCode.ToString().PadLeft(5)
                                        + "|" + Convert.ToString(current.DelQty == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelQty))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.DelValue == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelValue))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.PInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.PInward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.DInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DInward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.TotalInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalInward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.ActInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActInward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.POutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.POutward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.DOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DOutward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.TotalOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalOutward))).Trim().PadLeft(7).Substring(0, 7)
                                        + "|" + Convert.ToString(current.ActOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActOutward))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|" + Convert.ToString(current.Mismatch == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.Mismatch))).Trim().PadLeft(10).Substring(0, 10)
                                        + "|";

                                    // Rows carry their own CRLF, unlike the caption.
                                    rowLine += "\r\n";
                                    this.WritetoFile(this.lnSameLine, rowLine);
                                }
                                else
                                {
                                    string rowLine;

                                    // Layout without a product column. DelQty gets 11 characters
                                    // instead of 10, and the remaining columns keep the widths of
                                    // the "=" layout, including 7 for TotalOutward.
                                    rowLine = rowPrefix + current.ScripCode.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.ScripName.Trim().PadRight(21).Substring(0, 20)
                                            + "|" + current.ExchangeName.Trim().PadRight(5).Substring(0, 5)
                                            + "|" + current.BookType.Trim().PadRight(7).Substring(0, 6)
                                            + "|" + current.Settlement.ToString().PadLeft(11)
                                            + "|" + Convert.ToString(current.DelQty == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelQty))).Trim().PadLeft(11).Substring(0, 11)
                                            + "|" + Convert.ToString(current.DelValue == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelValue))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.PInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.PInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.ActInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.POutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.POutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalOutward))).Trim().PadLeft(7).Substring(0, 7)
                                            + "|" + Convert.ToString(current.ActOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.Mismatch == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.Mismatch))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|";

                                    rowLine += "\r\n";
                                    this.WritetoFile(this.lnSameLine, rowLine);
                                }
                                // Each row counts as one line. On a first page the body starts at
                                // 8 and the caption brings it to 10, so 35 rows fit before this
                                // check fires at 45.
                                this.lnPlineno++;

                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    this.lnTotalRows();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeading(_DelSharesDematCriteria);
                                    this.lnPlineno = 17;
                                }
                            }
                            // Blank separator after each client; it is not added to lnPlineno.
                            this.WritetoFile(this.lnSameLine, "\r\n");

                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }
                        // When PageSkipPerClient is 1, a new page is forced between clients, but
                        // only while the running counter is below linnumber, so the final group of
                        // the first copy is not followed by an extra page.
                        if (eventlast < this.linnumber)
                        {
                            if (_DelSharesDematCriteria.PageSkipPerClient == 1)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }
                    }
                }
                // All copies share one writer, which is flushed and closed here, so this is the
                // last output of the call.
                this.SW.Flush();

                this.SW.Close();
            }

            /// <summary>
            /// Prints the list grouped by scrip. Each scrip gets a caption with code and name,
            /// followed by one row per client holding it. Copies, the 45-line limit and the
            /// PageSkipPerClient skip work as in the client report. Each copy ends with a dash
            /// rule, and the writer is closed after the last copy.
            /// </summary>
            public void PrintBodyByScrip(List<NotionalProfitLossDerEntity> _listNotionalDeliveryEntity, DelSharesDematCriteria _DelSharesDematCriteria, string ClientCode)
            {
                int eventlast = 0;
                this.lnPgbreak = 45;
                GetOptionSelect(false, "");
                GetRundate(this.CurrUserObj);
                for (int c = 0; c <= this.tnTotcopies - 1; ++c)
                {
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    PrintHeading(_DelSharesDematCriteria);
                    // Groups on scrip code and name in first-appearance order.
                    var list = _listNotionalDeliveryEntity.GroupBy((NotionalProfitLossDerEntity a) => new
                    {
                        ScripCode = a.ScripCode,
                        ScripName = a.ScripName
                    }).ToList();
                    this.linnumber = list.Count();

                    foreach (var grp in list)
                    {
                        eventlast++;
                        // Reselects the group's rows by scrip code alone, using exact string
                        // equality.
                        List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) => a.ScripCode.Equals(Convert.ToString(grp.Key.ScripCode))).ToList<Model.NotionalProfitLossDerEntity>();

                        if (_listNotionalDeliveryEntity_.Count == 0)
                            continue;

                        if (_listNotionalDeliveryEntity_.Count > 0)
                        {
                            this.llBottomconfirmation = false;

                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                            // The caption has no line ending of its own and is counted as two
                            // lines, as in the client report.
                            string headerLine = string.Format("SCR01P CODE:{0} SCRIP NAME: {1}", _listNotionalDeliveryEntity_[0].ScripCode, _listNotionalDeliveryEntity_[0].ScripName);

                            this.WritetoFile(this.lnSameLine, headerLine);
                            this.lnPlineno = this.lnPlineno + 2;

                            foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                            {
                                this.llBottomconfirmation = false;

                                // Here the page check runs only before each row, not again after
                                // it.
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    this.lnTotalRows();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeading(_DelSharesDematCriteria);
                                    this.lnPlineno = 17;
                                }

                                string rowPrefix = tcReportselect != "Regular" ? lcCondensemode : "";

                                if (lcOperator == "=")
                                {
                                    // "=" layout with client code 10 and client name 20 in place
                                    // of the scrip columns. The product code is cut to three
                                    // characters, so a five-character code keeps its first three.
                                    // TotalOutward gets 10 characters here instead of the 7 used
                                    // in the client report.
                                    string rowLine = rowPrefix + current.ClientCode.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.ClientName.Trim().PadRight(21).Substring(0, 20)
                                            + "|" + current.ExchangeName.Trim().PadRight(5).Substring(0, 5)
                                            + "|" + current.BookType.Trim().PadRight(7).Substring(0, 6)
                                            + "|" + current.Settlement.ToString().PadLeft(11)
                                            + "|" + current.ProductCode.ToString().PadLeft(3).Substring(0, 3)
                                            + "|" + Convert.ToString(current.DelQty == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelQty))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DelValue == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelValue))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.PInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.PInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.ActInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.POutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.POutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.ActOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.Mismatch == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.Mismatch))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|";
                                    rowLine += "\r\n";
                                    this.WritetoFile(this.lnSameLine, rowLine);
                                }
                                else
                                {
                                    // Layout without a product column. BookType takes 10
                                    // characters instead of 6, and every amount, TotalOutward
                                    // included, is cut to 10.
                                    string rowLine = rowPrefix + current.ClientCode.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.ClientName.Trim().PadRight(21).Substring(0, 20)
                                            + current.ExchangeName.Trim().PadRight(5).Substring(0, 5)
                                            + "|" + current.BookType.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.Settlement.ToString().PadLeft(11)
                                            + "|" + Convert.ToString(current.DelQty == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelQty))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DelValue == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DelValue))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.PInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.PInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.ActInward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActInward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.POutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.POutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.DOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.DOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.TotalOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.TotalOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.ActOutward == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.ActOutward))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.Mismatch == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.Mismatch))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|";
                                    rowLine += "\r\n";
                                    this.WritetoFile(this.lnSameLine, rowLine);
                                }

                                // One line per row; the next page check comes before the following
                                // row or after the group's blank line.
                                this.lnPlineno = this.lnPlineno + 1;
                            }

                            // Blank separator after each scrip, not counted in lnPlineno.
                            this.WritetoFile(this.lnSameLine, "\r\n");

                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }

                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            this.lnTotalRows();
                            this.lnPageno = this.lnPageno + 1;
                            this.PrintHeading(_DelSharesDematCriteria);
                            this.lnPlineno = 17;
                        }

                        // The per-group skip reads the same PageSkipPerClient flag even though
                        // groups here are scrips.
                        if (eventlast < this.linnumber)
                        {
                            if (_DelSharesDematCriteria.PageSkipPerClient == 1)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }
                    }
                    // Closes each copy with a dash rule exactly lnTotalLines long, taken from the
                    // most recent heading (182 or 187 characters).
                    this.WritetoFile(1, new string('-', this.lnTotalLines) + "\r\n");
                }
                this.SW.Flush();
                this.SW.Close();
            }

            /// <summary>
            /// Prints individual transfer records from DelSharesDematEntity, grouped by scrip. Each
            /// row shows client, exchange, book type, settlement, transfer date, ISIN, DP code and
            /// id, receiving depository, serial number and received or given quantity. Paging,
            /// copies, the PageSkipPerClient skip and the closing dash rule follow
            /// PrintBodyByScrip. There is no operator-based layout choice, but PrintHeading still
            /// picks the heading from the criteria.
            /// </summary>
            public void PrintBodyByScripDetails(List<DelSharesDematEntity> _listNotionalDeliveryEntity, DelSharesDematCriteria _DelSharesDematCriteria, string ClientCode)
            {
                int eventlast = 0;
                this.lnPgbreak = 45;
                GetOptionSelect(false, "");
                GetRundate(this.CurrUserObj);
                for (int c = 0; c <= this.tnTotcopies - 1; ++c)
                {
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    PrintHeading(_DelSharesDematCriteria);
                    // Groups on COMPCODE and SHORTSCRIP in first-appearance order.
                    var list = _listNotionalDeliveryEntity.GroupBy((DelSharesDematEntity a) => new
                    {
                        ScripCode = a.COMPCODE,
                        ScripName = a.SHORTSCRIP
                    }).ToList();
                    this.linnumber = list.Count();

                    foreach (var grp in list)
                    {
                        eventlast++;
                        // Reselects rows by COMPCODE alone, using exact string equality.
                        List<DelSharesDematEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((DelSharesDematEntity a) => a.COMPCODE.Equals(Convert.ToString(grp.Key.ScripCode))).ToList<DelSharesDematEntity>();

                        if (_listNotionalDeliveryEntity_.Count == 0)
                            continue;

                        if (_listNotionalDeliveryEntity_.Count > 0)
                        {
                            this.llBottomconfirmation = false;

                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                            // The caption is built from COMPCODE and SHORTSCRIP and counted as two
                            // lines.
                            string headerLine = string.Format("SCR01P CODE:{0} SCRIP NAME: {1}", _listNotionalDeliveryEntity_[0].COMPCODE, _listNotionalDeliveryEntity_[0].SHORTSCRIP);

                            this.WritetoFile(this.lnSameLine, headerLine);
                            this.lnPlineno = this.lnPlineno + 2;

                            foreach (DelSharesDematEntity current in _listNotionalDeliveryEntity_)
                            {
                                this.llBottomconfirmation = false;

                                // As in PrintBodyByScrip, the page check runs only before each
                                // row.
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    this.lnTotalRows();
                                    this.lnPageno = this.lnPageno + 1;
                                    this.PrintHeading(_DelSharesDematCriteria);
                                    this.lnPlineno = 17;
                                }

                                string rowPrefix = tcReportselect != "Regular" ? lcCondensemode : "";

                                // Client name keeps 21 characters here rather than 20.
                                // TRANSFERDATE formats to exactly ten characters, so its PadRight
                                // never adds spaces. ISINCODE, DPCODE, DPID and RECDEPOSITORY are
                                // not trimmed, so leading spaces count toward their widths of 12,
                                // 8, 8 and 4. SERIAL goes through the amount format, so 7 prints
                                // as "7.00" and 0 prints blank.
                                string rowLine = rowPrefix + current.OOWNCODE.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.CLIENTNAME.Trim().PadRight(21).Substring(0, 21)
                                            + "|" + current.EXCHCODE.Trim().PadRight(5).Substring(0, 5)
                                            + "|" + current.BOOKTYPE.Trim().PadRight(11).Substring(0, 10)
                                            + "|" + current.VALLAN.ToString().PadLeft(11)
                                            + "|" + current.TRANSFERDATE.ToString("dd/MM/yyyy").PadRight(10)
                                            + "|" + current.ISINCODE.PadRight(12).Substring(0,12)
                                            + "|" + current.DPCODE.PadRight(8).Substring(0,8)
                                            + "|" + current.DPID.PadRight(8).Substring(0,8)
                                            + "|" + current.RECDEPOSITORY.PadRight(4).Substring(0,4)
                                            + "|" + Convert.ToString(current.SERIAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.SERIAL))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.RECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.RECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|" + Convert.ToString(current.GIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.GIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                            + "|";
                                rowLine += "\r\n";
                                this.WritetoFile(this.lnSameLine, rowLine);

                                // One line per transfer row.
                                this.lnPlineno = this.lnPlineno + 1;
                            }

                            this.WritetoFile(this.lnSameLine, "\r\n");

                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }

                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            this.lnTotalRows();
                            this.lnPageno = this.lnPageno + 1;
                            this.PrintHeading(_DelSharesDematCriteria);
                            this.lnPlineno = 17;
                        }

                        if (eventlast < this.linnumber)
                        {
                            if (_DelSharesDematCriteria.PageSkipPerClient == 1)
                            {
                                this.lnTotalRows();
                                this.lnPageno = this.lnPageno + 1;
                                this.PrintHeading(_DelSharesDematCriteria);
                                this.lnPlineno = 17;
                            }
                        }
                    }
                    this.WritetoFile(1, new string('-', this.lnTotalLines) + "\r\n");
                }
                this.SW.Flush();
                this.SW.Close();
            }

            /// <summary>
            /// Builds the heading for the delivery position report from a plain exchange string.
            /// "BSE", "MCX" and "NSEFNO" set the title, and any other value leaves lcReportHeading
            /// unchanged. Unlike PrintHeading, it uses one fixed column list, width 178 and a date
            /// line without an exchange code, and it leaves lcOperator alone.
            /// </summary>
            private void PrintHeading_ClientWise(string tcPrintType)
            {
                lcReportnumber = "MKT150U";
                if (tcPrintType == "BSE")
                    lcReportHeading = string.Format("BSE DELIVERY POSITION AS AT {0}", this.CurrUserObj.FinancialYear);
                else if (tcPrintType == "MCX")
                    lcReportHeading = string.Format("MCX DELIVERY POSITION AS AT {0}", this.CurrUserObj.FinancialYear);
                else if (tcPrintType == "NSEFNO")
                    lcReportHeading = string.Format("NSE/FNO DELIVERY POSITION AS AT {0}", this.CurrUserObj.FinancialYear);

                if (tcReportselect != "Regular")
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading + string.Empty;

                // The column list is the same for every exchange and both sort orders, even though
                // the row builders swap client and scrip columns by exchange.
                lcDataHeading = "CLIENT CODE|CLIENT NAME          |EXCH |BOOKTYPE  |SETLDT |SCRIPCD    |ISINCODE   |NDELIVERY|PHYSICALREC|NSDLREC  |CDSLREC  | TOTALREC|PHYSICALGIV|NSDLGIV  |CDSLGIV  |TOTALGIV";
                if (tcReportselect != "Regular")
                {
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
                }

                // Width used by GetHeading and GetPageBreak for this report; PrintDeliveryPosition
                // writes no closing dash rule.
                lnTotalLines = 178;

                lcDateFrom = lcCondensemode + "TRANS. DATE:" + tdStartdate.ToString("dd/MM/yyyy");

                this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom
                    , lnTotalLines, false, true, false, false);
                // Same 8-line heading count as PrintHeading. After mid-report breaks the caller
                // resets the body start to 16.
                this.lnPlineno = this.lnPlineno + 8;
            }

            /// <summary>
            /// Prints the delivery position in one of four arrangements and closes the writer at
            /// the end. For OptionType "MCX" it groups by scrip and lists clients; for any other
            /// value it groups by client and lists scrips. In both cases an OrderBy of "2" sorts
            /// and groups by name, and anything else uses the code. With IsPageSkip, a group is
            /// followed by a fresh heading when its last row's client code differs from the final
            /// group key.
            /// </summary>
            public void PrintDeliveryPosition(List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity
                , string OptionType, bool IsPageSkip, string OrderBy)
            {
                this.lnPgbreak = 45;

                // Receives the key of the last group in sort order. Depending on the branch this
                // is a scrip name, a scrip code, a client name or a client code.
                string ExistsClientCode = string.Empty;
                GetOptionSelect(false, "");
                GetRundate(this.CurrUserObj);

                for (int c = 0; c <= this.tnTotcopies - 1; ++c)
                {
                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    this.tnPageskip = 0;
                    // Each copy starts with the client-wise heading, which also sets the
                    // 178-character width.
                    PrintHeading_ClientWise(OptionType);

                    if (OptionType == "MCX")
                    {
                        if (OrderBy == "2")
                        {
                            // OrderBy is a stable sort and GroupBy keeps first-appearance order,
                            // so groups come out in ascending scrip name. Entries with the same
                            // name but different codes form separate groups.
                            var list = _listNotionalDeliveryEntity.OrderBy((Model.NotionalProfitLossDerEntity a) => a.CSCRIPNAME).
                                GroupBy((Model.NotionalProfitLossDerEntity a) => new
                                {
                                    CSCRIPNAME = a.CSCRIPNAME,
                                    CSCRIPCODE = a.CSCRIPCODE
                                }).ToList();

                            // Takes the last group's scrip name. With empty input, LastOrDefault
                            // gives null and the loop below does nothing.
                            if (list != null)
                                ExistsClientCode = list.Select(x => x.Key.CSCRIPNAME).LastOrDefault();

                            foreach (var grp in list)
                            {
                                // Rows are reselected from the unsorted input by trimmed scrip
                                // name, so within a group they keep their input order.
                                List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) =>
                                                  (a.CSCRIPNAME.Trim().Equals(Convert.ToString(grp.Key.CSCRIPNAME.Trim())))).ToList<Model.NotionalProfitLossDerEntity>();

                                if (_listNotionalDeliveryEntity_.Count > 0)
                                {
                                    this.llBottomconfirmation = false;

                                    if (this.lnPlineno >= this.lnPgbreak)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = this.lnPageno + 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                    string headerLine = string.Empty;
                                    // The caption is counted as one line here, not two.
                                    headerLine = string.Format("SCR01P CODE:{0} SCRIP NAME: {1}", _listNotionalDeliveryEntity_[0].CSCRIPCODE, _listNotionalDeliveryEntity_[0].CSCRIPNAME);
                                    this.WritetoFile(this.lnSameLine, headerLine);
                                    this.lnPlineno = this.lnPlineno + 1;
                                    // Ends up holding the client code of the group's last row,
                                    // which the page-skip test after the loop compares.
                                    string OOWNCODE = string.Empty;

                                    foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                                    {
                                        this.llBottomconfirmation = false;

                                        OOWNCODE = current.OOWNCODE;

                                        if (this.lnPlineno >= this.lnPgbreak)
                                        {
                                            this.lnTotalRows();
                                            this.lnPageno = this.lnPageno + 1;
                                            PrintHeading_ClientWise(OptionType);
                                            this.lnPlineno = 16;
                                        }
                                        string rowLine = string.Empty;

                                        // Rows begin with "|" and never with the condensed-print
                                        // prefix. Client code is cut to 10 and client name to 20,
                                        // while VALLAN is right-aligned in 7 and ISINCODE padded
                                        // to 12, neither of them cut. Quantities are blank when
                                        // zero and cut to 10, except NRECTOTAL, which keeps 11
                                        // characters in this branch.
                                        rowLine = "|" + current.OOWNCODE.Trim().PadRight(11).Substring(0, 10)
                                                + "|" + current.CCLIENTNAME.Trim().PadRight(20).Substring(0, 20)
                                                + "|" + Convert.ToString(current.EXCHCODE).Trim().PadRight(5).Substring(0, 5)
                                                + "|" + Convert.ToString(current.BOOKTYPE).Trim().PadRight(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.VALLAN).Trim().PadLeft(7)
                                                + "|" + Convert.ToString(current.ISINCODE).Trim().PadRight(12)
                                                + "|" + Convert.ToString(current.NDELQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NDELQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPHYSICALRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NRECTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NRECTOTAL))).Trim().PadLeft(11).Substring(0, 11)
                                                + "|" + Convert.ToString(current.NPHYSICALGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPAYTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPAYTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|";
                                        rowLine += "\r\n";
                                        this.WritetoFile(this.lnSameLine, rowLine);
                                        this.lnPlineno++;
                                    }
                                    // Blank line after each group; in this report it is added to
                                    // lnPlineno.
                                    this.WritetoFile(this.lnSameLine, "\r\n");
                                    this.lnPlineno++;

                                    // In this branch ExistsClientCode holds a scrip name, and it
                                    // is compared with the last row's client code.
                                    if (IsPageSkip && OOWNCODE != ExistsClientCode)
                                    {
                                        this.lnTotalRows();
                                        // A skip sets the page number back to 1 instead of
                                        // advancing it, so numbering restarts after each skipped
                                        // group.
                                        this.lnPageno = 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Groups are keyed on scrip code alone, in ascending order; the
                            // caption takes the scrip name from the group's first row.
                            var list = _listNotionalDeliveryEntity.OrderBy((Model.NotionalProfitLossDerEntity a) => a.CSCRIPCODE).
                                GroupBy((Model.NotionalProfitLossDerEntity a) => new
                                {
                                    CSCRIPCODE = a.CSCRIPCODE
                                }).ToList();

                            // Last scrip code in sort order.
                            if (list != null)
                                ExistsClientCode = list.Select(x => x.Key.CSCRIPCODE).LastOrDefault();

                            foreach (var grp in list)
                            {
                                // Matches the untrimmed scrip code exactly.
                                List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) =>
                                               (a.CSCRIPCODE.Equals(Convert.ToString(grp.Key.CSCRIPCODE)))).ToList<Model.NotionalProfitLossDerEntity>();

                                if (_listNotionalDeliveryEntity_.Count > 0)
                                {
                                    this.llBottomconfirmation = false;

                                    if (this.lnPlineno >= this.lnPgbreak)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = this.lnPageno + 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }

                                    string headerLine = string.Empty;
                                    headerLine = string.Format("SCR01P CODE:{0} SCRIP NAME: {1}", _listNotionalDeliveryEntity_[0].CSCRIPCODE, _listNotionalDeliveryEntity_[0].CSCRIPNAME);
                                    this.WritetoFile(this.lnSameLine, headerLine);
                                    this.lnPlineno = this.lnPlineno + 1;
                                    string OOWNCODE = string.Empty;

                                    foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                                    {
                                        this.llBottomconfirmation = false;

                                        OOWNCODE = current.OOWNCODE;

                                        if (this.lnPlineno >= this.lnPgbreak)
                                        {
                                            this.lnTotalRows();
                                            this.lnPageno = this.lnPageno + 1;
                                            PrintHeading_ClientWise(OptionType);
                                            this.lnPlineno = 16;
                                        }

                                        string rowLine = string.Empty;

                                        // Same row layout as the scrip-name branch, except
                                        // NRECTOTAL is cut to 10 characters.
                                        rowLine = "|" + current.OOWNCODE.Trim().PadRight(11).Substring(0, 10)
                                                + "|" + current.CCLIENTNAME.Trim().PadRight(20).Substring(0, 20)
                                                + "|" + Convert.ToString(current.EXCHCODE).Trim().PadRight(5).Substring(0, 5)
                                                + "|" + Convert.ToString(current.BOOKTYPE).Trim().PadRight(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.VALLAN).Trim().PadLeft(7)
                                                + "|" + Convert.ToString(current.ISINCODE).Trim().PadRight(12)
                                                + "|" + Convert.ToString(current.NDELQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NDELQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPHYSICALRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NRECTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NRECTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPHYSICALGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPAYTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPAYTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|";
                                        rowLine += "\r\n";
                                        this.WritetoFile(this.lnSameLine, rowLine);
                                        this.lnPlineno++;
                                    }
                                    this.WritetoFile(this.lnSameLine, "\r\n");
                                    this.lnPlineno++;

                                    // Here ExistsClientCode holds a scrip code, and it is compared
                                    // with the last row's client code.
                                    if (IsPageSkip && OOWNCODE != ExistsClientCode)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (OrderBy == "2")
                        {
                            // Non-MCX, ordered by client name: groups are keyed on the name only,
                            // in ascending order.
                            var list = _listNotionalDeliveryEntity.OrderBy((Model.NotionalProfitLossDerEntity a) => a.CCLIENTNAME).
                                GroupBy((Model.NotionalProfitLossDerEntity a) => new
                                {
                                    CCLIENTNAME = a.CCLIENTNAME
                                }).ToList();

                            // Last client name in sort order.
                            if (list != null)
                                ExistsClientCode = list.Select(x => x.Key.CCLIENTNAME).LastOrDefault();

                            foreach (var grp in list)
                            {
                                // Rows are reselected by trimmed client name, keeping their input
                                // order.
                                List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) =>
                                                   (a.CCLIENTNAME.Trim().Equals(Convert.ToString(grp.Key.CCLIENTNAME.Trim())))).ToList<Model.NotionalProfitLossDerEntity>();

                                if (_listNotionalDeliveryEntity_.Count > 0)
                                {
                                    this.llBottomconfirmation = false;

                                    if (this.lnPlineno >= this.lnPgbreak)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = this.lnPageno + 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                    string headerLine = string.Empty;
                                    // BSE captions show client code, name padded to 40, mobile
                                    // padded to 12 and branch code; other exchanges show code and
                                    // name only. Mobile must be non-null for BSE. The caption ends
                                    // with Environment.NewLine and adds one to lnPlineno.
                                    if (OptionType == "BSE")
                                        headerLine = string.Format("{0}| {1}| {2}| {3}", _listNotionalDeliveryEntity_[0].OOWNCODE, _listNotionalDeliveryEntity_[0].CCLIENTNAME.PadRight(40),
                                               _listNotionalDeliveryEntity_[0].Mobile.PadRight(12), _listNotionalDeliveryEntity_[0].BrCode) + Environment.NewLine;
                                    else
                                        headerLine = string.Format("{0}| {1}", _listNotionalDeliveryEntity_[0].OOWNCODE, _listNotionalDeliveryEntity_[0].CCLIENTNAME) + Environment.NewLine;
                                    this.WritetoFile(this.lnSameLine, headerLine);
                                    this.lnPlineno = this.lnPlineno + 1;
                                    string OOWNCODE = string.Empty;

                                    foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                                    {
                                        this.llBottomconfirmation = false;

                                        OOWNCODE = current.OOWNCODE;

                                        if (this.lnPlineno >= this.lnPgbreak)
                                        {
                                            this.lnTotalRows();
                                            this.lnPageno = this.lnPageno + 1;
                                            PrintHeading_ClientWise(OptionType);
                                            this.lnPlineno = 16;
                                        }
                                        string rowLine = string.Empty;
                                        // Scrip-oriented row: scrip code 10 and scrip name 20,
                                        // then the same exchange, book type, settlement, ISIN and
                                        // quantity columns as the MCX rows, with every quantity
                                        // cut to 10.
                                        rowLine = "|" + current.CSCRIPCODE.Trim().PadRight(11).Substring(0, 10)
                                                + "|" + current.CSCRIPNAME.Trim().PadRight(20).Substring(0, 20)
                                                + "|" + Convert.ToString(current.EXCHCODE).Trim().PadRight(5).Substring(0, 5)
                                                + "|" + Convert.ToString(current.BOOKTYPE).Trim().PadRight(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.VALLAN).Trim().PadLeft(7)
                                                + "|" + Convert.ToString(current.ISINCODE).Trim().PadRight(12)
                                                + "|" + Convert.ToString(current.NDELQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NDELQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPHYSICALRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NRECTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NRECTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPHYSICALGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NNSDLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NCDSLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|" + Convert.ToString(current.NPAYTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPAYTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                + "|";
                                        rowLine += "\r\n";
                                        this.WritetoFile(this.lnSameLine, rowLine);
                                        this.lnPlineno++;
                                    }
                                    this.WritetoFile(this.lnSameLine, "\r\n");
                                    this.lnPlineno++;

                                    // ExistsClientCode holds a client name in this branch, and it
                                    // is compared with the last row's client code.
                                    if (IsPageSkip && OOWNCODE != ExistsClientCode)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Default for non-MCX exchanges: rows are sorted and grouped by client
                            // code, so ExistsClientCode ends up as the last client code.
                            var list = _listNotionalDeliveryEntity.OrderBy((Model.NotionalProfitLossDerEntity a) => a.OOWNCODE).
                                GroupBy((Model.NotionalProfitLossDerEntity a) => new
                                {
                                    OOWNCODE = a.OOWNCODE
                                }).ToList();

                            if (list != null)
                                ExistsClientCode = list.Select(x => x.Key.OOWNCODE).LastOrDefault();

                            foreach (var grp in list)
                            {
                                // Matches the untrimmed client code exactly.
                                List<Model.NotionalProfitLossDerEntity> _listNotionalDeliveryEntity_ = _listNotionalDeliveryEntity.Where((Model.NotionalProfitLossDerEntity a) =>
                                               (a.OOWNCODE.Equals(Convert.ToString(grp.Key.OOWNCODE)))).ToList<Model.NotionalProfitLossDerEntity>();

                                if (_listNotionalDeliveryEntity_.Count > 0)
                                {
                                    this.llBottomconfirmation = false;

                                    if (this.lnPlineno >= this.lnPgbreak)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = this.lnPageno + 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }

                                    string headerLine = string.Empty;
                                    // Same caption choice as the client-name branch: BSE adds the
                                    // padded mobile number and branch code.
                                    if (OptionType == "BSE")
                                        headerLine = string.Format("{0}| {1}| {2}| {3}", _listNotionalDeliveryEntity_[0].OOWNCODE, _listNotionalDeliveryEntity_[0].CCLIENTNAME.PadRight(40),
                                               _listNotionalDeliveryEntity_[0].Mobile.PadRight(12), _listNotionalDeliveryEntity_[0].BrCode) + Environment.NewLine;
                                    else
                                        headerLine = string.Format("{0}| {1}", _listNotionalDeliveryEntity_[0].OOWNCODE, _listNotionalDeliveryEntity_[0].CCLIENTNAME) + Environment.NewLine;
                                    this.WritetoFile(this.lnSameLine, headerLine);
                                    this.lnPlineno = this.lnPlineno + 1;
                                    string OOWNCODE = string.Empty;

                                    foreach (Model.NotionalProfitLossDerEntity current in _listNotionalDeliveryEntity_)
                                    {
                                        this.llBottomconfirmation = false;

                                        OOWNCODE = current.OOWNCODE;

                                        if (this.lnPlineno >= this.lnPgbreak)
                                        {
                                            this.lnTotalRows();
                                            this.lnPageno = this.lnPageno + 1;
                                            PrintHeading_ClientWise(OptionType);
                                            this.lnPlineno = 16;
                                        }

                                        string rowLine = string.Empty;

                                        // Same scrip-oriented row as the client-name branch, so
                                        // client name and code appear only in the caption.
                                        rowLine = "|" + current.CSCRIPCODE.Trim().PadRight(11).Substring(0, 10)
                                                        + "|" + current.CSCRIPNAME.Trim().PadRight(20).Substring(0, 20)
                                                        + "|" + Convert.ToString(current.EXCHCODE).Trim().PadRight(5).Substring(0, 5)
                                                        + "|" + Convert.ToString(current.BOOKTYPE).Trim().PadRight(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.VALLAN).Trim().PadLeft(7)
                                                        + "|" + Convert.ToString(current.ISINCODE).Trim().PadRight(12)
                                                        + "|" + Convert.ToString(current.NDELQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NDELQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NPHYSICALRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NNSDLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NCDSLRECQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLRECQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NRECTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NRECTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NPHYSICALGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPHYSICALGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NNSDLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NNSDLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NCDSLGIVQTY == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NCDSLGIVQTY))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|" + Convert.ToString(current.NPAYTOTAL == 0 ? "" : Convert.ToString(string.Format("{0:##,##0.00}", current.NPAYTOTAL))).Trim().PadLeft(10).Substring(0, 10)
                                                        + "|";
                                        rowLine += "\r\n";
                                        this.WritetoFile(this.lnSameLine, rowLine);
                                        this.lnPlineno++;
                                    }
                                    this.WritetoFile(this.lnSameLine, "\r\n");
                                    this.lnPlineno++;

                                    // Every group except the last, whose client code equals
                                    // ExistsClientCode, is followed by a fresh heading with page
                                    // numbering back at 1. With clients A, B and C and IsPageSkip
                                    // set, skips follow A and B only.
                                    if (IsPageSkip && OOWNCODE != ExistsClientCode)
                                    {
                                        this.lnTotalRows();
                                        this.lnPageno = 1;
                                        PrintHeading_ClientWise(OptionType);
                                        this.lnPlineno = 16;
                                    }
                                }
                            }
                        }

                    }

                }
                // The writer is flushed and closed once, after every copy of the position report
                // has been written.
                this.SW.Flush();
                this.SW.Close();
            }

        }
    }
}
