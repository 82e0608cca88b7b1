namespace BLL
{
    // Values not in the source, written for this build: the extension of the zipped files the screens hand back.
    public static class FileExtension
    {
        public const string ZippedFileExt = ".zip";
    }
}
