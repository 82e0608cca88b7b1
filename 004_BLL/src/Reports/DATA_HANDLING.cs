namespace Reports
{
    /// <summary>The reading of the template master's flag columns, as the client specific template's reader calls it.</summary>
    public static class DATA_HANDLING
    {
        /// <summary>True for a flag text of Y, 1 or true (case ignored), else false.</summary>
        public static bool STRVAL_TO_BOOLEANVAL(string vValue)
        {
            string lcValue = (vValue ?? string.Empty).Trim().ToUpperInvariant();
            return lcValue == "Y" || lcValue == "1" || lcValue == "TRUE";
        }
    }
}
