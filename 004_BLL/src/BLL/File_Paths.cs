// The folders a screen's files go to, which no file of the source holds: written for this build from
// its callers, over bllBase's download folder.
namespace BLL
{
    public static class File_Paths
    {
        /// <summary>The download folder of the running host, as bllBase gives it.</summary>
        public static string GetDownloadDirectory()
        {
            return bllBase.getDownloadPath("", false);
        }
    }
}
