namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>The ref cursor's name: a name no file shows, so it holds its own name.</summary>
        public const string CURSORNAME = "CURSORNAME";
    }
}
