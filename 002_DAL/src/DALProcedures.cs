namespace DAL
{
    // Values not in the source, written for this build: the role check's form name, holding its own name.
    public static class DALProcedures
    {
        public const string NEWFORMNAME = "NEWFORMNAME";
    }
}
