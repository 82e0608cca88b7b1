namespace DAL
{
    /// <summary>
    /// Cursor names whose values no file shows, only the members the built files use
    /// (dalGlobalCharges): each holds its own member name (ref cursors bind by position).
    /// </summary>
    public static partial class DBHelper
    {
        public const string CursorDataRead = "CursorDataRead";
        public const string CursorCount = "CursorCount";
    }
}
