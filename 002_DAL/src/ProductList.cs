namespace DAL
{
    /// <summary>
    /// Names no file gives the values of, each holding its own member name: the option-history
    /// caption (enumVersion) and operation kind (enumEvents) entries are written under.
    /// </summary>
    public static class ProductList
    {
        public static class enumVersion
        {
            public const string AldeRia = "AldeRia";
        }

        public static class enumEvents
        {
            public const string Execute = "Execute";
        }
    }
}
