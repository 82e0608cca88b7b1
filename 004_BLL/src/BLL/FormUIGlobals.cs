namespace BLL
{
    // Its values are not in the source and were written for this build: the column and row separators the screens' lock lists are split on.
    public static class FormUIGlobals
    {
        public const string g_strSeperatorChar_Col = "~";
        public const string g_strSeperatorChar_Row = "^";
    }
}
