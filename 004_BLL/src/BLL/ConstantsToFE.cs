namespace BLL
{
    // Values not in the source, written for this build: the row states the front end is handed, as their
    // names say, and the empty text.
    public static class ConstantsToFE
    {
        public const string EMPTYSTRING = "";
        public const string ROWSTATE_INSERT = "INSERT";
        public const string ROWSTATE_UPDATE = "UPDATE";
    }
}
