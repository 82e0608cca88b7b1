// Values not in the source, written for this build: each setting is read from the business layer's settings under its own name.
namespace BLL.Properties
{
    /// <summary>
    /// The settings the trial balance reads. ServerDataDownloadPath, the server's download root,
    /// is the download folder when the host sets none.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string ServerDataDownloadPath
        {
            get
            {
                string lcPath = ConfigurationManager.AppSettings == null ? null : ConfigurationManager.AppSettings["ServerDataDownloadPath"];
                return string.IsNullOrEmpty(lcPath) ? bllBase.getDownloadPath("") : lcPath;
            }
        }
    }
}
