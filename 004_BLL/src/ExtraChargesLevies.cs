/*
 * Builds a fixed-width text ledger report from a DataTable. Each row is one account, and its many
 * amount columns are folded into about fifteen printed groups plus a row total. Ledger inherits
 * its paging, heading and output members from DosPrinting. PrintBody drives everything: for each
 * copy it resets the page counters, calls PrintHeading, and writes one line per row. When the line
 * count reaches the page limit, it calls PrintBottom and then PrintHeading again. The running
 * total in totalnet is shared by PrintBody and PrintBottom, so it must be reset at the start of
 * each copy, before any footer prints it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data; 
using Microsoft.VisualBasic; 

using Model;
using Reports;


/// <summary>
/// Outer holder whose only content shown is the nested Ledger printer; the outer class itself keeps
/// no state.
/// </summary>
public class ExtraChargesLevies 
{
    public ExtraChargesLevies()
    {

    }
    /// <summary>
    /// Report printer for one run. The selection fields it reads (tc*, td*, tnSettle*) and the
    /// paging counters it writes (lnPlineno, lnPageno, lnPgbreak) come from DosPrinting, so the
    /// caller must fill those in before calling PrintBody.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// The user object handed to the constructor; PrintBody passes it to GetRundate before the
        /// first copy is printed.
        /// </summary>
        modUser CurrUserObj { get; set; }

        public int tnOptionselect = 0;

        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Running total printed on the footer line at each page break and after the last row of a
        /// copy. Only each row's DDTotalAmt is added to it, not the row's grand total.
        /// </summary>
        double totalnet = 0;

        /// <summary>
        /// Writes tnTotcopies full copies of the report, then flushes and closes SW once. If
        /// tnTotcopies is zero or less, the loop never runs and only the flush and close happen.
        /// tnAngleselection picks the loans columns and the heading text: 7 and 8 use one set, any
        /// other value the other.
        /// </summary>
        public void PrintBody(DataTable loDataTable, int tnAngleselection)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            // Each pass reprints every row of loDataTable from the start, so all copies hold
            // identical bodies and go into the same output.
            for (int x = 0; x <= tnTotcopies - 1; x++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Reset per copy; without this, the second copy's grand total would include the
                // first copy's amounts.
                totalnet = 0;
                // The first heading of each copy gets the client fields; later page headings get
                // the current row's account code and name instead.
                PrintHeading((tcClientcode), tcClientName, tcBrCode, tnAngleselection);
                foreach (DataRow oRow in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // Page break test runs before a row is written. It uses the line count that
                    // PrintHeading sets to 12 + lnExtraline, plus one for each row already printed
                    // on the page.
                    if (lnPlineno >= lnPgbreak)
                    {
                        // The footer is printed before the page number is increased, and the new
                        // heading comes after it, so the heading call sees the incremented
                        // lnPageno.
                        PrintBottom(oRow["AccountCode"].ToString(), oRow["AccountName"].ToString(), "");
                        lnPageno = lnPageno + 1;
                        PrintHeading((oRow["AccountCode"].ToString()), oRow["AccountName"].ToString(), "", tnAngleselection);
                    }

                    // Get Cheque
                    string cheque = string.Empty;
                    double iscq = 0;  
                    if (Convert.ToDouble(oRow["IscqTotalAmt"]) == 0)
                    {
                        cheque = "";
                    }
                    else
                    {
                        iscq = Convert.ToDouble(oRow["IscqTotalAmt"]);
                        // In .NET custom formats, the commas in this pattern only switch grouping
                        // on; the group sizes come from the current culture. With invariant-style
                        // grouping, 1234567.5 prints as "1,234,567.50". The rows use the current
                        // culture, but the grand total lines use InvariantCulture.
                        cheque = iscq.ToString("#,##,##,##,##0.00");
                    }


                    //Get Cash 
                    string cash = string.Empty;
                    double TCash = 0;
                    if (Convert.ToDouble(oRow["TCash"]) == 0)
                    {
                        cash = "";
                    }
                    else
                    {
                        TCash = Convert.ToDouble(oRow["TCash"]);
                        cash = TCash.ToString("#,##,##,##,##0.00");
                    }


                    //Get Drft 

                    string drft = string.Empty;
                    double tdrft = 0;
                    if (Convert.ToDouble(oRow["DrfTotalAmt"]) == 0)
                    {
                        drft = "";
                    }
                    else
                    {
                        tdrft = Convert.ToDouble(oRow["DrfTotalAmt"]);
                        drft = tdrft.ToString("#,##,##,##,##0.00");
                    }

                    //Get UPI 

                    string upi = string.Empty;
                    double tupi = 0;
                    if (Convert.ToDouble(oRow["UpiTotalAmt"]) == 0)
                    {
                        upi = "";
                    }
                    else
                    {
                        tupi = Convert.ToDouble(oRow["UpiTotalAmt"]);
                        upi = tupi.ToString("#,##,##,##,##0.00");
                    }

                    //Get QR 

                    string qr = string.Empty;
                    double tqr = 0;
                    if (Convert.ToDouble(oRow["Qrtotal"]) == 0)
                    {
                        qr = "";
                    }
                    else
                    {
                        tqr = Convert.ToDouble(oRow["Qrtotal"]);
                        qr = tqr.ToString("#,##,##,##,##0.00");
                    }

                    string othcharge = string.Empty;
                    double tothcharge = 0;
                    if (Convert.ToDouble(oRow[StringTable.GetString(1006225)]) == 0)
                    {
                        othcharge = "";
                    }
                    else
                    {
                        tothcharge = Convert.ToDouble(oRow[StringTable.GetString(1006225)]);
                        othcharge = tothcharge.ToString("#,##,##,##,##0.00");
                    }

                    //Get Exch TotalAmt 

                    string exch = string.Empty;
                    double totalexch = 0;
                    // Exchange shows the sum of the two exchange columns; it is blank only when
                    // both are exactly zero. Example: ExchTotalAmt 100 and OExchTotalAmt 0 give
                    // "100.00".
                    if (Convert.ToDouble(oRow["ExchTotalAmt"]) == 0 && Convert.ToDouble(oRow["OExchTotalAmt"]) == 0)
                    {
                        exch = "";
                    }
                    else
                    {
                        totalexch = Convert.ToDouble(oRow["ExchTotalAmt"]) + Convert.ToDouble(oRow["OExchTotalAmt"]);
                        exch = totalexch.ToString("#,##,##,##,##0.00");
                    }

                    //Get NegoTotal 
                    string negototal = string.Empty;
                    double negtotal = 0;
                    // The blank test checks each part for zero, not the sum. For example, 50 and
                    // -50 in two of the four columns print "0.00" rather than a blank.
                    if (Convert.ToDouble(oRow["DDTotalAmt"]) == 0 && Convert.ToDouble(oRow["GCTotalAmt"]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006387)]) == 0 && Convert.ToDouble(oRow["IFSCTotalAmt"]) == 0)
                    {
                        negototal = "";
                    }
                    else
                    {
                        negtotal = Convert.ToDouble(oRow[StringTable.GetString(1006387)]) + Convert.ToDouble(oRow["GCTotalAmt"]) + Convert.ToDouble(oRow["DDTotalAmt"]) + Convert.ToDouble(oRow["IFSCTotalAmt"]);
                        negototal = negtotal.ToString("#,##,##,##,##0.00");
                    }

                    //Get ODw Total 
                    string odw = string.Empty;
                    double todw = 0;
                    if (Convert.ToDouble(oRow["ODwTotalAmt"]) == 0)
                    {
                        odw = "";
                    }
                    else
                    {
                        todw = Convert.ToDouble(oRow["ODwTotalAmt"]);
                        odw = todw.ToString("#,##,##,##,##0.00");
                    }

                    //Get InvstTotal 
                    string invstotal = string.Empty;
                    double invtotal = 0;
                    // Ten savings-side columns are folded into one printed group; the same
                    // all-zero rule decides whether it prints blank.
                    if (Convert.ToDouble(oRow["SBCrTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBDrTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBavgTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBDebitIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBEcsTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBEMITotalAmt"]) == 0 && Convert.ToDouble(oRow["SbLnIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBMinChgTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBLFTotalAmt"]) == 0 && Convert.ToDouble(oRow["SBIOTAmt"]) == 0)
                    {
                        invstotal = "";
                    }
                    else
                    {
                        invtotal = Convert.ToDouble(oRow["SBCrTotalAmt"]) + Convert.ToDouble(oRow["SBDrTotalAmt"]) + Convert.ToDouble(oRow["SBavgTotalAmt"]) + Convert.ToDouble(oRow["SBDebitIntTotalAmt"]) + Convert.ToDouble(oRow["SBEcsTotalAmt"]) + Convert.ToDouble(oRow["SBEMITotalAmt"]) + Convert.ToDouble(oRow["SbLnIntTotalAmt"]) + Convert.ToDouble(oRow["SBMinChgTotalAmt"]) + Convert.ToDouble(oRow["SBLFTotalAmt"]) + Convert.ToDouble(oRow["SBIOTAmt"]);
                        invstotal = invtotal.ToString("#,##,##,##,##0.00");
                    }

                    string addcharge = string.Empty;
                    double taddcharge = 0;
                    // Six columns whose names come from StringTable form one group; their keys
                    // must match column names in loDataTable, or the row lookup throws.
                    if (Convert.ToDouble(oRow[StringTable.GetString(1006705)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006744)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006767)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006792)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006821)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1006840)]) == 0)
                    {
                        addcharge = "";
                    }
                    else
                    {
                        taddcharge = Convert.ToDouble(oRow[StringTable.GetString(1006705)]) + Convert.ToDouble(oRow[StringTable.GetString(1006744)]) + Convert.ToDouble(oRow[StringTable.GetString(1006767)]) + Convert.ToDouble(oRow[StringTable.GetString(1006792)]) + Convert.ToDouble(oRow[StringTable.GetString(1006821)]) + Convert.ToDouble(oRow[StringTable.GetString(1006840)]);
                        addcharge = taddcharge.ToString("#,##,##,##,##0.00");
                    }

                    //Get LoansTotal 
                    string loanstotal = string.Empty;
                    double loantotal = 0;
                    // Both branches sum sixteen loan columns and differ in one: angles 7 and 8
                    // include LnMiscTotalAmt, and every other angle includes LnArrearIntTotalAmt.
                    // The column each branch needs must exist in the table.
                    if (tnAngleselection == 7 || tnAngleselection == 8)
                    {

                        if (Convert.ToDouble(oRow["LnOdwTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnMinChgTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnemiTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnInsTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnIOTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnprTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnMiscTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODLFTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnProvIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvLFTotalAmt"]) == 0)
                        {
                            loanstotal = "";

                        }
                        else
                        {
                            loantotal = Convert.ToDouble(oRow["LnOdwTotalAmt"]) + Convert.ToDouble(oRow["LnIntTotalAmt"]) + Convert.ToDouble(oRow["LnPenalTotalAmt"]) + Convert.ToDouble(oRow["LnMinChgTotalAmt"]) + Convert.ToDouble(oRow["LnemiTotalAmt"]) + Convert.ToDouble(oRow["LnInsTotalAmt"]) + Convert.ToDouble(oRow["LnIOTotalAmt"]) + Convert.ToDouble(oRow["LnprTotalAmt"]) + Convert.ToDouble(oRow["LnODIntTotalAmt"]) + Convert.ToDouble(oRow["LnMiscTotalAmt"]) + Convert.ToDouble(oRow["LnODPenalTotalAmt"]) + Convert.ToDouble(oRow["LnODLFTotalAmt"]) + Convert.ToDouble(oRow["LnProvIntTotalAmt"]) + Convert.ToDouble(oRow["LnODProvIntTotalAmt"]) + Convert.ToDouble(oRow["LnODProvPenalTotalAmt"]) + Convert.ToDouble(oRow["LnODProvLFTotalAmt"]);
                            loanstotal = loantotal.ToString("#,##,##,##,##0.00");
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(oRow["LnOdwTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnMinChgTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnemiTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnInsTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnIOTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnprTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnArrearIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODLFTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnProvIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvIntTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvPenalTotalAmt"]) == 0 && Convert.ToDouble(oRow["LnODProvLFTotalAmt"]) == 0)
                        {
                            loanstotal = "";

                        }
                        else
                        {
                            loantotal = Convert.ToDouble(oRow["LnOdwTotalAmt"]) + Convert.ToDouble(oRow["LnIntTotalAmt"]) + Convert.ToDouble(oRow["LnPenalTotalAmt"]) + Convert.ToDouble(oRow["LnMinChgTotalAmt"]) + Convert.ToDouble(oRow["LnemiTotalAmt"]) + Convert.ToDouble(oRow["LnInsTotalAmt"]) + Convert.ToDouble(oRow["LnIOTotalAmt"]) + Convert.ToDouble(oRow["LnprTotalAmt"]) + Convert.ToDouble(oRow["LnODIntTotalAmt"]) + Convert.ToDouble(oRow["LnArrearIntTotalAmt"]) + Convert.ToDouble(oRow["LnODPenalTotalAmt"]) + Convert.ToDouble(oRow["LnODLFTotalAmt"]) + Convert.ToDouble(oRow["LnProvIntTotalAmt"]) + Convert.ToDouble(oRow["LnODProvIntTotalAmt"]) + Convert.ToDouble(oRow["LnODProvPenalTotalAmt"]) + Convert.ToDouble(oRow["LnODProvLFTotalAmt"]);
                            loanstotal = loantotal.ToString("#,##,##,##,##0.00");
                        }

                    }

                    //Get Embrs Loans Total 
                    string embrsloantotal = string.Empty;
                    double embrsloanstotal = 0;
                    // Eight instalment and arrear columns, one named through StringTable, form a
                    // single group under the same blank-if-all-zero rule.
                    if (Convert.ToDouble(oRow["Lastannuityandemitillmonth"]) == 0 && Convert.ToDouble(oRow["Installmentinarrear"]) == 0 && Convert.ToDouble(oRow["Fullemimannuity"]) == 0 && Convert.ToDouble(oRow["EMIduldnmonthfornextyear"]) == 0 && Convert.ToDouble(oRow["Forecloseamount"]) == 0 && Convert.ToDouble(oRow["Duebutunpaid"]) == 0 && Convert.ToDouble(oRow["Nexttwomonthemi"]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1007571)]) == 0)
                    {
                        embrsloantotal = "";
                    }
                    else
                    {
                        embrsloanstotal = Convert.ToDouble(oRow["Lastannuityandemitillmonth"]) + Convert.ToDouble(oRow["Installmentinarrear"]) + Convert.ToDouble(oRow["Fullemimannuity"]) + Convert.ToDouble(oRow["EMIduldnmonthfornextyear"]) + Convert.ToDouble(oRow["Forecloseamount"]) + Convert.ToDouble(oRow["Duebutunpaid"]) + Convert.ToDouble(oRow["Nexttwomonthemi"]) + Convert.ToDouble(oRow[StringTable.GetString(1007571)]);
                        embrsloantotal = embrsloanstotal.ToString("#,##,##,##,##0.00");
                    }

                    string extcharge = string.Empty;
                    double textcharge = 0;
                    if (Convert.ToDouble(oRow[StringTable.GetString(1007604)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1007635)]) == 0 && Convert.ToDouble(oRow[StringTable.GetString(1007656)]) == 0)
                    {
                        extcharge = "";
                    }
                    else
                    {
                        textcharge = Convert.ToDouble(oRow[StringTable.GetString(1007604)]) + Convert.ToDouble(oRow[StringTable.GetString(1007635)]) + Convert.ToDouble(oRow[StringTable.GetString(1007656)]);
                        extcharge = textcharge.ToString("#,##,##,##,##0.00");
                    }

                    //Get GrandTotal 
                    string grdtotal = string.Empty;
                    double grdTot = 0;
                    // Row total of the fourteen numeric group sums. Groups that printed blank add
                    // 0, so the total matches the visible columns. Example: cheque 1000 and cash
                    // 250 with all else zero give 1,250.00.
                    grdTot = iscq + TCash + tdrft + tupi + tqr + tothcharge + totalexch + negtotal + todw + invtotal + taddcharge + loantotal + embrsloanstotal + textcharge;
                    grdtotal = grdTot.ToString("#,##,##,##,##0.00");

                    // PadRight followed by Substring gives exactly 10 characters for the account
                    // code and 30 for the name, cutting longer values. For example, a 12-character
                    // code keeps only its first 10. The amount columns use PadLeft only, which
                    // never truncates, so a formatted amount wider than its width shifts
                    // everything after it to the right.
                    string PrintLine = (oRow["AccountCode"].ToString().Trim().PadRight(10)).Substring(0, 10)
                                + (oRow["AccountName"].ToString().Trim().PadRight(30)).Substring(0, 30) + cheque.PadLeft(11)
                                + cash.PadLeft(12) + drft.PadLeft(12) + upi.PadLeft(13) + qr.PadLeft(13) + othcharge.PadLeft(13) + exch.PadLeft(13) + negototal.PadLeft(13) + odw.PadLeft(13) + invstotal.PadLeft(13) + addcharge.PadLeft(13) + loanstotal.PadLeft(13) + embrsloantotal.PadLeft(12) + extcharge.PadLeft(11) + grdtotal.PadLeft(11) + "\t\t";
                    // lnSameLine is passed as the line argument here, while the closing lines
                    // below pass 1. Each row adds one to lnPlineno, and that count drives the
                    // page-break test.
                    WritetoFile(lnSameLine, PrintLine);
                    totalnet = totalnet + Convert.ToDouble(oRow["DDTotalAmt"]); 
                    lnPlineno = lnPlineno + 1;

                }
                // Closing block for each copy: a rule of 227 dashes, the grand total line, a
                // second rule and lcInitstring1. The widths match the 227 passed to GetHeading.
                WritetoFile(1, new string('-', 227));
                // "Grand Total =>" is 14 characters and the amount is left-padded to 218, so the
                // line is 232 characters unless the amount is wider.
                lcPrintLine = "Grand Total =>" + totalnet.ToString("#,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(218);
                WritetoFile(1, lcPrintLine);
                WritetoFile(1, new string('-', 227) + "\t\t\t\t\t\t\t");
                WritetoFile(1, lcInitstring1);
            }

            // SW is flushed and closed only after the last copy, so every copy's lines must be
            // written through the same open writer first.
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Builds the page heading. It sets the report number and title from tnAngleselection,
        /// shortens each filter list for display, joins them into a pipe-separated lcDateFrom
        /// string, calls GetHeading, and then resets lnPlineno for the new page.
        /// </summary>
        private void PrintHeading(string pcbkactnum, string pcbkactname, string pcchqnum, int tnAngleselection)
        {
            string lcBrFilterCond = string.Empty;
            // These assignments replace an empty filter with the text "NULL" in the shared fields
            // themselves. The change persists after the call, so later headings, and any other
            // code reading these fields, see "NULL" rather than an empty string.
            if (tcExchangecode == string.Empty) tcExchangecode = "NULL"; else tcExchangecode = tcExchangecode;
            if (tcBooktypecode == string.Empty) tcBooktypecode = "NULL"; else tcBooktypecode = tcBooktypecode;
            if (tcZonecode == string.Empty) tcZonecode = "NULL"; else tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty) tcRegioncode = "NULL"; else tcRegioncode = tcRegioncode;
            if (tcBranchcode == string.Empty) tcBranchcode = "NULL"; else tcBranchcode = tcBranchcode;
            if (tcProductcode == string.Empty) tcProductcode = "NULL"; else tcProductcode = tcProductcode;

            // The branch range filter text is added only when an exchange code was given. It is
            // built from tnSettleFrom and tnSettleTo; otherwise lcBrFilterCond stays empty and the
            // heading ends with a trailing "|".
            if (tcExchangecode != "NULL")
            {
                lcBrFilterCond = "BrCode between " + tnSettleFrom.ToString() + " AND " + tnSettleTo.ToString();
            }
            // Angles 7 and 8 print the Appendix-VIII additional-charges title; any other value
            // prints the Appendix-IX levies title.
            if(tnAngleselection == 7 || tnAngleselection == 8)
            {
                lcReportNo = "Appendix-VIII";

                lcReportnumber = "RBIReportNo.: " + lcReportNo;
                lcReportHeading = "Ledgerwise Additional Charges Analysis (Complete)";
            }
            else
            {
                lcReportNo = "Appendix-IX";

                lcReportnumber = "RBIReportNo.: " + lcReportNo;
                lcReportHeading = "Ledgerwise Levies Analysis (Complete)";
            }

            string[] ExcgStr = tcExchangecode.Split(',');
            List<string> ExgList = new List<string>(ExcgStr);

            string excgfinl = string.Empty;
            // A list with more than two comma-separated entries is cut to its first three plus
            // "...". Examples: "A,B,C,D" shows "A,B,C..." and "A,B,C" shows "A,B,C...", while
            // "A,B" and "NULL" print unchanged. The same rule is repeated for book type, zone,
            // region and branch below.
            if (ExgList.Count > 2)
            {
                excgfinl = ExcgStr[0] + "," + ExcgStr[1] + "," + ExcgStr[2] + "...";
            }
            else
            {
                excgfinl = tcExchangecode;
            }

            // BookType get value
            string[] BootStr = tcBooktypecode.Split(',');
            List<string> BootList = new List<string>(BootStr);

            string bfinl = string.Empty;
            if (BootList.Count > 2)
            {
                bfinl = BootStr[0] + "," + BootStr[1] + "," + BootStr[2] + "...";
            }
            else
            {
                bfinl = tcBooktypecode;
            }

            // ZOne get value
            string[] ZoneStr = tcZonecode.Split(',');
            List<string> ZoneList = new List<string>(ZoneStr);

            string zfinl = string.Empty;
            if (ZoneList.Count > 2)
            {
                zfinl = ZoneStr[0] + "," + ZoneStr[1] + "," + ZoneStr[2] + "...";
            }
            else
            {
                zfinl = tcZonecode;
            }


            // REGION get value
            string[] RegStr = tcRegioncode.Split(',');
            List<string> RegoList = new List<string>(RegStr);

            string regfinl = string.Empty;
            if (RegoList.Count > 2)
            {
                regfinl = RegStr[0] + "," + RegStr[1] + "," + RegStr[2] + "...";
            }
            else
            {
                regfinl = tcRegioncode;
            }


            // BRANCH get value
            string[] BStr = tcBranchcode.Split(',');
            List<string> BList = new List<string>(BStr);

            string bfinal = string.Empty;
            if (BList.Count > 2)
            {
                bfinal = BStr[0] + "," + BStr[1] + "," + BStr[2] + "...";
            }
            else
            {
                bfinal = tcBranchcode;
            }

            // PRODUCT get value
            string[] PrdStr = tcProductcode.Split(',');
            List<string> PrdList = new List<string>(PrdStr);

            string prdfinl = string.Empty;
            // Products use a tighter limit: more than one entry keeps only the first two. For
            // example, "P1,P2,P3" shows "P1,P2...".
            if (PrdList.Count > 1)
            {
                prdfinl = PrdStr[0] + "," + PrdStr[1] + "...";
            }
            else
            {
                prdfinl = tcProductcode;
            }

            lcDataHeading = "fDefUNkBrCond";
            // Label and value pairs are separated by "|", and the label and value within each pair
            // by commas. Both dates use the format string that StringTable returns for its key.
            lcDateFrom = "Date," + tdStartdate.ToString(StringTable.GetString(8791)) + ",to," + tdEnddate.ToString(StringTable.GetString(8791)) + "|Exchange," + excgfinl + "|BookType," + bfinl + "|Zone," + zfinl + "|Region," + regfinl + "|Branch," + bfinal + "|Firm," + tcFirmCode + "|Product," + prdfinl + "|" + lcBrFilterCond;

            // 227 is the page width that the row layout and dash rules are built to.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 227, true, true, false, false);
            // Resets the page line counter past the heading area; the page-break check in
            // PrintBody counts up from this value.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Page footer written before each page break. It shows totalnet as accumulated so far,
        /// prefixed with lcCpi12 and lcCondensemode, and hands the line to GetPageBreak with the
        /// same 227 width.
        /// </summary>
        private void PrintBottom(string cccflno, string cacldesc, string cpcbkactnum)
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "Grand Total =>" + totalnet.ToString("#,##,##,##,##0.00", CultureInfo.InvariantCulture).PadLeft(218);
            GetPageBreak(lcPrintLine, 227, true);
        }

      
    }
}
