/*
 * Writes an inter-settlement transfer ledger as a fixed-width text report through the DosPrinting
 * base class. PrintBody groups the transfer rows by InterSerial and prints a heading for each
 * group through PrintReportHeading, which builds the settlement text with getNVALLAN and the
 * serial prefix with bllSerialPrefix. It then writes one row per transfer with its quantity in
 * words, breaking pages through Cont, and ends each group with a total line. Line and page
 * counters from the base class are shared across these methods, and the report ends when PrintBody
 * closes SW.
 */
using System;
using BLL;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using DAL;
using Model;


namespace BLL
{
    public class dosActualDematData : BllDisposable
    {
        public dosActualDematData()
        { }



        #region Inter SettlementPrint
        /// <summary>
        /// Gets its counters, its writer SW and its heading and page-break helpers from
        /// DosPrinting. PrintBody is the entry point, and it must be the last output call because
        /// it closes SW.
        /// </summary>
        public class Ledger : DosPrinting
        {
            /// <summary>
            /// Backing field for TotalEGroupPerClient; nothing in this class reads it.
            /// </summary>
            private int mTotalEGroupPerClient;
            /// <summary>
            /// Counts the rows written for the current InterSerial group. It is reset at the start
            /// of each group and printed as the ISIN count in that group's total line.
            /// </summary>
            int mTotalCount = 0;
            /// <summary>
            /// A separate DosPrinting instance used only to spell quantities in words, so its state
            /// stays apart from this Ledger's counters.
            /// </summary>
            DosPrinting dcs = new DosPrinting();

            public Ledger()
            {
            }

            public int TotalEGroupPerClient
            {
                get { return mTotalEGroupPerClient; }
                set { mTotalEGroupPerClient = value; }
            }



