namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the characters the
    /// DOS prints of the NBFC control sheet and the notional transfer draw their columns and
    /// rules with.
    /// </summary>
    public static class C
    {
        public const string comma = ",";
        public const string minus = "-";
    }
}
