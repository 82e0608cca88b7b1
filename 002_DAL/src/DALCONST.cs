namespace DAL
{
    // Values not in the source, written for this build: characters the name fixes (BLANK_CHAR, COMMA_CHAR,
    // STRING_CHR124 = chr(124)); HASH_CHAR quotes the text literals of the scrip master's SQL, so it is the
    // SQL quote; TO_DATE is today's date in that SQL; ORDER_CLAUSE orders the list by its first column;
    // SEPARATOR the comma the lists are split on; BUFFER, a cursor name, holds its own name.
    public static class DALCONST
    {
        public const string BLANK_CHAR = " ";
        public const string COMMA_CHAR = ",";
        public const string STRING_CHR124 = "|";
        public const string HASH_CHAR = "'";
        public const string TO_DATE = "TRUNC(SYSDATE)";
        public const string ORDER_CLAUSE = "ORDER BY 1";
        public const string SEPARATOR = ",";
        public const string BUFFER = "BUFFER";
    }
}
