/*
 * Prints a paged, fixed-width text report from a list of ModbrokdatecompareSC rows, with one
 * detail line of ten amount columns per row, repeated for tnTotcopies copies. PrintBody drives the
 * run: it prints a header, then writes the rows. When the line counter reaches lnPgbreak, it calls
 * PageBreak to print the totals so far and PrintHeader to open a new page, which from page two on
 * repeats those totals. The ten running totals are fields shared by all three methods; they are
 * cleared at the start of each copy and added to after each row is written. Counters, heading text
 * and the writer SW come from the DosPrinting base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using Model;
using System.Data;


namespace BLL
{
    /// <summary>
    /// Takes page counters, heading fields and the write helpers from DosPrinting and adds only the
    /// row layout and the ten running totals.
    /// </summary>
    public class DosPrevTodayComp : DosPrinting
    {
        /// <summary>
        /// Passed to GetRundate at the start of PrintBody and not read anywhere else here.
        /// </summary>
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Rebuilt from scratch for every row, so it carries nothing from one row to the next.
        /// </summary>
        private string lcDetailLine = string.Empty;
        /// <summary>
        /// The five totals whose names don't end in P sum NCASHEXCHANGE, NDEREXCHANGE,
        /// NCOMMEXCHANGE, NCURREXCHANGE and NTOTALBROK in that order. The five ending in P sum the
        /// matching P columns. Every totals line prints them in this same order.
        /// </summary>
        private double lnTotCashAmt_C = 0;
        private double lnTotBroker_der = 0;
        private double lnTotCashAmt_CP = 0;
        private double lnTotBrkComm = 0;
        private double lnTotBrkComm_P = 0;
        /// <summary>
        /// Sums NTOTALBROK, the fifth amount of each row.
        /// </summary>
        private double lnTotDerBroker = 0;
        private double lnTotCurrseriveAmt = 0;
        private double lnTotCurrseriveAmt_P = 0;
        private double lnTotBroker_derP = 0;
        private double lnTotDerBroker_P = 0;


        /// <summary>
        /// Only stores the user; every other value PrintBody reads comes from the DosPrinting base.
        /// </summary>
        public DosPrevTodayComp(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }



        /// <summary>
        /// An empty list still gives, per copy, a header, a dashed rule, a totals line of zeros and
        /// a closing rule. If tnTotcopies is zero or less, no copy is written, but SW is still
        /// flushed and closed.
        /// </summary>
        public void PrintBody(List<ModbrokdatecompareSC> _lstBrokDetail)
        {

            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);//get the system date

            // Each copy restarts line and page numbering, and the running totals are cleared at
            // the start of each copy.
            for (int JJ = 0; JJ <= tnTotcopies - 1; JJ++)
            {
                // PrintHeader below overwrites lnPlineno with 12 + lnExtraline before any row is
                // counted.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                llBottomconfirmation = false;
                lnTotCashAmt_C = 0;
                lnTotBroker_der = 0;
                lnTotBrkComm = 0;
                lnTotCurrseriveAmt = 0;
                lnTotDerBroker = 0;
                lnTotCashAmt_CP = 0;
                lnTotBroker_derP = 0;
                lnTotBrkComm_P = 0;
                lnTotCurrseriveAmt_P = 0;
                lnTotDerBroker_P = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;

                }
                // With lnPageno at 1, this header doesn't print the brought-forward totals line.
                PrintHeader();//20/04/2021

                foreach (ModbrokdatecompareSC Mrow in _lstBrokDetail)
                {
                    // skip page from tnPglines
                    if (lnPlineno >= lnPgbreak)
                    {
                        PageBreak();
                        // The page number rises before PrintHeader runs, so it sees lnPageno >= 2
                        // and repeats the totals. The 0 set next is replaced by the header's own
                        // count.
                        lnPageno = lnPageno + 1;
                        lnPlineno = 0;
                        PrintHeader();

                    }//

                    // <summary>
                    // Print values
                    // </summary>
                    lcDetailLine = lcCondensemode + Mrow.CZOCODE.Trim().PadRight(4).Substring(0, 4) + Reports.StringTable.GetString(8730) + Mrow.CZONAME.PadRight(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + Mrow.CROCODE.Trim().PadRight(4).Substring(0, 4) + Reports.StringTable.GetString(8730) + Mrow.CRONAME.Trim().PadRight(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + Mrow.CBRCODE.Trim().PadRight(4).Substring(0, 4) + Reports.StringTable.GetString(8730) + Mrow.CBRANCHNAME.Trim().PadRight(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + Mrow.CINCDEC.Trim().PadRight(1).Substring(0, 1) + Reports.StringTable.GetString(8730) + (!Mrow.NCASHEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCASHEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NDEREXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NDEREXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NCOMMEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCOMMEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NCURREXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCURREXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NTOTALBROK.Equals(0) ? Convert.ToDouble(Mrow.NTOTALBROK).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NCASHPEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCASHPEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NDERPEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NDERPEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NCOMMPEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCOMMPEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NCURRPEXCHANGE.Equals(0) ? Convert.ToDouble(Mrow.NCURRPEXCHANGE).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(8730) + (!Mrow.NTOTALPBROK.Equals(0) ? Convert.ToDouble(Mrow.NTOTALPBROK).ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture) : Reports.StringTable.GetString(8730)).PadLeft(10).Substring(0, 10) + Reports.StringTable.GetString(109889);


                    // Text fields are trimmed (CZONAME is not) and then cut to a fixed width: 4
                    // for codes, 10 for names and 1 for CINCDEC. Padding first means short values
                    // don't make Substring throw, but a null field throws at Trim. Each amount for
                    // which Equals(0) is false is formatted with the string-table format in
                    // invariant culture; otherwise it becomes the separator text. It is then
                    // right-aligned in 10 characters. PadLeft(10).Substring(0, 10) keeps the first
                    // ten characters, so an 11-character text such as 12345678.90 becomes
                    // 12345678.9.
                    WritetoFile(lnSameLine, lcDetailLine);

                    // Totals are added only after the row is written, so this row counts toward
                    // the next page break's totals.
                    lnPlineno = lnPlineno + 1;
                    lnTotCashAmt_C += Convert.ToDouble(Mrow.NCASHEXCHANGE);
                    lnTotBroker_der += Convert.ToDouble(Mrow.NDEREXCHANGE);
                    lnTotBrkComm += Convert.ToDouble(Mrow.NCOMMEXCHANGE);
                    lnTotCurrseriveAmt += Convert.ToDouble(Mrow.NCURREXCHANGE);
                    lnTotDerBroker += Convert.ToDouble(Mrow.NTOTALBROK);


                    // These P amounts feed the second group of five totals, which print after the
                    // first five on every totals line.
                    lnTotCashAmt_CP += Convert.ToDouble(Mrow.NCASHPEXCHANGE);
                    lnTotBroker_derP += Convert.ToDouble(Mrow.NDERPEXCHANGE);
                    lnTotBrkComm_P += Convert.ToDouble(Mrow.NCOMMPEXCHANGE);
                    lnTotCurrseriveAmt_P += Convert.ToDouble(Mrow.NCURRPEXCHANGE);
                    lnTotDerBroker_P += Convert.ToDouble(Mrow.NTOTALPBROK);
                }

                //break line at end
                WritetoFile(1, lcCondensemode + new string('-', 154));

                // Grand totals for the copy, in the same order as the row amounts. The first is
                // padded to 51 after its label and the rest to 10. Unlike the detail line, a zero
                // total is printed as a formatted number, and a long total isn't cut, so it pushes
                // later columns right.
                lcPrintLine = lcCondensemode + Reports.StringTable.GetString(284829) + lnTotCashAmt_C.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(51) + Reports.StringTable.GetString(8730) + lnTotBroker_der.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCashAmt_CP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBroker_derP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                WritetoFile(lnSameLine, lcPrintLine);

                // Closes the copy with a rule of the same 154 width passed to GetHeading and
                // GetPageBreak, prefixed here by lcCpi12.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 154) + Reports.StringTable.GetString(8880));

            }//'end copies		


            // Flushed and closed once, after the last copy, so every copy is written through the
            // same SW.
            SW.Flush();
            SW.Close();


        } //printbody																	


        /// <summary>
        /// Builds the heading strings on the base fields and hands them to GetHeading, then adds
        /// the brought-forward totals on later pages. Its final line count is what PrintBody
        /// compares with lnPgbreak, so the 12 below must stay in step with the height of the
        /// heading.
        /// </summary>
        private void PrintHeader() //8)

        {
            string lcHeading2 = string.Empty;


            // Empty codes are replaced with string-table defaults and stored back in the base
            // fields, so every later header in the run sees the default.
            if (tcExchangecode == string.Empty)
                tcExchangecode = Reports.StringTable.GetString(279942);
            else
                tcExchangecode = tcExchangecode;

            if (tcBooktypecode == string.Empty)
                tcBooktypecode = Reports.StringTable.GetString(279967);
            else
                tcBooktypecode = tcBooktypecode;

            // The tnSettleFrom to tnSettleTo range appears only when the exchange code differs
            // from that default, so a run started with an empty code never shows it.
            if (tcExchangecode != Reports.StringTable.GetString(279942))
                lcHeading2 = Reports.StringTable.GetString(314982) + tnSettleFrom.ToString() + Reports.StringTable.GetString(280321) + tnSettleTo.ToString();

            lcReportnumber = Reports.StringTable.GetString(321011);
            lcReportHeading = lcCondensemode + Reports.StringTable.GetString(321036);

            lcDataHeading = lcCondensemode + Reports.StringTable.GetString(321166)
                     + lcCondensemode + Reports.StringTable.GetString(321482);

            // Start and end dates, then ldPagedate and tdMarketdate, all use one string-table date
            // format. A second condensed segment carries the exchange code, the book type and the
            // optional settlement text.
            lcDateFrom = lcCondensemode + Reports.StringTable.GetString(321790) + tdStartdate.ToString(Reports.StringTable.GetString(8791)) + Reports.StringTable.GetString(285696) + tdEnddate.ToString(Reports.StringTable.GetString(8791)) + Reports.StringTable.GetString(321817) + ldPagedate.ToString(Reports.StringTable.GetString(8791)) + Reports.StringTable.GetString(285696) + tdMarketdate.ToString(Reports.StringTable.GetString(8791)) + Reports.StringTable.GetString(109889) + lcCondensemode + Reports.StringTable.GetString(316462) + tcExchangecode
                + Reports.StringTable.GetString(321852) + tcBooktypecode + Reports.StringTable.GetString(12989)
                + lcHeading2;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 154, true, true, false, false);

            // These totals match what PageBreak has just printed, since no row is added between
            // the two calls. The first is padded to 30 here against 51 on the other totals lines,
            // each after its own label.
            if (lnPageno >= 2)
            {
                lcPrintLine = lcCondensemode + Reports.StringTable.GetString(321875) + lnTotCashAmt_C.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(30) + Reports.StringTable.GetString(8730) + lnTotBroker_der.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCashAmt_CP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBroker_derP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

                WritetoFile(1, lcPrintLine);

            }

            // Set after the heading and any totals line are written, replacing the 0 that
            // PrintBody sets at a page break.
            lnPlineno = 12 + lnExtraline;



        } //function printheader														
        /// <summary>
        /// Prints the running totals at the foot of a full page through GetPageBreak, in the same
        /// layout as the grand totals in PrintBody. It leaves lnPageno and lnPlineno alone;
        /// PrintBody updates them after it returns.
        /// </summary>
        private void PageBreak() //11)

        {
            lcPrintLine = lcCondensemode + Reports.StringTable.GetString(284829) + lnTotCashAmt_C.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(51) + Reports.StringTable.GetString(8730) + lnTotBroker_der.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCashAmt_CP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBroker_derP.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotBrkComm_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotCurrseriveAmt_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + Reports.StringTable.GetString(8730) + lnTotDerBroker_P.ToString(Reports.StringTable.GetString(9789), System.Globalization.CultureInfo.InvariantCulture).PadLeft(10);

            GetPageBreak(lcPrintLine, 154, true);

        } //function pagebreak															
    }; //class				

}//namespace
