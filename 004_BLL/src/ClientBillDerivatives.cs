/*
 * Prints a fixed-width derivatives client statement through the DosPrinting base. For each copy it
 * walks the rows by client, then by exchange, segment and settlement group, then by scrip, writing
 * one line per row with credit columns on the left and debit columns on the right. After each
 * group PrintNetAmount writes the not-included totals, the balance and the closing-balance footer,
 * and GetClientHeading supplies the client block and column captions at the top of each page. All
 * three share the base class's line counter lnPlineno and page number lnPageno; when the counter
 * reaches lnPgbreak, GetPageBreak starts a new page and the heading is printed again. PrintBody
 * flushes and closes SW when it finishes, so it must be the last call that writes output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

/// <summary>
/// Container for the Ledger printer; it declares nothing else.
/// </summary>
public class ClientBillDerivatives
{
    #region Ledger

    /// <summary>
    /// Statement printer built on the DosPrinting page and line machinery; one instance keeps the
    /// per-client counters and the last body line between the calls made during a PrintBody run.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Current user; supplies BranchID for group headers, lcLicVal for choosing the number
        /// format and CompanyName for the footer, and is passed to GetRundate.
        /// </summary>
        private readonly modUser CurrUserObj;
        /// <summary>
        /// Last body line built; GetPageBreak empties it, and PrintBody checks whether it is empty
        /// to decide on the per-client page skip.
        /// </summary>
        string lcBodyPrintLine = string.Empty;
        /// <summary>
        /// Number of distinct exchange, segment, settlement and book-type-code groups across all
        /// rows of the current client; PrintNetAmount picks the padding of the ledger balance line
        /// from it.
        /// </summary>
        public int TotalExchPerClient { get; set; } = 0;
        /// <summary>
        /// Number of distinct scrip name, strike and option type combinations in the group being
        /// printed; recomputed for every group.
        /// </summary>
        public int TotalScripPerClient { get; set; } = 0;

        string lcCloseBalDr = string.Empty;
        string lcCloseBalCr = string.Empty;
        /// <summary>
        /// Only keeps the user object; nothing is written until PrintBody.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        /// <summary>
        /// Writes the whole statement for the rows in _listGetClientBill, tnTotcopies times, and
        /// then closes the output. The list must hold at least one row whose CBOOKTYPECODE is LEDG,
        /// because the first heading reads fields of that row with no null check, and every printed
        /// row needs a DEXPIRYDATE.
        /// </summary>
        public void PrintBody(List<NotionalProfitLossDerEntity> _listGetClientBillDerEntity, NotionalPrfLossFilterCriteria objClientBillFilterCriteria, List<GetClientBill> _listGetClientBill, DataTable loDataTable, List<GetSebiRegJurisdiction> lstSebiRegino)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            tnPageskip = 0;
            for (int lnCnt = 0; lnCnt <= tnTotcopies - 1; lnCnt++)
            {
                // Each copy starts again at page 1 with the line counter at zero, before the first
                // heading sets it.
                lnPlineno = 0;
                lnPageno = 1;
                // The first page heading comes from the first LEDG row in the whole list,
                // whichever client that row belongs to.
                GetClientHeading(objClientBillFilterCriteria, _listGetClientBill,
                 _listGetClientBill.Where(x => x.CBOOKTYPECODE == Convert.ToString("LEDG")).FirstOrDefault().CCLIENTCODE,
                    _listGetClientBill.Where(x => x.CBOOKTYPECODE == Convert.ToString("LEDG")).FirstOrDefault().CEXCH,
                     _listGetClientBill.Where(x => x.CBOOKTYPECODE == Convert.ToString("LEDG")).FirstOrDefault().CBOOKTYPECODE);
                // Clients are distinct codes, so each code is visited once whatever names its rows
                // carry.
                var clienttop = _listGetClientBill.GroupBy(x => new { x.CCLIENTCODE }).Select(Grp => Grp.Key);
                lcCloseBalDr = _listGetClientBill.FirstOrDefault().CEXCH.ToString();
                lcCloseBalCr = _listGetClientBill.FirstOrDefault().CBOOKTYPECODE.ToString();
                // The body of this loop makes one pass over all clients and then breaks out.
                while (true)
                {
                    foreach (var Exchg in clienttop)
                    {
                        // All rows of this client, across every exchange and book type.
                        List<GetClientBill> listGlientBill1 = _listGetClientBill.Where(x => x.CCLIENTCODE.Equals(Convert.ToString(Exchg.CCLIENTCODE)))
                   .ToList();
                        if (listGlientBill1.Count == 0)
                        {
                            continue;
                        }
                        if (listGlientBill1.Count > 0)
                        {
                            llBottomconfirmation = false;

                            if (lnPlineno >= lnPgbreak)
                            {
                                GetPageBreak();
                                lnPageno = lnPageno + 1;
                                var lcHeadRow = listGlientBill1.FirstOrDefault(x => x.CBOOKTYPECODE == Convert.ToString("LEDG")) ?? listGlientBill1[0];
                                GetClientHeading(objClientBillFilterCriteria, _listGetClientBill, lcHeadRow.CCLIENTCODE, lcHeadRow.CEXCH,
                                lcHeadRow.CBOOKTYPECODE);
                                lnPlineno = 17;
                            }
                            // Printed groups come only from LEDG rows; each distinct exchange,
                            // segment, settlement and book-type code gets its own header, body and
                            // totals.
                            var bookclients = listGlientBill1.Where(x => x.CBOOKTYPECODE == Convert.ToString("LEDG"))
                                .GroupBy(x => new { x.CEXCH, x.CBOOKTYPE, x.NSETTLEMENT, x.CBOOKTYPECODE }).Select(Grp => Grp.Key);
                            // Unlike the groups above, this count includes non-LEDG rows. Example:
                            // a client with one LEDG group and one other group gets 2, so
                            // PrintNetAmount uses the multi-group padding.
                            TotalExchPerClient = listGlientBill1.GroupBy(x => new { x.CEXCH, x.CBOOKTYPE, x.NSETTLEMENT, x.CBOOKTYPECODE }).Select(Grp => Grp.Key).Count();
                            foreach (var bookclientgrp in bookclients)
                            {
                                // With one page per client, the heading is printed again before
                                // the client's first group once past page 1. Equals compares the
                                // anonymous-type key by value, so only the first group matches.
                                if (objClientBillFilterCriteria.PageSkipPerClient == 1 && lnPageno != 1 && bookclientgrp.Equals(bookclients.First()))
                                {
                                    GetClientHeading(objClientBillFilterCriteria, _listGetClientBill, listGlientBill1[0].CCLIENTCODE, bookclientgrp.CEXCH,
                                    bookclientgrp.CBOOKTYPECODE);
                                }
                                // Rows of the group are matched on exchange, segment and
                                // settlement only, so rows with another book-type code but the
                                // same three values are printed and totalled with it.
                                List<GetClientBill> listGlientBndBill1 = listGlientBill1.Where(x => x.CEXCH.Equals(Convert.ToString(bookclientgrp.CEXCH)) & x.CBOOKTYPE.Equals(Convert.ToString(bookclientgrp.CBOOKTYPE)) &
                                    x.NSETTLEMENT.Equals(bookclientgrp.NSETTLEMENT)).ToList();
                                string ls_exch = String.Empty;
                                // Group header line; the settlement number appears after the label
                                // BOOKTYPECODE, followed by the user's BranchID.
                                ls_exch = "EXCHANGE " + bookclientgrp.CEXCH + " SEGMENT " + bookclientgrp.CBOOKTYPE + " BOOKTYPECODE " + bookclientgrp.NSETTLEMENT.ToString() + " CentreCode " + CurrUserObj.BranchID + "";
                                WritetoFile(lnSameLine, ls_exch);
                                // The group header advances the line counter by two.
                                lnPlineno = lnPlineno + 2;
                                // Rows are printed scrip by scrip: every row of one scrip name,
                                // strike and option type before the next combination, in
                                // first-seen order.
                                var clientbillscrips = listGlientBndBill1.GroupBy(x => new { x.CSCRIPNAME, x.NSTRIKPRICE, x.COPTIONTYPE }).Select(Grp => Grp.Key);
                                TotalScripPerClient = listGlientBndBill1.GroupBy(x => new { x.CSCRIPNAME, x.NSTRIKPRICE, x.COPTIONTYPE }).Select(Grp => Grp.Key).Count();
                                // Condensed-print prefix added to every body line unless
                                // tcReportselect is "1".
                                var condensemode = tcReportselect != "1" ? lcCondensemode : "";
                                foreach (var clientbillscripgrp in clientbillscrips)
                                {
                                    List<GetClientBill> listGlientBndBillforLink = listGlientBndBill1.Where(x => x.CSCRIPNAME.Equals(Convert.ToString(clientbillscripgrp.CSCRIPNAME))
                                && x.NSTRIKPRICE.Equals(clientbillscripgrp.NSTRIKPRICE) && x.COPTIONTYPE.Equals(Convert.ToString(clientbillscripgrp.COPTIONTYPE))).ToList();
                                    foreach (var clientbillscrip in listGlientBndBillforLink)
                                    {
                                        llBottomconfirmation = false;
                                        if (lnPlineno >= lnPgbreak)
                                        {
                                            GetPageBreak();
                                            lnPageno = lnPageno + 1;
                                            GetClientHeading(objClientBillFilterCriteria, _listGetClientBill, clientbillscrip.CCLIENTCODE,
                                            clientbillscrip.CEXCH, clientbillscrip.CBOOKTYPECODE);
                                            lnPlineno = 16;
                                        }
                                        string lcCLINKSCRIPCODE = string.Empty;
                                        string lcCLINKDRMARKER = string.Empty;
                                        string lcCLINKCRMARKER = string.Empty;
                                        // Rows whose scrip code starts with SGMN (case-sensitive)
                                        // print blank marker and scrip-code columns; all others
                                        // show CCRMARKER, CSCRIPCODE and CDRMARKER.
                                        if (!clientbillscrip.CSCRIPCODE.StartsWith("SGMN"))
                                        {
                                            lcCLINKSCRIPCODE = clientbillscrip.CSCRIPCODE;
                                            lcCLINKDRMARKER = clientbillscrip.CDRMARKER;
                                            lcCLINKCRMARKER = clientbillscrip.CCRMARKER;
                                        }
                                        // For these three lcLicVal values, quantities print with
                                        // no decimals and rate and strike with two; the else
                                        // branch prints quantity, rate and strike in the shortest
                                        // invariant form. Amounts use two decimals in both
                                        // branches.
                                        if (CurrUserObj.lcLicVal == "SHRMBROK" || CurrUserObj.lcLicVal == "PSMLBROK" || CurrUserObj.lcLicVal == "HPSSTADD")
                                        {
                                            // Fixed columns: credit quantity 13, amount 12, rate
                                            // 12, marker 11, scrip code 10, name 21, strike 10,
                                            // option type 2, expiry 10, debit marker 3, then debit
                                            // quantity, amount and rate. A zero or empty value
                                            // leaves its field blank, and a longer value keeps
                                            // only its leftmost characters. Example: NCRAMOUNT
                                            // 1234.5 gives "     1234.50", and a quantity of 150.4
                                            // prints 150 here but 150.4 in the other branch.
                                            lcBodyPrintLine = condensemode +
                                                (Convert.ToString(clientbillscrip.NCRQTY) == "0" | Convert.ToString(clientbillscrip.NCRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(clientbillscrip.NCRQTY).ToString("0", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + " " +
                                                (Convert.ToString(clientbillscrip.NCRAMOUNT) == "0" | Convert.ToString(clientbillscrip.NCRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NCRAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                                (Convert.ToString(clientbillscrip.NCRRATE) == "0" | Convert.ToString(clientbillscrip.NCRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NCRRATE).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                               lcCLINKCRMARKER.Trim().PadRight(12).Substring(0, 11) +
                                                " " +
                                                lcCLINKSCRIPCODE.Trim().PadRight(11).Substring(0, 10) + " " +
                                                clientbillscrip.PCSCRIPNAME.Trim().PadRight(21).Substring(0, 21) + " " +
                                                clientbillscrip.NSTRIKPRICE.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10).Substring(0, 10) + " " +
                                                clientbillscrip.COPTIONTYPE.PadLeft(2).Substring(0, 2) + " " +
                                                clientbillscrip.DEXPIRYDATE.Value.ToString("dd/MM/yyyy").Replace("/", "").PadLeft(10) + " " +
                                                lcCLINKDRMARKER.Trim().PadRight(3).Substring(0, 3) + " " +
                                                (Convert.ToString(clientbillscrip.NDRQTY) == "0" | Convert.ToString(clientbillscrip.NDRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(clientbillscrip.NDRQTY).ToString("0", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + " " +
                                                (Convert.ToString(clientbillscrip.NDRAMOUNT) == "0" | Convert.ToString(clientbillscrip.NDRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NDRAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                                (Convert.ToString(clientbillscrip.NDRRATE) == "0" | Convert.ToString(clientbillscrip.NDRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NDRRATE).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " + string.Empty;
                                        }
                                        else
                                        {
                                            // Same columns as above; only quantity, rate and
                                            // strike are formatted differently, so a strike of 100
                                            // prints as 100 rather than 100.00.
                                            lcBodyPrintLine = condensemode +
                                               (Convert.ToString(clientbillscrip.NCRQTY) == "0" | Convert.ToString(clientbillscrip.NCRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(clientbillscrip.NCRQTY).ToString(CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + " " +
                                               (Convert.ToString(clientbillscrip.NCRAMOUNT) == "0" | Convert.ToString(clientbillscrip.NCRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NCRAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                               (Convert.ToString(clientbillscrip.NCRRATE) == "0" | Convert.ToString(clientbillscrip.NCRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NCRRATE).ToString(CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                              lcCLINKCRMARKER.Trim().PadRight(12).Substring(0, 11) +
                                                " " +
                                                lcCLINKSCRIPCODE.Trim().PadRight(11).Substring(0, 10) + " " +
                                               clientbillscrip.PCSCRIPNAME.Trim().PadRight(21).Substring(0, 21) + " " +
                                               clientbillscrip.NSTRIKPRICE.ToString(CultureInfo.InvariantCulture).PadLeft(10).Substring(0, 10) + " " +
                                               clientbillscrip.COPTIONTYPE.PadLeft(2).Substring(0, 2) + " " +
                                               clientbillscrip.DEXPIRYDATE.Value.ToString("dd/MM/yyyy").Replace("/", "").PadLeft(10) + " " +
                                               lcCLINKDRMARKER.Trim().PadRight(3).Substring(0, 3) + " " +
                                               (Convert.ToString(clientbillscrip.NDRQTY) == "0" | Convert.ToString(clientbillscrip.NDRQTY) == "" ? "".PadLeft(13) : Convert.ToDouble(clientbillscrip.NDRQTY).ToString(CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13)) + " " +
                                               (Convert.ToString(clientbillscrip.NDRAMOUNT) == "0" | Convert.ToString(clientbillscrip.NDRAMOUNT) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NDRAMOUNT).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " +
                                               (Convert.ToString(clientbillscrip.NDRRATE) == "0" | Convert.ToString(clientbillscrip.NDRRATE) == "" ? "".PadLeft(12) : Convert.ToDouble(clientbillscrip.NDRRATE).ToString(CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12)) + " " + string.Empty;
                                        }

                                        // Each body line ends with its own newline and counts as
                                        // one printed line.
                                        lcBodyPrintLine = lcBodyPrintLine + Environment.NewLine;
                                        WritetoFile(lnSameLine, lcBodyPrintLine);
                                        lnPlineno = lnPlineno + 1;
                                    }
                                }
                                // Checked again before the totals, so PrintNetAmount does not
                                // start on a full page.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetPageBreak();
                                    lnPageno = lnPageno + 1;
                                    GetClientHeading(objClientBillFilterCriteria, _listGetClientBill, listGlientBill1[0].CCLIENTCODE,
                                    bookclientgrp.CEXCH, bookclientgrp.CBOOKTYPECODE);
                                    lnPlineno = 16;
                                }
                                // Totals cover every row of the group, including rows printed
                                // before a page break within it.
                                PrintNetAmount(listGlientBndBill1, lstSebiRegino);
                            }

                        }
                        // End of client: break if the page is full.
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                        }
                        // With one page per client, a further break follows. Because GetPageBreak
                        // empties lcBodyPrintLine, a break taken just above suppresses this one,
                        // so no blank page is added.
                        if (objClientBillFilterCriteria.PageSkipPerClient == 1 & !string.IsNullOrWhiteSpace(lcBodyPrintLine))
                        {
                            GetPageBreak();
                            lnPageno = lnPageno + 1;
                        }
                    }
                    break;
                }
            }
            // Runs once after all copies; SW is closed here, so nothing more can be written
            // through it.
            this.SW.Flush();
            this.SW.Close();
        }

        /// <summary>
        /// Writes the footer of one group: a dashed rule, the not-included credit and debit totals
        /// with their balance and an optional ledger balance, then, unless tlPrintFlag is true, a
        /// closing-balance line with the exchange's jurisdiction and SEBI registration number. It
        /// reads TotalExchPerClient, so PrintBody must set that for the current client first.
        /// </summary>
        private void PrintNetAmount(List<GetClientBill> listGlientBndBill1, List<GetSebiRegJurisdiction> objGetSebiRegJurisdiction, bool tlPrintFlag = false)
        {
            // Totals only the rows flagged Y as not included; a null amount converts to 0.
            double NDrNotInclAmt = listGlientBndBill1.Where(x => x.NDRNOTINCL == "Y").Sum(x => Convert.ToDouble(x.NDRAMOUNT));
            double NCrNotInclAmt = listGlientBndBill1.Where(x => x.NCRNOTINCL == "Y").Sum(x => Convert.ToDouble(x.NCRAMOUNT));
            string lcTDrAmt = string.Empty;
            string lcCrAmt = string.Empty;
            // Balance is credit minus debit. Example: credit 1000 and debit 1500 give -500,
            // printed as NEG Bal. with 500.00 right-aligned in 13 columns.
            double lnNetBal = NCrNotInclAmt - NDrNotInclAmt;
            // Ledger balance comes from the group's first row and gets its own line only when it
            // is nonzero.
            double nLedgerBal = listGlientBndBill1.FirstOrDefault().NLedgerBalance;
            if (lnNetBal < 0)
            {
                lcCrAmt = "NEG Bal.    " + Math.Abs(lnNetBal).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13);
            }
            else
            {
                lcCrAmt = "Bal.    " + lnNetBal.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(13).Substring(0, 13);
            }
            string ledgerBalance = string.Empty;
            if (nLedgerBal != 0)
            {
                ledgerBalance = "Net Balance:" + nLedgerBal.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12);
            }

            // The three branches build the same totals line and differ only in the spaces after
            // the ledger balance: 27 when the client has a single group, 9 otherwise.
            if (TotalExchPerClient == 1)
            {
                WritetoFile(1, new String('-', 153));
                lnPlineno++;
                // Layout: 13 blank columns, the credit total in 13, 24 blanks, the balance text,
                // 44 blanks, then the debit total in 13; a zero total leaves its field blank.
                lcTDrAmt = lcDoubstrikestart +
              "".PadLeft(13) +
              Convert.ToString(NCrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NCrNotInclAmt)).PadLeft(13).Substring(0, 13) +
              "".PadLeft(24) +
              lcCrAmt +
              " ".PadRight(39) +
              "".PadLeft(5) +
              Convert.ToString(NDrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NDrNotInclAmt)).PadLeft(13).Substring(0, 13) +
              Environment.NewLine +
              (ledgerBalance == string.Empty ? string.Empty : "".PadLeft(50) +
              ledgerBalance + " ".PadRight(27) + Environment.NewLine);
            }
            else if (tlPrintFlag == false)
            {
                WritetoFile(1, new String('-', 153));
                lnPlineno++;
                lcTDrAmt = lcDoubstrikestart +
              "".PadLeft(13) +
              Convert.ToString(NCrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NCrNotInclAmt)).PadLeft(13).Substring(0, 13) +
              "".PadLeft(24) +
              lcCrAmt +
              " ".PadRight(39) +
              "".PadLeft(5) +
              Convert.ToString(NDrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NDrNotInclAmt)).PadLeft(13).Substring(0, 13) +
              Environment.NewLine +
              (ledgerBalance == string.Empty ? string.Empty : "".PadLeft(50) +
              ledgerBalance + " ".PadRight(9) + Environment.NewLine);

            }
            else
            {
                WritetoFile(1, new String('-', 153));
                lnPlineno++;
                lcTDrAmt = lcDoubstrikestart +
             "".PadLeft(13) +
             Convert.ToString(NCrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NCrNotInclAmt)).PadLeft(13).Substring(0, 13) +
             "".PadLeft(24) +
             lcCrAmt +
             " ".PadRight(39) +
             "".PadLeft(5) +
             Convert.ToString(NDrNotInclAmt == 0 ? "" : string.Format("{0:0.00}", NDrNotInclAmt)).PadLeft(13).Substring(0, 13) +
             Environment.NewLine +
             (ledgerBalance == string.Empty ? string.Empty : "".PadLeft(50) +
             ledgerBalance + " ".PadRight(9) + Environment.NewLine);

            }
            // The totals text, with its optional ledger-balance line, goes out in one write and
            // advances the counter by one.
            WritetoFile(lnSameLine, lcTDrAmt);
            lnPlineno++;

            double NTOTDrAmt = 0;
            double NTOTCrAmt = 0;
            double NTOTTrgAmt = 0;
            double NFRTCrTot = 0;
            double NFRTDrTot = 0;
            string lcClsBal = string.Empty;
            string lcnettrgCredit = string.Empty;

            if (listGlientBndBill1 != null)
            {
                // Trading totals leave out rows whose scrip code is exactly Sgmn-Tot:.
                var frtrdata = listGlientBndBill1.Where(x => x.CSCRIPCODE != "Sgmn-Tot:").ToList();
                // The names are crossed: NTOTDrAmt holds the credit sum and NTOTCrAmt the debit
                // sum. Sum over nullable values skips nulls and gives 0 for no rows, so Value does
                // not throw.
                NTOTDrAmt = frtrdata.Sum(a => a.NCRAMOUNT).Value;
                NTOTCrAmt = frtrdata.Sum(a => a.NDRAMOUNT).Value;
                // Credit minus debit, as in the balance above. Example: credit 800 and debit 300
                // give 500.00 after Close.Balance.
                NTOTTrgAmt = NTOTDrAmt - NTOTCrAmt;

                // Rows with a zero strike price; every row must have an expiry date, because Value
                // is read for each one.
                var frtrdata1 = listGlientBndBill1.Where(x => x.NSTRIKPRICE.Equals(0d) && x.DEXPIRYDATE.Value.ToString("dd/MM/yyyy") != "/").ToList();
                NFRTCrTot = frtrdata1.Sum(a => a.NCRAMOUNT).Value;
                NFRTDrTot = frtrdata1.Sum(a => a.NDRAMOUNT).Value;
                // The first figure of the closing line is the zero-strike credit total when
                // positive, otherwise the zero-strike debit total.
                if (NFRTCrTot > 0)
                {
                    lcnettrgCredit = NFRTCrTot.ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    lcnettrgCredit = NFRTDrTot.ToString("0.00", CultureInfo.InvariantCulture);
                }
            }
            // PrintBody never passes tlPrintFlag, so this closing line is always printed from
            // there.
            if (tlPrintFlag == false)
            {
                WritetoFile(1, new String('-', 153));
                // Registration details come from the first entry whose trimmed exchange code
                // equals the group's exchange; when nothing matches, both fields stay empty.
                List<GetSebiRegJurisdiction> listGetSebiRegJurisdiction = objGetSebiRegJurisdiction.Where(x => x.CEXCHCODE.Trim() == listGlientBndBill1.FirstOrDefault().CEXCH.Trim()).ToList();
                string lcSebiNo = string.Empty;
                string lcJuridiDesc = string.Empty;
                if (listGetSebiRegJurisdiction.Count > 0)
                {
                    lcSebiNo = listGetSebiRegJurisdiction.FirstOrDefault().CSEBIREGNO.ToString();
                    lcJuridiDesc = listGetSebiRegJurisdiction.FirstOrDefault().JURIDICATION.ToString();
                }

                // A negative closing balance prints its absolute value after the NEG label.
                if (NTOTTrgAmt < 0)
                {
                    lcClsBal = "NEG Cloes.Bal.  " + Math.Abs(NTOTTrgAmt).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    lcClsBal = "Close.Balance   " + NTOTTrgAmt.ToString("0.00", CultureInfo.InvariantCulture);
                }

                // The closing line has no fixed widths: the figures print at their natural length,
                // and the company name from the user object ends it.
                lcTDrAmt = lcnettrgCredit + "".PadLeft(21) + lcClsBal +
           " For " + lcJuridiDesc.Trim() + " At:" + "".PadLeft(35) + " " + lcSebiNo.Trim() + " Issued by:" + " " + CurrUserObj.CompanyName;

                WritetoFile(1, lcTDrAmt);

                lnPlineno += 1;
            }
        }

        /// <summary>
        /// Builds the page heading for one client, exchange and book-type code and passes it to
        /// GetHeading. Only LEDG rows match, so a non-LEDG book-type code finds nothing: no heading
        /// is written and the line counter is left unchanged.
        /// </summary>
        private void GetClientHeading(NotionalPrfLossFilterCriteria objClientBillFilterCriteria, List<GetClientBill> _listGetClientBill, string ClientCode, string lcCExch, string lcBOOKTYPECODE)
        {
            string clientName = string.Empty;
            List<GetClientBill> listGlientBill1 = _listGetClientBill.Where(x => x.CCLIENTCODE == ClientCode && x.CEXCH == lcCExch && x.CBOOKTYPECODE == lcBOOKTYPECODE && x.CBOOKTYPECODE == Convert.ToString("LEDG")).ToList();

            string lcClientName;
            // Only the first matching row is used; the loop ends after one pass.
            foreach (GetClientBill rslt in listGlientBill1)
            {
                // A null name or address is replaced with an empty string on the shared row object
                // itself, so later headings built from the same row see the empty value.
                if (rslt.CCLIENTNAME == null)
                    lcClientName = rslt.CCLIENTNAME = String.Empty;
                else
                    lcClientName = " ".PadLeft(110 - rslt.CCLIENTNAME.Length < 0 ? 110 : 110 - rslt.CCLIENTNAME.Length);
                string lcClientAddress1;
                if (rslt.CAddress1 == null)
                    lcClientAddress1 = rslt.CAddress1 = String.Empty;
                else
                    lcClientAddress1 = " ".PadLeft(110 - rslt.CAddress1.Length < 0 ? 110 : 110 - rslt.CAddress1.Length);
                string lcClientAddress2;
                if (rslt.CAddress2 == null)
                    lcClientAddress2 = rslt.CAddress2 = String.Empty;
                else
                    lcClientAddress2 = " ".PadLeft(110 - rslt.CAddress2.Length < 0 ? 110 : 110 - rslt.CAddress2.Length);

                // Three lines: name and code, then address 1 and address 2, each followed by
                // padding. The padding is 110 minus the address length, or 110 when that is
                // negative, so Bill No: and Bill Date: start at column 110 for addresses shorter
                // than 110 characters. Example: a 30-character address gets 80 spaces. A null
                // address gets no padding, so its label starts the line.
                clientName = "Client:" + rslt.CCLIENTNAME + "," + rslt.CCLIENTCODE + Environment.NewLine +
                rslt.CAddress1 + lcClientAddress1 + "Bill No:" + (rslt.CBillnumber != null ? rslt.CBillnumber : " ") + Environment.NewLine +
                rslt.CAddress2 + lcClientAddress2 + "Bill Date:" + (rslt.CBillDate == null ? " " : Convert.ToDateTime(rslt.CBillDate).ToString("dd/MM/yyyy"));
                break;
            }
            if (listGlientBill1.Count > 0)
            {
                // Heading text: the client block, the statement title, the financial year from the
                // base class, then the filter's TransactionDate as the current date.
                lcReportHeading = clientName + "Relationship Statement    " + "Financial Year:" + gcFinancialyear + "".PadLeft(62) + "Current Date:" + objClientBillFilterCriteria.TransactionDate.ToString("dd/MM/yyyy");
                lcReportnumber = "SR.045";
                if (tcReportselect != "1")
                    lcReportHeading = lcReportHeading ?? "";
                else
                    lcReportHeading = lcReportHeading ?? "";
                if (tcReportselect != "1")
                    lcDataHeading = lcCondensemode;
                else
                    lcDataHeading = "";

                // Column captions, assigned after the condensed-mode choice just above and so
                // replacing it.
                lcDataHeading = "SCRIP.NAME CALL.PUT".PadLeft(19) + "".PadRight(5) +
                "EXPIRY.DATE".PadLeft(18) + "".PadRight(10);
                lcDataHeading = lcDataHeading + "    QUANTITY" + "".PadRight(4) +
                "  RATE" + "    PRODUCT" + "".PadRight(14);

                // Passes 156, the same figure GetPageBreak passes to the base overload.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, false, true, false, false);
                // After a heading the counter is 12 plus lnExtraline; PrintBody overrides it with
                // 16 or 17 after headings it prints mid-report.
                lnPlineno = 12 + lnExtraline;
            }
        }

        /// <summary>
        /// Starts a new page through the base overload and clears both pending line buffers;
        /// PrintBody's per-client page skip relies on lcBodyPrintLine being cleared here.
        /// </summary>
        void GetPageBreak()
        {
            GetPageBreak(lcPrintLine, 156, true);
            lcBodyPrintLine = string.Empty;
            lcPrintLine = string.Empty;
        }

        #endregion

    }
}
