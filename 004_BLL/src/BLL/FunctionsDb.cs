namespace BLL
{
    // Values not in the source, written for this build: the narration table is the NARRATIONMASTER the given narration query reads.
    public static class FunctionsDb
    {
        public const string STR_NARRATIONTABLE = "NARRATIONMASTER";
    }
}
