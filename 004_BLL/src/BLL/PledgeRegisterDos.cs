/*
 * Writes a pledge register as a fixed-width, 178-column text report through the DosPrinting base
 * class. The constructor stores the user object, which PrintBody passes to GetRundate. PrintBody
 * repeats the report once per copy: it resets the page counters, prints a heading with
 * GetPageStart, then writes one formatted line per DataRow. When the line count reaches the page
 * break it calls GetPageBottom and then GetPageStart. Each copy ends with a dashed rule and
 * lcPrintLine, and the writer SW is flushed and closed once after all copies.
 */
using System;
using System.Data;
using Model;
using System.Globalization;

namespace BLL
{
    public class PledgeRegisterDos : DosPrinting
    {
     

        private modUser CurrUserObj { get; set; }

        public PledgeRegisterDos(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable, string OptionType)
        {
            // Option and run-date setup runs before any heading is written, so GetPageStart and
            // GetHeading work with these values.
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string lcLn = string.Empty;
            // Runs tnTotcopies times; if that is zero or less, nothing is written, but SW is still
            // flushed and closed.
            for (int lnCopy = 0; lnCopy <= tnTotcopies - 1; lnCopy++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                GetPageStart(OptionType);
                WritetoFile(1, lcLn);
                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    // tnPageskip is 1 only if something changes it while the rows are written; in
                    // that case page numbering restarts at 1 before each row.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    // The page number is raised before GetPageStart, so the new heading shows the
                    // next page number.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBottom(OptionType);
                        lnPageno = lnPageno + 1;
                        GetPageStart(OptionType);
                    }

                    llBottomconfirmation = false;
                    // Each field is padded and then cut to a fixed width so the columns stay
                    // aligned; a null value becomes a single space. Numeric columns, including
                    // received_date, acquired_date and effective_date, are formatted with
                    // invariant group separators and right-aligned, and a zero value prints blank.
                    // For example, no_of_shares 1234567 becomes "1,234,567" and is padded left to
                    // " 1,234,567".
                    lcLn = lcCpi12 + lcCondensemode + ' ' + bllBase.DateTime(loDataRow["instruction_time"] == DBNull.Value ? " " : loDataRow["instruction_time"]).ToString("dd/MM/yyyy").PadRight(10).Substring(0, 10) + ' ' + bllBase.String(loDataRow["client_no"] == DBNull.Value ? " " : loDataRow["client_no"], true).PadRight(8).Substring(0, 8) + ' ' + bllBase.String(loDataRow["sa_no"] == DBNull.Value ? " " : loDataRow["sa_no"], true).PadRight(8).Substring(0, 8) + ' ' + bllBase.String(loDataRow["potrans_no"] == DBNull.Value ? " " : loDataRow["potrans_no"], true).PadRight(10).Substring(0, 10) + ' ' + bllBase.String(loDataRow["po_no"] == DBNull.Value ? " " : loDataRow["po_no"], true).Trim().PadRight(15).Substring(0, 15) + ' ' + bllBase.String(loDataRow["portfolio_no"] == DBNull.Value ? " " : loDataRow["portfolio_no"], true).Trim().PadRight(10).Substring(0, 10) + ' ' + bllBase.String(loDataRow["cp_code"] == DBNull.Value ? " " : loDataRow["cp_code"], true).PadRight(10).Substring(0, 10) + ' ' + bllBase.String(loDataRow["pledgee_reference"] == DBNull.Value ? " " : loDataRow["pledgee_reference"], true).Trim().PadRight(20).Substring(0, 20) + ' ' + bllBase.String(loDataRow["no_of_shares"] != DBNull.Value && Convert.ToDouble(loDataRow["no_of_shares"]) != 0.0 ? Convert.ToDouble(loDataRow["no_of_shares"]).ToString("#,###,##0", CultureInfo.InvariantCulture) : " ", true).Trim().PadLeft(10).Substring(0, 10) + ' ' + bllBase.String(loDataRow["authorized_by"] == DBNull.Value ? " " : loDataRow["authorized_by"], true).Trim().PadRight(8).Substring(0, 8) + ' ' + bllBase.String(loDataRow["updated_by"] == DBNull.Value ? " " : loDataRow["updated_by"], true).Trim().PadRight(8).Substring(0, 8) + ' ' + bllBase.DateTime(loDataRow["updated_at"] == DBNull.Value ? " " : loDataRow["updated_at"]).ToString("HH:mm").PadRight(5).Substring(0, 5) + ' ' + bllBase.String(loDataRow["received_date"] != DBNull.Value && Convert.ToDouble(loDataRow["received_date"]) != 0.0 ? Convert.ToDouble(loDataRow["received_date"]).ToString("#,###,##0", CultureInfo.InvariantCulture) : " ", true).Trim().PadLeft(14).Substring(0, 14) + ' ' + bllBase.String(loDataRow["acquired_date"] != DBNull.Value && Convert.ToDouble(loDataRow["acquired_date"]) != 0.0 ? Convert.ToDouble(loDataRow["acquired_date"]).ToString("#,###,##0", CultureInfo.InvariantCulture) : " ", true).Trim().PadLeft(12).Substring(0, 12) + ' ' + bllBase.String(loDataRow["effective_date"] != DBNull.Value && Convert.ToDouble(loDataRow["effective_date"]) != 0.0 ? Convert.ToDouble(loDataRow["effective_date"]).ToString("#,###,##0", CultureInfo.InvariantCulture) : " ", true).Trim().PadLeft(12).Substring(0, 12);
                    WritetoFile(lnSameLine, lcLn);
                    lnPlineno = lnPlineno + 1;
                }

                // The closing rule is 178 dashes wide, which matches the width passed to
                // GetHeading.
                WritetoFile(1, lcCondensemode + new string('-', 178) + lcCpi20);
                WritetoFile(1, lcPrintLine);
            }

            SW.Flush();
            SW.Close();
        }

        private void GetPageStart(string OptionType)
        {
            // For any selection other than "REPORT", the printer codes lcCpi12 and lcCondensemode
            // are appended to the headings.
            lcReportnumber = "COOM070";
            lcReportHeading = "Pledge Register (DOS Printing)";
            if (tcReportselect != "REPORT")
                lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
            else
                lcReportHeading = lcReportHeading + string.Empty;
            lcDataHeading = "Instruction";
            if (tcReportselect != "REPORT")
                lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;
            lcDateFrom = lcCondensemode +
                         "Transaction Period :" + tdStartdate.ToString("dd/MM/yyyy") +
                         " To " + tdEnddate.ToString("dd/MM/yyyy") +
                         " Transactions :" + tcTransactioncode + " Mode :";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178,
                true, true, false, false);
            // The heading takes 12 lines plus lnExtraline, so line counting for the body rows
            // starts after it.
            lnPlineno = 12 + lnExtraline;
        }

        private void GetPageBottom(string OptionType)
        {
            // OptionType is not used here; the page break is drawn with lcPrintLine at the report
            // width of 178.
            GetPageBreak(lcPrintLine, 178,
                true
            );
        }
    }
}
