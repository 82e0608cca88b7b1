/*
 * Writes fixed-width text reports of inter-settlement transfer rows through the inherited
 * DosPrinting output. PrintBody groups rows by Egroup, Vallan and InterSerial, prints a heading
 * block per group through the long HeadingMethode, then one padded row and a dash rule per record,
 * then a totals line per group. Page breaks come from comparing the inherited lnPlineno against
 * lnPgbreak, and lnFooterPending tells printpagefooter whether to return footer text or break the
 * page. PrintBodyRestricted prints a flat one-line-per-record listing under the short
 * HeadingMethode overload. Both printers call GetOptionSelect first, repeat the output tnTotcopies
 * times, and flush and close SW at the end.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Configuration;
using Microsoft.VisualBasic;

namespace BLL
{
    public class dosPayoutDeliveryInstruction : DosPrinting
    {
        public dosPayoutDeliveryInstruction()
        {
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int TotalDPID_Store = 0;
        public int TotalDPID
        {
            get { return TotalDPID_Store; }
            set { TotalDPID_Store = value; }
        }
        /// <summary>
        /// Separate DosPrinting instance, used here only to call GetNoInWords for the
        /// quantity-in-words column.
        /// </summary>
        DosPrinting loDos = new DosPrinting();
        modUser loUser = new modUser();
        /// <summary>
        /// Set to 1 just before a mid-group page break so the next printpagefooter call returns
        /// footer text; printpagefooter resets it to 0, and a call made while it is 0 breaks the
        /// page instead.
        /// </summary>
        private int lnFooterPending = 0;
        /// <summary>
        /// Each group produced by the key triple has at least one row, so loMainRow[0] is always
        /// present. Address must split on '?' into at least six parts, and for "BSE" rows
        /// FinancialYear needs at least nine characters, or the helpers throw.
        /// </summary>
        public void PrintBody(List<GetInterSettlementTransfer> _listActualDematData, string Depositor, string DPID, DateTime ExecutionDate, string CompanyName, string FinancialYear, string Address, bool ExtraBlankLine, bool DpName, string OrderBy)
        {
            string buffer = string.Empty;
            GetOptionSelect(false, "");
            // Each copy reprints every group, so the page and line counters are reset at its start
            // and each copy begins on page 1.
            for (int ctr = 0; ctr <= tnTotcopies - 1; ctr++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // Distinct key triples in first-seen order; each one becomes its own slip with its
                // own heading and totals.
                var Records = _listActualDematData.GroupBy(x => new { x.Egroup, x.Vallan, x.InterSerial }).Select(group => group.Key);
                double TotalDematQty = 0; int totalcount = 0;
                foreach (var objRecord in Records)
                {
                    // Rows for the key are filtered again from the full list for each key, so the
                    // work grows with groups times rows.
                    List<GetInterSettlementTransfer> loMainRow = _listActualDematData.Where(a => a.Egroup.Equals(objRecord.Egroup) && a.Vallan.Equals(objRecord.Vallan) && a.InterSerial.Equals(objRecord.InterSerial)).ToList();
                    string clientdpId = String.Empty;
                    // The exact text "Member Code" sorts by Shortscrip and then ClientName; any
                    // other value sorts by ClientName and then Shortscrip.
                    if (OrderBy.Equals("Member Code"))
                        loMainRow = loMainRow.OrderBy(x => x.Shortscrip).ThenBy(x => x.ClientName).ToList();
                    else
                        loMainRow = loMainRow.OrderBy(x => x.ClientName).ThenBy(x => x.Shortscrip).ToList();
                    // The client DP ID in the heading comes from the first row: NSDLClientID when
                    // its depository is "NSDL", otherwise CSDLDPID joined to CDSLDPCode.
                    if (loMainRow[0].Givdepository == "NSDL")
                        clientdpId = loMainRow[0].NSDLClientID;
                    else
                        clientdpId = loMainRow[0].CSDLDPID + loMainRow[0].CDSLDPCode;

                    HeadingMethode(loMainRow[0].InterSerial, Depositor, DPID, ExecutionDate, CompanyName, FinancialYear, Address, loMainRow[0].Vallan, clientdpId, loMainRow[0].Market1, ExtraBlankLine, DpName, loMainRow[0].Givdepository, loMainRow[0].ICPREFIX);

                    for (int i = 0; i < loMainRow.Count; i++)
                    {
                        // Breaks six lines before lnPgbreak to leave room for the footer. For
                        // example, with lnPgbreak 66 the break fires once lnPlineno reaches 60.
                        // The depository test uses row 0, but the IDs are taken from row i.
                        if (lnPlineno >= lnPgbreak - 6)
                        {
                            if (loMainRow[0].Givdepository == "NSDL")
                                clientdpId = loMainRow[i].NSDLClientID;
                            else
                                clientdpId = loMainRow[i].CSDLDPID + loMainRow[i].CDSLDPCode;
                            // Arms printpagefooter so the call two lines down returns footer text
                            // rather than breaking the page itself.
                            lnFooterPending = 1;
                            // The TMID built by getNVALLAN goes into printpagefooter's qtys
                            // parameter, and Market1 goes into hstkvarno.
                            string getqty = getNVALLAN(loMainRow[0].CEXCHCODE, Convert.ToString(loMainRow[0].Vallan), FinancialYear);
                            string lcpagefooter = printpagefooter(loMainRow[0].Market1, getqty, ExecutionDate, CompanyName);
                            WritetoFile(lnSameLine, lcpagefooter);

                            // After the footer, the page is broken, the line counter is reset, the
                            // page number is advanced, and the heading is reprinted from the
                            // current row.
                            GetPageBreak("", 162, true);
                            lnPlineno = 0;
                            lnPageno += 1;
                            HeadingMethode(loMainRow[i].InterSerial, Depositor, DPID, ExecutionDate, CompanyName, FinancialYear, Address, loMainRow[i].Vallan, clientdpId, loMainRow[i].Market1, ExtraBlankLine, DpName, loMainRow[i].Givdepository, loMainRow[i].ICPREFIX);
                        }
                        string Qty = loDos.GetNoInWords(Convert.ToDouble(loMainRow[i].Givqtys));
                        string cn = string.Empty;
                        // The client name is trimmed and cut to 20 characters, then padded to the
                        // 31-wide name column below.
                        if (Convert.ToString(loMainRow[i].ClientName).Trim().Length > 20)
                        {
                            cn = Convert.ToString(loMainRow[i].ClientName).Trim().Substring(0, 20);
                        }
                        else
                        { cn = Convert.ToString(loMainRow[i].ClientName).Trim(); }
                        // Four row layouts, chosen by row 0's depository and by DpName. This one
                        // adds a depository-name column, and padding before Substring(0, 21) keeps
                        // short names from throwing while cutting long ones to exactly 21
                        // characters.
                        if (loMainRow[0].Givdepository == "NSDL")
                        {
                            if (DpName)
                            {
                                buffer = "  " + Convert.ToString(loMainRow[i].CDPCODE).Trim().PadRight(13)
                                + "|" + cn.PadRight(31)
                                + "|" + (Convert.ToString(loMainRow[i].CDepositoryName).Trim().PadRight(21).Substring(0, 21))
                                + "|" + Convert.ToString(loMainRow[i].Isincode).Trim().PadRight(13)
                                + "|" + Convert.ToString(loMainRow[i].Shortscrip).Trim().PadRight(21)
                                + "|" + Convert.ToString(loMainRow[i].Givqtys).Trim().PadLeft(12)
                                + "|" + Qty.PadRight(31) + "" + "\n";
                                // The spacer line is counted at once; the row and its rule are
                                // counted together after the rule is written.
                                if (ExtraBlankLine)
                                {
                                    buffer += "" + "\n"; lnPlineno += 1;
                                }
                            }
                            else
                            {
                                // Puts CDPID in a 9-wide column instead of the depository name.
                                // PadRight only pads, so a longer ID widens the row.
                                buffer = "  " + Convert.ToString(loMainRow[i].CDPCODE).Trim().PadRight(13)
                                    + "|" + cn.PadRight(31)
                                    + "|" + (Convert.ToString(loMainRow[i].CDPID).Trim().PadRight(9))
                                    + "|" + Convert.ToString(loMainRow[i].Isincode).Trim().PadRight(13)
                                    + "|" + Convert.ToString(loMainRow[i].Shortscrip).Trim().PadRight(21)
                                    + "|" + Convert.ToString(loMainRow[i].Givqtys).Trim().PadLeft(12)
                                  + "|" + Qty.PadRight(31) + "" + "\n";
                                if (ExtraBlankLine)
                                {
                                    buffer += "" + "\n"; lnPlineno += 1;
                                }
                            }
                        }
                        else
                        {
                            if (DpName)
                            {
                                // Other depositories join CDPID and CDPCODE in the first column.
                                // PadLeft(0) leaves CDPID as it is, and CDPCODE is left-padded to
                                // 8 characters.
                                buffer = "  " + Convert.ToString(loMainRow[i].CDPID).Trim().PadLeft(0) + Convert.ToString(loMainRow[i].CDPCODE).Trim().PadLeft(8) + "|" + cn.PadRight(31)
                              + "|" + (Convert.ToString(loMainRow[i].CDepositoryName).Trim().PadRight(21).Substring(0, 21)) + "|" + Convert.ToString(loMainRow[i].Isincode).Trim().PadRight(13)
                              + "|" + Convert.ToString(loMainRow[i].Shortscrip).Trim().PadRight(21) + "|" + Convert.ToString(loMainRow[i].Givqtys).Trim().PadLeft(12)
                               + "|" + Qty.PadRight(31) + "" + "\n";
                                if (ExtraBlankLine)
                                {
                                    buffer += "" + "\n"; lnPlineno += 1;
                                }
                            }
                            else
                            {
                                // Layout without the depository-name column. Here the quantity is
                                // right-aligned in 11 characters rather than 12.
                                buffer = "  " + Convert.ToString(loMainRow[i].CDPID).Trim().PadLeft(0)
                                    + Convert.ToString(loMainRow[i].CDPCODE).Trim().PadLeft(8)
                                    + "|" + cn.PadRight(31) + "|" + Convert.ToString(loMainRow[i].Isincode).Trim().PadRight(13)
                                    + "|" + Convert.ToString(loMainRow[i].Shortscrip).Trim().PadRight(21) + "|" + Convert.ToString(loMainRow[i].Givqtys).Trim().PadLeft(11)
                                    + "|" + Qty.PadRight(31) + "" + "\n";
                                if (ExtraBlankLine)
                                {
                                    buffer += "" + "\n"; lnPlineno++;
                                }
                            }
                        }
                        // Group totals accumulate per row and are cleared after the group's totals
                        // line is built.
                        TotalDematQty += Convert.ToDouble(loMainRow[i].Givqtys);
                        totalcount++;

                        // The rule is 150 dashes, or 162 with DpName, the same widths
                        // HeadingMethode passes to GetHeading.
                        string lcline3 = PrintLine("-", 150);
                        if (DpName)
                        {
                            lcline3 = string.Empty;
                            lcline3 = PrintLine("-", 162);
                        }
                        buffer = buffer + lcline3 + "\n";
                        WritetoFile(lnSameLine, buffer);
                        // Counts the row and its rule as two printed lines toward the page-break
                        // test.
                        lnPlineno = lnPlineno + 2;
                    }
                    // lnPageno advances once for each finished group, on top of any mid-group
                    // breaks.
                    lnPageno++;
                    string getvallan = getNVALLAN(loMainRow[0].CEXCHCODE, Convert.ToString(loMainRow[0].Vallan), FinancialYear);


                    // A double total prints in its shortest form, so 1500 becomes "1500", padded
                    // to 20 characters before the instruction count.
                    buffer = "TOTAL TRANSFERS : " + TotalDematQty.ToString().PadRight(20)
                      + "TOTAL NO OF INSTRUCTS : " + totalcount.ToString()
                      + "   MARKET TYPE : " + loMainRow[0].Market1.ToString().PadRight(20)
                      + "   TMID : " + getvallan.ToString().PadRight(15)
                      + " DATE : " + ExecutionDate.ToString("dd.MM.yyyy")
                      + " COMPANY NAME : " + CompanyName + "" + "\n";

                    TotalDematQty = 0;
                    totalcount = 0;
                    // The line counter is reset so the next group's rows count from zero after its
                    // heading.
                    lnPlineno = 0;
                    WritetoFile(lnSameLine + 1, buffer);
                    string lcpagefooter1 = printpagefooter("", "", System.DateTime.Now, "");
                }

            }

            // Runs once, after all copies, so every copy goes into the same writer before it is
            // closed.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Returns a footer only when a break was armed through lnFooterPending. Otherwise it
        /// breaks the page at width 162 and returns null.
        /// </summary>
        private string printpagefooter(string hstkvarno, string qtys, DateTime trd_dt, string compname)
        {
            if (lnFooterPending == 1)
            {
                lnFooterPending = 0;
                String buffer = string.Empty;
                buffer = ("TOTAL TRANSFERS : " + hstkvarno.ToString().PadRight(20) + "   TMID : "
                + qtys.ToString().PadRight(15) + " DATE : " + trd_dt.ToString("dd.MM.yyyy") + " COMPANY NAME : " + compname + "" + "\n");
                return buffer;
            }
            else
            {
                GetPageBreak("", 162, true);
                return null;
            }

        }
        /// <summary>
        /// For "BSE", prefixes the Vallan with four characters of FinancialYear at indexes 2, 3, 7
        /// and 8, and left-pads a two-character Vallan with one zero. For example, "2023-2024" and
        /// "45" give "2324" and "045", so the result is "2324045". A Vallan of one, or three or
        /// more, characters is used as it is. Any other exchange gets NVALLAN back unchanged.
        /// </summary>
        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string getNVALLAN = string.Empty;
            if (Exchange == "BSE")
            {
                string VALLAN = NVALLAN;
                string[] VallanArray = VALLAN.Select(x => x.ToString()).ToArray();
                if (VALLAN.Length == 2)
                {
                    // Adding the int 0 to a string concatenates, so "45" becomes "045".
                    VALLAN = 0 + VALLAN;
                }
                string E = FinancialYear;
                string[] ExchArray = E.Select(X => X.ToString()).ToArray();
                E = ExchArray[2] + ExchArray[3] + ExchArray[7] + ExchArray[8];
                getNVALLAN = (E + VALLAN).ToString();
                return getNVALLAN;
            }
            else
            {
                return NVALLAN;
            }
        }
        /// <summary>
        /// Callers pass InterSerial as Vallan. The heading text and column captions are stored in
        /// inherited fields and handed to GetHeading, which prints them.
        /// </summary>
        private void HeadingMethode(long Vallan, string Depositorname, string DpId, DateTime newsetldt, string Compname, string Financialyear, string Compaddress, int Invoice, string ClientDpId, string Marketype, bool ExtraBlankLine, bool DpName, string Depository, string ICPREFIX
            )
        {
            // Company address lines are separated by '?'. The first part gets its own line and the
            // next five share one line, so fewer than six parts throws IndexOutOfRangeException.
            string[] AddressLines = Compaddress.Split(new char[] { '?' });
            string heading = string.Empty;
            heading = heading + "|" + Depositorname + "\n";
            heading = heading + "|" + AddressLines[0] + "\n";
            heading = heading + "|" + AddressLines[1] + "|" + AddressLines[2] + "|" + AddressLines[3] + "|" + AddressLines[4] + "|" + AddressLines[5] + "\n";
            heading += "DELIVERY / PAY - OUT INSTRUCTION SLIP" + "\n";
            bllSerialPrefix loSerialPrefix = new bllSerialPrefix();
            string SerialNo = loSerialPrefix.GetSerialPrefix(ICPREFIX, Depository, Convert.ToString(Vallan));
            // The serial is ICPREFIX, then the looked-up prefix, then Vallan. For example, "A",
            // "00" and 123 give "A00123".
            SerialNo = ICPREFIX + SerialNo + Convert.ToString(Vallan);
            heading = heading + "Inter Settlement No : " + SerialNo.PadRight(30) + "Spare Link Provider Code : " + DpId + "\n";
            // The date printed here is the current clock date, not the execution date used in the
            // footers.
            heading = heading + "Client DP ID : " + ClientDpId.ToString().PadRight(30) + "Date : " + DateTime.Now.ToString("dd.MM.yyyy") + "\n";
            heading = heading + "Company Name : " + Compname + "\n";
            heading += "\n";
            lcReportHeading = heading;
            // The caption is chosen by the same depository and DpName test that PrintBody uses for
            // its row layouts.
            if (Depository == "NSDL")
            {
                if (DpName)
                {
                    lcDataHeading = "PREFERD/ HSTKRET   DP  NAME / OSDR  NAME /CLIENT ID OF DELIVERER " + "\n";
                    lcDataHeading = lcDataHeading + " " + " BOID(DP ID CLIENT ID)     NAME OF SCRIPS   ISIN NUMBER   SHARE TYPE     QUANTITY       REMARKS";
                }
                else
                {
                    lcDataHeading = "PREFERD/ HSTKRET   DP  NAME / OSDR  NAME /CLIENT ID OF DELIVERER   HOLDER-TYPE       BENEFICIARY-ID " + "\n";
                    lcDataHeading = lcDataHeading + "                  NSDL-CDSL          NAME OF SCRIPS ISIN NUMBER   SHARE TYPE     QUANTITY       REMARKS";
                }
            }
            else
            {
                if (DpName)
                {
                    lcDataHeading = "PREFERD/ HSTKRET   DP  NAME / OSDR  NAME /CLIENT ID OF DELIVERER   HOLDER-TYPE   HOLDER-DP-ID" + "\n";
                    lcDataHeading = lcDataHeading + "                        BOID(DP ID CLIENT ID)        NAME OF SCRIPS ISIN NUMBER   SHARE TYPE     QUANTITY       REMARKS";
                }
                else
                {
                    lcDataHeading = "PREFERD/ HSTKRET   DP  NAME / OSDR   NAME /CLIENT ID OF DELIVERER " + "\n";
                    lcDataHeading = lcDataHeading + " " + " BOID(DP ID CLIENT ID)     NAME OF SCRIPS  ISIN NUMBER    SHARE TYPE     QUANTITY       REMARKS";
                }
            }
            lcDateFrom = null;
            // The width is 162 with the depository-name column and 150 without it, matching
            // PrintBody's dash rules.
            if (DpName)
            {
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 162, true, true, false);
            }
            else
            {
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false);
            }

        }

        /// <summary>
        /// Repeats Char count times by concatenation. A count of zero or less returns an empty
        /// string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string Line = string.Empty;
            for (int i = 0; i < count; i++)
            {
                Line = Line + Char;
            }
            return Line;

        }

        /// <summary>
        /// Prints rows in the order given, with no grouping or totals. The heading prints once per
        /// copy, and a 155-dash rule closes each copy.
        /// </summary>
        public void PrintBodyRestricted(List<GetInterSettlementTransfer> loMainRow, string CompanyName, string FinancialYear)
        {
            GetOptionSelect(false, "");
            for (int ctr = 0; ctr <= tnTotcopies - 1; ctr++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                HeadingMethode(CompanyName, FinancialYear);
                // tnPageskip was set to 0 just above, so this reset only runs if the heading call
                // changed it to 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                for (int i = 0; i < loMainRow.Count; i++)
                {
                    llBottomconfirmation = false;
                    // PadRight followed by Substring forces the first four columns to exactly 15,
                    // 32, 9 and 11 characters, padding short values and cutting long ones.
                    // CSMSMessage is the untruncated last column.
                    string buffer = "" + "|" + Convert.ToString(loMainRow[i].Compcode).Trim().PadRight(15).Substring(0, 15)
                        + "|" + Convert.ToString(loMainRow[i].ClientName).Trim().PadRight(32).Substring(0,32)
                        + "|" + Convert.ToString(loMainRow[i].CDPID).Trim().PadRight(9).Substring(0, 9)
                        + "|" + Convert.ToString(loMainRow[i].CDPCODE).Trim().PadLeft(0).PadRight(11).Substring(0, 11)
                        + "|" + Convert.ToString(loMainRow[i].CSMSMessage).Trim() + ControlChars.NewLine;
                    WritetoFile(lnSameLine, buffer);
                    lnPlineno = lnPlineno + 1;

                }

                // The closing rule is 155 dashes, the same width passed to GetHeading in the short
                // heading.
                WritetoFile(1, new String('-', 155) + ControlChars.NewLine);
            }
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Sets the run-date and run-time flags, the report number, a two-line heading with the
        /// company and period, and three column captions, then prints them through GetHeading at
        /// width 155.
        /// </summary>
        private void HeadingMethode(string CompanyName, string FinancialYear
            )
        {
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            #region 
            lcReportnumber = "P15502";
            lcReportHeading = CompanyName;
            lcReportHeading = lcReportHeading + "" + "\n";
            lcReportHeading = lcReportHeading + "SECURITIES TRANSACTION REPORT (NSDL FORMAT) FOR THE PERIOD " + FinancialYear;
            lcDataHeading = "";
            lcDataHeading = lcDataHeading + "M.CODE" + "" + "|";
            lcDataHeading = lcDataHeading + "CDPNAME" + "" + "                  " + "|";
            lcDataHeading = lcDataHeading + "CHECK" + "";
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155, false, true, false);
            #endregion

        }

    }
}
