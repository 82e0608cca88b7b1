/*
 * Writes a text-mode client bill report through the DosPrinting base. Ledger.PrintBody walks the
 * bill rows client by client, then by segment (exchange, book type, settlement, book type code),
 * then by scrip, and writes one fixed-width credit/debit line per row. PrintHeader builds the
 * client address and bill heading from the first matching row, PrintFooter writes the segment
 * totals, net amount, ledger balance and a SEBI registration line, and PageBreak starts a new
 * page. All of them share the base class's lnPlineno, lnPageno and lcDetailLine, which decide when
 * a page is full and whether a per-client page skip is needed. The output writer is flushed and
 * closed only at the end of PrintBody.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Model;
using System.Data.Common;
using System.Globalization;


public class ClientBillCashDos
{
    /// <summary>
    /// Keeps the current user, whose branch ID, licence value and company name appear in the
    /// printed lines. PrintBody closes the shared writer when it finishes.
    /// </summary>
    public class Ledger : DosPrinting
    {
        private string cexch = string.Empty;
        private string ccbooktypecode = string.Empty;
        /// <summary>
        /// Holds the last detail line written. PageBreak clears it, so a non-blank value means rows
        /// were printed since the last break; PrintBody checks this before a per-client page skip
        /// so it does not eject an empty page.
        /// </summary>
        private string lcDetailLine = string.Empty;

        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Number of distinct exchange/book type/settlement/book type code groups for the current
        /// client, counted before AD and B4 rows are left out. PrintFooter chooses its layout
        /// branch on whether this equals 1.
        /// </summary>
        public int TotalExchPerClient { get; set; }
        /// <summary>
        /// Number of distinct scrip name/strike/option type groups in the current segment,
        /// recomputed for each segment.
        /// </summary>
        public int TotalScripPerClient { get; set; }

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The bill list must hold at least one row. The first header reads members of
        /// FirstOrDefault() directly, and FirstOrDefault() returns null on an empty list.
        /// </summary>
        public void PrintBody(List<Model.NotionalProfitLossDerEntity> _listGetClientBillDerEntity, Model.NotionalPrfLossFilterCriteria objClientBillFilterCriteria, List<Model.GetClientBill> _listGetClientBill, DataTable loDataTable, List<GetSebiRegJurisdiction> lstSebiRegino)
        {

            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            tnPageskip = 0;
            // Prints the whole report tnTotcopies times, restarting the line and page counters for
            // each copy.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                // The first page header uses the first row's client, exchange and book type code.
                // If that code is AD or B4, PrintHeader finds no address row.
                PrintHeader(objClientBillFilterCriteria, _listGetClientBill, _listGetClientBill.FirstOrDefault().CCLIENTCODE, _listGetClientBill.FirstOrDefault().CEXCH, _listGetClientBill.FirstOrDefault().CBOOKTYPECODE);

                // Gives the distinct client codes in the order they first appear in the list.
                var grouped = _listGetClientBill.GroupBy(row => new
                {
                    row.CCLIENTCODE,

                }).Select(custom => custom.Key);

                cexch = _listGetClientBill.FirstOrDefault().CEXCH.ToString();
                ccbooktypecode = _listGetClientBill.FirstOrDefault().CBOOKTYPECODE.ToString();

                foreach (var head in grouped)
                {
                    var items = _listGetClientBill.Where(x => x.CCLIENTCODE.Equals(Convert.ToString(head.CCLIENTCODE))).ToList();
                    if (items.Count == 0)
                    {
                        continue;
                    }
                    if (items.Count > 0)
                    {
                        llBottomconfirmation = false;
                        // The page is full once lnPlineno reaches lnPgbreak. The client's first
                        // segment then starts on a new page with its own header.
                        if (!(lnPlineno < lnPgbreak))
                        {
                            PageBreak();
                            lnPageno += 1;
                            PrintHeader(objClientBillFilterCriteria, _listGetClientBill, items.FirstOrDefault().CCLIENTCODE, items.FirstOrDefault().CEXCH, items.FirstOrDefault().CBOOKTYPECODE);
                            // Forces the line count to 17 after this header, overriding the 12 +
                            // lnExtraline that PrintHeader sets. The row-level breaks below use 16
                            // instead.
                            lnPlineno = 17;
                        }
                        // Rows with book type code AD or B4 are never printed and never totalled.
                        // Each remaining distinct key becomes one segment with its own banner and
                        // footer.
                        var segmentWise = items.Where(x => x.CBOOKTYPECODE != "AD" && x.CBOOKTYPECODE != "B4").GroupBy(o => new
                        {
                            o.CEXCH,
                            o.CBOOKTYPE,
                            o.NSETTLEMENT,
                            o.CBOOKTYPECODE
                        }).Select(m => m.Key);

                        this.TotalExchPerClient = items.GroupBy(o => new
                        {
                            o.CEXCH,
                            o.CBOOKTYPE,
                            o.NSETTLEMENT,
                            o.CBOOKTYPECODE
                        }).Select(m => m.Key).Count();
                        foreach (var item in segmentWise)
                        {
                            // With one page per client, every segment after the first page gets a
                            // fresh header. A page is only ejected first when a detail line is
                            // pending, so a break that was just taken is not repeated.
                            if (objClientBillFilterCriteria.PageSkipPerClient == 1 && lnPageno != 1)
                            {
                                if (!(string.IsNullOrWhiteSpace(lcDetailLine)))
                                {
                                    PageBreak();
                                    lnPageno = lnPageno + 1;
                                }
                                PrintHeader(objClientBillFilterCriteria, _listGetClientBill, items[0].CCLIENTCODE, item.CEXCH, item.CBOOKTYPECODE);
                            }

                            // The match is on exchange, book type, settlement and book type code,
                            // so each segment holds only its own rows.
                            var itemSegWise = items.Where(x => x.CEXCH.Equals(item.CEXCH) && x.CBOOKTYPE.Equals(item.CBOOKTYPE) && x.NSETTLEMENT.Equals(item.NSETTLEMENT) && x.CBOOKTYPECODE == item.CBOOKTYPECODE).ToList();

                            string Segment = "";
                            // The segment banner is written as one line but counted as two in
                            // lnPlineno.
                            Segment = "Exchange : " + item.CEXCH + "    Book Type : " + item.CBOOKTYPE + "    Settlement :" + item.NSETTLEMENT.ToString() + "    BranchCode :" + CurrUserObj.BranchID + "                                 Financial Year:";

                            WritetoFile(lnSameLine, Segment);
                            lnPlineno += 2;

                            // Within a segment, rows are printed grouped by scrip name, strike
                            // price and option type, in first-appearance order.
                            var grouped1 = itemSegWise.GroupBy(o => new
                            {
                                o.CSCRIPNAME,
                                o.NSTRIKPRICE,
                                o.COPTIONTYPE

                            }).Select(m => m.Key);

                            this.TotalScripPerClient = itemSegWise.GroupBy(o => new
                            {
                                o.CSCRIPNAME,
                                o.NSTRIKPRICE,
                                o.COPTIONTYPE

                            }).Select(m => m.Key).Count();


                            // Prefixes each detail line with the condense-mode string unless the
                            // report selection is "C".
                            string customSameLine = (tcReportselect != "C" ? lcCondensemode : "");
                            foreach (var seg in grouped1)
                            {
                                var scriptBill = itemSegWise.Where(o => o.CSCRIPNAME.Equals(seg.CSCRIPNAME) && o.NSTRIKPRICE.Equals(seg.NSTRIKPRICE) && o.COPTIONTYPE.Equals(seg.COPTIONTYPE)).ToList();
                                foreach (var itemLines in scriptBill)
                                {
                                    llBottomconfirmation = false;
                                    // Checks for a full page before every detail row, so a long
                                    // segment continues on a new page under a repeated header.
                                    if (!(lnPlineno < lnPgbreak))
                                    {
                                        PageBreak();
                                        lnPageno = lnPageno + 1;
                                        PrintHeader(objClientBillFilterCriteria, _listGetClientBill, itemLines.CCLIENTCODE, itemLines.CEXCH, itemLines.CBOOKTYPECODE);
                                        lnPlineno = 16;
                                    }
                                    string lsScr_cd = string.Empty;
                                    string lsSettno = string.Empty;
                                    string lsCur_code = string.Empty;

                                    // For scrip codes starting with "OPT", the CDRMARKER, scrip
                                    // code and CCRMARKER columns are left blank.
                                    if (!itemLines.CSCRIPCODE.StartsWith("OPT"))
                                    {
                                        lsScr_cd = itemLines.CSCRIPCODE;
                                        lsSettno = itemLines.CDRMARKER;
                                        lsCur_code = itemLines.CCRMARKER;
                                    }

                                    // The BSE, NSCDS and MCX licence values format quantities with
                                    // the "." custom format. Every other licence uses the
                                    // comma-grouped format in the else branch.
                                    if (CurrUserObj.lcLicVal == "BSE" || CurrUserObj.lcLicVal == "NSCDS" || CurrUserObj.lcLicVal == "MCX")
                                    {
                                        // Each numeric field is blank when its string form is
                                        // empty or ".". Otherwise it is right-aligned by PadLeft
                                        // and cut to width by Substring from the left. For
                                        // example, an amount of 123456789012.50 (15 characters)
                                        // keeps only "123456789012" in its 12-character column.
                                        // The text fields are padded and then cut one short (12 to
                                        // 11, 11 to 10), so every column stays fixed-width.
                                        string lsline = customSameLine + "" + (System.Convert.ToString(itemLines.NCRQTY) == "." || System.Convert.ToString(itemLines.NCRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(itemLines.NCRQTY).ToString(".", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + "  "
                                         + "" + (System.Convert.ToString(itemLines.NCRAMOUNT) == "." || System.Convert.ToString(itemLines.NCRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NCRAMOUNT).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                          + "" + (System.Convert.ToString(itemLines.NCRRATE) == "." || System.Convert.ToString(itemLines.NCRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NCRRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                        + "" + lsSettno.Trim().PadRight(12).Substring(0, 11) + "  "
                                        + "" + lsScr_cd.Trim().PadRight(11).Substring(0, 10) + "  "
                                       + "" + itemLines.PCSCRIPNAME.Trim().PadRight(21).Substring(0, 21) + "  "
                                       + "" + lsCur_code.Trim().PadRight(12).Substring(0, 11) + "  "
                                        + "" + (System.Convert.ToString(itemLines.NDRQTY) == "." || System.Convert.ToString(itemLines.NDRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(itemLines.NDRQTY).ToString(".", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + "  "
                                       + "" + (System.Convert.ToString(itemLines.NDRAMOUNT) == "." || System.Convert.ToString(itemLines.NDRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NDRAMOUNT).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                       + "" + (System.Convert.ToString(itemLines.NDRRATE) == "." || System.Convert.ToString(itemLines.NDRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NDRRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  ";
                                        // Each detail line ends with the same "~15" marker that
                                        // the heading strings use, and is stored in lcDetailLine
                                        // for the page-skip checks.
                                        lcDetailLine = lsline + "~15";
                                        WritetoFile(lnSameLine, lcDetailLine);
                                        lnPlineno += 1;
                                    }
                                    else
                                    {
                                        // The "###,#0." format groups thousands with commas. For
                                        // example, a quantity of 12345 prints as 12,345 before
                                        // being padded to 13 characters.
                                        string lsline = customSameLine + "" + (System.Convert.ToString(itemLines.NCRQTY) == "." || System.Convert.ToString(itemLines.NCRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(itemLines.NCRQTY).ToString("###,#0.", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + "  "
                                         + "" + (System.Convert.ToString(itemLines.NCRAMOUNT) == "." || System.Convert.ToString(itemLines.NCRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NCRAMOUNT).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                         + "" + (System.Convert.ToString(itemLines.NCRRATE) == "." || System.Convert.ToString(itemLines.NCRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NCRRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                       + "" + lsSettno.Trim().PadRight(12).Substring(0, 11) + "  "
                                       + "" + lsScr_cd.Trim().PadRight(11).Substring(0, 10) + "  "
                                       + "" + itemLines.PCSCRIPNAME.Trim().PadRight(21).Substring(0, 21) + "  "
                                       + "" + lsCur_code.Trim().PadRight(12).Substring(0, 11) + "  "
                                        + "" + (System.Convert.ToString(itemLines.NDRQTY) == "." || System.Convert.ToString(itemLines.NDRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(itemLines.NDRQTY).ToString("###,#0.", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + "  "
                                       + "" + (System.Convert.ToString(itemLines.NDRAMOUNT) == "." || System.Convert.ToString(itemLines.NDRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NDRAMOUNT).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  "
                                       + "" + (System.Convert.ToString(itemLines.NDRRATE) == "." || System.Convert.ToString(itemLines.NDRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(itemLines.NDRRATE).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + "  ";
                                        lcDetailLine = lsline + "~15";
                                        WritetoFile(lnSameLine, lcDetailLine);
                                        lnPlineno += 1;
                                    }
                                }
                            }
                            // Breaks the page before the footer if the last detail row filled it,
                            // so the totals start on a page that has a header.
                            if (!(lnPlineno < lnPgbreak))
                            {
                                PageBreak();
                                lnPageno = lnPageno + 1;
                                PrintHeader(objClientBillFilterCriteria, _listGetClientBill, items[0].CCLIENTCODE, item.CEXCH, item.CBOOKTYPECODE);
                                lnPlineno = 16;
                            }
                            // Footer totals cover only this segment's rows, including every scrip
                            // group in it.
                            PrintFooter(itemSegWise, lstSebiRegino);
                        }
                    }

                    // After each client, a full page is broken even when per-client skipping is
                    // off.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        PageBreak();
                        lnPageno = lnPageno + 1;
                    }

                    // With PageSkipPerClient set to 1, each client ends its page, but only when
                    // detail lines were written since the last break.
                    if (objClientBillFilterCriteria.PageSkipPerClient == 1)
                    {
                        if (!(string.IsNullOrWhiteSpace(lcDetailLine)))
                        {
                            PageBreak();
                            lnPageno = lnPageno + 1;
                        }
                    }
                }

            }

            // Flushes and closes the writer once, after all copies are written.
            SW.Flush();
            SW.Close();
        }

        /// <summary>
        /// Totals one segment's rows and writes a rule, the totals line, a second rule and the
        /// dispute/SEBI line. PrintBody calls it without borderFlag, so the default false applies.
        /// </summary>
        private void PrintFooter(List<Model.GetClientBill> items, List<GetSebiRegJurisdiction> lstSebiRegino, bool borderFlag = false)
        {
            double rNCRQTY = items.Sum(o => Convert.ToDouble(o.NCRQTY));
            double rNCRAMOUNT = items.Sum(o => Convert.ToDouble(o.NCRAMOUNT));
            double rNDRQTY = items.Sum(o => Convert.ToDouble(o.NDRQTY));
            double rNDRAMOUNT = items.Sum(o => Convert.ToDouble(o.NDRAMOUNT));
            double rNCRRATE = items.Sum(o => Convert.ToDouble(o.NCRRATE));
            double rNDRRATE = items.Sum(o => Convert.ToDouble(o.NDRRATE));

            string rClientAmountBalance = string.Empty;
            // The ledger balance is taken from the first row of the segment. That row always
            // exists, because the segment key came from those rows.
            double lcLedgerBalance = items.FirstOrDefault().NLedgerBalance;

            string strNetAmt = string.Empty;
            // The net amount is credit minus debit, and its sign is shown as text. For example,
            // credit 1500.00 and debit 2000.25 give -500.25, which prints as "Net Amt (-ve)"
            // followed by 500.25 right-aligned in 12 characters.
            double result = rNCRAMOUNT - rNDRAMOUNT;
            if (result < 0)
            {
                strNetAmt = "Net Amt (-ve) " + Math.Abs(result).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12);
            }
            else
                strNetAmt = "Net Amt (+ve) " + (result).ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12);

            // A zero ledger balance leaves out the confirmation text. A negative balance keeps its
            // minus sign, so -250 prints as -250.00 after "Dr/Cr Confirmation".
            if (lcLedgerBalance != 0)
            {
                rClientAmountBalance = "Dr/Cr Confirmation" + lcLedgerBalance.ToString("#0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12);
            }

            string prntline = "";
            // Every branch writes a 151-dash rule and builds the same totals line.
            if (TotalExchPerClient == 1)
            {
                WritetoFile(1, new string('-', 151));
                lnPlineno++;
                prntline += lcDoubstrikestart + ("");
                // The layout is 13 blanks, then the credit amount in 13 characters, 24 blanks, the
                // net-amount text and 29 blanks, then the debit amount in 13 characters. A zero
                // amount prints as blanks instead of 0.00.
                prntline += ("").PadLeft(13) + (((rNCRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNCRAMOUNT)))).PadLeft(13).Substring(0, 13) + ("").PadLeft(24) + ((strNetAmt) + ("").PadRight(9));
                prntline += "".PadLeft(20);
                prntline += ((rNDRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNDRAMOUNT))).PadLeft(13).Substring(0, 13) + "~15";
                prntline += rClientAmountBalance != string.Empty ? "".PadLeft((50)) + (rClientAmountBalance + "".PadRight(9)) + "~15" : string.Empty;
            }
            else
            {
                if (!borderFlag)
                {
                    WritetoFile(1, new string('-', 151));
                    lnPlineno++;
                    prntline += lcDoubstrikestart + ("");
                    prntline += ("").PadLeft(13) + (((rNCRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNCRAMOUNT)))).PadLeft(13).Substring(0, 13) + ("").PadLeft(24) + ((strNetAmt) + ("").PadRight(9));
                    prntline += "".PadLeft(20);
                    prntline += ((rNDRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNDRAMOUNT))).PadLeft(13).Substring(0, 13) + "~15";
                    prntline += rClientAmountBalance != string.Empty ? "".PadLeft((50)) + (rClientAmountBalance + "".PadRight(9)) + "~15" : string.Empty;
                }
                else
                {
                    WritetoFile(1, new string('-', 151));
                    lnPlineno++;
                    prntline += lcDoubstrikestart + ("");
                    prntline += ("").PadLeft(13) + (((rNCRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNCRAMOUNT)))).PadLeft(13).Substring(0, 13) + ("").PadLeft(24) + ((strNetAmt) + ("").PadRight(9));
                    prntline += "".PadLeft(20);
                    prntline += ((rNDRAMOUNT == 0 ? "" : string.Format("{0:0.00}", rNDRAMOUNT))).PadLeft(13).Substring(0, 13) + "~15";
                    prntline += rClientAmountBalance != string.Empty ? "".PadLeft((50)) + (rClientAmountBalance + "".PadRight(9)) + "~15" : string.Empty;
                }
            }

            WritetoFile(lnSameLine, prntline);
            lnPlineno++;

                // The closing rule and dispute line are written only when borderFlag is false.
                if (!borderFlag)
                {
                    WritetoFile(1, new string('-', 151));
                    // Looks up the registration entry whose trimmed exchange code equals the
                    // segment's exchange. When nothing matches, both bracketed values print empty.
                    var filterExch = lstSebiRegino.Where(o => o.CEXCHCODE.Trim() == items.FirstOrDefault().CEXCH.Trim()).ToList();
                string jurdication = string.Empty;
                string lceligible_diet = string.Empty;
                    if (filterExch.Count > 0)
                    {
                    jurdication = filterExch.FirstOrDefault().CSEBIREGNO.ToString();
                    lceligible_diet = filterExch.FirstOrDefault().JURIDICATION.ToString();
                }
                // The JURIDICATION value goes into the first bracket and CSEBIREGNO into the SEBI
                // REG. NO. bracket.
                string prnnext = "Pending Dispute Before Any Forum/Court + (" + lceligible_diet.Trim() + ") : NO ";
                    prnnext += "".PadLeft(59) + "If Any Dispute Please Contact To Sebi/Exchange.";
                    prnnext += " SEBI REG. NO. - (" + jurdication.Trim() + ") ";
                    prnnext += " For " + CurrUserObj.CompanyName;
                    WritetoFile(1, prnnext);
                    lnPlineno++;
                }
        }
        /// <summary>
        /// Sets lcReportHeading and lcDataHeading for one client, exchange and book type code, and
        /// prints them through GetHeading. Callers in PrintBody then override the line count it
        /// leaves.
        /// </summary>
        private void PrintHeader(Model.NotionalPrfLossFilterCriteria objClientBillFilterCriteria, List<Model.GetClientBill> getClientBill, string vcslcode, string vcexch, string vcbooktypecode)
        {

            string Address = string.Empty;
            int len = 110;

            // Keeps only the first row for each client/exchange/book type code combination,
            // because the address and bill number are read from a single row.
            var custCodeName = getClientBill.GroupBy(x => new
            {
                x.CCLIENTCODE,
                x.CEXCH,
                x.CBOOKTYPECODE

            }).Select(n => n.First()).ToList();

            // AD and B4 book type codes never match, so the heading for them has no address block
            // and starts at "Financial Year:".
            var clientBills = custCodeName.Where(x => x.CCLIENTCODE == vcslcode && x.CEXCH == vcexch && x.CBOOKTYPECODE == vcbooktypecode && x.CBOOKTYPECODE != "AD" && x.CBOOKTYPECODE != "B4").ToList();

            foreach (var drcr in clientBills)
            {
                // Null names and addresses are set to empty on the shared row itself. In that case
                // the padding is empty too, so the Bill No and Date labels shift left. Otherwise
                // the padding fills the line to 110 characters: a 10-character address gets 100
                // spaces, and text over 110 characters gets a full 110.
                var strCCLIENTNAME = drcr.CCLIENTNAME == null ? (drcr.CCLIENTNAME = string.Empty) : " ".PadLeft((len - drcr.CCLIENTNAME.Length < 0 ? len : len - drcr.CCLIENTNAME.Length));
                var strAddress1 = drcr.CAddress1 == null ? (drcr.CAddress1 = string.Empty) : " ".PadLeft((len - drcr.CAddress1.Length < 0 ? len : len - drcr.CAddress1.Length));
                var strAddress2 = drcr.CAddress2 == null ? (drcr.CAddress2 = string.Empty) : " ".PadLeft((len - drcr.CAddress2.Length < 0 ? len : len - drcr.CAddress2.Length));
                // The third address line joins CAddress3 and City with no separator, using a
                // single space when CAddress3 is null.
                var strAddress3 = (drcr.CAddress3 == null ? " " : drcr.CAddress3) + (drcr.City == null ? "" : drcr.City);

                // The address block is broken into lines with the same "~15" marker used in the
                // detail lines. A null bill number or bill date prints as one space.
                Address = "To " + drcr.CCLIENTNAME + ", " + drcr.CCLIENTCODE
                 + "~15" + drcr.CAddress1 + "" + strAddress1
                 + "        Bill No : " + (drcr.CBillnumber == null ? " " : drcr.CBillnumber) + "~15"
                 + "" + drcr.CAddress2 + "" + strAddress2
                 + "        Date : " + (drcr.CBillDate == null ? " " : drcr.CBillDate.Value.ToString("dd-MMM-yy")) + "~15"
                 + "" + strAddress3;
                // Only the first matching row is used.
                break;
            }
            // Adds the financial year and the filter's transaction date (dd-MMM-yy) as the "Bills
            // Till" date.
            lcReportHeading = Address + "Financial Year:" + gcFinancialyear + "".PadLeft(62) + "Bills Till:" + objClientBillFilterCriteria.TransactionDate.ToString("dd-MMM-yy") + "";
            lcReportnumber = "Bill No   : ";
            lcReportHeading = tcReportselect == "C" ? lcReportHeading : (lcReportHeading + "");
            lcDataHeading = tcReportselect != "C" ? lcCondensemode : "";
            lcDataHeading = "Cont CrQty Cont CrRate Cont CrAmount";
            lcDataHeading += " " + "Cont DrQty Cont DrRate Cont DrAmount" + "~15";

            // Heading width is 156 characters, the same width that PageBreak passes to
            // GetPageBreak.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, false, true, false, false);
            // Leaves the line counter below the heading, adjusted by lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// Ejects the page through the base class and clears lcDetailLine and lcPrintLine. Clearing
        /// lcDetailLine lets PrintBody tell that no row has been printed since this break.
        /// </summary>
        private void PageBreak()
        {
            GetPageBreak(lcPrintLine, 156, true);
            lcDetailLine = string.Empty;
            lcPrintLine = string.Empty;
        }
    }
}
