/*
 * Writes a year's client bills to a fixed-width text file for DOS-style printing. Ledger.PrintBody
 * first calls f_initvar to open the output. It then walks the bill rows grouped by client, then by
 * exchange, book type and settlement, then by scrip, and writes one line per row with a credit
 * block and a debit block. GetHeading prints page headers, using the contract-note header from
 * GetHeadingBILLYear for firm numbers 367 and 368. GetPageBreak1 and GetPageBreak2 print group
 * totals and the footer. All of them share the inherited line and page counters, so f_initvar must
 * run first because it creates the writer that PrintBody closes at the end.
 */
using System;
using System.IO;
using Model;
using DAL;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Holds no state of its own and only wraps the nested Ledger printer.
/// </summary>
public class BillfortheEntireYear
{
    public BillfortheEntireYear()
    {
    }

    /// <summary>
    /// Prints bills on top of DosPrinting, which supplies WritetoFile, the stream fields and the
    /// page and line counters used below.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Supplies the firm number that chooses the layout, plus the company name and address
        /// lines printed in headers and footers.
        /// </summary>
        private Model.modUser CurrUserObj = null;
        /// <summary>
        /// Count of distinct exchange, book type and settlement groups for the client currently
        /// being printed; it is written during printing and never read here.
        /// </summary>
        public int TotalExchPerClient { get; set; }
        public int TotalScripPerClient { get; set; }
        /// <summary>
        /// When set to 1, each client after a page break starts on a new page with its own heading,
        /// and the footer spacing after the company name is shorter.
        /// </summary>
        public int tnPageSkipPerClient = 0;

