namespace BLL
{
    // Values not in the source, written for this build: the folder the DOS reports are written to, the download folder.
    public static class FilePath
    {
        public static string CurrentPath
        {
            get { return bllBase.getDownloadPath(); }
        }
    }
}
