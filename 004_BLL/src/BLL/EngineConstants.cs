namespace BLL
{
    // Values not in the source, written for this build: the separator between the filters of several segments, the "~" the given code splits its joined values on.
    public static class EngineConstants
    {
        public const string C_STR_FILTER_SEP = "~";
    }
}
