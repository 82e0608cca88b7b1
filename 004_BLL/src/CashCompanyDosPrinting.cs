/*
 * Prints a cash company ledger as fixed-width text lines through the inherited DosPrinting writer.
 * PrintBody writes every row once per copy. It calls GetPageHeader at the start and whenever the
 * line counter reaches lnPgbreak, and at each such break GetPageBreak first receives whatever
 * lcPrintLine holds. Neither method assigns lcPrintLine, lcDateFrom or tcFirmCode, so their values
 * come from inherited state. After all copies, the writer SW is flushed and closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public partial class CashCompanyDosPrinting
{
    #region CashCompanyDosPrinting:Constructors-Public
    public CashCompanyDosPrinting()
    {
    }
    #endregion

    #region Ledger

    public partial class Ledger : DosPrinting
    {
        #region Class Private Variables

        #endregion

        #region Constructors - Public

        public Ledger()
        {
        }

        #endregion

        #region Class Functions - Public

        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            for (int loopctr = 0; loopctr <= tnTotcopies - 1; loopctr++)
            {
                // Each copy restarts line and page numbering so that every copy prints the same.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;

                GetPageHeader();

                string lcBodyLine = "";

                foreach (DataRow dr in loDataTable.Rows)
                {
                    // When tnPageskip is 1, the line and page counters are reset before each row.
                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    llBottomconfirmation = false;

                    if (lnPlineno >= lnPgbreak)
                    {
                        if (lnPlineno >= lnPgbreak)
                        {
                            GetPageBreak(lcPrintLine, 156, true);

                            lnPageno = lnPageno + 1;

                            GetPageHeader();
                        }
                    }

                    // Leading fields are cut to fixed widths of 10, 20, 15, 5 and 5. Voucher
                    // number and total are first rounded to whole numbers, and a value longer than
                    // five characters keeps only its first five, so 123456 prints as 12345.
                    lcBodyLine = lcCpi12 + lcCondensemode + dr["Entry_Serno"].ToString().Trim().PadRight(10).Substring(0, 10) + cADDON_DELIMITER + dr["Ac_Name"].ToString().Trim().PadRight(20).Substring(0, 20) + cADDON_DELIMITER + dr["Narration"].ToString().Trim().PadRight(15).Substring(0, 15) + cADDON_DELIMITER + Convert.ToDouble(dr["Voucher_Number"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(5).Substring(0, 5) + cADDON_DELIMITER + Convert.ToDouble(dr["Total_Amt"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(5).Substring(0, 5) + cADDON_DELIMITER;

                    // An empty date writes ten spaces with no delimiter after them, while a
                    // present date is followed by one.
                    if (dr["Voucher_Date"].ToString() == string.Empty)
                    {
                        lcBodyLine += new string(' ', 10);
                    }
                    else
                    {
                        lcBodyLine += Convert.ToDateTime(dr["Voucher_Date"]).ToString("dd/MM/yyyy").Trim().PadLeft(10) + cADDON_DELIMITER;
                    }

                    // Numeric fields are formatted, padded left to 18 and cut to their first 2 or
                    // 7 characters. Profit appears twice, once whole and once with two decimals.
                    // Text fields are padded to 22 and cut to 20 or 10.
                    lcBodyLine += Convert.ToDouble(dr["Profit"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 2) + cADDON_DELIMITER + Convert.ToDouble(dr["OPbamt1"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 2) + cADDON_DELIMITER + Convert.ToDouble(dr["Debit_Amt"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 2) + cADDON_DELIMITER + Convert.ToDouble(dr["DR_Narations"]).ToString("0", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 2) + cADDON_DELIMITER + Convert.ToDouble(dr["Profit"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 7) + cADDON_DELIMITER + Convert.ToDouble(dr["OPbamt2"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 7) + cADDON_DELIMITER + dr["Ref_Number"].ToString().Trim().PadRight(22).Substring(0, 20) + cADDON_DELIMITER + dr["Ref_Nature"].ToString().Trim().PadRight(22).Substring(0, 10) + cADDON_DELIMITER + Convert.ToDouble(dr["OPramt1"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 7) + cADDON_DELIMITER + Convert.ToDouble(dr["OPramt2"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Trim().PadLeft(18).Substring(0, 7) + cADDON_DELIMITER;

                    WritetoFile(1, lcBodyLine);
                    lcBodyLine = "";
                    lnPlineno = lnPlineno + 1;
                }

                // A 145-character rule closes the body, followed by the current lcPrintLine.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 145) + cADDON_DELIMITER);
                WritetoFile(1, lcPrintLine);
            }
            SW.Flush();
            SW.Close();
        }
        #endregion Class Functions - Public

        #region Class Functions - Private

        private void GetPageHeader()
        {
            lcReportnumber = "";
            // The heading names tcFirmCode and, like the page-break call, uses width 156.
            lcReportHeading = lcCpi12 + lcCondensemode + tcFirmCode + " - CASH COMPANY LEDGER";
            lcDataHeading = lcCpi12 + lcCondensemode + "ENTERNUM   UDNO                 NARRATION     VCHNO BOND------DATE------ TYPE ORDERNO      OPB AMT   CHARGES   FINALAMT   DAMGPH   RECEIPT    GPHMARK        CONSIGNEE";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 156, true, true, false, false);
            // Moves the line counter past the heading, counted as 12 lines plus lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }

        #endregion Class Functions - Private
    }
    #endregion
}