        public Ledger(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Set by PrintBody so that GetHeadingBILLYear can look up the contract note number and
        /// date of the client being printed.
        /// </summary>
        List<GetClientBill> listClientBill;
        /// <summary>
        /// Running debit and credit totals for the current settlement group; GetPageBreak1 reads
        /// them, so a page break in the middle of a group prints the totals reached so far.
        /// </summary>
        double SumTotalDR = 0;
        double SumTotalCR = 0;
        /// <summary>
        /// Footer values kept from PrintBody's arguments for GetPageBreak2.
        /// </summary>
        string lcClearningNo = string.Empty;
        string lcSebiReg = string.Empty;
        string xrSubjectTo = string.Empty;

        /// <summary>
        /// Expects a non-empty listClientBill, because the first row's client code, name and branch
        /// are read without a null check. Output is written to the file created by f_initvar.
        /// </summary>
        public void PrintBody(DataTable loDataTable, List<GetClientBill> listClientBill, string lcClearningNo, string lcSebiReg, string xrSubjectTo)
        {
            this.listClientBill = listClientBill;
            this.lcClearningNo = lcClearningNo;
            this.lcSebiReg = lcSebiReg;
            this.xrSubjectTo = xrSubjectTo;

            f_initvar();
            GetRundate(CurrUserObj);

            // Prints the whole report once per copy into the same file; the writer is closed only
            // after the last copy.
            for (int lnVarcc = 0; lnVarcc <= tnTotcopies - 1; lnVarcc++)
            {
                // Firms 367 and 368 start at page 0, so their first settlement group takes the
                // branch that prints the full yearly header.
                if ((CurrUserObj.FirmNumber == "367" || CurrUserObj.FirmNumber == "368"))
                {
                    lnPageno = 0;
                }
                else
                {
                    lnPageno = 1;
                }

                // Other firms get one heading up front, built from the first row's client.
                if (CurrUserObj.FirmNumber != "367" && CurrUserObj.FirmNumber != "368")
                    GetHeading(listClientBill.FirstOrDefault().CCLIENTCODE, listClientBill.FirstOrDefault().CCLIENTNAME, listClientBill.FirstOrDefault().CBRANCHCODE, loDataTable);
                // Restarts line and page numbering when tnPageskip is 1; f_initvar sets it to 0.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;

                }

                // Visits each distinct client code once, in order of first appearance in the list.
                foreach (var varprimary in listClientBill.GroupBy(g => new { g.CCLIENTCODE }).Select(s => s.Key))
                {
                    var billdetails = listClientBill.Where(t => t.CCLIENTCODE.Equals(Convert.ToString(varprimary.CCLIENTCODE))).ToList();
                    // Only with per-client page skipping: closes the page with a bare dashed rule
                    // and prints a fresh heading for this client, unless the line counter stands
                    // at exactly 18.
                    if (tnPageSkipPerClient == 1 && lnPlineno != 18)
                    {
                        GetPageBreak2(string.Empty, 107, true);
                        lnPageno = lnPageno + 1;
                        GetHeading(billdetails[0].CCLIENTCODE, billdetails[0].CCLIENTNAME, billdetails[0].CBRANCHCODE, loDataTable);
                    }
                    foreach (var varsecondary in billdetails.GroupBy(g => new { g.CEXCH, g.CBOOKTYPE, g.NSETTLEMENT }).Select(s => s.Key))
                    {
                        // Computes the same count on every pass of this loop.
                        TotalExchPerClient = billdetails.GroupBy(g => new { g.CEXCH, g.CBOOKTYPE, g.NSETTLEMENT }).Select(s => s.Key).Count();

                        // Rows for one exchange, book type and settlement; their first row
                        // supplies the bill number and date for the group caption.
                        var billdetails2 = billdetails.Where(t => t.CEXCH.Equals(varsecondary.CEXCH)
                            & t.CBOOKTYPE.Equals(varsecondary.CBOOKTYPE)
                            & t.NSETTLEMENT.Equals(varsecondary.NSETTLEMENT)).ToList();
                        string lcBooktype = "";

                        if (CurrUserObj.FirmNumber != "367" && CurrUserObj.FirmNumber != "368")
                        {
                            // The book type is trimmed, then padded or cut to exactly 13
                            // characters, so the caption columns line up.
                            lcBooktype = "Contr. For : " + varsecondary.CEXCH + "     " + varsecondary.CBOOKTYPE.Trim().PadRight(13).Substring(0, 13) + "  :  Equity    " + varsecondary.NSETTLEMENT + " " + "Bill No : " + billdetails2[0].CBillnumber + "        DT : " + Convert.ToDateTime(billdetails2[0].CBillDate).ToString("dd/MM/yyyy") + "                                 (Contract Type - I (Debit and Credit))";
                            WritetoFile(lnSameLine, lcBooktype);
                            lnPlineno = lnPlineno + 2;
                        }

                        if (CurrUserObj.FirmNumber == "367" || CurrUserObj.FirmNumber == "368")
                        {
                            // For 367/368, lnPageno is increased after every group. Trace from
                            // page 0: group one prints the header plus caption (page becomes 1),
                            // group two prints only the caption (page 2), and group three prints
                            // the header again.
                            if (lnPageno == 1)
                            {
                                lcBooktype = "Contr. For : " + varsecondary.CEXCH + "     " + varsecondary.CBOOKTYPE.Trim().PadRight(13).Substring(0, 13) + "  :  Equity    " + varsecondary.NSETTLEMENT + " " + "Bill No : " + billdetails2[0].CBillnumber + "        DT : " + Convert.ToDateTime(billdetails2[0].CBillDate).ToString("dd/MM/yyyy") + "                                 (Contract Type - I (Debit and Credit))";
                                WritetoFile(lnSameLine, lcBooktype);
                                lnPlineno = lnPlineno + 2;
                            }

                            if (lnPageno != 1)
                            {
                                this.GetHeading(billdetails[0].CCLIENTCODE, billdetails[0].CCLIENTNAME, "", loDataTable);
                                lcBooktype = "Contr. For : " + varsecondary.CEXCH + "     " + varsecondary.CBOOKTYPE.Trim().PadRight(13).Substring(0, 13) + "  :  Equity    " + varsecondary.NSETTLEMENT + " " + "Bill No : " + billdetails2[0].CBillnumber + "        DT : " + Convert.ToDateTime(billdetails2[0].CBillDate).ToString("dd/MM/yyyy") + "                                 (Contract Type - I (Debit and Credit))";
                                WritetoFile(lnSameLine, lcBooktype);
                                // Adds 3 here against 2 in the other caption branches.
                                lnPlineno = lnPlineno + 3;
                            }
                        }

                        // Totals start again for each settlement group.
                        SumTotalDR = 0;
                        SumTotalCR = 0;

                        // Groups on five scrip fields, so scrips that share name, strike and
                        // option type but differ in code or print name are listed separately.
                        foreach (var varthrtiary in billdetails2.GroupBy(g => new { g.CSCRIPNAME, g.NSTRIKPRICE, g.COPTIONTYPE, g.CSCRIPCODE, g.PCSCRIPNAME }).Select(s => s.Key))
                        {
                            // Counts groups on only three of those fields, so it can be smaller
                            // than the number of groups the loop visits.
                            TotalScripPerClient = billdetails2.GroupBy(g => new { g.CSCRIPNAME, g.NSTRIKPRICE, g.COPTIONTYPE }).Select(s => s.Key).Count();

                            foreach (var varfourtiary in billdetails2.Where(t => t.PCSCRIPNAME.Equals(varthrtiary.PCSCRIPNAME) &
                             t.NSTRIKPRICE.Equals(varthrtiary.NSTRIKPRICE) &
                             t.COPTIONTYPE.Equals(varthrtiary.COPTIONTYPE) &
                             t.CSCRIPCODE.Equals(varthrtiary.CSCRIPCODE) &
                             t.CSCRIPNAME.Equals(varthrtiary.CSCRIPNAME)).ToList())
                            {
                                // Once the line counter reaches lnPgbreak (70 after f_initvar),
                                // the page is closed with the running totals and footer, then a
                                // new heading is printed before this row.
                                if (lnPlineno >= lnPgbreak)
                                {
                                    GetPageBreak1(varfourtiary.CSCRIPCODE, varfourtiary.CSCRIPNAME, ""); //pagebreak printing 
                                    lnPageno = lnPageno + 1;
                                    this.GetHeading(varfourtiary.CCLIENTCODE, varfourtiary.CCLIENTNAME, "", loDataTable);
                                }

                                // Builds a fixed-width row: credit amount (12), quantity (7) and
                                // rate (9) with the credit date, then scrip name (20), marker (2)
                                // and the same debit fields. A value whose string form is "0.00"
                                // or empty becomes blanks, and longer numbers are cut to the
                                // width. Example: 1234567.5 gives "1,234,567.50", exactly 12
                                // characters, and 12500 gives " 12,500".
                                lnVarline = ((Convert.ToString(varfourtiary.NCRAMOUNT) == "0.00" | Convert.ToString(varfourtiary.NCRAMOUNT) == "")
                                       ? "".PadLeft(12)
                                       : (Convert.ToDouble(varfourtiary.NCRAMOUNT)).ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12))
                                       + "/" + ((Convert.ToString(varfourtiary.NCRQTY) == "0.00" | Convert.ToString(varfourtiary.NCRQTY) == "")
                                       ? "".PadLeft(7)
                                       : (Convert.ToDouble(varfourtiary.NCRQTY)).ToString("#,###,##0", CultureInfo.InvariantCulture).PadLeft(7).Substring(0, 7))
                                       + "-@" + ((Convert.ToString(varfourtiary.NCRRATE) == "0.00" | Convert.ToString(varfourtiary.NCRRATE) == "")
                                       ? "".PadLeft(9)
                                       : (Convert.ToDouble(varfourtiary.NCRRATE)).ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(9).Substring(0, 9))
                                       + "/" + varfourtiary.DCREDITDATE.ToString("dd/MM/yyyy").Replace("-", "").PadLeft(10)
                                       + "" + (varfourtiary.PCSCRIPNAME).ToString().Trim().PadRight(20).Substring(0, 20)
                                       + " " + (varfourtiary.CCRMARKER).ToString().Trim().PadRight(2).Substring(0, 2)
                                       + " " + ((Convert.ToString(varfourtiary.NDRAMOUNT) == "0.00" | Convert.ToString(varfourtiary.NDRAMOUNT) == "")
                                       ? "".PadLeft(12)
                                       : (Convert.ToDouble(varfourtiary.NDRAMOUNT)).ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(12).Substring(0, 12))
                                       + "/" + ((Convert.ToString(varfourtiary.NDRQTY) == "0.00" | Convert.ToString(varfourtiary.NDRQTY) == "")
                                       ? "".PadLeft(7)
                                       : (Convert.ToDouble(varfourtiary.NDRQTY)).ToString("#,###,##0", CultureInfo.InvariantCulture).PadLeft(7).Substring(0, 7))
                                       + "-@" + ((Convert.ToString(varfourtiary.NDRRATE) == "0.00" | Convert.ToString(varfourtiary.NDRRATE) == "")
                                       ? "".PadLeft(9)
                                       : (Convert.ToDouble(varfourtiary.NDRRATE)).ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(9).Substring(0, 9))
                                       + "/" + varfourtiary.DDREDITDATE.ToString("dd/MM/yyyy").Replace("-", "").PadLeft(10)
                                       + "";

                                // Totals add every row's amounts, including rows whose amount
                                // columns were printed blank.
                                SumTotalDR = SumTotalDR + Convert.ToDouble(varfourtiary.NDRAMOUNT);
                                SumTotalCR = SumTotalCR + Convert.ToDouble(varfourtiary.NCRAMOUNT);
                                WritetoFile(lnSameLine, lnVarline);
                                lnPlineno++;
                            }
                        }

                        // Every settlement group ends by advancing the page number and printing
                        // its totals and footer; a heading follows only when the page is full.
                        lnPageno = lnPageno + 1;
                        GetPageBreak1(billdetails[0].CSCRIPCODE, billdetails[0].CSCRIPNAME, ""); //pagebreak printing 
                        if (lnPlineno >= lnPgbreak)
                        {
                            this.GetHeading(billdetails[0].CCLIENTCODE, billdetails[0].CCLIENTNAME, "", loDataTable);
                        }
                    }
                }
            }
            // Closing here ends the file, so nothing can be written after PrintBody returns.
            SW.Flush();
            SW.Close();

        }

        /// <summary>
        /// Sets printer control strings, creates the output file and resets counters; it must run
        /// before any WritetoFile call.
        /// </summary>
        private void f_initvar()
        {
            // Only DOT or GPM output gets a form-feed character as the page eject; every other
            // control string is empty in both branches. A null tcReportselect would throw here.
            if (tcReportselect.ToUpperInvariant() == "DOT" || tcReportselect.ToUpperInvariant() == "GPM")
            {
                lcInitstring1 = Convert.ToString("");
                lcInitstring2 = Convert.ToString("");
                lcInitstring3 = Convert.ToString("");
                lcPageeject = Convert.ToString((char)12);
                lcHeaderstart = Convert.ToString("");
                lcHeaderend = Convert.ToString("");
                lcNormalmode = Convert.ToString("");
                lcCondensemode = Convert.ToString("");
                lcCpi12 = Convert.ToString("");
                lcCpi10 = Convert.ToString("");
                lcDoubstrikestart = Convert.ToString("");
                lcDoubstrikeend = Convert.ToString("");
                lcInitstring4 = Convert.ToString("");
            }
            else
            {

                lcPrintLine = "";
                lcInitstring1 = "";
                lcInitstring2 = "";
                lcPageeject = "";
                lcHeaderstart = "";
                lcHeaderend = "";
                lcNormalmode = "";
                lcCondensemode = "";
                lcCpi12 = "";
                lcCpi10 = "";
                lcDoubstrikestart = "";
                lcDoubstrikeend = "";
                lcInitstring4 = Convert.ToString("");

            }

            // Fills in a default file-name part when none was given; it is then inserted before
            // each asterisk in tcOutputfile.
            if (string.IsNullOrWhiteSpace(FileExt))
                FileExt = BLL.bllBase.getFileName();
            tcOutputfile = tcOutputfile.Replace("*", FileExt + "*");

            // Any file left from an earlier run under the same path is deleted, so each run starts
            // empty.
            if (System.IO.File.Exists(BLL.bllBase.getDownloadPath("", false) + tcOutputfile))
            {
                System.IO.File.Delete(BLL.bllBase.getDownloadPath("", false) + tcOutputfile);
            }


            Fs = new FileStream(BLL.bllBase.getDownloadPath("", false) + tcOutputfile, FileMode.Create, FileAccess.Write);
            SW = new StreamWriter(Fs);
            // The new file is empty, so this seek lands at offset 0.
            long t1 = SW.BaseStream.Seek(0, SeekOrigin.End);

            // A page length of 70 becomes the break threshold that PrintBody checks against
            // lnPlineno.
            tnPagelength = 70;
            
            // Puts the printer init and 12-CPI codes in front of everything else.
            WritetoFile(1, lcInitstring1 + lcInitstring2 + lcCpi12);   // printing the compressed

            lnPgbreak = tnPagelength;
            lnPlineno = 0;
            lnPageno = 1;
            tnPageskip = 0;
        }
        /// <summary>
        /// Prints a page heading and sets lnPlineno from lnExtraline. With the 367/368 header,
        /// lnExtraline ends at 12, so lnPlineno becomes 24.
        /// </summary>
        private void GetHeading(string xrClientCode, string xrClientName, string xrBranchCode, DataTable loDataTable)
        {
            if (CurrUserObj.FirmNumber == "367" || CurrUserObj.FirmNumber == "368")
            {
                GetHeadingBILLYear(xrClientCode);
                lnPlineno = 12 + lnExtraline;

            }
            else
            {
                lcReportHeading = "S E T T L E M E N T     U P D A T I O N    B I L L";
                lcReportnumber = "Query Report No. : " + lcReportNo;
                // An empty exchange list defaults to "NSE,,BSE", which splits into three entries
                // and so takes the three-part "Segment" branch.
                if (tcExchangecode == string.Empty) tcExchangecode = "NSE,,BSE";
                lcDateFrom = "From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " Branch " + " Client " + xrClientCode + "-" + xrClientName + "";
                string[] tempExchangecode = tcExchangecode.Split(',');
                List<string> exchangecodes = new List<string>(tempExchangecode);

                string strexchanges = string.Empty;
                if (exchangecodes.Count > 2)
                {
                    strexchanges = tempExchangecode[0] + "," + tempExchangecode[1] + "," + tempExchangecode[2] + " " + "Segment";
                }
                else
                {
                    strexchanges = tcExchangecode;
                }

                lcDataHeading = "Exchage  Book Type    Client   Bill No.   Strike     Future or       Normal  Qty@Rate    CRTDATE    Scrip    Scrip               Sebi               DLT      Rate        Bill           Bill         DLT       Others          Net            Stamp       Others          Stamp    CM       Stamp      Subject  ELTALIO      Other     Brokerage       DP         Day Trd";
                lcDataHeading = lcDataHeading + "                                                                                      Name                                                                                  Clrg/Trd       Amount      Vat        Chg                       Value          Duty      Rdgs         Duty     Add.Chg  Duty       To       Chrge     Chrge      Rs.           Rs.        Credits";

                // Delegates to the inherited nine-argument GetHeading with a 107-character rule
                // width.
                GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 107, true, false, false, false);
                lnPlineno = 12 + lnExtraline;
            }
        }



        /// <summary>
        /// Prints a settlement group's credit total, net label and debit total, followed by the
        /// footer. The scrip parameters are not read.
        /// </summary>
        private void GetPageBreak1(string lcScrip, string lcScripnameone, string lcScripname)
        {
            // Net is credit minus debit, and the label shows its absolute value. Example: CR
            // 1,500.00 and DR 2,000.00 give -500, printed as 500.00 with the same caption.
            double lnnetexpiry = SumTotalCR - SumTotalDR;
            // For firms 367 and 368, a group that nets to exactly zero prints no totals line or
            // footer.
            if ((CurrUserObj.FirmNumber == "367" || CurrUserObj.FirmNumber == "368") && (lnnetexpiry == 0))
            { }
            else
            {
                string lnexdiv = string.Empty;
                if (lnnetexpiry < 0) {
                    lnexdiv = "Premium + STT Recov for Seller   " + Math.Abs(lnnetexpiry).ToString("#,##0.00", CultureInfo.InvariantCulture) + ""
                    + ""; 
                } else
                {
                    lnexdiv = "Premium + STT Recov for Seller   " + lnnetexpiry.ToString("#,##0.00", CultureInfo.InvariantCulture) + ""
                    + "";
                }
                // Column layout: credit total right-aligned in 9, label in 46, debit total in 23;
                // wider numbers widen the line instead of being cut.
                lcPrintLine = SumTotalCR.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(9) + lnexdiv.PadLeft(46) + SumTotalDR.ToString("#,##0.00", CultureInfo.InvariantCulture).PadLeft(23);
                GetPageBreak2(lcPrintLine, 107, true);
            }
        }
        /// <summary>
        /// With text, prints an optional dashed rule, the text, an '=' rule and the footer line.
        /// Without text, prints only a dashed rule followed by the normal-mode code. A width of 156
        /// is printed as 153; any other width is used as given.
        /// </summary>
        public void GetPageBreak2(string lcPrintLine, int lnRepeatNoOfChracter = 156, bool ShowLine = true)
        {
            if (lcPrintLine != string.Empty)
            {
                if (ShowLine)
                {
                    WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));
                    WritetoFile(1, lcPrintLine);
                }
                WritetoFile(1, new string('=', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));

                // The footer carries the subject-to text, clearing number, SEBI registration and
                // company name saved from PrintBody.
                lnVarline = xrSubjectTo + "     SEBI CLEARING No :" + lcClearningNo + "     EXPORT FOR TAX     " + lcSebiReg + "";
                if (tnPageSkipPerClient == 1)
                    lnVarline = lnVarline +
                        "   " + CurrUserObj.CompanyName + "   ";
                else
                    lnVarline = lnVarline +
                        "   " + CurrUserObj.CompanyName + "        ";
                WritetoFile(lnSameLine, lnVarline);
                // The counter moves by 2 in the text branch however many rules were written, and
                // does not move in the rule-only branch.
                lnPlineno++;
                lnPlineno++;
            }
            else WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153) + lcNormalmode);
        }

        #region GetHeading for Bill
        /// <summary>
        /// Writes the 367/368 header: the company block with the contract note number and date,
        /// then the client's address block from the first row of the data set returned for this
        /// client code, then the page number and column headings. If that first row is missing,
        /// indexing it throws.
        /// </summary>
        public void GetHeadingBILLYear(string lcClientCd)
        {
            Model.modUser currentUser = this.CurrUserObj;
            DataSet loDS = 
                (new dalCliaddmodification(currentUser)).GetAddClientBill(lcClientCd); 
                // Reset here and raised by 12 at the end, so repeated headers always leave
                // lnExtraline at 12 rather than letting it grow.
                lnExtraline = 0;
            WritetoFile(1, lcHeaderstart + CurrUserObj.CompanyName + lcHeaderend);
            // The contract note number and date come from the current client's first bill.
            var clientBill = listClientBill.FirstOrDefault(t => t.CCLIENTCODE.Equals(lcClientCd)) ?? listClientBill[0];
            WritetoFile(1, CurrUserObj.CompanyAddress1.PadRight(80) + "        "  +"CONTRACT NOTE NO. :"+ clientBill.CBillnumber);
            WritetoFile(1, CurrUserObj.CompanyAddress2.PadRight(80) + "         DATE " +  Convert.ToDateTime(clientBill.CBillDate).ToString("dd-MM-yyyy"));
            WritetoFile(1, "---------------------------------------------------------------------------------------------------------------------------");
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["Cln_mobile_remark"]).Trim().PadRight(50)  +"PAN No : " + Convert.ToString(loDS.Tables[0].Rows[0]["Cln_mobile_accnt"]).PadRight(10));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_name"]).PadRight(80) + "For the period     " + Convert.ToDateTime(tdStartdate).ToString("dd-MM-yyyy"));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_address1"]).PadRight(80) + "To the period      " + Convert.ToDateTime(tdEnddate).ToString("dd-MM-yyyy"));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_address2"]).PadRight(80));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_address3"]) + "    " + Convert.ToString(loDS.Tables[0].Rows[0]["cln_city"]));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_adr_mail2"]));
            WritetoFile(1, Convert.ToString(loDS.Tables[0].Rows[0]["cln_adr_mail3"]));
            // Prints the page number as it stands; PrintBody and the page-break paths advance it
            // before calling here.
            this.lcPageno = "Page No.:" + this.lnPageno.ToString();
            WritetoFile(1, lcPageno);
            lcDataHeading = "Exchage  Book Type    Client   Bill No.   Strike     Future or       Normal  Qty@Rate    CRTDATE    Scrip    Scrip               Sebi               DLT      Rate        Bill           Bill         DLT       Others          Net            Stamp       Others          Stamp    CM       Stamp      Subject  ELTALIO      Other     Brokerage       DP         Day Trd";
            lcDataHeading = lcDataHeading + "                                                                                      Name                                                                                  Clrg/Trd       Amount      Vat        Chg                       Value          Duty      Rdgs         Duty     Add.Chg  Duty       To       Chrge     Chrge      Rs.           Rs.        Credits";
            WritetoFile(1, new string('-', 107));
            // Condensed mode goes in front of the headings so their full width fits on the line.
            WritetoFile(1, lcCondensemode + lcDataHeading);
            WritetoFile(1, new string('-', 107));
            
            lnExtraline = lnExtraline + 12;
        }
        #endregion GetHeading
    }
}
