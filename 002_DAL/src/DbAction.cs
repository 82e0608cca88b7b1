namespace DAL
{
    /// <summary>
    /// The user actions a screen hands its save as text, compared for equality. No file gives
    /// their values, so each name stands for itself: its value is its own member name (as Literal).
    /// </summary>
    public static class DbAction
    {
        public const string VIEW = "VIEW";
        public const string UPDATE = "UPDATE";
        public const string DEL = "DEL";
    }
}
