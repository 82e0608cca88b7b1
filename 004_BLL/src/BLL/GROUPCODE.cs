namespace BLL
{
    /// <summary>
    /// The product-group codes that the depository-charges screen compares the exchange and
    /// book-type rows' group codes with, to mark them selected. No file gives their values: as
    /// keys compared for equality, each holds its own member name.
    /// </summary>
    public static class GROUPCODE
    {
        public const string MF = "MF";
        public const string EQ = "EQ";
        public const string DE = "DE";
        public const string CD = "CD";
        public const string FU = "FU";
        public const string OP = "OP";
        public const string IR = "IR";
        public const string PR = "PR";
        public const string FX = "FX";
        public const string CO = "CO";
    }
}
