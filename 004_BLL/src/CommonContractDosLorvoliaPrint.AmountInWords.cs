/*
 * Spells out a non-negative rounded amount as words that end in "Only". GetNoInWords zero-pads the
 * whole-number part to 13 digits and cuts it into fixed slices. It passes each non-zero slice to
 * GetDigitInWords, which names only the last two digits of a number, and adds that slice's fixed
 * suffix. Any paise come last, after a "." and before "Only". MatchesContractNumber is a separate
 * predicate that compares an entity's ContractNumber with targetContractNumber.
 */
using Model.MainReport;
using Model;
using System;
using System.Linq;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        #region Convert Any Number to Indian Currency in words

        public string GetNoInWords(double num)
        {
            // The sign is dropped and the value is rounded to two decimals, so -2.5 and 2.5 give
            // the same words.
            num = Math.Round(Math.Abs(num), 2, MidpointRounding.AwayFromZero);
            string word = "";
            string Paise, Crore, Lakh, Thousand, Hundred, Tens, Pages, Unit;

            string Number = ((long)num).ToString();
            if (Number.Length > 13)
            {
                // Only the lowest 13 digits are kept when the whole part is longer.
                Number = Number.Substring(Number.Length - 13, 13);
            }
            // Padding to exactly 13 characters keeps the fixed-offset Substring calls below in
            // range.
            if (Number.Length < 13) Number = Number.PadLeft(13, '0');

            Unit = Number.Substring(0, 2);
            Pages = Number.Substring(2, 2);
            Tens = Number.Substring(4, 2);
            Thousand = Number.Substring(6, 2);
            Hundred = Number.Substring(8, 2);
            Lakh = Number.Substring(10, 1);
            Crore = Number.Substring(11, 2);

            // Worked example: 1234.5 pads to "0000000001234" and gives "One thousand Two hundred
            // Thirty  Four .Fifty    Only".
            if (num.ToString().Contains("."))
                Paise = string.Format("{0:0.00}", num).Substring(string.Format("{0:0.00}", num).IndexOf('.') + 1);
            else Paise = "00";
            if (Paise.Length > 2) Paise = Paise.Substring(0, 2);

            int Count = Convert.ToInt16(Unit);
            if (Count > 0) word = GetDigitInWords(Count) + ((Count > 1) ? "cror " : "cror ");

            Count = Convert.ToInt16(Pages);
            if (Count > 0) word += GetDigitInWords(Count) + ((Count > 1) ? "lakh " : "lakh ");

            Count = Convert.ToInt16(Tens);
            if (Count > 0) word += GetDigitInWords(Count) + ((Count > 1) ? "crore " : "crore ");

            Count = Convert.ToInt16(Thousand);
            if (Count > 0) word += GetDigitInWords(Count) + ((Count > 1) ? "lakh " : "lakh ");

            Count = Convert.ToInt16(Hundred);
            if (Count > 0) word += GetDigitInWords(Count) + ((Count > 1) ? "thousand " : "thousand ");

            Count = Convert.ToInt16(Lakh);
            if (Count > 0) word += GetDigitInWords(Count) + ((Count > 1) ? "hundred " : "hundred ");

            Count = Convert.ToInt16(Crore);
            // The last two-digit slice gets no suffix word.
            if (Count > 0) word += GetDigitInWords(Count) + " " + ((Count > 0) ? "" : "");

            //********Rightof Decimal*****
            Count = Convert.ToInt16(Paise);
            // Paise are added only when they are non-zero.
            if (Count > 0) word += "." + GetDigitInWords(Count) + ((Count > 0) ? "  " : "  ");

            word += "Only";
            return word;
        }

        #region digits to words

        #region 2 digits to words

        public string GetDigitInWords(int i)
        {
            // Zero and negative values give an empty string, so empty slices add nothing.
            if (i < 1) return "";
            else
            {
                string word = "";
                if (i.ToString().Length > 2)
                {
                    // Only the last two digits are used, so 123 is read as 23.
                    i = Convert.ToInt32(i.ToString().Substring(i.ToString().Length - 2, 2));
                }
                string[] First20 = new string[] {"", "One ", "Two ", "Three ", "Four ", "Five ",  "Six ",  "Seven ",  "Eight ",  "Nine ",
                                                  "Ten ", "Eleven ", "Twelve ", "Thirteen ", "Fourteen ", "Fifteen ",   "Sixteen ",    "Seventeen ",    "Eighteen ",     "Nineteen "};

                string[] Next20 = new string[] { "", "", "Twenty ", "Thirty ", "Fourty ", "Fifty ", "Sixty ", "Seventy ", "Eighty ", "Ninety " };

                if (i < 20) word = First20[i];
                else
                {
                    // For 20 to 99, the tens word and the units word are joined, so 47 gives
                    // "Fourty  Seven ".
                    string First = i.ToString().Substring(0, 1);
                    word = Next20[Convert.ToInt32(First)];

                    string Next = i.ToString().Substring(1, 1);
                    word += (" " + First20[Convert.ToInt32(Next)]);
                }

                return word;
            }
        }

        #endregion 2 digits to words

        #endregion digits to words
        #endregion

        /// <summary>
        /// Returns true only when the entity's ContractNumber equals targetContractNumber.
        /// </summary>
        private bool MatchesContractNumber(CpmmonContractEntity arg)
        {
            if (arg.ContractNumber == targetContractNumber)
            {

                return true;
            }

            return false;
        }



    }
}
