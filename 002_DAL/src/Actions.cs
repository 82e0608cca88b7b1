namespace DAL
{
    /// <summary>
    /// The user actions a master screen passes to its save: add, edit and delete, as the single
    /// letters the screens' older versions compare UserAction with.
    /// </summary>
    public static class Actions
    {
        public const string Add = "A";
        public const string Edit = "E";
        public const string Delete = "D";
    }
}
