namespace BLL
{
    // Its values are not in the source and were written for this build: the file extensions the files written are named with.
    public static class FilterExtentions
    {
        public const string PNG = ".png";
    }
}
