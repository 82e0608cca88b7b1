/*
 * Renders a fixed-width text report of ledger balances from a DataTable, with one of five layouts
 * picked by the inherited lcReportNo code (ctr_ldg, ctr_mtdr, sel_sett, sch_stam, sel_glemp).
 * PrintBody is the entry point. It renames the table's key columns to a common lcDate/lcName pair.
 * Then, for each requested copy, it writes a page heading through FirstPage, one padded line per
 * row, and two closing totals lines. Running sums of eight numeric columns live in fields that all
 * three methods share, so NextPage can print a page-end total and FirstPage a carried-forward
 * total on each new page. All output goes through inherited members (WritetoFile, GetHeading,
 * GetPageBreak, SW), and SW is closed when PrintBody ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

/// <summary>
/// Outer container with only an empty constructor; the report logic is in the nested Ledger class.
/// </summary>
public class ClientBrok
{
    public ClientBrok() { }

    /// <summary>
    /// Ledger report writer: it inherits paging counters, filter fields and output methods from
    /// DosPrinting and adds the row layout and totals for the five report codes handled in
    /// PrintBody.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// User object handed to GetRundate at the start of each PrintBody call.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Width in characters of every dashed separator line, also passed to GetHeading and
        /// GetPageBreak; PrintBody sets it to 107, 108 or 179 from the report code and leaves it
        /// unchanged for any other code.
        /// </summary>
        public int lcNewLine = 0;
        /// <summary>
        /// Second closing totals line, built only after all rows of a copy have been written and
        /// reset to empty at the start of each copy.
        /// </summary>
        public string lcPrintLine1 = string.Empty;

        /// <summary>
        /// Running sums, reset per copy and added to for every row. The names do not match their
        /// sources: Exch takes Totsoldqty, Zone Totsoldvalue, Reg Totbuyqty, Br Totbuyvalue, Prod
        /// Curbalqty, Tran Secmargin, Book Curbaldays and Firm Incdecprcnt.
        /// </summary>
        double lnExchtotqty = 0.00;
        double lnExchtotval = 0.00;
        double lnZonetotqty = 0.00;
        double lnZonetotval = 0.00;

        /// <summary>
        /// Each ...totqty field and its ...totval partner get the same column added, so both hold
        /// the same sum; the qty fields feed the page totals and the first closing line, and the
        /// val fields feed only the second closing line.
        /// </summary>
        double lnRegtotqty = 0.00;
        double lnRegtotval = 0.00;
        double lnBrtotqty = 0.00;
        double lnBrtotval = 0.00;
        double lnProdtotqty = 0.00;
        double lnProdtotval = 0.00;
        double lnTrantotqty = 0.00;
        double lnTrantotval = 0.00;
        double lnBooktotqty = 0.00;
        double lnBooktotval = 0.00;
        double lnFirmtotqty = 0.00;
        double lnFirmtotval = 0.00;


        public void PrintBody(DataTable loDataTable)
        {
            // Renames the report's key columns to lcDate and lcName so the row loop reads one pair
            // of names for every layout. This changes the caller's table, so a table already
            // renamed by an earlier call no longer has the original column: the lookup returns
            // null and setting ColumnName throws.
            if (lcReportNo == "ctr_ldg")
            {
                lcNewLine = 107;
                loDataTable.Columns["Settledate"].ColumnName = "lcDate";
            }

            else if (lcReportNo == "sel_sett" || lcReportNo == "sch_stam")
            {
                // sel_sett and sch_stam share one key mapping: Bookname becomes lcDate and Name
                // becomes lcName.
                lcNewLine = 179;
                loDataTable.Columns["Bookname"].ColumnName = "lcDate";
                loDataTable.Columns["Name"].ColumnName = "lcName";
            }

            else if (lcReportNo == "sel_glemp")
            {
                // For sel_glemp the group name becomes lcDate and the group code becomes lcName;
                // Employeename keeps its own name and is read directly in the row loop.
                lcNewLine = 179;
                loDataTable.Columns["Groupname"].ColumnName = "lcDate";
                loDataTable.Columns["Groupcode"].ColumnName = "lcName";
            }

            else if (lcReportNo == "ctr_mtdr")
            {
                lcNewLine = 108;
                loDataTable.Columns["Sddate"].ColumnName = "lcDate";
            }

            // Fixed-width key text that starts each data line, rebuilt for every row in the
            // branches below.
            string lcDate = string.Empty;

            // Both inherited setup calls run once per PrintBody, before any copy is written.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            // One full pass per copy: every counter and total is reset, so each copy is a
            // standalone report with its own page numbers and sums.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                lnExchtotqty = 0.00;
                lnExchtotval = 0.00;
                lnZonetotqty = 0.00;
                lnZonetotval = 0.00;
                lnRegtotqty = 0.00;
                lnRegtotval = 0.00;
                lnBrtotqty = 0.00;
                lnBrtotval = 0.00;
                lnProdtotqty = 0.00;
                lnProdtotval = 0.00;
                lnTrantotqty = 0.00;
                lnTrantotval = 0.00;
                lnBooktotqty = 0.00;
                lnBooktotval = 0.00;
                lnFirmtotqty = 0.00;
                lnFirmtotval = 0.00;
                lcPrintLine1 = string.Empty;
                // Cleared before FirstPage so the check below sees only what the heading code of
                // this copy sets.
                tnPageskip = 0;
                FirstPage(tcClientcode, tcClientName, tcBrCode);

                // When tnPageskip comes back as 1, the line and page counters go back to their
                // starting values, replacing the line count FirstPage left.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // Rows print in the table's order with no sorting or grouping here; an empty table
                // still yields the heading and the closing totals, with every sum shown as blank.
                foreach (DataRow loDatarow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;

                    // Page break: once the line counter reaches lnPgbreak, NextPage closes the
                    // page with the running totals, the page number rises, and FirstPage writes
                    // the new heading. Because lnPageno is then at least 2, FirstPage also writes
                    // the carried-forward totals. The row that triggered the break is printed on
                    // the new page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lcReportNo == "ctr_ldg" || lcReportNo == "ctr_mtdr")
                        {
                            // The ctr_mtdr key holds a date, which is parsed and passed on as
                            // dd/MM/yyyy; a cell that Convert.ToDateTime cannot parse throws here.
                            if (lcReportNo == "ctr_mtdr" && (loDatarow["lcDate"] != null))
                            {
                                var dateobj = Convert.ToDateTime(loDatarow["lcDate"].ToString());
                                NextPage(dateobj.ToString("dd/MM/yyyy"), "", "");
                                lnPageno = lnPageno + 1;

                                var dateobj2 = Convert.ToDateTime(loDatarow["lcDate"].ToString());
                                FirstPage(dateobj2.ToString("dd/MM/yyyy"), "", "");
                            }
                            else
                            {
                                NextPage(loDatarow["lcDate"].ToString(), "", "");
                                lnPageno = lnPageno + 1;
                                FirstPage(loDatarow["lcDate"].ToString(), "", "");
                            }
                        }

                        else if (lcReportNo == "sel_sett" || lcReportNo == "sch_stam")
                        {
                            NextPage(loDatarow["lcDate"].ToString(), loDatarow["lcName"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            FirstPage(loDatarow["lcDate"].ToString(), loDatarow["lcName"].ToString(), "");
                        }

                        else if (lcReportNo == "sel_glemp")
                        {
                            NextPage(loDatarow["lcDate"].ToString(), loDatarow["lcName"].ToString(), "");
                            lnPageno = lnPageno + 1;
                            FirstPage(loDatarow["lcDate"].ToString(), loDatarow["lcName"].ToString(), "");
                        }
                    }

                    // Builds the key part of the line. For ctr_ldg and ctr_mtdr it is cut or
                    // padded to exactly 8 characters, so the number columns start at the same
                    // position on every line.
                    if (lcReportNo == "ctr_ldg" || lcReportNo == "ctr_mtdr")
                    {

                        // For ctr_mtdr the date is rewritten as yyyy-MM-dd, ten characters, and
                        // the Substring keeps only the first eight of them.
                        if (lcReportNo == "ctr_mtdr" && (loDatarow["lcDate"] != null))
                        {
                            var dateobj = Convert.ToDateTime(loDatarow["lcDate"].ToString());
                            lcDate = dateobj.ToString("yyyy-MM-dd").Trim().PadRight(8).Substring(0, 8);
                        }

                        else
                        {
                            if (!String.IsNullOrWhiteSpace(loDatarow["lcDate"].ToString()))
                                lcDate = loDatarow["lcDate"].ToString().Trim().PadRight(8).Substring(0, 8);
                            else
                                lcDate = loDatarow["lcDate"].ToString().Trim().PadRight(8).Substring(0, 8);
                        }
                    }

                    else if (lcReportNo == "sel_sett" || lcReportNo == "sch_stam")
                    {
                        if (lcReportNo == "sel_sett")
                        {
                            // sel_sett key: 10 characters, a bar, then 43 characters of name, 54
                            // characters in all; longer values are cut and shorter ones are padded
                            // with spaces.
                            lcDate = loDatarow["lcDate"].ToString().Trim().PadRight(10).Substring(0, 10) + "|" + loDatarow["lcName"].ToString().Trim().PadRight(43).Substring(0, 43);
                        }
                        else
                        {
                            // sch_stam uses the same layout with a 13-character first field, 57
                            // characters in all.
                            lcDate = loDatarow["lcDate"].ToString().Trim().PadRight(13).Substring(0, 13) + "|" + loDatarow["lcName"].ToString().Trim().PadRight(43).Substring(0, 43);
                        }
                    }

                    else if (lcReportNo == "sel_glemp")
                    {
                        // sel_glemp key: 6-character group code, bar, 20-character employee name,
                        // bar, 15-character group name, 43 characters in all.
                        lcDate = loDatarow["lcName"].ToString().Trim().PadRight(6).Substring(0, 6) + "|" + loDatarow["Employeename"].ToString().Trim().PadRight(20).Substring(0, 20) + "|" + loDatarow["lcDate"].ToString().Trim().PadRight(15).Substring(0, 15);
                    }

                    string lcQty = string.Empty;

                    // Each number is shown with thousands commas in the invariant culture and with
                    // no decimals, and zero is shown as blank; for example 1234567.6 becomes
                    // 1,234,568 and -2500 becomes -2,500.
                    if (Convert.ToDouble(loDatarow["Totsoldqty"]) == 0)
                        lcQty = "";
                    else lcQty = Convert.ToDouble(loDatarow["Totsoldqty"]).ToString("###,###,###", CultureInfo.InvariantCulture);

                    string lcValue = string.Empty;
                    if (Convert.ToDouble(loDatarow["Totsoldvalue"]) == 0)
                        lcValue = "";
                    else lcValue = Convert.ToDouble(loDatarow["Totsoldvalue"]).ToString("###,###,###", CultureInfo.InvariantCulture);


                    string llQty = string.Empty;
                    if (Convert.ToDouble(loDatarow["Totbuyqty"]) == 0)
                        llQty = "";
                    else llQty = Convert.ToDouble(loDatarow["Totbuyqty"]).ToString("###,###,###", CultureInfo.InvariantCulture);

                    string llValue = string.Empty;
                    if (Convert.ToDouble(loDatarow["Totbuyvalue"]) == 0)
                        llValue = "";
                    else llValue = Convert.ToDouble(loDatarow["Totbuyvalue"]).ToString("###,###,###", CultureInfo.InvariantCulture);


                    // Curbalqty, Secmargin, Curbaldays and Incdecprcnt follow the same rule,
                    // including the rounding to whole numbers, so a value such as 12.5 prints as
                    // 13.
                    string dQty = string.Empty;
                    if (Convert.ToDouble(loDatarow["Curbalqty"]) == 0)
                        dQty = "";
                    else dQty = Convert.ToDouble(loDatarow["Curbalqty"]).ToString("###,###,###", CultureInfo.InvariantCulture);

                    string dValue = string.Empty;
                    if (Convert.ToDouble(loDatarow["Secmargin"]) == 0)
                        dValue = "";
                    else dValue = Convert.ToDouble(loDatarow["Secmargin"]).ToString("###,###,###", CultureInfo.InvariantCulture);


                    string dcQty = string.Empty;
                    if (Convert.ToDouble(loDatarow["Curbaldays"]) == 0)
                        dcQty = "";
                    else dcQty = Convert.ToDouble(loDatarow["Curbaldays"]).ToString("###,###,###", CultureInfo.InvariantCulture);

                    string dcValue = string.Empty;
                    if (Convert.ToDouble(loDatarow["Incdecprcnt"]) == 0)
                        dcValue = "";
                    else dcValue = Convert.ToDouble(loDatarow["Incdecprcnt"]).ToString("###,###,###", CultureInfo.InvariantCulture);


                    // The eight number strings are right-aligned after the key, with widths set
                    // per layout; PadLeft never cuts, so a value longer than its width pushes
                    // every later column to the right.
                    string lcData = string.Empty;

                    if (lcReportNo == "sel_sett" || lcReportNo == "sch_stam")
                    {
                        // sel_sett and sch_stam number widths add up to 122, giving lines of 176
                        // characters with the 54-character key and 179 with the 57-character key.
                        lcData = lcDate + lcQty.PadLeft(18) + lcValue.PadLeft(15) + llQty.PadLeft(15) + llValue.PadLeft(14) + dQty.PadLeft(17) + dValue.PadLeft(13) + dcQty.PadLeft(14) + dcValue.PadLeft(16) + "";
                    }

                    else if (lcReportNo == "sel_glemp")
                    {
                        // sel_glemp number widths add up to 133, which with the 43-character key
                        // gives 176 characters.
                        lcData = lcDate + lcQty.PadLeft(15) + lcValue.PadLeft(17) + llQty.PadLeft(16) + llValue.PadLeft(16) + dQty.PadLeft(20) + dValue.PadLeft(15) + dcQty.PadLeft(16) + dcValue.PadLeft(18) + "";
                    }

                    else
                    {
                        // ctr_ldg, ctr_mtdr and any other code use widths that add up to 98, so
                        // with the 8-character key a line is 106 characters.
                        lcData = lcDate + lcQty.PadLeft(10) + lcValue.PadLeft(12) + llQty.PadLeft(13) + llValue.PadLeft(10) + dQty.PadLeft(15) + dValue.PadLeft(11) + dcQty.PadLeft(12) + dcValue.PadLeft(15) + "";
                    }

                    WritetoFile(lnSameLine, lcData);

                    // The sums add the raw values, not the rounded text, so a total can differ
                    // from the sum of the printed numbers: two rows of 1.4 each print as 1, but
                    // their total of 2.8 prints as 3.
                    lnExchtotqty += Convert.ToDouble(loDatarow["Totsoldqty"]);
                    lnExchtotval += Convert.ToDouble(loDatarow["Totsoldqty"]);
                    lnZonetotqty += Convert.ToDouble(loDatarow["Totsoldvalue"]);
                    lnZonetotval += Convert.ToDouble(loDatarow["Totsoldvalue"]);
                    lnRegtotqty += Convert.ToDouble(loDatarow["Totbuyqty"]);
                    lnRegtotval += Convert.ToDouble(loDatarow["Totbuyqty"]);
                    lnBrtotqty += Convert.ToDouble(loDatarow["Totbuyvalue"]);
                    lnBrtotval += Convert.ToDouble(loDatarow["Totbuyvalue"]);
                    lnProdtotqty += Convert.ToDouble(loDatarow["Curbalqty"]);
                    lnProdtotval += Convert.ToDouble(loDatarow["Curbalqty"]);
                    lnTrantotqty += Convert.ToDouble(loDatarow["Secmargin"]);
                    lnTrantotval += Convert.ToDouble(loDatarow["Secmargin"]);
                    lnBooktotqty += Convert.ToDouble(loDatarow["Curbaldays"]);
                    lnBooktotval += Convert.ToDouble(loDatarow["Curbaldays"]);
                    lnFirmtotqty += Convert.ToDouble(loDatarow["Incdecprcnt"]);
                    lnFirmtotval += Convert.ToDouble(loDatarow["Incdecprcnt"]);


                    // The counter rises after the row is written, so the row that finds it already
                    // at lnPgbreak is the first one on the next page.
                    lnPlineno = lnPlineno + 1;
                }

                // Closing totals for the copy. lcPrintLine starts with "Total:" and the Exch sum;
                // lcPrintLine1 was reset to empty, so it begins with a bar and then the matching
                // val sum.
                if (lcReportNo == "ctr_ldg" || lcReportNo == "ctr_mtdr")
                {
                    lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(10);
                    lcPrintLine1 = lcPrintLine1 + "|" + Convert.ToString(lnExchtotval == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotval)).PadLeft(10);
                }
                else if (lcReportNo == "sel_sett")
                {
                    lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(58);
                    lcPrintLine1 = lcPrintLine1 + "|" + Convert.ToString(lnExchtotval == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotval)).PadLeft(59);
                }
                else if (lcReportNo == "sch_stam")
                {
                    lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(67);
                    lcPrintLine1 = lcPrintLine1 + "|" + Convert.ToString(lnExchtotval == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotval)).PadLeft(67);
                }
                else if (lcReportNo == "sel_glemp")
                {
                    // sel_glemp formats without the zero test; a custom format made only of #
                    // placeholders already gives an empty string for zero.
                    lcPrintLine = "Total:" + lnExchtotqty.ToString("###,###,###", CultureInfo.InvariantCulture).PadLeft(50);
                    lcPrintLine1 = "|" + lnExchtotval.ToString("###,###,###", CultureInfo.InvariantCulture).PadLeft(44);
                }

                // Separator above the totals, lcNewLine dashes wide.
                WritetoFile(1, new string('-', lcNewLine));


                // Appends the other seven qty sums. sel_sett, sel_glemp and the default layout put
                // a bar before the Tran sum; sch_stam does not.
                if (lcReportNo == "sel_sett")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(15) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(16) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(19) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(13) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(16) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(16);
                }
                else if (lcReportNo == "sel_glemp")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(17) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(16) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(22) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(14) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(16) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(18);
                }
                else if (lcReportNo == "sch_stam")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(15) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(15) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(18) + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(12) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(14) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(16);
                }
                else
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(12) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(13) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(10) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(15) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(10) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(12) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(15);

                }

                // First closing line, then a double separator before the second closing line.
                WritetoFile(1, lcPrintLine);

                WritetoFile(1, new string('-', lcNewLine));
                WritetoFile(1, new string('-', lcNewLine));


                // Second closing line from the val sums; they match the qty sums, but the spacing
                // differs from the first line.
                if (lcReportNo == "sel_sett")
                {
                    lcPrintLine1 = lcPrintLine1 + Convert.ToString(lnZonetotval == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotval)).PadLeft(15) + Convert.ToString(lnRegtotval == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotval)).PadLeft(15) + Convert.ToString(lnBrtotval == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotval)).PadLeft(13) + Convert.ToString(lnProdtotval == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotval)).PadLeft(17) + "|" + Convert.ToString(lnTrantotval == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotval)).PadLeft(12) + Convert.ToString(lnBooktotval == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotval)).PadLeft(15) + Convert.ToString(lnFirmtotval == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotval)).PadLeft(15);
                }
                else if (lcReportNo == "sch_stam")
                {
                    lcPrintLine1 = lcPrintLine1 + Convert.ToString(lnZonetotval == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotval)).PadLeft(15) + Convert.ToString(lnRegtotval == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotval)).PadLeft(15) + Convert.ToString(lnBrtotval == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotval)).PadLeft(14) + Convert.ToString(lnProdtotval == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotval)).PadLeft(17) + "|" + Convert.ToString(lnTrantotval == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotval)).PadLeft(12) + Convert.ToString(lnBooktotval == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotval)).PadLeft(14) + Convert.ToString(lnFirmtotval == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotval)).PadLeft(16);
                }
                else if (lcReportNo == "sel_glemp")
                {
                    lcPrintLine1 = lcPrintLine1 + Convert.ToString(lnZonetotval == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotval)).PadLeft(17) + Convert.ToString(lnRegtotval == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotval)).PadLeft(16) + Convert.ToString(lnBrtotval == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotval)).PadLeft(14) + Convert.ToString(lnProdtotval == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotval)).PadLeft(22) + "|" + Convert.ToString(lnTrantotval == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotval)).PadLeft(14) + Convert.ToString(lnBooktotval == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotval)).PadLeft(16) + Convert.ToString(lnFirmtotval == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotval)).PadLeft(18);
                }
                else
                {
                    lcPrintLine1 = lcPrintLine1 + Convert.ToString(lnZonetotval == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotval)).PadLeft(12) + Convert.ToString(lnRegtotval == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotval)).PadLeft(13) + Convert.ToString(lnBrtotval == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotval)).PadLeft(10) + Convert.ToString(lnProdtotval == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotval)).PadLeft(15) + "|" + Convert.ToString(lnTrantotval == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotval)).PadLeft(10) + Convert.ToString(lnBooktotval == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotval)).PadLeft(12) + Convert.ToString(lnFirmtotval == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotval)).PadLeft(15);
                }

                // Written after the double separator, so the two closing totals lines are kept
                // apart by two dashed lines.
                WritetoFile(1, lcPrintLine1);

                // The end marker follows the separator on the same line, then lcInitstring1
                // finishes the copy.
                WritetoFile(1, new string('-', lcNewLine) + "[END OF REPORT]");
                WritetoFile(1, lcInitstring1);
            }
            // SW is flushed and closed once, after the last copy, which ends this Ledger's output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Writes a page heading through the inherited GetHeading, adds a carried-forward totals
        /// line from page 2 on, then resets the line counter. As a side effect it also fills empty
        /// filter fields with default labels, and these stay set after the call.
        /// </summary>
        private void FirstPage(string lcFirstPageData1, string lcFirstPageData2, string lcFirstPageData3)
        {
            string lcSettlementrange = string.Empty;

            // Empty filter codes become display labels. These are field writes, so later pages and
            // copies see the label and not the empty string. Exchange gets ALL without the leading
            // space the others get, and transaction type gets BOTH.
            if (tcExchangecode == string.Empty) tcExchangecode = "ALL"; else tcExchangecode = tcExchangecode;
            if (tcBooktypecode == string.Empty) tcBooktypecode = " ALL"; else tcBooktypecode = tcBooktypecode;
            if (tcZonecode == string.Empty) tcZonecode = " ALL"; else tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty) tcRegioncode = " ALL"; else tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty) tcBranchcode = " ALL"; else tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty) tcProductcode = " ALL"; else tcProductcode = tcProductcode;
            if (tcTransactioncode == string.Empty) tcTransactioncode = "BOTH"; else tcTransactioncode = tcTransactioncode;

            // The settlement range line is added only when an exchange code was given; an empty
            // code became ALL just above, so it leaves the range out.
            if (tcExchangecode != "ALL")
            {
                lcSettlementrange = "\nSettlement Range   : " + tnSettleFrom.ToString() + " To " + tnSettleTo.ToString();
            }

            string lcReportNo1 = string.Empty;

            // Heading text and format tag for each report; sel_sett and sch_stam take both from
            // Reports.StringTable by numeric key. The tag is not printed on its own but is
            // inserted into the column heading below.
            if (lcReportNo == "ctr_ldg")
            {
                lcReportHeading = "CONTRACT NOTE WISE LEDGER BALANCES (REGULAR AREA)";
                lcReportNo1 = "(FORMAT-LD38.2)";
            }
            else if (lcReportNo == "sel_sett")
            {
                lcReportHeading = Reports.StringTable.Get(925772);
                lcReportNo1 = Reports.StringTable.Get(925873);
            }
            else if (lcReportNo == "sel_glemp")
            {
                lcReportHeading = "EMPLOYEE GROUP WISE LEDGER BALANCES (REGULAR AREA)";
                lcReportNo1 = "(FORMAT-LD44)";
            }
            else if (lcReportNo == "ctr_mtdr")
            {
                lcReportHeading = "MONTH WISE LEDGER BALANCES (REGULAR AREA)";
                lcReportNo1 = "(FORMAT-LD40.2)";
            }
            else if (lcReportNo == "sch_stam")
            {
                lcReportHeading = Reports.StringTable.Get(925994);
                lcReportNo1 = Reports.StringTable.Get(926093);
            }

            // The report number label shows the raw code, for example "REPORT NO : sel_sett".
            lcReportnumber = "REPORT NO : " + lcReportNo;

            // The column heading is built in two steps: a prefix with the SELL group, then the
            // format tag and the BUY, DIFFERENCE and OUTSTANDING groups; the final else covers any
            // code not listed.
            if (lcReportNo == "ctr_ldg" || lcReportNo == "ctr_mtdr")
            {
                lcDataHeading = "---------------" + "|----------- SELL ------------|";
            }
            if (lcReportNo == "sel_sett")
            {
                lcDataHeading = "                         |----------- SELL ------------|";
            }
            if (lcReportNo == "sch_stam")
            {
                lcDataHeading = "              |----------- SELL ------------|";
            }
            if (lcReportNo == "sel_glemp")
            {
                lcDataHeading = "                           |----------- SELL ------------|";
            }


            if (lcReportNo == "sel_sett")
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|------ BUY ------|-------- DIFFERENCE ------|--------- OUTSTANDING BALANCES --------|";
            }
            else if (lcReportNo == "sch_stam")
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|------ BUY ------|-------- DIFFERENCE ------|-------- OUTSTANDING BALANCES --------|";
            }
            else if (lcReportNo == "ctr_ldg")
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|--- BUY ----|---- DIFFERENCE ----|---------- OUTSTANDING BALANCES ----------|";
            }
            else if (lcReportNo == "ctr_mtdr")
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|------ BUY ------|------ DIFFERENCE -----|------ OUTSTANDING BALANCES ------|";
            }
            else if (lcReportNo == "sel_glemp")
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|---------- BUY ------------|--------- DIFFERENCE -------|---------- OUTSTANDING BALANCES ----------|";
            }
            else
            {
                lcDataHeading = lcDataHeading + lcReportNo1 + "|---- BUY ----|---- DIFFERENCE ----|---------- OUTSTANDING BALANCES ----------|";
            }

            // lcDateFrom carries the processing period on every page; the filter summary is
            // appended to it only on page 1.
            lcDateFrom = "PROCESSED FROM : " + tdStartdate.ToString("dd/MM/yyyy") + " TO " + tdEnddate.ToString("dd/MM/yyyy") + " ";

            // Long filter lists are shortened for the heading. With more than two comma-separated
            // items, the first three are kept and " ..." is added, so "A,B,C,D" becomes "A,B,C
            // ..." and "A,B,C" also becomes "A,B,C ..."; one or two items are shown as given.
            string lcExc = tcExchangecode;
            string[] split_exc = tcExchangecode.Split(new char[] { ',' });
            List<string> arr_exc = new List<string>(split_exc);
            string lcExc1 = string.Empty;
            if (arr_exc.Count > 2)
            {
                lcExc1 = split_exc[0] + "," + split_exc[1] + "," + split_exc[2] + " ...";
            }
            else
            {
                lcExc1 = tcExchangecode;
            }

            string lcZone = tcZonecode;
            string[] split_zone = tcZonecode.Split(new char[] { ',' });
            List<string> arr_zone = new List<string>(split_zone);
            string lcZone1 = string.Empty;
            if (arr_zone.Count > 2)
            {
                lcZone1 = split_zone[0] + "," + split_zone[1] + "," + split_zone[2] + " ...";
            }
            else
            {
                lcZone1 = tcZonecode;
            }

            string lcReg = tcRegioncode;
            string[] split_reg = tcRegioncode.Split(new char[] { ',' });
            List<string> arr_reg = new List<string>(split_reg);
            string lcReg1 = string.Empty;
            if (arr_reg.Count > 2)
            {
                lcReg1 = split_reg[0] + "," + split_reg[1] + "," + split_reg[2] + " ...";
            }
            else
            {
                lcReg1 = tcRegioncode;
            }

            string lcBranch = tcBranchcode;
            string[] split_branch = tcBranchcode.Split(new char[] { ',' });
            List<string> arr_branch = new List<string>(split_branch);
            string lcBranch1 = string.Empty;
            if (arr_branch.Count > 2)
            {
                lcBranch1 = split_branch[0] + "," + split_branch[1] + "," + split_branch[2] + " ...";
            }
            else
            {
                lcBranch1 = tcBranchcode;
            }

            // Book types are split on semicolons and products on commas. Both keep only two items
            // once there is more than one, so "X;Y;Z" shows as "X;Y ..." and "P,Q" as "P,Q ...".
            string lcBooktype = tcBooktypecode;
            string[] split_booktype = tcBooktypecode.Split(new char[] { ';' });
            List<string> arr_booktype = new List<string>(split_booktype);
            string lcBooktype1 = string.Empty;
            if (arr_booktype.Count > 1)
            {
                lcBooktype1 = split_booktype[0] + ";" + split_booktype[1] + " ...";
            }
            else
            {
                lcBooktype1 = tcBooktypecode;
            }

            string lcProduct = tcProductcode;
            string[] split_product = tcProductcode.Split(new char[] { ',' });
            List<string> arr_product = new List<string>(split_product);
            string lcProduct1 = string.Empty;
            if (arr_product.Count > 1)
            {
                lcProduct1 = split_product[0] + "," + split_product[1] + " ...";
            }
            else
            {
                lcProduct1 = tcProductcode;
            }

            // Page 1 only: lists every filter and, when set above, the settlement range.
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + "\nExchange code        : " + lcExc1 + "\nBook Type Code       : " + lcBooktype1 + "\nZone code              : " + lcZone1 + "\nRegion code          : " + lcReg1 + "\nBranch code           : " + lcBranch1 + "\nFirm Code             : " + tcFirmCode + "\nProduct code          : " + lcProduct1 + "\nTransaction type   : " + tcTransactioncode + lcSettlementrange;
            }

            // The three 179-wide reports pass true as the seventh argument to GetHeading; ctr_ldg
            // and ctr_mtdr pass false.
            if (lcReportNo == "sel_sett" || lcReportNo == "sch_stam" || lcReportNo == "sel_glemp")
            {
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, lcNewLine, true, true, false, false);
            }
            else
            {
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, lcNewLine, true, false, false, false);
            }

            // From page 2 on, repeats the running qty sums under the heading. The sums are never
            // reset between pages, so this is the total of all rows since the start of the copy,
            // the same figures NextPage printed for the page before.
            if (lnPageno >= 2)
            {
                if (lcReportNo == "ctr_mtdr")
                {
                    lcPrintLine = "Total from preceding page " + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(10);
                }
                else if (lcReportNo == "ctr_ldg")
                {
                    lcPrintLine = "Total from preceding page" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(13);
                }

                else if (lcReportNo == "sel_sett")
                {
                    lcPrintLine = "Total from preceding page" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(59);
                }
                else if (lcReportNo == "sch_stam")
                {
                    lcPrintLine = "Total from preceding page" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(62);
                }
                else if (lcReportNo == "sel_glemp")
                {
                    lcPrintLine = "Total from preceding page" + lnExchtotqty.ToString("###,###,###", CultureInfo.InvariantCulture).PadLeft(45);
                }

                // The widths here differ from those in NextPage and in the closing totals, so each
                // of the three total lines has its own alignment to keep in step with the column
                // heading.
                if (lcReportNo == "sel_sett")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(20) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(15) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(27) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(15) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(15) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(25);
                }
                else if (lcReportNo == "sch_stam")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(15) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(15) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(17) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(12) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(14) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(16);
                }
                else if (lcReportNo == "sel_glemp")
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(17) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(14) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(16) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(22) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(14) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(16) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(18);
                }
                else
                {
                    lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(12) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(13) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(15) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(10) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(12) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(15);

                }

                WritetoFile(1, lcPrintLine);
            }

            // Rows on the new page are counted from 12 plus lnExtraline, whatever the heading
            // printed; for example, with lnPgbreak at 60 and lnExtraline at 0, 48 rows fit on a
            // page.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Closes the current page. It builds a "Total:" line of the running qty sums up to this
        /// row and hands it, with lcNewLine, to GetPageBreak. PrintBody raises lnPageno only after
        /// this call, so inside it the page number is still that of the page being closed.
        /// </summary>
        private void NextPage(string lcNextPageData1, string lcNextPageData2, string lcNextPageData3)
        {
            if (lcReportNo == "ctr_ldg")
            {
                lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(10);
            }
            else if (lcReportNo == "ctr_mtdr")
            {
                // ctr_mtdr takes its label from Reports.StringTable instead of the literal
                // "Total:".
                lcPrintLine = Reports.StringTable.Get(929422) + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(10);
            }
            else if (lcReportNo == "sel_sett")
            {
                lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(62);
            }
            else if (lcReportNo == "sch_stam")
            {
                lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(67);
            }
            else if (lcReportNo == "sel_glemp")
            {
                lcPrintLine = "Total:" + Convert.ToString(lnExchtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnExchtotqty)).PadLeft(50);
            }

            // The sel_glemp variant has no bar before the Tran sum, unlike the sel_glemp closing
            // totals in PrintBody.
            if (lcReportNo == "sel_sett")
            {
                lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(15) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(15) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(26) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(12) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(12) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(18);
            }
            else if (lcReportNo == "sch_stam")
            {
                lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(15) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(15) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(14) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(17) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(12) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(14) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(16);
            }
            else if (lcReportNo == "sel_glemp")
            {
                lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(17) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(14) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(16) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(22) + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(15) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(16) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(18);
            }
            else
            {
                lcPrintLine = lcPrintLine + Convert.ToString(lnZonetotqty == 0 ? "" : string.Format("{0:###,###,###}", lnZonetotqty)).PadLeft(12) + Convert.ToString(lnRegtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnRegtotqty)).PadLeft(13) + Convert.ToString(lnBrtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBrtotqty)).PadLeft(10) + Convert.ToString(lnProdtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnProdtotqty)).PadLeft(15) + "|" + Convert.ToString(lnTrantotqty == 0 ? "" : string.Format("{0:###,###,###}", lnTrantotqty)).PadLeft(10) + Convert.ToString(lnBooktotqty == 0 ? "" : string.Format("{0:###,###,###}", lnBooktotqty)).PadLeft(12) + Convert.ToString(lnFirmtotqty == 0 ? "" : string.Format("{0:###,###,###}", lnFirmtotqty)).PadLeft(15);
            }

            // NextPage writes nothing to the file itself; the total line reaches the output only
            // through GetPageBreak.
            GetPageBreak(lcPrintLine, lcNewLine, true);
        }
    }
}
