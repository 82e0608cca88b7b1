/*
 * Writes a fixed-width text statement of amounts levied per client, in one or more copies, through
 * printing members inherited from DosPrinting. PrintBody walks the client list in order. For each
 * client row it selects that client's annexure rows and groups them into blocks by exchange and
 * book type. It then writes detail, subtotal and total lines whose columns depend on whether the
 * segment is "E". Heading and PageBreak wrap the inherited heading and page-break calls with the
 * report's fixed number, title and 120-column width. Client header text, current client code and
 * line count sit in fields that these methods share.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// Holds the nested Ledger printer; its own constructor does nothing.
/// </summary>
public class STTSummaryDrevDos
{
    public STTSummaryDrevDos()
    {

    }

    /// <summary>
    /// Prints the statement by updating inherited page state (line count, page number, page-break
    /// limit, copies) and calling the inherited writer.
    /// </summary>
    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Trimmed code of the client whose annexure rows are being printed; the data filter
        /// compares against it.
        /// </summary>
        private string lcClientcd = string.Empty;
        /// <summary>
        /// Header text of the current client, kept so that a page break inside that client repeats
        /// the same header.
        /// </summary>
        private string lcClientHeader = string.Empty;
        /// <summary>
        /// A value of 1 means no client row has been read yet in the current copy; the first row
        /// raises it to 2, where it stays.
        /// </summary>
        private int lnClientCnt = 1;

        /// <summary>
        /// The stored user object is used only to get the run date.
        /// </summary>
        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Requires lstSTTClient to hold at least one row, because each copy's header is read from
        /// index 0 before the loop; an empty list throws. Client rows are printed in list order,
        /// and each one prints every annexure row whose trimmed client code matches. A tcSegment of
        /// "E" selects the executed layout with block subtotals and a grand total; any other value
        /// selects the settled layout with one total per client.
        /// </summary>
        public void PrintBody(List<Model.getSTTPrintOutClient> lstSTTClient, List<Model.getSTTAnnexurePrintOut> lstSTTData, string tcSegment)
        {
            DataTable dtabledata = new DataTable();
            // Option and run-date setup from the base class runs once, before any copy is written.
            GetOptionSelect(false, "");
            GetRundate(this.CurrUserObj);
            
            // tnTotcopies comes from the base class; at 0 or less no copy is written, but the
            // writer is still flushed and closed at the end.
            for (int i = 0; i <= this.tnTotcopies - 1; i++)
            {
                // The client counter is reset for each copy, so every copy builds its header from
                // the first client row.
                lnClientCnt = 1;
                if (lnClientCnt == 1)
                {
                    // Uses the correspondence address when CCORRADDRESS1 is not blank, otherwise
                    // the registered address with city. Pincode and state follow the same choice,
                    // and the city is left out of the correspondence form. Trim on any of these
                    // fields throws if it is null.
                    lcClientHeader = lstSTTClient[0].CPREFIX.Trim() + ' ' + lstSTTClient[0].CCLIENTNAME.Trim().PadRight(50) + ' ' + lstSTTClient[0].CCLIENTCODE.PadRight(12) + ' ' + lstSTTClient[0].CTERMCODE.PadRight(12) + ' ' + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].ADDRESS1.Trim() : lstSTTClient[0].CCORRADDRESS1.Trim()) + ' ' + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].ADDRESS2.Trim() + ' ' : lstSTTClient[0].CCORRADDRESS2.Trim() + ' ') + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].ADDRESS3.Trim() + ' ' : lstSTTClient[0].CCORRADDRESS3.Trim() + ' ') + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].CITY.Trim() : "") + ' ' + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].PINCODE.ToString().Trim() : lstSTTClient[0].NCORRPINCODE.ToString().Trim()) + ' ' + (string.IsNullOrEmpty(lstSTTClient[0].CCORRADDRESS1.Trim()) ? lstSTTClient[0].CSTATE.ToString().Trim() : lstSTTClient[0].CCORRSTATE.ToString().Trim()) + " PANGIR No : " + lstSTTClient[0].CPANGIR.Trim() + " Maping Institution : " + lstSTTClient[0].CMAPINID.Trim() + " ";

                    // The header ends with a date label, "Executed on" for segment E and "Settled
                    // on" for any other segment.
                    if (tcSegment == "E")
                    {
                        lcClientHeader += " Executed on : ";
                    }
                    else
                    {
                        lcClientHeader += " Settled on : ";
                    }
                }

                // Page line count and skip flag are reset before the first heading of each copy.
                lnPlineno = 0;
                tnPageskip = 0;
                Heading(lcClientHeader);

                // If the heading call left tnPageskip at 1, the line count starts again from 0.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                }
                string lcDetailLine = string.Empty;

                // Grand totals across all clients of this copy; only segment E prints them.
                System.Double tnTotalOnValue = 0;
                System.Double tnTotalPSTTValue = 0;
                System.Double tnTotalInterestAmount = 0;
                System.Double tnTotalAmount = 0;

                foreach (Model.getSTTPrintOutClient printclient in lstSTTClient)

                {
                    this.llBottomconfirmation = false;
                    // The page-break check runs once per client row, before its header or data,
                    // once the line count has reached lnPgbreak.
                    if (this.lnPlineno >= this.lnPgbreak)
                    {
                        PageBreak();
                        this.lnPageno++;
                        Heading(lcClientHeader);
                        lnPlineno = 0;
                    }
           
                    // The first row of a copy only records its code, since the header built before
                    // the loop already shows that client.
                    if (lnClientCnt == 1)
                    {
                        lnClientCnt++;
                        lcClientcd = printclient.CCLIENTCODE.Trim();
                    }
                    else
                    {
                        // A different code starts a new client: its header is rebuilt the same way
                        // as the first one, printed, and counted as 8 lines. A row with the same
                        // code as the previous row keeps the current header.
                        if (lcClientcd.Trim() != printclient.CCLIENTCODE.Trim())
                        {
                            lcClientHeader = printclient.CPREFIX.Trim() + ' ' + printclient.CCLIENTNAME.Trim().PadRight(50) + ' ' + printclient.CCLIENTCODE.PadRight(12) + ' ' + printclient.CTERMCODE.PadRight(12) + ' ' + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.ADDRESS1.Trim() : printclient.CCORRADDRESS1.Trim()) + ' ' + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.ADDRESS2.Trim() + ' ' : printclient.CCORRADDRESS2.Trim() + ' ') + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.ADDRESS3.Trim() + ' ' : printclient.CCORRADDRESS3.Trim() + ' ') + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.CITY.Trim() : "") + ' ' + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.PINCODE.ToString().Trim() : printclient.NCORRPINCODE.ToString().Trim()) + ' ' + (string.IsNullOrEmpty(printclient.CCORRADDRESS1.Trim()) ? printclient.CSTATE.ToString().Trim() : printclient.CCORRSTATE.ToString().Trim()) + " PANGIR No : " + printclient.CPANGIR.Trim() + " Maping Institution : " + printclient.CMAPINID.Trim() + " ";

                            if (tcSegment == "E")
                            {
                                lcClientHeader += " Executed on : ";
                            }
                            else
                            {
                                lcClientHeader += " Settled on : ";
                            }

                            Heading(lcClientHeader);
                            lnPlineno = lnPlineno + 8;
                            lcClientcd = printclient.CCLIENTCODE.Trim();
                        }
                    }


                    // Ordering by exchange and then book type puts the rows of one block next to
                    // each other, so the change test below opens each block once. A client with no
                    // annexure rows prints only its closing line.
                    List<Model.getSTTAnnexurePrintOut> dsFilterdata = lstSTTData.Where(x => x.CCLIENTCODE.Trim() == lcClientcd).OrderBy(x => x.EXCHCODE).ThenBy(x => x.BOOKTYPE).ToList();
                    String lcExchcode = string.Empty;
                    String lcBooktype = string.Empty;
                    String lcProdctdescription = string.Empty;
                    System.Double tnVallan = 0.0;
                    String lcProductType = string.Empty;

                    // Per-client totals, started again for each client row.
                    System.Double tnTotalDerCurSTT = 0.0;
                    System.Double tnTotalFutSTT = 0.0;
                    System.Double tnTotalOptCurSTT = 0.0;
                    System.Double tnTotalExAmount = 0.0;
                    System.Double tnTotalSTTOnEx = 0.0;
                    System.Double tnTotalOthers = 0.0;

                    // Block totals for segment E; in the other segment tnTotalPAAmount carries the
                    // client's total amount instead.
                    System.Double tnTotalPAvalue = 0.0;
                    System.Double tnTotalPAInterestamt = 0.0;
                    System.Double tnTotalPAInterestday = 0.0;
                    System.Double tnTotalPAAmount = 0.0;

                    foreach (Model.getSTTAnnexurePrintOut dRow in dsFilterdata)
                    {
                        // A new subtotal block starts when the exchange or the book type differs
                        // from the previous row.
                        if (dRow.EXCHCODE != lcExchcode || dRow.BOOKTYPE != lcBooktype)
                        {
                            if (tcSegment == "E")

                            {
                                // Writes the previous block's subtotal. On a client's first row
                                // nothing has been added yet, so no subtotal comes before the
                                // first block. A block whose values add to zero also gets no
                                // subtotal here.
                                if (tnTotalPAvalue != 0)
                                {
                                    WritetoFile(this.lnSameLine, "--------");
                                    lnPlineno = lnPlineno + 3;
                                    lcDetailLine = "     " + new string(' ', 15) + " " + new string(' ', 7) + " " + new string(' ', 10) + " " + new string(' ', 8) + " " + new string(' ', 12) + " " + tnTotalPAvalue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + " " + tnTotalPAInterestamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalPAInterestday.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalPAAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " ";

                                    if (lcClientcd.Trim() != printclient.CCLIENTCODE.Trim())
                                    {
                                        lcDetailLine += " C/F";
                                    }

                                    WritetoFile(this.lnSameLine, lcDetailLine);
                                }
                            }
                            lcExchcode = dRow.EXCHCODE;
                            lcBooktype = dRow.BOOKTYPE;
                            // The section shown in the block header is taken from the block's
                            // first row.
                            lcProdctdescription = dRow.CPRODUCTDESCRIPTION;
                            tnVallan = dRow.VALLAN;
                            lcProductType = dRow.CCONTRACT;


                            tnTotalPAvalue = 0;
                            tnTotalPAInterestamt = 0;
                            tnTotalPAInterestday = 0;
                            // The other segment prints this total once, for all of the client's
                            // blocks, so only segment "E" starts it again for each block.
                            if (tcSegment == "E") tnTotalPAAmount = 0;
                            lnPlineno += 3;
                            // Block header line: exchange, book type and section, each label
                            // separated by padding.
                            lcDetailLine = "Exchange : " + lcExchcode + " ".PadLeft(8) + " Type : " + lcBooktype + " ".PadLeft(8) + " Section : " + lcProdctdescription + " ";
                            WritetoFile(this.lnSameLine, lcDetailLine);
                        }
                        else
                        {
                            lcExchcode = dRow.EXCHCODE;
                            lcBooktype = dRow.BOOKTYPE;
                            lcProdctdescription = dRow.CPRODUCTDESCRIPTION;
                            tnVallan = dRow.VALLAN;
                            lcProductType = dRow.CCONTRACT;
                        }

                        // onamount adds the buy and sell delivery STT. onamount1 adds the STT on
                        // jobbing and rounds to a whole number with Math.Round's default
                        // round-half-to-even. Example: 12.40 + 3.30 + 0.20 gives onamount 3.50 and
                        // onamount1 16.00, while a sum of 14.5 would round to 14.
                        System.Double onamount = dRow.NSTTPONDEL + dRow.NSTTSONDEL;
                        System.Double onamount1 = Math.Round(dRow.NSTTONJOB + (dRow.NSTTPONDEL + dRow.NSTTSONDEL), 0);

                        if (tcSegment == "E")
                        {
                            // Segment E columns: exchange 4, book type 15, vallan 7, date 10,
                            // contract 8, description 12, then right-aligned amounts of 14, 13, 13
                            // and 13 characters.
                            lcDetailLine = dRow.EXCHCODE.PadRight(4) + ' ' + dRow.BOOKTYPE.PadRight(15) + ' ' + dRow.VALLAN.ToString().PadRight(7) + ' ' +
                                dRow.DTOFTRAN.ToString("dd/MM/yyyy").PadRight(10) + ' ' + dRow.CCONTRACT.PadLeft(8) +
                                ' ' + dRow.CPRODUCTDESCRIPTION.PadLeft(12) + ' ' + dRow.NTOTALVALUE.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + ' ' +
                                dRow.NSTTONJOB.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ' +
                                onamount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ' +
                                onamount1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ';

                        }
                        else
                        {
                            // The other segment recomputes onamount1 as futures STT plus options
                            // STT plus STT on exercise, using the premium-exercise STT when it is
                            // positive and the plain one otherwise. Example: 10.25 + 4.10 + 2.40
                            // with no premium value gives 16.75, printed as 17.00. The exercise
                            // amount column makes the same premium-or-plain choice.
                            onamount1 = Math.Round(dRow.NFUTSTTAMOUNT + dRow.NOPTSTTAMOUNT + (dRow.NSTTONPREMEX > 0 ? dRow.NSTTONPREMEX : dRow.NSTTONEX), 0);
                            lcDetailLine = dRow.DTOFTRAN.ToString("dd/MM/yyyy").PadRight(10) + ' ' + dRow.VALLAN.ToString().PadRight(7)
                             + ' ' + dRow.CCONTRACT.ToString().PadRight(10) + ' ' + dRow.NDERCURSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ' +
                                 dRow.NFUTSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + ' ' + dRow.NOPTCURSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' '
                            + dRow.NOPTSTTAMOUNT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + ' ' + (dRow.NEXPREMAMOUNT > 0 ? dRow.NEXPREMAMOUNT : dRow.NEXAMOUNT).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ' +
                            ((dRow.NSTTONPREMEX > 0 ? dRow.NSTTONPREMEX : dRow.NSTTONEX)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + ' ' + onamount1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + ' ';

                        }

                        // Every row adds to all three levels (block, client and copy) whatever the
                        // segment, though each layout prints only some of these totals.
                        tnTotalPAvalue += dRow.NTOTALVALUE;
                        tnTotalPAInterestamt += dRow.NSTTONJOB;
                        tnTotalPAInterestday += onamount;
                        tnTotalDerCurSTT += dRow.NDERCURSTTAMOUNT;
                        tnTotalFutSTT += dRow.NFUTSTTAMOUNT;
                        tnTotalOptCurSTT += dRow.NOPTCURSTTAMOUNT;
                        // These two client totals add the plain NEXAMOUNT and NSTTONEX fields.
                        tnTotalExAmount += dRow.NEXAMOUNT;
                        tnTotalSTTOnEx += dRow.NSTTONEX;
                        // Others is set to zero on every row, so its total column always prints
                        // 0.00.
                        tnTotalOthers = 0;
                        tnTotalPAAmount += onamount1;
                        tnTotalOnValue += dRow.NTOTALVALUE;
                        tnTotalPSTTValue += dRow.NSTTONJOB;
                        tnTotalInterestAmount += onamount;
                        tnTotalAmount += onamount1;

                        WritetoFile(this.lnSameLine, lcDetailLine);
                    }

                    // Closing line for the client. Segment E prints the last block's subtotal,
                    // even when it is zero. The other segment prints the client totals under its
                    // detail columns.
                    if (tcSegment == "E")
                    {
                        WritetoFile(this.lnSameLine, "--------");
                        lnPlineno = lnPlineno + 3;
                        lcDetailLine = "     " + new string(' ', 15) + " " + new string(' ', 7) + " " + new string(' ', 10) + " " + new string(' ', 8) + " " + new string(' ', 12) + " " + tnTotalPAvalue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + " " + tnTotalPAInterestamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalPAInterestday.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalPAAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ';

                        WritetoFile(this.lnSameLine, lcDetailLine);
                    }
                    else
                    {
                        WritetoFile(this.lnSameLine, "--------");
                        lnPlineno = lnPlineno + 3;
                        lcDetailLine = new string(' ', 10) + " " + new string(' ', 7) + " " + new string(' ', 10) + " " + tnTotalDerCurSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalFutSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) +
                                " " + tnTotalOptCurSTT.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalExAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + " " +
                                tnTotalSTTOnEx.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalOthers.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + " " +
                                tnTotalPAAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(10) + ' ';

                        WritetoFile(this.lnSameLine, lcDetailLine);
                    }
                }

                // The rule under all clients is 120 characters wide for segment E and 116
                // otherwise.
                WritetoFile(1, new string('-', ((tcSegment == "E") ? 120 : 116)));
                if (tcSegment == "E")
                {
                    lnPlineno = lnPlineno + 3;
                    // Grand total line for the copy, aligned with the amount columns of the
                    // segment E detail lines.
                    lcDetailLine = "     " + new string(' ', 10) + " " + new string(' ', 7) + " " + new string(' ', 10) + " " + new string(' ', 8) + " " + new string(' ', 12) + " " + tnTotalOnValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + " " + tnTotalPSTTValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalInterestAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + " " + tnTotalAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(13) + ' ';

                    WritetoFile(this.lnSameLine, lcDetailLine);
                }
                // A blank line ends each copy.
                WritetoFile(this.lnSameLine, " ");
            }
            // The writer is flushed and closed once, after every copy is written.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Fills the inherited report number, title and data heading, using the client header as
        /// the data heading and no start date. It then calls GetHeading for a 120-column page.
        /// </summary>
        private void Heading(string pcDataHeading)
        {
            lcReportnumber = "FAR - 9(1)";
            lcReportHeading = "STATEMENT SHOWING AMOUNTS LEVIED/COLLECTED ";
            lcDataHeading = pcDataHeading + " ";
            lcDateFrom = null;

            GetHeading(this.lcReportnumber, this.lcReportHeading, this.lcDataHeading, lcDateFrom, 120, true, false, false, false);
        }

        /// <summary>
        /// Calls the inherited page break with the current print line and the same 120-column width
        /// as the heading.
        /// </summary>
        private void PageBreak()
        {
            GetPageBreak(this.lcPrintLine, 120, true);
        }

    }
}
