/*
 * Prints two fixed-width text reports from a DataTable of bank records: Ledger writes a full
 * master listing, and LedgerPay writes an account-name and bank-name list. Each PrintBody writes
 * the whole table tnTotcopies times. For each copy it writes a heading, one padded line per row
 * through WritetoFile, a fresh heading after each page break once lnPlineno reaches lnPgbreak, and
 * a dash separator at the end. SW is flushed and closed once, after all copies.
 */
namespace BLL
{
    using System;
    using System.Data;

    public class dosBankMaster : BllDisposable
    {
        public dosBankMaster()
        {
        }

        /// <summary>
        /// Column widths 14, 32, 55, 13, 12, 17, one space and 20 add up to 164 characters, within
        /// the 167 (0xa7) used for the heading, the separator and the page break.
        /// </summary>
        public class Ledger : DosPrinting
        {
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                base.lnPageno = 0;
                base.GetOptionSelect(false, "");
                int lnCopy = 0;
                // The loop runs tnTotcopies times. Zero or less prints no copy, but SW is still
                // flushed and closed.
                while (lnCopy <= (this.tnTotcopies - 1))
                {
                    base.lnPlineno = 0;
                    this.tnPageskip = 0;
                    if (this.tnPageskip == 1)
                    {
                        base.lnPlineno = 0;
                        base.lnPageno = 1;
                    }
                    this.GetHeader(RunDate, RunTime);
                    foreach (DataRow row in loDataTable.Rows)
                    {
                        // The check comes before the row is written, so the row that finds the
                        // counter at the limit is printed on the new page, and the count restarts
                        // at 0 after the new heading.
                        if (base.lnPlineno >= base.lnPgbreak)
                        {
                            base.lnPageno++;
                            this.GetPageBreak();
                            this.GetHeader(RunDate, RunTime);
                            base.lnPlineno = 0;
                        }
                        base.llBottomconfirmation = false;
                        // Each field is trimmed, padded and cut with Substring to an exact width,
                        // so long values are truncated and a DBNull value becomes blanks;
                        // PadLeft(0) changes nothing. Phone-no and Email-id are right-aligned
                        // instead, but Substring(0, n) still keeps only their first n characters
                        // when they are too long. A column name missing from the table makes the
                        // row indexer throw.
                        string printLine = "" + Convert.ToString(row["Customercode"]).Trim().PadRight(14).PadLeft(0).Substring(0, 14) + Convert.ToString(row["Acctname"]).Trim().PadRight(0x20).PadLeft(0).Substring(0, 0x20) + Convert.ToString(row["City"]).Trim().PadRight(0x37).PadLeft(0).Substring(0, 0x37) + Convert.ToString(row["ContactPerson"]).Trim().PadRight(13).PadLeft(0).Substring(0, 13) + Convert.ToString(row["Phoneno"]).Trim().PadRight(0).PadLeft(12).Substring(0, 12) + Convert.ToString(row["Emailid"]).Trim().PadRight(0).PadLeft(0x11).Substring(0, 0x11) + " " + Convert.ToString(row["Gstinno"]).Trim().PadRight(20).PadLeft(0).Substring(0, 20) + "\r";
                        this.WritetoFile(base.lnSameLine, printLine);
                        base.lnPlineno++;
                    }
                    // Each copy ends with 167 dashes, written with 1 instead of lnSameLine.
                    this.WritetoFile(1, new string('-', 0xa7) + "\r");
                    lnCopy++;
                }
                this.SW.Flush();
                this.SW.Close();
            }

            private void GetHeader(string RunDate, string runtime)
            {
                // Only the exact string "T" turns the run-date or run-time flag on. "t", null or
                // any other value leaves it off.
                base.gcSetUpRunDate = ((RunDate == "T") ? true : false);
                base.gcSetUpRunTime = ((runtime == "T") ? true : false);
                base.lcReportHeading = "B A N K   M A S T E R  L E D G E R";
                base.lcDataHeading = "" + "Party-Code    " + "Party-Name                      " + "City/Place".PadRight(0x37) + "ContactPerson" + "Phone-No    " + "Email-Id          " + "GSTINNo";
                // This listing has no date range, so lcDateFrom is passed to GetHeading as null.
                base.lcDateFrom = null;
                base.lcReportnumber = "BMSM";
                base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, 0xa7, true, true, false, false);
            }

            private void GetPageBreak()
            {
                // The page-break line holds only the lcCpi12 and lcCondensemode prefixes, so no
                // totals are printed at the break.
                base.lcPrintLine = base.lcCpi12 + base.lcCondensemode + "";
                base.GetPageBreak(base.lcPrintLine, 0xa7, true);
            }
        }

        /// <summary>
        /// Follows the same flow as Ledger, but prints only Acctname (23 characters) and BankName
        /// (12) under report number BBM. Here GetHeader is called before the tnPageskip check
        /// rather than after it.
        /// </summary>
        public class LedgerPay : DosPrinting
        {
            public void PrintBody(DataTable loDataTable, string RunDate, string RunTime)
            {
                base.lnPageno = 0;
                base.GetOptionSelect(false, "");
                int lnCopy = 0;
                while (lnCopy <= (this.tnTotcopies - 1))
                {
                    base.lnPlineno = 0;
                    this.tnPageskip = 0;
                    this.GetHeader(RunDate, RunTime);
                    if (this.tnPageskip == 1)
                    {
                        base.lnPlineno = 0;
                        base.lnPageno = 1;
                    }
                    foreach (DataRow row in loDataTable.Rows)
                    {
                        if (base.lnPlineno >= base.lnPgbreak)
                        {
                            base.lnPageno++;
                            this.GetPageBreak();
                            this.GetHeader(RunDate, RunTime);
                            base.lnPlineno = 0;
                        }
                        base.llBottomconfirmation = false;
                        // The line is 35 characters wide. Both fields are left-aligned and
                        // truncated to their widths.
                        string printLine = "" + Convert.ToString(row["Acctname"]).Trim().PadRight(0x17).PadLeft(0).Substring(0, 0x17) + Convert.ToString(row["BankName"]).Trim().PadRight(12).PadLeft(0).Substring(0, 12) + "\r";
                        this.WritetoFile(base.lnSameLine, printLine);
                        base.lnPlineno++;
                    }
                    this.WritetoFile(1, new string('-', 0xa7) + "\r");
                    lnCopy++;
                }
                this.SW.Flush();
                this.SW.Close();
            }

            private void GetHeader(string RunDate, string runtime)
            {
                base.gcSetUpRunDate = ((RunDate == "T") ? true : false);
                base.gcSetUpRunTime = ((runtime == "T") ? true : false);
                base.lcReportHeading = "B A N K   R E P O R T";
                base.lcDataHeading = "" + "Account-Name            " + "Bank-Name    ";
                base.lcDateFrom = null;
                base.lcReportnumber = "BBM";
                base.GetHeading(base.lcReportnumber, base.lcReportHeading, base.lcDataHeading, base.lcDateFrom, 0xa7, true, true, false, false);
            }

            private void GetPageBreak()
            {
                base.lcPrintLine = base.lcCpi12 + base.lcCondensemode + "";
                base.GetPageBreak(base.lcPrintLine, 0xa7, true);
            }
        }
    }
}
