/*
 * Prints a contract register as fixed-width text through the DosPrinting base, in one of two
 * layouts chosen by an option string: a per-client contract summary or a per-client trading-volume
 * listing. PrintBody repeats the report once per copy. For each distinct trimmed client code it
 * writes a client header, one padded line per row and a totals block, and it adds the printed
 * lines to lnPlineno. _Page_Break_Check compares that count with lnPgbreak and, once it is
 * reached, writes the page footer through _Get_Page_Break_Header and a new header through
 * _Get_Contract_Report_Header. Both helpers branch on lcUptrnOption, so PrintBody must set it
 * before any header is produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// Keeps the current user and the chosen layout, and uses inherited printing state (line
    /// counter, page number, copy count, headings and the SW writer) shared with the DosPrinting
    /// base.
    /// </summary>
    public class DosContractReg : DosPrinting
    {
        /// <summary>
        /// Supplied by the constructor and passed only to GetRundate.
        /// </summary>
        Model.modUser CurrUserObj;
        /// <summary>
        /// Scratch buffer: each output line is assembled here before it is handed to WritetoFile.
        /// </summary>
        string lcString = string.Empty;
        /// <summary>
        /// Empty until PrintBody sets it; while empty it matches neither layout, so the header
        /// helpers set nothing.
        /// </summary>
        string lcUptrnOption = string.Empty;

        /// <summary>
        /// Only stores the user; PrintBody does all the printing work.
        /// </summary>
        public DosContractReg(Model.modUser vCurrUserObj)
        {
           CurrUserObj = vCurrUserObj;               
        }

        /// <summary>
        /// Reads lstContReg only when OptTyp equals ContRegSum and _lstIntTrdVol only when it
        /// equals ContRegMem. Any other option writes just the closing rule and print line.
        /// </summary>
        public void PrintBody(List<Model.ModContractRegSC> lstContReg, List<Model.ModIntTradVolSC> _lstIntTrdVol,string OptTyp)
        {
            // Must come before the first header call, because _Get_Contract_Report_Header and
            // _Get_Page_Break_Header choose their text and width from this field.
            lcUptrnOption = OptTyp;
            // These base calls run once, before the copy loop that reads tnTotcopies and before
            // headers that read tdStartdate and tdEnddate.
            GetOptionSelect(false, string.Empty);
            GetRundate(CurrUserObj);
            // Runs tnTotcopies times; a count of zero or less prints nothing, not even the closing
            // rule.
            for (int xx = 0; xx <= tnTotcopies - 1; xx++)
            {
                // Each copy starts again at page 1 with an empty line count.
                lnPlineno = 0;
                lnPageno = 1; tnPageskip = 0;
                // For either known option the header sets lnPlineno to 12 + lnExtraline, which
                // replaces the zero set above.
                _Get_Contract_Report_Header();
                llBottomconfirmation = false;
                // Handles a page so short that the header alone reaches lnPgbreak. The header
                // written next resets lnPlineno again.
                if (lnPlineno >= lnPgbreak)
                {
                    _Get_Page_Break_Header();                   
                    lnPageno = lnPageno + 1;
                    _Get_Contract_Report_Header();
                }
                if (lcUptrnOption.Equals(LDConstant.Constants.LogConstants.ContRegSum))
                {
                    // Keeps the first row of each trimmed client code, in order of first
                    // appearance, and uses it only for client-level fields. For example, codes
                    // "A01 ", "A01", "B02" give two groups, and the "A01" header comes from the
                    // "A01 " row.
                    var lstContRegSC = lstContReg.GroupBy(_ => _.CCLIENTCODE.Trim()).Select(g => g.First()).ToList();
                    foreach (var dtRow in lstContRegSC)
                    {
                        // Print Top Confirmation
                        var lstCont = lstContReg.Where(_ => _.CCLIENTCODE.Trim() == dtRow.CCLIENTCODE.Trim()).ToList();
                        // Client header: name, code, custodian, exchange and the four inclusion
                        // flags, followed by a newline. It is counted as two printed lines.
                        lcString = LDConstant.Constants.LogConstants.ScripCHeader + dtRow.CCLIENTNAME + LDConstant.Constants.LogConstants.ScripClient + dtRow.CCLIENTCODE
                            + LDConstant.Constants.LogConstants.Custodian + dtRow.CCUSTODIAN + LDConstant.Constants.LogConstants.Exchange + dtRow.CEXCHCODE
                            + LDConstant.Constants.LogConstants.NetObligation + dtRow.CINCLSTT + LDConstant.Constants.LogConstants.ServTax + dtRow.CINCLSTAX
                            + LDConstant.Constants.LogConstants.TurnTax + dtRow.CINCLTTAX + LDConstant.Constants.LogConstants.StampTax + dtRow.CINCLSTAMP + LDConstant.Constants.LogConstants.NewLine;
                        WritetoFile(lnSameLine, lcString);
                        lnPlineno = lnPlineno + 2;
                        _Page_Break_Check();
                        // Checked before every row, so a row never lands below the page-break
                        // threshold.
                        foreach (var dtRow1 in lstCont)
                        {
                            _Page_Break_Check();
                            // Each column is padded and then cut to an exact width, which keeps
                            // the columns aligned. Text is left-aligned with PadRight and numbers
                            // are right-aligned with PadLeft. A zero value prints the TAB constant
                            // instead of "0". Substring keeps the left part, so an oversized
                            // number loses its rightmost characters: "1234567.89" cut to width 8
                            // prints "1234567.".
                            lcString = lcCondensemode + dtRow1.CSCRIPCODE.PadRight(10).Substring(0, 10) + LDConstant.Constants.LogConstants.TAB + dtRow1.CSCRIPNAME.PadRight(16).Substring(0, 16)
                                + LDConstant.Constants.LogConstants.TAB + dtRow1.CEXCHCODE.Trim().PadRight(4).Substring(0, 4) + LDConstant.Constants.LogConstants.TAB + dtRow1.CBOOKTYPE.Trim().PadRight(16).Substring(0, 16)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NVALLAN != 0L ? dtRow1.NVALLAN.ToString() : LDConstant.Constants.LogConstants.TAB).PadLeft(7).Substring(0, 7)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.CCONTRACT.Equals(0) ? LDConstant.Constants.LogConstants.TAB : dtRow1.CCONTRACT.ToString()).PadLeft(10).Substring(0, 10)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NQUANTITY != 0 ? dtRow1.NQUANTITY.ToString() : LDConstant.Constants.LogConstants.TAB).PadLeft(9).Substring(0, 9)
                                + LDConstant.Constants.LogConstants.TAB + dtRow1.CBUYSELL.Trim().PadRight(1).Substring(0, 1)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NMARKET != 0 ? dtRow1.NMARKET.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(8).Substring(0, 8)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NNETRATE != 0 ? dtRow1.NNETRATE.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(8).Substring(0, 8)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NNETVALUE != 0 ? dtRow1.NNETVALUE.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(12).Substring(0, 12)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NTOTBROK != 0 ? dtRow1.NTOTBROK.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(12).Substring(0, 12)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NBROKPERSHARE != 0 ? dtRow1.NBROKPERSHARE.ToString(LDConstant.Constants.LogConstants.NumFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(10).Substring(0, 10)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NSTT != 0 ? dtRow1.NSTT.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(12).Substring(0, 12)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NSERVICETAX != 0 ? dtRow1.NSERVICETAX.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(10).Substring(0, 10)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NTURNTAX != 0 ? dtRow1.NTURNTAX.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(10).Substring(0, 10)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NSTAMPTAX != 0 ? dtRow1.NSTAMPTAX.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(10).Substring(0, 10)
                                + LDConstant.Constants.LogConstants.NewLine;
                            WritetoFile(lnSameLine, lcString);
                            // One print line per contract row.
                            lnPlineno = lnPlineno + 1;
                        }
                        // The variable names do not match the summed fields: lcSum_nMarket holds
                        // NNETVALUE, lcSum_nNetValue holds NTOTBROK and lcSum_nTotBroking holds
                        // NBROKPERSHARE. The seven sums follow the order of the last seven row
                        // columns, from net value to stamp tax.
                        string lcSum_nMarket = lstCont.Sum(_ => _.NNETVALUE).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nNetValue = lstCont.Sum(_ => _.NTOTBROK).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nTotBroking = lstCont.Sum(_ => _.NBROKPERSHARE).ToString(LDConstant.Constants.LogConstants.NumFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nStt = lstCont.Sum(_ => _.NSTT).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nService = lstCont.Sum(_ => _.NSERVICETAX).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nTurntax = lstCont.Sum(_ => _.NTURNTAX).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nStampax = lstCont.Sum(_ => _.NSTAMPTAX).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);

                        // Total widths 12, 12, 10, 12, 10, 10 and 10 repeat the row widths of
                        // those columns, so each total sits under its own column. A blank
                        // condensed line follows the totals.
                        lcString = lcCondensemode + LDConstant.Constants.LogConstants.TAB + lcCondensemode + LDConstant.Constants.LogConstants.TotalValues
                            + lcSum_nMarket.PadLeft(12).Substring(0, 12) + LDConstant.Constants.LogConstants.TAB + lcSum_nNetValue.PadLeft(12).Substring(0, 12) + LDConstant.Constants.LogConstants.TAB + lcSum_nTotBroking.PadLeft(10).Substring(0, 10)
                            + LDConstant.Constants.LogConstants.TAB + lcSum_nStt.PadLeft(12).Substring(0, 12) + LDConstant.Constants.LogConstants.TAB + lcSum_nService.PadLeft(10).Substring(0, 10)
                            + LDConstant.Constants.LogConstants.TAB + lcSum_nTurntax.PadLeft(10).Substring(0, 10) + LDConstant.Constants.LogConstants.TAB + lcSum_nStampax.PadLeft(10).Substring(0, 10) + LDConstant.Constants.LogConstants.NewLine + lcCondensemode + LDConstant.Constants.LogConstants.NewLine;
                        WritetoFile(lnSameLine, lcString);
                        // The totals block is counted as four lines and checked at once, so the
                        // next client header starts on a fresh page if the limit has been reached.
                        lnPlineno = lnPlineno + 4;
                        _Page_Break_Check();

                    }
                }
                else if (lcUptrnOption.Equals(LDConstant.Constants.LogConstants.ContRegMem))
                {
                    // for Member Wise  
                    var lstIntTrdVol = _lstIntTrdVol.GroupBy(_ => _.CCLIENTCODE.Trim()).Select(g => g.First()).ToList();

                    // Member-wise layout: the same first-row-per-client grouping, applied to the
                    // trading-volume list.
                    foreach (var dtRow in lstIntTrdVol)
                    {
                        // Print Top Confirmation
                        var lstTrdVol = _lstIntTrdVol.Where(_ => _.CCLIENTCODE.Trim() == dtRow.CCLIENTCODE.Trim()).ToList();

                        // Client header with name, code and address. It is counted as three print
                        // lines, one more than the summary header.
                        lcString = LDConstant.Constants.LogConstants.ScripCHeader + dtRow.CCLIENTNAME + LDConstant.Constants.LogConstants.ScripClient
                                 + dtRow.CCLIENTCODE + LDConstant.Constants.LogConstants.VolAddress + dtRow.CADDRESS + LDConstant.Constants.LogConstants.NewLine;
                        WritetoFile(lnSameLine, lcString);
                        lnPlineno = lnPlineno + 3;
                        _Page_Break_Check();
                        foreach (var dtRow1 in lstTrdVol)
                        {
                            _Page_Break_Check();
                            // Row widths are 12 for the date (in DtFormatOut), 13 for the source
                            // type, 11 for trades, and 15 for each of the six turnover and
                            // brokerage amounts. Zero amounts print the TAB constant, and
                            // oversized values are cut on the right as in the summary layout.
                            lcString = lcCondensemode + dtRow1.DTRANSACTIONDATE.ToString(LDConstant.Constants.LogConstants.DtFormatOut).PadRight(12).Substring(0, 12)
                                + LDConstant.Constants.LogConstants.TAB + dtRow1.CSOURCETYPE.PadRight(13).Substring(0, 13)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NTOTALTRADES != 0 ? dtRow1.NTOTALTRADES.ToString(LDConstant.Constants.LogConstants.NumFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(11).Substring(0, 11)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NPURCHTURN != 0 ? dtRow1.NPURCHTURN.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NSALESTURN != 0 ? dtRow1.NSALESTURN.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NTOTALTURN != 0 ? dtRow1.NTOTALTURN.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NGROSSBROK != 0 ? dtRow1.NGROSSBROK.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NSUBBROKERAGE != 0 ? dtRow1.NSUBBROKERAGE.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.TAB + (dtRow1.NREFUNDBROK != 0 ? dtRow1.NREFUNDBROK.ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture) : LDConstant.Constants.LogConstants.TAB).PadLeft(15).Substring(0, 15)
                                + LDConstant.Constants.LogConstants.NewLine;
                            WritetoFile(lnSameLine, lcString);
                            // One print line per trading-volume row.
                            lnPlineno += 1;
                        }
                        // Totals cover the six amount columns but not NTOTALTRADES. The name
                        // lcSum_nSalesTurnnService holds the NSALESTURN sum.
                        string lcSum_nPurchTurn = lstTrdVol.Sum(_ => _.NPURCHTURN).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nSalesTurnnService = lstTrdVol.Sum(_ => _.NSALESTURN).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nTotalTurn = lstTrdVol.Sum(_ => _.NTOTALTURN).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nGrossBrok = lstTrdVol.Sum(_ => _.NGROSSBROK).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nSubBrok = lstTrdVol.Sum(_ => _.NSUBBROKERAGE).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);
                        string lcSum_nRefundBrok = lstTrdVol.Sum(_ => _.NREFUNDBROK).ToString(LDConstant.Constants.LogConstants.SumNegFormat, System.Globalization.CultureInfo.InvariantCulture);


                        // The totals line sits between two 156-character dashed rules, matching
                        // the member-wise page width. The purchase total is padded to 45 so that
                        // it reaches the purchase-turnover column after the label. The block is
                        // counted as four lines.
                        lcString = lcCondensemode + new string('-', 156)
                           + LDConstant.Constants.LogConstants.NewLine + lcCondensemode + LDConstant.Constants.LogConstants.TotalValues
                           + lcSum_nPurchTurn.PadLeft(45).Substring(0, 45) + LDConstant.Constants.LogConstants.TAB + lcSum_nSalesTurnnService.PadLeft(15).Substring(0, 15)
                           + LDConstant.Constants.LogConstants.TAB + lcSum_nTotalTurn.PadLeft(15).Substring(0, 15) + LDConstant.Constants.LogConstants.TAB + lcSum_nGrossBrok.PadLeft(15).Substring(0, 15)
                           + LDConstant.Constants.LogConstants.TAB + lcSum_nSubBrok.PadLeft(15).Substring(0, 15) + LDConstant.Constants.LogConstants.TAB + lcSum_nRefundBrok.PadLeft(15).Substring(0, 15) + LDConstant.Constants.LogConstants.NewLine
                           + lcCondensemode + new string('-', 156) + LDConstant.Constants.LogConstants.NewLine;
                        WritetoFile(lnSameLine, lcString);
                        lnPlineno = lnPlineno + 4;
                        _Page_Break_Check();

                    }
                }

                // After every client has been printed, writes a closing rule that is 178
                // characters wide, or 156 for the member-wise layout, and then the base print
                // line.
                WritetoFile(1, lcCpi12 + lcCondensemode + (!lcUptrnOption.Equals(LDConstant.Constants.LogConstants.ContRegMem) ? new string('-', 178) : new string('-', 156)) + LDConstant.Constants.LogConstants.NewLine);
                WritetoFile(1, lcPrintLine);
                // Flushes and closes the writer at the end of each copy pass.
                SW.Flush();
                SW.Close();
            }
        }



        /// <summary>
        /// Acts only once lnPlineno has reached lnPgbreak. It zeroes the count and writes the
        /// footer, then bumps the page number before the new header prints. For either known option
        /// the header then sets the count back to 12 + lnExtraline.
        /// </summary>
        void _Page_Break_Check()
        {
            if (lnPlineno >= lnPgbreak)
            {
                lnPlineno = 0;
                _Get_Page_Break_Header();                
                lnPageno = lnPageno + 1;
                _Get_Contract_Report_Header();
            }

        }

        /// <summary>
        /// Fills the base heading fields for the current layout, passes them to GetHeading with
        /// that layout's page width, and sets the line count to the header height. For an unknown
        /// option it changes nothing.
        /// </summary>
        void _Get_Contract_Report_Header()
        {

            if (lcUptrnOption.Equals(LDConstant.Constants.LogConstants.ContRegSum))
            {
                lcReportnumber = LDConstant.Constants.LogConstants.ContractRegSumRep;
                lcReportHeading = lcCondensemode + LDConstant.Constants.LogConstants.ContractRegSum;
                lcDataHeading = lcCondensemode + LDConstant.Constants.LogConstants.ContrReg + LDConstant.Constants.LogConstants.PanColc + lcCondensemode + LDConstant.Constants.LogConstants.ContrBVal;
                // The summary heading always shows the tdStartdate to tdEnddate range in
                // DtFormatOut.
                lcDateFrom = lcCondensemode + LDConstant.Constants.LogConstants.ContrDtFrom + tdStartdate.ToString(LDConstant.Constants.LogConstants.DtFormatOut) + LDConstant.Constants.LogConstants.ContrDtTo + tdEnddate.ToString(LDConstant.Constants.LogConstants.DtFormatOut);
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178, true, true);
                lnPlineno = 12 + lnExtraline;
            }
            else if (lcUptrnOption.Equals(LDConstant.Constants.LogConstants.ContRegMem))
            {
                lcReportnumber = LDConstant.Constants.LogConstants.ContRegMemRep;
                lcReportHeading = lcCondensemode + LDConstant.Constants.LogConstants.IntTrdVol;
                lcDataHeading = lcCondensemode + LDConstant.Constants.LogConstants.IntTradeDate;
                // The member-wise heading names the exchange. The date range is added only when
                // tnEntireexchange is not 1; otherwise the Folder constant is appended.
                lcDateFrom = lcCondensemode + LDConstant.Constants.LogConstants.WTradVolExch + tcExchangecode + LDConstant.Constants.LogConstants.IntTrdEntEx
                            + (tnEntireexchange != 1 ? LDConstant.Constants.LogConstants.ContrDtFrom + tdStartdate.ToString(LDConstant.Constants.LogConstants.DtFormatOut) + LDConstant.Constants.LogConstants.ContrDtTo + tdEnddate.ToString(LDConstant.Constants.LogConstants.DtFormatOut) : LDConstant.Constants.LogConstants.Folder);
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true);
                // The header occupies 12 lines plus lnExtraline, and row counting restarts from
                // there.
                lnPlineno = 12 + lnExtraline;
            }
        }        

        /// <summary>
        /// Writes the page footer at width 178 for the summary layout and 156 for any other option,
        /// matching the widths that the headers pass to GetHeading.
        /// </summary>
        void _Get_Page_Break_Header()
        {
            base.GetPageBreak(lcPrintLine, (lcUptrnOption == LDConstant.Constants.LogConstants.ContRegSum ? 178 : 156), true);
        }
    }
}
