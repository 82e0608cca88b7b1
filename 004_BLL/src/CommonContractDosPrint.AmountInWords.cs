/*
 * Converts a monetary amount into uppercase English words grouped by crore, lakh, thousand and
 * hundred, ending with " ONLY". GetNoInWords rounds the absolute value to two decimals, cuts the
 * whole part into fixed digit positions and passes each nonzero group to GetDigitInWords, which
 * renders a number below 100. Paise are added as a fraction over 100.
 */
using System;
using System.Linq;
public partial class CommonContractDosPrint
{


    public partial class Ledger : DosPrinting
    {

        /// <summary> 
        /// Number in Amt in Words
        /// </summary>

        public string GetNoInWords(double intCurrency)
        {
            // The sign is dropped, so a negative amount reads the same as its positive value.
            intCurrency = Math.Round(Math.Abs(intCurrency), 2, MidpointRounding.AwayFromZero);
            string  strCurrency;
            string ThousondStr, croreStr, Decimal, hundredStr, tensStr, oneStr ,tenCroreStr, unitsStr;
            // The cast drops the fraction. Padding or trimming to 13 digits fixes each group's
            // position. For example, 1234567 becomes "0000001234567", which splits into 12, 34, 5
            // and 67 and reads "TWELVE LAKH THIRTY FOUR THOUSAND FIVE HUNDRED SIXTY SEVEN ...
            // ONLY".
            string SixteenDig = ((Int64)intCurrency).ToString();
            if (SixteenDig.Length > 13)
            {
                // Only the lowest 13 digits are kept, so larger amounts lose their leading digits.
                SixteenDig = SixteenDig.Substring(SixteenDig.Length - 13, 13);
            }
            if (SixteenDig.Length < 13)
                SixteenDig = SixteenDig.PadLeft(13, '0');
            tenCroreStr = SixteenDig.Substring(0, 2);
            croreStr = SixteenDig.Substring(2, 2);
            ThousondStr = SixteenDig.Substring(4, 2);
            hundredStr = SixteenDig.Substring(6, 2);
            tensStr = SixteenDig.Substring(8, 2);
            oneStr = SixteenDig.Substring(10, 1);
            unitsStr = SixteenDig.Substring(11, 2);
            if (intCurrency.ToString().Contains("."))
            {
                // The paise are taken from the two-decimal text: 10.5 formats as "10.50" and
                // yields "50".
                Decimal = String.Format("{0:0.00}", intCurrency).Substring((String.Format("{0:0.00}", intCurrency).IndexOf('.')) + 1);
            }
            else
            {
                Decimal = ("00");
            }
            if (Decimal.Length > 2)
            {
                Decimal = Decimal.Substring(0, 2);
            }

            // Each group has at most two digits, so Int16 holds it. When the first group is zero,
            // strCurrency starts as null, and concatenating null adds nothing.
            int val = Convert.ToInt16(tenCroreStr);
            if (val > 0)
                strCurrency = GetDigitInWords(val) + (val > 1 ? " CRORES" : " CRORES");
            else
                strCurrency = null;

            val = Convert.ToInt16(croreStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + (val > 1 ? " CRORE" : " CRORE");


            val = Convert.ToInt16(ThousondStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + (val > 1 ? " CRORE " : " CRORE ");

            val = Convert.ToInt16(hundredStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + (val > 1 ? " LAKH " : " LAKH ");

            val = Convert.ToInt16(tensStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + (val > 1 ? " THOUSAND " : " THOUSAND ");

            val = Convert.ToInt16(oneStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + (val > 1 ? " HUNDRED " : " HUNDRED ");

            val = Convert.ToInt16(unitsStr);
            if (val > 0)
                strCurrency = strCurrency + GetDigitInWords(val) + " ";

            // A paise value of 50 appends " AND FIFTY /100". A zero fraction appends nothing.
            val = Convert.ToInt16(Decimal);
            if (val > 0)
                strCurrency = strCurrency + " AND " + GetDigitInWords(val) + (val > 0 ? "/100" : "/100");
            // An amount of zero yields just " ONLY".
            strCurrency = strCurrency + " ONLY";
            return strCurrency;
        }


        public string GetDigitInWords(int i)
        {
            // Zero and negative values give an empty string, which is how zero groups and zero
            // ones digits disappear.
            if (i < 1)
                return "";
            string strDigitInWords = "";
            if (i.ToString().Length > 2)
            {
                // Only the last two digits are used, so 123 is rendered as 23.
                i = Convert.ToInt32(i.ToString().Substring(i.ToString().Length - 2, 2));
            }
            String[] singleDigit = { "", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE", "TEN", "ELEVEN", "TWELVE", "THIRTEEN", "FOURTEEN", "FIFTEEN", "SIXTEEN", "SEVENTEEN", "EIGHTEEN", "NINETEEN" };
            string[] tenDigitsMultiple = { "", "", "TWENTY", "THIRTY", "FOURTY", "FIFTY", "SIXTY", "SEVENTY", "EIGHTY", "NINETY" };
            if (i < 20)
                strDigitInWords = singleDigit[i];

            else
            {
                // For 20 and above, the words are the tens word, a space, then the ones word. So
                // 67 gives "SIXTY SEVEN", while 60 gives "SIXTY " with a trailing space.
                String tensPlace = i.ToString().Substring(0, 1);
                strDigitInWords = tenDigitsMultiple[Convert.ToInt32(tensPlace)];
                String onesPlace = i.ToString().Substring(1, 1);
                strDigitInWords = strDigitInWords + " " + singleDigit[Convert.ToInt32(onesPlace)]; ;

            }
            return strDigitInWords;
        }
    }
}
