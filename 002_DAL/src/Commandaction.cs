namespace DAL
{
    /// <summary>
    /// The user actions a screen hands its save as text, compared for equality. They serve only as
    /// names: each holds its own member name.
    /// </summary>
    public static class Commandaction
    {
        public const string Add = "Add";
        public const string Edit = "Edit";
        public const string Delete = "Delete";
    }
}
