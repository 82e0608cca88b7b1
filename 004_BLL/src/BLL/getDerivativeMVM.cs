namespace BLL
{
    /// <summary>
    /// Column names of the derivative margin (MVM) tables that bllDerivativeMVM reads, tables that
    /// come from the database. No file shows their values; as names only, each holds its own
    /// member name (the build's convention for names, as BLL.InterfaceNames).
    /// </summary>
    public static class getDerivativeMVM
    {
        /// <summary>Columns of the margin rows (own member names).</summary>
        public static class ColumnNames
        {
            public const string ASMmar = "ASMmar";
            public const string AdditionalLongMargin = "AdditionalLongMargin";
            public const string AdditionalShortMargin = "AdditionalShortMargin";
            public const string ApplicableDate = "ApplicableDate";
            public const string Exchange = "Exchange";
            public const string ExpiryDate = "ExpiryDate";
            public const string Margin = "Margin";
            public const string NROWNUMBER = "NROWNUMBER";
            public const string SecurityCode = "SecurityCode";
            public const string SecurityName = "SecurityName";
            public const string SpecialLongMargin = "SpecialLongMargin";
            public const string SpecialShortMargin = "SpecialShortMargin";
        }
    }
}