            public void PrintBody(List<GetInterSettlementTransfer> _listInterSettlement, string Depositor, string DPID, DateTime ExecutionDate, string Operation,
                                            string FinancialYear, string FirmName, bool ExtraBlankLine, string Address, string DepositoryName)
            {
                // The page number restarts at zero on every call. GetOptionSelect runs before the
                // copy loop reads tnTotcopies.
                lnPageno = 0;

                GetOptionSelect(false, "");

                // Prints the whole report tnTotcopies times. A count of zero or less writes
                // nothing, but SW is still flushed and closed.
                for (int i = 0; i <= (tnTotcopies - 1); i++)
                {
                    lnPlineno = 15;
                    tnPageskip = 0;
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 15;
                        lnPageno = 1;
                    }
                    // Running quantity total for one group. It is reset after each group's total
                    // line.
                    Int64 lnTotalQty = 0;
                    llBottomconfirmation = false;

                    // GroupBy yields the keys in the order they first appear, so groups print in
                    // input order and rows within a group keep their input order.
                    var InterISINGroup = _listInterSettlement.GroupBy(p => new { p.InterSerial }).Select(P => P.Key);

                    foreach (var ISIN in InterISINGroup)
                    {
                        // Rows are picked by the same InterSerial they are grouped by, so every
                        // group holds at least one row for the [0] reads below.
                        var IntersettlementList = _listInterSettlement.Where(P => P.InterSerial == ISIN.InterSerial).ToList();

                        lnPlineno = 15;
                        mTotalCount = 0;

                        // Like the page-break heading, this first heading takes its prefix from
                        // the first row of the group.
                        PrintReportHeading(DepositoryName, Depositor, Convert.ToInt64(IntersettlementList[0].InterSerial), DPID, IntersettlementList[0].CPrincipal, IntersettlementList[0].CMAINMEMBER, IntersettlementList[0].Market1, Convert.ToString(IntersettlementList[0].Vallan), ExecutionDate,Operation, FinancialYear, IntersettlementList[0].Exchcode, FirmName, Address,IntersettlementList[0].ICPREFIX);

                        for (int ii = 0; (ii <= (IntersettlementList.Count - 1)); ii++)
                        {
                            // The page-break check runs before a row is written, so a row never
                            // starts past lnPgbreak without a fresh heading.
                            if ((lnPlineno >= lnPgbreak))
                            {
                                Cont();
                                lnPageno = (lnPageno + 1);
                                lnPlineno = 15;

                                PrintReportHeading(DepositoryName, Depositor, Convert.ToInt32(IntersettlementList[ii].InterSerial), DPID, IntersettlementList[ii].CPrincipal, IntersettlementList[ii].CMAINMEMBER, IntersettlementList[ii].Market1, Convert.ToString(IntersettlementList[ii].Vallan), ExecutionDate,Operation,FinancialYear,IntersettlementList[ii].Exchcode,FirmName, Address, IntersettlementList[ii].ICPREFIX);
                            }

                            int givqty = Convert.ToInt32(IntersettlementList[ii].Givqty);
                            string srGivqty = dcs.GetNoInWords(givqty);
                            // PadRight(20) followed by Substring(0, 20) makes the short name
                            // exactly 20 characters, whether it is short or long. The words form
                            // is padded to 12 but never cut.
                            string stringToPrint = char.ConvertFromUtf32(179) + Convert.ToString(IntersettlementList[ii].Isincode).Trim().PadRight(13) +
                                   char.ConvertFromUtf32(179) + Convert.ToString(IntersettlementList[ii].Shortscrip).Trim().PadRight(20).Substring(0, 20) +
                                   Convert.ToString(IntersettlementList[ii].Givqty).Trim().PadLeft(13) + char.ConvertFromUtf32(179) +
                        Convert.ToString(srGivqty).Trim().PadRight(12) + char.ConvertFromUtf32(194);

                            // Each physical line is counted so the page-break check above stays in
                            // step with the output.
                            lnPlineno = lnPlineno + 1;


                            if (ExtraBlankLine)
                            {
                                stringToPrint += char.ConvertFromUtf32(179) + "  " + char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" +
                                                   char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179);
                                lnPlineno = lnPlineno + 1;
                            }

                            // The 124-character rule matches the width 124 given to GetHeading and
                            // GetPageBreak.
                            stringToPrint += PrintLine(Convert.ToString(char.ConvertFromUtf32(196)), 124) + char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" +
                            char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179) + char.ConvertFromUtf32(179) + "" + char.ConvertFromUtf32(179);
                            lnPlineno = lnPlineno + 1;

                            lnTotalQty = lnTotalQty + Convert.ToInt64(IntersettlementList[ii].Givqty);


                            // When the row leaves the page within five lines of the break and more
                            // rows follow, the firm footer is added and the count jumps by 5. For
                            // example, with lnPgbreak at 60 and lnPlineno at 56, the count goes to
                            // 61, so the next row forces Cont and a new heading.
                            if (((lnPlineno > (lnPgbreak - 5)) && (ii < (IntersettlementList.Count - 1))))
                            {
                                stringToPrint += char.ConvertFromUtf32(195) + FirmName + char.ConvertFromUtf32(180);
                                lnPlineno = lnPlineno + 5;
                            }

                            WritetoFile(lnSameLine, stringToPrint);
                            mTotalCount = mTotalCount + 1;
                        }
                        string TotalLine;
                        lnPageno = lnPageno + 1;
                        lnPlineno = lnPlineno + 1;
                        TotalLine = PrintLine(Convert.ToString(char.ConvertFromUtf32(196)), 124);
                        TotalLine = TotalLine + char.ConvertFromUtf32(179);
                        // This assignment builds the total line from lnTotalQty, the group's row
                        // count from mTotalCount, and the firm name.
                        TotalLine = char.ConvertFromUtf32(179) + "TOTAL  " + lnTotalQty.ToString() + char.ConvertFromUtf32(179) + "TOTAL ISINS --- " + mTotalCount.ToString() + char.ConvertFromUtf32(179) + FirmName + char.ConvertFromUtf32(180);
                        lnPlineno = lnPlineno + 7;
                        lnTotalQty = 0;

                        WritetoFile(lnSameLine, TotalLine);
                        // Every group ends with a page break, so the next group's heading starts
                        // on a new page.
                        Cont();
                    }

                }
                // Runs once, after all copies are written.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Repeats Char count times, e.g. ("-", 3) gives "---". A count of zero or less returns
            /// an empty string.
            /// </summary>
            public string PrintLine(string Char, int count)
            {
                string temp = string.Empty;
                for (int i = 0; i < count; i++)
                {
                    temp = temp + Char;
                }
                return temp;
            }



