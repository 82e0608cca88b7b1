using System.Text.RegularExpressions;

namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// A cheque or voucher number as the bank and the books both give it: only its letters and
        /// digits, without leading zeroes ("CHQ-000123" gives "CHQ000123", "000456" gives "456").
        /// </summary>
        private static string RemovingSpeicalCharsAndLeadingZeroes(string tcValue, int tnOption = 1, Ldcommon.ldclasslibrary loLdcommon = null)
        {
            return Regex.Replace(tcValue ?? "", "[^A-Za-z0-9]", "").TrimStart('0');
        }
    }
}
