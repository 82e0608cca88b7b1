namespace LDLIB
{
    /// <summary>
    /// The storage location the service's position export writes its work file in, which no file
    /// holds: the download folder (bllBase.getDownloadPath), where the export looks for it again.
    /// </summary>
    public static class ConfigManager
    {
        public static string GetStorageLocation()
        {
            return BLL.bllBase.getDownloadPath();
        }
    }
}
