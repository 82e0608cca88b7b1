namespace BLL
{
    // Values not in the source, written for this build: the status prefixes dalAppWebConfig.SetAppWebConfig hands back.
    public static class SP_VAR
    {
        public const string CheckStatus = "Success";
        public const string SaveFailStatus = "ERROR1:";
        public const string CheckFailStatus = "ERROR1:";
    }
}
