namespace DAL
{
    /// <summary>
    /// The user actions a screen hands its save as text, compared for equality. No file gives
    /// their values, so each name stands for itself: its value is its own member name (as Literal).
    /// </summary>
    public static class vFormActions
    {
        public const string ADD = "ADD";
        public const string EDIT = "EDIT";
        public const string UPDATE = "UPDATE";
    }
}