            /// <summary>
            /// Builds lcReportHeading and a small lcDataHeading, then hands both to GetHeading,
            /// which writes them as the page header.
            /// </summary>
            private void PrintReportHeading(string lcRTName, string Depositor, long ExecutionSerial, string lcDPId, string pClient, string pClientName, string pMarket, string lcSettlementNo, DateTime Exdate, string Operation,
                                            string pFinancialYear, string pExchangeCode, string FirmName, string Address, string Prefix)
            {
                gcSetUpRunDate = gcSetUpRunTime = false;
                // The Operation code is passed as getNVALLAN's exchange code. Only one code
                // changes the settlement text.
                string VALLAN = getNVALLAN(Operation, lcSettlementNo, pFinancialYear);
                string lcStatementDate = Convert.ToString(Exdate.ToString("dd/MM/yyyy"));
                DateTime lcPrintDate = System.DateTime.Today;
                string lcPrintingDate = lcPrintDate.ToString("dd/MM/yyyy");

                // Address needs at least six '|'-separated parts. Fewer parts make the reads of
                // indexes 0 to 5 below throw IndexOutOfRangeException.
                string[] tempAddressSplit = Address.Split('|');

                lcReportHeading = lcRTName + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + Char.ConvertFromUtf32(196) + tempAddressSplit[0] + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + Char.ConvertFromUtf32(196) + tempAddressSplit[1] + Char.ConvertFromUtf32(196) + tempAddressSplit[2] + Char.ConvertFromUtf32(196) + tempAddressSplit[3] + Char.ConvertFromUtf32(196) + tempAddressSplit[4] + Char.ConvertFromUtf32(196) + tempAddressSplit[5] + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(194);


                // Get SerialPrefix
                bllSerialPrefix SP = new bllSerialPrefix();
                // The returned prefix is placed between Prefix and the serial number in the
                // heading.
                string _NPTVprefix = SP.GetSerialPrefix(Prefix, Depositor, Convert.ToString(ExecutionSerial));

                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(195) + Prefix + _NPTVprefix + Convert.ToString(ExecutionSerial).PadRight(30) +
                                                     char.ConvertFromUtf32(196) + lcDPId + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(180) + pClient.PadRight(30) +
                                                     char.ConvertFromUtf32(196) + FirmName + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(180) + lcStatementDate.PadRight(30) +
                                                     char.ConvertFromUtf32(196) + lcPrintingDate + char.ConvertFromUtf32(179);
                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(180) + pMarket.PadRight(30) +
                                                    char.ConvertFromUtf32(196) + VALLAN + char.ConvertFromUtf32(195);

                // The caller passes CMAINMEMBER here, and a value of "N" leaves the DVP label out
                // of the heading.
                if (pClientName == "N")
                {
                    lcReportHeading = lcReportHeading + char.ConvertFromUtf32(196);
                }
                else
                {
                    lcReportHeading = lcReportHeading + char.ConvertFromUtf32(194);
                    string _Exchange = string.Empty;

                    // The DVP label depends only on the Operation argument, which the first and
                    // page-break headings both pass from PrintBody's Operation.
                    if (Operation == "IN301039") _Exchange = "DVP"; else _Exchange = "NON DVP";

                    lcReportHeading = lcReportHeading + char.ConvertFromUtf32(179) + _Exchange + char.ConvertFromUtf32(195);
                }


                lcReportHeading = lcReportHeading + char.ConvertFromUtf32(180);

                lcDataHeading = char.ConvertFromUtf32(218);

                lcDataHeading = lcDataHeading + char.ConvertFromUtf32(196);

                lcDataHeading = lcDataHeading + char.ConvertFromUtf32(191);
                lcDateFrom = null;

                // Sends the heading at width 124 with lcDateFrom cleared, so no date range is
                // passed in.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 124, false, false, true, false);
            }


            private void Cont()
            {
                GetPageBreak("", 124, true);
            }

            /// <summary>
            /// Returns the settlement text for the heading. Only the exchange code IN306114
            /// reformats it; any other code returns NVALLAN unchanged.
            /// </summary>
            public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
            {
                string remainNumber = string.Empty;
                if (Exchange == "IN306114")
                {
                    String Temp = string.Empty;

                    // A value shorter than three characters is padded, so "45" becomes "045" and
                    // "3" becomes "003" before the last-three slice below.
                    if (NVALLAN.Length < 3)
                    {
                        NVALLAN = NVALLAN.PadLeft(3, '0');
                    }

                    var VallanChar = NVALLAN.Select(x => x.ToString()).ToArray();
                    // Keeps the last three characters, e.g. "12345" gives "345".
                    Temp = VallanChar[(NVALLAN.Length) - 3] + VallanChar[(NVALLAN.Length) - 2] + VallanChar[(NVALLAN.Length) - 1];

                    var Year = FinancialYear;

                    var YearChar = Year.Select(x => x.ToString()).ToArray();
                    // FinancialYear must have at least nine characters, and the characters at
                    // positions 2, 3, 7 and 8 are kept. For example, "ABCDEFGHI" gives "CDHI", and
                    // with NVALLAN "7" the result is "CDHI007".
                    Year = YearChar[2] + YearChar[3] + YearChar[7] + YearChar[8];

                    remainNumber = Year + Temp;
                    return remainNumber;
                }

                else
                {
                    return NVALLAN;
                }

            }
        }


        #endregion
    }
}
