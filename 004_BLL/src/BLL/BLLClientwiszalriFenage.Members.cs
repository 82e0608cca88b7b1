// FormatNumber of BLLClientwiszalriFenage.cs, copied unchanged: that file stays out and the row
// mappers of BLLClientwiszalriFenage.3.cs need only this. When BLLClientwiszalriFenage.cs comes in, this piece goes.
namespace BLL
{
    public partial class BLLClientwiszalriFenage : BllDisposable
    {
        /// <summary>
        /// Rounds by formatting with a fixed number of decimals and parsing the text back. For
        /// example, 3.14159 with Digit 2 gives "3.14", which becomes 3.14. Formatting uses the
        /// current culture, so parsing must follow the same culture.
        /// </summary>
        public static double FormatNumber(double value, int Digit)
        {
            return bllBase.Double(value.ToString("f" + Digit));
        }
    }
}
