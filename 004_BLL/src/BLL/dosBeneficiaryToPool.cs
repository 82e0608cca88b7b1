/*
 * Prints two text reports for GetBeneficiaryToPool rows through the inherited DosPrinting output.
 * PrintBody groups rows by a combined DPID, then by settlement (exchange, book type, valan). It
 * prints numbered slips of at most MaxEntries lines, each with a heading from printheading and a
 * serial that counts up from the group's StartSerial. PrintBodyBreakup groups rows by settlement
 * only and lists each row with available and pickup quantities under a heading from
 * headingNSDLBreak, adding a total for each DP code and scrip pair that has more than one row.
 * Both methods repeat their output tnTotcopies times, share the line, page and total fields with
 * the base class, and close SW at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class dosBeneficiaryToPool : DosPrinting
    {
        /// <summary>
        /// Slip line number printed in the first column; it restarts at 1 for each slip page and
        /// also measures how full the page is against MaxEntries.
        /// </summary>
        int lnQuantity = 1;
        /// <summary>
        /// Separate DosPrinting instance used only for GetNoInWords, which fills the
        /// quantity-in-words column.
        /// </summary>
        DosPrinting dd = new DosPrinting();

        /// <summary>
        /// Running total: in PrintBody the sum of NMISMATCHQTY on the current slip page, in
        /// PrintBodyBreakup the sum of NSTKPICKUP for the current DP code and scrip group.
        /// </summary>
        double lnTotQuantity = 0;
        int lnHeadingCount = 0;
        int lnPageSerial = 0;
        /// <summary>
        /// Offset added to StartSerial for the next serial within one DPID; it rises by one for
        /// each slip page, continuation pages included, and goes back to 0 for each DPID.
        /// </summary>
        int tempI = 0;

        public dosBeneficiaryToPool()
        {
        }
        /// <summary>
        /// Count of distinct settlements: in PrintBody within the current slip's rows, in
        /// PrintBodyBreakup across all rows.
        /// </summary>
        public int TotalExchPerClient
        {
            get;
            set;
        }
        public int TotalDPID
        {
            get;
            set;
        }
        /// <summary>
        /// Each slip page holds at most MaxEntries lines, taken from the settlement's first row;
        /// extra rows continue on further pages with new serials. Example: MaxEntries 5 and 12 rows
        /// give pages of 5, 5 and 2 lines with serials StartSerial, +1 and +2, and the next
        /// settlement in the same DPID starts at +3.
        /// </summary>
        public void PrintBody(List<GetBeneficiaryToPool> _listtemp, string tcCompnayName, string tcAction,string FinancialYear,DateTime ExecutionDate)
        {
            string lcLine = string.Empty;
            string lcHeading = string.Empty;
            GetOptionSelect(false, "");
            for (int i = 0; i < _listtemp.Count; i++)
            {
                // DPID is CDPID joined with CDPCODE; it is the grouping key for both levels below
                // and is printed as the pool account number for non-CDSLU rows.
                _listtemp[i].DPID = _listtemp[i].CDPID + _listtemp[i].CDPCODE;
            }

            for (int lnCopycount = 0; lnCopycount <= tnTotcopies - 1; lnCopycount++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                // GroupBy keeps the order of first appearance, so DPIDs print in input order.
                var dpidGroups = _listtemp.GroupBy(b => new { b.DPID })
                 .Select(g => new
                 {
                     DPID = g.Key.DPID,

                 });

                TotalDPID = dpidGroups.Count();
                lnPageSerial = 0;

                foreach (var _objdpid in dpidGroups)
                {
                    // Serials restart from StartSerial for every DPID because tempI returns to 0.
                    lnQuantity = 1;
                    lnPageSerial = 0;
                    tempI = 0;
                    List<GetBeneficiaryToPool> listofDpidGroup = _listtemp.Where(p => p.DPID.Equals(_objdpid.DPID)).ToList();
                    var settlementGroups = listofDpidGroup.GroupBy(b => new { b.CEXCHCODE, b.CBOOKTYPE, b.NVALLAN, b.DPID })
                                  .Select(g => new
                                  {
                                      CEXCHCODE = g.Key.CEXCHCODE,
                                      CBOOKTYPE = g.Key.CBOOKTYPE,
                                      NVALLAN = g.Key.NVALLAN,
                                      DPID = g.Key.DPID,

                                  });

                    foreach (var _objsettlement in settlementGroups)
                    {
                        if (lnPageno > 1)
                            lnPageno++;
                        lnQuantity = 1;

                        // All rows of one settlement within this DPID; the list always has at
                        // least one row, because the group came from these same rows.
                        List<GetBeneficiaryToPool> tlist = listofDpidGroup.Where(p => p.CEXCHCODE.Equals(_objsettlement.CEXCHCODE) & p.CBOOKTYPE.Equals(_objsettlement.CBOOKTYPE) & p.NVALLAN.Equals(_objsettlement.NVALLAN) & p.DPID.Equals(_objdpid.DPID)).ToList();
                        // Serial for the slip's first page. StartSerial 500 gives 500 for the
                        // first settlement, and 501 for the next one if the first fits on one
                        // page.
                        long lnSerial = Convert.ToInt64(tlist[0].StartSerial) + tempI;
                        tempI++;


                        printheading(tlist, Convert.ToString(_objdpid.DPID), _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), _objsettlement.NVALLAN.ToString(), Convert.ToString(lnSerial), FinancialYear, ExecutionDate, tcCompnayName);

                        // The heading fills the top of the page, so body line counting resumes at
                        // 10.
                        lnPlineno = 10;

                        // tlist already holds a single settlement, so this count is 1 and the loop
                        // below runs once, with j = 0.
                        TotalExchPerClient = tlist.GroupBy(x => new { x.CEXCHCODE, x.CBOOKTYPE, x.NVALLAN }).Select(y => new { y.Key.CEXCHCODE, y.Key.CBOOKTYPE, y.Key.NVALLAN }).Count();

                        // The client code is taken from the first row of the group.
                        tcClientcode = tlist[0].CCLIENTCODE;

                        int lnMaxEntries = tlist[0].MaxEntries;

                        // Index of the next row to print; it carries over to continuation pages,
                        // so each row prints once.
                        var recCnt = 0;

                        for (int j = 0; j < TotalExchPerClient; j++)
                        {
                            // Each pass prints one slip page and its total. The loop ends when the
                            // page was not full or when no rows remain.
                            while (true)
                            {
                                while (lnQuantity <= lnMaxEntries && recCnt < tlist.Count)
                                {
                                    // An overflow in the middle of a slip repeats the heading with
                                    // the same serial; a full slip gets a new serial further down.
                                    if (lnPlineno >= lnPgbreak)
                                    {
                                        PageBreak();
                                        lnPageno = lnPageno + 1;
                                        lnPlineno = 10;
                                        printheading(tlist, Convert.ToString(_objdpid.DPID), _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), _objsettlement.NVALLAN.ToString(), Convert.ToString(lnSerial), FinancialYear, ExecutionDate, tcCompnayName);


                                    }

                                    // Rows with zero or negative quantity keep whatever
                                    // QuantityWords they already had.
                                    if (tlist[recCnt].NMISMATCHQTY > 0)
                                        tlist[recCnt].QuantityWords = dd.GetNoInWords(tlist[recCnt].NMISMATCHQTY);

                                    // Fixed-width line: slip number 7, ISIN 13, name 20, quantity
                                    // 14, words 40. The custom numeric format prints a zero
                                    // quantity as an empty field.
                                    lcLine = (lnQuantity.ToString().PadLeft(7)) + HL + Convert.ToString(tlist[recCnt].CISINCODE).Trim().PadRight(13) + HL + Convert.ToString(tlist[recCnt].CSCRIPNAME).Trim().PadRight(20) + HL + tlist[recCnt].NMISMATCHQTY.ToString("###,###,###,###,###").Trim().PadLeft(14) + HL + Convert.ToString(tlist[recCnt].QuantityWords).Trim().PadRight(40) + lcCrlf;

                                    lnTotQuantity = lnTotQuantity + tlist[recCnt].NMISMATCHQTY;

                                    // Each row is followed by a 140-dash rule, which is why the
                                    // line count rises by 2 per row.
                                    lcHeading = PrintLine("-", 140);
                                    lcLine = lcLine + lcHeading + lcCrlf;
                                    WritetoFile(lnSameLine, lcLine);
                                    lnPlineno = lnPlineno + 2;
                                    lnQuantity = lnQuantity + 1;
                                    recCnt++;
                                }

                                // The total and the footer are written for every slip page, then
                                // the total is reset, so each page shows only its own rows.
                                lcLine = "TOTAL : " + lnTotQuantity.ToString("###,###,###,###,###") + lcCrlf;

                                lcLine = lcLine + "***** CM : " + tcCompnayName + " ISSUED FOR CURRENT BILLING DATE *****" + HL;
                                lnTotQuantity = 0;
                                lnPlineno = 10;
                                WritetoFile(lnSameLine + 1, lcLine);
                                // A full page (lnQuantity - 1 equal to MaxEntries) with rows left
                                // continues on a new page; a partly filled page or an exhausted
                                // list ends the settlement. With MaxEntries 5 and exactly 10 rows,
                                // printing stops after the second page because recCnt reaches 10.
                                if (lnQuantity - 1 != tlist[j].MaxEntries || recCnt >= tlist.Count)
                                    break;
                                PageBreak();
                                lnPageno = lnPageno + 1;
                                lnQuantity = 1;
                                lnPageSerial++;
                                // A continuation page takes StartSerial plus the same running
                                // offset used for the first page of each group.
                                string lcPageSerial = Convert.ToString(Convert.ToInt64(tlist[0].StartSerial) + tempI);
                                tempI++;
                                printheading(tlist, Convert.ToString(_objdpid.DPID), _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), _objsettlement.NVALLAN.ToString(), lcPageSerial, FinancialYear, ExecutionDate, tcCompnayName);
                            }

                        }

                        // Ends the settlement with a 150-dash rule and a page eject, so the next
                        // settlement starts on a fresh page.
                        WritetoFile(1, new string('-', 150) + lcPageeject);

                    }
                }

            }

            SW.Flush();
            SW.Flush();
            SW.Close();
            

        }
        /// <summary>
        /// Repeats Char count times; a count of 0 or less gives an empty string.
        /// </summary>
        public string PrintLine(string Char, int count)
        {
            string tc = string.Empty;
            for (int i = 0; i < count; i++)
            {
                tc += Char;
            }
            return tc;
        }
        /// <summary>
        /// Builds a page heading from the first row of ld and hands it to GetHeading together with
        /// the column headings. tc is the DPID; tcserial arrives as the bare number and is prefixed
        /// here.
        /// </summary>
        void printheading(List<GetBeneficiaryToPool> ld, string tc, string tcexcode, string tcbooktype, string tcvalan, string tcserial, string tcfy, DateTime tdExecutionDate, string tcmname)
        {

            string lcHeading = string.Empty;
            lcHeading = lcHeading + HL + ld[0].DepositoryName + lcCrlf;
            lcHeading = lcHeading + HL + ld[0].Address1 + lcCrlf;
            // This Date field shows the time of printing, not the execution date printed further
            // down.
            lcHeading = lcHeading + HL + ld[0].Address2 + HL + ld[0].Address3 + HL + ld[0].CITY + HL + ld[0].STATE + HL + ld[0].PINCODE + HL + "      Date :" + DateTime.Now.ToString("dd/MM/yyyy") + HL + lcCrlf;
            var lcSegment = string.Empty;

            // CDSLU rows print the DP ID and DP code and take the segment from DEMPRINT; all other
            // rows print the pool account number and take the segment from CDSLBOOK.
            if (ld[0].CDepository == "CDSLU")
            {
                lcSegment = ld[0].DEMPRINT;
                lcHeading = lcHeading + "       DP ID :" + ld[0].CDPID + "    DP CODE :" + ld[0].CDPCODE + lcCrlf;
            }
            else
            {
                lcHeading = lcHeading + "         POOL AC NO :" + tc + lcCrlf;
                lcSegment = ld[0].CDSLBOOK;
            }

            var lcCriteria = string.Empty;

            if (ld[0].CDepository == "CDSLU")
            {
                lcHeading = lcHeading + lcHeaderstart + "Beneficiaries to POOL !" + lcCrlf;
                // PadRight followed by Substring makes the company name exactly 20 characters,
                // padding short names and cutting long ones.
                lcHeading = lcHeading + HL + "  " + tcmname.PadRight(20).Substring(0, 20) + lcCrlf;
            }
            else
            {
                // Criteria picks the title suffix; a value other than H, N or A leaves the title
                // line out.
                if (ld[0].Criteria != null)
                    lcCriteria = ld[0].Criteria.Trim();
                if (lcCriteria == "H")
                    lcHeading = lcHeading + lcHeaderstart + "Beneficiaries to POOL ! (Less Holidng Deposioted 3 in 1 day)" + lcCrlf;
                else if (lcCriteria == "N")
                    lcHeading = lcHeading + lcHeaderstart + "Beneficiaries to POOL ! (11 AM Trades)" + lcCrlf;
                else if (lcCriteria == "A")
                    lcHeading = lcHeading + lcHeaderstart + "Beneficiaries to POOL ! (AUCTION)" + lcCrlf;
                lcHeading = lcHeading + HL + "      Clearing Memberid :" + ld[0].CCDSLCLEARINGMEMBERID + lcCrlf;

            }
            lnHeadingCount++;
            bllSerialPrefix pp = new bllSerialPrefix();

            // The printed serial is CPREFIX, then whatever bllSerialPrefix returns for that
            // prefix, depository and serial, then the serial itself.
            tcserial = Convert.ToString(ld[0].CPREFIX) + pp.GetSerialPrefix(Convert.ToString(ld[0].CPREFIX), Convert.ToString(ld[0].CDepository), Convert.ToString(tcserial)) + Convert.ToString(tcserial);
            lcHeading = lcHeading + "    SERIAL NUMBER :" + tcserial + lcCrlf;
            string parm = string.Empty;
            // CDSLU rows and criteria A print the pool member ID, criteria N prints the principal
            // account, and any other case leaves an empty line.
            if (ld[0].CDepository == "CDSLU")
                parm = "     Pool Member ID :" + ld[0].CNSDLCMBPID;
            else if (lcCriteria == "N")
                parm = "  Pool Principle Ac :" + ld[0].CCDSLPRINCIPALACCOUNT;
            else if (lcCriteria == "A")
                parm = "     Pool Member ID :" + ld[0].CNSDLCMBPID;
            else if (lcCriteria == "A")
                parm = " Early Payin Ac No. :" + ld[0].CEARLYPAYINACCOUNTNUMBER;

            lcHeading = lcHeading + parm + lcCrlf;

            // getNVALLAN changes the valan only for the MCDXCDS exchange.
            tcvalan = getNVALLAN(tcexcode, tcvalan, tcfy);

            lcHeading = lcHeading + "        VALAN NO :" + tcvalan + lcCrlf;

            lcHeading = lcHeading + "  SEGMENT :" + lcSegment + "      EXECUTION DATE :" + tdExecutionDate.ToString("dd/MM/yyyy");

            // Stored in inherited fields and passed on with the inherited lcReportnumber, which
            // headingNSDLBreak overwrites.
            lcReportHeading = lcHeading;
            lcDataHeading = lcCrlf;
            lcDataHeading = lcDataHeading + "SRL. NO.  " + HL + "ISIN NUMBER" + HL + "COMMODITY NAME" + HL + "        QUANTITY" + HL + "   QTY(IN WORDS)" + lcCrlf;
            lcDataHeading = lcDataHeading + PrintLine("-", 150) + HL;
            lcDateFrom = null;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);


        }
        /// <summary>
        /// Page break at width 150, matching the slip headings; PrintBodyBreakup uses it inside a
        /// group and PageBreakBreakup (width 148) between groups.
        /// </summary>
        private void PageBreak()
        {
            GetPageBreak("", 150, true);
        }

        #region Break_UP
        /// <summary>
        /// Lists every row of each settlement across all DPIDs. Sorting by DP code, then scrip
        /// name, makes the DP code and scrip groups print in that order within each settlement.
        /// </summary>
        public void PrintBodyBreakup(List<GetBeneficiaryToPool> _listtemp, string tcCompnayName, string tcAction,string FinancialYear,DateTime TDate)
        {
            _listtemp = _listtemp.OrderBy(a => a.CDPCODE).ThenBy(a => a.CSCRIPNAME).ToList();
            string lcHeading = string.Empty;
            GetOptionSelect(false, "");
            // Both branches build DPID the same way; this method does not group by DPID.
            for (int i = 0; i < _listtemp.Count; i++)
            {
                if (_listtemp[i].CDepository == "CDSLU")
                    _listtemp[i].DPID = _listtemp[i].CDPID + _listtemp[i].CDPCODE;
                else
                    _listtemp[i].DPID = _listtemp[i].CDPID + _listtemp[i].CDPCODE;
            }
            for (int lnCopycount = 0; lnCopycount <= tnTotcopies - 1; lnCopycount++)
            {
                lnPlineno = 10;
                lnPageno = 1;
                tnPageskip = 0;


                var settlementGroups = _listtemp.GroupBy(b => new {  b.CEXCHCODE, b.CBOOKTYPE, b.NVALLAN })
                  .Select(g => new
                  {
                      CEXCHCODE = g.Key.CEXCHCODE,
                      CBOOKTYPE = g.Key.CBOOKTYPE,
                      NVALLAN = g.Key.NVALLAN
                  });

                // Counts settlements across all rows, not per client.
                TotalExchPerClient = settlementGroups.Count();

             
                foreach (var _objsettlement in settlementGroups)
                {
                    lnQuantity = 1;


                    List<GetBeneficiaryToPool> llist = _listtemp.Where(p => p.CEXCHCODE.Equals(_objsettlement.CEXCHCODE) & p.CBOOKTYPE.Equals(_objsettlement.CBOOKTYPE) & p.NVALLAN.Equals(_objsettlement.NVALLAN)).ToList();
                    // Formatted once per settlement, then again on each page break with the same
                    // inputs.
                    var tcvalan = getNVALLAN(_objsettlement.CEXCHCODE.ToString(), _objsettlement.NVALLAN.ToString(), FinancialYear);



                    headingNSDLBreak(llist, _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), tcvalan,tcCompnayName, TDate);

                    var scripGroups = llist.GroupBy(b => new { b.CDPCODE,b.CSCRIPNAME })
                      .Select(g => new
                      {
                          CDPCODE = g.Key.CDPCODE,
                         CSCRIPNAME=g.Key.CSCRIPNAME
                      });


                    // A group with one row gets neither the leading blank line nor a Total line.
                    foreach (var g in scripGroups)
                    {
                        lnTotQuantity = 0;
                        List<GetBeneficiaryToPool> tlist = llist.Where(p => p.CSCRIPNAME.Equals(g.CSCRIPNAME)&& p.CDPCODE.Equals(g.CDPCODE)).ToList();


                        // The check comes before the group, so a new heading precedes the group's
                        // rows; after a heading, body lines count from 13.
                        if (lnPlineno >= lnPgbreak)
                        {
                            PageBreakBreakup();
                            lnPageno = lnPageno + 1;
                            tcvalan = getNVALLAN(_objsettlement.CEXCHCODE.ToString(), _objsettlement.NVALLAN.ToString(), FinancialYear);
                            headingNSDLBreak(llist, _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), tcvalan,tcCompnayName, TDate);
                            lnPlineno = 13;
                        }
                        if (tlist.Count > 1)
                        {
                            // The blank line stays in lcHeading and is written in front of the
                            // group's first row.
                            lcHeading = lcCrlf;
                            lnPlineno = lnPlineno + 1;
                        }



                        for (int j = 0; j < tlist.Count; j++)
                        {

                            // An overflow within a group repeats the heading, and the quantity
                            // total keeps running across the break.
                            if (lnPlineno >= lnPgbreak)
                            {
                                PageBreak();
                                lnPageno = lnPageno + 1;
                                tcvalan = getNVALLAN(_objsettlement.CEXCHCODE.ToString(), _objsettlement.NVALLAN.ToString(), FinancialYear);
                                headingNSDLBreak(llist, _objsettlement.CEXCHCODE.ToString(), _objsettlement.CBOOKTYPE.ToString(), tcvalan,tcCompnayName, TDate);
                                lnPlineno = 13;

                            }
                            var lcAvailable = tlist[j].NSTKAVAILABLE.ToString("###,###,###,###,###");
                            var lcPickup = tlist[j].NSTKPICKUP.ToString("###,###,###,###,###");
                            // Columns in order: DP code, DP ID, ISIN, scrip code, scrip name,
                            // client code, client name cut to 24, available and pickup quantities.
                            // Only the client name is truncated, so longer values in other columns
                            // widen the line.
                            lcHeading = lcHeading + lcCondensemode + HL + Convert.ToString(tlist[j].CDPCODE).Trim().PadRight(9) + HL + Convert.ToString(tlist[j].CDPID).Trim().PadRight(9) + HL + Convert.ToString(tlist[j].CISINCODE).Trim().PadRight(13) + HL + Convert.ToString(tlist[j].CSCRIPCODE).Trim().PadRight(12) + HL + Convert.ToString(tlist[j].CSCRIPNAME).Trim().PadRight(21) + HL + Convert.ToString(tlist[j].CCLIENTCODE).Trim().PadRight(13) + HL + Convert.ToString(tlist[j].CCLIENTNAME).Trim().PadRight(24).Substring(0, 24) + HL + lcAvailable.Trim().PadLeft(11) + HL + lcPickup.Trim().PadLeft(10) + lcCrlf;
                            // Only pickup quantities go into the group total.
                            lnTotQuantity = lnTotQuantity + tlist[j].NSTKPICKUP;

                            WritetoFile(lnSameLine, lcHeading);
                            lcHeading = "";

                            lnPlineno = lnPlineno + 1;
                        }
                        if (tlist.Count > 1)
                        {
                            var tnTotalQty = lnTotQuantity.ToString("###,###,###,###,###");
                            lcHeading = "Total" + "  : " + tnTotalQty.ToString().PadLeft(15) + lcCrlf;
                            lnPlineno = lnPlineno + 1;
                            WritetoFile(lnSameLine, lcHeading);
                            lcHeading = "";
                        }

                    }

                    WritetoFile(1, new string('-', 150) + lcPageeject);

                }

            }
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Builds the break-up report heading; both date fields show tdDate.
        /// </summary>
        void headingNSDLBreak(List<GetBeneficiaryToPool> ld, string tcexcode, string tcbooktype, string tcvalan,string tcCompnayName, DateTime tdDate)
        {
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            var lcHeading = string.Empty;
            lcHeading = lcHeading + tcCompnayName + lcCrlf;
            lcHeading = lcHeading + "***********************STATEMENT OF ISSUE CONSIGMENT**************************" + lcCrlf;

            lcHeading = lcHeading + "   BOOKTYPE :" + tcexcode.PadRight(15) + "  EXCHANGE CODE :" + tcbooktype + "  VALAN NUMBER :" + tcvalan + lcCrlf;

            lcHeading = lcHeading + "   DATE FROM :" + tdDate.ToString("dd/MM/yyyy").PadRight(15) + "  TO :" + tdDate.ToString("dd/MM/yyyy");

            lcReportHeading = lcHeading;
            lcDataHeading = lcCondensemode + "   DPID      CLID      SECURITY ID  SYMBOL       SECURITY Name         CLIENT CODE   PARTCLAR NAME            AVAIL QTY   PICKUP QTY";

            lcDateFrom = null;
            // Overwrites the inherited report number, which printheading passes to GetHeading
            // unchanged, so it stays in effect for later headings on this instance.
            lcReportnumber = "COM-R-080(2)";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 150, true, true, false, false);

        }
        private void PageBreakBreakup()
        {
            GetPageBreak("", 148, true);
        }
        #endregion
        #region getVales
        /// <summary>
        /// For MCDXCDS, returns the characters at positions 2-3 and 7-8 of FinancialYear, followed
        /// by the valan as three digits. Every other exchange gets NVALLAN back unchanged. The
        /// MCDXCDS path needs FinancialYear to be at least 9 characters long.
        /// </summary>
        public string getNVALLAN(string Exchange, string NVALLAN, string FinancialYear)
        {
            string outputString=string.Empty;
            if (Exchange == "MCDXCDS")
            {
                // This result is always replaced by the next check, since any length under 2 is
                // also at most 3.
                if (NVALLAN.ToString().Length < 2)
                {
                    string lcFromYear = FinancialYear.Substring(2, 2);
                    string lcToYear = FinancialYear.Substring(7, 2);
                    string lcVallan = NVALLAN.ToString().Length == 1 ? "0" + Convert.ToString(NVALLAN) : Convert.ToString(NVALLAN);

                    outputString = lcFromYear + lcToYear + lcVallan;
                }
                // Valans of up to three characters are zero-padded to three: 7 becomes 007 and 45
                // becomes 045, while an empty valan adds nothing.
                if (NVALLAN.ToString().Length <= 3)
                    outputString = FinancialYear.Substring(2, 2) + FinancialYear.Substring(7, 2) + (NVALLAN.ToString().Length == 1 ? "00" + Convert.ToString(NVALLAN) : NVALLAN.ToString().Length == 2 ? "0" + Convert.ToString(NVALLAN) : Convert.ToString(NVALLAN));
                // Longer valans keep only their last three characters, so 12345 gives 345.
                if (NVALLAN.ToString().Length > 3)
                    outputString = FinancialYear.Substring(2, 2) + FinancialYear.Substring(7, 2) + NVALLAN.Substring(NVALLAN.ToString().Length - 3);
                return outputString;
            }
            else
            {
                return NVALLAN;
            }

        }
        #endregion
    }
}
