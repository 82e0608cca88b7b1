using System;

namespace BLL
{
    /// <summary>
    /// Text-to-value conversions the bllCommon row mappers read their columns through. A blank
    /// value gives 0 or false; other text that is no number throws, as the mappers' notes say.
    /// </summary>
    public static class Utility
    {
        public static int StringToInt(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? 0 : Convert.ToInt32(value.Trim());
        }

        /// <summary>"True"/"False" as bool.Parse reads them; otherwise "1" or "Y" is true.</summary>
        public static bool StringToBoolean(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            bool result;
            if (bool.TryParse(value.Trim(), out result))
                return result;
            return value.Trim() == "1" || value.Trim().ToUpper() == "Y";
        }
    }
}
