/*
 * Converts a monetary amount into uppercase words using the Indian crore/lakh grouping, with paise
 * for the fraction and a trailing ONLY. GetNoInWords splits the whole part into fixed-width digit
 * groups and passes each non-zero group to GetDigitInWords, which spells any value from 1 to 99. A
 * small predicate compares a contract entity's number with TargetContractNumber.
 */
using Model;
using System;
using System.Linq;

public partial class CommonContractDosBelrorelPrint
{
    public partial class Ledger : DosPrinting
    {
        public string GetNoInWords(double no)
        {
            // The sign is dropped and the amount rounded to paise, so -12.345 becomes 12.35.
            no = Math.Round(Math.Abs(no), 2, MidpointRounding.AwayFromZero);
            string ret = "";
            string pais;

            // Only the last 13 digits of the whole part are kept; shorter values are left-padded
            // with zeros so every group below sits at a fixed offset.
            string num = ((long)(no)).ToString();
            if (num.Length > 13)
            {
                num = num.Substring(num.Length - 13, 13);
            }
            if (num.Length < 13) 
                num = num.PadLeft(13, '0');

            // For 1234.5 the padded text is 0000000001234, giving od 01, pd 2 and qd 34, which
            // come out as ONE Thousand, TWO Hundred and THIRTY FOUR.
            string kd = num.Substring(0, 2);
            string ld = num.Substring(2, 2);
            string md = num.Substring(4, 2);
            string nd = num.Substring(6, 2);
            string od = num.Substring(8, 2);
            string pd = num.Substring(10, 1);
            string qd = num.Substring(11, 2);
            // When the amount's text has a decimal point, the two digits after the point in the
            // 0.00 format become the paise, so 1234.5 gives 50; whole amounts give 00.
            if (no.ToString().Contains(".")) pais = String.Format("{0:0.00}", no).Substring(String.Format("{0:0.00}", no).IndexOf('.') + 1);
            else pais = "00";
            if (pais.Length > 2) pais = pais.Substring(0, 2);
            // Each group has at most two digits, so it fits the 16-bit conversion.
            int i = Convert.ToInt16(kd);
            if (i > 0) ret = GetDigitInWords(i) + (i > 1 ? " CRORES" : " CRORES");
            i = Convert.ToInt16(ld);
            if (i > 0) ret = ret + GetDigitInWords(i) + (i > 1 ? " LAKHS" : " LAKHS");
            i = Convert.ToInt16(md);
            if (i > 0) ret = ret + GetDigitInWords(i) + (i > 1 ? " CRORES" : " CRORES");
            i = Convert.ToInt16(nd);
            if (i > 0) ret = ret + GetDigitInWords(i) + (i > 1 ? " LAKHS" : " LAKHS");
            i = Convert.ToInt16(od);
            if (i > 0) ret = ret + GetDigitInWords(i) + (i > 1 ? " Thousand" : " Thousand");
            i = Convert.ToInt16(pd);
            if (i > 0) ret = ret + GetDigitInWords(i) + (i > 1 ? " Hundred" : " Hundred");
            i = Convert.ToInt16(qd);
            if (i > 0) ret = ret + GetDigitInWords(i) + " ";
            i = Convert.ToInt16(pais);
            // Paise appear only when non-zero.
            if (i > 0) ret = ret + "and " + GetDigitInWords(i) + (i > 0 ? " Paise" : " Paise");
            ret = ret + " ONLY";
            return ret;
        }
        public string GetDigitInWords(int i)
        {
            // Zero or negative input gives an empty string, which is how empty groups add nothing.
            if (i < 1) return "";
            string ret = "";
            if (i.ToString().Length > 2)
            {
                // Only the last two digits are spelled, so 345 is treated as 45.
                i = Convert.ToInt32(i.ToString().Substring(i.ToString().Length - 2, 2));
            }
            string[] zero = {"",
                                "ONE",
                                "TWO",
                                "THREE",
                                "FOUR",
                                "FIVE",
                                "SIX",
                                "SEVEN",
                                "EIGHT",
                                "NINE",
                                "TEN",
                                "ELEVEN","TWELVE",
                                "THIRTEEN",
                                "FOURTEEN",
                                "FIFTEEN",
                                "SIXTEEN",
                                "SEVENTEEN",
                                "EIGHTEEN",
                                "NINETEEN"};
            string[] ten = {"",
                                "",
                                "TWENTY",
                               "THIRTY",
                               "FOURTY",
                               "FIFTY",
                               "SIXTY",
                               "SEVENTY",
                               "EIGHTY",
                               "NINETY"};
            if (i < 20)
                ret = zero[i];
            else
            {
                // For 47 the tens digit picks FOURTY and the units digit appends SEVEN after a
                // space.
                string j = i.ToString().Substring(0, 1);

                ret = ten[Convert.ToInt32(j)];
                string k = i.ToString().Substring(1, 1);
                ret = ret + " " + zero[Convert.ToInt32(k)];
            }
            return ret;
        }
        private bool MatchesContractNumber(Model.MainReport.CpmmonContractEntity param) => param.ContractNumber == this.TargetContractNumber;
    }
}
