namespace A
{
    /// <summary>
    /// Hidden strings: the obfuscator's string table the interest run reads as A.AY (its SQL text,
    /// formats, separators, file and column names). Their text is not part of the source, so this
    /// class holds none: every member holds the empty string.
    /// </summary>
    public static class AY
    {
        public static readonly string d31 = "";
        public static readonly string d32 = "";
        public static readonly string d33 = "";
        public static readonly string d34 = "";
        public static readonly string d35 = "";
        public static readonly string d36 = "";
        public static readonly string d37 = "";
        public static readonly string d38 = "";
        public static readonly string d39 = "";
        public static readonly string d40 = "";
        public static readonly string d42 = "";
        public static readonly string d43 = "";
        public static readonly string d44 = "";
        public static readonly string d45 = "";
        public static readonly string d46 = "";
        public static readonly string d47 = "";
        public static readonly string d48 = "";
        public static readonly string d49 = "";
        public static readonly string d50 = "";
        public static readonly string d51 = "";
        public static readonly string d52 = "";
        public static readonly string d53 = "";
        public static readonly string d54 = "";
        public static readonly string d55 = "";
        public static readonly string d56 = "";
        public static readonly string d57 = "";
        public static readonly string d58 = "";
        public static readonly string d59 = "";
        public static readonly string d60 = "";
        public static readonly string d61 = "";
        public static readonly string d62 = "";
        public static readonly string d63 = "";
        public static readonly string d64 = "";
        public static readonly string d65 = "";
    }
}
