/*
 * Prints a client brokerage slab report as fixed-width text, 180 columns wide, through
 * DosPrinting. PrintSlabDetails sorts and groups the slab rows by client name or client code,
 * depending on filter.CREPORTTYPE. It writes a label block per client and one line per slab row,
 * and calls PrintFooter at page breaks and at the end of each copy. PrintFooter prints a group
 * total from the groupBrokerage and groupTurnover fields, which the main loop sets from each
 * finished client group. PrintHeader builds the column heading and a filter summary line, then
 * sets the line counter past the heading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Reports {
  internal class SlabDetailReport
      : DosPrinting {
    /// <summary>
    /// Hidden from debugger views; its only use is being passed to GetRundate.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Model.modUser currUser;
    /// <summary>
    /// Sums of the most recently finished client group; they start at 0 and are read by
    /// PrintFooter.
    /// </summary>
    private double? groupTurnover = 0;
    private double? groupBrokerage = 0;
    public SlabDetailReport(Model.modUser user) {
      CurrUserObj = user;
    }
    private Model.modUser CurrUserObj {
      get { return this.currUser; }
      set { this.currUser = value; }
    }
    /// <summary>
    /// filter supplies the grouping mode and the heading text. With an empty slabDetails, each copy
    /// prints only the heading and a footer holding zero totals.
    /// </summary>
    public void PrintSlabDetails(System.Collections.Generic.List<Model.ClientBrokerageSlabDetailSC> slabDetails, Model.ClientBrokerageSlabDetailParamSC filter) {
      GetOptionSelect(false, "");
      GetRundate(CurrUserObj);
      string lcBodyPrint = string.Empty;
      int lnCount = 1;
      for (int i = 0; i <= (tnTotcopies - 1); i += 1) {
        lnPlineno = 0;
        lnPageno = 1;
        tnPageskip = 0;
        if (tnPageskip == 1) {
          lnPlineno = 0;
          lnPageno = 1;
        }
        PrintHeader(filter);
        // Rows are ordered and grouped by the same key: client name when CREPORTTYPE is exactly
        // "Bill Wise", client code otherwise. Because OrderBy runs first, groups come out in key
        // order. For example, codes C02, A10, C02 give group A10, then group C02 with two rows.
        // Each grouping is wrapped in a KeyedGroup built from its key and the grouping.
        foreach (KeyedGroup<string, System.Linq.IGrouping<string, Model.ClientBrokerageSlabDetailSC>> clientsalesgroup in slabDetails.OrderBy((Model.ClientBrokerageSlabDetailSC slabDetail) => (filter.CREPORTTYPE == "Bill Wise") ? (slabDetail.CCLIENTNAME) : (slabDetail.CCLIENTCODE)).GroupBy((Model.ClientBrokerageSlabDetailSC slabDetail) => (filter.CREPORTTYPE == "Bill Wise") ? (slabDetail.CCLIENTNAME) : (slabDetail.CCLIENTCODE)).Select(grouping => new KeyedGroup<string, System.Linq.IGrouping<string, Model.ClientBrokerageSlabDetailSC>>(grouping.Key, grouping))) {
          int lnRunningBillCount = 0;
          string tcmembercode = string.Empty;
          // Each client block is three lines: a blank 180-space line, the label carrying the group
          // key, and another blank line, which is why lnPlineno advances by 3 below.
          lcBodyPrint = (new string(' ', 180) + System.Environment.NewLine);
          lcBodyPrint = lcBodyPrint + (string.Format("Client     : {0}   ", ((filter.CREPORTTYPE == "Bill Wise") ? ("Code") : ("Name"))) + clientsalesgroup.a.Key);
          lcBodyPrint += (System.Environment.NewLine);
          lcBodyPrint = (lcBodyPrint + new string(' ', 180) + System.Environment.NewLine);
          WritetoFile(lnSameLine, lcBodyPrint);
          lnPlineno += 3;
          lnCount += 1;
          foreach(Model.ClientBrokerageSlabDetailSC NLoopQuery0 in clientsalesgroup.a) {
            var ldr = NLoopQuery0;
            // The break test runs only before detail rows; the client block above is written
            // without one.
            if (lnPlineno >= lnPgbreak) {
              PrintFooter();
              lnPageno += 1;
              PrintHeader(filter);
              // This replaces the 12 + lnExtraline value that PrintHeader has just set.
              lnPlineno = 0;
            }
            // One detail line: code (12) and name (30) left-aligned; job turnover and brokerage
            // right-aligned in 17 each; valid-upto as dd/MM/yyyy right-aligned in 12; six spaces;
            // the broker code; then four right-aligned 17-wide amounts. The broker code is padded
            // to 17, but its padded length always exceeds 15, so Substring cuts it to 15. Null
            // amounts print as blanks, and a null date converts to DateTime.MinValue and prints as
            // 01/01/0001.
            lcBodyPrint = (Convert.ToString(ldr.CCLIENTCODE).Trim().PadRight(12).Substring(0, ((Convert.ToString(ldr.CCLIENTCODE).Trim().PadRight(12).Length > 12) ? 12 : Convert.ToString(ldr.CCLIENTCODE).Trim().PadRight(12).Length)) + Convert.ToString(ldr.CCLIENTNAME).Trim().PadRight(30).Substring(0, ((Convert.ToString(ldr.CCLIENTNAME).Trim().PadRight(30).Length > 30) ? 30 : Convert.ToString(ldr.CCLIENTNAME).Trim().PadRight(30).Length)) + Convert.ToString(ldr.NJOBBTURN).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NJOBBTURN).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NJOBBTURN).Trim().PadLeft(17).Length)) + Convert.ToString(ldr.NJOBBBROK).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NJOBBBROK).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NJOBBBROK).Trim().PadLeft(17).Length)) + Convert.ToDateTime(ldr.DVALIDUPTO).ToString("dd/MM/yyyy").Trim().PadLeft(12).Substring(0, ((Convert.ToDateTime(ldr.DVALIDUPTO).ToString("dd/MM/yyyy").Trim().PadLeft(12).Length > 12) ? 12 : Convert.ToDateTime(ldr.DVALIDUPTO).ToString("dd/MM/yyyy").Trim().PadLeft(12).Length)) + ("      ") + Convert.ToString(ldr.CBROKCODE).Trim().PadRight(17).Substring(0, ((Convert.ToString(ldr.CBROKCODE).Trim().PadRight(17).Length > 15) ? 15 : Convert.ToString(ldr.CBROKCODE).Trim().PadRight(17).Length)) + Convert.ToString(ldr.NAVGTO).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NAVGTO).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NAVGTO).Trim().PadLeft(17).Length)) + Convert.ToString(ldr.NAVGBRKG).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NAVGBRKG).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NAVGBRKG).Trim().PadLeft(17).Length)) + Convert.ToString(ldr.NINCDCRTO).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NINCDCRTO).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NINCDCRTO).Trim().PadLeft(17).Length)) + Convert.ToString(ldr.NINCDCRBRKG).Trim().PadLeft(17).Substring(0, ((Convert.ToString(ldr.NINCDCRBRKG).Trim().PadLeft(17).Length > 17) ? 17 : Convert.ToString(ldr.NINCDCRBRKG).Trim().PadLeft(17).Length)));
            lnRunningBillCount += 1;
            lcBodyPrint += (System.Environment.NewLine);
            WritetoFile(lnSameLine, lcBodyPrint);
            lnPlineno += 1;
            lnCount += 1;
          }
          // Sum over nullable doubles skips nulls and gives 0 when all are null; for example,
          // brokerages 10, null and 5.5 sum to 15.5.
          groupBrokerage = clientsalesgroup.a.Sum(slabDetail => slabDetail.NJOBBBROK);
          groupTurnover = clientsalesgroup.a.Sum(slabDetail => slabDetail.NJOBBTURN);
        }
        // Each copy ends with PrintFooter, which by now prints the sums of the final client group.
        PrintFooter();
      }
      this.SW.Flush();
      this.SW.Close();
    }
    /// <summary>
    /// Writes "Group Total", 11 spaces, the brokerage right-aligned in 47 and the turnover
    /// right-aligned in 17, then a 180-dash rule. A null sum prints as an empty field. The
    /// parameters shadow the fields of the same name, and the text goes out through GetPageBreak
    /// after lnPlineno is advanced by 3.
    /// </summary>
    private void PrintGroupTotal(double? groupBrokerage, double? groupTurnover) {
      string lcBodyPrint = string.Empty;
      lcBodyPrint = string.Format(("Group Total" + (string.Empty.PadRight(11)).Substring(0, ((string.Empty.PadRight(11).Length > 11) ? 11 : string.Empty.PadRight(11).Length)) + groupBrokerage.ToString().PadLeft(47).Substring(0, ((groupBrokerage.ToString().PadLeft(47).Length > 47) ? 47 : groupBrokerage.ToString().PadLeft(47).Length)) + (groupTurnover.ToString().PadLeft(17)).Substring(0, ((groupTurnover.ToString().PadLeft(17).Length > 17) ? 17 : groupTurnover.ToString().PadLeft(17).Length)))) + System.Environment.NewLine;
      lcBodyPrint = lcBodyPrint + new string('-', 180);
      lcBodyPrint = lcBodyPrint + System.Environment.NewLine;
      lnPlineno += 3;
      GetPageBreak(lcBodyPrint, 180, true);
    }
    private void PrintHeader(Model.ClientBrokerageSlabDetailParamSC filter) {
      // AppendLine returns the same builder, so dataHeading accumulates all three heading lines.
      System.Text.StringBuilder dataHeading = new System.Text.StringBuilder();
      System.Text.StringBuilder utlyearheading = dataHeading.AppendLine("Client         Client                                 Cpital   Brokerage   Category    Broker          ");
      dataHeading = dataHeading.AppendLine("Code           Name                               Turnover                           Code                    ");
      dataHeading = dataHeading.AppendLine("------------   ---------------------------- ----------------- ------------   --------    ---------------   ");
      lcReportnumber = ("");
      lcReportHeading = "Client's Brokerage Slab Master";
      lcDataHeading = dataHeading.ToString();
      // Split is called even when the matching ALL flag is 1, so these filter strings must not be
      // null.
      string[] tcExchangelist = filter.CEXCHANGECODE.Split(',');
      string[] tcbooklist = filter.CBOOKNAME.Split(',');
      string[] tcproductlist = filter.CPRODUCTNAME.Split(',');
      // Exchange, book and product each show ALL when their NENTIRE flag is 1. Otherwise, a list
      // of more than three comma-separated entries is cut to the first three plus a ten-dot
      // marker, and a shorter list is printed whole and padded. Example: "NSE,BSE,MCX,NCDEX"
      // prints as "NSE,BSE,MCX,..........", while "NSE,BSE" prints padded to 10. The period comes
      // from tdStartdate and tdEnddate in dd/MM/yyyy form.
      lcDateFrom = ("Exchange: " + ((filter.NENTIREEXCHANGE == 1) ? ("ALL") : ((tcExchangelist.Count() > 3) ? (tcExchangelist[0] + "," + tcExchangelist[1] + "," + tcExchangelist[2] + "," + (("..........").PadRight(10))) : (filter.CEXCHANGECODE.PadRight(10)))) + "      Book : " + ((filter.NENTIREBOOKTYPE == 1) ? ("ALL") : ((tcbooklist.Count() > 3) ? (tcbooklist[0] + "," + tcbooklist[1] + "," + tcbooklist[2] + "," + (("..........").PadRight(21))) : (filter.CBOOKNAME.PadRight(21)))) + "      Product : " + ((filter.NENTIREPRODUCT == 1) ? ("ALL") : ((tcproductlist.Count() > 3) ? (tcproductlist[0] + "," + tcproductlist[1] + "," + tcproductlist[2] + "," + (("..........").PadRight(21))) : (filter.CPRODUCTNAME.PadRight(21)))) + "      Status: " + filter.CTYPE.PadRight(11) + "      From: " + tdStartdate.ToString("dd/MM/yyyy").PadRight(15) + "      To: " + tdEnddate.ToString("dd/MM/yyyy"));
      GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
      // Starts body counting at 12 plus lnExtraline, the lines this heading is counted as taking.
      lnPlineno = 12 + lnExtraline;
    }
    /// <summary>
    /// Used both at page breaks inside a group and at the end of each copy; it prints whatever
    /// totals the fields hold at that moment.
    /// </summary>
    private void PrintFooter() {
      PrintGroupTotal(groupBrokerage, groupTurnover);
    }
  }
}
