/*
 * Writes a text report of derivative STT broken up by client through printing helpers and state
 * inherited from DosPrinting. For each requested copy, PrintBody prints a pipe-delimited client
 * heading. Then, for each client entry, it filters the annexure rows by client code, sorts them by
 * exchange, book type, settlement and contract, and writes one line per row. Total and group rows
 * are written at group breaks, and a total row after each client entry. Print_14 and pagebreak_14
 * share the inherited page and line counters and heading fields with PrintBody. GetOptionSelect
 * and GetRundate run before any output, and SW is flushed and closed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;


namespace AldeRia.BLL
{
    public class STTClientBreakUpDervDos
    {
        public STTClientBreakUpDervDos()
        { }

        /// <summary>
        /// Printer for the client break-up ledger; the fields below carry the current client from
        /// one pass of PrintBody's client loop to the next.
        /// </summary>
        public class Ledger : DosPrinting
        {

            //***********************************************************//
            //                 Variable Declrataion                      //
            //***********************************************************//
            Model.modUser CurrUserObj;
            /// <summary>
            /// Trimmed code of the client being printed, used both to spot a change of client and
            /// to filter the annexure rows.
            /// </summary>
            private string clientCode = string.Empty;
            /// <summary>
            /// Pipe-delimited client heading block, kept so a page break can repeat the current
            /// client's heading.
            /// </summary>
            private string ClientPrint = string.Empty;
            /// <summary>
            /// Set to 1 while no client entry of the current copy has been handled yet.
            /// </summary>
            int StartClient = 1;


            /// <summary>
            ///   Constructor : Passing CurrUserObj parameter
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }

            /// <summary>
            /// Print Body
            /// </summary>
            public void PrintBody(List<Model.getSTTPrintOutClient> lstSTTClient, List<Model.getSTTAnnexurePrintOut> lstSTTData)
            {
                DataTable dt = new DataTable();
                lnPageno = 0;

                GetOptionSelect(false, string.Empty);
                GetRundate(this.CurrUserObj);

                // Runs tnTotcopies times; with zero or fewer copies nothing is printed, but SW is
                // still flushed and closed.
                for (Int32 i = 0; i <= tnTotcopies - 1; i++)
                {
                    // lstSTTClient[0] is read here, so an empty client list throws on the first
                    // copy. StartClient is reset so that every copy starts from the first client.
                    StartClient = 1;
                    if (StartClient == 1)
                    {
                        // When CCORRADDRESS1 is blank after trimming, the normal address, city,
                        // PINCODE and CSTATE are used; otherwise the correspondence lines,
                        // NCORRPINCODE and CCORRSTATE are used with an empty city field.
                        ClientPrint = lstSTTClient[0].CPREFIX.Trim() + '|' + lstSTTClient[0].CCLIENTNAME.Trim().PadRight(50) + '|' + lstSTTClient[0].CCLIENTCODE.PadRight(12) + '|' + lstSTTClient[0].CTERMCODE.PadRight(12) +
                                       '|'
                                       + ((lstSTTClient[0].CCORRADDRESS1.Trim() == String.Empty) ? lstSTTClient[0].ADDRESS1.Trim() : lstSTTClient[0].CCORRADDRESS1.Trim()).ToString().Trim() + '|'
                                       + ((lstSTTClient[0].CCORRADDRESS1.Trim() == String.Empty) ? lstSTTClient[0].ADDRESS2.Trim() : lstSTTClient[0].CCORRADDRESS2.Trim())
                                       .ToString().Trim() + '|' + ((lstSTTClient[0].CCORRADDRESS1.Trim() == String.Empty) ? lstSTTClient[0].ADDRESS3.Trim() : lstSTTClient[0].CCORRADDRESS3.Trim())
                                       .ToString().Trim() + '|'
                                       + ((lstSTTClient[0].CCORRADDRESS1.Trim() == String.Empty) ? lstSTTClient[0].CITY.Trim() : "") +
                                       '|' + ((lstSTTClient[0].CCORRADDRESS1.Trim() != String.Empty) ? lstSTTClient[0].NCORRPINCODE.ToString().Trim() : lstSTTClient[0].PINCODE.ToString().Trim()) +
                                       '|'
                                        + ((lstSTTClient[0].CCORRADDRESS1.Trim() == String.Empty) ? lstSTTClient[0].CSTATE.ToString().Trim() : lstSTTClient[0].CCORRSTATE.ToString().Trim()) + '|'
                                       + lstSTTClient[0].CPANGIR.Trim() + '|' + lstSTTClient[0].CMAPINID.Trim() + '|';
                    }

                    // Both counters are cleared before the heading, so the check below reacts only
                    // to a page skip set during this heading.
                    lnPlineno = 0; tnPageskip = 0;
                    Print_14(ClientPrint);
                    if (tnPageskip == 1)
                        lnPlineno = 0;

                    string lcStr = string.Empty; Double Total_CliStt = 0;
                    foreach (var Data in lstSTTClient)
                    {
                        llBottomconfirmation = false;
                        // The page check runs once per client entry, before its rows, so all rows
                        // of one entry go to the same page.
                        if (lnPlineno >= lnPgbreak)
                        {
                            pagebreak_14();
                            lnPageno = lnPageno + 1;
                            Print_14(ClientPrint);
                            lnPlineno = 0;
                        }

                        // The heading already printed for this copy came from lstSTTClient[0], so
                        // the first entry only records its code.
                        if (StartClient == 1)
                        {
                            StartClient = StartClient + 1;
                            clientCode = Data.CCLIENTCODE.Trim();
                        }
                        else
                        {
                            // A new heading is printed only when the trimmed code differs from the
                            // previous entry's; consecutive entries with the same code keep the
                            // existing heading.
                            if (clientCode.Trim() != Data.CCLIENTCODE.Trim())
                            {
                                clientCode = Data.CCLIENTCODE.Trim();
                                ClientPrint = Data.CPREFIX.Trim() + '|' + Data.CCLIENTNAME.Trim().PadRight(50) + '|' + Data.CCLIENTCODE.PadRight(12) + '|' + Data.CTERMCODE.PadRight(12) +
                                              '|'
                                              + ((Data.CCORRADDRESS1.Trim() == String.Empty) ? Data.ADDRESS1.Trim() : Data.CCORRADDRESS1.Trim()).ToString().Trim() + '|'
                                              + ((Data.CCORRADDRESS1.Trim() == String.Empty) ? Data.ADDRESS2.Trim() : Data.CCORRADDRESS2.Trim())
                                              .ToString().Trim() + '|' + ((Data.CCORRADDRESS1.Trim() == String.Empty) ? Data.ADDRESS3.Trim() : Data.CCORRADDRESS3.Trim())
                                              .ToString().Trim() + '|'
                                              + ((Data.CCORRADDRESS1.Trim() == String.Empty) ? Data.CITY.Trim() : "") +
                                              '|' + ((Data.CCORRADDRESS1.Trim() != String.Empty) ? Data.NCORRPINCODE.ToString().Trim() : Data.PINCODE.ToString().Trim()) +
                                              '|'
                                               + ((Data.CCORRADDRESS1.Trim() == String.Empty) ? Data.CSTATE.ToString().Trim() : Data.CCORRSTATE.ToString().Trim()) + '|'
                                              + Data.CPANGIR.Trim() + '|' + Data.CMAPINID.Trim() + '|';

                                Print_14(ClientPrint);
                                // Eight lines are counted for the client heading.
                                lnPlineno = lnPlineno + 8;
                            }
                        }

                        // Rows are sorted by the four group keys so that equal keys sit next to
                        // each other and each key change can be detected against the previous row
                        // alone.
                        var lstData = lstSTTData.Where(ax => ax.CCLIENTCODE.Trim() == clientCode)
                                                              .OrderBy(ax => ax.EXCHCODE)
                                                              .ThenBy(ax => ax.BOOKTYPE)
                                                              .ThenBy(ax => ax.VALLAN)
                                                              .ThenBy(ax => ax.CCONTRACT).ToList();

                        // Group keys restart empty for each client, so a group from the previous
                        // client never carries over.
                        string ltEXCHCODE = string.Empty; string ltBOOKTYPE = string.Empty; Double ltVALLAN = 0; string ltCCONTRACT = string.Empty;
                        Double ltAmount = 0;

                        foreach (var ByLedSt in lstData)
                        {
                            // While the stored exchange or book type is blank or whitespace, the
                            // row only seeds the keys, so no total or group row comes before the
                            // first group.
                            if (!string.IsNullOrWhiteSpace(ltEXCHCODE) && !string.IsNullOrWhiteSpace(ltBOOKTYPE))
                            {
                                // A total and a group row are written when the exchange, book
                                // type, settlement or contract differs from the previous row.
                                if (ByLedSt.EXCHCODE != ltEXCHCODE || ByLedSt.BOOKTYPE != ltBOOKTYPE || ByLedSt.VALLAN != ltVALLAN || ByLedSt.CCONTRACT != ltCCONTRACT)
                                {
                                    ltEXCHCODE = ByLedSt.EXCHCODE;
                                    ltBOOKTYPE = ByLedSt.BOOKTYPE;
                                    ltVALLAN = ByLedSt.VALLAN;
                                    ltCCONTRACT = ByLedSt.CCONTRACT;
                                    // Three lines are counted for the total row and three more
                                    // below for the group row.
                                    lnPlineno = lnPlineno + 3;

                                    // The previous group's sum is written with two decimals and
                                    // padded to 9, e.g. 1234.5 becomes "  1234.50|".
                                    lcStr = "Total " + ' ' + ' '.ToString().PadLeft(43) + Total_CliStt.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|';
                                    if (clientCode.Trim() != Data.CCLIENTCODE.Trim())
                                    {
                                        lcStr = lcStr + "EOC";
                                    }

                                    WritetoFile(lnSameLine, lcStr);
                                    // The sum restarts here, so Total_CliStt holds only the rows
                                    // since the last group break.
                                    Total_CliStt = 0;
                                    lnPlineno = lnPlineno + 3;
                                    // Group row for the new keys; VALLAN 2 prints as six spaces
                                    // and "2" before its trailing padding.
                                    lcStr = "'" + ltEXCHCODE + ' '.ToString().PadLeft(8) + '|' + "'" + ltBOOKTYPE + ' '.ToString().PadLeft(8) + '|' + ltVALLAN.ToString().PadLeft(7) + ' '.ToString().PadLeft(8) + '|' + "'" + ltCCONTRACT + '|';
                                    WritetoFile(lnSameLine, lcStr);
                                }
                            }
                            else
                            {
                                ltEXCHCODE = ByLedSt.EXCHCODE;
                                ltBOOKTYPE = ByLedSt.BOOKTYPE;
                                ltVALLAN = ByLedSt.VALLAN;
                                ltCCONTRACT = ByLedSt.CCONTRACT;
                            }

                            ltAmount = 0;
                            // CINSTRUTYP must have at least three characters, or Substring throws.
                            if (ByLedSt.CINSTRUTYP.ToString().Substring(0, 3) == "FUT")
                            {
                                // Future STT plus STT on exercise, taking the premium figure when
                                // it is positive, e.g. 100.00 + NSTTONEX 5.25 with NSTTONPREMEX 0
                                // gives 105.25.
                                ltAmount = ByLedSt.NFUTSTTAMOUNT + (ByLedSt.NSTTONPREMEX > 0 ? ByLedSt.NSTTONPREMEX : ByLedSt.NSTTONEX);
                                lcStr = ByLedSt.CSCRIPCODE.PadRight(10) + '|' + ByLedSt.CSCRIPNAME.PadRight(20) + '|' + ByLedSt.DEXPIRYDATE.ToString("dd/MM/yyyy").PadRight(10) + '|' + ByLedSt.NDERCURSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + '|' + ByLedSt.NFUTSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|' +
                                ByLedSt.NOPTCURSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(14) + '|' +
                                ByLedSt.NOPTSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|' +
                                (ByLedSt.NEXPREMAMOUNT > 0 ? ByLedSt.NEXPREMAMOUNT : ByLedSt.NEXAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13) + '|' +
                                (ByLedSt.NSTTONPREMEX > 0 ? ByLedSt.NSTTONPREMEX : ByLedSt.NSTTONEX).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                + '|' + ltAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|';

                                Total_CliStt = Total_CliStt + ltAmount;
                            }
                            else
                            {
                                ltAmount = ByLedSt.NOPTSTTAMOUNT + (ByLedSt.NSTTONPREMEX > 0 ? ByLedSt.NSTTONPREMEX : ByLedSt.NSTTONEX);
                                // Option rows leave the future columns blank; widths 14, 9, 12 and
                                // 9 add up to the futures row's 12, 9, 14 and 9, so later columns
                                // line up.
                                lcStr = ByLedSt.CSCRIPCODE.PadRight(10) + '|' + ByLedSt.CSCRIPNAME.PadRight(20) + '|' + ByLedSt.DEXPIRYDATE.ToString("dd/MM/yyyy").PadRight(10) + '|' +
                                 ' '.ToString().PadLeft(14) + '|' + ' '.ToString().PadLeft(9) + '|' +
                                ByLedSt.NOPTCURSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12) + '|' +
                                ByLedSt.NOPTSTTAMOUNT.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|' +
                                (ByLedSt.NEXPREMAMOUNT > 0 ? ByLedSt.NEXPREMAMOUNT : ByLedSt.NEXAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13) + '|' +
                                (ByLedSt.NSTTONPREMEX > 0 ? ByLedSt.NSTTONPREMEX : ByLedSt.NSTTONEX).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                + '|' + ltAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|';

                                Total_CliStt = Total_CliStt + ltAmount;
                            }
                            // Each detail row is written after any total and group row its key
                            // change caused.
                            WritetoFile(lnSameLine, lcStr);
                        }
                        lnPlineno = lnPlineno + 3;
                        // Totals the rows since the last group break; the value rounded with
                        // Math.Round's default to-even rule comes first, e.g. 105.25 gives "105"
                        // then "   105.25|".
                        lcStr = "Total " + ' '.ToString().PadLeft(43) + Math.Round(Total_CliStt, 0).ToString() + Total_CliStt.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(9) + '|';
                        WritetoFile(lnSameLine, lcStr);
                        Total_CliStt = 0;
                    }

                }
                // Flushed and closed once, after the copy loop ends.
                SW.Flush();
                SW.Close();

            }

            /// <summary>
            /// Printheader
            /// </summary>
            void Print_14(string Print)
            {
                lcReportnumber = "STTMFL";
                lcReportHeading = "CLIENT BREAK UP OF DERIVATIVE STT";
                // ClientPrint ends with '|', so the fixed segment text follows as its own field.
                lcDataHeading = Print + "NSE FUTURES AND OPTIONS";
                lcDateFrom = null;
                // Heading uses width 125, the same width that pagebreak_14 passes.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 125, true, false, false, false);
            }

            /// <summary>
            /// Pagebreak
            /// </summary>
            void pagebreak_14()
            {
                GetPageBreak(lcPrintLine, 125, true);
            }
        }
    }
}
