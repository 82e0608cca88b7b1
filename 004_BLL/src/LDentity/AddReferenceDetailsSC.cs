namespace LDentity
{
    /// <summary>
    /// Column names of the AddReferenceDetailsSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class AddReferenceDetailsSC
    {
        public const string CREFCD = "CREFCD";
        public const string CREFCDNO = "CREFCDNO";
        public const string CREFNAME = "CREFNAME";
    }
}
