namespace DAL
{
    /// <summary>
    /// The user actions a screen hands its save as text, compared for equality. No file gives
    /// their values, so each name stands for itself: its value is its own member name (as Literal).
    /// </summary>
    public static class EnumClass
    {
        public static class UserAction
        {
            public const string Add = "Add";
            public const string Edit = "Edit";
            public const string Delete = "Delete";
        }
    }
}
