/*
 * Prints a gross-refund brokerage ledger as fixed-width text through the printing helpers
 * inherited from DosPrinting. PrintBody groups the client rows by sub broker. For each requested
 * copy it writes a heading via GetPrint, one pipe-separated line per client and, for sub brokers
 * with more than one client, a total line that also triggers a page break. GetPrint builds the
 * column heading and a filter summary from the inherited tc* selection fields, writing "ALL" or
 * "Both" into empty ones. The two methods share the counters lnPlineno and lnPageno and the
 * IsExchangeWise flag, and the writer SW is flushed and closed after all copies.
 */
using System;
using System.Text;
using Model;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

public partial class DosGrossRefund
{
    public DosGrossRefund()
    {
    }

    /// <summary>
    /// Carries the user passed in for the run date and the choice between client-level and
    /// exchange-level column layouts.
    /// </summary>
    public class Ledger: DosPrinting
    {
        modUser _CurrUserObj;
        /// <summary>
        /// Set by PrintBody to 220 for exchange-level runs and 210 otherwise, then passed to
        /// GetHeading and GetPageBreak; GetPrint also uses it as the pad width in front of the "CL
        /// Code" heading, so it must be set before the first GetPrint call.
        /// </summary>
        public int lcNewLine = 0;

        /// <summary>
        /// Starts false and is set to true by PrintBody for exchange-level runs; when true, detail
        /// rows and the heading gain an exchange-code column ten characters wide and the "Total"
        /// label widens to match.
        /// </summary>
        bool IsExchangeWise = false;
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }

        /// <summary>
        /// Input rows need non-null AccountCode and AccountName and, for exchange-level runs,
        /// non-null cExchCode, because each is trimmed before padding. An empty list still produces
        /// a heading for each copy.
        /// </summary>
        public void PrintBody(List<getClientBrokerage> lstGrossRefund, bool IsExchangeLevel)
        {
            List<GrossRefundBrokerage> lstFinal = new List<GrossRefundBrokerage>();
            // GetOptionSelect and GetRundate run before anything is written, and GetRundate
            // receives the user given to the constructor.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            if (IsExchangeLevel)
            {
                IsExchangeWise = true;
                lcNewLine = 220;
            }
            else
            {
                lcNewLine = 210;
            }

            // Grouping uses code and name together, so one code with two different names forms two
            // groups; rows keep their input order within a group, and groups appear in order of
            // first occurrence.
            lstFinal = lstGrossRefund.GroupBy(x => new { x.cSubBrokerCode, x.cSubBrokerName })
                                .Select(x => new GrossRefundBrokerage {
                                    cSubBrokCode = x.Key.cSubBrokerCode,
                                    cSubBrokName = x.Key.cSubBrokerName,
                                    lstGrossRefundDetails = x.ToList()
                                }).ToList();

            // One pass per copy, with the line and page counters reset so each copy starts at page
            // 1; if tnTotcopies is zero or less no copy is written, but the writer is still
            // flushed and closed.
            for (int lnCopy = 0; lnCopy <= (tnTotcopies - 1); lnCopy++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                GetPrint();
                // Records that the previous group ended with a total line, so the next group opens
                // with a fresh heading; after a single-client group it stays false and the next
                // group continues under the same heading.
                Boolean IsPageBreak = false;
                foreach (var i2 in lstFinal)
                {
                    Double SumNorBrok = 0;
                    Double SumNNorref = 0;
                    Double SumDelBrok = 0;
                    Double SumDelRefund = 0;
                    Double SumOptBrok = 0;
                    Double SumOptRefund = 0;
                    Double SumFutBrok = 0;
                    Double SumFutRefund = 0;
                    Double SumBrokerage = 0;
                    Double SumRefund = 0;

                    if (IsPageBreak) { GetPrint(); }

                    string lcSubBrokerLine = string.Format("Sub Broker: {0}   {1}", i2.cSubBrokName, i2.cSubBrokCode);

                    WritetoFile(1, lcSubBrokerLine);
                    IsPageBreak = false;

                    // Each amount below is formatted with the pattern in
                    // Control.GetControlInfo.dpQtysHash under the invariant culture, so the
                    // decimal separator does not follow the machine's regional settings, and is
                    // then right-aligned in 14 characters.
                    foreach (var i in i2.lstGrossRefundDetails)
                    {
                        StringBuilder PrintStrData = new StringBuilder();
                        // Every column ends with "|" and the next begins with "|", so columns are
                        // separated by "||"; code plus name take 11 + 36 = 47 characters. PadRight
                        // and PadLeft never truncate, so a code over 10 or a name over 34
                        // characters shifts every later column.
                        StringBuilder ClCode = PrintStrData.Append(i.AccountCode.Trim().PadRight(10) + "|");//Column1
                        StringBuilder ClCode1 = PrintStrData.Append("|" + i.AccountName.Trim().PadRight(34) + "|");//Column1
                        if (IsExchangeWise == true)
                        {
                            //Column3
                            StringBuilder Exccode = PrintStrData.Append("|" + i.cExchCode.Trim().PadRight(8) + "|");
                        }

                        //Column4
                        StringBuilder ClBrok = PrintStrData.Append("|" + i.NorBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column5
                        StringBuilder ClNorBrok = PrintStrData.Append("|" + i.Nnorrefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column6
                        StringBuilder Clsetrate = PrintStrData.Append("|" + i.DelBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column7
                        StringBuilder Cldelvbrok = PrintStrData.Append("|" + i.Ndelrefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column8
                        StringBuilder cloptbrok = PrintStrData.Append("|" + i.OptBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column9
                        StringBuilder CloptNbrok = PrintStrData.Append("|" + i.Noptrefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column10
                        StringBuilder clfutbrok = PrintStrData.Append("|" + i.FutBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column10
                        StringBuilder clNfutbrok = PrintStrData.Append("|" + i.Nfutrefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column11
                        StringBuilder clbrokerage = PrintStrData.Append("|" + i.Brokerage.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        //Column12
                        StringBuilder clrefund = PrintStrData.Append("|" + i.Refund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).Trim().PadLeft(14) + "|");

                        // One detail line is written and counted, then each amount joins the
                        // group's running totals, which restart at zero for every sub broker.
                        WritetoFile(1, PrintStrData.ToString());
                        lnPlineno += 1;

                        SumNorBrok += i.NorBrok;
                        SumNNorref += i.Nnorrefund;
                        SumDelBrok += i.DelBrok;
                        SumDelRefund += i.Ndelrefund;
                        SumOptBrok += i.OptBrok;
                        SumOptRefund += i.Noptrefund;
                        SumFutBrok += i.FutBrok;
                        SumFutRefund += i.Nfutrefund;
                        SumBrokerage += i.Brokerage;
                        SumRefund += i.Refund;
                    }
                    // A total line is printed only when the group has at least two clients, so a
                    // single-client group gets neither a total line nor a page break after it.
                    if (i2.lstGrossRefundDetails.Count > 1)
                    {
                        StringBuilder PrintTotal = new StringBuilder();

                        // The label width lines the first sum up with the first amount column: a
                        // detail row holds 47 characters of code and name, then a "|", so its
                        // first amount starts at character 48; the exchange column adds 10 more,
                        // giving 58. The first sum therefore carries no leading "|".
                        if (IsExchangeWise == true)
                        {
                            //Column3
                            StringBuilder clTotal = PrintTotal.Append("Total".PadRight(58));
                        }
                        else
                        {
                            StringBuilder clTotal1 = PrintTotal.Append("Total".PadRight(48));
                        }

                        //Column4
                        StringBuilder clSumNorBrok = PrintTotal.Append(SumNorBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column5
                        StringBuilder ClNorrefund = PrintTotal.Append("|" + SumNNorref.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column6
                        StringBuilder ClDelBrok = PrintTotal.Append("|" + SumDelBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column7
                        StringBuilder Clsetrate = PrintTotal.Append("|" + SumDelRefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column8
                        StringBuilder cloptbrok = PrintTotal.Append("|" + SumOptBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column9
                        StringBuilder cloptNBrok = PrintTotal.Append("|" + SumOptRefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column10
                        StringBuilder Clfutbrok = PrintTotal.Append("|" + SumFutBrok.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column10
                        StringBuilder ClFutBrok = PrintTotal.Append("|" + SumFutRefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14) + "|");

                        //Column11
                        StringBuilder Clbrokerage = PrintTotal.Append("|" + SumBrokerage.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14));

                        //Column12
                        StringBuilder Clrefund = PrintTotal.Append("|" + SumRefund.ToString(Control.GetControlInfo.dpQtysHash, CultureInfo.InvariantCulture).PadLeft(14));

                        lcPrintLine = PrintTotal.ToString();

                        // The total goes through GetPageBreak rather than WritetoFile; afterwards
                        // the page number rises, three lines are counted and IsPageBreak makes the
                        // next group open with a new heading.
                        GetPageBreak(lcPrintLine, lcNewLine, true);
                        lnPageno += 1;
                        lnPlineno += 3;
                        IsPageBreak = true;
                    }
                }
            }
            // Flushed and closed once, after every copy, so all copies go to the same output.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Builds and prints the page heading: report number and title, a column heading that
        /// mirrors the detail-row layout, and a run-date line that carries the filter summary only
        /// while lnPageno is 1. It ends by setting lnPlineno to the line count the heading
        /// occupies.
        /// </summary>
        void GetPrint()
        {
            string lcExchCode = string.Empty;

            // Empty selections are overwritten in the inherited fields themselves, so "ALL" and
            // "Both" persist for later headings and copies and for the "ALL" test below.
            if (tcExchangecode == string.Empty) { tcExchangecode = "ALL"; } else { tcExchangecode = tcExchangecode; }
            if (tcBooktypecode == string.Empty) { tcBooktypecode = "ALL"; } else { tcBooktypecode = tcBooktypecode; }
            if (tcZonecode == string.Empty) { tcZonecode = "ALL"; } else { tcZonecode = tcZonecode; }
            if (tcRegioncode == string.Empty) { tcRegioncode = "ALL"; } else { tcRegioncode = tcRegioncode; }
            if (tcBranchcode == string.Empty) { tcBranchcode = "ALL"; } else { tcBranchcode = tcBranchcode; }
            if (tcProductcode == string.Empty) { tcProductcode = "ALL"; } else { tcProductcode = tcProductcode; }
            if (tcTransactioncode == string.Empty) { tcTransactioncode = "Both"; } else { tcTransactioncode = tcTransactioncode; }
            // The settlement range appears only for a specific exchange selection; "ALL",
            // including an empty selection just defaulted above, leaves it out.
            if (tcExchangecode != "ALL")
            {
                lcExchCode = "Settno: " + tnSettleFrom.ToString() + "-" + tnSettleTo.ToString();
            }
            lcReportnumber = "Report Num.: " + lcReportNo;

            lcReportHeading = "Gross Refund Brokerage or Regulatory Posting"; // ReportHead
            // Both branches differ only by a trailing space: with 220, the seven-character "CL
            // Code" gets 213 leading spaces; with 210, the eight-character "CL Code " gets 202.
            if (IsExchangeWise == true)
            {
                lcDataHeading = "CL Code".PadLeft(lcNewLine) + "Client Name";  //Heading
            }
            else
            {
                lcDataHeading = "CL Code ".PadLeft(lcNewLine) + "Client Name";  //Heading
            }
            // Header cells use the detail-row widths (10+1, 1+34+1, optional 1+8+1, then 1+14+1
            // per amount), but their labels are left-aligned while row amounts are right-aligned.
            StringBuilder DataHead1 = new StringBuilder();
            StringBuilder ClCode = DataHead1.Append("Code".PadRight(10) + "|");//Column1
            StringBuilder ClName = DataHead1.Append("|" + "Name".PadRight(34) + "|");//Column1

            if (IsExchangeWise == true)
            {
                StringBuilder ClExc = DataHead1.Append("|" + "Exc".PadRight(8) + "|");
            }
            //Column5
            StringBuilder ClBrok = DataHead1.Append("|" + "Norbrok".PadRight(14) + "|");

            //Column6
            StringBuilder ClOrrefund = DataHead1.Append("|" + "Norrefund".PadRight(14) + "|");

            //Column7
            StringBuilder ClDelBrok = DataHead1.Append("|" + "DelBrok".PadRight(14) + "|");

            //Column8
            StringBuilder ClDelrefund = DataHead1.Append("|" + "Delrefund".PadRight(14) + "|");

            //Column9
            StringBuilder ClOptbrok = DataHead1.Append("|" + "Optbrok".PadRight(14) + "|");

            //Column10
            StringBuilder ClNoptrefund = DataHead1.Append("|" + "Noptrefund".PadRight(14) + "|");

            //Column11
            StringBuilder ClFutbrok = DataHead1.Append("|" + "Futbrok".PadRight(14) + "|");

            //Column12
            StringBuilder ClNfutbrok = DataHead1.Append("|" + "Nfutrefund".PadRight(14) + "|");

            //Column13
            StringBuilder Clbrokerage = DataHead1.Append("|" + "Brokerage".PadRight(14) + "|");

            //Column14
            StringBuilder clrefundNrm = DataHead1.Append("|" + "Refund".PadRight(14) + "|");

            lcDataHeading = lcDataHeading + DataHead1.ToString();
            lcDateFrom = "Run Date: " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy");

            // Comma-separated selections with more than two items are shortened to the first three
            // plus "...": "Z1,Z2,Z3,Z4" becomes "Z1, Z2, Z3..." and "A,B,C" becomes "A, B, C...";
            // two or fewer are shown as given, so "A,B" stays "A,B".
            string[] brokertypeArr = tcExchangecode.Split(',');
            List<string> Exchangelist = new List<string>(brokertypeArr);
            string ExchangeList = string.Empty;
            if (Exchangelist.Count > 2)
            {
                ExchangeList = brokertypeArr[0] + ", " + brokertypeArr[1] + ", " + brokertypeArr[2] + "...";
            }
            else
            {
                ExchangeList = tcExchangecode;
            }

            string[] BrokArr1 = tcZonecode.Split(',');
            List<string> Zonelist = new List<string>(BrokArr1);
            string Zonelist1 = string.Empty;
            if (Zonelist.Count > 2)
            {
                Zonelist1 = BrokArr1[0] + ", " + BrokArr1[1] + ", " + BrokArr1[2] + "...";
            }
            else
            {
                Zonelist1 = tcZonecode;
            }

            string[] BrokArr2 = tcRegioncode.Split(',');
            List<string> Regionlist = new List<string>(BrokArr2);
            string Regionlist1 = string.Empty;
            if (Regionlist.Count > 2)
            {
                Regionlist1 = BrokArr2[0] + ", " + BrokArr2[1] + ", " + BrokArr2[2] + "...";
            }
            else
            {
                Regionlist1 = tcRegioncode;
            }

            string[] BrokArr3 = tcBranchcode.Split(',');
            List<string> Branchlist = new List<string>(BrokArr3);
            string Branchlist1 = string.Empty;
            if (Branchlist.Count > 2)
            {
                Branchlist1 = BrokArr3[0] + ", " + BrokArr3[1] + ", " + BrokArr3[2] + "...";
            }
            else
            {
                Branchlist1 = tcBranchcode;
            }

            // Book types are split on ';' instead of ','. Book types and products are shortened
            // once they hold more than one item, keeping the first two: "P1,P2,P3" becomes "P1,
            // P2...".
            string[] BrokArr4 = tcBooktypecode.Split(';');
            List<string> Booktypelist = new List<string>(BrokArr4);
            string Booktypelist1 = string.Empty;
            if (Booktypelist.Count > 1)
            {
                Booktypelist1 = BrokArr4[0] + ", " + BrokArr4[1] + "...";
            }
            else
            {
                Booktypelist1 = tcBooktypecode;
            }

            string[] BrokArr5 = tcProductcode.Split(',');
            List<string> Productlist = new List<string>(BrokArr5);
            string Productlist1 = string.Empty;
            if (Productlist.Count > 1)
            {
                Productlist1 = BrokArr5[0] + ", " + BrokArr5[1] + "...";
            }
            else
            {
                Productlist1 = tcProductcode;
            }


            // The summary is appended only on page 1; lnPageno rises after each total line, so
            // later headings show only the run dates.
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + " Segment: " + ExchangeList + " Booktype: " + Booktypelist1 + " Zone: " + Zonelist1 + " Region: " + Regionlist1 + " Branch:" + Branchlist1 + " " + tcFirmCode + " Product: " + Productlist1 + " " + tcTransactioncode + lcExchCode;
            }
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, lcNewLine, true, true, false, false);
            // After the heading, the line counter restarts at 12 plus lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }
    }
}
