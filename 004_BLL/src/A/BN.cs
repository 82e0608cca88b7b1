namespace A
{
    /// <summary>
    /// Hidden strings: the obfuscator's string table the interest run reads as A.BN (its SQL text,
    /// formats, separators, file and column names). Their text is not part of the source, so this
    /// class holds none: every member holds the empty string.
    /// </summary>
    public static class BN
    {
        public static readonly string BI = "";
        public static readonly string f16 = "";
    }
}
