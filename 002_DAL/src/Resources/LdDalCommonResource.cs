namespace DAL.Resources
{
    // Values not in the source, written for this build: a message text, which holds no text.
    public static class LdDalCommonResource
    {
        public const string Message_DalLoadData = "";
    }
}
