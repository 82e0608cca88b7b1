/*
 * Produces two fixed-width text reports through the DosPrinting base: a margin statement with one
 * line per ModMarginMoneySC record, and a mailer log grouped by cBrcode and then by mailer date.
 * Both run the same sequence: GetOptionSelect and GetRundate prepare shared base state, then each
 * of tnTotcopies copies resets the line and page counters, prints a heading and writes rows.
 * Before each row, lnPlineno is compared with lnPgbreak to decide when to call GetPageBreak and
 * reprint the heading. Output goes through WritetoFile and the inherited SW writer, which is
 * flushed and closed once, after all copies.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Margin statement printer with a 240-column layout, where Option chooses between client
    /// columns and scrip/contract columns and headings.
    /// </summary>
    public class DosSpanMarginConce : DosPrinting
    {
        /// <summary>
        /// Only passed to GetRundate when printing starts.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the current PrintBody option so GetMarginHeading, which takes no parameters, can
        /// pick its heading from it.
        /// </summary>
        private string Option = string.Empty;

        public DosSpanMarginConce(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Writes the records in the order given, with no sorting or grouping, repeating the whole
        /// list for every copy.
        /// </summary>
        public void PrintBody(List<ModMarginMoneySC> _SpanMar, string Option)
        {
            // This must be assigned before GetMarginHeading runs below, because the heading is
            // chosen from this field and not from the parameter.
            this.Option = Option;
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);

            string tcdata = string.Empty;
            // If tnTotcopies is 0 or less, nothing is written and only the flush and close at the
            // end run.
            for (int iCopies = 0; iCopies <= tnTotcopies - 1; iCopies++)
            {
                // Each copy after the first starts on a new page.
                if (iCopies > 0)
                    WritetoFile(1, "\f");
                // These counters are reset for each copy, so every copy starts at page 1 with
                // fresh line counts.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                GetMarginHeading();

                foreach (var data in _SpanMar)
                {
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    llBottomconfirmation = false;
                    #region Check for paper
                    // The check runs before a row is written, so rows are added while lnPlineno is
                    // below lnPgbreak. Reaching it ends the page, increments the page number and
                    // reprints the heading, which also resets lnPlineno.
                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            PgBreak();

                            lnPageno++;

                            GetMarginHeading();
                        }
                    }
                    #endregion

                    // A numeric field is left blank when it converts to 0. Otherwise it is
                    // formatted with invariant culture, so the decimal separator is always a dot,
                    // then right-aligned and cut to its width. For example, NSPANMARGIN 1234.5
                    // becomes "1234.50" with 8 leading spaces in its 15-character field. Text
                    // longer than the width keeps only its leftmost characters. NGROSSQTY alone
                    // uses four decimals, so 2.5 prints as "2.5000". The code and name columns
                    // show client data only when Option is exactly "Client", and scrip data
                    // otherwise.
                    tcdata = lcCpi12 + lcCondensemode
                    + Convert.ToDateTime(data.DTRANSACTIONDATE).ToString("dd/MM/yyyy").PadRight(10).Substring(0, 10)
                    + " "
                    + Convert.ToString(data.CEXCHCODE).Trim().PadRight(4).Substring(0, 4)
                    + " "
                    + Convert.ToString(Option.Equals("Client") ? data.CCLIENTCODE : data.CSCRIPCODE).Trim().PadRight(10).Substring(0, 10)
                    + " "
                    + Convert.ToString(Option.Equals("Client") ? data.CCLIENTNAME : data.CSCRIPNAME).Trim().PadRight(15).Substring(0, 15)
                     + " "
                    + (Convert.ToDouble(data.NSPANMARGIN) == 0 ? "" : Convert.ToDouble(data.NSPANMARGIN).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "
                    + (Convert.ToDouble(data.NSPANPER) == 0 ? "" : Convert.ToDouble(data.NSPANPER).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(10).Substring(0, 10)
                    + " "
                    + (Convert.ToDouble(data.NMVMMARGIN) == 0 ? "" : Convert.ToDouble(data.NMVMMARGIN).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "
                    + (Convert.ToDouble(data.NTOTALMARGIN) == 0 ? "" : Convert.ToDouble(data.NTOTALMARGIN).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "
                    + (Convert.ToDouble(data.NBULLBEAREXPOSURE) == 0 ? "" : Convert.ToDouble(data.NBULLBEAREXPOSURE).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "

                    + (Convert.ToDouble(data.NEXPPER) == 0 ? "" : Convert.ToDouble(data.NEXPPER).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(10).Substring(0, 10)
                    + " "

                    + (Convert.ToDouble(data.NBULLISHPOSITION) == 0 ? "" : Convert.ToDouble(data.NBULLISHPOSITION).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "

                    + (Convert.ToDouble(data.NBEARISHPOSITION) == 0 ? "" : Convert.ToDouble(data.NBEARISHPOSITION).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "
                    + (Convert.ToDouble(data.NBULLBEARNET) == 0 ? "" : Convert.ToDouble(data.NBULLBEARNET).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(15).Substring(0, 15)
                    + " "

                    + (Convert.ToDouble(data.NGROSSQTY) == 0 ? "" : Convert.ToDouble(data.NGROSSQTY).ToString("###0.0000", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(11).Substring(0, 11)
                    + " "

                    + (Convert.ToDouble(data.NGRSEXPOSURE) == 0 ? "" : Convert.ToDouble(data.NGRSEXPOSURE).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(11).Substring(0, 11)
                    + " "

                    + (Convert.ToDouble(data.NNETQTY) == 0 ? "" : Convert.ToDouble(data.NNETQTY).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(11).Substring(0, 11)
                    + " "

                    + (Convert.ToDouble(data.NNETVALUE) == 0 ? "" : Convert.ToDouble(data.NNETVALUE).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(11).Substring(0, 11)
                    + " "
                      + (Convert.ToDouble(data.NPROLOSS) == 0 ? "" : Convert.ToDouble(data.NPROLOSS).ToString("######0.00", System.Globalization.CultureInfo.InvariantCulture).Trim()).PadLeft(11).Substring(0, 11)
                    + "\n";


                    // The row text already ends in a newline, and each row counts as one printed
                    // line.
                    WritetoFile(lnSameLine, tcdata);

                    
                    lnPlineno = lnPlineno + 1;
                }

                // The closing rule of 240 dashes matches the width passed to GetHeading and
                // GetPageBreak.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 240) + "*");

                WritetoFile(1, lcPrintLine);
            }
            // Closing after the copy loop keeps all copies in one output.
            SW.Flush();
            SW.Close();
        }

        private void GetMarginHeading()
        {
            // The comparison is exact and case-sensitive. For any other Option, the heading fields
            // keep whatever values they already hold.
            if (Option == "Client")
            {
                lcReportHeading = lcCondensemode + "MARGIN STATMENT (CLIENT WISE)";
                lcDataHeading = lcCpi12 + lcCondensemode + "DATE        EXCH CLIENT     CLIENT NAME     SPAN MARGIN     SPAN%   VARIABLE MARGIN  TOTAL MARGIN  BEAR EXPOSURE   EXP%       BULL        BEAR        BULLBEAR         GROSS QTY    GRS EXPOSURE    NET QTY    NET VALUE   NET P/L*";
            }
            else if (Option == "CD")
            {
                lcReportHeading = lcCondensemode + "MARGIN STATMENT (CONTRACT WISE)";
                lcDataHeading = lcCpi12 + lcCondensemode + "DATE        EXCH SCRIP      CONTRACT        SPAN MARGIN     SPAN%   VARIABLE MARGIN  TOTAL MARGIN  BEAR EXPOSURE   EXP%       BULL        BEAR        BULLBEAR         GROSS QTY    GRS EXPOSURE    NET QTY    NET VALUE   NET P/L*";
            }

            lcDateFrom = "Date From:-" + tdStartdate.ToString("dd/MM/yyyy").PadRight(15)
            + "To:-" + tdEnddate.ToString("dd/MM/yyyy");

            GetHeading(lcReportnumber,
                lcReportHeading,
                lcDataHeading,
                lcDateFrom,
                240,
                true, true, false, false);
            // The heading counts as 12 lines plus lnExtraline. Because this assignment runs on
            // every call, it also resets the line count after a page break.
            lnPlineno = 12 + lnExtraline;
        }

        private void PgBreak()
        {
            // Uses lcPrintLine as base code left it, whereas the mailer log's PgBreak builds that
            // text itself first.
            GetPageBreak(lcPrintLine, 240, true);
        }
    }

}

namespace Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Mailer log printer with a 180-column layout that groups rows by cBrcode and, inside each
    /// group, by dMailerdate.
    /// </summary>
    internal class EmailLogReport : DosPrinting
    {
        private Model.modUser vCurrUserObj;
        private Model.modUser CurrUserObj { get => vCurrUserObj; set => vCurrUserObj = value; }
        public EmailLogReport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintEmailLog(List<Model.modgetEmailLog> oLdalMailerLog)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string tcdata = string.Empty;
            // Declared outside the copy loop, so serial numbers continue across copies instead of
            // restarting at each copy.
            int SrNo = 1;
            for (var iCopies = 0; iCopies <= tnTotcopies - 1; iCopies++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                GetDataHeading();

                // OrderBy followed by GroupBy gives groups in ascending cBrcode order. Inside a
                // group, rows keep their order from oLdalMailerLog, because both LINQ operators
                // preserve source order.
                var SampleData = oLdalMailerLog.OrderBy(s => (s.cBrcode)).GroupBy(s => (s.cBrcode)).Select(s => new { cBrcode = s.Key, lst = s });

                foreach (var item in SampleData)
                {
                    // Reset for each group, so the first row of every group prints its own date
                    // line.
                    int lControl = 0;
                    string lDate = string.Empty;
                    tcdata = new string(' ', 180) + "\n";
                    tcdata = tcdata + "Reports For The Entity:-" + item.cBrcode;
                    tcdata = tcdata + "\n";
                    tcdata = tcdata + new string(' ', 180) + "\n";
                    WritetoFile(lnSameLine, tcdata);
                    // The group header takes three printed lines: a blank line, the entity line
                    // and another blank line.
                    lnPlineno = lnPlineno + 3;
                    // SrNo is incremented here and for each row, and each row prints it first.
                    SrNo = SrNo + 1;
                    foreach (var dr in item.lst)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            if (lnPlineno >= lnPgbreak)
                            {
                                PgBreak();

                                lnPageno = lnPageno + 1;

                                GetDataHeading();
                            }
                        }
                        // A later row gets a date line only when its dMailerdate differs from the
                        // previous row's. Equal dates that are not adjacent in the source
                        // therefore print their date line again.
                        if (lControl == 0)
                        {
                            tcdata = "Transaction Date:-" + dr.dMailerdate.Trim().PadRight(10).Substring(0, 10) + "\n";
                            WritetoFile(lnSameLine, tcdata);
                            lDate = dr.dMailerdate;
                            lnPlineno = lnPlineno + 1;
                        }
                        else if (lDate != dr.dMailerdate)
                        {
                            tcdata = new string(' ', 180) + "\n";
                            tcdata = tcdata + "Transaction Date:-" + dr.dMailerdate.Trim().PadRight(10).Substring(0, 10) + "\n";

                            lDate = dr.dMailerdate;
                            // Counts two lines, the blank line and the date line, which are
                            // written together.
                            lnPlineno = lnPlineno + 2;
                            WritetoFile(lnSameLine, tcdata);
                        }

                        // The ten fields are fixed-width, trimmed, left-aligned and cut, 191
                        // characters in total. SrNo example: a group of three rows prints 2, 3 and
                        // 4, leaving SrNo at 5. The next group's header raises it to 6 for its
                        // first row.
                        tcdata = Convert.ToString(SrNo).Trim().PadRight(7).Substring(0, 7)
                            + Convert.ToString(dr.cClientcode).Trim().PadRight(13).Substring(0, 13)
                            + Convert.ToString(dr.cClientname).Trim().PadRight(30).Substring(0, 30)
                            + Convert.ToString(dr.cReportcode).Trim().PadRight(12).Substring(0, 12)
                            + Convert.ToString(dr.cReportname).Trim().PadRight(30).Substring(0, 30)
                            + Convert.ToString(dr.cSender).Trim().PadRight(30).Substring(0, 30)
                            + Convert.ToString(dr.dTransactiondate).Trim().PadRight(13).Substring(0, 13)
                            + Convert.ToString(dr.cFilename).Trim().PadRight(30).Substring(0, 30)
                            + Convert.ToString(dr.cCategory).Trim().PadRight(13).Substring(0, 13)
                            + Convert.ToString(dr.cTermcode).Trim().PadRight(13).Substring(0, 13);
                        lControl = lControl + 1;

                        tcdata = tcdata + "\n";
                        WritetoFile(lnSameLine, tcdata);
                        lnPlineno = lnPlineno + 1;
                        SrNo = SrNo + 1;
                    }
                }

                // Every copy ends with a page break, including the last one, which puts the page
                // footer on the final page.
                PgBreak();

            }

            SW.Flush();

            SW.Close();
        }

        private void PgBreak()
        {
            // Rebuilds the footer text from gcFirmname on every break before handing it to
            // GetPageBreak with width 180.
            lcPrintLine = "  " + gcFirmname + "     Page:- ";
            GetPageBreak(lcPrintLine, 180, true);
        }

        private void GetDataHeading()
        {
            lcReportnumber = "";
            lcReportHeading = "MAILER LOG PARAMETER";
            lcDataHeading = "SRNO.  CODE           TITLE                                  REPORTNAME                  SENDER TO                    SEND DATE     FILENAME            CATEGORY          TERM";
            lcDateFrom = "Date From:-" + tdStartdate.ToString("dd/MM/yyyy").PadRight(15)
            + "To:-" + tdEnddate.ToString("dd/MM/yyyy");
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);
            // As in the margin report, the heading is counted as 12 lines plus lnExtraline, which
            // resets the line count after every heading.
            lnPlineno = 12 + lnExtraline;
        }
    }

}
