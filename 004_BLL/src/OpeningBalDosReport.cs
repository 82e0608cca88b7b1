/*
 * Prints opening balances grouped by exchange and branch, with a debit column, a credit column and
 * totals for each group. PrintBody takes the first group from the first row, prints a heading,
 * then walks the rows. Whenever Exchangecode or br_code differs from the current group, prnBottom
 * prints and zeroes that group's totals, and a new heading starts the next group. After the last
 * row, the remaining totals are printed and zeroed, so each copy starts from zero. Pages break
 * only at group changes, not by line count.
 */
using Model;
using System;
using System.Data;

public class OpeningBalDosReport
{
    public class Ledger : DosPrinting
    {
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// These are running totals for the current group only. prnBottom and the end of each copy
        /// print them and reset them.
        /// </summary>
        private double ldDebitTot = 0;
        private double ldCreditTot = 0;

        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");
            GetRundate(CurrUserObj);
            string lcExchange = string.Empty;
            string lcBrCode = string.Empty;
            for (int lnCopy = 0; lnCopy <= tnTotcopies - 1; lnCopy++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                // The table needs at least one row. Rows[0] is read by position at columns 1 and
                // 3, and those positions must hold the values the loop later reads by name as
                // Exchangecode and br_code. Otherwise the first row triggers an extra group break.
                tcExchangecode = loDataTable.Columns[1].Table.Rows[0].ItemArray[1].ToString().Trim();
                tcBrCode = loDataTable.Columns[3].Table.Rows[0].ItemArray[3].ToString().Trim();
                prnHeading(tcExchangecode, tcBrCode);
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                foreach (DataRow loDataRow in loDataTable.Rows)
                {
                    lcExchange = loDataRow["Exchangecode"].ToString().Trim();
                    lcBrCode = loDataRow["br_code"].ToString().Trim();
                    llBottomconfirmation = false;
                    if (tcBrCode != lcBrCode || tcExchangecode != lcExchange)
                    {
                        prnBottom(loDataRow["Exchangecode"].ToString().Trim(), loDataRow["br_code"].ToString().Trim());
                        lnPageno = lnPageno + 1;
                        tcExchangecode = loDataRow["Exchangecode"].ToString().Trim();
                        tcBrCode = loDataRow["br_code"].ToString().Trim();
                        prnHeading(tcExchangecode, tcBrCode);
                    }
                    string lcDrAmt = string.Empty;
                    string lcCrAmt = string.Empty;
                    // Only an exact "D" counts as a debit, and any other value, including blank,
                    // is treated as a credit. For example, a Balance of 1234567.5 formats as
                    // 1,234,567.50, and 0 formats as 0.00.
                    if (loDataRow["drorcr"].ToString().Trim() == "D")
                    {
                        lcDrAmt = Convert.ToDouble(loDataRow["Balance"]).ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                        ldDebitTot = ldDebitTot + Convert.ToDouble(loDataRow["Balance"]);
                    }
                    else
                    {
                        lcCrAmt = Convert.ToDouble(loDataRow["Balance"]).ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture);
                        ldCreditTot = ldCreditTot + Convert.ToDouble(loDataRow["Balance"]);
                    }
                    // The side without an amount prints a right-aligned "-". Amounts are
                    // right-aligned in fields 20 and 17 wide so they line up under the heading.
                    string lcDataString = lcCpi12 + loDataRow["Secacc"].ToString().Trim().PadRight(13).Substring(0, 13) +
                        loDataRow["InstrumentName"].ToString().Trim().PadRight(27).Substring(0, 27) +
                        (lcDrAmt == "" ? "-" : lcDrAmt).ToString().Trim().PadLeft(20) +
                        (lcCrAmt == "" ? "-" : lcCrAmt).ToString().Trim().PadLeft(17) + "" + lcPrintLf;
                    WritetoFile(lnSameLine, lcDataString);
                }

                WritetoFile(1, lcCpi12 + new string('-', 114) + lcPrintCrLf);
                // No later group change triggers prnBottom for the last group, so its totals are
                // printed here in the same layout.
                lcPrintLine = lcCpi12 + "     Total  :              " + ldDebitTot.ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(47) +
                    ldCreditTot.ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17);
                WritetoFile(1, lcPrintLine);
                ldDebitTot = 0;
                ldCreditTot = 0;
                WritetoFile(1, lcCpi12 + new string('-', 114) + lcPrintCrLf);
            }
            SW.Flush();
            SW.Close();
        }

        private void prnHeading(string lcExchangecode, string lcBr_Code)
        {
            lcReportnumber = "SOD-1Y";
            lcReportHeading = lcCpi12 + "Security Master Static Opening Balance Report";
            lcDateFrom = null;
            // lcDateFrom is rebuilt for each heading to carry the group's exchange and branch,
            // which overwrites any run-date text it held before.
            lcDateFrom = lcDateFrom + "    Exchange-Name : " + lcExchangecode + "              Branch : " + lcBr_Code;
            lcDataHeading = lcCpi12 + "Sec_Acc       Security Name                        Debit Balance      Credit Balance";
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 114, true, true, false, false);
        }

        private void prnBottom(string lcExchangecode, string lcBr_Code)
        {
            lcPrintLine = lcCpi12 + "     Total  :              " + ldDebitTot.ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(47) +
                    ldCreditTot.ToString("#,###,##0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(17);
            ldDebitTot = 0;
            ldCreditTot = 0;
            GetPageBreak(lcPrintLine, 114, true);
        }
    }
}
