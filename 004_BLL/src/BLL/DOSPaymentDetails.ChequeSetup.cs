/*
 * Loads cheque setup rows for a bank and branch from the payment-details data layer, falling back
 * to a fixed bank and branch, and returns one column of them as strings. It also turns an amount
 * into words using Indian grouping (thousand, lakh, crore). A separate method splits a words
 * string across several lines held in shared class fields. The other helpers forward single calls
 * to the data layer or pad a string with spaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using DAL;
using System.Web;
using System.Linq;

namespace BLL
{
    public partial class DOSPaymentDetails : DosPrinting
    {
        /// <summary>
        /// Returns the value in column index 5 of each setup row, or null when neither the
        /// requested nor the fallback bank and branch yields rows.
        /// </summary>
        public List<string> getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            DataTable ldtbl = new DataTable();
            ldtbl = new DALPaymentDetails(CurrUserObj).getChequeSetup(tcBankCode, tcBranchCode);
            // A null or empty result for the requested bank and branch is retried once with the
            // fixed codes "205" and "00". A second miss ends in one of the null returns below.
            if (ldtbl == null || ldtbl.Rows.Count == 0)
                ldtbl = new DALPaymentDetails(CurrUserObj).getChequeSetup("205", "00");

            // When the base flag is set, the table is written out as XML under the name
            // "CHEQUESETUP". This happens before the empty check, so an empty table is written
            // too.
            if (bllBase.WriteXmlFlag())
                XmlFileWriter.DataTableToXml(ldtbl, "CHEQUESETUP", true);

            List<string> bankDetails = new List<string>();
            if (ldtbl != null)
            {
                if (ldtbl.Rows.Count > 0)
                {
                    bankDetails = ReadColumnValues(ldtbl);
                }
                else
                    return null;            
            }
            else
                return null;

            return bankDetails;
        }

        /// <summary>
        /// Reads only column index 5 of every row, in row order; an empty table gives an empty
        /// list.
        /// </summary>
        private List<string> ReadColumnValues(DataTable adtbl)
        {
            List<string> bankdetail = new List<string>();
            if (adtbl.Rows.Count > 0)
            {
                for (int i = 0; i < adtbl.Rows.Count; i++)
                {
                    bankdetail.Add(bllBase.String(adtbl.Rows[i][5], true));
                }
            }
            return bankdetail;
        }

        /// <summary>
        /// Splits a words string at spaces into pieces no longer than lnBrkStrAt and stores them in
        /// the shared fields firstLine, headerText and footerText. fourthLine is only cleared. All
        /// four fields are reset first, so a shorter string leaves no text from an earlier call.
        /// </summary>
        public void getNumberInWords(string NumberInWords, int lnBrkStrAt)
        {
            firstLine = string.Empty; headerText = string.Empty; footerText = string.Empty; fourthLine = string.Empty;
            int ln_break_str = lnBrkStrAt;
            int ln_length_loop = 0;
            // A string no longer than the break width goes to firstLine whole.
            if (NumberInWords.Length > ln_break_str)
            {
                // firstLine
                ln_length_loop = ln_break_str;
                // Walks back from the break position to the nearest space. firstLine takes the
                // text before that space, and the remainder starts after it. Example with break
                // 10: "One Thousand" has its space at index 3, so firstLine is "One" and the
                // remainder "Thousand" (8 characters) goes to headerText below. If no space is
                // found, firstLine stays empty and the remainder is the whole string.
                while (ln_length_loop > 0)
                {
                    if (NumberInWords.Substring(ln_length_loop - 1, 1) == " ")
                    {
                        firstLine = NumberInWords.Substring(0, ln_length_loop - 1);
                        break;
                    }
                    ln_length_loop = ln_length_loop - 1;
                }
                string ls_50ten = NumberInWords.Substring(ln_length_loop);

                ln_length_loop = lnBrkStrAt - 1;
                // headerText
                if (ls_50ten.Length > ln_break_str)
                {
                    while (ln_length_loop > 0)
                    {
                        if (NumberInWords.Substring(ln_length_loop - 1, 1) == " ")
                        {
                            headerText = ls_50ten.Substring(0, ln_length_loop - 1);
                            break;
                        }
                        ln_length_loop = ln_length_loop - 1;
                    }
                    ln_length_loop = ln_break_str - 1;
                    // The remainder's tail from index lnBrkStrAt - 1 becomes footerText when it
                    // fits within the width.
                    string ls_5word = ls_50ten.Substring(ln_length_loop);
                    // headerText
                    if (ls_5word.Length > ln_break_str)
                    {
                        while (ln_length_loop > 0)
                        {
                            if (NumberInWords.Substring(ln_length_loop - 1, 1) == " ")
                            {
                                headerText = ls_50ten.Substring(0, ln_length_loop);
                                break;
                            }
                            ln_length_loop = ln_length_loop - 1;
                        }
                    }
                    else
                    {
                        footerText = ls_5word;
                    }
                }
                else
                {
                    headerText = ls_50ten;
                }
            }
            else
                firstLine = NumberInWords;
        }

        /// <summary>
        /// Passes the id and tax type to the data layer's cash receipt update.
        /// </summary>
        private void UpdateCashReceipt(string CtID, string taxTypeUpdate)
        {
            string result = new DALPaymentDetails(CurrUserObj).UpdateCashrpmain(CtID, taxTypeUpdate);
        }

        private string GetLedgerName()
        {
            return new DALPaymentDetails(CurrUserObj).getLdName();
        }

        /// <summary>
        /// Converts the integer part of an amount into words, and the fractional digits through a
        /// recursive call. Flag "13" ends the text with " Rupees Only"; any other flag ends it with
        /// " Paise Only". An integer part of zero returns "Not Valid" whatever the fraction.
        /// </summary>
        private String ConvertAmountToWords(double number, string flag)
        {
            // The amount is split on its text form. For 12.5 the integer part is 12 and the
            // fraction "5" is right-padded to "50", so a single decimal digit is read as tens.
            int indexDecimal = number.ToString().IndexOf(".");
            string decimalWords = string.Empty;
            int intNo = 0;
            int decimalNo = 0;
            if (indexDecimal != -1)
            {
                intNo = Convert.ToInt32(number.ToString().Substring(0, indexDecimal));
                decimalNo = Convert.ToInt32(number.ToString().Substring(indexDecimal + 1).PadRight(2, '0'));
            }
            else
                intNo = Convert.ToInt32(number);

            int n = intNo;
            if (n == 0)
                return "Not Valid";

            int[] num = new int[4];
            int first = 0;
            int u, h, t;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (n < 0)
            {
                sb.Append("-");
                n = -n;
            }

            string[] words0 = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
            string[] words21 = { "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
            string[] words11 = { "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
            string[] words1 = { "Thousand", "Lakh", "Crore" };

            // Example of the grouping: 12345678 gives units 678, thousands 45, lakhs 23 and crores
            // 1. Thousands and lakhs stay within 0 to 99 because the next higher group is
            // subtracted out.
            num[0] = n % 1000; // units
            num[1] = n / 1000;
            num[2] = n / 100000;
            num[1] = num[1] - (100 * num[2]); // thousands
            num[3] = n / 10000000; // crores
            num[2] = num[2] - (100 * num[3]); // lakhs

            // Finds the highest non-zero group among crores, lakhs and thousands; it stays at
            // units when all three are zero.
            for (int i = 3; i > 0; i--)
            {
                if (num[i] != 0)
                {
                    first = i;
                    break;
                }
            }
            for (int i = first; i >= 0; i--)
            {

                // Zero groups are skipped, so no bare "Thousand" or "Lakh" appears; for example,
                // 1005 becomes "One Thousand and Five".
                if (num[i] == 0) continue;
                u = num[i] % 10; // ones
                t = num[i] / 10;
                h = num[i] / 100; // hundreds
                t = t - (10 * h); // tens
                if (h > 0)
                    sb.Append(words0[h] + " Hundred ");
                if (u > 0 || t > 0)
                {
                    // "and" goes before the tens and ones when the group has hundreds or is the
                    // units group, as in "Six Hundred and Seventy Eight".
                    if (h > 0 || i == 0)
                        sb.Append("and ");
                    if (t == 0)
                        sb.Append(words0[u]);
                    else if (t == 1)
                        sb.Append(words11[u]);
                    else
                        sb.Append(words21[t - 2] + " " + words0[u]);
                }
                if (i != 0)
                    sb.Append(" " + words1[i - 1] + " ");

                if (decimalNo > 0)
                    sb = sb.Replace("and", "");
                if (intNo.ToString().Length < 3 && (flag != "13"))
                    sb.Replace("", "");
            }
            if (decimalNo > 0)
            {
                decimalWords = ConvertAmountToWords(decimalNo, "13");
            }
            sb.Append(decimalWords);

            if (flag == "13")
            {
                sb.Append(" Rupees Only");
            }
            else
            {
                sb.Append(" Paise Only");
            }
            // Collapses runs of spaces, left by empty word entries and padding, to one space and
            // trims trailing spaces.
            return System.Text.RegularExpressions.Regex.Replace(sb.ToString(), " +", " ").TrimEnd();
        }

        /// <summary>
        /// Appends intspace - 1 spaces, so 3 adds two; a value of 1 or less returns the string
        /// unchanged.
        /// </summary>
        private string AppendRepeated(int intspace, string lsstr)
        {
            for (int i = 0; i < intspace - 1; i++)
            {
                lsstr = lsstr + " ";
            }
            return lsstr;
        }
    }
}
