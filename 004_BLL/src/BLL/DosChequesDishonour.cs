/*
 * Writes a fixed-width text report of dishonoured cheques in either a summary or a detail layout,
 * chosen by the option name, using the page counters, header fields and writer of the DosPrinting
 * base. PrintBody prints each copy in turn. For each copy it resets the counters, prints a header
 * and writes one padded line per record, starting a new page when few lines remain. PrintHeader
 * sets the heading texts for the chosen layout and passes them to GetVarHeading, which writes the
 * header block. After the last copy, PrintBody flushes and closes SW.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DAL;
using System.Data;
using Reports;

namespace BLL
{
    public class DosChequesDishonour : DosPrinting
    {
        /// <summary>
        /// User passed to GetRundate; its company address fills any blank address line in the
        /// header.
        /// </summary>
        private Model.modUser currentUserObj;

        /// <summary>
        /// Shared buffer holding the line for the current record; each record overwrites it.
        /// </summary>
        string lcBody = string.Empty;

        public DosChequesDishonour(Model.modUser curruser)
        {
            this.currentUserObj = curruser;
        }


        /// <summary>
        /// An empty list still gives each copy a header and a closing rule.
        /// </summary>
        public void PrintBody(List<Model.ChequesDishonourSC> lstcheqdishon,string Date,string Time,string StartDate,string EndDate,string UserState,string OptionName)
        {
            GetOptionSelect(false,"");
            GetRundate(currentUserObj);

            // Runs tnTotcopies times; with zero or fewer copies nothing is written, but SW is
            // still flushed and closed.
            for (int cnt = 0; cnt <= tnTotcopies - 1; cnt++)
            {
                // Reset for each copy, so every copy starts again at page 1.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                PrintHeader(Date, Time, StartDate, EndDate, OptionName);
                foreach (var c in lstcheqdishon)
                {
                    // When tnPageskip is 1, the line and page counters restart before every
                    // record.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }
                    // A new page starts once 8 or fewer lines remain. For example, with lnPgbreak
                    // 60, the break comes when lnPlineno reaches 52. On later pages the count
                    // starts at 10 to allow for the header, while the first page starts at 0.
                    if (lnPlineno >= lnPgbreak - 8)
                    {
                        PageBreak();
                        lnPageno = lnPageno + 1;
                        lnPlineno = 10;
                        PrintHeader(Date, Time, StartDate, EndDate, OptionName);
                    }

                    // The comparison is exact and case-sensitive, so any other text, including
                    // null, gets the detail layout.
                    if (OptionName == "Cheque Dishonour Summary")
                    {
                        // The date is padded to 13 and cut to 11, which keeps "dd-MMM-yyyy" whole
                        // only when the month name is three letters long. Substring
                        // throws if a value is shorter than its cut length, so each Substring
                        // follows a PadRight at least that wide.
                        lcBody = c.DTRANSACTIONDATE.ToString("dd-MMM-yyyy").PadRight(13).Substring(0, 11)
                            + " "
                            + c.CEXCHCODE.ToString().PadRight(4)
                            + " "
                            + c.CCLIENTCODE.ToString().PadRight(10)
                            + " "
                            + c.CCLIENTNAME.ToString().PadRight(20).Substring(0, 20)
                            + " "
                            + c.CSCRIPCODE.ToString().PadRight(10)
                            + " "
                            + c.CSCRIPNAME.ToString().PadRight(30).Substring(0, 15)
                            + " "
                            + c.NVARMARGIN.ToString("N2").PadLeft(15)
                            + " "
                            + c.NTOTALVAR.ToString("N2").PadLeft(15)
                            + "  ";
                    }
                    else
                    {
                        // PadRight without Substring only widens a field and never cuts it. A
                        // voucher number, client code or type longer than its width therefore
                        // pushes the later columns to the right.
                        lcBody = c.DVOUCHERDATE.ToString("dd-MMM-yyyy").PadRight(13).Substring(0, 11)
                            + " "
                            + c.CVOUCHERNUMBER.ToString().PadRight(18)
                            + " "
                            + c.CCLIENTCODE.ToString().PadRight(10)
                            + " "
                            + c.CCLIENTNAME.ToString().PadRight(20).Substring(0, 20)
                            + " "
                            + c.CTRANSACTIONTYPE.ToString().PadRight(5)
                            + " "
                            + c.CDESCRIPTION.ToString().PadRight(23).Substring(0, 23)
                            + " "
                            + c.NAMOUNT.ToString("N2").PadLeft(15)
                            + "  ";
                    }

                    // Record lines pass lnSameLine as the first argument, while header lines pass
                    // 1.
                    WritetoFile(lnSameLine, lcBody);
                    lnPlineno++;
                }
                // Closing rule after each copy: 107 dashes, the same width as the header rules,
                // then an asterisk.
                WritetoFile(1, new string('-', 107) + "*");
            }
            // Flushed and closed only after every copy has been written.
            SW.Flush();
            SW.Close();
        }

        void PrintHeader(string Date,string Time,string StartDate,string EndDate,string OptionName)
        {
            // Fills the address fields only when they are blank, so a value that is already set
            // stays for all later headers.
            if(string.IsNullOrWhiteSpace(gcCompanyAdd1))
            {
                gcCompanyAdd1 = currentUserObj.CompanyAddress1;
            }

            if (string.IsNullOrWhiteSpace(gcCompanyAdd2))
            {
                gcCompanyAdd2 = currentUserObj.CompanyAddress2;
            }
            if (OptionName == "Cheque Dishonour Summary")
            {
                // Both layouts share report number 064 and differ only in heading, period text and
                // column heading.
                lcReportNo = "064";
                lcReportnumber = "Report No." + lcReportNo;
                lcReportHeading = "Cheque Dishonour Summary";



                lcDateFrom = "Period : " + StartDate.ToString() + " to " + EndDate.ToString();
                lcDataHeading = "Date         Exc Client-Code Client-Name          Scr Code  Scrip-Name                      Margin         Var      ";
            }
            else
            {
                lcReportNo = "064";
                lcReportnumber = "Report No." + lcReportNo;
                lcReportHeading = "Cheque Dishonour Detail";



                lcDateFrom = "Period : " + StartDate.ToString() + " to " + EndDate.ToString() + "  ";
                lcDataHeading = "Date      Voucher-No         Client-Code Client-Name          Type  Nature                      Amount       ";
            }

            // Rules are 107 wide, the financial year is shown, condensed mode is off and the firm
            // name is not printed last. Because gcSetPageNumber is false, the page number text is
            // rebuilt from lnPageno for every header.
            GetVarHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 107, true, false,false,false);

        }

        /// <summary>
        /// Writes the header block for one page: the run date, time, page and report number line,
        /// then the firm and address lines, the heading, the period and a ruled column heading.
        /// lnExtraline is reset to 0 and then raised by 6.
        /// </summary>
        public void GetVarHeading(string lcReportNumber, string lcReportHeading, string lcDataHeading, string lcDateFrom, int lnRepeatNoOfChracter = 156, bool ShowFinYear = true, bool ShowCondense = true, bool gcSetPageNumber = false, bool gcFirmnameLAst = false)
        {
            lnExtraline = 0;
            if (gcSetUpRunDate)
            {
                lcRundate = StringTable.GetString(8768) + DateTime.Today.Date.ToString("dd-MMM-yyyy");
            }
            if (gcSetUpRunTime)
            {
                lcRuntime = StringTable.GetString(8812) + DateTime.Now.ToString(StringTable.GetString(8835));
            }
            // When gcSetPageNumber is true, lcPageno keeps whatever value it had before.
            if (!gcSetPageNumber)
            {
                lcPageno = StringTable.GetString(8852) + lnPageno.ToString();
            }
            if (ShowCondense)
            {
                WritetoFile(1, lcCondensemode + lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            else
            {
                WritetoFile(1, lcRundate + "".PadLeft(5) + lcRuntime + "".PadLeft(6) + lcPageno + "".PadLeft(9) + lcReportnumber + lcNormalmode);
            }
            // Both branches write the firm and address lines; only the false branch adds the
            // report heading line.
            if (gcFirmnameLAst)
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd1 + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd2 + lcHeaderend);
            }
            else
            {
                WritetoFile(1, lcHeaderstart + gcFirmname + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd1 + lcHeaderend);
                WritetoFile(1, lcHeaderstart + gcCompanyAdd2 + lcHeaderend);
                if (ShowFinYear)
                {
                    WritetoFile(1, lcHeaderstart + lcReportHeading + gcFinancialyear + StringTable.GetString(8873) + lcHeaderend);
                }
                else
                {
                    WritetoFile(1, lcHeaderstart + lcReportHeading + StringTable.GetString(8873) + lcHeaderend);
                }
            }
            // A null period skips this line, but an empty string still writes a line with only the
            // start and end markers.
            if (lcDateFrom != null)
            {
                WritetoFile(1, lcHeaderstart + lcDateFrom + lcHeaderend);
            }
            if (ShowCondense)
            {
                WritetoFile(1, lcCondensemode);
            }
            lnExtraline = lnExtraline + 6;
            if (!string.IsNullOrWhiteSpace(lcDataHeading))
            {
                // The default width of 156 gives a 153-dash rule, while any other width is used as
                // given, such as 107 here. No rules are written when the column heading is blank.
                WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));
                if (ShowCondense)
                {
                    WritetoFile(1, lcCondensemode + lcDataHeading);
                }
                else
                {
                    WritetoFile(1, lcDataHeading);
                }
                WritetoFile(1, new string('-', lnRepeatNoOfChracter != 156 ? lnRepeatNoOfChracter : 153));
            }
        }

        private void PageBreak()
        {
            // Page break using the same 107 width as the report rules.
            GetPageBreak("", 107, true);
        }

    }
}
