namespace A
{
    /// <summary>
    /// Hidden strings: the obfuscator's string table the interest run reads as A.Y (its SQL text,
    /// formats, separators, file and column names). Their text is not part of the source, so this
    /// class holds none: every member holds the empty string.
    /// </summary>
    public static class Y
    {
        public static readonly string d29 = "";
        public static readonly string d30 = "";
    }
}
