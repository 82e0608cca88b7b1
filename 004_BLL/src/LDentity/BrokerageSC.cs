namespace LDentity
{
    /// <summary>
    /// Column names of the BrokerageSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class BrokerageSC
    {
        public const string Dbookttype = "Dbookttype";
        public const string Dbrokerage = "Dbrokerage";
        public const string Dexchange = "Dexchange";
        public const string Dproddesc = "Dproddesc";
        public const string Ebookttype = "Ebookttype";
        public const string Eexchange = "Eexchange";
        public const string Eproddesc = "Eproddesc";
        public const string Jbookttype = "Jbookttype";
        public const string Jbrokerage = "Jbrokerage";
        public const string Jexchange = "Jexchange";
        public const string Jproddesc = "Jproddesc";
        public const string Tbookttype = "Tbookttype";
        public const string Tbrokerage = "Tbrokerage";
        public const string Texchange = "Texchange";
        public const string Tproddesc = "Tproddesc";
        public const string Zalrifenage = "Zalrifenage";
    }
}
