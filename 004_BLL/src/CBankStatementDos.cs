/*
 * Prints a bank statement as fixed-width text lines through the inherited DosPrinting writer.
 * PrintBody walks the rows once per copy. It writes a heading from GetPageHeader at the start,
 * whenever the line counter reaches lnPgbreak, and whenever the bank account name changes. Before
 * each later heading, GetPageBreakTotal writes the running debit and credit totals. Rows are
 * expected grouped by bank account, since each change of name starts a new section and clears the
 * totals.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public class CBankStatementDos
{
    #region CBankStatementDos:Constructors-Public
    public CBankStatementDos()
    {
    }
    #endregion

    #region Ledger

    public class Ledger : DosPrinting
    {
        #region Class Private Variables

        /// <summary>
        /// Stored at construction and passed to GetRundate at the start of each PrintBody call.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get;
            set;
        }

        /// <summary>
        /// Running debit and credit sums for the current bank section; they carry across page
        /// breaks and are cleared only at a new copy or a bank change, so a page-break line shows
        /// the totals so far.
        /// </summary>
        private double lnDebitTotal = 0;
        private double lnCreditTotal = 0;
        /// <summary>
        /// Bank and account name of the section being printed; each row's Bank_Ac_Name is compared
        /// with it to detect a section change.
        /// </summary>
        private string Bank_Ac_Name = string.Empty;
        private string AC_Name = string.Empty;
        private string lcFirmCode = string.Empty;
        private string lcCurBankName = string.Empty;

        #endregion

        #region Constructors - Public

        public Ledger(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #endregion

        #region Class Functions - Public

        /// <summary>
        /// The table must hold at least one row, because the first row's names are read before the
        /// row loop.
        /// </summary>
        public void PrintBody(DataTable loDataTable)
        {
            GetOptionSelect(false, "");

            GetRundate(CurrUserObj);

            for (int loopctr = 0; loopctr <= tnTotcopies - 1; loopctr++)
            {
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                lnDebitTotal = lnCreditTotal = 0;

                Bank_Ac_Name = loDataTable.Columns["Bank_Ac_Name"].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf("Bank_Ac_Name")].ToString().Trim();
                AC_Name = loDataTable.Columns["AC_Name"].Table.Rows[0].ItemArray[loDataTable.Columns.IndexOf("AC_Name")].ToString().Trim();

                GetPageHeader(Bank_Ac_Name, AC_Name);

                foreach (DataRow dr in loDataTable.Rows)
                {
                    lcCurBankName = dr["Bank_Ac_Name"].ToString().Trim();
                    lcFirmCode = dr["AC_Name"].ToString().Trim();

                    if (tnPageskip == 1)
                    {
                        lnPlineno = 0;
                        lnPageno = 1;
                    }

                    llBottomconfirmation = false;

                    // Totals are added only after a row is written, so the page-break total leaves
                    // out the row that triggered the break.
                    if (lnPlineno >= lnPgbreak)
                    {
                        GetPageBreakTotal();

                        lnPageno = lnPageno + 1;

                        GetPageHeader(Bank_Ac_Name, AC_Name);
                    }

                    // A new bank name ends the previous section: its totals are printed, then
                    // cleared before the heading for the new bank.
                    if (Bank_Ac_Name != lcCurBankName)
                    {
                        GetPageBreakTotal();

                        lnDebitTotal = lnCreditTotal = 0;

                        lnPageno = lnPageno + 1;

                        Bank_Ac_Name = dr["Bank_Ac_Name"].ToString().Trim();
                        AC_Name = dr["AC_Name"].ToString().Trim();

                        GetPageHeader(Bank_Ac_Name, AC_Name);
                    }

                    string ldVcDte;

                    // A missing cheque date prints the delimiter in place of the date.
                    if (dr["Cu_Chq_Date"] != DBNull.Value)
                    {
                        ldVcDte = Convert.ToDateTime(dr["Cu_Chq_Date"]).ToString("dd/MM/yyyy");
                    }
                    else
                        ldVcDte = cADDON_DELIMITER.ToString();


                    // Each field is trimmed, padded and then cut with Substring to a fixed width
                    // so columns line up: a 50-character narration keeps its first 41 characters,
                    // and "ABC" gets 38 trailing spaces. Amounts whose text is exactly "0" print
                    // as the delimiter, and the running amount prints its raw text.
                    string lcBodyLine = lcCondensemode + Convert.ToDateTime(dr["Voucher_Date"]).ToString("dd/MM/yyyy").Trim().PadRight(10).Substring(0, 10) + cADDON_DELIMITER + ldVcDte.Trim().PadRight(10).Substring(0, 10) + cADDON_DELIMITER + dr["Entry_Serno"].ToString().Trim().PadRight(11).Substring(0, 11) + dr["Narration"].ToString().Trim().PadRight(41).Substring(0, 41) + cADDON_DELIMITER + (dr["Clearance_Ref"].ToString() == string.Empty ? cADDON_DELIMITER.ToString() : dr["Clearance_Ref"].ToString()).Trim().PadRight(20).Substring(0, 20) + cADDON_DELIMITER + (dr["Debit_Amt"].ToString() == "0" ? cADDON_DELIMITER.ToString() : Convert.ToDouble(dr["Debit_Amt"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Trim().PadLeft(14).Substring(0, 14) + (dr["Credit_Amt"].ToString() == "0" ? cADDON_DELIMITER.ToString() : Convert.ToDouble(dr["Credit_Amt"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Trim().PadLeft(14).Substring(0, 14) + cADDON_DELIMITER + (dr["Running_Amt"].ToString() == "0" ? cADDON_DELIMITER.ToString() : dr["Running_Amt"].ToString()).Trim().PadLeft(14).Substring(0, 14) + cADDON_DELIMITER + dr["Reference_Number"].ToString().Trim().PadRight(18).Substring(0, 18) + cADDON_DELIMITER;

                    WritetoFile(1, lcBodyLine);

                    lnPlineno = lnPlineno + 1;

                    lnDebitTotal += Convert.ToDouble(dr["Debit_Amt"]);
                    lnCreditTotal += Convert.ToDouble(dr["Credit_Amt"]);
                }

                WritetoFile(1, lcCondensemode + new string('-', 155));

                // After the last row, the totals of the final bank section are printed between two
                // 155-character rules.
                lcPrintLine = lcCondensemode + "CLOSING BALANCE :" + Convert.ToDouble(lnDebitTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(100) + Convert.ToDouble(lnCreditTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
                WritetoFile(1, lcPrintLine);

                WritetoFile(1, lcCondensemode + new string('-', 155) + cADDON_DELIMITER);
            }
            // Closing the writer ends the output, so it happens once, after all copies.
            SW.Flush();
            SW.Close();
        }

        #endregion Class Functions - Public

        #region Class Functions - Private

        private void GetPageHeader(string BankName, string BankFirmName)
        {
            lcReportnumber = " ";
            lcReportHeading = lcCondensemode + "BANK STATEMENT";
            lcDataHeading =
                lcCondensemode + "OP DT     CL DT    VCH NO       PARTICULARS                                      CLREF                       DEBIT         CREDIT           BALANCE REFERNO";

            lcDateFrom =
            lcCondensemode + "FROM : " + tdStartdate.ToString("dd/MM/yyyy") + " TO : " + tdEnddate.ToString("dd/MM/yyyy") + " ***** " + BankName + " ***** " + BankFirmName;

            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 155 , true , true , false , false);
            // Moves the line counter past the heading, counted as 12 lines plus lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }

        private void GetPageBreakTotal()
        {
            // Same layout as the final closing line: debit total right-aligned in 100 characters,
            // credit total in the next 16, so 1234.5 becomes "1234.50" with 93 leading spaces.
            lcPrintLine = lcCondensemode + "CLOSING BALANCE :" + Convert.ToDouble(lnDebitTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(100) + Convert.ToDouble(lnCreditTotal).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(16);
            GetPageBreak(lcPrintLine, 155, true);
        }

        #endregion Class Functions - Private
    }
    #endregion
}
