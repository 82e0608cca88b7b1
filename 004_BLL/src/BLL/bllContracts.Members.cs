namespace BLL
{
    public partial class bllContracts
    {
        /// <summary>
        /// Not in the source, written for this build from its callers (GetNoInWords): a group of at
        /// most two digits in words; only the last two digits count, and 0 gives "".
        /// </summary>
        string GetDigitInWords(int i)
        {
            if (i < 1) return "";
            i = i % 100;
            string[] unit = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
                "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
            string[] tenth = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
            if (i < 20) return unit[i];
            return (tenth[i / 10] + " " + unit[i % 10]).Trim();
        }
    }
}
