namespace DAL
{
    // Values not in the source, written for this build: the company's alias holds its own name.
    public static class Assemblyinfo
    {
        public const string LDCompany = "LDCompany";
    }
}
