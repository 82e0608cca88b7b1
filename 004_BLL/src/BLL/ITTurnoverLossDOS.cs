/*
 * Writes a per-client turnover report as fixed-width text through the DosPrinting base, which
 * supplies the writer SW, the line and page counters and the printer control codes. PrintBody
 * loads the print options and run date, then writes each requested copy either as a summary ("S"),
 * with one name, address, PAN, contract and value block per row, or in detail, with rows grouped
 * by client code under a client heading. Both modes add lnPlineno as lines are written and call
 * PrintPageBreak and then PrintPageHeader once it reaches lnPgbreak. PrintPageHeader also resets
 * lnPlineno, and PrintBody closes SW at its end, so it is the last call on an instance.
 */
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BLL
{
    public class ITTurnoverLossDOS : DosPrinting
    {
        /// <summary>
        /// The user is kept only so PrintBody can pass it to GetRundate.
        /// </summary>
        public ITTurnoverLossDOS(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region Private Members

        private modUser CurrUserObj { get; set; }

        #endregion

        /// <summary>
        /// An OptionType of exactly "S" selects the summary layout and any other value the detailed
        /// one. An empty list still gets a header, a closing dash rule and lcPrintLine for each
        /// copy.
        /// </summary>
        public void PrintBody(List<ITTurnoverSummarySC> _listITTurnover, string OptionType)
        {
            GetOptionSelect(false, string.Empty);
            GetRundate(CurrUserObj);
            string lcFirstLine = string.Empty;
            // Runs tnTotcopies times; when it is zero or less, nothing is written but SW is still
            // flushed and closed.
            for (int copy = 0; copy <= tnTotcopies - 1; copy++)
            {
                // Resets the counters so every copy starts at page 1. PrintPageHeader then sets
                // lnPlineno to 5 + lnExtraline, overriding the zero.
                lnPlineno = 0;
                lnPageno = 1;
                PrintPageHeader(OptionType);
                WritetoFile(1, lcFirstLine);
                int totcount = 0;
                int sno = 0;

                #region ITTuRN SummaRy

                if (OptionType == "S")
                {
                    foreach (ITTurnoverSummarySC _itturnover in _listITTurnover)
                    {
                        // With page skip on, the counters are reset before every row. The break
                        // test below then only fires if lnPgbreak is zero or less.
                        if (tnPageskip == 1)
                        {
                            lnPlineno = 0;
                            lnPageno = 1;
                        }
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak(OptionType);
                            lnPageno = lnPageno + 1;
                            PrintPageHeader(OptionType);
                        }
                        llBottomconfirmation = false;

                        var sCONTRACTNUMBER = string.Empty;
                        var sTOTALVALUE = string.Empty;
                        // A zero contract number or value is printed as table entry 8730 instead
                        // of a formatted number.
                        if (Convert.ToDouble(_itturnover.NCONTRACTNUMBER) == 0)
                        {
                            sCONTRACTNUMBER = StringTable.Get(8730);
                        }
                        else
                        {
                            sCONTRACTNUMBER = Convert.ToString(string.Format(StringTable.Get(306524), _itturnover.NCONTRACTNUMBER));
                        }
                        if (Convert.ToDouble(_itturnover.NTOTALVALUE) == 0)
                        {
                            sTOTALVALUE = StringTable.Get(8730);
                        }
                        else
                        {
                            // InvariantCulture keeps the decimal separator the same whatever the
                            // thread culture is.
                            sTOTALVALUE = Convert.ToDouble(_itturnover.NTOTALVALUE).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture);
                        }

                        // PadRight(n).Substring(0, n) gives each column exactly n characters. For
                        // example, "ABC" becomes "ABC" plus 27 spaces in the 30-wide name column,
                        // and a 40-character name is cut to 30. The value column is right-aligned
                        // with PadLeft. When bllBase.String returns null, entry 8730 is used and
                        // is not padded to the column width.
                        string sLine = lcCpi12 + lcCondensemode + StringTable.Get(8730)
                            + (bllBase.String(_itturnover.CCLIENTNAME, true) == null ? StringTable.Get(8730) : _itturnover.CCLIENTNAME.Trim().PadRight(30).Substring(0, 30))
                            + StringTable.Get(8730)
                            + (bllBase.String(_itturnover.CADDRESS1, true) == null ? StringTable.Get(8730) : _itturnover.CADDRESS1.PadRight(45).Substring(0, 45))
                            + StringTable.Get(8730)
                            + (bllBase.String(_itturnover.CPANNUMBER, true) == null ? StringTable.Get(8730) : _itturnover.CPANNUMBER.PadRight(18).Substring(0, 18))
                            + StringTable.Get(8730)
                            + (bllBase.String(_itturnover.NCONTRACTNUMBER, true) == null ? StringTable.Get(8730) : sCONTRACTNUMBER.PadRight(15).Substring(0, 15))
                            + StringTable.Get(8730)
                            + (bllBase.String(_itturnover.NTOTALVALUE, true) == null ? StringTable.Get(8730) : sTOTALVALUE.PadLeft(15).Substring(0, 15))
                            + StringTable.Get(286482);
                        WritetoFile(lnSameLine, sLine);
                        lnPlineno = lnPlineno + 1;

                        // The second address row is skipped when CADDRESS2 is null or
                        // blank.
                        if (!string.IsNullOrWhiteSpace(_itturnover.CADDRESS2))
                        {
                            // The lead is padded to 32 characters, so the second address line
                            // starts at column 33 under the summary line.
                            string sADDRESS2 = StringTable.Get(8730).PadRight(32).Substring(0, 32);
                            sADDRESS2 = sADDRESS2 + (!string.IsNullOrWhiteSpace(_itturnover.CADDRESS2) ? _itturnover.CADDRESS2.ToString().Trim().PadRight(45).Substring(0, 45) : StringTable.Get(8730).PadRight(45).Substring(0, 45));
                            sADDRESS2 = sADDRESS2 + StringTable.Get(109889);
                            WritetoFile(lnSameLine, sADDRESS2);
                            lnPlineno = lnPlineno + 1;
                        }

                        // This third row is always written, even when address 3, city and pincode
                        // are all blank. A zero pincode is left out, and a nonzero one is prefixed
                        // with entry 323587. None of its parts are cut to a width.
                        string sADDRESS3 = StringTable.Get(8730).PadRight(32).Substring(0, 32);
                        sADDRESS3 = sADDRESS3 + (!string.IsNullOrWhiteSpace(_itturnover.CADDRESS3) ? _itturnover.CADDRESS3.ToString().Trim() : StringTable.Get(8730))
                            + StringTable.Get(8730) + (!string.IsNullOrWhiteSpace(_itturnover.CCITY) ? _itturnover.CCITY.ToString().Trim() : StringTable.Get(8730))
                            + StringTable.Get(8730) + ((_itturnover.NPINCODE == 0) ? StringTable.Get(8730) : (StringTable.Get(323587) + _itturnover.NPINCODE.ToString().Trim()));
                        sADDRESS3 = sADDRESS3 + StringTable.Get(109889);
                        WritetoFile(lnSameLine, sADDRESS3);
                        lnPlineno = lnPlineno + 1;
                    }

                    // The 130-dash rule matches the 130 width passed to GetHeading for the
                    // summary.
                    WritetoFile(1, lcCondensemode + new string('-', 130) + StringTable.Get(8880));
                }

                #endregion

                #region IT TURNOVER DETAILED

                else
                {
                    // LINQ GroupBy yields keys in order of each client code's first appearance.
                    // The query is deferred, so it runs once for Count and again for the foreach.
                    // totcount lets the loop recognise the last client.
                    var groupedItems = _listITTurnover.GroupBy(x => new { x.CCLIENTCODE }).Select(group => group.Key);
                    totcount = groupedItems.Count();

                    foreach (var grtc in groupedItems)
                    {
                        sno++;
                        // Collects every row of this client code. Because the key came from the
                        // same list, this list normally has at least one row.
                        List<ITTurnoverSummarySC> getITTurnover = _listITTurnover.Where(x => x.CCLIENTCODE.Equals(Convert.ToString(grtc.CCLIENTCODE))).ToList();
                        if (getITTurnover.Count > 0)
                        {
                            llBottomconfirmation = false;
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak(OptionType);
                                lnPageno += 1;
                                PrintPageHeader(OptionType);
                                // After a break inside a client block, the line count is forced to
                                // 17, replacing the value set by PrintPageHeader. The later breaks
                                // use 16.
                                lnPlineno = 17;
                            }
                            WritetoFile(1, new string('-', 110) + StringTable.Get(8880));
                            // The heading takes the code, name, address and pincode from the
                            // client's first row only.
                            var sline1 = String.Format("Client Code : {0}     Client Name  : {1}", getITTurnover[0].CCLIENTCODE, getITTurnover[0].CCLIENTNAME);
                            sline1 = sline1 + String.Format(StringTable.Get(323677), getITTurnover[0].CADDRESS1);
                            sline1 = sline1 + String.Format(StringTable.Get(323720), getITTurnover[0].CADDRESS2);
                            sline1 = sline1 + String.Format(StringTable.Get(323720), getITTurnover[0].CADDRESS3);
                            sline1 = sline1 + String.Format(StringTable.Get(323763), getITTurnover[0].CCITY, getITTurnover[0].NPINCODE.ToString());
                            sline1 = sline1 + String.Format(StringTable.Get(323818));
                            sline1 = sline1 + String.Format(StringTable.Get(324046));
                            sline1 = sline1 + String.Format(StringTable.Get(324274));
                            sline1 = sline1 + String.Format(StringTable.Get(323818));
                            WritetoFile(lnSameLine, sline1);
                            // The whole multi-part heading is counted as two lines.
                            lnPlineno = lnPlineno + 2;
                            foreach (ITTurnoverSummarySC _itturnover in getITTurnover)
                            {
                                llBottomconfirmation = false;
                                if (lnPlineno >= lnPgbreak)
                                {
                                    PrintPageBreak(OptionType);
                                    lnPageno = lnPageno + 1;
                                    PrintPageHeader(OptionType);
                                    lnPlineno = 16;
                                }
                                // Condensed-mode codes are added only when tcReportselect differs
                                // from entry 287642.
                                var itcondseroff = tcReportselect != StringTable.Get(287642) ? lcCondensemode : "";
                                // Columns are a 20-wide scrip name, then purchase qty, contract
                                // number, sales qty and total value, each right-aligned in 15,
                                // then the date as dd-MM-yyyy. A zero quantity or value becomes
                                // "", so its column is 15 spaces.
                                var sline2 = itcondseroff + StringTable.Get(324502) + _itturnover.CSCRIPNAME.Trim().PadRight(20).Substring(0, 20)
                                       + StringTable.Get(8730) +
                                       Convert.ToString(_itturnover.NPURCQTY == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(306524), _itturnover.NPURCQTY))).Trim().PadLeft(15).Substring(0, 15) + StringTable.Get(8730) +
                                       Convert.ToString(_itturnover.NCONTRACTNUMBER == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(306558), _itturnover.NCONTRACTNUMBER))).Trim().PadLeft(15).Substring(0, 15) + StringTable.Get(8730) +
                                       Convert.ToString(_itturnover.NSALESQTY == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(324533), _itturnover.NSALESQTY))).Trim().PadLeft(15).Substring(0, 15) + StringTable.Get(8730) +
                                       Convert.ToString(_itturnover.NTOTALVALUE == 0 ? "" : Convert.ToString(string.Format(StringTable.Get(306558), _itturnover.NTOTALVALUE))).Trim().PadLeft(15).Substring(0, 15) + StringTable.Get(8730) +
                                       _itturnover.DDTOFTRAN.ToString("dd-MM-yyyy").Trim().PadRight(10).Substring(0, 10) + StringTable.Get(8730);
                                sline2 = sline2 + StringTable.Get(109889);
                                WritetoFile(lnSameLine, sline2);
                                lnPlineno = lnPlineno + 1;
                            }
                            // Ends the client's block with entry 109889. The page check after it
                            // lets the next client start on a fresh page.
                            WritetoFile(lnSameLine, StringTable.Get(109889));
                            if (lnPlineno >= lnPgbreak)
                            {
                                PrintPageBreak(OptionType);
                                lnPageno = lnPageno + 1;
                                PrintPageHeader(OptionType);
                                lnPlineno = 16;
                            }
                        }
                        // This second check also covers a client whose filtered list was empty.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PrintPageBreak(OptionType);
                            lnPageno = lnPageno + 1;
                            PrintPageHeader(OptionType);
                            lnPlineno = 16;
                        }
                        // With page skip on, every client except the last starts on a new page,
                        // because sno equals totcount on the final group.
                        if (sno < totcount)
                        {
                            if (tnPageskip == 1)
                            {
                                PrintPageBreak(OptionType);
                                lnPageno = lnPageno + 1;
                                PrintPageHeader(OptionType);
                                lnPlineno = 16;
                            }
                        }
                    }
                    // A 110-dash rule, matching the detailed header width, closes the client list.
                    WritetoFile(1, new string('-', 110) + StringTable.Get(8880));
                }

                #endregion

                // lcPrintLine is written at the end of each copy.
                WritetoFile(1, lcPrintLine);
            }
            // Flush and close run once, after all copies are written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// The report number and heading are chosen by comparing OptionType with entry 324546, and
        /// the data heading is set only when they differ. The header width (130 or 110) depends
        /// only on OptionType being "S".
        /// </summary>
        private void PrintPageHeader(string OptionType)
        {
            if (OptionType == StringTable.Get(324546))
            {
                lcReportnumber = StringTable.Get(324579);
                lcReportHeading = StringTable.Get(324606);
            }
            else
            {
                lcReportnumber = StringTable.Get(324709);
                lcReportHeading = StringTable.Get(324738);
            }
            string lcFilters = string.Empty;
            // The condensed codes follow the heading text, so they act on the lines printed after
            // it.
            if (tcReportselect != StringTable.Get(287642))
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            if (OptionType != StringTable.Get(324546))
            {
                lcDataHeading = StringTable.Get(324890);
            }
            if (tcReportselect != StringTable.Get(287642))
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
            // The filter line holds the date range, entry 109889 and tcSpecialmessage, in
            // condensed mode.
            lcFilters = lcCondensemode + lcDateFrom + StringTable.Get(109889) + tcSpecialmessage;
            if (OptionType == "S")
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcFilters, 130, true, true, false, false);
            else
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcFilters, 110, true, true, false, false);
            // Body lines are counted from below the heading. For example, an lnExtraline of 2
            // makes lnPlineno 7.
            lnPlineno = 5 + lnExtraline;
        }

        /// <summary>
        /// Uses the same 130/110 width rule as PrintPageHeader, so the break rule is as wide as the
        /// page's heading.
        /// </summary>
        private void PrintPageBreak(string OptionType)
        {
            if (OptionType == "S")
                GetPageBreak(lcPrintLine, 130, true);
            else
                GetPageBreak(lcPrintLine, 110, true);
        }
    }
}
