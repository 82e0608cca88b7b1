/*
 * Prints bank ledger vouchers from a DataTable as fixed-width text through the DosPrinting base,
 * with one voucher block per run of rows that share a cheque number. PrintBody stores the report
 * number and heading, then for each copy writes a header, the transaction rows, a totals block
 * each time the cheque number changes, and closing totals. PrintReceiptHead and GetVoucherHeading
 * build each header from values taken from the current voucher's first row. Line and page counters
 * live in base-class fields: PrintBody resets them per copy and advances them per row, and it
 * flushes and closes the writer SW once at the end.
 */
using System;
using System.Data;
using System.Globalization;

/// <summary>
/// Holds the Ledger printer as a nested class; the outer class keeps no state of its own.
/// </summary>
public class VoucherPrint
{
    #region Constructor
    public VoucherPrint() { }
    #endregion
    /// <summary>
    /// Renders the voucher listing using page, line and writer state inherited from DosPrinting;
    /// the user object supplies the signature name, company name and address lines.
    /// </summary>
    public class Ledger : DosPrinting
    {
        Model.modUser _CurrUserObj;
        /// <summary>
        /// rptNo and VouchHeading are copied in by PrintBody so that PrintReceiptHead, which takes
        /// no such arguments, can put them in every header.
        /// </summary>
        string rptNo = string.Empty;
        string VouchHeading = string.Empty;
        /// <summary>
        /// When set to 1, PrintBody resets the line and page counters after the first header, and
        /// calls PrintFooter after each voucher's totals and after each copy's closing totals.
        /// </summary>
        public int lnPageskip;
        public Ledger(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
        Model.modUser CurrUserObj { get => _CurrUserObj; set => _CurrUserObj = value; }
        /// <summary>
        /// Header values are read from row 0 before any row is printed, so an empty table fails
        /// there. A cheque number that reappears after another one starts a new voucher block, so
        /// each cheque's rows must be contiguous to print as one voucher.
        /// </summary>
        public void PrintBody(DataTable loDataTable, string tcReportNo, string tcVoucherHeading)
        {
            string lcBankcode = string.Empty;
            string lcBankname = string.Empty;
            string lcChequeNo = string.Empty;
            DateTime lcEntryDate;
            string lcTrantype = string.Empty;
            string lcAmtType = string.Empty;
            rptNo = tcReportNo;
            VouchHeading = tcVoucherHeading;
            lnPageno = 0;
            GetOptionSelect(true, "");
            GetRundate(CurrUserObj);
            // Runs tnTotcopies times (loopcount 0 to tnTotcopies-1); a count of zero or less
            // writes no copy but still flushes and closes SW.
            for (int loopcount = 0; !(loopcount > tnTotcopies - 1); loopcount++)
            {
                lnPlineno = 0;
                tnPageskip = 0;
                lcBankcode = Convert.ToString(loDataTable.Rows[0]["ACCOUNT_BANKCODE"]).Trim();
                lcBankname = Convert.ToString(loDataTable.Rows[0]["ACCOUNT_BANKNAME"]).Trim();
                lcChequeNo = Convert.ToString(loDataTable.Rows[0]["TRAN_CHEQUENO"]).Trim();
                // Convert.ToDateTime throws on DBNull, so row 0 and the first row of each voucher
                // must carry an entry date.
                lcEntryDate = Convert.ToDateTime(loDataTable.Rows[0]["TRAN_ENTRYDATE"]);
                lcTrantype = Convert.ToString(loDataTable.Rows[0]["TRAN_TYPE"]).Trim();
                lcAmtType = Convert.ToString(loDataTable.Rows[0]["TRAN_ACCOUNTTYPE"]).Trim();
                PrintReceiptHead(lcBankcode,lcBankname,lcChequeNo,lcEntryDate,lcTrantype,lcAmtType);
                if (lnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                // Seeded with row 0's cheque number so the first row counts as a continuation
                // (lnTrnsNo becomes 2) and no empty totals block prints before any data.
                string lcOldtrantype = Convert.ToString(loDataTable.Rows[0]["TRAN_CHEQUENO"]).Trim();
                string lcPrintLine = "";
                int lnTrnsNo = 1;
                int lnRowno = 0;
                int lnPageNo = 1;
                double lnDrAmt = 0;
                double lnCrAmt = 0;
                string lcCutingLine = new string('-', 117) + Environment.NewLine;
                foreach (DataRow loDr in loDataTable.Rows)
                {
                    llBottomconfirmation = false;
                    // Once lnPlineno reaches lnPgbreak, the page is closed, the page number bumped
                    // and the current voucher's header repeated; lnPlineno rises by one per row,
                    // so narration lines are not counted.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        PrintFooter();
                        lnPageno = lnPageno + 1;
                        PrintReceiptHead(lcBankcode, lcBankname, lcChequeNo, lcEntryDate, lcTrantype, lcAmtType);
                        lnPlineno = 0;
                    }
                    // lnTrnsNo is 1 only on the first row of a new cheque number. For cheques A,
                    // A, B: A gives 2, A gives 3, and B resets it to 1 and triggers the block
                    // below.
                    if (loDr["TRAN_CHEQUENO"].ToString().Trim() == lcOldtrantype)
                    {
                        lnTrnsNo = lnTrnsNo + 1;
                        lnRowno = lnRowno + 1;
                    }
                    else
                    {
                        lcOldtrantype = loDr["TRAN_CHEQUENO"].ToString().Trim();
                        lnTrnsNo = 1;
                        lnRowno = lnRowno + 1;
                        lnPageNo = 1;
                    }
                    // After the branch above, lcOldtrantype always equals this row's cheque
                    // number, so lnTrnsNo == 1 decides; the block closes the previous voucher
                    // before this row prints.
                    if (loDr["TRAN_CHEQUENO"].ToString().Trim() == lcOldtrantype && lnTrnsNo == 1)
                    {
                        if (!(lnPlineno < lnPgbreak))
                        {
                            PrintFooter();
                            lnPageno = lnPageno + 1;
                            PrintReceiptHead(lcBankcode, lcBankname, lcChequeNo, lcEntryDate, lcTrantype, lcAmtType);
                            lnPlineno = 0;
                        }
                        // Header values switch to the new voucher only after the page check above,
                        // so a break there repeats the previous voucher's header.
                        lcBankcode = Convert.ToString(loDr["ACCOUNT_BANKCODE"]).Trim();
                        lcBankname = Convert.ToString(loDr["ACCOUNT_BANKNAME"]).Trim();
                        lcChequeNo = Convert.ToString(loDr["TRAN_CHEQUENO"]).Trim();
                        lcEntryDate = Convert.ToDateTime(loDr["TRAN_ENTRYDATE"]);
                        lcTrantype = Convert.ToString(loDr["TRAN_TYPE"]).Trim();
                        lcAmtType = Convert.ToString(loDr["TRAN_ACCOUNTTYPE"]).Trim();
                        lcCutingLine = new string('-', 90) + Environment.NewLine;
                        // The amount in words uses the debit total, or the credit total when
                        // debits are zero, cut to 52 characters. Each total is formatted as 0.00
                        // in the invariant culture and right-aligned in 12 characters, keeping
                        // only the leftmost 12 if longer. BRNRIQRY reports add UnConf after the
                        // signature.
                        lcCutingLine = lcCutingLine + "          Totals           " + GetNoInWords(lnDrAmt == 0 ? lnCrAmt : lnDrAmt).PadRight(52).Substring(0, 52) + " " + lnDrAmt.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " " + lnCrAmt.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Environment.NewLine + new string('-', 90) + Environment.NewLine + "   " + CurrUserObj.UserName.Trim().PadRight(10) + " for " + CurrUserObj.CompanyName + "         " + (tcReportNo.Trim() == "BRNRIQRY" ? "UnConf" : "");
                        // Reset here so the current row, added just below, starts the new
                        // voucher's totals.
                        lnDrAmt = 0;
                        lnCrAmt = 0;
                        lcPrintLine = Environment.NewLine + lcCutingLine + Environment.NewLine;
                        WritetoFile(lnSameLine, lcPrintLine);
                        if (lnPageskip == 1) PrintFooter();
                        PrintReceiptHead(lcBankcode,lcBankname,lcChequeNo,lcEntryDate,lcTrantype,lcAmtType);
                    }
                    lnDrAmt = lnDrAmt + Convert.ToDouble(loDr["TRAN_DRAMT"]);
                    lnCrAmt = lnCrAmt + Convert.ToDouble(loDr["TRAN_CRAMT"]);
                    // Each row is 90 columns: a space, a 3-character number, account code 10, name
                    // 40, code 7, debit 12 and credit 12, joined by single spaces. Text is padded
                    // and cut to width so the row matches the 90-dash rules.
                    lcPrintLine = " " + lnPageNo.ToString("0", CultureInfo.InvariantCulture).Trim().PadLeft(3).Substring(0, 3) + " " + Convert.ToString(loDr["TRAN_ACCOUNTCODE"]).Trim().PadRight(10).Substring(0, 10) + " " + Convert.ToString(loDr["TRAN_ACCOUNTNAME"]).Trim().PadRight(40).Substring(0, 40) + " ";
                    // The 7-character column holds the GL code for BRNRIQRY and the department
                    // code for any other report.
                    if (tcReportNo == "BRNRIQRY") lcPrintLine = lcPrintLine + Convert.ToString(loDr["TRAN_GLCODE"]).Trim().PadRight(7).Substring(0, 7) + " ";else lcPrintLine = lcPrintLine + Convert.ToString(loDr["TRAN_DEPTCODE"]).Trim().PadRight(7).Substring(0, 7) + " ";
                    // A zero amount prints as 12 blanks instead of 0.00, so only the side that
                    // holds the amount shows a figure.
                    if (Convert.ToDouble(loDr["TRAN_DRAMT"]) == 0)
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadRight(12) + " ";
                    }
                    else
                    {
                        lcPrintLine = lcPrintLine + Convert.ToDouble(loDr["TRAN_DRAMT"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + " ";
                    }
                    if (Convert.ToDouble(loDr["TRAN_CRAMT"]) == 0)
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadRight(12) + Environment.NewLine;
                    }
                    else
                    {
                        lcPrintLine = lcPrintLine + Convert.ToDouble(loDr["TRAN_CRAMT"]).ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Environment.NewLine;
                    }
                    // Convert.ToString turns DBNull into an empty string, so missing narrations
                    // are skipped. Each present one gets its own line, indented 16 spaces under
                    // the account name column and cut to 40 characters.
                    if (!string.IsNullOrEmpty(Convert.ToString(loDr["TRAN_NARRATION"])))
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadLeft(16) + Convert.ToString(loDr["TRAN_NARRATION"]).Trim().PadRight(40).Substring(0, 40) + Environment.NewLine;
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(loDr["TRAN_NARRATION1"])))
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadLeft(16) + Convert.ToString(loDr["TRAN_NARRATION1"]).Trim().PadRight(40).Substring(0, 40) + Environment.NewLine;
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(loDr["TRAN_NARRATION2"])))
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadLeft(16) + Convert.ToString(loDr["TRAN_NARRATION2"]).Trim().PadRight(40).Substring(0, 40) + Environment.NewLine;
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(loDr["TRAN_NARRATION3"])))
                    {
                        lcPrintLine = lcPrintLine + string.Empty.PadLeft(16) + Convert.ToString(loDr["TRAN_NARRATION3"]).Trim().PadRight(60).Substring(0, 40) + Environment.NewLine;
                    }
                    WritetoFile(lnSameLine, lcPrintLine);
                    lnPlineno = lnPlineno + 1;
                }
                // Closing totals for the copy's last voucher, which no cheque change triggers;
                // this line has no amount in words and a different spacing from the in-loop
                // totals.
                lcCutingLine = new string('-', 90) + Environment.NewLine;
                lcCutingLine = lcCutingLine + "          Totals " + new string(' ', 55) + lnDrAmt.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "   " + lnCrAmt.ToString("0.00", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + Environment.NewLine + new string('-', 90) + Environment.NewLine + "   " + CurrUserObj.UserName.Trim().PadRight(10) + " for " + CurrUserObj.CompanyName + "         " + (tcReportNo.Trim() == "BRNRIQRY" ? "UnConf" : "");
                WritetoFile(1, lcCutingLine);
                if (lnPageskip == 1) PrintFooter();
            }
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Fills the base heading fields and calls GetVoucherHeading at 90 columns without
        /// condensed mode; lcDateFrom is null, so no date-from line is written. Arguments pass by
        /// position, so the transaction type fills the Type: slot and the account type fills the
        /// Branch: slot.
        /// </summary>
        private void PrintReceiptHead(string tcBankcode, string tcBankname, string tcChequeNo, DateTime tcEntryDate, string tcTrantype, string tcAmountType)
        {
            lcReportnumber = "Report# " + rptNo;
            lcReportHeading = string.Empty;
            lcDataHeading = "PTY/ TRN SLNO DR/CR SUBCODE  SUBNAME                                 GL/DP.CODE        DR.AMT       CR.AMT";
            lcDateFrom = null;
            GetVoucherHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, VouchHeading, tcBankcode, tcBankname, tcChequeNo, tcEntryDate, tcTrantype, tcAmountType, 90, true, false, false);
        }
        /// <summary>
        /// Writes the run/page/report line, the firm name, the address with voucher details, an
        /// optional date-from line, then the column heading between two dash rules. The default
        /// width 156 is drawn as 150 dashes; any other value is used as given. Only the bank name
        /// is cut to width, so longer values in other padded fields widen the line.
        /// </summary>
        public void GetVoucherHeading(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, string tcVoucherHeading, string tcBankCode, string tcBankName, string tcVoucherNo, DateTime tcVoucherDate, string tcAccounType, string tcBranch, int lnRepeatNoOfChracter = 156, bool ShowFinYear = true,bool ShowCondense = true,bool gcSetPageNumber = false)
        {
            // lnExtraline ends at 6 for every header, whichever optional lines are written.
            lnExtraline = 0;
            if (gcSetUpRunDate == true) lcRundate = "Run:" + DateTime.Today.Date.ToString("dd/MM/yyyy");
            if (gcSetUpRunTime == true) lcRuntime = "Time:" + DateTime.Now.ToString("HH:mm:ss");
            // With gcSetPageNumber true, lcPageno keeps its earlier value; otherwise it is
            // rebuilt, for example Page#2 when lnPageno is 2.
            if (gcSetPageNumber == false)
            {
                lcPageno = "Page" + "#" + lnPageno.ToString();
            }
            if(ShowCondense)
            {
                WritetoFile(1, lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            else
            {
                WritetoFile(1, lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
            if (ShowFinYear)
            {
                WritetoFile(1,CurrUserObj.CompanyAddress1 + " " + CurrUserObj.CompanyAddress2 + "         " + tcVoucherHeading + " " + tcBankCode.PadRight(14) + " Bank:" + tcBankName.PadRight(23).Substring(0, 23) + " Ref.Number:" + tcVoucherNo.PadRight(15) + " Type:" + tcAccounType.PadRight(14) + " Branch:" + tcBranch.PadRight(23) + " Date:" + tcVoucherDate.ToString("dd/MM/yyyy") + Environment.NewLine);
            }
            else
            {
                WritetoFile(1, CurrUserObj.CompanyAddress1 + " " + CurrUserObj.CompanyAddress2 + "         " + tcVoucherHeading + " " + tcBankCode.PadRight(14) + " Bank:" + tcBankName.PadRight(23).Substring(0, 23) + " Ref.Number:" + tcVoucherNo.PadRight(15) + " Type:" + tcAccounType.PadRight(14) + " Branch:" + tcBranch.PadRight(23) + " Date:" + tcVoucherDate.ToString("dd/MM/yyyy") + Environment.NewLine);
            }
            if (lcDateFrom != null)
            {
                WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);
            }
            if (ShowCondense) WritetoFile(1, lcCondensemode);
            lnExtraline = lnExtraline + 6;
            WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
            if(ShowCondense)
            {
                WritetoFile(1,lcCondensemode + lcDataHeading);
            }
            else
            {
                WritetoFile(1, lcDataHeading);
            }
            WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 150));
        }
        /// <summary>
        /// Delegates to the base page-break routine at the 90-column width; PrintBody calls it
        /// before each repeated header and, when lnPageskip is 1, after totals.
        /// </summary>
        private void PrintFooter()
        {
            GetPageBreak(lcPrintLine, 90, true);
        }
    }
}
