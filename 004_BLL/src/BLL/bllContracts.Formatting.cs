/*
 * Formats contract data rows into display text for `bllContracts`, working on `DataRow` columns
 * whose names come from `StringTable.Get`. It builds a customer address and computes a running
 * balance from several decimal columns with conditional adjustments. It picks amounts based on
 * parent and current row values and masks phone numbers and email addresses. It also rewrites
 * codes for one firm number and assembles an amount summary. The helpers share no state, apart
 * from `ReformatCodeForFirm` reading `CurrUserObj`.
 */
using Model;
using Reports;
using System;
using System.Linq;
using Microsoft.VisualBasic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        private string BuildCustomerAddress(DataRow dr, string c)
        {
            string sRes;
            // The non-short-circuit `|` evaluates all four `Contains` checks; if any of the four
            // columns is missing, the address is empty rather than a partly built text.
            if ((!dr.Table.Columns.Contains(StringTable.Get(484174)) |
                !dr.Table.Columns.Contains(StringTable.Get(484197)) |
                !dr.Table.Columns.Contains(StringTable.Get(484226)) | !dr.Table.Columns.Contains(StringTable.Get(484255))))
            {
                sRes = "";
            }
            else
            {
                // Passes seven parts to `BuildMultilineText`: three more string columns, the four
                // checked ones, and the integer column converted to text. The last part gets its
                // prefix only when non-blank, so a blank value adds an empty string instead of a
                // bare prefix.
                sRes = BuildMultilineText(c, dr, StringTable.Get(484288), new[] {BLLConverter.GetString(dr, StringTable.Get(480481)), BLLConverter.GetString(dr, StringTable.Get(480512)), BLLConverter.GetString(dr, StringTable.Get(480543)), BLLConverter.GetString(dr, StringTable.Get(484174)), Convert.ToString(BLLConverter.GetInt32(dr, StringTable.Get(484197))), BLLConverter.GetString(dr, StringTable.Get(484226)), !string.IsNullOrWhiteSpace(BLLConverter.GetString(dr, StringTable.Get(484255))) ? StringTable.Get(484307) + BLLConverter.GetString(dr, StringTable.Get(484255)) : ""});
            }

            string address = sRes;
            return address;
        }

        private double CalculateBalance(DataRow dr)
        {
            // Starts from one decimal column minus five others. `Field<decimal>` throws on a
            // missing column or `DBNull`, so every column read here without a `Contains` guard
            // must exist and be non-null.
            double currentBal = bllBase.Double(dr.Field<decimal>(StringTable.Get(204711))) - bllBase.Double(dr.Field<decimal>(StringTable.Get(484318))) - bllBase.Double(dr.Field<decimal>(StringTable.Get(484343))) - bllBase.Double(dr.Field<decimal>(StringTable.Get(484368))) - bllBase.Double(dr.Field<decimal>(StringTable.Get(484393))) - bllBase.Double(dr.Field<decimal>(StringTable.Get(484418)));
            double deductedAmount;
            // The deduction column is optional; when it is absent, zero is subtracted.
            if (!dr.Table.Columns.Contains(StringTable.Get(484459)))
            {
                deductedAmount = 0;
            }
            else
                deductedAmount = bllBase.Double(dr.Field<decimal>(StringTable.Get(484459)));
            double netBalance = currentBal - deductedAmount;
            double firstAdjustment;
            // When the column read by `Field<string>(StringTable.Get(206002))` matches the
            // compared string, both amounts are added. Otherwise, unless the flag column exists
            // and equals 1, the amount is subtracted by negating it; with the flag set, the other
            // amount is added alone. For example, 100 subtracts 100 unless the flag is 1.
            if (dr.Field<string>(StringTable.Get(206002)) == StringTable.Get(32440))
                firstAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484562))) + bllBase.Double(dr.Field<decimal>(StringTable.Get(484523)));
            else if (!dr.Table.Columns.Contains(StringTable.Get(484494)) || dr.Field<decimal>(StringTable.Get(484494)) != decimal.One)
                firstAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484523))) * -1;
            else
                firstAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484562)));
            double afterFirst = netBalance + firstAdjustment;
            double secondAdjustment;
            // Same three-way rule as the first adjustment, applied to a second set of flag and
            // amount columns.
            if (dr.Field<string>(StringTable.Get(206002)) == StringTable.Get(32440))
                secondAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484669))) + bllBase.Double(dr.Field<decimal>(StringTable.Get(484628)));
            else if (!dr.Table.Columns.Contains(StringTable.Get(484595)) || dr.Field<decimal>(StringTable.Get(484595)) != decimal.One)
                secondAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484628))) * -1;
            else
                secondAdjustment = bllBase.Double(dr.Field<decimal>(StringTable.Get(484669)));
            double afterSecond = afterFirst + secondAdjustment;
            double typeAmount1;
            // Each of the five type checks below trims the type column and adds the same shared
            // amount column only on a match. Because a trimmed value can equal at most one of the
            // compared strings, at most one type amount is usually non-zero.
            if (!dr.Table.Columns.Contains(StringTable.Get(204161)) || dr.Field<string>(StringTable.Get(204161)).Trim() != StringTable.Get(484702))
                typeAmount1 = 0;
            else
                typeAmount1 = bllBase.Double(dr.Field<decimal>(StringTable.Get(484719)));
            double afterType1 = afterSecond + typeAmount1;
            double typeAmount2;
            if (dr.Table.Columns.Contains(StringTable.Get(204161)) && dr.Field<string>(StringTable.Get(204161)).Trim() == StringTable.Get(484748))
                typeAmount2 = bllBase.Double(dr.Field<decimal>(StringTable.Get(484719)));
            else
                typeAmount2 = 0;
            double afterType2 = afterType1 + typeAmount2;
            double typeAmount3;
            if (dr.Table.Columns.Contains(StringTable.Get(204161)) && dr.Field<string>(StringTable.Get(204161)).Trim() == StringTable.Get(484769))
                typeAmount3 = bllBase.Double(dr.Field<decimal>(StringTable.Get(484719)));
            else
                typeAmount3 = 0;
            double afterType3 = afterType2 + typeAmount3;
            double typeAmount4;
            // The fourth type also requires the first flag to be 1 and its amount to be zero. Here
            // the flag column is read without a `Contains` check, so it must exist when the type
            // matches.
            if (dr.Table.Columns.Contains(StringTable.Get(204161)) && dr.Field<string>(StringTable.Get(204161)).Trim() == StringTable.Get(484786) && dr.Field<decimal>(StringTable.Get(484494)) == decimal.One && dr.Field<decimal>(StringTable.Get(484562)) == decimal.Zero)
                typeAmount4 = bllBase.Double(dr.Field<decimal>(StringTable.Get(484719)));
            else
                typeAmount4 = 0;
            double afterType4 = afterType3 + typeAmount4;
            double typeAmount5;
            // This is the negated form of the fourth rule, using the second flag and amount. A
            // match adds the shared amount; every other case adds zero.
            if (!dr.Table.Columns.Contains(StringTable.Get(204161)) || dr.Field<string>(StringTable.Get(204161)).Trim() != StringTable.Get(484807) || dr.Field<decimal>(StringTable.Get(484595)) != decimal.One || dr.Field<decimal>(StringTable.Get(484669)) != decimal.Zero)
                typeAmount5 = 0;
            else
                typeAmount5 = bllBase.Double(dr.Field<decimal>(StringTable.Get(484719)));
            double sResult = afterType4 + typeAmount5;

            return sResult;
        }

        private string CombineCode(string iD, string firstPart, string secondPart)
        {
            // Returns the two parts joined by a separator only when the id matches and the first
            // part is non-blank; any other case yields an empty string.
            if (iD == StringTable.Get(32440) && !string.IsNullOrWhiteSpace(firstPart))
                return firstPart + StringTable.Get(109889) + secondPart;
            else
            {
                return "";
            }
        }

        private double SelectAmountIfChanged(DataRow currDataRow, DataRow ParentDataRow, double amount, bool is1gLoan = false)
        {
            double sMethod;
            // Returns `amount` only when three things hold: the two parent values differ in
            // absolute value, the first current-row check fails or the `Int16` column is non-zero,
            // and neither of the other two string columns equals the compared string. Otherwise it
            // returns 0.
            if (Math.Abs(BLLConverter.GetDouble(ParentDataRow, StringTable.Get(10432))) != Math.Abs(BLLConverter.GetDouble(ParentDataRow, StringTable.Get(292561))) && (BLLConverter.GetString(currDataRow, StringTable.Get(206002)) != StringTable.Get(14870) || BLLConverter.GetInt16(currDataRow, StringTable.Get(481427)) != 0) && BLLConverter.GetString(currDataRow, StringTable.Get(206034)) != StringTable.Get(14870) && BLLConverter.GetString(currDataRow, StringTable.Get(206066)) != StringTable.Get(14870))
            {
                sMethod = amount;
            }
            else
            {
                sMethod = 0;
            }

            return sMethod;

        }

        /// <summary>
        /// Note the reversed parameter order compared with `SelectAmountIfChanged`. The logic is
        /// the same, except that it compares against a different parent column.
        /// </summary>
        private double SelectAmountForRow(DataRow ParentDataRow, DataRow currDataRow, double amount, bool is1gLoan = false)
        {
            double sMethod;
            if (Math.Abs(BLLConverter.GetDouble(ParentDataRow, StringTable.Get(10432))) != Math.Abs(BLLConverter.GetDouble(ParentDataRow, StringTable.Get(292615))) && (BLLConverter.GetString(currDataRow, StringTable.Get(206002)) != StringTable.Get(14870) || BLLConverter.GetInt16(currDataRow, StringTable.Get(481427)) != 0) && BLLConverter.GetString(currDataRow, StringTable.Get(206034)) != StringTable.Get(14870) && BLLConverter.GetString(currDataRow, StringTable.Get(206066)) != StringTable.Get(14870))
            {
                sMethod = amount;
            }
            else
            {
                sMethod = 0;
            }

            return sMethod;
        }


        private double ParseFormattedDouble(double amountIn)
        {

            return Convert.ToDouble(amountIn.ToString(StringTable.Get(110904)));

        }
        private string FindFirstValue(string tradingCode, DataTable dtRelation)
        {
            RowFilter filter = new RowFilter();
            filter.tradingCode = tradingCode;
            try
            {
                // Keeps the rows accepted by `filter.RowHasTradingCode` and reads one text field
                // from each. Only the first result is used.
                var u = dtRelation.AsEnumerable()
                        .Where(filter.RowHasTradingCode)
                        .Select(SelectorCache.Instance.ReadTextField);
                string first = u.FirstOrDefault();
                if (first != null)
                    return first.ToString();

                return string.Empty;
            }
            catch (Exception)
            {
                // Any exception from the filter or selector yields an empty string, the same
                // result as when no row matches.
                return string.Empty;
            }

        }

        private string MaskAllButLastFour(string phoneNumber)
        {
            try
            {
                // A null input throws here and is caught, returning an empty string.
                string lastFourDigits = phoneNumber.Trim();

                string secondPart;

                if (lastFourDigits.Length > 4)
                {
                    secondPart = lastFourDigits.Substring(lastFourDigits.Length - 4, 4);
                }
                else
                {
                    secondPart = "";
                }

                // Input shorter than four characters is returned unmasked after trimming.
                if (lastFourDigits.Length < 4)
                    return lastFourDigits;

                // Stars replace all but the last four characters; for example, `5551234567`
                // becomes `******4567`.
                string maskedPart = new string('*', lastFourDigits.Length - 4);
                return maskedPart + secondPart;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string MaskMiddleDigits(string email)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(email))
                {
                    email = email.Trim();

                    return email.Substring(0, 2) + new string('*', email.Length - (4)) + email.Substring(email.Length - (2), 2);

                }
                return "";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string ReformatCodeForFirm(string code, string prefix, string dateText)
        {
            try
            {
                // Only the matching firm number is reformatted; every other firm gets the code
                // back unchanged.
                if (CurrUserObj.FirmNumber == StringTable.Get(484822))
                {
                    // Reorders the date text from positions 8, 3 and 0; for `25/12/2023` this
                    // gives `231225`. It then adds a separator, the prefix padded or cut to two
                    // characters, and whatever follows the code's sixth character. Text too short
                    // for these substrings throws and returns an empty string.
                    return dateText.Substring(8, 2) + dateText.Substring(3, 2) + dateText.Substring(0, 2) + StringTable.Get(484843) + prefix.PadRight(2, ' ').Substring(0, 2) + code.PadRight(6, ' ').Substring(6);
                }
                else
                {
                    return code;
                }

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string BuildAmountSummary(double amount1, double amount4, double amount5, double amount6, string amountType, double amount2, double amount3, double totalAmount)
        {
            string strDetails = string.Empty;
            string strMsg = string.Empty;
            string strTypeTXT = string.Empty;
            // Either of the two matching amount types inserts an extra type label into every
            // formatted line; otherwise the label is empty.
            if (amountType == StringTable.Get(191481) || amountType == StringTable.Get(210876))
                strTypeTXT = StringTable.Get(484848);
            if (totalAmount != 0)
                strMsg += string.Format(StringTable.Get(484863), strTypeTXT, Math.Abs(totalAmount));


            // Detail lines are appended in the order amount1 through amount6, not in parameter
            // order. Zero amounts are skipped, and negative amounts print as their absolute value.
            if (amount1 != 0)
                strDetails += string.Format(StringTable.Get(484926), strTypeTXT, Math.Abs(amount1));

            if (amount2 != 0)
                strDetails += string.Format(StringTable.Get(484981), strTypeTXT, Math.Abs(amount2));

            if (amount3 != 0)
                strDetails += string.Format(StringTable.Get(485026), strTypeTXT, Math.Abs(amount3));

            if (amount4 != 0)
                strDetails += string.Format(StringTable.Get(485071), strTypeTXT, Math.Abs(amount4));

            if (amount5 != 0)
                strDetails += string.Format(StringTable.Get(485124), strTypeTXT, Math.Abs(amount5));

            if (amount6 != 0)
                strDetails += string.Format(StringTable.Get(485181), strTypeTXT, Math.Abs(amount6));

            if (!string.IsNullOrWhiteSpace(strDetails) || !string.IsNullOrWhiteSpace(strMsg))
            {
                // When the total message is present, it comes first, followed by a separator. The
                // details are always wrapped in their format, even when only the total is
                // non-zero.
                return (!string.IsNullOrWhiteSpace(strMsg) ? strMsg + StringTable.Get(278946) : "") + string.Format(StringTable.Get(485240), strDetails);
            }
            else
                return "";
        }
    }
}
