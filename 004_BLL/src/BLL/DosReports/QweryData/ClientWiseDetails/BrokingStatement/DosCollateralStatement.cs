/*
 * Writes a fixed-width, paged collateral report, client by client, through the DosPrinting base
 * that Ledger extends. PrintBody drives it: for each copy it groups the rows by client code, then
 * prints a client header line, one detail line per row and a totals block from fn_BranchSummary.
 * Page state lives in inherited counters (lnPlineno, lnPageno, lnPgbreak); before each block
 * PrintBody checks whether the line count has reached the break and, if so, calls
 * f_Pagebreaknopoints and then f_Printheading and resets the count. PrintBody ends by closing SW,
 * so it must be the last call on a Ledger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Model;
using DAL;
using BLL;

namespace BLL.DosReports.QweryData.ClientWiseDetails.BrokingStatement
{
    /// <summary>
    /// Has no members besides its empty constructor and the nested Ledger class.
    /// </summary>
    public class DosCollateralStatement : BllDisposable
    {
        #region "=========================================[CONSTRUCTOR]================================================"

        #region "DosCollateralStatement:DosCollateralStatement"
        public DosCollateralStatement()
        {
        }
        #endregion

        #endregion

        public class Ledger : DosPrinting
        {
            #region "================================================[CONSTRUCTOR]================================================"

            #region "Ledger : Ledger()"
            /// <summary>
            /// The stored user supplies the run date in PrintBody and the IgnoreDecimal choice in
            /// fn_BranchSummary.
            /// </summary>
            public Ledger(modUser vCurrUserObj)
            {
                CurrUserObj = vCurrUserObj;
            }
            #endregion

            #endregion

            #region "================================================[PROPERTY]=================================================="

            #region "Ledger:CurrUserObj :  Logged In User"
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private modUser CurrUserObj { get; set; }
            #endregion

            #region "Ledger:TotalExchPerClient :  TotalExchPerClient"
            /// <summary>
            /// Set by the caller; when it is above 1, each client gets a second totals block after
            /// the first.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Int32 TotalExchPerClient { get; set; }
            #endregion

            /// <summary>
            /// Number of distinct client codes in the current copy; PrintBody compares its running
            /// client count against it so the optional page skip never follows the last client.
            /// </summary>
            private Int32 m_iddlcounter = 0;

            #endregion

            #region "======================================== MAIN :: [PrintBody]========================================"
            /// <summary>
            /// Rows need not be sorted by client: each client's rows are collected from the whole
            /// list, and clients print in the order their codes first appear.
            /// </summary>
            public void PrintBody(List<CollatStatementSC> _listCollatStateEntity, string ClientCode, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode)
            {
                Int32 lnCount = 0;
                // A page holds 45 counted lines; every break check compares lnPlineno against
                // this.
                lnPgbreak = 45;

                //=========================[  BIRT Variables(Report Selection)  ]=========================
                GetOptionSelect(false, "");
                GetRundate(CurrUserObj);

                for (int i = 0; i <= tnTotcopies - 1; i++)
                {
                    //=======================[ Start of Report ]========================
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;

                    //=======================[ Heading Printing ]========================
                    f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);

                    // GroupBy keeps first-appearance order, so rows coded B, A, B give two groups,
                    // B then A.
                    var grp = _listCollatStateEntity.GroupBy(t => new { t.CCLIENTCODE }).Select(t => t.Key);
                    m_iddlcounter = grp.Count();

                    foreach (var _grp in grp)
                    {
                        lnCount++;
                        // Rows are picked by client code, each code once, whatever names its rows
                        // carry.
                        var curListBranch = _listCollatStateEntity.Where(t => t.CCLIENTCODE.Equals(Convert.ToString(_grp.CCLIENTCODE))).ToList();

                        if (curListBranch.Count == 0)
                            continue;
                        if (curListBranch.Count > 0)
                        {
                            llBottomconfirmation = false;
                            // Checked before the client header so the header does not start below
                            // the break.
                            if (lnPlineno >= lnPgbreak)
                            {
                                f_Pagebreaknopoints();
                                lnPageno += 1;
                                f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                // The count is set outright after a new heading, replacing the 8
                                // that f_Printheading added.
                                lnPlineno = 17;
                            }

                            // Name and term code come from the client's first row only; the header
                            // is counted as two lines.
                            string lcLine = String.Format("CLIENT : {0}  -  {1}  -  {2}", curListBranch[0].CCLIENTCODE, curListBranch[0].CCLIENTNAME, curListBranch[0].CTERMCODE);
                            WritetoFile(lnSameLine, lcLine);
                            lnPlineno = lnPlineno + 2;

                            foreach (CollatStatementSC _objEntity in curListBranch)
                            {
                                //--------------------------In Detals-----------------------------
                                llBottomconfirmation = false;
                                if (lnPlineno >= lnPgbreak)
                                {
                                    f_Pagebreaknopoints();
                                    lnPageno = lnPageno + 1;
                                    f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                    lnPlineno = 16;
                                }

                                // Any report selection other than "01" prefixes each detail line
                                // with the condensed-mode code.
                                string lcMode = tcReportselect != "01" ? lcCondensemode : "";      //----------------   Condensed Mode -------------
                                //----------------------in wrted details--------------------

                                string _lcLine = "";
                                // Each text column is padded and then cut to an exact width, so
                                // longer values are truncated: an exchange code of "ABCDEF" prints
                                // as "ABCD", and "NS" prints as "NS" plus two spaces. Amounts are
                                // right-aligned in 15 characters with two decimals and group
                                // separators, and a zero amount prints as blanks.
                                _lcLine = lcMode +
                                             _objEntity.EXCHCODE.Trim().PadRight(4).Substring(0, 4) +
                                   "  " +       _objEntity.BOOKTYPE.Trim().PadRight(15).Substring(0, 15) +
                                   "  " +       _objEntity.COLRECDATE.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) +
                                   "  " +       _objEntity.INSTRUMENTTYPE.Trim().PadRight(25).Substring(0, 25) +
                                   "  " +       _objEntity.INSTNUMBER.Trim().PadRight(20).Substring(0, 20) +
                                   "  " +       _objEntity.ISSUEBANK.Trim().PadRight(20).Substring(0, 20) +
                                   "  " + Convert.ToString(_objEntity.COLLVALUE == 0 ? "" : Convert.ToString(String.Format("{0:#,##,##,##,##,##,##,##,##0.00}", _objEntity.COLLVALUE))).Trim().PadLeft(15).Substring(0, 15) +
                                   "  " + Convert.ToString(_objEntity.ESTVALUE == 0 ? "" : Convert.ToString(String.Format("{0:#,##,##,##,##,##,##,##,##0.00}", _objEntity.ESTVALUE))).Trim().PadLeft(15).Substring(0, 15) +
                                   "  " +       _objEntity.INSTDATE.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) +
                                   "  " +       _objEntity.EXPIRYDATE.ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + "  ";
                                _lcLine += "";

                                WritetoFile(lnSameLine, _lcLine);
                                lnPlineno += 1;
                            }
                            // This blank line is not added to lnPlineno.
                            WritetoFile(lnSameLine, "");
                            if (lnPlineno >= lnPgbreak)
                            {
                                f_Pagebreaknopoints();
                                lnPageno = lnPageno + 1;
                                f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                lnPlineno = 16;
                            }
                            // Prints the totals for this client's rows; it adds two to the line
                            // count, or one if the page is already full after the opening rule.
                            fn_BranchSummary(curListBranch);

                            if (lnPlineno >= lnPgbreak)
                            {
                                f_Pagebreaknopoints();
                                lnPageno = lnPageno + 1;
                                f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                lnPlineno = 16;
                            }

                            if (lnPlineno >= lnPgbreak)
                            {
                                f_Pagebreaknopoints();
                                lnPageno = lnPageno + 1;
                                f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                lnPlineno = 16;
                            }
                        }
                        if (lnPlineno >= lnPgbreak)
                        {
                            f_Pagebreaknopoints();
                            lnPageno = lnPageno + 1;
                            f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                            lnPlineno = 16;
                        }
                        // The second block sums the same rows as the first, so its totals repeat
                        // them.
                        if (TotalExchPerClient > 1)
                        {
                            fn_BranchSummary(curListBranch, true);
                        }

                        // A forced page break between clients happens only when tnPageskip is 1,
                        // and it never happens after the last client.
                        if (lnCount < m_iddlcounter)                                                //---Page Break
                        {
                            if (tnPageskip == 1)
                            {
                                f_Pagebreaknopoints();
                                lnPageno = lnPageno + 1;
                                f_Printheading(tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode);
                                lnPlineno = 16;
                            }
                        }
                    }

                    // The end marker follows a 156-character rule, matching the report width used
                    // everywhere else.
                    WritetoFile(1, new String('-', 156) + "*** End of Report ***");
                }

                // Flushing and closing after all copies means nothing can be written through SW
                // once PrintBody returns.
                SW.Flush();
                SW.Close();
            }
            #endregion


            /// <summary>
            /// Builds the page heading and passes it to GetHeading at a width of 156, then counts
            /// the heading as 8 lines.
            /// </summary>
            private void f_Printheading(DateTime _fromdate, DateTime _todate, string _tcStatus, string _tcExchange)
            {
                lcReportnumber = "EXC247";
                lcDataHeading = string.Empty;
                lcReportHeading = "Client Wise(Collateral) Details Report";
                // Placeholders are used out of order, so the text reads "As On <from>-<to>
                // (<status>)   Exchange <exchange>".
                lcReportHeading = lcReportHeading + String.Format(" As On  {0}-{1}   ({3})   Exchange {2}", _fromdate.ToString("dd/MM/yyyy"), _todate.ToString("dd/MM/yyyy"), _tcExchange, _tcStatus);

                // Any selection other than "01" adds the 12-characters-per-inch and condensed
                // codes, to both the report heading and the start of the column heading.
                if (tcReportselect != "01")
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading ?? "";

                if (tcReportselect != "01")
                    lcDataHeading = lcCpi12 + lcCondensemode;

                lcDataHeading = lcDataHeading + "Trm Exch Bok Type        CollNo         CollDate       Inst No            ClientCode    ";

                lcDateFrom = null;
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, false, true, false, false);
                // PrintBody overwrites this count with 16 or 17 after a page break; only the first
                // heading of a copy keeps the value 8.
                lnPlineno = lnPlineno + 8;
            }

            /// <summary>
            /// Prints a rule, one double-struck line with the collateral and estimated totals, and
            /// a closing rule; _chkSet does not change the output.
            /// </summary>
            private void fn_BranchSummary(List<CollatStatementSC> _listBranchwise, bool _chkSet = false)
            {
                Double ldTotalcoll1 = _listBranchwise.Select(t => t.COLLVALUE).Sum();
                Double ldTotalcoll2 = _listBranchwise.Select(t => t.ESTVALUE).Sum();
                // Sums are rounded to two places before the zero test, so a total that rounds to
                // 0.00 prints as blanks.
                Double lnTotallcoll1 = Math.Round(ldTotalcoll1, 2);
                Double lnTotallcoll2 = Math.Round(ldTotalcoll2, 2);

                string lcLine = "";
                WritetoFile(1, new String('-', 156)); lnPlineno++;

                lcLine = lcLine + lcDoubstrikestart;
                lcLine += "COLLATERAL TOTAL................................................................................................   ";
                // With IgnoreDecimal, the total is rounded to a whole number using the default
                // to-even rounding of Math.Round, so 2.5 prints 2 and 3.5 prints 4; otherwise it
                // keeps two decimals. The value is right-aligned in 105 characters, which places
                // it after the label.
                lcLine += Convert.ToString(lnTotallcoll1 == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(lnTotallcoll1)).PadLeft(105).Substring(0, 105) : String.Format("{0:#,##,##,##,##,##,##,##,##0.00}", lnTotallcoll1)).PadLeft(105).Substring(0, 105);
                lcLine += Convert.ToString(lnTotallcoll2 == 0 ? "" : CurrUserObj.IgnoreDecimal ? Convert.ToString(Math.Round(lnTotallcoll2)).PadLeft(15).Substring(0, 15) : String.Format("{0:#,##,##,##,##,##,##,##,##0.00}", lnTotallcoll2)).PadLeft(15).Substring(0, 15);
                lcLine = lcLine + lcDoubstrikeend + "";

                WritetoFile(lnSameLine, lcLine);
                // When the page is already full, the closing rule is left out and PrintBody's next
                // check starts a new page.
                if (lnPlineno >= lnPgbreak)
                    return;

                WritetoFile(1, new String('-', 156)); lnPlineno++;
            }

            /// <summary>
            /// Breaks the page at the report's 156-character width.
            /// </summary>
            private void f_Pagebreaknopoints()
            {
                GetPageBreak(lcPrintLine, 156, true);
            }


        }


    }
}
